using TinyMessenger;

namespace LogicEngine
{
    /// <summary>
    /// Sent when a goal of a quest changes state; Sender is the quest.
    /// </summary>
    public class QuestStateMessage : ITinyMessage
    {
        public object Sender { get; }

        public QuestStateMessage(QuestGoal quest)
        {
            Sender = quest;
        }
    }
}
