using LogicEngine;

namespace VALSAFEN.UI
{
    /// <summary>
    /// The rules of a condition token.
    /// </summary>
    public class UITokenRuleGroupView : UIBaseGroupView<TokenRule>
    {
    }
}
