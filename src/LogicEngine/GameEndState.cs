/*
 * Ends play by clearing every queued state and command, then logging the game-over message.
 */
using VALSAFEN;
using UnityEngine;
namespace LogicEngine
{
    public class GameEndState : State
    {
        public GameEndState() { }

        public override void Execute()
        {
            base.Execute();

            SM.GameLogic.ClearStateQueue();
            SM.GameLogic.ClearCommandsQueue();

            Debug.Log("GAME OVER");
        }
    }
}
