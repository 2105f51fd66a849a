/*
 * Carries a swap choice: the source and the candidate element list. Execute does nothing and
 * CanExecute always returns true, so the command only holds this data.
 */
using System.Collections.Generic;

namespace LogicEngine
{
    public class AllowSwapElementsCommand : ICommand
    {
        public object Source;
        public List<CardType> Elements;

        public override string ToString()
        {
            return $"COMMAND: Choose what to swap with {Elements}";
        }

        public AllowSwapElementsCommand(object source, List<CardType> elements)
        {
            Source = source;
            Elements = elements;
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
