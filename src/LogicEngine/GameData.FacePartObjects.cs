/*
 * Gives named static get/set access to slots 21 through 209 of the shared FaceParts collection,
 * one property per slot, so callers can use a name such as Eyes_09 in place of a bare index. The
 * properties keep no state: each getter looks up its constant index on every access and each
 * setter writes back into that same slot, so the name and the index reach one shared entry.
 * Indices climb by one down the file with no gap or repeat, grouped by name prefix. A name's
 * number is not its slot; only the literal index binds name to data.
 */
namespace LogicEngine
{
    using LogicEngine;

    public static partial class GameData
    {
        public static partial class FaceParts_Obj
        {
            /// <summary>
            /// The first slot mapped here is 21. Neck_04 reads slot 21 even though its suffix is 4,
            /// so the suffix is a label and not an offset. The six neck properties fill slots 21 to
            /// 26 in the order they are written.
            /// </summary>
            public static clFacePart Neck_04
            {
                // Looks up FaceParts at the constant index on every call and caches nothing, so if
                // the slot, or the FaceParts reference itself, is replaced elsewhere, the next
                // read follows the new entry. This accessor adds no range or null check; what
                // happens when a slot is absent is decided by the FaceParts indexer.
                get => FaceParts[21];
                // Writes through the FaceParts indexer rather than to a field of this class, so
                // there is no second copy here to keep in step. The value is passed on as given,
                // with no null check at this level.
                set => FaceParts[21] = value;
            }

            public static clFacePart Neck_05
            {
                get => FaceParts[22];
                set => FaceParts[22] = value;
            }

            public static clFacePart Neck_06
            {
                get => FaceParts[23];
                // The accessors take no lock. Two callers that read and write one slot at the same
                // moment are ordered only by whatever the FaceParts collection itself guarantees.
                set => FaceParts[23] = value;
            }

            /// <summary>
            /// Suffixes inside a group skip numbers while the slots stay consecutive. The neck
            /// suffixes run 04, 05, 06, then 13, 40, 42, against slots 21 to 26. A new neck entry
            /// therefore cannot be placed by its suffix.
            /// </summary>
            public static clFacePart Neck_13
            {
                get => FaceParts[24];
                set => FaceParts[24] = value;
            }

            public static clFacePart Neck_40
            {
                get => FaceParts[25];
                set => FaceParts[25] = value;
            }

            public static clFacePart Neck_42
            {
                get => FaceParts[26];
                set => FaceParts[26] = value;
            }

            /// <summary>
            /// The mouth entries start at slot 27, which is 21 plus the six neck slots, and run
            /// through 55, twenty-nine properties in all.
            /// </summary>
            public static clFacePart Mouth_01
            {
                get => FaceParts[27];
                set => FaceParts[27] = value;
            }

            /// <summary>
            /// Slot order is not suffix order. Mouth_33 takes slot 28, between Mouth_01 at 27 and
            /// Mouth_03 at 29. Sorting these properties by name would leave each accessor on its
            /// own literal index, but the file would no longer read in slot order.
            /// </summary>
            public static clFacePart Mouth_33
            {
                get => FaceParts[28];
                // Setting Mouth_33 replaces slot 28 for every reader of the static collection,
                // whether they use this name or the number 28.
                set => FaceParts[28] = value;
            }

            public static clFacePart Mouth_03
            {
                get => FaceParts[29];
                set => FaceParts[29] = value;
            }

            public static clFacePart Mouth_17
            {
                get => FaceParts[30];
                set => FaceParts[30] = value;
            }

            public static clFacePart Mouth_15
            {
                get => FaceParts[31];
                set => FaceParts[31] = value;
            }

            public static clFacePart Mouth_06
            {
                get => FaceParts[32];
                set => FaceParts[32] = value;
            }

            public static clFacePart Mouth_13
            {
                get => FaceParts[33];
                set => FaceParts[33] = value;
            }

            public static clFacePart Mouth_23
            {
                get => FaceParts[34];
                set => FaceParts[34] = value;
            }

