/*
 * Loads a mod file into the shared GameData state and exposes fixed slots of GameData's
 * collections under readable names. LoadMod(string) parses the file, pulls out its top-level
 * GameData object and passes it to the ReadItem overload. It then calls TagValues.LoadMod on the
 * same path and finally InitMod(string), which reads and parses the file a second time and passes
 * the same object to InitMod(ReadItem). The nested static classes hold no state of their own: each
 * property reads or writes one fixed index of a GameData collection, so a name and its index refer
 * to the same shared element.
 */
using System;
using System.IO;

namespace LogicEngine {
	public static partial class GameData {
		/// <summary>
		/// Order of work for one path: parse and load, then TagValues.LoadMod, then InitMod. A
		/// missing file ends the call at once, so neither TagValues nor InitMod runs for it. An
		/// exception thrown while loading propagates out of this method, so the two later steps are
		/// skipped for that file.
		/// </summary>
		public static void LoadMod(string fileName) {
			// File.Exists returns false for a null, empty or unreachable path as well as for a
			// missing file, so all of these return quietly instead of throwing.
			if (!File.Exists(fileName)) return;
			// The whole file is read into memory and parsed from a string; the reader is disposed
			// at the end of the using block, after the finally below has already called Free.
			using (GStringReader sr = new GStringReader(File.ReadAllText(fileName))) {
				// A root of null means nothing was parsed, and the GameData step is skipped.
				// TagValues.LoadMod and InitMod still run afterwards, because they sit outside
				// this block.
				if (sr.RootObject != null) {
					// Only the object named "GameData" under the root is used; other top-level
					// objects in the file are not read by this method.
					ReadItem readGameData = sr.RootObject.ReadObject("GameData");

					try {
						// All three checks must pass before anything is handed on. A missing
						// GameData object, one with null Fields, or one with zero fields is
						// skipped without error, and Free still runs in the finally block.
						if (readGameData != null && readGameData.Fields != null && readGameData.Fields.Count > 0) {
							// Overload resolution picks LoadMod(ReadItem) here, not a recursive
							// call, because the argument is a ReadItem. It runs while the root
							// object is still live, before Free.
							LoadMod(readGameData);
						}
					} catch (Exception e) {
						throw e;
					} finally {
						// Free runs on every path out of the try, including when the load throws.
						// Any ReadItem taken from the root, such as readGameData, should not be
						// kept and used after this point.
						sr.RootObject.Free();
					}
				}
			}

			// TagValues gets the file path rather than the parsed object, so it does its own
			// reading. It runs whenever the file exists and the block above did not throw, even if
			// the file had no GameData object.
			TagValues.LoadMod(fileName);

			// InitMod opens and parses the file again instead of reusing the tree above, which has
			// already been freed. It runs after TagValues.LoadMod, so it sees whatever state both
			// earlier loading steps left behind.
			InitMod(fileName);
		}

		/// <summary>
		/// Receives the non-empty GameData object from LoadMod(string), while the root object that
		/// owns it has not yet been freed.
		/// </summary>
		public static void LoadMod(ReadItem sr) {}

