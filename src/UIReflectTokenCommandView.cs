/*
 * Shows both token types of a reflect-token command, TokenType and ReflectionTokenType, without
 * the DelayController registration that the VFX variant does.
 */
using Cards;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.Map;
using VALSAFEN.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIReflectTokenCommandView : UIBaseDataView<Cards.ReflectTokenCommand>
{
    public UIConditionTokenTypeView AddTokenTypeView;
    public UIConditionTokenTypeView ReflectTokenTypeView;

    public override void InitData()
    {
        base.InitData();

        AddTokenTypeView?.SetData(this.Data.TokenType);
        
        ReflectTokenTypeView?.SetData(this.Data.ReflectionTokenType);
    }
}
