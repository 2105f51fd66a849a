/*
 * Form for the credits screen, with no behaviour beyond the base UIForm.
 */
using VALSAFEN;
using VALSAFEN.UI;

public class UICreditsForm : UIForm
{
}
