/*
 * Form hosting the bug reporter. Showing it routes the reporter to this form's GUI controller and
 * turns hotkeys off, and hiding it, including after a submit, turns them back on.
 */
using static VALSAFEN.GM;
using VALSAFEN.UI;
using Wispfire.BugReporting;

public class UIBugReportForm : UIForm
{
    public BugReporterGUIController BugReporterGUIController;

    public override void Show(UnityEngine.RectTransform parent = null)
    {
        base.Show(parent);
        BugReporter.instance.SetReportInterface(BugReporterGUIController);
        HotkeyManager.Active = false;
    }

    public override void Hide()
    {
        base.Hide();
        HotkeyManager.Active = true;
    }
    public void SubmitBugReport()
    {
        BugReporterGUIController.Submit();
        Hide();
    }
}
