/*
 * Holds a list of Ability objects that become game commands during an encounter. It carries that
 * list, an ID and two tag IDs through five persistence forms: a packed list of dictionaries, a
 * plain binary stream, a field-tagged binary stream that skips unknown fields, a line-item text
 * file, and a GString tree that is also used for mod patching. The binary, text and GString
 * writers store a shared ability once and refer to later sightings by a hash or a static object
 * ID. Their readers keep tables from those keys to built instances, so shared abilities load back
 * as one object. Abilities registered in ClassCreator.StaticObjects are stored by ID alone and
 * resolved from that registry on load, so unknown IDs come back as null.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace LogicEngine
{
	/// <summary>
	/// Implements IPackable through Pack/UnPack and IClonable through the Clone methods; nearly
	/// every persistence member overrides an inherited virtual, so callers holding the base type
	/// reach these bodies.
	/// </summary>
	public class ChaosMagic : Asset, IPackable, IClonable
	{
		/// <summary>
		/// Raised for every instance built by the parameterless constructor, including those made
		/// by UnPack, DeserializeObject and Deserialize. The copy constructor does not chain to
		/// that constructor, so clones are not reported.
		/// </summary>
		public static Action<ChaosMagic> OnObjectCreated;
		/// <summary>
		/// Returns an empty list outside an encounter; otherwise concatenates, in list order, the
		/// commands each ability produces for this owner.
		/// </summary>
		public List<ICommand> ChaosCommands() {
			List<ICommand> list = new List<ICommand>();
			if(!SM.GameLogic.IsEncounter()) {
				return list;
			}
			foreach(Ability ability in Abilities) {
				list.AddRange(ability.GetCommands(this));
			}
			return list;
		}
		#region 	Name Field ------------
		public override String EditorObjectName { get; set;}
		#endregion 	Name Field ------------
		#region 	Fields ----------------
		/// <summary>
		/// May contain null entries, and the copy constructor and binary readers can set the list
		/// itself to null; the binary and text writers encode both cases, with -1 in binary and a
		/// "null" value in text.
		/// </summary>
		public List<Ability> Abilities = new List<Ability>();
		#endregion 	Fields ----------------
		#region	Static Fields ---------	
		/// <summary>
		/// Pack_ID records which Pack pass last stored this object and Pack_Num its index in that
		/// pass's packList, so a second visit in the same pass yields a back-reference instead of a
		/// second copy.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;
		/// <summary>
		/// Nonzero only after Deserialize ran with isStatic and found a StaticObjectID; exposed as
		/// Static_ObjectID, which makes Pack emit an ID reference rather than the object's fields.
		/// </summary>
		public long ChaosMagic_ObjectID;		
		#endregion 	Static Fields ---------	
		#region 	Static Func -----------	
		public override long Static_ObjectID {
			get {
				return ChaosMagic_ObjectID;
			}
		}
		#endregion 	Static Func -----------		
		#region 	Construct -------------
		public ChaosMagic() {
			if (OnObjectCreated != null) {
				OnObjectCreated(this);
			}
		}
		/// <summary>
		/// goInDeep is ignored and the base is always asked for a shallow list.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
			base.GetAbilityFieldList(list, goInDeep);
		}
		~ChaosMagic() {

		}
		#region 	CopyFrom		
		/// <summary>
		/// Copies only ID and the Abilities reference, so afterwards both objects share one list;
		/// the tag IDs keep their old values. A null source changes nothing.
		/// </summary>
		public void CopyFrom(ChaosMagic obj) {
			if (obj == null) {
				return;
			}
			ID = obj.ID;
			Abilities = obj.Abilities;
		}
		#endregion 	CopyFrom		
		#region 	Copy Constructor		
		/// <summary>
		/// Builds an independent copy with a fresh ID. Statically registered abilities are shared
		/// by reference because they are global singletons, while other abilities are copied
		/// through Ability's copy constructor. Null entries and a null list are kept as null. A
		/// null source leaves the field defaults, including an empty Abilities list.
		/// </summary>
		public
		ChaosMagic(ChaosMagic obj)
		{
			if (obj == null) {
				return;
			}		
			ID = Uin.NewUIN;	
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
			if (obj.Abilities != null) {
				Abilities = new List<Ability>();
				for (int i = 0; i < obj.Abilities.Count; i++) {
					if (obj.Abilities[i] != null) {
						// An ability found in ClassCreator.StaticObjects under its Static_ObjectID
						// is added as the same instance instead of a copy.
						if (ClassCreator.StaticObjects.ContainsKey(obj.Abilities[i].Static_ObjectID)) {
							Abilities.Add(obj.Abilities[i]);
						} else {
							Abilities.Add(new Ability(obj.Abilities[i]));
						}
					} else {
						Abilities.Add(null);  
					}
				}
			} else {
				Abilities = null; 
			}
		}
		#endregion 	Copy Constructor		
		#region 	Clear object	
		/// <summary>
		/// Empties the list in place, so any object sharing it through CopyFrom also sees it empty,
		/// then lets the base clear its own state.
		/// </summary>
		public override void Clear() {
			if (Abilities != null) {
				Abilities.Clear();
			}
			base.Clear();
		}
		#endregion 	Clear object		
		#endregion 	Construct -------------
		#region 	Clone methods ---------
		/// <summary>
		/// All three clone entry points go through the copy constructor, so each clone gets a new
		/// ID and deep-copied non-static abilities.
		/// </summary>
		public ChaosMagic Clone()
		{
			return new ChaosMagic(this);
		}
		public object CloneObject()
		{
			return new ChaosMagic(this);
		}
		public Asset CloneParent()
		{
			return new ChaosMagic(this);
		}
		#endregion 	Clone methods ---------	
		#region 	Pack methods ----------
		public override List<Dictionary<string, object>> PackObject() {
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			// The tick count serves as this pass's packID, so Pack_ID stamps left by an earlier
			// pass do not match and every object is stored afresh.
			long packID = DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}
		#region 	Pack ------------------
		/// <summary>
		/// Returns a "TypeName#n" reference string. For a registered static object, n is its static
		/// ID and nothing is stored. For an object already stored in this pass, n is its earlier
		/// index. Otherwise n is the index of a new dictionary appended to packList.
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID) {
			string typeName = this.GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) {
				return typeName + "#" + Static_ObjectID;
			}
			if (Pack_ID == packID) {
				return typeName + "#" + Pack_Num;
			}
			Dictionary<string, object> pack = new Dictionary<string, object>();
			// The object is stamped with packID and its index before its abilities are packed, so
			// any path that leads back to this object during recursion gets a reference instead of
			// looping.
			int num = Global.AddItem<Dictionary<string, object>>(packList, pack);
			Pack_ID = packID;
			Pack_Num = num;
			pack["Pack_Num"] = num;
			pack["ID"] = ID.ToString();
			// Presence is tested on Name and Description, but the stored values are the tag IDs,
			// written as strings.
			if (Name != null) {
				pack["Name"] = Name_TagID.ToString();
			}
			if (Description != null) {
				pack["Description"] = Description_TagID.ToString();
			}
			if (Abilities != null) {
				List<object> ls = new List<object>();
				foreach(Ability item in Abilities) {
					// A null entry in Abilities is kept as a null element, like the binary and
					// text savers which encode nulls.
					ls.Add(item != null ? item.Pack(packList, packID) : null);
				}
				pack["Abilities"] = ls;
			}
			return typeName + "#" + num;
		}
		/// <summary>
		/// Treats entry 0 as the root object; an empty list or a null first entry yields null. The
		/// objList shared across the recursion maps indices to built objects.
		/// </summary>
		public static ChaosMagic UnPackObject(List<Dictionary<string, object>> packList) {
			if (packList != null && packList.Count > 0 && packList[0] != null) {
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return UnPack(packList, 0, objList) as ChaosMagic;
			}
			return null;
		}
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList) {
			// A nonzero upper half marks a static object ID rather than a list index. For example,
			// 5 is read as index 5, while any value of at least 2^32 is looked up in
			// ClassCreator.StaticObjects and yields null if absent.
			if (id >> 32 != 0) {
				if (ClassCreator.StaticObjects.ContainsKey(id)) {
					return ClassCreator.StaticObjects[id];
				}
				return null;
			}
			int num = (int)id;
			object obj;
			if (objList.TryGetValue(num, out obj)) {
				return obj;
			}
			// An index past the end of packList yields null instead of throwing.
			if (num >= packList.Count) {
				return null;
			}
			Dictionary<string, object> fields = packList[num];
			ChaosMagic item = new ChaosMagic();
			// The new object is registered under its index before its fields are read, so
			// abilities that point back to this entry resolve to this same instance.
			objList[num] = item;
			if (fields.TryGetValue("Pack_Num", out obj)) {
				item.Pack_Num = Convert.ToInt32(obj);
			}		
			if (fields.TryGetValue("ID", out obj)) {
				item.ID = Convert.ToInt64(obj);
			}			
			if (fields.TryGetValue("Name", out obj)) {
				item.Name_TagID = Convert.ToInt64(obj);
			}			
			if (fields.TryGetValue("Description", out obj)) {
				item.Description_TagID = Convert.ToInt64(obj);
			}			
			// Each element is handed to ClassCreator.UnPack, which receives the same packList and
			// objList, so references to other entries resolve there; a null element is passed
			// through unchanged.
			if (fields.TryGetValue("Abilities", out obj)) {
				List<object> lsFields = (List<object>)obj;
				item.Abilities = new List<Ability>(lsFields.Count);
				foreach(object dat in lsFields) {
					item.Abilities.Add((Ability)ClassCreator.UnPack(dat, packList, objList));
				}
			}			
			return item;
		}
		#endregion 	Pack ------------------		
		#endregion 	Pack methods ----------
		#region 	Serialize methods -----
		#region 	Binary ----------------
		#region 	No version checked ----
		#region 	Default ---------------
		#region 	Save ------------------
		public override void SerializeToBinFile(String fileName) {
			File.WriteAllBytes(fileName, SerializeBin());
		}
		public override void SerializeToBinFileZip(String fileName) {
			File.WriteAllBytes(fileName, SerializeBin().CompressData());
		}
		public override byte[] SerializeBin() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinZip() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return bw.ToArray().CompressData();
			}
		}
		/// <summary>
		/// The layout is the type name, ID, Name_TagID and Description_TagID, then the ability
		/// count, or -1 for a null list. Each element is written as -1 for null, as -2 plus a
		/// 64-bit static ID, or as HashID followed by the body only the first time this writer
		/// meets that hash.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw) {
			bw.Write("ChaosMagic");
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			if (Abilities != null) {
				bw.Write(Abilities.Count);
				for(int i = 0; i < Abilities.Count; i++) {
					if (Abilities[i] != null) {
						if (Abilities[i].Static_ObjectID != 0) {
							bw.Write((int)-2);
							bw.Write(Abilities[i].Static_ObjectID);
						} else {
							int hash = Abilities[i].HashID;
							bw.Write(hash);
							// The writer's saved-object set spans the whole write, so an ability
							// shared by several owners has its body written once and later
							// occurrences carry only the hash.
							if (!bw.ContainSavedObject(hash)) {
								bw.AddToSaveObject(hash);
								// The body is written with SerializeBin and the reader restores it
								// with DeserializeBin after reading a type name string.
								Abilities[i].SerializeBin(bw);
							}
						}
					} else {
						bw.Write((int)-1);
					}
				}
			} else {
				bw.Write((int)-1);
			}
		}
		#endregion 	Save ------------------		
		#region 	Load ------------------
		public override void DeserializeFromBinFile(String fileName) {
			if (File.Exists(fileName)) {
				DeserializeBin(File.ReadAllBytes(fileName));
			}	
		}
		public override void DeserializeFromBinFileZip(String fileName) {
			if (File.Exists(fileName)) {
				DeserializeBin(File.ReadAllBytes(fileName).DecompressData());
			}	
		}
		public override void DeserializeBin(byte[] data) {
			using (GBufferReader br = new GBufferReader(data)) {
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(byte[] data) {
			using (GBufferReader br = new GBufferReader(data.DecompressData())) {
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Reading starts at ID; the leading type name must already have been consumed by the
		/// caller, as the Abilities loop does below through ClassCreator.Create(br.ReadString()).
		/// </summary>
		public override void DeserializeBin(GBufferReader br) {
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			int count;
			int hash;
			count = br.ReadInt32();
			if (count != -1) {
				Abilities = new List<Ability>();
				for(int i = 0; i < count; i++) {
					hash = br.ReadInt32();
					if (hash == -1) {
						Abilities.Add(null);
						continue;
					} else if (hash == -2) {
						long staticObjID = br.ReadInt64();
						if (staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID)) {
							Abilities.Add((Ability)ClassCreator.StaticObjects[staticObjID]);
						} else {
							Abilities.Add(null);
						}
						continue;
					}
					// A hash seen earlier in this reader returns the instance already built,
					// preserving sharing.
					if (br.ContainReadObject(hash)) {
						Abilities.Add((Ability)br.GetReadObject(hash));
						continue;
					} else {
						// The type name picks the concrete class. The object is registered under
						// its hash before its body is read, so nested references to it resolve. If
						// the created object is not an Ability, a null entry is added.
						Ability item = ClassCreator.Create(br.ReadString()) as Ability;
						if (item != null) {
							br.AddToReadObject(hash, item);
							item.DeserializeBin(br);
						}
						Abilities.Add(item);
					}
				}
			} else {
				Abilities = null;
			}
		}
		public static ChaosMagic DeserializeObject(byte[] data) {
			using (GBufferReader br = new GBufferReader(data)) {
				return DeserializeObject(br);
			}
		}
		/// <summary>
		/// The object is built through the parameterless constructor, so OnObjectCreated fires
		/// before any field is read.
		/// </summary>
		public static ChaosMagic DeserializeObject(GBufferReader br) {
			ChaosMagic obj = new ChaosMagic();
			obj.DeserializeBin(br);
			return obj;
		}
		#endregion 	Load ------------------	
		#endregion 	Default ---------------		
		#endregion 	No version checked ----		
		#region 	Version checked -------
		/// <summary>
		/// Maps string field keys from Utils.GetHash to readers. Each field is registered under two
		/// keys, one from a numeric pair and one from its name and type, both pointing to the same
		/// delegate, so either key in a stream finds it.
		/// </summary>
		private static Dictionary<string, DReadChaosMagicField> ReadField;
		static ChaosMagic() {
			ReadField = new Dictionary<string, DReadChaosMagicField>();
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8)] = (br, obj) =>{
				obj.ID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8)] = (br, obj) =>{
				obj.Name_TagID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8)] = (br, obj) =>{
				obj.Description_TagID = br.ReadInt64();
			};
			// Same element encoding as DeserializeBin, but nested abilities are read with
			// DeserializeBinVersionSafe, matching SerializeBinVersionSafe.
			ReadField[Utils.GetHash("Abilities", "List<Ability>")] = ReadField[Utils.GetHash(7493342512267075328L, 1549457072735065385L)] = (br, obj) =>{
				int hash = 0;
				int count = 0;
				count = br.ReadInt32();
				if(count == -1) {
					obj.Abilities = null;
					return;
				}
				obj.Abilities = new List<Ability>();
				for(int i = 0; i < count; i++) {
					hash = br.ReadInt32();
					if (hash == -1) {
						obj.Abilities.Add(null);
						continue;
					} else if (hash == -2) {
						long staticObjID = br.ReadInt64();
						if (staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID)) {
							obj.Abilities.Add((Ability)ClassCreator.StaticObjects[staticObjID]);
						} else {
							obj.Abilities.Add(null);
						}
						continue;
					}
					if (br.ContainReadObject(hash)) {
						obj.Abilities.Add((Ability)br.GetReadObject(hash));
						continue;
					} else {
						Ability item = ClassCreator.Create(br.ReadString()) as Ability;
						if (item != null) {
							br.AddToReadObject(hash, item);
							item.DeserializeBinVersionSafe(br);
						}
						obj.Abilities.Add(item);
					}
				}
			};
		}
		#region 	Save ------------------
		public override void SerializeToBinFileVersionSafe(String fileName) {
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		public override void SerializeToBinFileVersionSafeZip(String fileName) {
			File.WriteAllBytes(fileName, SerializeBinVersionSafe().CompressData());
		}
		public override byte[] SerializeBinVersionSafe() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinVersionSafeZip() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return bw.ToArray().CompressData();
			}
		}
		/// <summary>
		/// Writes the type name, a field count, then for each field its two key hashes, an
		/// end-position slot and the value. Adding a field needs a new block here, a matching
		/// ReadField entry and a new count.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw) {
			bw.Write("ChaosMagic");
			// The count must equal the number of field blocks that follow (four), because the
			// reader loops exactly that many times.
			bw.Write(4);
			bw.Write(Utils.GetHash(3854986338613201393L, 8));
			bw.Write(Utils.GetHash("ID", "long"));
			// A slot is written at pos and later patched with the position just after the value.
			// For example, if the slot sits at 100 and the value ends at 112, then 112 is written
			// at 100 and the writer returns to 112. A reader that cannot use the field jumps to
			// that end position.
			int pos = bw.Position;
			bw.Write(pos);
			bw.Write(ID);
			int curPos = bw.Position;
			bw.Position = pos;
			bw.Write(curPos);
			bw.Position = curPos;
			bw.Write(Utils.GetHash(8034326776488789977L, 8));
			bw.Write(Utils.GetHash("Name", "long"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(Name_TagID);
			curPos = bw.Position;
			bw.Position = pos;
			bw.Write(curPos);
			bw.Position = curPos;
			bw.Write(Utils.GetHash(1699941084605888104L, 8));
			bw.Write(Utils.GetHash("Description", "long"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(Description_TagID);
			curPos = bw.Position;
			bw.Position = pos;
			bw.Write(curPos);
			bw.Position = curPos;
			bw.Write(Utils.GetHash(7493342512267075328L, 1549457072735065385L));
			bw.Write(Utils.GetHash("Abilities", "List<Ability>"));
			// This field's end slot is patched only after the whole list, including nested ability
			// bodies, has been written, so skipping the field skips all of them.
			pos = bw.Position;
			bw.Write(pos);
			if (Abilities != null) {
				bw.Write(Abilities.Count);
				for(int i = 0; i < Abilities.Count; i++) {
					if (Abilities[i] != null) {
						if (Abilities[i].Static_ObjectID != 0) {
							bw.Write((int)-2);
							bw.Write(Abilities[i].Static_ObjectID);
						} else {
							int hash = Abilities[i].HashID;
							bw.Write(hash);
							if (!bw.ContainSavedObject(hash)) {
								bw.AddToSaveObject(hash);
								Abilities[i].SerializeBinVersionSafe(bw);
							}
						}
					} else {
						bw.Write((int)-1);
					}
				}
			} else {
				bw.Write((int)-1);
			}
			curPos = bw.Position;
			bw.Position = pos;
			bw.Write(curPos);
			bw.Position = curPos;
		}
		#endregion 	Save ------------------		
		#region 	Load ------------------
		/// <summary>
		/// Reads the field count and then each field. Any exception is logged through
		/// Error.AddError and turned into a false result; fields read before the failure keep their
		/// new values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br) {
			bool ret = true;
			try {
				int count = br.ReadInt32();
				for (int i = 0; i < count; i++) {
					DeserializeFieldVersionSafe(br);
				}
			} catch (Exception e) {
				ret = false;
				Error.AddError(e.Message);
			}
			return ret;
		}
		/// <summary>
		/// The lookup tries the key hash first and then the name hash. If neither matches, it logs
		/// and moves the reader to the stored end position, so an unknown field is skipped without
		/// reading its contents.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br) {
			string hashID = br.ReadString();
			string hashName = br.ReadString();
			int pos = br.ReadInt32();
			if (ReadField.ContainsKey(hashID)) {
				ReadField[hashID](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashID ChaosMagic." + hashName + " not found. Try load by hashName...");
			if (ReadField.ContainsKey(hashName)) {
				ReadField[hashName](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashName ChaosMagic." + hashName + " not found. Goto next field.");
			br.Position = pos;
		}
		#region 	File load -------------		
		public override void DeserializeFromBinFileVersionSafeZip(String fileName) {
			if (File.Exists(fileName)) {
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName).DecompressData());
			}	
		}
		public override void DeserializeFromBinFileVersionSafe(String fileName) {
			if (File.Exists(fileName)) {
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}	
		}
		#endregion 	File load -------------
		#region 	byte[] deserialize		
		public override void DeserializeBinVersionSafe(byte[] data) {
			using (GBufferReader br = new GBufferReader(data)) {
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data) {
			using (GBufferReader br = new GBufferReader(data.DecompressData())) {
				DeserializeBinVersionSafe(br);
			}
		}
		public static ChaosMagic DeserializeObjectVersionSafe(byte[] data) {
			using (GBufferReader br = new GBufferReader(data)) {
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static ChaosMagic DeserializeObjectVersionSafe(GBufferReader br) {
			ChaosMagic obj = new ChaosMagic();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}		
		#endregion 	byte[] deserialize		
		#endregion 	Load ------------------
		private delegate void DReadChaosMagicField(GBufferReader br, ChaosMagic obj);
		#endregion 	Version checked -------				
		#endregion 	Binary ----------------
		#region 	Calc Max Size ---------
		/// <summary>
		/// Adds to the progress maximum one unit per item the text Save will write, bracketed by
		/// one unit at the start and one at the end. Zero scalar fields add nothing, which matches
		/// Save omitting them.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc) {
			pc.MaxValue++;
			if (ID != 0) {
				pc.IncMax(1);//ID
			}
			if (Name_TagID != 0) {
				pc.IncMax(1);//Name
			}
			if (Description_TagID != 0) {
				pc.IncMax(1);//Description
			}
			if (Abilities != null) {
				pc.IncMax(1);// Count
				pc.IncMax(1);// next Pack block
				for(int i = 0; i < Abilities.Count; i++) {
					if (Abilities[i] != null) {
						if (Abilities[i].Ability_ObjectID != 0) {
							pc.IncMax(1);//Abilities
						} else {
							// Uses the calculator's own hash set in the same way Save uses
							// fs.ObjSet, so a shared ability is sized in full once and counted as
							// one reference item after that.
							if (!pc.ObjSet.Contains(Abilities[i].GetHashCode())) {
								//add to PackObjSet
								pc.ObjSet.Add(Abilities[i].GetHashCode());
								Abilities[i].CalcMaxSize(pc);
							} else {
								pc.IncMax(1);
							}
						}
					} else {
						pc.IncMax(1);//Abilities
					}
				}
				pc.IncMax(1);// next Pack block
			}
			pc.MaxValue++;
		}		
		#endregion 	Calc Max Size ---------
		#region 	String ----------------
		#region 	Save ------------------
		/// <summary>
		/// Builds the whole text in memory and writes it in one call, while SaveStr hands the file
		/// name to FileStringSaver. Both size the progress first when a calculator is given.
		/// </summary>
		public override void Save(String fileName, ProgressCalc prg = null) {
			if (prg != null) {
				CalcMaxSize(prg);
			}
			byte[] vs = null;
			using (FileStringSaver fs = new FileStringSaver(prg)) {
				Save(fs, "ChaosMagic", "37FDB348D7031C12",((uint)GetHashCode()).ToString());
				vs = fs.ToArray();
			}
			File.WriteAllBytes(fileName, vs);
		}
		public override void SaveStr(String fileName, ProgressCalc prg = null) {
			if (prg != null) {
				CalcMaxSize(prg);
			}
			using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
				Save(fs, "ChaosMagic", "37FDB348D7031C12",((uint)GetHashCode()).ToString());
			}
		}
		/// <summary>
		/// Emits items whose Mode marks their role: 'O' opens an object, 'P' is a property and 'E'
		/// closes an object. The outer object carries the class ID only when objID is not empty.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
			#region	save object
			if (objID != "") {
				fs.Write(new FSItem('O'){Name = objName, FieldType = "Class", ClassID = "37FDB348D7031C12", FieldID = objID, KeyValue = key, Hash = objHash});
			} else {
				fs.Write(new FSItem('O'){Name = objName, KeyValue = key, Hash = objHash});
			}
			#endregion	save object
			#region	ID Field
			// Fields whose value is zero are not written at all; Load then leaves those fields
			// unchanged.
			if (ID != 0) {
				fs.Write(new FSItem('P'){Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID+""});
			}
			#endregion	ID Field
			#region	Name Field
			if (Name_TagID != 0) {
				fs.Write(new FSItem('P'){Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID+""});
			}
			#endregion	Name Field
			#region	Description Field
			if (Description_TagID != 0) {
				fs.Write(new FSItem('P'){Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID+""});
			}
			#endregion	Description Field
			#region 	Abilities Field
			if (Abilities != null) {
				// The list header is followed by a Count property and one entry per element: a
				// static ID reference, a full nested object on first sighting, a hash-only
				// reference on later sightings, or a "null" value.
				fs.Write(new FSItem('O'){Name = "Abilities", FieldID = "67FDB35040031F00", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529", Hash = ((uint)Abilities.GetHashCode()).ToString()});
				fs.Write(new FSItem('P'){Name = "Count", FieldType = "Int", Value = Abilities.Count+""});
				for(int i = 0; i < Abilities.Count; i++) {
					if (Abilities[i] != null) {
						if (Abilities[i].Ability_ObjectID != 0) {
							fs.Write(new FSItem('P'){Name = "Abilities[" + i + "]", StaticID = Abilities[i].Ability_ObjectID+""});
						} else {
							// Identity is tracked by GetHashCode in fs.ObjSet, which spans the
							// whole save, so the first owner to reach an ability writes it in
							// full.
							if (!fs.ObjSet.Contains(Abilities[i].GetHashCode())) {
								fs.ObjSet.Add(Abilities[i].GetHashCode());
								Abilities[i].Save(fs, "Abilities[" + i + "]", "", ((uint)Abilities[i].GetHashCode()).ToString(), "");
							} else {
								fs.Write(new FSItem('P'){Name = "Abilities[" + i + "]", Hash = ((uint)Abilities[i].GetHashCode()).ToString()});
							}
						}
					} else {
						fs.Write(new FSItem('P'){Name = "Abilities[" + i + "]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E'){Name = "Abilities", FieldID = "67FDB35040031F00"});			
			}
			#endregion 	Abilities Field
			fs.Write(new FSItem('E'){Name = objName, FieldID = objID});
		}
		#endregion 	Save ------------------
		#region 	Load ------------------
		public override void Load(String fileName, ProgressCalc prg = null) {
			if (!File.Exists(fileName)) {
				return;
			}
			byte[] vs = File.ReadAllBytes(fileName);
			using (FileStringLoader sr = new FileStringLoader(vs, prg)) {
				Load(sr);
			}
		}
		public override void LoadStr(String fileName, ProgressCalc prg = null) {
			if (!File.Exists(fileName)) {
				return;
			}
			using (FileStringLoader sr = new FileStringLoader(fileName, prg)) {
				Load(sr);
			}
		}
		/// <summary>
		/// Reads items until the 'E' that closes this object and dispatches on FieldID; items with
		/// unknown IDs are passed over one at a time.
		/// </summary>
		public override void Load(FileStringLoader sr) {
			while(!sr.EndFile) {
				FSItem item = sr.Read();
				if (item.Mode == 'E') {
					break;
				}
				switch(item.FieldID) {
				case "357FA9A67F0609F1":
				{
					FSItem fs = item;
					// The short form carries the value on this item. A long form is skipped by
					// reading forward to the end item with the same FieldID, leaving the field
					// unchanged.
					if (fs.FieldType == "Long") {
						//Short Long ID
						ID = fs.AsLong();
						break;
					}
					//Next Fields
					do {
						fs = sr.Read();
						if (fs.Mode == 'E' && fs.FieldID == "357FA9A67F0609F1") {
							break;
						}
					} while (!sr.EndFile);
				}
					break;
				case "6F7FA9A2B20607D9":
				{
					FSItem fs = item;
					if (fs.FieldType == "Long") {
						//Short Long Name
						Name_TagID = fs.AsLong();
						break;
					}
					//Next Fields
					do {
						fs = sr.Read();
						if (fs.Mode == 'E' && fs.FieldID == "6F7FA9A2B20607D9") {
							break;
						}
					} while (!sr.EndFile);
				}
					break;
				case "17976768E706B668":
				{
					FSItem fs = item;
					if (fs.FieldType == "Long") {
						//Short Long Description
						Description_TagID = fs.AsLong();
						break;
					}
					//Next Fields
					do {
						fs = sr.Read();
						if (fs.Mode == 'E' && fs.FieldID == "17976768E706B668") {
							break;
						}
					} while (!sr.EndFile);
				}
					break;
				case "67FDB35040031F00":
				{
					FSItem fs = item;
					// The element loop runs only when the header matches the saved list and class
					// IDs; otherwise the code below skips the whole block.
					if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "1580C6FF8F171529") {
						fs = sr.Read();
						int count = 0;
						// The item after the header holds the count; if it does not parse, the
						// count is 0 and the list stays empty.
						int.TryParse(fs.Value, out count);
						// Pre-filled with count nulls, so an element that cannot be resolved stays
						// null. For example, "3" gives [null, null, null].
						Abilities = new List<Ability>(new Ability[count]);
						for(int i = 0; i < count; i++) {
							fs = sr.Read();
							if (fs.Mode == 'E' && fs.FieldID == "67FDB35040031F00") {
								break;
							}
							long staticObjID = 0;
							uint hash = 0;
							Ability item0 = null;
							if (!String.IsNullOrEmpty(fs.StaticID) && fs.StaticID != "0") {
								long.TryParse(fs.StaticID, out staticObjID);
							}
							if (staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID)) {
								item0 = (Ability)ClassCreator.StaticObjects[staticObjID];
							} else {
								if (!String.IsNullOrEmpty(fs.Hash) && fs.Hash != "0") {
									uint.TryParse(fs.Hash, out hash);
								}
								if (hash != 0 && sr.Exists(hash)) {
									item0 = (Ability)sr.Objects[hash];
								} else if (fs.Mode != 'P') {
									item0 = new Ability();
									if (hash != 0) {
										// Registered under its hash before loading, so references
										// inside its own body and later hash-only entries resolve
										// to this instance.
										sr.Objects[hash] = item0;
									}
									item0.Load(sr);
								}
							}
							Abilities[i] = item0;
						}
					}
					// If the last item read is not this list's end marker, for example after a
					// header mismatch or a count larger than the entries present, reading
					// continues until that marker.
					if (fs.Mode != 'E' || fs.Mode == 'E' && fs.FieldID != "67FDB35040031F00") {
						do {
							fs = sr.Read();
							if (fs.Mode == 'E' && fs.FieldID == "67FDB35040031F00") {
								break;
							}
						} while (!sr.EndFile);
					}
				}
					break;
				}
			}
		}
		#endregion 	Load ------------------		
		#endregion 	String ----------------
		#region 	Mode load -------------
		#region 	Mode Load
		/// <summary>
		/// Looks for a "ChaosMagic" object in the GString root and applies it only when it has
		/// fields. The root is freed in finally whether or not patching throws.
		/// </summary>
		public override void LoadMod(String data) {
			using (GStringReader fs = new GStringReader(data)) {
				if (fs.RootObject != null) {
					ReadItem sr = fs.RootObject.ReadObject("ChaosMagic");
					try {
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0) {
							LoadMod(sr);
						}
					} catch (Exception e) {
						throw e;
					} finally {
						fs.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Patches this object in place: the scalar fields change only when present, and the other
		/// fields are kept.
		/// </summary>
		public override void LoadMod(ReadItem sr) {
			if (sr == null) {
				return;
			}
			ReadItem item = null;
			#region	ID Field
			if (sr.Exists("ID")) {
				ID = sr.ReadInt64("ID");
			}
			#endregion	ID Field
			#region	Name Field
			if (sr.Exists("Name")) {
				Name_TagID = sr.ReadInt64("Name");
			}
			#endregion	Name Field
			#region	Description Field
			if (sr.Exists("Description")) {
				Description_TagID = sr.ReadInt64("Description");
			}
			#endregion	Description Field
			#region 	Abilities Field
			item = sr.ReadObject("Abilities");
			if (item != null) {
				// Only entries with a nonzero StaticObjectID are handled; entries without one are
				// ignored. A match on an existing ability's Static_ObjectID is patched, and no
				// match adds a new ability.
				foreach(var field in item.Fields)	{
					long staticObjID = 0;
					if (field.Value.Exists("StaticObjectID")) {
						staticObjID = field.Value.ReadInt64("StaticObjectID");
					}
					if (staticObjID != 0) {
						Ability get_item = null;
						foreach(Ability find_item in Abilities) {
							if (find_item.Static_ObjectID == staticObjID) {
								get_item = find_item;
								break;
							}
						}
						if (get_item != null) {
							get_item.LoadMod(field.Value);
						} else {
							// The new ability is loaded, appended and registered in both
							// StaticObjects and AllStaticObjects under the same StaticObjectID, so
							// later ID lookups in any format find it.
							if (sr.Exists("Abilities")) {
								//новый обьект
								get_item = new Ability();
								get_item.LoadMod(field.Value);
								Abilities.Add(get_item);
								if (field.Value.Exists("StaticObjectID")) {
									//новый обьект
									get_item.Ability_ObjectID = field.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[get_item.Ability_ObjectID] = get_item;
									ClassCreator.AllStaticObjects[get_item.Ability_ObjectID] = get_item;
								}
							}
						}
					}
				}
			}
			#endregion 	Abilities Field
		}
		#endregion	Mode Load
		#region 	Init Mode load
		public override void InitMod(String data) {
			using (GStringReader fs = new GStringReader(data)) {
				if (fs.RootObject != null) {
					ReadItem sr = fs.RootObject.ReadObject("ChaosMagic");
					try {
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0) {
							InitMod(sr);
						}
					} catch (Exception e) {
						throw e;
					} finally {
						fs.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Like LoadMod, but it only passes data to abilities already present whose Static_ObjectID
		/// matches; it never adds abilities or changes scalar fields.
		/// </summary>
		public override void InitMod(ReadItem sr) {
			if (sr == null) {
				return;
			}
			ReadItem item = null;
			#region 	Abilities Field
			item = sr.ReadObject("Abilities");
			if (item != null) {
				foreach(var field in item.Fields)	{
					long staticObjID = 0;
					if (field.Value.Exists("StaticObjectID")) {
						staticObjID = field.Value.ReadInt64("StaticObjectID");
					}
					if (staticObjID != 0) {
						Ability get_item = null;
						foreach(Ability find_item in Abilities) {
							if (find_item.Static_ObjectID == staticObjID) {
								get_item = find_item;
								break;
							}
						}
						if (get_item != null) {
							get_item.InitMod(field.Value);
						}
					}
				}
			}
			#endregion 	Abilities Field
		}
		#endregion 	Init Mode load
		#endregion 	Mode load -------------
		#region 	GString ---------------
		public override String Serialize(String tag_name) {
			if (tag_name == "") {tag_name = "ChaosMagic";}
			using (GStringWriter sw = new GStringWriter()) {
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// Writes ClassID, ID and both tag IDs unconditionally, zero included, unlike the text
		/// Save. An empty tag name defaults to "ChaosMagic".
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name) {
			if (tag_name == "") {tag_name = "ChaosMagic";}
			if (sw == null) {
				sw = new GStringWriter();
			}
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 0x37FDB348D7031C12);
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			if (Abilities != null) {
				sw.WriteObject("Abilities");
				sw.WriteField("Count", Abilities.Count);
				for(int i = 0; i < Abilities.Count; i++) {
					// Null elements produce no fields; Deserialize finds neither key for that
					// index and leaves the slot null. For example, with Count 3 and index 1 null,
					// slot 1 reads back null.
					if (Abilities[i] != null) {
						if (Abilities[i].Ability_ObjectID != 0) {
							sw.WriteField("Abilities[" + i + "].ObjectID", Abilities[i].Ability_ObjectID);
						} else {
							// The hash is written for every non-static element, but the nested
							// object only when sw.ObjSet has not seen it, so later owners carry
							// only the hash.
							sw.WriteField("Abilities[" + i + "].Hash", Abilities[i].GetHashCode());
							if (!sw.ObjSet.Contains(Abilities[i].GetHashCode())) {
								Abilities[i].Serialize(sw, "Abilities[" + i + "]");
								sw.ObjSet.Add(Abilities[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Abilities");
			}
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when the root or the tagged object is missing or has no fields. When
		/// ClassID does not match, it returns a fresh object with no fields read.
		/// </summary>
		public static ChaosMagic Deserialize(String data, String tag_name, bool isStatic = false) {
			if (tag_name == "") {tag_name = "ChaosMagic";}
			using (GStringReader fs = new GStringReader(data)) {
				if (fs.RootObject != null) {
					ReadItem sr = fs.RootObject.ReadObject(tag_name);
					try {
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0) {
							ChaosMagic obj = new ChaosMagic();
							if (sr.ReadInt64("ClassID") == 0x37FDB348D7031C12) {
								obj.Deserialize(sr, isStatic);
							}
							return obj;
						}
					} catch (Exception e) {
						throw e;
					} finally {
						fs.RootObject.Free();
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Abilities is reset to an empty list first, so a missing "Abilities" object leaves it
		/// empty rather than keeping old entries.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false) {
			Abilities = new List<Ability>();
			if (sr != null) {
				int abilities_hash = 0;
				long abilities_staticid = 0;
				ReadItem abilities_field = null;
				// With isStatic, the object's StaticObjectID is recorded. It is added to
				// AllStaticObjects only if that ID is not already there, so the first registration
				// wins.
				if (sr.Exists("StaticObjectID") & isStatic) {
					ChaosMagic_ObjectID = sr.ReadInt64("StaticObjectID");
					if (ChaosMagic_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(ChaosMagic_ObjectID)) {
						ClassCreator.AllStaticObjects[ChaosMagic_ObjectID] = this;
					}
				}
				ID = sr.ReadInt64("ID");
				Name_TagID = sr.ReadInt64("Name");
				Description_TagID = sr.ReadInt64("Description");
				abilities_field = sr.ReadObject("Abilities");
				if (abilities_field != null) {
					int count = abilities_field.ReadInt32("Count");
					// Pre-filled with Count nulls; an ObjectID that is zero or not registered
					// leaves its slot null.
					Abilities = new List<Ability>(new Ability[count]);
					for(int i = 0; i < count; i++) {
						if (abilities_field.Exists("Abilities[" + i + "].ObjectID")) {
							abilities_staticid = abilities_field.ReadInt64("Abilities[" + i + "].ObjectID");
							if (abilities_staticid != 0 && ClassCreator.StaticObjects.ContainsKey(abilities_staticid)) {
								Abilities[i] = (Ability)ClassCreator.StaticObjects[abilities_staticid];
							}
						} else if (abilities_field.Exists("Abilities[" + i + "]") || abilities_field.Exists("Abilities[" + i + "].Hash")) {
							abilities_hash = abilities_field.ReadInt32("Abilities[" + i + "].Hash");
							if (abilities_hash != 0 && abilities_field.StringReader.Exists(abilities_hash)) {
								Abilities[i] = (Ability)abilities_field.StringReader.Objects[abilities_hash];
							} else {
								Abilities[i] = new Ability();
								ReadItem rsl_field = abilities_field.ReadObject("Abilities[" + i + "]");
								Abilities[i].Deserialize(rsl_field, isStatic);
								if (abilities_hash != 0) {
									abilities_field.StringReader.Objects[abilities_hash] = Abilities[i];
								}
							}
						}
					}
				}
			}
		}
		#endregion 	GString ---------------
		#endregion 	Serialize methods -----
	}
}
