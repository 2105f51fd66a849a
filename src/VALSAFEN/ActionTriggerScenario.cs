using System;
using DG.Tweening;

namespace VALSAFEN
{
    /// <summary>
    /// Tutorial step that waits for a player action. Play hands Finish to the setup callback, which
    /// hooks it to the UI event that stands for the step. With a delay the step also finishes by
    /// itself after that many seconds, whichever comes first.
    /// </summary>
    class ActionTriggerScenario : BaseScenario
    {
        private readonly Action<Action> _setup;
        private readonly float _delay;

        public ActionTriggerScenario(Action<Action> setup, float delay = 0f)
        {
            _setup = setup;
            _delay = delay;
        }

        public override void Play()
        {
            base.Play();
            _setup?.Invoke(Finish);

            if (_delay > 0f)
            {
                DOVirtual.DelayedCall(_delay, Finish);
            }
        }
    }
}
