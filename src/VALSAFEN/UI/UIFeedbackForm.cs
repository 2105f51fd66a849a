namespace VALSAFEN.UI
{
    /// <summary>
    /// Asks for feedback after the demo; opened when UIDemoCompleteForm hides.
    /// </summary>
    public class UIFeedbackForm : UIForm
    {
    }
}
