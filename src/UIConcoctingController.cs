/*
 * Runs the crafting screen, in alchemy or cooking mode depending on UseFoodRecipes. Init
 * subscribes the handlers and registers the recipe filters, so it must run before Show. Show fills
 * the ingredient slots, builds and sorts the recipe list, filters the two inventory panels and
 * places a default crafter. Picking a recipe puts ghost ingredients in the slots and fills them
 * from the inventory. Crafting queues game commands, and the resulting AddItemToInventoryCommand
 * plays a result animation. The static crafter fields remember the last choice for each mode
 * across screens until ResetCharacters clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cards;
using DG.Tweening;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIConcoctingController : UIBaseElement
{
    /// <summary>
    /// Static, so the last crafter for each mode outlives this screen. GetDefaultCharacter prefers
    /// it while it can still work.
    /// </summary>
    public static Character _alchemist = null;
    public static Character _cook = null;

    /// <summary>
    /// True selects cooking and false selects alchemy. The mode drives the recipe split, the
    /// inventory filters, the remembered crafter and the modifier condition used for output.
    /// </summary>
    public bool UseFoodRecipes;

    public UICharacterSlotView CharacterSlotView;
    public UITraitsGroup TraitsGroup;
    public UIIntValueView FatigueCostView;
    public UIBaseElement CharacterDraftBlocker;
    public UIButton CraftButton;
    public UIRecipeGroup RecipesGroup;
    public UIItemTypeView ResultItemType;
    public UIItemTypeView SelectedRecipe;
    public UIBaseElement UnknownSelectedRecipe;
    public UIIntValueView RecipeQuantityView;
    public UIInventoryView ResourcesGroup;
    public UIInventoryView AlchemyGroup;
    public ExtensionsToggleGroup FilterToggleGroup;
    public ExtensionsToggle AllFilterToggle;
    public ExtensionsToggle HealingFilterToggle;
    public ExtensionsToggle LastingFilterToggle;
    public ExtensionsToggle StatFilterToggle;
    public ExtensionsToggle EncounterFilterToggle;
    public ExtensionsToggle UnknownFilterToggle;
    public GameObject EmptyFilterMessage;
    public GameObject EmptyAlchemyMessage;
    public GameObject EmptyMessage;
    public UICharacterTraitsDataView QuantityModifiers;
    public UICharacterTraitsDataView MoodModifiers;
    public UICharacterTraitsDataView FatigueModifiers;
    public UICharacterTraitsDataView ConcentrationModifiers;
    public UICharacterTraitsDataView FoodConsumtionModifiers;
    public UIBaseElement QuantityModifiersIcon;
    public UIBaseElement MoodModifiersIcon;
    public UIBaseElement FatigueModifiersIcon;

    public GameObject FatigueLimitIndicatorPefab;


    public UIPartyView PartyView;
    public List<UIItemTypeSlotView> ItemTypeSlots;

    public Action<Recipe> OnRecipeSelect;

    private List<Recipe> _recipes;
    private UICharacterSelectForm _characterSelectForm;

    /// <summary>
    /// Read from the game on each access, so it always follows the current player party rather than
    /// the party passed to Show.
    /// </summary>
    private MovingParty _party => SM.Game.PlayerParty;
    /// <summary>
    /// Null when there is no slot view, no slot data or no character. CanCraft and Update treat
    /// null as having no crafter.
    /// </summary>
    private Character _selectedCharacter => CharacterSlotView?.Data?.Character;
    /// <summary>
    /// The resource and output selections exclude each other: clicking in one panel first clears
    /// the other panel.
    /// </summary>
    private clItemType _selectedResource;
    private clItemType _selectedAlchemy;
    private Recipe _selectedRecipe;


    public override void Init()
    {
        base.Init();
        // These are global events; OnDestroy removes them so a destroyed screen is not called
        // back.
        GameLogic.OnCommandExecute += OnCommandExecute;
        GM.DiscoveryManager.OnDiscoveryEntryUpdate += OnDiscoveryEntryUpdate;

        RecipesGroup.OnClickItem += OnClickRecipe;
        ResourcesGroup.ItemsGroup.OnClickItem += OnResourceClick;
        AlchemyGroup.ItemsGroup.OnClickItem += OnAlchemyClick;
        CraftButton.onClick.AddListener(OnCraftClick);
        // Registered once here; UpdateFilters and discovery updates re-evaluate them through the
        // group.
        RecipesGroup.AddVisibleByFilter(ResourceFilter);
        RecipesGroup.AddVisibleByFilter(AlchemyFilter);
        RecipesGroup.AddVisibleByFilter(EffectTypeFilter);

        AllFilterToggle?.onValueChanged.AddListener(OnFilterToggle);
        HealingFilterToggle?.onValueChanged.AddListener(OnFilterToggle);
        LastingFilterToggle?.onValueChanged.AddListener(OnFilterToggle);
        StatFilterToggle?.onValueChanged.AddListener(OnFilterToggle);
        EncounterFilterToggle?.onValueChanged.AddListener(OnFilterToggle);
        UnknownFilterToggle?.onValueChanged.AddListener(OnFilterToggle);

        if (CharacterSlotView != null)
        {
            CharacterSlotView.OnClick += OnCharacterSlotClick;
        }
    }

    private void OnCharacterSlotClick()
    {
        ShowCharacterSelection();
    }

    private void ShowCharacterSelection()
    {
        // A new form is created on each slot click, and the draft blocker follows that form's
        // visibility.
        _characterSelectForm = GM.UIManager.CreateForm<UICharacterSelectForm>();
        _characterSelectForm.OnHide += () => CharacterDraftBlocker?.Hide();
        _characterSelectForm.OnShow += () => CharacterDraftBlocker?.Show();
        _characterSelectForm.Show(OnSelectCharacter, _party.Members.Cast<Character>().ToList(),
            CharacterCanBeSelected);
        // Once the form has built its views, each character that fails CharacterCanBeSelected gets
        // the fatigue limit indicator, parented to its view and centred on it.
        foreach (UICharacterView UICharacterView in _characterSelectForm.CharactersGroup.ViewsList)
        {
            Character character = UICharacterView.Data;
            if (!CharacterCanBeSelected(character))
            {
               GameObject go = GM.UIManager.CreateElementFromPrefab(FatigueLimitIndicatorPefab);
               go.transform.SetParent(UICharacterView.gameObject.transform);
               go.transform.localPosition = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Endurance must be strictly above fatigue, and a missing fatigue token counts as 0. For
    /// example, endurance 3 with fatigue 3 is refused, while fatigue 2 is accepted. Null is
    /// refused, so the stored crafters can be passed in unchecked.
    /// </summary>
    private bool CharacterCanBeSelected(Character character)
    {
        if (character == null)
            return false;
        
        int fatigue = character.TokenSystem.FindToken(GameData.ConditionTokens_Obj.Fatigue)?.Power ?? 0;
        return character.GetStatValue(GameData.Stats_Obj.Endurance) > fatigue;
    }

    /// <summary>
    /// Quantity is recomputed because output depends on the crafter. The new character, even null,
    /// becomes the remembered crafter for the current mode.
    /// </summary>
    private void OnSelectCharacter(Character character)
    {
        CharacterSlotView?.SetCharacter(character);
        SetQuantity(_selectedRecipe);
        CheckCraftButton();
        if (UseFoodRecipes)
        {
            _cook = _selectedCharacter;
            return;
        }

        _alchemist = _selectedCharacter;
    }

    private bool CanAddCharacter(Character character)
    {
        return true;
    }

    private void OnSetCharacter(UICharacterSlot slot)
    {
        CheckCraftButton();
    }

    private Character GetDefaultCharacter()
    {
        // Aggregate keeps the member with the most endurance left after fatigue, and on a tie the
        // later member wins. For example, 5-1=4 against 6-3=3 keeps the first. Aggregate throws on
        // an empty party.
        Character defaultCharacter = _party.Members.Cast<Character>().ToList().Aggregate((c1, c2) =>
        {
            int fatigue1 = c1.TokenSystem.FindToken(GameData.ConditionTokens_Obj.Fatigue)?.Power ?? 0;
            int fatigue2 = c2.TokenSystem.FindToken(GameData.ConditionTokens_Obj.Fatigue)?.Power ?? 0;
            return c1.GetStatValue(GameData.Stats_Obj.Endurance) - fatigue1 <= 
            c2.GetStatValue(GameData.Stats_Obj.Endurance) - fatigue2 ? c2 : c1;
        });

        // The remembered crafter for this mode wins while still able to work. Otherwise the best
        // member is used, or null if even that member is too tired.
        if (UseFoodRecipes)
        {
            if (CharacterCanBeSelected(_cook))
                return _cook;
        }
        else
        {
            if (CharacterCanBeSelected(_alchemist))
                return _alchemist;
        }

        return CharacterCanBeSelected(defaultCharacter) ? defaultCharacter : null;
    }

    #region FILTERS

    private void OnFilterToggle(bool arg0)
    {
        UpdateFilters();
    }

    /// <summary>
    /// With nothing picked in the resource panel every recipe passes; otherwise only recipes that
    /// use that ingredient type pass.
    /// </summary>
    private bool ResourceFilter(Recipe recipe)
    {
        if (_selectedResource == null)
            return true;

        return recipe.Items.Contains(_selectedResource);
    }

    /// <summary>
    /// The All toggle passes everything. The other toggles first require the output's recipe entry
    /// and the matching Use or Consume entry to be discovered, returning false otherwise, and then
    /// test the output's abilities or groups. A later toggle overwrites the result of an earlier
    /// one. Unknown is checked last and passes only undiscovered outputs. With no toggle on, every
    /// recipe passes.
    /// </summary>
    private bool EffectTypeFilter(Recipe recipe)
    {
        clItemType output = recipe.GetItem();
        bool show = true;
        DiscoveryCard card = GM.DiscoveryManager.GetDiscoveryCard(output);
        bool isDiscovered = card?.GetEntry(recipe)?.Discovered ?? false;
        if (AllFilterToggle?.IsOn ?? false)
        {
            show = true;
            return show;
        }

        if (EncounterFilterToggle?.IsOn ?? false)
        {
            if (!isDiscovered) return false;

            if (!(card.GetEntry(ItemDiscoveryCard.Use)?.Discovered ?? false)) return false;

            show = output.UseAbilities.Count > 0;
        }

        if (StatFilterToggle?.IsOn ?? false)
        {
            if (!isDiscovered) return false;

            if (!(card.GetEntry(ItemDiscoveryCard.Consume)?.Discovered ?? false)) return false;

            show = output.ConsumeAbilities?.Find(ability => ability.Object is StatType) != null;
        }

        if (HealingFilterToggle?.IsOn ?? false)
        {
            if (!isDiscovered) return false;

            if (!(card.GetEntry(ItemDiscoveryCard.Consume)?.Discovered ?? false)) return false;

            show = output.Groups.Contains(GameData.ItemGroups_Obj.Curative);
        }

        if (LastingFilterToggle?.IsOn ?? false)
        {
            if (!isDiscovered) return false;

            if (!(card.GetEntry(ItemDiscoveryCard.Consume)?.Discovered ?? false)) return false;

            show = output.ConsumeAbilities?.Find(ability =>
                ability.Object is Trait trait && GameData.Conditions.Contains(trait)) != null;
        }

        if (UnknownFilterToggle?.IsOn ?? false)
        {
            show = !isDiscovered;
        }

        return show;
    }

    /// <summary>
    /// Picking an output item narrows the list to recipes producing that item, but only once the
    /// item's first recipe is discovered. An item with no recipes hides every recipe.
    /// </summary>
    private bool AlchemyFilter(Recipe recipe)
    {
        if (_selectedAlchemy == null)
            return true;
        
        if (_selectedAlchemy.Recipes.IsNullOrEmpty()) return false;
        
        Recipe recipeAlchemy = _selectedAlchemy.Recipes[0];
        if (GM.DiscoveryManager.GetDiscoveryCard(_selectedAlchemy)?.GetEntry(recipeAlchemy)?.Discovered != true) return false;

        return recipe.GetItem() == _selectedAlchemy;
    }

    #endregion

    #region ALCHEMY

    /// <summary>
    /// A null item is the reset the other panel sends, and it skips the rest. A real click cancels
    /// the current recipe, clears the output panel, and toggles this type off if it was already
    /// selected.
    /// </summary>
    private void OnResourceClick(clItem item)
    {
        if (item == null)
        {
            _selectedResource = null;
            ResourcesGroup.ItemsGroup.DeselectAll();
            return;
        }

        CancelRecipe();
        OnAlchemyClick(null);
        if (item?.ItemType == _selectedResource)
        {
            _selectedResource = null;
            ResourcesGroup.ItemsGroup.DeselectAll();
        }
        else
        {
            _selectedResource = item.ItemType;
        }

        UpdateFilters();
    }

    /// <summary>
    /// Mirrors OnResourceClick for the output panel. The null early return keeps the two methods
    /// from calling each other in a loop.
    /// </summary>
    private void OnAlchemyClick(clItem item)
    {
        if (item == null)
        {
            _selectedAlchemy = null;
            AlchemyGroup.ItemsGroup.DeselectAll();
            return;
        }

        CancelRecipe();
        OnResourceClick(null);

        if (item?.ItemType == _selectedAlchemy)
        {
            _selectedAlchemy = null;
            AlchemyGroup.ItemsGroup.DeselectAll();
        }
        else
        {
            _selectedAlchemy = item.ItemType;
        }

        UpdateFilters();
    }

    /// <summary>
    /// Exactly one empty-list message is made visible, by priority: output selection first, then a
    /// selected filter toggle, then the plain message.
    /// </summary>
    private void UpdateFilters()
    {
        EmptyFilterMessage?.Hide();
        EmptyAlchemyMessage?.Hide();
        EmptyMessage?.Hide();

        if (_selectedAlchemy != null)
            EmptyAlchemyMessage?.Show();
        else if (FilterToggleGroup.SelectedToggle != null)
            EmptyFilterMessage?.Show();
        else
            EmptyMessage?.Show();

        RecipesGroup.UpdateVisibilityFilters();
        // Each listed recipe is marked available by what the inventory holds. Outputs whose first
        // recipe is undiscovered lose their ability icons so their effects stay hidden.
        foreach (UIRecipeView UIRecipeView in RecipesGroup.ViewsList)
        {
            clItemType output = UIRecipeView.Data.GetItem();
            Recipe recipe = UIRecipeView.Data;
            bool canCraft = CanCraft(recipe);

            UIRecipeView.UnavailableIndicator?.SetVisible(!canCraft);
            UIRecipeView.SetAvailable(canCraft);

            DiscoveryEntry discovery = GM.DiscoveryManager.GetDiscoveryCard(output)?.GetEntry(output.Recipes[0]);
            if (discovery?.Discovered != true)
            {
                UIRecipeView?.ItemTypeView?.AbilityGroup?.DestroyGroup();
            }
        }
    }
    #endregion

    /// <summary>
    /// Only recipe discovery entries trigger this. The list is refreshed so newly known effects and
    /// filter results appear.
    /// </summary>
    private void OnDiscoveryEntryUpdate(DiscoveryCard card, DiscoveryEntry entry)
    {
        if (entry.Type == typeof(Recipe).ToString())
        {
            RecipesGroup?.Refresh();
            RecipesGroup?.UpdateVisibilityFilters();
        }
    }

    public void Show(Party party)
    {
        PartyView?.SetData(party);
        foreach (UIItemTypeSlotView UIItemTypeSlotView in ItemTypeSlots)
        {
            // Fresh slot data for each slot sends slot changes back to CheckCraftButton.
            UIItemTypeSlotView.SetData(new UIItemTypeSlot()
            {
                CanAddDataFilter = CanAddIngredient,
                OnSetItemType = OnSetItemToSlot
            });
            UIItemTypeSlotView.SetItemTypeGhost(null);
        }


        CreateRecipes();

        ResultItemType.Hide();
        SelectedRecipe?.Hide();
        UnknownSelectedRecipe?.Hide();

        // Food mode shows food resources and food in the two panels, and alchemy mode shows
        // alchemy resources and alchemy items.
        if (UseFoodRecipes)
        {
            ResourcesGroup.ItemsGroup.AddVisibleByFilter(item =>
                item.ItemType.Groups.Contains(GameData.ItemGroups_Obj.FoodResources));
        }
        else
        {
            ResourcesGroup.ItemsGroup.AddVisibleByFilter(item =>
                item.ItemType.Groups.Contains(GameData.ItemGroups_Obj.AlchemyResources));
        }

        ResourcesGroup.SetData(_party.Inventory);

        if (UseFoodRecipes)
        {
            AlchemyGroup.ItemsGroup.AddVisibleByFilter(item =>
                item.ItemType.Groups.Contains(GameData.ItemGroups_Obj.Food));
        }
        else
        {
            AlchemyGroup.ItemsGroup.AddVisibleByFilter(item =>
                item.ItemType.Groups.Contains(GameData.ItemGroups_Obj.Alchemy));
        }

        AlchemyGroup.SetData(_party.Inventory);

        // The slot starts empty and then gets the default crafter, which is null when everyone is
        // too tired.
        CharacterSlotView?.SetData(new UICharacterSlot
        {
            Character = null,
            OnSetCharacter = OnSetCharacter,
            CanAddDataFilter = CanAddCharacter
        });
        OnSelectCharacter(GetDefaultCharacter());
        CheckCraftButton();

        RecipeQuantityView?.SetData(1);
    }

    private bool CanAddIngredient(clItemType itemType)
    {
        return itemType.Groups.Contains(GameData.ItemGroups_Obj.AlchemyResources);
    }

    private void CreateRecipes()
    {
        // Recipes are split by whether their output is in the Food group. They are then kept only
        // if every ingredient's discovery card is discovered.
        if (UseFoodRecipes)
        {
            _recipes = ItemLogic.GetRecipes().SelectMany(type => type.Recipes)
                .Where(recipe => recipe.GetItem().Groups.Contains(GameData.ItemGroups_Obj.Food)).ToList();
        }
        else
        {
            _recipes = ItemLogic.GetRecipes().SelectMany(type => type.Recipes)
                .Where(recipe => !recipe.GetItem().Groups.Contains(GameData.ItemGroups_Obj.Food)).ToList();
        }

        _recipes = _recipes.Where(recipe =>
        {
            bool discovered = true;
            foreach (clItemType clItemType in recipe.Items)
            {
                if (GM.DiscoveryManager.GetDiscoveryCard(clItemType)?.Discovered != true)
                {
                    discovered = false;
                }
            }

            return discovered;
        }).ToList();

        // Craftable recipes come first, then those whose output's first recipe is discovered. In
        // descending bool order true comes before false, and a null from a missing card sorts
        // after both.
        _recipes = _recipes.OrderByDescending(CanCraft)
            .ThenByDescending(recipe => GM.DiscoveryManager.GetDiscoveryCard(recipe.GetItem())
                ?.GetEntry(recipe.GetItem().Recipes[0]).Discovered).ToList();
        RecipesGroup.CreateGroup(_recipes);
        UpdateFilters();
    }

    /// <summary>
    /// Ranks x first if it is craftable, else y first if y is craftable, else treats them as equal.
    /// </summary>
    private int SortingComparison(Recipe x, Recipe y)
    {
        if (CanCraft(x))
            return -1;

        if (CanCraft(y))
            return 1;

        return 0;
    }

    /// <summary>
    /// Checks one recipe against the player inventory; the parameterless CanCraft checks the slots
    /// and the crafter instead.
    /// </summary>
    private bool CanCraft(Recipe recipe)
    {
        return ItemLogic.CanConcoct(recipe, SM.Game.PlayerParty.Inventory);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        GameLogic.OnCommandExecute -= OnCommandExecute;
        GM.DiscoveryManager.OnDiscoveryEntryUpdate -= OnDiscoveryEntryUpdate;
    }

    private void OnCommandExecute(ICommand command)
    {
        // Each item added to the inventory after the list exists is shown as the craft result.
        if (command is AddItemToInventoryCommand addItemCommand)
        {
            clItemType item = addItemCommand.Item;
            if (_recipes == null)
                return;

            ResultItemType.SetData(item);
            SelectedRecipe?.SetData(item);
            ShowResult();

            // A crafted item whose first recipe is not yet listed is added live so it shows
            // without rebuilding the list; ingredients given back have no recipe.
            if (!item.Recipes.IsNullOrEmpty() && !_recipes.Contains(item.Recipes[0]))
            {
                _recipes.Add(item.Recipes[0]);
                RecipesGroup.AddData(item.Recipes[0]);
            }
        }
    }

    private void OnSetItemToSlot(UIItemTypeSlot itemTypeSlot)
    {
        CheckCraftButton();
    }

    private void CheckCraftButton()
    {
        CraftButton?.SetVisible(CanCraft());
    }

    private bool CanCraft()
    {
        // Nobody crafts without a crafter, e.g. when every apprentice is too tired.
        if (_selectedCharacter == null)
            return false;
        // Every ingredient slot must hold a type before crafting is allowed.
        foreach (UIItemTypeSlotView slot in ItemTypeSlots)
        {
            if (slot.Data.ItemType == null)
                return false;
        }

        return true;
    }

    public void CancelRecipe()
    {
        OnClickRecipe(null);
    }

    /// <summary>
    /// Listeners hear of the selection before state changes. Null clears the ghosts, items, result
    /// and selection. A recipe puts ingredient i as the ghost in slot i, so ItemTypeSlots must have
    /// at least recipe.Items.Count entries.
    /// </summary>
    private void OnClickRecipe(Recipe recipe)
    {
        OnRecipeSelect?.Invoke(recipe);
        _selectedRecipe = recipe;
        if (recipe == null)
        {
            foreach (UIItemTypeSlotView slot in ItemTypeSlots)
            {
                slot.SetItemTypeGhost(null);
                slot.SetItem(null);
            }

            ResultItemType.SetData(null);
            ResultItemType.Hide();
            SelectedRecipe?.SetData(null);
            SelectedRecipe?.Hide();
            UnknownSelectedRecipe?.Hide();
            RecipesGroup?.DeselectAll();
            return;
        }

        for (int i = 0; i < recipe.Items.Count; i++)
        {
            clItemType slotType = recipe.Items[i];
            ItemTypeSlots[i].SetItemTypeGhost(slotType);
            ItemTypeSlots[i].SetItem(null);
        }

        clItemType output = recipe.GetItem();
        ResultItemType.SetData(output);
        SelectedRecipe?.SetData(output);

        // The known result view appears only when the output's first recipe is discovered;
        // otherwise the unknown placeholder appears.
        DiscoveryEntry discovery = GM.DiscoveryManager.GetDiscoveryCard(output)?.GetEntry(output.Recipes[0]);
        bool isDiscovered = discovery?.Discovered == true;
        SelectedRecipe?.SetVisible(isDiscovered);
        UnknownSelectedRecipe?.SetVisible(!isDiscovered);
        SetQuantity(recipe);
        Autocomplete();
        CheckCraftButton();
    }

    /// <summary>
    /// Output count depends on the crafter and the mode; with no recipe it falls back to 1.
    /// </summary>
    private void SetQuantity(Recipe recipe)
    {
        if (recipe == null)
        {
            RecipeQuantityView?.SetData(1);
            return;
        }
        int outputValue =
            ItemLogic.GetOutputValue(_selectedCharacter, recipe, UseFoodRecipes ? eModifierCondition.Cooking : eModifierCondition.Alchemy);
        RecipeQuantityView?.SetData(outputValue);
    }

    /// <summary>
    /// Each slot gets its ghost's type when the inventory holds that type, and the slot handler
    /// runs either way to refresh the button.
    /// </summary>
    private void Autocomplete()
    {
        foreach (UIItemTypeSlotView slotView in ItemTypeSlots)
        {
            clItem itemInInventory = _party.Inventory.FindItem(slotView.ItemTypeGhost.Data);
            if (itemInInventory != null)
            {
                slotView.SetItem(itemInInventory.ItemType);
            }

            OnSetItemToSlot(slotView.Data);
        }
    }

    public void ShowRecipes()
    {
        CreateRecipes();
        RecipesGroup?.Show();
    }

    /// <summary>
    /// Uses the inventory items matching the first two slots and clears both panel selections.
    /// After 0.2 s the filters refresh and a crafter no longer able to work is replaced by the
    /// default.
    /// </summary>
    private void OnCraftClick()
    {
        if (CanCraft())
        {
            clItem slot1 = _party.Inventory.Items.Find(item => item.ItemType == ItemTypeSlots[0].Data.ItemType);
            clItem slot2 = _party.Inventory.Items.Find(item => item.ItemType == ItemTypeSlots[1].Data.ItemType);

            SM.GameLogic.AddCommands(ItemLogic.ConcoctItem(slot1, slot2, _selectedCharacter));
            
            _selectedAlchemy = null;
            _selectedResource = null;
            
            DOVirtual.DelayedCall(0.2f, () =>
            {
                UpdateFilters();
                if (!CharacterCanBeSelected(_selectedCharacter))
                    OnSelectCharacter(GetDefaultCharacter());
            });
        }
    }

    /// <summary>
    /// Checked every frame, so a crafter who becomes too tired by any path is swapped out; having
    /// no crafter skips the check.
    /// </summary>
    private void Update()
    {
        if (_selectedCharacter == null)
            return;
        
        if (!CharacterCanBeSelected(_selectedCharacter))
            OnSelectCharacter(GetDefaultCharacter());
    }

    /// <summary>
    /// CancelRecipe hides the result view, so Show must come after it. The view's scale is punched
    /// by 5% over 0.75 s, and after a further 0.5 s the recipe and slots are cleared again.
    /// </summary>
    private void ShowResult()
    {
        CancelRecipe();
        ClearSlots();
        ResultItemType.Show();
        Sequence sequence = DOTween.Sequence();
        sequence.Append(ResultItemType.transform.DOPunchScale(Vector3.one * 0.05f, 0.75f, 5, 1));
        sequence.AppendInterval(0.5f);
        sequence.AppendCallback(() =>
        {
            CancelRecipe();
            ClearSlots();
        });
    }

    private void ClearSlots()
    {
        ItemTypeSlots.ForEach(view => view.SetItem(null));
    }
    /// <summary>
    /// Forgets both remembered crafters, so the next default is the best party member.
    /// </summary>
    public static void ResetCharacters()
    {
        _alchemist = null;
        _cook = null;
    }
}
