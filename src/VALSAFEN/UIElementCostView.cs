/*
 * Shows one element cost as the element view plus its cost number; SetCount writes a rarity number
 * into a separate text.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN
{
    public class UIElementCostView : UIBaseDataView<ElementCost>
    {
        public UIElementView ElementView;
        public UITextView ValueText;
        public UITextView RarityText;
        public override void InitData()
        {
            base.InitData();
            ElementView?.SetData(Data.Element, true);
            ValueText?.SetValue(Data.Cost);
        }

        public void SetCount(int rarity)
        {
            RarityText?.SetValue(rarity);
        }
    }
}
