namespace LogicEngine
{
    /// <summary>
    /// Object handed to ProxyDSP.CreateObject.
    /// </summary>
    public interface IProxyClass
    {
    }
}
