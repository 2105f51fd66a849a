/*
 * View for an item-consuming goal. It shows the goal's state, progress as "current/target", the
 * localized name and description, and whether the goal can be completed now. The item view and the
 * item group view each appear only when the goal names that item or group.
 */
using Cards;
using LogicEngine;
using VALSAFEN.UI;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

namespace VALSAFEN
{
    public class UIConsumeItemGoalView : UIBaseDataView<ConsumeItemGoal>
    {
        [FormerlySerializedAs("TextView")] 
        public UITextView Name;
        public UITextView Description;
        public UITextView Progress;
        
        public UIGoalStateView GoalStateView;
        
        [AutoReference]
        public UIItemTypeView ItemTypeView;
        [AutoReference]
        public UIItemGroupTypeView ItemGroupView;

        public UIBaseElement CanComplete;

        public override void InitData()
        {
            base.InitData();
            CanComplete?.SetVisible(this.Data.CheckCanComplete(), false);
            GoalStateView?.SetData(this.Data.State);
            Progress?.SetValue($"{this.Data.CurrentValue}/{this.Data.Type.Value}");
            Name?.SetID(this.Data.Type.Name_TagID);
            Description?.SetID(Data.Type.Description_TagID);
            
            ItemTypeView?.SetVisible(Data.Item != null, false);
            // SetData runs even when Item is null, after the view has been hidden.
            ItemTypeView?.SetData(Data.Item);
            
            ItemGroupView?.SetVisible(Data.ItemGroup != null, false);
            ItemGroupView?.SetData(Data.ItemGroup);
        }
    }
}
