/*
 * Queues enough single draws to fill the mage's hand up to its maximum, plus a reshuffle when the
 * deck holds exactly one card.
 */
using LogicEngine;

namespace Cards;

public class DrawNewCardsCommand : ICommand
{
    public Mage Mage;

    public override string ToString()
    {
        return $"{Mage} draws cards";
    }

    public DrawNewCardsCommand(Mage mage)
    {
        Mage = mage;
    }

    public override void Execute()
    {
        // The bound stays fixed because draws only run later: a maximum of 5 with 2 cards in hand
        // queues 3 draws.
        for (int i = 0; i < Mage.GetMaxHand() - Mage.Hand.Count; i++)
        {
            if (Mage.Deck.Count == 1)
            {
                SM.GameLogic.AddAfterCommand(new ReshuffleDeckCommand(Mage), this);
            }

            SM.GameLogic.AddAfterCommand(new DrawCardFromDeckCommand(Mage), this);
        }
    }

    public override bool CanExecute()
    {
        return true;
    }
}
