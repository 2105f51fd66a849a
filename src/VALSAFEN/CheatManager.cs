/*
 * Provides developer cheat hotkeys and console commands that change live game state. The
 * constructor subscribes to key presses, the game-data-loaded event and game-time changes. When
 * game data loads, every item, token, disease, injury, poison, personal trait and inspiration is
 * registered for autocomplete as "category.lowercase_name", and the lookup commands parse that
 * form back into a name with spaces. Most commands return early unless
 * BuildSettings.LoadCheatManager is set, though some skip that check. Many changes are queued
 * through SM.GameLogic.AddCommand, while others change game objects directly.
 */
using CommandTerminal;
using Cards;
using LogicEngine;
using VALSAFEN.UI;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using System.Linq;
using VALSAFEN.Portraits;
using ValsaFen.Map.Editor;
using Sirenix.Utilities;

namespace VALSAFEN
{
    public class CheatManager
    {
        /// <summary>
        /// Static flag flipped by the DisableTooltips command; it is shared by every caller because
        /// it is static rather than per instance.
        /// </summary>
        public static bool TooltipsDisabled = false;
        /// <summary>
        /// Static flag flipped by SetGodMode; its value decides whether that command raises party
        /// move points to 100 or sets them back to 5.
        /// </summary>
        public static bool Godmode = false;

        /// <summary>
        /// Attaches the handlers to the global input and event managers, so constructing this
        /// object is what turns the hotkeys and autocomplete setup on; OnGameTimeChanged is static,
        /// while the other two handlers are bound to this instance.
        /// </summary>
        public CheatManager()
        {
            GM.InputManager.OnKeyPress += OnKeyPress;
            GM.EventManager.OnGameDataLoaded += OnGameDataLoaded;
            GM.EventManager.OnGameTimeChanged += OnGameTimeChanged;
        }

    

        /// <summary>
        /// Builds the autocomplete list for the lookup commands. Each name is lowercased and spaces
        /// become underscores, so an injury named "Broken Arm" is registered as
        /// "injuries.broken_arm". If EditorObjectName is null, the null-conditional gives null and
        /// the concatenation registers only the bare prefix, such as "items.".
        /// </summary>
        private void OnGameDataLoaded()
        {
            foreach (clItemType item in GameData.Items)
                Terminal.Autocomplete.Register("items." + item.EditorObjectName?.ToLower().Replace(" ", "_"));
            foreach (ConditionTokenType item in GameData.ConditionTokens)
                Terminal.Autocomplete.Register("tokens." + item.EditorObjectName?.ToLower().Replace(" ", "_"));
            foreach (DiseaseTrait item in GameData.DiseaseTraits)
                Terminal.Autocomplete.Register("diseases." + item.EditorObjectName?.ToLower().Replace(" ", "_"));
            foreach (InjuryTrait item in GameData.Injuries)
                Terminal.Autocomplete.Register("injuries." + item.EditorObjectName?.ToLower().Replace(" ", "_"));
            foreach (PoisonTrait item in GameData.PoisonTraits)
                Terminal.Autocomplete.Register("poisons." + item.EditorObjectName?.ToLower().Replace(" ", "_"));
            foreach (Trait item in GameData.PersonalTraits)
                Terminal.Autocomplete.Register("traits." + item.EditorObjectName?.ToLower().Replace(" ", "_"));
            foreach (MoodTrait item in GameData.InspirationTraits)
                Terminal.Autocomplete.Register("inspirations." + item.EditorObjectName?.ToLower().Replace(" ", "_"));
        }

        /// <summary>
        /// B completes spells and R reveals the area under the cursor; the two checks are
        /// independent, and each called method checks LoadCheatManager again.
        /// </summary>
        private void OnKeyPress(KeyCode keyCode)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            if (keyCode == KeyCode.B)
            {
                CompleteAllSpells();
            }
            if (keyCode == KeyCode.R)
            {
                RevealMapArea();
            }
        }

