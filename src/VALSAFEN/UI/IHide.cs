namespace VALSAFEN.UI
{
    /// <summary>
    /// Something that can disappear, animated or at once.
    /// </summary>
    public interface IHide
    {
        void Hide(bool immediate = false);
    }
}
