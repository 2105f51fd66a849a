/*
 * Static shortcuts to the GameManager's build settings for the debug flag and version.
 */
using System;
using UnityEngine;

namespace VALSAFEN
{
    public static class BuildManager
    {
        public static bool Debug => GM.GameManager.BuildSettings.Debug;
        public static string Version => GM.GameManager.BuildSettings.Version;
    }
}
