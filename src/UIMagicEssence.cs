/*
 * Shows the first entry of the game's essence scores. The value is read once on Awake and again
 * after each executed ChangeEssenceCommand, and the command listener is removed in OnDestroy.
 */
using LogicEngine;
using VALSAFEN;
using UnityEngine;

public class UIMagicEssence : MonoBehaviour
{
    [AutoReference]
    public UIEssenceValueView view;

    private void Awake()
    {
        SetValue();
        GameLogic.OnCommandExecute += OnCommandExecute;
    }

    private void OnCommandExecute(ICommand command)
    {
        if (command is Cards.ChangeEssenceCommand)
            SetValue();
    }

    private void OnDestroy()
    {
        GameLogic.OnCommandExecute -= OnCommandExecute;
    }

    private void SetValue()
    {
        view?.SetData(SM.Game.ScoreContainer.EssenceScore[0]);
    }
}
