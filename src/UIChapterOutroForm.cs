/*
 * Presents a campaign map's intro or outro text. The form registers itself with the delay
 * controller while shown through ShowIntro or ShowOutro, and hiding it removes the registration.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

public class UIChapterOutroForm : UIForm
{
    public UICampaignMapView CampaignMapView;
    public UITextView Name;
    public UITextView Description;
	
    public void ShowIntro(CampaignMap campaignMap)
    {
        Show();
        CampaignMapView?.SetData(campaignMap);
        Name?.SetID(campaignMap.Name_TagID);
        Description?.SetID(campaignMap.Intro_TagID);
        DelayController.instance.AddDelay(this);
    }

    public override void Hide()
    {
        base.Hide();
        DelayController.instance.RemoveDelay(this);
    }

    public void ShowOutro(CampaignMap campaignMap)
    {
        Show();
        CampaignMapView?.SetData(campaignMap);
        // The name label is left untouched, so it keeps its previous text.
        Description?.SetID(campaignMap.Outro_TagID);
        DelayController.instance.AddDelay(this);
    }

    public void Show(long name_tagID, long descr_tagID)
    {
        // Sets only the two texts; no delay is registered and the map view is not updated.
        Show();
        Name?.SetID(name_tagID);
        Description?.SetID(descr_tagID);
    }
}
