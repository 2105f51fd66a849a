/*
 * Declares access to BaseStoryLine lists and a check for destruction.
 */
using System.Collections.Generic;

namespace LogicEngine
{
    public interface IStoryLine
    {
        List<BaseStoryLine> GetLines();
        bool ShouldBeDestroyed();
    }
}
