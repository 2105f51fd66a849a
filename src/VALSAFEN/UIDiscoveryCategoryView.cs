/*
 * View for one discovery category, showing its name, its icon and its cards in a nested group.
 */
using LogicEngine;
using VALSAFEN.UI;
using Sirenix.OdinInspector;
using UnityEngine;

namespace VALSAFEN
{
    public class UIDiscoveryCategoryView : UIBaseDataView<DiscoveryCategory>
    {        
        [AutoReference] public UITextView Name;
        [AutoReference] public UIImageView Icon;
        [AutoReference]
        public UIDiscoveryCardGroup DiscoveryCardGroup;
        
        public override void InitData()
        {
            base.InitData();

            // A TagID of 0 means there is no localized name, so the enum name of Category is shown
            // as plain text instead.
            if (Data.TagID == 0)
            {
                Name?.SetValue(Data.Category.ToString());
            }
            else
            {
                Name?.SetID(Data.TagID);
            }
            
            Icon?.SetImage(Data.Icon);
            DiscoveryCardGroup?.CreateGroup(Data.GetCards);
        }
    }
}
