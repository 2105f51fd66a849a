/*
 * Group view listing CampaignLore items, with no behaviour beyond its base group.
 */
using LogicEngine;
using VALSAFEN.UI;
public class UICampaignLoreGroup : UIBaseGroupView<CampaignLore>
{
    
}
