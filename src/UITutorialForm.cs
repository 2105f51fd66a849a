/*
 * Lists tutorial pages in a selectable group and shows one instantiated page body at a time. Init
 * hooks the group's click event and fills the group with TutorialPage data read from the prefabs.
 * Clicking an entry calls Show(pageID), which opens the form and swaps the page instance under
 * PageContent. While the tutorial is not complete, only pages whose IDs are in the completed list
 * are offered.
 */
using System.Collections.Generic;
using static VALSAFEN.GM;
using VALSAFEN.UI;
using UnityEngine;

public class UITutorialForm : UIForm
{
    public List<GameObject> TutorialPagePrefabs = new List<GameObject>();

    public UITutorialPageGroup TutorialPageGroup;
    public GameObject         PageContent;
    public string             CurrentPageID;
    private GameObject _currentPage;

    #region Initialization

    public override void Init()
    {
        base.Init();

        if(TutorialPageGroup != null)
            TutorialPageGroup.OnClickItem += OnClickItem;

        CreateContent();
    }

    #endregion

    public void Show(string pageID)
    {
        Show();
        CreatePage(pageID);
    }

    #region Methods

    private void CreateContent()
    {
        if(TutorialPageGroup != null)
            TutorialPageGroup.CreateGroup(GetPages());
    }

    private void OnClickItem(TutorialPage page)
    {
        Show(page.PageID);
    }

    private List<TutorialPage> GetPages()
    {
        List<TutorialPage> result = new List<TutorialPage>();

        // Null prefab entries are removed from the list itself, so later lookups in GetPagePrefab
        // never reach them.
        TutorialPagePrefabs.RemoveAll(o => o == null);

        foreach(var prefab in TutorialPagePrefabs)
        {
            var page = prefab.GetComponent<UITutorialPageItem>().GetPage();
            result.Add(page);
        }

        if(TutorialManager.TutorialData.IsComplete)
            return result;

        result = result.FindAll(page => TutorialManager.TutorialData.CompletedTutorials.Find(s => s == page.PageID) != null);
        return result;
    }

    private void CreatePage(string pageID)
    {
        GameObject pagePrefab = GetPagePrefab(pageID);

        // An unknown ID leaves the current page and CurrentPageID unchanged.
        if(pagePrefab == null)
            return;

        DestroyPage();
        CurrentPageID = pageID;

        _currentPage = Instantiate(pagePrefab, PageContent.transform);
    }

    private void DestroyPage()
    {
        Destroy(_currentPage);
    }

    private GameObject GetPagePrefab(string pageID)
    {
        return TutorialPagePrefabs.Find(o => o.GetComponent<UITutorialPageItem>().PageID == pageID);
    }

    #endregion
}
