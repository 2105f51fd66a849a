/*
 * Shows a card type by rebuilding its element-cost group from the type's ElementCosts each time
 * its data is initialized.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UICardTypeView : UIBaseDataView<CardType> {
    public UIElementCostGroup ElementCostGroup;

    public override void InitData() {
        base.InitData();
        ElementCostGroup?.CreateGroup(Data.ElementCosts);
    }
}