            public static clFacePart Mouth_14
            {
                get => FaceParts[35];
                set => FaceParts[35] = value;
            }

            public static clFacePart Mouth_26
            {
                get => FaceParts[36];
                set => FaceParts[36] = value;
            }

            public static clFacePart Mouth_24
            {
                get => FaceParts[37];
                set => FaceParts[37] = value;
            }

            /// <summary>
            /// From Mouth_22 at slot 38, the suffixes mostly fall (22, 20, 18, 16, 12, 11, 10, 09,
            /// 08, 07, 05, 04) while the slot rises by one per property. Mouth_02 at slot 50 ends
            /// that run.
            /// </summary>
            public static clFacePart Mouth_22
            {
                get => FaceParts[38];
                set => FaceParts[38] = value;
            }

            public static clFacePart Mouth_20
            {
                get => FaceParts[39];
                set => FaceParts[39] = value;
            }

            public static clFacePart Mouth_18
            {
                get => FaceParts[40];
                set => FaceParts[40] = value;
            }

            public static clFacePart Mouth_16
            {
                get => FaceParts[41];
                set => FaceParts[41] = value;
            }

            public static clFacePart Mouth_12
            {
                get => FaceParts[42];
                set => FaceParts[42] = value;
            }

            public static clFacePart Mouth_11
            {
                get => FaceParts[43];
                set => FaceParts[43] = value;
            }

            public static clFacePart Mouth_10
            {
                get => FaceParts[44];
                set => FaceParts[44] = value;
            }

            public static clFacePart Mouth_09
            {
                get => FaceParts[45];
                set => FaceParts[45] = value;
            }

            public static clFacePart Mouth_08
            {
                get => FaceParts[46];
                set => FaceParts[46] = value;
            }

            public static clFacePart Mouth_07
            {
                get => FaceParts[47];
                set => FaceParts[47] = value;
            }

            public static clFacePart Mouth_05
            {
                get => FaceParts[48];
                set => FaceParts[48] = value;
            }

            public static clFacePart Mouth_04
            {
                get => FaceParts[49];
                set => FaceParts[49] = value;
            }

            public static clFacePart Mouth_02
            {
                get => FaceParts[50];
                set => FaceParts[50] = value;
            }

            /// <summary>
            /// Mouth_19 at 51 and Mouth_21 at 52 follow Mouth_02. Numbers missing from the earlier
            /// descending run sit later in the group, so finding a mouth entry means scanning all
            /// twenty-nine.
            /// </summary>
            public static clFacePart Mouth_19
            {
                get => FaceParts[51];
                set => FaceParts[51] = value;
            }

            public static clFacePart Mouth_21
            {
                get => FaceParts[52];
                set => FaceParts[52] = value;
            }

            public static clFacePart Mouth_27
            {
                get => FaceParts[53];
                set => FaceParts[53] = value;
            }

            public static clFacePart Mouth_40
            {
                get => FaceParts[54];
                set => FaceParts[54] = value;
            }

            /// <summary>
            /// This is the last mouth slot, 55, and the hat group starts at 56. Each index is a
            /// literal inside its own accessor, so inserting an entry here would mean editing the
            /// constant of every property below by hand.
            /// </summary>
            public static clFacePart Mouth_42
            {
                get => FaceParts[55];
                set => FaceParts[55] = value;
            }

            /// <summary>
            /// The hat slots are 56 to 62, seven entries; 56 is 27 plus the 29 mouth slots. The
            /// longer name with a trailing word changes nothing about the lookup, and only the
            /// literal index matters.
            /// </summary>
            public static clFacePart Hat_01_Hunter
            {
                get => FaceParts[56];
                set => FaceParts[56] = value;
            }

            /// <summary>
            /// The tail is spelled Townsfolk here, while several clothing names below use TownsFolk
            /// or TownFolk. A text search on one spelling will miss the others.
            /// </summary>
            public static clFacePart Hat_17_Townsfolk_Rich_M
            {
                get => FaceParts[57];
                set => FaceParts[57] = value;
            }

