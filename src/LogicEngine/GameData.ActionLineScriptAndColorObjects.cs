/*
 * Gives each slot of several shared, integer-indexed GameData collections a fixed readable name,
 * so callers can write ActionLines_Obj.ShowCairn instead of ActionLines[44]. Every property is a
 * pass-through with no state of its own. Its getter returns whatever the collection currently
 * holds at a constant index, and its setter writes the assigned value back into that same slot, so
 * a named property and any code indexing the collection directly see the same entry. The literal
 * index is the only link between a name and its data, so reordering a collection's contents moves
 * every name after the change onto different data without any error. Seven wrapper classes cover
 * action lines, story choices, scripts, story markers, timer markers, lines with alternatives and
 * colors.
 */
namespace LogicEngine {

    public static partial class GameData {

        public static partial class ActionLines_Obj {
            /// <summary>
            /// Names slot 10 of ActionLines. Numbering in this class runs without gaps from 10 up
            /// to 65, one slot per property in declaration order, so slot = 10 + position from
            /// zero. For example, the fifth property, SavedSon_GoBack, has position 4 and reads
            /// slot 14. The getter does no range or null checking of its own; it returns exactly
            /// what the collection's indexer gives back for that slot.
            /// </summary>
            public static ActionLine WoundedWildling_Wait {
                get { return ActionLines[10]; }
                // Assignment goes straight into the shared collection and is not held in a field
                // here. After WoundedWildling_Wait = x, any code that reads ActionLines[10]
                // directly also gets x, and the value that was there before is no longer reachable
                // through this name.
                set { ActionLines[10] = value; }
            }
            /// <summary>
            /// Wait and Leave sit in adjacent slots 10 and 11. Because each index is a literal, a
            /// new option for this prefix cannot be placed beside its siblings without renumbering
            /// every later property in this class.
            /// </summary>
            public static ActionLine WoundedWildling_Leave {
                get { return ActionLines[11]; }
                set { ActionLines[11] = value; }
            }
            /// <summary>
            /// The LeafclawSiege pair takes slots 12 and 13. Getter and setter must always use the
            /// same literal; if only one is changed, reads and writes through this name would reach
            /// different entries.
            /// </summary>
            public static ActionLine LeafclawSiege_Engage {
                get { return ActionLines[12]; }
                set { ActionLines[12] = value; }
            }
            public static ActionLine LeafclawSiege_Run {
                get { return ActionLines[13]; }
                set { ActionLines[13] = value; }
            }
            /// <summary>
            /// The three SavedSon options take slots 14, 15 and 16. Inserting an entry into
            /// ActionLines before slot 14 would shift the stored data while these properties keep
            /// pointing at the old numbers, so each one would then return its neighbour's line.
            /// </summary>
            public static ActionLine SavedSon_GoBack {
                get { return ActionLines[14]; }
                set { ActionLines[14] = value; }
            }
            public static ActionLine SavedSon_Alchemist {
                get { return ActionLines[15]; }
                set { ActionLines[15] = value; }
            }
            public static ActionLine SavedSon_Scavengers {
                get { return ActionLines[16]; }
                set { ActionLines[16] = value; }
            }
            /// <summary>
            /// Hivemind options run over slots 17, 18 and 19, ending with Hivemind_Kill. Each has
            /// its own slot, so assigning one leaves the other two unchanged.
            /// </summary>
            public static ActionLine Hivemind_KillWildlings {
                get { return ActionLines[17]; }
                set { ActionLines[17] = value; }
            }
            public static ActionLine Hivemind_Blackzone {
                get { return ActionLines[18]; }
                set { ActionLines[18] = value; }
            }
            public static ActionLine Hivemind_Kill {
                get { return ActionLines[19]; }
                set { ActionLines[19] = value; }
            }
            /// <summary>
            /// Weeper_StartEnding and Weeper_FocusCairn take slots 20 and 21; the AlchemistTreasure
            /// pair follows at 22 and 23.
            /// </summary>
            public static ActionLine Weeper_StartEnding {
                get { return ActionLines[20]; }
                set { ActionLines[20] = value; }
            }
            public static ActionLine Weeper_FocusCairn {
                get { return ActionLines[21]; }
                set { ActionLines[21] = value; }
            }
            public static ActionLine AlchemistTreasure_Give {
                get { return ActionLines[22]; }
                set { ActionLines[22] = value; }
            }
            public static ActionLine AlchemistTreasure_Take {
                get { return ActionLines[23]; }
                set { ActionLines[23] = value; }
            }
            /// <summary>
            /// KillWildlingEnding_Cairn, WeeperEnding_Cairn and KillSpreadersEnding_Cairn occupy
            /// slots 24, 25 and 26. They are separate entries, so replacing one through its setter
            /// does not touch the other two.
            /// </summary>
            public static ActionLine KillWildlingEnding_Cairn {
                get { return ActionLines[24]; }
                set { ActionLines[24] = value; }
            }
            public static ActionLine WeeperEnding_Cairn {
                get { return ActionLines[25]; }
                set { ActionLines[25] = value; }
            }
            public static ActionLine KillSpreadersEnding_Cairn {
                get { return ActionLines[26]; }
                set { ActionLines[26] = value; }
            }
            /// <summary>
            /// AliveCocoon_CharacterDies is the only property in slot 27, with no sibling sharing
            /// its prefix.
            /// </summary>
            public static ActionLine AliveCocoon_CharacterDies {
                get { return ActionLines[27]; }
                set { ActionLines[27] = value; }
            }
            /// <summary>
            /// MazeArtefactPicked has four options in consecutive slots 28 to 31: Item,
            /// BroodmotherFocus, Potion and Run, in that order.
            /// </summary>
            public static ActionLine MazeArtefactPicked_Item {
                get { return ActionLines[28]; }
                set { ActionLines[28] = value; }
            }
            public static ActionLine MazeArtefactPicked_BroodmotherFocus {
                get { return ActionLines[29]; }
                set { ActionLines[29] = value; }
            }
            public static ActionLine MazeArtefactPicked_Potion {
                get { return ActionLines[30]; }
                set { ActionLines[30] = value; }
            }
            public static ActionLine MazeArtefactPicked_Run {
                get { return ActionLines[31]; }
                set { ActionLines[31] = value; }
            }
            /// <summary>
            /// ScavengerKidnapper_Fight and _Help take slots 32 and 33. ScavengerOutro_Reward at 34
            /// follows them directly as a single entry.
            /// </summary>
            public static ActionLine ScavengerKidnapper_Fight {
                get { return ActionLines[32]; }
                set { ActionLines[32] = value; }
            }
            public static ActionLine ScavengerKidnapper_Help {
                get { return ActionLines[33]; }
                set { ActionLines[33] = value; }
            }
            public static ActionLine ScavengerOutro_Reward {
                get { return ActionLines[34]; }
                set { ActionLines[34] = value; }
            }
            /// <summary>
            /// AgitatedWeaver_Help is slot 35 and AgitatedWeaver_Fight is slot 36, so Help comes
            /// before Fight here. The order of options inside a prefix is set only by these
            /// literals and is not the same from one prefix to the next.
            /// </summary>
            public static ActionLine AgitatedWeaver_Help {
                get { return ActionLines[35]; }
                set { ActionLines[35] = value; }
            }
            public static ActionLine AgitatedWeaver_Fight {
                get { return ActionLines[36]; }
                set { ActionLines[36] = value; }
            }
            public static ActionLine WeaversSaved_Reward {
                get { return ActionLines[37]; }
                set { ActionLines[37] = value; }
            }
            /// <summary>
            /// WoundedScavenger options fill slots 38, 39 and 40: Kill, Torture, Help.
            /// </summary>
            public static ActionLine WoundedScavenger_Kill {
                get { return ActionLines[38]; }
                set { ActionLines[38] = value; }
            }
            public static ActionLine WoundedScavenger_Torture {
                get { return ActionLines[39]; }
                set { ActionLines[39] = value; }
            }
            public static ActionLine WoundedScavenger_Help {
                get { return ActionLines[40]; }
                set { ActionLines[40] = value; }
            }
            /// <summary>
            /// C2Alchemist_Quest is slot 41. The StartEncounter pair follows at 42 and 43.
            /// </summary>
            public static ActionLine C2Alchemist_Quest {
                get { return ActionLines[41]; }
                set { ActionLines[41] = value; }
            }
            /// <summary>
            /// StartEncounterInitiative and StartEncounterNoInitiative are plain separate slots, 42
            /// and 43. Nothing in this class links them or makes one depend on the other.
            /// </summary>
            public static ActionLine StartEncounterInitiative {
                get { return ActionLines[42]; }
                set { ActionLines[42] = value; }
            }
            public static ActionLine StartEncounterNoInitiative {
                get { return ActionLines[43]; }
                set { ActionLines[43] = value; }
            }
            /// <summary>
            /// ShowCairn reads slot 44. It is the example the class exists for: code can use this
            /// name instead of writing ActionLines[44] by hand.
            /// </summary>
            public static ActionLine ShowCairn {
                get { return ActionLines[44]; }
                set { ActionLines[44] = value; }
            }
            /// <summary>
            /// ScavengersDemonMaster options are slots 45 and 46. ScavengersCampBack follows at 47
            /// and 48.
            /// </summary>
            public static ActionLine ScavengersDemonMaster_Sacrifice {
                get { return ActionLines[45]; }
                set { ActionLines[45] = value; }
            }
            public static ActionLine ScavengersDemonMaster_WalkAway {
                get { return ActionLines[46]; }
                set { ActionLines[46] = value; }
            }
            public static ActionLine ScavengersCampBack_GiveGems {
                get { return ActionLines[47]; }
                set { ActionLines[47] = value; }
            }
            public static ActionLine ScavengersCampBack_Fight {
                get { return ActionLines[48]; }
                set { ActionLines[48] = value; }
            }
            /// <summary>
            /// BlackSiteEnlightenerTalk takes slots 49 and 50, and BlackSitePrisonersFate takes 51
            /// and 52. That gives four consecutive BlackSite slots split across two prefixes.
            /// </summary>
            public static ActionLine BlackSiteEnlightenerTalk_Deal {
                get { return ActionLines[49]; }
                set { ActionLines[49] = value; }
            }
            public static ActionLine BlackSiteEnlightenerTalk_Attack {
                get { return ActionLines[50]; }
                set { ActionLines[50] = value; }
            }
            public static ActionLine BlackSitePrisonersFate_Use {
                get { return ActionLines[51]; }
                set { ActionLines[51] = value; }
            }
            public static ActionLine BlackSitePrisonersFate_Destroy {
                get { return ActionLines[52]; }
                set { ActionLines[52] = value; }
            }
            /// <summary>
            /// SuppliesCompleteNewQuest, AlmostHomeCairn and ChaseBridgeCrossedNewQuest are single
            /// entries at slots 53, 54 and 55.
            /// </summary>
            public static ActionLine SuppliesCompleteNewQuest {
                get { return ActionLines[53]; }
                set { ActionLines[53] = value; }
            }
            public static ActionLine AlmostHomeCairn {
                get { return ActionLines[54]; }
                set { ActionLines[54] = value; }
            }
            public static ActionLine ChaseBridgeCrossedNewQuest {
                get { return ActionLines[55]; }
                set { ActionLines[55] = value; }
            }
            /// <summary>
            /// WildMage_Feed, _Join and _Kill occupy slots 56, 57 and 58. WildMageGivesGift then
            /// takes 59, before the accident options begin at 60.
            /// </summary>
            public static ActionLine WildMage_Feed {
                get { return ActionLines[56]; }
                set { ActionLines[56] = value; }
            }
            public static ActionLine WildMage_Join {
                get { return ActionLines[57]; }
                set { ActionLines[57] = value; }
            }
            public static ActionLine WildMage_Kill {
                get { return ActionLines[58]; }
                set { ActionLines[58] = value; }
            }
            public static ActionLine WildMageGivesGift {
                get { return ActionLines[59]; }
                set { ActionLines[59] = value; }
            }
            /// <summary>
            /// WildMageAccident1_Expel and _CalmDown are slots 60 and 61. WildMageAccident2_Expel
            /// and _Teach follow immediately at 62 and 63.
            /// </summary>
            public static ActionLine WildMageAccident1_Expel {
                get { return ActionLines[60]; }
                set { ActionLines[60] = value; }
            }
            public static ActionLine WildMageAccident1_CalmDown {
                get { return ActionLines[61]; }
                set { ActionLines[61] = value; }
            }
            public static ActionLine WildMageAccident2_Expel {
                get { return ActionLines[62]; }
                set { ActionLines[62] = value; }
            }
            public static ActionLine WildMageAccident2_Teach {
                get { return ActionLines[63]; }
                set { ActionLines[63] = value; }
            }
            /// <summary>
            /// WildMageAccident1_2N_Fear is slot 64. It is not next to the other WildMageAccident1
            /// slots, 60 and 61, because 62 and 63 hold the WildMageAccident2 pair. Sharing a
            /// prefix therefore does not mean sharing a contiguous range, and code that needs all
            /// of one prefix's lines must name each slot.
            /// </summary>
            public static ActionLine WildMageAccident1_2N_Fear {
                get { return ActionLines[64]; }
                set { ActionLines[64] = value; }
            }
            /// <summary>
            /// Slot 65 is the highest index named in ActionLines_Obj. A collection holding fewer
            /// than 66 entries cannot serve this property.
            /// </summary>
            public static ActionLine WildMageAccident2_2N_Damage {
                get { return ActionLines[65]; }
                set { ActionLines[65] = value; }
            }
        }


