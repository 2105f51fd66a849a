using System.Collections.Generic;

namespace LogicEngine
{
    /// <summary>
    /// Something that carries condition tokens (AddToken/RemoveToken are extensions in
    /// Extensions.cs).
    /// </summary>
    public interface IHasTokenSystem
    {
        TokenSystem GetTokenSystem { get; }
        List<EncounterEffect> GetEffects { get; }
        List<ConditionTokenType> GetImmuneTokens { get; }
    }
}
