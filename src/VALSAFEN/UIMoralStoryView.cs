/*
 * Displays a MoralStory by passing its Type, cast to MoralStoryType, to the nested type view when
 * that view is assigned.
 */
using LogicEngine;
using VALSAFEN.UI;

namespace VALSAFEN
{
    public class UIMoralStoryView : UIBaseDataView<MoralStory>
    {
        public UIMoralStoryTypeView MoralStoryTypeView;

        public override void InitData()
        {
            base.InitData();

            MoralStoryTypeView?.SetData(Data.Type as MoralStoryType);
        }
    }
}
