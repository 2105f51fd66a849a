/*
 * Fills one slot of a character's ailment track from a ConditionProgress that holds one trait or
 * none. The trait goes to the trait view. The empty icon shows for a null trait, and one type icon
 * shows by the trait's subclass. The chaos-burn icon shows by group membership, so it can appear
 * beside a type icon.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine.Events;

[System.Serializable]
public class ConditionProgress
{
    public Trait Trait;
}

public class UIConditionProgressItem : UIBaseDataView<ConditionProgress>
{
    [AutoReference]
    public UITraitView TraitView;

    public UIImageView EmptyIcon;
    public UIImageView InjuryIcon;
    public UIImageView PoisonIcon;
    public UIImageView DiseaseIcon;
    public UIImageView ChaosBurnIcon;

    public override void InitData()
    {
        base.InitData();
        if (Data == null)
        {
            return;
        }
        
        TraitView?.SetData(Data.Trait);

        EmptyIcon?.SetVisible(Data.Trait == null);
        
        InjuryIcon?.SetVisible(Data.Trait is InjuryTrait);
        PoisonIcon?.SetVisible(Data.Trait is PoisonTrait);
        DiseaseIcon?.SetVisible(Data.Trait is DiseaseTrait);
        ChaosBurnIcon?.SetVisible(Data.Trait?.Groups.Contains(GameData.TraitGroups_Obj.ChaosBurn) ?? false);
    }
}
