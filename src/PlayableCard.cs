/*
 * Pairs a card type with its owner, so repeated types stay separate card instances.
 */
using LogicEngine;

public class PlayableCard
{
    public CardType CardType;
    public BaseEntity Owner;

    public PlayableCard(CardType card, BaseEntity owner)
    {
        CardType = card;
        Owner = owner;
    }

    public override string ToString()
    {
        return $"{CardType}";
    }
}
