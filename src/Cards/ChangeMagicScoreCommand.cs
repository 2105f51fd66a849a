/*
 * Passes a signed change to a score container's magic score, and Source records the cause.
 * BuildRoomCommand queues one with the negated room cost.
 */
using LogicEngine;

namespace Cards;

public class ChangeMagicScoreCommand : ICommand
{
    public int            Value;
    public ScoreContainer Container;
    public object         Source;

    public override string ToString()
    {
        return $"Change Magic Core score by {Value}";
    }

    public ChangeMagicScoreCommand(int change, ScoreContainer container, object source)
    {
        Value     = change;
        Container = container;
        Source    = source;
    }

    public override void Execute()
    {
        Container.ChangeMagicScore(Value);
    }

    public override bool CanExecute()
    {
        return true;
    }
}
