/*
 * Group view typed for progression group discovery cards, adding nothing to its base.
 */
using VALSAFEN;
using VALSAFEN.UI;

public class
    UIProgressionGroupDiscoveryCardGroup : UIBaseGroupView<ProgressionGroupDiscoveryCard>
{
}
