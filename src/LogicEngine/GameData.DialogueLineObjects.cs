/*
 * Gives each of the dialogue slots 6 through 182 in GameData's shared DialogueLines collection its
 * own static CharacterLine property. Every getter reads its slot and every setter writes that slot
 * directly. Nothing is cached, checked or converted, so a value assigned through a property is
 * what the next read returns, whether it comes through that property or through DialogueLines at
 * the same index. The indices run in one unbroken ascending sequence and each is used exactly
 * once, so no two properties share a slot. Slots 0 through 5 are not reached through this class,
 * and every access needs DialogueLines to already hold an entry at its index.
 */
using UnityEngine;

namespace LogicEngine
{
    public static partial class GameData
    {
        public static partial class DialogueLines_Obj
        {
            #region WIP

            // //Swamp
            // //Swamp Barrier
            public static CharacterLine SwampCagedMage1D { get => DialogueLines[6]; set => DialogueLines[6] = value; }
            /// <summary>
            /// Each property writes its slot number as a literal twice, once in the getter and once
            /// in the setter, so any change must edit both. If only one is edited, reads would come
            /// from one entry while writes replace another. Here both accessors use 7, the slot
            /// directly after SwampCagedMage1D's 6.
            /// </summary>
            public static CharacterLine SwampCagedMage2D { get => DialogueLines[7]; set => DialogueLines[7] = value; }
            /// <summary>
            /// The number inside a name does not choose the slot; only the integer literal in the
            /// accessors does. SwampBarrier1D uses index 8, not 1, and SwampBarrier2D and
            /// SwampBarrier3D continue with 9 and 10.
            /// </summary>
            public static CharacterLine SwampBarrier1D { get => DialogueLines[8]; set => DialogueLines[8] = value; }
            public static CharacterLine SwampBarrier2D { get => DialogueLines[9]; set => DialogueLines[9] = value; }
            public static CharacterLine SwampBarrier3D { get => DialogueLines[10]; set => DialogueLines[10] = value; }
            /// <summary>
            /// In this class each property takes the previous property's index plus one, in
            /// declaration order. That pattern is kept by hand: moving a line up or down leaves its
            /// slot unchanged, so only the literals define the mapping.
            /// </summary>
            public static CharacterLine MeetRoots1D { get => DialogueLines[11]; set => DialogueLines[11] = value; }
            public static CharacterLine MeetRoots2D { get => DialogueLines[12]; set => DialogueLines[12] = value; }
            public static CharacterLine MeetRoots3D { get => DialogueLines[13]; set => DialogueLines[13] = value; }
            public static CharacterLine MeetBeast1D { get => DialogueLines[14]; set => DialogueLines[14] = value; }
            /// <summary>
            /// The getter returns whatever DialogueLines holds at 15 at the moment of the call,
            /// including null if nothing was stored there. No fallback value is substituted, so
            /// callers of any property here handle an empty slot themselves.
            /// </summary>
            public static CharacterLine MeetBeast2D { get => DialogueLines[15]; set => DialogueLines[15] = value; }
            public static CharacterLine MeetBeast3D { get => DialogueLines[16]; set => DialogueLines[16] = value; }
            public static CharacterLine MeetMonolith1D { get => DialogueLines[17]; set => DialogueLines[17] = value; }
            public static CharacterLine MeetMonolith2D { get => DialogueLines[18]; set => DialogueLines[18] = value; }
            public static CharacterLine MeetMonolith3D { get => DialogueLines[19]; set => DialogueLines[19] = value; }
            /// <summary>
            /// OorlBog1D, OorlBog2D and OorlBog3D map to the three consecutive slots 20, 21 and 22.
            /// </summary>
            public static CharacterLine OorlBog1D { get => DialogueLines[20]; set => DialogueLines[20] = value; }
            public static CharacterLine OorlBog2D { get => DialogueLines[21]; set => DialogueLines[21] = value; }
            public static CharacterLine OorlBog3D { get => DialogueLines[22]; set => DialogueLines[22] = value; }
            /// <summary>
            /// The BarrierDebate names start at 2D and fill slots 23 to 25. No slot is held for a
            /// 1D name, so the name numbering has gaps while the indices do not.
            /// </summary>
            public static CharacterLine BarrierDebate2D { get => DialogueLines[23]; set => DialogueLines[23] = value; }
            public static CharacterLine BarrierDebate3D { get => DialogueLines[24]; set => DialogueLines[24] = value; }
            public static CharacterLine BarrierDebate4D { get => DialogueLines[25]; set => DialogueLines[25] = value; }
            /// <summary>
            /// The MonolithDestroyed suffixes 3, 5, 9 and 11 map to slots 26, 27, 28 and 29. Gaps
            /// in the suffixes never leave gaps in the slots.
            /// </summary>
            public static CharacterLine MonolithDestroyed3D { get => DialogueLines[26]; set => DialogueLines[26] = value; }
            public static CharacterLine MonolithDestroyed5D { get => DialogueLines[27]; set => DialogueLines[27] = value; }
            public static CharacterLine MonolithDestroyed9D { get => DialogueLines[28]; set => DialogueLines[28] = value; }
            public static CharacterLine MonolithDestroyed11D { get => DialogueLines[29]; set => DialogueLines[29] = value; }
            /// <summary>
            /// Assigning BarrierOff2D replaces DialogueLines[30] in place. The previous entry can
            /// no longer be reached through this class, and code that reads index 30 by number sees
            /// the new value at once.
            /// </summary>
            public static CharacterLine BarrierOff2D { get => DialogueLines[30]; set => DialogueLines[30] = value; }
            public static CharacterLine BarrierOff3D { get => DialogueLines[31]; set => DialogueLines[31] = value; }

