/*
 * Carries a cutscene to start. Execute does nothing and CanExecute always returns true.
 */
namespace LogicEngine
{
    public class StartCutsceneCommand : ICommand
    {
        public Cutscene Cutscene;
        public override string ToString()
        {
            // Cutscene must be non-null when this text is built.
            return "COMMAND: Cutscene " + Cutscene.EditorObjectName + " started";
        }

        public StartCutsceneCommand(Cutscene cutscene)
        {
            Cutscene = cutscene;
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
