/*
 * Picks the next movement step toward a stored hex target: parties follow a path from the map, and
 * other movers follow a straight hex line. Reaching the target, or finding no step, stops
 * movement.
 */
using System.Collections.Generic;

namespace LogicEngine
{
	public partial class TargetBehaviour : MoveBehaviour, IPackable, IClonable
	{
		private bool MoveAllowed;

		public HexCoord Target;

		public override MoveBehaviour GetBehaviour()
		{
			return new TargetBehaviour(this);
		}

		void OnStateStart(State state)
		{
			if (state is GameRoundState)
				MoveAllowed = true;
		}

		public override IPlayerCommand GetCommand(ICanMove owner)
		{
			if (!owner.CanMove())
				return null;
			if (Target == owner.Coordinate)//при красте на месте
				return null;

			MoveAllowed = false;

			List<HexCoord> points;
			if (owner is Party party)
				points = SM.Game.Map.FindPathForAIParty(party, party.Coordinate, Target);
			else
			{
				points = HexUtils.GetLine(owner.Coordinate, Target);
				// The line starts at the owner's own cell, which is removed so that points[0] is
				// the first step.
				points.RemoveAt(0);
			}

			if (points.Count > 0)
			{
				return new MoveCommand(SM.GameLogic.AIPlayer, owner, points[0]);
			}
			//ошибка расчета - значит дошли до цели
			Target = owner.Coordinate;
			return null;
		}


		




		private void InitCreate()
		{
			SM.GameLogic.OnStateStart += OnStateStart;
		}




	}
}
