/*
 * Shows a season's localized name, description and icon, and builds a name and description
 * tooltip. It also tints a nested color view, using the season's ID as the color key.
 */
using LogicEngine;

namespace VALSAFEN.UI
{
	public class UISeasonView : UIBaseDataView<Season>
	{
		public UIImageView Icon;
		public UITextView Name;
		public UITextView Description;
		public UIColorView SeasonColor;

		public override void InitData()
		{
			base.InitData();
			
			if (Data == null)
				return;

			Description?.SetID(Data.Description_TagID);
			Name?.SetID(Data.Name_TagID);
			Icon?.SetID(Data.ID);

			SeasonColor?.SetData(Data.ID);
		}
		
		public override void OnTooltipShow(UIBaseTooltipTarget t)
		{
			base.OnTooltipShow(t);

			Tooltip.SetData(
				new TextTooltip
				{
					HeaderID = Data.Name_TagID, 
					DescriptionID = Data.Description_TagID
				});
		}
	}
}
