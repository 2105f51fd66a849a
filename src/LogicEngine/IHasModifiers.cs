using System.Collections.Generic;

namespace LogicEngine
{
    /// <summary>
    /// Owner of modifiers (FilterModifiers/CreateCommandsForModifiers are extensions in
    /// GameUtils.cs).
    /// </summary>
    public interface IHasModifiers
    {
        List<ModifierContainer> GetModifiers { get; }
    }
}
