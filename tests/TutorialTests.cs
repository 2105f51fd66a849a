using System;
using System.Collections.Generic;
using System.Linq;
using Cards;
using LogicEngine;
using UnityEngine;
using Player = UnityEngine.StandIn.Player;
using VALSAFEN;
using VALSAFEN.UI;
using Xunit;
using static GameTests.GameBoot;

namespace GameTests
{
    /// <summary>The tutorial, from the main menu's handler, played the way the player's handlers play it.</summary>
    public class TutorialTests
    {
        static Tutorial T => GM.TutorialManager.Tutorial;

        /// <summary>The step playing, after the last IndexScenario passed, for failure messages.</summary>
        static string At()
        {
            if (T?.Current == null)
                return "no step";
            int pos = T.Scenarios.IndexOf(T.Current);
            var index = T.Scenarios.Take(pos + 1).LastOrDefault(s => s.GetType().Name == "IndexScenario");
            return $"index {index} step {pos} {T.Current.GetType().Name} state={SM.GameLogic?.CurrentState}";
        }

        /// <summary>The list position of IndexScenario n.</summary>
        static int Pos(int n) => T.Scenarios.FindIndex(s => s.GetType().Name == "IndexScenario" && s.ToString() == n.ToString());

        /// <summary>True once the tutorial has played past IndexScenario n and waits on a step of the given kind.</summary>
        static bool Waits(int n, string kind) => T?.Current != null && T.Scenarios.IndexOf(T.Current) > Pos(n) && T.Current.GetType().Name == kind;

        /// <summary>Runs frames until an action step after IndexScenario n has played (0.1 s after it is current).</summary>
        static void Played(int n, Func<bool> idle = null)
        {
            Play(() => Waits(n, "ActionTriggerScenario") && (idle?.Invoke() ?? true));
            Player.RunUntil(() => false, 10);
        }

        /// <summary>Runs frames until cond, the player reading and closing each speech and lore form as it shows.</summary>
        static void Play(Func<bool> cond, int frames = 1200)
        {
            Assert.True(Player.RunUntil(() =>
            {
                var name = T?.Current?.GetType().Name;
                if (name == "SpeechScenario")
                    Close(GM.UIManager.GetForm<UICharacterSpeechForm>());
                if (name == "LoreScenario")
                {
                    Close(GM.UIManager.GetForm<UIChapterIntroForm>());
                    Close(GM.UIManager.GetForm<UIChapterOutroForm>());
                }
                return cond();
            }, frames), At());
        }

        static void Close(UIForm form)
        {
            if (form != null && form.Visible)
                form.Hide();
        }

        /// <summary>A button of the map screen (UIGameCoreForm), or of its party view.</summary>
        static void Core(string button, bool partyView = false)
        {
            var core = GM.UIManager.GetForm<UIGameCoreForm>();
            GameBoot.Click(partyView ? core.PartyView : core, button);
        }

        /// <summary>The End Day button where the tutorial focuses it (its End_Day focus object shown).</summary>
        static void EndDayWhereFocused()
        {
            var focus = GM.FocusManager.GetAllFocusObjects("End_Day").Single();
            Assert.True(focus.Visible, At());
            GameBoot.Click(focus.transform.parent);
        }

        /// <summary>
        /// Selects the party and clicks the target hex until done (or the party stands there),
        /// ending the day whenever the move points run short.
        /// </summary>
        static void Walk(HexCoord target, Func<bool> done = null)
        {
            var party = SM.Game.PlayerParty;
            done ??= () => party.Coord == target;
            for (int day = 0; day < 6 && !done(); day++)
            {
                GM.EventManager.OnMapCoordLeftClick(party.Coord);
                GM.EventManager.OnMapCoordLeftClick(target);
                if (Player.RunUntil(() => done() || Idle(), 600) && done())
                    break;
                if (Player.RunUntil(done, 60))
                    break;
                int round = SM.Game.Round;
                Core("EndDayButton");
                Play(() => done() || SM.Game.Round == round + 1 && Idle(), 600);
            }
            Assert.True(done(), At());
        }

