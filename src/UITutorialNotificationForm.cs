/*
 * Opens a notification form and sets its description text by ID when a text view is assigned.
 */
using VALSAFEN.UI;
using UnityEngine;

public class UITutorialNotificationForm : UIForm
{
    #region Fields

    [AutoReference]
    public UITextView Description;

    #endregion

    public void Show(long id)
    {
        Show();
        Description?.SetID(id);
    }
}
