/*
 * Shows one action cost: the token type view and the amount. One highlight is enabled for a
 * non-zero cost and a different one for a free action.
 */
using LogicEngine;
using VALSAFEN;
using UnityEngine;
using VALSAFEN.UI;

public class UIActionCostView : UIBaseDataView<ActionCost>
{
    public UITextView CostView;

    public UIConditionTokenTypeView TokenTypeView;

    public UISelectableIndicator Highlight;
    public UISelectableIndicator NoCostHighlight;

    public override void InitData()
    {
        base.InitData();

        TokenTypeView?.SetData(Data.TokenType);
        TokenTypeView?.SetVisible(Data.Cost != 0);

        // A zero cost shows "---", hides the token type and swaps which highlight component is
        // enabled. Each highlight is toggled only if it is assigned.
        if(Data.Cost == 0)
        {
            CostView?.SetValue("---");
            if(Highlight != null)
            {
                Highlight.enabled = false;
            }
            if(NoCostHighlight != null)
            {
                NoCostHighlight.enabled = true;
            }
        }
        else
        {
            CostView?.SetValue(Data.Cost);
            if(Highlight != null)
            {
                Highlight.enabled = true;
            }
            if(NoCostHighlight != null)
            {
                NoCostHighlight.enabled = false;
            }
        }
    }
}
