/*
 * A logic state that exposes the game's campaign; executing it runs the base state logic, then
 * unloads the map.
 */
using LogicEngine;
using UnityEngine;

namespace Cards
{
    public class CampaignState : State
    {
        public Campaign Campaign
        {
            get { return SM.Game.Campaign; }
        }

        public override string ToString()
        {
            return "GlobalMapState";
        }

        public override void Execute()
        {
            base.Execute();
            MainLogic.UnloadMap();
        }
    }
}
