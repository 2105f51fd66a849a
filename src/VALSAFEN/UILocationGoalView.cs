/*
 * View for a goal tied to a location type. It shows the state, progress as "current/target", the
 * localized name and description, completion visibility and the location type.
 */
using Cards;
using LogicEngine;
using VALSAFEN.UI;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

namespace VALSAFEN
{
    public class UILocationGoalView : UIBaseDataView<LocationGoal>
    {
        [FormerlySerializedAs("TextView")] 
        public UITextView Name;
        public UITextView Description;
        public UITextView Progress;
        
        public UIGoalStateView GoalStateView;
        
        [AutoReference]
        public UILocationTypeView LocationTypeView;

        public UIBaseElement CanComplete;

        public override void InitData()
        {
            base.InitData();
            // Recomputed from CheckCanComplete each time data is set; this view does not track it
            // afterwards.
            CanComplete?.SetVisible(this.Data.CheckCanComplete(), false);
            GoalStateView?.SetData(this.Data.State);

            Progress?.SetValue($"{this.Data.CurrentValue}/{this.Data.Type.Value}");
            Name?.SetID(this.Data.Type.Name_TagID);
            Description?.SetID(Data.Type.Description_TagID);
            
            LocationTypeView?.Show();
            LocationTypeView?.SetData(Data.LocationType);
        }
    }
}