        /// <summary>
        /// Only toggles god mode through SetGodMode, so running it twice turns god mode back off.
        /// </summary>
        [RegisterCommand(Help = "Set of commands: God mod, all knowledge, all items, super disciples", MaxArgCount = 0)]
        private static void Set_Test_Game(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            SetGodMode();
        }

        [RegisterCommand(MaxArgCount = 0)]
        private static void CompleteAllSpells(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Only friends that are Mages with a spell scheme set are affected; any other friend
            // is skipped.
            foreach (var friend in Cards.CardBattleState.instance.Friends)
            {
                if (friend is Mage mage && mage.SpellScheme.Value != null)
                {
                    mage.SpellScheme.Value.IsComplete.Value = true;
                }
            }
        }

        [RegisterCommand(MaxArgCount = 0)]
        private static void FinishMap(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Map completion is queued as a command instead of being run here, so it executes in
            // the game logic's own order.
            SM.GameLogic.AddCommand(new CompleteMapCommand());
        }

        [RegisterCommand(MaxArgCount = 1, MinArgCount = 1)]
        private static void Set_Event_Skip_Chance(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            if (args.Length == 0)
                return;

            // Clamps the argument into 0–100, so 150 becomes 100 and -5 becomes 0 before it
            // reaches CONST.
            int value = Mathf.Clamp(args[0].Int, 0, 100);

            CONST.ChangeEventSkipChance(value);
        }

        [RegisterCommand(MaxArgCount = 1, MinArgCount = 1)]
        private static void Change_Mood(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            if (args.Length == 0)
                return;

            // Clamps the mood into -100..100, for example 250 becomes 100, and then writes that
            // same value into the Mood stat of every character in SM.Game.Characters.
            int value = Mathf.Clamp(args[0].Int, -100, 100);
            foreach (Character character in SM.Game.Characters)
            {
                character.StatSystem.SetStatValue(GameData.Stats_Obj.Mood, value);
            }
        }

        [RegisterCommand(MaxArgCount = 1, MinArgCount = 1)]
        private static void SetMovePoints(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            if (args.Length == 0)
                return;

            // The constant changes even when no game is running; the refill below applies only
            // when SM.Game exists.
            CONST.ChangePartyMovePoints(args[0].Int);

            // Refills the party's remaining points from GetMovePoints so the new value takes
            // effect this turn instead of waiting for the next refresh.
            if (SM.Game != null)
                SM.Game.PlayerParty.MovePointsLeft = SM.Game.PlayerParty.GetMovePoints();
        }

        [RegisterCommand(MaxArgCount = 1, MinArgCount = 1)]
        private static void Set_Day(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            if (args.Length == 0)
                return;

            // Writes the round counter directly, with no range check and without queuing a
            // command.
            SM.Game.Round = args[0].Int;
        }

        [RegisterCommand(MaxArgCount = 0, MinArgCount = 0)]
        private static void Save_Analytics(CommandArg[] args = null)
        {
            AnalyticsManager.SaveToFile();
        }

        [RegisterCommand(MaxArgCount = 0, MinArgCount = 0)]
        private static void Summon_Broodmother(CommandArg[] args = null)
        {
            // Takes the abilities of the first reward of the broodmother quest stage and queues
            // each one's commands, labelled "test broodmother". This command has no
            // LoadCheatManager gate.
            foreach (Ability item in GameData.QuestStages_Obj.SummoningBroodmother.Rewards[0].Abilities)
            {
                SM.GameLogic.AddCommands(item.GetCommands("test broodmother"));
            }
        }

        [RegisterCommand(MaxArgCount = 0, MinArgCount = 0)]
        private static void Full_Rest(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // A throwaway Ability whose only field set is the FullRest type; its generated
            // commands are queued under the label "full rest".
            Ability ability = new Ability { Type = GameData.AbilityBases_Obj.FullRest };
            SM.GameLogic.AddCommands(ability.GetCommands("full rest"));
        }