            /// <summary>
            /// SwampBeastDestroyed2D through SwampBeastDestroyed9D take the eight consecutive slots
            /// 32 through 39. The next group resumes at 40 without a gap.
            /// </summary>
            public static CharacterLine SwampBeastDestroyed2D { get => DialogueLines[32]; set => DialogueLines[32] = value; }
            public static CharacterLine SwampBeastDestroyed3D { get => DialogueLines[33]; set => DialogueLines[33] = value; }
            public static CharacterLine SwampBeastDestroyed4D { get => DialogueLines[34]; set => DialogueLines[34] = value; }
            public static CharacterLine SwampBeastDestroyed5D { get => DialogueLines[35]; set => DialogueLines[35] = value; }
            public static CharacterLine SwampBeastDestroyed6D { get => DialogueLines[36]; set => DialogueLines[36] = value; }
            public static CharacterLine SwampBeastDestroyed7D { get => DialogueLines[37]; set => DialogueLines[37] = value; }
            public static CharacterLine SwampBeastDestroyed8D { get => DialogueLines[38]; set => DialogueLines[38] = value; }
            public static CharacterLine SwampBeastDestroyed9D { get => DialogueLines[39]; set => DialogueLines[39] = value; }

            // //Swamp Cages
            public static CharacterLine SwampCage3D { get => DialogueLines[40]; set => DialogueLines[40] = value; }
            /// <summary>
            /// The Swamp Cages group continues from 40, so SwampCage5D is 41, SwampCage7D is 42 and
            /// SwampCage8D is 43.
            /// </summary>
            public static CharacterLine SwampCage5D { get => DialogueLines[41]; set => DialogueLines[41] = value; }
            public static CharacterLine SwampCage7D { get => DialogueLines[42]; set => DialogueLines[42] = value; }
            public static CharacterLine SwampCage8D { get => DialogueLines[43]; set => DialogueLines[43] = value; }
            /// <summary>
            /// WeeperSaved3D, WeeperSaved5D and WeeperSaved7D occupy 44, 45 and 46, directly after
            /// the last SwampCage slot.
            /// </summary>
            public static CharacterLine WeeperSaved3D { get => DialogueLines[44]; set => DialogueLines[44] = value; }
            public static CharacterLine WeeperSaved5D { get => DialogueLines[45]; set => DialogueLines[45] = value; }
            public static CharacterLine WeeperSaved7D { get => DialogueLines[46]; set => DialogueLines[46] = value; }
            /// <summary>
            /// The index is evaluated on every access. A slot that lies beyond the collection's
            /// size therefore fails only at the get or set that uses it, and not when the class is
            /// first touched.
            /// </summary>
            public static CharacterLine CurseSide1D { get => DialogueLines[47]; set => DialogueLines[47] = value; }
            public static CharacterLine CurseSide2D { get => DialogueLines[48]; set => DialogueLines[48] = value; }
            public static CharacterLine WeeperEnding3D { get => DialogueLines[49]; set => DialogueLines[49] = value; }
            public static CharacterLine WeeperEnding5D { get => DialogueLines[50]; set => DialogueLines[50] = value; }
            public static CharacterLine WeeperEnding6D { get => DialogueLines[51]; set => DialogueLines[51] = value; }
            /// <summary>
            /// KillSpreadersEnding3D at 52 is the last Swamp Cages slot. The Hivemind group begins
            /// at 53.
            /// </summary>
            public static CharacterLine KillSpreadersEnding3D { get => DialogueLines[52]; set => DialogueLines[52] = value; }

