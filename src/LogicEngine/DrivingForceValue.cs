/*
 * Holds a DrivingForce reference paired with an integer Value and moves that pair through several
 * storage formats: an in-memory pack list, a plain binary layout, a version-tolerant binary
 * layout, a line-item file format, and a tagged string format with mod overlays. Each format
 * encodes Force in one of three ways: absent, as an ID into ClassCreator's static object tables,
 * or as a nested object. A nested object is written once and then referenced by a hash, so shared
 * or cyclic graphs come back as the same instance. Each writer has a matching reader that must
 * consume exactly what it wrote, in the same field order, and top-level byte readers skip the
 * leading class-name string before reading fields. The ID and hash registries live on ClassCreator
 * and on the reader or writer passed down, so nested calls share one writer or reader for the
 * whole graph.
 */
using System;
using System.IO;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Collections.Generic;


namespace LogicEngine
{
	public class DrivingForceValue:IPackable,IClonable
	{
		
		/// <summary>
		/// Static hook raised by the parameterless constructor with each new instance; the copy
		/// constructor does not raise it.
		/// </summary>
		public static Action<DrivingForceValue> OnObjectCreated;
		/// <summary>
		/// Pack_ID records the pack session this object was last written in, and Pack_Num its index
		/// in that session's list; together they let Pack return a back-reference instead of
		/// writing the object twice.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;
		public DrivingForceValue PrototypeObject;
		/// <summary>
		/// Nonzero marks a registered static object, and Pack then emits only a reference to it.
		/// Deserialize sets it when isStatic is true.
		/// </summary>
		public long DrivingForceValue_ObjectID = 0;
		public string EditorObjectName { get; set; }
		public long Static_ObjectID {get{ return DrivingForceValue_ObjectID; }}
		
