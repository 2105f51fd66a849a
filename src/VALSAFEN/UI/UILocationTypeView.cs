/*
 * Shows a location type's icon, localized name and description. Its tooltip pairs the name with
 * the discovery card the discovery manager returns for it.
 */
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{   
	public class UILocationTypeView : UIBaseDataView<clLocationType>
	{
		public UIImageView Icon;
		public UITextView Name;
		public UITextView Description;
		public UIEncounterModifierGroup EncounterModifierGroup;

		public override void InitData()
		{
			base.InitData();

			// Without data, the child views keep their previous content.
			if (Data == null)
				return;
          
			Icon?.SetID(Data.ID);
			Name?.SetID(Data.Name_TagID);
			Description?.SetID(Data.Description_TagID);
		}

		public override void OnTooltipShow(UIBaseTooltipTarget t)
		{
			base.OnTooltipShow(t);

			Tooltip.SetData(new TextTooltip
			{
				HeaderID = Data.Name_TagID,
				DiscoveryCard = GM.DiscoveryManager.GetDiscoveryCard(Data)
			});
		}
	}
}