            // //Hivemind
            public static CharacterLine Hivemind4D { get => DialogueLines[53]; set => DialogueLines[53] = value; }
            public static CharacterLine Hivemind5D { get => DialogueLines[54]; set => DialogueLines[54] = value; }
            public static CharacterLine Hivemind7D { get => DialogueLines[55]; set => DialogueLines[55] = value; }
            /// <summary>
            /// The Hivemind group covers seven slots, 53 through 59, while its name suffixes run 4,
            /// 5, 7, 9, 11, 13, 15. For example, Hivemind15D is the seventh property in the group,
            /// so its slot is 53 + 6 = 59.
            /// </summary>
            public static CharacterLine Hivemind9D { get => DialogueLines[56]; set => DialogueLines[56] = value; }
            public static CharacterLine Hivemind11D { get => DialogueLines[57]; set => DialogueLines[57] = value; }
            public static CharacterLine Hivemind13D { get => DialogueLines[58]; set => DialogueLines[58] = value; }
            public static CharacterLine Hivemind15D { get => DialogueLines[59]; set => DialogueLines[59] = value; }

            // //Wildling Village
            public static CharacterLine LeafclawsSpotted1D { get => DialogueLines[60]; set => DialogueLines[60] = value; }
            /// <summary>
            /// The Wildling Village group fills slots 60 through 74. LeafclawsSpotted2D is 61, the
            /// second slot of the group.
            /// </summary>
            public static CharacterLine LeafclawsSpotted2D { get => DialogueLines[61]; set => DialogueLines[61] = value; }
            public static CharacterLine LeafclawSiege3D { get => DialogueLines[62]; set => DialogueLines[62] = value; }
            public static CharacterLine LeafclawSiege5D { get => DialogueLines[63]; set => DialogueLines[63] = value; }
            public static CharacterLine SavedSon3D { get => DialogueLines[64]; set => DialogueLines[64] = value; }
            public static CharacterLine SavedSon5D { get => DialogueLines[65]; set => DialogueLines[65] = value; }
            public static CharacterLine SavedSon7D { get => DialogueLines[66]; set => DialogueLines[66] = value; }
            public static CharacterLine SavedSon11D { get => DialogueLines[67]; set => DialogueLines[67] = value; }
            public static CharacterLine WildlingVillageEntrance1D { get => DialogueLines[68]; set => DialogueLines[68] = value; }
            public static CharacterLine WildlingVillageEntrance2D { get => DialogueLines[69]; set => DialogueLines[69] = value; }
            /// <summary>
            /// CaptiveWindWildlings3D through CaptiveWindWildlings15D use 70 to 74. Their largest
            /// name suffix, 15, still lands on the group's fifth slot.
            /// </summary>
            public static CharacterLine CaptiveWindWildlings3D { get => DialogueLines[70]; set => DialogueLines[70] = value; }
            public static CharacterLine CaptiveWindWildlings5D { get => DialogueLines[71]; set => DialogueLines[71] = value; }
            public static CharacterLine CaptiveWindWildlings7D { get => DialogueLines[72]; set => DialogueLines[72] = value; }
            public static CharacterLine CaptiveWindWildlings9D { get => DialogueLines[73]; set => DialogueLines[73] = value; }
            public static CharacterLine CaptiveWindWildlings15D { get => DialogueLines[74]; set => DialogueLines[74] = value; }

