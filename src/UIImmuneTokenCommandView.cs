using Cards;
using LogicEngine;
using VALSAFEN.UI;


/// <summary>
/// Shows an immunity event and holds a delay keyed to the command while the view lives.
/// </summary>
public class UIImmuneTokenCommandView : UIBaseDataView<ImmuneTokenCommand>
{
    public UIConditionTokenTypeView AddTokenTypeView;
    
    public override void InitData()
    {
        base.InitData();
        AddTokenTypeView?.SetData(Data.TokenType);
        DelayController.instance.AddDelay(Data, this);
    }

    public override void OnDestroy()
    {
        // Releases the delay taken in InitData when the object goes, also with the battle log
        // form that holds it (its Destroy doesn't reach its views' Destroy), or the command's
        // delay would stay held and hold every command after it.
        DelayController.instance.RemoveDelay(Data, this);
        base.OnDestroy();
    }
}
