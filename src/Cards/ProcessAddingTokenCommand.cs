/*
 * Decides what happens when one token is to be added to a target. At construction, a random token
 * is resolved and a group is split into one command per member. At execution, trait, item and stat
 * sources are rerouted, the add is recorded for the battle, and a source holding Power repeats it.
 * Listeners may then negate the add, and absorb or reflect rules may cancel it, before a plain
 * AddTokenCommand is queued.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN;

namespace Cards;

public class ProcessAddingTokenCommand : ICommand, ITokenCommand
{
    public object Source;
    public IHasTokenSystem Target;
    public ConditionTokenType TokenType;

    /// <summary>
    /// TokenPlayedModifiers raises this, then treats any ResultCommand with a true BoolResult left
    /// in the command list as a negation.
    /// </summary>
    public static Action<IHasTokenSystem, ConditionTokenType, int, object> OnTokenPlayed;

    public object GetSource()
    {
        return Source;
    }

    public IHasTokenSystem GetTarget()
    {
        return Target;
    }

    public override string ToString()
    {
        return $"{Source} wants to add 1 {TokenType} to {Target}.";
    }

    public ProcessAddingTokenCommand(IHasTokenSystem target, ConditionTokenType tokenType, object source)
    {
        if (tokenType is RandomToken randomToken)
        {
            // One member is picked here, once, so the choice is fixed before any grouping applies.
            tokenType = randomToken.Tokens.PickRandom();
        }

        // This runs after the random pick, so a picked group is split too, and the group needs at
        // least one member. A group of A, B and C queues B and C as their own commands and keeps A
        // here.
        if (tokenType is TokenGroup tokenGroup)
        {
            for (int i = 1; i < tokenGroup.Tokens.Count; i++)
            {
                SM.GameLogic.AddAfterCommand(
                    new ProcessAddingTokenCommand(target, tokenGroup.Tokens[i], source), this);
            }

            tokenType = tokenGroup.Tokens[0];
        }

        TokenType  = tokenType;
        Target     = target;
        Source     = source;
    }

    public override void Execute()
    {
        List<ICommand> commands = new List<ICommand>();
        // Adds whose source is a trait, item or stat are handed to an AddedByTokenCommand, which
        // records that asset as the source and makes the add of one token.
        if (Source is ModifierContainer sourceModifier)
        {
            if (sourceModifier.Source is Trait trait)
            {
                AddedByTokenCommand addedByTokenCommand =
                    new AddedByTokenCommand(Target, trait, 1, TokenType, 1);
                // The rerouted add gets this command's parent, so it stays under the same parent
                // command.
                addedByTokenCommand.Parent = Parent;
                SM.GameLogic.AddAfterCommand(addedByTokenCommand, this);
                return;
            }
            else if (sourceModifier.Source is clItem item)
            {
                AddedByTokenCommand addedByTokenCommand =
                    new AddedByTokenCommand(Target, item.ItemType, 1, TokenType, 1);
                addedByTokenCommand.Parent = Parent;
                SM.GameLogic.AddAfterCommand(addedByTokenCommand, this);
                return;
            }
            else if (sourceModifier.Source is Stat stat)
            {
                AddedByTokenCommand addedByTokenCommand =
                    new AddedByTokenCommand(Target, stat.Type, 1, TokenType, 1);
                addedByTokenCommand.Parent = Parent;
                SM.GameLogic.AddAfterCommand(addedByTokenCommand, this);
                return;
            }
        }

        // The add is recorded only when a battle state exists, so adds outside a battle are not
        // tracked.
        if (CardBattleState.instance != null)
        {
            CardBattleState.instance.PlayedTokensInEncounter.Add(TokenType);
            CardBattleState.instance.PlayedTokensInRound.Add(TokenType);
        }

        // A source entity holding Power adds the same token again, with Power as its source, and
        // spends one Power. The repeat goes through this whole process, and the original add still
        // continues below.
        if (Source is BaseEntity entity &&
            entity.TokenSystem.FindToken(GameData.ConditionTokens_Obj.Power) != null)
        {
            SM.GameLogic.AddAfterCommand(
                new ProcessAddingTokenCommand(Target, TokenType, GameData.ConditionTokens_Obj.Power), this);
            SM.GameLogic.AddAfterCommand(
                new RemoveTokenCommand(entity, GameData.ConditionTokens_Obj.Power, 1, Source, false), this);
        }

        // A negation ends the add, and only the NegateTokenCommand is queued.
        if (TokenPlayedModifiers(Target, TokenType, Source, commands))
        {
            SM.GameLogic.AddAfterCommand(commands, this);
            return;
        }

        if (CheckCancelling(Target, TokenType, Source, commands))
        {
            SM.GameLogic.AddAfterCommand(commands, this);
            return;
        }

        // This is reached only when nothing negated or cancelled the add, and every queued command
        // takes this command's parent.
        commands.Add(new AddTokenCommand(Target, TokenType, 1, Source));
        commands.ForEach(command => command.Parent = Parent);
        SM.GameLogic.AddAfterCommand(commands, this);
    }

    /// <summary>
    /// Scans each token the target holds for an Absorb rule aimed at the sent type, or for any
    /// Reflect rule, and the first match adds one command. A reflect needs a source that is not the
    /// target and has a token system, so a self-applied token is not bounced.
    /// </summary>
    static bool CheckCancelling(IHasTokenSystem target, ConditionTokenType sentTokenType, object source,
        List<ICommand> commands)
    {
        foreach (ConditionToken tokenType in target.GetTokenSystem.Tokens)
        {
            foreach (TokenRule rule in tokenType.Type.Rules)
            {
                if (rule.Type == GameData.TokenRuleTypes_Obj.Absorb && rule.TokenTypeB == sentTokenType)
                {
                    commands.Add(new AbsorbTokenCommand(target, sentTokenType, tokenType.Type, source));
                    return true;
                }
                else if (
                    rule.Type == GameData.TokenRuleTypes_Obj.Reflect && target != source)
                {
                    if (source is IHasTokenSystem entity)
                    {
                        commands.Add(new ReflectTokenCommand(target, sentTokenType, tokenType.Type, entity));
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Raises OnTokenPlayed, then looks through the engine's command list for a ResultCommand with
    /// a true BoolResult. The first one found is removed and turned into a NegateTokenCommand
    /// credited to its source.
    /// </summary>
    static bool TokenPlayedModifiers(IHasTokenSystem target, ConditionTokenType tokenType, object source,
        List<ICommand> commands)
    {
        OnTokenPlayed?.Invoke(target, tokenType, 1, source);
        // Scanning from the end means the most recently added true result is the one used, and
        // RemoveAt leaves the unchecked entries in place.
        for (int i = SM.GameLogic.Commands.Count - 1; i >= 0; i--)
        {
            if (SM.GameLogic.Commands[i] is ResultCommand resultCommand)
            {
                if (resultCommand.BoolResult)
                {
                    SM.GameLogic.Commands.RemoveAt(i);
                    commands.Add(
                        new NegateTokenCommand(target, tokenType, resultCommand.Source));
                    return true;
                }
            }
        }

        return false;
    }

    public override bool CanExecute()
    {
        return true;
    }

    public ConditionTokenType GetTokenType()
    {
        return TokenType;
    }
}
