/*
 * Holds one game's state (campaign, map, party, characters, quests, season, spells, settings,
 * score, markers) and converts it to and from positional binary, keyed binary, a packed dictionary
 * list, FSItem text and GString text. Each route writes a child as null, as a static ID resolved
 * through ClassCreator.StaticObjects, as a back-reference to an object already handled in that
 * pass, or as a full nested body, so a shared object is written once. The writer and reader of
 * each pair must visit fields alike, and the keyed binary reader dispatches through the static
 * ReadField table instead. LoadMod and InitMod merge mod data into a live Game. The binary, pack
 * and GString readers end with OnAfterDeserialize, which supplies a missing CurrentSeason.
 */
using System;
using System.Collections.Generic;
using System.IO;



namespace LogicEngine
{
	/// <summary>
	/// Each instance has three identities, each used by different routes: Game_ObjectID for
	/// registered statics, HashID for binary back-references, and GetHashCode for the text formats'
	/// ObjSet and Hash values. Pack_ID and Pack_Num add a fourth that is valid only within one pack
	/// pass.
	/// </summary>
	public class Game : IPackable, IClonable
	{
		//-------------------------------------
		public static Action<Game> OnObjectCreated;
		//-------------------------------------
		public int   Pack_Num;
		/// <summary>
		/// Pack bookkeeping. Pack_ID holds the ID of the last pack pass that emitted this Game, and
		/// Pack_Num holds its entry number in that pass's list. A second visit in the same pass
		/// returns "Game#" plus Pack_Num instead of adding another entry.
		/// </summary>
		public long  Pack_ID;
		public Game PrototypeObject;
		/// <summary>
		/// Static object ID, zero unless set; Deserialize sets it when isStatic is true. Pack
		/// treats a nonzero value that is also present in ClassCreator.StaticObjects as a reference
		/// and does not write this Game's body.
		/// </summary>
		public long Game_ObjectID;
		//-------------------------------------

		public string EditorObjectName { get; set; }

		/// <summary>
		/// Read-only view of Game_ObjectID. The serializers here read the same-named property on
		/// every child to choose between a static reference and a full body.
		/// </summary>
		public long Static_ObjectID
		{
			get { return Game_ObjectID; }
		}

		/// <summary>
		/// A reader for one field of the keyed binary format. It must consume exactly that field's
		/// payload from br and store the result on obj, because the caller seeks past the payload
		/// only when no reader matched.
		/// </summary>
		private delegate void DReadGameField(GBufferReader br, Game obj);
		/// <summary>
		/// Keyed-format readers, filled once by the static constructor. Each field's reader is
		/// stored twice, under the numeric-pair hash and under the name/type hash, so
		/// DeserializeFieldVersionSafe can fall back from the first key to the second.
		/// </summary>
		private static Dictionary<string, DReadGameField> ReadField;


		
		
				/// <summary>
				/// Spire, the four lists, KnownSpells, ScoreContainer and MarkerSystem start as new
				/// instances. Campaign, Map, PlayerParty, CurrentSeason and GameSettings start null
				/// until a load or assignment fills them.
				/// </summary>
				public Campaign Campaign;
		
				public HexMap Map;
		
				public Spire Spire = new Spire();
		
				/// <summary>
				/// Characters and Dead are independent lists of the same type. A Character held by
				/// both is written in full once, and the second occurrence is written as a
				/// back-reference by HashID, hash or pack number, depending on the route.
				/// </summary>
				public clList<Character> Characters = new clList<Character>();
		
				public MovingParty PlayerParty;
		
				public clList<Character> Dead = new clList<Character>();
		
				public clList<QuestGoal> Quests = new clList<QuestGoal>();
		
				public List<QuestGoal> CompletedQuests = new List<QuestGoal>();
		
		/// <summary>
		/// Every loader here assigns Round through this setter: DeserializeBin, the keyed Round
		/// reader, UnPack, Load, LoadMod, Deserialize, CopyFrom, Clear and the copy constructor. A
		/// handler attached before a load therefore sees the load as a round change.
		/// </summary>
		public int Round { get { return f_Round;} 
		// The old value is captured before the store, so the handler gets both values while
		// f_Round already holds the new one. There is no equality test: setting 5 over 5 still
		// calls OnRoundChanged(this, 5, 5), and reading 5 into a new Game calls it with (this, 1,
		// 5).
		set { int first = f_Round; f_Round = value; 
		
						if(OnRoundChanged != null)
						{
							OnRoundChanged.Invoke(this,first,value);
						}
		
		} }
		/// <summary>
		/// Per-instance callback. Neither CopyFrom nor the copy constructor copies it, so a clone
		/// starts without one.
		/// </summary>
		public DCBAction<Game, int, int>   OnRoundChanged;
		
				public CurrentSeason CurrentSeason;
		
				public List<SpellType> KnownSpells = new List<SpellType>();
		
				/// <summary>
				/// Empty by default. Pack and Save omit it when it is null or empty, CalcMaxSize
				/// counts it whenever it differs from "", and both binary writers always write it.
				/// </summary>
				public string Version = "";
		
				public Settings GameSettings;
		
				public ScoreContainer ScoreContainer = new ScoreContainer();
		
				public MarkerSystem MarkerSystem = new MarkerSystem();

		/// <summary>
		/// Backing store for Round. A new Game starts at 1, while Clear sets 0, the value that Save
		/// and CalcMaxSize treat as no round at all.
		/// </summary>
		private int f_Round = 1;
		/// <summary>
		/// Binary back-reference identity; zero means no hash has been assigned yet.
		/// </summary>
		private int hashID = 0;
		
		/// <summary>
		/// Returns the identity that a parent's binary writer uses to write this Game once and
		/// refer to it afterwards. The parameterless constructor sets it at once; the copy
		/// constructor leaves it zero, so a clone gets ClassCreator.NewHash on its first read here.
		/// </summary>
		public int HashID
		{
			get
			{
				if (hashID == 0)
					System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}

		/// <summary>
		/// Builds ReadField once per process. Each entry's first key, Utils.GetHash of two numbers,
		/// is the key that SerializeBinVersionSafe writes first; the second key, the hash of the
		/// field and type names, is the key it writes second. Both pairs must stay identical to the
		/// writer's, or the reader looks fields up under keys no stream contains.
		/// </summary>
		static Game()
		{
			ReadField = new Dictionary<string, DReadGameField>();

			// Decodes one reference the way the keyed writer encodes it. -1 means null. -2 is
			// followed by an Int64 static ID. An index already seen by this reader returns that
			// instance. Any other index is followed by a type name and a body.
			ReadField[Utils.GetHash("Campaign","Campaign")] = ReadField[Utils.GetHash(6785199513796759372,2173513467837958737)] = new DReadGameField((br, obj) =>
			{
				// The leading Int32 is either a reserved marker or the HashID that the writer
				// emitted for the object.
				int typeIndex = br.ReadInt32();
				if(typeIndex == -1)
					obj.Campaign = null;
				else
				if(typeIndex == -2)
				{
					Int64 staticID = br.ReadInt64();
					// An ID of 0 is never looked up, and an ID missing from StaticObjects yields
					// null rather than an exception, so a stream naming a static object this
					// process has not registered still loads.
					if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						obj.Campaign = (Campaign)ClassCreator.StaticObjects[staticID];
					else
						obj.Campaign = null;
				}
				else
				if(br.ContainReadObject(typeIndex))
				{
					// An index met earlier anywhere in this reader returns the very same instance,
					// which is how shared references come back as one object.
					obj.Campaign = (Campaign)br.GetReadObject(typeIndex);
				}
				else
				{
					// The type name is the tag that the nested object's own writer emits first,
					// and Create instantiates by it. When the as-cast yields null,
					// DeserializeBinVersionSafe is not called for this field.
					obj.Campaign = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.Campaign;
					if(obj.Campaign != null)
					{
						// The instance is registered under its index before its body is read, so a
						// reference back to it from inside that body resolves to this object
						// instead of creating another.
						br.AddToReadObject(typeIndex, obj.Campaign);
						// Nested bodies in this format are read with DeserializeBinVersionSafe as
						// well, matching the writer, which calls SerializeBinVersionSafe on
						// children.
						obj.Campaign.DeserializeBinVersionSafe(br);
					}
				}
			});

			// Same reference decoding as Campaign, cast to HexMap.
			ReadField[Utils.GetHash("Map","HexMap")] = ReadField[Utils.GetHash(7717696457138419137,8582387650018063839)] = new DReadGameField((br, obj) =>
			{
				int typeIndex = br.ReadInt32();
				if(typeIndex == -1)
					obj.Map = null;
				else
				if(typeIndex == -2)
				{
					Int64 staticID = br.ReadInt64();
					if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						obj.Map = (HexMap)ClassCreator.StaticObjects[staticID];
					else
						obj.Map = null;
				}
				else
				if(br.ContainReadObject(typeIndex))
				{
					obj.Map = (HexMap)br.GetReadObject(typeIndex);
				}
				else
				{
					obj.Map = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.HexMap;
					if(obj.Map != null)
					{
						br.AddToReadObject(typeIndex, obj.Map);
						obj.Map.DeserializeBinVersionSafe(br);
					}
				}
			});

			// Spire, like ScoreContainer and MarkerSystem, starts non-null, so an encoded -1 here
			// replaces the default instance with null.
			ReadField[Utils.GetHash("Spire","Spire")] = ReadField[Utils.GetHash(7141516215742544596,3418044484599113100)] = new DReadGameField((br, obj) =>
			{
				int typeIndex = br.ReadInt32();
				if(typeIndex == -1)
					obj.Spire = null;
				else
				if(typeIndex == -2)
				{
					Int64 staticID = br.ReadInt64();
					if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						obj.Spire = (Spire)ClassCreator.StaticObjects[staticID];
					else
						obj.Spire = null;
				}
				else
				if(br.ContainReadObject(typeIndex))
				{
					obj.Spire = (Spire)br.GetReadObject(typeIndex);
				}
				else
				{
					obj.Spire = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.Spire;
					if(obj.Spire != null)
					{
						br.AddToReadObject(typeIndex, obj.Spire);
						obj.Spire.DeserializeBinVersionSafe(br);
					}
				}
			});

			// A list field begins with a count. -1 makes the list itself null; otherwise a fresh
			// clList receives count references, each decoded like a single object field. Example:
			// a count of 2 followed by -1 and by -2 with a registered ID yields [null, that
			// Character]; with an unregistered ID it yields [null, null].
			ReadField[Utils.GetHash("Characters","clList<Character>")] = ReadField[Utils.GetHash(6565116961196829697,1088662511630555345)] = new DReadGameField((br, obj) =>
			{
				int count = br.ReadInt32();
				if(count == -1)
				{
					obj.Characters = null;
					return;
				}
				// Always a new list, so any Characters held before the load are dropped, not
				// merged.
				obj.Characters = new clList<Character>();
				for(int i = 0; i < count; i++)
				{
					int typeIndex = br.ReadInt32();
					if(typeIndex == -1)
						obj.Characters.Add(null);
					else
					if(typeIndex == -2)
					{
						Int64 staticID = br.ReadInt64();
						if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							obj.Characters.Add((Character)ClassCreator.StaticObjects[staticID]);
						else
							obj.Characters.Add(null);
					}
					else
					if(br.ContainReadObject(typeIndex))
					{
						obj.Characters.Add((Character)br.GetReadObject(typeIndex));
					}
					else
					{
						Character insItem = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.Character;
						if(insItem != null)
						{
							br.AddToReadObject(typeIndex, insItem);
							insItem.DeserializeBinVersionSafe(br);
						}
						// The element is added even when Create gave null, which keeps positions
						// in step with the stored count.
						obj.Characters.Add(insItem);
					}
				}
			});

			// Cast to MovingParty, the declared type of PlayerParty.
			ReadField[Utils.GetHash("PlayerParty","MovingParty")] = ReadField[Utils.GetHash(9093555386404983300,3121554519486821892)] = new DReadGameField((br, obj) =>
			{
				int typeIndex = br.ReadInt32();
				if(typeIndex == -1)
					obj.PlayerParty = null;
				else
				if(typeIndex == -2)
				{
					Int64 staticID = br.ReadInt64();
					if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						obj.PlayerParty = (MovingParty)ClassCreator.StaticObjects[staticID];
					else
						obj.PlayerParty = null;
				}
				else
				if(br.ContainReadObject(typeIndex))
				{
					obj.PlayerParty = (MovingParty)br.GetReadObject(typeIndex);
				}
				else
				{
					obj.PlayerParty = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.MovingParty;
					if(obj.PlayerParty != null)
					{
						br.AddToReadObject(typeIndex, obj.PlayerParty);
						obj.PlayerParty.DeserializeBinVersionSafe(br);
					}
				}
			});

			// Same list encoding as Characters. A Character already read through Characters
			// arrives here as a known index and is shared, not rebuilt.
			ReadField[Utils.GetHash("Dead","clList<Character>")] = ReadField[Utils.GetHash(6565117028607684293,1088662511630555345)] = new DReadGameField((br, obj) =>
			{
				int count = br.ReadInt32();
				if(count == -1)
				{
					obj.Dead = null;
					return;
				}
				obj.Dead = new clList<Character>();
				for(int i = 0; i < count; i++)
				{
					int typeIndex = br.ReadInt32();
					if(typeIndex == -1)
						obj.Dead.Add(null);
					else
					if(typeIndex == -2)
					{
						Int64 staticID = br.ReadInt64();
						if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							obj.Dead.Add((Character)ClassCreator.StaticObjects[staticID]);
						else
							obj.Dead.Add(null);
					}
					else
					if(br.ContainReadObject(typeIndex))
					{
						obj.Dead.Add((Character)br.GetReadObject(typeIndex));
					}
					else
					{
						Character insItem = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.Character;
						if(insItem != null)
						{
							br.AddToReadObject(typeIndex, insItem);
							insItem.DeserializeBinVersionSafe(br);
						}
						obj.Dead.Add(insItem);
					}
				}
			});

			// Quests and CompletedQuests hold the same element type; a QuestGoal stored in both
			// lists comes back as one instance through the index lookup.
			ReadField[Utils.GetHash("Quests","clList<QuestGoal>")] = ReadField[Utils.GetHash(6643765468601922656,3320872544814306387)] = new DReadGameField((br, obj) =>
			{
				int count = br.ReadInt32();
				if(count == -1)
				{
					obj.Quests = null;
					return;
				}
				obj.Quests = new clList<QuestGoal>();
				for(int i = 0; i < count; i++)
				{
					int typeIndex = br.ReadInt32();
					if(typeIndex == -1)
						obj.Quests.Add(null);
					else
					if(typeIndex == -2)
					{
						Int64 staticID = br.ReadInt64();
						if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							obj.Quests.Add((QuestGoal)ClassCreator.StaticObjects[staticID]);
						else
							obj.Quests.Add(null);
					}
					else
					if(br.ContainReadObject(typeIndex))
					{
						obj.Quests.Add((QuestGoal)br.GetReadObject(typeIndex));
					}
					else
					{
						QuestGoal insItem = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.QuestGoal;
						if(insItem != null)
						{
							br.AddToReadObject(typeIndex, insItem);
							insItem.DeserializeBinVersionSafe(br);
						}
						obj.Quests.Add(insItem);
					}
				}
			});

			// Built as a plain List, not a clList, to match the field's declared type.
			ReadField[Utils.GetHash("CompletedQuests","List<QuestGoal>")] = ReadField[Utils.GetHash(1601871281924467137,3320872544814306387)] = new DReadGameField((br, obj) =>
			{
				int count = br.ReadInt32();
				if(count == -1)
				{
					obj.CompletedQuests = null;
					return;
				}
				obj.CompletedQuests = new List<QuestGoal>();
				for(int i = 0; i < count; i++)
				{
					int typeIndex = br.ReadInt32();
					if(typeIndex == -1)
						obj.CompletedQuests.Add(null);
					else
					if(typeIndex == -2)
					{
						Int64 staticID = br.ReadInt64();
						if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							obj.CompletedQuests.Add((QuestGoal)ClassCreator.StaticObjects[staticID]);
						else
							obj.CompletedQuests.Add(null);
					}
					else
					if(br.ContainReadObject(typeIndex))
					{
						obj.CompletedQuests.Add((QuestGoal)br.GetReadObject(typeIndex));
					}
					else
					{
						QuestGoal insItem = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.QuestGoal;
						if(insItem != null)
						{
							br.AddToReadObject(typeIndex, insItem);
							insItem.DeserializeBinVersionSafe(br);
						}
						obj.CompletedQuests.Add(insItem);
					}
				}
			});

			// Round is stored as a bare Int32 with no reference marker.
			ReadField[Utils.GetHash("Round","int")] = ReadField[Utils.GetHash(7443851503200584614,1)] = new DReadGameField((br, obj) =>
			{
				obj.Round = br.ReadInt32();
			});

			// If this decodes to null, the OnAfterDeserialize call that
			// DeserializeFieldVersionSafe makes right after the field replaces it with a generated
			// season.
			ReadField[Utils.GetHash("CurrentSeason","CurrentSeason")] = ReadField[Utils.GetHash(7435910564322321026,6865415848832794209)] = new DReadGameField((br, obj) =>
			{
				int typeIndex = br.ReadInt32();
				if(typeIndex == -1)
					obj.CurrentSeason = null;
				else
				if(typeIndex == -2)
				{
					Int64 staticID = br.ReadInt64();
					if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						obj.CurrentSeason = (CurrentSeason)ClassCreator.StaticObjects[staticID];
					else
						obj.CurrentSeason = null;
				}
				else
				if(br.ContainReadObject(typeIndex))
				{
					obj.CurrentSeason = (CurrentSeason)br.GetReadObject(typeIndex);
				}
				else
				{
					obj.CurrentSeason = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.CurrentSeason;
					if(obj.CurrentSeason != null)
					{
						br.AddToReadObject(typeIndex, obj.CurrentSeason);
						obj.CurrentSeason.DeserializeBinVersionSafe(br);
					}
				}
			});

			// A SpellType registered as static is shared from ClassCreator.StaticObjects instead
			// of being rebuilt, so every Game loaded in this process points at the same spell
			// object.
			ReadField[Utils.GetHash("KnownSpells","List<SpellType>")] = ReadField[Utils.GetHash(2192377835006555087,7313750913502808668)] = new DReadGameField((br, obj) =>
			{
				int count = br.ReadInt32();
				if(count == -1)
				{
					obj.KnownSpells = null;
					return;
				}
				obj.KnownSpells = new List<SpellType>();
				for(int i = 0; i < count; i++)
				{
					int typeIndex = br.ReadInt32();
					if(typeIndex == -1)
						obj.KnownSpells.Add(null);
					else
					if(typeIndex == -2)
					{
						Int64 staticID = br.ReadInt64();
						if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							obj.KnownSpells.Add((SpellType)ClassCreator.StaticObjects[staticID]);
						else
							obj.KnownSpells.Add(null);
					}
					else
					if(br.ContainReadObject(typeIndex))
					{
						obj.KnownSpells.Add((SpellType)br.GetReadObject(typeIndex));
					}
					else
					{
						SpellType insItem = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.SpellType;
						if(insItem != null)
						{
							br.AddToReadObject(typeIndex, insItem);
							insItem.DeserializeBinVersionSafe(br);
						}
						obj.KnownSpells.Add(insItem);
					}
				}
			});

			// Read directly with ReadString. SerializeBinVersionSafe always writes this field,
			// even when Version is empty.
			ReadField[Utils.GetHash("Version","string")] = ReadField[Utils.GetHash(1093281669248586184,4)] = new DReadGameField((br, obj) =>
			{
				obj.Version = br.ReadString();
			});

			// GameSettings starts null on a new Game, so an encoded -1 changes nothing there.
			ReadField[Utils.GetHash("GameSettings","Settings")] = ReadField[Utils.GetHash(4572839751148824749,1690535686098312435)] = new DReadGameField((br, obj) =>
			{
				int typeIndex = br.ReadInt32();
				if(typeIndex == -1)
					obj.GameSettings = null;
				else
				if(typeIndex == -2)
				{
					Int64 staticID = br.ReadInt64();
					if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						obj.GameSettings = (Settings)ClassCreator.StaticObjects[staticID];
					else
						obj.GameSettings = null;
				}
				else
				if(br.ContainReadObject(typeIndex))
				{
					obj.GameSettings = (Settings)br.GetReadObject(typeIndex);
				}
				else
				{
					obj.GameSettings = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.Settings;
					if(obj.GameSettings != null)
					{
						br.AddToReadObject(typeIndex, obj.GameSettings);
						obj.GameSettings.DeserializeBinVersionSafe(br);
					}
				}
			});

			ReadField[Utils.GetHash("ScoreContainer","ScoreContainer")] = ReadField[Utils.GetHash(5168982190834482056,4592521212827168274)] = new DReadGameField((br, obj) =>
			{
				int typeIndex = br.ReadInt32();
				if(typeIndex == -1)
					obj.ScoreContainer = null;
				else
				if(typeIndex == -2)
				{
					Int64 staticID = br.ReadInt64();
					if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						obj.ScoreContainer = (ScoreContainer)ClassCreator.StaticObjects[staticID];
					else
						obj.ScoreContainer = null;
				}
				else
				if(br.ContainReadObject(typeIndex))
				{
					obj.ScoreContainer = (ScoreContainer)br.GetReadObject(typeIndex);
				}
				else
				{
					obj.ScoreContainer = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.ScoreContainer;
					if(obj.ScoreContainer != null)
					{
						br.AddToReadObject(typeIndex, obj.ScoreContainer);
						obj.ScoreContainer.DeserializeBinVersionSafe(br);
					}
				}
			});

			// Last of the fifteen table entries, the same number of field blocks that
			// SerializeBinVersionSafe announces and writes.
			ReadField[Utils.GetHash("MarkerSystem","MarkerSystem")] = ReadField[Utils.GetHash(9176992605244955668,1971233049886789930)] = new DReadGameField((br, obj) =>
			{
				int typeIndex = br.ReadInt32();
				if(typeIndex == -1)
					obj.MarkerSystem = null;
				else
				if(typeIndex == -2)
				{
					Int64 staticID = br.ReadInt64();
					if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						obj.MarkerSystem = (MarkerSystem)ClassCreator.StaticObjects[staticID];
					else
						obj.MarkerSystem = null;
				}
				else
				if(br.ContainReadObject(typeIndex))
				{
					obj.MarkerSystem = (MarkerSystem)br.GetReadObject(typeIndex);
				}
				else
				{
					obj.MarkerSystem = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.MarkerSystem;
					if(obj.MarkerSystem != null)
					{
						br.AddToReadObject(typeIndex, obj.MarkerSystem);
						obj.MarkerSystem.DeserializeBinVersionSafe(br);
					}
				}
			});
		}

		/// <summary>
		/// Every loader that builds a Game uses this constructor. InitCreate runs last and replaces
		/// SM.GameLogic, so creating any Game, even a temporary one for loading, has that effect.
		/// </summary>
		public Game()
		{
			// Set before OnObjectCreated, so a handler that reads HashID sees the final value and
			// does not trigger lazy assignment.
			hashID = ClassCreator.NewHash;
			
			if(OnObjectCreated != null)
			{
				OnObjectCreated(this);
			}
			
			InitCreate();
		}

		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
		}

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
		}
		~Game()
		{
		}
		
