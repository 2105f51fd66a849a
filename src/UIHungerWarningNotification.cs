/*
 * Hunger warning notice that plays a warning sound each time it is shown. Its action opens the
 * party info form for the selected party and then closes the notice.
 */
using LogicEngine;
using static VALSAFEN.GM;
using VALSAFEN.UI;

public class UIHungerWarningNotification : UIForm
{
    public override void Show(UnityEngine.RectTransform parent = null)
    {
        base.Show(parent);
        VALSAFEN.GM.AudioManager.PlaySFX("Party_Hunger_Warning");
    }

	public void ShowPartyForm()
	{
		UIManager.CreateForm<UIPartyInfoForm>()?.Show(PlayerPartyManager.SelectedParty);
		Hide();
	}
}
