using System;
using System.Collections.Generic;
using System.Threading;

namespace LogicEngine
{
	/// <summary>
	/// Pair of whole-number coordinates. Equality and == compare only X and Y, so two distinct
	/// instances with the same coordinates are equal.
	/// </summary>
	public class DoubleInt : IPackable, IClonable
	{
		/// <summary>
		/// Raised only by the parameterless constructor, so objects built with (x, y) or by copy
		/// are not reported to subscribers.
		/// </summary>
		public static Action<DoubleInt> OnObjectCreated;

		// объявление полей класса---#fields_code_map#--->>><<<---#fields_code_map#---//<<<not_destroy //static_pack //cpp
		public int Pack_Num;
		/// <summary>
		/// Pack_ID and Pack_Num record the last pack pass that wrote this object and its index in
		/// that pass's list. A repeat visit in the same pass returns a reference instead of a
		/// second copy.
		/// </summary>
		public long Pack_ID;
		public DoubleInt PrototypeObject;
		public long DoubleInt_ObjectID;

		/// <summary>
		/// Maps a field hash to a reader for the version-safe format. Each field is registered
		/// under two keys, the name-based hash and the numeric hash, so either key found in a file
		/// can resolve it.
		/// </summary>
		private static Dictionary<string, DReadDoubleIntField> ReadField = new Dictionary<string, DReadDoubleIntField>();


		// объявление свойств класса---#prop_code_map#--->>><<<---#prop_code_map#---//<<<not_destroy
		public int X;
		public int Y;
		// END FIELDS DECLARE //<<<not_destroy
		private int hashID;

		/// <summary>
		/// Does not assign hashID or raise OnObjectCreated. HashID fills hashID lazily on first
		/// read.
		/// </summary>
		public DoubleInt(int x, int y)
		{
			X = x;
			Y = y;
		}

		//static no_cpp
		public static bool operator ==(DoubleInt c1, DoubleInt c2)
		{
			// A null left operand equals only a null right operand. Otherwise calls Equals on c1,
			// so a null right operand gives false.
			if (ReferenceEquals(c1, null))
				return ReferenceEquals(c2, null);
			return c1.Equals(c2); //<<<not_destroy
		}

		//static no_cpp
		public static bool operator !=(DoubleInt c1, DoubleInt c2)
		{
			return !(c1 == c2); //<<<not_destroy
		}

		//static no_cpp
		protected bool Equals(DoubleInt other)
		{
			// The null-conditional lifts X and Y to int?. With a null other, X == null is false,
			// so the result is false instead of an exception.
			return (X == other?.X) && (Y == other?.Y); //<<<not_destroy
		}

		//static no_cpp
		public override bool Equals(object obj)
		{
			// Exact runtime type match, so a subclass instance never equals a DoubleInt. A null
			// obj throws here.
			if (obj.GetType() != GetType())
				return false;
			return Equals((DoubleInt) obj); //<<<not_destroy
		}

		//move_code //<<<not_destroy
		public string EditorObjectName { get; set; } //<<<not_destroy

		//<<<not_destroy

		//сreate //static
		public long Static_ObjectID => DoubleInt_ObjectID;

		//static
		static DoubleInt() //<<<not_destroy
		{ //<<<not_destroy
			// определение функций чтения--->>><<<---#read_funcs_map#---//<<<not_destroy
			ReadField[Utils.GetHash("X", "int")] = ReadField[Utils.GetHash(6317377280243184980, 1)] = (br, obj) => obj.X = br.ReadInt32();
			// Both keys point to the same reader. Adding a field needs both registrations, and the
			// hashes must match the ones written in SerializeBinVersionSafe.
			ReadField[Utils.GetHash("Y", "int")] = ReadField[Utils.GetHash(6317377316733630172, 1)] = (br, obj) => obj.Y = br.ReadInt32();
		} //<<<not_destroy

		//cpp
		public int HashID
		{
			get
			{
				// Zero means "not yet assigned". The exchange stores a single int atomically, but
				// two threads can still each draw a different NewHash, and the later write wins.
				if (hashID == 0)
					Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}

		//сreate
		public DoubleInt()
		{
			hashID = ClassCreator.NewHash;
			OnObjectCreated?.Invoke(this);
		}

		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
			//<<<not_destroy
		} //<<<not_destroy

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			//<<<not_destroy
		} //<<<not_destroy

