/*
 * Shows one Character's full sheet: name and nickname, portrait, stats, resistance bars, mood,
 * traits, spell elements, action costs, equipment slots, and the drop targets for items. InitData
 * reads the current Data into every child view. DataEventsSubscribe then hooks trait, token, stat
 * and spell-class events, and those handlers redraw only the part that changed. Items dropped on
 * the drop containers are checked by CanApplyItem and applied through TryConsumeItem and
 * ConsumeItem. Those methods queue commands on SM.GameLogic and do not change the character
 * directly. Every child view reference may be null, so each call on one is guarded with the
 * null-conditional operator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cards;
using DG.Tweening;
using LogicEngine;
using VALSAFEN.Portraits;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace VALSAFEN.UI
{
    public class UICharacterView : UIBaseDataView<Character>
    {
        /// <summary>
        /// Child views found through AutoReference; like every other view reference here, any of
        /// them may be missing and is then skipped.
        /// </summary>
        [AutoReference] public UITextInputView NameInput;
        [AutoReference] public UITextView Name;
        [AutoReference] public UIPortraitView PortraitView;
        [AutoReference] public UIHealthIndicator HealthIndicator;
        [AutoReference] public UIEnergyIndicator MagicIndicator;
        [AutoReference] public UIStatsGroup StatsGroup;
        [AutoReference] public UIPartyView PartyView;
        [AutoReference] public UIGenderView GenderView;
        [AutoReference] public UIDrivingForceView DrivingForceView;
        [AutoReference] public UISpellClassGroupView SpellClassesGroupView;
        [FormerlySerializedAs("SwapButtom")]
        [AutoReference] public UIButton SwapButton;

        /// <summary>
        /// Headers for the resistance bars, bound in InitData to the stat each bar measures
        /// (Health, PoisonResistance, Courage, Endurance, ImmuneSystem, DigestiveSystem).
        /// </summary>
        public UIStatTypeView Damage_Resistance_Stat_Type;
        public UIStatTypeView Poison_Resistance_Stat_Type;
        public UIStatTypeView Fear_Resistance_Stat_Type;
        public UIStatTypeView Fatigue_Resistance_Stat_Type;
        public UIStatTypeView Immune_System_Stat_Type;
        public UIStatTypeView Digestive_System_Stat_Type;

        public UIStatView CharismaStatView;
        public UIStatView DigestiveSystemStatView;
        public UIIntValueView ChaosStatDailyChangeView;
        public UIIntValueView DigestiveStatDailyChangeView;

        /// <summary>
        /// Progress bars, each pairing a condition token with its limiting stat: Damage with
        /// Health, Poison with PoisonResistance, Fear with Courage, Fatigue with Endurance,
        /// Infection with ImmuneSystem, Toxicity with DigestiveSystem. UpdateAllStats refills them.
        /// </summary>
        public UIConditionTokenProgressView Damage_Resistance;
        public UIConditionTokenProgressView Poison_Resistance;
        public UIConditionTokenProgressView Fear_Resistance;
        public UIConditionTokenProgressView Fatigue_Resistance;
        public UIConditionTokenProgressView Disease_Resistance;
        public UIConditionTokenProgressView DigestiveSystem;

        public UIConditionTokenView AngerTokenView;

        /// <summary>
        /// Trait lists rebuilt by SetTraits; a trait can appear in several groups at once, for
        /// example a timed condition shows in both ConditionsGroup and TemporaryTraitsGroup.
        /// </summary>
        public UITraitsGroup TraitsGroup;
        public UITraitsGroup ConditionsGroup;
        public UITraitsGroup InjuriesGroup;
        public UITraitsGroup PersonalTraitsGroup;
        public UIDiseaseTraitGroup DiseasesGroup;
        public UIFaceChangeGroup FaceChangeGroup;
        public UITraitsGroup PermanentTraitsGroup;
        public UITraitsGroup TemporaryTraitsGroup;
        public UICharacterTraitsDataView ConcentrationModifiers;
        public UICharacterTraitsDataView FoodConsumtionModifiers;
        public UIIntValueView FoodConsumtionValue;

        public UIInventoryItemsGroup EquipmentGroup;

        /// <summary>
        /// Mood widgets refreshed together by SetMood, both on InitData and whenever the Mood stat
        /// changes.
        /// </summary>
        public UIMoodSchemeView HappyMoodScheme;
        public UIMoodSchemeView SadMoodScheme;
        public Slider MoodStateSlider;
        public Slider MoodSlider;
        public UIMoodRangeView CurrentMoodView;
        public List<UIMoodRangeView> MoodViews;

        /// <summary>
        /// When true, bars use the stat's own Value as their maximum instead of GetStatValue, and
        /// DetailedStats also shows modifiers and potential.
        /// </summary>
        [FormerlySerializedAs("ShowDetailedStatats")]
        public bool ShowDetailedStats;

        public UIBaseElement NegativeTraitIsActive;
        public UITraitView NegativeTraitView;
        public UIInspirationView InspirationView;

        public UIActionCostGroup ActionCostGroup;
        public UIElementsGroup ElementsGroup;
        public UIBaseElement ConsumptionSlotView;
        public UIDropContainer ConsumptionDrop;
        public UIItemSlotView EquipmentSlotView;
        public UIDropContainer EquipmentDrop;
        public UIItemSlotView ClothingSlotView;
        public UIDropContainer ClothingDrop;
        public UIItemTypeSlotView BookSlotView;
        public UIDropContainer BookDrop;
        public UITextView DreamText;

        public UIButton ExpelButton;
        public UIButton AddSpellSchoolButton;

        /// <summary>
        /// When false, RightClick does not open the profile form.
        /// </summary>
        public bool CanShowProfile = true;
        public UIInjuriesIndicator InjuriesIndicator;
        /// <summary>
        /// Replaced in InitData with five of the six resistance bars, every bar except
        /// DigestiveSystem.
        /// </summary>
        public List<UIConditionTokenProgressView> TokenProgressViews = new List<UIConditionTokenProgressView>();

        /// <summary>
        /// Item groups that TryConsumeItem refuses outright, built in Init from the Food and
        /// EncounterUse groups.
        /// </summary>
        private List<clItemGroup> _canNotConsume;

        public override void Init()
        {
            base.Init();
            // Built here, not at field declaration, because it reads GameData item groups.
            _canNotConsume = new List<clItemGroup>()
            {
                GameData.ItemGroups_Obj.Food,
                GameData.ItemGroups_Obj.EncounterUse
            };
            // Click handlers attached here are removed in Destroy; the slots are optional, hence
            // the null checks.
            if (EquipmentSlotView != null)
            {
                EquipmentSlotView.OnClick += OnEquipmentClick;
            }

            if (ClothingSlotView != null)
            {
                ClothingSlotView.OnClick += OnClothingClick;
            }

            // The expel button is hidden during an encounter and only wired up outside one; a null
            // GameLogic counts as no encounter.
            if (SM.GameLogic?.IsEncounter() == true)
            {
                ExpelButton?.Hide();
            }
            else
            {
                ExpelButton?.Show();
                ExpelButton?.onClick.AddListener(OnExpelClick);
            }
        }

        private void OnClothingClick()
        {
        }

        /// <summary>
        /// Asks for confirmation and, on OK, expels the character by queuing a
        /// CharacterDeathCommand with a null second argument; cancelling does nothing.
        /// </summary>
        private void OnExpelClick()
        {
            var confirmationForm = GM.UIManager.CreateForm<UIModalDialogForm>();
            confirmationForm.Show(new ModalDialogData()
            {
                OnCancel = () => { },
                OnOK = () =>
                {
                    confirmationForm.Hide();
                    // The death goes through the command queue, so views update from the resulting
                    // events rather than from this handler.
                    SM.GameLogic.AddCommand(new CharacterDeathCommand(Data, null));
                },
                TitleTagID = 2755674277080476525L,
                DescriptionTagID = 3886203594453824089L
            });
        }

        /// <summary>
        /// Drop callback that ignores which container received the object and hands it to
        /// TryConsumeItem, which sorts out what kind of item it is.
        /// </summary>
        private void OnDropAction(object o, UIDropContainer dropContainer)
        {
            TryConsumeItem(o);
        }

        /// <summary>
        /// Drop filter: the answer depends on which of the four containers is the target. Equipment
        /// and clothing accept items of their group, the book drop accepts any Books item, and the
        /// consumption drop defers to the item's CanUseOnCharacter.
        /// </summary>
        public bool CanApplyItem(object o, UIDropContainer dropContainer)
        {
            if (o == null || dropContainer == null)
            {
                return false;
            }

            // Containers are compared by reference, so a container that is not one of these four
            // fields always returns false.
            if (dropContainer == EquipmentDrop)
            {
                if (o is clItem Equipment && CanEquip(Equipment))
                {
                    return true;
                }
            }
            else if (dropContainer == ClothingDrop)
            {
                if (o is clItem Clothes && CanEquipClothing(Clothes))
                {
                    return true;
                }
            }
            else if (dropContainer == BookDrop)
            {
                if (o is clItem Book && CanRead(Book.ItemType))
                {
                    return true;
                }
            }
            else if (dropContainer == ConsumptionDrop)
            {
                if (o is clItem Consumption && Consumption.CanUseOnCharacter())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Entry point for applying a dropped object. It exits quietly on a non-item, a null Data,
        /// a blocked group or an item the character cannot consume. Otherwise it applies the item
        /// at once or after a confirmation dialog.
        /// </summary>
        public void TryConsumeItem(object o)
        {
            if (!(o is clItem item))
            {
                return;
            }

            if (Data == null)
            {
                return;
            }

            // An item in Food or EncounterUse is rejected here even if it also belongs to other
            // groups, because any overlap with _canNotConsume counts.
            if (item.ItemType.Groups.Intersect(_canNotConsume).Any())
            {
                return;
            }

            // The character's own rules get the last say before anything is queued.
            if (!Data.CanConsumeItem(item.ItemType))
            {
                return;
            }

            // When confirmation is needed nothing is applied until OK. Cancel only closes the
            // form, and the item stays where it was.
            if (item.NeedConsumeConfirmation())
            {
                var confirmationForm = GM.UIManager.CreateForm<UIConsumptionConfirmationForm>();
                confirmationForm.Show(new ModalDialogData()
                {
                    OnOK = () =>
                    {
                        ConsumeItem(item);
                        confirmationForm.Hide();
                    },
                    OnCancel = () => { confirmationForm.Hide(); }
                });
                // SetItem runs after Show, so the form already has its dialog data when the item
                // is attached.
                confirmationForm.SetItem(item);
            }
            else
            {
                ConsumeItem(item);
            }
        }

        /// <summary>
        /// Chooses one action by testing in order: equipment, clothing, book, then consumables,
        /// food and curatives. The first match wins, so an item in both Equipment and Books is
        /// equipped, not read. An item matching none of these is silently ignored.
        /// </summary>
        private void ConsumeItem(clItem item)
        {
            // CanEquip and CanEquipClothing also accept null, but item is never null here because
            // TryConsumeItem has already dereferenced it.
            if (CanEquip(item))
            {
                SM.GameLogic.AddCommand(new ChangeEquipmentCommand(Data, item));
                // The slot is refreshed from Data right after the command is queued, so it shows
                // whatever Data.Equipment holds at that moment.
                EquipmentSlotView?.SetItem(Data.Equipment);
            }
            else if (CanEquipClothing(item))
            {
                SM.GameLogic.AddCommand(new ChangeClothesCommand(Data, item));
                ClothingSlotView?.SetItem(Data.Dress);
            }
            else if (CanRead(item.ItemType))
            {
                if (item != null)
                {
                    SM.GameLogic.AddCommand(new ConsumeItemCommand(Data, item));
                }
                // The book slot is emptied after reading, so it never keeps a book.
                BookSlotView?.SetItem(null);
            }
            else if (item.ItemType.ConsumeAbilities.IsNullOrEmpty() == false
            || item.ItemType.Groups.Contains(GameData.ItemGroups_Obj.Food))
            {
                // An item counts as consumable if it has any consume abilities or is in the Food
                // group.
                SM.GameLogic.AddCommand(new ConsumeItemCommand(Data, item));
            }
            else if (item.ItemType.Groups.Contains(GameData.ItemGroups_Obj.Curative))
            {
                SM.GameLogic.AddCommand(new ConsumeItemCommand(Data, item));
            }
        }

        /// <summary>
        /// True when the item type belongs to the Books group; used as the filter of the book slot
        /// and the book drop.
        /// </summary>
        private bool CanRead(clItemType item)
        {
            return item.Groups.Contains(GameData.ItemGroups_Obj.Books);
        }

        /// <summary>
        /// Mirrors Init by removing the click handlers it attached.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();

            if (EquipmentSlotView != null)
            {
                EquipmentSlotView.OnClick -= OnEquipmentClick;
            }

            if (ClothingSlotView != null)
            {
                ClothingSlotView.OnClick -= OnClothingClick;
            }
        }

        private void OnEquipmentClick()
        {
            
        }

        /// <summary>
        /// Redraws the whole sheet from Data. Order matters in places. StatsGroup is created before
        /// its views are handed the character, UpdateAllStats runs before SetTraits and SetMood,
        /// and the equipment and clothing slots are set a second time later with OnSetItem
        /// callbacks.
        /// </summary>
        public override void InitData()
        {
            base.InitData();
            // A view without data keeps whatever it showed before; only the base initialisation
            // runs.
            if (Data == null) return;
            HappyMoodScheme?.SetData(Data.HappyMoodScheme);
            SadMoodScheme?.SetData(Data.SadMoodScheme);

            TokenProgressViews = new List<UIConditionTokenProgressView>()
            {
                Damage_Resistance,
                Poison_Resistance,
                Fear_Resistance,
                Fatigue_Resistance,
                Disease_Resistance
            };

            // The consumption slot is only usable during an encounter, the opposite of the expel
            // button in Init.
            ConsumptionSlotView?.SetAvailable(SM.GameLogic?.IsEncounter() == true);

            EquipmentSlotView?.SetData(new UIItemSlot()
            {
                Item = Data.Equipment,
                CanAddDataFilter = CanEquip
            });
            ClothingSlotView?.SetData(new UIItemSlot()
            {
                Item = Data.Dress,
                CanAddDataFilter = CanEquipClothing
            });

            // The dream line is shown only when the character has a dream, using its name tag.
            if (Data.Dream != null)
            {
                DreamText?.SetID(Data.Dream.Name_TagID);
                DreamText?.Show();
            }
            else
            {
                DreamText?.Hide();
            }

            // A nickname, when set, replaces the localized name; the input field still starts from
            // Data.Name but writes into Nickname.
            if (Data.Nickname.IsNullOrEmpty())
            {
                Name?.SetID(Data.Name_TagID);
            }
            else
            {
                Name?.SetValue(Data.Nickname);
            }

            NameInput?.SetValue(Data.Name);
            if (NameInput != null)
            {
                NameInput.OnChange += OnNicknameChange;
            }


            PortraitView?.Set(Data);
            GenderView?.SetData(Data.Gender);
            DrivingForceView?.SetData(Data.DrivingForce);
            SpellClassesGroupView?.SetDataList(Data.SpellSystem.SpellClasses);
            HealthIndicator?.SetData(Data);
            MagicIndicator?.SetData(Data);
            StatsGroup?.SetCharacter(Data);
            StatsGroup?.CreateGroup(Data.StatSystem.Stats);
            // Each stat view needs the character as well as its stat, then a Refresh to redraw
            // with both.
            if (StatsGroup != null)
            {
                foreach (var statView in StatsGroup.ViewsList)
                {
                    statView?.SetData(Data);
                    statView?.Refresh();
                }
            }

            PartyView?.SetData(Data.Party);
            ShowElementsDeck();

            Damage_Resistance_Stat_Type?.SetData(GameData.Stats_Obj.Health);
            Poison_Resistance_Stat_Type?.SetData(GameData.Stats_Obj.PoisonResistance);
            Fear_Resistance_Stat_Type?.SetData(GameData.Stats_Obj.Courage);
            Fatigue_Resistance_Stat_Type?.SetData(GameData.Stats_Obj.Endurance);
            Immune_System_Stat_Type?.SetData(GameData.Stats_Obj.ImmuneSystem);
            Digestive_System_Stat_Type?.SetData(GameData.Stats_Obj.DigestiveSystem);

            DigestiveSystemStatView?.SetCharacter(Data);
            DigestiveSystemStatView?.SetData(Data.StatSystem.GetStat(GameData.Stats_Obj.DigestiveSystem));

            UpdateAllStats();
            SetTraits();
            SetMood();

            // This second SetData gives the slot an OnSetItem callback. When the slot is emptied,
            // the item is unequipped into the party inventory directly, not through a command.
            EquipmentSlotView?.SetData(new UIItemSlot()
            {
                Item = Data.Equipment,
                OnSetItem = slot =>
                {
                    if (slot.Item == null)
                    {
                        Data.UnequipItem(Data.Party.Inventory);
                    }
                }
            });
            // Emptying the clothing slot queues ChangeClothesCommand with a null item, which is
            // how clothes are removed.
            ClothingSlotView?.SetData(new UIItemSlot()
            {
                Item = Data.Dress,
                OnSetItem = slot =>
                {
                    if (slot.Item == null)
                    {
                        SM.GameLogic.AddCommand(new ChangeClothesCommand(Data, slot.Item));
                    }
                }
            });

            // The book slot accepts Books item types and clears itself as soon as one is set, so
            // it acts only as a drop target.
            BookSlotView?.SetData(new UIItemTypeSlot()
            {
                CanAddDataFilter = CanRead,
                OnSetItemType = slot =>
                {
                    if (slot.ItemType != null)
                    {
                        BookSlotView?.SetItem(null);
                    }
                }
            });

            // These depend on data already shown above: injuries come from the trait system and
            // the negative mood from the current mood range.
            CreateActionCosts();
            InjuriesIndicator?.SetCharacter(Data);
            InjuriesIndicator?.SetInjuries(GetInjuries());
            InspirationView?.SetData(Data.Inspiration);
            NegativeTraitView?.SetData(Data.NegativeMood);

            // The negative-mood marker is visible only for mood ranges with a negative index, for
            // example -1 but not 0.
            NegativeTraitIsActive?.SetVisible(Data.CurrentMoodRange.Index < 0, false);
        }

        /// <summary>
        /// Shows the character's extra action cost for four fixed slots, 0 to 3. Each view gets the
        /// same description and shift tags plus a label tag chosen by its position.
        /// </summary>
        private void CreateActionCosts()
        {
            if (ActionCostGroup != null)
            {
                var actionCosts = new List<ActionCost>();
                // The loop bound is fixed at four slots, whatever Data holds, so the group always
                // gets exactly four ActionCost entries.
                for (int slot = 0; slot < 4; slot++)
                {
                    var conditionToken = Data.GetExtraActionCost(slot);
                    actionCosts.Add(new ActionCost(conditionToken));
                }

                ActionCostGroup.CreateGroup(actionCosts);
                for (int i = 0; i < ActionCostGroup.ViewsList.Count; i++)
                {
                    // Views without a UIMultiTextView component are skipped by the
                    // null-conditional calls.
                    var actionCostView = ActionCostGroup.ViewsList[i].GetComponent<UIMultiTextView>();
                    actionCostView?.SetDescriptionTagID(8553022325649978735L);
                    actionCostView?.SetShiftTagID(4436580466260848411L);
                    // An index outside 0 to 3 would keep tag_id at 0; with four costs created
                    // above, every view gets one of the four cases.
                    long tag_id = 0;
                    switch (i)
                    {
                        case 0:
                            tag_id = 5166411616950433969L;
                            break;
                        case 1:
                            tag_id = 2212050278080002227L;
                            break;
                        case 2:
                            tag_id = 2212050291662338229L;
                            break;
                        case 3:
                            tag_id = 2212050317766441143L;
                            break;
                    }

                    actionCostView?.SetTagID(tag_id);
                }
            }
        }

        /// <summary>
        /// Rebuilds every trait-based group from the current trait list. It is called from InitData
        /// and, after a short delay, on every trait add or remove, so it recreates the groups
        /// rather than patching them.
        /// </summary>
        private void SetTraits()
        {
            var movingParty = Data.Party as MovingParty;
            // The hunger state's trait is added to TraitsGroup, and GetTemporaryTraits appends it
            // to the temporary list as well. Before a game exists the character has no party.
            if (movingParty != null)
                TraitsGroup?.AddData(movingParty.HungerSystem.CurrentState.Trait);
            TraitsGroup?.SetCharacter(Data);

            // Conditions are traits listed in GameData.Conditions; each view also gets its
            // remaining duration.
            ConditionsGroup?.CreateGroup(GetConditions());
            ConditionsGroup?.SetCharacter(Data);
            if (ConditionsGroup?.ViewsList != null)
            {
                foreach (var traitView in ConditionsGroup?.ViewsList)
                {
                    var intValueView = traitView.GetComponentInChildren<UIIntValueView>();
                    // Duration is read straight from FindTraitTimer, so this loop expects every
                    // listed condition to have a timer.
                    var duration = Data.TraitSystem.FindTraitTimer(traitView.Data).Duration;
                    intValueView?.SetData(duration);
                    (traitView as UITraitView)?.SetDuration(duration);
                }
            }

            DiseasesGroup?.CreateGroup(GetDiseases());
            DiseasesGroup?.SetCharacter(Data);
            if (DiseasesGroup?.ViewsList != null)
            {
                foreach (var diseaseTraitView in DiseasesGroup?.ViewsList)
                {
                    var intValueView = diseaseTraitView.GetComponentInChildren<UIIntValueView>();
                    // Diseases and injuries may lack a timer, and then their duration label is
                    // left unchanged.
                    var duration = Data.TraitSystem.FindTraitTimer(diseaseTraitView.Data);
                    if(duration != null)
                        intValueView?.SetData(duration.Duration);
                }
            }

            InjuriesGroup?.CreateGroup(GetInjuries());
            InjuriesGroup?.SetCharacter(Data);
            if (InjuriesGroup?.ViewsList != null)
            {
                foreach (var injuryView in InjuriesGroup?.ViewsList)
                {
                    var intValueView = injuryView.GetComponentInChildren<UIIntValueView>();
                    var duration = Data.TraitSystem.FindTraitTimer(injuryView.Data);
                    if(duration != null)
                        intValueView?.SetData(duration.Duration);
                }
            }

            // Permanent and temporary lists come from GetPermanentTraits and GetTemporaryTraits,
            // including the hunger trait from GetTemporaryTraits.
            PermanentTraitsGroup?.CreateGroup(GetPermanentTraits());
            PermanentTraitsGroup?.SetCharacter(Data);

            TemporaryTraitsGroup?.CreateGroup(GetTemporaryTraits());
            TemporaryTraitsGroup?.SetCharacter(Data);

            FaceChangeGroup?.CreateGroup(Data.Face.FaceChanges);

            EquipmentGroup?.CreateGroup(GetEquipment());

            // The modifier panels get the character and the subset of traits in the Concentration
            // or ConsumeFood trait groups.
            ConcentrationModifiers?.SetData(new CharacterTraitsData()
            {
                Character = Data,
                Traits = GetConcentrationTraits()
            });

            FoodConsumtionModifiers?.SetData(new CharacterTraitsData()
            {
                Character = Data,
                Traits = GetFoodConsumptionTraits()
            });

            // The daily food total comes from the character, not from summing the modifier traits
            // shown above it.
            FoodConsumtionValue?.SetData(Data.GetDailyConsumption());

            InjuriesIndicator?.SetInjuries(GetInjuries());
        }

        /// <summary>
        /// Filters the character's traits by group membership; the list is a new copy, so changing
        /// it does not touch the trait system.
        /// </summary>
        public List<Trait> GetConcentrationTraits()
        {
            return Data.TraitSystem.Traits.Where(trait => trait.Groups.Contains(GameData.TraitGroups_Obj.Concentration)).ToList();
        }

        public List<Trait> GetFoodConsumptionTraits()
        {
            return Data.TraitSystem.Traits.Where(
                trait => trait.Groups.Contains(GameData.TraitGroups_Obj.ConsumeFood)).ToList();
        }

        /// <summary>
        /// Wraps the single equipment item in a list for EquipmentGroup, which is empty when
        /// nothing is equipped.
        /// </summary>
        public List<clItem> GetEquipment()
        {
            var items = new List<clItem>();
            if (Data.Equipment != null)
            {
                items.Add(Data.Equipment);
            }

            return items;
        }

        /// <summary>
        /// Pushes the Mood stat value and the current mood range into the sliders and mood views;
        /// does nothing without Data.
        /// </summary>
        private void SetMood()
        {
            if (Data != null)
            {
                MoodSlider?.SetValue(Data.GetStatValue(GameData.Stats_Obj.Mood));
                // The state slider uses the mood range index, which may be negative, while
                // MoodSlider uses the raw Mood stat.
                MoodStateSlider?.SetValue(Data.CurrentMoodRange.Index);
                // MoodViews is used without a null check on the list itself; null entries are
                // skipped.
                MoodViews.ForEach(view => view?.SetData(Data));
                CurrentMoodView?.SetData(Data.CurrentMoodRange);
                CurrentMoodView?.SetCharacter(Data);
            }
        }

        /// <summary>
        /// Returns the traits IsPermanent accepts, ordered by their index in
        /// GameData.PersonalTraits from highest to lowest.
        /// </summary>
        public List<Trait> GetPermanentTraits()
        {
            var permanentTraits = Data?.TraitSystem?.Traits.FindAll(IsPermanent);
            // The comparer subtracts t1's index from t2's, giving a descending sort. With indices
            // 0, 3 and 5 the order is 5, 3, 0, and traits not in PersonalTraits (index -1) sort
            // last.
            permanentTraits.Sort((t1, t2) => GameData.PersonalTraits.IndexOf(t2) - GameData.PersonalTraits.IndexOf(t1));
            return permanentTraits;
        }

        private bool IsPermanent(Trait trait)
        {
            return true;
        }

        /// <summary>
        /// A trait is temporary if it has a timer or is a MoodTrait. The current hunger state's
        /// trait is appended when the party is a MovingParty with a hunger state.
        /// </summary>
        public List<Trait> GetTemporaryTraits()
        {
            var movingParty = (Data.Party as MovingParty);
            var traitFromStarvation = movingParty?.HungerSystem?.CurrentState?.Trait;
            var temporaryTraits = Data?.TraitSystem?.Traits.FindAll(IsTemporary);
            // The hunger trait is appended without a duplicate check.
            if (traitFromStarvation != null)
            {
                temporaryTraits.Add(traitFromStarvation);
            }
            return temporaryTraits;
        }
        
        /// <summary>
        /// A timer means the trait expires; mood traits count as temporary even without one.
        /// </summary>
        private bool IsTemporary(Trait trait)
        {
            return Data.TraitSystem.FindTraitTimer(trait) != null || trait is MoodTrait;
        }

        /// <summary>
        /// Conditions, diseases and injuries are picked by membership in the matching GameData
        /// lists, not by trait group.
        /// </summary>
        public List<Trait> GetConditions()
        {
            return Data?.TraitSystem?.Traits.FindAll(trait => GameData.Conditions.Contains(trait));
        }

        public List<DiseaseTrait> GetDiseases()
        {
            // Cast throws if a trait listed in GameData.DiseaseTraits is not a DiseaseTrait.
            return Data?.TraitSystem?.Traits.FindAll(trait => GameData.DiseaseTraits.Contains(trait)).Cast<DiseaseTrait>().ToList();
        }

        private List<Trait> GetPersonalTraits()
        {
            return Data?.TraitSystem?.Traits.FindAll(trait => trait.Groups.Contains(GameData.TraitGroups_Obj.PersonalTrait));
        }

        public List<Trait> GetInjuries()
        {
            return Data?.TraitSystem?.Traits.FindAll(trait => GameData.Injuries.Contains(trait));
        }

        /// <summary>
        /// Lists each element used in any spell card's costs once, with a count beside it. Cards
        /// costing [Fire, Water] and [Fire] give Fire with 2 and Water with 1.
        /// </summary>
        public void ShowElementsDeck()
        {
            if (ElementsGroup != null)
            {
                // Distinct keeps the first-seen order of elements across the cards.
                var list = Data.SpellSystem.SpellCards.SelectMany(card => card.ElementCosts)
                    .Select(cost => cost.Element).Distinct().ToList();
                ElementsGroup.CreateGroup(list);
                ElementsGroup.ViewsList.ForEach(view =>
                {
                    view.GetComponentInChildren<UIIntValueView>()?.SetData(GetElementCount(view.Data));
                });
            }
        }

        /// <summary>
        /// Null is accepted so that emptying the slot passes the same filter as dropping a clothing
        /// item.
        /// </summary>
        public bool CanEquipClothing(clItem item)
        {
            return item == null || item.ItemType.Groups.Contains(GameData.ItemGroups_Obj.Clothing);
        }

        /// <summary>
        /// Same rule as CanEquipClothing but for the Equipment group, with null again meaning an
        /// empty slot.
        /// </summary>
        public bool CanEquip(clItem item)
        {
            return item == null || item.ItemType.Groups.Contains(GameData.ItemGroups_Obj.Equipment);
        }

        /// <summary>
        /// Counts cost entries naming the element, one per entry, across all spell cards.
        /// </summary>
        private int GetElementCount(Element element)
        {
            return Data.SpellSystem.SpellCards.SelectMany(card => card.ElementCosts).Select(cost => cost.Element)
                .Count(e => e == element);
        }

        /// <summary>
        /// Every handler added here has a matching removal in DataEventsUnsubscribe, which the base
        /// class is expected to call before Data changes.
        /// </summary>
        internal override void DataEventsSubscribe()
        {
            base.DataEventsSubscribe();

            Data.TraitSystem.Traits.OnAddItem += OnTraitsChange;
            Data.TraitSystem.Traits.OnRemoveItem += OnTraitsChange;
            Data.TokenSystem.OnTokenPowerAdded += OnTokenPowerAdded;
            Data.TokenSystem.OnTokenPowerRemoved += OnTokenPowerRemoved;
            Data.StatSystem.OnStatChanged += OnStatChanged;
            Data.SpellSystem.SpellClasses.OnAddItem += OnSpellClassAdded;
            Data.SpellSystem.SpellClasses.OnRemoveItem += OnSpellClassRemoved;

            // Game-level events are hooked only when a game exists. Removing a handler that was
            // never added is a no-op for C# events, so the matching removal is harmless either
            // way.
            if (SM.Game != null)
            {
                SM.Game.Dead.OnAddItem += OnDeath;
                SM.Game.Dead.OnAddItem += OnAlive;
            }
        }


        private void OnSpellClassAdded(SpellClass spellclass)
        {
            ShowElementsDeck();
        }

        private void OnSpellClassRemoved(SpellClass spellclass)
        {
            ShowElementsDeck();
        }

        /// <summary>
        /// A Mood change refreshes only the mood widgets and returns; any other stat change redraws
        /// all resistance bars.
        /// </summary>
        private void OnStatChanged(Character character, StatType stat, int before, int current)
        {
            if (stat == GameData.Stats_Obj.Mood)
            {
                SetMood();
                return;
            }
            UpdateAllStats();
        }

        private void OnTokenPowerRemoved(ConditionToken token, int value)
        {
            UpdateAllStats();
        }

        private void OnTokenPowerAdded(ConditionToken token, int value)
        {
            UpdateAllStats();
        }

        /// <summary>
        /// Refreshes the six resistance bars. Each bar gets the character, its limiting stat, a
        /// maximum taken from that stat, and the character's current token of the matching type.
        /// </summary>
        public void UpdateAllStats()
        {
            var healthStat = Data.StatSystem.GetStat(GameData.Stats_Obj.Health);
            var healthValue = Data.StatSystem.GetStatValue(GameData.Stats_Obj.Health);
            var poisonStat = Data.StatSystem.GetStat(GameData.Stats_Obj.PoisonResistance);
            var poisonValue = Data.StatSystem.GetStatValue(GameData.Stats_Obj.PoisonResistance);
            var courageStat = Data.StatSystem.GetStat(GameData.Stats_Obj.Courage);
            var courageValue = Data.StatSystem.GetStatValue(GameData.Stats_Obj.Courage);
            var enduranceStat = Data.StatSystem.GetStat(GameData.Stats_Obj.Endurance);
            var enduranceValue = Data.StatSystem.GetStatValue(GameData.Stats_Obj.Endurance);
            var immuneSystemStat = Data.StatSystem.GetStat(GameData.Stats_Obj.ImmuneSystem);
            var immuneSystemValue = Data.StatSystem.GetStatValue(GameData.Stats_Obj.ImmuneSystem);
            var digestiveSystemStat = Data.StatSystem.GetStat(GameData.Stats_Obj.DigestiveSystem);
            var digestiveSystemValue = Data.StatSystem.GetStatValue(GameData.Stats_Obj.DigestiveSystem);

            // In detailed mode the maximum is the stat's Value instead of GetStatValue.
            if (ShowDetailedStats)
            {
                healthValue = healthStat.Value;
                poisonValue = poisonStat.Value;
                courageValue = courageStat.Value;
                enduranceValue = enduranceStat.Value;
                immuneSystemValue = immuneSystemStat.Value;
                digestiveSystemValue = digestiveSystemStat.Value;
            }

            Damage_Resistance?.StatView?.SetCharacter(Data);
            Poison_Resistance?.StatView?.SetCharacter(Data);
            Fear_Resistance?.StatView?.SetCharacter(Data);
            Fatigue_Resistance?.StatView?.SetCharacter(Data);
            Disease_Resistance?.StatView?.SetCharacter(Data);
            DigestiveSystem?.StatView?.SetCharacter(Data);
            
            Damage_Resistance?.SetStat(healthStat);
            Poison_Resistance?.SetStat(poisonStat);
            Fear_Resistance?.SetStat(courageStat);
            Fatigue_Resistance?.SetStat(enduranceStat);
            Disease_Resistance?.SetStat(immuneSystemStat);
            DigestiveSystem?.SetStat(digestiveSystemStat);            
            
            // The maximum is set before SetData, so the token's power is shown against the new
            // limit.
            Damage_Resistance?.SetMaxPower(healthValue);
            Poison_Resistance?.SetMaxPower(poisonValue);
            Fear_Resistance?.SetMaxPower(courageValue);
            Fatigue_Resistance?.SetMaxPower(enduranceValue);
            Disease_Resistance?.SetMaxPower(immuneSystemValue);
            DigestiveSystem?.SetMaxPower(digestiveSystemValue);

            Damage_Resistance?.SetData(Data.TokenSystem.FindToken(GameData.ConditionTokens_Obj.Damage), true);
            Poison_Resistance?.SetData(Data.TokenSystem.FindToken(GameData.ConditionTokens_Obj.Poison), true);
            Fear_Resistance?.SetData(Data.TokenSystem.FindToken(GameData.ConditionTokens_Obj.Fear), true);
            Fatigue_Resistance?.SetData(Data.TokenSystem.FindToken(GameData.ConditionTokens_Obj.Fatigue), true);
            Disease_Resistance?.SetData(Data.TokenSystem.FindToken(GameData.ConditionTokens_Obj.Infection), true);
            DigestiveSystem?.SetData(Data.TokenSystem.FindToken(GameData.ConditionTokens_Obj.Toxicity), true);

            DetailedStats();
        }

        /// <summary>
        /// Adds modifier and potential details to each bar, but only in detailed mode.
        /// </summary>
        private void DetailedStats()
        {
            if (!ShowDetailedStats)
            {
                return;
            }

            Damage_Resistance?.ShowModifiers();
            Damage_Resistance?.ShowPotential();

            Poison_Resistance?.ShowModifiers();
            Poison_Resistance?.ShowPotential();

            Fear_Resistance?.ShowModifiers();
            Fear_Resistance?.ShowPotential();

            Fatigue_Resistance?.ShowModifiers();
            Fatigue_Resistance?.ShowPotential();

            Disease_Resistance?.ShowModifiers();
            Disease_Resistance?.ShowPotential();

            DigestiveSystem?.ShowModifiers();
            DigestiveSystem?.ShowPotential();
        }

        private void OnAlive(Character item)
        {
            if (item != Data)
            {
                return;
            }

            PortraitView?.CreatePortrait();
        }

        /// <summary>
        /// Rebuilds the portrait only when the character added to the dead list is the one shown;
        /// other deaths are ignored.
        /// </summary>
        private void OnDeath(Character item)
        {
            if (item != Data)
            {
                return;
            }

            PortraitView?.CreatePortrait();
        }

        /// <summary>
        /// Must remove exactly the handlers added in DataEventsSubscribe, on the same Data, or the
        /// old character keeps calling into this view.
        /// </summary>
        internal override void DataEventsUnsubscribe()
        {
            base.DataEventsUnsubscribe();

            Data.TraitSystem.Traits.OnAddItem -= OnTraitsChange;
            Data.TraitSystem.Traits.OnRemoveItem -= OnTraitsChange;
            Data.TokenSystem.OnTokenPowerAdded -= OnTokenPowerAdded;
            Data.TokenSystem.OnTokenPowerRemoved -= OnTokenPowerRemoved;
            Data.StatSystem.OnStatChanged -= OnStatChanged;
            Data.SpellSystem.SpellClasses.OnAddItem -= OnSpellClassAdded;
            Data.SpellSystem.SpellClasses.OnRemoveItem -= OnSpellClassRemoved;

            if (SM.Game != null)
            {
                SM.Game.Dead.OnAddItem -= OnDeath;
                SM.Game.Dead.OnAddItem -= OnAlive;
            }
        }

        /// <summary>
        /// Handles both trait adds and removes the same way.
        /// </summary>
        private void OnTraitsChange(Trait item)
        {
            // Each event schedules its own rebuild 0.1 seconds later through DOTween, so several
            // changes in a row cause several full SetTraits runs.
            DOVirtual.DelayedCall(0.1f, SetTraits);
        }

        /// <summary>
        /// Typing in the name input writes the nickname straight to the character, not through a
        /// command.
        /// </summary>
        private void OnNicknameChange(string value)
        {
            Data.Nickname = value;
        }

        /// <summary>
        /// Opens the character profile form on right-click unless CanShowProfile is false; the base
        /// handling runs first.
        /// </summary>
        public override void RightClick()
        {
            base.RightClick();
            if (CanShowProfile)
            {
                GM.UIManager.CreateForm<UICharacterProfileForm>()?.Show(Data);
            }
        }

        /// <summary>
        /// Opens the spellbook form for this character; unlike RightClick, it does not check
        /// CanShowProfile.
        /// </summary>
        public void ShowSpellbook()
        {
            GM.UIManager.CreateForm<UISpellbookForm>().Show(Data);
        }
    }
}
