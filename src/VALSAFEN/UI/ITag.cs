namespace VALSAFEN.UI
{
    /// <summary>
    /// A view whose text comes from one localisation tag.
    /// </summary>
    public interface ITag
    {
        void SetTagID(long id);
        long GetTagID();
    }
}
