/*
 * Plays a one-shot floating indicator as soon as it is created. It fades in while sliding by
 * MoveValue relative to its start, starts fading out at 1.2 seconds, and destroys its game object
 * at 2 seconds.
 */
using DG.Tweening;
using UnityEngine;

public class UIChangeVizualizer : MonoBehaviour
{
    public CanvasGroup CanvasGroup;
    public float FadeDuration = 0.3f;
    public float MoveDuration = 1.0f;
    public Vector2 MoveValue;

    void Awake()
    {
        Play();
    }

    private void Play()
    {
        CanvasGroup.alpha = 0;
        var seq = DOTween.Sequence();
        seq.Insert(0, CanvasGroup.DOFade(1, FadeDuration));
        seq.Insert(0, transform.DOMove(MoveValue, MoveDuration).SetRelative().SetEase(Ease.InOutSine));
        seq.Insert(1.2f, CanvasGroup.DOFade(0, FadeDuration));
        seq.InsertCallback(2.0f, () =>
        {
            Destroy(gameObject);
        });
    }
}
