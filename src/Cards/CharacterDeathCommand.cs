/*
 * Calls Death on a character. EncounterDeathCommand appends one when a mage dies and passes its
 * own source along.
 */
using LogicEngine;

namespace Cards;

public class CharacterDeathCommand : ICommand
{
    public object    Source;
    public Character Owner;

    public override string ToString()
    {
        return $"{Owner} is Dead";
    }

    public CharacterDeathCommand(Character owner, object source = null)
    {
        Owner  = owner;
        Source = source;
    }

    public override void Execute()
    {
        Owner.Death();
    }

    public override bool CanExecute()
    {
        return true;
    }
}
