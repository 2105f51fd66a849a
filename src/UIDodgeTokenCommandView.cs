/*
 * Shows a dodge token command, with both sub-views set to the same token type.
 */
using Cards;
using VALSAFEN.UI;
using UnityEngine;

public class  UIDodgeTokenCommandView : UIBaseDataView<DodgeTokenCommand>
{
    public UIConditionTokenTypeView AddTokenTypeView;
    public UIConditionTokenTypeView DodgeTokenTypeView;
    
    
    public override void InitData()
    {
        base.InitData();
        AddTokenTypeView?.SetData(Data.TokenType);
        DodgeTokenTypeView?.SetData(Data.TokenType);
    }
}
