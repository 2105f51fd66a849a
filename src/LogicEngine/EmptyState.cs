namespace LogicEngine
{
    /// <summary>
    /// Does nothing itself and hands control to the next queued state on its first execution.
    /// </summary>
    public class EmptyState : State
    {
        public override void Execute()
        {
            base.Execute();

            SM.GameLogic.SetNextState();
        }
    }
}
