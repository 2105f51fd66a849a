/*
 * Displays a MoralStoryType after base initialisation. The icon is keyed by the type's ID, and the
 * name and description by their tag IDs. Fields that are not assigned are skipped.
 */
using LogicEngine;
using VALSAFEN.UI;

namespace VALSAFEN
{
    public class UIMoralStoryTypeView : UIBaseDataView<MoralStoryType>
    {
        [AutoReference] public UIImageView Icon;
        [AutoReference] public UITextView Name;
        [AutoReference] public UITextView Description;

        public override void InitData()
        {
            base.InitData();

            Icon?.SetID(Data.ID);
            Name?.SetID(Data.Name_TagID);
            Description?.SetID(Data.Description_TagID);
        }
    }
}
