/*
 * Shows a danger type's name and icon and fills two groups: environmental effects projected out of
 * the type's effect entries, and hex effects passed as given.
 */
using System.Linq;
using LogicEngine;

namespace VALSAFEN.UI
{
	public class UIDangerTypeView : UIBaseDataView<DangerType>
	{
		public UIImageView Icon;
		public UITextView Name;
		public UIEnviromentalEffectTypeGroup EnviromentalEffectTypeGroup;
		public UIHexEffectTypeGroup HexEffectTypeGroup;

		public override void InitData()
		{
			base.InitData();

			Name?.SetID(Data.Name_TagID);
			Icon?.SetID(Data.ID);

			EnviromentalEffectTypeGroup?.CreateGroup(Data.EnvironmentalEffects.Select(x => x.EnviromentalEffect).ToList());
			HexEffectTypeGroup?.CreateGroup(Data.HexEffects);
		}
	}
}
