/*
 * Tutorial step that moves the map camera to a hex coordinate, jumping there when Immediate is set
 * and focusing otherwise. It first plays any child scenarios and finishes half a second later in
 * either case.
 */
using DG.Tweening;
using LogicEngine;
using VALSAFEN.Map;
using VALSAFEN.UI;

namespace VALSAFEN
{
    internal class CameraFocusScenario : BaseScenario
    {
        public HexCoord Coord;
        public bool Immediate;

        public CameraFocusScenario(HexCoord coord, bool immediate = false)
        {
            Coord = coord;
            Immediate = immediate;
        }

        public override void Play()
        {
            base.Play();

            if (Immediate)
            {
                MapCameraManager.MapCameraNavigation.SetPosition(Coord);
            }
            else
            {
                MapCameraManager.MapCameraNavigation.FocusOn(Coord);
            }
            
            DOVirtual.DelayedCall(0.5f, Finish);
        }
    }
}
