/*
 * Shows the current round number as the day count and refreshes it whenever a GameRoundState is
 * about to execute.
 */
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;
using LogicEngine;

public class UICurrentDayIndicator : MonoBehaviour
{
    public UITextView DayCount;

    private void Start()
    {
        // Subscribed in Start and removed in OnDestroy, so a destroyed indicator is not left
        // subscribed; the first value is set right away instead of waiting for the next round.
        GM.EventManager.OnStateBeforeExecute += OnStateBeforeExecute;
        SetCurrentDay();
    }

    private void OnDestroy()
    {
        GM.EventManager.OnStateBeforeExecute -= OnStateBeforeExecute;
    }


    private void OnStateBeforeExecute(State state)
    {
        if (state is GameRoundState)
        {
            SetCurrentDay();
        }
    }

    private void SetCurrentDay()
    {
        DayCount?.SetValue(SM.Game.Round);
    }
}
