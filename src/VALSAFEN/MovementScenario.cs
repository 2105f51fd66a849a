/*
 * Scenario step that queues two commands on the game logic: one shows the map movement tutorial
 * page, and the one queued after it finishes the scenario. It allows every command and ignores
 * executed ones.
 */
using LogicEngine;
using Cards;
using UnityEngine;

namespace VALSAFEN
{
    public class MovementScenario : BaseScenario
    {
        #region Public

        public override void Play()
        {
            base.Play();
            SM.GameLogic.AddCommand(new SimpleActionCommand(ShowTutorialPage));
            SM.GameLogic.AddCommand(new SimpleActionCommand(Finish));
        }

        private void ShowTutorialPage()
        {
            GM.TutorialManager.ShowTutorialPage("UI_Tutorial_1_Moving_Around_Map");
        }

        public override void OnCommandExecute(ICommand command)
        {
            
        }

        public override bool CanExecuteCommand(ICommand command)
        {
            return true;
        }

        #endregion
    }
}