            public static clFacePart Hat_21_Herder
            {
                get => FaceParts[58];
                set => FaceParts[58] = value;
            }

            public static clFacePart Hat_24_Merchant
            {
                get => FaceParts[59];
                set => FaceParts[59] = value;
            }

            public static clFacePart Hat_25_Inquisitor_Footman
            {
                get => FaceParts[60];
                set => FaceParts[60] = value;
            }

            public static clFacePart Hat_38_Inquisitor_Principal
            {
                get => FaceParts[61];
                set => FaceParts[61] = value;
            }

            /// <summary>
            /// This is the last hat slot, 62. The three Inquisitor hats occupy 60, 61 and 62 as
            /// separate entries, so replacing one leaves the other two as they were.
            /// </summary>
            public static clFacePart Hat_39_Inquisitor_GrandMaster
            {
                get => FaceParts[62];
                set => FaceParts[62] = value;
            }

            /// <summary>
            /// Clothing runs from slot 63 to 96, thirty-four entries, the largest group here. It
            /// opens out of suffix order, with Clothing_16_Traveler at 63 ahead of
            /// Clothing_01_Hunter at 64.
            /// </summary>
            public static clFacePart Clothing_16_Traveler
            {
                get => FaceParts[63];
                set => FaceParts[63] = value;
            }

            public static clFacePart Clothing_01_Hunter
            {
                get => FaceParts[64];
                set => FaceParts[64] = value;
            }

            public static clFacePart Clothing_02_TownsFolk_Regular_M
            {
                get => FaceParts[65];
                set => FaceParts[65] = value;
            }

            public static clFacePart Clothing_03_TownsFolk_Regular_F
            {
                get => FaceParts[66];
                set => FaceParts[66] = value;
            }

            public static clFacePart Clothing_04_DiscipleUniform
            {
                get => FaceParts[67];
                set => FaceParts[67] = value;
            }

            /// <summary>
            /// Names that share a tail are still separate slots. This one is 68 and
            /// Clothing_08_TownsFolk_Poor_F is 71, so setting one does not touch the other.
            /// </summary>
            public static clFacePart Clothing_05_TownsFolk_Poor_F
            {
                get => FaceParts[68];
                set => FaceParts[68] = value;
            }

            public static clFacePart Clothing_06_TownsFolk_Poor_M
            {
                get => FaceParts[69];
                set => FaceParts[69] = value;
            }

            public static clFacePart Clothing_07_Rags
            {
                get => FaceParts[70];
                set => FaceParts[70] = value;
            }

            public static clFacePart Clothing_08_TownsFolk_Poor_F
            {
                get => FaceParts[71];
                set => FaceParts[71] = value;
            }

            public static clFacePart Clothing_09_Performer_F
            {
                get => FaceParts[72];
                set => FaceParts[72] = value;
            }

            public static clFacePart Clothing_10_Wildling
            {
                get => FaceParts[73];
                set => FaceParts[73] = value;
            }

            public static clFacePart Clothing_11_Villager_F
            {
                get => FaceParts[74];
                set => FaceParts[74] = value;
            }

            public static clFacePart Clothing_12_TownsFolk_Regular_F
            {
                get => FaceParts[75];
                set => FaceParts[75] = value;
            }

            /// <summary>
            /// Clothing_12 and Clothing_13 both end in TownsFolk_Regular_F yet read slots 75 and
            /// 76. A name's tail is not a key, and only the index identifies the entry.
            /// </summary>
            public static clFacePart Clothing_13_TownsFolk_Regular_F
            {
                get => FaceParts[76];
                set => FaceParts[76] = value;
            }

            public static clFacePart Clothing_14_Performer_M
            {
                get => FaceParts[77];
                set => FaceParts[77] = value;
            }

            public static clFacePart Clothing_15_Performer_M
            {
                get => FaceParts[78];
                set => FaceParts[78] = value;
            }

