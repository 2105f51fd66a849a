/*
 * Scenario step that runs a supplied delegate once when played, then finishes at once; a null
 * delegate just finishes.
 */
using System;

namespace VALSAFEN
{
    class ActionScenario : BaseScenario
    {
        private Action Action;

        public ActionScenario(Action action)
        {
            Action = action;
        }

        public override void Play()
        {
            base.Play();
            Action?.Invoke();
            Finish();
        }
    }
}
