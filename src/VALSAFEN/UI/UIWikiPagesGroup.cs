/*
 * Group of wiki page entries; the wiki form uses it for its quick-page path.
 */
namespace VALSAFEN.UI
{
	public class UIWikiPagesGroup : UIBaseGroupView<WikiPageData>
	{
	}
}
