/*
 * Shows a goal state as an icon whose ID is the state's integer enum value; Name is not set here.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN
{
    public class UIGoalStateView : UIBaseDataView<eGoalState>
    {
        public UIImageView Icon;
        public UITextView Name;
        
        public override void InitData()
        {
            base.InitData();
            Icon?.SetID((int)Data);
        }
    }
}
