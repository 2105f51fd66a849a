/*
 * UI element with a SeedView slot; its Init runs the base setup and reads the current game's map.
 */
using UnityEngine;

namespace VALSAFEN.UI
{
    public class UIMapSeed : UIBaseElement
    {
        public UIBaseView SeedView;
        public override void Init()
        {
            base.Init();
            var map = LogicEngine.SM.Game.Map;
        }
    }
}
