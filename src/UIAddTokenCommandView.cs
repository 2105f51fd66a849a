/*
 * Shows an AddTokenCommand's token type, and skips the view when it is unassigned.
 */
using Cards;
using VALSAFEN.UI;
using UnityEngine;

public class UIAddTokenCommandView : UIBaseDataView<AddTokenCommand>
{
    public UIConditionTokenTypeView AddTokenTypeView;

    public override void InitData()
    {
        base.InitData();

        AddTokenTypeView?.SetData(Data.TokenType);
    }
}