		/// <summary>
		/// Assigns a new GameLogic to SM.GameLogic. Both constructors call it (the copy constructor
		/// only for a non-null source), so Clone and CloneObject also replace it.
		/// </summary>
		private void InitCreate()
		{
			SM.GameLogic = new GameLogic();
		}
		/// <summary>
		/// Repairs a missing season after a load. When CurrentSeason or its Season is null, it
		/// builds a CurrentSeason in MaidenMoon whose Round is the game's Round modulo
		/// CONST.SEASON_DURATION and whose End comes from DM.Random called with MaidenMoon's Min
		/// and Max. For instance, with a duration of 10, Round 23 gives a season Round of 3. A
		/// season that has a Season is kept as loaded.
		/// </summary>
		private void OnAfterDeserialize()
		{
			if (CurrentSeason == null || CurrentSeason.Season == null)
			{
				CurrentSeason = new CurrentSeason()
				{
					Season = GameData.Seasons_Obj.MaidenMoon,
					Round = Round % CONST.SEASON_DURATION,
					End = DM.Random(GameData.Seasons_Obj.MaidenMoon.Min, GameData.Seasons_Obj.MaidenMoon.Max),
				};
			}
		}


		
		/// <summary>
		/// Shallow copy: every field, lists included, is made to point at obj's instances, so later
		/// edits through either Game show in both. A null obj leaves everything untouched. HashID,
		/// Game_ObjectID, pack state and OnRoundChanged are not copied.
		/// </summary>
		public void CopyFrom(Game obj)
		{
			if(obj == null) return;
			Campaign = obj.Campaign;
			Map = obj.Map;
			Spire = obj.Spire;
			Characters = obj.Characters;
			PlayerParty = obj.PlayerParty;
			Dead = obj.Dead;
			Quests = obj.Quests;
			CompletedQuests = obj.CompletedQuests;
			// Set through the setter, so this Game's own OnRoundChanged fires with its old round
			// and obj's round.
			Round = obj.Round;
			CurrentSeason = obj.CurrentSeason;
			KnownSpells = obj.KnownSpells;
			Version = obj.Version;
			GameSettings = obj.GameSettings;
			ScoreContainer = obj.ScoreContainer;
			MarkerSystem = obj.MarkerSystem;
		}
		
