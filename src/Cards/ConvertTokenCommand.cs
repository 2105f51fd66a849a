/*
 * Converts tokens of one type on a target into another type. It removes the converting amount of
 * the first type and adds the converted amount of the second, appending both changes as child
 * commands. It will not run on a dead target or on one lacking the first token.
 */
using System.Collections.Generic;
using LogicEngine;

namespace Cards;

public class ConvertTokenCommand : ICommand, ITokenCommand
{
    public IHasTokenSystem Target;

    public ConditionTokenType TokenType;
    public ConditionTokenType ConvertedIntoToken;

    public int ConvertingValue;

    public int ConvertedIntoValue;

    public override string ToString()
    {
        return $"{Target} converts {TokenType} into {ConvertedIntoToken}";
    }

    public ConditionTokenType GetTokenType()
    {
        return TokenType;
    }

    public object GetSource()
    {
        // The source reported for this token command is the token produced, not whoever issued the
        // conversion.
        return ConvertedIntoToken;
    }

    public IHasTokenSystem GetTarget()
    {
        return Target;
    }

    public ConvertTokenCommand(IHasTokenSystem target, ConditionTokenType tokenType, int convertingValue,
        ConditionTokenType convertedIntoToken, int convertedIntoValue)
    {
        Target             = target;
        TokenType          = tokenType;
        ConvertedIntoToken = convertedIntoToken;
        ConvertingValue    = convertingValue;
        ConvertedIntoValue = convertedIntoValue;
    }

    public override void Execute()
    {
        // Both changes name the original token type as their cause. For example, converting 2 into
        // 1 yields changes of -2 and +1.
        List<ICommand> commands = TokenLogic.ChangeToken(Target, TokenType, -ConvertingValue, TokenType);
        commands.AddRange(TokenLogic.ChangeToken(Target, ConvertedIntoToken, ConvertedIntoValue, TokenType));
        this.Append(commands);
    }

    public override bool CanExecute()
    {
        if (Target is ICanDie canDie && canDie.GetIsDead())
        {
            return false;
        }

        return Target.GetTokenSystem.FindToken(TokenType) != null;
    }
}
