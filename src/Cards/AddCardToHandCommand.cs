/*
 * Puts a card into a mage's hand, drawing the front of the mage's deck when no card was given. An
 * empty deck with no card given leaves the hand unchanged and logs nothing.
 */
namespace Cards
{
	public class AddCardToHandCommand : LogicEngine.ICommand
	{
		public Mage Mage;
		public PlayableCard PlayableCard;

		public override string ToString()
		{
			return $"{Mage} adds to hand {PlayableCard}";
		}

		public AddCardToHandCommand(Mage mage, PlayableCard playableCard = null)
		{
			Mage = mage;
			PlayableCard = playableCard;
		}

		public override void Execute()
		{
			if (PlayableCard == null)
			{
				if (Mage.Deck.Count > 0)
				{
					PlayableCard = Mage.Deck.Dequeue();
				}
			}

			if (PlayableCard != null)
			{
				VALSAFEN.GM.GameLogManager.AddLog($"{Mage} draws {PlayableCard}", false);
				Mage.Hand.Add(PlayableCard);				
			}
		}
		
		public override bool CanExecute()
		{
			return true;
		}
	}
}
