/*
 * Gives fixed names to slots of several static GameData collections. Each property here is a
 * static get/set pair that reads or replaces one element at a literal index, so callers can write
 * DecorationLocations_Obj.Tent1 instead of DecorationLocations[130]. The named property and the
 * raw index share one storage slot, so a value assigned through either is what the other returns
 * afterward. No accessor checks the value it is given or the collection's size, so each collection
 * must already be filled far enough before any of these members is used. Every class here numbers
 * its slots from zero upward in declaration order, except the single interest-point entry at slot
 * 107.
 */
namespace LogicEngine
{
    public static partial class GameData
    {
        public static partial class InterestPointTypes_Obj
        {
            /// <summary>
            /// Names slot 107 of InterestPointTypes. The index is a literal, so InterestPointTypes
            /// must hold at least 108 entries before this property is read or assigned. The indexer
            /// at that position rejects any access to a shorter collection.
            /// </summary>
            public static InterestPointType SpireChest
            {
                // Returns the element currently stored at 107 with no copy or check of its own, so
                // whatever was last assigned there, through this property or by direct indexing,
                // is what comes back.
                get { return InterestPointTypes[107]; }
                // Replaces the stored element at 107 for every later reader in the process,
                // because both the class and the property are static. Nothing here validates the
                // incoming value.
                set { InterestPointTypes[107] = value; }
            }
        }

