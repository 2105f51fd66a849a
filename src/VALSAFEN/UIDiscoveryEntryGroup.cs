/*
 * Groups discovery entry views. All of its behavior is inherited from the generic group view.
 */
namespace VALSAFEN
{
    using VALSAFEN.UI;

    public class UIDiscoveryEntryGroup : UIBaseGroupView<DiscoveryEntry>
    {
    }
}
