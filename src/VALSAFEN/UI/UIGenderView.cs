/*
 * Shows a gender icon by ID and, when data is set, a tooltip headed by its localized name.
 */
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{
	public class UIGenderView : UIBaseDataView<clGender>
	{
		public UIImageView Icon;

		public override void InitData()
		{
			base.InitData();

			Icon?.SetID(Data.ID);
		}

		public override void OnTooltipShow(UIBaseTooltipTarget t)
		{
			base.OnTooltipShow(t);
			
			if (Data == null)
				return;

			Tooltip.SetData(new TextTooltip
			{
				HeaderID = Data.Name_TagID
			});
		}
	}
}
