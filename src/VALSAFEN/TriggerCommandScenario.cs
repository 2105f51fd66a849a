/*
 * Scenario step that finishes when a command of exactly the given type runs and, if a condition is
 * set, that condition accepts the command.
 */
using LogicEngine;
namespace VALSAFEN
{
    class TriggerCommandScenario: BaseScenario
    {
        public System.Type CommandType;
        public System.Func<ICommand, bool> Condition;

        public TriggerCommandScenario(System.Type commandType, System.Func<ICommand, bool> condition = null)
        {
            CommandType = commandType;
            Condition = condition;
        }

        public override void OnCommandExecute(ICommand command)
        {
            base.OnCommandExecute(command);
            // Exact type match: a command whose type derives from CommandType does not count.
            if (command.GetType() == CommandType)
            {
                if (Condition == null || Condition(command))
                {
                    Finish();
                }
            }
        }
    }
}
