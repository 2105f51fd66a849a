/*
 * Tab header that switches its tab on through a tabs controller, from either a toggle or a button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VALSAFEN.UI {
	public class UITabToggle : UIBaseElement
	{
		public UITabsController TabsController	;
		public UITab Tab						;
		public Toggle Toggle					;
		public UIButton Button					;

		void Awake()
		{
			// Requires TabsController to be assigned. Only the start tab begins
			// switched on.
			if(Toggle != null)
				Toggle.isOn = TabsController.StartTab == Tab;

			if(Toggle != null)
			{
				// Clearing listeners first leaves OnToggle as the only handler, including over any
				// set in the inspector.
				Toggle.onValueChanged.RemoveAllListeners();
				Toggle.onValueChanged.AddListener(OnToggle);
			}

			if(Button != null)
			{
				Button.Button.onClick.RemoveAllListeners();
				Button.Button.onClick.AddListener(OnToggle);
			}
		}

		void OnToggle()
		{
			ShowTab();
		}

		/// <summary>
		/// Switching the toggle off does nothing. Only turning it on shows the tab.
		/// </summary>
		void OnToggle(bool val)
		{
			if(val)
				ShowTab();
		}

		public void ShowTab()
		{
			TabsController.ShowTab(Tab);
		}
	}
}