            /// <summary>
            /// The tail uses TownFolk, unlike the TownsFolk entries at slots 65, 66, 68, 69, 71, 75
            /// and 76. Look entries up by index rather than by spelling.
            /// </summary>
            public static clFacePart Clothing_17_TownFolk_Rich_M
            {
                get => FaceParts[79];
                set => FaceParts[79] = value;
            }

            public static clFacePart Clothing_18_TownFolk_Rich_F
            {
                get => FaceParts[80];
                set => FaceParts[80] = value;
            }

            public static clFacePart Clothing_19_TownFolk_Rich_F
            {
                get => FaceParts[81];
                set => FaceParts[81] = value;
            }

            public static clFacePart Clothing_20_Soldier
            {
                get => FaceParts[82];
                set => FaceParts[82] = value;
            }

            public static clFacePart Clothing_21_Herder
            {
                get => FaceParts[83];
                set => FaceParts[83] = value;
            }

            public static clFacePart Clothing_22_Villager_M
            {
                get => FaceParts[84];
                set => FaceParts[84] = value;
            }

            public static clFacePart Clothing_23_Performer_F
            {
                get => FaceParts[85];
                set => FaceParts[85] = value;
            }

            public static clFacePart Clothing_24_Merchant
            {
                get => FaceParts[86];
                set => FaceParts[86] = value;
            }

            public static clFacePart Clothing_26_Performer_F
            {
                get => FaceParts[87];
                set => FaceParts[87] = value;
            }

            public static clFacePart Clothing_27_Inquisitor_Principal
            {
                get => FaceParts[88];
                set => FaceParts[88] = value;
            }

            public static clFacePart Clothing_28_Miner
            {
                get => FaceParts[89];
                set => FaceParts[89] = value;
            }

            public static clFacePart Clothing_33_TownFolk_Rich_F
            {
                get => FaceParts[90];
                set => FaceParts[90] = value;
            }

            /// <summary>
            /// Clothing_38 sits at slot 91 and Clothing_37 at 92, one more place where a name's
            /// number and its slot run in opposite directions.
            /// </summary>
            public static clFacePart Clothing_38_Inquisitor_Principal
            {
                get => FaceParts[91];
                set => FaceParts[91] = value;
            }

            public static clFacePart Clothing_37_Inquisitor_Principal
            {
                get => FaceParts[92];
                set => FaceParts[92] = value;
            }

            public static clFacePart Clothing_40_Destruction_Mage
            {
                get => FaceParts[93];
                set => FaceParts[93] = value;
            }

            public static clFacePart Clothing_41_Creation_Mage
            {
                get => FaceParts[94];
                set => FaceParts[94] = value;
            }

            public static clFacePart Clothing_42_Distortion_Mage
            {
                get => FaceParts[95];
                set => FaceParts[95] = value;
            }

            /// <summary>
            /// This is the last clothing slot, 96. It is 63 plus 33, giving the thirty-four
            /// clothing properties counted from 63.
            /// </summary>
            public static clFacePart Clothing_43_Wild_Mage
            {
                get => FaceParts[96];
                set => FaceParts[96] = value;
            }

            /// <summary>
            /// Slots 97 to 100 form the accessory run, even though this first name is spelled
            /// FacialAccesories and the next three FaceAccesories. Grouping here follows the
            /// unbroken index run, not the prefix.
            /// </summary>
            public static clFacePart FacialAccesories_01
            {
                get => FaceParts[97];
                set => FaceParts[97] = value;
            }

            public static clFacePart FaceAccesories_10
            {
                get => FaceParts[98];
                set => FaceParts[98] = value;
            }

            public static clFacePart FaceAccesories_11
            {
                get => FaceParts[99];
                set => FaceParts[99] = value;
            }

            public static clFacePart FaceAccesories_13
            {
                get => FaceParts[100];
                set => FaceParts[100] = value;
            }

