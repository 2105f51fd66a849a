/*
 * Spellbook form that shows one character's known spells and the full set of element spells to
 * unlock, grouped and filtered by condition token. Awake wires the buttons, builds a static
 * token-to-spells map once, then fills the per-token groups and the unlock group. Show(character)
 * switches the character, moves the known-spell listener to that character and calls UpdateSpells.
 * UpdateSpells rebuilds the known list, sets each unlock view's state and unlock button, and shows
 * the can-unlock indicator. Token clicks set _filterByToken, which the visibility filters of both
 * groups read. Selecting an owned spell hands it to the callback passed to Show and hides the
 * form.
 */
using LogicEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using VALSAFEN;
using static VALSAFEN.GM;
using VALSAFEN.UI;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Cards;

public class UISpellbookForm : UIForm
{
    public GameObject CanUnlockIndicator;
    public UIToggle UnlockModeButton;
    public UIViewButton SpellCombosCategoryButton;
    public UISpellTypeGroup SpellTypeGroup_Known;
    public UIComboSpellTypeGroup ComboSpellTypeGroup;
    public UISpellTypeGroup SpellTypeGroup_Unlock;
    public UIConditionTokenTypeGroup TokenTypeGroupContent;
    public UIConditionTokenTypeGroup TokenTypeGroupExtended;
    public ScrollRect ScrollRect_Known;
    public ScrollRect ScrollRect_Unlock;
    public Action<List<SpellType>> OnItemSelect;

    public UICharacterView CharacterView;
    public Character Character;
    public UIButton NextCharacterButton;
    public UIButton PrevCharacterButton;
    public Action<Character> OnCharacterChange;

    private List<UISpellTypeGroup> _allSpellGroups = new List<UISpellTypeGroup>();
    /// <summary>
    /// Static, so the first Awake fills it and later form instances reuse it.
    /// </summary>
    private static Dictionary<ConditionTokenType, List<SpellType>> allSpellsByToken = new Dictionary<ConditionTokenType, List<SpellType>>();
    private List<SpellType> _allSpellTypes = new List<SpellType>();
    private List<UISpellTypeView> _allSpellViews = new List<UISpellTypeView>();
    
    private ConditionTokenType _filterByToken = null;
    
    private const bool USE_SPELLCLASSTOKEN_AS_FILTER = true;

    private bool _unlockMode;
    /// <summary>
    /// Recomputed on every read: the character's spells minus combo spells, ordered by their
    /// position in _allSpellTypes. Spells missing from _allSpellTypes get index -1 and sort first.
    /// </summary>
    private List<SpellType> _characterSpells => Character.GetSpells().Except(GameData.ComboSpells).OrderBy(type => _allSpellTypes.IndexOf(type)).ToList();
    private List<ConditionTokenType> allTokenTypes => allSpellsByToken.Keys.ToList();

    public ConditionTokenType FilterByToken => _filterByToken;

    public override void Awake()
    {
        base.Awake();
        
        NextCharacterButton?.onClick.AddListener(OnNextCharacter);
        PrevCharacterButton?.onClick.AddListener(OnPrevCharacter);
        
        SpellCombosCategoryButton?.Button.onClick.AddListener(OnComboCategoryClick);
        
        UnlockModeButton?.Toggle.onToggleChanged.AddListener(OnUnlockModeClick);
        
        // The filters are lambdas run on UpdateVisibilityFilters, so they always see the current
        // _filterByToken.
        SpellTypeGroup_Known?.AddVisibleByFilter(type => IsCharacterSpellVisible(type));
        SpellTypeGroup_Unlock?.AddVisibleByFilter(type => IsSpellVisible(type));
        
        if (TokenTypeGroupContent)
        {
            TokenTypeGroupContent.OnClickItem += OnClickItem;
        }

        GameLogic.OnCommandExecute += OnCommandExecute;
        
        SpellTypeGroup_Known.OnClickItem += OnSelect;

        // Builds one list per condition token, holding the element spells whose spell class token
        // matches, then drops tokens with no spells. For example, with tokens A, B and C where
        // only A and C have spells, the keys end up as A and C.
        if (allSpellsByToken.IsNullOrEmpty())
        {
            allSpellsByToken = new Dictionary<ConditionTokenType, List<SpellType>>();
            
            GameData.ConditionTokens.ForEach((type) => allSpellsByToken.Add(type, new List<SpellType>()));

            foreach (var tokenType in GameData.ConditionTokens)
            {
                GameData.ElementSpells.Where(spell => spell.SpellClass?.Token == tokenType).ForEach(spell => allSpellsByToken[tokenType].Add(spell));
            }

            foreach (var type in GameData.ConditionTokens)
            {
                if (allSpellsByToken[type].IsNullOrEmpty())
                {
                    allSpellsByToken.Remove(type);
                }
            }
        }

        // _allSpellTypes is the concatenation of each token's spells, taken in key enumeration
        // order. It is the basis for ordering and token lookups below.
        foreach (var tokenType in allTokenTypes)
        {
            _allSpellTypes.AddRange(allSpellsByToken[tokenType]);
        }

        // Only extended token views that carry a UISpellTypeGroup component get a group of that
        // token's spells.
        foreach (var view in TokenTypeGroupExtended.ViewsList)
        {
            var group = view?.GetComponent<UISpellTypeGroup>();

            if (group != null)
            {
                group.CreateGroup(GetSpellsByToken(view.Data));
                group.OnSelectItem += OnSelect;
                _allSpellGroups.Add(group);
            }
        }
        
        allTokenTypes.Sort((x, y) => GameData.ConditionTokens.IndexOf(x) - GameData.ConditionTokens.IndexOf(y));
        
        TokenTypeGroupContent?.CreateGroup(allTokenTypes);

        // The unlock group is created only while it is empty, so calling Awake again does not
        // duplicate its views.
        if (SpellTypeGroup_Unlock != null && SpellTypeGroup_Unlock.ViewsList.Count == 0)
        {
            SpellTypeGroup_Unlock.CreateGroup(_allSpellTypes);
        }
    }

