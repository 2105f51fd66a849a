/*
 * Drives the AmplifyColor blend amount from the game hour. A new hour is reduced modulo
 * CONST.HOURS_IN_DAY, and a one-second DOVirtual tween then moves the curve input from the
 * previous hour to the current one. Each sampled curve value is written into BlendAmount.
 */
using System;
using DG.Tweening;
using LogicEngine;
using VALSAFEN;
using UnityEngine;
using Sequence = DG.Tweening.Sequence;

public class AmplifyColorDayTimeCycle : MonoBehaviour
{
    public AmplifyColorBase AmplifyColor;
    public AnimationCurve BlendCurve;
    [Range(1, 24)] private int _currentHour = 0;

    private void Awake()
    {
    }

    private void OnTimeChanged(int time)
    {
        _currentHour = time % CONST.HOURS_IN_DAY;
        SetColor();
    }

    private void SetColor()
    {
        int hoursBetween = 1;

        // Hour 0 becomes 24, so the tween runs from 23 to 24 instead of from -1 to 0. The change
        // is stored back in _currentHour.
        if (_currentHour == 0)
        {
            _currentHour = 24;
        }

        DOVirtual.Float(_currentHour - 1, _currentHour, hoursBetween, (value) =>
        {
            AmplifyColor.BlendAmount = BlendCurve.Evaluate(value);
        });
    }

    private void OnDestroy()
    {
        GM.EventManager.OnGameTimeChanged -= OnTimeChanged;
    }
}
