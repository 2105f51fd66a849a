/*
 * Gives the CampaignLore asset, which holds an ID and two tag IDs (Name and Description), several
 * ways to save and restore itself. These are: list-of-dictionary packing with back-references, a
 * fixed-order binary form, a binary form tagged per field, a text item stream (Save/Load), and
 * tagged string objects (Serialize/Deserialize and mod data). Each pair must write and read the
 * three fields the same way. Static objects registered in ClassCreator are written as a reference
 * instead of their data. A pack pass is marked by Pack_ID, so one object met twice in a pass is
 * stored once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
	public partial class CampaignLore : Asset, IPackable, IClonable
	{
		/// <summary>
		/// Reads one field's value from the reader into the target object; used by the tagged
		/// binary reader.
		/// </summary>
		private delegate void DReadCampaignLoreField(GBufferReader br, CampaignLore obj);
		/// <summary>
		/// Filled once in the static constructor. Each field is registered under two keys, a
		/// numeric data hash and a name-plus-type hash, so a tagged record can be matched by
		/// either.
		/// </summary>
		private static Dictionary<string, DReadCampaignLoreField> ReadField;

		/// <summary>
		/// Hook raised by the parameterless constructor for every new instance, including those
		/// built while unpacking or deserializing.
		/// </summary>
		public static System.Action<CampaignLore> OnObjectCreated;
		/// <summary>
		/// Index of this object's entry in the pack list from the last pack pass, valid only while
		/// Pack_ID equals that pass's ID.
		/// </summary>
		public int Pack_Num = 0;
		public Int64 Pack_ID = 0;

		//--------------
		public Int64 CampaignLore_ObjectID;
		/// <summary>
		/// Non-zero only for objects given a StaticObjectID through Deserialize with isStatic set.
		/// Pack and UnPack use it to reference shared instances instead of copying them.
		/// </summary>
		public override Int64 Static_ObjectID 
		{
			get { return CampaignLore_ObjectID; }
		}

		public override string EditorObjectName
		{ 
			get;
			set; 
		}

		static CampaignLore()
		{
			ReadField = new Dictionary<string, DReadCampaignLoreField>();
			// Each assignment registers the same delegate under both keys. Reading stays in sync
			// with the order of fields in SerializeBinVersionSafe.
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] = delegate(GBufferReader br, CampaignLore obj) 
			{
				obj.ID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] = delegate(GBufferReader br, CampaignLore obj) 
			{
				obj.Name_TagID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] = delegate(GBufferReader br, CampaignLore obj) 
			{
				obj.Description_TagID = br.ReadInt64();
			};
		}

		public CampaignLore()
		{
			// Runs the creation hook only if a subscriber exists.
			if (OnObjectCreated != null) OnObjectCreated(this);
		}

		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list);

		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);

		}

		~CampaignLore()
		{

		}

		/// <summary>
		/// Copies only ID, and does nothing for a null source. The two tag IDs keep their current
		/// values.
		/// </summary>
		public void CopyFrom(CampaignLore obj)
		{
			if (obj == null) return;
			ID = obj.ID;
		}

		/// <summary>
		/// A copy with a fresh ID from Uin.NewUIN and the source's tag IDs. There is no ": this()"
		/// chain, so OnObjectCreated is not raised here. A null source yields an object with
		/// default fields.
		/// </summary>
		public CampaignLore(CampaignLore obj)
		{
			if (obj == null) return;
			ID = Uin.NewUIN;
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
		}

		public override void Clear()
		{
			base.Clear();
		}

		//-------------------------
		public CampaignLore Clone()
		{
			return new CampaignLore(this);
		}

		public object CloneObject()
		{
			return new CampaignLore(this);
		}

		public Asset CloneParent()
		{
			return new CampaignLore(this);
		}
		//--------------

		//-Pack--------------------------------------------------------------------------------
		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
			// Ticks of the current time serve as the ID of this pack pass. Objects stamped with it
			// in Pack_ID are treated as already packed.
			long packID = DateTime.Now.Ticks;
			Pack(list, packID);
			return list;
		}

		/// <summary>
		/// Returns a reference string "CampaignLore#n" and, when needed, appends this object's data
		/// to packList. A registered static object returns "#" plus its 64-bit static ID. An object
		/// already packed in this pass returns its earlier index. Otherwise a new entry is added.
		/// For example, if it lands at index 4 the result is "CampaignLore#4". Values are stored as
		/// strings.
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, Int64 packID)
		{
		    string cName = this.GetType().Name;
	        if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
	        {
	            return cName + "#" + Static_ObjectID;
	        }

		    if (Pack_ID == packID)
		        return cName + "#" + Pack_Num;

			Dictionary<string, object> item = new Dictionary<string, object>();
			int idx = Global.AddItem(packList, item);
			// Stamp before returning, so any later visit in the same pass takes the back-reference
			// branch above.
			Pack_ID = packID;
			Pack_Num = idx;
			item["Pack_Num"] = idx;
			item["ID"] = ID.ToString();
			// The tag ID is written only when the Name property is non-null, and Description
			// likewise. A skipped key leaves the field at its default when unpacked.
			if (Name != null) item["Name"] = Name_TagID.ToString();
			if (Description != null) item["Description"] = Description_TagID.ToString();
			return cName + "#" + idx;
		}

		//----------
		public static CampaignLore UnPackObject(List<Dictionary<string, object>> packList)
		{
			// The root object is always the entry at index 0. An empty list or a null first entry
			// gives null.
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (CampaignLore)UnPack(packList, 0, objList);
			}
			return null;
		}

		/// <summary>
		/// An id with any bit set above the low 32 is looked up as a static object, and null is
		/// returned if it is not registered. A smaller id is an index into packList. An index
		/// already in objList returns that instance. An index past the end gives null.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, Int64 id, Dictionary<int, object> objList)
		{
		    int idx;
		    if ((id >> 32) != 0)
		    {
				if (ClassCreator.StaticObjects.ContainsKey(id)) {
					return ClassCreator.StaticObjects[id];
				}
		    }
		    else
		    {
		        idx = Convert.ToInt32(id);
        
		        object obj;
		        if (objList.TryGetValue(idx, out obj)) return obj;

		        if (idx < packList.Count)
		        {
		            Dictionary<string, object> item = packList[idx];
        
		            CampaignLore newObj = new CampaignLore();
		            // Registered before its fields are read, so later references to the same index
		            // get this instance rather than a second copy.
		            objList[idx] = newObj;
        
		            // Values go through Convert, so both the strings written by Pack and numeric
		            // values are accepted. Missing keys keep the defaults.
		            if (item.TryGetValue("Pack_Num", out obj)) newObj.Pack_Num = Convert.ToInt32(obj);
		            if (item.TryGetValue("ID", out obj)) newObj.ID = Convert.ToInt64(obj);
		            if (item.TryGetValue("Name", out obj)) newObj.Name_TagID = Convert.ToInt64(obj);
		            if (item.TryGetValue("Description", out obj)) newObj.Description_TagID = Convert.ToInt64(obj);
		            return newObj;
		        }
		    }

			return null;
		}

		//-PackBin--------------------------------------------------------------------------------
		public override void SerializeToBinFile(string fileName)
		{
            File.WriteAllBytes(fileName, SerializeBin());
		}

		public override void SerializeToBinFileZip(string fileName)
		{
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		//-------------------------
		public override byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray(); 
			}
		}
		    
		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray()); 
			}
		}

		/// <summary>
		/// A class-name string, then ID, Name_TagID and Description_TagID with no tags.
		/// DeserializeBin(GBufferReader) must read them in exactly this order.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("CampaignLore");
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
		}
		//----------
		// version safe
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		//-------------------------
		public override byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray(); 
			}
		}
		    
		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray()); 
			}
		}

		/// <summary>
		/// Writes the class name, a field count of 3, and then for each field a data hash, a name
		/// hash, a position slot and the value.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("CampaignLore");
			bw.Write(3);
			bw.Write(Utils.GetHash(3854986338613201393, 8)); // DataID
			bw.Write(Utils.GetHash("ID", "long")); // Hash
			// The slot is first written with its own position. After the value is written, the
			// writer seeks back and overwrites the slot with the position just past the value,
			// then returns to the end. A reader that cannot match the field jumps straight to the
			// next record.
			var p = bw.Position; 
			bw.Write(p); 
			bw.Write(ID); 
			var p2 = bw.Position; 
			bw.Position = p; 
			bw.Write(p2); 
			bw.Position = p2; 
			bw.Write(Utils.GetHash(8034326776488789977, 8)); // DataID
			bw.Write(Utils.GetHash("Name", "long")); // Hash
			p = bw.Position; 
			bw.Write(p); 
			bw.Write(Name_TagID); 
			p2 = bw.Position; 
			bw.Position = p; 
			bw.Write(p2); 
			bw.Position = p2; 
			bw.Write(Utils.GetHash(1699941084605888104, 8)); // DataID
			bw.Write(Utils.GetHash("Description", "long")); // Hash
			p = bw.Position; 
			bw.Write(p); 
			bw.Write(Description_TagID); 
			p2 = bw.Position; 
			bw.Position = p; 
			bw.Write(p2); 
			bw.Position = p2; 
		}
		//----------
		public override void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
                DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				// Skips the class-name string that SerializeBin writes ahead of the fields.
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

		public override void DeserializeBin(GBufferReader br)
		{
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
		}

		public static CampaignLore DeserializeObject(byte[] data) 
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		public static CampaignLore DeserializeObject(GBufferReader br)
		{
			CampaignLore res = new CampaignLore();
			res.DeserializeBin(br);
			return res;
		}

		//----------
		// version safe
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			// Returns true on success and false if any read throws. The exception message is
			// logged and the fields read before it keep their new values.
			bool isError = true;
			int cntFields = 0;
			try
			{
				cntFields = br.ReadInt32();
				for(int i = 0; i < cntFields; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch(Exception e)
			{
				isError = false;
				Error.AddError(e.Message);
			}
			return isError;
		}

		/// <summary>
		/// Reads one tagged record. The data hash is tried first and the name hash second. If
		/// neither is known, the reader seeks to the stored position to skip the value, and each
		/// failed lookup is logged.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string dataID = br.ReadString();
			string hashName = br.ReadString();
			int startPos = br.ReadInt32(); // start position
			if (ReadField.ContainsKey(dataID)) 
			{
				ReadField[dataID](br, this);
			}
			else 
			{
				Error.AddError("DeserializeBinVersionSafe: HashID CampaignLore." + hashName + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(hashName))
				{
					ReadField[hashName](br, this);
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName CampaignLore." + hashName + " not found. Goto next field.");
					br.Position = startPos;
				}
			}
		}

		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}

		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				DeserializeBinVersionSafe(br);
			}
		}

		public static CampaignLore DeserializeObjectVersionSafe(byte[] data) 
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				return DeserializeObjectVersionSafe(br);
			}
		}

		public static CampaignLore DeserializeObjectVersionSafe(GBufferReader br)
		{
			CampaignLore res = new CampaignLore();
			res.DeserializeBinVersionSafe(br);
			return res;
		}

		//---Save---------------------------------------------------------------------
		public override void CalcMaxSize(ProgressCalc pc)
		{
			// Adds one unit for the opening item, one for the closing item and one for each
			// non-zero field, matching the items Save writes. For example, with ID and Name set
			// and Description zero, that is two plus two IncMax calls.
			pc.MaxValue ++;
			if (ID != 0) pc.IncMax(1);
			if (Name_TagID != 0) pc.IncMax(1);
			if (Description_TagID != 0) pc.IncMax(1);
			pc.MaxValue ++;
		}

		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);

			byte[] data = null;

			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// The object hash is GetHashCode cast to uint, so it is always written as a
				// non-negative decimal string.
				Save(fs, "CampaignLore", "073B004FA901E8FE", ((uint)GetHashCode()).ToString());
				data = fs.ToArray(); 
			}
			File.WriteAllBytes(fileName, data);
		}

		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);

			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "CampaignLore", "073B004FA901E8FE", ((uint)GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Writes an open item, one 'P' item per non-zero field and an end item. The class and
		/// field IDs must match the cases in Load. Zero fields are left out, so Load leaves them as
		/// they were.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// A non-empty objID also writes the class type and ID. Otherwise only the name, key
			// and hash are written.
			if (objID != "")
				fs.Write(new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "073B004FA901E8FE", FieldID = objID, KeyValue = key, Hash = objHash}); 
			else 
				fs.Write(new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash}); 

			if (ID != 0) fs.Write(new FSItem('P') {Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = "" + (ID)}); 
			if (Name_TagID != 0) fs.Write(new FSItem('P') {Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = "" + (Name_TagID)}); 
			if (Description_TagID != 0) fs.Write(new FSItem('P') {Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = "" + (Description_TagID)}); 
			fs.Write(new FSItem('E') {Name = objName, FieldID = objID}); 
		}

		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader sr = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				{
					Load(sr);
				}
			}
		}

		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader sr = new FileStringLoader(fileName, prg))
				{
					Load(sr);
				}
			}
		}

		/// <summary>
		/// Reads items until an 'E' item or the end of the stream, dispatching on FieldID. Unknown
		/// field IDs are ignored.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem fsi = sr.Read();
				if (fsi.Mode == 'E')
				{
					return;
				}

				switch (fsi.FieldID)
				{
					case "357FA9A67F0609F1": //ID
						{
							FSItem fsi1 = fsi;
							// A Long item sets the field directly.
							if (fsi.FieldType == "Long")
							{
								if (fsi1.Mode == 'E' && fsi1.FieldID == "357FA9A67F0609F1") continue;
								ID = fsi1.AsLong();
							}
							else
							{
								// Any other type is skipped by reading on until the end item
								// carrying this field ID, or the end of the file.
								if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || fsi1.FieldID == "357FA9A67F0609F1")) continue;
								while (true)
								{
									fsi1 = sr.Read();
									if (fsi1.Mode == 'E' && fsi1.FieldID == "357FA9A67F0609F1") break;
									if (sr.EndFile) break;
								}
							}
						}
						break;
					case "6F7FA9A2B20607D9": //Name
						{
							FSItem fsi1 = fsi;
							if (fsi.FieldType == "Long")
							{
								if (fsi1.Mode == 'E' && fsi1.FieldID == "6F7FA9A2B20607D9") continue;
								Name_TagID = fsi1.AsLong();
							}
							else
							{
								if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || fsi1.FieldID == "6F7FA9A2B20607D9")) continue;
								while (true)
								{
									fsi1 = sr.Read();
									if (fsi1.Mode == 'E' && fsi1.FieldID == "6F7FA9A2B20607D9") break;
									if (sr.EndFile) break;
								}
							}
						}
						break;
					case "17976768E706B668": //Description
						{
							FSItem fsi1 = fsi;
							if (fsi.FieldType == "Long")
							{
								// Same as the branches above: a Long value is applied unless the
								// item is this field's own end marker.
								if (fsi1.Mode != 'E' || fsi1.FieldID != "17976768E706B668")
									Description_TagID = fsi1.AsLong();
							}
							else
							{
								// Like the other cases, a non-Long item is skipped until its
								// matching end item or the end of the file.
								if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || fsi1.FieldID == "17976768E706B668")) break;
								while (true)
								{
									fsi1 = sr.Read();
									if (fsi1.Mode == 'E' && fsi1.FieldID == "17976768E706B668") break;
									if (sr.EndFile) break;
								}
							}
						}
						break;
				}
			}
		}

		//-Mod--------------------------------------------------------------------------------
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				// Only a "CampaignLore" object with at least one field is applied. The root is
				// freed in finally whether or not applying throws.
				if (sr.RootObject != null)
				{
					ReadItem rr = sr.RootObject.ReadObject("CampaignLore");
					try
					{
						if (rr != null && rr.Fields != null && rr.Fields.Count > 0)
						{
							LoadMod(rr);
						}
					}
					catch (System.Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Overwrites only the fields present in the mod data, so missing keys keep their current
		/// values.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return;

			if (sr.Exists("ID")) ID = sr.ReadInt64("ID");
			if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");
			if (sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");
		}

		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem rr = sr.RootObject.ReadObject("CampaignLore");
					try
					{
						if (rr != null && rr.Fields != null && rr.Fields.Count > 0)
						{
							InitMod(rr);
						}
					}
					catch (System.Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Checks for null and applies nothing to this object's fields.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null) return;

		}


		//----------------------
		public override string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "CampaignLore";
			using (var gw = new GStringWriter())
			{
				Serialize(gw, tag_name);
				return gw.ToString();
			}
		}
		
		/// <summary>
		/// Writes all three fields even when they are zero, along with a fixed ClassID that
		/// Deserialize checks. An empty tag name falls back to "CampaignLore".
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "CampaignLore";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 521010524029315326);
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null if the tag is missing or has no fields. If the ClassID differs, it still
		/// returns a new instance, with default fields.
		/// </summary>
		public static CampaignLore Deserialize(string data, string tag_name, bool isStatic = false) 
		{
			if (tag_name == "") tag_name = "CampaignLore";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem rr = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (rr != null && rr.Fields != null && rr.Fields.Count > 0)
						{
							CampaignLore res = new CampaignLore(); 
							if (rr.ReadInt64("ClassID") == 521010524029315326) res.Deserialize(rr, isStatic);
							return res;
						}
					}
					catch (System.Exception e)
					{
						throw e;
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
		/// The static ID is read only when isStatic is set. The first object to claim an ID keeps
		/// its entry in AllStaticObjects, and a zero ID is never registered. The three fields are
		/// read whether or not their keys exist.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			if (sr != null) 
			{
					if (sr.Exists("StaticObjectID") && isStatic)
					{
						CampaignLore_ObjectID = sr.ReadInt64("StaticObjectID");
						if (CampaignLore_ObjectID != 0&& !ClassCreator.AllStaticObjects.ContainsKey(CampaignLore_ObjectID))  ClassCreator.AllStaticObjects[CampaignLore_ObjectID] = this; 
					}
					ID = sr.ReadInt64("ID");
					Name_TagID = sr.ReadInt64("Name");
					Description_TagID = sr.ReadInt64("Description");
			}
		}
	}
}
