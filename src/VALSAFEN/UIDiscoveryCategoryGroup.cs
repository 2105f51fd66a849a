/*
 * Group view that lists DiscoveryCategory entries, with all behavior taken from UIBaseGroupView.
 */
using LogicEngine;
using VALSAFEN.UI;

namespace VALSAFEN
{
    public class UIDiscoveryCategoryGroup : UIBaseGroupView<DiscoveryCategory>
    {
    }
}
