/*
 * Builds and tears down games and maps through the shared SM.Game and SM.GameLogic. NewGame first
 * fills a fresh Game with campaign, settings, characters, party, spells, scores and season. It
 * then starts the logic and queues the command that opens the first available campaign map.
 * CreateMap and UnloadMap tie quests and area generators to the map's lifetime and raise the map
 * events.
 */
using VALSAFEN;
using System;
using System.Linq;

namespace LogicEngine
{
    public static class MainLogic
    {
        public static Action<HexMap> OnMapLoaded;
        public static Action OnMapUnloaded;
        public static Action<NewGameData> OnNewGameStart;

        public static void NewGame(NewGameData newGameData)
        {
            CreateGame(newGameData);
            StartGame(newGameData);
        }

        /// <summary>
        /// Init must come before AddCommand, since it creates the players and the first state;
        /// AddCommand may execute the map command at once, before OnNewGameStart is raised.
        /// </summary>
        public static void StartGame(NewGameData newGameData)
        {
            SM.GameLogic.Init();
            SM.GameLogic.AddCommand(new Cards.StartCampaignMapCommand(SM.Game.Campaign.GetAvailableMaps[0]));
            OnNewGameStart?.Invoke(newGameData);
        }

        public static void CreateGame(NewGameData newGameData)
        {
            SM.Game = new Game();
            SM.Game.Campaign = new Campaign();
            SM.Game.GameSettings = new Settings();
            SM.Game.GameSettings.DifficultyModifiers = newGameData.DifficultyModifiers;
            SM.Game.Version = newGameData.BuildVersion;

            // With no characters supplied, CONST.STARTING_APPRENTICES default characters are
            // generated; otherwise the given ones are used as they are.
            if (newGameData.Characters.IsNullOrEmpty())
            {
                for (int i = 0; i < CONST.STARTING_APPRENTICES; i++)
                {
                    SM.Game.Characters.Add(CharacterGenerator.GenerateCharacter(GameData.NewCharacters_Obj.DefaultCharacter));
                }
            }
            else
            {
                foreach (var character in newGameData.Characters)
                {
                    SM.Game.Characters.Add(character);
                }
            }

            // Every character joins the one player party, which also gets the rolled starting
            // inventory.
            var party = new MovingParty();
            foreach (var character in SM.Game.Characters)
            {
                party.AddMember(character);
            }
            SM.Game.PlayerParty = party;
            party.Inventory.AddItems(GameData.LootTables_Obj.PartyStartInventory.RollItems());

            if (VALSAFEN.GM.SteamManager.GetActiveDLC_Content(VALSAFEN.SteamManager.DLC_Support_Developer, DLC_Support_Developer_Content.Items))
            {
                party.Inventory.AddItem(GameData.Items_Obj.DeckOfCards, 1);
                party.Inventory.AddItem(GameData.Items_Obj.Glasses, 1);
            }

            foreach (var spell in GameData.ElementSpells)
            {
                SM.Game.KnownSpells.Add(spell);
            }
            foreach (var force in GameData.DrivingForces)
            {
                SM.Game.ScoreContainer.DrivingForceScore.Add(new DrivingForceValue { Force = force, Value = 0 });
            }
            foreach (var essence in GameData.Essences)
            {
                SM.Game.ScoreContainer.EssenceScore.Add(new EssenceValue { Essence = essence, Value = 0 });
            }

            // The game starts in round 1 of MaidenMoon, with its end drawn by DM.Random between
            // that season's Min and Max.
            SM.Game.CurrentSeason = new CurrentSeason
            {
                Season = GameData.Seasons_Obj.MaidenMoon,
                Round = 1,
                End = DM.Random(GameData.Seasons_Obj.MaidenMoon.Min, GameData.Seasons_Obj.MaidenMoon.Max)
            };
        }

        /// <summary>
        /// Retries with the same generator on each failure, with no limit; on success the map is
        /// handed to MapLogic before OnMapLoaded is raised.
        /// </summary>
        private static void GenerateMap(BaseMapGenerator mapGenerator)
        {
            mapGenerator.Generate((success) =>
                {
                    if (success)
                    {
                        MapLogic.Map = SM.Game.Map;
                        OnMapLoaded(SM.Game.Map);
                    }
                    else
                        GenerateMap(mapGenerator);
                }
            );
        }

        public static void CreateMap(BaseMapGenerator mapGenerator)
        {
            // Quests are subscribed and the map state is set right after Generate returns, without
            // waiting for its callback.
            GenerateMap(mapGenerator);

            SM.Game.Quests.ForEach(goal => {
                goal.Subscribe();
            });

            SM.GameLogic.SetMapState();
        }

        public static void UnloadMap()
        {
            // Area generators are reached through the map, so they are unsubscribed before the map
            // is cleared. Quests, both active and completed, are unsubscribed before their lists
            // are emptied.
            SM.Game.Map?.AreaGenerators?.ForEach(area =>
            {
                area.Unsubscribe();
            });
            SM.Game.Map = null;
            SM.Game.Quests.ForEach(goal => {
                goal.Unsubscribe();
            });
            SM.Game.CompletedQuests.ForEach(goal => {
                goal.Unsubscribe();
            });
            SM.Game.Quests.Clear();
            SM.Game.CompletedQuests.Clear();
            OnMapUnloaded?.Invoke();
        }
    }
}
