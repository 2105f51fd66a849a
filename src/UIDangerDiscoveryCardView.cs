/*
 * Fills a danger's discovery card from its DangerType: icon, name and description, then a hex
 * effect group and an environmental effect group. Each item view in those groups is bound to the
 * card's discovery entry for that item's ID. All entries are marked seen at the end. Hide hides
 * and destroys both groups for the next InitData.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using System.Linq;

public class UIDangerDiscoveryCardView : UIBaseDataView<DangerDiscoveryCard>
{
    public UIImageView Icon;
    public UITextView Name;
    public UITextView Description;
    [AutoReference]
    public UIHexEffectTypeGroup HexEffectTypeGroup;
    [AutoReference]
    public UIEnviromentalEffectTypeGroup EnviromentalEffectTypeGroup;

    /// <summary>
    /// Shorthand for the DangerType held in the card's Data.
    /// </summary>
    private DangerType _dangerType => Data.Data;

    public override void InitData()
    {
        
        base.InitData();

        Icon.Show();
        Icon.SetID(_dangerType.ID);
        Name.SetID(_dangerType.Name_TagID);

        Description?.Show();
        Description?.SetID(_dangerType.Description_TagID);


        // Hex effects come from the card, and the group is only visible when that list has items.
        var hexEffects = Data.GetHexEffects();
        HexEffectTypeGroup?.SetVisible(!hexEffects.IsNullOrEmpty());
        HexEffectTypeGroup?.CreateGroup(hexEffects);
        if (HexEffectTypeGroup?.ViewsList != null)
        {
            foreach (var item in HexEffectTypeGroup?.ViewsList)
            {
                var discoveryEntryView = item.GetComponent<UIDiscoveryEntryView>();
                var discoveryEntry = Data.GetEntry(item.Data.ID);
                discoveryEntryView.SetData(discoveryEntry);
            }
        }

        // Visibility and contents here come from the DangerType's own EnvironmentalEffects list,
        // with each element projected to its EnviromentalEffect so the group gets the type it
        // displays.
        EnviromentalEffectTypeGroup?.SetVisible(!Data.Data.EnvironmentalEffects.IsNullOrEmpty());
        //manually adjust for Enviromental Effect Types
        EnviromentalEffectTypeGroup?.CreateGroup(Data.Data.EnvironmentalEffects.Select(x=>x.EnviromentalEffect).ToList());
        if (EnviromentalEffectTypeGroup?.ViewsList != null)
        {
            foreach (var item in EnviromentalEffectTypeGroup.ViewsList)
            {
                var discoveryEntryView = item.GetComponent<UIDiscoveryEntryView>();
                var discoveryEntry = Data.GetEntry(item.Data.ID);
                discoveryEntryView.SetData(discoveryEntry);
            }
        }

        // Runs after both groups have been bound.
        Data.UserSawAllEntries();
    }

    public override void Hide()
    {
        base.Hide();
        Icon.Hide();
        Description?.Hide();
        HexEffectTypeGroup?.Hide();
        HexEffectTypeGroup?.DestroyGroup();
        EnviromentalEffectTypeGroup?.Hide();
        EnviromentalEffectTypeGroup?.DestroyGroup();
    }


}
