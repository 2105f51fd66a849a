/*
 * Drives the card-battle screen. It binds the mage, enemy, card, spell-scheme and draft-slot views
 * to the battle state, and turns player clicks, hovers, drags and double-clicks into commands
 * queued on SM.GameLogic. It redraws those views when GameLogic reports an executed command or
 * CardBattleState reports a phase. Selection is held in three observables (card, mage, spell
 * scheme) plus the _cardLock flag: hovering can set or clear the selected card only while the lock
 * is off, and a click sets the lock. Prepared enemy attacks sit in the _upcomingAttacks reactive
 * collection, whose add, remove and reset events fill the per-view target groups and refresh the
 * target headers. Awake wires the handlers, Init must supply a CardBattleState before input
 * arrives, and OnDestroy detaches the manager and logic event handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.DeExtensions;
using DG.Tweening;
using LogicEngine;
using static LogicEngine.GameData;
using VALSAFEN;
using static VALSAFEN.GM;
using VALSAFEN.UI;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Cards
{
    /// <summary>
    /// Scene component that owns every battle view and translates between them and the logic layer.
    /// Most lookups map a logic object back to its view by a linear Find over Mages or Enemies,
    /// comparing the view's Data.
    /// </summary>
    public class BattleController : MonoBehaviour
    {
        /// <summary>
        /// Singleton assigned in Awake. GetEnemyView reads Enemies through it rather than through
        /// this, so the last instance to wake is the one consulted.
        /// </summary>
        public static BattleController instance;
        /// <summary>
        /// Static battle state assigned in Init. Many handlers dereference it without a null check,
        /// so Init has to run before the player can click.
        /// </summary>
        public static CardBattleState CardBattleState;

        /// <summary>
        /// Shown while the draft form is open (OnStartDraftClick) and hidden again by
        /// OnCancelDraft.
        /// </summary>
        public GameObject Draft_Blocker;
        /// <summary>
        /// Shown once a mage leaves the battle, so its free slot can be drafted into.
        /// </summary>
        public GameObject Draft_Canvas;

        /// <summary>
        /// Mage views by position. The same index addresses MageSlots in OnRetreatMage and is the
        /// slot number passed to SpawnMageCommand, so both lists must line up one to one.
        /// </summary>
        public List<UIMageView> Mages = new List<UIMageView>();
        public List<UIMageSlot> MageSlots = new List<UIMageSlot>();
        /// <summary>
        /// Fixed pool of enemy views. SpawnEntity fills the first one with null Data. Position i
        /// also selects header child i in the mage target groups, and SetEnemiesLayout places the
        /// first three.
        /// </summary>
        public List<UIEncounterEntityView> Enemies = new List<UIEncounterEntityView>();
        /// <summary>
        /// Filled by SpawnEntity with Dictionary.Add, which throws if the same entity is added
        /// twice before Unload clears the map.
        /// </summary>
        public Dictionary<EncounterEntity, UIEncounterEntityView> AllEnemyViews = new Dictionary<EncounterEntity, UIEncounterEntityView>();
        /// <summary>
        /// Remains views. SetEnemiesLayout copies the positions of the first three enemies onto
        /// them, so at least three of each must be assigned.
        /// </summary>
        public List<UIDeathTypeView> Remains = new List<UIDeathTypeView>();
        public UIEncounterEntitiesView EnemyEntitiesView;


        /// <summary>
        /// Holds only effects that are not EnviromentalCondition. Conditions go to
        /// EnviromentalConditionGroup, while _Visuals receives both kinds.
        /// </summary>
        public UIEnviromentalEffectGroup EnviromentalEffectGroup;
        /// <summary>
        /// Visual counterpart holding every effect and condition. OnModifierTrigger looks up the FX
        /// here.
        /// </summary>
        public UIEnviromentalEffectGroup EnviromentalEffectGroup_Visuals;
        public UIEncounterEffectGroup EncounterEffectGroup;
        public UIEnviromentalConditionGroup EnviromentalConditionGroup;

        public UIBiomeTypeView BiomeView;
        public UIBiomeTypeView BiomeBackgroundView;
        public UILocationEntityTypeView LocationEntityTypeView;
        public UIInventoryView InventoryView;

        public UIButton LootButton;

        public UIButton EndRoundButton;
        public UIButton LogButton;
        public UIRetreatController RetreatController;
        public UIButton RetreatButton => RetreatController.Button;
        public UIButton DeckInfoButton;
        public UIButton AlchemyButton;

        public Vector3 CardSplineOffset = new Vector3(0, 0, 0);

        /// <summary>
        /// The spellbook form is moved to this anchor's anchoredPosition each time ShowSpellbook
        /// opens it.
        /// </summary>
        public RectTransform SpellTypeSelectFrom_Anchor;

        /// <summary>
        /// Currently selected card view. Each change runs OnSelectedCardChange, which moves the
        /// visual selection and recomputes which spell slots can take the card.
        /// </summary>
        private Observable<UIPlayableCardView> _selectedCardView = new Observable<UIPlayableCardView>();
        private Observable<UIMageView> _selectedMageView = new Observable<UIMageView>();
        /// <summary>
        /// Spell scheme picked for casting. While it is non-null, hovering an enemy or mage
        /// previews targets and clicking one casts.
        /// </summary>
        private Observable<UISpellSchemeView> _selectedSpellSchemeView = new Observable<UISpellSchemeView>();
        /// <summary>
        /// Last clicked mage or enemy. It becomes the Target of the PlaySpellData built in
        /// OnMageClick or OnEnemyClick.
        /// </summary>
        private Observable<BaseEntity> _selectedTarget = new Observable<BaseEntity>();

        /// <summary>
        /// Data shortcuts. Each one is null when its observable holds null.
        /// </summary>
        PlayableCard _selectedCard => _selectedCardView.Value?.Data;
        Mage _selectedMage => _selectedMageView.Value?.Data;
        SpellScheme _selectedSpellScheme => _selectedSpellSchemeView.Value?.Data;

        /// <summary>
        /// Half-grey tint that FocusOnEnemy applies to every enemy except the focused one.
        /// </summary>
        private readonly Color _fadedColor = new Color(0.5f, 0.5f, 0.5f, 1);

        /// <summary>
        /// Flag driven by DeckInfoShow, DeckInfoHide and DeckInfoToggle. OnDeckInfoClick keeps its
        /// own _deckInfoVisible, so the two flags move independently.
        /// </summary>
        bool             DeckInfoVisible;
        /// <summary>
        /// Raised by OnCardClick and OnCardSlotClick before any selection change.
        /// </summary>
        public static Action OnElementSelect;
        /// <summary>
        /// Raised when a complete spell scheme becomes the selected one in OnSpellSchemeClick.
        /// </summary>
        public static Action OnSpellCastClick;
        /// <summary>
        /// Raised by ShowAvailableCardSlots with true when at least one slot of any mage accepts
        /// the hovered or selected card.
        /// </summary>
        public static Action<bool> OnElementHover;

        private void Awake()
        {
            instance = this;
            Cursor.visible = true;

            // Routes the collection's add, remove and reset events to the handlers below. Init
            // calls Clear on this collection, which fires the reset handler and destroys every
            // target group.
            _upcomingAttacks.ObserveAdd().Subscribe(OnAddUpcomingAttack);
            _upcomingAttacks.ObserveRemove().Subscribe(OnRemoveUpcomingAttack);
            _upcomingAttacks.ObserveReset().Subscribe(OnResetUpcomingAttack);

            // Each subscription in this block has a matching removal in OnDestroy.
            GM.DragNDropManager.OnDropComplete += OnDropComplete;
            UIManager.OnFormHide            += OnFormHide;

            Cards.CardBattleState.OnPhaseExecute         += OnPhaseExecute;
            EnvironmentPhase.OnModifierTrigger += OnModifierTrigger;
            LogicEngine.GameLogic.OnCommandExecute       += OnCommandExecute;

            // Enemy views start hidden and stay hidden until SpawnEntity gives them data.
            Enemies.ForEach(view =>
            {
                view.OnPointerEnterAction += OnEnemyPointerEnterAction;
                view.OnPointerExitAction  += OnEnemyPointerExitAction;
                // The lambda captures the view, so OnEnemyClick receives the view that was
                // clicked.
                view.OnClick              += () => OnEnemyClick(view);
                view.Hide();
            });

            // Mage views start empty and hidden. SpawnMage shows them when a SpawnMageCommand
            // executes.
            Mages.ForEach(view =>
            {
                view.OnClick += () => OnMageClick(view);
                view.PointerTriggerArea.OnPointerEnterAsObservable().Subscribe(data => OnMagePointerEnterAction(view));
                view.PointerTriggerArea.OnPointerExitAsObservable().Subscribe(data  => OnMagePointerExitAction(view));

                view.SpellSchemeView.OnClick += () => OnSpellSchemeClick(view);
                view.SpellSchemeView.OnPointerEnterCardSlotView += slotView => OnPointerEnterCardSlotView(view, slotView);
                view.SpellSchemeView.OnPointerExitCardSlotView  += slotView => OnPointerExitCardSlotView(view, slotView);

                view.SpellSchemeView.SetData(null);

                view.Spellbook_Button.onClick.AddListener(() => OnSpellbookClick(view));
                // These handlers read view.Data when clicked, not when wired, so they follow
                // whichever mage the view holds at that moment.
                view.DrawNewHand_Button.onClick.AddListener(() => DrawNewHandClick(view.Data));
                view.Retreat_Button.Button.onClick.AddListener(() => RetreatMage(view.Data));
                view.UseItem_Button.Button.onClick.AddListener(() => UseItemMage(view.Data));
                view.SpecialPower_Button.Button.onClick.AddListener(() => UseSpecialPowerMage(view.Data));
                view.DiscardSpell_Button.Button.onClick.AddListener(() => DiscardSpell(view.Data));
                view.SpellSchoolsView.OnClickItem = spellclass => OnSpellschoolClick(view, spellclass);

                view.Hide();
            });

            // Card views of every mage, whether in hand or on a scheme slot, share the same hover
            // and click handlers.
            Mages.SelectMany(view => view.Cards).ForEach(view => {
                view.OnPointerEnterAction += OnCardPointerEnterAction;
                view.OnPointerExitAction  += OnCardPointerExitAction;
                view.OnClick              += () => OnCardClick(view);
                view.SetData(null);
                view.Hide();
            });

            foreach (UIMageView view in Mages)
            {
                // A click on any slot of a mage's scheme goes to OnCardSlotClick, which decides
                // between placing the selected card and selecting the card in the slot.
                view.SpellSchemeView.SpellType.CardSlotGroup.OnClickItem += OnCardSlotClick;
                view.SpellSchemeView.OnPointerEnterAction                += OnSpellSchemeEnterAction;
                view.SpellSchemeView.OnPointerExitAction                 += OnSpellSchemeExitAction;
            }

            // Draft slots start empty and hidden. OnRetreatMage reveals the one at a leaving
            // mage's index.
            foreach (UIMageSlot mageSlot in MageSlots)
            {
                mageSlot.SetCharacter(null);
                mageSlot.Hide();
                mageSlot.DraftButton.onClick.AddListener( () => OnStartDraftClick(mageSlot) );
            }

            Draft_Canvas.Hide();
            Draft_Blocker.Hide();

            // These buttons are optional in the scene, hence the null-conditional wiring.
            RetreatButton?.onClick.AddListener(OnRetreatClick);

            EndRoundButton?.onClick.AddListener(OnEndRoundClick);

            LootButton?.onClick.AddListener(OnLootClick);

            LogButton?.onClick.AddListener(OnLogClick);


            DeckInfoButton?.onClick.AddListener(OnDeckInfoClick);

            AlchemyButton?.onClick.AddListener(OnAlchemyClick);

            _selectedCardView.OnChanged    += OnSelectedCardChange;
            _selectedMageView.OnChanged    += OnSelectedMageChange;
            // Both input events are handled by OnPointerClick, which reacts only to the right
            // mouse button.
            InputManager.OnMouseClick      += OnPointerClick;
            InputManager.OnPointerClick    += OnPointerClick;

            DoubleClickSetup();
        }

        /// <summary>
        /// Opens a confirmation for the mage's inspiration. On OK it activates the inspiration and
        /// re-evaluates every mage's special power button. Nothing happens outside the player's
        /// turn or when CanActivateInspiration is false.
        /// </summary>
        private void UseSpecialPowerMage(Mage mage)
        {
            if (!UserCanInteract()) return;
            if (mage.CanActivateInspiration())
            {
                UIInspirationConfirmationForm confirmationForm = UIManager.CreateForm<UIInspirationConfirmationForm>();
                confirmationForm.Show(new ModalDialogData
                {
                    OnOK = () =>
                    {
                        mage.ActivateInspiration();
                        CheckMageSpecialPower();
                        confirmationForm.Hide();
                    },
                    OnCancel = () => confirmationForm.Hide()
                });
                // Fills the form with the character's inspiration after Show has displayed it.
                confirmationForm.SetInspiration(mage.Character.Inspiration);
            }
        }

        /// <summary>
        /// Lets a mage use an item from the party inventory. The list holds items in the Curative
        /// group, and AddAvailableByFilter marks those this mage can actually consume. Picking one
        /// opens a confirmation that queues a ConsumeItemCommand and then refreshes the item button
        /// of every mage.
        /// </summary>
        private void UseItemMage(Mage mage)
        {
            if (!UserCanInteract()) return;
            if (!mage.CanConsumeItem()) return;
            UIPersonalInventoryItemSelectForm form = UIManager.CreateForm<UIPersonalInventoryItemSelectForm>();
            form?.Show(
                CardBattleState.MageParty.Inventory.Items.FindAll(item => item.ItemType.Groups.Contains(GameData.ItemGroups_Obj.Curative)),
                items =>
                {
                    // Uses only the first picked item. The callback expects a non-empty list,
                    // since items[0] is read without a check.
                    clItem item = items[0];
                    if (mage.CanConsumeItem(item.ItemType))
                    {
                        UIConsumptionConfirmationForm confirmationForm = UIManager.CreateForm<UIConsumptionConfirmationForm>();
                        confirmationForm.Show(new ModalDialogData
                        {
                            OnOK = () =>
                            {
                                SM.GameLogic.AddCommand(new ConsumeItemCommand(mage.Character, item));
                                CheckMageItemUse();
                                confirmationForm.Hide();
                            },
                            OnCancel = () => confirmationForm.Hide()
                        });
                        confirmationForm.SetItem(item);
                    }
                });
            // Runs after Show, so the filter applies to the item views the form has just built.
            form?.InventoryItemsGroup
               .AddAvailableByFilter(item => mage.CanConsumeItem(item.ItemType));
        }

        /// <summary>
        /// Enables or disables each occupied mage view's special power button from
        /// CanActivateInspiration. Empty views are skipped.
        /// </summary>
        private void CheckMageSpecialPower()
        {
            Mages.ForEach(view =>
            {
                if (view.Data == null)
                    return;
                view.SpecialPower_Button.SetAvailable(view.Data.CanActivateInspiration());
            });
        }

        /// <summary>
        /// Same pass for the item button, using CanConsumeItem with no argument.
        /// </summary>
        private void CheckMageItemUse()
        {
            Mages.ForEach(view =>
            {
                if (view.Data == null)
                    return;
                view.UseItem_Button.SetAvailable(view.Data.CanConsumeItem());
            });
        }

        /// <summary>
        /// Detects a double click on one card view. OnCardClick pushes every click into
        /// cardClicked. Throttle closes each Buffer window 300 ms after the last non-null click,
        /// and the Where keeps windows of two or more clicks that are all on the same view. For
        /// example, clicking card A twice 200 ms apart yields [A, A] and fires; clicking A then B
        /// yields [A, B] and is dropped. SkipLatestValueOnSubscribe keeps the property's initial
        /// value out of the buffers.
        /// </summary>
        private void DoubleClickSetup()
        {   
            cardClicked
                .SkipLatestValueOnSubscribe()
                .Buffer(cardClicked.Where(l => l != null).Throttle(TimeSpan.FromMilliseconds(300)))
                .Where(xs => xs.Count >= 2 && xs.Distinct().Count() == 1)
                .Subscribe(xs =>
                {
                    OnItemDoubleClick(xs[0]);
                });
        }

        /// <summary>
        /// Auto-places a double-clicked card. Among the schemes of all mages it keeps those where
        /// CanAddCard accepts the card type, and it acts only when exactly one scheme matches. With
        /// two schemes that both accept the card, nothing happens. In the single-match case it
        /// selects the card and runs the normal scheme-click path, which plays the card onto that
        /// scheme.
        /// </summary>
        private void OnItemDoubleClick(UIPlayableCardView cardView)
        {   
            if (cardView == null) return;
            List<SpellScheme> castableOnSpellSchemes = Mages.Select(view => view?.Data?.SpellScheme?.Value).Where(scheme => scheme != null).ToList();
            if (castableOnSpellSchemes.Count == 0)
            {
                return;
            }
            List<SpellScheme> availableOnSpellSchemes = castableOnSpellSchemes.FindAll(scheme => scheme.CanAddCard(cardView.Data?.CardType));
            if (availableOnSpellSchemes.Count != 1)
            {
                return;
            }
            SpellScheme spellScheme = availableOnSpellSchemes[0];
            // Must be set before OnSpellSchemeClick, which branches on _selectedCard being
            // non-null.
            _selectedCardView.Value = cardView;
            OnSpellSchemeClick(GetMageViewBySpellScheme(spellScheme));
        }

        /// <summary>
        /// Reset handler, fired by Clear in Init. It destroys the upcoming group of every mage and
        /// the regular target groups of all mages and enemies.
        /// </summary>
        void OnResetUpcomingAttack(Unit obj)
        {
            Mages.ForEach(view =>
            {
                view.SpellTargetDataGroupUpcoming?.DestroyGroup();
            });
            
            Mages.ForEach(view =>
            {
                view.SpellTargetDataGroup?.DestroyGroup();
            });

            Enemies.ForEach(view =>
            {
                view.SpellTargetDataGroup?.DestroyGroup();
            });
        }

        /// <summary>
        /// Removal handler. It removes from every group each entry whose Owner equals the removed
        /// attack's owner, not just the entry built from this one attack. It then refreshes the
        /// headers.
        /// </summary>
        void OnRemoveUpcomingAttack(CollectionRemoveEvent<PlaySpellData> o)
        {
            PlaySpellData playSpellData = o.Value;

            Mages.ForEach(view =>
            {
                if (view.SpellTargetDataGroupUpcoming != null)
                    view.SpellTargetDataGroupUpcoming.DataList.FindAll(data => data.Owner == playSpellData.Owner)
                     .ForEach(data => view.SpellTargetDataGroupUpcoming.RemoveData(data));

                if (view.SpellTargetDataGroup != null)
                    view.SpellTargetDataGroup.DataList.FindAll(data => data.Owner == playSpellData.Owner)
                     .ForEach(data => view.SpellTargetDataGroup.RemoveData(data));
            });
            
            Enemies.ForEach(view =>
            {
                if (view.SpellTargetDataGroup != null)
                    view.SpellTargetDataGroup.DataList.FindAll(data => data.Owner == playSpellData.Owner)
                     .ForEach(data => view.SpellTargetDataGroup.RemoveData(data));
            });
            
            UpdateSpellTargetHeaders();
        }

        /// <summary>
        /// Adds a single entry for the attack's primary Target. The per-target breakdown comes
        /// later through ShowChooseTarget.
        /// </summary>
        void OnAddUpcomingAttack(CollectionAddEvent<PlaySpellData> o)
        {
            AddUpcomingAttackTarget(o.Value, o.Value.Target);
        }

        int AttackingSpellEnemyNo(PlaySpellData playSpellData)
        {
            return Enemies.FindIndex(enemyView => enemyView.Data == playSpellData.Owner);
        }

        /// <summary>
        /// Chooses the group by target kind. A mage target goes into that mage's upcoming group. An
        /// enemy target goes into the enemy's group only when the caster is not one of the
        /// displayed mages. Any other target gets no entry, although the headers are still
        /// refreshed.
        /// </summary>
        void AddUpcomingAttackTarget(PlaySpellData playSpellData, BaseEntity target)
        {
            UIMageView mageTarget = Mages.Find(view => view.Data == target);
            UIEncounterEntityView encounterTarget = Enemies.Find(view => view.Data == target);

            UISpellTargetDataGroup targetGroup = null;
            if (mageTarget != null)
            {
                targetGroup = mageTarget.SpellTargetDataGroupUpcoming;
            } else if (encounterTarget != null && !Mages.Any(view => view.Data == playSpellData.Owner))
            {
                targetGroup = encounterTarget.SpellTargetDataGroup;
            }
            targetGroup?.AddData(
                new SpellTargetData
                {
                    Owner  = playSpellData.Owner,
                    Target = target,
                }
            );
            
            UpdateSpellTargetHeaders();
        }
        
        /// <summary>
        /// For each entry of the spell whose target is a displayed mage, builds a per-target spell
        /// limited to that target's part. It flashes the mage's highlight for one second and adds
        /// the entry to the mage's SpellTargetDataGroup unless an identical entry is already there.
        /// </summary>
        public void AddUpcomingAttackTargetComponents(PlaySpellData playSpellData)
        {
            foreach (var targetData in playSpellData.SpellTargetDatas)
            {
                UIMageView                        mageTarget     = Mages.Find(view => view.Data == targetData.Target);

                if (mageTarget != null)
                {
                    UISpellTargetHighlight            highlight = mageTarget.SpellTargetHighlight;
                    UISpellTargetDataGroup            dataGroup = mageTarget.SpellTargetDataGroup;
                    IHasTokenSystem                   target    = mageTarget.Data;
                    if(target!=null)
                    {
                        // Find returns the first entry whose Target is this mage, and the new
                        // spell is stored on that entry.
                        var spellTargetData = playSpellData.SpellTargetDatas.Find(data => data.Target == target);
                        var tempSpellType = playSpellData.Spell;
                        // A new SpellType built from the played spell, with its ID set explicitly.
                        // The switch below trims this per-target instance.
                        spellTargetData.Spell = new SpellType(tempSpellType){ID = tempSpellType.ID};

                        // Each TargetType keeps one ability list: "main" keeps Abilities, "splash"
                        // keeps SplashAbilities, "self" keeps SelfAbilities. Any other value
                        // leaves all three lists.
                        switch (spellTargetData.TargetType)
                        {
                            case "main":
                                spellTargetData.Spell.SelfAbilities.Clear();
                                spellTargetData.Spell.SplashAbilities.Clear();
                                break;
                            case "splash":
                                spellTargetData.Spell.Abilities.Clear();
                                spellTargetData.Spell.SelfAbilities.Clear();
                                break;
                            case "self":
                                spellTargetData.Spell.Abilities.Clear();
                                spellTargetData.Spell.SplashAbilities.Clear();
                                break;
                        }

                        highlight?.Show();
                        // DOTween's delayed call hides the highlight one second later, independent
                        // of this loop.
                        DOVirtual.DelayedCall(1f, () => { highlight?.Hide(); });
                        if (dataGroup != null)
                        {
                            // IsIdenticalTo guards against adding the same target entry twice when
                            // this runs again for the same spell.
                            if (!dataGroup.DataList.Any(d => d.IsIdenticalTo(spellTargetData)))
                            {
                                dataGroup?.AddData(spellTargetData);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// After a spell command executes, drops its caster's target entries. Only casters that are
        /// in Enemies are handled. The caster's entries leave each mage's SpellTargetDataGroup, and
        /// the caster's attacks leave _upcomingAttacks. Each of those removals also fires
        /// OnRemoveUpcomingAttack.
        /// </summary>
        void CleanSpellTargets(PlaySpellCommand playAttackCommand)
        {
            if (Enemies.FindIndex(enemyView => enemyView.Data == playAttackCommand.Owner) == -1) return;

            foreach (UIMageView view in Mages)
            {
                UISpellTargetDataGroup targetGroup = view.SpellTargetDataGroup;
                if (targetGroup == null) continue;
                // ToList takes a snapshot, so removing from DataList inside ForEach does not
                // modify the sequence being enumerated.
                targetGroup.DataList
                    .Where(data => data.Owner == playAttackCommand.Owner)
                    .ToList()
                    .ForEach(data => targetGroup.DataList.Remove(data));
            }
            
            // Same snapshot pattern. Each Remove on the reactive collection raises a remove event.
            _upcomingAttacks
                .Where(attack => attack.Owner == playAttackCommand.Owner)
                .ToList()
                .ForEach(attack => _upcomingAttacks.Remove(attack));
            
            UpdateSpellTargetHeaders();
        }
        
        /// <summary>
        /// Toggles the "_Highlighted" suffix on header child enemyNo of every mage's target group,
        /// where enemyNo is the caster's index in Enemies. For example, state "Active" becomes
        /// "Active_Highlighted" when turned on, and "Active_Highlighted" is cut back to "Active"
        /// when turned off. Casters not in Enemies are ignored.
        /// </summary>
        public void HighlightSpellTargets(BaseEntity caster, bool hightlightStatus)
        {
            int enemyNo = Enemies.FindIndex(e => e.Data == caster);
            if (enemyNo < 0) return;

            // Refreshes the base states first, so the suffix is added to or removed from a current
            // state.
            UpdateSpellTargetHeaders();
            
            foreach (UIMageView view in Mages)
            {
                UISpellTargetDataGroup targetGroup = view.SpellTargetDataGroup;
                if (targetGroup == null || targetGroup.HeadersRoot == null) continue;
                // Skips groups that have fewer header children than the enemy's index.
                if (enemyNo >= targetGroup.HeadersRoot.childCount) continue;
                if (targetGroup.HeadersRoot.GetChild(enemyNo).TryGetComponent(out UIVisualStateController state))
                {
                    string stateKey = state.CurrentState.EndsWith(HIGHLIGHTED)
                        ? state.CurrentState.Substring(0, state.CurrentState.Length - HIGHLIGHTED.Length)
                        : state.CurrentState;
                    state.SetState(hightlightStatus ? stateKey + HIGHLIGHTED : stateKey);
                }
            }
        }

        /// <summary>
        /// Sets header i of each grouping mage target group from Enemies[i]. The state is "None"
        /// when that enemy has no entries in the group. It is "Incoming" when its attack is at most
        /// one step from full preparation and the enemy has not been processed this round.
        /// Otherwise it is "Active". Example: MaxPreparationTime 3 and current 2 give 3 - 2 = 1 ≤
        /// 1, so "Incoming" until ShowEnemyProgressAttack adds the enemy to processedAttackers. The
        /// header count must not exceed Enemies.Count, since Enemies[i] is indexed directly.
        /// </summary>
        void UpdateSpellTargetHeaders()
        {
            foreach (UIMageView view in Mages)
            {
                UISpellTargetDataGroup targetGroup = view.SpellTargetDataGroup;
                if (targetGroup == null) continue;
                if (targetGroup.HeadersRoot == null) continue;
                if (!targetGroup.UseGrouping) continue;

                int   size   = targetGroup.HeadersRoot.childCount;
                for (int i = 0; i < size; i++)
                {
                    string target = null;

                    if (Enemies[i] == null)
                    {
                        target = "None";
                    } else
                    {
                        EncounterEntity enemy      = Enemies[i].Data;
                        // Null-safe chain. An empty view or an enemy without a current attack
                        // gives false here. CurrentPreparationTime is nullable, so a null value
                        // also counts as not imminent.
                        bool            prepTimer  = enemy?.Attack?.Value?.CurrentPreparationTime != null && (enemy.Attack.Value.MaxPreparationTime - enemy.Attack.Value.CurrentPreparationTime.Value <= 1);
                        int             targetSize = targetGroup.DataList.Where(d => d.Owner == enemy).Count();

                        if (targetSize == 0 )
                        {
                            target = "None";
                        } else
                        {
                            if (prepTimer && !processedAttackers.Contains(enemy))
                            {
                                target = "Incoming";
                            } else
                            {
                                target = "Active";
                            }
                        }
                    }

                      if (target != null && targetGroup.HeadersRoot.GetChild(i).TryGetComponent(out UIVisualStateController controller)
                        ) controller.SetState(target);
                }
            }
        }

        #region Entity/Entities selection

        /// <summary>
        /// Handles a card dropped onto a container whose data is a SpellScheme, and only during an
        /// encounter. It selects the card and the mage holding it in hand, then reuses the scheme
        /// click path.
        /// </summary>
        void OnDropComplete(object o, UIDropContainer dropContainer)
        {
            if (!SM.GameLogic.IsEncounter()) return;
            PlayableCard card  = o as PlayableCard;
            SpellScheme  scheme = dropContainer.Data?.GetData() as SpellScheme;
            if (card != null && scheme != null)
            {
                _selectedCardView.Value = GetCardView(card);
                // OnTargetClick uses the selected mage as the card play's Owner. A card not in any
                // hand, such as one already on a scheme, leaves this null.
                _selectedMageView.Value = GetMageViewByCardInHand(card);
                OnSpellSchemeClick(GetMageViewBySpellScheme(scheme));
            }
        }

        UIMageView GetMageViewByCardInHand(PlayableCard card)
        {
            // == true collapses the null-conditional chain, so views without data or hand simply
            // don't match.
            return Mages.Find(view => view?.Data?.Hand?.Contains(card) == true);
        }

        UIPlayableCardView GetCardView(PlayableCard card)
        {
            return Mages.SelectMany(mageView => mageView.Cards).ToList().Find(view => view.Data == card);
        }

        UIMageView GetMageViewBySpellScheme(SpellScheme spellScheme)
        {
            return Mages.Find(view => view.Data?.SpellScheme?.Value == spellScheme);
        }
        #endregion

        #region Commands

        /// <summary>
        /// Closing the spellbook form clears the open-book indicators and restores the portraits
        /// that ShowSpellbook dimmed.
        /// </summary>
        void OnFormHide(UIForm form)
        {
            var spellbookActionForm = form as UISpellbookEncounterForm;
            if (spellbookActionForm != null)
            {
                HideMageSpellbookIndicators();
            }
        }
        
        /// <summary>
        /// Hides every mage's spellbook indicator, then marks every portrait available again. It
        /// undoes the marking done in ShowSpellbook and in its OnCharacterChange callback.
        /// </summary>
        void HideMageSpellbookIndicators()
        {
            Mages.ForEach(view =>
            {
                GameObject indicator = view.SpellBookOpenIdicator;
                if (indicator == null) return;
                indicator.SetVisible(false);
            });
            Mages.ForEach(view =>
            {
                view.CharacterView.PortraitView.SetAvailable(true);
            });
        }

        /// <summary>
        /// Maps each executed logic command to a view update. The first switch handles a mage
        /// retreat through OnRetreatMage, which frees the card views and opens the draft slot. The
        /// second switch matches the same command again and calls MageRetreat, which hides and
        /// empties the mage view. The order matters: if MageRetreat ran first, OnRetreatMage could
        /// no longer find the view by its data.
        /// </summary>
        void OnCommandExecute(ICommand command)
        {
            switch (command)
            {
                case RetreatFromEncounterCommand retreatCommand:
                    {
                        if (retreatCommand.Owner is Mage mage) // Mage retreat
                        {
                            OnRetreatMage(mage);
                        }
                    }
                    break;
            }
            switch (command)
            {
                case AddCardToHandCommand addCardToHandCommand:
                    AddCardToHand(addCardToHandCommand);
                    break;

                case DiscardCardCommand discardCardCommand:
                    DiscardCard(discardCardCommand);
                    break;

                case SpawnMageCommand spawnMageCommand:
                    SpawnMage(spawnMageCommand.Mage, spawnMageCommand.Slot);
                    break;
                
                case SpawnEnemyCommand spawnEnemyCommand:
                    // Reserve spawns get no view until spawned for real.
                    if (spawnEnemyCommand.Reserve) break;
                    SpawnEntity(spawnEnemyCommand.EncounterEntity);
                    break;

                case SpawnLocationCommand spawnLocationCommand:
                    SpawnLocationEntity(spawnLocationCommand.EntityType);
                    break;

                // A played card leaves the hand view exactly like a discarded one.
                case PlayCardCommand playCardCommand:
                    DiscardCard(playCardCommand);
                    break;

                case ProgressAttackCommand progressAttackCommand:
                    ShowEnemyProgressAttack(progressAttackCommand);
                    break;

                case PrepareAttackCommand prepareAttackCommand:
                    ShowEnemyPrepareAttack(prepareAttackCommand);
                    break;
                case RetargetCommand retargetCommand:
                    ShowRetarget(retargetCommand);
                    break;
                case GetAttackReadyCommand getCommand:
                    ShowEnemyGetAttackReady(getCommand);
                    break;

                case ChooseTargetCommand chooseTargetCommand:
                    ShowChooseTarget(chooseTargetCommand);
                    break;
                
                case ChooseEffectTargetCommand chooseEffectTargetCommand:
                    ShowChooseTarget(chooseEffectTargetCommand);
                    break;

                // The attack animation needs an encounter entity. CleanSpellTargets runs for every
                // spell and returns early itself unless the caster is in Enemies.
                case PlaySpellCommand playSpellCommand:
                    if (playSpellCommand.PlaySpellData.EncounterEntity != null)
                        ShowEnemyAttack(playSpellCommand);
                    CleanSpellTargets(playSpellCommand);
                    break;

                // A dead mage goes through the same slot-opening path as a retreating one. Enemy
                // views are hidden one second later.
                case EncounterDeathCommand encounterDeathCommand:
                    if (encounterDeathCommand.Owner is Mage deadMage)
                    {
                        MageDeath(deadMage);
                    } else
                    {
                        EnemyEntityDeath(encounterDeathCommand.Owner);
                    }

                    break;
                case RetreatFromEncounterCommand retreatFromEncounterCommand:
                    if (retreatFromEncounterCommand.Owner is Mage retreatingMage)
                    {
                        MageRetreat(retreatingMage);
                    } else
                    {
                        EnemyEntityRetreat(retreatFromEncounterCommand.Owner);
                    }

                    break;

                case AddTokenCommand addTokenCommand:
                    break;
                case SpawnEnviromentalEffectCommand spawnEnviromentalEffect:
                    SpawnEnviromentEffect(spawnEnviromentalEffect);
                    break;
                case RemoveEnviromentalEffectCommand removeEnviromentalEffect:
                    RemoveEnviromentEffect(removeEnviromentalEffect);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Shows the location view and passes it the spawned location type.
        /// </summary>
        private void SpawnLocationEntity(LocationEntityType locationEntityType)
        {
            LocationEntityTypeView?.Show();
            LocationEntityTypeView?.SetData(locationEntityType);
        }

        #region User intefrace methods

        /// <summary>
        /// Frees a leaving mage's UI. Its hand card views are hidden and emptied and its scheme is
        /// cleared. The draft slot at the same index is revealed, with its button enabled only
        /// while CanDraft finds an unused party member. IndexOf runs before the null check but is
        /// only used after it.
        /// </summary>
        void OnRetreatMage(Mage mage)
        {
            UIMageView mageView  = Mages.Find(view => view.Data == mage);
            int        slot      = Mages.IndexOf(mageView);
            if (mageView == null)
                return;

            mageView.Cards.ForEach(view =>
            {
                view.Hide();
                view.SetData(null);
            });
            mageView.SpellSchemeView.SetData(null);
            // Relies on MageSlots being indexed like Mages.
            UIMageSlot uiMageSlot = MageSlots[slot];
            uiMageSlot.Show();
            uiMageSlot.SetCharacter(null);
            uiMageSlot.DraftButton.SetAvailable(CanDraft());
            uiMageSlot.Instructions.Hide();
            Draft_Canvas.Show();
        }

        /// <summary>
        /// Starts a draft into one slot. All slots are deselected, this one is selected with its
        /// instructions shown, and the blocker covers the screen. While the draft form is open,
        /// every draft button is disabled. Hiding the form for any reason runs OnCancelDraft
        /// through OnHide.
        /// </summary>
        private void OnStartDraftClick(UIMageSlot mageSlot)
        {
            if (!UserCanInteract()) return;
            MageSlots.ForEach(slot =>
            {
                slot.Deselect();
            });
            mageSlot?.SetCharacter(null);
            mageSlot?.DraftButton?.Hide();
            mageSlot?.Select();
            mageSlot?.Instructions.Show();
            Draft_Blocker.Show();
            
            UICharacterDraftForm form = UIManager.CreateForm<UICharacterDraftForm>();
            form.OnHide += OnCancelDraft;
            form.Show(CardBattleState, mageSlot);
            
            MageSlots.ForEach(slot =>
            {
                slot.DraftButton.SetAvailable(false);
            });
        }

        /// <summary>
        /// Cleanup after the draft form hides, whether cancelled or confirmed. It clears every
        /// slot's character and re-enables their buttons from CanDraft.
        /// </summary>
        void OnCancelDraft()
        {
            Draft_Blocker.Hide();
            MageSlots.ForEach(slot =>
            {
                slot.SetCharacter(null);
                slot.DraftButton.SetAvailable(CanDraft());
                slot.Instructions.Hide();
            });
        }

        /// <summary>
        /// Queues the spawn with the slot's index, which SpawnMage later uses to pick the view in
        /// Mages. Hiding the draft form afterwards triggers OnCancelDraft.
        /// </summary>
        public void OnConfirmDraft(UIMageSlot mageSlot)
        {
            int slot = MageSlots.IndexOf(mageSlot);
            SM.GameLogic.AddCommand( new SpawnMageCommand(mageSlot.Character, slot) );
            mageSlot.Hide();
            mageSlot.SetCharacter(null);
            UIManager.GetForm<UICharacterDraftForm>()?.Hide();
        }

        /// <summary>
        /// Retreats a single mage after confirmation. After a half-second delay, it first queues
        /// discarding the mage's spell, then the retreat itself, in that order. The retreat flag is
        /// checked when the button is clicked, not again when OK is pressed.
        /// </summary>
        void RetreatMage(Mage mage)
        {
            if (!UserCanInteract()) return;
            if (!CardBattleState.CanRetreat.Value)return;

            UIModalDialogForm confirmForm = UIManager.CreateForm<UIModalDialogForm>();
            confirmForm?.Show(new ModalDialogData()
            {
                TitleTagID = 2755674277080476525L,
                DescriptionTagID = 1530518171448062293L,
                OnCancel = () => confirmForm?.Hide(),
                OnOK = () => {
                    DOVirtual.DelayedCall(0.5f, () =>
                    {
                        SM.GameLogic.AddCommand(new DiscardSpellCommand(mage, false));
                        SM.GameLogic.AddCommand(new RetreatEntityCommand(mage, false));
                    });
                }
            });
        }


        /// <summary>
        /// True when at least one party member is a Character that is neither among ChosenMages nor
        /// already the character of a mage in PlayerMages. An empty party gives false.
        /// </summary>
        bool CanDraft()
        {
            foreach (IPartyMember member in CardBattleState.MageParty.Members)
            {
                if (member is Character character && 
                    !CardBattleState.ChosenMages.Contains(character) && 
                    CardBattleState.PlayerMages.Find(mage => mage.Character == character) == null)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        private void OnSpellSchemeExitAction(UISpellSchemeView spellSchemeView)
        {
            spellSchemeView.ShowSelection(false);
        }

        private void OnSpellSchemeEnterAction(UISpellSchemeView spellSchemeView)
        {
        }

        /// <summary>
        /// When an environmental effect modifier triggers, plays the EnviromentEffectFX found under
        /// that effect's visual view. Other sources are ignored.
        /// </summary>
        private void OnModifierTrigger(object source)
        {
            if (source is EnviromentalEffect effect)
            {
                EnviromentalEffectGroup_Visuals?.GetView(effect)?.GetComponentInChildren<EnviromentEffectFX>()?.SetActive();
            }
        }

        /// <summary>
        /// Empties every enemy, mage and remains view and the entity map. It does not hide the
        /// views.
        /// </summary>
        public void Unload()
        {
            AllEnemyViews.Clear();
            Enemies.ForEach(view => view.SetData(null));
            Mages.ForEach(view => view.SetData(null));
            Remains.ForEach(view => view.SetData(null));
        }

        #region Button functions
        void OnLootClick()
        {
            UILootForm lootForm = UIManager.CreateForm<UILootForm>();
            lootForm.Show(CardBattleState.Inventory.Items);
        }
        void OnLogClick()
        {
            UIEncounterLogForm encounterLogForm = UIManager.CreateForm<UIEncounterLogForm>();
            encounterLogForm.Show();
        }
        /// <summary>
        /// Detaches the handlers added in Awake to the input, form, drag-and-drop, phase and
        /// command events, and closes any open spellbook form.
        /// </summary>
        void OnDestroy()
        {
            UIManager.OnFormHide -= OnFormHide;
            GM.DragNDropManager.OnDropComplete -= OnDropComplete;
            InputManager.OnMouseClick       -= OnPointerClick;
            InputManager.OnPointerClick     -= OnPointerClick;

            Cards.CardBattleState.OnPhaseExecute         -= OnPhaseExecute;
            EnvironmentPhase.OnModifierTrigger -= OnModifierTrigger;
            LogicEngine.GameLogic.OnCommandExecute       -= OnCommandExecute;
            UIManager.GetForm<UISpellbookEncounterForm>()?.Hide();
        }

        void OnDisable()
        {
            UIManager.GetForm<UISpellbookEncounterForm>()?.Hide();
        }

        /// <summary>
        /// Offers the party's items that have use abilities. The chosen item goes through
        /// TryUseAlchemy.
        /// </summary>
        void OnAlchemyClick()
        {
            if (!UserCanInteract()) return;
            if (!CardBattleState.CanUseAlchemy.Value) return;
            UIInventoryItemSelectForm form = UIManager.CreateForm<UIInventoryItemSelectForm>();
            form?.Show(
                CardBattleState.MageParty.Inventory.Items.FindAll(item => !item.ItemType.UseAbilities.IsNullOrEmpty()),
                TryUseAlchemy);
        }

        /// <summary>
        /// The alchemy flag is checked again when the selection comes back. An empty or null
        /// selection does nothing. On OK the first item is queued with AddItemToEncounterCommand.
        /// </summary>
        void TryUseAlchemy(List<clItem> items)
        {
            if (!CardBattleState.CanUseAlchemy.Value) return;
            if (items.IsNullOrEmpty()) return;
            UIConsumptionConfirmationForm confirmationForm = UIManager.CreateForm<UIConsumptionConfirmationForm>();
            var item = items[0];
            confirmationForm.Show(new ModalDialogData
            {
                OnOK = () =>
                {
                    SM.GameLogic.AddCommand(new AddItemToEncounterCommand(item));
                    CheckMageItemUse();
                    confirmationForm.Hide();
                },
                OnCancel = () => confirmationForm.Hide()
            });
            confirmationForm.SetItem(item);
        }

        /// <summary>
        /// Queues a new hand for a living mage. A confirmation is asked first when the action has
        /// an extra cost that the remaining endurance cannot exceed. Example: endurance 5, fatigue
        /// 3 and extra cost 2 give 5 - 3 = 2 ≤ 2, so the confirmation appears; with fatigue 2 it is
        /// 3 &gt; 2 and the command is queued directly.
        /// </summary>
        void DrawNewHandClick(Mage mage)
        {
            if (!UserCanInteract()) return;
            if (mage.IsDead.Value) return;

            ConditionToken extraCost  = mage.GetExtraActionCost();
            int            endurance  = mage.GetStatValue(Stats_Obj.Endurance);
            int            fatigueVal = mage.TokenSystem.FindToken(ConditionTokens_Obj.Fatigue)?.Power ?? 0;
            if (extraCost != null && extraCost.Power > 0 && endurance - fatigueVal <= extraCost.Power)
            {
                UIChaosBurnConfirmationForm confirmationForm = UIManager.CreateForm<UIChaosBurnConfirmationForm>();
                confirmationForm.Show(new ModalDialogData
                {
                    OnOK = () =>
                    {
                        SM.GameLogic.AddCommand(new DrawNewHandCommand(mage));
                        confirmationForm.Hide();
                    },
                    OnCancel = () => confirmationForm.Hide()
                });
            } else
            {
                SM.GameLogic.AddCommand(new DrawNewHandCommand(mage));
            }
        }

        /// <summary>
        /// Handles a click on a scheme slot. An empty slot behaves like clicking the scheme itself,
        /// so a selected card is placed there. An occupied slot selects its card when the mage can
        /// still prepare an attack or the card is already on a spell.
        /// </summary>
        void OnCardSlotClick(UICardSlot cardSlot)
        {
            OnElementSelect?.Invoke();
            // The predicate returns the found slot view, which UnityEngine.Object converts to true
            // when non-null. First throws when no mage's scheme holds this slot.
            UIMageView mageView = Mages.First(view => view.SpellSchemeView.SpellType?.CardSlotGroup.ViewsList.Find(slotView => slotView.Data == cardSlot));
            if (cardSlot.Item == null)
            {
               OnSpellSchemeClick(mageView);
               return;
            }
            // The slot views are known to be UICardSlotView here, so the cast exposes the card
            // view inside the slot.
            UICardSlotView slotView = (UICardSlotView)Mages
                                                     .SelectMany(view => view.SpellSchemeView.SpellType.CardSlotGroup
                                                                             .ViewsList).First(view => view.Data == cardSlot);
            if (slotView != null && slotView.PlayableCard.Data != null)
            {
                if (mageView.Data.CanPrepareAttack() || CardIsOnSpell(cardSlot.Item)) OnCardClick(slotView.PlayableCard);
            }
        }

        /// <summary>
        /// Hovering off a slot clears the hover selection unless a click has locked it.
        /// </summary>
        void OnPointerExitCardSlotView(UIMageView mageView, UICardSlotView slotView)
        {
            if (_cardLock) return;
            _selectedCardView.Value = null;
        }

        /// <summary>
        /// Hovering a slot previews its card as selected, but only while unlocked and only for a
        /// mage that can still prepare an attack.
        /// </summary>
        void OnPointerEnterCardSlotView(UIMageView mageView, UICardSlotView slotView)
        {
            if (_cardLock) return;
            if (mageView.Data == null) return;
            if (mageView.Data.CanPrepareAttack())
            {
                _selectedCardView.Value = slotView.PlayableCard;
            }
        }

        void OnEndRoundClick()
        {
            EndRound();
        }

        void OnRetreatClick()
        {
            if (CardBattleState.CanRetreat.Value)
            {
                Retreat();
            }
        }

        void OnSpellbookClick(UIMageView view)
        {
            if (!UserCanInteract()) return;
            Mage mage = view.Data;
            ShowSpellbook(mage);
        }

        void OnSpellschoolClick(UIMageView view, SpellClass spellclass)
        {
            if (!UserCanInteract()) return;
            Mage mage = view.Data;
            ShowSpellbook(mage, spellclass.Token);
        }
        #endregion

        /// <summary>
        /// Opens the spellbook for a mage, optionally filtered to one spell class token. When the
        /// form already reports this character and filter, the call closes it instead, making the
        /// button a toggle. Otherwise the chosen spell goes through OnSpellSelected. Switching
        /// character inside the form rebinds the callback to the new mage. The open-book indicator
        /// is moved and every other mage's portrait is dimmed.
        /// </summary>
        public void ShowSpellbook(Mage mage, ConditionTokenType tokenType = null)
        {
            if (!mage.CanUseSpellbook()) return;
            // Clears any scheme picked for casting, so hovering and clicking stop targeting while
            // the book is open.
            _selectedSpellSchemeView.Value = null;
            UISpellbookEncounterForm selectSpellForm = UIManager.CreateForm<UISpellbookEncounterForm>();
            if(selectSpellForm.Character == mage.Character && selectSpellForm.FilterByToken == tokenType)
            {
                selectSpellForm.Hide();
                HideMageSpellbookIndicators();
                return;
            }
            selectSpellForm.Show(mage.Character, result => OnSpellSelected(mage, result));
            selectSpellForm.OnCharacterChange = character =>
            {
                Mage newMage = CardBattleState.GetMage(character);
                selectSpellForm.OnItemSelect = result => OnSpellSelected(newMage, result);
                HideMageSpellbookIndicators();
                UIMageView newCurrMageView = Mages.Find(view => view.Data == newMage);
                GameObject newCurrSpellbookIndicator = newCurrMageView?.SpellBookOpenIdicator;
                newCurrSpellbookIndicator?.SetVisible(true);
                Mages.FindAll(view => view.Data != newMage).ForEach(view =>
                {
                    view.CharacterView.PortraitView.SetAvailable(false);
                });
            };
            selectSpellForm.SetPos(SpellTypeSelectFrom_Anchor.anchoredPosition);
            selectSpellForm.Blocker?.Hide();
            if (tokenType != null)
            {
                selectSpellForm.ShowCategory(tokenType);
            }
            HideMageSpellbookIndicators();
            UIMageView currMageView = Mages.Find(view => view.Data == mage);
            GameObject currSpellbookIndicator = currMageView?.SpellBookOpenIdicator;
            currSpellbookIndicator?.SetVisible(true);
            Mages.FindAll(view => view.Data != mage).ForEach(view =>
            {
                view.CharacterView.PortraitView.SetAvailable(false);
            });
        }
        
        /// <summary>
        /// Set when a click selects a card. While set, hover enter and exit on cards and slots
        /// leave the selection alone. Setting the selected card to null clears it, as do playing a
        /// card and casting a spell.
        /// </summary>
        private bool _cardLock;
        private bool _deckInfoVisible;

        /// <summary>
        /// Scheme click, with two meanings. If a card is selected and already on this scheme, the
        /// card is deselected. If it is not on the scheme, it is played onto it. Without a selected
        /// card, the click toggles casting selection, which is possible only when the mage
        /// CanAttack. A complete scheme that is not already selected becomes selected; otherwise
        /// the selection is cleared and a deselect sound plays. Because the first branch clears
        /// _selectedCard, that case falls through to the casting toggle.
        /// </summary>
        void OnSpellSchemeClick(UIMageView view)
        {
            if (view == null) return;
            if (view.Data.IsDead.Value) return;
            UISpellSchemeView spellSchemeView = view.SpellSchemeView;
            SpellScheme       spellScheme     = spellSchemeView.Data;
            if (spellScheme == null) return;
            if (_selectedCard != null && spellScheme != null && spellScheme.Cards.Contains(_selectedCard))
            {
                _selectedCardView.Value = null;
            }
            if (_selectedCard != null && spellScheme != null)
            {
                if (!spellScheme.Cards.Contains(_selectedCard))
                {
                    OnTargetClick(spellScheme);
                }
            } else
            {
                if (!view.Data.CanAttack()) return;
                _selectedSpellSchemeView.Value?.SetSelected(false);
                // Clicking the already selected scheme, or an incomplete one, ends up in the else
                // branch and deselects.
                if (spellScheme.IsComplete.Value && _selectedSpellSchemeView.Value != spellSchemeView)
                {
                    OnSpellCastClick?.Invoke();
                    _selectedSpellSchemeView.Value = spellSchemeView;
                    spellSchemeView.SetSelected(true);
                } else
                {
                    _selectedSpellSchemeView.Value = null;
                    GM.AudioManager.PlaySFX("Mechanic_DeSelectSpell");
                }
            }
        }
        
        /// <summary>
        /// An empty or null result is sent as a null spell. Otherwise only the first spell is used.
        /// </summary>
        void OnSpellSelected(Mage mage, List<SpellType> spells)
        {
            if (spells.IsNullOrEmpty())
            {
                SM.GameLogic.AddCommand(new SelectSpellCommand(mage, null));
            } else
            {
                SM.GameLogic.AddCommand(new SelectSpellCommand(mage, spells[0]));
            }
        }

        /// <summary>
        /// Undoes everything the enter handler may have shown: target selection, header highlight,
        /// and both spell views of this enemy.
        /// </summary>
        void OnEnemyPointerExitAction(UIEncounterEntityView view)
        {
            HideTargets();
            HighlightSpellTargets(view.Data, false);
            view.AttackView?.SpellTypeView?.Hide();
            view.PossibleIncomingAttackSpellTypeView?.Hide();
        }

        void OnMagePointerExitAction(UIMageView view)
        {
            HideTargets();
        }
        
        void ShowEnemyIntent(UIEncounterEntityView view)
        {
            view?.ShowIntentLines();
        }

        /// <summary>
        /// While a scheme is picked, hovering an enemy asks TargetManager which entities this cast
        /// would hit. It marks them and shows the picked spell on the enemy. Without a pick, it
        /// highlights the headers for this enemy's targets and shows its own attack.
        /// </summary>
        void OnEnemyPointerEnterAction(UIEncounterEntityView view)
        {
            if (_selectedSpellScheme != null)
            {
                List<BaseEntity> allowedTargets = TargetManager.GetTargets(
                    new PlaySpellData
                    {
                        Owner  = _selectedSpellScheme.Owner,
                        Target = view.Data,
                        Spell  = _selectedSpellScheme.SpellType,
                    }
                );
                
                HideTargets();
                ShowTargets(allowedTargets);
                view.PossibleIncomingAttackSpellTypeView?.SetData(_selectedSpellScheme.SpellType);
                view.PossibleIncomingAttackSpellTypeView?.Show();

                GM.AudioManager.PlaySFX("Encounter_Target_Hover");
            } else
            {
                HighlightSpellTargets(view.Data, true);
                view.AttackView?.SpellTypeView?.Show();
            }
        }

        /// <summary>
        /// Mage version of the target preview, used for spells aimed at allies. It does nothing
        /// when no scheme is picked.
        /// </summary>
        void OnMagePointerEnterAction(UIMageView view)
        {
            if (_selectedSpellScheme != null)
            {
                List<BaseEntity> allowedTargets = TargetManager.GetTargets(
                    new PlaySpellData
                    {
                        Owner  = _selectedSpellScheme.Owner,
                        Target = view.Data,
                        Spell  = _selectedSpellScheme.SpellType,
                    }
                );

                HideTargets();
                ShowTargets(allowedTargets);
                
                GM.AudioManager.PlaySFX("Encounter_Target_Hover");
            }
        }

        /// <summary>
        /// Suffix appended to a header's visual state in HighlightSpellTargets.
        /// </summary>
        private string HIGHLIGHTED = "_Highlighted";

        #region Spell plays logic

        void HideTargets()
        {
            Enemies.ForEach(view => view.ShowSelection(false));
            Mages.ForEach(view => view.ShowSelection(false));
        }

        /// <summary>
        /// Marks every view whose data is among the targets. The same entity may mark both an enemy
        /// and a mage view when both lists hold it.
        /// </summary>
        void ShowTargets(List<BaseEntity> targets)
        {
            foreach (BaseEntity target in targets)
            {
                Enemies.FindAll(view => view.Data == target).ForEach(view => view.ShowSelection(true));
                Mages.FindAll(view => view.Data == target).ForEach(view => view.ShowSelection(true));
            }
        }

        /// <summary>
        /// A right click clears all three selections. Through OnSelectedCardChange, this also
        /// releases _cardLock.
        /// </summary>
        void OnPointerClick(KeyCode keyCode)
        {
            if (keyCode == KeyCode.Mouse1)
            {
                _selectedCardView.Value    = null;
                _selectedSpellSchemeView.Value = null;
                _selectedMageView.Value = null;
            }
        }

        void OnSelectedMageChange(Observable<UIMageView> obj, UIMageView oldVal, UIMageView newVal)
        {
        }

        /// <summary>
        /// Releases the lock when the selection empties, moves the select and focus visuals from
        /// the old view to the new one, and recomputes the slot indicators.
        /// </summary>
        void OnSelectedCardChange(Observable<UIPlayableCardView> obj, UIPlayableCardView oldVal, UIPlayableCardView newVal)
        {
            if (newVal == null)
            {
                _cardLock = false;
            }

            oldVal?.Deselect();
            oldVal?.VisualSelector?.UnFocus();
            newVal?.Select();
            newVal?.VisualSelector?.Focus();

            ShowAvailableCardSlots(newVal);
        }

        /// <summary>
        /// For a card, shows on each slot of every mage whether CanSetItem accepts it, and reports
        /// through OnElementHover whether any slot does. For null, it resets every slot to its
        /// plain icon and hides the blockers. Every mage view is expected to have a scheme view
        /// with a spell type.
        /// </summary>
        void ShowAvailableCardSlots(UIPlayableCardView playableCardView)
        {
            bool canAttack = false;
            foreach (UIMageView mageView in Mages)
            {
                foreach (UICardSlotView slotView in mageView.SpellSchemeView.SpellType.CardSlotGroup.ViewsList)
                {
                    bool value = slotView.CanSetItem(playableCardView?.Data);
                    if (value) canAttack = true;
                    if (playableCardView == null)
                    {
                        slotView?.CanAddElementIndicator.SetVisible(false);
                        slotView?.ElementIcon.SetVisible(true);
                        slotView?.CanNotAddElementIndicator?.SetVisible(false);
                        
                    } else
                    {
                        slotView?.CanAddElementIndicator.SetVisible(value);
                        slotView?.ElementIcon.SetVisible(value || playableCardView == null);
                        slotView?.CanNotAddElementIndicator?.SetVisible(!value);
                    }
                    if (playableCardView == null)
                    {
                        slotView?.Blocker?.SetVisible(false);
                    }
                }
            }
            if (playableCardView != null)
                OnElementHover?.Invoke(canAttack);
        }

        void OnCardPointerExitAction(UIPlayableCardView cardView)
        {
            if (_cardLock) return;
            _selectedCardView.Value = null;
        }

        /// <summary>
        /// Hover preview for hand cards. It applies only while unlocked, for cards found in a
        /// living mage's hand, and when that mage can still prepare an attack.
        /// </summary>
        void OnCardPointerEnterAction(UIPlayableCardView cardView)
        {
            if (_cardLock || cardView == null) return;
            UIMageView mageView = Mages.Find(view => view.Data?.Hand.Contains(cardView.Data) == true);
            if (mageView == null || mageView.Data == null) return;
            if (mageView.Data.IsDead.Value) return;
            if (mageView.Data.CanPrepareAttack())
            {
                _selectedCardView.Value = cardView;
            }
        }
        
        /// <summary>
        /// Conditions leave the condition group and other effects leave the effect group. Both
        /// kinds leave the visuals group.
        /// </summary>
        public void RemoveEnviromentEffect(RemoveEnviromentalEffectCommand removeEnviromentalEffect)
        {
            EnviromentalEffect effect = removeEnviromentalEffect.Effect;
            
            if (effect is EnviromentalCondition cond)
                EnviromentalConditionGroup?.RemoveData(cond);
            else
                EnviromentalEffectGroup?.RemoveData(effect);
            
            EnviromentalEffectGroup_Visuals?.RemoveData(effect);
        }

        /// <summary>
        /// A condition from the command is added once to the condition and visual groups. For other
        /// effects the instance is looked up in CardBattleState.Effects by EffectType, and that
        /// stored instance is what is added, once, to both groups.
        /// </summary>
        public void SpawnEnviromentEffect(SpawnEnviromentalEffectCommand spawnEnviromentalEffect)
        {
            if (spawnEnviromentalEffect.Effect == null) return;
            
            if (spawnEnviromentalEffect.Effect is EnviromentalCondition cond)
            {
                if (!(EnviromentalConditionGroup?.DataList.Contains(cond) ?? false))
                {
                    EnviromentalConditionGroup?.AddData(cond);
                    EnviromentalEffectGroup_Visuals?.AddData(cond);
                }
                return;
            }
            
            EnviromentalEffect effect = CardBattleState.Effects.ToList().Find(effect => effect.Type == spawnEnviromentalEffect.EffectType);
            if (!EnviromentalEffectGroup.DataList.Contains(effect))
            {
                EnviromentalEffectGroup?.AddData(effect);
                EnviromentalEffectGroup_Visuals?.AddData(effect);
            }
        }

        /// <summary>
        /// Clears the enemy view one second later, while its upcoming attacks and target entries
        /// are removed at once.
        /// </summary>
        public void EnemyEntityDeath(BaseEntity enemy)
        {
            UIEncounterEntityView enemyView = Enemies.Find(view => view.Data == enemy);

            DOVirtual.DelayedCall( 1.0f, () =>
            {
                enemyView.Hide();
                enemyView.SetData(null);
            } );
            
            RemoveUpcomingAttacks(enemy);
        }

        /// <summary>
        /// Snapshot first, then each removal fires OnRemoveUpcomingAttack, which clears the owner's
        /// target entries and refreshes the headers.
        /// </summary>
        private void RemoveUpcomingAttacks(BaseEntity enemy)
        {
            if (enemy == null) return;
            _upcomingAttacks
                .ToList()
                .FindAll(data => data?.Owner == enemy)
                .ToList()
                .ForEach(data => _upcomingAttacks.Remove(data));
        }

        /// <summary>
        /// Unlike a death, a retreat hides the view immediately.
        /// </summary>
        public void EnemyEntityRetreat(BaseEntity enemy)
        {
            UIEncounterEntityView enemyView = Enemies.Find(view => view.Data == enemy);
            enemyView.Hide();
            enemyView.SetData(null);
            RemoveUpcomingAttacks(enemy);
        }

        public void MageDeath(Mage mage)
        {
            OnRetreatMage(mage);
        }

        /// <summary>
        /// Focuses the enemy whose attack advanced and records it as processed. Its headers then
        /// read "Active" rather than "Incoming" until RoundStartPhase clears the list.
        /// </summary>
        void ShowEnemyProgressAttack(ProgressAttackCommand progressAttackCommand)
        {
            UIEncounterEntityView enemy = Enemies?.Find(view => view?.Data == progressAttackCommand.Owner);
            if (enemy == null) return;
            FocusOnEnemy(enemy);
            processedAttackers.Add(progressAttackCommand.Owner);
            UpdateSpellTargetHeaders();
        }

        /// <summary>
        /// On a retarget, the enemy's old upcoming attacks are dropped. The current AttackData is
        /// re-added only when its MaxPreparationTime is at least 1. A null attack makes the lifted
        /// comparison false, so the method returns before re-adding.
        /// </summary>
        void ShowRetarget(RetargetCommand command)
        {
            if (command.Owner == null) return;
            UIEncounterEntityView enemy = Enemies?.Find(view => view?.Data == command.Owner);
            if (enemy == null) return;
            FocusOnEnemy(enemy);
            RemoveUpcomingAttacks(command.Owner);
            if (!(command.Owner?.Attack?.Value?.MaxPreparationTime >= 1)) return;
            enemy.AttackView.SetData(enemy.Data.Attack.Value);
            if (!_upcomingAttacks.Contains(command.Owner.AttackData)) _upcomingAttacks.Add(command.Owner.AttackData);
        }

        /// <summary>
        /// Only attacks with MaxPreparationTime of 1 or more are tracked as upcoming. An instant
        /// attack is focused but never enters _upcomingAttacks. Contains keeps the same AttackData
        /// from being added twice.
        /// </summary>
        void ShowEnemyPrepareAttack(PrepareAttackCommand prepareAttackCommand)
        {
            UIEncounterEntityView enemy = Enemies.Find(view => view.Data == prepareAttackCommand.Owner);
            FocusOnEnemy(enemy);
            if( prepareAttackCommand.Owner.Attack.Value.MaxPreparationTime >= 1 )
            {
                enemy.AttackView.SetData(enemy.Data.Attack.Value);
                if (!_upcomingAttacks.Contains(prepareAttackCommand.Owner.AttackData)) _upcomingAttacks.Add(prepareAttackCommand.Owner.AttackData);
            }
            UpdateSpellTargetHeaders();
        }

        public void ShowEnemyGetAttackReady(GetAttackReadyCommand getAttackReadyCommand)
        {
            UIEncounterEntityView enemy = Enemies.Find(view => view.Data == getAttackReadyCommand.Owner);
            FocusOnEnemy(enemy);
        }

        public UIEncounterEntityView GetEnemyView(BaseEntity encounterEntity)
        {
            return instance.Enemies.Find(view => view.Data == encounterEntity);
        }

        public void FocusOnEnemy(BaseEntity encounterEntity)
        {
            FocusOnEnemy( GetEnemyView(encounterEntity) );
        }
        
        /// <summary>
        /// Fades every enemy except the given one to _fadedColor over 0.3 s. A null view fades them
        /// all.
        /// </summary>
        void FocusOnEnemy(UIEncounterEntityView enemyView)
        {
            Enemies.ForEach(view =>
            {
                if (enemyView == view)
                {
                    view?.ColorFadeController?.FadeToColor(Color.white, 0.3f);
                } else
                {
                    view?.ColorFadeController?.FadeToColor(_fadedColor, 0.3f);
                }
            });
        }

        /// <summary>
        /// Shows where an enemy spell lands. DelayController holds this command until the DOTween
        /// sequence completes. Each target not cast by a displayed mage gets a per-target spell
        /// copy and a callback that flashes it and adds its entry, spaced 0.1 s apart, followed by
        /// a 1 s tail. Example: three targets run their callbacks at 0, 0.1 and 0.2 s, and the
        /// delay is released at 1.3 s. Spells cast by a mage add no callbacks and only hold the
        /// delay for 1 s.
        /// </summary>
        public void ShowChooseTarget(ChooseTargetCommand chooseTargetCommand)
        {
            Sequence sequence = DOTween.Sequence();
            DelayController.instance.AddDelay(chooseTargetCommand, this);
            foreach (SpellTargetData targetData in chooseTargetCommand.PlaySpellData.SpellTargetDatas)
            {
                UIMageView                        mageTarget     = Mages.Find(view => view.Data == targetData.Target);
                UIEncounterEntityView             encounterTarget = Enemies.Find(view => view.Data == targetData.Target);
                UISpellTargetDataGroup            dataGroup      = null;
                UISpellTargetHighlight            highlight      = null;
                IHasTokenSystem                   target         = null;
                // The caster check makes spells cast by displayed mages show nothing on any
                // target.
                if (mageTarget != null && !Mages.Any(view => view.Data == targetData.Owner))
                {
                    highlight = mageTarget.SpellTargetHighlight;
                    dataGroup = mageTarget.SpellTargetDataGroup;
                    target    = mageTarget.Data;
                } else if (encounterTarget != null && !Mages.Any(view => view.Data == targetData.Owner))
                {
                    highlight = encounterTarget.SpellTargetHighlight;
                    dataGroup = encounterTarget.SpellTargetDataGroup;
                    target    = encounterTarget.Data;
                }
                
                if(target!=null)
                {
                    var spellTargetData = chooseTargetCommand.PlaySpellData.SpellTargetDatas.Find(data => data.Target == target);

                    var tempSpellType = chooseTargetCommand.PlaySpellData.Spell;
                    spellTargetData.Spell = new SpellType(tempSpellType){ID = tempSpellType.ID};
                    switch (spellTargetData.TargetType)
                    {
                        case "main":
                            spellTargetData.Spell.SelfAbilities.Clear();
                            spellTargetData.Spell.SplashAbilities.Clear();
                            break;
                        case "splash":
                            spellTargetData.Spell.Abilities.Clear();
                            spellTargetData.Spell.SelfAbilities.Clear();
                            break;
                        case "self":
                            spellTargetData.Spell.Abilities.Clear();
                            spellTargetData.Spell.SplashAbilities.Clear();
                            break;
                    }

                    sequence.AppendCallback(() =>
                    {
                        highlight?.Show();
                        DOVirtual.DelayedCall(1f, () => { highlight?.Hide(); });
                        if (dataGroup != null)
                        {
                            if (!dataGroup.DataList.Any(d => d.IsIdenticalTo(spellTargetData)))
                            {
                                dataGroup?.AddData(spellTargetData);
                                UpdateSpellTargetHeaders();
                            }
                        }
                    });
                    sequence.AppendInterval(0.1f);
                }
            }

            sequence.AppendInterval(1.0f);
            sequence.OnComplete(() => { DelayController.instance.RemoveDelay(chooseTargetCommand, this); });
        }
        
        /// <summary>
        /// Environmental effect version. An empty target list returns before any delay is added.
        /// Character targets are replaced by their mage before the view lookup, and there is no
        /// caster filter, so mages and enemies are both marked.
        /// </summary>
        void ShowChooseTarget(ChooseEffectTargetCommand command)
        {
            if (command.Targets.Count == 0) return;
            Sequence sequence = DOTween.Sequence();
            DelayController.instance.AddDelay(command, this);
            foreach (EffectTargetData targetData in command.Targets)
            {
                // Overwrites the target on the command's own data, so later readers see the mage
                // instead of the character.
                if (targetData.Target is Character character)
                {
                    targetData.Target = character.GetMage;
                }
                UIMageView                        mageTarget     = Mages.Find(view => view.Data == targetData.Target);
                UIEncounterEntityView             encounterTarget = Enemies.Find(view => view.Data == targetData.Target);
                UIEnviromentalEffectTargetDataGroup        dataGroup      = null;
                UISpellTargetHighlight            highlight      = null;
                IHasTokenSystem                   target         = null;
                if (mageTarget != null)
                {
                    highlight = mageTarget.SpellTargetHighlight;
                    dataGroup = mageTarget.EnviromentalEffectTargetDataGroup;
                    target = mageTarget.Data;
                } else if (encounterTarget != null)
                {
                    highlight = encounterTarget.SpellTargetHighlight;
                    dataGroup = encounterTarget.EnviromentalEffectTargetDataGroup;
                    target = encounterTarget.Data;
                }

                if (target != null)
                {
                    if (mageTarget != null)
                    {
                        dataGroup = mageTarget.EnviromentalEffectTargetDataGroup;
                    } else if (encounterTarget != null)
                    {
                        dataGroup = encounterTarget.EnviromentalEffectTargetDataGroup;
                    }

                    sequence.AppendCallback(() =>
                    {
                        highlight?.Show();
                        DOVirtual.DelayedCall(1f, () => { highlight?.Hide(); });
                        dataGroup?.AddData(targetData);
                    });
                    sequence.AppendInterval(0.1f);
                }
            }

            sequence.AppendInterval(1.0f);
            sequence.OnComplete(() => { DelayController.instance.RemoveDelay(command, this); });
        }


        /// <summary>
        /// Plays the attack on the casting enemy's view.
        /// </summary>
        public void ShowEnemyAttack(PlaySpellCommand playAttackCommand)
        {
            UIEncounterEntityView enemy = Enemies.Find(view => view.Data == playAttackCommand.Owner);
            enemy.ShowAttack(playAttackCommand);
        }

        /// <summary>
        /// A slot of -1 fills the first empty mage view. Any other value indexes Mages directly and
        /// must be within range. A null mage, or no free view, does nothing.
        /// </summary>
        public void SpawnMage(Mage mage, int slot)
        {
            UIMageView view = null;
            if (mage == null)
                return;

            if (slot != -1)
            {
                view = Mages[slot];
            } else
            {
                view = Mages.Find(view => view.Data == null);
            }

            if (view == null)
                return;
            view.Show();
            view.SetData(mage);
        }

        /// <summary>
        /// Removes a played card from its mage's hand view and clears the selection when that view
        /// was selected. The deck counters refresh only when the owning mage view is found.
        /// </summary>
        public void DiscardCard(PlayCardCommand command)
        {
            UIMageView          mage     = Mages.Find(view => view.Data == command.Owner);
            UIPlayableCardView? cardView = mage?.Cards.Find(view => view.Data == command.PlayableCard);
            cardView?.Hide();
            cardView?.SetData(null);
            if (_selectedCardView.Value == cardView)
                _selectedCardView.Value = null;
            if( mage == null) return;
            mage.UpdateDeckCounters();
        }

        public void DiscardCard(DiscardCardCommand command)
        {
            UIMageView          mage     = Mages.Find(view => view.Data == command.Owner);
            UIPlayableCardView? cardView = mage?.Cards.Find(view => view.Data == command.PlayableCard);
            if (cardView != null)
            {
                cardView?.Hide();
            }
            cardView?.SetData(null);
            if (_selectedCardView.Value == cardView)
                _selectedCardView.Value = null;
            if( mage == null) return;
            mage.UpdateDeckCounters();
        }

        /// <summary>
        /// Takes the first enemy view without data. It also builds the entity's effect group and
        /// records the view in AllEnemyViews.
        /// </summary>
        public void SpawnEntity(EncounterEntity entity)
        {
            UIEncounterEntityView view = Enemies.Find(enemyView => enemyView.Data == null);
            view.SetData(entity);
            view.Show();
            EncounterEffectGroup?.CreateGroup(entity.GetEffects);
            AllEnemyViews.Add(entity, view);
        }

        /// <summary>
        /// Records the clicked mage as target. With a picked scheme, it casts on that mage through
        /// PlaySpell, which applies the turn and queue checks.
        /// </summary>
        void OnMageClick(UIMageView view)
        {
            _selectedTarget.Value = view.Data;

            if (_selectedSpellScheme != null)
            {

                PlaySpellData playSpellData = new PlaySpellData
                {
                    Owner  = _selectedSpellScheme.Owner,
                    Target = _selectedTarget.Value,
                    Spell  = _selectedSpellScheme.SpellType,
                };
                TargetManager.GetTargets(playSpellData);

                PlaySpell(playSpellData);
            }
        }
        
        /// <summary>
        /// Plays the selected card onto a scheme, owned by the selected mage. CountThisPlay is
        /// false when the card already sits on some scheme, so moving it is not counted as a new
        /// play.
        /// </summary>
        void OnTargetClick(SpellScheme targetSpell)
        {
            if (_selectedCard != null)
            {
                PlayCardData playCardData = new PlayCardData
                {
                    Card = _selectedCard,
                    Owner  = _selectedMage,
                    Target = targetSpell,
                    CountThisPlay = !CardIsOnSpell(_selectedCard),
                };
                PlayCard(playCardData);
            }
        }

        /// <summary>
        /// True when any player mage's current scheme holds the card. Mages without a scheme or
        /// cards count as false.
        /// </summary>
        bool CardIsOnSpell(PlayableCard card)
        {
            bool result = false;
            CardBattleState.PlayerMages.ForEach(mage =>
            {
                if (mage.SpellScheme?.Value?.Cards?.Contains(card) == true)
                {
                    result = true;
                }
            });
            return result;
        }

        /// <summary>
        /// Casts the picked complete scheme on the clicked enemy. Clicks are ignored while a
        /// spellbook form exists. For a hostile target, taunt applies: if TargetManager reports
        /// taunters and the target is not one of them, the click is ignored. Example: with taunters
        /// [B], clicking A does nothing and clicking B casts.
        /// </summary>
        void OnEnemyClick(UIEncounterEntityView view)
        {
            if (UIManager.GetForm<UISpellbookEncounterForm>() != null)
            {
                return;
            }
            _selectedTarget.Value = view.Data;

            if (_selectedSpellScheme != null && _selectedSpellScheme.IsComplete.Value)
            {
                if (!_selectedSpellScheme.Owner.IsFriendTo(_selectedTarget.Value))
                {
                    var taunters = TargetManager.GetTauntTargets(_selectedTarget.Value);
                    if (taunters.Count > 0 && !taunters.Contains(_selectedTarget.Value))
                    {
                        return;
                    }
                }
                
                PlaySpellData playSpellData = new PlaySpellData
                {
                    Owner  = _selectedSpellScheme.Owner,
                    Target = _selectedTarget.Value,
                    Spell  = _selectedSpellScheme.SpellType,
                };

                TargetManager.GetTargets(playSpellData);

                PlaySpell(playSpellData);
                HideTargets();
            }
        }

        /// <summary>
        /// Queues ChooseTargetCommand before PlaySpellCommand, so target markers and their
        /// DelayController hold come before the spell. It then drops the casting selection and
        /// releases the card lock.
        /// </summary>
        void PlaySpell(PlaySpellData playSpellData)
        {
            if (!UserCanInteract()) return;
            if (!SM.GameLogic.CanAddUserCommand()) return;
            HideAllowedTargets();
            
            SM.GameLogic.AddCommand(new ChooseTargetCommand(playSpellData));
            SM.GameLogic.AddCommand(GetSpellCommand(playSpellData));

            _selectedSpellSchemeView.Value?.SetSelected(false);
            _selectedSpellSchemeView.Value = null;
            _cardLock                      = false;
        }

        void DiscardSpell(Mage mage)
        {
            if (!UserCanInteract()) return;
            SM.GameLogic.AddCommand( new DiscardSpellCommand(mage, false) );
        }

        /// <summary>
        /// Checks run in order: data present and valid, player's turn with an empty queue, and a
        /// mage that can still prepare an attack, a check skipped for moves. A confirmation is
        /// asked when the extra cost would use up the remaining endurance, except when the card is
        /// only moved between slots. The Owner is expected to be a Mage.
        /// </summary>
        void PlayCard(PlayCardData playCardData)
        {
            if (playCardData == null) return;
            if (!playCardData.IsValid) return;
            if (!UserCanInteract()) return;
            if (!SM.GameLogic.CanAddUserCommand()) return;
            if (!playCardData.Owner.CanPrepareAttack() && playCardData.CountThisPlay) return;
            
            Mage mage = playCardData.Owner as Mage;
            ConditionToken extraCost  = mage.GetExtraActionCost();
            int            endurance  = mage.GetStatValue(Stats_Obj.Endurance);
            int            fatigueVal = mage.TokenSystem.FindToken(ConditionTokens_Obj.Fatigue)?.Power ?? 0;
            if (extraCost != null && extraCost.Power > 0 && endurance - fatigueVal <= extraCost.Power && !CardIsOnSpell(playCardData.Card))
            {
                UIChaosBurnConfirmationForm confirmationForm = UIManager.CreateForm<UIChaosBurnConfirmationForm>();
                confirmationForm.Show(new ModalDialogData
                {
                    OnOK = () =>
                    {
                        DiscardCard(playCardData);
                        confirmationForm.Hide();
                    },
                    OnCancel = () => confirmationForm.Hide()
                });
            } else
            {
                DiscardCard(playCardData);
            }
        }

        /// <summary>
        /// Queues the card play, then clears the selection, which also refreshes the slot
        /// indicators.
        /// </summary>
        void DiscardCard(PlayCardData playCardData)
        {
            HideAllowedTargets();
            SM.GameLogic.AddCommand(new PlayCardCommand(playCardData));

            _cardLock                  = false;
            _selectedCardView.Value = null;
        }

        /// <summary>
        /// Each click is pushed into cardClicked first, so double clicks are detected even when the
        /// second click deselects. A second click on the locked selected card clears it. Otherwise
        /// the owning mage is found from its hand card views or its scheme slots, and the card is
        /// locked as selected when that mage can still prepare or the card is already on a spell.
        /// </summary>
        void OnCardClick(UIPlayableCardView view)
        {
            cardClicked.SetValueAndForceNotify(view);
            if (_selectedCardView.Value == view && _cardLock)
            {
                _selectedCardView.Value = null;
                return;
            }
            OnElementSelect?.Invoke();
            if (view == null)
            {
                _cardLock = false;
                return;
            }
            // Both Find calls return UnityEngine.Object, which converts to true when non-null. A
            // view that no mage holds makes mage null here.
            UIMageView mage = Mages.Find(m => m.Cards.Find(v => v == view) || m.SpellSchemeView.SpellType.CardSlotGroup.ViewsList.Find(slotView => (slotView as UICardSlotView).PlayableCard == view));
            if (mage.Data.IsDead.Value) return;
            _selectedMageView.Value = mage;

            if (_selectedMageView.Value.Data.CanPrepareAttack() || CardIsOnSpell(view.Data))
            {
                _cardLock               = true;
                _selectedCardView.Value = view;
            }
        }

        /// <summary>
        /// Makes every mage and enemy view available again and hides any predicted card on them.
        /// </summary>
        public void HideAllowedTargets()
        {
            Mages.ForEach(view =>
            {
                view.SetAvailable(true);
                view.PredictedCard?.Hide();
            });
            Enemies.ForEach(view =>
            {
                view.SetAvailable(true);
                view.PredictedCard?.Hide();
            });
        }

        /// <summary>
        /// Shows the drawn card in the mage's first empty card view. When all card views are in
        /// use, the card is not shown, but the deck counters still refresh.
        /// </summary>
        public void AddCardToHand(AddCardToHandCommand fromDeckCommand)
        {
            UIMageView mage = Mages.Find(view => view.Data == fromDeckCommand.Mage);

            if (mage == null)
                return;

            UIPlayableCardView cardView = mage.Cards.Find(view => view.Data == null);

            cardView?.Show();
            cardView?.SetData(fromDeckCommand.PlayableCard);
            mage.UpdateDeckCounters();
        }

        #endregion

        #region UI setup

        /// <summary>
        /// Binds a new battle state. It subscribes to its retreat and alchemy flags and builds the
        /// effect groups, split into conditions and other effects. Every mage, enemy, remains and
        /// draft view is reset. Clearing _upcomingAttacks fires the reset handler, which destroys
        /// any leftover target groups.
        /// </summary>
        public void Init(CardBattleState cardBattleState)
        {
            CardBattleState = cardBattleState;
            CardBattleState.CanRetreat.OnChanged += OnRetreatChanged;
            CardBattleState.CanUseAlchemy.OnChanged += OnCanUseAclhemyChange;
            
            RetreatButton?.SetAvailable(CardBattleState.CanRetreat.Value);
            RetreatController?.SetRetreat(CardBattleState.CanRetreat.Value);
            
            EnviromentalEffectGroup?.CreateGroup(CardBattleState.Effects.Where(effect => !(effect is EnviromentalCondition)).ToList());
            EnviromentalEffectGroup_Visuals?.CreateGroup(CardBattleState.Effects.ToList());
            EnviromentalConditionGroup?.CreateGroup(CardBattleState.Effects.Where(effect => effect is EnviromentalCondition).Select(effect => effect as EnviromentalCondition).ToList());

            BiomeView?.SetData(CardBattleState.Biome);
            BiomeBackgroundView?.SetData(CardBattleState.Biome);
            LocationEntityTypeView?.SetVisible(CardBattleState.ActiveLocation != null);
            
            EnemyEntitiesView?.SetData(cardBattleState.EnemySupport);
            
            Mages.ForEach(view =>
            {
                view.SetData(null);
                view.Hide();
                view.Cards.ForEach(cardView => { cardView.SetData(null); cardView.Hide(); });
                
                view.SpellSchemeView.SetData(null);
                view.SpellSchemeView.Hide();
            });
            
            Enemies.ForEach(view =>
            {
                view.SetData(null);
                view.Hide();
            });
            
            Remains.ForEach(view =>
            {
                view.SetData(null);
                view.Hide();
            });
            
            foreach (UIMageSlot mageSlot in MageSlots)
            {
                mageSlot.SetCharacter(null);
                mageSlot.Hide();
            }
            
            Draft_Canvas.Hide();
            Draft_Blocker.Hide();

            _upcomingAttacks.Clear();
        }

        private void OnCanUseAclhemyChange(Observable<bool> arg1, bool arg2, bool arg3)
        {
            AlchemyButton?.SetAvailable(CardBattleState.CanUseAlchemy.Value);
        }

        /// <summary>
        /// Lays out enemy views along local X. The count is the creature party size, forced to 3
        /// when any member's entity or the location's entity has the SET_THREE_SLOTS tag. With
        /// halfSpread 960, three slots sit at Lerp fractions 0.22, 0.5 and 0.78, giving -537.6, 0
        /// and 537.6. Two slots use 0.33 and 0.66, giving -326.4 and 307.2, and one slot sits at 0.
        /// A count of 0 leaves the positions as they were. Mage header groups are then sized to the
        /// count.
        /// </summary>
        void SetEnemiesLayout()
        {
            int count = CardBattleState.CreatureParty?.Members?.Count ?? 0;
            if ( CardBattleState.CreatureParty?.Members?.Any(member => (member as Creature)?.Type.EncounterEntity?.HasTag( Dictionary.Tags_Obj.SET_THREE_SLOTS ) == true) == true)
            {
                count = 3;
            }
            if (CardBattleState.Location?.Type?.EncounterEntity?.HasTag( Dictionary.Tags_Obj.SET_THREE_SLOTS ) == true)
            {
                count = 3;
            }

            float halfSpread = 960;
            if (count >= 3)
            {
                 Enemies[0].gameObject.transform.SetLocalX(Mathf.Lerp(-halfSpread, halfSpread, 0.22f));
                 Enemies[1].gameObject.transform.SetLocalX(Mathf.Lerp(-halfSpread, halfSpread, 0.5f));
                 Enemies[2].gameObject.transform.SetLocalX(Mathf.Lerp(-halfSpread, halfSpread, 0.78f));
            } 
            else if (count == 1)
            {
                Enemies[0].gameObject.transform.SetLocalX(0);
            } 
            else if (count == 2)
            {
                Enemies[0].gameObject.transform.SetLocalX(Mathf.Lerp(-halfSpread, halfSpread, 0.33f));
                Enemies[1].gameObject.transform.SetLocalX(Mathf.Lerp(-halfSpread, halfSpread, 0.66f));
            } 

            // Copies world positions after the X moves, so each remains view sits on its enemy. At
            // least three entries are required in both lists.
            for (int i = 0; i < 3; i++)
            {
                Remains[i].transform.position = Enemies[i].transform.position;
            }

            foreach (UIMageView view in Mages)
            {
                if(view.SpellTargetDataGroup == null) continue;
                view.SpellTargetDataGroup.InitHeaders(count);
            }
            UpdateSpellTargetHeaders();
        }

        private void OnRetreatChanged(Observable<bool> obj, bool oldVal, bool newVal)
        {
            RetreatButton?.SetAvailable(CardBattleState.CanRetreat.Value);
            RetreatController?.SetRetreat(CardBattleState.CanRetreat.Value);
        }

        /// <summary>
        /// Whole-party retreat. After confirmation and a half-second delay it queues
        /// RetreatTeamCommand.
        /// </summary>
        public void Retreat()
        {
            if (!UserCanInteract()) return;
            if (!CardBattleState.CanRetreat.Value)return;

            UIRetreatConfirmationForm confirmForm = UIManager.CreateForm<UIRetreatConfirmationForm>();
            confirmForm?.Show(new ModalDialogData()
            {
                TitleTagID       = 2755674277080476525L,
                DescriptionTagID = 7461971496100114180L,
                OnCancel         = () => confirmForm?.Hide(),
                OnOK = () => {
                    DOVirtual.DelayedCall(0.5f, () =>
                    {
                        SM.GameLogic.AddCommand(new RetreatTeamCommand(false));
                    });
                }
            });
        }

        public void EndRound()
        {
            if (!UserCanInteract()) return;
            SM.GameLogic.AddCommand(new NextPhaseCommand());
        }

        /// <summary>
        /// Input is accepted only in PlayerPhase with no commands waiting in GameLogic. Every
        /// player action in this class checks this.
        /// </summary>
        public bool UserCanInteract()
        {
            if (CardBattleState.CurrentPhase is PlayerPhase && SM.GameLogic.Commands.Count == 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Phase hook. InitPhase shows the inventory, hides enemy info canvases and lays out the
        /// enemies, and later phases show the canvases. RoundStartPhase clears processedAttackers.
        /// PlayerPhase enables the round and retreat buttons and refreshes the item and power
        /// buttons, while other phases clear the selections and disable those buttons.
        /// AfterEnemyPhase prunes finished attacks, and the end phases open the encounter end form.
        /// Every phase ends with all enemies unfocused and the selection reset.
        /// </summary>
        void OnPhaseExecute(BattlePhase phase)
        { 
            if (phase is InitPhase)
            {
                InventoryView?.SetData(CardBattleState.Inventory);
                Enemies.ForEach(view =>
                {
                    view.InfoCanvas.enabled = false;
                });
                SetEnemiesLayout();
            } else
            {
                Enemies.ForEach(view =>
                {
                    view.InfoCanvas.enabled = true;
                });
            }

            if (phase is RoundStartPhase)
            {
                processedAttackers.Clear();
                UpdateSpellTargetHeaders();
            }

            if (phase is PlayerPhase)
            {
                EndRoundButton?.SetAvailable(true);
                RetreatButton?.SetAvailable(CardBattleState.CanRetreat.Value);
                Mages.ForEach(view =>
                {
                    view.Retreat_Button.SetAvailable(CardBattleState.CanRetreat.Value);
                });
                
                CheckMageItemUse();
                CheckMageSpecialPower();
            } else
            {
                _selectedSpellSchemeView.Value = null;
                _selectedCardView.Value        = null;
                _selectedMageView.Value        = null;
                EndRoundButton?.SetAvailable(false);
                RetreatButton?.SetAvailable(false);
                Mages.ForEach(view =>
                {
                    view.Retreat_Button.SetAvailable(false);
                });
            }
            
            if (phase is AfterEnemyPhase)
            {
                _upcomingAttacks
                    .ToList()
                    .FindAll(data => data == null || (data.Owner is EncounterEntity entity && (entity.Attack?.Value?.IsComplete?.Value ?? true)))
                    .ToList()
                    .ForEach(data => _upcomingAttacks.Remove(data));
            }

            if (phase is WinPhase or LosePhase or RetreatPhase)
            {
                UIEncounterEndForm encounterEndForm = UIManager.CreateForm<UIEncounterEndForm>();
                encounterEndForm?.Show(phase);
            }

            Enemies.ForEach(view =>
            {
                view.ColorFadeController?.FadeToColor(Color.white, 0.3f);
            });
            ResetSelection();
        }

        /// <summary>
        /// Clears all three selections and deselects every scheme view. The card part also releases
        /// the lock.
        /// </summary>
        void ResetSelection()
        {
            _selectedCardView.Value        = null;
            _selectedSpellSchemeView.Value = null;
            _selectedMageView.Value        = null;
            Mages.ForEach(view => view.SpellSchemeView.Deselect());
        }

        /// <summary>
        /// Shows deck info only for views holding a living mage that is in PlayerMages. The rest
        /// are hidden.
        /// </summary>
        public void DeckInfoShow()
        {
            foreach (UIMageView mage in Mages)
            {
                if (mage.Data == null || mage.Data.IsDead.Value || !CardBattleState.PlayerMages.Contains(mage.Data))
                {
                    mage.HideDeckInfo();
                    continue;
                }
                    mage.ShowDeckInfo();
            }
            DeckInfoVisible = true;
        }

        public void DeckInfoHide()
        {
            foreach (UIMageView mage in Mages)
            {
                mage.HideDeckInfo();
            }
            DeckInfoVisible = false;
        }

        public void DeckInfoToggle()
        {
            if (DeckInfoVisible)
                DeckInfoHide();
            else
                DeckInfoShow();
        }

        /// <summary>
        /// Flips _deckInfoVisible and applies it to eligible mages. Ineligible ones are always
        /// hidden, whatever the flag.
        /// </summary>
        public void OnDeckInfoClick()
        {
            _deckInfoVisible = !_deckInfoVisible;
            foreach (UIMageView mage in Mages)
            {
                if (mage.Data == null || mage.Data.IsDead.Value || !CardBattleState.PlayerMages.Contains(mage.Data))
                {
                    mage.HideDeckInfo();
                    continue;
                }
                if (_deckInfoVisible)
                {
                    mage.ShowDeckInfo();
                } else
                {
                    mage.HideDeckInfo();
                }
            }
        }

        /// <summary>
        /// Sets the flag without redrawing. The next OnDeckInfoClick flips from this value.
        /// </summary>
        public void SetDeckInfoVisibilityBool(bool val)
        {
            _deckInfoVisible = val;
        }
        
        /// <summary>
        /// Hides and empties the view of a retreating mage. It runs after OnRetreatMage in
        /// OnCommandExecute.
        /// </summary>
        public void MageRetreat(Mage mage)
        {
            UIMageView mageView = Mages.Find(view => view.Data == mage);
            mageView?.Hide();
            if( mageView == null) return;
            mageView.SetData(null);
        }

        #endregion

        /// <summary>
        /// Every spell cast from the UI is queued as a PlaySpellCommand.
        /// </summary>
        public ICommand GetSpellCommand(PlaySpellData data)
        {
            return new PlaySpellCommand(data);
        }

        /// <summary>
        /// Returns every enemy to full colour over 0.3 s, undoing FocusOnEnemy.
        /// </summary>
        public void ResetFocus()
        {
            Enemies.ForEach(view => { view.ColorFadeController?.FadeToColor(Color.white, 0.3f); });
        }

        /// <summary>
        /// Enemy attacks being prepared. Its events drive the upcoming and target entries shown on
        /// mages and enemies.
        /// </summary>
        private ReactiveCollection<PlaySpellData> _upcomingAttacks = new ReactiveCollection<PlaySpellData>();

        /// <summary>
        /// Stream of clicked card views consumed by DoubleClickSetup. SetValueAndForceNotify emits
        /// even when the same view is clicked again.
        /// </summary>
        private ReactiveProperty<UIPlayableCardView> cardClicked = new ReactiveProperty<UIPlayableCardView>();

        /// <summary>
        /// Enemies whose attack progressed this round. UpdateSpellTargetHeaders reads it to choose
        /// "Active" over "Incoming", and RoundStartPhase clears it.
        /// </summary>
        private List<EncounterEntity> processedAttackers = new List<EncounterEntity>();
    }
}