    private void OnClickItem(ConditionTokenType tokenType)
    {
        // Clicking the active token clears the filter and its highlight. Clicking any other token
        // makes it the filter. In both cases the two groups then re-run their visibility filters.
        if (_filterByToken == tokenType)
        {
            _filterByToken = null;
            TokenTypeGroupContent.DeselectAll();
            UpdateSpells();
        }
        else
        {
            _filterByToken = tokenType;
        }

        SpellTypeGroup_Known?.UpdateVisibilityFilters();
        SpellTypeGroup_Unlock?.UpdateVisibilityFilters();
    }

    private void OnPrevCharacter()
    {
        var characters = (CardBattleState.instance.Friends.Where(entity => entity is Mage).Cast<Mage>().Select(mage => mage.Character)).ToList();

        int index = characters.IndexOf(Character);
        
        // Adding Count before the modulo keeps the index non-negative. With 3 characters and index
        // 0, (0-1+3)%3 = 2 wraps to the last one. If the character is absent, IndexOf gives -1 and
        // this yields 1.
        Show(characters[(index - 1 + characters.Count) % characters.Count]);
    }
    
    private void OnNextCharacter()
    {
        var characters = CardBattleState.instance.Friends.Where(entity => entity is Mage).Cast<Mage>().Select(mage => mage.Character).ToList();
        
        int index = characters.IndexOf(Character);
        
        // Wraps past the end: index 2 of 3 gives 0. An absent character (index -1) gives 0.
        Show(characters[(index + 1) % characters.Count]);
    }

    private void OnCommandExecute(ICommand command)
    {
        // Essence changes can change which spells are unlockable, so the unlock states are
        // recomputed.
        if (command is ChangeEssenceCommand)
        {
            UpdateSpells();
        }
    }

    private void OnUnlockModeClick(ExtensionsToggle toggle)
    {
        SetUnlockMode(!_unlockMode);
    }

    public void SetUnlockMode(bool mode)
    {
        _unlockMode = mode;
        
        UpdateSpells();
    }

    public void Show(Character character, Action<List<SpellType>> onSelectAction = null, bool hideScrollButtons = false)
    {
        // Showing the same character returns early. The form is not shown again and onSelectAction
        // is not replaced.
        if (Character == character)
        {
            return;
        }
        
        Show();

        if (hideScrollButtons)
        {
            PrevCharacterButton?.Hide();
            NextCharacterButton?.Hide();
        }

        // Unhooks the previous character before switching, so only the current character's spell
        // additions trigger a refresh.
        if (Character != null)
        {
            Character.SpellSystem.KnownSpells.OnAddItem -= UpdateSpells;
        }
        
        Character = character;
        
        Character.SpellSystem.KnownSpells.OnAddItem += UpdateSpells;

        if (SpellTypeGroup_Known.ViewsList.Count == 0)
        {
            SpellTypeGroup_Known.CreateGroup(_characterSpells);
        }

        UpdateSpells();

        // Assigned after the refresh. Passing null turns off selection, because OnSelect returns
        // when OnItemSelect is null.
        OnItemSelect = onSelectAction;

        CharacterView?.SetData(Character);
        CharacterView?.Show();

        OnCharacterChange?.Invoke(Character);
    }

    public override void Destroy()
    {
        base.Destroy();
        
        if (Character != null)
        {
            Character.SpellSystem.KnownSpells.OnAddItem -= UpdateSpells;
        }
        
        // GameLogic.OnCommandExecute is accessed statically. Unsubscribing here stops it from
        // calling into a destroyed form.
        GameLogic.OnCommandExecute -= OnCommandExecute;
    }

