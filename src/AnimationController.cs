/*
 * Plays a legacy Animation and reports when it stops. Play starts it, then watches isPlaying every
 * frame through UniRx. The first false value runs the stored callback and, if DestoyOnComplete is
 * set, destroys this GameObject.
 */
using System;
using Animation = UnityEngine.Animation;
using UniRx;
using UnityEngine;

/// <summary>
/// 播放动画的控制器，传入一个动画
/// </summary>
public class AnimationController : MonoBehaviour
{
    public bool PlayOnAwake;
    public bool DestoyOnComplete;
    
    [AutoReference]
    public Animation Animation;
    
    Action _onComplete;
    IDisposable _disposable;

    void OnValidate()
    {
        if (this.Animation == null)
        {
            this.Animation = this.GetComponentInChildren<Animation>(true);
        }
    }
    
    private void Awake()
    {
        if (PlayOnAwake)
        {
            this.Play(null);
        }
    }

    public void Play(System.Action onComplete = null)
    {
        this.Animation?.Play();

        _onComplete = onComplete;
        // Disposing the previous watcher first means only the latest Play call's callback can
        // fire.
        _disposable?.Dispose();
        _disposable = this.Animation.ObserveEveryValueChanged( a => a.isPlaying)
            .Subscribe( OnComplete);
    }

    private void OnDestroy()
    {
        _disposable?.Dispose();
    }

    private void OnComplete(bool playing)
    {
        if (!playing)
        {
            _onComplete?.Invoke();

            if (DestoyOnComplete)
            {
                Destroy(gameObject);
            }
        }
    }
}
