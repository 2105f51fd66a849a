/*
 * Tracks which game assets the player has found as discovery cards, and which entries on each card
 * are revealed, and saves that set as JSON under the Unity persistent data folder. The constructor
 * starts a ten-second autosave timer, and Init must then be called to load or create the file, add
 * the default cards, initialize each card and hook game, map and battle events. Handlers turn
 * commands, hex visibility changes, token activations and battle phases into DiscoverCard calls,
 * which create cards, and RevealEntry calls, which flip entries, often in both directions between
 * two related cards. Per-category getters build display lists that mix owned cards with fresh
 * unowned ones, and a separate in-memory map remembers the latest in-world object each card was
 * seen through.
 */
using UnityEngine;
using System.Timers;
using Timer = System.Timers.Timer;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using LogicEngine;
using Cards;
using System.IO;

namespace VALSAFEN
{
	public class DiscoveryManager
	{
        /// <summary>
        /// Raised by AddDiscoveryCard once for each card that is newly added to the owned set.
        /// </summary>
        public Action<DiscoveryCard> OnDiscoveryCardAdded;
        /// <summary>
        /// Raised by AddSource only the first time a card gets a source, not when a later source
        /// replaces it.
        /// </summary>
        public Action<DiscoveryCard> OnDiscoveryCardSourceAdded;
        /// <summary>
        /// Raised by the manager-level RevealEntry only when an entry goes from undiscovered to
        /// discovered.
        /// </summary>
        public Action<DiscoveryCard, DiscoveryEntry> OnDiscoveryEntryUpdate;

        /// <summary>
        /// Appended to the file name to form the save path.
        /// </summary>
        private static string _extension = ".data";

        /// <summary>
        /// Full save path; with the default fields it is persistentDataPath followed by
        /// "/Discovery/", then "Discovery", then ".data".
        /// </summary>
        string Path
        {
            get
            {
                return discorveryDataPath + FileName + _extension;
            }
        }
        /// <summary>
        /// Public and evaluated when the object is constructed, so changing it or FileName later
        /// changes where Path points for all subsequent loads and saves.
        /// </summary>
        public string discorveryDataPath = Application.persistentDataPath + "/Discovery/";
        public string FileName = "Discovery";

        /// <summary>
        /// Static, so the flag is shared by every DiscoveryManager instance; AddDiscoveryCard sets
        /// it and the autosave timer reads it.
        /// </summary>
        public static bool IsDirty = false;
        /// <summary>
        /// The persisted state: the list of owned cards and, through them, their entries. Every
        /// lookup in this class searches this list by card ID.
        /// </summary>
        public PlayerDiscoveryData PlayerDiscoveryData = new ();

        /// <summary>
        /// Maps each card to the last in-world object (danger, location, hex data or party) it was
        /// discovered through. It is not part of PlayerDiscoveryData, so it is never written to the
        /// save file and starts empty on every run.
        /// </summary>
        private Dictionary<DiscoveryCard, object> CardSources = new ();

        /// <summary>
        /// The timer starts here, before Init has loaded anything, so a save that fires before Init
        /// would write whatever PlayerDiscoveryData holds at that moment.
        /// </summary>
        public DiscoveryManager()
        {
            // System.Timers.Timer takes milliseconds, so AutosaveDelay of 10 gives a 10000 ms
            // interval.
            _timer = new Timer(AutosaveDelay * 1000);
            //HOOK THE TIMER ELAPSED EVENT
            _timer.Elapsed += TimerOnElapsed;
            _timer.Start();
        }

        /// <summary>
        /// Adds cards the player owns from the start: every condition token, every spire
        /// conversation and a fixed set of item types. Each goes through DiscoverCard, so the
        /// tutorial check in CanDiscover and the duplicate check by ID both apply.
        /// </summary>
        private void CreateDefaultDiscoveryCards()
        {
            GameData.ConditionTokens.ForEach(DiscoverCard);
            GameData.SpireConversations.ForEach(DiscoverCard);
            DiscoverCard(GameData.Items_Obj.RawMeat);
            DiscoverCard(GameData.Items_Obj.AshesDead);
            DiscoverCard(GameData.Items_Obj.DemonMushroom);
            DiscoverCard(GameData.Items_Obj.Butterflies);
            DiscoverCard(GameData.Items_Obj.Bloodplaster);
            DiscoverCard(GameData.Items_Obj.Cheerblossom);
            DiscoverCard(GameData.Items_Obj.SoldiersAmulet);
            DiscoverCard(GameData.Items_Obj.FetidHisser);
        }


        //------------------------------------------------------------------------------
        private void TimerOnElapsed(System.Object sender, ElapsedEventArgs e)
        {
            // Only writes when something has set IsDirty. System.Timers.Timer raises Elapsed on a
            // thread-pool thread, so the save runs off the Unity main thread.
            if (IsDirty)
            {
                SaveDiscoveryDataToFile();
            }

            // Restarts the timer so that the autosave check keeps repeating.
            _timer.Start();
        }

        /// <summary>
        /// Must run once before the manager is used. The order matters: the file has to exist and
        /// be loaded before defaults are merged in, and cards must be initialized before events
        /// start revealing entries on them.
        /// </summary>
        public void Init()
        {
            // On first run this writes the current, still empty, data so that the load below has a
            // file to read.
            if (!File.Exists(Path))
            {
                SaveDiscoveryDataToFile();
            }

            // Replaces PlayerDiscoveryData with the saved data, or resets it through Clear if the
            // file cannot be parsed.
            LoadDiscoveryDataFromFile();
            // Runs after the load so that default cards are added on top of saved ones; the
            // duplicate check in AddDiscoveryCard keeps already-owned defaults from being added
            // twice.
            CreateDefaultDiscoveryCards();
            // Also covers the default cards just added, which the Init pass inside the load did
            // not reach.
            CheckCardEntries();

            Subscribe();
        }

        private void CheckCardEntries()
        {
            PlayerDiscoveryData.DiscoveryCards.ForEach(card =>
            {
                card.Init();
            });
        }

        /// <summary>
        /// Hooks the static events of HexMap, GameLogic, EntityReactCommand and CardBattleState,
        /// and the instance events on GM.EventManager, so that discovery follows play from here on.
        /// </summary>
        private void Subscribe()
        {
            HexMap.OnCoordsVisibilityChange += OnCoordsVisibilityChange;
            GameLogic.OnCommandExecute += OnCommandExecute;
            EntityReactCommand.ActivatingToken += ActivatingToken;
            CardBattleState.OnPhaseExecute += OnPhaseExecute;

            GM.EventManager.OnGameDataLoaded += OnGameDataLoaded;
            GM.EventManager.OnMapDataLoaded += OnMapDataLoaded;
        }

