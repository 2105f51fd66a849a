/*
 * View for a kill-creature goal. It shows the state, the localized name and description, and
 * whether the goal can be completed. It also shows progress such as "1/4" for one kill of four,
 * and the target creature taken from the goal's Entity.
 */
using Cards;
using LogicEngine;
using VALSAFEN.UI;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

namespace VALSAFEN
{
    public class UIKillCreatureGoalView : UIBaseDataView<KillCreatureGoal>
    {
        [FormerlySerializedAs("TextView")] 
        public UITextView Name;
        public UITextView Description;
        public UITextView Progress;
        
        public UIGoalStateView GoalStateView;
        
        [AutoReference]
        public UICreatureView CreatureView;

        public UIBaseElement CanComplete;

        public override void InitData()
        {
            base.InitData();
            CanComplete?.SetVisible(this.Data.CheckCanComplete(), false);
            GoalStateView?.SetData(this.Data.State);
            Progress?.SetValue($"{this.Data.CurrentValue}/{this.Data.Type.Value}");
            Name?.SetID(this.Data.Type.Name_TagID);
            Description?.SetID(Data.Type.Description_TagID);
            
            CreatureView?.Show();
            // The creature view is shown even when Entity is null.
            CreatureView?.SetData(Data.Entity);
        }  
    }
}
