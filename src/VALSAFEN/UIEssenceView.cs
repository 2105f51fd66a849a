/*
 * View for one essence: the icon is looked up by the essence ID, and the name and description by
 * their tag IDs.
 */
using LogicEngine;
using VALSAFEN.UI;
using Sirenix.OdinInspector;
using UnityEngine;

namespace VALSAFEN
{
    public class UIEssenceView : UIBaseDataView<Essence>
    {
        [AutoReference] 
        public UIImageView Icon;

        [AutoReference] 
        public UITextView Name;
        
        [AutoReference]
        public UITextView Description;

        public override void InitData()
        {
            base.InitData();

            // Null data leaves the child views showing whatever they showed before.
            if (Data == null)
            {
                return;
            }
            
            Icon?.SetID(Data.ID);
            Name?.SetID(Data.Name_TagID);
            Description?.SetID(Data.Description_TagID);
        }
    }
}
