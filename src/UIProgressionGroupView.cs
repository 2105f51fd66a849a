/*
 * Fills a progression group's rules text, final trait text, progress traits and final trait view.
 */
using LogicEngine;
using VALSAFEN.UI;

public class UIProgressionGroupView : UIBaseDataView<ProgressionGroup>
{
    public UIImageView Icon;
    public UITextView Name;
    public UITextView Description;

    public UITextView RulesText;
    public UITextView FinalTraitText;

    [AutoReference] public UITraitsGroup TraitsGroup;
    [AutoReference] public UITraitView FinalTrait;

    public override void InitData()
    {
        base.InitData();

        // The text IDs depend on the final trait: injury is checked before disease, and a trait
        // that is neither leaves both at 0.
        long rulesTextID = 0;
        long finalTraitTextID = 0;
        if (Data.FinalTrait.IsInjury)
        {
            rulesTextID = 8445491433431315702;
            finalTraitTextID = 7436685289557865736;
        }
        else if (Data.FinalTrait.IsDisease)
        {
            rulesTextID = 8512636787519795149;
            finalTraitTextID = 8512637779045265363;
        }

        RulesText?.SetID(rulesTextID);
        FinalTraitText?.SetID(finalTraitTextID);

        TraitsGroup?.CreateGroup(Data.ProgressTraits);
        FinalTrait?.SetData(Data.FinalTrait);
    }
}
