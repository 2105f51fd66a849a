/*
 * Modal dialog form adding nothing beyond its base class.
 */
using VALSAFEN.UI;

public class UIRetreatConfirmationForm : UIModalDialogForm
{
}
