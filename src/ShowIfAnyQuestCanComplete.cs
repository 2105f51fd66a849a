/*
 * Shows this object only while some active quest goal can be completed. It checks at once and then
 * on each change of that result observed per frame; without a game or quest list it stays hidden.
 */
using LogicEngine;

using VALSAFEN;

using System;
using System.Linq;

using UniRx;

using UnityEngine;

public class ShowIfAnyQuestCanComplete : MonoBehaviour
{
    IDisposable _disposable;

    void Awake()
    {
        if (SM.Game?.Quests != null)
        {
            Check(SM.Game.Quests.Any(goal => goal.CanComplete));

            _disposable = SM.Game.Quests.ObserveEveryValueChanged(list => list.Any(goal => goal.CanComplete)).Subscribe(Check);
        }
        else
        {
            gameObject.SetVisible(false);
        }
    }

    void OnDestroy()
    {
        _disposable?.Dispose();
    }

    void Check(bool visible)
    {
        gameObject.SetVisible(visible);
    }
}
