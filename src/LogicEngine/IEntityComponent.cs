namespace LogicEngine
{
    /// <summary>
    /// A component object created by an EntityPool; PoolCreated marks instances the pool made,
    /// which it clears when the slot is freed.
    /// </summary>
    public interface IEntityComponent
    {
        bool PoolCreated { get; set; }
        int PoolNum { get; set; }
        void Clear();
    }
}
