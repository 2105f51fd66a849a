/*
 * Shows a wiki page entry by setting its optional name view from the page's title tag ID.
 */
using DeInspektor.Attributes;

namespace VALSAFEN.UI
{
	public class UIWikiPageView : UIBaseDataView<WikiPageData>
	{
		public UITextView NameView;

		public override void InitData()
		{
			base.InitData();
			NameView?.SetID(Data.TitleTagID);
		}
	}
}
