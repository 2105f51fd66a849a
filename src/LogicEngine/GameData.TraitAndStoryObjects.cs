/*
 * Gives named static access to fixed slots in the shared GameData collections of traits, trait
 * groups, driving forces, essences, poison and mood traits, stories, story lines and dialogue
 * lines. Each property is only an alias for one hard-coded index: its getter reads that slot and
 * its setter overwrites it, and no property stores anything itself. A read returns whatever the
 * collection holds at the moment of the call, and a set changes that slot for every other reader
 * of the same collection. The collections must already be filled, in the order these indices
 * assume, before any name here gives the intended object.
 */
namespace LogicEngine
{
    public static partial class GameData
    {
		public static partial class PersonalTraits_Obj
		{
			/// <summary>
			/// The properties below map names to PersonalTraits indices 22 through 40, each index
			/// used by exactly one property, with none skipped. For example, Clumsy reads
			/// PersonalTraits[34], and assigning Clumsy writes that same slot, so any later
			/// PersonalTraits[34] access sees the new Trait. Inserting or removing an entry before
			/// index 22 in the backing collection shifts every trait after it, and each name here
			/// would then return its neighbour with no error.
			/// </summary>
			public static Trait SensitiveToFood { get { return PersonalTraits[22]; } set { PersonalTraits[22] = value; } }
			
			public static Trait SensitiveToBadTaste { get { return PersonalTraits[23]; } set { PersonalTraits[23] = value; } }
			
			public static Trait VeryStoic { get { return PersonalTraits[24]; } set { PersonalTraits[24] = value; } }
			
			public static Trait SensitiveToHunger { get { return PersonalTraits[25]; } set { PersonalTraits[25] = value; } }
			
			public static Trait Jumpy { get { return PersonalTraits[26]; } set { PersonalTraits[26] = value; } }
			
			public static Trait LovesChallenge { get { return PersonalTraits[27]; } set { PersonalTraits[27] = value; } }
			
			public static Trait FearBigGroups { get { return PersonalTraits[28]; } set { PersonalTraits[28] = value; } }
			
			public static Trait PerformsUnderStress { get { return PersonalTraits[29]; } set { PersonalTraits[29] = value; } }
			
			/// <summary>
			/// LowMaintenance at 30 and HighMaintenance at 31 are separate slots, and nothing in
			/// these accessors stops both from being set or read together.
			/// </summary>
			public static Trait LowMaintenance { get { return PersonalTraits[30]; } set { PersonalTraits[30] = value; } }
			
			public static Trait HighMaintenance { get { return PersonalTraits[31]; } set { PersonalTraits[31] = value; } }
			
			public static Trait HappyHoarder { get { return PersonalTraits[32]; } set { PersonalTraits[32] = value; } }
			
			public static Trait Tactician { get { return PersonalTraits[33]; } set { PersonalTraits[33] = value; } }
			
			public static Trait Clumsy { get { return PersonalTraits[34]; } set { PersonalTraits[34] = value; } }
			
			public static Trait Yielding { get { return PersonalTraits[35]; } set { PersonalTraits[35] = value; } }
			
			public static Trait Stubborn { get { return PersonalTraits[36]; } set { PersonalTraits[36] = value; } }
			
			/// <summary>
			/// CuriousChaos (37) and CuriousDead (38) sit directly before AfraidOfChaos (39) and
			/// AfraidOfDead (40), so this block of four uses consecutive indices in that order.
			/// </summary>
			public static Trait CuriousChaos { get { return PersonalTraits[37]; } set { PersonalTraits[37] = value; } }
			
			public static Trait CuriousDead { get { return PersonalTraits[38]; } set { PersonalTraits[38] = value; } }
			
			public static Trait AfraidOfChaos { get { return PersonalTraits[39]; } set { PersonalTraits[39] = value; } }
			
			/// <summary>
			/// AfraidOfDead uses index 40, the highest here, so PersonalTraits needs at least 41
			/// entries before any of these accessors is safe to read past this point.
			/// </summary>
			public static Trait AfraidOfDead { get { return PersonalTraits[40]; } set { PersonalTraits[40] = value; } }
			
		}
		
		/// <summary>
		/// TraitGroups_Obj covers TraitGroups[0] through [8], one slot per property, so the backing
		/// collection needs at least nine entries. PersonalTrait here is a TraitGroup in its own
		/// collection, indexed apart from the PersonalTraits collection of Trait values used above.
		/// </summary>
		public static class TraitGroups_Obj
		{
			public static TraitGroup PersonalTrait { get { return TraitGroups[0]; } set { TraitGroups[0] = value; } }
			