        /// <summary>
        /// Names slots 0 through 17 of StoryChoices, each holding a ChoiceLine. Unlike
        /// ActionLines_Obj, numbering starts at zero, so the 18 properties cover every slot up to
        /// the highest one. Each accessor is the same one-line read or write of a literal slot.
        /// </summary>
        public static class StoryChoices_Obj {
            public static ChoiceLine SwampCage_Choice {
                get { return StoryChoices[0]; }
                set { StoryChoices[0] = value; }
            }
            public static ChoiceLine Hivemind_Choice {
                get { return StoryChoices[1]; }
                set { StoryChoices[1] = value; }
            }
            /// <summary>
            /// The StoryChoices order is independent of the ActionLines order. LeafclawSiege_Choice
            /// is slot 2 here, while the LeafclawSiege action lines are 12 and 13 in ActionLines,
            /// so one number cannot be used to index both collections.
            /// </summary>
            public static ChoiceLine LeafclawSiege_Choice {
                get { return StoryChoices[2]; }
                set { StoryChoices[2] = value; }
            }
            /// <summary>
            /// SavedSon_Choice is slot 3, although the three SavedSon action lines sit at 14 to 16
            /// in the other collection.
            /// </summary>
            public static ChoiceLine SavedSon_Choice {
                get { return StoryChoices[3]; }
                set { StoryChoices[3] = value; }
            }
            public static ChoiceLine WoundedWildling_Choice {
                get { return StoryChoices[4]; }
                set { StoryChoices[4] = value; }
            }
            /// <summary>
            /// C3AlchemistChoice and C3AlchemistTreasureChoice are separate entries at slots 5 and
            /// 6, and their names have no underscore before Choice. Slot 6 is a different
            /// ChoiceLine from slot 5.
            /// </summary>
            public static ChoiceLine C3AlchemistChoice {
                get { return StoryChoices[5]; }
                set { StoryChoices[5] = value; }
            }
            public static ChoiceLine C3AlchemistTreasureChoice {
                get { return StoryChoices[6]; }
                set { StoryChoices[6] = value; }
            }
            /// <summary>
            /// MazeArtefactPicked_Choice is slot 7. It stands for the prompt as one ChoiceLine,
            /// while the four option lines under that prefix live in ActionLines 28 to 31.
            /// </summary>
            public static ChoiceLine MazeArtefactPicked_Choice {
                get { return StoryChoices[7]; }
                set { StoryChoices[7] = value; }
            }
            public static ChoiceLine ScavengerKidnapper_Choice {
                get { return StoryChoices[8]; }
                set { StoryChoices[8] = value; }
            }
            public static ChoiceLine AgitatedWeaver_Choice {
                get { return StoryChoices[9]; }
                set { StoryChoices[9] = value; }
            }
            public static ChoiceLine WoundedScavenger_Choice {
                get { return StoryChoices[10]; }
                set { StoryChoices[10] = value; }
            }
            /// <summary>
            /// ScavengersDemonMaster_Choice at 11 is followed by ScavengersCampBack_Choice at 12
            /// and the two BlackSite choices at 13 and 14.
            /// </summary>
            public static ChoiceLine ScavengersDemonMaster_Choice {
                get { return StoryChoices[11]; }
                set { StoryChoices[11] = value; }
            }
            public static ChoiceLine ScavengersCampBack_Choice {
                get { return StoryChoices[12]; }
                set { StoryChoices[12] = value; }
            }
            public static ChoiceLine BlackSiteEnlightenerTalk_Choice {
                get { return StoryChoices[13]; }
                set { StoryChoices[13] = value; }
            }
            public static ChoiceLine BlackSitePrisonersFate_Choice {
                get { return StoryChoices[14]; }
                set { StoryChoices[14] = value; }
            }
            /// <summary>
            /// The three WildMage choices close the collection at slots 15, 16 and 17.
            /// </summary>
            public static ChoiceLine WildMage_Choice {
                get { return StoryChoices[15]; }
                set { StoryChoices[15] = value; }
            }
            public static ChoiceLine WildMageAccident1_Choice {
                get { return StoryChoices[16]; }
                set { StoryChoices[16] = value; }
            }
            /// <summary>
            /// WildMageAccident2_Choice writes slot 17, the last named index, so StoryChoices needs
            /// at least 18 entries for it.
            /// </summary>
            public static ChoiceLine WildMageAccident2_Choice {
                get { return StoryChoices[17]; }
                set { StoryChoices[17] = value; }
            }
        }

