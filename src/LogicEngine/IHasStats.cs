/*
 * Declares IHasStats, which reads and writes an integer value for each StatType.
 */
namespace LogicEngine
{
    public interface IHasStats
    {
        int GetStatValue(StatType type);
        void SetStatValue(StatType type, int value);
    }
}