            /// <summary>
            /// The detail entries span slots 101 to 118, eighteen in all, and mix the FaceDetails
            /// and FacialDetails prefixes. FacialDetails_28, _30 and _31 take 105 to 107 in the
            /// middle of the FaceDetails run, and FacialDetails_33 and _16 take 113 and 114.
            /// </summary>
            public static clFacePart FaceDetails_08
            {
                get => FaceParts[101];
                set => FaceParts[101] = value;
            }

            public static clFacePart FaceDetails_10
            {
                get => FaceParts[102];
                set => FaceParts[102] = value;
            }

            public static clFacePart FaceDetails_11
            {
                get => FaceParts[103];
                set => FaceParts[103] = value;
            }

            public static clFacePart FaceDetails_13
            {
                get => FaceParts[104];
                set => FaceParts[104] = value;
            }

            public static clFacePart FacialDetails_28
            {
                get => FaceParts[105];
                set => FaceParts[105] = value;
            }

            public static clFacePart FacialDetails_30
            {
                get => FaceParts[106];
                set => FaceParts[106] = value;
            }

            public static clFacePart FacialDetails_31
            {
                get => FaceParts[107];
                set => FaceParts[107] = value;
            }

            public static clFacePart FaceDetails_05
            {
                get => FaceParts[108];
                set => FaceParts[108] = value;
            }

            public static clFacePart FaceDetails_03
            {
                get => FaceParts[109];
                set => FaceParts[109] = value;
            }

            public static clFacePart FaceDetails_04
            {
                get => FaceParts[110];
                set => FaceParts[110] = value;
            }

            public static clFacePart FaceDetails_02
            {
                get => FaceParts[111];
                set => FaceParts[111] = value;
            }

            public static clFacePart FaceDetails_01
            {
                get => FaceParts[112];
                set => FaceParts[112] = value;
            }

            public static clFacePart FacialDetails_33
            {
                get => FaceParts[113];
                set => FaceParts[113] = value;
            }

            public static clFacePart FacialDetails_16
            {
                get => FaceParts[114];
                set => FaceParts[114] = value;
            }

            public static clFacePart FaceDetails_12
            {
                get => FaceParts[115];
                set => FaceParts[115] = value;
            }

            public static clFacePart FaceDetails_15
            {
                get => FaceParts[116];
                set => FaceParts[116] = value;
            }

            /// <summary>
            /// This name carries a word in place of a number and reads slot 117 like any other. The
            /// part after the underscore cannot serve as a key for the slot.
            /// </summary>
            public static clFacePart FaceDetails_GigglerSpots
            {
                get => FaceParts[117];
                set => FaceParts[117] = value;
            }

            public static clFacePart FaceDetails_40_Chaos
            {
                get => FaceParts[118];
                set => FaceParts[118] = value;
            }

            /// <summary>
            /// The eyes occupy slots 119 to 148, thirty entries, second in size only to clothing.
            /// Their suffixes are unordered, starting with Eyes_09 at 119 and Eyes_03 at 120.
            /// </summary>
            public static clFacePart Eyes_09
            {
                get => FaceParts[119];
                set => FaceParts[119] = value;
            }

            public static clFacePart Eyes_03
            {
                get => FaceParts[120];
                set => FaceParts[120] = value;
            }

            public static clFacePart Eyes_15
            {
                get => FaceParts[121];
                set => FaceParts[121] = value;
            }

            public static clFacePart Eyes_10
            {
                get => FaceParts[122];
                set => FaceParts[122] = value;
            }

            public static clFacePart Eyes_06
            {
                get => FaceParts[123];
                set => FaceParts[123] = value;
            }

            public static clFacePart Eyes_02
            {
                get => FaceParts[124];
                set => FaceParts[124] = value;
            }

            public static clFacePart Eyes_13
            {
                get => FaceParts[125];
                set => FaceParts[125] = value;
            }

            public static clFacePart Eyes_20
            {
                get => FaceParts[126];
                set => FaceParts[126] = value;
            }

            public static clFacePart Eyes_37
            {
                get => FaceParts[127];
                set => FaceParts[127] = value;
            }