        /// <summary>
        /// Names slots 0 through 38 of the Script collection, 39 properties in all. The collection
        /// has the same name as the element type Script, so every accessor writes GameData.Script.
        /// That form names the member of GameData and not the type.
        /// </summary>
        public static class Script_Obj {
            /// <summary>
            /// CrossingSwampRiver_Script is slot 0. The swamp-related scripts run in order through
            /// MeetSwampPalace_Script at slot 8.
            /// </summary>
            public static Script CrossingSwampRiver_Script {
                get { return GameData.Script[0]; }
                set { GameData.Script[0] = value; }
            }
            public static Script MeetBloodsuckers_Script {
                get { return GameData.Script[1]; }
                set { GameData.Script[1] = value; }
            }
            public static Script SwampCagedMage_Script {
                get { return GameData.Script[2]; }
                set { GameData.Script[2] = value; }
            }
            public static Script SwampBarrier_Script {
                get { return GameData.Script[3]; }
                set { GameData.Script[3] = value; }
            }
            public static Script MeetRoots_Script {
                get { return GameData.Script[4]; }
                set { GameData.Script[4] = value; }
            }
            public static Script MeetBeast_Script {
                get { return GameData.Script[5]; }
                set { GameData.Script[5] = value; }
            }
            public static Script MeetMonolith_Script {
                get { return GameData.Script[6]; }
                set { GameData.Script[6] = value; }
            }
            /// <summary>
            /// OorlBog_Script is slot 7. Like every script property, it reads and writes the live
            /// slot, with no copy kept here.
            /// </summary>
            public static Script OorlBog_Script {
                get { return GameData.Script[7]; }
                set { GameData.Script[7] = value; }
            }
            public static Script MeetSwampPalace_Script {
                get { return GameData.Script[8]; }
                set { GameData.Script[8] = value; }
            }
            /// <summary>
            /// C3AlchemistTreasureEntrance_Script is slot 9. The wildling scripts follow from slot
            /// 10 to 12.
            /// </summary>
            public static Script C3AlchemistTreasureEntrance_Script {
                get { return GameData.Script[9]; }
                set { GameData.Script[9] = value; }
            }
            public static Script WildlingVillageEntrance_Script {
                get { return GameData.Script[10]; }
                set { GameData.Script[10] = value; }
            }
            public static Script WoundedWildlingFarIntro_Script {
                get { return GameData.Script[11]; }
                set { GameData.Script[11] = value; }
            }
            public static Script WoundedWildlingIntro_Script {
                get { return GameData.Script[12]; }
                set { GameData.Script[12] = value; }
            }
            public static Script LeafclawsSpotted_Script {
                get { return GameData.Script[13]; }
                set { GameData.Script[13] = value; }
            }
            public static Script CurseSide_Script {
                get { return GameData.Script[14]; }
                set { GameData.Script[14] = value; }
            }
            /// <summary>
            /// CocoonNoticed_Script is slot 15 and AliveCocoonNoticed_Script is slot 18. Despite
            /// the shared wording they are unrelated slots, with the two Maze scripts at 16 and 17
            /// between them.
            /// </summary>
            public static Script CocoonNoticed_Script {
                get { return GameData.Script[15]; }
                set { GameData.Script[15] = value; }
            }
            public static Script MazeEntrance_Script {
                get { return GameData.Script[16]; }
                set { GameData.Script[16] = value; }
            }
            public static Script MazeArtefact_Script {
                get { return GameData.Script[17]; }
                set { GameData.Script[17] = value; }
            }
            public static Script AliveCocoonNoticed_Script {
                get { return GameData.Script[18]; }
                set { GameData.Script[18] = value; }
            }
            /// <summary>
            /// ScavengerCampNoticed_Script is slot 19, while ScavengersCampNoticed_Script, whose
            /// name differs by one letter, is slot 27. Picking the wrong one of these two names
            /// reads a different script.
            /// </summary>
            public static Script ScavengerCampNoticed_Script {
                get { return GameData.Script[19]; }
                set { GameData.Script[19] = value; }
            }
            public static Script WeaverVillageNoticed_Script {
                get { return GameData.Script[20]; }
                set { GameData.Script[20] = value; }
            }
            public static Script LimblessTorsoNoticed_Script {
                get { return GameData.Script[21]; }
                set { GameData.Script[21] = value; }
            }
            public static Script TornLimbsNoticed_Script {
                get { return GameData.Script[22]; }
                set { GameData.Script[22] = value; }
            }
            public static Script HeadsOnTree_Script {
                get { return GameData.Script[23]; }
                set { GameData.Script[23] = value; }
            }
            public static Script WoundedScavengerNoticed_Script {
                get { return GameData.Script[24]; }
                set { GameData.Script[24] = value; }
            }
            /// <summary>
            /// C2BarrowsNoticed_Script is slot 25 and C2BarrowsOffNoticed_Script is slot 26. Each
            /// is its own Script entry.
            /// </summary>
            public static Script C2BarrowsNoticed_Script {
                get { return GameData.Script[25]; }
                set { GameData.Script[25] = value; }
            }
            public static Script C2BarrowsOffNoticed_Script {
                get { return GameData.Script[26]; }
                set { GameData.Script[26] = value; }
            }
            public static Script ScavengersCampNoticed_Script {
                get { return GameData.Script[27]; }
                set { GameData.Script[27] = value; }
            }
            /// <summary>
            /// BlackSite scripts fill slots 28 to 32: Entrance, Tower, Enlightener, Ashes and
            /// Bones.
            /// </summary>
            public static Script BlackSiteEntrance_Script {
                get { return GameData.Script[28]; }
                set { GameData.Script[28] = value; }
            }
            public static Script BlackSiteTower_Script {
                get { return GameData.Script[29]; }
                set { GameData.Script[29] = value; }
            }
            public static Script BlackSiteEnlightener_Script {
                get { return GameData.Script[30]; }
                set { GameData.Script[30] = value; }
            }
            public static Script BlackSiteAshes_Script {
                get { return GameData.Script[31]; }
                set { GameData.Script[31] = value; }
            }
            public static Script BlackSiteBones_Script {
                get { return GameData.Script[32]; }
                set { GameData.Script[32] = value; }
            }
            public static Script Crucified_Script {
                get { return GameData.Script[33]; }
                set { GameData.Script[33] = value; }
            }
            /// <summary>
            /// ChaseOpening_Script and ChaseBridge_Script take slots 34 and 35. The WildMage
            /// scripts follow at 36 and 37.
            /// </summary>
            public static Script ChaseOpening_Script {
                get { return GameData.Script[34]; }
                set { GameData.Script[34] = value; }
            }
            public static Script ChaseBridge_Script {
                get { return GameData.Script[35]; }
                set { GameData.Script[35] = value; }
            }
            public static Script WildMageSmoke_Script {
                get { return GameData.Script[36]; }
                set { GameData.Script[36] = value; }
            }
            public static Script WildMageMet_Script {
                get { return GameData.Script[37]; }
                set { GameData.Script[37] = value; }
            }
            /// <summary>
            /// TestScript is slot 38, the last named slot. It passes reads and writes straight
            /// through to the live collection in the same way as the other scripts.
            /// </summary>
            public static Script TestScript {
                get { return GameData.Script[38]; }
                set { GameData.Script[38] = value; }
            }
        }


