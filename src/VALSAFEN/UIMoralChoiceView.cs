/*
 * Displays one MoralChoice by setting the Name text from the choice's tag ID after base
 * initialisation.
 */
using LogicEngine;
using VALSAFEN.UI;

namespace VALSAFEN
{
    public class UIMoralChoiceView : UIBaseDataView<MoralChoice>
    {
        [AutoReference] public UITextView Name;
        [AutoReference] public UIDrivingForceView DrivingForceView;

        public override void InitData()
        {
            base.InitData();

            Name?.SetID(Data.Tag_TagID);
        }
    }
}
