using System.Collections.Generic;
using System.Linq;
using Cards;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using VALSAFEN.Portraits;
using Xunit;
using Player = UnityEngine.StandIn.Player;
using static GameTests.GameBoot;

namespace GameTests
{
    /// <summary>
    /// Characters, items and spells: the tests with a screen (all but the element swap, the inspiration and
    /// the hunger notice) click and drag the buttons and views of their screens on a started game; the others
    /// make the calls their feature's handler makes on a fresh game. Each checks the game state. The profile
    /// and the expel (whose death notice shows the portrait) draw through the boot scene's PortraitGenerator.
    /// </summary>
    public class CharacterTests
    {
        private static void Run()
        {
            SM.GameLogic.IsPaused = false;
            Assert.True(Player.RunUntil(() => SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, 300));
        }

        private static void Run(ICommand command)
        {
            SM.GameLogic.AddCommand(command);
            Run();
        }

        private static Inventory Inventory => SM.Game.PlayerParty.Inventory;

        private static clItem Give(clItemType type, int quantity = 1)
        {
            Inventory.AddItem(type, quantity);
            return Inventory.FindItem(type);
        }

        private static int Count(clItemType type) => Inventory.Items.Where(i => i.ItemType == type).Sum(i => i.Quantity);

        /// <summary>The map screen party view's first-member button: the profile of the party's first apprentice.</summary>
        private static UICharacterProfileForm OpenProfile()
        {
            Click(GM.UIManager.GetForm<VALSAFEN.UI.UIGameCoreForm>(), "PartyView/FirstMemberButton");
            var profile = GM.UIManager.GetForm<UICharacterProfileForm>();
            Assert.Same(SM.Game.PlayerParty.Members[0], profile.CharacterView.Data);
            Player.Frame();
            return profile;
        }

        // The map screen party view's first-member button opens the profile. Its
        // next and previous buttons (wired in Start) step through the party, its toggle makes the
        // shown apprentice the default alchemist, and its name button's text input gives a nickname,
        // which the character view shows (its Cancel keeps the nickname). The portrait is drawn by the PortraitGenerator. The
        // profile's party view reads the map, so the game is started in full, as the player starts it.
        [Fact]
        public void ShowACharactersProfile()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            try
            {
                List<Character> party = SM.Game.PlayerParty.Members.OfType<Character>().ToList();
                var form = OpenProfile();
                Click(form.NextCharacterButton);
                Assert.Same(party[1], form.CharacterView.Data);
                Click(form.PrevCharacterButton);
                Click(form.PrevCharacterButton);
                Character ch = party[party.Count - 1];
                Assert.Same(ch, form.CharacterView.Data);
                form.DefaultAlchemistToggle.Toggle.IsOn = true;
                Assert.Same(ch, UIConcoctingController._alchemist);
                Click(form, "EditNameButton");
                var input = GM.UIManager.GetForm<UITextInputForm>();
                input.InputView.GetComponent<TMPro.TMP_InputField>().text = "Wren";
                Click(input.OkButton);
                Assert.Equal("Wren", ch.Nickname);
                Assert.Equal("Wren", form.CharacterView.Name.TextMeshProUGUI.text);
                // Cancel keeps the nickname.
                Click(form, "EditNameButton");
                Click(GM.UIManager.GetForm<UITextInputForm>().CancelButton);
                Assert.Equal("Wren", ch.Nickname);
                Assert.True(Player.RunUntil(() => PortraitGenerator.GetPortrait(ch.ID) != null, 300));
                form.Hide();
            }
            finally
            {
                ShellTests.BackToMainMenu();
            }
        }