		/// <summary>
		/// Second pass over a mod file, with the same existence check, parse, GameData lookup and
		/// Free handling as LoadMod(string). It is public and can be called without LoadMod, but it
		/// does not call TagValues.LoadMod itself.
		/// </summary>
		public static void InitMod(string fileName) {
			if (!File.Exists(fileName)) return;
			// A new reader is created for this pass because the tree parsed in LoadMod was freed
			// before this method was called.
			using (GStringReader sr = new GStringReader(File.ReadAllText(fileName))) {
				if (sr.RootObject != null) {
					ReadItem readGameData = sr.RootObject.ReadObject("GameData");

					try {
						// The same guard as in LoadMod(string): a null object, null Fields or zero
						// fields means InitMod(ReadItem) is not called, but Free still runs.
						if (readGameData != null && readGameData.Fields != null && readGameData.Fields.Count > 0) {
							InitMod(readGameData);
						}
					} catch (Exception e) {
						throw e;
					} finally {
						// Freed in finally, so the parsed tree is released even if
						// InitMod(ReadItem) throws.
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Receives the non-empty GameData object from InitMod(string), while its root object is
		/// still live.
		/// </summary>
		public static void InitMod(ReadItem sr) {}
		
		/// <summary>
		/// Named access to GameData.Rooms, covering indices 0 through 10, which is 11 properties. A
		/// setter replaces the element in the shared collection. For example, assigning
		/// Rooms_Obj.Portal = r stores r at Rooms[9], so a later read of GameData.Rooms[9] returns
		/// r. Every property assumes the collection already holds at least 11 entries in this
		/// order.
		/// </summary>
		public static class Rooms_Obj {
			/// <summary>
			/// Index 0; each property after it in this class uses the next index up.
			/// </summary>
			public static RoomType Workshop { get{ return GameData.Rooms[0]; } set { GameData.Rooms[0] = value; } }
			public static RoomType AlchemicLab { get{ return GameData.Rooms[1]; } set { GameData.Rooms[1] = value; } }
			public static RoomType ScribeCorner { get{ return GameData.Rooms[2]; } set { GameData.Rooms[2] = value; } }
			public static RoomType CavernOfResurrection { get{ return GameData.Rooms[3]; } set { GameData.Rooms[3] = value; } }
			public static RoomType AltarOfRestoration { get{ return GameData.Rooms[4]; } set { GameData.Rooms[4] = value; } }
			public static RoomType Scriptorium { get{ return GameData.Rooms[5]; } set { GameData.Rooms[5] = value; } }
			public static RoomType Orangerie { get{ return GameData.Rooms[6]; } set { GameData.Rooms[6] = value; } }
			public static RoomType SlumberChamber { get{ return GameData.Rooms[7]; } set { GameData.Rooms[7] = value; } }
			public static RoomType Beacon { get{ return GameData.Rooms[8]; } set { GameData.Rooms[8] = value; } }
			public static RoomType Portal { get{ return GameData.Rooms[9]; } set { GameData.Rooms[9] = value; } }
			/// <summary>
			/// Index 10 is the highest used here, so Rooms must hold at least 11 elements before
			/// any of these properties is read or set.
			/// </summary>
			public static RoomType LivingQuarters { get{ return GameData.Rooms[10]; } set { GameData.Rooms[10] = value; } }
		}
		
		/// <summary>
		/// Names five slots, 0 through 4, of GameData.RoomActions. The values are typed as Asset,
		/// not as a room-specific type. A write through a name changes the shared element seen by
		/// every other user of RoomActions.
		/// </summary>
		public static class RoomActions_Obj {
			public static Asset AddToDefault { get{ return GameData.RoomActions[0]; } set { GameData.RoomActions[0] = value; } }
			public static Asset CallNew { get{ return GameData.RoomActions[1]; } set { GameData.RoomActions[1] = value; } }
			public static Asset Revive { get{ return GameData.RoomActions[2]; } set { GameData.RoomActions[2] = value; } }
			public static Asset CreateIngredient { get{ return GameData.RoomActions[3]; } set { GameData.RoomActions[3] = value; } }
			/// <summary>
			/// Index 4, the last slot named here; RoomActions must have at least 5 entries.
			/// </summary>
			public static Asset RemoveMagicSchool { get{ return GameData.RoomActions[4]; } set { GameData.RoomActions[4] = value; } }
		}
		
		/// <summary>
		/// Names the first 7 entries, 0 through 6, of GameData.SpireConversations. For example,
		/// WhoIsEmperor reads and writes SpireConversations[1]. Reordering that collection would
		/// silently change which conversation each name returns.
		/// </summary>
		public static class SpireConversations_Obj {
			public static SpireConversation WhoAreYou { get{ return GameData.SpireConversations[0]; } set { GameData.SpireConversations[0] = value; } }
			public static SpireConversation WhoIsEmperor { get{ return GameData.SpireConversations[1]; } set { GameData.SpireConversations[1] = value; } }
			public static SpireConversation WhyTheWar { get{ return GameData.SpireConversations[2]; } set { GameData.SpireConversations[2] = value; } }
			public static SpireConversation WhatIsInquisition { get{ return GameData.SpireConversations[3]; } set { GameData.SpireConversations[3] = value; } }
			public static SpireConversation WhoCommandsInquisition { get{ return GameData.SpireConversations[4]; } set { GameData.SpireConversations[4] = value; } }
			public static SpireConversation NonhumanOrigin { get{ return GameData.SpireConversations[5]; } set { GameData.SpireConversations[5] = value; } }
			/// <summary>
			/// Index 6; SpireConversations must hold at least 7 entries for this name.
			/// </summary>
			public static SpireConversation NonhumanTakeover { get{ return GameData.SpireConversations[6]; } set { GameData.SpireConversations[6] = value; } }
		}
		/// <summary>
		/// Fifteen names for GameData.QuestStages, indices 0 through 14. These are plain aliases:
		/// reading the same name twice returns whatever the slot holds at that moment, including a
		/// value stored by another class through the index.
		/// </summary>
		public static class QuestStages_Obj {
			public static QuestStage WeightlessStone { get{ return GameData.QuestStages[0]; } set { GameData.QuestStages[0] = value; } }
			public static QuestStage SecondMonolith { get{ return GameData.QuestStages[1]; } set { GameData.QuestStages[1] = value; } }
			public static QuestStage AlchemistTreasure { get{ return GameData.QuestStages[2]; } set { GameData.QuestStages[2] = value; } }
			public static QuestStage CaptiveWind { get{ return GameData.QuestStages[3]; } set { GameData.QuestStages[3] = value; } }
			public static QuestStage SpreadersThreat { get{ return GameData.QuestStages[4]; } set { GameData.QuestStages[4] = value; } }
			public static QuestStage KillWildlings { get{ return GameData.QuestStages[5]; } set { GameData.QuestStages[5] = value; } }
			public static QuestStage Curse { get{ return GameData.QuestStages[6]; } set { GameData.QuestStages[6] = value; } }
			public static QuestStage CurseSide { get{ return GameData.QuestStages[7]; } set { GameData.QuestStages[7] = value; } }
			public static QuestStage Broodmother { get{ return GameData.QuestStages[8]; } set { GameData.QuestStages[8] = value; } }
			/// <summary>
			/// Index 9. The suffix on this name is kept as declared and has no effect on the
			/// lookup.
			/// </summary>
			public static QuestStage AlchemistMazeburner_Quest { get{ return GameData.QuestStages[9]; } set { GameData.QuestStages[9] = value; } }
			public static QuestStage WildLands { get{ return GameData.QuestStages[10]; } set { GameData.QuestStages[10] = value; } }
			public static QuestStage MagicNode { get{ return GameData.QuestStages[11]; } set { GameData.QuestStages[11] = value; } }
			public static QuestStage Contact { get{ return GameData.QuestStages[12]; } set { GameData.QuestStages[12] = value; } }
			public static QuestStage DistilateOfClarity { get{ return GameData.QuestStages[13]; } set { GameData.QuestStages[13] = value; } }
			/// <summary>
			/// Index 14 is the last one used; QuestStages needs at least 15 entries.
			/// </summary>
			public static QuestStage SummoningBroodmother { get{ return GameData.QuestStages[14]; } set { GameData.QuestStages[14] = value; } }
		}
		
		/// <summary>
		/// Twenty names for GameData.QuestGoals, indices 0 through 19, each typed as GoalType. For
		/// example, GiveGems reads QuestGoals[9], and a setter stores its value into that same slot
		/// for all readers.
		/// </summary>
		public static class QuestGoals_Obj {
			public static GoalType KillSwampBeast { get{ return GameData.QuestGoals[0]; } set { GameData.QuestGoals[0] = value; } }
			public static GoalType DestroyMonolith { get{ return GameData.QuestGoals[1]; } set { GameData.QuestGoals[1] = value; } }
			public static GoalType WinAlchemistTreasure { get{ return GameData.QuestGoals[2]; } set { GameData.QuestGoals[2] = value; } }
			public static GoalType GiveAlchemistTreasure { get{ return GameData.QuestGoals[3]; } set { GameData.QuestGoals[3] = value; } }
			public static GoalType TalkToWildling { get{ return GameData.QuestGoals[4]; } set { GameData.QuestGoals[4] = value; } }
			public static GoalType TalkToSpreaders { get{ return GameData.QuestGoals[5]; } set { GameData.QuestGoals[5] = value; } }
			public static GoalType KillSpreaderHive { get{ return GameData.QuestGoals[6]; } set { GameData.QuestGoals[6] = value; } }
			/// <summary>
			/// Index 7 in QuestGoals. It has the same name as QuestStages_Obj.KillWildlings, which
			/// is index 5 in QuestStages, so always qualify the name with its class.
			/// </summary>
			public static GoalType KillWildlings { get{ return GameData.QuestGoals[7]; } set { GameData.QuestGoals[7] = value; } }
			public static GoalType DealWithWeeper { get{ return GameData.QuestGoals[8]; } set { GameData.QuestGoals[8] = value; } }
			public static GoalType GiveGems { get{ return GameData.QuestGoals[9]; } set { GameData.QuestGoals[9] = value; } }
			public static GoalType StealArachnid { get{ return GameData.QuestGoals[10]; } set { GameData.QuestGoals[10] = value; } }
			public static GoalType CompleteSourceGoal { get{ return GameData.QuestGoals[11]; } set { GameData.QuestGoals[11] = value; } }
			public static GoalType CollectSupplies { get{ return GameData.QuestGoals[12]; } set { GameData.QuestGoals[12] = value; } }
			public static GoalType CharmMushroomeater { get{ return GameData.QuestGoals[13]; } set { GameData.QuestGoals[13] = value; } }
			public static GoalType CollectWeepersBlood { get{ return GameData.QuestGoals[14]; } set { GameData.QuestGoals[14] = value; } }
			public static GoalType CollectEyeflower { get{ return GameData.QuestGoals[15]; } set { GameData.QuestGoals[15] = value; } }
			public static GoalType MeetWeavers { get{ return GameData.QuestGoals[16]; } set { GameData.QuestGoals[16] = value; } }
			public static GoalType DealWithQueen { get{ return GameData.QuestGoals[17]; } set { GameData.QuestGoals[17] = value; } }
			public static GoalType AnomalyPrisoner { get{ return GameData.QuestGoals[18]; } set { GameData.QuestGoals[18] = value; } }
			/// <summary>
			/// Index 19; QuestGoals must hold at least 20 entries.
			/// </summary>
			public static GoalType DangerousAnomalyPrisoner { get{ return GameData.QuestGoals[19]; } set { GameData.QuestGoals[19] = value; } }
		}
		
		/// <summary>
		/// Twenty-one names for GameData.QuestOriginators, indices 0 through 20. Setting one of
		/// them changes the entry that every other reader of QuestOriginators gets at that index.
		/// </summary>
		public static class QuestOriginators_Obj {
			public static QuestOriginator Mage { get{ return GameData.QuestOriginators[0]; } set { GameData.QuestOriginators[0] = value; } }
			public static QuestOriginator Necromancer { get{ return GameData.QuestOriginators[1]; } set { GameData.QuestOriginators[1] = value; } }
			public static QuestOriginator Alchemist { get{ return GameData.QuestOriginators[2]; } set { GameData.QuestOriginators[2] = value; } }
			public static QuestOriginator Spire { get{ return GameData.QuestOriginators[3]; } set { GameData.QuestOriginators[3] = value; } }
			public static QuestOriginator WildGirl { get{ return GameData.QuestOriginators[4]; } set { GameData.QuestOriginators[4] = value; } }
			public static QuestOriginator DistressedDweller { get{ return GameData.QuestOriginators[5]; } set { GameData.QuestOriginators[5] = value; } }
			public static QuestOriginator Enlightener { get{ return GameData.QuestOriginators[6]; } set { GameData.QuestOriginators[6] = value; } }
			public static QuestOriginator Scavenger { get{ return GameData.QuestOriginators[7]; } set { GameData.QuestOriginators[7] = value; } }
			public static QuestOriginator DemonMaster { get{ return GameData.QuestOriginators[8]; } set { GameData.QuestOriginators[8] = value; } }
			public static QuestOriginator WoundedScavenger { get{ return GameData.QuestOriginators[9]; } set { GameData.QuestOriginators[9] = value; } }
			public static QuestOriginator AgitatedWeaver { get{ return GameData.QuestOriginators[10]; } set { GameData.QuestOriginators[10] = value; } }
			public static QuestOriginator Weaverling { get{ return GameData.QuestOriginators[11]; } set { GameData.QuestOriginators[11] = value; } }
			public static QuestOriginator ScavengerArcher { get{ return GameData.QuestOriginators[12]; } set { GameData.QuestOriginators[12] = value; } }
			public static QuestOriginator WildlingChief { get{ return GameData.QuestOriginators[13]; } set { GameData.QuestOriginators[13] = value; } }
			public static QuestOriginator DistressedFather { get{ return GameData.QuestOriginators[14]; } set { GameData.QuestOriginators[14] = value; } }
			public static QuestOriginator WoundedWildling { get{ return GameData.QuestOriginators[15]; } set { GameData.QuestOriginators[15] = value; } }
			public static QuestOriginator RunawaySon { get{ return GameData.QuestOriginators[16]; } set { GameData.QuestOriginators[16] = value; } }
			public static QuestOriginator Hivemind { get{ return GameData.QuestOriginators[17]; } set { GameData.QuestOriginators[17] = value; } }
			public static QuestOriginator AncientMage { get{ return GameData.QuestOriginators[18]; } set { GameData.QuestOriginators[18] = value; } }
			public static QuestOriginator Oorl { get{ return GameData.QuestOriginators[19]; } set { GameData.QuestOriginators[19] = value; } }
			/// <summary>
			/// Index 20, the highest used in this class; QuestOriginators needs at least 21
			/// entries.
			/// </summary>
			public static QuestOriginator SwampCageMage { get{ return GameData.QuestOriginators[20]; } set { GameData.QuestOriginators[20] = value; } }
		}
		
		/// <summary>
		/// Two names for GameData.QuestType, which is the collection, while QuestType is also the
		/// element type of these properties. Main maps to index 0 and Side to index 1.
		/// </summary>
		public static class QuestType_Obj {
			public static QuestType Main { get{ return GameData.QuestType[0]; } set { GameData.QuestType[0] = value; } }
			public static QuestType Side { get{ return GameData.QuestType[1]; } set { GameData.QuestType[1] = value; } }
		}
		
		public static partial class AbilityBases_Obj {
			/// <summary>
			/// AbilityBases_Obj is declared partial, so the compiler merges this declaration with
			/// any other partial declaration of the same class. The 96 properties here map indices
			/// 0 through 95 of GameData.AbilityBases in order. For example, WinGame reads and
			/// writes AbilityBases[43], and Enrage reads and writes AbilityBases[31].
			/// </summary>
			public static AbilityBase ChangeMoodEveryday { get{ return GameData.AbilityBases[0]; } set { GameData.AbilityBases[0] = value; } }
			public static AbilityBase SpellBoost { get{ return GameData.AbilityBases[1]; } set { GameData.AbilityBases[1] = value; } }
			public static AbilityBase GetInspired { get{ return GameData.AbilityBases[2]; } set { GameData.AbilityBases[2] = value; } }
			/// <summary>
			/// Indices 3 through 12 all start with ChangeToken and differ only in their suffix.
			/// Each suffix selects its own slot, so picking the wrong name returns a different
			/// AbilityBase even though the names look alike.
			/// </summary>
			public static AbilityBase ChangeToken { get{ return GameData.AbilityBases[3]; } set { GameData.AbilityBases[3] = value; } }
			public static AbilityBase ChangeTokenHidden { get{ return GameData.AbilityBases[4]; } set { GameData.AbilityBases[4] = value; } }
			public static AbilityBase ChangeTokenEveryone { get{ return GameData.AbilityBases[5]; } set { GameData.AbilityBases[5] = value; } }
			public static AbilityBase ChangeTokenRandomEveryone { get{ return GameData.AbilityBases[6]; } set { GameData.AbilityBases[6] = value; } }
			public static AbilityBase ChangeTokenRandomEnemy { get{ return GameData.AbilityBases[7]; } set { GameData.AbilityBases[7] = value; } }
			public static AbilityBase ChangeTokenRandomMage { get{ return GameData.AbilityBases[8]; } set { GameData.AbilityBases[8] = value; } }
			public static AbilityBase ChangeTokenEveryEnemy { get{ return GameData.AbilityBases[9]; } set { GameData.AbilityBases[9] = value; } }
			public static AbilityBase ChangeTokenEveryMage { get{ return GameData.AbilityBases[10]; } set { GameData.AbilityBases[10] = value; } }
			public static AbilityBase ChangeTokenDivideEnemy { get{ return GameData.AbilityBases[11]; } set { GameData.AbilityBases[11] = value; } }
			public static AbilityBase ChangeTokenDivideMage { get{ return GameData.AbilityBases[12]; } set { GameData.AbilityBases[12] = value; } }
			public static AbilityBase DrainFatigue { get{ return GameData.AbilityBases[13]; } set { GameData.AbilityBases[13] = value; } }
			public static AbilityBase RemoveTokens { get{ return GameData.AbilityBases[14]; } set { GameData.AbilityBases[14] = value; } }
			public static AbilityBase NegateToken { get{ return GameData.AbilityBases[15]; } set { GameData.AbilityBases[15] = value; } }
			public static AbilityBase DodgeToken { get{ return GameData.AbilityBases[16]; } set { GameData.AbilityBases[16] = value; } }
			public static AbilityBase AddEnviromentalEffect { get{ return GameData.AbilityBases[17]; } set { GameData.AbilityBases[17] = value; } }
			public static AbilityBase AddTrait { get{ return GameData.AbilityBases[18]; } set { GameData.AbilityBases[18] = value; } }
			public static AbilityBase AddTraitEveryone { get{ return GameData.AbilityBases[19]; } set { GameData.AbilityBases[19] = value; } }
			public static AbilityBase AddImmunity { get{ return GameData.AbilityBases[20]; } set { GameData.AbilityBases[20] = value; } }
			public static AbilityBase AddEnemy { get{ return GameData.AbilityBases[21]; } set { GameData.AbilityBases[21] = value; } }
			public static AbilityBase CompleteEntity { get{ return GameData.AbilityBases[22]; } set { GameData.AbilityBases[22] = value; } }
			public static AbilityBase HexDeath { get{ return GameData.AbilityBases[23]; } set { GameData.AbilityBases[23] = value; } }
			public static AbilityBase Retreat { get{ return GameData.AbilityBases[24]; } set { GameData.AbilityBases[24] = value; } }
			/// <summary>
			/// Retreat is index 24 and RetreatAfter is index 25. They are separate slots even
			/// though one name is the other plus a suffix.
			/// </summary>
			public static AbilityBase RetreatAfter { get{ return GameData.AbilityBases[25]; } set { GameData.AbilityBases[25] = value; } }
			public static AbilityBase MissAttack { get{ return GameData.AbilityBases[26]; } set { GameData.AbilityBases[26] = value; } }
			public static AbilityBase CollectDeposit { get{ return GameData.AbilityBases[27]; } set { GameData.AbilityBases[27] = value; } }
			public static AbilityBase GetLoot { get{ return GameData.AbilityBases[28]; } set { GameData.AbilityBases[28] = value; } }
			public static AbilityBase AddCharacter { get{ return GameData.AbilityBases[29]; } set { GameData.AbilityBases[29] = value; } }
			public static AbilityBase AddCreatures { get{ return GameData.AbilityBases[30]; } set { GameData.AbilityBases[30] = value; } }
			public static AbilityBase Enrage { get{ return GameData.AbilityBases[31]; } set { GameData.AbilityBases[31] = value; } }
			public static AbilityBase ChangeFace { get{ return GameData.AbilityBases[32]; } set { GameData.AbilityBases[32] = value; } }
			public static AbilityBase CreateDeposit { get{ return GameData.AbilityBases[33]; } set { GameData.AbilityBases[33] = value; } }
			public static AbilityBase UpdateDeposit { get{ return GameData.AbilityBases[34]; } set { GameData.AbilityBases[34] = value; } }
			public static AbilityBase ChangeConcentrationCost { get{ return GameData.AbilityBases[35]; } set { GameData.AbilityBases[35] = value; } }
			public static AbilityBase ChangeConcentrationCostPower { get{ return GameData.AbilityBases[36]; } set { GameData.AbilityBases[36] = value; } }
			public static AbilityBase HealDisease { get{ return GameData.AbilityBases[37]; } set { GameData.AbilityBases[37] = value; } }
			public static AbilityBase LearnSpell { get{ return GameData.AbilityBases[38]; } set { GameData.AbilityBases[38] = value; } }
			public static AbilityBase LearnRareSpell { get{ return GameData.AbilityBases[39]; } set { GameData.AbilityBases[39] = value; } }
			public static AbilityBase HealTokens { get{ return GameData.AbilityBases[40]; } set { GameData.AbilityBases[40] = value; } }
			public static AbilityBase HealTemporalTokens { get{ return GameData.AbilityBases[41]; } set { GameData.AbilityBases[41] = value; } }
			public static AbilityBase GetNextQuest { get{ return GameData.AbilityBases[42]; } set { GameData.AbilityBases[42] = value; } }
			public static AbilityBase WinGame { get{ return GameData.AbilityBases[43]; } set { GameData.AbilityBases[43] = value; } }
			public static AbilityBase GetElements { get{ return GameData.AbilityBases[44]; } set { GameData.AbilityBases[44] = value; } }
			public static AbilityBase ChangeTraitDuration { get{ return GameData.AbilityBases[45]; } set { GameData.AbilityBases[45] = value; } }
			public static AbilityBase HealInjury { get{ return GameData.AbilityBases[46]; } set { GameData.AbilityBases[46] = value; } }
			public static AbilityBase ChangeStat { get{ return GameData.AbilityBases[47]; } set { GameData.AbilityBases[47] = value; } }
			public static AbilityBase ChangeStatEveryone { get{ return GameData.AbilityBases[48]; } set { GameData.AbilityBases[48] = value; } }
			public static AbilityBase WrongTarget { get{ return GameData.AbilityBases[49]; } set { GameData.AbilityBases[49] = value; } }
			public static AbilityBase SwapElementsRandom { get{ return GameData.AbilityBases[50]; } set { GameData.AbilityBases[50] = value; } }
			/// <summary>
			/// The name is used as it stands; it maps to AbilityBases[51].
			/// </summary>
			public static AbilityBase IncreaseECCount { get{ return GameData.AbilityBases[51]; } set { GameData.AbilityBases[51] = value; } }
			public static AbilityBase PreviewElements { get{ return GameData.AbilityBases[52]; } set { GameData.AbilityBases[52] = value; } }
			public static AbilityBase ChangeMoodFromTaste { get{ return GameData.AbilityBases[53]; } set { GameData.AbilityBases[53] = value; } }
			public static AbilityBase BigGroupsReaction { get{ return GameData.AbilityBases[54]; } set { GameData.AbilityBases[54] = value; } }
			public static AbilityBase BiggerGroupsReaction { get{ return GameData.AbilityBases[55]; } set { GameData.AbilityBases[55] = value; } }
			public static AbilityBase BiggerGroupsTokenReaction { get{ return GameData.AbilityBases[56]; } set { GameData.AbilityBases[56] = value; } }
			public static AbilityBase MoodRealm { get{ return GameData.AbilityBases[57]; } set { GameData.AbilityBases[57] = value; } }
			public static AbilityBase FearRealm { get{ return GameData.AbilityBases[58]; } set { GameData.AbilityBases[58] = value; } }
			public static AbilityBase StayInBiome { get{ return GameData.AbilityBases[59]; } set { GameData.AbilityBases[59] = value; } }
			public static AbilityBase StayInDanger { get{ return GameData.AbilityBases[60]; } set { GameData.AbilityBases[60] = value; } }
			public static AbilityBase DeathReaction { get{ return GameData.AbilityBases[61]; } set { GameData.AbilityBases[61] = value; } }
			public static AbilityBase TriggerConditionOnHex { get{ return GameData.AbilityBases[62]; } set { GameData.AbilityBases[62] = value; } }
			public static AbilityBase WinMap { get{ return GameData.AbilityBases[63]; } set { GameData.AbilityBases[63] = value; } }
			public static AbilityBase ShowLocation { get{ return GameData.AbilityBases[64]; } set { GameData.AbilityBases[64] = value; } }
			public static AbilityBase CreateExitSignpost { get{ return GameData.AbilityBases[65]; } set { GameData.AbilityBases[65] = value; } }
			public static AbilityBase AddChildren { get{ return GameData.AbilityBases[66]; } set { GameData.AbilityBases[66] = value; } }
			public static AbilityBase TravelImmunity { get{ return GameData.AbilityBases[67]; } set { GameData.AbilityBases[67] = value; } }
			public static AbilityBase ChangeEssences { get{ return GameData.AbilityBases[68]; } set { GameData.AbilityBases[68] = value; } }
			public static AbilityBase ChangeMagicCore { get{ return GameData.AbilityBases[69]; } set { GameData.AbilityBases[69] = value; } }
			public static AbilityBase DrivingForceInfluence { get{ return GameData.AbilityBases[70]; } set { GameData.AbilityBases[70] = value; } }
			public static AbilityBase RandomDeath { get{ return GameData.AbilityBases[71]; } set { GameData.AbilityBases[71] = value; } }
			public static AbilityBase CreateLocation { get{ return GameData.AbilityBases[72]; } set { GameData.AbilityBases[72] = value; } }
			public static AbilityBase SpawnCreatures { get{ return GameData.AbilityBases[73]; } set { GameData.AbilityBases[73] = value; } }
			public static AbilityBase RemoveItem { get{ return GameData.AbilityBases[74]; } set { GameData.AbilityBases[74] = value; } }
			public static AbilityBase DestroyLocation { get{ return GameData.AbilityBases[75]; } set { GameData.AbilityBases[75] = value; } }
			public static AbilityBase FullRest { get{ return GameData.AbilityBases[76]; } set { GameData.AbilityBases[76] = value; } }
			public static AbilityBase ChangeHand { get{ return GameData.AbilityBases[77]; } set { GameData.AbilityBases[77] = value; } }
			public static AbilityBase RemoveEnvironment { get{ return GameData.AbilityBases[78]; } set { GameData.AbilityBases[78] = value; } }
			/// <summary>
			/// SafeRetreat is index 79 and is separate from Retreat at index 24.
			/// </summary>
			public static AbilityBase SafeRetreat { get{ return GameData.AbilityBases[79]; } set { GameData.AbilityBases[79] = value; } }
			public static AbilityBase MoraleBoost { get{ return GameData.AbilityBases[80]; } set { GameData.AbilityBases[80] = value; } }
			public static AbilityBase ChangeMoodExceptTarget { get{ return GameData.AbilityBases[81]; } set { GameData.AbilityBases[81] = value; } }
			public static AbilityBase ChangeMap { get{ return GameData.AbilityBases[82]; } set { GameData.AbilityBases[82] = value; } }
			public static AbilityBase StartStory { get{ return GameData.AbilityBases[83]; } set { GameData.AbilityBases[83] = value; } }
			public static AbilityBase StartScript { get{ return GameData.AbilityBases[84]; } set { GameData.AbilityBases[84] = value; } }
			public static AbilityBase StartCutscene { get{ return GameData.AbilityBases[85]; } set { GameData.AbilityBases[85] = value; } }
			public static AbilityBase ChangeSustenance { get{ return GameData.AbilityBases[86]; } set { GameData.AbilityBases[86] = value; } }
			public static AbilityBase AddStoryMarker { get{ return GameData.AbilityBases[87]; } set { GameData.AbilityBases[87] = value; } }
			public static AbilityBase RemoveStoryMarker { get{ return GameData.AbilityBases[88]; } set { GameData.AbilityBases[88] = value; } }
			public static AbilityBase StartEncounter { get{ return GameData.AbilityBases[89]; } set { GameData.AbilityBases[89] = value; } }
			/// <summary>
			/// The name is kept as declared and maps to index 90, the slot right after
			/// StartEncounter at 89.
			/// </summary>
			public static AbilityBase StartIEncounterNoInitiative { get{ return GameData.AbilityBases[90]; } set { GameData.AbilityBases[90] = value; } }
			public static AbilityBase ExpelCharacter { get{ return GameData.AbilityBases[91]; } set { GameData.AbilityBases[91] = value; } }
			public static AbilityBase KillLastCharacter { get{ return GameData.AbilityBases[92]; } set { GameData.AbilityBases[92] = value; } }
			public static AbilityBase GainTutorialCharacters { get{ return GameData.AbilityBases[93]; } set { GameData.AbilityBases[93] = value; } }
			public static AbilityBase GainWildMageCharacter { get{ return GameData.AbilityBases[94]; } set { GameData.AbilityBases[94] = value; } }
			/// <summary>
			/// Index 95 is the highest index used in this declaration, so GameData.AbilityBases
			/// must hold at least 96 entries before any name here is used.
			/// </summary>
			public static AbilityBase ChangeTokenExceptWildMage { get{ return GameData.AbilityBases[95]; } set { GameData.AbilityBases[95] = value; } }
		}
	}
}
