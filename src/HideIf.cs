/*
 * Shows this GameObject only while Target is inactive and checks again whenever Target's
 * activeSelf changes. With no Target, it does nothing.
 */
using System;
using VALSAFEN;
using UniRx;
using UnityEngine;

public class HideIf : MonoBehaviour
{
    public GameObject Target;

    IDisposable _disposable;

    void Awake()
    {
        Check();

        _disposable = Target?.ObserveEveryValueChanged(o => o.activeSelf).Subscribe(b => { Check(); });
    }

    void OnDestroy()
    {
        _disposable?.Dispose();
    }

    void Check()
    {
        if (Target == null)
        {
            return;
        }

        gameObject.SetVisible(!Target.activeSelf);
    }
}
