/*
 * Displays a discovery card's progression group: its icon, name, description and full group view.
 * InitData also calls UserSawAllEntries on the card, so displaying the card marks its entries as
 * seen. Hide also hides the icon, the description and the group view.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;

public class UIProgressionGroupDiscoveryCardView : UIBaseDataView<ProgressionGroupDiscoveryCard>
{
    public UIImageView Icon;
    public UITextView Name;
    public UITextView Description;

    [AutoReference] public UIProgressionGroupView ProgressionGroupView;


    private ProgressionGroup _ProgressionGroup => this.Data.ProgressionGroup;

    public override void InitData()
    {
        base.InitData();
        Icon?.Show();
        Description?.Show();
        Icon?.SetID(_ProgressionGroup.ID);
        Name?.SetID(_ProgressionGroup.Name_TagID);
        Description?.Show();
        Description?.SetID(_ProgressionGroup.Description_TagID);

        ProgressionGroupView?.Show();
        ProgressionGroupView?.SetData(_ProgressionGroup);

        this.Data.UserSawAllEntries();

    }

    public override void Hide()
    {
        base.Hide();
        Icon?.Hide();
        Description?.Hide();
        ProgressionGroupView?.Hide();
    }
}