			public static TraitGroup Concentration { get { return TraitGroups[1]; } set { TraitGroups[1] = value; } }
			
			public static TraitGroup ConsumeFood { get { return TraitGroups[2]; } set { TraitGroups[2] = value; } }
			
			public static TraitGroup Disease { get { return TraitGroups[3]; } set { TraitGroups[3] = value; } }
			
			public static TraitGroup Injury { get { return TraitGroups[4]; } set { TraitGroups[4] = value; } }
			
			public static TraitGroup Mood { get { return TraitGroups[5]; } set { TraitGroups[5] = value; } }
			
			/// <summary>
			/// The Poison group at TraitGroups[6] is a TraitGroup slot and is indexed separately
			/// from the PoisonTraits collection below, so setting one does not change the other
			/// through these accessors.
			/// </summary>
			public static TraitGroup Poison { get { return TraitGroups[6]; } set { TraitGroups[6] = value; } }
			
			public static TraitGroup Condition { get { return TraitGroups[7]; } set { TraitGroups[7] = value; } }
			
			public static TraitGroup ChaosBurn { get { return TraitGroups[8]; } set { TraitGroups[8] = value; } }
			
		}
		
		/// <summary>
		/// FakeTraits holds Trait values like PersonalTraits but is indexed on its own from 0.
		/// HungerTrait is FakeTraits[0] and StarvationTrait is FakeTraits[1], so the collection
		/// needs at least two entries.
		/// </summary>
		public static class FakeTraits_Obj
		{
			public static Trait HungerTrait { get { return FakeTraits[0]; } set { FakeTraits[0] = value; } }
			
			public static Trait StarvationTrait { get { return FakeTraits[1]; } set { FakeTraits[1] = value; } }
			
		}
		
		/// <summary>
		/// DrivingForces_Obj names slots 0 to 2 of DrivingForces. Assigning Revenge, for example,
		/// replaces DrivingForces[2] for every reader.
		/// </summary>
		public static class DrivingForces_Obj
		{
			public static DrivingForce KnowledgePower { get { return DrivingForces[0]; } set { DrivingForces[0] = value; } }
			
			public static DrivingForce JusticeMercy { get { return DrivingForces[1]; } set { DrivingForces[1] = value; } }
			
			public static DrivingForce Revenge { get { return DrivingForces[2]; } set { DrivingForces[2] = value; } }
			
		}
		
		/// <summary>
		/// Essences_Obj names Essences[0] to [2] in the order Destruction, Deflection,
		/// Transformation. Reordering the backing collection changes which Essence each name
		/// returns.
		/// </summary>
		public static class Essences_Obj
		{
			public static Essence Destruction { get { return Essences[0]; } set { Essences[0] = value; } }
			
			public static Essence Deflection { get { return Essences[1]; } set { Essences[1] = value; } }
			
			public static Essence Transformation { get { return Essences[2]; } set { Essences[2] = value; } }
			
		}
		
		/// <summary>
		/// PoisonTraits_Obj names PoisonTraits[0] to [2]. These are PoisonTrait values, not the
		/// Trait type used by PersonalTraits_Obj and FakeTraits_Obj.
		/// </summary>
		public static class PoisonTraits_Obj
		{
			public static PoisonTrait RedStranglers { get { return PoisonTraits[0]; } set { PoisonTraits[0] = value; } }
			
			public static PoisonTrait DaytimeNightmares { get { return PoisonTraits[1]; } set { PoisonTraits[1] = value; } }
			
			public static PoisonTrait CreepingFamine { get { return PoisonTraits[2]; } set { PoisonTraits[2] = value; } }
			
		}
		
		/// <summary>
		/// NegativeMoodTraits and InspirationTraits both hold MoodTrait values but are separate
		/// collections, each indexed from 0. Distraction and ExpandedConsciousness both use index 0
		/// in their own collection, so pointing a property at the wrong collection would compile
		/// and quietly return the other trait.
		/// </summary>
		public static class NegativeMoodTraits_Obj
		{
			public static MoodTrait Distraction { get { return NegativeMoodTraits[0]; } set { NegativeMoodTraits[0] = value; } }
			
			public static MoodTrait Overeating { get { return NegativeMoodTraits[1]; } set { NegativeMoodTraits[1] = value; } }
			
