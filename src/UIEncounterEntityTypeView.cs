/*
 * Displays an encounter entity type: its image and name by id, its effects both as full effect
 * views and as compact token icons, its immune tokens and its special-effect tokens.
 */
using System.Linq;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;
using VALSAFEN;

public class UIEncounterEntityTypeView : UIBaseDataView<EncounterEntityType>
{
    public UITextView           Name;
    public UIImageView          ImageView;
    public UIEncounterEffectGroup EncounterEffectGroup;
    public UIConditionTokenTypeGroup EncounterEffectTokensGroup;
    public UIConditionTokenTypeGroup EncounterImmuneGroup;
    public UIConditionTokenTypeGroup EncounterSpecialsGroup;

    public override void InitData()
    {
        base.InitData();
        ImageView?.SetID(Data.ID);
        Name?.SetID(Data.Name_TagID);
        EncounterEffectGroup?.CreateGroup(Data.Effects);
        // Takes the tokens from the same effects, so each effect appears once as a full view and
        // once as a token icon.
        EncounterEffectTokensGroup?.CreateGroup(Data.Effects.Select(effect => effect.Token).ToList());
        EncounterImmuneGroup?.CreateGroup(Data.Immune);
        EncounterSpecialsGroup?.CreateGroup(Data.SpecialEffects.Select(effect => effect.Token).ToList());
    }
}
