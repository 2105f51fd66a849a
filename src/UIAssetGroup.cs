/*
 * Group view typed to Asset items, adding nothing to its base.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UIAssetGroup : UIBaseGroupView<Asset>
{
}