			public static MoodTrait Apathy { get { return NegativeMoodTraits[2]; } set { NegativeMoodTraits[2] = value; } }
			
			public static MoodTrait Slowdown { get { return NegativeMoodTraits[3]; } set { NegativeMoodTraits[3] = value; } }
			
			public static MoodTrait SelfPity { get { return NegativeMoodTraits[4]; } set { NegativeMoodTraits[4] = value; } }
			
			public static MoodTrait Clumsiness { get { return NegativeMoodTraits[5]; } set { NegativeMoodTraits[5] = value; } }
			
			/// <summary>
			/// Anxiety at index 6 is the last negative mood slot, so NegativeMoodTraits needs at
			/// least seven entries.
			/// </summary>
			public static MoodTrait Anxiety { get { return NegativeMoodTraits[6]; } set { NegativeMoodTraits[6] = value; } }
			
		}
		
		/// <summary>
		/// InspirationTraits_Obj names InspirationTraits[0] to [6], seven slots that match the
		/// count of NegativeMoodTraits_Obj above, though nothing here links the two lists index by
		/// index.
		/// </summary>
		public static class InspirationTraits_Obj
		{
			public static MoodTrait ExpandedConsciousness { get { return InspirationTraits[0]; } set { InspirationTraits[0] = value; } }
			
			public static MoodTrait FlowState { get { return InspirationTraits[1]; } set { InspirationTraits[1] = value; } }
			
			public static MoodTrait MagicBarrier { get { return InspirationTraits[2]; } set { InspirationTraits[2] = value; } }
			
			public static MoodTrait PowerSurge { get { return InspirationTraits[3]; } set { InspirationTraits[3] = value; } }
			
			public static MoodTrait Vanishing { get { return InspirationTraits[4]; } set { InspirationTraits[4] = value; } }
			
			public static MoodTrait Cleansing { get { return InspirationTraits[5]; } set { InspirationTraits[5] = value; } }
			
			public static MoodTrait Warcry { get { return InspirationTraits[6]; } set { InspirationTraits[6] = value; } }
			
		}
		
		/// <summary>
		/// Stories_Obj covers Stories[0] through [53]. Main stories, substories, outcomes and
		/// entries with suffixes such as _Add_Fight all share this one collection, interleaved by
		/// index. For example, HivemindFight_Substory at 11 directly follows Hivemind_Story at 10.
		/// </summary>
		public static class Stories_Obj
		{
			public static Story C1Arrival_Story { get { return Stories[0]; } set { Stories[0] = value; } }
			
			public static Story BarrierDebate_Story { get { return Stories[1]; } set { Stories[1] = value; } }
			
			public static Story MonolithDestroyed_Story { get { return Stories[2]; } set { Stories[2] = value; } }
			
			public static Story BarrierOff_Story { get { return Stories[3]; } set { Stories[3] = value; } }
			
			public static Story SwampBeastDestroyed_Story { get { return Stories[4]; } set { Stories[4] = value; } }
			
			public static Story SwampCage_Story { get { return Stories[5]; } set { Stories[5] = value; } }
			
			public static Story WeeperSaved_Story { get { return Stories[6]; } set { Stories[6] = value; } }
			
			public static Story KillWildlingEnding_Story { get { return Stories[7]; } set { Stories[7] = value; } }
			
			public static Story WeeperEnding_Story { get { return Stories[8]; } set { Stories[8] = value; } }
			
			public static Story KillSpreadersEnding_Story { get { return Stories[9]; } set { Stories[9] = value; } }
			
			public static Story Hivemind_Story { get { return Stories[10]; } set { Stories[10] = value; } }
			
			public static Story HivemindFight_Substory { get { return Stories[11]; } set { Stories[11] = value; } }
			
			public static Story RunawaySon_Story { get { return Stories[12]; } set { Stories[12] = value; } }
			
			public static Story LeafclawSiege_Story { get { return Stories[13]; } set { Stories[13] = value; } }
			
			public static Story LeafclawSiege_Engage_Substory { get { return Stories[14]; } set { Stories[14] = value; } }
			
			public static Story LeafclawSiege_Leave_Substory { get { return Stories[15]; } set { Stories[15] = value; } }
			
			public static Story SavedSon_Story { get { return Stories[16]; } set { Stories[16] = value; } }
			
			public static Story FamiliarFace_Story { get { return Stories[17]; } set { Stories[17] = value; } }
			
