/*
 * Shows a spell class's token, name, description and starting spell, and treats the essence cost
 * of its first starting spell as the price of unlocking the class. The unlock button and the
 * can't-unlock marker both follow whether that cost can be paid.
 */
using UnityEngine;
using VALSAFEN.UI;
using LogicEngine;

namespace VALSAFEN.UI
{
    public class UISpellClassView : UIBaseDataView<SpellClass>
    {           
        public UIConditionTokenTypeView TokenView;
        public UITextView Name;
        public UITextView Description;
        public UIEssenceValueView UnlockCostView;
        public UIButton UnlockSpellClassButton;
        public GameObject CantUnlockIndicator;
        public UISpellTypeView StartingSpellTypeView;
        
        public override void InitData()
        {
            base.InitData();

            // StartSpells must hold at least one entry; the first one supplies both the cost and
            // the preview.
            var spelltype = Data.StartSpells[0];
            var cost = spelltype.GetEssenceCost(null);

            TokenView?.SetData(Data.Token);
            Name?.SetID(Data.Name_TagID);
            Description?.SetID(Data.Description_TagID);
            UnlockCostView?.SetData(cost);
            UnlockSpellClassButton?.SetAvailable(cost.CanPay());

            if (CantUnlockIndicator)
            {
                CantUnlockIndicator.SetActive(!cost.CanPay());
            }

            StartingSpellTypeView?.SetData(spelltype);
        }

        public override void OnTooltipShow(UIBaseTooltipTarget t)
        {
            // Only the view's own tooltip target is handled.
            if (t != Tooltip)
                return;
            
            base.OnTooltipShow(t);

            if (Data == null)
                return;

            t.SetData(new MultiTextTooltip
            {	
				HeaderID=Data.Name_TagID,
                DescriptionID = Data.Description_TagID,
            });
        }
    }
}
