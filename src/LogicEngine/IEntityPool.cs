namespace LogicEngine
{
    /// <summary>
    /// Untyped view of an EntityPool, as ECS.Pools holds them.
    /// </summary>
    public interface IEntityPool
    {
        int PoolID { get; }
        EntityPoolItem GetFreeItem();
        void SetComponent(int poolNum, object value);
        void Free(int poolNum);
        void Serialize(GBufferWriter bw);
    }
}