        /// <summary>
        /// Maps readable names to fixed positions 0 through 130 of DecorationLocations, one
        /// property per position with no gaps or repeats. Since Tent1 reads position 130, the
        /// collection needs at least 131 entries before any of the higher names can be used.
        /// Reordering or inserting entries in DecorationLocations silently shifts what every name
        /// below returns, so the literals here and the collection's fill order must change
        /// together.
        /// </summary>
        public static class DecorationLocations_Obj
        {
            /// <summary>
            /// First of the C4 names, which take positions 0 through 15. The six OorlCamp names run
            /// 0 to 5 in suffix order.
            /// </summary>
            public static clLocationType C4_OorlCamp_Decoration1
            {
                // Reads position 0 directly. The suffix 1 in the name and the index 0 differ by
                // one throughout this first block, so Decoration6 maps to 5.
                get { return DecorationLocations[0]; }
                // Writes go to the same position the getter reads, so a swap through this setter
                // is seen by every caller that goes through either this name or
                // DecorationLocations[0].
                set { DecorationLocations[0] = value; }
            }
            public static clLocationType C4_OorlCamp_Decoration2
            {
                get { return DecorationLocations[1]; }
                set { DecorationLocations[1] = value; }
            }
            public static clLocationType C4_OorlCamp_Decoration3
            {
                get { return DecorationLocations[2]; }
                set { DecorationLocations[2] = value; }
            }
            public static clLocationType C4_OorlCamp_Decoration4
            {
                get { return DecorationLocations[3]; }
                set { DecorationLocations[3] = value; }
            }
            public static clLocationType C4_OorlCamp_Decoration5
            {
                get { return DecorationLocations[4]; }
                set { DecorationLocations[4] = value; }
            }
            public static clLocationType C4_OorlCamp_Decoration6
            {
                get { return DecorationLocations[5]; }
                set { DecorationLocations[5] = value; }
            }
            /// <summary>
            /// SwampBeast names continue the run at 6 through 11. The slot equals the suffix plus 5
            /// here, for example Decoration4 maps to 9.
            /// </summary>
            public static clLocationType C4_SwampBeast_Decoration1
            {
                get { return DecorationLocations[6]; }
                set { DecorationLocations[6] = value; }
            }
            public static clLocationType C4_SwampBeast_Decoration2
            {
                get { return DecorationLocations[7]; }
                set { DecorationLocations[7] = value; }
            }
            public static clLocationType C4_SwampBeast_Decoration3
            {
                get { return DecorationLocations[8]; }
                set { DecorationLocations[8] = value; }
            }
            public static clLocationType C4_SwampBeast_Decoration4
            {
                get { return DecorationLocations[9]; }
                set { DecorationLocations[9] = value; }
            }
            public static clLocationType C4_SwampBeast_Decoration5
            {
                get { return DecorationLocations[10]; }
                set { DecorationLocations[10] = value; }
            }
            public static clLocationType C4_SwampBeast_Decoration6
            {
                get { return DecorationLocations[11]; }
                set { DecorationLocations[11] = value; }
            }
            /// <summary>
            /// The four MagicBarrier names take 12 through 15, closing the C4 range. The next
            /// position, 16, starts the C3 names.
            /// </summary>
            public static clLocationType C4_MagicBarrier_Decoration1
            {
                get { return DecorationLocations[12]; }
                set { DecorationLocations[12] = value; }
            }
            public static clLocationType C4_MagicBarrier_Decoration2
            {
                get { return DecorationLocations[13]; }
                set { DecorationLocations[13] = value; }
            }
            public static clLocationType C4_MagicBarrier_Decoration3
            {
                get { return DecorationLocations[14]; }
                set { DecorationLocations[14] = value; }
            }
            public static clLocationType C4_MagicBarrier_Decoration4
            {
                get { return DecorationLocations[15]; }
                set { DecorationLocations[15] = value; }
            }
            /// <summary>
            /// C3 names occupy 16 through 56. BlackpawBurrows has no Decoration2 here, so its four
            /// names use the consecutive positions 16, 17, 18 and 19.
            /// </summary>
            public static clLocationType C3_BlackpawBurrows_Decoration1
            {
                get { return DecorationLocations[16]; }
                set { DecorationLocations[16] = value; }
            }
            /// <summary>
            /// The name says 3 but the slot is 17, directly after Decoration1 at 16, because the
            /// skipped suffix leaves no gap in the numbering. Do not derive a slot from the suffix.
            /// </summary>
            public static clLocationType C3_BlackpawBurrows_Decoration3
            {
                get { return DecorationLocations[17]; }
                set { DecorationLocations[17] = value; }
            }
            public static clLocationType C3_BlackpawBurrows_Decoration4
            {
                get { return DecorationLocations[18]; }
                set { DecorationLocations[18] = value; }
            }
            public static clLocationType C3_BlackpawBurrows_Decoration5
            {
                get { return DecorationLocations[19]; }
                set { DecorationLocations[19] = value; }
            }
            /// <summary>
            /// ContestedArea takes six consecutive positions, 20 through 25, in suffix order.
            /// </summary>
            public static clLocationType C3_ContestedArea_Decoration1
            {
                get { return DecorationLocations[20]; }
                set { DecorationLocations[20] = value; }
            }
            public static clLocationType C3_ContestedArea_Decoration2
            {
                get { return DecorationLocations[21]; }
                set { DecorationLocations[21] = value; }
            }
            public static clLocationType C3_ContestedArea_Decoration3
            {
                get { return DecorationLocations[22]; }
                set { DecorationLocations[22] = value; }
            }
            public static clLocationType C3_ContestedArea_Decoration4
            {
                get { return DecorationLocations[23]; }
                set { DecorationLocations[23] = value; }
            }
            public static clLocationType C3_ContestedArea_Decoration5
            {
                get { return DecorationLocations[24]; }
                set { DecorationLocations[24] = value; }
            }
            public static clLocationType C3_ContestedArea_Decoration6
            {
                get { return DecorationLocations[25]; }
                set { DecorationLocations[25] = value; }
            }
            /// <summary>
            /// SpreaderOutpost uses 26 through 29. Its suffix plus 25 gives the slot, for example
            /// Decoration3 maps to 28.
            /// </summary>
            public static clLocationType C3_SpreaderOutpost_Decoration1
            {
                get { return DecorationLocations[26]; }
                set { DecorationLocations[26] = value; }
            }
            public static clLocationType C3_SpreaderOutpost_Decoration2
            {
                get { return DecorationLocations[27]; }
                set { DecorationLocations[27] = value; }
            }
            public static clLocationType C3_SpreaderOutpost_Decoration3
            {
                get { return DecorationLocations[28]; }
                set { DecorationLocations[28] = value; }
            }
            public static clLocationType C3_SpreaderOutpost_Decoration4
            {
                get { return DecorationLocations[29]; }
                set { DecorationLocations[29] = value; }
            }
            /// <summary>
            /// The five Hive names fill 30 through 34 in suffix order.
            /// </summary>
            public static clLocationType C3_Hive_Decoration1
            {
                get { return DecorationLocations[30]; }
                set { DecorationLocations[30] = value; }
            }
            public static clLocationType C3_Hive_Decoration2
            {
                get { return DecorationLocations[31]; }
                set { DecorationLocations[31] = value; }
            }
            public static clLocationType C3_Hive_Decoration3
            {
                get { return DecorationLocations[32]; }
                set { DecorationLocations[32] = value; }
            }
            public static clLocationType C3_Hive_Decoration4
            {
                get { return DecorationLocations[33]; }
                set { DecorationLocations[33] = value; }
            }
            public static clLocationType C3_Hive_Decoration5
            {
                get { return DecorationLocations[34]; }
                set { DecorationLocations[34] = value; }
            }
            /// <summary>
            /// WildlingVillage starts at Decoration2 in position 35. Suffixes 2, 3, 4, 5, 7 and 8
            /// map to 35 through 40 with no gaps, so Decoration7 is at 39, not 40.
            /// </summary>
            public static clLocationType C3_WildlingVillage_Decoration2
            {
                get { return DecorationLocations[35]; }
                set { DecorationLocations[35] = value; }
            }
            public static clLocationType C3_WildlingVillage_Decoration3
            {
                get { return DecorationLocations[36]; }
                set { DecorationLocations[36] = value; }
            }
            public static clLocationType C3_WildlingVillage_Decoration4
            {
                get { return DecorationLocations[37]; }
                set { DecorationLocations[37] = value; }
            }
            public static clLocationType C3_WildlingVillage_Decoration5
            {
                get { return DecorationLocations[38]; }
                set { DecorationLocations[38] = value; }
            }
            /// <summary>
            /// Suffix 7 follows 5 in the names, but the position is 39, exactly one past
            /// Decoration5 at 38.
            /// </summary>
            public static clLocationType C3_WildlingVillage_Decoration7
            {
                get { return DecorationLocations[39]; }
                set { DecorationLocations[39] = value; }
            }
            public static clLocationType C3_WildlingVillage_Decoration8
            {
                get { return DecorationLocations[40]; }
                set { DecorationLocations[40] = value; }
            }
            /// <summary>
            /// TasljukFarm starts at Decoration2 and runs 41 through 46, so its slot equals the
            /// suffix plus 39. For example, Decoration7 gives 46.
            /// </summary>
            public static clLocationType C3_TasljukFarm_Decoration2
            {
                get { return DecorationLocations[41]; }
                set { DecorationLocations[41] = value; }
            }
            public static clLocationType C3_TasljukFarm_Decoration3
            {
                get { return DecorationLocations[42]; }
                set { DecorationLocations[42] = value; }
            }
            public static clLocationType C3_TasljukFarm_Decoration4
            {
                get { return DecorationLocations[43]; }
                set { DecorationLocations[43] = value; }
            }
            public static clLocationType C3_TasljukFarm_Decoration5
            {
                get { return DecorationLocations[44]; }
                set { DecorationLocations[44] = value; }
            }
            public static clLocationType C3_TasljukFarm_Decoration6
            {
                get { return DecorationLocations[45]; }
                set { DecorationLocations[45] = value; }
            }
            public static clLocationType C3_TasljukFarm_Decoration7
            {
                get { return DecorationLocations[46]; }
                set { DecorationLocations[46] = value; }
            }
            /// <summary>
            /// LeafclawDen has two names at 47 and 48, the last ordinary C3 decorations before the
            /// fence entries.
            /// </summary>
            public static clLocationType C3_LeafclawDen_Decoration1
            {
                get { return DecorationLocations[47]; }
                set { DecorationLocations[47] = value; }
            }
            public static clLocationType C3_LeafclawDen_Decoration2
            {
                get { return DecorationLocations[48]; }
                set { DecorationLocations[48] = value; }
            }
            /// <summary>
            /// The WildlingVillage fence names sit at 49 through 52, separated from the other
            /// WildlingVillage names at 35 through 40. Names sharing a prefix are not always in one
            /// contiguous run.
            /// </summary>
            public static clLocationType C3_WildlingVillage_Fence_Decoration1
            {
                get { return DecorationLocations[49]; }
                set { DecorationLocations[49] = value; }
            }
            public static clLocationType C3_WildlingVillage_Fence_Decoration2
            {
                get { return DecorationLocations[50]; }
                set { DecorationLocations[50] = value; }
            }
            public static clLocationType C3_WildlingVillage_Fence_Decoration3
            {
                get { return DecorationLocations[51]; }
                set { DecorationLocations[51] = value; }
            }
            public static clLocationType C3_WildlingVillage_Fence_Decoration4
            {
                get { return DecorationLocations[52]; }
                set { DecorationLocations[52] = value; }
            }
            /// <summary>
            /// DeadZone fence names take 53 through 56, the last C3 positions. C2 begins at 57.
            /// </summary>
            public static clLocationType C3_DeadZone_Fence_Decoration1
            {
                get { return DecorationLocations[53]; }
                set { DecorationLocations[53] = value; }
            }
            public static clLocationType C3_DeadZone_Fence_Decoration2
            {
                get { return DecorationLocations[54]; }
                set { DecorationLocations[54] = value; }
            }
            public static clLocationType C3_DeadZone_Fence_Decoration3
            {
                get { return DecorationLocations[55]; }
                set { DecorationLocations[55] = value; }
            }
            public static clLocationType C3_DeadZone_Fence_Decoration4
            {
                get { return DecorationLocations[56]; }
                set { DecorationLocations[56] = value; }
            }
            /// <summary>
            /// C2 names span 57 through 73. This first one is EmptyCocoon2 with no matching
            /// EmptyCocoon1 in the class, so its slot cannot be found by counting from a first
            /// item.
            /// </summary>
            public static clLocationType C2_Maze_EmptyCocoon2
            {
                get { return DecorationLocations[57]; }
                set { DecorationLocations[57] = value; }
            }
            /// <summary>
            /// The five WeaverCamp decorations run 58 through 62. Their slot equals the suffix plus
            /// 57, for example Decoration5 gives 62.
            /// </summary>
            public static clLocationType C2_WeaverCamp_Decoration1
            {
                get { return DecorationLocations[58]; }
                set { DecorationLocations[58] = value; }
            }
            public static clLocationType C2_WeaverCamp_Decoration2
            {
                get { return DecorationLocations[59]; }
                set { DecorationLocations[59] = value; }
            }
            public static clLocationType C2_WeaverCamp_Decoration3
            {
                get { return DecorationLocations[60]; }
                set { DecorationLocations[60] = value; }
            }
            public static clLocationType C2_WeaverCamp_Decoration4
            {
                get { return DecorationLocations[61]; }
                set { DecorationLocations[61] = value; }
            }
            public static clLocationType C2_WeaverCamp_Decoration5
            {
                get { return DecorationLocations[62]; }
                set { DecorationLocations[62] = value; }
            }
            /// <summary>
            /// ScavengerTrail holds 63 and 64. The separate ScavengerCamp names come later, at 70
            /// and 71.
            /// </summary>
            public static clLocationType C2_ScavengerTrail_Decoration1
            {
                get { return DecorationLocations[63]; }
                set { DecorationLocations[63] = value; }
            }
            public static clLocationType C2_ScavengerTrail_Decoration2
            {
                get { return DecorationLocations[64]; }
                set { DecorationLocations[64] = value; }
            }
            /// <summary>
            /// The five AlchemistHut names take 65 through 69 and carry descriptive suffixes
            /// instead of numbers, so the order here is the only record of which slot each one
            /// uses.
            /// </summary>
            public static clLocationType C2_AlchemistHut_Garden1
            {
                get { return DecorationLocations[65]; }
                set { DecorationLocations[65] = value; }
            }
            public static clLocationType C2_AlchemistHut_Garden2
            {
                get { return DecorationLocations[66]; }
                set { DecorationLocations[66] = value; }
            }
            public static clLocationType C2_AlchemistHut_WC
            {
                get { return DecorationLocations[67]; }
                set { DecorationLocations[67] = value; }
            }
            public static clLocationType C2_AlchemistHut_Well
            {
                get { return DecorationLocations[68]; }
                set { DecorationLocations[68] = value; }
            }
            public static clLocationType C2_AlchemistHut_Barn
            {
                get { return DecorationLocations[69]; }
                set { DecorationLocations[69] = value; }
            }
            public static clLocationType C2_ScavengerCamp_Decoration1
            {
                get { return DecorationLocations[70]; }
                set { DecorationLocations[70] = value; }
            }
            public static clLocationType C2_ScavengerCamp_Decoration2
            {
                get { return DecorationLocations[71]; }
                set { DecorationLocations[71] = value; }
            }
            /// <summary>
            /// Position 72 is a second C2_Maze name, far from EmptyCocoon2 at 57. Code that treats
            /// C2_Maze entries as a contiguous range would miss one of them.
            /// </summary>
            public static clLocationType C2_Maze_WeaverQueenDen
            {
                get { return DecorationLocations[72]; }
                set { DecorationLocations[72] = value; }
            }
            /// <summary>
            /// DeadWeaver3 is a WeaverCamp name placed at 73, after the Maze name rather than
            /// beside the WeaverCamp run at 58 through 62. It is the last C2 slot.
            /// </summary>
            public static clLocationType C2_WeaverCamp_DeadWeaver3
            {
                get { return DecorationLocations[73]; }
                set { DecorationLocations[73] = value; }
            }
            /// <summary>
            /// C1 names span 74 through 118. The three bridge positions come first in start,
            /// middle, end order at 74, 75 and 76, followed by three debris names at 77 through 79.
            /// </summary>
            public static clLocationType C1_Bridge_Start
            {
                get { return DecorationLocations[74]; }
                set { DecorationLocations[74] = value; }
            }
            public static clLocationType C1_Bridge_Middle
            {
                get { return DecorationLocations[75]; }
                set { DecorationLocations[75] = value; }
            }
            public static clLocationType C1_Bridge_End
            {
                get { return DecorationLocations[76]; }
                set { DecorationLocations[76] = value; }
            }
            public static clLocationType C1_Bridge_Debris1
            {
                get { return DecorationLocations[77]; }
                set { DecorationLocations[77] = value; }
            }
            public static clLocationType C1_Bridge_Debris2
            {
                get { return DecorationLocations[78]; }
                set { DecorationLocations[78] = value; }
            }
            public static clLocationType C1_Bridge_Debris3
            {
                get { return DecorationLocations[79]; }
                set { DecorationLocations[79] = value; }
            }
            /// <summary>
            /// PrisonFence names fill 80 through 89. Left and LeftTower sit before Right and
            /// RightTower, so sides alternate by tower rather than grouping all left variants
            /// first.
            /// </summary>
            public static clLocationType C1_PrisonFence_Left
            {
                get { return DecorationLocations[80]; }
                set { DecorationLocations[80] = value; }
            }
            public static clLocationType C1_PrisonFence_LeftTower
            {
                get { return DecorationLocations[81]; }
                set { DecorationLocations[81] = value; }
            }
            public static clLocationType C1_PrisonFence_Right
            {
                get { return DecorationLocations[82]; }
                set { DecorationLocations[82] = value; }
            }
            public static clLocationType C1_PrisonFence_RightTower
            {
                get { return DecorationLocations[83]; }
                set { DecorationLocations[83] = value; }
            }
            public static clLocationType C1_PrisonFence_Straight
            {
                get { return DecorationLocations[84]; }
                set { DecorationLocations[84] = value; }
            }
            /// <summary>
            /// Straight_Disabled sits directly after Straight, at 85 beside 84. The two tower
            /// variants below do not keep that adjacency.
            /// </summary>
            public static clLocationType C1_PrisonFence_Straight_Disabled
            {
                get { return DecorationLocations[85]; }
                set { DecorationLocations[85] = value; }
            }
            public static clLocationType C1_PrisonFence_StraightTowerLeft
            {
                get { return DecorationLocations[86]; }
                set { DecorationLocations[86] = value; }
            }
            public static clLocationType C1_PrisonFence_StraightTowerRight
            {
                get { return DecorationLocations[87]; }
                set { DecorationLocations[87] = value; }
            }
            /// <summary>
            /// The disabled tower variants are at 88 and 89, after both enabled towers at 86 and
            /// 87. A disabled slot is therefore not always base plus one. For StraightTowerLeft it
            /// is 86 plus 2.
            /// </summary>
            public static clLocationType C1_PrisonFence_StraightTowerLeft_Disabled
            {
                get { return DecorationLocations[88]; }
                set { DecorationLocations[88] = value; }
            }
            public static clLocationType C1_PrisonFence_StraightTowerRight_Disabled
            {
                get { return DecorationLocations[89]; }
                set { DecorationLocations[89] = value; }
            }
            public static clLocationType C1_BurnedVillage_Object1
            {
                get { return DecorationLocations[90]; }
                set { DecorationLocations[90] = value; }
            }
            /// <summary>
            /// BurnedVillage has no Object2 here, so Object1, 3, 4 and 5 use consecutive positions
            /// 90 through 93. Object3 maps to 91.
            /// </summary>
            public static clLocationType C1_BurnedVillage_Object3
            {
                get { return DecorationLocations[91]; }
                set { DecorationLocations[91] = value; }
            }
            public static clLocationType C1_BurnedVillage_Object4
            {
                get { return DecorationLocations[92]; }
                set { DecorationLocations[92] = value; }
            }
            public static clLocationType C1_BurnedVillage_Object5
            {
                get { return DecorationLocations[93]; }
                set { DecorationLocations[93] = value; }
            }
            public static clLocationType C1_Prison_Carriages1
            {
                get { return DecorationLocations[94]; }
                set { DecorationLocations[94] = value; }
            }
            /// <summary>
            /// Carriages3 follows Carriages1 at 95, with no Carriages2 name between them.
            /// </summary>
            public static clLocationType C1_Prison_Carriages3
            {
                get { return DecorationLocations[95]; }
                set { DecorationLocations[95] = value; }
            }
            public static clLocationType C1_Prison_ChainedPrisoners1
            {
                get { return DecorationLocations[96]; }
                set { DecorationLocations[96] = value; }
            }
            public static clLocationType C1_Prison_ExploitedBarrows1
            {
                get { return DecorationLocations[97]; }
                set { DecorationLocations[97] = value; }
            }
            /// <summary>
            /// ExploitedBarrows1_Disabled is at 98, immediately after its base name at 97.
            /// </summary>
            public static clLocationType C1_Prison_ExploitedBarrows1_Disabled
            {
                get { return DecorationLocations[98]; }
                set { DecorationLocations[98] = value; }
            }
            /// <summary>
            /// The four Prisoners names run 99 through 102 in suffix order, with slot equal to the
            /// suffix plus 98.
            /// </summary>
            public static clLocationType C1_Prison_Prisoners1
            {
                get { return DecorationLocations[99]; }
                set { DecorationLocations[99] = value; }
            }
            public static clLocationType C1_Prison_Prisoners2
            {
                get { return DecorationLocations[100]; }
                set { DecorationLocations[100] = value; }
            }
            public static clLocationType C1_Prison_Prisoners3
            {
                get { return DecorationLocations[101]; }
                set { DecorationLocations[101] = value; }
            }
            public static clLocationType C1_Prison_Prisoners4
            {
                get { return DecorationLocations[102]; }
                set { DecorationLocations[102] = value; }
            }
            public static clLocationType C1_Prison_Remains1
            {
                get { return DecorationLocations[103]; }
                set { DecorationLocations[103] = value; }
            }
            public static clLocationType C1_Prison_Remains2
            {
                get { return DecorationLocations[104]; }
                set { DecorationLocations[104] = value; }
            }
            public static clLocationType C1_Prison_Remains3
            {
                get { return DecorationLocations[105]; }
                set { DecorationLocations[105] = value; }
            }
            public static clLocationType C1_Prison_Tower1
            {
                get { return DecorationLocations[106]; }
                set { DecorationLocations[106] = value; }
            }
            public static clLocationType C1_Demon_Camp1
            {
                get { return DecorationLocations[107]; }
                set { DecorationLocations[107] = value; }
            }
            /// <summary>
            /// Each Demon camp is paired with a _Destroyed name in the next position: Camp1 at 107
            /// with 108, and Camp3 at 109 with 110.
            /// </summary>
            public static clLocationType C1_Demon_Camp1_Destroyed
            {
                get { return DecorationLocations[108]; }
                set { DecorationLocations[108] = value; }
            }
            public static clLocationType C1_Demon_Camp3
            {
                get { return DecorationLocations[109]; }
                set { DecorationLocations[109] = value; }
            }
            public static clLocationType C1_Demon_Camp3_Destroyed
            {
                get { return DecorationLocations[110]; }
                set { DecorationLocations[110] = value; }
            }
            /// <summary>
            /// MagicTrap2 at 111 is the only MagicTrap name in the class.
            /// </summary>
            public static clLocationType C1_Demon_MagicTrap2
            {
                get { return DecorationLocations[111]; }
                set { DecorationLocations[111] = value; }
            }
            public static clLocationType C1_Prison_RocksPoles1
            {
                get { return DecorationLocations[112]; }
                set { DecorationLocations[112] = value; }
            }
            public static clLocationType C1_Prison_RocksPoles2
            {
                get { return DecorationLocations[113]; }
                set { DecorationLocations[113] = value; }
            }
            /// <summary>
            /// Unlike the camp pairs, the RocksPoles disabled names come after both enabled ones.
            /// Base 1 is at 112 and its disabled form at 114, base 2 is at 113 and its disabled
            /// form at 115, so each pair is two apart.
            /// </summary>
            public static clLocationType C1_Prison_RocksPoles1_Disabled
            {
                get { return DecorationLocations[114]; }
                set { DecorationLocations[114] = value; }
            }
            public static clLocationType C1_Prison_RocksPoles2_Disabled
            {
                get { return DecorationLocations[115]; }
                set { DecorationLocations[115] = value; }
            }
            /// <summary>
            /// Splash at 116 is a BurnedVillage name placed after the prison entries, away from the
            /// other BurnedVillage names at 90 through 93.
            /// </summary>
            public static clLocationType C1_BurnedVillage_Splash
            {
                get { return DecorationLocations[116]; }
                set { DecorationLocations[116] = value; }
            }
            public static clLocationType C1_Prison_CrackedGround
            {
                get { return DecorationLocations[117]; }
                set { DecorationLocations[117] = value; }
            }
            /// <summary>
            /// CrackedGround_Disabled at 118 follows its base at 117 and is the last C1 position.
            /// The unprefixed names start at 119.
            /// </summary>
            public static clLocationType C1_Prison_CrackedGround_Disabled
            {
                get { return DecorationLocations[118]; }
                set { DecorationLocations[118] = value; }
            }
            /// <summary>
            /// The unprefixed names from 119 to 130 are declared in descending suffix order.
            /// CampItem3 is at 119 and CampItem1 at 121, so a higher suffix means a lower slot in
            /// this block.
            /// </summary>
            public static clLocationType CampItem3
            {
                get { return DecorationLocations[119]; }
                set { DecorationLocations[119] = value; }
            }
            public static clLocationType CampItem2
            {
                get { return DecorationLocations[120]; }
                set { DecorationLocations[120] = value; }
            }
            public static clLocationType CampItem1
            {
                get { return DecorationLocations[121]; }
                set { DecorationLocations[121] = value; }
            }
            /// <summary>
            /// CampTower4 down to CampTower1 map to 122 through 125. The slot is 126 minus the
            /// suffix, for example CampTower2 gives 124.
            /// </summary>
            public static clLocationType CampTower4
            {
                get { return DecorationLocations[122]; }
                set { DecorationLocations[122] = value; }
            }
            public static clLocationType CampTower3
            {
                get { return DecorationLocations[123]; }
                set { DecorationLocations[123] = value; }
            }
            public static clLocationType CampTower2
            {
                get { return DecorationLocations[124]; }
                set { DecorationLocations[124] = value; }
            }
            public static clLocationType CampTower1
            {
                get { return DecorationLocations[125]; }
                set { DecorationLocations[125] = value; }
            }
            /// <summary>
            /// Carriage1 at 126 is a separate name from C1_Prison_Carriages1 at 94. The two
            /// properties return whatever their own positions hold, and nothing here ties one to
            /// the other.
            /// </summary>
            public static clLocationType Carriage1
            {
                get { return DecorationLocations[126]; }
                set { DecorationLocations[126] = value; }
            }
            /// <summary>
            /// The tents follow the same descending pattern. Tent4 is at 127 and the slot is 131
            /// minus the suffix, so Tent2 gives 129.
            /// </summary>
            public static clLocationType Tent4
            {
                get { return DecorationLocations[127]; }
                set { DecorationLocations[127] = value; }
            }
            public static clLocationType Tent3
            {
                get { return DecorationLocations[128]; }
                set { DecorationLocations[128] = value; }
            }
            public static clLocationType Tent2
            {
                get { return DecorationLocations[129]; }
                set { DecorationLocations[129] = value; }
            }
            /// <summary>
            /// Position 130 is the highest DecorationLocations index used anywhere in this class,
            /// and it sets the minimum length of 131 that the collection must reach before this
            /// property can be used.
            /// </summary>
            public static clLocationType Tent1
            {
                get { return DecorationLocations[130]; }
                set { DecorationLocations[130] = value; }
            }
        }

