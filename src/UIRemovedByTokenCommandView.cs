/*
 * Shows a removed-by-token command's TokenType and RemovedByToken in two token type views; any
 * view left unassigned is skipped.
 */
using Cards;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.Map;
using VALSAFEN.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIRemovedByTokenCommandView : UIBaseDataView<Cards.RemovedByTokenCommand>
{
    public UIConditionTokenTypeView AddTokenTypeView;
    public UIConditionTokenTypeView RemoveByTokenTypeView;

    public override void InitData()
    {
        base.InitData();

        AddTokenTypeView?.SetData(this.Data.TokenType);
        
        RemoveByTokenTypeView?.SetData(this.Data.RemovedByToken);
    }
    
}
