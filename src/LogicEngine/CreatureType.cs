/*
 * Describes a creature kind (rarity, encounter entity, realm and family references, per-biome
 * speed and vision lists, death seasons and several integer values) and converts it to and from
 * five representations: a dictionary pack list, a plain binary stream, a keyed binary stream whose
 * fields can be skipped or reordered, a record stream for FileStringSaver/FileStringLoader, and a
 * string object tree. It also applies mod overlays in place. In this class's writers, a referenced
 * object with a static ID is written as that ID and resolved through ClassCreator on read. Any
 * other object is written in full once and afterwards referred to by a hash or pack number that
 * the writer and reader each track for the run. The plain binary pair carries no field tags, so
 * SerializeBin and DeserializeBin must list fields in the same order.
 */
using System.IO;
using UnityEngine;
using System;
using System.Collections.Generic;
using LogicEngine;
using System.Linq;
using UnityEngine.Events;
using System.Xml.Serialization;
using DeExtensions;


namespace LogicEngine
{
	/// <summary>
	/// ID, Name, Name_TagID, Description and Description_TagID are used but not declared here, so
	/// they come from Asset. Every serializer in this class covers ID, the two tag IDs and the
	/// fields from Rarity to Behaviour. Image, MapImage, WikiImage and EditorObjectName are written
	/// by none of them.
	/// </summary>
	public class CreatureType : Asset, IPackable, IClonable
	{
		/// <summary>
		/// Static hook raised by the parameterless constructor, so it fires for instances made by
		/// UnPack, DeserializeObject, DeserializeObjectVersionSafe and Deserialize before any of
		/// them has filled the fields. The copy constructor behind Clone doesn't chain to that
		/// constructor, so clones never raise it.
		/// </summary>
		public static Action<CreatureType> OnObjectCreated;

		/// <summary>
		/// Pack_Num and Pack_ID are scratch state for Pack. Pack_ID remembers the packID of the run
		/// that last packed this object, and Pack_Num its index in that run's list. A later visit
		/// in the same run sees the matching Pack_ID and returns a reference instead of adding a
		/// second dictionary. A run with a different packID starts over.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;
		public override string EditorObjectName { get; set; }
		/// <summary>
		/// Decides whether this object is written by reference: Pack returns "CreatureType#" plus
		/// this value when it is non-zero and registered in ClassCreator.StaticObjects. Deserialize
		/// sets the backing field when it is called with isStatic.
		/// </summary>
		public override long Static_ObjectID { get { return CreatureType_ObjectID; } }
		public long CreatureType_ObjectID;

		public clRarity Rarity;
		public string Image;
		public string MapImage;
		public string WikiImage;
		public int MoveChance;
		public EncounterEntityType EncounterEntity;
		public CreatureRealm Realm;
		/// <summary>
		/// Per-biome values read by GetSpeed and also the source of Biomes. Entries are matched to
		/// a biome by reference, not by equality. VisionRange has the same shape and is read by
		/// GetRange.
		/// </summary>
		public List<BiomeInt> Speed = new List<BiomeInt>();
		public List<BiomeInt> VisionRange = new List<BiomeInt>();
		public int Density;
		public List<Season> DeathSeason = new List<Season>();
		public CreatureFamily Family;
		public int FearValue;
		public int SnoozeValue;
		/// <summary>
		/// Stored as its int value in both binary formats and as its name in Save and Serialize.
		/// Pack, Save, CalcMaxSize and Serialize skip it when its value is zero. Deserialize sets
		/// Aggressive when the entry is missing, while Load and LoadMod leave the current value,
		/// and UnPack leaves the new object's default.
		/// </summary>
		public eBehaviourPattern Behaviour;

