namespace LogicEngine
{
    /// <summary>
    /// Component keys of an ECS Entity. The entity holds no component slots ("new
    /// ComponentItem[0]" in ECS.cs), so there are no keys.
    /// </summary>
    public enum EC
    {
    }
}
