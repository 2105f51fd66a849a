/*
 * Campaign data view that adds nothing to the base InitData behavior.
 */
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{
    public class UICampaignView : UIBaseDataView<Campaign>
    {
        public override void InitData()
        {
            base.InitData();
        }
    }
}
