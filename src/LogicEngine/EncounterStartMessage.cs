using Cards;
using TinyMessenger;

namespace LogicEngine
{
    /// <summary>
    /// Sent when an encounter starts; Sender is the battle state.
    /// </summary>
    public class EncounterStartMessage : ITinyMessage
    {
        public object Sender { get; }

        public EncounterStartMessage(CardBattleState battleState)
        {
            Sender = battleState;
        }
    }
}