        [RegisterCommand(MaxArgCount = 0, MinArgCount = 0)]
        private static void Debug_Undo(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Undoes through GM.CommandManager directly, not through SM.GameLogic like the queued
            // cheats.
            GM.CommandManager.UnExecute();
            Terminal.Log("Undo");
        }

        [RegisterCommand(MaxArgCount = 0, MinArgCount = 0)]
        private static void AddCharacter(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Generates a new character and queues the command that adds it to the player's party.
            SM.GameLogic.AddCommand(new AddNewCharacterCommand(CharacterGenerator.GenerateCharacter(), SM.Game.PlayerParty));
        }

        [RegisterCommand(MaxArgCount = 0, MinArgCount = 0)]
        private static void KillCharacter(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Targets the first party member. If that member is not a Character, the as-cast
            // passes null to the death command.
            SM.GameLogic.AddCommand(new CharacterDeathCommand(SM.Game.PlayerParty.Members[0] as Character));
        }

        [RegisterCommand(MaxArgCount = 0, MinArgCount = 0)]
        private static void AddItems(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Adds one freshly created item for every item type, then one for every food type,
            // straight into the party inventory without queuing commands.
            foreach (clItemType item in GameData.Items)
            {
                clItem new_item = ItemLogic.CreateItem(item, 3, -1);
                SM.Game.PlayerParty.Inventory.AddItem(new_item);
            }

            foreach (FoodType item in GameData.Food)
            {
                clItem new_item = ItemLogic.CreateItem(item, 3, -1);
                SM.Game.PlayerParty.Inventory.AddItem(new_item);
            }
        }

        [RegisterCommand(MaxArgCount = 0, MinArgCount = 0)]
        private static void AddScore(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // UnityEngine.Random.Range with int arguments excludes the maximum, so the score
            // change is always 1 or 2.
            SM.GameLogic.AddCommand(new ChangeMagicScoreCommand(UnityEngine.Random.Range(1, 3), SM.Game.ScoreContainer, null));
        }
        
        [RegisterCommand(MaxArgCount = 1, MinArgCount = 0)]
        private static void AddEssences(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Adds 10 Destruction essence when no argument is given; otherwise it adds the
            // argument's integer value.
            int value = 10;
            if (args.Length > 0)
                value = args[0].Int;

            SM.GameLogic.AddCommand(new ChangeEssenceCommand(GameData.Essences_Obj.Destruction, value, SM.Game.ScoreContainer, null));
        }

        [RegisterCommand(MaxArgCount = 0, MinArgCount = 0)]
        private static void Debug_Localization(CommandArg[] args = null)
        {
            // Flips the localization-debug flag with no LoadCheatManager gate and logs the new
            // value.
            GM.GameManager.BuildSettings.DebugLocalizationTooltip = !GM.GameManager.BuildSettings.DebugLocalizationTooltip;
            Terminal.Log("Debug localization mode = " + GM.GameManager.BuildSettings.DebugLocalizationTooltip);
        }

        [RegisterCommand(MaxArgCount = 0, MinArgCount = 0)]
        private static void Debug_Show_Only_Tags(CommandArg[] args = null)
        {
            GM.GameManager.BuildSettings.DebugShowOnlyTags = !GM.GameManager.BuildSettings.DebugShowOnlyTags;
            // Re-applies the language already in use after the flag flips, rather than switching
            // to another language.
            GM.LocalizationManager.SetLanguage(GM.LocalizationManager.CurrentLanguage);
            Terminal.Log("Debug show Tag names mode = " + GM.GameManager.BuildSettings.DebugShowOnlyTags);
        }

