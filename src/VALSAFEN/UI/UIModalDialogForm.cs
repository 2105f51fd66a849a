/*
 * A plain data object describes a modal dialog: title, text, button label tag IDs, an image and
 * the OK and Cancel callbacks. The form reads that data to set up its panels and buttons. It keeps
 * the callbacks until a button is clicked, then runs the callback and hides.
 */
using System;
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{
	[Serializable]
	public class ModalDialogData
	{
		/// <summary>
		/// A tag ID of 0 hides the title or description panel. For the button labels, 0 leaves the
		/// button's existing text unchanged.
		/// </summary>
		public long TitleTagID;
		public long DescriptionTagID;
		public long OKTagID;
		public long CancelTagID;
		public Sprite Image;
		/// <summary>
		/// A null callback hides its button, so a dialog with neither callback shows no buttons.
		/// </summary>
		public Action OnOK;
		public Action OnCancel;

		public ModalDialogData() {}

		public ModalDialogData(long title, long content, Action onOK = null, Action onCancel = null)
		{
			TitleTagID = title;
			DescriptionTagID = content;
			OnOK = onOK;
			OnCancel = onCancel;
		}
	}
	
	
	public class UIModalDialogForm : UIForm
	{
		public UIBaseElement TitlePanel;
		public UIBaseView TitleText;
		
		public UIBaseElement ContentPanel;
		public UIBaseView ContentText;
		
		public UIImageView Image;
		
		public UIButton ButtonOk;
		public UIButton ButtonCancel;

		private Action onOK;
		private Action onCancel;

		public override void Show(RectTransform parent = null)
		{
			base.Show(parent);
			// Listeners are rebuilt on each Show, so each button has a single handler.
			ButtonCancel.Button.onClick.RemoveAllListeners();
			ButtonCancel.Button.onClick.AddListener(OnCancelClick);
			
			ButtonOk.Button.onClick.RemoveAllListeners();
			ButtonOk.Button.onClick.AddListener(OnOkClick);
		}

		public virtual void Show(ModalDialogData data)
		{
			Show();
			TitleText?.SetID(data.TitleTagID);
			ContentText?.SetID(data.DescriptionTagID);
			TitlePanel?.SetVisible(data.TitleTagID != 0);
			ContentPanel?.SetVisible(data.DescriptionTagID != 0);
			Image?.SetImage(data.Image);
			ButtonOk?.SetVisible(data.OnOK != null);
			ButtonCancel?.SetVisible(data.OnCancel != null);
			if (data.OKTagID != 0)
			{
				ButtonOk?.Text?.SetID(data.OKTagID);			  
			}
			if (data.CancelTagID != 0)
			{
				ButtonCancel?.Text?.SetID(data.CancelTagID);	  
			}
			
			// The callbacks from the most recent Show are the ones the buttons run.
			onOK = data.OnOK;
			onCancel = data.OnCancel;
		}

		internal void OnOkClick()
		{
			// The callback runs before Hide, so it can open another form while this one is still
			// visible.
			onOK?.Invoke();
			Hide();
		}

		private void OnCancelClick()
		{
			onCancel?.Invoke();
			Hide();
		}
	}
}
