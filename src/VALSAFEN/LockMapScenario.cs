/*
 * Scenario step that toggles map clicking by replacing the party manager's CanClickCoord predicate
 * with one that ignores the coordinate.
 */
using LogicEngine;
using VALSAFEN.UI;

namespace VALSAFEN
{
    /// <summary>
    /// Scenario to lock/unlock map interaction
    /// </summary>
    class LockMapScenario : BaseScenario
    {
        public bool LockMap;

        public LockMapScenario(bool lockMap = true)
        {
            LockMap = lockMap;
        }

        public override void Play()
        {
            base.Play();
            
            // Any earlier predicate is discarded, so unlocking allows clicks on every coordinate.
            GM.PlayerPartyManager.CanClickCoord = (coord) => !LockMap;
            
            Finish();
        }
    }
}
