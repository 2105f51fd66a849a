/*
 * Holds a source and its chosen effect targets for display through ToString. Execute does nothing
 * and CanExecute is always true.
 */
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN;

namespace Cards;

public class ChooseEffectTargetCommand : ICommand
{
    public List<EffectTargetData> Targets;
    public object                 Source;

    public override string ToString()
    {
        return $"{Source} chooses {Targets.ElementsToString()}";
    }

    public ChooseEffectTargetCommand(object source, List<EffectTargetData> targets)
    {
        Targets = targets;
        Source  = source;
    }

    public override void Execute()
    {
    }

    public override bool CanExecute()
    {
        return true;
    }
}
