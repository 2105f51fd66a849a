/*
 * Changes one driving force's score in a score container by a signed amount. The force and the
 * amount are kept together in one value, and Source records what caused the change.
 */
using LogicEngine;

namespace Cards;

public class ChangeDrivingForceCommand : ICommand
{
    public DrivingForceValue DrivingForceValue;

    public ScoreContainer Container;

    public object Source;

    public override string ToString()
    {
        return string.Format("Change {0} score by {1}", DrivingForceValue.Force.EditorObjectName,
            DrivingForceValue.Value);
    }

    public ChangeDrivingForceCommand(DrivingForce force, int change, ScoreContainer container, object source)
    {
        DrivingForceValue = new DrivingForceValue { Force = force, Value = change };
        Container         = container;
        Source            = source;
    }

    public override void Execute()
    {
        Container.ChangeDrivingForceScore(DrivingForceValue.Force, DrivingForceValue.Value);
    }

    public override bool CanExecute()
    {
        // There is no precondition here, and any signed change is passed straight to the
        // container.
        return true;
    }
}