        /// <summary>
        /// Names slots 0 through 20 of StoryMarkers, 21 properties. Each one only passes the
        /// StoryMarker in its slot through; no marker here is computed from another.
        /// </summary>
        public static class StoryMarkers_Obj {
            public static StoryMarker FirstMonolithDestroyed {
                get { return StoryMarkers[0]; }
                set { StoryMarkers[0] = value; }
            }
            public static StoryMarker SecondMonolithDestroyed {
                get { return StoryMarkers[1]; }
                set { StoryMarkers[1] = value; }
            }
            /// <summary>
            /// AllMonolithsDestroyed is its own slot, 2. Nothing in this accessor derives it from
            /// FirstMonolithDestroyed at 0 or SecondMonolithDestroyed at 1, so setting the first
            /// two leaves slot 2 as it was.
            /// </summary>
            public static StoryMarker AllMonolithsDestroyed {
                get { return StoryMarkers[2]; }
                set { StoryMarkers[2] = value; }
            }
            /// <summary>
            /// SavedSonReturned, SavedSonAlchemist and SavedSonScavengers are three separate
            /// markers at slots 3, 4 and 5.
            /// </summary>
            public static StoryMarker SavedSonReturned {
                get { return StoryMarkers[3]; }
                set { StoryMarkers[3] = value; }
            }
            public static StoryMarker SavedSonAlchemist {
                get { return StoryMarkers[4]; }
                set { StoryMarkers[4] = value; }
            }
            public static StoryMarker SavedSonScavengers {
                get { return StoryMarkers[5]; }
                set { StoryMarkers[5] = value; }
            }
            public static StoryMarker HelpedSpreaders {
                get { return StoryMarkers[6]; }
                set { StoryMarkers[6] = value; }
            }
            public static StoryMarker HelpedWildlings {
                get { return StoryMarkers[7]; }
                set { StoryMarkers[7] = value; }
            }
            public static StoryMarker AgreedLiftCurse {
                get { return StoryMarkers[8]; }
                set { StoryMarkers[8] = value; }
            }
            /// <summary>
            /// KilledWeeper at 9 and FreedWeeper at 10 are independent slots; these accessors do
            /// not keep them exclusive of each other.
            /// </summary>
            public static StoryMarker KilledWeeper {
                get { return StoryMarkers[9]; }
                set { StoryMarkers[9] = value; }
            }
            public static StoryMarker FreedWeeper {
                get { return StoryMarkers[10]; }
                set { StoryMarkers[10] = value; }
            }
            public static StoryMarker WoundedScavengerSaved {
                get { return StoryMarkers[11]; }
                set { StoryMarkers[11] = value; }
            }
            public static StoryMarker WeaversHelped {
                get { return StoryMarkers[12]; }
                set { StoryMarkers[12] = value; }
            }
            public static StoryMarker ScavengersHelped {
                get { return StoryMarkers[13]; }
                set { StoryMarkers[13] = value; }
            }
            public static StoryMarker WeaverQueenKilled {
                get { return StoryMarkers[14]; }
                set { StoryMarkers[14] = value; }
            }
            public static StoryMarker AlchemistTalked {
                get { return StoryMarkers[15]; }
                set { StoryMarkers[15] = value; }
            }
            /// <summary>
            /// WildMageAlive at 16 and WildMageTaken at 17 are separate markers.
            /// </summary>
            public static StoryMarker WildMageAlive {
                get { return StoryMarkers[16]; }
                set { StoryMarkers[16] = value; }
            }
            public static StoryMarker WildMageTaken {
                get { return StoryMarkers[17]; }
                set { StoryMarkers[17] = value; }
            }
            public static StoryMarker DemonMasterDeal {
                get { return StoryMarkers[18]; }
                set { StoryMarkers[18] = value; }
            }
            /// <summary>
            /// PrisonersFreed at 19 and PrisonersKilled at 20 are separate slots, and assigning one
            /// does not change the other. Slot 20 is the highest, so the collection needs 21
            /// entries.
            /// </summary>
            public static StoryMarker PrisonersFreed {
                get { return StoryMarkers[19]; }
                set { StoryMarkers[19] = value; }
            }
            public static StoryMarker PrisonersKilled {
                get { return StoryMarkers[20]; }
                set { StoryMarkers[20] = value; }
            }
        }

