/*
 * Builds, once, the table that maps hashed field keys to delegates that read GameData's static
 * collections out of a binary GBufferReader stream. Each delegate is stored under two keys. When
 * called, it reads a count and then one tagged reference per element: -1 for null, -2 for an
 * 8-byte ID looked up in ClassCreator.StaticObjects, or an object index. An index br has already
 * seen returns the shared instance. A new index is followed by a type name, which
 * ClassCreator.Create instantiates; the object is then registered with br and deserialized in
 * place. The RoomCostTable entry applies the same tags to a single object instead of a list.
 */
namespace LogicEngine
{
	using System.Collections.Generic;
	using UnityEngine;

	public static partial class GameData
	{
		/// <summary>
		/// The runtime runs this static constructor before the first use of any GameData static
		/// member, so every reader below is registered before outside code can look one up in
		/// ReadField. Registration only stores delegates; no stream bytes are read here.
		/// </summary>
		static GameData()
		{
			// A fresh dictionary replaces whatever ReadField held, so the table holds exactly the
			// entries added below. The indexer set used for every entry overwrites on an equal key
			// instead of throwing, so if two keys ever came out equal, the later delegate would
			// silently win.
			ReadField = new Dictionary<string, DReadGameDataField>();
			// The chained assignment runs right to left: the lambda is stored first under the key
			// built from two numbers, then the same delegate instance under the key built from the
			// field name and its declared type text. Either key leads to identical reading of
			// Rooms.
			ReadField[Utils.GetHash("Rooms", "List<RoomType>")] = ReadField[Utils.GetHash(5147435951513112913, 3418044502366185546)] = (GBufferReader br) =>
			{
				// idx and cnt are locals of the lambda, so each call starts clean and the delegate
				// keeps no state between calls; all state shared across calls lives in br and in
				// the static fields.
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				// A count of -1 marks a null list, which is distinct from an empty one. -1 sets
				// Rooms to null and consumes only these four bytes, while 0 yields a new empty
				// list. Any other negative count also leaves an empty list, because the loop
				// condition fails at once.
				if (cnt == -1)
				{
					Rooms = null;
					return;
				}
				// The field is replaced before any element is read. The old list is dropped, and
				// while nested objects deserialize, code that reads Rooms sees the partly filled
				// new list. If a read throws midway, the field stays on that partial list.
				Rooms = new List<RoomType>();
				// Exactly cnt elements are appended, one per tag, so the list length equals the
				// stored count even when some slots end up null, and slot order matches stream
				// order.
				for (int i = 0; i < cnt; ++i)
				{
					// Trace: cnt 3, then tag 0 with a type name and body, then tag -1, then tag 0
					// again gives [A, null, A]. Both A slots hold the same instance, and the
					// second one costs only its four tag bytes.
					idx = br.ReadInt32();
					// Tag -1 is a null slot and is followed by no further bytes for this element.
					if (idx == -1)
					{
						Rooms.Add(null);
					}
					else if (idx == -2)
					{
						// Tag -2 is followed by an 8-byte ID into ClassCreator.StaticObjects, a
						// registry shared by every reader here; such objects are only referenced,
						// never deserialized again. For example, -2 followed by ID 0 consumes 12
						// bytes and adds null, because 0 is rejected before the lookup.
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							// An ID present in the registry but bound to an object of another type
							// also yields null, because the as cast gives null instead of
							// throwing.
							Rooms.Add(ClassCreator.StaticObjects[staticID] as RoomType);
						}
						else
						{
							Rooms.Add(null);
						}
					}
					else
					{
						// Any other tag is an object index scoped to br. A hit means the object
						// appeared earlier in this stream, perhaps in another list or nested in
						// another object. The same instance is then added, and no further bytes
						// are read.
						if (br.ContainReadObject(idx))
						{
							Rooms.Add(br.GetReadObject(idx) as RoomType);
							// continue skips the creation path; without it the code would try to
							// read a type name that the stream does not hold for a back-reference.
							continue;
						}
						// A first occurrence carries a type name string, so the stream can select
						// a subclass of RoomType. If Create yields nothing, or something that is
						// not a RoomType, obj is null.
						var obj = ClassCreator.Create(br.ReadString()) as RoomType;
						if (obj != null)
						{
							// Registering under idx before deserializing lets references to this
							// same index inside its own body, such as cycles or self-references,
							// resolve to this instance instead of creating a second copy.
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						// A null obj is still appended so the slot count matches cnt; nothing is
						// registered under idx in that case.
						Rooms.Add(obj);
					}
				}
				return;
			};
			// RoomActions is read as List<Asset> by the same routine. If br is shared across
			// several field readers, an Asset first read here can come back later, in another
			// list, as a four-byte back-reference to the same instance.
			ReadField[Utils.GetHash("RoomActions", "List<Asset>")] = ReadField[Utils.GetHash(4570992013352364847, 7313750817654571989)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					RoomActions = null;
					return;
				}
				// As with Rooms, the list is assigned to the static field before its elements
				// exist, so anything reading RoomActions during nested deserialization sees only
				// the entries appended so far.
				RoomActions = new List<Asset>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						RoomActions.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							RoomActions.Add(ClassCreator.StaticObjects[staticID] as Asset);
						}
						else
						{
							RoomActions.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							RoomActions.Add(br.GetReadObject(idx) as Asset);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as Asset;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						RoomActions.Add(obj);
					}
				}
				return;
			};
			// SpireConversations holds SpireConversation objects. The count, tag, ID and type-name
			// layout matches every other list reader in this table, so a writer that emits one
			// list correctly emits them all.
			ReadField[Utils.GetHash("SpireConversations", "List<SpireConversation>")] = ReadField[Utils.GetHash(4016383580964109903, 2863461954571450687)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					SpireConversations = null;
					return;
				}
				SpireConversations = new List<SpireConversation>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						SpireConversations.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							SpireConversations.Add(ClassCreator.StaticObjects[staticID] as SpireConversation);
						}
						else
						{
							SpireConversations.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							SpireConversations.Add(br.GetReadObject(idx) as SpireConversation);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as SpireConversation;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						SpireConversations.Add(obj);
					}
				}
				return;
			};
			// RoomCostTable holds a single object, so there is no count: the first four bytes are
			// the tag itself, with the same meanings for -1, -2 and object indexes as in the list
			// readers.
			ReadField[Utils.GetHash("RoomCostTable", "RoomCostTable")] = ReadField[Utils.GetHash(4016418502655466315, 5164455062789205357)] = (GBufferReader br) =>
			{
				int idx = 0;
				idx = br.ReadInt32();
				// -1 sets the field to null and stops after reading only the tag.
				if (idx == -1)
				{
					RoomCostTable = null;
					return;
				}
				if (idx == -2)
				{
					// A static ID of 0, or one not found in the registry, leaves RoomCostTable
					// null; the ID's eight bytes are consumed either way.
					long staticID = br.ReadInt64();
					if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
					{
						RoomCostTable = ClassCreator.StaticObjects[staticID] as RoomCostTable;
					}
					else
					{
						RoomCostTable = null;
					}
				}
				else
				{
					// A back-reference returns right after assigning, which skips the type-name
					// read that only first occurrences carry.
					if (br.ContainReadObject(idx))
					{
						RoomCostTable = br.GetReadObject(idx) as RoomCostTable;
						return;
					}
					// The result goes straight into the static field before its body is read. Code
					// that reads RoomCostTable during its own deserialization therefore already
					// sees the new, still incomplete instance. The identifier names both this
					// field and its type; C# resolves it by context.
					RoomCostTable = ClassCreator.Create(br.ReadString()) as RoomCostTable;
					if (RoomCostTable != null)
					{
						// Registration comes before DeserializeBinVersionSafe, so any nested
						// reference back to this index resolves to the instance now held in the
						// field.
						br.AddToReadObject(idx, RoomCostTable);
						RoomCostTable.DeserializeBinVersionSafe(br);
					}
				}
				return;
			};
			// QuestStages becomes List<QuestStage>. A stream that stores -1 as the count makes the
			// field null, so code using QuestStages after loading has to tell a null list apart
			// from an empty one.
			ReadField[Utils.GetHash("QuestStages", "List<QuestStage>")] = ReadField[Utils.GetHash(1036538009526303598, 3329014639139878227)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					QuestStages = null;
					return;
				}
				QuestStages = new List<QuestStage>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						QuestStages.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							QuestStages.Add(ClassCreator.StaticObjects[staticID] as QuestStage);
						}
						else
						{
							QuestStages.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							QuestStages.Add(br.GetReadObject(idx) as QuestStage);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as QuestStage;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						QuestStages.Add(obj);
					}
				}
				return;
			};
			// QuestGoals is declared with element type GoalType, not with a name matching the
			// field. Only GoalType or its subclasses survive the as casts; an object of any other
			// type in a slot becomes null.
			ReadField[Utils.GetHash("QuestGoals", "List<GoalType>")] = ReadField[Utils.GetHash(9157558207768521897, 9085480397218846712)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					QuestGoals = null;
					return;
				}
				QuestGoals = new List<GoalType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						QuestGoals.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							QuestGoals.Add(ClassCreator.StaticObjects[staticID] as GoalType);
						}
						else
						{
							QuestGoals.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							QuestGoals.Add(br.GetReadObject(idx) as GoalType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as GoalType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						QuestGoals.Add(obj);
					}
				}
				return;
			};
			// QuestOriginators reads QuestOriginator elements. A -2 tag here resolves only through
			// ClassCreator.StaticObjects, so static objects must already be in that registry
			// before this delegate runs, or those slots come out null.
			ReadField[Utils.GetHash("QuestOriginators", "List<QuestOriginator>")] = ReadField[Utils.GetHash(8031664410147840815, 2771459776993976383)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					QuestOriginators = null;
					return;
				}
				QuestOriginators = new List<QuestOriginator>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						QuestOriginators.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							QuestOriginators.Add(ClassCreator.StaticObjects[staticID] as QuestOriginator);
						}
						else
						{
							QuestOriginators.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							QuestOriginators.Add(br.GetReadObject(idx) as QuestOriginator);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as QuestOriginator;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						QuestOriginators.Add(obj);
					}
				}
				return;
			};
			// The field QuestType shares its name with its element type. Inside this lambda,
			// QuestType in new List<QuestType>() is the type, while QuestType.Add and the
			// assignments refer to the static field; C# resolves the identifier by context.
			ReadField[Utils.GetHash("QuestType", "List<QuestType>")] = ReadField[Utils.GetHash(5132694570479513011, 9167919779225398061)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					QuestType = null;
					return;
				}
				QuestType = new List<QuestType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						QuestType.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							QuestType.Add(ClassCreator.StaticObjects[staticID] as QuestType);
						}
						else
						{
							QuestType.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							QuestType.Add(br.GetReadObject(idx) as QuestType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as QuestType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						QuestType.Add(obj);
					}
				}
				return;
			};
			// AbilityBases reads AbilityBase elements. Because the type name precedes each new
			// object's body, the stream can hold derived classes, and ClassCreator.Create picks
			// the concrete class per element.
			ReadField[Utils.GetHash("AbilityBases", "List<AbilityBase>")] = ReadField[Utils.GetHash(4575878523725952290, 1693572034217840867)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					AbilityBases = null;
					return;
				}
				AbilityBases = new List<AbilityBase>();
				for (int i = 0; i < cnt; ++i)
				{
					// Every element begins with this four-byte tag; the bytes after it depend only
					// on whether the tag is -1, -2 or an index.
					idx = br.ReadInt32();
					if (idx == -1)
					{
						AbilityBases.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							AbilityBases.Add(ClassCreator.StaticObjects[staticID] as AbilityBase);
						}
						else
						{
							AbilityBases.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							AbilityBases.Add(br.GetReadObject(idx) as AbilityBase);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as AbilityBase;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						AbilityBases.Add(obj);
					}
				}
				return;
			};
			// ModifierChecks is read as List<ModifierCheck>; its two numeric key halves lie close
			// together, yet the table treats them only as an opaque key for this one delegate.
			ReadField[Utils.GetHash("ModifierChecks", "List<ModifierCheck>")] = ReadField[Utils.GetHash(6910303923094112183, 6910303807683642697)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					ModifierChecks = null;
					return;
				}
				ModifierChecks = new List<ModifierCheck>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						ModifierChecks.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							ModifierChecks.Add(ClassCreator.StaticObjects[staticID] as ModifierCheck);
						}
						else
						{
							ModifierChecks.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							ModifierChecks.Add(br.GetReadObject(idx) as ModifierCheck);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as ModifierCheck;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						ModifierChecks.Add(obj);
					}
				}
				return;
			};
			// ConditionTokens holds ConditionTokenType objects. A back-reference whose earlier
			// object is of a different type becomes null here through the as cast;
			// br.GetReadObject is still called, but nothing is created.
			ReadField[Utils.GetHash("ConditionTokens", "List<ConditionTokenType>")] = ReadField[Utils.GetHash(2846221858704374875, 6304981671079182696)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					ConditionTokens = null;
					return;
				}
				ConditionTokens = new List<ConditionTokenType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						ConditionTokens.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							ConditionTokens.Add(ClassCreator.StaticObjects[staticID] as ConditionTokenType);
						}
						else
						{
							ConditionTokens.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							ConditionTokens.Add(br.GetReadObject(idx) as ConditionTokenType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						ConditionTokens.Add(obj);
					}
				}
				return;
			};
			// Elements becomes List<Element>. The previous list object is replaced rather than
			// cleared, so any reference to the old list held elsewhere keeps its old contents.
			ReadField[Utils.GetHash("Elements", "List<Element>")] = ReadField[Utils.GetHash(9043142934400526032, 6881404964288462805)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					Elements = null;
					return;
				}
				Elements = new List<Element>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						Elements.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							Elements.Add(ClassCreator.StaticObjects[staticID] as Element);
						}
						else
						{
							Elements.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							Elements.Add(br.GetReadObject(idx) as Element);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as Element;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						Elements.Add(obj);
					}
				}
				return;
			};
			// Cards reads CardType entries. Count 2 with tags -2, ID 0 and -2, ID 0 gives two null
			// slots after consuming 4 + 12 + 12 = 28 bytes.
			ReadField[Utils.GetHash("Cards", "List<CardType>")] = ReadField[Utils.GetHash(540347265341387435, 6881404800542833625)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					Cards = null;
					return;
				}
				Cards = new List<CardType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						Cards.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							Cards.Add(ClassCreator.StaticObjects[staticID] as CardType);
						}
						else
						{
							Cards.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							Cards.Add(br.GetReadObject(idx) as CardType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as CardType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						Cards.Add(obj);
					}
				}
				return;
			};
			// ElementSpells is declared as List<SpellType>. The second number of its numeric key
			// matches the one used for EnemySpells, which declares the same element type; only the
			// first number separates the two keys.
			ReadField[Utils.GetHash("ElementSpells", "List<SpellType>")] = ReadField[Utils.GetHash(1116808230715456901, 7313750913502808668)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					ElementSpells = null;
					return;
				}
				ElementSpells = new List<SpellType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						ElementSpells.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							ElementSpells.Add(ClassCreator.StaticObjects[staticID] as SpellType);
						}
						else
						{
							ElementSpells.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							ElementSpells.Add(br.GetReadObject(idx) as SpellType);
							continue;
						}
						// A SpellType body is read only when Create returns a SpellType;
						// registration under idx and DeserializeBinVersionSafe are both skipped
						// for a null obj.
						var obj = ClassCreator.Create(br.ReadString()) as SpellType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						ElementSpells.Add(obj);
					}
				}
				return;
			};
			// GeneratedDecks reads GeneratedDeck objects. Nested objects inside each deck are read
			// by that deck's own DeserializeBinVersionSafe through the same br, so they share its
			// index table with this list.
			ReadField[Utils.GetHash("GeneratedDecks", "List<GeneratedDeck>")] = ReadField[Utils.GetHash(423338115529261585, 7484981583687006082)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					GeneratedDecks = null;
					return;
				}
				GeneratedDecks = new List<GeneratedDeck>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						GeneratedDecks.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							GeneratedDecks.Add(ClassCreator.StaticObjects[staticID] as GeneratedDeck);
						}
						else
						{
							GeneratedDecks.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							GeneratedDecks.Add(br.GetReadObject(idx) as GeneratedDeck);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as GeneratedDeck;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						GeneratedDecks.Add(obj);
					}
				}
				return;
			};
			// RandomTokens becomes List<RandomToken>. Its element reading, from the tag through
			// the static ID, back-reference and type-name branches, matches the Rooms reader step
			// for step.
			ReadField[Utils.GetHash("RandomTokens", "List<RandomToken>")] = ReadField[Utils.GetHash(6780347748618150002, 6275944409980804280)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					RandomTokens = null;
					return;
				}
				RandomTokens = new List<RandomToken>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						RandomTokens.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							RandomTokens.Add(ClassCreator.StaticObjects[staticID] as RandomToken);
						}
						else
						{
							RandomTokens.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							RandomTokens.Add(br.GetReadObject(idx) as RandomToken);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as RandomToken;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						RandomTokens.Add(obj);
					}
				}
				return;
			};
			// GroupTokens holds TokenGroup elements; the field name and element type differ, so
			// the as casts check against TokenGroup.
			ReadField[Utils.GetHash("GroupTokens", "List<TokenGroup>")] = ReadField[Utils.GetHash(8013137674133132215, 6283754800475619830)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					GroupTokens = null;
					return;
				}
				GroupTokens = new List<TokenGroup>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						GroupTokens.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							GroupTokens.Add(ClassCreator.StaticObjects[staticID] as TokenGroup);
						}
						else
						{
							GroupTokens.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							GroupTokens.Add(br.GetReadObject(idx) as TokenGroup);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as TokenGroup;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						GroupTokens.Add(obj);
					}
				}
				return;
			};
			// ComboSpells reads ComboSpellType objects. Duplicate entries are possible: a stream
			// can point two slots at the same index, and both then hold one shared instance, not
			// copies.
			ReadField[Utils.GetHash("ComboSpells", "List<ComboSpellType>")] = ReadField[Utils.GetHash(2244870208793820653, 3397791488887961960)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					ComboSpells = null;
					return;
				}
				ComboSpells = new List<ComboSpellType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						ComboSpells.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							ComboSpells.Add(ClassCreator.StaticObjects[staticID] as ComboSpellType);
						}
						else
						{
							ComboSpells.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							ComboSpells.Add(br.GetReadObject(idx) as ComboSpellType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as ComboSpellType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						ComboSpells.Add(obj);
					}
				}
				return;
			};
			// TravelMagic becomes List<TravelMagicType>. Each delegate here assigns only its own
			// field, so invoking this one leaves every other GameData list untouched.
			ReadField[Utils.GetHash("TravelMagic", "List<TravelMagicType>")] = ReadField[Utils.GetHash(3833098876655600090, 2103712325264571708)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					TravelMagic = null;
					return;
				}
				TravelMagic = new List<TravelMagicType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						TravelMagic.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							TravelMagic.Add(ClassCreator.StaticObjects[staticID] as TravelMagicType);
						}
						else
						{
							TravelMagic.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							TravelMagic.Add(br.GetReadObject(idx) as TravelMagicType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as TravelMagicType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						TravelMagic.Add(obj);
					}
				}
				return;
			};
			// ChaosMagic is both the field and its element type. In new List<ChaosMagic>() the
			// name denotes the type; in ChaosMagic.Add it denotes the static field being filled.
			ReadField[Utils.GetHash("ChaosMagic", "List<ChaosMagic>")] = ReadField[Utils.GetHash(575813618206188428, 4034577966620154898)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					ChaosMagic = null;
					return;
				}
				ChaosMagic = new List<ChaosMagic>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						ChaosMagic.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							ChaosMagic.Add(ClassCreator.StaticObjects[staticID] as ChaosMagic);
						}
						else
						{
							ChaosMagic.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							ChaosMagic.Add(br.GetReadObject(idx) as ChaosMagic);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as ChaosMagic;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						ChaosMagic.Add(obj);
					}
				}
				return;
			};
			// SpellClasses reads SpellClass entries. A count of 0 still replaces the field with a
			// new empty list rather than leaving the old one in place.
			ReadField[Utils.GetHash("SpellClasses", "List<SpellClass>")] = ReadField[Utils.GetHash(6416186604553160894, 1011866850113536055)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					SpellClasses = null;
					return;
				}
				SpellClasses = new List<SpellClass>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						SpellClasses.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							SpellClasses.Add(ClassCreator.StaticObjects[staticID] as SpellClass);
						}
						else
						{
							SpellClasses.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							SpellClasses.Add(br.GetReadObject(idx) as SpellClass);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as SpellClass;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						SpellClasses.Add(obj);
					}
				}
				return;
			};
			// TokenRuleTypes reads TokenRuleType objects. The static-ID branch and the index
			// branch are mutually exclusive per element, so each slot costs 4, 12 or 4 bytes plus
			// a type name and body.
			ReadField[Utils.GetHash("TokenRuleTypes", "List<TokenRuleType>")] = ReadField[Utils.GetHash(9186395230730436264, 4574709024029129066)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					TokenRuleTypes = null;
					return;
				}
				TokenRuleTypes = new List<TokenRuleType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						TokenRuleTypes.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							TokenRuleTypes.Add(ClassCreator.StaticObjects[staticID] as TokenRuleType);
						}
						else
						{
							TokenRuleTypes.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							TokenRuleTypes.Add(br.GetReadObject(idx) as TokenRuleType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as TokenRuleType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						TokenRuleTypes.Add(obj);
					}
				}
				return;
			};
			// EnemySpells also holds SpellType, but it fills its own list instance. A SpellType
			// can appear in both this list and ElementSpells only as a shared instance through a
			// back-reference or a static ID.
			ReadField[Utils.GetHash("EnemySpells", "List<SpellType>")] = ReadField[Utils.GetHash(6881770721086185165, 7313750913502808668)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					EnemySpells = null;
					return;
				}
				EnemySpells = new List<SpellType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						EnemySpells.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							// The static registry may hold entries of many types; an entry that is
							// not a SpellType turns into a null slot here, with no error reported.
							EnemySpells.Add(ClassCreator.StaticObjects[staticID] as SpellType);
						}
						else
						{
							EnemySpells.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							EnemySpells.Add(br.GetReadObject(idx) as SpellType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as SpellType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						EnemySpells.Add(obj);
					}
				}
				return;
			};
			// EnviromentalEffects, spelled as declared, reads EnviromentalEffectType objects; the
			// key strings must match that spelling exactly for lookups to find this delegate.
			ReadField[Utils.GetHash("EnviromentalEffects", "List<EnviromentalEffectType>")] = ReadField[Utils.GetHash(5586174229621494856, 4433242063748169440)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					EnviromentalEffects = null;
					return;
				}
				EnviromentalEffects = new List<EnviromentalEffectType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						EnviromentalEffects.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							EnviromentalEffects.Add(ClassCreator.StaticObjects[staticID] as EnviromentalEffectType);
						}
						else
						{
							EnviromentalEffects.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							EnviromentalEffects.Add(br.GetReadObject(idx) as EnviromentalEffectType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as EnviromentalEffectType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						EnviromentalEffects.Add(obj);
					}
				}
				return;
			};
			// EnvironmentConditions holds EnviromentalConditionType elements. The field name and
			// element type are spelled differently, and the string key pairs them exactly as
			// written.
			ReadField[Utils.GetHash("EnvironmentConditions", "List<EnviromentalConditionType>")] = ReadField[Utils.GetHash(2132623068118489908, 4438463263222632417)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					EnvironmentConditions = null;
					return;
				}
				EnvironmentConditions = new List<EnviromentalConditionType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						EnvironmentConditions.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							EnvironmentConditions.Add(ClassCreator.StaticObjects[staticID] as EnviromentalConditionType);
						}
						else
						{
							EnvironmentConditions.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							EnvironmentConditions.Add(br.GetReadObject(idx) as EnviromentalConditionType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as EnviromentalConditionType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						EnvironmentConditions.Add(obj);
					}
				}
				return;
			};
			// RandomEE becomes List<RandomEnviromentalEffect>. The numeric key stands apart from
			// the string key, and both reach this same delegate instance.
			ReadField[Utils.GetHash("RandomEE", "List<RandomEnviromentalEffect>")] = ReadField[Utils.GetHash(8589600579423127064, 7364620900102127900)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					RandomEE = null;
					return;
				}
				RandomEE = new List<RandomEnviromentalEffect>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						RandomEE.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							RandomEE.Add(ClassCreator.StaticObjects[staticID] as RandomEnviromentalEffect);
						}
						else
						{
							RandomEE.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							RandomEE.Add(br.GetReadObject(idx) as RandomEnviromentalEffect);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as RandomEnviromentalEffect;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						RandomEE.Add(obj);
					}
				}
				return;
			};
			// EncounterEntities reads EncounterEntityType objects. When a type name does not
			// resolve, Create's result is not an EncounterEntityType; the slot becomes null and
			// idx stays unregistered, so later back-references to that index in br also resolve to
			// null.
			ReadField[Utils.GetHash("EncounterEntities", "List<EncounterEntityType>")] = ReadField[Utils.GetHash(5008267683515754352, 8034649252531944855)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					EncounterEntities = null;
					return;
				}
				EncounterEntities = new List<EncounterEntityType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						EncounterEntities.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							EncounterEntities.Add(ClassCreator.StaticObjects[staticID] as EncounterEntityType);
						}
						else
						{
							EncounterEntities.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							EncounterEntities.Add(br.GetReadObject(idx) as EncounterEntityType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as EncounterEntityType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						EncounterEntities.Add(obj);
					}
				}
				return;
			};
			// EncounterRolls holds EncounterRoll elements. Each new element is created before its
			// body is read, so the object's constructor state is what other readers see until
			// DeserializeBinVersionSafe fills it in.
			ReadField[Utils.GetHash("EncounterRolls", "List<EncounterRoll>")] = ReadField[Utils.GetHash(3880610599738083721, 6762904516636509522)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					EncounterRolls = null;
					return;
				}
				EncounterRolls = new List<EncounterRoll>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						EncounterRolls.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							EncounterRolls.Add(ClassCreator.StaticObjects[staticID] as EncounterRoll);
						}
						else
						{
							EncounterRolls.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							EncounterRolls.Add(br.GetReadObject(idx) as EncounterRoll);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as EncounterRoll;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						EncounterRolls.Add(obj);
					}
				}
				return;
			};
			// DeathTypes becomes List<DeathType>. A count of 1 followed by tag 5 that br already
			// registered adds that instance and reads just eight bytes in total for the field.
			ReadField[Utils.GetHash("DeathTypes", "List<DeathType>")] = ReadField[Utils.GetHash(5121844961620333103, 2816001876808503398)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					DeathTypes = null;
					return;
				}
				DeathTypes = new List<DeathType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						DeathTypes.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							DeathTypes.Add(ClassCreator.StaticObjects[staticID] as DeathType);
						}
						else
						{
							DeathTypes.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							DeathTypes.Add(br.GetReadObject(idx) as DeathType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as DeathType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						DeathTypes.Add(obj);
					}
				}
				return;
			};
			// LocationEntities reads LocationEntityType objects; an unregistered index falls
			// through to the creation path, so the stream must supply a type name right after any
			// index seen for the first time.
			ReadField[Utils.GetHash("LocationEntities", "List<LocationEntityType>")] = ReadField[Utils.GetHash(575482831384561188, 7493011218286985603)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					LocationEntities = null;
					return;
				}
				LocationEntities = new List<LocationEntityType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						LocationEntities.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							LocationEntities.Add(ClassCreator.StaticObjects[staticID] as LocationEntityType);
						}
						else
						{
							LocationEntities.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							LocationEntities.Add(br.GetReadObject(idx) as LocationEntityType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as LocationEntityType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						LocationEntities.Add(obj);
					}
				}
				return;
			};
			// LocationTypes is declared as List<clLocationType>. Its numeric key shares its second
			// number with DecorationLocations, which declares the same element type, so the two
			// fields differ only in the first number.
			ReadField[Utils.GetHash("LocationTypes", "List<clLocationType>")] = ReadField[Utils.GetHash(7134363908855316587, 7602695188719878047)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					LocationTypes = null;
					return;
				}
				LocationTypes = new List<clLocationType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						LocationTypes.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							LocationTypes.Add(ClassCreator.StaticObjects[staticID] as clLocationType);
						}
						else
						{
							LocationTypes.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							LocationTypes.Add(br.GetReadObject(idx) as clLocationType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as clLocationType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						LocationTypes.Add(obj);
					}
				}
				return;
			};
			// Dwellings reads DwellingType entries. Control leaves the lambda only through the
			// null-count return or the final return, so one call reads one whole list.
			ReadField[Utils.GetHash("Dwellings", "List<DwellingType>")] = ReadField[Utils.GetHash(5752196032121343906, 6761002165780679592)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					Dwellings = null;
					return;
				}
				Dwellings = new List<DwellingType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						Dwellings.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							Dwellings.Add(ClassCreator.StaticObjects[staticID] as DwellingType);
						}
						else
						{
							Dwellings.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							Dwellings.Add(br.GetReadObject(idx) as DwellingType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as DwellingType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						Dwellings.Add(obj);
					}
				}
				return;
			};
			// InterestPointTypes holds InterestPointType objects. The index space belongs to br
			// rather than to this list, so the same number seen in another field's data refers to
			// the same object.
			ReadField[Utils.GetHash("InterestPointTypes", "List<InterestPointType>")] = ReadField[Utils.GetHash(7941435632386274024, 3327540838006939106)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					InterestPointTypes = null;
					return;
				}
				InterestPointTypes = new List<InterestPointType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						InterestPointTypes.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							InterestPointTypes.Add(ClassCreator.StaticObjects[staticID] as InterestPointType);
						}
						else
						{
							InterestPointTypes.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							InterestPointTypes.Add(br.GetReadObject(idx) as InterestPointType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as InterestPointType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						InterestPointTypes.Add(obj);
					}
				}
				return;
			};
			// DecorationLocations fills a list separate from LocationTypes, though both hold
			// clLocationType. An object shared between the two arrives here as a back-reference or
			// static ID, not as a second copy.
			ReadField[Utils.GetHash("DecorationLocations", "List<clLocationType>")] = ReadField[Utils.GetHash(8070127898901940405, 7602695188719878047)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					DecorationLocations = null;
					return;
				}
				DecorationLocations = new List<clLocationType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						DecorationLocations.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							DecorationLocations.Add(ClassCreator.StaticObjects[staticID] as clLocationType);
						}
						else
						{
							DecorationLocations.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							DecorationLocations.Add(br.GetReadObject(idx) as clLocationType);
							continue;
						}
						// As elsewhere, the type name is read only on this branch, after the
						// back-reference check has failed.
						var obj = ClassCreator.Create(br.ReadString()) as clLocationType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						DecorationLocations.Add(obj);
					}
				}
				return;
			};
			// AdventureDistribution is read as List<RandomLocation>; the field name does not match
			// its element type, so casts check against RandomLocation.
			ReadField[Utils.GetHash("AdventureDistribution", "List<RandomLocation>")] = ReadField[Utils.GetHash(3437330643057625575, 6896091438224975771)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					AdventureDistribution = null;
					return;
				}
				AdventureDistribution = new List<RandomLocation>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						AdventureDistribution.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							AdventureDistribution.Add(ClassCreator.StaticObjects[staticID] as RandomLocation);
						}
						else
						{
							AdventureDistribution.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							AdventureDistribution.Add(br.GetReadObject(idx) as RandomLocation);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as RandomLocation;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						AdventureDistribution.Add(obj);
					}
				}
				return;
			};
			// AdventureTypes holds MoralStoryType elements. The type name read for each new
			// element can select a subclass, but the as cast accepts only MoralStoryType or its
			// derivatives.
			ReadField[Utils.GetHash("AdventureTypes", "List<MoralStoryType>")] = ReadField[Utils.GetHash(1097439660239628043, 8519366941259982095)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					AdventureTypes = null;
					return;
				}
				AdventureTypes = new List<MoralStoryType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						AdventureTypes.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							AdventureTypes.Add(ClassCreator.StaticObjects[staticID] as MoralStoryType);
						}
						else
						{
							AdventureTypes.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							AdventureTypes.Add(br.GetReadObject(idx) as MoralStoryType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as MoralStoryType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						AdventureTypes.Add(obj);
					}
				}
				return;
			};
			// LocationGroups becomes List<clLocationGroup>. The -2 path with an ID the registry
			// lacks adds null without failing, so a missing static object only leaves a gap in the
			// list.
			ReadField[Utils.GetHash("LocationGroups", "List<clLocationGroup>")] = ReadField[Utils.GetHash(2146309895916919597, 1137503032851338127)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					LocationGroups = null;
					return;
				}
				LocationGroups = new List<clLocationGroup>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						LocationGroups.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							LocationGroups.Add(ClassCreator.StaticObjects[staticID] as clLocationGroup);
						}
						else
						{
							LocationGroups.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							LocationGroups.Add(br.GetReadObject(idx) as clLocationGroup);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as clLocationGroup;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						LocationGroups.Add(obj);
					}
				}
				return;
			};
			// Creatures reads CreatureType objects. Because objects are registered before their
			// bodies, a creature whose body refers back to itself or to a parent being read
			// receives the live, partly filled instance.
			ReadField[Utils.GetHash("Creatures", "List<CreatureType>")] = ReadField[Utils.GetHash(306955491736294693, 1315760028363062114)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					Creatures = null;
					return;
				}
				Creatures = new List<CreatureType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						Creatures.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							Creatures.Add(ClassCreator.StaticObjects[staticID] as CreatureType);
						}
						else
						{
							Creatures.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							Creatures.Add(br.GetReadObject(idx) as CreatureType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as CreatureType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						Creatures.Add(obj);
					}
				}
				return;
			};
			// CreatureSpawnParties holds ComplexSpawnRuleList elements; only the declared type in
			// the key string and the casts tie this field to that class.
			ReadField[Utils.GetHash("CreatureSpawnParties", "List<ComplexSpawnRuleList>")] = ReadField[Utils.GetHash(1138651448688218452, 7984120744353948090)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					CreatureSpawnParties = null;
					return;
				}
				CreatureSpawnParties = new List<ComplexSpawnRuleList>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						CreatureSpawnParties.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							CreatureSpawnParties.Add(ClassCreator.StaticObjects[staticID] as ComplexSpawnRuleList);
						}
						else
						{
							CreatureSpawnParties.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							CreatureSpawnParties.Add(br.GetReadObject(idx) as ComplexSpawnRuleList);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as ComplexSpawnRuleList;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						CreatureSpawnParties.Add(obj);
					}
				}
				return;
			};
			// SpawnRuleLists becomes List<SpawnRuleList>. Trace with cnt 2: tag -1, then tag 3
			// unseen followed by a type name and body, gives [null, R], with R now registered
			// under index 3 in br.
			ReadField[Utils.GetHash("SpawnRuleLists", "List<SpawnRuleList>")] = ReadField[Utils.GetHash(8633367750233949074, 9137778078897018874)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					SpawnRuleLists = null;
					return;
				}
				SpawnRuleLists = new List<SpawnRuleList>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						SpawnRuleLists.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							SpawnRuleLists.Add(ClassCreator.StaticObjects[staticID] as SpawnRuleList);
						}
						else
						{
							SpawnRuleLists.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							SpawnRuleLists.Add(br.GetReadObject(idx) as SpawnRuleList);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as SpawnRuleList;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						SpawnRuleLists.Add(obj);
					}
				}
				return;
			};
			// CreatureFamilies reads CreatureFamily entries. Each slot's outcome depends only on
			// its own tag and on what br and the static registry already hold, never on earlier
			// slots of this list directly.
			ReadField[Utils.GetHash("CreatureFamilies", "List<CreatureFamily>")] = ReadField[Utils.GetHash(3305683258200734414, 5755641304864438464)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					CreatureFamilies = null;
					return;
				}
				CreatureFamilies = new List<CreatureFamily>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						CreatureFamilies.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							CreatureFamilies.Add(ClassCreator.StaticObjects[staticID] as CreatureFamily);
						}
						else
						{
							CreatureFamilies.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							CreatureFamilies.Add(br.GetReadObject(idx) as CreatureFamily);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as CreatureFamily;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						CreatureFamilies.Add(obj);
					}
				}
				return;
			};
			// CreatureRealms holds CreatureRealm objects; the field is set to null on count -1 and
			// otherwise always receives a new list, even when every slot turns out null.
			ReadField[Utils.GetHash("CreatureRealms", "List<CreatureRealm>")] = ReadField[Utils.GetHash(5606231164386919753, 562188601866175443)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					CreatureRealms = null;
					return;
				}
				CreatureRealms = new List<CreatureRealm>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						CreatureRealms.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							CreatureRealms.Add(ClassCreator.StaticObjects[staticID] as CreatureRealm);
						}
						else
						{
							CreatureRealms.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							CreatureRealms.Add(br.GetReadObject(idx) as CreatureRealm);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as CreatureRealm;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						CreatureRealms.Add(obj);
					}
				}
				return;
			};
			// CampaignMaps becomes List<CampaignMap>. DeserializeBinVersionSafe reads each map's
			// body; how much it consumes is decided by that method, and this loop resumes at the
			// next tag afterwards.
			ReadField[Utils.GetHash("CampaignMaps", "List<CampaignMap>")] = ReadField[Utils.GetHash(3974953712211876125, 3326435070138536102)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					CampaignMaps = null;
					return;
				}
				CampaignMaps = new List<CampaignMap>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						CampaignMaps.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							CampaignMaps.Add(ClassCreator.StaticObjects[staticID] as CampaignMap);
						}
						else
						{
							CampaignMaps.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							CampaignMaps.Add(br.GetReadObject(idx) as CampaignMap);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as CampaignMap;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						CampaignMaps.Add(obj);
					}
				}
				return;
			};
			// CampaignLoreObjects reads CampaignLore elements. A back-reference costs only its
			// index and never calls DeserializeBinVersionSafe again, so an object's body is read
			// at most once per br.
			ReadField[Utils.GetHash("CampaignLoreObjects", "List<CampaignLore>")] = ReadField[Utils.GetHash(1097471405886407425, 521010524029315326)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					CampaignLoreObjects = null;
					return;
				}
				CampaignLoreObjects = new List<CampaignLore>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						CampaignLoreObjects.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							CampaignLoreObjects.Add(ClassCreator.StaticObjects[staticID] as CampaignLore);
						}
						else
						{
							CampaignLoreObjects.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							CampaignLoreObjects.Add(br.GetReadObject(idx) as CampaignLore);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as CampaignLore;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						CampaignLoreObjects.Add(obj);
					}
				}
				return;
			};
			// HexEffects holds HexEffectType objects; the four branches per element are chosen
			// purely by the tag's value: -1, -2, a known index, or an unseen index.
			ReadField[Utils.GetHash("HexEffects", "List<HexEffectType>")] = ReadField[Utils.GetHash(8584004831889399063, 6854622353033336959)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					HexEffects = null;
					return;
				}
				HexEffects = new List<HexEffectType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						HexEffects.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							HexEffects.Add(ClassCreator.StaticObjects[staticID] as HexEffectType);
						}
						else
						{
							HexEffects.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							HexEffects.Add(br.GetReadObject(idx) as HexEffectType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as HexEffectType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						HexEffects.Add(obj);
					}
				}
				return;
			};
			// Areas becomes List<AreaType>. The numeric key is built from two fixed longs, so the
			// table can be reached without the field or type names.
			ReadField[Utils.GetHash("Areas", "List<AreaType>")] = ReadField[Utils.GetHash(7451300415892975750, 4280562144301088211)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					Areas = null;
					return;
				}
				Areas = new List<AreaType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						Areas.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							Areas.Add(ClassCreator.StaticObjects[staticID] as AreaType);
						}
						else
						{
							Areas.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							Areas.Add(br.GetReadObject(idx) as AreaType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as AreaType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						Areas.Add(obj);
					}
				}
				return;
			};
			// Dangers reads DangerType entries. Static objects added to a list here are the
			// registry's own instances, so changes made through Dangers show up wherever that
			// registry entry is used.
			ReadField[Utils.GetHash("Dangers", "List<DangerType>")] = ReadField[Utils.GetHash(8027777750041719706, 7738885599540941076)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					Dangers = null;
					return;
				}
				Dangers = new List<DangerType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						Dangers.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							Dangers.Add(ClassCreator.StaticObjects[staticID] as DangerType);
						}
						else
						{
							Dangers.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							Dangers.Add(br.GetReadObject(idx) as DangerType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as DangerType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						Dangers.Add(obj);
					}
				}
				return;
			};
			// Biomes is declared as List<clBiomeType>. A null Biomes after loading means the
			// stream held a count of -1, not that reading failed.
			ReadField[Utils.GetHash("Biomes", "List<clBiomeType>")] = ReadField[Utils.GetHash(721286660915224043, 7963073074583192681)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					Biomes = null;
					return;
				}
				Biomes = new List<clBiomeType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						Biomes.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							Biomes.Add(ClassCreator.StaticObjects[staticID] as clBiomeType);
						}
						else
						{
							Biomes.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							Biomes.Add(br.GetReadObject(idx) as clBiomeType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as clBiomeType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						Biomes.Add(obj);
					}
				}
				return;
			};
			// Seasons holds Season elements. Zero static IDs never reach ContainsKey, because the
			// && check stops evaluation first.
			ReadField[Utils.GetHash("Seasons", "List<Season>")] = ReadField[Utils.GetHash(2175704565452742485, 8588829918543060351)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					Seasons = null;
					return;
				}
				Seasons = new List<Season>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						Seasons.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							Seasons.Add(ClassCreator.StaticObjects[staticID] as Season);
						}
						else
						{
							Seasons.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							Seasons.Add(br.GetReadObject(idx) as Season);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as Season;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						Seasons.Add(obj);
					}
				}
				return;
			};
			// MapTriggers becomes List<MapTriggerType>. The lambda returns void and reports
			// nothing, so a slot that failed to resolve is visible to later code only as a null
			// entry.
			ReadField[Utils.GetHash("MapTriggers", "List<MapTriggerType>")] = ReadField[Utils.GetHash(1820844549782800703, 9098661248391911979)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					MapTriggers = null;
					return;
				}
				MapTriggers = new List<MapTriggerType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						MapTriggers.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							MapTriggers.Add(ClassCreator.StaticObjects[staticID] as MapTriggerType);
						}
						else
						{
							MapTriggers.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							MapTriggers.Add(br.GetReadObject(idx) as MapTriggerType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as MapTriggerType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						MapTriggers.Add(obj);
					}
				}
				return;
			};
			// MapModifications reads MapModification objects; each new object is registered under
			// its index first and deserialized second, the same order as every other reader here.
			ReadField[Utils.GetHash("MapModifications", "List<MapModification>")] = ReadField[Utils.GetHash(8883594753686542946, 4560138972763951899)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					MapModifications = null;
					return;
				}
				MapModifications = new List<MapModification>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						MapModifications.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							MapModifications.Add(ClassCreator.StaticObjects[staticID] as MapModification);
						}
						else
						{
							MapModifications.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							MapModifications.Add(br.GetReadObject(idx) as MapModification);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as MapModification;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						MapModifications.Add(obj);
					}
				}
				return;
			};
			// Cutscenes holds Cutscene entries. Calling this delegate twice on fresh streams
			// builds two separate lists; the second replaces the first in the static field.
			ReadField[Utils.GetHash("Cutscenes", "List<Cutscene>")] = ReadField[Utils.GetHash(7590633168336759199, 8743554594375902786)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					Cutscenes = null;
					return;
				}
				Cutscenes = new List<Cutscene>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						Cutscenes.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							Cutscenes.Add(ClassCreator.StaticObjects[staticID] as Cutscene);
						}
						else
						{
							Cutscenes.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							Cutscenes.Add(br.GetReadObject(idx) as Cutscene);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as Cutscene;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						Cutscenes.Add(obj);
					}
				}
				return;
			};
			// Music names both the field and its element type; in new List<Music>() it is the
			// type, and in Music.Add or Music = null it is the static field.
			ReadField[Utils.GetHash("Music", "List<Music>")] = ReadField[Utils.GetHash(5719036319695893601, 1107349979548610835)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					Music = null;
					return;
				}
				Music = new List<Music>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						Music.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							Music.Add(ClassCreator.StaticObjects[staticID] as Music);
						}
						else
						{
							Music.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							Music.Add(br.GetReadObject(idx) as Music);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as Music;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						Music.Add(obj);
					}
				}
				return;
			};
			// LootTables becomes List<LootTable>. A tag of -2 always costs eight extra bytes for
			// the ID, whether or not the lookup succeeds.
			ReadField[Utils.GetHash("LootTables", "List<LootTable>")] = ReadField[Utils.GetHash(4438915196660426702, 3285993763054757842)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					LootTables = null;
					return;
				}
				LootTables = new List<LootTable>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						LootTables.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							LootTables.Add(ClassCreator.StaticObjects[staticID] as LootTable);
						}
						else
						{
							LootTables.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							LootTables.Add(br.GetReadObject(idx) as LootTable);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as LootTable;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						LootTables.Add(obj);
					}
				}
				return;
			};
			// Items reads clItemType objects. The cached object returned for a known index is cast
			// to clItemType; a mismatch adds null but does not remove or change the cached entry
			// in br.
			ReadField[Utils.GetHash("Items", "List<clItemType>")] = ReadField[Utils.GetHash(2828909845129868676, 1405742100731796767)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					Items = null;
					return;
				}
				Items = new List<clItemType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						Items.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							Items.Add(ClassCreator.StaticObjects[staticID] as clItemType);
						}
						else
						{
							Items.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							Items.Add(br.GetReadObject(idx) as clItemType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as clItemType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						Items.Add(obj);
					}
				}
				return;
			};
			// ItemGroups holds clItemGroup elements. Element order is kept exactly as stored,
			// which matters for any code that indexes this list by position.
			ReadField[Utils.GetHash("ItemGroups", "List<clItemGroup>")] = ReadField[Utils.GetHash(4882551277059266994, 6719989662309351103)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					ItemGroups = null;
					return;
				}
				ItemGroups = new List<clItemGroup>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						ItemGroups.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							ItemGroups.Add(ClassCreator.StaticObjects[staticID] as clItemGroup);
						}
						else
						{
							ItemGroups.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							ItemGroups.Add(br.GetReadObject(idx) as clItemGroup);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as clItemGroup;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						ItemGroups.Add(obj);
					}
				}
				return;
			};
			// Food is read as List<FoodType>. Count 1, then tag -2 with an ID present in the
			// registry, adds the registry's FoodType after 16 bytes.
			ReadField[Utils.GetHash("Food", "List<FoodType>")] = ReadField[Utils.GetHash(5755221604770642754, 8061064388649543976)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					Food = null;
					return;
				}
				Food = new List<FoodType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						Food.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							Food.Add(ClassCreator.StaticObjects[staticID] as FoodType);
						}
						else
						{
							Food.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							Food.Add(br.GetReadObject(idx) as FoodType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as FoodType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						Food.Add(obj);
					}
				}
				return;
			};
			// UniqueCharacters holds CharacterID objects; the field name and element type differ,
			// and the casts go by CharacterID.
			ReadField[Utils.GetHash("UniqueCharacters", "List<CharacterID>")] = ReadField[Utils.GetHash(2043735324303237351, 2908426232523857212)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					UniqueCharacters = null;
					return;
				}
				UniqueCharacters = new List<CharacterID>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						UniqueCharacters.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							UniqueCharacters.Add(ClassCreator.StaticObjects[staticID] as CharacterID);
						}
						else
						{
							UniqueCharacters.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							UniqueCharacters.Add(br.GetReadObject(idx) as CharacterID);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as CharacterID;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						UniqueCharacters.Add(obj);
					}
				}
				return;
			};
			// FaceSubgroups becomes List<clFaceSubgroup>. The reader does not remove duplicates,
			// so the same subgroup may appear in several slots.
			ReadField[Utils.GetHash("FaceSubgroups", "List<clFaceSubgroup>")] = ReadField[Utils.GetHash(109000995719537402, 2252714418105572405)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					FaceSubgroups = null;
					return;
				}
				FaceSubgroups = new List<clFaceSubgroup>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						FaceSubgroups.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							FaceSubgroups.Add(ClassCreator.StaticObjects[staticID] as clFaceSubgroup);
						}
						else
						{
							FaceSubgroups.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							FaceSubgroups.Add(br.GetReadObject(idx) as clFaceSubgroup);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as clFaceSubgroup;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						FaceSubgroups.Add(obj);
					}
				}
				return;
			};
			// FaceParts reads clFacePart entries; a part first read inside another object's body,
			// for example a face group, is found here through ContainReadObject and reused as is.
			ReadField[Utils.GetHash("FaceParts", "List<clFacePart>")] = ReadField[Utils.GetHash(7981268764675299240, 7638995191707756206)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					FaceParts = null;
					return;
				}
				FaceParts = new List<clFacePart>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						FaceParts.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							FaceParts.Add(ClassCreator.StaticObjects[staticID] as clFacePart);
						}
						else
						{
							FaceParts.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							FaceParts.Add(br.GetReadObject(idx) as clFacePart);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as clFacePart;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						FaceParts.Add(obj);
					}
				}
				return;
			};
			// FaceGroups holds clFaceGroup objects. As in the Rooms reader, the list assignment
			// precedes element reads, so a face group's body that reads GameData.FaceGroups sees
			// the list under construction.
			ReadField[Utils.GetHash("FaceGroups", "List<clFaceGroup>")] = ReadField[Utils.GetHash(6648203274433601889, 3855971504962005847)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					FaceGroups = null;
					return;
				}
				FaceGroups = new List<clFaceGroup>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						FaceGroups.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							FaceGroups.Add(ClassCreator.StaticObjects[staticID] as clFaceGroup);
						}
						else
						{
							FaceGroups.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							FaceGroups.Add(br.GetReadObject(idx) as clFaceGroup);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as clFaceGroup;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						FaceGroups.Add(obj);
					}
				}
				return;
			};
			// FaceChanges becomes List<FaceChange>; every path through the element branches adds
			// exactly one entry per loop pass.
			ReadField[Utils.GetHash("FaceChanges", "List<FaceChange>")] = ReadField[Utils.GetHash(3392488300165054542, 2875857494914205074)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					FaceChanges = null;
					return;
				}
				FaceChanges = new List<FaceChange>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						FaceChanges.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							FaceChanges.Add(ClassCreator.StaticObjects[staticID] as FaceChange);
						}
						else
						{
							FaceChanges.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							FaceChanges.Add(br.GetReadObject(idx) as FaceChange);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as FaceChange;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						FaceChanges.Add(obj);
					}
				}
				return;
			};
			// CharacterNames reads clCharacterName objects. A count larger than the data actually
			// present leads to reads past the list, with whatever behavior ReadInt32 has at the
			// end of the stream.
			ReadField[Utils.GetHash("CharacterNames", "List<clCharacterName>")] = ReadField[Utils.GetHash(4053996885111709903, 8197170348905776678)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					CharacterNames = null;
					return;
				}
				CharacterNames = new List<clCharacterName>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						CharacterNames.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							CharacterNames.Add(ClassCreator.StaticObjects[staticID] as clCharacterName);
						}
						else
						{
							CharacterNames.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							CharacterNames.Add(br.GetReadObject(idx) as clCharacterName);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as clCharacterName;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						CharacterNames.Add(obj);
					}
				}
				return;
			};
			// Stats holds StatType elements. Indexes in br start empty only if br is fresh; an
			// index that an earlier field already registered resolves to that earlier object here.
			ReadField[Utils.GetHash("Stats", "List<StatType>")] = ReadField[Utils.GetHash(1088670319545557353, 8582659573457231557)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					Stats = null;
					return;
				}
				Stats = new List<StatType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						Stats.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							Stats.Add(ClassCreator.StaticObjects[staticID] as StatType);
						}
						else
						{
							Stats.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							Stats.Add(br.GetReadObject(idx) as StatType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as StatType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						Stats.Add(obj);
					}
				}
				return;
			};
			// NewCharacters becomes List<NewCharacter>. The delegate writes only to NewCharacters
			// and to br's object table, which are the only state it shares with other readers.
			ReadField[Utils.GetHash("NewCharacters", "List<NewCharacter>")] = ReadField[Utils.GetHash(1717372237914409526, 9067245051733694804)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					NewCharacters = null;
					return;
				}
				NewCharacters = new List<NewCharacter>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						NewCharacters.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							NewCharacters.Add(ClassCreator.StaticObjects[staticID] as NewCharacter);
						}
						else
						{
							NewCharacters.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							NewCharacters.Add(br.GetReadObject(idx) as NewCharacter);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as NewCharacter;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						NewCharacters.Add(obj);
					}
				}
				return;
			};
			// TraitRolls reads TraitRoll entries; a back-reference whose cached object is a
			// TraitRoll subclass passes the as cast unchanged.
			ReadField[Utils.GetHash("TraitRolls", "List<TraitRoll>")] = ReadField[Utils.GetHash(5180233930233685069, 3306736024008335001)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					TraitRolls = null;
					return;
				}
				TraitRolls = new List<TraitRoll>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						TraitRolls.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							TraitRolls.Add(ClassCreator.StaticObjects[staticID] as TraitRoll);
						}
						else
						{
							TraitRolls.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							TraitRolls.Add(br.GetReadObject(idx) as TraitRoll);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as TraitRoll;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						TraitRolls.Add(obj);
					}
				}
				return;
			};
			// Injuries is read as List<InjuryTrait>; the field name does not reveal the element
			// type, so the key string and casts are what bind them.
			ReadField[Utils.GetHash("Injuries", "List<InjuryTrait>")] = ReadField[Utils.GetHash(4570654821476024390, 2264811392412536929)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					Injuries = null;
					return;
				}
				Injuries = new List<InjuryTrait>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						Injuries.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							Injuries.Add(ClassCreator.StaticObjects[staticID] as InjuryTrait);
						}
						else
						{
							Injuries.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							Injuries.Add(br.GetReadObject(idx) as InjuryTrait);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as InjuryTrait;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						Injuries.Add(obj);
					}
				}
				return;
			};
			// DiseaseTraits holds DiseaseTrait objects. The -2 branch reads the ID as a signed
			// 64-bit value, and any non-zero value is a legal key to look up.
			ReadField[Utils.GetHash("DiseaseTraits", "List<DiseaseTrait>")] = ReadField[Utils.GetHash(1018331906510562184, 5053557008637239286)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					DiseaseTraits = null;
					return;
				}
				DiseaseTraits = new List<DiseaseTrait>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						DiseaseTraits.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							DiseaseTraits.Add(ClassCreator.StaticObjects[staticID] as DiseaseTrait);
						}
						else
						{
							DiseaseTraits.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							DiseaseTraits.Add(br.GetReadObject(idx) as DiseaseTrait);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as DiseaseTrait;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						DiseaseTraits.Add(obj);
					}
				}
				return;
			};
			// TraitProgression becomes List<ProgressionGroup>. The single name TraitProgression is
			// used for both the null reset and the new list, so no other field is touched.
			ReadField[Utils.GetHash("TraitProgression", "List<ProgressionGroup>")] = ReadField[Utils.GetHash(3456524563486285746, 934506499299020923)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					TraitProgression = null;
					return;
				}
				TraitProgression = new List<ProgressionGroup>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						TraitProgression.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							TraitProgression.Add(ClassCreator.StaticObjects[staticID] as ProgressionGroup);
						}
						else
						{
							TraitProgression.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							TraitProgression.Add(br.GetReadObject(idx) as ProgressionGroup);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as ProgressionGroup;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						TraitProgression.Add(obj);
					}
				}
				return;
			};
			// Conditions is declared as List<Trait>. Its numeric key's second number is shared
			// with PersonalTraits and FakeTraits, the other List<Trait> fields, so only the first
			// number tells the three apart.
			ReadField[Utils.GetHash("Conditions", "List<Trait>")] = ReadField[Utils.GetHash(8606305061947134603, 1126457751758280828)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					Conditions = null;
					return;
				}
				Conditions = new List<Trait>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						Conditions.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							Conditions.Add(ClassCreator.StaticObjects[staticID] as Trait);
						}
						else
						{
							Conditions.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							Conditions.Add(br.GetReadObject(idx) as Trait);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as Trait;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						Conditions.Add(obj);
					}
				}
				return;
			};
			// Dreams reads Dream entries. A null list from count -1 ends the call after four
			// bytes, so no element tags for this field follow in the stream.
			ReadField[Utils.GetHash("Dreams", "List<Dream>")] = ReadField[Utils.GetHash(8538256750992839377, 539863650379385751)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					Dreams = null;
					return;
				}
				Dreams = new List<Dream>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						Dreams.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							Dreams.Add(ClassCreator.StaticObjects[staticID] as Dream);
						}
						else
						{
							Dreams.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							Dreams.Add(br.GetReadObject(idx) as Dream);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as Dream;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						Dreams.Add(obj);
					}
				}
				return;
			};
			// HappyMoodSchemes holds MoodScheme objects and shares its numeric key's second number
			// with SadMoodSchemes, which declares the same element type.
			ReadField[Utils.GetHash("HappyMoodSchemes", "List<MoodScheme>")] = ReadField[Utils.GetHash(7459732138217359743, 398086765929457330)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					HappyMoodSchemes = null;
					return;
				}
				HappyMoodSchemes = new List<MoodScheme>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						HappyMoodSchemes.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							HappyMoodSchemes.Add(ClassCreator.StaticObjects[staticID] as MoodScheme);
						}
						else
						{
							HappyMoodSchemes.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							HappyMoodSchemes.Add(br.GetReadObject(idx) as MoodScheme);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as MoodScheme;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						HappyMoodSchemes.Add(obj);
					}
				}
				return;
			};
			// SadMoodSchemes fills its own list. A MoodScheme can appear in both mood-scheme lists
			// only as one shared instance, reached through a back-reference or a static ID.
			ReadField[Utils.GetHash("SadMoodSchemes", "List<MoodScheme>")] = ReadField[Utils.GetHash(7316011897902468816, 398086765929457330)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					SadMoodSchemes = null;
					return;
				}
				SadMoodSchemes = new List<MoodScheme>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						SadMoodSchemes.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							SadMoodSchemes.Add(ClassCreator.StaticObjects[staticID] as MoodScheme);
						}
						else
						{
							SadMoodSchemes.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							SadMoodSchemes.Add(br.GetReadObject(idx) as MoodScheme);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as MoodScheme;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						SadMoodSchemes.Add(obj);
					}
				}
				return;
			};
			// MoodTraits is read as List<MoodTrait>; NegativeMoodTraits and InspirationTraits use
			// the same second number in their numeric keys, since they declare the same element
			// type.
			ReadField[Utils.GetHash("MoodTraits", "List<MoodTrait>")] = ReadField[Utils.GetHash(6307498967835970966, 6307498877859760945)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					MoodTraits = null;
					return;
				}
				MoodTraits = new List<MoodTrait>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						MoodTraits.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							MoodTraits.Add(ClassCreator.StaticObjects[staticID] as MoodTrait);
						}
						else
						{
							MoodTraits.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							MoodTraits.Add(br.GetReadObject(idx) as MoodTrait);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as MoodTrait;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						MoodTraits.Add(obj);
					}
				}
				return;
			};
			// PersonalTraits holds Trait elements; a Trait subclass named in the stream, such as
			// one of the more specific trait types, still passes the as cast.
			ReadField[Utils.GetHash("PersonalTraits", "List<Trait>")] = ReadField[Utils.GetHash(4436967907846648080, 1126457751758280828)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					PersonalTraits = null;
					return;
				}
				PersonalTraits = new List<Trait>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						PersonalTraits.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							PersonalTraits.Add(ClassCreator.StaticObjects[staticID] as Trait);
						}
						else
						{
							PersonalTraits.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							PersonalTraits.Add(br.GetReadObject(idx) as Trait);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as Trait;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						PersonalTraits.Add(obj);
					}
				}
				return;
			};
			// TraitGroups becomes List<TraitGroup>. The two halves of its numeric key differ,
			// unlike the repeated second halves seen among fields of the same list type.
			ReadField[Utils.GetHash("TraitGroups", "List<TraitGroup>")] = ReadField[Utils.GetHash(2275279774840633319, 2275279621849198821)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					TraitGroups = null;
					return;
				}
				TraitGroups = new List<TraitGroup>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						TraitGroups.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							TraitGroups.Add(ClassCreator.StaticObjects[staticID] as TraitGroup);
						}
						else
						{
							TraitGroups.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							TraitGroups.Add(br.GetReadObject(idx) as TraitGroup);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as TraitGroup;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						TraitGroups.Add(obj);
					}
				}
				return;
			};
			// FakeTraits reads Trait objects into its own list; sharing a declared type with
			// Conditions and PersonalTraits does not link the lists' contents.
			ReadField[Utils.GetHash("FakeTraits", "List<Trait>")] = ReadField[Utils.GetHash(6764744861552929951, 1126457751758280828)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					FakeTraits = null;
					return;
				}
				FakeTraits = new List<Trait>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						FakeTraits.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							FakeTraits.Add(ClassCreator.StaticObjects[staticID] as Trait);
						}
						else
						{
							FakeTraits.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							FakeTraits.Add(br.GetReadObject(idx) as Trait);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as Trait;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						FakeTraits.Add(obj);
					}
				}
				return;
			};
			// DrivingForces holds DrivingForce entries. Each first-occurrence element costs its
			// four-byte index, then its type name, then whatever its body reads.
			ReadField[Utils.GetHash("DrivingForces", "List<DrivingForce>")] = ReadField[Utils.GetHash(8515235412015469505, 7434365836770562037)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					DrivingForces = null;
					return;
				}
				DrivingForces = new List<DrivingForce>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						DrivingForces.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							DrivingForces.Add(ClassCreator.StaticObjects[staticID] as DrivingForce);
						}
						else
						{
							DrivingForces.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							DrivingForces.Add(br.GetReadObject(idx) as DrivingForce);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as DrivingForce;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						DrivingForces.Add(obj);
					}
				}
				return;
			};
			// Essences becomes List<Essence>; a null obj from an unresolved type name leaves a
			// null slot and does not end the loop.
			ReadField[Utils.GetHash("Essences", "List<Essence>")] = ReadField[Utils.GetHash(9129946519934567542, 7977024634484912820)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					Essences = null;
					return;
				}
				Essences = new List<Essence>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						Essences.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							Essences.Add(ClassCreator.StaticObjects[staticID] as Essence);
						}
						else
						{
							Essences.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							Essences.Add(br.GetReadObject(idx) as Essence);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as Essence;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						Essences.Add(obj);
					}
				}
				return;
			};
			// PoisonTraits reads PoisonTrait objects. The loop runs cnt times no matter which
			// branches are taken, so the final count equals the stored value.
			ReadField[Utils.GetHash("PoisonTraits", "List<PoisonTrait>")] = ReadField[Utils.GetHash(3412807140543957848, 5718649901891061194)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					PoisonTraits = null;
					return;
				}
				PoisonTraits = new List<PoisonTrait>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						PoisonTraits.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							PoisonTraits.Add(ClassCreator.StaticObjects[staticID] as PoisonTrait);
						}
						else
						{
							PoisonTraits.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							PoisonTraits.Add(br.GetReadObject(idx) as PoisonTrait);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as PoisonTrait;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						PoisonTraits.Add(obj);
					}
				}
				return;
			};
			// NegativeMoodTraits holds MoodTrait elements, matching MoodTraits and
			// InspirationTraits; a mood trait shared among them arrives here as a back-reference
			// in br or a static ID.
			ReadField[Utils.GetHash("NegativeMoodTraits", "List<MoodTrait>")] = ReadField[Utils.GetHash(4611372779483509272, 6307498877859760945)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					NegativeMoodTraits = null;
					return;
				}
				NegativeMoodTraits = new List<MoodTrait>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						NegativeMoodTraits.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							NegativeMoodTraits.Add(ClassCreator.StaticObjects[staticID] as MoodTrait);
						}
						else
						{
							NegativeMoodTraits.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							NegativeMoodTraits.Add(br.GetReadObject(idx) as MoodTrait);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as MoodTrait;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						NegativeMoodTraits.Add(obj);
					}
				}
				return;
			};
			// InspirationTraits becomes List<MoodTrait>. The key pair routes to this delegate
			// alone, even though two other fields declare the same element type.
			ReadField[Utils.GetHash("InspirationTraits", "List<MoodTrait>")] = ReadField[Utils.GetHash(1729069148442801841, 6307498877859760945)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					InspirationTraits = null;
					return;
				}
				InspirationTraits = new List<MoodTrait>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						InspirationTraits.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							InspirationTraits.Add(ClassCreator.StaticObjects[staticID] as MoodTrait);
						}
						else
						{
							InspirationTraits.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							InspirationTraits.Add(br.GetReadObject(idx) as MoodTrait);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as MoodTrait;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						InspirationTraits.Add(obj);
					}
				}
				return;
			};
			// Stories reads Story objects. Stories nested in other stored objects may already sit
			// in br's table by the time this list is read, and are then reused here.
			ReadField[Utils.GetHash("Stories", "List<Story>")] = ReadField[Utils.GetHash(2096770095501199306, 4546721676578172484)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					Stories = null;
					return;
				}
				Stories = new List<Story>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						Stories.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							Stories.Add(ClassCreator.StaticObjects[staticID] as Story);
						}
						else
						{
							Stories.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							Stories.Add(br.GetReadObject(idx) as Story);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as Story;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						Stories.Add(obj);
					}
				}
				return;
			};
			// StoryLines holds StoryLine entries; the previous list is replaced once the count is
			// known and is not -1.
			ReadField[Utils.GetHash("StoryLines", "List<StoryLine>")] = ReadField[Utils.GetHash(1015906472393100370, 5627585779296547134)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					StoryLines = null;
					return;
				}
				StoryLines = new List<StoryLine>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						StoryLines.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							StoryLines.Add(ClassCreator.StaticObjects[staticID] as StoryLine);
						}
						else
						{
							StoryLines.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							StoryLines.Add(br.GetReadObject(idx) as StoryLine);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as StoryLine;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						StoryLines.Add(obj);
					}
				}
				return;
			};
			// DialogueLines is read as List<CharacterLine>; the field and element names differ,
			// and only CharacterLine instances fill slots.
			ReadField[Utils.GetHash("DialogueLines", "List<CharacterLine>")] = ReadField[Utils.GetHash(3393808450856347941, 8870184380853833821)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					DialogueLines = null;
					return;
				}
				DialogueLines = new List<CharacterLine>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						DialogueLines.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							DialogueLines.Add(ClassCreator.StaticObjects[staticID] as CharacterLine);
						}
						else
						{
							DialogueLines.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							DialogueLines.Add(br.GetReadObject(idx) as CharacterLine);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as CharacterLine;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						DialogueLines.Add(obj);
					}
				}
				return;
			};
			// NPCLines becomes List<NPCLine>. A back-reference to an index that br has not
			// registered yet is not a back-reference; the code then expects a type name next.
			ReadField[Utils.GetHash("NPCLines", "List<NPCLine>")] = ReadField[Utils.GetHash(4490713824009319376, 4058366909450743086)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					NPCLines = null;
					return;
				}
				NPCLines = new List<NPCLine>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						NPCLines.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							NPCLines.Add(ClassCreator.StaticObjects[staticID] as NPCLine);
						}
						else
						{
							NPCLines.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							NPCLines.Add(br.GetReadObject(idx) as NPCLine);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as NPCLine;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						NPCLines.Add(obj);
					}
				}
				return;
			};
			// ActionLines holds ActionLine elements. Slot contents are references, so editing an
			// ActionLine reached through this list also changes it wherever else that instance is
			// held.
			ReadField[Utils.GetHash("ActionLines", "List<ActionLine>")] = ReadField[Utils.GetHash(6636412066351732349, 7573160503195913837)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					ActionLines = null;
					return;
				}
				ActionLines = new List<ActionLine>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						ActionLines.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							ActionLines.Add(ClassCreator.StaticObjects[staticID] as ActionLine);
						}
						else
						{
							ActionLines.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							ActionLines.Add(br.GetReadObject(idx) as ActionLine);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as ActionLine;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						ActionLines.Add(obj);
					}
				}
				return;
			};
			// StoryChoices reads ChoiceLine objects; the name StoryChoices appears only as the
			// field, while ChoiceLine governs casts and creation.
			ReadField[Utils.GetHash("StoryChoices", "List<ChoiceLine>")] = ReadField[Utils.GetHash(4558329976327483303, 1736476607050334470)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					StoryChoices = null;
					return;
				}
				StoryChoices = new List<ChoiceLine>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						StoryChoices.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							StoryChoices.Add(ClassCreator.StaticObjects[staticID] as ChoiceLine);
						}
						else
						{
							StoryChoices.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							StoryChoices.Add(br.GetReadObject(idx) as ChoiceLine);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as ChoiceLine;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						StoryChoices.Add(obj);
					}
				}
				return;
			};
			// Script is both the field and its element type. Script.Add targets the static list,
			// while as Script and new List<Script>() use the type; C# chooses between them by
			// context.
			ReadField[Utils.GetHash("Script", "List<Script>")] = ReadField[Utils.GetHash(8886537739684729568, 2977815107830207293)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					Script = null;
					return;
				}
				Script = new List<Script>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						Script.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							Script.Add(ClassCreator.StaticObjects[staticID] as Script);
						}
						else
						{
							Script.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							Script.Add(br.GetReadObject(idx) as Script);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as Script;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						Script.Add(obj);
					}
				}
				return;
			};
			// StoryMarkers becomes List<StoryMarker>. For count 0 the call reads four bytes and
			// leaves an empty, non-null list.
			ReadField[Utils.GetHash("StoryMarkers", "List<StoryMarker>")] = ReadField[Utils.GetHash(4402614800908216615, 655611949744305671)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					StoryMarkers = null;
					return;
				}
				StoryMarkers = new List<StoryMarker>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						StoryMarkers.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							StoryMarkers.Add(ClassCreator.StaticObjects[staticID] as StoryMarker);
						}
						else
						{
							StoryMarkers.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							StoryMarkers.Add(br.GetReadObject(idx) as StoryMarker);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as StoryMarker;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						StoryMarkers.Add(obj);
					}
				}
				return;
			};
			// TimerMarkers holds TimerMarker objects; each branch of the element loop leaves the
			// stream positioned at the next element's tag.
			ReadField[Utils.GetHash("TimerMarkers", "List<TimerMarker>")] = ReadField[Utils.GetHash(5646167916211835354, 5339356205917847011)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					TimerMarkers = null;
					return;
				}
				TimerMarkers = new List<TimerMarker>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						TimerMarkers.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							TimerMarkers.Add(ClassCreator.StaticObjects[staticID] as TimerMarker);
						}
						else
						{
							TimerMarkers.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							TimerMarkers.Add(br.GetReadObject(idx) as TimerMarker);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as TimerMarker;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						TimerMarkers.Add(obj);
					}
				}
				return;
			};
			// LinesWithAlternative is read as List<LineChooser>; a LineChooser's own body, read by
			// DeserializeBinVersionSafe, can register further lines in br that later lists reach
			// as back-references.
			ReadField[Utils.GetHash("LinesWithAlternative", "List<LineChooser>")] = ReadField[Utils.GetHash(4550683968441369363, 4186441628640272803)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					LinesWithAlternative = null;
					return;
				}
				LinesWithAlternative = new List<LineChooser>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						LinesWithAlternative.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							LinesWithAlternative.Add(ClassCreator.StaticObjects[staticID] as LineChooser);
						}
						else
						{
							LinesWithAlternative.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							LinesWithAlternative.Add(br.GetReadObject(idx) as LineChooser);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as LineChooser;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						LinesWithAlternative.Add(obj);
					}
				}
				return;
			};
			// Colors becomes List<clColor>. The static-ID branch lets a stream refer to colors
			// held in ClassCreator.StaticObjects without storing them again.
			ReadField[Utils.GetHash("Colors", "List<clColor>")] = ReadField[Utils.GetHash(3910014730770311372, 4810734650869679639)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					Colors = null;
					return;
				}
				Colors = new List<clColor>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						Colors.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							Colors.Add(ClassCreator.StaticObjects[staticID] as clColor);
						}
						else
						{
							Colors.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							Colors.Add(br.GetReadObject(idx) as clColor);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as clColor;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						Colors.Add(obj);
					}
				}
				return;
			};
			// ColorTypes reads clColorType entries; an ID of 0 under tag -2 always gives null
			// here, since the registry is not consulted for it.
			ReadField[Utils.GetHash("ColorTypes", "List<clColorType>")] = ReadField[Utils.GetHash(6918421090656886427, 36920856341652507)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					ColorTypes = null;
					return;
				}
				ColorTypes = new List<clColorType>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						ColorTypes.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							ColorTypes.Add(ClassCreator.StaticObjects[staticID] as clColorType);
						}
						else
						{
							ColorTypes.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							ColorTypes.Add(br.GetReadObject(idx) as clColorType);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as clColorType;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						ColorTypes.Add(obj);
					}
				}
				return;
			};
			// AssetLists holds AssetList objects and is the last entry registered. After this line
			// the constructor ends, and ReadField contains two keys for each field handled above.
			ReadField[Utils.GetHash("AssetLists", "List<AssetList>")] = ReadField[Utils.GetHash(7453314057924376190, 6300392477098635871)] = (GBufferReader br) =>
			{
				int idx = 0;
				int cnt = 0;
				cnt = br.ReadInt32();
				if (cnt == -1)
				{
					AssetLists = null;
					return;
				}
				AssetLists = new List<AssetList>();
				for (int i = 0; i < cnt; ++i)
				{
					idx = br.ReadInt32();
					if (idx == -1)
					{
						AssetLists.Add(null);
					}
					else if (idx == -2)
					{
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							AssetLists.Add(ClassCreator.StaticObjects[staticID] as AssetList);
						}
						else
						{
							AssetLists.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(idx))
						{
							AssetLists.Add(br.GetReadObject(idx) as AssetList);
							continue;
						}
						var obj = ClassCreator.Create(br.ReadString()) as AssetList;
						if (obj != null)
						{
							br.AddToReadObject(idx, obj);
							obj.DeserializeBinVersionSafe(br);
						}
						AssetLists.Add(obj);
					}
				}
				return;
			};
		}
	}
}
