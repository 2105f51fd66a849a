namespace LogicEngine
{
    /// <summary>
    /// Owner of an Inventory (GetItems is an extension in Extensions.cs).
    /// </summary>
    public interface IHaveInventory
    {
        Inventory Inventory { get; }
    }
}
