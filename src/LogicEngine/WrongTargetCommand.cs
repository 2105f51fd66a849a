/*
 * Marks a wrong target for the given source. Execute does nothing and the command always reports
 * it can run.
 */
namespace LogicEngine
{
    public class WrongTargetCommand : ICommand
    {
        public object Source;

        public override string ToString()
        {
            return "Wrong Target";
        }

        public WrongTargetCommand(object source)
        {
            Source = source;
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
