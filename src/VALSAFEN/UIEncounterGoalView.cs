/*
 * View for an encounter-winning goal. It sets the localized name and description, the completion
 * visibility and the state. It shows the enemy entity when the goal has one, and shows progress
 * only for goals with a target count.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine.Serialization;

namespace VALSAFEN
{
    public class UIEncounterGoalView : UIBaseDataView<WinEncounterGoal>
    {
        public UITextView Name;
        public UITextView Description;
        public UIGoalStateView GoalStateView;
        public UIEncounterEntityTypeView EncounterEntityView;

        public UITextView ProgressView;
        public UIBaseElement CanComplete;

        public override void InitData()
        {
            base.InitData();
            CanComplete?.SetVisible(this.Data.CheckCanComplete(), false);
            Name?.SetID(this.Data.Type.Name_TagID);
            Description?.SetID(Data.Type.Description_TagID);

            // A null entity leaves the entity view as it was.
            if (Data.Entity != null)
            {
                EncounterEntityView?.Show();
                EncounterEntityView?.SetData(Data.Entity);
            }
            
            // A target of 0 hides the counter; a target of 3 with 1 done shows "1/3".
            if (Data.Type.Value == 0)
            {
                ProgressView?.Hide();
            }
            else
            {
                ProgressView?.Show();
                ProgressView?.SetValue($"{Data.CurrentValue}/{Data.Type.Value}");
            }

            GoalStateView?.SetData(Data.State);
        }
    }
}