        [RegisterCommand(MaxArgCount = 2, MinArgCount = 1)]
        private static void AddToken(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            if (args.Length == 0)
                return;

            // Takes the text after the first dot and turns underscores into spaces, so
            // "tokens.burning_skin" becomes "burning skin". If there is no dot, IndexOf gives -1,
            // +1 gives 0, and the whole argument is used. Only the stored name is lowercased, so
            // matching relies on the argument being in the lowercase form autocomplete offers.
            string type = args[0].String.Substring(args[0].String.IndexOf('.') + 1).Replace("_", " ");
            ConditionTokenType token_type = GameData.ConditionTokens.Find(s => s?.EditorObjectName?.ToLower() == type);
            // The optional second argument sets how many times a token is handed out; it defaults
            // to 1.
            int amount = 1;
            if (args.Length > 1)
                amount = args[1].Int;

            if (token_type == null)
                return;

            // Each pass gives one token to every target. With amount 3 and two player mages in an
            // encounter, six AddTokenCommands are queued; an amount of 0 or less queues none. The
            // encounter check is repeated on every pass.
            for (int i = 0; i < amount; i++)
            {
                if (SM.GameLogic.IsEncounter())
                {
                    CardBattleState.instance.PlayerMages.ForEach(mage => {
                        SM.GameLogic.AddCommand(new AddTokenCommand(mage, token_type, 1, null));
                    });
                }
                else
                {
                    foreach (Character character in SM.Game.Characters)
                        SM.GameLogic.AddCommand(new AddTokenCommand(character, token_type, 1, null));
                }
            }
        }

        [RegisterCommand(MaxArgCount = 1, MinArgCount = 1)]
        private static void AddInjury(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            if (args.Length == 0)
                return;

            // Same "category.name" parsing as AddToken, for example "injuries.broken_arm" becomes
            // "broken arm".
            string type = args[0].String.Substring(args[0].String.IndexOf('.') + 1).Replace("_", " ");

            InjuryTrait injury = GameData.Injuries.Find(s => s?.EditorObjectName.ToLower() == type);

            if (injury == null)
                return;

            // During an encounter the trait goes to the Character behind each player mage; outside
            // one it goes to every party member that is a Character. Each gets the trait's
            // DefaultDuration.
            if (SM.GameLogic.IsEncounter())
            {
                foreach (Mage mage in CardBattleState.instance.PlayerMages)
                {
                    SM.GameLogic.AddCommand(new AddTraitCommand(mage.Character, mage.Character, injury, injury.DefaultDuration));
                }
            }
            else
            {
                foreach (var member in SM.Game.PlayerParty.Members)
                {
                    if (member is Character character)
                    {
                        SM.GameLogic.AddCommand(new AddTraitCommand(character, character, injury, injury.DefaultDuration));
                    }
                }
            }
        }

        [RegisterCommand(MaxArgCount = 1, MinArgCount = 1)]
        private static void AddDisease(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            if (args.Length == 0)
                return;

            // Same parsing and targeting as AddInjury, but the name is looked up among the disease
            // traits.
            string type = args[0].String.Substring(args[0].String.IndexOf('.') + 1).Replace("_", " ");

            DiseaseTrait disease = GameData.DiseaseTraits.Find(s => s?.EditorObjectName.ToLower() == type);

            if (disease == null)
                return;

            if (SM.GameLogic.IsEncounter())
            {
                foreach (Mage mage in CardBattleState.instance.PlayerMages)
                {
                    SM.GameLogic.AddCommand(new AddTraitCommand(mage.Character, mage.Character, disease, disease.DefaultDuration));
                }
            }
            else
            {
                foreach (var member in SM.Game.PlayerParty.Members)
                {
                    if (member is Character character)
                    {
                        SM.GameLogic.AddCommand(new AddTraitCommand(character, character, disease, disease.DefaultDuration));
                    }
                }
            }
        }