			public static Story CaptiveWindWildlings_Story { get { return Stories[18]; } set { Stories[18] = value; } }
			
			public static Story WoundedWildling_Story { get { return Stories[19]; } set { Stories[19] = value; } }
			
			public static Story AlchemistTreasure_Story { get { return Stories[20]; } set { Stories[20] = value; } }
			
			/// <summary>
			/// The two C3 substory entries at 21 and 22 come before C3_Alchemist_Story at 23, so
			/// related entries are not always ordered story-first.
			/// </summary>
			public static Story C3_Alchemist_FirstIntro_Substory { get { return Stories[21]; } set { Stories[21] = value; } }
			
			public static Story C3_Alchemist_SecondIntro_Substory { get { return Stories[22]; } set { Stories[22] = value; } }
			
			public static Story C3_Alchemist_Story { get { return Stories[23]; } set { Stories[23] = value; } }
			
			public static Story MazeArtefactPicked_Story { get { return Stories[24]; } set { Stories[24] = value; } }
			
			public static Story AliveCocoon_Story { get { return Stories[25]; } set { Stories[25] = value; } }
			
			public static Story ScavengerKidnapper_Story { get { return Stories[26]; } set { Stories[26] = value; } }
			
			/// <summary>
			/// ScavengerKidnapper_Add_Fight is still a Story from the same collection, at index 27
			/// right after ScavengerKidnapper_Story at 26. The suffix in its name does not change
			/// how it is stored or looked up.
			/// </summary>
			public static Story ScavengerKidnapper_Add_Fight { get { return Stories[27]; } set { Stories[27] = value; } }
			
			public static Story ScavengerOutro_Story { get { return Stories[28]; } set { Stories[28] = value; } }
			
			public static Story AgitatedWeaver_Story { get { return Stories[29]; } set { Stories[29] = value; } }
			
			public static Story AgitatedWeaver_Add_Fight { get { return Stories[30]; } set { Stories[30] = value; } }
			
			public static Story WeaversSaved_Story { get { return Stories[31]; } set { Stories[31] = value; } }
			
			public static Story WoundedScavenger_Story { get { return Stories[32]; } set { Stories[32] = value; } }
			
			public static Story WoundedScavenger_Add_Torture { get { return Stories[33]; } set { Stories[33] = value; } }
			
			/// <summary>
			/// C2_Alchemist_Story sits at 34, well after the C3 entries at 21 to 23, so index order
			/// does not follow the order of the names.
			/// </summary>
			public static Story C2_Alchemist_Story { get { return Stories[34]; } set { Stories[34] = value; } }
			
			public static Story ChaseBridgeCrossed_Story { get { return Stories[35]; } set { Stories[35] = value; } }
			
			public static Story SuppliesComplete_Story { get { return Stories[36]; } set { Stories[36] = value; } }
			
			public static Story AlmostHome_Story { get { return Stories[37]; } set { Stories[37] = value; } }
			
			public static Story ScavengersCamp_Story { get { return Stories[38]; } set { Stories[38] = value; } }
			
			public static Story ScavengersDemonMaster_Story { get { return Stories[39]; } set { Stories[39] = value; } }
			
			public static Story ScavengersCampBack_Story { get { return Stories[40]; } set { Stories[40] = value; } }
			
			public static Story ScavengersCampBack_Fight_Outcome { get { return Stories[41]; } set { Stories[41] = value; } }
			
			public static Story BlackSiteEnlightenerTalk_Story { get { return Stories[42]; } set { Stories[42] = value; } }
			
			public static Story BlackSitePrisonersFate_Story { get { return Stories[43]; } set { Stories[43] = value; } }
			
			/// <summary>
			/// BlackSitePrisonersFate_DestroyOutcome at 44 sits between the prisoners story at 43
			/// and BlackSiteEnlightenerTalk_AttackOutcome at 45, while the talk story itself is at
			/// 42. An outcome is therefore not always next to the story it is named after.
			/// </summary>
			public static Story BlackSitePrisonersFate_DestroyOutcome { get { return Stories[44]; } set { Stories[44] = value; } }
			
			public static Story BlackSiteEnlightenerTalk_AttackOutcome { get { return Stories[45]; } set { Stories[45] = value; } }
			
			public static Story DistressedVillage_Story { get { return Stories[46]; } set { Stories[46] = value; } }
			
