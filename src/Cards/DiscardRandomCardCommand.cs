/*
 * Queues the discard of one card picked at random from the mage's hand. The pick happens when this
 * command runs, not when it is created.
 */
using LogicEngine;
using VALSAFEN;

namespace Cards;

public class DiscardRandomCardCommand : ICommand
{
    public Mage Mage;

    public override string ToString()
    {
        return $"Discard random card from {Mage}";
    }

    public DiscardRandomCardCommand(Mage mage)
    {
        Mage = mage;
    }

    public override void Execute()
    {
        SM.GameLogic.AddCommand(new DiscardCardCommand(Mage.Hand.PickRandom()));
    }

    public override bool CanExecute()
    {
        return true;
    }
}
