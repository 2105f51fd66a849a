/*
 * Queues a retreat for each player mage with a shared safe flag, but only while the battle state
 * allows retreating.
 */
using LogicEngine;

namespace Cards
{
    public class RetreatTeamCommand : ICommand
    {
        public bool SafeRetreat;

        public override string ToString()
        {
            return "Retreat";
        }

        private CardBattleState battleState => CardBattleState.instance;

        public RetreatTeamCommand(bool isSafeRetreat = false)
        {
            SafeRetreat = isSafeRetreat;
        }

        public override void Execute()
        {
            foreach (Mage mage in battleState.PlayerMages)
            {
                // Each mage retreats through its own command, so an unsafe team retreat charges
                // penalties to each mage separately.
                SM.GameLogic.AddCommand(new RetreatEntityCommand(mage, SafeRetreat));
            }
        }

        public override bool CanExecute()
        {
            return battleState.CanRetreat.Value;
        }
    }
}
