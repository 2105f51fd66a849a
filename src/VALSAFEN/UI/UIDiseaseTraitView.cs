/*
 * Shows a disease trait with its duration and a tooltip built from its name and description tags.
 */
using LogicEngine;

using UnityEngine;

namespace VALSAFEN.UI {
	public class UIDiseaseTraitView : UIBaseDataView<DiseaseTrait>
	{
		public UITraitView TraitView;

		public GameObject DurationPanel;
		public UITextView Duration;

		public override void InitData()
		{
			base.InitData();

			TraitView?.SetData(Data, true);
			// A DefaultDuration of 0 hides the duration panel. The value is still written into the
			// hidden text.
			DurationPanel?.SetVisible(Data.DefaultDuration != 0);
			Duration?.SetValue(Data.DefaultDuration);
		}

		public override void OnTooltipShow(UIBaseTooltipTarget t)
		{
			base.OnTooltipShow(t);

			// With no data bound, the tooltip keeps whatever the base call set.
			if( Data == null )
				return;

			Tooltip.SetData(new TextTooltip()
			{
				HeaderID		= Data.Name_TagID,
				DescriptionID	= Data.Description_TagID
			});
		}
	}
}
