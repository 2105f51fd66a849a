using System.Collections.Generic;

namespace LogicEngine
{
    /// <summary>
    /// An asset that rolls the creatures of one spawn in map generation.
    /// </summary>
    public interface ICreatureGeneration
    {
        List<CreatureType> GetCreatures();
    }
}