            public static clFacePart Eyes_36
            {
                get => FaceParts[128];
                set => FaceParts[128] = value;
            }

            public static clFacePart Eyes_18
            {
                get => FaceParts[129];
                set => FaceParts[129] = value;
            }

            public static clFacePart Eyes_22
            {
                get => FaceParts[130];
                set => FaceParts[130] = value;
            }

            public static clFacePart Eyes_23
            {
                get => FaceParts[131];
                set => FaceParts[131] = value;
            }

            public static clFacePart Eyes_17
            {
                get => FaceParts[132];
                set => FaceParts[132] = value;
            }

            public static clFacePart Eyes_16
            {
                get => FaceParts[133];
                set => FaceParts[133] = value;
            }

            public static clFacePart Eyes_14
            {
                get => FaceParts[134];
                set => FaceParts[134] = value;
            }

            public static clFacePart Eyes_12
            {
                get => FaceParts[135];
                set => FaceParts[135] = value;
            }

            public static clFacePart Eyes_11
            {
                get => FaceParts[136];
                set => FaceParts[136] = value;
            }

            public static clFacePart Eyes_08
            {
                get => FaceParts[137];
                set => FaceParts[137] = value;
            }

            public static clFacePart Eyes_05
            {
                get => FaceParts[138];
                set => FaceParts[138] = value;
            }

            public static clFacePart Eyes_07
            {
                get => FaceParts[139];
                set => FaceParts[139] = value;
            }

            public static clFacePart Eyes_04
            {
                get => FaceParts[140];
                set => FaceParts[140] = value;
            }

            public static clFacePart Eyes_33
            {
                get => FaceParts[141];
                set => FaceParts[141] = value;
            }

            /// <summary>
            /// Eyes_01 sits at slot 142, twenty-three places into the group. A reader looking for
            /// the first eye entry by suffix would not find it at the start.
            /// </summary>
            public static clFacePart Eyes_01
            {
                get => FaceParts[142];
                set => FaceParts[142] = value;
            }

            public static clFacePart Eyes_26
            {
                get => FaceParts[143];
                set => FaceParts[143] = value;
            }

            public static clFacePart Eyes_21
            {
                get => FaceParts[144];
                set => FaceParts[144] = value;
            }

            public static clFacePart Eyes_24
            {
                get => FaceParts[145];
                set => FaceParts[145] = value;
            }

            /// <summary>
            /// Eyes_40, _41 and _42 close the group at 146 to 148. The same suffixes close the
            /// face-shape group at 172 to 174, and 40 and 42 close the neck group (25, 26) and the
            /// mouth group (54, 55). A repeated suffix names a different slot in each group and
            /// shares no data.
            /// </summary>
            public static clFacePart Eyes_40
            {
                get => FaceParts[146];
                set => FaceParts[146] = value;
            }

            public static clFacePart Eyes_41
            {
                get => FaceParts[147];
                set => FaceParts[147] = value;
            }

            public static clFacePart Eyes_42
            {
                get => FaceParts[148];
                set => FaceParts[148] = value;
            }

            /// <summary>
            /// The ears take slots 149 to 157, nine entries, and their suffixes mostly fall as the
            /// slot rises: 17, 13, 07, 04, 03, 02, then 06, 05, 01.
            /// </summary>
            public static clFacePart Ears_17
            {
                get => FaceParts[149];
                set => FaceParts[149] = value;
            }

            public static clFacePart Ears_13
            {
                get => FaceParts[150];
                set => FaceParts[150] = value;
            }

            public static clFacePart Ears_07
            {
                get => FaceParts[151];
                set => FaceParts[151] = value;
            }

            public static clFacePart Ears_04
            {
                get => FaceParts[152];
                set => FaceParts[152] = value;
            }

            public static clFacePart Ears_03
            {
                get => FaceParts[153];
                set => FaceParts[153] = value;
            }