            /// <summary>
            /// RunawaySon3D to RunawaySon15D take 75 to 78. This block has no heading comment of
            /// its own, but its numbering continues straight on from 74.
            /// </summary>
            public static CharacterLine RunawaySon3D { get => DialogueLines[75]; set => DialogueLines[75] = value; }
            public static CharacterLine RunawaySon5D { get => DialogueLines[76]; set => DialogueLines[76] = value; }
            public static CharacterLine RunawaySon9D { get => DialogueLines[77]; set => DialogueLines[77] = value; }
            public static CharacterLine RunawaySon15D { get => DialogueLines[78]; set => DialogueLines[78] = value; }

            // //Scrapiron //Wounded Wildling
            public static CharacterLine WoundedWildling4D { get => DialogueLines[79]; set => DialogueLines[79] = value; }
            public static CharacterLine WoundedWildling6D { get => DialogueLines[80]; set => DialogueLines[80] = value; }
            public static CharacterLine WoundedWildling8D { get => DialogueLines[81]; set => DialogueLines[81] = value; }
            public static CharacterLine WoundedWildling10D { get => DialogueLines[82]; set => DialogueLines[82] = value; }
            /// <summary>
            /// The slot order follows the declarations, not the numbers in the names.
            /// WoundedWildlingFarIntro1D is 83 and WoundedWildlingIntro1D is 85, both after
            /// WoundedWildling10D at 82.
            /// </summary>
            public static CharacterLine WoundedWildlingFarIntro1D { get => DialogueLines[83]; set => DialogueLines[83] = value; }
            public static CharacterLine WoundedWildlingFarIntro2D { get => DialogueLines[84]; set => DialogueLines[84] = value; }
            public static CharacterLine WoundedWildlingIntro1D { get => DialogueLines[85]; set => DialogueLines[85] = value; }
            public static CharacterLine WoundedWildlingIntro2D { get => DialogueLines[86]; set => DialogueLines[86] = value; }

            // //Cave 3
            public static CharacterLine C3Alchemist5AD { get => DialogueLines[87]; set => DialogueLines[87] = value; }
            /// <summary>
            /// C3Alchemist5AD takes 87 and C3Alchemist4D takes 88. A name with a larger suffix can
            /// therefore sit at a lower index, and lookups by name must use the property rather
            /// than assume an order.
            /// </summary>
            public static CharacterLine C3Alchemist4D { get => DialogueLines[88]; set => DialogueLines[88] = value; }
            public static CharacterLine C3Alchemist6D { get => DialogueLines[89]; set => DialogueLines[89] = value; }
            public static CharacterLine C3Alchemist8D { get => DialogueLines[90]; set => DialogueLines[90] = value; }
            public static CharacterLine C3Alchemist10D { get => DialogueLines[91]; set => DialogueLines[91] = value; }
            public static CharacterLine C3Alchemist12D { get => DialogueLines[92]; set => DialogueLines[92] = value; }
            public static CharacterLine C3Alchemist14D { get => DialogueLines[93]; set => DialogueLines[93] = value; }
            /// <summary>
            /// C3AlchemistTreasure2D through C3AlchemistTreasure7D fill 94 to 99. The two
            /// C3AlchemistTreasureEntrance properties that follow take 100 and 101.
            /// </summary>
            public static CharacterLine C3AlchemistTreasure2D { get => DialogueLines[94]; set => DialogueLines[94] = value; }
            public static CharacterLine C3AlchemistTreasure3D { get => DialogueLines[95]; set => DialogueLines[95] = value; }
            public static CharacterLine C3AlchemistTreasure4D { get => DialogueLines[96]; set => DialogueLines[96] = value; }
            public static CharacterLine C3AlchemistTreasure5D { get => DialogueLines[97]; set => DialogueLines[97] = value; }
            public static CharacterLine C3AlchemistTreasure6D { get => DialogueLines[98]; set => DialogueLines[98] = value; }
            public static CharacterLine C3AlchemistTreasure7D { get => DialogueLines[99]; set => DialogueLines[99] = value; }
            public static CharacterLine C3AlchemistTreasureEntrance1D { get => DialogueLines[100]; set => DialogueLines[100] = value; }
            public static CharacterLine C3AlchemistTreasureEntrance2D { get => DialogueLines[101]; set => DialogueLines[101] = value; }

