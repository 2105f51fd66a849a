/*
 * Running the command resets the controller it was built with to its default behaviour. CanExecute
 * always returns true.
 */
namespace LogicEngine
{
    public class SetDefaultBehaviourCommand : ICommand
    {
        private BehaviourController _controller;

        public SetDefaultBehaviourCommand(BehaviourController controller)
        {
            _controller = controller;
        }

        public override void Execute()
        {
            _controller.SetDefaultBehaviour();
        }

        public override bool CanExecute()
        {
            return true;
        }
    }

}
