/*
 * Room form for reviving dead characters. Showing it fills the dead and roster groups and clears
 * the selection, and clicking a dead character selects it. SelectDead refreshes the cost display
 * and the button's availability. DoRevive rechecks the selection and affordability, pays the
 * room's revive cost, revives the character and rebuilds the groups.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

public class UICavernOfResurrectionRoom : UISpireRoomForm
{
    [AutoReference]
    public UICharactersGroup DeadGroup;
    [AutoReference]
    public UICharactersGroup RosterGroup;
    public UIButton ReviveButton;
    public UIIntValueView MagicEnergyCost;
    private Character _selectedDead;

    private RoomActionCost _selectedCost;

    /// <summary>
    /// Expression-bodied, so GetRoom runs on every access and nothing is cached.
    /// </summary>
    private BaseRoom _cavern => SM.Game.Spire.GetRoom(GameData.Rooms_Obj.CavernOfResurrection);

    public override void Awake()
    {
        base.Awake();
        if (DeadGroup)
        {
            DeadGroup.OnClickItem += OnCharacterClick;
        }
        GameLogic.OnCommandExecute += OnCommandExecute;
        ReviveButton?.onClick.AddListener(DoRevive);
    }

    public override void Destroy()
    {
        if (DeadGroup)
        {
            DeadGroup.OnClickItem -= OnCharacterClick;
        }
        ReviveButton?.onClick.RemoveListener(DoRevive);
        GameLogic.OnCommandExecute -= OnCommandExecute;
        base.Destroy();
    }

    private void OnCommandExecute(ICommand command)
    {
    }

    public override void Show(RectTransform parent = null)
    {
        base.Show(parent);
        ShowCharacters();
    }

    private void ShowCharacters()
    {
        DeadGroup?.CreateGroup(SM.Game.Dead);
        RosterGroup?.CreateGroup(SM.Game.Characters);

        // Rebuilding the groups drops any earlier pick, so the selection and button state are
        // reset with them.
        SelectDead(null);
    }

    private void OnCharacterClick(Character character)
    {
        SelectDead(character);
    }

    private void SelectDead(Character character)
    {
        _selectedDead = character;
        var cost = _cavern.GetActionCost(GameData.RoomActions_Obj.Revive);
        _selectedCost = cost;
        // If no cost is found, the displayed value keeps its previous number.
        if (_selectedCost != null) MagicEnergyCost.SetValue(_selectedCost.ScoreCost);
        // The button is enabled only when a dead character is picked, the cavern is built and the
        // cost can be paid.
        ReviveButton?.SetAvailable(character != null && CanRevive(cost));
    }

    private bool CanRevive(RoomActionCost cost)
    {
        var cavern = GameData.Rooms_Obj.CavernOfResurrection;
        if (!cavern.IsBuilt()) return false;
        if (cost == null) return false;
        var hasEnoughEnergy = _selectedCost.CanPay();
        return cavern.IsBuilt() && hasEnoughEnergy;
    }

    private void DoRevive()
    {
        if (_selectedDead == null || _selectedCost == null) return;
        if (!CanRevive(_selectedCost)) return;
        // Payment comes before the revive; the selection is then cleared and both groups are
        // rebuilt from the current dead and character lists.
        _selectedCost.Pay();
        _selectedDead.Revive();
        _selectedCost = null;
        _selectedDead = null;
        ShowCharacters();
    }
}