		private delegate void DReadDrivingForceValueField(GBufferReader br, DrivingForceValue obj);
		/// <summary>
		/// Field readers for the version-safe format. Each is registered under two keys: the hash
		/// of the field's code, which is written first, and the hash of its name and type, which is
		/// written second. A field can therefore still be matched by name when its code hash no
		/// longer matches.
		/// </summary>
		private static Dictionary<string, DReadDrivingForceValueField> ReadField;
		static DrivingForceValue()
		{
			ReadField = new Dictionary<string, DReadDrivingForceValueField>();
			// Mirrors the Force branch of DeserializeBin but recurses with
			// DeserializeBinVersionSafe, because nested objects in this format were written by
			// SerializeBinVersionSafe.
			ReadField[Utils.GetHash("Force", "DrivingForce")] = ReadField[Utils.GetHash(6297823856170337159L, 7434365836770562037L)] = (br, obj) => {
			#region Force
			int uid = 0;
			uid = br.ReadInt32();
			// -1 encodes null, and -2 is followed by a static object ID; any other value is the
			// writer's HashID for the object.
			if(uid == -1){
				obj.Force = null;
			}else if(uid == -2){
				long uid2 = br.ReadInt64();
				if(uid2 != 0 && ClassCreator.StaticObjects.ContainsKey(uid2)){
					obj.Force = (DrivingForce)ClassCreator.StaticObjects[uid2];
				}else{
				obj.Force = null;
				}
			}else if(br.ContainReadObject(uid)){
				obj.Force = (DrivingForce)br.GetReadObject(uid);
			}else{
			// First occurrence: the writer follows the hash with the nested object's class name
			// and fields. The object is registered before its fields are read, so a cycle back to
			// it resolves to this instance. If the name does not produce a DrivingForce, Force
			// stays null and the nested fields are not consumed.
			obj.Force = ClassCreator.Create(br.ReadString()) as DrivingForce;
			if (obj.Force != null){br.AddToReadObject(uid, obj.Force);obj.Force.DeserializeBinVersionSafe(br);}
			}
			#endregion Force
			};
			ReadField[Utils.GetHash("Value", "int")] = ReadField[Utils.GetHash(3415520141579093733L, 1L)] = (br, obj) => {
			#region Value
			obj.Value = br.ReadInt32();
			#endregion Value
			};
		}
		public DrivingForce Force;
		public int Value = 0;
		private int hashID;
		/// <summary>
		/// Identifies this object inside one binary stream. It is normally set in the constructor;
		/// instances built by the copy constructor start at zero and get a hash on first read here.
		/// </summary>
		public int HashID
		{
			get
			{
				if (hashID == 0)
				{
					Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				}
				return hashID;
			}
		}
		/// <summary>
		/// Gives each new instance a fresh hash and then raises OnObjectCreated, so handlers see
		/// the object before any deserializer fills its fields.
		/// </summary>
		public DrivingForceValue(){
		
			#region default_values
			#region Force
			#endregion Force
			#region Value
			#endregion Value
			#endregion default_values
			hashID =  ClassCreator.NewHash;
			if(OnObjectCreated != null)
			{
			
				OnObjectCreated(this);
			
			}
		}
		/// <summary>
		/// Both list methods leave the list untouched; neither field adds entries.
		/// </summary>
		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
			#region Force CreationMode.Data
			#endregion Force
			#region Value CreationMode.Data
			#endregion Value
		}
		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			#region Force CreationMode.Data
			#endregion Force
			#region Value CreationMode.Data
			#endregion Value


		}
		~DrivingForceValue()
		{
		}

		/// <summary>
		/// Shallow copy: Force is shared with obj, not cloned. A null obj leaves this object
		/// unchanged.
		/// </summary>
		public void CopyFrom(DrivingForceValue obj)
		{
			if (obj == null) return; 
			Force = obj.Force;
			Value = obj.Value;
		}

		/// <summary>
		/// Copy constructor used by Clone and CloneObject; it shares Force with obj. It does not
		/// run the parameterless constructor, so no hash is assigned and OnObjectCreated is not
		/// raised. The static ID, prototype and editor name are not copied.
		/// </summary>
		public DrivingForceValue(DrivingForceValue obj)
		{
			if (obj == null) return;
			Force = obj.Force != null? obj.Force: null;
			Value = obj.Value;
		}
		/// <summary>
		/// Clears the referenced Force in place, which also affects every other holder of that same
		/// instance, such as clones.
		/// </summary>
		public void Clear()
		{
			if (Force != null) Force.Clear();
			Value = 0;
		}
		public DrivingForceValue Clone()
		{
			return new DrivingForceValue(this);
		}
		public object CloneObject()
		{
			return new DrivingForceValue(this);
		}

		/// <summary>
		/// Each call starts a new pack session keyed by the current tick count, so Pack_ID marks
		/// left by an earlier call do not count as already packed.
		/// </summary>
		public List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			long packID = System.DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}
		public object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			// Returns a reference string made of the type name, '#', and a number. The number is
			// the static ID for a registered static object, the earlier list index when the object
			// was already packed in this session, and otherwise the index of a newly added
			// dictionary.
			string f = GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) return f + "#" + Static_ObjectID;
			if (Pack_ID == packID) return f + "#" + Pack_Num;
			Dictionary<string, object> c = new Dictionary<string, object>();
			int i = Global.AddItem(packList, c);
			// The session marks are set before Force is packed, so a cycle leading back here
			// yields a reference instead of recursing forever.
			Pack_ID = packID;
			Pack_Num = i;
			#region fields
			c["Pack_Num"] = i;
			if (Force != null)
			{
			c["Force"] = Force.Pack(packList, packID);
			}
			// A zero Value and a null Force are omitted; UnPack then leaves the constructor
			// defaults, which are those same values.
			if (Value != 0)
			{
			c["Value"] = Value;
			}
			#endregion fields
			return f + "#" + i; 
		}
		/// <summary>
		/// Entry zero is the root written by PackObject; a null list, an empty list or a null first
		/// entry yields null.
		/// </summary>
		public static DrivingForceValue UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (DrivingForceValue)UnPack(packList, 0, objList);
			}
			return null;
		}
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int,object> objList)
		{
			// IDs with any bits above the low 32 are treated as static object IDs, and smaller
			// values as indices into packList. An unknown static ID or an index past the end of
			// the list returns null.
			if(id >> 32 != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
			}
			else
			{
				int n = (int)id;
				object dd;
				if (objList.TryGetValue(n, out dd))
				{
					return dd;
				}
				if (n < packList.Count)
				{
					Dictionary<string, object> c = packList[n];
					DrivingForceValue d = new DrivingForceValue();
					// Registered before fields are read, so references back to this entry return
					// the same instance.
					objList[n] = d;
					#region fields
			if(c.TryGetValue("Pack_Num", out dd)) d.Pack_Num = Convert.ToInt32(dd);
						if(c.TryGetValue("Force", out dd)) d.Force = (DrivingForce)ClassCreator.UnPack(dd, packList, objList);
						if(c.TryGetValue("Value", out dd)) d.Value = Convert.ToInt32(dd);
			#endregion fields
					return d;
				}
			}
			return null;
		}
		/// <summary>
		/// All file and Zip variants produce the same layout from SerializeBin. The Zip forms pass
		/// it through Utils.CompressData and must be read back with the matching decompressing
		/// reader.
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
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Layout: class name, then Force, then Value. Force is written as -1, as -2 plus a static
		/// ID, or as its HashID followed by the nested object the first time that hash appears in
		/// this writer. The order is fixed and untagged, so DeserializeBin must read in the same
		/// order.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			bw.Write("DrivingForceValue"); // ClassName 
			#region Force DrivingForce
			if(Force == null) 
			{
				bw.Write(-1);
			} 
			else if (Force.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Force.Static_ObjectID);
			}
			else
			{
				int h = Force.HashID;
				bw.Write(h);
				if (!bw.ContainSavedObject(h)){
					bw.AddToSaveObject(h);
					Force.SerializeBin(bw);
				}
			}
			#endregion Force DrivingForce
			#region Value Int32
			bw.Write(Value);
			#endregion Value Int32
			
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
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("DrivingForceValue"); // ClassName 
			// Must equal the number of field blocks written below, because the reader loops
			// exactly that many times.
			bw.Write(2); // FieldCount 
			#region Force DrivingForce
			bw.Write(Utils.GetHash(6297823856170337159L, 7434365836770562037L)); // FieldHashCode 
			bw.Write(Utils.GetHash("Force", "DrivingForce")); // FieldHashName 
			// Reserves an int at the block start and later overwrites it with the block's end
			// position, so a reader that doesn't know the field can jump past it. For example, if
			// the placeholder sits at position 40 and the field's data ends at 52, then 52
			// replaces the 40 written there.
			int s_Force = bw.Position;
			bw.Write(s_Force); 
			int e_Force;
			if(Force == null) 
			{
				bw.Write(-1);
			} 
			else if (Force.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Force.Static_ObjectID);
			}
			else
			{
				int h = Force.HashID;
				bw.Write(h);
				if (!bw.ContainSavedObject(h)){
					bw.AddToSaveObject(h);
					Force.SerializeBinVersionSafe(bw);
				}
			}
			e_Force = bw.Position;
			bw.Position = s_Force;
			bw.Write(e_Force);
			// Returns the write position to the block end so the next field follows it.
			bw.Position = e_Force;
			#endregion Force DrivingForce
			#region Value Int32
			bw.Write(Utils.GetHash(3415520141579093733L, 1L)); // FieldHashCode 
			bw.Write(Utils.GetHash("Value", "int")); // FieldHashName 
			int s_Value = bw.Position;
			bw.Write(s_Value); 
			bw.Write(Value);
			int e_Value = bw.Position;
			bw.Position = s_Value;
			bw.Write(e_Value);
			bw.Position = e_Value;
			#endregion Value Int32
			
		}
		/// <summary>
		/// A missing file is ignored silently, leaving the object unchanged.
		/// </summary>
		public void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
		public void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		public void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				// Skips the class name written at the front; the GBufferReader overload expects to
				// start at the first field.
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Reads fields in exactly the order SerializeBin wrote them. There is no tagging, so any
		/// mismatch shifts every later read.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			int uid;
			#region Force
			uid = 0;
			uid = br.ReadInt32();
			if(uid == -1){
				Force = null;
			}else if(uid == -2){
				long uid2 = br.ReadInt64();
				if(uid2 != 0 && ClassCreator.StaticObjects.ContainsKey(uid2)){
					Force = (DrivingForce)ClassCreator.StaticObjects[uid2];
				}else{
				Force = null;
				}
			}else if(br.ContainReadObject(uid)){
				Force = (DrivingForce)br.GetReadObject(uid);
			}else{
			// Nested object: its class name comes first, then its fields. It is registered before
			// reading so that cycles resolve.
			Force = ClassCreator.Create(br.ReadString()) as DrivingForce;
			if (Force != null){br.AddToReadObject(uid, Force);Force.DeserializeBin(br);}
			}
			#endregion Force
			#region Value
			Value = br.ReadInt32();
			#endregion Value
		}
		/// <summary>
		/// Builds a fresh instance, so the constructor hook runs before any data is read.
		/// </summary>
		public static DrivingForceValue DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		public static DrivingForceValue DeserializeObject(GBufferReader br)
		{
			DrivingForceValue retD = new DrivingForceValue();
			retD.DeserializeBin(br);
			return retD;
		}
		/// <summary>
		/// Reads the field count and then that many tagged blocks. Any exception is logged and
		/// reported as false, and fields read before the failure keep their new values.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool retB = true;
			try
			{
				int fCount = br.ReadInt32();
				for (int i = 0; i < fCount; ++i)
				{
					DeserializeFieldVersionSafe(br);
				}
			}catch(Exception e)
			{
				retB = false; 
				Error.AddError(e.Message, "");
			}
			return retB;

		}
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string fHash = br.ReadString(); 
			string fName = br.ReadString(); 
			// The stored value is the block's end position, patched in by the writer, not its
			// start.
			int s_field = br.ReadInt32(); 
			if (ReadField.ContainsKey(fHash))
			{
				ReadField[fHash](br, this);
			}
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID DrivingForceValue." + fName + " not found. Try load by hashName...", "");
				if (ReadField.ContainsKey(fName))
				{
					ReadField[fName](br, this);
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName DrivingForceValue." + fName + " not found. Goto next field.", "");
					// Unknown field: jump to the block end so the next field header is read in
					// step.
					br.Position = s_field;
				}
			}
		} 
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public static DrivingForceValue DeserializeObjectVersionSafe(byte[] data)
		{
		using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static DrivingForceValue DeserializeObjectVersionSafe(GBufferReader br)
		{
			DrivingForceValue retD = new DrivingForceValue();
			retD.DeserializeBinVersionSafe(br);
			return retD;
		}
		/// <summary>
		/// Counts the items Save will write so a progress display can size itself. That is one for
		/// the opening item, one for the closing item, one for a Force reference (static or already
		/// seen), the nested object's own count the first time it is reached, and one when Value is
		/// nonzero. For example, a static Force with Value 5 gives 4.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			++pc.MaxValue;
		if(Force != null){
		if(Force.DrivingForce_ObjectID != 0){
		pc.IncMax(1);}
		else{
		if(!pc.ObjSet.Contains(Force.GetHashCode()))
		{
		pc.ObjSet.Add(Force.GetHashCode());
		Force.CalcMaxSize(pc);
		}
		else
		{
		pc.IncMax(1);
		}}
		}
		if(Value != 0){
		pc.IncMax(1);
		}
			++pc.MaxValue;
		}
		/// <summary>
		/// Builds the data in memory and writes the file in one step, whereas SaveStr hands the
		/// file name to the saver. When a progress object is given, its maximum is computed first.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] data = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
			Save(fs, "DrivingForceValue", "77665D643E0380F9", ((uint)(GetHashCode())).ToString(),"");
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
			Save(fs, "DrivingForceValue", "77665D643E0380F9", ((uint)(GetHashCode())).ToString(),"");
			}
		}
		/// <summary>
		/// Item stream: an 'O' item opens the object, 'P' items carry fields or references, and an
		/// 'E' item closes it. A zero Value or a null Force writes nothing, so loading leaves those
		/// fields as they were.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			
			if (objID != "")
			{
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "77665D643E0380F9", FieldID = objID, KeyValue = key, Hash = objHash });
			}
			else
			{
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}
			#region Force DrivingForce
			if(Force != null)
			{
			if(Force.DrivingForce_ObjectID != 0)
			{
				fs.Write(new FSItem('P') { Name = "Force", ClassID = "672C2C56EF024FF5", FieldType = "Class", FieldID = "57665D6E0D038387", StaticID = Force.DrivingForce_ObjectID.ToString() });
			}
			else if(!fs.ObjSet.Contains(Force.GetHashCode()))
			{
				// Marked before recursing, so a cycle back to this Force writes a 'P' reference
				// instead of recursing.
				fs.ObjSet.Add(Force.GetHashCode());
				Force.Save(fs, "Force", "57665D6E0D038387", ((uint)(Force.GetHashCode())).ToString(),"");
			}
			else
			{
				fs.Write(new FSItem('P') { Name = "Force", Hash = ((uint)(Force.GetHashCode())).ToString(), ClassID = "672C2C56EF024FF5", FieldType = "Class", FieldID = "57665D6E0D038387" });
			}
			}
			#endregion Force DrivingForce
			#region Value Int32
			if(Value != 0)
			{
			fs.Write(new FSItem('P') { Name = "Value", FieldType = "Int", FieldID = "2F665D78FA0386E5", Value = Value.ToString() });
			}
			#endregion Value Int32
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
		public void Load(string fileName, ProgressCalc prg = null)
		{

			if (File.Exists(fileName))
			{
				using (FileStringLoader sr = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				{
					Load(sr);
				}
			}
		}
			public void LoadStr(string fileName, ProgressCalc prg = null)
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
		/// Reads items until this object's 'E' item or the end of input, dispatching on FieldID;
		/// items with other IDs are read and ignored.
		/// </summary>
		public void Load(FileStringLoader sr)
		{

			while (!sr.EndFile)
			{
				FSItem first = sr.Read();
				if (first.Mode == 'E')
				{
					break;
				}
				switch (first.FieldID)
				{
				
					#region Force DrivingForce
				case "57665D6E0D038387":
					{
						if (first.FieldType == "Class" && first.ClassID == "672C2C56EF024FF5")
						{
							FSItem step2 = first;
							if (step2.Mode == 'E' && step2.FieldID == "57665D6E0D038387")
							{
							break;
							}
							long drivingForce_ObjectID = 0;
							uint staticHash = 0;
							DrivingForce forceObj = null;
							if (!string.IsNullOrEmpty(step2.StaticID) && step2.StaticID != "0")
								long.TryParse(step2.StaticID, out drivingForce_ObjectID);
							// A static ID takes priority; otherwise the loader's hash table is
							// checked for an object already loaded.
							if (drivingForce_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(drivingForce_ObjectID))
								forceObj = (DrivingForce)ClassCreator.StaticObjects[drivingForce_ObjectID];
							else
							{
								if (!string.IsNullOrEmpty(step2.Hash) && step2.Hash != "0")
									uint.TryParse(step2.Hash, out staticHash);
								if (staticHash != 0 && sr.Exists(staticHash))
									forceObj = (DrivingForce)sr.Objects[staticHash];
								else if (step2.Mode != 'P')
								{
									forceObj = new DrivingForce();
									// Registered under its hash before loading, so later or cyclic
									// references in the file resolve to it.
									if (staticHash != 0)
										sr.Objects[staticHash] = forceObj;
									forceObj.Load(sr);
								}
							}
							Force = forceObj;
						}
						else
						{
							// Type or class mismatch: items are consumed up to the matching end
							// item so the stream stays aligned.
							FSItem step2 = first;
							while (!(step2.Mode == 'E' && step2.FieldID == "57665D6E0D038387"))
							{
							step2 = sr.Read();
							if (sr.EndFile)
								break;
							}
						}
					}
					break;
					#endregion Force DrivingForce
					#region Value Int32
				case "2F665D78FA0386E5":
					{
						FSItem step2 = first;
						if (first.FieldType == "Int")
						{
							if (!(step2.Mode == 'E' && step2.FieldID == "2F665D78FA0386E5"))
								Value = step2.AsInt();
						}
						else
						{
							while (!(step2.Mode == 'E' && step2.FieldID == "2F665D78FA0386E5"))
							{
							step2 = sr.Read();
							if (sr.EndFile)
								break;
							}
						}
					}
					break;
					#endregion Value Int32
				}
			}
		}
		/// <summary>
		/// Parses the string and applies the DrivingForceValue object as an overlay. The root
		/// object is always freed afterwards, even when applying throws.
		/// </summary>
		public void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject("DrivingForceValue");
					try {
					if ((item != null) && (item.Fields != null) && (item.Fields.Count > 0))
					{
						LoadMod(item);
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
		}
		/// <summary>
		/// Overlay: only fields present in the item change. A Force carrying ValueID is replaced
		/// from AllStaticObjects, and an unknown ID leaves it unchanged; otherwise the existing
		/// Force, if any, is modified in place.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if( sr == null)
			{
				return;
			}
			long force_ObjectID = 0;
			ReadItem forceItem = null;
			if(sr.Exists("Force"))
			{
				forceItem = sr.ReadObject("Force");
				if(forceItem != null)
				{
					if(forceItem.Exists("ValueID"))
					{
						force_ObjectID = forceItem.ReadInt64("ValueID");
						if(force_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(force_ObjectID))
							Force = (DrivingForce)ClassCreator.AllStaticObjects[force_ObjectID];
					}
					else
					{
						if (Force != null) Force.LoadMod(forceItem);
					}
				}
			}
			if(sr.Exists("Value")) Value = sr.ReadInt32("Value");
		}
		public void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject("DrivingForceValue");
					try {
					if ((item != null) && (item.Fields != null) && (item.Fields.Count > 0))
					{
						InitMod(item);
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
		}
		/// <summary>
		/// Resolves only a static Force reference; Value and inline Force data are not applied
		/// here.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if( sr == null)
			{
				return;
			}
			long force_ObjectID = 0;
			ReadItem forceItem = null;
			if(sr.Exists("Force"))
			{
				forceItem = sr.ReadObject("Force");
				if(forceItem != null)
				{
					if(forceItem.Exists("ValueID"))
					{
						force_ObjectID = forceItem.ReadInt64("ValueID");
						if(force_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(force_ObjectID))
							Force = (DrivingForce)ClassCreator.AllStaticObjects[force_ObjectID];
					}
				}
			}
		}
		public string Serialize(string tag_name)
		{
			if (tag_name == "")
				tag_name = "DrivingForceValue";

			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// Writes ClassID, then Force, then Value. Force is written as an ObjectID field, or as a
		/// Hash field plus the nested object the first time that hash appears in this writer. Value
		/// is always written.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "DrivingForceValue";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 8603666823256441081L);
			#region Force DrivingForce
			if(Force != null)
			{
			if(Force.DrivingForce_ObjectID != 0)
			{
				sw.WriteField("Force.ObjectID", Force.DrivingForce_ObjectID);
			}
			else
			{
				sw.WriteField("Force.Hash",Force.GetHashCode());
				if(!sw.ObjSet.Contains(Force.GetHashCode()))
				{
				Force.Serialize(sw, "Force");
				sw.ObjSet.Add(Force.GetHashCode());
				}
			}
			}
			#endregion Force DrivingForce
			#region Value Int32
			sw.WriteField("Value", Value);
			#endregion Value Int32
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when the tag is absent or has no fields. When ClassID does not match, it
		/// returns a default object without reading any fields.
		/// </summary>
		public static DrivingForceValue Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
				tag_name = "DrivingForceValue";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject(tag_name);
					try {
					if ((item != null) && (item.Fields != null) && (item.Fields.Count > 0))
					{
						DrivingForceValue obj = new DrivingForceValue();
						if (item.ReadInt64("ClassID") == 8603666823256441081)
							obj.Deserialize(item, isStatic);
						return obj;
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
		/// Force is reset to null first, so a missing or unresolvable reference leaves it null.
		/// With isStatic, this object is registered in AllStaticObjects under its StaticObjectID,
		/// unless that ID is already taken.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Force = null;
			if (sr != null)
			{
				int force_Hash = 0;
				long force_ObjectID = 0;
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					DrivingForceValue_ObjectID = sr.ReadInt64("StaticObjectID");
					if (DrivingForceValue_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(DrivingForceValue_ObjectID))
						ClassCreator.AllStaticObjects[DrivingForceValue_ObjectID]=this;
				}
				if (sr.Exists("Force.ObjectID"))
				{
				force_ObjectID = sr.ReadInt64("Force.ObjectID");
				// Looks in StaticObjects here, whereas LoadMod and InitMod use AllStaticObjects.
				if (force_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(force_ObjectID))
					Force = (DrivingForce)ClassCreator.StaticObjects[force_ObjectID];
				}
				else if (sr.Exists("Force") || sr.Exists("Force.Hash"))
				{
				force_Hash = sr.ReadInt32("Force.Hash");
				// Reuses an object already read under this hash; otherwise reads the nested item.
				// The new object is registered only after its own fields are read.
				if (force_Hash != 0 && sr.StringReader.Exists(force_Hash))
					Force = (DrivingForce)sr.StringReader.Objects[force_Hash];
				else
				{
							Force = new DrivingForce();
					ReadItem force_item = sr.ReadObject("Force");
					Force.Deserialize(force_item, isStatic);
					if (force_Hash != 0)
						sr.StringReader.Objects[force_Hash] = Force;
				}
				}
				// Read without an existence check, matching Serialize, which always writes Value.
				Value = sr.ReadInt32("Value");
			}
		}
	}
}
