namespace VALSAFEN.UI
{
    /// <summary>
    /// The environmental effects active in a battle.
    /// </summary>
    public class UIEnviromentalEffectGroup : UIBaseGroupView<EnviromentalEffect>
    {
    }
}
