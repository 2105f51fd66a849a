using I2.Loc;
using VALSAFEN.GD;
using VALSAFEN.GM;
using VALSAFEN.UI;
using VALSAFEN.Utils;
using UnityEngine;

/// <summary>
/// Modal dialog form that declares no members of its own.
/// </summary>
public class UITutorialSelectForm : UIModalDialogForm
{
}