    /// <summary>
    /// The unused parameter lets this method serve as the KnownSpells.OnAddItem handler.
    /// </summary>
    private void UpdateSpells(SpellType spellType = null)
    {
        if (SpellTypeGroup_Known?.DataList != _characterSpells)
        {
            SpellTypeGroup_Known?.CreateGroup(_characterSpells);
        }
        
        SpellTypeGroup_Known?.Refresh();

        _allSpellViews.Clear();

        if (SpellTypeGroup_Unlock != null)
        {
            _allSpellViews.AddRange(SpellTypeGroup_Unlock.ViewsList.Cast<UISpellTypeView>().ToList());
        }

        _allSpellViews.RemoveAll((view) => view == null);
        
        int canUnlockCount = 0;
        foreach (var view in _allSpellViews)
        {
            if (view == null)
            {
                continue;
            }
            
            var data = view.Data;
            
            if (data == null)
            {
                continue;
            }

            // Owned spells show "Unlocked". Others show "Locked_Available" or
            // "Locked_Unavailable", depending on CanUnlockSpell for the current character.
            bool isOwnedByCharacter = _characterSpells.Contains(data);

            bool canUnlock = data.CanUnlockSpell(Character);
            
            var visualController = view.GetComponent<UIVisualStateController>();
            
            if (isOwnedByCharacter)
            {
                visualController?.SetState("Unlocked");
            }
            else
            {
                if (canUnlock)
                {
                    visualController?.SetState("Locked_Available");
                }
                else
                {
                    visualController?.SetState("Locked_Unavailable");
                }
            }
            
            // Clearing listeners first stops repeated UpdateSpells calls from stacking click
            // handlers on the same button.
            view.UnlockSpellButton?.onClick.RemoveAllListeners();
            view.UnlockSpellButton?.onClick.AddListener(() => OnUnlockSpellClick(data));
            view.UnlockSpellButton?.SetAvailable(canUnlock);
            
            if (canUnlock)
            {
                canUnlockCount++;
            }
        }

        CanUnlockIndicator?.SetVisible(canUnlockCount > 0);

        if (TokenTypeGroupContent != null && TokenTypeGroupContent.ViewsList != null)
        {
            foreach (var tokenView in TokenTypeGroupContent?.ViewsList)
            {
                if (tokenView == null)
                {
                    continue;
                }

                // In unlock mode every token is available. Otherwise a token is available only if
                // the character owns at least one of its spells; a null list compares false.
                if (_unlockMode)
                {
                    tokenView.SetAvailable(true);
                }
                else
                {
                    List<SpellType> spells = GetCharacterSpellsByToken(tokenView.Data);
                    tokenView.SetAvailable(spells?.Count > 0);
                }
            }
        }
    }

    private void OnUnlockSpellClick(SpellType spellType)
    {
        if (!spellType.CanUnlockSpell())
        {
            return;
        }
        
        var confirmationForm = UIManager.CreateForm<UISpellUnlockConfirmationForm>();

        // The spell is unlocked only on OK. Both OK and Cancel close the dialog.
        confirmationForm.Show(new ModalDialogData()
        {
            OnOK = () => { Character.UnlockSpell(spellType); confirmationForm.Hide(); },
            OnCancel = () => { confirmationForm.Hide(); }
        });
        
        confirmationForm.SetSpellType(spellType);
    }

    private void OnComboCategoryClick()
    {
        // Scrolls the known-spells view to the combo group and clears the token highlight.
        // _filterByToken itself is left unchanged.
        ScrollRectUtils.ScrollTo(ComboSpellTypeGroup.GetComponent<RectTransform>(), ScrollRect_Known, ScrollRect_Known.content);
        TokenTypeGroupContent?.DeselectAll();
    }

    private List<SpellType> GetCharacterSpellsByToken(ConditionTokenType tokenType)
    {
        var spellsByToken = GetSpellsByToken(tokenType);

        // Intersect keeps the order of _characterSpells and drops duplicates.
        return _characterSpells.Intersect(spellsByToken).ToList();
    }
    
    private List<SpellType> GetSpellsByToken(ConditionTokenType tokenType)
    {
        return _allSpellTypes.Where(st => st.SpellClass.Token == tokenType).ToList();
    }
    
    private void OnSelect(SpellType spell)
    {
        if (OnItemSelect == null)
        {
            return;
        }

        // When a character is set, only spells it owns can be picked. Any other click is ignored
        // and the form stays open.
        if (Character != null && !_characterSpells.Contains(spell))
        {
            return;
        }

        var spells = new List<SpellType>();
        spells.Add(spell);
        OnItemSelect?.Invoke(spells);
        Hide();
    }

    public void ShowCategory(ConditionTokenType tokenType)
    {
        // Sets the filter directly, without the toggle-off behaviour of OnClickItem and without
        // selecting a token view.
        _filterByToken = tokenType;

        SpellTypeGroup_Known?.Refresh();
        SpellTypeGroup_Known?.UpdateVisibilityFilters();
        SpellTypeGroup_Unlock?.UpdateVisibilityFilters();
    }

    private bool IsCharacterSpellVisible(SpellType type)
    {
        // With no filter, every spell is visible. Otherwise only the character's spells under the
        // filter token are visible.
        if (_filterByToken == null)
        {
            return true;
        }
        
        return GetCharacterSpellsByToken(_filterByToken).Contains(type);
    }

    private bool IsSpellVisible(SpellType type)
    {
        // With no filter, every spell is visible. Otherwise any spell under the filter token is
        // visible, owned or not.
        if (_filterByToken == null)
        {
            return true;
        }
        return GetSpellsByToken(_filterByToken).Contains(type);
    }
}