        [RegisterCommand(MaxArgCount = 1, MinArgCount = 1)]
        private static void AddPoisoning(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            if (args.Length == 0)
                return;

            // Same parsing and targeting as AddInjury, but the name is looked up among the poison
            // traits.
            string type = args[0].String.Substring(args[0].String.IndexOf('.') + 1).Replace("_", " ");

            PoisonTrait poisoning = GameData.PoisonTraits.Find(s => s?.EditorObjectName.ToLower() == type);

            if (poisoning == null)
                return;

            if (SM.GameLogic.IsEncounter())
            {
                foreach (Mage mage in CardBattleState.instance.PlayerMages)
                {
                    SM.GameLogic.AddCommand(new AddTraitCommand(mage.Character, mage.Character, poisoning, poisoning.DefaultDuration));
                }
            }
            else
            {
                foreach (var member in SM.Game.PlayerParty.Members)
                {
                    if (member is Character character)
                    {
                        SM.GameLogic.AddCommand(new AddTraitCommand(character, character, poisoning, poisoning.DefaultDuration));
                    }
                }
            }
        }

        [RegisterCommand(MaxArgCount = 1, MinArgCount = 1)]
        private static void FocusObjectShow(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            if (args.Length == 0)
                return;

            // The raw argument is passed to the focus manager unchanged, without the dot and
            // underscore parsing the trait commands use.
            var item = args[0].String;
            GM.FocusManager.Show(item);
        }

        [RegisterCommand(MaxArgCount = 1, MinArgCount = 1)]
        private static void FocusObjectHide(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            if (args.Length == 0)
                return;

            var item = args[0].String;
            GM.FocusManager.Hide(item);
        }

        [RegisterCommand(MaxArgCount = 1, MinArgCount = 1)]
        private static void AddPersonalTrait(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            if (args.Length == 0)
                return;

            // Same parsing and targeting as AddInjury, but the name is looked up among the
            // personal traits.
            string type = args[0].String.Substring(args[0].String.IndexOf('.') + 1).Replace("_", " ");

            Trait trait = GameData.PersonalTraits.Find(s => s?.EditorObjectName.ToLower() == type);

            if (trait == null)
                return;

            if (SM.GameLogic.IsEncounter())
            {
                foreach (Mage mage in CardBattleState.instance.PlayerMages)
                {
                    SM.GameLogic.AddCommand(new AddTraitCommand(mage.Character, mage.Character, trait, trait.DefaultDuration));
                }
            }
            else
            {
                foreach (var member in SM.Game.PlayerParty.Members)
                {
                    if (member is Character character)
                    {
                        SM.GameLogic.AddCommand(new AddTraitCommand(character, character, trait, trait.DefaultDuration));
                    }
                }
            }
        }

        [RegisterCommand(Help = "Each hour heals everyone", MaxArgCount = 0)]
        private static void SetGodMode(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Toggles the flag first, then sets move points by its new value: 100 when on, 5 when
            // off. Each branch then refills MovePointsLeft so the change is felt at once.
            Godmode = !Godmode;
            Terminal.Log("God mode = " + Godmode);
            if (Godmode)
            {
                CONST.ChangePartyMovePoints(100);
                SM.Game.PlayerParty.MovePointsLeft = SM.Game.PlayerParty.GetMovePoints();
            }
            else
            {
                CONST.ChangePartyMovePoints(5);
                SM.Game.PlayerParty.MovePointsLeft = SM.Game.PlayerParty.GetMovePoints();
            }
        }

