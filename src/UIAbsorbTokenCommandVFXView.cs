/*
 * Shows an AbsorbTokenCommand's added and absorbed token types, and registers the command with
 * DelayController for the view's lifetime: InitData adds the delay and Destroy removes the same
 * command-and-view pair.
 */
using Cards;
using VALSAFEN.UI;
using UnityEngine;

public class UIAbsorbTokenCommandVFXView : UIBaseDataView<AbsorbTokenCommand>
{
    public UIConditionTokenTypeView AddTokenTypeView;
    public UIConditionTokenTypeView AbsorbTokenTypeView;

    public override void InitData()
    {
        base.InitData();

        AddTokenTypeView?.SetData(Data.TokenType);
        AbsorbTokenTypeView?.SetData(Data.AbsorbTokenType);
        DelayController.instance.AddDelay(Data, this);
    }

    public override void Destroy()
    {
        base.Destroy();
        DelayController.instance.RemoveDelay(Data, this);
    }
}