        /// <summary>
        /// When a save game loads, every item already in the party inventory gets a card, so items
        /// carried from earlier play are not missed.
        /// </summary>
        private void OnGameDataLoaded()
        {
            foreach (clItem item in SM.Game.PlayerParty.Inventory.Items)
            {
                DiscoverCard(item);
            }
        }

        /// <summary>
        /// Same inventory pass as OnGameDataLoaded, run when a map loads, and skipped when no game
        /// session exists yet.
        /// </summary>
        private void OnMapDataLoaded(HexMap hexMap)
        {
            if (SM.Game == null)
            {
                return;
            }

            foreach (clItem item in SM.Game.PlayerParty.Inventory.Items)
            {
                DiscoverCard(item);
            }
        }

        /// <summary>
        /// Only the battle's init phase is handled. Equipped items reveal their modifier entries,
        /// and environmental effects that the location's encounter adds at start are discovered and
        /// linked to the location card.
        /// </summary>
        private void OnPhaseExecute(BattlePhase phase)
        {
            if (phase is InitPhase initPhase)
            {
                // Characters without equipment are dropped by the null filter. The item card is
                // fetched by item type, so an item that has no card yet reveals nothing.
                initPhase.Mages.Members.Cast<Character>().Select(character => character.Equipment).Where(item => item != null).ToList().ForEach(item =>
                {
                    DiscoveryCard itemCard = GetDiscoveryCard(item.ItemType);

                    item.ItemType.Modifiers.ForEach(modifier =>
                   {
                       itemCard?.RevealEntry(modifier);
                   });
                });

                // A null location or location type skips the environmental-effect pass.
                clLocationType locationType = initPhase.Location?.Type;
                if (locationType != null)
                {
                    DiscoveryCard locationCard = GetDiscoveryCard(locationType);

                    // Each start ability of type AddEnviromentalEffect carries its effect in
                    // Object. The effect gets its own card and is revealed as an entry on the
                    // location card.
                    locationType.EncounterEntity?.StartAbilities?.ForEach(ability =>
                    {
                        if (ability.Type == GameData.AbilityBases_Obj.AddEnviromentalEffect)
                        {
                            DiscoverCard(ability.Object as EnviromentalEffectType);
                            locationCard?.RevealEntry(ability.Object as EnviromentalEffectType);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// When a token activates on an enemy or a location entity, the token is revealed as an
        /// entry on that creature's or location's card. Any other token holder is ignored, as is a
        /// card that does not exist yet.
        /// </summary>
        private void ActivatingToken(IHasTokenSystem hasTokenSystem, ConditionTokenType tokenType)
        {
            if (hasTokenSystem is Enemy enemy)
            {
                if (enemy.Creature == null)
                {
                    return;
                }

                DiscoveryCard discoveryCard = GetDiscoveryCard(enemy.Creature.Type);
                discoveryCard?.RevealEntry(tokenType);
            }
            else if (hasTokenSystem is LocationEntity locationEntity)
            {
                if (locationEntity.Location == null)
                {
                    return;
                }

                DiscoveryCard discoveryCard = GetDiscoveryCard(locationEntity.Location.Type);
                discoveryCard?.RevealEntry(tokenType);
            }
        }

        /// <summary>
        /// Central place for flipping an entry to discovered. A null card, a null entry or an entry
        /// that is already discovered returns early, so OnDiscoveryEntryUpdate fires at most once
        /// for each entry.
        /// </summary>
        public void RevealEntry(DiscoveryCard card, DiscoveryEntry entry)
        {
            if (card == null)
            {
                return;
            }

            if (entry == null || entry.Discovered)
            {
                return;
            }

            entry.Discovered = true;
            OnDiscoveryEntryUpdate?.Invoke(card, entry);
        }
        /// <summary>
        /// Looks up by the asset's ID. Unlike DiscoverCard and ShowDiscoveryCard, it does not map
        /// an instance such as a Creature to its type, so callers pass the type asset itself.
        /// </summary>
        public DiscoveryCard GetDiscoveryCard(IAsset asset)
        {
            if (asset == null)
            {
                return null;
            }

            return GetDiscoveryCard(asset.GetID());
        }

        /// <summary>
        /// Dispatches on the concrete command type; only the first matching branch runs, and other
        /// command types are ignored.
        /// </summary>
        private void OnCommandExecute(ICommand command)
        {
            // Spawning an enemy discovers its creature. The static type IPartyMember selects the
            // IPartyMember overload, which also links biome, token and source data.
            if (command is SpawnEnemyCommand spawnEnemyCommand)
            {
                if (spawnEnemyCommand.EncounterEntity is Enemy enemy)
                {
                    IPartyMember creature = enemy.Creature;
                    DiscoverCard(creature);
                }
            }
            else if (command is PlaySpellCommand playSpellCommand)
            {
                // The spell is revealed on the card of whoever cast it. An owner that is neither
                // an enemy nor a location entity leaves card null, and nothing is revealed.
                DiscoveryCard card = null;
                if (playSpellCommand.Owner is Enemy enemy)
                {
                    card = GetDiscoveryCard(enemy.Creature.Type);
                }
                else if (playSpellCommand.Owner is LocationEntity locationEntity)
                {
                    card = GetDiscoveryCard(locationEntity.Location.Type);
                }

                card?.RevealEntry(playSpellCommand.SpellType);
            }
            else if (command is SpawnEnviromentalEffectCommand spawnEnviromentalEffectCommand)
            {
                // The effect always gets its own card. It is also revealed on the owner's card
                // when the owner is itself an asset.
                IAsset asset = spawnEnviromentalEffectCommand.Owner as IAsset;
                EnviromentalEffectType effect = spawnEnviromentalEffectCommand.EffectType;
                DiscoverCard(effect);

                if (asset != null)
                {
                    DiscoveryCard card = GetDiscoveryCard(asset);
                    card?.RevealEntry(effect);
                }
            }
            else if (command is AddItemToInventoryCommand addItemToInventoryCommand)
            {
                // Gaining an item discovers it fully through Discover. When the source is a tuple
                // of item type and recipe, the recipe entry on the item's card is revealed as
                // well.
                clItemType itemType = addItemToInventoryCommand.Item;
                Discover(itemType);

                if (addItemToInventoryCommand.Source is Tuple<clItemType, Recipe> tuple)
                {
                    (clItemType _, Recipe recipe) = tuple;
                    DiscoveryCard card = GetDiscoveryCard(itemType);
                    card?.RevealEntry(recipe);
                }
            }
            else if (command is AddItemsToInventoryCommand addItemsToInventoryCommand)
            {
                // Each item in a batch goes through the same full Discover path as a single added
                // item.
                foreach (clItem item in addItemsToInventoryCommand.Items)
                {
                    clItemType itemType = item.ItemType;
                    Discover(itemType);
                }
            }
            else if (command is ConsumeItemCommand consumeItemCommand)
            {
                // Consuming an item reveals the Consume entry on its card; a missing card makes
                // this a no-op.
                clItemType itemType = consumeItemCommand.Item.ItemType;
                DiscoveryCard card = GetDiscoveryCard(itemType);
                card?.RevealEntry(ItemDiscoveryCard.Consume);
            }
            else if (command is UseItemCommand useItemCommand)
            {
                // Using an item reveals the Use entry on its card; a missing card makes this a
                // no-op.
                clItemType itemType = useItemCommand.Item.ItemType;
                DiscoveryCard card = GetDiscoveryCard(itemType);
                card?.RevealEntry(ItemDiscoveryCard.Use);
            }
            else if (command is AddTraitCommand addTraitCommand)
            {
                // A trait with no progression group adds no card.
                ProgressionGroup progression = addTraitCommand.Trait.Progression;
                if (progression != null)
                {
                    DiscoverCard(progression);
                }
            }
            else if (command is MoveCommand moveCommand)
            {
                OnMove(moveCommand);
            }
        }
        /// <summary>
        /// Possessing an item reveals everything about it: the card is created, its Lore, Consume
        /// and Use entries are revealed, and RevealEntity then reveals the entries on other cards
        /// that mention this item type.
        /// </summary>
        private void Discover(clItemType itemType)
        {
            DiscoverCard(itemType);
            DiscoveryCard card = GetDiscoveryCard(itemType);
            card?.RevealEntry(DiscoveryCard.Lore);
            card?.RevealEntry(ItemDiscoveryCard.Consume);
            card?.RevealEntry(ItemDiscoveryCard.Use);
            RevealEntity(itemType);
        }
        /// <summary>
        /// Reveals only the Lore entry on an existing creature card; it does not create the card.
        /// </summary>
        private void DiscoverCard(Enemy enemy)
        {
            if (!CanDiscover())
            {
                return;
            }

            CreatureType creatureType = enemy.Creature.Type;
            DiscoveryCard card = GetDiscoveryCard(creatureType);
            card?.RevealEntry(DiscoveryCard.Lore);
        }

        /// <summary>
        /// A creature party moving is treated like spotting it. A MovingParty moving reveals the
        /// hex effects of the location and the dangers on the destination hex.
        /// </summary>
        private void OnMove(MoveCommand moveCommand)
        {
            if (moveCommand.MovingEntity is CreatureParty creatureParty)
            {
                DiscoverCard(creatureParty);
            }
            else if (moveCommand.MovingEntity is MovingParty)
            {
                // A hex with no location, or a location without a type, skips the location pass.
                clLocationType locationType = MapUtils.CoordData(moveCommand.Coord).Location?.Type;
                if (locationType != null)
                {
                    foreach (HexEffectType hexEffectType in locationType.HexEffects)
                    {
                        DiscoverCard(hexEffectType);

                        DiscoveryCard card = GetDiscoveryCard(locationType);
                        card?.RevealEntry(hexEffectType);
                    }
                }

                // Each danger's hex effects get their own cards and are revealed as entries on the
                // danger's card, if the player owns that card.
                foreach (Danger danger in MapUtils.CoordData(moveCommand.Coord).Dangers)
                {
                    DangerType dangerType = danger.Type;
                    foreach (HexEffectType hexEffect in dangerType.HexEffects)
                    {
                        DiscoverCard(hexEffect);

                        DiscoveryCard card = GetDiscoveryCard(dangerType);
                        card?.RevealEntry(hexEffect);
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the asset to its ID and reveals it across all cards.
        /// </summary>
        private void RevealEntity(IAsset asset)
        {
            RevealEntity(asset.GetID());
        }

        /// <summary>
        /// Reveals every entry matching the ID on every owned card that lists it. For example, an
        /// item mentioned on two biome cards has both entries revealed, each raising
        /// OnDiscoveryEntryUpdate once.
        /// </summary>
        private void RevealEntity(long id)
        {
            foreach (DiscoveryCard discoveryCard in GetDiscoveryCardsByEntity(id))
            {
                foreach (DiscoveryEntry discoveryEntry in discoveryCard.GetEntries(id))
                {
                    RevealEntry(discoveryCard, discoveryEntry);
                }

            }
        }

        public List<DiscoveryCard> GetDiscoveryCardsByEntity(IAsset asset)
        {
            return GetDiscoveryCardsByEntity(asset.GetID());
        }

        /// <summary>
        /// Returns the owned cards that have at least one entry for the ID; it is empty when none
        /// do.
        /// </summary>
        public List<DiscoveryCard> GetDiscoveryCardsByEntity(long id)
        {
            return PlayerDiscoveryData.DiscoveryCards.FindAll(card =>
            {
                return card.GetEntries(id).Count > 0;
            });
        }

        /// <summary>
        /// Matches by the entry object itself through List.Contains, not by ID.
        /// </summary>
        public List<DiscoveryCard> GetDiscoveryCardsByEntity(DiscoveryEntry entry)
        {
            return PlayerDiscoveryData.DiscoveryCards.FindAll(card =>
            {
                return card.DiscoveryEntries.Contains(entry);
            });
        }
        /// <summary>
        /// Called with the hexes whose visibility changed; only hexes that are now Explored
        /// discover their contents.
        /// </summary>
        void OnCoordsVisibilityChange(List<HexCoord> coords)
        {
            if (SM.Game == null)
            {
                return;
            }
            foreach (HexCoord coord in coords)
            {
                CoordData coordData = MapUtils.CoordData(coord);
                if (coordData.Visibility == eVisibility.Explored)
                {
                    DiscoverCard(coordData);
                }

            }
        }

        /// <summary>
        /// Debug-style helper: first adds every card that GetAllCards lists, then reveals every
        /// entry on all owned cards, including cards owned before the call. Duplicate listings in
        /// GetAllCards are dropped by the ID check in AddDiscoveryCard.
        /// </summary>
        public void DiscoverAll()
        {
            foreach (DiscoveryCard card in GetAllCards())
            {
                AddDiscoveryCard(card);
            }

            foreach (DiscoveryCard discoveryCard in PlayerDiscoveryData.DiscoveryCards)
            {
                foreach (DiscoveryEntry entry in discoveryCard.DiscoveryEntries)
                {
                    RevealEntry(discoveryCard, entry);
                }
            }
        }

        /// <summary>
        /// False only while a game is running on the map whose ID equals
        /// TutorialManager.TutorialMapID; true when there is no game or no map.
        /// </summary>
        public bool IsActive
        {
            get
            {
                // Null game or map counts as active, which lets CreateDefaultDiscoveryCards run
                // before a session exists.
                if (SM.Game != null && SM.Game.Map != null && SM.Game.Map.ID == TutorialManager.TutorialMapID)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Main card-creation entry point. It returns early in the tutorial, on null, and when a
        /// card with the asset's ID already exists; otherwise it picks a card class by the asset's
        /// runtime type.
        /// </summary>
        public void DiscoverCard(IAsset asset)
        {
            if (!CanDiscover())
            {
                return;
            }

            if (asset is null)
            {
                return;
            }

            // Instances become their type assets here (a clItem becomes its ItemType), so the ID
            // check and the switch see the type that cards are keyed by.
            asset = FixAssetType(asset);

            // Already owned: nothing is re-added and no entries are touched.
            if (IsDiscovered(asset))
            {
                return;
            }

            // The first case that matches wins, so if one of these types derives from another, the
            // more specific case has to stay above its base. An asset that matches no case adds no
            // card.
            switch (asset)
            {
                // Creature instances were already turned into CreatureType above, so this case
                // gets other party members, which the IPartyMember overload passes over unless
                // they are Creature.
                case IPartyMember partyMember:
                    IPartyMember member = partyMember;
                    DiscoverCard(member);
                    break;
                // A family is discovered by discovering each of its creatures, and each of those
                // adds the family card too.
                case CreatureFamily creatureFamily:
                    creatureFamily.Creatures.ForEach(DiscoverCard);
                    break;
                case CreatureType creatureType:
                    CreatureType type = creatureType;

                    if (type.Family != null)
                    {
                        // The family card is added alongside the creature. AddDiscoveryCard skips
                        // it when the family is already owned.
                        AddDiscoveryCard(new CreatureFamilyDiscoveryCard(type.Family) { Discovered = true });
                    }

                    AddDiscoveryCard(new CreatureDiscoveryCard(type));

                    break;
                // Biomes flagged without discovery get no card.
                case clBiomeType typeBiomeType:
                    if (!typeBiomeType.HasDiscovery)
                    {
                        break;
                    }

                    AddDiscoveryCard(new BiomeDiscoveryCard(typeBiomeType));
                    break;
                case clLocationType typeLocationType:
                    clLocationType locationType = typeLocationType;
                    // Deposit locations are left out on purpose; DiscoverCard(Location) instead
                    // represents a deposit by its resource item card.
                    if (!locationType.HasDiscovery || locationType == GameData.LocationTypes_Obj.Deposit)
                    {
                        break;
                    }

                    AddDiscoveryCard(new LocationDiscoveryCard(locationType));

                    // A dwelling that reaches this case also reveals its entry on every owned card
                    // that already lists it.
                    if (asset is DwellingType dwellingType)
                    {
                        GetDiscoveryCardsByEntity(dwellingType).ForEach(card =>
                        {
                            card?.RevealEntry(dwellingType);
                        });
                    }
                    break;
                case FoodType foodType:
                    AddDiscoveryCard(new FoodDiscoveryCard(foodType));
                    break;
                case clItemType itemType:
                    clItemType item = itemType;
                    AddDiscoveryCard(new ItemDiscoveryCard(item));
                    break;
                case DangerType dangerType:
                    DangerType dType = dangerType;
                    AddDiscoveryCard(new DangerDiscoveryCard(dType));
                    break;
                case ConditionTokenType condTokenType:
                    ConditionTokenType conditionToken = condTokenType;
                    AddDiscoveryCard(new TokenDiscoveryCard(conditionToken));
                    break;
                case HexEffectType hexEffectType:
                    HexEffectType hexEffect = hexEffectType;

                    AddDiscoveryCard(new HexEffectDiscoveryCard(hexEffect));
                    break;
                case EnviromentalConditionType enviromentalConditionType:
                    EnviromentalConditionType enviromentalCondition = enviromentalConditionType;
                    AddDiscoveryCard(new EnviromentalConditionDiscoveryCard(enviromentalCondition));
                    break;
                case EnviromentalEffectType enviromentalEffectType:
                    EnviromentalEffectType enviromentalEffect = enviromentalEffectType;

                    // Condition types and random effects are excluded here, so the generic effect
                    // card is only made for plain environmental effects.
                    if (enviromentalEffect is EnviromentalConditionType || enviromentalEffect is RandomEnviromentalEffect)
                    {
                        break;
                    }

                    AddDiscoveryCard(new EnviromentalEffectDiscoveryCard(enviromentalEffect));
                    break;
                case ProgressionGroup progressionGroup:
                    ProgressionGroup group = progressionGroup;
                    AddDiscoveryCard(new ProgressionGroupDiscoveryCard(group));
                    break;
                case SpireConversation spireConversation:
                    SpireConversation conversation = spireConversation;
                    AddDiscoveryCard(new SpireConversationDiscoveryCard(conversation));
                    break;
            }
        }

        /// <summary>
        /// Discovery is off when the current map's editor name is "Tutorial" or when IsActive
        /// reports the tutorial map by ID. Every DiscoverCard overload checks it first.
        /// </summary>
        private bool CanDiscover()
        {
            if (SM.Game?.Map?.EditorObjectName == "Tutorial")
            {
                return false;
            }

            if (!IsActive)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Discovers everything visible on one explored hex: its dangers, its location, a creature
        /// party standing there and its biome. Dangers and the biome also record this hex's objects
        /// as their card sources.
        /// </summary>
        private void DiscoverCard(CoordData coordData)
        {
            if (!CanDiscover())
            {
                return;
            }

            // Each danger's card is created first, then fetched, so AddSource sees the new card
            // and not null.
            foreach (Danger danger in coordData.Dangers)
            {
                DiscoverCard(danger.Type);

                DiscoveryCard card = GetDiscoveryCard(danger.Type);
                AddSource(card, danger);
            }

            // The static type Location selects the Location overload, which handles deposits and
            // links the location to the biome.
            DiscoverCard(coordData.Location);

            // The cast yields null for a party that is not a CreatureParty, and the overload then
            // returns early.
            DiscoverCard(coordData.Party as CreatureParty);

            if (coordData.BiomeType != null)
            {
                DiscoverCard(coordData.BiomeType);

                DiscoveryCard card = GetDiscoveryCard(coordData.BiomeType);
                AddSource(card, coordData);
            }
        }

        /// <summary>
        /// Keeps one source per card, and the newest wins. For example, a danger seen on hex A and
        /// then on hex B leaves B's danger as the source, with the event raised only for A. A null
        /// card is ignored.
        /// </summary>
        void AddSource(DiscoveryCard card, object source)
        {
            if (card == null)
            {
                return;
            }

            if (CardSources.ContainsKey(card))
            {
                CardSources[card] = source;
                return;
            }

            CardSources.Add(card, source);
            OnDiscoveryCardSourceAdded?.Invoke(card);
        }

        /// <summary>
        /// Links a placed location with the biome of its hex in both directions and records the
        /// location instance as the card's source.
        /// </summary>
        void DiscoverCard(Location location)
        {
            if (!CanDiscover())
            {
                return;
            }

            if (location == null)
            {
                return;
            }

            // A hex without a biome gives a null biomeType; GetDiscoveryCard then returns null and
            // only the null-safe biome reveals are skipped.
            clBiomeType biomeType = MapUtils.CoordData(location.Coord).BiomeType;
            DiscoveryCard biomeCard = GetDiscoveryCard(biomeType);

            DiscoveryCard card;

            // A deposit is shown through its resource item: the item card reveals the biome, and
            // the biome card reveals the item.
            if (location is Deposit deposit)
            {
                clItemType resourceItem = deposit.ResourceItem;
                DiscoverCard(resourceItem);
                card = GetDiscoveryCard(resourceItem);
                card?.RevealEntry(biomeType);
                biomeCard?.RevealEntry(deposit.ResourceItem);
            }
            else
            {
                // A location type flagged without discovery ends here, before any source is
                // recorded.
                if (!location.Type.HasDiscovery)
                {
                    return;
                }

                clLocationType locationType = location.Type;
                DiscoverCard(locationType);
                card = GetDiscoveryCard(locationType);
                card?.RevealEntry(biomeType);
                biomeCard?.RevealEntry(locationType);
            }

            // In the deposit branch the source is attached to the resource item's card, not to a
            // location card.
            AddSource(card, location);
        }

        /// <summary>
        /// Spots a creature party: its members are discovered only when the party's own hex is
        /// Explored, so parties on unexplored hexes stay hidden.
        /// </summary>
        void DiscoverCard(CreatureParty creatureParty)
        {
            if (!CanDiscover())
            {
                return;
            }

            if (creatureParty is null)
            {
                return;
            }

            if (MapUtils.CoordData(creatureParty.Coord).Visibility != eVisibility.Explored)
            {
                return;
            }

            foreach (IPartyMember partyMember in creatureParty.Members)
            {
                DiscoverCard(partyMember);
            }
        }
        /// <summary>
        /// For a Creature member, adds its type card and cross-links it with the biome of the
        /// party's current hex. It also reveals a token entry for each effect of the creature's
        /// encounter entity, and records the party as the card's source.
        /// </summary>
        void DiscoverCard(IPartyMember partyMember)
        {
            if (!CanDiscover())
            {
                return;
            }

            if (partyMember is null)
            {
                return;
            }

            // Members that are not Creature are ignored.
            if (partyMember is Creature creature)
            {
                CreatureType creatureType = creature.Type;
                DiscoverCard(creatureType);

                DiscoveryCard card = GetDiscoveryCard(creatureType);

                // The biome comes from the party's hex, so the same creature seen in two biomes
                // reveals both biome entries over time.
                clBiomeType biomeType = MapUtils.CoordData(partyMember.Party.Coord).BiomeType;
                card.GetEntries(biomeType).ForEach(entry =>
                {
                    card.RevealEntry(entry);
                });

                // The reverse link: the biome card lists the creature type.
                DiscoveryCard biomeCard = GetDiscoveryCard(biomeType);
                biomeCard?.RevealEntry(creatureType);

                creature.Type.EncounterEntity.Effects.ForEach(effect =>
                {
                    card.RevealEntry(effect.Token);
                });

                AddSource(card, partyMember.Party);
            }
        }
        bool IsDiscovered(IAsset asset)
        {
            return IsDiscovered(asset.GetID());
        }


        /// <summary>
        /// True when an owned card has this ID; entry state is not considered.
        /// </summary>
        bool IsDiscovered(long id)
        {
            return PlayerDiscoveryData.DiscoveryCards.Find(entry => entry.ID == id) != null;
        }



        /// <summary>
        /// Linear search of the owned list; returns the first card with the ID, or null when none
        /// is owned.
        /// </summary>
        public DiscoveryCard GetDiscoveryCard(long id)
        {
            return PlayerDiscoveryData.DiscoveryCards.Find(entry => entry.ID == id);
        }

        /// <summary>
        /// Only path that adds to the owned list. It ignores an ID already present, marks the card
        /// discovered, notifies listeners, flags the data for autosave and logs the card.
        /// </summary>
        void AddDiscoveryCard(DiscoveryCard discoveryCard)
        {
            // This ID check keeps a card from being owned twice even when callers such as
            // DiscoverAll pass the same ID more than once.
            if (GetDiscoveryCard(discoveryCard.ID) != null)
            {
                return;
            }

            PlayerDiscoveryData.DiscoveryCards.Add(discoveryCard);

            discoveryCard.Discovered = true;
            OnDiscoveryCardAdded?.Invoke(discoveryCard);
            IsDirty = true;
            UnityEngine.Debug.Log($"New discovery added: {discoveryCard}");
        }

        /// <summary>
        /// Writes the whole PlayerDiscoveryData as JSON to Path. Any exception is logged and
        /// swallowed, so callers continue as if the save worked.
        /// </summary>
        void SaveDiscoveryDataToFile()
        {
            try
            {
                FileInfo f = new FileInfo(Path);
                // Creates the Discovery folder if needed; DirectoryInfo.Create does nothing when
                // it already exists.
                f.Directory.Create();
                string jsonData = JsonString.Serialize(typeof(PlayerDiscoveryData), PlayerDiscoveryData, true);
                File.WriteAllText(f.FullName, jsonData);
            }
            catch (Exception e)
            {
                // Failures such as an IO error are only logged.
                UnityEngine.Debug.Log(e);
            }
        }

        /// <summary>
        /// Leaves the current data in place when the file is missing or empty; a read or parse
        /// error resets everything through Clear.
        /// </summary>
        void LoadDiscoveryDataFromFile()
        {
            if (!File.Exists(Path))
            {
                return;
            }

            try
            {
                string jsonData = File.ReadAllText(Path);
                if (jsonData.IsNullOrEmpty())
                {
                    return;
                }

                // Replaces the whole object, so any card added before this call is dropped from
                // memory.
                PlayerDiscoveryData = (PlayerDiscoveryData)JsonString.Deserialize(typeof(PlayerDiscoveryData), jsonData);
                InitDiscoveryCards();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
                // Clear also saves, so an unreadable file is overwritten with fresh default data.
                Clear();
            }
        }

        /// <summary>
        /// Drops cards whose Source is null, then runs Init on each remaining card.
        /// </summary>
        void InitDiscoveryCards()
        {
            PlayerDiscoveryData.DiscoveryCards.RemoveAll(card => card.Source == null);
            PlayerDiscoveryData.DiscoveryCards.ForEach(card =>
            {
                card.Init();
            });
        }

        /// <summary>
        /// Starts over with empty data plus the default cards and writes that to disk right away.
        /// </summary>
        public void Clear()
        {
            PlayerDiscoveryData = new PlayerDiscoveryData();
            CreateDefaultDiscoveryCards();
            SaveDiscoveryDataToFile();
        }

        /// <summary>
        /// Opens the discovery form for an asset; an instance is mapped to its type first, and
        /// nothing opens if the player owns no card for it.
        /// </summary>
        public void ShowDiscoveryCard(IAsset asset)
        {
            if (asset == null)
            {
                return;
            }

            asset = FixAssetType(asset);

            ShowDiscoveryCard(asset.GetID());
        }

        /// <summary>
        /// Maps an in-world instance to the type asset that cards are keyed by: clItem to its
        /// ItemType, Location to its Type and Creature to its Type. Any other asset is returned
        /// unchanged.
        /// </summary>
        private IAsset FixAssetType(IAsset asset)
        {
            if (asset is clItem item)
            {
                asset = item.ItemType;
            }
            else if (asset is Location location)
            {
                asset = location.Type;
            }
            else if (asset is Creature creature)
            {
                asset = creature.Type;
            }
            return asset;
        }

        /// <summary>
        /// No form is created when the ID has no owned card.
        /// </summary>
        public void ShowDiscoveryCard(long id)
        {
            DiscoveryCard card = GetDiscoveryCard(id);
            if (card == null)
            {
                return;
            }

            UIDiscoveryForm discoveryForm = GM.UIManager.CreateForm<UIDiscoveryForm>();
            discoveryForm.ShowCard(card);
        }

        /// <summary>
        /// Entries that have been discovered but not yet shown, across all owned cards; unowned
        /// cards contribute nothing.
        /// </summary>
        public List<DiscoveryEntry> GetUnseenEntries()
        {
            return PlayerDiscoveryData.DiscoveryCards.SelectMany(card => card.DiscoveryEntries).Where(entry => entry.Discovered == true && !entry.IsShown).ToList();
        }

        public int GetUnseenEntriesCount()
        {
            return GetUnseenEntries().Count();
        }

        /// <summary>
        /// False when the card, the entry or the discovered flag is missing. The card asset is not
        /// mapped to its type, so pass a type asset.
        /// </summary>
        public bool IsEntryDiscovered(IAsset cardObject, IAsset entryObject)
        {
            return GetDiscoveryCard(cardObject)?.GetEntry(entryObject)?.Discovered ?? false;
        }

        /// <summary>
        /// Autosave interval in seconds; the constructor converts it to milliseconds.
        /// </summary>
        private const int AutosaveDelay = 10;
        private Timer _timer;

        /// <summary>
        /// Returns the display list for one category, or null for NONE or an unhandled value, so
        /// callers must check for null.
        /// </summary>
        public List<DiscoveryCard> GetCardsByCategory(EDiscoveryCategory category)
        {
            switch (category)
            {
                case EDiscoveryCategory.ALL:
                    return GetAllCards();
                case EDiscoveryCategory.SPIRE_CONVERSATIONS:
                    return GetSpireConversationCards();
                case EDiscoveryCategory.BIOMES:
                    return GetBiomeCards();
                case EDiscoveryCategory.LOCATIONS:
                    return GetLocationCards();
                case EDiscoveryCategory.CREATURES:
                    return GetCreatureCards();
                case EDiscoveryCategory.RESOURCES:
                    return GetResourceCards();
                case EDiscoveryCategory.ALCHEMICAL_SUBSTANCES:
                    return GetAlchemyCards();
                case EDiscoveryCategory.EQUIPMENT:
                    return GetEquipmentCards();
                case EDiscoveryCategory.BOOKS_AND_SCROLLS:
                    return GetBooksCards();
                case EDiscoveryCategory.WEATHER:
                    return GetWeatherCards();
                case EDiscoveryCategory.TRAVEL_EFFECTS:
                    return GetTravelEffectCards();
                case EDiscoveryCategory.ENCOUNTER_EFFECTS:
                    return GetEncounterEffectCards();
                case EDiscoveryCategory.TOKENS:
                    return GetTokenCards();
                case EDiscoveryCategory.MECHANICS:
                    return GetMechanicsCards();
                case EDiscoveryCategory.CREATURE_FAMILIES:
                    return GetCreatureFamiliesCards();
                case EDiscoveryCategory.HEX_EFFECTS:
                    return GetHexEffectsCards();
                case EDiscoveryCategory.ENVIROMENTAL_EFFECTS:
                    return GetEnviromentalEffectsCards();
                case EDiscoveryCategory.ENVIROMENTAL_CONDITIONS:
                    return GetEnviromentalConditionsCards();
                case EDiscoveryCategory.INJURIES:
                    return GetInjuryCards();
                case EDiscoveryCategory.DISEASES:
                    return GetDiseaseCards();
                case EDiscoveryCategory.NONE:
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Like the other category getters: the owned card when there is one, otherwise a new card
        /// that is only placed in the returned list and not added to the owned set.
        /// </summary>
        private List<DiscoveryCard> GetSpireConversationCards()
        {
            List<DiscoveryCard> cards = new List<DiscoveryCard>();

            foreach (SpireConversation type in GameData.SpireConversations)
            {
                DiscoveryCard card = GetDiscoveryCard(type);
                if (card == null)
                {
                    card = new SpireConversationDiscoveryCard(type);
                }
                cards.Add(card);
            }

            return cards;
        }


        private List<DiscoveryCard> GetDiseaseCards()
        {
            List<DiscoveryCard> cards = new List<DiscoveryCard>();

            foreach (DiseaseTrait type in GameData.DiseaseTraits)
            {
                DiscoveryCard card = GetDiscoveryCard(type);
                if (card == null)
                {
                    card = new TraitDiscoveryCard(type);
                }
                cards.Add(card);
            }

            return cards;
        }

        /// <summary>
        /// A progression group counts as an injury when the first trait in its TraitOrder is in
        /// GameData.Injuries; groups with an empty order and non-progression sources are left out.
        /// </summary>
        private List<DiscoveryCard> GetInjuryCards()
        {
            List<DiscoveryCard> cards = GetProgressionGroupCards();

            return cards.FindAll(card =>
            {
                if (card.Source is ProgressionGroup progression)
                {
                    if (progression.TraitOrder.IsNullOrEmpty())
                    {
                        return false;
                    }

                    Trait trait = progression.TraitOrder[0];
                    return GameData.Injuries.Contains(trait);
                }

                return false;
            });
        }

        private List<DiscoveryCard> GetEnviromentalEffectsCards()
        {
            List<DiscoveryCard> cards = new List<DiscoveryCard>();

            foreach (EnviromentalEffectType type in GameData.EnviromentalEffects)
            {
                DiscoveryCard card = GetDiscoveryCard(type);
                if (card == null)
                {
                    card = new EnviromentalEffectDiscoveryCard(type);
                }
                cards.Add(card);
            }

            return cards;
        }

        private List<DiscoveryCard> GetEnviromentalConditionsCards()
        {
            List<DiscoveryCard> cards = new List<DiscoveryCard>();

            foreach (EnviromentalConditionType type in GameData.EnvironmentConditions)
            {
                DiscoveryCard card = GetDiscoveryCard(type);
                if (card == null)
                {
                    card = new EnviromentalConditionDiscoveryCard(type);
                }
                cards.Add(card);
            }

            return cards;
        }

        private List<DiscoveryCard> GetHexEffectsCards()
        {
            List<DiscoveryCard> cards = new List<DiscoveryCard>();

            foreach (HexEffectType type in GameData.HexEffects)
            {
                DiscoveryCard card = GetDiscoveryCard(type);
                if (card == null)
                {
                    card = new HexEffectDiscoveryCard(type);
                }
                cards.Add(card);
            }

            return cards;
        }

        /// <summary>
        /// Concatenates several category lists. Spire conversations, environmental conditions,
        /// injuries and diseases have no separate call; injuries come only as part of the
        /// progression group cards. The same item type can appear more than once, because
        /// GetResourceCards repeats the Food and FoodResources items that GetFoodCards and
        /// GetCookingResourcesCards also return.
        /// </summary>
        public List<DiscoveryCard> GetAllCards()
        {
            List<DiscoveryCard> cards = new List<DiscoveryCard>();
            cards.AddRange(GetBiomeCards());
            cards.AddRange(GetLocationCards());
            cards.AddRange(GetCreatureCards());
            cards.AddRange(GetResourceCards());
            cards.AddRange(GetCookingResourcesCards());
            cards.AddRange(GetFoodCards());
            cards.AddRange(GetAlchemyCards());
            cards.AddRange(GetEquipmentCards());
            cards.AddRange(GetWeatherCards());
            cards.AddRange(GetTravelEffectCards());
            cards.AddRange(GetEncounterEffectCards());
            cards.AddRange(GetTokenCards());
            cards.AddRange(GetMechanicsCards());
            cards.AddRange(GetCreatureFamiliesCards());
            cards.AddRange(GetHexEffectsCards());
            cards.AddRange(GetEnviromentalEffectsCards());
            cards.AddRange(GetProgressionGroupCards());
            cards.AddRange(GetBooksCards());

            return cards;
        }

        IEnumerable<DiscoveryCard> GetFoodCards()
        {
            List<DiscoveryCard> cards = new List<DiscoveryCard>();

            foreach (clItemType type in GameData.Items.Where(type => type.Groups.Contains(GameData.ItemGroups_Obj.Food)))
            {
                DiscoveryCard card = GetDiscoveryCard(type);
                if (card == null)
                {
                    card = new ItemDiscoveryCard(type);
                }
                cards.Add(card);
            }

            return cards;
        }

        List<DiscoveryCard> GetProgressionGroupCards()
        {
            List<DiscoveryCard> cards = new List<DiscoveryCard>();

            foreach (ProgressionGroup type in GameData.TraitProgression)
            {
                DiscoveryCard card = GetDiscoveryCard(type);
                if (card == null)
                {
                    card = new ProgressionGroupDiscoveryCard(type);
                }
                cards.Add(card);
            }

            return cards;
        }

        List<DiscoveryCard> GetCreatureFamiliesCards()
        {
            List<DiscoveryCard> cards = new List<DiscoveryCard>();

            foreach (CreatureFamily type in GameData.CreatureFamilies)
            {
                DiscoveryCard card = GetDiscoveryCard(type);
                if (card == null)
                {
                    card = new CreatureFamilyDiscoveryCard(type);
                }
                cards.Add(card);
            }

            return cards;
        }

        /// <summary>
        /// Returns an empty list, so this category shows no cards.
        /// </summary>
        List<DiscoveryCard> GetMechanicsCards()
        {
            List<DiscoveryCard> cards = new List<DiscoveryCard>();
            return cards;
        }

        List<DiscoveryCard> GetTokenCards()
        {
            List<DiscoveryCard> cards = new List<DiscoveryCard>();

            foreach (ConditionTokenType type in GameData.ConditionTokens.FindAll(type => type.HasDiscovery))
            {
                DiscoveryCard card = GetDiscoveryCard(type);
                if (card == null)
                {
                    card = new TokenDiscoveryCard(type);
                }
                cards.Add(card);
            }

            return cards;
        }

        /// <summary>
        /// Returns an empty list, so this category shows no cards.
        /// </summary>
        List<DiscoveryCard> GetEncounterEffectCards()
        {
            List<DiscoveryCard> cards = new List<DiscoveryCard>();

            return cards;
        }

        /// <summary>
        /// Returns an empty list, so this category shows no cards.
        /// </summary>
        List<DiscoveryCard> GetTravelEffectCards()
        {
            List<DiscoveryCard> cards = new List<DiscoveryCard>();

            return cards;
        }

        /// <summary>
        /// The weather category is built from danger types, using danger cards.
        /// </summary>
        List<DiscoveryCard> GetWeatherCards()
        {
            List<DiscoveryCard> cards = new List<DiscoveryCard>();

            foreach (DangerType type in GameData.Dangers)
            {
                DiscoveryCard card = GetDiscoveryCard(type);
                if (card == null)
                {
                    card = new DangerDiscoveryCard(type);
                }
                cards.Add(card);
            }

            return cards;
        }

        List<DiscoveryCard> GetBooksCards()
        {
            List<DiscoveryCard> cards = new List<DiscoveryCard>();

            foreach (clItemType type in GameData.Items.Where(type => type.Groups.Contains(GameData.ItemGroups_Obj.Books)))
            {
                DiscoveryCard card = GetDiscoveryCard(type);
                if (card == null)
                {
                    card = new ItemDiscoveryCard(type);
                }
                cards.Add(card);
            }

            return cards;
        }

        List<DiscoveryCard> GetEquipmentCards()
        {
            List<DiscoveryCard> cards = new List<DiscoveryCard>();

            foreach (clItemType type in GameData.Items.Where(type => type.Groups.Contains(GameData.ItemGroups_Obj.Equipment)))
            {
                DiscoveryCard card = GetDiscoveryCard(type);
                if (card == null)
                {
                    card = new ItemDiscoveryCard(type);
                }
                cards.Add(card);
            }

            return cards;
        }

        List<DiscoveryCard> GetAlchemyCards()
        {
            List<DiscoveryCard> cards = new List<DiscoveryCard>();

            foreach (clItemType type in GameData.Items.Where(type => type.Groups.Contains(GameData.ItemGroups_Obj.Alchemy)))
            {
                DiscoveryCard card = GetDiscoveryCard(type);
                if (card == null)
                {
                    card = new ItemDiscoveryCard(type);
                }
                cards.Add(card);
            }

            return cards;
        }

        IEnumerable<DiscoveryCard> GetCookingResourcesCards()
        {
            List<DiscoveryCard> cards = new List<DiscoveryCard>();

            foreach (clItemType type in GameData.Items.Where(type => type.Groups.Contains(GameData.ItemGroups_Obj.FoodResources)))
            {
                DiscoveryCard card = GetDiscoveryCard(type);
                if (card == null)
                {
                    card = new ItemDiscoveryCard(type);
                }
                cards.Add(card);
            }

            return cards;
        }
        /// <summary>
        /// Includes items in the AlchemyResources, FoodResources or Food groups, each listed once
        /// even when it is in several of them.
        /// </summary>
        List<DiscoveryCard> GetResourceCards()
        {
            List<DiscoveryCard> cards = new List<DiscoveryCard>();

            foreach (clItemType type in GameData.Items.Where(type => type.Groups.Contains(GameData.ItemGroups_Obj.AlchemyResources) ||
                                                                     type.Groups.Contains(GameData.ItemGroups_Obj.FoodResources) ||
                                                                     type.Groups.Contains(GameData.ItemGroups_Obj.Food)))
            {
                DiscoveryCard card = GetDiscoveryCard(type);
                if (card == null)
                {
                    card = new ItemDiscoveryCard(type);
                }
                cards.Add(card);
            }

            return cards;
        }

        List<DiscoveryCard> GetCreatureCards()
        {
            List<DiscoveryCard> cards = new List<DiscoveryCard>();
            foreach (CreatureType creature in GameData.Creatures)
            {
                DiscoveryCard card = GetDiscoveryCard(creature);
                if (card == null)
                {
                    card = new CreatureDiscoveryCard(creature);
                }
                cards.Add(card);
            }

            return cards;
        }

        /// <summary>
        /// Location types with discovery come first, followed by dwelling types with discovery, and
        /// both use LocationDiscoveryCard.
        /// </summary>
        List<DiscoveryCard> GetLocationCards()
        {
            List<DiscoveryCard> cards = new List<DiscoveryCard>();
            List<clLocationType> locationTypes = GameData.LocationTypes.FindAll(type => type.HasDiscovery);
            List<DwellingType> dwellingTypes = GameData.Dwellings.FindAll(type => type.HasDiscovery);
            foreach (clLocationType locationType in locationTypes)
            {
                DiscoveryCard card = GetDiscoveryCard(locationType);
                if (card == null)
                {
                    card = new LocationDiscoveryCard(locationType);
                }
                cards.Add(card);
            }

            foreach (DwellingType dwellingType in dwellingTypes)
            {
                DiscoveryCard card = GetDiscoveryCard(dwellingType);
                if (card == null)
                {
                    card = new LocationDiscoveryCard(dwellingType);
                }
                cards.Add(card);
            }

            return cards;
        }

        List<DiscoveryCard> GetBiomeCards()
        {
            List<DiscoveryCard> cards = new List<DiscoveryCard>();
            foreach (clBiomeType biomeType in GameData.Biomes.FindAll(type => type.HasDiscovery))
            {
                DiscoveryCard card = GetDiscoveryCard(biomeType);
                if (card == null)
                {
                    card = new BiomeDiscoveryCard(biomeType);
                }
                cards.Add(card);
            }

            return cards;
        }

        /// <summary>
        /// Forwards the category value held by the DiscoveryCategory to the enum overload, so it
        /// returns null in the same cases.
        /// </summary>
        public List<DiscoveryCard> GetCardsByCategory(DiscoveryCategory category)
        {
            return GetCardsByCategory(category.Category);
        }

        public void ShowDiscoveryCard(DiscoveryCard card)
        {
            ShowDiscoveryCard(card.ID);
        }

        /// <summary>
        /// Returns the latest source recorded by AddSource, or null when the card has none this
        /// session.
        /// </summary>
        public object GetCardSource(DiscoveryCard card)
        {
            if (CardSources.ContainsKey(card))
            {
                return CardSources[card];
            }

            return null;
        }
    }
}
