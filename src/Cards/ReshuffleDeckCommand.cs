/*
 * Merges a mage's remaining deck with its discard pile, shuffles them and makes the result the new
 * deck, leaving the discard empty.
 */
using DeInspektor;
using LogicEngine;
using System.Collections.Generic;
using System.Linq;

namespace Cards
{
    public class ReshuffleDeckCommand : ICommand
    {
        public Mage Mage;

        public override string ToString()
        {
            return $"{Mage} reshuffled deck";
        }

        public ReshuffleDeckCommand(Mage mage)
        {
            Mage = mage;
        }

        public override void Execute()
        {
            // Cards still in the deck are kept, so a deck of 2 and a discard of 5 give a new deck
            // of 7.
            List<PlayableCard> allCards = Mage.Deck.ToList();
            allCards.AddRange(Mage.Discard);
            Mage.Discard.Clear();
            Mage.Deck = new Queue<PlayableCard>(GameUtils.Shuffle(allCards));
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
}
