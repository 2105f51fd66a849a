/*
 * Replaces a mage's current spell scheme with a new one of the chosen spell type and carries over
 * what fits. Cards from the old scheme that the new scheme accepts are moved along with their
 * element costs; the rest go to the mage's discard pile.
 */
using LogicEngine;
using System;

namespace Cards
{
    public class SelectSpellCommand : ICommand
    {
        public Mage Mage;
        public SpellType SpellType;

        public static Action OnSelectSpell;

        public override string ToString()
        {
            return $"{Mage} selected {SpellType}";
        }

        private CardBattleState battleState => CardBattleState.instance;
        public SelectSpellCommand(Mage mage, SpellType spellType)
        {
            Mage = mage;
            SpellType = spellType;
        }

        public override void Execute()
        {
            OnSelectSpell?.Invoke();
            // The old scheme is kept so its cards can be redistributed after the new one is
            // installed.
            SpellScheme previousCurrentScheme = Mage.SpellScheme.Value;

            SpellScheme currentSpellScheme = new SpellScheme(Mage, SpellType);
            Mage.SpellScheme.Value = currentSpellScheme;

            // With no previous scheme the new one starts empty.
            if (previousCurrentScheme != null)
            {
                foreach (var card in previousCurrentScheme.Cards)
                {
                    // Each accepted card brings its element costs into the new scheme, one
                    // AddElement call per cost.
                    if (currentSpellScheme.CanAddCard(card.CardType))
                    {
                        currentSpellScheme.Cards.Add(card);
                        foreach (var elementCost in card.CardType.ElementCosts)
                        {
                            currentSpellScheme.AddElement(elementCost);
                        }
                    }
                    else
                    {
                        // Cards that do not fit the new spell type are discarded, not returned to
                        // the deck.
                        Mage.Discard.Add(card);
                    }
                }
            }
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
}