		private delegate void DReadCreatureTypeField(GBufferReader br, CreatureType obj);
		/// <summary>
		/// Maps a field key string to the delegate that reads that field's payload for
		/// DeserializeFieldVersionSafe. Each field is registered twice: under Utils.GetHash of two
		/// numbers and under Utils.GetHash of its name and type text. These are the two keys
		/// SerializeBinVersionSafe writes before every field. The table is filled once by the
		/// static constructor and only read afterwards.
		/// </summary>
		private static Dictionary<string, DReadCreatureTypeField> ReadField;
		public override string ToString()
		{
			return EditorObjectName;
		}
		public string GetName()
		{
			return Name;
		}
		public long GetNameID()
		{
			return Name_TagID;
		}
		/// <summary>
		/// Scans Speed in order and returns the value of the first entry whose Biome is the very
		/// same object as biomeType. It returns 0 when none matches, so an unknown biome and a
		/// biome listed with 0 look alike. Example: Speed holding (forest, 3) then (forest, 5)
		/// gives 3 for forest. Speed itself must be non-null, since a foreach over null throws.
		/// </summary>
		public int GetSpeed(clBiomeType biomeType)
		{
			foreach (BiomeInt b in Speed)
				if (ReferenceEquals(b.Biome, biomeType))
					return b.Value;
			return 0;
		}
		/// <summary>
		/// Same lookup as GetSpeed but over VisionRange: the first entry holding the identical
		/// biome object wins, and 0 comes back when no entry matches.
		/// </summary>
		public int GetRange(clBiomeType biomeType)
		{
			foreach (BiomeInt b in VisionRange)
				if (ReferenceEquals(b.Biome, biomeType))
					return b.Value;
			return 0;
		}
		/// <summary>
		/// Builds a new list on each access from the Speed entries with a value above zero, in
		/// Speed order and keeping duplicates; VisionRange plays no part. Example: Speed (forest,
		/// 2), (swamp, 0), (hill, 1) yields forest and hill. Changing the returned list doesn't
		/// change Speed.
		/// </summary>
		public List<clBiomeType> Biomes
		{
			get
			{
				return Speed.Where(x => x.Value > 0).Select(x => x.Biome).ToList();
			}
		}
		/// <summary>
		/// Runs once before the type is first used and fills ReadField. Every delegate here must
		/// consume exactly the bytes SerializeBinVersionSafe writes for the same field.
		/// DeserializeFieldVersionSafe uses the stored end offset only to skip fields it can't
		/// find, not to realign after a read.
		/// </summary>
		static CreatureType()
		{
			ReadField = new Dictionary<string, DReadCreatureTypeField>();
			// The chained assignment registers one delegate under both keys, so a field matches
			// whether the reader finds the first or the second key from the stream. A plain value
			// like this one is a single read of the same width that was written.
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] = (GBufferReader br, CreatureType obj) =>
			{
				obj.ID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] = (GBufferReader br, CreatureType obj) =>
			{
				obj.Name_TagID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] = (GBufferReader br, CreatureType obj) =>
			{
				obj.Description_TagID = br.ReadInt64();
			};
			// Reads a reference written by SerializeBinVersionSafe, starting with an int tag. -1
			// means null. -2 is followed by a long static ID, resolved through
			// ClassCreator.StaticObjects and left null when zero or unregistered. Any other tag is
			// an object number, reused if the reader already has it and otherwise followed by a
			// type name and that object's own keyed data. EncounterEntity, Realm and Family below
			// use the same scheme.
			ReadField[Utils.GetHash("Rarity", "clRarity")] = ReadField[Utils.GetHash(2036441380710223625, 8611596524963923615)] = (GBufferReader br, CreatureType obj) =>
			{
				int id	= 0;
				id = br.ReadInt32();
				if (id == -1)
					obj.Rarity = null;
				else if (id == -2)
				{
					long static_id = br.ReadInt64();
					if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
						obj.Rarity = (clRarity)ClassCreator.StaticObjects[static_id];
					else
						obj.Rarity = null;
				}
				else if (br.ContainReadObject(id))
					obj.Rarity = (clRarity)br.GetReadObject(id);
				else
				{

					// The type name picks the class through ClassCreator.Create; if the result
					// isn't a clRarity, the field ends up null and nothing is registered. The new
					// object is added to the reader's table before its body is read. A reference
					// back to the same number from inside that body therefore resolves to this
					// half-filled object instead of recursing.
					obj.Rarity = ClassCreator.Create(br.ReadString()) as clRarity;
						if (obj.Rarity != null)
					{
						br.AddToReadObject(id, obj.Rarity);
						obj.Rarity.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash("MoveChance", "int")] = ReadField[Utils.GetHash(2551436128142451028, 1)] = (GBufferReader br, CreatureType obj) =>
			{
				obj.MoveChance = br.ReadInt32();
			};
			ReadField[Utils.GetHash("EncounterEntity", "EncounterEntityType")] = ReadField[Utils.GetHash(2270078697455640197, 8034649252531944855)] = (GBufferReader br, CreatureType obj) =>
			{
				int id	= 0;
				id = br.ReadInt32();
				if (id == -1)
					obj.EncounterEntity = null;
				else if (id == -2)
				{
					long static_id = br.ReadInt64();
					if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
						obj.EncounterEntity = (EncounterEntityType)ClassCreator.StaticObjects[static_id];
					else
						obj.EncounterEntity = null;
				}
				else if (br.ContainReadObject(id))
					obj.EncounterEntity = (EncounterEntityType)br.GetReadObject(id);
				else
				{

					obj.EncounterEntity = ClassCreator.Create(br.ReadString()) as EncounterEntityType;
						if (obj.EncounterEntity != null)
					{
						br.AddToReadObject(id, obj.EncounterEntity);
						obj.EncounterEntity.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash("Realm", "CreatureRealm")] = ReadField[Utils.GetHash(6759153310286025930, 562188601866175443)] = (GBufferReader br, CreatureType obj) =>
			{
				int id	= 0;
				id = br.ReadInt32();
				if (id == -1)
					obj.Realm = null;
				else if (id == -2)
				{
					long static_id = br.ReadInt64();
					if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
						obj.Realm = (CreatureRealm)ClassCreator.StaticObjects[static_id];
					else
						obj.Realm = null;
				}
				else if (br.ContainReadObject(id))
					obj.Realm = (CreatureRealm)br.GetReadObject(id);
				else
				{

					obj.Realm = ClassCreator.Create(br.ReadString()) as CreatureRealm;
						if (obj.Realm != null)
					{
						br.AddToReadObject(id, obj.Realm);
						obj.Realm.DeserializeBinVersionSafe(br);
					}
				}
			};
			// A list starts with an int count. -1 restores a null list; any other count builds a
			// new list and reads that many entries, each with the same -1 / -2 / number tag as a
			// single reference. Null entries are kept, so positions match the written list.
			// Example: count 3 with tags -1, -2 plus an ID, and a new number gives null, the
			// static item, then the new item.
			ReadField[Utils.GetHash("Speed", "List<BiomeInt>")] = ReadField[Utils.GetHash(3447117290796096660, 4023556771921663399)] = (GBufferReader br, CreatureType obj) =>
			{
				int id	= 0;
				int count = 0;
				count = br.ReadInt32();
				if (count == -1)
					obj.Speed = null;
				else
				{
					obj.Speed = new List<BiomeInt>();
					for (int i = 0; i < count; i++)
					{
						id = br.ReadInt32();
						if (id == -1)
							obj.Speed.Add(null);
						else if (id == -2)
						{
							long static_id = br.ReadInt64();
							if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
								obj.Speed.Add((BiomeInt)ClassCreator.StaticObjects[static_id]);
							else
								obj.Speed.Add(null);
						}
						else if (br.ContainReadObject(id))
							obj.Speed.Add((BiomeInt)br.GetReadObject(id));
						else
						{
							BiomeInt list_item = ClassCreator.Create(br.ReadString()) as BiomeInt;
							if (list_item != null)
							{
								br.AddToReadObject(id, list_item);
								list_item.DeserializeBinVersionSafe(br);
							}
							obj.Speed.Add(list_item);
						}
					}
				}
			};
			ReadField[Utils.GetHash("VisionRange", "List<BiomeInt>")] = ReadField[Utils.GetHash(7338229836370026877, 4023556771921663399)] = (GBufferReader br, CreatureType obj) =>
			{
				int id	= 0;
				int count = 0;
				count = br.ReadInt32();
				if (count == -1)
					obj.VisionRange = null;
				else
				{
					obj.VisionRange = new List<BiomeInt>();
					for (int i = 0; i < count; i++)
					{
						id = br.ReadInt32();
						if (id == -1)
							obj.VisionRange.Add(null);
						else if (id == -2)
						{
							long static_id = br.ReadInt64();
							if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
								obj.VisionRange.Add((BiomeInt)ClassCreator.StaticObjects[static_id]);
							else
								obj.VisionRange.Add(null);
						}
						else if (br.ContainReadObject(id))
							obj.VisionRange.Add((BiomeInt)br.GetReadObject(id));
						else
						{
							BiomeInt list_item = ClassCreator.Create(br.ReadString()) as BiomeInt;
							if (list_item != null)
							{
								br.AddToReadObject(id, list_item);
								list_item.DeserializeBinVersionSafe(br);
							}
							obj.VisionRange.Add(list_item);
						}
					}
				}
			};
			ReadField[Utils.GetHash("Density", "int")] = ReadField[Utils.GetHash(7362381707695242077, 1)] = (GBufferReader br, CreatureType obj) =>
			{
				obj.Density = br.ReadInt32();
			};
			ReadField[Utils.GetHash("DeathSeason", "List<Season>")] = ReadField[Utils.GetHash(4569605346787690638, 8588829918543060351)] = (GBufferReader br, CreatureType obj) =>
			{
				int id	= 0;
				int count = 0;
				count = br.ReadInt32();
				if (count == -1)
					obj.DeathSeason = null;
				else
				{
					obj.DeathSeason = new List<Season>();
					for (int i = 0; i < count; i++)
					{
						id = br.ReadInt32();
						if (id == -1)
							obj.DeathSeason.Add(null);
						else if (id == -2)
						{
							long static_id = br.ReadInt64();
							if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
								obj.DeathSeason.Add((Season)ClassCreator.StaticObjects[static_id]);
							else
								obj.DeathSeason.Add(null);
						}
						else if (br.ContainReadObject(id))
							obj.DeathSeason.Add((Season)br.GetReadObject(id));
						else
						{
							Season list_item = ClassCreator.Create(br.ReadString()) as Season;
							if (list_item != null)
							{
								br.AddToReadObject(id, list_item);
								list_item.DeserializeBinVersionSafe(br);
							}
							obj.DeathSeason.Add(list_item);
						}
					}
				}
			};
			ReadField[Utils.GetHash("Family", "CreatureFamily")] = ReadField[Utils.GetHash(5035065816916344409, 5755641304864438464)] = (GBufferReader br, CreatureType obj) =>
			{
				int id	= 0;
				id = br.ReadInt32();
				if (id == -1)
					obj.Family = null;
				else if (id == -2)
				{
					long static_id = br.ReadInt64();
					if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
						obj.Family = (CreatureFamily)ClassCreator.StaticObjects[static_id];
					else
						obj.Family = null;
				}
				else if (br.ContainReadObject(id))
					obj.Family = (CreatureFamily)br.GetReadObject(id);
				else
				{

					obj.Family = ClassCreator.Create(br.ReadString()) as CreatureFamily;
						if (obj.Family != null)
					{
						br.AddToReadObject(id, obj.Family);
						obj.Family.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash("FearValue", "int")] = ReadField[Utils.GetHash(3235840363780516889, 1)] = (GBufferReader br, CreatureType obj) =>
			{
				obj.FearValue = br.ReadInt32();
			};
			ReadField[Utils.GetHash("SnoozeValue", "int")] = ReadField[Utils.GetHash(2299091660715470221, 1)] = (GBufferReader br, CreatureType obj) =>
			{
				obj.SnoozeValue = br.ReadInt32();
			};
			// The enum travels as a plain int and is cast back without a range check, so any
			// stored number becomes a Behaviour value.
			ReadField[Utils.GetHash("Behaviour", "eBehaviourPattern")] = ReadField[Utils.GetHash(9183381496571038677, 8030480950800626488)] = (GBufferReader br, CreatureType obj) =>
			{
				obj.Behaviour = (eBehaviourPattern)br.ReadInt32();
			};
		}

		/// <summary>
		/// Raises OnObjectCreated when a handler is attached. The field initializers have already
		/// given Speed, VisionRange and DeathSeason empty lists at this point.
		/// </summary>
		public CreatureType()
		{
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}


		/// <summary>
		/// Forwards to the base with goInDeep forced to false, whereas GetAbilityFieldList passes
		/// the caller's flag through. Neither adds anything of its own.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		~CreatureType()
		{
		}
		#region CopyFrom
		/// <summary>
		/// Shallow copy onto this instance: ID, the image strings, scalars and references are taken
		/// from obj. The three lists are assigned by reference, so adding to Speed afterwards
		/// changes obj's Speed as well. Name_TagID, Description_TagID and EditorObjectName are left
		/// as they were. A null obj changes nothing.
		/// </summary>
		public void CopyFrom(CreatureType obj)
		{
			if (obj == null)
				return;
			ID = obj.ID;
			Rarity = obj.Rarity;
			Image = obj.Image;
			MapImage = obj.MapImage;
			WikiImage = obj.WikiImage;
			MoveChance = obj.MoveChance;
			EncounterEntity = obj.EncounterEntity;
			Realm = obj.Realm;
			Speed = obj.Speed;
			VisionRange = obj.VisionRange;
			Density = obj.Density;
			DeathSeason = obj.DeathSeason;
			Family = obj.Family;
			FearValue = obj.FearValue;
			SnoozeValue = obj.SnoozeValue;
			Behaviour = obj.Behaviour;
		}
		#endregion
		#region Constructor by Object
		/// <summary>
		/// Copy used by Clone, CloneObject and CloneParent. The copy gets a fresh ID from
		/// Uin.NewUIN and keeps obj's tag IDs and scalars, but Image, MapImage, WikiImage and
		/// EditorObjectName aren't copied. A null obj yields an object with only the field
		/// initializers applied. OnObjectCreated isn't raised here.
		/// </summary>
		public CreatureType(CreatureType obj)
		{
			if (obj == null)
				return;
			ID = Uin.NewUIN;
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
			// Whichever branch runs, the reference is shared with obj rather than copied, and a
			// null stays null. EncounterEntity, Realm and Family below follow the same rule.
			if (obj.Rarity != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Rarity.Static_ObjectID))
					Rarity = obj.Rarity;
				else
					Rarity = obj.Rarity;
			}
			else
				Rarity = null;
			MoveChance = obj.MoveChance;
			if (obj.EncounterEntity != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.EncounterEntity.Static_ObjectID))
					EncounterEntity = obj.EncounterEntity;
				else
					EncounterEntity = obj.EncounterEntity;
			}
			else
				EncounterEntity = null;
			if (obj.Realm != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Realm.Static_ObjectID))
					Realm = obj.Realm;
				else
					Realm = obj.Realm;
			}
			else
				Realm = null;
			// Speed is rebuilt as a new list. Entries whose static ID is registered in
			// ClassCreator.StaticObjects are shared; other entries are copied with the BiomeInt
			// copy constructor. Null entries and a null list are kept. Editing a non-static item
			// of the clone therefore leaves the source untouched. VisionRange is handled the same
			// way.
			if (obj.Speed != null)
			{
				Speed = new List<BiomeInt>();
				for (int i = 0; i < obj.Speed.Count; i++)
				{
					if (obj.Speed[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Speed[i].Static_ObjectID))
							Speed.Add(obj.Speed[i]);
						else
							Speed.Add(new BiomeInt(obj.Speed[i]));
					}
					else
						Speed.Add(null);
				}
			}
			else
				Speed = null;
			if (obj.VisionRange != null)
			{
				VisionRange = new List<BiomeInt>();
				for (int i = 0; i < obj.VisionRange.Count; i++)
				{
					if (obj.VisionRange[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.VisionRange[i].Static_ObjectID))
							VisionRange.Add(obj.VisionRange[i]);
						else
							VisionRange.Add(new BiomeInt(obj.VisionRange[i]));
					}
					else
						VisionRange.Add(null);
				}
			}
			else
				VisionRange = null;
			Density = obj.Density;
			// DeathSeason gets a new list, but every Season entry is shared with obj whether or
			// not it is registered, so only the list itself is independent.
			if (obj.DeathSeason != null)
			{
				DeathSeason = new List<Season>();
				for (int i = 0; i < obj.DeathSeason.Count; i++)
				{
					if (obj.DeathSeason[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.DeathSeason[i].Static_ObjectID))
							DeathSeason.Add(obj.DeathSeason[i]);
						else
							DeathSeason.Add(obj.DeathSeason[i]);
					}
					else
						DeathSeason.Add(null);
				}
			}
			else
				DeathSeason = null;
			if (obj.Family != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Family.Static_ObjectID))
					Family = obj.Family;
				else
					Family = obj.Family;
			}
			else
				Family = null;
			FearValue = obj.FearValue;
			SnoozeValue = obj.SnoozeValue;
			Behaviour = obj.Behaviour;
		}
		#endregion
		#region Clear
		/// <summary>
		/// Resets scalars, empties the three lists in place, and calls Clear on the objects held in
		/// Rarity, EncounterEntity, Realm and Family before the base reset. Those four must be
		/// non-null here. Because the call reaches the referenced objects, any other holder of the
		/// same object, including a shared static one, sees it cleared. Lists shared through
		/// CopyFrom are emptied for both holders.
		/// </summary>
		public override void Clear()
		{
			Rarity.Clear();
			MoveChance = 0;
			EncounterEntity.Clear();
			Realm.Clear();
			if (Speed != null) Speed.Clear();
			if (VisionRange != null) VisionRange.Clear();
			Density = 0;
			if (DeathSeason != null) DeathSeason.Clear();
			Family.Clear();
			FearValue = 0;
			SnoozeValue = 0;
			Behaviour = eBehaviourPattern.Aggressive;
			base.Clear();
		}
		#endregion
		#region Clone
		/// <summary>
		/// All three clone entry points return a new instance from the copy constructor. They
		/// follow its sharing and copying rules and get a new ID.
		/// </summary>
		public CreatureType Clone()
		{
			return new CreatureType(this);
		}
		public object CloneObject()
		{
			return new CreatureType(this);
		}
		public Asset CloneParent()
		{
			return new CreatureType(this);
		}
		#endregion
		#region Packing
		#region PackObject
		/// <summary>
		/// Packs this object and everything it reaches into a fresh list of dictionaries. Pack adds
		/// this object's dictionary before packing any child, so the root lands at index 0, which
		/// is where UnPackObject starts.
		/// </summary>
		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			// The tick count at call time is the run identifier compared against Pack_ID. Objects
			// still holding an earlier run's value are packed afresh.
			long packID = DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}
		#endregion
		#region Pack
		/// <summary>
		/// Returns a reference string "CreatureType#n". Unless the object is static or already
		/// packed in this run, it also appends a dictionary of its non-default fields to packList.
		/// Example: packing into an empty list adds this object at index 0 and returns
		/// "CreatureType#0".
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string className = GetType().Name;
			// A registered static object is never expanded: the reference carries its static ID
			// instead of a list index, and UnPack tells the two apart by the size of the number.
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return className + "#" + Static_ObjectID.ToString();
			// Besides true cycles, this also catches an object reached twice through different
			// paths in one run, which then shares one dictionary.
			if (Pack_ID == packID) // Проверка на зацикливание
				return className + "#" + Pack_Num.ToString();
			Dictionary<string, object> data = new Dictionary<string, object>();
			// Pack_ID and Pack_Num are set before any child is packed, so a child that leads back
			// here gets the reference string instead of recursing. The number is what UnPack later
			// uses to index packList.
			int num = Global.AddItem(packList, data);
			Pack_ID = packID;
			Pack_Num = num;
			data["Pack_Num"] = num;
			data["ID"] = ID.ToString();
			// Presence is tested on Name and Description, but the value stored is the tag ID as a
			// string, which UnPack converts back with Convert.ToInt64. Apart from ID, zero or null
			// fields are left out entirely, and UnPack then keeps the defaults for them.
			if (Name != null)
				data["Name"] = Name_TagID.ToString();
			if (Description != null)
				data["Description"] = Description_TagID.ToString();
			if (Rarity != null)
				data["Rarity"] = Rarity.Pack(packList, packID);
			if (MoveChance != 0)
				data["MoveChance"] = MoveChance;
			if (EncounterEntity != null)
				data["EncounterEntity"] = EncounterEntity.Pack(packList, packID);
			if (Realm != null)
				data["Realm"] = Realm.Pack(packList, packID);
			// Lists are stored as a List<object> of each item's Pack result, in item order. A null
			// list leaves no key, so UnPack keeps the field initializer's empty list.
			if (Speed != null)
			{
				List<object> temp_Speed = new List<object>();
				foreach (BiomeInt obj in Speed)
					temp_Speed.Add(obj.Pack(packList, packID));
				data["Speed"] = temp_Speed;
			}
			if (VisionRange != null)
			{
				List<object> temp_VisionRange = new List<object>();
				foreach (BiomeInt obj in VisionRange)
					temp_VisionRange.Add(obj.Pack(packList, packID));
				data["VisionRange"] = temp_VisionRange;
			}
			if (Density != 0)
				data["Density"] = Density;
			if (DeathSeason != null)
			{
				List<object> temp_DeathSeason = new List<object>();
				foreach (Season obj in DeathSeason)
					temp_DeathSeason.Add(obj.Pack(packList, packID));
				data["DeathSeason"] = temp_DeathSeason;
			}
			if (Family != null)
				data["Family"] = Family.Pack(packList, packID);
			if (FearValue != 0)
				data["FearValue"] = FearValue;
			if (SnoozeValue != 0)
				data["SnoozeValue"] = SnoozeValue;
			// The enum value itself goes into the dictionary; UnPack turns it back through
			// Convert.ToString and Enum.TryParse.
			if (Behaviour != 0)
				data["Behaviour"] = Behaviour;
			return className + "#" + num.ToString();
		}
		#endregion
		#region UnPackObject
		/// <summary>
		/// Entry point for unpacking: it needs a non-empty list whose first element is non-null,
		/// and otherwise returns null. One objList is created per call and passed through every
		/// nested ClassCreator.UnPack, so a pack number seen twice yields the same instance both
		/// times.
		/// </summary>
		public static CreatureType UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (CreatureType)UnPack(packList, 0, objList);
			}
			return null;
		}
		#endregion
		#region UnPack
		/// <summary>
		/// Resolves a number taken from a reference string. Numbers with any of the upper 32 bits
		/// set are static IDs looked up in ClassCreator.StaticObjects; others are list indices.
		/// Example: 3 selects packList[3], while 4294967301 (upper half 1) is looked up as a static
		/// ID. A static ID that isn't registered, or an index at or past the end of the list,
		/// returns null.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if ((id >> 32) != 0) // ObjectID
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
			}
			else // ID
			{
				int num = (int)id;
				object obj;
				if (objList.TryGetValue(num, out obj))
					return obj;
				if (num < packList.Count)
				{
				
					Dictionary<string, object> data = packList[num];
					var cd = new CreatureType();
					// The new object is stored in objList before its fields are read. A field that
					// refers back to index num then gets this same instance instead of starting
					// another.
					objList[num] = cd;
					if (data.TryGetValue("Pack_Num", out obj)) cd.Pack_Num = Convert.ToInt32(obj); 
					if (data.TryGetValue("ID", out obj)) cd.ID = Convert.ToInt64(obj); 
					if (data.TryGetValue("Name", out obj)) cd.Name_TagID = Convert.ToInt64(obj); 
					if (data.TryGetValue("Description", out obj)) cd.Description_TagID = Convert.ToInt64(obj); 
					if (data.TryGetValue("Rarity", out obj)) cd.Rarity = (clRarity)ClassCreator.UnPack(obj, packList, objList); 
					if (data.TryGetValue("MoveChance", out obj)) cd.MoveChance = Convert.ToInt32(obj); 
					if (data.TryGetValue("EncounterEntity", out obj)) cd.EncounterEntity = (EncounterEntityType)ClassCreator.UnPack(obj, packList, objList); 
					if (data.TryGetValue("Realm", out obj)) cd.Realm = (CreatureRealm)ClassCreator.UnPack(obj, packList, objList); 
					// Lists are rebuilt item by item through ClassCreator.UnPack with the same
					// objList, keeping order. The cast expects the packed value to be a
					// List<object>, as Pack writes it.
					if (data.TryGetValue("Speed", out obj)) 
					{
						var pack_list = (List<object>)obj;
						cd.Speed = new List<BiomeInt>(pack_list.Count);
						foreach (object item in pack_list)
							cd.Speed.Add((BiomeInt)ClassCreator.UnPack(item, packList, objList));
					}
					if (data.TryGetValue("VisionRange", out obj)) 
					{
						var pack_list = (List<object>)obj;
						cd.VisionRange = new List<BiomeInt>(pack_list.Count);
						foreach (object item in pack_list)
							cd.VisionRange.Add((BiomeInt)ClassCreator.UnPack(item, packList, objList));
					}
					if (data.TryGetValue("Density", out obj)) cd.Density = Convert.ToInt32(obj); 
					if (data.TryGetValue("DeathSeason", out obj)) 
					{
						var pack_list = (List<object>)obj;
						cd.DeathSeason = new List<Season>(pack_list.Count);
						foreach (object item in pack_list)
							cd.DeathSeason.Add((Season)ClassCreator.UnPack(item, packList, objList));
					}
					if (data.TryGetValue("Family", out obj)) cd.Family = (CreatureFamily)ClassCreator.UnPack(obj, packList, objList); 
					if (data.TryGetValue("FearValue", out obj)) cd.FearValue = Convert.ToInt32(obj); 
					if (data.TryGetValue("SnoozeValue", out obj)) cd.SnoozeValue = Convert.ToInt32(obj); 
					// Enum.TryParse accepts a name or a number. On failure it sets the out value
					// to the enum's zero value, so Behaviour gets that value rather than the
					// Aggressive initializer.
					if (data.TryGetValue("Behaviour", out obj)) 
					{
						eBehaviourPattern oValue_Behaviour = eBehaviourPattern.Aggressive;
						if (data.TryGetValue("Behaviour", out obj)) 
							Enum.TryParse<eBehaviourPattern>(Convert.ToString(obj), out oValue_Behaviour);
						cd.Behaviour = oValue_Behaviour; 
					}
					return cd;
				}
			}
			return null;
		}
		#endregion
		#endregion
		#region Serialize
		/// <summary>
		/// Writes the plain binary form, which begins with the class name. The Zip variant
		/// compresses the same bytes with Utils.CompressData, and DeserializeFromBinFileZip
		/// reverses it.
		/// </summary>
		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		/// <summary>
		/// Each call gets a fresh GBufferWriter, so the table of already written objects starts
		/// empty and every non-static object reached is written in full once in the result.
		/// </summary>
		public override byte[] SerializeBin()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinZip()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Plain binary layout: class name, ID, the two tag IDs, then every field in a fixed order
		/// with no field keys. DeserializeBin must read in exactly this order, and any added,
		/// removed or reordered field breaks older data. References use a tag: -1 for null, -2
		/// followed by the long static ID when Static_ObjectID is non-zero, and otherwise the
		/// object's HashID.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("CreatureType");
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			if (Rarity == null)
				bw.Write(-1);
			else if (Rarity.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Rarity.Static_ObjectID);
			}
			else
			{
				int hash = Rarity.HashID;
				bw.Write(hash);
				// The writer remembers each HashID, and the body follows only the first time.
				// Marking it before recursing stops a cycle from writing it forever. Later
				// references are just the number, which DeserializeBin resolves from its own
				// table. The nested SerializeBin starts with its own class name, which the reader
				// uses to create the object.
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					Rarity.SerializeBin(bw);
				}
			}
			bw.Write(MoveChance);
			if (EncounterEntity == null)
				bw.Write(-1);
			else if (EncounterEntity.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(EncounterEntity.Static_ObjectID);
			}
			else
			{
				int hash = EncounterEntity.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					EncounterEntity.SerializeBin(bw);
				}
			}
			if (Realm == null)
				bw.Write(-1);
			else if (Realm.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Realm.Static_ObjectID);
			}
			else
			{
				int hash = Realm.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					Realm.SerializeBin(bw);
				}
			}
			// Lists write their count (or -1 for a null list), then one tagged reference per
			// entry, with null entries written as -1.
			if (Speed == null)
				bw.Write(-1);
			else
			{
				bw.Write(Speed.Count);
				for (int i = 0; i < Speed.Count; i++)
				{
					if (Speed[i] == null)
						bw.Write(-1);
					else if (Speed[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Speed[i].Static_ObjectID);
					}
					else
					{
						int hash = Speed[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							Speed[i].SerializeBin(bw);
						}
					}
				}
			}
			if (VisionRange == null)
				bw.Write(-1);
			else
			{
				bw.Write(VisionRange.Count);
				for (int i = 0; i < VisionRange.Count; i++)
				{
					if (VisionRange[i] == null)
						bw.Write(-1);
					else if (VisionRange[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(VisionRange[i].Static_ObjectID);
					}
					else
					{
						int hash = VisionRange[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							VisionRange[i].SerializeBin(bw);
						}
					}
				}
			}
			bw.Write(Density);
			if (DeathSeason == null)
				bw.Write(-1);
			else
			{
				bw.Write(DeathSeason.Count);
				for (int i = 0; i < DeathSeason.Count; i++)
				{
					if (DeathSeason[i] == null)
						bw.Write(-1);
					else if (DeathSeason[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(DeathSeason[i].Static_ObjectID);
					}
					else
					{
						int hash = DeathSeason[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							DeathSeason[i].SerializeBin(bw);
						}
					}
				}
			}
			if (Family == null)
				bw.Write(-1);
			else if (Family.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Family.Static_ObjectID);
			}
			else
			{
				int hash = Family.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					Family.SerializeBin(bw);
				}
			}
			bw.Write(FearValue);
			bw.Write(SnoozeValue);
			// Written last as an int, matching the final read in DeserializeBin.
			bw.Write((int)Behaviour);
		}
		#endregion
		#region SerializeVersionSafe
		/// <summary>
		/// File and byte-array wrappers around the keyed format; the Zip versions compress the same
		/// bytes.
		/// </summary>
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		public override byte[] SerializeBinVersionSafe()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinVersionSafeZip()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Keyed layout: class name, a field count, then for each field two key strings, an int end
		/// offset and the payload. The readers look fields up by key, so fields may be added,
		/// dropped or reordered between builds. A field the reader doesn't know is skipped by
		/// jumping to its end offset. Nested objects are written with their own keyed data, so they
		/// get the same tolerance.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("CreatureType");
			// Field count read by DeserializeBinVersionSafe. It must equal the number of field
			// blocks below, which is 15: ID, Name, Description, Rarity, MoveChance,
			// EncounterEntity, Realm, Speed, VisionRange, Density, DeathSeason, Family, FearValue,
			// SnoozeValue and Behaviour.
			bw.Write(15);

			// The first key is the hash of two numbers and the second is the hash of the field's
			// name and type text. The static constructor registers the same delegate under both,
			// and the reader tries them in this order.
			bw.Write(Utils.GetHash(3854986338613201393L, 8L)); // long ID
			bw.Write(Utils.GetHash("ID", "long"));
			// Writes a placeholder where the end offset belongs, then the payload, then seeks back
			// to overwrite the placeholder with the position just past the payload and returns
			// there. Example: a placeholder at 100 with the payload ending at 112 leaves 112
			// stored at 100 and the writer at 112 for the next field. The placeholder's initial
			// value is never read.
			int pos_ID = bw.Position;
			bw.Write(pos_ID);
			bw.Write(ID);
			int tmp_pos_ID = bw.Position;
			bw.Position = pos_ID;
			bw.Write(tmp_pos_ID);
			bw.Position = tmp_pos_ID;
			bw.Write(Utils.GetHash(8034326776488789977L, 8L)); // long Name
			bw.Write(Utils.GetHash("Name", "long"));
			int pos_Name = bw.Position;
			bw.Write(pos_Name);
			bw.Write(Name_TagID);
			int tmp_pos_Name = bw.Position;
			bw.Position = pos_Name;
			bw.Write(tmp_pos_Name);
			bw.Position = tmp_pos_Name;
			bw.Write(Utils.GetHash(1699941084605888104L, 8L)); // long Description
			bw.Write(Utils.GetHash("Description", "long"));
			int pos_Description = bw.Position;
			bw.Write(pos_Description);
			bw.Write(Description_TagID);
			int tmp_pos_Description = bw.Position;
			bw.Position = pos_Description;
			bw.Write(tmp_pos_Description);
			bw.Position = tmp_pos_Description;
			// Same tag scheme as the plain format, but the nested object is written with
			// SerializeBinVersionSafe. Its body sits inside this field's offset range, so skipping
			// the field skips the nested object too.
			bw.Write(Utils.GetHash(2036441380710223625L, 8611596524963923615L)); // clRarity Rarity
			bw.Write(Utils.GetHash("Rarity", "clRarity"));
			int pos_Rarity = bw.Position;
			bw.Write(pos_Rarity);
			if (Rarity == null)
				bw.Write(-1);
			else if (Rarity.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Rarity.Static_ObjectID);
			}
			else
			{
				int hash = Rarity.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					Rarity.SerializeBinVersionSafe(bw);
				}
			}
			int tmp_pos_Rarity = bw.Position;
			bw.Position = pos_Rarity;
			bw.Write(tmp_pos_Rarity);
			bw.Position = tmp_pos_Rarity;
			bw.Write(Utils.GetHash(2551436128142451028L, 1L)); // int MoveChance
			bw.Write(Utils.GetHash("MoveChance", "int"));
			int pos_MoveChance = bw.Position;
			bw.Write(pos_MoveChance);
			bw.Write(MoveChance);
			int tmp_pos_MoveChance = bw.Position;
			bw.Position = pos_MoveChance;
			bw.Write(tmp_pos_MoveChance);
			bw.Position = tmp_pos_MoveChance;
			bw.Write(Utils.GetHash(2270078697455640197L, 8034649252531944855L)); // EncounterEntityType EncounterEntity
			bw.Write(Utils.GetHash("EncounterEntity", "EncounterEntityType"));
			int pos_EncounterEntity = bw.Position;
			bw.Write(pos_EncounterEntity);
			if (EncounterEntity == null)
				bw.Write(-1);
			else if (EncounterEntity.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(EncounterEntity.Static_ObjectID);
			}
			else
			{
				int hash = EncounterEntity.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					EncounterEntity.SerializeBinVersionSafe(bw);
				}
			}
			int tmp_pos_EncounterEntity = bw.Position;
			bw.Position = pos_EncounterEntity;
			bw.Write(tmp_pos_EncounterEntity);
			bw.Position = tmp_pos_EncounterEntity;
			bw.Write(Utils.GetHash(6759153310286025930L, 562188601866175443L)); // CreatureRealm Realm
			bw.Write(Utils.GetHash("Realm", "CreatureRealm"));
			int pos_Realm = bw.Position;
			bw.Write(pos_Realm);
			if (Realm == null)
				bw.Write(-1);
			else if (Realm.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Realm.Static_ObjectID);
			}
			else
			{
				int hash = Realm.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					Realm.SerializeBinVersionSafe(bw);
				}
			}
			int tmp_pos_Realm = bw.Position;
			bw.Position = pos_Realm;
			bw.Write(tmp_pos_Realm);
			bw.Position = tmp_pos_Realm;
			// Lists use the count / -1 scheme inside one field block, so a reader that doesn't
			// know Speed can jump over the whole list in one step.
			bw.Write(Utils.GetHash(3447117290796096660L, 4023556771921663399L)); // List<BiomeInt> Speed
			bw.Write(Utils.GetHash("Speed", "List<BiomeInt>"));
			int pos_Speed = bw.Position;
			bw.Write(pos_Speed);
			if (Speed == null)
				bw.Write(-1);
			else
			{
				bw.Write(Speed.Count);
				for (int i = 0; i < Speed.Count; i++)
				{
					if (Speed[i] == null)
						bw.Write(-1);
					else if (Speed[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Speed[i].Static_ObjectID);
					}
					else
					{
						int hash = Speed[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							Speed[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			int tmp_pos_Speed = bw.Position;
			bw.Position = pos_Speed;
			bw.Write(tmp_pos_Speed);
			bw.Position = tmp_pos_Speed;
			bw.Write(Utils.GetHash(7338229836370026877L, 4023556771921663399L)); // List<BiomeInt> VisionRange
			bw.Write(Utils.GetHash("VisionRange", "List<BiomeInt>"));
			int pos_VisionRange = bw.Position;
			bw.Write(pos_VisionRange);
			if (VisionRange == null)
				bw.Write(-1);
			else
			{
				bw.Write(VisionRange.Count);
				for (int i = 0; i < VisionRange.Count; i++)
				{
					if (VisionRange[i] == null)
						bw.Write(-1);
					else if (VisionRange[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(VisionRange[i].Static_ObjectID);
					}
					else
					{
						int hash = VisionRange[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							VisionRange[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			int tmp_pos_VisionRange = bw.Position;
			bw.Position = pos_VisionRange;
			bw.Write(tmp_pos_VisionRange);
			bw.Position = tmp_pos_VisionRange;
			bw.Write(Utils.GetHash(7362381707695242077L, 1L)); // int Density
			bw.Write(Utils.GetHash("Density", "int"));
			int pos_Density = bw.Position;
			bw.Write(pos_Density);
			bw.Write(Density);
			int tmp_pos_Density = bw.Position;
			bw.Position = pos_Density;
			bw.Write(tmp_pos_Density);
			bw.Position = tmp_pos_Density;
			bw.Write(Utils.GetHash(4569605346787690638L, 8588829918543060351L)); // List<Season> DeathSeason
			bw.Write(Utils.GetHash("DeathSeason", "List<Season>"));
			int pos_DeathSeason = bw.Position;
			bw.Write(pos_DeathSeason);
			if (DeathSeason == null)
				bw.Write(-1);
			else
			{
				bw.Write(DeathSeason.Count);
				for (int i = 0; i < DeathSeason.Count; i++)
				{
					if (DeathSeason[i] == null)
						bw.Write(-1);
					else if (DeathSeason[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(DeathSeason[i].Static_ObjectID);
					}
					else
					{
						int hash = DeathSeason[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							DeathSeason[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			int tmp_pos_DeathSeason = bw.Position;
			bw.Position = pos_DeathSeason;
			bw.Write(tmp_pos_DeathSeason);
			bw.Position = tmp_pos_DeathSeason;
			bw.Write(Utils.GetHash(5035065816916344409L, 5755641304864438464L)); // CreatureFamily Family
			bw.Write(Utils.GetHash("Family", "CreatureFamily"));
			int pos_Family = bw.Position;
			bw.Write(pos_Family);
			if (Family == null)
				bw.Write(-1);
			else if (Family.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Family.Static_ObjectID);
			}
			else
			{
				int hash = Family.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					Family.SerializeBinVersionSafe(bw);
				}
			}
			int tmp_pos_Family = bw.Position;
			bw.Position = pos_Family;
			bw.Write(tmp_pos_Family);
			bw.Position = tmp_pos_Family;
			bw.Write(Utils.GetHash(3235840363780516889L, 1L)); // int FearValue
			bw.Write(Utils.GetHash("FearValue", "int"));
			int pos_FearValue = bw.Position;
			bw.Write(pos_FearValue);
			bw.Write(FearValue);
			int tmp_pos_FearValue = bw.Position;
			bw.Position = pos_FearValue;
			bw.Write(tmp_pos_FearValue);
			bw.Position = tmp_pos_FearValue;
			bw.Write(Utils.GetHash(2299091660715470221L, 1L)); // int SnoozeValue
			bw.Write(Utils.GetHash("SnoozeValue", "int"));
			int pos_SnoozeValue = bw.Position;
			bw.Write(pos_SnoozeValue);
			bw.Write(SnoozeValue);
			int tmp_pos_SnoozeValue = bw.Position;
			bw.Position = pos_SnoozeValue;
			bw.Write(tmp_pos_SnoozeValue);
			bw.Position = tmp_pos_SnoozeValue;
			// The last field block; the writer ends just past its payload.
			bw.Write(Utils.GetHash(9183381496571038677L, 8030480950800626488L)); // eBehaviourPattern Behaviour
			bw.Write(Utils.GetHash("Behaviour", "eBehaviourPattern"));
			int pos_Behaviour = bw.Position;
			bw.Write(pos_Behaviour);
			bw.Write((int)Behaviour);
			int tmp_pos_Behaviour = bw.Position;
			bw.Position = pos_Behaviour;
			bw.Write(tmp_pos_Behaviour);
			bw.Position = tmp_pos_Behaviour;
		}
		#endregion
		#region Deserialize
		/// <summary>
		/// A missing file leaves the object unchanged rather than throwing; the Zip variant
		/// decompresses the bytes first.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBin(File.ReadAllBytes(fileName));
		}
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
		/// <summary>
		/// Reads and discards the leading class name without checking it, then hands over to
		/// DeserializeBin(br), which starts at ID.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Mirror of SerializeBin(bw), and it must read in the same order. Each reference tag
		/// resolves as follows: -1 is null; -2 plus a static ID is looked up in
		/// ClassCreator.StaticObjects (null when zero or unregistered); a number already in the
		/// reader's table is reused. Any other number is a new object created from the type name
		/// that follows. New objects are added to the table before their body is read, so
		/// references back to them resolve.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int id = 0;
			int count = 0;
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			// Rarity, EncounterEntity, Realm and Family are read with the same tag rules, and new
			// nested objects are read with DeserializeBin, so a nested body must also be in the
			// plain format.
			id = br.ReadInt32();
			if (id == -1)
				Rarity = null;
			else if (id == -2)
			{
				long static_id = br.ReadInt64();
				if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
					Rarity = (clRarity)ClassCreator.StaticObjects[static_id];
				else
					Rarity = null;
			}
			else if (br.ContainReadObject(id))
				Rarity = (clRarity)br.GetReadObject(id);
			else
			{

				// ClassCreator.Create builds an instance from the class name the nested writer put
				// first. The as-cast turns an instance of another class into null, and then
				// nothing is registered and nothing further is read for it.
				Rarity = ClassCreator.Create(br.ReadString()) as clRarity;
					if (Rarity != null)
				{
					br.AddToReadObject(id, Rarity);
					Rarity.DeserializeBin(br);
				}
			}
			MoveChance = br.ReadInt32();
			id = br.ReadInt32();
			if (id == -1)
				EncounterEntity = null;
			else if (id == -2)
			{
				long static_id = br.ReadInt64();
				if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
					EncounterEntity = (EncounterEntityType)ClassCreator.StaticObjects[static_id];
				else
					EncounterEntity = null;
			}
			else if (br.ContainReadObject(id))
				EncounterEntity = (EncounterEntityType)br.GetReadObject(id);
			else
			{

				EncounterEntity = ClassCreator.Create(br.ReadString()) as EncounterEntityType;
					if (EncounterEntity != null)
				{
					br.AddToReadObject(id, EncounterEntity);
					EncounterEntity.DeserializeBin(br);
				}
			}
			id = br.ReadInt32();
			if (id == -1)
				Realm = null;
			else if (id == -2)
			{
				long static_id = br.ReadInt64();
				if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
					Realm = (CreatureRealm)ClassCreator.StaticObjects[static_id];
				else
					Realm = null;
			}
			else if (br.ContainReadObject(id))
				Realm = (CreatureRealm)br.GetReadObject(id);
			else
			{

				Realm = ClassCreator.Create(br.ReadString()) as CreatureRealm;
					if (Realm != null)
				{
					br.AddToReadObject(id, Realm);
					Realm.DeserializeBin(br);
				}
			}
			// A count of -1 restores a null list. Otherwise exactly count tagged entries follow,
			// and null entries keep their positions.
			count = br.ReadInt32();
			if (count == -1)
				Speed = null;
			else
			{
				Speed = new List<BiomeInt>();
				for (int i = 0; i < count; i++)
				{
					id = br.ReadInt32();
					if (id == -1)
						Speed.Add(null);
					else if (id == -2)
					{
						long static_id = br.ReadInt64();
						if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
							Speed.Add((BiomeInt)ClassCreator.StaticObjects[static_id]);
						else
							Speed.Add(null);
					}
					else if (br.ContainReadObject(id))
						Speed.Add((BiomeInt)br.GetReadObject(id));
					else
					{
						BiomeInt list_item = ClassCreator.Create(br.ReadString()) as BiomeInt;
						if (list_item != null)
						{
							br.AddToReadObject(id, list_item);
							list_item.DeserializeBin(br);
						}
						Speed.Add(list_item);
					}
				}
			}
			count = br.ReadInt32();
			if (count == -1)
				VisionRange = null;
			else
			{
				VisionRange = new List<BiomeInt>();
				for (int i = 0; i < count; i++)
				{
					id = br.ReadInt32();
					if (id == -1)
						VisionRange.Add(null);
					else if (id == -2)
					{
						long static_id = br.ReadInt64();
						if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
							VisionRange.Add((BiomeInt)ClassCreator.StaticObjects[static_id]);
						else
							VisionRange.Add(null);
					}
					else if (br.ContainReadObject(id))
						VisionRange.Add((BiomeInt)br.GetReadObject(id));
					else
					{
						BiomeInt list_item = ClassCreator.Create(br.ReadString()) as BiomeInt;
						if (list_item != null)
						{
							br.AddToReadObject(id, list_item);
							list_item.DeserializeBin(br);
						}
						VisionRange.Add(list_item);
					}
				}
			}
			Density = br.ReadInt32();
			count = br.ReadInt32();
			if (count == -1)
				DeathSeason = null;
			else
			{
				DeathSeason = new List<Season>();
				for (int i = 0; i < count; i++)
				{
					id = br.ReadInt32();
					if (id == -1)
						DeathSeason.Add(null);
					else if (id == -2)
					{
						long static_id = br.ReadInt64();
						if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
							DeathSeason.Add((Season)ClassCreator.StaticObjects[static_id]);
						else
							DeathSeason.Add(null);
					}
					else if (br.ContainReadObject(id))
						DeathSeason.Add((Season)br.GetReadObject(id));
					else
					{
						Season list_item = ClassCreator.Create(br.ReadString()) as Season;
						if (list_item != null)
						{
							br.AddToReadObject(id, list_item);
							list_item.DeserializeBin(br);
						}
						DeathSeason.Add(list_item);
					}
				}
			}
			id = br.ReadInt32();
			if (id == -1)
				Family = null;
			else if (id == -2)
			{
				long static_id = br.ReadInt64();
				if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
					Family = (CreatureFamily)ClassCreator.StaticObjects[static_id];
				else
					Family = null;
			}
			else if (br.ContainReadObject(id))
				Family = (CreatureFamily)br.GetReadObject(id);
			else
			{

				Family = ClassCreator.Create(br.ReadString()) as CreatureFamily;
					if (Family != null)
				{
					br.AddToReadObject(id, Family);
					Family.DeserializeBin(br);
				}
			}
			FearValue = br.ReadInt32();
			SnoozeValue = br.ReadInt32();
			Behaviour = (eBehaviourPattern)br.ReadInt32();
		}
		#endregion
		#region DeserializeStatic
		/// <summary>
		/// Builds a new object, raising OnObjectCreated, skips the leading class name and fills the
		/// object from the plain format.
		/// </summary>
		public static CreatureType DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		public static CreatureType DeserializeObject(GBufferReader br)
		{
			CreatureType obj = new CreatureType();
			obj.DeserializeBin(br);
			return obj;
		}
		#endregion
		#region DeserializeVersionSafe
		/// <summary>
		/// Reads the field count and then that many keyed fields, in whatever order they were
		/// written. Any exception, including one from a nested object, is caught, reported through
		/// Error.AddError and turns the result into false. Fields read before the failure keep
		/// their new values, and the rest keep their old ones. Expects the class name to have been
		/// read already.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				int num = br.ReadInt32();
				for (int i = 0; i < num; i++)
					DeserializeFieldVersionSafe(br);
			}
			catch (Exception ex)
			{
				result = false;
				Error.AddError(ex.Message);
			}
			return result;
		}
		/// <summary>
		/// Reads one field header: the first key, the second key and the end offset. The first key
		/// is tried in ReadField, then the second. When neither is known, the position jumps to the
		/// end offset so the next header lines up. Example: data with an extra field whose keys are
		/// unknown here logs two messages and resumes at that field's end offset. When a key is
		/// found, the delegate must stop exactly at that offset.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hash = br.ReadString();
			string name = br.ReadString();
			int pos = br.ReadInt32();
			if (ReadField.ContainsKey(hash))
				ReadField[hash](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID CreatureType." + name + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(name))
					ReadField[name](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName CreatureType." + name + " not found. Goto next field.");
					br.Position = pos;
				}
			}
		}
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}
		/// <summary>
		/// Skips the class name before reading the keyed data. The boolean result of the inner call
		/// is dropped, so a failure shows up only through Error.
		/// </summary>
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		#endregion
		#region DeserializeVersionSafeStatic
		public static CreatureType DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		/// <summary>
		/// Returns the new object even when reading failed part way, so callers get a partly filled
		/// instance instead of null.
		/// </summary>
		public static CreatureType DeserializeObjectVersionSafe(GBufferReader br)
		{
			CreatureType obj = new CreatureType();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		#endregion
		#region CalcMaxSize
		/// <summary>
		/// Raises the progress maximum by the number of records Save will write, following Save's
		/// conditions one for one. That is one step each for the opening and closing records, one
		/// per non-zero scalar, and one per static or already-seen reference. A new nested object
		/// adds its own recursive count, and a list adds three records plus one per entry. Example:
		/// a Speed list with two static entries adds 5.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (ID != 0) pc.IncMax();
			if (Name_TagID != 0) pc.IncMax();
			if (Description_TagID != 0) pc.IncMax();
			// A nested object is counted in full only the first time its hash code enters
			// pc.ObjSet. Later meetings cost one step, matching the hash-only record Save writes.
			if (Rarity != null)
			{
				if (Rarity.clRarity_ObjectID != 0)
					pc.IncMax();
				else if (!pc.ObjSet.Contains(Rarity.GetHashCode()))
				{
 					pc.ObjSet.Add(Rarity.GetHashCode());
					Rarity.CalcMaxSize(pc);
				}
				else
					pc.IncMax();
			}
			if (MoveChance != 0) pc.IncMax();
			if (EncounterEntity != null)
			{
				if (EncounterEntity.EncounterEntityType_ObjectID != 0)
					pc.IncMax();
				else if (!pc.ObjSet.Contains(EncounterEntity.GetHashCode()))
				{
 					pc.ObjSet.Add(EncounterEntity.GetHashCode());
					EncounterEntity.CalcMaxSize(pc);
				}
				else
					pc.IncMax();
			}
			if (Realm != null)
			{
				if (Realm.CreatureRealm_ObjectID != 0)
					pc.IncMax();
				else if (!pc.ObjSet.Contains(Realm.GetHashCode()))
				{
 					pc.ObjSet.Add(Realm.GetHashCode());
					Realm.CalcMaxSize(pc);
				}
				else
					pc.IncMax();
			}
			// Two steps for the list header and Count records, one per entry that is static,
			// repeated or null, the nested count for each first-seen entry, and one for the
			// closing record.
			if (Speed != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < Speed.Count; i++)
				{
					if (Speed[i] != null)
					{
						if (Speed[i].BiomeInt_ObjectID != 0)
							pc.IncMax();
						else if (!pc.ObjSet.Contains(Speed[i].GetHashCode()))
						{
 							pc.ObjSet.Add(Speed[i].GetHashCode());
							Speed[i].CalcMaxSize(pc);
						}
						else
							pc.IncMax();
					}
					else
						pc.IncMax();
				}
				pc.IncMax();
			}
			if (VisionRange != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < VisionRange.Count; i++)
				{
					if (VisionRange[i] != null)
					{
						if (VisionRange[i].BiomeInt_ObjectID != 0)
							pc.IncMax();
						else if (!pc.ObjSet.Contains(VisionRange[i].GetHashCode()))
						{
 							pc.ObjSet.Add(VisionRange[i].GetHashCode());
							VisionRange[i].CalcMaxSize(pc);
						}
						else
							pc.IncMax();
					}
					else
						pc.IncMax();
				}
				pc.IncMax();
			}
			if (Density != 0) pc.IncMax();
			if (DeathSeason != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < DeathSeason.Count; i++)
				{
					if (DeathSeason[i] != null)
					{
						if (DeathSeason[i].Season_ObjectID != 0)
							pc.IncMax();
						else if (!pc.ObjSet.Contains(DeathSeason[i].GetHashCode()))
						{
 							pc.ObjSet.Add(DeathSeason[i].GetHashCode());
							DeathSeason[i].CalcMaxSize(pc);
						}
						else
							pc.IncMax();
					}
					else
						pc.IncMax();
				}
				pc.IncMax();
			}
			if (Family != null)
			{
				if (Family.CreatureFamily_ObjectID != 0)
					pc.IncMax();
				else if (!pc.ObjSet.Contains(Family.GetHashCode()))
				{
 					pc.ObjSet.Add(Family.GetHashCode());
					Family.CalcMaxSize(pc);
				}
				else
					pc.IncMax();
			}
			if (FearValue != 0) pc.IncMax();
			if (SnoozeValue != 0) pc.IncMax();
			if (Behaviour != 0) pc.IncMax();
			// Counts the closing record that Save writes for this object.
			pc.MaxValue++;
		}

		#endregion
		#region Save
		/// <summary>
		/// When a progress object is given, its maximum is computed first so progress during Save
		/// runs against a known total. The whole record stream is built in memory and written to
		/// the file in one call; SaveStr hands the file name to FileStringSaver instead.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] data = null;
			using (FileStringSaver fss = new FileStringSaver(prg))
			{
				// The root is written under the name "CreatureType" with this instance's hash code
				// as its hash, the class ID constant and no key.
				Save(fss, "CreatureType", "124284C64C3CFB62", ((uint)GetHashCode()).ToString(), "");
				data = fss.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fss = new FileStringSaver(fileName, prg))
				Save(fss, "CreatureType", "124284C64C3CFB62", ((uint)GetHashCode()).ToString(), "");
		}
		/// <summary>
		/// Writes this object as a block of records: an 'O' record opening it, one 'P' record per
		/// non-default field, nested 'O'…'E' blocks for objects and lists, and an 'E' record
		/// closing it. Each field carries a FieldID constant that Load switches on. Typed fields
		/// also carry FieldType and ClassID, which Load checks before accepting a value.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			FSItem fsItem;
			// A non-empty objID marks a named field of a parent, so the opening record carries
			// class and field identifiers. List entries are saved with an empty objID and get only
			// a name, key and hash.
			if (objID != "")
				fs.Write(fsItem = new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "124284C64C3CFB62", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(fsItem = new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			if (ID != 0)
				fs.Write(fsItem = new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
			if (Name_TagID != 0)
				fs.Write(fsItem = new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
			if (Description_TagID != 0)
				fs.Write(fsItem = new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
			// A reference is saved in one of three ways. A non-zero static ID is saved as StaticID
			// only. An object whose hash code isn't in fs.ObjSet yet is saved in full as a nested
			// block. An object already saved becomes a 'P' record with just its hash, which Load
			// resolves from the objects it has built so far.
			if (Rarity != null)
			{
				if (Rarity.clRarity_ObjectID != 0)
					fs.Write(fsItem = new FSItem('P') { Name = "Rarity", ClassID = "77828969CB76869F", FieldType = "Class", FieldID = "1C42E4A56F238F09", StaticID = Rarity.clRarity_ObjectID.ToString() });
				else if (!fs.ObjSet.Contains(Rarity.GetHashCode()))
				{
					fs.ObjSet.Add(Rarity.GetHashCode());
					Rarity.Save(fs, "Rarity", "1C42E4A56F238F09", ((uint)Rarity.GetHashCode()).ToString());
				}
				else
					fs.Write(fsItem = new FSItem('P') { Name = "Rarity", Hash = ((uint)Rarity.GetHashCode()).ToString(), ClassID = "77828969CB76869F", FieldType = "Class", FieldID = "1C42E4A56F238F09" });
			}
			if (MoveChance != 0)
				fs.Write(fsItem = new FSItem('P') { Name = "MoveChance", FieldType = "Int", FieldID = "236885A3F5076154", Value = MoveChance.ToString() });
			if (EncounterEntity != null)
			{
				if (EncounterEntity.EncounterEntityType_ObjectID != 0)
					fs.Write(fsItem = new FSItem('P') { Name = "EncounterEntity", ClassID = "6F80CEED00063D97", FieldType = "Class", FieldID = "1F80F08C46065E85", StaticID = EncounterEntity.EncounterEntityType_ObjectID.ToString() });
				else if (!fs.ObjSet.Contains(EncounterEntity.GetHashCode()))
				{
					fs.ObjSet.Add(EncounterEntity.GetHashCode());
					EncounterEntity.Save(fs, "EncounterEntity", "1F80F08C46065E85", ((uint)EncounterEntity.GetHashCode()).ToString());
				}
				else
					fs.Write(fsItem = new FSItem('P') { Name = "EncounterEntity", Hash = ((uint)EncounterEntity.GetHashCode()).ToString(), ClassID = "6F80CEED00063D97", FieldType = "Class", FieldID = "1F80F08C46065E85" });
			}
			if (Realm != null)
			{
				if (Realm.CreatureRealm_ObjectID != 0)
					fs.Write(fsItem = new FSItem('P') { Name = "Realm", ClassID = "07CD4B8E0701C3D3", FieldType = "Class", FieldID = "5DCD561FCA0114CA", StaticID = Realm.CreatureRealm_ObjectID.ToString() });
				else if (!fs.ObjSet.Contains(Realm.GetHashCode()))
				{
					fs.ObjSet.Add(Realm.GetHashCode());
					Realm.Save(fs, "Realm", "5DCD561FCA0114CA", ((uint)Realm.GetHashCode()).ToString());
				}
				else
					fs.Write(fsItem = new FSItem('P') { Name = "Realm", Hash = ((uint)Realm.GetHashCode()).ToString(), ClassID = "07CD4B8E0701C3D3", FieldType = "Class", FieldID = "5DCD561FCA0114CA" });
			}
			// A list is an 'O' header with the list's own hash, a Count record, one record or
			// block per entry named like Speed[0], and a closing 'E' with the same FieldID. A null
			// entry is written as a 'P' record with Value "null" and no hash or static ID, which
			// Load reads back as null.
			if (Speed != null)
			{
				fs.Write(fsItem = new FSItem('O') { Name = "Speed", FieldID = "2FD69EE991021C94", ListType = "List", FieldType = "Class", ClassID = "37D68B90FC0215A7", Hash = ((uint)Speed.GetHashCode()).ToString() });
				fs.Write(fsItem = new FSItem('P') { Name = "Count", FieldType = "Int", Value = Speed.Count.ToString() });
				for (int i = 0; i < Speed.Count; i++)
				{
					if (Speed[i] != null)
					{
						if (Speed[i].BiomeInt_ObjectID != 0)
							fs.Write(fsItem = new FSItem('P') { Name = "Speed[" + i.ToString() + "]", StaticID = Speed[i].BiomeInt_ObjectID.ToString() });
						else if (!fs.ObjSet.Contains(Speed[i].GetHashCode()))
						{
							fs.ObjSet.Add(Speed[i].GetHashCode());
							Speed[i].Save(fs, "Speed[" + i.ToString() + "]", "", ((uint)Speed[i].GetHashCode()).ToString());
						}
						else
							fs.Write(fsItem = new FSItem('P') { Name = "Speed[" + i.ToString() + "]", Hash = ((uint)Speed[i].GetHashCode()).ToString() });
					}
					else
						fs.Write(fsItem = new FSItem('P') { Name = "Speed[" + i.ToString() + "]", Value = "null" });
				}
				fs.Write(fsItem = new FSItem('E') { Name = "Speed", FieldID = "2FD69EE991021C94" });
			}
			if (VisionRange != null)
			{
				fs.Write(fsItem = new FSItem('O') { Name = "VisionRange", FieldID = "65D6A1281502217D", ListType = "List", FieldType = "Class", ClassID = "37D68B90FC0215A7", Hash = ((uint)VisionRange.GetHashCode()).ToString() });
				fs.Write(fsItem = new FSItem('P') { Name = "Count", FieldType = "Int", Value = VisionRange.Count.ToString() });
				for (int i = 0; i < VisionRange.Count; i++)
				{
					if (VisionRange[i] != null)
					{
						if (VisionRange[i].BiomeInt_ObjectID != 0)
							fs.Write(fsItem = new FSItem('P') { Name = "VisionRange[" + i.ToString() + "]", StaticID = VisionRange[i].BiomeInt_ObjectID.ToString() });
						else if (!fs.ObjSet.Contains(VisionRange[i].GetHashCode()))
						{
							fs.ObjSet.Add(VisionRange[i].GetHashCode());
							VisionRange[i].Save(fs, "VisionRange[" + i.ToString() + "]", "", ((uint)VisionRange[i].GetHashCode()).ToString());
						}
						else
							fs.Write(fsItem = new FSItem('P') { Name = "VisionRange[" + i.ToString() + "]", Hash = ((uint)VisionRange[i].GetHashCode()).ToString() });
					}
					else
						fs.Write(fsItem = new FSItem('P') { Name = "VisionRange[" + i.ToString() + "]", Value = "null" });
				}
				fs.Write(fsItem = new FSItem('E') { Name = "VisionRange", FieldID = "65D6A1281502217D" });
			}
			if (Density != 0)
				fs.Write(fsItem = new FSItem('P') { Name = "Density", FieldType = "Int", FieldID = "662C6F27D4023B5D", Value = Density.ToString() });
			if (DeathSeason != null)
			{
				fs.Write(fsItem = new FSItem('O') { Name = "DeathSeason", FieldID = "3F6A7FDA2301888E", ListType = "List", FieldType = "Class", ClassID = "7731A74E2B019D7F", Hash = ((uint)DeathSeason.GetHashCode()).ToString() });
				fs.Write(fsItem = new FSItem('P') { Name = "Count", FieldType = "Int", Value = DeathSeason.Count.ToString() });
				for (int i = 0; i < DeathSeason.Count; i++)
				{
					if (DeathSeason[i] != null)
					{
						if (DeathSeason[i].Season_ObjectID != 0)
							fs.Write(fsItem = new FSItem('P') { Name = "DeathSeason[" + i.ToString() + "]", StaticID = DeathSeason[i].Season_ObjectID.ToString() });
						else if (!fs.ObjSet.Contains(DeathSeason[i].GetHashCode()))
						{
							fs.ObjSet.Add(DeathSeason[i].GetHashCode());
							DeathSeason[i].Save(fs, "DeathSeason[" + i.ToString() + "]", "", ((uint)DeathSeason[i].GetHashCode()).ToString());
						}
						else
							fs.Write(fsItem = new FSItem('P') { Name = "DeathSeason[" + i.ToString() + "]", Hash = ((uint)DeathSeason[i].GetHashCode()).ToString() });
					}
					else
						fs.Write(fsItem = new FSItem('P') { Name = "DeathSeason[" + i.ToString() + "]", Value = "null" });
				}
				fs.Write(fsItem = new FSItem('E') { Name = "DeathSeason", FieldID = "3F6A7FDA2301888E" });
			}
			if (Family != null)
			{
				if (Family.CreatureFamily_ObjectID != 0)
					fs.Write(fsItem = new FSItem('P') { Name = "Family", ClassID = "4FE02545A702B8C0", FieldType = "Class", FieldID = "45E025AEFE02BE59", StaticID = Family.CreatureFamily_ObjectID.ToString() });
				else if (!fs.ObjSet.Contains(Family.GetHashCode()))
				{
					fs.ObjSet.Add(Family.GetHashCode());
					Family.Save(fs, "Family", "45E025AEFE02BE59", ((uint)Family.GetHashCode()).ToString());
				}
				else
					fs.Write(fsItem = new FSItem('P') { Name = "Family", Hash = ((uint)Family.GetHashCode()).ToString(), ClassID = "4FE02545A702B8C0", FieldType = "Class", FieldID = "45E025AEFE02BE59" });
			}
			if (FearValue != 0)
				fs.Write(fsItem = new FSItem('P') { Name = "FearValue", FieldType = "Int", FieldID = "2CE803AAA9022C19", Value = FearValue.ToString() });
			if (SnoozeValue != 0)
				fs.Write(fsItem = new FSItem('P') { Name = "SnoozeValue", FieldType = "Int", FieldID = "1FE803AF2F022D8D", Value = SnoozeValue.ToString() });
			// Saved by name through ToString, which Load parses back with Enum.TryParse; a zero
			// value writes nothing.
			if (Behaviour != 0)
				fs.Write(fsItem = new FSItem('P') { Name = "Behaviour", FieldID = "7F71ECD0C4030BD5", FieldType = "Enum", ClassID = "6F71FFE0A0033338", Value = Behaviour.ToString() });
			// The closing record carries objName and objID. Load returns on the first 'E' it meets
			// at this level, so every nested block must be read to its own end before then.
			fs.Write(fsItem = new FSItem('E') { Name = objName, FieldID = objID });
		}
		/// <summary>
		/// A missing file leaves the object unchanged. Load reads the whole file into memory first,
		/// while LoadStr gives FileStringLoader the path.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
				using (FileStringLoader fsl = new FileStringLoader(File.ReadAllBytes(fileName), prg))
					Load(fsl);
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
				using (FileStringLoader fsl = new FileStringLoader(fileName, prg))
					Load(fsl);
		}
		/// <summary>
		/// Consumes records until the 'E' that closes this object or the end of the stream,
		/// dispatching each on its FieldID. A value is taken only when FieldType (and ClassID for
		/// classes) matches what Save writes. Otherwise the records up to the matching 'E' for that
		/// FieldID are skipped. Records with an unknown FieldID set nothing, and fields not present
		/// keep their current values.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem it = sr.Read();
				// Any end record at this level ends the object, which is why nested loaders must
				// consume their own end records.
				if (it.Mode == 'E') return;
				switch (it.FieldID)
				{
					case "357FA9A67F0609F1":
						if (it.FieldType == "Long")
						{
							if (it.Mode == 'E' && it.FieldID == "357FA9A67F0609F1")
								break;
							ID = it.AsLong();
						}
						else
						{
							// The inner test is reached only when Mode is 'E', where Mode != 'E'
							// is false. The whole condition therefore reduces to skipping ahead
							// unless the current record is already this field's end marker.
							if (!(it.Mode == 'E' && (it.Mode != 'E' || it.FieldID == "357FA9A67F0609F1")))
							{
								do
								{
									it = sr.Read();
									if (it.Mode == 'E' && it.FieldID == "357FA9A67F0609F1")
										break;
								} while (!sr.EndFile);
							}
						}
					break;
					case "6F7FA9A2B20607D9":
						if (it.FieldType == "Long")
						{
							if (it.Mode == 'E' && it.FieldID == "6F7FA9A2B20607D9")
								break;
							Name_TagID = it.AsLong();
						}
						else
						{
							if (!(it.Mode == 'E' && (it.Mode != 'E' || it.FieldID == "6F7FA9A2B20607D9")))
							{
								do
								{
									it = sr.Read();
									if (it.Mode == 'E' && it.FieldID == "6F7FA9A2B20607D9")
										break;
								} while (!sr.EndFile);
							}
						}
					break;
					case "17976768E706B668":
						if (it.FieldType == "Long")
						{
							if (it.Mode == 'E' && it.FieldID == "17976768E706B668")
								break;
							Description_TagID = it.AsLong();
						}
						else
						{
							if (!(it.Mode == 'E' && (it.Mode != 'E' || it.FieldID == "17976768E706B668")))
							{
								do
								{
									it = sr.Read();
									if (it.Mode == 'E' && it.FieldID == "17976768E706B668")
										break;
								} while (!sr.EndFile);
							}
						}
					break;
					// Resolves the reference in this order: a StaticID registered in
					// ClassCreator.StaticObjects, then a Hash the loader already holds, and, only
					// for an opening record, a new clRarity read from the following records. A 'P'
					// record whose static ID or hash can't be resolved leaves value null, so
					// Rarity becomes null. EncounterEntity, Realm and Family use the same steps.
					case "1C42E4A56F238F09":
						if (it.FieldType == "Class" && it.ClassID == "77828969CB76869F")
						{
							if (it.Mode == 'E' && it.FieldID == "1C42E4A56F238F09")
								break;
							long static_id = 0;
							uint hash = 0;
							clRarity value = null;
							// An empty, "0" or unparsable StaticID leaves static_id at 0, which
							// moves on to the hash lookup.
							if (!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0") long.TryParse(it.StaticID, out static_id);
							if (static_id != 0L && ClassCreator.StaticObjects.ContainsKey(static_id))
								value = (clRarity)ClassCreator.StaticObjects[static_id];
							else
							{
								// Hash is parsed as an unsigned value. An empty or "0" Hash leaves
								// it 0, which means no lookup and no filing.
								if (!string.IsNullOrEmpty(it.Hash) && it.Hash != "0") uint.TryParse(it.Hash, out hash);
								if (hash != 0U && sr.Exists(hash))
									value = (clRarity)sr.Objects[hash];
								else
								{
									// The new object is filed under its hash before Load reads its
									// records, so a reference to the same hash from inside it gets
									// this instance. With hash 0 it isn't filed and can't be
									// referred to later.
									if (it.Mode != 'P')
									{
										value = new clRarity();
										if (hash != 0U)
											sr.Objects[hash] = value;
										value.Load(sr);
									}
								}
							}
							Rarity = value;
						}
						else
						{
							if (!(it.Mode == 'E' && (it.Mode != 'E' || it.FieldID == "1C42E4A56F238F09")))
							{
								do
								{
									it = sr.Read();
									if (it.Mode == 'E' && it.FieldID == "1C42E4A56F238F09")
										break;
								} while (!sr.EndFile);
							}
						}
					break;
					case "236885A3F5076154":
						if (it.FieldType == "Int")
						{
							if (it.Mode == 'E' && it.FieldID == "236885A3F5076154")
								break;
							MoveChance = it.AsInt();
						}
						else
						{
							if (!(it.Mode == 'E' && (it.Mode != 'E' || it.FieldID == "236885A3F5076154")))
							{
								do
								{
									it = sr.Read();
									if (it.Mode == 'E' && it.FieldID == "236885A3F5076154")
										break;
								} while (!sr.EndFile);
							}
						}
					break;
					case "1F80F08C46065E85":
						if (it.FieldType == "Class" && it.ClassID == "6F80CEED00063D97")
						{
							if (it.Mode == 'E' && it.FieldID == "1F80F08C46065E85")
								break;
							long static_id = 0;
							uint hash = 0;
							EncounterEntityType value = null;
							if (!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0") long.TryParse(it.StaticID, out static_id);
							if (static_id != 0L && ClassCreator.StaticObjects.ContainsKey(static_id))
								value = (EncounterEntityType)ClassCreator.StaticObjects[static_id];
							else
							{
								if (!string.IsNullOrEmpty(it.Hash) && it.Hash != "0") uint.TryParse(it.Hash, out hash);
								if (hash != 0U && sr.Exists(hash))
									value = (EncounterEntityType)sr.Objects[hash];
								else
								{
									if (it.Mode != 'P')
									{
										value = new EncounterEntityType();
										if (hash != 0U)
											sr.Objects[hash] = value;
										value.Load(sr);
									}
								}
							}
							EncounterEntity = value;
						}
						else
						{
							if (!(it.Mode == 'E' && (it.Mode != 'E' || it.FieldID == "1F80F08C46065E85")))
							{
								do
								{
									it = sr.Read();
									if (it.Mode == 'E' && it.FieldID == "1F80F08C46065E85")
										break;
								} while (!sr.EndFile);
							}
						}
					break;
					case "5DCD561FCA0114CA":
						if (it.FieldType == "Class" && it.ClassID == "07CD4B8E0701C3D3")
						{
							if (it.Mode == 'E' && it.FieldID == "5DCD561FCA0114CA")
								break;
							long static_id = 0;
							uint hash = 0;
							CreatureRealm value = null;
							if (!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0") long.TryParse(it.StaticID, out static_id);
							if (static_id != 0L && ClassCreator.StaticObjects.ContainsKey(static_id))
								value = (CreatureRealm)ClassCreator.StaticObjects[static_id];
							else
							{
								if (!string.IsNullOrEmpty(it.Hash) && it.Hash != "0") uint.TryParse(it.Hash, out hash);
								if (hash != 0U && sr.Exists(hash))
									value = (CreatureRealm)sr.Objects[hash];
								else
								{
									if (it.Mode != 'P')
									{
										value = new CreatureRealm();
										if (hash != 0U)
											sr.Objects[hash] = value;
										value.Load(sr);
									}
								}
							}
							Realm = value;
						}
						else
						{
							if (!(it.Mode == 'E' && (it.Mode != 'E' || it.FieldID == "5DCD561FCA0114CA")))
							{
								do
								{
									it = sr.Read();
									if (it.Mode == 'E' && it.FieldID == "5DCD561FCA0114CA")
										break;
								} while (!sr.EndFile);
							}
						}
					break;
					// The header is followed by a Count record, and the list is pre-filled with
					// that many nulls so entries can be set by index. Each entry resolves like a
					// single reference. Example: Count 2 reads two entry records, and then the
					// skip loop below consumes the closing 'E'. If Count doesn't parse, it becomes
					// 0, giving an empty list and a skip to the end marker.
					case "2FD69EE991021C94":
						if (it.ListType == "List" && it.FieldType == "Class" && it.ClassID == "37D68B90FC0215A7")
						{
							it = sr.Read();
							int count = 0;
							int.TryParse(it.Value, out count);
							Speed = new List<BiomeInt>(new BiomeInt[count]);
							for (int i = 0; i < count; i++)
							{
								it = sr.Read();
								// An end marker before count entries stops the loop. The remaining
								// slots stay null, and the skip below doesn't run because the
								// reader already sits on the end record.
								if (it.Mode == 'E' && it.FieldID == "2FD69EE991021C94")
									break;
								long static_id = 0;
								uint hash = 0;
								BiomeInt value = null;
								if (!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0") long.TryParse(it.StaticID, out static_id);
								if (static_id != 0L && ClassCreator.StaticObjects.ContainsKey(static_id))
									value = (BiomeInt)ClassCreator.StaticObjects[static_id];
								else
								{
									if (!string.IsNullOrEmpty(it.Hash) && it.Hash != "0") uint.TryParse(it.Hash, out hash);
									if (hash != 0U && sr.Exists(hash))
										value = (BiomeInt)sr.Objects[hash];
									else
									{
										if (it.Mode != 'P')
										{
											value = new BiomeInt();
											if (hash != 0U)
												sr.Objects[hash] = value;
											value.Load(sr);
										}
									}
								}
								Speed[i] = value;
							}
						}
						// Runs for matching and mismatching headers alike. After the entries, it
						// reads up to the list's end marker; for a header of the wrong type, it
						// discards the whole list block.
						if (!(it.Mode == 'E' && (it.Mode != 'E' || it.FieldID == "2FD69EE991021C94")))
						{
							do
							{
								it = sr.Read();
								if (it.Mode == 'E' && it.FieldID == "2FD69EE991021C94")
									break;
							} while (!sr.EndFile);
						}
					break;
					case "65D6A1281502217D":
						if (it.ListType == "List" && it.FieldType == "Class" && it.ClassID == "37D68B90FC0215A7")
						{
							it = sr.Read();
							int count = 0;
							int.TryParse(it.Value, out count);
							VisionRange = new List<BiomeInt>(new BiomeInt[count]);
							for (int i = 0; i < count; i++)
							{
								it = sr.Read();
								if (it.Mode == 'E' && it.FieldID == "65D6A1281502217D")
									break;
								long static_id = 0;
								uint hash = 0;
								BiomeInt value = null;
								if (!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0") long.TryParse(it.StaticID, out static_id);
								if (static_id != 0L && ClassCreator.StaticObjects.ContainsKey(static_id))
									value = (BiomeInt)ClassCreator.StaticObjects[static_id];
								else
								{
									if (!string.IsNullOrEmpty(it.Hash) && it.Hash != "0") uint.TryParse(it.Hash, out hash);
									if (hash != 0U && sr.Exists(hash))
										value = (BiomeInt)sr.Objects[hash];
									else
									{
										if (it.Mode != 'P')
										{
											value = new BiomeInt();
											if (hash != 0U)
												sr.Objects[hash] = value;
											value.Load(sr);
										}
									}
								}
								VisionRange[i] = value;
							}
						}
						if (!(it.Mode == 'E' && (it.Mode != 'E' || it.FieldID == "65D6A1281502217D")))
						{
							do
							{
								it = sr.Read();
								if (it.Mode == 'E' && it.FieldID == "65D6A1281502217D")
									break;
							} while (!sr.EndFile);
						}
					break;
					case "662C6F27D4023B5D":
						if (it.FieldType == "Int")
						{
							if (it.Mode == 'E' && it.FieldID == "662C6F27D4023B5D")
								break;
							Density = it.AsInt();
						}
						else
						{
							if (!(it.Mode == 'E' && (it.Mode != 'E' || it.FieldID == "662C6F27D4023B5D")))
							{
								do
								{
									it = sr.Read();
									if (it.Mode == 'E' && it.FieldID == "662C6F27D4023B5D")
										break;
								} while (!sr.EndFile);
							}
						}
					break;
					case "3F6A7FDA2301888E":
						if (it.ListType == "List" && it.FieldType == "Class" && it.ClassID == "7731A74E2B019D7F")
						{
							it = sr.Read();
							int count = 0;
							int.TryParse(it.Value, out count);
							DeathSeason = new List<Season>(new Season[count]);
							for (int i = 0; i < count; i++)
							{
								it = sr.Read();
								if (it.Mode == 'E' && it.FieldID == "3F6A7FDA2301888E")
									break;
								long static_id = 0;
								uint hash = 0;
								Season value = null;
								if (!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0") long.TryParse(it.StaticID, out static_id);
								if (static_id != 0L && ClassCreator.StaticObjects.ContainsKey(static_id))
									value = (Season)ClassCreator.StaticObjects[static_id];
								else
								{
									if (!string.IsNullOrEmpty(it.Hash) && it.Hash != "0") uint.TryParse(it.Hash, out hash);
									if (hash != 0U && sr.Exists(hash))
										value = (Season)sr.Objects[hash];
									else
									{
										if (it.Mode != 'P')
										{
											value = new Season();
											if (hash != 0U)
												sr.Objects[hash] = value;
											value.Load(sr);
										}
									}
								}
								DeathSeason[i] = value;
							}
						}
						if (!(it.Mode == 'E' && (it.Mode != 'E' || it.FieldID == "3F6A7FDA2301888E")))
						{
							do
							{
								it = sr.Read();
								if (it.Mode == 'E' && it.FieldID == "3F6A7FDA2301888E")
									break;
							} while (!sr.EndFile);
						}
					break;
					case "45E025AEFE02BE59":
						if (it.FieldType == "Class" && it.ClassID == "4FE02545A702B8C0")
						{
							if (it.Mode == 'E' && it.FieldID == "45E025AEFE02BE59")
								break;
							long static_id = 0;
							uint hash = 0;
							CreatureFamily value = null;
							if (!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0") long.TryParse(it.StaticID, out static_id);
							if (static_id != 0L && ClassCreator.StaticObjects.ContainsKey(static_id))
								value = (CreatureFamily)ClassCreator.StaticObjects[static_id];
							else
							{
								if (!string.IsNullOrEmpty(it.Hash) && it.Hash != "0") uint.TryParse(it.Hash, out hash);
								if (hash != 0U && sr.Exists(hash))
									value = (CreatureFamily)sr.Objects[hash];
								else
								{
									if (it.Mode != 'P')
									{
										value = new CreatureFamily();
										if (hash != 0U)
											sr.Objects[hash] = value;
										value.Load(sr);
									}
								}
							}
							Family = value;
						}
						else
						{
							if (!(it.Mode == 'E' && (it.Mode != 'E' || it.FieldID == "45E025AEFE02BE59")))
							{
								do
								{
									it = sr.Read();
									if (it.Mode == 'E' && it.FieldID == "45E025AEFE02BE59")
										break;
								} while (!sr.EndFile);
							}
						}
					break;
					case "2CE803AAA9022C19":
						if (it.FieldType == "Int")
						{
							if (it.Mode == 'E' && it.FieldID == "2CE803AAA9022C19")
								break;
							FearValue = it.AsInt();
						}
						else
						{
							if (!(it.Mode == 'E' && (it.Mode != 'E' || it.FieldID == "2CE803AAA9022C19")))
							{
								do
								{
									it = sr.Read();
									if (it.Mode == 'E' && it.FieldID == "2CE803AAA9022C19")
										break;
								} while (!sr.EndFile);
							}
						}
					break;
					case "1FE803AF2F022D8D":
						if (it.FieldType == "Int")
						{
							if (it.Mode == 'E' && it.FieldID == "1FE803AF2F022D8D")
								break;
							SnoozeValue = it.AsInt();
						}
						else
						{
							if (!(it.Mode == 'E' && (it.Mode != 'E' || it.FieldID == "1FE803AF2F022D8D")))
							{
								do
								{
									it = sr.Read();
									if (it.Mode == 'E' && it.FieldID == "1FE803AF2F022D8D")
										break;
								} while (!sr.EndFile);
							}
						}
					break;
					// An empty Value keeps the Aggressive default; a Value that doesn't parse
					// makes TryParse yield the enum's zero value.
					case "7F71ECD0C4030BD5":
						if (it.FieldType == "Enum" && it.ClassID == "6F71FFE0A0033338")
						{
							if (it.Mode != 'E' || (it.Mode == 'E' && it.FieldID != "7F71ECD0C4030BD5"))
							{
								eBehaviourPattern oValue_Behaviour = eBehaviourPattern.Aggressive;
								if (!string.IsNullOrEmpty(it.Value)) 
									Enum.TryParse<eBehaviourPattern>(it.Value, out oValue_Behaviour);
								Behaviour = oValue_Behaviour;
							}
						}
						else
						{
							if (!(it.Mode == 'E' && (it.Mode != 'E' || it.FieldID == "7F71ECD0C4030BD5")))
							{
								do
								{
									it = sr.Read();
									if (it.Mode == 'E' && it.FieldID == "7F71ECD0C4030BD5")
										break;
								} while (!sr.EndFile);
							}
						}
					break;
				}
			}
		}
		#endregion
		#region LoadMod
		/// <summary>
		/// Applies a mod text: parses it with GStringReader, takes the "CreatureType" object under
		/// the root, and applies it only when it has at least one field. The root is freed in
		/// finally whether the apply succeeds or throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader fsr = new GStringReader(data))
				if (fsr.RootObject != null)
				{
					var sr = fsr.RootObject.ReadObject("CreatureType");
					try
					{
						if (sr != null)
							if (sr.Fields != null)
								if (sr.Fields.Count > 0)
									LoadMod(sr);
						return;
					}
					catch(Exception Err)
					{
						throw Err;
					}
					finally
					{
						fsr.RootObject.Free();
					}
				}
		}
		/// <summary>
		/// Overlays mod data onto the current values; only entries present in sr change anything.
		/// For a reference, a ValueID switches to the object registered under it in
		/// ClassCreator.AllStaticObjects, and an unknown or zero ID keeps the current one. Without
		/// ValueID, the currently held object is edited in place through its LoadMod, so it must be
		/// non-null, and every holder of that object sees the change.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null)
				return;
			long static_id = 0;
			ReadItem obj = null;
			ReadItem list = null;
			string value  = "";
			if (sr.Exists("ID"))
				ID = sr.ReadInt64("ID");
			if (sr.Exists("Name"))
				Name_TagID = sr.ReadInt64("Name");
			if (sr.Exists("Description"))
				Description_TagID = sr.ReadInt64("Description");
			if (sr.Exists("Rarity"))
			{
				obj = sr.ReadObject("Rarity");
				if (obj != null)
				{
					if (obj.Exists("ValueID"))
					{
						static_id = obj.ReadInt64("ValueID");
						if (static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_id))
							Rarity = (clRarity)ClassCreator.AllStaticObjects[static_id];
					}
					else
						Rarity.LoadMod(obj);
				}
			}
			if (sr.Exists("MoveChance"))
				MoveChance = sr.ReadInt32("MoveChance");
			if (sr.Exists("EncounterEntity"))
			{
				obj = sr.ReadObject("EncounterEntity");
				if (obj != null)
				{
					if (obj.Exists("ValueID"))
					{
						static_id = obj.ReadInt64("ValueID");
						if (static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_id))
							EncounterEntity = (EncounterEntityType)ClassCreator.AllStaticObjects[static_id];
					}
					else
						EncounterEntity.LoadMod(obj);
				}
			}
			if (sr.Exists("Realm"))
			{
				obj = sr.ReadObject("Realm");
				if (obj != null)
				{
					if (obj.Exists("ValueID"))
					{
						static_id = obj.ReadInt64("ValueID");
						if (static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_id))
							Realm = (CreatureRealm)ClassCreator.AllStaticObjects[static_id];
					}
					else
						Realm.LoadMod(obj);
				}
			}
			// List entries are keyed by StaticObjectID, and entries without one, or with 0, are
			// ignored. A matching item already in Speed is edited in place. Otherwise, when sr
			// reports Speed, a new BiomeInt is built from the entry and appended. Items are never
			// removed, and the existing list and its items must be non-null.
			list = sr.ReadObject("Speed");
			if (list != null)
				foreach (var item in list.Fields)
				{
					static_id = 0;
					if (item.Value.Exists("StaticObjectID"))
						static_id = item.Value.ReadInt64("StaticObjectID");
					if (static_id != 0)
					{
						BiomeInt tmp = null;
						foreach (BiomeInt b in Speed)
							if (b.Static_ObjectID == static_id)
							{
								tmp = b;
								break;
							}
							if (tmp != null)
								tmp.LoadMod(item.Value);
							else if (sr.Exists("Speed"))
						{
							tmp = new BiomeInt();
							tmp.LoadMod(item.Value);
							Speed.Add(tmp);
							if (item.Value.Exists("StaticObjectID"))
							{
								tmp.BiomeInt_ObjectID = item.Value.ReadInt64("StaticObjectID");
								// Registering in both StaticObjects and AllStaticObjects lets
								// later loads and mod passes resolve this ID to the new item. An
								// existing entry under the same ID is replaced.
								ClassCreator.StaticObjects[tmp.BiomeInt_ObjectID] = tmp;
								ClassCreator.AllStaticObjects[tmp.BiomeInt_ObjectID] = tmp;
							}
						}
					}
				}
			list = sr.ReadObject("VisionRange");
			if (list != null)
				foreach (var item in list.Fields)
				{
					static_id = 0;
					if (item.Value.Exists("StaticObjectID"))
						static_id = item.Value.ReadInt64("StaticObjectID");
					if (static_id != 0)
					{
						BiomeInt tmp = null;
						foreach (BiomeInt b in VisionRange)
							if (b.Static_ObjectID == static_id)
							{
								tmp = b;
								break;
							}
							if (tmp != null)
								tmp.LoadMod(item.Value);
							else if (sr.Exists("VisionRange"))
						{
							tmp = new BiomeInt();
							tmp.LoadMod(item.Value);
							VisionRange.Add(tmp);
							if (item.Value.Exists("StaticObjectID"))
							{
								tmp.BiomeInt_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[tmp.BiomeInt_ObjectID] = tmp;
								ClassCreator.AllStaticObjects[tmp.BiomeInt_ObjectID] = tmp;
							}
						}
					}
				}
			if (sr.Exists("Density"))
				Density = sr.ReadInt32("Density");
			list = sr.ReadObject("DeathSeason");
			if (list != null)
				foreach (var item in list.Fields)
				{
					static_id = 0;
					if (item.Value.Exists("StaticObjectID"))
						static_id = item.Value.ReadInt64("StaticObjectID");
					if (static_id != 0)
					{
						Season tmp = null;
						foreach (Season b in DeathSeason)
							if (b.Static_ObjectID == static_id)
							{
								tmp = b;
								break;
							}
							if (tmp != null)
								tmp.LoadMod(item.Value);
							else if (sr.Exists("DeathSeason"))
						{
							tmp = new Season();
							tmp.LoadMod(item.Value);
							DeathSeason.Add(tmp);
							if (item.Value.Exists("StaticObjectID"))
							{
								tmp.Season_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[tmp.Season_ObjectID] = tmp;
								ClassCreator.AllStaticObjects[tmp.Season_ObjectID] = tmp;
							}
						}
					}
				}
			if (sr.Exists("Family"))
			{
				obj = sr.ReadObject("Family");
				if (obj != null)
				{
					if (obj.Exists("ValueID"))
					{
						static_id = obj.ReadInt64("ValueID");
						if (static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_id))
							Family = (CreatureFamily)ClassCreator.AllStaticObjects[static_id];
					}
					else
						Family.LoadMod(obj);
				}
			}
			if (sr.Exists("FearValue"))
				FearValue = sr.ReadInt32("FearValue");
			if (sr.Exists("SnoozeValue"))
				SnoozeValue = sr.ReadInt32("SnoozeValue");
			// When present, empty text sets Aggressive and unparsable text gives the enum's zero
			// value through Enum.TryParse.
			if (sr.Exists("Behaviour"))
			{
				eBehaviourPattern oValue_Behaviour = eBehaviourPattern.Aggressive;
				value = sr.ReadString("Behaviour");
				if (!string.IsNullOrEmpty(value))
					Enum.TryParse<eBehaviourPattern>(value, out oValue_Behaviour); 
				Behaviour = oValue_Behaviour;
			}
		}
		#endregion
		#region InitMod
		/// <summary>
		/// Same parsing and cleanup as LoadMod(string), but routes the object to InitMod.
		/// </summary>
		public override void InitMod(string data)
		{
			using (GStringReader fsr = new GStringReader(data))
				if (fsr.RootObject != null)
				{
					var sr = fsr.RootObject.ReadObject("CreatureType");
					try
					{
						if (sr != null)
							if (sr.Fields != null)
								if (sr.Fields.Count > 0)
									InitMod(sr);
						return;
					}
					catch(Exception Err)
					{
						throw Err;
					}
					finally
					{
						fsr.RootObject.Free();
					}
				}
		}
		/// <summary>
		/// A narrower pass than LoadMod. It only rebinds references that carry a ValueID found in
		/// ClassCreator.AllStaticObjects, and forwards InitMod to list items already present with a
		/// matching static ID. Scalars, tag IDs and Behaviour are untouched, no list items are
		/// added, and referenced objects without ValueID aren't edited.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null)
				return;
			long static_id = 0;
			ReadItem obj = null;
			ReadItem list = null;
			if (sr.Exists("Rarity"))
			{
				obj = sr.ReadObject("Rarity");
				if (obj != null)
					if (obj.Exists("ValueID"))
					{
						static_id = obj.ReadInt64("ValueID");
						if (static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_id))
							Rarity = (clRarity)ClassCreator.AllStaticObjects[static_id];
					}
			}
			if (sr.Exists("EncounterEntity"))
			{
				obj = sr.ReadObject("EncounterEntity");
				if (obj != null)
					if (obj.Exists("ValueID"))
					{
						static_id = obj.ReadInt64("ValueID");
						if (static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_id))
							EncounterEntity = (EncounterEntityType)ClassCreator.AllStaticObjects[static_id];
					}
			}
			if (sr.Exists("Realm"))
			{
				obj = sr.ReadObject("Realm");
				if (obj != null)
					if (obj.Exists("ValueID"))
					{
						static_id = obj.ReadInt64("ValueID");
						if (static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_id))
							Realm = (CreatureRealm)ClassCreator.AllStaticObjects[static_id];
					}
			}
			// Only existing items whose Static_ObjectID equals the entry's StaticObjectID receive
			// InitMod; unmatched entries are dropped.
			list = sr.ReadObject("Speed");
			if (list != null)
				foreach (var item in list.Fields)
				{
					static_id = 0;
					if (item.Value.Exists("StaticObjectID"))
						static_id = item.Value.ReadInt64("StaticObjectID");
					if (static_id != 0)
					{
						BiomeInt tmp = null;
						foreach (BiomeInt b in Speed)
							if (b.Static_ObjectID == static_id)
							{
								tmp = b;
								break;
							}
							if (tmp != null)
								tmp.InitMod(item.Value);
					}
				}
			list = sr.ReadObject("VisionRange");
			if (list != null)
				foreach (var item in list.Fields)
				{
					static_id = 0;
					if (item.Value.Exists("StaticObjectID"))
						static_id = item.Value.ReadInt64("StaticObjectID");
					if (static_id != 0)
					{
						BiomeInt tmp = null;
						foreach (BiomeInt b in VisionRange)
							if (b.Static_ObjectID == static_id)
							{
								tmp = b;
								break;
							}
							if (tmp != null)
								tmp.InitMod(item.Value);
					}
				}
			list = sr.ReadObject("DeathSeason");
			if (list != null)
				foreach (var item in list.Fields)
				{
					static_id = 0;
					if (item.Value.Exists("StaticObjectID"))
						static_id = item.Value.ReadInt64("StaticObjectID");
					if (static_id != 0)
					{
						Season tmp = null;
						foreach (Season b in DeathSeason)
							if (b.Static_ObjectID == static_id)
							{
								tmp = b;
								break;
							}
							if (tmp != null)
								tmp.InitMod(item.Value);
					}
				}
			if (sr.Exists("Family"))
			{
				obj = sr.ReadObject("Family");
				if (obj != null)
					if (obj.Exists("ValueID"))
					{
						static_id = obj.ReadInt64("ValueID");
						if (static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_id))
							Family = (CreatureFamily)ClassCreator.AllStaticObjects[static_id];
					}
			}
		}
		#endregion

		#region Serializy
		/// <summary>
		/// An empty tag name falls back to "CreatureType". Each call uses a fresh writer, so its
		/// set of written objects starts empty.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if (tag_name == "")
				tag_name = "CreatureType";
			using (GStringWriter fsw = new GStringWriter())
			{
				Serialize(fsw, tag_name);
				return fsw.ToString();
			}
		}
		/// <summary>
		/// Writes a named object with a ClassID check value, the ID and tag IDs, and every scalar
		/// even when zero. References and lists follow in the same order Deserialize reads them.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "CreatureType";
			if (sw == null)
				sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// Deserialize compares this value before reading anything else and leaves the object
			// unfilled when it differs.
			sw.WriteField("ClassID", 1315760028363062114L);
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			// A non-zero static ID is written as Rarity.ObjectID. Otherwise Rarity.Hash is always
			// written, and the nested object follows under the tag Rarity only the first time
			// sw.ObjSet sees that hash code. The hash is added after the nested write returns.
			if (Rarity != null)
			{
				if (Rarity.clRarity_ObjectID != 0)
					sw.WriteField("Rarity.ObjectID", Rarity.clRarity_ObjectID);
				else
				{
					sw.WriteField("Rarity.Hash", Rarity.GetHashCode());
					if (!sw.ObjSet.Contains(Rarity.GetHashCode()))
					{
						Rarity.Serialize(sw, "Rarity");
						sw.ObjSet.Add(Rarity.GetHashCode());
					}
				}
			}
			sw.WriteField("MoveChance", MoveChance);
			if (EncounterEntity != null)
			{
				if (EncounterEntity.EncounterEntityType_ObjectID != 0)
					sw.WriteField("EncounterEntity.ObjectID", EncounterEntity.EncounterEntityType_ObjectID);
				else
				{
					sw.WriteField("EncounterEntity.Hash", EncounterEntity.GetHashCode());
					if (!sw.ObjSet.Contains(EncounterEntity.GetHashCode()))
					{
						EncounterEntity.Serialize(sw, "EncounterEntity");
						sw.ObjSet.Add(EncounterEntity.GetHashCode());
					}
				}
			}
			if (Realm != null)
			{
				if (Realm.CreatureRealm_ObjectID != 0)
					sw.WriteField("Realm.ObjectID", Realm.CreatureRealm_ObjectID);
				else
				{
					sw.WriteField("Realm.Hash", Realm.GetHashCode());
					if (!sw.ObjSet.Contains(Realm.GetHashCode()))
					{
						Realm.Serialize(sw, "Realm");
						sw.ObjSet.Add(Realm.GetHashCode());
					}
				}
			}
			// A Speed sub-object with Count and, for each entry, either an ObjectID or a Hash,
			// followed by the nested item the first time it is seen. Null entries write nothing,
			// which Deserialize reads back as null at that index.
			if (Speed != null)
			{
				sw.WriteObject("Speed");	
				sw.WriteField("Count", Speed.Count);
				for (int i = 0; i < Speed.Count; i++)
				{
					if (Speed[i] != null)
					{
						if (Speed[i].BiomeInt_ObjectID != 0)
							sw.WriteField("Speed[" + i.ToString() + "].ObjectID", Speed[i].BiomeInt_ObjectID);
						else
						{
							sw.WriteField("Speed[" + i.ToString() + "].Hash", Speed[i].GetHashCode());
							if (!sw.ObjSet.Contains(Speed[i].GetHashCode()))
							{
								Speed[i].Serialize(sw, "Speed[" + i.ToString() + "]");
								sw.ObjSet.Add(Speed[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Speed");
			}
			if (VisionRange != null)
			{
				sw.WriteObject("VisionRange");	
				sw.WriteField("Count", VisionRange.Count);
				for (int i = 0; i < VisionRange.Count; i++)
				{
					if (VisionRange[i] != null)
					{
						if (VisionRange[i].BiomeInt_ObjectID != 0)
							sw.WriteField("VisionRange[" + i.ToString() + "].ObjectID", VisionRange[i].BiomeInt_ObjectID);
						else
						{
							sw.WriteField("VisionRange[" + i.ToString() + "].Hash", VisionRange[i].GetHashCode());
							if (!sw.ObjSet.Contains(VisionRange[i].GetHashCode()))
							{
								VisionRange[i].Serialize(sw, "VisionRange[" + i.ToString() + "]");
								sw.ObjSet.Add(VisionRange[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("VisionRange");
			}
			sw.WriteField("Density", Density);
			if (DeathSeason != null)
			{
				sw.WriteObject("DeathSeason");	
				sw.WriteField("Count", DeathSeason.Count);
				for (int i = 0; i < DeathSeason.Count; i++)
				{
					if (DeathSeason[i] != null)
					{
						if (DeathSeason[i].Season_ObjectID != 0)
							sw.WriteField("DeathSeason[" + i.ToString() + "].ObjectID", DeathSeason[i].Season_ObjectID);
						else
						{
							sw.WriteField("DeathSeason[" + i.ToString() + "].Hash", DeathSeason[i].GetHashCode());
							if (!sw.ObjSet.Contains(DeathSeason[i].GetHashCode()))
							{
								DeathSeason[i].Serialize(sw, "DeathSeason[" + i.ToString() + "]");
								sw.ObjSet.Add(DeathSeason[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("DeathSeason");
			}
			if (Family != null)
			{
				if (Family.CreatureFamily_ObjectID != 0)
					sw.WriteField("Family.ObjectID", Family.CreatureFamily_ObjectID);
				else
				{
					sw.WriteField("Family.Hash", Family.GetHashCode());
					if (!sw.ObjSet.Contains(Family.GetHashCode()))
					{
						Family.Serialize(sw, "Family");
						sw.ObjSet.Add(Family.GetHashCode());
					}
				}
			}
			sw.WriteField("FearValue", FearValue);
			sw.WriteField("SnoozeValue", SnoozeValue);
			// Written by name and only when non-zero; Deserialize then falls back to Aggressive
			// when the field is missing.
			if (Behaviour != 0)
				sw.WriteField("Behaviour", Behaviour.ToString());
			sw.WriteEndObject(tag_name);
		}
		#endregion
		#region Deserializy
		/// <summary>
		/// Parses the text, finds the object under tag_name (default "CreatureType"), and returns
		/// null when that object is missing or has no fields. If the ClassID doesn't match, a new
		/// object is still returned, but nothing is read into it. The root is freed in finally
		/// either way.
		/// </summary>
		public static CreatureType Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
				tag_name = "CreatureType";
			using (GStringReader fsr = new GStringReader(data))
				if (fsr.RootObject != null)
				{
					var sr = fsr.RootObject.ReadObject(tag_name);
					try
					{
						if (sr != null)
							if (sr.Fields != null)
								if (sr.Fields.Count > 0)
								{
									var obj = new CreatureType();
									if (sr.ReadInt64("ClassID") == 1315760028363062114L)
										obj.Deserialize(sr, isStatic);
									return obj;
								}
						return null;
					}
					catch(Exception Err)
					{
						throw Err;
					}
					finally
					{
						fsr.RootObject.Free();
					}
				}
			return null;
		}
		/// <summary>
		/// Resets references to null and lists to empty before reading, so anything absent from sr
		/// ends up null or empty rather than keeping old values. References resolve by ObjectID
		/// through ClassCreator.StaticObjects, else by hash through sr.StringReader.Objects, else
		/// by deserializing the nested object with isStatic passed on. A null sr leaves only the
		/// reset.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Rarity = null;
			EncounterEntity = null;
			Realm = null;
			Speed = new List<BiomeInt>();
			VisionRange = new List<BiomeInt>();
			DeathSeason = new List<Season>();
			Family = null;
			if (sr != null)
			{
				int hash = 0;
				long static_id = 0;
				ReadItem list = null;
				int count = 0;
				string value = "";
				// With isStatic and a StaticObjectID present, the ID is stored and this object is
				// registered in ClassCreator.AllStaticObjects, unless another object already holds
				// that ID. The first one registered keeps it.
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					CreatureType_ObjectID = sr.ReadInt64("StaticObjectID");
					if (CreatureType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(CreatureType_ObjectID))
						ClassCreator.AllStaticObjects[CreatureType_ObjectID] = this;
				}
				ID = sr.ReadInt64("ID");
				Name_TagID = sr.ReadInt64("Name");
				Description_TagID = sr.ReadInt64("Description");
				// An ObjectID that is zero or not registered in ClassCreator.StaticObjects leaves
				// Rarity null. This lookup uses StaticObjects, not AllStaticObjects.
				if (sr.Exists("Rarity.ObjectID"))
				{
					static_id = sr.ReadInt64("Rarity.ObjectID");
					if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
						Rarity = (clRarity)ClassCreator.StaticObjects[static_id];
				}
				else if (sr.Exists("Rarity") || sr.Exists("Rarity.Hash"))
				{
					// A hash already known to the string reader reuses that object. Otherwise a
					// new clRarity is filled from the nested Rarity object and then filed under
					// the hash, unless the hash is 0.
					hash = sr.ReadInt32("Rarity.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
						Rarity = (clRarity)sr.StringReader.Objects[hash];
					else
					{
						Rarity = new clRarity();
						ReadItem robj = sr.ReadObject("Rarity");
						Rarity.Deserialize(robj, isStatic);
						if (hash != 0) sr.StringReader.Objects[hash] = Rarity;
					}
				}
				MoveChance = sr.ReadInt32("MoveChance");
				if (sr.Exists("EncounterEntity.ObjectID"))
				{
					static_id = sr.ReadInt64("EncounterEntity.ObjectID");
					if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
						EncounterEntity = (EncounterEntityType)ClassCreator.StaticObjects[static_id];
				}
				else if (sr.Exists("EncounterEntity") || sr.Exists("EncounterEntity.Hash"))
				{
					hash = sr.ReadInt32("EncounterEntity.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
						EncounterEntity = (EncounterEntityType)sr.StringReader.Objects[hash];
					else
					{
						EncounterEntity = new EncounterEntityType();
						ReadItem robj = sr.ReadObject("EncounterEntity");
						EncounterEntity.Deserialize(robj, isStatic);
						if (hash != 0) sr.StringReader.Objects[hash] = EncounterEntity;
					}
				}
				if (sr.Exists("Realm.ObjectID"))
				{
					static_id = sr.ReadInt64("Realm.ObjectID");
					if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
						Realm = (CreatureRealm)ClassCreator.StaticObjects[static_id];
				}
				else if (sr.Exists("Realm") || sr.Exists("Realm.Hash"))
				{
					hash = sr.ReadInt32("Realm.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
						Realm = (CreatureRealm)sr.StringReader.Objects[hash];
					else
					{
						Realm = new CreatureRealm();
						ReadItem robj = sr.ReadObject("Realm");
						Realm.Deserialize(robj, isStatic);
						if (hash != 0) sr.StringReader.Objects[hash] = Realm;
					}
				}
				// The list is pre-sized with Count nulls. Each index is filled from an ObjectID,
				// or from a hash or nested item named Speed[i]. Indexes with neither stay null,
				// matching how Serialize handles null entries.
				list = sr.ReadObject("Speed");
				if (list != null)
				{
					count = list.ReadInt32("Count");
					Speed = new List<BiomeInt>(new BiomeInt[count]);
					for (int i = 0; i < count; i++)
					{
						if (list.Exists("Speed[" + i.ToString() + "].ObjectID"))
						{
							static_id = list.ReadInt64("Speed[" + i.ToString() + "].ObjectID");
							if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
								Speed[i] = (BiomeInt)ClassCreator.StaticObjects[static_id];
						}
						else if (list.Exists("Speed[" + i.ToString() + "]") || list.Exists("Speed[" + i.ToString() + "].Hash"))
						{
							hash = list.ReadInt32("Speed[" + i.ToString() + "].Hash");
							if (hash != 0 && list.StringReader.Exists(hash))
								Speed[i] = (BiomeInt)list.StringReader.Objects[hash];
							else
							{
								Speed[i] = new BiomeInt();
								ReadItem robj = list.ReadObject("Speed[" + i.ToString() + "]");
								Speed[i].Deserialize(robj, isStatic);
								if (hash != 0) list.StringReader.Objects[hash] = Speed[i];
							}
						}
					}
				}
				list = sr.ReadObject("VisionRange");
				if (list != null)
				{
					count = list.ReadInt32("Count");
					VisionRange = new List<BiomeInt>(new BiomeInt[count]);
					for (int i = 0; i < count; i++)
					{
						if (list.Exists("VisionRange[" + i.ToString() + "].ObjectID"))
						{
							static_id = list.ReadInt64("VisionRange[" + i.ToString() + "].ObjectID");
							if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
								VisionRange[i] = (BiomeInt)ClassCreator.StaticObjects[static_id];
						}
						else if (list.Exists("VisionRange[" + i.ToString() + "]") || list.Exists("VisionRange[" + i.ToString() + "].Hash"))
						{
							hash = list.ReadInt32("VisionRange[" + i.ToString() + "].Hash");
							if (hash != 0 && list.StringReader.Exists(hash))
								VisionRange[i] = (BiomeInt)list.StringReader.Objects[hash];
							else
							{
								VisionRange[i] = new BiomeInt();
								ReadItem robj = list.ReadObject("VisionRange[" + i.ToString() + "]");
								VisionRange[i].Deserialize(robj, isStatic);
								if (hash != 0) list.StringReader.Objects[hash] = VisionRange[i];
							}
						}
					}
				}
				Density = sr.ReadInt32("Density");
				list = sr.ReadObject("DeathSeason");
				if (list != null)
				{
					count = list.ReadInt32("Count");
					DeathSeason = new List<Season>(new Season[count]);
					for (int i = 0; i < count; i++)
					{
						if (list.Exists("DeathSeason[" + i.ToString() + "].ObjectID"))
						{
							static_id = list.ReadInt64("DeathSeason[" + i.ToString() + "].ObjectID");
							if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
								DeathSeason[i] = (Season)ClassCreator.StaticObjects[static_id];
						}
						else if (list.Exists("DeathSeason[" + i.ToString() + "]") || list.Exists("DeathSeason[" + i.ToString() + "].Hash"))
						{
							hash = list.ReadInt32("DeathSeason[" + i.ToString() + "].Hash");
							if (hash != 0 && list.StringReader.Exists(hash))
								DeathSeason[i] = (Season)list.StringReader.Objects[hash];
							else
							{
								DeathSeason[i] = new Season();
								ReadItem robj = list.ReadObject("DeathSeason[" + i.ToString() + "]");
								DeathSeason[i].Deserialize(robj, isStatic);
								if (hash != 0) list.StringReader.Objects[hash] = DeathSeason[i];
							}
						}
					}
				}
				if (sr.Exists("Family.ObjectID"))
				{
					static_id = sr.ReadInt64("Family.ObjectID");
					if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
						Family = (CreatureFamily)ClassCreator.StaticObjects[static_id];
				}
				else if (sr.Exists("Family") || sr.Exists("Family.Hash"))
				{
					hash = sr.ReadInt32("Family.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
						Family = (CreatureFamily)sr.StringReader.Objects[hash];
					else
					{
						Family = new CreatureFamily();
						ReadItem robj = sr.ReadObject("Family");
						Family.Deserialize(robj, isStatic);
						if (hash != 0) sr.StringReader.Objects[hash] = Family;
					}
				}
				FearValue = sr.ReadInt32("FearValue");
				SnoozeValue = sr.ReadInt32("SnoozeValue");
			// A missing or empty Behaviour leaves Aggressive; text that doesn't parse gives the
			// enum's zero value through Enum.TryParse.
			eBehaviourPattern oValue_Behaviour = eBehaviourPattern.Aggressive;
			value = sr.ReadString("Behaviour");
			if (!string.IsNullOrEmpty(value))
				Enum.TryParse<eBehaviourPattern>(value, out oValue_Behaviour); 
			Behaviour = oValue_Behaviour;
			}
		}
		#endregion

	}
}
