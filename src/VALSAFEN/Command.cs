/*
 * Base for undoable actions that can be executed and reversed.
 */
namespace VALSAFEN
{
    public abstract class Command
    {
        abstract public void Execute();
        abstract public void UnExecute();
    }
}