			public static Story WildMage_Story { get { return Stories[47]; } set { Stories[47] = value; } }
			
			public static Story WildMage_Feed_Outcome { get { return Stories[48]; } set { Stories[48] = value; } }
			
			public static Story WildMage_Kill_Outcome { get { return Stories[49]; } set { Stories[49] = value; } }
			
			public static Story WildMageAccident1_Story { get { return Stories[50]; } set { Stories[50] = value; } }
			
			public static Story WildMageAccident2_Story { get { return Stories[51]; } set { Stories[51] = value; } }
			
			public static Story WildMageAccident3_Story { get { return Stories[52]; } set { Stories[52] = value; } }
			
			/// <summary>
			/// TestStory uses index 53, the last slot, so Stories needs at least 54 entries for
			/// every accessor here to resolve.
			/// </summary>
			public static Story TestStory { get { return Stories[53]; } set { Stories[53] = value; } }
			
		}
		
		/// <summary>
		/// StoryLines_Obj covers StoryLines[0] through [73]. The digits in each name are not the
		/// index. SavedSon8N reads StoryLines[19], SavedSon9N reads [20] and SavedSon10N reads
		/// [21], while SavedSon1N sits at [18]. A line can only be found through its property or
		/// its listed index, never by working it out from the name.
		/// </summary>
		public static class StoryLines_Obj
		{
			public static StoryLine BarrierDebate1N { get { return StoryLines[0]; } set { StoryLines[0] = value; } }
			
			public static StoryLine BarrierDebate5N { get { return StoryLines[1]; } set { StoryLines[1] = value; } }
			
			public static StoryLine MonolithDestroyed1N { get { return StoryLines[2]; } set { StoryLines[2] = value; } }
			
			public static StoryLine MonolithDestroyed6N { get { return StoryLines[3]; } set { StoryLines[3] = value; } }
			
			public static StoryLine MonolithDestroyed7N { get { return StoryLines[4]; } set { StoryLines[4] = value; } }
			
			public static StoryLine BarrierOff1N { get { return StoryLines[5]; } set { StoryLines[5] = value; } }
			
			public static StoryLine SwampBeastDestroyed1N { get { return StoryLines[6]; } set { StoryLines[6] = value; } }
			
			public static StoryLine SwampCage1N { get { return StoryLines[7]; } set { StoryLines[7] = value; } }
			
			public static StoryLine SwampCage9N { get { return StoryLines[8]; } set { StoryLines[8] = value; } }
			
			public static StoryLine SwampCage10N { get { return StoryLines[9]; } set { StoryLines[9] = value; } }
			
			public static StoryLine WeeperSaved1N { get { return StoryLines[10]; } set { StoryLines[10] = value; } }
			
			public static StoryLine KillWildlingEnding1N { get { return StoryLines[11]; } set { StoryLines[11] = value; } }
			
			public static StoryLine WeeperEnding1N { get { return StoryLines[12]; } set { StoryLines[12] = value; } }
			
			public static StoryLine KillSpreadersEnding1N { get { return StoryLines[13]; } set { StoryLines[13] = value; } }
			
			public static StoryLine Hivemind1N { get { return StoryLines[14]; } set { StoryLines[14] = value; } }
			
			public static StoryLine Hivemind2N { get { return StoryLines[15]; } set { StoryLines[15] = value; } }
			
			public static StoryLine LeafclawSiege1N { get { return StoryLines[16]; } set { StoryLines[16] = value; } }
			
			public static StoryLine LeafclawSiege2N { get { return StoryLines[17]; } set { StoryLines[17] = value; } }
			
			public static StoryLine SavedSon1N { get { return StoryLines[18]; } set { StoryLines[18] = value; } }
			
			public static StoryLine SavedSon8N { get { return StoryLines[19]; } set { StoryLines[19] = value; } }
			
			public static StoryLine SavedSon9N { get { return StoryLines[20]; } set { StoryLines[20] = value; } }
			
			public static StoryLine SavedSon10N { get { return StoryLines[21]; } set { StoryLines[21] = value; } }
			
			public static StoryLine FamiliarFace1N { get { return StoryLines[22]; } set { StoryLines[22] = value; } }
			
			public static StoryLine FamiliarFace2N { get { return StoryLines[23]; } set { StoryLines[23] = value; } }
			
			public static StoryLine CaptiveWindWildlings1N { get { return StoryLines[24]; } set { StoryLines[24] = value; } }
			
