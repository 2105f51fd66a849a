/*
 * Sits on tutorial page prefabs and builds TutorialPage data from the page and name IDs set on the
 * component.
 */
using UnityEngine;

public class UITutorialPageItem : MonoBehaviour
{
    #region Fields

    public string PageID;
    public long   NameID;
    #endregion

    public TutorialPage GetPage()
    {
        return new TutorialPage {PageID = PageID, NameID = NameID};
    }
}
