/*
 * Gives each scripted conversation line a fixed name by wrapping one slot of a shared table in a
 * static property. Three nested static classes use the same pattern over three tables held on
 * GameData: DialogueLines_Obj over DialogueLines, NPCLines_Obj over NPCLines, and ActionLines_Obj
 * over ActionLines. Every getter reads the element at a hard-coded index, and every setter
 * overwrites that same element. A name and its raw index therefore always refer to the same value.
 * No property validates, copies or caches anything, so a name only yields a meaningful value once
 * its table holds an entry at that position.
 */
using UnityEngine;

namespace LogicEngine
{
    public static partial class GameData
    {
        public static partial class DialogueLines_Obj
        {
            /// <summary>
            /// Indices in this block run from 183 to 220, rising by exactly one per property, for
            /// 38 slots in all. The position in DialogueLines is the only link between a name and
            /// its data. If an entry is inserted into or removed from the table before slot 183,
            /// every name below silently points at a different line.
            /// </summary>
            public static CharacterLine BlackSiteEnlightenerTalk5D { get { return DialogueLines[183]; } set { DialogueLines[183] = value; } }
            /// <summary>
            /// Assigning through a setter replaces slot 184 of the static DialogueLines table
            /// itself. Any later read, whether through this property or through DialogueLines[184]
            /// directly, sees the new value everywhere in the program.
            /// </summary>
            public static CharacterLine BlackSiteEnlightenerTalk7D { get { return DialogueLines[184]; } set { DialogueLines[184] = value; } }
            /// <summary>
            /// The BlackSitePrisonersFate names take three consecutive slots, 185 to 187. Here the
            /// name suffixes happen to rise in step with the index, but that does not hold
            /// throughout the block.
            /// </summary>
            public static CharacterLine BlackSitePrisonersFate2D { get { return DialogueLines[185]; } set { DialogueLines[185] = value; } }
            public static CharacterLine BlackSitePrisonersFate3D { get { return DialogueLines[186]; } set { DialogueLines[186] = value; } }
            public static CharacterLine BlackSitePrisonersFate4D { get { return DialogueLines[187]; } set { DialogueLines[187] = value; } }
            /// <summary>
            /// Suffixes skip by two while indices step by one. SuppliesComplete1D is 188, 3D is 189
            /// and 5D is 190, so the digits in a name cannot be used to compute its index.
            /// SuppliesComplete5D is not 188 + 4.
            /// </summary>
            public static CharacterLine SuppliesComplete1D { get { return DialogueLines[188]; } set { DialogueLines[188] = value; } }
            public static CharacterLine SuppliesComplete3D { get { return DialogueLines[189]; } set { DialogueLines[189] = value; } }
            public static CharacterLine SuppliesComplete5D { get { return DialogueLines[190]; } set { DialogueLines[190] = value; } }
            /// <summary>
            /// AlmostHome1D and AlmostHome3D sit at adjacent slots 191 and 192. Their missing even
            /// suffixes are found in NPCLines_Obj, as AlmostHome2D and 4D at 119 and 120, in a
            /// different table with unrelated indices.
            /// </summary>
            public static CharacterLine AlmostHome1D { get { return DialogueLines[191]; } set { DialogueLines[191] = value; } }
            public static CharacterLine AlmostHome3D { get { return DialogueLines[192]; } set { DialogueLines[192] = value; } }
            /// <summary>
            /// ChaseOpening and ChaseBridge entries continue the run at 193 to 198 with no gaps.
            /// Adding a new ChaseBridge line in the middle of the table, rather than at its end,
            /// would move every index from that point on.
            /// </summary>
            public static CharacterLine ChaseOpening1D { get { return DialogueLines[193]; } set { DialogueLines[193] = value; } }
            public static CharacterLine ChaseOpening2D { get { return DialogueLines[194]; } set { DialogueLines[194] = value; } }
            public static CharacterLine ChaseBridge1D { get { return DialogueLines[195]; } set { DialogueLines[195] = value; } }
            public static CharacterLine ChaseBridgeCrossed1D { get { return DialogueLines[196]; } set { DialogueLines[196] = value; } }
            public static CharacterLine ChaseBridgeCrossed3D { get { return DialogueLines[197]; } set { DialogueLines[197] = value; } }
            public static CharacterLine ChaseBridgeCrossed5D { get { return DialogueLines[198]; } set { DialogueLines[198] = value; } }
            /// <summary>
            /// Crucified1D and 2D take slots 199 and 200. DistressedDweller3D at 201 is the only
            /// DistressedDweller entry in this table; 2D and 4D are NPCLines 125 and 126.
            /// </summary>
            public static CharacterLine Crucified1D { get { return DialogueLines[199]; } set { DialogueLines[199] = value; } }
            public static CharacterLine Crucified2D { get { return DialogueLines[200]; } set { DialogueLines[200] = value; } }
            public static CharacterLine DistressedDweller3D { get { return DialogueLines[201]; } set { DialogueLines[201] = value; } }
            /// <summary>
            /// WildMageSmoke and WildMageMet entries occupy 202 to 205 as two adjacent pairs. The
            /// mapping stays purely positional, with no lookup by the name string.
            /// </summary>
            public static CharacterLine WildMageSmoke1D { get { return DialogueLines[202]; } set { DialogueLines[202] = value; } }
            public static CharacterLine WildMageSmoke2D { get { return DialogueLines[203]; } set { DialogueLines[203] = value; } }
            public static CharacterLine WildMageMet1D { get { return DialogueLines[204]; } set { DialogueLines[204] = value; } }
            public static CharacterLine WildMageMet2D { get { return DialogueLines[205]; } set { DialogueLines[205] = value; } }
            /// <summary>
            /// Names with an underscore carry two numbers, as in WildMageAccident1_4D at 206.
            /// Neither number takes part in the lookup; only the literal index inside the accessor
            /// decides which element is read or written.
            /// </summary>
            public static CharacterLine WildMageAccident1_4D { get { return DialogueLines[206]; } set { DialogueLines[206] = value; } }
            public static CharacterLine WildMageAccident2_4D { get { return DialogueLines[207]; } set { DialogueLines[207] = value; } }
            /// <summary>
            /// WildMageAccident3_3D through 3_11D fill 208 to 212 in rising order. Their
            /// even-numbered counterparts, 3_4D through 3_12D, are NPCLines 129 to 133.
            /// </summary>
            public static CharacterLine WildMageAccident3_3D { get { return DialogueLines[208]; } set { DialogueLines[208] = value; } }
            public static CharacterLine WildMageAccident3_5D { get { return DialogueLines[209]; } set { DialogueLines[209] = value; } }
            public static CharacterLine WildMageAccident3_7D { get { return DialogueLines[210]; } set { DialogueLines[210] = value; } }
            public static CharacterLine WildMageAccident3_9D { get { return DialogueLines[211]; } set { DialogueLines[211] = value; } }
            public static CharacterLine WildMageAccident3_11D { get { return DialogueLines[212]; } set { DialogueLines[212] = value; } }
            /// <summary>
            /// C1Arrival5D here is DialogueLines 213, while C1Arrival4D is NPCLines 8 in the next
            /// class. One named sequence is split across two tables whose indices have nothing in
            /// common. Keeping such a sequence consistent means editing entries in both classes.
            /// </summary>
            public static CharacterLine C1Arrival5D { get { return DialogueLines[213]; } set { DialogueLines[213] = value; } }
            public static CharacterLine C1Arrival7D { get { return DialogueLines[214]; } set { DialogueLines[214] = value; } }
            public static CharacterLine C1Arrival9D { get { return DialogueLines[215]; } set { DialogueLines[215] = value; } }
            public static CharacterLine C1Arrival11D { get { return DialogueLines[216]; } set { DialogueLines[216] = value; } }
            /// <summary>
            /// C1Arrival12D at 217 breaks the odd-only pattern of its neighbours, because 12D is
            /// here while 13D is NPCLines 12. Which table holds a given suffix is fixed only by
            /// these declarations.
            /// </summary>
            public static CharacterLine C1Arrival12D { get { return DialogueLines[217]; } set { DialogueLines[217] = value; } }
            /// <summary>
            /// The DialogueTest entries take slots 218 to 220, the highest indices in this block.
            /// Appending a new table entry after 220 moves no existing name; inserting one earlier
            /// would.
            /// </summary>
            public static CharacterLine DialogueTest { get { return DialogueLines[218]; } set { DialogueLines[218] = value; } }
            public static CharacterLine DialogueTest2 { get { return DialogueLines[219]; } set { DialogueLines[219] = value; } }
            /// <summary>
            /// DialogueTest3 maps to 220, the last slot named in this class. The table must hold at
            /// least 221 elements for this property to have an element to return.
            /// </summary>
            public static CharacterLine DialogueTest3 { get { return DialogueLines[220]; } set { DialogueLines[220] = value; } }
        }
        /// <summary>
        /// Wraps the separate NPCLines table, whose indices restart at 0. NPCLines_Obj index 0 and
        /// DialogueLines index 0 are unrelated slots. Its properties are typed NPCLine, so its
        /// setters accept only that type. This class is not declared partial, so every member it
        /// has is in this one declaration.
        /// </summary>
        public static class NPCLines_Obj
        {
            /// <summary>
            /// Indices run from 0 for MonolithDestroyed2D up to 134, each property one higher than
            /// the one above, covering 135 slots. The same positional rule applies: shifting an
            /// NPCLines entry changes which line every later name returns.
            /// </summary>
            public static NPCLine MonolithDestroyed2D { get { return NPCLines[0]; } set { NPCLines[0] = value; } }
            public static NPCLine MonolithDestroyed4D { get { return NPCLines[1]; } set { NPCLines[1] = value; } }
            public static NPCLine MonolithDestroyed8D { get { return NPCLines[2]; } set { NPCLines[2] = value; } }
            public static NPCLine MonolithDestroyed10D { get { return NPCLines[3]; } set { NPCLines[3] = value; } }
            public static NPCLine MonolithDestroyed12D { get { return NPCLines[4]; } set { NPCLines[4] = value; } }
            /// <summary>
            /// SwampCage2D, 4D and 6D take slots 5 to 7. The three SwampCage entries in
            /// ActionLines_Obj live in yet another table, so a shared prefix says nothing about
            /// shared storage.
            /// </summary>
            public static NPCLine SwampCage2D { get { return NPCLines[5]; } set { NPCLines[5] = value; } }
            public static NPCLine SwampCage4D { get { return NPCLines[6]; } set { NPCLines[6] = value; } }
            public static NPCLine SwampCage6D { get { return NPCLines[7]; } set { NPCLines[7] = value; } }
            /// <summary>
            /// C1Arrival4D at 8 through C1Arrival13D at 12 form the NPC half of the sequence whose
            /// other steps are DialogueLines 213 to 217. Reading the whole sequence in suffix order
            /// means alternating between the two tables.
            /// </summary>
            public static NPCLine C1Arrival4D { get { return NPCLines[8]; } set { NPCLines[8] = value; } }
            public static NPCLine C1Arrival6D { get { return NPCLines[9]; } set { NPCLines[9] = value; } }
            public static NPCLine C1Arrival8D { get { return NPCLines[10]; } set { NPCLines[10] = value; } }
            public static NPCLine C1Arrival10D { get { return NPCLines[11]; } set { NPCLines[11] = value; } }
            public static NPCLine C1Arrival13D { get { return NPCLines[12]; } set { NPCLines[12] = value; } }
            /// <summary>
            /// WeeperEnding2D, 4D and 7D take 13 to 15. The suffixes are not evenly spaced, yet the
            /// indices are still consecutive.
            /// </summary>
            public static NPCLine WeeperEnding2D { get { return NPCLines[13]; } set { NPCLines[13] = value; } }
            public static NPCLine WeeperEnding4D { get { return NPCLines[14]; } set { NPCLines[14] = value; } }
            public static NPCLine WeeperEnding7D { get { return NPCLines[15]; } set { NPCLines[15] = value; } }
            public static NPCLine KillSpreadersEnding2D { get { return NPCLines[16]; } set { NPCLines[16] = value; } }
            public static NPCLine KillSpreadersEnding4D { get { return NPCLines[17]; } set { NPCLines[17] = value; } }
            public static NPCLine WeeperSaved2D { get { return NPCLines[18]; } set { NPCLines[18] = value; } }
            public static NPCLine WeeperSaved4D { get { return NPCLines[19]; } set { NPCLines[19] = value; } }
            public static NPCLine WeeperSaved6D { get { return NPCLines[20]; } set { NPCLines[20] = value; } }
            public static NPCLine WeeperSaved8D { get { return NPCLines[21]; } set { NPCLines[21] = value; } }
            /// <summary>
            /// Hivemind3D at 22 through Hivemind16D at 28 step by one index per entry, while the
            /// suffixes jump by two or three. For example, Hivemind6D is slot 23, not 22 + 3.
            /// </summary>
            public static NPCLine Hivemind3D { get { return NPCLines[22]; } set { NPCLines[22] = value; } }
            public static NPCLine Hivemind6D { get { return NPCLines[23]; } set { NPCLines[23] = value; } }
            public static NPCLine Hivemind8D { get { return NPCLines[24]; } set { NPCLines[24] = value; } }
            public static NPCLine Hivemind10D { get { return NPCLines[25]; } set { NPCLines[25] = value; } }
            public static NPCLine Hivemind12D { get { return NPCLines[26]; } set { NPCLines[26] = value; } }
            public static NPCLine Hivemind14D { get { return NPCLines[27]; } set { NPCLines[27] = value; } }
            public static NPCLine Hivemind16D { get { return NPCLines[28]; } set { NPCLines[28] = value; } }
            public static NPCLine LeafclawSiege4D { get { return NPCLines[29]; } set { NPCLines[29] = value; } }
            public static NPCLine LeafclawSiege6D { get { return NPCLines[30]; } set { NPCLines[30] = value; } }
            public static NPCLine SavedSon2D { get { return NPCLines[31]; } set { NPCLines[31] = value; } }
            public static NPCLine SavedSon4D { get { return NPCLines[32]; } set { NPCLines[32] = value; } }
            public static NPCLine SavedSon6D { get { return NPCLines[33]; } set { NPCLines[33] = value; } }
            /// <summary>
            /// SavedSon12D at 34 follows SavedSon6D at 33 directly. A gap in the suffixes never
            /// leaves a gap in the indices.
            /// </summary>
            public static NPCLine SavedSon12D { get { return NPCLines[34]; } set { NPCLines[34] = value; } }
            public static NPCLine CaptiveWindWildlings2D { get { return NPCLines[35]; } set { NPCLines[35] = value; } }
            public static NPCLine CaptiveWindWildlings4D { get { return NPCLines[36]; } set { NPCLines[36] = value; } }
            public static NPCLine CaptiveWindWildlings6D { get { return NPCLines[37]; } set { NPCLines[37] = value; } }
            public static NPCLine CaptiveWindWildlings8D { get { return NPCLines[38]; } set { NPCLines[38] = value; } }
            public static NPCLine CaptiveWindWildlings10D { get { return NPCLines[39]; } set { NPCLines[39] = value; } }
            public static NPCLine CaptiveWindWildlings14D { get { return NPCLines[40]; } set { NPCLines[40] = value; } }
            public static NPCLine CaptiveWindWildlings16D { get { return NPCLines[41]; } set { NPCLines[41] = value; } }
            public static NPCLine RunawaySon2D { get { return NPCLines[42]; } set { NPCLines[42] = value; } }
            public static NPCLine RunawaySon4D { get { return NPCLines[43]; } set { NPCLines[43] = value; } }
            public static NPCLine RunawaySon6D { get { return NPCLines[44]; } set { NPCLines[44] = value; } }
            public static NPCLine RunawaySon8D { get { return NPCLines[45]; } set { NPCLines[45] = value; } }
            public static NPCLine RunawaySon14D { get { return NPCLines[46]; } set { NPCLines[46] = value; } }
            public static NPCLine RunawaySon16D { get { return NPCLines[47]; } set { NPCLines[47] = value; } }
            public static NPCLine WoundedWildling3D { get { return NPCLines[48]; } set { NPCLines[48] = value; } }
            public static NPCLine WoundedWildling5D { get { return NPCLines[49]; } set { NPCLines[49] = value; } }
            public static NPCLine WoundedWildling7D { get { return NPCLines[50]; } set { NPCLines[50] = value; } }
            public static NPCLine WoundedWildling9D { get { return NPCLines[51]; } set { NPCLines[51] = value; } }
            public static NPCLine WoundedWildling11D { get { return NPCLines[52]; } set { NPCLines[52] = value; } }
            /// <summary>
            /// Index order does not follow suffix order. C3Alchemist4AD is slot 53 and comes before
            /// C3Alchemist3D at 54, then 5D at 55 continuing up to 15D at 60. Sorting these
            /// declarations by name would not change what each one reads.
            /// </summary>
            public static NPCLine C3Alchemist4AD { get { return NPCLines[53]; } set { NPCLines[53] = value; } }
            public static NPCLine C3Alchemist3D { get { return NPCLines[54]; } set { NPCLines[54] = value; } }
            public static NPCLine C3Alchemist5D { get { return NPCLines[55]; } set { NPCLines[55] = value; } }
            public static NPCLine C3Alchemist7D { get { return NPCLines[56]; } set { NPCLines[56] = value; } }
            public static NPCLine C3Alchemist9D { get { return NPCLines[57]; } set { NPCLines[57] = value; } }
            public static NPCLine C3Alchemist11D { get { return NPCLines[58]; } set { NPCLines[58] = value; } }
            public static NPCLine C3Alchemist13D { get { return NPCLines[59]; } set { NPCLines[59] = value; } }
            public static NPCLine C3Alchemist15D { get { return NPCLines[60]; } set { NPCLines[60] = value; } }
            /// <summary>
            /// MazeArtefactPicked4D, 5D and 6D have consecutive suffixes and consecutive slots, 61
            /// to 63. The same prefix has no entry in the dialogue block.
            /// </summary>
            public static NPCLine MazeArtefactPicked4D { get { return NPCLines[61]; } set { NPCLines[61] = value; } }
            public static NPCLine MazeArtefactPicked5D { get { return NPCLines[62]; } set { NPCLines[62] = value; } }
            public static NPCLine MazeArtefactPicked6D { get { return NPCLines[63]; } set { NPCLines[63] = value; } }
            public static NPCLine ScavengerKidnapper2D { get { return NPCLines[64]; } set { NPCLines[64] = value; } }
            public static NPCLine ScavengerKidnapper4D { get { return NPCLines[65]; } set { NPCLines[65] = value; } }
            public static NPCLine ScavengerKidnapper6D { get { return NPCLines[66]; } set { NPCLines[66] = value; } }
            public static NPCLine ScavengerKidnapper8D { get { return NPCLines[67]; } set { NPCLines[67] = value; } }
            public static NPCLine ScavengerKidnapper10D { get { return NPCLines[68]; } set { NPCLines[68] = value; } }
            public static NPCLine ScavengerKidnapper12D { get { return NPCLines[69]; } set { NPCLines[69] = value; } }
            /// <summary>
            /// ScavengerOutro2D at 70 and WeaversSaved2D at 79 are single entries sitting between
            /// longer runs. Each is still addressed only by its literal index.
            /// </summary>
            public static NPCLine ScavengerOutro2D { get { return NPCLines[70]; } set { NPCLines[70] = value; } }
            public static NPCLine AgitatedWeaver2D { get { return NPCLines[71]; } set { NPCLines[71] = value; } }
            public static NPCLine AgitatedWeaver4D { get { return NPCLines[72]; } set { NPCLines[72] = value; } }
            public static NPCLine AgitatedWeaver6D { get { return NPCLines[73]; } set { NPCLines[73] = value; } }
            public static NPCLine AgitatedWeaver8D { get { return NPCLines[74]; } set { NPCLines[74] = value; } }
            public static NPCLine AgitatedWeaver10D { get { return NPCLines[75]; } set { NPCLines[75] = value; } }
            public static NPCLine AgitatedWeaver12D { get { return NPCLines[76]; } set { NPCLines[76] = value; } }
            public static NPCLine AgitatedWeaver14D { get { return NPCLines[77]; } set { NPCLines[77] = value; } }
            public static NPCLine AgitatedWeaver16D { get { return NPCLines[78]; } set { NPCLines[78] = value; } }
            public static NPCLine WeaversSaved2D { get { return NPCLines[79]; } set { NPCLines[79] = value; } }
            public static NPCLine WoundedScavenger2D { get { return NPCLines[80]; } set { NPCLines[80] = value; } }
            public static NPCLine WoundedScavenger4D { get { return NPCLines[81]; } set { NPCLines[81] = value; } }
            public static NPCLine WoundedScavenger6D { get { return NPCLines[82]; } set { NPCLines[82] = value; } }
            public static NPCLine WoundedScavenger8D { get { return NPCLines[83]; } set { NPCLines[83] = value; } }
            public static NPCLine WoundedScavenger10D { get { return NPCLines[84]; } set { NPCLines[84] = value; } }
            public static NPCLine WoundedScavenger12D { get { return NPCLines[85]; } set { NPCLines[85] = value; } }
            /// <summary>
            /// C2Alchemist2D through C2Alchemist22D fill eleven slots, 86 to 96, the longest
            /// single-prefix run in this table. C2Alchemist22D is 86 + 10, not 86 + 20.
            /// </summary>
            public static NPCLine C2Alchemist2D { get { return NPCLines[86]; } set { NPCLines[86] = value; } }
            public static NPCLine C2Alchemist4D { get { return NPCLines[87]; } set { NPCLines[87] = value; } }
            public static NPCLine C2Alchemist6D { get { return NPCLines[88]; } set { NPCLines[88] = value; } }
            public static NPCLine C2Alchemist8D { get { return NPCLines[89]; } set { NPCLines[89] = value; } }
            public static NPCLine C2Alchemist10D { get { return NPCLines[90]; } set { NPCLines[90] = value; } }
            public static NPCLine C2Alchemist12D { get { return NPCLines[91]; } set { NPCLines[91] = value; } }
            public static NPCLine C2Alchemist14D { get { return NPCLines[92]; } set { NPCLines[92] = value; } }
            public static NPCLine C2Alchemist16D { get { return NPCLines[93]; } set { NPCLines[93] = value; } }
            public static NPCLine C2Alchemist18D { get { return NPCLines[94]; } set { NPCLines[94] = value; } }
            public static NPCLine C2Alchemist20D { get { return NPCLines[95]; } set { NPCLines[95] = value; } }
            public static NPCLine C2Alchemist22D { get { return NPCLines[96]; } set { NPCLines[96] = value; } }
            public static NPCLine ScavengersCamp2D { get { return NPCLines[97]; } set { NPCLines[97] = value; } }
            public static NPCLine ScavengersCamp4D { get { return NPCLines[98]; } set { NPCLines[98] = value; } }
            public static NPCLine ScavengersCamp6D { get { return NPCLines[99]; } set { NPCLines[99] = value; } }
            public static NPCLine ScavengersCamp8D { get { return NPCLines[100]; } set { NPCLines[100] = value; } }
            /// <summary>
            /// ScavengersDemonMaster3D through 17D take slots 101 to 108. ScavengersCampBack
            /// follows at 109 to 111.
            /// </summary>
            public static NPCLine ScavengersDemonMaster3D { get { return NPCLines[101]; } set { NPCLines[101] = value; } }
            public static NPCLine ScavengersDemonMaster5D { get { return NPCLines[102]; } set { NPCLines[102] = value; } }
            public static NPCLine ScavengersDemonMaster7D { get { return NPCLines[103]; } set { NPCLines[103] = value; } }
            public static NPCLine ScavengersDemonMaster9D { get { return NPCLines[104]; } set { NPCLines[104] = value; } }
            public static NPCLine ScavengersDemonMaster11D { get { return NPCLines[105]; } set { NPCLines[105] = value; } }
            public static NPCLine ScavengersDemonMaster13D { get { return NPCLines[106]; } set { NPCLines[106] = value; } }
            public static NPCLine ScavengersDemonMaster15D { get { return NPCLines[107]; } set { NPCLines[107] = value; } }
            public static NPCLine ScavengersDemonMaster17D { get { return NPCLines[108]; } set { NPCLines[108] = value; } }
            public static NPCLine ScavengersCampBack2D { get { return NPCLines[109]; } set { NPCLines[109] = value; } }
            public static NPCLine ScavengersCampBack4D { get { return NPCLines[110]; } set { NPCLines[110] = value; } }
            public static NPCLine ScavengersCampBack6D { get { return NPCLines[111]; } set { NPCLines[111] = value; } }
            /// <summary>
            /// BlackSiteEnlightenerTalk2D, 4D, 6D and 8D sit at 112 to 115. Talk5D and Talk7D are
            /// DialogueLines 183 and 184, so this conversation also spans both tables.
            /// </summary>
            public static NPCLine BlackSiteEnlightenerTalk2D { get { return NPCLines[112]; } set { NPCLines[112] = value; } }
            public static NPCLine BlackSiteEnlightenerTalk4D { get { return NPCLines[113]; } set { NPCLines[113] = value; } }
            public static NPCLine BlackSiteEnlightenerTalk6D { get { return NPCLines[114]; } set { NPCLines[114] = value; } }
            public static NPCLine BlackSiteEnlightenerTalk8D { get { return NPCLines[115]; } set { NPCLines[115] = value; } }
            public static NPCLine SuppliesComplete2D { get { return NPCLines[116]; } set { NPCLines[116] = value; } }
            public static NPCLine SuppliesComplete4D { get { return NPCLines[117]; } set { NPCLines[117] = value; } }
            public static NPCLine SuppliesComplete6D { get { return NPCLines[118]; } set { NPCLines[118] = value; } }
            public static NPCLine AlmostHome2D { get { return NPCLines[119]; } set { NPCLines[119] = value; } }
            public static NPCLine AlmostHome4D { get { return NPCLines[120]; } set { NPCLines[120] = value; } }
            public static NPCLine ChaseBridgeCrossed2D { get { return NPCLines[121]; } set { NPCLines[121] = value; } }
            public static NPCLine ChaseBridgeCrossed4D { get { return NPCLines[122]; } set { NPCLines[122] = value; } }
            public static NPCLine ChaseBridgeCrossed6D { get { return NPCLines[123]; } set { NPCLines[123] = value; } }
            /// <summary>
            /// WildMage4D at 124 is the only WildMage entry without a second word in its name. The
            /// next accessor, for DistressedDweller2D, reads slot 125.
            /// </summary>
            public static NPCLine WildMage4D { get { return NPCLines[124]; } set { NPCLines[124] = value; } }
            public static NPCLine DistressedDweller2D { get { return NPCLines[125]; } set { NPCLines[125] = value; } }
            public static NPCLine DistressedDweller4D { get { return NPCLines[126]; } set { NPCLines[126] = value; } }
            /// <summary>
            /// WildMageAccident1_3D at 127 pairs by name with WildMageAccident1_4D at DialogueLines
            /// 206. The 2_ and 3_ groups continue the same split across the two tables through slot
            /// 133.
            /// </summary>
            public static NPCLine WildMageAccident1_3D { get { return NPCLines[127]; } set { NPCLines[127] = value; } }
            public static NPCLine WildMageAccident2_3D { get { return NPCLines[128]; } set { NPCLines[128] = value; } }
            public static NPCLine WildMageAccident3_4D { get { return NPCLines[129]; } set { NPCLines[129] = value; } }
            public static NPCLine WildMageAccident3_6D { get { return NPCLines[130]; } set { NPCLines[130] = value; } }
            public static NPCLine WildMageAccident3_8D { get { return NPCLines[131]; } set { NPCLines[131] = value; } }
            public static NPCLine WildMageAccident3_10D { get { return NPCLines[132]; } set { NPCLines[132] = value; } }
            public static NPCLine WildMageAccident3_12D { get { return NPCLines[133]; } set { NPCLines[133] = value; } }
            /// <summary>
            /// TestNecromancer maps to 134, the last slot named here. NPCLines must hold at least
            /// 135 elements for every property in this class to read an element.
            /// </summary>
            public static NPCLine TestNecromancer { get { return NPCLines[134]; } set { NPCLines[134] = value; } }
        }
        public static partial class ActionLines_Obj
        {
            /// <summary>
            /// ActionLines_Obj repeats the same read/write-by-slot pattern over ActionLines, typed
            /// ActionLine, with ten slots numbered 0 through 9. As in the other classes, the setter
            /// replaces the shared element rather than anything local to the property.
            /// </summary>
            public static ActionLine MonolithDestroyed_GiveQuest { get { return ActionLines[0]; } set { ActionLines[0] = value; } }
            public static ActionLine BarrierOff_FinishQuest { get { return ActionLines[1]; } set { ActionLines[1] = value; } }
            /// <summary>
            /// SwampCage_Revenge, SwampCage_Mercy and SwampCage_Power occupy adjacent slots 2, 3
            /// and 4. Reordering these table entries would swap which action each of the three
            /// names returns.
            /// </summary>
            public static ActionLine SwampCage_Revenge { get { return ActionLines[2]; } set { ActionLines[2] = value; } }
            public static ActionLine SwampCage_Mercy { get { return ActionLines[3]; } set { ActionLines[3] = value; } }
            public static ActionLine SwampCage_Power { get { return ActionLines[4]; } set { ActionLines[4] = value; } }
            /// <summary>
            /// C3Alchemist_GiveGems at 5 and C3Alchemist_TakeQuest at 6 are stored apart from the
            /// C3Alchemist NPC lines at NPCLines 53 to 60. A prefix match does not mean the entries
            /// share a table.
            /// </summary>
            public static ActionLine C3Alchemist_GiveGems { get { return ActionLines[5]; } set { ActionLines[5] = value; } }
            public static ActionLine C3Alchemist_TakeQuest { get { return ActionLines[6]; } set { ActionLines[6] = value; } }
            public static ActionLine FamiliarFace_Reward { get { return ActionLines[7]; } set { ActionLines[7] = value; } }
            /// <summary>
            /// RunawaySon7A at 8 does not use the underscore form of its neighbours. Its name form
            /// makes no difference to lookup, since only the index 8 in the accessor matters.
            /// </summary>
            public static ActionLine RunawaySon7A { get { return ActionLines[8]; } set { ActionLines[8] = value; } }
            /// <summary>
            /// WoundedWildling_Kill maps to 9, the highest slot named in this class. ActionLines
            /// needs at least ten elements for every property here to read an element.
            /// </summary>
            public static ActionLine WoundedWildling_Kill { get { return ActionLines[9]; } set { ActionLines[9] = value; } }
        }
    }
}
