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

    public override void Destroy()
    {
        // Releases the delay taken in InitData, or the command's delay would stay held.
        DelayController.instance.RemoveDelay(Data, this);
        base.Destroy();
    }
}
