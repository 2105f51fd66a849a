namespace VALSAFEN.UI
{
    /// <summary>
    /// The environmental effects and chaos bursts about to hit one battle entity.
    /// </summary>
    public class UIEnviromentalEffectTargetDataGroup : UIBaseGroupView<EffectTargetData>
    {
    }
}
