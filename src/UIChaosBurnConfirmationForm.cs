/*
 * Modal confirmation dialog with no behaviour of its own; Show hands the data straight to the base
 * dialog.
 */
using UnityEngine;
using TMPro;
using VALSAFEN.UI;
using UnityEngine.UI;
using VALSAFEN;
using VALSAFEN.Portraits;
using LogicEngine;

public class UIChaosBurnConfirmationForm : UIModalDialogForm
{
    public override void Show(ModalDialogData data)
    {
        base.Show(data);
    }
}