        /// <summary>True once the tutorial has played past IndexScenario n.</summary>
        static bool Past(int n) => T?.Current != null && T.Scenarios.IndexOf(T.Current) > Pos(n);

        /// <summary>The cheat terminal's "Tutorial n".</summary>
        static void Jump(int n) => CommandTerminal.Terminal.Shell.RunCommand("Tutorial " + n);

        /// <summary>The OK button of a confirmation dialog.</summary>
        static void Ok<TForm>() where TForm : UIModalDialogForm
        {
            var form = GM.UIManager.GetForm<TForm>();
            Assert.True(form != null, At());
            GameBoot.Click(form.ButtonOk.Button);
        }

        /// <summary>The party retreats (Retreat, then OK) unless it has won; the end form's and the results' Confirm take it back to the map.</summary>
        static void LeaveBattle(bool retreat = true)
        {
            if (retreat)
            {
                Play(BattleIdle);
                GameBoot.Click(BattleController.instance.RetreatButton);
                Ok<UIRetreatConfirmationForm>();
            }
            Play(() => GM.UIManager.GetForm<UIEncounterEndForm>()?.Visible == true);
            GameBoot.Click(GM.UIManager.GetForm<UIEncounterEndForm>().ConfirmButton);
            GameBoot.Click(GM.UIManager.GetForm<UIEncounterResultsForm>().ConfirmButton);
            Play(() => GM.IsMapActive() && Idle());
        }

        static Mage FirstMage => CardBattleState.instance.PlayerMages[0];

        /// <summary>The first mage's spell school opens the spellbook at IndexScenario n; the spell left available is clicked.</summary>
        static void PickSpell(int n, int school)
        {
            Play(() => Waits(n, "TriggerFormScenario") && BattleIdle());
            GameBoot.Click(BattleController.instance.Mages[0].SpellSchoolsView.ViewsList[school]);
            var book = GM.UIManager.GetForm<UISpellbookEncounterForm>();
            Play(() => book.SpellTypeGroup_Known.ViewsList.Any(v => v.AvaiableBlocksClick) && T.Current.GetType().Name.StartsWith("Trigger"));
            GameBoot.Click(book.SpellTypeGroup_Known.ViewsList.First(v => v.Available));
            Play(() => SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning);
        }

        /// <summary>The first mage plays a card of its hand onto its spell scheme: the card's view clicked, then the scheme.</summary>
        static void PlayACard()
        {
            var card = FirstMage.Hand.First(c => FirstMage.SpellScheme.Value.CanAddCard(c.CardType));
            GameBoot.Click(BattleController.instance.Mages[0].Cards.Single(v => v.Data == card));
            GameBoot.Click(BattleController.instance.Mages[0].SpellSchemeView);
            Play(() => SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning);
        }

        /// <summary>The first enemy's click casts the selected complete scheme at it.</summary>
        static void CastAtTheEnemy()
        {
            GameBoot.Click(BattleController.instance.Enemies.First(v => v.Data != null));
            Play(() => SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning);
        }

        /// <summary>The first mage plays cards onto its picked spell until complete, then clicks the scheme and casts it at the first enemy.</summary>
        static void CastASpell()
        {
            while (!FirstMage.SpellScheme.Value.IsComplete.Value)
                PlayACard();
            GameBoot.Click(BattleController.instance.Mages[0].SpellSchemeView);
            CastAtTheEnemy();
        }

        /// <summary>Once IndexScenario n leaves one recipe available, it is clicked, then (n + 1) Craft.</summary>
        static clItemType Craft(UIConcoctingController pot, int n)
        {
            Played(n);
            var recipe = pot.RecipesGroup.ViewsList.First(v => v.Available);
            GameBoot.Click(recipe);
            Play(() => Waits(n + 1, "TriggerCommandScenario"));
            GameBoot.Click(pot.CraftButton);
            return recipe.Data.GetItem();
        }

