using System;
using System.Collections.Generic;
using System.Threading;

namespace LogicEngine
{
	// -------- DEE Class ---------------------------------
	/// <summary>
	/// A stat type with a whole-number value, used for stat changes (Trait.ChangeStat) and as the
	/// base of Stat. The data members follow the generated layout of the other data classes; the
	/// field IDs of Type and Value are the ones Stat writes for these inherited fields, and the
	/// class ID is the one Trait writes for its List&lt;StatInt&gt;.
	/// </summary>
	public class StatInt : IPackable, IClonable
	{
		// ---------- Packing Variables ------------------
		public int Pack_Num;
		/// <summary>
		/// Stamp of the PackObject pass that last packed this object. A matching stamp means the
		/// object is already in the pack list at Pack_Num.
		/// </summary>
		public long Pack_ID;

		public long StatInt_ObjectID;

		// ----- Obj Variables --------
		public StatType Type;
		public int Value;

		private int hashID;

		public virtual string EditorObjectName { get; set; }

		public virtual long Static_ObjectID
		{
			get { return StatInt_ObjectID; }
		}

		/// <summary>
		/// Identity used by the binary writers to write a shared object once; drawn lazily.
		/// </summary>
		public int HashID
		{
			get
			{
				if (hashID == 0)
					Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}

		// ---------- Reader ------------------
		private delegate void DReadStatIntField(GBufferReader br, StatInt obj);
		/// <summary>
		/// Field readers for the version-safe format, each under its hash ID and its name hash.
		/// </summary>
		private static Dictionary<string, DReadStatIntField> ReadField = new Dictionary<string, DReadStatIntField>();
		static StatInt()
		{
			ReadField[Utils.GetHash("Type", "StatType")] = ReadField[Utils.GetHash(0x671BFB89BC077B3E, 0x771BBB68C0061EC5)] = (br, obj) =>
			{
				obj.Type = ReadTypeReference(br);
			};
			ReadField[Utils.GetHash("Value", "int")] = ReadField[Utils.GetHash(0x431BFB915E077E02, 0x0000000000000001)] = (br, obj) => { obj.Value = br.ReadInt32(); };
		}

		/// <summary>
		/// Reference marker: -1 null, -2 a static ID follows, otherwise a pack number whose body
		/// follows the first time it is seen.
		/// </summary>
		private static StatType ReadTypeReference(GBufferReader br)
		{
			int packNum = br.ReadInt32();
			if (packNum == -1)
				return null;
			if (packNum == -2)
			{
				long static_id = br.ReadInt64();
				if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
					return (StatType)ClassCreator.StaticObjects[static_id];
				return null;
			}
			if (br.ContainReadObject(packNum))
				return (StatType)br.GetReadObject(packNum);
			StatType type = ClassCreator.Create(br.ReadString()) as StatType;
			if (type != null)
			{
				br.AddToReadObject(packNum, type);
				type.DeserializeBinVersionSafe(br);
			}
			return type;
		}

		// ---------- UObject ------------------
		public StatInt()
		{
			hashID = ClassCreator.NewHash;
		}

		/// <summary>
		/// Type is shared with the source, Value copied.
		/// </summary>
		public StatInt(StatInt obj)
		{
			if (obj == null) return;
			Type = obj.Type;
			Value = obj.Value;
		}

		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
		}

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
		}

		public virtual void Clear()
		{
			Type = null;
			Value = 0;
		}

		public object CloneObject()
		{
			return new StatInt(this);
		}