        /// <summary>
        /// Names the eight positions 0 through 7 of AdventureDistribution. Each holds a
        /// RandomLocation and is read or replaced in place like the decoration slots above.
        /// Chapters appear in ascending order here, C1 at 0 and 1, C2 at 2 through 4, and C3 at 5
        /// through 7, the reverse of the decoration ordering.
        /// </summary>
        public static class AdventureDistribution_Obj
        {
            /// <summary>
            /// C1 has two named distributions, Ruins at 0 and Wetlands at 1. The collection needs
            /// at least 8 entries to serve every name in this class.
            /// </summary>
            public static RandomLocation AdventureC1Ruins
            {
                get { return AdventureDistribution[0]; }
                set { AdventureDistribution[0] = value; }
            }
            public static RandomLocation AdventureC1Wetlands
            {
                get { return AdventureDistribution[1]; }
                set { AdventureDistribution[1] = value; }
            }
            /// <summary>
            /// The C2 group holds Weavers at 2, then North and South at 3 and 4. The C3 group below
            /// uses North, Middle and South in that order.
            /// </summary>
            public static RandomLocation AdventureC2Weavers
            {
                get { return AdventureDistribution[2]; }
                set { AdventureDistribution[2] = value; }
            }
            public static RandomLocation AdventureC2North
            {
                get { return AdventureDistribution[3]; }
                set { AdventureDistribution[3] = value; }
            }
            public static RandomLocation AdventureC2South
            {
                get { return AdventureDistribution[4]; }
                set { AdventureDistribution[4] = value; }
            }
            public static RandomLocation AdventureC3North
            {
                get { return AdventureDistribution[5]; }
                set { AdventureDistribution[5] = value; }
            }
            public static RandomLocation AdventureC3Middle
            {
                get { return AdventureDistribution[6]; }
                set { AdventureDistribution[6] = value; }
            }
            /// <summary>
            /// C3South at 7 is the last AdventureDistribution position named here.
            /// </summary>
            public static RandomLocation AdventureC3South
            {
                get { return AdventureDistribution[7]; }
                set { AdventureDistribution[7] = value; }
            }
        }

