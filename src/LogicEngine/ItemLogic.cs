/*
 * Carries out item handling against inventories and the game state: creating stacks, moving or
 * copying them between inventories, consuming or using items, and crafting from two items by
 * recipe. Consuming and crafting change inventories directly and return commands for the caller to
 * queue. The exception is the mood change from a non-food consume, which is queued on SM.GameLogic
 * at once. Recipe lookup scans the types from GetRecipes, so their order decides which recipe
 * wins, and GetTaste, GetOutputValue and GetFatigueCost derive numbers from a character's
 * modifiers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cards;
using VALSAFEN;

namespace LogicEngine
{
    public static class ItemLogic
    {
        public static Action<clItemType, IHasTokenSystem> ItemConsumed;
        public static Action<clItemType> ItemUsed;
        public static Action<eModifierCondition, Character> OnCraftItem;

        /// <summary>
        /// A type matches when it shares at least one group with itemGroups; only GameData.Items is
        /// searched, not GameData.Food.
        /// </summary>
        public static List<clItemType> GetItemTypesByGroups(List<clItemGroup> itemGroups)
        {
            return GameData.Items.FindAll(type => !type.Groups.Intersect(itemGroups).IsNullOrEmpty());
        }

        public static clItem CreateItem(clItemType ItemType, int Quantity = 1, int Durability = -1)
        {
            return new clItem
            {
                ItemType = ItemType,
                Quantity = Quantity,
                Durability = Durability
            };
        }

        /// <summary>
        /// Returns a list holding a single stack of Quantity items.
        /// </summary>
        public static List<clItem> CreateItems(clItemType ItemType, int Quantity, int Durability)
        {
            return new List<clItem>
            {
                CreateItem(ItemType, Quantity, Durability)
            };
        }

        public static void MoveItem(clItem Item, Inventory StartInventory, Inventory EndInventory, LogBlock log = null)
        {
            MoveItem(Item, Item.Quantity, StartInventory, EndInventory, log);
        }

        /// <summary>
        /// Walks from the last index down so that stacks removed from StartInventory.Items do not
        /// shift the ones still to visit.
        /// </summary>
        public static void MoveInventory(Inventory StartInventory, Inventory EndInventory, LogBlock log = null)
        {
            var index = StartInventory.Items.Count;
            while (index-- > 0)
            {
                MoveItem(StartInventory.Items[index], StartInventory.Items[index].Quantity, StartInventory, EndInventory, log);
            }
        }

        /// <summary>
        /// Asking for more than the stack holds moves the whole stack: quantity 3 with a request of
        /// 5 moves 3. The destination receives the item type and count only, so Durability does not
        /// travel. An item not in StartInventory is logged and nothing moves.
        /// </summary>
        public static void MoveItem(clItem Item, int Quantity, Inventory StartInventory, Inventory EndInventory, LogBlock log = null)
        {
            if (!StartInventory.Items.Contains(Item))
            {
                Error.AddLog("Inventory doesn't have this Item " + Item);
                return;
            }
            if (Item.Quantity < Quantity)
                Quantity = Item.Quantity;
            StartInventory.RemoveItem(Item, Quantity);
            EndInventory.AddItem(Item.ItemType, Quantity);
        }

        public static void CopyInventory(Inventory StartInventory, Inventory EndInventory, LogBlock log = null)
        {
            var index = StartInventory.Items.Count;
            while (index-- > 0)
            {
                CopyItem(StartInventory.Items[index], StartInventory.Items[index].Quantity, EndInventory, log);
            }
        }

        public static void CopyItem(clItem Item, Inventory EndInventory, LogBlock log = null)
        {
            CopyItem(Item, Item.Quantity, EndInventory, log);
        }

        /// <summary>
        /// Clamps the count like MoveItem but leaves the source untouched and does not check which
        /// inventory holds Item; only type and count are copied.
        /// </summary>
        public static void CopyItem(clItem Item, int Quantity, Inventory EndInventory, LogBlock log = null)
        {
            if (Item.Quantity < Quantity)
                Quantity = Item.Quantity;
            EndInventory.AddItem(Item.ItemType, Quantity);
        }
        
        public static List<ICommand> ConsumeItem(clItem item, IHasTokenSystem target)
        {
            // A disciple must be able to consume the item type. During an encounter its mage must
            // also be able to, and the mage's ConsumeItem runs before the item is removed or any
            // effect is built. Either refusal returns an empty list and leaves the item untouched.
            if (target is IDisciple character)
            {
                if (!character.GetCharacter.CanConsumeItem(item.ItemType))
                    return new List<ICommand>();
                if (SM.GameLogic.IsEncounter())
                {
                    if (character.GetMage != null && character.GetMage.CanConsumeItem())
                        character.GetMage.ConsumeItem(item.ItemType);
                    else
                        return new List<ICommand>();
                }
            }
            
            // Food goes wholly to ConsumeFood, which feeds the whole player party and ignores
            // target.
            if (item.ItemType is FoodType)
            {
                return ConsumeFood(item);
            }

            // One unit is removed only for types marked RemovedAfterConsume; an empty stack of
            // such a type returns nothing.
            if (item.ItemType.RemovedAfterConsume)
            {
                if (item.Quantity < 1)
                    return new List<ICommand>();
                item.Inventory?.RemoveItem(item, 1);
            }

            var commands = new List<ICommand>();
            // The toxicity token is returned to the caller, while the mood change is queued on
            // SM.GameLogic now, so it may run before the returned commands.
            if (target is IHasStats characterWithStats)
            {
                commands.Add(new AddTokenCommand(target, GameData.ConditionTokens_Obj.Toxicity, item.ItemType.Toxicity, item.ItemType));
                int taste = GetTaste(item.ItemType, target as IHasModifiers);
                if (taste != 0)
                    SM.GameLogic.AddCommand(new ChangeMoodCommand(characterWithStats, taste, item.ItemType));
            }
            ItemConsumed?.Invoke(item.ItemType, target);
            // The type's own effects come first in the result, followed by the toxicity command.
            var result = item.ItemType.Consume(target);
            result.AddRange(commands);
            return result;
        }

        /// <summary>
        /// Starts from the type's Taste and multiplies by each AnyFood modifier, then by the
        /// TastyFood modifiers if the result is positive or by the UntastyFood ones if it is
        /// negative. Example: taste 2 times AnyFood 2 gives 4, and TastyFood 3 makes it 12. An
        /// AnyFood value of -1 turns 2 into -2, so UntastyFood applies instead. Zero stays zero,
        /// and a null character gets the base Taste.
        /// </summary>
        private static int GetTaste(clItemType itemType, IHasModifiers character)
        {
            int taste = itemType.Taste;
            if (character == null)
                return taste;
            var filtered = GameUtils.FilterModifiers(character, eModifierCondition.ModifierCheck, GameData.ModifierChecks_Obj.AnyFood);
            foreach (var combinedModifier in filtered)
            {
                taste *= combinedModifier.Modifier.Value;
            }
            if (taste > 0)
            {
                var filteredTasty = GameUtils.FilterModifiers(character, eModifierCondition.ModifierCheck, GameData.ModifierChecks_Obj.TastyFood);
                foreach (var combinedModifier in filteredTasty)
                {
                    taste *= combinedModifier.Modifier.Value;
                }
            }
            if (taste < 0)
            {
                var filteredUntasty = GameUtils.FilterModifiers(character, eModifierCondition.ModifierCheck, GameData.ModifierChecks_Obj.UntastyFood);
                foreach (var combinedModifier in filteredUntasty)
                {
                    taste *= combinedModifier.Modifier.Value;
                }
            }

            return taste;
        }
        
        public static List<ICommand> ConsumeFood(clItem item)
        {
            var party = SM.Game.PlayerParty;
            var foodType = item.ItemType as FoodType;
            if (foodType == null || party == null)
                return new List<ICommand>();
            
            if (item.ItemType.RemovedAfterConsume)
            {
                if (item.Quantity < 1)
                    return new List<ICommand>();
                item.Inventory?.RemoveItem(item, 1);
            }
            
            // Hunger changes once for the party by Sustenance. Each Character member then gets a
            // mood command from its own taste, and members that are not Character are skipped.
            party.ChangeHunger(foodType.Sustenance);
            var commands = new List<ICommand>();
            foreach (var member in party.Members)
            {
                if (member is Character character)
                {
                    var taste = GetTaste(foodType, character);
                    if (taste != 0)
                        commands.Add(new ChangeMoodCommand(character, taste, foodType));
                }
            }
            
            // Raised with a null target, since food affects the whole party.
            ItemConsumed?.Invoke(item.ItemType, null);
            return commands;
        }

        /// <summary>
        /// One unit is removed before the type's Use commands are built; an empty stack returns
        /// nothing and raises no event.
        /// </summary>
        public static List<ICommand> UseItem(clItem item)
        {
            if (item.Quantity < 1)
                return new List<ICommand>();
            ItemUsed?.Invoke(item.ItemType);
            item.Inventory?.RemoveItem(item, 1);
            return item.ItemType.Use();
        }
        
        /// <summary>
        /// Returns null when either type is null, but a (null, null) tuple when nothing matches, so
        /// callers test Item2. Two equal types need a recipe whose first two entries are both that
        /// type, so each recipe must have at least two items. Different types need a recipe
        /// containing both. The first match in GetRecipes order wins.
        /// </summary>
        public static Tuple<clItemType, Recipe> GetRecipe(clItemType item1, clItemType item2)
        {
            if (item1 == null || item2 == null)
                return null;
            
            foreach (var item in GetRecipes())
            {
                foreach (var recipe in item.Recipes)
                {
                    if (item1 == item2)
                    {
                        if (recipe.Items[0] != recipe.Items[1] || recipe.Items[0] != item1)
                            continue;
                        return new Tuple<clItemType, Recipe>(item, recipe);
                    }

                    if (recipe.Items.Contains(item1) && recipe.Items.Contains(item2))
                    {
                        return new Tuple<clItemType, Recipe>(item, recipe);
                    }
                }
            }

            return new Tuple<clItemType, Recipe>(null, null);
        }
        
        public static Tuple<clItemType, Recipe> GetRecipe(clItem item1, clItem item2)
        {
            return GetRecipe(item1.ItemType, item2.ItemType);
        }
        
        public static List<ICommand> ConcoctItem(clItem item1, clItem item2, Character specialist = null)
        {
            var result = new List<ICommand>();
            if (item1 == null || item2 == null)
                return result;
            if (item1.Quantity < 1 || item2.Quantity < 1)
                return result;

            var tuple = GetRecipe(item1, item2);
            // Two equal items with a recipe need enough of that item in the inventory to craft.
            if (tuple.Item2 != null && item1.ItemType == item2.ItemType && !CanConcoct(tuple.Item2, item1.Inventory))
                return result;
            // With no recipe, a pair of equal types is taken out of item1's stack and a command to
            // add the same two back is returned. Different types with no recipe return nothing and
            // change nothing.
            if (tuple.Item2 == null)
            {
                if (item1.ItemType == item2.ItemType)
                {
                    result.Add(new AddItemToInventoryCommand(null, item1.Inventory, item1.ItemType, 2));
                    item1.Inventory?.RemoveItem(item1, 2);
                    return result;
                }
            }
            else
            {
                // Food outputs count as cooking and everything else as concocting; this picks the
                // modifiers for the output amount and the condition passed to OnCraftItem.
                var condition = tuple.Item1 is FoodType ? eModifierCondition.StartCooking : eModifierCondition.StartConcocting;
                var outputValue = GetOutputValue(specialist, tuple.Item2, condition);
                OnCraftItem?.Invoke(condition, specialist);
                // For equal types, one shared stack loses two, while two separate stacks of that
                // type lose one each. The output quantity is recipe.OutputValue plus the
                // specialist's modifier value, and it is added when the command runs.
                if (item1.ItemType == item2.ItemType)
                {
                    result.Add(new AddItemToInventoryCommand(tuple, item1.Inventory, tuple.Item1, outputValue));
                    if (item1 == item2)
                        item1.Inventory?.RemoveItem(item1, 2);
                    else
                    {
                        item1.Inventory?.RemoveItem(item1, 1);
                        item2.Inventory?.RemoveItem(item2, 1);
                    }
                    return result;
                }
                else
                {
                    result.Add(new AddItemToInventoryCommand(tuple, item1.Inventory, tuple.Item1, outputValue));
                    item1.Inventory?.RemoveItem(item1, 1);
                    item2.Inventory?.RemoveItem(item2, 1);
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Counts each distinct ingredient: recipe [A, A, B] needs the inventory to hold 2 of A and
        /// 1 of B. A null recipe gives false.
        /// </summary>
        public static bool CanConcoct(Recipe recipe, Inventory inventory)
        {
            if (recipe == null)
                return false;
            foreach (var item in recipe.Items.Distinct())
            {
                if (!inventory.HasItem(item, recipe.Items.Count(type => type == item)))
                    return false;
            }

            return true;
        }

        public static List<ModifierContainer> GetMoodChangeFromConcocting(Character specialist)
        {
            return GetMoodChangeFromCraft(specialist, eModifierCondition.StartConcocting);
        }
        
        public static List<ModifierContainer> GetMoodChangeFromCooking(Character specialist)
        {
            return GetMoodChangeFromCraft(specialist, eModifierCondition.StartCooking);
        }

        private static List<ModifierContainer> GetMoodChangeFromCraft(Character specialist, eModifierCondition condition)
        {
            return GameUtils.FilterModifiers(specialist, condition, null);
        }
        
        /// <summary>
        /// When no recipe matches, tuple.Item1 is null, which is not a FoodType, so the concocting
        /// modifiers are returned.
        /// </summary>
        public static List<ModifierContainer> GetOutputModifiers(Character specialist, clItem item1, clItem item2)
        {
            var tuple = ItemLogic.GetRecipe(item1, item2);
            return GetOutputModifiers(specialist, tuple.Item1);
        }
        
        public static List<ModifierContainer> GetOutputModifiers(Character specialist, clItemType itemType)
        {
            var condition = itemType is FoodType
                ? eModifierCondition.StartCooking
                : eModifierCondition.StartConcocting;
            return GetOutputModifiers(specialist, condition);
        }
        
        public static List<ModifierContainer> GetOutputModifiers(Character specialist, eModifierCondition condition)
        {
            return GameUtils.FilterModifiers(specialist, condition, GameData.ModifierChecks_Obj.ChangePreparedItems);
        }
        
        /// <summary>
        /// The output amount is GameUtils's value from the ChangePreparedItems modifiers plus
        /// recipe.OutputValue.
        /// </summary>
        public static int GetOutputValue(Character specialist, Recipe recipe, eModifierCondition condition)
        {
            return GameUtils.GetValueFromModifierChecks(GetOutputModifiers(specialist, condition)) + recipe.OutputValue;
        }
        
        public static List<ModifierContainer> GetFatigueModifiers(Character specialist, clItemType itemType)
        {
            var condition = itemType is FoodType
                ? eModifierCondition.StartCooking
                : eModifierCondition.StartConcocting;
            return GetFatigueModifiers(specialist, condition);
        }
        
        public static List<ModifierContainer> GetFatigueModifiers(Character specialist, eModifierCondition condition)
        {
            return GameUtils.FilterModifiers(specialist, condition, GameData.ModifierChecks_Obj.CraftingFatigue);
        }
        
        /// <summary>
        /// Fatigue follows the same pattern: the CraftingFatigue modifiers' value on top of
        /// CONST.CRAFT_FATIGUE_COST.
        /// </summary>
        public static int GetFatigueCost(Character specialist, eModifierCondition condition)
        {
            return GameUtils.GetValueFromModifierChecks(GetFatigueModifiers(specialist, condition)) + CONST.CRAFT_FATIGUE_COST;
        }

        /// <summary>
        /// Items come before Food, so for the same ingredients a recipe on an Items type beats one
        /// on a Food type in GetRecipe.
        /// </summary>
        public static List<clItemType> GetRecipes()
        {
            return GameData.Items.Concat(GameData.Food).Where(x => x.Recipes.Count > 0).ToList();
        }
    }
}
