/*
 * Adds a quest goal to the game's quest list, built either from a stage or from a goal that is
 * already made.
 */
namespace LogicEngine {
public class AddQuestCommand : IPlayerCommand {
    public QuestStage QuestStage;
    public QuestGoal QuestGoal;
    public override string ToString() {
        return string.Format("COMMAND: Added quest {0}", QuestStage);
    }
    public Player GetPlayer() {
        return SM.GameLogic.Player;
    }
    public AddQuestCommand(QuestStage questStage) {
        QuestStage = questStage;
    }
    public AddQuestCommand(QuestGoal questGoal)
    {
        QuestGoal = questGoal;
    }
    /// <summary>
    /// A stage takes precedence. Each Execute wraps it in a new QuestGoal and overwrites QuestGoal,
    /// so running the command twice adds two separate goals. A command built from a goal adds that
    /// same instance each time.
    /// </summary>
    public override void Execute() {
        if(!CanExecute())
            return;
        if(QuestStage != null)
        {
            QuestGoal = new QuestGoal(QuestStage);
        }
        if (QuestGoal != null)
        {
            SM.Game.Quests.Add(QuestGoal);
        }
    }
    public override bool CanExecute() {
        return true;
    }
}

}
