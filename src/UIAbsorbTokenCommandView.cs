/*
 * Fills the added and absorbed token-type views from an AbsorbTokenCommand; either view may be
 * unassigned, and then it is skipped.
 */
using Cards;
using VALSAFEN.UI;
using UnityEngine;

public class UIAbsorbTokenCommandView : UIBaseDataView<AbsorbTokenCommand>
{
    public UIConditionTokenTypeView AddTokenTypeView;
    public UIConditionTokenTypeView AbsorbTokenTypeView;

    public override void InitData()
    {
        base.InitData();

        AddTokenTypeView?.SetData(Data.TokenType);
        AbsorbTokenTypeView?.SetData(Data.AbsorbTokenType);
    }
}
