/*
 * Notification form whose only action opens the party info form for the selected party and then
 * hides itself.
 */
using LogicEngine;
using static VALSAFEN.GM;
using VALSAFEN.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIStarvationNotification : UIForm
{
    public void ShowPartyForm()
    {
        var form = UIManager.CreateForm<UIPartyInfoForm>();
        form?.Show(PlayerPartyManager.SelectedParty);

        Hide();
    }
}
