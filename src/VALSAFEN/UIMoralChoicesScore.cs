/*
 * On Awake, fills the driving-force value group from the running game's DrivingForceScore when
 * that group is assigned.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN
{
    public class UIMoralChoicesScore : MonoBehaviour
    {
        public UIDrivingForceValueGroup DrivingForceValueGroup;

        private void Awake()
        {
            DrivingForceValueGroup?.CreateGroup(SM.Game.ScoreContainer.DrivingForceScore);
        }
    }
}
