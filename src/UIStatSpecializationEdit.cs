/*
 * Editor row for one stat's specialization points. It wires an add button and a subtract button to
 * callbacks that receive the stat's type, and it shows a counter. Either button can be dimmed and
 * disabled through the CanvasGroup on that button. The owner subscribes to OnAdd and OnSub and
 * drives SetValue and the two Set...Active methods.
 */
using LogicEngine;
using VALSAFEN.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIStatSpecializationEdit : MonoBehaviour
{
    public UIStatView StatView;
    public UITextView Counter;
    public Button AddButton;
    public Button SubButton;
    public StatType StatType => StatView?.Data?.Type;

    public Action<StatType> OnAdd;
    public Action<StatType> OnSub;

    private void Awake()
    {
        // Clearing listeners before adding one means each click invokes the handler once, even if
        // listeners were already set up on the button.
        AddButton.onClick.RemoveAllListeners();
        AddButton.onClick.AddListener(OnAddClick);

        SubButton.onClick.RemoveAllListeners();
        SubButton.onClick.AddListener(OnSubClick);
    }

    private void OnAddClick()
    {
        OnAdd?.Invoke(StatView.Data.Type);
    }

    private void OnSubClick()
    {
        OnSub?.Invoke(StatView.Data.Type);
    }

    public void SetValue(int count)
    {
        Counter?.SetValue(count);
    }

    public void SetAddActive(bool active)
    {
        // Requires a CanvasGroup component on the button's GameObject. Inactive buttons are drawn
        // at 30% opacity and ignore input.
        var canvas = AddButton.GetComponent<CanvasGroup>();
        if (active)
        {
            canvas.interactable = true;
            canvas.alpha = 1.0f;
        }
        else
        {
            canvas.interactable = false;
            canvas.alpha = 0.3f;
        }
    }

    public void SetSubActive(bool active)
    {
        var canvas = SubButton.GetComponent<CanvasGroup>();
        if (active)
        {
            canvas.interactable = true;
            canvas.alpha = 1.0f;
        }
        else
        {
            canvas.interactable = false;
            canvas.alpha = 0.3f;
        }
    }
}
