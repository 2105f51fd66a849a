/*
 * Shows a language's flag icon, with a tooltip header from its tag ID.
 */
using LogicEngine;

namespace VALSAFEN.UI {
	public class UILanguageView : UIBaseDataView<LanguageData>
	{
		public UIImageView	Icon;

		public override void InitData()
		{
			base.InitData();

			Icon?.SetImage(Data.Flag);
		}

		public override void OnTooltipShow(UIBaseTooltipTarget t)
		{
			base.OnTooltipShow(t);

			// Unlike the other views in this set, this one does not check Data for null before the
			// tooltip reads it.
			Tooltip.SetData(new TextTooltip()
			{
				HeaderID	= Data.TagID
			});
		}
	}
}
