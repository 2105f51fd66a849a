/*
 * Holds the price of one room action and carries it through five persistence paths. CanPay and Pay
 * check and charge the running game's score container. Pack/UnPack flatten the object into a
 * shared list of dictionaries, and the binary writers use either a plain layout or a field-tagged
 * one. FileString writes typed records, and GString writes named fields. On every path a
 * referenced Asset or essence entry is shared: registered static objects go out by ID, and others
 * go by hash with their body written only the first time. Readers register each new object before
 * its body, so repeated references resolve to one instance.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace LogicEngine
{
	/// <summary>
	/// Price of one action a spire room offers for an Asset (a combo spell to unlock, an item to
	/// harvest, an ailment group to heal, ...): magic score, essences, and the Power the action
	/// works with (for a harvest, the quantity). RoomType.GetActionCost finds it by Asset.
	/// The data members follow the generated layout of the other data classes; the class ID is the
	/// one RoomType writes for its RoomActions list, the field IDs are assigned here.
	/// </summary>
	public class RoomActionCost : IPackable, IClonable
	{
		/// <summary>
		/// Index this object got in the pack list during the pass stamped in Pack_ID; a second
		/// visit in the same pass writes "#Pack_Num" instead of the fields.
		/// </summary>
		public int Pack_Num;
		/// <summary>
		/// Pack pass this object was last written in; compared with the packID argument, so a new
		/// pass packs the fields again.
		/// </summary>
		public long Pack_ID;
		/// <summary>
		/// Nonzero for a registered static object; Pack then writes only this ID, and Deserialize
		/// sets it when isStatic is passed.
		/// </summary>
		public long RoomActionCost_ObjectID;

		public Asset Asset;
		/// <summary>
		/// Pack and Save leave ScoreCost and Power out when zero, so UnPack keeps the default 0 and
		/// Load keeps the field's current value; GString writes them even when zero.
		/// </summary>
		public int ScoreCost;
		/// <summary>
		/// Entries may be null; CanPay and Pay skip nulls, while the binary writer and Save keep a
		/// null marker so list positions survive.
		/// </summary>
		public List<EssenceValue> EssenceCost = new List<EssenceValue>();
		public int Power;

		/// <summary>
		/// Each ID comes as a hex string and as a long with the same digits: FileString records
		/// compare the strings, and the field-tagged binary format hashes the longs.
		/// </summary>
		private const string ClassIDHex = "6F6F588EA20371CE";
		private const string FieldID_Asset = "6F6F588EA20371CF";
		private const string FieldID_ScoreCost = "6F6F588EA20371D0";
		private const string FieldID_EssenceCost = "6F6F588EA20371D1";
		private const string FieldID_Power = "6F6F588EA20371D2";
		private const long FieldIDNum_Asset = 0x6F6F588EA20371CF;
		private const long FieldIDNum_ScoreCost = 0x6F6F588EA20371D0;
		private const long FieldIDNum_EssenceCost = 0x6F6F588EA20371D1;
		private const long FieldIDNum_Power = 0x6F6F588EA20371D2;
		private const string AssetClassID = "657FA99E660603D5";
		private const long AssetClassIDNum = 0x657FA99E660603D5;
		private const string EssenceValueClassID = "7FB415B11C037556";
		private const long EssenceValueClassIDNum = 0x7FB415B11C037556;

		/// <summary>
		/// Zero means no hash assigned yet.
		/// </summary>
		private int hashID;

		public string EditorObjectName { get; set; }

		public long Static_ObjectID => RoomActionCost_ObjectID;

		public int HashID
		{
			get
			{
				// The copy constructor never sets hashID, so a copy takes its hash here on first
				// read; the binary writers use this value as the object's reference key.
				if (hashID == 0)
					Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}

		public RoomActionCost()
		{
			// Every new instance gets its own hash, so two equal costs still count as separate
			// objects in the binary writer.
			hashID = ClassCreator.NewHash;
		}

		/// <summary>
		/// The Asset is shared; essence entries registered as static objects are shared, the others
		/// copied.
		/// </summary>
		public RoomActionCost(RoomActionCost obj)
		{
			// A null source leaves the field defaults: an empty EssenceCost list and hashID 0.
			if (obj == null)
				return;
			Asset = obj.Asset;
			ScoreCost = obj.ScoreCost;
			Power = obj.Power;
			// A null list stays null in the copy, and the writers then record it with their
			// null-list marker.
			if (obj.EssenceCost != null)
			{
				EssenceCost = new List<EssenceValue>();
				foreach (var essence in obj.EssenceCost)
				{
					if (essence == null)
						EssenceCost.Add(null);
					else if (ClassCreator.StaticObjects.ContainsKey(essence.Static_ObjectID))
						EssenceCost.Add(essence);
					else
						EssenceCost.Add(new EssenceValue(essence));
				}
			}
			else
				EssenceCost = null;
		}

		/// <summary>
		/// True when the player's score container holds the magic score and every essence of the
		/// cost. Outside a game nothing can be paid.
		/// </summary>
		public bool CanPay()
		{
			var container = SM.Game?.ScoreContainer;
			// No game or no container means nothing can be paid.
			if (container == null)
				return false;
			if (!container.HasMagicScore(ScoreCost))
				return false;
			if (EssenceCost != null)
			{
				foreach (var essence in EssenceCost)
				{
					// Null entries cost nothing and are skipped.
					if (essence != null && !container.HasEssenceScore(essence))
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Takes the magic score and the essences from the player's score container. The callers
		/// check CanPay first.
		/// </summary>
		public void Pay()
		{
			// SM.Game is read without a null check, so Pay needs a running game; a true result
			// from CanPay shows one existed at that moment.
			var container = SM.Game.ScoreContainer;
			// Charges by negative change: with ScoreCost 30 the magic score drops by 30, and an
			// entry of Value 5 lowers that essence by 5.
			container.ChangeMagicScore(-ScoreCost);
			if (EssenceCost != null)
			{
				foreach (var essence in EssenceCost)
				{
					if (essence != null)
						container.ChangeEssenceScore(essence.Essence, -essence.Value);
				}
			}
		}

		public void Clear()
		{
			Asset = null;
			ScoreCost = 0;
			// Empties the list in place instead of replacing it, so every holder of this list sees
			// it cleared; a null list stays null.
			EssenceCost?.Clear();
			Power = 0;
		}

		public object CloneObject()
		{
			return new RoomActionCost(this);
		}

		#region Pack / UnPack
		public List<Dictionary<string, object>> PackObject()
		{
			var packList = new List<Dictionary<string, object>>();
			// The current tick count serves as the pass ID, so Pack_ID stamps left by earlier
			// passes don't match and every object is written again.
			Pack(packList, DateTime.Now.Ticks);
			return packList;
		}

		public object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string className = GetType().Name;
			// Registered static objects are never expanded; the reference carries the static ID,
			// which UnPack resolves through ClassCreator.StaticObjects.
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return className + "#" + Static_ObjectID;
			// Already written in this pass, so the earlier entry is referenced by its number.
			if (Pack_ID == packID)
				return className + "#" + Pack_Num;
			var dict = new Dictionary<string, object>();
			// Stamped before the fields, so a cycle back here gives a "#num" reference.
			int num = Global.AddItem(packList, dict);
			Pack_ID = packID;
			Pack_Num = num;
			dict["Pack_Num"] = num;
			if (Asset != null)
				dict["Asset"] = Asset.Pack(packList, packID);
			if (ScoreCost != 0)
				dict["ScoreCost"] = ScoreCost;
			if (EssenceCost != null)
			{
				var list = new List<object>();
				foreach (var essence in EssenceCost)
					list.Add(essence.Pack(packList, packID));
				dict["EssenceCost"] = list;
			}
			if (Power != 0)
				dict["Power"] = Power;
			return className + "#" + num;
		}

		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// Ids with bits above the low 32 are static object IDs; others index packList.
			if (id >> 32 != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
				return null;
			}
			int num = (int)id;
			object obj;
			// objList maps indices to objects already built in this unpack, so shared or cyclic
			// references give one instance.
			if (objList.TryGetValue(num, out obj)) return obj;
			// An index past the end gives null; e.g. id 5 with five entries.
			if (num >= packList.Count)
				return null;
			var dict = packList[num];
			var cost = new RoomActionCost();
			// Registered before the fields are read, so a nested reference back to this index
			// returns this object instead of recursing.
			objList[num] = cost;
			if (dict.TryGetValue("Pack_Num", out obj)) cost.Pack_Num = Convert.ToInt32(obj);
			if (dict.TryGetValue("Asset", out obj)) cost.Asset = (Asset)ClassCreator.UnPack(obj, packList, objList);
			if (dict.TryGetValue("ScoreCost", out obj)) cost.ScoreCost = Convert.ToInt32(obj);
			if (dict.TryGetValue("EssenceCost", out obj))
			{
				var list = (List<object>)obj;
				cost.EssenceCost = new List<EssenceValue>(list.Count);
				foreach (object item in list)
					cost.EssenceCost.Add((EssenceValue)ClassCreator.UnPack(item, packList, objList));
			}
			if (dict.TryGetValue("Power", out obj)) cost.Power = Convert.ToInt32(obj);
			return cost;
		}
		#endregion

		#region Binary
		/// <summary>
		/// Reference marker: -1 null, -2 then a static ID, otherwise the HashID, followed by the
		/// body only the first time it appears in this writer.
		/// </summary>
		private static void WriteReference(GBufferWriter bw, long staticID, int hash, Action<GBufferWriter> writeBody)
		{
			if (staticID != 0)
			{
				// A static object is written as -2 and its 64-bit ID, never with a body.
				bw.Write(-2);
				bw.Write(staticID);
				return;
			}
			bw.Write(hash);
			// The body follows only on the first reference to this hash in the writer; later ones
			// are the bare hash, which ReadReference resolves from its read-object table.
			if (!bw.ContainSavedObject(hash))
			{
				bw.AddToSaveObject(hash);
				writeBody(bw);
			}
		}

		private static T ReadReference<T>(GBufferReader br) where T : class
		{
			int num = br.ReadInt32();
			if (num == -1)
				return null;
			if (num == -2)
			{
				long id = br.ReadInt64();
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id] as T;
				return null;
			}
			// A hash read earlier returns the same instance.
			if (br.ContainReadObject(num))
				return br.GetReadObject(num) as T;
			// The body starts with its class name; a name ClassCreator can't create gives null.
			object created = ClassCreator.Create(br.ReadString());
			if (created != null)
			{
				// Registered before the body is read, so a nested reference to the same hash
				// returns this instance.
				br.AddToReadObject(num, created);
				if (created is Asset asset)
					asset.DeserializeBinVersionSafe(br);
				else if (created is EssenceValue essence)
					essence.DeserializeBinVersionSafe(br);
			}
			return created as T;
		}

		private void WriteAsset(GBufferWriter bw, bool versionSafe)
		{
			if (Asset == null)
				bw.Write(-1);
			else
				WriteReference(bw, Asset.Static_ObjectID, Asset.HashID, w => { if (versionSafe) Asset.SerializeBinVersionSafe(w); else Asset.SerializeBin(w); });
		}

		private void WriteEssences(GBufferWriter bw, bool versionSafe)
		{
			if (EssenceCost == null)
			{
				bw.Write(-1);
				return;
			}
			// Writes the count, then one marker per entry; e.g. [static, null, plain] gives 3,
			// then -2 and the ID, then -1, then the hash and body.
			bw.Write(EssenceCost.Count);
			foreach (var essence in EssenceCost)
			{
				if (essence == null)
					bw.Write(-1);
				else
					WriteReference(bw, essence.Static_ObjectID, essence.HashID, w => { if (versionSafe) essence.SerializeBinVersionSafe(w); else essence.SerializeBin(w); });
			}
		}

		private static List<EssenceValue> ReadEssences(GBufferReader br)
		{
			int count = br.ReadInt32();
			if (count == -1)
				return null;
			// Each entry goes through ReadReference, so null (-1), static and repeated entries
			// come back as written.
			var list = new List<EssenceValue>();
			for (int i = 0; i < count; i++)
				list.Add(ReadReference<EssenceValue>(br));
			return list;
		}

		/// <summary>
		/// Layout: class name, Asset reference, ScoreCost, essence list (-1 for null), Power.
		/// DeserializeBin reads after the name.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			bw.Write(nameof(RoomActionCost));
			WriteAsset(bw, false);
			bw.Write(ScoreCost);
			WriteEssences(bw, false);
			bw.Write(Power);
		}

		public void DeserializeBin(GBufferReader br)
		{
			// Reads in exactly SerializeBin's order; a change to one must be made in the other.
			Asset = ReadReference<Asset>(br);
			ScoreCost = br.ReadInt32();
			EssenceCost = ReadEssences(br);
			Power = br.ReadInt32();
		}

		public static RoomActionCost DeserializeObject(GBufferReader br)
		{
			// Expects the reader to be past the class name, as DeserializeBin does.
			var obj = new RoomActionCost();
			obj.DeserializeBin(br);
			return obj;
		}

		private static int BeginField(GBufferWriter bw, long fieldID, long typeID, string name, string type)
		{
			// Each field gets two keys, an ID/type hash and a name/type hash, so the reader can
			// match it either way.
			bw.Write(Utils.GetHash(fieldID, typeID));
			bw.Write(Utils.GetHash(name, type));
			int pos = bw.Position;
			// Placeholder for the end offset; EndField overwrites it.
			bw.Write(pos);
			return pos;
		}

		/// <summary>
		/// Patches the field's end offset so a reader can skip a field it does not know.
		/// </summary>
		private static void EndField(GBufferWriter bw, int pos)
		{
			int end = bw.Position;
			// E.g. placeholder at 40 and value ending at 52: 52 is written at 40 and the position
			// returns to 52.
			bw.Position = pos;
			bw.Write(end);
			bw.Position = end;
		}

		/// <summary>
		/// Class name, field count, then per field: id hash, name hash, end offset and value.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write(nameof(RoomActionCost));
			// Field count the reader loops over; it must match the four BeginField/EndField pairs
			// below.
			bw.Write(4);
			int pos = BeginField(bw, FieldIDNum_Asset, AssetClassIDNum, "Asset", "Asset");
			WriteAsset(bw, true);
			EndField(bw, pos);
			// Int fields use type ID 1, the same value the reader's table is keyed with.
			pos = BeginField(bw, FieldIDNum_ScoreCost, 1, "ScoreCost", "int");
			bw.Write(ScoreCost);
			EndField(bw, pos);
			pos = BeginField(bw, FieldIDNum_EssenceCost, EssenceValueClassIDNum, "EssenceCost", "List<EssenceValue>");
			WriteEssences(bw, true);
			EndField(bw, pos);
			pos = BeginField(bw, FieldIDNum_Power, 1, "Power", "int");
			bw.Write(Power);
			EndField(bw, pos);
		}

		private delegate void DReadRoomActionCostField(GBufferReader br, RoomActionCost obj);
		private static readonly Dictionary<string, DReadRoomActionCostField> ReadField = new Dictionary<string, DReadRoomActionCostField>();

		static RoomActionCost()
		{
			// Each reader is stored under both keys, so a field still matches when only its name
			// or only its ID agrees.
			ReadField[Utils.GetHash("Asset", "Asset")] = ReadField[Utils.GetHash(FieldIDNum_Asset, AssetClassIDNum)] = (br, obj) => obj.Asset = ReadReference<Asset>(br);
			ReadField[Utils.GetHash("ScoreCost", "int")] = ReadField[Utils.GetHash(FieldIDNum_ScoreCost, 1)] = (br, obj) => obj.ScoreCost = br.ReadInt32();
			ReadField[Utils.GetHash("EssenceCost", "List<EssenceValue>")] = ReadField[Utils.GetHash(FieldIDNum_EssenceCost, EssenceValueClassIDNum)] = (br, obj) => obj.EssenceCost = ReadEssences(br);
			ReadField[Utils.GetHash("Power", "int")] = ReadField[Utils.GetHash(FieldIDNum_Power, 1)] = (br, obj) => obj.Power = br.ReadInt32();
		}

		/// <summary>
		/// Reads the field count and the fields (the class name is already consumed). A failure is
		/// logged and gives false; fields read before it keep their values.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				int count = br.ReadInt32();
				// Fields may arrive in any order, since each is dispatched by its key.
				for (int i = 0; i < count; i++)
				{
					string hashID = br.ReadString();
					string hashName = br.ReadString();
					int end = br.ReadInt32();
					// Both keys are always read; the ID hash is tried before the name hash.
					if (ReadField.ContainsKey(hashID))
						ReadField[hashID](br, this);
					else if (ReadField.ContainsKey(hashName))
						ReadField[hashName](br, this);
					else
					{
						Error.AddError("DeserializeBinVersionSafe: HashName RoomActionCost." + hashName + " not found. Goto next field.");
						// An unknown field is skipped by jumping to its end offset, so later
						// fields still line up.
						br.Position = end;
					}
				}
			}
			catch (Exception e)
			{
				result = false;
				Error.AddError(e.Message);
			}
			return result;
		}
		#endregion

		#region FileString
		/// <summary>
		/// Mirrors Save: the object record, each written field or reference, and the end record.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			// One for the opening record; the matching end record is counted at the end.
			pc.MaxValue++;
			if (Asset != null)
			{
				// A static Asset takes one reference record, a first sighting takes the Asset's
				// own records, and a repeat takes one hash record, as in Save.
				if (Asset.Asset_ObjectID != 0)
					pc.IncMax(1);
				else if (!pc.ObjSet.Contains(Asset.GetHashCode()))
				{
					pc.ObjSet.Add(Asset.GetHashCode());
					Asset.CalcMaxSize(pc);
				}
				else
					pc.IncMax(1);
			}
			if (ScoreCost != 0)
				pc.IncMax(1);
			if (EssenceCost != null)
			{
				// List open item, count item, and list end item.
				pc.IncMax(2);
				foreach (var essence in EssenceCost)
				{
					// Null and static entries each take one record in Save.
					if (essence == null || essence.EssenceValue_ObjectID != 0)
						pc.IncMax(1);
					else if (!pc.ObjSet.Contains(essence.GetHashCode()))
					{
						pc.ObjSet.Add(essence.GetHashCode());
						essence.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (Power != 0)
				pc.IncMax(1);
			pc.MaxValue++;
		}

		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// An empty objID writes an opening record without class details, as used for list
			// entries below.
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = ClassIDHex, FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

			if (Asset != null)
			{
				if (Asset.Asset_ObjectID != 0)
					fs.Write(new FSItem('P') { Name = "Asset", ClassID = AssetClassID, FieldType = "Class", FieldID = FieldID_Asset, StaticID = Asset.Asset_ObjectID.ToString() });
				else if (!fs.ObjSet.Contains(Asset.GetHashCode()))
				{
					fs.ObjSet.Add(Asset.GetHashCode());
					// First sighting in this save writes the full body tagged with its hash, so
					// later references can point at it.
					Asset.Save(fs, "Asset", FieldID_Asset, ((uint)Asset.GetHashCode()).ToString());
				}
				else
					fs.Write(new FSItem('P') { Name = "Asset", Hash = ((uint)Asset.GetHashCode()).ToString(), ClassID = AssetClassID, FieldType = "Class", FieldID = FieldID_Asset });
			}

			if (ScoreCost != 0)
				fs.Write(new FSItem('P') { Name = "ScoreCost", FieldType = "Int", FieldID = FieldID_ScoreCost, Value = ScoreCost.ToString() });

			if (EssenceCost != null)
			{
				fs.Write(new FSItem('O') { Name = "EssenceCost", FieldID = FieldID_EssenceCost, ListType = "List", FieldType = "Class", ClassID = EssenceValueClassID, Hash = ((uint)EssenceCost.GetHashCode()).ToString() });
				// The count record comes right after the list's opening record; Load reads it from
				// that position.
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = EssenceCost.Count.ToString() });
				for (int i = 0; i < EssenceCost.Count; i++)
				{
					var essence = EssenceCost[i];
					string name = "EssenceCost[" + i + "]";
					if (essence == null)
						fs.Write(new FSItem('P') { Name = name, Value = "null" });
					else if (essence.EssenceValue_ObjectID != 0)
						fs.Write(new FSItem('P') { Name = name, StaticID = essence.EssenceValue_ObjectID.ToString() });
					else if (!fs.ObjSet.Contains(essence.GetHashCode()))
					{
						fs.ObjSet.Add(essence.GetHashCode());
						essence.Save(fs, name, "", ((uint)essence.GetHashCode()).ToString());
					}
					else
						fs.Write(new FSItem('P') { Name = name, Hash = ((uint)essence.GetHashCode()).ToString() });
				}
				fs.Write(new FSItem('E') { Name = "EssenceCost", FieldID = FieldID_EssenceCost });
			}

			if (Power != 0)
				fs.Write(new FSItem('P') { Name = "Power", FieldType = "Int", FieldID = FieldID_Power, Value = Power.ToString() });

			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		/// <summary>
		/// Resolves a reference record: a registered static ID, an object already loaded under its
		/// hash, or (for an opening record) a new object whose body follows.
		/// </summary>
		private static T LoadReference<T>(FileStringLoader sr, FSItem item, Func<T> create, Action<T, FileStringLoader> load) where T : class
		{
			// Lookup order is registered static ID, then a hash already loaded, then a new object
			// only for an opening record; a reference record that matches neither gives null.
			long staticID = 0;
			uint hash = 0;
			if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
				long.TryParse(item.StaticID, out staticID);
			if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
				return ClassCreator.StaticObjects[staticID] as T;
			if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
				uint.TryParse(item.Hash, out hash);
			if (hash != 0 && sr.Exists(hash))
				return sr.Objects[hash] as T;
			if (item.Mode != 'O')
				return null;
			T val = create();
			// Registered under its hash before the body loads, so references inside the body back
			// to it resolve.
			if (hash != 0) sr.Objects[hash] = val;
			load(val, sr);
			return val;
		}

		private static void SkipField(FileStringLoader sr, FSItem item, string fieldID)
		{
			// Only opening records carry a body; property records stand alone.
			if (item.Mode != 'O')
				return;
			// Reads up to the end record with the same FieldID, or to end of file.
			while (!sr.EndFile)
			{
				item = sr.Read();
				if (item.Mode == 'E' && item.FieldID == fieldID)
					break;
			}
		}

		/// <summary>
		/// Reads records up to this object's end record, matching fields by FieldID.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem item = sr.Read();
				// The first end record seen here is this object's own, since nested bodies are
				// consumed by their own Load or by SkipField.
				if (item.Mode == 'E')
					return;
				switch (item.FieldID)
				{
					case FieldID_Asset:
						// A field whose type or class doesn't match is skipped whole.
						if (item.FieldType == "Class" && item.ClassID == AssetClassID)
							Asset = LoadReference(sr, item, () => new Asset(), (a, s) => a.Load(s));
						else
							SkipField(sr, item, FieldID_Asset);
						break;
					case FieldID_ScoreCost:
						if (item.FieldType == "Int")
							ScoreCost = item.AsInt();
						else
							SkipField(sr, item, FieldID_ScoreCost);
						break;
					case FieldID_EssenceCost:
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == EssenceValueClassID)
						{
							FSItem countItem = sr.Read();
							int count;
							// A count that doesn't parse gives 0 and an empty list.
							int.TryParse(countItem.Value, out count);
							// Slots start as null, so a "null" entry record, which LoadReference
							// returns as null, leaves its slot null.
							EssenceCost = new List<EssenceValue>(new EssenceValue[count]);
							for (int i = 0; i < count; i++)
							{
								FSItem entry = sr.Read();
								if (entry.Mode == 'E' && entry.FieldID == FieldID_EssenceCost)
									break;
								EssenceCost[i] = LoadReference(sr, entry, () => new EssenceValue(), (e, s) => e.Load(s));
							}
						}
						// Consumes records through the list's end record, both after the entries
						// are read and when the list type doesn't match.
						SkipField(sr, item, FieldID_EssenceCost);
						break;
					case FieldID_Power:
						if (item.FieldType == "Int")
							Power = item.AsInt();
						else
							SkipField(sr, item, FieldID_Power);
						break;
				}
			}
		}
		#endregion

		#region GString
		public void Serialize(GStringWriter sw, string tag_name)
		{
			// An empty tag name falls back to the class name.
			if (tag_name == "") tag_name = nameof(RoomActionCost);
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 0x6F6F588EA20371CE);
			if (Asset != null)
			{
				// A static Asset is written by ID; otherwise its hash is written every time and
				// the body only on first sight in this writer.
				if (Asset.Asset_ObjectID != 0)
					sw.WriteField("Asset.ObjectID", Asset.Asset_ObjectID);
				else
				{
					sw.WriteField("Asset.Hash", Asset.GetHashCode());
					if (!sw.ObjSet.Contains(Asset.GetHashCode()))
					{
						Asset.Serialize(sw, "Asset");
						sw.ObjSet.Add(Asset.GetHashCode());
					}
				}
			}
			// Unlike Pack and Save, zero values are written too.
			sw.WriteField("ScoreCost", ScoreCost);
			if (EssenceCost != null)
			{
				sw.WriteObject("EssenceCost");
				sw.WriteField("Count", EssenceCost.Count);
				for (int i = 0; i < EssenceCost.Count; i++)
				{
					var essence = EssenceCost[i];
					// A null entry writes nothing but still counts in Count; Deserialize then
					// leaves that slot null.
					if (essence == null)
						continue;
					if (essence.EssenceValue_ObjectID != 0)
						sw.WriteField("EssenceCost[" + i + "].ObjectID", essence.EssenceValue_ObjectID);
					else
					{
						sw.WriteField("EssenceCost[" + i + "].Hash", essence.GetHashCode());
						if (!sw.ObjSet.Contains(essence.GetHashCode()))
						{
							essence.Serialize(sw, "EssenceCost[" + i + "]");
							sw.ObjSet.Add(essence.GetHashCode());
						}
					}
				}
				sw.WriteEndObject("EssenceCost");
			}
			sw.WriteField("Power", Power);
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Asset is reset first and the essence list emptied, so missing entries leave them unset.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Asset = null;
			EssenceCost = new List<EssenceValue>();
			if (sr == null)
				return;

			// StaticObjectID is honored only with isStatic; the first object read under an ID is
			// registered in AllStaticObjects, and later ones don't replace it.
			if (sr.Exists("StaticObjectID") && isStatic)
			{
				RoomActionCost_ObjectID = sr.ReadInt64("StaticObjectID");
				if (RoomActionCost_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(RoomActionCost_ObjectID))
					ClassCreator.AllStaticObjects[RoomActionCost_ObjectID] = this;
			}

			if (sr.Exists("Asset.ObjectID"))
			{
				long id = sr.ReadInt64("Asset.ObjectID");
				// A zero or unregistered ID leaves Asset null.
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
					Asset = (Asset)ClassCreator.StaticObjects[id];
			}
			else if (sr.Exists("Asset") || sr.Exists("Asset.Hash"))
			{
				// A hash the string reader already knows yields the shared instance; otherwise a
				// new Asset reads the nested Asset object and is recorded under the hash.
				int hash = sr.ReadInt32("Asset.Hash");
				if (hash != 0 && sr.StringReader.Exists(hash))
					Asset = (Asset)sr.StringReader.Objects[hash];
				else
				{
					Asset = new Asset();
					Asset.Deserialize(sr.ReadObject("Asset"), isStatic);
					if (hash != 0) sr.StringReader.Objects[hash] = Asset;
				}
			}

			ScoreCost = sr.ReadInt32("ScoreCost");

			ReadItem list = sr.ReadObject("EssenceCost");
			if (list != null)
			{
				int count = list.ReadInt32("Count");
				// E.g. Count 3 with only entries 0 and 2 present leaves slot 1 null.
				EssenceCost = new List<EssenceValue>(new EssenceValue[count]);
				for (int i = 0; i < count; i++)
				{
					string name = "EssenceCost[" + i + "]";
					// Each entry is an ObjectID key for a static entry, or else a hash lookup or
					// nested object, as for Asset.
					if (list.Exists(name + ".ObjectID"))
					{
						long id = list.ReadInt64(name + ".ObjectID");
						if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
							EssenceCost[i] = (EssenceValue)ClassCreator.StaticObjects[id];
					}
					else if (list.Exists(name) || list.Exists(name + ".Hash"))
					{
						int hash = list.ReadInt32(name + ".Hash");
						if (hash != 0 && list.StringReader.Exists(hash))
							EssenceCost[i] = (EssenceValue)list.StringReader.Objects[hash];
						else
						{
							EssenceCost[i] = new EssenceValue();
							EssenceCost[i].Deserialize(list.ReadObject(name), isStatic);
							if (hash != 0) list.StringReader.Objects[hash] = EssenceCost[i];
						}
					}
				}
			}

			Power = sr.ReadInt32("Power");
		}

		/// <summary>
		/// Only keys present in the data overwrite anything; an Asset with a ValueID is replaced
		/// only if that ID is registered.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null)
				return;
			// A nested Asset with ValueID swaps in the registered instance; without ValueID its
			// keys are applied to the current Asset, and a null Asset stays null.
			if (sr.Exists("Asset"))
			{
				ReadItem item = sr.ReadObject("Asset");
				if (item != null && item.Exists("ValueID"))
				{
					long id = item.ReadInt64("ValueID");
					if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
						Asset = (Asset)ClassCreator.AllStaticObjects[id];
				}
				else if (item != null)
					Asset?.LoadMod(item);
			}
			// Mod data never changes EssenceCost.
			if (sr.Exists("ScoreCost"))
				ScoreCost = sr.ReadInt32("ScoreCost");
			if (sr.Exists("Power"))
				Power = sr.ReadInt32("Power");
		}

		/// <summary>
		/// Only rebinds Asset by ID.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if (sr == null)
				return;
			if (sr.Exists("Asset"))
			{
				ReadItem item = sr.ReadObject("Asset");
				if (item != null && item.Exists("ValueID"))
				{
					long id = item.ReadInt64("ValueID");
					// A zero or unregistered ID leaves the current Asset in place.
					if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
						Asset = (Asset)ClassCreator.AllStaticObjects[id];
				}
			}
		}
		#endregion
	}
}
