/*
 * Drives a game round one step per Execute call. It first hands each queued player a
 * PlayerTurnState in order. On the first call with no players left, it refreshes the parties and
 * builds a queue of non-passive encounters at player parties' positions. It then starts one
 * CardBattleState per call until that queue is empty, at which point it advances the round
 * counters and switches to a new GameRoundState. TriggeredHexEffectData pairs a hex coordinate
 * with an effect type.
 */
using System;
using System.Collections.Generic;
namespace LogicEngine
{
    public class TriggeredHexEffectData
    {
        public HexCoord Coord;
        public HexEffectType HexEffectType;

        public TriggeredHexEffectData(HexCoord coord, HexEffectType effect)
        {
            Coord = coord;
            HexEffectType = effect;
        }
    }

    public class GameRoundState : State
    {
        public int Index;
        Queue<Player> Players = new Queue<Player>();
        Queue<StartEncounterData> Encounters;

        public static Action OnStartNewDay;

        public override string ToString()
        {
            return "Game round - " + Index;
        }

        public GameRoundState(List<Player> players)
        {
            // Index is a snapshot of the round counter at construction, used by ToString.
            Index = SM.Game.Round;
            Players = new Queue<Player>(players);
            Init();
        }

        public override void Execute()
        {
            base.Execute();

            if (Players.Count != 0)
            {
                Player player = Players.Dequeue();

                SM.GameLogic.SetNextState(new PlayerTurnState(player));
                return;
            }
            // A null queue marks the first call after all turns. EndRound fills the queue, and
            // execution falls through to the count check below, so with no encounters a new round
            // starts in the same call.
            if (Encounters == null)
            {
                EndRound();
            }

            if (Encounters.Count == 0)
            {
                NewRound();
                return;
            }

            SM.GameLogic.SetNextState(new Cards.CardBattleState(Encounters.Dequeue()));
        }

        void NewRound()
        {
            OnStartNewDay?.Invoke();
            SM.Game.Round++;
            SM.Game.CurrentSeason.Round++;

            // Example: with End 10, the season's Round going from 10 to 11 queues a
            // ChangeSeasonCommand.
            if (SM.Game.CurrentSeason.Round > SM.Game.CurrentSeason.End)
            {
                SM.GameLogic.AddCommand(new ChangeSeasonCommand());
            }

            // Danger triggers are skipped only when the round counter has just become 1.
            if (SM.Game.Round > 1)
            {
                SM.GameLogic.AddCommand(new DangerTriggerCommand());
            }

            SM.GameLogic.SetNextState(new GameRoundState(SM.GameLogic.Players));
            SM.Game.MarkerSystem.NewTurn();
        }

        void EndRound()
        {
            Encounters = new Queue<StartEncounterData>();
            foreach (var party in SM.Game.Map.PlayerParties)
            {
                party.NewTurn();
                var encounter = MapLogic.GetEncounter(party, party.Coord);
                // Encounters that are null or passive are not queued, so they never open a card
                // battle.
                if (!encounter.IsNull() && !encounter.Passive)
                {
                    Encounters.Enqueue(encounter);
                }
            }

            foreach (var party in SM.Game.Map.AIParties)
            {
                if (party is CreatureParty)
                    (party as CreatureParty).BehaviourController?.NewTurn();
            }

            SM.GameLogic.AddCommand(new CheckAlertStateCommand());
        }
    }
}
