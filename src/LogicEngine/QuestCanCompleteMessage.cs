using TinyMessenger;

namespace LogicEngine
{
    /// <summary>
    /// Sent whenever a goal's CanComplete changes; Sender is the goal.
    /// </summary>
    public class QuestCanCompleteMessage : ITinyMessage
    {
        public object Sender { get; }

        public QuestCanCompleteMessage(Goal goal)
        {
            Sender = goal;
        }
    }
}
