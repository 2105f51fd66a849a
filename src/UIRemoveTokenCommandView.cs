using Cards;
using LogicEngine;
using LogicEngine.Tutorial;
using VALSAFEN;
using VALSAFEN.Album;
using VALSAFEN.Audio;
using VALSAFEN.Map;
using VALSAFEN.Sources;
using VALSAFEN.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the single token type of a remove-token command. No delay is registered.
/// </summary>
public class UIRemoveTokenCommandView : UIBaseDataView<Cards.RemoveTokenCommand>
{
    public UIConditionTokenTypeView AddTokenTypeView;

    public override void InitData()
    {
        base.InitData();

        AddTokenTypeView?.SetData(this.Data.TokenType);
    }
}