		#region Pack / UnPack
		public virtual List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			long packID = System.DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}

		public virtual object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string className = GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) return className + "#" + Static_ObjectID;
			if (Pack_ID == packID) return className + "#" + Pack_Num;
			Dictionary<string, object> dict = new Dictionary<string, object>();
			// Added and stamped before the fields, so a cycle back here gives a "#num" reference.
			int num = Global.AddItem<Dictionary<string, object>>(packList, dict);
			Pack_ID = packID;
			Pack_Num = num;
			dict["Pack_Num"] = num;
			if (Type != null)
				dict["Type"] = Type.Pack(packList, packID);
			if (Value != 0)
				dict["Value"] = Value;
			return className + "#" + num;
		}

		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// Ids with bits above the low 32 are static object IDs; others index packList.
			if (id >> 32 != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
			}
			else
			{
				int num = (int)id;
				object obj;
				if (objList.TryGetValue(num, out obj)) return obj;
				if (num < packList.Count)
				{
					Dictionary<string, object> dict = packList[num];
					StatInt cls_obj = new StatInt();
					objList[num] = cls_obj;
					if (dict.TryGetValue("Pack_Num", out obj)) cls_obj.Pack_Num = Convert.ToInt32(obj);
					if (dict.TryGetValue("Type", out obj)) cls_obj.Type = (StatType)ClassCreator.UnPack(obj, packList, objList);
					if (dict.TryGetValue("Value", out obj)) cls_obj.Value = Convert.ToInt32(obj);
					return cls_obj;
				}
			}
			return null;
		}
		#endregion

		#region Serializing
		public virtual void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}

		public virtual void SerializeToBinFileZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		public virtual byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter()) { SerializeBin(bw); return bw.ToArray(); }
		}

		public virtual byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter()) { SerializeBin(bw); return Utils.CompressData(bw.ToArray()); }
		}

		/// <summary>
		/// Layout: class name, the Type reference, Value. DeserializeBin reads after the name.
		/// </summary>
		public virtual void SerializeBin(GBufferWriter bw)
		{
			bw.Write("StatInt");
			WriteTypeReference(bw, false);
			bw.Write(Value);
		}

		private void WriteTypeReference(GBufferWriter bw, bool versionSafe)
		{
			if (Type == null)
				bw.Write(-1);
			else if (Type.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Type.Static_ObjectID);
			}
			else
			{
				int hash = Type.HashID;
				bw.Write(hash);
				// The body is written only the first time its HashID appears in this writer.
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					if (versionSafe)
						Type.SerializeBinVersionSafe(bw);
					else
						Type.SerializeBin(bw);
				}
			}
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
			using (GBufferWriter bw = new GBufferWriter()) { SerializeBinVersionSafe(bw); return bw.ToArray(); }
		}

		public virtual byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter()) { SerializeBinVersionSafe(bw); return Utils.CompressData(bw.ToArray()); }
		}

		/// <summary>
		/// Class name, field count, then per field: id hash, name hash, end offset (patched after
		/// the value) and the value.
		/// </summary>
		public virtual void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("StatInt");
			bw.Write(2);

			bw.Write(Utils.GetHash(0x671BFB89BC077B3E, 0x771BBB68C0061EC5));
			bw.Write(Utils.GetHash("Type", "StatType"));
			int sizePos = bw.Position;
			bw.Write(sizePos);
			WriteTypeReference(bw, true);
			int curPos = bw.Position;
			bw.Position = sizePos;
			bw.Write(curPos);
			bw.Position = curPos;

			bw.Write(Utils.GetHash(0x431BFB915E077E02, 0x0000000000000001));
			bw.Write(Utils.GetHash("Value", "int"));
			sizePos = bw.Position;
			bw.Write(sizePos);
			bw.Write(Value);
			curPos = bw.Position;
			bw.Position = sizePos;
			bw.Write(curPos);
			bw.Position = curPos;
		}

		public virtual void DeserializeFromBinFile(string fileName)
		{
			if (System.IO.File.Exists(fileName))
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
		}

		public virtual void DeserializeFromBinFileZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
				DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
		}

		public virtual void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data)) { DeserializeBin(br); }
		}

		public virtual void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) { DeserializeBin(br); }
		}

		public virtual void DeserializeBin(GBufferReader br)
		{
			Type = ReadTypeReference(br);
			Value = br.ReadInt32();
		}

		public static StatInt DeserializeObject(GBufferReader br)
		{
			StatInt obj = new StatInt();
			obj.DeserializeBin(br);
			return obj;
		}

		/// <summary>
		/// Reads the field count and the fields (the class name is already consumed). A failure is
		/// logged and gives false; fields read before it keep their values.
		/// </summary>
		public virtual bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				int count = br.ReadInt32();
				for (int i = 0; i < count; i++)
					DeserializeFieldVersionSafe(br);
			}
			catch (Exception e)
			{
				result = false;
				Error.AddError(e.Message);
			}
			return result;
		}

		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashID = br.ReadString();
			string hashName = br.ReadString();
			int size = br.ReadInt32();

			if (ReadField.ContainsKey(hashID))
			{
				ReadField[hashID](br, this);
			}
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID StatInt." + hashName + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(hashName))
				{
					ReadField[hashName](br, this);
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName StatInt." + hashName + " not found. Goto next field.");
					br.Position = size;
				}
			}
		}

		public virtual void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
				DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
		}

		public virtual void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (System.IO.File.Exists(fileName))
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
		}

		public virtual void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data)) { DeserializeBinVersionSafe(br); }
		}

		public virtual void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) { DeserializeBinVersionSafe(br); }
		}

		/// <summary>
		/// Mirrors Save: one step for the object, the Type reference or body, a non-zero Value,
		/// and the end record.
		/// </summary>
		public virtual void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (Type != null)
			{
				if (Type.StatType_ObjectID != 0)
					pc.IncMax(1);
				else if (!pc.ObjSet.Contains(Type.GetHashCode()))
				{
					pc.ObjSet.Add(Type.GetHashCode());
					Type.CalcMaxSize(pc);
				}
				else
					pc.IncMax(1);
			}
			if (Value != 0)
				pc.IncMax(1);
			pc.MaxValue++;
		}

		public virtual void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] buffer = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "StatInt", "471BFB81AF07787D", ((uint)GetHashCode()).ToString());
				buffer = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, buffer);
		}

		public virtual void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "StatInt", "471BFB81AF07787D", ((uint)GetHashCode()).ToString());
			}
		}

		public virtual void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "471BFB81AF07787D", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

			if (Type != null)
			{
				if (Type.StatType_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Type", ClassID = "771BBB68C0061EC5", FieldType = "Class", FieldID = "671BFB89BC077B3E", StaticID = Type.StatType_ObjectID.ToString() });
				}
				else if (!fs.ObjSet.Contains(Type.GetHashCode()))
				{
					fs.ObjSet.Add(Type.GetHashCode());
					Type.Save(fs, "Type", "671BFB89BC077B3E", ((uint)Type.GetHashCode()).ToString());
				}
				else
				{
					fs.Write(new FSItem('P') { Name = "Type", Hash = ((uint)Type.GetHashCode()).ToString(), ClassID = "771BBB68C0061EC5", FieldType = "Class", FieldID = "671BFB89BC077B3E" });
				}
			}

			// A zero Value is not written; Load leaves the current value in place.
			if (Value != 0)
				fs.Write(new FSItem('P') { Name = "Value", FieldType = "Int", FieldID = "431BFB915E077E02", Value = Value.ToString() });

			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		public virtual void Load(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
				{
					Load(fs);
				}
			}
		}

		public virtual void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}

		/// <summary>
		/// Reads items until this object's end item. On a type mismatch the field is skipped up to
		/// its own end item.
		/// </summary>
		public virtual void Load(FileStringLoader sr)
		{
			FSItem readItem;
			while (!sr.EndFile)
			{
				readItem = sr.Read();
				if (readItem.Mode == 'E') return;

				switch (readItem.FieldID)
				{
					case "671BFB89BC077B3E": // Object Type
						{
							FSItem item = readItem;
							if (readItem.FieldType == "Class" && readItem.ClassID == "771BBB68C0061EC5")
							{
								long static_id = 0;
								uint hash = 0;
								StatType val = null;
								if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
									long.TryParse(item.StaticID, out static_id);
								if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
									val = (StatType)ClassCreator.StaticObjects[static_id];
								else
								{
									if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
										uint.TryParse(item.Hash, out hash);
									if (hash != 0 && sr.Exists(hash))
										val = (StatType)sr.Objects[hash];
									else if (item.Mode != 'P')
									{
										val = new StatType();
										if (hash != 0) sr.Objects[hash] = val;
										val.Load(sr);
									}
								}
								Type = val;
							}
							else if (item.Mode == 'O')
							{
								while (!sr.EndFile)
								{
									item = sr.Read();
									if (item.Mode == 'E' && item.FieldID == "671BFB89BC077B3E") break;
								}
							}
						}
						break;
					case "431BFB915E077E02": // Field Int Value
						{
							FSItem item = readItem;
							if (readItem.FieldType == "Int")
							{
								Value = item.AsInt();
							}
							else if (item.Mode == 'O')
							{
								while (!sr.EndFile)
								{
									item = sr.Read();
									if (item.Mode == 'E' && item.FieldID == "431BFB915E077E02") break;
								}
							}
						}
						break;
				}
			}
		}

		public virtual void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject(@"StatInt");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
							LoadMod(item);
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Only keys present in the data overwrite anything. A Type with a ValueID is replaced
		/// only if that ID is registered.
		/// </summary>
		public virtual void LoadMod(ReadItem sr)
		{
			if (sr == null) return;

			if (sr.Exists("Type"))
			{
				ReadItem item = sr.ReadObject("Type");
				if (item != null)
				{
					if (item.Exists("ValueID"))
					{
						long static_id = item.ReadInt64("ValueID");
						if (static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_id))
							this.Type = (StatType)ClassCreator.AllStaticObjects[static_id];
					}
					else
					{
						this.Type?.LoadMod(item);
					}
				}
			}

			if (sr.Exists("Value"))
				this.Value = sr.ReadInt32("Value");
		}

		public virtual void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject(@"StatInt");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
							InitMod(item);
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Only rebinds Type by ID; never changes Value.
		/// </summary>
		public virtual void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			if (sr.Exists("Type"))
			{
				ReadItem item = sr.ReadObject("Type");
				if (item != null && item.Exists("ValueID"))
				{
					long static_id = item.ReadInt64("ValueID");
					if (static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_id))
						this.Type = (StatType)ClassCreator.AllStaticObjects[static_id];
				}
			}
		}

		public virtual string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "StatInt";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		public virtual void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "StatInt";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 0);

			if (Type != null)
			{
				if (Type.StatType_ObjectID != 0)
				{
					sw.WriteField("Type.ObjectID", Type.StatType_ObjectID);
				}
				else
				{
					// The body is written only the first time within this writer.
					sw.WriteField("Type.Hash", Type.GetHashCode());
					if (!sw.ObjSet.Contains(Type.GetHashCode()))
					{
						Type.Serialize(sw, "Type");
						sw.ObjSet.Add(Type.GetHashCode());
					}
				}
			}

			sw.WriteField("Value", Value);
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Type is reset first, so a missing item gives a null Type.
		/// </summary>
		public virtual void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Type = null;
			if (sr == null)
				return;

			// The static ID is taken only when loading static data, and registered only if no
			// object already holds it.
			if (sr.Exists("StaticObjectID") && isStatic)
			{
				this.StatInt_ObjectID = sr.ReadInt64("StaticObjectID");
				if (StatInt_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(StatInt_ObjectID))
					ClassCreator.AllStaticObjects[StatInt_ObjectID] = this;
			}

			if (sr.Exists("Type.ObjectID"))
			{
				long static_id = sr.ReadInt64("Type.ObjectID");
				if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
					this.Type = (StatType)ClassCreator.StaticObjects[static_id];
			}
			else if (sr.Exists("Type") || sr.Exists("Type.Hash"))
			{
				int hash = sr.ReadInt32("Type.Hash");
				if (hash != 0 && sr.StringReader.Exists(hash))
					this.Type = (StatType)sr.StringReader.Objects[hash];
				else
				{
					this.Type = new StatType();
					this.Type.Deserialize(sr.ReadObject("Type"), isStatic);
					if (hash != 0) sr.StringReader.Objects[hash] = this.Type;
				}
			}

			this.Value = sr.ReadInt32("Value");
		}
		#endregion
	}
}
