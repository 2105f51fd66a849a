/*
 * Keeps the game's data tables as static properties of the partial GameData class and can produce
 * a binary byte array through a GBufferWriter. Each table is a List of one record type, except
 * RoomCostTable, which is a single object. All of them can be read from anywhere but assigned only
 * from code inside GameData. SerializeBin creates the writer, passes it to the SerializeBin
 * overload that takes a writer, and returns its bytes, and SerializeToBinFile writes that array to
 * a file.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace LogicEngine
{
	public static partial class GameData
	{
		/// <summary>
		/// As a static auto-property this stays null until GameData code assigns it; the private
		/// setter only stops outside code from replacing the list, not from adding or removing
		/// entries, and the same holds for every table below.
		/// </summary>
		public static System.Collections.Generic.List<RoomType> Rooms { get; private set; }

		public static System.Collections.Generic.List<Asset> RoomActions { get; private set; }

		public static System.Collections.Generic.List<SpireConversation> SpireConversations { get; private set; }

		/// <summary>
		/// This is the only table here that is not a List; the property and its type share the name
		/// RoomCostTable, which C# accepts because the property's type is that same type.
		/// </summary>
		public static RoomCostTable RoomCostTable { get; private set; }

		public static System.Collections.Generic.List<QuestStage> QuestStages { get; private set; }

		public static System.Collections.Generic.List<GoalType> QuestGoals { get; private set; }

		public static System.Collections.Generic.List<QuestOriginator> QuestOriginators { get; private set; }

		/// <summary>
		/// This property has the same name as its element type but is a List, so inside GameData an
		/// expression such as QuestType.Member binds to this list, and static members of the
		/// QuestType type need a qualified name there.
		/// </summary>
		public static System.Collections.Generic.List<QuestType> QuestType { get; private set; }

		public static System.Collections.Generic.List<AbilityBase> AbilityBases { get; private set; }

		public static System.Collections.Generic.List<ModifierCheck> ModifierChecks { get; private set; }

		public static System.Collections.Generic.List<ConditionTokenType> ConditionTokens { get; private set; }

		public static System.Collections.Generic.List<Element> Elements { get; private set; }

		public static System.Collections.Generic.List<CardType> Cards { get; private set; }

		/// <summary>
		/// ElementSpells and EnemySpells both hold SpellType, so the element type alone does not
		/// tell which of the two lists an entry came from.
		/// </summary>
		public static System.Collections.Generic.List<SpellType> ElementSpells { get; private set; }

		public static System.Collections.Generic.List<GeneratedDeck> GeneratedDecks { get; private set; }

		public static System.Collections.Generic.List<RandomToken> RandomTokens { get; private set; }

		public static System.Collections.Generic.List<TokenGroup> GroupTokens { get; private set; }

		public static System.Collections.Generic.List<ComboSpellType> ComboSpells { get; private set; }

		public static System.Collections.Generic.List<TravelMagicType> TravelMagic { get; private set; }

		/// <summary>
		/// Like QuestType, this list shares its name with its element type, so inside GameData the
		/// bare name ChaosMagic in an expression means this list.
		/// </summary>
		public static System.Collections.Generic.List<ChaosMagic> ChaosMagic { get; private set; }

		public static System.Collections.Generic.List<SpellClass> SpellClasses { get; private set; }

		public static System.Collections.Generic.List<TokenRuleType> TokenRuleTypes { get; private set; }

		public static System.Collections.Generic.List<SpellType> EnemySpells { get; private set; }

		public static System.Collections.Generic.List<EnviromentalEffectType> EnviromentalEffects { get; private set; }

		public static System.Collections.Generic.List<EnviromentalConditionType> EnvironmentConditions { get; private set; }

		public static System.Collections.Generic.List<RandomEnviromentalEffect> RandomEE { get; private set; }

		public static System.Collections.Generic.List<EncounterEntityType> EncounterEntities { get; private set; }

		public static System.Collections.Generic.List<EncounterRoll> EncounterRolls { get; private set; }

		public static System.Collections.Generic.List<DeathType> DeathTypes { get; private set; }

		public static System.Collections.Generic.List<LocationEntityType> LocationEntities { get; private set; }

		/// <summary>
		/// LocationTypes and DecorationLocations both hold clLocationType, so which list an entry
		/// sits in is the only thing here that separates the two groups.
		/// </summary>
		public static System.Collections.Generic.List<clLocationType> LocationTypes { get; private set; }

		public static System.Collections.Generic.List<DwellingType> Dwellings { get; private set; }

		public static System.Collections.Generic.List<InterestPointType> InterestPointTypes { get; private set; }

		public static System.Collections.Generic.List<clLocationType> DecorationLocations { get; private set; }

		public static System.Collections.Generic.List<RandomLocation> AdventureDistribution { get; private set; }

		public static System.Collections.Generic.List<MoralStoryType> AdventureTypes { get; private set; }

		public static System.Collections.Generic.List<clLocationGroup> LocationGroups { get; private set; }

		public static System.Collections.Generic.List<CreatureType> Creatures { get; private set; }

		public static System.Collections.Generic.List<ComplexSpawnRuleList> CreatureSpawnParties { get; private set; }

		public static System.Collections.Generic.List<SpawnRuleList> SpawnRuleLists { get; private set; }

		public static System.Collections.Generic.List<CreatureFamily> CreatureFamilies { get; private set; }

		public static System.Collections.Generic.List<CreatureRealm> CreatureRealms { get; private set; }

		public static System.Collections.Generic.List<CampaignMap> CampaignMaps { get; private set; }

		public static System.Collections.Generic.List<CampaignLore> CampaignLoreObjects { get; private set; }

		public static System.Collections.Generic.List<HexEffectType> HexEffects { get; private set; }

		public static System.Collections.Generic.List<AreaType> Areas { get; private set; }

		public static System.Collections.Generic.List<DangerType> Dangers { get; private set; }

		public static System.Collections.Generic.List<clBiomeType> Biomes { get; private set; }

		public static System.Collections.Generic.List<Season> Seasons { get; private set; }

		public static System.Collections.Generic.List<MapTriggerType> MapTriggers { get; private set; }

		public static System.Collections.Generic.List<MapModification> MapModifications { get; private set; }

		public static System.Collections.Generic.List<Cutscene> Cutscenes { get; private set; }

		/// <summary>
		/// Music is also a list named after its element type, so the ChaosMagic note applies here
		/// as well.
		/// </summary>
		public static System.Collections.Generic.List<Music> Music { get; private set; }

		public static System.Collections.Generic.List<LootTable> LootTables { get; private set; }

		public static System.Collections.Generic.List<clItemType> Items { get; private set; }

		public static System.Collections.Generic.List<clItemGroup> ItemGroups { get; private set; }

		public static System.Collections.Generic.List<FoodType> Food { get; private set; }

		public static System.Collections.Generic.List<CharacterID> UniqueCharacters { get; private set; }

		public static System.Collections.Generic.List<clFaceSubgroup> FaceSubgroups { get; private set; }

		public static System.Collections.Generic.List<clFacePart> FaceParts { get; private set; }

		public static System.Collections.Generic.List<clFaceGroup> FaceGroups { get; private set; }

		public static System.Collections.Generic.List<FaceChange> FaceChanges { get; private set; }

		public static System.Collections.Generic.List<clCharacterName> CharacterNames { get; private set; }

		public static System.Collections.Generic.List<StatType> Stats { get; private set; }

		public static System.Collections.Generic.List<NewCharacter> NewCharacters { get; private set; }

		public static System.Collections.Generic.List<TraitRoll> TraitRolls { get; private set; }

		public static System.Collections.Generic.List<InjuryTrait> Injuries { get; private set; }

		public static System.Collections.Generic.List<DiseaseTrait> DiseaseTraits { get; private set; }

		public static System.Collections.Generic.List<ProgressionGroup> TraitProgression { get; private set; }

		/// <summary>
		/// Conditions, PersonalTraits and FakeTraits all hold plain Trait entries, so an entry's
		/// type alone does not say which list it belongs to.
		/// </summary>
		public static System.Collections.Generic.List<Trait> Conditions { get; private set; }

		public static System.Collections.Generic.List<Dream> Dreams { get; private set; }

		/// <summary>
		/// HappyMoodSchemes and SadMoodSchemes share the MoodScheme type, so being happy or sad
		/// follows from which list holds the scheme.
		/// </summary>
		public static System.Collections.Generic.List<MoodScheme> HappyMoodSchemes { get; private set; }

		public static System.Collections.Generic.List<MoodScheme> SadMoodSchemes { get; private set; }

		/// <summary>
		/// MoodTraits, NegativeMoodTraits and InspirationTraits all hold MoodTrait, so the same
		/// type serves three separate lists.
		/// </summary>
		public static System.Collections.Generic.List<MoodTrait> MoodTraits { get; private set; }

		public static System.Collections.Generic.List<Trait> PersonalTraits { get; private set; }

		public static System.Collections.Generic.List<TraitGroup> TraitGroups { get; private set; }

		public static System.Collections.Generic.List<Trait> FakeTraits { get; private set; }

		public static System.Collections.Generic.List<DrivingForce> DrivingForces { get; private set; }

		public static System.Collections.Generic.List<Essence> Essences { get; private set; }

		public static System.Collections.Generic.List<PoisonTrait> PoisonTraits { get; private set; }

		public static System.Collections.Generic.List<MoodTrait> NegativeMoodTraits { get; private set; }

		public static System.Collections.Generic.List<MoodTrait> InspirationTraits { get; private set; }

		public static System.Collections.Generic.List<Story> Stories { get; private set; }

		public static System.Collections.Generic.List<StoryLine> StoryLines { get; private set; }

		public static System.Collections.Generic.List<CharacterLine> DialogueLines { get; private set; }

		public static System.Collections.Generic.List<NPCLine> NPCLines { get; private set; }

		public static System.Collections.Generic.List<ActionLine> ActionLines { get; private set; }

		public static System.Collections.Generic.List<ChoiceLine> StoryChoices { get; private set; }

		/// <summary>
		/// Script is a list named after its element type, so inside GameData Script.Member binds to
		/// this list and not to the Script type.
		/// </summary>
		public static System.Collections.Generic.List<Script> Script { get; private set; }

		public static System.Collections.Generic.List<StoryMarker> StoryMarkers { get; private set; }

		public static System.Collections.Generic.List<TimerMarker> TimerMarkers { get; private set; }

		public static System.Collections.Generic.List<LineChooser> LinesWithAlternative { get; private set; }

		public static System.Collections.Generic.List<clColor> Colors { get; private set; }

		public static System.Collections.Generic.List<clColorType> ColorTypes { get; private set; }

		public static System.Collections.Generic.List<AssetList> AssetLists { get; private set; }

		/// <summary>
		/// The whole payload is built in memory before the file is opened. If SerializeBin throws,
		/// WriteAllBytes is never reached and the file on disk is not touched; otherwise the file
		/// is created or fully overwritten.
		/// </summary>
		public static void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		/// <summary>
		/// A new writer is created for each call, so two calls share no buffer, and each returns
		/// its own array.
		/// </summary>
		public static byte[] SerializeBin()
		{
			// The using block disposes the writer when the method returns, including when
			// serialization throws.
			using (var ms = new GBufferWriter())
			{
				// The overload that takes the writer does the writing; this method only supplies a
				// fresh writer and collects the result.
				SerializeBin(ms);
				// ToArray runs inside the using block, so the array is taken before Dispose runs;
				// the returned array is what the caller keeps after the writer is gone.
				return ms.ToArray();
			}
		}
	}
}
