/*
 * Form that saves the "do not show again" choice from a toggle as a user config flag.
 */
using UnityEngine.UI;
using UnityEngine;

namespace VALSAFEN.UI {
	public class UIEarlyAccessForm : UIForm
	{
		public ExtensionsToggle	DoNotShowAgainToggle;

		public override void Init()
		{
			base.Init();

			DoNotShowAgainToggle?.onToggleChanged.AddListener(OnDoNotShowAgainToggle);
		}

		void OnDoNotShowAgainToggle(ExtensionsToggle val)
		{
			// A null toggle reference is stored as false.
			GM.UserConfigManager.SetFlag("DO_NOT_SHOW_EA_WARNING", val != null && val.IsOn);
		}
	}
}