            public static clFacePart Ears_02
            {
                get => FaceParts[154];
                set => FaceParts[154] = value;
            }

            public static clFacePart Ears_06
            {
                get => FaceParts[155];
                set => FaceParts[155] = value;
            }

            public static clFacePart Ears_05
            {
                get => FaceParts[156];
                set => FaceParts[156] = value;
            }

            public static clFacePart Ears_01
            {
                get => FaceParts[157];
                set => FaceParts[157] = value;
            }

            /// <summary>
            /// The face shapes fill slots 158 to 174, seventeen entries; 158 is 149 plus the nine
            /// ear slots.
            /// </summary>
            public static clFacePart FaceShape_10
            {
                get => FaceParts[158];
                set => FaceParts[158] = value;
            }

            public static clFacePart FaceShape_15
            {
                get => FaceParts[159];
                set => FaceParts[159] = value;
            }

            public static clFacePart FaceShape_13
            {
                get => FaceParts[160];
                set => FaceParts[160] = value;
            }

            public static clFacePart FaceShape_07
            {
                get => FaceParts[161];
                set => FaceParts[161] = value;
            }

            public static clFacePart FaceShape_05
            {
                get => FaceParts[162];
                set => FaceParts[162] = value;
            }

            public static clFacePart FaceShape_03
            {
                get => FaceParts[163];
                set => FaceParts[163] = value;
            }

            public static clFacePart FaceShape_17
            {
                get => FaceParts[164];
                set => FaceParts[164] = value;
            }

            public static clFacePart FaceShape_06
            {
                get => FaceParts[165];
                set => FaceParts[165] = value;
            }

            public static clFacePart FaceShape_01
            {
                get => FaceParts[166];
                set => FaceParts[166] = value;
            }

            public static clFacePart FaceShape_11
            {
                get => FaceParts[167];
                set => FaceParts[167] = value;
            }

            public static clFacePart FaceShape_02
            {
                get => FaceParts[168];
                set => FaceParts[168] = value;
            }

            public static clFacePart FaceShape_16
            {
                get => FaceParts[169];
                set => FaceParts[169] = value;
            }

            public static clFacePart FaceShape_08
            {
                get => FaceParts[170];
                set => FaceParts[170] = value;
            }

            public static clFacePart FaceShape_04
            {
                get => FaceParts[171];
                set => FaceParts[171] = value;
            }

            public static clFacePart FaceShape_40
            {
                get => FaceParts[172];
                set => FaceParts[172] = value;
            }

            public static clFacePart FaceShape_41
            {
                get => FaceParts[173];
                set => FaceParts[173] = value;
            }

            public static clFacePart FaceShape_42
            {
                get => FaceParts[174];
                set => FaceParts[174] = value;
            }

            /// <summary>
            /// Facial hair fills slots 175 to 191, seventeen entries. Its suffixes reach 32
            /// (FacialHair_32 at 185), more than the group's size, so a suffix is not a count or
            /// position.
            /// </summary>
            public static clFacePart FacialHair_01
            {
                get => FaceParts[175];
                set => FaceParts[175] = value;
            }

            public static clFacePart FacialHair_06
            {
                get => FaceParts[176];
                set => FaceParts[176] = value;
            }

            public static clFacePart FacialHair_10
            {
                get => FaceParts[177];
                set => FaceParts[177] = value;
            }

            public static clFacePart FacialHair_16
            {
                get => FaceParts[178];
                set => FaceParts[178] = value;
            }

            public static clFacePart FacialHair_29
            {
                get => FaceParts[179];
                set => FaceParts[179] = value;
            }

            public static clFacePart FacialHair_31
            {
                get => FaceParts[180];
                set => FaceParts[180] = value;
            }

            public static clFacePart FacialHair_22
            {
                get => FaceParts[181];
                set => FaceParts[181] = value;
            }

            public static clFacePart FacialHair_07
            {
                get => FaceParts[182];
                set => FaceParts[182] = value;
            }

            public static clFacePart FacialHair_08
            {
                get => FaceParts[183];
                set => FaceParts[183] = value;
            }

