/*
 * Shows an action point count, optionally with a maximum, and a fixed tooltip. The maximum comes
 * only from SetMaxValue and is kept across data changes.
 */
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

public class UIActionPointsView : UIBaseDataView<int>
{
    public bool HideIfZero = false;
    public bool ShowMaxValue = false;
    int _maxValue = 0;
    public UITextView CurrentValueText;
    public UITextView MaxValueText;

    public override void InitData()
    {
        base.InitData();

        if(ShowMaxValue == true)
        {
            CurrentValueText?.SetValue(Data);
            MaxValueText?.Show();
            MaxValueText?.SetValue(_maxValue);
        }
        else
        {
            CurrentValueText?.SetValue(Data);
            MaxValueText?.Hide();
        }

        // Checked after the texts are set, so a zero count hides the whole view only when
        // HideIfZero is on.
        if(HideIfZero == true && Data == 0)
        {
            Hide();
        }
    }

    public void SetMaxValue(int maxValue)
    {
        _maxValue = maxValue;
        // Refreshes after storing the value, because InitData reads _maxValue only when it runs.
        Refresh();
    }

    public override void OnTooltipShow(UIBaseTooltipTarget t)
    {
        base.OnTooltipShow(t);

        var textTooltip = new TextTooltip
        {
            HeaderID = 2874486757058246155,
            DescriptionID = 7875748095596964696
        };

        Tooltip.SetData(textTooltip);
    }
}
