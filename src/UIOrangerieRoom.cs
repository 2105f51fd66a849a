/*
 * Shows the Orangerie room: one slot per item type in the room's actions, plus the party's
 * inventory items of those types. Slot buttons only queue plant or harvest commands through
 * SM.GameLogic. The slot views are refreshed when GameLogic reports a plant, harvest or essence
 * change command, through a handler added in Awake and removed in Destroy. Planting asks for
 * confirmation first.
 */
using Cards;
using DG.Tweening;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class UIOrangerieRoom : UISpireRoomForm
{
    [FormerlySerializedAs("OrangerieSlotGroup"), AutoReference]
    public UIOrangerieSlotGroup SlotsGroup;

    [AutoReference]
    public UIInventoryItemsGroup Items;

    /// <summary>
    /// Looked up from the spire on every access rather than stored.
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
            SlotsGroup?.ViewsList.ForEach(view =>
            {
                view.Refresh();
            });
        }
        if (command is HarvestOrangerieCommand)
        {
            SlotsGroup?.ViewsList.ForEach(view =>
            {
                view.Refresh();
            });
        }
        if (command is ChangeEssenceCommand)
        {
            SlotsGroup?.ViewsList.ForEach(view =>
            {
                view.Refresh();
            });
        }
    }

    public override void Show(RectTransform parent = null)
    {
        base.Show(parent);

        // Each room action's asset is cast with as, so an asset that is not an item type becomes a
        // null slot type.
        var itemTypes = _room.Type.RoomActions.Select(cost => cost.Asset as clItemType).ToList();
        List<OrangerieSlot> slots = new List<OrangerieSlot>();
        foreach (var itemType in itemTypes)
        {
            slots.Add(new OrangerieSlot(itemType, _room));
        }

        SlotsGroup.CreateGroup(slots);

        foreach (UIOrangerieSlotItem view in SlotsGroup.ViewsList)
        {
            // The foreach variable is captured per iteration, so each listener reads the Data of
            // its own view at click time.
            view.PlantButton.onClick.AddListener(() => OnPlantClick(view.Data));
            view.HarvestButton.onClick.AddListener(() => OnHarvestClick(view.Data));
        }

        // Only items whose type matches one of the slot types are listed.
        var items = SM.Game.PlayerParty.GetItems().Where(item => itemTypes.Contains(item.ItemType)).ToList();

        Items.CreateGroup(items);
    }

    private void OnHarvestClick(OrangerieSlot orangerieSlot)
    {
        SM.GameLogic.AddCommand(new HarvestOrangerieCommand(orangerieSlot.ItemType, _room));
    }

    private void OnPlantClick(OrangerieSlot orangerieSlot)
    {
        // A slot that cannot be planted opens no dialog.
        if (!orangerieSlot.CanPlant())
        {
            return;
        }
        
        UIPlantItemConfirmationForm confirmForm = GM.UIManager.CreateForm<UIPlantItemConfirmationForm>();
        confirmForm?.Show(new ModalDialogData()
        {
            TitleTagID = 6301081811967555831,
            DescriptionTagID = 2755674277080476525,
            OnCancel = () =>
            {
                confirmForm?.Hide();
            },
            OnOK = () =>
            {
                // On OK the plant command is queued after a 0.5 second delay; Cancel only hides
                // the form.
                DOVirtual.DelayedCall(0.5f, () =>
                {
                    SM.GameLogic.AddCommand(new PlantOrangerieCommand(orangerieSlot.ItemType, _room));
                });
            }
        });
        confirmForm?.SetData(orangerieSlot.ItemType);
    }
}
