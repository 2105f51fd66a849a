/*
 * Reports an outcome as a bool with an optional message and a source. Execute does nothing, so the
 * command only carries that result.
 */
using DeInspektor.Attributes;
using LogicEngine;
using VALSAFEN;

namespace LogicEngine
{
    public class ResultCommand : ICommand
    {
        public bool BoolResult;
        public string Message;
        public object Source;

        public override string ToString()
        {
            // With message "Hit" and a true result the text is "Hit. Result: True"; with an empty
            // message it is "Result: True".
            if (!Message.IsNullOrEmpty())
            {
                return $"{Message}. Result: {BoolResult}";
            }

            return $"Result: {BoolResult}";
        }

        public ResultCommand(bool value, object source, string message = "")
        {
            BoolResult = value;
            Message = message;
            Source = source;
        }

        public override void Execute()
        {
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
}
