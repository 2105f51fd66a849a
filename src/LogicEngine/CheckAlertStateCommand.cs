/*
 * Execute stores the bool returned by the player party's CheckAlertState and then reads its
 * AlertState, so MoveBehaviour reflects the state after the check. CanExecute requires a party.
 */
namespace LogicEngine
{
    public class CheckAlertStateCommand : ICommand
    {
        public bool StateUpdated;

        public eMoveBehaviour MoveBehaviour;

        public override void Execute()
        {
            StateUpdated = SM.Game.PlayerParty.CheckAlertState();
            MoveBehaviour = SM.Game.PlayerParty.AlertState;
        }

        public override bool CanExecute()
        {
            return SM.Game.PlayerParty != null;
        }
    }
}
