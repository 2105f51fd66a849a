/*
 * Shows a season notification with the moon object for the given season and pauses the game. Hide
 * unpauses it, so the game stays paused while the notification is open.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;


    public class UINewSeasonNotification : UIForm
    {
        public GameObject MaidenMoon;
        public GameObject BrokenMoon;
        public GameObject PhantomMoon;

        public void Show(Season season)
        {
            base.Show();
            // All three moons are hidden first so only the matching one shows; a season matching
            // none of them shows no moon.
            MaidenMoon?.Hide();
            BrokenMoon?.Hide();
            PhantomMoon?.Hide();
            if (season == GameData.Seasons_Obj.MaidenMoon)
            {
                MaidenMoon?.Show();
            }
            else if (season == GameData.Seasons_Obj.BrokenMoon)
            {
                BrokenMoon?.Show();
            }
            if (season == GameData.Seasons_Obj.PhantomMoon)
            {
                PhantomMoon?.Show();
            }
            
            SM.GameLogic.IsPaused = true;
        }

        public override void Hide()
        {
            base.Hide();

            SM.GameLogic.IsPaused = false;
        }
    }