        /// <summary>
        /// Names the thirteen positions 0 through 12 of AdventureTypes, each a MoralStoryType.
        /// Variants of one name are always adjacent, with V1 immediately before V2.
        /// </summary>
        public static class AdventureTypes_Obj
        {
            /// <summary>
            /// NoReflectionLakeV1 and V2 are at 0 and 1. For every V1/V2 pair in this class, the V2
            /// slot is the V1 slot plus one.
            /// </summary>
            public static MoralStoryType NoReflectionLakeV1
            {
                get { return AdventureTypes[0]; }
                set { AdventureTypes[0] = value; }
            }
            public static MoralStoryType NoReflectionLakeV2
            {
                get { return AdventureTypes[1]; }
                set { AdventureTypes[1] = value; }
            }
            /// <summary>
            /// WoundedMan at 2 has no variant pair and sits between the lake and skulls pairs,
            /// which shifts all later pairs to start on odd or even positions accordingly.
            /// </summary>
            public static MoralStoryType WoundedMan
            {
                get { return AdventureTypes[2]; }
                set { AdventureTypes[2] = value; }
            }
            public static MoralStoryType SkullsV1
            {
                get { return AdventureTypes[3]; }
                set { AdventureTypes[3] = value; }
            }
            public static MoralStoryType SkullsV2
            {
                get { return AdventureTypes[4]; }
                set { AdventureTypes[4] = value; }
            }
            /// <summary>
            /// WeaversPrey at 5 and TorturedMutant at 6 are the two other unpaired names.
            /// CuriousAnimal resumes the paired pattern at 7 and 8.
            /// </summary>
            public static MoralStoryType WeaversPrey
            {
                get { return AdventureTypes[5]; }
                set { AdventureTypes[5] = value; }
            }
            public static MoralStoryType TorturedMutant
            {
                get { return AdventureTypes[6]; }
                set { AdventureTypes[6] = value; }
            }
            public static MoralStoryType CuriousAnimalV1
            {
                get { return AdventureTypes[7]; }
                set { AdventureTypes[7] = value; }
            }
            public static MoralStoryType CuriousAnimalV2
            {
                get { return AdventureTypes[8]; }
                set { AdventureTypes[8] = value; }
            }
            public static MoralStoryType WildBerriesV1
            {
                get { return AdventureTypes[9]; }
                set { AdventureTypes[9] = value; }
            }
            public static MoralStoryType WildBerriesV2
            {
                get { return AdventureTypes[10]; }
                set { AdventureTypes[10] = value; }
            }
            public static MoralStoryType StrangeVoicesV1
            {
                get { return AdventureTypes[11]; }
                set { AdventureTypes[11] = value; }
            }
            /// <summary>
            /// StrangeVoicesV2 at 12 is the highest AdventureTypes index used, so that collection
            /// must hold at least 13 entries.
            /// </summary>
            public static MoralStoryType StrangeVoicesV2
            {
                get { return AdventureTypes[12]; }
                set { AdventureTypes[12] = value; }
            }
        }