            /// <summary>
            /// CocoonNoticed, MazeEntrance and MazeArtefact occupy 102 to 109, two, two and four
            /// slots in that order.
            /// </summary>
            public static CharacterLine CocoonNoticed1D { get => DialogueLines[102]; set => DialogueLines[102] = value; }
            public static CharacterLine CocoonNoticed2D { get => DialogueLines[103]; set => DialogueLines[103] = value; }
            public static CharacterLine MazeEntrance1D { get => DialogueLines[104]; set => DialogueLines[104] = value; }
            public static CharacterLine MazeEntrance2D { get => DialogueLines[105]; set => DialogueLines[105] = value; }
            public static CharacterLine MazeArtefact1D { get => DialogueLines[106]; set => DialogueLines[106] = value; }
            public static CharacterLine MazeArtefact2D { get => DialogueLines[107]; set => DialogueLines[107] = value; }
            public static CharacterLine MazeArtefact3D { get => DialogueLines[108]; set => DialogueLines[108] = value; }
            public static CharacterLine MazeArtefact4D { get => DialogueLines[109]; set => DialogueLines[109] = value; }

            public static CharacterLine AliveCocoonNoticed1D { get => DialogueLines[110]; set => DialogueLines[110] = value; }
            /// <summary>
            /// AliveCocoonNoticed1D and AliveCocoonNoticed2D use 110 and 111. The AliveCocoon
            /// properties then run from 112 to 114.
            /// </summary>
            public static CharacterLine AliveCocoonNoticed2D { get => DialogueLines[111]; set => DialogueLines[111] = value; }
            public static CharacterLine AliveCocoon2D { get => DialogueLines[112]; set => DialogueLines[112] = value; }
            public static CharacterLine AliveCocoon3D { get => DialogueLines[113]; set => DialogueLines[113] = value; }
            public static CharacterLine AliveCocoon4D { get => DialogueLines[114]; set => DialogueLines[114] = value; }

            /// <summary>
            /// The MazeArtefactPicked accessors close their braces without a space, which changes
            /// nothing. They map 2D, 3D, 7D and 8D onto 115 through 118.
            /// </summary>
            public static CharacterLine MazeArtefactPicked2D { get => DialogueLines[115]; set => DialogueLines[115] = value;}
            public static CharacterLine MazeArtefactPicked3D { get => DialogueLines[116]; set => DialogueLines[116] = value;}
            public static CharacterLine MazeArtefactPicked7D { get => DialogueLines[117]; set => DialogueLines[117] = value;}
            public static CharacterLine MazeArtefactPicked8D { get => DialogueLines[118]; set => DialogueLines[118] = value;}

            // ////Scavengers
            // ////Scavenger's Camp
            public static CharacterLine ScavengerCampNoticed1D { get => DialogueLines[119]; set => DialogueLines[119] = value; }
            /// <summary>
            /// The Scavenger's Camp group fills 119 through 126 and ends with ScavengerOutro3D at
            /// 126.
            /// </summary>
            public static CharacterLine ScavengerCampNoticed2D { get => DialogueLines[120]; set => DialogueLines[120] = value; }
            public static CharacterLine ScavengerKidnapper3D { get => DialogueLines[121]; set => DialogueLines[121] = value; }
            public static CharacterLine ScavengerKidnapper5D { get => DialogueLines[122]; set => DialogueLines[122] = value; }
            public static CharacterLine ScavengerKidnapper7D { get => DialogueLines[123]; set => DialogueLines[123] = value; }
            public static CharacterLine ScavengerKidnapper9D { get => DialogueLines[124]; set => DialogueLines[124] = value; }
            public static CharacterLine ScavengerKidnapper11D { get => DialogueLines[125]; set => DialogueLines[125] = value; }
            public static CharacterLine ScavengerOutro3D { get => DialogueLines[126]; set => DialogueLines[126] = value; }

