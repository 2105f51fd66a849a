/*
 * Wraps a toggle component and finds its text and icon children when they are not assigned. It
 * clears the UI selection after each value change and mirrors availability onto the toggle's
 * interactable flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace VALSAFEN.UI
{
	public class UIToggle : UIBaseElement
	{
		[HideInInspector]
		public ExtensionsToggle Toggle;
		public UIBaseView Text;
		public UIImageView Icon;

		public override void Init()
		{
			base.Init();
			Toggle = GetComponent<ExtensionsToggle>();
			Toggle?.onValueChanged?.AddListener(OnValueChanged);
			if (Text == null)
			{
				Text = GetComponentInChildren<UITextView>();
			}

			if (Icon == null)
			{
				Icon = GetComponentInChildren<UIImageView>();
			}
		}

		private void OnValueChanged(bool val)
		{
			// Deselecting keeps the toggle from staying in the selected state after it is clicked.
			EventSystem.current?.SetSelectedGameObject(null);
		}
		
		public override void SetAvailable(bool available)
		{
			base.SetAvailable(available);
			if (Toggle != null)
			{
				Toggle.interactable = available;
			}
		}
	}
}
