namespace VALSAFEN.UI
{
    /// <summary>
    /// Something that can appear, animated or at once.
    /// </summary>
    public interface IShow
    {
        void Show(bool immediate = false);
    }
}