		//destroy
		~DoubleInt()
		{
		}

		//copy
		public void CopyFrom(DoubleInt obj)
		{
			// A null source leaves this object unchanged instead of clearing it.
			if (obj == null)
				return; //<<<not_destroy
			X = obj.X;
			Y = obj.Y;
		}

		//copy //create //extends
		public DoubleInt(DoubleInt obj)
		{
			// Copying from null yields (0, 0). hashID stays 0 until HashID is first read.
			if (obj == null)
				return; //<<<not_destroy
			X = obj.X;
			Y = obj.Y;
		}

		//clear
		public void Clear()
		{
			X = 0;
			Y = 0;
		}

		//copy
		public DoubleInt Clone()
		{
			return new DoubleInt(this); //<<<not_destroy
		}

		//copy //clone
		public object CloneObject()
		{
			return new DoubleInt(this);
		}

		//static
		public List<Dictionary<string, object>> PackObject() //<<<not_destroy
		{ //<<<not_destroy
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>(); //<<<not_destroy
			// Ticks serves as the pass ID. Every object reached in this pass compares its Pack_ID
			// against it to detect repeats, so a new call always writes fresh entries.
			long Pack_ID = ClassCreator.NewPackID(); //<<<not_destroy
			Pack(packList, Pack_ID); //<<<not_destroy
			return packList; //<<<not_destroy
		} //<<<not_destroy


