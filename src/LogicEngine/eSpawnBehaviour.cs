namespace LogicEngine
{
    /// <summary>
    /// Where spawned creatures are placed.
    /// </summary>
    public enum eSpawnBehaviour
    {
        None,
        PointCircle,
        RandomAreaSpawn
    }
}
