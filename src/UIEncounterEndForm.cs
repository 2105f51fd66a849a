using System.Linq;
using Cards;
using DG.Tweening;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

/// <summary>
/// Battle-end popup: shows the banner for the finishing phase and pauses the game logic until the
/// player confirms.
/// </summary>
public class UIEncounterEndForm : UIForm
{
    public GameObject Win;
    public GameObject Lose;
    public GameObject Retreat;
    public UIButton ConfirmButton;
    private BattlePhase _phase;

    public void Show(BattlePhase phase)
    {
        _phase = phase;

        // The form is shown first and all banners are hidden, so that only the one matching the
        // phase stays on.
        Show();
        Win?.Hide();
        Lose?.Hide();
        Retreat?.Hide();

        if (_phase is WinPhase)        
            Win?.Show();
        
        // Nothing queues RetreatPhase: a loss with any chosen mage still alive is a retreat, and
        // only a party whose mages all died gets the Lose banner.
        if (_phase is LosePhase)
        {
            if (CardBattleState.instance.ChosenMages.Any(x => !(x as Character).IsDead))
                Retreat?.Show();
            else
                Lose?.Show();
        }
        
        if (_phase is RetreatPhase)        
            Retreat?.Show();
        
        // Listeners are cleared before adding, so showing the form again never stacks duplicate
        // confirm handlers.
        ConfirmButton?.onClick.RemoveAllListeners();
        ConfirmButton?.onClick.AddListener(OnConfirmClick);

        SM.GameLogic.IsPaused = true;
    }

    private void OnConfirmClick()
    {
        // The stored phase goes on to the results form, which must be created before this one
        // hides.
        ShowResults();
        Hide();
    }

    private void ShowResults()
    {
        UIEncounterResultsForm form = GM.UIManager.CreateForm<UIEncounterResultsForm>();
        form?.Show(_phase);
    }
}
