/*
 * Beacon room form that recruits a new character into the party. Show lists the current
 * characters, rolls a random spell class for a freshly generated candidate and prices the action,
 * and the button spends that price. On click the candidate's spells are replaced by the class's
 * start spells and the character joins SM.Game.Characters. A ChangeMagicScoreCommand then deducts
 * the cost, a new candidate is generated and Show runs again to re-roll and re-price.
 * _selectedCost is written only by UpdateCost, so Show must run before a click can succeed.
 */
using System.Linq;
using Cards;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIBeaconRoom : UISpireRoomForm {
    [AutoReference]
    public UICharactersGroup CharactersGroup;
    public UIMulliganItemView MulliganItemView;
    public UIIntValueView MagicEnergyCost;
    public UIButton RoomButton;

    Character _selectedCharacter;
    RoomActionCost _selectedCost;

    BaseRoom _beacon {
        get {
            return SM.Game.Spire.GetRoom(GameData.Rooms_Obj.Beacon);
        }
    }
    public override void Awake() {
        base.Awake();
        
        GameLogic.OnCommandExecute += OnCommandExecute;

        RoomButton?.onClick.AddListener(OnRoomButtonClick);
        RoomButton?.SetAvailable(false);
    }

    public override void Destroy() {
        GameLogic.OnCommandExecute -= OnCommandExecute;
        base.Destroy();
    }
    
    void OnCommandExecute(ICommand command) {
        
    }

    /// <summary>
    /// Shared by every instance and filled once by the first Init; later Init calls reuse the same
    /// array.
    /// </summary>
    static SpellClass[] spellClasses;
    public override void Init() {
        base.Init();
        if (spellClasses == null)
            spellClasses = new[] {
                GameData.SpellClasses_Obj.FireClass,
                GameData.SpellClasses_Obj.FrostClass,
                GameData.SpellClasses_Obj.DamageClass,
                GameData.SpellClasses_Obj.FearClass
            };
    }

    public override void Show(RectTransform parent = null) {
        base.Show(parent);
        ShowCharacters();
        SetupMulliganItem();
        UpdateCost();
    }
    
    

    void ShowCharacters() {
        CharactersGroup?.CreateGroup(SM.Game.Characters);
    }

    void UpdateCost() {
        Asset defaultType = GameData.RoomActions_Obj.AddToDefault;
        Asset callType = GameData.RoomActions_Obj.CallNew;

        // Fewer than three characters uses the AddToDefault price, otherwise CallNew: with 2
        // characters it is AddToDefault, with 3 or more it is CallNew.
        Asset adding = SM.Game.Characters.Count < 3 ? defaultType : callType;

        _selectedCost = _beacon.GetActionCost(adding);
        MagicEnergyCost?.SetValue(_selectedCost.ScoreCost);

        RoomButton?.SetAvailable(_selectedCost.CanPay());
    }

    void SetupMulliganItem() {
        var selectedItem = new MulliganItem();
        // Strips modifiers from the previous candidate before it is replaced; both null checks
        // cover the first Show, when no item is bound yet.
        MulliganItemView.Data?.Character?.RemoveAllModifiers();
        selectedItem.Roster = null;

       
        selectedItem.SpellClass = spellClasses.PickRandom();

        MulliganItemView.SetData(selectedItem, true);
    }

    void OnRoomButtonClick() {
        RoomActionCost cost = _selectedCost;
        
        if (!CanCall(cost)) {
            return;
        }

        var item = MulliganItemView.GetData() as MulliganItem;
        var character = item.Character;
        // Both spell lists are emptied so the character ends up with only the chosen class's start
        // spells.
        character.SpellSystem.SpellClasses.Clear();
        character.SpellSystem.KnownSpells.Clear();
        
        foreach (var spell in item.SpellClass.StartSpells) {
            character.SpellSystem.AddSpell(spell);
        }
           
        
        SM.Game.Characters.Add(character);

        // The negative amount deducts the displayed price from the score container.
        SM.GameLogic.AddCommand(new ChangeMagicScoreCommand(-_selectedCost.ScoreCost, SM.Game.ScoreContainer, this));

        MulliganItemView.GenerateCharacter(false);
        
        // Re-running Show refreshes the list and re-prices, so once the roster grows from 2 to 3
        // the cost switches to CallNew.
        Show((RectTransform)null);
    }
    
    bool CanCall(RoomActionCost cost) {
        RoomType beaconType = GameData.Rooms_Obj.Beacon;

        if (!beaconType.IsBuilt()) {
            return false;
        }

        if (cost == null) {
            return false;
        }

        bool result = _selectedCost.CanPay();

        return beaconType.IsBuilt() && result;
    }
}
