/*
 * Changes one token type on a target entity by a signed amount and attaches the resulting token
 * commands as its own children. The initiator is only reported as the source; a dead initiator or
 * a zero amount stops the command from running.
 */
using DeInspektor;
using LogicEngine;
using System.Linq;

namespace Cards
{
    public class PropagateTokenCommand : ICommand, ITokenCommand
    {
        public IHasTokenSystem Initiator;
        public IHasTokenSystem PropogatingTarget;
        public ConditionTokenType TokenType;
        public int Value;
        public bool External;

        public override string ToString()
        {
            return $"{Initiator} propogates {TokenType} to {PropogatingTarget}";
        }

        public ConditionTokenType GetTokenType()
        {
            return TokenType;
        }

        public object GetSource()
        {
            return Initiator;
        }

        public IHasTokenSystem GetTarget()
        {
            return PropogatingTarget;
        }

        public PropagateTokenCommand(IHasTokenSystem initiator, ConditionTokenType tokenType, IHasTokenSystem propogatingTarget, int value)
        {
            Initiator = initiator;
            TokenType = tokenType;
            PropogatingTarget = propogatingTarget;
            Value = value;
        }

        public override void Execute()
        {
            // The token type is passed again as the last argument, the source of the change, so
            // the change is attributed to the token itself and not to Initiator.
            var commands = TokenLogic.ChangeToken(PropogatingTarget, TokenType, Value, TokenType);
            commands.ForEach(command => command.Parent = this);
            this.Append(commands);
        }

        public override bool CanExecute()
        {
            // A dead initiator cancels propagation even if the target is alive; initiators that
            // cannot die always pass this check.
            if (Initiator is ICanDie canDie && canDie.GetIsDead())
            {
                return false;
            }
            // A zero amount would change nothing, so it is rejected.
            if (Value == 0)
            {
                return false;
            }
            return true;
        }
    }
}
