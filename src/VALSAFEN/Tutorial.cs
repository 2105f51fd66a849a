/*
 * Drives a scripted, linear tutorial. CreateScenarios builds one ordered list of BaseScenario
 * steps, and only the step held in Current is active at a time. Start wires game-logic and UI
 * events into this class, which forwards each command, state start and form show or hide to
 * Current, and lets Current veto commands through CanExecuteCommand. When a step reports to
 * OnFinish, the next list entry becomes Current and plays after a short delay; past the last entry
 * Current is null and every command is allowed. IndexScenario entries mark jump targets for
 * PlayScenario(int), and a flag set partway through makes later mage spawns reorder the mage's
 * deck into a fixed opening sequence.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cards;
using DG.Tweening;
using LogicEngine;
using Sirenix.Utilities;
using VALSAFEN.UI;
using UniRx;
using UnityEngine;

namespace VALSAFEN
{
    /// <summary>
    /// Holds the step list and the single active step; every hook set up in Start reaches only the
    /// step stored in Current, so a step played outside the list gets none of these events.
    /// </summary>
    public class Tutorial
    {
        /// <summary>
        /// Order here is playing order: NextScenario takes the entry after Current's position, so
        /// inserting or removing an entry shifts every step after it. Every entry is a newly
        /// constructed instance, including each pair appended by ClearUIScenarions.
        /// </summary>
        public List<BaseScenario> Scenarios = new List<BaseScenario>();
        /// <summary>
        /// Null before Start, after the last step finishes and after Stop; while it is null,
        /// CanExecuteCommand allows everything and the form, state and command events are dropped.
        /// </summary>
        public BaseScenario      Current;
        
        /// <summary>
        /// Objects destroyed by DestroyAllBlockers; nothing in this class adds to the list, so it
        /// must be filled elsewhere before that step runs.
        /// </summary>
        public List<GameObject>  Blockers = new List<GameObject>();
        
        /// <summary>
        /// Must run once before the rest: it hooks the events, adjusts the first character's
        /// spells, builds the list and queues its first step. Handlers are attached before Current
        /// is set, and they simply pass through while it is still null.
        /// </summary>
        public void Start()
        {
            // The gate is assigned, not added, so it replaces whatever delegate SM.GameLogic held;
            // the command event is reached through the GameLogic type rather than through
            // SM.GameLogic like the state event.
            SM.GameLogic.CanExecuteCommand = CanExecuteCommand;
            GameLogic.OnCommandExecute     += OnCommandExecute;
            SM.GameLogic.OnStateStart      += OnStateExecute;

            GM.UIManager.OnFormShow += OnFormShow;
            GM.UIManager.OnFormHide += OnFormHide;
            
            // init mage1
            SM.Game.Characters[0].SetPortraitData(GM.PortraitDataManager.GetPortraitData(0));
            Debug.Log("Tutorial.Start Temporal hacking of first mage");
            // Replaces the first character's first spell class with the fire and frost classes and
            // teaches the first start spell of each. PatchMageDeck later proceeds only when the
            // mage knows spells named Fire1 and Frost1, and the spellbook steps look for Fire1 and
            // Frost1 views.
            var spell = SM.Game.Characters[0].SpellSystem;
            // Indexing SpellClasses[0] requires the character to have at least one spell class
            // when Start runs.
            spell.RemoveSpellClass(spell.SpellClasses[0]);
            spell.AddSpellClass(GameData.SpellClasses_Obj.FireClass);
            spell.KnownSpells.Add(GameData.SpellClasses_Obj.FireClass.StartSpells.First());
            spell.AddSpellClass(GameData.SpellClasses_Obj.FrostClass);
            spell.KnownSpells.Add(GameData.SpellClasses_Obj.FrostClass.StartSpells.First());
            
            // The list must be filled before Scenarios[0] is read below, since indexing an empty
            // list throws.
            CreateScenarios();
            
            // Current becomes the first step at once, but its Play runs about 0.1 seconds later
            // through PlayScenario, so any command issued in between is already vetted by that
            // step.
            PlayScenario(Scenarios[0]);
        }

        /// <summary>
        /// Rebuilds Scenarios from scratch. Map coordinates are looked up once here and baked into
        /// the steps, so later map changes don't move any target; steps that need live UI or battle
        /// objects use lambdas that look them up only when they run.
        /// </summary>
        private void CreateScenarios()
        {
            // Each lookup falls back to HexCoord.origin: Find returns null when nothing matches,
            // ?. turns the Coord into null, and ?? supplies origin. For example, with no AI party
            // whose ID is 2, ai2coord is origin.
            HexCoord ai1coord = SM.Game.Map.AIParties.ToList().Find(party => party.ID == 1)?.Coord ?? HexCoord.origin;
            HexCoord ai2coord = SM.Game.Map.AIParties.ToList().Find(party => party.ID == 2)?.Coord ?? HexCoord.origin;
            HexCoord cageCoord =  SM.Game.Map.Locations.ToList().Find(l => l.Type == GameData.InterestPointTypes_Obj.InteractiveCage)?.Coord ?? HexCoord.origin;
            HexCoord exit_Coord = new HexCoord(23,20);

			// Takes the first location that is a Deposit whose resource item belongs to the food
			// resource group; with none found, foodResource_coord stays at origin.
			List<Location> depositlocations = SM.Game.Map.Locations.ToList().FindAll(location => location is Deposit && (location as Deposit).ResourceItem.Groups.Contains(GameData.ItemGroups_Obj.FoodResources) );
            HexCoord foodResource_coord = HexCoord.origin;
            if(depositlocations.Count>0){
                foodResource_coord = depositlocations[0].Coord;
            }
			
			
			// Same rule for the alchemy resource group; the coordinate is used by the gathering
			// steps in the IndexScenario(30) section.
			List<Location> depositlocations_alch = SM.Game.Map.Locations.ToList().FindAll(location => location is Deposit && (location as Deposit).ResourceItem.Groups.Contains(GameData.ItemGroups_Obj.AlchemyResources) );
            HexCoord alchResource_coord = HexCoord.origin;
            if(depositlocations_alch.Count>0){
                alchResource_coord = depositlocations_alch[0].Coord;
            }
			
            // Cleared after the lookups, so a second call replaces the old steps instead of
            // appending to them.
            Scenarios.Clear();
            
            // First entry in the list, so the consumption confirmation flag is already false
            // before the later step that waits on UIConsumptionConfirmationForm.
            Scenarios.Add(new ActionScenario(() => {
                GM.UserConfigManager.SetFlag("DO_NOT_SHOW_CONSUMTION_CONFIRMATION", false);
            }));
            
            // Focuses the camera on the first coordinate the map enumerates.
            Scenarios.Add(new CameraFocusScenario(SM.Game.Map.Coords.ToList()[0], true));
            // IndexScenario entries are markers found by PlayScenario(int) through their Index
            // value, not their position; the values skip numbers and are not always ascending, as
            // 25 comes before 24 further down.
            Scenarios.Add(new IndexScenario(1));
            Scenarios.Add(new LoreScenario(5406432426033952911, 4609181321091496543, true));
            Scenarios.Add(new IndexScenario(2));
            Scenarios.Add(new CameraFocusScenario(SM.Game.PlayerParty.Coord, false));
                       
            // Members[0] as Character yields null instead of throwing when the first member isn't
            // a Character; every SpeechScenario built this way relies on that member.
            Scenarios.Add(new SpeechScenario(SM.Game.PlayerParty.Members[0] as Character, 573956410175994465));
            
            Scenarios.Add(new IndexScenario(3));
            // The End_Day focus is attached to the text step through AddScenario instead of being
            // a list entry, so it never becomes Current by itself.
            var scenario = new TutorialScenario(7491485727902874211);
            scenario.AddScenario(new FocusUIScenario("End_Day", true, false));
            Scenarios.Add(scenario);
            // Both steps of this section use the food deposit coordinate; the trigger step is
            // keyed to EndPlayerTurnCommand.
            Scenarios.Add(new PartyPathToCoordScenario(foodResource_coord));
            Scenarios.Add(new TriggerCommandScenario(typeof(EndPlayerTurnCommand)));
            Scenarios.Add(new IndexScenario(4));

            // ClearUIScenarions only appends its two entries here; nothing runs until the list
            // reaches them.
            ClearUIScenarions();
            Scenarios.Add(new FocusCoordsScenario());
            Scenarios.Add(new SpeechScenario(SM.Game.PlayerParty.Members[0] as Character, 2879799868992469607));
            
            Scenarios.Add(new IndexScenario(5));
            Scenarios.Add(new FocusCoordsScenario(foodResource_coord));
            Scenarios.Add(new TutorialScenario(573956824720226917));
            Scenarios.Add(new PartyPathToCoordScenario(foodResource_coord));
            // Keyed to the AddItemToInventoryCommand produced when the party gathers from the
            // deposit it was sent to.
            Scenarios.Add(new TriggerCommandScenario(typeof(AddItemToInventoryCommand)));

            ClearUIScenarions();
            Scenarios.Add(new IndexScenario(6));
            Scenarios.Add(new FocusCoordsScenario());
            Scenarios.Add(new SpeechScenario(SM.Game.PlayerParty.Members[0] as Character, 5762104285066443369));
            
            Scenarios.Add(new IndexScenario(7));
            var scenario_Cooking = new TutorialScenario(6338565158008601195);
            scenario_Cooking.AddScenario(new FocusUIScenario("Cooking_Pot", true, true));
            Scenarios.Add(scenario_Cooking);
            // The player opens the cauldron form; the next action then sets UserCanClose to false
            // so the cooking steps keep that form open.
            Scenarios.Add(new TriggerFormScenario(typeof(UIFoodCauldronForm), true));
            Scenarios.Add(new ActionScenario(() => { GM.UIManager.GetForm<UIFoodCauldronForm>().UserCanClose = false; }));
            
            Scenarios.Add(new IndexScenario(8));
            ClearUIScenarions();
            // Restricts the cauldron to one recipe: finds the first recipe view whose items
            // include RawMeat, shows its focus object, plays a FocusUIScenario on it directly (so
            // it never becomes Current), then sets every view to block clicks with only the chosen
            // one available. Returns with no change when GetForm gives null.
            Scenarios.Add(new ActionScenario(() =>
            {
                var cauldronForm = GM.UIManager.GetForm<UIFoodCauldronForm>();
                if (cauldronForm == null) {
                    return;
                }
                var spellView = cauldronForm.ConcoctingController.RecipesGroup.ViewsList.Find(view => view.Data.Items.Contains(GameData.Items_Obj.RawMeat));
                var focus = spellView.GetComponentInChildren<UIFocusObject>(true);
                focus.Show();
                new FocusUIScenario(focus, false, true).Play();
                cauldronForm.ConcoctingController.RecipesGroup.ViewsList.ForEach(view =>
                {
                    view.AvaiableBlocksClick = true;
                    view.SetAvailable(view == spellView);
                });
            }));
            var scenario_Cook2 = new TutorialScenario(9220870218871814765);
            Scenarios.Add(scenario_Cook2);
            // ActionTriggerScenario hands a callback to this lambda, which subscribes it to recipe
            // clicks; any recipe click calls it, though only the RawMeat view was left available
            // above.
            Scenarios.Add(new ActionTriggerScenario((action) =>
            {
                var cauldronForm = GM.UIManager.GetForm<UIFoodCauldronForm>();
                if (cauldronForm == null)
                {
                    return;
                }
                cauldronForm.ConcoctingController.RecipesGroup.OnClickItem += recipe => {action();};
            }));

            Scenarios.Add(new IndexScenario(9));
            ClearUIScenarions();
            
            // The Cooking_Button focus rides on this text step; the section is then keyed to
            // AddItemToInventoryCommand, the same command type used for gathering.
            var scenario_Cooking2 = new TutorialScenario(3456265054825429615, 1);
            scenario_Cooking2.AddScenario(new FocusUIScenario("Cooking_Button", true, true));
            Scenarios.Add(scenario_Cooking2);
            Scenarios.Add(new TriggerCommandScenario(typeof(AddItemToInventoryCommand)));
            
            Scenarios.Add(new IndexScenario(10));
            ClearUIScenarions();
            Scenarios.Add(new SpeechScenario(SM.Game.PlayerParty.Members[0] as Character, 1150422388060076657));
            
            Scenarios.Add(new IndexScenario(11));
            Scenarios.Add(new TutorialScenario(2303344175866133107));
            Scenarios.Add(new FocusUIScenario("Use_Slot", true, false));
            Scenarios.Add(new FocusUIScenario("Use_Item", false, false));
            // Stops the cauldron form from being hidden while the confirmation form opens over it;
            // the IndexScenario(13) section turns hiding back on just before the step keyed to the
            // cauldron form with false.
            Scenarios.Add(new AllowHideFormsScenario(typeof(UIFoodCauldronForm), false));
            Scenarios.Add(new TriggerFormScenario(typeof(UIConsumptionConfirmationForm), true));
            Scenarios.Add(new FocusUIScenario("Button_Accept", true, true));
            Scenarios.Add(new TriggerCommandScenario(typeof(ConsumeItemCommand)));

            Scenarios.Add(new IndexScenario(12));
            ClearUIScenarions();
            Scenarios.Add(new SpeechScenario(SM.Game.PlayerParty.Members[0] as Character, 6338569617869978229));

            Scenarios.Add(new IndexScenario(13));
            Scenarios.Add(new FocusUIScenario("Close_Button", true, true));
            Scenarios.Add(new TutorialScenario(4032726840407898745));
            Scenarios.Add(new AllowHideFormsScenario(typeof(UIFoodCauldronForm), true));
            Scenarios.Add(new TriggerFormScenario(typeof(UIFoodCauldronForm), false));
            
            Scenarios.Add(new IndexScenario(14));
            ClearUIScenarions();
            Scenarios.Add(new SpeechScenario(SM.Game.PlayerParty.Members[0] as Character, 1150423330235562619));
            // Turns deck patching on before the first encounter section, so every SpawnMageCommand
            // from here on goes through PatchMageDeck.
            Scenarios.Add(new ActionScenario(() =>
            {
                Debug.Log("Tutorial.Scenariou 14a Activating flag for patching");
                ShouldPatchMageDeck = true;
            }));
            
            Scenarios.Add(new IndexScenario(15));
            // Focuses and paths to the AI party with ID 1; the section is keyed to
            // SpawnEnemyCommand.
            Scenarios.Add(new FocusCoordsScenario(ai1coord));
            Scenarios.Add(new TutorialScenario(7491491815011203709));
            Scenarios.Add(new PartyPathToCoordScenario(ai1coord));
            Scenarios.Add(new TriggerCommandScenario(typeof(SpawnEnemyCommand)));

            Scenarios.Add(new IndexScenario(16));
            ClearUIScenarions();
            // The UI stays locked from here until UnlockUIScenario in the IndexScenario(19)
            // section.
            Scenarios.Add(new LockUIScenario());
            // Fixes the first enemy's intent: its Attack becomes a new EncounterEntityAttack built
            // from its type's first attack, then GetAttackTarget runs. Enemies are cast to
            // EncounterEntity, and ToList()[0] needs at least one enemy to exist.
            Scenarios.Add(new ActionScenario(() =>
            {
                var enemy = CardBattleState.instance.Enemies.Cast<EncounterEntity>().ToList()[0];
                enemy.Attack.Value = new EncounterEntityAttack(enemy.Type.Attacks[0]);
                enemy.GetAttackTarget();
            }));
            Scenarios.Add(new SpeechScenario(SM.Game.PlayerParty.Members[0] as Character, 5185649015358044799));
            
            Scenarios.Add(new IndexScenario(17));
            var focusEncounterScenario = new TutorialScenario(3456267025081055873);
            // The enemy focus is attached to the text step with false; the following list entry
            // focuses enemy 0 with the single-argument constructor.
            focusEncounterScenario.AddScenario(new FocusEnemyScenario(0, false));
            Scenarios.Add(focusEncounterScenario);
            Scenarios.Add(new FocusEnemyScenario(0));
            // Subscribes the callback to pointer-enter on every enemy view in BattleController, so
            // hovering any enemy passes this step.
            Scenarios.Add(new ActionTriggerScenario((action) =>
            {
                BattleController.instance.Enemies.ForEach(view =>
                {
                    view.OnPointerEnterAction += (entityView) => {action();};
                });
            },5f));

            Scenarios.Add(new IndexScenario(19));
            Scenarios.Add(new UnlockUIScenario());
            Scenarios.Add(
                new ActionScenario(() =>
                {
                        // Built and played when the action runs, because the spell school views
                        // are read from BattleController.instance at that moment; it highlights
                        // the first spell school view of the first mage.
                        new FocusUIScenario(BattleController.instance.Mages[0].SpellSchoolsView.ViewsList[0].GetComponentInChildren<UIFocusObject>(true), true, true).Play();
                }));
            var SpellbookScenario = new TutorialScenario(8067953532725246597);
            Scenarios.Add(SpellbookScenario);
            Scenarios.Add(new TriggerFormScenario(typeof(UISpellbookEncounterForm), true));
            Scenarios.Add(new ActionScenario(() => { GM.UIManager.GetForm<UISpellbookEncounterForm>().UserCanClose = false; }));
            Scenarios.Add(new IndexScenario(21));
            ClearUIScenarions();
            Scenarios.Add(new SpeechScenario((SM.Game.PlayerParty.Members[0] as Character), 573964225485421193));

            Scenarios.Add(new IndexScenario(22));
            // Same single-choice pattern as the cauldron, over the known-spell list: if no view
            // holds Fire1 it logs a warning and falls back to the first known view, so one view is
            // still left available.
            Scenarios.Add(new ActionScenario(() =>
            {
                var spellBookForm = GM.UIManager.GetForm<UISpellbookEncounterForm>();
                if (spellBookForm == null) {
                    Debug.LogWarning("Tutorial: can't find UISpellbookEncounterForm to open");
                    return;
                }
                var spellView = spellBookForm.SpellTypeGroup_Known.ViewsList.Find(view => view.Data == GameData.ElementSpells_Obj.Fire1);
                if (spellView == null) {
                    Debug.LogWarning("Tutorial: can't find Fire1 spell");
                    spellView = spellBookForm.SpellTypeGroup_Known.ViewsList.First();
                }
                var focus = spellView.GetComponentInChildren<UIFocusObject>(true);
                focus.Show();
                new FocusUIScenario(focus, false, true).Play();
                spellBookForm.SpellTypeGroup_Known.ViewsList.ForEach(view =>
                {
                    view.AvaiableBlocksClick = true;
                    view.SetAvailable(view == spellView);
                });
            }));
            var tutorialScenario = new TutorialScenario(1726885940461124235);
            Scenarios.Add(tutorialScenario);
            Scenarios.Add(new TriggerFormScenario(typeof(UISpellbookEncounterForm), false));

            Scenarios.Add(new IndexScenario(23));
            ClearUIScenarions();
            // Sections 23 and 24 are each keyed to one PlayCardCommand, so the list advances once
            // per card played.
            Scenarios.Add(new FocusUIScenario("Character_Elements", false, false));
            Scenarios.Add(new TutorialScenario(9220875984788863629));
            Scenarios.Add(new TriggerCommandScenario(typeof(PlayCardCommand)));

            Scenarios.Add(new IndexScenario(25));
            ClearUIScenarions();
            Scenarios.Add(new SpeechScenario((SM.Game.PlayerParty.Members[0] as Character), 4032729598614190737));

            // IndexScenario(24) sits after 25; list order, not the marker number, decides which
            // plays first.
            Scenarios.Add(new IndexScenario(24));
            ClearUIScenarions();
            Scenarios.Add(new FocusUIScenario("Action_Cost", true, false));
            Scenarios.Add(new FocusUIScenario("Character_Elements", false, false));
            Scenarios.Add(new TutorialScenario(6915033183575816847));
            Scenarios.Add(new TriggerCommandScenario(typeof(PlayCardCommand)));

            Scenarios.Add(new IndexScenario(27));
            ClearUIScenarions();
            Scenarios.Add(new FocusUIScenario("Completed_Spell", true, true));
            Scenarios.Add(new TutorialScenario(8644416134301498005));
            // Any click on the first mage's spell scheme view passes this step; ?.Invoke skips a
            // null callback.
            Scenarios.Add(new ActionTriggerScenario((action) =>
            {
                BattleController.instance.Mages[0].SpellSchemeView.OnClick += () => { action?.Invoke(); };            
            }));

            Scenarios.Add(new IndexScenario(28));
            ClearUIScenarions();
            Scenarios.Add(new FocusEnemyScenario(0));
            Scenarios.Add(new TutorialScenario(6915034128906336919));
            // Keyed to EncounterDeathCommand, so the section passes when an enemy dies.
            Scenarios.Add(new TriggerCommandScenario(typeof(EncounterDeathCommand)));

            Scenarios.Add(new IndexScenario(29));
            ClearUIScenarions();
            Scenarios.Add(new SpeechScenario((SM.Game.PlayerParty.Members[0] as Character), 4032730534058015385));
            Scenarios.Add(new TriggerFormScenario(typeof(UIEncounterResultsForm), false));
            
            Scenarios.Add(new IndexScenario(30));
            Scenarios.Add(new FocusCoordsScenario(alchResource_coord));
            Scenarios.Add(new TutorialScenario(6338576574439635611,1));
            Scenarios.Add(new PartyPathToCoordScenario(alchResource_coord));
            Scenarios.Add(new TriggerCommandScenario(typeof(AddItemToInventoryCommand)));

            Scenarios.Add(new IndexScenario(31));
            ClearUIScenarions();
            Scenarios.Add(new SpeechScenario((SM.Game.PlayerParty.Members[0] as Character), 2303352542092147357));
            
            Scenarios.Add(new IndexScenario(32));
            Scenarios.Add(new FocusUIScenario("Alchemic_Cauldron", true, true));
            Scenarios.Add(new TutorialScenario(573970749464787615));
            Scenarios.Add(new TriggerFormScenario(typeof(UIAlchemyCauldronForm), true));
            Scenarios.Add(new ActionScenario(() => { GM.UIManager.GetForm<UIAlchemyCauldronForm>().UserCanClose = false; }));
            Scenarios.Add(new ActionScenario(() => { GM.UIManager.GetForm<UIAlchemyCauldronForm>().UserCanClose = false; }));
            
            ClearUIScenarions();
            Scenarios.Add(new IndexScenario(33));
            Scenarios.Add(new ActionScenario(() =>
            {
                var alchemyForm = GM.UIManager.GetForm<UIAlchemyCauldronForm>();
                if (alchemyForm == null) {
                    return;
                }
                // Here the chosen recipe is the first view whose items include both DemonMushroom
                // and AshesDead; the rest follows the cauldron pattern.
                var spellView = alchemyForm.ConcoctingController.RecipesGroup.ViewsList.Find(view => view.Data.Items.Contains(GameData.Items_Obj.DemonMushroom) && view.Data.Items.Contains(GameData.Items_Obj.AshesDead));
                var focus = spellView.GetComponentInChildren<UIFocusObject>(true);
                focus.Show();
                new FocusUIScenario(focus, false, true).Play();
                alchemyForm.ConcoctingController.RecipesGroup.ViewsList.ForEach(view =>
                {
                    view.AvaiableBlocksClick = true;
                    view.SetAvailable(view == spellView);
                });
            }));
            var scenario_Brew = new TutorialScenario(9220870218871814765);
            Scenarios.Add(scenario_Brew);
            // Same recipe-click trigger as for cooking, on the alchemy form; returns without
            // subscribing when the form isn't found.
            Scenarios.Add(new ActionTriggerScenario((action) =>
            {
                var alchemyForm = GM.UIManager.GetForm<UIAlchemyCauldronForm>();
                if (alchemyForm == null)
                { return; }
                alchemyForm.ConcoctingController.RecipesGroup.OnClickItem += recipe => {action();};
            }));

            Scenarios.Add(new IndexScenario(34));
            Scenarios.Add(new FocusUIScenario("Alchemy_Button", true, true));
            Scenarios.Add(new TutorialScenario(6915039858747652769, 1));
            Scenarios.Add(new TriggerCommandScenario(typeof(AddItemToInventoryCommand)));

            Scenarios.Add(new IndexScenario(35));
            ClearUIScenarions();
            Scenarios.Add(new SpeechScenario(SM.Game.PlayerParty.Members[0] as Character, 4609205025020852899));
            
            Scenarios.Add(new IndexScenario(36));
            ClearUIScenarions();
            Scenarios.Add(new FocusUIScenario("Close_Button", true, true));
            Scenarios.Add(new TutorialScenario(4032726840407898745));
            Scenarios.Add(new TriggerFormScenario(typeof(UIAlchemyCauldronForm), false));
            
            Scenarios.Add(new IndexScenario(37));
            ClearUIScenarions();
            Scenarios.Add(new SpeechScenario(SM.Game.PlayerParty.Members[0] as Character, 7491510058814618277));
            
            Scenarios.Add(new IndexScenario(38));
            ClearUIScenarions();
            Scenarios.Add(new TutorialScenario(5762128009877469863,1));
            Scenarios.Add(new FocusCoordsScenario(new HexCoord()));
            Scenarios.Add(new PartyPathToCoordScenario(ai2coord));
            // The encounter activation form appears after the party paths to the AI party with ID
            // 2; the next action stops it being closed by hand, leaving Button_Accept as the
            // focused way on.
            Scenarios.Add(new TriggerFormScenario(typeof(UIEncounterActivationForm), true));
            Scenarios.Add(new ActionScenario(() => { GM.UIManager.GetForm<UIEncounterActivationForm>().UserCanClose = false; }));

            Scenarios.Add(new IndexScenario(39));
            Scenarios.Add(new FocusUIScenario("Button_Accept", true, true));
           
            Scenarios.Add(new IndexScenario(40));
            // Each SpawnEnemyCommand trigger is followed by an action fixing one enemy's attack:
            // the first uses enemy 0 and the second enemy 1, so the second action needs two
            // enemies to exist by then.
            Scenarios.Add(new TriggerCommandScenario(typeof(SpawnEnemyCommand)));
            Scenarios.Add(new ActionScenario(() =>
            {
                var enemy = CardBattleState.instance.Enemies.Cast<EncounterEntity>().ToList()[0];
                enemy.Attack.Value = new EncounterEntityAttack(enemy.Type.Attacks[0]);
                enemy.GetAttackTarget();
            }));            
            Scenarios.Add(new TriggerCommandScenario(typeof(SpawnEnemyCommand)));
            Scenarios.Add(new ActionScenario(() =>
            {
                var enemy = CardBattleState.instance.Enemies.Cast<EncounterEntity>().ToList()[1];
                enemy.Attack.Value = new EncounterEntityAttack(enemy.Type.Attacks[0]);
                enemy.GetAttackTarget();
            }));
            
            // A second marker with Index 40; PlayScenario(40) uses List.Find and so always lands
            // on the earlier one.
            Scenarios.Add(new IndexScenario(40));
            ClearUIScenarions();
            Scenarios.Add(new SpeechScenario(SM.Game.PlayerParty.Members[0] as Character, 5762128716234046123));
            // Enqueues nine fixed cards behind whatever the first player mage's deck already
            // holds: five Heat1 and four Cold1, in the order Heat1, Heat1, Heat1, Cold1, Cold1,
            // Heat1, Cold1, Cold1, Heat1.
            Scenarios.Add(new ActionScenario(() =>
            {
                var mage = CardBattleState.instance.PlayerMages[0];
                mage.Deck.Enqueue(new PlayableCard(GameData.Cards_Obj.Heat1, mage));    
                mage.Deck.Enqueue(new PlayableCard(GameData.Cards_Obj.Heat1, mage));   
                mage.Deck.Enqueue(new PlayableCard(GameData.Cards_Obj.Heat1, mage));    
                mage.Deck.Enqueue(new PlayableCard(GameData.Cards_Obj.Cold1, mage));   
                mage.Deck.Enqueue(new PlayableCard(GameData.Cards_Obj.Cold1, mage));    
                
                mage.Deck.Enqueue(new PlayableCard(GameData.Cards_Obj.Heat1, mage));   
                mage.Deck.Enqueue(new PlayableCard(GameData.Cards_Obj.Cold1, mage));  
                mage.Deck.Enqueue(new PlayableCard(GameData.Cards_Obj.Cold1, mage));  
                mage.Deck.Enqueue(new PlayableCard(GameData.Cards_Obj.Heat1, mage));    
                
            }));
            
            Scenarios.Add(new IndexScenario(41));
              ClearUIScenarions();

            Scenarios.Add(new TutorialScenario(5762128716234046123));
            Scenarios.Add(new FocusUIScenario("Encounter_Substances", true, true) );
            Scenarios.Add(new TriggerFormScenario(typeof(UIInventoryItemSelectForm),true));
            Scenarios.Add(new ActionScenario(() =>
            {
                GM.UIManager.GetForm<UIInventoryItemSelectForm>().UserCanClose = false;
            }));
            
            Scenarios.Add(new IndexScenario(42));
            ClearUIScenarions();

            Scenarios.Add(new TutorialScenario(8644433298472385199,1));
            // Limits the item select form to the FetidHisser view. If no view matches, itemView is
            // null, the ?. chain shows nothing, and SetAvailable(view == null) marks every view
            // unavailable.
            Scenarios.Add(new ActionScenario(() =>
            {
                var inv = GM.UIManager.GetForm<UIInventoryItemSelectForm>();
                if (inv == null) {
                    return;
                }
                var itemGroup = inv.InventoryItemsGroup.ViewsList;
                var itemView = itemGroup.Find(view => view.Data.ItemType == GameData.Items_Obj.FetidHisser);
                itemView?.GetComponentInChildren<UIFocusObject>(true)?.Show();
                itemGroup.ForEach(view =>
                {
                    view.AvaiableBlocksClick = true;
                    view.SetAvailable(view == itemView);
                });
            }));
            
            Scenarios.Add(new FocusUIScenario("Use_Slot", false, false));
            Scenarios.Add(new TriggerCommandScenario(typeof(AddItemToEncounterCommand)));
            
            Scenarios.Add(new IndexScenario(43));
            ClearUIScenarions();
            
            Scenarios.Add(new SpeechScenario(SM.Game.PlayerParty.Members[0] as Character, 7491512352507116209));
            
            Scenarios.Add(new IndexScenario(44));
            Scenarios.Add(
                new ActionScenario(() =>
                {
                    new FocusUIScenario(BattleController.instance.Mages[0].SpellSchoolsView.ViewsList[0].GetComponentInChildren<UIFocusObject>(true), true, true).Play();
                }));
            
            
            var SpellbookScenario19 = new TutorialScenario(4609208868645583539);
            Scenarios.Add(SpellbookScenario19);
            Scenarios.Add(new TriggerFormScenario(typeof(UISpellbookEncounterForm), true));
            Scenarios.Add(new ActionScenario(() => { GM.UIManager.GetForm<UISpellbookEncounterForm>().UserCanClose = false; }));

            ClearUIScenarions();
            // Fire1 again with the single-choice pattern, this time without the warning and
            // fallback used in the IndexScenario(22) section.
            Scenarios.Add(new ActionScenario(() =>
            {
                var spellBookForm = GM.UIManager.GetForm<UISpellbookEncounterForm>();
                if (spellBookForm == null) {
                    return;
                }
                var spellView = spellBookForm.SpellTypeGroup_Known.ViewsList.Find(view => view.Data == GameData.ElementSpells_Obj.Fire1);
                spellView.GetComponentInChildren<UIFocusObject>(true)?.Show();
                spellBookForm.SpellTypeGroup_Known.ViewsList.ForEach(view =>
                {
                    view.AvaiableBlocksClick = true;
                    view.SetAvailable(view == spellView);
                });
            }));
            Scenarios.Add(new TriggerFormScenario(typeof(UISpellbookEncounterForm), false));
            // Blockers are destroyed before the step keyed to the enemy's death.
            Scenarios.Add(new ActionScenario(DestroyAllBlockers));
            Scenarios.Add(new TriggerCommandScenario(typeof(EncounterDeathCommand)));

            Scenarios.Add(new IndexScenario(50));
            ClearUIScenarions();
            Scenarios.Add(new SpeechScenario(SM.Game.PlayerParty.Members[0] as Character, 6338596243966081721));

            Scenarios.Add(new IndexScenario(51));
            Scenarios.Add(new TutorialScenario(2879832819843087035));
            Scenarios.Add(new FocusUIScenario("End_Round", true, true));
            // The predicate skips NextPhaseCommands whose Phase isn't a PlayerPhase: as gives null
            // for other phases, so only a change into a player phase passes.
            Scenarios.Add(new TriggerCommandScenario(typeof(NextPhaseCommand), command => ((command as NextPhaseCommand).Phase as PlayerPhase) != null));

            Scenarios.Add(new IndexScenario(52));
            ClearUIScenarions();
            Scenarios.Add(
                new ActionScenario(() =>
                {
                    
                    // Same direct focus as in the IndexScenario(19) section, but on the mage's
                    // second spell school view, index 1.
                    new FocusUIScenario(BattleController.instance.Mages[0].SpellSchoolsView.ViewsList[1].GetComponentInChildren<UIFocusObject>(true), true, true).Play();
             }));
            
            
            Scenarios.Add(new SpeechScenario(SM.Game.PlayerParty.Members[0] as Character, 5762136899383802557));

            Scenarios.Add(new TriggerFormScenario(typeof(UISpellbookEncounterForm), true));
            Scenarios.Add(new ActionScenario(() => { GM.UIManager.GetForm<UISpellbookEncounterForm>().UserCanClose = false; }));

            ClearUIScenarions();
            Scenarios.Add(new TutorialScenario(4032755414566320831));
            Scenarios.Add(new ActionScenario(() =>
            {
                var spellBookForm = GM.UIManager.GetForm<UISpellbookEncounterForm>();
                if (spellBookForm == null) {
                    return;
                }
                // Frost1 takes Fire1's place in the single-choice pattern; the section is keyed to
                // PlayCardCommand.
                var spellView = spellBookForm.SpellTypeGroup_Known.ViewsList.Find(view => view.Data == GameData.ElementSpells_Obj.Frost1);
                spellView.GetComponentInChildren<UIFocusObject>(true)?.Show();
                spellBookForm.SpellTypeGroup_Known.ViewsList.ForEach(view =>
                {
                    view.AvaiableBlocksClick = true;
                    view.SetAvailable(view == spellView);
                });
            }));

            Scenarios.Add(new TriggerCommandScenario(typeof(PlayCardCommand)));
            
            Scenarios.Add(new IndexScenario(57));
            ClearUIScenarions();

            Scenarios.Add(new TutorialScenario(8067982637529053893));
            Scenarios.Add(new ActionScenario(() =>
            {
                // Shows the focus object under the first mage's draw-new-hand button; the next
                // step is keyed to DrawNewHandCommand.
                var button = BattleController.instance.Mages[0].DrawNewHand_Button;
                button.GetComponentInChildren<UIFocusObject>(true)?.Show();
            }));
            Scenarios.Add(new TriggerCommandScenario(typeof(DrawNewHandCommand)));

            Scenarios.Add(new IndexScenario(59));
            ClearUIScenarions();
            Scenarios.Add(new SpeechScenario(SM.Game.PlayerParty.Members[0] as Character, 4032758121621830345));
            
            Scenarios.Add(new IndexScenario(60));
            ClearUIScenarions();
            Scenarios.Add(new TutorialScenario(7491522962649201355));
            Scenarios.Add(new TriggerCommandScenario(typeof(PlaySpellCommand)));
            
            Scenarios.Add(new IndexScenario(61));
            ClearUIScenarions();
            Scenarios.Add(new TutorialScenario(2303376437193685709,1));
            Scenarios.Add(new TriggerFormScenario(typeof(UIEncounterResultsForm), false));
            
            Scenarios.Add(new IndexScenario(62));
            ClearUIScenarions();
            Scenarios.Add(new SpeechScenario(SM.Game.PlayerParty.Members[0] as Character, 8646275323543632508));

            Scenarios.Add(new IndexScenario(63));
            ClearUIScenarions();
            Scenarios.Add(new TutorialScenario(6916898546980960894));
            Scenarios.Add(new ActionScenario(() =>
            {
                // Checks that UIGameCoreForm is registered but reads the pointmen list from
                // UIPointMenController.instance; the first pointman view is the only one left
                // available.
                var mainForm = GM.UIManager.GetForm<UIGameCoreForm>();
                if (mainForm == null) {
                    return;
                }
                var pointmanGroup = UIPointMenController.instance.PointmenCharactersGroup.ViewsList;
                var itemView = pointmanGroup.First();
                itemView?.GetComponentInChildren<UIFocusObject>(true)?.Show();
                pointmanGroup.ForEach(view =>
                {
                    view.AvaiableBlocksClick = true;
                    view.SetAvailable(view == itemView);
                });
            }));
            Scenarios.Add(new TriggerFormScenario(typeof(UICharacterProfileForm), true));
            
            Scenarios.Add(new IndexScenario(64));
            ClearUIScenarions();
            var tutorial_Bloodplaster = new TutorialScenario(575830455302765184,1);
            Scenarios.Add(tutorial_Bloodplaster);
            // Bloodplaster is the only selectable item in the profile inventory; the section is
            // keyed to ConsumeItemCommand.
            Scenarios.Add(new ActionScenario(() =>
            {
                var inv = GM.UIManager.GetForm<UICharacterProfileForm>();
                if (inv == null) {
                    return;
                }
                var itemGroup = inv.InventoryView.ItemsGroup.ViewsList;
                var itemView = itemGroup.Find(view => view.Data.ItemType == GameData.Items_Obj.Bloodplaster);
                itemView?.GetComponentInChildren<UIFocusObject>(true)?.Show();
                itemGroup.ForEach(view =>
                {
                    view.AvaiableBlocksClick = true;
                    view.SetAvailable(view == itemView);
                });
            }));
            Scenarios.Add(new TriggerCommandScenario(typeof(ConsumeItemCommand)));
            
            Scenarios.Add(new IndexScenario(65));
            ClearUIScenarions();
            Scenarios.Add(new SpeechScenario(SM.Game.PlayerParty.Members[0] as Character, 8069820523669174916));
            
            Scenarios.Add(new IndexScenario(66));
            ClearUIScenarions();
            Scenarios.Add(new SpeechScenario(SM.Game.PlayerParty.Members[0] as Character, 575831946108746374));
            
            Scenarios.Add(new IndexScenario(67));
            ClearUIScenarions();
            var tutorial_SoldierAmulet = new TutorialScenario(4034595206470056578,1);
            Scenarios.Add(tutorial_SoldierAmulet);
            Scenarios.Add(new ActionScenario(() =>
            {
                var inv = GM.UIManager.GetForm<UICharacterProfileForm>();
                if (inv == null) {
                    return;
                }
                var itemGroup = inv.InventoryView.ItemsGroup.ViewsList;
                var itemView = itemGroup.Find(view => view.Data.ItemType == GameData.Items_Obj.SoldiersAmulet);
                itemView?.GetComponentInChildren<UIFocusObject>(true)?.Show();
                itemGroup.ForEach(view =>
                {
                    view.AvaiableBlocksClick = true;
                    view.SetAvailable(view == itemView);
                });
            }));
            Scenarios.Add(new FocusUIScenario("Equipment_Slot", false, false));
            // Watches every party member's Equipment with UniRx ObserveEveryValueChanged, which
            // emits the current value on subscribe and then each change; any non-null value calls
            // the callback, so a member already holding equipment passes this step at once.
            Scenarios.Add(new ActionTriggerScenario((action) =>
            {
                SM.Game.PlayerParty.Members.Cast<Character>().ForEach(character =>
                {
                    character.ObserveEveryValueChanged(c => c.Equipment).Subscribe(item =>
                    {
                        if (item != null)
                        { action?.Invoke(); }
                    });
                });
            }));
            
            Scenarios.Add(new IndexScenario(68));
            ClearUIScenarions();
            Scenarios.Add(new SpeechScenario(SM.Game.PlayerParty.Members[0] as Character, 8646284436970093194));
            
            Scenarios.Add(new IndexScenario(69));
            ClearUIScenarions();
            Scenarios.Add(new SpeechScenario(SM.Game.PlayerParty.Members[0] as Character, 9222745356454738572));
            
            Scenarios.Add(new IndexScenario(70));
            ClearUIScenarions();
            var tutorial_Cheerblossom = new TutorialScenario(7493362528637958792,1);
            Scenarios.Add(tutorial_Cheerblossom);
            Scenarios.Add(new ActionScenario(() =>
            {
                var inv = GM.UIManager.GetForm<UICharacterProfileForm>();
                if (inv == null) {
                    return;
                }
                var itemGroup = inv.InventoryView.ItemsGroup.ViewsList;
                var itemView = itemGroup.Find(view => view.Data.ItemType == GameData.Items_Obj.Cheerblossom);
                itemView?.GetComponentInChildren<UIFocusObject>(true)?.Show();
                itemGroup.ForEach(view =>
                {
                    view.AvaiableBlocksClick = true;
                    view.SetAvailable(view == itemView);
                });
            }));
            Scenarios.Add(new FocusUIScenario("Use_Slot", false, false));
            Scenarios.Add(new TriggerCommandScenario(typeof(ConsumeItemCommand)));
           
            Scenarios.Add(new IndexScenario(71));
            ClearUIScenarions();
            Scenarios.Add(new SpeechScenario(SM.Game.PlayerParty.Members[0] as Character, 1728757900813482638));
            Scenarios.Add(new TriggerFormScenario(typeof(UICharacterProfileForm),false));

            
            Scenarios.Add(new IndexScenario(72));
            ClearUIScenarions();
            
            Scenarios.Add(new FocusCoordsScenario(cageCoord));
            Scenarios.Add(new PartyPathToCoordScenario(cageCoord));
            // The cage location was found by interest point type; the section ends on
            // AddNewCharacterCommand after the activation form's Button_Accept.
            Scenarios.Add(new TutorialScenario(5763983283593427600,1));
            Scenarios.Add(new TriggerFormScenario(typeof(UIInterestPointActivationForm), true));
            Scenarios.Add(new ActionScenario(() => { GM.UIManager.GetForm<UIInterestPointActivationForm>().UserCanClose = false; }));
            Scenarios.Add(new FocusUIScenario("Button_Accept", true, true));
            Scenarios.Add(new TriggerCommandScenario(typeof(AddNewCharacterCommand)));
           
            Scenarios.Add(new IndexScenario(73));
            ClearUIScenarions();

            // From here the SpeechScenario overload taking an int is used instead of one taking a
            // Character.
            Scenarios.Add(new SpeechScenario(1, 6916905195714525842));
            // Keyed to one more AddNewCharacterCommand before the next speech.
            Scenarios.Add(new TriggerCommandScenario(typeof(AddNewCharacterCommand)));
            
              Scenarios.Add(new IndexScenario(74));
             ClearUIScenarions();
            Scenarios.Add(new SpeechScenario(2, 5763983916536248980));

        
            Scenarios.Add(new IndexScenario(75));
            ClearUIScenarions();

            Scenarios.Add(new FocusCoordsScenario());
            // The map is locked only while this step waits; ConsumeItemCommands for items other
            // than Butterflies fail the predicate and don't advance the list.
            Scenarios.Add(new LockMapScenario(true));
            Scenarios.Add(new TutorialScenario(575838642736544406,1));
            Scenarios.Add(new TriggerCommandScenario(
                typeof(ConsumeItemCommand),
                command => ((command as ConsumeItemCommand).Item.ItemType == GameData.Items_Obj.Butterflies)
            ));
            Scenarios.Add(new LockMapScenario(false));
            

            Scenarios.Add(new IndexScenario(78));
             ClearUIScenarions();
            Scenarios.Add(new SpeechScenario(2, 9222750411079367322));

            
            Scenarios.Add(new IndexScenario(79));
            ClearUIScenarions();

            Scenarios.Add(new FocusCoordsScenario(exit_Coord));
            Scenarios.Add(new TutorialScenario(8069828646937180824, 1));
            Scenarios.Add(new PartyPathToCoordScenario(exit_Coord));
            // Passes only for a non-AI player's MoveCommand whose Coord equals exit_Coord, so AI
            // parties moving there don't count.
            Scenarios.Add(new TriggerCommandScenario(
                typeof(MoveCommand),
                command => ((command as MoveCommand).Coord == exit_Coord && (command as MoveCommand).Player.AI == false)
                ));
            
             Scenarios.Add(new IndexScenario(80));
            ClearUIScenarions();
            Scenarios.Add(new SpeechScenario(2, 1728760788717091484));
            
            Scenarios.Add(new IndexScenario(81));
            ClearUIScenarions();
            
            
            Scenarios.Add(new TutorialScenario(1152300168402909854));
            Scenarios.Add(new FocusUIScenario("End_Day", true, true));
            // Sets the AI party with ID 3, cast to CreatureParty, to attack the player party
            // before the day ends.
            Scenarios.Add(new ActionScenario(() =>
            {
                (SM.Game.Map.AIParties.Find(party => party.ID == 3L) as CreatureParty).BehaviourController.SetAttackBehaviour(SM.Game.PlayerParty);
            }));
            // Two identical triggers in a row: the list advances only after two NextPhaseCommands
            // into a player phase, one per step.
            Scenarios.Add(new TriggerCommandScenario(typeof(NextPhaseCommand), command => ((command as NextPhaseCommand).Phase as PlayerPhase) != null));
            Scenarios.Add(new TriggerCommandScenario(typeof(NextPhaseCommand), command => ((command as NextPhaseCommand).Phase as PlayerPhase) != null));
            
            Scenarios.Add(new IndexScenario(91));
            ClearUIScenarions();
            Scenarios.Add(new SpeechScenario(0, 7493370107814165168));
            
            Scenarios.Add(new IndexScenario(92));
            ClearUIScenarions();
            Scenarios.Add(new FocusUIScenario("Retreat_Party", true, true));
            Scenarios.Add(new TutorialScenario(2881684310708271794, 1));
            
            // Keyed to NextStateCommand, which the Retreat_Party focus above leads to.
            Scenarios.Add(new TriggerCommandScenario(typeof(NextStateCommand)));
            
            Scenarios.Add(new IndexScenario(93));
            ClearUIScenarions();
            Scenarios.Add(new SpeechScenario(1, 1728763005380213428));
            
            Scenarios.Add(new IndexScenario(94));
            ClearUIScenarions();
            // Lore steps here pass 0 as the first argument and false as the last, unlike the
            // opening LoreScenario.
            Scenarios.Add(new LoreScenario(0, 7493370704405150390, false));
            
            Scenarios.Add(new IndexScenario(95));
            ClearUIScenarions();
            Scenarios.Add(new LoreScenario(0, 2881684861210606264, false));
            Scenarios.Add(new ActionScenario(()=>
            {
                // This is the last step. Unloading the game stops the tutorial and clears it, so
                // this step's Finish finds no tutorial to report to.
                GM.GameManager.ShowMainMenu();
            }));
        }
    
        /// <summary>
        /// Appends the same reset pair that Stop plays, TutorialScenario(0) and a FocusUIScenario
        /// with an empty key, as two separate list steps; it only makes sense while CreateScenarios
        /// is filling the list.
        /// </summary>
        private void ClearUIScenarions()
        {
            Scenarios.Add(new TutorialScenario(0));
            Scenarios.Add(new FocusUIScenario("", true, true));
        }

        /// <summary>
        /// Destroys each object in Blockers with UnityEngine.Object.Destroy, which takes effect
        /// after the current update; the list itself is not cleared.
        /// </summary>
        public void DestroyAllBlockers()
        {
            Blockers.ForEach(Object.Destroy);
        }
        
        /// <summary>
        /// Forwards to Current only; with no active step the hide is ignored.
        /// </summary>
        private void OnFormHide(UIForm form)
        {
            Current?.OnFormHide(form);
        }

        private void OnFormShow(UIForm form)
        {
            Current?.OnFormShow(form);
        }

        /// <summary>
        /// Returns the entry after Current, or null when Current is null or last. Example: with 10
        /// entries and Current at position 9, 9 + 1 &lt; 10 is false, so null comes back and
        /// PlayScenario leaves Current null.
        /// </summary>
        private BaseScenario NextScenario()
        {
            if (Current == null) {
                return null;
            }

            return Scenarios.IndexOf(Current) + 1 < Scenarios.Count ? Scenarios[Scenarios.IndexOf(Current) + 1] : null;
        }

        /// <summary>
        /// Sets Current at once and plays it after 0.1 seconds of unscaled time, since the last
        /// DelayedCall argument ignores Time.timeScale. The callback reads Current when it fires,
        /// not the argument, so if Current is replaced within the delay the newer step is played. A
        /// null argument just clears Current.
        /// </summary>
        public void PlayScenario(BaseScenario scenario)
        {
            Current = scenario;
            if (Current != null) {
                DOVirtual.DelayedCall(0.1f, () =>
                {
                Current.Play();
                }, true);
            }
        }

        /// <summary>
        /// Coroutine form of playing a step: yields one WaitForUpdate, then plays the scenario
        /// unless it is null; unlike PlayScenario it leaves Current untouched.
        /// </summary>
        IEnumerator PlayCoroutine(BaseScenario scenario)
        {
            yield return new WaitForUpdate();
            scenario?.Play();
        }

        /// <summary>
        /// The active step sees each command before the deck patch runs; the patch reacts only to
        /// SpawnMageCommand and only once ShouldPatchMageDeck is on.
        /// </summary>
        private void OnCommandExecute(ICommand command)
        {
            Current?.OnCommandExecute(command);
            if (ShouldPatchMageDeck)
            {
                if (command is SpawnMageCommand spawncommand)
                {
                    PatchMageDeck(spawncommand);
                }
            }
        }
        /// <summary>
        /// Reorders a freshly spawned mage's deck so its first nine cards follow the sequence
        /// below, but only when the mage's character knows spells named Fire1 and Frost1. The logs
        /// show the target order and then the resulting deck's card names.
        /// </summary>
        private void PatchMageDeck(SpawnMageCommand spawncommand)
        {
            clList<SpellType> known = spawncommand.Mage.Character.SpellSystem.KnownSpells;
            // Missing either spell returns early and leaves the deck as spawned.
            if (!known.Any(x => x.EditorObjectName == "Fire1") || !known.Any(x => x.EditorObjectName == "Frost1"))
            {
                return;
            }
            // expected deck
            string[] deck = {"Heat1",
                            "Heat1",
                            "Acceleration1",
                            "Convergence1",
                            "Cold1",
                            "Clarity1",
                            "Convergence1",
                            "Cold1",
                            "Acceleration1"};
            Debug.Log($"Tutorial.PatchMageDeck Start patching to preinsert {string.Join(",", deck)}");
            PreinsertCardsForMage(spawncommand.Mage, deck);
            string mydeck = string.Join(",", spawncommand.Mage.Deck.Select(card => card.CardType.EditorObjectName));
            Debug.Log($"Tutorial.PatchMageDeck Final deck: {mydeck}");
        }

        private void OnStateExecute(State state)
        {
            Current?.OnStateExecute(state);
        }

        /// <summary>
        /// With no Current, ?? turns the null result into true, so every command is allowed.
        /// </summary>
        private bool CanExecuteCommand(ICommand command)
        {
            return Current?.CanExecuteCommand(command) ?? true;
        }

        /// <summary>
        /// Advances only if the reporting step is Current; a report from a step played outside the
        /// list or from an earlier step is ignored. This is the only place in this class where the
        /// list moves forward by itself.
        /// </summary>
        public void OnFinish(BaseScenario scenario)
        {
            if (Current != scenario) {
                return;
            }
            PlayScenario(NextScenario());
        }

        /// <summary>
        /// Jumps to the marker whose Index equals the argument, found by value with List.Find so
        /// the first match wins; an unknown index does nothing. The jump goes through
        /// GM.TutorialManager.Tutorial, and playing continues from the marker's position in list
        /// order.
        /// </summary>
        public void PlayScenario(int index)
        {
            BaseScenario scenario = Scenarios.Find(item => (item as IndexScenario)?.Index == index);
            if (scenario == null) {
                return;
            }
            GM.TutorialManager.Tutorial.PlayScenario(scenario);
        }

        /// <summary>
        /// Resets each step in the list; Current and the hooks from Start are left as they are.
        /// </summary>
        public void Reset()
        {
            Scenarios.ForEach(scenario => {scenario.Reset();});
        }

        /// <summary>
        /// Clears Current, so the hooks from Start stay attached but allow every command and
        /// forward nothing, then plays one-off steps with the same arguments the list uses at its
        /// reset and unlock points. If those steps report to OnFinish, Current no longer matches
        /// them and they are ignored.
        /// </summary>
        public void Stop()
        {
            Current = null;
            
            new TutorialScenario(0).Play();
            new FocusUIScenario("", true, true).Play();
            new LockMapScenario(false).Play();
            new UnlockUIScenario().Play();
            new AllowHideFormsScenario(true).Play();
        }


        /// <summary>
        /// Off until the action in the IndexScenario(14) section sets it; read in OnCommandExecute,
        /// and nothing in this class clears it, Stop and Reset included.
        /// </summary>
        public bool ShouldPatchMageDeck = false;
        /// <summary>
        /// Rebuilds mage.Deck: the named cards first in the given order, then the rest in their
        /// previous order. Example: deck A, Heat1, Cold1, Heat1, B with names Heat1, Cold1 becomes
        /// Heat1, Cold1, A, Heat1, B, since each name removes only the first match from the copy.
        /// Every name must still find a card in the copy, repeats counted.
        /// </summary>
        private void PreinsertCardsForMage(Mage mage, IEnumerable<string> cardnames)
        {
            
            var queue = mage.Deck;
            // The snapshot is taken before Clear empties the queue; the copy is then consumed by
            // RemoveByName.
            var list = queue.ToList();
            queue.Clear();
            
            // insert desired cards in the right order
            foreach (string name in cardnames)
            {
                queue.Enqueue(RemoveByName(list,name));
            }
            
            // insert remaining cards
            foreach (var card in list)
            {
                queue.Enqueue(card);
            }
        }
        /// <summary>
        /// Removes and returns the first CardType whose EditorObjectName matches; FindIndex gives
        /// -1 when none does, and list[-1] throws ArgumentOutOfRangeException.
        /// </summary>
        private static CardType RemoveByName(List<CardType> list, string name)
        {
            var index = list.FindIndex(x => x.EditorObjectName == name);
            var card = list[index];
            list.RemoveAt(index);
            return card;
        }
        /// <summary>
        /// Same steps for PlayableCards, matching through each card's CardType; this is the
        /// overload PreinsertCardsForMage calls, since mage.Deck holds PlayableCards.
        /// </summary>
        private static PlayableCard RemoveByName(List<PlayableCard> list, string name)
        {
            var index = list.FindIndex(x => x.CardType.EditorObjectName == name);
            var card = list[index];
            list.RemoveAt(index);
            return card;
        }
    }
}
