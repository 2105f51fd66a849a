namespace LogicEngine
{
    /// <summary>
    /// Does nothing itself; on its first execution it hands control back to the round state (the
    /// most recent one in History, or a new one).
    /// </summary>
    public class EmptyState : State
    {
        public override void Execute()
        {
            base.Execute();

            SM.GameLogic.SetNextState(typeof(GameRoundState));
        }
    }
}
