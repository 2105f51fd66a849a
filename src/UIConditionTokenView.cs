/*
 * Shows one condition token: its type, and its power as a number with a dash for zero. When a
 * group is assigned, it also shows a row of copies of the type, one per unit of power, so power 3
 * gives three identical entries and a power below one leaves the row empty.
 */
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;

public class UIConditionTokenView : UIBaseDataView<ConditionToken>
{
    public UIConditionTokenTypeView TokenTypeView;
    public UITextView PowerText;
    public UIConditionTokenTypeGroup ConditionTokenTypeGroup;

    public override void InitData()
    {
        base.InitData();
        if (Data == null)
        {
            return;
        }

        ConditionTokenType tokenType = Data.Type;
        
        TokenTypeView?.SetData(tokenType);

        var power = Data.Power;
        
        if (power == 0)
        {
            PowerText?.SetValue("-");
        }
        else
        {
            PowerText?.SetValue(power);
        }
        
        if (ConditionTokenTypeGroup != null)
        {

            List<ConditionTokenType> groups = new List<ConditionTokenType>();
            for (int i = 0; i < power; i++)
            {
                groups.Add(tokenType);
            }
        
            ConditionTokenTypeGroup?.CreateGroup(groups);
        }
    }

    /// <summary>
    /// Updates only the number; the type row keeps the count set by InitData.
    /// </summary>
    public override void SetValue(int val)
    {
        base.SetValue(val);
        
        PowerText?.SetValue(val);
    }
}
