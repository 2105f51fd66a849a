/*
 * Plays a one-time pop effect on a CanvasGroup, or on an Image if no CanvasGroup is set, and then
 * destroys its GameObject. The target fades in over 0.5 seconds while scaling from 0.5 to 1. At
 * Delay seconds it fades out over another 0.5 seconds while growing to 1.1. With the default Delay
 * of 1, the object is gone after 1.5 seconds.
 */
using DG.DeExtensions;
using DG.Tweening;
using UnityEngine;

public class ImageShowHideFX : MonoBehaviour
{
    public float Delay = 1;
    public CanvasGroup CanvasGroup;
    public UnityEngine.UI.Image Image;

    /// <summary>
    /// If neither field is set, no sequence is built and this component never destroys the object.
    /// </summary>
    public void Awake()
    {
        if (CanvasGroup != null)
        {
            CanvasGroup canvasGroup = CanvasGroup;

            canvasGroup.alpha = 0;

            canvasGroup.transform.SetLocalScale(0.5f);

            Sequence seq = DOTween.Sequence();

            seq.Append(canvasGroup.DOFade(1, 0.5f));

            seq.Insert(0, canvasGroup.transform.DOScale(Vector3.one, 0.5f));

            seq.Insert(Delay, canvasGroup.DOFade(0, 0.5f));

            seq.Insert(Delay, canvasGroup.transform.DOScale(1.1f, 0.5f));

            seq.OnComplete(() => { Destroy(gameObject); });
        }
        else if (Image != null)
        {
            UnityEngine.UI.Image image = Image;

            image.SetAlpha(0);

            image.rectTransform.SetLocalScale(0.5f);

            Sequence seq = DOTween.Sequence();

            seq.Append(image.DOFade(1, 0.5f));

            seq.Insert(0, image.rectTransform.DOScale(Vector3.one, 0.5f));

            seq.Insert(Delay, image.DOFade(0, 0.5f));

            seq.Insert(Delay, image.rectTransform.DOScale(1.1f, 0.5f));

            seq.OnComplete(() => { Destroy(gameObject); });
        }
    }
}
