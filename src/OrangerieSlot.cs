/*
 * Models one item slot of an orangerie room. A slot is planted when the room's unlocked items
 * contain its type, plantable when unplanted and the party holds one, and harvestable when planted
 * and the room's cost for it is payable.
 */
using LogicEngine;

public class OrangerieSlot
{
    public clItemType ItemType;
    OrangerieRoom _room;

    public RoomActionCost Cost => _room.Type.GetActionCost(ItemType);

    public OrangerieSlot(clItemType itemType, OrangerieRoom room)
    {
        ItemType = itemType;
        _room = room;
    }

    public bool CanPlant()
    {
        return !IsPlanted() && HasItem();
    }

    public bool CanHarvest()
    {
        return IsPlanted() && CanPay();
    }

    bool HasItem()
    {
        return SM.Game.PlayerParty.Inventory.HasItem(ItemType, 1);
    }

    bool CanPay()
    {
        return Cost.CanPay();
    }

    public bool IsPlanted()
    {
        return _room.UnlockedItems.Contains(ItemType);
    }

}
