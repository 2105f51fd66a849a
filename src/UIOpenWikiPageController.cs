/*
 * Once Init runs, this UI element sends clicks on a Button on the same GameObject to
 * UIOpenWikiPage with the WikiPage field, and listens to item clicks from an IDataList there.
 * Destroy detaches both.
 */
using VALSAFEN.UI;
using UnityEngine.UI;

/// <summary>
/// 打开Wiki界面的控制器
/// </summary>
public class UIOpenWikiPageController: UIBaseElement
{
    public WikiPageData WikiPage;

    Button        Button;
    IDataList DataList;

    //初始化
    public override void Init()
    {
        base.Init();

        Button = GetComponent<Button>();
        Button?.onClick.AddListener(OnClick);

        DataList = GetComponent<IDataList>();

        if (DataList != null)
        {
            DataList.OnDataClick += OnClickItem;
        }
    }

    public override void Destroy()
    {
        base.Destroy();
            // RemoveAllListeners drops every listener added to this button from script, not only
            // OnClick.
            Button?.onClick.RemoveAllListeners();
            
            if (DataList != null)
            {
                DataList.OnDataClick -= OnClickItem;
            }
        }

    private void OnClickItem(object obj)
    {
        
    }

    void OnClick()
    {
        UIOpenWikiPage(WikiPage);
    }

    void UIOpenWikiPage(WikiPageData wikiPage)
    {
        
    }
}
