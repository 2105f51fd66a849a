/*
 * Room form for planting and harvesting items. On Show it builds one slot per item type listed in
 * the room's actions, wires each slot's plant and harvest buttons, and lists the party items whose
 * type is one of those types. Clicks queue plant or harvest commands on the game logic; planting
 * first asks for confirmation in a dialog. An executed plant, harvest or essence-change command
 * refreshes every slot view. The command listener is registered in Awake and removed in Destroy.
 */
using Cards;
using DG.Tweening;
using LogicEngine;
using VALSAFEN.UI;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UISummonRoom : UISpireRoomForm
{
    [AutoReference]
    public UIOrangerieSlotGroup SlotsGroup;
    [AutoReference]
    public UIInventoryItemsGroup Items;

    /// <summary>
    /// Re-fetched from the spire on every access rather than cached.
    /// </summary>
    private OrangerieRoom _room => (OrangerieRoom)SM.Game.Spire.GetRoom(GameData.Rooms_Obj.Orangerie);

    public override void Awake()
    {
        base.Awake();

        GameLogic.OnCommandExecute += OnCommandExecute;
    }

    public override void Destroy()
    {
        base.Destroy();

        GameLogic.OnCommandExecute -= OnCommandExecute;
    }

    private void OnCommandExecute(ICommand command)
    {
        if (command is PlantOrangerieCommand)
        {
            SlotsGroup?.ViewsList.ForEach(view => view.Refresh());
        }
        if (command is HarvestOrangerieCommand)
        {
            SlotsGroup?.ViewsList.ForEach(view => view.Refresh());
        }
        if (command is ChangeEssenceCommand)
        {
            SlotsGroup?.ViewsList.ForEach(view => view.Refresh());
        }
    }

    public override void Show(RectTransform parent = null)
    {
        base.Show(parent);

        // Each room action's asset is cast with as, so an action whose asset is not an item type
        // yields a null entry in this list.
        List<clItemType> itemTypes = _room.Type.RoomActions.Select(cost => cost.Asset as clItemType).ToList();
        List<OrangerieSlot> slots = new List<OrangerieSlot>();
        foreach(clItemType itemType in itemTypes)
        {
            slots.Add(new OrangerieSlot(itemType, _room));
        }
        SlotsGroup.CreateGroup(slots);
        foreach(UIOrangerieSlotItem view in SlotsGroup.ViewsList)
        {
            // The lambdas capture the view and read view.Data at click time, so they act on
            // whatever slot the view holds when clicked.
            view.PlantButton.onClick.AddListener(() => OnPlantClick(view.Data));
            view.HarvestButton.onClick.AddListener(() => OnHarvestClick(view.Data));
        }

        Items.CreateGroup(SM.Game.PlayerParty.GetItems().Where(item => itemTypes.Contains(item.ItemType)).ToList());
    }

    private void OnHarvestClick(OrangerieSlot orangerieSlot)
    {
        SM.GameLogic.AddCommand(new HarvestOrangerieCommand(orangerieSlot.ItemType, _room));
    }

    private void OnPlantClick(OrangerieSlot orangerieSlot)
    {
        // Slots that cannot be planted ignore the click without opening the dialog.
        if(!orangerieSlot.CanPlant())
        {
            return;
        }
        var confirmForm = VALSAFEN.GM.UIManager.CreateForm<UIPlantItemConfirmationForm>();
        confirmForm?.Show(new VALSAFEN.UI.ModalDialogData()
        {
            TitleTagID = 6301083016346351869,
            DescriptionTagID = 2755674277080476525,
            OnCancel = () =>
            {
                confirmForm?.Hide();
            },
            OnOK = () =>
            {
                // On confirmation, the plant command is queued after a 0.5 second delay rather
                // than immediately.
                DOVirtual.DelayedCall(0.5f, () =>
                {
                    SM.GameLogic.AddCommand(new PlantOrangerieCommand(orangerieSlot.ItemType, _room));
                });
            }
        });
        // The confirmation form also receives the item type being planted.
        confirmForm?.SetData(orangerieSlot.ItemType);

    }
}