            // ////Weaver Village
            public static CharacterLine WeaverVillageNoticed1D { get => DialogueLines[127]; set => DialogueLines[127] = value; }
            public static CharacterLine WeaverVillageNoticed2D { get => DialogueLines[128]; set => DialogueLines[128] = value; }
            /// <summary>
            /// WeaverVillageNoticed takes 127 and 128. AgitatedWeaver then runs from 129 to 135,
            /// and the remaining Weaver Village properties continue up to HeadsOnTree3D at 141.
            /// </summary>
            public static CharacterLine AgitatedWeaver3D { get => DialogueLines[129]; set => DialogueLines[129] = value; }
            public static CharacterLine AgitatedWeaver5D { get => DialogueLines[130]; set => DialogueLines[130] = value; }
            public static CharacterLine AgitatedWeaver7D { get => DialogueLines[131]; set => DialogueLines[131] = value; }
            public static CharacterLine AgitatedWeaver9D { get => DialogueLines[132]; set => DialogueLines[132] = value; }
            public static CharacterLine AgitatedWeaver11D { get => DialogueLines[133]; set => DialogueLines[133] = value; }
            public static CharacterLine AgitatedWeaver13D { get => DialogueLines[134]; set => DialogueLines[134] = value; }
            public static CharacterLine AgitatedWeaver15D { get => DialogueLines[135]; set => DialogueLines[135] = value; }
            public static CharacterLine WeaversSaved3D { get => DialogueLines[136]; set => DialogueLines[136] = value; }
            public static CharacterLine LimblessTorsoNoticed1D { get => DialogueLines[137]; set => DialogueLines[137] = value; }
            public static CharacterLine TornLimbsNoticed1D { get => DialogueLines[138]; set => DialogueLines[138] = value; }
            public static CharacterLine HeadsOnTree1D { get => DialogueLines[139]; set => DialogueLines[139] = value; }
            public static CharacterLine HeadsOnTree2D { get => DialogueLines[140]; set => DialogueLines[140] = value; }
            public static CharacterLine HeadsOnTree3D { get => DialogueLines[141]; set => DialogueLines[141] = value; }
            
            // ////Wounded Scavenger
            public static CharacterLine WoundedScavengerNoticed1D { get => DialogueLines[142]; set => DialogueLines[142] = value; }
            public static CharacterLine WoundedScavenger3D { get => DialogueLines[143]; set => DialogueLines[143] = value; }
            public static CharacterLine WoundedScavenger5D { get => DialogueLines[144]; set => DialogueLines[144] = value; }
            public static CharacterLine WoundedScavenger7D { get => DialogueLines[145]; set => DialogueLines[145] = value; }
            public static CharacterLine WoundedScavenger9D { get => DialogueLines[146]; set => DialogueLines[146] = value; }
            public static CharacterLine WoundedScavenger11D { get => DialogueLines[147]; set => DialogueLines[147] = value; }
            
            // ////Cave 2
            public static CharacterLine C2BarrowsNoticed1D { get => DialogueLines[148]; set => DialogueLines[148] = value; }
            public static CharacterLine C2BarrowsOffNoticed1D { get => DialogueLines[149]; set => DialogueLines[149] = value; }
            /// <summary>
            /// Cave 2 covers 148 to 159. The two barrow notices take 148 and 149, and C2Alchemist3D
            /// through C2Alchemist21D take the next ten slots.
            /// </summary>
            public static CharacterLine C2Alchemist3D { get => DialogueLines[150]; set => DialogueLines[150] = value; }
            public static CharacterLine C2Alchemist5D { get => DialogueLines[151]; set => DialogueLines[151] = value; }
            public static CharacterLine C2Alchemist7D { get => DialogueLines[152]; set => DialogueLines[152] = value; }
            public static CharacterLine C2Alchemist9D { get => DialogueLines[153]; set => DialogueLines[153] = value; }
            public static CharacterLine C2Alchemist11D { get => DialogueLines[154]; set => DialogueLines[154] = value; }
            public static CharacterLine C2Alchemist13D { get => DialogueLines[155]; set => DialogueLines[155] = value; }
            public static CharacterLine C2Alchemist15D { get => DialogueLines[156]; set => DialogueLines[156] = value; }
            public static CharacterLine C2Alchemist17D { get => DialogueLines[157]; set => DialogueLines[157] = value; }
            public static CharacterLine C2Alchemist19D { get => DialogueLines[158]; set => DialogueLines[158] = value; }
            public static CharacterLine C2Alchemist21D { get => DialogueLines[159]; set => DialogueLines[159] = value; }

