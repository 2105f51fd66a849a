/*
 * Adds a condition token of a given type and power to a target, then appends follow-up commands.
 * These are the token logic's reactions (parented to this command), an entity reaction and, when
 * the target is immune to the type, an immunity command. CanExecute rejects a missing type, a zero
 * value, an enemy outside its encounter and a dead target. GetMapLog builds a map-log entry for
 * the addition.
 */
using LogicEngine;
using Sirenix.Utilities;
using UnityEngine;

namespace Cards
{
	public class AddTokenCommand : ICommand, ITokenCommand
	{
		public object Source;
		public IHasTokenSystem Target;
		public ConditionTokenType TokenType;
		public int Value;
		public bool External;

		public override string ToString()
		{
			return $"{Target} adds {TokenType} {Value} from {Source}.";
		}

		public AddTokenCommand(
			IHasTokenSystem target, 
			ConditionTokenType tokenType,
			int value,
			object source)
		{
			Target = target;
			TokenType = tokenType;
			Value = value;
			Source = source;
		}

		/// <summary>
		/// With a null token, the type, value and source stay unset, so CanExecute returns false
		/// for this command.
		/// </summary>
		public AddTokenCommand(
			Mage target,
			ConditionToken conditionToken,
			object source)
		{
			Target = target;
			if (conditionToken != null)
			{
				TokenType = conditionToken.Type;
				Value = conditionToken.Power;
				Source = source;
			}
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

		public override void Execute()
		{
			var token = Target.AddToken(TokenType, Value);
			var commands = TokenLogic.GetAddCommands(Target, token, Value, Source);
			commands.ForEach(command => command.Parent = this);
			this.Append(commands);
			this.Append(new EntityReactCommand(Target));
			// Immunity is checked against the type of the token actually returned by AddToken,
			// after it has been added.
			CheckImmune(Target, token.Type, Source);
		}

		public override bool CanExecute()
		{
			if (TokenType == null || Value == 0)
			{
				return false;
			}

			// Enemies are tested first, so for an enemy only its encounter membership matters and
			// the dead check is never reached.
			if (Target is Enemy enemy)
			{
				return enemy.IsInEncounter.Value;
			}
			else if (Target is ICanDie dead)
			{
				return !dead.GetIsDead();
			}
			
			return true;
		}
		
		private void CheckImmune(IHasTokenSystem target, ConditionTokenType tokenType, object source)
		{
			if (target.GetImmuneTokens.Contains(tokenType))
			{
				this.Append(new ImmuneTokenCommand(target, tokenType, source));
			}
		}
		
		public LogToken GetMapLog()
		{
			LogToken logToken = new LogToken();
			if (Target is Character c)
			{
				logToken.Character = c;
			}
			logToken.TokenType = TokenType;
			// Power is logged as 1 whatever Value holds; only a Character target fills the
			// Character field.
			logToken.Power = 1;
			logToken.Source = Source;
			logToken.Added = true;
			return logToken;
		}
	}
}
