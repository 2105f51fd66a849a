/*
 * Group view specialized for CampaignMap entries; all behavior comes from UIBaseGroupView.
 */
using LogicEngine;

namespace VALSAFEN.UI
{
    public class UICampaignMapGroup : UIBaseGroupView<CampaignMap>
    {
    }
}
