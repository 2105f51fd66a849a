/*
 * Displays a party's inventory limited to food items. Show stores the party, adds a filter that
 * keeps only items in the food group, and then binds the inventory, so the filter is in place
 * before the items are set.
 */
using System.Linq;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;

public class UIFoodController : UIBaseElement
{
    [AutoReference]
    public UIInventoryView InventoryView;
    [AutoReference]
    public UIDropContainer FoodDrop;

    Party _party;

    public override void Init()
    {
        base.Init();
        GameLogic.OnCommandExecute += OnCommandExecute;
        GM.DragNDropManager.OnDropComplete += OnDropComplete;
    }
    
    void OnDropComplete(object obj, UIDropContainer container)
    {
        
    }

    void OnCommandExecute(ICommand obj)
    {
        
    }

    public void Show(Party party)
    {
        _party = party;
        InventoryView.ItemsGroup.AddVisibleByFilter(item => item.ItemType.Groups.Contains(GameData.ItemGroups_Obj.Food));
        InventoryView.SetData(_party.Inventory);
    }
}