		/// <summary>
		/// Copy that keeps statics shared. A non-null child whose Static_ObjectID is registered in
		/// ClassCreator.StaticObjects is shared; any other child is copied through its own copy
		/// constructor; lists are rebuilt element by element with nulls kept. It does not chain to
		/// the parameterless constructor, so OnObjectCreated is not raised and hashID stays zero
		/// until read. A null obj returns before InitCreate, leaving the initializer defaults.
		/// </summary>
		public Game(Game obj)
		{
			if(obj == null) return;
			
			
			
			if(obj.Campaign != null)
			{
				// ContainsKey is called even when Static_ObjectID is 0; an ID that is not
				// registered leads to the copying branch.
				if(ClassCreator.StaticObjects.ContainsKey(obj.Campaign.Static_ObjectID))
				{
					Campaign = obj.Campaign;
				}
				else
				{
					Campaign = new Campaign(obj.Campaign);
				}
			}
			else
			{
				Campaign = null;
			}
			
			if(obj.Map != null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.Map.Static_ObjectID))
				{
					Map = obj.Map;
				}
				else
				{
					Map = new HexMap(obj.Map);
				}
			}
			else
			{
				Map = null;
			}
			
			if(obj.Spire != null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.Spire.Static_ObjectID))
				{
					Spire = obj.Spire;
				}
				else
				{
					Spire = new Spire(obj.Spire);
				}
			}
			else
			{
				Spire = null;
			}
			
			// Shared elements keep their identity, so a static Character in both Characters and
			// Dead stays one object. A non-static Character in both lists becomes two separate
			// copies, because each list copies its elements on its own.
			if(obj.Characters != null)
			{
				Characters = new clList<Character>();
				for(int i=0;i < obj.Characters.Count; i++)
				{
					if(obj.Characters[i] != null)
					{
						if(ClassCreator.StaticObjects.ContainsKey(obj.Characters[i].Static_ObjectID))
						{
							Characters.Add(obj.Characters[i]);
						}
						else
						{
							Characters.Add(new Character(obj.Characters[i]));
						}
					}
					else
						Characters.Add(null);
				}
			}
			else
			{
				Characters = null;
			}
			
			if(obj.PlayerParty != null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.PlayerParty.Static_ObjectID))
				{
					PlayerParty = obj.PlayerParty;
				}
				else
				{
					PlayerParty = new MovingParty(obj.PlayerParty);
				}
			}
			else
			{
				PlayerParty = null;
			}
			
			if(obj.Dead != null)
			{
				Dead = new clList<Character>();
				for(int i=0;i < obj.Dead.Count; i++)
				{
					if(obj.Dead[i] != null)
					{
						if(ClassCreator.StaticObjects.ContainsKey(obj.Dead[i].Static_ObjectID))
						{
							Dead.Add(obj.Dead[i]);
						}
						else
						{
							Dead.Add(new Character(obj.Dead[i]));
						}
					}
					else
						Dead.Add(null);
				}
			}
			else
			{
				Dead = null;
			}
			
			if(obj.Quests != null)
			{
				Quests = new clList<QuestGoal>();
				for(int i=0;i < obj.Quests.Count; i++)
				{
					if(obj.Quests[i] != null)
					{
						if(ClassCreator.StaticObjects.ContainsKey(obj.Quests[i].Static_ObjectID))
						{
							Quests.Add(obj.Quests[i]);
						}
						else
						{
							Quests.Add(new QuestGoal(obj.Quests[i]));
						}
					}
					else
						Quests.Add(null);
				}
			}
			else
			{
				Quests = null;
			}
			
			if(obj.CompletedQuests != null)
			{
				CompletedQuests = new List<QuestGoal>();
				for(int i=0;i < obj.CompletedQuests.Count; i++)
				{
					if(obj.CompletedQuests[i] != null)
					{
						if(ClassCreator.StaticObjects.ContainsKey(obj.CompletedQuests[i].Static_ObjectID))
						{
							CompletedQuests.Add(obj.CompletedQuests[i]);
						}
						else
						{
							CompletedQuests.Add(new QuestGoal(obj.CompletedQuests[i]));
						}
					}
					else
						CompletedQuests.Add(null);
				}
			}
			else
			{
				CompletedQuests = null;
			}
			
			
			
			// Goes through the setter, but the new instance has no OnRoundChanged yet, so nothing
			// is notified.
			Round = obj.Round;
			
			
			
			if(obj.CurrentSeason != null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.CurrentSeason.Static_ObjectID))
				{
					CurrentSeason = obj.CurrentSeason;
				}
				else
				{
					CurrentSeason = new CurrentSeason(obj.CurrentSeason);
				}
			}
			else
			{
				CurrentSeason = null;
			}
			
			if(obj.KnownSpells != null)
			{
				KnownSpells = new List<SpellType>();
				for(int i=0;i < obj.KnownSpells.Count; i++)
				{
					if(obj.KnownSpells[i] != null)
					{
						if(ClassCreator.StaticObjects.ContainsKey(obj.KnownSpells[i].Static_ObjectID))
						{
							KnownSpells.Add(obj.KnownSpells[i]);
						}
						else
						{
							KnownSpells.Add(new SpellType(obj.KnownSpells[i]));
						}
					}
					else
						KnownSpells.Add(null);
				}
			}
			else
			{
				KnownSpells = null;
			}
			
			
			Version = obj.Version;
			
			
			
			if(obj.GameSettings != null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.GameSettings.Static_ObjectID))
				{
					GameSettings = obj.GameSettings;
				}
				else
				{
					GameSettings = new Settings(obj.GameSettings);
				}
			}
			else
			{
				GameSettings = null;
			}
			
			if(obj.ScoreContainer != null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.ScoreContainer.Static_ObjectID))
				{
					ScoreContainer = obj.ScoreContainer;
				}
				else
				{
					ScoreContainer = new ScoreContainer(obj.ScoreContainer);
				}
			}
			else
			{
				ScoreContainer = null;
			}
			
			if(obj.MarkerSystem != null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.MarkerSystem.Static_ObjectID))
				{
					MarkerSystem = obj.MarkerSystem;
				}
				else
				{
					MarkerSystem = new MarkerSystem(obj.MarkerSystem);
				}
			}
			else
			{
				MarkerSystem = null;
			}
			
			InitCreate();
		}

		/// <summary>
		/// Resets state in place. The single object fields are cleared through their own Clear
		/// instead of being set to null, so they keep their identity and must be non-null when
		/// Clear is called. The lists are emptied only when present, and their instances are kept.
		/// </summary>
		public void Clear()
		{
			
			
			Campaign.Clear();
			Map.Clear();
			Spire.Clear();
			if(Characters != null) {Characters.Clear();};
			PlayerParty.Clear();
			if(Dead != null) {Dead.Clear();};
			if(Quests != null) {Quests.Clear();};
			if(CompletedQuests != null) {CompletedQuests.Clear();};
			
			
			// 0, not the initial 1, and Save and CalcMaxSize treat 0 as no round.
			Round = 0;
			
			
			CurrentSeason.Clear();
			if(KnownSpells != null) {KnownSpells.Clear();};
			
			
			Version = "";
			
			
			GameSettings.Clear();
			ScoreContainer.Clear();
			MarkerSystem.Clear();
		}


		/// <summary>
		/// Copies through the copy constructor, so static children stay shared and everything else
		/// is duplicated.
		/// </summary>
		public Game Clone()
		{
			return new Game(this);
		}

		/// <summary>
		/// Returns the same copy as Clone, typed as object.
		/// </summary>
		public object CloneObject()
		{
			return new Game(this);
		}

		/// <summary>
		/// Starts a pack pass. ClassCreator.NewPackID gives each pass a new ID, so objects marked
		/// by an earlier pass are packed again instead of being referenced.
		/// </summary>
		public List<Dictionary<string, object>> PackObject()
		{
			var packList = new List<Dictionary<string, object>>();
			var packID = ClassCreator.NewPackID();
			
			// Pack adds the root to packList before any of its children, which is why UnPackObject
			// starts decoding at entry 0.
			Pack(packList, packID);
			
			return packList;
		}

		/// <summary>
		/// Returns a reference string "TypeName#n" and appends this object's dictionary to packList
		/// the first time it is seen in a pass. A registered static object gives its static ID
		/// after the '#'; an object already packed in this pass gives its Pack_Num; otherwise n is
		/// the entry number from Global.AddItem. Example: a second visit to a Game stored as entry
		/// 4 returns "Game#4".
		/// </summary>
		public object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string type_name = this.GetType().Name;


			// Only registered IDs qualify here; a nonzero ID that is missing from StaticObjects is
			// packed in full.
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			{
				return type_name + "#" + Static_ObjectID;
			}

			// A Pack_ID equal to the current pass marks an object already appended in this pass.
			if (Pack_ID == packID)
			{
				return type_name + "#" + Pack_Num;
			}

			Dictionary<string, object> data = new Dictionary<string, object>();
			// The entry is appended and stamped before any child is packed, so a child that points
			// back to this Game gets "Game#n" instead of recursing again.
			int itemNum = Global.AddItem(packList, data);
			Pack_ID = packID;
			Pack_Num = itemNum;

			data["Pack_Num"] = itemNum;

			// A null object field is left out of data. UnPack then keeps the constructor default,
			// which for Spire, ScoreContainer and MarkerSystem is a new instance rather than null.
			if(Campaign != null)
			{
				data["Campaign"] = Campaign.Pack(packList, packID);
			}
			
			if(Map != null)
			{
				data["Map"] = Map.Pack(packList, packID);
			}
			
			if(Spire != null)
			{
				data["Spire"] = Spire.Pack(packList, packID);
			}
			
			// Each list becomes a List<object> of its elements' Pack results, in order.
			if(Characters != null)
			{
				var packObjList_14 = new List<object>();
				foreach(var it_14 in Characters)
				{
					packObjList_14.Add(it_14.Pack(packList, packID));
				}
				data["Characters"] = packObjList_14;
			}
			
			if(PlayerParty != null)
			{
				data["PlayerParty"] = PlayerParty.Pack(packList, packID);
			}
			
			if(Dead != null)
			{
				var packObjList_17 = new List<object>();
				foreach(var it_17 in Dead)
				{
					packObjList_17.Add(it_17.Pack(packList, packID));
				}
				data["Dead"] = packObjList_17;
			}
			
			if(Quests != null)
			{
				var packObjList_18 = new List<object>();
				foreach(var it_18 in Quests)
				{
					packObjList_18.Add(it_18.Pack(packList, packID));
				}
				data["Quests"] = packObjList_18;
			}
			
			if(CompletedQuests != null)
			{
				var packObjList_19 = new List<object>();
				foreach(var it_19 in CompletedQuests)
				{
					packObjList_19.Add(it_19.Pack(packList, packID));
				}
				data["CompletedQuests"] = packObjList_19;
			}
			
			// Round is always stored as an int; Version only when it is not empty.
			data["Round"] = Round;
			
			if(CurrentSeason != null)
			{
				data["CurrentSeason"] = CurrentSeason.Pack(packList, packID);
			}
			
			if(KnownSpells != null)
			{
				var packObjList_22 = new List<object>();
				foreach(var it_22 in KnownSpells)
				{
					packObjList_22.Add(it_22.Pack(packList, packID));
				}
				data["KnownSpells"] = packObjList_22;
			}
			
			if(!string.IsNullOrEmpty(Version))
			{
				data["Version"] = Version;
			}
			
			if(GameSettings != null)
			{
				data["GameSettings"] = GameSettings.Pack(packList, packID);
			}
			
			if(ScoreContainer != null)
			{
				data["ScoreContainer"] = ScoreContainer.Pack(packList, packID);
			}
			
			if(MarkerSystem != null)
			{
				data["MarkerSystem"] = MarkerSystem.Pack(packList, packID);
			}

			return type_name + "#" + itemNum;
		}

		/// <summary>
		/// Decodes from entry 0, the root written first by Pack. A null list, an empty list or a
		/// null first entry gives null. objList is created per call, so identity is shared only
		/// within one unpack.
		/// </summary>
		public static Game UnPackObject(List<Dictionary<string, object>> packList)
		{
			if(packList != null && packList.Count > 0 && (packList[0] != null))
			{
				var objList = new Dictionary<int,object>();
				return UnPack(packList, 0,objList) as Game;
			}
			return null;
		}

		/// <summary>
		/// id is either a static object ID or a pack-list index. When its upper 32 bits are
		/// nonzero, the whole id is looked up in ClassCreator.StaticObjects (null if absent);
		/// otherwise its low 32 bits index packList. Example: 5 decodes entry 5, while 4294967301
		/// (0x1_0000_0005) has upper part 1 and is looked up as a static ID.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int,object> objList)
		{
			var index = id >> 32;
			if (index != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
				{
					return ClassCreator.StaticObjects[id];
				}

				return null;
			}

			int num = (int)id;
			object obj;


			// objList maps entry numbers to objects already built in this unpack, so repeated
			// references return one instance.
			if (objList.TryGetValue(num, out obj))
			{
				return obj;
			}
			
			// An index at or past the end of packList gives null.
			if (num < packList.Count)
			{
				Dictionary<string, object> data = packList[num];
				// Created through the parameterless constructor, which raises OnObjectCreated and
				// runs InitCreate. It is recorded in objList before its fields are read, so nested
				// entries that point back to this index receive this instance.
				Game item = new Game();
				objList[num] = item;

				if(data.TryGetValue("Pack_Num", out obj))
				{
					// Pack_Num is restored from the entry and Pack_ID is not; each Pack pass takes
					// a new ID, so the restored number is not reused as a back-reference.
					item.Pack_Num = Convert.ToInt32(obj);
				}
				
				if(data.TryGetValue("Campaign", out obj))
				{
					// ClassCreator.UnPack turns the stored reference back into an object; a result
					// of another type becomes null through the as-cast.
					item.Campaign = ClassCreator.UnPack(obj, packList, objList) as Campaign;
				}
				
				if(data.TryGetValue("Map", out obj))
				{
					item.Map = ClassCreator.UnPack(obj, packList, objList) as HexMap;
				}
				
				if(data.TryGetValue("Spire", out obj))
				{
					item.Spire = ClassCreator.UnPack(obj, packList, objList) as Spire;
				}
				
				if(data.TryGetValue("Characters", out obj))
				{
					// A list key that is present replaces the default list, and a missing key
					// keeps the empty list from the field initializer. The value has to be the
					// List<object> that Pack stores.
					var valueParseList = obj as List<object>;
					item.Characters = new clList<Character>(valueParseList.Count);
					foreach(var it_52 in valueParseList)
					{
						item.Characters.Add(ClassCreator.UnPack(it_52, packList, objList) as Character);
					}
				}
				
				if(data.TryGetValue("PlayerParty", out obj))
				{
					item.PlayerParty = ClassCreator.UnPack(obj, packList, objList) as MovingParty;
				}
				
				if(data.TryGetValue("Dead", out obj))
				{
					var valueParseList = obj as List<object>;
					item.Dead = new clList<Character>(valueParseList.Count);
					foreach(var it_56 in valueParseList)
					{
						item.Dead.Add(ClassCreator.UnPack(it_56, packList, objList) as Character);
					}
				}
				
				if(data.TryGetValue("Quests", out obj))
				{
					var valueParseList = obj as List<object>;
					item.Quests = new clList<QuestGoal>(valueParseList.Count);
					foreach(var it_57 in valueParseList)
					{
						item.Quests.Add(ClassCreator.UnPack(it_57, packList, objList) as QuestGoal);
					}
				}
				
				if(data.TryGetValue("CompletedQuests", out obj))
				{
					var valueParseList = obj as List<object>;
					item.CompletedQuests = new List<QuestGoal>(valueParseList.Count);
					foreach(var it_58 in valueParseList)
					{
						item.CompletedQuests.Add(ClassCreator.UnPack(it_58, packList, objList) as QuestGoal);
					}
				}
				
				if(data.TryGetValue("Round", out obj))
				{
					// Convert.ToInt32 accepts any boxed numeric type, so a value that comes back
					// as a long still loads.
					item.Round = Convert.ToInt32(obj);
				}
				
				if(data.TryGetValue("CurrentSeason", out obj))
				{
					item.CurrentSeason = ClassCreator.UnPack(obj, packList, objList) as CurrentSeason;
				}
				
				if(data.TryGetValue("KnownSpells", out obj))
				{
					var valueParseList = obj as List<object>;
					item.KnownSpells = new List<SpellType>(valueParseList.Count);
					foreach(var it_63 in valueParseList)
					{
						item.KnownSpells.Add(ClassCreator.UnPack(it_63, packList, objList) as SpellType);
					}
				}
				
				if(data.TryGetValue("Version", out obj))
				{
					item.Version = Convert.ToString(obj);
				}
				
				if(data.TryGetValue("GameSettings", out obj))
				{
					item.GameSettings = ClassCreator.UnPack(obj, packList, objList) as Settings;
				}
				
				if(data.TryGetValue("ScoreContainer", out obj))
				{
					item.ScoreContainer = ClassCreator.UnPack(obj, packList, objList) as ScoreContainer;
				}
				
				if(data.TryGetValue("MarkerSystem", out obj))
				{
					item.MarkerSystem = ClassCreator.UnPack(obj, packList, objList) as MarkerSystem;
				}
				// Runs after every field is set, so a generated season uses the unpacked Round.
				item.OnAfterDeserialize();
				return item;
			}

			return null;
		}


		/// <summary>
		/// SerializeToBinFile writes SerializeBin's result as is, and SerializeToBinFileZip passes
		/// that same result through CompressData once.
		/// </summary>
		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		public byte[] SerializeBin()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		/// <summary>
		/// Compresses the whole positional stream, type tag included; DeserializeBinZip
		/// decompresses it before skipping the tag.
		/// </summary>
		public byte[] SerializeBinZip()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Positional binary format: the type tag "Game", then each field in the fixed order with
		/// no keys or lengths. The reader must visit exactly the same fields in the same order, so
		/// inserting or reordering a field breaks every stored stream. Nested objects are written
		/// in this same positional format.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			// A parent's reader passes this tag to ClassCreator.Create to choose the type; the
			// top-level DeserializeBin skips it with ReadString.
			bw.Write("Game");
			
			int obj_hash = 0;		
			
			// Reference encoding shared by every object field and list element: -1 for null; -2
			// plus the Int64 static ID when Static_ObjectID is nonzero; otherwise the Int32
			// HashID, followed by the full body only the first time that hash is written. Example:
			// if Characters[0] and Dead[1] are the same Character with HashID 42, Characters
			// writes 42 and the body, and Dead later writes only 42.
			if(Campaign == null)
				bw.Write((int)-1);
			else
			if(Campaign.Static_ObjectID != 0)
			{
				// Unlike Pack, this writes any nonzero static ID, registered or not; the reader
				// turns an unregistered one into null.
				bw.Write((int)-2);
				bw.Write(Campaign.Static_ObjectID);
			}
			else
			{
				obj_hash = Campaign.HashID;
				bw.Write(obj_hash);
				if(!bw.ContainSavedObject(obj_hash))
				{
					// The hash is recorded before the body is written, so a reference back to this
					// object from inside its own body comes out as the bare hash.
					bw.AddToSaveObject(obj_hash);
					Campaign.SerializeBin(bw);
				}
			}			
			
			
			if(Map == null)
				bw.Write((int)-1);
			else
			if(Map.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write(Map.Static_ObjectID);
			}
			else
			{
				obj_hash = Map.HashID;
				bw.Write(obj_hash);
				if(!bw.ContainSavedObject(obj_hash))
				{
					bw.AddToSaveObject(obj_hash);
					Map.SerializeBin(bw);
				}
			}			
			
			
			if(Spire == null)
				bw.Write((int)-1);
			else
			if(Spire.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write(Spire.Static_ObjectID);
			}
			else
			{
				obj_hash = Spire.HashID;
				bw.Write(obj_hash);
				if(!bw.ContainSavedObject(obj_hash))
				{
					bw.AddToSaveObject(obj_hash);
					Spire.SerializeBin(bw);
				}
			}			
			
			
			// A list is written as -1 when null, otherwise as its count followed by one reference
			// per element; a null element takes only its -1.
			if(Characters == null)
			{
				bw.Write((int)-1);
			}
			else
			{
				bw.Write((int)Characters.Count);
				for(int i5=0; i5 < Characters.Count; i5++)
				{
					if(Characters[i5] == null)
						bw.Write((int)-1);
					else
					if(Characters[i5].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write(Characters[i5].Static_ObjectID);
					}
					else
					{
						obj_hash = Characters[i5].HashID;
						bw.Write(obj_hash);
						if(!bw.ContainSavedObject(obj_hash))
						{
							bw.AddToSaveObject(obj_hash);	
							Characters[i5].SerializeBin(bw);
						}
					}
				}
			}
			
			
			if(PlayerParty == null)
				bw.Write((int)-1);
			else
			if(PlayerParty.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write(PlayerParty.Static_ObjectID);
			}
			else
			{
				obj_hash = PlayerParty.HashID;
				bw.Write(obj_hash);
				if(!bw.ContainSavedObject(obj_hash))
				{
					bw.AddToSaveObject(obj_hash);
					PlayerParty.SerializeBin(bw);
				}
			}			
			
			
			if(Dead == null)
			{
				bw.Write((int)-1);
			}
			else
			{
				bw.Write((int)Dead.Count);
				for(int i11=0; i11 < Dead.Count; i11++)
				{
					if(Dead[i11] == null)
						bw.Write((int)-1);
					else
					if(Dead[i11].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write(Dead[i11].Static_ObjectID);
					}
					else
					{
						obj_hash = Dead[i11].HashID;
						bw.Write(obj_hash);
						if(!bw.ContainSavedObject(obj_hash))
						{
							bw.AddToSaveObject(obj_hash);	
							Dead[i11].SerializeBin(bw);
						}
					}
				}
			}
			
			
			if(Quests == null)
			{
				bw.Write((int)-1);
			}
			else
			{
				bw.Write((int)Quests.Count);
				for(int i12=0; i12 < Quests.Count; i12++)
				{
					if(Quests[i12] == null)
						bw.Write((int)-1);
					else
					if(Quests[i12].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write(Quests[i12].Static_ObjectID);
					}
					else
					{
						obj_hash = Quests[i12].HashID;
						bw.Write(obj_hash);
						if(!bw.ContainSavedObject(obj_hash))
						{
							bw.AddToSaveObject(obj_hash);	
							Quests[i12].SerializeBin(bw);
						}
					}
				}
			}
			
			
			if(CompletedQuests == null)
			{
				bw.Write((int)-1);
			}
			else
			{
				bw.Write((int)CompletedQuests.Count);
				for(int i13=0; i13 < CompletedQuests.Count; i13++)
				{
					if(CompletedQuests[i13] == null)
						bw.Write((int)-1);
					else
					if(CompletedQuests[i13].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write(CompletedQuests[i13].Static_ObjectID);
					}
					else
					{
						obj_hash = CompletedQuests[i13].HashID;
						bw.Write(obj_hash);
						if(!bw.ContainSavedObject(obj_hash))
						{
							bw.AddToSaveObject(obj_hash);	
							CompletedQuests[i13].SerializeBin(bw);
						}
					}
				}
			}
			
			
			
			// Round and Version are written bare, with no marker.
			bw.Write((int)Round);
			
			
			if(CurrentSeason == null)
				bw.Write((int)-1);
			else
			if(CurrentSeason.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write(CurrentSeason.Static_ObjectID);
			}
			else
			{
				obj_hash = CurrentSeason.HashID;
				bw.Write(obj_hash);
				if(!bw.ContainSavedObject(obj_hash))
				{
					bw.AddToSaveObject(obj_hash);
					CurrentSeason.SerializeBin(bw);
				}
			}			
			
			
			if(KnownSpells == null)
			{
				bw.Write((int)-1);
			}
			else
			{
				bw.Write((int)KnownSpells.Count);
				for(int i17=0; i17 < KnownSpells.Count; i17++)
				{
					if(KnownSpells[i17] == null)
						bw.Write((int)-1);
					else
					if(KnownSpells[i17].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write(KnownSpells[i17].Static_ObjectID);
					}
					else
					{
						obj_hash = KnownSpells[i17].HashID;
						bw.Write(obj_hash);
						if(!bw.ContainSavedObject(obj_hash))
						{
							bw.AddToSaveObject(obj_hash);	
							KnownSpells[i17].SerializeBin(bw);
						}
					}
				}
			}
			
			
			bw.Write(Version);
			
			
			if(GameSettings == null)
				bw.Write((int)-1);
			else
			if(GameSettings.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write(GameSettings.Static_ObjectID);
			}
			else
			{
				obj_hash = GameSettings.HashID;
				bw.Write(obj_hash);
				if(!bw.ContainSavedObject(obj_hash))
				{
					bw.AddToSaveObject(obj_hash);
					GameSettings.SerializeBin(bw);
				}
			}			
			
			
			if(ScoreContainer == null)
				bw.Write((int)-1);
			else
			if(ScoreContainer.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write(ScoreContainer.Static_ObjectID);
			}
			else
			{
				obj_hash = ScoreContainer.HashID;
				bw.Write(obj_hash);
				if(!bw.ContainSavedObject(obj_hash))
				{
					bw.AddToSaveObject(obj_hash);
					ScoreContainer.SerializeBin(bw);
				}
			}			
			
			
			if(MarkerSystem == null)
				bw.Write((int)-1);
			else
			if(MarkerSystem.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write(MarkerSystem.Static_ObjectID);
			}
			else
			{
				obj_hash = MarkerSystem.HashID;
				bw.Write(obj_hash);
				if(!bw.ContainSavedObject(obj_hash))
				{
					bw.AddToSaveObject(obj_hash);
					MarkerSystem.SerializeBin(bw);
				}
			}			
		}		
		
			
		public void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		
		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		
		public byte[] SerializeBinVersionSafe()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		
		/// <summary>
		/// Compressed keyed stream; DeserializeBinVersionSafeZip reads it back.
		/// </summary>
		public byte[] SerializeBinVersionSafeZip()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		
		/// <summary>
		/// Keyed binary format. After the "Game" tag it writes the field count, then for each field
		/// two hash keys, an Int32 slot, and the payload encoded as in SerializeBin, with nested
		/// bodies also keyed. The slot is back-patched with the position just past the payload,
		/// which DeserializeFieldVersionSafe jumps to when it cannot identify the field. A reader
		/// can therefore skip fields it does not know.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("Game");
			
			int obj_hash = 0;		
			
			
			// Must equal the number of field blocks written below, fifteen; the reader runs its
			// loop exactly this many times.
			bw.Write((int)15);
			// First key, which the reader tries first; the name/type key that follows is its
			// fallback.
			bw.Write(Utils.GetHash(6785199513796759372,2173513467837958737));
			bw.Write(Utils.GetHash("Campaign","Campaign"));
			// Campaign_pos is reused as the slot position for every field below. The slot first
			// holds its own position as a placeholder until the back-patch.
			int Campaign_pos = bw.Position;	
			bw.Write((int)Campaign_pos);		
			if(Campaign == null)
				bw.Write((int)-1);
			else
			if(Campaign.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write(Campaign.Static_ObjectID);
			}
			else
			{
				obj_hash = Campaign.HashID;
				bw.Write(obj_hash);
				if(!bw.ContainSavedObject(obj_hash))
				{
					bw.AddToSaveObject(obj_hash);
					Campaign.SerializeBinVersionSafe(bw);
				}
			}			
			// Back-patch: seek to the slot, write the end position, seek back to the end, so the
			// next field's keys follow the payload directly.
			int after_pos = bw.Position;
			bw.Position = Campaign_pos;
			bw.Write((int)after_pos);	
			bw.Position = after_pos;		
			bw.Write(Utils.GetHash(7717696457138419137,8582387650018063839));
			bw.Write(Utils.GetHash("Map","HexMap"));
			Campaign_pos = bw.Position;	
			bw.Write((int)Campaign_pos);		
			if(Map == null)
				bw.Write((int)-1);
			else
			if(Map.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write(Map.Static_ObjectID);
			}
			else
			{
				obj_hash = Map.HashID;
				bw.Write(obj_hash);
				if(!bw.ContainSavedObject(obj_hash))
				{
					bw.AddToSaveObject(obj_hash);
					Map.SerializeBinVersionSafe(bw);
				}
			}			
			after_pos = bw.Position;
			bw.Position = Campaign_pos;
			bw.Write((int)after_pos);	
			bw.Position = after_pos;		
			bw.Write(Utils.GetHash(7141516215742544596,3418044484599113100));
			bw.Write(Utils.GetHash("Spire","Spire"));
			Campaign_pos = bw.Position;	
			bw.Write((int)Campaign_pos);		
			if(Spire == null)
				bw.Write((int)-1);
			else
			if(Spire.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write(Spire.Static_ObjectID);
			}
			else
			{
				obj_hash = Spire.HashID;
				bw.Write(obj_hash);
				if(!bw.ContainSavedObject(obj_hash))
				{
					bw.AddToSaveObject(obj_hash);
					Spire.SerializeBinVersionSafe(bw);
				}
			}			
			after_pos = bw.Position;
			bw.Position = Campaign_pos;
			bw.Write((int)after_pos);	
			bw.Position = after_pos;		
			bw.Write(Utils.GetHash(6565116961196829697,1088662511630555345));
			bw.Write(Utils.GetHash("Characters","clList<Character>"));
			Campaign_pos = bw.Position;	
			bw.Write((int)Campaign_pos);		
			if(Characters == null)
			{
				bw.Write((int)-1);
			}
			else
			{
				bw.Write((int)Characters.Count);
				for(int i5=0; i5 < Characters.Count; i5++)
				{
					if(Characters[i5] == null)
						bw.Write((int)-1);
					else
					if(Characters[i5].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write(Characters[i5].Static_ObjectID);
					}
					else
					{
						obj_hash = Characters[i5].HashID;
						bw.Write(obj_hash);
						if(!bw.ContainSavedObject(obj_hash))
						{
							bw.AddToSaveObject(obj_hash);	
							Characters[i5].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			after_pos = bw.Position;
			bw.Position = Campaign_pos;
			bw.Write((int)after_pos);	
			bw.Position = after_pos;		
			bw.Write(Utils.GetHash(9093555386404983300,3121554519486821892));
			bw.Write(Utils.GetHash("PlayerParty","MovingParty"));
			Campaign_pos = bw.Position;	
			bw.Write((int)Campaign_pos);		
			if(PlayerParty == null)
				bw.Write((int)-1);
			else
			if(PlayerParty.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write(PlayerParty.Static_ObjectID);
			}
			else
			{
				obj_hash = PlayerParty.HashID;
				bw.Write(obj_hash);
				if(!bw.ContainSavedObject(obj_hash))
				{
					bw.AddToSaveObject(obj_hash);
					PlayerParty.SerializeBinVersionSafe(bw);
				}
			}			
			after_pos = bw.Position;
			bw.Position = Campaign_pos;
			bw.Write((int)after_pos);	
			bw.Position = after_pos;		
			bw.Write(Utils.GetHash(6565117028607684293,1088662511630555345));
			bw.Write(Utils.GetHash("Dead","clList<Character>"));
			Campaign_pos = bw.Position;	
			bw.Write((int)Campaign_pos);		
			if(Dead == null)
			{
				bw.Write((int)-1);
			}
			else
			{
				bw.Write((int)Dead.Count);
				for(int i11=0; i11 < Dead.Count; i11++)
				{
					if(Dead[i11] == null)
						bw.Write((int)-1);
					else
					if(Dead[i11].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write(Dead[i11].Static_ObjectID);
					}
					else
					{
						obj_hash = Dead[i11].HashID;
						bw.Write(obj_hash);
						if(!bw.ContainSavedObject(obj_hash))
						{
							bw.AddToSaveObject(obj_hash);	
							Dead[i11].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			after_pos = bw.Position;
			bw.Position = Campaign_pos;
			bw.Write((int)after_pos);	
			bw.Position = after_pos;		
			bw.Write(Utils.GetHash(6643765468601922656,3320872544814306387));
			bw.Write(Utils.GetHash("Quests","clList<QuestGoal>"));
			Campaign_pos = bw.Position;	
			bw.Write((int)Campaign_pos);		
			if(Quests == null)
			{
				bw.Write((int)-1);
			}
			else
			{
				bw.Write((int)Quests.Count);
				for(int i12=0; i12 < Quests.Count; i12++)
				{
					if(Quests[i12] == null)
						bw.Write((int)-1);
					else
					if(Quests[i12].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write(Quests[i12].Static_ObjectID);
					}
					else
					{
						obj_hash = Quests[i12].HashID;
						bw.Write(obj_hash);
						if(!bw.ContainSavedObject(obj_hash))
						{
							bw.AddToSaveObject(obj_hash);	
							Quests[i12].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			after_pos = bw.Position;
			bw.Position = Campaign_pos;
			bw.Write((int)after_pos);	
			bw.Position = after_pos;		
			bw.Write(Utils.GetHash(1601871281924467137,3320872544814306387));
			bw.Write(Utils.GetHash("CompletedQuests","List<QuestGoal>"));
			Campaign_pos = bw.Position;	
			bw.Write((int)Campaign_pos);		
			if(CompletedQuests == null)
			{
				bw.Write((int)-1);
			}
			else
			{
				bw.Write((int)CompletedQuests.Count);
				for(int i13=0; i13 < CompletedQuests.Count; i13++)
				{
					if(CompletedQuests[i13] == null)
						bw.Write((int)-1);
					else
					if(CompletedQuests[i13].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write(CompletedQuests[i13].Static_ObjectID);
					}
					else
					{
						obj_hash = CompletedQuests[i13].HashID;
						bw.Write(obj_hash);
						if(!bw.ContainSavedObject(obj_hash))
						{
							bw.AddToSaveObject(obj_hash);	
							CompletedQuests[i13].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			after_pos = bw.Position;
			bw.Position = Campaign_pos;
			bw.Write((int)after_pos);	
			bw.Position = after_pos;		
			// Round's block is the simplest: keys, slot, one Int32. Example: if the slot sits at
			// position 200 and the payload ends at 208, the slot is overwritten with 208, and a
			// reader that does not know Round seeks straight to 208.
			bw.Write(Utils.GetHash(7443851503200584614,1));
			bw.Write(Utils.GetHash("Round","int"));
			Campaign_pos = bw.Position;	
			bw.Write((int)Campaign_pos);		
			bw.Write((int)Round);
			after_pos = bw.Position;
			bw.Position = Campaign_pos;
			bw.Write((int)after_pos);	
			bw.Position = after_pos;		
			bw.Write(Utils.GetHash(7435910564322321026,6865415848832794209));
			bw.Write(Utils.GetHash("CurrentSeason","CurrentSeason"));
			Campaign_pos = bw.Position;	
			bw.Write((int)Campaign_pos);		
			if(CurrentSeason == null)
				bw.Write((int)-1);
			else
			if(CurrentSeason.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write(CurrentSeason.Static_ObjectID);
			}
			else
			{
				obj_hash = CurrentSeason.HashID;
				bw.Write(obj_hash);
				if(!bw.ContainSavedObject(obj_hash))
				{
					bw.AddToSaveObject(obj_hash);
					CurrentSeason.SerializeBinVersionSafe(bw);
				}
			}			
			after_pos = bw.Position;
			bw.Position = Campaign_pos;
			bw.Write((int)after_pos);	
			bw.Position = after_pos;		
			bw.Write(Utils.GetHash(2192377835006555087,7313750913502808668));
			bw.Write(Utils.GetHash("KnownSpells","List<SpellType>"));
			Campaign_pos = bw.Position;	
			bw.Write((int)Campaign_pos);		
			if(KnownSpells == null)
			{
				bw.Write((int)-1);
			}
			else
			{
				bw.Write((int)KnownSpells.Count);
				for(int i17=0; i17 < KnownSpells.Count; i17++)
				{
					if(KnownSpells[i17] == null)
						bw.Write((int)-1);
					else
					if(KnownSpells[i17].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write(KnownSpells[i17].Static_ObjectID);
					}
					else
					{
						obj_hash = KnownSpells[i17].HashID;
						bw.Write(obj_hash);
						if(!bw.ContainSavedObject(obj_hash))
						{
							bw.AddToSaveObject(obj_hash);	
							KnownSpells[i17].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			after_pos = bw.Position;
			bw.Position = Campaign_pos;
			bw.Write((int)after_pos);	
			bw.Position = after_pos;		
			// Written even when empty; the keys alone mark the block, so an empty string still
			// loads as a field.
			bw.Write(Utils.GetHash(1093281669248586184,4));
			bw.Write(Utils.GetHash("Version","string"));
			Campaign_pos = bw.Position;	
			bw.Write((int)Campaign_pos);		
			bw.Write(Version);
			after_pos = bw.Position;
			bw.Position = Campaign_pos;
			bw.Write((int)after_pos);	
			bw.Position = after_pos;		
			bw.Write(Utils.GetHash(4572839751148824749,1690535686098312435));
			bw.Write(Utils.GetHash("GameSettings","Settings"));
			Campaign_pos = bw.Position;	
			bw.Write((int)Campaign_pos);		
			if(GameSettings == null)
				bw.Write((int)-1);
			else
			if(GameSettings.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write(GameSettings.Static_ObjectID);
			}
			else
			{
				obj_hash = GameSettings.HashID;
				bw.Write(obj_hash);
				if(!bw.ContainSavedObject(obj_hash))
				{
					bw.AddToSaveObject(obj_hash);
					GameSettings.SerializeBinVersionSafe(bw);
				}
			}			
			after_pos = bw.Position;
			bw.Position = Campaign_pos;
			bw.Write((int)after_pos);	
			bw.Position = after_pos;		
			bw.Write(Utils.GetHash(5168982190834482056,4592521212827168274));
			bw.Write(Utils.GetHash("ScoreContainer","ScoreContainer"));
			Campaign_pos = bw.Position;	
			bw.Write((int)Campaign_pos);		
			if(ScoreContainer == null)
				bw.Write((int)-1);
			else
			if(ScoreContainer.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write(ScoreContainer.Static_ObjectID);
			}
			else
			{
				obj_hash = ScoreContainer.HashID;
				bw.Write(obj_hash);
				if(!bw.ContainSavedObject(obj_hash))
				{
					bw.AddToSaveObject(obj_hash);
					ScoreContainer.SerializeBinVersionSafe(bw);
				}
			}			
			after_pos = bw.Position;
			bw.Position = Campaign_pos;
			bw.Write((int)after_pos);	
			bw.Position = after_pos;		
			bw.Write(Utils.GetHash(9176992605244955668,1971233049886789930));
			bw.Write(Utils.GetHash("MarkerSystem","MarkerSystem"));
			Campaign_pos = bw.Position;	
			bw.Write((int)Campaign_pos);		
			if(MarkerSystem == null)
				bw.Write((int)-1);
			else
			if(MarkerSystem.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write(MarkerSystem.Static_ObjectID);
			}
			else
			{
				obj_hash = MarkerSystem.HashID;
				bw.Write(obj_hash);
				if(!bw.ContainSavedObject(obj_hash))
				{
					bw.AddToSaveObject(obj_hash);
					MarkerSystem.SerializeBinVersionSafe(bw);
				}
			}			
			// The last back-patch leaves the position at the end of the Game block, where a parent
			// writer carries on.
			after_pos = bw.Position;
			bw.Position = Campaign_pos;
			bw.Write((int)after_pos);	
			bw.Position = after_pos;			
		}
		
		
		/// <summary>
		/// A missing file is ignored and the Game is left as it was.
		/// </summary>
		public void DeserializeFromBinFile(string fileName)
		{
			if(File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		public void DeserializeFromBinFileZip(string fileName)
		{
			if(File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// Skips the leading type tag written by SerializeBin, then reads the fields into this
		/// existing instance.
		/// </summary>
		public void DeserializeBin(byte[] data)
		{
			using (var br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		public void DeserializeBinZip(byte[] data)
		{
			using (var br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Positional reader, the mirror of SerializeBin: it consumes fields in exactly the order
		/// they were written and assumes the type tag is already consumed. Each field overwrites
		/// the current value, and nested bodies are read with the positional DeserializeBin, not
		/// the keyed one.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{		
			int typeIndex;
			// hash holds list counts here, not object hashes.
			int hash;		
				
			
			
			typeIndex = br.ReadInt32();
			if(typeIndex == -1)
				Campaign = null;
			else
			if(typeIndex == -2)
			{
				Int64 staticID = br.ReadInt64();
				if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
					Campaign = (Campaign)ClassCreator.StaticObjects[staticID];
				else
					Campaign = null;
			}
			else
			if(br.ContainReadObject(typeIndex))
			{
				Campaign = (Campaign)br.GetReadObject(typeIndex);
			}
			else 
			{ 
				// Create uses the type tag that the nested SerializeBin wrote first; when the
				// result is null, DeserializeBin is not called for this field.
				Campaign = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.Campaign;
				if(Campaign != null) 
				{
					// Registered before its body is read, as in the keyed reader, so references
					// back to it resolve to the same instance.
					br.AddToReadObject(typeIndex, Campaign);
					Campaign.DeserializeBin(br);
				}
			}				
			typeIndex = br.ReadInt32();
			if(typeIndex == -1)
				Map = null;
			else
			if(typeIndex == -2)
			{
				Int64 staticID = br.ReadInt64();
				if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
					Map = (HexMap)ClassCreator.StaticObjects[staticID];
				else
					Map = null;
			}
			else
			if(br.ContainReadObject(typeIndex))
			{
				Map = (HexMap)br.GetReadObject(typeIndex);
			}
			else 
			{ 
				Map = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.HexMap;
				if(Map != null) 
				{
					br.AddToReadObject(typeIndex, Map);
					Map.DeserializeBin(br);
				}
			}				
			typeIndex = br.ReadInt32();
			if(typeIndex == -1)
				Spire = null;
			else
			if(typeIndex == -2)
			{
				Int64 staticID = br.ReadInt64();
				if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
					Spire = (Spire)ClassCreator.StaticObjects[staticID];
				else
					Spire = null;
			}
			else
			if(br.ContainReadObject(typeIndex))
			{
				Spire = (Spire)br.GetReadObject(typeIndex);
			}
			else 
			{ 
				Spire = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.Spire;
				if(Spire != null) 
				{
					br.AddToReadObject(typeIndex, Spire);
					Spire.DeserializeBin(br);
				}
			}									
			// -1 marks a null list; any other count builds a new list of that many decoded
			// references.
			hash = br.ReadInt32();
			if(hash == -1)
			{
				Characters = null;
			}
			else
			{
				Characters = new clList<Character>();
				for(int i5=0; i5 < hash; i5++)
				{
					typeIndex = br.ReadInt32();
					if(typeIndex == -1)
						Characters.Add(null);
					else
					if(typeIndex == -2)
					{
						Int64 staticID = br.ReadInt64();
						if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							Characters.Add((Character)ClassCreator.StaticObjects[staticID]);
						else
							Characters.Add(null);
					}
					else
					if(br.ContainReadObject(typeIndex))
					{
						Characters.Add((Character)br.GetReadObject(typeIndex));
					}
					else 
					{ 
						Character insItem = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.Character;
						if(insItem != null) 
						{
							br.AddToReadObject(typeIndex, insItem);
							insItem.DeserializeBin(br);
						}
						Characters.Add(insItem);
					}
				}
			}					
			typeIndex = br.ReadInt32();
			if(typeIndex == -1)
				PlayerParty = null;
			else
			if(typeIndex == -2)
			{
				Int64 staticID = br.ReadInt64();
				if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
					PlayerParty = (MovingParty)ClassCreator.StaticObjects[staticID];
				else
					PlayerParty = null;
			}
			else
			if(br.ContainReadObject(typeIndex))
			{
				PlayerParty = (MovingParty)br.GetReadObject(typeIndex);
			}
			else 
			{ 
				PlayerParty = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.MovingParty;
				if(PlayerParty != null) 
				{
					br.AddToReadObject(typeIndex, PlayerParty);
					PlayerParty.DeserializeBin(br);
				}
			}									
			hash = br.ReadInt32();
			if(hash == -1)
			{
				Dead = null;
			}
			else
			{
				Dead = new clList<Character>();
				for(int i11=0; i11 < hash; i11++)
				{
					typeIndex = br.ReadInt32();
					if(typeIndex == -1)
						Dead.Add(null);
					else
					if(typeIndex == -2)
					{
						Int64 staticID = br.ReadInt64();
						if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							Dead.Add((Character)ClassCreator.StaticObjects[staticID]);
						else
							Dead.Add(null);
					}
					else
					if(br.ContainReadObject(typeIndex))
					{
						Dead.Add((Character)br.GetReadObject(typeIndex));
					}
					else 
					{ 
						Character insItem = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.Character;
						if(insItem != null) 
						{
							br.AddToReadObject(typeIndex, insItem);
							insItem.DeserializeBin(br);
						}
						Dead.Add(insItem);
					}
				}
			}					
			hash = br.ReadInt32();
			if(hash == -1)
			{
				Quests = null;
			}
			else
			{
				Quests = new clList<QuestGoal>();
				for(int i12=0; i12 < hash; i12++)
				{
					typeIndex = br.ReadInt32();
					if(typeIndex == -1)
						Quests.Add(null);
					else
					if(typeIndex == -2)
					{
						Int64 staticID = br.ReadInt64();
						if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							Quests.Add((QuestGoal)ClassCreator.StaticObjects[staticID]);
						else
							Quests.Add(null);
					}
					else
					if(br.ContainReadObject(typeIndex))
					{
						Quests.Add((QuestGoal)br.GetReadObject(typeIndex));
					}
					else 
					{ 
						QuestGoal insItem = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.QuestGoal;
						if(insItem != null) 
						{
							br.AddToReadObject(typeIndex, insItem);
							insItem.DeserializeBin(br);
						}
						Quests.Add(insItem);
					}
				}
			}					
			hash = br.ReadInt32();
			if(hash == -1)
			{
				CompletedQuests = null;
			}
			else
			{
				CompletedQuests = new List<QuestGoal>();
				for(int i13=0; i13 < hash; i13++)
				{
					typeIndex = br.ReadInt32();
					if(typeIndex == -1)
						CompletedQuests.Add(null);
					else
					if(typeIndex == -2)
					{
						Int64 staticID = br.ReadInt64();
						if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							CompletedQuests.Add((QuestGoal)ClassCreator.StaticObjects[staticID]);
						else
							CompletedQuests.Add(null);
					}
					else
					if(br.ContainReadObject(typeIndex))
					{
						CompletedQuests.Add((QuestGoal)br.GetReadObject(typeIndex));
					}
					else 
					{ 
						QuestGoal insItem = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.QuestGoal;
						if(insItem != null) 
						{
							br.AddToReadObject(typeIndex, insItem);
							insItem.DeserializeBin(br);
						}
						CompletedQuests.Add(insItem);
					}
				}
			}					
			
			// Read through the setter, so OnRoundChanged fires during the load.
			Round = br.ReadInt32();
						
			typeIndex = br.ReadInt32();
			if(typeIndex == -1)
				CurrentSeason = null;
			else
			if(typeIndex == -2)
			{
				Int64 staticID = br.ReadInt64();
				if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
					CurrentSeason = (CurrentSeason)ClassCreator.StaticObjects[staticID];
				else
					CurrentSeason = null;
			}
			else
			if(br.ContainReadObject(typeIndex))
			{
				CurrentSeason = (CurrentSeason)br.GetReadObject(typeIndex);
			}
			else 
			{ 
				CurrentSeason = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.CurrentSeason;
				if(CurrentSeason != null) 
				{
					br.AddToReadObject(typeIndex, CurrentSeason);
					CurrentSeason.DeserializeBin(br);
				}
			}									
			hash = br.ReadInt32();
			if(hash == -1)
			{
				KnownSpells = null;
			}
			else
			{
				KnownSpells = new List<SpellType>();
				for(int i17=0; i17 < hash; i17++)
				{
					typeIndex = br.ReadInt32();
					if(typeIndex == -1)
						KnownSpells.Add(null);
					else
					if(typeIndex == -2)
					{
						Int64 staticID = br.ReadInt64();
						if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							KnownSpells.Add((SpellType)ClassCreator.StaticObjects[staticID]);
						else
							KnownSpells.Add(null);
					}
					else
					if(br.ContainReadObject(typeIndex))
					{
						KnownSpells.Add((SpellType)br.GetReadObject(typeIndex));
					}
					else 
					{ 
						SpellType insItem = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.SpellType;
						if(insItem != null) 
						{
							br.AddToReadObject(typeIndex, insItem);
							insItem.DeserializeBin(br);
						}
						KnownSpells.Add(insItem);
					}
				}
			}					
			// Read without a marker, matching the bare write in SerializeBin.
			Version = br.ReadString();
						
			typeIndex = br.ReadInt32();
			if(typeIndex == -1)
				GameSettings = null;
			else
			if(typeIndex == -2)
			{
				Int64 staticID = br.ReadInt64();
				if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
					GameSettings = (Settings)ClassCreator.StaticObjects[staticID];
				else
					GameSettings = null;
			}
			else
			if(br.ContainReadObject(typeIndex))
			{
				GameSettings = (Settings)br.GetReadObject(typeIndex);
			}
			else 
			{ 
				GameSettings = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.Settings;
				if(GameSettings != null) 
				{
					br.AddToReadObject(typeIndex, GameSettings);
					GameSettings.DeserializeBin(br);
				}
			}				
			typeIndex = br.ReadInt32();
			if(typeIndex == -1)
				ScoreContainer = null;
			else
			if(typeIndex == -2)
			{
				Int64 staticID = br.ReadInt64();
				if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
					ScoreContainer = (ScoreContainer)ClassCreator.StaticObjects[staticID];
				else
					ScoreContainer = null;
			}
			else
			if(br.ContainReadObject(typeIndex))
			{
				ScoreContainer = (ScoreContainer)br.GetReadObject(typeIndex);
			}
			else 
			{ 
				ScoreContainer = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.ScoreContainer;
				if(ScoreContainer != null) 
				{
					br.AddToReadObject(typeIndex, ScoreContainer);
					ScoreContainer.DeserializeBin(br);
				}
			}				
			typeIndex = br.ReadInt32();
			if(typeIndex == -1)
				MarkerSystem = null;
			else
			if(typeIndex == -2)
			{
				Int64 staticID = br.ReadInt64();
				if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
					MarkerSystem = (MarkerSystem)ClassCreator.StaticObjects[staticID];
				else
					MarkerSystem = null;
			}
			else
			if(br.ContainReadObject(typeIndex))
			{
				MarkerSystem = (MarkerSystem)br.GetReadObject(typeIndex);
			}
			else 
			{ 
				MarkerSystem = LogicEngine.ClassCreator.Create(br.ReadString()) as LogicEngine.MarkerSystem;
				if(MarkerSystem != null) 
				{
					br.AddToReadObject(typeIndex, MarkerSystem);
					MarkerSystem.DeserializeBin(br);
				}
			}							
			
			// Runs after all fields, so a generated season uses the loaded Round.
			OnAfterDeserialize();
		}
		
		/// <summary>
		/// Skips the type tag and returns a new Game filled by DeserializeBin.
		/// </summary>
		public static Game DeserializeObject(byte[] data)
		{
			using (var br = new GBufferReader(data))
			{	
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		public static Game DeserializeObject(GBufferReader br)
		{
			Game item = new Game();
			item.DeserializeBin(br);
   
			return item;
		}
		
		/// <summary>
		/// Reads one field block: both keys, then the end offset. next is used only when no reader
		/// matches, so a reader found under either key must consume exactly the payload for the
		/// following block to line up.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string fType = br.ReadString();
			string fName = br.ReadString();		
			int next = br.ReadInt32();
			
			if(ReadField.ContainsKey(fType))
			{
				// Readers are looked up by the numeric-pair hash first.
				ReadField[fType](br,this);
			}
			else
			{
				// The name/type key is the fallback when the numeric key is missing; each miss is
				// logged through Error.AddError.
				Error.AddError("DeserializeBinVersionSafe: HashID Game."+fName+" not found. Try load by hashName...", "");
				if(ReadField.ContainsKey(fName))
				{
					ReadField[fName](br,this);
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName Game."+fName+" not found. Goto next field.", "");
					// Seeking to next skips the payload of a field this Game does not know, so the
					// following block starts in the right place.
					br.Position = next;
				}
			}
			// Runs after every field, not once at the end. Example: on a new Game, reading
			// Campaign first finds CurrentSeason null and builds a season from Round 1; the later
			// Round and CurrentSeason blocks overwrite both, and if the stored CurrentSeason is
			// null, the call after that block rebuilds it from the loaded Round.
			OnAfterDeserialize();
		}
		
		
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if(File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if(File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}

		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (var br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (var br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		
		/// <summary>
		/// The bool from DeserializeBinVersionSafe is discarded, so a stream that failed partway
		/// still returns a partly filled Game.
		/// </summary>
		public static Game DeserializeObjectVersionSafe(byte[] data)
		{
			using (var br = new GBufferReader(data))
			{	
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		
		public static Game DeserializeObjectVersionSafe(GBufferReader br)
		{
			Game item = new Game();
			item.DeserializeBinVersionSafe(br);
		
			return item;
		}
		
		/// <summary>
		/// Reads the field count and then that many field blocks. Any exception stops the loop,
		/// logs its message through Error.AddError and returns false; fields read before the
		/// failure keep their new values. Returns true when every block was read.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{	
			int fCount;
			bool ok = true;
			
			try
			{		
				
				
				fCount = br.ReadInt32();
				for(int i = 0; i < fCount; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception ex)
			{
				ok = false;
				Error.AddError(ex.Message, "");
			}
			
			return ok;
		}


		/// <summary>
		/// Estimates the progress total for Save by following its traversal. MaxValue rises by one
		/// on entry and one on exit. Each object field adds IncMax(1) when it is static or already
		/// in pc.ObjSet, or records its GetHashCode and recurses. Each list adds 2, then 1 per
		/// null, static or repeated element, recurses for new ones, and adds 1 more; Round and
		/// Version add 1 when set. Example: only Round 5 and two static Characters give 1 + 5 + 1 +
		/// 1 = 8 units.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;

			if(Campaign != null)
			{
				// The text routes test the type-named ID (Campaign_ObjectID) and do not check
				// registration, unlike Pack.
				if(Campaign.Campaign_ObjectID != 0)
				{					
					pc.IncMax(1);
				}
				else
				{					
					// GetHashCode is the identity here, the same value Save puts in fs.ObjSet and
					// in its Hash attributes.
					if(!pc.ObjSet.Contains(Campaign.GetHashCode()))
					{
						pc.ObjSet.Add(Campaign.GetHashCode());
						Campaign.CalcMaxSize(pc);
					}
					else
					{
						pc.IncMax(1);
					}
				}
			}
			
			if(Map != null)
			{
				if(Map.HexMap_ObjectID != 0)
				{					
					pc.IncMax(1);
				}
				else
				{					
					if(!pc.ObjSet.Contains(Map.GetHashCode()))
					{
						pc.ObjSet.Add(Map.GetHashCode());
						Map.CalcMaxSize(pc);
					}
					else
					{
						pc.IncMax(1);
					}
				}
			}
			
			if(Spire != null)
			{
				if(Spire.Spire_ObjectID != 0)
				{					
					pc.IncMax(1);
				}
				else
				{					
					if(!pc.ObjSet.Contains(Spire.GetHashCode()))
					{
						pc.ObjSet.Add(Spire.GetHashCode());
						Spire.CalcMaxSize(pc);
					}
					else
					{
						pc.IncMax(1);
					}
				}
			}
			
			if(Characters != null)
			{
				// Two units for the list, which lines up with the opening item and the Count item
				// that Save writes before the elements; an empty non-null list therefore still
				// adds 3.
				pc.IncMax(1);
				pc.IncMax(1);
				
				for(int i5=0; i5 < Characters.Count; i5++)
				{
					if(Characters[i5] != null)
					{
						if(Characters[i5].Character_ObjectID != 0)
						{					
							pc.IncMax(1);
						}
						else
						{						
							if(!pc.ObjSet.Contains(Characters[i5].GetHashCode()))
							{
								pc.ObjSet.Add(Characters[i5].GetHashCode());
								Characters[i5].CalcMaxSize(pc);
							}
							else
							{
								pc.IncMax(1);
							}
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				// One unit for the list's closing item.
				pc.IncMax(1);
			}
			
			if(PlayerParty != null)
			{
				if(PlayerParty.MovingParty_ObjectID != 0)
				{					
					pc.IncMax(1);
				}
				else
				{					
					if(!pc.ObjSet.Contains(PlayerParty.GetHashCode()))
					{
						pc.ObjSet.Add(PlayerParty.GetHashCode());
						PlayerParty.CalcMaxSize(pc);
					}
					else
					{
						pc.IncMax(1);
					}
				}
			}
			
			if(Dead != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				
				for(int i11=0; i11 < Dead.Count; i11++)
				{
					if(Dead[i11] != null)
					{
						if(Dead[i11].Character_ObjectID != 0)
						{					
							pc.IncMax(1);
						}
						else
						{						
							if(!pc.ObjSet.Contains(Dead[i11].GetHashCode()))
							{
								pc.ObjSet.Add(Dead[i11].GetHashCode());
								Dead[i11].CalcMaxSize(pc);
							}
							else
							{
								pc.IncMax(1);
							}
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			
			if(Quests != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				
				for(int i12=0; i12 < Quests.Count; i12++)
				{
					if(Quests[i12] != null)
					{
						if(Quests[i12].QuestGoal_ObjectID != 0)
						{					
							pc.IncMax(1);
						}
						else
						{						
							if(!pc.ObjSet.Contains(Quests[i12].GetHashCode()))
							{
								pc.ObjSet.Add(Quests[i12].GetHashCode());
								Quests[i12].CalcMaxSize(pc);
							}
							else
							{
								pc.IncMax(1);
							}
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			
			if(CompletedQuests != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				
				for(int i13=0; i13 < CompletedQuests.Count; i13++)
				{
					if(CompletedQuests[i13] != null)
					{
						if(CompletedQuests[i13].QuestGoal_ObjectID != 0)
						{					
							pc.IncMax(1);
						}
						else
						{						
							if(!pc.ObjSet.Contains(CompletedQuests[i13].GetHashCode()))
							{
								pc.ObjSet.Add(CompletedQuests[i13].GetHashCode());
								CompletedQuests[i13].CalcMaxSize(pc);
							}
							else
							{
								pc.IncMax(1);
							}
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			
			// Counted under the same conditions that Save uses to write Round and Version.
			if(Round != 0)
			{
				pc.IncMax(1);
			}
			
			if(CurrentSeason != null)
			{
				if(CurrentSeason.CurrentSeason_ObjectID != 0)
				{					
					pc.IncMax(1);
				}
				else
				{					
					if(!pc.ObjSet.Contains(CurrentSeason.GetHashCode()))
					{
						pc.ObjSet.Add(CurrentSeason.GetHashCode());
						CurrentSeason.CalcMaxSize(pc);
					}
					else
					{
						pc.IncMax(1);
					}
				}
			}
			
			if(KnownSpells != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				
				for(int i17=0; i17 < KnownSpells.Count; i17++)
				{
					if(KnownSpells[i17] != null)
					{
						if(KnownSpells[i17].SpellType_ObjectID != 0)
						{					
							pc.IncMax(1);
						}
						else
						{						
							if(!pc.ObjSet.Contains(KnownSpells[i17].GetHashCode()))
							{
								pc.ObjSet.Add(KnownSpells[i17].GetHashCode());
								KnownSpells[i17].CalcMaxSize(pc);
							}
							else
							{
								pc.IncMax(1);
							}
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			
			if(Version != "")
			{
				pc.IncMax(1);
			}
			
			if(GameSettings != null)
			{
				if(GameSettings.Settings_ObjectID != 0)
				{					
					pc.IncMax(1);
				}
				else
				{					
					if(!pc.ObjSet.Contains(GameSettings.GetHashCode()))
					{
						pc.ObjSet.Add(GameSettings.GetHashCode());
						GameSettings.CalcMaxSize(pc);
					}
					else
					{
						pc.IncMax(1);
					}
				}
			}
			
			if(ScoreContainer != null)
			{
				if(ScoreContainer.ScoreContainer_ObjectID != 0)
				{					
					pc.IncMax(1);
				}
				else
				{					
					if(!pc.ObjSet.Contains(ScoreContainer.GetHashCode()))
					{
						pc.ObjSet.Add(ScoreContainer.GetHashCode());
						ScoreContainer.CalcMaxSize(pc);
					}
					else
					{
						pc.IncMax(1);
					}
				}
			}
			
			if(MarkerSystem != null)
			{
				if(MarkerSystem.MarkerSystem_ObjectID != 0)
				{					
					pc.IncMax(1);
				}
				else
				{					
					if(!pc.ObjSet.Contains(MarkerSystem.GetHashCode()))
					{
						pc.ObjSet.Add(MarkerSystem.GetHashCode());
						MarkerSystem.CalcMaxSize(pc);
					}
					else
					{
						pc.IncMax(1);
					}
				}
			}
      
			// Exit unit, paired with the increment on entry.
			pc.MaxValue++;
		}

		/// <summary>
		/// Builds the whole text in memory through FileStringSaver and writes it with one
		/// WriteAllBytes. CalcMaxSize runs first when a progress object is given, so the maximum is
		/// known before progress is reported against it. The root carries the constant class ID
		/// string and its own GetHashCode, cast to uint so the hash text is never negative.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if(prg != null)
			{
				CalcMaxSize(prg);
			}
			byte[] result = null;
			
			using (var fs = new FileStringSaver(prg))
			{
				Save(fs, "Game", "571AC3FF4B06B1E1", ((uint)GetHashCode()).ToString());				
				result = fs.ToArray();
			}
			
			File.WriteAllBytes(fileName, result);
		}

		/// <summary>
		/// Same output as Save, but FileStringSaver is given fileName and no bytes are collected
		/// here.
		/// </summary>
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if(prg != null)
			{
				CalcMaxSize(prg);
			}

			using (var fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "Game", "571AC3FF4B06B1E1", ((uint)GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Writes this Game as an 'O' item, its fields, and a closing 'E' that carries the same
		/// objID. Each object field becomes a 'P' with StaticID when its type-named ID is nonzero,
		/// a nested body when its hash is not yet in fs.ObjSet, or a 'P' with just the Hash
		/// otherwise.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// A non-empty objID marks a field-level object and adds class and field IDs. List
			// elements pass an empty objID and get only name, key and hash.
			if (objID != "")
			{
				fs.Write(new FSItem('O') {Name = objName, FieldType = "Class", ClassID="571AC3FF4B06B1E1", FieldID=objID, KeyValue = key, Hash = objHash});
			
			}
			else
			{
				fs.Write(new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash});
			}
			
			
			if(Campaign != null)
			{
				if(Campaign.Campaign_ObjectID != 0)
				{					
					fs.Write(new FSItem('P') { Name = "Campaign", ClassID="1E29DEFBB5024A51", FieldType="Class", FieldID ="5E29DF021E024F4C" ,StaticID=Campaign.Campaign_ObjectID.ToString()});
				}
				else
				{
					if(!fs.ObjSet.Contains(Campaign.GetHashCode()))
					{
						// The hash is added before recursing, so a reference back to this object
						// from inside its own body is written as a hash-only 'P'.
						fs.ObjSet.Add(Campaign.GetHashCode());
						Campaign.Save(fs, "Campaign", "5E29DF021E024F4C", ((uint)Campaign.GetHashCode()).ToString());
					}
					else
					{
						// A repeat reference keeps the class and field IDs, so Load's Campaign
						// case still matches it and finds the object in sr.Objects by hash.
						fs.Write(new FSItem('P') { Name = "Campaign", Hash = ((uint)Campaign.GetHashCode()).ToString(), ClassID="1E29DEFBB5024A51", FieldType="Class", FieldID ="5E29DF021E024F4C"});
					}
				}
			}
			
			// The party goes before the map and the characters, which hold it as a Party: the text
			// readers make the declared type where a body first comes, so it must be read as itself.
			if(PlayerParty != null)
			{
				if(PlayerParty.MovingParty_ObjectID != 0)
				{					
					fs.Write(new FSItem('P') { Name = "PlayerParty", ClassID="2B51FD4BF906F604", FieldType="Class", FieldID ="7E32CC71B8025204" ,StaticID=PlayerParty.MovingParty_ObjectID.ToString()});
				}
				else
				{
					if(!fs.ObjSet.Contains(PlayerParty.GetHashCode()))
					{
						fs.ObjSet.Add(PlayerParty.GetHashCode());
						PlayerParty.Save(fs, "PlayerParty", "7E32CC71B8025204", ((uint)PlayerParty.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "PlayerParty", Hash = ((uint)PlayerParty.GetHashCode()).ToString(), ClassID="2B51FD4BF906F604", FieldType="Class", FieldID ="7E32CC71B8025204"});
					}
				}
			}
			
			if(Map != null)
			{
				if(Map.HexMap_ObjectID != 0)
				{					
					fs.Write(new FSItem('P') { Name = "Map", ClassID="771AC418A406B5DF", FieldType="Class", FieldID ="6B1AC409A406B5C1" ,StaticID=Map.HexMap_ObjectID.ToString()});
				}
				else
				{
					if(!fs.ObjSet.Contains(Map.GetHashCode()))
					{
						fs.ObjSet.Add(Map.GetHashCode());
						Map.Save(fs, "Map", "6B1AC409A406B5C1", ((uint)Map.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Map", Hash = ((uint)Map.GetHashCode()).ToString(), ClassID="771AC418A406B5DF", FieldType="Class", FieldID ="6B1AC409A406B5C1"});
					}
				}
			}
			
			if(Spire != null)
			{
				if(Spire.Spire_ObjectID != 0)
				{					
					fs.Write(new FSItem('P') { Name = "Spire", ClassID="2F6F55596303658C", FieldType="Class", FieldID ="631BC3292D06BAD4" ,StaticID=Spire.Spire_ObjectID.ToString()});
				}
				else
				{
					if(!fs.ObjSet.Contains(Spire.GetHashCode()))
					{
						fs.ObjSet.Add(Spire.GetHashCode());
						Spire.Save(fs, "Spire", "631BC3292D06BAD4", ((uint)Spire.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Spire", Hash = ((uint)Spire.GetHashCode()).ToString(), ClassID="2F6F55596303658C", FieldType="Class", FieldID ="631BC3292D06BAD4"});
					}
				}
			}
			
			if(Characters != null)
			{
				// A list is framed by an 'O' with ListType "List" and an 'E' with the same
				// FieldID, with a Count item first. Elements are named Characters[i] and carry no
				// FieldID, so Load reads them by position.
				fs.Write(new FSItem('O') { Name = "Characters", FieldID="5B1BFB17BD076C01",ListType="List",FieldType="Class", ClassID="0F1BB4C94E0618D1", Hash=((uint)Characters.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType="Int", Value = Characters.Count.ToString()});
			
				for(int i5=0; i5 < Characters.Count; i5++)
				{
					if(Characters[i5] != null)
					{
						if(Characters[i5].Character_ObjectID != 0)
						{					
							// A static element is a 'P' holding only its name and StaticID; Load
							// resolves it through StaticObjects and gets null when the ID is not
							// registered.
							fs.Write(new FSItem('P') { Name = "Characters["+i5+"]", StaticID=Characters[i5].Character_ObjectID.ToString()});
						}
						else
						{
							if(!fs.ObjSet.Contains(Characters[i5].GetHashCode()))
							{
								fs.ObjSet.Add(Characters[i5].GetHashCode());
								Characters[i5].Save(fs, "Characters["+i5+"]", "", ((uint)Characters[i5].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "Characters["+i5+"]", Hash = ((uint)Characters[i5].GetHashCode()).ToString()});
							}
						}
					}
					else
					{
						// A null element is still written, as a 'P' with Value "null"; having
						// neither StaticID nor Hash, it loads back as a null slot.
						fs.Write(new FSItem('P') { Name = "Characters["+i5+"]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "Characters", FieldID="5B1BFB17BD076C01"});
			}
			
			if(Dead != null)
			{
				fs.Write(new FSItem('O') { Name = "Dead", FieldID="5B1BFB276F076EC5",ListType="List",FieldType="Class", ClassID="0F1BB4C94E0618D1", Hash=((uint)Dead.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType="Int", Value = Dead.Count.ToString()});
			
				for(int i11=0; i11 < Dead.Count; i11++)
				{
					if(Dead[i11] != null)
					{
						if(Dead[i11].Character_ObjectID != 0)
						{					
							fs.Write(new FSItem('P') { Name = "Dead["+i11+"]", StaticID=Dead[i11].Character_ObjectID.ToString()});
						}
						else
						{
							if(!fs.ObjSet.Contains(Dead[i11].GetHashCode()))
							{
								fs.ObjSet.Add(Dead[i11].GetHashCode());
								Dead[i11].Save(fs, "Dead["+i11+"]", "", ((uint)Dead[i11].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "Dead["+i11+"]", Hash = ((uint)Dead[i11].GetHashCode()).ToString()});
							}
						}
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Dead["+i11+"]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "Dead", FieldID="5B1BFB276F076EC5"});
			}
			
			if(Quests != null)
			{
				fs.Write(new FSItem('O') { Name = "Quests", FieldID="5C33657E57063460",ListType="List",FieldType="Class", ClassID="2E161BFC1A011453", Hash=((uint)Quests.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType="Int", Value = Quests.Count.ToString()});
			
				for(int i12=0; i12 < Quests.Count; i12++)
				{
					if(Quests[i12] != null)
					{
						if(Quests[i12].QuestGoal_ObjectID != 0)
						{					
							fs.Write(new FSItem('P') { Name = "Quests["+i12+"]", StaticID=Quests[i12].QuestGoal_ObjectID.ToString()});
						}
						else
						{
							if(!fs.ObjSet.Contains(Quests[i12].GetHashCode()))
							{
								fs.ObjSet.Add(Quests[i12].GetHashCode());
								Quests[i12].Save(fs, "Quests["+i12+"]", "", ((uint)Quests[i12].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "Quests["+i12+"]", Hash = ((uint)Quests[i12].GetHashCode()).ToString()});
							}
						}
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Quests["+i12+"]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "Quests", FieldID="5C33657E57063460"});
			}
			
			if(CompletedQuests != null)
			{
				fs.Write(new FSItem('O') { Name = "CompletedQuests", FieldID="163AFD719F01E9C1",ListType="List",FieldType="Class", ClassID="2E161BFC1A011453", Hash=((uint)CompletedQuests.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType="Int", Value = CompletedQuests.Count.ToString()});
			
				for(int i13=0; i13 < CompletedQuests.Count; i13++)
				{
					if(CompletedQuests[i13] != null)
					{
						if(CompletedQuests[i13].QuestGoal_ObjectID != 0)
						{					
							fs.Write(new FSItem('P') { Name = "CompletedQuests["+i13+"]", StaticID=CompletedQuests[i13].QuestGoal_ObjectID.ToString()});
						}
						else
						{
							if(!fs.ObjSet.Contains(CompletedQuests[i13].GetHashCode()))
							{
								fs.ObjSet.Add(CompletedQuests[i13].GetHashCode());
								CompletedQuests[i13].Save(fs, "CompletedQuests["+i13+"]", "", ((uint)CompletedQuests[i13].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "CompletedQuests["+i13+"]", Hash = ((uint)CompletedQuests[i13].GetHashCode()).ToString()});
							}
						}
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "CompletedQuests["+i13+"]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "CompletedQuests", FieldID="163AFD719F01E9C1"});
			}
			
			// A Round of 0 is not written, so loading such a file leaves Round at its current
			// value, 1 on a new Game.
			if(Round != 0)
			{
				fs.Write(new FSItem('P') { Name = "Round", FieldType="Int", FieldID ="674DDF80C10743A6" , Value = Round.ToString()});
			}
			
			if(CurrentSeason != null)
			{
				if(CurrentSeason.CurrentSeason_ObjectID != 0)
				{					
					fs.Write(new FSItem('P') { Name = "CurrentSeason", ClassID="5F46DB570903FE61", FieldType="Class", FieldID ="6731A942D801A282" ,StaticID=CurrentSeason.CurrentSeason_ObjectID.ToString()});
				}
				else
				{
					if(!fs.ObjSet.Contains(CurrentSeason.GetHashCode()))
					{
						fs.ObjSet.Add(CurrentSeason.GetHashCode());
						CurrentSeason.Save(fs, "CurrentSeason", "6731A942D801A282", ((uint)CurrentSeason.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "CurrentSeason", Hash = ((uint)CurrentSeason.GetHashCode()).ToString(), ClassID="5F46DB570903FE61", FieldType="Class", FieldID ="6731A942D801A282"});
					}
				}
			}
			
			if(KnownSpells != null)
			{
				fs.Write(new FSItem('O') { Name = "KnownSpells", FieldID="1E6CE406750173CF",ListType="List",FieldType="Class", ClassID="657FA9B4B7060A5C", Hash=((uint)KnownSpells.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType="Int", Value = KnownSpells.Count.ToString()});
			
				for(int i17=0; i17 < KnownSpells.Count; i17++)
				{
					if(KnownSpells[i17] != null)
					{
						if(KnownSpells[i17].SpellType_ObjectID != 0)
						{					
							fs.Write(new FSItem('P') { Name = "KnownSpells["+i17+"]", StaticID=KnownSpells[i17].SpellType_ObjectID.ToString()});
						}
						else
						{
							if(!fs.ObjSet.Contains(KnownSpells[i17].GetHashCode()))
							{
								fs.ObjSet.Add(KnownSpells[i17].GetHashCode());
								KnownSpells[i17].Save(fs, "KnownSpells["+i17+"]", "", ((uint)KnownSpells[i17].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "KnownSpells["+i17+"]", Hash = ((uint)KnownSpells[i17].GetHashCode()).ToString()});
							}
						}
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "KnownSpells["+i17+"]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "KnownSpells", FieldID="1E6CE406750173CF"});
			}
			
			// An empty Version is not written, so Load leaves Version as it was.
			if(!String.IsNullOrEmpty(Version))
			{
				fs.Write(new FSItem('P') { Name = "Version", FieldType="String", FieldID="0F2C1DE2BF0211C8", Value=Version.ToString()});
			}
			
			if(GameSettings != null)
			{
				if(GameSettings.Settings_ObjectID != 0)
				{					
					fs.Write(new FSItem('P') { Name = "GameSettings", ClassID="1775FD3FEA02DCF3", FieldType="Class", FieldID ="3F75FD869602E8AD" ,StaticID=GameSettings.Settings_ObjectID.ToString()});
				}
				else
				{
					if(!fs.ObjSet.Contains(GameSettings.GetHashCode()))
					{
						fs.ObjSet.Add(GameSettings.GetHashCode());
						GameSettings.Save(fs, "GameSettings", "3F75FD869602E8AD", ((uint)GameSettings.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "GameSettings", Hash = ((uint)GameSettings.GetHashCode()).ToString(), ClassID="1775FD3FEA02DCF3", FieldType="Class", FieldID ="3F75FD869602E8AD"});
					}
				}
			}
			
			if(ScoreContainer != null)
			{
				if(ScoreContainer.ScoreContainer_ObjectID != 0)
				{					
					fs.Write(new FSItem('P') { Name = "ScoreContainer", ClassID="3FBBE9B5FA026E12", FieldType="Class", FieldID ="47BBE9EA87027B88" ,StaticID=ScoreContainer.ScoreContainer_ObjectID.ToString()});
				}
				else
				{
					if(!fs.ObjSet.Contains(ScoreContainer.GetHashCode()))
					{
						fs.ObjSet.Add(ScoreContainer.GetHashCode());
						ScoreContainer.Save(fs, "ScoreContainer", "47BBE9EA87027B88", ((uint)ScoreContainer.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "ScoreContainer", Hash = ((uint)ScoreContainer.GetHashCode()).ToString(), ClassID="3FBBE9B5FA026E12", FieldType="Class", FieldID ="47BBE9EA87027B88"});
					}
				}
			}
			
			if(MarkerSystem != null)
			{
				if(MarkerSystem.MarkerSystem_ObjectID != 0)
				{					
					fs.Write(new FSItem('P') { Name = "MarkerSystem", ClassID="1B5B3A03CC03112A", FieldType="Class", FieldID ="7F5B3A2716031C14" ,StaticID=MarkerSystem.MarkerSystem_ObjectID.ToString()});
				}
				else
				{
					if(!fs.ObjSet.Contains(MarkerSystem.GetHashCode()))
					{
						fs.ObjSet.Add(MarkerSystem.GetHashCode());
						MarkerSystem.Save(fs, "MarkerSystem", "7F5B3A2716031C14", ((uint)MarkerSystem.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "MarkerSystem", Hash = ((uint)MarkerSystem.GetHashCode()).ToString(), ClassID="1B5B3A03CC03112A", FieldType="Class", FieldID ="7F5B3A2716031C14"});
					}
				}
			}
			// Closes this object with the same field ID that opened it; Load in the enclosing
			// object stops on this item.
			fs.Write(new FSItem('E') { Name = objName, FieldID=objID});		
		}

		/// <summary>
		/// A missing file is ignored. The bytes are handed to a FileStringLoader, and
		/// Load(FileStringLoader) reads the items from it.
		/// </summary>
		public void Load(string fileName, ProgressCalc prg = null)
		{
			if(File.Exists(fileName))
			{
				using (var fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				{
					Load(fs);
				}
			}
		}

		/// <summary>
		/// Same as Load, except that FileStringLoader is given the file name.
		/// </summary>
		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if(File.Exists(fileName))
			{
				using (var fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}
		
		/// <summary>
		/// Reads items until an 'E' ends this object or the stream runs out, dispatching each on
		/// its FieldID. Object fields resolve a StaticID through ClassCreator.StaticObjects, then a
		/// Hash through sr.Objects; only an item that is not a 'P' creates a new object. It does
		/// not call OnAfterDeserialize, and fields that have no item keep their current values.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while(!sr.EndFile)
			{
				FSItem item = sr.Read();				
				// Any 'E' ends this Game, including the root's own closing item; nested objects
				// consume their own 'E' inside their Load.
				if(item.Mode == 'E')
					return; // Если объект закончился		
				string fieldID = item.FieldID;
				
				// The root 'O' item that Save writes first carries the Game's own field ID, which
				// matches no case, so it passes through. Items with any unmatched FieldID are
				// likewise passed over.
				switch (fieldID)
				{		
					
					case "5E29DF021E024F4C": //Campaign
					{
						{ // Проверяем, не сохранялся ли объект ранее
						FSItem item1 = item;
						// Only an item of the expected class is decoded; an item of another class
						// falls through to the skip loop below.
						if(item.FieldType == "Class" && item.ClassID == "1E29DEFBB5024A51")
						{ //Объект
							// This field's 'E' at this point stands for a null value, and Campaign
							// is left unchanged.
							if(item1.Mode == 'E' && item1.FieldID=="5E29DF021E024F4C")
							{// Объект null
								continue;
							}
							Int64 StaticObjectID = 0;
							uint objectKey = 0;
							Campaign insItem3 = null;
							if(!String.IsNullOrEmpty(item1.StaticID) && item1.StaticID != "0")
							{	
								// TryParse leaves StaticObjectID at 0 on bad text, which sends the
								// item on to the hash lookup.
								Int64.TryParse(item1.StaticID, out StaticObjectID);
							}
							
							if(StaticObjectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(StaticObjectID))
							{
								insItem3 = (Campaign)LogicEngine.ClassCreator.StaticObjects[StaticObjectID];
							}
							else
							{
								if(!String.IsNullOrEmpty(item1.Hash) && item1.Hash != "0")
								{	
									uint.TryParse(item1.Hash, out objectKey);
								}
								// A hash-only 'P' whose object has not been read yet leaves
								// insItem3 null, and Campaign becomes null.
								if(objectKey != 0 && sr.Exists(objectKey))
								{
									insItem3 = (Campaign)sr.Objects[objectKey];
								}
								// В проекте объект не заполнялся
								else if( item1.Mode != 'P') 
								{
									insItem3 = new LogicEngine.Campaign();
									// The new object is registered under its hash before its Load,
									// so references from within its body resolve to it.
									if (objectKey != 0) sr.Objects[objectKey] = insItem3;
									insItem3.Load(sr);
								}
							}

							Campaign = insItem3;
							
							continue;
						}
						
						}
						
						// Reached only for an item of another class; if it is already this field's
						// 'E', there is nothing to skip.
						if(item.Mode == 'E' && item.FieldID == "5E29DF021E024F4C") 
						{
							break; // Если нужный объект закончился				
						}
						
						// Skips the mismatched field's items up to its closing 'E' with this
						// FieldID, or to the end of the stream.
						do
						{
							item = sr.Read();
							if(item.Mode == 'E' && item.FieldID == "5E29DF021E024F4C")
							{
								break;
							}
						} while(!sr.EndFile);
						break;
					}					
						
					
					// Same decoding as Campaign, with HexMap's class and field IDs.
					case "6B1AC409A406B5C1": //Map
					{
						{ // Проверяем, не сохранялся ли объект ранее
						FSItem item2 = item;
						if(item.FieldType == "Class" && item.ClassID == "771AC418A406B5DF")
						{ //Объект
							if(item2.Mode == 'E' && item2.FieldID=="6B1AC409A406B5C1")
							{// Объект null
								continue;
							}
							Int64 StaticObjectID = 0;
							uint objectKey = 0;
							HexMap insItem4 = null;
							if(!String.IsNullOrEmpty(item2.StaticID) && item2.StaticID != "0")
							{	
								Int64.TryParse(item2.StaticID, out StaticObjectID);
							}
							
							if(StaticObjectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(StaticObjectID))
							{
								insItem4 = (HexMap)LogicEngine.ClassCreator.StaticObjects[StaticObjectID];
							}
							else
							{
								if(!String.IsNullOrEmpty(item2.Hash) && item2.Hash != "0")
								{	
									uint.TryParse(item2.Hash, out objectKey);
								}
								if(objectKey != 0 && sr.Exists(objectKey))
								{
									insItem4 = (HexMap)sr.Objects[objectKey];
								}
								// В проекте объект не заполнялся
								else if( item2.Mode != 'P') 
								{
									insItem4 = new LogicEngine.HexMap();
									if (objectKey != 0) sr.Objects[objectKey] = insItem4;
									insItem4.Load(sr);
								}
							}

							Map = insItem4;
							
							continue;
						}
						
						}
						
						if(item.Mode == 'E' && item.FieldID == "6B1AC409A406B5C1") 
						{
							break; // Если нужный объект закончился				
						}
						
						do
						{
							item = sr.Read();
							if(item.Mode == 'E' && item.FieldID == "6B1AC409A406B5C1")
							{
								break;
							}
						} while(!sr.EndFile);
						break;
					}					
						
					
					// Spire is assigned even when resolution gives null, which replaces the
					// default instance.
					case "631BC3292D06BAD4": //Spire
					{
						{ // Проверяем, не сохранялся ли объект ранее
						FSItem item3 = item;
						if(item.FieldType == "Class" && item.ClassID == "2F6F55596303658C")
						{ //Объект
							if(item3.Mode == 'E' && item3.FieldID=="631BC3292D06BAD4")
							{// Объект null
								continue;
							}
							Int64 StaticObjectID = 0;
							uint objectKey = 0;
							Spire insItem5 = null;
							if(!String.IsNullOrEmpty(item3.StaticID) && item3.StaticID != "0")
							{	
								Int64.TryParse(item3.StaticID, out StaticObjectID);
							}
							
							if(StaticObjectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(StaticObjectID))
							{
								insItem5 = (Spire)LogicEngine.ClassCreator.StaticObjects[StaticObjectID];
							}
							else
							{
								if(!String.IsNullOrEmpty(item3.Hash) && item3.Hash != "0")
								{	
									uint.TryParse(item3.Hash, out objectKey);
								}
								if(objectKey != 0 && sr.Exists(objectKey))
								{
									insItem5 = (Spire)sr.Objects[objectKey];
								}
								// В проекте объект не заполнялся
								else if( item3.Mode != 'P') 
								{
									insItem5 = new LogicEngine.Spire();
									if (objectKey != 0) sr.Objects[objectKey] = insItem5;
									insItem5.Load(sr);
								}
							}

							Spire = insItem5;
							
							continue;
						}
						
						}
						
						if(item.Mode == 'E' && item.FieldID == "631BC3292D06BAD4") 
						{
							break; // Если нужный объект закончился				
						}
						
						do
						{
							item = sr.Read();
							if(item.Mode == 'E' && item.FieldID == "631BC3292D06BAD4")
							{
								break;
							}
						} while(!sr.EndFile);
						break;
					}				
										
					
					// The Count item sizes a list pre-filled with nulls, and each following item
					// fills one slot by position. An early closing 'E' stops the loop and leaves
					// the remaining slots null. Example: Count 3 with items for slots 0 and 1,
					// then the 'E', gives [a, b, null].
					case "5B1BFB17BD076C01": //Characters
					{
						FSItem item4 = item;
						if(item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "0F1BB4C94E0618D1") // Если item это массив
						{
							item4 = sr.Read();
							int arrayLength_52;
							// A Count that does not parse becomes 0 and gives an empty list.
							int.TryParse(item4.Value, out arrayLength_52);							
							Characters = new LogicEngine.clList<LogicEngine.Character>(new LogicEngine.Character[arrayLength_52]);
							
							for(int i5=0; i5 < arrayLength_52; i5++)
							{
								item4 = sr.Read();
								// Stops when the list ends before Count elements were read.
								if(item4.Mode == 'E' && item4.FieldID=="5B1BFB17BD076C01") // Если массив закончился
								{
									break;
								}							
								Int64 StaticObjectID = 0;
								uint objectKey = 0;
								Character insItem6 = null;
								if(!String.IsNullOrEmpty(item4.StaticID) && item4.StaticID != "0")
								{	
									Int64.TryParse(item4.StaticID, out StaticObjectID);
								}
								
								if(StaticObjectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(StaticObjectID))
								{
									insItem6 = (Character)LogicEngine.ClassCreator.StaticObjects[StaticObjectID];
								}
								else
								{
									if(!String.IsNullOrEmpty(item4.Hash) && item4.Hash != "0")
									{
										uint.TryParse(item4.Hash, out objectKey);
									}
									if(objectKey != 0 && sr.Exists(objectKey))
									{
										insItem6 = (Character)sr.Objects[objectKey];
									}
									else if( item4.Mode != 'P')  // В проекте объект не заполнялся
									{
										// An element body is loaded into a new Character,
										// registered under its hash first, so the same Character
										// met again in Dead resolves by hash.
										insItem6 = new LogicEngine.Character();
										if (objectKey != 0) sr.Objects[objectKey] = insItem6;
										insItem6.Load(sr);
									}
								}

								// Slots are set by index, not appended, so the list keeps the
								// Count size even when items run short.
								Characters[i5] = insItem6;
							}
						}
			
						// After a full loop, item4 is the last element's opening item, not the
						// list's 'E', so the loop below reads on to consume that 'E'; after an
						// early break it already is the 'E'.
						if(item4.Mode == 'E' && item4.FieldID == "5B1BFB17BD076C01") 
						{
							break; // Если нужный объект закончился				
						}
						do
						{
							item4 = sr.Read();
							if(item4.Mode == 'E' && item4.FieldID == "5B1BFB17BD076C01")
							{
								break;
							}
						} while(!sr.EndFile);
						break;
					}					
						
					
					// Cases are chosen by FieldID, so their order here does not matter; the order
					// of items in the stream decides which body is read first, and Save puts the
					// party ahead of Map and Characters.
					case "7E32CC71B8025204": //PlayerParty
					{
						{ // Проверяем, не сохранялся ли объект ранее
						FSItem item5 = item;
						if(item.FieldType == "Class" && item.ClassID == "2B51FD4BF906F604")
						{ //Объект
							if(item5.Mode == 'E' && item5.FieldID=="7E32CC71B8025204")
							{// Объект null
								continue;
							}
							Int64 StaticObjectID = 0;
							uint objectKey = 0;
							MovingParty insItem7 = null;
							if(!String.IsNullOrEmpty(item5.StaticID) && item5.StaticID != "0")
							{	
								Int64.TryParse(item5.StaticID, out StaticObjectID);
							}
							
							if(StaticObjectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(StaticObjectID))
							{
								insItem7 = (MovingParty)LogicEngine.ClassCreator.StaticObjects[StaticObjectID];
							}
							else
							{
								if(!String.IsNullOrEmpty(item5.Hash) && item5.Hash != "0")
								{	
									uint.TryParse(item5.Hash, out objectKey);
								}
								if(objectKey != 0 && sr.Exists(objectKey))
								{
									insItem7 = (MovingParty)sr.Objects[objectKey];
								}
								// В проекте объект не заполнялся
								else if( item5.Mode != 'P') 
								{
									insItem7 = new LogicEngine.MovingParty();
									if (objectKey != 0) sr.Objects[objectKey] = insItem7;
									insItem7.Load(sr);
								}
							}

							PlayerParty = insItem7;
							
							continue;
						}
						
						}
						
						if(item.Mode == 'E' && item.FieldID == "7E32CC71B8025204") 
						{
							break; // Если нужный объект закончился				
						}
						
						do
						{
							item = sr.Read();
							if(item.Mode == 'E' && item.FieldID == "7E32CC71B8025204")
							{
								break;
							}
						} while(!sr.EndFile);
						break;
					}					
						
					
					// Decoded exactly like Characters. A Character whose body was already read
					// there is found here by its hash.
					case "5B1BFB276F076EC5": //Dead
					{
						FSItem item6 = item;
						if(item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "0F1BB4C94E0618D1") // Если item это массив
						{
							item6 = sr.Read();
							int arrayLength_56;
							int.TryParse(item6.Value, out arrayLength_56);							
							Dead = new LogicEngine.clList<LogicEngine.Character>(new LogicEngine.Character[arrayLength_56]);
							
							for(int i11=0; i11 < arrayLength_56; i11++)
							{
								item6 = sr.Read();
								if(item6.Mode == 'E' && item6.FieldID=="5B1BFB276F076EC5") // Если массив закончился
								{
									break;
								}							
								Int64 StaticObjectID = 0;
								uint objectKey = 0;
								Character insItem8 = null;
								if(!String.IsNullOrEmpty(item6.StaticID) && item6.StaticID != "0")
								{	
									Int64.TryParse(item6.StaticID, out StaticObjectID);
								}
								
								if(StaticObjectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(StaticObjectID))
								{
									insItem8 = (Character)LogicEngine.ClassCreator.StaticObjects[StaticObjectID];
								}
								else
								{
									if(!String.IsNullOrEmpty(item6.Hash) && item6.Hash != "0")
									{
										uint.TryParse(item6.Hash, out objectKey);
									}
									if(objectKey != 0 && sr.Exists(objectKey))
									{
										insItem8 = (Character)sr.Objects[objectKey];
									}
									else if( item6.Mode != 'P')  // В проекте объект не заполнялся
									{
										insItem8 = new LogicEngine.Character();
										if (objectKey != 0) sr.Objects[objectKey] = insItem8;
										insItem8.Load(sr);
									}
								}

								Dead[i11] = insItem8;
							}
						}
			
						if(item6.Mode == 'E' && item6.FieldID == "5B1BFB276F076EC5") 
						{
							break; // Если нужный объект закончился				
						}
						do
						{
							item6 = sr.Read();
							if(item6.Mode == 'E' && item6.FieldID == "5B1BFB276F076EC5")
							{
								break;
							}
						} while(!sr.EndFile);
						break;
					}					
						
					
					// Same slot-by-position decoding for QuestGoal elements.
					case "5C33657E57063460": //Quests
					{
						FSItem item7 = item;
						if(item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "2E161BFC1A011453") // Если item это массив
						{
							item7 = sr.Read();
							int arrayLength_57;
							int.TryParse(item7.Value, out arrayLength_57);							
							Quests = new LogicEngine.clList<LogicEngine.QuestGoal>(new LogicEngine.QuestGoal[arrayLength_57]);
							
							for(int i12=0; i12 < arrayLength_57; i12++)
							{
								item7 = sr.Read();
								if(item7.Mode == 'E' && item7.FieldID=="5C33657E57063460") // Если массив закончился
								{
									break;
								}							
								Int64 StaticObjectID = 0;
								uint objectKey = 0;
								QuestGoal insItem9 = null;
								if(!String.IsNullOrEmpty(item7.StaticID) && item7.StaticID != "0")
								{	
									Int64.TryParse(item7.StaticID, out StaticObjectID);
								}
								
								if(StaticObjectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(StaticObjectID))
								{
									insItem9 = (QuestGoal)LogicEngine.ClassCreator.StaticObjects[StaticObjectID];
								}
								else
								{
									if(!String.IsNullOrEmpty(item7.Hash) && item7.Hash != "0")
									{
										uint.TryParse(item7.Hash, out objectKey);
									}
									if(objectKey != 0 && sr.Exists(objectKey))
									{
										insItem9 = (QuestGoal)sr.Objects[objectKey];
									}
									else if( item7.Mode != 'P')  // В проекте объект не заполнялся
									{
										insItem9 = new LogicEngine.QuestGoal();
										if (objectKey != 0) sr.Objects[objectKey] = insItem9;
										insItem9.Load(sr);
									}
								}

								Quests[i12] = insItem9;
							}
						}
			
						if(item7.Mode == 'E' && item7.FieldID == "5C33657E57063460") 
						{
							break; // Если нужный объект закончился				
						}
						do
						{
							item7 = sr.Read();
							if(item7.Mode == 'E' && item7.FieldID == "5C33657E57063460")
							{
								break;
							}
						} while(!sr.EndFile);
						break;
					}					
						
					
					case "163AFD719F01E9C1": //CompletedQuests
					{
						FSItem item8 = item;
						if(item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "2E161BFC1A011453") // Если item это массив
						{
							item8 = sr.Read();
							int arrayLength_58;
							int.TryParse(item8.Value, out arrayLength_58);							
							// Rebuilt as a plain List of Count nulls, matching the field's
							// declared type.
							CompletedQuests = new List<LogicEngine.QuestGoal>(new LogicEngine.QuestGoal[arrayLength_58]);
							
							for(int i13=0; i13 < arrayLength_58; i13++)
							{
								item8 = sr.Read();
								if(item8.Mode == 'E' && item8.FieldID=="163AFD719F01E9C1") // Если массив закончился
								{
									break;
								}							
								Int64 StaticObjectID = 0;
								uint objectKey = 0;
								QuestGoal insItem10 = null;
								if(!String.IsNullOrEmpty(item8.StaticID) && item8.StaticID != "0")
								{	
									Int64.TryParse(item8.StaticID, out StaticObjectID);
								}
								
								if(StaticObjectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(StaticObjectID))
								{
									insItem10 = (QuestGoal)LogicEngine.ClassCreator.StaticObjects[StaticObjectID];
								}
								else
								{
									if(!String.IsNullOrEmpty(item8.Hash) && item8.Hash != "0")
									{
										uint.TryParse(item8.Hash, out objectKey);
									}
									if(objectKey != 0 && sr.Exists(objectKey))
									{
										insItem10 = (QuestGoal)sr.Objects[objectKey];
									}
									else if( item8.Mode != 'P')  // В проекте объект не заполнялся
									{
										insItem10 = new LogicEngine.QuestGoal();
										if (objectKey != 0) sr.Objects[objectKey] = insItem10;
										insItem10.Load(sr);
									}
								}

								CompletedQuests[i13] = insItem10;
							}
						}
			
						if(item8.Mode == 'E' && item8.FieldID == "163AFD719F01E9C1") 
						{
							break; // Если нужный объект закончился				
						}
						do
						{
							item8 = sr.Read();
							if(item8.Mode == 'E' && item8.FieldID == "163AFD719F01E9C1")
							{
								break;
							}
						} while(!sr.EndFile);
						break;
					}				
				
					
					// An Int item sets Round through AsInt and the setter; an item of any other
					// FieldType for this ID is skipped up to the matching 'E'.
					case "674DDF80C10743A6": //Round
					{
						FSItem item9 = item;
						if(item.FieldType == "Int")
						{
							if(item9.Mode == 'E' && item9.FieldID=="674DDF80C10743A6") // Объект null
							{
								continue;
							}
							Round = item9.AsInt();									
							continue;
						}
						
						if(item.Mode == 'E' && item.FieldID == "674DDF80C10743A6") 
						{
							break; // Если нужный объект закончился				
						}
						
						do
						{
							item = sr.Read();
							if(item.Mode == 'E' && item.FieldID == "674DDF80C10743A6")
							{
								break;
							}
						} while(!sr.EndFile);
						break;
					}					
						
					
					// A CurrentSeason item replaces the field. Because Load never calls
					// OnAfterDeserialize, a season that is missing or resolves to null is not
					// regenerated here.
					case "6731A942D801A282": //CurrentSeason
					{
						{ // Проверяем, не сохранялся ли объект ранее
						FSItem item10 = item;
						if(item.FieldType == "Class" && item.ClassID == "5F46DB570903FE61")
						{ //Объект
							if(item10.Mode == 'E' && item10.FieldID=="6731A942D801A282")
							{// Объект null
								continue;
							}
							Int64 StaticObjectID = 0;
							uint objectKey = 0;
							CurrentSeason insItem11 = null;
							if(!String.IsNullOrEmpty(item10.StaticID) && item10.StaticID != "0")
							{	
								Int64.TryParse(item10.StaticID, out StaticObjectID);
							}
							
							if(StaticObjectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(StaticObjectID))
							{
								insItem11 = (CurrentSeason)LogicEngine.ClassCreator.StaticObjects[StaticObjectID];
							}
							else
							{
								if(!String.IsNullOrEmpty(item10.Hash) && item10.Hash != "0")
								{	
									uint.TryParse(item10.Hash, out objectKey);
								}
								if(objectKey != 0 && sr.Exists(objectKey))
								{
									insItem11 = (CurrentSeason)sr.Objects[objectKey];
								}
								// В проекте объект не заполнялся
								else if( item10.Mode != 'P') 
								{
									insItem11 = new LogicEngine.CurrentSeason();
									if (objectKey != 0) sr.Objects[objectKey] = insItem11;
									insItem11.Load(sr);
								}
							}

							CurrentSeason = insItem11;
							
							continue;
						}
						
						}
						
						if(item.Mode == 'E' && item.FieldID == "6731A942D801A282") 
						{
							break; // Если нужный объект закончился				
						}
						
						do
						{
							item = sr.Read();
							if(item.Mode == 'E' && item.FieldID == "6731A942D801A282")
							{
								break;
							}
						} while(!sr.EndFile);
						break;
					}					
						
					
					// SpellType elements use the same slot-by-position decoding; a registered
					// static spell is shared from StaticObjects.
					case "1E6CE406750173CF": //KnownSpells
					{
						FSItem item11 = item;
						if(item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "657FA9B4B7060A5C") // Если item это массив
						{
							item11 = sr.Read();
							int arrayLength_63;
							int.TryParse(item11.Value, out arrayLength_63);							
							KnownSpells = new List<LogicEngine.SpellType>(new LogicEngine.SpellType[arrayLength_63]);
							
							for(int i17=0; i17 < arrayLength_63; i17++)
							{
								item11 = sr.Read();
								if(item11.Mode == 'E' && item11.FieldID=="1E6CE406750173CF") // Если массив закончился
								{
									break;
								}							
								Int64 StaticObjectID = 0;
								uint objectKey = 0;
								SpellType insItem12 = null;
								if(!String.IsNullOrEmpty(item11.StaticID) && item11.StaticID != "0")
								{	
									Int64.TryParse(item11.StaticID, out StaticObjectID);
								}
								
								if(StaticObjectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(StaticObjectID))
								{
									insItem12 = (SpellType)LogicEngine.ClassCreator.StaticObjects[StaticObjectID];
								}
								else
								{
									if(!String.IsNullOrEmpty(item11.Hash) && item11.Hash != "0")
									{
										uint.TryParse(item11.Hash, out objectKey);
									}
									if(objectKey != 0 && sr.Exists(objectKey))
									{
										insItem12 = (SpellType)sr.Objects[objectKey];
									}
									else if( item11.Mode != 'P')  // В проекте объект не заполнялся
									{
										insItem12 = new LogicEngine.SpellType();
										if (objectKey != 0) sr.Objects[objectKey] = insItem12;
										insItem12.Load(sr);
									}
								}

								KnownSpells[i17] = insItem12;
							}
						}
			
						if(item11.Mode == 'E' && item11.FieldID == "1E6CE406750173CF") 
						{
							break; // Если нужный объект закончился				
						}
						do
						{
							item11 = sr.Read();
							if(item11.Mode == 'E' && item11.FieldID == "1E6CE406750173CF")
							{
								break;
							}
						} while(!sr.EndFile);
						break;
					}				
				
					
					// A String item sets Version through AsString.
					case "0F2C1DE2BF0211C8": //Version
					{
						FSItem item12 = item;
						if(item.FieldType == "String")
						{
							if(item12.Mode == 'E' && item12.FieldID=="0F2C1DE2BF0211C8") // Объект null
							{
								continue;
							}
							Version = item12.AsString();									
							continue;
						}
						
						if(item.Mode == 'E' && item.FieldID == "0F2C1DE2BF0211C8") 
						{
							break; // Если нужный объект закончился				
						}
						
						do
						{
							item = sr.Read();
							if(item.Mode == 'E' && item.FieldID == "0F2C1DE2BF0211C8")
							{
								break;
							}
						} while(!sr.EndFile);
						break;
					}					
						
					
					case "3F75FD869602E8AD": //GameSettings
					{
						{ // Проверяем, не сохранялся ли объект ранее
						FSItem item13 = item;
						if(item.FieldType == "Class" && item.ClassID == "1775FD3FEA02DCF3")
						{ //Объект
							if(item13.Mode == 'E' && item13.FieldID=="3F75FD869602E8AD")
							{// Объект null
								continue;
							}
							Int64 StaticObjectID = 0;
							uint objectKey = 0;
							Settings insItem13 = null;
							if(!String.IsNullOrEmpty(item13.StaticID) && item13.StaticID != "0")
							{	
								Int64.TryParse(item13.StaticID, out StaticObjectID);
							}
							
							if(StaticObjectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(StaticObjectID))
							{
								insItem13 = (Settings)LogicEngine.ClassCreator.StaticObjects[StaticObjectID];
							}
							else
							{
								if(!String.IsNullOrEmpty(item13.Hash) && item13.Hash != "0")
								{	
									uint.TryParse(item13.Hash, out objectKey);
								}
								if(objectKey != 0 && sr.Exists(objectKey))
								{
									insItem13 = (Settings)sr.Objects[objectKey];
								}
								// В проекте объект не заполнялся
								else if( item13.Mode != 'P') 
								{
									insItem13 = new LogicEngine.Settings();
									if (objectKey != 0) sr.Objects[objectKey] = insItem13;
									insItem13.Load(sr);
								}
							}

							GameSettings = insItem13;
							
							continue;
						}
						
						}
						
						if(item.Mode == 'E' && item.FieldID == "3F75FD869602E8AD") 
						{
							break; // Если нужный объект закончился				
						}
						
						do
						{
							item = sr.Read();
							if(item.Mode == 'E' && item.FieldID == "3F75FD869602E8AD")
							{
								break;
							}
						} while(!sr.EndFile);
						break;
					}					
						
					
					case "47BBE9EA87027B88": //ScoreContainer
					{
						{ // Проверяем, не сохранялся ли объект ранее
						FSItem item14 = item;
						if(item.FieldType == "Class" && item.ClassID == "3FBBE9B5FA026E12")
						{ //Объект
							if(item14.Mode == 'E' && item14.FieldID=="47BBE9EA87027B88")
							{// Объект null
								continue;
							}
							Int64 StaticObjectID = 0;
							uint objectKey = 0;
							ScoreContainer insItem14 = null;
							if(!String.IsNullOrEmpty(item14.StaticID) && item14.StaticID != "0")
							{	
								Int64.TryParse(item14.StaticID, out StaticObjectID);
							}
							
							if(StaticObjectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(StaticObjectID))
							{
								insItem14 = (ScoreContainer)LogicEngine.ClassCreator.StaticObjects[StaticObjectID];
							}
							else
							{
								if(!String.IsNullOrEmpty(item14.Hash) && item14.Hash != "0")
								{	
									uint.TryParse(item14.Hash, out objectKey);
								}
								if(objectKey != 0 && sr.Exists(objectKey))
								{
									insItem14 = (ScoreContainer)sr.Objects[objectKey];
								}
								// В проекте объект не заполнялся
								else if( item14.Mode != 'P') 
								{
									insItem14 = new LogicEngine.ScoreContainer();
									if (objectKey != 0) sr.Objects[objectKey] = insItem14;
									insItem14.Load(sr);
								}
							}

							ScoreContainer = insItem14;
							
							continue;
						}
						
						}
						
						if(item.Mode == 'E' && item.FieldID == "47BBE9EA87027B88") 
						{
							break; // Если нужный объект закончился				
						}
						
						do
						{
							item = sr.Read();
							if(item.Mode == 'E' && item.FieldID == "47BBE9EA87027B88")
							{
								break;
							}
						} while(!sr.EndFile);
						break;
					}					
						
					
					// Same decoding as the other object fields, written with nested conditions
					// instead of continue. A matching item is decoded unless it is its own 'E'; a
					// mismatched item is skipped up to its 'E'; both paths end with break.
					case "7F5B3A2716031C14": //MarkerSystem
					{
						FSItem item15 = item;
						if(item.FieldType == "Class" && item.ClassID == "1B5B3A03CC03112A")
						{ //Объект
							if(item15.Mode != 'E' || item15.FieldID != "7F5B3A2716031C14")
							{
								Int64 StaticObjectID = 0;
								uint objectKey = 0;
								MarkerSystem insItem15 = null;
								if(!String.IsNullOrEmpty(item15.StaticID) && item15.StaticID != "0")
								{	
									Int64.TryParse(item15.StaticID, out StaticObjectID);
								}
								
								if(StaticObjectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(StaticObjectID))
								{
									insItem15 = (MarkerSystem)LogicEngine.ClassCreator.StaticObjects[StaticObjectID];
								}
								else
								{
									if(!String.IsNullOrEmpty(item15.Hash) && item15.Hash != "0")
									{	
										uint.TryParse(item15.Hash, out objectKey);
									}
									if(objectKey != 0 && sr.Exists(objectKey))
									{
										insItem15 = (MarkerSystem)sr.Objects[objectKey];
									}
									// В проекте объект не заполнялся
									else if( item15.Mode != 'P') 
									{
										insItem15 = new LogicEngine.MarkerSystem();
										if (objectKey != 0) sr.Objects[objectKey] = insItem15;
										insItem15.Load(sr);
									}
								}

								MarkerSystem = insItem15;
							}
						}
						else
						if(item15.Mode != 'E' || item15.FieldID != "7F5B3A2716031C14") 
						{
							do
							{
								item15 = sr.Read();
								if(item15.Mode == 'E' && item15.FieldID == "7F5B3A2716031C14")
								{
									break;
								}
							} while(!sr.EndFile);
						}
						break;
					}					
				}
			}	
		}				

		/// <summary>
		/// Parses the text with GStringReader, takes the "Game" object under the root and merges it
		/// only when it has at least one field.
		/// </summary>
		public void LoadMod(string data)
		{
			using(var sr = new LogicEngine.GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					var objReadItem = sr.RootObject.ReadObject("Game");
			
					try
					{
						if(objReadItem != null)
						{
							if(objReadItem.Fields != null && objReadItem.Fields.Count > 0)
							{
								LoadMod(objReadItem);
							}
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						// RootObject is freed whether or not the merge throws, and the exception
						// then reaches the caller.
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Mod merge. An object field with "ValueID" is replaced by that entry in
		/// ClassCreator.AllStaticObjects, and an unknown ID leaves it unchanged. Without "ValueID",
		/// the existing object, if any, is edited in place from its own item. List entries are matched
		/// to existing elements by StaticObjectID and edited. Unmatched ones are created, appended
		/// and registered. Entries without a nonzero StaticObjectID are ignored.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if(sr == null)
				return;
			
			Int64 StaticObjectID = 0;
			ReadItem objReadItem, arrItem = null;
			
			if(sr.Exists("Campaign"))
			{
				objReadItem = sr.ReadObject("Campaign");
				if(objReadItem != null)
				{
					if(objReadItem.Exists("ValueID"))
					{
						// ValueID is looked up in AllStaticObjects, whereas the binary and text
						// readers resolve through StaticObjects.
						StaticObjectID = objReadItem.ReadInt64("ValueID");
						if(StaticObjectID != 0 && LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(StaticObjectID))
						{
							Campaign = (Campaign)LogicEngine.ClassCreator
							.AllStaticObjects[StaticObjectID];
						}						
					}
					else
					{
						if (Campaign != null) Campaign.LoadMod(objReadItem);
					}
					
				}
			}
			
			if(sr.Exists("Map"))
			{
				objReadItem = sr.ReadObject("Map");
				if(objReadItem != null)
				{
					if(objReadItem.Exists("ValueID"))
					{
						StaticObjectID = objReadItem.ReadInt64("ValueID");
						if(StaticObjectID != 0 && LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(StaticObjectID))
						{
							Map = (HexMap)LogicEngine.ClassCreator
							.AllStaticObjects[StaticObjectID];
						}						
					}
					else
					{
						if (Map != null) Map.LoadMod(objReadItem);
					}
					
				}
			}
			
			if(sr.Exists("Spire"))
			{
				objReadItem = sr.ReadObject("Spire");
				if(objReadItem != null)
				{
					if(objReadItem.Exists("ValueID"))
					{
						StaticObjectID = objReadItem.ReadInt64("ValueID");
						if(StaticObjectID != 0 && LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(StaticObjectID))
						{
							Spire = (Spire)LogicEngine.ClassCreator
							.AllStaticObjects[StaticObjectID];
						}						
					}
					else
					{
						if (Spire != null) Spire.LoadMod(objReadItem);
					}
					
				}
			}
			
			// Entries are matched against the current elements' Static_ObjectID by a linear scan,
			// so the first element with that ID is the one edited. Example: an entry with
			// StaticObjectID 7 edits the first Character whose Static_ObjectID is 7, or, if there
			// is none, appends a new Character registered under 7.
			arrItem = sr.ReadObject("Characters");
			if(arrItem != null)
			{				
				foreach(var item in arrItem.Fields)
				{
					Int64 arrStaticObjectID = 0;
					if(item.Value.Exists("StaticObjectID"))
					{	
						arrStaticObjectID = item.Value.ReadInt64("StaticObjectID");
					}		
			            
					if(arrStaticObjectID != 0)
					{	
						Character arrayObj = null;
						foreach(Character curObj in Characters)
						{
							if(curObj.Static_ObjectID == arrStaticObjectID)
							{	
								arrayObj = curObj;	
								break;
							}
						}
						
						if(arrayObj != null)
						{
							arrayObj.LoadMod(item.Value);
						}
						else if(sr.Exists("Characters"))
						{
							arrayObj = new Character();
							// The entry's fields are applied first; the ID is set and registered
							// afterwards, replacing any earlier object under that ID in both
							// dictionaries.
							arrayObj.LoadMod(item.Value);
							Characters.Add(arrayObj);
							if(item.Value.Exists("StaticObjectID"))
							{
								arrayObj.Character_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[arrayObj.Character_ObjectID] = arrayObj;
								ClassCreator.AllStaticObjects[arrayObj.Character_ObjectID] = arrayObj;
							}
						}
					}
				}		
			}					
			
			if(sr.Exists("PlayerParty"))
			{
				objReadItem = sr.ReadObject("PlayerParty");
				if(objReadItem != null)
				{
					if(objReadItem.Exists("ValueID"))
					{
						StaticObjectID = objReadItem.ReadInt64("ValueID");
						if(StaticObjectID != 0 && LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(StaticObjectID))
						{
							PlayerParty = (MovingParty)LogicEngine.ClassCreator
							.AllStaticObjects[StaticObjectID];
						}						
					}
					else
					{
						if (PlayerParty != null) PlayerParty.LoadMod(objReadItem);
					}
					
				}
			}
			
			// Dead is merged separately from Characters; a Character in both lists is edited once
			// for each list entry that names it.
			arrItem = sr.ReadObject("Dead");
			if(arrItem != null)
			{				
				foreach(var item in arrItem.Fields)
				{
					Int64 arrStaticObjectID = 0;
					if(item.Value.Exists("StaticObjectID"))
					{	
						arrStaticObjectID = item.Value.ReadInt64("StaticObjectID");
					}		
			            
					if(arrStaticObjectID != 0)
					{	
						Character arrayObj = null;
						foreach(Character curObj in Dead)
						{
							if(curObj.Static_ObjectID == arrStaticObjectID)
							{	
								arrayObj = curObj;	
								break;
							}
						}
						
						if(arrayObj != null)
						{
							arrayObj.LoadMod(item.Value);
						}
						else if(sr.Exists("Dead"))
						{
							arrayObj = new Character();
							arrayObj.LoadMod(item.Value);
							Dead.Add(arrayObj);
							if(item.Value.Exists("StaticObjectID"))
							{
								arrayObj.Character_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[arrayObj.Character_ObjectID] = arrayObj;
								ClassCreator.AllStaticObjects[arrayObj.Character_ObjectID] = arrayObj;
							}
						}
					}
				}		
			}					
			
			arrItem = sr.ReadObject("Quests");
			if(arrItem != null)
			{				
				foreach(var item in arrItem.Fields)
				{
					Int64 arrStaticObjectID = 0;
					if(item.Value.Exists("StaticObjectID"))
					{	
						arrStaticObjectID = item.Value.ReadInt64("StaticObjectID");
					}		
			            
					if(arrStaticObjectID != 0)
					{	
						QuestGoal arrayObj = null;
						foreach(QuestGoal curObj in Quests)
						{
							if(curObj.Static_ObjectID == arrStaticObjectID)
							{	
								arrayObj = curObj;	
								break;
							}
						}
						
						if(arrayObj != null)
						{
							arrayObj.LoadMod(item.Value);
						}
						else if(sr.Exists("Quests"))
						{
							arrayObj = new QuestGoal();
							arrayObj.LoadMod(item.Value);
							Quests.Add(arrayObj);
							if(item.Value.Exists("StaticObjectID"))
							{
								arrayObj.QuestGoal_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[arrayObj.QuestGoal_ObjectID] = arrayObj;
								ClassCreator.AllStaticObjects[arrayObj.QuestGoal_ObjectID] = arrayObj;
							}
						}
					}
				}		
			}					
			
			arrItem = sr.ReadObject("CompletedQuests");
			if(arrItem != null)
			{				
				foreach(var item in arrItem.Fields)
				{
					Int64 arrStaticObjectID = 0;
					if(item.Value.Exists("StaticObjectID"))
					{	
						arrStaticObjectID = item.Value.ReadInt64("StaticObjectID");
					}		
			            
					if(arrStaticObjectID != 0)
					{	
						QuestGoal arrayObj = null;
						foreach(QuestGoal curObj in CompletedQuests)
						{
							if(curObj.Static_ObjectID == arrStaticObjectID)
							{	
								arrayObj = curObj;	
								break;
							}
						}
						
						if(arrayObj != null)
						{
							arrayObj.LoadMod(item.Value);
						}
						else if(sr.Exists("CompletedQuests"))
						{
							arrayObj = new QuestGoal();
							arrayObj.LoadMod(item.Value);
							CompletedQuests.Add(arrayObj);
							if(item.Value.Exists("StaticObjectID"))
							{
								arrayObj.QuestGoal_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[arrayObj.QuestGoal_ObjectID] = arrayObj;
								ClassCreator.AllStaticObjects[arrayObj.QuestGoal_ObjectID] = arrayObj;
							}
						}
					}
				}		
			}					
			
			if(sr.Exists("Round"))
			{
				// Round and Version are replaced only when present in the mod item; Round goes
				// through the setter.
				Round = sr.ReadInt32("Round");
					
			}			
					
			if(sr.Exists("CurrentSeason"))
			{
				objReadItem = sr.ReadObject("CurrentSeason");
				if(objReadItem != null)
				{
					if(objReadItem.Exists("ValueID"))
					{
						StaticObjectID = objReadItem.ReadInt64("ValueID");
						if(StaticObjectID != 0 && LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(StaticObjectID))
						{
							CurrentSeason = (CurrentSeason)LogicEngine.ClassCreator
							.AllStaticObjects[StaticObjectID];
						}						
					}
					else
					{
						if (CurrentSeason != null) CurrentSeason.LoadMod(objReadItem);
					}
					
				}
			}
			
			arrItem = sr.ReadObject("KnownSpells");
			if(arrItem != null)
			{				
				foreach(var item in arrItem.Fields)
				{
					Int64 arrStaticObjectID = 0;
					if(item.Value.Exists("StaticObjectID"))
					{	
						arrStaticObjectID = item.Value.ReadInt64("StaticObjectID");
					}		
			            
					if(arrStaticObjectID != 0)
					{	
						SpellType arrayObj = null;
						foreach(SpellType curObj in KnownSpells)
						{
							if(curObj.Static_ObjectID == arrStaticObjectID)
							{	
								arrayObj = curObj;	
								break;
							}
						}
						
						if(arrayObj != null)
						{
							arrayObj.LoadMod(item.Value);
						}
						else if(sr.Exists("KnownSpells"))
						{
							arrayObj = new SpellType();
							arrayObj.LoadMod(item.Value);
							KnownSpells.Add(arrayObj);
							if(item.Value.Exists("StaticObjectID"))
							{
								arrayObj.SpellType_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[arrayObj.SpellType_ObjectID] = arrayObj;
								ClassCreator.AllStaticObjects[arrayObj.SpellType_ObjectID] = arrayObj;
							}
						}
					}
				}		
			}					
			
			if(sr.Exists("Version"))
			{
				Version = sr.ReadString("Version");
					
			}			
					
			if(sr.Exists("GameSettings"))
			{
				objReadItem = sr.ReadObject("GameSettings");
				if(objReadItem != null)
				{
					if(objReadItem.Exists("ValueID"))
					{
						StaticObjectID = objReadItem.ReadInt64("ValueID");
						if(StaticObjectID != 0 && LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(StaticObjectID))
						{
							GameSettings = (Settings)LogicEngine.ClassCreator
							.AllStaticObjects[StaticObjectID];
						}						
					}
					else
					{
						if (GameSettings != null) GameSettings.LoadMod(objReadItem);
					}
					
				}
			}
			
			if(sr.Exists("ScoreContainer"))
			{
				objReadItem = sr.ReadObject("ScoreContainer");
				if(objReadItem != null)
				{
					if(objReadItem.Exists("ValueID"))
					{
						StaticObjectID = objReadItem.ReadInt64("ValueID");
						if(StaticObjectID != 0 && LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(StaticObjectID))
						{
							ScoreContainer = (ScoreContainer)LogicEngine.ClassCreator
							.AllStaticObjects[StaticObjectID];
						}						
					}
					else
					{
						if (ScoreContainer != null) ScoreContainer.LoadMod(objReadItem);
					}
					
				}
			}
			
			if(sr.Exists("MarkerSystem"))
			{
				objReadItem = sr.ReadObject("MarkerSystem");
				if(objReadItem != null)
				{
					if(objReadItem.Exists("ValueID"))
					{
						StaticObjectID = objReadItem.ReadInt64("ValueID");
						if(StaticObjectID != 0 && LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(StaticObjectID))
						{
							MarkerSystem = (MarkerSystem)LogicEngine.ClassCreator
							.AllStaticObjects[StaticObjectID];
						}						
					}
					else
					{
						if (MarkerSystem != null) MarkerSystem.LoadMod(objReadItem);
					}
					
				}
			}			
		}

		/// <summary>
		/// Same parsing and cleanup as LoadMod(string), but the merge goes through InitMod.
		/// </summary>
		public void InitMod(string data)
		{
			using(var sr = new LogicEngine.GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					var objReadItem = sr.RootObject.ReadObject("Game");
			
					try
					{
						if(objReadItem != null)
						{
							if(objReadItem.Fields != null && objReadItem.Fields.Count > 0)
							{
								InitMod(objReadItem);
							}
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Narrower than LoadMod. Object fields change only through ValueID, which swaps in an
		/// entry from AllStaticObjects, and nothing is edited in place. List entries reach InitMod
		/// only on existing elements matched by StaticObjectID, unmatched entries are ignored, and
		/// Round and Version are not read at all.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if(sr == null)
				return;
				
			Int64 StaticObjectID = 0;
			ReadItem objReadItem, arrItem;
			
			if(sr.Exists("Campaign"))
			{
				objReadItem = sr.ReadObject("Campaign");
				if(objReadItem != null && objReadItem.Exists("ValueID"))
				{
					StaticObjectID = objReadItem.ReadInt64("ValueID");
					if(StaticObjectID != 0 && LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(StaticObjectID))
					{
						Campaign = (Campaign)LogicEngine.ClassCreator
							.AllStaticObjects[StaticObjectID];
					}						
				}				
			}
			
			if(sr.Exists("Map"))
			{
				objReadItem = sr.ReadObject("Map");
				if(objReadItem != null && objReadItem.Exists("ValueID"))
				{
					StaticObjectID = objReadItem.ReadInt64("ValueID");
					if(StaticObjectID != 0 && LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(StaticObjectID))
					{
						Map = (HexMap)LogicEngine.ClassCreator
							.AllStaticObjects[StaticObjectID];
					}						
				}				
			}
			
			if(sr.Exists("Spire"))
			{
				objReadItem = sr.ReadObject("Spire");
				if(objReadItem != null && objReadItem.Exists("ValueID"))
				{
					StaticObjectID = objReadItem.ReadInt64("ValueID");
					if(StaticObjectID != 0 && LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(StaticObjectID))
					{
						Spire = (Spire)LogicEngine.ClassCreator
							.AllStaticObjects[StaticObjectID];
					}						
				}				
			}
			
			// Entries without a nonzero StaticObjectID, or without a matching element, are passed
			// over.
			arrItem = sr.ReadObject("Characters");
			if(arrItem != null)
			{				
				foreach(var item in arrItem.Fields)
				{
					Int64 arrStaticObjectID = 0;
					if(item.Value.Exists("StaticObjectID"))
					{	
						arrStaticObjectID = item.Value.ReadInt64("StaticObjectID");
					}		
			            
					if(arrStaticObjectID != 0)
					{	
						Character arrayObj = null;
						foreach(Character curObj in Characters)
						{
							if(curObj.Static_ObjectID == arrStaticObjectID)
							{	
								arrayObj = curObj;	
								break;
							}
						}
						
						if(arrayObj != null)
						{
							arrayObj.InitMod(item.Value);
						}
					}
				}		
			}					
			
			if(sr.Exists("PlayerParty"))
			{
				objReadItem = sr.ReadObject("PlayerParty");
				if(objReadItem != null && objReadItem.Exists("ValueID"))
				{
					StaticObjectID = objReadItem.ReadInt64("ValueID");
					if(StaticObjectID != 0 && LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(StaticObjectID))
					{
						PlayerParty = (MovingParty)LogicEngine.ClassCreator
							.AllStaticObjects[StaticObjectID];
					}						
				}				
			}
			
			arrItem = sr.ReadObject("Dead");
			if(arrItem != null)
			{				
				foreach(var item in arrItem.Fields)
				{
					Int64 arrStaticObjectID = 0;
					if(item.Value.Exists("StaticObjectID"))
					{	
						arrStaticObjectID = item.Value.ReadInt64("StaticObjectID");
					}		
			            
					if(arrStaticObjectID != 0)
					{	
						Character arrayObj = null;
						foreach(Character curObj in Dead)
						{
							if(curObj.Static_ObjectID == arrStaticObjectID)
							{	
								arrayObj = curObj;	
								break;
							}
						}
						
						if(arrayObj != null)
						{
							arrayObj.InitMod(item.Value);
						}
					}
				}		
			}					
			
			arrItem = sr.ReadObject("Quests");
			if(arrItem != null)
			{				
				foreach(var item in arrItem.Fields)
				{
					Int64 arrStaticObjectID = 0;
					if(item.Value.Exists("StaticObjectID"))
					{	
						arrStaticObjectID = item.Value.ReadInt64("StaticObjectID");
					}		
			            
					if(arrStaticObjectID != 0)
					{	
						QuestGoal arrayObj = null;
						foreach(QuestGoal curObj in Quests)
						{
							if(curObj.Static_ObjectID == arrStaticObjectID)
							{	
								arrayObj = curObj;	
								break;
							}
						}
						
						if(arrayObj != null)
						{
							arrayObj.InitMod(item.Value);
						}
					}
				}		
			}					
			
			arrItem = sr.ReadObject("CompletedQuests");
			if(arrItem != null)
			{				
				foreach(var item in arrItem.Fields)
				{
					Int64 arrStaticObjectID = 0;
					if(item.Value.Exists("StaticObjectID"))
					{	
						arrStaticObjectID = item.Value.ReadInt64("StaticObjectID");
					}		
			            
					if(arrStaticObjectID != 0)
					{	
						QuestGoal arrayObj = null;
						foreach(QuestGoal curObj in CompletedQuests)
						{
							if(curObj.Static_ObjectID == arrStaticObjectID)
							{	
								arrayObj = curObj;	
								break;
							}
						}
						
						if(arrayObj != null)
						{
							arrayObj.InitMod(item.Value);
						}
					}
				}		
			}					
			
			if(sr.Exists("CurrentSeason"))
			{
				objReadItem = sr.ReadObject("CurrentSeason");
				if(objReadItem != null && objReadItem.Exists("ValueID"))
				{
					StaticObjectID = objReadItem.ReadInt64("ValueID");
					if(StaticObjectID != 0 && LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(StaticObjectID))
					{
						CurrentSeason = (CurrentSeason)LogicEngine.ClassCreator
							.AllStaticObjects[StaticObjectID];
					}						
				}				
			}
			
			arrItem = sr.ReadObject("KnownSpells");
			if(arrItem != null)
			{				
				foreach(var item in arrItem.Fields)
				{
					Int64 arrStaticObjectID = 0;
					if(item.Value.Exists("StaticObjectID"))
					{	
						arrStaticObjectID = item.Value.ReadInt64("StaticObjectID");
					}		
			            
					if(arrStaticObjectID != 0)
					{	
						SpellType arrayObj = null;
						foreach(SpellType curObj in KnownSpells)
						{
							if(curObj.Static_ObjectID == arrStaticObjectID)
							{	
								arrayObj = curObj;	
								break;
							}
						}
						
						if(arrayObj != null)
						{
							arrayObj.InitMod(item.Value);
						}
					}
				}		
			}					
			
			if(sr.Exists("GameSettings"))
			{
				objReadItem = sr.ReadObject("GameSettings");
				if(objReadItem != null && objReadItem.Exists("ValueID"))
				{
					StaticObjectID = objReadItem.ReadInt64("ValueID");
					if(StaticObjectID != 0 && LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(StaticObjectID))
					{
						GameSettings = (Settings)LogicEngine.ClassCreator
							.AllStaticObjects[StaticObjectID];
					}						
				}				
			}
			
			if(sr.Exists("ScoreContainer"))
			{
				objReadItem = sr.ReadObject("ScoreContainer");
				if(objReadItem != null && objReadItem.Exists("ValueID"))
				{
					StaticObjectID = objReadItem.ReadInt64("ValueID");
					if(StaticObjectID != 0 && LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(StaticObjectID))
					{
						ScoreContainer = (ScoreContainer)LogicEngine.ClassCreator
							.AllStaticObjects[StaticObjectID];
					}						
				}				
			}
			
			if(sr.Exists("MarkerSystem"))
			{
				objReadItem = sr.ReadObject("MarkerSystem");
				if(objReadItem != null && objReadItem.Exists("ValueID"))
				{
					StaticObjectID = objReadItem.ReadInt64("ValueID");
					if(StaticObjectID != 0 && LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(StaticObjectID))
					{
						MarkerSystem = (MarkerSystem)LogicEngine.ClassCreator
							.AllStaticObjects[StaticObjectID];
					}						
				}				
			}
			
		}

		/// <summary>
		/// An empty tag_name becomes "Game". The text comes from a GStringWriter made for this
		/// call, whose ObjSet holds the dedupe state for this output.
		/// </summary>
		public string Serialize(string tag_name)
		{
			if (tag_name == "")
			{
				tag_name = "Game";
			}

			using (var sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Writes an object named tag_name with the constant ClassID, then each field: a static
		/// child as "&lt;Field&gt;.ObjectID", any other child as "&lt;Field&gt;.Hash" plus a nested
		/// object the first time its GetHashCode is met on sw. Lists become a sub-object holding
		/// Count and Field[i] entries, and Round and Version are always written.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
			{
				tag_name = "Game";
			}

			if (sw == null)
			{
				sw = new GStringWriter();
			}

			sw.WriteObject(tag_name);
			// Deserialize(string) compares the stored value with this constant before it fills the
			// object.
			sw.WriteField("ClassID", 6276544531937014241);
			
			if(Campaign != null)
			{
				if(Campaign.Campaign_ObjectID != 0)
				{
					sw.WriteField("Campaign.ObjectID", Campaign.Campaign_ObjectID);				
				}
				else
				{
					// Here the hash enters ObjSet after the nested body is written, whereas Save
					// adds it before recursing.
					sw.WriteField("Campaign.Hash", Campaign.GetHashCode());	
				
					if(!sw.ObjSet.Contains(Campaign.GetHashCode()))
					{
						Campaign.Serialize(sw, "Campaign");
						sw.ObjSet.Add(Campaign.GetHashCode());
					}
				}
			}
			
			// Before the map and the characters, as in Save.
			if(PlayerParty != null)
			{
				if(PlayerParty.MovingParty_ObjectID != 0)
				{
					sw.WriteField("PlayerParty.ObjectID", PlayerParty.MovingParty_ObjectID);				
				}
				else
				{
					sw.WriteField("PlayerParty.Hash", PlayerParty.GetHashCode());	
				
					if(!sw.ObjSet.Contains(PlayerParty.GetHashCode()))
					{
						PlayerParty.Serialize(sw, "PlayerParty");
						sw.ObjSet.Add(PlayerParty.GetHashCode());
					}
				}
			}
			
			if(Map != null)
			{
				if(Map.HexMap_ObjectID != 0)
				{
					sw.WriteField("Map.ObjectID", Map.HexMap_ObjectID);				
				}
				else
				{
					sw.WriteField("Map.Hash", Map.GetHashCode());	
				
					if(!sw.ObjSet.Contains(Map.GetHashCode()))
					{
						Map.Serialize(sw, "Map");
						sw.ObjSet.Add(Map.GetHashCode());
					}
				}
			}
			
			if(Spire != null)
			{
				if(Spire.Spire_ObjectID != 0)
				{
					sw.WriteField("Spire.ObjectID", Spire.Spire_ObjectID);				
				}
				else
				{
					sw.WriteField("Spire.Hash", Spire.GetHashCode());	
				
					if(!sw.ObjSet.Contains(Spire.GetHashCode()))
					{
						Spire.Serialize(sw, "Spire");
						sw.ObjSet.Add(Spire.GetHashCode());
					}
				}
			}
			
			if(Characters != null)
			{
				// The sub-object is named after the field, and its entries carry the index in
				// their names, so Deserialize reads each index by name.
				sw.WriteObject("Characters");
				
				sw.WriteField("Count", Characters.Count);	
				
				for(int i5=0; i5 < Characters.Count; i5++)
				{
					// A null element writes nothing, though Count includes it; Deserialize leaves
					// that slot null because neither of its keys exists.
					if(Characters[i5] != null)
					{
						if(Characters[i5].Character_ObjectID != 0)
						{
							sw.WriteField("Characters["+i5+"].ObjectID", Characters[i5].Character_ObjectID);					
						}
						else
						{
							sw.WriteField("Characters["+i5+"].Hash", Characters[i5].GetHashCode());	
					
							if(!sw.ObjSet.Contains(Characters[i5].GetHashCode()))
							{
								Characters[i5].Serialize(sw, "Characters["+i5+"]");
								sw.ObjSet.Add(Characters[i5].GetHashCode());
							}
						}
					}
				}
				
				sw.WriteEndObject("Characters");
			}
			
			if(Dead != null)
			{
				sw.WriteObject("Dead");
				
				sw.WriteField("Count", Dead.Count);	
				
				for(int i11=0; i11 < Dead.Count; i11++)
				{
					if(Dead[i11] != null)
					{
						if(Dead[i11].Character_ObjectID != 0)
						{
							sw.WriteField("Dead["+i11+"].ObjectID", Dead[i11].Character_ObjectID);					
						}
						else
						{
							sw.WriteField("Dead["+i11+"].Hash", Dead[i11].GetHashCode());	
					
							if(!sw.ObjSet.Contains(Dead[i11].GetHashCode()))
							{
								Dead[i11].Serialize(sw, "Dead["+i11+"]");
								sw.ObjSet.Add(Dead[i11].GetHashCode());
							}
						}
					}
				}
				
				sw.WriteEndObject("Dead");
			}
			
			if(Quests != null)
			{
				sw.WriteObject("Quests");
				
				sw.WriteField("Count", Quests.Count);	
				
				for(int i12=0; i12 < Quests.Count; i12++)
				{
					if(Quests[i12] != null)
					{
						if(Quests[i12].QuestGoal_ObjectID != 0)
						{
							sw.WriteField("Quests["+i12+"].ObjectID", Quests[i12].QuestGoal_ObjectID);					
						}
						else
						{
							sw.WriteField("Quests["+i12+"].Hash", Quests[i12].GetHashCode());	
					
							if(!sw.ObjSet.Contains(Quests[i12].GetHashCode()))
							{
								Quests[i12].Serialize(sw, "Quests["+i12+"]");
								sw.ObjSet.Add(Quests[i12].GetHashCode());
							}
						}
					}
				}
				
				sw.WriteEndObject("Quests");
			}
			
			if(CompletedQuests != null)
			{
				sw.WriteObject("CompletedQuests");
				
				sw.WriteField("Count", CompletedQuests.Count);	
				
				for(int i13=0; i13 < CompletedQuests.Count; i13++)
				{
					if(CompletedQuests[i13] != null)
					{
						if(CompletedQuests[i13].QuestGoal_ObjectID != 0)
						{
							sw.WriteField("CompletedQuests["+i13+"].ObjectID", CompletedQuests[i13].QuestGoal_ObjectID);					
						}
						else
						{
							sw.WriteField("CompletedQuests["+i13+"].Hash", CompletedQuests[i13].GetHashCode());	
					
							if(!sw.ObjSet.Contains(CompletedQuests[i13].GetHashCode()))
							{
								CompletedQuests[i13].Serialize(sw, "CompletedQuests["+i13+"]");
								sw.ObjSet.Add(CompletedQuests[i13].GetHashCode());
							}
						}
					}
				}
				
				sw.WriteEndObject("CompletedQuests");
			}
			
			// Written even when 0, unlike Save.
			sw.WriteField("Round", Round);	
			if(CurrentSeason != null)
			{
				if(CurrentSeason.CurrentSeason_ObjectID != 0)
				{
					sw.WriteField("CurrentSeason.ObjectID", CurrentSeason.CurrentSeason_ObjectID);				
				}
				else
				{
					sw.WriteField("CurrentSeason.Hash", CurrentSeason.GetHashCode());	
				
					if(!sw.ObjSet.Contains(CurrentSeason.GetHashCode()))
					{
						CurrentSeason.Serialize(sw, "CurrentSeason");
						sw.ObjSet.Add(CurrentSeason.GetHashCode());
					}
				}
			}
			
			if(KnownSpells != null)
			{
				sw.WriteObject("KnownSpells");
				
				sw.WriteField("Count", KnownSpells.Count);	
				
				for(int i17=0; i17 < KnownSpells.Count; i17++)
				{
					if(KnownSpells[i17] != null)
					{
						if(KnownSpells[i17].SpellType_ObjectID != 0)
						{
							sw.WriteField("KnownSpells["+i17+"].ObjectID", KnownSpells[i17].SpellType_ObjectID);					
						}
						else
						{
							sw.WriteField("KnownSpells["+i17+"].Hash", KnownSpells[i17].GetHashCode());	
					
							if(!sw.ObjSet.Contains(KnownSpells[i17].GetHashCode()))
							{
								KnownSpells[i17].Serialize(sw, "KnownSpells["+i17+"]");
								sw.ObjSet.Add(KnownSpells[i17].GetHashCode());
							}
						}
					}
				}
				
				sw.WriteEndObject("KnownSpells");
			}
			
			sw.WriteField("Version", Version);	
			if(GameSettings != null)
			{
				if(GameSettings.Settings_ObjectID != 0)
				{
					sw.WriteField("GameSettings.ObjectID", GameSettings.Settings_ObjectID);				
				}
				else
				{
					sw.WriteField("GameSettings.Hash", GameSettings.GetHashCode());	
				
					if(!sw.ObjSet.Contains(GameSettings.GetHashCode()))
					{
						GameSettings.Serialize(sw, "GameSettings");
						sw.ObjSet.Add(GameSettings.GetHashCode());
					}
				}
			}
			
			if(ScoreContainer != null)
			{
				if(ScoreContainer.ScoreContainer_ObjectID != 0)
				{
					sw.WriteField("ScoreContainer.ObjectID", ScoreContainer.ScoreContainer_ObjectID);				
				}
				else
				{
					sw.WriteField("ScoreContainer.Hash", ScoreContainer.GetHashCode());	
				
					if(!sw.ObjSet.Contains(ScoreContainer.GetHashCode()))
					{
						ScoreContainer.Serialize(sw, "ScoreContainer");
						sw.ObjSet.Add(ScoreContainer.GetHashCode());
					}
				}
			}
			
			if(MarkerSystem != null)
			{
				if(MarkerSystem.MarkerSystem_ObjectID != 0)
				{
					sw.WriteField("MarkerSystem.ObjectID", MarkerSystem.MarkerSystem_ObjectID);				
				}
				else
				{
					sw.WriteField("MarkerSystem.Hash", MarkerSystem.GetHashCode());	
				
					if(!sw.ObjSet.Contains(MarkerSystem.GetHashCode()))
					{
						MarkerSystem.Serialize(sw, "MarkerSystem");
						sw.ObjSet.Add(MarkerSystem.GetHashCode());
					}
				}
			}
			
			// Closes the object under the same tag name it was opened with.
			sw.WriteEndObject(tag_name);

		}
		
		/// <summary>
		/// Returns null when the text has no root, no object named tag_name, or an object with no
		/// fields. Otherwise it returns a new Game, filled only when the stored ClassID equals the
		/// constant that Serialize writes; a mismatch gives a default Game, not null.
		/// </summary>
		public static Game Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
			{
				tag_name = "Game";
			}

			using(var sr = new LogicEngine.GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					var objReadItem = sr.RootObject.ReadObject(tag_name);
			
					try
					{
						if(objReadItem != null)
						{
							if(objReadItem.Fields != null && objReadItem.Fields.Count > 0)
							{
								Game newObj = new Game();
					
								// Only a matching ClassID leads to Deserialize; newObj keeps its
								// constructor defaults otherwise.
								if(objReadItem.ReadInt64("ClassID") == 6276544531937014241)
								{
									newObj.Deserialize(objReadItem, isStatic);
								}
					
								return newObj;
							}
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Resets every reference field first: Campaign, Map, PlayerParty, CurrentSeason and
		/// GameSettings become null, while Spire, the lists, ScoreContainer and MarkerSystem get
		/// fresh instances. A field missing from sr therefore ends in that state instead of keeping
		/// an earlier value. Fields are then read in the order Serialize writes them, and
		/// OnAfterDeserialize always runs at the end.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{		
			Campaign = null;
			Map = null;
			Spire = new Spire();
			Characters = new clList<Character>();
			PlayerParty = null;
			Dead = new clList<Character>();
			Quests = new clList<QuestGoal>();
			CompletedQuests = new List<QuestGoal>();
			CurrentSeason = null;
			KnownSpells = new List<SpellType>();
			GameSettings = null;
			ScoreContainer = new ScoreContainer();
			MarkerSystem = new MarkerSystem();		
			
			if(sr != null)
			{
				int objectKey = 0;
				Int64 objectID = 0;
				ReadItem arrRead;

				// Registers only when isStatic is true; an ID already in AllStaticObjects keeps
				// its existing object, and this Game is not registered.
				if(sr.Exists("StaticObjectID") && isStatic) {
					Game_ObjectID = sr.ReadInt64("StaticObjectID");
					if(Game_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Game_ObjectID)) ClassCreator.AllStaticObjects[Game_ObjectID] = this;
				}
				// An ObjectID key takes precedence over a hash or body. An ID not found in
				// StaticObjects leaves the field at its reset value.
				if(sr.Exists("Campaign.ObjectID"))
				{
					objectID = sr.ReadInt64("Campaign.ObjectID");
					if(objectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(objectID))
					{
						Campaign = (Campaign)LogicEngine.ClassCreator.StaticObjects[objectID];
					}
				}
				else if(sr.Exists("Campaign") || sr.Exists("Campaign.Hash"))
				{
					// A hash already in sr.StringReader.Objects reuses that object. Otherwise a
					// new object is built from the nested item and registered under the hash only
					// after it has been deserialized.
					objectKey = sr.ReadInt32("Campaign.Hash");
					if(objectKey != 0 && sr.StringReader.Exists( objectKey))
					{
						Campaign = (Campaign)sr.StringReader.Objects[objectKey];
					}
					else
					{
						Campaign = new LogicEngine.Campaign();
						ReadItem objReadItem = sr.ReadObject("Campaign");			
						Campaign.Deserialize(objReadItem, isStatic);					
						if(objectKey != 0)
							sr.StringReader.Objects[objectKey] = Campaign;
					}
				}
				// Before the map and the characters, which refer to the party's body (see Save).
				if(sr.Exists("PlayerParty.ObjectID"))
				{
					objectID = sr.ReadInt64("PlayerParty.ObjectID");
					if(objectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(objectID))
					{
						PlayerParty = (MovingParty)LogicEngine.ClassCreator.StaticObjects[objectID];
					}
				}
				else if(sr.Exists("PlayerParty") || sr.Exists("PlayerParty.Hash"))
				{
					objectKey = sr.ReadInt32("PlayerParty.Hash");
					if(objectKey != 0 && sr.StringReader.Exists( objectKey))
					{
						PlayerParty = (MovingParty)sr.StringReader.Objects[objectKey];
					}
					else
					{
						PlayerParty = new LogicEngine.MovingParty();
						ReadItem objReadItem = sr.ReadObject("PlayerParty");			
						PlayerParty.Deserialize(objReadItem, isStatic);					
						if(objectKey != 0)
							sr.StringReader.Objects[objectKey] = PlayerParty;
					}
				}
				if(sr.Exists("Map.ObjectID"))
				{
					objectID = sr.ReadInt64("Map.ObjectID");
					if(objectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(objectID))
					{
						Map = (HexMap)LogicEngine.ClassCreator.StaticObjects[objectID];
					}
				}
				else if(sr.Exists("Map") || sr.Exists("Map.Hash"))
				{
					objectKey = sr.ReadInt32("Map.Hash");
					if(objectKey != 0 && sr.StringReader.Exists( objectKey))
					{
						Map = (HexMap)sr.StringReader.Objects[objectKey];
					}
					else
					{
						Map = new LogicEngine.HexMap();
						ReadItem objReadItem = sr.ReadObject("Map");			
						Map.Deserialize(objReadItem, isStatic);					
						if(objectKey != 0)
							sr.StringReader.Objects[objectKey] = Map;
					}
				}
				if(sr.Exists("Spire.ObjectID"))
				{
					objectID = sr.ReadInt64("Spire.ObjectID");
					if(objectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(objectID))
					{
						Spire = (Spire)LogicEngine.ClassCreator.StaticObjects[objectID];
					}
				}
				else if(sr.Exists("Spire") || sr.Exists("Spire.Hash"))
				{
					objectKey = sr.ReadInt32("Spire.Hash");
					if(objectKey != 0 && sr.StringReader.Exists( objectKey))
					{
						Spire = (Spire)sr.StringReader.Objects[objectKey];
					}
					else
					{
						Spire = new LogicEngine.Spire();
						ReadItem objReadItem = sr.ReadObject("Spire");			
						Spire.Deserialize(objReadItem, isStatic);					
						if(objectKey != 0)
							sr.StringReader.Objects[objectKey] = Spire;
					}
				}
				// Count sizes a null-filled list. Each index is filled from Field[i].ObjectID or
				// from its hash/body pair, and an index with neither stays null.
				if((arrRead = sr.ReadObject("Characters")) != null)
				{
					int arrayLength = arrRead.ReadInt32("Count");
					Characters = new clList<Character>(new Character[arrayLength]);					
					for(int i5=0; i5 < arrayLength; i5++)
					{
						if(arrRead.Exists("Characters["+i5+"].ObjectID"))
						{
							objectID = arrRead.ReadInt64("Characters["+i5+"].ObjectID");
							if(objectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(objectID))
							{
								Characters[i5] = 
									(Character)ClassCreator.StaticObjects[objectID];
							}
						}
						else if(arrRead.Exists("Characters["+i5+"]") || arrRead.Exists("Characters["+i5+"].Hash"))
						{
							objectKey = arrRead.ReadInt32("Characters["+i5+"].Hash");
							if(objectKey != 0 && arrRead.StringReader.Exists( objectKey) )
							{
								Characters[i5] = 
									(Character)arrRead.StringReader.Objects[objectKey];
							}
							else
							{
								Characters[i5] = new LogicEngine.Character();
								ReadItem objReadItem = arrRead.ReadObject("Characters["+i5+"]");			
								Characters[i5].Deserialize(objReadItem, isStatic);					
								if(objectKey != 0)
									arrRead.StringReader.Objects[objectKey] = Characters[i5];
							}
						}
					}
				}
				if((arrRead = sr.ReadObject("Dead")) != null)
				{
					int arrayLength = arrRead.ReadInt32("Count");
					Dead = new clList<Character>(new Character[arrayLength]);					
					for(int i11=0; i11 < arrayLength; i11++)
					{
						if(arrRead.Exists("Dead["+i11+"].ObjectID"))
						{
							objectID = arrRead.ReadInt64("Dead["+i11+"].ObjectID");
							if(objectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(objectID))
							{
								Dead[i11] = 
									(Character)ClassCreator.StaticObjects[objectID];
							}
						}
						else if(arrRead.Exists("Dead["+i11+"]") || arrRead.Exists("Dead["+i11+"].Hash"))
						{
							objectKey = arrRead.ReadInt32("Dead["+i11+"].Hash");
							if(objectKey != 0 && arrRead.StringReader.Exists( objectKey) )
							{
								Dead[i11] = 
									(Character)arrRead.StringReader.Objects[objectKey];
							}
							else
							{
								Dead[i11] = new LogicEngine.Character();
								ReadItem objReadItem = arrRead.ReadObject("Dead["+i11+"]");			
								Dead[i11].Deserialize(objReadItem, isStatic);					
								if(objectKey != 0)
									arrRead.StringReader.Objects[objectKey] = Dead[i11];
							}
						}
					}
				}
				if((arrRead = sr.ReadObject("Quests")) != null)
				{
					int arrayLength = arrRead.ReadInt32("Count");
					Quests = new clList<QuestGoal>(new QuestGoal[arrayLength]);					
					for(int i12=0; i12 < arrayLength; i12++)
					{
						if(arrRead.Exists("Quests["+i12+"].ObjectID"))
						{
							objectID = arrRead.ReadInt64("Quests["+i12+"].ObjectID");
							if(objectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(objectID))
							{
								Quests[i12] = 
									(QuestGoal)ClassCreator.StaticObjects[objectID];
							}
						}
						else if(arrRead.Exists("Quests["+i12+"]") || arrRead.Exists("Quests["+i12+"].Hash"))
						{
							objectKey = arrRead.ReadInt32("Quests["+i12+"].Hash");
							if(objectKey != 0 && arrRead.StringReader.Exists( objectKey) )
							{
								Quests[i12] = 
									(QuestGoal)arrRead.StringReader.Objects[objectKey];
							}
							else
							{
								Quests[i12] = new LogicEngine.QuestGoal();
								ReadItem objReadItem = arrRead.ReadObject("Quests["+i12+"]");			
								Quests[i12].Deserialize(objReadItem, isStatic);					
								if(objectKey != 0)
									arrRead.StringReader.Objects[objectKey] = Quests[i12];
							}
						}
					}
				}
				if((arrRead = sr.ReadObject("CompletedQuests")) != null)
				{
					int arrayLength = arrRead.ReadInt32("Count");
					CompletedQuests = new List<QuestGoal>(new QuestGoal[arrayLength]);					
					for(int i13=0; i13 < arrayLength; i13++)
					{
						if(arrRead.Exists("CompletedQuests["+i13+"].ObjectID"))
						{
							objectID = arrRead.ReadInt64("CompletedQuests["+i13+"].ObjectID");
							if(objectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(objectID))
							{
								CompletedQuests[i13] = 
									(QuestGoal)ClassCreator.StaticObjects[objectID];
							}
						}
						else if(arrRead.Exists("CompletedQuests["+i13+"]") || arrRead.Exists("CompletedQuests["+i13+"].Hash"))
						{
							objectKey = arrRead.ReadInt32("CompletedQuests["+i13+"].Hash");
							if(objectKey != 0 && arrRead.StringReader.Exists( objectKey) )
							{
								CompletedQuests[i13] = 
									(QuestGoal)arrRead.StringReader.Objects[objectKey];
							}
							else
							{
								CompletedQuests[i13] = new LogicEngine.QuestGoal();
								ReadItem objReadItem = arrRead.ReadObject("CompletedQuests["+i13+"]");			
								CompletedQuests[i13].Deserialize(objReadItem, isStatic);					
								if(objectKey != 0)
									arrRead.StringReader.Objects[objectKey] = CompletedQuests[i13];
							}
						}
					}
				}
				// Read with no Exists check, unlike the object fields around it; the assignment
				// goes through the setter.
				Round = sr.ReadInt32("Round");
				if(sr.Exists("CurrentSeason.ObjectID"))
				{
					objectID = sr.ReadInt64("CurrentSeason.ObjectID");
					if(objectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(objectID))
					{
						CurrentSeason = (CurrentSeason)LogicEngine.ClassCreator.StaticObjects[objectID];
					}
				}
				else if(sr.Exists("CurrentSeason") || sr.Exists("CurrentSeason.Hash"))
				{
					objectKey = sr.ReadInt32("CurrentSeason.Hash");
					if(objectKey != 0 && sr.StringReader.Exists( objectKey))
					{
						CurrentSeason = (CurrentSeason)sr.StringReader.Objects[objectKey];
					}
					else
					{
						CurrentSeason = new LogicEngine.CurrentSeason();
						ReadItem objReadItem = sr.ReadObject("CurrentSeason");			
						CurrentSeason.Deserialize(objReadItem, isStatic);					
						if(objectKey != 0)
							sr.StringReader.Objects[objectKey] = CurrentSeason;
					}
				}
				if((arrRead = sr.ReadObject("KnownSpells")) != null)
				{
					int arrayLength = arrRead.ReadInt32("Count");
					KnownSpells = new List<SpellType>(new SpellType[arrayLength]);					
					for(int i17=0; i17 < arrayLength; i17++)
					{
						if(arrRead.Exists("KnownSpells["+i17+"].ObjectID"))
						{
							objectID = arrRead.ReadInt64("KnownSpells["+i17+"].ObjectID");
							if(objectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(objectID))
							{
								KnownSpells[i17] = 
									(SpellType)ClassCreator.StaticObjects[objectID];
							}
						}
						else if(arrRead.Exists("KnownSpells["+i17+"]") || arrRead.Exists("KnownSpells["+i17+"].Hash"))
						{
							objectKey = arrRead.ReadInt32("KnownSpells["+i17+"].Hash");
							if(objectKey != 0 && arrRead.StringReader.Exists( objectKey) )
							{
								KnownSpells[i17] = 
									(SpellType)arrRead.StringReader.Objects[objectKey];
							}
							else
							{
								KnownSpells[i17] = new LogicEngine.SpellType();
								ReadItem objReadItem = arrRead.ReadObject("KnownSpells["+i17+"]");			
								KnownSpells[i17].Deserialize(objReadItem, isStatic);					
								if(objectKey != 0)
									arrRead.StringReader.Objects[objectKey] = KnownSpells[i17];
							}
						}
					}
				}
				Version = sr.ReadString("Version");
				if(sr.Exists("GameSettings.ObjectID"))
				{
					objectID = sr.ReadInt64("GameSettings.ObjectID");
					if(objectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(objectID))
					{
						GameSettings = (Settings)LogicEngine.ClassCreator.StaticObjects[objectID];
					}
				}
				else if(sr.Exists("GameSettings") || sr.Exists("GameSettings.Hash"))
				{
					objectKey = sr.ReadInt32("GameSettings.Hash");
					if(objectKey != 0 && sr.StringReader.Exists( objectKey))
					{
						GameSettings = (Settings)sr.StringReader.Objects[objectKey];
					}
					else
					{
						GameSettings = new LogicEngine.Settings();
						ReadItem objReadItem = sr.ReadObject("GameSettings");			
						GameSettings.Deserialize(objReadItem, isStatic);					
						if(objectKey != 0)
							sr.StringReader.Objects[objectKey] = GameSettings;
					}
				}
				if(sr.Exists("ScoreContainer.ObjectID"))
				{
					objectID = sr.ReadInt64("ScoreContainer.ObjectID");
					if(objectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(objectID))
					{
						ScoreContainer = (ScoreContainer)LogicEngine.ClassCreator.StaticObjects[objectID];
					}
				}
				else if(sr.Exists("ScoreContainer") || sr.Exists("ScoreContainer.Hash"))
				{
					objectKey = sr.ReadInt32("ScoreContainer.Hash");
					if(objectKey != 0 && sr.StringReader.Exists( objectKey))
					{
						ScoreContainer = (ScoreContainer)sr.StringReader.Objects[objectKey];
					}
					else
					{
						ScoreContainer = new LogicEngine.ScoreContainer();
						ReadItem objReadItem = sr.ReadObject("ScoreContainer");			
						ScoreContainer.Deserialize(objReadItem, isStatic);					
						if(objectKey != 0)
							sr.StringReader.Objects[objectKey] = ScoreContainer;
					}
				}
				if(sr.Exists("MarkerSystem.ObjectID"))
				{
					objectID = sr.ReadInt64("MarkerSystem.ObjectID");
					if(objectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(objectID))
					{
						MarkerSystem = (MarkerSystem)LogicEngine.ClassCreator.StaticObjects[objectID];
					}
				}
				else if(sr.Exists("MarkerSystem") || sr.Exists("MarkerSystem.Hash"))
				{
					objectKey = sr.ReadInt32("MarkerSystem.Hash");
					if(objectKey != 0 && sr.StringReader.Exists( objectKey))
					{
						MarkerSystem = (MarkerSystem)sr.StringReader.Objects[objectKey];
					}
					else
					{
						MarkerSystem = new LogicEngine.MarkerSystem();
						ReadItem objReadItem = sr.ReadObject("MarkerSystem");			
						MarkerSystem.Deserialize(objReadItem, isStatic);					
						if(objectKey != 0)
							sr.StringReader.Objects[objectKey] = MarkerSystem;
					}
				}
			}			
			
			// Runs even when sr is null, so a Game deserialized from nothing still gets a
			// generated CurrentSeason.
			OnAfterDeserialize();
		}
	}
}
