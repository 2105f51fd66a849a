namespace LogicEngine
{
    /// <summary>
    /// Anything identified by an ID, as discovery cards and data sets see it.
    /// </summary>
    public interface IAsset
    {
        long GetID();
        string GetEditorName();
    }
}
