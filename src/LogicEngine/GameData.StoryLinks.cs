/*
 * Wires already-created game content objects to each other at start-up, inside one static method
 * of the partial GameData class. It fills, in this order: the line sequences of stories, excluded
 * characters on dialogue lines, NPC speakers, action-line ability types and their targets, choice
 * targets, dialogue scripts, timer abilities, alternative-line options, color groups and asset
 * lists. Last, it sets text tag IDs and lookup callbacks for rooms, room actions, spire
 * conversations and quest stages. Every step reads and writes the shared static arrays of
 * GameData, so those arrays and every inner slot array must exist before the call. Only references
 * are stored, so objects filled late in the method are still seen through links made early. Each
 * text callback queries TagValues when it is invoked, not when it is attached.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Color = UnityEngine.Color;
using UnityEngine.AddressableAssets;

namespace LogicEngine {
    public static partial class GameData {
        /// <summary>
        /// Fills in the cross-references between story objects that already exist: story line
        /// sequences, speakers, action effects, choice targets, dialogue scripts, timer effects,
        /// color groups, asset lists and localized text lookups. Every array and every slot written
        /// here must already be allocated and large enough. Each assignment stores a reference to a
        /// shared object, so one object can sit in several places at once.
        /// </summary>
        public static void InitValues9()
        {
            // Everything runs inside a single try block. The first exception, such as an index out
            // of range, a null element or a failed cast, skips every assignment after it. The
            // exception is only passed to Error.AddError with its message and stack trace and is
            // not rethrown, so start-up continues with partly linked data.
            try {
				// Each slot takes one element from a typed array, cast to BaseStoryLine. The
				// explicit cast throws at run time if an element cannot convert, and that stops
				// the whole method. Slot order within a story is the order the lines are stored
				// in.
				Stories[18].StoryLines[5] = (BaseStoryLine)NPCLines[37];
				// Story 18 pairs each NPC line with the dialogue line after it: NPCLines[37] with
				// DialogueLines[72], [38] with [73], and so on. All of its NPC lines, 37 to 41,
				// get QuestOriginators[13] as speaker further down. This method starts writing at
				// slot 5, so slots 0 to 4 keep whatever values they already hold.
				Stories[18].StoryLines[6] = (BaseStoryLine)DialogueLines[72];
				Stories[18].StoryLines[7] = (BaseStoryLine)NPCLines[38];
				Stories[18].StoryLines[8] = (BaseStoryLine)DialogueLines[73];
				Stories[18].StoryLines[9] = (BaseStoryLine)NPCLines[39];
				// Slots 10 to 12 hold three plain StoryLines in a row (25, 26, 27) between two NPC
				// and dialogue pairs. The StoryLines array of Stories[18] must have at least 16
				// elements, or the write to slot 15 throws and the catch skips everything after
				// it.
				Stories[18].StoryLines[10] = (BaseStoryLine)StoryLines[25];
				Stories[18].StoryLines[11] = (BaseStoryLine)StoryLines[26];
				Stories[18].StoryLines[12] = (BaseStoryLine)StoryLines[27];
				Stories[18].StoryLines[13] = (BaseStoryLine)NPCLines[40];
				Stories[18].StoryLines[14] = (BaseStoryLine)DialogueLines[74];
				Stories[18].StoryLines[15] = (BaseStoryLine)NPCLines[41];
				// Story 19 ends on a StoryChoices entry. The choice's NextLine targets, set
				// further down, decide where play goes after this story.
				Stories[19].StoryLines[0] = (BaseStoryLine)StoryLines[28];
				// Story 19's speaker lines, NPCLines 48 to 52, all get QuestOriginators[15]
				// further down. Its closing StoryChoices[4] sends the first two choices to
				// ActionLines[9] and [10], and the third to StoryLines[30], a plain story line
				// rather than an action line.
				Stories[19].StoryLines[1] = (BaseStoryLine)StoryLines[29];
				Stories[19].StoryLines[2] = (BaseStoryLine)NPCLines[48];
				Stories[19].StoryLines[3] = (BaseStoryLine)DialogueLines[79];
				Stories[19].StoryLines[4] = (BaseStoryLine)NPCLines[49];
				Stories[19].StoryLines[5] = (BaseStoryLine)DialogueLines[80];
				Stories[19].StoryLines[6] = (BaseStoryLine)NPCLines[50];
				Stories[19].StoryLines[7] = (BaseStoryLine)DialogueLines[81];
				Stories[19].StoryLines[8] = (BaseStoryLine)NPCLines[51];
				Stories[19].StoryLines[9] = (BaseStoryLine)DialogueLines[82];
				Stories[19].StoryLines[10] = (BaseStoryLine)NPCLines[52];
				Stories[19].StoryLines[11] = (BaseStoryLine)StoryChoices[4];
				// Story 20 is mostly narration: after StoryLines[33] come six consecutive dialogue
				// lines, 94 to 99, with no NPC line between them. It closes on StoryChoices[6],
				// whose two choices go to ActionLines[22] and StoryLines[39], and neither choice
				// gets a DrivingForce or required item here.
				Stories[20].StoryLines[0] = (BaseStoryLine)StoryLines[33];
				Stories[20].StoryLines[1] = (BaseStoryLine)DialogueLines[94];
				Stories[20].StoryLines[2] = (BaseStoryLine)DialogueLines[95];
				Stories[20].StoryLines[3] = (BaseStoryLine)DialogueLines[96];
				Stories[20].StoryLines[4] = (BaseStoryLine)DialogueLines[97];
				Stories[20].StoryLines[5] = (BaseStoryLine)DialogueLines[98];
				Stories[20].StoryLines[6] = (BaseStoryLine)DialogueLines[99];
				Stories[20].StoryLines[7] = (BaseStoryLine)StoryChoices[6];
				// Stories 21 and 34 start with the same three objects: StoryLines[46],
				// NPCLines[86] and DialogueLines[150]. A change to any of those objects shows up
				// in both stories.
				Stories[21].StoryLines[0] = (BaseStoryLine)StoryLines[46];
				// After the three objects it shares with story 34, story 21 continues with
				// NPCLines[53] and DialogueLines[87]. Stories[21] is the second option of
				// LinesWithAlternative[0], set near the end of this method.
				Stories[21].StoryLines[1] = (BaseStoryLine)NPCLines[86];
				Stories[21].StoryLines[2] = (BaseStoryLine)DialogueLines[150];
				Stories[21].StoryLines[3] = (BaseStoryLine)NPCLines[53];
				Stories[21].StoryLines[4] = (BaseStoryLine)DialogueLines[87];
				// Story 22 gets a marker in slot 0 as well as its lines. ActionLines[41] refers to
				// the same StoryMarkers[15] object.
				Stories[22].Markers[0] = StoryMarkers[15];
				// Story 22's NPC lines, 54 and 55, are spoken by QuestOriginators[2], the same
				// speaker as every NPC line in stories 21, 23 and 34. Stories[22] is the first
				// option of LinesWithAlternative[0], so story 23 can branch here through that
				// line.
				Stories[22].StoryLines[0] = (BaseStoryLine)StoryLines[31];
				Stories[22].StoryLines[1] = (BaseStoryLine)StoryLines[32];
				Stories[22].StoryLines[2] = (BaseStoryLine)NPCLines[54];
				Stories[22].StoryLines[3] = (BaseStoryLine)DialogueLines[88];
				Stories[22].StoryLines[4] = (BaseStoryLine)NPCLines[55];
				Stories[22].StoryLines[5] = (BaseStoryLine)DialogueLines[89];
				// Story 23 opens with LinesWithAlternative[0]. Its options, Stories[22] and
				// Stories[21], are filled near the end of this method. This is safe because only
				// the object reference is stored here, so the later contents are seen when the
				// line is used.
				Stories[23].StoryLines[0] = (BaseStoryLine)LinesWithAlternative[0];
				// NPCLines 56 to 60 are all given QuestOriginators[2]. Story 23 closes on
				// StoryChoices[5]. There, choice 0 requires Items[92] and leads to ActionLines[5].
				// Choice 1 leads to ActionLines[6], which uses QuestStages[2] with
				// AbilityBases[42], and it gets no requirement here.
				Stories[23].StoryLines[1] = (BaseStoryLine)NPCLines[56];
				Stories[23].StoryLines[2] = (BaseStoryLine)DialogueLines[90];
				Stories[23].StoryLines[3] = (BaseStoryLine)NPCLines[57];
				Stories[23].StoryLines[4] = (BaseStoryLine)DialogueLines[91];
				Stories[23].StoryLines[5] = (BaseStoryLine)NPCLines[58];
				Stories[23].StoryLines[6] = (BaseStoryLine)DialogueLines[92];
				Stories[23].StoryLines[7] = (BaseStoryLine)NPCLines[59];
				Stories[23].StoryLines[8] = (BaseStoryLine)DialogueLines[93];
				Stories[23].StoryLines[9] = (BaseStoryLine)NPCLines[60];
				Stories[23].StoryLines[10] = (BaseStoryLine)StoryChoices[5];
				// Story 24 opens on ActionLines[28], whose four abilities use Items[94],
				// MapModifications[7] and [9], and QuestStages[9]. It has three NPC lines in a
				// row, 61 to 63, all spoken by QuestOriginators[3]. In mid-story, ActionLines[29]
				// adds InterestPointTypes[42] and MapModifications[6] before the closing
				// StoryChoices[7].
				Stories[24].StoryLines[0] = (BaseStoryLine)ActionLines[28];
				Stories[24].StoryLines[1] = (BaseStoryLine)DialogueLines[115];
				Stories[24].StoryLines[2] = (BaseStoryLine)DialogueLines[116];
				Stories[24].StoryLines[3] = (BaseStoryLine)NPCLines[61];
				Stories[24].StoryLines[4] = (BaseStoryLine)NPCLines[62];
				Stories[24].StoryLines[5] = (BaseStoryLine)NPCLines[63];
				Stories[24].StoryLines[6] = (BaseStoryLine)ActionLines[29];
				Stories[24].StoryLines[7] = (BaseStoryLine)DialogueLines[117];
				Stories[24].StoryLines[8] = (BaseStoryLine)DialogueLines[118];
				Stories[24].StoryLines[9] = (BaseStoryLine)StoryChoices[7];
				// Story 25 opens on ActionLines[27], whose only ability slot gets a Type
				// (AbilityBases[92]) and no Object. It has no NPC line and ends on StoryLines[40]
				// rather than a choice, so this sequence itself does not branch.
				Stories[25].StoryLines[0] = (BaseStoryLine)ActionLines[27];
				Stories[25].StoryLines[1] = (BaseStoryLine)DialogueLines[112];
				Stories[25].StoryLines[2] = (BaseStoryLine)DialogueLines[113];
				Stories[25].StoryLines[3] = (BaseStoryLine)DialogueLines[114];
				Stories[25].StoryLines[4] = (BaseStoryLine)StoryLines[40];
				// Story 26 alternates NPCLines 64 to 69 (all QuestOriginators[12]) with
				// DialogueLines 121 to 125. It ends on StoryChoices[8]. That choice's first option
				// jumps to Stories[27], a two-line story, and its second goes to ActionLines[33],
				// which applies MapModifications[10].
				Stories[26].StoryLines[0] = (BaseStoryLine)StoryLines[41];
				Stories[26].StoryLines[1] = (BaseStoryLine)NPCLines[64];
				Stories[26].StoryLines[2] = (BaseStoryLine)DialogueLines[121];
				Stories[26].StoryLines[3] = (BaseStoryLine)NPCLines[65];
				Stories[26].StoryLines[4] = (BaseStoryLine)DialogueLines[122];
				Stories[26].StoryLines[5] = (BaseStoryLine)NPCLines[66];
				Stories[26].StoryLines[6] = (BaseStoryLine)DialogueLines[123];
				Stories[26].StoryLines[7] = (BaseStoryLine)NPCLines[67];
				Stories[26].StoryLines[8] = (BaseStoryLine)DialogueLines[124];
				Stories[26].StoryLines[9] = (BaseStoryLine)NPCLines[68];
				Stories[26].StoryLines[10] = (BaseStoryLine)DialogueLines[125];
				Stories[26].StoryLines[11] = (BaseStoryLine)NPCLines[69];
				Stories[26].StoryLines[12] = (BaseStoryLine)StoryChoices[8];
				// Stories 27, 30, 41, 45 and 49 are two-line stories that end on the same
				// ActionLines[42] object. Any change to that action line affects all of them.
				Stories[27].StoryLines[0] = (BaseStoryLine)ActionLines[32];
				Stories[27].StoryLines[1] = (BaseStoryLine)ActionLines[42];
				// Story 28 is a four-slot story that ends on ActionLines[34], which sets
				// StoryMarkers[13] and uses LootTables[24]. NPCLines[70] continues the
				// QuestOriginators[12] run begun in story 26, so both stories share a speaker.
				Stories[28].StoryLines[0] = (BaseStoryLine)StoryLines[42];
				Stories[28].StoryLines[1] = (BaseStoryLine)NPCLines[70];
				Stories[28].StoryLines[2] = (BaseStoryLine)DialogueLines[126];
				Stories[28].StoryLines[3] = (BaseStoryLine)ActionLines[34];
				// Story 29 is the longest alternating run in this block. NPCLines 71 to 78, all
				// spoken by QuestOriginators[10], interleave with DialogueLines 129 to 135, and
				// slot 16 holds StoryChoices[9]. The array therefore needs at least 17 slots.
				Stories[29].StoryLines[0] = (BaseStoryLine)StoryLines[43];
				Stories[29].StoryLines[1] = (BaseStoryLine)NPCLines[71];
				Stories[29].StoryLines[2] = (BaseStoryLine)DialogueLines[129];
				Stories[29].StoryLines[3] = (BaseStoryLine)NPCLines[72];
				Stories[29].StoryLines[4] = (BaseStoryLine)DialogueLines[130];
				Stories[29].StoryLines[5] = (BaseStoryLine)NPCLines[73];
				Stories[29].StoryLines[6] = (BaseStoryLine)DialogueLines[131];
				Stories[29].StoryLines[7] = (BaseStoryLine)NPCLines[74];
				Stories[29].StoryLines[8] = (BaseStoryLine)DialogueLines[132];
				Stories[29].StoryLines[9] = (BaseStoryLine)NPCLines[75];
				Stories[29].StoryLines[10] = (BaseStoryLine)DialogueLines[133];
				Stories[29].StoryLines[11] = (BaseStoryLine)NPCLines[76];
				Stories[29].StoryLines[12] = (BaseStoryLine)DialogueLines[134];
				Stories[29].StoryLines[13] = (BaseStoryLine)NPCLines[77];
				Stories[29].StoryLines[14] = (BaseStoryLine)DialogueLines[135];
				Stories[29].StoryLines[15] = (BaseStoryLine)NPCLines[78];
				Stories[29].StoryLines[16] = (BaseStoryLine)StoryChoices[9];
				// Story 30 is reached from the first choice of StoryChoices[9]. Its opening
				// ActionLines[36] spawns from SpawnRuleLists[13] through AbilityBases[30] and also
				// carries AbilityBases[75]. It then falls through to the shared ActionLines[42].
				Stories[30].StoryLines[0] = (BaseStoryLine)ActionLines[36];
				Stories[30].StoryLines[1] = (BaseStoryLine)ActionLines[42];
				// Story 31 mirrors story 28: a story line, one NPC and dialogue pair, then an
				// action line with a marker and a loot table. Here the action line uses
				// StoryMarkers[12] and LootTables[25]. NPCLines[79] is the only line spoken by
				// QuestOriginators[11].
				Stories[31].StoryLines[0] = (BaseStoryLine)StoryLines[44];
				Stories[31].StoryLines[1] = (BaseStoryLine)NPCLines[79];
				Stories[31].StoryLines[2] = (BaseStoryLine)DialogueLines[136];
				Stories[31].StoryLines[3] = (BaseStoryLine)ActionLines[37];
				// Story 32 alternates NPCLines 80 to 85, all QuestOriginators[9], with
				// DialogueLines 143 to 147. It ends on StoryChoices[10], the only choice in this
				// method with a RequiredItemType on its third option rather than its first.
				Stories[32].StoryLines[0] = (BaseStoryLine)StoryLines[45];
				Stories[32].StoryLines[1] = (BaseStoryLine)NPCLines[80];
				Stories[32].StoryLines[2] = (BaseStoryLine)DialogueLines[143];
				Stories[32].StoryLines[3] = (BaseStoryLine)NPCLines[81];
				Stories[32].StoryLines[4] = (BaseStoryLine)DialogueLines[144];
				Stories[32].StoryLines[5] = (BaseStoryLine)NPCLines[82];
				Stories[32].StoryLines[6] = (BaseStoryLine)DialogueLines[145];
				Stories[32].StoryLines[7] = (BaseStoryLine)NPCLines[83];
				Stories[32].StoryLines[8] = (BaseStoryLine)DialogueLines[146];
				Stories[32].StoryLines[9] = (BaseStoryLine)NPCLines[84];
				Stories[32].StoryLines[10] = (BaseStoryLine)DialogueLines[147];
				Stories[32].StoryLines[11] = (BaseStoryLine)NPCLines[85];
				Stories[32].StoryLines[12] = (BaseStoryLine)StoryChoices[10];
				// Story 33 ends on ActionLines[43] instead of the shared ActionLines[42] used by
				// the other two-line stories.
				Stories[33].StoryLines[0] = (BaseStoryLine)ActionLines[39];
				Stories[33].StoryLines[1] = (BaseStoryLine)ActionLines[43];
				// Every NPC line in story 34 is spoken by QuestOriginators[2]: NPCLines[86],
				// shared with story 21, and NPCLines 87 to 96. The story fills slots 0 to 22, so
				// its StoryLines array needs at least 23 elements.
				Stories[34].StoryLines[0] = (BaseStoryLine)StoryLines[46];
				Stories[34].StoryLines[1] = (BaseStoryLine)NPCLines[86];
				Stories[34].StoryLines[2] = (BaseStoryLine)DialogueLines[150];
				Stories[34].StoryLines[3] = (BaseStoryLine)NPCLines[87];
				Stories[34].StoryLines[4] = (BaseStoryLine)DialogueLines[151];
				Stories[34].StoryLines[5] = (BaseStoryLine)NPCLines[88];
				Stories[34].StoryLines[6] = (BaseStoryLine)DialogueLines[152];
				Stories[34].StoryLines[7] = (BaseStoryLine)NPCLines[89];
				Stories[34].StoryLines[8] = (BaseStoryLine)DialogueLines[153];
				Stories[34].StoryLines[9] = (BaseStoryLine)NPCLines[90];
				Stories[34].StoryLines[10] = (BaseStoryLine)DialogueLines[154];
				Stories[34].StoryLines[11] = (BaseStoryLine)NPCLines[91];
				Stories[34].StoryLines[12] = (BaseStoryLine)DialogueLines[155];
				Stories[34].StoryLines[13] = (BaseStoryLine)NPCLines[92];
				Stories[34].StoryLines[14] = (BaseStoryLine)DialogueLines[156];
				Stories[34].StoryLines[15] = (BaseStoryLine)NPCLines[93];
				Stories[34].StoryLines[16] = (BaseStoryLine)DialogueLines[157];
				Stories[34].StoryLines[17] = (BaseStoryLine)NPCLines[94];
				Stories[34].StoryLines[18] = (BaseStoryLine)DialogueLines[158];
				Stories[34].StoryLines[19] = (BaseStoryLine)NPCLines[95];
				Stories[34].StoryLines[20] = (BaseStoryLine)DialogueLines[159];
				Stories[34].StoryLines[21] = (BaseStoryLine)NPCLines[96];
				// Story 34 ends on ActionLines[41], not on a choice. That action line's abilities
				// reference QuestStages[9] and StoryMarkers[15].
				Stories[34].StoryLines[22] = (BaseStoryLine)ActionLines[41];
				// Story 35 opens straight on a dialogue line, with no StoryLines entry first.
				// NPCLines 121 to 123 are spoken by QuestOriginators[3]. It ends on
				// ActionLines[55], which applies QuestStages[10] through AbilityBases[42].
				Stories[35].StoryLines[0] = (BaseStoryLine)DialogueLines[196];
				Stories[35].StoryLines[1] = (BaseStoryLine)NPCLines[121];
				Stories[35].StoryLines[2] = (BaseStoryLine)DialogueLines[197];
				Stories[35].StoryLines[3] = (BaseStoryLine)NPCLines[122];
				Stories[35].StoryLines[4] = (BaseStoryLine)DialogueLines[198];
				Stories[35].StoryLines[5] = (BaseStoryLine)NPCLines[123];
				Stories[35].StoryLines[6] = (BaseStoryLine)ActionLines[55];
				// Only some stories get a Biome here. Stories without one keep whatever value they
				// already had.
				Stories[35].Biome = Biomes[26];
				// Story 36 has the same shape as story 35, with dialogue first, three NPC lines by
				// QuestOriginators[3] and a closing action line, and it uses the same Biomes[26].
				// Its ActionLines[53] applies QuestStages[11] instead of [10].
				Stories[36].StoryLines[0] = (BaseStoryLine)DialogueLines[188];
				Stories[36].StoryLines[1] = (BaseStoryLine)NPCLines[116];
				Stories[36].StoryLines[2] = (BaseStoryLine)DialogueLines[189];
				Stories[36].StoryLines[3] = (BaseStoryLine)NPCLines[117];
				Stories[36].StoryLines[4] = (BaseStoryLine)DialogueLines[190];
				Stories[36].StoryLines[5] = (BaseStoryLine)NPCLines[118];
				Stories[36].StoryLines[6] = (BaseStoryLine)ActionLines[53];
				Stories[36].Biome = Biomes[26];
				// Story 37 follows the same dialogue-first shape, but no Biome is written for it
				// here. It ends on ActionLines[54], which applies MapModifications[3] and uses
				// InterestPointTypes[96].
				Stories[37].StoryLines[0] = (BaseStoryLine)DialogueLines[191];
				Stories[37].StoryLines[1] = (BaseStoryLine)NPCLines[119];
				Stories[37].StoryLines[2] = (BaseStoryLine)DialogueLines[192];
				Stories[37].StoryLines[3] = (BaseStoryLine)NPCLines[120];
				Stories[37].StoryLines[4] = (BaseStoryLine)ActionLines[54];
				// Story 38's NPCLines 97 to 100 are spoken by QuestOriginators[7]. Story 40 uses
				// the same speaker and the same Biomes[16]. The story ends on StoryLines[48]
				// rather than a choice.
				Stories[38].StoryLines[0] = (BaseStoryLine)StoryLines[47];
				Stories[38].StoryLines[1] = (BaseStoryLine)NPCLines[97];
				Stories[38].StoryLines[2] = (BaseStoryLine)DialogueLines[162];
				Stories[38].StoryLines[3] = (BaseStoryLine)NPCLines[98];
				Stories[38].StoryLines[4] = (BaseStoryLine)DialogueLines[163];
				Stories[38].StoryLines[5] = (BaseStoryLine)NPCLines[99];
				Stories[38].StoryLines[6] = (BaseStoryLine)DialogueLines[164];
				Stories[38].StoryLines[7] = (BaseStoryLine)NPCLines[100];
				Stories[38].StoryLines[8] = (BaseStoryLine)StoryLines[48];
				Stories[38].Biome = Biomes[16];
				// Story 39 opens with two plain story lines, then alternates NPCLines 101 to 108
				// (all QuestOriginators[8]) with dialogue. It closes with StoryLines[51] followed
				// by StoryChoices[11], whose options go to ActionLines[45] and [46].
				Stories[39].StoryLines[0] = (BaseStoryLine)StoryLines[49];
				Stories[39].StoryLines[1] = (BaseStoryLine)StoryLines[50];
				Stories[39].StoryLines[2] = (BaseStoryLine)NPCLines[101];
				Stories[39].StoryLines[3] = (BaseStoryLine)DialogueLines[165];
				Stories[39].StoryLines[4] = (BaseStoryLine)NPCLines[102];
				Stories[39].StoryLines[5] = (BaseStoryLine)DialogueLines[166];
				Stories[39].StoryLines[6] = (BaseStoryLine)NPCLines[103];
				Stories[39].StoryLines[7] = (BaseStoryLine)DialogueLines[167];
				Stories[39].StoryLines[8] = (BaseStoryLine)NPCLines[104];
				Stories[39].StoryLines[9] = (BaseStoryLine)DialogueLines[168];
				Stories[39].StoryLines[10] = (BaseStoryLine)NPCLines[105];
				Stories[39].StoryLines[11] = (BaseStoryLine)DialogueLines[169];
				Stories[39].StoryLines[12] = (BaseStoryLine)NPCLines[106];
				Stories[39].StoryLines[13] = (BaseStoryLine)DialogueLines[170];
				Stories[39].StoryLines[14] = (BaseStoryLine)NPCLines[107];
				Stories[39].StoryLines[15] = (BaseStoryLine)DialogueLines[171];
				Stories[39].StoryLines[16] = (BaseStoryLine)NPCLines[108];
				Stories[39].StoryLines[17] = (BaseStoryLine)StoryLines[51];
				Stories[39].StoryLines[18] = (BaseStoryLine)StoryChoices[11];
				Stories[39].Biome = Biomes[5];
				// StoryChoices[12], which ends story 40, offers ActionLines[47] or a jump to the
				// two-line Stories[41]. ActionLines[47] uses Items[92] with AbilityBases[74], the
				// same pair as ActionLines[5].
				Stories[40].StoryLines[0] = (BaseStoryLine)StoryLines[52];
				Stories[40].StoryLines[1] = (BaseStoryLine)NPCLines[109];
				Stories[40].StoryLines[2] = (BaseStoryLine)DialogueLines[172];
				Stories[40].StoryLines[3] = (BaseStoryLine)NPCLines[110];
				Stories[40].StoryLines[4] = (BaseStoryLine)DialogueLines[173];
				Stories[40].StoryLines[5] = (BaseStoryLine)NPCLines[111];
				Stories[40].StoryLines[6] = (BaseStoryLine)StoryLines[53];
				Stories[40].StoryLines[7] = (BaseStoryLine)StoryChoices[12];
				Stories[40].Biome = Biomes[16];
				Stories[41].StoryLines[0] = (BaseStoryLine)ActionLines[48];
				Stories[41].StoryLines[1] = (BaseStoryLine)ActionLines[42];
				// Biomes[5] is shared by stories 39, 42, 43 and 44. Story 42's NPCLines 112 to 115
				// are spoken by QuestOriginators[6]. It closes on StoryChoices[13], which leads to
				// ActionLines[49] or Stories[45].
				Stories[42].StoryLines[0] = (BaseStoryLine)StoryLines[54];
				Stories[42].StoryLines[1] = (BaseStoryLine)NPCLines[112];
				Stories[42].StoryLines[2] = (BaseStoryLine)DialogueLines[182];
				Stories[42].StoryLines[3] = (BaseStoryLine)NPCLines[113];
				Stories[42].StoryLines[4] = (BaseStoryLine)DialogueLines[183];
				Stories[42].StoryLines[5] = (BaseStoryLine)NPCLines[114];
				Stories[42].StoryLines[6] = (BaseStoryLine)DialogueLines[184];
				Stories[42].StoryLines[7] = (BaseStoryLine)NPCLines[115];
				Stories[42].StoryLines[8] = (BaseStoryLine)StoryChoices[13];
				Stories[42].Biome = Biomes[5];
				// Story 43 is short: two story lines around one dialogue line, then
				// StoryChoices[14]. Its options lead to ActionLines[51], which has five ability
				// slots, or to Stories[44].
				Stories[43].StoryLines[0] = (BaseStoryLine)StoryLines[55];
				Stories[43].StoryLines[1] = (BaseStoryLine)DialogueLines[185];
				Stories[43].StoryLines[2] = (BaseStoryLine)StoryLines[56];
				Stories[43].StoryLines[3] = (BaseStoryLine)StoryChoices[14];
				Stories[43].Biome = Biomes[5];
				// Story 44 is reached from the second option of StoryChoices[14]. It opens on
				// ActionLines[52], which sets StoryMarkers[19] and applies MapModifications[0],
				// and it ends on a dialogue line with no choice or action after it.
				Stories[44].StoryLines[0] = (BaseStoryLine)ActionLines[52];
				Stories[44].StoryLines[1] = (BaseStoryLine)DialogueLines[186];
				Stories[44].StoryLines[2] = (BaseStoryLine)DialogueLines[187];
				Stories[44].Biome = Biomes[5];
				Stories[45].StoryLines[0] = (BaseStoryLine)ActionLines[50];
				Stories[45].StoryLines[1] = (BaseStoryLine)ActionLines[42];
				// Story 46 uses NPCLines 125 and 126, the only lines spoken by
				// QuestOriginators[5]. It shares Biomes[26] with stories 35 and 36.
				Stories[46].StoryLines[0] = (BaseStoryLine)StoryLines[60];
				Stories[46].StoryLines[1] = (BaseStoryLine)NPCLines[125];
				Stories[46].StoryLines[2] = (BaseStoryLine)DialogueLines[201];
				Stories[46].StoryLines[3] = (BaseStoryLine)NPCLines[126];
				Stories[46].StoryLines[4] = (BaseStoryLine)StoryLines[61];
				Stories[46].Biome = Biomes[26];
				// Story 47 is the only story given Biomes[25] here. Its StoryChoices[15] has three
				// options, and each gets a different DrivingForce: Stories[48], ActionLines[57]
				// (which starts the timer chain) and Stories[49].
				Stories[47].StoryLines[0] = (BaseStoryLine)StoryLines[57];
				Stories[47].StoryLines[1] = (BaseStoryLine)StoryLines[58];
				Stories[47].StoryLines[2] = (BaseStoryLine)StoryLines[59];
				Stories[47].StoryLines[3] = (BaseStoryLine)NPCLines[124];
				Stories[47].StoryLines[4] = (BaseStoryLine)StoryChoices[15];
				Stories[47].Biome = Biomes[25];
				// Story 48 is two action lines. ActionLines[56] carries AbilityBases[86] and sets
				// StoryMarkers[16]. ActionLines[59] then uses LootTables[60]. It does not end on
				// the shared ActionLines[42].
				Stories[48].StoryLines[0] = (BaseStoryLine)ActionLines[56];
				Stories[48].StoryLines[1] = (BaseStoryLine)ActionLines[59];
				Stories[49].StoryLines[0] = (BaseStoryLine)ActionLines[58];
				Stories[49].StoryLines[1] = (BaseStoryLine)ActionLines[42];
				// Stories 50, 51 and 52 form a chain through timers. ActionLines[57] references
				// TimerMarkers[0], whose ability points at Stories[50]. Story 50 ends on
				// StoryChoices[16]. That choice's second option, ActionLines[61], references
				// TimerMarkers[1], which points at Stories[51]. Story 51's StoryChoices[17] has
				// ActionLines[63], which references TimerMarkers[2] and so Stories[52].
				Stories[50].StoryLines[0] = (BaseStoryLine)StoryLines[62];
				Stories[50].StoryLines[1] = (BaseStoryLine)ActionLines[64];
				Stories[50].StoryLines[2] = (BaseStoryLine)NPCLines[127];
				Stories[50].StoryLines[3] = (BaseStoryLine)DialogueLines[206];
				Stories[50].StoryLines[4] = (BaseStoryLine)StoryChoices[16];
				// Story 51 has the same shape as story 50: a story line, an action line using
				// AbilityBases[95] on a ConditionToken, an NPC line by QuestOriginators[4], a
				// dialogue line excluding UniqueCharacters[0], and a choice. Only the
				// ConditionToken differs: [19] in story 50 and [2] here.
				Stories[51].StoryLines[0] = (BaseStoryLine)StoryLines[64];
				Stories[51].StoryLines[1] = (BaseStoryLine)ActionLines[65];
				Stories[51].StoryLines[2] = (BaseStoryLine)NPCLines[128];
				Stories[51].StoryLines[3] = (BaseStoryLine)DialogueLines[207];
				Stories[51].StoryLines[4] = (BaseStoryLine)StoryChoices[17];
				// Story 52 ends on StoryLines[68] rather than a choice, so the timer chain through
				// stories 50 and 51 ends here. NPCLines 129 to 133 are all QuestOriginators[4],
				// and DialogueLines 208 to 212 all exclude UniqueCharacters[0].
				Stories[52].StoryLines[0] = (BaseStoryLine)StoryLines[66];
				Stories[52].StoryLines[1] = (BaseStoryLine)StoryLines[67];
				Stories[52].StoryLines[2] = (BaseStoryLine)DialogueLines[208];
				Stories[52].StoryLines[3] = (BaseStoryLine)NPCLines[129];
				Stories[52].StoryLines[4] = (BaseStoryLine)DialogueLines[209];
				Stories[52].StoryLines[5] = (BaseStoryLine)NPCLines[130];
				Stories[52].StoryLines[6] = (BaseStoryLine)DialogueLines[210];
				Stories[52].StoryLines[7] = (BaseStoryLine)NPCLines[131];
				Stories[52].StoryLines[8] = (BaseStoryLine)DialogueLines[211];
				Stories[52].StoryLines[9] = (BaseStoryLine)NPCLines[132];
				Stories[52].StoryLines[10] = (BaseStoryLine)DialogueLines[212];
				Stories[52].StoryLines[11] = (BaseStoryLine)NPCLines[133];
				Stories[52].StoryLines[12] = (BaseStoryLine)StoryLines[68];
				// Story 53 uses DialogueLines[218] and [219]. Script[38] uses the same two objects
				// further down.
				Stories[53].StoryLines[0] = (BaseStoryLine)StoryLines[72];
				// Story 53 ends on NPCLines[134], the only NPC line given QuestOriginators[1].
				// Slots 2 and 3 hold dialogue objects that Script[38] also uses, so a change to
				// those lines shows in both places.
				Stories[53].StoryLines[1] = (BaseStoryLine)StoryLines[73];
				Stories[53].StoryLines[2] = (BaseStoryLine)DialogueLines[218];
				Stories[53].StoryLines[3] = (BaseStoryLine)DialogueLines[219];
				Stories[53].StoryLines[4] = (BaseStoryLine)NPCLines[134];

				// Only slot 0 of each ExcludeCharacters array is written. Lines 49 to 51 exclude
				// UniqueCharacters[1], and lines 206 to 212 exclude UniqueCharacters[0].
				DialogueLines[49].ExcludeCharacters[0] = UniqueCharacters[1];
				// Each write indexes into an ExcludeCharacters array that must already exist with
				// at least one element. A null or empty array throws, and the catch then skips
				// every later assignment, including all speakers and abilities.
				DialogueLines[50].ExcludeCharacters[0] = UniqueCharacters[1];
				DialogueLines[51].ExcludeCharacters[0] = UniqueCharacters[1];
				// DialogueLines 206 to 212 are the dialogue lines placed in stories 50, 51 and 52
				// above, so those stories all exclude the same character.
				DialogueLines[206].ExcludeCharacters[0] = UniqueCharacters[0];
				// Only slot 0 is written, so a line needing a second excluded character would need
				// its ExcludeCharacters array sized for it before this method runs.
				DialogueLines[207].ExcludeCharacters[0] = UniqueCharacters[0];
				DialogueLines[208].ExcludeCharacters[0] = UniqueCharacters[0];
				DialogueLines[209].ExcludeCharacters[0] = UniqueCharacters[0];
				DialogueLines[210].ExcludeCharacters[0] = UniqueCharacters[0];
				DialogueLines[211].ExcludeCharacters[0] = UniqueCharacters[0];
				DialogueLines[212].ExcludeCharacters[0] = UniqueCharacters[0];
				// Speakers are assigned in runs of consecutive NPCLines indices. Each NPCLines
				// index should point to the originator that speaks it in the story sequences
				// above. For example, NPCLines 37 to 41 in story 18 all use QuestOriginators[13].
				NPCLines[0].NPC = QuestOriginators[19];
				// NPCLines 0 to 4 get QuestOriginators[19], and the run switches to [20] at index
				// 5. Because speakers are tied to indices, inserting an NPC line in the middle
				// would shift every run after it.
				NPCLines[1].NPC = QuestOriginators[19];
				NPCLines[2].NPC = QuestOriginators[19];
				NPCLines[3].NPC = QuestOriginators[19];
				NPCLines[4].NPC = QuestOriginators[19];
				NPCLines[5].NPC = QuestOriginators[20];
				NPCLines[6].NPC = QuestOriginators[20];
				NPCLines[7].NPC = QuestOriginators[20];
				// QuestOriginators[3] speaks in three separate runs: NPCLines 8 to 12, 61 to 63 in
				// story 24, and 116 to 123 in stories 35 to 37. A speaker is not limited to one
				// contiguous block.
				NPCLines[8].NPC = QuestOriginators[3];
				NPCLines[9].NPC = QuestOriginators[3];
				NPCLines[10].NPC = QuestOriginators[3];
				NPCLines[11].NPC = QuestOriginators[3];
				NPCLines[12].NPC = QuestOriginators[3];
				// QuestOriginators[17] also speaks in two runs, NPCLines 13 and 14 and then 22 to
				// 28, with runs for [13] and [18] between them.
				NPCLines[13].NPC = QuestOriginators[17];
				NPCLines[14].NPC = QuestOriginators[17];
				// QuestOriginators[13] covers NPCLines 15 to 17 and 35 to 41. The later run is the
				// one placed in story 18 above.
				NPCLines[15].NPC = QuestOriginators[13];
				NPCLines[16].NPC = QuestOriginators[13];
				NPCLines[17].NPC = QuestOriginators[13];
				NPCLines[18].NPC = QuestOriginators[18];
				NPCLines[19].NPC = QuestOriginators[18];
				NPCLines[20].NPC = QuestOriginators[18];
				NPCLines[21].NPC = QuestOriginators[18];
				NPCLines[22].NPC = QuestOriginators[17];
				NPCLines[23].NPC = QuestOriginators[17];
				NPCLines[24].NPC = QuestOriginators[17];
				NPCLines[25].NPC = QuestOriginators[17];
				NPCLines[26].NPC = QuestOriginators[17];
				NPCLines[27].NPC = QuestOriginators[17];
				NPCLines[28].NPC = QuestOriginators[17];
				NPCLines[29].NPC = QuestOriginators[16];
				NPCLines[30].NPC = QuestOriginators[16];
				NPCLines[31].NPC = QuestOriginators[16];
				NPCLines[32].NPC = QuestOriginators[16];
				NPCLines[33].NPC = QuestOriginators[16];
				NPCLines[34].NPC = QuestOriginators[16];
				NPCLines[35].NPC = QuestOriginators[13];
				NPCLines[36].NPC = QuestOriginators[13];
				NPCLines[37].NPC = QuestOriginators[13];
				NPCLines[38].NPC = QuestOriginators[13];
				NPCLines[39].NPC = QuestOriginators[13];
				NPCLines[40].NPC = QuestOriginators[13];
				NPCLines[41].NPC = QuestOriginators[13];
				// NPCLines 42 to 47 all get QuestOriginators[14], and 48 to 52, used in story 19,
				// switch to [15].
				NPCLines[42].NPC = QuestOriginators[14];
				NPCLines[43].NPC = QuestOriginators[14];
				NPCLines[44].NPC = QuestOriginators[14];
				NPCLines[45].NPC = QuestOriginators[14];
				NPCLines[46].NPC = QuestOriginators[14];
				NPCLines[47].NPC = QuestOriginators[14];
				NPCLines[48].NPC = QuestOriginators[15];
				NPCLines[49].NPC = QuestOriginators[15];
				NPCLines[50].NPC = QuestOriginators[15];
				NPCLines[51].NPC = QuestOriginators[15];
				NPCLines[52].NPC = QuestOriginators[15];
				// QuestOriginators[2] speaks NPCLines 53 to 60 and 86 to 96, which cover stories
				// 21, 22, 23 and 34.
				NPCLines[53].NPC = QuestOriginators[2];
				NPCLines[54].NPC = QuestOriginators[2];
				NPCLines[55].NPC = QuestOriginators[2];
				NPCLines[56].NPC = QuestOriginators[2];
				NPCLines[57].NPC = QuestOriginators[2];
				NPCLines[58].NPC = QuestOriginators[2];
				NPCLines[59].NPC = QuestOriginators[2];
				NPCLines[60].NPC = QuestOriginators[2];
				NPCLines[61].NPC = QuestOriginators[3];
				NPCLines[62].NPC = QuestOriginators[3];
				NPCLines[63].NPC = QuestOriginators[3];
				NPCLines[64].NPC = QuestOriginators[12];
				NPCLines[65].NPC = QuestOriginators[12];
				NPCLines[66].NPC = QuestOriginators[12];
				NPCLines[67].NPC = QuestOriginators[12];
				NPCLines[68].NPC = QuestOriginators[12];
				NPCLines[69].NPC = QuestOriginators[12];
				NPCLines[70].NPC = QuestOriginators[12];
				// NPCLines 71 to 78 are every speaker line of story 29, so that whole conversation
				// has one speaker, QuestOriginators[10].
				NPCLines[71].NPC = QuestOriginators[10];
				NPCLines[72].NPC = QuestOriginators[10];
				NPCLines[73].NPC = QuestOriginators[10];
				NPCLines[74].NPC = QuestOriginators[10];
				NPCLines[75].NPC = QuestOriginators[10];
				NPCLines[76].NPC = QuestOriginators[10];
				NPCLines[77].NPC = QuestOriginators[10];
				NPCLines[78].NPC = QuestOriginators[10];
				NPCLines[79].NPC = QuestOriginators[11];
				// NPCLines[79] alone gets QuestOriginators[11], and 80 to 85, the speaker lines of
				// story 32, get [9].
				NPCLines[80].NPC = QuestOriginators[9];
				NPCLines[81].NPC = QuestOriginators[9];
				NPCLines[82].NPC = QuestOriginators[9];
				NPCLines[83].NPC = QuestOriginators[9];
				NPCLines[84].NPC = QuestOriginators[9];
				NPCLines[85].NPC = QuestOriginators[9];
				// NPCLines[86] speaks in both stories 21 and 34, so its speaker is shared by both.
				NPCLines[86].NPC = QuestOriginators[2];
				NPCLines[87].NPC = QuestOriginators[2];
				NPCLines[88].NPC = QuestOriginators[2];
				NPCLines[89].NPC = QuestOriginators[2];
				NPCLines[90].NPC = QuestOriginators[2];
				NPCLines[91].NPC = QuestOriginators[2];
				NPCLines[92].NPC = QuestOriginators[2];
				NPCLines[93].NPC = QuestOriginators[2];
				NPCLines[94].NPC = QuestOriginators[2];
				NPCLines[95].NPC = QuestOriginators[2];
				NPCLines[96].NPC = QuestOriginators[2];
				// QuestOriginators[7] speaks NPCLines 97 to 100 (story 38) and 109 to 111 (story
				// 40). The [8] run for story 39 sits between them.
				NPCLines[97].NPC = QuestOriginators[7];
				NPCLines[98].NPC = QuestOriginators[7];
				NPCLines[99].NPC = QuestOriginators[7];
				NPCLines[100].NPC = QuestOriginators[7];
				NPCLines[101].NPC = QuestOriginators[8];
				NPCLines[102].NPC = QuestOriginators[8];
				NPCLines[103].NPC = QuestOriginators[8];
				NPCLines[104].NPC = QuestOriginators[8];
				NPCLines[105].NPC = QuestOriginators[8];
				NPCLines[106].NPC = QuestOriginators[8];
				NPCLines[107].NPC = QuestOriginators[8];
				NPCLines[108].NPC = QuestOriginators[8];
				NPCLines[109].NPC = QuestOriginators[7];
				NPCLines[110].NPC = QuestOriginators[7];
				NPCLines[111].NPC = QuestOriginators[7];
				// NPCLines 112 to 115 are story 42's speaker lines, all given QuestOriginators[6].
				NPCLines[112].NPC = QuestOriginators[6];
				NPCLines[113].NPC = QuestOriginators[6];
				NPCLines[114].NPC = QuestOriginators[6];
				NPCLines[115].NPC = QuestOriginators[6];
				NPCLines[116].NPC = QuestOriginators[3];
				NPCLines[117].NPC = QuestOriginators[3];
				NPCLines[118].NPC = QuestOriginators[3];
				NPCLines[119].NPC = QuestOriginators[3];
				NPCLines[120].NPC = QuestOriginators[3];
				NPCLines[121].NPC = QuestOriginators[3];
				NPCLines[122].NPC = QuestOriginators[3];
				NPCLines[123].NPC = QuestOriginators[3];
				// QuestOriginators[4] covers NPCLines[124] and then 127 to 133, split by 125 and
				// 126, which belong to [5]. So the [4] assignments are not one contiguous run.
				NPCLines[124].NPC = QuestOriginators[4];
				NPCLines[125].NPC = QuestOriginators[5];
				NPCLines[126].NPC = QuestOriginators[5];
				NPCLines[127].NPC = QuestOriginators[4];
				NPCLines[128].NPC = QuestOriginators[4];
				NPCLines[129].NPC = QuestOriginators[4];
				NPCLines[130].NPC = QuestOriginators[4];
				NPCLines[131].NPC = QuestOriginators[4];
				NPCLines[132].NPC = QuestOriginators[4];
				NPCLines[133].NPC = QuestOriginators[4];
				// This is the last speaker assignment. The NPCLines array must have at least 135
				// elements, or this write throws and no ability, choice, script or text setup
				// below runs.
				NPCLines[134].NPC = QuestOriginators[1];
				// Each action line has an Abilities array. Every slot gets a Type taken from
				// AbilityBases and, for some types, an Object. Slots that receive only a Type keep
				// whatever Object they already had. The same AbilityBases index is used with
				// objects of different kinds, for example index 28 with LootTables and with Items.
				ActionLines[0].Abilities[0].Type = AbilityBases[42];
                // AbilityBases[42] and AbilityBases[102] are always paired with a QuestStages
                // object in this method. ActionLines[0] and [1] apply the two different types to
                // the same QuestStages[1].
                ActionLines[0].Abilities[0].Object = QuestStages[1];
                ActionLines[1].Abilities[0].Type = AbilityBases[102];
                ActionLines[1].Abilities[0].Object = QuestStages[1];
                // AbilityBases[28] takes a LootTables object here, and elsewhere an Items object.
                // The Object field must therefore accept several content kinds.
                ActionLines[2].Abilities[0].Type = AbilityBases[28];
                ActionLines[2].Abilities[0].Object = LootTables[6];
                // ActionLines[3] gets only a Type. It is the second option of StoryChoices[0],
                // between ActionLines[2] (a loot table) and ActionLines[4] (an essence).
                ActionLines[3].Abilities[0].Type = AbilityBases[99];
                ActionLines[4].Abilities[0].Type = AbilityBases[68];
                // AbilityBases[68] is always paired with Essences when an Object is set:
                // Essences[0] here and in ActionLines[38], and Essences 0, 1 and 2 in
                // ActionLines[51].
                ActionLines[4].Abilities[0].Object = Essences[0];
                ActionLines[5].Abilities[0].Type = AbilityBases[74];
                // ActionLines[5] uses two slots, so its Abilities array needs at least two
                // elements. The same pairing, AbilityBases[74] on one item and then
                // AbilityBases[28] on Items[69], appears again in ActionLines[22] with Items[77].
                ActionLines[5].Abilities[0].Object = Items[92];
                ActionLines[5].Abilities[1].Type = AbilityBases[28];
                ActionLines[5].Abilities[1].Object = Items[69];
                // ActionLines[6] is the second option of StoryChoices[5], the alternative to
                // ActionLines[5] for players who do not meet that choice's item requirement.
                ActionLines[6].Abilities[0].Type = AbilityBases[42];
                ActionLines[6].Abilities[0].Object = QuestStages[2];
                // ActionLines 7 and 8 differ only in the loot table, LootTables[17] against [16].
                // Neither is a choice target set in this method.
                ActionLines[7].Abilities[0].Type = AbilityBases[28];
                ActionLines[7].Abilities[0].Object = LootTables[17];
                ActionLines[8].Abilities[0].Type = AbilityBases[28];
                ActionLines[8].Abilities[0].Object = LootTables[16];
                // ActionLines 9 and 10 receive only a Type. StoryChoices[4] points its first two
                // choices at them.
                ActionLines[9].Abilities[0].Type = AbilityBases[68];
                ActionLines[10].Abilities[0].Type = AbilityBases[68];
                // ActionLines 12 and 13 are set up identically: the same type in slot 0 and the
                // same spawn party in slot 1.
                ActionLines[12].Abilities[0].Type = AbilityBases[75];
                // Slot 1 is written, so the Abilities arrays of ActionLines 12 and 13 must have at
                // least two elements. AbilityBases[30] takes a spawn party here, but a
                // SpawnRuleLists or Creatures object in other action lines.
                ActionLines[12].Abilities[1].Type = AbilityBases[30];
                ActionLines[12].Abilities[1].Object = CreatureSpawnParties[20];
                ActionLines[13].Abilities[0].Type = AbilityBases[75];
                ActionLines[13].Abilities[1].Type = AbilityBases[30];
                ActionLines[13].Abilities[1].Object = CreatureSpawnParties[20];
                // AbilityBases[87] is paired only with StoryMarkers or TimerMarkers in this
                // method, for example StoryMarkers 3 to 8, 11 to 13, 15 to 20 and TimerMarkers 0
                // to 3. A new marker-setting ability would follow the same pairing.
                ActionLines[14].Abilities[0].Type = AbilityBases[87];
				// ActionLines 14, 15 and 16 differ only in the StoryMarker used in slot 0. They
				// are the three targets of StoryChoices[3].
				ActionLines[14].Abilities[0].Object = StoryMarkers[3];
                // All three targets of StoryChoices[3] give the same second ability,
                // AbilityBases[28] with Items[80]. Whichever choice is taken, only the marker set
                // in slot 0 differs.
                ActionLines[14].Abilities[1].Type = AbilityBases[28];
                ActionLines[14].Abilities[1].Object = Items[80];
                ActionLines[15].Abilities[0].Type = AbilityBases[87];
                ActionLines[15].Abilities[0].Object = StoryMarkers[4];
                ActionLines[15].Abilities[1].Type = AbilityBases[28];
                ActionLines[15].Abilities[1].Object = Items[80];
                ActionLines[16].Abilities[0].Type = AbilityBases[87];
                ActionLines[16].Abilities[0].Object = StoryMarkers[5];
                ActionLines[16].Abilities[1].Type = AbilityBases[28];
                ActionLines[16].Abilities[1].Object = Items[80];
                // ActionLines 17 and 18 differ in which MapModification, QuestStage and
                // StoryMarker they use. They are the first two targets of StoryChoices[1].
                ActionLines[17].Abilities[0].Type = AbilityBases[102];
                ActionLines[17].Abilities[0].Object = QuestStages[4];
                ActionLines[17].Abilities[1].Type = AbilityBases[82];
                ActionLines[17].Abilities[1].Object = MapModifications[19];
                // In slot 2, ActionLines[17] applies QuestStages[5] and ActionLines[18] applies
                // QuestStages[6], both with AbilityBases[42]. Slot 3 gets AbilityBases[75] with no
                // Object, and slot 4 sets the marker. Each Abilities array needs five elements.
                ActionLines[17].Abilities[2].Type = AbilityBases[42];
                ActionLines[17].Abilities[2].Object = QuestStages[5];
                ActionLines[17].Abilities[3].Type = AbilityBases[75];
                ActionLines[17].Abilities[4].Type = AbilityBases[87];
                ActionLines[17].Abilities[4].Object = StoryMarkers[6];
                ActionLines[18].Abilities[0].Type = AbilityBases[102];
                ActionLines[18].Abilities[0].Object = QuestStages[4];
                ActionLines[18].Abilities[1].Type = AbilityBases[82];
                ActionLines[18].Abilities[1].Object = MapModifications[20];
                ActionLines[18].Abilities[2].Type = AbilityBases[42];
                ActionLines[18].Abilities[2].Object = QuestStages[6];
                ActionLines[18].Abilities[3].Type = AbilityBases[75];
                ActionLines[18].Abilities[4].Type = AbilityBases[87];
                ActionLines[18].Abilities[4].Object = StoryMarkers[8];
                // ActionLines[19] has the same first two slot types as 17 and 18, using
                // MapModifications[18], but a different slot order. The marker is in slot 2, and
                // slot 3 spawns from SpawnRuleLists[39].
                ActionLines[19].Abilities[0].Type = AbilityBases[102];
                ActionLines[19].Abilities[0].Object = QuestStages[4];
                ActionLines[19].Abilities[1].Type = AbilityBases[82];
                ActionLines[19].Abilities[1].Object = MapModifications[18];
                ActionLines[19].Abilities[2].Type = AbilityBases[87];
                ActionLines[19].Abilities[2].Object = StoryMarkers[7];
                ActionLines[19].Abilities[3].Type = AbilityBases[30];
                ActionLines[19].Abilities[3].Object = SpawnRuleLists[39];
                // ActionLines[20] gets a marker as well as an ability whose object is Stories[8].
                // It is one of the options of LinesWithAlternative[1].
                ActionLines[20].Markers[0] = StoryMarkers[8];
                // AbilityBases[83] is always paired with a Stories object here: Stories[8] in this
                // slot, and Stories 50, 51 and 52 in TimerMarkers 0 to 2.
                ActionLines[20].Abilities[0].Type = AbilityBases[83];
                ActionLines[20].Abilities[0].Object = Stories[8];
                // ActionLines[21] is the other option of LinesWithAlternative[1]. It only applies
                // InterestPointTypes[96] through AbilityBases[64], while ActionLines[20] sets
                // StoryMarkers[8] and references Stories[8].
                ActionLines[21].Abilities[0].Type = AbilityBases[64];
                ActionLines[21].Abilities[0].Object = InterestPointTypes[96];
                ActionLines[22].Abilities[0].Type = AbilityBases[74];
                ActionLines[22].Abilities[0].Object = Items[77];
                ActionLines[22].Abilities[1].Type = AbilityBases[28];
                ActionLines[22].Abilities[1].Object = Items[69];
                // ActionLines 24, 25 and 26 write the same first three slots:
                // MapModifications[21], Items[95] and InterestPointTypes[96].
                ActionLines[24].Abilities[0].Type = AbilityBases[82];
                ActionLines[24].Abilities[0].Object = MapModifications[21];
                ActionLines[24].Abilities[1].Type = AbilityBases[28];
                ActionLines[24].Abilities[1].Object = Items[95];
                ActionLines[24].Abilities[2].Type = AbilityBases[64];
                ActionLines[24].Abilities[2].Object = InterestPointTypes[96];
                ActionLines[24].Abilities[3].Type = AbilityBases[87];
                // ActionLines 24 and 26 point at TimerMarkers[3], which is configured near the end
                // of this method. ActionLines[25] has the same first three abilities but no timer
                // slot.
                ActionLines[24].Abilities[3].Object = TimerMarkers[3];
                ActionLines[25].Abilities[0].Type = AbilityBases[82];
                ActionLines[25].Abilities[0].Object = MapModifications[21];
                ActionLines[25].Abilities[1].Type = AbilityBases[28];
                ActionLines[25].Abilities[1].Object = Items[95];
                ActionLines[25].Abilities[2].Type = AbilityBases[64];
                ActionLines[25].Abilities[2].Object = InterestPointTypes[96];
                ActionLines[26].Abilities[0].Type = AbilityBases[82];
                ActionLines[26].Abilities[0].Object = MapModifications[21];
                ActionLines[26].Abilities[1].Type = AbilityBases[28];
                ActionLines[26].Abilities[1].Object = Items[95];
                ActionLines[26].Abilities[2].Type = AbilityBases[64];
                ActionLines[26].Abilities[2].Object = InterestPointTypes[96];
                ActionLines[26].Abilities[3].Type = AbilityBases[87];
                ActionLines[26].Abilities[3].Object = TimerMarkers[3];
                // ActionLines[27] opens story 25 and carries only AbilityBases[92]. It is the only
                // use of that type in this method.
                ActionLines[27].Abilities[0].Type = AbilityBases[92];
                // ActionLines[28] opens story 24. It applies QuestStages[9] through
                // AbilityBases[102], while ActionLines[41], which ends story 34, applies the same
                // stage through AbilityBases[42].
                ActionLines[28].Abilities[0].Type = AbilityBases[28];
                ActionLines[28].Abilities[0].Object = Items[94];
                ActionLines[28].Abilities[1].Type = AbilityBases[82];
                ActionLines[28].Abilities[1].Object = MapModifications[7];
                ActionLines[28].Abilities[2].Type = AbilityBases[82];
                ActionLines[28].Abilities[2].Object = MapModifications[9];
                ActionLines[28].Abilities[3].Type = AbilityBases[102];
                ActionLines[28].Abilities[3].Object = QuestStages[9];
                // ActionLines[29] sits in the middle of story 24, between the NPC lines and the
                // closing dialogue. Its two abilities use InterestPointTypes[42] and
                // MapModifications[6].
                ActionLines[29].Abilities[0].Type = AbilityBases[64];
                ActionLines[29].Abilities[0].Object = InterestPointTypes[42];
                ActionLines[29].Abilities[1].Type = AbilityBases[82];
                ActionLines[29].Abilities[1].Object = MapModifications[6];
                // In every choice that sets RequiredItemType here, the target action line has
                // AbilityBases[74] in slot 0 with that same item. Items[92] goes with
                // ActionLines[5], Items[93] with this line, and Items[38] with ActionLines[40].
                ActionLines[30].Abilities[0].Type = AbilityBases[74];
                ActionLines[30].Abilities[0].Object = Items[93];
                ActionLines[30].Abilities[1].Type = AbilityBases[82];
                ActionLines[30].Abilities[1].Object = MapModifications[8];
                ActionLines[30].Abilities[2].Type = AbilityBases[64];
                ActionLines[30].Abilities[2].Object = InterestPointTypes[96];
                // ActionLines[31] is the second option of StoryChoices[7]. It applies only
                // InterestPointTypes[96], without the item and map modification of
                // ActionLines[30].
                ActionLines[31].Abilities[0].Type = AbilityBases[64];
                ActionLines[31].Abilities[0].Object = InterestPointTypes[96];
                // ActionLines[32] opens story 27. ActionLines[50] opens story 45 with the same
                // shape: AbilityBases[72] on a LocationTypes object (17 here, 22 there), then
                // AbilityBases[30] on a SpawnRuleLists object.
                ActionLines[32].Abilities[0].Type = AbilityBases[72];
                ActionLines[32].Abilities[0].Object = LocationTypes[17];
                ActionLines[32].Abilities[1].Type = AbilityBases[30];
                ActionLines[32].Abilities[1].Object = SpawnRuleLists[15];
                // ActionLines[33] is the second option of StoryChoices[8] and only applies
                // MapModifications[10].
                ActionLines[33].Abilities[0].Type = AbilityBases[82];
                ActionLines[33].Abilities[0].Object = MapModifications[10];
                // ActionLines[34] ends story 28, and ActionLines[37] ends story 31. They follow
                // the same marker-then-loot-table layout with different indices.
                ActionLines[34].Abilities[0].Type = AbilityBases[87];
                ActionLines[34].Abilities[0].Object = StoryMarkers[13];
                ActionLines[34].Abilities[1].Type = AbilityBases[28];
                ActionLines[34].Abilities[1].Object = LootTables[24];
                // ActionLines[35] is the second option of StoryChoices[9], the alternative to
                // jumping to Stories[30]. It applies MapModifications[13] and
                // InterestPointTypes[52].
                ActionLines[35].Abilities[0].Type = AbilityBases[82];
                ActionLines[35].Abilities[0].Object = MapModifications[13];
                ActionLines[35].Abilities[1].Type = AbilityBases[64];
                ActionLines[35].Abilities[1].Object = InterestPointTypes[52];
                // ActionLines[36] puts the spawn in slot 0 and AbilityBases[75] in slot 1.
                // ActionLines[48] and [58] put AbilityBases[75] first, so the slot order differs
                // between these action lines.
                ActionLines[36].Abilities[0].Type = AbilityBases[30];
                ActionLines[36].Abilities[0].Object = SpawnRuleLists[13];
                ActionLines[36].Abilities[1].Type = AbilityBases[75];
                ActionLines[37].Abilities[0].Type = AbilityBases[87];
                ActionLines[37].Abilities[0].Object = StoryMarkers[12];
                ActionLines[37].Abilities[1].Type = AbilityBases[28];
                ActionLines[37].Abilities[1].Object = LootTables[25];
                // ActionLines[38] is the first option of StoryChoices[10]. It uses Items[82] with
                // AbilityBases[28] and Essences[0] with AbilityBases[68].
                ActionLines[38].Abilities[0].Type = AbilityBases[28];
                ActionLines[38].Abilities[0].Object = Items[82];
                ActionLines[38].Abilities[1].Type = AbilityBases[68];
                ActionLines[38].Abilities[1].Object = Essences[0];
                // ActionLines[39] opens story 33. It spawns CreatureSpawnParties[0] and applies
                // MapModifications[14], which ActionLines[40] also applies.
                ActionLines[39].Abilities[0].Type = AbilityBases[30];
                ActionLines[39].Abilities[0].Object = CreatureSpawnParties[0];
                ActionLines[39].Abilities[1].Type = AbilityBases[82];
                ActionLines[39].Abilities[1].Object = MapModifications[14];
                ActionLines[39].Abilities[2].Type = AbilityBases[75];
                ActionLines[40].Abilities[0].Type = AbilityBases[74];
                ActionLines[40].Abilities[0].Object = Items[38];
                ActionLines[40].Abilities[1].Type = AbilityBases[82];
                ActionLines[40].Abilities[1].Object = MapModifications[14];
                ActionLines[40].Abilities[2].Type = AbilityBases[87];
                ActionLines[40].Abilities[2].Object = StoryMarkers[11];
                // ActionLines[41] ends story 34. The StoryMarkers[15] it sets is also stored in
                // Stories[22].Markers[0], so both hold the same marker object.
                ActionLines[41].Abilities[0].Type = AbilityBases[42];
                ActionLines[41].Abilities[0].Object = QuestStages[9];
                ActionLines[41].Abilities[1].Type = AbilityBases[87];
                ActionLines[41].Abilities[1].Object = StoryMarkers[15];
                // ActionLines 42 and 43 carry only a Type (AbilityBases[89] and [90]). Because
                // ActionLines[42] closes five different stories, changing its ability changes how
                // all of them end.
                ActionLines[42].Abilities[0].Type = AbilityBases[89];
                ActionLines[43].Abilities[0].Type = AbilityBases[90];
                ActionLines[44].Abilities[0].Type = AbilityBases[64];
                // InterestPointTypes[96] is the object for AbilityBases[64] in many action lines,
                // including 21, 24, 25, 26, 30, 31, 44 and 54.
                ActionLines[44].Abilities[0].Object = InterestPointTypes[96];
                // ActionLines[45] is the first option of StoryChoices[11]. It uses AbilityBases[5]
                // on ConditionTokens[2], the token that ActionLines[65] uses with
                // AbilityBases[95].
                ActionLines[45].Abilities[0].Type = AbilityBases[5];
                ActionLines[45].Abilities[0].Object = ConditionTokens[2];
                ActionLines[45].Abilities[1].Type = AbilityBases[87];
                ActionLines[45].Abilities[1].Object = StoryMarkers[18];
                ActionLines[45].Abilities[2].Type = AbilityBases[82];
                ActionLines[45].Abilities[2].Object = MapModifications[5];
                // ActionLines[46] is the other option of StoryChoices[11]. It only applies
                // MapModifications[4].
                ActionLines[46].Abilities[0].Type = AbilityBases[82];
                ActionLines[46].Abilities[0].Object = MapModifications[4];
                ActionLines[47].Abilities[0].Type = AbilityBases[74];
                ActionLines[47].Abilities[0].Object = Items[92];
                // ActionLines[48] opens story 41 and spawns from SpawnRuleLists[12] in slot 1.
                ActionLines[48].Abilities[0].Type = AbilityBases[75];
                ActionLines[48].Abilities[1].Type = AbilityBases[30];
                ActionLines[48].Abilities[1].Object = SpawnRuleLists[12];
                // ActionLines[49] is the first option of StoryChoices[13]. It applies
                // MapModifications[1], which ActionLines[51] also applies in its slot 2.
                ActionLines[49].Abilities[0].Type = AbilityBases[28];
                ActionLines[49].Abilities[0].Object = LootTables[61];
                ActionLines[49].Abilities[1].Type = AbilityBases[82];
                ActionLines[49].Abilities[1].Object = MapModifications[1];
                ActionLines[50].Abilities[0].Type = AbilityBases[72];
                ActionLines[50].Abilities[0].Object = LocationTypes[22];
                ActionLines[50].Abilities[1].Type = AbilityBases[30];
                ActionLines[50].Abilities[1].Object = SpawnRuleLists[3];
                // ActionLines[51] fills five slots, so its Abilities array needs at least five
                // elements. It applies AbilityBases[68] three times, with Essences 0, 1 and 2, in
                // slots 0, 3 and 4.
                ActionLines[51].Abilities[0].Type = AbilityBases[68];
                ActionLines[51].Abilities[0].Object = Essences[0];
                ActionLines[51].Abilities[1].Type = AbilityBases[87];
                ActionLines[51].Abilities[1].Object = StoryMarkers[20];
                ActionLines[51].Abilities[2].Type = AbilityBases[82];
                ActionLines[51].Abilities[2].Object = MapModifications[1];
                ActionLines[51].Abilities[3].Type = AbilityBases[68];
                ActionLines[51].Abilities[3].Object = Essences[1];
                ActionLines[51].Abilities[4].Type = AbilityBases[68];
                ActionLines[51].Abilities[4].Object = Essences[2];
                // ActionLines[52] opens story 44 and is reached through the second option of
                // StoryChoices[14].
                ActionLines[52].Abilities[0].Type = AbilityBases[87];
                ActionLines[52].Abilities[0].Object = StoryMarkers[19];
                ActionLines[52].Abilities[1].Type = AbilityBases[82];
                ActionLines[52].Abilities[1].Object = MapModifications[0];
                // ActionLines[53] ends story 36 with QuestStages[11], and ActionLines[55] ends
                // story 35 with QuestStages[10]. Both use AbilityBases[42].
                ActionLines[53].Abilities[0].Type = AbilityBases[42];
                ActionLines[53].Abilities[0].Object = QuestStages[11];
                ActionLines[54].Abilities[0].Type = AbilityBases[82];
                ActionLines[54].Abilities[0].Object = MapModifications[3];
                ActionLines[54].Abilities[1].Type = AbilityBases[64];
                ActionLines[54].Abilities[1].Object = InterestPointTypes[96];
                ActionLines[55].Abilities[0].Type = AbilityBases[42];
                ActionLines[55].Abilities[0].Object = QuestStages[10];
                // ActionLines[56] sets StoryMarkers[16] and ActionLines[57] sets StoryMarkers[17].
                // ActionLines 60 and 62 use the same two markers with AbilityBases 88 and 87.
                ActionLines[56].Abilities[0].Type = AbilityBases[86];
                // ActionLines[56] opens story 48. Its slot 1 sets StoryMarkers[16], the marker
                // that ActionLines 60 and 62 later set again in their slot 2.
                ActionLines[56].Abilities[1].Type = AbilityBases[87];
                ActionLines[56].Abilities[1].Object = StoryMarkers[16];
                ActionLines[57].Abilities[0].Type = AbilityBases[94];
                ActionLines[57].Abilities[1].Type = AbilityBases[87];
                // TimerMarkers[0] is set here as an ability object. Its own abilities, which point
                // at Stories[50], are filled further down.
                ActionLines[57].Abilities[1].Object = TimerMarkers[0];
                ActionLines[57].Abilities[2].Type = AbilityBases[87];
                ActionLines[57].Abilities[2].Object = StoryMarkers[17];
                // ActionLines[58] opens story 49. Here AbilityBases[30] takes a Creatures object
                // rather than a spawn party or rule list.
                ActionLines[58].Abilities[0].Type = AbilityBases[75];
                ActionLines[58].Abilities[1].Type = AbilityBases[30];
                ActionLines[58].Abilities[1].Object = Creatures[5];
                // ActionLines[59] ends story 48 and uses LootTables[60]. ActionLines[49] uses the
                // neighbouring LootTables[61].
                ActionLines[59].Abilities[0].Type = AbilityBases[28];
                ActionLines[59].Abilities[0].Object = LootTables[60];
                // ActionLines 60 and 62 have identical ability lists. They are reached from
                // StoryChoices[16] and StoryChoices[17].
                ActionLines[60].Abilities[0].Type = AbilityBases[91];
                ActionLines[60].Abilities[1].Type = AbilityBases[88];
                ActionLines[60].Abilities[1].Object = StoryMarkers[17];
                ActionLines[60].Abilities[2].Type = AbilityBases[87];
                ActionLines[60].Abilities[2].Object = StoryMarkers[16];
                // ActionLines[61] has one ability, which references TimerMarkers[1]. Reaching it
                // through StoryChoices[16] is what continues the timer chain toward story 51.
                ActionLines[61].Abilities[0].Type = AbilityBases[87];
                ActionLines[61].Abilities[0].Object = TimerMarkers[1];
                ActionLines[62].Abilities[0].Type = AbilityBases[91];
                ActionLines[62].Abilities[1].Type = AbilityBases[88];
                ActionLines[62].Abilities[1].Object = StoryMarkers[17];
                ActionLines[62].Abilities[2].Type = AbilityBases[87];
                ActionLines[62].Abilities[2].Object = StoryMarkers[16];
                // ActionLines[63] references TimerMarkers[2] in the same way, which continues the
                // chain to story 52 through StoryChoices[17].
                ActionLines[63].Abilities[0].Type = AbilityBases[87];
                ActionLines[63].Abilities[0].Object = TimerMarkers[2];
                // ActionLines 64 and 65 sit in stories 50 and 51 and differ only in the
                // ConditionToken they use.
                ActionLines[64].Abilities[0].Type = AbilityBases[95];
                ActionLines[64].Abilities[0].Object = ConditionTokens[19];
                ActionLines[65].Abilities[0].Type = AbilityBases[95];
                ActionLines[65].Abilities[0].Object = ConditionTokens[2];

                // Each choice gets a NextLine, which can be an action line, a story or a plain
                // story line, plus an optional DrivingForce. A choice with no DrivingForce
                // assigned here keeps its existing value.
                StoryChoices[0].Choices[0].NextLine = ActionLines[2];
                StoryChoices[0].Choices[0].DrivingForce = DrivingForces[2];
                StoryChoices[0].Choices[1].NextLine = ActionLines[3];
                StoryChoices[0].Choices[1].DrivingForce = DrivingForces[1];
                StoryChoices[0].Choices[2].NextLine = ActionLines[4];
                StoryChoices[0].Choices[2].DrivingForce = DrivingForces[0];

                // The third option of StoryChoices[1] is a whole story, Stories[11], assigned
                // without a cast. NextLine therefore accepts a Stories element as well as an
                // action line.
                StoryChoices[1].Choices[0].NextLine = ActionLines[17];
                StoryChoices[1].Choices[0].DrivingForce = DrivingForces[1];
                StoryChoices[1].Choices[1].NextLine = ActionLines[18];
                StoryChoices[1].Choices[1].DrivingForce = DrivingForces[0];
                StoryChoices[1].Choices[2].NextLine = Stories[11];
                StoryChoices[1].Choices[2].DrivingForce = DrivingForces[2];

                // Neither option of StoryChoices[2] gets a DrivingForce or a required item here.
                // Both jump directly to a story, Stories[14] or [15].
                StoryChoices[2].Choices[0].NextLine = Stories[14];
                StoryChoices[2].Choices[1].NextLine = Stories[15];

                // StoryChoices[3] offers ActionLines 14, 15 and 16, which set StoryMarkers 3, 4
                // and 5 respectively.
                StoryChoices[3].Choices[0].NextLine = ActionLines[14];
                StoryChoices[3].Choices[0].DrivingForce = DrivingForces[1];
                StoryChoices[3].Choices[1].NextLine = ActionLines[15];
                StoryChoices[3].Choices[1].DrivingForce = DrivingForces[0];
                StoryChoices[3].Choices[2].NextLine = ActionLines[16];
                StoryChoices[3].Choices[2].DrivingForce = DrivingForces[2];

                // StoryChoices[4] closes story 19. Its third option returns to a plain StoryLines
                // entry instead of an action line.
                StoryChoices[4].Choices[0].NextLine = ActionLines[9];
                StoryChoices[4].Choices[0].DrivingForce = DrivingForces[1];
                StoryChoices[4].Choices[1].NextLine = ActionLines[10];
                StoryChoices[4].Choices[1].DrivingForce = DrivingForces[0];
                StoryChoices[4].Choices[2].NextLine = StoryLines[30];
                StoryChoices[4].Choices[2].DrivingForce = DrivingForces[2];

                // The required item matches the item used by the target action line:
                // ActionLines[5] uses Items[92] in slot 0. If one changes, the other should change
                // with it.
                StoryChoices[5].Choices[0].NextLine = ActionLines[5];
                StoryChoices[5].Choices[0].RequiredItemType = Items[92];
                StoryChoices[5].Choices[1].NextLine = ActionLines[6];

                // StoryChoices[6] closes story 20. ActionLines[22] uses Items[77] with
                // AbilityBases[74], but no RequiredItemType is set on this choice.
                StoryChoices[6].Choices[0].NextLine = ActionLines[22];
                StoryChoices[6].Choices[1].NextLine = StoryLines[39];

                StoryChoices[7].Choices[0].NextLine = ActionLines[30];
                // Items[93] is required here, and ActionLines[30] uses the same item in slot 0.
                StoryChoices[7].Choices[0].RequiredItemType = Items[93];
                StoryChoices[7].Choices[1].NextLine = ActionLines[31];

                // StoryChoices[8] closes story 26. Its first option jumps to the two-line
                // Stories[27], which ends on the shared ActionLines[42].
                StoryChoices[8].Choices[0].NextLine = Stories[27];
                StoryChoices[8].Choices[0].DrivingForce = DrivingForces[1];
                StoryChoices[8].Choices[1].NextLine = ActionLines[33];
                StoryChoices[8].Choices[1].DrivingForce = DrivingForces[0];

                // StoryChoices[9] closes story 29. Only its first option gets a DrivingForce here.
                StoryChoices[9].Choices[0].NextLine = Stories[30];
                StoryChoices[9].Choices[0].DrivingForce = DrivingForces[2];
                StoryChoices[9].Choices[1].NextLine = ActionLines[35];

                // StoryChoices[10] closes story 32 and offers three outcomes: an essence reward, a
                // jump to Stories[33], or the item-gated ActionLines[40].
                StoryChoices[10].Choices[0].NextLine = ActionLines[38];
                StoryChoices[10].Choices[0].DrivingForce = DrivingForces[2];
                StoryChoices[10].Choices[1].NextLine = Stories[33];
                StoryChoices[10].Choices[1].DrivingForce = DrivingForces[0];
                StoryChoices[10].Choices[2].NextLine = ActionLines[40];
                StoryChoices[10].Choices[2].DrivingForce = DrivingForces[1];
                // Items[38] is required here, and ActionLines[40] uses the same item in slot 0.
                StoryChoices[10].Choices[2].RequiredItemType = Items[38];

                // StoryChoices[11] closes story 39, and only its first option gets a DrivingForce.
                StoryChoices[11].Choices[0].NextLine = ActionLines[45];
                StoryChoices[11].Choices[0].DrivingForce = DrivingForces[0];
                StoryChoices[11].Choices[1].NextLine = ActionLines[46];

                // StoryChoices[12] closes story 40. ActionLines[47] uses Items[92], but no
                // required item is set on this option.
                StoryChoices[12].Choices[0].NextLine = ActionLines[47];
                StoryChoices[12].Choices[0].DrivingForce = DrivingForces[1];
                StoryChoices[12].Choices[1].NextLine = Stories[41];
                StoryChoices[12].Choices[1].DrivingForce = DrivingForces[2];

                // StoryChoices[13] closes story 42. Its second option, Stories[45], ends on
                // ActionLines[42].
                StoryChoices[13].Choices[0].NextLine = ActionLines[49];
                StoryChoices[13].Choices[0].DrivingForce = DrivingForces[0];
                StoryChoices[13].Choices[1].NextLine = Stories[45];

                // StoryChoices[14] closes story 43. Both of its options get a DrivingForce.
                StoryChoices[14].Choices[0].NextLine = ActionLines[51];
                StoryChoices[14].Choices[0].DrivingForce = DrivingForces[2];
                StoryChoices[14].Choices[1].NextLine = Stories[44];
                StoryChoices[14].Choices[1].DrivingForce = DrivingForces[1];

                // StoryChoices[15] closes story 47. Its middle option, ActionLines[57], references
                // TimerMarkers[0] and so starts the chain into stories 50 to 52.
                StoryChoices[15].Choices[0].NextLine = Stories[48];
                StoryChoices[15].Choices[0].DrivingForce = DrivingForces[1];
                StoryChoices[15].Choices[1].NextLine = ActionLines[57];
                StoryChoices[15].Choices[1].DrivingForce = DrivingForces[0];
                StoryChoices[15].Choices[2].NextLine = Stories[49];
                StoryChoices[15].Choices[2].DrivingForce = DrivingForces[2];

                // StoryChoices[16] and [17] close stories 50 and 51. In each, the first option
                // leads to an action line with identical abilities, and the second leads to the
                // timer that starts the next story.
                StoryChoices[16].Choices[0].NextLine = ActionLines[60];
                StoryChoices[16].Choices[1].NextLine = ActionLines[61];

                StoryChoices[17].Choices[0].NextLine = ActionLines[62];
                StoryChoices[17].Choices[1].NextLine = ActionLines[63];
            	// Script line order is the order in which lines are stored, and it does not have
            	// to follow DialogueLines indices. Script[0] stores them in reverse, from index 2
            	// down to 0.
            	Script[0].Lines[0] = DialogueLines[2];
            	Script[0].Lines[1] = DialogueLines[1];
            	Script[0].Lines[2] = DialogueLines[0];

            	// Scripts 1 to 7 take DialogueLines 3 to 22 in ascending order, three per script
            	// except Script[2], which has two. Each Lines array must be at least as long as
            	// the highest slot written.
            	Script[1].Lines[0] = DialogueLines[3];
            	Script[1].Lines[1] = DialogueLines[4];
            	Script[1].Lines[2] = DialogueLines[5];

            	Script[2].Lines[0] = DialogueLines[6];
            	Script[2].Lines[1] = DialogueLines[7];

            	Script[3].Lines[0] = DialogueLines[8];
            	Script[3].Lines[1] = DialogueLines[9];
            	Script[3].Lines[2] = DialogueLines[10];

            	Script[4].Lines[0] = DialogueLines[11];
            	Script[4].Lines[1] = DialogueLines[12];
            	Script[4].Lines[2] = DialogueLines[13];

            	Script[5].Lines[0] = DialogueLines[14];
            	Script[5].Lines[1] = DialogueLines[15];
            	Script[5].Lines[2] = DialogueLines[16];

            	Script[6].Lines[0] = DialogueLines[17];
            	Script[6].Lines[1] = DialogueLines[18];
            	Script[6].Lines[2] = DialogueLines[19];

            	Script[7].Lines[0] = DialogueLines[20];
            	Script[7].Lines[1] = DialogueLines[21];
            	Script[7].Lines[2] = DialogueLines[22];

            	// From here on, script index and dialogue index no longer rise together. Script[9]
            	// uses DialogueLines 100 and 101, Script[10] uses 68 and 69, and Script[13] uses
            	// 60 and 61.
            	Script[9].Lines[0] = DialogueLines[100];
            	Script[9].Lines[1] = DialogueLines[101];

            	Script[10].Lines[0] = DialogueLines[68];
            	Script[10].Lines[1] = DialogueLines[69];

            	Script[11].Lines[0] = DialogueLines[83];
            	Script[11].Lines[1] = DialogueLines[84];

            	Script[12].Lines[0] = DialogueLines[85];
            	Script[12].Lines[1] = DialogueLines[86];

            	Script[13].Lines[0] = DialogueLines[60];
            	Script[13].Lines[1] = DialogueLines[61];

            	// Script[14] is the script that TimerMarkers[3] plays through AbilityBases[84]
            	// further down, so editing its lines changes what that timer shows.
            	Script[14].Lines[0] = DialogueLines[47];
            	Script[14].Lines[1] = DialogueLines[48];

            	Script[15].Lines[0] = DialogueLines[102];
            	Script[15].Lines[1] = DialogueLines[103];

            	Script[16].Lines[0] = DialogueLines[104];
            	Script[16].Lines[1] = DialogueLines[105];

            	// Script[17] is the longest script here, with four dialogue lines, 106 to 109.
            	Script[17].Lines[0] = DialogueLines[106];
            	Script[17].Lines[1] = DialogueLines[107];
            	Script[17].Lines[2] = DialogueLines[108];
            	Script[17].Lines[3] = DialogueLines[109];

            	Script[18].Lines[0] = DialogueLines[110];
            	Script[18].Lines[1] = DialogueLines[111];

            	Script[19].Lines[0] = DialogueLines[119];
            	Script[19].Lines[1] = DialogueLines[120];

            	Script[20].Lines[0] = DialogueLines[127];
            	Script[20].Lines[1] = DialogueLines[128];

            	// Scripts 21, 22, 24, 25, 26, 28, 32 and 35 each hold a single dialogue line.
            	Script[21].Lines[0] = DialogueLines[137];

            	Script[22].Lines[0] = DialogueLines[138];

            	Script[23].Lines[0] = DialogueLines[139];
            	Script[23].Lines[1] = DialogueLines[140];
            	Script[23].Lines[2] = DialogueLines[141];

            	Script[24].Lines[0] = DialogueLines[142];

            	Script[25].Lines[0] = DialogueLines[148];

            	Script[26].Lines[0] = DialogueLines[149];

            	Script[27].Lines[0] = DialogueLines[160];
            	Script[27].Lines[1] = DialogueLines[161];

            	Script[28].Lines[0] = DialogueLines[174];

            	Script[29].Lines[0] = DialogueLines[175];
            	Script[29].Lines[1] = DialogueLines[176];

            	Script[30].Lines[0] = DialogueLines[177];
            	Script[30].Lines[1] = DialogueLines[178];

            	Script[31].Lines[0] = DialogueLines[179];
            	Script[31].Lines[1] = DialogueLines[180];

            	Script[32].Lines[0] = DialogueLines[181];

            	// Script[33] uses DialogueLines 199 and 200, while the later Scripts 34 and 35 use
            	// the lower indices 193 to 195.
            	Script[33].Lines[0] = DialogueLines[199];
            	Script[33].Lines[1] = DialogueLines[200];

            	Script[34].Lines[0] = DialogueLines[193];
            	Script[34].Lines[1] = DialogueLines[194];

            	Script[35].Lines[0] = DialogueLines[195];

            	Script[36].Lines[0] = DialogueLines[202];
            	Script[36].Lines[1] = DialogueLines[203];

            	Script[37].Lines[0] = DialogueLines[204];
            	Script[37].Lines[1] = DialogueLines[205];

            	// Script[38] reuses the DialogueLines[218] and [219] objects that also appear in
            	// story 53.
            	Script[38].Lines[0] = DialogueLines[218];
            	Script[38].Lines[1] = DialogueLines[219];

                // TimerMarkers 0, 1 and 2 each start one of Stories 50, 51 and 52 through
                // AbilityBases[83]. They are set by ActionLines 57, 61 and 63.
                TimerMarkers[0].Abilities[0].Type = AbilityBases[83];
                TimerMarkers[0].Abilities[0].Object = Stories[50];

                // TimerMarkers[1] is referenced by ActionLines[61], which is reached from the
                // second option of StoryChoices[16].
                TimerMarkers[1].Abilities[0].Type = AbilityBases[83];
                TimerMarkers[1].Abilities[0].Object = Stories[51];

                TimerMarkers[2].Abilities[0].Type = AbilityBases[83];
                TimerMarkers[2].Abilities[0].Object = Stories[52];

                // TimerMarkers[3] has three abilities. It plays Script[14], references
                // QuestStages[7], and applies MapModifications[20], the same modification that
                // ActionLines[18] uses.
                TimerMarkers[3].Abilities[0].Type = AbilityBases[84];
                // AbilityBases[84] appears only here and takes a Script object. TimerMarkers[3] is
                // referenced by ActionLines 24 and 26, so both lead to Script[14].
                TimerMarkers[3].Abilities[0].Object = Script[14];
                // Slot 1 applies QuestStages[7] through AbilityBases[42], the same type-and-object
                // pairing used by ActionLines 0, 6, 17, 18, 41, 53 and 55.
                TimerMarkers[3].Abilities[1].Type = AbilityBases[42];
                TimerMarkers[3].Abilities[1].Object = QuestStages[7];
                TimerMarkers[3].Abilities[2].Type = AbilityBases[82];
                TimerMarkers[3].Abilities[2].Object = MapModifications[20];

                // The order of slots here is the order in which the options are offered to
                // whatever picks between them.
                LinesWithAlternative[0].LinesToChoose[0] = (BaseStoryLine)Stories[22];
                LinesWithAlternative[0].LinesToChoose[1] = (BaseStoryLine)Stories[21];

                // LinesWithAlternative[1] offers two action lines, while LinesWithAlternative[0]
                // offers two stories. The cast to BaseStoryLine lets both kinds fill the same
                // LinesToChoose array.
                LinesWithAlternative[1].LinesToChoose[0] = (BaseStoryLine)ActionLines[20];
                LinesWithAlternative[1].LinesToChoose[1] = (BaseStoryLine)ActionLines[21];

                    // Colors are grouped by contiguous index: 0 to 25 use ColorTypes[2], 26 to 47
                    // use ColorTypes[0], and 48 to 59 use ColorTypes[1]. Adding a color inside a
                    // range shifts those boundaries.
                    Colors[0].ColorType = ColorTypes[2];
                    Colors[1].ColorType = ColorTypes[2];
                    Colors[2].ColorType = ColorTypes[2];
                    Colors[3].ColorType = ColorTypes[2];
                    Colors[4].ColorType = ColorTypes[2];
                    Colors[5].ColorType = ColorTypes[2];
                    Colors[6].ColorType = ColorTypes[2];
                    Colors[7].ColorType = ColorTypes[2];
                    Colors[8].ColorType = ColorTypes[2];
                    Colors[9].ColorType = ColorTypes[2];
                    Colors[10].ColorType = ColorTypes[2];
                    Colors[11].ColorType = ColorTypes[2];
                    Colors[12].ColorType = ColorTypes[2];
                    Colors[13].ColorType = ColorTypes[2];
                    Colors[14].ColorType = ColorTypes[2];
                    Colors[15].ColorType = ColorTypes[2];
                    Colors[16].ColorType = ColorTypes[2];
                    Colors[17].ColorType = ColorTypes[2];
                    Colors[18].ColorType = ColorTypes[2];
                    Colors[19].ColorType = ColorTypes[2];
                    Colors[20].ColorType = ColorTypes[2];
                    Colors[21].ColorType = ColorTypes[2];
                    Colors[22].ColorType = ColorTypes[2];
                    Colors[23].ColorType = ColorTypes[2];
                    Colors[24].ColorType = ColorTypes[2];
                    Colors[25].ColorType = ColorTypes[2];
                    // Colors[26] is the first entry of the ColorTypes[0] group. The three groups
                    // hold 26, 22 and 12 entries, so the Colors array must have at least 60
                    // elements.
                    Colors[26].ColorType = ColorTypes[0];
                    Colors[27].ColorType = ColorTypes[0];
                    Colors[28].ColorType = ColorTypes[0];
                    Colors[29].ColorType = ColorTypes[0];
                    Colors[30].ColorType = ColorTypes[0];
                    Colors[31].ColorType = ColorTypes[0];
                    Colors[32].ColorType = ColorTypes[0];
                    Colors[33].ColorType = ColorTypes[0];
                    Colors[34].ColorType = ColorTypes[0];
                    Colors[35].ColorType = ColorTypes[0];
                    Colors[36].ColorType = ColorTypes[0];
                    Colors[37].ColorType = ColorTypes[0];
                    Colors[38].ColorType = ColorTypes[0];
                    Colors[39].ColorType = ColorTypes[0];
                    Colors[40].ColorType = ColorTypes[0];
                    Colors[41].ColorType = ColorTypes[0];
                    Colors[42].ColorType = ColorTypes[0];
                    Colors[43].ColorType = ColorTypes[0];
                    Colors[44].ColorType = ColorTypes[0];
                    Colors[45].ColorType = ColorTypes[0];
                    Colors[46].ColorType = ColorTypes[0];
                    Colors[47].ColorType = ColorTypes[0];
                    // Colors[48] starts the last group, ColorTypes[1], which runs to Colors[59].
                    Colors[48].ColorType = ColorTypes[1];
                    Colors[49].ColorType = ColorTypes[1];
                    Colors[50].ColorType = ColorTypes[1];
                    Colors[51].ColorType = ColorTypes[1];
                    Colors[52].ColorType = ColorTypes[1];
                    Colors[53].ColorType = ColorTypes[1];
                    Colors[54].ColorType = ColorTypes[1];
                    Colors[55].ColorType = ColorTypes[1];
                    Colors[56].ColorType = ColorTypes[1];
                    Colors[57].ColorType = ColorTypes[1];
                    Colors[58].ColorType = ColorTypes[1];
                    Colors[59].ColorType = ColorTypes[1];

                    // Asset list entries are upcast to Asset and mix several content kinds in one
                    // list. Slot order is kept as written.
                    AssetLists[0].Assets[0] = (Asset)Biomes[1];
                    // AssetLists[0] holds 23 entries grouped by kind: biomes, dangers, location
                    // types, seasons, environment conditions, creature families, items and one
                    // food entry. Its Assets array needs at least 23 slots.
                    AssetLists[0].Assets[1] = (Asset)Biomes[16];
                    AssetLists[0].Assets[2] = (Asset)Biomes[28];
                    AssetLists[0].Assets[3] = (Asset)Dangers[0];
                    AssetLists[0].Assets[4] = (Asset)Dangers[0];
                                  AssetLists[0].Assets[5] = (Asset)LocationTypes[0];
                                  AssetLists[0].Assets[6] = (Asset)LocationTypes[20];
                                  AssetLists[0].Assets[7] = (Asset)Seasons[0];
                                  AssetLists[0].Assets[8] = (Asset)Seasons[1];
                                  AssetLists[0].Assets[9] = (Asset)Seasons[2];
                                  // Environment conditions are stored as 3, 2 and 0, and items as
                                  // 9, 8, 6, 3, 1 and 64. Slot order does not follow source index.
                                  AssetLists[0].Assets[10] = (Asset)EnvironmentConditions[3];
                                  AssetLists[0].Assets[11] = (Asset)EnvironmentConditions[2];
                                  AssetLists[0].Assets[12] = (Asset)EnvironmentConditions[0];
                                  AssetLists[0].Assets[13] = (Asset)CreatureFamilies[0];
                                  AssetLists[0].Assets[14] = (Asset)CreatureFamilies[1];
                                  AssetLists[0].Assets[15] = (Asset)CreatureFamilies[2];
                                  AssetLists[0].Assets[16] = (Asset)Items[9];
                                  AssetLists[0].Assets[17] = (Asset)Items[8];
                                  AssetLists[0].Assets[18] = (Asset)Items[6];
                                  AssetLists[0].Assets[19] = (Asset)Items[3];
                                  AssetLists[0].Assets[20] = (Asset)Items[1];
                                  AssetLists[0].Assets[21] = (Asset)Items[64];
                                  AssetLists[0].Assets[22] = (Asset)Food[2];

                // AssetLists[1] mixes Items and Food entries in nine slots. Food[10] and Food[12]
                // sit between Items[49] and Items[100].
                AssetLists[1].Assets[0] = (Asset)Items[37];
                                  AssetLists[1].Assets[1] = (Asset)Items[39];
                                  AssetLists[1].Assets[2] = (Asset)Items[47];
                                  AssetLists[1].Assets[3] = (Asset)Items[49];
                                  AssetLists[1].Assets[4] = (Asset)Food[10];
                                  AssetLists[1].Assets[5] = (Asset)Food[12];
                                  AssetLists[1].Assets[6] = (Asset)Items[100];
                    AssetLists[1].Assets[7] = (Asset)Items[79];
                    AssetLists[1].Assets[8] = (Asset)Items[81];
                    // The null checks guard against an empty element, but not against an index
                    // outside the array. An index error still ends the whole method through the
                    // catch.
                    if (Rooms[0] != null) {
                        // Each room is checked for null separately before each of its three
                        // fields. Nothing between the checks changes the element, so for one room
                        // they all pass or all fail together.
                        Rooms[0].Name_TagID = 4585377460097964180;
                        // The lambda reads Rooms[0] and its Name_TagID each time it runs, not when
                        // it is created. Replacing the array element or changing the ID later
                        // changes the text it returns. When TagValues has no entry for the ID, it
                        // returns an empty string.
                        Rooms[0].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(Rooms[0].Name_TagID) ? TagValues.GetValue(Rooms[0].Name_TagID) : ""; };
                    }
                    // This block has the same check and shape as the Name block: write the
                    // description tag ID, then attach a callback that reads it on every call.
                    if (Rooms[0] != null) {
                        Rooms[0].Description_TagID = 1689387996479961297;
                        // The callback never uses its parameters a and b. Its result depends only
                        // on the current Description_TagID of Rooms[0] and on what TagValues holds
                        // when it is called.
                        Rooms[0].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(Rooms[0].Description_TagID) ? TagValues.GetValue(Rooms[0].Description_TagID) : ""; };
                    }
                    if (Rooms[0] != null) {
                        Rooms[0].TooltipDescription_TagID = 2265848762198341843;
                        // The tooltip callback's first parameter is typed RoomType, unlike the
                        // Name and Description callbacks, whose first parameter is Asset.
                        Rooms[0].OnGetTag_TooltipDescription = (RoomType a, string b) => { return TagValues.HasValue(Rooms[0].TooltipDescription_TagID) ? TagValues.GetValue(Rooms[0].TooltipDescription_TagID) : ""; };
                    }
                    if (Rooms[1] != null) {
                        // Rooms 0 to 10 are written, so the Rooms array must have at least 11
                        // elements, or the first out-of-range index ends the method before any
                        // later lookup is set.
                        Rooms[1].Name_TagID = 3418770123070716101;
                        Rooms[1].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(Rooms[1].Name_TagID) ? TagValues.GetValue(Rooms[1].Name_TagID) : ""; };
                    }
                    if (Rooms[1] != null) {
                        Rooms[1].Description_TagID = 9183377835567036633;
                        Rooms[1].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(Rooms[1].Description_TagID) ? TagValues.GetValue(Rooms[1].Description_TagID) : ""; };
                    }
                    if (Rooms[1] != null) {
                        Rooms[1].TooltipDescription_TagID = 4571691835939961051;
                        Rooms[1].OnGetTag_TooltipDescription = (RoomType a, string b) => { return TagValues.HasValue(Rooms[1].TooltipDescription_TagID) ? TagValues.GetValue(Rooms[1].TooltipDescription_TagID) : ""; };
                    }
                    if (Rooms[2] != null) {
                        // Each lambda hard-codes its own array index, here Rooms[2]. When copying
                        // a block for another room, the index must change in the ID write and in
                        // all three places inside the lambda, or the callback reads another room's
                        // ID.
                        Rooms[2].Name_TagID = 8030456195839113417;
                        Rooms[2].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(Rooms[2].Name_TagID) ? TagValues.GetValue(Rooms[2].Name_TagID) : ""; };
                    }
                    if (Rooms[2] != null) {
                        Rooms[2].Description_TagID = 1689388093164435677;
                        Rooms[2].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(Rooms[2].Description_TagID) ? TagValues.GetValue(Rooms[2].Description_TagID) : ""; };
                    }
                    if (Rooms[2] != null) {
                        Rooms[2].TooltipDescription_TagID = 1112927355772942559;
                        Rooms[2].OnGetTag_TooltipDescription = (RoomType a, string b) => { return TagValues.HasValue(Rooms[2].TooltipDescription_TagID) ? TagValues.GetValue(Rooms[2].TooltipDescription_TagID) : ""; };
                    }
                    if (Rooms[3] != null) {
                        Rooms[3].Name_TagID = 536466402720102599;
                        Rooms[3].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(Rooms[3].Name_TagID) ? TagValues.GetValue(Rooms[3].Name_TagID) : ""; };
                    }
                    if (Rooms[3] != null) {
                        Rooms[3].Description_TagID = 3995231035894872277;
                        Rooms[3].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(Rooms[3].Description_TagID) ? TagValues.GetValue(Rooms[3].Description_TagID) : ""; };
                    }
                    if (Rooms[3] != null) {
                        Rooms[3].TooltipDescription_TagID = 6877534815336872151;
                        Rooms[3].OnGetTag_TooltipDescription = (RoomType a, string b) => { return TagValues.HasValue(Rooms[3].TooltipDescription_TagID) ? TagValues.GetValue(Rooms[3].TooltipDescription_TagID) : ""; };
                    }
                    if (Rooms[4] != null) {
                        Rooms[4].Name_TagID = 3995200575647987434;
                        Rooms[4].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(Rooms[4].Name_TagID) ? TagValues.GetValue(Rooms[4].Name_TagID) : ""; };
                    }
                    if (Rooms[4] != null) {
                        Rooms[4].Description_TagID = 3995200591556196076;
                        Rooms[4].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(Rooms[4].Description_TagID) ? TagValues.GetValue(Rooms[4].Description_TagID) : ""; };
                    }
                    if (Rooms[4] != null) {
                        Rooms[4].TooltipDescription_TagID = 8030425882242660078;
                        Rooms[4].OnGetTag_TooltipDescription = (RoomType a, string b) => { return TagValues.HasValue(Rooms[4].TooltipDescription_TagID) ? TagValues.GetValue(Rooms[4].TooltipDescription_TagID) : ""; };
                    }
                    if (Rooms[5] != null) {
                        Rooms[5].Name_TagID = 2760426654504594143;
                        Rooms[5].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(Rooms[5].Name_TagID) ? TagValues.GetValue(Rooms[5].Name_TagID) : ""; };
                    }
                    if (Rooms[5] != null) {
                        Rooms[5].Description_TagID = 6301044133447350004;
                        Rooms[5].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(Rooms[5].Description_TagID) ? TagValues.GetValue(Rooms[5].Description_TagID) : ""; };
                    }
                    if (Rooms[5] != null) {
                        Rooms[5].TooltipDescription_TagID = 3995201174840030966;
                        Rooms[5].OnGetTag_TooltipDescription = (RoomType a, string b) => { return TagValues.HasValue(Rooms[5].TooltipDescription_TagID) ? TagValues.GetValue(Rooms[5].TooltipDescription_TagID) : ""; };
                    }
                    if (Rooms[6] != null) {
                        Rooms[6].Name_TagID = 6877505388648412922;
                        Rooms[6].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(Rooms[6].Name_TagID) ? TagValues.GetValue(Rooms[6].Name_TagID) : ""; };
                    }
                    if (Rooms[6] != null) {
                        Rooms[6].Description_TagID = 2265819393039480572;
                        Rooms[6].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(Rooms[6].Description_TagID) ? TagValues.GetValue(Rooms[6].Description_TagID) : ""; };
                    }
                    if (Rooms[6] != null) {
                        Rooms[6].TooltipDescription_TagID = 9183348443227240190;
                        Rooms[6].OnGetTag_TooltipDescription = (RoomType a, string b) => { return TagValues.HasValue(Rooms[6].TooltipDescription_TagID) ? TagValues.GetValue(Rooms[6].TooltipDescription_TagID) : ""; };
                    }
                    if (Rooms[7] != null) {
                        Rooms[7].Name_TagID = 5161839516867877210;
                        Rooms[7].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(Rooms[7].Name_TagID) ? TagValues.GetValue(Rooms[7].Name_TagID) : ""; };
                    }
                    if (Rooms[7] != null) {
                        Rooms[7].Description_TagID = 4571691893765978337;
                        Rooms[7].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(Rooms[7].Description_TagID) ? TagValues.GetValue(Rooms[7].Description_TagID) : ""; };
                    }
                    if (Rooms[7] != null) {
                        Rooms[7].TooltipDescription_TagID = 8030456428606732515;
                        Rooms[7].OnGetTag_TooltipDescription = (RoomType a, string b) => { return TagValues.HasValue(Rooms[7].TooltipDescription_TagID) ? TagValues.GetValue(Rooms[7].TooltipDescription_TagID) : ""; };
                    }
                    if (Rooms[8] != null) {
                        Rooms[8].Name_TagID = 8030456210170656971;
                        Rooms[8].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(Rooms[8].Name_TagID) ? TagValues.GetValue(Rooms[8].Name_TagID) : ""; };
                    }
                    if (Rooms[8] != null) {
                        Rooms[8].Description_TagID = 5148152472592333005;
                        Rooms[8].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(Rooms[8].Description_TagID) ? TagValues.GetValue(Rooms[8].Description_TagID) : ""; };
                    }
                    if (Rooms[8] != null) {
                        Rooms[8].TooltipDescription_TagID = 8030456253648025807;
                        Rooms[8].OnGetTag_TooltipDescription = (RoomType a, string b) => { return TagValues.HasValue(Rooms[8].TooltipDescription_TagID) ? TagValues.GetValue(Rooms[8].TooltipDescription_TagID) : ""; };
                    }
                    if (Rooms[9] != null) {
                        Rooms[9].Name_TagID = 536454711009949875;
                        Rooms[9].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(Rooms[9].Name_TagID) ? TagValues.GetValue(Rooms[9].Name_TagID) : ""; };
                    }
                    if (Rooms[9] != null) {
                        Rooms[9].Description_TagID = 3418758484795996341;
                        Rooms[9].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(Rooms[9].Description_TagID) ? TagValues.GetValue(Rooms[9].Description_TagID) : ""; };
                    }
                    if (Rooms[9] != null) {
                        Rooms[9].TooltipDescription_TagID = 8606905272317720759;
                        Rooms[9].OnGetTag_TooltipDescription = (RoomType a, string b) => { return TagValues.HasValue(Rooms[9].TooltipDescription_TagID) ? TagValues.GetValue(Rooms[9].TooltipDescription_TagID) : ""; };
                    }
                    if (Rooms[10] != null) {
                        Rooms[10].Name_TagID = 3351496592104025134;
                        Rooms[10].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(Rooms[10].Name_TagID) ? TagValues.GetValue(Rooms[10].Name_TagID) : ""; };
                    }
                    if (Rooms[10] != null) {
                        Rooms[10].Description_TagID = 6902103836603071130;
                        Rooms[10].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(Rooms[10].Description_TagID) ? TagValues.GetValue(Rooms[10].Description_TagID) : ""; };
                    }
                    if (Rooms[10] != null) {
                        Rooms[10].TooltipDescription_TagID = 1641899497468213916;
                        Rooms[10].OnGetTag_TooltipDescription = (RoomType a, string b) => { return TagValues.HasValue(Rooms[10].TooltipDescription_TagID) ? TagValues.GetValue(Rooms[10].TooltipDescription_TagID) : ""; };
                    }
                    // Room actions and spire conversations follow the same pattern as rooms: set
                    // the tag ID, then attach a lookup that reads it when called.
                    if (RoomActions[0] != null) {
                        // Room actions get only Name and Description lookups. No tooltip callback
                        // is attached to them here.
                        RoomActions[0].Name_TagID = 0;
                        RoomActions[0].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(RoomActions[0].Name_TagID) ? TagValues.GetValue(RoomActions[0].Name_TagID) : ""; };
                    }
                    if (RoomActions[0] != null) {
                        RoomActions[0].Description_TagID = 0;
                        RoomActions[0].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(RoomActions[0].Description_TagID) ? TagValues.GetValue(RoomActions[0].Description_TagID) : ""; };
                    }
                    if (RoomActions[1] != null) {
                        RoomActions[1].Name_TagID = 0;
                        RoomActions[1].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(RoomActions[1].Name_TagID) ? TagValues.GetValue(RoomActions[1].Name_TagID) : ""; };
                    }
                    if (RoomActions[1] != null) {
                        RoomActions[1].Description_TagID = 0;
                        RoomActions[1].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(RoomActions[1].Description_TagID) ? TagValues.GetValue(RoomActions[1].Description_TagID) : ""; };
                    }
                    if (RoomActions[2] != null) {
                        RoomActions[2].Name_TagID = 0;
                        RoomActions[2].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(RoomActions[2].Name_TagID) ? TagValues.GetValue(RoomActions[2].Name_TagID) : ""; };
                    }
                    if (RoomActions[2] != null) {
                        RoomActions[2].Description_TagID = 0;
                        RoomActions[2].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(RoomActions[2].Description_TagID) ? TagValues.GetValue(RoomActions[2].Description_TagID) : ""; };
                    }
                    if (RoomActions[3] != null) {
                        RoomActions[3].Name_TagID = 0;
                        RoomActions[3].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(RoomActions[3].Name_TagID) ? TagValues.GetValue(RoomActions[3].Name_TagID) : ""; };
                    }
                    if (RoomActions[3] != null) {
                        RoomActions[3].Description_TagID = 0;
                        RoomActions[3].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(RoomActions[3].Description_TagID) ? TagValues.GetValue(RoomActions[3].Description_TagID) : ""; };
                    }
                    if (RoomActions[4] != null) {
                        RoomActions[4].Name_TagID = 0;
                        RoomActions[4].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(RoomActions[4].Name_TagID) ? TagValues.GetValue(RoomActions[4].Name_TagID) : ""; };
                    }
                    if (RoomActions[4] != null) {
                        RoomActions[4].Description_TagID = 0;
                        RoomActions[4].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(RoomActions[4].Description_TagID) ? TagValues.GetValue(RoomActions[4].Description_TagID) : ""; };
                    }
                    if (SpireConversations[0] != null) {
                        // Spire conversations 0 to 6 each get four lookups: Name, Description,
                        // Question and Answer. Each is guarded by its own null check of the same
                        // element.
                        SpireConversations[0].Name_TagID = 0;
                        SpireConversations[0].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(SpireConversations[0].Name_TagID) ? TagValues.GetValue(SpireConversations[0].Name_TagID) : ""; };
                    }
                    if (SpireConversations[0] != null) {
                        SpireConversations[0].Description_TagID = 0;
                        SpireConversations[0].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(SpireConversations[0].Description_TagID) ? TagValues.GetValue(SpireConversations[0].Description_TagID) : ""; };
                    }
                    if (SpireConversations[0] != null) {
                        // The Question tag ID is stored on the conversation first, and the
                        // callback attached next reads it back from SpireConversations[0] on each
                        // call.
                        SpireConversations[0].Question_TagID = 6317453424769251955;
                        // Question and Answer callbacks take a SpireConversation as their first
                        // parameter. They still ignore both arguments and read the array element.
                        SpireConversations[0].OnGetTag_Question = (SpireConversation a, string b) => { return TagValues.HasValue(SpireConversations[0].Question_TagID) ? TagValues.GetValue(SpireConversations[0].Question_TagID) : ""; };
                    }
                    if (SpireConversations[0] != null) {
                        // The Answer lookup follows the same pattern as Question, with its own tag
                        // ID field and its own callback.
                        SpireConversations[0].Answer_TagID = 5164531944126626421;
                        SpireConversations[0].OnGetTag_Answer = (SpireConversation a, string b) => { return TagValues.HasValue(SpireConversations[0].Answer_TagID) ? TagValues.GetValue(SpireConversations[0].Answer_TagID) : ""; };
                    }
                    if (SpireConversations[1] != null) {
                        SpireConversations[1].Name_TagID = 0;
                        SpireConversations[1].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(SpireConversations[1].Name_TagID) ? TagValues.GetValue(SpireConversations[1].Name_TagID) : ""; };
                    }
                    if (SpireConversations[1] != null) {
                        SpireConversations[1].Description_TagID = 0;
                        SpireConversations[1].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(SpireConversations[1].Description_TagID) ? TagValues.GetValue(SpireConversations[1].Description_TagID) : ""; };
                    }
                    if (SpireConversations[1] != null) {
                        SpireConversations[1].Question_TagID = 2858689439263373945;
                        SpireConversations[1].OnGetTag_Question = (SpireConversation a, string b) => { return TagValues.HasValue(SpireConversations[1].Question_TagID) ? TagValues.GetValue(SpireConversations[1].Question_TagID) : ""; };
                    }
                    if (SpireConversations[1] != null) {
                        SpireConversations[1].Answer_TagID = 8623296996008475259;
                        SpireConversations[1].OnGetTag_Answer = (SpireConversation a, string b) => { return TagValues.HasValue(SpireConversations[1].Answer_TagID) ? TagValues.GetValue(SpireConversations[1].Answer_TagID) : ""; };
                    }
                    if (SpireConversations[2] != null) {
                        SpireConversations[2].Name_TagID = 0;
                        SpireConversations[2].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(SpireConversations[2].Name_TagID) ? TagValues.GetValue(SpireConversations[2].Name_TagID) : ""; };
                    }
                    if (SpireConversations[2] != null) {
                        SpireConversations[2].Description_TagID = 0;
                        SpireConversations[2].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(SpireConversations[2].Description_TagID) ? TagValues.GetValue(SpireConversations[2].Description_TagID) : ""; };
                    }
                    if (SpireConversations[2] != null) {
                        SpireConversations[2].Question_TagID = 4588072948460370559;
                        SpireConversations[2].OnGetTag_Question = (SpireConversation a, string b) => { return TagValues.HasValue(SpireConversations[2].Question_TagID) ? TagValues.GetValue(SpireConversations[2].Question_TagID) : ""; };
                    }
                    if (SpireConversations[2] != null) {
                        SpireConversations[2].Answer_TagID = 2282229949225515649;
                        SpireConversations[2].OnGetTag_Answer = (SpireConversation a, string b) => { return TagValues.HasValue(SpireConversations[2].Answer_TagID) ? TagValues.GetValue(SpireConversations[2].Answer_TagID) : ""; };
                    }
                    if (SpireConversations[3] != null) {
                        SpireConversations[3].Name_TagID = 0;
                        SpireConversations[3].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(SpireConversations[3].Name_TagID) ? TagValues.GetValue(SpireConversations[3].Name_TagID) : ""; };
                    }
                    if (SpireConversations[3] != null) {
                        SpireConversations[3].Description_TagID = 0;
                        SpireConversations[3].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(SpireConversations[3].Description_TagID) ? TagValues.GetValue(SpireConversations[3].Description_TagID) : ""; };
                    }
                    if (SpireConversations[3] != null) {
                        SpireConversations[3].Question_TagID = 6317461583559539333;
                        SpireConversations[3].OnGetTag_Question = (SpireConversation a, string b) => { return TagValues.HasValue(SpireConversations[3].Question_TagID) ? TagValues.GetValue(SpireConversations[3].Question_TagID) : ""; };
                    }
                    if (SpireConversations[3] != null) {
                        SpireConversations[3].Answer_TagID = 6317461597619567239;
                        SpireConversations[3].OnGetTag_Answer = (SpireConversation a, string b) => { return TagValues.HasValue(SpireConversations[3].Answer_TagID) ? TagValues.GetValue(SpireConversations[3].Answer_TagID) : ""; };
                    }
                    if (SpireConversations[4] != null) {
                        SpireConversations[4].Name_TagID = 0;
                        SpireConversations[4].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(SpireConversations[4].Name_TagID) ? TagValues.GetValue(SpireConversations[4].Name_TagID) : ""; };
                    }
                    if (SpireConversations[4] != null) {
                        SpireConversations[4].Description_TagID = 0;
                        SpireConversations[4].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(SpireConversations[4].Description_TagID) ? TagValues.GetValue(SpireConversations[4].Description_TagID) : ""; };
                    }
                    if (SpireConversations[4] != null) {
                        SpireConversations[4].Question_TagID = 8046844746722392715;
                        SpireConversations[4].OnGetTag_Question = (SpireConversation a, string b) => { return TagValues.HasValue(SpireConversations[4].Question_TagID) ? TagValues.GetValue(SpireConversations[4].Question_TagID) : ""; };
                    }
                    if (SpireConversations[4] != null) {
                        SpireConversations[4].Answer_TagID = 1129315739609676429;
                        SpireConversations[4].OnGetTag_Answer = (SpireConversation a, string b) => { return TagValues.HasValue(SpireConversations[4].Answer_TagID) ? TagValues.GetValue(SpireConversations[4].Answer_TagID) : ""; };
                    }
                    if (SpireConversations[5] != null) {
                        SpireConversations[5].Name_TagID = 0;
                        SpireConversations[5].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(SpireConversations[5].Name_TagID) ? TagValues.GetValue(SpireConversations[5].Name_TagID) : ""; };
                    }
                    if (SpireConversations[5] != null) {
                        SpireConversations[5].Description_TagID = 0;
                        SpireConversations[5].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(SpireConversations[5].Description_TagID) ? TagValues.GetValue(SpireConversations[5].Description_TagID) : ""; };
                    }
                    if (SpireConversations[5] != null) {
                        SpireConversations[5].Question_TagID = 6317471978648582801;
                        SpireConversations[5].OnGetTag_Question = (SpireConversation a, string b) => { return TagValues.HasValue(SpireConversations[5].Question_TagID) ? TagValues.GetValue(SpireConversations[5].Question_TagID) : ""; };
                    }
                    if (SpireConversations[5] != null) {
                        SpireConversations[5].Answer_TagID = 6893932749217806995;
                        SpireConversations[5].OnGetTag_Answer = (SpireConversation a, string b) => { return TagValues.HasValue(SpireConversations[5].Answer_TagID) ? TagValues.GetValue(SpireConversations[5].Answer_TagID) : ""; };
                    }
                    if (SpireConversations[6] != null) {
                        SpireConversations[6].Name_TagID = 0;
                        SpireConversations[6].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(SpireConversations[6].Name_TagID) ? TagValues.GetValue(SpireConversations[6].Name_TagID) : ""; };
                    }
                    if (SpireConversations[6] != null) {
                        SpireConversations[6].Description_TagID = 0;
                        SpireConversations[6].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(SpireConversations[6].Description_TagID) ? TagValues.GetValue(SpireConversations[6].Description_TagID) : ""; };
                    }
                    if (SpireConversations[6] != null) {
                        SpireConversations[6].Question_TagID = 3435170407987952283;
                        SpireConversations[6].OnGetTag_Question = (SpireConversation a, string b) => { return TagValues.HasValue(SpireConversations[6].Question_TagID) ? TagValues.GetValue(SpireConversations[6].Question_TagID) : ""; };
                    }
                    if (SpireConversations[6] != null) {
                        SpireConversations[6].Answer_TagID = 6893934940930980509;
                        SpireConversations[6].OnGetTag_Answer = (SpireConversation a, string b) => { return TagValues.HasValue(SpireConversations[6].Answer_TagID) ? TagValues.GetValue(SpireConversations[6].Answer_TagID) : ""; };
                    }
                    if (QuestStages[0] != null)
                    {
                        // Each quest stage here gets five lookups: Name, Description, Name and
                        // Description of Rewards[0], and Requirements.
                        QuestStages[0].Name_TagID = 2033648842003261895;
                        QuestStages[0].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(QuestStages[0].Name_TagID) ? TagValues.GetValue(QuestStages[0].Name_TagID) : ""; };
                    }
                    if (QuestStages[0] != null)
                    {
                        QuestStages[0].Description_TagID = 4018972475739619255;
                        QuestStages[0].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(QuestStages[0].Description_TagID) ? TagValues.GetValue(QuestStages[0].Description_TagID) : ""; };
                    }
                    // Because && short-circuits, Rewards[0] is only read after QuestStages[0] has
                    // been found to be non-null. The Rewards array itself is not checked, so a
                    // null or empty array throws and ends the method.
                    if (QuestStages[0]!= null && QuestStages[0].Rewards[0] != null)
                    {
                        // This callback re-reads QuestStages[0].Rewards[0] on every call. If the
                        // reward object is replaced later, the callback reads the new object's ID.
                        // If the stage or its Rewards array becomes null later, the exception is
                        // thrown at call time, outside this try block.
                        QuestStages[0].Rewards[0].Name_TagID = 7942836416925677102;
                        QuestStages[0].Rewards[0].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(QuestStages[0].Rewards[0].Name_TagID) ? TagValues.GetValue(QuestStages[0].Rewards[0].Name_TagID) : ""; };
                    }
                    if (QuestStages[0]!= null && QuestStages[0].Rewards[0] != null)
                    {
                        QuestStages[0].Rewards[0].Description_TagID = 0;
                        QuestStages[0].Rewards[0].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(QuestStages[0].Rewards[0].Description_TagID) ? TagValues.GetValue(QuestStages[0].Rewards[0].Description_TagID) : ""; };
                    }
                    if (QuestStages[0] != null)
                    {
                        // Requirements is the last lookup for each stage. It is set only when the
                        // stage itself is non-null, whatever the state of its rewards.
                        QuestStages[0].Requirements_TagID = 6324815846611107769;
                        // The Requirements callback takes a QuestStage as its first parameter.
                        // Like the others, it looks up the text through the stage's current
                        // Requirements_TagID.
                        QuestStages[0].OnGetTag_Requirements = (QuestStage a, string b) => { return TagValues.HasValue(QuestStages[0].Requirements_TagID) ? TagValues.GetValue(QuestStages[0].Requirements_TagID) : ""; };
                    }
                    if (QuestStages[1] != null)
                    {
                        // QuestStages[1] repeats the five-lookup pattern of QuestStages[0], with
                        // every lambda indexing QuestStages[1].
                        QuestStages[1].Name_TagID = 7475859971126083255;
                        QuestStages[1].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(QuestStages[1].Name_TagID) ? TagValues.GetValue(QuestStages[1].Name_TagID) : ""; };
                    }
                    if (QuestStages[1] != null)
                    {
                        QuestStages[1].Description_TagID = 5171895666320687039;
                        QuestStages[1].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(QuestStages[1].Description_TagID) ? TagValues.GetValue(QuestStages[1].Description_TagID) : ""; };
                    }
                    if (QuestStages[1]!= null && QuestStages[1].Rewards[0] != null)
                    {
                        QuestStages[1].Rewards[0].Name_TagID = 7432109934181432798;
                        QuestStages[1].Rewards[0].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(QuestStages[1].Rewards[0].Name_TagID) ? TagValues.GetValue(QuestStages[1].Rewards[0].Name_TagID) : ""; };
                    }
                    if (QuestStages[1]!= null && QuestStages[1].Rewards[0] != null)
                    {
                        QuestStages[1].Rewards[0].Description_TagID = 0;
                        QuestStages[1].Rewards[0].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(QuestStages[1].Rewards[0].Description_TagID) ? TagValues.GetValue(QuestStages[1].Rewards[0].Description_TagID) : ""; };
                    }
                    if (QuestStages[1] != null)
                    {
                        QuestStages[1].Requirements_TagID = 560209786972356545;
                        QuestStages[1].OnGetTag_Requirements = (QuestStage a, string b) => { return TagValues.HasValue(QuestStages[1].Requirements_TagID) ? TagValues.GetValue(QuestStages[1].Requirements_TagID) : ""; };
                    }
                    if (QuestStages[2] != null)
                    {
                        // QuestStages[2] follows the same pattern. All lambdas here capture the
                        // literal index 2, not a loop variable.
                        QuestStages[2].Name_TagID = 3970760630723427249;
                        QuestStages[2].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(QuestStages[2].Name_TagID) ? TagValues.GetValue(QuestStages[2].Name_TagID) : ""; };
                    }
                    if (QuestStages[2] != null)
                    {
                        QuestStages[2].Description_TagID = 9158907420926294963;
                        QuestStages[2].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(QuestStages[2].Description_TagID) ? TagValues.GetValue(QuestStages[2].Description_TagID) : ""; };
                    }
                    if (QuestStages[2]!= null && QuestStages[2].Rewards[0] != null)
                    {
                        QuestStages[2].Rewards[0].Name_TagID = 8582446700028836791;
                        QuestStages[2].Rewards[0].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(QuestStages[2].Rewards[0].Name_TagID) ? TagValues.GetValue(QuestStages[2].Rewards[0].Name_TagID) : ""; };
                    }
                    if (QuestStages[2]!= null && QuestStages[2].Rewards[0] != null)
                    {
                        QuestStages[2].Rewards[0].Description_TagID = 0;
                        QuestStages[2].Rewards[0].OnGetTag_Description = (Asset a, string b) => { return TagValues.HasValue(QuestStages[2].Rewards[0].Description_TagID) ? TagValues.GetValue(QuestStages[2].Rewards[0].Description_TagID) : ""; };
                    }
                    if (QuestStages[2] != null)
                    {
                        QuestStages[2].Requirements_TagID = 511996147194739637;
                        QuestStages[2].OnGetTag_Requirements = (QuestStage a, string b) => { return TagValues.HasValue(QuestStages[2].Requirements_TagID) ? TagValues.GetValue(QuestStages[2].Requirements_TagID) : ""; };
                    }
                    if (QuestStages[3] != null)
                    {
                        // This is the last assignment inside the try block. QuestStages[3] gets
                        // only its Name lookup here. If every earlier step succeeded, the method
                        // returns without calling Error.AddError.
                        QuestStages[3].Name_TagID = 8590889981504203209;
                        QuestStages[3].OnGetTag_Name = (Asset a, string b) => { return TagValues.HasValue(QuestStages[3].Name_TagID) ? TagValues.GetValue(QuestStages[3].Name_TagID) : ""; };
                    }
      
                } catch (Exception ex) { Error.AddError (ex.Message + " Source = " + ex.StackTrace, "");}//End of try-catch

            }
        }
    }
