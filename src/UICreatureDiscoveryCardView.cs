/*
 * Fills a creature's discovery card from the CreatureType behind the card's source, then marks
 * every entry on it as seen. InitData sets the icon, name, realm, family, lore and description. It
 * then builds the biome, encounter effect and attack groups. After each group is built, the entry
 * view on each generated item gets the card's discovery entry for that item, so the item shows the
 * card's state for it. Hide destroys the groups, so the next InitData starts from empty groups.
 */
using LogicEngine;
using Sirenix.OdinInspector;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UICreatureDiscoveryCardView : UIBaseDataView<CreatureDiscoveryCard>
{
    public UIImageView Icon;
    public UITextView Name;
    public UITextView Description;
    public UIDiscoveryEntryView LoreDiscoveryEntryView;
    [AutoReference]
    public UICreatureFamilyGroup CreatureFamilyGroup;
    [AutoReference]
    public UICreatureRealmView RealmView;
    [AutoReference]
    public UIBiomeTypesGroup BiomeTypesGroup;
    [AutoReference]
    public UIEncounterEffectGroup EncounterEffectGroup;
    [AutoReference]
    public UIEncounterAttacksGroup EncounterAttacksGroup;
    [AutoReference]
    public UILocationTypeGroup SpawnLocationTypeGroup;

    /// <summary>
    /// Cached result of casting Data.Source; it is null when the card's source is not a
    /// CreatureType.
    /// </summary>
    private CreatureType _creatureType;

    public override void InitData()
    {
        base.InitData();

        // The 'as' cast yields null rather than throwing when the source is some other type, which
        // sends that card to the error branch below.
        _creatureType = Data.Source as CreatureType;
        if (_creatureType == null)
        {
            // In this branch none of the views are set and UserSawAllEntries is not called.
            Debug.LogError($"No creature found - {Data}");
        }
        else
        {
            Icon?.Show();
            Icon?.SetID(_creatureType.ID);
            Name?.SetID(_creatureType.Name_TagID);

            RealmView?.Show();
            RealmView?.SetData(_creatureType.Realm);

            // The family group is only shown and given data when the creature has a family;
            // otherwise it stays as Hide left it.
            if (_creatureType.Family != null )
            {
                CreatureFamilyGroup?.Show();
                CreatureFamilyGroup?.AddData(_creatureType.Family);
            }

            // The lore row is looked up by the DiscoveryCard.Lore key rather than by an item ID.
            LoreDiscoveryEntryView?.SetData(Data.GetEntry(DiscoveryCard.Lore));

            Description?.Show();
            Description?.SetID(_creatureType.Description_TagID);

            var biomes = Data.GetBiomes();

            // Biomes, encounter effects and attacks follow one pattern. Visibility depends on
            // whether the list has items, CreateGroup builds one view per item, and ViewsList is
            // then walked to bind discovery entries.
            BiomeTypesGroup?.SetVisible(!biomes.IsNullOrEmpty());
            BiomeTypesGroup?.CreateGroup(biomes);
            if (BiomeTypesGroup?.ViewsList != null)
            {
                foreach (var item in BiomeTypesGroup?.ViewsList)
                {
                    var discoveryEntryView = item.GetComponent<UIDiscoveryEntryView>();
                    // Biome views are keyed by their own data ID.
                    var discoveryEntry = Data.GetEntry(item.Data.ID);
                    discoveryEntryView.SetData(discoveryEntry);
                }
            }

            var effects = Data.GetEncounterEffects();

            EncounterEffectGroup?.SetVisible(!effects.IsNullOrEmpty());
            EncounterEffectGroup?.CreateGroup(effects);
            if (EncounterEffectGroup?.ViewsList != null)
            {
                foreach (var item in EncounterEffectGroup?.ViewsList)
                {
                    var discoveryEntryView = item.GetComponent<UIDiscoveryEntryView>();
                    // Effect entries are keyed by the effect's Token ID, not the effect's own ID,
                    // and views without a UIDiscoveryEntryView are skipped before binding.
                    var discoveryEntry = Data.GetEntry(item.Data.Token.ID);
                    if(discoveryEntryView == null) continue;
                    discoveryEntryView.SetData(discoveryEntry);

                    //itemtypes
                    var iTypeGroups = item.GetComponentsInChildren<UIItemTypeGroup>();
                    // Each effect view may hold item type groups of its own, and every view in
                    // them gets the card's entry for that item type's ID, so nested items also
                    // show their discovery state.
                    foreach (var iTypeGroup in iTypeGroups)
                    {
                        iTypeGroup?.ViewsList.ForEach(dataView =>
                        {
                            var iTypediscoveryEntryView = dataView?.GetComponent<UIDiscoveryEntryView>();
                            var iTypediscoveryEntry = Data.GetEntry(dataView.Data.ID);
                            if (iTypediscoveryEntryView == null) return;
                            iTypediscoveryEntryView.SetData(iTypediscoveryEntry);
                        });
                    }

                }
            }

            var attacks = Data.GetAttacks();

            EncounterAttacksGroup?.SetVisible(!attacks.IsNullOrEmpty());
            EncounterAttacksGroup?.CreateGroup(attacks);
            if (EncounterAttacksGroup?.ViewsList != null)
            {
                foreach (var item in EncounterAttacksGroup?.ViewsList)
                {
                    var discoveryEntryView = item.GetComponent<UIDiscoveryEntryView>();
                    // Attack entries are keyed by the ID of the attack's Spell.
                    var discoveryEntry = Data.GetEntry(item.Data.Spell.ID);
                    discoveryEntryView.SetData(discoveryEntry);
                }
            }

            // Called last, after every entry has been bound to a view.
            Data.UserSawAllEntries();
        }
    }
    /// <summary>
    /// Reverses InitData. It hides the simple views and destroys, then hides, each group, including
    /// the spawn location group, so a later InitData rebuilds them from scratch.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        Icon.Hide();
        Description?.Hide();
        RealmView?.Hide();

        CreatureFamilyGroup?.DestroyGroup();
        CreatureFamilyGroup?.Hide();

        BiomeTypesGroup?.DestroyGroup();
        BiomeTypesGroup?.Hide();

        EncounterEffectGroup?.DestroyGroup();
        EncounterEffectGroup?.Hide();

        EncounterAttacksGroup?.DestroyGroup();
        EncounterAttacksGroup?.Hide();

        SpawnLocationTypeGroup?.DestroyGroup();
        SpawnLocationTypeGroup?.Hide();
    }


}
