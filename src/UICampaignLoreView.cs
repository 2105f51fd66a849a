/*
 * Shows a campaign lore entry's icon, name and description. When CampaignLoreName is set, Awake
 * binds the lore whose EditorObjectName matches it and makes clicks open a UICampaignLoreForm for
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using LogicEngine;
using VALSAFEN;
using static VALSAFEN.GM;
using VALSAFEN.UI;

public class UICampaignLoreView : UIBaseDataView<CampaignLore> {
    public string CampaignLoreName;

    public UIImageView Icon;
    public UITextView Name;
    public UITextView Description;

    List<string> GetCampaignLoreObjects => GameData.CampaignLoreObjects?.Select(lore => lore.EditorObjectName).ToList();

    public override void InitData() {
        base.InitData();
        Icon?.SetID(Data.ID);
        Name?.SetID(Data.Name_TagID);
        Description?.SetID(Data.Description_TagID);
    }

    public override void Awake() {
        base.Awake();

        if (!CampaignLoreName.IsNullOrEmpty()) {
            // With no match, Find returns null and the view is bound to null.
            SetData(GameData.CampaignLoreObjects.Find(lore => lore.EditorObjectName == CampaignLoreName));
            OnClick += ShowInfo;
        }
    }

    public override void Destroy() {
        base.Destroy();
        // Removing a handler that was never added has no effect, so this line can run even when no
        // name was set.
        OnClick -= ShowInfo;
    }

    void ShowInfo() {
        UIManager.CreateForm<UICampaignLoreForm>().Show(Data);
    }
}
