/*
 * Hunger notice whose action opens the party info form for the selected party and then closes the
 * notice.
 */
using LogicEngine;
using static VALSAFEN.GM;
using VALSAFEN.UI;

public class UIHungerNotification : UIForm
{
    public void ShowPartyForm()
    {
        UIManager.CreateForm<UIPartyInfoForm>()?.Show(PlayerPartyManager.SelectedParty);
        Hide();
    }
}
