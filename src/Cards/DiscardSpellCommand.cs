/*
 * Discards a mage's prepared spell by queueing a played-card discard for each card in the scheme
 * right after itself, then clearing the scheme. It can run only while the mage has a scheme.
 */
using LogicEngine;

namespace Cards;

public class DiscardSpellCommand : ICommand
{
    public Mage        Owner;
    public SpellScheme SpellScheme;
    public bool        IsPlayed;

    public override string ToString()
    {
        return $"{Owner} discards {SpellScheme}";
    }

    public DiscardSpellCommand(Mage owner, bool isPlayed = false)
    {
        Owner       = owner;
        // This copy is captured at construction for ToString, while Execute reads the mage's
        // current scheme instead.
        SpellScheme = owner.SpellScheme.Value;
        IsPlayed    = isPlayed;
    }

    public override void Execute()
    {
        foreach (PlayableCard playableCard in Owner?.SpellScheme?.Value?.Cards)
        {
            SM.GameLogic.AddAfterCommand(new DiscardCardCommand(playableCard, true), this);
        }

        if (Owner?.SpellScheme != null)
        {
            Owner.SpellScheme.Value = null;
        }
    }

    public override bool CanExecute()
    {
        return Owner?.SpellScheme?.Value != null;
    }
}
