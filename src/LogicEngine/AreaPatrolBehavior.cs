/*
 * Makes an AI party wander inside a hex area of radius 2 around a set center, choosing one random
 * reachable tile per game round. Each GameRoundState start sets a flag, and GetCommand clears it,
 * so a party gets at most one move command per round. The chosen tiles are limited to the owner's
 * allowed biomes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LogicEngine
{
    public class AreaPatrolBehavior : MoveBehaviour
    {
        ICanMove _owner;
        public override MoveBehaviour GetBehaviour()
        {
            // The new instance starts with the default center, so SetCenter must be called on it
            // before use.
            return new AreaPatrolBehavior();
        }
        HexCoord _areaCenter;
        HexCoord _prevCoord;
        bool MoveAllowed = false;

        int _areaRadius = 2;

        public AreaPatrolBehavior()
        {
            // The subscription only happens when game logic exists at construction time; otherwise
            // MoveAllowed stays false and GetCommand always returns null.
            if (SM.GameLogic != null)
                SM.GameLogic.OnStateStart += OnStateStart;
        }

        public void SetCenter(HexCoord AreaCenter)
        {
            _areaCenter = AreaCenter;
        }

        void OnStateStart(State state)
        {
            if (state is GameRoundState)
                MoveAllowed = true;
        }

        public override IPlayerCommand GetCommand(ICanMove owner)
        {
            if (!owner.CanMove() || !MoveAllowed)
                return null;
            // The flag is cleared before any of the later early returns, so a round with no usable
            // tile or path still uses up this round's move.
            MoveAllowed = false;
            var availableTiles = new List<HexCoord>();
            foreach (var coord in HexUtils.GetCircle(_areaCenter, _areaRadius))
            {
                // The biome filter applies only when the owner lists at least one biome. A tile
                // with no map data gives a null biome and is excluded.
                if (owner.Biomes != null && owner.Biomes.Count > 0 &&
                    !owner.Biomes.Contains(MapUtils.CoordData(coord)?.BiomeType))
                    continue;
                availableTiles.Add(coord);
            }
            if (availableTiles.Count == 0)
                return null;
            // An owner already inside the area stays put unless the roll is at or below
            // MoveChance. For example, with MoveChance 30 a roll of 31 returns null, so a higher
            // MoveChance means more movement.
            if (availableTiles.Contains(owner.Coordinate) && DM.Random(1, 100) > owner.MoveChance)
                return null;
            var dest = availableTiles[DM.Random(0, availableTiles.Count - 1)];
            _prevCoord = dest;
            // The cast means the owner must be a Party.
            var path = SM.Game.Map.FindPathForAIParty((Party)owner, owner.Coordinate, dest);
            if (path.Count == 0)
                return null;
            // Only the first path step is issued, and the next round picks a fresh destination.
            return new MoveCommand(SM.GameLogic.AIPlayer, owner, path[0]);
        }
    }
}
