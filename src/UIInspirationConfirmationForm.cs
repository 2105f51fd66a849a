/*
 * A modal confirmation dialog that also shows an inspiration, set through SetInspiration; its Show
 * only forwards to the base dialog.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

public class UIInspirationConfirmationForm : UIModalDialogForm
{
	public UIInspirationView InspirationView;

	public override void Show(ModalDialogData data)
	{
		base.Show(data);
	}

	public void SetInspiration(Inspiration inspiration)
	{
		InspirationView?.SetData(inspiration);
	}
}
