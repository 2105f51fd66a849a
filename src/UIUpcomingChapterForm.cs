using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

public class UIUpcomingChapterForm : UIForm
{
    #region Fields

    public UICampaignMapView CampaignMapView;
    
    private CampaignMap _campaignMap;

    #endregion

    /// <summary>
    /// Shows the form, keeps the map and passes it to the view when one is assigned.
    /// </summary>
    public void Show(CampaignMap campaignMap)
    {
        Show((RectTransform)null);
        _campaignMap = campaignMap;
        CampaignMapView?.SetData(_campaignMap, true);
    }
}
