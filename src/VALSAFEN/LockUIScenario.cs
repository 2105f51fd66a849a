/*
 * Scenario step that turns off every tutorial canvas controller and then finishes at once.
 */
using UnityEngine;

namespace VALSAFEN
{
    internal class LockUIScenario : BaseScenario
    {
        #region Properies & Variables

        #endregion

        #region Engine methods

        public LockUIScenario(string id = null)
        {
        }

        #endregion

        #region Public

        public override void Play()
        {
            base.Play();
            // Finish is called right after this, so the step does not wait for any player input.
            GM.TutorialManager.TutorialCanvasControllers.ForEach(controller => controller.SetActive(false));
            Finish();
        }

        #endregion
    }
}
