/*
 * Serializable action cost, copied from a condition token: the token's type, with its power as the
 * cost.
 */
using LogicEngine;
using UnityEngine;

[System.Serializable]
public class ActionCost
{
    public int Cost;
    public ConditionTokenType TokenType;

    public ActionCost() {}
    public ActionCost(ConditionToken actionCost)
    {
        TokenType = actionCost.Type;
        Cost = actionCost.Power;
    }
}
