/*
 * Holds a string Key and an int Value and carries several separate persistence formats for them.
 * These are a packed dictionary list with back-references (Pack and UnPack), a plain binary
 * stream, a versioned binary stream whose fields are tagged by hash keys and end positions, a
 * tagged item stream used by Save and Load, and a named-field string format used by Serialize,
 * Deserialize and LoadMod. Each writer has a reader that must consume fields in the same order and
 * with the same tagging. Static state shared across instances includes the ReadField lookup built
 * once in the static constructor, the OnObjectCreated hook and ClassCreator's static object
 * registries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using DeExtensions;

namespace LogicEngine
{
	public class StringValue : IPackable, IClonable 
	{ 
		/// <summary>
		/// Raised from the parameterless constructor for each new instance, including those made by
		/// UnPack and the deserialize helpers; the copy constructor does not raise it.
		/// </summary>
		public static Action<StringValue> OnObjectCreated;

		/// <summary>
		/// Pack_Num and Pack_ID remember this object's index in the last pack list and the ID of
		/// that pack run, so a second reference in the same run becomes a back-reference.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;
		public StringValue PrototypeObject;

		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
		}

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
		}

		/// <summary>
		/// Set from ClassCreator.NewHash in the parameterless constructor; the copy constructor
		/// leaves it at 0, so HashID assigns one on first read.
		/// </summary>
		private int hashID;

		public string EditorObjectName { get; set; }

		public long Static_ObjectID { get { return StringValue_ObjectID; } }
		/// <summary>
		/// Nonzero only after Deserialize with isStatic. When ClassCreator.StaticObjects holds this
		/// ID, Pack writes a reference by the ID instead of the fields.
		/// </summary>
		public long StringValue_ObjectID;


		private delegate void DReadStringValueField(GBufferReader br, StringValue obj);
		/// <summary>
		/// Maps a field key to the reader for that field, used by the versioned binary format.
		/// </summary>
		private static Dictionary<string, DReadStringValueField> ReadField = new Dictionary<string, DReadStringValueField>();
		static StringValue()
		{
			// Each field is registered under both its hash-pair key and its name/type key, so
			// DeserializeFieldVersionSafe can fall back from the first to the second.
			ReadField[Utils.GetHash("Key", "string")] = ReadField[Utils.GetHash(537614270343602748L, 4L)] = (GBufferReader br, StringValue obj) => obj.Key = br.ReadString();
			ReadField[Utils.GetHash("Value", "int")] = ReadField[Utils.GetHash(7383085803670528974L, 1L)] = (GBufferReader br, StringValue obj) => obj.Value = br.ReadInt32();
		}

		public int HashID
		{
			get
			{
				// Lazy assignment for instances made by the copy constructor; Interlocked.Exchange
				// makes the store atomic.
				if (hashID == 0)
					Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}

		/// <summary>
		/// An empty Key and a zero Value are the defaults that Pack, Save and CalcMaxSize treat as
		/// absent.
		/// </summary>
		public string Key = "";
		public int Value = 0;
		
		public StringValue()
		{
			hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null) OnObjectCreated(this);
		}

		~StringValue()
		{
		}

		public void CopyFrom(StringValue obj)
		{
			if (obj == null)
				return;
			Key = obj.Key;
			Value = obj.Value;
		}

		/// <summary>
		/// Copies both fields without drawing a hash or raising OnObjectCreated; a null source
		/// leaves the defaults. Clone and CloneObject both go through here.
		/// </summary>
		public StringValue(StringValue obj)
		{
			if (obj == null)
				return;
			Key = obj.Key;
			Value = obj.Value;
		}

		public void Clear()
		{
			Key = "";
			Value = 0;
		}

		public StringValue Clone()
		{
			return new StringValue(this);
		}

		public object CloneObject()
		{
			return new StringValue(this);
		}

		public List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();

			// Ticks give each packing run a fresh ID, so Pack_ID values left by an earlier run do
			// not match and every object is written again.
			long packID = DateTime.Now.Ticks;

			this.Pack(packList, packID);

			return packList;
		}

		public object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string class_name = this.GetType().Name;
			// A registered static object is written only as a "ClassName#ID" reference, not as an
			// entry.
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return class_name + "#" + Static_ObjectID;

			// Already packed in this run: return a reference to the existing entry, so a shared
			// object is stored once.
			if (Pack_ID == packID)
				return class_name + "#" + Pack_Num;

			Dictionary<string, object> dict_this = new Dictionary<string, object>();
			// The entry is added and Pack_ID is set before the fields are written, so any later
			// reference to this object in the same run resolves to this index.
			int packNum = Global.AddItem(packList, dict_this);
			Pack_ID = packID;
			Pack_Num = packNum;
			dict_this["Pack_Num"] = packNum;
			// Default values are omitted; for example, Key "" with Value 5 yields an entry holding
			// only Pack_Num and Value, and UnPack leaves missing fields at their defaults.
			if (!string.IsNullOrEmpty(Key))
				dict_this["Key"] = Key;
			if (Value != 0)
				dict_this["Value"] = Value;
			return class_name + "#" + packNum;
		}

		public static StringValue UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (StringValue)UnPack(packList, 0, objList);
			}
			return null;
		}

		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// An ID with any bit set above the low 32 is looked up as a static object ID. Any
			// other ID is an index into packList, so UnPackObject's id 0 reads entry 0.
			if (((id) >> 32) != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
				return null;
			}

			int idInt = (int)(id);
			object obj;
			// objList caches objects by index. The new object is stored before its fields are
			// read, so repeated requests for the same index return one instance.
			if (objList.TryGetValue(idInt, out obj)) return obj;
			// Indexes past the end of packList yield null.
			if (idInt < packList.Count)
			{
				Dictionary<string, object> dict_this = packList[idInt];
				StringValue new_obj = new StringValue();
				objList[idInt] = new_obj;
				if (dict_this.TryGetValue("Pack_Num", out obj)) new_obj.Pack_Num = Convert.ToInt32(obj);
				if (dict_this.TryGetValue("Key", out obj)) new_obj.Key = Convert.ToString(obj);
				if (dict_this.TryGetValue("Value", out obj)) new_obj.Value = Convert.ToInt32(obj);
				return new_obj;
			}

			return null;
		}

		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, this.SerializeBin());
		}

		/// <summary>
		/// The zip variants compress the same bytes with Utils.CompressData, so they must be read
		/// back with the matching decompressing method.
		/// </summary>
		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
		}

		public byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				this.SerializeBin(bw);
				return bw.ToArray();
			}
		}

		public byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				this.SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		public void SerializeBin(GBufferWriter bw)
		{
			// Plain format: class name, Key, then Value, with no field count or tags.
			// DeserializeBin(GBufferReader) reads Key and Value in this order after the caller has
			// consumed the class name.
			bw.Write("StringValue");
			bw.Write(this.Key);
			bw.Write(this.Value);
		}

		public void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
		}

		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
		}

		public byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				this.SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				this.SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			// Each field is written as a hash-pair key, a name/type key, a 4-byte slot, and then
			// the value. The slot is back-filled with the stream position just after the value, so
			// a reader that does not know the field can jump past it.
			bw.Write("StringValue"); // ClassName
			bw.Write(2); // fieldCount
			bw.Write(Utils.GetHash(537614270343602748L, 4L));
			bw.Write(Utils.GetHash("Key", "string"));
			int pos = bw.Position;
			bw.Write((int)0); // bytesCount
			bw.Write(this.Key);
			int newpos = bw.Position;
			// Rewind to the slot, store the end position, then return to the end to continue
			// writing.
			bw.Position = pos;
			bw.Write(newpos);
			bw.Position = newpos;
			bw.Write(Utils.GetHash(7383085803670528974L, 1L));
			bw.Write(Utils.GetHash("Value", "int"));
			pos = bw.Position;
			bw.Write((int)0); // bytesCount
			bw.Write(this.Value);
			newpos = bw.Position;
			bw.Position = pos;
			bw.Write(newpos);
			bw.Position = newpos;
		}

		public void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
				this.DeserializeBin(File.ReadAllBytes(fileName));
		}

		public void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
				this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		public void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				// The class name is read and discarded without being checked.
				br.ReadString(); // ClassName
				this.DeserializeBin(br);
			}
		}

		public void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString(); // ClassName
				this.DeserializeBin(br);
			}
		}

		public void DeserializeBin(GBufferReader br)
		{
			// Reads must follow SerializeBin's order exactly, since the stream has no tags to
			// locate fields by.
			this.Key = br.ReadString();
			this.Value = br.ReadInt32();
		}

		public static StringValue DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString(); // ClassName
				return StringValue.DeserializeObject(br);
			}
		}

		public static StringValue DeserializeObject(GBufferReader br)
		{
			StringValue obj = new StringValue();
			obj.DeserializeBin(br);
			return obj;
		}

		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool res = true;
			try
			{
				// Any exception, such as running out of data, is logged through Error.AddError and
				// reported as false; fields already read keep their new values.
				int num_fields = br.ReadInt32();
				for (int i = 0; i < num_fields; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception e)
			{
				res = false;
				Error.AddError(e.Message);
			}
			return res;
		}

		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// Reads the field header in the writer's order: hash-pair key, name/type key, end
			// position.
			string hashID = br.ReadString();
			string hashName = br.ReadString();
			int num_bytes = br.ReadInt32();

			// Lookup tries the hash-pair key first, then the name/type key.
			if (ReadField.ContainsKey(hashID))
			{
				ReadField[hashID](br, this);
			}
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID StringValue." + hashName + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(hashName))
				{
					ReadField[hashName](br, this);
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName StringValue." + hashName + " not found. Goto next field.");
					// num_bytes holds the absolute end position written by
					// SerializeBinVersionSafe, so assigning it skips the unknown value.
					br.Position = num_bytes;
				}
			}
		}

		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
				this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
				this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}

		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString(); // ClassName
				this.DeserializeBinVersionSafe(br);
			}
		}

		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString(); // ClassName
				this.DeserializeBinVersionSafe(br);
			}
		}


		public static StringValue DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString(); // ClassName
				return StringValue.DeserializeObjectVersionSafe(br);
			}
		}

		public static StringValue DeserializeObjectVersionSafe(GBufferReader br)
		{
			StringValue obj = new StringValue();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		public void CalcMaxSize(ProgressCalc pc)
		{
			// Counts the opening 'O' item and the closing 'E' item through MaxValue, and each
			// non-default field through IncMax, matching what Save writes. For Key "a" and Value
			// 0, that is the two frame items plus one field.
			pc.MaxValue++;

			if (Key != "") pc.IncMax(1);
			if (Value != 0) pc.IncMax(1);

			pc.MaxValue++;
		}

		public void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) this.CalcMaxSize(prg);

			// Builds the whole output in memory and writes the file only after the saver is
			// disposed; SaveStr passes the file name to the saver instead.
			byte[] data = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// The hash tag is GetHashCode cast to uint, so it prints without a sign.
				this.Save(fs, "StringValue", "5E75FD4D0D02DF89", ((uint)this.GetHashCode()).ToString());
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}

		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) this.CalcMaxSize(prg);

			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				this.Save(fs, "StringValue", "5E75FD4D0D02DF89", ((uint)this.GetHashCode()).ToString());
			}
		}

		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// An empty objID writes a bare object header without class and field IDs.
			if (objID != "")
			{
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "5E75FD4D0D02DF89", FieldID = objID, KeyValue = key, Hash = objHash });
			}
			else
			{
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}

			// Fields are written as 'P' items tagged with the fixed field IDs that Load switches
			// on; default values are skipped, and the 'E' item closes the object.
			if (!string.IsNullOrEmpty(this.Key)) fs.Write(new FSItem('P') { Name = "Key", FieldType = "String", FieldID = "0775FD549A02E23C", Value = this.Key });
			if (this.Value != 0) fs.Write(new FSItem('P') { Name = "Value", FieldType = "Int", FieldID = "6675FD6BD202E3CE", Value = (this.Value).ToString() });

			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				{
					this.Load(fs);
				}
			}
		}

		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					this.Load(fs);
				}
			}
		}

		public void Load(FileStringLoader sr)
		{
			// Reads items until the 'E' item that closes this object or the end of the stream;
			// items with unknown field IDs are ignored.
			while (!sr.EndFile)
			{
				FSItem item = sr.Read();
				if (item.Mode == 'E') return;
				switch (item.FieldID)
				{
					case "0775FD549A02E23C":// Key:String
						{
							FSItem fsitem = item;
							// A matching field type is read directly. Otherwise the item is
							// treated as the start of a block, and items are skipped up to the end
							// item carrying this field ID.
							if (fsitem.FieldType == "String")
							{
								if (fsitem.Mode != 'E' || fsitem.FieldID != "0775FD549A02E23C")
								{
									Key = fsitem.AsString();
								}
							}
							else
							{
								if (fsitem.Mode == 'E' && fsitem.FieldID == "0775FD549A02E23C") break;
								do
								{
									fsitem = sr.Read();
									if (fsitem.Mode == 'E' && fsitem.FieldID == "0775FD549A02E23C") break;
								} while (!sr.EndFile);
							}
						} break;
					case "6675FD6BD202E3CE":// Value:Int
						{
							FSItem fsitem = item;
							// Same handling as Key: an Int is read directly; otherwise items are
							// skipped up to this field's end item.
							if (fsitem.FieldType == "Int")
							{
								if (fsitem.Mode != 'E' || fsitem.Mode == 'E' && fsitem.FieldID != "6675FD6BD202E3CE")
								{
									Value = fsitem.AsInt();
								}
							}
							else
							{
								if (fsitem.Mode == 'E' && fsitem.FieldID == "6675FD6BD202E3CE") break;
								do
								{
									fsitem = sr.Read();
									if (fsitem.Mode == 'E' && fsitem.FieldID == "6675FD6BD202E3CE") break;
								} while (!sr.EndFile);
							}
						} break;
				}
			}
		}

		public void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					// Only the object under the "StringValue" tag is applied, and only when it has
					// fields; RootObject is freed whether or not applying throws.
					ReadItem xi = sr.RootObject.ReadObject("StringValue");
					try
					{
						if (xi != null && xi.Fields != null && xi.Fields.Count > 0) { this.LoadMod(xi); }
					}
					catch (Exception)
					{
						throw;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		public void LoadMod(ReadItem sr)
		{
			// Unlike Deserialize, this overwrites only the fields present in the data, so absent
			// ones keep their current values.
			if (sr == null) return;
			if (sr.Exists("Key")) { this.Key = sr.ReadString("Key"); }
			if (sr.Exists("Value")) { this.Value = sr.ReadInt32("Value"); }
		}

		public void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem xi = sr.RootObject.ReadObject("StringValue");
					try
					{
						if (xi != null && xi.Fields != null && xi.Fields.Count > 0) { this.InitMod(xi); }
					}
					catch (Exception)
					{
						throw;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Has no fields to initialise; InitMod(string) still parses and frees the data.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
		}

		public string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "StringValue";
			using (GStringWriter sw = new GStringWriter())
			{
				this.Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "StringValue";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// The ClassID written here is the value Deserialize(string) compares before filling
			// the object.
			sw.WriteField("ClassID", 6806624919212973961);
			sw.WriteField("Key", this.Key);
			sw.WriteField("Value", this.Value);

			sw.WriteEndObject(tag_name);
		}

		public static StringValue Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "StringValue";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem xi = sr.RootObject.ReadObject(tag_name);
					try
					{
						// With a matching tag but a different ClassID, the method still returns a
						// new object with default fields.
						if (xi != null && xi.Fields != null && xi.Fields.Count > 0)
						{
							StringValue obj = new StringValue();
							if (xi.ReadInt64("ClassID") == 6806624919212973961)
								obj.Deserialize(xi, isStatic);
							return obj;
						}
					}
					catch (Exception)
					{
						throw;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}

		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			if (sr == null) return;
			// The static ID is read only when isStatic is set. The object registers in
			// ClassCreator.AllStaticObjects unless the ID is 0 or already taken, so the first
			// object loaded with a given ID keeps it.
			if (sr.Exists("StaticObjectID") && isStatic) {
				this.StringValue_ObjectID = sr.ReadInt64("StaticObjectID");
				if (StringValue_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(StringValue_ObjectID))
					ClassCreator.AllStaticObjects[StringValue_ObjectID] = this;
			}
			// Both fields are read unconditionally, so whatever ReadString and ReadInt32 return
			// for an absent name replaces the current values.
			this.Key = sr.ReadString("Key");
			this.Value = sr.ReadInt32("Value");
		}
	}
}
