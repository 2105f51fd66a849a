/*
 * A modal confirmation dialog that also shows a trait, set through SetData.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

public class UIHealTraitConfirmationForm : UIModalDialogForm
{
	public UITraitView TraitView;

	public void SetData(Trait data)
	{
		TraitView?.SetData(data);
	}
}
