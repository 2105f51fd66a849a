namespace VALSAFEN.UI
{
    /// <summary>
    /// Something that can show its own tooltip.
    /// </summary>
    public interface IHasTooltip
    {
        void ShowTooltip();
    }
}
