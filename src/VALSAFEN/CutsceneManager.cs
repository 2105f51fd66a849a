/*
 * Plays scripted map cutscenes in response to game commands. The constructor subscribes to
 * GameLogic.OnCommandExecute. Each StartCutsceneCommand seen there is looked up in CutscenesDict,
 * and the matching action runs. Cutscenes not in the dictionary are ignored.
 */
using DG.Tweening;
using LogicEngine;
using System;
using System.Collections.Generic;
using VALSAFEN.Map;

namespace VALSAFEN
{
    public class CutsceneManager
    {
        /// <summary>
        /// Maps each cutscene asset to the static method that plays it. Supporting a new cutscene
        /// means adding an entry here.
        /// </summary>
        Dictionary<Cutscene, Action> CutscenesDict = new Dictionary<Cutscene, Action>() {
            {GameData.Cutscenes_Obj.BridgeLightning, Play_BridgeLightning },
        };

        public CutsceneManager()
        {
            Init();
        }

        private void Init()
        {
            GameLogic.OnCommandExecute += OnCommandExecute;
        }

        /// <summary>
        /// Receives every executed command and ignores all types other than StartCutsceneCommand.
        /// </summary>
        private void OnCommandExecute(LogicEngine.ICommand command)
        {
            if (command is StartCutsceneCommand startCutsceneCommand)
            {
                PlayCutscene(startCutsceneCommand.Cutscene);
            }
        }

        private void PlayCutscene(Cutscene cutscene)
        {
            if (CutscenesDict.ContainsKey(cutscene))
            {
                CutscenesDict[cutscene]?.Invoke();
            }
        }

        /// <summary>
        /// Adds a delay of 2 at the bridge hex. It then schedules a camera focus and zoom 0.5
        /// seconds into a DOTween sequence, and the VFX_SpireAttack object at 1.0 seconds.
        /// </summary>
        private static void Play_BridgeLightning()
        {
            var bridge_Coord = new HexCoord(65, 115);
            DelayController.instance.AddDelay(2, bridge_Coord);
            var m_sequence = DOTween.Sequence();
            m_sequence.InsertCallback(0.5f, () => {
                MapCameraManager.MapCameraNavigation.FocusOn(bridge_Coord);
                MapCameraManager.MapCameraNavigation.ZoomIn();
            });
            m_sequence.InsertCallback(1.0f, () => {
                GM.MapManager.CreateObject(bridge_Coord, "VFX_SpireAttack");
            });
        }
    }
}
