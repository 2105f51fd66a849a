/*
 * Scenario step that highlights a list of hex coordinates through the focus manager and then
 * finishes at once. Unless AddToFocus is set, it hides the earlier highlights first. With UsePath
 * set, it shows the coordinates as a path instead of as separate marks.
 */
using LogicEngine;
using System.Collections.Generic;
using UnityEngine;

namespace VALSAFEN
{
    internal class FocusCoordsScenario : BaseScenario
    {
        public bool UsePath;
        public bool AddToFocus;
        public List<HexCoord> Coords = new List<HexCoord>();
        
        public FocusCoordsScenario(List<HexCoord> coords, bool addToFocus = false, bool usePath = false)
        {
            Coords = coords;
            UsePath = usePath;
            AddToFocus = addToFocus;
        }

        /// <summary>
        /// Only the list is filled here, so AddToFocus and UsePath stay false: earlier focus is
        /// cleared and this coordinate is shown as a single mark.
        /// </summary>
        public FocusCoordsScenario(HexCoord coord)
        {
            Coords.Add(coord);
        }

        public FocusCoordsScenario() { }

        public override void Play()
        {
            base.Play();
            if (!AddToFocus)
            {
                GM.FocusManager.HideAllCoords();
            }

            if (UsePath)
            {
                GM.FocusManager.ShowPath(Coords);
            }
            else
            {
                GM.FocusManager.ShowCoords(Coords);
            }
            Finish();
        }

     }
}
