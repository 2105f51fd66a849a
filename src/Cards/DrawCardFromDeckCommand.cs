/*
 * Draws one card for a mage by queueing an add-to-hand command. When the deck is empty, a
 * reshuffle is queued first and the draw is chained after it.
 */
using LogicEngine;

namespace Cards;

public class DrawCardFromDeckCommand : ICommand
{
    public Mage Mage;

    public override string ToString()
    {
        return $"{Mage} draws card from deck";
    }

    public DrawCardFromDeckCommand(Mage mage)
    {
        Mage = mage;
    }

    public override void Execute()
    {
        ICommand toAdd = this;
        if (Mage.Deck.Count == 0)
        {
            ReshuffleDeckCommand reshuffle = new ReshuffleDeckCommand(Mage);
            toAdd = reshuffle;
            SM.GameLogic.AddAfterCommand(reshuffle, this);
        }

        SM.GameLogic.AddAfterCommand(new AddCardToHandCommand(Mage), toAdd);
    }

    public override bool CanExecute()
    {
        // It needs a card in the deck or the discard pile, and a hand below its maximum.
        return (Mage.Deck.Count + Mage.Discard.Count > 0) && Mage.Hand.Count < Mage.GetMaxHand();
    }
}
