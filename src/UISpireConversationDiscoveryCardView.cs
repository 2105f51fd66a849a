/*
 * Binds a spire conversation card: its icon, its question as the name, its answer as the
 * description, and a new marker shown until the card counts as shown.
 */
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UISpireConversationDiscoveryCardView : UIBaseDataView<SpireConversationDiscoveryCard>
{
    public UIImageView Icon;
    public UITextView Name;
    public UITextView Description;

    public UIBaseElement IsNewDiscovery;
    
    public override void InitData()
    {
        base.InitData();

        Icon?.SetID(Data.SpireConversation.ID);
        Name?.SetID(Data.SpireConversation.Question_TagID);
        // Shown again here because Hide hides it.
        Description?.Show();
        Description?.SetID(Data.SpireConversation.Answer_TagID);

        if (Data.IsShown)
        {
            IsNewDiscovery?.Hide();
        }
        else
        {
            IsNewDiscovery?.Show();
        }
    }

    /// <summary>
    /// Also hides the child elements one by one.
    /// </summary>
    public override void Hide()
    {
        base.Hide();

        Icon?.Hide();
        Description?.Hide();
        IsNewDiscovery?.Hide();
    }
}
