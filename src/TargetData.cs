/*
 * Describes one target of a spell or effect, its role as main, splash or self, and the commands to
 * run on it.
 */
using LogicEngine;
using System.Collections.Generic;

public class TargetData
{
    public const string MainTarget = "main";
    public const string SplashTarget = "splash";
    public const string SelfTarget = "self";

    public IHasTokenSystem Target;
    public string TargetType = MainTarget;
    public List<ICommand> Commands = new List<ICommand>();
}

public class SpellTargetData : TargetData
{
    public SpellType Spell;
    public BaseEntity Owner;

    public bool IsIdenticalTo(SpellTargetData other)
    {
        // Owner and target compare by reference and spells by ID, so two entries with no spell
        // match; a null other never matches.
        return other != null && Owner == other.Owner && Target == other.Target && Spell?.ID == other.Spell?.ID;
    }
}

public class EffectTargetData : TargetData
{
    public object Source;
    public ConditionTokenType Token;
}
