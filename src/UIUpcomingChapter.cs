/*
 * On Awake, binds an assigned map view to the campaign map whose editor object name equals
 * ChapterName. Clicking the view opens an upcoming-chapter form that shows the view's map.
 */
using System.Collections.Generic;
using System.Linq;
using LogicEngine;
using static VALSAFEN.GM;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

public class UIUpcomingChapter : MonoBehaviour
{
    public string ChapterName;

    [AutoReference]
    public UICampaignMapView CampaignMapView;

    #region Properties

    /// <summary>
    /// Lists the editor object names of all campaign maps, or gives null when the map list is null.
    /// </summary>
    private List<string> GetCampaignMap
    {
        get
        {
            var items = GameData.CampaignMaps;
            return items?.Select(map => map.EditorObjectName).ToList();
        }
    }

    #endregion

    private void Awake()
    {
        if(CampaignMapView != null)
        {
            CampaignMapView.SetData(GameData.CampaignMaps.Find(map => map.EditorObjectName == ChapterName), true);
            CampaignMapView.OnClick += OnClick;
        }
    }

    private void OnClick()
    {
        UIManager.CreateForm<UIUpcomingChapterForm>().Show(CampaignMapView.Data);
    }
}
