/*
 * Adds a signed amount to one essence's score in a score container. The essence and the amount are
 * paired in one value, and Source records what caused the change.
 */
using LogicEngine;

namespace Cards;

public class ChangeEssenceCommand : ICommand
{
    public EssenceValue EssenceValue;

    public ScoreContainer Container;

    public object Source;

    public override string ToString()
    {
        return string.Format("Change {0} score by {1}", EssenceValue.Essence.EditorObjectName,
            EssenceValue.Value);
    }

    public ChangeEssenceCommand(Essence essence, int change, ScoreContainer container, object source)
    {
        EssenceValue = new EssenceValue { Essence = essence, Value = change };
        Container    = container;
        Source       = source;
    }

    public override void Execute()
    {
        Container.ChangeEssenceScore(EssenceValue.Essence, EssenceValue.Value);
    }

    public override bool CanExecute()
    {
        // There is no precondition, and a negative change is passed to the container unchanged.
        return true;
    }
}
