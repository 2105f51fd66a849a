/*
 * Stores one encounter attack (an ID, a preparation time, a chance and a `SpellType` reference)
 * and moves it through several formats. The formats are a dictionary pack list, a fixed-order
 * binary stream, a tagged "version safe" binary stream, an item-based file format (`Save`/`Load`),
 * a tagged text format (`Serialize`/`Deserialize`) and mod overlays. Every format writes `Spell`
 * in one of three ways: as a static object ID, as a back-reference to an object already written in
 * the same pass, or inline the first time it is met. Each reader keeps a lookup of objects already
 * read, so a shared `Spell` comes back as one instance. The reader side must resolve IDs against
 * the same `ClassCreator.StaticObjects` registry the writer consulted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
namespace LogicEngine
{
	public class EncounterAttack : BaseObject, IPackable, IClonable
	{
		/// <summary>
		/// Hook raised from the parameterless constructor for every new instance, so listeners can
		/// observe objects created during any of the load paths.
		/// </summary>
		public static System.Action<EncounterAttack> OnObjectCreated;
		/// <summary>
		/// Index of this object's dictionary in the pack list from the most recent `Pack` pass;
		/// only meaningful while `Pack_ID` matches that pass.
		/// </summary>
		public int Pack_Num;
		/// <summary>
		/// Marks which `Pack` pass last wrote this object, letting a repeated visit in the same
		/// pass return a reference instead of packing again.
		/// </summary>
		public long Pack_ID;
		/// <summary>
		/// Static registry ID, set by `Deserialize` when loading with `isStatic`; `Pack` uses it
		/// (through `Static_ObjectID`) to emit a reference instead of data.
		/// </summary>
		public long EncounterAttack_ObjectID;
		/// <summary>
		/// Field readers for the version-safe stream, keyed by field hash; each field is registered
		/// under two keys, the hash-ID form and the hash-name form, so
		/// `DeserializeFieldVersionSafe` can match either. The `Spell` reader decodes a marker: -1
		/// means null, -2 means an Int64 static ID follows, a known ID reuses the object already
		/// read, and otherwise a type name follows and the new object is registered before its own
		/// fields are read.
		/// </summary>
		static Dictionary<string, DReadEncounterAttackField> ReadField = new Dictionary<string, DReadEncounterAttackField>()
		{
			[Utils.GetHash("ID", "long")] = (br,obj)=>{obj.ID = br.ReadInt64();},
			[Utils.GetHash(3567536618255688389L, 8L)] = (br,obj)=>{obj.ID = br.ReadInt64();},
			[Utils.GetHash("PreparationTime", "int")] = (br,obj)=>{obj.PreparationTime = br.ReadInt32();},
			[Utils.GetHash(3855346902040477731L, 1L)] = (br,obj)=>{obj.PreparationTime = br.ReadInt32();},
			[Utils.GetHash("Chance", "int")] = (br,obj)=>{obj.Chance = br.ReadInt32();},
			[Utils.GetHash(2846484884363504727L, 1L)] = (br,obj)=>{obj.Chance = br.ReadInt32();},
			[Utils.GetHash("Spell", "SpellType")] = (br,obj)=>{int id = 0;id = br.ReadInt32();if(id == -1){obj.Spell = null;}else if(id == -2){long static_id = br.ReadInt64();if(static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)){obj.Spell = (SpellType)ClassCreator.StaticObjects[static_id];}else{obj.Spell= null;}}else if(br.ContainReadObject(id)){obj.Spell = (SpellType)br.GetReadObject(id);}else{obj.Spell = ClassCreator.Create(br.ReadString()) as SpellType;if(obj.Spell != null){br.AddToReadObject(id, obj.Spell);obj.Spell.DeserializeBinVersionSafe(br);}}},
			[Utils.GetHash(2702431191294194197L, 7313750913502808668L)] = (br,obj)=>{int id = 0;id = br.ReadInt32();if(id == -1){obj.Spell = null;}else if(id == -2){long static_id = br.ReadInt64();if(static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)){obj.Spell = (SpellType)ClassCreator.StaticObjects[static_id];}else{obj.Spell= null;}}else if(br.ContainReadObject(id)){obj.Spell = (SpellType)br.GetReadObject(id);}else{obj.Spell = ClassCreator.Create(br.ReadString()) as SpellType;if(obj.Spell != null){br.AddToReadObject(id, obj.Spell);obj.Spell.DeserializeBinVersionSafe(br);}}},
		};
		public SpellType Spell = null;
		public int PreparationTime = 1;
		public int Chance = 50;
		public override string ToString()
		{
			return string.Format("{0}", Spell);
		}
		public override string EditorObjectName { get; set; } = "";
		public override long Static_ObjectID { get { return EncounterAttack_ObjectID; } } 
		/// <summary>
		/// Raising the hook here means it fires before any fields are filled by the unpack and
		/// deserialize paths that construct through this constructor.
		/// </summary>
		public EncounterAttack()
		{
			if(OnObjectCreated != null)
			{
				OnObjectCreated(this);
			}
		}
		/// <summary>
		/// Passes `false` instead of `goInDeep`, so the base never descends into nested objects
		/// from this type.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		~EncounterAttack()
		{
		}
		/// <summary>
		/// Copies every field including `ID`, and shares the same `Spell` instance rather than
		/// copying it.
		/// </summary>
		public void CopyFrom(EncounterAttack obj)
		{
			if(obj == null) return;
		ID = obj.ID;
			PreparationTime = obj.PreparationTime;
			Chance = obj.Chance;
			Spell = obj.Spell;
		}
		/// <summary>
		/// Copy constructor used by all three clone methods. It assigns a fresh ID from
		/// `Uin.NewUIN` instead of copying the source ID, and the resulting clone shares the
		/// source's `Spell` reference.
		/// </summary>
		public EncounterAttack(EncounterAttack obj)
		{
			// A null source leaves the defaults but still skips the new ID, so `ID` stays at its
			// base default.
			if(obj == null) return;
		ID = Uin.NewUIN;
			PreparationTime = obj.PreparationTime;
			Chance = obj.Chance;
			if(obj.Spell != null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.Spell.Static_ObjectID)) { Spell = obj.Spell;}
				else Spell = obj.Spell;
			}
			else Spell = null;
		}

		/// <summary>
		/// Also clears the referenced `Spell`, which may be shared with other attacks or be a
		/// static object.
		/// </summary>
		public override void Clear()
		{
			PreparationTime = 0;
			Chance = 0;
			if(Spell != null) Spell.Clear();
			base.Clear();
		}
		public EncounterAttack Clone()
		{
			return new EncounterAttack(this);
		}
		public object CloneObject()
		{
			return new EncounterAttack(this);
		}
		public BaseObject CloneParent()
		{
			return new EncounterAttack(this);
		}
		/// <summary>
		/// Each call uses the current tick count as a pass ID, so objects marked by an earlier pass
		/// are packed again rather than treated as already visited.
		/// </summary>
		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			long packId = DateTime.Now.Ticks;
			Pack(packList, packId);
			return packList;
		}
		/// <summary>
		/// Returns "TypeName#n" so that parents can store a reference string. If the object is
		/// registered as static, n is its static ID; if it was already packed in this pass, n is
		/// its existing list index; otherwise it is a new index such as "EncounterAttack#0" for the
		/// root.
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string TypeName = this.GetType().Name;
			if(this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID))
			{
				return $"{TypeName}#{this.Static_ObjectID}";
			}
			// Second visit within the same pass: reuse the earlier slot, which also stops
			// recursion on cycles.
			if(Pack_ID == packID)
			{
				return $"{TypeName}#{Pack_Num}";
			}
			Dictionary<string, object> d = new Dictionary<string, object>();
			// The dictionary is added and this object is marked before `Spell` is packed, so a
			// cycle back to this object hits the check above.
			int n = Global.AddItem(packList, d);
			Pack_ID = packID;
			Pack_Num = n;
			d["Pack_Num"] = n;
			// Zero IDs are omitted; `UnPack` then leaves `ID` at its default.
			if(ID != 0) d["ID"] = ID.ToString();
			d["PreparationTime"] = PreparationTime;
			d["Chance"] = Chance;
			if(Spell != null)
			{
				d["Spell"] = Spell.Pack(packList, packID);
			}
			return $"{TypeName}#{n}";
		}
		/// <summary>
		/// The root object always sits at index 0 because it is the first item `Pack` adds.
		/// </summary>
		public static EncounterAttack UnPackObject(List<Dictionary<string, object>> packList)
		{
			if(packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (EncounterAttack)UnPack(packList, 0, objList);
			}
			return null;
		}
		/// <summary>
		/// An `id` with any bits set above the low 32 is a static object ID looked up in the
		/// registry; otherwise it is an index into `packList`. An out-of-range index or an
		/// unregistered static ID returns null.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if((id >> 32) != 0)
			{
				if(ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
			}
			else {
				object o ;
				int intId = (int)id;
				if(objList.TryGetValue(intId, out o)) return o;
				if(intId < packList.Count)
				{
					Dictionary<string, object> d = packList[intId];
					LogicEngine.EncounterAttack t = new EncounterAttack();
					// Caching the instance before reading fields lets a nested `Spell` that refers
					// back to this index receive this same object.
					objList[intId] = t;
					if(d.TryGetValue("Pack_Num", out o)) t.Pack_Num = Convert.ToInt32(o);
					if(d.TryGetValue("ID", out o)) t.ID = Convert.ToInt64(o);
				if(d.TryGetValue("PreparationTime", out o)) t.PreparationTime = Convert.ToInt32(o);
				if(d.TryGetValue("Chance", out o)) t.Chance = Convert.ToInt32(o);
					// `ClassCreator.UnPack` resolves the stored "TypeName#n" value and shares
					// `objList`, so references across types resolve to the same instances.
					if(d.TryGetValue("Spell", out o)) t.Spell = (LogicEngine.SpellType)ClassCreator.UnPack(o, packList, objList);
					return t;
				}
			}
			return null;
		}
		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		public override byte[] SerializeBin()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinZip()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Fixed layout: type name, ID (Int64), PreparationTime, Chance, then the `Spell` marker.
		/// `DeserializeBin(GBufferReader)` reads the same order after the caller has consumed the
		/// type name, so any change must be made to both together.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("EncounterAttack");
			bw.Write(ID);
			bw.Write(PreparationTime);
			bw.Write(Chance);
			if(Spell == null) bw.Write((int)-1);
			else if(Spell.Static_ObjectID != 0){ bw.Write((int)-2); bw.Write(Spell.Static_ObjectID);}
			else
			{
				// Marker for a non-static spell is its `HashID`; its body is written only the
				// first time that ID appears in this writer, and later occurrences are bare
				// references.
				int objHashID = Spell.HashID;
				bw.Write(objHashID);
				if(!bw.ContainSavedObject(objHashID)) {bw.AddToSaveObject(objHashID);Spell.SerializeBin(bw);}
			}
		}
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
			using(GBufferWriter bw = new GBufferWriter())
			{
				this.SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinVersionSafeZip()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				this.SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Writes the type name and a field count, then four tagged fields. Each field is written
		/// as a hash ID, a hash name, an int placeholder, the value, and then the placeholder
		/// patched with the absolute end position of the field. For example, if the placeholder
		/// sits at position 40 and the value ends at 52, then 52 is written at 40 and writing
		/// resumes at 52.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("EncounterAttack");
			// Must equal the number of tagged fields written below; the reader loops exactly this
			// many times.
			bw.Write(4); //fields count
			bw.Write(Utils.GetHash(3567536618255688389L, 8L));
			bw.Write(Utils.GetHash("ID", "long"));
			{
				int bwSize = bw.Position;
				bw.Write(bwSize); //field end placeholder
				bw.Write(ID);
				int bwPos = bw.Position;
				bw.Position = bwSize;
				bw.Write(bwPos); //save field end
				bw.Position = bwPos; //restore position
			}
			bw.Write(Utils.GetHash(3855346902040477731L, 1L));
			bw.Write(Utils.GetHash("PreparationTime", "int"));
			{
				int bwSize = bw.Position;
				bw.Write(bwSize); //field end placeholder
				bw.Write(PreparationTime);
				int bwPos = bw.Position;
				bw.Position = bwSize;
				bw.Write(bwPos); //save field end
				bw.Position = bwPos; //restore position
			}
			bw.Write(Utils.GetHash(2846484884363504727L, 1L));
			bw.Write(Utils.GetHash("Chance", "int"));
			{
				int bwSize = bw.Position;
				bw.Write(bwSize); //field end placeholder
				bw.Write(Chance);
				int bwPos = bw.Position;
				bw.Position = bwSize;
				bw.Write(bwPos); //save field end
				bw.Position = bwPos; //restore position
			}
			bw.Write(Utils.GetHash(2702431191294194197L, 7313750913502808668L));
			bw.Write(Utils.GetHash("Spell", "SpellType"));
			{
				int bwSize = bw.Position;
				bw.Write(bwSize); //field end placeholder
				// Same three-way `Spell` marker as the plain stream, but the nested body uses the
				// version-safe format so the `ReadField` entry can read it.
				if(Spell == null) bw.Write((int)-1);
				else if(Spell.Static_ObjectID != 0){ bw.Write((int)-2); bw.Write(Spell.Static_ObjectID);}
				else
				{
					int objHashID = Spell.HashID;
					bw.Write(objHashID);
					if(!bw.ContainSavedObject(objHashID)) {bw.AddToSaveObject(objHashID);Spell.SerializeBinVersionSafe(bw);}
				}
				int bwPos = bw.Position;
				bw.Position = bwSize;
				bw.Write(bwPos); //save field end
				bw.Position = bwPos; //restore position
			}
		}
		public override void DeserializeFromBinFile(string fileName)
		{
			if(File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if(File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		/// <summary>
		/// Skips the leading type name written by `SerializeBin` before reading fields.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public override void DeserializeBin(GBufferReader br)
		{
			int objId = 0;
			ID = br.ReadInt64();
			PreparationTime = br.ReadInt32();
			Chance = br.ReadInt32();
			// The marker value decides how `Spell` is restored: -1 gives null, -2 reads a static
			// ID (unknown IDs give null), a previously read ID reuses that object, and any other
			// value is followed by a type name for a new object.
			objId = br.ReadInt32();
			if(objId == -1){Spell = null;}
			else if(objId == -2)
			{
				long bw_static_id = br.ReadInt64();
				if(bw_static_id != 0 && ClassCreator.StaticObjects.ContainsKey(bw_static_id)){Spell = (SpellType)ClassCreator.StaticObjects[bw_static_id];}
				else{Spell = null;}
			}
			else if(br.ContainReadObject(objId)){Spell = (SpellType)br.GetReadObject(objId);}
			else
			{
				Spell = ClassCreator.Create(br.ReadString()) as SpellType;
				// Registered before reading its fields so a back-reference inside the spell's data
				// resolves to this instance.
				if(Spell != null){br.AddToReadObject(objId, Spell);
				Spell.DeserializeBin(br);}
			}
		}
		public static EncounterAttack DeserializeObject(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		public static EncounterAttack DeserializeObject(GBufferReader br)
		{
			EncounterAttack t = new EncounterAttack();
			t.DeserializeBin(br);
			return t;
		}
		/// <summary>
		/// Reads the field count and then that many tagged fields. Any exception stops reading, is
		/// logged through `Error.AddError` and gives `false`; fields already read stay assigned.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				int countFields = br.ReadInt32();
				for(int i = 0; i < countFields; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception ex)
			{
				result = false;
				Error.AddError(ex.Message);
			}
			return result;
		}
		/// <summary>
		/// Looks the field up by hash ID and then by hash name, logging each miss. If both miss, it
		/// jumps to the stored end position (an absolute offset, despite its name), so that fields
		/// unknown to this type are skipped without desynchronising the stream.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashIDStr = br.ReadString();
			string hashNameStr = br.ReadString();
			int fieldSize = br.ReadInt32();
			if(ReadField.ContainsKey(hashIDStr)){ReadField[hashIDStr](br, this); return;}
			Error.AddError("DeserializeBinVersionSafe: HashID EncounterAttack." + hashNameStr + " not found. Try load by hashName...");
			if(ReadField.ContainsKey(hashNameStr)){ReadField[hashNameStr](br, this); return;}
			Error.AddError("DeserializeBinVersionSafe: HashName EncounterAttack." + hashNameStr + " not found. Goto next field.");
			br.Position = fieldSize;
		}
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if(File.Exists(fileName))
			{
				this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if(File.Exists(fileName))
			{
				this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public static EncounterAttack DeserializeObjectVersionSafe(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static EncounterAttack DeserializeObjectVersionSafe(GBufferReader br)
		{
			EncounterAttack t = new EncounterAttack();
			t.DeserializeBinVersionSafe(br);
			return t;
		}
		/// <summary>
		/// Predicts the number of progress steps `Save` will report: one for the object start, one
		/// per non-zero scalar, one for a static or repeated `Spell` (or the spell's own count on
		/// first sight), and one for the end. For example, ID 5, PreparationTime 1, Chance 50 and
		/// no spell add up to 5.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if(ID != 0) pc.IncMax(1);
			if(PreparationTime != 0) pc.IncMax(1);
			if(Chance != 0) pc.IncMax(1);
			if(Spell != null)
			{
				if(Spell.SpellType_ObjectID != 0) pc.IncMax(1);
				else if(!pc.ObjSet.Contains(Spell.GetHashCode()))
				{
					// Marking the spell before recursing stops a cycle from counting it twice; the
					// same hash set logic is used by `Save`.
					pc.ObjSet.Add(Spell.GetHashCode());
					Spell.CalcMaxSize(pc);
				}
				else pc.IncMax(1);
			}
			pc.MaxValue++;
		}
		public override void  Save(string fileName, ProgressCalc prg = null)
		{
			if(prg != null) { CalcMaxSize(prg); }
			byte[] _data = null;
			using(FileStringSaver fs = new FileStringSaver(prg))
			{
				// The object name and class ID identify the root record; its hash comes from
				// `GetHashCode`, as do the hashes for nested spells.
				Save(fs, "EncounterAttack", "3F80F172A90677B3", ((uint)this.GetHashCode()).ToString());
				_data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, _data);
		}
		public override void  SaveStr(string fileName, ProgressCalc prg = null)
		{
			if(prg != null) { CalcMaxSize(prg); }
			using(FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "EncounterAttack", "3F80F172A90677B3", ((uint)this.GetHashCode()).ToString());
			}
		}
		/// <summary>
		/// Writes an 'O' start item, a 'P' item for each non-zero scalar, the spell, and an 'E' end
		/// item whose `FieldID` matches `objID`. The reader uses that end item to know where this
		/// object stops.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if(objID != "")
			{
				fs.Write(new FSItem('O'){Name = objName, FieldType = "Class", ClassID = "3F80F172A90677B3", FieldID = objID, KeyValue = key, Hash = objHash});
			}
			else
			{
				fs.Write(new FSItem('O'){Name = objName, KeyValue = key, Hash = objHash});
			}
			if(ID != 0) fs.Write(new FSItem('P'){Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString()});
			if(PreparationTime != 0) fs.Write(new FSItem('P'){Name = "PreparationTime", FieldType = "Int", FieldID = "3580F194B6068023", Value = PreparationTime.ToString()});
			if(Chance != 0) fs.Write(new FSItem('P'){Name = "Chance", FieldType = "Int", FieldID = "2780BEEBC7016C57", Value = Chance.ToString()});
			if(Spell != null)
			{
				// A static spell is saved only as its static ID. A spell seen for the first time
				// in this saver is nested in full under the field ID. A repeat is written as a 'P'
				// item carrying only its hash.
				if(Spell.SpellType_ObjectID != 0) fs.Write(new FSItem('P'){Name = "Spell", ClassID = "657FA9B4B7060A5C", FieldType = "Class", FieldID = "2580F6D9B306B215", StaticID = Spell.SpellType_ObjectID.ToString()});
				else if(!fs.ObjSet.Contains(Spell.GetHashCode())){fs.ObjSet.Add(Spell.GetHashCode());Spell.Save(fs, "Spell", "2580F6D9B306B215", ((uint)Spell.GetHashCode()).ToString());}
				else fs.Write(new FSItem('P'){Name = "Spell", Hash = ((uint)Spell.GetHashCode()).ToString(), ClassID = "657FA9B4B7060A5C", FieldType = "Class", FieldID = "2580F6D9B306B215"});
			}
			fs.Write(new FSItem('E'){Name = objName, FieldID = objID});
		}
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if(File.Exists(fileName))
			{
				using(var fr = new FileStringLoader(File.ReadAllBytes(fileName), prg)) { Load(fr); }
			}
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if(File.Exists(fileName))
			{
				using(var fr = new FileStringLoader(fileName, prg)) { Load(fr); }
			}
		}
		/// <summary>
		/// Reads items until an 'E' item or the end of the file, and dispatches on `FieldID`;
		/// unknown IDs are ignored. If the stored type does not match the expected one, the loop
		/// reads ahead until the end item carrying the same field ID, so that a nested block is
		/// skipped as a whole.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while(!sr.EndFile)
			{
				FSItem item = sr.Read();
				if(item.Mode == 'E') return;
				switch(item.FieldID)
				{
					case "31826FA7165422C5":
						{
							if(item.FieldType == "Long")
							{
								if(item.Mode == 'E' && item.FieldID == "31826FA7165422C5") break;
									ID = item.AsLong();
							}
							else
							{
								if(item.Mode == 'E' && (item.Mode != 'E' || item.FieldID == "31826FA7165422C5")) break;
								do
								{
									item = sr.Read();
									if(item.Mode == 'E' && item.FieldID == "31826FA7165422C5") break;
								}while(!sr.EndFile);
							}
						}
						break;
					case "3580F194B6068023":
						{
							if(item.FieldType == "Int")
							{
								if(item.Mode == 'E' && item.FieldID == "3580F194B6068023") break;
									PreparationTime = item.AsInt();
							}
							else
							{
								if(item.Mode == 'E' && (item.Mode != 'E' || item.FieldID == "3580F194B6068023")) break;
								do
								{
									item = sr.Read();
									if(item.Mode == 'E' && item.FieldID == "3580F194B6068023") break;
								}while(!sr.EndFile);
							}
						}
						break;
					case "2780BEEBC7016C57":
						{
							if(item.FieldType == "Int")
							{
								if(item.Mode == 'E' && item.FieldID == "2780BEEBC7016C57") break;
									Chance = item.AsInt();
							}
							else
							{
								if(item.Mode == 'E' && (item.Mode != 'E' || item.FieldID == "2780BEEBC7016C57")) break;
								do
								{
									item = sr.Read();
									if(item.Mode == 'E' && item.FieldID == "2780BEEBC7016C57") break;
								}while(!sr.EndFile);
							}
						}
						break;
					case "2580F6D9B306B215":
						{
							if(item.FieldType == "Class" && item.ClassID == "657FA9B4B7060A5C")
							{
								if(!(item.Mode == 'E' && item.FieldID == "2580F6D9B306B215"))
								{
									long bl_static_id = 0;
									UInt32 bw_Hash = 0;
									LogicEngine.SpellType TypeField = null;
									// The static ID is tried first, then the hash against objects
									// already loaded by this reader. Only a non-'P' item (a nested
									// block) creates a new spell, since a 'P' item carries no
									// body.
									if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") { long.TryParse(item.StaticID, out bl_static_id); }
									if(bl_static_id != 0 && ClassCreator.StaticObjects.ContainsKey(bl_static_id)) { TypeField = (LogicEngine.SpellType)ClassCreator.StaticObjects[bl_static_id]; }
									else
									{
										if(!string.IsNullOrEmpty(item.Hash) && item.Hash != "0"){UInt32.TryParse(item.Hash, out bw_Hash);}
										if(bw_Hash != 0 && sr.Exists(bw_Hash)) { TypeField = (LogicEngine.SpellType)sr.Objects[bw_Hash]; }
										else if(item.Mode != 'P')
										{
											TypeField = new LogicEngine.SpellType();
											// Registered under its hash before loading, so later
											// 'P' references with the same hash resolve to this
											// instance.
											if(bw_Hash != 0){sr.Objects[bw_Hash] = TypeField;}
											TypeField.Load(sr);
										}
									}
									Spell = TypeField;
								}
							}
							else
							{
								if(item.Mode == 'E' && (item.Mode != 'E' || item.FieldID == "2580F6D9B306B215")) break;
								do
								{
									item = sr.Read();
									if(item.Mode == 'E' && item.FieldID == "2580F6D9B306B215") break;
								}while(!sr.EndFile);
							}
						}
						break;
					default: continue;
				}
			}
		}
		/// <summary>
		/// Finds the "EncounterAttack" object in the mod text and applies it only when it has at
		/// least one field; the root reader is freed in every case.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					ReadItem RO = sr.RootObject.ReadObject("EncounterAttack");
					try
					{
						if(RO != null && RO.Fields != null && RO.Fields.Count > 0) LoadMod(RO);
					}
					catch(Exception ex)
					{
						throw ex;
					}
					finally{sr.RootObject.Free();}
				}
			}
		}
		/// <summary>
		/// Overlay: only fields present in the data change, others keep their current values. A
		/// `ValueID` under `Spell` replaces the reference from `AllStaticObjects`; without it, the
		/// existing spell (if any) is modified in place.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if(sr == null) return;
			long bl_static_id = 0;
			ReadItem O = null;
			if(sr.Exists("ID")) ID = sr.ReadInt64("ID");
			if(sr.Exists("PreparationTime")) PreparationTime = sr.ReadInt32("PreparationTime");
			if(sr.Exists("Chance")) Chance = sr.ReadInt32("Chance");
			if(sr.Exists("Spell"))
			{
				O = sr.ReadObject("Spell");
				if(O != null)
				{
					if(O.Exists("ValueID"))
					{
						bl_static_id = O.ReadInt64("ValueID");
						if(bl_static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(bl_static_id))
						{
							Spell = (LogicEngine.SpellType)ClassCreator.AllStaticObjects[bl_static_id];
						}
					}
					else
					{
						if(Spell != null) Spell.LoadMod(O);
					}
				}
			}
		}
		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					ReadItem RO = sr.RootObject.ReadObject("EncounterAttack");
					try
					{
						if(RO != null && RO.Fields != null && RO.Fields.Count > 0) InitMod(RO);
					}
					catch(Exception ex)
					{
						throw ex;
					}
					finally{sr.RootObject.Free();}
				}
			}
		}
		/// <summary>
		/// Unlike `LoadMod`, only re-links `Spell` to a static object by `ValueID` and leaves the
		/// scalar fields untouched.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if(sr == null) return;
			long bl_static_id = 0;
			ReadItem O = null;
			if(sr.Exists("Spell"))
			{
				O = sr.ReadObject("Spell");
				if(O != null)
				{
					if(O.Exists("ValueID"))
					{
						bl_static_id = O.ReadInt64("ValueID");
						if(bl_static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(bl_static_id))
						{
							Spell = (LogicEngine.SpellType)ClassCreator.AllStaticObjects[bl_static_id];
						}
					}
				}
			}
		}
	/// <summary>
	/// Signature of the `ReadField` entries: read one field's value from the stream into the given
	/// object.
	/// </summary>
	delegate void DReadEncounterAttackField(GBufferReader br, EncounterAttack obj);
		public override string Serialize(string tag_name)
		{
			if(tag_name == "") tag_name = "EncounterAttack";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// Writes `ClassID` first because `Deserialize` checks it before reading fields. A static
		/// spell is written by object ID; otherwise its hash is written, and the body is nested
		/// only the first time the hash appears in this writer.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if(tag_name == "") tag_name = "EncounterAttack";
			if(sw == null) { sw = new GStringWriter(); }
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 4575922696172763059L);
			sw.WriteField("ID", ID);
			sw.WriteField("PreparationTime", PreparationTime);
			sw.WriteField("Chance", Chance);
			if(Spell != null)
			{
				if(Spell.SpellType_ObjectID != 0) sw.WriteField("Spell.ObjectID", Spell.SpellType_ObjectID);
				else
				{
					sw.WriteField("Spell.Hash", Spell.GetHashCode());
					if(!sw.ObjSet.Contains(Spell.GetHashCode())){Spell.Serialize(sw, "Spell");sw.ObjSet.Add(Spell.GetHashCode());}
				}
			}
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// An empty tag defaults to the type name. Returns null when the tag is missing or empty.
		/// When `ClassID` does not match, it returns a new object with default fields.
		/// </summary>
		public static EncounterAttack Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if(tag_name == "") tag_name = "EncounterAttack";
			EncounterAttack item = null;
			using (GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					ReadItem RO = sr.RootObject.ReadObject(tag_name);
					try
					{
						if(RO != null && RO.Fields != null && RO.Fields.Count > 0)
						{
							item = new EncounterAttack();
							if(RO.ReadInt64("ClassID") == 4575922696172763059L) item.Deserialize(RO, isStatic);
						}
					}
					catch(Exception ex)
					{
						throw ex;
					}
					finally{sr.RootObject.Free();}
				}
			}
			return item;
		}
		/// <summary>
		/// Resets `Spell` first, so data without a spell entry leaves it null. With `isStatic`,
		/// this object is registered under its `StaticObjectID` unless that ID is already taken.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Spell = null;
			if(sr != null)
			{
				int bw_Hash = 0;
				long bl_static_id = 0;
				if(sr.Exists("StaticObjectID") && isStatic)
				{
					EncounterAttack_ObjectID = sr.ReadInt64("StaticObjectID");
					if(EncounterAttack_ObjectID != 0)
					{
					if(!ClassCreator.AllStaticObjects.ContainsKey(EncounterAttack_ObjectID)) { ClassCreator.AllStaticObjects[EncounterAttack_ObjectID] = this;}
					}
				}
				// These reads are not guarded by `Exists`, unlike the ones in `LoadMod`.
				ID = sr.ReadInt64("ID");
				PreparationTime = sr.ReadInt32("PreparationTime");
				Chance = sr.ReadInt32("Chance");
				if(sr.Exists("Spell.ObjectID"))
				{
					bl_static_id = sr.ReadInt64(("Spell.ObjectID"));
					if(bl_static_id != 0 && ClassCreator.StaticObjects.ContainsKey(bl_static_id))
					{
						Spell = (LogicEngine.SpellType)ClassCreator.StaticObjects[bl_static_id];
						return;
					}
				}
				else if(sr.Exists("Spell") || sr.Exists("Spell.Hash"))
				{
					// A non-zero hash already known to the reader reuses that spell; otherwise a
					// new spell is read from the nested "Spell" object and registered under its
					// hash for later references.
					bw_Hash = sr.ReadInt32("Spell.Hash");
					if(bw_Hash != 0 && sr.StringReader.Exists(bw_Hash)) { Spell = (LogicEngine.SpellType)sr.StringReader.Objects[bw_Hash]; }
					else
					{
						Spell = new LogicEngine.SpellType();
						ReadItem subsr = sr.ReadObject("Spell");
						Spell.Deserialize(subsr, isStatic);
						if(bw_Hash != 0) {sr.StringReader.Objects[bw_Hash] = Spell;}
					}
				}
			}
		}
	}
}
