/*
 * Wraps a Unity Button as a selectable element. Init finds the Button on the same object and adds
 * a listener that clears the event-system selection after each click. If Text isn't assigned, it
 * falls back to a child text view. SetAvailable copies availability into the Button's interactable
 * flag.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;


namespace VALSAFEN.UI
{
	public class UIButton : UISelectableElement
    {
		[HideInInspector] public Button Button;
        public UIBaseView Text; 
		
		/// <summary>
		/// Null when Init found no Button, so Click then does nothing.
		/// </summary>
		public Button.ButtonClickedEvent onClick => Button?.onClick;


		public void Click()
		{
			onClick?.Invoke();
		}
		
		public override void Init()
		{
			base.Init();
			
			Button = GetComponent<Button>();

			Button?.onClick?.AddListener(OnClick);

			if (Text == null)
			{
				Text = GetComponentInChildren<UITextView>();
			}
		}

		private void OnClick()
		{
            EventSystem.current?.SetSelectedGameObject(null);
		}
		
		public override void SetAvailable( bool available ) {
            base.SetAvailable( available );
            
            if ( Button != null )
                Button.interactable = available;
        }    
    }
}
