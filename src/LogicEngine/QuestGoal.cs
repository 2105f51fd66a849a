/*
 * Builds a quest goal from a stage: each goal type of the stage becomes a child goal, and one
 * reward is picked at random. When a child's state changes, a quest state message is published. If
 * every child can then complete and the stage needs no action, the quest completes. Completing
 * queues the reward's ability commands and a command adding the next stage, then moves the quest
 * from the active list to the completed list.
 */
namespace LogicEngine
{
    using System.Collections.Generic;
    using System.Linq;
    using UniRx;

    public partial class QuestGoal
    {
        public QuestStage Stage;
        public QuestReward Reward;
        public List<Goal> Goals = new List<Goal>();

        public QuestGoal(QuestStage stage)
        {
            Stage = stage;
            foreach (GoalType goalType in stage.Goals)
                Goals.Add(goalType.CreateGoal());
            foreach (Goal goal in Goals)
            {
                goal.OnStateChanged += OnGoalChangeState;
                goal.CanCompleteReactive.Subscribe(b => { CheckCanComplete(); });
            }
            if (!VALSAFEN.ExtensionMethods.IsNullOrEmpty(stage.Rewards))
                Reward = VALSAFEN.ExtensionMethods.PickRandom(stage.Rewards);
        }

        public override void Subscribe()
        {
            foreach (Goal goal in Goals)
            {
                goal.OnStateChanged -= OnGoalChangeState;
                // Removing the handler before adding it keeps one handler per child, even if
                // Subscribe runs twice.
                goal.OnStateChanged += OnGoalChangeState;
                goal.Subscribe();
            }
        }

        public override void Unsubscribe()
        {
            foreach (Goal goal in Goals)
            {
                goal.OnStateChanged -= OnGoalChangeState;
                goal.Unsubscribe();
            }
        }

        public override bool CheckCanComplete()
        {
            // All is true on an empty list, so a stage with no goal types can complete at once
            // unless this goal is already Completed.
            CanComplete = this.State != eGoalState.Completed && Goals.All(goal => goal.CheckCanComplete());
            return CanComplete;
        }

        private void OnGoalChangeState(Goal goal, eGoalState prevState, eGoalState newState)
        {
            MessageHub.Publish(new QuestStateMessage(this));
            if (CheckCanComplete() && !Stage.RequiresAction)
                CompleteGoal();
        }

        public override void CompleteGoal()
        {
            // A second call returns here, so the rewards and the next stage are queued only once.
            if (this.State == eGoalState.Completed)
                return;
            base.CompleteGoal();
            foreach (Goal goal in Goals)
                goal.CompleteGoal();
            if (Reward != null)
            {
                foreach (Ability ability in Reward.Abilities)
                    SM.GameLogic.AddCommands(ability.GetCommands(this, null, null, null));
            }
            if (Stage.NextStage != null)
                SM.GameLogic.AddCommand(new AddQuestCommand(Stage.NextStage));
            RemoveQuest();
        }

        public void RemoveQuest()
        {
            // Detaching from every child first means this quest stops reacting to them once it
            // leaves the active list.
            Unsubscribe();
            this.State = eGoalState.Completed;
            foreach (Goal goal in Goals)
                goal.State = eGoalState.Completed;
            SM.Game.Quests.Remove(this);
            SM.Game.CompletedQuests.Add(this);
        }
    }
}
