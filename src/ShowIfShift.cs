/*
 * Shows the target while a Shift key is held. One per-frame stream shows it when either Shift key
 * goes down, and another hides it when either goes up. The target starts hidden in Awake, and both
 * subscriptions are disposed with the object.
 */
using VALSAFEN;

using UniRx;

using UnityEngine;

public class ShowIfShift : MonoBehaviour
{
    public GameObject Target;

    CompositeDisposable _disposable = new CompositeDisposable();

    void Awake()
    {
        Hide();

        _disposable.Add(Observable.EveryUpdate()
            .Where(_ => Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
            .Subscribe(_ => Show()));

        _disposable.Add(Observable.EveryUpdate()
           .Where(_ => Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift))
           .Subscribe(_ => Hide()));
    }

    void OnDestroy()
    {
        _disposable?.Dispose();
    }

    void Show()
    {
        Target.SetVisible(true);
    }

    void Hide()
    {
        Target.SetVisible(false);
    }
}
