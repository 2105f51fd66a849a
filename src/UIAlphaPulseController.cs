/*
 * In Awake, starts an endless DOTween fade from the current alpha to MinAlpha over Duration
 * seconds. The fade goes on an Image if there is one, otherwise on a CanvasGroup; with Yoyo loops
 * it pulses back and forth.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIAlphaPulseController : MonoBehaviour
{
    public float Duration = 5;
    public float MinAlpha;
    public Ease EaseType = Ease.InOutSine;
    public LoopType LoopType;
    
    private Image _image;
    private CanvasGroup _canvasGroup;

    void Awake()
    {
        _image = GetComponent<Image>();
        _canvasGroup = GetComponent<CanvasGroup>();

        if (_image != null)
        {
            _image.DOFade(MinAlpha, Duration).SetEase(EaseType).SetLoops(-1, LoopType);
        }
        else if (_canvasGroup != null)
        {
            _canvasGroup.DOFade(MinAlpha, Duration).SetEase(EaseType).SetLoops(-1, LoopType);    
        }
    }
}
