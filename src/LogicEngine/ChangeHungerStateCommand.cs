/*
 * Command that, when executed, sets a hunger system's current state to the given state; it always
 * reports itself executable.
 */
namespace LogicEngine
{
    /// <summary>
    /// Изменяет состояние голода отряда
    /// </summary>
    public class ChangeHungerStateCommand : ICommand
    {
        public HungerSystem HungerSystem;
        public HungerState HungerState;
        public HungerState PrevHungerState;

        public ChangeHungerStateCommand(HungerSystem hungerSystem, HungerState state)
        {
            HungerSystem = hungerSystem;
            HungerState = state;
            // Captured at construction, so it holds the state from before any later commands ran.
            PrevHungerState = hungerSystem.CurrentState;
        }

        public override void Execute()
        {
            HungerSystem.CurrentState = HungerState;
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
}
