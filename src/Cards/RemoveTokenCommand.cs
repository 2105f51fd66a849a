/*
 * Removes an amount of one token type from a target and queues the follow-up commands that token
 * logic produces for the removal. CanExecute requires a living target that actually holds the
 * token; GetMapLog builds a log entry describing the removal.
 */
using DeInspektor;
using LogicEngine;
using System;
using System.Linq;

namespace Cards
{
    public class RemoveTokenCommand : ICommand, ITokenCommand
    {
        public object Source;
        public IHasTokenSystem Target;
        public ConditionTokenType TokenType;
        public int Value;
        public bool Silent;

        public static Action<ConditionTokenType> OnTokenRemoved;

        public override string ToString()
        {
            return $"{Target} removes {TokenType} {Value} from {Source}";
        }

        public ConditionTokenType GetTokenType()
        {
            return TokenType;
        }

        public object GetSource()
        {
            return Source;
        }

        public IHasTokenSystem GetTarget()
        {
            return Target;
        }

        public RemoveTokenCommand(IHasTokenSystem target, ConditionTokenType tokenType, int value, object source, bool silent = false)
        {
            Target = target;
            TokenType = tokenType;
            Value = value;
            Source = source;
            Silent = silent;            
        }

        public override void Execute()
        {
            // Follow-up commands are built before the token is decreased, so TokenLogic sees the
            // target while it still holds the full token.
            var commands = TokenLogic.GetRemoveCommands(Target, TokenType, Source);
            commands.ForEach(command => command.Parent = this);
            this.Append(commands);

            Target.RemoveToken(TokenType, Value);
        }

        public override bool CanExecute()
        {
            if (Target is ICanDie canDie && canDie.GetIsDead())
            {
                return false;
            }
            // A target with no token of this type has nothing to remove.
            return Target.GetTokenSystem.FindToken(TokenType) != null;
        }

        public LogToken GetMapLog()
        {
            LogToken logToken = new LogToken();
            // Only Character targets fill in the log's Character; other targets leave it unset.
            if (Target is Character character)
            {
                logToken.Character = character;
            }
            logToken.TokenType = TokenType;
            // The log records power 1 whatever Value is, and Added false marks the entry as a
            // removal.
            logToken.Power = 1;
            logToken.Source = Source;
            logToken.Added = false;
            return logToken;
        }
    }
}
