/*
 * Text prompt form. Show opens it with optional starting text and a callback; OK passes the
 * entered text to the callback and Cancel passes null, and both then hide the form.
 */
using System;
using UnityEngine;

namespace VALSAFEN.UI
{
	public class UITextInputForm : UIForm
	{
		public UITextInputView InputView ;
		public UIButton OkButton ;
		public UIButton CancelButton;

		public Action<string> OnNameChangeAction;
		
		public override void Init()
		{
			base.Init();
			
			// Listeners are cleared first so repeated Init calls do not stack duplicate handlers.
			OkButton?.Button?.onClick.RemoveAllListeners();
			OkButton?.Button?.onClick.AddListener(OnOkClick);

			CancelButton?.Button?.onClick.RemoveAllListeners();
			CancelButton?.Button?.onClick.AddListener(OnCancelClick);
		}

		public void Show(Action<string> onNameChangeAction, string text = null)
		{
			Show((RectTransform)null);
			InputView?.SetValue(text);
			OnNameChangeAction = onNameChangeAction;
		}
		
		public void OnOkClick()
		{
			OnNameChangeAction?.Invoke(InputView?.GetValue());
			Hide();
		}
		
		public void OnCancelClick()
		{
			OnNameChangeAction?.Invoke(null);
			Hide();
		}
	}
}
