/*
 * Declares ICanDie, one method that reports whether the implementer is dead.
 */
namespace LogicEngine
{
    public interface ICanDie
    {
        bool GetIsDead();
    }
}
