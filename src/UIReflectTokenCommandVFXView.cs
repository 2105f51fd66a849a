/*
 * Shows a reflect-token command's TokenType and its ReflectionTokenType, and registers itself with
 * DelayController under that command from InitData until Destroy.
 */
using Cards;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.Map;
using VALSAFEN.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIReflectTokenCommandVFXView : UIBaseDataView<Cards.ReflectTokenCommand>
{
    public UIConditionTokenTypeView AddTokenTypeView;
    public UIConditionTokenTypeView ReflectTokenTypeView;

    public override void InitData()
    {
        base.InitData();

        AddTokenTypeView?.SetData(this.Data.TokenType);
        
        ReflectTokenTypeView?.SetData(this.Data.ReflectionTokenType);
        
        DelayController.instance.AddDelay(this.Data, this);
    }

    public override void Destroy()
    {
        base.Destroy();

        DelayController.instance.RemoveDelay(this.Data, this);
    }

}
