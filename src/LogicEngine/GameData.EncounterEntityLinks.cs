/*
 * Links the static tables of the partial GameData class to one another in a single method,
 * InitValues4. It reads entries from shared tables such as AbilityBases, ConditionTokens,
 * DeathTypes, LootTables, Essences and EnemySpells, and stores them into fixed slots of
 * EnvironmentConditions and EncounterEntities. Nothing is computed: every statement is one
 * assignment with literal indices, so the result depends entirely on those tables and their nested
 * arrays having been filled before this method runs. Environment conditions 3 to 7 are linked
 * first, and several encounter entities later point back at conditions 4, 5 and 7 as
 * starting-ability objects. Any exception stops the remaining assignments and is passed to
 * Error.AddError instead of reaching the caller.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace LogicEngine
{
    public static partial class GameData
    {
        #region
        /// <summary>
        /// Links the environment conditions and encounter entities to shared entries in the other
        /// tables. Every assignment indexes fixed slots, so each table and each nested array
        /// (Modifiers, Abilities, Effects, Attacks, Immune, StartAbilities, Tags, RetreatPenalty)
        /// must already exist with enough elements before this runs. Elements that hold references
        /// must also be non-null. A missing slot throws, and the catch below ends the whole method.
        /// </summary>
        public static void InitValues4()
        {
            // One try block covers every assignment. The first exception skips all the lines after
            // it, but the lines before it stay assigned. A load failure can therefore leave the
            // later entities partly linked or not linked at all, and the game keeps running.
            try
            {
                // Modifiers[0] of each environment condition pairs a condition token with an
                // ability of base 51. Conditions 3 to 7 all use this shape, and only the token
                // index differs.
                EnvironmentConditions[3].Modifiers[0].Object = ConditionTokens[3];
                // On all five conditions, only Type is written on the modifier's inner ability,
                // never Object, so Modifiers[0] and its Abilities[0] must already exist on each of
                // conditions 3 to 7. AbilityBases is read here at index 51 and later at indices up
                // to 102, in entity 29's base-102 ability, so that table needs at least 103
                // entries for the method to reach its end.
                EnvironmentConditions[3].Modifiers[0].Abilities[0].Type = AbilityBases[51];
                // Conditions 4 to 7 also get Abilities[0] of base 17, and its Object is one of the
                // EnviromentalEffects entries. Condition 3 gets no Abilities[0] link here, only
                // its modifier.
                EnvironmentConditions[4].Abilities[0].Type = AbilityBases[17];
                // EnviromentalEffects[7] is referenced only by this condition. The method also
                // reads EnviromentalEffects entries 2 (condition 5 and entity 29), 5 (entity 0), 8
                // (conditions 6 and 7) and 13 (entity 21), so the table must hold at least 14
                // entries.
                EnvironmentConditions[4].Abilities[0].Object = EnviromentalEffects[7];
                // ConditionTokens[6] has several roles in this method. It is the modifier token
                // here, an Immune entry for most entities, the retreat penalty of entities 8, 9,
                // 10, 23 and 32, and the token of Effects[3] in entities 9 and 10.
                EnvironmentConditions[4].Modifiers[0].Object = ConditionTokens[6];
                // Condition 4 is linked here, before entities 9 and 10 take it as their
                // starting-ability object further down. Its ability and modifier links are
                // therefore already in place when those lines read EnvironmentConditions[4].
                EnvironmentConditions[4].Modifiers[0].Abilities[0].Type = AbilityBases[51];
                // Condition 5 is used as a starting ability by entities 12 and 13, so changing it
                // affects both of those entities.
                EnvironmentConditions[5].Abilities[0].Type = AbilityBases[17];
                EnvironmentConditions[5].Abilities[0].Object = EnviromentalEffects[2];
                // Condition 5 is the only condition whose modifier token is ConditionTokens[19].
                // In the entity section, token 19 recurs as an effect token, an Immune entry and a
                // retreat penalty, so a change to that token entry reaches well beyond this
                // condition.
                EnvironmentConditions[5].Modifiers[0].Object = ConditionTokens[19];
                EnvironmentConditions[5].Modifiers[0].Abilities[0].Type = AbilityBases[51];
                // Conditions 6 and 7 both point at EnviromentalEffects[8], but their modifier
                // tokens differ (3 and 5).
                EnvironmentConditions[6].Abilities[0].Type = AbilityBases[17];
                EnvironmentConditions[6].Abilities[0].Object = EnviromentalEffects[8];
                // Conditions 3 and 6 share modifier token 3, but only condition 6 also gets the
                // base-17 ability. No entity in this method references condition 3 or condition 6
                // as an object; only conditions 4, 5 and 7 are referenced.
                EnvironmentConditions[6].Modifiers[0].Object = ConditionTokens[3];
                EnvironmentConditions[6].Modifiers[0].Abilities[0].Type = AbilityBases[51];
                // Condition 7 is used as a starting ability by entities 20 and 22.
                EnvironmentConditions[7].Abilities[0].Type = AbilityBases[17];
                EnvironmentConditions[7].Abilities[0].Object = EnviromentalEffects[8];
                EnvironmentConditions[7].Modifiers[0].Object = ConditionTokens[5];
                // ConditionTokens[5], the modifier token of condition 7, is also the retreat
                // penalty of entities 17 to 22 and 34 (in its second slot for entity 21). Entities
                // 20 and 22 start with this condition.
                EnvironmentConditions[7].Modifiers[0].Abilities[0].Type = AbilityBases[51];
                // Entity 0 is the only entity here whose effects use base 29 with a NewCharacters
                // entry, and its death type is DeathTypes[3]. Effects[0] and Effects[1] differ
                // only in their token (7 against 4).
                EncounterEntities[0].Effects[0].Token = ConditionTokens[7];
                // Entity indices run from 0 to 36 with no gaps, so EncounterEntities must hold at
                // least 37 entries. Each effect of entity 0 writes Abilities slots 0, 1 and 2, so
                // both Effects[0] and Effects[1] need Abilities arrays of length three or more.
                EncounterEntities[0].Effects[0].Abilities[0].Type = AbilityBases[22];
                // Only entities 0 and 5 read DeathTypes[3]. Most other effects use DeathTypes[0],
                // and entries 1, 5 and 7 appear in particular entities. The table is read up to
                // index 7, so it needs at least eight entries.
                EncounterEntities[0].Effects[0].Abilities[0].Object = DeathTypes[3];
                EncounterEntities[0].Effects[0].Abilities[1].Type = AbilityBases[29];
                // NewCharacters[0] is the only NewCharacters entry read in this method, and both
                // of entity 0's effects point at it, so that table must hold at least one entry
                // before this runs.
                EncounterEntities[0].Effects[0].Abilities[1].Object = NewCharacters[0];
                // Only Type is set for this ability, so Object keeps whatever value it held before
                // this method ran. The same holds wherever base 69, 24, 75, 97 or 96 appears with
                // no Object line.
                EncounterEntities[0].Effects[0].Abilities[2].Type = AbilityBases[69];
                // Effects[1] writes the same three abilities with the same objects as Effects[0].
                // Any change to entity 0's DeathTypes, NewCharacters or base-69 links therefore
                // has to be made in both effects.
                EncounterEntities[0].Effects[1].Token = ConditionTokens[4];
                EncounterEntities[0].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[0].Effects[1].Abilities[0].Object = DeathTypes[3];
                EncounterEntities[0].Effects[1].Abilities[1].Type = AbilityBases[29];
                EncounterEntities[0].Effects[1].Abilities[1].Object = NewCharacters[0];
                // Entity 0 writes no Immune, Tags or RetreatPenalty entries, so those arrays are
                // never indexed for it and their state does not matter here. The same holds for
                // Immune on entity 30 and RetreatPenalty on entities 4, 5 and 36.
                EncounterEntities[0].Effects[1].Abilities[2].Type = AbilityBases[69];
                // Attacks fill consecutive slots from 0. Entity 0 uses four consecutive spell
                // indices, 29 to 32.
                EncounterEntities[0].Attacks[0].Spell = EnemySpells[29];
                EncounterEntities[0].Attacks[1].Spell = EnemySpells[30];
                EncounterEntities[0].Attacks[2].Spell = EnemySpells[31];
                // Four attacks is the most any entity writes here; the others write one to three,
                // so entity 0 is the only entity whose Attacks array must hold four elements.
                // EnemySpells is read up to index 95 (entity 9), so it needs at least 96 entries.
                EncounterEntities[0].Attacks[3].Spell = EnemySpells[32];
                // Base 17 takes an EnviromentalEffects entry as its Object both here and in
                // conditions 4 to 7. Entities 9, 10, 12, 13, 20 and 22 instead use base 17 with an
                // EnvironmentConditions entry.
                EncounterEntities[0].StartAbilities[0].Type = AbilityBases[17];
                // Entity 0's only starting ability is base 17 with an EnviromentalEffects entry.
                // Entities 21 and 29 also use base 17 with such an entry, but each pairs it with a
                // base-4 token, in opposite slots: slot 0 for entity 21 and slot 1 for entity 29.
                EncounterEntities[0].StartAbilities[0].Object = EnviromentalEffects[5];
                // Most entities from here on share one effect shape: a condition token, then base
                // 22 with a DeathTypes entry, optional base 28 with a LootTables entry, and base
                // 68 with an Essences entry. The abilities are written in slot order, so the slot
                // numbers must match how the Abilities array was sized.
                EncounterEntities[1].Effects[0].Token = ConditionTokens[2];
                EncounterEntities[1].Effects[0].Abilities[0].Type = AbilityBases[22];
                // Entity 1 has no loot ability, so each of its effects fills only slots 0 and 1,
                // and the essence ability sits in slot 1 rather than slot 2. Nearly every effect
                // in this method uses Essences[0]; only entity 30 reads Essences[1] and
                // Essences[2].
                EncounterEntities[1].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[1].Effects[0].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[1].Effects[0].Abilities[1].Object = Essences[0];
                // Effects[1] is identical to Effects[0] except for its token (1 instead of 2), so
                // both tokens lead to the same DeathTypes[0] and Essences[0] pair for this entity.
                EncounterEntities[1].Effects[1].Token = ConditionTokens[1];
                EncounterEntities[1].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[1].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[1].Effects[1].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[1].Effects[1].Abilities[1].Object = Essences[0];
                // In this effect the first ability uses base 24 with DeathTypes[7] instead of base
                // 22. The same pairing appears in entities 2 and 25.
                EncounterEntities[1].Effects[2].Token = ConditionTokens[19];
                EncounterEntities[1].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[1].Effects[2].Abilities[0].Object = DeathTypes[7];
                EncounterEntities[1].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[1].Effects[2].Abilities[1].Object = Essences[0];
                // The spell indices are not consecutive here (73 then 75). Each slot names its
                // spell directly, with no range implied.
                EncounterEntities[1].Attacks[0].Spell = EnemySpells[73];
                EncounterEntities[1].Attacks[1].Spell = EnemySpells[75];
                // Immune entries are stored as direct token references. The set 5, 6 and 20 is
                // shared by most entities, but the exact list varies per entity.
                EncounterEntities[1].Immune[0] = ConditionTokens[5];
                EncounterEntities[1].Immune[1] = ConditionTokens[6];
                // Entity 1 writes no StartAbilities or Tags, so those arrays are never indexed for
                // it. Its record ends with the single RetreatPenalty line that follows.
                EncounterEntities[1].Immune[2] = ConditionTokens[20];
                // RetreatPenalty[0] sets only Type, and it holds a condition token.
                EncounterEntities[1].RetreatPenalty[0].Type = ConditionTokens[2];
                // Entity 2 differs from entity 1 in three ways: Effects[0] adds a loot ability in
                // the middle slot, its spells are 76 and 77, and its immunities add token 2.
                EncounterEntities[2].Effects[0].Token = ConditionTokens[0];
                EncounterEntities[2].Effects[0].Abilities[0].Type = AbilityBases[22];
                // Apart from entity 21, DeathTypes[1] is only ever paired with token 0 (entities
                // 2, 3, 6, 8, 9, 10, 22, 30 and 35). In entity 21 it sits in the token-1 effect.
                // Entities 5, 33 and 34 pair token 0 with other death types.
                EncounterEntities[2].Effects[0].Abilities[0].Object = DeathTypes[1];
                EncounterEntities[2].Effects[0].Abilities[1].Type = AbilityBases[28];
                // LootTables[62] is shared by the token-0 effect of entities 2, 3, 6, 9 and 22.
                // Changing that table changes the drops for all of them.
                EncounterEntities[2].Effects[0].Abilities[1].Object = LootTables[62];
                // With loot in slot 1, the essence ability moves to slot 2. This effect therefore
                // needs three Abilities slots, while entity 2's Effects[1] and Effects[2] need
                // only two. An Abilities array sized for two elements would throw here and skip
                // every later link.
                EncounterEntities[2].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[2].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[2].Effects[1].Token = ConditionTokens[1];
                EncounterEntities[2].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[2].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[2].Effects[1].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[2].Effects[1].Abilities[1].Object = Essences[0];
                EncounterEntities[2].Effects[2].Token = ConditionTokens[19];
                EncounterEntities[2].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[2].Effects[2].Abilities[0].Object = DeathTypes[7];
                EncounterEntities[2].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[2].Effects[2].Abilities[1].Object = Essences[0];
                EncounterEntities[2].Attacks[0].Spell = EnemySpells[76];
                // Entity 2's spells 76 and 77 are both different from entity 1's spells 73 and 75,
                // so the two entities share no attack.
                EncounterEntities[2].Attacks[1].Spell = EnemySpells[77];
                EncounterEntities[2].Immune[0] = ConditionTokens[5];
                EncounterEntities[2].Immune[1] = ConditionTokens[6];
                EncounterEntities[2].Immune[2] = ConditionTokens[20];
                // Entity 2 is immune to token 2 and also lists token 2 as its retreat penalty. The
                // two fields are set independently.
                EncounterEntities[2].Immune[3] = ConditionTokens[2];
                EncounterEntities[2].RetreatPenalty[0].Type = ConditionTokens[2];
                // Entity 3 has the same effects as entity 2, but in a different slot order (tokens
                // 2, 0, 1 against 0, 1, 19). Code that walks Effects in order will see them in
                // that order.
                EncounterEntities[3].Effects[0].Token = ConditionTokens[2];
                // Entity 3's token-0 and token-1 effects match entity 2's Effects[0] and
                // Effects[1]. However, its Effects[0] is keyed by token 2, with base 22,
                // DeathTypes[0] and no loot, and it has no base-24 effect at all.
                EncounterEntities[3].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[3].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[3].Effects[0].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[3].Effects[0].Abilities[1].Object = Essences[0];
                EncounterEntities[3].Effects[1].Token = ConditionTokens[0];
                EncounterEntities[3].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[3].Effects[1].Abilities[0].Object = DeathTypes[1];
                EncounterEntities[3].Effects[1].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[3].Effects[1].Abilities[1].Object = LootTables[62];
                EncounterEntities[3].Effects[1].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[3].Effects[1].Abilities[2].Object = Essences[0];
                EncounterEntities[3].Effects[2].Token = ConditionTokens[1];
                EncounterEntities[3].Effects[2].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[3].Effects[2].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[3].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[3].Effects[2].Abilities[1].Object = Essences[0];
                // Entity 3 writes three attacks (spells 74, 79 and 80), so its Attacks array needs
                // at least three elements, one more than entities 1 and 2.
                EncounterEntities[3].Attacks[0].Spell = EnemySpells[74];
                EncounterEntities[3].Attacks[1].Spell = EnemySpells[79];
                EncounterEntities[3].Attacks[2].Spell = EnemySpells[80];
                EncounterEntities[3].Immune[0] = ConditionTokens[5];
                EncounterEntities[3].Immune[1] = ConditionTokens[6];
                EncounterEntities[3].Immune[2] = ConditionTokens[20];
                // Entity 3's fourth immunity is token 19, where entity 2's is token 2. Both
                // therefore need four Immune slots, but they differ in that last one.
                EncounterEntities[3].Immune[3] = ConditionTokens[19];
                // Base 4 takes a condition token as its Object. Entity 3 starts with
                // ConditionTokens[8], which is also the starting token of entities 21, 26 to 29,
                // 31 and 36.
                EncounterEntities[3].StartAbilities[0].Type = AbilityBases[4];
                EncounterEntities[3].StartAbilities[0].Object = ConditionTokens[8];
                // Tags come from Dictionary.Tags, not from the GameData tables. Tags[10] is shared
                // by entities 3, 21, 26 and 28.
                EncounterEntities[3].Tags[0] = Dictionary.Tags[10];
                // For entity 3, token 2 is both the retreat penalty and the Effects[0] token, yet
                // it is not in this entity's Immune list.
                EncounterEntities[3].RetreatPenalty[0].Type = ConditionTokens[2];
                // In entity 4, base 22 has its Type set but no Object in all three effects, unlike
                // most entities here, where a DeathTypes entry follows. Each effect ends with a
                // base-69 ability.
                EncounterEntities[4].Effects[0].Token = ConditionTokens[1];
                EncounterEntities[4].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[4].Effects[0].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[4].Effects[0].Abilities[1].Object = Essences[0];
                // Base 69 sits in different slots from entity to entity. It is in slot 2 here and
                // in entities 0 and 28, slot 1 in entity 5, slot 5 in entity 26 and in two of
                // entity 29's effects, slot 6 in entity 29's token-7 effect, and slot 1 or 2 in
                // entity 21. No single slot index finds it for every entity.
                EncounterEntities[4].Effects[0].Abilities[2].Type = AbilityBases[69];
                EncounterEntities[4].Effects[1].Token = ConditionTokens[7];
                EncounterEntities[4].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[4].Effects[1].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[4].Effects[1].Abilities[1].Object = Essences[0];
                EncounterEntities[4].Effects[1].Abilities[2].Type = AbilityBases[69];
                EncounterEntities[4].Effects[2].Token = ConditionTokens[2];
                EncounterEntities[4].Effects[2].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[4].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[4].Effects[2].Abilities[1].Object = Essences[0];
                // All three of entity 4's effects end with base 69 in slot 2, so each needs three
                // Abilities slots, even though only slot 1 gets an Object.
                EncounterEntities[4].Effects[2].Abilities[2].Type = AbilityBases[69];
                // Entity 4 has a single attack, so only Attacks[0] is written.
                EncounterEntities[4].Attacks[0].Spell = EnemySpells[25];
                EncounterEntities[4].Immune[0] = ConditionTokens[5];
                EncounterEntities[4].Immune[1] = ConditionTokens[6];
                EncounterEntities[4].Immune[2] = ConditionTokens[20];
                // After this, entity 4 writes only its starting ability. Like entities 0, 5 and
                // 36, it has no RetreatPenalty line.
                EncounterEntities[4].Immune[3] = ConditionTokens[19];
                // Entity 4 starts with ConditionTokens[10], which is not used as a starting token
                // by any other entity here.
                EncounterEntities[4].StartAbilities[0].Type = AbilityBases[4];
                EncounterEntities[4].StartAbilities[0].Object = ConditionTokens[10];
                // Entity 5 has no essence or loot abilities. Each of its effects is base 22 with
                // DeathTypes[3], followed by base 69.
                EncounterEntities[5].Effects[0].Token = ConditionTokens[1];
                // Entity 5's three effects, keyed by tokens 1, 0 and 7, are identical apart from
                // their token, and each needs two Abilities slots.
                EncounterEntities[5].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[5].Effects[0].Abilities[0].Object = DeathTypes[3];
                EncounterEntities[5].Effects[0].Abilities[1].Type = AbilityBases[69];
                EncounterEntities[5].Effects[1].Token = ConditionTokens[0];
                EncounterEntities[5].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[5].Effects[1].Abilities[0].Object = DeathTypes[3];
                EncounterEntities[5].Effects[1].Abilities[1].Type = AbilityBases[69];
                EncounterEntities[5].Effects[2].Token = ConditionTokens[7];
                EncounterEntities[5].Effects[2].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[5].Effects[2].Abilities[0].Object = DeathTypes[3];
                EncounterEntities[5].Effects[2].Abilities[1].Type = AbilityBases[69];
                // Spells 26 and 27 fall between entity 4's spell 25 and entity 0's spells 29 to
                // 32. Each attack slot is still an independent assignment, with no range implied.
                EncounterEntities[5].Attacks[0].Spell = EnemySpells[26];
                EncounterEntities[5].Attacks[1].Spell = EnemySpells[27];
                // Entity 5 has five immunities, so Immune needs at least five slots. Entities 11,
                // 12, 13, 18 to 21 and 29 fill five slots as well.
                EncounterEntities[5].Immune[0] = ConditionTokens[5];
                EncounterEntities[5].Immune[1] = ConditionTokens[6];
                EncounterEntities[5].Immune[2] = ConditionTokens[20];
                EncounterEntities[5].Immune[3] = ConditionTokens[2];
                // Entity 5 writes no StartAbilities, Tags or RetreatPenalty, so its record ends
                // here with its fifth immunity.
                EncounterEntities[5].Immune[4] = ConditionTokens[19];
                // Entity 6 matches entity 2 in its effects, except that the base-24 ability in
                // Effects[2] has no DeathTypes Object.
                EncounterEntities[6].Effects[0].Token = ConditionTokens[0];
                EncounterEntities[6].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[6].Effects[0].Abilities[0].Object = DeathTypes[1];
                EncounterEntities[6].Effects[0].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[6].Effects[0].Abilities[1].Object = LootTables[62];
                EncounterEntities[6].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[6].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[6].Effects[1].Token = ConditionTokens[1];
                EncounterEntities[6].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[6].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[6].Effects[1].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[6].Effects[1].Abilities[1].Object = Essences[0];
                EncounterEntities[6].Effects[2].Token = ConditionTokens[19];
                EncounterEntities[6].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[6].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[6].Effects[2].Abilities[1].Object = Essences[0];
                // Spells 53 and 54 here and spell 55 in entity 7 are consecutive indices split
                // across two entities.
                EncounterEntities[6].Attacks[0].Spell = EnemySpells[53];
                EncounterEntities[6].Attacks[1].Spell = EnemySpells[54];
                EncounterEntities[6].Immune[0] = ConditionTokens[5];
                EncounterEntities[6].Immune[1] = ConditionTokens[6];
                EncounterEntities[6].Immune[2] = ConditionTokens[20];
                EncounterEntities[6].Immune[3] = ConditionTokens[2];
                // Entity 6 has no StartAbilities. Like entity 2, it ends with token 2 as both its
                // fourth immunity and its retreat penalty.
                EncounterEntities[6].RetreatPenalty[0].Type = ConditionTokens[2];
                // Entity 7 has one attack and three immunities, and gets no loot abilities.
                EncounterEntities[7].Effects[0].Token = ConditionTokens[2];
                EncounterEntities[7].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[7].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[7].Effects[0].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[7].Effects[0].Abilities[1].Object = Essences[0];
                EncounterEntities[7].Effects[1].Token = ConditionTokens[1];
                EncounterEntities[7].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[7].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[7].Effects[1].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[7].Effects[1].Abilities[1].Object = Essences[0];
                EncounterEntities[7].Effects[2].Token = ConditionTokens[19];
                // Entity 7's Effects[0] and Effects[1] are entity 1's token-2 and token-1 effects
                // unchanged. Its Effects[2] is the token-19 base-24 effect with no death type.
                EncounterEntities[7].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[7].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[7].Effects[2].Abilities[1].Object = Essences[0];
                EncounterEntities[7].Attacks[0].Spell = EnemySpells[55];
                EncounterEntities[7].Immune[0] = ConditionTokens[5];
                EncounterEntities[7].Immune[1] = ConditionTokens[6];
                EncounterEntities[7].Immune[2] = ConditionTokens[20];
                EncounterEntities[7].RetreatPenalty[0].Type = ConditionTokens[2];
                // Entity 8 puts its loot ability last (slot 2), after the essence ability, whereas
                // most entities use slot 1. Any code that expects loot at a fixed slot will differ
                // for this entity.
                EncounterEntities[8].Effects[0].Token = ConditionTokens[2];
                EncounterEntities[8].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[8].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[8].Effects[0].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[8].Effects[0].Abilities[1].Object = Essences[0];
                EncounterEntities[8].Effects[0].Abilities[2].Type = AbilityBases[28];
                // Only entity 8 uses LootTables[33]. LootTables[36], used in Effects[2], also
                // serves the token-19 effects of entities 9 and 10. Across the method LootTables
                // is read up to index 63, so the table needs at least 64 entries.
                EncounterEntities[8].Effects[0].Abilities[2].Object = LootTables[33];
                EncounterEntities[8].Effects[1].Token = ConditionTokens[0];
                EncounterEntities[8].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[8].Effects[1].Abilities[0].Object = DeathTypes[1];
                EncounterEntities[8].Effects[1].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[8].Effects[1].Abilities[1].Object = Essences[0];
                // Here base 28 has its Type set but no LootTables Object, while the matching
                // abilities in Effects[0] and Effects[2] have one.
                EncounterEntities[8].Effects[1].Abilities[2].Type = AbilityBases[28];
                EncounterEntities[8].Effects[2].Token = ConditionTokens[19];
                EncounterEntities[8].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[8].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[8].Effects[2].Abilities[1].Object = Essences[0];
                EncounterEntities[8].Effects[2].Abilities[2].Type = AbilityBases[28];
                EncounterEntities[8].Effects[2].Abilities[2].Object = LootTables[36];
                EncounterEntities[8].Attacks[0].Spell = EnemySpells[91];
                EncounterEntities[8].Attacks[1].Spell = EnemySpells[92];
                EncounterEntities[8].Immune[0] = ConditionTokens[5];
                // Entity 8 is immune only to tokens 5 and 20, and token 6, its retreat penalty, is
                // left out of the Immune list. Entities 9 and 10 repeat this exact pair of
                // immunities and this retreat penalty.
                EncounterEntities[8].Immune[1] = ConditionTokens[20];
                // Entities 8, 9, 10, 23 and 32 use ConditionTokens[6] as their retreat penalty
                // rather than token 2.
                EncounterEntities[8].RetreatPenalty[0].Type = ConditionTokens[6];
                // Entities 9 and 10 have a fourth effect, so Effects needs at least four slots for
                // them.
                EncounterEntities[9].Effects[0].Token = ConditionTokens[2];
                EncounterEntities[9].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[9].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[9].Effects[0].Abilities[1].Type = AbilityBases[28];
                // Only entity 9 uses LootTables[34] and only entity 10 uses LootTables[35], each
                // on the token-2 effect, so these two tables are one of the loot differences
                // between the two entities.
                EncounterEntities[9].Effects[0].Abilities[1].Object = LootTables[34];
                EncounterEntities[9].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[9].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[9].Effects[1].Token = ConditionTokens[0];
                EncounterEntities[9].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[9].Effects[1].Abilities[0].Object = DeathTypes[1];
                EncounterEntities[9].Effects[1].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[9].Effects[1].Abilities[1].Object = LootTables[62];
                EncounterEntities[9].Effects[1].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[9].Effects[1].Abilities[2].Object = Essences[0];
                EncounterEntities[9].Effects[2].Token = ConditionTokens[19];
                EncounterEntities[9].Effects[2].Abilities[0].Type = AbilityBases[24];
                // In this token-19 effect, loot is slot 1 and essence is slot 2. In entity 8's
                // token-19 effect, essence is slot 1 and loot is slot 2. Both point at
                // LootTables[36].
                EncounterEntities[9].Effects[2].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[9].Effects[2].Abilities[1].Object = LootTables[36];
                EncounterEntities[9].Effects[2].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[9].Effects[2].Abilities[2].Object = Essences[0];
                // This fourth effect maps token 6 to a base-3 ability whose Object is another
                // condition token (2), not a death, loot or essence entry. Entity 36 uses the same
                // pattern with token 27.
                EncounterEntities[9].Effects[3].Token = ConditionTokens[6];
                EncounterEntities[9].Effects[3].Abilities[0].Type = AbilityBases[3];
                EncounterEntities[9].Effects[3].Abilities[0].Object = ConditionTokens[2];
                // Spells are written out of numeric order (95, 90, 89), so Attacks[0] holds spell
                // 95. The array keeps slot order, not index order.
                EncounterEntities[9].Attacks[0].Spell = EnemySpells[95];
                EncounterEntities[9].Attacks[1].Spell = EnemySpells[90];
                EncounterEntities[9].Attacks[2].Spell = EnemySpells[89];
                EncounterEntities[9].Immune[0] = ConditionTokens[5];
                EncounterEntities[9].Immune[1] = ConditionTokens[20];
                // The starting ability points at EnvironmentConditions[4], which is linked at the
                // top of this method. Both entities 9 and 10 share that object.
                EncounterEntities[9].StartAbilities[0].Type = AbilityBases[17];
                EncounterEntities[9].StartAbilities[0].Object = EnvironmentConditions[4];
                // Entity 9 has no Tags, and its record ends with its token-6 retreat penalty.
                EncounterEntities[9].RetreatPenalty[0].Type = ConditionTokens[6];
                // Entity 10 mirrors entity 9 but uses different loot tables (35 and 63) and spells
                // (88 and 94).
                EncounterEntities[10].Effects[0].Token = ConditionTokens[2];
                EncounterEntities[10].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[10].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[10].Effects[0].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[10].Effects[0].Abilities[1].Object = LootTables[35];
                EncounterEntities[10].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[10].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[10].Effects[1].Token = ConditionTokens[0];
                EncounterEntities[10].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[10].Effects[1].Abilities[0].Object = DeathTypes[1];
                EncounterEntities[10].Effects[1].Abilities[1].Type = AbilityBases[28];
                // LootTables[63] on this token-0 effect is also used by entities 30, 33, 34 and
                // 35, so a change to that table reaches five entities.
                EncounterEntities[10].Effects[1].Abilities[1].Object = LootTables[63];
                EncounterEntities[10].Effects[1].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[10].Effects[1].Abilities[2].Object = Essences[0];
                EncounterEntities[10].Effects[2].Token = ConditionTokens[19];
                EncounterEntities[10].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[10].Effects[2].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[10].Effects[2].Abilities[1].Object = LootTables[36];
                EncounterEntities[10].Effects[2].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[10].Effects[2].Abilities[2].Object = Essences[0];
                EncounterEntities[10].Effects[3].Token = ConditionTokens[6];
                EncounterEntities[10].Effects[3].Abilities[0].Type = AbilityBases[3];
                EncounterEntities[10].Effects[3].Abilities[0].Object = ConditionTokens[2];
                // Entity 10 has two attacks where entity 9 has three, so only Attacks[0] and
                // Attacks[1] are written here.
                EncounterEntities[10].Attacks[0].Spell = EnemySpells[88];
                EncounterEntities[10].Attacks[1].Spell = EnemySpells[94];
                EncounterEntities[10].Immune[0] = ConditionTokens[5];
                EncounterEntities[10].Immune[1] = ConditionTokens[20];
                EncounterEntities[10].StartAbilities[0].Type = AbilityBases[17];
                EncounterEntities[10].StartAbilities[0].Object = EnvironmentConditions[4];
                EncounterEntities[10].RetreatPenalty[0].Type = ConditionTokens[6];
                // Entities 11 to 13 share Effects[1] (token 7, DeathTypes[5], LootTables[44]) and
                // Effects[2] (token 0, base 24, LootTables[48]). They differ in Effects[0], which
                // uses loot tables 45, 46 and 47 in turn.
                EncounterEntities[11].Effects[0].Token = ConditionTokens[4];
                // Entities 11 to 13 key Effects[0] to token 4 with DeathTypes[0]. Token 4 also
                // appears with base 22 in entities 0, 21 and 36, and with base 24 in entities 18
                // to 20.
                EncounterEntities[11].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[11].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[11].Effects[0].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[11].Effects[0].Abilities[1].Object = LootTables[45];
                EncounterEntities[11].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[11].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[11].Effects[1].Token = ConditionTokens[7];
                EncounterEntities[11].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[11].Effects[1].Abilities[0].Object = DeathTypes[5];
                EncounterEntities[11].Effects[1].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[11].Effects[1].Abilities[1].Object = LootTables[44];
                EncounterEntities[11].Effects[1].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[11].Effects[1].Abilities[2].Object = Essences[0];
                EncounterEntities[11].Effects[2].Token = ConditionTokens[0];
                // Entities 11 to 13 key their base-24 effect to token 0. Entities 2, 3 and 6
                // instead pair token 0 with base 22 and DeathTypes[1].
                EncounterEntities[11].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[11].Effects[2].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[11].Effects[2].Abilities[1].Object = LootTables[48];
                EncounterEntities[11].Effects[2].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[11].Effects[2].Abilities[2].Object = Essences[0];
                // Spells 85 and 84 are written higher index first, so Attacks[0] is spell 85.
                EncounterEntities[11].Attacks[0].Spell = EnemySpells[85];
                EncounterEntities[11].Attacks[1].Spell = EnemySpells[84];
                EncounterEntities[11].Immune[0] = ConditionTokens[5];
                EncounterEntities[11].Immune[1] = ConditionTokens[6];
                EncounterEntities[11].Immune[2] = ConditionTokens[20];
                EncounterEntities[11].Immune[3] = ConditionTokens[2];
                // Entity 11 writes no StartAbilities, unlike entities 12 and 13, which start with
                // EnvironmentConditions[5].
                EncounterEntities[11].Immune[4] = ConditionTokens[19];
                // The retreat penalty here is token 19, which is also one of this entity's
                // immunities.
                EncounterEntities[11].RetreatPenalty[0].Type = ConditionTokens[19];
                // Entity 12 differs from entity 11 only in three ways: LootTables[46] on
                // Effects[0], spells 83 and 86, and its added starting ability. Its other effects,
                // its immunities and its token-19 retreat penalty are the same.
                EncounterEntities[12].Effects[0].Token = ConditionTokens[4];
                EncounterEntities[12].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[12].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[12].Effects[0].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[12].Effects[0].Abilities[1].Object = LootTables[46];
                EncounterEntities[12].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[12].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[12].Effects[1].Token = ConditionTokens[7];
                EncounterEntities[12].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[12].Effects[1].Abilities[0].Object = DeathTypes[5];
                EncounterEntities[12].Effects[1].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[12].Effects[1].Abilities[1].Object = LootTables[44];
                EncounterEntities[12].Effects[1].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[12].Effects[1].Abilities[2].Object = Essences[0];
                EncounterEntities[12].Effects[2].Token = ConditionTokens[0];
                EncounterEntities[12].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[12].Effects[2].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[12].Effects[2].Abilities[1].Object = LootTables[48];
                EncounterEntities[12].Effects[2].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[12].Effects[2].Abilities[2].Object = Essences[0];
                EncounterEntities[12].Attacks[0].Spell = EnemySpells[83];
                EncounterEntities[12].Attacks[1].Spell = EnemySpells[86];
                EncounterEntities[12].Immune[0] = ConditionTokens[5];
                EncounterEntities[12].Immune[1] = ConditionTokens[6];
                EncounterEntities[12].Immune[2] = ConditionTokens[20];
                EncounterEntities[12].Immune[3] = ConditionTokens[2];
                EncounterEntities[12].Immune[4] = ConditionTokens[19];
                // Entities 12 and 13 both start with EnvironmentConditions[5], so edits to
                // condition 5 above reach both.
                EncounterEntities[12].StartAbilities[0].Type = AbilityBases[17];
                EncounterEntities[12].StartAbilities[0].Object = EnvironmentConditions[5];
                EncounterEntities[12].RetreatPenalty[0].Type = ConditionTokens[19];
                // Entity 13 matches entity 12 except for LootTables[47], spells 81 and 87, and a
                // retreat penalty of token 2 instead of 19.
                EncounterEntities[13].Effects[0].Token = ConditionTokens[4];
                EncounterEntities[13].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[13].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[13].Effects[0].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[13].Effects[0].Abilities[1].Object = LootTables[47];
                EncounterEntities[13].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[13].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[13].Effects[1].Token = ConditionTokens[7];
                EncounterEntities[13].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[13].Effects[1].Abilities[0].Object = DeathTypes[5];
                EncounterEntities[13].Effects[1].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[13].Effects[1].Abilities[1].Object = LootTables[44];
                EncounterEntities[13].Effects[1].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[13].Effects[1].Abilities[2].Object = Essences[0];
                EncounterEntities[13].Effects[2].Token = ConditionTokens[0];
                EncounterEntities[13].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[13].Effects[2].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[13].Effects[2].Abilities[1].Object = LootTables[48];
                EncounterEntities[13].Effects[2].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[13].Effects[2].Abilities[2].Object = Essences[0];
                EncounterEntities[13].Attacks[0].Spell = EnemySpells[81];
                EncounterEntities[13].Attacks[1].Spell = EnemySpells[87];
                EncounterEntities[13].Immune[0] = ConditionTokens[5];
                EncounterEntities[13].Immune[1] = ConditionTokens[6];
                EncounterEntities[13].Immune[2] = ConditionTokens[20];
                EncounterEntities[13].Immune[3] = ConditionTokens[2];
                EncounterEntities[13].Immune[4] = ConditionTokens[19];
                EncounterEntities[13].StartAbilities[0].Type = AbilityBases[17];
                EncounterEntities[13].StartAbilities[0].Object = EnvironmentConditions[5];
                EncounterEntities[13].RetreatPenalty[0].Type = ConditionTokens[2];
                // Entities 14 and 15 hold the same two loot effects (LootTables 38 and 37) but in
                // swapped slot order.
                EncounterEntities[14].Effects[0].Token = ConditionTokens[1];
                // DeathTypes[5] appears only on token-7 effects, in entities 11 to 15 and 29. Here
                // the token-1 effect uses DeathTypes[0] with LootTables[38].
                EncounterEntities[14].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[14].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[14].Effects[0].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[14].Effects[0].Abilities[1].Object = LootTables[38];
                EncounterEntities[14].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[14].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[14].Effects[1].Token = ConditionTokens[7];
                EncounterEntities[14].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[14].Effects[1].Abilities[0].Object = DeathTypes[5];
                EncounterEntities[14].Effects[1].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[14].Effects[1].Abilities[1].Object = LootTables[37];
                EncounterEntities[14].Effects[1].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[14].Effects[1].Abilities[2].Object = Essences[0];
                // Token 2 keys the base-24 effect here. It is not one of entity 14's immunities
                // but is its retreat penalty. Entities 15, 23 and 33 also key base 24 to token 2.
                EncounterEntities[14].Effects[2].Token = ConditionTokens[2];
                EncounterEntities[14].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[14].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[14].Effects[2].Abilities[1].Object = Essences[0];
                // Entity 14 writes three spells in the order 51, 50, 52, so its Attacks array
                // needs three elements; entity 15 writes two.
                EncounterEntities[14].Attacks[0].Spell = EnemySpells[51];
                EncounterEntities[14].Attacks[1].Spell = EnemySpells[50];
                EncounterEntities[14].Attacks[2].Spell = EnemySpells[52];
                EncounterEntities[14].Immune[0] = ConditionTokens[5];
                EncounterEntities[14].Immune[1] = ConditionTokens[6];
                EncounterEntities[14].Immune[2] = ConditionTokens[20];
                EncounterEntities[14].Immune[3] = ConditionTokens[19];
                EncounterEntities[14].RetreatPenalty[0].Type = ConditionTokens[2];
                // Entity 15 repeats entity 14 with the first two effects swapped, so its token-7
                // effect comes first. Its attacks are spells 49 and 48, and its immunities and
                // retreat penalty match entity 14's.
                EncounterEntities[15].Effects[0].Token = ConditionTokens[7];
                EncounterEntities[15].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[15].Effects[0].Abilities[0].Object = DeathTypes[5];
                EncounterEntities[15].Effects[0].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[15].Effects[0].Abilities[1].Object = LootTables[37];
                EncounterEntities[15].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[15].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[15].Effects[1].Token = ConditionTokens[1];
                EncounterEntities[15].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[15].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[15].Effects[1].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[15].Effects[1].Abilities[1].Object = LootTables[38];
                EncounterEntities[15].Effects[1].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[15].Effects[1].Abilities[2].Object = Essences[0];
                EncounterEntities[15].Effects[2].Token = ConditionTokens[2];
                EncounterEntities[15].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[15].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[15].Effects[2].Abilities[1].Object = Essences[0];
                EncounterEntities[15].Attacks[0].Spell = EnemySpells[49];
                EncounterEntities[15].Attacks[1].Spell = EnemySpells[48];
                EncounterEntities[15].Immune[0] = ConditionTokens[5];
                EncounterEntities[15].Immune[1] = ConditionTokens[6];
                EncounterEntities[15].Immune[2] = ConditionTokens[20];
                EncounterEntities[15].Immune[3] = ConditionTokens[19];
                EncounterEntities[15].RetreatPenalty[0].Type = ConditionTokens[2];
                // Entities 16 and 17 give the same loot table for both tokens 2 and 5, and neither
                // is immune to token 5.
                EncounterEntities[16].Effects[0].Token = ConditionTokens[2];
                EncounterEntities[16].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[16].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[16].Effects[0].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[16].Effects[0].Abilities[1].Object = LootTables[56];
                EncounterEntities[16].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[16].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[16].Effects[1].Token = ConditionTokens[5];
                EncounterEntities[16].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[16].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[16].Effects[1].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[16].Effects[1].Abilities[1].Object = LootTables[56];
                EncounterEntities[16].Effects[1].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[16].Effects[1].Abilities[2].Object = Essences[0];
                EncounterEntities[16].Effects[2].Token = ConditionTokens[19];
                EncounterEntities[16].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[16].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[16].Effects[2].Abilities[1].Object = Essences[0];
                // Entities 16 and 17 between them use spells 19 to 22: spells 20 and 21 here, and
                // spells 19 and 22 in entity 17.
                EncounterEntities[16].Attacks[0].Spell = EnemySpells[20];
                EncounterEntities[16].Attacks[1].Spell = EnemySpells[21];
                // Immune[0] holds token 6 here, not token 5 as in most entities, so a given token
                // does not always sit in the same Immune slot.
                EncounterEntities[16].Immune[0] = ConditionTokens[6];
                EncounterEntities[16].Immune[1] = ConditionTokens[20];
                EncounterEntities[16].RetreatPenalty[0].Type = ConditionTokens[2];
                // Entity 17 matches entity 16 except for three things: LootTables[57] in place of
                // LootTables[56] on both the token-2 and token-5 effects, its spells, and its
                // retreat penalty.
                EncounterEntities[17].Effects[0].Token = ConditionTokens[2];
                EncounterEntities[17].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[17].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[17].Effects[0].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[17].Effects[0].Abilities[1].Object = LootTables[57];
                EncounterEntities[17].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[17].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[17].Effects[1].Token = ConditionTokens[5];
                EncounterEntities[17].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[17].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[17].Effects[1].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[17].Effects[1].Abilities[1].Object = LootTables[57];
                EncounterEntities[17].Effects[1].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[17].Effects[1].Abilities[2].Object = Essences[0];
                EncounterEntities[17].Effects[2].Token = ConditionTokens[19];
                EncounterEntities[17].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[17].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[17].Effects[2].Abilities[1].Object = Essences[0];
                EncounterEntities[17].Attacks[0].Spell = EnemySpells[19];
                EncounterEntities[17].Attacks[1].Spell = EnemySpells[22];
                EncounterEntities[17].Immune[0] = ConditionTokens[6];
                EncounterEntities[17].Immune[1] = ConditionTokens[20];
                // Entity 17 has token 5 as its retreat penalty even though entity 16, which it
                // otherwise mirrors, uses token 2.
                EncounterEntities[17].RetreatPenalty[0].Type = ConditionTokens[5];
                // Entity 18 has no loot abilities, so its first two effects hold two abilities
                // each and match entity 1's token-2 and token-1 effects.
                EncounterEntities[18].Effects[0].Token = ConditionTokens[2];
                EncounterEntities[18].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[18].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[18].Effects[0].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[18].Effects[0].Abilities[1].Object = Essences[0];
                EncounterEntities[18].Effects[1].Token = ConditionTokens[1];
                EncounterEntities[18].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[18].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[18].Effects[1].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[18].Effects[1].Abilities[1].Object = Essences[0];
                // Entities 18 to 20 use token 4 for their base-24 effect rather than 19. Token 19
                // appears only in their immunities.
                EncounterEntities[18].Effects[2].Token = ConditionTokens[4];
                EncounterEntities[18].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[18].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[18].Effects[2].Abilities[1].Object = Essences[0];
                EncounterEntities[18].Attacks[0].Spell = EnemySpells[62];
                EncounterEntities[18].Attacks[1].Spell = EnemySpells[63];
                EncounterEntities[18].Immune[0] = ConditionTokens[5];
                EncounterEntities[18].Immune[1] = ConditionTokens[6];
                EncounterEntities[18].Immune[2] = ConditionTokens[20];
                // ConditionTokens[27] appears as an immunity only for entities 18 to 21. Entity 36
                // uses it as an effect token.
                EncounterEntities[18].Immune[3] = ConditionTokens[27];
                // ConditionTokens is read up to index 27 (here and in entity 36), so it needs at
                // least 28 entries. Entities 18 to 21 each need five Immune slots, with token 19
                // last.
                EncounterEntities[18].Immune[4] = ConditionTokens[19];
                // Entity 18's retreat penalty, token 5, is also its Immune[0], and entity 18 has
                // no starting ability.
                EncounterEntities[18].RetreatPenalty[0].Type = ConditionTokens[5];
                // Entity 19 follows entity 18's layout but adds LootTables[22] in slot 1 of the
                // token-2 and token-1 effects. This pushes Essences[0] to slot 2 and grows those
                // two Abilities arrays to three elements.
                EncounterEntities[19].Effects[0].Token = ConditionTokens[2];
                EncounterEntities[19].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[19].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[19].Effects[0].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[19].Effects[0].Abilities[1].Object = LootTables[22];
                EncounterEntities[19].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[19].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[19].Effects[1].Token = ConditionTokens[1];
                EncounterEntities[19].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[19].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[19].Effects[1].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[19].Effects[1].Abilities[1].Object = LootTables[22];
                EncounterEntities[19].Effects[1].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[19].Effects[1].Abilities[2].Object = Essences[0];
                EncounterEntities[19].Effects[2].Token = ConditionTokens[4];
                EncounterEntities[19].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[19].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[19].Effects[2].Abilities[1].Object = Essences[0];
                EncounterEntities[19].Attacks[0].Spell = EnemySpells[65];
                EncounterEntities[19].Attacks[1].Spell = EnemySpells[67];
                EncounterEntities[19].Immune[0] = ConditionTokens[5];
                EncounterEntities[19].Immune[1] = ConditionTokens[6];
                EncounterEntities[19].Immune[2] = ConditionTokens[20];
                EncounterEntities[19].Immune[3] = ConditionTokens[27];
                EncounterEntities[19].Immune[4] = ConditionTokens[19];
                // Entity 19 has two retreat penalties, so RetreatPenalty needs at least two slots.
                // Entity 21 also has two.
                EncounterEntities[19].RetreatPenalty[0].Type = ConditionTokens[5];
                // Here RetreatPenalty[0] is token 5 and RetreatPenalty[1] is token 2; entity 21
                // writes the same two tokens in the opposite order.
                EncounterEntities[19].RetreatPenalty[1].Type = ConditionTokens[2];
                // Entity 20 matches entity 19 except for LootTables[23], spells 68 and 69, a
                // single retreat penalty (token 5) and its added starting ability.
                EncounterEntities[20].Effects[0].Token = ConditionTokens[2];
                EncounterEntities[20].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[20].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[20].Effects[0].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[20].Effects[0].Abilities[1].Object = LootTables[23];
                EncounterEntities[20].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[20].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[20].Effects[1].Token = ConditionTokens[1];
                EncounterEntities[20].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[20].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[20].Effects[1].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[20].Effects[1].Abilities[1].Object = LootTables[23];
                EncounterEntities[20].Effects[1].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[20].Effects[1].Abilities[2].Object = Essences[0];
                EncounterEntities[20].Effects[2].Token = ConditionTokens[4];
                EncounterEntities[20].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[20].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[20].Effects[2].Abilities[1].Object = Essences[0];
                EncounterEntities[20].Attacks[0].Spell = EnemySpells[68];
                EncounterEntities[20].Attacks[1].Spell = EnemySpells[69];
                EncounterEntities[20].Immune[0] = ConditionTokens[5];
                EncounterEntities[20].Immune[1] = ConditionTokens[6];
                EncounterEntities[20].Immune[2] = ConditionTokens[20];
                EncounterEntities[20].Immune[3] = ConditionTokens[27];
                EncounterEntities[20].Immune[4] = ConditionTokens[19];
                // Entity 20 starts with EnvironmentConditions[7], which entity 22 shares.
                EncounterEntities[20].StartAbilities[0].Type = AbilityBases[17];
                EncounterEntities[20].StartAbilities[0].Object = EnvironmentConditions[7];
                EncounterEntities[20].RetreatPenalty[0].Type = ConditionTokens[5];
                // Entity 21 adds a base-87 ability pointing at StoryMarkers[14] to all three
                // effects. That story marker is set whichever of those tokens applies.
                EncounterEntities[21].Effects[0].Token = ConditionTokens[2];
                EncounterEntities[21].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[21].Effects[0].Abilities[0].Object = DeathTypes[0];
                // Base 69 takes slot 1 in Effects[0], so the essence ability sits in slot 2 and
                // the story marker in slot 3. Effects[1] puts essence in slot 1 and base 69 in
                // slot 2. Each of entity 21's effects writes four slots, so every Abilities array
                // here needs at least four elements. StoryMarkers is read up to index 14, so it
                // needs at least 15 entries.
                EncounterEntities[21].Effects[0].Abilities[1].Type = AbilityBases[69];
                EncounterEntities[21].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[21].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[21].Effects[0].Abilities[3].Type = AbilityBases[87];
                EncounterEntities[21].Effects[0].Abilities[3].Object = StoryMarkers[14];
                EncounterEntities[21].Effects[1].Token = ConditionTokens[1];
                EncounterEntities[21].Effects[1].Abilities[0].Type = AbilityBases[22];
                // Effects[1] pairs token 1 with DeathTypes[1], while Effects[0] and Effects[2] use
                // DeathTypes[0].
                EncounterEntities[21].Effects[1].Abilities[0].Object = DeathTypes[1];
                EncounterEntities[21].Effects[1].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[21].Effects[1].Abilities[1].Object = Essences[0];
                EncounterEntities[21].Effects[1].Abilities[2].Type = AbilityBases[69];
                EncounterEntities[21].Effects[1].Abilities[3].Type = AbilityBases[87];
                EncounterEntities[21].Effects[1].Abilities[3].Object = StoryMarkers[14];
                EncounterEntities[21].Effects[2].Token = ConditionTokens[4];
                // In Effects[2] the essence ability comes before the death ability, which is the
                // reverse of the slot order in Effects[0] and Effects[1].
                EncounterEntities[21].Effects[2].Abilities[0].Type = AbilityBases[68];
                EncounterEntities[21].Effects[2].Abilities[0].Object = Essences[0];
                EncounterEntities[21].Effects[2].Abilities[1].Type = AbilityBases[22];
                EncounterEntities[21].Effects[2].Abilities[1].Object = DeathTypes[0];
                EncounterEntities[21].Effects[2].Abilities[2].Type = AbilityBases[69];
                EncounterEntities[21].Effects[2].Abilities[3].Type = AbilityBases[87];
                EncounterEntities[21].Effects[2].Abilities[3].Object = StoryMarkers[14];
                // Entity 21 writes three attacks (spells 58, 59 and 61), so Attacks needs three
                // elements.
                EncounterEntities[21].Attacks[0].Spell = EnemySpells[58];
                EncounterEntities[21].Attacks[1].Spell = EnemySpells[59];
                EncounterEntities[21].Attacks[2].Spell = EnemySpells[61];
                EncounterEntities[21].Immune[0] = ConditionTokens[5];
                EncounterEntities[21].Immune[1] = ConditionTokens[6];
                EncounterEntities[21].Immune[2] = ConditionTokens[20];
                EncounterEntities[21].Immune[3] = ConditionTokens[27];
                EncounterEntities[21].Immune[4] = ConditionTokens[19];
                // Entity 21 has two starting abilities of different bases: base 17 with an
                // EnviromentalEffects entry and base 4 with a condition token.
                EncounterEntities[21].StartAbilities[0].Type = AbilityBases[17];
                EncounterEntities[21].StartAbilities[0].Object = EnviromentalEffects[13];
                EncounterEntities[21].StartAbilities[1].Type = AbilityBases[4];
                EncounterEntities[21].StartAbilities[1].Object = ConditionTokens[8];
                // Entity 21 lists Tags 11 and 10, while entity 26 lists the same two tags in the
                // opposite order.
                EncounterEntities[21].Tags[0] = Dictionary.Tags[11];
                // Dictionary.Tags is read only at indices 10 and 11, so it must hold at least 12
                // entries. Entities 21 and 26 need two Tags slots each, and entities 3 and 28 need
                // one.
                EncounterEntities[21].Tags[1] = Dictionary.Tags[10];
                EncounterEntities[21].RetreatPenalty[0].Type = ConditionTokens[2];
                EncounterEntities[21].RetreatPenalty[1].Type = ConditionTokens[5];
                // Entity 22's first effect is keyed by token 1 and its second by token 0, the
                // reverse of the 0-then-1 order in entities 2 and 6.
                EncounterEntities[22].Effects[0].Token = ConditionTokens[1];
                EncounterEntities[22].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[22].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[22].Effects[0].Abilities[1].Type = AbilityBases[28];
                // LootTables[18] is used only here. Effects[1] reuses LootTables[62], which is
                // shared with entities 2, 3, 6 and 9.
                EncounterEntities[22].Effects[0].Abilities[1].Object = LootTables[18];
                EncounterEntities[22].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[22].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[22].Effects[1].Token = ConditionTokens[0];
                EncounterEntities[22].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[22].Effects[1].Abilities[0].Object = DeathTypes[1];
                EncounterEntities[22].Effects[1].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[22].Effects[1].Abilities[1].Object = LootTables[62];
                EncounterEntities[22].Effects[1].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[22].Effects[1].Abilities[2].Object = Essences[0];
                EncounterEntities[22].Effects[2].Token = ConditionTokens[19];
                EncounterEntities[22].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[22].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[22].Effects[2].Abilities[1].Object = Essences[0];
                EncounterEntities[22].Attacks[0].Spell = EnemySpells[71];
                EncounterEntities[22].Attacks[1].Spell = EnemySpells[72];
                EncounterEntities[22].Immune[0] = ConditionTokens[5];
                EncounterEntities[22].Immune[1] = ConditionTokens[6];
                EncounterEntities[22].Immune[2] = ConditionTokens[20];
                // Entity 22 is immune to token 2 but not to token 19, which keys its base-24
                // effect.
                EncounterEntities[22].Immune[3] = ConditionTokens[2];
                EncounterEntities[22].StartAbilities[0].Type = AbilityBases[17];
                EncounterEntities[22].StartAbilities[0].Object = EnvironmentConditions[7];
                // Retreat penalty token 5 matches the modifier token of EnvironmentConditions[7],
                // the condition entity 22 starts with. Entity 20 has the same pairing.
                EncounterEntities[22].RetreatPenalty[0].Type = ConditionTokens[5];
                // Entity 23 uses token 19 for its first effect rather than the base-24 slot, and
                // its base-24 effect uses token 2.
                EncounterEntities[23].Effects[0].Token = ConditionTokens[19];
                EncounterEntities[23].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[23].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[23].Effects[0].Abilities[1].Type = AbilityBases[28];
                // LootTables[19] is shared by entity 23's token-19 and token-1 effects, and no
                // other entity uses it.
                EncounterEntities[23].Effects[0].Abilities[1].Object = LootTables[19];
                EncounterEntities[23].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[23].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[23].Effects[1].Token = ConditionTokens[1];
                EncounterEntities[23].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[23].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[23].Effects[1].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[23].Effects[1].Abilities[1].Object = LootTables[19];
                EncounterEntities[23].Effects[1].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[23].Effects[1].Abilities[2].Object = Essences[0];
                EncounterEntities[23].Effects[2].Token = ConditionTokens[2];
                EncounterEntities[23].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[23].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[23].Effects[2].Abilities[1].Object = Essences[0];
                EncounterEntities[23].Attacks[0].Spell = EnemySpells[44];
                EncounterEntities[23].Attacks[1].Spell = EnemySpells[45];
                EncounterEntities[23].Immune[0] = ConditionTokens[5];
                EncounterEntities[23].Immune[1] = ConditionTokens[6];
                EncounterEntities[23].Immune[2] = ConditionTokens[20];
                // Entity 23 has no StartAbilities. Its token-6 retreat penalty is also one of its
                // immunities, unlike entities 8 to 10, whose token-6 retreat penalty is left out
                // of Immune.
                EncounterEntities[23].RetreatPenalty[0].Type = ConditionTokens[6];
                // Entity 24 is not immune to token 5, and gives the same loot table (12) for
                // tokens 1 and 5.
                EncounterEntities[24].Effects[0].Token = ConditionTokens[1];
                EncounterEntities[24].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[24].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[24].Effects[0].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[24].Effects[0].Abilities[1].Object = LootTables[12];
                EncounterEntities[24].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[24].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[24].Effects[1].Token = ConditionTokens[5];
                EncounterEntities[24].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[24].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[24].Effects[1].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[24].Effects[1].Abilities[1].Object = LootTables[12];
                EncounterEntities[24].Effects[1].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[24].Effects[1].Abilities[2].Object = Essences[0];
                // Token 0 keys a base-24 effect here, as it does in entities 11 to 13, 25 and 31.
                EncounterEntities[24].Effects[2].Token = ConditionTokens[0];
                EncounterEntities[24].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[24].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[24].Effects[2].Abilities[1].Object = Essences[0];
                EncounterEntities[24].Attacks[0].Spell = EnemySpells[16];
                EncounterEntities[24].Attacks[1].Spell = EnemySpells[17];
                EncounterEntities[24].Immune[0] = ConditionTokens[6];
                EncounterEntities[24].Immune[1] = ConditionTokens[20];
                EncounterEntities[24].Immune[2] = ConditionTokens[2];
                EncounterEntities[24].Immune[3] = ConditionTokens[19];
                EncounterEntities[24].RetreatPenalty[0].Type = ConditionTokens[2];
                // Entity 25 uses ConditionTokens[21] for its third effect. The base-24 ability
                // there carries DeathTypes[7], while the base-24 ability in Effects[1] has no
                // death type.
                EncounterEntities[25].Effects[0].Token = ConditionTokens[2];
                EncounterEntities[25].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[25].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[25].Effects[0].Abilities[1].Type = AbilityBases[28];
                // Only entities 25 and 26 use LootTables[9] and LootTables[10]. Both put
                // LootTables[9] on the token-2 effect and LootTables[10] on the token-0 effect. On
                // the token-21 effect, entity 25 uses LootTables[10] and entity 26 uses
                // LootTables[9].
                EncounterEntities[25].Effects[0].Abilities[1].Object = LootTables[9];
                EncounterEntities[25].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[25].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[25].Effects[1].Token = ConditionTokens[0];
                EncounterEntities[25].Effects[1].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[25].Effects[1].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[25].Effects[1].Abilities[1].Object = LootTables[10];
                EncounterEntities[25].Effects[1].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[25].Effects[1].Abilities[2].Object = Essences[0];
                EncounterEntities[25].Effects[2].Token = ConditionTokens[21];
                EncounterEntities[25].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[25].Effects[2].Abilities[0].Object = DeathTypes[7];
                EncounterEntities[25].Effects[2].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[25].Effects[2].Abilities[1].Object = LootTables[10];
                EncounterEntities[25].Effects[2].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[25].Effects[2].Abilities[2].Object = Essences[0];
                EncounterEntities[25].Attacks[0].Spell = EnemySpells[35];
                EncounterEntities[25].Attacks[1].Spell = EnemySpells[36];
                EncounterEntities[25].Attacks[2].Spell = EnemySpells[38];
                EncounterEntities[25].Immune[0] = ConditionTokens[5];
                EncounterEntities[25].Immune[1] = ConditionTokens[6];
                EncounterEntities[25].Immune[2] = ConditionTokens[20];
                EncounterEntities[25].Immune[3] = ConditionTokens[19];
                // Entity 25's retreat penalty, token 19, is also its last immunity, and the entity
                // has no starting ability or Tags.
                EncounterEntities[25].RetreatPenalty[0].Type = ConditionTokens[19];
                // Each of entity 26's effects holds six abilities (slots 0 to 5), and slot 4
                // points at Stories[9] through base 83. The Abilities arrays for this entity must
                // be at least six long.
                EncounterEntities[26].Effects[0].Token = ConditionTokens[2];
                // Slots 0 to 2 of each effect follow the common DeathTypes, LootTables, Essences
                // order. Slots 3 to 5 add base 75, base 83 with Stories[9], and base 69. Stories
                // is read up to index 9, so it needs at least ten entries.
                EncounterEntities[26].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[26].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[26].Effects[0].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[26].Effects[0].Abilities[1].Object = LootTables[9];
                EncounterEntities[26].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[26].Effects[0].Abilities[2].Object = Essences[0];
                // Only entity 26 uses base 75, always in slot 3 and with only its Type set.
                EncounterEntities[26].Effects[0].Abilities[3].Type = AbilityBases[75];
                EncounterEntities[26].Effects[0].Abilities[4].Type = AbilityBases[83];
                EncounterEntities[26].Effects[0].Abilities[4].Object = Stories[9];
                EncounterEntities[26].Effects[0].Abilities[5].Type = AbilityBases[69];
                EncounterEntities[26].Effects[1].Token = ConditionTokens[0];
                EncounterEntities[26].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[26].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[26].Effects[1].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[26].Effects[1].Abilities[1].Object = LootTables[10];
                EncounterEntities[26].Effects[1].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[26].Effects[1].Abilities[2].Object = Essences[0];
                EncounterEntities[26].Effects[1].Abilities[3].Type = AbilityBases[75];
                EncounterEntities[26].Effects[1].Abilities[4].Type = AbilityBases[83];
                EncounterEntities[26].Effects[1].Abilities[4].Object = Stories[9];
                EncounterEntities[26].Effects[1].Abilities[5].Type = AbilityBases[69];
                // Token 21 keys a base-22 effect here, with DeathTypes[0]. Entities 25 and 34
                // instead key token 21 to base 24, with DeathTypes[7] and with no death type
                // respectively.
                EncounterEntities[26].Effects[2].Token = ConditionTokens[21];
                EncounterEntities[26].Effects[2].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[26].Effects[2].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[26].Effects[2].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[26].Effects[2].Abilities[1].Object = LootTables[9];
                EncounterEntities[26].Effects[2].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[26].Effects[2].Abilities[2].Object = Essences[0];
                EncounterEntities[26].Effects[2].Abilities[3].Type = AbilityBases[75];
                EncounterEntities[26].Effects[2].Abilities[4].Type = AbilityBases[83];
                EncounterEntities[26].Effects[2].Abilities[4].Object = Stories[9];
                EncounterEntities[26].Effects[2].Abilities[5].Type = AbilityBases[69];
                // Spells 39, 40 and 41 fill three Attacks slots for this entity.
                EncounterEntities[26].Attacks[0].Spell = EnemySpells[39];
                EncounterEntities[26].Attacks[1].Spell = EnemySpells[40];
                EncounterEntities[26].Attacks[2].Spell = EnemySpells[41];
                EncounterEntities[26].Immune[0] = ConditionTokens[5];
                EncounterEntities[26].Immune[1] = ConditionTokens[6];
                // Entity 26 has three immunities and is not immune to token 19, which is its
                // retreat penalty.
                EncounterEntities[26].Immune[2] = ConditionTokens[20];
                // Entity 26 starts with two base-4 abilities, giving it tokens 7 and 8 at once.
                EncounterEntities[26].StartAbilities[0].Type = AbilityBases[4];
                // Slot 0 holds token 7 and slot 1 holds token 8, so StartAbilities needs two
                // elements here, as it does for entities 21 and 29.
                EncounterEntities[26].StartAbilities[0].Object = ConditionTokens[7];
                EncounterEntities[26].StartAbilities[1].Type = AbilityBases[4];
                EncounterEntities[26].StartAbilities[1].Object = ConditionTokens[8];
                EncounterEntities[26].Tags[0] = Dictionary.Tags[10];
                EncounterEntities[26].Tags[1] = Dictionary.Tags[11];
                EncounterEntities[26].RetreatPenalty[0].Type = ConditionTokens[19];
                // Entity 27 has no loot abilities and no base-24 effect. All three of its effects,
                // keyed by tokens 2, 1 and 5, give DeathTypes[0] and Essences[0] in slots 0 and 1.
                EncounterEntities[27].Effects[0].Token = ConditionTokens[2];
                EncounterEntities[27].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[27].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[27].Effects[0].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[27].Effects[0].Abilities[1].Object = Essences[0];
                EncounterEntities[27].Effects[1].Token = ConditionTokens[1];
                EncounterEntities[27].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[27].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[27].Effects[1].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[27].Effects[1].Abilities[1].Object = Essences[0];
                EncounterEntities[27].Effects[2].Token = ConditionTokens[5];
                EncounterEntities[27].Effects[2].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[27].Effects[2].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[27].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[27].Effects[2].Abilities[1].Object = Essences[0];
                // Entities 27 and 28 use token 5 as an effect token, and neither is immune to
                // token 5.
                EncounterEntities[27].Attacks[0].Spell = EnemySpells[11];
                EncounterEntities[27].Attacks[1].Spell = EnemySpells[12];
                EncounterEntities[27].Immune[0] = ConditionTokens[6];
                EncounterEntities[27].Immune[1] = ConditionTokens[20];
                EncounterEntities[27].Immune[2] = ConditionTokens[19];
                // Of the entities that start with token 8, only 3, 21, 26 and 28 write Tags;
                // entity 27 writes none.
                EncounterEntities[27].StartAbilities[0].Type = AbilityBases[4];
                EncounterEntities[27].StartAbilities[0].Object = ConditionTokens[8];
                EncounterEntities[27].RetreatPenalty[0].Type = ConditionTokens[2];
                // Entity 28 repeats entity 27's effects with a base-69 ability added in slot 2 of
                // each, so each Abilities array needs three elements. It also adds a third attack
                // and one Tag.
                EncounterEntities[28].Effects[0].Token = ConditionTokens[2];
                EncounterEntities[28].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[28].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[28].Effects[0].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[28].Effects[0].Abilities[1].Object = Essences[0];
                EncounterEntities[28].Effects[0].Abilities[2].Type = AbilityBases[69];
                EncounterEntities[28].Effects[1].Token = ConditionTokens[1];
                EncounterEntities[28].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[28].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[28].Effects[1].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[28].Effects[1].Abilities[1].Object = Essences[0];
                EncounterEntities[28].Effects[1].Abilities[2].Type = AbilityBases[69];
                EncounterEntities[28].Effects[2].Token = ConditionTokens[5];
                EncounterEntities[28].Effects[2].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[28].Effects[2].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[28].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[28].Effects[2].Abilities[1].Object = Essences[0];
                EncounterEntities[28].Effects[2].Abilities[2].Type = AbilityBases[69];
                EncounterEntities[28].Attacks[0].Spell = EnemySpells[13];
                EncounterEntities[28].Attacks[1].Spell = EnemySpells[14];
                EncounterEntities[28].Attacks[2].Spell = EnemySpells[15];
                EncounterEntities[28].Immune[0] = ConditionTokens[6];
                EncounterEntities[28].Immune[1] = ConditionTokens[20];
                EncounterEntities[28].Immune[2] = ConditionTokens[19];
                EncounterEntities[28].StartAbilities[0].Type = AbilityBases[4];
                EncounterEntities[28].StartAbilities[0].Object = ConditionTokens[8];
                EncounterEntities[28].Tags[0] = Dictionary.Tags[10];
                EncounterEntities[28].RetreatPenalty[0].Type = ConditionTokens[2];
                // Entity 29 carries the most story links here. Its effects set StoryMarkers 9 or
                // 10, point at Stories[6] and QuestStages[6], and can hand out Items[91] through
                // base 28.
                EncounterEntities[29].Effects[0].Token = ConditionTokens[1];
                EncounterEntities[29].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[29].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[29].Effects[0].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[29].Effects[0].Abilities[1].Object = Essences[0];
                // Effects[0] fills slots 0 to 5 with DeathTypes[0], Essences[0], StoryMarkers[9],
                // Items[91] through base 28, base 97 and base 69. Effects[2] repeats this layout
                // under token 3, so both need six Abilities slots.
                EncounterEntities[29].Effects[0].Abilities[2].Type = AbilityBases[87];
                EncounterEntities[29].Effects[0].Abilities[2].Object = StoryMarkers[9];
                EncounterEntities[29].Effects[0].Abilities[3].Type = AbilityBases[28];
                // Base 28 here takes an Items entry rather than a LootTables entry. Any code that
                // reads this ability's Object must accept both kinds.
                EncounterEntities[29].Effects[0].Abilities[3].Object = Items[91];
                EncounterEntities[29].Effects[0].Abilities[4].Type = AbilityBases[97];
                EncounterEntities[29].Effects[0].Abilities[5].Type = AbilityBases[69];
                // Effects[1] has seven abilities (slots 0 to 6), so its Abilities array must be at
                // least seven long.
                EncounterEntities[29].Effects[1].Token = ConditionTokens[7];
                EncounterEntities[29].Effects[1].Abilities[0].Type = AbilityBases[22];
                // The token-7 effect has no essence ability. It uses DeathTypes[5], writes
                // Stories[6] in slot 1, and points slot 2 at StoryMarkers[10] instead of the
                // StoryMarkers[9] used by the token-1 and token-3 effects.
                EncounterEntities[29].Effects[1].Abilities[0].Object = DeathTypes[5];
                EncounterEntities[29].Effects[1].Abilities[1].Type = AbilityBases[83];
                EncounterEntities[29].Effects[1].Abilities[1].Object = Stories[6];
                EncounterEntities[29].Effects[1].Abilities[2].Type = AbilityBases[87];
                EncounterEntities[29].Effects[1].Abilities[2].Object = StoryMarkers[10];
                EncounterEntities[29].Effects[1].Abilities[3].Type = AbilityBases[97];
                // Bases 96 and 102 and the QuestStages table appear only in this effect, and base
                // 97 appears only in entity 29. QuestStages must hold at least seven entries.
                EncounterEntities[29].Effects[1].Abilities[4].Type = AbilityBases[102];
                EncounterEntities[29].Effects[1].Abilities[4].Object = QuestStages[6];
                EncounterEntities[29].Effects[1].Abilities[5].Type = AbilityBases[96];
                EncounterEntities[29].Effects[1].Abilities[6].Type = AbilityBases[69];
                EncounterEntities[29].Effects[2].Token = ConditionTokens[3];
                EncounterEntities[29].Effects[2].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[29].Effects[2].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[29].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[29].Effects[2].Abilities[1].Object = Essences[0];
                EncounterEntities[29].Effects[2].Abilities[2].Type = AbilityBases[87];
                EncounterEntities[29].Effects[2].Abilities[2].Object = StoryMarkers[9];
                EncounterEntities[29].Effects[2].Abilities[3].Type = AbilityBases[28];
                // Items is read only at index 91, here and in Effects[0], so it must hold at least
                // 92 entries.
                EncounterEntities[29].Effects[2].Abilities[3].Object = Items[91];
                EncounterEntities[29].Effects[2].Abilities[4].Type = AbilityBases[97];
                EncounterEntities[29].Effects[2].Abilities[5].Type = AbilityBases[69];
                EncounterEntities[29].Attacks[0].Spell = EnemySpells[33];
                EncounterEntities[29].Attacks[1].Spell = EnemySpells[34];
                EncounterEntities[29].Immune[0] = ConditionTokens[5];
                EncounterEntities[29].Immune[1] = ConditionTokens[6];
                EncounterEntities[29].Immune[2] = ConditionTokens[20];
                // Entity 29 needs five Immune slots, and token 19, its retreat penalty, is among
                // them.
                EncounterEntities[29].Immune[3] = ConditionTokens[2];
                EncounterEntities[29].Immune[4] = ConditionTokens[19];
                // Here StartAbilities[0] is the base-4 token-8 ability, and the base-17 one
                // follows in slot 1, the reverse of entity 21's slot order.
                EncounterEntities[29].StartAbilities[0].Type = AbilityBases[4];
                EncounterEntities[29].StartAbilities[0].Object = ConditionTokens[8];
                // This is the second starting ability. Base 17 here takes EnviromentalEffects[2],
                // the same entry that condition 5 uses.
                EncounterEntities[29].StartAbilities[1].Type = AbilityBases[17];
                EncounterEntities[29].StartAbilities[1].Object = EnviromentalEffects[2];
                EncounterEntities[29].RetreatPenalty[0].Type = ConditionTokens[19];
                // Entity 30 is the only entity here that draws from three different Essences
                // entries (0, 2 and 1), and it has no Immune entries.
                EncounterEntities[30].Effects[0].Token = ConditionTokens[2];
                EncounterEntities[30].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[30].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[30].Effects[0].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[30].Effects[0].Abilities[1].Object = Essences[0];
                EncounterEntities[30].Effects[1].Token = ConditionTokens[0];
                EncounterEntities[30].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[30].Effects[1].Abilities[0].Object = DeathTypes[1];
                EncounterEntities[30].Effects[1].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[30].Effects[1].Abilities[1].Object = Essences[2];
                // In Effects[1] the loot ability comes last, in slot 2 after Essences[2], the same
                // slot order entity 8 uses for its loot.
                EncounterEntities[30].Effects[1].Abilities[2].Type = AbilityBases[28];
                EncounterEntities[30].Effects[1].Abilities[2].Object = LootTables[63];
                // Token 3 keys an effect here, in entity 29's Effects[2] and in entity 32's
                // Effects[1]. Elsewhere it appears only as the modifier token of conditions 3 and
                // 6.
                EncounterEntities[30].Effects[2].Token = ConditionTokens[3];
                EncounterEntities[30].Effects[2].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[30].Effects[2].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[30].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[30].Effects[2].Abilities[1].Object = Essences[1];
                // Entity 30 writes no StartAbilities, Tags or Immune entries, so after its two
                // attacks only the retreat penalty remains. Essences is read up to index 2, so
                // that table needs at least three entries, and GroupTokens, read at index 1, needs
                // at least two.
                EncounterEntities[30].Attacks[0].Spell = EnemySpells[46];
                EncounterEntities[30].Attacks[1].Spell = EnemySpells[47];
                // This retreat penalty holds a GroupTokens entry rather than a ConditionTokens
                // entry, so the Type field must accept both kinds of token.
                EncounterEntities[30].RetreatPenalty[0].Type = GroupTokens[1];
                // Entities 31 to 35 use low loot table indices (0 to 5) alongside shared table 63.
                EncounterEntities[31].Effects[0].Token = ConditionTokens[1];
                EncounterEntities[31].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[31].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[31].Effects[0].Abilities[1].Type = AbilityBases[28];
                // LootTables[0] is shared by the token-1 and token-5 effects, and entity 31 is not
                // immune to token 5.
                EncounterEntities[31].Effects[0].Abilities[1].Object = LootTables[0];
                EncounterEntities[31].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[31].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[31].Effects[1].Token = ConditionTokens[5];
                EncounterEntities[31].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[31].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[31].Effects[1].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[31].Effects[1].Abilities[1].Object = LootTables[0];
                EncounterEntities[31].Effects[1].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[31].Effects[1].Abilities[2].Object = Essences[0];
                EncounterEntities[31].Effects[2].Token = ConditionTokens[0];
                EncounterEntities[31].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[31].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[31].Effects[2].Abilities[1].Object = Essences[0];
                EncounterEntities[31].Attacks[0].Spell = EnemySpells[9];
                EncounterEntities[31].Attacks[1].Spell = EnemySpells[10];
                EncounterEntities[31].Immune[0] = ConditionTokens[6];
                EncounterEntities[31].Immune[1] = ConditionTokens[20];
                EncounterEntities[31].Immune[2] = ConditionTokens[2];
                EncounterEntities[31].Immune[3] = ConditionTokens[19];
                EncounterEntities[31].StartAbilities[0].Type = AbilityBases[4];
                EncounterEntities[31].StartAbilities[0].Object = ConditionTokens[8];
                EncounterEntities[31].RetreatPenalty[0].Type = ConditionTokens[2];
                // Effects[0] keys token 19 to a base-22 ability with loot, as entity 23 does,
                // rather than to base 24.
                EncounterEntities[32].Effects[0].Token = ConditionTokens[19];
                EncounterEntities[32].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[32].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[32].Effects[0].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[32].Effects[0].Abilities[1].Object = LootTables[1];
                EncounterEntities[32].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[32].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[32].Effects[1].Token = ConditionTokens[3];
                EncounterEntities[32].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[32].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[32].Effects[1].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[32].Effects[1].Abilities[1].Object = LootTables[1];
                EncounterEntities[32].Effects[1].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[32].Effects[1].Abilities[2].Object = Essences[0];
                // ConditionTokens[22] appears only in this effect.
                EncounterEntities[32].Effects[2].Token = ConditionTokens[22];
                EncounterEntities[32].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[32].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[32].Effects[2].Abilities[1].Object = Essences[0];
                EncounterEntities[32].Attacks[0].Spell = EnemySpells[7];
                EncounterEntities[32].Attacks[1].Spell = EnemySpells[8];
                EncounterEntities[32].Immune[0] = ConditionTokens[5];
                EncounterEntities[32].Immune[1] = ConditionTokens[6];
                EncounterEntities[32].Immune[2] = ConditionTokens[20];
                EncounterEntities[32].Immune[3] = ConditionTokens[2];
                EncounterEntities[32].StartAbilities[0].Type = AbilityBases[4];
                // Entity 32 starts with token 7 through base 4. The only other entity starting
                // with token 7 is entity 26, which pairs it with token 8.
                EncounterEntities[32].StartAbilities[0].Object = ConditionTokens[7];
                EncounterEntities[32].RetreatPenalty[0].Type = ConditionTokens[6];
                // Token 0 with LootTables[63] keys Effects[0] in entities 33, 34 and 35. Entities
                // 33 and 34 use DeathTypes[0] and entity 35 uses DeathTypes[1].
                EncounterEntities[33].Effects[0].Token = ConditionTokens[0];
                EncounterEntities[33].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[33].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[33].Effects[0].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[33].Effects[0].Abilities[1].Object = LootTables[63];
                EncounterEntities[33].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[33].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[33].Effects[1].Token = ConditionTokens[1];
                EncounterEntities[33].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[33].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[33].Effects[1].Abilities[1].Type = AbilityBases[28];
                // LootTables[2], LootTables[3] and LootTables[5] are each used once, by entities
                // 33, 34 and 35 respectively.
                EncounterEntities[33].Effects[1].Abilities[1].Object = LootTables[2];
                EncounterEntities[33].Effects[1].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[33].Effects[1].Abilities[2].Object = Essences[0];
                EncounterEntities[33].Effects[2].Token = ConditionTokens[2];
                EncounterEntities[33].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[33].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[33].Effects[2].Abilities[1].Object = Essences[0];
                // Entity 33 has one attack.
                EncounterEntities[33].Attacks[0].Spell = EnemySpells[6];
                EncounterEntities[33].Immune[0] = ConditionTokens[5];
                EncounterEntities[33].Immune[1] = ConditionTokens[6];
                EncounterEntities[33].Immune[2] = ConditionTokens[20];
                EncounterEntities[33].Immune[3] = ConditionTokens[19];
                // Entity 33 writes no StartAbilities, and its retreat penalty, token 2, also keys
                // its base-24 effect.
                EncounterEntities[33].RetreatPenalty[0].Type = ConditionTokens[2];
                EncounterEntities[34].Effects[0].Token = ConditionTokens[0];
                EncounterEntities[34].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[34].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[34].Effects[0].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[34].Effects[0].Abilities[1].Object = LootTables[63];
                EncounterEntities[34].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[34].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[34].Effects[1].Token = ConditionTokens[2];
                EncounterEntities[34].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[34].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[34].Effects[1].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[34].Effects[1].Abilities[1].Object = LootTables[3];
                EncounterEntities[34].Effects[1].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[34].Effects[1].Abilities[2].Object = Essences[0];
                EncounterEntities[34].Effects[2].Token = ConditionTokens[21];
                EncounterEntities[34].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[34].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[34].Effects[2].Abilities[1].Object = Essences[0];
                EncounterEntities[34].Attacks[0].Spell = EnemySpells[4];
                EncounterEntities[34].Attacks[1].Spell = EnemySpells[5];
                EncounterEntities[34].Immune[0] = ConditionTokens[5];
                EncounterEntities[34].Immune[1] = ConditionTokens[6];
                EncounterEntities[34].Immune[2] = ConditionTokens[20];
                EncounterEntities[34].Immune[3] = ConditionTokens[19];
                EncounterEntities[34].StartAbilities[0].Type = AbilityBases[4];
                // Entity 34 starts with ConditionTokens[1], which is also one of the tokens used
                // as an effect key by other entities.
                EncounterEntities[34].StartAbilities[0].Object = ConditionTokens[1];
                // Entity 34's retreat penalty, token 5, is also its Immune[0].
                EncounterEntities[34].RetreatPenalty[0].Type = ConditionTokens[5];
                EncounterEntities[35].Effects[0].Token = ConditionTokens[0];
                EncounterEntities[35].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[35].Effects[0].Abilities[0].Object = DeathTypes[1];
                EncounterEntities[35].Effects[0].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[35].Effects[0].Abilities[1].Object = LootTables[63];
                EncounterEntities[35].Effects[0].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[35].Effects[0].Abilities[2].Object = Essences[0];
                EncounterEntities[35].Effects[1].Token = ConditionTokens[2];
                EncounterEntities[35].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[35].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[35].Effects[1].Abilities[1].Type = AbilityBases[28];
                EncounterEntities[35].Effects[1].Abilities[1].Object = LootTables[5];
                EncounterEntities[35].Effects[1].Abilities[2].Type = AbilityBases[68];
                EncounterEntities[35].Effects[1].Abilities[2].Object = Essences[0];
                EncounterEntities[35].Effects[2].Token = ConditionTokens[1];
                // Only entity 35 attaches base 24 to token 1.
                EncounterEntities[35].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[35].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[35].Effects[2].Abilities[1].Object = Essences[0];
                // EnemySpells[0] is used only by entity 35, and it is that entity's single attack.
                EncounterEntities[35].Attacks[0].Spell = EnemySpells[0];
                EncounterEntities[35].Immune[0] = ConditionTokens[5];
                EncounterEntities[35].Immune[1] = ConditionTokens[6];
                EncounterEntities[35].Immune[2] = ConditionTokens[20];
                EncounterEntities[35].Immune[3] = ConditionTokens[19];
                // Entity 35 writes no StartAbilities or Tags.
                EncounterEntities[35].RetreatPenalty[0].Type = ConditionTokens[2];
                // Entity 36 has no loot abilities. Its effects are keyed by tokens 4, 2 and 19 in
                // that slot order, with the base-24 ability on token 19.
                EncounterEntities[36].Effects[0].Token = ConditionTokens[4];
                EncounterEntities[36].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[36].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[36].Effects[0].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[36].Effects[0].Abilities[1].Object = Essences[0];
                EncounterEntities[36].Effects[1].Token = ConditionTokens[2];
                EncounterEntities[36].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[36].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[36].Effects[1].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[36].Effects[1].Abilities[1].Object = Essences[0];
                EncounterEntities[36].Effects[2].Token = ConditionTokens[19];
                EncounterEntities[36].Effects[2].Abilities[0].Type = AbilityBases[24];
                EncounterEntities[36].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[36].Effects[2].Abilities[1].Object = Essences[0];
                // The fourth effect maps token 27 to a base-3 ability whose Object is token 2,
                // following the pattern used in entities 9 and 10.
                EncounterEntities[36].Effects[3].Token = ConditionTokens[27];
                EncounterEntities[36].Effects[3].Abilities[0].Type = AbilityBases[3];
                EncounterEntities[36].Effects[3].Abilities[0].Object = ConditionTokens[2];
                EncounterEntities[36].Attacks[0].Spell = EnemySpells[1];
                EncounterEntities[36].Attacks[1].Spell = EnemySpells[2];
                EncounterEntities[36].Immune[0] = ConditionTokens[5];
                EncounterEntities[36].Immune[1] = ConditionTokens[6];
                EncounterEntities[36].Immune[2] = ConditionTokens[20];
                // Entity 36 is immune to token 21 instead of 19, unlike most entities here.
                EncounterEntities[36].Immune[3] = ConditionTokens[21];
                // Entity 36 writes no RetreatPenalty, so this starting-ability pair is the last
                // assignment in the try block. If every index above exists, control leaves the
                // method here without calling Error.AddError.
                EncounterEntities[36].StartAbilities[0].Type = AbilityBases[4];
                EncounterEntities[36].StartAbilities[0].Object = ConditionTokens[8];
            }
            catch (Exception ex)
            {
                // The message and stack trace are joined into one string and recorded with "" as
                // the second argument. The exception is not rethrown, so startup continues with
                // whatever links were already set.
                Error.AddError(ex.Message + " Source = " + ex.StackTrace, "");
            }
        }
        #endregion
    }
}
