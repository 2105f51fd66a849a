using LogicEngine;

namespace Cards
{
    /// <summary>
    /// A command about one condition token: which token, on whom, caused by what.
    /// </summary>
    public interface ITokenCommand
    {
        ConditionTokenType GetTokenType();
        IHasTokenSystem GetTarget();
        object GetSource();
    }
}
