/*
 * Shows a removed-by-token command's TokenType and its RemovedByToken, and registers with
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

public class UIRemovedByTokenCommandVFXView : UIBaseDataView<Cards.RemovedByTokenCommand>
{
    public UIConditionTokenTypeView AddTokenTypeView;
    public UIConditionTokenTypeView RemoveByTokenTypeView;

    public override void InitData()
    {
        base.InitData();

        AddTokenTypeView?.SetData(this.Data.TokenType);
        
        RemoveByTokenTypeView?.SetData(this.Data.RemovedByToken);

        DelayController.instance.AddDelay(this.Data, this);
    }

    public override void Destroy()
    {
        base.Destroy();

        DelayController.instance.RemoveDelay(this.Data, this);
    }
}
