/*
 * Group view listing condition token types, with no behaviour beyond its base.
 */
using LogicEngine;
using VALSAFEN.UI;

public class UIConditionTokenTypeGroup : UIBaseGroupView<ConditionTokenType>
{
    
}
