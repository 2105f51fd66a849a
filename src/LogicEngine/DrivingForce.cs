/*
 * Stores a DrivingForce asset as three long values (ID, Name_TagID, Description_TagID) and
 * converts them to and from five formats: a packed list of string-keyed dictionaries, plain
 * binary, version-safe tagged binary, an FSItem stream used by Save and Load, and a tagged string
 * format used by Serialize and by the mod loaders. Each format has a writer and a matching reader
 * that must keep the same field order or keys. Packing uses the per-instance Pack_ID and Pack_Num
 * to reuse an entry, and it consults ClassCreator's static-object tables. Version-safe reading
 * dispatches through the shared static ReadField table.
 */
#pragma warning disable 0219, 0162, 1591

using System;
using System.IO;
using UnityEngine;

using System.Collections.Generic;



using LogicEngine;


namespace LogicEngine{
	public class DrivingForce: Asset, IPackable, IClonable   {

		/// <summary>
		/// Pack_ID records the last pack pass that wrote this object, and Pack_Num records the list
		/// index it got in that pass. Together they let Pack return a reference string instead of
		/// writing a second entry.
		/// </summary>
		public int Pack_Num = 0;
		public long Pack_ID = 0;

		/// <summary>
		/// Raised only by the parameterless constructor. Every UnPack, Deserialize and
		/// DeserializeObject path goes through that constructor, but the copy constructor does not.
		/// </summary>
		public static System.Action<DrivingForce> OnObjectCreated;
	
		public long DrivingForce_ObjectID = 0;
		/// <summary>
		/// A nonzero value that is also a key in ClassCreator.StaticObjects makes Pack emit a
		/// "DrivingForce#id" reference instead of the fields.
		/// </summary>
		public override long Static_ObjectID
		{
			get{ return(DrivingForce_ObjectID); }
		}
	




		public DrivingForce() : base()   {

			if(OnObjectCreated!=null)
				OnObjectCreated(this);
				}

		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		/// <summary>
		/// Mirrors what Save writes. One step is counted for the opening 'O' item, one for the
		/// closing 'E' item, and one IncMax for each nonzero field. For example, ID=5 with both
		/// tags zero adds 2 to MaxValue and calls IncMax once.
		/// </summary>
		override public void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue ++;
			if(ID!=0)
				pc.IncMax();
			if(Name_TagID!=0)
				pc.IncMax();
			if(Description_TagID!=0)
				pc.IncMax();
			pc.MaxValue ++;
		}
		~DrivingForce()   {
		}
	
		
		public void CopyFrom(DrivingForce obj)
		{
			if(obj == null)
				return;
			ID = obj.ID;
			
   			}
		/// <summary>
		/// Gives the copy a fresh ID from Uin.NewUIN and copies only the two tag ids. Because this
		/// constructor has no this() initializer, OnObjectCreated is not raised for copies.
		/// </summary>
		public DrivingForce(DrivingForce obj)
		{
			if(obj == null)
				return;
			ID = Uin.NewUIN;
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
			}
		override public void Clear()
		{
			base.Clear();
		}
		
		/// <summary>
		/// Clone, CloneObject and CloneParent all go through the copy constructor, so each returns
		/// a new instance with a new ID.
		/// </summary>
		public DrivingForce Clone()
		{
			return new DrivingForce(this);
		}
		public object CloneObject()
		{
			return new DrivingForce(this);
		}
		public Asset CloneParent()
		{
			return new DrivingForce(this);
		}
		
