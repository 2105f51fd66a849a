/*
 * Replaces a mage's hand by queueing, directly after itself, a refill to the maximum, a discard of
 * each current card and a granted extra action. It requires the mage to be able to prepare an
 * attack.
 */
using LogicEngine;

namespace Cards;

public class DrawNewHandCommand : ICommand
{
    public Mage Mage;

    public override string ToString()
    {
        return $"{Mage} draws new hand";
    }

    public DrawNewHandCommand(Mage mage)
    {
        Mage = mage;
    }

    public override void Execute()
    {
        SM.GameLogic.AddAfterCommand(new DrawNewCardsCommand(Mage), this);

        foreach (PlayableCard playableCard in Mage.Hand)
        {
            SM.GameLogic.AddAfterCommand(new DiscardCardCommand(playableCard), this);
        }

        SM.GameLogic.AddAfterCommand(new GrantExtraActionCommand(Mage), this);
    }

    public override bool CanExecute()
    {
        return Mage.CanPrepareAttack();
    }
}
