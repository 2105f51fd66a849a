/*
 * QuestReward holds an ID, name and description tag IDs and a list of Ability objects, and
 * converts them to and from five formats: a pack list of dictionaries, a raw binary stream, a
 * binary stream with per-field hash headers and end offsets, a tagged item file, and a key/value
 * text format with mod overlays. Each writer has a matching reader, and each pair must agree on
 * field order and on the sentinel values used for list entries. Abilities registered in
 * ClassCreator.StaticObjects are written as an ID only and read back as the registered instance.
 * Per-run sets on the writers and readers make an ability that appears twice be written once and
 * shared after reading.
 */
namespace LogicEngine
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using UnityEngine;

	public class QuestReward : Asset, IPackable, IClonable
	{
		#region Constructors

		/// <summary>
		/// Raised only by the parameterless constructor, so UnPack, DeserializeObject,
		/// DeserializeObjectVersionSafe and Deserialize trigger it, while copies made through the
		/// copy constructor do not.
		/// </summary>
		public static Action<QuestReward> OnObjectCreated;
		public QuestReward()
		{
			if (OnObjectCreated != null) OnObjectCreated(this);
		}
		#endregion
		#region Fields
		/// <summary>
		/// Pack_Num is this object's index in the pack list of the run whose ID is stored in
		/// Pack_ID. When the same run meets the object again, Pack returns a reference instead of
		/// adding a second record.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;
		/// <summary>
		/// Set by Deserialize when isStatic is true. A nonzero value that is registered in
		/// StaticObjects makes Pack write only a reference.
		/// </summary>
		public long QuestReward_ObjectID;
		public override string EditorObjectName { get; set; }
		public override long Static_ObjectID { get { return QuestReward_ObjectID; } }
		public List<Ability> Abilities = new List<Ability>();
		#endregion
		#region Virtual_methods
		/// <summary>
		/// Ignores goInDeep and always asks the base for the shallow list, unlike
		/// GetAbilityFieldList, which forwards it.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}
		#endregion
		#region Virtual from LE_Asset.cs
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		#endregion
		#region Methods
		~QuestReward()
		{
		}
		/// <summary>
		/// Copies only ID and assigns the same Abilities list object, so adding to or clearing one
		/// object's list changes the other's. Name and description tag IDs are left as they were.
		/// </summary>
		public void CopyFrom(QuestReward obj)
		{
			if (obj == null) return;
			ID = obj.ID;
			Abilities = obj.Abilities;
		}
		/// <summary>
		/// Gets a fresh ID from Uin.NewUIN and copies the tag IDs. An ability registered in
		/// StaticObjects is shared with the source, any other ability is deep-copied with its own
		/// copy constructor, and null entries and a null list are kept as they are.
		/// </summary>
		public QuestReward(QuestReward obj)
		{
			if (obj == null) return;
			ID = Uin.NewUIN;
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
			if (obj.Abilities != null)
			{
				Abilities = new List<Ability>();
				for (int i = 0; i < obj.Abilities.Count; i++)
				{
					if (obj.Abilities[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Abilities[i].Static_ObjectID)) Abilities.Add(obj.Abilities[i]);
						else Abilities.Add(new Ability(obj.Abilities[i]));
					}
					else Abilities.Add(null);
				}
			}
			else Abilities = null;
			
		}
		/// <summary>
		/// Empties the existing list in place, so any other object holding the same list (for
		/// example after CopyFrom) also sees it empty.
		/// </summary>
		public override void Clear()
		{
			if (Abilities != null) Abilities.Clear();
			base.Clear();
		}
		public QuestReward Clone() { return new QuestReward(this); }
		#endregion
		#region Interface implementation
		/// <summary>
		/// Both interface members return copy-constructor clones, with the same sharing of static
		/// abilities as Clone.
		/// </summary>
		public object CloneObject() { return new QuestReward(this); }
		public Asset CloneParent() { return new QuestReward(this); }
		#endregion
		#region Serialization Methods
		/// <summary>
		/// A new pack ID per call means Pack_ID values left over from earlier runs never match, so
		/// every object is written again in this run.
		/// </summary>
		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			long packID = ClassCreator.NewPackID();
			Pack(packList, packID);
			return packList;
		}
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			var objName = GetType().Name;
			// References have the form "QuestReward#n". A registered static object is referenced
			// by its static ID; an object already packed in this run is referenced by its index in
			// the list.
			if ((Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))) return objName + "#" + Static_ObjectID;
			if (Pack_ID == packID) return objName + "#" + Pack_Num;
			Dictionary<string, object> dict = new Dictionary<string, object>();
			// The record is added and Pack_ID/Pack_Num are set before the abilities are packed, so
			// a path that leads back to this object returns a reference instead of recursing
			// again.
			int num = Global.AddItem(packList, dict);
			Pack_ID = packID;
			Pack_Num = num;
			dict["Pack_Num"] = num;
			dict["ID"] = ID.ToString();
			// The key is written only when the Name property is non-null, and its value is the tag
			// ID as a string, which UnPack converts back with Convert.ToInt64.
			if (Name != null) dict["Name"] = Name_TagID.ToString();
			if (Description != null) dict["Description"] = Description_TagID.ToString();
			if (Abilities != null)
			{
				var list = new List<object>();
				// Each element stores whatever the ability's Pack returns, a reference string in
				// the form built at the end of this method.
				foreach (var li in Abilities) list.Add(li.Pack(packList, packID));
				dict["Abilities"] = list;
			}
			return objName + "#" + num;
		}
		public static QuestReward UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList == null || packList.Count == 0 || packList[0] == null) return null;
			Dictionary<int, object> objList = new Dictionary<int, object>();
			return (QuestReward)UnPack(packList, 0, objList);
		}
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// An id with any of its upper 32 bits set is treated as a static object ID; a smaller
			// one is an index into packList. For example, 3 reads entry 3, while 1L << 32 is
			// looked up only in StaticObjects and returns null if it is missing.
			if (id >> 32 != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
				return null;
			}
			int num = (int)id;
			object obj;
			// objList caches every record built in this run, so an index seen twice returns the
			// same instance.
			if (objList.TryGetValue(num, out obj)) return obj;
			if (num >= packList.Count) return null;
			var dict = packList[num];
			// The new instance is cached before its fields are read, so references back to this
			// record that are met while its abilities are unpacked resolve to it.
			QuestReward li = new QuestReward(); objList[num] = li;
			if (dict.TryGetValue("Pack_Num", out obj)) li.Pack_Num = Convert.ToInt32(obj);
			if (dict.TryGetValue("ID", out obj)) li.ID = Convert.ToInt64(obj);
			if (dict.TryGetValue("Name", out obj)) li.Name_TagID = Convert.ToInt64(obj);
			if (dict.TryGetValue("Description", out obj)) li.Description_TagID = Convert.ToInt64(obj);
			if (dict.TryGetValue("Abilities", out obj))
			{
				var slist = (List<object>)obj; li.Abilities = new List<Ability>(slist.Count);
				foreach (var s in slist) li.Abilities.Add((Ability)ClassCreator.UnPack(s, packList, objList));
			}
			return li;
		}
		public override void SerializeToBinFile(string fileName) { File.WriteAllBytes(fileName, SerializeBin()); }
		public override void SerializeToBinFileZip(string fileName) { File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin())); }
		/// <summary>
		/// The stream starts with the type name string, which DeserializeBin(byte[]) and
		/// DeserializeObject skip before reading fields.
		/// </summary>
		public override Byte[] SerializeBin()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				// SerializeBin returns the raw buffer and SerializeBinZip returns compressed
				// bytes. SerializeToBinFile writes the raw bytes, and SerializeToBinFileZip
				// compresses them once.
				return bw.ToArray();
			}
		}
		public override Byte[] SerializeBinZip()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		public override void SerializeBin(GBufferWriter bw)
		{
			// Layout after the type name: three longs, then the list count or -1 for a null list.
			// Each entry is then -1 for null, -2 followed by a long static ID, or the ability's
			// hash followed by its body the first time that hash occurs. For example, [null, a, a]
			// becomes -1, h(a) + body, h(a).
			bw.Write("QuestReward");
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			if (Abilities == null) { bw.Write(-1); return; }
			bw.Write(Abilities.Count);
			for (int i1 = 0; i1 < Abilities.Count; i1++)
			{
				if (Abilities[i1] == null) { bw.Write(-1); continue; }
				// A nonzero static ID is written without checking StaticObjects; on reading, an ID
				// that is not registered becomes a null entry.
				if (Abilities[i1].Static_ObjectID != 0) { bw.Write(-2); bw.Write(Abilities[i1].Static_ObjectID); continue; }
				int ih = Abilities[i1].HashID;
				// The hash is recorded before the body is written, so nested references to the
				// same ability inside that body emit only the hash.
				bw.Write(ih); if (bw.ContainSavedObject(ih)) continue; bw.AddToSaveObject(ih);
				Abilities[i1].SerializeBin(bw);
			}
			
		}
		public override void SerializeToBinFileVersionSafe(string fileName) { File.WriteAllBytes(fileName, SerializeBinVersionSafe()); }
		public override void SerializeToBinFileVersionSafeZip(string fileName) { File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe())); }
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
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("QuestReward");
			// The field count must equal the number of field blocks that follow, because the
			// reader loops exactly that many times.
			bw.Write(4);
			//Field 1 ID
			bw.Write(Utils.GetHash(3854986338613201393L, 8L));
			bw.Write(Utils.GetHash("ID", "long"));
			// The value of pp reserves four bytes. After the value is written, the writer seeks
			// back, overwrites them with the end position and returns, so a reader that does not
			// know the field can jump to endPos.
			int pp = bw.Position; bw.Write(pp);
			bw.Write(ID); int epos = bw.Position; bw.Position = pp; bw.Write(epos); bw.Position = epos;
			//Field 2 Name
			bw.Write(Utils.GetHash(8034326776488789977L, 8L));
			bw.Write(Utils.GetHash("Name", "long"));
			pp = bw.Position; bw.Write(pp);
			bw.Write(Name_TagID); epos = bw.Position; bw.Position = pp; bw.Write(epos); bw.Position = epos;
			//Field 3 Description
			bw.Write(Utils.GetHash(1699941084605888104L, 8L));
			bw.Write(Utils.GetHash("Description", "long"));
			pp = bw.Position; bw.Write(pp);
			bw.Write(Description_TagID); epos = bw.Position; bw.Position = pp; bw.Write(epos); bw.Position = epos;
			//Field 4 Abilities
			bw.Write(Utils.GetHash(4567359918507653647L, 1549457072735065385L));
			bw.Write(Utils.GetHash("Abilities", "List<Ability>"));
			pp = bw.Position; bw.Write(pp);
			if (Abilities == null) bw.Write(-1);
			else
			{
				bw.Write(Abilities.Count);
				for (int i1 = 0; i1 < Abilities.Count; i1++)
				{
					if (Abilities[i1] == null) { bw.Write(-1); continue; }
					if (Abilities[i1].Static_ObjectID != 0) { bw.Write(-2); bw.Write(Abilities[i1].Static_ObjectID); continue; }
					int ih = Abilities[i1].HashID;
					bw.Write(ih); if (bw.ContainSavedObject(ih)) continue; bw.AddToSaveObject(ih);
					Abilities[i1].SerializeBinVersionSafe(bw);
				}
			}
			epos = bw.Position; bw.Position = pp; bw.Write(epos); bw.Position = epos;

		}
		public override void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName)) DeserializeBin(File.ReadAllBytes(fileName));
		}
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName)) DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
		/// <summary>
		/// The leading type name is read and discarded without being compared.
		/// </summary>
		public override void DeserializeBin(Byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(Byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Reads in exactly the order that SerializeBin(GBufferWriter) writes after the type name;
		/// any change to either method must be made to both.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int hash; int len;
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			len = br.ReadInt32();
			if (len == -1) Abilities = null;
			else
			{
				Abilities = new List<Ability>();
				for (int i = 0; i < len; i++)
				{
					hash = br.ReadInt32();
					if (hash == -1) { Abilities.Add(null); continue; }
					if (hash == -2)
					{
						long sid = br.ReadInt64();
						if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { Abilities.Add((Ability)ClassCreator.StaticObjects[sid]); continue; }
						Abilities.Add(null); continue;
					}
					// A hash already read in this reader returns the earlier instance, so
					// abilities that were shared when written are shared again.
					if (br.ContainReadObject(hash)) { Abilities.Add((Ability)br.GetReadObject(hash)); continue; }
					Ability obj = ClassCreator.Create(br.ReadString()) as Ability;
					// The object is registered under its hash before its fields are read, so later
					// entries and cyclic references resolve to this same instance. Nested
					// abilities are read with the plain reader.
					if (obj != null) { br.AddToReadObject(hash, obj); obj.DeserializeBin(br); }
					Abilities.Add(obj);
				}
			}

		}
		
		public static QuestReward DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		public static QuestReward DeserializeObject(GBufferReader br)
		{
			QuestReward loc = new QuestReward();
			loc.DeserializeBin(br);
			return loc;
		}
		
		/// <summary>
		/// Any exception stops reading, is logged through Error.AddError and makes the method
		/// return false. Fields read before the failure keep their new values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool res = true;
			try
			{
				var fields = br.ReadInt32();
				for (int i = 0; i < fields; i++) DeserializeFieldVersionSafe(br);
			}
			catch (Exception e) { res = false; Error.AddError(e.Message); }
			return res;
		}
		/// <summary>
		/// The field is looked up by the first header string, then by the second; ReadField
		/// registers both keys for each known field. When a handler runs, the position is not moved
		/// to endPos, so each handler must consume exactly its field's bytes. An unknown field is
		/// skipped by seeking to endPos.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			var hashID = br.ReadString();
			var hashName = br.ReadString();
			var endPos = br.ReadInt32();
			if (ReadField.ContainsKey(hashID)) { ReadField[hashID](br, this); return; }
			Error.AddError("DeserializeBinVersionSafe: HashID QuestReward." + hashName + " not found. Try load by hashName..."); 
			if (ReadField.ContainsKey(hashName)) { ReadField[hashName](br, this); return; }
			Error.AddError("DeserializeBinVersionSafe: HashName QuestReward." + hashName + " not found. Goto next field.");
			br.Position = endPos;
		}
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName)) DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName)) DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}
		public override void DeserializeBinVersionSafe(Byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(Byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public static QuestReward DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static QuestReward DeserializeObjectVersionSafe(GBufferReader br)
		{
			QuestReward loc = new QuestReward();
			loc.DeserializeBinVersionSafe(br);
			return loc;
		}						private static Dictionary<string, DReadQuestRewardField> ReadField = new Dictionary<string, DReadQuestRewardField>();
		private delegate void DReadQuestRewardField(GBufferReader br, QuestReward obj);
		static QuestReward()
		{
			// Each handler is stored under both hash strings the writer emits in a field's header,
			// so a block is found by either one.
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8L)] = delegate(GBufferReader br, QuestReward obj) { obj.ID = br.ReadInt64(); };
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8L)] = delegate(GBufferReader br, QuestReward obj) { obj.Name_TagID = br.ReadInt64(); };
			ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8L)] = delegate(GBufferReader br, QuestReward obj) { obj.Description_TagID = br.ReadInt64(); };
			// Mirrors the version-safe list encoding: -1, -2 with a static ID, a known hash, or a
			// new hash followed by a type name and a body read with the ability's version-safe
			// reader.
			ReadField[Utils.GetHash("Abilities", "List<Ability>")] = ReadField[Utils.GetHash(4567359918507653647L, 1549457072735065385L)] = delegate(GBufferReader br, QuestReward obj) { int hash = 0; int len = 0; len = br.ReadInt32(); if (len == -1) obj.Abilities = null; else { obj.Abilities = new List<Ability>(); for (int i = 0; i < len; i++) { hash = br.ReadInt32(); if (hash == -1) { obj.Abilities.Add(null); continue; } if (hash == -2) { long sid = br.ReadInt64(); if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { obj.Abilities.Add((Ability)ClassCreator.StaticObjects[sid]); continue; } obj.Abilities.Add(null); continue; } if (br.ContainReadObject(hash)) { obj.Abilities.Add((Ability)br.GetReadObject(hash)); continue; } Ability obji = ClassCreator.Create(br.ReadString()) as Ability; if (obji != null) { br.AddToReadObject(hash, obji); obji.DeserializeBinVersionSafe(br); } obj.Abilities.Add(obji); } } };
		}
		/// <summary>
		/// Counts one progress step for each item that Save writes: the opening and closing items,
		/// each nonzero scalar, the list header, count and end, and one for each null, static or
		/// repeated entry. New abilities are counted by recursion. ObjSet keeps an ability from
		/// being counted twice.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (ID != 0) pc.IncMax(1);
			if (Name_TagID != 0) pc.IncMax(1);
			if (Description_TagID != 0) pc.IncMax(1);
			if (Abilities != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i1 = 0; i1 < Abilities.Count; i1++)
				{
					if (Abilities[i1] == null) {pc.IncMax(1); continue;}
					if (Abilities[i1].Ability_ObjectID != 0) {pc.IncMax(1); continue;}
					if (pc.ObjSet.Contains(Abilities[i1].GetHashCode())) {pc.IncMax(1); continue;}
					pc.ObjSet.Add(Abilities[i1].GetHashCode()); 
					Abilities[i1].CalcMaxSize(pc);
				}
				pc.IncMax(1);
			}
			pc.MaxValue++;
		}
		/// <summary>
		/// Save builds the whole output in memory and then writes the file, while SaveStr hands the
		/// file name to FileStringSaver. Both size the progress counter first when one is given.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] buff = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "QuestReward", "17628565070172F2", ((uint)GetHashCode()).ToString());
				buff = fs.ToArray();
			}
			File.WriteAllBytes(fileName, buff);
		}
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "QuestReward", "17628565070172F2", ((uint)GetHashCode()).ToString());
			}
		}
		/// <summary>
		/// Items use 'O' to open an object, 'P' for a property and 'E' to close. Scalars equal to 0
		/// are omitted, so Load leaves those fields unchanged. A nested ability is written with an
		/// empty objID, which gives its header no class or field IDs.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "") fs.Write(new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "17628565070172F2", FieldID = objID, KeyValue = key, Hash = objHash} );
			else fs.Write(new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash});
			if (ID != 0) fs.Write(new FSItem('P') {Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString()});
			if (Name_TagID != 0) fs.Write(new FSItem('P') {Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString()});
			if (Description_TagID != 0) fs.Write(new FSItem('P') {Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString()});
			if (Abilities != null)
			{
				fs.Write(new FSItem('O') {Name = "Abilities", FieldID = "3F6285A5A0017A0F", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529", Hash = ((uint)Abilities.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') {Name = "Count", FieldType = "Int", Value = Abilities.Count.ToString()});
				for (int i1 = 0; i1 < Abilities.Count; i1++)
				{
					if (Abilities[i1] == null) { fs.Write(new FSItem('P') {Name = "Abilities[" + i1 + "]", Value = "null"}); continue; }
					if (Abilities[i1].Ability_ObjectID != 0) { fs.Write(new FSItem('P') {Name = "Abilities[" + i1 + "]", StaticID = Abilities[i1].Ability_ObjectID.ToString()}); continue; }
					// An ability already in ObjSet is written as a Hash property only; Load
					// resolves that hash to the instance it created when the full object appeared
					// earlier.
					if (fs.ObjSet.Contains(Abilities[i1].GetHashCode())) { fs.Write(new FSItem('P') {Name = "Abilities[" + i1 + "]", Hash = ((uint)Abilities[i1].GetHashCode()).ToString()}); continue; }
					fs.ObjSet.Add(Abilities[i1].GetHashCode()); 
					Abilities[i1].Save(fs, "Abilities[" + i1 + "]", "", ((uint)Abilities[i1].GetHashCode()).ToString());
				}
				fs.Write(new FSItem('E') {Name = "Abilities", FieldID = "3F6285A5A0017A0F"});
			}
			fs.Write(new FSItem('E') {Name = objName, FieldID = objID});
		}
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName)) using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg)) Load(fs);
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName)) using (FileStringLoader fs = new FileStringLoader(fileName, prg)) Load(fs);
		}
		/// <summary>
		/// Reads items until an 'E' item or the end of the file, and dispatches on FieldID; items
		/// with other FieldIDs are ignored. A scalar is taken only when its FieldType is "Long";
		/// otherwise items are skipped up to the end item with the same FieldID.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				var item = sr.Read();
				if (item.Mode == 'E') break;
				switch (item.FieldID)
				{
					case "357FA9A67F0609F1": var client = item; if (client.FieldType == "Long") { if (client.Mode == 'E' && client.FieldID == "357FA9A67F0609F1") continue; ID = client.AsLong(); continue;}else{if (client.Mode == 'E' && (client.Mode != 'E' || client.FieldID == "357FA9A67F0609F1")) continue;do{client = sr.Read();if (client.Mode == 'E' && client.FieldID == "357FA9A67F0609F1") break;}while (!sr.EndFile); continue;}
					case "6F7FA9A2B20607D9": var takeitem = item; if (takeitem.FieldType == "Long") { if (takeitem.Mode == 'E' && takeitem.FieldID == "6F7FA9A2B20607D9") continue; Name_TagID = takeitem.AsLong(); continue;}else{if (takeitem.Mode == 'E' && (takeitem.Mode != 'E' || takeitem.FieldID == "6F7FA9A2B20607D9")) continue;do{takeitem = sr.Read();if (takeitem.Mode == 'E' && takeitem.FieldID == "6F7FA9A2B20607D9") break;}while (!sr.EndFile); continue;}
					case "17976768E706B668": var num = item; if (num.FieldType == "Long") { if (num.Mode == 'E' && num.FieldID == "17976768E706B668") continue; Description_TagID = num.AsLong(); continue;}else{if (num.Mode == 'E' && (num.Mode != 'E' || num.FieldID == "17976768E706B668")) continue;do{num = sr.Read();if (num.Mode == 'E' && num.FieldID == "17976768E706B668") break;}while (!sr.EndFile); continue;}
					// The list is pre-sized with n nulls from the Count item. Each slot takes, in
					// order of preference, a registered static instance, an instance already
					// loaded under the same hash, or, for an 'O' item, a new Ability registered
					// under its hash before its fields load. Null or unresolved 'P' entries stay
					// null. Items are then skipped up to the list's end item.
					case "3F6285A5A0017A0F": var il = item; if (il.ListType == "List" && il.FieldType == "Class" && il.ClassID == "1580C6FF8F171529") { il = sr.Read(); int n; int.TryParse(il.Value, out n); Abilities = new List<Ability>(new Ability[n]); for (int i = 0; i < n; i++) { il = sr.Read(); if (il.Mode == 'E' && il.FieldID == "3F6285A5A0017A0F") break; long sid = 0; uint hid = 0; Ability obj = null; if (!string.IsNullOrEmpty(il.StaticID) && il.StaticID != "0") long.TryParse(il.StaticID, out sid); if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { obj = (Ability)ClassCreator.StaticObjects[sid]; } else { if (!string.IsNullOrEmpty(il.Hash) && il.Hash != "0") uint.TryParse(il.Hash, out hid);	if (hid != 0 && sr.Exists(hid)) obj = (Ability)sr.Objects[hid]; else if (il.Mode != 'P') { obj = new Ability(); if (hid != 0) sr.Objects[hid] = obj; obj.Load(sr); } } Abilities[i] = obj;	} } 	if (il.Mode != 'E' || (il.Mode == 'E' && il.FieldID != "3F6285A5A0017A0F"))	do { il = sr.Read(); if (il.Mode == 'E' && il.FieldID == "3F6285A5A0017A0F") break; } while (!sr.EndFile);	continue;
				}
			}
		}
		/// <summary>
		/// Applies only the "QuestReward" object of the parsed text. The root is freed in finally,
		/// whether or not the overlay throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader br = new GStringReader(data))
			{
				if (br.RootObject != null)
				{
					ReadItem sr = br.RootObject.ReadObject("QuestReward");
					try
					{
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0) LoadMod(sr); 
					}
					catch (Exception e) { throw e;}
					finally{ br.RootObject.Free();}
				}
			}
		}
		/// <summary>
		/// Overlays values without resetting: only scalars present in the data are overwritten.
		/// Ability entries are matched to existing abilities by StaticObjectID; a match gets the
		/// nested overlay, and an unmatched one is added as a new Ability. Entries without a
		/// nonzero StaticObjectID are ignored.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			ReadItem readItemLoc = null;
			if (sr.Exists("ID")) ID = sr.ReadInt64("ID");
			if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");
			if (sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");
			readItemLoc = sr.ReadObject("Abilities");
			if (readItemLoc != null)
			{
				Ability curAbility;
				long stObjID;
				foreach(var ar in readItemLoc.Fields)
				{
					stObjID = 0;
					if (ar.Value.Exists("StaticObjectID")) stObjID = ar.Value.ReadInt64("StaticObjectID");
					if (stObjID != 0)
					{
						curAbility = null;
						foreach(var li in Abilities) if (li.Static_ObjectID == stObjID) {curAbility = li; break;}
						if (curAbility != null) curAbility.LoadMod(ar.Value);
						else if (sr.Exists("Abilities"))
						{
							curAbility = new Ability();
							curAbility.LoadMod(ar.Value);
							Abilities.Add(curAbility);
							// Registering the new ability in both static tables makes later reads
							// of that static ID resolve to this instance.
							if (ar.Value.Exists("StaticObjectID")) {curAbility.Ability_ObjectID = ar.Value.ReadInt64("StaticObjectID"); ClassCreator.StaticObjects[curAbility.Ability_ObjectID] = curAbility; ClassCreator.AllStaticObjects[curAbility.Ability_ObjectID] = curAbility;}
						}
					}
				}
			}
		}
		public override void InitMod(string data)
		{
			using (GStringReader br = new GStringReader(data))
			{
				if (br.RootObject != null)
				{
					ReadItem sr = br.RootObject.ReadObject("QuestReward");
					try
					{
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0) InitMod(sr); 
					}
					catch (Exception e) { throw e;}
					finally{ br.RootObject.Free();}
				}
			}
		}
		/// <summary>
		/// Touches only abilities already in the list that match by StaticObjectID. Scalars are
		/// left alone, and entries with no match are not added.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			ReadItem readItemLoc = null;
			readItemLoc = sr.ReadObject("Abilities");
			if (readItemLoc != null)
			{
				Ability curAbility;
				long stObjID;
				foreach(var ar in readItemLoc.Fields)
				{
					stObjID = 0;
					if (ar.Value.Exists("StaticObjectID")) stObjID = ar.Value.ReadInt64("StaticObjectID");
					if (stObjID != 0)
					{
						curAbility = null;
						foreach(var li in Abilities) if (li.Static_ObjectID == stObjID) {curAbility = li; break;}
						if (curAbility != null) curAbility.InitMod(ar.Value);
					}
				}
			}
		}
		public override string Serialize(string tag_name)
		{
			if (tag_name == "") 	tag_name = "QuestReward";
			using (var sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// The text holds a fixed ClassID, which Deserialize compares before reading. A static
		/// ability is written as an ObjectID field. Any other ability writes its Hash, then its
		/// body only if that hash is not yet in ObjSet; the hash is added after the body. Null
		/// entries write nothing, so the reader leaves those slots null.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") 	tag_name = "QuestReward";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 1685055879545713394);
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			if (Abilities != null)
			{
				sw.WriteObject("Abilities");
				sw.WriteField("Count", Abilities.Count);
				for (int i1 = 0; i1 < Abilities.Count; i1++)
				{
					if (Abilities[i1] != null)
					{
						if (Abilities[i1].Ability_ObjectID != 0) { sw.WriteField("Abilities[" + i1 + "].ObjectID", Abilities[i1].Ability_ObjectID); continue; }

						sw.WriteField("Abilities[" + i1 + "].Hash", Abilities[i1].GetHashCode());
						if (sw.ObjSet.Contains(Abilities[i1].GetHashCode())) continue;
						Abilities[i1].Serialize(sw, "Abilities[" + i1 + "]");
						sw.ObjSet.Add(Abilities[i1].GetHashCode());
					}
				}
				sw.WriteEndObject("Abilities");
			}
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when the tag is missing or empty. When the ClassID does not match, it
		/// returns a new object whose fields were not read.
		/// </summary>
		public static QuestReward Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") 	tag_name = "QuestReward";
			using (GStringReader br = new GStringReader(data))
			{
				if (br.RootObject != null)
				{
					ReadItem sr = br.RootObject.ReadObject(tag_name);
					try
					{
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0) 
						{
							QuestReward loc = new QuestReward();
							if (sr.ReadInt64("ClassID") == 1685055879545713394) loc.Deserialize(sr, isStatic);
							return loc;
						}
					}
					catch (Exception e) { throw e;}
					finally{ br.RootObject.Free();}
				}
			}
			return null;
		}
		/// <summary>
		/// Abilities is reset to an empty list before the null check, so even a null item leaves an
		/// empty list. With isStatic, the static ID is registered in AllStaticObjects only when no
		/// object holds it yet, so the first registration wins.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Abilities = new List<Ability>();
			if (sr == null) return;
			int hashLoc = 0;
			long stObjID = 0;
			ReadItem readItemLoc = null;
			if (sr.Exists("StaticObjectID") && isStatic)
			{
				QuestReward_ObjectID = sr.ReadInt64("StaticObjectID");
				if (QuestReward_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(QuestReward_ObjectID)) ClassCreator.AllStaticObjects[QuestReward_ObjectID] = this;
			}
			ID = sr.ReadInt64("ID");
			Name_TagID = sr.ReadInt64("Name");
			Description_TagID = sr.ReadInt64("Description");
			readItemLoc = sr.ReadObject("Abilities");
			if (readItemLoc != null)
			{
				int cn = readItemLoc.ReadInt32("Count");
				// Pre-sizing with nulls lets slots be assigned by index; a slot with no matching
				// keys, or with an unregistered ObjectID, stays null.
				Abilities = new List<Ability>(new Ability[cn]);
				for (int i = 0; i < cn; i++)
				{
					if (readItemLoc.Exists("Abilities[" + i + "].ObjectID"))
					{
						stObjID = readItemLoc.ReadInt64("Abilities[" + i + "].ObjectID");
						if (stObjID != 0 && ClassCreator.StaticObjects.ContainsKey(stObjID)) Abilities[i] = (Ability)ClassCreator.StaticObjects[stObjID];
						continue;
					}
					if (readItemLoc.Exists("Abilities[" + i + "]") || readItemLoc.Exists("Abilities[" + i + "].Hash"))
					{
						// A nonzero hash already present in the shared StringReader returns that
						// instance. Otherwise a new ability is read and then stored under the
						// hash, so later entries with the same hash share it.
						hashLoc = readItemLoc.ReadInt32("Abilities[" + i + "].Hash");
						if (hashLoc != 0 && readItemLoc.StringReader.Exists(hashLoc)) { Abilities[i] = (Ability)readItemLoc.StringReader.Objects[hashLoc]; continue; }
						Abilities[i] = new Ability();
						ReadItem curItem = readItemLoc.ReadObject("Abilities[" + i + "]");
						Abilities[i].Deserialize(curItem, isStatic);
						if (hashLoc != 0) readItemLoc.StringReader.Objects[hashLoc] = Abilities[i];
					}
				}
			}

		}
		#endregion
	}
}
