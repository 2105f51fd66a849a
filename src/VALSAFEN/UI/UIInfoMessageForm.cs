/*
 * Modal dialog form for info messages that shows with the base behaviour.
 */
using UnityEngine;

namespace VALSAFEN.UI {
	public class UIInfoMessageForm : UIModalDialogForm
	{
		public override void Show(RectTransform parent = null)
		{
			base.Show(parent);
		}
	}
}
