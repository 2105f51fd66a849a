/*
 * Links game records that already exist to one another by storing elements of one static table
 * into fields of elements of another. It covers encounter entities, location entities, location
 * types, dwellings, interest points, adventures, creatures, creature spawn parties and spawn rule
 * lists. InitValues5 creates no objects and only indexes into tables, so those tables and their
 * nested slots must be filled before it runs. The links form chains the rest of the game can
 * follow, such as dwelling to spawn party to spawn rule list to creature to encounter entity. All
 * assignments share one try block, so the first failing index stops the rest and the failure goes
 * to Error.AddError instead of being thrown.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Sirenix.OdinInspector;

namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// Runs one straight list of assignments with no branches or loops, so the order matters
        /// only for where a failure stops it. Each left side walks through two to four indexes, and
        /// every one must be in range and reach a non-null element, or the statement throws.
        /// Assignments finished before a throw stay in place. All later ones are skipped, and those
        /// fields keep whatever value they held before the call. The method returns nothing and the
        /// catch block does not rethrow, so a caller learns of a failure only through
        /// Error.AddError.
        /// </summary>
        public static void InitValues5()
        {
            // With the whole body in one try, a single bad index ends the wiring for every record
            // after it, not just for the record that failed. For example, an out-of-range index on
            // EncounterEntities[37] would also leave every LocationEntities, Dwellings, Creatures
            // and SpawnRuleLists link further down unset.
            try
            {
                // EncounterEntities[36] gets only its retreat penalty in this method.
                // Creatures[29] points at this entity through its EncounterEntity field further
                // down, so this penalty belongs to the encounter that creature uses.
                EncounterEntities[36].RetreatPenalty[0].Type = ConditionTokens[2];
                // EncounterEntities[37] is the entity Creatures[33] links to. Each of its first
                // three Effects entries gets a condition token plus the same two abilities:
                // AbilityBases[22] on DeathTypes[0] and AbilityBases[68] on Essences[0]. Only the
                // token differs between them (ConditionTokens 4, 2 and 19). Changing the ability
                // pair on one effect and not on the others makes the three diverge.
                EncounterEntities[37].Effects[0].Token = ConditionTokens[4];
                EncounterEntities[37].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[37].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[37].Effects[0].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[37].Effects[0].Abilities[1].Object = Essences[0];
                EncounterEntities[37].Effects[1].Token = ConditionTokens[2];
                EncounterEntities[37].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[37].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[37].Effects[1].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[37].Effects[1].Abilities[1].Object = Essences[0];
                EncounterEntities[37].Effects[2].Token = ConditionTokens[19];
                EncounterEntities[37].Effects[2].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[37].Effects[2].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[37].Effects[2].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[37].Effects[2].Abilities[1].Object = Essences[0];
                // Effects[3] breaks the pattern of the first three. Its token is
                // ConditionTokens[27], and its single ability, AbilityBases[3], takes
                // ConditionTokens[2] as its object, which is the same token Effects[1] is keyed
                // on. Only Abilities[0] is set for this effect, so any further Abilities entries
                // keep their earlier values.
                EncounterEntities[37].Effects[3].Token = ConditionTokens[27];
                EncounterEntities[37].Effects[3].Abilities[0].Type = AbilityBases[3];
                EncounterEntities[37].Effects[3].Abilities[0].Object = ConditionTokens[2];
                // Two attacks are set, EnemySpells[1] and EnemySpells[3]. The Attacks collection
                // must already hold at least two entries, or the second assignment throws and
                // aborts everything after it.
                EncounterEntities[37].Attacks[0].Spell = EnemySpells[1];
                EncounterEntities[37].Attacks[1].Spell = EnemySpells[3];
                // Four immunity slots are written in place by index: ConditionTokens 5, 6, 20 and
                // 21. Immune is written into, not grown, so it needs at least four existing
                // elements.
                EncounterEntities[37].Immune[0] = ConditionTokens[5];
                EncounterEntities[37].Immune[1] = ConditionTokens[6];
                EncounterEntities[37].Immune[2] = ConditionTokens[20];
                EncounterEntities[37].Immune[3] = ConditionTokens[21];
                // Both start abilities use AbilityBases[4], with ConditionTokens[8] and
                // ConditionTokens[7] as objects. LocationEntities[3] pairs the same two tokens
                // with AbilityBases[9] instead, so the token objects alone do not tell which
                // ability base applies.
                EncounterEntities[37].StartAbilities[0].Type = AbilityBases[4];
                EncounterEntities[37].StartAbilities[0].Object = ConditionTokens[8];
                EncounterEntities[37].StartAbilities[1].Type = AbilityBases[4];
                EncounterEntities[37].StartAbilities[1].Object = ConditionTokens[7];
                // The tag comes from Dictionary.Tags rather than from a GameData table, so this
                // link also depends on that table being filled before the call.
                EncounterEntities[37].Tags[0] = Dictionary.Tags[10];
                // The retreat penalty is ConditionTokens[19], the same token Effects[2] of this
                // entity is keyed on.
                EncounterEntities[37].RetreatPenalty[0].Type = ConditionTokens[19];
                // EncounterEntities[38] is the entity Creatures[31] links to. It repeats the
                // AbilityBases[22]/DeathTypes[0] and AbilityBases[68]/Essences[0] pair on both of
                // its effects, keyed on ConditionTokens[0] and ConditionTokens[1].
                EncounterEntities[38].Effects[0].Token = ConditionTokens[0];
                EncounterEntities[38].Effects[0].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[38].Effects[0].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[38].Effects[0].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[38].Effects[0].Abilities[1].Object = Essences[0];
                EncounterEntities[38].Effects[1].Token = ConditionTokens[1];
                EncounterEntities[38].Effects[1].Abilities[0].Type = AbilityBases[22];
                EncounterEntities[38].Effects[1].Abilities[0].Object = DeathTypes[0];
                EncounterEntities[38].Effects[1].Abilities[1].Type = AbilityBases[68];
                EncounterEntities[38].Effects[1].Abilities[1].Object = Essences[0];
                // Only one attack is set here, so Attacks needs at least one slot. Any others keep
                // their earlier spells.
                EncounterEntities[38].Attacks[0].Spell = EnemySpells[2];
                // There are six immunities: the four EncounterEntities[37] also has
                // (ConditionTokens 5, 6, 20 and 21) plus ConditionTokens[2] and
                // ConditionTokens[19]. Immune here therefore needs at least six existing elements.
                EncounterEntities[38].Immune[0] = ConditionTokens[5];
                EncounterEntities[38].Immune[1] = ConditionTokens[6];
                EncounterEntities[38].Immune[2] = ConditionTokens[20];
                // ConditionTokens[2] is listed as an immunity and also set as this entity's
                // retreat penalty a few lines further down.
                EncounterEntities[38].Immune[3] = ConditionTokens[2];
                EncounterEntities[38].Immune[4] = ConditionTokens[19];
                EncounterEntities[38].Immune[5] = ConditionTokens[21];
                EncounterEntities[38].RetreatPenalty[0].Type = ConditionTokens[2];
                // LocationEntities receive start and win abilities. Each has a Type from
                // AbilityBases and, for most, an Object from another table. In this method
                // AbilityBases[28] is always paired with a LootTables or Items element, as with
                // LootTables[4] here. AbilityBases[69] usually has no Object set, so that entry
                // keeps whatever Object it had before. LocationEntities[13] is the one place it
                // gets one, DrivingForces[2].
                LocationEntities[0].WinAbilities[0].Type = AbilityBases[28];
                LocationEntities[0].WinAbilities[0].Object = LootTables[4];
                LocationEntities[0].WinAbilities[1].Type = AbilityBases[69];
                // LocationEntities[1] gets two win abilities, and neither has an Object assigned
                // here.
                LocationEntities[1].WinAbilities[0].Type = AbilityBases[98];
                LocationEntities[1].WinAbilities[1].Type = AbilityBases[69];
                // For start abilities on locations, AbilityBases[17] is paired only with
                // EnviromentalEffects elements in this method, here EnviromentalEffects[5].
                // AbilityBases[9] is paired with ConditionTokens[7] and ConditionTokens[8].
                // LocationEntities[2] gets nothing in this method even though LocationTypes[3]
                // links to it, so its abilities are whatever was in place before.
                LocationEntities[3].StartAbilities[0].Type = AbilityBases[17];
                LocationEntities[3].StartAbilities[0].Object = EnviromentalEffects[5];
                LocationEntities[3].StartAbilities[1].Type = AbilityBases[9];
                LocationEntities[3].StartAbilities[1].Object = ConditionTokens[7];
                LocationEntities[3].StartAbilities[2].Type = AbilityBases[9];
                LocationEntities[3].StartAbilities[2].Object = ConditionTokens[8];
                // AbilityBases[83] is paired with a Stories element every time it appears in this
                // method. LocationEntities[4] has this as its only win ability and no start
                // abilities set here.
                LocationEntities[4].WinAbilities[0].Type = AbilityBases[83];
                LocationEntities[4].WinAbilities[0].Object = Stories[5];
                // LocationEntities 5, 6, 9 and 20 share the same shape: one EnviromentalEffects
                // start ability, then a loot win ability and an AbilityBases[69] entry with no
                // Object. Only the effect index and loot table differ.
                LocationEntities[5].StartAbilities[0].Type = AbilityBases[17];
                LocationEntities[5].StartAbilities[0].Object = EnviromentalEffects[2];
                LocationEntities[5].WinAbilities[0].Type = AbilityBases[28];
                LocationEntities[5].WinAbilities[0].Object = LootTables[7];
                LocationEntities[5].WinAbilities[1].Type = AbilityBases[69];
                LocationEntities[6].StartAbilities[0].Type = AbilityBases[17];
                LocationEntities[6].StartAbilities[0].Object = EnviromentalEffects[4];
                LocationEntities[6].WinAbilities[0].Type = AbilityBases[28];
                LocationEntities[6].WinAbilities[0].Object = LootTables[8];
                LocationEntities[6].WinAbilities[1].Type = AbilityBases[69];
                // LocationEntities[7] gets two EnviromentalEffects start abilities (7 and 8). It
                // is the encounter of Dwellings[18], and no LocationTypes entry in this method
                // points at it.
                LocationEntities[7].StartAbilities[0].Type = AbilityBases[17];
                LocationEntities[7].StartAbilities[0].Object = EnviromentalEffects[7];
                LocationEntities[7].StartAbilities[1].Type = AbilityBases[17];
                LocationEntities[7].StartAbilities[1].Object = EnviromentalEffects[8];
                LocationEntities[7].WinAbilities[0].Type = AbilityBases[28];
                LocationEntities[7].WinAbilities[0].Object = LootTables[54];
                LocationEntities[7].WinAbilities[1].Type = AbilityBases[69];
                // Here the AbilityBases[28] object is Items[77] rather than a loot table. The same
                // Object field takes elements of many tables in this method, so its declared type
                // has to accept all of them for these assignments to compile.
                LocationEntities[8].WinAbilities[0].Type = AbilityBases[28];
                LocationEntities[8].WinAbilities[0].Object = Items[77];
                LocationEntities[9].StartAbilities[0].Type = AbilityBases[17];
                LocationEntities[9].StartAbilities[0].Object = EnviromentalEffects[2];
                LocationEntities[9].WinAbilities[0].Type = AbilityBases[28];
                LocationEntities[9].WinAbilities[0].Object = LootTables[13];
                LocationEntities[9].WinAbilities[1].Type = AbilityBases[69];
                // LocationEntities[10] is the encounter of LocationTypes[10], one of the few
                // places where the location type index and the entity index match.
                LocationEntities[10].WinAbilities[0].Type = AbilityBases[28];
                LocationEntities[10].WinAbilities[0].Object = LootTables[11];
                LocationEntities[10].WinAbilities[1].Type = AbilityBases[69];
                // AbilityBases[82] always takes a MapModifications element in this method.
                // LocationEntities 11, 16 and 17 each pair a story (AbilityBases[83]) with a map
                // modification, in that order.
                LocationEntities[11].WinAbilities[0].Type = AbilityBases[83];
                LocationEntities[11].WinAbilities[0].Object = Stories[16];
                LocationEntities[11].WinAbilities[1].Type = AbilityBases[82];
                LocationEntities[11].WinAbilities[1].Object = MapModifications[17];
                // LocationEntities[12] is not touched here, although LocationTypes[13] links to
                // it. LocationEntities[13], the encounter of Dwellings[19], puts its
                // AbilityBases[69] entry first and gives it DrivingForces[2]. The other
                // AbilityBases[69] entries in this method have no Object.
                LocationEntities[13].StartAbilities[0].Type = AbilityBases[17];
                LocationEntities[13].StartAbilities[0].Object = EnviromentalEffects[8];
                LocationEntities[13].WinAbilities[0].Type = AbilityBases[69];
                LocationEntities[13].WinAbilities[0].Object = DrivingForces[2];
                LocationEntities[13].WinAbilities[1].Type = AbilityBases[28];
                LocationEntities[13].WinAbilities[1].Object = LootTables[20];
                // LocationEntities[14] and LocationEntities[15] end up with identical win
                // abilities: LootTables[51] and Items[92], both through AbilityBases[28], plus an
                // AbilityBases[69] entry with no Object. Only 14 gets start abilities.
                // WinAbilities needs three existing entries for each.
                LocationEntities[14].StartAbilities[0].Type = AbilityBases[17];
                LocationEntities[14].StartAbilities[0].Object = EnviromentalEffects[2];
                LocationEntities[14].StartAbilities[1].Type = AbilityBases[17];
                LocationEntities[14].StartAbilities[1].Object = EnviromentalEffects[9];
                LocationEntities[14].WinAbilities[0].Type = AbilityBases[28];
                LocationEntities[14].WinAbilities[0].Object = LootTables[51];
                LocationEntities[14].WinAbilities[1].Type = AbilityBases[28];
                LocationEntities[14].WinAbilities[1].Object = Items[92];
                LocationEntities[14].WinAbilities[2].Type = AbilityBases[69];
                LocationEntities[15].WinAbilities[0].Type = AbilityBases[28];
                LocationEntities[15].WinAbilities[0].Object = LootTables[51];
                LocationEntities[15].WinAbilities[1].Type = AbilityBases[28];
                LocationEntities[15].WinAbilities[1].Object = Items[92];
                LocationEntities[15].WinAbilities[2].Type = AbilityBases[69];
                LocationEntities[16].WinAbilities[0].Type = AbilityBases[83];
                LocationEntities[16].WinAbilities[0].Object = Stories[28];
                LocationEntities[16].WinAbilities[1].Type = AbilityBases[82];
                LocationEntities[16].WinAbilities[1].Object = MapModifications[12];
                LocationEntities[17].WinAbilities[0].Type = AbilityBases[83];
                LocationEntities[17].WinAbilities[0].Object = Stories[31];
                LocationEntities[17].WinAbilities[1].Type = AbilityBases[82];
                LocationEntities[17].WinAbilities[1].Object = MapModifications[11];
                // LocationEntities[18] uses AbilityBases[29] with NewCharacters[0], the only
                // NewCharacters link in this method, followed by a story ability.
                LocationEntities[18].StartAbilities[0].Type = AbilityBases[17];
                LocationEntities[18].StartAbilities[0].Object = EnviromentalEffects[12];
                LocationEntities[18].WinAbilities[0].Type = AbilityBases[29];
                LocationEntities[18].WinAbilities[0].Object = NewCharacters[0];
                LocationEntities[18].WinAbilities[1].Type = AbilityBases[83];
                LocationEntities[18].WinAbilities[1].Object = Stories[25];
                LocationEntities[19].StartAbilities[0].Type = AbilityBases[17];
                LocationEntities[19].StartAbilities[0].Object = EnviromentalEffects[7];
                LocationEntities[19].WinAbilities[0].Type = AbilityBases[28];
                LocationEntities[19].WinAbilities[0].Object = LootTables[53];
                LocationEntities[19].WinAbilities[1].Type = AbilityBases[69];
                // LocationEntities[19] and LocationEntities[20] are the encounters of
                // Dwellings[17] and Dwellings[20], not of any location type.
                LocationEntities[20].StartAbilities[0].Type = AbilityBases[17];
                LocationEntities[20].StartAbilities[0].Object = EnviromentalEffects[2];
                LocationEntities[20].WinAbilities[0].Type = AbilityBases[28];
                LocationEntities[20].WinAbilities[0].Object = LootTables[49];
                LocationEntities[20].WinAbilities[1].Type = AbilityBases[69];
                // LocationEntities[21] has three win abilities. One is AbilityBases[22] on
                // DeathTypes[0], the same pair the effects of EncounterEntities 37 and 38 use.
                LocationEntities[21].StartAbilities[0].Type = AbilityBases[17];
                LocationEntities[21].StartAbilities[0].Object = EnviromentalEffects[4];
                LocationEntities[21].WinAbilities[0].Type = AbilityBases[28];
                LocationEntities[21].WinAbilities[0].Object = LootTables[59];
                LocationEntities[21].WinAbilities[1].Type = AbilityBases[22];
                LocationEntities[21].WinAbilities[1].Object = DeathTypes[0];
                LocationEntities[21].WinAbilities[2].Type = AbilityBases[83];
                LocationEntities[21].WinAbilities[2].Object = Stories[39];
                // LocationEntities 22 to 25 each get a single win ability. Entities 23, 24 and 25
                // are linked from LocationTypes 25, 20 and 24, so here the entity index and the
                // type index do not match.
                LocationEntities[22].WinAbilities[0].Type = AbilityBases[83];
                LocationEntities[22].WinAbilities[0].Object = Stories[43];
                LocationEntities[23].WinAbilities[0].Type = AbilityBases[28];
                LocationEntities[23].WinAbilities[0].Object = LootTables[67];
                LocationEntities[24].WinAbilities[0].Type = AbilityBases[28];
                LocationEntities[24].WinAbilities[0].Object = LootTables[64];
                LocationEntities[25].WinAbilities[0].Type = AbilityBases[28];
                LocationEntities[25].WinAbilities[0].Object = LootTables[68];
                // Each LocationTypes entry links to an encounter through EncounterEntity and, for
                // many, to a record stored in DestroyedLocation. Indexes do not line up:
                // LocationTypes[2] takes LocationEntities[3] while LocationTypes[3] takes
                // LocationEntities[2], so look up each link instead of assuming type i uses entity
                // i. Several types share one DestroyedLocation, for example
                // InterestPointTypes[106] for types 2 and 3.
                LocationTypes[0].EncounterEntity = LocationEntities[0];
                LocationTypes[0].DestroyedLocation = InterestPointTypes[105];
                // Group is set only for some types: LocationTypes[0] and LocationTypes[2] to [6]
                // get none here. Every type that does get a group takes LocationGroups[3], except
                // LocationTypes[23], which takes LocationGroups[1].
                LocationTypes[1].Group = LocationGroups[3];
                LocationTypes[1].EncounterEntity = LocationEntities[1];
                LocationTypes[1].DestroyedLocation = InterestPointTypes[104];
                LocationTypes[2].EncounterEntity = LocationEntities[3];
                LocationTypes[2].DestroyedLocation = InterestPointTypes[106];
                LocationTypes[3].EncounterEntity = LocationEntities[2];
                LocationTypes[3].DestroyedLocation = InterestPointTypes[106];
                // LocationTypes[4] gets an encounter but no DestroyedLocation in this method.
                LocationTypes[4].EncounterEntity = LocationEntities[4];
                LocationTypes[5].EncounterEntity = LocationEntities[5];
                LocationTypes[5].DestroyedLocation = InterestPointTypes[99];
                LocationTypes[6].EncounterEntity = LocationEntities[6];
                LocationTypes[6].DestroyedLocation = InterestPointTypes[101];
                // LocationTypes[7] and LocationTypes[8] take their EncounterEntity from
                // EncounterEntities rather than LocationEntities, so the field holds elements of
                // either table. Types 21, 26 and 27 do the same. Biomes is filled by index, so a
                // type listing one biome needs at least one existing slot.
                LocationTypes[7].Group = LocationGroups[3];
                LocationTypes[7].Biomes[0] = Biomes[7];
                LocationTypes[7].EncounterEntity = EncounterEntities[29];
                LocationTypes[8].Group = LocationGroups[3];
                LocationTypes[8].Biomes[0] = Biomes[7];
                LocationTypes[8].EncounterEntity = EncounterEntities[26];
                LocationTypes[9].Group = LocationGroups[3];
                LocationTypes[9].EncounterEntity = LocationEntities[8];
                LocationTypes[9].DestroyedLocation = InterestPointTypes[20];
                LocationTypes[10].Group = LocationGroups[3];
                LocationTypes[10].EncounterEntity = LocationEntities[10];
                LocationTypes[11].Group = LocationGroups[3];
                LocationTypes[11].EncounterEntity = LocationEntities[9];
                LocationTypes[11].DestroyedLocation = InterestPointTypes[103];
                LocationTypes[12].Group = LocationGroups[3];
                LocationTypes[12].EncounterEntity = LocationEntities[11];
                LocationTypes[13].Group = LocationGroups[3];
                // SpawnProtection takes a SpawnRuleLists element, the same table the creature
                // spawn parties draw on at the end of the method. LocationTypes 13, 16 and 18 use
                // lists 41, 13 and 22. SpawnRuleLists[13] is filled further down with Creatures
                // 18, 17 and 16.
                LocationTypes[13].EncounterEntity = LocationEntities[12];
                LocationTypes[13].SpawnProtection = SpawnRuleLists[41];
                LocationTypes[14].Group = LocationGroups[3];
                LocationTypes[14].EncounterEntity = LocationEntities[14];
                LocationTypes[14].DestroyedLocation = InterestPointTypes[99];
                LocationTypes[15].Group = LocationGroups[3];
                LocationTypes[15].EncounterEntity = LocationEntities[15];
                LocationTypes[15].DestroyedLocation = InterestPointTypes[99];
                LocationTypes[16].Group = LocationGroups[3];
                LocationTypes[16].EncounterEntity = LocationEntities[16];
                LocationTypes[16].SpawnProtection = SpawnRuleLists[13];
                LocationTypes[17].Group = LocationGroups[3];
                LocationTypes[17].EncounterEntity = LocationEntities[17];
                LocationTypes[18].Group = LocationGroups[3];
                LocationTypes[18].EncounterEntity = LocationEntities[18];
                LocationTypes[18].SpawnProtection = SpawnRuleLists[22];
                LocationTypes[19].Group = LocationGroups[3];
                // LocationTypes[19] links to LocationEntities[21] and LocationTypes[20] to
                // LocationEntities[24], again without matching indexes.
                LocationTypes[19].EncounterEntity = LocationEntities[21];
                LocationTypes[19].DestroyedLocation = InterestPointTypes[101];
                LocationTypes[20].Group = LocationGroups[3];
                LocationTypes[20].Biomes[0] = Biomes[5];
                LocationTypes[20].EncounterEntity = LocationEntities[24];
                // LocationTypes[21] lists five biomes (1, 16, 5, 26 and 7), the most of any type
                // here, so its Biomes collection must hold at least five entries.
                LocationTypes[21].Group = LocationGroups[3];
                LocationTypes[21].Biomes[0] = Biomes[1];
                LocationTypes[21].Biomes[1] = Biomes[16];
                LocationTypes[21].Biomes[2] = Biomes[5];
                LocationTypes[21].Biomes[3] = Biomes[26];
                LocationTypes[21].Biomes[4] = Biomes[7];
                LocationTypes[21].EncounterEntity = EncounterEntities[5];
                LocationTypes[21].DestroyedLocation = InterestPointTypes[98];
                LocationTypes[22].Group = LocationGroups[3];
                LocationTypes[22].EncounterEntity = LocationEntities[22];
                // LocationTypes[23] gets only a group here, with no encounter or biome link.
                LocationTypes[23].Group = LocationGroups[1];
                LocationTypes[24].Group = LocationGroups[3];
                LocationTypes[24].Biomes[0] = Biomes[26];
                LocationTypes[24].EncounterEntity = LocationEntities[25];
                LocationTypes[25].Group = LocationGroups[3];
                LocationTypes[25].Biomes[0] = Biomes[5];
                LocationTypes[25].EncounterEntity = LocationEntities[23];
                // LocationTypes[26] uses EncounterEntities[0], which no Creatures entry in this
                // method points at, and InterestPointTypes[97] as its destroyed record.
                LocationTypes[26].Group = LocationGroups[3];
                LocationTypes[26].Biomes[0] = Biomes[1];
                LocationTypes[26].Biomes[1] = Biomes[16];
                LocationTypes[26].EncounterEntity = EncounterEntities[0];
                LocationTypes[26].DestroyedLocation = InterestPointTypes[97];
                LocationTypes[27].Group = LocationGroups[3];
                LocationTypes[27].Biomes[0] = Biomes[16];
                LocationTypes[27].EncounterEntity = EncounterEntities[30];
                // Every Dwellings entry takes LocationGroups[0] and names its biomes. Most also
                // name spawning seasons and a CreatureSpawnParties entry, and some name a
                // CreatureFamily. Worked chain: Dwellings[0].SpawnRules is
                // CreatureSpawnParties[0], whose first rule points at SpawnRuleLists[4], whose
                // three rules each hold Creatures[8]. Creatures[8] has Family CreatureFamilies[0],
                // which matches Dwellings[0].CreatureFamily, and its encounter is
                // EncounterEntities[8].
                Dwellings[0].Group = LocationGroups[0];
                Dwellings[0].Biomes[0] = Biomes[1];
                Dwellings[0].Biomes[1] = Biomes[16];
                Dwellings[0].CreatureFamily = CreatureFamilies[0];
                Dwellings[0].SpawningSeasons[0] = Seasons[0];
                Dwellings[0].SpawnRules = CreatureSpawnParties[0];
                // Dwellings[1] follows the same path. CreatureSpawnParties[4] leads to
                // SpawnRuleLists[5], whose three rules all spawn Creatures[11], a member of
                // CreatureFamilies[1], which is also the dwelling's family. This dwelling spawns
                // only in Seasons[2].
                Dwellings[1].Group = LocationGroups[0];
                Dwellings[1].Biomes[0] = Biomes[1];
                Dwellings[1].Biomes[1] = Biomes[16];
                Dwellings[1].CreatureFamily = CreatureFamilies[1];
                Dwellings[1].SpawningSeasons[0] = Seasons[2];
                Dwellings[1].SpawnRules = CreatureSpawnParties[4];
                // Dwellings[2] reaches Creatures[14] and Creatures[15] through
                // CreatureSpawnParties[5] and SpawnRuleLists[7]. Both creatures belong to
                // CreatureFamilies[2], matching the dwelling's family. It lists only Biomes[5].
                Dwellings[2].Group = LocationGroups[0];
                Dwellings[2].Biomes[0] = Biomes[5];
                Dwellings[2].CreatureFamily = CreatureFamilies[2];
                Dwellings[2].SpawningSeasons[0] = Seasons[1];
                Dwellings[2].SpawnRules = CreatureSpawnParties[5];
                // Dwellings[3] has no CreatureFamily set here and spawns in Seasons 0, 1 and 2, so
                // SpawningSeasons needs three slots. Its party, CreatureSpawnParties[6], has two
                // rules pointing at SpawnRuleLists[10] and SpawnRuleLists[11]. Between them those
                // lists spawn Creatures 8, 11, 14 and 15, which come from three families.
                Dwellings[3].Group = LocationGroups[0];
                Dwellings[3].Biomes[0] = Biomes[1];
                Dwellings[3].Biomes[1] = Biomes[16];
                Dwellings[3].SpawningSeasons[0] = Seasons[0];
                Dwellings[3].SpawningSeasons[1] = Seasons[1];
                Dwellings[3].SpawningSeasons[2] = Seasons[2];
                Dwellings[3].SpawnRules = CreatureSpawnParties[6];
                // Dwellings[4] shares CreatureFamilies[0] with Dwellings[0] but uses a different
                // party, CreatureSpawnParties[7]. That party's lists, 16 and 17, mix Creatures 8
                // and 9 (family 0) with Creatures 11 and 12 (family 1), so the lists are not
                // limited to the dwelling's own family.
                Dwellings[4].Group = LocationGroups[0];
                Dwellings[4].Biomes[0] = Biomes[1];
                Dwellings[4].Biomes[1] = Biomes[16];
                Dwellings[4].CreatureFamily = CreatureFamilies[0];
                Dwellings[4].SpawningSeasons[0] = Seasons[0];
                Dwellings[4].SpawnRules = CreatureSpawnParties[7];
                // Dwellings 5, 8, 9 and 12 to 16 get no CreatureFamily from this method, so that
                // field keeps whatever value it held before.
                Dwellings[5].Group = LocationGroups[0];
                Dwellings[5].Biomes[0] = Biomes[16];
                Dwellings[5].SpawningSeasons[0] = Seasons[0];
                Dwellings[5].SpawnRules = CreatureSpawnParties[8];
                // Dwellings[6] and Dwellings[7] both belong to CreatureFamilies[4] but use parties
                // 9 and 10. Those parties point at SpawnRuleLists 19, 20 and 21, which this method
                // does not fill.
                Dwellings[6].Group = LocationGroups[0];
                Dwellings[6].Biomes[0] = Biomes[16];
                Dwellings[6].CreatureFamily = CreatureFamilies[4];
                Dwellings[6].SpawningSeasons[0] = Seasons[0];
                Dwellings[6].SpawnRules = CreatureSpawnParties[9];
                Dwellings[7].Group = LocationGroups[0];
                Dwellings[7].Biomes[0] = Biomes[16];
                Dwellings[7].CreatureFamily = CreatureFamilies[4];
                Dwellings[7].SpawningSeasons[0] = Seasons[0];
                Dwellings[7].SpawnRules = CreatureSpawnParties[10];
                // Dwellings[8] uses the same biomes as Dwellings[3] in reverse order (16, then 1)
                // and all three seasons. Its party, CreatureSpawnParties[11], points at
                // SpawnRuleLists[26].
                Dwellings[8].Group = LocationGroups[0];
                Dwellings[8].Biomes[0] = Biomes[16];
                Dwellings[8].Biomes[1] = Biomes[1];
                Dwellings[8].SpawningSeasons[0] = Seasons[0];
                Dwellings[8].SpawningSeasons[1] = Seasons[1];
                Dwellings[8].SpawningSeasons[2] = Seasons[2];
                Dwellings[8].SpawnRules = CreatureSpawnParties[11];
                Dwellings[9].Group = LocationGroups[0];
                Dwellings[9].Biomes[0] = Biomes[16];
                Dwellings[9].SpawningSeasons[0] = Seasons[0];
                Dwellings[9].SpawningSeasons[1] = Seasons[1];
                Dwellings[9].SpawningSeasons[2] = Seasons[2];
                Dwellings[9].SpawnRules = CreatureSpawnParties[12];
                // Dwellings[10] uses CreatureSpawnParties[18], whose rule points at
                // SpawnRuleLists[31]. Dwellings[11] reuses CreatureSpawnParties[0], the party of
                // Dwellings[0], so both dwellings draw on SpawnRuleLists[4] even though their
                // families differ (0 and 1).
                Dwellings[10].Group = LocationGroups[0];
                Dwellings[10].Biomes[0] = Biomes[16];
                Dwellings[10].CreatureFamily = CreatureFamilies[0];
                Dwellings[10].SpawningSeasons[0] = Seasons[0];
                Dwellings[10].SpawnRules = CreatureSpawnParties[18];
                Dwellings[11].Group = LocationGroups[0];
                Dwellings[11].Biomes[0] = Biomes[1];
                Dwellings[11].Biomes[1] = Biomes[16];
                Dwellings[11].CreatureFamily = CreatureFamilies[1];
                Dwellings[11].SpawningSeasons[0] = Seasons[2];
                Dwellings[11].SpawnRules = CreatureSpawnParties[0];
                Dwellings[12].Group = LocationGroups[0];
                Dwellings[12].Biomes[0] = Biomes[7];
                Dwellings[12].SpawningSeasons[0] = Seasons[1];
                Dwellings[12].SpawnRules = CreatureSpawnParties[19];
                // Dwellings[13] has three biomes (16, 7 and 8) and one season. Its party,
                // CreatureSpawnParties[16], points at SpawnRuleLists[36].
                Dwellings[13].Group = LocationGroups[0];
                Dwellings[13].Biomes[0] = Biomes[16];
                Dwellings[13].Biomes[1] = Biomes[7];
                Dwellings[13].Biomes[2] = Biomes[8];
                Dwellings[13].SpawningSeasons[0] = Seasons[2];
                Dwellings[13].SpawnRules = CreatureSpawnParties[16];
                Dwellings[14].Group = LocationGroups[0];
                Dwellings[14].Biomes[0] = Biomes[16];
                Dwellings[14].SpawningSeasons[0] = Seasons[0];
                Dwellings[14].SpawningSeasons[1] = Seasons[1];
                Dwellings[14].SpawningSeasons[2] = Seasons[2];
                Dwellings[14].SpawnRules = CreatureSpawnParties[14];
                Dwellings[15].Group = LocationGroups[0];
                Dwellings[15].Biomes[0] = Biomes[7];
                Dwellings[15].SpawningSeasons[0] = Seasons[0];
                Dwellings[15].SpawningSeasons[1] = Seasons[1];
                Dwellings[15].SpawningSeasons[2] = Seasons[2];
                Dwellings[15].SpawnRules = CreatureSpawnParties[15];
                Dwellings[16].Group = LocationGroups[0];
                Dwellings[16].Biomes[0] = Biomes[7];
                Dwellings[16].SpawningSeasons[0] = Seasons[0];
                Dwellings[16].SpawnRules = CreatureSpawnParties[20];
                // Dwellings 17 to 20 get no SpawningSeasons or SpawnRules here. Instead each gets
                // an EncounterEntity from LocationEntities (19, 7, 13 and 20) and a
                // DestroyedLocation. Dwellings[17] and Dwellings[18] share InterestPointTypes[100]
                // as that record, which gets Biomes 1 and 16 further down.
                Dwellings[17].Group = LocationGroups[0];
                Dwellings[17].Biomes[0] = Biomes[1];
                Dwellings[17].Biomes[1] = Biomes[16];
                Dwellings[17].EncounterEntity = LocationEntities[19];
                Dwellings[17].DestroyedLocation = InterestPointTypes[100];
                Dwellings[17].CreatureFamily = CreatureFamilies[0];
                Dwellings[18].Group = LocationGroups[0];
                Dwellings[18].Biomes[0] = Biomes[1];
                Dwellings[18].Biomes[1] = Biomes[16];
                Dwellings[18].EncounterEntity = LocationEntities[7];
                Dwellings[18].DestroyedLocation = InterestPointTypes[100];
                Dwellings[18].CreatureFamily = CreatureFamilies[0];
                Dwellings[19].Group = LocationGroups[0];
                Dwellings[19].Biomes[0] = Biomes[16];
                Dwellings[19].EncounterEntity = LocationEntities[13];
                Dwellings[19].DestroyedLocation = InterestPointTypes[102];
                Dwellings[19].CreatureFamily = CreatureFamilies[4];
                Dwellings[20].Group = LocationGroups[0];
                Dwellings[20].Biomes[0] = Biomes[1];
                Dwellings[20].Biomes[1] = Biomes[16];
                Dwellings[20].EncounterEntity = LocationEntities[20];
                Dwellings[20].DestroyedLocation = InterestPointTypes[99];
                Dwellings[20].CreatureFamily = CreatureFamilies[1];
                // InterestPointTypes can point at other interest point types through
                // DestroyedLocation, forming short chains such as 7 to 9, 12 to 13 and 34 to 38.
                // Types 6 and 36 both lead to 83. Most entries in this block also get one
                // AbilityBases[83] ability with a Stories object.
                InterestPointTypes[6].DestroyedLocation = InterestPointTypes[83];
                InterestPointTypes[6].Abilities[0].Type = AbilityBases[83];
                InterestPointTypes[6].Abilities[0].Object = Stories[23];
                InterestPointTypes[7].DestroyedLocation = InterestPointTypes[9];
                InterestPointTypes[7].Abilities[0].Type = AbilityBases[83];
                InterestPointTypes[7].Abilities[0].Object = Stories[18];
                InterestPointTypes[8].Abilities[0].Type = AbilityBases[83];
                InterestPointTypes[8].Abilities[0].Object = Stories[19];
                InterestPointTypes[10].Abilities[0].Type = AbilityBases[83];
                InterestPointTypes[10].Abilities[0].Object = Stories[17];
                InterestPointTypes[11].Abilities[0].Type = AbilityBases[83];
                InterestPointTypes[11].Abilities[0].Object = Stories[12];
                InterestPointTypes[12].DestroyedLocation = InterestPointTypes[13];
                InterestPointTypes[12].Abilities[0].Type = AbilityBases[83];
                InterestPointTypes[12].Abilities[0].Object = Stories[10];
                // InterestPointTypes[15] stores LocationTypes[12] as its DestroyedLocation, and
                // InterestPointTypes[58] later stores DecorationLocations[116]. The field
                // therefore accepts entries from three different tables.
                InterestPointTypes[15].DestroyedLocation = LocationTypes[12];
                InterestPointTypes[15].Abilities[0].Type = AbilityBases[83];
                InterestPointTypes[15].Abilities[0].Object = Stories[13];
                InterestPointTypes[33].Abilities[0].Type = AbilityBases[83];
                InterestPointTypes[33].Abilities[0].Object = Stories[32];
                InterestPointTypes[34].DestroyedLocation = InterestPointTypes[38];
                InterestPointTypes[34].Abilities[0].Type = AbilityBases[83];
                InterestPointTypes[34].Abilities[0].Object = Stories[29];
                InterestPointTypes[35].Abilities[0].Type = AbilityBases[83];
                InterestPointTypes[35].Abilities[0].Object = Stories[24];
                InterestPointTypes[36].DestroyedLocation = InterestPointTypes[83];
                InterestPointTypes[36].Abilities[0].Type = AbilityBases[83];
                InterestPointTypes[36].Abilities[0].Object = Stories[34];
                InterestPointTypes[37].Abilities[0].Type = AbilityBases[83];
                InterestPointTypes[37].Abilities[0].Object = Stories[26];
                // InterestPointTypes[41] gets only a biome and no abilities in this method.
                InterestPointTypes[41].Biomes[0] = Biomes[16];
                // InterestPointTypes 43, 44 and 107 each put a loot ability first
                // (AbilityBases[28] with LootTables 26, 27 and 58). They follow it with an
                // AbilityBases[75] entry in the second slot that has no Object.
                InterestPointTypes[43].Abilities[0].Type = AbilityBases[28];
                InterestPointTypes[43].Abilities[0].Object = LootTables[26];
                InterestPointTypes[43].Abilities[1].Type = AbilityBases[75];
                InterestPointTypes[44].Abilities[0].Type = AbilityBases[28];
                InterestPointTypes[44].Abilities[0].Object = LootTables[27];
                InterestPointTypes[44].Abilities[1].Type = AbilityBases[75];
                InterestPointTypes[54].DestroyedLocation = InterestPointTypes[55];
                InterestPointTypes[54].Abilities[0].Type = AbilityBases[83];
                InterestPointTypes[54].Abilities[0].Object = Stories[38];
                InterestPointTypes[56].Abilities[0].Type = AbilityBases[83];
                InterestPointTypes[56].Abilities[0].Object = Stories[42];
                InterestPointTypes[57].Abilities[0].Type = AbilityBases[83];
                InterestPointTypes[57].Abilities[0].Object = Stories[46];
                InterestPointTypes[58].DestroyedLocation = DecorationLocations[116];
                InterestPointTypes[58].Abilities[0].Type = AbilityBases[83];
                InterestPointTypes[58].Abilities[0].Object = Stories[47];
                InterestPointTypes[59].Abilities[0].Type = AbilityBases[83];
                InterestPointTypes[59].Abilities[0].Object = Stories[40];
                // HexEffects is filled by index like the other collections, so
                // InterestPointTypes[78] needs at least one existing slot to take HexEffects[1].
                InterestPointTypes[78].HexEffects[0] = HexEffects[1];
                // InterestPointTypes 91, 92, 94 and 96 get abilities with no Object at all, so
                // those Object fields keep their earlier values. Types 92 and 94 also chain to 93
                // and 95 through DestroyedLocation.
                InterestPointTypes[91].Abilities[0].Type = AbilityBases[93];
                InterestPointTypes[91].Abilities[1].Type = AbilityBases[75];
                InterestPointTypes[92].DestroyedLocation = InterestPointTypes[93];
                InterestPointTypes[92].Abilities[0].Type = AbilityBases[75];
                InterestPointTypes[92].Abilities[1].Type = AbilityBases[69];
                InterestPointTypes[94].DestroyedLocation = InterestPointTypes[95];
                InterestPointTypes[94].Abilities[0].Type = AbilityBases[100];
                InterestPointTypes[94].Abilities[1].Type = AbilityBases[75];
                InterestPointTypes[96].Abilities[0].Type = AbilityBases[63];
                // InterestPointTypes[99] and InterestPointTypes[100] get Biomes 1 and 16. Both are
                // named as DestroyedLocation above: 99 by LocationTypes 5, 14 and 15 and by
                // Dwellings[20], and 100 by Dwellings 17 and 18.
                InterestPointTypes[99].Biomes[0] = Biomes[1];
                InterestPointTypes[99].Biomes[1] = Biomes[16];
                InterestPointTypes[100].Biomes[0] = Biomes[1];
                InterestPointTypes[100].Biomes[1] = Biomes[16];
                InterestPointTypes[107].Abilities[0].Type = AbilityBases[28];
                InterestPointTypes[107].Abilities[0].Object = LootTables[58];
                InterestPointTypes[107].Abilities[1].Type = AbilityBases[75];
                // Each AdventureDistribution entry lists one or two AdventureTypes as options.
                // Across entries 0 to 7, each of AdventureTypes 0 to 12 appears exactly once. In
                // this data the options of one distribution share a biome: distribution 1 offers
                // AdventureTypes 0 and 1, both set to Biomes[1], and distribution 7 offers 11 and
                // 12, both set to Biomes[7].
                AdventureDistribution[0].Options[0].Asset = AdventureTypes[2];
                AdventureDistribution[1].Options[0].Asset = AdventureTypes[0];
                AdventureDistribution[1].Options[1].Asset = AdventureTypes[1];
                AdventureDistribution[2].Options[0].Asset = AdventureTypes[5];
                AdventureDistribution[3].Options[0].Asset = AdventureTypes[3];
                AdventureDistribution[3].Options[1].Asset = AdventureTypes[4];
                AdventureDistribution[4].Options[0].Asset = AdventureTypes[6];
                AdventureDistribution[5].Options[0].Asset = AdventureTypes[7];
                AdventureDistribution[5].Options[1].Asset = AdventureTypes[8];
                AdventureDistribution[6].Options[0].Asset = AdventureTypes[9];
                AdventureDistribution[6].Options[1].Asset = AdventureTypes[10];
                AdventureDistribution[7].Options[0].Asset = AdventureTypes[11];
                AdventureDistribution[7].Options[1].Asset = AdventureTypes[12];
                // Each AdventureTypes entry gets one biome and usually two MoralChoices, each
                // holding a list of abilities. In this method AbilityBases[70] is always paired
                // with a DrivingForces element and AbilityBases[32] with a FaceChanges element.
                // AbilityBases[48] always takes Stats[6], and AbilityBases[5] always takes a
                // ConditionTokens element.
                AdventureTypes[0].Biomes[0] = Biomes[1];
                AdventureTypes[0].MoralChoices[0].Abilities[0].Type = AbilityBases[5];
                AdventureTypes[0].MoralChoices[0].Abilities[0].Object = ConditionTokens[19];
                AdventureTypes[0].MoralChoices[0].Abilities[1].Type = AbilityBases[32];
                AdventureTypes[0].MoralChoices[0].Abilities[1].Object = FaceChanges[7];
                AdventureTypes[0].MoralChoices[0].Abilities[2].Type = AbilityBases[70];
                AdventureTypes[0].MoralChoices[0].Abilities[2].Object = DrivingForces[0];
                // The second choice of AdventureTypes[0] replaces the token and face change of the
                // first with AbilityBases[48] on Stats[6] and keeps the same DrivingForces[0]
                // ability. AdventureTypes[1] repeats this second choice exactly.
                AdventureTypes[0].MoralChoices[1].Abilities[0].Type = AbilityBases[48];
                AdventureTypes[0].MoralChoices[1].Abilities[0].Object = Stats[6];
                AdventureTypes[0].MoralChoices[1].Abilities[1].Type = AbilityBases[70];
                AdventureTypes[0].MoralChoices[1].Abilities[1].Object = DrivingForces[0];
                AdventureTypes[1].Biomes[0] = Biomes[1];
                AdventureTypes[1].MoralChoices[0].Abilities[0].Type = AbilityBases[28];
                AdventureTypes[1].MoralChoices[0].Abilities[0].Object = Items[6];
                AdventureTypes[1].MoralChoices[0].Abilities[1].Type = AbilityBases[70];
                AdventureTypes[1].MoralChoices[0].Abilities[1].Object = DrivingForces[0];
                AdventureTypes[1].MoralChoices[1].Abilities[0].Type = AbilityBases[48];
                AdventureTypes[1].MoralChoices[1].Abilities[0].Object = Stats[6];
                AdventureTypes[1].MoralChoices[1].Abilities[1].Type = AbilityBases[70];
                AdventureTypes[1].MoralChoices[1].Abilities[1].Object = DrivingForces[0];
                AdventureTypes[2].Biomes[0] = Biomes[5];
                // AdventureTypes[2] gives both choices the same two abilities, AbilityBases[70] on
                // DrivingForces[1] and on DrivingForces[2]. AdventureTypes[5] does the same, so
                // the abilities this method assigns do not tell those two choices apart.
                AdventureTypes[2].MoralChoices[0].Abilities[0].Type = AbilityBases[70];
                AdventureTypes[2].MoralChoices[0].Abilities[0].Object = DrivingForces[1];
                AdventureTypes[2].MoralChoices[0].Abilities[1].Type = AbilityBases[70];
                AdventureTypes[2].MoralChoices[0].Abilities[1].Object = DrivingForces[2];
                AdventureTypes[2].MoralChoices[1].Abilities[0].Type = AbilityBases[70];
                AdventureTypes[2].MoralChoices[1].Abilities[0].Object = DrivingForces[1];
                AdventureTypes[2].MoralChoices[1].Abilities[1].Type = AbilityBases[70];
                AdventureTypes[2].MoralChoices[1].Abilities[1].Object = DrivingForces[2];
                AdventureTypes[3].Biomes[0] = Biomes[5];
                // AdventureTypes[3] gives its first choice four abilities, so
                // MoralChoices[0].Abilities needs at least four existing entries. The second
                // choice keeps only the two DrivingForces abilities.
                AdventureTypes[3].MoralChoices[0].Abilities[0].Type = AbilityBases[5];
                AdventureTypes[3].MoralChoices[0].Abilities[0].Object = ConditionTokens[19];
                AdventureTypes[3].MoralChoices[0].Abilities[1].Type = AbilityBases[32];
                AdventureTypes[3].MoralChoices[0].Abilities[1].Object = FaceChanges[23];
                AdventureTypes[3].MoralChoices[0].Abilities[2].Type = AbilityBases[70];
                AdventureTypes[3].MoralChoices[0].Abilities[2].Object = DrivingForces[0];
                AdventureTypes[3].MoralChoices[0].Abilities[3].Type = AbilityBases[70];
                AdventureTypes[3].MoralChoices[0].Abilities[3].Object = DrivingForces[2];
                AdventureTypes[3].MoralChoices[1].Abilities[0].Type = AbilityBases[70];
                AdventureTypes[3].MoralChoices[1].Abilities[0].Object = DrivingForces[0];
                AdventureTypes[3].MoralChoices[1].Abilities[1].Type = AbilityBases[70];
                AdventureTypes[3].MoralChoices[1].Abilities[1].Object = DrivingForces[2];
                AdventureTypes[4].Biomes[0] = Biomes[5];
                AdventureTypes[4].MoralChoices[0].Abilities[0].Type = AbilityBases[32];
                AdventureTypes[4].MoralChoices[0].Abilities[0].Object = FaceChanges[7];
                AdventureTypes[4].MoralChoices[0].Abilities[1].Type = AbilityBases[70];
                AdventureTypes[4].MoralChoices[0].Abilities[1].Object = DrivingForces[0];
                AdventureTypes[4].MoralChoices[0].Abilities[2].Type = AbilityBases[70];
                AdventureTypes[4].MoralChoices[0].Abilities[2].Object = DrivingForces[2];
                AdventureTypes[4].MoralChoices[1].Abilities[0].Type = AbilityBases[70];
                AdventureTypes[4].MoralChoices[1].Abilities[0].Object = DrivingForces[0];
                AdventureTypes[4].MoralChoices[1].Abilities[1].Type = AbilityBases[70];
                AdventureTypes[4].MoralChoices[1].Abilities[1].Object = DrivingForces[2];
                // AbilityBases[30] takes CreatureFamilies[2]. This is the only ability in this
                // method whose object is a creature family.
                AdventureTypes[4].MoralChoices[1].Abilities[2].Type = AbilityBases[30];
                AdventureTypes[4].MoralChoices[1].Abilities[2].Object = CreatureFamilies[2];
                AdventureTypes[5].Biomes[0] = Biomes[16];
                AdventureTypes[5].MoralChoices[0].Abilities[0].Type = AbilityBases[70];
                AdventureTypes[5].MoralChoices[0].Abilities[0].Object = DrivingForces[1];
                AdventureTypes[5].MoralChoices[0].Abilities[1].Type = AbilityBases[70];
                AdventureTypes[5].MoralChoices[0].Abilities[1].Object = DrivingForces[2];
                AdventureTypes[5].MoralChoices[1].Abilities[0].Type = AbilityBases[70];
                AdventureTypes[5].MoralChoices[1].Abilities[0].Object = DrivingForces[1];
                AdventureTypes[5].MoralChoices[1].Abilities[1].Type = AbilityBases[70];
                AdventureTypes[5].MoralChoices[1].Abilities[1].Object = DrivingForces[2];
                // AdventureTypes[6] follows the pattern of types 2 and 5, with identical choices,
                // but uses DrivingForces[0] and DrivingForces[1].
                AdventureTypes[6].Biomes[0] = Biomes[16];
                AdventureTypes[6].MoralChoices[0].Abilities[0].Type = AbilityBases[70];
                AdventureTypes[6].MoralChoices[0].Abilities[0].Object = DrivingForces[0];
                AdventureTypes[6].MoralChoices[0].Abilities[1].Type = AbilityBases[70];
                AdventureTypes[6].MoralChoices[0].Abilities[1].Object = DrivingForces[1];
                AdventureTypes[6].MoralChoices[1].Abilities[0].Type = AbilityBases[70];
                AdventureTypes[6].MoralChoices[1].Abilities[0].Object = DrivingForces[0];
                AdventureTypes[6].MoralChoices[1].Abilities[1].Type = AbilityBases[70];
                AdventureTypes[6].MoralChoices[1].Abilities[1].Object = DrivingForces[1];
                AdventureTypes[7].Biomes[0] = Biomes[16];
                AdventureTypes[7].MoralChoices[0].Abilities[0].Type = AbilityBases[70];
                AdventureTypes[7].MoralChoices[0].Abilities[0].Object = DrivingForces[1];
                AdventureTypes[7].MoralChoices[0].Abilities[1].Type = AbilityBases[70];
                AdventureTypes[7].MoralChoices[0].Abilities[1].Object = DrivingForces[0];
                AdventureTypes[7].MoralChoices[0].Abilities[2].Type = AbilityBases[28];
                AdventureTypes[7].MoralChoices[0].Abilities[2].Object = Items[8];
                AdventureTypes[7].MoralChoices[1].Abilities[0].Type = AbilityBases[70];
                AdventureTypes[7].MoralChoices[1].Abilities[0].Object = DrivingForces[1];
                AdventureTypes[7].MoralChoices[1].Abilities[1].Type = AbilityBases[70];
                AdventureTypes[7].MoralChoices[1].Abilities[1].Object = DrivingForces[0];
                // The second choice of AdventureTypes[7] adds AbilityBases[6] on
                // ConditionTokens[2] and a face change, giving it four abilities against three in
                // the first choice.
                AdventureTypes[7].MoralChoices[1].Abilities[2].Type = AbilityBases[6];
                AdventureTypes[7].MoralChoices[1].Abilities[2].Object = ConditionTokens[2];
                AdventureTypes[7].MoralChoices[1].Abilities[3].Type = AbilityBases[32];
                AdventureTypes[7].MoralChoices[1].Abilities[3].Object = FaceChanges[33];
                AdventureTypes[8].Biomes[0] = Biomes[16];
                AdventureTypes[8].MoralChoices[0].Abilities[0].Type = AbilityBases[70];
                AdventureTypes[8].MoralChoices[0].Abilities[0].Object = DrivingForces[1];
                AdventureTypes[8].MoralChoices[0].Abilities[1].Type = AbilityBases[70];
                AdventureTypes[8].MoralChoices[0].Abilities[1].Object = DrivingForces[0];
                // AbilityBases[10] appears only in AdventureTypes[8], with a different
                // ConditionTokens element in each choice: 6 in the first and 20 in the second.
                AdventureTypes[8].MoralChoices[0].Abilities[2].Type = AbilityBases[10];
                AdventureTypes[8].MoralChoices[0].Abilities[2].Object = ConditionTokens[6];
                AdventureTypes[8].MoralChoices[1].Abilities[0].Type = AbilityBases[70];
                AdventureTypes[8].MoralChoices[1].Abilities[0].Object = DrivingForces[1];
                AdventureTypes[8].MoralChoices[1].Abilities[1].Type = AbilityBases[70];
                AdventureTypes[8].MoralChoices[1].Abilities[1].Object = DrivingForces[0];
                AdventureTypes[8].MoralChoices[1].Abilities[2].Type = AbilityBases[10];
                AdventureTypes[8].MoralChoices[1].Abilities[2].Object = ConditionTokens[20];
                AdventureTypes[9].Biomes[0] = Biomes[16];
                AdventureTypes[9].MoralChoices[0].Abilities[0].Type = AbilityBases[5];
                AdventureTypes[9].MoralChoices[0].Abilities[0].Object = ConditionTokens[20];
                AdventureTypes[9].MoralChoices[1].Abilities[0].Type = AbilityBases[48];
                AdventureTypes[9].MoralChoices[1].Abilities[0].Object = Stats[6];
                AdventureTypes[9].MoralChoices[1].Abilities[1].Type = AbilityBases[32];
                AdventureTypes[9].MoralChoices[1].Abilities[1].Object = FaceChanges[19];
                AdventureTypes[10].Biomes[0] = Biomes[16];
                AdventureTypes[10].MoralChoices[0].Abilities[0].Type = AbilityBases[5];
                AdventureTypes[10].MoralChoices[0].Abilities[0].Object = ConditionTokens[5];
                AdventureTypes[10].MoralChoices[1].Abilities[0].Type = AbilityBases[48];
                AdventureTypes[10].MoralChoices[1].Abilities[0].Object = Stats[6];
                // AdventureTypes[11] sets only its first choice and AdventureTypes[12] only its
                // second. The other choice of each keeps whatever abilities it had before this
                // method.
                AdventureTypes[11].Biomes[0] = Biomes[7];
                AdventureTypes[11].MoralChoices[0].Abilities[0].Type = AbilityBases[5];
                AdventureTypes[11].MoralChoices[0].Abilities[0].Object = ConditionTokens[20];
                AdventureTypes[12].Biomes[0] = Biomes[7];
                AdventureTypes[12].MoralChoices[1].Abilities[0].Type = AbilityBases[5];
                AdventureTypes[12].MoralChoices[1].Abilities[0].Object = ConditionTokens[2];
                AdventureTypes[12].MoralChoices[1].Abilities[1].Type = AbilityBases[32];
                AdventureTypes[12].MoralChoices[1].Abilities[1].Object = FaceChanges[5];
                // Each Creatures entry links to an EncounterEntity and a CreatureRealms entry, and
                // most also list biomes for Speed and VisionRange plus a family. Indexes differ:
                // Creatures[3] takes EncounterEntities[16] while Creatures[5] takes
                // EncounterEntities[4]. In every creature set here, VisionRange[i] gets the same
                // biome as Speed[i]. For example, Creatures[0] lists Biomes 26, 23 and 24 in both,
                // so editing one list without the other breaks that pairing.
                Creatures[0].EncounterEntity = EncounterEntities[1];
                Creatures[0].Realm = CreatureRealms[0];
                Creatures[0].Speed[0].Biome = Biomes[26];
                Creatures[0].Speed[1].Biome = Biomes[23];
                Creatures[0].Speed[2].Biome = Biomes[24];
                Creatures[0].VisionRange[0].Biome = Biomes[26];
                Creatures[0].VisionRange[1].Biome = Biomes[23];
                Creatures[0].VisionRange[2].Biome = Biomes[24];
                Creatures[0].Family = CreatureFamilies[3];
                Creatures[1].EncounterEntity = EncounterEntities[2];
                Creatures[1].Realm = CreatureRealms[0];
                Creatures[1].Speed[0].Biome = Biomes[26];
                Creatures[1].Speed[1].Biome = Biomes[23];
                Creatures[1].Speed[2].Biome = Biomes[24];
                Creatures[1].VisionRange[0].Biome = Biomes[26];
                Creatures[1].VisionRange[1].Biome = Biomes[23];
                Creatures[1].VisionRange[2].Biome = Biomes[24];
                Creatures[1].Family = CreatureFamilies[3];
                // Creatures[2] sets no Speed or VisionRange biomes here. Creatures 5, 21, 22, 31
                // and 33 are the same, so those lists keep their earlier values.
                Creatures[2].EncounterEntity = EncounterEntities[3];
                Creatures[2].Realm = CreatureRealms[0];
                Creatures[2].Family = CreatureFamilies[3];
                // Creatures[3] lists five biomes in each list (16, 19, 1, 7 and 11), so both Speed
                // and VisionRange need at least five existing entries. Creatures[4] uses the first
                // three of them.
                Creatures[3].EncounterEntity = EncounterEntities[16];
                Creatures[3].Realm = CreatureRealms[0];
                Creatures[3].Speed[0].Biome = Biomes[16];
                Creatures[3].Speed[1].Biome = Biomes[19];
                Creatures[3].Speed[2].Biome = Biomes[1];
                Creatures[3].Speed[3].Biome = Biomes[7];
                Creatures[3].Speed[4].Biome = Biomes[11];
                Creatures[3].VisionRange[0].Biome = Biomes[16];
                Creatures[3].VisionRange[1].Biome = Biomes[19];
                Creatures[3].VisionRange[2].Biome = Biomes[1];
                Creatures[3].VisionRange[3].Biome = Biomes[7];
                Creatures[3].VisionRange[4].Biome = Biomes[11];
                Creatures[3].Family = CreatureFamilies[6];
                Creatures[4].EncounterEntity = EncounterEntities[17];
                Creatures[4].Realm = CreatureRealms[0];
                Creatures[4].Speed[0].Biome = Biomes[16];
                Creatures[4].Speed[1].Biome = Biomes[19];
                Creatures[4].Speed[2].Biome = Biomes[1];
                Creatures[4].VisionRange[0].Biome = Biomes[16];
                Creatures[4].VisionRange[1].Biome = Biomes[19];
                Creatures[4].VisionRange[2].Biome = Biomes[1];
                Creatures[4].Family = CreatureFamilies[6];
                Creatures[5].EncounterEntity = EncounterEntities[4];
                Creatures[5].Realm = CreatureRealms[0];
                Creatures[6].EncounterEntity = EncounterEntities[6];
                Creatures[6].Realm = CreatureRealms[0];
                Creatures[6].Speed[0].Biome = Biomes[26];
                Creatures[6].Speed[1].Biome = Biomes[23];
                Creatures[6].Speed[2].Biome = Biomes[24];
                Creatures[6].VisionRange[0].Biome = Biomes[26];
                Creatures[6].VisionRange[1].Biome = Biomes[23];
                Creatures[6].VisionRange[2].Biome = Biomes[24];
                Creatures[6].Family = CreatureFamilies[5];
                Creatures[7].EncounterEntity = EncounterEntities[7];
                Creatures[7].Realm = CreatureRealms[0];
                Creatures[7].Speed[0].Biome = Biomes[26];
                Creatures[7].Speed[1].Biome = Biomes[23];
                Creatures[7].Speed[2].Biome = Biomes[24];
                Creatures[7].VisionRange[0].Biome = Biomes[26];
                Creatures[7].VisionRange[1].Biome = Biomes[23];
                Creatures[7].VisionRange[2].Biome = Biomes[24];
                Creatures[7].Family = CreatureFamilies[5];
                Creatures[8].EncounterEntity = EncounterEntities[8];
                Creatures[8].Realm = CreatureRealms[0];
                Creatures[8].Speed[0].Biome = Biomes[1];
                Creatures[8].Speed[1].Biome = Biomes[16];
                Creatures[8].Speed[2].Biome = Biomes[19];
                Creatures[8].Speed[3].Biome = Biomes[15];
                Creatures[8].VisionRange[0].Biome = Biomes[1];
                Creatures[8].VisionRange[1].Biome = Biomes[16];
                Creatures[8].VisionRange[2].Biome = Biomes[19];
                Creatures[8].VisionRange[3].Biome = Biomes[15];
                Creatures[8].Family = CreatureFamilies[0];
                // Rarity comes from Dictionary.Rarity and is set only for Creatures 9, 17 and 20
                // in this method. Creatures[9] takes Rarity[2] and the other two take Rarity[1].
                Creatures[9].Rarity = Dictionary.Rarity[2];
                Creatures[9].EncounterEntity = EncounterEntities[9];
                Creatures[9].Realm = CreatureRealms[0];
                Creatures[9].Speed[0].Biome = Biomes[1];
                Creatures[9].Speed[1].Biome = Biomes[16];
                Creatures[9].Speed[2].Biome = Biomes[19];
                Creatures[9].Speed[3].Biome = Biomes[15];
                Creatures[9].VisionRange[0].Biome = Biomes[1];
                Creatures[9].VisionRange[1].Biome = Biomes[16];
                Creatures[9].VisionRange[2].Biome = Biomes[19];
                Creatures[9].VisionRange[3].Biome = Biomes[15];
                Creatures[9].Family = CreatureFamilies[0];
                Creatures[10].EncounterEntity = EncounterEntities[10];
                Creatures[10].Realm = CreatureRealms[0];
                Creatures[10].Speed[0].Biome = Biomes[1];
                Creatures[10].Speed[1].Biome = Biomes[16];
                Creatures[10].Speed[2].Biome = Biomes[19];
                Creatures[10].Speed[3].Biome = Biomes[15];
                Creatures[10].VisionRange[0].Biome = Biomes[1];
                Creatures[10].VisionRange[1].Biome = Biomes[16];
                Creatures[10].VisionRange[2].Biome = Biomes[19];
                Creatures[10].VisionRange[3].Biome = Biomes[15];
                Creatures[10].Family = CreatureFamilies[0];
                Creatures[11].EncounterEntity = EncounterEntities[11];
                // Creatures 11 to 13 use CreatureRealms[1] and CreatureFamilies[1] with identical
                // biome lists. Realm 1 is also used by Creatures[28].
                Creatures[11].Realm = CreatureRealms[1];
                Creatures[11].Speed[0].Biome = Biomes[1];
                Creatures[11].Speed[1].Biome = Biomes[16];
                Creatures[11].Speed[2].Biome = Biomes[19];
                Creatures[11].Speed[3].Biome = Biomes[18];
                Creatures[11].VisionRange[0].Biome = Biomes[1];
                Creatures[11].VisionRange[1].Biome = Biomes[16];
                Creatures[11].VisionRange[2].Biome = Biomes[19];
                Creatures[11].VisionRange[3].Biome = Biomes[18];
                Creatures[11].Family = CreatureFamilies[1];
                Creatures[12].EncounterEntity = EncounterEntities[12];
                Creatures[12].Realm = CreatureRealms[1];
                Creatures[12].Speed[0].Biome = Biomes[1];
                Creatures[12].Speed[1].Biome = Biomes[16];
                Creatures[12].Speed[2].Biome = Biomes[19];
                Creatures[12].Speed[3].Biome = Biomes[18];
                Creatures[12].VisionRange[0].Biome = Biomes[1];
                Creatures[12].VisionRange[1].Biome = Biomes[16];
                Creatures[12].VisionRange[2].Biome = Biomes[19];
                Creatures[12].VisionRange[3].Biome = Biomes[18];
                Creatures[12].Family = CreatureFamilies[1];
                Creatures[13].EncounterEntity = EncounterEntities[13];
                Creatures[13].Realm = CreatureRealms[1];
                Creatures[13].Speed[0].Biome = Biomes[1];
                Creatures[13].Speed[1].Biome = Biomes[16];
                Creatures[13].Speed[2].Biome = Biomes[19];
                Creatures[13].Speed[3].Biome = Biomes[18];
                Creatures[13].VisionRange[0].Biome = Biomes[1];
                Creatures[13].VisionRange[1].Biome = Biomes[16];
                Creatures[13].VisionRange[2].Biome = Biomes[19];
                Creatures[13].VisionRange[3].Biome = Biomes[18];
                Creatures[13].Family = CreatureFamilies[1];
                Creatures[14].EncounterEntity = EncounterEntities[14];
                // Creatures[14] and Creatures[15] have six biomes in each list, the longest here,
                // so both lists need six slots. Both use CreatureRealms[2], which Creatures 29, 31
                // and 33 also use.
                Creatures[14].Realm = CreatureRealms[2];
                Creatures[14].Speed[0].Biome = Biomes[5];
                Creatures[14].Speed[1].Biome = Biomes[1];
                Creatures[14].Speed[2].Biome = Biomes[16];
                Creatures[14].Speed[3].Biome = Biomes[7];
                Creatures[14].Speed[4].Biome = Biomes[19];
                Creatures[14].Speed[5].Biome = Biomes[12];
                Creatures[14].VisionRange[0].Biome = Biomes[5];
                Creatures[14].VisionRange[1].Biome = Biomes[1];
                Creatures[14].VisionRange[2].Biome = Biomes[16];
                Creatures[14].VisionRange[3].Biome = Biomes[7];
                Creatures[14].VisionRange[4].Biome = Biomes[19];
                Creatures[14].VisionRange[5].Biome = Biomes[12];
                Creatures[14].Family = CreatureFamilies[2];
                Creatures[15].EncounterEntity = EncounterEntities[15];
                Creatures[15].Realm = CreatureRealms[2];
                Creatures[15].Speed[0].Biome = Biomes[5];
                Creatures[15].Speed[1].Biome = Biomes[1];
                Creatures[15].Speed[2].Biome = Biomes[16];
                Creatures[15].Speed[3].Biome = Biomes[7];
                Creatures[15].Speed[4].Biome = Biomes[19];
                Creatures[15].Speed[5].Biome = Biomes[12];
                Creatures[15].VisionRange[0].Biome = Biomes[5];
                Creatures[15].VisionRange[1].Biome = Biomes[1];
                Creatures[15].VisionRange[2].Biome = Biomes[16];
                Creatures[15].VisionRange[3].Biome = Biomes[7];
                Creatures[15].VisionRange[4].Biome = Biomes[19];
                Creatures[15].VisionRange[5].Biome = Biomes[12];
                Creatures[15].Family = CreatureFamilies[2];
                Creatures[16].EncounterEntity = EncounterEntities[18];
                Creatures[16].Realm = CreatureRealms[0];
                Creatures[16].Speed[0].Biome = Biomes[16];
                Creatures[16].Speed[1].Biome = Biomes[15];
                Creatures[16].Speed[2].Biome = Biomes[19];
                Creatures[16].Speed[3].Biome = Biomes[18];
                Creatures[16].VisionRange[0].Biome = Biomes[16];
                Creatures[16].VisionRange[1].Biome = Biomes[15];
                Creatures[16].VisionRange[2].Biome = Biomes[19];
                Creatures[16].VisionRange[3].Biome = Biomes[18];
                Creatures[16].Family = CreatureFamilies[4];
                Creatures[17].Rarity = Dictionary.Rarity[1];
                Creatures[17].EncounterEntity = EncounterEntities[19];
                Creatures[17].Realm = CreatureRealms[0];
                Creatures[17].Speed[0].Biome = Biomes[16];
                Creatures[17].Speed[1].Biome = Biomes[15];
                Creatures[17].Speed[2].Biome = Biomes[19];
                Creatures[17].Speed[3].Biome = Biomes[18];
                Creatures[17].VisionRange[0].Biome = Biomes[16];
                Creatures[17].VisionRange[1].Biome = Biomes[15];
                Creatures[17].VisionRange[2].Biome = Biomes[19];
                Creatures[17].VisionRange[3].Biome = Biomes[18];
                Creatures[17].Family = CreatureFamilies[4];
                // Creatures 16 to 19 belong to CreatureFamilies[4] and share the biomes 16, 15, 19
                // and 18. Creatures[19] lists them starting with 15 instead of 16, and the slot a
                // biome lands in follows that order.
                Creatures[18].EncounterEntity = EncounterEntities[20];
                Creatures[18].Realm = CreatureRealms[0];
                Creatures[18].Speed[0].Biome = Biomes[16];
                Creatures[18].Speed[1].Biome = Biomes[15];
                Creatures[18].Speed[2].Biome = Biomes[19];
                Creatures[18].Speed[3].Biome = Biomes[18];
                Creatures[18].VisionRange[0].Biome = Biomes[16];
                Creatures[18].VisionRange[1].Biome = Biomes[15];
                Creatures[18].VisionRange[2].Biome = Biomes[19];
                Creatures[18].VisionRange[3].Biome = Biomes[18];
                Creatures[18].Family = CreatureFamilies[4];
                Creatures[19].EncounterEntity = EncounterEntities[21];
                Creatures[19].Realm = CreatureRealms[0];
                Creatures[19].Speed[0].Biome = Biomes[15];
                Creatures[19].Speed[1].Biome = Biomes[16];
                Creatures[19].Speed[2].Biome = Biomes[19];
                Creatures[19].Speed[3].Biome = Biomes[18];
                Creatures[19].VisionRange[0].Biome = Biomes[15];
                Creatures[19].VisionRange[1].Biome = Biomes[16];
                Creatures[19].VisionRange[2].Biome = Biomes[19];
                Creatures[19].VisionRange[3].Biome = Biomes[18];
                Creatures[19].Family = CreatureFamilies[4];
                // Creatures[20] sets no Family here, although its biome lists overlap those of
                // Creatures 16 to 19.
                Creatures[20].Rarity = Dictionary.Rarity[1];
                Creatures[20].EncounterEntity = EncounterEntities[22];
                Creatures[20].Realm = CreatureRealms[0];
                Creatures[20].Speed[0].Biome = Biomes[16];
                Creatures[20].Speed[1].Biome = Biomes[7];
                Creatures[20].Speed[2].Biome = Biomes[15];
                Creatures[20].Speed[3].Biome = Biomes[8];
                Creatures[20].Speed[4].Biome = Biomes[1];
                Creatures[20].VisionRange[0].Biome = Biomes[16];
                Creatures[20].VisionRange[1].Biome = Biomes[7];
                Creatures[20].VisionRange[2].Biome = Biomes[15];
                Creatures[20].VisionRange[3].Biome = Biomes[8];
                Creatures[20].VisionRange[4].Biome = Biomes[1];
                // Creatures[21] and Creatures[22] take EncounterEntities[28] and
                // EncounterEntities[27], in reverse index order, and set only encounter and realm.
                Creatures[21].EncounterEntity = EncounterEntities[28];
                Creatures[21].Realm = CreatureRealms[0];
                Creatures[22].EncounterEntity = EncounterEntities[27];
                Creatures[22].Realm = CreatureRealms[0];
                Creatures[23].EncounterEntity = EncounterEntities[23];
                Creatures[23].Realm = CreatureRealms[0];
                Creatures[23].Speed[0].Biome = Biomes[7];
                Creatures[23].Speed[1].Biome = Biomes[8];
                Creatures[23].Speed[2].Biome = Biomes[10];
                Creatures[23].VisionRange[0].Biome = Biomes[7];
                Creatures[23].VisionRange[1].Biome = Biomes[8];
                Creatures[23].VisionRange[2].Biome = Biomes[10];
                Creatures[24].EncounterEntity = EncounterEntities[24];
                Creatures[24].Realm = CreatureRealms[0];
                Creatures[24].Speed[0].Biome = Biomes[7];
                Creatures[24].Speed[1].Biome = Biomes[8];
                Creatures[24].Speed[2].Biome = Biomes[11];
                Creatures[24].Speed[3].Biome = Biomes[13];
                Creatures[24].Speed[4].Biome = Biomes[10];
                Creatures[24].VisionRange[0].Biome = Biomes[7];
                Creatures[24].VisionRange[1].Biome = Biomes[8];
                Creatures[24].VisionRange[2].Biome = Biomes[11];
                Creatures[24].VisionRange[3].Biome = Biomes[13];
                Creatures[24].VisionRange[4].Biome = Biomes[10];
                Creatures[25].EncounterEntity = EncounterEntities[25];
                Creatures[25].Realm = CreatureRealms[0];
                Creatures[25].Speed[0].Biome = Biomes[7];
                Creatures[25].Speed[1].Biome = Biomes[11];
                Creatures[25].Speed[2].Biome = Biomes[8];
                Creatures[25].Speed[3].Biome = Biomes[10];
                Creatures[25].VisionRange[0].Biome = Biomes[7];
                Creatures[25].VisionRange[1].Biome = Biomes[11];
                Creatures[25].VisionRange[2].Biome = Biomes[8];
                Creatures[25].VisionRange[3].Biome = Biomes[10];
                Creatures[25].Family = CreatureFamilies[7];
                // Creatures 26 to 32 share one five-biome list (0, 1, 5, 2 and 4), with two
                // exceptions. Creatures[30] leaves out Biomes[5] and has four, and Creatures[31]
                // has none.
                Creatures[26].EncounterEntity = EncounterEntities[31];
                Creatures[26].Realm = CreatureRealms[0];
                Creatures[26].Speed[0].Biome = Biomes[0];
                Creatures[26].Speed[1].Biome = Biomes[1];
                Creatures[26].Speed[2].Biome = Biomes[5];
                Creatures[26].Speed[3].Biome = Biomes[2];
                Creatures[26].Speed[4].Biome = Biomes[4];
                Creatures[26].VisionRange[0].Biome = Biomes[0];
                Creatures[26].VisionRange[1].Biome = Biomes[1];
                Creatures[26].VisionRange[2].Biome = Biomes[5];
                Creatures[26].VisionRange[3].Biome = Biomes[2];
                Creatures[26].VisionRange[4].Biome = Biomes[4];
                Creatures[27].EncounterEntity = EncounterEntities[32];
                Creatures[27].Realm = CreatureRealms[0];
                Creatures[27].Speed[0].Biome = Biomes[0];
                Creatures[27].Speed[1].Biome = Biomes[1];
                Creatures[27].Speed[2].Biome = Biomes[5];
                Creatures[27].Speed[3].Biome = Biomes[2];
                Creatures[27].Speed[4].Biome = Biomes[4];
                Creatures[27].VisionRange[0].Biome = Biomes[0];
                Creatures[27].VisionRange[1].Biome = Biomes[1];
                Creatures[27].VisionRange[2].Biome = Biomes[5];
                Creatures[27].VisionRange[3].Biome = Biomes[2];
                Creatures[27].VisionRange[4].Biome = Biomes[4];
                Creatures[28].EncounterEntity = EncounterEntities[33];
                Creatures[28].Realm = CreatureRealms[1];
                Creatures[28].Speed[0].Biome = Biomes[0];
                Creatures[28].Speed[1].Biome = Biomes[1];
                Creatures[28].Speed[2].Biome = Biomes[5];
                Creatures[28].Speed[3].Biome = Biomes[2];
                Creatures[28].Speed[4].Biome = Biomes[4];
                Creatures[28].VisionRange[0].Biome = Biomes[0];
                Creatures[28].VisionRange[1].Biome = Biomes[1];
                Creatures[28].VisionRange[2].Biome = Biomes[5];
                Creatures[28].VisionRange[3].Biome = Biomes[2];
                Creatures[28].VisionRange[4].Biome = Biomes[4];
                // Creatures 29, 31 and 33 link to EncounterEntities 36, 38 and 37, the three
                // entities configured at the top of this method. All three use CreatureRealms[2].
                Creatures[29].EncounterEntity = EncounterEntities[36];
                Creatures[29].Realm = CreatureRealms[2];
                Creatures[29].Speed[0].Biome = Biomes[0];
                Creatures[29].Speed[1].Biome = Biomes[1];
                Creatures[29].Speed[2].Biome = Biomes[5];
                Creatures[29].Speed[3].Biome = Biomes[2];
                Creatures[29].Speed[4].Biome = Biomes[4];
                Creatures[29].VisionRange[0].Biome = Biomes[0];
                Creatures[29].VisionRange[1].Biome = Biomes[1];
                Creatures[29].VisionRange[2].Biome = Biomes[5];
                Creatures[29].VisionRange[3].Biome = Biomes[2];
                Creatures[29].VisionRange[4].Biome = Biomes[4];
                Creatures[30].EncounterEntity = EncounterEntities[34];
                Creatures[30].Realm = CreatureRealms[0];
                Creatures[30].Speed[0].Biome = Biomes[0];
                Creatures[30].Speed[1].Biome = Biomes[1];
                Creatures[30].Speed[2].Biome = Biomes[2];
                Creatures[30].Speed[3].Biome = Biomes[4];
                Creatures[30].VisionRange[0].Biome = Biomes[0];
                Creatures[30].VisionRange[1].Biome = Biomes[1];
                Creatures[30].VisionRange[2].Biome = Biomes[2];
                Creatures[30].VisionRange[3].Biome = Biomes[4];
                Creatures[31].EncounterEntity = EncounterEntities[38];
                Creatures[31].Realm = CreatureRealms[2];
                Creatures[32].EncounterEntity = EncounterEntities[35];
                Creatures[32].Realm = CreatureRealms[0];
                Creatures[32].Speed[0].Biome = Biomes[0];
                Creatures[32].Speed[1].Biome = Biomes[1];
                Creatures[32].Speed[2].Biome = Biomes[5];
                Creatures[32].Speed[3].Biome = Biomes[2];
                Creatures[32].Speed[4].Biome = Biomes[4];
                Creatures[32].VisionRange[0].Biome = Biomes[0];
                Creatures[32].VisionRange[1].Biome = Biomes[1];
                Creatures[32].VisionRange[2].Biome = Biomes[5];
                Creatures[32].VisionRange[3].Biome = Biomes[2];
                Creatures[32].VisionRange[4].Biome = Biomes[4];
                Creatures[33].EncounterEntity = EncounterEntities[37];
                Creatures[33].Realm = CreatureRealms[2];
                // This method sets one to three rules per CreatureSpawnParties entry, and each
                // rule's SpawnRules field points at a SpawnRuleLists element. Position comes from
                // the rule index, not the list index: party 27 stores list 62 in rule 0 and list
                // 61 in rule 1. Party 22 is not touched here. Parties 1 to 3, 13, 17 and 21 to 27
                // are not named by any dwelling in this method.
                CreatureSpawnParties[0].SpawnRules[0].SpawnRules = SpawnRuleLists[4];
                CreatureSpawnParties[1].SpawnRules[0].SpawnRules = SpawnRuleLists[9];
                CreatureSpawnParties[2].SpawnRules[0].SpawnRules = SpawnRuleLists[6];
                CreatureSpawnParties[3].SpawnRules[0].SpawnRules = SpawnRuleLists[8];
                CreatureSpawnParties[4].SpawnRules[0].SpawnRules = SpawnRuleLists[5];
                CreatureSpawnParties[5].SpawnRules[0].SpawnRules = SpawnRuleLists[7];
                CreatureSpawnParties[6].SpawnRules[0].SpawnRules = SpawnRuleLists[10];
                CreatureSpawnParties[6].SpawnRules[1].SpawnRules = SpawnRuleLists[11];
                CreatureSpawnParties[7].SpawnRules[0].SpawnRules = SpawnRuleLists[16];
                CreatureSpawnParties[7].SpawnRules[1].SpawnRules = SpawnRuleLists[17];
                CreatureSpawnParties[8].SpawnRules[0].SpawnRules = SpawnRuleLists[18];
                CreatureSpawnParties[9].SpawnRules[0].SpawnRules = SpawnRuleLists[19];
                CreatureSpawnParties[9].SpawnRules[1].SpawnRules = SpawnRuleLists[20];
                CreatureSpawnParties[10].SpawnRules[0].SpawnRules = SpawnRuleLists[21];
                CreatureSpawnParties[11].SpawnRules[0].SpawnRules = SpawnRuleLists[26];
                CreatureSpawnParties[12].SpawnRules[0].SpawnRules = SpawnRuleLists[27];
                CreatureSpawnParties[13].SpawnRules[0].SpawnRules = SpawnRuleLists[23];
                CreatureSpawnParties[14].SpawnRules[0].SpawnRules = SpawnRuleLists[34];
                CreatureSpawnParties[15].SpawnRules[0].SpawnRules = SpawnRuleLists[35];
                CreatureSpawnParties[16].SpawnRules[0].SpawnRules = SpawnRuleLists[36];
                CreatureSpawnParties[17].SpawnRules[0].SpawnRules = SpawnRuleLists[30];
                CreatureSpawnParties[18].SpawnRules[0].SpawnRules = SpawnRuleLists[31];
                CreatureSpawnParties[19].SpawnRules[0].SpawnRules = SpawnRuleLists[33];
                CreatureSpawnParties[20].SpawnRules[0].SpawnRules = SpawnRuleLists[37];
                CreatureSpawnParties[21].SpawnRules[0].SpawnRules = SpawnRuleLists[38];
                CreatureSpawnParties[23].SpawnRules[0].SpawnRules = SpawnRuleLists[53];
                CreatureSpawnParties[23].SpawnRules[1].SpawnRules = SpawnRuleLists[54];
                CreatureSpawnParties[24].SpawnRules[0].SpawnRules = SpawnRuleLists[55];
                CreatureSpawnParties[24].SpawnRules[1].SpawnRules = SpawnRuleLists[56];
                CreatureSpawnParties[24].SpawnRules[2].SpawnRules = SpawnRuleLists[57];
                CreatureSpawnParties[25].SpawnRules[0].SpawnRules = SpawnRuleLists[58];
                CreatureSpawnParties[26].SpawnRules[0].SpawnRules = SpawnRuleLists[59];
                CreatureSpawnParties[26].SpawnRules[1].SpawnRules = SpawnRuleLists[60];
                CreatureSpawnParties[27].SpawnRules[0].SpawnRules = SpawnRuleLists[62];
                CreatureSpawnParties[27].SpawnRules[1].SpawnRules = SpawnRuleLists[ 61];
                // Each SpawnRuleLists entry has several rules, and each rule lists one or more
                // creatures by index. A creature can repeat across the rules of one list:
                // SpawnRuleLists[4] holds Creatures[8] in all three rules. Rule 2 of
                // SpawnRuleLists[0] combines Creatures[0] and Creatures[1], which rules 0 and 1
                // hold alone. Every rule and creature slot must already exist, since these lines
                // only fill the Creature field.
                SpawnRuleLists[0].SpawnRules[0].Creatures[0].Creature = Creatures[0];
                SpawnRuleLists[0].SpawnRules[1].Creatures[0].Creature = Creatures[1];
                SpawnRuleLists[0].SpawnRules[2].Creatures[0].Creature = Creatures[0];
                SpawnRuleLists[0].SpawnRules[2].Creatures[1].Creature = Creatures[1];
                SpawnRuleLists[1].SpawnRules[0].Creatures[0].Creature = Creatures[6];
                SpawnRuleLists[1].SpawnRules[1].Creatures[0].Creature = Creatures[7];
                SpawnRuleLists[1].SpawnRules[2].Creatures[0].Creature = Creatures[6];
                SpawnRuleLists[2].SpawnRules[0].Creatures[0].Creature = Creatures[14];
                SpawnRuleLists[2].SpawnRules[1].Creatures[0].Creature = Creatures[15];
                SpawnRuleLists[2].SpawnRules[2].Creatures[0].Creature = Creatures[14];
                SpawnRuleLists[2].SpawnRules[3].Creatures[0].Creature = Creatures[15];
                SpawnRuleLists[2].SpawnRules[4].Creatures[0].Creature = Creatures[14];
                SpawnRuleLists[3].SpawnRules[0].Creatures[0].Creature = Creatures[2];
                SpawnRuleLists[3].SpawnRules[1].Creatures[0].Creature = Creatures[1];
                SpawnRuleLists[3].SpawnRules[2].Creatures[0].Creature = Creatures[1];
                SpawnRuleLists[3].SpawnRules[3].Creatures[0].Creature = Creatures[11];
                SpawnRuleLists[3].SpawnRules[4].Creatures[0].Creature = Creatures[11];
                SpawnRuleLists[4].SpawnRules[0].Creatures[0].Creature = Creatures[8];
                SpawnRuleLists[4].SpawnRules[1].Creatures[0].Creature = Creatures[8];
                SpawnRuleLists[4].SpawnRules[2].Creatures[0].Creature = Creatures[8];
                SpawnRuleLists[5].SpawnRules[0].Creatures[0].Creature = Creatures[11];
                SpawnRuleLists[5].SpawnRules[1].Creatures[0].Creature = Creatures[11];
                SpawnRuleLists[5].SpawnRules[2].Creatures[0].Creature = Creatures[11];
                SpawnRuleLists[6].SpawnRules[0].Creatures[0].Creature = Creatures[9];
                SpawnRuleLists[6].SpawnRules[1].Creatures[0].Creature = Creatures[8];
                SpawnRuleLists[6].SpawnRules[2].Creatures[0].Creature = Creatures[8];
                SpawnRuleLists[6].SpawnRules[2].Creatures[1].Creature = Creatures[11];
                SpawnRuleLists[7].SpawnRules[0].Creatures[0].Creature = Creatures[14];
                SpawnRuleLists[7].SpawnRules[0].Creatures[1].Creature = Creatures[15];
                SpawnRuleLists[7].SpawnRules[1].Creatures[0].Creature = Creatures[14];
                SpawnRuleLists[7].SpawnRules[1].Creatures[1].Creature = Creatures[15];
                SpawnRuleLists[7].SpawnRules[2].Creatures[0].Creature = Creatures[14];
                SpawnRuleLists[7].SpawnRules[2].Creatures[1].Creature = Creatures[15];
                SpawnRuleLists[8].SpawnRules[0].Creatures[0].Creature = Creatures[12];
                SpawnRuleLists[8].SpawnRules[1].Creatures[0].Creature = Creatures[11];
                SpawnRuleLists[8].SpawnRules[2].Creatures[0].Creature = Creatures[8];
                SpawnRuleLists[8].SpawnRules[2].Creatures[1].Creature = Creatures[11];
                SpawnRuleLists[9].SpawnRules[0].Creatures[0].Creature = Creatures[14];
                SpawnRuleLists[9].SpawnRules[0].Creatures[1].Creature = Creatures[15];
                SpawnRuleLists[9].SpawnRules[1].Creatures[0].Creature = Creatures[14];
                SpawnRuleLists[9].SpawnRules[1].Creatures[1].Creature = Creatures[15];
                SpawnRuleLists[9].SpawnRules[2].Creatures[0].Creature = Creatures[8];
                SpawnRuleLists[9].SpawnRules[2].Creatures[1].Creature = Creatures[11];
                SpawnRuleLists[10].SpawnRules[0].Creatures[0].Creature = Creatures[8];
                SpawnRuleLists[10].SpawnRules[0].Creatures[1].Creature = Creatures[11];
                SpawnRuleLists[10].SpawnRules[1].Creatures[0].Creature = Creatures[8];
                SpawnRuleLists[10].SpawnRules[1].Creatures[1].Creature = Creatures[11];
                SpawnRuleLists[10].SpawnRules[2].Creatures[0].Creature = Creatures[8];
                SpawnRuleLists[10].SpawnRules[2].Creatures[1].Creature = Creatures[11];
                SpawnRuleLists[11].SpawnRules[0].Creatures[0].Creature = Creatures[14];
                SpawnRuleLists[11].SpawnRules[0].Creatures[1].Creature = Creatures[15];
                SpawnRuleLists[11].SpawnRules[1].Creatures[0].Creature = Creatures[14];
                SpawnRuleLists[11].SpawnRules[1].Creatures[1].Creature = Creatures[15];
                SpawnRuleLists[11].SpawnRules[2].Creatures[0].Creature = Creatures[8];
                SpawnRuleLists[11].SpawnRules[2].Creatures[1].Creature = Creatures[11];
                // Rule 2 of SpawnRuleLists[11] holds four creatures (8, 11, 14 and 15), the most
                // in any rule here, so its Creatures collection needs at least four slots.
                SpawnRuleLists[11].SpawnRules[2].Creatures[2].Creature = Creatures[14];
                SpawnRuleLists[11].SpawnRules[2].Creatures[3].Creature = Creatures[15];
                // SpawnRuleLists[12] holds Creatures[3] alone in each of its four rules, so the
                // Creature field gets the same value four times.
                SpawnRuleLists[12].SpawnRules[0].Creatures[0].Creature = Creatures[3];
                SpawnRuleLists[12].SpawnRules[1].Creatures[0].Creature = Creatures[3];
                SpawnRuleLists[12].SpawnRules[2].Creatures[0].Creature = Creatures[3];
                SpawnRuleLists[12].SpawnRules[3].Creatures[0].Creature = Creatures[3];
                // SpawnRuleLists[13] is the list LocationTypes[16] uses as SpawnProtection. It
                // holds Creatures 18, 17 and 16, all of which belong to CreatureFamilies[4].
                SpawnRuleLists[13].SpawnRules[0].Creatures[0].Creature = Creatures[18];
                SpawnRuleLists[13].SpawnRules[1].Creatures[0].Creature = Creatures[17];
                SpawnRuleLists[13].SpawnRules[2].Creatures[0].Creature = Creatures[17];
                SpawnRuleLists[13].SpawnRules[3].Creatures[0].Creature = Creatures[17];
                SpawnRuleLists[13].SpawnRules[4].Creatures[0].Creature = Creatures[16];
                // SpawnRuleLists[14] uses Creatures 13, 12, 11 and 11, all from
                // CreatureFamilies[1]. SpawnRuleLists[15] likewise keeps to one family, using
                // Creatures 4 and 3 from CreatureFamilies[6].
                SpawnRuleLists[14].SpawnRules[0].Creatures[0].Creature = Creatures[13];
                SpawnRuleLists[14].SpawnRules[1].Creatures[0].Creature = Creatures[12];
                SpawnRuleLists[14].SpawnRules[2].Creatures[0].Creature = Creatures[11];
                SpawnRuleLists[14].SpawnRules[3].Creatures[0].Creature = Creatures[11];
                SpawnRuleLists[15].SpawnRules[0].Creatures[0].Creature = Creatures[4];
                SpawnRuleLists[15].SpawnRules[1].Creatures[0].Creature = Creatures[3];
                SpawnRuleLists[15].SpawnRules[2].Creatures[0].Creature = Creatures[3];
                SpawnRuleLists[15].SpawnRules[3].Creatures[0].Creature = Creatures[3];
                // SpawnRuleLists[16] and SpawnRuleLists[17] are the two lists of
                // CreatureSpawnParties[7], which Dwellings[4] uses. Both mix Creatures 8 and 9
                // with Creatures 11 or 12 from another family.
                SpawnRuleLists[16].SpawnRules[0].Creatures[0].Creature = Creatures[9];
                SpawnRuleLists[16].SpawnRules[1].Creatures[0].Creature = Creatures[8];
                SpawnRuleLists[16].SpawnRules[1].Creatures[1].Creature = Creatures[9];
                SpawnRuleLists[16].SpawnRules[2].Creatures[0].Creature = Creatures[8];
                SpawnRuleLists[16].SpawnRules[2].Creatures[1].Creature = Creatures[11];
                SpawnRuleLists[16].SpawnRules[3].Creatures[0].Creature = Creatures[8];
                SpawnRuleLists[17].SpawnRules[0].Creatures[0].Creature = Creatures[9];
                SpawnRuleLists[17].SpawnRules[1].Creatures[0].Creature = Creatures[9];
                SpawnRuleLists[17].SpawnRules[1].Creatures[1].Creature = Creatures[12];
                SpawnRuleLists[17].SpawnRules[2].Creatures[0].Creature = Creatures[8];
                SpawnRuleLists[17].SpawnRules[2].Creatures[1].Creature = Creatures[11];
                SpawnRuleLists[17].SpawnRules[3].Creatures[0].Creature = Creatures[8];
                SpawnRuleLists[17].SpawnRules[4].Creatures[0].Creature = Creatures[8];
                // SpawnRuleLists[18] is the last list filled here. It holds Creatures[20] in all
                // three rules and adds Creatures[8] to rule 2. It is reached from Dwellings[5]
                // through CreatureSpawnParties[8].
                SpawnRuleLists[18].SpawnRules[0].Creatures[0].Creature = Creatures[20];
                SpawnRuleLists[18].SpawnRules[1].Creatures[0].Creature = Creatures[20];
                SpawnRuleLists[18].SpawnRules[2].Creatures[0].Creature = Creatures[20];
                SpawnRuleLists[18].SpawnRules[2].Creatures[1].Creature = Creatures[8];
            }
            catch (System.Exception ex)
            {
                // Any failure, such as an out-of-range index or a null element, becomes one
                // Error.AddError call. The message joins the exception text and its stack trace
                // with the literal Source = text, and the stack trace shows which statement
                // failed. The method then returns normally, with every assignment after the
                // failing one left undone.
                Error.AddError(ex.Message + " Source = " + ex.StackTrace, "");
            }
        }
    }
}
