/*
 * Queues a spawn command for each non-null chosen party member, then a command for the next phase.
 * The phase change therefore sits after all the spawns in the queue.
 */
using System.Collections.Generic;
using LogicEngine;

namespace Cards;

public class ChooseMagesCommand : ICommand
{
    List<IPartyMember> _mages;

    public override string ToString()
    {
        return $"Choosing mages";
    }

    public ChooseMagesCommand(List<IPartyMember> mages)
    {
        _mages = mages;
    }

    public override void Execute()
    {
        foreach (IPartyMember mage in _mages)
        {
            if (mage != null)
            {
                SM.GameLogic.AddCommand(new SpawnMageCommand(mage));
            }
        }

        SM.GameLogic.AddCommand(new NextPhaseCommand());
    }

    public override bool CanExecute()
    {
        return true;
    }
}
