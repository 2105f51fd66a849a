/*
 * Carries a map modification. Execute does nothing and CanExecute always returns true, so the
 * command only holds the modification as data.
 */
namespace LogicEngine
{
    public class ModifyMapCommand : ICommand
    {
        public MapModification MapModification;

        public override string ToString()
        {
            // Dereferences MapModification, which therefore must be non-null when this text is
            // built.
            return "COMMAND: Map changed to " + MapModification.EditorObjectName;
        }

        public ModifyMapCommand(MapModification modification)
        {
            MapModification = modification;
        }

        public override void Execute()
        {
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
}
