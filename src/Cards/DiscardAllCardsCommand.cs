/*
 * Queues one DiscardCardCommand for each card in the hand of every player mage in the current
 * battle.
 */
using LogicEngine;

namespace Cards;

public class DiscardAllCardsCommand : ICommand
{
    public override string ToString()
    {
        return "Discard all cards";
    }

    public override void Execute()
    {
        foreach (Mage mage in CardBattleState.instance.PlayerMages)
        {
            foreach (PlayableCard playableCard in mage.Hand)
            {
                SM.GameLogic.AddCommand(new DiscardCardCommand(playableCard));
            }
        }
    }

    public override bool CanExecute()
    {
        return true;
    }
}