        // The profile's Expel button (UICharacterView.OnExpelClick) asks first; its OK queues
        // CharacterDeathCommand(Data, null): the apprentice leaves the party for the dead, the death
        // notice shows and the dead portrait is drawn.
        [Fact]
        public void ExpelAnApprentice()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            Character apprentice = SM.Game.PlayerParty.Members.OfType<Character>().Last();
            int members = SM.Game.PlayerParty.Members.Count;
            bool redrawn = false;
            System.Action<long> onPortrait = id => redrawn |= id == apprentice.ID;
            GM.EventManager.OnPortraitChanged += onPortrait;
            try
            {
                var profile = OpenProfile();
                Click(profile.PrevCharacterButton);
                Assert.Equal(apprentice.Name, profile.CharacterView.Name.TextMeshProUGUI.text);
                Click(profile.CharacterView.ExpelButton);
                Assert.Equal("Expel this apprentice? They will leave for good.", ((UITextView)GM.UIManager.GetForm<UIModalDialogForm>().ContentText).TextMeshProUGUI.text);
                Click(GM.UIManager.GetForm<UIModalDialogForm>().ButtonOk);
                Run();
                Assert.Equal(members - 1, SM.Game.PlayerParty.Members.Count);
                Assert.DoesNotContain(apprentice, SM.Game.PlayerParty.Members);
                Assert.Contains(apprentice, SM.Game.Dead);
                var notice = GM.UIManager.ActiveForms.OfType<UICharacterDeathNotification>().Single();
                Assert.Equal(apprentice.Name, notice.CharacterView.Name.TextMeshProUGUI.text);
                Assert.True(Player.RunUntil(() => redrawn, 300));
                Assert.NotNull(PortraitGenerator.GetPortrait(apprentice.ID));
                notice.Hide();
                profile.Hide();
            }
            finally
            {
                GM.EventManager.OnPortraitChanged -= onPortrait;
                ShellTests.BackToMainMenu();
            }
        }

        // A game saved with a dead apprentice and loaded again: the PortraitGenerator draws the
        // portraits of the dead on load as well as those of the living.
        [Fact]
        public void ADeadApprenticesPortraitIsDrawnWhenTheSaveLoads()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            long id = SM.Game.PlayerParty.Members.OfType<Character>().Last().ID;
            try
            {
                Run(new CharacterDeathCommand(SM.Game.PlayerParty.Members.OfType<Character>().Last()));
                foreach (var notice in GM.UIManager.ActiveForms.OfType<UICharacterDeathNotification>().ToList())
                    notice.Hide();
                bool saved = false;
                System.Action onSaved = () => saved = true;
                GM.EventManager.OnGameSaveComplete += onSaved;
                GM.SaveLoadManager.Save("dead-portrait");
                Assert.True(Player.RunUntil(() => saved, 600));
                GM.EventManager.OnGameSaveComplete -= onSaved;
                ShellTests.BackToMainMenu();
                Assert.Null(PortraitGenerator.GetPortrait(id));

                GM.SaveLoadManager.LoadByFileName("dead-portrait");
                Assert.True(Player.RunUntil(() => SM.Game != null && GM.IsGameActive() && SM.Game.Map != null, 600));
                Assert.Contains(SM.Game.Dead, ch => ch.ID == id);
                Assert.True(Player.RunUntil(() => PortraitGenerator.GetPortrait(id) != null, 300));
            }
            finally
            {
                ShellTests.BackToMainMenu();
                System.IO.File.Delete(GM.SaveLoadManager.savePath + "dead-portrait" + SaveLoadManager.SaveFileExtension);
            }
        }

        // On the map screen a click on an apprentice in the party view opens its profile; there an
        // equipment item clicked in the inventory and then the equipment slot is equipped
        // (ChangeEquipmentCommand), a curative dragged onto the consumption slot is consumed and a book
        // clicked onto the book slot is read after its confirmation (ConsumeItemCommand).
        [Fact]
        public void EquipAndConsumeAnItemOnACharacter()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            try
            {
                clItemType gear = GameData.Items.First(t => t.Groups.Contains(GameData.ItemGroups_Obj.Equipment));
                clItemType cure = GameData.Items.First(t => t.Groups.Contains(GameData.ItemGroups_Obj.Curative) && t.RemovedAfterConsume && !t.ConsumeAbilities.IsNullOrEmpty()
                                                          && !t.Groups.Contains(GameData.ItemGroups_Obj.Food) && !t.Groups.Contains(GameData.ItemGroups_Obj.EncounterUse));
                clItemType book = GameData.Items.First(t => t.Groups.Contains(GameData.ItemGroups_Obj.Books) && t.RemovedAfterConsume);
                Run(new AddItemToInventoryCommand(null, Inventory, gear, 1));
                Run(new AddItemToInventoryCommand(null, Inventory, cure, 2));
                Run(new AddItemToInventoryCommand(null, Inventory, book, 1));
                int cures = Count(cure);

                var party = GM.UIManager.GetForm<VALSAFEN.UI.UIGameCoreForm>().PartyView.GetComponent<UIPointMenController>();
                var apprentice = party.PointmenCharactersGroup.ViewsList.First();
                Character ch = apprentice.Data;
                Click(apprentice);
                var profile = GM.UIManager.GetForm<UICharacterProfileForm>();
                Assert.True(profile.Visible);
                Assert.Equal(TagValues.GetValue(gear.Name_TagID), ((UIItemView)profile.InventoryView.ItemsGroup.GetView(Inventory.FindItem(gear))).ItemTypeView.Name.TextMeshProUGUI.text);
                var items = profile.InventoryView.ItemsGroup;
                UnityEngine.UI.Button ItemButton(clItemType type) => items.GetView(Inventory.FindItem(type)).GetComponent<UnityEngine.UI.Button>();

                Click(ItemButton(gear));
                Click(profile.EquipmentContainer);
                Run();
                Assert.Equal(gear, ch.Equipment.ItemType);
                Assert.Equal(0, Count(gear));

                Assert.True(ch.CanConsumeItem(cure));
                Drag(items.GetView(Inventory.FindItem(cure)).gameObject, profile.ConsumptionContainer.gameObject);
                var confirm = GM.UIManager.GetForm<UIConsumptionConfirmationForm>();
                if (ItemLogic.CreateItem(cure).NeedConsumeConfirmation())
                    Click(confirm.ButtonOk.Button);
                Run();
                Assert.Equal(cures - 1, Count(cure));

                Click(ItemButton(book));
                Click(profile.BookContainer);
                confirm = GM.UIManager.GetForm<UIConsumptionConfirmationForm>();
                Assert.True(confirm.Visible);
                Click(confirm.ButtonOk.Button);
                Run();
                Assert.Equal(0, Count(book));
                profile.Hide();
            }
            finally
            {
                ShellTests.BackToMainMenu();
            }
        }

        // A RefreshingBrew ("-2 Fatigue", no MaxPower) drunk from the profile (the brew clicked,
        // then the consumption slot, then OK on the consumption confirmation) takes off two fatigue
        // every time. Each apprentice drinks three, as many as its toxicity allows.
        [Fact]
        public void APotionHealsItsStatedFatigue()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            try
            {
                ConditionTokenType fatigue = GameData.ConditionTokens_Obj.Fatigue;
                clItemType brew = GameData.Items_Obj.RefreshingBrew;
                List<Character> party = SM.Game.PlayerParty.Members.OfType<Character>().ToList();
                Give(brew, 3 * party.Count);
                var profile = OpenProfile();
                foreach (Character ch in party)
                {
                    Assert.Same(ch, profile.CharacterView.Data);
                    for (int i = 0; i < 3; i++)
                    {
                        ch.TokenSystem.AddToken(fatigue, 2);
                        int before = ch.TokenSystem.FindToken(fatigue).Power;
                        Click(profile.InventoryView.ItemsGroup.GetView(Inventory.FindItem(brew)));
                        Click(profile.ConsumptionContainer);
                        Click(GM.UIManager.GetForm<UIConsumptionConfirmationForm>().ButtonOk);
                        Run();
                        Assert.Equal(before - 2, ch.TokenSystem.FindToken(fatigue)?.Power ?? 0);
                    }
                    Click(profile.NextCharacterButton);
                }
                Assert.Equal(0, Count(brew));
                profile.Hide();
            }
            finally
            {
                ShellTests.BackToMainMenu();
            }
        }

        // On the map screen a book is dragged from the party's inventory (UIGameCoreForm's party
        // view) onto the drop container over the party: DragNDropManager queues UseItemCommand and one
        // book is used up (the shipped books have no use abilities); food is not used there.
        [Fact]
        public void UseAnItemOnTheParty()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            try
            {
                clItemType book = GameData.Items.First(t => t.Groups.Contains(GameData.ItemGroups_Obj.Books));
                Run(new AddItemToInventoryCommand(null, Inventory, book, 2));
                var party = GM.UIManager.GetForm<VALSAFEN.UI.UIGameCoreForm>().PartyView;
                var view = party.InventoryView.ItemsGroup.GetView(Inventory.FindItem(book));
                Assert.Equal(TagValues.GetValue(book.Name_TagID), ((UIItemView)view).ItemTypeView.Name.TextMeshProUGUI.text);
                var drop = party.GetComponentInChildren<VALSAFEN.UI.UIDropContainer>();
                var executed = new System.Collections.Generic.List<ICommand>();
                System.Action<ICommand> record = executed.Add;
                GameLogic.OnCommandExecute += record;
                Drag(view.gameObject, drop.gameObject);
                Run();
                GameLogic.OnCommandExecute -= record;
                Assert.Equal(1, Count(book));
                Assert.Contains(executed, c => c is UseItemCommand use && use.Item.ItemType == book);

                // Only what can be used on the party is: food dropped there stays in the inventory.
                clItemType food = GameData.Food.First();
                Run(new AddItemToInventoryCommand(null, Inventory, food, 1));
                int foods = Count(food);
                Player.Frame();
                Drag(party.InventoryView.ItemsGroup.GetView(Inventory.FindItem(food)).gameObject, drop.gameObject);
                Run();
                Assert.Equal(foods, Count(food));
            }
            finally
            {
                ShellTests.BackToMainMenu();
            }
        }

        /// <summary>A drag with the left button as the event system runs it: begin and drag on the view, drop on the target, end on the view.</summary>
        private static void Drag(UnityEngine.GameObject view, UnityEngine.GameObject target)
        {
            var pointer = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { pointerDrag = view, button = UnityEngine.EventSystems.PointerEventData.InputButton.Left };
            UnityEngine.EventSystems.ExecuteEvents.Execute(view, pointer, UnityEngine.EventSystems.ExecuteEvents.beginDragHandler);
            UnityEngine.EventSystems.ExecuteEvents.Execute(view, pointer, UnityEngine.EventSystems.ExecuteEvents.dragHandler);
            UnityEngine.EventSystems.ExecuteEvents.Execute(target, pointer, UnityEngine.EventSystems.ExecuteEvents.dropHandler);
            UnityEngine.EventSystems.ExecuteEvents.Execute(view, pointer, UnityEngine.EventSystems.ExecuteEvents.endDragHandler);
        }

        // At the food cauldron (the Cooking button) a double click on a food in its food list,
        // which shows the stack, and OK on the consumption confirmation feed it to the first member
        // (UIFoodCauldronForm.ConsumeItem): the party's sustenance rises.
        [Fact]
        public void FeedThePartyAtTheFoodCauldron()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            try
            {
                MovingParty party = SM.Game.PlayerParty;
                // The shipped food is not removed after it is eaten (RemovedAfterConsume is false).
                FoodType food = GameData.Food.First(f => f.Sustenance > 0);
                party.ChangeHunger(-50);
                Run();
                int before = party.HungerSystem.Sustenance;
                Give(food, 2);
                Click(GM.UIManager.GetForm<UIGameCoreForm>(), "PartyView/CookingButton");
                var form = GM.UIManager.GetForm<UIFoodCauldronForm>();
                var view = (UIItemView)form.InventoryView.ItemsGroup.GetView(Inventory.FindItem(food));
                Assert.Equal(TagValues.GetValue(food.Name_TagID), view.ItemTypeView.Name.TextMeshProUGUI.text);
                Assert.Equal(Count(food).ToString(), view.Quantity.TextMeshProUGUI.text);
                Click(view);
                Click(view);
                Assert.True(Player.RunUntil(() => GM.UIManager.GetForm<UIConsumptionConfirmationForm>() != null, 60));
                Click(GM.UIManager.GetForm<UIConsumptionConfirmationForm>().ButtonOk);
                Run();
                Assert.Equal(before + food.Sustenance, party.HungerSystem.Sustenance);
                form.Hide();
            }
            finally
            {
                ShellTests.BackToMainMenu();
            }
        }

        // In the open alchemy cauldron the Recipes button lists the recipe that ingredients found
        // meanwhile make (ingredients no earlier game found, as discoveries last). The crafter the
        // player picks in the cauldron's slot (its character select form, where a too tired
        // apprentice is marked, a click on a character, Confirm) crafts the recipe clicked in the
        // cauldron, whose list shows the output. The cauldrons' buttons switch to the food cauldron
        // and back.
        [Fact]
        public void TheCrafterPickedInTheCauldronsSlotCrafts()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            try
            {
                Recipe recipe = ItemLogic.GetRecipes().Where(t => !(t is FoodType)).SelectMany(t => t.Recipes)
                    .First(r => r.OutputValue > 0 && r.Items.Count == 2 && r.Items[0] != r.Items[1] && ItemLogic.GetRecipe(r.Items[0], r.Items[1]).Item2 == r
                        && r.Items.Any(t => GM.DiscoveryManager.GetDiscoveryCard(t)?.Discovered != true));
                Click(GM.UIManager.GetForm<UIGameCoreForm>(), "PartyView/ConcoctionButton");
                var form = GM.UIManager.GetForm<UIAlchemyCauldronForm>();
                var pot = form.ConcoctingController;
                // Found on the way, as the map's deposits and loot give them.
                foreach (clItemType ingredient in recipe.Items)
                    Run(new AddItemToInventoryCommand(null, Inventory, ingredient, 1));
                Assert.Null(pot.RecipesGroup.GetView(recipe));
                Click(pot, "RecipesButton");
                // Its button names the ingredients and the output.
                var recipeView = (UIRecipeView)pot.RecipesGroup.GetView(recipe);
                Assert.Equal(recipe.Items.Select(t => TagValues.GetValue(t.Name_TagID)), recipeView.ItemTypesGroup.ViewsList.Select(v => ((UIItemTypeView)v).Name.TextMeshProUGUI.text));
                Assert.Equal(TagValues.GetValue(recipe.GetItem().Name_TagID), recipeView.ItemTypeView.Name.TextMeshProUGUI.text);
                var others = SM.Game.PlayerParty.Members.OfType<Character>().ToList();
                Character crafter = others.Last(c => c != pot.CharacterSlotView.Data.Character);
                Character tired = others.First(c => c != crafter && c != pot.CharacterSlotView.Data.Character);
                tired.TokenSystem.AddToken(GameData.ConditionTokens_Obj.Fatigue, tired.GetStatValue(GameData.Stats_Obj.Endurance));
                Click(pot.CharacterSlotView);
                var select = GM.UIManager.GetForm<UICharacterSelectForm>();
                Assert.NotNull(select.CharactersGroup.GetView(tired).transform.Find("UIFatigueLimitIndicator(Clone)"));
                Click(select.CharactersGroup.GetView(crafter));
                Click(select.ConfirmButton);
                Assert.Same(crafter, pot.CharacterSlotView.Data.Character);
                Assert.Same(crafter, UIConcoctingController._alchemist);
                Assert.Equal(crafter.Name, pot.CharacterSlotView.CharacterView.Name.TextMeshProUGUI.text);

                // The crafter's modifiers take the craft from ItemLogic.OnCraftItem.
                Character crafted = null;
                System.Action<eModifierCondition, Character> record = (condition, character) => crafted = character;
                ItemLogic.OnCraftItem += record;
                clItemType output = recipe.GetItem();
                int before = Count(output);
                Click(pot.RecipesGroup.GetView(recipe));
                Click(pot.CraftButton);
                ItemLogic.OnCraftItem -= record;
                Run();
                Assert.Same(crafter, crafted);
                Assert.Equal(before + recipe.OutputValue, Count(output));
                var view = (UIItemView)pot.AlchemyGroup.ItemsGroup.GetView(Inventory.FindItem(output));
                Assert.Equal(Count(output).ToString(), view.Quantity.TextMeshProUGUI.text);
                Assert.Equal(TagValues.GetValue(output.Name_TagID), view.ItemTypeView.Name.TextMeshProUGUI.text);

                Click(form, "FoodCauldronButton");
                Assert.False(form.Visible);
                Click(GM.UIManager.GetForm<UIFoodCauldronForm>(), "AlchemyCauldronButton");
                Assert.Null(GM.UIManager.GetForm<UIFoodCauldronForm>());
                GM.UIManager.GetForm<UIAlchemyCauldronForm>().Hide();
            }
            finally
            {
                ShellTests.BackToMainMenu();
            }
        }

        // Two Stinkcaps, which no recipe joins, put into the open alchemy cauldron's slots (one
        // dragged there, one picked with the slot's picker: SelectItemTypeController, the item select
        // form, which shows the stack, a click on it and on the use slot) and crafted: ConcoctItem
        // gives both back (AddItemToInventoryCommand), which the open cauldron shows, and the command
        // queue runs on.
        [Fact]
        public void CraftTwoIngredientsWithNoRecipe()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            try
            {
                clItemType stinkcap = GameData.Items_Obj.Stinkcap;
                Assert.Null(ItemLogic.GetRecipe(stinkcap, stinkcap).Item2);
                Assert.Empty(stinkcap.Recipes);
                Give(stinkcap, 2);
                int before = Count(stinkcap);
                Click(GM.UIManager.GetForm<UIGameCoreForm>(), "PartyView/ConcoctionButton");
                var form = GM.UIManager.GetForm<UIAlchemyCauldronForm>();
                UIConcoctingController pot = form.ConcoctingController;
                // The Stinkcap is dragged from the cauldron's list onto the first slot (UIItemTypeSlotView.OnDropComplete).
                clItem item = Inventory.FindItem(stinkcap);
                var view = pot.ResourcesGroup.ItemsGroup.GetView(item) ?? pot.AlchemyGroup.ItemsGroup.GetView(item);
                Drag(view.gameObject, pot.ItemTypeSlots[0].gameObject);
                Click(pot, "Slot1/Slot1Picker");
                var picker = GM.UIManager.GetForm<UIInventoryItemSelectForm>();
                var pick = (UIItemView)picker.InventoryItemsGroup.GetView(item);
                Assert.Equal(before.ToString(), pick.Quantity.TextMeshProUGUI.text);
                Click(pick);
                Click(picker.UseContainer);
                Assert.All(pot.ItemTypeSlots, slot => Assert.Same(stinkcap, slot.Data.ItemType));
                Click(pot.CraftButton);
                Run();
                Assert.Equal(before, Count(stinkcap));
                form.Hide();
            }
            finally
            {
                ShellTests.BackToMainMenu();
            }
        }

        // With every apprentice too tired to craft, the open alchemy cauldron's crafter slot
        // stays empty; a recipe clicked fills the ingredient slots, but the Craft button stays
        // hidden, so nobody crafts.
        [Fact]
        public void NoCraftWhenEveryApprenticeIsTooTired()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            try
            {
                Recipe recipe = ItemLogic.GetRecipes().Where(t => !(t is FoodType)).SelectMany(t => t.Recipes)
                    .First(r => r.OutputValue > 0 && r.Items.Count == 2 && r.Items[0] != r.Items[1] && ItemLogic.GetRecipe(r.Items[0], r.Items[1]).Item2 == r);
                foreach (clItemType ingredient in recipe.Items)
                    Run(new AddItemToInventoryCommand(null, Inventory, ingredient, 1));
                foreach (Character member in SM.Game.PlayerParty.Members.OfType<Character>())
                    member.TokenSystem.AddToken(GameData.ConditionTokens_Obj.Fatigue, member.GetStatValue(GameData.Stats_Obj.Endurance));
                Click(GM.UIManager.GetForm<UIGameCoreForm>(), "PartyView/ConcoctionButton");
                var form = GM.UIManager.GetForm<UIAlchemyCauldronForm>();
                var pot = form.ConcoctingController;
                Assert.Null(pot.CharacterSlotView.Data.Character);
                Click(pot.RecipesGroup.GetView(recipe));
                Assert.All(pot.ItemTypeSlots, slot => Assert.NotNull(slot.Data.ItemType));
                Assert.False(pot.CraftButton.gameObject.activeSelf);
                form.Hide();
            }
            finally
            {
                ShellTests.BackToMainMenu();
            }
        }

        // The terminal's Cheat_Inventory opens the cheat inventory: fifty of every item type beside
        // the party's inventory, in an exchange form. A click on a stack asks the split form how many
        // (it starts at one, + adds one, Accept moves them: ItemLogic.MoveItem); the slider dragged
        // to ten takes ten, which the split form shows. Cancel moves nothing, and a single item
        // moves whole.
        [Fact]
        public void MoveAndSplitItemsBetweenInventories()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            try
            {
                clItemType herb = GameData.Items_Obj.Stinkcap;
                clItemType gear = GameData.Items.First(t => t.Groups.Contains(GameData.ItemGroups_Obj.Equipment) && Count(t) == 0);
                Run(new AddItemToInventoryCommand(null, Inventory, gear, 1));
                int start = Count(herb);
                CommandTerminal.Terminal.Shell.RunCommand("Cheat_Inventory");
                var cheat = GM.UIManager.GetForm<UICheatItemsForm>();
                var form = cheat.ExchangeForm;
                Inventory cheats = form.Inventory01.Data;
                UnityEngine.UI.Button ItemButton(UIInventoryItemsGroup group, clItem item) => group.GetView(item).GetComponent<UnityEngine.UI.Button>();

                Click(ItemButton(form.ItemsGroup01, cheats.FindItem(herb)));
                var split = GM.UIManager.GetForm<UIItemSplitForm>();
                Assert.True(split.Visible);
                Click(split, "AddButton");
                Click(split.AcceptButton);
                Assert.False(split.Visible);
                Assert.Equal(start + 2, Count(herb));
                Assert.Equal(48, cheats.FindItem(herb).Quantity);
                Assert.Equal(TagValues.GetValue(herb.Name_TagID), ((UIItemView)form.ItemsGroup01.GetView(cheats.FindItem(herb))).ItemTypeView.Name.TextMeshProUGUI.text);
                Player.Frame();

                Click(ItemButton(form.ItemsGroup01, cheats.FindItem(herb)));
                split = GM.UIManager.GetForm<UIItemSplitForm>();
                split.QuantityControls.Slider.GetComponent<SliderExtended>().value = 10;
                Assert.Equal("10", split.UiItemView.Quantity.TextMeshProUGUI.text);
                Assert.Equal(TagValues.GetValue(herb.Name_TagID), split.UiItemView.ItemTypeView.Name.TextMeshProUGUI.text);
                Click(split.AcceptButton);
                Assert.Equal(start + 12, Count(herb));
                Player.Frame();

                Click(ItemButton(form.ItemsGroup02, Inventory.FindItem(herb)));
                Click(GM.UIManager.GetForm<UIItemSplitForm>().CancelButton);
                Assert.Equal(start + 12, Count(herb));
                Player.Frame();

                Click(ItemButton(form.ItemsGroup02, Inventory.FindItem(gear)));
                Assert.Null(GM.UIManager.GetForm<UIItemSplitForm>());
                Assert.Equal(0, Count(gear));
                Assert.Equal(51, cheats.FindItem(gear).Quantity);
                Assert.NotNull(form.ItemsGroup01.GetView(cheats.FindItem(gear)));
                cheat.Hide();
            }
            finally
            {
                ShellTests.BackToMainMenu();
            }
        }

        // In the profile a click on the apprentice's school opens its spell tree; there the next
        // spell's Unlock button and OK on the confirmation learn it (Character.UnlockSpell pays the
        // essence, which the tree shows). The profile's Spellbook button opens the spellbook, whose
        // Unlock button learns the spell after that one the same way. Both show the spell's unlock cost.
        [Fact]
        public void LearnASpell()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            try
            {
                Character ch = SM.Game.PlayerParty.Members.OfType<Character>().First();
                SpellType Next() => GameData.ElementSpells.First(s => !ch.SpellSystem.KnownSpells.Contains(s) && ch.SpellSystem.KnownSpells.Contains(s.RequiredSpell));
                SpellType spell = Next();
                EssenceValue cost = spell.GetEssenceCost(ch);
                SM.Game.ScoreContainer.ChangeEssenceScore(cost.Essence, cost.Value + 3);
                int cards = ch.SpellSystem.SpellCards.Count;
                var profile = OpenProfile();
                Click(profile.SpellClassesView.GetView(spell.SpellClass));
                var tree = GM.UIManager.GetForm<UISpellTreeForm>();
                var view = tree.GetComponentsInChildren<UISpellTypeView>().Single(v => v.Data == spell);
                Assert.Equal(cost.Value.ToString(), view.UnlockCostView.ValueText.TextMeshProUGUI.text);
                Click(view.UnlockSpellButton);
                Assert.Equal(TagValues.GetValue(spell.Name_TagID), GM.UIManager.GetForm<UISpellUnlockConfirmationForm>().SpellTypeView.Name.TextMeshProUGUI.text);
                Click(GM.UIManager.GetForm<UISpellUnlockConfirmationForm>().ButtonOk);
                Run();
                Assert.Contains(spell, ch.SpellSystem.KnownSpells);
                Assert.Equal("3", tree.EssenceValueView.ValueText.TextMeshProUGUI.text);
                Assert.Equal(cards + spell.DeckElements.Sum(d => d.Cost), ch.SpellSystem.SpellCards.Count);
                tree.Hide();

                spell = Next();
                cost = spell.GetEssenceCost(ch);
                SM.Game.ScoreContainer.ChangeEssenceScore(cost.Essence, cost.Value);
                Click(profile, "SpellbookButton");
                var book = GM.UIManager.GetForm<UISpellbookForm>();
                SpellType known = ch.SpellSystem.KnownSpells.First();
                Assert.Equal(TagValues.GetValue(known.Name_TagID), ((UISpellTypeView)book.SpellTypeGroup_Known.GetView(known)).Name.TextMeshProUGUI.text);
                view = (UISpellTypeView)book.SpellTypeGroup_Unlock.GetView(spell);
                Assert.Equal(cost.Value.ToString(), view.UnlockCostView.ValueText.TextMeshProUGUI.text);
                Click(view.UnlockSpellButton);
                Click(GM.UIManager.GetForm<UISpellUnlockConfirmationForm>().ButtonOk);
                Run();
                Assert.Contains(spell, ch.SpellSystem.KnownSpells);
                book.Hide();
                profile.Hide();
            }
            finally
            {
                ShellTests.BackToMainMenu();
            }
        }

        // UIBookElementsSwap.Confirm: SwapElementsCommand replaces one element.
        [Fact]
        public void SwapElementsInABook()
        {
            Character ch = GameBoot.NewGame();
            if (ch.SpellSystem.SpellCards.Count == 0)
                ch.SpellSystem.SpellCards.Add(GameData.Cards[0]);
            CardType old = ch.SpellSystem.SpellCards[0];
            CardType fresh = GameData.Cards.First(c => c != old);
            int oldCount = ch.SpellSystem.SpellCards.Count(c => c == old);
            int freshCount = ch.SpellSystem.SpellCards.Count(c => c == fresh);
            Run(new SwapElementsCommand(ch, old, fresh));
            Assert.Equal(oldCount - 1, ch.SpellSystem.SpellCards.Count(c => c == old));
            Assert.Equal(freshCount + 1, ch.SpellSystem.SpellCards.Count(c => c == fresh));
        }

        // Character.ActivateInspiration once the points are full spends them.
        [Fact]
        public void ActivateInspiration()
        {
            Character ch = GameBoot.NewGame();
            Assert.False(ch.CanActivateInspiration());
            ch.Inspiration.ChangePoints(ch.Inspiration.Trait.PowerCost);
            Assert.True(ch.CanActivateInspiration());
            ch.ActivateInspiration();
            Run();
            Assert.Equal(0, ch.Inspiration.CurrentPoints);
        }

        // GameLogicEventsManager shows the hunger notice, with its sentence, when the party passes
        // from nourishment to hunger (HungerSystem.CheckHunger queues ChangeHungerStateCommand), and
        // the starvation notice when it starves.
        [Fact]
        public void HungerNoticeIsRaised()
        {
            GameBoot.NewGame();
            HideHungerNotices();
            HungerSystem hunger = SM.Game.PlayerParty.HungerSystem;
            HungerState nourishment = Dictionary.HungerStates_Obj.Nourishment;
            HungerState hungry = Dictionary.HungerStates_Obj.Hunger;
            hunger.ChangeHunger(nourishment.Min - hunger.Sustenance);
            Run();
            Assert.Same(nourishment, hunger.CurrentState);
            SM.Game.PlayerParty.ChangeHunger(hungry.Max - hunger.Sustenance);
            Run();
            Assert.Same(hungry, hunger.CurrentState);
            Assert.Equal("The party has no food left and is hungry.", NoticeText<UIHungerNotification>());
            // Starving, the party gets the starvation notice.
            SM.Game.PlayerParty.ChangeHunger(Dictionary.HungerStates_Obj.Starvation.Max - hunger.Sustenance);
            Run();
            Assert.Equal("The party is starving.", NoticeText<UIStarvationNotification>());
            HideHungerNotices();
        }

        /// <summary>The sentence of the single open notice of this kind.</summary>
        private static string NoticeText<T>() where T : UIForm =>
            GM.UIManager.ActiveForms.OfType<T>().Single().transform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>().text;

        private static void HideHungerNotices()
        {
            foreach (UIForm notice in GM.UIManager.ActiveForms.Where(form => form is UIHungerNotification || form is UIStarvationNotification).ToList())
                notice.Hide();
        }
    }
}