        /// <summary>A click on the first pointman's view opens its profile.</summary>
        static UICharacterProfileForm Profile()
        {
            GameBoot.Click(UIPointMenController.instance.PointmenCharactersGroup.ViewsList.First(v => v.Available));
            return GM.UIManager.GetForm<UICharacterProfileForm>();
        }

        /// <summary>The profile's double click on an inventory item, confirmed where asked.</summary>
        static void Use(UICharacterProfileForm profile, clItemType type)
        {
            profile.CharacterView.TryConsumeItem(SM.Game.PlayerParty.Inventory.Items.First(i => i.ItemType == type));
            if (GM.UIManager.GetForm<UIConsumptionConfirmationForm>()?.Visible == true)
                Ok<UIConsumptionConfirmationForm>();
        }

        [Fact]
        public void TutorialButtonLoadsTheTutorialMapAndPlaysItsScenarios()
        {
            GameBoot.Ensure();
            bool askFlag = GM.UserConfigManager.GetFlag("DO_NOT_ASK_TUTORIAL_START");
            bool consumeFlag = GM.UserConfigManager.GetFlag("DO_NOT_SHOW_CONSUMTION_CONFIRMATION");
            try
            {
                GameBoot.Click(GM.UIManager.GetForm<UIMainMenuForm>().TutorialButton);
                Play(() => T?.Current != null && T.Current != T.Scenarios[0], 600);
                Assert.Equal(TutorialManager.TutorialMapID, SM.Game.Map.ID);
                // The first scenario has played: it turned the consumption confirmation back on.
                Assert.False(GM.UserConfigManager.GetFlag("DO_NOT_SHOW_CONSUMTION_CONFIRMATION"));
                Assert.True(GM.UserConfigManager.GetFlag("DO_NOT_ASK_TUTORIAL_START"));
                var map = SM.Game.Map;
                var party = SM.Game.PlayerParty;
                HexCoord Deposit(clItemGroup group) => map.Locations.OfType<Deposit>().First(d => d.ResourceItem.Groups.Contains(group)).Coord;

                // 3: the day ends (End_Day, where it is focused), the party view shows the new day's move points; 5: the party walks to the food deposit and gathers it.
                Play(() => Waits(3, "TriggerCommandScenario"));
                EndDayWhereFocused();
                Play(() => Waits(5, "TriggerCommandScenario") && Idle());
                Assert.Equal(party.MovePointsLeft.ToString(), GM.UIManager.GetForm<UIGameCoreForm>().PartyView.ActionPointsView.CurrentValueText.TextMeshProUGUI.text);
                Walk(Deposit(GameData.ItemGroups_Obj.FoodResources));
                // 7: the cooking pot opens (the party view's button); 8, 9: the RawMeat recipe is cooked; 11: the meal eaten; 13: the pot closed.
                Play(() => Waits(7, "TriggerFormScenario"));
                Core("CookingButton", true);
                var pot = GM.UIManager.GetForm<UIFoodCauldronForm>();
                var meal = Craft(pot.ConcoctingController, 8);
                Play(() => Waits(11, "TriggerFormScenario"));
                pot.TryConsumeItem(party.Inventory.FindItem(meal));
                Play(() => Waits(11, "TriggerCommandScenario"));
                Ok<UIConsumptionConfirmationForm>();
                Play(() => Waits(13, "TriggerFormScenario"));
                pot.Hide();

                // 15: the party walks onto the first creature party, which starts the battle.
                Play(() => Waits(15, "TriggerCommandScenario") && Idle());
                Walk(map.AIParties.First(p => p.ID == 1).Coord, () => Past(16));
                // 17: the pointer rests on the enemy; 19, 22: Fire1 is picked from its school; 23: a card is played.
                Played(17);
                BattleController.instance.Enemies[0].OnPointerEnter(null);
                PickSpell(19, 0);
                Play(() => Waits(23, "TriggerCommandScenario") && BattleIdle());
                PlayACard();
                // 24: the second Heat1 completes Fire1 (two Heat); 27: the complete scheme's click; 28: the enemy is cast at.
                Play(() => Waits(24, "TriggerCommandScenario") && BattleIdle());
                Assert.False(FirstMage.SpellScheme.Value.IsComplete.Value);
                PlayACard();
                Played(27, BattleIdle);
                GameBoot.Click(BattleController.instance.Mages[0].SpellSchemeView);
                Play(() => Waits(28, "TriggerCommandScenario") && BattleIdle());
                CastAtTheEnemy();
                // 28: at the round's end its two Fire tokens burn the ScavengerEasy to death; the battle is won.
                GameBoot.Click(BattleController.instance.EndRoundButton);
                Play(() => Waits(29, "TriggerFormScenario"));
                LeaveBattle(false);

                // 30: the alchemy deposit; 32: the alchemy cauldron; 33, 34: a potion brewed.
                Play(() => Waits(30, "TriggerCommandScenario") && Idle());
                Walk(Deposit(GameData.ItemGroups_Obj.AlchemyResources));
                Play(() => Waits(32, "TriggerFormScenario"));
                Core("ConcoctionButton", true);
                Craft(GM.UIManager.GetForm<UIAlchemyCauldronForm>().ConcoctingController, 33);
                Play(() => Waits(36, "TriggerFormScenario"));
                GM.UIManager.GetForm<UIAlchemyCauldronForm>().Hide();

                // 38: the guarding creatures offer their encounter; 39: accepting it spawns both.
                Play(() => Waits(38, "TriggerFormScenario") && Idle());
                Walk(map.AIParties.First(p => p.ID == 2).Coord, () => GM.UIManager.GetForm<UIEncounterActivationForm>()?.Visible == true);
                Play(() => Waits(40, "TriggerCommandScenario"));
                GameBoot.Click(GM.UIManager.GetForm<UIEncounterActivationForm>().OkButton);
                // 41: the substances button opens the alchemy select; 42: the Fetid hisser is used.
                Play(() => Waits(41, "TriggerFormScenario") && BattleIdle(), 1800);
                GameBoot.Click(BattleController.instance.AlchemyButton);
                Play(() => Waits(42, "TriggerCommandScenario"));
                var select = GM.UIManager.GetForm<UIInventoryItemSelectForm>();
                GameBoot.Click(select.InventoryItemsGroup.ViewsList.First(v => v.Data.ItemType == GameData.Items_Obj.FetidHisser));
                GameBoot.Click(select.UseContainer);
                Ok<UIConsumptionConfirmationForm>();
                // 44: Fire1 is picked and cast; as at 28 the round's end burns the first enemy to death.
                // 50: the speech is read while the round plays on; 51: the round ends.
                PickSpell(44, 0);
                CastASpell();
                GameBoot.Click(BattleController.instance.EndRoundButton);
                Assert.True(Player.RunUntil(() => Waits(50, "SpeechScenario") && BattleIdle(), 1200), At());
                Assert.Single(CardBattleState.instance.Enemies);
                Play(() => Waits(51, "TriggerCommandScenario") && BattleIdle());
                GameBoot.Click(BattleController.instance.EndRoundButton);
                // 52: Frost1 is picked and a card played on it; 57: a new hand; 60: a spell is cast; 61: the battle ends.
                PickSpell(52, 1);
                PlayACard();
                Play(() => Waits(57, "TriggerCommandScenario") && BattleIdle());
                GameBoot.Click(BattleController.instance.Mages[0].DrawNewHand_Button);
                Play(() => Waits(60, "TriggerCommandScenario") && BattleIdle());
                CastASpell();
                Play(() => Waits(61, "TriggerFormScenario"));
                LeaveBattle();

                // 63: the first pointman's view opens the profile.
                Play(() => Waits(63, "TriggerFormScenario"));
                var profile = Profile();
                // 64: the Bloodplaster is used, 67: the Soldier's amulet worn, 70: the Cheerblossom used (double clicks).
                Play(() => Waits(64, "TriggerCommandScenario"));
                Use(profile, GameData.Items_Obj.Bloodplaster);
                Play(() => Waits(67, "ActionTriggerScenario"));
                Use(profile, GameData.Items_Obj.SoldiersAmulet);
                Play(() => Waits(70, "TriggerCommandScenario"));
                Use(profile, GameData.Items_Obj.Cheerblossom);
                Play(() => Waits(71, "TriggerFormScenario"));
                profile.Hide();

                // 72: the cage offers itself; OK frees two companions (73).
                Play(() => Waits(72, "TriggerFormScenario") && Idle());
                var cage = map.Locations.First(l => l.Type == GameData.InterestPointTypes_Obj.InteractiveCage);
                Walk(cage.Coord, () => GM.UIManager.GetForm<UIInterestPointActivationForm>()?.Visible == true);
                Play(() => Waits(72, "TriggerCommandScenario"));
                GameBoot.Click(GM.UIManager.GetForm<UIInterestPointActivationForm>().OkButton);
                // 73 waits for a second AddNewCharacterCommand, but the cage's ability adds both companions
                // at once, before 73 plays: the new character notice doesn't pause the logic as other notices do.
                Play(() => Waits(73, "TriggerCommandScenario"));
                Assert.Equal(3, party.Members.Count);
                Jump(74);

                // 75: the Butterflies are used (the party view's first member profile); 79: the party walks to the exit.
                Play(() => Waits(75, "TriggerCommandScenario"));
                Core("FirstMemberButton", true);
                profile = GM.UIManager.GetForm<UICharacterProfileForm>();
                Use(profile, GameData.Items_Obj.Butterflies);
                profile.Hide();
                Play(() => Waits(79, "TriggerCommandScenario") && Idle());
                Walk(new HexCoord(23, 20));
                // 81: the third creature party is sent to attack; at the day's end it does.
                Play(() => Waits(81, "TriggerCommandScenario") && Idle());
                EndDayWhereFocused();
                Play(() => Waits(81, "TriggerCommandScenario") && BattleIdle(), 3000);
                // The second player phase: the round ends, the creature attacks.
                GameBoot.Click(BattleController.instance.EndRoundButton);
                // 92: the party retreats; 94, 95: the outro, then the main menu.
                Play(() => Waits(92, "TriggerCommandScenario"), 3000);
                LeaveBattle();
                var tutorial = T;
                bool last = false;
                // The last step opens the main menu, which stops the tutorial before the step finishes.
                var errors = new List<string>();
                Application.LogCallback record = (text, trace, type) => { if (type == LogType.Exception) errors.Add(text); };
                Application.logMessageReceived += record;
                Play(() => (last |= tutorial.Current == tutorial.Scenarios.Last()) && T == null, 1200);
                Application.logMessageReceived -= record;
                Assert.Empty(errors);
                Assert.Null(SM.Game);
                Assert.True(GM.UIManager.GetForm<UIMainMenuForm>()?.Visible, At());
            }
            finally
            {
                if (GM.GameManager.IsGameLoaded)
                    ShellTests.BackToMainMenu();
                GM.UserConfigManager.SetFlag("DO_NOT_ASK_TUTORIAL_START", askFlag);
                GM.UserConfigManager.SetFlag("DO_NOT_SHOW_CONSUMTION_CONFIRMATION", consumeFlag);
            }
            Assert.Null(GM.TutorialManager.Tutorial);
        }
    }
}
