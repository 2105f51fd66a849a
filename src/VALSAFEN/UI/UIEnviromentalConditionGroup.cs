namespace VALSAFEN.UI
{
    /// <summary>
    /// The environmental conditions active in a battle.
    /// </summary>
    public class UIEnviromentalConditionGroup : UIBaseGroupView<EnviromentalCondition>
    {
    }
}
