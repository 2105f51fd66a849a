namespace LogicEngine
{
    /// <summary>
    /// Marks data that can be shown as a tooltip.
    /// </summary>
    public interface ITooltip
    {
    }
}
