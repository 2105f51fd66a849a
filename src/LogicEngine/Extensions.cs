/*
 * Holds extension helpers for item use rules, token systems, inventories and integer ranges. The
 * item checks compare an item type's groups with three fixed group lists that are built once from
 * GameData.ItemGroups_Obj. The token and inventory helpers only pass calls through to the owner's
 * token system or inventory.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.AddressableAssets;
using VALSAFEN;

namespace LogicEngine
{
    public static class Extensions
    {
        // Helpers
        static List<clItemGroup> characterUseGroups = new List<clItemGroup>()
        {
            GameData.ItemGroups_Obj.Alchemy,
            GameData.ItemGroups_Obj.AlchemyResources,
            GameData.ItemGroups_Obj.FoodResources,
        };
        
        static List<clItemGroup> partyUseGroups = new List<clItemGroup>()
        {
            GameData.ItemGroups_Obj.Books,
        };
        
        static List<clItemGroup> consumeConfirmationGroups = new List<clItemGroup>()
        {
            GameData.ItemGroups_Obj.Alchemy,
            GameData.ItemGroups_Obj.AlchemyResources,
            GameData.ItemGroups_Obj.Food,        
            GameData.ItemGroups_Obj.FoodResources,        
            GameData.ItemGroups_Obj.Books,        
        };
        
        /// <summary>
        /// Both bounds are inclusive, so 5.InRange(1, 5) is true and 6.InRange(1, 5) is false.
        /// </summary>
        public static bool InRange(this int value, int min, int max)
        {
            return value >= min && value <= max;
        }
        
        // Items
        
        public static bool CanUseOnCharacter(this clItem item)
        {
            // An item needs both a matching group and at least one consume ability, so an alchemy
            // item that has no consume abilities cannot be used on a character.
            return item.ItemType.Groups.Intersect(characterUseGroups).Any() && !item.ItemType.ConsumeAbilities.IsNullOrEmpty();
        }

        public static bool CanUseOnParty(this clItem item)
        {
            return item.ItemType.Groups.Intersect(partyUseGroups).Any();
        }

        public static bool IsStackable(this clItem item)
        {
            // An inventory keeps one stack per item type (Inventory.AddItem), so any typed item
            // stacks.
            return item.ItemType != null;
        }

        public static bool NeedConsumeConfirmation(this clItem item)
        {
            // Food appears only in this list, so a food item asks for confirmation even though the
            // character-use check does not accept it through its group.
            return item.ItemType.Groups.Intersect(consumeConfirmationGroups).Any();
        }

        // IHasTokenSystem
        
        public static ConditionToken AddToken(this IHasTokenSystem iHasTokenSystem, ConditionTokenType tokenType, int power)
        {
            return iHasTokenSystem.GetTokenSystem.AddToken(tokenType, power);
        }

        public static ConditionToken RemoveToken(this IHasTokenSystem iHasTokenSystem, ConditionTokenType tokenType, int power)
        {
            return iHasTokenSystem.GetTokenSystem.RemoveToken(tokenType, power);
        }

        // IHaveInventory

        public static List<clItem> GetItems(this IHaveInventory inventoryOwner)
        {
            return inventoryOwner.Inventory.Items;
        }
        
        public static int GetItemsCount(this List<clItem> items)
        {
            // Adds up stack quantities rather than counting entries, so two stacks of 3 and 2 give
            // 5, and an empty list gives 0.
            return items.Sum(x => x.Quantity);
        }

        public static List<clItemType> SortByRarity(this List<clItemType> itemTypes)
        {
            // A new list ordered as Dictionary.Rarity (Basic first, VeryRare last); equal rarities
            // keep their order.
            return itemTypes.OrderBy(type => Dictionary.Rarity.IndexOf(type.Rarity)).ToList();
        }
    }
}
