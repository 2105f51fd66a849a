using System.Linq;
using Cards;
using LogicEngine;
using Player = UnityEngine.StandIn.Player;
using VALSAFEN;
using Xunit;

namespace GameTests
{
    /// <summary>The campaign map's jobs (C0-C3), through the calls the map's handlers make.</summary>
    public class MapTests
    {
        static int Explored() => SM.Game.Map.Coords.Count(c => SM.Game.Map.GetCoordData(c).Visibility == eVisibility.Explored);

        /// <summary>C0: a new game generates the first chapter's map (its editor map) with locations, creatures and fog, and shows it, markers in the view's areas.</summary>
        [Fact]
        public void TheChapterMapIsGeneratedWithAreasLocationsCreaturesAndFog()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            var map = SM.Game.Map;
            Assert.NotEmpty(map.Coords);
            Assert.NotEmpty(map.Locations);
            Assert.NotEmpty(map.AIParties.OfType<CreatureParty>());
            Assert.Contains(map.Coords, c => map.GetCoordData(c).Visibility == eVisibility.Hidden);
            Assert.True(Explored() > 0);
            var party = map.PlayerParties.Single();
            Assert.Equal(eVisibility.Explored, map.GetCoordData(party.Coord).Visibility);
            // The party markers are placed in the map view's areas (an editor map has no generated Areas).
            var marker = GM.PartyManager.GetPartyData(party).PartyMapObject;
            Assert.Contains(GM.MapManager.MapAreas, area => area.Objects.Contains(marker.gameObject));
            var creatures = map.AIParties.OfType<CreatureParty>().First();
            Assert.Contains(GM.MapManager.MapAreas, area => area.Objects.Contains(GM.PartyManager.GetPartyData(creatures).PartyMapObject.gameObject));
            Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<VALSAFEN.Map.MapLocationObject>());
            ShellTests.BackToMainMenu();
        }

        /// <summary>
        /// C1, C2: a left click on the party's hex selects it (EventManager.OnMapCoordLeftClick, as MapManager.TryMapClick
        /// raises it); a click on a neighbour moves the party one step, spends move points and reveals hexes.
        /// </summary>
        [Fact]
        public void ClickingThePartyThenAHexMovesItSpendingMovePointsAndRevealing()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            var map = SM.Game.Map;
            var party = (MovingParty)map.PlayerParties.Single();

            GM.EventManager.OnMapCoordLeftClick(party.Coord);
            Assert.Same(party, GM.PlayerPartyManager.SelectedParty);

            var start = party.Coord;
            var target = start.Neighbors().First(c => map.IsAccessible(c) && map.GetCoordData(c)?.Location == null
                && !map.AIParties.Any(p => p.Coord == c));
            int points = party.MovePointsLeft;
            int explored = Explored();
            GM.EventManager.OnMapCoordLeftClick(target);
            Assert.True(Player.RunUntil(() => party.Coord == target && SM.GameLogic.CurrentState is PlayerTurnState, 300));
            Assert.True(party.MovePointsLeft < points);
            Assert.True(Explored() > explored);
            ShellTests.BackToMainMenu();
        }

        /// <summary>
        /// C3: ending the turn (the End_Day button / Space: EndPlayerTurnCommand) runs the AI's turn and starts a new
        /// day, which gives the party its move points again.
        /// </summary>
        [Fact]
        public void EndingTheTurnStartsANewDay()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            var map = SM.Game.Map;
            var party = (MovingParty)map.PlayerParties.Single();
            GM.EventManager.OnMapCoordLeftClick(party.Coord);
            var target = party.Coord.Neighbors().First(c => map.IsAccessible(c) && map.GetCoordData(c)?.Location == null
                && !map.AIParties.Any(p => p.Coord == c));
            GM.EventManager.OnMapCoordLeftClick(target);
            Assert.True(Player.RunUntil(() => party.Coord == target && SM.GameLogic.CurrentState is PlayerTurnState && !SM.GameLogic.IsRunning, 300));
            int spent = party.MovePointsLeft;
            int round = SM.Game.Round;

            SM.GameLogic.AddCommand(new EndPlayerTurnCommand(SM.GameLogic.Player));
            Assert.True(Player.RunUntil(() => SM.Game.Round == round + 1 && SM.GameLogic.CurrentState is PlayerTurnState, 600));
            Assert.True(party.MovePointsLeft > spent);
            ShellTests.BackToMainMenu();
        }
    }
}
