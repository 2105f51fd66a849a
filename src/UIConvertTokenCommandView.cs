/*
 * Static display of a ConvertTokenCommand. It shows the source and result token types, their
 * counts, and one icon per unit in the "from" and "to" groups.
 */
using Cards;
using VALSAFEN.UI;
using UnityEngine;

public class UIConvertTokenCommandView : UIBaseDataView<ConvertTokenCommand>
{
    public UIIntValueView ConvertFromValueText;
    public UIIntValueView ConvertToValueText;
    public UIConditionTokenTypeView ExternalTokenTypeView;
    public UIConditionTokenTypeView TokenTypeView;
    public UIConditionTokenTypeView ResultTokenTypeView;
    public UIConditionTokenTypeGroup TokenTypeFromGroup;
    public UIConditionTokenTypeGroup TokenTypeToGroup;

    public override void InitData()
    {
        base.InitData();

        TokenTypeView?.SetData(Data.TokenType);
        ResultTokenTypeView?.SetData(Data.ConvertedIntoToken);

        ConvertFromValueText?.SetData(Data.ConvertingValue);
        // A count is shown only when it exceeds 1, so a one-for-one conversion shows no numbers.
        ConvertFromValueText?.SetVisible(Data.ConvertingValue > 1);
        ConvertToValueText?.SetData(Data.ConvertedIntoValue);
        ConvertToValueText?.SetVisible(Data.ConvertedIntoValue > 1);

        // Each group receives one AddData call per unit, so converting 3 into 2 adds two icons to
        // the "to" group and three to the "from" group.
        for (int i = 0; i < Data.ConvertedIntoValue; i++)
        {
            TokenTypeToGroup?.AddData(Data.ConvertedIntoToken);
        }

        for (int i = 0; i < Data.ConvertingValue; i++)
        {
            TokenTypeFromGroup?.AddData(Data.TokenType);
        }
    }
}