            // ////Scavengers
            public static CharacterLine ScavengersCampNoticed1D { get => DialogueLines[160]; set => DialogueLines[160] = value; }
            /// <summary>
            /// ScavengersCampNoticed1D at 160 and ScavengerCampNoticed1D at 119 are separate slots
            /// despite their near-identical names. Assigning one leaves the other's entry
            /// unchanged, so pick the property by exact name.
            /// </summary>
            public static CharacterLine ScavengersCampNoticed2D { get => DialogueLines[161]; set => DialogueLines[161] = value; }
            public static CharacterLine ScavengersCamp3D { get => DialogueLines[162]; set => DialogueLines[162] = value; }
            public static CharacterLine ScavengersCamp5D { get => DialogueLines[163]; set => DialogueLines[163] = value; }
            public static CharacterLine ScavengersCamp7D { get => DialogueLines[164]; set => DialogueLines[164] = value; }
            public static CharacterLine ScavengersDemonMaster4D { get => DialogueLines[165]; set => DialogueLines[165] = value; }
            public static CharacterLine ScavengersDemonMaster6D { get => DialogueLines[166]; set => DialogueLines[166] = value; }
            public static CharacterLine ScavengersDemonMaster8D { get => DialogueLines[167]; set => DialogueLines[167] = value; }
            public static CharacterLine ScavengersDemonMaster10D { get => DialogueLines[168]; set => DialogueLines[168] = value; }
            public static CharacterLine ScavengersDemonMaster12D { get => DialogueLines[169]; set => DialogueLines[169] = value; }
            public static CharacterLine ScavengersDemonMaster14D { get => DialogueLines[170]; set => DialogueLines[170] = value; }
            public static CharacterLine ScavengersDemonMaster16D { get => DialogueLines[171]; set => DialogueLines[171] = value; }
            /// <summary>
            /// ScavengersCampBack3D and ScavengersCampBack5D are 172 and 173, after
            /// ScavengersDemonMaster4D to ScavengersDemonMaster16D at 165 through 171.
            /// </summary>
            public static CharacterLine ScavengersCampBack3D { get => DialogueLines[172]; set => DialogueLines[172] = value; }
            public static CharacterLine ScavengersCampBack5D { get => DialogueLines[173]; set => DialogueLines[173] = value; }

            // ////Black Site
            public static CharacterLine BlackSiteEntrance1D { get => DialogueLines[174]; set => DialogueLines[174] = value; }
            /// <summary>
            /// The Black Site group fills 174 through 182 and is the last block in the class.
            /// </summary>
            public static CharacterLine BlackSiteTower1D { get => DialogueLines[175]; set => DialogueLines[175] = value; }
            public static CharacterLine BlackSiteTower2D { get => DialogueLines[176]; set => DialogueLines[176] = value; }
            public static CharacterLine BlackSiteEnlightener1D { get => DialogueLines[177]; set => DialogueLines[177] = value; }
            public static CharacterLine BlackSiteEnlightener2D { get => DialogueLines[178]; set => DialogueLines[178] = value; }
            public static CharacterLine BlackSiteAshes1D { get => DialogueLines[179]; set => DialogueLines[179] = value; }
            public static CharacterLine BlackSiteAshes2D { get => DialogueLines[180]; set => DialogueLines[180] = value; }
            public static CharacterLine BlackSiteBones1D { get => DialogueLines[181]; set => DialogueLines[181] = value; }
            /// <summary>
            /// At 182 this is the highest index used. A positionally indexed DialogueLines
            /// therefore needs at least 183 entries for every property here to work. A newly added
            /// property would take 183 so that it does not alias an existing slot.
            /// </summary>
            public static CharacterLine BlackSiteEnlightenerTalk3D { get => DialogueLines[182]; set => DialogueLines[182] = value; }

            #endregion
        }
    }
}
