/*
 * Shows the token type of a propagate-token command; unlike the VFX view, it registers nothing
 * with DelayController.
 */
using Cards;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.Map;
using VALSAFEN.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIPropagateTokenCommandView : UIBaseDataView<Cards.PropagateTokenCommand>
{
    public UIConditionTokenTypeView TokenTypeView;

    public override void InitData()
    {
        base.InitData();

        TokenTypeView?.SetData(this.Data.TokenType);
    }
}
