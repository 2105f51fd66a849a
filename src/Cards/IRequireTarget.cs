namespace Cards
{
    /// <summary>
    /// A spawned effect prefab that needs to know its target (VFXController sets it).
    /// </summary>
    public interface IRequireTarget
    {
        void SetTarget(object target);
    }
}
