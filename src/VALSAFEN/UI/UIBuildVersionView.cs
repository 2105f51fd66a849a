/*
 * Shows the build version after a prefix, refreshing on Start and in the editor whenever inspector
 * values change. It writes nothing while GM.GameManager is null.
 */
using UnityEngine;

namespace VALSAFEN.UI
{
    public class UIBuildVersionView : UIBaseElement
    {
        public UITextView TextView;
        public string PrefixString = "v";

        private void OnValidate()
        {
            SetVersion();
        }

        void Start()
        {
            SetVersion();
        }

        private void SetVersion()
        {
            if (GM.GameManager != null)
                TextView?.SetValue(PrefixString + GM.GameManager.BuildSettings.Version);
        }
    }
}
