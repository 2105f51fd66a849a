/*
 * Gives fixed names to single slots of four shared GameData collections (LocationEntities,
 * LocationTypes, Dwellings and InterestPointTypes), so other code can write
 * GameData.Dwellings_Obj.WeaverColony instead of GameData.Dwellings[19]. Each nested static class
 * holds only static properties: every getter reads the element at one hard-coded index, and every
 * setter writes a new element into that same slot, so a named property and its raw index are two
 * views of one storage location. Nothing here fills or sizes the collections, so each one must
 * hold an element at every index a property uses before that property is touched. The mapping
 * depends entirely on element order: moving, inserting or removing an element shifts which object
 * a name returns, and nothing here reports the shift.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

namespace LogicEngine
{
    public static partial class GameData 
    {
        public static partial class LocationEntities_Obj
        {
            /// <summary>
            /// This class maps LocationEntities indexes 15 through 25, one property per slot, in
            /// ascending order with no gaps. C2BarrowsOff reads slot 15, and
            /// LocationTypes_Obj.C2_BarrowsOff also uses 15, but in a different collection. Nothing
            /// here keeps the two numbers equal, and writing one property does not change the
            /// other.
            /// </summary>
            public static LocationEntityType C2BarrowsOff { get { return GameData.LocationEntities[15]; } set { GameData.LocationEntities[15] = value; } }
            public static LocationEntityType AgitatedWeaverEncounter { get { return GameData.LocationEntities[16]; } set { GameData.LocationEntities[16] = value; } }
            public static LocationEntityType ScavengerKidnappersEncounter { get { return GameData.LocationEntities[17]; } set { GameData.LocationEntities[17] = value; } }
            public static LocationEntityType AliveCocoonEncounter { get { return GameData.LocationEntities[18]; } set { GameData.LocationEntities[18] = value; } }
            /// <summary>
            /// GigglerHauntEasy here is LocationEntities[19], while Dwellings_Obj.GigglerHauntEasy
            /// is Dwellings[17]. Code that moves from one class to the other can reuse the name but
            /// not the number.
            /// </summary>
            public static LocationEntityType GigglerHauntEasy { get { return GameData.LocationEntities[19]; } set { GameData.LocationEntities[19] = value; } }
            public static LocationEntityType BarrowsEasy { get { return GameData.LocationEntities[20]; } set { GameData.LocationEntities[20] = value; } }
            /// <summary>
            /// HauntedPalace reads LocationEntities[21], but the property of the same name in
            /// LocationTypes_Obj reads LocationTypes[19]. The classes are not index-aligned even
            /// where names match, so check a property's index before copying it between classes.
            /// </summary>
            public static LocationEntityType HauntedPalace { get { return GameData.LocationEntities[21]; } set { GameData.LocationEntities[21] = value; } }
            public static LocationEntityType EnlightenerEncounter { get { return GameData.LocationEntities[22]; } set { GameData.LocationEntities[22] = value; } }
            /// <summary>
            /// ChestNormal (23) and SimpleChest (25) are separate slots here, while in
            /// LocationTypes_Obj SimpleChest is index 24 and index 25 is named Chest. The same
            /// number therefore carries different names in different classes.
            /// </summary>
            public static LocationEntityType ChestNormal { get { return GameData.LocationEntities[23]; } set { GameData.LocationEntities[23] = value; } }
            /// <summary>
            /// DeadBody is LocationEntities[24] here but LocationTypes[20] in LocationTypes_Obj.
            /// Matching names across the classes tell nothing about matching positions.
            /// </summary>
            public static LocationEntityType DeadBody { get { return GameData.LocationEntities[24]; } set { GameData.LocationEntities[24] = value; } }
            /// <summary>
            /// Setter example: assigning x to GameData.LocationEntities_Obj.SimpleChest stores x at
            /// LocationEntities[25]. Any later read of SimpleChest, and any code that indexes slot
            /// 25 directly, then gets x, because the property keeps no value of its own.
            /// </summary>
            public static LocationEntityType SimpleChest { get { return GameData.LocationEntities[25]; } set { GameData.LocationEntities[25] = value; } }
        }
        /// <summary>
        /// Maps every LocationTypes index from 0 through 27 in order, 28 properties in all. The
        /// collection therefore needs at least 28 elements before Treecrawler, the last one, can be
        /// read or written.
        /// </summary>
        public static class LocationTypes_Obj
        {
            public static clLocationType OorlBog_EncounterLocation { get { return GameData.LocationTypes[0]; } set { GameData.LocationTypes[0] = value; } }
            public static clLocationType Swamp_MonolithRoot_EncounterLocation { get { return GameData.LocationTypes[1]; } set { GameData.LocationTypes[1] = value; } }
            public static clLocationType SwampBeast_EncounterLocation { get { return GameData.LocationTypes[2]; } set { GameData.LocationTypes[2] = value; } }
            /// <summary>
            /// SwampBeast_EncounterLocation (2) and SwampBeastEasy_EncounterLocation (3) are
            /// independent slots. Nothing here derives one from the other, so picking between them
            /// is purely a choice of property.
            /// </summary>
            public static clLocationType SwampBeastEasy_EncounterLocation { get { return GameData.LocationTypes[3]; } set { GameData.LocationTypes[3] = value; } }
            public static clLocationType Swamp_CaptiveMage_EncounterLocation { get { return GameData.LocationTypes[4]; } set { GameData.LocationTypes[4] = value; } }
            public static clLocationType BarrowsHard_EncounterLocation { get { return GameData.LocationTypes[5]; } set { GameData.LocationTypes[5] = value; } }
            public static clLocationType AbandonedPalaceHard_EncounterLocation { get { return GameData.LocationTypes[6]; } set { GameData.LocationTypes[6] = value; } }
            /// <summary>
            /// Weeper (7) and Hivemind_StaticEnemy (8) sit among names ending in
            /// _EncounterLocation. This code treats every property the same way regardless of
            /// suffix: each is just a fixed index into LocationTypes.
            /// </summary>
            public static clLocationType Weeper { get { return GameData.LocationTypes[7]; } set { GameData.LocationTypes[7] = value; } }
            public static clLocationType Hivemind_StaticEnemy { get { return GameData.LocationTypes[8]; } set { GameData.LocationTypes[8] = value; } }
            public static clLocationType BlackpawBurrows_EncounterLocation { get { return GameData.LocationTypes[9]; } set { GameData.LocationTypes[9] = value; } }
            public static clLocationType SpreaderOutpost_EncounterLocation { get { return GameData.LocationTypes[10]; } set { GameData.LocationTypes[10] = value; } }
            public static clLocationType LeafclawDen_EncounterLocation { get { return GameData.LocationTypes[11]; } set { GameData.LocationTypes[11] = value; } }
            public static clLocationType LeafclawSiege_EncounterSpot { get { return GameData.LocationTypes[12]; } set { GameData.LocationTypes[12] = value; } }
            public static clLocationType Wildlings_EncounterSpot { get { return GameData.LocationTypes[13]; } set { GameData.LocationTypes[13] = value; } }
            /// <summary>
            /// C2_Barrows (14) and C2_BarrowsOff (15) are adjacent but separate slots. Replacing
            /// one through its setter leaves the other untouched, so code that works with both must
            /// read or assign each one itself.
            /// </summary>
            public static clLocationType C2_Barrows { get { return GameData.LocationTypes[14]; } set { GameData.LocationTypes[14] = value; } }
            public static clLocationType C2_BarrowsOff { get { return GameData.LocationTypes[15]; } set { GameData.LocationTypes[15] = value; } }
            public static clLocationType C2_AgitatedWeaversSpot { get { return GameData.LocationTypes[16]; } set { GameData.LocationTypes[16] = value; } }
            public static clLocationType C2_ScavengerKidnappersSpot { get { return GameData.LocationTypes[17]; } set { GameData.LocationTypes[17] = value; } }
            public static clLocationType C2_Maze_AliveCocoon { get { return GameData.LocationTypes[18]; } set { GameData.LocationTypes[18] = value; } }
            public static clLocationType HauntedPalace { get { return GameData.LocationTypes[19]; } set { GameData.LocationTypes[19] = value; } }
            public static clLocationType DeadBody { get { return GameData.LocationTypes[20]; } set { GameData.LocationTypes[20] = value; } }
            public static clLocationType MagicSource { get { return GameData.LocationTypes[21]; } set { GameData.LocationTypes[21] = value; } }
            /// <summary>
            /// EnlightenerEncounter is index 22 both here and in LocationEntities_Obj. Unlike
            /// HauntedPalace and DeadBody, the numbers agree, but nothing in either class requires
            /// that.
            /// </summary>
            public static clLocationType EnlightenerEncounter { get { return GameData.LocationTypes[22]; } set { GameData.LocationTypes[22] = value; } }
            public static clLocationType Deposit { get { return GameData.LocationTypes[23]; } set { GameData.LocationTypes[23] = value; } }
            public static clLocationType SimpleChest { get { return GameData.LocationTypes[24]; } set { GameData.LocationTypes[24] = value; } }
            public static clLocationType Chest { get { return GameData.LocationTypes[25]; } set { GameData.LocationTypes[25] = value; } }
            public static clLocationType Anomaly { get { return GameData.LocationTypes[26]; } set { GameData.LocationTypes[26] = value; } }
            /// <summary>
            /// Treecrawler reads index 27, the highest LocationTypes slot named here. If the
            /// collection held only 27 elements (indexes 0 to 26), this access alone would be out
            /// of range while every other property in the class still worked.
            /// </summary>
            public static clLocationType Treecrawler { get { return GameData.LocationTypes[27]; } set { GameData.LocationTypes[27] = value; } }
        }
        /// <summary>
        /// Maps Dwellings indexes 0 through 20 in order, 21 properties. Names ending SPC1, SPC2 and
        /// SPC3 fill the contiguous blocks 0–3, 4–9 and 10–16, followed by named dwellings at
        /// 17–20. Inserting a new element into the collection rather than appending shifts every
        /// later slot: inserting at 5, for example, makes SplitjawsSPC2 return the new element and
        /// WeaversSPC2Easy return the old SplitjawsSPC2 entry.
        /// </summary>
        public static class Dwellings_Obj
        {
            public static DwellingType GigglersSPC1 { get { return GameData.Dwellings[0]; } set { GameData.Dwellings[0] = value; } }
            public static DwellingType ShadowsSPC1 { get { return GameData.Dwellings[1]; } set { GameData.Dwellings[1] = value; } }
            public static DwellingType SpittersSPC1 { get { return GameData.Dwellings[2]; } set { GameData.Dwellings[2] = value; } }
            public static DwellingType MixedSPC1 { get { return GameData.Dwellings[3]; } set { GameData.Dwellings[3] = value; } }
            public static DwellingType GigglersSPC2 { get { return GameData.Dwellings[4]; } set { GameData.Dwellings[4] = value; } }
            public static DwellingType SplitjawsSPC2 { get { return GameData.Dwellings[5]; } set { GameData.Dwellings[5] = value; } }
            /// <summary>
            /// WeaversSPC2Easy (6) and WeaversSPC2Normal (7) are distinct slots. Choosing between
            /// them is a choice of index, and writing one does not affect the other.
            /// </summary>
            public static DwellingType WeaversSPC2Easy { get { return GameData.Dwellings[6]; } set { GameData.Dwellings[6] = value; } }
            public static DwellingType WeaversSPC2Normal { get { return GameData.Dwellings[7]; } set { GameData.Dwellings[7] = value; } }
            public static DwellingType MixedSPC2Wildlands { get { return GameData.Dwellings[8]; } set { GameData.Dwellings[8] = value; } }
            public static DwellingType MixedSPC2Forest { get { return GameData.Dwellings[9]; } set { GameData.Dwellings[9] = value; } }
            public static DwellingType GigglersSPC3 { get { return GameData.Dwellings[10]; } set { GameData.Dwellings[10] = value; } }
            public static DwellingType ShadowsSPC3 { get { return GameData.Dwellings[11]; } set { GameData.Dwellings[11] = value; } }
            public static DwellingType BlackpawsSPC3 { get { return GameData.Dwellings[12]; } set { GameData.Dwellings[12] = value; } }
            public static DwellingType SpreadersSPC3 { get { return GameData.Dwellings[13]; } set { GameData.Dwellings[13] = value; } }
            public static DwellingType MixedForestSPC3 { get { return GameData.Dwellings[14]; } set { GameData.Dwellings[14] = value; } }
            public static DwellingType MixedElderwoodSPC3 { get { return GameData.Dwellings[15]; } set { GameData.Dwellings[15] = value; } }
            public static DwellingType LeafclawsSPC3 { get { return GameData.Dwellings[16]; } set { GameData.Dwellings[16] = value; } }
            /// <summary>
            /// GigglerHauntEasy (17) and GigglerHauntNormal (18) are adjacent slots with
            /// independent setters. Replacing the element of one leaves the other as it was.
            /// </summary>
            public static DwellingType GigglerHauntEasy { get { return GameData.Dwellings[17]; } set { GameData.Dwellings[17] = value; } }
            public static DwellingType GigglerHauntNormal { get { return GameData.Dwellings[18]; } set { GameData.Dwellings[18] = value; } }
            public static DwellingType WeaverColony { get { return GameData.Dwellings[19]; } set { GameData.Dwellings[19] = value; } }
            /// <summary>
            /// BarrowsEasy is index 20 here and also index 20 in LocationEntities_Obj.
            /// GigglerHauntEasy, by contrast, is 17 here and 19 there, so the agreement here is not
            /// a rule code can rely on.
            /// </summary>
            public static DwellingType BarrowsEasy { get { return GameData.Dwellings[20]; } set { GameData.Dwellings[20] = value; } }
        }
        public static partial class InterestPointTypes_Obj
        {
            /// <summary>
            /// Maps InterestPointTypes slots 0 through 106, 107 properties in one unbroken run.
            /// Names are grouped by prefix: C4 at 0–5, C3 at 6–32, C2 at 33–53, C1 at 54–82, then
            /// unprefixed entries from 83 to 106. Each prefix group is therefore a fixed index
            /// range, and the collection must hold at least 107 elements for every property to
            /// work.
            /// </summary>
            public static InterestPointType C4_Signpost_Swamp { get { return GameData.InterestPointTypes[0]; } set { GameData.InterestPointTypes[0] = value; } }
            public static InterestPointType C4_OorlCamp_Tree { get { return GameData.InterestPointTypes[1]; } set { GameData.InterestPointTypes[1] = value; } }
            public static InterestPointType C4_Signpost_OorlCamp { get { return GameData.InterestPointTypes[2]; } set { GameData.InterestPointTypes[2] = value; } }
            public static InterestPointType C4_SwampBeast_Skeletons { get { return GameData.InterestPointTypes[3]; } set { GameData.InterestPointTypes[3] = value; } }
            public static InterestPointType C4_Swamp_CaptiveMage { get { return GameData.InterestPointTypes[4]; } set { GameData.InterestPointTypes[4] = value; } }
            public static InterestPointType C4_Swamp_OorlPools { get { return GameData.InterestPointTypes[5]; } set { GameData.InterestPointTypes[5] = value; } }
            public static InterestPointType C3_AlchemistHut { get { return GameData.InterestPointTypes[6]; } set { GameData.InterestPointTypes[6] = value; } }
            public static InterestPointType C3_WildlingVillage_Leader { get { return GameData.InterestPointTypes[7]; } set { GameData.InterestPointTypes[7] = value; } }
            public static InterestPointType C3_ContestedArea_Wounded { get { return GameData.InterestPointTypes[8]; } set { GameData.InterestPointTypes[8] = value; } }
            /// <summary>
            /// C3_WildlingVillage_Leader (7) and its _NoInteraction variant (9) are two slots
            /// apart, while C3_Spreader_Hive (12) and its _NoInteraction variant (13) are adjacent.
            /// A variant's index cannot be computed from its base index by adding a fixed offset.
            /// </summary>
            public static InterestPointType C3_WildlingVillage_Leader_NoInteraction { get { return GameData.InterestPointTypes[9]; } set { GameData.InterestPointTypes[9] = value; } }
            public static InterestPointType C3_WildlingVillage_FamiliarFaces { get { return GameData.InterestPointTypes[10]; } set { GameData.InterestPointTypes[10] = value; } }
            public static InterestPointType C3_WildlingVillage_DistressedWildling { get { return GameData.InterestPointTypes[11]; } set { GameData.InterestPointTypes[11] = value; } }
            public static InterestPointType C3_Spreader_Hive { get { return GameData.InterestPointTypes[12]; } set { GameData.InterestPointTypes[12] = value; } }
            public static InterestPointType C3_Spreader_Hive_NoInteraction { get { return GameData.InterestPointTypes[13]; } set { GameData.InterestPointTypes[13] = value; } }
            public static InterestPointType C3_LeafclawDen_Child { get { return GameData.InterestPointTypes[14]; } set { GameData.InterestPointTypes[14] = value; } }
            public static InterestPointType C3_LeafclawDen_Cats { get { return GameData.InterestPointTypes[15]; } set { GameData.InterestPointTypes[15] = value; } }
            public static InterestPointType C3_SignpostWildlings { get { return GameData.InterestPointTypes[16]; } set { GameData.InterestPointTypes[16] = value; } }
            public static InterestPointType C3_SignpostInfection { get { return GameData.InterestPointTypes[17]; } set { GameData.InterestPointTypes[17] = value; } }
            public static InterestPointType C3_AlchemicSignpost { get { return GameData.InterestPointTypes[18]; } set { GameData.InterestPointTypes[18] = value; } }
            public static InterestPointType C3_BlackpawBurrows_SmallerBurrow { get { return GameData.InterestPointTypes[19]; } set { GameData.InterestPointTypes[19] = value; } }
            public static InterestPointType C3_BlackpawBurrows_Destroyed { get { return GameData.InterestPointTypes[20]; } set { GameData.InterestPointTypes[20] = value; } }
            public static InterestPointType C3_ContestedArea_BurningLogs { get { return GameData.InterestPointTypes[21]; } set { GameData.InterestPointTypes[21] = value; } }
            public static InterestPointType C3_ContestedArea_DeadWildlings { get { return GameData.InterestPointTypes[22]; } set { GameData.InterestPointTypes[22] = value; } }
            public static InterestPointType C3_ContestedArea_DeadSpreaders { get { return GameData.InterestPointTypes[23]; } set { GameData.InterestPointTypes[23] = value; } }
            public static InterestPointType C3_WildlingVillage_House { get { return GameData.InterestPointTypes[24]; } set { GameData.InterestPointTypes[24] = value; } }
            public static InterestPointType C3_WildlingVillage_Fence { get { return GameData.InterestPointTypes[25]; } set { GameData.InterestPointTypes[25] = value; } }
            public static InterestPointType C3_WildlingVillage_Tasljuk { get { return GameData.InterestPointTypes[26]; } set { GameData.InterestPointTypes[26] = value; } }
            public static InterestPointType C3_WildlingVillage_BlindBirds { get { return GameData.InterestPointTypes[27]; } set { GameData.InterestPointTypes[27] = value; } }
            public static InterestPointType C3_TasljukFarm_Hand { get { return GameData.InterestPointTypes[28]; } set { GameData.InterestPointTypes[28] = value; } }
            public static InterestPointType C3_LeafclawDen_Bones { get { return GameData.InterestPointTypes[29]; } set { GameData.InterestPointTypes[29] = value; } }
            public static InterestPointType C3_Signpost_DeadZone { get { return GameData.InterestPointTypes[30]; } set { GameData.InterestPointTypes[30] = value; } }
            public static InterestPointType C3_DeadZone_Fence { get { return GameData.InterestPointTypes[31]; } set { GameData.InterestPointTypes[31] = value; } }
            /// <summary>
            /// C3_DeadZone_DeadTrees at 32 ends the C3 group. Index 33 begins C2, so a new C3 entry
            /// inserted after it in the collection would displace every C2, C1 and unprefixed
            /// property by one.
            /// </summary>
            public static InterestPointType C3_DeadZone_DeadTrees { get { return GameData.InterestPointTypes[32]; } set { GameData.InterestPointTypes[32] = value; } }
            public static InterestPointType C2_ScavengerTrail_WoundedScavenger { get { return GameData.InterestPointTypes[33]; } set { GameData.InterestPointTypes[33] = value; } }
            public static InterestPointType C2_WeaverCamp_AgitatedWeaver { get { return GameData.InterestPointTypes[34]; } set { GameData.InterestPointTypes[34] = value; } }
            public static InterestPointType C2_Maze_Shrine { get { return GameData.InterestPointTypes[35]; } set { GameData.InterestPointTypes[35] = value; } }
            public static InterestPointType C2_AlchemistHut { get { return GameData.InterestPointTypes[36]; } set { GameData.InterestPointTypes[36] = value; } }
            public static InterestPointType C2_ScavengerCamp_Scavenger { get { return GameData.InterestPointTypes[37]; } set { GameData.InterestPointTypes[37] = value; } }
            /// <summary>
            /// C2_WeaverCamp_AgitatedWeaver_NoInteraction is index 38 while
            /// C2_WeaverCamp_AgitatedWeaver is 34, and C2_ScavengerCamp_Scavenger_NoInteraction
            /// (39) is two slots after C2_ScavengerCamp_Scavenger (37). Each variant has to be
            /// reached through its own property.
            /// </summary>
            public static InterestPointType C2_WeaverCamp_AgitatedWeaver_NoInteraction { get { return GameData.InterestPointTypes[38]; } set { GameData.InterestPointTypes[38] = value; } }
            public static InterestPointType C2_ScavengerCamp_Scavenger_NoInteraction { get { return GameData.InterestPointTypes[39]; } set { GameData.InterestPointTypes[39] = value; } }
            public static InterestPointType C2_AlchemicSignpost { get { return GameData.InterestPointTypes[40]; } set { GameData.InterestPointTypes[40] = value; } }
            public static InterestPointType C2_WeaverSignpost { get { return GameData.InterestPointTypes[41]; } set { GameData.InterestPointTypes[41] = value; } }
            public static InterestPointType C2_Maze_BroodmotherEntrance { get { return GameData.InterestPointTypes[42]; } set { GameData.InterestPointTypes[42] = value; } }
            /// <summary>
            /// C2_Maze_EmptyCocoon1 (43) is followed directly by C2_Maze_EmptyCocoon3 (44). The
            /// digit in a name is not an index offset, so code must not build an index from it.
            /// </summary>
            public static InterestPointType C2_Maze_EmptyCocoon1 { get { return GameData.InterestPointTypes[43]; } set { GameData.InterestPointTypes[43] = value; } }
            public static InterestPointType C2_Maze_EmptyCocoon3 { get { return GameData.InterestPointTypes[44]; } set { GameData.InterestPointTypes[44] = value; } }
            public static InterestPointType C2_WeaverCamp_DeadWeaver1 { get { return GameData.InterestPointTypes[45]; } set { GameData.InterestPointTypes[45] = value; } }
            public static InterestPointType C2_WeaverCamp_DeadWeaver2 { get { return GameData.InterestPointTypes[46]; } set { GameData.InterestPointTypes[46] = value; } }
            public static InterestPointType C2_WeaverCamp_WebNet { get { return GameData.InterestPointTypes[47]; } set { GameData.InterestPointTypes[47] = value; } }
            public static InterestPointType C2_WeaverCamp_Structure { get { return GameData.InterestPointTypes[48]; } set { GameData.InterestPointTypes[48] = value; } }
            public static InterestPointType C2_ScavengerTrail_Torso { get { return GameData.InterestPointTypes[49]; } set { GameData.InterestPointTypes[49] = value; } }
            public static InterestPointType C2_ScavengerTrail_Limbs { get { return GameData.InterestPointTypes[50]; } set { GameData.InterestPointTypes[50] = value; } }
            public static InterestPointType C2_ScavengerTrail_Heads { get { return GameData.InterestPointTypes[51]; } set { GameData.InterestPointTypes[51] = value; } }
            public static InterestPointType C2_ScavengerCamp_Cages { get { return GameData.InterestPointTypes[52]; } set { GameData.InterestPointTypes[52] = value; } }
            public static InterestPointType C2_ScavengerCamp_Camp { get { return GameData.InterestPointTypes[53]; } set { GameData.InterestPointTypes[53] = value; } }
            public static InterestPointType C1_Demon_Scavenger { get { return GameData.InterestPointTypes[54]; } set { GameData.InterestPointTypes[54] = value; } }
            /// <summary>
            /// C1_Demon_Scavenger (54), C1_Demon_Scavenger_Off (55) and C1_Demon_ScavengerBack (59)
            /// are three independent slots. Writing one through its setter changes neither of the
            /// others.
            /// </summary>
            public static InterestPointType C1_Demon_Scavenger_Off { get { return GameData.InterestPointTypes[55]; } set { GameData.InterestPointTypes[55] = value; } }
            public static InterestPointType C1_Prison_Inquisitor { get { return GameData.InterestPointTypes[56]; } set { GameData.InterestPointTypes[56] = value; } }
            public static InterestPointType C1_BurnedVillage_Villager { get { return GameData.InterestPointTypes[57]; } set { GameData.InterestPointTypes[57] = value; } }
            public static InterestPointType C1_BurnedVillage_FeralMage { get { return GameData.InterestPointTypes[58]; } set { GameData.InterestPointTypes[58] = value; } }
            public static InterestPointType C1_Demon_ScavengerBack { get { return GameData.InterestPointTypes[59]; } set { GameData.InterestPointTypes[59] = value; } }
            public static InterestPointType C1_WildlandsSignpost { get { return GameData.InterestPointTypes[60]; } set { GameData.InterestPointTypes[60] = value; } }
            public static InterestPointType C1_Prison_Carriages2 { get { return GameData.InterestPointTypes[61]; } set { GameData.InterestPointTypes[61] = value; } }
            public static InterestPointType C1_Prison_ChainedPrisoners2 { get { return GameData.InterestPointTypes[62]; } set { GameData.InterestPointTypes[62] = value; } }
            /// <summary>
            /// In the C1 group every _Disabled slot sits exactly one above its base: Pillar 63/64,
            /// PrisonFence_Straight 69/70, Tower2 66/67 and ExploitedBarrows2 71/72. That
            /// regularity comes only from the order the elements are stored in, and a reorder of
            /// the collection would break it silently.
            /// </summary>
            public static InterestPointType C1_Prison_Pillar { get { return GameData.InterestPointTypes[63]; } set { GameData.InterestPointTypes[63] = value; } }
            public static InterestPointType C1_Prison_Pillar_Disabled { get { return GameData.InterestPointTypes[64]; } set { GameData.InterestPointTypes[64] = value; } }
            public static InterestPointType C1_Prison_Prisoners5 { get { return GameData.InterestPointTypes[65]; } set { GameData.InterestPointTypes[65] = value; } }
            public static InterestPointType C1_Prison_Tower2 { get { return GameData.InterestPointTypes[66]; } set { GameData.InterestPointTypes[66] = value; } }
            public static InterestPointType C1_Prison_Tower2_Disabled { get { return GameData.InterestPointTypes[67]; } set { GameData.InterestPointTypes[67] = value; } }
            public static InterestPointType C1_Prison_Remains4 { get { return GameData.InterestPointTypes[68]; } set { GameData.InterestPointTypes[68] = value; } }
            public static InterestPointType C1_PrisonFence_Straight_Interactive { get { return GameData.InterestPointTypes[69]; } set { GameData.InterestPointTypes[69] = value; } }
            public static InterestPointType C1_PrisonFence_Straight_Disabled_Interactive { get { return GameData.InterestPointTypes[70]; } set { GameData.InterestPointTypes[70] = value; } }
            public static InterestPointType C1_Prison_ExploitedBarrows2 { get { return GameData.InterestPointTypes[71]; } set { GameData.InterestPointTypes[71] = value; } }
            public static InterestPointType C1_Prison_ExploitedBarrows2_Disabled { get { return GameData.InterestPointTypes[72]; } set { GameData.InterestPointTypes[72] = value; } }
            public static InterestPointType C1_BurnedVillage_Object1_Interactive { get { return GameData.InterestPointTypes[73]; } set { GameData.InterestPointTypes[73] = value; } }
            public static InterestPointType C1_BurnedVillage_Object2_Interactive { get { return GameData.InterestPointTypes[74]; } set { GameData.InterestPointTypes[74] = value; } }
            public static InterestPointType C1_Demon_Camp2 { get { return GameData.InterestPointTypes[75]; } set { GameData.InterestPointTypes[75] = value; } }
            /// <summary>
            /// C1_Demon_Camp2_Destroyed (76) directly follows C1_Demon_Camp2 (75). It is still a
            /// separate element, and replacing one leaves the other unchanged.
            /// </summary>
            public static InterestPointType C1_Demon_Camp2_Destroyed { get { return GameData.InterestPointTypes[76]; } set { GameData.InterestPointTypes[76] = value; } }
            public static InterestPointType C1_Demon_DeadScavenger { get { return GameData.InterestPointTypes[77]; } set { GameData.InterestPointTypes[77] = value; } }
            public static InterestPointType C1_Demon_MagicTrap1 { get { return GameData.InterestPointTypes[78]; } set { GameData.InterestPointTypes[78] = value; } }
            public static InterestPointType C1_Chase_BrokenCage { get { return GameData.InterestPointTypes[79]; } set { GameData.InterestPointTypes[79] = value; } }
            public static InterestPointType C1_Bridge_Start_Interactive { get { return GameData.InterestPointTypes[80]; } set { GameData.InterestPointTypes[80] = value; } }
            public static InterestPointType C1_Bridge_Debris_Interactive { get { return GameData.InterestPointTypes[81]; } set { GameData.InterestPointTypes[81] = value; } }
            public static InterestPointType C1_CrucifiedLegioner { get { return GameData.InterestPointTypes[82]; } set { GameData.InterestPointTypes[82] = value; } }
            /// <summary>
            /// AlchemistHut_Completed (83) is a separate slot from C3_AlchemistHut (6) and
            /// C2_AlchemistHut (36). Nothing here ties the three together, and each must be
            /// assigned on its own.
            /// </summary>
            public static InterestPointType AlchemistHut_Completed { get { return GameData.InterestPointTypes[83]; } set { GameData.InterestPointTypes[83] = value; } }
            public static InterestPointType InterractiveCarriage { get { return GameData.InterestPointTypes[84]; } set { GameData.InterestPointTypes[84] = value; } }
            public static InterestPointType InteractiveTent { get { return GameData.InterestPointTypes[85]; } set { GameData.InterestPointTypes[85] = value; } }
            public static InterestPointType InteractiveTower1 { get { return GameData.InterestPointTypes[86]; } set { GameData.InterestPointTypes[86] = value; } }
            public static InterestPointType InteractiveTower2 { get { return GameData.InterestPointTypes[87]; } set { GameData.InterestPointTypes[87] = value; } }
            public static InterestPointType InteractiveCampItem2 { get { return GameData.InterestPointTypes[88]; } set { GameData.InterestPointTypes[88] = value; } }
            public static InterestPointType InteractiveCampItem3 { get { return GameData.InterestPointTypes[89]; } set { GameData.InterestPointTypes[89] = value; } }
            public static InterestPointType InteractiveHouse1 { get { return GameData.InterestPointTypes[90]; } set { GameData.InterestPointTypes[90] = value; } }
            public static InterestPointType InteractiveCage { get { return GameData.InterestPointTypes[91]; } set { GameData.InterestPointTypes[91] = value; } }
            /// <summary>
            /// Monolith (92) with Monolith_Deactivated (93), and HotSpring (94) with HotSpring_Used
            /// (95), are pairs of adjacent slots. Setting one member of a pair does not change the
            /// other.
            /// </summary>
            public static InterestPointType Monolith { get { return GameData.InterestPointTypes[92]; } set { GameData.InterestPointTypes[92] = value; } }
            public static InterestPointType Monolith_Deactivated { get { return GameData.InterestPointTypes[93]; } set { GameData.InterestPointTypes[93] = value; } }
            public static InterestPointType HotSpring { get { return GameData.InterestPointTypes[94]; } set { GameData.InterestPointTypes[94] = value; } }
            public static InterestPointType HotSpring_Used { get { return GameData.InterestPointTypes[95]; } set { GameData.InterestPointTypes[95] = value; } }
            public static InterestPointType ExitCairn { get { return GameData.InterestPointTypes[96]; } set { GameData.InterestPointTypes[96] = value; } }
            /// <summary>
            /// The Destroyed entries occupy 97 through 106 contiguously, ten properties, and close
            /// the collection as mapped here. DestroyedSwampBeast at 106 is the highest index any
            /// property in this document uses.
            /// </summary>
            public static InterestPointType DestroyedAnomaly { get { return GameData.InterestPointTypes[97]; } set { GameData.InterestPointTypes[97] = value; } }
            public static InterestPointType DestroyedMagicSource { get { return GameData.InterestPointTypes[98]; } set { GameData.InterestPointTypes[98] = value; } }
            public static InterestPointType DestroyedBarrows { get { return GameData.InterestPointTypes[99]; } set { GameData.InterestPointTypes[99] = value; } }
            public static InterestPointType DestroyedHaunt { get { return GameData.InterestPointTypes[100]; } set { GameData.InterestPointTypes[100] = value; } }
            public static InterestPointType DestroyedPalace { get { return GameData.InterestPointTypes[101]; } set { GameData.InterestPointTypes[101] = value; } }
            public static InterestPointType DestroyedWeaverColony { get { return GameData.InterestPointTypes[102]; } set { GameData.InterestPointTypes[102] = value; } }
            public static InterestPointType DestroyedLeafclawDen { get { return GameData.InterestPointTypes[103]; } set { GameData.InterestPointTypes[103] = value; } }
            public static InterestPointType DestroyedMonolithRoot { get { return GameData.InterestPointTypes[104]; } set { GameData.InterestPointTypes[104] = value; } }
            public static InterestPointType DestroyedOorlBog { get { return GameData.InterestPointTypes[105]; } set { GameData.InterestPointTypes[105] = value; } }
            /// <summary>
            /// If InterestPointTypes held only 100 elements, properties up to DestroyedBarrows (99)
            /// would work, but DestroyedHaunt through DestroyedSwampBeast (100 to 106) would be out
            /// of range on both read and write. The setters index an existing slot rather than
            /// append.
            /// </summary>
            public static InterestPointType DestroyedSwampBeast { get { return GameData.InterestPointTypes[106]; } set { GameData.InterestPointTypes[106] = value; } }
        }
    }
}
