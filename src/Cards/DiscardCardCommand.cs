/*
 * Moves a card from its mage's hand to that mage's discard pile. When a spell scheme is given and
 * holds the card, the card also leaves the scheme and each of its element costs is removed from
 * it.
 */
using LogicEngine;

namespace Cards;

public class DiscardCardCommand : ICommand
{
    public SpellScheme   SpellScheme;
    public PlayableCard PlayableCard;
    public bool         IsPlayed;

    public override string ToString()
    {
        return $"{Owner} discards {PlayableCard}";
    }

    /// <summary>
    /// Owner comes from the card through an as cast, so a card whose owner is not a Mage gives a
    /// null Owner.
    /// </summary>
    public Mage Owner => PlayableCard.Owner as Mage;

    public DiscardCardCommand(PlayableCard playableCard, bool isPlayed = false, SpellScheme spellScheme = null)
    {
        PlayableCard = playableCard;
        IsPlayed     = isPlayed;
        SpellScheme  = spellScheme;
    }

    public override void Execute()
    {
        Owner.Hand.Remove(PlayableCard);
        Owner.Discard.Add(PlayableCard);

        if (SpellScheme != null && SpellScheme.Cards.Contains(PlayableCard))
        {
            SpellScheme.Cards.Remove(PlayableCard);

            foreach (ElementCost elementCost in PlayableCard.CardType.ElementCosts)
            {
                SpellScheme.RemoveElement(elementCost);
            }
        }
    }

    public override bool CanExecute()
    {
        return true;
    }
}
