/*
 * An asset holding a shared duration for paused show and hide sequences. These tween a UI object's
 * rect size, its layout element's preferred size and its canvas group alpha together.
 */
using DG.Tweening;
using UnityEngine;

[CreateAssetMenu]
public class UITweenPreset : ScriptableObject
{
    public float Duration = 1;

    public Sequence Show(GameObject go, Vector2 size)
    {
        var rect = go.GetComponent<RectTransform>();
        var canvasGroup = go.GetComponent<CanvasGroup>();
        var layoutElement = go.GetComponent<UnityEngine.UI.LayoutElement>();

        var showSeq = DOTween.Sequence();

        showSeq.Append(rect.DOSizeDelta(size, Duration));
        showSeq.Join(layoutElement.DOPreferredSize(size, Duration));
        showSeq.Join(canvasGroup.DOFade(1, Duration));
        // The sequence is returned paused, so the caller decides when to play it.
        showSeq.Pause();

        return showSeq;
    }

    public Sequence Hide(GameObject go, Vector2 size)
    {
        var rect = go.GetComponent<RectTransform>();
        var canvasGroup = go.GetComponent<CanvasGroup>();
        var layoutElement = go.GetComponent<UnityEngine.UI.LayoutElement>();

        var hideSeq = DOTween.Sequence();

        // The rect collapses in width but keeps its height, while the preferred size collapses in
        // height but keeps its width: for a size of (200, 50), the rect goes to (0, 50) and the
        // preferred size to (200, 0).
        hideSeq.Append(rect.DOSizeDelta(Vector2.up * size.y, Duration));
        hideSeq.Join(layoutElement.DOPreferredSize(Vector2.right * size.x, Duration));
        hideSeq.Join(canvasGroup.DOFade(0, Duration));
        hideSeq.Pause();

        return hideSeq;
    }
}
