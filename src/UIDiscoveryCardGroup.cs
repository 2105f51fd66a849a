/*
 * Group view that lists DiscoveryCard items, with no behaviour beyond its generic base.
 */
using VALSAFEN.UI;
using VALSAFEN;

public class UIDiscoveryCardGroup : UIBaseGroupView<DiscoveryCard>
{
}
