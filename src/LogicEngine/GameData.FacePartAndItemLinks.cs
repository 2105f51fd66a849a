/*
 * Links the elements of GameData's static lookup collections to one another once those elements
 * exist. It sets each item's rarity, groups, abilities, recipes, face changes and face parts, then
 * item-group parents, food rarities and recipes, and finally face-part groups, subgroups, genders
 * and restriction lists. Every step is a plain indexed assignment, so each index used must already
 * be in range and each nested slot, such as Groups[2] or RestrictedParts[11], must already accept
 * its index. The whole body runs inside one try block. The first failing assignment skips
 * everything after it and is logged through Error.AddError, so earlier links stay in place. Fields
 * not written here keep whatever value they already had.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LogicEngine
{
    public static partial class GameData
    {
		/// <summary>
		/// Takes no input and returns nothing. Its only effect is writing into the static
		/// collections shared by the GameData partial class, so it must run after those collections
		/// and every element indexed below have been created. Each write targets a fixed index
		/// rather than appending, so the same slots are overwritten if it runs again.
		/// </summary>
		public static void InitValues7()
		{
			// A single try covers every assignment. An out-of-range index or a null element at any
			// line stops the method there and skips all later lines, including the whole Food and
			// FaceParts sections. For example, Items must hold at least 103 elements because
			// Items[102] is the highest index written below.
			try
			{
				// Items Values
				Items[40].ConsumeAbilities[0].Type = AbilityBases[3];
				// An ability entry is a pair: Type comes from AbilityBases and Object from another
				// table. In this method Object receives ConditionTokens, Stats and FaceChanges
				// elements alike, so its declared type must accept all three. Items[40] gets only
				// this ability and a recipe here; its Rarity and Groups are not assigned.
				Items[40].ConsumeAbilities[0].Object = ConditionTokens[6];
				// A recipe fills ingredient slots 0 and 1 with other Items elements, here
				// Items[16] and Items[8]. Every item recipe in this method fills exactly those two
				// slots. All the ingredients named come from Items[6] to Items[29], below the
				// result items 40 to 74.
				Items[40].Recipes[0].Items[0] = Items[16];
				Items[40].Recipes[0].Items[1] = Items[8];

				// Rarity is picked by index from Dictionary.Rarity. Items use indices 0 to 3 and
				// Food[13] uses 4, so that table needs at least five entries for this method to
				// finish.
				Items[41].Rarity = Dictionary.Rarity[1];
				// Groups are filled from slot 0 upward. Items[41] to Items[46], and Items[74], all
				// use ItemGroups[1] then ItemGroups[3] in that order, so their Groups must reach
				// index 1.
				Items[41].Groups[0] = ItemGroups[1]; // Food
				Items[41].Groups[1] = ItemGroups[3]; // Ingredient
				// AbilityBases[3] is the consume type shared by Items[40] to Items[46]; only the
				// ConditionTokens index differs between them. ConditionTokens[19] is used here and
				// again for Items[44], so those two items share a consume effect.
				Items[41].ConsumeAbilities[0].Type = AbilityBases[3];
				Items[41].ConsumeAbilities[0].Object = ConditionTokens[19];
				// Items[8] is the second ingredient of Items[40], Items[41], Items[42] (first
				// recipe) and Items[74], always in slot 1.
				Items[41].Recipes[0].Items[0] = Items[20];
				Items[41].Recipes[0].Items[1] = Items[8];

				Items[42].Rarity = Dictionary.Rarity[1];
				Items[42].Groups[0] = ItemGroups[1]; // Food
				Items[42].Groups[1] = ItemGroups[3]; // Ingredient
				Items[42].ConsumeAbilities[0].Type = AbilityBases[3];
				Items[42].ConsumeAbilities[0].Object = ConditionTokens[5];
				Items[42].Recipes[0].Items[0] = Items[21];
				Items[42].Recipes[0].Items[1] = Items[8];
				// A second recipe goes into Recipes[1], so Recipes must reach index 1 for this
				// item. Items[42] can come from Items[21] with Items[8], or from Items[13] with
				// Items[28].
				Items[42].Recipes[1].Items[0] = Items[13];
				Items[42].Recipes[1].Items[1] = Items[28];

				Items[43].Rarity = Dictionary.Rarity[1];
				Items[43].Groups[0] = ItemGroups[1]; // Food
				Items[43].Groups[1] = ItemGroups[3]; // Ingredient
				Items[43].ConsumeAbilities[0].Type = AbilityBases[3];
				Items[43].ConsumeAbilities[0].Object = ConditionTokens[2];
				// Items[43] has two recipes with no ingredient in common: Items[10] with
				// Items[23], and Items[13] with Items[27].
				Items[43].Recipes[0].Items[0] = Items[10];
				Items[43].Recipes[0].Items[1] = Items[23];
				// Items[13] leads the second recipe of Items[42], Items[43] and Items[44] and the
				// first recipe of Items[45] and Items[46]. Only the partner index (28, 27, 29, 15,
				// 26) tells these recipes apart.
				Items[43].Recipes[1].Items[0] = Items[13];
				Items[43].Recipes[1].Items[1] = Items[27];

				// Items[44] and Items[45] are the only ingredient-style items here at Rarity[2];
				// Items[41] to Items[43] and Items[46] use Rarity[1].
				Items[44].Rarity = Dictionary.Rarity[2];
				Items[44].Groups[0] = ItemGroups[1]; // Food
				Items[44].Groups[1] = ItemGroups[3]; // Ingredient
				Items[44].ConsumeAbilities[0].Type = AbilityBases[3];
				// Items[44] shares both AbilityBases[3] and ConditionTokens[19] with Items[41], so
				// in this method the two differ only in rarity and recipes.
				Items[44].ConsumeAbilities[0].Object = ConditionTokens[19];
				Items[44].Recipes[0].Items[0] = Items[10];
				Items[44].Recipes[0].Items[1] = Items[22];
				Items[44].Recipes[1].Items[0] = Items[13];
				Items[44].Recipes[1].Items[1] = Items[29];

				Items[45].Rarity = Dictionary.Rarity[2];
				Items[45].Groups[0] = ItemGroups[1]; // Food
				Items[45].Groups[1] = ItemGroups[3]; // Ingredient
				Items[45].ConsumeAbilities[0].Type = AbilityBases[3];
				// ConditionTokens[6] matches Items[40]'s consume effect. Items[45] has a single
				// recipe, Items[13] with Items[15].
				Items[45].ConsumeAbilities[0].Object = ConditionTokens[6];
				Items[45].Recipes[0].Items[0] = Items[13];
				Items[45].Recipes[0].Items[1] = Items[15];

				Items[46].Rarity = Dictionary.Rarity[1];
				Items[46].Groups[0] = ItemGroups[1]; // Food
				Items[46].Groups[1] = ItemGroups[3]; // Ingredient
				Items[46].ConsumeAbilities[0].Type = AbilityBases[3];
				Items[46].ConsumeAbilities[0].Object = ConditionTokens[20];
				Items[46].Recipes[0].Items[0] = Items[13];
				Items[46].Recipes[0].Items[1] = Items[26];

				Items[47].Rarity = Dictionary.Rarity[1];
				Items[47].Groups[0] = ItemGroups[1]; // Food
				Items[47].Groups[1] = ItemGroups[6]; // Soup
				// Soups, drinks and sauces get a third group slot, ItemGroups[4], so their Groups
				// must reach index 2, one slot more than the ingredient items above.
				Items[47].Groups[2] = ItemGroups[4]; // Food Potion
				// Soups carry their effect in UseAbilities rather than ConsumeAbilities, and
				// Items[47] to Items[59] all use AbilityBases[10]. Within that range they differ
				// only in the ConditionTokens index and their recipes.
				Items[47].UseAbilities[0].Type = AbilityBases[10];
				Items[47].UseAbilities[0].Object = ConditionTokens[13];
				// Items[47] to Items[51] each pair Items[6] with a second ingredient, Items[52] to
				// Items[54] pair Items[12], and Items[55] to Items[59] pair Items[14]. Items[6]
				// sits in slot 1 for Items[47], Items[48] and Items[50] but in slot 0 for
				// Items[49] and Items[51].
				Items[47].Recipes[0].Items[0] = Items[7];
				Items[47].Recipes[0].Items[1] = Items[6];
				Items[47].Recipes[1].Items[0] = Items[6];
				Items[47].Recipes[1].Items[1] = Items[21];

				Items[48].Rarity = Dictionary.Rarity[1];
				Items[48].Groups[0] = ItemGroups[1]; // Food
				Items[48].Groups[1] = ItemGroups[6]; // Soup
				Items[48].Groups[2] = ItemGroups[4]; // Food Potion
				Items[48].UseAbilities[0].Type = AbilityBases[10];
				// ConditionTokens[9] is also the use effect of Items[57], so Items[48] and
				// Items[57] differ here only in their recipes.
				Items[48].UseAbilities[0].Object = ConditionTokens[9];
				Items[48].Recipes[0].Items[0] = Items[9];
				Items[48].Recipes[0].Items[1] = Items[6];
				// The second recipe of Items[48] is built on Items[12], the same base ingredient
				// used by Items[52] to Items[54].
				Items[48].Recipes[1].Items[0] = Items[12];
				Items[48].Recipes[1].Items[1] = Items[23];

				Items[49].Rarity = Dictionary.Rarity[1];
				Items[49].Groups[0] = ItemGroups[1]; // Food
				Items[49].Groups[1] = ItemGroups[6]; // Soup
				Items[49].Groups[2] = ItemGroups[4]; // Food Potion
				Items[49].UseAbilities[0].Type = AbilityBases[10];
				Items[49].UseAbilities[0].Object = ConditionTokens[10];
				Items[49].Recipes[0].Items[0] = Items[6];
				Items[49].Recipes[0].Items[1] = Items[19];

				Items[50].Rarity = Dictionary.Rarity[1];
				Items[50].Groups[0] = ItemGroups[1]; // Food
				Items[50].Groups[1] = ItemGroups[6]; // Soup
				Items[50].Groups[2] = ItemGroups[4]; // Food Potion
				Items[50].UseAbilities[0].Type = AbilityBases[10];
				// ConditionTokens[14] is also the use effect of Items[55]. Items[50] is made from
				// Items[16] with Items[6], while Items[55] uses Items[14] with Items[15].
				Items[50].UseAbilities[0].Object = ConditionTokens[14];
				Items[50].Recipes[0].Items[0] = Items[16];
				Items[50].Recipes[0].Items[1] = Items[6];

				Items[51].Rarity = Dictionary.Rarity[1];
				Items[51].Groups[0] = ItemGroups[1]; // Food
				Items[51].Groups[1] = ItemGroups[6]; // Soup
				Items[51].Groups[2] = ItemGroups[4]; // Food Potion
				Items[51].UseAbilities[0].Type = AbilityBases[10];
				Items[51].UseAbilities[0].Object = ConditionTokens[11];
				Items[51].Recipes[0].Items[0] = Items[6];
				Items[51].Recipes[0].Items[1] = Items[20];

				Items[52].Rarity = Dictionary.Rarity[1];
				Items[52].Groups[0] = ItemGroups[1]; // Food
				Items[52].Groups[1] = ItemGroups[6]; // Soup
				Items[52].Groups[2] = ItemGroups[4]; // Food Potion
				Items[52].UseAbilities[0].Type = AbilityBases[10];
				Items[52].UseAbilities[0].Object = ConditionTokens[15];
				Items[52].Recipes[0].Items[0] = Items[12];
				// Items[11] is the partner of Items[12] here. Items[11] also appears in
				// Items[66]'s first recipe, in slot 0.
				Items[52].Recipes[0].Items[1] = Items[11];

				Items[53].Rarity = Dictionary.Rarity[1];
				Items[53].Groups[0] = ItemGroups[1]; // Food
				Items[53].Groups[1] = ItemGroups[6]; // Soup
				Items[53].Groups[2] = ItemGroups[4]; // Food Potion
				Items[53].UseAbilities[0].Type = AbilityBases[10];
				Items[53].UseAbilities[0].Object = ConditionTokens[12];
				Items[53].Recipes[0].Items[0] = Items[12];
				Items[53].Recipes[0].Items[1] = Items[22];

				Items[54].Rarity = Dictionary.Rarity[1];
				Items[54].Groups[0] = ItemGroups[1]; // Food
				Items[54].Groups[1] = ItemGroups[6]; // Soup
				Items[54].Groups[2] = ItemGroups[4]; // Food Potion
				Items[54].UseAbilities[0].Type = AbilityBases[10];
				Items[54].UseAbilities[0].Object = ConditionTokens[16];
				Items[54].Recipes[0].Items[0] = Items[12];
				Items[54].Recipes[0].Items[1] = Items[24];

				Items[55].Rarity = Dictionary.Rarity[1];
				Items[55].Groups[0] = ItemGroups[1]; // Food
				Items[55].Groups[1] = ItemGroups[6]; // Soup
				Items[55].Groups[2] = ItemGroups[4]; // Food Potion
				Items[55].UseAbilities[0].Type = AbilityBases[10];
				Items[55].UseAbilities[0].Object = ConditionTokens[14];
				// From Items[55] to Items[59], Items[14] always fills slot 0. The partner in slot
				// 1 runs 15, 26, 27, 28, 29, one per item.
				Items[55].Recipes[0].Items[0] = Items[14];
				Items[55].Recipes[0].Items[1] = Items[15];

				Items[56].Rarity = Dictionary.Rarity[1];
				Items[56].Groups[0] = ItemGroups[1]; // Food
				Items[56].Groups[1] = ItemGroups[6]; // Soup
				Items[56].Groups[2] = ItemGroups[4]; // Food Potion
				Items[56].UseAbilities[0].Type = AbilityBases[10];
				Items[56].UseAbilities[0].Object = ConditionTokens[17];
				Items[56].Recipes[0].Items[0] = Items[14];
				Items[56].Recipes[0].Items[1] = Items[26];

				Items[57].Rarity = Dictionary.Rarity[1];
				Items[57].Groups[0] = ItemGroups[1]; // Food
				Items[57].Groups[1] = ItemGroups[6]; // Soup
				Items[57].Groups[2] = ItemGroups[4]; // Food Potion
				Items[57].UseAbilities[0].Type = AbilityBases[10];
				// Items[57] repeats the use effect of Items[48] (ConditionTokens[9]) and is made
				// from Items[14] with Items[27].
				Items[57].UseAbilities[0].Object = ConditionTokens[9];
				Items[57].Recipes[0].Items[0] = Items[14];
				Items[57].Recipes[0].Items[1] = Items[27];

				Items[58].Rarity = Dictionary.Rarity[1];
				Items[58].Groups[0] = ItemGroups[1]; // Food
				Items[58].Groups[1] = ItemGroups[6]; // Soup
				Items[58].Groups[2] = ItemGroups[4]; // Food Potion
				Items[58].UseAbilities[0].Type = AbilityBases[10];
				// Items[58] repeats the use effect of Items[47] (ConditionTokens[13]).
				Items[58].UseAbilities[0].Object = ConditionTokens[13];
				Items[58].Recipes[0].Items[0] = Items[14];
				Items[58].Recipes[0].Items[1] = Items[28];

				Items[59].Rarity = Dictionary.Rarity[1];
				Items[59].Groups[0] = ItemGroups[1]; // Food
				Items[59].Groups[1] = ItemGroups[6]; // Soup
				Items[59].Groups[2] = ItemGroups[4]; // Food Potion
				Items[59].UseAbilities[0].Type = AbilityBases[10];
				// Items[59] repeats the use effect of Items[53] (ConditionTokens[12]).
				Items[59].UseAbilities[0].Object = ConditionTokens[12];
				Items[59].Recipes[0].Items[0] = Items[14];
				Items[59].Recipes[0].Items[1] = Items[29];

				Items[60].Rarity = Dictionary.Rarity[1];
				Items[60].Groups[0] = ItemGroups[1]; // Food
				// Drinks replace the Soup group with ItemGroups[7] and use AbilityBases[9] instead
				// of AbilityBases[10]. Items[60] and Items[61] get no recipe here, so their
				// Recipes slots are left as they were.
				Items[60].Groups[1] = ItemGroups[7]; // Drink
				Items[60].Groups[2] = ItemGroups[4]; // Food Potion
				Items[60].UseAbilities[0].Type = AbilityBases[9];
				// ConditionTokens[19] also appears as the consume effect of Items[41] and
				// Items[44] under AbilityBases[3], and as the use effect of Items[65] under
				// AbilityBases[9].
				Items[60].UseAbilities[0].Object = ConditionTokens[19];

				Items[61].Rarity = Dictionary.Rarity[1];
				Items[61].Groups[0] = ItemGroups[1]; // Food
				Items[61].Groups[1] = ItemGroups[7]; // Drink
				Items[61].Groups[2] = ItemGroups[4]; // Food Potion
				Items[61].UseAbilities[0].Type = AbilityBases[9];
				// ConditionTokens[2] is shared with Items[43] (consume) and Items[71] (use).
				Items[61].UseAbilities[0].Object = ConditionTokens[2];

				Items[62].Rarity = Dictionary.Rarity[1];
				Items[62].Groups[0] = ItemGroups[1]; // Food
				Items[62].Groups[1] = ItemGroups[7]; // Drink
				Items[62].Groups[2] = ItemGroups[4]; // Food Potion
				Items[62].UseAbilities[0].Type = AbilityBases[9];
				Items[62].UseAbilities[0].Object = ConditionTokens[3];
				Items[62].Recipes[0].Items[0] = Items[7];
				// Items[17] appears in every drink and sauce recipe from Items[62] to Items[73].
				// It fills slot 1 here and in Items[66].Recipes[0], and slot 0 in all the others.
				Items[62].Recipes[0].Items[1] = Items[17];

				Items[63].Rarity = Dictionary.Rarity[1];
				Items[63].Groups[0] = ItemGroups[1]; // Food
				// Sauces put ItemGroups[5] in the second group slot. Apart from that and their
				// recipes, they are set up the same way as drinks, with AbilityBases[9] as the use
				// type.
				Items[63].Groups[1] = ItemGroups[5]; // Sauce
				Items[63].Groups[2] = ItemGroups[4]; // Food Potion
				Items[63].UseAbilities[0].Type = AbilityBases[9];
				Items[63].UseAbilities[0].Object = ConditionTokens[1];
				Items[63].Recipes[0].Items[0] = Items[17];
				// The pair Items[17] and Items[20] is used again as Items[65].Recipes[0].
				Items[63].Recipes[0].Items[1] = Items[20];

				Items[64].Rarity = Dictionary.Rarity[1];
				Items[64].Groups[0] = ItemGroups[1]; // Food
				Items[64].Groups[1] = ItemGroups[5]; // Sauce
				Items[64].Groups[2] = ItemGroups[4]; // Food Potion
				Items[64].UseAbilities[0].Type = AbilityBases[9];
				// ConditionTokens[0] is also the Object of Items[84]'s equipment modifier, which
				// uses AbilityBases[7] rather than AbilityBases[9].
				Items[64].UseAbilities[0].Object = ConditionTokens[0];
				Items[64].Recipes[0].Items[0] = Items[17];
				Items[64].Recipes[0].Items[1] = Items[19];

				Items[65].Rarity = Dictionary.Rarity[1];
				Items[65].Groups[0] = ItemGroups[1]; // Food
				Items[65].Groups[1] = ItemGroups[7]; // Drink
				Items[65].Groups[2] = ItemGroups[4]; // Food Potion
				Items[65].UseAbilities[0].Type = AbilityBases[9];
				Items[65].UseAbilities[0].Object = ConditionTokens[19];
				Items[65].Recipes[0].Items[0] = Items[17];
				// Recipes[0] here uses the same pair as Items[63].Recipes[0] (Items[17],
				// Items[20]), so that pair alone does not single out one result. Recipes[1] pairs
				// Items[17] with Items[29].
				Items[65].Recipes[0].Items[1] = Items[20];
				Items[65].Recipes[1].Items[0] = Items[17];
				Items[65].Recipes[1].Items[1] = Items[29];

				Items[66].Rarity = Dictionary.Rarity[1];
				Items[66].Groups[0] = ItemGroups[1]; // Food
				Items[66].Groups[1] = ItemGroups[5]; // Sauce
				Items[66].Groups[2] = ItemGroups[4]; // Food Potion
				Items[66].UseAbilities[0].Type = AbilityBases[9];
				Items[66].UseAbilities[0].Object = ConditionTokens[22];
				// Items[66]'s two recipes put Items[17] in different slots: slot 1 after
				// Items[11], then slot 0 before Items[25].
				Items[66].Recipes[0].Items[0] = Items[11];
				Items[66].Recipes[0].Items[1] = Items[17];
				Items[66].Recipes[1].Items[0] = Items[17];
				Items[66].Recipes[1].Items[1] = Items[25];

				Items[67].Rarity = Dictionary.Rarity[1];
				Items[67].Groups[0] = ItemGroups[1]; // Food
				Items[67].Groups[1] = ItemGroups[7]; // Drink
				Items[67].Groups[2] = ItemGroups[4]; // Food Potion
				Items[67].UseAbilities[0].Type = AbilityBases[9];
				// ConditionTokens[21] here and ConditionTokens[22] for Items[66] are each used
				// only once in this method.
				Items[67].UseAbilities[0].Object = ConditionTokens[21];
				Items[67].Recipes[0].Items[0] = Items[17];
				Items[67].Recipes[0].Items[1] = Items[24];

				Items[68].Rarity = Dictionary.Rarity[1];
				Items[68].Groups[0] = ItemGroups[1]; // Food
				Items[68].Groups[1] = ItemGroups[7]; // Drink
				Items[68].Groups[2] = ItemGroups[4]; // Food Potion
				Items[68].UseAbilities[0].Type = AbilityBases[9];
				Items[68].UseAbilities[0].Object = ConditionTokens[4];
				Items[68].Recipes[0].Items[0] = Items[17];
				Items[68].Recipes[0].Items[1] = Items[16];

				// Items[69] gets Rarity[3] and a use ability but no Groups and no recipe, unlike
				// its neighbours, so those fields keep whatever they held before this method.
				Items[69].Rarity = Dictionary.Rarity[3];
				Items[69].UseAbilities[0].Type = AbilityBases[9];
				Items[69].UseAbilities[0].Object = ConditionTokens[7];

				Items[70].Rarity = Dictionary.Rarity[1];
				Items[70].Groups[0] = ItemGroups[1]; // Food
				Items[70].Groups[1] = ItemGroups[5]; // Sauce
				Items[70].Groups[2] = ItemGroups[4]; // Food Potion
				Items[70].UseAbilities[0].Type = AbilityBases[9];
				// ConditionTokens[5] is shared with Items[42] (consume) and Items[73] (use).
				Items[70].UseAbilities[0].Object = ConditionTokens[5];
				Items[70].Recipes[0].Items[0] = Items[17];
				Items[70].Recipes[0].Items[1] = Items[21];

				Items[71].Rarity = Dictionary.Rarity[2];
				Items[71].Groups[0] = ItemGroups[1]; // Food
				Items[71].Groups[1] = ItemGroups[5]; // Sauce
				Items[71].Groups[2] = ItemGroups[4]; // Food Potion
				Items[71].UseAbilities[0].Type = AbilityBases[9];
				// Items[71] is the only sauce at Rarity[2]. Its two recipes pair Items[17] with
				// Items[23] and with Items[27].
				Items[71].UseAbilities[0].Object = ConditionTokens[2];
				Items[71].Recipes[0].Items[0] = Items[17];
				Items[71].Recipes[0].Items[1] = Items[23];
				Items[71].Recipes[1].Items[0] = Items[17];
				Items[71].Recipes[1].Items[1] = Items[27];

				Items[72].Rarity = Dictionary.Rarity[1];
				Items[72].Groups[0] = ItemGroups[1]; // Food
				Items[72].Groups[1] = ItemGroups[5]; // Sauce
				Items[72].Groups[2] = ItemGroups[4]; // Food Potion
				Items[72].UseAbilities[0].Type = AbilityBases[9];
				Items[72].UseAbilities[0].Object = ConditionTokens[3];
				Items[72].Recipes[0].Items[0] = Items[17];
				Items[72].Recipes[0].Items[1] = Items[26];

				Items[73].Rarity = Dictionary.Rarity[1];
				Items[73].Groups[0] = ItemGroups[1]; // Food
				Items[73].Groups[1] = ItemGroups[5]; // Sauce
				Items[73].Groups[2] = ItemGroups[4]; // Food Potion
				Items[73].UseAbilities[0].Type = AbilityBases[9];
				// Items[73] has the same group triple and use effect as Items[70]. The two differ
				// here only by the second ingredient, Items[28] against Items[21].
				Items[73].UseAbilities[0].Object = ConditionTokens[5];
				Items[73].Recipes[0].Items[0] = Items[17];
				Items[73].Recipes[0].Items[1] = Items[28];

				Items[74].Rarity = Dictionary.Rarity[2];
				Items[74].Groups[0] = ItemGroups[1]; // Food
				Items[74].Groups[1] = ItemGroups[3]; // Ingredient
				// Items[74] is grouped like an ingredient, but its consume ability is
				// AbilityBases[47] with Stats[6] as Object. Every time AbilityBases[47] appears in
				// this method it is paired with Stats[6]. This is the highest AbilityBases index
				// used, so that table needs at least 48 entries.
				Items[74].ConsumeAbilities[0].Type = AbilityBases[47];
				Items[74].ConsumeAbilities[0].Object = Stats[6];
				Items[74].Recipes[0].Items[0] = Items[18];
				// Items[74] is made from Items[18] with Items[8], the same slot-1 ingredient used
				// by Items[40] to Items[42].
				Items[74].Recipes[0].Items[1] = Items[8];

				Items[75].Rarity = Dictionary.Rarity[0];
				// Items[75] to Items[85] are all in ItemGroups[14] and ItemGroups[16]. Only
				// Items[75] and Items[76] add ItemGroups[18] as a third slot, and only those two
				// are at Rarity[0].
				Items[75].Groups[0] = ItemGroups[14]; // Wardrobe
				Items[75].Groups[1] = ItemGroups[16]; // Equipment
				Items[75].Groups[2] = ItemGroups[18]; // Accessories
				// Equipment effects go through Modifiers[0].Abilities[0] rather than
				// ConsumeAbilities or UseAbilities, so Modifiers must already hold an element that
				// has its own Abilities collection.
				Items[75].Modifiers[0].Abilities[0].Type = AbilityBases[47];
				Items[75].Modifiers[0].Abilities[0].Object = Stats[6];

				Items[76].Rarity = Dictionary.Rarity[0];
				Items[76].Groups[0] = ItemGroups[14]; // Wardrobe
				Items[76].Groups[1] = ItemGroups[16]; // Equipment
				Items[76].Groups[2] = ItemGroups[18]; // Accessories
				// Items[76] is the only item here with a FaceChanges slot; it links FaceChanges[4]
				// as well as a modifier ability.
				Items[76].FaceChanges[0] = FaceChanges[4];
				Items[76].Modifiers[0].Abilities[0].Type = AbilityBases[3];
				Items[76].Modifiers[0].Abilities[0].Object = ConditionTokens[15];

				Items[77].Rarity = Dictionary.Rarity[1];
				Items[77].Groups[0] = ItemGroups[14]; // Wardrobe
				Items[77].Groups[1] = ItemGroups[16]; // Equipment
				Items[77].Modifiers[0].Abilities[0].Type = AbilityBases[47];
				Items[77].Modifiers[0].Abilities[0].Object = Stats[6];

				Items[78].Rarity = Dictionary.Rarity[1];
				Items[78].Groups[0] = ItemGroups[14]; // Wardrobe
				Items[78].Groups[1] = ItemGroups[16]; // Equipment
				// AbilityBases[7] is used only for Items[78] and Items[84]. The other equipment
				// modifiers here use AbilityBases[3] or AbilityBases[47].
				Items[78].Modifiers[0].Abilities[0].Type = AbilityBases[7];
				Items[78].Modifiers[0].Abilities[0].Object = ConditionTokens[19];

				Items[79].Rarity = Dictionary.Rarity[1];
				Items[79].Groups[0] = ItemGroups[14]; // Wardrobe
				Items[79].Groups[1] = ItemGroups[16]; // Equipment
				Items[79].Modifiers[0].Abilities[0].Type = AbilityBases[3];
				// ConditionTokens[13] is the modifier Object for both Items[79] and Items[85], so
				// in this method those two items are assigned identical values.
				Items[79].Modifiers[0].Abilities[0].Object = ConditionTokens[13];

				Items[80].Rarity = Dictionary.Rarity[1];
				Items[80].Groups[0] = ItemGroups[14]; // Wardrobe
				Items[80].Groups[1] = ItemGroups[16]; // Equipment
				Items[80].Modifiers[0].Abilities[0].Type = AbilityBases[3];
				Items[80].Modifiers[0].Abilities[0].Object = ConditionTokens[18];

				Items[81].Rarity = Dictionary.Rarity[1];
				Items[81].Groups[0] = ItemGroups[14]; // Wardrobe
				Items[81].Groups[1] = ItemGroups[16]; // Equipment
				Items[81].Modifiers[0].Abilities[0].Type = AbilityBases[3];
				Items[81].Modifiers[0].Abilities[0].Object = ConditionTokens[8];

				Items[82].Rarity = Dictionary.Rarity[1];
				Items[82].Groups[0] = ItemGroups[14]; // Wardrobe
				Items[82].Groups[1] = ItemGroups[16]; // Equipment
				Items[82].Modifiers[0].Abilities[0].Type = AbilityBases[3];
				Items[82].Modifiers[0].Abilities[0].Object = ConditionTokens[12];

				Items[83].Rarity = Dictionary.Rarity[1];
				Items[83].Groups[0] = ItemGroups[14]; // Wardrobe
				Items[83].Groups[1] = ItemGroups[16]; // Equipment
				Items[83].Modifiers[0].Abilities[0].Type = AbilityBases[3];
				Items[83].Modifiers[0].Abilities[0].Object = ConditionTokens[14];

				Items[84].Rarity = Dictionary.Rarity[1];
				Items[84].Groups[0] = ItemGroups[14]; // Wardrobe
				Items[84].Groups[1] = ItemGroups[16]; // Equipment
				Items[84].Modifiers[0].Abilities[0].Type = AbilityBases[7];
				Items[84].Modifiers[0].Abilities[0].Object = ConditionTokens[0];

				Items[85].Rarity = Dictionary.Rarity[1];
				Items[85].Groups[0] = ItemGroups[14]; // Wardrobe
				Items[85].Groups[1] = ItemGroups[16]; // Equipment
				Items[85].Modifiers[0].Abilities[0].Type = AbilityBases[3];
				Items[85].Modifiers[0].Abilities[0].Object = ConditionTokens[13];

				Items[86].Rarity = Dictionary.Rarity[1];
				// Items[86] to Items[90] are set up identically: both makeup groups, Rarity[1],
				// and a consume ability of AbilityBases[47] on Stats[6]. Nothing assigned in this
				// method tells them apart.
				Items[86].Groups[0] = ItemGroups[12]; // Makeup - Lips
				Items[86].Groups[1] = ItemGroups[13]; // Makeup - Eyes
				Items[86].ConsumeAbilities[0].Type = AbilityBases[47];
				Items[86].ConsumeAbilities[0].Object = Stats[6];

				Items[87].Rarity = Dictionary.Rarity[1];
				Items[87].Groups[0] = ItemGroups[12]; // Makeup - Lips
				Items[87].Groups[1] = ItemGroups[13]; // Makeup - Eyes
				Items[87].ConsumeAbilities[0].Type = AbilityBases[47];
				Items[87].ConsumeAbilities[0].Object = Stats[6];

				Items[88].Rarity = Dictionary.Rarity[1];
				Items[88].Groups[0] = ItemGroups[12]; // Makeup - Lips
				Items[88].Groups[1] = ItemGroups[13]; // Makeup - Eyes
				Items[88].ConsumeAbilities[0].Type = AbilityBases[47];
				Items[88].ConsumeAbilities[0].Object = Stats[6];

				Items[89].Rarity = Dictionary.Rarity[1];
				Items[89].Groups[0] = ItemGroups[12]; // Makeup - Lips
				Items[89].Groups[1] = ItemGroups[13]; // Makeup - Eyes
				Items[89].ConsumeAbilities[0].Type = AbilityBases[47];
				Items[89].ConsumeAbilities[0].Object = Stats[6];

				Items[90].Rarity = Dictionary.Rarity[1];
				Items[90].Groups[0] = ItemGroups[12]; // Makeup - Lips
				Items[90].Groups[1] = ItemGroups[13]; // Makeup - Eyes
				Items[90].ConsumeAbilities[0].Type = AbilityBases[47];
				Items[90].ConsumeAbilities[0].Object = Stats[6];

				Items[91].Rarity = Dictionary.Rarity[1];
				// Items[91] uses AbilityBases[32] with a FaceChanges element, FaceChanges[5], as
				// the ability Object instead of a condition token or stat.
				Items[91].Groups[0] = ItemGroups[8]; // Face
				Items[91].Groups[1] = ItemGroups[11]; // Face Paint Mask
				Items[91].ConsumeAbilities[0].Type = AbilityBases[32];
				Items[91].ConsumeAbilities[0].Object = FaceChanges[5];

				Items[92].Rarity = Dictionary.Rarity[3];
				// Items[92] to Items[94] get only a rarity and the single group ItemGroups[17].
				// Items[92] is at Rarity[3], while Items[93] and Items[94] are at Rarity[1].
				Items[92].Groups[0] = ItemGroups[17]; // Hair Arts

				Items[93].Rarity = Dictionary.Rarity[1];
				Items[93].Groups[0] = ItemGroups[17]; // Hair Arts

				Items[94].Rarity = Dictionary.Rarity[1];
				Items[94].Groups[0] = ItemGroups[17]; // Hair Arts

				// Items[95] to Items[97] get only a Rarity here; no group, ability or recipe is
				// assigned to them in this method.
				Items[95].Rarity = Dictionary.Rarity[1];

				Items[96].Rarity = Dictionary.Rarity[1];

				Items[97].Rarity = Dictionary.Rarity[1];

				Items[98].Rarity = Dictionary.Rarity[1];
				// Tattoo items link face parts directly through FaceParts. Items[98] points at
				// FaceParts[64], whose Group is set to FaceGroups[9] further down.
				Items[98].Groups[0] = ItemGroups[15]; // Tattoos
				Items[98].FaceParts[0] = FaceParts[64];

				Items[99].Rarity = Dictionary.Rarity[2];
				Items[99].Groups[0] = ItemGroups[15]; // Tattoos
				// FaceParts[86] is in FaceGroups[9] with Gender[0] and carries no restriction list
				// here.
				Items[99].FaceParts[0] = FaceParts[86];

				Items[100].Rarity = Dictionary.Rarity[0];
				Items[100].Groups[0] = ItemGroups[15]; // Tattoos
				// Items[100] is one of the Rarity[0] items and links FaceParts[63], the first part
				// placed in FaceGroups[9].
				Items[100].FaceParts[0] = FaceParts[63];

				Items[101].Rarity = Dictionary.Rarity[2];
				Items[101].Groups[0] = ItemGroups[15]; // Tattoos
				// Items[101] links four face parts, so its FaceParts must reach index 3.
				// FaceParts[61] is in FaceGroups[12]. FaceParts[88], [91] and [92] are in
				// FaceGroups[9] and each restricts some of the Face parts 20 to 24.
				Items[101].FaceParts[0] = FaceParts[61];
				Items[101].FaceParts[1] = FaceParts[91];
				Items[101].FaceParts[2] = FaceParts[88];
				Items[101].FaceParts[3] = FaceParts[92];

				Items[102].Rarity = Dictionary.Rarity[0];
				// Items[102] links FaceParts[93] but is given no Groups here, unlike the tattoo
				// items 98 to 101 in ItemGroups[15].
				Items[102].FaceParts[0] = FaceParts[93];

				// ItemGroups Values
				ItemGroups[12].MainGroup = ItemGroups[0]; // Makeup
				// MainGroup sets a parent group. ItemGroups[12] and ItemGroups[13] both point to
				// ItemGroups[0], and Items[86] to Items[90] belong to both of them, so those items
				// reach the same parent through either group.
				ItemGroups[13].MainGroup = ItemGroups[0]; // Makeup
				// ItemGroups[15], the group of Items[98] to Items[101], takes ItemGroups[14] as
				// its parent. The equipment items 75 to 85 list ItemGroups[14] directly.
				ItemGroups[15].MainGroup = ItemGroups[14]; // Wardrobe

				// Food Values
				Food[0].Recipes[0].Items[0] = Items[3];
				// Food recipes draw only on Items[0] to Items[5]. Food[0] to Food[9] cover every
				// unordered pair of Items[0] to Items[3], repeats included: 4 same-item pairs plus
				// 6 mixed pairs make 10. Each pair is written with the higher index first, for
				// example Food[0] = 3+3, Food[1] = 3+2 and Food[9] = 0+0.
				Food[0].Recipes[0].Items[1] = Items[3];
				// Food[0] sets Rarity after its recipe while the others set it first. The order
				// makes no difference because each statement writes a separate field.
				Food[0].Rarity = Dictionary.Rarity[1];

				Food[1].Rarity = Dictionary.Rarity[1];
				Food[1].Recipes[0].Items[0] = Items[3];
				Food[1].Recipes[0].Items[1] = Items[2];

				Food[2].Rarity = Dictionary.Rarity[1];
				Food[2].Recipes[0].Items[0] = Items[3];
				Food[2].Recipes[0].Items[1] = Items[1];

				Food[3].Rarity = Dictionary.Rarity[1];
				Food[3].Recipes[0].Items[0] = Items[3];
				Food[3].Recipes[0].Items[1] = Items[0];

				Food[4].Rarity = Dictionary.Rarity[1];
				Food[4].Recipes[0].Items[0] = Items[2];
				Food[4].Recipes[0].Items[1] = Items[2];

				Food[5].Rarity = Dictionary.Rarity[1];
				Food[5].Recipes[0].Items[0] = Items[2];
				Food[5].Recipes[0].Items[1] = Items[1];

				Food[6].Rarity = Dictionary.Rarity[1];
				Food[6].Recipes[0].Items[0] = Items[2];
				Food[6].Recipes[0].Items[1] = Items[0];

				Food[7].Rarity = Dictionary.Rarity[1];
				Food[7].Recipes[0].Items[0] = Items[1];
				Food[7].Recipes[0].Items[1] = Items[1];

				Food[8].Rarity = Dictionary.Rarity[1];
				Food[8].Recipes[0].Items[0] = Items[1];
				Food[8].Recipes[0].Items[1] = Items[0];

				Food[9].Rarity = Dictionary.Rarity[1];
				Food[9].Recipes[0].Items[0] = Items[0];
				Food[9].Recipes[0].Items[1] = Items[0];

				// Food[10] to Food[12] get only a Rarity; no recipe is written for them here.
				Food[10].Rarity = Dictionary.Rarity[1];

				Food[11].Rarity = Dictionary.Rarity[1];

				Food[12].Rarity = Dictionary.Rarity[1];

				// Food[13] is the only entry here at Rarity[4], which is the highest Rarity index
				// used. It is made from two Items[4].
				Food[13].Rarity = Dictionary.Rarity[4];
				Food[13].Recipes[0].Items[0] = Items[4];
				Food[13].Recipes[0].Items[1] = Items[4];

				Food[14].Rarity = Dictionary.Rarity[1];
				// Food[14] and Food[15] pair Items[5] with Items[2] and with Items[0]. Together
				// with Food[13], they are the only food recipes that use Items[4] or Items[5].
				Food[14].Recipes[0].Items[0] = Items[5];
				Food[14].Recipes[0].Items[1] = Items[2];

				Food[15].Rarity = Dictionary.Rarity[1];
				Food[15].Recipes[0].Items[0] = Items[5];
				Food[15].Recipes[0].Items[1] = Items[0];

				// FaceParts Values
				FaceParts[0].Group = FaceGroups[2]; // Hair
				// Each face part gets a Group from FaceGroups, often a Subgroup from
				// FaceSubgroups, and a Gender from Dictionary.Gender, which is indexed 0 to 2
				// here. The trailing comments are labels only, and the index decides the link.
				// Different indices sometimes carry the same label, for example FaceSubgroups[6]
				// and [7] are both labelled Hair.
				FaceParts[0].Subgroup = FaceSubgroups[8]; // Hair Accessories
				FaceParts[0].Gender = Dictionary.Gender[1];
				// RestrictedParts lists other FaceParts elements by index. FaceParts[0] restricts
				// FaceParts[41] and [52], but neither of those lists FaceParts[0] back in this
				// method, so the relation is stored on one side only.
				FaceParts[0].RestrictedParts[0] = FaceParts[41];
				FaceParts[0].RestrictedParts[1] = FaceParts[52];

				FaceParts[1].Group = FaceGroups[2]; // Hair
				FaceParts[1].Subgroup = FaceSubgroups[8]; // Hair Accessories
				// FaceParts[1] is the only hair accessory (FaceSubgroups[8]) at Gender[0]; parts 0
				// and 2 to 4 use Gender[1].
				FaceParts[1].Gender = Dictionary.Gender[0];

				FaceParts[2].Group = FaceGroups[2]; // Hair
				FaceParts[2].Subgroup = FaceSubgroups[8]; // Hair Accessories
				FaceParts[2].Gender = Dictionary.Gender[1];

				FaceParts[3].Group = FaceGroups[2]; // Hair
				FaceParts[3].Subgroup = FaceSubgroups[8]; // Hair Accessories
				FaceParts[3].Gender = Dictionary.Gender[1];
				// FaceParts[3] restricts five tattoo parts, 28, 39, 41, 51 and 52, so its
				// RestrictedParts must reach index 4.
				FaceParts[3].RestrictedParts[0] = FaceParts[41];
				FaceParts[3].RestrictedParts[1] = FaceParts[28];
				FaceParts[3].RestrictedParts[2] = FaceParts[51];
				FaceParts[3].RestrictedParts[3] = FaceParts[39];
				FaceParts[3].RestrictedParts[4] = FaceParts[52];

				FaceParts[4].Group = FaceGroups[2]; // Hair
				FaceParts[4].Subgroup = FaceSubgroups[8]; // Hair Accessories
				FaceParts[4].Gender = Dictionary.Gender[1];

				FaceParts[5].Group = FaceGroups[2]; // Hair
				// FaceParts[5] to [12] use FaceSubgroups[7] and FaceParts[13] to [18] use
				// FaceSubgroups[6]; all of them stay in FaceGroups[2].
				FaceParts[5].Subgroup = FaceSubgroups[7]; // Hair
				FaceParts[5].Gender = Dictionary.Gender[0];

				FaceParts[6].Group = FaceGroups[2]; // Hair
				FaceParts[6].Subgroup = FaceSubgroups[7]; // Hair
				FaceParts[6].Gender = Dictionary.Gender[0];

				FaceParts[7].Group = FaceGroups[2]; // Hair
				FaceParts[7].Subgroup = FaceSubgroups[7]; // Hair
				FaceParts[7].Gender = Dictionary.Gender[0];

				FaceParts[8].Group = FaceGroups[2]; // Hair
				FaceParts[8].Subgroup = FaceSubgroups[7]; // Hair
				// FaceParts[8] is the only hair part with no Gender assignment here, so its Gender
				// keeps its earlier value. It also restricts FaceParts[41].
				FaceParts[8].RestrictedParts[0] = FaceParts[41];

				FaceParts[9].Group = FaceGroups[2]; // Hair
				FaceParts[9].Subgroup = FaceSubgroups[7]; // Hair
				FaceParts[9].Gender = Dictionary.Gender[0];

				FaceParts[10].Group = FaceGroups[2]; // Hair
				FaceParts[10].Subgroup = FaceSubgroups[7]; // Hair
				FaceParts[10].Gender = Dictionary.Gender[0];

				FaceParts[11].Group = FaceGroups[2]; // Hair
				FaceParts[11].Subgroup = FaceSubgroups[7]; // Hair
				FaceParts[11].Gender = Dictionary.Gender[0];

				FaceParts[12].Group = FaceGroups[2]; // Hair
				FaceParts[12].Subgroup = FaceSubgroups[7]; // Hair
				FaceParts[12].Gender = Dictionary.Gender[0];

				FaceParts[13].Group = FaceGroups[2]; // Hair
				FaceParts[13].Subgroup = FaceSubgroups[6]; // Hair
				FaceParts[13].Gender = Dictionary.Gender[0];

				FaceParts[14].Group = FaceGroups[2]; // Hair
				FaceParts[14].Subgroup = FaceSubgroups[6]; // Hair
				FaceParts[14].Gender = Dictionary.Gender[0];

				FaceParts[15].Group = FaceGroups[2]; // Hair
				FaceParts[15].Subgroup = FaceSubgroups[6]; // Hair
				FaceParts[15].Gender = Dictionary.Gender[0];

				FaceParts[16].Group = FaceGroups[2]; // Hair
				FaceParts[16].Subgroup = FaceSubgroups[6]; // Hair
				FaceParts[16].Gender = Dictionary.Gender[0];

				FaceParts[17].Group = FaceGroups[2]; // Hair
				FaceParts[17].Subgroup = FaceSubgroups[6]; // Hair
				FaceParts[17].Gender = Dictionary.Gender[0];

				FaceParts[18].Group = FaceGroups[2]; // Hair
				FaceParts[18].Subgroup = FaceSubgroups[6]; // Hair
				FaceParts[18].Gender = Dictionary.Gender[0];

				// FaceParts[19] uses FaceGroups[10], labelled Beards, while FaceParts[56] to [62]
				// use FaceGroups[12] with the same label. The index, not the label, decides the
				// group.
				FaceParts[19].Group = FaceGroups[10]; // Beards
				FaceParts[19].Gender = Dictionary.Gender[0];

				FaceParts[20].Group = FaceGroups[11]; // Face
				FaceParts[20].Gender = Dictionary.Gender[1];
				// Face parts 20 to 24 restrict line parts from FaceParts[158] to FaceParts[171].
				// Those lie beyond FaceParts[139], the last part configured here, but they must
				// still fall inside the collection's range for these lines to run.
				FaceParts[20].RestrictedParts[0] = FaceParts[163]; // Lines
				FaceParts[20].RestrictedParts[1] = FaceParts[162]; // Lines
				FaceParts[20].RestrictedParts[2] = FaceParts[161]; // Lines
				FaceParts[20].RestrictedParts[3] = FaceParts[158]; // Lines
				FaceParts[20].RestrictedParts[4] = FaceParts[167]; // Lines
				FaceParts[20].RestrictedParts[5] = FaceParts[160]; // Lines
				FaceParts[20].RestrictedParts[6] = FaceParts[169]; // Lines
				FaceParts[20].RestrictedParts[7] = FaceParts[170]; // Lines
				FaceParts[20].RestrictedParts[8] = FaceParts[171]; // Lines

				FaceParts[21].Group = FaceGroups[11]; // Face
				FaceParts[21].Gender = Dictionary.Gender[0];
				// FaceParts[21] fills eleven slots, 0 to 10. Its list shares 158, 160, 161, 162,
				// 163 and 167 with FaceParts[20], and adds 159, 164, 165, 166 and 168.
				FaceParts[21].RestrictedParts[0] = FaceParts[166]; // Lines
				FaceParts[21].RestrictedParts[1] = FaceParts[168]; // Lines
				FaceParts[21].RestrictedParts[2] = FaceParts[163]; // Lines
				FaceParts[21].RestrictedParts[3] = FaceParts[162]; // Lines
				FaceParts[21].RestrictedParts[4] = FaceParts[165]; // Lines
				FaceParts[21].RestrictedParts[5] = FaceParts[161]; // Lines
				FaceParts[21].RestrictedParts[6] = FaceParts[158]; // Lines
				FaceParts[21].RestrictedParts[7] = FaceParts[167]; // Lines
				FaceParts[21].RestrictedParts[8] = FaceParts[160]; // Lines
				FaceParts[21].RestrictedParts[9] = FaceParts[159]; // Lines
				FaceParts[21].RestrictedParts[10] = FaceParts[164]; // Lines

				FaceParts[22].Group = FaceGroups[11]; // Face
				FaceParts[22].Gender = Dictionary.Gender[0];
				// FaceParts[22] shares no line part with FaceParts[20] except 169 to 171. Its
				// other entries are 164, 165, 166 and 168.
				FaceParts[22].RestrictedParts[0] = FaceParts[171]; // Lines
				FaceParts[22].RestrictedParts[1] = FaceParts[170]; // Lines
				FaceParts[22].RestrictedParts[2] = FaceParts[169]; // Lines
				FaceParts[22].RestrictedParts[3] = FaceParts[165]; // Lines
				FaceParts[22].RestrictedParts[4] = FaceParts[168]; // Lines
				FaceParts[22].RestrictedParts[5] = FaceParts[164]; // Lines
				FaceParts[22].RestrictedParts[6] = FaceParts[166]; // Lines

				FaceParts[23].Group = FaceGroups[11]; // Face
				FaceParts[23].Gender = Dictionary.Gender[0];
				// FaceParts[23] and FaceParts[24] restrict the same three parts, 169, 170 and 171,
				// written in opposite orders.
				FaceParts[23].RestrictedParts[0] = FaceParts[171]; // Lines
				FaceParts[23].RestrictedParts[1] = FaceParts[170]; // Lines
				FaceParts[23].RestrictedParts[2] = FaceParts[169]; // Lines

				FaceParts[24].Group = FaceGroups[11]; // Face
				// FaceParts[24] is the only Face part at Gender[2]. FaceParts[20] uses Gender[1],
				// and 21 to 23, 25 and 26 use Gender[0].
				FaceParts[24].Gender = Dictionary.Gender[2];
				FaceParts[24].RestrictedParts[0] = FaceParts[169]; // Lines
				FaceParts[24].RestrictedParts[1] = FaceParts[170]; // Lines
				FaceParts[24].RestrictedParts[2] = FaceParts[171]; // Lines

				FaceParts[25].Group = FaceGroups[11]; // Face
				FaceParts[25].Gender = Dictionary.Gender[0];

				FaceParts[26].Group = FaceGroups[11]; // Face
				FaceParts[26].Gender = Dictionary.Gender[0];

				// FaceParts[27] to [55] are all in FaceGroups[3]. Parts 27 to 35 use
				// FaceSubgroups[9], 36 to 50 use FaceSubgroups[10], and 51 to 55 use
				// FaceSubgroups[11].
				FaceParts[27].Group = FaceGroups[3]; // Tattoos
				FaceParts[27].Subgroup = FaceSubgroups[9]; // Face Tattoos
				FaceParts[27].Gender = Dictionary.Gender[0];

				FaceParts[28].Group = FaceGroups[3]; // Tattoos
				FaceParts[28].Subgroup = FaceSubgroups[9]; // Face Tattoos
				FaceParts[28].Gender = Dictionary.Gender[0];
				// FaceParts[181] is the restriction written most often in this section: it appears
				// in the lists of 28, 29, 37, 39 to 47 and 49 to 52.
				FaceParts[28].RestrictedParts[0] = FaceParts[181]; // Tattoos

				FaceParts[29].Group = FaceGroups[3]; // Tattoos
				FaceParts[29].Subgroup = FaceSubgroups[9]; // Face Tattoos
				FaceParts[29].Gender = Dictionary.Gender[0];
				FaceParts[29].RestrictedParts[0] = FaceParts[181]; // Tattoos

				FaceParts[30].Group = FaceGroups[3]; // Tattoos
				FaceParts[30].Subgroup = FaceSubgroups[9]; // Face Tattoos
				FaceParts[30].Gender = Dictionary.Gender[0];

				FaceParts[31].Group = FaceGroups[3]; // Tattoos
				FaceParts[31].Subgroup = FaceSubgroups[9]; // Face Tattoos
				FaceParts[31].Gender = Dictionary.Gender[0];
				// Among the face tattoos, only 31, 33 and 35 restrict FaceParts[190].
				FaceParts[31].RestrictedParts[0] = FaceParts[190]; // Gravel Tongue

				FaceParts[32].Group = FaceGroups[3]; // Tattoos
				FaceParts[32].Subgroup = FaceSubgroups[9]; // Face Tattoos
				FaceParts[32].Gender = Dictionary.Gender[0];

				FaceParts[33].Group = FaceGroups[3]; // Tattoos
				FaceParts[33].Subgroup = FaceSubgroups[9]; // Face Tattoos
				FaceParts[33].Gender = Dictionary.Gender[0];
				FaceParts[33].RestrictedParts[0] = FaceParts[190]; // Gravel Tongue

				FaceParts[34].Group = FaceGroups[3]; // Tattoos
				FaceParts[34].Subgroup = FaceSubgroups[9]; // Face Tattoos
				FaceParts[34].Gender = Dictionary.Gender[0];

				FaceParts[35].Group = FaceGroups[3]; // Tattoos
				FaceParts[35].Subgroup = FaceSubgroups[9]; // Face Tattoos
				FaceParts[35].Gender = Dictionary.Gender[0];
				FaceParts[35].RestrictedParts[0] = FaceParts[190]; // Gravel Tongue

				FaceParts[36].Group = FaceGroups[3]; // Tattoos
				FaceParts[36].Subgroup = FaceSubgroups[10]; // Body Tattoos
				FaceParts[36].Gender = Dictionary.Gender[0];
				// FaceParts[36] and FaceParts[38] each restrict only FaceParts[189].
				FaceParts[36].RestrictedParts[0] = FaceParts[189]; // Vines

				FaceParts[37].Group = FaceGroups[3]; // Tattoos
				FaceParts[37].Subgroup = FaceSubgroups[10]; // Body Tattoos
				FaceParts[37].Gender = Dictionary.Gender[0];
				FaceParts[37].RestrictedParts[0] = FaceParts[175]; // Tentacles
				FaceParts[37].RestrictedParts[1] = FaceParts[188]; // Shoulder Holes
				FaceParts[37].RestrictedParts[2] = FaceParts[177]; // Nymph
				FaceParts[37].RestrictedParts[3] = FaceParts[181]; // Tattoos

				FaceParts[38].Group = FaceGroups[3]; // Tattoos
				FaceParts[38].Subgroup = FaceSubgroups[10]; // Body Tattoos
				FaceParts[38].Gender = Dictionary.Gender[0];
				FaceParts[38].RestrictedParts[0] = FaceParts[189]; // Vines

				FaceParts[39].Group = FaceGroups[3]; // Tattoos
				FaceParts[39].Subgroup = FaceSubgroups[10]; // Body Tattoos
				FaceParts[39].Gender = Dictionary.Gender[0];
				FaceParts[39].RestrictedParts[0] = FaceParts[175]; // Tentacles
				FaceParts[39].RestrictedParts[1] = FaceParts[177]; // Nymph
				FaceParts[39].RestrictedParts[2] = FaceParts[178]; // Wolf
				FaceParts[39].RestrictedParts[3] = FaceParts[190]; // Gravel Tongue
				FaceParts[39].RestrictedParts[4] = FaceParts[181]; // Tattoos

				FaceParts[40].Group = FaceGroups[3]; // Tattoos
				FaceParts[40].Subgroup = FaceSubgroups[10]; // Body Tattoos
				FaceParts[40].Gender = Dictionary.Gender[0];
				FaceParts[40].RestrictedParts[0] = FaceParts[181]; // Tattoos

				FaceParts[41].Group = FaceGroups[3]; // Tattoos
				FaceParts[41].Subgroup = FaceSubgroups[10]; // Body Tattoos
				FaceParts[41].Gender = Dictionary.Gender[0];
				// FaceParts[41] carries nine restrictions, and FaceParts[0], [3], [8] and [105]
				// list it in turn. Setting one side does not update the other, so a change to
				// either list has to be made on both ends if the link should run both ways.
				FaceParts[41].RestrictedParts[0] = FaceParts[175]; // Tentacles
				FaceParts[41].RestrictedParts[1] = FaceParts[188]; // Shoulder Holes
				FaceParts[41].RestrictedParts[2] = FaceParts[177]; // Nymph
				FaceParts[41].RestrictedParts[3] = FaceParts[190]; // Gravel Tongue
				FaceParts[41].RestrictedParts[4] = FaceParts[189]; // Vines
				FaceParts[41].RestrictedParts[5] = FaceParts[181]; // Tattoos
				FaceParts[41].RestrictedParts[6] = FaceParts[179]; // Crab
				FaceParts[41].RestrictedParts[7] = FaceParts[180]; // Owl
				FaceParts[41].RestrictedParts[8] = FaceParts[185]; // Elf

				FaceParts[42].Group = FaceGroups[3]; // Tattoos
				FaceParts[42].Subgroup = FaceSubgroups[10]; // Body Tattoos
				FaceParts[42].Gender = Dictionary.Gender[0];
				FaceParts[42].RestrictedParts[0] = FaceParts[175]; // Tentacles
				FaceParts[42].RestrictedParts[1] = FaceParts[188]; // Shoulder Holes
				FaceParts[42].RestrictedParts[2] = FaceParts[190]; // Gravel Tongue
				FaceParts[42].RestrictedParts[3] = FaceParts[181]; // Tattoos
				FaceParts[42].RestrictedParts[4] = FaceParts[179]; // Crab

				FaceParts[43].Group = FaceGroups[3]; // Tattoos
				FaceParts[43].Subgroup = FaceSubgroups[10]; // Body Tattoos
				FaceParts[43].Gender = Dictionary.Gender[0];
				FaceParts[43].RestrictedParts[0] = FaceParts[175]; // Tentacles
				FaceParts[43].RestrictedParts[1] = FaceParts[188]; // Shoulder Holes
				FaceParts[43].RestrictedParts[2] = FaceParts[176]; // Flower Shoulder
				FaceParts[43].RestrictedParts[3] = FaceParts[177]; // Nymph
				FaceParts[43].RestrictedParts[4] = FaceParts[190]; // Gravel Tongue
				FaceParts[43].RestrictedParts[5] = FaceParts[181]; // Tattoos
				FaceParts[43].RestrictedParts[6] = FaceParts[179]; // Crab
				FaceParts[43].RestrictedParts[7] = FaceParts[186]; // Festival
				FaceParts[43].RestrictedParts[8] = FaceParts[185]; // Elf
				FaceParts[43].RestrictedParts[9] = FaceParts[178]; // Wolf
				FaceParts[43].RestrictedParts[10] = FaceParts[180]; // Owl
				// FaceParts[43] has the longest list in this method, twelve entries in slots 0 to
				// 11, so its RestrictedParts must reach index 11.
				FaceParts[43].RestrictedParts[11] = FaceParts[182]; // Big Ocean

				FaceParts[44].Group = FaceGroups[3]; // Tattoos
				FaceParts[44].Subgroup = FaceSubgroups[10]; // Body Tattoos
				FaceParts[44].Gender = Dictionary.Gender[0];
				FaceParts[44].RestrictedParts[0] = FaceParts[177]; // Nymph
				FaceParts[44].RestrictedParts[1] = FaceParts[181]; // Tattoos

				FaceParts[45].Group = FaceGroups[3]; // Tattoos
				FaceParts[45].Subgroup = FaceSubgroups[10]; // Body Tattoos
				FaceParts[45].Gender = Dictionary.Gender[0];
				FaceParts[45].RestrictedParts[0] = FaceParts[176]; // Flower Shoulder
				FaceParts[45].RestrictedParts[1] = FaceParts[177]; // Nymph
				FaceParts[45].RestrictedParts[2] = FaceParts[181]; // Tattoos

				FaceParts[46].Group = FaceGroups[3]; // Tattoos
				FaceParts[46].Subgroup = FaceSubgroups[10]; // Body Tattoos
				// FaceParts[46] is the only body tattoo here not at Gender[0].
				FaceParts[46].Gender = Dictionary.Gender[2];
				FaceParts[46].RestrictedParts[0] = FaceParts[175]; // Tentacles
				FaceParts[46].RestrictedParts[1] = FaceParts[177]; // Nymph
				FaceParts[46].RestrictedParts[2] = FaceParts[178]; // Wolf
				FaceParts[46].RestrictedParts[3] = FaceParts[190]; // Gravel Tongue
				FaceParts[46].RestrictedParts[4] = FaceParts[181]; // Tattoos

				FaceParts[47].Group = FaceGroups[3]; // Tattoos
				FaceParts[47].Subgroup = FaceSubgroups[10]; // Body Tattoos
				FaceParts[47].Gender = Dictionary.Gender[0];
				FaceParts[47].RestrictedParts[0] = FaceParts[175]; // Tentacles
				FaceParts[47].RestrictedParts[1] = FaceParts[188]; // Shoulder Holes
				FaceParts[47].RestrictedParts[2] = FaceParts[176]; // Flower Shoulder
				FaceParts[47].RestrictedParts[3] = FaceParts[177]; // Nymph
				FaceParts[47].RestrictedParts[4] = FaceParts[178]; // Wolf
				FaceParts[47].RestrictedParts[5] = FaceParts[190]; // Gravel Tongue
				FaceParts[47].RestrictedParts[6] = FaceParts[181]; // Tattoos

				FaceParts[48].Group = FaceGroups[3]; // Tattoos
				FaceParts[48].Subgroup = FaceSubgroups[10]; // Body Tattoos
				// FaceParts[48] and FaceParts[53] to [55] get no RestrictedParts entries in this
				// method.
				FaceParts[48].Gender = Dictionary.Gender[0];

				FaceParts[49].Group = FaceGroups[3]; // Tattoos
				FaceParts[49].Subgroup = FaceSubgroups[10]; // Body Tattoos
				FaceParts[49].Gender = Dictionary.Gender[0];
				FaceParts[49].RestrictedParts[0] = FaceParts[175]; // Tentacles
				FaceParts[49].RestrictedParts[1] = FaceParts[188]; // Shoulder Holes
				FaceParts[49].RestrictedParts[2] = FaceParts[176]; // Flower Shoulder
				FaceParts[49].RestrictedParts[3] = FaceParts[177]; // Nymph
				FaceParts[49].RestrictedParts[4] = FaceParts[178]; // Wolf
				FaceParts[49].RestrictedParts[5] = FaceParts[181]; // Tattoos

				FaceParts[50].Group = FaceGroups[3]; // Tattoos
				FaceParts[50].Subgroup = FaceSubgroups[10]; // Body Tattoos
				FaceParts[50].Gender = Dictionary.Gender[0];
				FaceParts[50].RestrictedParts[0] = FaceParts[175]; // Tentacles
				FaceParts[50].RestrictedParts[1] = FaceParts[177]; // Nymph
				FaceParts[50].RestrictedParts[2] = FaceParts[181]; // Tattoos

				FaceParts[51].Group = FaceGroups[3]; // Tattoos
				FaceParts[51].Subgroup = FaceSubgroups[11]; // Lower Body Tattoos
				FaceParts[51].Gender = Dictionary.Gender[0];
				FaceParts[51].RestrictedParts[0] = FaceParts[175]; // Tentacles
				FaceParts[51].RestrictedParts[1] = FaceParts[177]; // Nymph
				FaceParts[51].RestrictedParts[2] = FaceParts[178]; // Wolf
				FaceParts[51].RestrictedParts[3] = FaceParts[190]; // Gravel Tongue
				FaceParts[51].RestrictedParts[4] = FaceParts[181]; // Tattoos
				FaceParts[51].RestrictedParts[5] = FaceParts[179]; // Crab

				FaceParts[52].Group = FaceGroups[3]; // Tattoos
				FaceParts[52].Subgroup = FaceSubgroups[11]; // Lower Body Tattoos
				FaceParts[52].Gender = Dictionary.Gender[0];
				FaceParts[52].RestrictedParts[0] = FaceParts[175]; // Tentacles
				FaceParts[52].RestrictedParts[1] = FaceParts[188]; // Shoulder Holes
				// FaceParts[52] is the only part here that restricts FaceParts[187].
				FaceParts[52].RestrictedParts[2] = FaceParts[187]; // Moon
				FaceParts[52].RestrictedParts[3] = FaceParts[177]; // Nymph
				FaceParts[52].RestrictedParts[4] = FaceParts[178]; // Wolf
				FaceParts[52].RestrictedParts[5] = FaceParts[190]; // Gravel Tongue
				FaceParts[52].RestrictedParts[6] = FaceParts[181]; // Tattoos
				FaceParts[52].RestrictedParts[7] = FaceParts[180]; // Owl

				FaceParts[53].Group = FaceGroups[3]; // Tattoos
				FaceParts[53].Subgroup = FaceSubgroups[11]; // Lower Body Tattoos
				FaceParts[53].Gender = Dictionary.Gender[0];

				FaceParts[54].Group = FaceGroups[3]; // Tattoos
				FaceParts[54].Subgroup = FaceSubgroups[11]; // Lower Body Tattoos
				FaceParts[54].Gender = Dictionary.Gender[0];

				FaceParts[55].Group = FaceGroups[3]; // Tattoos
				FaceParts[55].Subgroup = FaceSubgroups[11]; // Lower Body Tattoos
				FaceParts[55].Gender = Dictionary.Gender[0];

				FaceParts[56].Group = FaceGroups[12]; // Beards
				FaceParts[56].Gender = Dictionary.Gender[0];
				// FaceParts[56] restricts 193, 209, 213 and 217, and FaceParts[59] repeats 209 and
				// 213. Index 217 is the highest FaceParts index used, so FaceParts needs at least
				// 218 elements.
				FaceParts[56].RestrictedParts[0] = FaceParts[209]; // Mustache
				FaceParts[56].RestrictedParts[1] = FaceParts[217]; // Stubble
				FaceParts[56].RestrictedParts[2] = FaceParts[213]; // Goatee
				FaceParts[56].RestrictedParts[3] = FaceParts[193]; // Beard

				FaceParts[57].Group = FaceGroups[12]; // Beards
				// FaceParts[57] is the only part in FaceGroups[12] at Gender[1].
				FaceParts[57].Gender = Dictionary.Gender[1];

				FaceParts[58].Group = FaceGroups[12]; // Beards
				FaceParts[58].Gender = Dictionary.Gender[0];

				FaceParts[59].Group = FaceGroups[12]; // Beards
				FaceParts[59].Gender = Dictionary.Gender[0];
				FaceParts[59].RestrictedParts[0] = FaceParts[209]; // Mustache
				FaceParts[59].RestrictedParts[1] = FaceParts[213]; // Goatee

				FaceParts[60].Group = FaceGroups[12]; // Beards
				FaceParts[60].Gender = Dictionary.Gender[0];

				FaceParts[61].Group = FaceGroups[12]; // Beards
				FaceParts[61].Gender = Dictionary.Gender[0];

				FaceParts[62].Group = FaceGroups[12]; // Beards
				FaceParts[62].Gender = Dictionary.Gender[0];

				// FaceParts[63] to [96] are in FaceGroups[9]. Their restriction lists, where
				// present, name only the Face parts 20 to 24. Among the Gender[2] parts,
				// FaceParts[74] is the only one with no restriction list here.
				FaceParts[63].Group = FaceGroups[9]; // Tattoo
				FaceParts[63].Gender = Dictionary.Gender[0];

				FaceParts[64].Group = FaceGroups[9]; // Tattoo
				FaceParts[64].Gender = Dictionary.Gender[0];

				FaceParts[65].Group = FaceGroups[9]; // Tattoo
				FaceParts[65].Gender = Dictionary.Gender[1];

				FaceParts[66].Group = FaceGroups[9]; // Tattoo
				FaceParts[66].Gender = Dictionary.Gender[2];
				// FaceParts[66] restricts four of the five Face parts, 20, 21, 23 and 24, and
				// leaves out FaceParts[22]. FaceParts[20] does not list 66 back.
				FaceParts[66].RestrictedParts[0] = FaceParts[20]; // Face
				FaceParts[66].RestrictedParts[1] = FaceParts[21]; // Face
				FaceParts[66].RestrictedParts[2] = FaceParts[23]; // Face
				FaceParts[66].RestrictedParts[3] = FaceParts[24]; // Face

				FaceParts[67].Group = FaceGroups[9]; // Tattoo
				FaceParts[67].Gender = Dictionary.Gender[0];

				FaceParts[68].Group = FaceGroups[9]; // Tattoo
				FaceParts[68].Gender = Dictionary.Gender[2];
				FaceParts[68].RestrictedParts[0] = FaceParts[20]; // Face
				FaceParts[68].RestrictedParts[1] = FaceParts[21]; // Face
				FaceParts[68].RestrictedParts[2] = FaceParts[23]; // Face
				FaceParts[68].RestrictedParts[3] = FaceParts[24]; // Face

				FaceParts[69].Group = FaceGroups[9]; // Tattoo
				FaceParts[69].Gender = Dictionary.Gender[1];

				FaceParts[70].Group = FaceGroups[9]; // Tattoo
				FaceParts[70].Gender = Dictionary.Gender[0];

				FaceParts[71].Group = FaceGroups[9]; // Tattoo
				FaceParts[71].Gender = Dictionary.Gender[2];
				// FaceParts[71] restricts only two Face parts, 20 and 22.
				FaceParts[71].RestrictedParts[0] = FaceParts[20]; // Face
				FaceParts[71].RestrictedParts[1] = FaceParts[22]; // Face

				FaceParts[72].Group = FaceGroups[9]; // Tattoo
				FaceParts[72].Gender = Dictionary.Gender[2];
				FaceParts[72].RestrictedParts[0] = FaceParts[20]; // Face
				FaceParts[72].RestrictedParts[1] = FaceParts[21]; // Face
				FaceParts[72].RestrictedParts[2] = FaceParts[23]; // Face
				FaceParts[72].RestrictedParts[3] = FaceParts[24]; // Face

				FaceParts[73].Group = FaceGroups[9]; // Tattoo
				FaceParts[73].Gender = Dictionary.Gender[0];

				FaceParts[74].Group = FaceGroups[9]; // Tattoo
				FaceParts[74].Gender = Dictionary.Gender[2];

				FaceParts[75].Group = FaceGroups[9]; // Tattoo
				FaceParts[75].Gender = Dictionary.Gender[2];
				FaceParts[75].RestrictedParts[0] = FaceParts[20]; // Face
				FaceParts[75].RestrictedParts[1] = FaceParts[22]; // Face
				FaceParts[75].RestrictedParts[2] = FaceParts[23]; // Face
				FaceParts[75].RestrictedParts[3] = FaceParts[24]; // Face

				FaceParts[76].Group = FaceGroups[9]; // Tattoo
				FaceParts[76].Gender = Dictionary.Gender[2];
				FaceParts[76].RestrictedParts[0] = FaceParts[20]; // Face
				FaceParts[76].RestrictedParts[1] = FaceParts[21]; // Face
				FaceParts[76].RestrictedParts[2] = FaceParts[22]; // Face

				FaceParts[77].Group = FaceGroups[9]; // Tattoo
				FaceParts[77].Gender = Dictionary.Gender[1];
				// FaceParts[77] is at Gender[1] and restricts 20, 21 and 24.
				FaceParts[77].RestrictedParts[0] = FaceParts[20]; // Face
				FaceParts[77].RestrictedParts[1] = FaceParts[21]; // Face
				FaceParts[77].RestrictedParts[2] = FaceParts[24]; // Face

				FaceParts[78].Group = FaceGroups[9]; // Tattoo
				FaceParts[78].Gender = Dictionary.Gender[1];
				// FaceParts[78] restricts the other three Face parts, 22, 23 and 24, so between
				// them FaceParts[77] and [78] cover all five Face parts 20 to 24.
				FaceParts[78].RestrictedParts[0] = FaceParts[22]; // Face
				FaceParts[78].RestrictedParts[1] = FaceParts[23]; // Face
				FaceParts[78].RestrictedParts[2] = FaceParts[24]; // Face

				FaceParts[79].Group = FaceGroups[9]; // Tattoo
				FaceParts[79].Gender = Dictionary.Gender[1];

				FaceParts[80].Group = FaceGroups[9]; // Tattoo
				FaceParts[80].Gender = Dictionary.Gender[2];
				FaceParts[80].RestrictedParts[0] = FaceParts[20]; // Face
				FaceParts[80].RestrictedParts[1] = FaceParts[22]; // Face
				FaceParts[80].RestrictedParts[2] = FaceParts[23]; // Face
				FaceParts[80].RestrictedParts[3] = FaceParts[24]; // Face

				FaceParts[81].Group = FaceGroups[9]; // Tattoo
				FaceParts[81].Gender = Dictionary.Gender[2];
				FaceParts[81].RestrictedParts[0] = FaceParts[20]; // Face
				FaceParts[81].RestrictedParts[1] = FaceParts[21]; // Face
				FaceParts[81].RestrictedParts[2] = FaceParts[23]; // Face
				FaceParts[81].RestrictedParts[3] = FaceParts[24]; // Face

				FaceParts[82].Group = FaceGroups[9]; // Tattoo
				FaceParts[82].Gender = Dictionary.Gender[0];

				FaceParts[83].Group = FaceGroups[9]; // Tattoo
				FaceParts[83].Gender = Dictionary.Gender[0];

				FaceParts[84].Group = FaceGroups[9]; // Tattoo
				FaceParts[84].Gender = Dictionary.Gender[1];

				FaceParts[85].Group = FaceGroups[9]; // Tattoo
				FaceParts[85].Gender = Dictionary.Gender[2];
				FaceParts[85].RestrictedParts[0] = FaceParts[20]; // Face
				FaceParts[85].RestrictedParts[1] = FaceParts[21]; // Face
				FaceParts[85].RestrictedParts[2] = FaceParts[22]; // Face
				FaceParts[85].RestrictedParts[3] = FaceParts[23]; // Face

				FaceParts[86].Group = FaceGroups[9]; // Tattoo
				FaceParts[86].Gender = Dictionary.Gender[0];

				FaceParts[87].Group = FaceGroups[9]; // Tattoo
				FaceParts[87].Gender = Dictionary.Gender[2];
				FaceParts[87].RestrictedParts[0] = FaceParts[20]; // Face
				FaceParts[87].RestrictedParts[1] = FaceParts[22]; // Face
				FaceParts[87].RestrictedParts[2] = FaceParts[24]; // Face

				FaceParts[88].Group = FaceGroups[9]; // Tattoo
				FaceParts[88].Gender = Dictionary.Gender[0];
				// FaceParts[88] and FaceParts[91] are both linked from Items[101]. Between them
				// they restrict all five Face parts: 88 lists 20, 21 and 22, and 91 lists 22, 23
				// and 24.
				FaceParts[88].RestrictedParts[0] = FaceParts[20]; // Face
				FaceParts[88].RestrictedParts[1] = FaceParts[21]; // Face
				FaceParts[88].RestrictedParts[2] = FaceParts[22]; // Face

				FaceParts[89].Group = FaceGroups[9]; // Tattoo
				FaceParts[89].Gender = Dictionary.Gender[0];

				FaceParts[90].Group = FaceGroups[9]; // Tattoo
				FaceParts[90].Gender = Dictionary.Gender[2];
				FaceParts[90].RestrictedParts[0] = FaceParts[20]; // Face
				FaceParts[90].RestrictedParts[1] = FaceParts[21]; // Face
				FaceParts[90].RestrictedParts[2] = FaceParts[22]; // Face

				FaceParts[91].Group = FaceGroups[9]; // Tattoo
				FaceParts[91].Gender = Dictionary.Gender[0];
				FaceParts[91].RestrictedParts[0] = FaceParts[22]; // Face
				FaceParts[91].RestrictedParts[1] = FaceParts[23]; // Face
				FaceParts[91].RestrictedParts[2] = FaceParts[24]; // Face

				FaceParts[92].Group = FaceGroups[9]; // Tattoo
				FaceParts[92].Gender = Dictionary.Gender[0];
				FaceParts[92].RestrictedParts[0] = FaceParts[20]; // Face
				FaceParts[92].RestrictedParts[1] = FaceParts[21]; // Face
				FaceParts[92].RestrictedParts[2] = FaceParts[23]; // Face
				FaceParts[92].RestrictedParts[3] = FaceParts[24]; // Face

				FaceParts[93].Group = FaceGroups[9]; // Tattoo
				FaceParts[93].Gender = Dictionary.Gender[0];

				FaceParts[94].Group = FaceGroups[9]; // Tattoo
				FaceParts[94].Gender = Dictionary.Gender[0];

				FaceParts[95].Group = FaceGroups[9]; // Tattoo
				FaceParts[95].Gender = Dictionary.Gender[0];

				// FaceParts[96] has no trailing label, but its index places it in FaceGroups[9],
				// like the parts before it.
				FaceParts[96].Group = FaceGroups[9];
				FaceParts[96].Gender = Dictionary.Gender[0];

				// FaceParts[97] to [100] are in FaceGroups[8]. FaceParts[100] alone uses
				// Gender[2].
				FaceParts[97].Group = FaceGroups[8]; // Beauty Marks
				FaceParts[97].Gender = Dictionary.Gender[0];

				FaceParts[98].Group = FaceGroups[8]; // Beauty Marks
				FaceParts[98].Gender = Dictionary.Gender[0];

				FaceParts[99].Group = FaceGroups[8]; // Beauty Marks
				FaceParts[99].Gender = Dictionary.Gender[0];

				FaceParts[100].Group = FaceGroups[8]; // Beauty Marks
				FaceParts[100].Gender = Dictionary.Gender[2];

				FaceParts[101].Group = FaceGroups[7]; // Eyebrows
				// Eyebrow parts 101 to 107 use FaceSubgroups[22] and 108 to 112 use
				// FaceSubgroups[21], both labelled Senshi. Parts 113 to 118 use FaceSubgroups[23].
				FaceParts[101].Subgroup = FaceSubgroups[22]; // Senshi
				FaceParts[101].Gender = Dictionary.Gender[0];

				FaceParts[102].Group = FaceGroups[7]; // Eyebrows
				FaceParts[102].Subgroup = FaceSubgroups[22]; // Senshi
				FaceParts[102].Gender = Dictionary.Gender[0];

				FaceParts[103].Group = FaceGroups[7]; // Eyebrows
				FaceParts[103].Subgroup = FaceSubgroups[22]; // Senshi
				FaceParts[103].Gender = Dictionary.Gender[0];

				FaceParts[104].Group = FaceGroups[7]; // Eyebrows
				FaceParts[104].Subgroup = FaceSubgroups[22]; // Senshi
				FaceParts[104].Gender = Dictionary.Gender[0];
				// FaceParts[104], [105] and [107] restrict tattoo parts from the 27 to 55 range,
				// labelled Lost here. For example, 104 lists 39, 40, 43, 47 and 52.
				FaceParts[104].RestrictedParts[0] = FaceParts[47]; // Lost
				FaceParts[104].RestrictedParts[1] = FaceParts[43]; // Lost
				FaceParts[104].RestrictedParts[2] = FaceParts[40]; // Lost
				FaceParts[104].RestrictedParts[3] = FaceParts[39]; // Lost
				FaceParts[104].RestrictedParts[4] = FaceParts[52]; // Lost

				FaceParts[105].Group = FaceGroups[7]; // Eyebrows
				FaceParts[105].Subgroup = FaceSubgroups[22]; // Senshi
				FaceParts[105].Gender = Dictionary.Gender[0];
				FaceParts[105].RestrictedParts[0] = FaceParts[35]; // Lost
				FaceParts[105].RestrictedParts[1] = FaceParts[41]; // Lost
				FaceParts[105].RestrictedParts[2] = FaceParts[30]; // Lost
				FaceParts[105].RestrictedParts[3] = FaceParts[39]; // Lost
				FaceParts[105].RestrictedParts[4] = FaceParts[52]; // Lost
				FaceParts[105].RestrictedParts[5] = FaceParts[36]; // Lost

				FaceParts[106].Group = FaceGroups[7]; // Eyebrows
				FaceParts[106].Subgroup = FaceSubgroups[22]; // Senshi
				FaceParts[106].Gender = Dictionary.Gender[0];
				// FaceParts[106] restricts a single part, FaceParts[45].
				FaceParts[106].RestrictedParts[0] = FaceParts[45]; // Lost

				FaceParts[107].Group = FaceGroups[7]; // Eyebrows
				FaceParts[107].Subgroup = FaceSubgroups[22]; // Senshi
				FaceParts[107].Gender = Dictionary.Gender[0];
				FaceParts[107].RestrictedParts[0] = FaceParts[47]; // Lost
				FaceParts[107].RestrictedParts[1] = FaceParts[43]; // Lost
				FaceParts[107].RestrictedParts[2] = FaceParts[40]; // Lost
				FaceParts[107].RestrictedParts[3] = FaceParts[51]; // Lost
				FaceParts[107].RestrictedParts[4] = FaceParts[39]; // Lost
				FaceParts[107].RestrictedParts[5] = FaceParts[52]; // Lost
				// With seven entries, FaceParts[107] has the longest list among the eyebrows.
				// FaceParts[39] and [52] appear in the lists of 104, 105 and 107.
				FaceParts[107].RestrictedParts[6] = FaceParts[37]; // Lost

				FaceParts[108].Group = FaceGroups[7]; // Eyebrows
				FaceParts[108].Subgroup = FaceSubgroups[21]; // Senshi
				FaceParts[108].Gender = Dictionary.Gender[0];

				FaceParts[109].Group = FaceGroups[7]; // Eyebrows
				FaceParts[109].Subgroup = FaceSubgroups[21]; // Senshi
				FaceParts[109].Gender = Dictionary.Gender[0];

				FaceParts[110].Group = FaceGroups[7]; // Eyebrows
				FaceParts[110].Subgroup = FaceSubgroups[21]; // Senshi
				FaceParts[110].Gender = Dictionary.Gender[0];

				FaceParts[111].Group = FaceGroups[7]; // Eyebrows
				FaceParts[111].Subgroup = FaceSubgroups[21]; // Senshi
				FaceParts[111].Gender = Dictionary.Gender[0];

				FaceParts[112].Group = FaceGroups[7]; // Eyebrows
				FaceParts[112].Subgroup = FaceSubgroups[21]; // Senshi
				FaceParts[112].Gender = Dictionary.Gender[0];

				FaceParts[113].Group = FaceGroups[7]; // Eyebrows
				FaceParts[113].Subgroup = FaceSubgroups[23]; // Mythology
				FaceParts[113].Gender = Dictionary.Gender[0];

				FaceParts[114].Group = FaceGroups[7]; // Eyebrows
				FaceParts[114].Subgroup = FaceSubgroups[23]; // Mythology
				FaceParts[114].Gender = Dictionary.Gender[0];

				FaceParts[115].Group = FaceGroups[7]; // Eyebrows
				FaceParts[115].Subgroup = FaceSubgroups[23]; // Mythology
				FaceParts[115].Gender = Dictionary.Gender[0];

				FaceParts[116].Group = FaceGroups[7]; // Eyebrows
				FaceParts[116].Subgroup = FaceSubgroups[23]; // Mythology
				FaceParts[116].Gender = Dictionary.Gender[0];

				FaceParts[117].Group = FaceGroups[7]; // Eyebrows
				FaceParts[117].Subgroup = FaceSubgroups[23]; // Mythology
				FaceParts[117].Gender = Dictionary.Gender[0];

				FaceParts[118].Group = FaceGroups[7]; // Eyebrows
				FaceParts[118].Subgroup = FaceSubgroups[23]; // Mythology
				// FaceParts[118] is the only eyebrow part at Gender[2]; parts 101 to 117 use
				// Gender[0].
				FaceParts[118].Gender = Dictionary.Gender[2];

				FaceParts[119].Group = FaceGroups[1]; // Lips
				// Lip parts 119 to 139 are in FaceGroups[1]. Parts 119 to 126 use
				// FaceSubgroups[3], most later parts use FaceSubgroups[4], and FaceSubgroups[23]
				// is the highest subgroup index used.
				FaceParts[119].Subgroup = FaceSubgroups[3]; // Major
				FaceParts[119].Gender = Dictionary.Gender[2];

				FaceParts[120].Group = FaceGroups[1]; // Lips
				FaceParts[120].Subgroup = FaceSubgroups[3]; // Major
				FaceParts[120].Gender = Dictionary.Gender[2];

				FaceParts[121].Group = FaceGroups[1]; // Lips
				FaceParts[121].Subgroup = FaceSubgroups[3]; // Major
				FaceParts[121].Gender = Dictionary.Gender[0];

				FaceParts[122].Group = FaceGroups[1]; // Lips
				FaceParts[122].Subgroup = FaceSubgroups[3]; // Major
				FaceParts[122].Gender = Dictionary.Gender[0];

				FaceParts[123].Group = FaceGroups[1]; // Lips
				FaceParts[123].Subgroup = FaceSubgroups[3]; // Major
				FaceParts[123].Gender = Dictionary.Gender[0];

				FaceParts[124].Group = FaceGroups[1]; // Lips
				FaceParts[124].Subgroup = FaceSubgroups[3]; // Major
				FaceParts[124].Gender = Dictionary.Gender[0];

				FaceParts[125].Group = FaceGroups[1]; // Lips
				FaceParts[125].Subgroup = FaceSubgroups[3]; // Major
				FaceParts[125].Gender = Dictionary.Gender[2];

				FaceParts[126].Group = FaceGroups[1]; // Lips
				FaceParts[126].Subgroup = FaceSubgroups[3]; // Major
				FaceParts[126].Gender = Dictionary.Gender[2];

				FaceParts[127].Group = FaceGroups[1]; // Lips
				FaceParts[127].Subgroup = FaceSubgroups[4]; // Minor
				FaceParts[127].Gender = Dictionary.Gender[2];

				FaceParts[128].Group = FaceGroups[1]; // Lips
				FaceParts[128].Subgroup = FaceSubgroups[4]; // Minor
				FaceParts[128].Gender = Dictionary.Gender[2];

				FaceParts[129].Group = FaceGroups[1]; // Lips
				// FaceParts[129] is the only lip part on FaceSubgroups[5]; its neighbours use
				// FaceSubgroups[4].
				FaceParts[129].Subgroup = FaceSubgroups[5]; // Tattoo
				FaceParts[129].Gender = Dictionary.Gender[0];

				FaceParts[130].Group = FaceGroups[1]; // Lips
				FaceParts[130].Subgroup = FaceSubgroups[4]; // Minor
				FaceParts[130].Gender = Dictionary.Gender[0];

				FaceParts[131].Group = FaceGroups[1]; // Lips
				FaceParts[131].Subgroup = FaceSubgroups[4]; // Minor
				FaceParts[131].Gender = Dictionary.Gender[0];

				FaceParts[132].Group = FaceGroups[1]; // Lips
				FaceParts[132].Subgroup = FaceSubgroups[4]; // Minor
				FaceParts[132].Gender = Dictionary.Gender[0];

				FaceParts[133].Group = FaceGroups[1]; // Lips
				FaceParts[133].Subgroup = FaceSubgroups[4]; // Minor
				FaceParts[133].Gender = Dictionary.Gender[0];

				FaceParts[134].Group = FaceGroups[1]; // Lips
				FaceParts[134].Subgroup = FaceSubgroups[4]; // Minor
				// FaceParts[134] is the only lip part at Gender[1].
				FaceParts[134].Gender = Dictionary.Gender[1];

				FaceParts[135].Group = FaceGroups[1]; // Lips
				FaceParts[135].Subgroup = FaceSubgroups[4]; // Minor
				FaceParts[135].Gender = Dictionary.Gender[0];

				FaceParts[136].Group = FaceGroups[1]; // Lips
				FaceParts[136].Subgroup = FaceSubgroups[4]; // Minor
				FaceParts[136].Gender = Dictionary.Gender[0];

				FaceParts[137].Group = FaceGroups[1]; // Lips
				FaceParts[137].Subgroup = FaceSubgroups[4]; // Minor
				FaceParts[137].Gender = Dictionary.Gender[0];

				FaceParts[138].Group = FaceGroups[1]; // Lips
				FaceParts[138].Subgroup = FaceSubgroups[4]; // Minor
				FaceParts[138].Gender = Dictionary.Gender[0];

				// FaceParts[139] gets only a Group here; its Subgroup, Gender and RestrictedParts
				// are not assigned in this method.
				FaceParts[139].Group = FaceGroups[1]; // Lips
			}
			catch (Exception ex)
			{
				// Any exception from the block becomes one Error.AddError call with the message
				// and stack trace joined by " Source = ". The method then returns normally, so the
				// caller sees no exception, and the collections stay linked only up to the line
				// that failed.
				Error.AddError(ex.Message + " Source = " + ex.StackTrace, "");
			}
		} // End of: InitValues7

    } // End of: Gamedata Class
} // End of: LogicEngine Namespace