			public static StoryLine CaptiveWindWildlings11N { get { return StoryLines[25]; } set { StoryLines[25] = value; } }
			
			public static StoryLine CaptiveWindWildlings12N { get { return StoryLines[26]; } set { StoryLines[26] = value; } }
			
			public static StoryLine CaptiveWindWildlings13N { get { return StoryLines[27]; } set { StoryLines[27] = value; } }
			
			public static StoryLine WoundedWildling1N { get { return StoryLines[28]; } set { StoryLines[28] = value; } }
			
			public static StoryLine WoundedWildling2N { get { return StoryLines[29]; } set { StoryLines[29] = value; } }
			
			/// <summary>
			/// WoundedWildling_LeaveN at 30 follows WoundedWildling1N and 2N at 28 and 29. Entries
			/// without a number still take the next index in turn.
			/// </summary>
			public static StoryLine WoundedWildling_LeaveN { get { return StoryLines[30]; } set { StoryLines[30] = value; } }
			
			public static StoryLine C3Alchemist1N { get { return StoryLines[31]; } set { StoryLines[31] = value; } }
			
			public static StoryLine C3Alchemist2N { get { return StoryLines[32]; } set { StoryLines[32] = value; } }
			
			public static StoryLine C3AlchemistTreasure1N { get { return StoryLines[33]; } set { StoryLines[33] = value; } }
			
			/// <summary>
			/// The RunawaySon lines fill 34 to 38, after the C3 entries, even though
			/// RunawaySon_Story is Stories[12]. StoryLines order does not mirror Stories order.
			/// </summary>
			public static StoryLine RunawaySon1N { get { return StoryLines[34]; } set { StoryLines[34] = value; } }
			
			public static StoryLine RunawaySon10N { get { return StoryLines[35]; } set { StoryLines[35] = value; } }
			
			public static StoryLine RunawaySon11N { get { return StoryLines[36]; } set { StoryLines[36] = value; } }
			
			public static StoryLine RunawaySon12N { get { return StoryLines[37]; } set { StoryLines[37] = value; } }
			
			public static StoryLine RunawaySon13N { get { return StoryLines[38]; } set { StoryLines[38] = value; } }
			
			/// <summary>
			/// AlchemistTreasure_TakeN at 39 is separate from C3AlchemistTreasure1N at 33. The two
			/// names are close, but they point to different slots.
			/// </summary>
			public static StoryLine AlchemistTreasure_TakeN { get { return StoryLines[39]; } set { StoryLines[39] = value; } }
			
			public static StoryLine AliveCocoon5N { get { return StoryLines[40]; } set { StoryLines[40] = value; } }
			
			public static StoryLine ScavengerKidnapper1N { get { return StoryLines[41]; } set { StoryLines[41] = value; } }
			
			public static StoryLine ScavengerOutro1N { get { return StoryLines[42]; } set { StoryLines[42] = value; } }
			
			public static StoryLine AgitatedWeaver1N { get { return StoryLines[43]; } set { StoryLines[43] = value; } }
			
			public static StoryLine WeaversSaved1N { get { return StoryLines[44]; } set { StoryLines[44] = value; } }
			
			public static StoryLine WoundedScavenger1N { get { return StoryLines[45]; } set { StoryLines[45] = value; } }
			
			public static StoryLine C2Alchemist1N { get { return StoryLines[46]; } set { StoryLines[46] = value; } }
			
			public static StoryLine ScavengersCamp1N { get { return StoryLines[47]; } set { StoryLines[47] = value; } }
			
			public static StoryLine ScavengersCamp9N { get { return StoryLines[48]; } set { StoryLines[48] = value; } }
			
			public static StoryLine ScavengersDemonMaster1N { get { return StoryLines[49]; } set { StoryLines[49] = value; } }
			
			public static StoryLine ScavengersDemonMaster2N { get { return StoryLines[50]; } set { StoryLines[50] = value; } }
			
			/// <summary>
			/// ScavengersDemonMaster18N is at 51, just one slot after 2N at 50. Gaps in the name
			/// numbering leave no gaps in the indices.
			/// </summary>
			public static StoryLine ScavengersDemonMaster18N { get { return StoryLines[51]; } set { StoryLines[51] = value; } }
			
			public static StoryLine ScavengersCampBack1N { get { return StoryLines[52]; } set { StoryLines[52] = value; } }
			
			public static StoryLine ScavengersCampBack7N { get { return StoryLines[53]; } set { StoryLines[53] = value; } }
			
