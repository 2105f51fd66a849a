namespace LogicEngine
{
    /// <summary>
    /// Marks the entry type of a .mod assembly (ProxyDSP.LoadMod also requires a Start method).
    /// </summary>
    public interface IMod
    {
    }
}
