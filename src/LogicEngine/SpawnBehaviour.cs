/*
 * Gives areas their dangers and stores these spawn behaviour objects in several formats. The base
 * SpawnBehaviour spawns nothing. The circle variant puts a danger on each neighbouring hex of the
 * area's centre whose biome the area type allows. The random variant scatters dangers over
 * distinct random hexes of the area itself. Each spawn class has a packing run that turns objects
 * into numbered dictionaries and back, plain and version-tolerant binary forms, a progress-tracked
 * item file written as an 'O' item followed by an 'E' item, and a tagged text form checked by a
 * class id. A small command at the end activates a character's inspiration.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using DG.Tweening;
using System.Threading;
using LogicEngine;

namespace LogicEngine
{
	/// <summary>
	/// Base spawn behaviour: its SpawnDangers adds nothing, so an area using it gets no dangers;
	/// subclasses override it. GetBehaviour hands out a new instance built with the copy
	/// constructor rather than returning this one.
	/// </summary>
	public class SpawnBehaviour : IPackable, IClonable
	{
		/// <summary>
		/// Static hook raised by the parameterless constructor with the new object. The copy
		/// constructor does not raise it, but subclass constructors that chain to the parameterless
		/// one do.
		/// </summary>
		public static Action<SpawnBehaviour> OnObjectCreated;
		/// <summary>
		/// Slot number this object got in the most recent packing run; it only means something
		/// while Pack_ID equals that run's id.
		/// </summary>
		public int Pack_Num;
		/// <summary>
		/// Id of the last packing run that stored this object; Pack compares it with the current
		/// run id to spot an object already written in this run.
		/// </summary>
		public long Pack_ID;
		public SpawnBehaviour PrototypeObject;
		/// <summary>
		/// Static object id set by Deserialize when loading static data. Static_ObjectID returns
		/// it, and a nonzero value registered in ClassCreator.StaticObjects makes Pack emit a
		/// reference instead of a copy.
		/// </summary>
		public long SpawnBehaviour_ObjectID;
		/// <summary>
		/// Field readers for version-tolerant loading, keyed by field hash id or field name; the
		/// static constructor creates it empty, so lookups miss until handlers are added.
		/// </summary>
		private static Dictionary<string, DReadSpawnBehaviourField> ReadField;
		/// <summary>
		/// Zero means not yet assigned; HashID fills it lazily.
		/// </summary>
		private int hashID;

		private delegate void DReadSpawnBehaviourField(GBufferReader br, SpawnBehaviour obj);

		static SpawnBehaviour()
		{
			ReadField = new Dictionary<string, DReadSpawnBehaviourField>();
		}

		/// <summary>
		/// The hash is taken from ClassCreator before OnObjectCreated is raised, so handlers
		/// already see a nonzero HashID.
		/// </summary>
		public SpawnBehaviour()
		{
			hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null)
			{
				OnObjectCreated(this);
			}
		}

		/// <summary>
		/// Does not chain to the parameterless constructor, so hashID stays zero until HashID is
		/// first read, and OnObjectCreated is not raised.
		/// </summary>
		public SpawnBehaviour(SpawnBehaviour obj)
		{
		}

		~SpawnBehaviour()
		{
		}

		public virtual void SpawnDangers(Area area)
		{
		}

		public virtual SpawnBehaviour GetBehaviour()
		{
			return new SpawnBehaviour(this);
		}

		public virtual string EditorObjectName { get; set; }

		/// <summary>
		/// Pack reads this property rather than the field, so a subclass can supply its own id
		/// field.
		/// </summary>
		public virtual long Static_ObjectID
		{
			get { return SpawnBehaviour_ObjectID; }
		}

		public int HashID
		{
			get
			{
				// A zero hash, as left by the copy constructor, is replaced on first read with a
				// new one from ClassCreator.NewHash.
				if (hashID == 0)
				{
					Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				}
				return hashID;
			}
		}

		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
		}

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
		}

		public void CopyFrom(SpawnBehaviour obj)
		{
		}

		public virtual void Clear()
		{
		}

		public SpawnBehaviour Clone()
		{
			return new SpawnBehaviour(this);
		}

		public object CloneObject()
		{
			return new SpawnBehaviour(this);
		}

		/// <summary>
		/// Starts a packing run with an empty list, packs this object as the root and returns the
		/// filled list.
		/// </summary>
		public virtual List<Dictionary<string, object>> PackObject()
		{
			var packList = new List<Dictionary<string, object>>();
			// ClassCreator.NewPackID gives each call a new run id, so marks left from earlier
			// PackObject calls do not match the new run.
			var packID = ClassCreator.NewPackID();
			Pack(packList, packID);
			return packList;
		}

		/// <summary>
		/// Returns a string reference of the form 'TypeName#number' in every case, and adds a
		/// dictionary only for an object not yet stored in this run. The name comes from GetType(),
		/// so a subclass that keeps this method reports its own name: a CircleAreaSpawnBehaviour
		/// stored with number 2 yields 'CircleAreaSpawnBehaviour#2'.
		/// </summary>
		public virtual object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			var typeName = GetType().Name;
			// Registered static objects are not copied into the list; the reference carries the
			// static id in place of a slot number.
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			{
				return typeName + "#" + Static_ObjectID;
			}
			// Already stored in this run: the existing slot is returned, so several references to
			// one object produce a single entry.
			if (Pack_ID == packID)
			{
				return typeName + "#" + Pack_Num;
			}
			var fields = new Dictionary<string, object>();
			var num = Global.AddItem(packList, fields);
			// The marks are set before returning, so any later reference in the same run hits the
			// check above.
			Pack_ID = packID;
			Pack_Num = num;
			// Pack_Num is the only field stored; UnPack reads it back.
			fields["Pack_Num"] = num;
			return typeName + "#" + num;
		}

		/// <summary>
		/// Treats entry 0 as the root. Returns null for a null or empty list or a null first entry.
		/// </summary>
		public static SpawnBehaviour UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				var objList = new Dictionary<int, object>();
				return (SpawnBehaviour)UnPack(packList, 0, objList);
			}
			return null;
		}

		/// <summary>
		/// Resolves one reference id. Ids with any of the upper 32 bits set are static ids looked
		/// up in ClassCreator.StaticObjects, and smaller ids are indexes into packList. Example: id
		/// 3 gives index 3, while 4294967296 + 5 has a nonzero upper half and goes to the static
		/// table. Returns null for an unregistered static id or an index past the end.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if (id >> 32 != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
				{
					return ClassCreator.StaticObjects[id];
				}
			}
			else
			{
				var index = (int)id;
				object value;
				// objList maps indexes already built to their objects, so a second reference to
				// the same index returns the same instance.
				if (objList.TryGetValue(index, out value))
				{
					return value;
				}
				if (index < packList.Count)
				{
					var fields = packList[index];
					var result = new SpawnBehaviour();
					// The object is registered before its fields are read, so a reference back to
					// this index during reading finds it.
					objList[index] = result;
					if (fields.TryGetValue("Pack_Num", out value))
					{
						result.Pack_Num = Convert.ToInt32(value);
					}
					return result;
				}
			}
			return null;
		}

		public virtual void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}

		/// <summary>
		/// Compresses the same bytes SerializeBin returns before writing; DeserializeFromBinFileZip
		/// decompresses before reading.
		/// </summary>
		public virtual void SerializeToBinFileZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		public virtual byte[] SerializeBin()
		{
			using (var writer = new GBufferWriter())
			{
				SerializeBin(writer);
				return writer.ToArray();
			}
		}

		public virtual byte[] SerializeBinZip()
		{
			using (var writer = new GBufferWriter())
			{
				SerializeBin(writer);
				return Utils.CompressData(writer.ToArray());
			}
		}

		/// <summary>
		/// The plain binary form holds only the type name, and DeserializeBin reads nothing back.
		/// </summary>
		public virtual void SerializeBin(GBufferWriter bw)
		{
			bw.Write("SpawnBehaviour");
		}

		public virtual void SerializeToBinFileVersionSafe(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public virtual void SerializeToBinFileVersionSafeZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		public virtual byte[] SerializeBinVersionSafe()
		{
			using (var writer = new GBufferWriter())
			{
				SerializeBinVersionSafe(writer);
				return writer.ToArray();
			}
		}

		public virtual byte[] SerializeBinVersionSafeZip()
		{
			using (var writer = new GBufferWriter())
			{
				SerializeBinVersionSafe(writer);
				return Utils.CompressData(writer.ToArray());
			}
		}

		/// <summary>
		/// Writes the type name and then 0 as the number of field records that follow.
		/// </summary>
		public virtual void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("SpawnBehaviour");
			bw.Write(0);
		}

		public virtual void DeserializeFromBinFile(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
			}
		}

		public virtual void DeserializeFromBinFileZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}

		public virtual void DeserializeBin(byte[] data)
		{
			using (var reader = new GBufferReader(data, 0))
			{
				DeserializeBin(reader);
			}
		}

		public virtual void DeserializeBinZip(byte[] data)
		{
			using (var reader = new GBufferReader(Utils.DecompressData(data), 0))
			{
				DeserializeBin(reader);
			}
		}

		public virtual void DeserializeBin(GBufferReader br)
		{
		}

		public static SpawnBehaviour DeserializeObject(byte[] data)
		{
			using (var reader = new GBufferReader(data, 0))
			{
				return DeserializeObject(reader);
			}
		}

		/// <summary>
		/// Builds a base SpawnBehaviour whatever the data holds, then lets it read the data.
		/// </summary>
		public static SpawnBehaviour DeserializeObject(GBufferReader br)
		{
			var result = new SpawnBehaviour();
			result.DeserializeBin(br);
			return result;
		}

		/// <summary>
		/// Reads an int32 field count and then that many field records. Any exception stops
		/// reading, is reported through Error.AddError and yields false; fields read before the
		/// failure stay applied. A count of 0 reads nothing more and returns true.
		/// </summary>
		public virtual bool DeserializeBinVersionSafe(GBufferReader br)
		{
			var success = true;
			try
			{
				var count = br.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception e)
			{
				success = false;
				Error.AddError(e.Message, "");
			}
			return success;
		}

		/// <summary>
		/// Each record is a hash id, a field name and the reader position where the next record
		/// begins. The hash id is tried first, then the name, and each miss is logged. When both
		/// miss, the reader jumps to the stored position, so the unknown field's payload is skipped
		/// and the loop stays on record boundaries.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			var hashId = br.ReadString();
			var hashName = br.ReadString();
			var nextPosition = br.ReadInt32();
			if (ReadField.ContainsKey(hashId))
			{
				ReadField[hashId](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashID SpawnBehaviour." + hashName + " not found. Try load by hashName...", "");
			if (ReadField.ContainsKey(hashName))
			{
				ReadField[hashName](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashName SpawnBehaviour." + hashName + " not found. Goto next field.", "");
			br.Position = nextPosition;
		}

		public virtual void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}

		public virtual void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
			}
		}

		/// <summary>
		/// The reader overload's success flag is dropped here; failures show only through Error.
		/// </summary>
		public virtual void DeserializeBinVersionSafe(byte[] data)
		{
			using (var reader = new GBufferReader(data, 0))
			{
				DeserializeBinVersionSafe(reader);
			}
		}

		public virtual void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (var reader = new GBufferReader(Utils.DecompressData(data), 0))
			{
				DeserializeBinVersionSafe(reader);
			}
		}

		public static SpawnBehaviour DeserializeObjectVersionSafe(byte[] data)
		{
			using (var reader = new GBufferReader(data, 0))
			{
				return DeserializeObjectVersionSafe(reader);
			}
		}

		public static SpawnBehaviour DeserializeObjectVersionSafe(GBufferReader br)
		{
			var result = new SpawnBehaviour();
			result.DeserializeBinVersionSafe(br);
			return result;
		}

		/// <summary>
		/// Adds 2 to the progress maximum; Save(FileStringSaver, ...) writes two items, an 'O' and
		/// an 'E'.
		/// </summary>
		public virtual void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			pc.MaxValue++;
		}

		/// <summary>
		/// The progress maximum is set before saving starts. Items are built in memory, the bytes
		/// are taken before the saver is disposed, and the file is written afterwards.
		/// </summary>
		public virtual void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			byte[] bytes = null;
			using (var saver = new FileStringSaver(prg))
			{
				// The hash string is GetHashCode cast to uint, so it has no sign: a hash code of
				// -1 is written as 4294967295.
				Save(saver, "SpawnBehaviour", "1F6854D1BB0B80DA", ((uint)GetHashCode()).ToString(), "");
				bytes = saver.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, bytes);
		}

		/// <summary>
		/// Unlike Save, here the saver is given the file name and writes to it directly.
		/// </summary>
		public virtual void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			using (var saver = new FileStringSaver(fileName, prg))
			{
				Save(saver, "SpawnBehaviour", "1F6854D1BB0B80DA", ((uint)GetHashCode()).ToString(), "");
			}
		}

		/// <summary>
		/// Opens the object with an 'O' item and closes it with an 'E' item carrying the same name
		/// and id. A nonempty objID makes the opening item also record the field type, class id and
		/// field id; an empty one leaves only name, key and hash.
		/// </summary>
		public virtual void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
			{
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "1F6854D1BB0B80DA", FieldID = objID, KeyValue = key, Hash = objHash });
			}
			else
			{
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		/// <summary>
		/// A missing file is a silent no-op.
		/// </summary>
		public virtual void Load(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (var loader = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
				{
					Load(loader);
				}
			}
		}

		public virtual void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (var loader = new FileStringLoader(fileName, prg))
				{
					Load(loader);
				}
			}
		}

		/// <summary>
		/// Consumes items up to and including the first 'E' item and ignores the rest, leaving the
		/// loader just after this object's end marker. Without an 'E' it reads to the end of the
		/// file.
		/// </summary>
		public virtual void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				if (sr.Read().Mode == 'E')
				{
					return;
				}
			}
		}

		/// <summary>
		/// Parses the text, picks the object tagged with the type name and passes it on only when
		/// it has at least one field. The root is freed in finally even if the ReadItem overload
		/// throws; with no root nothing is done.
		/// </summary>
		public virtual void LoadMod(string data)
		{
			using (var reader = new GStringReader(data))
			{
				if (reader.RootObject == null)
				{
					return;
				}
				var item = reader.RootObject.ReadObject("SpawnBehaviour");
				try
				{
					if (item != null && item.Fields != null && item.Fields.Count > 0)
					{
						LoadMod(item);
					}
				}
				finally
				{
					reader.RootObject.Free();
				}
			}
		}

		public virtual void LoadMod(ReadItem sr)
		{
		}

		/// <summary>
		/// Same parsing path as LoadMod, dispatching to the InitMod overload instead.
		/// </summary>
		public virtual void InitMod(string data)
		{
			using (var reader = new GStringReader(data))
			{
				if (reader.RootObject == null)
				{
					return;
				}
				var item = reader.RootObject.ReadObject("SpawnBehaviour");
				try
				{
					if (item != null && item.Fields != null && item.Fields.Count > 0)
					{
						InitMod(item);
					}
				}
				finally
				{
					reader.RootObject.Free();
				}
			}
		}

		public virtual void InitMod(ReadItem sr)
		{
		}

		/// <summary>
		/// An empty tag name falls back to the type name; the text comes from a writer created and
		/// disposed here.
		/// </summary>
		public virtual string Serialize(string tag_name)
		{
			if (tag_name == "")
			{
				tag_name = "SpawnBehaviour";
			}
			using (var writer = new GStringWriter())
			{
				Serialize(writer, tag_name);
				return writer.ToString();
			}
		}

		/// <summary>
		/// Writes an object with the tag, one ClassID field holding this class's constant and an
		/// end marker; the static Deserialize compares that constant to recognise the class.
		/// </summary>
		public virtual void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
			{
				tag_name = "SpawnBehaviour";
			}
			if (sw == null)
			{
				sw = new GStringWriter();
			}
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 2263152072516665562L);
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when there is no root or the tagged object is missing or has no fields. If
		/// the stored ClassID differs from this class's constant, a new default object is still
		/// returned, just without reading the item.
		/// </summary>
		public static SpawnBehaviour Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
			{
				tag_name = "SpawnBehaviour";
			}
			using (var reader = new GStringReader(data))
			{
				if (reader.RootObject == null)
				{
					return null;
				}
				var item = reader.RootObject.ReadObject(tag_name);
				try
				{
					if (item == null || item.Fields == null || item.Fields.Count == 0)
					{
						return null;
					}
					var result = new SpawnBehaviour();
					if (item.ReadInt64("ClassID") == 2263152072516665562L)
					{
						result.Deserialize(item, isStatic);
					}
					return result;
				}
				finally
				{
					reader.RootObject.Free();
				}
			}
		}

		/// <summary>
		/// Acts only when isStatic is true and a StaticObjectID is present. The id is stored, and
		/// this object is added to ClassCreator.AllStaticObjects unless the id is 0 or already
		/// taken, so the first object loaded with a given id stays registered.
		/// </summary>
		public virtual void Deserialize(ReadItem sr, bool isStatic = false)
		{
			if (sr != null && sr.Exists("StaticObjectID") && isStatic)
			{
				SpawnBehaviour_ObjectID = sr.ReadInt64("StaticObjectID");
				if (SpawnBehaviour_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(SpawnBehaviour_ObjectID))
				{
					ClassCreator.AllStaticObjects[SpawnBehaviour_ObjectID] = this;
				}
			}
		}
	}

	/// <summary>
	/// Puts a danger on each hex one step around area.Coord whose biome the area type allows;
	/// area.Coordinates is only checked for being empty.
	/// </summary>
	public class CircleAreaSpawnBehaviour : SpawnBehaviour
	{
		public override void SpawnDangers(Area area)
		{
			if (area.Coordinates.Count == 0)
			{
				return;
			}

			var ring = HexUtils.GetRing(area.Coord, 1);
			// When CoordData returns null, the ?. yields a null biome, and that coord survives
			// only if AllowedBiomes contains null.
			ring.RemoveAll(c=>!area.Type.AllowedBiomes.Contains(MapUtils.CoordData(c)?.BiomeType));
			foreach (var coord in ring)
			{
				area.Dangers.Add(new Danger(area.Type.DangerType, area, coord));
			}
		}
		
		/// <summary>
		/// Returns a new instance rather than a copy; the class declares no fields of its own.
		/// </summary>
		public override SpawnBehaviour GetBehaviour()
		{
			return new CircleAreaSpawnBehaviour();
		}
	}

	/// <summary>
	/// Random spawn variant. It hides the base's static hook, pack fields and reader table with its
	/// own, so code reading Pack_Num through a SpawnBehaviour reference sees the base field, while
	/// this class's overrides use the hidden ones.
	/// </summary>
	public class RandomAreaSpawnBehaviour : SpawnBehaviour, IPackable, IClonable
	{
		/// <summary>
		/// Raised after SpawnBehaviour.OnObjectCreated, because the parameterless constructor runs
		/// the base one first.
		/// </summary>
		public new static Action<RandomAreaSpawnBehaviour> OnObjectCreated;
		public new int Pack_Num;
		public new long Pack_ID;
		public long RandomAreaSpawnBehaviour_ObjectID;
		private new static Dictionary<string, DReadRandomAreaSpawnBehaviourField> ReadField;

		private delegate void DReadRandomAreaSpawnBehaviourField(GBufferReader br, RandomAreaSpawnBehaviour obj);

		static RandomAreaSpawnBehaviour()
		{
			ReadField = new Dictionary<string, DReadRandomAreaSpawnBehaviourField>();
		}

		/// <summary>
		/// Implicitly chains to SpawnBehaviour(), which assigns the hash and raises the base hook;
		/// only then is this class's hook raised.
		/// </summary>
		public RandomAreaSpawnBehaviour()
		{
			if (OnObjectCreated != null)
			{
				OnObjectCreated(this);
			}
		}

		/// <summary>
		/// With no explicit base call this chains to SpawnBehaviour(), so a copy gets a new hash
		/// and raises the base hook, but not this class's hook.
		/// </summary>
		public RandomAreaSpawnBehaviour(RandomAreaSpawnBehaviour obj)
		{
		}

		~RandomAreaSpawnBehaviour()
		{
		}

		/// <summary>
		/// Picks distinct random hexes of the area while the loop condition holds, and the bound
		/// coords.Count * 0.6 is recomputed on every pass as the set shrinks. With 10 hexes,
		/// 0&lt;6, 1&lt;5.4, 2&lt;4.8 and 3&lt;4.2 pass and 4&lt;3.6 fails, giving 4 dangers. A
		/// single hex passes 0&lt;0.6 and gives 1 danger.
		/// </summary>
		public override void SpawnDangers(Area area)
		{
			if (area.Coordinates.Count == 0)
			{
				return;
			}

			// Copying into a set merges duplicate coordinates, and removing each chosen hex keeps
			// one call from placing two dangers on the same hex.
			var coords = new HashSet<HexCoord>(area.Coordinates);
			for (int i = 0; i < coords.Count * 0.6f; i++)
			{
				if (coords.Count == 0)
				{
					break;
				}
				// The value from DM.RandomOut is used as a position in the set's enumeration
				// order; ElementAt walks the set up to that position.
				var randomIndex = DM.RandomOut(coords.Count);
				var randomCoord = coords.ElementAt(randomIndex);
				area.Dangers.Add(new Danger(area.Type.DangerType, area, randomCoord));
				coords.Remove(randomCoord);
			}
		}
		
		public override SpawnBehaviour GetBehaviour()
		{
			return new RandomAreaSpawnBehaviour(this);
		}

		public override string EditorObjectName { get; set; }

		/// <summary>
		/// Pack here reads this class's own id field, not SpawnBehaviour_ObjectID.
		/// </summary>
		public override long Static_ObjectID
		{
			get { return RandomAreaSpawnBehaviour_ObjectID; }
		}

		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}

		public void CopyFrom(RandomAreaSpawnBehaviour obj)
		{
		}

		public override void Clear()
		{
			base.Clear();
		}

		public new RandomAreaSpawnBehaviour Clone()
		{
			return new RandomAreaSpawnBehaviour(this);
		}

		public new object CloneObject()
		{
			return new RandomAreaSpawnBehaviour(this);
		}

		public SpawnBehaviour CloneParent()
		{
			return new RandomAreaSpawnBehaviour(this);
		}

		/// <summary>
		/// The run id here is the current time in ticks, compared with this class's own Pack_ID.
		/// </summary>
		public override List<Dictionary<string, object>> PackObject()
		{
			var packList = new List<Dictionary<string, object>>();
			var packID = DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}

		/// <summary>
		/// Same steps as the base Pack, but on the hidden Pack_ID and Pack_Num of this class.
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			var typeName = GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			{
				return typeName + "#" + Static_ObjectID;
			}
			if (Pack_ID == packID)
			{
				return typeName + "#" + Pack_Num;
			}
			var fields = new Dictionary<string, object>();
			var num = Global.AddItem(packList, fields);
			Pack_ID = packID;
			Pack_Num = num;
			fields["Pack_Num"] = num;
			return typeName + "#" + num;
		}

		public new static RandomAreaSpawnBehaviour UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				var objList = new Dictionary<int, object>();
				return (RandomAreaSpawnBehaviour)UnPack(packList, 0, objList);
			}
			return null;
		}

		/// <summary>
		/// Same id decoding as the base UnPack, but it builds RandomAreaSpawnBehaviour objects,
		/// whose constructor raises both creation hooks.
		/// </summary>
		public new static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if (id >> 32 != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
				{
					return ClassCreator.StaticObjects[id];
				}
			}
			else
			{
				var index = (int)id;
				object value;
				if (objList.TryGetValue(index, out value))
				{
					return value;
				}
				if (index < packList.Count)
				{
					var fields = packList[index];
					var result = new RandomAreaSpawnBehaviour();
					objList[index] = result;
					if (fields.TryGetValue("Pack_Num", out value))
					{
						result.Pack_Num = Convert.ToInt32(value);
					}
					return result;
				}
			}
			return null;
		}

		public override void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}

		public override void SerializeToBinFileZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		public override byte[] SerializeBin()
		{
			using (var writer = new GBufferWriter())
			{
				SerializeBin(writer);
				return writer.ToArray();
			}
		}

		public override byte[] SerializeBinZip()
		{
			using (var writer = new GBufferWriter())
			{
				SerializeBin(writer);
				return Utils.CompressData(writer.ToArray());
			}
		}

		/// <summary>
		/// Only the type name is written, and DeserializeBin below reads nothing.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("RandomAreaSpawnBehaviour");
		}

		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		public override byte[] SerializeBinVersionSafe()
		{
			using (var writer = new GBufferWriter())
			{
				SerializeBinVersionSafe(writer);
				return writer.ToArray();
			}
		}

		public override byte[] SerializeBinVersionSafeZip()
		{
			using (var writer = new GBufferWriter())
			{
				SerializeBinVersionSafe(writer);
				return Utils.CompressData(writer.ToArray());
			}
		}

		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("RandomAreaSpawnBehaviour");
			bw.Write(0);
		}

		public override void DeserializeFromBinFile(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
			}
		}

		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}

		public override void DeserializeBin(byte[] data)
		{
			using (var reader = new GBufferReader(data, 0))
			{
				DeserializeBin(reader);
			}
		}

		public override void DeserializeBinZip(byte[] data)
		{
			using (var reader = new GBufferReader(Utils.DecompressData(data), 0))
			{
				DeserializeBin(reader);
			}
		}

		public override void DeserializeBin(GBufferReader br)
		{
		}

		public new static RandomAreaSpawnBehaviour DeserializeObject(byte[] data)
		{
			using (var reader = new GBufferReader(data, 0))
			{
				return DeserializeObject(reader);
			}
		}

		public new static RandomAreaSpawnBehaviour DeserializeObject(GBufferReader br)
		{
			var result = new RandomAreaSpawnBehaviour();
			result.DeserializeBin(br);
			return result;
		}

		/// <summary>
		/// Same record loop as the base, but each record goes through this class's reader table,
		/// which its static constructor also creates empty.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			var success = true;
			try
			{
				var count = br.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception e)
			{
				success = false;
				Error.AddError(e.Message, "");
			}
			return success;
		}

		/// <summary>
		/// Same order as the base: hash id, then name, then a jump to the stored position, with
		/// messages naming this class.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			var hashId = br.ReadString();
			var hashName = br.ReadString();
			var nextPosition = br.ReadInt32();
			if (ReadField.ContainsKey(hashId))
			{
				ReadField[hashId](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashID RandomAreaSpawnBehaviour." + hashName + " not found. Try load by hashName...", "");
			if (ReadField.ContainsKey(hashName))
			{
				ReadField[hashName](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashName RandomAreaSpawnBehaviour." + hashName + " not found. Goto next field.", "");
			br.Position = nextPosition;
		}

		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}

		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
			}
		}

		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (var reader = new GBufferReader(data, 0))
			{
				DeserializeBinVersionSafe(reader);
			}
		}

		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (var reader = new GBufferReader(Utils.DecompressData(data), 0))
			{
				DeserializeBinVersionSafe(reader);
			}
		}

		public new static RandomAreaSpawnBehaviour DeserializeObjectVersionSafe(byte[] data)
		{
			using (var reader = new GBufferReader(data, 0))
			{
				return DeserializeObjectVersionSafe(reader);
			}
		}

		public new static RandomAreaSpawnBehaviour DeserializeObjectVersionSafe(GBufferReader br)
		{
			var result = new RandomAreaSpawnBehaviour();
			result.DeserializeBinVersionSafe(br);
			return result;
		}

		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			pc.MaxValue++;
		}

		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			byte[] bytes = null;
			using (var saver = new FileStringSaver(prg))
			{
				// Same save path as the base, with this class's name and class id string.
				Save(saver, "RandomAreaSpawnBehaviour", "6768657915057670", ((uint)GetHashCode()).ToString(), "");
				bytes = saver.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, bytes);
		}

		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			using (var saver = new FileStringSaver(fileName, prg))
			{
				Save(saver, "RandomAreaSpawnBehaviour", "6768657915057670", ((uint)GetHashCode()).ToString(), "");
			}
		}

		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
			{
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "6768657915057670", FieldID = objID, KeyValue = key, Hash = objHash });
			}
			else
			{
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (var loader = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
				{
					Load(loader);
				}
			}
		}

		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (var loader = new FileStringLoader(fileName, prg))
				{
					Load(loader);
				}
			}
		}

		/// <summary>
		/// Reads up to and including the first 'E' item, as in the base.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				if (sr.Read().Mode == 'E')
				{
					return;
				}
			}
		}

		public override void LoadMod(string data)
		{
			using (var reader = new GStringReader(data))
			{
				if (reader.RootObject == null)
				{
					return;
				}
				var item = reader.RootObject.ReadObject("RandomAreaSpawnBehaviour");
				try
				{
					if (item != null && item.Fields != null && item.Fields.Count > 0)
					{
						LoadMod(item);
					}
				}
				finally
				{
					reader.RootObject.Free();
				}
			}
		}

		public override void LoadMod(ReadItem sr)
		{
		}

		public override void InitMod(string data)
		{
			using (var reader = new GStringReader(data))
			{
				if (reader.RootObject == null)
				{
					return;
				}
				var item = reader.RootObject.ReadObject("RandomAreaSpawnBehaviour");
				try
				{
					if (item != null && item.Fields != null && item.Fields.Count > 0)
					{
						InitMod(item);
					}
				}
				finally
				{
					reader.RootObject.Free();
				}
			}
		}

		public override void InitMod(ReadItem sr)
		{
		}

		public override string Serialize(string tag_name)
		{
			if (tag_name == "")
			{
				tag_name = "RandomAreaSpawnBehaviour";
			}
			using (var writer = new GStringWriter())
			{
				Serialize(writer, tag_name);
				return writer.ToString();
			}
		}

		/// <summary>
		/// Writes this class's ClassID constant, which the static Deserialize below checks.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
			{
				tag_name = "RandomAreaSpawnBehaviour";
			}
			if (sw == null)
			{
				sw = new GStringWriter();
			}
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 7451317154202613360L);
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// As in the base, a ClassID mismatch still returns a new default object without reading
		/// the item.
		/// </summary>
		public new static RandomAreaSpawnBehaviour Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
			{
				tag_name = "RandomAreaSpawnBehaviour";
			}
			using (var reader = new GStringReader(data))
			{
				if (reader.RootObject == null)
				{
					return null;
				}
				var item = reader.RootObject.ReadObject(tag_name);
				try
				{
					if (item == null || item.Fields == null || item.Fields.Count == 0)
					{
						return null;
					}
					var result = new RandomAreaSpawnBehaviour();
					if (item.ReadInt64("ClassID") == 7451317154202613360L)
					{
						result.Deserialize(item, isStatic);
					}
					return result;
				}
				finally
				{
					reader.RootObject.Free();
				}
			}
		}

		/// <summary>
		/// Registers under this class's own id field, and the first registration of an id wins.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			if (sr != null && sr.Exists("StaticObjectID") && isStatic)
			{
				RandomAreaSpawnBehaviour_ObjectID = sr.ReadInt64("StaticObjectID");
				if (RandomAreaSpawnBehaviour_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(RandomAreaSpawnBehaviour_ObjectID))
				{
					ClassCreator.AllStaticObjects[RandomAreaSpawnBehaviour_ObjectID] = this;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Command that activates the owner's inspiration when it runs.
	/// </summary>
	public class ActivateInspirationCommand : ICommand
	{
		public Character Owner;
		public ActivateInspirationCommand(Character character)
		{
			Owner = character;
		}

		/// <summary>
		/// Activation returns further commands, which are appended to this command through Append.
		/// </summary>
		public override void Execute()
		{
			var commands = Owner.Inspiration.Activate(Owner);
			this.Append(commands);
		}

		/// <summary>
		/// No precondition is checked, so the command can always run.
		/// </summary>
		public override bool CanExecute()
		{
			return true;
		}
	}
}