		public override List<Dictionary<string, object>> PackObject() 
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			// The current tick count serves as a pass id, so Pack_ID values left over from earlier
			// passes do not match it and every reachable object is written again.
			long packID = DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}
		
		/// <summary>
		/// Returns a reference string "DrivingForce#N" and appends the object's fields to packList
		/// the first time it is met in this pass. The index used is the one Global.AddItem returns.
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID) 
		{
			string typeName = GetType().Name;
			if(Static_ObjectID!=0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return typeName + "#" + Static_ObjectID;
			// The object was already packed in this pass, so the reference to its existing entry
			// is returned.
			if(Pack_ID == packID)
				return typeName + "#" +Pack_Num;

			Dictionary<string, object>obj = new Dictionary<string, object>();
			int currNum = Global.AddItem(packList, obj);		
			// Pack_ID and Pack_Num are set before any fields are written, so a later reference
			// back to this object in the same pass resolves to this entry.
			Pack_ID = packID;
			Pack_Num = currNum;
			
			obj["Pack_Num"] = currNum;
			

			// All values are stored as strings. UnPack turns them back with Convert.ToInt32 and
			// Convert.ToInt64.
			obj["ID"] = ID.ToString();

			// The "Name" and "Description" entries are written only when the Name and Description
			// properties are non-null, but the values stored are the tag ids.
			if(Name!=null)			{
				obj["Name"] = Name_TagID.ToString();

			}

			if(Description!=null)			{
				obj["Description"] = Description_TagID.ToString();

			}

			return typeName + "#" + currNum;
		}	

		/// <summary>
		/// The root object is always read from position 0 of the list. An empty list, a null list
		/// or a null first entry yields null.
		/// </summary>
		static public DrivingForce UnPackObject(List<Dictionary<string, object>> packList) 
		{
			if(packList!=null && packList.Count>0 && packList[0] != null)
			{
				Dictionary <int, object>objList = new Dictionary<int, object>();

				return UnPack(packList, 0, objList) as DrivingForce;
			}
			return null;
		}
		
		/// <summary>
		/// An id of 2^32 or more is looked up in ClassCreator.StaticObjects. A smaller id is a list
		/// position, so id=1 reads packList[1].
		/// </summary>
		static public object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary <int, object>objList) 
		{
			if(id>>32!=0)
			{
				if(ClassCreator.StaticObjects.ContainsKey(id))
				{
					return(ClassCreator.StaticObjects[id]);
				}
				return null;
			}			

			int pos = (int)id;
			object result;
			// objList caches the objects already built, keyed by position, so repeated references
			// return the same instance.
			if(objList.TryGetValue(pos, out result))
				return result;

			// A position past the end of the list yields null.
			if(pos < packList.Count)
			{
				Dictionary<string, object>obj = packList[pos];
				DrivingForce newObj = new DrivingForce();
				// The new object is cached before its fields are read, so a reference back to this
				// position during the same unpack gets this instance rather than a new one.
				objList[pos] = newObj;

				if(obj.TryGetValue("Pack_Num", out result))
					newObj.Pack_Num = Convert.ToInt32(result);	

				if(obj.TryGetValue("ID", out result))
					newObj.ID = Convert.ToInt64(result);	

				if(obj.TryGetValue("Name", out result))
					newObj.Name_TagID = Convert.ToInt64(result);	
				if(obj.TryGetValue("Description", out result))
					newObj.Description_TagID = Convert.ToInt64(result);	
				return newObj;
			}
			return null;
		}
		
		public override void SerializeToBinFile(string fileName) 
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
		
		public override void SerializeToBinFileZip(string fileName) 
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()) );
		}
		
		public override byte[] SerializeBin() 
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
			
				return (bw.ToArray());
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
		/// Writes the type name, then ID, Name_TagID and Description_TagID in that fixed order.
		/// DeserializeBin(GBufferReader) reads them back in the same order with no tags, so the two
		/// must change together.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw) 
		{
			bw.Write("DrivingForce");

			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
		}
		

		public override void SerializeToBinFileVersionSafe(string fileName) 
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		
		public override void SerializeToBinFileVersionSafeZip(string fileName) 
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()) );
		}
		
		
		public override byte[] SerializeBinVersionSafe() 
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
			
				return (bw.ToArray());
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
		/// Each field is written as two hash strings, then an int slot, then the value. The slot is
		/// then rewritten with the position just after the value, so a reader can jump over a field
		/// it does not know. The field count of 3 must match the number of blocks written.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw) 
		{
			bw.Write("DrivingForce");
			bw.Write((int)3);//number of fields
			bw.Write(Utils.GetHash(3854986338613201393L, 8));//357FA9A67F0609F1
			bw.Write(Utils.GetHash("ID", "long"));//id
			// pos0 marks the int slot. After the value is written, the writer seeks back to pos0,
			// stores pos1 (the end of the field) there, and returns to pos1.
			int pos0 = bw.Position;
			bw.Write((int)pos0);//current position
			bw.Write(ID);
			int pos1 = bw.Position;
			bw.Position = pos0;
			bw.Write((int)pos1);//current position
			bw.Position = pos1;

			bw.Write(Utils.GetHash(8034326776488789977L, 8));//6F7FA9A2B20607D9
			bw.Write(Utils.GetHash("Name", "long"));//id
			pos0 = bw.Position;
			bw.Write((int)pos0);//current position
			bw.Write(Name_TagID);
			pos1 = bw.Position;
			bw.Position = pos0;
			bw.Write((int)pos1);//current position
			bw.Position = pos1;

			bw.Write(Utils.GetHash(1699941084605888104L, 8));//17976768E706B668
			bw.Write(Utils.GetHash("Description", "long"));//id
			pos0 = bw.Position;
			bw.Write((int)pos0);//current position
			bw.Write(Description_TagID);
			pos1 = bw.Position;
			bw.Position = pos0;
			bw.Write((int)pos1);//current position
			bw.Position = pos1;
		}
		
		public override void DeserializeFromBinFile(string fileName) 
		{
			if(File.Exists(fileName)) DeserializeBin(File.ReadAllBytes(fileName)); 
		}
		
		public override void DeserializeFromBinFileZip(string fileName) 
		{
			if(File.Exists(fileName)) DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)) );
		}
		
		/// <summary>
		/// Skips the leading type-name string and then reads the three longs in plain-binary order.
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
		/// Expects the type-name string to have already been consumed by the caller.
		/// </summary>
		public override void DeserializeBin(GBufferReader br) 
		{
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
		}

		static public DrivingForce DeserializeObject(byte[] data) 
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		static public DrivingForce DeserializeObject(GBufferReader br) 
		{
			DrivingForce obj = new DrivingForce();
			obj.DeserializeBin(br);
			return (obj);
		}


		/// <summary>
		/// Reads the field count and then that many tagged fields. Any exception is logged through
		/// Error.AddError and makes the method return false. Fields read before the failure keep
		/// their new values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br) 
		{
			bool isOk = true;
			try
			{
				int count = br.ReadInt32();
				for(int i = 0; i < count; i++)
				{
					DeserializeFieldVersionSafe(br); 

				}
			}
			catch(Exception e) 
			{
				isOk = false;
				Error.AddError(e.Message);
			}
			return(isOk);
		}
		
		private delegate void DReadDrivingForceField(GBufferReader br, DrivingForce obj);
		/// <summary>
		/// Each field is reachable by both of its hashes, the value-based one and the name-and-type
		/// one, so a reader can match on either.
		/// </summary>
		static Dictionary<string, DReadDrivingForceField> ReadField=new Dictionary<string, DReadDrivingForceField>(){
			{Utils.GetHash("ID", "long"), (GBufferReader br, DrivingForce obj) => {
				obj.ID = br.ReadInt64();
				}},
			{Utils.GetHash(3854986338613201393, 8), (GBufferReader br, DrivingForce obj) => {
				obj.ID = br.ReadInt64();
				}},

			{Utils.GetHash("Name", "long"), (GBufferReader br, DrivingForce obj) => {
				obj.Name_TagID = br.ReadInt64();
				}},
			{Utils.GetHash(8034326776488789977, 8), (GBufferReader br, DrivingForce obj) => {
				obj.Name_TagID = br.ReadInt64();
				}},

			{Utils.GetHash("Description", "long"), (GBufferReader br, DrivingForce obj) => {
				obj.Description_TagID = br.ReadInt64();
				}},
			{Utils.GetHash(1699941084605888104, 8), (GBufferReader br, DrivingForce obj) => {
				obj.Description_TagID = br.ReadInt64();
				}},

						};
		/// <summary>
		/// Reads the first hash, the second hash and the end position that the writer patched in.
		/// It tries the first hash, then the second, and otherwise seeks to posNext to skip the
		/// value. A miss on the first hash is logged even when the second one matches.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br) 
		{
			string fieldHashID = br.ReadString();
			string fieldHashName = br.ReadString();
			int posNext = br.ReadInt32();

			if(ReadField.ContainsKey(fieldHashID))
			{
				ReadField[fieldHashID](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashID DrivingForce." + fieldHashName + " not found. Try load by hashName...", "");
			if(ReadField.ContainsKey(fieldHashName))
			{
				ReadField[fieldHashName](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashName DrivingForce." + fieldHashName + " not found. Goto next field.", "");
			br.Position = posNext;
		}



		public override void DeserializeFromBinFileVersionSafeZip(string fileName) 
		{
			if(File.Exists(fileName)) DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)) );
		}
		
		public override void DeserializeFromBinFileVersionSafe(string fileName) 
		{
			if(File.Exists(fileName)) DeserializeBinVersionSafe(File.ReadAllBytes(fileName)); 
		}
		
		/// <summary>
		/// Skips the type-name string. DeserializeBinVersionSafe(GBufferReader) then starts at the
		/// field count.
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
		
		static public DrivingForce DeserializeObjectVersionSafe(byte[] data) 
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		
		/// <summary>
		/// Builds a new instance and fills it from the tagged stream. The bool result is dropped,
		/// so a failed read still returns the partly filled object.
		/// </summary>
		static public DrivingForce DeserializeObjectVersionSafe(GBufferReader br) 
		{
			DrivingForce obj = new DrivingForce();
			obj.DeserializeBinVersionSafe(br);
			return (obj);
		}





		/// <summary>
		/// When a ProgressCalc is given, CalcMaxSize sets its maximum before writing so the
		/// progress matches the items Save emits. The object header uses the uint form of
		/// GetHashCode as its hash.
		/// </summary>
		override public void Save(string fileName, ProgressCalc prg = null) 
		{
			if(prg != null) CalcMaxSize(prg);
			byte [] data = null;
			using(FileStringSaver fs = new FileStringSaver(prg))
			{

				Save(fs, "DrivingForce", "672C2C56EF024FF5", (((uint)GetHashCode()).ToString()), "");
				data = fs.ToArray();

			}
			File.WriteAllBytes(fileName, data);
		}	
		override public void SaveStr(string fileName, ProgressCalc prg = null) 
		{
			if(prg != null) CalcMaxSize(prg);
			using(FileStringSaver fs = new FileStringSaver(fileName, prg))
			{

				Save(fs, "DrivingForce", "672C2C56EF024FF5", (((uint)GetHashCode()).ToString()), "");
			}
		}	
		/// <summary>
		/// A non-empty objID adds class and field ids to the opening 'O' item. Each field is
		/// written as a 'P' item only when it is nonzero, so on Load a zero field is simply absent
		/// and keeps its current value. An 'E' item carrying objID closes the object.
		/// </summary>
		override public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "" )
		{
			if (objID != "")
			{
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "672C2C56EF024FF5", FieldID = objID, KeyValue = key, Hash = objHash });
			}
			else
			{
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}

			if (ID != 0) { 
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
				}

			if (Name_TagID != 0) { 
				fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
				}
			if (Description_TagID != 0) { 
				fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
				}
			fs.Write(new FSItem('E') { Name = objName,  FieldID = objID });
		}


		public override void Load(string fileName, ProgressCalc prg = null) 
		{
			if(File.Exists(fileName)) 
			{
				using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				{
					Load(fs);
				}
			}
		}	
		
		public override void LoadStr(string fileName, ProgressCalc prg = null) 
		{
			if(File.Exists(fileName)) 
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}	
		/// <summary>
		/// Reads items until an 'E' item or the end of the file and assigns values by FieldID.
		/// Unknown ids, including the FieldID of the opening 'O' item written by Save, match no
		/// case and are passed over.
		/// </summary>
		public override void Load(FileStringLoader sr) 
		{
			while (!sr.EndFile)
			{
				FSItem fsi = sr.Read();
				if (fsi.Mode == 'E') return;

				switch(fsi.FieldID)
				{
					case "357FA9A67F0609F1":
					{
						FSItem item = fsi;
						// A field of type "Long" is read directly. Any other type is treated as
						// nested, and items are read until the 'E' item with the same FieldID, so
						// its contents are skipped.
						if(fsi.FieldType == "Long")
						{
							if(item.Mode != 'E' || item.FieldID != "357FA9A67F0609F1")
							{
								ID = item.AsLong();
							}
						}
						else
						{
							if(item.Mode != 'E' || item.FieldID != "357FA9A67F0609F1")
							{
								do
								{
									item = sr.Read();
									if(item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1")
									{
										break;
									}
								}
								while (!sr.EndFile);
							}
						}
						break;
					}
					case "6F7FA9A2B20607D9":
					{
						FSItem item = fsi;
						if(fsi.FieldType == "Long")
						{
							if(item.Mode != 'E' || item.FieldID != "6F7FA9A2B20607D9")
							{
								Name_TagID = item.AsLong();
							}
						}
						else
						{
							if(item.Mode != 'E' || item.FieldID != "6F7FA9A2B20607D9")
							{
								do
								{
									item = sr.Read();
									if(item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9")
									{
										break;
									}
								}
								while (!sr.EndFile);
							}
						}
						break;
					}
					case "17976768E706B668":
					{
						FSItem item = fsi;
						if(fsi.FieldType == "Long")
						{
							if(item.Mode != 'E' || item.FieldID != "17976768E706B668")
							{
								Description_TagID = item.AsLong();
							}
						}
						else
						{
							if(item.Mode != 'E' || item.FieldID != "17976768E706B668")
							{
								do
								{
									item = sr.Read();
									if(item.Mode == 'E' && item.FieldID == "17976768E706B668")
									{
										break;
									}
								}
								while (!sr.EndFile);
							}
						}
						break;
					}
				}
			}
		}


		/// <summary>
		/// Parses the string and looks for a root "DrivingForce" object. Fields are applied only
		/// when that object has at least one field, and the root is freed in every case.
		/// </summary>
		public override void LoadMod(string data) 
		{
			using (GStringReader gr = new GStringReader(data))
			{
				if (gr.RootObject != null)
				{
					ReadItem sr = gr.RootObject.ReadObject("DrivingForce");
					try 
					{
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0) LoadMod(sr);
					}
					catch (Exception ee) 
					{
						throw ee;
					}
					finally 
					{
						gr.RootObject.Free();
					}
				}
			}
		}	

		/// <summary>
		/// Overwrites only the fields present in the data, so a partial mod changes just the values
		/// it names.
		/// </summary>
		public override void LoadMod(ReadItem sr) 
		{
			if(sr == null) return;

			if(sr.Exists("ID")) 
			{
				ID = sr.ReadInt64("ID");
			}

			if(sr.Exists("Name")) 
			{
				Name_TagID = sr.ReadInt64("Name");
			}

			if(sr.Exists("Description")) 
			{
				Description_TagID = sr.ReadInt64("Description");
			}

		}


		public override void InitMod(string data)
		{
			using (GStringReader gr = new GStringReader(data))
			{
				if (gr.RootObject != null)
				{
					ReadItem sr = gr.RootObject.ReadObject("DrivingForce");
					try 
					{
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0) InitMod(sr);
					}
					catch (Exception ee) 
					{
						throw ee;
					}
					finally 
					{
						gr.RootObject.Free();
					}
				}
			}
		}	

		public override void InitMod(ReadItem sr) 
		{
		}

		
		
		
		
		
		
		public override string Serialize(string tag_name) 
		{
			if (tag_name == "") tag_name = "DrivingForce";
			using (GStringWriter gw = new GStringWriter())
			{
				Serialize(gw, tag_name);
				return gw.ToString();
			}
		}
		
		/// <summary>
		/// An empty tag name defaults to "DrivingForce". The constant ClassID written here is the
		/// value the static Deserialize compares before reading fields.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name) 
		{
			if (tag_name == "") tag_name = "DrivingForce";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 7434365836770562037L);		
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			sw.WriteEndObject(tag_name);
		}
		
		/// <summary>
		/// Returns null when the root or the tagged object is missing or has no fields. When the
		/// ClassID does not match, it returns a fresh instance whose fields were not read from the
		/// data.
		/// </summary>
		static public DrivingForce Deserialize(string data, string tag_name, bool isStatic = false) 
		{
			if (tag_name == "") tag_name = "DrivingForce";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem obj = sr.RootObject.ReadObject(tag_name);
					try 
					{
						if (obj != null && obj.Fields != null && obj.Fields.Count > 0) 
						{
							DrivingForce res = new DrivingForce();
							if(obj.ReadInt64("ClassID") == 7434365836770562037)
								res.Deserialize(obj, isStatic);
							return res;
						}
					}
					catch (Exception e) 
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
		/// StaticObjectID is read only when isStatic is true. The object is registered in
		/// ClassCreator.AllStaticObjects only when the id is nonzero and not already present, so
		/// the first object registered under an id keeps that slot.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false) 
		{
			if(sr != null)
			{
				if(sr.Exists("StaticObjectID") && isStatic)
				{
					DrivingForce_ObjectID = sr.ReadInt64("StaticObjectID"); 			
					if(DrivingForce_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(DrivingForce_ObjectID))
						ClassCreator.AllStaticObjects[DrivingForce_ObjectID] = this; 			
				}	
				ID = sr.ReadInt64("ID");
				Name_TagID = sr.ReadInt64("Name");
				Description_TagID = sr.ReadInt64("Description");
			}
		}
		



		public override string                                       EditorObjectName          { get ; set ; }




	}
}
