/*
 * Trait view that adds a heal button and an essence cost group.
 */
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UIAilmentView : UITraitView
{
    public VALSAFEN.UI.UIButton HealButton;
    public UIEssenceValueGroup EssenceCostGroup;
}
