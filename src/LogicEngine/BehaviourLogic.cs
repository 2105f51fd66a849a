/*
 * Turns behaviour enum values into new behaviour objects. Each call builds a fresh instance for a
 * listed movement or spawn kind, and returns null for None or for any value without a case, so
 * callers must be ready for null.
 */
namespace LogicEngine
{
    public static class BehaviourLogic
    {
        public static MoveBehaviour GetMoveBehaviour(eMoveBehaviour behaviourType)
        {
            switch (behaviourType)
            {
                // None and unlisted values give the same null, so a caller cannot tell them apart.
                case eMoveBehaviour.None: return null;
                case eMoveBehaviour.RandomWandering: return new RandomWanderingBehaviour();
                case eMoveBehaviour.Fear: return new FearBehaviour();
                case eMoveBehaviour.Target: return new TargetBehaviour();
                case eMoveBehaviour.Return: return new ReturnBehaviour();
                case eMoveBehaviour.Attack: return new AttackBehaviour();
                case eMoveBehaviour.RandomVector: return new RandomVectorBehaviour();
                default: return null;
            }
        }

        public static SpawnBehaviour GetSpawnBehaviour(eSpawnBehaviour behaviourType)
        {
            switch (behaviourType)
            {
                case eSpawnBehaviour.None: return null;
                case eSpawnBehaviour.RandomAreaSpawn: return new RandomAreaSpawnBehaviour();
                // The PointCircle value is served by CircleAreaSpawnBehaviour.
                case eSpawnBehaviour.PointCircle: return new CircleAreaSpawnBehaviour();
                default: return null;
            }
        }
    }
}