			public static StoryLine BlackSiteEnlightenerTalk1N { get { return StoryLines[54]; } set { StoryLines[54] = value; } }
			
			public static StoryLine BlackSitePrisonersFate1N { get { return StoryLines[55]; } set { StoryLines[55] = value; } }
			
			public static StoryLine BlackSitePrisonersFate3N { get { return StoryLines[56]; } set { StoryLines[56] = value; } }
			
			public static StoryLine WildMage1N { get { return StoryLines[57]; } set { StoryLines[57] = value; } }
			
			public static StoryLine WildMage2N { get { return StoryLines[58]; } set { StoryLines[58] = value; } }
			
			public static StoryLine WildMage3N { get { return StoryLines[59]; } set { StoryLines[59] = value; } }
			
			public static StoryLine DistressedDweller1N { get { return StoryLines[60]; } set { StoryLines[60] = value; } }
			
			public static StoryLine DistressedDweller5N { get { return StoryLines[61]; } set { StoryLines[61] = value; } }
			
			public static StoryLine WildMageAccident1_1N { get { return StoryLines[62]; } set { StoryLines[62] = value; } }
			
			public static StoryLine WildMageAccident1_2N { get { return StoryLines[63]; } set { StoryLines[63] = value; } }
			
			public static StoryLine WildMageAccident2_1N { get { return StoryLines[64]; } set { StoryLines[64] = value; } }
			
			public static StoryLine WildMageAccident2_2N { get { return StoryLines[65]; } set { StoryLines[65] = value; } }
			
			public static StoryLine WildMageAccident3_1N { get { return StoryLines[66]; } set { StoryLines[66] = value; } }
			
			public static StoryLine WildMageAccident3_2N { get { return StoryLines[67]; } set { StoryLines[67] = value; } }
			
			/// <summary>
			/// WildMageAccident3_13N at 68 follows 3_1N and 3_2N at 66 and 67. The number after the
			/// underscore is part of the name, not an offset.
			/// </summary>
			public static StoryLine WildMageAccident3_13N { get { return StoryLines[68]; } set { StoryLines[68] = value; } }
			
			/// <summary>
			/// The C1Arrival lines take 69 to 71, near the end of the collection, although
			/// C1Arrival_Story is Stories[0].
			/// </summary>
			public static StoryLine C1Arrival1N { get { return StoryLines[69]; } set { StoryLines[69] = value; } }
			
			public static StoryLine C1Arrival2N { get { return StoryLines[70]; } set { StoryLines[70] = value; } }
			
			public static StoryLine C1Arrival3N { get { return StoryLines[71]; } set { StoryLines[71] = value; } }
			
			/// <summary>
			/// Test1 and Test2 take the last two slots, 72 and 73, so StoryLines needs at least 74
			/// entries for every property in this class to resolve.
			/// </summary>
			public static StoryLine Test1 { get { return StoryLines[72]; } set { StoryLines[72] = value; } }
			
			public static StoryLine Test2 { get { return StoryLines[73]; } set { StoryLines[73] = value; } }
			
		}
		
		public static partial class DialogueLines_Obj
		{
			/// <summary>
			/// DialogueLines_Obj names DialogueLines[0] to [5], each holding a CharacterLine. The
			/// CrossingSwampRiver numbers run against the index: 3D is [0], 2D is [1] and 1D is
			/// [2]. The MeetBloodsuckers lines run forward, with 1D at [3] through 3D at [5], so
			/// neither name order nor number order can be trusted to give the position.
			/// </summary>
			public static CharacterLine CrossingSwampRiver3D { get { return DialogueLines[0]; } set { DialogueLines[0] = value; } }
			
			public static CharacterLine CrossingSwampRiver2D { get { return DialogueLines[1]; } set { DialogueLines[1] = value; } }
			
			public static CharacterLine CrossingSwampRiver1D { get { return DialogueLines[2]; } set { DialogueLines[2] = value; } }
			
			public static CharacterLine MeetBloodsuckers1D { get { return DialogueLines[3]; } set { DialogueLines[3] = value; } }
			
			public static CharacterLine MeetBloodsuckers2D { get { return DialogueLines[4]; } set { DialogueLines[4] = value; } }
			
			public static CharacterLine MeetBloodsuckers3D { get { return DialogueLines[5]; } set { DialogueLines[5] = value; } }
			
		}
    }
}
