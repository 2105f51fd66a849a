/*
 * Represents one party member: it joins equipment, death, revival and expulsion, mood, modifiers
 * and food needs on top of stat, trait, token and spell subsystems, and most queries pass straight
 * through to those subsystems. State changes to tokens, traits and inspiration go through commands
 * queued on SM.GameLogic, not applied here directly. Each equipment change keeps the Modifiers
 * list in step: modifier containers are subscribed when the item goes on and unsubscribed when it
 * comes off, and death, expulsion and Dispose clear them all. The subsystems must be bound by
 * InitCreate on creation, or by OnAfterDeserialize after loading, before stats, moods or modifiers
 * are used.
 */
using Cards;
using System;
using System.Collections.Generic;
using System.Linq;
using VALSAFEN;

namespace LogicEngine
{
    public partial class Character : BaseObject, IHasTokenSystem, IHasStats, ICanDie, IPartyMember, IDisciple, IHasModifiers, IDisposable, IPackable, IClonable
    {
        /// <summary>
        /// Set to the range for Mood 0 on creation and to the range for the stored Mood after
        /// loading, then replaced on each Mood change; it stays null if no range covers the value,
        /// and NewTurn checks for that.
        /// </summary>
        public MoodRange CurrentMoodRange;
        /// <summary>
        /// Shared by all characters; its arguments are the character, whether Mood rose, whether
        /// the range changed, and the new range's index.
        /// </summary>
        public static Action<Character, bool, bool, int> MoodChange;

        public static Action<Character> OnObjectCreated;

        public int Pack_Num;
        public long Pack_ID;
        public long Character_ObjectID;

        static Dictionary<string, DReadCharacterField> ReadField;

        public DOnGetTagValue<Character> OnGetTag_Name;
        public long Name_TagID;

        public Party s_Party;
        public clItem Dress;
        public clFace Face;
        public clGender Gender;

        public Location HomeLocation;

        clItem f_Equipment;

        public DCBAction<Character, clItem, clItem> OnEquipmentChanged;

        private bool f_IsDead;
        public DCBAction<Character, bool, bool> OnIsDeadChanged;

        public override string ToString()
        {
            return "Character - " + Name;
        }

        /// <summary>
        /// Plain pass-through to s_Party; assigning it does not add the character to the party or
        /// notify anything.
        /// </summary>
        public Party Party
        {
            get
            {
                return s_Party;
            }
            set
            {
                s_Party = value;
            }
        }

        public Inspiration Inspiration;

        public MoodTrait NegativeMood;
        public DrivingForce DrivingForce;
        public Dream Dream;

        public MoodScheme HappyMoodScheme;
        public MoodScheme SadMoodScheme;

        public List<EncounterEffect> GetEffects { get { return Effects; } }

        public TokenSystem GetTokenSystem => TokenSystem;

        /// <summary>
        /// A new empty list is built on each call, so nothing added to it is kept.
        /// </summary>
        public List<ConditionTokenType> GetImmuneTokens => new List<ConditionTokenType>();

        /// <summary>
        /// Null when no card battle is running.
        /// </summary>
        public Mage GetMage => CardBattleState.instance?.GetMage(this);

        public Character GetCharacter => this;

        /// <summary>
        /// Only unsubscribes and drops modifiers; subsystems and equipment stay as they are.
        /// </summary>
        public void Dispose()
        {
            RemoveAllModifiers();
        }

        /// <summary>
        /// Queues removal of one Fatigue and one Toxicity, then advances traits and tokens, then
        /// grants inspiration points by the current range's InspirationPower, skipped when no range
        /// is set.
        /// </summary>
        public void NewTurn()
        {
            SM.GameLogic.AddCommand(new RemoveTokenCommand(this, GameData.ConditionTokens_Obj.Fatigue, 1, "campfire"));
            SM.GameLogic.AddCommand(new RemoveTokenCommand(this, GameData.ConditionTokens_Obj.Toxicity, 1, "campfire"));
            TraitSystem.NewTurn();
            TokenSystem.NewTurn();
            if(CurrentMoodRange != null)
                Inspiration.ChangePoints(CurrentMoodRange.InspirationPower);
        }

