/*
 * Shows a campaign map's intro or outro text. ShowIntro and ShowOutro register the form with the
 * delay controller, and Hide removes that registration.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

public class UIChapterIntroForm : UIForm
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
        // Only the description is set here, so the name label keeps whatever it showed last.
        Description?.SetID(campaignMap.Outro_TagID);
        DelayController.instance.AddDelay(this);
    }

    public void Show(long name_tagID, long descr_tagID)
    {
        // Unlike the map overloads, this one registers no delay and leaves the map view as it was.
        Show();
        Name?.SetID(name_tagID);
        Description?.SetID(descr_tagID);
    }
}
