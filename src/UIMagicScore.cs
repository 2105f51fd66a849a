/*
 * Shows the game's magic score, refreshing it on Awake and after each executed
 * ChangeMagicScoreCommand. The command listener is removed again in OnDestroy.
 */
using LogicEngine;
using UnityEngine;

public class UIMagicScore : MonoBehaviour
{
    public UIIntValueView ValueView;

    private void Awake()
    {
        SetValue();
        GameLogic.OnCommandExecute += OnCommandExecute;
    }

    private void OnCommandExecute(ICommand command)
    {
        if (command is Cards.ChangeMagicScoreCommand)
            SetValue();
    }

    private void OnDestroy()
    {
        GameLogic.OnCommandExecute -= OnCommandExecute;
    }

    private void SetValue()
    {
        ValueView?.SetData(SM.Game.ScoreContainer.MagicScore);
    }
}
