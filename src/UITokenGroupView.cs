/*
 * Data view for a token group that fills its optional type group with the group's tokens each time
 * data is initialized.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UITokenGroupView : UIBaseDataView<TokenGroup>
{
    public UIConditionTokenTypeGroup TokenTypeGroup;

    public override void InitData()
    {
        base.InitData();
        TokenTypeGroup?.CreateGroup(Data.Tokens);
    }
}