        /// <summary>
        /// Names the four slots 0 to 3 of TimerMarkers. Each accessor reads or replaces one
        /// TimerMarker and does nothing with time itself.
        /// </summary>
        public static class TimerMarkers_Obj {
            /// <summary>
            /// The three WildMageAccident timers take slots 0, 1 and 2 in numeric order, so the
            /// suffix here is one more than the index.
            /// </summary>
            public static TimerMarker WildMageAccident1 {
                get { return TimerMarkers[0]; }
                set { TimerMarkers[0] = value; }
            }
            public static TimerMarker WildMageAccident2 {
                get { return TimerMarkers[1]; }
                set { TimerMarkers[1] = value; }
            }
            public static TimerMarker WildMageAccident3 {
                get { return TimerMarkers[2]; }
                set { TimerMarkers[2] = value; }
            }
            /// <summary>
            /// GiveCursedQuest is slot 3, the last timer.
            /// </summary>
            public static TimerMarker GiveCursedQuest {
                get { return TimerMarkers[3]; }
                set { TimerMarkers[3] = value; }
            }
        }

        /// <summary>
        /// Names the two slots of LinesWithAlternative, each holding a LineChooser.
        /// C3AlchemistIntro is slot 0 and WeeperSavedEnding is slot 1.
        /// </summary>
        public static class LinesWithAlternative_Obj {
            public static LineChooser C3AlchemistIntro {
                get { return LinesWithAlternative[0]; }
                set { LinesWithAlternative[0] = value; }
            }
            public static LineChooser WeeperSavedEnding {
                get { return LinesWithAlternative[1]; }
                set { LinesWithAlternative[1] = value; }
            }
        }

