/*
 * Lowers one token on a target because another token type caused it. The causing token is reported
 * as both the command's token type and its source, while the change itself is applied to
 * TokenType.
 */
using DeInspektor;
using LogicEngine;
using System.Linq;

namespace Cards
{
    public class RemovedByTokenCommand : ICommand, ITokenCommand
    {
        public IHasTokenSystem Target;
        public ConditionTokenType RemovedByToken;
        public ConditionTokenType TokenType;
        public int Value;

        public override string ToString()
        {
            return $"{Target} removes {TokenType} because of {RemovedByToken}";
        }

        public ConditionTokenType GetTokenType()
        {
            return RemovedByToken;
        }

        public object GetSource()
        {
            return RemovedByToken;
        }

        public IHasTokenSystem GetTarget()
        {
            return Target;
        }

        public RemovedByTokenCommand(IHasTokenSystem target, ConditionTokenType removedByToken, ConditionTokenType tokenType, int value)
        {
            Target = target;
            RemovedByToken = removedByToken;
            TokenType = tokenType;
            Value = value;
        }

        public override void Execute()
        {
            // Value is negated, so a Value of 3 reduces the token by 3; RemovedByToken is passed
            // as the cause of the change.
            this.Append(TokenLogic.ChangeToken(Target, TokenType, -Value, RemovedByToken));
        }

        public override bool CanExecute()
        {
            if (Target is ICanDie canDie && canDie.GetIsDead())
            {
                return false;
            }
            // A target without the token to lower is skipped, as is a dead target.
            if (Target.GetTokenSystem.FindToken(TokenType) == null)
            {
                return false;
            }
            return true;
        }
    }
}
