/*
 * Lists the audio manager's currently playing sounds and keeps the list in step with additions and
 * removals. Show disposes the previous subscriptions before subscribing again, so repeated shows
 * do not stack handlers.
 */
using System.Linq;
using DG.Tweening;
using VALSAFEN.UI;
using UniRx;
using UnityEngine;

public class UIAudioDebugFom : UIForm
{
    public UIAudioDataObjectGroup AudioDataObjectGroup;

    CompositeDisposable _disposable = new CompositeDisposable();

    public override void Show(RectTransform parent = null)
    {
        base.Show(parent);

        AudioDataObjectGroup?.CreateGroup(VALSAFEN.GM.AudioManager.Playing.ToList());

        _disposable.Dispose();

        _disposable = new CompositeDisposable();

        _disposable.Add(VALSAFEN.GM.AudioManager.Playing.ObserveAdd().Subscribe(OnAdd));
        _disposable.Add(VALSAFEN.GM.AudioManager.Playing.ObserveRemove().Subscribe(OnRemove));
    }

    public override void Destroy()
    {
        base.Destroy();

        _disposable.Dispose();
    }

    void OnRemove(CollectionRemoveEvent<AudioDataObject> e)
    {
        // A removed sound is first marked unavailable, then dropped from the list after one
        // unscaled second.
        AudioDataObjectGroup?.GetView(e.Value)?.SetAvailable(false);

        DOVirtual.DelayedCall(1, () => {
            AudioDataObjectGroup?.RemoveData(e.Value);
        }, true);
    }

    void OnAdd(CollectionAddEvent<AudioDataObject> e)
    {
        AudioDataObjectGroup?.AddData(e.Value);
    }
}
