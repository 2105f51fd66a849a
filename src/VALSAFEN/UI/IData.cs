namespace VALSAFEN.UI
{
    /// <summary>
    /// A UI object that holds one piece of data; drag and drop moves data between such objects.
    /// </summary>
    public interface IData
    {
        object GetData();
        void SetData(object data);
    }
}
