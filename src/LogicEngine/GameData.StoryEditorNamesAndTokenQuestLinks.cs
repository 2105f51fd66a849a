/*
 * Gives editor labels to entries of the collections held by GameData, then links entries to one
 * another by index, all inside the one method InitValues2. The first part reads elements at fixed
 * positions from Stories, StoryLines, DialogueLines, NPCLines, ActionLines, StoryChoices, Script,
 * StoryMarkers, TimerMarkers, LinesWithAlternative, Colors, ColorTypes and AssetLists, and stores
 * a label string on each. The second part sets references between rooms, quest stages, quest
 * goals, condition tokens, cards and element spells. Nothing here creates entries, so every
 * collection and every nested slot must already be filled before the call. A single try block
 * turns the first failure into a recorded error instead of an exception.
 */
#pragma warning disable 163
using System.Collections.Generic;


namespace LogicEngine
{
    public static partial class GameData
    {
        // grab reference values for low lying data objects
        public static void InitValues2()
        {
            // Every assignment below depends on its position in the collections. Any out-of-range
            // index or null element throws and skips everything after it. Later links are then
            // left unset rather than failing startup.
            try
            {
// Entries are picked by position, so inserting or removing an item in Stories shifts every later
// index here. The trailing comment and EditorObjectName string are the only cross-check that the
// index still points at the intended entry.
var AliveCocoonStory = Stories[25]; // AliveCocoon_Story
// Labelling of Stories starts at 25, so indices 0 to 24 get no name in this method. The local
// holds the element only for this one assignment. Stories must reach index 53; if it held only 40
// entries, the read at index 40 further down would be the first to fail, and no StoryLines label
// or cross-link below it would be written.
AliveCocoonStory.EditorObjectName = "AliveCocoon_Story";


var ScavengerKidnapperStory = Stories[26]; // ScavengerKidnapper_Story
// All these locals share a single method scope. Each new label variable needs a name used nowhere
// else in InitValues2, or the method does not compile. A local named like a GameData collection,
// for example Colors, would hide that collection for the rest of the method.
ScavengerKidnapperStory.EditorObjectName = "ScavengerKidnapper_Story";


var ScavengerKidnapper_Add_FightStory = Stories[27]; // ScavengerKidnapper_Add_Fight
// This Add entry sits directly after its parent ScavengerKidnapper_Story, so the pair fills 26 and
// 27. A story inserted between them would move this label onto the wrong object without any error.
ScavengerKidnapper_Add_FightStory.EditorObjectName = "ScavengerKidnapper_Add_Fight";


var ScavengerOutroStory = Stories[28]; // ScavengerOutro_Story
// Most Stories labels end in _Story, and that suffix is part of the stored text. A search for an
// exact match on ScavengerOutro alone would not find this entry.
ScavengerOutroStory.EditorObjectName = "ScavengerOutro_Story";


var AgitatedWeaverStory = Stories[29]; // AgitatedWeaver_Story
AgitatedWeaverStory.EditorObjectName = "AgitatedWeaver_Story";


var AgitatedWeaver_Add_FightStory = Stories[30]; // AgitatedWeaver_Add_Fight
// This Add entry carries no _Story suffix. Its stored label is exactly the text of the trailing
// comment, AgitatedWeaver_Add_Fight.
AgitatedWeaver_Add_FightStory.EditorObjectName = "AgitatedWeaver_Add_Fight";


var WeaversSavedStory = Stories[31]; // WeaversSaved_Story
WeaversSavedStory.EditorObjectName = "WeaversSaved_Story";


var WoundedScavengerStory = Stories[32]; // WoundedScavenger_Story
WoundedScavengerStory.EditorObjectName = "WoundedScavenger_Story";


var WoundedScavenger_Add_TortureStory = Stories[33]; // WoundedScavenger_Add_Torture
// Add entries follow their parent story directly: WoundedScavenger_Story at 32 and its torture
// entry at 33, just as the fight entries sit at 27 and 30.
WoundedScavenger_Add_TortureStory.EditorObjectName = "WoundedScavenger_Add_Torture";


var C2_AlchemistStory = Stories[34]; // C2_Alchemist_Story
// This label puts an underscore after C2, while the related StoryLines label C2Alchemist1N and
// ActionLines label C2Alchemist_Quest do not. Each form is stored exactly as written.
C2_AlchemistStory.EditorObjectName = "C2_Alchemist_Story";


var ChaseBridgeCrossedStory = Stories[35]; // ChaseBridgeCrossed_Story
ChaseBridgeCrossedStory.EditorObjectName = "ChaseBridgeCrossed_Story";


var SuppliesCompleteStory = Stories[36]; // SuppliesComplete_Story
// The quest stage 10 reward further down points at Stories[36], which is this same element. Moving
// SuppliesComplete_Story changes both the label slot and that reward object.
SuppliesCompleteStory.EditorObjectName = "SuppliesComplete_Story";


var AlmostHomeStory = Stories[37]; // AlmostHome_Story
// Stories[37] is also the reward object of quest stage 11 below. This entry therefore carries a
// label here and serves as a reward there.
AlmostHomeStory.EditorObjectName = "AlmostHome_Story";


var ScavengersCampStory = Stories[38]; // ScavengersCamp_Story
ScavengersCampStory.EditorObjectName = "ScavengersCamp_Story";


var ScavengersDemonMasterStory = Stories[39]; // ScavengersDemonMaster_Story
// ScavengersDemonMaster_Story shares its stem with the StoryLines labels 1N, 2N and 18N, and with
// the ActionLines entries _Sacrifice and _WalkAway. Nothing in this method sets a reference
// between them, so the shared stem is naming only.
ScavengersDemonMasterStory.EditorObjectName = "ScavengersDemonMaster_Story";


var ScavengersCampBackStory = Stories[40]; // ScavengersCampBack_Story
// ScavengersCampBack_Story at 40 is followed at 41 by the entry labelled
// ScavengersCampBack_Fight_Outcome. That label differs from the ActionLines label
// ScavengersCampBack_Fight only by its _Outcome tail.
ScavengersCampBackStory.EditorObjectName = "ScavengersCampBack_Story";


// The label differs from the variable name. The string, not the local name, is what gets stored.
var ScavengersCampBack_FightStory = Stories[41]; // ScavengersCampBack_Fight_Outcome
ScavengersCampBack_FightStory.EditorObjectName = "ScavengersCampBack_Fight_Outcome";


var BlackSiteEnlightenerTalkStory = Stories[42]; // BlackSiteEnlightenerTalk_Story
// BlackSiteEnlightenerTalk_Story and BlackSitePrisonersFate_Story fill 42 and 43. Their outcome
// entries follow at 44 and 45, in the opposite order: the prisoners' outcome comes before the talk
// outcome.
BlackSiteEnlightenerTalkStory.EditorObjectName = "BlackSiteEnlightenerTalk_Story";


var BlackSitePrisonersFateStory = Stories[43]; // BlackSitePrisonersFate_Story
BlackSitePrisonersFateStory.EditorObjectName = "BlackSitePrisonersFate_Story";


// The stored name has no underscore before "Outcome", unlike the variable. Searches by name must
// use the string.
var BlackSitePrisonersFate_Destroy_OutcomeStory = Stories[44]; // BlackSitePrisonersFate_DestroyOutcome
BlackSitePrisonersFate_Destroy_OutcomeStory.EditorObjectName = "BlackSitePrisonersFate_DestroyOutcome";


// As above, the stored name drops the underscore between "Attack" and "Outcome".
var BlackSiteEnlightenerTalk_Attack_OutcomeStory = Stories[45]; // BlackSiteEnlightenerTalk_AttackOutcome
BlackSiteEnlightenerTalk_Attack_OutcomeStory.EditorObjectName = "BlackSiteEnlightenerTalk_AttackOutcome";


var DistressedVillageStory = Stories[46]; // DistressedVillage_Story
// DistressedVillage_Story has a different stem from the StoryLines and DialogueLines labels
// DistressedDweller1N, 3D and 5N. A name search for one stem will not find the other.
DistressedVillageStory.EditorObjectName = "DistressedVillage_Story";


var WildMageStory = Stories[47]; // WildMage_Story
WildMageStory.EditorObjectName = "WildMage_Story";


var WildMage_Feed_OutcomeStory = Stories[48]; // WildMage_Feed_Outcome
// WildMage_Feed_Outcome and WildMage_Kill_Outcome keep an underscore before Outcome, unlike the
// two BlackSite outcome labels above. No single pattern holds across labels, so each one has to be
// copied exactly.
WildMage_Feed_OutcomeStory.EditorObjectName = "WildMage_Feed_Outcome";


var WildMage_Kill_OutcomeStory = Stories[49]; // WildMage_Kill_Outcome
WildMage_Kill_OutcomeStory.EditorObjectName = "WildMage_Kill_Outcome";


var WildMageAccident1_StoryStory = Stories[50]; // WildMageAccident1_Story
// The doubled Story in the variable name has no effect. The stored label carries Story only once.
WildMageAccident1_StoryStory.EditorObjectName = "WildMageAccident1_Story";


var WildMageAccident2_StoryStory = Stories[51]; // WildMageAccident2_Story
WildMageAccident2_StoryStory.EditorObjectName = "WildMageAccident2_Story";


var WildMageAccident3_StoryStory = Stories[52]; // WildMageAccident3_Story
// The three accident stories fill 50, 51 and 52 in numeric order. Their labels still differ from
// the TimerMarkers labels WildMageAccident1 to 3, which have no _Story tail.
WildMageAccident3_StoryStory.EditorObjectName = "WildMageAccident3_Story";


var TestStoryStory = Stories[53]; // TestStory
// TestStory at 53 is the highest Stories index read in this method, so 54 entries is the smallest
// size that avoids the out-of-range failure here.
TestStoryStory.EditorObjectName = "TestStory";


// StoryLines labelling restarts at index 0, separate from Stories.
var BarrierDebate1N = StoryLines[0]; // BarrierDebate1N
// StoryLines must reach index 73, 74 entries in all. Its labels end in N, which keeps them apart
// from DialogueLines and NPCLines labels with the same stem, such as BarrierDebate1N here and
// BarrierDebate2D further down.
BarrierDebate1N.EditorObjectName = "BarrierDebate1N";


var BarrierDebate5N = StoryLines[1]; // BarrierDebate5N
BarrierDebate5N.EditorObjectName = "BarrierDebate5N";


var MonolithDestroyed1N = StoryLines[2]; // MonolithDestroyed1N
// The numbers in these labels are not consecutive: MonolithDestroyed1N, 6N and 7N sit at 2, 3 and
// 4. The numbers left out, such as 3D and 2D, are labelled in DialogueLines and NPCLines instead.
MonolithDestroyed1N.EditorObjectName = "MonolithDestroyed1N";


var MonolithDestroyed6N = StoryLines[3]; // MonolithDestroyed6N
MonolithDestroyed6N.EditorObjectName = "MonolithDestroyed6N";


var MonolithDestroyed7N = StoryLines[4]; // MonolithDestroyed7N
MonolithDestroyed7N.EditorObjectName = "MonolithDestroyed7N";


var BarrierOff1N = StoryLines[5]; // BarrierOff1N
// BarrierOff1N is the only BarrierOff label here. BarrierOff2D and 3D are DialogueLines entries 30
// and 31, and the ActionLines entry BarrierOff_FinishQuest sits at index 1 of that collection.
BarrierOff1N.EditorObjectName = "BarrierOff1N";


var SwampBeastDestroyed1N = StoryLines[6]; // SwampBeastDestroyed1N
SwampBeastDestroyed1N.EditorObjectName = "SwampBeastDestroyed1N";


var SwampCage1N = StoryLines[7]; // SwampCage1N
SwampCage1N.EditorObjectName = "SwampCage1N";


var SwampCage9N = StoryLines[8]; // SwampCage9N
// Labels with the SwampCage stem spread over three collections: 1N, 9N and 10N here, 3D, 5D, 7D
// and 8D in DialogueLines, and 2D, 4D and 6D in NPCLines. The number in a label does not tell
// which collection holds it.
SwampCage9N.EditorObjectName = "SwampCage9N";


var SwampCage10N = StoryLines[9]; // SwampCage10N
SwampCage10N.EditorObjectName = "SwampCage10N";


var WeeperSaved1N = StoryLines[10]; // WeeperSaved1N
WeeperSaved1N.EditorObjectName = "WeeperSaved1N";


var KillWildlingEnding1N = StoryLines[11]; // KillWildlingEnding1N
KillWildlingEnding1N.EditorObjectName = "KillWildlingEnding1N";


var WeeperEnding1N = StoryLines[12]; // WeeperEnding1N
WeeperEnding1N.EditorObjectName = "WeeperEnding1N";


var KillSpreadersEnding1N = StoryLines[13]; // KillSpreadersEnding1N
KillSpreadersEnding1N.EditorObjectName = "KillSpreadersEnding1N";


var Hivemind1N = StoryLines[14]; // Hivemind1N
// Hivemind labels 1 and 2 are story lines. Numbers 4, 5, 7, 9, 11, 13 and 15 are dialogue lines,
// and 3, 6, 8, 10, 12, 14 and 16 are NPC lines.
Hivemind1N.EditorObjectName = "Hivemind1N";


var Hivemind2N = StoryLines[15]; // Hivemind2N
Hivemind2N.EditorObjectName = "Hivemind2N";


var LeafclawSiege1N = StoryLines[16]; // LeafclawSiege1N
LeafclawSiege1N.EditorObjectName = "LeafclawSiege1N";


var LeafclawSiege2N = StoryLines[17]; // LeafclawSiege2N
// LeafclawSiege1N and 2N sit here. LeafclawSiege3D and 5D are in DialogueLines, and 4D and 6D in
// NPCLines. The related LeafclawsSpotted labels carry an extra s after Leafclaw.
LeafclawSiege2N.EditorObjectName = "LeafclawSiege2N";


var SavedSon1N = StoryLines[18]; // SavedSon1N
SavedSon1N.EditorObjectName = "SavedSon1N";


var SavedSon8N = StoryLines[19]; // SavedSon8N
// SavedSon labels 1, 8, 9 and 10 are story lines. Numbers 3, 5, 7 and 11 are dialogue lines, and
// 2, 4, 6 and 12 are NPC lines.
SavedSon8N.EditorObjectName = "SavedSon8N";


var SavedSon9N = StoryLines[20]; // SavedSon9N
SavedSon9N.EditorObjectName = "SavedSon9N";


var SavedSon10N = StoryLines[21]; // SavedSon10N
SavedSon10N.EditorObjectName = "SavedSon10N";


var FamiliarFace1N = StoryLines[22]; // FamiliarFace1N
FamiliarFace1N.EditorObjectName = "FamiliarFace1N";


var FamiliarFace2N = StoryLines[23]; // FamiliarFace2N
FamiliarFace2N.EditorObjectName = "FamiliarFace2N";


var CaptiveWindWildlings1N = StoryLines[24]; // CaptiveWindWildlings1N
CaptiveWindWildlings1N.EditorObjectName = "CaptiveWindWildlings1N";


var CaptiveWindWildlings11N = StoryLines[25]; // CaptiveWindWildlings11N
// CaptiveWindWildlings 1, 11, 12 and 13 are here. In DialogueLines this stem takes the odd numbers
// 3, 5, 7, 9 and 15; in NPCLines it takes the even numbers 2 to 10, 14 and 16.
CaptiveWindWildlings11N.EditorObjectName = "CaptiveWindWildlings11N";


var CaptiveWindWildlings12N = StoryLines[26]; // CaptiveWindWildlings12N
CaptiveWindWildlings12N.EditorObjectName = "CaptiveWindWildlings12N";


var CaptiveWindWildlings13N = StoryLines[27]; // CaptiveWindWildlings13N
CaptiveWindWildlings13N.EditorObjectName = "CaptiveWindWildlings13N";


var WoundedWildling1N = StoryLines[28]; // WoundedWildling1N
WoundedWildling1N.EditorObjectName = "WoundedWildling1N";


var WoundedWildling2N = StoryLines[29]; // WoundedWildling2N
WoundedWildling2N.EditorObjectName = "WoundedWildling2N";


var WoundedWildling_LeaveN = StoryLines[30]; // WoundedWildling_LeaveN
// This label shares its stem with the ActionLines entry WoundedWildling_Leave at index 11 of that
// collection. The trailing N is the only thing keeping the two stored labels different.
WoundedWildling_LeaveN.EditorObjectName = "WoundedWildling_LeaveN";


var C3Alchemist1N = StoryLines[31]; // C3Alchemist1N
// C3Alchemist has no underscore here, unlike C2_Alchemist_Story in Stories. Lookups must use the
// exact form each collection stores.
C3Alchemist1N.EditorObjectName = "C3Alchemist1N";


var C3Alchemist2N = StoryLines[32]; // C3Alchemist2N
C3Alchemist2N.EditorObjectName = "C3Alchemist2N";


var C3AlchemistTreasure1N = StoryLines[33]; // C3AlchemistTreasure1N
// C3AlchemistTreasure1N is the only Treasure story line. Numbers 2 to 7 are DialogueLines entries
// 94 to 99, and the matching choice is StoryChoices[6].
C3AlchemistTreasure1N.EditorObjectName = "C3AlchemistTreasure1N";


var RunawaySon1N = StoryLines[34]; // RunawaySon1N
RunawaySon1N.EditorObjectName = "RunawaySon1N";


var RunawaySon10N = StoryLines[35]; // RunawaySon10N
// The RunawaySon stem also reaches ActionLines: the entry RunawaySon7A sits at index 8 of that
// collection. It is the only label there ending in a number plus A.
RunawaySon10N.EditorObjectName = "RunawaySon10N";


var RunawaySon11N = StoryLines[36]; // RunawaySon11N
RunawaySon11N.EditorObjectName = "RunawaySon11N";


var RunawaySon12N = StoryLines[37]; // RunawaySon12N
RunawaySon12N.EditorObjectName = "RunawaySon12N";


var RunawaySon13N = StoryLines[38]; // RunawaySon13N
RunawaySon13N.EditorObjectName = "RunawaySon13N";


// The variable carries a trailing underscore, but the stored name does not.
var AlchemistTreasure_TakeN_ = StoryLines[39]; // AlchemistTreasure_TakeN
AlchemistTreasure_TakeN_.EditorObjectName = "AlchemistTreasure_TakeN";


var AliveCocoon5N = StoryLines[40]; // AliveCocoon5N
// AliveCocoon5N is the only story line for this stem. AliveCocoon2D, 3D and 4D are DialogueLines
// entries 112 to 114, and AliveCocoon_Story is Stories[25].
AliveCocoon5N.EditorObjectName = "AliveCocoon5N";


var ScavengerKidnapper1N = StoryLines[41]; // ScavengerKidnapper1N
ScavengerKidnapper1N.EditorObjectName = "ScavengerKidnapper1N";


var ScavengerOutro1N = StoryLines[42]; // ScavengerOutro1N
ScavengerOutro1N.EditorObjectName = "ScavengerOutro1N";


var AgitatedWeaver1N = StoryLines[43]; // AgitatedWeaver1N
AgitatedWeaver1N.EditorObjectName = "AgitatedWeaver1N";


var WeaversSaved1N = StoryLines[44]; // WeaversSaved1N
WeaversSaved1N.EditorObjectName = "WeaversSaved1N";


var WoundedScavenger1N = StoryLines[45]; // WoundedScavenger1N
WoundedScavenger1N.EditorObjectName = "WoundedScavenger1N";


var C2Alchemist1N = StoryLines[46]; // C2Alchemist1N
C2Alchemist1N.EditorObjectName = "C2Alchemist1N";


var ScavengersCamp1N = StoryLines[47]; // ScavengersCamp1N
ScavengersCamp1N.EditorObjectName = "ScavengersCamp1N";


var ScavengersCamp9N = StoryLines[48]; // ScavengersCamp9N
// ScavengersCamp here has an s. DialogueLines holds both ScavengerCampNoticed1D at 119 and
// ScavengersCampNoticed1D at 160; these separate entries differ by that one letter.
ScavengersCamp9N.EditorObjectName = "ScavengersCamp9N";


var ScavengersDemonMaster1N = StoryLines[49]; // ScavengersDemonMaster1N
ScavengersDemonMaster1N.EditorObjectName = "ScavengersDemonMaster1N";


var ScavengersDemonMaster2N = StoryLines[50]; // ScavengersDemonMaster2N
ScavengersDemonMaster2N.EditorObjectName = "ScavengersDemonMaster2N";


var ScavengersDemonMaster18N = StoryLines[51]; // ScavengersDemonMaster18N
// ScavengersDemonMaster 1, 2 and 18 are story lines. The DialogueLines labels use even numbers
// from 4 to 16, and the NPCLines labels odd numbers from 3 to 17.
ScavengersDemonMaster18N.EditorObjectName = "ScavengersDemonMaster18N";


var ScavengersCampBack1N = StoryLines[52]; // ScavengersCampBack1N
ScavengersCampBack1N.EditorObjectName = "ScavengersCampBack1N";


var ScavengersCampBack7N = StoryLines[53]; // ScavengersCampBack7N
ScavengersCampBack7N.EditorObjectName = "ScavengersCampBack7N";


var BlackSiteEnlightenerTalk1N = StoryLines[54]; // BlackSiteEnlightenerTalk1N
BlackSiteEnlightenerTalk1N.EditorObjectName = "BlackSiteEnlightenerTalk1N";


var BlackSitePrisonersFate1N = StoryLines[55]; // BlackSitePrisonersFate1N
BlackSitePrisonersFate1N.EditorObjectName = "BlackSitePrisonersFate1N";


var BlackSitePrisonersFate3N = StoryLines[56]; // BlackSitePrisonersFate3N
// Number 3 appears both as BlackSitePrisonersFate3N here and as BlackSitePrisonersFate3D at
// DialogueLines 186. The last letter is the only difference between the two stored labels.
BlackSitePrisonersFate3N.EditorObjectName = "BlackSitePrisonersFate3N";


var WildMage1N = StoryLines[57]; // WildMage1N
WildMage1N.EditorObjectName = "WildMage1N";


var WildMage2N = StoryLines[58]; // WildMage2N
WildMage2N.EditorObjectName = "WildMage2N";


var WildMage3N = StoryLines[59]; // WildMage3N
WildMage3N.EditorObjectName = "WildMage3N";


var DistressedDweller1N = StoryLines[60]; // DistressedDweller1N
DistressedDweller1N.EditorObjectName = "DistressedDweller1N";


var DistressedDweller5N = StoryLines[61]; // DistressedDweller5N
// DistressedDweller1N and 5N sit at 60 and 61. DistressedDweller3D is in DialogueLines, and 2D and
// 4D are in NPCLines.
DistressedDweller5N.EditorObjectName = "DistressedDweller5N";


var WildMageAccident1_1N = StoryLines[62]; // WildMageAccident1_1N
// The digit after WildMageAccident and the digit after the underscore are separate counters.
// WildMageAccident1_2N at 63 and WildMageAccident2_1N at 64 are different entries.
WildMageAccident1_1N.EditorObjectName = "WildMageAccident1_1N";


var WildMageAccident1_2N = StoryLines[63]; // WildMageAccident1_2N
WildMageAccident1_2N.EditorObjectName = "WildMageAccident1_2N";


var WildMageAccident2_1N = StoryLines[64]; // WildMageAccident2_1N
WildMageAccident2_1N.EditorObjectName = "WildMageAccident2_1N";


var WildMageAccident2_2N = StoryLines[65]; // WildMageAccident2_2N
WildMageAccident2_2N.EditorObjectName = "WildMageAccident2_2N";


var WildMageAccident3_1N = StoryLines[66]; // WildMageAccident3_1N
WildMageAccident3_1N.EditorObjectName = "WildMageAccident3_1N";


var WildMageAccident3_2N = StoryLines[67]; // WildMageAccident3_2N
WildMageAccident3_2N.EditorObjectName = "WildMageAccident3_2N";


var WildMageAccident3_13N = StoryLines[68]; // WildMageAccident3_13N
// WildMageAccident3_13N at 68 completes the third accident's story lines. Its labels numbered 3 to
// 12 are split between DialogueLines (odd numbers) and NPCLines (even numbers).
WildMageAccident3_13N.EditorObjectName = "WildMageAccident3_13N";


var C1Arrival1N = StoryLines[69]; // C1Arrival1N
// C1Arrival 1N, 2N and 3N sit at 69 to 71, just before the test entries. This stem's dialogue and
// NPC labels come near the end of DialogueLines but near the start of NPCLines.
C1Arrival1N.EditorObjectName = "C1Arrival1N";


var C1Arrival2N = StoryLines[70]; // C1Arrival2N
C1Arrival2N.EditorObjectName = "C1Arrival2N";


var C1Arrival3N = StoryLines[71]; // C1Arrival3N
C1Arrival3N.EditorObjectName = "C1Arrival3N";


// Stored names for the test lines omit the trailing "N" that the other story lines carry.
var Test1N = StoryLines[72]; // Test1
Test1N.EditorObjectName = "Test1";


var Test2N = StoryLines[73]; // Test2
// Test2 at 73 is the highest StoryLines index read here. The trailing N missing from both test
// labels is a difference in the stored text, not in the variable.
Test2N.EditorObjectName = "Test2";


// DialogueLines indices run contiguously from 0 to 220. Their order is not the numeric order of
// the names: 3D is at 0 and 1D at 2.
var CrossingSwampRiver3D = DialogueLines[0]; // CrossingSwampRiver3D
CrossingSwampRiver3D.EditorObjectName = "CrossingSwampRiver3D";


var CrossingSwampRiver2D = DialogueLines[1]; // CrossingSwampRiver2D
// DialogueLines must reach index 220. The first missing index stops the run at that point, leaving
// NPCLines, ActionLines and every label and link below it unset.
CrossingSwampRiver2D.EditorObjectName = "CrossingSwampRiver2D";


var CrossingSwampRiver1D = DialogueLines[2]; // CrossingSwampRiver1D
CrossingSwampRiver1D.EditorObjectName = "CrossingSwampRiver1D";


var MeetBloodsuckers1D = DialogueLines[3]; // MeetBloodsuckers1D
// MeetBloodsuckers, like the other Meet groups that follow, runs 1D, 2D, 3D in rising order. The
// reversed order just above applies only to CrossingSwampRiver.
MeetBloodsuckers1D.EditorObjectName = "MeetBloodsuckers1D";


var MeetBloodsuckers2D = DialogueLines[4]; // MeetBloodsuckers2D
MeetBloodsuckers2D.EditorObjectName = "MeetBloodsuckers2D";


var MeetBloodsuckers3D = DialogueLines[5]; // MeetBloodsuckers3D
MeetBloodsuckers3D.EditorObjectName = "MeetBloodsuckers3D";


var SwampCagedMage1D = DialogueLines[6]; // SwampCagedMage1D
// SwampCagedMage1D and 2D share a stem with SwampCagedMage_Script at Script index 2. Nothing in
// this method links them.
SwampCagedMage1D.EditorObjectName = "SwampCagedMage1D";


var SwampCagedMage2D = DialogueLines[7]; // SwampCagedMage2D
SwampCagedMage2D.EditorObjectName = "SwampCagedMage2D";


var SwampBarrier1D = DialogueLines[8]; // SwampBarrier1D
// SwampBarrier1D to 3D fill 8 to 10 contiguously and share their stem with SwampBarrier_Script at
// Script index 3.
SwampBarrier1D.EditorObjectName = "SwampBarrier1D";


var SwampBarrier2D = DialogueLines[9]; // SwampBarrier2D
SwampBarrier2D.EditorObjectName = "SwampBarrier2D";


var SwampBarrier3D = DialogueLines[10]; // SwampBarrier3D
SwampBarrier3D.EditorObjectName = "SwampBarrier3D";


var MeetRoots1D = DialogueLines[11]; // MeetRoots1D
MeetRoots1D.EditorObjectName = "MeetRoots1D";


var MeetRoots2D = DialogueLines[12]; // MeetRoots2D
MeetRoots2D.EditorObjectName = "MeetRoots2D";


var MeetRoots3D = DialogueLines[13]; // MeetRoots3D
MeetRoots3D.EditorObjectName = "MeetRoots3D";


var MeetBeast1D = DialogueLines[14]; // MeetBeast1D
MeetBeast1D.EditorObjectName = "MeetBeast1D";


var MeetBeast2D = DialogueLines[15]; // MeetBeast2D
MeetBeast2D.EditorObjectName = "MeetBeast2D";


var MeetBeast3D = DialogueLines[16]; // MeetBeast3D
MeetBeast3D.EditorObjectName = "MeetBeast3D";


var MeetMonolith1D = DialogueLines[17]; // MeetMonolith1D
MeetMonolith1D.EditorObjectName = "MeetMonolith1D";


var MeetMonolith2D = DialogueLines[18]; // MeetMonolith2D
MeetMonolith2D.EditorObjectName = "MeetMonolith2D";


var MeetMonolith3D = DialogueLines[19]; // MeetMonolith3D
MeetMonolith3D.EditorObjectName = "MeetMonolith3D";


var OorlBog1D = DialogueLines[20]; // OorlBog1D
// OorlBog1D to 3D fill 20 to 22. OorlBog_Script is Script[7], so the dialogue and script indices
// for a stem are unrelated.
OorlBog1D.EditorObjectName = "OorlBog1D";


var OorlBog2D = DialogueLines[21]; // OorlBog2D
OorlBog2D.EditorObjectName = "OorlBog2D";


var OorlBog3D = DialogueLines[22]; // OorlBog3D
OorlBog3D.EditorObjectName = "OorlBog3D";


var BarrierDebate2D = DialogueLines[23]; // BarrierDebate2D
// BarrierDebate 2D, 3D and 4D are here. Labels 1 and 5 for this stem are StoryLines entries 0 and
// 1, so this stem keeps no labels in NPCLines.
BarrierDebate2D.EditorObjectName = "BarrierDebate2D";


var BarrierDebate3D = DialogueLines[24]; // BarrierDebate3D
BarrierDebate3D.EditorObjectName = "BarrierDebate3D";


var BarrierDebate4D = DialogueLines[25]; // BarrierDebate4D
BarrierDebate4D.EditorObjectName = "BarrierDebate4D";


var MonolithDestroyed3D = DialogueLines[26]; // MonolithDestroyed3D
MonolithDestroyed3D.EditorObjectName = "MonolithDestroyed3D";


var MonolithDestroyed5D = DialogueLines[27]; // MonolithDestroyed5D
MonolithDestroyed5D.EditorObjectName = "MonolithDestroyed5D";


var MonolithDestroyed9D = DialogueLines[28]; // MonolithDestroyed9D
MonolithDestroyed9D.EditorObjectName = "MonolithDestroyed9D";


var MonolithDestroyed11D = DialogueLines[29]; // MonolithDestroyed11D
// MonolithDestroyed 3, 5, 9 and 11 are dialogue lines. Labels 2, 4, 8, 10 and 12 are NPC lines,
// and 1, 6 and 7 are story lines.
MonolithDestroyed11D.EditorObjectName = "MonolithDestroyed11D";


var BarrierOff2D = DialogueLines[30]; // BarrierOff2D
BarrierOff2D.EditorObjectName = "BarrierOff2D";


var BarrierOff3D = DialogueLines[31]; // BarrierOff3D
BarrierOff3D.EditorObjectName = "BarrierOff3D";


var SwampBeastDestroyed2D = DialogueLines[32]; // SwampBeastDestroyed2D
// Within this run the index equals 30 plus the label number (2D at 32, 9D at 39). Nothing keeps
// that relation once entries are inserted or moved, so it cannot be used to compute an index.
SwampBeastDestroyed2D.EditorObjectName = "SwampBeastDestroyed2D";


var SwampBeastDestroyed3D = DialogueLines[33]; // SwampBeastDestroyed3D
SwampBeastDestroyed3D.EditorObjectName = "SwampBeastDestroyed3D";


var SwampBeastDestroyed4D = DialogueLines[34]; // SwampBeastDestroyed4D
SwampBeastDestroyed4D.EditorObjectName = "SwampBeastDestroyed4D";


var SwampBeastDestroyed5D = DialogueLines[35]; // SwampBeastDestroyed5D
SwampBeastDestroyed5D.EditorObjectName = "SwampBeastDestroyed5D";


var SwampBeastDestroyed6D = DialogueLines[36]; // SwampBeastDestroyed6D
SwampBeastDestroyed6D.EditorObjectName = "SwampBeastDestroyed6D";


var SwampBeastDestroyed7D = DialogueLines[37]; // SwampBeastDestroyed7D
SwampBeastDestroyed7D.EditorObjectName = "SwampBeastDestroyed7D";


var SwampBeastDestroyed8D = DialogueLines[38]; // SwampBeastDestroyed8D
SwampBeastDestroyed8D.EditorObjectName = "SwampBeastDestroyed8D";


var SwampBeastDestroyed9D = DialogueLines[39]; // SwampBeastDestroyed9D
SwampBeastDestroyed9D.EditorObjectName = "SwampBeastDestroyed9D";


var SwampCage3D = DialogueLines[40]; // SwampCage3D
SwampCage3D.EditorObjectName = "SwampCage3D";


var SwampCage5D = DialogueLines[41]; // SwampCage5D
SwampCage5D.EditorObjectName = "SwampCage5D";


var SwampCage7D = DialogueLines[42]; // SwampCage7D
SwampCage7D.EditorObjectName = "SwampCage7D";


var SwampCage8D = DialogueLines[43]; // SwampCage8D
SwampCage8D.EditorObjectName = "SwampCage8D";


var WeeperSaved3D = DialogueLines[44]; // WeeperSaved3D
// WeeperSaved 3, 5 and 7 are dialogue lines, and 2, 4, 6 and 8 are NPC lines. The separate
// LinesWithAlternative entry WeeperSavedEnding shares the stem without the number.
WeeperSaved3D.EditorObjectName = "WeeperSaved3D";


var WeeperSaved5D = DialogueLines[45]; // WeeperSaved5D
WeeperSaved5D.EditorObjectName = "WeeperSaved5D";


var WeeperSaved7D = DialogueLines[46]; // WeeperSaved7D
WeeperSaved7D.EditorObjectName = "WeeperSaved7D";


var CurseSide1D = DialogueLines[47]; // CurseSide1D
// CurseSide1D and 2D match CurseSide_Script at Script index 14 by stem only.
CurseSide1D.EditorObjectName = "CurseSide1D";


var CurseSide2D = DialogueLines[48]; // CurseSide2D
CurseSide2D.EditorObjectName = "CurseSide2D";


var WeeperEnding3D = DialogueLines[49]; // WeeperEnding3D
// The split is not odd against even here. WeeperEnding 3, 5 and 6 are dialogue lines, while 7 is
// NPCLines entry 15, next to 2 and 4.
WeeperEnding3D.EditorObjectName = "WeeperEnding3D";


var WeeperEnding5D = DialogueLines[50]; // WeeperEnding5D
WeeperEnding5D.EditorObjectName = "WeeperEnding5D";


var WeeperEnding6D = DialogueLines[51]; // WeeperEnding6D
WeeperEnding6D.EditorObjectName = "WeeperEnding6D";


var KillSpreadersEnding3D = DialogueLines[52]; // KillSpreadersEnding3D
// KillSpreadersEnding3D is the only dialogue line for this stem. Labels 2 and 4 are NPC lines, and
// 1N is StoryLines entry 13.
KillSpreadersEnding3D.EditorObjectName = "KillSpreadersEnding3D";


var Hivemind4D = DialogueLines[53]; // Hivemind4D
Hivemind4D.EditorObjectName = "Hivemind4D";


var Hivemind5D = DialogueLines[54]; // Hivemind5D
Hivemind5D.EditorObjectName = "Hivemind5D";


var Hivemind7D = DialogueLines[55]; // Hivemind7D
Hivemind7D.EditorObjectName = "Hivemind7D";


var Hivemind9D = DialogueLines[56]; // Hivemind9D
Hivemind9D.EditorObjectName = "Hivemind9D";


var Hivemind11D = DialogueLines[57]; // Hivemind11D
Hivemind11D.EditorObjectName = "Hivemind11D";


var Hivemind13D = DialogueLines[58]; // Hivemind13D
Hivemind13D.EditorObjectName = "Hivemind13D";


var Hivemind15D = DialogueLines[59]; // Hivemind15D
Hivemind15D.EditorObjectName = "Hivemind15D";


var LeafclawsSpotted1D = DialogueLines[60]; // LeafclawsSpotted1D
// LeafclawsSpotted has an s after Leafclaw, unlike LeafclawSiege right below. The two stems must
// be searched separately.
LeafclawsSpotted1D.EditorObjectName = "LeafclawsSpotted1D";


var LeafclawsSpotted2D = DialogueLines[61]; // LeafclawsSpotted2D
LeafclawsSpotted2D.EditorObjectName = "LeafclawsSpotted2D";


var LeafclawSiege3D = DialogueLines[62]; // LeafclawSiege3D
LeafclawSiege3D.EditorObjectName = "LeafclawSiege3D";


var LeafclawSiege5D = DialogueLines[63]; // LeafclawSiege5D
LeafclawSiege5D.EditorObjectName = "LeafclawSiege5D";


var SavedSon3D = DialogueLines[64]; // SavedSon3D
SavedSon3D.EditorObjectName = "SavedSon3D";


var SavedSon5D = DialogueLines[65]; // SavedSon5D
SavedSon5D.EditorObjectName = "SavedSon5D";


var SavedSon7D = DialogueLines[66]; // SavedSon7D
SavedSon7D.EditorObjectName = "SavedSon7D";


var SavedSon11D = DialogueLines[67]; // SavedSon11D
SavedSon11D.EditorObjectName = "SavedSon11D";


var WildlingVillageEntrance1D = DialogueLines[68]; // WildlingVillageEntrance1D
// WildlingVillageEntrance1D and 2D pair by stem with WildlingVillageEntrance_Script at Script
// index 10.
WildlingVillageEntrance1D.EditorObjectName = "WildlingVillageEntrance1D";


var WildlingVillageEntrance2D = DialogueLines[69]; // WildlingVillageEntrance2D
WildlingVillageEntrance2D.EditorObjectName = "WildlingVillageEntrance2D";


var CaptiveWindWildlings3D = DialogueLines[70]; // CaptiveWindWildlings3D
CaptiveWindWildlings3D.EditorObjectName = "CaptiveWindWildlings3D";


var CaptiveWindWildlings5D = DialogueLines[71]; // CaptiveWindWildlings5D
CaptiveWindWildlings5D.EditorObjectName = "CaptiveWindWildlings5D";


var CaptiveWindWildlings7D = DialogueLines[72]; // CaptiveWindWildlings7D
CaptiveWindWildlings7D.EditorObjectName = "CaptiveWindWildlings7D";


var CaptiveWindWildlings9D = DialogueLines[73]; // CaptiveWindWildlings9D
CaptiveWindWildlings9D.EditorObjectName = "CaptiveWindWildlings9D";


var CaptiveWindWildlings15D = DialogueLines[74]; // CaptiveWindWildlings15D
CaptiveWindWildlings15D.EditorObjectName = "CaptiveWindWildlings15D";


var RunawaySon3D = DialogueLines[75]; // RunawaySon3D
RunawaySon3D.EditorObjectName = "RunawaySon3D";


var RunawaySon5D = DialogueLines[76]; // RunawaySon5D
RunawaySon5D.EditorObjectName = "RunawaySon5D";


var RunawaySon9D = DialogueLines[77]; // RunawaySon9D
RunawaySon9D.EditorObjectName = "RunawaySon9D";


var RunawaySon15D = DialogueLines[78]; // RunawaySon15D
RunawaySon15D.EditorObjectName = "RunawaySon15D";


var WoundedWildling4D = DialogueLines[79]; // WoundedWildling4D
// For WoundedWildling the even numbers 4 to 10 are dialogue lines and the odd numbers 3 to 11 are
// NPC lines. That is the reverse of stems such as CaptiveWindWildlings.
WoundedWildling4D.EditorObjectName = "WoundedWildling4D";


var WoundedWildling6D = DialogueLines[80]; // WoundedWildling6D
WoundedWildling6D.EditorObjectName = "WoundedWildling6D";


var WoundedWildling8D = DialogueLines[81]; // WoundedWildling8D
WoundedWildling8D.EditorObjectName = "WoundedWildling8D";


var WoundedWildling10D = DialogueLines[82]; // WoundedWildling10D
WoundedWildling10D.EditorObjectName = "WoundedWildling10D";


var WoundedWildlingFarIntro1D = DialogueLines[83]; // WoundedWildlingFarIntro1D
// The FarIntro and Intro pairs fill 83 to 86. Their scripts, WoundedWildlingFarIntro_Script and
// WoundedWildlingIntro_Script, are Script entries 11 and 12.
WoundedWildlingFarIntro1D.EditorObjectName = "WoundedWildlingFarIntro1D";


var WoundedWildlingFarIntro2D = DialogueLines[84]; // WoundedWildlingFarIntro2D
WoundedWildlingFarIntro2D.EditorObjectName = "WoundedWildlingFarIntro2D";


var WoundedWildlingIntro1D = DialogueLines[85]; // WoundedWildlingIntro1D
WoundedWildlingIntro1D.EditorObjectName = "WoundedWildlingIntro1D";


var WoundedWildlingIntro2D = DialogueLines[86]; // WoundedWildlingIntro2D
WoundedWildlingIntro2D.EditorObjectName = "WoundedWildlingIntro2D";


// "5AD" comes before "4D" in this collection. Position follows the data, not the number in the
// name.
var C3Alchemist5AD = DialogueLines[87]; // C3Alchemist5AD
C3Alchemist5AD.EditorObjectName = "C3Alchemist5AD";


var C3Alchemist4D = DialogueLines[88]; // C3Alchemist4D
// C3Alchemist4D here and C3Alchemist4AD at NPCLines 53 are separate entries. The A before the
// final D is part of the stored label.
C3Alchemist4D.EditorObjectName = "C3Alchemist4D";


var C3Alchemist6D = DialogueLines[89]; // C3Alchemist6D
C3Alchemist6D.EditorObjectName = "C3Alchemist6D";


var C3Alchemist8D = DialogueLines[90]; // C3Alchemist8D
C3Alchemist8D.EditorObjectName = "C3Alchemist8D";


var C3Alchemist10D = DialogueLines[91]; // C3Alchemist10D
C3Alchemist10D.EditorObjectName = "C3Alchemist10D";


var C3Alchemist12D = DialogueLines[92]; // C3Alchemist12D
C3Alchemist12D.EditorObjectName = "C3Alchemist12D";


var C3Alchemist14D = DialogueLines[93]; // C3Alchemist14D
C3Alchemist14D.EditorObjectName = "C3Alchemist14D";


var C3AlchemistTreasure2D = DialogueLines[94]; // C3AlchemistTreasure2D
// C3AlchemistTreasure 2D to 7D fill 94 to 99 in rising order, all in DialogueLines. No NPCLines
// label shares this stem.
C3AlchemistTreasure2D.EditorObjectName = "C3AlchemistTreasure2D";


var C3AlchemistTreasure3D = DialogueLines[95]; // C3AlchemistTreasure3D
C3AlchemistTreasure3D.EditorObjectName = "C3AlchemistTreasure3D";


var C3AlchemistTreasure4D = DialogueLines[96]; // C3AlchemistTreasure4D
C3AlchemistTreasure4D.EditorObjectName = "C3AlchemistTreasure4D";


var C3AlchemistTreasure5D = DialogueLines[97]; // C3AlchemistTreasure5D
C3AlchemistTreasure5D.EditorObjectName = "C3AlchemistTreasure5D";


var C3AlchemistTreasure6D = DialogueLines[98]; // C3AlchemistTreasure6D
C3AlchemistTreasure6D.EditorObjectName = "C3AlchemistTreasure6D";


var C3AlchemistTreasure7D = DialogueLines[99]; // C3AlchemistTreasure7D
C3AlchemistTreasure7D.EditorObjectName = "C3AlchemistTreasure7D";


var C3AlchemistTreasureEntrance1D = DialogueLines[100]; // C3AlchemistTreasureEntrance1D
C3AlchemistTreasureEntrance1D.EditorObjectName = "C3AlchemistTreasureEntrance1D";


var C3AlchemistTreasureEntrance2D = DialogueLines[101]; // C3AlchemistTreasureEntrance2D
C3AlchemistTreasureEntrance2D.EditorObjectName = "C3AlchemistTreasureEntrance2D";


var CocoonNoticed1D = DialogueLines[102]; // CocoonNoticed1D
// CocoonNoticed and AliveCocoonNoticed are distinct stems with separate scripts, Script entries 15
// and 18.
CocoonNoticed1D.EditorObjectName = "CocoonNoticed1D";


var CocoonNoticed2D = DialogueLines[103]; // CocoonNoticed2D
CocoonNoticed2D.EditorObjectName = "CocoonNoticed2D";


var MazeEntrance1D = DialogueLines[104]; // MazeEntrance1D
MazeEntrance1D.EditorObjectName = "MazeEntrance1D";


var MazeEntrance2D = DialogueLines[105]; // MazeEntrance2D
MazeEntrance2D.EditorObjectName = "MazeEntrance2D";


var MazeArtefact1D = DialogueLines[106]; // MazeArtefact1D
// The MazeArtefact labels 1D to 4D differ from the MazeArtefactPicked labels further down, which
// run 2, 3, 7 and 8 here, with 4, 5 and 6 in NPCLines.
MazeArtefact1D.EditorObjectName = "MazeArtefact1D";


var MazeArtefact2D = DialogueLines[107]; // MazeArtefact2D
MazeArtefact2D.EditorObjectName = "MazeArtefact2D";


var MazeArtefact3D = DialogueLines[108]; // MazeArtefact3D
MazeArtefact3D.EditorObjectName = "MazeArtefact3D";


var MazeArtefact4D = DialogueLines[109]; // MazeArtefact4D
MazeArtefact4D.EditorObjectName = "MazeArtefact4D";


var AliveCocoonNoticed1D = DialogueLines[110]; // AliveCocoonNoticed1D
AliveCocoonNoticed1D.EditorObjectName = "AliveCocoonNoticed1D";


var AliveCocoonNoticed2D = DialogueLines[111]; // AliveCocoonNoticed2D
AliveCocoonNoticed2D.EditorObjectName = "AliveCocoonNoticed2D";


var AliveCocoon2D = DialogueLines[112]; // AliveCocoon2D
// AliveCocoon2D to 4D fill 112 to 114. Number 5 is StoryLines entry 40, and the related action
// AliveCocoon_CharacterDies is ActionLines 27.
AliveCocoon2D.EditorObjectName = "AliveCocoon2D";


var AliveCocoon3D = DialogueLines[113]; // AliveCocoon3D
AliveCocoon3D.EditorObjectName = "AliveCocoon3D";


var AliveCocoon4D = DialogueLines[114]; // AliveCocoon4D
AliveCocoon4D.EditorObjectName = "AliveCocoon4D";


var MazeArtefactPicked2D = DialogueLines[115]; // MazeArtefactPicked2D
MazeArtefactPicked2D.EditorObjectName = "MazeArtefactPicked2D";


var MazeArtefactPicked3D = DialogueLines[116]; // MazeArtefactPicked3D
MazeArtefactPicked3D.EditorObjectName = "MazeArtefactPicked3D";


var MazeArtefactPicked7D = DialogueLines[117]; // MazeArtefactPicked7D
MazeArtefactPicked7D.EditorObjectName = "MazeArtefactPicked7D";


var MazeArtefactPicked8D = DialogueLines[118]; // MazeArtefactPicked8D
MazeArtefactPicked8D.EditorObjectName = "MazeArtefactPicked8D";


var ScavengerCampNoticed1D = DialogueLines[119]; // ScavengerCampNoticed1D
ScavengerCampNoticed1D.EditorObjectName = "ScavengerCampNoticed1D";


var ScavengerCampNoticed2D = DialogueLines[120]; // ScavengerCampNoticed2D
ScavengerCampNoticed2D.EditorObjectName = "ScavengerCampNoticed2D";


var ScavengerKidnapper3D = DialogueLines[121]; // ScavengerKidnapper3D
// ScavengerKidnapper odd numbers 3 to 11 are dialogue lines here, and the even numbers 2 to 12 are
// NPC lines.
ScavengerKidnapper3D.EditorObjectName = "ScavengerKidnapper3D";


var ScavengerKidnapper5D = DialogueLines[122]; // ScavengerKidnapper5D
ScavengerKidnapper5D.EditorObjectName = "ScavengerKidnapper5D";


var ScavengerKidnapper7D = DialogueLines[123]; // ScavengerKidnapper7D
ScavengerKidnapper7D.EditorObjectName = "ScavengerKidnapper7D";


var ScavengerKidnapper9D = DialogueLines[124]; // ScavengerKidnapper9D
ScavengerKidnapper9D.EditorObjectName = "ScavengerKidnapper9D";


var ScavengerKidnapper11D = DialogueLines[125]; // ScavengerKidnapper11D
ScavengerKidnapper11D.EditorObjectName = "ScavengerKidnapper11D";


var ScavengerOutro3D = DialogueLines[126]; // ScavengerOutro3D
// ScavengerOutro3D is the only dialogue line for this stem. 1N is a story line and 2D is NPCLines
// entry 70.
ScavengerOutro3D.EditorObjectName = "ScavengerOutro3D";


var WeaverVillageNoticed1D = DialogueLines[127]; // WeaverVillageNoticed1D
WeaverVillageNoticed1D.EditorObjectName = "WeaverVillageNoticed1D";


var WeaverVillageNoticed2D = DialogueLines[128]; // WeaverVillageNoticed2D
WeaverVillageNoticed2D.EditorObjectName = "WeaverVillageNoticed2D";


var AgitatedWeaver3D = DialogueLines[129]; // AgitatedWeaver3D
// AgitatedWeaver odd numbers 3 to 15 fill 129 to 135. The even numbers 2 to 16 are NPCLines 71 to
// 78, and 1N is StoryLines 43.
AgitatedWeaver3D.EditorObjectName = "AgitatedWeaver3D";


var AgitatedWeaver5D = DialogueLines[130]; // AgitatedWeaver5D
AgitatedWeaver5D.EditorObjectName = "AgitatedWeaver5D";


var AgitatedWeaver7D = DialogueLines[131]; // AgitatedWeaver7D
AgitatedWeaver7D.EditorObjectName = "AgitatedWeaver7D";


var AgitatedWeaver9D = DialogueLines[132]; // AgitatedWeaver9D
AgitatedWeaver9D.EditorObjectName = "AgitatedWeaver9D";


var AgitatedWeaver11D = DialogueLines[133]; // AgitatedWeaver11D
AgitatedWeaver11D.EditorObjectName = "AgitatedWeaver11D";


var AgitatedWeaver13D = DialogueLines[134]; // AgitatedWeaver13D
AgitatedWeaver13D.EditorObjectName = "AgitatedWeaver13D";


var AgitatedWeaver15D = DialogueLines[135]; // AgitatedWeaver15D
AgitatedWeaver15D.EditorObjectName = "AgitatedWeaver15D";


var WeaversSaved3D = DialogueLines[136]; // WeaversSaved3D
WeaversSaved3D.EditorObjectName = "WeaversSaved3D";


var LimblessTorsoNoticed1D = DialogueLines[137]; // LimblessTorsoNoticed1D
// LimblessTorsoNoticed, TornLimbsNoticed and HeadsOnTree each have their own Script entry, 21, 22
// and 23, which carry the same stems.
LimblessTorsoNoticed1D.EditorObjectName = "LimblessTorsoNoticed1D";


var TornLimbsNoticed1D = DialogueLines[138]; // TornLimbsNoticed1D
TornLimbsNoticed1D.EditorObjectName = "TornLimbsNoticed1D";


var HeadsOnTree1D = DialogueLines[139]; // HeadsOnTree1D
HeadsOnTree1D.EditorObjectName = "HeadsOnTree1D";


var HeadsOnTree2D = DialogueLines[140]; // HeadsOnTree2D
HeadsOnTree2D.EditorObjectName = "HeadsOnTree2D";


var HeadsOnTree3D = DialogueLines[141]; // HeadsOnTree3D
HeadsOnTree3D.EditorObjectName = "HeadsOnTree3D";


var WoundedScavengerNoticed1D = DialogueLines[142]; // WoundedScavengerNoticed1D
// WoundedScavengerNoticed1D is a separate stem from the WoundedScavenger labels that follow at 143
// to 147.
WoundedScavengerNoticed1D.EditorObjectName = "WoundedScavengerNoticed1D";


var WoundedScavenger3D = DialogueLines[143]; // WoundedScavenger3D
WoundedScavenger3D.EditorObjectName = "WoundedScavenger3D";


var WoundedScavenger5D = DialogueLines[144]; // WoundedScavenger5D
WoundedScavenger5D.EditorObjectName = "WoundedScavenger5D";


var WoundedScavenger7D = DialogueLines[145]; // WoundedScavenger7D
WoundedScavenger7D.EditorObjectName = "WoundedScavenger7D";


var WoundedScavenger9D = DialogueLines[146]; // WoundedScavenger9D
WoundedScavenger9D.EditorObjectName = "WoundedScavenger9D";


var WoundedScavenger11D = DialogueLines[147]; // WoundedScavenger11D
WoundedScavenger11D.EditorObjectName = "WoundedScavenger11D";


var C2BarrowsNoticed1D = DialogueLines[148]; // C2BarrowsNoticed1D
// C2BarrowsNoticed1D and C2BarrowsOffNoticed1D differ by the word Off. Each has a matching Script
// entry, 25 and 26.
C2BarrowsNoticed1D.EditorObjectName = "C2BarrowsNoticed1D";


var C2BarrowsOffNoticed1D = DialogueLines[149]; // C2BarrowsOffNoticed1D
C2BarrowsOffNoticed1D.EditorObjectName = "C2BarrowsOffNoticed1D";


var C2Alchemist3D = DialogueLines[150]; // C2Alchemist3D
// C2Alchemist labels numbered 2 to 22 make 21 entries: the 10 odd ones fill 150 to 159 here, and
// the 11 even ones fill NPCLines 86 to 96.
C2Alchemist3D.EditorObjectName = "C2Alchemist3D";


var C2Alchemist5D = DialogueLines[151]; // C2Alchemist5D
C2Alchemist5D.EditorObjectName = "C2Alchemist5D";


var C2Alchemist7D = DialogueLines[152]; // C2Alchemist7D
C2Alchemist7D.EditorObjectName = "C2Alchemist7D";


var C2Alchemist9D = DialogueLines[153]; // C2Alchemist9D
C2Alchemist9D.EditorObjectName = "C2Alchemist9D";


var C2Alchemist11D = DialogueLines[154]; // C2Alchemist11D
C2Alchemist11D.EditorObjectName = "C2Alchemist11D";


var C2Alchemist13D = DialogueLines[155]; // C2Alchemist13D
C2Alchemist13D.EditorObjectName = "C2Alchemist13D";


var C2Alchemist15D = DialogueLines[156]; // C2Alchemist15D
C2Alchemist15D.EditorObjectName = "C2Alchemist15D";


var C2Alchemist17D = DialogueLines[157]; // C2Alchemist17D
C2Alchemist17D.EditorObjectName = "C2Alchemist17D";


var C2Alchemist19D = DialogueLines[158]; // C2Alchemist19D
C2Alchemist19D.EditorObjectName = "C2Alchemist19D";


var C2Alchemist21D = DialogueLines[159]; // C2Alchemist21D
C2Alchemist21D.EditorObjectName = "C2Alchemist21D";


var ScavengersCampNoticed1D = DialogueLines[160]; // ScavengersCampNoticed1D
// This label, with an s, is a different entry from ScavengerCampNoticed1D at 119. Both have Script
// entries, 27 and 19.
ScavengersCampNoticed1D.EditorObjectName = "ScavengersCampNoticed1D";


var ScavengersCampNoticed2D = DialogueLines[161]; // ScavengersCampNoticed2D
ScavengersCampNoticed2D.EditorObjectName = "ScavengersCampNoticed2D";


var ScavengersCamp3D = DialogueLines[162]; // ScavengersCamp3D
ScavengersCamp3D.EditorObjectName = "ScavengersCamp3D";


var ScavengersCamp5D = DialogueLines[163]; // ScavengersCamp5D
ScavengersCamp5D.EditorObjectName = "ScavengersCamp5D";


var ScavengersCamp7D = DialogueLines[164]; // ScavengersCamp7D
ScavengersCamp7D.EditorObjectName = "ScavengersCamp7D";


var ScavengersDemonMaster4D = DialogueLines[165]; // ScavengersDemonMaster4D
// ScavengersDemonMaster even numbers 4 to 16 give 7 entries at 165 to 171. The odd numbers 3 to 17
// give 8 entries at NPCLines 101 to 108.
ScavengersDemonMaster4D.EditorObjectName = "ScavengersDemonMaster4D";


var ScavengersDemonMaster6D = DialogueLines[166]; // ScavengersDemonMaster6D
ScavengersDemonMaster6D.EditorObjectName = "ScavengersDemonMaster6D";


var ScavengersDemonMaster8D = DialogueLines[167]; // ScavengersDemonMaster8D
ScavengersDemonMaster8D.EditorObjectName = "ScavengersDemonMaster8D";


var ScavengersDemonMaster10D = DialogueLines[168]; // ScavengersDemonMaster10D
ScavengersDemonMaster10D.EditorObjectName = "ScavengersDemonMaster10D";


var ScavengersDemonMaster12D = DialogueLines[169]; // ScavengersDemonMaster12D
ScavengersDemonMaster12D.EditorObjectName = "ScavengersDemonMaster12D";


var ScavengersDemonMaster14D = DialogueLines[170]; // ScavengersDemonMaster14D
ScavengersDemonMaster14D.EditorObjectName = "ScavengersDemonMaster14D";


var ScavengersDemonMaster16D = DialogueLines[171]; // ScavengersDemonMaster16D
ScavengersDemonMaster16D.EditorObjectName = "ScavengersDemonMaster16D";


var ScavengersCampBack3D = DialogueLines[172]; // ScavengersCampBack3D
// ScavengersCampBack3D and 5D are here, 2D, 4D and 6D are NPC lines, and 1N and 7N are story
// lines.
ScavengersCampBack3D.EditorObjectName = "ScavengersCampBack3D";


var ScavengersCampBack5D = DialogueLines[173]; // ScavengersCampBack5D
ScavengersCampBack5D.EditorObjectName = "ScavengersCampBack5D";


var BlackSiteEntrance1D = DialogueLines[174]; // BlackSiteEntrance1D
// The BlackSite location labels from 174 to 181 each have one or two dialogue lines. Their Script
// entries run 28 to 32.
BlackSiteEntrance1D.EditorObjectName = "BlackSiteEntrance1D";


var BlackSiteTower1D = DialogueLines[175]; // BlackSiteTower1D
BlackSiteTower1D.EditorObjectName = "BlackSiteTower1D";


var BlackSiteTower2D = DialogueLines[176]; // BlackSiteTower2D
BlackSiteTower2D.EditorObjectName = "BlackSiteTower2D";


var BlackSiteEnlightener1D = DialogueLines[177]; // BlackSiteEnlightener1D
BlackSiteEnlightener1D.EditorObjectName = "BlackSiteEnlightener1D";


var BlackSiteEnlightener2D = DialogueLines[178]; // BlackSiteEnlightener2D
BlackSiteEnlightener2D.EditorObjectName = "BlackSiteEnlightener2D";


var BlackSiteAshes1D = DialogueLines[179]; // BlackSiteAshes1D
BlackSiteAshes1D.EditorObjectName = "BlackSiteAshes1D";


var BlackSiteAshes2D = DialogueLines[180]; // BlackSiteAshes2D
BlackSiteAshes2D.EditorObjectName = "BlackSiteAshes2D";


var BlackSiteBones1D = DialogueLines[181]; // BlackSiteBones1D
BlackSiteBones1D.EditorObjectName = "BlackSiteBones1D";


var BlackSiteEnlightenerTalk3D = DialogueLines[182]; // BlackSiteEnlightenerTalk3D
// BlackSiteEnlightenerTalk 3, 5 and 7 are dialogue lines. Labels 2, 4, 6 and 8 are NPCLines 112 to
// 115.
BlackSiteEnlightenerTalk3D.EditorObjectName = "BlackSiteEnlightenerTalk3D";


var BlackSiteEnlightenerTalk5D = DialogueLines[183]; // BlackSiteEnlightenerTalk5D
BlackSiteEnlightenerTalk5D.EditorObjectName = "BlackSiteEnlightenerTalk5D";


var BlackSiteEnlightenerTalk7D = DialogueLines[184]; // BlackSiteEnlightenerTalk7D
BlackSiteEnlightenerTalk7D.EditorObjectName = "BlackSiteEnlightenerTalk7D";


var BlackSitePrisonersFate2D = DialogueLines[185]; // BlackSitePrisonersFate2D
// BlackSitePrisonersFate2D, 3D and 4D are contiguous here, even though 3N is also a StoryLines
// label.
BlackSitePrisonersFate2D.EditorObjectName = "BlackSitePrisonersFate2D";


var BlackSitePrisonersFate3D = DialogueLines[186]; // BlackSitePrisonersFate3D
BlackSitePrisonersFate3D.EditorObjectName = "BlackSitePrisonersFate3D";


var BlackSitePrisonersFate4D = DialogueLines[187]; // BlackSitePrisonersFate4D
BlackSitePrisonersFate4D.EditorObjectName = "BlackSitePrisonersFate4D";


var SuppliesComplete1D = DialogueLines[188]; // SuppliesComplete1D
// For SuppliesComplete the label numbered 1 is a dialogue line, not a story line. The odd numbers
// are here and the even numbers 2, 4 and 6 are NPC lines.
SuppliesComplete1D.EditorObjectName = "SuppliesComplete1D";


var SuppliesComplete3D = DialogueLines[189]; // SuppliesComplete3D
SuppliesComplete3D.EditorObjectName = "SuppliesComplete3D";


var SuppliesComplete5D = DialogueLines[190]; // SuppliesComplete5D
SuppliesComplete5D.EditorObjectName = "SuppliesComplete5D";


var AlmostHome1D = DialogueLines[191]; // AlmostHome1D
// AlmostHome1D and 3D are dialogue lines, and 2D and 4D are NPCLines 119 and 120.
AlmostHome1D.EditorObjectName = "AlmostHome1D";


var AlmostHome3D = DialogueLines[192]; // AlmostHome3D
AlmostHome3D.EditorObjectName = "AlmostHome3D";


var ChaseOpening1D = DialogueLines[193]; // ChaseOpening1D
// ChaseOpening and ChaseBridge have dialogue lines and scripts (Script 34 and 35).
// ChaseBridgeCrossed has dialogue lines, NPC lines and a Stories entry.
ChaseOpening1D.EditorObjectName = "ChaseOpening1D";


var ChaseOpening2D = DialogueLines[194]; // ChaseOpening2D
ChaseOpening2D.EditorObjectName = "ChaseOpening2D";


var ChaseBridge1D = DialogueLines[195]; // ChaseBridge1D
ChaseBridge1D.EditorObjectName = "ChaseBridge1D";


var ChaseBridgeCrossed1D = DialogueLines[196]; // ChaseBridgeCrossed1D
ChaseBridgeCrossed1D.EditorObjectName = "ChaseBridgeCrossed1D";


var ChaseBridgeCrossed3D = DialogueLines[197]; // ChaseBridgeCrossed3D
ChaseBridgeCrossed3D.EditorObjectName = "ChaseBridgeCrossed3D";


var ChaseBridgeCrossed5D = DialogueLines[198]; // ChaseBridgeCrossed5D
ChaseBridgeCrossed5D.EditorObjectName = "ChaseBridgeCrossed5D";


var Crucified1D = DialogueLines[199]; // Crucified1D
// Crucified1D and 2D share a stem with Crucified_Script at Script index 33.
Crucified1D.EditorObjectName = "Crucified1D";


var Crucified2D = DialogueLines[200]; // Crucified2D
Crucified2D.EditorObjectName = "Crucified2D";


var DistressedDweller3D = DialogueLines[201]; // DistressedDweller3D
DistressedDweller3D.EditorObjectName = "DistressedDweller3D";


var WildMageSmoke1D = DialogueLines[202]; // WildMageSmoke1D
// WildMageSmoke and WildMageMet pair with Script entries 36 and 37.
WildMageSmoke1D.EditorObjectName = "WildMageSmoke1D";


var WildMageSmoke2D = DialogueLines[203]; // WildMageSmoke2D
WildMageSmoke2D.EditorObjectName = "WildMageSmoke2D";


var WildMageMet1D = DialogueLines[204]; // WildMageMet1D
WildMageMet1D.EditorObjectName = "WildMageMet1D";


var WildMageMet2D = DialogueLines[205]; // WildMageMet2D
WildMageMet2D.EditorObjectName = "WildMageMet2D";


var WildMageAccident1_4D = DialogueLines[206]; // WildMageAccident1_4D
// For the first two accidents, numbers 1 and 2 are story lines, 3 is an NPC line and 4 is a
// dialogue line, so each takes one entry from each of three collections.
WildMageAccident1_4D.EditorObjectName = "WildMageAccident1_4D";


var WildMageAccident2_4D = DialogueLines[207]; // WildMageAccident2_4D
WildMageAccident2_4D.EditorObjectName = "WildMageAccident2_4D";


var WildMageAccident3_3D = DialogueLines[208]; // WildMageAccident3_3D
// The third accident's odd numbers 3 to 11 sit here at 208 to 212. Its even numbers 4 to 12 are
// NPCLines 129 to 133.
WildMageAccident3_3D.EditorObjectName = "WildMageAccident3_3D";


var WildMageAccident3_5D = DialogueLines[209]; // WildMageAccident3_5D
WildMageAccident3_5D.EditorObjectName = "WildMageAccident3_5D";


var WildMageAccident3_7D = DialogueLines[210]; // WildMageAccident3_7D
WildMageAccident3_7D.EditorObjectName = "WildMageAccident3_7D";


var WildMageAccident3_9D = DialogueLines[211]; // WildMageAccident3_9D
WildMageAccident3_9D.EditorObjectName = "WildMageAccident3_9D";


var WildMageAccident3_11D = DialogueLines[212]; // WildMageAccident3_11D
WildMageAccident3_11D.EditorObjectName = "WildMageAccident3_11D";


var C1Arrival5D = DialogueLines[213]; // C1Arrival5D
// C1Arrival 5, 7, 9 and 11 alternate with the NPC labels 4, 6, 8 and 10. Number 12 is also a
// dialogue line here, and 13 returns to NPCLines.
C1Arrival5D.EditorObjectName = "C1Arrival5D";


var C1Arrival7D = DialogueLines[214]; // C1Arrival7D
C1Arrival7D.EditorObjectName = "C1Arrival7D";


var C1Arrival9D = DialogueLines[215]; // C1Arrival9D
C1Arrival9D.EditorObjectName = "C1Arrival9D";


var C1Arrival11D = DialogueLines[216]; // C1Arrival11D
C1Arrival11D.EditorObjectName = "C1Arrival11D";


var C1Arrival12D = DialogueLines[217]; // C1Arrival12D
C1Arrival12D.EditorObjectName = "C1Arrival12D";


// The first dialogue test entry is stored without a "D" suffix, though the variable has one.
var DialogueTestD = DialogueLines[218]; // DialogueTest
DialogueTestD.EditorObjectName = "DialogueTest";


var DialogueTest2D = DialogueLines[219]; // DialogueTest2
// Like DialogueTest, these stored labels have no D suffix. The D in the variable name does not
// reach the string.
DialogueTest2D.EditorObjectName = "DialogueTest2";


var DialogueTest3D = DialogueLines[220]; // DialogueTest3
DialogueTest3D.EditorObjectName = "DialogueTest3";


// NPCLines holds the even-numbered or alternate lines of the same conversations whose other lines
// sit in DialogueLines. A name only tells which collection to look in by checking both.
var MonolithDestroyed2D = NPCLines[0]; // MonolithDestroyed2D
MonolithDestroyed2D.EditorObjectName = "MonolithDestroyed2D";


var MonolithDestroyed4D = NPCLines[1]; // MonolithDestroyed4D
// NPCLines must reach index 134, 135 entries in all. A shorter collection stops the run at its
// first missing index, leaving ActionLines and everything below unset.
MonolithDestroyed4D.EditorObjectName = "MonolithDestroyed4D";


var MonolithDestroyed8D = NPCLines[2]; // MonolithDestroyed8D
MonolithDestroyed8D.EditorObjectName = "MonolithDestroyed8D";


var MonolithDestroyed10D = NPCLines[3]; // MonolithDestroyed10D
MonolithDestroyed10D.EditorObjectName = "MonolithDestroyed10D";


var MonolithDestroyed12D = NPCLines[4]; // MonolithDestroyed12D
// MonolithDestroyed12D is the highest-numbered label for this stem. The NPC labels 2, 4, 8, 10 and
// 12 fill 0 to 4.
MonolithDestroyed12D.EditorObjectName = "MonolithDestroyed12D";


var SwampCage2D = NPCLines[5]; // SwampCage2D
// SwampCage2D, 4D and 6D fill NPCLines 5 to 7. This stem's labels appear in StoryLines,
// DialogueLines and NPCLines alike.
SwampCage2D.EditorObjectName = "SwampCage2D";


var SwampCage4D = NPCLines[6]; // SwampCage4D
SwampCage4D.EditorObjectName = "SwampCage4D";


var SwampCage6D = NPCLines[7]; // SwampCage6D
SwampCage6D.EditorObjectName = "SwampCage6D";


var C1Arrival4D = NPCLines[8]; // C1Arrival4D
// C1Arrival even numbers 4 to 10 plus 13 fill 8 to 12, so this stem sits near the start of
// NPCLines but near the end of DialogueLines.
C1Arrival4D.EditorObjectName = "C1Arrival4D";


var C1Arrival6D = NPCLines[9]; // C1Arrival6D
C1Arrival6D.EditorObjectName = "C1Arrival6D";


var C1Arrival8D = NPCLines[10]; // C1Arrival8D
C1Arrival8D.EditorObjectName = "C1Arrival8D";


var C1Arrival10D = NPCLines[11]; // C1Arrival10D
C1Arrival10D.EditorObjectName = "C1Arrival10D";


var C1Arrival13D = NPCLines[12]; // C1Arrival13D
C1Arrival13D.EditorObjectName = "C1Arrival13D";


var WeeperEnding2D = NPCLines[13]; // WeeperEnding2D
// WeeperEnding2D, 4D and 7D fill 13 to 15. Numbers 3, 5 and 6 are in DialogueLines.
WeeperEnding2D.EditorObjectName = "WeeperEnding2D";


var WeeperEnding4D = NPCLines[14]; // WeeperEnding4D
WeeperEnding4D.EditorObjectName = "WeeperEnding4D";


var WeeperEnding7D = NPCLines[15]; // WeeperEnding7D
WeeperEnding7D.EditorObjectName = "WeeperEnding7D";


var KillSpreadersEnding2D = NPCLines[16]; // KillSpreadersEnding2D
// KillSpreadersEnding2D and 4D are the only NPC lines for this stem, at 16 and 17.
KillSpreadersEnding2D.EditorObjectName = "KillSpreadersEnding2D";


var KillSpreadersEnding4D = NPCLines[17]; // KillSpreadersEnding4D
KillSpreadersEnding4D.EditorObjectName = "KillSpreadersEnding4D";


var WeeperSaved2D = NPCLines[18]; // WeeperSaved2D
// WeeperSaved even numbers 2 to 8 fill 18 to 21 in rising order.
WeeperSaved2D.EditorObjectName = "WeeperSaved2D";


var WeeperSaved4D = NPCLines[19]; // WeeperSaved4D
WeeperSaved4D.EditorObjectName = "WeeperSaved4D";


var WeeperSaved6D = NPCLines[20]; // WeeperSaved6D
WeeperSaved6D.EditorObjectName = "WeeperSaved6D";


var WeeperSaved8D = NPCLines[21]; // WeeperSaved8D
WeeperSaved8D.EditorObjectName = "WeeperSaved8D";


var Hivemind3D = NPCLines[22]; // Hivemind3D
// Hivemind3D, 6D, 8D and the even numbers up to 16 fill 22 to 28. Number 3 is odd but still an NPC
// line.
Hivemind3D.EditorObjectName = "Hivemind3D";


var Hivemind6D = NPCLines[23]; // Hivemind6D
Hivemind6D.EditorObjectName = "Hivemind6D";


var Hivemind8D = NPCLines[24]; // Hivemind8D
Hivemind8D.EditorObjectName = "Hivemind8D";


var Hivemind10D = NPCLines[25]; // Hivemind10D
Hivemind10D.EditorObjectName = "Hivemind10D";


var Hivemind12D = NPCLines[26]; // Hivemind12D
Hivemind12D.EditorObjectName = "Hivemind12D";


var Hivemind14D = NPCLines[27]; // Hivemind14D
Hivemind14D.EditorObjectName = "Hivemind14D";


var Hivemind16D = NPCLines[28]; // Hivemind16D
Hivemind16D.EditorObjectName = "Hivemind16D";


var LeafclawSiege4D = NPCLines[29]; // LeafclawSiege4D
// LeafclawSiege4D and 6D at 29 and 30 are the NPC lines for this stem.
LeafclawSiege4D.EditorObjectName = "LeafclawSiege4D";


var LeafclawSiege6D = NPCLines[30]; // LeafclawSiege6D
LeafclawSiege6D.EditorObjectName = "LeafclawSiege6D";


var SavedSon2D = NPCLines[31]; // SavedSon2D
// SavedSon2D, 4D, 6D and 12D fill 31 to 34. There is a gap in the numbers between 6 and 12.
SavedSon2D.EditorObjectName = "SavedSon2D";


var SavedSon4D = NPCLines[32]; // SavedSon4D
SavedSon4D.EditorObjectName = "SavedSon4D";


var SavedSon6D = NPCLines[33]; // SavedSon6D
SavedSon6D.EditorObjectName = "SavedSon6D";


var SavedSon12D = NPCLines[34]; // SavedSon12D
SavedSon12D.EditorObjectName = "SavedSon12D";


var CaptiveWindWildlings2D = NPCLines[35]; // CaptiveWindWildlings2D
// CaptiveWindWildlings even numbers 2 to 10, then 14 and 16, fill 35 to 41.
CaptiveWindWildlings2D.EditorObjectName = "CaptiveWindWildlings2D";


var CaptiveWindWildlings4D = NPCLines[36]; // CaptiveWindWildlings4D
CaptiveWindWildlings4D.EditorObjectName = "CaptiveWindWildlings4D";


var CaptiveWindWildlings6D = NPCLines[37]; // CaptiveWindWildlings6D
CaptiveWindWildlings6D.EditorObjectName = "CaptiveWindWildlings6D";


var CaptiveWindWildlings8D = NPCLines[38]; // CaptiveWindWildlings8D
CaptiveWindWildlings8D.EditorObjectName = "CaptiveWindWildlings8D";


var CaptiveWindWildlings10D = NPCLines[39]; // CaptiveWindWildlings10D
CaptiveWindWildlings10D.EditorObjectName = "CaptiveWindWildlings10D";


var CaptiveWindWildlings14D = NPCLines[40]; // CaptiveWindWildlings14D
CaptiveWindWildlings14D.EditorObjectName = "CaptiveWindWildlings14D";


var CaptiveWindWildlings16D = NPCLines[41]; // CaptiveWindWildlings16D
CaptiveWindWildlings16D.EditorObjectName = "CaptiveWindWildlings16D";


var RunawaySon2D = NPCLines[42]; // RunawaySon2D
// RunawaySon even numbers 2 to 8, then 14 and 16, fill 42 to 47.
RunawaySon2D.EditorObjectName = "RunawaySon2D";


var RunawaySon4D = NPCLines[43]; // RunawaySon4D
RunawaySon4D.EditorObjectName = "RunawaySon4D";


var RunawaySon6D = NPCLines[44]; // RunawaySon6D
RunawaySon6D.EditorObjectName = "RunawaySon6D";


var RunawaySon8D = NPCLines[45]; // RunawaySon8D
RunawaySon8D.EditorObjectName = "RunawaySon8D";


var RunawaySon14D = NPCLines[46]; // RunawaySon14D
RunawaySon14D.EditorObjectName = "RunawaySon14D";


var RunawaySon16D = NPCLines[47]; // RunawaySon16D
RunawaySon16D.EditorObjectName = "RunawaySon16D";


var WoundedWildling3D = NPCLines[48]; // WoundedWildling3D
// WoundedWildling odd numbers 3 to 11 fill 48 to 52, the reverse parity of most stems here.
WoundedWildling3D.EditorObjectName = "WoundedWildling3D";


var WoundedWildling5D = NPCLines[49]; // WoundedWildling5D
WoundedWildling5D.EditorObjectName = "WoundedWildling5D";


var WoundedWildling7D = NPCLines[50]; // WoundedWildling7D
WoundedWildling7D.EditorObjectName = "WoundedWildling7D";


var WoundedWildling9D = NPCLines[51]; // WoundedWildling9D
WoundedWildling9D.EditorObjectName = "WoundedWildling9D";


var WoundedWildling11D = NPCLines[52]; // WoundedWildling11D
WoundedWildling11D.EditorObjectName = "WoundedWildling11D";


// Like DialogueLines, this collection places the "4AD" entry ahead of "3D".
var C3Alchemist4AD = NPCLines[53]; // C3Alchemist4AD
C3Alchemist4AD.EditorObjectName = "C3Alchemist4AD";


var C3Alchemist3D = NPCLines[54]; // C3Alchemist3D
// C3Alchemist3D follows 4AD at 53. The odd numbers 5 to 15 then fill 55 to 60 in rising order.
C3Alchemist3D.EditorObjectName = "C3Alchemist3D";


var C3Alchemist5D = NPCLines[55]; // C3Alchemist5D
C3Alchemist5D.EditorObjectName = "C3Alchemist5D";


var C3Alchemist7D = NPCLines[56]; // C3Alchemist7D
C3Alchemist7D.EditorObjectName = "C3Alchemist7D";


var C3Alchemist9D = NPCLines[57]; // C3Alchemist9D
C3Alchemist9D.EditorObjectName = "C3Alchemist9D";


var C3Alchemist11D = NPCLines[58]; // C3Alchemist11D
C3Alchemist11D.EditorObjectName = "C3Alchemist11D";


var C3Alchemist13D = NPCLines[59]; // C3Alchemist13D
C3Alchemist13D.EditorObjectName = "C3Alchemist13D";


var C3Alchemist15D = NPCLines[60]; // C3Alchemist15D
C3Alchemist15D.EditorObjectName = "C3Alchemist15D";


var MazeArtefactPicked4D = NPCLines[61]; // MazeArtefactPicked4D
// MazeArtefactPicked 4, 5 and 6 are consecutive NPC lines at 61 to 63, between the dialogue labels
// 3 and 7.
MazeArtefactPicked4D.EditorObjectName = "MazeArtefactPicked4D";


var MazeArtefactPicked5D = NPCLines[62]; // MazeArtefactPicked5D
MazeArtefactPicked5D.EditorObjectName = "MazeArtefactPicked5D";


var MazeArtefactPicked6D = NPCLines[63]; // MazeArtefactPicked6D
MazeArtefactPicked6D.EditorObjectName = "MazeArtefactPicked6D";


var ScavengerKidnapper2D = NPCLines[64]; // ScavengerKidnapper2D
// ScavengerKidnapper even numbers 2 to 12 fill 64 to 69.
ScavengerKidnapper2D.EditorObjectName = "ScavengerKidnapper2D";


var ScavengerKidnapper4D = NPCLines[65]; // ScavengerKidnapper4D
ScavengerKidnapper4D.EditorObjectName = "ScavengerKidnapper4D";


var ScavengerKidnapper6D = NPCLines[66]; // ScavengerKidnapper6D
ScavengerKidnapper6D.EditorObjectName = "ScavengerKidnapper6D";


var ScavengerKidnapper8D = NPCLines[67]; // ScavengerKidnapper8D
ScavengerKidnapper8D.EditorObjectName = "ScavengerKidnapper8D";


var ScavengerKidnapper10D = NPCLines[68]; // ScavengerKidnapper10D
ScavengerKidnapper10D.EditorObjectName = "ScavengerKidnapper10D";


var ScavengerKidnapper12D = NPCLines[69]; // ScavengerKidnapper12D
ScavengerKidnapper12D.EditorObjectName = "ScavengerKidnapper12D";


var ScavengerOutro2D = NPCLines[70]; // ScavengerOutro2D
// ScavengerOutro2D at 70 is the single NPC line for its stem.
ScavengerOutro2D.EditorObjectName = "ScavengerOutro2D";


var AgitatedWeaver2D = NPCLines[71]; // AgitatedWeaver2D
// AgitatedWeaver even numbers 2 to 16 fill 71 to 78, eight entries.
AgitatedWeaver2D.EditorObjectName = "AgitatedWeaver2D";


var AgitatedWeaver4D = NPCLines[72]; // AgitatedWeaver4D
AgitatedWeaver4D.EditorObjectName = "AgitatedWeaver4D";


var AgitatedWeaver6D = NPCLines[73]; // AgitatedWeaver6D
AgitatedWeaver6D.EditorObjectName = "AgitatedWeaver6D";


var AgitatedWeaver8D = NPCLines[74]; // AgitatedWeaver8D
AgitatedWeaver8D.EditorObjectName = "AgitatedWeaver8D";


var AgitatedWeaver10D = NPCLines[75]; // AgitatedWeaver10D
AgitatedWeaver10D.EditorObjectName = "AgitatedWeaver10D";


var AgitatedWeaver12D = NPCLines[76]; // AgitatedWeaver12D
AgitatedWeaver12D.EditorObjectName = "AgitatedWeaver12D";


var AgitatedWeaver14D = NPCLines[77]; // AgitatedWeaver14D
AgitatedWeaver14D.EditorObjectName = "AgitatedWeaver14D";


var AgitatedWeaver16D = NPCLines[78]; // AgitatedWeaver16D
AgitatedWeaver16D.EditorObjectName = "AgitatedWeaver16D";


var WeaversSaved2D = NPCLines[79]; // WeaversSaved2D
// WeaversSaved2D at 79 is the single NPC line for its stem. 3D is DialogueLines 136 and 1N is
// StoryLines 44.
WeaversSaved2D.EditorObjectName = "WeaversSaved2D";


var WoundedScavenger2D = NPCLines[80]; // WoundedScavenger2D
// WoundedScavenger even numbers 2 to 12 fill 80 to 85, six entries, against five odd dialogue
// lines.
WoundedScavenger2D.EditorObjectName = "WoundedScavenger2D";


var WoundedScavenger4D = NPCLines[81]; // WoundedScavenger4D
WoundedScavenger4D.EditorObjectName = "WoundedScavenger4D";


var WoundedScavenger6D = NPCLines[82]; // WoundedScavenger6D
WoundedScavenger6D.EditorObjectName = "WoundedScavenger6D";


var WoundedScavenger8D = NPCLines[83]; // WoundedScavenger8D
WoundedScavenger8D.EditorObjectName = "WoundedScavenger8D";


var WoundedScavenger10D = NPCLines[84]; // WoundedScavenger10D
WoundedScavenger10D.EditorObjectName = "WoundedScavenger10D";


var WoundedScavenger12D = NPCLines[85]; // WoundedScavenger12D
WoundedScavenger12D.EditorObjectName = "WoundedScavenger12D";


var C2Alchemist2D = NPCLines[86]; // C2Alchemist2D
// C2Alchemist even numbers 2 to 22 fill 86 to 96, eleven entries.
C2Alchemist2D.EditorObjectName = "C2Alchemist2D";


var C2Alchemist4D = NPCLines[87]; // C2Alchemist4D
C2Alchemist4D.EditorObjectName = "C2Alchemist4D";


var C2Alchemist6D = NPCLines[88]; // C2Alchemist6D
C2Alchemist6D.EditorObjectName = "C2Alchemist6D";


var C2Alchemist8D = NPCLines[89]; // C2Alchemist8D
C2Alchemist8D.EditorObjectName = "C2Alchemist8D";


var C2Alchemist10D = NPCLines[90]; // C2Alchemist10D
C2Alchemist10D.EditorObjectName = "C2Alchemist10D";


var C2Alchemist12D = NPCLines[91]; // C2Alchemist12D
C2Alchemist12D.EditorObjectName = "C2Alchemist12D";


var C2Alchemist14D = NPCLines[92]; // C2Alchemist14D
C2Alchemist14D.EditorObjectName = "C2Alchemist14D";


var C2Alchemist16D = NPCLines[93]; // C2Alchemist16D
C2Alchemist16D.EditorObjectName = "C2Alchemist16D";


var C2Alchemist18D = NPCLines[94]; // C2Alchemist18D
C2Alchemist18D.EditorObjectName = "C2Alchemist18D";


var C2Alchemist20D = NPCLines[95]; // C2Alchemist20D
C2Alchemist20D.EditorObjectName = "C2Alchemist20D";


var C2Alchemist22D = NPCLines[96]; // C2Alchemist22D
C2Alchemist22D.EditorObjectName = "C2Alchemist22D";


var ScavengersCamp2D = NPCLines[97]; // ScavengersCamp2D
// ScavengersCamp even numbers 2 to 8 fill 97 to 100.
ScavengersCamp2D.EditorObjectName = "ScavengersCamp2D";


var ScavengersCamp4D = NPCLines[98]; // ScavengersCamp4D
ScavengersCamp4D.EditorObjectName = "ScavengersCamp4D";


var ScavengersCamp6D = NPCLines[99]; // ScavengersCamp6D
ScavengersCamp6D.EditorObjectName = "ScavengersCamp6D";


var ScavengersCamp8D = NPCLines[100]; // ScavengersCamp8D
ScavengersCamp8D.EditorObjectName = "ScavengersCamp8D";


var ScavengersDemonMaster3D = NPCLines[101]; // ScavengersDemonMaster3D
// ScavengersDemonMaster odd numbers 3 to 17 fill 101 to 108.
ScavengersDemonMaster3D.EditorObjectName = "ScavengersDemonMaster3D";


var ScavengersDemonMaster5D = NPCLines[102]; // ScavengersDemonMaster5D
ScavengersDemonMaster5D.EditorObjectName = "ScavengersDemonMaster5D";


var ScavengersDemonMaster7D = NPCLines[103]; // ScavengersDemonMaster7D
ScavengersDemonMaster7D.EditorObjectName = "ScavengersDemonMaster7D";


var ScavengersDemonMaster9D = NPCLines[104]; // ScavengersDemonMaster9D
ScavengersDemonMaster9D.EditorObjectName = "ScavengersDemonMaster9D";


var ScavengersDemonMaster11D = NPCLines[105]; // ScavengersDemonMaster11D
ScavengersDemonMaster11D.EditorObjectName = "ScavengersDemonMaster11D";


var ScavengersDemonMaster13D = NPCLines[106]; // ScavengersDemonMaster13D
ScavengersDemonMaster13D.EditorObjectName = "ScavengersDemonMaster13D";


var ScavengersDemonMaster15D = NPCLines[107]; // ScavengersDemonMaster15D
ScavengersDemonMaster15D.EditorObjectName = "ScavengersDemonMaster15D";


var ScavengersDemonMaster17D = NPCLines[108]; // ScavengersDemonMaster17D
ScavengersDemonMaster17D.EditorObjectName = "ScavengersDemonMaster17D";


var ScavengersCampBack2D = NPCLines[109]; // ScavengersCampBack2D
// ScavengersCampBack2D, 4D and 6D fill 109 to 111.
ScavengersCampBack2D.EditorObjectName = "ScavengersCampBack2D";


var ScavengersCampBack4D = NPCLines[110]; // ScavengersCampBack4D
ScavengersCampBack4D.EditorObjectName = "ScavengersCampBack4D";


var ScavengersCampBack6D = NPCLines[111]; // ScavengersCampBack6D
ScavengersCampBack6D.EditorObjectName = "ScavengersCampBack6D";


var BlackSiteEnlightenerTalk2D = NPCLines[112]; // BlackSiteEnlightenerTalk2D
// BlackSiteEnlightenerTalk even numbers 2 to 8 fill 112 to 115.
BlackSiteEnlightenerTalk2D.EditorObjectName = "BlackSiteEnlightenerTalk2D";


var BlackSiteEnlightenerTalk4D = NPCLines[113]; // BlackSiteEnlightenerTalk4D
BlackSiteEnlightenerTalk4D.EditorObjectName = "BlackSiteEnlightenerTalk4D";


var BlackSiteEnlightenerTalk6D = NPCLines[114]; // BlackSiteEnlightenerTalk6D
BlackSiteEnlightenerTalk6D.EditorObjectName = "BlackSiteEnlightenerTalk6D";


var BlackSiteEnlightenerTalk8D = NPCLines[115]; // BlackSiteEnlightenerTalk8D
BlackSiteEnlightenerTalk8D.EditorObjectName = "BlackSiteEnlightenerTalk8D";


var SuppliesComplete2D = NPCLines[116]; // SuppliesComplete2D
// SuppliesComplete2D, 4D and 6D fill 116 to 118.
SuppliesComplete2D.EditorObjectName = "SuppliesComplete2D";


var SuppliesComplete4D = NPCLines[117]; // SuppliesComplete4D
SuppliesComplete4D.EditorObjectName = "SuppliesComplete4D";


var SuppliesComplete6D = NPCLines[118]; // SuppliesComplete6D
SuppliesComplete6D.EditorObjectName = "SuppliesComplete6D";


var AlmostHome2D = NPCLines[119]; // AlmostHome2D
// AlmostHome2D and 4D fill 119 and 120.
AlmostHome2D.EditorObjectName = "AlmostHome2D";


var AlmostHome4D = NPCLines[120]; // AlmostHome4D
AlmostHome4D.EditorObjectName = "AlmostHome4D";


var ChaseBridgeCrossed2D = NPCLines[121]; // ChaseBridgeCrossed2D
// ChaseBridgeCrossed even numbers 2 to 6 fill 121 to 123, and the odd numbers are DialogueLines
// 196 to 198.
ChaseBridgeCrossed2D.EditorObjectName = "ChaseBridgeCrossed2D";


var ChaseBridgeCrossed4D = NPCLines[122]; // ChaseBridgeCrossed4D
ChaseBridgeCrossed4D.EditorObjectName = "ChaseBridgeCrossed4D";


var ChaseBridgeCrossed6D = NPCLines[123]; // ChaseBridgeCrossed6D
ChaseBridgeCrossed6D.EditorObjectName = "ChaseBridgeCrossed6D";


var WildMage4D = NPCLines[124]; // WildMage4D
// WildMage4D at 124 is this stem's only NPC line. WildMage1N to 3N are StoryLines 57 to 59.
WildMage4D.EditorObjectName = "WildMage4D";


var DistressedDweller2D = NPCLines[125]; // DistressedDweller2D
// DistressedDweller2D and 4D fill 125 and 126.
DistressedDweller2D.EditorObjectName = "DistressedDweller2D";


var DistressedDweller4D = NPCLines[126]; // DistressedDweller4D
DistressedDweller4D.EditorObjectName = "DistressedDweller4D";


var WildMageAccident1_3D = NPCLines[127]; // WildMageAccident1_3D
// WildMageAccident1_3D and 2_3D are the only NPC lines for the first two accidents.
WildMageAccident1_3D.EditorObjectName = "WildMageAccident1_3D";


var WildMageAccident2_3D = NPCLines[128]; // WildMageAccident2_3D
WildMageAccident2_3D.EditorObjectName = "WildMageAccident2_3D";


var WildMageAccident3_4D = NPCLines[129]; // WildMageAccident3_4D
WildMageAccident3_4D.EditorObjectName = "WildMageAccident3_4D";


var WildMageAccident3_6D = NPCLines[130]; // WildMageAccident3_6D
WildMageAccident3_6D.EditorObjectName = "WildMageAccident3_6D";


var WildMageAccident3_8D = NPCLines[131]; // WildMageAccident3_8D
// The third accident's even numbers 4 to 12 fill 129 to 133.
WildMageAccident3_8D.EditorObjectName = "WildMageAccident3_8D";


var WildMageAccident3_10D = NPCLines[132]; // WildMageAccident3_10D
WildMageAccident3_10D.EditorObjectName = "WildMageAccident3_10D";


var WildMageAccident3_12D = NPCLines[133]; // WildMageAccident3_12D
WildMageAccident3_12D.EditorObjectName = "WildMageAccident3_12D";


// This is the last NPCLines index labelled here, at 134.
var TestNecromancer = NPCLines[134]; // TestNecromancer
TestNecromancer.EditorObjectName = "TestNecromancer";


// ActionLines indices run from 0 to 65 in this method.
var MonolithDestroyed_GiveQuest = ActionLines[0]; // MonolithDestroyed_GiveQuest
MonolithDestroyed_GiveQuest.EditorObjectName = "MonolithDestroyed_GiveQuest";


var BarrierOff_FinishQuest = ActionLines[1]; // BarrierOff_FinishQuest
// ActionLines must reach index 65, 66 entries in all.
BarrierOff_FinishQuest.EditorObjectName = "BarrierOff_FinishQuest";


var SwampCage_Revenge = ActionLines[2]; // SwampCage_Revenge
// SwampCage_Revenge, _Mercy and _Power fill 2 to 4. SwampCage_Choice is StoryChoices[0], but
// nothing in this method links the choice to these actions.
SwampCage_Revenge.EditorObjectName = "SwampCage_Revenge";


var SwampCage_Mercy = ActionLines[3]; // SwampCage_Mercy
SwampCage_Mercy.EditorObjectName = "SwampCage_Mercy";


var SwampCage_Power = ActionLines[4]; // SwampCage_Power
SwampCage_Power.EditorObjectName = "SwampCage_Power";


var C3Alchemist_GiveGems = ActionLines[5]; // C3Alchemist_GiveGems
C3Alchemist_GiveGems.EditorObjectName = "C3Alchemist_GiveGems";


var C3Alchemist_TakeQuest = ActionLines[6]; // C3Alchemist_TakeQuest
C3Alchemist_TakeQuest.EditorObjectName = "C3Alchemist_TakeQuest";


var FamiliarFace_Reward = ActionLines[7]; // FamiliarFace_Reward
FamiliarFace_Reward.EditorObjectName = "FamiliarFace_Reward";


var RunawaySon7A = ActionLines[8]; // RunawaySon7A
RunawaySon7A.EditorObjectName = "RunawaySon7A";


var WoundedWildling_Kill = ActionLines[9]; // WoundedWildling_Kill
// WoundedWildling_Kill, _Wait and _Leave fill 9 to 11. WoundedWildling_Choice is StoryChoices[4].
WoundedWildling_Kill.EditorObjectName = "WoundedWildling_Kill";


var WoundedWildling_Wait = ActionLines[10]; // WoundedWildling_Wait
WoundedWildling_Wait.EditorObjectName = "WoundedWildling_Wait";


var WoundedWildling_Leave = ActionLines[11]; // WoundedWildling_Leave
WoundedWildling_Leave.EditorObjectName = "WoundedWildling_Leave";


var LeafclawSiege_Engage = ActionLines[12]; // LeafclawSiege_Engage
LeafclawSiege_Engage.EditorObjectName = "LeafclawSiege_Engage";


var LeafclawSiege_Run = ActionLines[13]; // LeafclawSiege_Run
LeafclawSiege_Run.EditorObjectName = "LeafclawSiege_Run";


var SavedSon_GoBack = ActionLines[14]; // SavedSon_GoBack
SavedSon_GoBack.EditorObjectName = "SavedSon_GoBack";


var SavedSon_Alchemist = ActionLines[15]; // SavedSon_Alchemist
SavedSon_Alchemist.EditorObjectName = "SavedSon_Alchemist";


var SavedSon_Scavengers = ActionLines[16]; // SavedSon_Scavengers
SavedSon_Scavengers.EditorObjectName = "SavedSon_Scavengers";


var Hivemind_KillWildlings = ActionLines[17]; // Hivemind_KillWildlings
// The three Hivemind actions fill 17 to 19. Hivemind_Choice is StoryChoices[1].
Hivemind_KillWildlings.EditorObjectName = "Hivemind_KillWildlings";


var Hivemind_Blackzone = ActionLines[18]; // Hivemind_Blackzone
Hivemind_Blackzone.EditorObjectName = "Hivemind_Blackzone";


var Hivemind_Kill = ActionLines[19]; // Hivemind_Kill
Hivemind_Kill.EditorObjectName = "Hivemind_Kill";


var Weeper_StartEnding = ActionLines[20]; // Weeper_StartEnding
// Weeper_StartEnding and Weeper_FocusCairn use the plain Weeper stem, not WeeperEnding or
// WeeperSaved.
Weeper_StartEnding.EditorObjectName = "Weeper_StartEnding";


var Weeper_FocusCairn = ActionLines[21]; // Weeper_FocusCairn
Weeper_FocusCairn.EditorObjectName = "Weeper_FocusCairn";


var AlchemistTreasure_Give = ActionLines[22]; // AlchemistTreasure_Give
// AlchemistTreasure_Give and _Take fill 22 and 23. The StoryLines entry AlchemistTreasure_TakeN
// differs from the second only by its final N.
AlchemistTreasure_Give.EditorObjectName = "AlchemistTreasure_Give";


var AlchemistTreasure_Take = ActionLines[23]; // AlchemistTreasure_Take
AlchemistTreasure_Take.EditorObjectName = "AlchemistTreasure_Take";


var KillWildlingEnding_Cairn = ActionLines[24]; // KillWildlingEnding_Cairn
// The three _Cairn actions at 24 to 26 end the stems KillWildlingEnding, WeeperEnding and
// KillSpreadersEnding.
KillWildlingEnding_Cairn.EditorObjectName = "KillWildlingEnding_Cairn";


var WeeperEnding_Cairn = ActionLines[25]; // WeeperEnding_Cairn
WeeperEnding_Cairn.EditorObjectName = "WeeperEnding_Cairn";


var KillSpreadersEnding_Cairn = ActionLines[26]; // KillSpreadersEnding_Cairn
KillSpreadersEnding_Cairn.EditorObjectName = "KillSpreadersEnding_Cairn";


var AliveCocoon_CharacterDies = ActionLines[27]; // AliveCocoon_CharacterDies
// AliveCocoon_CharacterDies at 27 is the only action with this stem.
AliveCocoon_CharacterDies.EditorObjectName = "AliveCocoon_CharacterDies";


var MazeArtefactPicked_Item = ActionLines[28]; // MazeArtefactPicked_Item
// The four MazeArtefactPicked actions fill 28 to 31. MazeArtefactPicked_Choice is StoryChoices[7].
MazeArtefactPicked_Item.EditorObjectName = "MazeArtefactPicked_Item";


var MazeArtefactPicked_BroodmotherFocus = ActionLines[29]; // MazeArtefactPicked_BroodmotherFocus
MazeArtefactPicked_BroodmotherFocus.EditorObjectName = "MazeArtefactPicked_BroodmotherFocus";


var MazeArtefactPicked_Potion = ActionLines[30]; // MazeArtefactPicked_Potion
MazeArtefactPicked_Potion.EditorObjectName = "MazeArtefactPicked_Potion";


var MazeArtefactPicked_Run = ActionLines[31]; // MazeArtefactPicked_Run
MazeArtefactPicked_Run.EditorObjectName = "MazeArtefactPicked_Run";


var ScavengerKidnapper_Fight = ActionLines[32]; // ScavengerKidnapper_Fight
// ScavengerKidnapper_Fight here and the Stories label ScavengerKidnapper_Add_Fight differ by _Add.
// They are separate entries in separate collections.
ScavengerKidnapper_Fight.EditorObjectName = "ScavengerKidnapper_Fight";


var ScavengerKidnapper_Help = ActionLines[33]; // ScavengerKidnapper_Help
ScavengerKidnapper_Help.EditorObjectName = "ScavengerKidnapper_Help";


var ScavengerOutro_Reward = ActionLines[34]; // ScavengerOutro_Reward
// ScavengerOutro_Reward, like WeaversSaved_Reward at 37 and FamiliarFace_Reward at 7, ends in
// _Reward.
ScavengerOutro_Reward.EditorObjectName = "ScavengerOutro_Reward";


var AgitatedWeaver_Help = ActionLines[35]; // AgitatedWeaver_Help
AgitatedWeaver_Help.EditorObjectName = "AgitatedWeaver_Help";


var AgitatedWeaver_Fight = ActionLines[36]; // AgitatedWeaver_Fight
AgitatedWeaver_Fight.EditorObjectName = "AgitatedWeaver_Fight";


var WeaversSaved_Reward = ActionLines[37]; // WeaversSaved_Reward
WeaversSaved_Reward.EditorObjectName = "WeaversSaved_Reward";


var WoundedScavenger_Kill = ActionLines[38]; // WoundedScavenger_Kill
// WoundedScavenger_Kill, _Torture and _Help fill 38 to 40. The Stories label
// WoundedScavenger_Add_Torture shares the Torture word.
WoundedScavenger_Kill.EditorObjectName = "WoundedScavenger_Kill";


var WoundedScavenger_Torture = ActionLines[39]; // WoundedScavenger_Torture
WoundedScavenger_Torture.EditorObjectName = "WoundedScavenger_Torture";


var WoundedScavenger_Help = ActionLines[40]; // WoundedScavenger_Help
WoundedScavenger_Help.EditorObjectName = "WoundedScavenger_Help";


var C2Alchemist_Quest = ActionLines[41]; // C2Alchemist_Quest
// C2Alchemist_Quest has no underscore after C2, unlike the Stories label C2_Alchemist_Story.
C2Alchemist_Quest.EditorObjectName = "C2Alchemist_Quest";


var StartEncounterInitiative = ActionLines[42]; // StartEncounterInitiative
// StartEncounterInitiative, StartEncounterNoInitiative and ShowCairn at 42 to 44 carry no stem
// from any story.
StartEncounterInitiative.EditorObjectName = "StartEncounterInitiative";


var StartEncounterNoInitiative = ActionLines[43]; // StartEncounterNoInitiative
StartEncounterNoInitiative.EditorObjectName = "StartEncounterNoInitiative";


var ShowCairn = ActionLines[44]; // ShowCairn
ShowCairn.EditorObjectName = "ShowCairn";


var ScavengersDemonMaster_Sacrifice = ActionLines[45]; // ScavengersDemonMaster_Sacrifice
// The DemonMaster actions _Sacrifice and _WalkAway fill 45 and 46. ScavengersDemonMaster_Choice is
// StoryChoices[11].
ScavengersDemonMaster_Sacrifice.EditorObjectName = "ScavengersDemonMaster_Sacrifice";


var ScavengersDemonMaster_WalkAway = ActionLines[46]; // ScavengersDemonMaster_WalkAway
ScavengersDemonMaster_WalkAway.EditorObjectName = "ScavengersDemonMaster_WalkAway";


var ScavengersCampBack_GiveGems = ActionLines[47]; // ScavengersCampBack_GiveGems
// Both ScavengersCampBack_GiveGems here and C3Alchemist_GiveGems at 5 end in _GiveGems. The stem
// is the only difference between the two labels.
ScavengersCampBack_GiveGems.EditorObjectName = "ScavengersCampBack_GiveGems";


var ScavengersCampBack_Fight = ActionLines[48]; // ScavengersCampBack_Fight
// This label is the Stories label ScavengersCampBack_Fight_Outcome without the _Outcome tail.
ScavengersCampBack_Fight.EditorObjectName = "ScavengersCampBack_Fight";


var BlackSiteEnlightenerTalk_Deal = ActionLines[49]; // BlackSiteEnlightenerTalk_Deal
// BlackSiteEnlightenerTalk_Deal and _Attack fill 49 and 50. The Stories label for the attack
// outcome drops the underscore before Outcome.
BlackSiteEnlightenerTalk_Deal.EditorObjectName = "BlackSiteEnlightenerTalk_Deal";


var BlackSiteEnlightenerTalk_Attack = ActionLines[50]; // BlackSiteEnlightenerTalk_Attack
BlackSiteEnlightenerTalk_Attack.EditorObjectName = "BlackSiteEnlightenerTalk_Attack";


var BlackSitePrisonersFate_Use = ActionLines[51]; // BlackSitePrisonersFate_Use
// BlackSitePrisonersFate_Use and _Destroy fill 51 and 52.
BlackSitePrisonersFate_Use.EditorObjectName = "BlackSitePrisonersFate_Use";


var BlackSitePrisonersFate_Destroy = ActionLines[52]; // BlackSitePrisonersFate_Destroy
BlackSitePrisonersFate_Destroy.EditorObjectName = "BlackSitePrisonersFate_Destroy";


var SuppliesCompleteNewQuest = ActionLines[53]; // SuppliesCompleteNewQuest
// SuppliesCompleteNewQuest and ChaseBridgeCrossedNewQuest run the word NewQuest on without an
// underscore, and AlmostHomeCairn does the same with Cairn.
SuppliesCompleteNewQuest.EditorObjectName = "SuppliesCompleteNewQuest";


var AlmostHomeCairn = ActionLines[54]; // AlmostHomeCairn
AlmostHomeCairn.EditorObjectName = "AlmostHomeCairn";


var ChaseBridgeCrossedNewQuest = ActionLines[55]; // ChaseBridgeCrossedNewQuest
ChaseBridgeCrossedNewQuest.EditorObjectName = "ChaseBridgeCrossedNewQuest";


var WildMage_Feed = ActionLines[56]; // WildMage_Feed
// WildMage_Feed and WildMage_Kill share their stems with the Stories entries WildMage_Feed_Outcome
// and WildMage_Kill_Outcome at 48 and 49.
WildMage_Feed.EditorObjectName = "WildMage_Feed";


var WildMage_Join = ActionLines[57]; // WildMage_Join
WildMage_Join.EditorObjectName = "WildMage_Join";


var WildMage_Kill = ActionLines[58]; // WildMage_Kill
WildMage_Kill.EditorObjectName = "WildMage_Kill";


var WildMageGivesGift = ActionLines[59]; // WildMageGivesGift
// WildMageGivesGift at 59 has no underscore between stem and action word.
WildMageGivesGift.EditorObjectName = "WildMageGivesGift";


var WildMageAccident1_Expel = ActionLines[60]; // WildMageAccident1_Expel
// The first accident's actions are _Expel and _CalmDown, and the second's are _Expel and _Teach.
// Both choices are StoryChoices 16 and 17.
WildMageAccident1_Expel.EditorObjectName = "WildMageAccident1_Expel";


var WildMageAccident1_CalmDown = ActionLines[61]; // WildMageAccident1_CalmDown
WildMageAccident1_CalmDown.EditorObjectName = "WildMageAccident1_CalmDown";


var WildMageAccident2_Expel = ActionLines[62]; // WildMageAccident2_Expel
WildMageAccident2_Expel.EditorObjectName = "WildMageAccident2_Expel";


var WildMageAccident2_Teach = ActionLines[63]; // WildMageAccident2_Teach
WildMageAccident2_Teach.EditorObjectName = "WildMageAccident2_Teach";


var WildMageAccident1_2N_Fear = ActionLines[64]; // WildMageAccident1_2N_Fear
// This label embeds the full StoryLines label WildMageAccident1_2N, entry 63 of that collection,
// followed by _Fear.
WildMageAccident1_2N_Fear.EditorObjectName = "WildMageAccident1_2N_Fear";


var WildMageAccident2_2N_Damage = ActionLines[65]; // WildMageAccident2_2N_Damage
// This label embeds WildMageAccident2_2N, StoryLines entry 65, followed by _Damage. It is the
// highest ActionLines index read here.
WildMageAccident2_2N_Damage.EditorObjectName = "WildMageAccident2_2N_Damage";


// StoryChoices indices run from 0 to 17.
var SwampCage_Choice = StoryChoices[0]; // SwampCage_Choice
SwampCage_Choice.EditorObjectName = "SwampCage_Choice";


var Hivemind_Choice = StoryChoices[1]; // Hivemind_Choice
// StoryChoices must reach index 17, 18 entries in all.
Hivemind_Choice.EditorObjectName = "Hivemind_Choice";


var LeafclawSiege_Choice = StoryChoices[2]; // LeafclawSiege_Choice
LeafclawSiege_Choice.EditorObjectName = "LeafclawSiege_Choice";


var SavedSon_Choice = StoryChoices[3]; // SavedSon_Choice
SavedSon_Choice.EditorObjectName = "SavedSon_Choice";


var WoundedWildling_Choice = StoryChoices[4]; // WoundedWildling_Choice
WoundedWildling_Choice.EditorObjectName = "WoundedWildling_Choice";


var C3AlchemistChoice = StoryChoices[5]; // C3AlchemistChoice
// C3AlchemistChoice and C3AlchemistTreasureChoice have no underscore before Choice, unlike the
// other labels in this collection.
C3AlchemistChoice.EditorObjectName = "C3AlchemistChoice";


var C3AlchemistTreasureChoice = StoryChoices[6]; // C3AlchemistTreasureChoice
C3AlchemistTreasureChoice.EditorObjectName = "C3AlchemistTreasureChoice";


var MazeArtefactPicked_Choice = StoryChoices[7]; // MazeArtefactPicked_Choice
MazeArtefactPicked_Choice.EditorObjectName = "MazeArtefactPicked_Choice";


var ScavengerKidnapper_Choice = StoryChoices[8]; // ScavengerKidnapper_Choice
ScavengerKidnapper_Choice.EditorObjectName = "ScavengerKidnapper_Choice";


var AgitatedWeaver_Choice = StoryChoices[9]; // AgitatedWeaver_Choice
AgitatedWeaver_Choice.EditorObjectName = "AgitatedWeaver_Choice";


var WoundedScavenger_Choice = StoryChoices[10]; // WoundedScavenger_Choice
WoundedScavenger_Choice.EditorObjectName = "WoundedScavenger_Choice";


var ScavengersDemonMaster_Choice = StoryChoices[11]; // ScavengersDemonMaster_Choice
ScavengersDemonMaster_Choice.EditorObjectName = "ScavengersDemonMaster_Choice";


var ScavengersCampBack_Choice = StoryChoices[12]; // ScavengersCampBack_Choice
ScavengersCampBack_Choice.EditorObjectName = "ScavengersCampBack_Choice";


var BlackSiteEnlightenerTalk_Choice = StoryChoices[13]; // BlackSiteEnlightenerTalk_Choice
BlackSiteEnlightenerTalk_Choice.EditorObjectName = "BlackSiteEnlightenerTalk_Choice";


var BlackSitePrisonersFate_Choice = StoryChoices[14]; // BlackSitePrisonersFate_Choice
BlackSitePrisonersFate_Choice.EditorObjectName = "BlackSitePrisonersFate_Choice";


var WildMage_Choice = StoryChoices[15]; // WildMage_Choice
WildMage_Choice.EditorObjectName = "WildMage_Choice";


var WildMageAccident1_Choice = StoryChoices[16]; // WildMageAccident1_Choice
WildMageAccident1_Choice.EditorObjectName = "WildMageAccident1_Choice";


var WildMageAccident2_Choice = StoryChoices[17]; // WildMageAccident2_Choice
// WildMageAccident2_Choice at 17 is the last StoryChoices entry read here.
WildMageAccident2_Choice.EditorObjectName = "WildMageAccident2_Choice";


// The collection is named Script in the singular; indices run from 0 to 38.
var CrossingSwampRiver_Script = Script[0]; // CrossingSwampRiver_Script
CrossingSwampRiver_Script.EditorObjectName = "CrossingSwampRiver_Script";


var MeetBloodsuckers_Script = Script[1]; // MeetBloodsuckers_Script
// Script must reach index 38, 39 entries in all. Each script label here is a stem plus _Script.
MeetBloodsuckers_Script.EditorObjectName = "MeetBloodsuckers_Script";


var SwampCagedMage_Script = Script[2]; // SwampCagedMage_Script
SwampCagedMage_Script.EditorObjectName = "SwampCagedMage_Script";


var SwampBarrier_Script = Script[3]; // SwampBarrier_Script
SwampBarrier_Script.EditorObjectName = "SwampBarrier_Script";


var MeetRoots_Script = Script[4]; // MeetRoots_Script
MeetRoots_Script.EditorObjectName = "MeetRoots_Script";


var MeetBeast_Script = Script[5]; // MeetBeast_Script
MeetBeast_Script.EditorObjectName = "MeetBeast_Script";


var MeetMonolith_Script = Script[6]; // MeetMonolith_Script
MeetMonolith_Script.EditorObjectName = "MeetMonolith_Script";


var OorlBog_Script = Script[7]; // OorlBog_Script
OorlBog_Script.EditorObjectName = "OorlBog_Script";


var MeetSwampPalace_Script = Script[8]; // MeetSwampPalace_Script
// MeetSwampPalace_Script at 8 is the one Meet script whose stem has no labels in DialogueLines.
MeetSwampPalace_Script.EditorObjectName = "MeetSwampPalace_Script";


var C3AlchemistTreasureEntrance_Script = Script[9]; // C3AlchemistTreasureEntrance_Script
C3AlchemistTreasureEntrance_Script.EditorObjectName = "C3AlchemistTreasureEntrance_Script";


var WildlingVillageEntrance_Script = Script[10]; // WildlingVillageEntrance_Script
WildlingVillageEntrance_Script.EditorObjectName = "WildlingVillageEntrance_Script";


var WoundedWildlingFarIntro_Script = Script[11]; // WoundedWildlingFarIntro_Script
WoundedWildlingFarIntro_Script.EditorObjectName = "WoundedWildlingFarIntro_Script";


var WoundedWildlingIntro_Script = Script[12]; // WoundedWildlingIntro_Script
WoundedWildlingIntro_Script.EditorObjectName = "WoundedWildlingIntro_Script";


var LeafclawsSpotted_Script = Script[13]; // LeafclawsSpotted_Script
LeafclawsSpotted_Script.EditorObjectName = "LeafclawsSpotted_Script";


var CurseSide_Script = Script[14]; // CurseSide_Script
CurseSide_Script.EditorObjectName = "CurseSide_Script";


var CocoonNoticed_Script = Script[15]; // CocoonNoticed_Script
CocoonNoticed_Script.EditorObjectName = "CocoonNoticed_Script";


var MazeEntrance_Script = Script[16]; // MazeEntrance_Script
MazeEntrance_Script.EditorObjectName = "MazeEntrance_Script";


var MazeArtefact_Script = Script[17]; // MazeArtefact_Script
MazeArtefact_Script.EditorObjectName = "MazeArtefact_Script";


var AliveCocoonNoticed_Script = Script[18]; // AliveCocoonNoticed_Script
AliveCocoonNoticed_Script.EditorObjectName = "AliveCocoonNoticed_Script";


var ScavengerCampNoticed_Script = Script[19]; // ScavengerCampNoticed_Script
ScavengerCampNoticed_Script.EditorObjectName = "ScavengerCampNoticed_Script";


var WeaverVillageNoticed_Script = Script[20]; // WeaverVillageNoticed_Script
WeaverVillageNoticed_Script.EditorObjectName = "WeaverVillageNoticed_Script";


var LimblessTorsoNoticed_Script = Script[21]; // LimblessTorsoNoticed_Script
LimblessTorsoNoticed_Script.EditorObjectName = "LimblessTorsoNoticed_Script";


var TornLimbsNoticed_Script = Script[22]; // TornLimbsNoticed_Script
TornLimbsNoticed_Script.EditorObjectName = "TornLimbsNoticed_Script";


var HeadsOnTree_Script = Script[23]; // HeadsOnTree_Script
HeadsOnTree_Script.EditorObjectName = "HeadsOnTree_Script";


var WoundedScavengerNoticed_Script = Script[24]; // WoundedScavengerNoticed_Script
WoundedScavengerNoticed_Script.EditorObjectName = "WoundedScavengerNoticed_Script";


var C2BarrowsNoticed_Script = Script[25]; // C2BarrowsNoticed_Script
C2BarrowsNoticed_Script.EditorObjectName = "C2BarrowsNoticed_Script";


var C2BarrowsOffNoticed_Script = Script[26]; // C2BarrowsOffNoticed_Script
C2BarrowsOffNoticed_Script.EditorObjectName = "C2BarrowsOffNoticed_Script";


var ScavengersCampNoticed_Script = Script[27]; // ScavengersCampNoticed_Script
ScavengersCampNoticed_Script.EditorObjectName = "ScavengersCampNoticed_Script";


var BlackSiteEntrance_Script = Script[28]; // BlackSiteEntrance_Script
BlackSiteEntrance_Script.EditorObjectName = "BlackSiteEntrance_Script";


var BlackSiteTower_Script = Script[29]; // BlackSiteTower_Script
BlackSiteTower_Script.EditorObjectName = "BlackSiteTower_Script";


var BlackSiteEnlightener_Script = Script[30]; // BlackSiteEnlightener_Script
BlackSiteEnlightener_Script.EditorObjectName = "BlackSiteEnlightener_Script";


var BlackSiteAshes_Script = Script[31]; // BlackSiteAshes_Script
BlackSiteAshes_Script.EditorObjectName = "BlackSiteAshes_Script";


var BlackSiteBones_Script = Script[32]; // BlackSiteBones_Script
BlackSiteBones_Script.EditorObjectName = "BlackSiteBones_Script";


var Crucified_Script = Script[33]; // Crucified_Script
Crucified_Script.EditorObjectName = "Crucified_Script";


var ChaseOpening_Script = Script[34]; // ChaseOpening_Script
ChaseOpening_Script.EditorObjectName = "ChaseOpening_Script";


var ChaseBridge_Script = Script[35]; // ChaseBridge_Script
ChaseBridge_Script.EditorObjectName = "ChaseBridge_Script";


var WildMageSmoke_Script = Script[36]; // WildMageSmoke_Script
WildMageSmoke_Script.EditorObjectName = "WildMageSmoke_Script";


var WildMageMet_Script = Script[37]; // WildMageMet_Script
WildMageMet_Script.EditorObjectName = "WildMageMet_Script";


var TestScript = Script[38]; // TestScript
// TestScript at 38 has no _Script suffix. It is the highest Script index read here.
TestScript.EditorObjectName = "TestScript";


// StoryMarkers indices run from 0 to 20.
var FirstMonolithDestroyed = StoryMarkers[0]; // FirstMonolithDestroyed
FirstMonolithDestroyed.EditorObjectName = "FirstMonolithDestroyed";


var SecondMonolithDestroyed = StoryMarkers[1]; // SecondMonolithDestroyed
// FirstMonolithDestroyed, SecondMonolithDestroyed and AllMonolithsDestroyed fill 0 to 2.
// StoryMarkers must reach index 20.
SecondMonolithDestroyed.EditorObjectName = "SecondMonolithDestroyed";


var AllMonolithsDestroyed = StoryMarkers[2]; // AllMonolithsDestroyed
AllMonolithsDestroyed.EditorObjectName = "AllMonolithsDestroyed";


var SavedSonReturned = StoryMarkers[3]; // SavedSonReturned
// SavedSonReturned, SavedSonAlchemist and SavedSonScavengers at 3 to 5 share the tail words of the
// ActionLines entries SavedSon_GoBack, _Alchemist and _Scavengers, except that Returned replaces
// GoBack.
SavedSonReturned.EditorObjectName = "SavedSonReturned";


var SavedSonAlchemist = StoryMarkers[4]; // SavedSonAlchemist
SavedSonAlchemist.EditorObjectName = "SavedSonAlchemist";


var SavedSonScavengers = StoryMarkers[5]; // SavedSonScavengers
SavedSonScavengers.EditorObjectName = "SavedSonScavengers";


var HelpedSpreaders = StoryMarkers[6]; // HelpedSpreaders
// HelpedSpreaders and HelpedWildlings fill 6 and 7.
HelpedSpreaders.EditorObjectName = "HelpedSpreaders";


var HelpedWildlings = StoryMarkers[7]; // HelpedWildlings
HelpedWildlings.EditorObjectName = "HelpedWildlings";


var AgreedLiftCurse = StoryMarkers[8]; // AgreedLiftCurse
AgreedLiftCurse.EditorObjectName = "AgreedLiftCurse";


var KilledWeeper = StoryMarkers[9]; // KilledWeeper
// KilledWeeper and FreedWeeper fill 9 and 10, next to AgreedLiftCurse at 8.
KilledWeeper.EditorObjectName = "KilledWeeper";


var FreedWeeper = StoryMarkers[10]; // FreedWeeper
FreedWeeper.EditorObjectName = "FreedWeeper";


var WoundedScavengerSaved = StoryMarkers[11]; // WoundedScavengerSaved
WoundedScavengerSaved.EditorObjectName = "WoundedScavengerSaved";


var WeaversHelped = StoryMarkers[12]; // WeaversHelped
WeaversHelped.EditorObjectName = "WeaversHelped";


var ScavengersHelped = StoryMarkers[13]; // ScavengersHelped
ScavengersHelped.EditorObjectName = "ScavengersHelped";


var WeaverQueenKilled = StoryMarkers[14]; // WeaverQueenKilled
WeaverQueenKilled.EditorObjectName = "WeaverQueenKilled";


var AlchemistTalked = StoryMarkers[15]; // AlchemistTalked
AlchemistTalked.EditorObjectName = "AlchemistTalked";


var WildMageAlive = StoryMarkers[16]; // WildMageAlive
// WildMageAlive and WildMageTaken fill 16 and 17.
WildMageAlive.EditorObjectName = "WildMageAlive";


var WildMageTaken = StoryMarkers[17]; // WildMageTaken
WildMageTaken.EditorObjectName = "WildMageTaken";


var DemonMasterDeal = StoryMarkers[18]; // DemonMasterDeal
DemonMasterDeal.EditorObjectName = "DemonMasterDeal";


var PrisonersFreed = StoryMarkers[19]; // PrisonersFreed
// PrisonersFreed and PrisonersKilled at 19 and 20 close StoryMarkers.
PrisonersFreed.EditorObjectName = "PrisonersFreed";


var PrisonersKilled = StoryMarkers[20]; // PrisonersKilled
PrisonersKilled.EditorObjectName = "PrisonersKilled";


// TimerMarkers is a separate collection, so its indices restart at 0.
var WildMageAccident1 = TimerMarkers[0]; // WildMageAccident1
WildMageAccident1.EditorObjectName = "WildMageAccident1";


var WildMageAccident2 = TimerMarkers[1]; // WildMageAccident2
// TimerMarkers must reach index 3. WildMageAccident1 to 3 here are different strings from the
// Stories labels WildMageAccident1_Story to 3_Story.
WildMageAccident2.EditorObjectName = "WildMageAccident2";


var WildMageAccident3 = TimerMarkers[2]; // WildMageAccident3
WildMageAccident3.EditorObjectName = "WildMageAccident3";


var GiveCursedQuest = TimerMarkers[3]; // GiveCursedQuest
// GiveCursedQuest at 3 is the last timer marker.
GiveCursedQuest.EditorObjectName = "GiveCursedQuest";


// LinesWithAlternative has only two entries labelled here.
var C3AlchemistIntro = LinesWithAlternative[0]; // C3AlchemistIntro
C3AlchemistIntro.EditorObjectName = "C3AlchemistIntro";


// The stored name drops the underscore present in the variable.
var WeeperSaved_Ending = LinesWithAlternative[1]; // WeeperSavedEnding
WeeperSaved_Ending.EditorObjectName = "WeeperSavedEnding";


// The hair colour numbers in the names skip values, but the indices stay contiguous. Do not infer
// an index from the suffix.
var HairColor_01 = Colors[0]; // HairColor_01
HairColor_01.EditorObjectName = "HairColor_01";


var HairColor_02 = Colors[1]; // HairColor_02
// Hair colours fill Colors 0 to 25, 26 entries. The number in each label is only text.
HairColor_02.EditorObjectName = "HairColor_02";


var HairColor_04 = Colors[2]; // HairColor_04
HairColor_04.EditorObjectName = "HairColor_04";


var HairColor_05 = Colors[3]; // HairColor_05
HairColor_05.EditorObjectName = "HairColor_05";


var HairColor_08 = Colors[4]; // HairColor_08
HairColor_08.EditorObjectName = "HairColor_08";


var HairColor_09 = Colors[5]; // HairColor_09
HairColor_09.EditorObjectName = "HairColor_09";


var HairColor_10 = Colors[6]; // HairColor_10
HairColor_10.EditorObjectName = "HairColor_10";


var HairColor_13 = Colors[7]; // HairColor_13
HairColor_13.EditorObjectName = "HairColor_13";


var HairColor_14 = Colors[8]; // HairColor_14
HairColor_14.EditorObjectName = "HairColor_14";


var HairColor_16 = Colors[9]; // HairColor_16
HairColor_16.EditorObjectName = "HairColor_16";


var HairColor_19 = Colors[10]; // HairColor_19
HairColor_19.EditorObjectName = "HairColor_19";


var HairColor_21 = Colors[11]; // HairColor_21
HairColor_21.EditorObjectName = "HairColor_21";


var HairColor_22 = Colors[12]; // HairColor_22
HairColor_22.EditorObjectName = "HairColor_22";


var HairColor_23 = Colors[13]; // HairColor_23
HairColor_23.EditorObjectName = "HairColor_23";


var HairColor_24 = Colors[14]; // HairColor_24
HairColor_24.EditorObjectName = "HairColor_24";


var HairColor_25 = Colors[15]; // HairColor_25
HairColor_25.EditorObjectName = "HairColor_25";


var HairColor_26 = Colors[16]; // HairColor_26
HairColor_26.EditorObjectName = "HairColor_26";


var HairColor_29 = Colors[17]; // HairColor_29
HairColor_29.EditorObjectName = "HairColor_29";


var HairColor_30 = Colors[18]; // HairColor_30
HairColor_30.EditorObjectName = "HairColor_30";


var HairColor_31 = Colors[19]; // HairColor_31
HairColor_31.EditorObjectName = "HairColor_31";


var HairColor_32 = Colors[20]; // HairColor_32
HairColor_32.EditorObjectName = "HairColor_32";


var HairColor_33 = Colors[21]; // HairColor_33
HairColor_33.EditorObjectName = "HairColor_33";


var HairColor_34 = Colors[22]; // HairColor_34
HairColor_34.EditorObjectName = "HairColor_34";


var HairColor_35 = Colors[23]; // HairColor_35
HairColor_35.EditorObjectName = "HairColor_35";


var HairColor_37 = Colors[24]; // HairColor_37
HairColor_37.EditorObjectName = "HairColor_37";


var HairColor_42 = Colors[25]; // HairColor_42
// HairColor_42 at 25 is the last hair entry.
HairColor_42.EditorObjectName = "HairColor_42";


// Eye colours continue in the same Colors collection at 26, right after the last hair colour.
var EyesColor_01 = Colors[26]; // EyesColor_01
EyesColor_01.EditorObjectName = "EyesColor_01";


var EyesColor_02 = Colors[27]; // EyesColor_02
// The eye colours, 01 to 22 without gaps, fill 26 to 47. Here the index is always the label number
// plus 25.
EyesColor_02.EditorObjectName = "EyesColor_02";


var EyesColor_03 = Colors[28]; // EyesColor_03
EyesColor_03.EditorObjectName = "EyesColor_03";


var EyesColor_04 = Colors[29]; // EyesColor_04
EyesColor_04.EditorObjectName = "EyesColor_04";


var EyesColor_05 = Colors[30]; // EyesColor_05
EyesColor_05.EditorObjectName = "EyesColor_05";


var EyesColor_06 = Colors[31]; // EyesColor_06
EyesColor_06.EditorObjectName = "EyesColor_06";


var EyesColor_07 = Colors[32]; // EyesColor_07
EyesColor_07.EditorObjectName = "EyesColor_07";


var EyesColor_08 = Colors[33]; // EyesColor_08
EyesColor_08.EditorObjectName = "EyesColor_08";


var EyesColor_09 = Colors[34]; // EyesColor_09
EyesColor_09.EditorObjectName = "EyesColor_09";


var EyesColor_10 = Colors[35]; // EyesColor_10
EyesColor_10.EditorObjectName = "EyesColor_10";


var EyesColor_11 = Colors[36]; // EyesColor_11
EyesColor_11.EditorObjectName = "EyesColor_11";


var EyesColor_12 = Colors[37]; // EyesColor_12
EyesColor_12.EditorObjectName = "EyesColor_12";


var EyesColor_13 = Colors[38]; // EyesColor_13
EyesColor_13.EditorObjectName = "EyesColor_13";


var EyesColor_14 = Colors[39]; // EyesColor_14
EyesColor_14.EditorObjectName = "EyesColor_14";


var EyesColor_15 = Colors[40]; // EyesColor_15
EyesColor_15.EditorObjectName = "EyesColor_15";


var EyesColor_16 = Colors[41]; // EyesColor_16
EyesColor_16.EditorObjectName = "EyesColor_16";


var EyesColor_17 = Colors[42]; // EyesColor_17
EyesColor_17.EditorObjectName = "EyesColor_17";


var EyesColor_18 = Colors[43]; // EyesColor_18
EyesColor_18.EditorObjectName = "EyesColor_18";


var EyesColor_19 = Colors[44]; // EyesColor_19
EyesColor_19.EditorObjectName = "EyesColor_19";


var EyesColor_20 = Colors[45]; // EyesColor_20
EyesColor_20.EditorObjectName = "EyesColor_20";


var EyesColor_21 = Colors[46]; // EyesColor_21
EyesColor_21.EditorObjectName = "EyesColor_21";


var EyesColor_22 = Colors[47]; // EyesColor_22
// EyesColor_22 at 47 is the last eye entry before the skin colours.
EyesColor_22.EditorObjectName = "EyesColor_22";


// Skin colours start at 48. Named and numbered entries are interleaved, so position and name are
// unrelated.
var SkinColor_01 = Colors[48]; // SkinColor_01
SkinColor_01.EditorObjectName = "SkinColor_01";


var SkinColor_05 = Colors[49]; // SkinColor_05
// Skin colours fill 48 to 59, so Colors must reach index 59.
SkinColor_05.EditorObjectName = "SkinColor_05";


var SkinColor_09 = Colors[50]; // SkinColor_09
SkinColor_09.EditorObjectName = "SkinColor_09";


var SkinColor_14 = Colors[51]; // SkinColor_14
SkinColor_14.EditorObjectName = "SkinColor_14";


var SkinColor_15 = Colors[52]; // SkinColor_15
SkinColor_15.EditorObjectName = "SkinColor_15";


var SkinColor_16 = Colors[53]; // SkinColor_16
SkinColor_16.EditorObjectName = "SkinColor_16";


var SkinColor_AshenSkin = Colors[54]; // SkinColor_AshenSkin
SkinColor_AshenSkin.EditorObjectName = "SkinColor_AshenSkin";


var SkinColor_BlackSkin = Colors[55]; // SkinColor_BlackSkin
SkinColor_BlackSkin.EditorObjectName = "SkinColor_BlackSkin";


var SkinColor_BlueSkin = Colors[56]; // SkinColor_BlueSkin
SkinColor_BlueSkin.EditorObjectName = "SkinColor_BlueSkin";


var SkinColor_19 = Colors[57]; // SkinColor_19
SkinColor_19.EditorObjectName = "SkinColor_19";


var SkinColor_GreenSkin = Colors[58]; // SkinColor_GreenSkin
SkinColor_GreenSkin.EditorObjectName = "SkinColor_GreenSkin";


var SkinColor_21 = Colors[59]; // SkinColor_21
// SkinColor_21 at 59 is the highest Colors index read here.
SkinColor_21.EditorObjectName = "SkinColor_21";


// ColorTypes order is Eyes, Skin, Hair, which differs from the grouping order inside Colors.
var Eyes = ColorTypes[0]; // Eyes
Eyes.EditorObjectName = "Eyes";


var Skin = ColorTypes[1]; // Skin
// ColorTypes must reach index 2.
Skin.EditorObjectName = "Skin";


var Hair = ColorTypes[2]; // Hair
// Hair is ColorTypes[2], while hair entries come first in Colors.
Hair.EditorObjectName = "Hair";


// AssetLists has two labelled entries. This is the last naming step before the cross-links.
var DiscoverAtStart = AssetLists[0]; // DiscoverAtStart
DiscoverAtStart.EditorObjectName = "DiscoverAtStart";


var PrologueDiscover = AssetLists[1]; // PrologueDiscover
// AssetLists must reach index 1.
PrologueDiscover.EditorObjectName = "PrologueDiscover";

// From here on, entries are wired to each other by index. Every sub-array written to, such as
// RoomActions, Goals, Rewards, Abilities and Rules, must already exist with enough slots, or the
// write throws.
Rooms[3].RoomActions[0].Asset = RoomActions[2];
// Room 3 is the only room here unlocked by map 1. Rooms 4, 5, 8, 9 and 10 use map 0 and room 6
// uses map 2. If Rooms[3].RoomActions is empty, the first link write throws, and none of the
// quest, token, card or spell links below are set, though every label above already is.
Rooms[3].UnlockingChapter = CampaignMaps[1];
                // The Asset slot of a room action takes trait groups here but RoomActions entries
                // for other rooms, so it holds more than one kind of asset.
                Rooms[4].RoomActions[0].Asset = TraitGroups[4];
                // Room 4 fills action slots 0 to 3, so its RoomActions array needs at least four
                // entries. The trait groups go in the order 4, 8, 3, 6, not by index.
                Rooms[4].RoomActions[1].Asset = TraitGroups[8];
                Rooms[4].RoomActions[2].Asset = TraitGroups[3];
                Rooms[4].RoomActions[3].Asset = TraitGroups[6];
                Rooms[4].UnlockingChapter = CampaignMaps[0];
                // Room 5 takes RoomActions entry 4 and room 6 takes entry 3, so the room order and
                // the action order do not match.
                Rooms[5].RoomActions[0].Asset = RoomActions[4];
                Rooms[5].UnlockingChapter = CampaignMaps[0];
                Rooms[6].RoomActions[0].Asset = RoomActions[3];
                // Room 6 mixes one RoomActions entry with two items, 5 and 7, in slots 1 and 2.
                Rooms[6].RoomActions[1].Asset = Items[5];
                Rooms[6].RoomActions[2].Asset = Items[7];
                Rooms[6].UnlockingChapter = CampaignMaps[2];
                Rooms[8].RoomActions[0].Asset = RoomActions[1];
                // Room 8 puts RoomActions 1 in slot 0 and RoomActions 0 in slot 1, so the slot
                // order runs opposite to the entry order.
                Rooms[8].RoomActions[1].Asset = RoomActions[0];
                Rooms[8].UnlockingChapter = CampaignMaps[0];
                // Rooms 9 and 10 get only an unlocking chapter and no action links.
                Rooms[9].UnlockingChapter = CampaignMaps[0];
                Rooms[10].UnlockingChapter = CampaignMaps[0];
                // Conversations 0 to 2 unlock with map 0, and 3 to 6 with map 1.
                SpireConversations[0].UnlockingChapter = CampaignMaps[0];
                SpireConversations[1].UnlockingChapter = CampaignMaps[0];
                SpireConversations[2].UnlockingChapter = CampaignMaps[0];
                SpireConversations[3].UnlockingChapter = CampaignMaps[1];
                SpireConversations[4].UnlockingChapter = CampaignMaps[1];
                SpireConversations[5].UnlockingChapter = CampaignMaps[1];
                SpireConversations[6].UnlockingChapter = CampaignMaps[1];
                // A reward ability is a Type from AbilityBases plus an Object. In this method,
                // type 82 pairs with map modifications, 28 with items or loot tables, 83 with
                // stories, and 73 with creatures.
                QuestStages[0].Goals[0] = QuestGoals[0];
                // Stage 0 has three reward abilities, slots 0 to 2, in one reward. It is the only
                // stage here with more than one ability.
                QuestStages[0].Rewards[0].Abilities[0].Type = AbilityBases[82];
                QuestStages[0].Rewards[0].Abilities[0].Object = MapModifications[24];
                QuestStages[0].Rewards[0].Abilities[1].Type = AbilityBases[28];
                // Items[97] is the item reward of stage 0.
                QuestStages[0].Rewards[0].Abilities[1].Object = Items[97];
                QuestStages[0].Rewards[0].Abilities[2].Type = AbilityBases[83];
                // This reward points at Stories[4], an index below the range named in this method.
                QuestStages[0].Rewards[0].Abilities[2].Object = Stories[4];
                // No Originator is set for stages 0, 1, 3, 4, 5, 6 and 7. Only stages 2 and 8 to
                // 14 get one.
                QuestStages[0].QuestType = QuestType[0];
                QuestStages[1].Goals[0] = QuestGoals[1];
                // Stage 1 gets a goal and a quest type but no reward here.
                QuestStages[1].QuestType = QuestType[0];
                QuestStages[2].Goals[0] = QuestGoals[2];
                QuestStages[2].Rewards[0].Abilities[0].Type = AbilityBases[83];
                QuestStages[2].Rewards[0].Abilities[0].Object = Stories[20];
                // Originator 2 appears here only with QuestType 1 (stages 2, 9 and 13). Originator
                // 0 appears only with QuestType 0 (stages 8, 10, 11, 12 and 14).
                QuestStages[2].Originator = QuestOriginators[2];
                QuestStages[2].QuestType = QuestType[1];
                // Stage 3 uses goal 4, not goal 3. From here on, goal and stage indices drift
                // apart; stage 5, for example, uses goal 7.
                QuestStages[3].Goals[0] = QuestGoals[4];
                QuestStages[3].Rewards[0].Abilities[0].Type = AbilityBases[82];
                QuestStages[3].Rewards[0].Abilities[0].Object = MapModifications[15];
                // Stage 3 continues into stage 4, so stage 4 must stay at that index for the chain
                // to hold.
                QuestStages[3].NextStage = QuestStages[4];
                QuestStages[3].QuestType = QuestType[0];
                // Stage 4 is reached from stage 3 through NextStage. It has a goal but no reward
                // here.
                QuestStages[4].Goals[0] = QuestGoals[5];
                QuestStages[4].QuestType = QuestType[0];
                QuestStages[5].Goals[0] = QuestGoals[7];
                QuestStages[5].Rewards[0].Abilities[0].Type = AbilityBases[83];
                // Stories[7] and Stories[8], the rewards of stages 5 and 6, lie below the range
                // labelled in this method.
                QuestStages[5].Rewards[0].Abilities[0].Object = Stories[7];
                QuestStages[5].QuestType = QuestType[0];
                QuestStages[6].Goals[0] = QuestGoals[8];
                QuestStages[6].Rewards[0].Abilities[0].Type = AbilityBases[83];
                QuestStages[6].Rewards[0].Abilities[0].Object = Stories[8];
                QuestStages[6].QuestType = QuestType[0];
                // Stage 7 shares goal object 8 with stage 6. Changing that goal changes both
                // stages.
                QuestStages[7].Goals[0] = QuestGoals[8];
                // Stage 7 has QuestType 1 but no originator, the only QuestType 1 stage here
                // without one.
                QuestStages[7].QuestType = QuestType[1];
                // Stages 8 and 9 take goals 10 and 9, the opposite order to their own indices.
                // Stages 10 and 11 do the same with goals 12 and 11.
                QuestStages[8].Goals[0] = QuestGoals[10];
                QuestStages[8].Rewards[0].Abilities[0].Type = AbilityBases[82];
                QuestStages[8].Rewards[0].Abilities[0].Object = MapModifications[7];
                QuestStages[8].Originator = QuestOriginators[0];
                QuestStages[8].QuestType = QuestType[0];
                QuestStages[9].Goals[0] = QuestGoals[9];
                QuestStages[9].Rewards[0].Abilities[0].Type = AbilityBases[28];
                QuestStages[9].Rewards[0].Abilities[0].Object = Items[93];
                // The goal of stage 9 targets Items[92] (goal 9 below), and its reward is
                // Items[93].
                QuestStages[9].Originator = QuestOriginators[2];
                QuestStages[9].QuestType = QuestType[1];
                QuestStages[10].Goals[0] = QuestGoals[12];
                QuestStages[10].Rewards[0].Abilities[0].Type = AbilityBases[83];
                // Stories[36] is the element labelled SuppliesComplete_Story at the top of this
                // method. The reward object and that label belong to one entry.
                QuestStages[10].Rewards[0].Abilities[0].Object = Stories[36];
                QuestStages[10].Originator = QuestOriginators[0];
                QuestStages[10].QuestType = QuestType[0];
                QuestStages[11].Goals[0] = QuestGoals[11];
                QuestStages[11].Rewards[0].Abilities[0].Type = AbilityBases[83];
                // Stories[37] is the element labelled AlmostHome_Story above.
                QuestStages[11].Rewards[0].Abilities[0].Object = Stories[37];
                QuestStages[11].Originator = QuestOriginators[0];
                QuestStages[11].QuestType = QuestType[0];
                QuestStages[12].Goals[0] = QuestGoals[13];
                // Ability type 65 is set without an Object, so this reward carries only a type.
                QuestStages[12].Rewards[0].Abilities[0].Type = AbilityBases[65];
                QuestStages[12].Originator = QuestOriginators[0];
                QuestStages[12].QuestType = QuestType[0];
                // This is the only stage here with two goals.
                QuestStages[13].Goals[0] = QuestGoals[14];
                QuestStages[13].Goals[1] = QuestGoals[15];
                // The two goals of stage 13, 14 and 15, both target items, Items[91] and
                // Items[10], per the goal list below.
                QuestStages[13].Rewards[0].Abilities[0].Type = AbilityBases[28];
                QuestStages[13].Rewards[0].Abilities[0].Object = LootTables[66];
                QuestStages[13].Originator = QuestOriginators[2];
                QuestStages[13].QuestType = QuestType[1];
                QuestStages[14].Goals[0] = QuestGoals[16];
                QuestStages[14].Rewards[0].Abilities[0].Type = AbilityBases[73];
                // The reward of stage 14 is Creatures[19], the only creature reward here.
                QuestStages[14].Rewards[0].Abilities[0].Object = Creatures[19];
                QuestStages[14].Originator = QuestOriginators[0];
                // Stage 14 continues into stage 8, an earlier index. Stage order does not follow
                // array order.
                QuestStages[14].NextStage = QuestStages[8];
                // In this method stage 8 gets no NextStage, so the links shown form two chains, 3
                // to 4 and 14 to 8.
                QuestStages[14].QuestType = QuestType[0];
                // The explicit cast lets goals hold location types, items, interest points,
                // encounter entities, dwellings and creatures in one Asset slot.
                QuestGoals[0].GoalAssets[0] = (Asset)LocationTypes[2];
                // Goal 0 is the only goal with two assets, location types 2 and 3, in slots 0 and
                // 1.
                QuestGoals[0].GoalAssets[1] = (Asset)LocationTypes[3];
                QuestGoals[1].GoalAssets[0] = (Asset)LocationTypes[1];
                QuestGoals[2].GoalAssets[0] = (Asset)LocationTypes[9];
                // Goal 3 targets Items[77]. Goals may target items as well as locations.
                QuestGoals[3].GoalAssets[0] = (Asset)Items[77];
                QuestGoals[4].GoalAssets[0] = (Asset)InterestPointTypes[7];
                QuestGoals[5].GoalAssets[0] = (Asset)InterestPointTypes[12];
                // Goal 6 is the only goal here that targets an encounter entity.
                QuestGoals[6].GoalAssets[0] = (Asset)EncounterEntities[26];
                QuestGoals[7].GoalAssets[0] = (Asset)LocationTypes[13];
                QuestGoals[8].GoalAssets[0] = (Asset)LocationTypes[7];
                QuestGoals[9].GoalAssets[0] = (Asset)Items[92];
                // Goals 4, 5, 10 and 12 target InterestPointTypes 7, 12, 35 and 107.
                QuestGoals[10].GoalAssets[0] = (Asset)InterestPointTypes[35];
                QuestGoals[11].GoalAssets[0] = (Asset)LocationTypes[21];
                // Goal 13 is skipped in this list, even though stage 12 references it.
                QuestGoals[12].GoalAssets[0] = (Asset)InterestPointTypes[107];
                QuestGoals[14].GoalAssets[0] = (Asset)Items[91];
                QuestGoals[15].GoalAssets[0] = (Asset)Items[10];
                // Goal 16 targets Dwellings[19] and is the goal of stage 14.
                QuestGoals[16].GoalAssets[0] = (Asset)Dwellings[19];
                // Goal 17 and the reward of stage 14 both point at Creatures[19].
                QuestGoals[17].GoalAssets[0] = (Asset)Creatures[19];
                QuestGoals[18].GoalAssets[0] = (Asset)LocationTypes[26];
                // Goals 18 and 19, the last written here, target LocationTypes 26 and 0.
                QuestGoals[19].GoalAssets[0] = (Asset)LocationTypes[0];
                // In every rule here, TokenTypeA is the owning token itself. TokenTypeB names the
                // other token the rule relates to.
                ConditionTokens[0].Rules[0].Type = TokenRuleTypes[0];
                ConditionTokens[0].Rules[0].TokenTypeA = ConditionTokens[0];
                // Token 0 names token 1 with rule type 0, and token 1 names token 0 with the same
                // type below. Each side is written separately, so both must be edited to keep them
                // paired.
                ConditionTokens[0].Rules[0].TokenTypeB = ConditionTokens[1];
                ConditionTokens[0].Rules[1].Type = TokenRuleTypes[0];
                ConditionTokens[0].Rules[1].TokenTypeA = ConditionTokens[0];
                // Rules can point forward to higher token indices, such as 27. All tokens must
                // already exist before this runs.
                ConditionTokens[0].Rules[1].TokenTypeB = ConditionTokens[27];
                // Token 0's third rule uses type 1 toward token 2. Token 1's fifth rule uses type
                // 3 toward the same token 2.
                ConditionTokens[0].Rules[2].Type = TokenRuleTypes[1];
                ConditionTokens[0].Rules[2].TokenTypeA = ConditionTokens[0];
                ConditionTokens[0].Rules[2].TokenTypeB = ConditionTokens[2];
                ConditionTokens[1].Rules[0].Type = TokenRuleTypes[0];
                ConditionTokens[1].Rules[0].TokenTypeA = ConditionTokens[1];
                ConditionTokens[1].Rules[0].TokenTypeB = ConditionTokens[0];
                ConditionTokens[1].Rules[1].Type = TokenRuleTypes[0];
                ConditionTokens[1].Rules[1].TokenTypeA = ConditionTokens[1];
                ConditionTokens[1].Rules[1].TokenTypeB = ConditionTokens[5];
                ConditionTokens[1].Rules[2].Type = TokenRuleTypes[0];
                ConditionTokens[1].Rules[2].TokenTypeA = ConditionTokens[1];
                ConditionTokens[1].Rules[2].TokenTypeB = ConditionTokens[6];
                // Token 1 has five rules, slots 0 to 4, with types 0, 0, 0, 1 and 3. Its Rules
                // array needs at least five slots.
                ConditionTokens[1].Rules[3].Type = TokenRuleTypes[1];
                ConditionTokens[1].Rules[3].TokenTypeA = ConditionTokens[1];
                ConditionTokens[1].Rules[3].TokenTypeB = ConditionTokens[19];
                ConditionTokens[1].Rules[4].Type = TokenRuleTypes[3];
                ConditionTokens[1].Rules[4].TokenTypeA = ConditionTokens[1];
                ConditionTokens[1].Rules[4].TokenTypeB = ConditionTokens[2];
                // No rules are written for token 2, which appears here only as a TokenTypeB
                // target. Token 3's first three rules are type 2, toward tokens 1, 0 and 2.
                ConditionTokens[3].Rules[0].Type = TokenRuleTypes[2];
                ConditionTokens[3].Rules[0].TokenTypeA = ConditionTokens[3];
                ConditionTokens[3].Rules[0].TokenTypeB = ConditionTokens[1];
                ConditionTokens[3].Rules[1].Type = TokenRuleTypes[2];
                ConditionTokens[3].Rules[1].TokenTypeA = ConditionTokens[3];
                ConditionTokens[3].Rules[1].TokenTypeB = ConditionTokens[0];
                ConditionTokens[3].Rules[2].Type = TokenRuleTypes[2];
                ConditionTokens[3].Rules[2].TokenTypeA = ConditionTokens[3];
                ConditionTokens[3].Rules[2].TokenTypeB = ConditionTokens[2];
                ConditionTokens[3].Rules[3].Type = TokenRuleTypes[1];
                ConditionTokens[3].Rules[3].TokenTypeA = ConditionTokens[3];
                ConditionTokens[3].Rules[3].TokenTypeB = ConditionTokens[5];
                // Token 4 names token 22 with type 1, while token 22 names token 4 with type 0
                // further down. The two directions use different rule types.
                ConditionTokens[4].Rules[0].Type = TokenRuleTypes[2];
                ConditionTokens[4].Rules[0].TokenTypeA = ConditionTokens[4];
                ConditionTokens[4].Rules[0].TokenTypeB = ConditionTokens[19];
                ConditionTokens[4].Rules[1].Type = TokenRuleTypes[1];
                ConditionTokens[4].Rules[1].TokenTypeA = ConditionTokens[4];
                ConditionTokens[4].Rules[1].TokenTypeB = ConditionTokens[22];
                // Tokens 5 and 6 get no rules here. Token 7 has six type 0 rules, toward 19, 24,
                // 20, 21, 26 and 23 in that order.
                ConditionTokens[7].Rules[0].Type = TokenRuleTypes[0];
                ConditionTokens[7].Rules[0].TokenTypeA = ConditionTokens[7];
                ConditionTokens[7].Rules[0].TokenTypeB = ConditionTokens[19];
                ConditionTokens[7].Rules[1].Type = TokenRuleTypes[0];
                ConditionTokens[7].Rules[1].TokenTypeA = ConditionTokens[7];
                ConditionTokens[7].Rules[1].TokenTypeB = ConditionTokens[24];
                ConditionTokens[7].Rules[2].Type = TokenRuleTypes[0];
                ConditionTokens[7].Rules[2].TokenTypeA = ConditionTokens[7];
                ConditionTokens[7].Rules[2].TokenTypeB = ConditionTokens[20];
                ConditionTokens[7].Rules[3].Type = TokenRuleTypes[0];
                ConditionTokens[7].Rules[3].TokenTypeA = ConditionTokens[7];
                ConditionTokens[7].Rules[3].TokenTypeB = ConditionTokens[21];
                ConditionTokens[7].Rules[4].Type = TokenRuleTypes[0];
                ConditionTokens[7].Rules[4].TokenTypeA = ConditionTokens[7];
                ConditionTokens[7].Rules[4].TokenTypeB = ConditionTokens[26];
                ConditionTokens[7].Rules[5].Type = TokenRuleTypes[0];
                ConditionTokens[7].Rules[5].TokenTypeA = ConditionTokens[7];
                ConditionTokens[7].Rules[5].TokenTypeB = ConditionTokens[23];
                // Token 8 has eight type 0 rules, slots 0 to 7, toward 2, 6, 5, 0, 1, 4, 3 and 27.
                // Its Rules array needs at least eight slots.
                ConditionTokens[8].Rules[0].Type = TokenRuleTypes[0];
                ConditionTokens[8].Rules[0].TokenTypeA = ConditionTokens[8];
                ConditionTokens[8].Rules[0].TokenTypeB = ConditionTokens[2];
                ConditionTokens[8].Rules[1].Type = TokenRuleTypes[0];
                ConditionTokens[8].Rules[1].TokenTypeA = ConditionTokens[8];
                ConditionTokens[8].Rules[1].TokenTypeB = ConditionTokens[6];
                ConditionTokens[8].Rules[2].Type = TokenRuleTypes[0];
                ConditionTokens[8].Rules[2].TokenTypeA = ConditionTokens[8];
                ConditionTokens[8].Rules[2].TokenTypeB = ConditionTokens[5];
                ConditionTokens[8].Rules[3].Type = TokenRuleTypes[0];
                ConditionTokens[8].Rules[3].TokenTypeA = ConditionTokens[8];
                ConditionTokens[8].Rules[3].TokenTypeB = ConditionTokens[0];
                ConditionTokens[8].Rules[4].Type = TokenRuleTypes[0];
                ConditionTokens[8].Rules[4].TokenTypeA = ConditionTokens[8];
                ConditionTokens[8].Rules[4].TokenTypeB = ConditionTokens[1];
                ConditionTokens[8].Rules[5].Type = TokenRuleTypes[0];
                ConditionTokens[8].Rules[5].TokenTypeA = ConditionTokens[8];
                ConditionTokens[8].Rules[5].TokenTypeB = ConditionTokens[4];
                ConditionTokens[8].Rules[6].Type = TokenRuleTypes[0];
                ConditionTokens[8].Rules[6].TokenTypeA = ConditionTokens[8];
                ConditionTokens[8].Rules[6].TokenTypeB = ConditionTokens[3];
                ConditionTokens[8].Rules[7].Type = TokenRuleTypes[0];
                ConditionTokens[8].Rules[7].TokenTypeA = ConditionTokens[8];
                ConditionTokens[8].Rules[7].TokenTypeB = ConditionTokens[27];
                // Tokens 9 to 17 each get one type 0 rule, toward tokens 2, 0, 1, 19, 5, 6, 22, 21
                // and 3 respectively.
                ConditionTokens[9].Rules[0].Type = TokenRuleTypes[0];
                ConditionTokens[9].Rules[0].TokenTypeA = ConditionTokens[9];
                ConditionTokens[9].Rules[0].TokenTypeB = ConditionTokens[2];
                ConditionTokens[10].Rules[0].Type = TokenRuleTypes[0];
                ConditionTokens[10].Rules[0].TokenTypeA = ConditionTokens[10];
                ConditionTokens[10].Rules[0].TokenTypeB = ConditionTokens[0];
                ConditionTokens[11].Rules[0].Type = TokenRuleTypes[0];
                ConditionTokens[11].Rules[0].TokenTypeA = ConditionTokens[11];
                ConditionTokens[11].Rules[0].TokenTypeB = ConditionTokens[1];
                ConditionTokens[12].Rules[0].Type = TokenRuleTypes[0];
                ConditionTokens[12].Rules[0].TokenTypeA = ConditionTokens[12];
                ConditionTokens[12].Rules[0].TokenTypeB = ConditionTokens[19];
                ConditionTokens[13].Rules[0].Type = TokenRuleTypes[0];
                ConditionTokens[13].Rules[0].TokenTypeA = ConditionTokens[13];
                ConditionTokens[13].Rules[0].TokenTypeB = ConditionTokens[5];
                ConditionTokens[14].Rules[0].Type = TokenRuleTypes[0];
                ConditionTokens[14].Rules[0].TokenTypeA = ConditionTokens[14];
                ConditionTokens[14].Rules[0].TokenTypeB = ConditionTokens[6];
                ConditionTokens[15].Rules[0].Type = TokenRuleTypes[0];
                ConditionTokens[15].Rules[0].TokenTypeA = ConditionTokens[15];
                ConditionTokens[15].Rules[0].TokenTypeB = ConditionTokens[22];
                ConditionTokens[16].Rules[0].Type = TokenRuleTypes[0];
                ConditionTokens[16].Rules[0].TokenTypeA = ConditionTokens[16];
                ConditionTokens[16].Rules[0].TokenTypeB = ConditionTokens[21];
                ConditionTokens[17].Rules[0].Type = TokenRuleTypes[0];
                ConditionTokens[17].Rules[0].TokenTypeA = ConditionTokens[17];
                ConditionTokens[17].Rules[0].TokenTypeB = ConditionTokens[3];
                // Rules of types 4 and 5 are given no TokenTypeB. Only the owning token is set.
                ConditionTokens[18].Rules[0].Type = TokenRuleTypes[4];
                ConditionTokens[18].Rules[0].TokenTypeA = ConditionTokens[18];
                // After token 18, tokens 19, 20 and 21 get no rules, so the next owner written is
                // 22.
                ConditionTokens[22].Rules[0].Type = TokenRuleTypes[0];
                ConditionTokens[22].Rules[0].TokenTypeA = ConditionTokens[22];
                ConditionTokens[22].Rules[0].TokenTypeB = ConditionTokens[4];
                // Token 22's second rule is type 5 and, like the type 4 rule above, sets only the
                // owning token.
                ConditionTokens[22].Rules[1].Type = TokenRuleTypes[5];
                ConditionTokens[22].Rules[1].TokenTypeA = ConditionTokens[22];
                // States are tag entries. Tokens 22 and 23 list tags 8 and 7 in opposite orders,
                // so state order differs per token.
                ConditionTokens[22].States[0] = Dictionary.Tags[8];
                ConditionTokens[22].States[1] = Dictionary.Tags[7];
                // Token 23 has a single type 5 rule plus two states, in the order 7, 8.
                ConditionTokens[23].Rules[0].Type = TokenRuleTypes[5];
                ConditionTokens[23].Rules[0].TokenTypeA = ConditionTokens[23];
                ConditionTokens[23].States[0] = Dictionary.Tags[7];
                ConditionTokens[23].States[1] = Dictionary.Tags[8];
                // Token 24's single rule is type 3 toward token 1.
                ConditionTokens[24].Rules[0].Type = TokenRuleTypes[3];
                ConditionTokens[24].Rules[0].TokenTypeA = ConditionTokens[24];
                ConditionTokens[24].Rules[0].TokenTypeB = ConditionTokens[1];
                // Token 26 has a type 3 rule toward token 19, then a type 5 rule.
                ConditionTokens[26].Rules[0].Type = TokenRuleTypes[3];
                ConditionTokens[26].Rules[0].TokenTypeA = ConditionTokens[26];
                ConditionTokens[26].Rules[0].TokenTypeB = ConditionTokens[19];
                ConditionTokens[26].Rules[1].Type = TokenRuleTypes[5];
                ConditionTokens[26].Rules[1].TokenTypeA = ConditionTokens[26];
                // Token 27 has three rules: type 3 toward 2, type 2 toward 0, and type 5.
                ConditionTokens[27].Rules[0].Type = TokenRuleTypes[3];
                ConditionTokens[27].Rules[0].TokenTypeA = ConditionTokens[27];
                ConditionTokens[27].Rules[0].TokenTypeB = ConditionTokens[2];
                ConditionTokens[27].Rules[1].Type = TokenRuleTypes[2];
                ConditionTokens[27].Rules[1].TokenTypeA = ConditionTokens[27];
                ConditionTokens[27].Rules[1].TokenTypeB = ConditionTokens[0];
                ConditionTokens[27].Rules[2].Type = TokenRuleTypes[5];
                ConditionTokens[27].Rules[2].TokenTypeA = ConditionTokens[27];
                // Tokens 27 and 28 share the same four-state order, 7, 8, 6, 9.
                ConditionTokens[27].States[0] = Dictionary.Tags[7];
                ConditionTokens[27].States[1] = Dictionary.Tags[8];
                ConditionTokens[27].States[2] = Dictionary.Tags[6];
                ConditionTokens[27].States[3] = Dictionary.Tags[9];
                // Token 28 lists its type 5 rule first and its type 3 rule toward token 2 second,
                // the opposite slot order to token 27.
                ConditionTokens[28].Rules[0].Type = TokenRuleTypes[5];
                ConditionTokens[28].Rules[0].TokenTypeA = ConditionTokens[28];
                ConditionTokens[28].Rules[1].Type = TokenRuleTypes[3];
                ConditionTokens[28].Rules[1].TokenTypeA = ConditionTokens[28];
                ConditionTokens[28].Rules[1].TokenTypeB = ConditionTokens[2];
                ConditionTokens[28].States[0] = Dictionary.Tags[7];
                ConditionTokens[28].States[1] = Dictionary.Tags[8];
                ConditionTokens[28].States[2] = Dictionary.Tags[6];
                ConditionTokens[28].States[3] = Dictionary.Tags[9];
                // Each card here gets exactly one element cost, in slot 0.
                Cards[0].ElementCosts[0].Element = Elements[5];
                // Each card writes only ElementCosts[0], so every card's ElementCosts array needs
                // at least one slot.
                Cards[1].ElementCosts[0].Element = Elements[0];
                Cards[2].ElementCosts[0].Element = Elements[1];
                Cards[3].ElementCosts[0].Element = Elements[3];
                Cards[4].ElementCosts[0].Element = Elements[6];
                Cards[5].ElementCosts[0].Element = Elements[4];
                // Across cards 0 to 6 the elements are 5, 0, 1, 3, 6, 4 and 2, so each element
                // from 0 to 6 is used once. Elements needs at least seven entries.
                Cards[6].ElementCosts[0].Element = Elements[2];
                // Spells 0 to 6 all take element 3 first. Later slots add elements as the spell
                // tier rises.
                ElementSpells[0].ElementCosts[0].Element = Elements[3];
                // Every ability set on spells 0 to 5, whether main, self or splash, uses ability
                // type 3. Only the token object varies.
                ElementSpells[0].Abilities[0].Type = AbilityBases[3];
                ElementSpells[0].Abilities[0].Object = ConditionTokens[0];
                // Dictionary takes no type arguments here, so it names a member or type other than
                // the generic collection from System.Collections.Generic. Rarity follows depth in
                // the RequiredSpell tree: spell 0 has 0, spell 1 has 1, spells 2 to 4 have 2, and
                // spell 5, three levels down, has 3.
                ElementSpells[0].Rarity = Dictionary.Rarity[0];
                // Each of spells 0 to 5 has one essence cost, Essences[0], however many element
                // costs it has.
                ElementSpells[0].EssenceCost[0].Essence = Essences[0];
                // All of spells 0 to 5 use SpellClasses[0].
                ElementSpells[0].SpellClass = SpellClasses[0];
                ElementSpells[1].ElementCosts[0].Element = Elements[3];
                // Spell 1's costs are elements 3 then 4, so its ElementCosts array needs two
                // slots.
                ElementSpells[1].ElementCosts[1].Element = Elements[4];
                ElementSpells[1].Abilities[0].Type = AbilityBases[3];
                ElementSpells[1].Abilities[0].Object = ConditionTokens[0];
                ElementSpells[1].Rarity = Dictionary.Rarity[1];
                ElementSpells[1].EssenceCost[0].Essence = Essences[0];
                // RequiredSpell forms a tree. Spell 1 needs 0; spells 2, 3 and 4 need 1; spell 5
                // needs 3. Reordering ElementSpells breaks these prerequisites.
                ElementSpells[1].RequiredSpell = ElementSpells[0];
                ElementSpells[1].SpellClass = SpellClasses[0];
                ElementSpells[2].ElementCosts[0].Element = Elements[3];
                // Spell 2 adds element 6 after the shared element 3, while spells 1, 3, 4 and 5
                // add element 4.
                ElementSpells[2].ElementCosts[1].Element = Elements[6];
                ElementSpells[2].Abilities[0].Type = AbilityBases[3];
                ElementSpells[2].Abilities[0].Object = ConditionTokens[0];
                // Only spell 2 applies a self ability, with token 1. Its main ability uses token
                // 0.
                ElementSpells[2].SelfAbilities[0].Type = AbilityBases[3];
                ElementSpells[2].SelfAbilities[0].Object = ConditionTokens[1];
                ElementSpells[2].Rarity = Dictionary.Rarity[2];
                ElementSpells[2].EssenceCost[0].Essence = Essences[0];
                ElementSpells[2].RequiredSpell = ElementSpells[1];
                ElementSpells[2].SpellClass = SpellClasses[0];
                ElementSpells[3].ElementCosts[0].Element = Elements[3];
                ElementSpells[3].ElementCosts[1].Element = Elements[4];
                // Spells 3 and 5 have the same three costs (3, 4, 1) and the same abilities. They
                // differ in rarity (2 against 3) and in prerequisite (1 against 3).
                ElementSpells[3].ElementCosts[2].Element = Elements[1];
                ElementSpells[3].Abilities[0].Type = AbilityBases[3];
                ElementSpells[3].Abilities[0].Object = ConditionTokens[0];
                // Spells 3 and 5 add a splash ability with the same token as their main ability.
                ElementSpells[3].SplashAbilities[0].Type = AbilityBases[3];
                ElementSpells[3].SplashAbilities[0].Object = ConditionTokens[0];
                ElementSpells[3].Rarity = Dictionary.Rarity[2];
                ElementSpells[3].EssenceCost[0].Essence = Essences[0];
                ElementSpells[3].RequiredSpell = ElementSpells[1];
                ElementSpells[3].SpellClass = SpellClasses[0];
                ElementSpells[4].ElementCosts[0].Element = Elements[3];
                ElementSpells[4].ElementCosts[1].Element = Elements[4];
                // Spell 4's third cost is element 5, where spells 3 and 5 use element 1.
                ElementSpells[4].ElementCosts[2].Element = Elements[5];
                ElementSpells[4].Abilities[0].Type = AbilityBases[3];
                ElementSpells[4].Abilities[0].Object = ConditionTokens[0];
                ElementSpells[4].Rarity = Dictionary.Rarity[2];
                ElementSpells[4].EssenceCost[0].Essence = Essences[0];
                ElementSpells[4].RequiredSpell = ElementSpells[1];
                ElementSpells[4].SpellClass = SpellClasses[0];
                ElementSpells[5].ElementCosts[0].Element = Elements[3];
                ElementSpells[5].ElementCosts[1].Element = Elements[4];
                ElementSpells[5].ElementCosts[2].Element = Elements[1];
                ElementSpells[5].Abilities[0].Type = AbilityBases[3];
                ElementSpells[5].Abilities[0].Object = ConditionTokens[0];
                ElementSpells[5].SplashAbilities[0].Type = AbilityBases[3];
                ElementSpells[5].SplashAbilities[0].Object = ConditionTokens[0];
                ElementSpells[5].Rarity = Dictionary.Rarity[3];
                ElementSpells[5].EssenceCost[0].Essence = Essences[0];
                // Spell 5 is the only spell whose prerequisite is spell 3 rather than 0 or 1.
                ElementSpells[5].RequiredSpell = ElementSpells[3];
                ElementSpells[5].SpellClass = SpellClasses[0];
                // Spell 6 only has its first element cost set here. Its other fields are left as
                // they were before this method.
                ElementSpells[6].ElementCosts[0].Element = Elements[3];
            } catch (System.Exception ex) {
                // The failure is recorded, not rethrown, so startup continues with partial data.
                // The stack trace locates which index failed, since the message alone for an index
                // or null fault does not say.
                Error.AddError(ex.Message + " Source = " + ex.StackTrace, "");
            }
        }
    }
}
