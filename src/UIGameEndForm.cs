/*
 * End-of-game form that stores the end state passed to Show. Closing it, by the confirm click or
 * any other Hide, returns to the main menu.
 */
using DeExtensions;
using LogicEngine;
using static VALSAFEN.GM;
using VALSAFEN.UI;
using UnityEngine;

public class UIGameEndForm : UIForm
{
    GameEndState _state;
    
    public void Show(GameEndState state)
    {
        _state = state;
        Show();
    }

    public override void Hide()
    {
        base.Hide();
        
        GameManager.ShowMainMenu();
    }

    public void OnConfirmClick()
    {
        Hide();
    }
}
