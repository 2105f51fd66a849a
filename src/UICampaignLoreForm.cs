/*
 * Form that shows itself without a parent, then hands the given lore to its view.
 */
using LogicEngine;
using VALSAFEN.UI;

public class UICampaignLoreForm : UIForm {
    public UICampaignLoreView CampaignLoreView;

    public void Show(CampaignLore campaignLore) {
        Show((UnityEngine.RectTransform)null);
        CampaignLoreView?.SetData(campaignLore);
    }
}