        public List<SpellType> GetSpells()
        {
            return SpellSystem.KnownSpells;
        }

        public bool UnlockSpell(SpellType spell)
        {
            return SpellSystem.UnlockSpell(spell);
        }

        public bool GetIsDead()
        {
            return IsDead;
        }

        /// <summary>
        /// The equipped item goes back to the party inventory before the character leaves the
        /// party, and on-death abilities are queued before every remaining modifier is dropped.
        /// </summary>
        public void Death()
        {
            IsDead = true;
            UnequipItem(Party.Inventory);
            Party.KillMember(this);
            SM.Game.Characters.Remove(this);
            SM.Game.Dead.Add(this);

            foreach (Ability ability in AbilitiesOnDeath)
            {
                SM.GameLogic.AddCommands(ability.GetCommands(this));
            }

            RemoveAllModifiers();
        }

        /// <summary>
        /// Reverses Death in mirror order; Death cleared every modifier, so the modifiers of any
        /// item equipped at this point are added again at the end.
        /// </summary>
        public void Revive()
        {
            IsDead = false;
            Party.ReviveMember(this);
            SM.Game.Dead.Remove(this);
            SM.Game.Characters.Add(this);
            ResetState();
            TraitSystem.HealAilments();
            TraitSystem.UpdateModifiers();
            if (Equipment != null && Equipment.ItemType.Modifiers.IsNullOrEmpty() == false)
            {
                AddModifiers(Equipment.ItemType.Modifiers, Equipment);
            }
        }

        /// <summary>
        /// Like Death without the dead list, IsDead or on-death abilities, so the character simply
        /// leaves the game.
        /// </summary>
        public void Expel()
        {
            UnequipItem(Party.Inventory);
            Party.RemoveMember(this);
            SM.Game.Characters.Remove(this);
            RemoveAllModifiers();
        }

        public void ResetState()
        {
            // An idle queue runs a removal at once, so both loops go over a snapshot.
            foreach (ConditionToken token in GetTokenSystem.Tokens.ToList())
            {
                // Removes the token's full Power, so each token is queued to go entirely.
                SM.GameLogic.AddCommand(new RemoveTokenCommand(this, token.Type, token.Power, "Spire", false));
            }

            foreach (Trait trait in TraitSystem.Traits.Where(x=>x.Groups.Contains(GameData.TraitGroups_Obj.Condition)).ToList())
            {
                SM.GameLogic.AddCommand(new RemoveTraitCommand(this, trait, "Spire"));
            }

            // Mood is set straight through the stat system rather than by a command.
            SetStatValue(GameData.Stats_Obj.Mood, 0);
        }

        /// <summary>
        /// A null item or one with Quantity 0 changes nothing.
        /// </summary>
        public void EquipItem(clItem item)
        {
            if (item == null)
                return;

            if (item.Quantity == 0)
                return;

            // Read before RemoveItem so the item now worn goes back to the inventory the new one
            // came from.
            var inventory = item.Inventory;
            item.Inventory?.RemoveItem(item);
            UnequipItem(inventory);
            // Equipment is a fresh item built from the type, not the passed instance, while
            // modifiers below record the passed item as their source.
            Equipment = ItemLogic.CreateItem(item.ItemType);

            if(item.ItemType.Modifiers.IsNullOrEmpty() == false)
            {
                AddModifiers(item.ItemType.Modifiers, item);
            }

            foreach (FaceChange change in item.ItemType.FaceChanges)
            {
                Face.FaceChanges.Add(change);
                // The portrait is rebuilt once for each face change.
                VALSAFEN.Portraits.PortraitGenerator.CreatePortrait(this);
            }
        }

