/*
 * Mirrors another object's activeSelf. With no show objects assigned, this object follows the
 * target; otherwise ObjectToShow follows it and ObjectToShowOtherwise takes the opposite. The
 * state is applied once in Awake and again on each change observed per frame, and the subscription
 * is disposed on destroy.
 */
using VALSAFEN;

using System;

using UniRx;

using UnityEngine;

public class ShowIf : MonoBehaviour
{
    public GameObject Target;
    public GameObject ObjectToShow;
    public GameObject ObjectToShowOtherwise;

    IDisposable _disposable;

    void Awake()
    {
        if (Target == null)
            return;

        Check();

        _disposable = Target.ObserveEveryValueChanged(o => o.activeSelf).Subscribe(b =>
        {
            Check();
        });
    }

    void OnDestroy()
    {
        _disposable?.Dispose();
    }

    void Check()
    {
        if (ObjectToShow == null && ObjectToShowOtherwise == null)
        {
            gameObject.SetVisible(Target.activeSelf);
        }
        else
        {
            if (ObjectToShow != null) ObjectToShow.SetVisible(Target.activeSelf);
            ObjectToShowOtherwise?.SetVisible(!Target.activeSelf);
        }
    }
}
