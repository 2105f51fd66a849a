/*
 * Exchanges one element card for another in a character's spell cards.
 */
using System.Collections.Generic;

namespace LogicEngine
{
    public class SwapElementsCommand : ICommand
    {
        public Character Character;
        public CardType OldElement;
        public CardType NewElement;

        public override string ToString()
        {
            return $"COMMAND: {Character} will swap {OldElement} with {NewElement}";
        }

        public SwapElementsCommand(Character character, CardType oldElement, CardType newElement)
        {
            Character = character;
            OldElement = oldElement;
            NewElement = newElement;
        }

        public override void Execute()
        {
            // Removal runs before the add, so swapping an element with itself leaves the same
            // cards.
            Character.SpellSystem.SpellCards.Remove(OldElement);
            Character.SpellSystem.SpellCards.Add(NewElement);
        }

        public override bool CanExecute()
        {
            // The swap is allowed only while the old element is still among the character's spell
            // cards.
            return Character.SpellSystem.SpellCards.Contains(OldElement);
        }
    }
}
