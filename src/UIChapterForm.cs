using Cards;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.Events;


public class UIChapterForm : UIForm
{
    public UIButton StartButton;
    public UICampaignMapView CampaignMapView;
    private CampaignMap _campaignMap;

    public void Show(CampaignMap campaignMap)
    {
        _campaignMap = campaignMap;
        CampaignMapView?.SetData(_campaignMap);
        // The listener is removed before it is added, so showing the form again keeps a single
        // start handler per click.
        StartButton?.onClick.RemoveListener(OnStartClick);
        StartButton?.onClick.AddListener(OnStartClick);
    }

    private void OnStartClick()
    {
        // A map the campaign already counts as complete cannot be started again from this form.
        if (SM.Game.Campaign.IsComplete(_campaignMap)) return;
        StartMap(_campaignMap);
    }

    private void StartMap(CampaignMap map)
    {
        SM.GameLogic.AddCommand(new StartCampaignMapCommand(map));
        Hide();
    }
}
