/*
 * Runs the room form where combo spells are unlocked. ShowComboSpells lists every combo spell and
 * marks the ones not yet unlocked as available. Clicking a spell fills in the detail view, the
 * unlock button and the essence cost. The unlock button asks for confirmation before queuing an
 * UnlockComboSpellCommand, and executed essence-change or unlock commands rebuild the list.
 */
using System.Linq;
using Cards;
using DG.Tweening;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

public class UIMagicStudyRoom : UISpireRoomForm
{
    public UIComboSpellTypeGroup ComboSpellTypeGroup;
    public UIComboSpellTypeView ComboSpellsDetails;
    public UIButton UnlockButton;
    public UIEssenceValueView Cost;

    private LogicEngine.ComboSpellType _selectedSpell;

    /// <summary>
    /// The room is looked up on every access rather than cached. The cast throws if the stored room
    /// is not a MagicStudyRoom.
    /// </summary>
    private LogicEngine.MagicStudyRoom _room
    {
        get { return (LogicEngine.MagicStudyRoom)LogicEngine.SM.Game.Spire.GetRoom(LogicEngine.GameData.Rooms_Obj.Scriptorium); }
    }

    public override void Awake()
    {
        base.Awake();
        UnlockButton.onClick.AddListener(OnUnlockClick);
        ComboSpellTypeGroup.OnClickItem += OnClickItem;
        LogicEngine.GameLogic.OnCommandExecute += OnCommandExecute;
    }

    private void OnUnlockClick()
    {
        if (!_room.CanUnlock(_selectedSpell))
            return;
        
        var confirmForm = VALSAFEN.GM.UIManager.CreateForm<UISpellUnlockConfirmationForm>();
        confirmForm?.Show(new ModalDialogData()
        {
            TitleTagID = 536472052352497905,
            DescriptionTagID = 2755674277080476525,
            OnCancel = () => { confirmForm?.Hide(); },
            OnOK = () =>
            {
                // The command is queued half a second after OK is pressed. The lambda reads the
                // _selectedSpell field when the delay fires, not when OK was pressed, so a
                // selection made in between is the one that gets unlocked.
                DOVirtual.DelayedCall(0.5f,
                    () => { LogicEngine.SM.GameLogic.AddCommand(new UnlockComboSpellCommand(_selectedSpell, _room)); });
            }
        });
        
        confirmForm?.SetSpellType(_selectedSpell);
    }


    public override void Destroy()
    {
        base.Destroy();
        LogicEngine.GameLogic.OnCommandExecute -= OnCommandExecute;
    }

    private void OnCommandExecute(LogicEngine.ICommand command)
    {
        if (command is Cards.ChangeEssenceCommand)
            ShowComboSpells();
        if (command is Cards.UnlockComboSpellCommand)
            ShowComboSpells();
    }

    private void ShowComboSpells()
    {
        // Views for spells that are already unlocked stay in the list but are marked unavailable.
        var availableSpells = LogicEngine.GameData.ComboSpells.Where(comboSpell => !_room.UnlockedComboSpells.Contains(comboSpell)).ToList();
        ComboSpellTypeGroup.CreateGroup(LogicEngine.GameData.ComboSpells);
        ComboSpellTypeGroup.ViewsList.ForEach(view =>
        {
            var comboView = view as UIComboSpellTypeView;
            comboView?.SetAvailable(availableSpells.Contains(view.Data));
        });

        // Rebuilding the list always hides the details, although _selectedSpell keeps its last
        // value.
        ComboSpellsDetails.Hide();
    }

    public override void Show(RectTransform parent = null)
    {
        base.Show(parent);
        ShowComboSpells();
    }

    private void OnClickItem(LogicEngine.ComboSpellType comboSpell)
    {
        ShowDetails(comboSpell);
    }

    private void ShowDetails(LogicEngine.ComboSpellType comboSpell)
    {
        _selectedSpell = comboSpell;

        ComboSpellsDetails.SetVisible(_selectedSpell != null);
        ComboSpellsDetails.SetData(_selectedSpell);

        UnlockButton.SetVisible(!_room.HasSpell(_selectedSpell));
        UnlockButton.SetAvailable(_room.CanPay(_selectedSpell));
        // If there is no action cost, null is passed to the cost view instead of indexing
        // EssenceCost.
        Cost.SetData(_room.GetActionCost(_selectedSpell)?.EssenceCost[0]);
    }
}
