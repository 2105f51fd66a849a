using VALSAFEN;
using VALSAFEN.GM;

/// <summary>
/// Credits form with no behaviour beyond the UIForm base.
/// </summary>
public class UICreditsForm : UIForm
{
}