            public static clFacePart FacialHair_15
            {
                get => FaceParts[184];
                set => FaceParts[184] = value;
            }

            public static clFacePart FacialHair_32
            {
                get => FaceParts[185];
                set => FaceParts[185] = value;
            }

            public static clFacePart FacialHair_30
            {
                get => FaceParts[186];
                set => FaceParts[186] = value;
            }

            public static clFacePart FacialHair_04
            {
                get => FaceParts[187];
                set => FaceParts[187] = value;
            }

            public static clFacePart FacialHair_02
            {
                get => FaceParts[188];
                set => FaceParts[188] = value;
            }

            public static clFacePart FacialHair_20
            {
                get => FaceParts[189];
                set => FaceParts[189] = value;
            }

            public static clFacePart FacialHair_17
            {
                get => FaceParts[190];
                set => FaceParts[190] = value;
            }

            public static clFacePart FacialHair_23
            {
                get => FaceParts[191];
                set => FaceParts[191] = value;
            }

            /// <summary>
            /// Hair is the last group, slots 192 to 209, eighteen entries. It starts with Hair_34
            /// before Hair_01 at 193.
            /// </summary>
            public static clFacePart Hair_34
            {
                get => FaceParts[192];
                set => FaceParts[192] = value;
            }

            public static clFacePart Hair_01
            {
                get => FaceParts[193];
                set => FaceParts[193] = value;
            }

            public static clFacePart Hair_02
            {
                get => FaceParts[194];
                set => FaceParts[194] = value;
            }

            public static clFacePart Hair_04
            {
                get => FaceParts[195];
                set => FaceParts[195] = value;
            }

            public static clFacePart Hair_06
            {
                get => FaceParts[196];
                set => FaceParts[196] = value;
            }

            public static clFacePart Hair_31
            {
                get => FaceParts[197];
                set => FaceParts[197] = value;
            }

            public static clFacePart Hair_14
            {
                get => FaceParts[198];
                set => FaceParts[198] = value;
            }

            public static clFacePart Hair_07
            {
                get => FaceParts[199];
                set => FaceParts[199] = value;
            }

            public static clFacePart Hair_05
            {
                get => FaceParts[200];
                set => FaceParts[200] = value;
            }

            public static clFacePart Hair_11
            {
                get => FaceParts[201];
                set => FaceParts[201] = value;
            }

            public static clFacePart Hair_29
            {
                get => FaceParts[202];
                set => FaceParts[202] = value;
            }

            /// <summary>
            /// Hair_28 at 203 follows Hair_29 at 202, a pair whose numbers run backward against
            /// their slots.
            /// </summary>
            public static clFacePart Hair_28
            {
                get => FaceParts[203];
                set => FaceParts[203] = value;
            }

            public static clFacePart Hair_32
            {
                get => FaceParts[204];
                set => FaceParts[204] = value;
            }

            public static clFacePart Hair_15
            {
                get => FaceParts[205];
                set => FaceParts[205] = value;
            }

            public static clFacePart Hair_17
            {
                get => FaceParts[206];
                set => FaceParts[206] = value;
            }

            public static clFacePart Hair_13
            {
                get => FaceParts[207];
                set => FaceParts[207] = value;
            }

            public static clFacePart Hair_26
            {
                get => FaceParts[208];
                set => FaceParts[208] = value;
            }

            /// <summary>
            /// The highest slot mapped here is 209. 209 minus 21, plus 1, gives 189 properties, one
            /// per slot with no gap. That count stays true only while a new property takes the next
            /// free index, 210 if appended here. Whether slot 210 exists depends on how FaceParts
            /// is filled.
            /// </summary>
            public static clFacePart Hair_09
            {
                // Like the other getters, reading Hair_09 creates or loads nothing. It hands back
                // whatever the FaceParts indexer returns for 209 at that moment.
                get => FaceParts[209];
                set => FaceParts[209] = value;
            }
        }
    }
}
