/*
 * Hides Target when a NextPhaseCommand moves the game into a PlayerPhase and shows it for any
 * other phase. Until the first such command, Target keeps its current state.
 */
using Cards;
using LogicEngine;
using VALSAFEN;
using UnityEngine;

public class HideIfMyTurnEncounter : MonoBehaviour
{
    public GameObject Target;

    void Awake()
    {
        GameLogic.OnCommandExecute += OnCommandExecute;
    }

    void OnCommandExecute(ICommand command)
    {
        if (command is NextPhaseCommand nextPhaseCommand)
        {
            Target.SetVisible(!(nextPhaseCommand.Phase is PlayerPhase));
        }
    }

    void OnDestroy()
    {
        GameLogic.OnCommandExecute -= OnCommandExecute;
    }
}
