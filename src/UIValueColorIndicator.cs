/*
 * Colours a set of texts and their background images by the sign of a value: positive, negative or
 * neutral. The value comes either from TriggerView's OnValueChange event or from direct calls to
 * SetColorByValue. Each colour set supplies a text colour and a shaded background colour.
 */
using System.Collections.Generic;
using VALSAFEN.UI;
using VALSAFEN.Portraits;
using UnityEngine;
using UnityEngine.UI;

public class UIValueColorIndicator : MonoBehaviour
{
    public UITextView TriggerView;
    public List<UITextView> TextViewsList = new List<UITextView>();
    public List<Image> TextBackgroundsList = new List<Image>();

    public ColorShadedData NeutralColors;
    public ColorShadedData PositiveColors;
    public ColorShadedData NegativeColors;

    private void Awake()
    {
        // Everything starts neutral, so the texts are coloured even before the first value change.
        SetNeutral();
        if (TriggerView != null)
        {
            TriggerView.OnValueChange += OnValueChange;
        }
    }

    private void OnDestroy()
    {
        if (TriggerView != null)
        {
            TriggerView.OnValueChange -= OnValueChange;
        }
    }
    
    public void OnValueChange(float val)
    {
        SetColorByValue(val);
    }

    public void SetColorByValue(float val)
    {
        // Only the sign matters: 0.5 and 100 both give the positive colours, and exactly 0 gives
        // neutral.
        if (val > 0)
        {
            SetPositive();
        }
        else if (val < 0)
        {
            SetNegative();
        }
        else
        {
            SetNeutral();
        }
    }

    public void SetNeutral()
    {
        SetColor(NeutralColors.Color, NeutralColors.ShadedColor);
    }

    /// <summary>
    /// Null entries, and views without a text component, are skipped; the rest all receive the same
    /// text colour and the same background colour.
    /// </summary>
    private void SetColor(Color32 textColor, Color32 backgroundColor)
    {
        foreach (var view in TextViewsList)
        {
            if (view?.TextMeshProUGUI != null)
            {
                view.TextMeshProUGUI.color = textColor;
            }
        }

        foreach (var image in TextBackgroundsList)
        {
            if (image != null)
            {
                image.color = backgroundColor;
            }
        }
    }

    public void SetNegative()
    {
        SetColor(NegativeColors.Color, NegativeColors.ShadedColor);
    }
    
    public void SetPositive()
    {
        SetColor(PositiveColors.Color, PositiveColors.ShadedColor);
    }
}
