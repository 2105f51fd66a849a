/*
 * Alchemy cauldron form that hands the player party to the concocting controller on show and can
 * switch to the food cauldron form.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UIAlchemyCauldronForm : UIForm
{
    public UIConcoctingController ConcoctingController;

    Party _party;

    public override void Show(RectTransform parent = null)
    {
        base.Show(parent);

        _party = LogicEngine.SM.Game.PlayerParty;

        ConcoctingController.Show(_party);
    }

    public void ShowFoodCauldron()
    {
        UIFoodCauldronForm form = VALSAFEN.GM.UIManager.CreateForm<UIFoodCauldronForm>();

        form.Show();

        // The food form is shown before this one hides.
        Hide();
    }
}
