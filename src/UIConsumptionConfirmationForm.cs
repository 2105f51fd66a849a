/*
 * Confirmation dialog shown before an item is consumed, with category icons, a category
 * description and an option to stop asking. The option is stored as a user flag, and when that
 * flag is set Show confirms at once through OnOkClick.
 */
using Sirenix.Serialization;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

public class UIConsumptionConfirmationForm : UIModalDialogForm
{
    public UITextView DescriptionText;
    public UIItemTypeView ItemTypeView;
    public GameObject CosmeticIcon;
    public GameObject AlchemyIcon;
    public GameObject EncounterAlchemyIcon;
    public GameObject BookIcon;
    public GameObject FoodIcon;
    public ExtensionsToggle DoNotShowAgainToggle;

    public override void Show(ModalDialogData data)
    {
        base.Show(data);

        if (GM.UserConfigManager.GetFlag("DO_NOT_SHOW_CONSUMTION_CONFIRMATION"))
        {
            OnOkClick();
        }
    }

    /// <summary>
    /// Icons are set independently, so an item type matching several categories shows several
    /// icons. The description takes the first category matched in GetDescrTagID.
    /// </summary>
    public void SetItem(LogicEngine.clItem item)
    {
        AlchemyIcon?.SetVisible(item.ItemType.IsAlchemy());
        BookIcon?.SetVisible(item.ItemType.IsBook());
        FoodIcon?.SetVisible(item.ItemType.IsFood());
        EncounterAlchemyIcon?.SetVisible(item.ItemType.IsEncounter());
        CosmeticIcon?.SetVisible(item.ItemType.IsCosmetic());
        
        ItemTypeView?.SetData(item.ItemType);

        var tagId = GetDescrTagID(item);
        DescriptionText?.SetID(tagId);
    }

    /// <summary>
    /// Categories are checked in a fixed order and the first match wins, so a stat-improving item
    /// gets that text even if it is also food or alchemy. A type matching none yields 0.
    /// </summary>
    private long GetDescrTagID(LogicEngine.clItem item)
    {
        if (item.ItemType.IsStatImproving())
        {
            return 4551598402281748051L;
        }
        
        if (item.ItemType.IsAlchemy())
        {
            return 5704519754554160721L;
        }
        
        if (item.ItemType.IsCosmetic())
        {
            return 2245448312738428483L;
        }
        
        if (item.ItemType.IsBook())
        {
            return 3975137229213349453L;
        }
        
        if (item.ItemType.IsFood())
        {
            return 4551597809154537035L;
        }
        
        if (item.ItemType.IsEncounter())
        {
            return 5704519606346069583L;
        }

        return 0;
    }

    public override void Init()
    {
        base.Init();

        DoNotShowAgainToggle?.onToggleChanged.AddListener(OnDoNotShowAgainToggle);
    }

    private void OnDoNotShowAgainToggle(ExtensionsToggle val)
    {
        // A null toggle clears the flag.
        GM.UserConfigManager.SetFlag("DO_NOT_SHOW_CONSUMTION_CONFIRMATION", val != null && val.IsOn);
    }
}
