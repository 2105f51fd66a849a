/*
 * Shows one story choice line. It builds a button for each choice in the group view and passes the
 * clicked choice to the line's data. It then hides the other choices and disables the picked one.
 */
using LogicEngine;
using UnityEngine;
using VALSAFEN.UI;
using UnityEngine.UI;

public class UIChoiceLineView : UIBaseDataView<LogicEngine.ChoiceLine>
{
    public UIStoryChoiceGroupView ChoiceGroupView;
    /// <summary>
    /// Any data that is not a ChoiceLine hides the view instead of binding it.
    /// </summary>
    public override void SetData(object data)
    {
        if (data is ChoiceLine line)
        {
            SetData(line);
            return;
        }
        Hide();
    }

    public override void InitData()
    {
        base.InitData();
        if (ChoiceGroupView != null)
        {
            ChoiceGroupView.CreateGroup(Data.Choices);
            ChoiceGroupView.OnClickItem += MakeChoice;
        }
    }

    public void MakeChoice(StoryChoice obj)
    {
        Data.MakeChoice(obj);
        foreach (UIBaseDataView<StoryChoice> UIBaseDataView in ChoiceGroupView.ViewsList)
        {
            if (UIBaseDataView.Data != obj)
            {
                UIBaseDataView.Hide();
            }
            else
            {
                UIBaseDataView.GetComponent<Button>().interactable = false;

            }
        }
        // Unsubscribing makes the choice one-shot, so later clicks in the group no longer reach
        // the line.
        ChoiceGroupView.OnClickItem -= MakeChoice;
    }
}
