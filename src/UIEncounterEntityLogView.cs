/*
 * Renders one entity's encounter log row: the owner views, looted items, the first essence and
 * driving force, the magic score, the death type and a retreat marker. Each single-value view is
 * hidden when its source is empty or zero.
 */
using Cards;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIEncounterEntityLogView : UIBaseDataView<EncounterEntityLog>
{
    public GameObject ExtraLootPanel;
    [AutoReference] public UICreatureFamilyView      CreatureFamilyView;
    [AutoReference] public UIEncounterEntityView     EncounterEntityView;
    [AutoReference] public UILocationEntityTypeView  LocationEntityTypeView;
    [AutoReference] public UIInventoryItemsGroup     ItemsGroup;
    [AutoReference] public UIEssenceValueView        EssenceValueView;
    [AutoReference] public UIIntValueView            MagicValueView;
    [AutoReference] public UIDrivingForceValueView    DrivingForceValueView;
    [AutoReference] public UIDeathTypeView           DeathTypeView;
    public GameObject RetreatIcon;
    
    public override void InitData()
    {
        base.InitData();

        // The extra loot panel appears only when the log owner is a CreatureFamily.
        ExtraLootPanel?.SetVisible(Data.Owner is CreatureFamily);
        CreatureFamilyView?.SetData(Data.Owner);
        EncounterEntityView?.SetData(Data.Owner);
        LocationEntityTypeView?.SetData(Data.Owner);

        ItemsGroup?.CreateGroup(Data.Items);
        // Only the first essence is shown; with two essences, the one at index 0 wins. The same
        // applies to driving forces below.
        if(Data.Essences.Count > 0)
            EssenceValueView?.SetData(Data.Essences[0]);
        else
            EssenceValueView?.Hide();
        // A magic score of zero or less hides the view instead of showing 0.
        if(Data.MagicScore > 0)
            MagicValueView?.SetData(Data.MagicScore);
        else
            MagicValueView?.Hide();
        if(Data.DrivingForces.Count > 0)
            DrivingForceValueView?.SetData(Data.DrivingForces[0]);
        else
            DrivingForceValueView?.Hide();
        
        DeathTypeView?.SetData(Data.DeathType);
        // Any non-null Retreat record marks the entity as having retreated.
        RetreatIcon?.SetVisible(Data.Retreat != null);
    }
}