        public static partial class Colors_Obj {
            /// <summary>
            /// HairColor suffixes skip numbers, with no 03, 06, 07 and so on, but the Colors slots
            /// do not. The suffix is therefore not the index: HairColor_01 is slot 0, HairColor_04
            /// is slot 2, and HairColor_42 is slot 25.
            /// </summary>
            public static clColor HairColor_01 {
                get { return Colors[0]; }
                set { Colors[0] = value; }
            }
            public static clColor HairColor_02 {
                get { return Colors[1]; }
                set { Colors[1] = value; }
            }
            /// <summary>
            /// HairColor_04 reads Colors[2] because it is the third hair property, not the fourth.
            /// </summary>
            public static clColor HairColor_04 {
                get { return Colors[2]; }
                set { Colors[2] = value; }
            }
            public static clColor HairColor_05 {
                get { return Colors[3]; }
                set { Colors[3] = value; }
            }
            public static clColor HairColor_08 {
                get { return Colors[4]; }
                set { Colors[4] = value; }
            }
            public static clColor HairColor_09 {
                get { return Colors[5]; }
                set { Colors[5] = value; }
            }
            public static clColor HairColor_10 {
                get { return Colors[6]; }
                set { Colors[6] = value; }
            }
            public static clColor HairColor_13 {
                get { return Colors[7]; }
                set { Colors[7] = value; }
            }
            public static clColor HairColor_14 {
                get { return Colors[8]; }
                set { Colors[8] = value; }
            }
            public static clColor HairColor_16 {
                get { return Colors[9]; }
                set { Colors[9] = value; }
            }
            public static clColor HairColor_19 {
                get { return Colors[10]; }
                set { Colors[10] = value; }
            }
            public static clColor HairColor_21 {
                get { return Colors[11]; }
                set { Colors[11] = value; }
            }
            public static clColor HairColor_22 {
                get { return Colors[12]; }
                set { Colors[12] = value; }
            }
            public static clColor HairColor_23 {
                get { return Colors[13]; }
                set { Colors[13] = value; }
            }
            public static clColor HairColor_24 {
                get { return Colors[14]; }
                set { Colors[14] = value; }
            }
            public static clColor HairColor_25 {
                get { return Colors[15]; }
                set { Colors[15] = value; }
            }
            public static clColor HairColor_26 {
                get { return Colors[16]; }
                set { Colors[16] = value; }
            }
            /// <summary>
            /// HairColor_29 is slot 17. From HairColor_30 to _35 the suffix is 11 or 12 above the
            /// slot, before the gaps at 36 and 38 to 41.
            /// </summary>
            public static clColor HairColor_29 {
                get { return Colors[17]; }
                set { Colors[17] = value; }
            }
            public static clColor HairColor_30 {
                get { return Colors[18]; }
                set { Colors[18] = value; }
            }
            public static clColor HairColor_31 {
                get { return Colors[19]; }
                set { Colors[19] = value; }
            }
            public static clColor HairColor_32 {
                get { return Colors[20]; }
                set { Colors[20] = value; }
            }
            public static clColor HairColor_33 {
                get { return Colors[21]; }
                set { Colors[21] = value; }
            }
            public static clColor HairColor_34 {
                get { return Colors[22]; }
                set { Colors[22] = value; }
            }
            public static clColor HairColor_35 {
                get { return Colors[23]; }
                set { Colors[23] = value; }
            }
            public static clColor HairColor_37 {
                get { return Colors[24]; }
                set { Colors[24] = value; }
            }
            /// <summary>
            /// HairColor_42 is slot 25, the last of the 26 hair colors at slots 0 to 25.
            /// </summary>
            public static clColor HairColor_42 {
                get { return Colors[25]; }
                set { Colors[25] = value; }
            }
            /// <summary>
            /// Eye colors run from _01 to _22 with no gaps, so slot = 25 + suffix. For example,
            /// EyesColor_01 is slot 26 and EyesColor_10 is 25 + 10 = 35.
            /// </summary>
            public static clColor EyesColor_01 {
                get { return Colors[26]; }
                set { Colors[26] = value; }
            }
            public static clColor EyesColor_02 {
                get { return Colors[27]; }
                set { Colors[27] = value; }
            }
            public static clColor EyesColor_03 {
                get { return Colors[28]; }
                set { Colors[28] = value; }
            }
            public static clColor EyesColor_04 {
                get { return Colors[29]; }
                set { Colors[29] = value; }
            }
            public static clColor EyesColor_05 {
                get { return Colors[30]; }
                set { Colors[30] = value; }
            }
            public static clColor EyesColor_06 {
                get { return Colors[31]; }
                set { Colors[31] = value; }
            }
            public static clColor EyesColor_07 {
                get { return Colors[32]; }
                set { Colors[32] = value; }
            }
            public static clColor EyesColor_08 {
                get { return Colors[33]; }
                set { Colors[33] = value; }
            }
            public static clColor EyesColor_09 {
                get { return Colors[34]; }
                set { Colors[34] = value; }
            }
            /// <summary>
            /// EyesColor_10 reads slot 35, matching 25 + 10.
            /// </summary>
            public static clColor EyesColor_10 {
                get { return Colors[35]; }
                set { Colors[35] = value; }
            }
            public static clColor EyesColor_11 {
                get { return Colors[36]; }
                set { Colors[36] = value; }
            }
            public static clColor EyesColor_12 {
                get { return Colors[37]; }
                set { Colors[37] = value; }
            }
            public static clColor EyesColor_13 {
                get { return Colors[38]; }
                set { Colors[38] = value; }
            }
            public static clColor EyesColor_14 {
                get { return Colors[39]; }
                set { Colors[39] = value; }
            }
            public static clColor EyesColor_15 {
                get { return Colors[40]; }
                set { Colors[40] = value; }
            }
            public static clColor EyesColor_16 {
                get { return Colors[41]; }
                set { Colors[41] = value; }
            }
            public static clColor EyesColor_17 {
                get { return Colors[42]; }
                set { Colors[42] = value; }
            }
            public static clColor EyesColor_18 {
                get { return Colors[43]; }
                set { Colors[43] = value; }
            }
            public static clColor EyesColor_19 {
                get { return Colors[44]; }
                set { Colors[44] = value; }
            }
            public static clColor EyesColor_20 {
                get { return Colors[45]; }
                set { Colors[45] = value; }
            }
            public static clColor EyesColor_21 {
                get { return Colors[46]; }
                set { Colors[46] = value; }
            }
            /// <summary>
            /// EyesColor_22 is slot 25 + 22 = 47, the last eye color.
            /// </summary>
            public static clColor EyesColor_22 {
                get { return Colors[47]; }
                set { Colors[47] = value; }
            }
            /// <summary>
            /// SkinColor_01 is slot 48, the only skin entry and the highest index in this class, so
            /// Colors needs at least 49 entries.
            /// </summary>
            public static clColor SkinColor_01 {
                get { return Colors[48]; }
                set { Colors[48] = value; }
            }
        }
    }
}
