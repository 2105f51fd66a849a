/*
 * Changes a token on a target because of some asset, or because of another token type in the
 * second constructor. The change is delegated to token logic, and the resulting commands are
 * appended as children of this command. The asset doubles as the reported source. The command can
 * run unless the target can die and is already dead.
 */
using LogicEngine;

namespace Cards
{
	public class AddedByTokenCommand : ICommand, ITokenCommand
	{
		public IHasTokenSystem Target;
		public Asset AddedByAsset;
		/// <summary>
		/// Defaults to 1; the token-type constructor does not set it, so that path keeps 1.
		/// </summary>
		public int AddedByValue = 1;
		public ConditionTokenType TokenType;
		public int Value;
		public bool External;

		public override string ToString()
		{
			return $"{Target} adds {TokenType} because of {AddedByAsset}";
		}

		public AddedByTokenCommand(
			IHasTokenSystem target, 
			Asset addedByAsset,
			int addedByValue,
			ConditionTokenType tokenType,
			int value)
		{
			Target = target;
			AddedByAsset = addedByAsset;
			AddedByValue = addedByValue;
			TokenType = tokenType;
			Value = value;
		}
		
		public AddedByTokenCommand(
			IHasTokenSystem target,
			ConditionTokenType addedByAsset,
			ConditionTokenType tokenType,
			int value)
		{
			Target = target;
			// The token type is stored in the Asset field, so GetSource returns that token type
			// for commands built this way.
			AddedByAsset = addedByAsset;
			TokenType = tokenType;
			Value = value;
		}
		
		public ConditionTokenType GetTokenType()
		{
			return TokenType;
		}
		
		public object GetSource()
		{
			return AddedByAsset;
		}

		public IHasTokenSystem GetTarget()
		{
			return Target;
		}

		public override void Execute()
		{
			var commands = TokenLogic.ChangeToken(Target, TokenType, Value, AddedByAsset);
			commands.ForEach(command => command.Parent = this);
			this.Append(commands);
		}

		public override bool CanExecute()
		{
			if (Target is ICanDie dead && dead.GetIsDead())
			{
				return false;
			}
			
			return true;
		}
	}
}
