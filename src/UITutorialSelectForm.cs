/*
 * Modal dialog form for tutorial selection, with no behaviour beyond its base class.
 */
using VALSAFEN.UI;
using UnityEngine;

public class UITutorialSelectForm : UIModalDialogForm
{
}