        /// <summary>
        /// With a null inventory the removed item is not stored anywhere; with no item worn nothing
        /// happens.
        /// </summary>
        public void UnequipItem(Inventory inventory)
        {
            if (Equipment != null)
            {
                foreach (FaceChange change in Equipment.ItemType.FaceChanges)
                {
                    Face.FaceChanges.Remove(change);
                    VALSAFEN.Portraits.PortraitGenerator.CreatePortrait(this);
                }
                inventory?.AddItem(Equipment);

                if(Equipment.ItemType.Modifiers.IsNullOrEmpty() == false)
                {
                    // Removes every container holding one of these modifiers, whatever its source.
                    RemoveModifiers(Equipment.ItemType.Modifiers);
                }

                Equipment = null;
            }
        }

        public ConditionToken FindToken(ConditionTokenType tokenType)
        {
            return TokenSystem.FindToken(tokenType);
        }

        public int GetStatValue(StatType type)
        {
            return StatSystem.GetStatValue(type);
        }

        public void SetStatValue(StatType type, int value)
        {
            StatSystem.SetStatValue(type, value);
        }

        public Stat GetStat(StatType type)
        {
            return StatSystem.GetStat(type);
        }

        public bool CanIncreaseStat(StatType type)
        {
            return StatSystem.CanIncreaseStat(type);
        }

        public void OnUpdateStats(Character character, StatType stat, int oldValue, int newValue)
        {
            if (stat == GameData.Stats_Obj.Mood)
            {
                UpdateMood(oldValue, newValue);
            }
        }

        public void AddTrait(Trait trait, int duration)
        {
            // Does nothing when TraitSystem is null, unlike RemoveTrait and HasTrait.
            TraitSystem?.AddTrait(trait, duration);
        }

        public void RemoveTrait(Trait trait)
        {
            TraitSystem.RemoveTrait(trait);
        }

        public bool HasTrait(Trait trait)
        {
            return TraitSystem.HasTrait(trait);
        }

        /// <summary>
        /// E.g. Mood 3 to -2: "rose" is false, and the range flag is true if -2 lies in another
        /// range; the negative trait is then added with duration 0 or removed if present.
        /// </summary>
        private void UpdateMood(int oldValue, int newValue)
        {
            var newRange = GetMoodRange(newValue);

            MoodChange?.Invoke(this, newValue - oldValue > 0, CurrentMoodRange != newRange, newRange.Index);
            
            CurrentMoodRange = newRange;

            if(newRange.HasNegativeTrait)
            {
                TraitSystem.AddTrait(NegativeMood, 0);
            }
            else if(HasTrait(NegativeMood))
            {
                TraitSystem.RemoveTrait(NegativeMood);
            }
        }

        /// <summary>
        /// Bounds are inclusive and every range is checked, so when ranges overlap the last match
        /// wins; e.g. with [-5,0] and [0,5], value 0 gives [0,5]. Returns null if none match.
        /// </summary>
        public MoodRange GetMoodRange(int newValue)
        {
            MoodRange range = null;

            foreach (MoodRange moodRange in Dictionary.MoodRanges)
            {
                if (newValue >= moodRange.Min && newValue <= moodRange.Max)
                {
                    range = moodRange;
                }
            }

            return range;
        }

        public bool CanActivateInspiration()
        {
            return Inspiration.CanActivate;
        }

        public void ActivateInspiration()
        {
            SM.GameLogic.AddCommand(new ActivateInspirationCommand(this));
        }

        public List<ModifierContainer> GetModifiers => Modifiers;

        /// <summary>
        /// Each modifier gets its own container, owned by this character and subscribed before it
        /// is stored; calling twice with the same list adds duplicates.
        /// </summary>
        public void AddModifiers(List<EncounterModifier> typeModifiers, object source)
        {
            foreach (var item in typeModifiers)
            {
                var modifierContainer = new ModifierContainer(item, source);
                modifierContainer.Owner = this;
                modifierContainer.Subscribe();
                Modifiers.Add(modifierContainer);
            }
        }

