/*
 * Renders a biome discovery card: the icon and name come from the card's clBiomeType source, and
 * the description and lore entry come from the card itself. Four groups list the biome's
 * resources, creatures, locations and encounter modifiers, and each group is hidden when its list
 * is null or empty. Every spawned item view has its UIDiscoveryEntryView bound to the card's entry
 * for that item's ID. The end of InitData marks all of the card's entries as seen, and Hide
 * destroys the spawned group views so the next InitData builds them afresh.
 */
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UIBiomeDiscoveryCardView : UIBaseDataView<BiomeDiscoveryCard>
{
    public UIImageView Icon;
    public UITextView Name;
    public UITextView Description;
    
    public UIDiscoveryEntryView LoreDiscoveryEntryView;

    [AutoReference]
    public UICreatureGroup CreatureGroup;
    [AutoReference]
    public UIItemTypeGroup ItemTypesGroup;
    [AutoReference]
    public UILocationTypeGroup LocationTypeGroup;
    [AutoReference]
    public UIEncounterModifierGroup EncounterModifierGroup;
    
    clBiomeType _biomeType;
    
    public override void InitData() {
        base.InitData();

        _biomeType = Data.Source as clBiomeType;

        // A source that is not a clBiomeType logs an error and returns before anything is shown or
        // marked as seen.
        if (_biomeType == null) {
            Debug.LogError($"Biome not found - {Data}");
            return;
        }

        Icon?.Show();
        Icon?.SetID(_biomeType.ID);
        Name?.SetID(_biomeType.Name_TagID);
        
        // Lore is looked up by the fixed DiscoveryCard.Lore key instead of an item ID.
        LoreDiscoveryEntryView?.SetData(Data.GetEntry(DiscoveryCard.Lore));
        
        Description?.Show();
        Description?.SetID(Data.Data.Description_TagID);

        List<clItemType> resources = Data.GetResources();
        
        ItemTypesGroup?.SetVisible(!resources.IsNullOrEmpty());
        ItemTypesGroup?.CreateGroup(resources);
        
        if (ItemTypesGroup?.ViewsList != null) {
            // Each item prefab must carry a UIDiscoveryEntryView, because GetComponent returns
            // null otherwise. The same binding is repeated for the other three groups below.
            foreach (UIBaseDataView<clItemType> view in ItemTypesGroup?.ViewsList) {
                UIDiscoveryEntryView entryView = view.GetComponent<UIDiscoveryEntryView>();
                DiscoveryEntry entry = Data.GetEntry(view.Data.ID);
                entryView.SetData(entry);
            }
        }

        List<CreatureType> creatures = Data.GetCreatures();
        CreatureGroup?.SetVisible(!creatures.IsNullOrEmpty());
        CreatureGroup?.CreateGroup(creatures);
        
        if (CreatureGroup?.ViewsList != null) {
            foreach (UIBaseDataView<CreatureType> view in CreatureGroup?.ViewsList) {
                UIDiscoveryEntryView entryView = view.GetComponent<UIDiscoveryEntryView>();
                DiscoveryEntry entry = Data.GetEntry(view.Data.ID);
                entryView.SetData(entry);
            }
        }
        
        List<clLocationType> locationTypes = Data.GetLocations();
        LocationTypeGroup?.SetVisible(!locationTypes.IsNullOrEmpty());
        LocationTypeGroup?.CreateGroup(locationTypes);

        if (LocationTypeGroup?.ViewsList != null) {
            foreach (UIBaseDataView<clLocationType> view in LocationTypeGroup?.ViewsList) {
                UIDiscoveryEntryView entryView = view.GetComponent<UIDiscoveryEntryView>();
                DiscoveryEntry entry = Data.GetEntry(view.Data.ID);
                entryView.SetData(entry);
            }
        }
        
        List<EncounterModifier> encounterModifiers = Data.GetModifiers();
        EncounterModifierGroup?.SetVisible(!encounterModifiers.IsNullOrEmpty());
        EncounterModifierGroup?.CreateGroup(encounterModifiers);

        if (EncounterModifierGroup?.ViewsList != null) {
            foreach (UIBaseDataView<EncounterModifier> view in EncounterModifierGroup?.ViewsList) {
                UIDiscoveryEntryView entryView = view.GetComponent<UIDiscoveryEntryView>();
                DiscoveryEntry entry = Data.GetEntry(view.Data.ID);
                entryView.SetData(entry);
            }
        }
        
        // Runs after every group has been bound, and it also runs when all four lists are empty.
        Data.UserSawAllEntries();
    }
    
    public override void Hide() {
        base.Hide();
        // Like the other members, Icon is null-checked here.
        Icon?.Hide();
        
        Description?.Hide();
        
        ItemTypesGroup?.Hide();
        // Destroying the spawned views leaves each group empty until its next CreateGroup.
        ItemTypesGroup?.DestroyGroup();
        
        LocationTypeGroup?.Hide();
        LocationTypeGroup?.DestroyGroup();
        
        CreatureGroup?.Hide();
        CreatureGroup?.DestroyGroup();
        
        EncounterModifierGroup?.Hide();
        EncounterModifierGroup?.DestroyGroup();
    }
}
