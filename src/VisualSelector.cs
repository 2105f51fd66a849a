/*
 * Animates a UI rect into and out of a focused pose with DOTween. Focus scales it to ZoomScale and
 * moves its local Y to MoveY, and UnFocus returns it to unit scale and Y 0. Each call first kills
 * both sequences, so a switch mid-animation starts from the current pose.
 */
using DG.Tweening;
using UnityEngine;

public class VisualSelector : MonoBehaviour
{
    public RectTransform Rect;

    [Space] public float ZoomScale = 1.1f;
    [Range(0f, 2f)] public float ZoomDuration = 0.5f;
    public Ease ZoomEase = Ease.InOutSine;

    [Space] public float MoveY = 50f;
    [Range(0f, 2f)] public float MoveYDuration = 0.5f;
    public Ease MoveYEase = Ease.InOutSine;

    private Sequence _focusSeq;
    private Sequence _unfocusSeq;

    private void Awake()
    {
        Rect = GetComponent<RectTransform>();
    }

    public void Focus()
    {
        _focusSeq?.Kill();
        _unfocusSeq?.Kill();

        _focusSeq = DOTween.Sequence();
        
        // A zero setting skips that tween entirely, so the property stays wherever it was.
        if (ZoomScale != 0f)
            _focusSeq.Insert(0f, Rect.DOScale(Vector3.one * ZoomScale, ZoomDuration).SetEase(ZoomEase));
        
        if (MoveY != 0f)
            _focusSeq.Insert(0f, Rect.DOLocalMoveY(MoveY, MoveYDuration).SetEase(MoveYEase));
    }

    public void UnFocus()
    {
        _focusSeq?.Kill();
        _unfocusSeq?.Kill();

        _unfocusSeq = DOTween.Sequence();
        
        if (ZoomScale != 0f)
            _unfocusSeq.Insert(0f, Rect.DOScale(Vector3.one, ZoomDuration).SetEase(ZoomEase));

        if (MoveY != 0f)
            _unfocusSeq.Insert(0f, Rect.DOLocalMoveY(0f, MoveYDuration).SetEase(MoveYEase));
    }
}
