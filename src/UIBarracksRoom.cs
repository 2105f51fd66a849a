/*
 * Barracks room form that, each time it is shown, fills the character group with all of the game's
 * characters. It also fills the inventory view with the player party's inventory. The room
 * property resolves the slumber chamber room from the spire on each access.
 */
using LogicEngine;
using static LogicEngine.GameData;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UIBarracksRoom : UISpireRoomForm
{
    [AutoReference]
    public UICharactersGroup CharactersGroup;
    [AutoReference]
    public UIInventoryView InventoryView;

    BaseRoom _room
    {
        get
        {
            return SM.Game.Spire.GetRoom(Rooms_Obj.SlumberChamber);
        }
    }

    public override void Awake()
    {
        base.Awake();
    }

    public override void Destroy()
    {
        base.Destroy();
    }

    public override void Show(RectTransform parent = null)
    {
        base.Show(parent);

        ShowCharacters();
        ShowInventory();
    }

    void ShowCharacters()
    {
        CharactersGroup.CreateGroup(SM.Game.Characters);
    }

    void ShowInventory()
    {
        InventoryView.SetData(SM.Game.PlayerParty.Inventory);
    }
}