		//pack
		public object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string list_name = GetType().Name; //<<<not_destroy
			// A registered static object is packed by its ID only, never by value.
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return list_name + "#" + Static_ObjectID; //<<<not_destroy
			if (Pack_ID == packID)
				return list_name + "#" + Pack_Num; //<<<not_destroy
			Dictionary<string, object> item = new Dictionary<string, object>(); //<<<not_destroy
			int item_num = Global.AddItem(packList, item); //<<<not_destroy
			// The stamp is set before any field is written, so a cycle back to this object during
			// packing resolves to a reference.
			Pack_ID = packID; //<<<not_destroy
			Pack_Num = item_num; //<<<not_destroy
			item[nameof(Pack_Num)] = item_num; //<<<not_destroy
			//#PCK(int)#
			if (X != 0) //<<<not_destroy
				item["X"] = X; //<<<not_destroy
			//#PCK(int)#
			if (Y != 0) //<<<not_destroy
				item["Y"] = Y; //<<<not_destroy
			return list_name + '#' + item_num; //<<<not_destroy
		} //<<<not_destroy

		//static
		public static DoubleInt UnPackObject(List<Dictionary<string, object>> packList) //<<<not_destroy
		{ //<<<not_destroy
			if (packList != null && packList.Count > 0 && packList[0] != null) //<<<not_destroy
			{ //<<<not_destroy
				Dictionary<int, object> objList = new Dictionary<int, object>(); //<<<not_destroy
				return (DoubleInt) UnPack(packList, 0, objList); //<<<not_destroy
}

			return null; //<<<not_destroy
		} //<<<not_destroy

		public static object UnPack(List<Dictionary<string, object>> packList, long id,
			Dictionary<int, object> objList)
		{
			// IDs with any bit set above the low 32 are treated as static-object IDs. Smaller IDs
			// are indexes into packList.
			if ((id >> 32) != 0)
			//static//<<<not_destroy
			{ //<<<not_destroy
				if (ClassCreator.StaticObjects.ContainsKey(id)) //<<<not_destroy
					return ClassCreator.StaticObjects[id]; //<<<not_destroy
			} //<<<not_destroy
			else //<<<not_destroy
			{ //<<<not_destroy
				int num = (int) id; //<<<not_destroy
				if (objList.TryGetValue(num, out var v)) //<<<not_destroy
					return v; //<<<not_destroy
				// An index past the end of the list returns null, and a static ID that is not
				// registered also returns null.
				if (num < packList.Count) //<<<not_destroy
				{ //<<<not_destroy
					Dictionary<string, object> item = packList[num]; //<<<not_destroy
					DoubleInt obj = new DoubleInt(); //extends<<<not_destroy
					// The object is registered before its fields are read, so nested references to
					// the same index get this instance back.
					objList[num] = obj; //<<<not_destroy
					string field; //<<<not_destroy
					if (item.TryGetValue(field = nameof(Pack_Num), out v)) //<<<not_destroy
						obj.Pack_Num = Convert.ToInt32(v); //<<<not_destroy
					//#UPCK(int)#
					if (item.TryGetValue(field = nameof(X), out v)) //<<<not_destroy
						obj.X = Convert.ToInt32(v); //<<<not_destroy
					//#UPCK(int)#
					if (item.TryGetValue(field = nameof(Y), out v)) //<<<not_destroy
						obj.Y = Convert.ToInt32(v); //<<<not_destroy
					return obj; //<<<not_destroy
				} //<<<not_destroy
			} //<<<not_destroy

			return null; //<<<not_destroy
		} //<<<not_destroy

		//serialize
		public void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}

		//serialize
		public void SerializeToBinFileZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		//serialize
		public byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		//serialize
		public byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		//serialize
		public void SerializeBin(GBufferWriter bw)
		{
			// The plain binary format starts with the type name, but DeserializeBin does not read
			// that name. Callers must skip the name themselves, or fields will be misread.
			bw.Write(nameof(DoubleInt));
			//  Запись полей без сериализации---#write_field_bin#--->>><<<---#write_field_bin#---//<<<not_destroy
			bw.Write(X);
			bw.Write(Y); //DoubleInt//<<<not_destroy
		}

		//serialize
		public void SerializeToBinFileVersionSafe(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		//serialize
		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		//serialize
		public byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		//serialize
		public byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		//serialize
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write(nameof(DoubleInt));
			// The field count. It must equal the number of field blocks written below, because the
			// reader loops exactly this many times.
			bw.Write(2); //<<<not_destroy
			//  Запись полей без сериализации
			//#WRITE(int)field#
			bw.Write(Utils.GetHash(6317377280243184980, 1));
			// The block layout is a numeric-hash string, a name-hash string, an int end offset,
			// then the value. The reader takes the first string as hashName and the second as
			// hashID.
			bw.Write(Utils.GetHash("X", "int"));
			{
				int pos = bw.Position;
				// Writes a placeholder, writes the value, then seeks back and overwrites the
				// placeholder with the end position. Example: if pos is 40, the int offset covers
				// 40..43 and X covers 44..47, so 48 is patched in at 40. A reader can then jump
				// past a field it does not know.
				bw.Write(pos);
				bw.Write(X);
				int end_pos = bw.Position;
				bw.Position = pos;
				bw.Write(end_pos);
				bw.Position = end_pos;
			}
			//#WRITE(int)field#
			bw.Write(Utils.GetHash(6317377316733630172, 1));
			bw.Write(Utils.GetHash("Y", "int"));
			{
				int pos = bw.Position;
				bw.Write(pos);
				bw.Write(Y);
				int end_pos = bw.Position;
				bw.Position = pos;
				bw.Write(end_pos);
				bw.Position = end_pos;
			}
			//DoubleInt
		}

		//serialize
		public void DeserializeFromBinFile(string fileName)
		{
			if (System.IO.File.Exists(fileName))
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
		}

		//serialize
		public void DeserializeFromBinFileZip(string fileName) //<<<not_destroy
		{ //<<<not_destroy
			if (System.IO.File.Exists(fileName)) //<<<not_destroy
				DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName))); //<<<not_destroy
		} //<<<not_destroy

		//serialize
		public void DeserializeBin(byte[] data) //<<<not_destroy
		{ //<<<not_destroy
			using (GBufferReader br = new GBufferReader(data, 0)) //<<<not_destroy
			{ //<<<not_destroy
				br.ReadString();
				DeserializeBin(br); //<<<not_destroy
			} //<<<not_destroy
		} //<<<not_destroy

		//serialize
		public void DeserializeBinZip(byte[] data) //<<<not_destroy
		{ //<<<not_destroy
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) //<<<not_destroy
			{ //<<<not_destroy
				br.ReadString();
				DeserializeBin(br); //<<<not_destroy
			} //<<<not_destroy
		} //<<<not_destroy


		//serialize
		public void DeserializeBin(GBufferReader br)
		{
			//  Чтение полей без сериализации---#read_field_bin#--->>><<<---#read_field_bin#---//<<<not_destroy
			X = br.ReadInt32();
			Y = br.ReadInt32(); //DoubleInt//<<<not_destroy

			//#ON_DESERIALIZE()#
			//#OBJ_DESERIALIZE()#
		}

		//serialize
		public static DoubleInt DeserializeObject(byte[] data) //static<<<not_destroy
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		//serialize
		public static DoubleInt DeserializeObject(GBufferReader br) //static<<<not_destroy
		{
			DoubleInt obj = new DoubleInt(); //extends<<<not_destroy
			obj.DeserializeBin(br);
			return obj;
		}

		//serialize
		public bool DeserializeBinVersionSafe(GBufferReader br) //<<<not_destroy
		{ //<<<not_destroy
			bool result = true;
			// Any read failure is logged and reported as false. Fields already read keep their new
			// values, so the object may be partly updated.
			try
			{
				int fieldCount = br.ReadInt32();
				for (int i = 0; i < fieldCount; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception ex)
			{
				result = false;
				Error.AddError(ex.Message, "");
			}

			return result;
		} //<<<not_destroy

		//serialize
		private void DeserializeFieldVersionSafe(GBufferReader br) //<<<not_destroy
		{
			string hashName = br.ReadString();
			string hashID = br.ReadString();
			int pos = br.ReadInt32();
			// The first key tried is the name-hash string. The numeric-hash key is the fallback.
			if (ReadField.ContainsKey(hashName))
			{
				ReadField[hashName](br, this);
			}
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID DoubleInt." + hashID + " not found. " 
					+ "Try load by hashName...", "");
				if (ReadField.ContainsKey(hashID)) //<<<not_destroy
				{ //<<<not_destroy
					ReadField[hashID](br, this); //<<<not_destroy
				} //<<<not_destroy
				else //<<<not_destroy
				{ //<<<not_destroy
					Error.AddError("DeserializeBinVersionSafe: HashName DoubleInt." + hashID + " not found. " 
						+ "Goto next field.", "");
					// An unknown field is skipped by jumping to its stored end offset, so its
					// payload is never interpreted.
					br.Position = pos;
				} //<<<not_destroy
			}
		}

		//serialize
		public void DeserializeFromBinFileVersionSafeZip(string fileName) //<<<not_destroy
		{ //<<<not_destroy
			if (System.IO.File.Exists(fileName)) //<<<not_destroy
				DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName))); //<<<not_destroy
		} //<<<not_destroy

		//serialize
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (System.IO.File.Exists(fileName))
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
		}

		//serialize
		public void DeserializeBinVersionSafe(byte[] data) //<<<not_destroy
		{ //<<<not_destroy
			using (GBufferReader br = new GBufferReader(data, 0)) //<<<not_destroy
			{ //<<<not_destroy
				br.ReadString();
				DeserializeBinVersionSafe(br); //<<<not_destroy
			} //<<<not_destroy
		} //<<<not_destroy

		//serialize
		public void DeserializeBinVersionSafeZip(byte[] data) //<<<not_destroy
		{ //<<<not_destroy
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) //<<<not_destroy
			{ //<<<not_destroy
				br.ReadString();
				DeserializeBinVersionSafe(br); //<<<not_destroy
			} //<<<not_destroy
		} //<<<not_destroy

		//serialize
		public static DoubleInt DeserializeObjectVersionSafe(byte[] data) //static<<<not_destroy
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		//serialize
		public static DoubleInt DeserializeObjectVersionSafe(GBufferReader br) //static<<<not_destroy
		{
			DoubleInt obj = new DoubleInt(); //extends<<<not_destroy
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		//serialize
		public void CalcMaxSize(ProgressCalc pc)
		{
			// The object-begin and object-end records each add one step. A nonzero field adds one
			// more, matching what Save writes.
			pc.MaxValue++; //DoubleInt//<<<not_destroy
			//#CALC_MAX_VALUE_CLASS()#
			//#CALC_MAX_VALUE_OBJECT()#
			//#CALC_MAX_VALUE(int)#
			if (X != 0)
				pc.IncMax(1);
			//#CALC_MAX_VALUE(int)#
			if (Y != 0)
				pc.IncMax(1);
			pc.MaxValue++; //<<<not_destroy
		}

		//serialize
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) //<<<not_destroy
				CalcMaxSize(prg); //<<<not_destroy
			byte[] data = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// The hash field is the unsigned text of GetHashCode. Equals is overridden without
				// a matching GetHashCode, so this is the default object hash, which differs per
				// instance.
				Save(fs, nameof(DoubleInt), "57ABD5254504B276", ((uint) GetHashCode()).ToString(), "");
				data = fs.ToArray();
			}

			System.IO.File.WriteAllBytes(fileName, data);
		}

		//serialize
		public void SaveStr(string fileName, ProgressCalc prg = null) //<<<not_destroy
		{ //<<<not_destroy
			if (prg != null) //<<<not_destroy
				CalcMaxSize(prg); //<<<not_destroy
			using (FileStringSaver fs = new FileStringSaver(fileName, prg)) //<<<not_destroy
			{ //<<<not_destroy
				Save(fs, nameof(DoubleInt), "57ABD5254504B276", ((uint) GetHashCode()).ToString(), ""); //<<<not_destroy
} //<<<not_destroy
		} //<<<not_destroy

		//serialize
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// An empty objID writes a header without class and field IDs, but the end record still
			// carries the empty FieldID.
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "57ABD5254504B276", FieldID = objID, KeyValue = key, Hash = objHash }); //<<<not_destroy
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			//#SAVE_OBJECT_FIELD_CLASS()#
			//#SAVE_OBJECT_FIELD_OBJECT()#
			//#SAVE_OBJECT_FIELD(int)#
			if (X != 0)
				fs.Write(new FSItem('P') { Name = "X", FieldType = "Int", FieldID = "57ABD52A5D04B554", Value = X.ToString() });
			//#SAVE_OBJECT_FIELD(int)#
			if (Y != 0)
				fs.Write(new FSItem('P') { Name = "Y", FieldType = "Int", FieldID = "57ABD532DC04B6DC", Value = Y.ToString() });
			//#ON_SAVE()#
			fs.Write(new FSItem('E'){Name = objName, FieldID = objID});
			//#OBJ_SAVE(objName, objID)#
		}

		//serialize
		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (FileStringLoader sr = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
				{
					Load(sr);
				}
			}
		}

		//serialize
		public void LoadStr(string fileName, ProgressCalc prg = null) //<<<not_destroy
		{ //<<<not_destroy
			if (System.IO.File.Exists(fileName)) //<<<not_destroy
			{ //<<<not_destroy
				using (FileStringLoader sr = new FileStringLoader(fileName, prg)) //<<<not_destroy
				{ //<<<not_destroy
					Load(sr); //<<<not_destroy
				} //<<<not_destroy
			} //<<<not_destroy
		} //<<<not_destroy

		//serialize
		public void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem it = sr.Read();
				// The first 'E' record ends the loop, whichever object it belongs to. Nested
				// loaders must consume their own end records first.
				if (it.Mode == 'E')
					break;
				switch (it.FieldID)
				{
					//#LOAD_OBJECT_FIELD_CLASS()#
					//#LOAD_OBJECT_FIELD_OBJECT()#
					//#LOAD_OBJECT_FIELD(int)#
					case "57ABD52A5D04B554":
						// A field whose type is not "Int" is skipped by reading forward to its
						// matching 'E' record, so a type change does not misread data.
						if (it.FieldType == "Int")
						{
							FSItem itc = it; //<<<not_destroy
							if (itc.Mode == 'E' && itc.FieldID == "57ABD52A5D04B554") //<<<not_destroy
								break; //<<<not_destroy
							X = itc.AsInt();
						}
						else
						{
							FSItem itc = it; //<<<not_destroy
							if (itc.Mode == 'E' && itc.FieldID == "57ABD52A5D04B554") //<<<not_destroy
								break; //<<<not_destroy
							do
							{
								itc = sr.Read();
								if (itc.Mode == 'E' && itc.FieldID == "57ABD52A5D04B554")
									break;
							} while (!sr.EndFile);
						}

						break;
					//#LOAD_OBJECT_FIELD(int)#
					case "57ABD532DC04B6DC":
						if (it.FieldType == "Int")
						{
							FSItem itc = it; //<<<not_destroy
							if (itc.Mode != 'E' || itc.FieldID != "57ABD532DC04B6DC") //<<<not_destroy
								Y = itc.AsInt();
						}
						else
						{
							FSItem itc = it; //<<<not_destroy
							if (itc.Mode == 'E' && itc.FieldID == "57ABD532DC04B6DC") //<<<not_destroy
								break; //<<<not_destroy
							do
							{
								itc = sr.Read();
								if (itc.Mode == 'E' && itc.FieldID == "57ABD532DC04B6DC")
									break;
							} while (!sr.EndFile);
						}

						break;
					//#ON_LOAD()#
				}
			}
		}

		//serialize
		public void LoadMod(string data) //<<<not_destroy
		{
			using (GStringReader gsr = new GStringReader(data)) //<<<not_destroy
			{ //<<<not_destroy
				if (gsr.RootObject != null) //<<<not_destroy
				{ //<<<not_destroy
					ReadItem sr = gsr.RootObject.ReadObject(nameof(DoubleInt)); //<<<not_destroy
					try //<<<not_destroy
					{ //<<<not_destroy
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0) //<<<not_destroy
						{ //<<<not_destroy
							LoadMod(sr); //<<<not_destroy
						} //<<<not_destroy
					} //<<<not_destroy
					catch (Exception ex) //<<<not_destroy
					{ //<<<not_destroy
						// Rethrowing with "throw ex" resets the stack trace. The finally still
						// frees the root object.
						throw ex; //<<<not_destroy
					} //<<<not_destroy
					finally //<<<not_destroy
					{ //<<<not_destroy
						gsr.RootObject.Free(); //<<<not_destroy
					} //<<<not_destroy
				} //<<<not_destroy
			} //<<<not_destroy
		} //<<<not_destroy

		//serialize
		public void LoadMod(ReadItem sr) //<<<not_destroy
		{ //<<<not_destroy
			if (sr == null) //<<<not_destroy
				return; //<<<not_destroy
			if (sr.Exists(nameof(X))) //<<<not_destroy
			{ //<<<not_destroy
				X = sr.ReadInt32(nameof(X)); //<<<not_destroy
			} //<<<not_destroy
			if (sr.Exists(nameof(Y))) //<<<not_destroy
			{ //<<<not_destroy
				Y = sr.ReadInt32(nameof(Y)); //<<<not_destroy
			} //<<<not_destroy
		} //<<<not_destroy

		//serialize
		public void InitMod(string data) //<<<not_destroy
		{ //<<<not_destroy
			using (GStringReader gsr = new GStringReader(data)) //<<<not_destroy
			{ //<<<not_destroy
				if (gsr.RootObject != null) //<<<not_destroy
				{ //<<<not_destroy
					ReadItem sr = gsr.RootObject.ReadObject(nameof(DoubleInt)); //<<<not_destroy
					try //<<<not_destroy
					{ //<<<not_destroy
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0) //<<<not_destroy
						{ //<<<not_destroy
							InitMod(sr); //<<<not_destroy
						} //<<<not_destroy
					} //<<<not_destroy
					catch (Exception ex) //<<<not_destroy
					{ //<<<not_destroy
						throw ex; //<<<not_destroy
					} //<<<not_destroy
					finally //<<<not_destroy
					{ //<<<not_destroy
						gsr.RootObject.Free(); //<<<not_destroy
					} //<<<not_destroy
				} //<<<not_destroy
			} //<<<not_destroy
		} //<<<not_destroy

		//serialize
		public void InitMod(ReadItem sr) //<<<not_destroy
		{ //<<<not_destroy
		} //<<<not_destroy

		//serialize
		public string Serialize(string tag_name) //<<<not_destroy
		{ //<<<not_destroy
			if (tag_name == "") //<<<not_destroy
				tag_name = nameof(DoubleInt); //<<<not_destroy
			using (GStringWriter gsw = new GStringWriter()) //<<<not_destroy
			{ //<<<not_destroy
				Serialize(gsw, tag_name); //<<<not_destroy
				return gsw.ToString(); //<<<not_destroy
			} //<<<not_destroy
		} //<<<not_destroy

		//serialize
		public void Serialize(GStringWriter sw, string tag_name) //<<<not_destroy
		{ //<<<not_destroy
			if (tag_name == "") //<<<not_destroy
				tag_name = nameof(DoubleInt); //<<<not_destroy
			if (sw == null) //<<<not_destroy
				sw = new GStringWriter(); //<<<not_destroy
			sw.WriteObject(tag_name); //<<<not_destroy
			sw.WriteField("ClassID", 0x57ABD5254504B276); //<<<not_destroy
			sw.WriteField(nameof(X), X); //<<<not_destroy
			sw.WriteField(nameof(Y), Y); //<<<not_destroy
			sw.WriteEndObject(tag_name); //<<<not_destroy
		} //<<<not_destroy

		//serialize
		public static DoubleInt Deserialize(string data, string tag_name, bool isStatic = false) //static<<<not_destroy
		{ //<<<not_destroy
			if (tag_name == "") //<<<not_destroy
				tag_name = nameof(DoubleInt); //<<<not_destroy
			using (GStringReader gsr = new GStringReader(data)) //<<<not_destroy
			{ //<<<not_destroy
				if (gsr.RootObject != null) //<<<not_destroy
				{ //<<<not_destroy
					ReadItem sr = gsr.RootObject.ReadObject(tag_name); //<<<not_destroy
					try //<<<not_destroy
					{ //<<<not_destroy
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0) //<<<not_destroy
						{ //<<<not_destroy
							DoubleInt obj = new DoubleInt(); //extends<<<not_destroy
							// A ClassID mismatch still returns a new object, left at (0, 0) with
							// no hashID change.
							if (sr.ReadInt64("ClassID") == 0x57ABD5254504B276) //<<<not_destroy
								obj.Deserialize(sr, isStatic); //<<<not_destroy
							return obj; //<<<not_destroy
						} //<<<not_destroy
					} //<<<not_destroy
					catch (Exception ex) //<<<not_destroy
					{ //<<<not_destroy
						throw ex; //<<<not_destroy
					} //<<<not_destroy
					finally //<<<not_destroy
					{ //<<<not_destroy
						gsr.RootObject.Free(); //<<<not_destroy
					} //<<<not_destroy
				} //<<<not_destroy
			} //<<<not_destroy

			return null; //<<<not_destroy
		} //<<<not_destroy

		//serialize
		public void Deserialize(ReadItem sr, bool isStatic = false) //<<<not_destroy
		{ //<<<not_destroy
			if (sr == null) //<<<not_destroy
				return; //<<<not_destroy
			// Registration happens only when the caller asks for static handling. An ID already
			// present in AllStaticObjects keeps its first owner.
			if (sr.Exists("StaticObjectID") && isStatic) //<<<not_destroy
			{ //<<<not_destroy
				DoubleInt_ObjectID = sr.ReadInt64("StaticObjectID"); //<<<not_destroy
				if (DoubleInt_ObjectID != 0 && //<<<not_destroy
				    !ClassCreator.AllStaticObjects.ContainsKey(DoubleInt_ObjectID)) //<<<not_destroy
					ClassCreator.AllStaticObjects[DoubleInt_ObjectID] = this; //<<<not_destroy
			} //<<<not_destroy
			// Unlike LoadMod, this reads X and Y without checking that they exist. What an absent
			// key yields depends on ReadItem.
			X = sr.ReadInt32(nameof(X)); //<<<not_destroy
			Y = sr.ReadInt32(nameof(Y)); //<<<not_destroy
			//#ON_MOD_DESERIALIZE()#
			//#OBJ_DESERIALIZE()#
		} //<<<not_destroy
		//#GENERATE_CODE#

		private delegate void DReadDoubleIntField(GBufferReader br, DoubleInt obj);
	}
}