        public void RemoveModifiers(List<EncounterModifier> typeModifiers)
        {
            foreach (var item in typeModifiers)
            {
                // Walks backwards so RemoveAt does not skip the next entry.
                for (int i = Modifiers.Count - 1; i >= 0; i--)
                {
                    var modifierContainer = Modifiers[i];
                    if (modifierContainer.Modifier == item)
                    {
                        modifierContainer.Unsubscribe();
                        Modifiers.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Backwards so each container is unsubscribed and removed without skipping any.
        /// </summary>
        public void RemoveAllModifiers()
        {
            for (int i = Modifiers.Count - 1; i >= 0; i--)
            {
                var modifierContainer = Modifiers[i];
                modifierContainer.Unsubscribe();
                Modifiers.RemoveAt(i);
            }
        }

        /// <summary>
        /// E.g. DigestiveSystem 5 and a Toxicity token of Power 2 leave room for 3: an item with
        /// Toxicity 3 passes, 4 fails; no token counts as 0.
        /// </summary>
        public bool CanConsumeItem(clItemType itemType)
        {
            var toxicityToken = FindToken(GameData.ConditionTokens_Obj.Toxicity);
            int toxicityToAffect = 0;
            if(toxicityToken != null)
            {
                toxicityToAffect = toxicityToken.Power;
            }

            return itemType.Toxicity <= GetStatValue(GameData.Stats_Obj.DigestiveSystem) - toxicityToAffect;
        }

        /// <summary>
        /// All additions are applied before all multiplications, so DAY_HUNGER 3 with +1 and ×2
        /// gives 8, not 7; a ×0 modifier makes it 0.
        /// </summary>
        public int GetDailyConsumption()
        {
            int consumption = CONST.DAY_HUNGER;
            foreach (var item in GameUtils.FilterModifiers(this, eModifierCondition.StartDay, GameData.ModifierChecks_Obj.AddSustenanceCost))
            {
                consumption += item.Modifier.Value;
            }
            foreach (var item in GameUtils.FilterModifiers(this, eModifierCondition.StartDay, GameData.ModifierChecks_Obj.MultiplySustenanceCost))
            {
                consumption *= item.Modifier.Value;
            }

            return consumption;
        }

        /// <summary>
        /// The cost is always 0, so Power equals the index clamped at 0: -1 becomes 0, 2 gives a
        /// Fatigue token of Power 2; the token is new and attached to nothing.
        /// </summary>
        public ConditionToken GetExtraActionCost(int index = -1)
        {
            if (index == -1)
                index = 0;

            ConditionToken token = new ConditionToken { Type = GameData.ConditionTokens_Obj.Fatigue, Power = 0 };

            int cost = 0;

            token.Power = cost + index;
            if (token.Power < 0)
                token.Power = 0;

            return token;
        }

        /// <summary>
        /// Binds each subsystem to this character and starts from the mood range for 0.
        /// </summary>
        private void InitCreate()
        {
            StatSystem.Init(this);
            TraitSystem.Init(this);
            TokenSystem.Init(this);
            SpellSystem.Init(this);
            CurrentMoodRange = GetMoodRange(0);
        }

        /// <summary>
        /// Rebinds the subsystems to this character after loading; modifier containers are rebuilt
        /// for traits and equipment, and a character loaded without Inspiration gets a random
        /// negative mood trait and inspiration trait.
        /// </summary>
        void OnAfterDeserialize()
        {
            StatSystem.Init(this);
            SpellSystem.Init(this);
            TraitSystem.Init(this);
            TraitSystem.UpdateModifiers();
            TokenSystem.Init(this);
            if (Equipment != null && Equipment.ItemType.Modifiers.IsNullOrEmpty() == false)
            {
                AddModifiers(Equipment.ItemType.Modifiers, Equipment);
            }

            if(Inspiration == null)
            {
                NegativeMood = GameData.NegativeMoodTraits.PickRandom();
                Inspiration = new Inspiration { Trait = GameData.InspirationTraits.PickRandom() };
            }

            CurrentMoodRange = GetMoodRange(GetStat(GameData.Stats_Obj.Mood).Value);
        }

        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Reports the stored Character_ObjectID.
        /// </summary>
        public override long Static_ObjectID
        {
            get { return Character_ObjectID; }
        }
    }
}
