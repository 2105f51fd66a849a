/*
 * Build flags kept in an Odin serialized asset; LoadCheatManager is not serialized and starts
 * false, the version comes from the application, and the build type is fixed.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

namespace VALSAFEN
{
    public class BuildSettings : SerializedScriptableObject
    {
        [NonSerialized] public bool LoadCheatManager;
        public bool Debug;
        public bool DebugLocalizationTooltip;
        public bool DebugShowOnlyTags;

        public bool CreateMapBiomes;

        public bool UsePoolManager;

        public bool UseOldSave;
        public bool UseZipSaves;
        public bool UseSteamClient;

        public string Version => Application.version;
        public EBuildType BuildType => EBuildType.SPIRE_OF_SORCERY_LEA;
    }
}