        /// <summary>
        /// Names the nine positions 0 through 8 of LocationGroups, each a clLocationGroup that is
        /// read and replaced in place. The collection must hold at least 9 entries before
        /// Decoration, the highest position, is used.
        /// </summary>
        public static class LocationGroups_Obj
        {
            public static clLocationGroup Dwelling
            {
                get { return LocationGroups[0]; }
                set { LocationGroups[0] = value; }
            }
            /// <summary>
            /// The property is named Type. Inside this nested class an unqualified Type therefore
            /// resolves to this property, so any code added here that needs System.Type must
            /// qualify it.
            /// </summary>
            public static clLocationGroup Type
            {
                get { return LocationGroups[1]; }
                set { LocationGroups[1] = value; }
            }
            public static clLocationGroup Spire
            {
                get { return LocationGroups[2]; }
                set { LocationGroups[2] = value; }
            }
            /// <summary>
            /// The name Static is a plain identifier, because C# keywords are lowercase. It
            /// occupies position 3 like any other entry.
            /// </summary>
            public static clLocationGroup Static
            {
                get { return LocationGroups[3]; }
                set { LocationGroups[3] = value; }
            }
            public static clLocationGroup Destroyed
            {
                get { return LocationGroups[4]; }
                set { LocationGroups[4] = value; }
            }
            public static clLocationGroup InterestPoint
            {
                get { return LocationGroups[5]; }
                set { LocationGroups[5] = value; }
            }
            public static clLocationGroup Adventure
            {
                get { return LocationGroups[6]; }
                set { LocationGroups[6] = value; }
            }
            public static clLocationGroup Story
            {
                get { return LocationGroups[7]; }
                set { LocationGroups[7] = value; }
            }
            /// <summary>
            /// Decoration, at 8, is the last LocationGroups position named here.
            /// </summary>
            public static clLocationGroup Decoration
            {
                get { return LocationGroups[8]; }
                set { LocationGroups[8] = value; }
            }
        }

        public static partial class Creatures_Obj
        {
            /// <summary>
            /// Names positions 0 through 4 of Creatures. The three Inquisitor names come first, at
            /// 0, 1 and 2.
            /// </summary>
            public static CreatureType InquisitorScout
            {
                get { return Creatures[0]; }
                set { Creatures[0] = value; }
            }
            public static CreatureType InquisitorSoldier
            {
                get { return Creatures[1]; }
                set { Creatures[1] = value; }
            }
            public static CreatureType InquisitorEnlightener
            {
                get { return Creatures[2]; }
                set { Creatures[2] = value; }
            }
            /// <summary>
            /// The Scavenger names follow at 3 and 4. Because InquisitorEnlightener is at 2,
            /// ScavengerEasy is at 3, with no gap between the two creature families.
            /// </summary>
            public static CreatureType ScavengerEasy
            {
                get { return Creatures[3]; }
                set { Creatures[3] = value; }
            }
            /// <summary>
            /// ScavengerArcher at 4 is the highest Creatures index used in this class, so Creatures
            /// must hold at least 5 entries before it is read or assigned.
            /// </summary>
            public static CreatureType ScavengerArcher
            {
                get { return Creatures[4]; }
                set { Creatures[4] = value; }
            }
        }
    }
}
