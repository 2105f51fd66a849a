/*
 * Moves an entity to a hex as one state. The first Execute starts the move with OnArrive as the
 * callback, or returns to PrevState at once if the entity cannot move; any later Execute returns
 * to PrevState. On arrival for the player held in SM.GameLogic.Player, it raises OnArrivePlayer,
 * reveals the area within the view radius, queues the hex's commands and looks up an encounter. An
 * active encounter opens a CardBattleState; otherwise control goes back to PrevState.
 */
using VALSAFEN;
using System;
using System.Collections.Generic;
namespace LogicEngine
{
    public class MoveToState : State
    {
        public Action<ICanMove, Action> OnMove;
        public ICanMove MovingEntity;
        public HexCoord Coord;

        public static Action<HexCoord> OnArrivePlayer;

        public override string ToString()
        {
            return "Move To - " + Coord.ToString() + " | " + MovingEntity.ToString();
        }

        public MoveToState(ICanMove movingEntity, HexCoord coord)
        {
            MovingEntity = movingEntity;
            Coord = coord;
            Init();
        }

        public override void Execute()
        {
            base.Execute();
            if (!IsComplete)
            {
                if (MovingEntity.CanMove())
                {
                    MovingEntity.MoveTo(Coord, OnArrive);
                }
                else
                {
                    SM.GameLogic.SetNextState(PrevState);
                }

                // Marked complete even while the move is still pending, so a repeated Execute
                // before arrival returns straight to PrevState.
                IsComplete = true;
            }
            else
            {
                SM.GameLogic.SetNextState(PrevState);
            }
        }

        void OnArrive()
        {
            StartEncounterData data = new StartEncounterData();

            if (SM.GameLogic.CurrentPlayer == SM.GameLogic.Player)
            {
                OnArrivePlayer?.Invoke(Coord);

                int viewRadius = CONST.FIELD_OF_VIEW;

                SM.Game.Map.RevealArea(MovingEntity.Coordinate, viewRadius, true);

                Party party = MovingEntity as Party;
                data = MapLogic.GetEncounter(party, party.Coord);
                // The arriving party's encounter is flagged as having the initiative.
                data.HaveInitiative = true;

                List<ICommand> coordCommands = MapLogic.GetCoordCommands(party, party.Coord);
                if (!coordCommands.IsNullOrEmpty())
                {
                    SM.GameLogic.AddCommands(coordCommands);
                }
            }

            if (!data.IsNull() && !data.Passive)
            {
                SM.GameLogic.SetNextState(new Cards.CardBattleState(data));
                return;
            }

            SM.GameLogic.SetNextState(PrevState);
        }
    }
}
