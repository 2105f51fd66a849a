/*
 * Links the entries of the static GameData tables to each other by assigning references between
 * objects that already exist. Element spells get their element costs, ability types and targets,
 * rarity, essence cost, prerequisite spell and spell class, and the same kind of linking is done
 * for generated decks, token lists, combo spells, travel and chaos magic, spell classes, enemy
 * spells and environment entries. InitValues3 creates no objects, so every indexed slot it touches
 * must already be filled before it runs, including nested lists such as ElementCosts, Abilities,
 * SplashAbilities and DeckElements. All the work sits in one try block, so the first missing entry
 * or bad index stops every later assignment. The exception is then recorded through Error.AddError
 * instead of reaching the caller.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
using UnityEngine;
using Sirenix.OdinInspector;

namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// Runs one straight sequence of reference assignments with no branches, loops or return
        /// value; its only output is the changed state of the shared static tables. Each line
        /// writes a fixed index into another fixed index, so if a table grows or is reordered,
        /// every hard-coded index that points into it must be checked by hand. Calling the method
        /// again writes the same references again, so a repeat call leaves the links as they are as
        /// long as the tables still hold the same entries.
        /// </summary>
        public static void InitValues3()
        {
            // Every line below shares this single try, so the assignments depend on each other. An
            // out-of-range index in any table, or a null nested slot such as an Abilities list
            // that was never filled, throws at that line. Everything after it is then skipped,
            // while everything before it stays written. A new line that can fail therefore also
            // cuts off all the older links that follow it.
            try{
                // Entry 6 only gets cost slots 1 and 2 here; slot 0 keeps whatever it held before
                // this call. It belongs to class 0, whose start spell is entry 0 (set further
                // down). Its prerequisite is entry 4, and it takes Rarity[3], the highest rarity
                // index used anywhere in this method.
                ElementSpells[6].ElementCosts[1].Element =Elements[4];
                ElementSpells[6].ElementCosts[2].Element =Elements[5];
                // Every ability Type assigned to ElementSpells, ComboSpells and EnemySpells in
                // this method is AbilityBases[3]. Only the Object differs between them, so the
                // Object is what sets these abilities apart.
                ElementSpells[6].Abilities[0].Type =AbilityBases[3];
                // For each ElementSpells entry set here, Abilities[0].Object equals the Token
                // given to its SpellClass further down: class 0 gets ConditionTokens[0], class 1
                // gets ConditionTokens[1], and so on. The only exceptions are entries 22, 49 and
                // 55. Changing a class token without changing its spells breaks this match.
                ElementSpells[6].Abilities[0].Object =ConditionTokens[0];
                // Rarity indices in this method run from 0 to 3. Within each class they rise by
                // exactly one step along each prerequisite link, so a spell's rarity tells how
                // deep it sits in its class chain.
                ElementSpells[6].Rarity =Dictionary.Rarity[3];
                // Every ElementSpells entry set here pays its essence through EssenceCost[0] with
                // Essences[0]. No entry fills a second essence slot.
                ElementSpells[6].EssenceCost[0].Essence =Essences[0];
                // Prerequisites always point to a lower ElementSpells index. Where both ends are
                // set in this method, a spell and the spell it requires share a SpellClass, and
                // the required spell's Rarity index is exactly one lower. For example, entry 8 at
                // Rarity[1] requires entry 7 at Rarity[0], and entry 12 at Rarity[3] requires
                // entry 10 at Rarity[2]. Keep both rules when adding a spell, or its chain will no
                // longer step through rarities one at a time.
                ElementSpells[6].RequiredSpell =ElementSpells[4];
                // Each class covers a contiguous run of ElementSpells indices. Entry 6 is in class
                // 0, 7 to 13 in class 1, 14 to 19 in class 2, 20 to 26 in class 3, 27 to 33 in
                // class 4, 34 to 40 in class 5, 41 to 47 in class 6, 48 to 53 in class 7, and 54
                // to 59 in class 8.
                ElementSpells[6].SpellClass =SpellClasses[0];

                // Entry 7 opens class 1: it has a single element cost, Rarity[0] and no
                // RequiredSpell, and SpellClasses[1] lists it as its start spell. The same shape
                // (one cost, lowest rarity, no prerequisite) repeats for entries 14, 20, 27, 34
                // and 41 at the head of classes 2 to 6.
                ElementSpells[7].ElementCosts[0].Element =Elements[6];
                ElementSpells[7].Abilities[0].Type =AbilityBases[3];
                ElementSpells[7].Abilities[0].Object =ConditionTokens[1];
                ElementSpells[7].Rarity =Dictionary.Rarity[0];
                ElementSpells[7].EssenceCost[0].Essence =Essences[0];
                ElementSpells[7].SpellClass =SpellClasses[1];

                // Entry 8 is the second step of class 1. It keeps the head's Elements[6] cost,
                // adds Elements[0], moves to Rarity[1] and requires entry 7. Entries 9, 10 and 11
                // all require entry 8, so it is the point where the class branches.
                ElementSpells[8].ElementCosts[0].Element =Elements[6];
                ElementSpells[8].ElementCosts[1].Element =Elements[0];
                ElementSpells[8].Abilities[0].Type =AbilityBases[3];
                ElementSpells[8].Abilities[0].Object =ConditionTokens[1];
                ElementSpells[8].Rarity =Dictionary.Rarity[1];
                ElementSpells[8].EssenceCost[0].Essence =Essences[0];
                ElementSpells[8].RequiredSpell =ElementSpells[7];
                ElementSpells[8].SpellClass =SpellClasses[1];

                // Entry 9 is the class-1 branch at Rarity[2] that no Rarity[3] entry requires in
                // this method, so its chain ends here.
                ElementSpells[9].ElementCosts[0].Element =Elements[6];
                ElementSpells[9].ElementCosts[1].Element =Elements[3];
                ElementSpells[9].Abilities[0].Type =AbilityBases[3];
                ElementSpells[9].Abilities[0].Object =ConditionTokens[1];
                // Entry 9 is the only ElementSpells entry in this method with a SelfAbilities
                // slot. It puts ConditionTokens[0] there while its Abilities slot carries the
                // class-1 token ConditionTokens[1], so the self and target lists can hold
                // different objects.
                ElementSpells[9].SelfAbilities[0].Type =AbilityBases[3];
                ElementSpells[9].SelfAbilities[0].Object =ConditionTokens[0];
                ElementSpells[9].Rarity =Dictionary.Rarity[2];
                ElementSpells[9].EssenceCost[0].Essence =Essences[0];
                ElementSpells[9].RequiredSpell =ElementSpells[8];
                ElementSpells[9].SpellClass =SpellClasses[1];

                // Entry 10 fills cost slots 0 to 2, the most any ElementSpells entry uses here. It
                // also gets a splash slot.
                ElementSpells[10].ElementCosts[0].Element =Elements[6];
                ElementSpells[10].ElementCosts[1].Element =Elements[0];
                ElementSpells[10].ElementCosts[2].Element =Elements[1];
                ElementSpells[10].Abilities[0].Type =AbilityBases[3];
                ElementSpells[10].Abilities[0].Object =ConditionTokens[1];
                // Every SplashAbilities slot set in this method copies the Type and Object of the
                // Abilities slot with the same index, for element, combo and enemy spells alike. A
                // change to one of the pair leaves the other as it was.
                ElementSpells[10].SplashAbilities[0].Type =AbilityBases[3];
                ElementSpells[10].SplashAbilities[0].Object =ConditionTokens[1];
                ElementSpells[10].Rarity =Dictionary.Rarity[2];
                ElementSpells[10].EssenceCost[0].Essence =Essences[0];
                ElementSpells[10].RequiredSpell =ElementSpells[8];
                ElementSpells[10].SpellClass =SpellClasses[1];

                // Entry 11 differs from entry 10 only in its third cost (Elements[5] instead of
                // Elements[1]) and in having no splash slot. Both require entry 8 and both have
                // Rarity[2]. In every class from 1 to 8, two Rarity[2] branches get a Rarity[3]
                // follow-up: one with a splash slot and one without.
                ElementSpells[11].ElementCosts[0].Element =Elements[6];
                ElementSpells[11].ElementCosts[1].Element =Elements[0];
                ElementSpells[11].ElementCosts[2].Element =Elements[5];
                ElementSpells[11].Abilities[0].Type =AbilityBases[3];
                ElementSpells[11].Abilities[0].Object =ConditionTokens[1];
                ElementSpells[11].Rarity =Dictionary.Rarity[2];
                ElementSpells[11].EssenceCost[0].Essence =Essences[0];
                ElementSpells[11].RequiredSpell =ElementSpells[8];
                ElementSpells[11].SpellClass =SpellClasses[1];

                // Each Rarity[3] entry from 12 to 59 repeats the element costs and the splash
                // setting of the Rarity[2] entry it requires, and only raises the rarity. Entry 12
                // copies entry 10's three costs and splash slot. Editing a branch's costs alone
                // makes it differ from its follow-up.
                ElementSpells[12].ElementCosts[0].Element =Elements[6];
                ElementSpells[12].ElementCosts[1].Element =Elements[0];
                ElementSpells[12].ElementCosts[2].Element =Elements[1];
                ElementSpells[12].Abilities[0].Type =AbilityBases[3];
                ElementSpells[12].Abilities[0].Object =ConditionTokens[1];
                ElementSpells[12].SplashAbilities[0].Type =AbilityBases[3];
                ElementSpells[12].SplashAbilities[0].Object =ConditionTokens[1];
                ElementSpells[12].Rarity =Dictionary.Rarity[3];
                ElementSpells[12].EssenceCost[0].Essence =Essences[0];
                ElementSpells[12].RequiredSpell =ElementSpells[10];
                ElementSpells[12].SpellClass =SpellClasses[1];

                // Entry 13 copies entry 11's three costs, with no splash slot, at Rarity[3], and
                // requires entry 11.
                ElementSpells[13].ElementCosts[0].Element =Elements[6];
                ElementSpells[13].ElementCosts[1].Element =Elements[0];
                ElementSpells[13].ElementCosts[2].Element =Elements[5];
                ElementSpells[13].Abilities[0].Type =AbilityBases[3];
                ElementSpells[13].Abilities[0].Object =ConditionTokens[1];
                ElementSpells[13].Rarity =Dictionary.Rarity[3];
                ElementSpells[13].EssenceCost[0].Essence =Essences[0];
                ElementSpells[13].RequiredSpell =ElementSpells[11];
                ElementSpells[13].SpellClass =SpellClasses[1];

                // Entry 14 heads class 2 with the single cost Elements[0]. SpellClasses[2] names
                // it as the start spell, and every class-2 spell lists Elements[0] as its first
                // cost.
                ElementSpells[14].ElementCosts[0].Element =Elements[0];
                ElementSpells[14].Abilities[0].Type =AbilityBases[3];
                ElementSpells[14].Abilities[0].Object =ConditionTokens[2];
                ElementSpells[14].Rarity =Dictionary.Rarity[0];
                ElementSpells[14].EssenceCost[0].Essence =Essences[0];
                ElementSpells[14].SpellClass =SpellClasses[2];

                // Entry 15 is the class-2 branch point. Only two Rarity[2] spells (16 and 17)
                // require it, against three in class 1.
                ElementSpells[15].ElementCosts[0].Element =Elements[0];
                ElementSpells[15].ElementCosts[1].Element =Elements[3];
                ElementSpells[15].Abilities[0].Type =AbilityBases[3];
                ElementSpells[15].Abilities[0].Object =ConditionTokens[2];
                ElementSpells[15].Rarity =Dictionary.Rarity[1];
                ElementSpells[15].EssenceCost[0].Essence =Essences[0];
                ElementSpells[15].RequiredSpell =ElementSpells[14];
                ElementSpells[15].SpellClass =SpellClasses[2];

                // Entry 16 is the class-2 splash branch: it adds Elements[1] to the costs of entry
                // 15 and copies its ability into a splash slot.
                ElementSpells[16].ElementCosts[0].Element =Elements[0];
                ElementSpells[16].ElementCosts[1].Element =Elements[1];
                ElementSpells[16].ElementCosts[2].Element =Elements[3];
                ElementSpells[16].Abilities[0].Type =AbilityBases[3];
                ElementSpells[16].Abilities[0].Object =ConditionTokens[2];
                ElementSpells[16].SplashAbilities[0].Type =AbilityBases[3];
                ElementSpells[16].SplashAbilities[0].Object =ConditionTokens[2];
                ElementSpells[16].Rarity =Dictionary.Rarity[2];
                ElementSpells[16].EssenceCost[0].Essence =Essences[0];
                ElementSpells[16].RequiredSpell =ElementSpells[15];
                ElementSpells[16].SpellClass =SpellClasses[2];

                // Entry 17 is the non-splash class-2 branch: its third cost is Elements[5] where
                // entry 16 has Elements[1] in that position.
                ElementSpells[17].ElementCosts[0].Element =Elements[0];
                ElementSpells[17].ElementCosts[1].Element =Elements[5];
                ElementSpells[17].ElementCosts[2].Element =Elements[3];
                ElementSpells[17].Abilities[0].Type =AbilityBases[3];
                ElementSpells[17].Abilities[0].Object =ConditionTokens[2];
                ElementSpells[17].Rarity =Dictionary.Rarity[2];
                ElementSpells[17].EssenceCost[0].Essence =Essences[0];
                ElementSpells[17].RequiredSpell =ElementSpells[15];
                ElementSpells[17].SpellClass =SpellClasses[2];

                // Entry 18 is entry 16 at Rarity[3]: same three costs, same splash slot, with
                // entry 16 as prerequisite.
                ElementSpells[18].ElementCosts[0].Element =Elements[0];
                ElementSpells[18].ElementCosts[1].Element =Elements[1];
                ElementSpells[18].ElementCosts[2].Element =Elements[3];
                ElementSpells[18].Abilities[0].Type =AbilityBases[3];
                ElementSpells[18].Abilities[0].Object =ConditionTokens[2];
                ElementSpells[18].SplashAbilities[0].Type =AbilityBases[3];
                ElementSpells[18].SplashAbilities[0].Object =ConditionTokens[2];
                ElementSpells[18].Rarity =Dictionary.Rarity[3];
                ElementSpells[18].EssenceCost[0].Essence =Essences[0];
                ElementSpells[18].RequiredSpell =ElementSpells[16];
                ElementSpells[18].SpellClass =SpellClasses[2];

                // Entry 19 is entry 17 at Rarity[3], with entry 17 as prerequisite.
                ElementSpells[19].ElementCosts[0].Element =Elements[0];
                ElementSpells[19].ElementCosts[1].Element =Elements[5];
                ElementSpells[19].ElementCosts[2].Element =Elements[3];
                ElementSpells[19].Abilities[0].Type =AbilityBases[3];
                ElementSpells[19].Abilities[0].Object =ConditionTokens[2];
                ElementSpells[19].Rarity =Dictionary.Rarity[3];
                ElementSpells[19].EssenceCost[0].Essence =Essences[0];
                ElementSpells[19].RequiredSpell =ElementSpells[17];
                ElementSpells[19].SpellClass =SpellClasses[2];

                // Entry 20 heads class 3. Its ability Object is ConditionTokens[19], the token
                // SpellClasses[3] gets below, and every class-3 spell lists Elements[4] first.
                ElementSpells[20].ElementCosts[0].Element =Elements[4];
                ElementSpells[20].Abilities[0].Type =AbilityBases[3];
                ElementSpells[20].Abilities[0].Object =ConditionTokens[19];
                ElementSpells[20].Rarity =Dictionary.Rarity[0];
                ElementSpells[20].EssenceCost[0].Essence =Essences[0];
                ElementSpells[20].SpellClass =SpellClasses[3];

                // Entry 21 adds Elements[6] to the head's cost and is the branch point for entries
                // 22, 23 and 24.
                ElementSpells[21].ElementCosts[0].Element =Elements[4];
                ElementSpells[21].ElementCosts[1].Element =Elements[6];
                ElementSpells[21].Abilities[0].Type =AbilityBases[3];
                ElementSpells[21].Abilities[0].Object =ConditionTokens[19];
                ElementSpells[21].Rarity =Dictionary.Rarity[1];
                ElementSpells[21].EssenceCost[0].Essence =Essences[0];
                ElementSpells[21].RequiredSpell =ElementSpells[20];
                ElementSpells[21].SpellClass =SpellClasses[3];

                // Entry 22 is one of the three ElementSpells whose Abilities[0].Object differs
                // from its class token: it uses ConditionTokens[21], which is also the only token
                // placed in GroupTokens[0] below. No Rarity[3] entry requires entry 22 in this
                // method.
                ElementSpells[22].ElementCosts[0].Element =Elements[4];
                ElementSpells[22].ElementCosts[1].Element =Elements[0];
                ElementSpells[22].ElementCosts[2].Element =Elements[6];
                ElementSpells[22].Abilities[0].Type =AbilityBases[3];
                ElementSpells[22].Abilities[0].Object =ConditionTokens[21];
                ElementSpells[22].Rarity =Dictionary.Rarity[2];
                ElementSpells[22].EssenceCost[0].Essence =Essences[0];
                ElementSpells[22].RequiredSpell =ElementSpells[21];
                ElementSpells[22].SpellClass =SpellClasses[3];

                // Entry 23 is the class-3 splash branch, with Elements[1] as its middle cost and
                // its ability copied into SplashAbilities[0].
                ElementSpells[23].ElementCosts[0].Element =Elements[4];
                ElementSpells[23].ElementCosts[1].Element =Elements[1];
                ElementSpells[23].ElementCosts[2].Element =Elements[6];
                ElementSpells[23].Abilities[0].Type =AbilityBases[3];
                ElementSpells[23].Abilities[0].Object =ConditionTokens[19];
                ElementSpells[23].SplashAbilities[0].Type =AbilityBases[3];
                ElementSpells[23].SplashAbilities[0].Object =ConditionTokens[19];
                ElementSpells[23].Rarity =Dictionary.Rarity[2];
                ElementSpells[23].EssenceCost[0].Essence =Essences[0];
                ElementSpells[23].RequiredSpell =ElementSpells[21];
                ElementSpells[23].SpellClass =SpellClasses[3];

                // Entry 24 is the non-splash class-3 branch, with Elements[5] as its middle cost.
                ElementSpells[24].ElementCosts[0].Element =Elements[4];
                ElementSpells[24].ElementCosts[1].Element =Elements[5];
                ElementSpells[24].ElementCosts[2].Element =Elements[6];
                ElementSpells[24].Abilities[0].Type =AbilityBases[3];
                ElementSpells[24].Abilities[0].Object =ConditionTokens[19];
                ElementSpells[24].Rarity =Dictionary.Rarity[2];
                ElementSpells[24].EssenceCost[0].Essence =Essences[0];
                ElementSpells[24].RequiredSpell =ElementSpells[21];
                ElementSpells[24].SpellClass =SpellClasses[3];

                // Entry 25 repeats entry 23's costs and splash slot at Rarity[3].
                ElementSpells[25].ElementCosts[0].Element =Elements[4];
                ElementSpells[25].ElementCosts[1].Element =Elements[1];
                ElementSpells[25].ElementCosts[2].Element =Elements[6];
                ElementSpells[25].Abilities[0].Type =AbilityBases[3];
                ElementSpells[25].Abilities[0].Object =ConditionTokens[19];
                ElementSpells[25].SplashAbilities[0].Type =AbilityBases[3];
                ElementSpells[25].SplashAbilities[0].Object =ConditionTokens[19];
                ElementSpells[25].Rarity =Dictionary.Rarity[3];
                ElementSpells[25].EssenceCost[0].Essence =Essences[0];
                ElementSpells[25].RequiredSpell =ElementSpells[23];
                ElementSpells[25].SpellClass =SpellClasses[3];

                // Entry 26 repeats entry 24's costs at Rarity[3].
                ElementSpells[26].ElementCosts[0].Element =Elements[4];
                ElementSpells[26].ElementCosts[1].Element =Elements[5];
                ElementSpells[26].ElementCosts[2].Element =Elements[6];
                ElementSpells[26].Abilities[0].Type =AbilityBases[3];
                ElementSpells[26].Abilities[0].Object =ConditionTokens[19];
                ElementSpells[26].Rarity =Dictionary.Rarity[3];
                ElementSpells[26].EssenceCost[0].Essence =Essences[0];
                ElementSpells[26].RequiredSpell =ElementSpells[24];
                ElementSpells[26].SpellClass =SpellClasses[3];

                // Entry 27 heads class 4 and is the only class head that already has a splash slot
                // at Rarity[0]. Every class-4 spell except 29, 31 and 33 carries one, and every
                // class-4 spell lists Elements[1] first.
                ElementSpells[27].ElementCosts[0].Element =Elements[1];
                ElementSpells[27].Abilities[0].Type =AbilityBases[3];
                ElementSpells[27].Abilities[0].Object =ConditionTokens[8];
                ElementSpells[27].SplashAbilities[0].Type =AbilityBases[3];
                ElementSpells[27].SplashAbilities[0].Object =ConditionTokens[8];
                ElementSpells[27].Rarity =Dictionary.Rarity[0];
                ElementSpells[27].EssenceCost[0].Essence =Essences[0];
                ElementSpells[27].SpellClass =SpellClasses[4];

                // Entry 28 keeps the head's splash slot, adds Elements[0], and is the branch point
                // for entries 29, 30 and 31.
                ElementSpells[28].ElementCosts[0].Element =Elements[1];
                ElementSpells[28].ElementCosts[1].Element =Elements[0];
                ElementSpells[28].Abilities[0].Type =AbilityBases[3];
                ElementSpells[28].Abilities[0].Object =ConditionTokens[8];
                ElementSpells[28].SplashAbilities[0].Type =AbilityBases[3];
                ElementSpells[28].SplashAbilities[0].Object =ConditionTokens[8];
                ElementSpells[28].Rarity =Dictionary.Rarity[1];
                ElementSpells[28].EssenceCost[0].Essence =Essences[0];
                ElementSpells[28].RequiredSpell =ElementSpells[27];
                ElementSpells[28].SpellClass =SpellClasses[4];

                // Entry 29 drops the splash slot and uses Elements[4] and Elements[3] after
                // Elements[1]. No Rarity[3] entry requires it in this method.
                ElementSpells[29].ElementCosts[0].Element =Elements[1];
                ElementSpells[29].ElementCosts[1].Element =Elements[4];
                ElementSpells[29].ElementCosts[2].Element =Elements[3];
                ElementSpells[29].Abilities[0].Type =AbilityBases[3];
                ElementSpells[29].Abilities[0].Object =ConditionTokens[8];
                ElementSpells[29].Rarity =Dictionary.Rarity[2];
                ElementSpells[29].EssenceCost[0].Essence =Essences[0];
                ElementSpells[29].RequiredSpell =ElementSpells[28];
                ElementSpells[29].SpellClass =SpellClasses[4];

                // Entry 30 has the same two costs and splash slot as its prerequisite 28 and only
                // raises the rarity to 2. It is the splash branch that entry 32 follows.
                ElementSpells[30].ElementCosts[0].Element =Elements[1];
                ElementSpells[30].ElementCosts[1].Element =Elements[0];
                ElementSpells[30].Abilities[0].Type =AbilityBases[3];
                ElementSpells[30].Abilities[0].Object =ConditionTokens[8];
                ElementSpells[30].SplashAbilities[0].Type =AbilityBases[3];
                ElementSpells[30].SplashAbilities[0].Object =ConditionTokens[8];
                ElementSpells[30].Rarity =Dictionary.Rarity[2];
                ElementSpells[30].EssenceCost[0].Essence =Essences[0];
                ElementSpells[30].RequiredSpell =ElementSpells[28];
                ElementSpells[30].SpellClass =SpellClasses[4];

                // Entry 31 is the non-splash class-4 branch with Elements[5] and Elements[0] after
                // Elements[1].
                ElementSpells[31].ElementCosts[0].Element =Elements[1];
                ElementSpells[31].ElementCosts[1].Element =Elements[5];
                ElementSpells[31].ElementCosts[2].Element =Elements[0];
                ElementSpells[31].Abilities[0].Type =AbilityBases[3];
                ElementSpells[31].Abilities[0].Object =ConditionTokens[8];
                ElementSpells[31].Rarity =Dictionary.Rarity[2];
                ElementSpells[31].EssenceCost[0].Essence =Essences[0];
                ElementSpells[31].RequiredSpell =ElementSpells[28];
                ElementSpells[31].SpellClass =SpellClasses[4];

                // Entry 32 repeats entry 30 at Rarity[3]: two costs and a splash slot.
                ElementSpells[32].ElementCosts[0].Element =Elements[1];
                ElementSpells[32].ElementCosts[1].Element =Elements[0];
                ElementSpells[32].Abilities[0].Type =AbilityBases[3];
                ElementSpells[32].Abilities[0].Object =ConditionTokens[8];
                ElementSpells[32].SplashAbilities[0].Type =AbilityBases[3];
                ElementSpells[32].SplashAbilities[0].Object =ConditionTokens[8];
                ElementSpells[32].Rarity =Dictionary.Rarity[3];
                ElementSpells[32].EssenceCost[0].Essence =Essences[0];
                ElementSpells[32].RequiredSpell =ElementSpells[30];
                ElementSpells[32].SpellClass =SpellClasses[4];

                // Entry 33 repeats entry 31's three costs at Rarity[3].
                ElementSpells[33].ElementCosts[0].Element =Elements[1];
                ElementSpells[33].ElementCosts[1].Element =Elements[5];
                ElementSpells[33].ElementCosts[2].Element =Elements[0];
                ElementSpells[33].Abilities[0].Type =AbilityBases[3];
                ElementSpells[33].Abilities[0].Object =ConditionTokens[8];
                ElementSpells[33].Rarity =Dictionary.Rarity[3];
                ElementSpells[33].EssenceCost[0].Essence =Essences[0];
                ElementSpells[33].RequiredSpell =ElementSpells[31];
                ElementSpells[33].SpellClass =SpellClasses[4];

                // Entry 34 heads class 5 with the single cost Elements[5]. It is used by two
                // combos below (ComboSpells[2] and ComboSpells[3]), the only ElementSpells entry
                // that appears in more than one combo.
                ElementSpells[34].ElementCosts[0].Element =Elements[5];
                ElementSpells[34].Abilities[0].Type =AbilityBases[3];
                ElementSpells[34].Abilities[0].Object =ConditionTokens[7];
                ElementSpells[34].Rarity =Dictionary.Rarity[0];
                ElementSpells[34].EssenceCost[0].Essence =Essences[0];
                ElementSpells[34].SpellClass =SpellClasses[5];

                // Entry 35 adds Elements[4] and is the branch point for entries 36, 37 and 38.
                ElementSpells[35].ElementCosts[0].Element =Elements[5];
                ElementSpells[35].ElementCosts[1].Element =Elements[4];
                ElementSpells[35].Abilities[0].Type =AbilityBases[3];
                ElementSpells[35].Abilities[0].Object =ConditionTokens[7];
                ElementSpells[35].Rarity =Dictionary.Rarity[1];
                ElementSpells[35].EssenceCost[0].Essence =Essences[0];
                ElementSpells[35].RequiredSpell =ElementSpells[34];
                ElementSpells[35].SpellClass =SpellClasses[5];

                // Entry 36 is the class-5 Rarity[2] branch that no Rarity[3] entry requires in
                // this method.
                ElementSpells[36].ElementCosts[0].Element =Elements[5];
                ElementSpells[36].ElementCosts[1].Element =Elements[0];
                ElementSpells[36].ElementCosts[2].Element =Elements[6];
                ElementSpells[36].Abilities[0].Type =AbilityBases[3];
                ElementSpells[36].Abilities[0].Object =ConditionTokens[7];
                ElementSpells[36].Rarity =Dictionary.Rarity[2];
                ElementSpells[36].EssenceCost[0].Essence =Essences[0];
                ElementSpells[36].RequiredSpell =ElementSpells[35];
                ElementSpells[36].SpellClass =SpellClasses[5];

                // Entry 37 is the class-5 splash branch, with Elements[1] and Elements[4] after
                // Elements[5].
                ElementSpells[37].ElementCosts[0].Element =Elements[5];
                ElementSpells[37].ElementCosts[1].Element =Elements[1];
                ElementSpells[37].ElementCosts[2].Element =Elements[4];
                ElementSpells[37].Abilities[0].Type =AbilityBases[3];
                ElementSpells[37].Abilities[0].Object =ConditionTokens[7];
                ElementSpells[37].SplashAbilities[0].Type =AbilityBases[3];
                ElementSpells[37].SplashAbilities[0].Object =ConditionTokens[7];
                ElementSpells[37].Rarity =Dictionary.Rarity[2];
                ElementSpells[37].EssenceCost[0].Essence =Essences[0];
                // Entries 37 and 38 are the only ElementSpells here that set a DeckElements slot,
                // with Cards[2] and Cards[0]. Both cards also appear in every SpellClasses deck
                // list set below. Their Rarity[3] follow-ups, 39 and 40, set no deck slot, so the
                // rule that follow-ups copy their prerequisite covers costs and splash but not
                // cards.
                ElementSpells[37].DeckElements[0].Card =Cards[2];
                ElementSpells[37].RequiredSpell =ElementSpells[35];
                ElementSpells[37].SpellClass =SpellClasses[5];

                // Entry 38 has the same two costs as its prerequisite 35 and differs from it in
                // rarity and in its DeckElements card.
                ElementSpells[38].ElementCosts[0].Element =Elements[5];
                ElementSpells[38].ElementCosts[1].Element =Elements[4];
                ElementSpells[38].Abilities[0].Type =AbilityBases[3];
                ElementSpells[38].Abilities[0].Object =ConditionTokens[7];
                ElementSpells[38].Rarity =Dictionary.Rarity[2];
                ElementSpells[38].EssenceCost[0].Essence =Essences[0];
                ElementSpells[38].DeckElements[0].Card =Cards[0];
                ElementSpells[38].RequiredSpell =ElementSpells[35];
                ElementSpells[38].SpellClass =SpellClasses[5];

                // Entry 39 repeats entry 37's costs and splash slot at Rarity[3], without the deck
                // card.
                ElementSpells[39].ElementCosts[0].Element =Elements[5];
                ElementSpells[39].ElementCosts[1].Element =Elements[1];
                ElementSpells[39].ElementCosts[2].Element =Elements[4];
                ElementSpells[39].Abilities[0].Type =AbilityBases[3];
                ElementSpells[39].Abilities[0].Object =ConditionTokens[7];
                ElementSpells[39].SplashAbilities[0].Type =AbilityBases[3];
                ElementSpells[39].SplashAbilities[0].Object =ConditionTokens[7];
                ElementSpells[39].Rarity =Dictionary.Rarity[3];
                ElementSpells[39].EssenceCost[0].Essence =Essences[0];
                ElementSpells[39].RequiredSpell =ElementSpells[37];
                ElementSpells[39].SpellClass =SpellClasses[5];

                // Entry 40 repeats entry 38's two costs at Rarity[3], without the deck card.
                ElementSpells[40].ElementCosts[0].Element =Elements[5];
                ElementSpells[40].ElementCosts[1].Element =Elements[4];
                ElementSpells[40].Abilities[0].Type =AbilityBases[3];
                ElementSpells[40].Abilities[0].Object =ConditionTokens[7];
                ElementSpells[40].Rarity =Dictionary.Rarity[3];
                ElementSpells[40].EssenceCost[0].Essence =Essences[0];
                ElementSpells[40].RequiredSpell =ElementSpells[38];
                ElementSpells[40].SpellClass =SpellClasses[5];

                // Entry 41 heads class 6 with the single cost Elements[2]. Every entry from 41 to
                // 59 lists Elements[2] first, across classes 6, 7 and 8.
                ElementSpells[41].ElementCosts[0].Element =Elements[2];
                ElementSpells[41].Abilities[0].Type =AbilityBases[3];
                ElementSpells[41].Abilities[0].Object =ConditionTokens[3];
                ElementSpells[41].Rarity =Dictionary.Rarity[0];
                ElementSpells[41].EssenceCost[0].Essence =Essences[0];
                ElementSpells[41].SpellClass =SpellClasses[6];

                // Entry 42 is the only second-step spell in classes 1 to 6 that keeps a single
                // element cost; every other Rarity[1] entry in those classes adds a second one.
                ElementSpells[42].ElementCosts[0].Element =Elements[2];
                ElementSpells[42].Abilities[0].Type =AbilityBases[3];
                ElementSpells[42].Abilities[0].Object =ConditionTokens[3];
                ElementSpells[42].Rarity =Dictionary.Rarity[1];
                ElementSpells[42].EssenceCost[0].Essence =Essences[0];
                ElementSpells[42].RequiredSpell =ElementSpells[41];
                ElementSpells[42].SpellClass =SpellClasses[6];

                // Entry 43 is the three-cost class-6 splash spell that no Rarity[3] entry requires
                // in this method.
                ElementSpells[43].ElementCosts[0].Element =Elements[2];
                ElementSpells[43].ElementCosts[1].Element =Elements[3];
                ElementSpells[43].ElementCosts[2].Element =Elements[6];
                ElementSpells[43].Abilities[0].Type =AbilityBases[3];
                ElementSpells[43].Abilities[0].Object =ConditionTokens[3];
                ElementSpells[43].SplashAbilities[0].Type =AbilityBases[3];
                ElementSpells[43].SplashAbilities[0].Object =ConditionTokens[3];
                ElementSpells[43].Rarity =Dictionary.Rarity[2];
                ElementSpells[43].EssenceCost[0].Essence =Essences[0];
                ElementSpells[43].RequiredSpell =ElementSpells[42];
                ElementSpells[43].SpellClass =SpellClasses[6];

                // Entry 44 is the class-6 splash branch, with a two-slot cost of Elements[2] and
                // Elements[1].
                ElementSpells[44].ElementCosts[0].Element =Elements[2];
                ElementSpells[44].ElementCosts[1].Element =Elements[1];
                ElementSpells[44].Abilities[0].Type =AbilityBases[3];
                ElementSpells[44].Abilities[0].Object =ConditionTokens[3];
                ElementSpells[44].SplashAbilities[0].Type =AbilityBases[3];
                ElementSpells[44].SplashAbilities[0].Object =ConditionTokens[3];
                ElementSpells[44].Rarity =Dictionary.Rarity[2];
                ElementSpells[44].EssenceCost[0].Essence =Essences[0];
                ElementSpells[44].RequiredSpell =ElementSpells[42];
                ElementSpells[44].SpellClass =SpellClasses[6];

                // Entry 45 is the non-splash class-6 branch, with Elements[5] as its second cost.
                ElementSpells[45].ElementCosts[0].Element =Elements[2];
                ElementSpells[45].ElementCosts[1].Element =Elements[5];
                ElementSpells[45].Abilities[0].Type =AbilityBases[3];
                ElementSpells[45].Abilities[0].Object =ConditionTokens[3];
                ElementSpells[45].Rarity =Dictionary.Rarity[2];
                ElementSpells[45].EssenceCost[0].Essence =Essences[0];
                ElementSpells[45].RequiredSpell =ElementSpells[42];
                ElementSpells[45].SpellClass =SpellClasses[6];

                // Entry 46 repeats entry 44 at Rarity[3].
                ElementSpells[46].ElementCosts[0].Element =Elements[2];
                ElementSpells[46].ElementCosts[1].Element =Elements[1];
                ElementSpells[46].Abilities[0].Type =AbilityBases[3];
                ElementSpells[46].Abilities[0].Object =ConditionTokens[3];
                ElementSpells[46].SplashAbilities[0].Type =AbilityBases[3];
                ElementSpells[46].SplashAbilities[0].Object =ConditionTokens[3];
                ElementSpells[46].Rarity =Dictionary.Rarity[3];
                ElementSpells[46].EssenceCost[0].Essence =Essences[0];
                ElementSpells[46].RequiredSpell =ElementSpells[44];
                ElementSpells[46].SpellClass =SpellClasses[6];

                // Entry 47 repeats entry 45 at Rarity[3].
                ElementSpells[47].ElementCosts[0].Element =Elements[2];
                ElementSpells[47].ElementCosts[1].Element =Elements[5];
                ElementSpells[47].Abilities[0].Type =AbilityBases[3];
                ElementSpells[47].Abilities[0].Object =ConditionTokens[3];
                ElementSpells[47].Rarity =Dictionary.Rarity[3];
                ElementSpells[47].EssenceCost[0].Essence =Essences[0];
                ElementSpells[47].RequiredSpell =ElementSpells[45];
                ElementSpells[47].SpellClass =SpellClasses[6];

                // Classes 7 and 8 start at Rarity[1] with two element costs and no prerequisite,
                // in entries 48 and 54, unlike the Rarity[0] single-cost heads of classes 1 to 6.
                // Their Rarity[2] branches therefore sit only one step below the head.
                ElementSpells[48].ElementCosts[0].Element =Elements[2];
                ElementSpells[48].ElementCosts[1].Element =Elements[3];
                ElementSpells[48].Abilities[0].Type =AbilityBases[3];
                ElementSpells[48].Abilities[0].Object =ConditionTokens[4];
                ElementSpells[48].Rarity =Dictionary.Rarity[1];
                ElementSpells[48].EssenceCost[0].Essence =Essences[0];
                ElementSpells[48].SpellClass =SpellClasses[7];

                // Entry 49 is the second exception to the class-token match: it uses
                // ConditionTokens[22], the same token found in RandomTokens[0], ComboSpells[2],
                // ChaosMagic[9] and EnviromentalEffects[10]. No Rarity[3] entry requires it here.
                ElementSpells[49].ElementCosts[0].Element =Elements[2];
                ElementSpells[49].ElementCosts[1].Element =Elements[0];
                ElementSpells[49].ElementCosts[2].Element =Elements[6];
                ElementSpells[49].Abilities[0].Type =AbilityBases[3];
                ElementSpells[49].Abilities[0].Object =ConditionTokens[22];
                ElementSpells[49].Rarity =Dictionary.Rarity[2];
                ElementSpells[49].EssenceCost[0].Essence =Essences[0];
                ElementSpells[49].RequiredSpell =ElementSpells[48];
                ElementSpells[49].SpellClass =SpellClasses[7];

                // Entry 50 is the class-7 splash branch, with Elements[1] as its third cost.
                ElementSpells[50].ElementCosts[0].Element =Elements[2];
                ElementSpells[50].ElementCosts[1].Element =Elements[3];
                ElementSpells[50].ElementCosts[2].Element =Elements[1];
                ElementSpells[50].Abilities[0].Type =AbilityBases[3];
                ElementSpells[50].Abilities[0].Object =ConditionTokens[4];
                ElementSpells[50].SplashAbilities[0].Type =AbilityBases[3];
                ElementSpells[50].SplashAbilities[0].Object =ConditionTokens[4];
                ElementSpells[50].Rarity =Dictionary.Rarity[2];
                ElementSpells[50].EssenceCost[0].Essence =Essences[0];
                ElementSpells[50].RequiredSpell =ElementSpells[48];
                ElementSpells[50].SpellClass =SpellClasses[7];

                // Entry 51 is the non-splash class-7 branch, with Elements[5] as its third cost.
                ElementSpells[51].ElementCosts[0].Element =Elements[2];
                ElementSpells[51].ElementCosts[1].Element =Elements[3];
                ElementSpells[51].ElementCosts[2].Element =Elements[5];
                ElementSpells[51].Abilities[0].Type =AbilityBases[3];
                ElementSpells[51].Abilities[0].Object =ConditionTokens[4];
                ElementSpells[51].Rarity =Dictionary.Rarity[2];
                ElementSpells[51].EssenceCost[0].Essence =Essences[0];
                ElementSpells[51].RequiredSpell =ElementSpells[48];
                ElementSpells[51].SpellClass =SpellClasses[7];

                // Entry 52 repeats entry 50 at Rarity[3].
                ElementSpells[52].ElementCosts[0].Element =Elements[2];
                ElementSpells[52].ElementCosts[1].Element =Elements[3];
                ElementSpells[52].ElementCosts[2].Element =Elements[1];
                ElementSpells[52].Abilities[0].Type =AbilityBases[3];
                ElementSpells[52].Abilities[0].Object =ConditionTokens[4];
                ElementSpells[52].SplashAbilities[0].Type =AbilityBases[3];
                ElementSpells[52].SplashAbilities[0].Object =ConditionTokens[4];
                ElementSpells[52].Rarity =Dictionary.Rarity[3];
                ElementSpells[52].EssenceCost[0].Essence =Essences[0];
                ElementSpells[52].RequiredSpell =ElementSpells[50];
                ElementSpells[52].SpellClass =SpellClasses[7];

                // Entry 53 repeats entry 51 at Rarity[3].
                ElementSpells[53].ElementCosts[0].Element =Elements[2];
                ElementSpells[53].ElementCosts[1].Element =Elements[3];
                ElementSpells[53].ElementCosts[2].Element =Elements[5];
                ElementSpells[53].Abilities[0].Type =AbilityBases[3];
                ElementSpells[53].Abilities[0].Object =ConditionTokens[4];
                ElementSpells[53].Rarity =Dictionary.Rarity[3];
                ElementSpells[53].EssenceCost[0].Essence =Essences[0];
                ElementSpells[53].RequiredSpell =ElementSpells[51];
                ElementSpells[53].SpellClass =SpellClasses[7];

                // Entry 54 heads class 8 with costs Elements[2] and Elements[6] and no
                // prerequisite. SpellClasses[8] names it as the start spell.
                ElementSpells[54].ElementCosts[0].Element =Elements[2];
                ElementSpells[54].ElementCosts[1].Element =Elements[6];
                ElementSpells[54].Abilities[0].Type =AbilityBases[3];
                ElementSpells[54].Abilities[0].Object =ConditionTokens[5];
                ElementSpells[54].Rarity =Dictionary.Rarity[1];
                ElementSpells[54].EssenceCost[0].Essence =Essences[0];
                ElementSpells[54].SpellClass =SpellClasses[8];

                // Entry 55 is the third exception to the class-token match: it uses
                // ConditionTokens[27], which also appears in GroupTokens[2], EnemySpells[59] and
                // EnviromentalEffects[12]. No Rarity[3] entry requires it.
                ElementSpells[55].ElementCosts[0].Element =Elements[2];
                ElementSpells[55].ElementCosts[1].Element =Elements[4];
                ElementSpells[55].ElementCosts[2].Element =Elements[3];
                ElementSpells[55].Abilities[0].Type =AbilityBases[3];
                ElementSpells[55].Abilities[0].Object =ConditionTokens[27];
                ElementSpells[55].Rarity =Dictionary.Rarity[2];
                ElementSpells[55].EssenceCost[0].Essence =Essences[0];
                ElementSpells[55].RequiredSpell =ElementSpells[54];
                ElementSpells[55].SpellClass =SpellClasses[8];

                // Entry 56 is the class-8 splash branch, with Elements[1] as its third cost.
                ElementSpells[56].ElementCosts[0].Element =Elements[2];
                ElementSpells[56].ElementCosts[1].Element =Elements[6];
                ElementSpells[56].ElementCosts[2].Element =Elements[1];
                ElementSpells[56].Abilities[0].Type =AbilityBases[3];
                ElementSpells[56].Abilities[0].Object =ConditionTokens[5];
                ElementSpells[56].SplashAbilities[0].Type =AbilityBases[3];
                ElementSpells[56].SplashAbilities[0].Object =ConditionTokens[5];
                ElementSpells[56].Rarity =Dictionary.Rarity[2];
                ElementSpells[56].EssenceCost[0].Essence =Essences[0];
                ElementSpells[56].RequiredSpell =ElementSpells[54];
                ElementSpells[56].SpellClass =SpellClasses[8];

                // Entry 57 is the non-splash class-8 branch, with Elements[5] as its third cost.
                ElementSpells[57].ElementCosts[0].Element =Elements[2];
                ElementSpells[57].ElementCosts[1].Element =Elements[6];
                ElementSpells[57].ElementCosts[2].Element =Elements[5];
                ElementSpells[57].Abilities[0].Type =AbilityBases[3];
                ElementSpells[57].Abilities[0].Object =ConditionTokens[5];
                ElementSpells[57].Rarity =Dictionary.Rarity[2];
                ElementSpells[57].EssenceCost[0].Essence =Essences[0];
                ElementSpells[57].RequiredSpell =ElementSpells[54];
                ElementSpells[57].SpellClass =SpellClasses[8];

                // Entry 58 repeats entry 56 at Rarity[3].
                ElementSpells[58].ElementCosts[0].Element =Elements[2];
                ElementSpells[58].ElementCosts[1].Element =Elements[6];
                ElementSpells[58].ElementCosts[2].Element =Elements[1];
                ElementSpells[58].Abilities[0].Type =AbilityBases[3];
                ElementSpells[58].Abilities[0].Object =ConditionTokens[5];
                ElementSpells[58].SplashAbilities[0].Type =AbilityBases[3];
                ElementSpells[58].SplashAbilities[0].Object =ConditionTokens[5];
                ElementSpells[58].Rarity =Dictionary.Rarity[3];
                ElementSpells[58].EssenceCost[0].Essence =Essences[0];
                ElementSpells[58].RequiredSpell =ElementSpells[56];
                ElementSpells[58].SpellClass =SpellClasses[8];

                // Entry 59 repeats entry 57 at Rarity[3]; it is the last ElementSpells entry set
                // in this method.
                ElementSpells[59].ElementCosts[0].Element =Elements[2];
                ElementSpells[59].ElementCosts[1].Element =Elements[6];
                ElementSpells[59].ElementCosts[2].Element =Elements[5];
                ElementSpells[59].Abilities[0].Type =AbilityBases[3];
                ElementSpells[59].Abilities[0].Object =ConditionTokens[5];
                ElementSpells[59].Rarity =Dictionary.Rarity[3];
                ElementSpells[59].EssenceCost[0].Essence =Essences[0];
                ElementSpells[59].RequiredSpell =ElementSpells[57];
                ElementSpells[59].SpellClass =SpellClasses[8];

                // The seven roll slots of GeneratedDecks[0] get Cards[0] to Cards[6] exactly once
                // each, in the order 1, 2, 6, 3, 5, 0, 4. This deck therefore covers every card
                // index that the spell-class deck lists below use. A Cards table with fewer than
                // seven entries throws here and skips everything after.
                GeneratedDecks[0].Rolls[0].Card =Cards[1];
                GeneratedDecks[0].Rolls[1].Card =Cards[2];
                GeneratedDecks[0].Rolls[2].Card =Cards[6];
                GeneratedDecks[0].Rolls[3].Card =Cards[3];
                GeneratedDecks[0].Rolls[4].Card =Cards[5];
                GeneratedDecks[0].Rolls[5].Card =Cards[0];
                GeneratedDecks[0].Rolls[6].Card =Cards[4];

                // These lists hold ConditionTokens entries directly, not through an Element, Card
                // or Type field. RandomTokens[0] gets three tokens: 23, 22 and 19.
                RandomTokens[0].Tokens[0]= ConditionTokens[23];
                RandomTokens[0].Tokens[1]= ConditionTokens[22];
                RandomTokens[0].Tokens[2]= ConditionTokens[19];
                // The three GroupTokens lists get one or two tokens each. ConditionTokens[5] is in
                // both GroupTokens[1] and GroupTokens[2], and the pair 2 and 5 in GroupTokens[1]
                // is the same pair that several enemy spells below carry as two abilities.
                GroupTokens[0].Tokens[0]= ConditionTokens[21];
                GroupTokens[1].Tokens[0]= ConditionTokens[2];
                GroupTokens[1].Tokens[1]= ConditionTokens[5];
                GroupTokens[2].Tokens[0]= ConditionTokens[27];
                GroupTokens[2].Tokens[1]= ConditionTokens[5];
                // Each combo names two ElementSpells through Combo[0] and Combo[1]. In every combo
                // here, both are class start spells listed in StartSpells below: 0 with 7, 27 with
                // 48, 20 with 34, and 34 with 41. All four combos get Rarity[1] and
                // AbilityBases[3]; no element or essence cost is set for them in this method.
                ComboSpells[0].Abilities[0].Type=AbilityBases[3];
                ComboSpells[0].Abilities[0].Object=ConditionTokens[2];
                ComboSpells[0].Rarity=Dictionary.Rarity[1];
                ComboSpells[0].Combo[0]=ElementSpells[0];
                ComboSpells[0].Combo[1]=ElementSpells[7];
                // ComboSpells[1] is the only place in this method that uses ConditionTokens[18].
                ComboSpells[1].Abilities[0].Type=AbilityBases[3];
                ComboSpells[1].Abilities[0].Object=ConditionTokens[18];
                ComboSpells[1].Rarity=Dictionary.Rarity[1];
                ComboSpells[1].Combo[0]=ElementSpells[27];
                ComboSpells[1].Combo[1]=ElementSpells[48];
                // ComboSpells[2] is the only combo with a splash slot, and that slot copies its
                // ability's ConditionTokens[22].
                ComboSpells[2].Abilities[0].Type=AbilityBases[3];
                ComboSpells[2].Abilities[0].Object=ConditionTokens[22];
                ComboSpells[2].SplashAbilities[0].Type=AbilityBases[3];
                ComboSpells[2].SplashAbilities[0].Object=ConditionTokens[22];
                ComboSpells[2].Rarity=Dictionary.Rarity[1];
                ComboSpells[2].Combo[0]=ElementSpells[20];
                ComboSpells[2].Combo[1]=ElementSpells[34];
                // ComboSpells[3] targets ConditionTokens[21], the token of GroupTokens[0] and of
                // element spell 22.
                ComboSpells[3].Abilities[0].Type=AbilityBases[3];
                ComboSpells[3].Abilities[0].Object=ConditionTokens[21];
                ComboSpells[3].Rarity=Dictionary.Rarity[1];
                ComboSpells[3].Combo[0]=ElementSpells[34];
                ComboSpells[3].Combo[1]=ElementSpells[41];
                // TravelMagic[0] has five cost slots, 0 to 4, filled with Elements 0, 4, 1, 3 and
                // 5; Elements[2] and Elements[6] are not used. That is more cost slots than any
                // ElementSpells entry here, which stop at three, so its ElementCosts list must
                // hold at least five entries or this line throws.
                TravelMagic[0].ElementCosts[0].Element=Elements[0];
                TravelMagic[0].ElementCosts[1].Element=Elements[4];
                TravelMagic[0].ElementCosts[2].Element=Elements[1];
                TravelMagic[0].ElementCosts[3].Element=Elements[3];
                TravelMagic[0].ElementCosts[4].Element=Elements[5];

                // Within each ChaosMagic entry, every filled ability slot repeats the same Type
                // and Object, so entries differ only in which pair they use and how many identical
                // slots they fill. Entries 0 and 1 fill six slots and entries 2 and 3 fill four,
                // all with AbilityBases[8] and the tokens of classes 0, 1, 2 and 3 in turn.
                ChaosMagic[0].Abilities[0].Type=AbilityBases[8];
                ChaosMagic[0].Abilities[0].Object=ConditionTokens[0];
                ChaosMagic[0].Abilities[1].Type=AbilityBases[8];
                ChaosMagic[0].Abilities[1].Object=ConditionTokens[0];
                ChaosMagic[0].Abilities[2].Type=AbilityBases[8];
                ChaosMagic[0].Abilities[2].Object=ConditionTokens[0];
                ChaosMagic[0].Abilities[3].Type=AbilityBases[8];
                ChaosMagic[0].Abilities[3].Object=ConditionTokens[0];
                ChaosMagic[0].Abilities[4].Type=AbilityBases[8];
                ChaosMagic[0].Abilities[4].Object=ConditionTokens[0];
                ChaosMagic[0].Abilities[5].Type=AbilityBases[8];
                ChaosMagic[0].Abilities[5].Object=ConditionTokens[0];
                // ChaosMagic[1] is ChaosMagic[0] with the class-1 token ConditionTokens[1] in
                // place of ConditionTokens[0], again over six slots.
                ChaosMagic[1].Abilities[0].Type=AbilityBases[8];
                ChaosMagic[1].Abilities[0].Object=ConditionTokens[1];
                ChaosMagic[1].Abilities[1].Type=AbilityBases[8];
                ChaosMagic[1].Abilities[1].Object=ConditionTokens[1];
                ChaosMagic[1].Abilities[2].Type=AbilityBases[8];
                ChaosMagic[1].Abilities[2].Object=ConditionTokens[1];
                ChaosMagic[1].Abilities[3].Type=AbilityBases[8];
                ChaosMagic[1].Abilities[3].Object=ConditionTokens[1];
                ChaosMagic[1].Abilities[4].Type=AbilityBases[8];
                ChaosMagic[1].Abilities[4].Object=ConditionTokens[1];
                ChaosMagic[1].Abilities[5].Type=AbilityBases[8];
                ChaosMagic[1].Abilities[5].Object=ConditionTokens[1];
                // ChaosMagic[2] fills four slots with ConditionTokens[2], and ChaosMagic[3] fills
                // four with ConditionTokens[19].
                ChaosMagic[2].Abilities[0].Type=AbilityBases[8];
                ChaosMagic[2].Abilities[0].Object=ConditionTokens[2];
                ChaosMagic[2].Abilities[1].Type=AbilityBases[8];
                ChaosMagic[2].Abilities[1].Object=ConditionTokens[2];
                ChaosMagic[2].Abilities[2].Type=AbilityBases[8];
                ChaosMagic[2].Abilities[2].Object=ConditionTokens[2];
                ChaosMagic[2].Abilities[3].Type=AbilityBases[8];
                ChaosMagic[2].Abilities[3].Object=ConditionTokens[2];
                ChaosMagic[3].Abilities[0].Type=AbilityBases[8];
                ChaosMagic[3].Abilities[0].Object=ConditionTokens[19];
                ChaosMagic[3].Abilities[1].Type=AbilityBases[8];
                ChaosMagic[3].Abilities[1].Object=ConditionTokens[19];
                ChaosMagic[3].Abilities[2].Type=AbilityBases[8];
                ChaosMagic[3].Abilities[2].Object=ConditionTokens[19];
                ChaosMagic[3].Abilities[3].Type=AbilityBases[8];
                ChaosMagic[3].Abilities[3].Object=ConditionTokens[19];
                // Entries 4 to 6 switch to AbilityBases[10] with a single slot each, targeting the
                // same first three tokens (0, 1, 2) that entries 0 to 2 use.
                ChaosMagic[4].Abilities[0].Type=AbilityBases[10];
                ChaosMagic[4].Abilities[0].Object=ConditionTokens[0];
                ChaosMagic[5].Abilities[0].Type=AbilityBases[10];
                ChaosMagic[5].Abilities[0].Object=ConditionTokens[1];
                ChaosMagic[6].Abilities[0].Type=AbilityBases[10];
                ChaosMagic[6].Abilities[0].Object=ConditionTokens[2];
                // Entries 7 and 8 use AbilityBases[7] over three slots, with ConditionTokens[8]
                // and ConditionTokens[24]. ConditionTokens[24] is also the target of
                // EnemySpells[92].
                ChaosMagic[7].Abilities[0].Type=AbilityBases[7];
                ChaosMagic[7].Abilities[0].Object=ConditionTokens[8];
                ChaosMagic[7].Abilities[1].Type=AbilityBases[7];
                ChaosMagic[7].Abilities[1].Object=ConditionTokens[8];
                ChaosMagic[7].Abilities[2].Type=AbilityBases[7];
                ChaosMagic[7].Abilities[2].Object=ConditionTokens[8];
                ChaosMagic[8].Abilities[0].Type=AbilityBases[7];
                ChaosMagic[8].Abilities[0].Object=ConditionTokens[24];
                ChaosMagic[8].Abilities[1].Type=AbilityBases[7];
                ChaosMagic[8].Abilities[1].Object=ConditionTokens[24];
                ChaosMagic[8].Abilities[2].Type=AbilityBases[7];
                ChaosMagic[8].Abilities[2].Object=ConditionTokens[24];
                // Entries 9 to 11 go back to AbilityBases[8] with one slot each, targeting tokens
                // 22, 21 and 23.
                ChaosMagic[9].Abilities[0].Type=AbilityBases[8];
                ChaosMagic[9].Abilities[0].Object=ConditionTokens[22];
                ChaosMagic[10].Abilities[0].Type=AbilityBases[8];
                ChaosMagic[10].Abilities[0].Object=ConditionTokens[21];
                ChaosMagic[11].Abilities[0].Type=AbilityBases[8];
                ChaosMagic[11].Abilities[0].Object=ConditionTokens[23];
                // ChaosMagic[12] is the only entry using AbilityBases[6], over six slots, all
                // aimed at ConditionTokens[6].
                ChaosMagic[12].Abilities[0].Type=AbilityBases[6];
                ChaosMagic[12].Abilities[0].Object=ConditionTokens[6];
                ChaosMagic[12].Abilities[1].Type=AbilityBases[6];
                ChaosMagic[12].Abilities[1].Object=ConditionTokens[6];
                ChaosMagic[12].Abilities[2].Type=AbilityBases[6];
                ChaosMagic[12].Abilities[2].Object=ConditionTokens[6];
                ChaosMagic[12].Abilities[3].Type=AbilityBases[6];
                ChaosMagic[12].Abilities[3].Object=ConditionTokens[6];
                ChaosMagic[12].Abilities[4].Type=AbilityBases[6];
                ChaosMagic[12].Abilities[4].Object=ConditionTokens[6];
                ChaosMagic[12].Abilities[5].Type=AbilityBases[6];
                ChaosMagic[12].Abilities[5].Object=ConditionTokens[6];
                // ChaosMagic[13] fills two slots with AbilityBases[8] and ConditionTokens[20].
                ChaosMagic[13].Abilities[0].Type=AbilityBases[8];
                ChaosMagic[13].Abilities[0].Object=ConditionTokens[20];
                ChaosMagic[13].Abilities[1].Type=AbilityBases[8];
                ChaosMagic[13].Abilities[1].Object=ConditionTokens[20];
                // Entries 14 to 16 use AbilityBases[7] over three slots with tokens 0, 1 and 2.
                // These are the same targets as entries 0 to 2 and 4 to 6, but with a third
                // ability type.
                ChaosMagic[14].Abilities[0].Type=AbilityBases[7];
                ChaosMagic[14].Abilities[0].Object=ConditionTokens[0];
                ChaosMagic[14].Abilities[1].Type=AbilityBases[7];
                ChaosMagic[14].Abilities[1].Object=ConditionTokens[0];
                ChaosMagic[14].Abilities[2].Type=AbilityBases[7];
                ChaosMagic[14].Abilities[2].Object=ConditionTokens[0];
                ChaosMagic[15].Abilities[0].Type=AbilityBases[7];
                ChaosMagic[15].Abilities[0].Object=ConditionTokens[1];
                ChaosMagic[15].Abilities[1].Type=AbilityBases[7];
                ChaosMagic[15].Abilities[1].Object=ConditionTokens[1];
                ChaosMagic[15].Abilities[2].Type=AbilityBases[7];
                ChaosMagic[15].Abilities[2].Object=ConditionTokens[1];
                ChaosMagic[16].Abilities[0].Type=AbilityBases[7];
                ChaosMagic[16].Abilities[0].Object=ConditionTokens[2];
                ChaosMagic[16].Abilities[1].Type=AbilityBases[7];
                ChaosMagic[16].Abilities[1].Object=ConditionTokens[2];
                ChaosMagic[16].Abilities[2].Type=AbilityBases[7];
                ChaosMagic[16].Abilities[2].Object=ConditionTokens[2];
                // Each class gets one start spell: the head entry whose SpellClass was set to this
                // class above (ElementSpells[0] for class 0). Each also gets as Token the object
                // most of its spells carry in Abilities[0]. Every class deck list here includes
                // both Cards[0] and Cards[2], and the classes differ in their other cards.
                SpellClasses[0].StartSpells[0]= ElementSpells[0];
                SpellClasses[0].DeckElements[0].Card= Cards[3];
                SpellClasses[0].DeckElements[1].Card= Cards[5];
                SpellClasses[0].DeckElements[2].Card= Cards[2];
                SpellClasses[0].DeckElements[3].Card= Cards[0];
                SpellClasses[0].Token= ConditionTokens[0];
                // Class 1 starts from entry 7 and takes ConditionTokens[1], the token on all
                // class-1 spells from 7 to 13.
                SpellClasses[1].StartSpells[0]= ElementSpells[7];
                SpellClasses[1].DeckElements[0].Card= Cards[4];
                SpellClasses[1].DeckElements[1].Card= Cards[1];
                SpellClasses[1].DeckElements[2].Card= Cards[2];
                SpellClasses[1].DeckElements[3].Card= Cards[0];
                SpellClasses[1].Token= ConditionTokens[1];
                SpellClasses[2].StartSpells[0]= ElementSpells[14];
                SpellClasses[2].DeckElements[0].Card= Cards[1];
                SpellClasses[2].DeckElements[1].Card= Cards[3];
                SpellClasses[2].DeckElements[2].Card= Cards[2];
                SpellClasses[2].DeckElements[3].Card= Cards[0];
                SpellClasses[2].Token= ConditionTokens[2];
                // Class 3's token is ConditionTokens[19], so the class tokens are not simply the
                // class index: class 4 gets 8, class 5 gets 7, class 6 gets 3, class 7 gets 4, and
                // class 8 gets 5.
                SpellClasses[3].StartSpells[0]= ElementSpells[20];
                SpellClasses[3].DeckElements[0].Card= Cards[5];
                SpellClasses[3].DeckElements[1].Card= Cards[4];
                SpellClasses[3].DeckElements[2].Card= Cards[2];
                SpellClasses[3].DeckElements[3].Card= Cards[0];
                SpellClasses[3].Token= ConditionTokens[19];
                SpellClasses[4].StartSpells[0]= ElementSpells[27];
                SpellClasses[4].DeckElements[0].Card= Cards[2];
                SpellClasses[4].DeckElements[1].Card= Cards[1];
                SpellClasses[4].DeckElements[2].Card= Cards[6];
                SpellClasses[4].DeckElements[3].Card= Cards[0];
                SpellClasses[4].Token= ConditionTokens[8];
                SpellClasses[5].StartSpells[0]= ElementSpells[34];
                SpellClasses[5].DeckElements[0].Card= Cards[0];
                SpellClasses[5].DeckElements[1].Card= Cards[5];
                SpellClasses[5].DeckElements[2].Card= Cards[6];
                SpellClasses[5].DeckElements[3].Card= Cards[2];
                SpellClasses[5].Token= ConditionTokens[7];
                // Class 6 fills only three deck slots (Cards 6, 2 and 0), while every other class
                // fills four, so its DeckElements list needs at least three entries.
                SpellClasses[6].StartSpells[0]= ElementSpells[41];
                SpellClasses[6].DeckElements[0].Card= Cards[6];
                SpellClasses[6].DeckElements[1].Card= Cards[2];
                SpellClasses[6].DeckElements[2].Card= Cards[0];
                SpellClasses[6].Token= ConditionTokens[3];
                SpellClasses[7].StartSpells[0]= ElementSpells[48];
                SpellClasses[7].DeckElements[0].Card= Cards[6];
                SpellClasses[7].DeckElements[1].Card= Cards[3];
                SpellClasses[7].DeckElements[2].Card= Cards[2];
                SpellClasses[7].DeckElements[3].Card= Cards[0];
                SpellClasses[7].Token= ConditionTokens[4];
                SpellClasses[8].StartSpells[0]= ElementSpells[54];
                SpellClasses[8].DeckElements[0].Card= Cards[6];
                SpellClasses[8].DeckElements[1].Card= Cards[4];
                SpellClasses[8].DeckElements[2].Card= Cards[2];
                SpellClasses[8].DeckElements[3].Card= Cards[0];
                SpellClasses[8].Token= ConditionTokens[5];
                // Enemy spells only get abilities here, with no costs, rarity, prerequisite or
                // class, and every Type is AbilityBases[3]. Entries differ in their target token
                // and in whether they add splash, self or second ability slots.
                EnemySpells[0].Abilities[0].Type=AbilityBases[3];
                EnemySpells[0].Abilities[0].Object=ConditionTokens[3];
                EnemySpells[0].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[0].SplashAbilities[0].Object=ConditionTokens[3];
                // EnemySpells[1] targets ConditionTokens[28], which appears elsewhere in this
                // method only as the TokenType of EnviromentalEffects[5].
                EnemySpells[1].Abilities[0].Type=AbilityBases[3];
                EnemySpells[1].Abilities[0].Object=ConditionTokens[28];
                EnemySpells[2].Abilities[0].Type=AbilityBases[3];
                EnemySpells[2].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[3].Abilities[0].Type=AbilityBases[3];
                EnemySpells[3].Abilities[0].Object=ConditionTokens[19];
                EnemySpells[4].Abilities[0].Type=AbilityBases[3];
                EnemySpells[4].Abilities[0].Object=ConditionTokens[1];
                // EnemySpells[4] puts the same ConditionTokens[1] in its self slot as in its
                // target slot.
                EnemySpells[4].SelfAbilities[0].Type=AbilityBases[3];
                EnemySpells[4].SelfAbilities[0].Object=ConditionTokens[1];
                EnemySpells[5].Abilities[0].Type=AbilityBases[3];
                EnemySpells[5].Abilities[0].Object=ConditionTokens[5];
                EnemySpells[6].Abilities[0].Type=AbilityBases[3];
                EnemySpells[6].Abilities[0].Object=ConditionTokens[2];
                // EnemySpells[6] fills two self slots with tokens 0 and 1 while its target is
                // token 2. It is the only entry here with more than one self slot.
                EnemySpells[6].SelfAbilities[0].Type=AbilityBases[3];
                EnemySpells[6].SelfAbilities[0].Object=ConditionTokens[0];
                EnemySpells[6].SelfAbilities[1].Type=AbilityBases[3];
                EnemySpells[6].SelfAbilities[1].Object=ConditionTokens[1];
                EnemySpells[7].Abilities[0].Type=AbilityBases[3];
                EnemySpells[7].Abilities[0].Object=ConditionTokens[6];
                EnemySpells[7].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[7].SplashAbilities[0].Object=ConditionTokens[6];
                EnemySpells[8].Abilities[0].Type=AbilityBases[3];
                EnemySpells[8].Abilities[0].Object=ConditionTokens[6];
                EnemySpells[9].Abilities[0].Type=AbilityBases[3];
                EnemySpells[9].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[9].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[9].SplashAbilities[0].Object=ConditionTokens[2];
                EnemySpells[10].Abilities[0].Type=AbilityBases[3];
                EnemySpells[10].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[11].Abilities[0].Type=AbilityBases[3];
                EnemySpells[11].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[12].Abilities[0].Type=AbilityBases[3];
                EnemySpells[12].Abilities[0].Object=ConditionTokens[3];
                EnemySpells[12].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[12].SplashAbilities[0].Object=ConditionTokens[3];
                EnemySpells[13].Abilities[0].Type=AbilityBases[3];
                EnemySpells[13].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[13].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[13].SplashAbilities[0].Object=ConditionTokens[2];
                EnemySpells[14].Abilities[0].Type=AbilityBases[3];
                EnemySpells[14].Abilities[0].Object=ConditionTokens[0];
                EnemySpells[14].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[14].SplashAbilities[0].Object=ConditionTokens[0];
                EnemySpells[15].Abilities[0].Type=AbilityBases[3];
                EnemySpells[15].Abilities[0].Object=ConditionTokens[8];
                EnemySpells[15].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[15].SplashAbilities[0].Object=ConditionTokens[8];
                EnemySpells[16].Abilities[0].Type=AbilityBases[3];
                EnemySpells[16].Abilities[0].Object=ConditionTokens[23];
                // EnemySpells[16] is the only place in this method that uses ConditionTokens[26],
                // in its self slot, while its target is ConditionTokens[23].
                EnemySpells[16].SelfAbilities[0].Type=AbilityBases[3];
                EnemySpells[16].SelfAbilities[0].Object=ConditionTokens[26];
                EnemySpells[17].Abilities[0].Type=AbilityBases[3];
                EnemySpells[17].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[18].Abilities[0].Type=AbilityBases[3];
                EnemySpells[18].Abilities[0].Object=ConditionTokens[23];
                // EnemySpells[19] carries two abilities, with tokens 5 and 2. Entries 46, 47 and
                // 65 carry the same pair in the order 2 then 5, and 44 pairs 21 with 6.
                EnemySpells[19].Abilities[0].Type=AbilityBases[3];
                EnemySpells[19].Abilities[0].Object=ConditionTokens[5];
                EnemySpells[19].Abilities[1].Type=AbilityBases[3];
                EnemySpells[19].Abilities[1].Object=ConditionTokens[2];
                EnemySpells[20].Abilities[0].Type=AbilityBases[3];
                EnemySpells[20].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[21].Abilities[0].Type=AbilityBases[3];
                EnemySpells[21].Abilities[0].Object=ConditionTokens[4];
                EnemySpells[21].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[21].SplashAbilities[0].Object=ConditionTokens[4];
                EnemySpells[22].Abilities[0].Type=AbilityBases[3];
                EnemySpells[22].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[22].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[22].SplashAbilities[0].Object=ConditionTokens[2];
                EnemySpells[23].Abilities[0].Type=AbilityBases[3];
                EnemySpells[23].Abilities[0].Object=ConditionTokens[0];
                EnemySpells[23].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[23].SplashAbilities[0].Object=ConditionTokens[0];
                EnemySpells[24].Abilities[0].Type=AbilityBases[3];
                EnemySpells[24].Abilities[0].Object=ConditionTokens[19];
                EnemySpells[25].Abilities[0].Type=AbilityBases[3];
                EnemySpells[25].Abilities[0].Object=ConditionTokens[0];
                EnemySpells[25].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[25].SplashAbilities[0].Object=ConditionTokens[0];
                // EnemySpells[25] is the only enemy spell with a target, a splash and a self slot,
                // all with ConditionTokens[0].
                EnemySpells[25].SelfAbilities[0].Type=AbilityBases[3];
                EnemySpells[25].SelfAbilities[0].Object=ConditionTokens[0];
                EnemySpells[26].Abilities[0].Type=AbilityBases[3];
                EnemySpells[26].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[26].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[26].SplashAbilities[0].Object=ConditionTokens[2];
                EnemySpells[27].Abilities[0].Type=AbilityBases[3];
                EnemySpells[27].Abilities[0].Object=ConditionTokens[8];
                EnemySpells[28].Abilities[0].Type=AbilityBases[3];
                EnemySpells[28].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[29].Abilities[0].Type=AbilityBases[3];
                EnemySpells[29].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[30].Abilities[0].Type=AbilityBases[3];
                EnemySpells[30].Abilities[0].Object=ConditionTokens[5];
                EnemySpells[31].Abilities[0].Type=AbilityBases[3];
                EnemySpells[31].Abilities[0].Object=ConditionTokens[6];
                EnemySpells[32].Abilities[0].Type=AbilityBases[3];
                EnemySpells[32].Abilities[0].Object=ConditionTokens[19];
                EnemySpells[33].Abilities[0].Type=AbilityBases[3];
                EnemySpells[33].Abilities[0].Object=ConditionTokens[1];
                EnemySpells[34].Abilities[0].Type=AbilityBases[3];
                EnemySpells[34].Abilities[0].Object=ConditionTokens[20];
                EnemySpells[34].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[34].SplashAbilities[0].Object=ConditionTokens[20];
                EnemySpells[35].Abilities[0].Type=AbilityBases[3];
                EnemySpells[35].Abilities[0].Object=ConditionTokens[19];
                EnemySpells[36].Abilities[0].Type=AbilityBases[3];
                EnemySpells[36].Abilities[0].Object=ConditionTokens[19];
                EnemySpells[37].Abilities[0].Type=AbilityBases[3];
                EnemySpells[37].Abilities[0].Object=ConditionTokens[6];
                EnemySpells[38].Abilities[0].Type=AbilityBases[3];
                EnemySpells[38].Abilities[0].Object=ConditionTokens[21];
                EnemySpells[38].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[38].SplashAbilities[0].Object=ConditionTokens[21];
                EnemySpells[39].Abilities[0].Type=AbilityBases[3];
                EnemySpells[39].Abilities[0].Object=ConditionTokens[19];
                EnemySpells[39].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[39].SplashAbilities[0].Object=ConditionTokens[19];
                EnemySpells[40].Abilities[0].Type=AbilityBases[3];
                EnemySpells[40].Abilities[0].Object=ConditionTokens[21];
                EnemySpells[41].Abilities[0].Type=AbilityBases[3];
                EnemySpells[41].Abilities[0].Object=ConditionTokens[19];
                EnemySpells[42].Abilities[0].Type=AbilityBases[3];
                EnemySpells[42].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[43].Abilities[0].Type=AbilityBases[3];
                EnemySpells[43].Abilities[0].Object=ConditionTokens[6];
                EnemySpells[44].Abilities[0].Type=AbilityBases[3];
                EnemySpells[44].Abilities[0].Object=ConditionTokens[21];
                EnemySpells[44].Abilities[1].Type=AbilityBases[3];
                EnemySpells[44].Abilities[1].Object=ConditionTokens[6];
                EnemySpells[45].Abilities[0].Type=AbilityBases[3];
                EnemySpells[45].Abilities[0].Object=ConditionTokens[6];
                EnemySpells[45].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[45].SplashAbilities[0].Object=ConditionTokens[6];
                EnemySpells[46].Abilities[0].Type=AbilityBases[3];
                EnemySpells[46].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[46].Abilities[1].Type=AbilityBases[3];
                EnemySpells[46].Abilities[1].Object=ConditionTokens[5];
                EnemySpells[47].Abilities[0].Type=AbilityBases[3];
                EnemySpells[47].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[47].Abilities[1].Type=AbilityBases[3];
                EnemySpells[47].Abilities[1].Object=ConditionTokens[5];
                // EnemySpells[47] fills two splash slots that copy its two abilities slot for
                // slot, tokens 2 and 5. It is the only entry here with a two-slot splash list.
                EnemySpells[47].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[47].SplashAbilities[0].Object=ConditionTokens[2];
                EnemySpells[47].SplashAbilities[1].Type=AbilityBases[3];
                EnemySpells[47].SplashAbilities[1].Object=ConditionTokens[5];
                EnemySpells[48].Abilities[0].Type=AbilityBases[3];
                EnemySpells[48].Abilities[0].Object=ConditionTokens[0];
                EnemySpells[48].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[48].SplashAbilities[0].Object=ConditionTokens[0];
                EnemySpells[49].Abilities[0].Type=AbilityBases[3];
                EnemySpells[49].Abilities[0].Object=ConditionTokens[0];
                EnemySpells[50].Abilities[0].Type=AbilityBases[3];
                EnemySpells[50].Abilities[0].Object=ConditionTokens[3];
                EnemySpells[50].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[50].SplashAbilities[0].Object=ConditionTokens[3];
                EnemySpells[51].Abilities[0].Type=AbilityBases[3];
                EnemySpells[51].Abilities[0].Object=ConditionTokens[3];
                EnemySpells[52].Abilities[0].Type=AbilityBases[3];
                EnemySpells[52].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[52].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[52].SplashAbilities[0].Object=ConditionTokens[2];
                EnemySpells[53].Abilities[0].Type=AbilityBases[3];
                EnemySpells[53].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[54].Abilities[0].Type=AbilityBases[3];
                EnemySpells[54].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[54].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[54].SplashAbilities[0].Object=ConditionTokens[2];
                EnemySpells[55].Abilities[0].Type=AbilityBases[3];
                EnemySpells[55].Abilities[0].Object=ConditionTokens[8];
                EnemySpells[55].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[55].SplashAbilities[0].Object=ConditionTokens[8];
                EnemySpells[56].Abilities[0].Type=AbilityBases[3];
                EnemySpells[56].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[57].Abilities[0].Type=AbilityBases[3];
                EnemySpells[57].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[57].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[57].SplashAbilities[0].Object=ConditionTokens[2];
                EnemySpells[58].Abilities[0].Type=AbilityBases[3];
                EnemySpells[58].Abilities[0].Object=ConditionTokens[5];
                EnemySpells[59].Abilities[0].Type=AbilityBases[3];
                EnemySpells[59].Abilities[0].Object=ConditionTokens[27];
                EnemySpells[60].Abilities[0].Type=AbilityBases[3];
                EnemySpells[60].Abilities[0].Object=ConditionTokens[23];
                EnemySpells[60].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[60].SplashAbilities[0].Object=ConditionTokens[23];
                EnemySpells[61].Abilities[0].Type=AbilityBases[3];
                EnemySpells[61].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[61].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[61].SplashAbilities[0].Object=ConditionTokens[2];
                EnemySpells[62].Abilities[0].Type=AbilityBases[3];
                EnemySpells[62].Abilities[0].Object=ConditionTokens[5];
                EnemySpells[63].Abilities[0].Type=AbilityBases[3];
                EnemySpells[63].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[64].Abilities[0].Type=AbilityBases[3];
                EnemySpells[64].Abilities[0].Object=ConditionTokens[23];
                EnemySpells[65].Abilities[0].Type=AbilityBases[3];
                EnemySpells[65].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[65].Abilities[1].Type=AbilityBases[3];
                EnemySpells[65].Abilities[1].Object=ConditionTokens[5];
                EnemySpells[66].Abilities[0].Type=AbilityBases[3];
                EnemySpells[66].Abilities[0].Object=ConditionTokens[5];
                EnemySpells[67].Abilities[0].Type=AbilityBases[3];
                EnemySpells[67].Abilities[0].Object=ConditionTokens[23];
                EnemySpells[68].Abilities[0].Type=AbilityBases[3];
                EnemySpells[68].Abilities[0].Object=ConditionTokens[23];
                EnemySpells[68].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[68].SplashAbilities[0].Object=ConditionTokens[23];
                EnemySpells[69].Abilities[0].Type=AbilityBases[3];
                EnemySpells[69].Abilities[0].Object=ConditionTokens[5];
                EnemySpells[69].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[69].SplashAbilities[0].Object=ConditionTokens[5];
                EnemySpells[70].Abilities[0].Type=AbilityBases[3];
                EnemySpells[70].Abilities[0].Object=ConditionTokens[23];
                EnemySpells[71].Abilities[0].Type=AbilityBases[3];
                EnemySpells[71].Abilities[0].Object=ConditionTokens[5];
                EnemySpells[72].Abilities[0].Type=AbilityBases[3];
                EnemySpells[72].Abilities[0].Object=ConditionTokens[5];
                EnemySpells[73].Abilities[0].Type=AbilityBases[3];
                EnemySpells[73].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[74].Abilities[0].Type=AbilityBases[3];
                EnemySpells[74].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[75].Abilities[0].Type=AbilityBases[3];
                EnemySpells[75].Abilities[0].Object=ConditionTokens[0];
                EnemySpells[76].Abilities[0].Type=AbilityBases[3];
                EnemySpells[76].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[77].Abilities[0].Type=AbilityBases[3];
                EnemySpells[77].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[77].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[77].SplashAbilities[0].Object=ConditionTokens[2];
                EnemySpells[78].Abilities[0].Type=AbilityBases[3];
                EnemySpells[78].Abilities[0].Object=ConditionTokens[8];
                EnemySpells[79].Abilities[0].Type=AbilityBases[3];
                EnemySpells[79].Abilities[0].Object=ConditionTokens[1];
                EnemySpells[79].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[79].SplashAbilities[0].Object=ConditionTokens[1];
                EnemySpells[80].Abilities[0].Type=AbilityBases[3];
                EnemySpells[80].Abilities[0].Object=ConditionTokens[22];
                EnemySpells[80].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[80].SplashAbilities[0].Object=ConditionTokens[22];
                EnemySpells[81].Abilities[0].Type=AbilityBases[3];
                EnemySpells[81].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[82].Abilities[0].Type=AbilityBases[3];
                EnemySpells[82].Abilities[0].Object=ConditionTokens[19];
                EnemySpells[82].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[82].SplashAbilities[0].Object=ConditionTokens[19];
                EnemySpells[83].Abilities[0].Type=AbilityBases[3];
                EnemySpells[83].Abilities[0].Object=ConditionTokens[19];
                EnemySpells[84].Abilities[0].Type=AbilityBases[3];
                EnemySpells[84].Abilities[0].Object=ConditionTokens[1];
                EnemySpells[85].Abilities[0].Type=AbilityBases[3];
                EnemySpells[85].Abilities[0].Object=ConditionTokens[19];
                EnemySpells[86].Abilities[0].Type=AbilityBases[3];
                EnemySpells[86].Abilities[0].Object=ConditionTokens[1];
                EnemySpells[86].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[86].SplashAbilities[0].Object=ConditionTokens[1];
                EnemySpells[87].Abilities[0].Type=AbilityBases[3];
                EnemySpells[87].Abilities[0].Object=ConditionTokens[1];
                EnemySpells[87].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[87].SplashAbilities[0].Object=ConditionTokens[1];
                EnemySpells[88].Abilities[0].Type=AbilityBases[3];
                EnemySpells[88].Abilities[0].Object=ConditionTokens[21];
                EnemySpells[88].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[88].SplashAbilities[0].Object=ConditionTokens[21];
                EnemySpells[89].Abilities[0].Type=AbilityBases[3];
                EnemySpells[89].Abilities[0].Object=ConditionTokens[6];
                EnemySpells[89].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[89].SplashAbilities[0].Object=ConditionTokens[6];
                EnemySpells[90].Abilities[0].Type=AbilityBases[3];
                EnemySpells[90].Abilities[0].Object=ConditionTokens[2];
                EnemySpells[90].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[90].SplashAbilities[0].Object=ConditionTokens[2];
                EnemySpells[91].Abilities[0].Type=AbilityBases[3];
                EnemySpells[91].Abilities[0].Object=ConditionTokens[6];
                EnemySpells[92].Abilities[0].Type=AbilityBases[3];
                // EnemySpells[92] targets ConditionTokens[24], the same token ChaosMagic[8] uses.
                EnemySpells[92].Abilities[0].Object=ConditionTokens[24];
                EnemySpells[94].Abilities[0].Type=AbilityBases[3];
                EnemySpells[94].Abilities[0].Object=ConditionTokens[6];
                EnemySpells[94].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[94].SplashAbilities[0].Object=ConditionTokens[6];
                EnemySpells[95].Abilities[0].Type=AbilityBases[3];
                EnemySpells[95].Abilities[0].Object=ConditionTokens[6];
                EnemySpells[96].Abilities[0].Type=AbilityBases[3];
                EnemySpells[96].Abilities[0].Object=ConditionTokens[0];
                EnemySpells[96].SplashAbilities[0].Type=AbilityBases[3];
                EnemySpells[96].SplashAbilities[0].Object=ConditionTokens[0];

                // Effects 0 to 12 each get one TokenType, and no token is given to two of them.
                // Environment conditions below point at some of these effects, so an effect's
                // token is reached through the condition that references it.
                EnviromentalEffects[0].TokenType =ConditionTokens[1];
                EnviromentalEffects[1].TokenType =ConditionTokens[0];
                EnviromentalEffects[2].TokenType =ConditionTokens[19];
                EnviromentalEffects[3].TokenType =ConditionTokens[4];
                EnviromentalEffects[4].TokenType =ConditionTokens[3];
                EnviromentalEffects[5].TokenType =ConditionTokens[28];
                EnviromentalEffects[6].TokenType =ConditionTokens[20];
                EnviromentalEffects[7].TokenType =ConditionTokens[6];
                EnviromentalEffects[8].TokenType =ConditionTokens[5];
                EnviromentalEffects[9].TokenType =ConditionTokens[2];
                EnviromentalEffects[10].TokenType =ConditionTokens[22];
                EnviromentalEffects[11].TokenType =ConditionTokens[8];
                EnviromentalEffects[12].TokenType =ConditionTokens[27];
                // Effect 13 gets no TokenType here and instead an ability with AbilityBases[30].
                // Its Object is Creatures[16], where other Abilities slots in this method take
                // ConditionTokens or EnviromentalEffects entries. This is the only line that reads
                // from the Creatures table.
                EnviromentalEffects[13].Abilities[0].Type=AbilityBases[30];
                EnviromentalEffects[13].Abilities[0].Object =Creatures[16];
                // Conditions 0 to 3 all use AbilityBases[17] with an EnviromentalEffects entry as
                // Object. The links are references, so the order of the effect and condition
                // blocks matters only because an exception in an earlier line skips the later
                // ones.
                EnvironmentConditions[0].Abilities[0].Type =AbilityBases[17];
                EnvironmentConditions[0].Abilities[0].Object =EnviromentalEffects[1];
                // Conditions 0 to 2 also get a Modifiers slot: the token goes on the modifier
                // itself, and its nested ability gets only the Type AbilityBases[51]. That nested
                // ability's Object is not assigned here.
                EnvironmentConditions[0].Modifiers[0].Object =ConditionTokens[0];
                EnvironmentConditions[0].Modifiers[0].Abilities[0].Type =AbilityBases[51];
                EnvironmentConditions[1].Abilities[0].Type =AbilityBases[17];
                EnvironmentConditions[1].Abilities[0].Object =EnviromentalEffects[9];
                EnvironmentConditions[1].Modifiers[0].Object =ConditionTokens[2];
                EnvironmentConditions[1].Modifiers[0].Abilities[0].Type =AbilityBases[51];
                EnvironmentConditions[2].Abilities[0].Type =AbilityBases[17];
                EnvironmentConditions[2].Abilities[0].Object =EnviromentalEffects[10];
                EnvironmentConditions[2].Modifiers[0].Object =ConditionTokens[2];
                EnvironmentConditions[2].Modifiers[0].Abilities[0].Type =AbilityBases[51];
                // Condition 3 points at effect 4 and gets no Modifiers slot in this method, unlike
                // conditions 0 to 2.
                EnvironmentConditions[3].Abilities[0].Type =AbilityBases[17];
                EnvironmentConditions[3].Abilities[0].Object =EnviromentalEffects[4];
            }
            catch(Exception e)
            {
                // Catches every Exception type, records the message plus stack trace through
                // Error.AddError, and returns normally, so the caller cannot tell from the call
                // that links were left unset. Because all lines look alike, the stack trace is
                // what identifies the failing assignment. Everything written before the failure
                // stays written, so the tables can end up partly linked.
                Error.AddError(e.Message + " Source = " + e.StackTrace, "");
            }
        }
    }
}