        private static void OnGameTimeChanged(int time)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;
        }

        [RegisterCommand(Help = "Test_Portraits", MaxArgCount = 1)]
        private static void Test_Portraits(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Sets SaveToFile to true and leaves it set after the loop; without an argument, 10
            // random portraits are created.
            PortraitGenerator.instance.SaveToFile = true;
            int amount = 10;
            if (args.Length > 0)
                amount = args[0].Int;

            for (int i = 0; i < amount; i++)
            {
                PortraitGenerator.CreateRandomPortrait();
            }
        }

        private static void ShowWiki()
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;
        }

        [RegisterCommand(Help = "Debug log", MaxArgCount = 0)]
        private static void Debug_Log(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Creates the encounter log form and shows it straight away.
            GM.UIManager.CreateForm<UIEncounterLogForm>().Show();
        }

        [RegisterCommand(Help = "Debug audio", MaxArgCount = 0)]
        private static void Debug_Audio(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Creates the audio debug form and shows it straight away.
            GM.UIManager.CreateForm<UIAudioDebugFom>().Show();
        }

        [RegisterCommand(Help = "Open cheat inventory", MaxArgCount = 0)]
        private static void Cheat_Inventory(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Creates the cheat item form and shows it.
            var form = GM.UIManager.CreateForm<UICheatItemsForm>();
            form.Show();
        }

        private static void RevealMapArea()
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Reveals hexes within radius 3 of the hex under the cursor, in the running game's map
            // if there is one and also in the map editor if it is active. Both can happen on one
            // key press.
            HexCoord center = GM.MapManager.CursorMapPos;
            int radius = 3;

            if (SM.Game?.Map != null)
            {
                SM.Game.Map.RevealArea(center, radius);
            }

            if (GM.MapEditorManager.IsActive)
            {
                GM.MapEditorManager.RevealArea(center, radius);
            }
        }

        [RegisterCommand(Help = "Reveal full map", MaxArgCount = 0)]
        private static void RevealFullMap(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // A radius of 100 around the cursor is used to reveal the whole map in one call;
            // nothing happens when MapLogic.Map is null.
            HexCoord center = GM.MapManager.CursorMapPos;
            int radius = 100;

            MapLogic.Map?.RevealArea(center, radius);
        }

        [RegisterCommand(Help = "Reveal campaign maps", MaxArgCount = 0)]
        private static void RevealCampaign(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Marks every campaign map node visible; if the controller instance is null, nothing
            // happens.
            DevMapsController.instance?.MapNodes.ForEach(s => 
            { 
                s.SetVisible(true); 
            });
        }

        [RegisterCommand(Help = "Increase move points", MaxArgCount = 0)]
        private static void GetHighSpeed(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Unlike SetMovePoints and SetGodMode, this changes only the move-point constant and
            // does not refill MovePointsLeft.
            CONST.ChangePartyMovePoints(100);
        }

        [RegisterCommand(Help = "Switches to next season", MaxArgCount = 0)]
        private static void NextSeason(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // The season change is queued rather than applied here.
            SM.GameLogic.AddCommand(new ChangeSeasonCommand());
        }

        [RegisterCommand(Help = "Triggers spawn in ALL nests", MaxArgCount = 0)]
        private static void NestSpawn(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Calls SpawnParty at once on every location that is a Dwelling, without going through
            // the command queue.
            SM.Game.Map.Locations.ForEach(location => {
                if (location is Dwelling dwelling)
                    dwelling.SpawnParty();
            });
        }

        [RegisterCommand(Help = "Removes all discovery cards", MaxArgCount = 0)]
        private static void ClearDiscovery(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Clears the discovery state through the discovery manager.
            GM.DiscoveryManager.Clear();
        }

        [RegisterCommand(Help = "Removes all achievements", MaxArgCount = 0)]
        private static void ClearAchievements(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Empties the completed-achievements collection in place.
            GM.AchievementsManager.AchievementData.CompletedAchievements.Clear();
        }

        [RegisterCommand(Help = "Unlocks all discovery cards", MaxArgCount = 0)]
        private static void DiscoverAll(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Unlocks every discovery through the discovery manager.
            GM.DiscoveryManager.DiscoverAll();
        }

        [RegisterCommand(Help = "Map stats", MaxArgCount = 0)]
        private static void MapStats(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Hands the current game map to GameManager.MapStats.
            GM.GameManager.MapStats(SM.Game.Map);
        }

        [RegisterCommand(Help = "Adds all traits to all characters", MaxArgCount = 0)]
        private static void AddAllTraits(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Gives every character every disease and every injury with a duration of 30, calling
            // AddTrait directly instead of queuing AddTraitCommand.
            foreach (var character in SM.Game.Characters)
            {
                foreach (var dTrait in GameData.DiseaseTraits)
                    character.AddTrait(dTrait, 30);

                foreach (var iTrait in GameData.Injuries)
                    character.AddTrait(iTrait, 30);
            }
        }

        [RegisterCommand(Help = "Complete quest", MaxArgCount = 0)]
        private static void CompleteQuest(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Requires a loaded map and at least one quest; only the first quest in the list has
            // its goal completed.
            if (SM.Game?.Map == null)
                return;

            if (SM.Game.Quests.IsNullOrEmpty())
                return;

            SM.Game.Quests[0].CompleteGoal();
        }

        [RegisterCommand(Help = "", MaxArgCount = 0)]
        private static void MoralStoryTest(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            if (SM.Game?.Map == null)
                return;

            // Switches every MoralStory location on the map to the SkullsV2 adventure type.
            SM.Game.Map.Locations.Where(location => location is MoralStory).Cast<MoralStory>().ForEach(story => { story.Type = GameData.AdventureTypes_Obj.SkullsV2; });
        }

        [RegisterCommand(Help = "DisableTooltips", MaxArgCount = 0)]
        private static void DisableTooltips(CommandArg[] args)
        {
            // Flips the shared static flag; this command has no LoadCheatManager gate.
            TooltipsDisabled = !TooltipsDisabled;
        }

        [RegisterCommand(Help = "Map Editor", MaxArgCount = 0)]
        private static void MapEditor(CommandArg[] args)
        {
            // Loads the map editor first, then shows its form if CreateForm returned one.
            GM.GameManager.LoadMapEditor();
            GM.UIManager.CreateForm<UIMapEditorForm>()?.Show();
        }

        [RegisterCommand(Help = "", MaxArgCount = 0)]
        private static void CoordsTest(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Clears the coordinate markers already shown, then shows 20 coordinates chosen at
            // random. Ordering by a random key shuffles the list, and Take gives fewer than 20
            // when the map is smaller.
            GM.FocusManager.HideAllCoords();
            System.Random rnd = new System.Random();
            var list = SM.Game.Map.Coords.ToList().OrderBy(x => rnd.Next()).Take(20).ToList();
            GM.FocusManager.ShowCoords(list);
        }

        [RegisterCommand(Help = "", MaxArgCount = 0)]
        private static void PathTest(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            GM.FocusManager.HideAllCoords();
            List<HexCoord> map_coords = SM.Game.Map.Coords.ToList();
            // Range with ints excludes the maximum, so the start index is 30–49 and the end index
            // is 100–149; the map must hold at least 150 coordinates for these indices to exist.
            List<HexCoord> path = SM.Game.Map.FindSimplePath(map_coords[UnityEngine.Random.Range(30, 50)], map_coords[UnityEngine.Random.Range(100, 150)]);
            GM.FocusManager.ShowPath(path);
        }

        [RegisterCommand(Help = "")]
        private static void StartTutorial(CommandArg[] args)
        {
            // Starts the tutorial with no LoadCheatManager gate.
            GM.TutorialManager.StartTutorial();
        }

        [RegisterCommand(Help = "", MaxArgCount = 1, MinArgCount = 1)]
        private static void Tutorial(CommandArg[] args)
        {
            // Resets the tutorial before playing the scenario whose number is given as the
            // argument.
            GM.TutorialManager.Tutorial.Reset();
            GM.TutorialManager.Tutorial.PlayScenario(args[0].Int);
        }

        [RegisterCommand(MaxArgCount = 1, MinArgCount = 1)]
        private static void SetInspiration(CommandArg[] args = null)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            if (args.Length == 0)
                return;

            // Same "category.name" parsing as the trait commands, matched against the inspiration
            // traits.
            string type = args[0].String.Substring(args[0].String.IndexOf('.') + 1).Replace("_", " ");
            MoodTrait trait = GameData.InspirationTraits.Find(s => s?.EditorObjectName.ToLower() == type);

            if (trait == null)
                return;

            // Acts only during an encounter. Each player mage's character gets a new Inspiration
            // whose CurrentPoints equal the trait's PowerCost; outside an encounter nothing
            // changes.
            if (SM.GameLogic.IsEncounter())
            {
                foreach (Mage mage in CardBattleState.instance.PlayerMages)
                {
                    mage.Character.Inspiration = new Inspiration() { Trait = trait, CurrentPoints = trait.PowerCost };
                }
            }
        }

        [RegisterCommand(MaxArgCount = 0, MinArgCount = 0)]
        private static void ActivateInspiration(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            if (SM.GameLogic.IsEncounter())
            {
                // Activates the inspiration of one player mage picked at random, and only during
                // an encounter.
                CardBattleState.instance.PlayerMages.PickRandom().ActivateInspiration();
            }
        }

        [RegisterCommand(MaxArgCount = 0, MinArgCount = 0)]
        private static void FixCharacters(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            if (SM.Game != null)
            {
                // Sets each party member's Party back to the player party. Cast<Character> expects
                // every member to be a Character and throws on any other kind.
                SM.Game.PlayerParty.Members.Cast<Character>().ForEach(character => { character.Party = SM.Game.PlayerParty; });
            }
        }

        [RegisterCommand(MaxArgCount = 0, MinArgCount = 0)]
        private static void ReviveCharacters(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Walks the Dead list from the end, so the remaining indices stay valid if Revive
            // removes the character from that list.
            for (int i = SM.Game.Dead.Count - 1; i >= 0; i--)
            {
                SM.Game.Dead[i].Revive();
            }
        }

        [RegisterCommand(MaxArgCount = 0, MinArgCount = 0)]
        private static void QuickSave(CommandArg[] args)
        {
            // Forces a save named "QuickSave"; no LoadCheatManager gate applies.
            GM.SaveLoadManager.ForceSave("QuickSave");
        }

        [RegisterCommand(MaxArgCount = 0, MinArgCount = 0)]
        private static void FixTutorial(CommandArg[] args)
        {
            // Keeps only the first party member in the game's character list, dropping every other
            // entry from SM.Game.Characters.
            Character character = SM.Game.PlayerParty.Members[0] as Character;
            SM.Game.Characters.Clear();
            SM.Game.Characters.Add(character);
        }

        [RegisterCommand(Help = "")]
        private static void TestStory(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            var form = GM.UIManager.CreateForm<UIStoryForm>();
            // Opens the story form with the test story if CreateForm returned a form.
            form?.Show(GameData.Stories_Obj.TestStory);
        }

        [RegisterCommand(Help = "")]
        private static void SaveMap(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Opens a save dialog for the current map, wrapped in MapEditorData, under the editor
            // save path with the "edat" extension.
            FileManager.SaveDialogue(new MapEditorData(SM.Game.Map), FileManager.EditorSavePath, "edat");
        }

        [RegisterCommand(Help = "")]
        private static void TestScript(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Queues the start of the test script.
            SM.GameLogic.AddCommand(new StartScriptCommand(GameData.Script_Obj.TestScript));
        }

        [RegisterCommand(Help = "")]
        private static void SavePortraits(CommandArg[] args)
        {
            // Writes one file per character under the editor save path, named from the character
            // ID; ID 7 gives "portrait_7.pdat". This command has no LoadCheatManager gate.
            foreach (var character in SM.Game.Characters)
            {
                PortraitData data = character.GetPortraitData();
                FileManager.Save(data, FileManager.EditorSavePath + "portrait_" + data.Character.ID + ".pdat");
            }
        }

        [RegisterCommand(Help = "")]
        private static void TestPortrait(CommandArg[] args)
        {
            if (!GM.GameManager.BuildSettings.LoadCheatManager)
                return;

            // Replaces the first character's portrait data with the data stored under a fixed ID,
            // then builds the portrait from it.
            var character = SM.Game.Characters[0];
            character.SetPortraitData(GM.PortraitDataManager.GetPortraitData(666));
            PortraitGenerator.CreatePortrait(character);
        }
    }
}
