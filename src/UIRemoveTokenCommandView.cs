/*
 * Displays the TokenType of a remove-token command in AddTokenTypeView, if that view is assigned.
 */
using Cards;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.Map;
using VALSAFEN.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIRemoveTokenCommandView : UIBaseDataView<Cards.RemoveTokenCommand>
{
    public UIConditionTokenTypeView AddTokenTypeView;

    public override void InitData()
    {
        base.InitData();

        AddTokenTypeView?.SetData(this.Data.TokenType);
    }
}
