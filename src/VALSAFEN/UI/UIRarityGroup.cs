/*
 * Group view of rarity entries, relying entirely on UIBaseGroupView.
 */
namespace VALSAFEN.UI
{
    using LogicEngine;
    using UnityEngine;

    public class UIRarityGroup : UIBaseGroupView<clRarity>
    {
    }
}
