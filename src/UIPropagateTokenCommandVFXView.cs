/*
 * Shows a propagate-token command's token type. On InitData it registers this view with
 * DelayController under the command, and on Destroy it removes that registration.
 */
using Cards;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.Map;
using VALSAFEN.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIPropagateTokenCommandVFXView : UIBaseDataView<Cards.PropagateTokenCommand>
{
    public UIConditionTokenTypeView TokenTypeView;

    public override void InitData()
    {
        base.InitData();

        TokenTypeView?.SetData(this.Data.TokenType);

        DelayController.instance.AddDelay(this.Data, this);
    }

    public override void Destroy()
    {
        base.Destroy();

        DelayController.instance.RemoveDelay(this.Data, this);
    }
    
    public void PlayTokenSFX() {
	    // The clip name is "Propagate_" plus the token type's EditorObjectName, so a token named X
	    // plays Propagate_X.
	    GM.AudioManager.PlaySFX($"Propagate_{this.Data.TokenType.EditorObjectName}");
    }
}
