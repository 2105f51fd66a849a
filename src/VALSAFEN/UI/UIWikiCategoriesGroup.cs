/*
 * Group view listing wiki pages as categories, using UIBaseGroupView unchanged.
 */
namespace VALSAFEN.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class UIWikiCategoriesGroup : UIBaseGroupView<WikiPage>
    {
    }
}
