/*
 * Fills a location discovery card. It resolves Data.Source as a clLocationType and stops with a
 * logged error when that fails. It then sets the icon, name and description and builds the biome,
 * environmental effect, encounter effect, attack and hex effect groups, binding each child view to
 * its discovery entry. The creature family group is emptied on every call and refilled only for
 * dwellings. Hide hides and destroys most groups, so the next InitData starts from empty ones.
 */
using System.Linq;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UILocationDiscoveryCardView : UIBaseDataView<LocationDiscoveryCard>
{
    public UIImageView Icon;
    public UITextView Name;
    public UITextView Description;
    
    public  UIDiscoveryEntryView LoreDiscoveryEntryView;
    
    [AutoReference]
    public UICreatureFamilyGroup CreatureFamilyGroup;
    [AutoReference]
    public UIBiomeTypesGroup BiomeTypesGroup;
    [AutoReference]
    public UIEncounterEffectGroup EncounterEffectGroup;
    [AutoReference]
    public UIHexEffectTypeGroup HexEffectTypeGroup;
    [AutoReference]
    public UIEncounterAttacksGroup EncounterAttacksGroup;
    [AutoReference]
    public UIEnviromentalEffectTypeGroup EnviromentalEffectTypeGroup;
    
    
    /// <summary>
    /// Reassigned at the start of every InitData; null means the source was not a location type.
    /// </summary>
    private clLocationType _locationType;
    
    public override void InitData()
    {
        base.InitData();

        _locationType = Data.Source as clLocationType;

        // The early return skips everything below, including UserSawAllEntries, and leaves the
        // widgets from the previous card as they were.
        if (_locationType == null)
        {
            Debug.LogError($"location not found - {Data}");
            return;
        }


        // Icon and Name are used without null checks, so both references must be assigned on this
        // view.
        Icon.Show();
        Icon.SetID(_locationType.ID);
        
        Name.SetID(_locationType.Name_TagID);
        
        Description?.Show();
        Description?.SetID(_locationType.Description_TagID);

        var biomeTypes = Data.GetBiomes();
        
        
        BiomeTypesGroup?.SetVisible(!biomeTypes.IsNullOrEmpty(), false);
        BiomeTypesGroup?.CreateGroup(biomeTypes);

        if (BiomeTypesGroup?.ViewsList != null)
        {
            foreach (var view in BiomeTypesGroup?.ViewsList)
            {
                var card = view.GetComponent<UIDiscoveryEntryView>();
                var entry = Data.GetEntry(view.Data.ID);
                card.SetData(entry, true);
            }    
        }
        
        // Environmental effects come from the encounter entity's start abilities: those whose Type
        // is AddEnviromentalEffect, with their Object cast to EnviromentalEffectType. Cast throws
        // InvalidCastException if such an Object is a non-null value of another type.
        var enviromentalEffects = Data.Data.EncounterEntity.StartAbilities
            .Where(ability => ability.Type == LogicEngine.GameData.AbilityBases_Obj.AddEnviromentalEffect)
            .Select(ability => ability.Object).Cast<EnviromentalEffectType>().ToList();
        
        EnviromentalEffectTypeGroup?.SetVisible(!enviromentalEffects.IsNullOrEmpty(), false);
        EnviromentalEffectTypeGroup?.CreateGroup(enviromentalEffects);

        if (EnviromentalEffectTypeGroup?.ViewsList != null)
        {
            foreach (var view in EnviromentalEffectTypeGroup?.ViewsList)
            {
                var card = view.GetComponent<UIDiscoveryEntryView>();
                var entry = Data.GetEntry(view.Data.ID);
                card?.SetData(entry, true);
            }    
        }
        
        var encounterEffects = Data.GetEncounterEffects();

        EncounterEffectGroup?.SetVisible(!encounterEffects.IsNullOrEmpty(), false);
        EncounterEffectGroup?.CreateGroup(encounterEffects);

        if (EncounterEffectGroup?.ViewsList != null)
        {
            foreach (var view in EncounterEffectGroup?.ViewsList)
            {
                var card = view.GetComponent<UIDiscoveryEntryView>();
                // Encounter effect views are keyed by their token's ID rather than the view data's
                // own ID.
                var entry = Data.GetEntry(view.Data.Token.ID);
                card?.SetData(entry, true);
                
                // Item type groups nested inside each effect view are bound too, so items shown
                // within an effect get their own entries.
                foreach (var itemTypeGroup in view.GetComponentsInChildren<UIItemTypeGroup>())
                {
                    itemTypeGroup?.ViewsList.ForEach(dataView =>
                    {
                        var card = dataView?.GetComponent<UIDiscoveryEntryView>();
                        var entry = Data.GetEntry(dataView.Data.ID);
                        card?.SetData(entry, true);
                    });
                }      
            }    
        }
        
        
        var attacks = Data.GetAttacks();

        EncounterAttacksGroup?.SetVisible(!attacks.IsNullOrEmpty(), false);
        EncounterAttacksGroup?.CreateGroup(attacks);

        if (EncounterAttacksGroup?.ViewsList != null)
        {
            foreach (var view in EncounterAttacksGroup?.ViewsList)
            {
                var card = view.GetComponent<UIDiscoveryEntryView>();
                // Attacks are keyed by their spell's ID.
                var entry = Data.GetEntry(view.Data.Spell.ID);
                card.SetData(entry, true);
            }    
        }
        
        
        var hexEffectTypes = Data.GetHexEffects();

        HexEffectTypeGroup?.SetVisible(!hexEffectTypes.IsNullOrEmpty(), false);
        HexEffectTypeGroup?.CreateGroup(hexEffectTypes);
        
        if (HexEffectTypeGroup?.ViewsList != null)
        {
            foreach (var view in HexEffectTypeGroup?.ViewsList)
            {
                var card = view.GetComponent<UIDiscoveryEntryView>();
                var entry = Data.GetEntry(view.Data.ID);
                card.SetData(entry, true);
            }    
        }
        
        

        // Emptying the family group before the dwelling check means a non-dwelling location never
        // shows a family left over from an earlier card.
        CreatureFamilyGroup?.Hide();
        CreatureFamilyGroup?.DestroyGroup();
        // Tests the same Source that was cast above, so only a dwelling that is also a
        // clLocationType gets this far.
        if (Data.Source is DwellingType dwelling)
        {
            SetDwellingData(dwelling);
        }

        Data.UserSawAllEntries();
    }

    /// <summary>
    /// Does nothing without a family group or with a dwelling that has no family. Otherwise it
    /// destroys any existing children, shows the group, adds the single family and binds that view
    /// to the entry keyed by the family's ID.
    /// </summary>
    private void SetDwellingData(DwellingType dwelling)
    {
        if (CreatureFamilyGroup != null)
        {
            var family = dwelling.CreatureFamily;
            // With no family the group stays hidden and empty.
            if (family == null)
            {
                return;
            }

            CreatureFamilyGroup.DestroyGroup();
            CreatureFamilyGroup.Show();
            CreatureFamilyGroup.AddData(family);

            foreach (var view in CreatureFamilyGroup.ViewsList)
            {
                var card = view.GetComponent<UIDiscoveryEntryView>();
                var entry = Data.GetEntry(view.Data.ID);
                card.SetData(entry, true);
            }
        }
    }

    /// <summary>
    /// Destroying the groups after hiding them drops their child views, so a later InitData
    /// rebuilds them from scratch.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        
        Icon.Hide();
        Description?.Hide();
        BiomeTypesGroup?.Hide();
        BiomeTypesGroup?.DestroyGroup();
        
        EncounterEffectGroup?.Hide();
        EncounterEffectGroup?.DestroyGroup();
        
        EnviromentalEffectTypeGroup?.Hide();
        EnviromentalEffectTypeGroup?.DestroyGroup();
        
        HexEffectTypeGroup?.Hide();
        HexEffectTypeGroup?.DestroyGroup();
    }
}
