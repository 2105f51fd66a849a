/*
 * Scenario step that draws the path from the player party to a target coordinate, leaving the
 * target itself off the drawn path. It then adds a FocusCoordsScenario that marks the target on
 * its own, and finishes.
 */
using LogicEngine;
using System.Collections.Generic;
using UnityEngine;

namespace VALSAFEN
{
    internal class PartyPathToCoordScenario : BaseScenario
    {
        public HexCoord Coord;
        
        public PartyPathToCoordScenario(HexCoord coord)
        {
            Coord = coord;
        }

        public override void Play()
        {
            base.Play();
            var path = SM.Game.Map.FindSimplePath(SM.Game.PlayerParty.Coord, Coord);
            // Only the target coordinate is removed; the rest of the path is shown as it came back
            // from FindSimplePath.
            path.Remove(Coord);
            GM.FocusManager.ShowPath(path);
            Scenarios.Add(new FocusCoordsScenario(Coord));
            Finish();
        }
    }
}
