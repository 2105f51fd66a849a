/*
 * Scenario step that finishes when a state of exactly the given type executes and the optional
 * condition, if set, returns true for it.
 */
using LogicEngine;
namespace VALSAFEN
{
    class TriggerStateScenario: BaseScenario
    {
        public System.Type StateType;
        public System.Func<State, bool> Condition;

        public TriggerStateScenario(System.Type stateType, System.Func<State, bool> condition = null)
        {
            StateType = stateType;
            Condition = condition;
        }

        public override void OnStateExecute(State state)
        {
            base.OnStateExecute(state);
            // Exact type match: a state whose type derives from StateType does not count.
            if (state.GetType() == StateType)
            {
                if (Condition == null || Condition(state))
                {
                    Finish();
                }
            }
        }
    }
}
