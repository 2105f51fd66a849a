/*
 * View for a quest goal with its sub-goals and an optional action button. The button shows only
 * when the quest's current stage requires an action, and it is enabled while the goal can be
 * completed. It is kept up to date through the goal's state-change event and a per-frame observer
 * of CheckCanComplete, both attached in DataEventsSubscribe and released in DataEventsUnsubscribe.
 */
using LogicEngine;
using VALSAFEN.UI;
using UniRx;
using UnityEngine;

namespace VALSAFEN
{
    public class UIMasterGoalView : UIBaseDataView<QuestGoal>
    {
        public UIGoalStateView GoalStateView;
        public UITextView TextView;
        public UIGoalsGroup SubGoalsGroup;
        public UIButton ActionButton;

        private System.IDisposable onCanPerformAction;

        public override void InitData()
        {
            base.InitData();
            GoalStateView?.SetData(Data.State);
            TextView?.SetID(Data.Type.Name_TagID);
            SubGoalsGroup?.CreateGroup(Data.Goals);

            if (ActionButton != null)
            {
                ActionButton.SetVisible(Data.Stage.RequiresAction, false);
                ActionButton.Button.interactable = Data.CanComplete;
                ActionButton.Text?.SetID(Data.Type.Name_TagID);
                // Clearing the listeners first keeps repeated InitData calls from stacking several
                // click handlers.
                ActionButton.Button.onClick.RemoveAllListeners();
                ActionButton.Button.onClick.AddListener(OnActionClick);
            }
        }

        internal override void DataEventsSubscribe()
        {
            base.DataEventsSubscribe();
            Data.OnStateChanged += OnStateChanged;
            // ObserveEveryValueChanged polls the selector each frame and emits when the value
            // changes; the subscription is kept so that unsubscribing can dispose it.
            onCanPerformAction = Data.ObserveEveryValueChanged(goal => goal.CheckCanComplete()).Subscribe(OnCanPerformActionChanged);
        }

        private void OnCanPerformActionChanged(bool obj)
        {
            // The emitted value is not used; the button reads Data.CanComplete again.
            if (ActionButton != null)
                ActionButton.Button.interactable = Data.CanComplete;
        }

        internal override void DataEventsUnsubscribe()
        {
            base.DataEventsUnsubscribe();
            Data.OnStateChanged -= OnStateChanged;
            onCanPerformAction.Dispose();
        }

        private void OnStateChanged(Goal sender, eGoalState oldvalue, eGoalState newvalue)
        {
            if (ActionButton != null)
                ActionButton.Button.interactable = Data.CanComplete;
        }

        private void OnActionClick()
        {
            // Checked again at click time, since the goal may have changed after the button was
            // enabled.
            if (Data.CanComplete)
            {
                Data.CompleteGoal();
            }
        }
    }
}
