/*
 * Holds a reference to a Season plus two integers, Round and End, and converts that state to and
 * from several formats: a list of dictionaries, a positional binary stream, a tagged binary stream
 * that can skip unknown fields, a stream of FileStringSaver items, and a GStringWriter text form,
 * with partial updates through LoadMod and InitMod. The formats share two rules for the Season
 * reference. If it has a static object ID, only that ID is written. Otherwise the Season is
 * written in full the first time and as a back-reference after that. Readers register a new object
 * before reading its body, so later references resolve to the same instance. The byte[] binary
 * readers consume the leading class name before calling the stream overloads, which expect it to
 * be gone already.
 */
namespace LogicEngine
{
	public class CurrentSeason : IPackable, IClonable
	{
		/// <summary>
		/// Pack_Num is this object's index in the pack list from the most recent Pack call, and
		/// Pack_ID identifies that packing run. Together they let Pack write a back-reference
		/// instead of a second copy when the same object is reached again in the same run.
		/// </summary>
		public int	Pack_Num;
		public long	Pack_ID;
		public CurrentSeason PrototypeObject;
		/// <summary>
		/// Static object ID. When it is non-zero and registered in ClassCreator.StaticObjects, Pack
		/// writes only a reference. Deserialize sets it when called with isStatic.
		/// </summary>
		public long CurrentSeason_ObjectID;
		public string EditorObjectName { get; set; }
		public long Static_ObjectID { get { return CurrentSeason_ObjectID; } }

#region RAM Map Properties
#region Class Fields
		/// <summary>
		/// Field readers for the tagged binary format. Each field is registered under two keys, one
		/// hashed from numbers and one from names, because the writer emits both keys and
		/// DeserializeFieldVersionSafe tries them in that order.
		/// </summary>
		private static System.Collections.Generic.Dictionary<string, DReadCurrentSeasonField> ReadField = new System.Collections.Generic.Dictionary<string, DReadCurrentSeasonField>();

		public Season Season;
		public int Round;
		public int End;
#endregion Class Fields
#endregion RAM Map Properties

#region Class Events
		static CurrentSeason()
		{
			// Season is encoded as an int32 tag: -1 means null, -2 is followed by an int64 static
			// ID, and any other value is the writer's HashID for the object. A static ID that is
			// zero or not registered becomes null.
			ReadField[Utils.GetHash("Season","Season")] = ReadField[Utils.GetHash(7297761446413467803,8588829918543060351)] = (br, obj) =>
			{
				int objectIndex = 0;
				objectIndex = br.ReadInt32();
				if ( objectIndex == -1 )
				{
					obj.Season = null;
				}
				else if ( objectIndex == -2 )
				{
					long objectID = br.ReadInt64();
					if ( objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID) )
					{
						obj.Season = (LogicEngine.Season)ClassCreator.StaticObjects[objectID];
					}
					else
					{
						obj.Season = null;
					}
				}
				else
				{
					// A HashID seen earlier in this stream resolves to the instance already read,
					// so shared or cyclic Season references stay a single object.
					if (br.ContainReadObject(objectIndex))
					{
						obj.Season = (LogicEngine.Season)br.GetReadObject(objectIndex);
					}
					else
					{
						// The first occurrence is followed by the class name that
						// ClassCreator.Create builds from. The instance is registered before its
						// body is read, so references back to it from inside the body resolve.
						obj.Season = ClassCreator.Create(br.ReadString()) as LogicEngine.Season;
						if (obj.Season != null)
						{
							br.AddToReadObject(objectIndex, obj.Season);
							obj.Season.DeserializeBinVersionSafe(br);
						}
					}
				}
			};
			ReadField[Utils.GetHash("Round","int")] = ReadField[Utils.GetHash(3983112169138160371,1)] = (br, obj) =>
			{
				obj.Round = br.ReadInt32();
			};
			ReadField[Utils.GetHash("End","int")] = ReadField[Utils.GetHash(3838997019431797801,1)] = (br, obj) =>
			{
				obj.End = br.ReadInt32();
			};
		}
#endregion Class Events

#region HashID IStackableObject.
		int hashID = 0;
		/// <summary>
		/// This value is the back-reference index the binary writers emit. The copy constructor
		/// does not set hashID, so for copies the getter assigns a fresh value on first access.
		/// </summary>
		public int HashID
		{
			get 
			{ 
				if(hashID ==0) 
					System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash); 
				return hashID; 
			}
		}
#endregion HashID IStackableObject.

#region Class Constructors

		/// <summary>
		/// Takes a new hash ID and then raises the static OnObjectCreated hook. Objects created by
		/// UnPack, DeserializeObject and the other paths that use this constructor all pass through
		/// the hook. The copy constructor does not raise it.
		/// </summary>
		public CurrentSeason()
		{
			hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null)
			{
				OnObjectCreated(this);
			}
		}

		public static System.Action<CurrentSeason> OnObjectCreated;
		public virtual void GetFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
		{
		}
		public virtual void GetAbilityFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
		{
		}
		~CurrentSeason()
		{

		}
		/// <summary>
		/// Shallow copy: afterwards this object and the source share the same Season instance. A
		/// null source leaves every field unchanged.
		/// </summary>
		public void CopyFrom(CurrentSeason obj)
		{
			if(obj == null)
				return;

			this.Season = obj.Season;
			this.Round = obj.Round;
			this.End = obj.End;
		}

		/// <summary>
		/// A Season registered as a static object is shared. Any other Season is deep-copied
		/// through Season's copy constructor, so changing the copy does not touch the source's
		/// Season.
		/// </summary>
		public CurrentSeason(CurrentSeason obj)
		{
			if (obj == null)
				return;

			if (obj.Season != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Season.Static_ObjectID))
				{
					this.Season = obj.Season;
				}
				else
				{
					this.Season = new Season(obj.Season);
				}
			}
			else
			{
				this.Season = null;
			}
			this.Round = obj.Round;
			this.End = obj.End;
		}
		/// <summary>
		/// Round and End are reset, but the Season object is cleared in place rather than detached,
		/// so every other holder of that same Season sees the change.
		/// </summary>
		public void Clear()
		{
			this.Season.Clear();
			this.Round = 0;
			this.End = 0;
		}

		/// <summary>
		/// Clone and CloneObject both use the copy constructor, so they follow its rule of sharing
		/// a static Season and deep-copying any other.
		/// </summary>
		public CurrentSeason Clone()
		{
			return new CurrentSeason(this);
		}

		public object CloneObject()
		{
			return new CurrentSeason(this);
		}
#endregion Class Constructors

#region Class Serializations
#region JSON Pack/UnPack
		/// <summary>
		/// Uses the current tick count as the run ID. Objects whose Pack_ID equals it are treated
		/// as already packed in this run. UnPackObject expects the root dictionary at index 0.
		/// </summary>
		public System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> PackObject()
		{
			System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();

			var packID = System.DateTime.Now.Ticks;

			this.Pack(packList, packID);

			return packList;
		}

		/// <summary>
		/// Returns a reference string of the form "ClassName#n". For a registered static object, n
		/// is its static ID. For an object already packed in this run, n is its stored Pack_Num.
		/// Otherwise a new dictionary is added and its number is returned.
		/// </summary>
		public object Pack(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList, long packID)
		{
			var className = this.GetType().Name;
			if (this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID))
			{
				return className + "#" + this.Static_ObjectID;
			}

			if(this.Pack_ID == packID)
			{
				return className + "#" + this.Pack_Num;
			}

			var item = new System.Collections.Generic.Dictionary<string, object>();
			var num = Global.AddItem(packList, item);

			// The run ID and number are recorded before Season is packed, so a path that leads
			// back to this object during recursion gets the back-reference and does not recurse
			// again.
			this.Pack_ID = packID;
			this.Pack_Num = num;

			item["Pack_Num"] = num;

			if(this.Season != null)
			{
				item["Season"] = this.Season.Pack(packList, packID);
			}
			// Zero integers are left out of the dictionary. UnPack then leaves them at their
			// default of 0, so the value survives a round trip.
			if(this.Round != 0)
			{
				item["Round"] = this.Round;
			}
			if(this.End != 0)
			{
				item["End"] = this.End;
			}
			
			return className + "#" + num;
		}

		public static CurrentSeason UnPackObject(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				System.Collections.Generic.Dictionary<int, object> packObjectList = new System.Collections.Generic.Dictionary<int, object>();
				return (CurrentSeason)UnPack(packList, 0, packObjectList);
			}

			return null;
		}

		/// <summary>
		/// If any of the upper 32 bits of id are set, it is treated as a static object ID;
		/// otherwise its low 32 bits are a list index. For example, id 3 gives 3 &gt;&gt; 32 = 0,
		/// so it reads packList[3], while id 4294967296 gives 1 and is looked up in StaticObjects.
		/// An unknown static ID or an index past the end returns null.
		/// </summary>
		public static object UnPack(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList, long id, System.Collections.Generic.Dictionary<int, object> objList)
		{
			if(id >> 32 != 0)
			{
				if(ClassCreator.StaticObjects.ContainsKey(id))
				{
					return ClassCreator.StaticObjects[id];
				}
			}
			else
			{

				var pnum = (int)id;
				object res;
				if (objList.TryGetValue(pnum, out res))
				{
					return res;
				}
				

				if (pnum < packList.Count)
				{
					var item = packList[pnum];
					var obj = new CurrentSeason();
					// The object is cached under its index before its fields are read, so a
					// reference back to this index from inside Season returns this same object.
					objList[pnum] = obj;
					
					// Convert.ToInt32 accepts whatever boxed numeric type the dictionary holds,
					// not only int.
					if (item.TryGetValue("Pack_Num", out res)){ obj.Pack_Num = System.Convert.ToInt32(res); }
					if (item.TryGetValue("Season", out res)){ obj.Season = (LogicEngine.Season)ClassCreator.UnPack(res, packList, objList); }
					if (item.TryGetValue("Round", out res)){ obj.Round = System.Convert.ToInt32(res); }
					if (item.TryGetValue("End", out res)){ obj.End = System.Convert.ToInt32(res); }
					return obj;
				}

			
			}

			return null;
		}
#endregion JSON Pack/UnPack
#region BinSerializer Support
		public void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, this.SerializeBin());
		}
		public void SerializeToBinFileZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
		}
		public byte[] SerializeBin()
		{
			using (LogicEngine.GBufferWriter bw = new LogicEngine.GBufferWriter())
			{
				this.SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public byte[] SerializeBinZip()
		{
			using (LogicEngine.GBufferWriter bw = new LogicEngine.GBufferWriter())
			{
				this.SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Positional layout: the class name, the Season tag, then Round and End as int32.
		/// DeserializeBin reads in exactly this order, so fields can't be reordered or added
		/// without changing both.
		/// </summary>
		public void SerializeBin(LogicEngine.GBufferWriter bw)
		{
			bw.Write(("CurrentSeason"));
			if(this.Season == null)
			{
				bw.Write((int)-1);
			}
			else
			{
				// Any non-zero static ID is written as a reference here, whether or not it is
				// registered. The reader turns an unregistered ID into null.
				if (this.Season.Static_ObjectID != 0 )
				{
					bw.Write((int)-2);
					bw.Write((long)this.Season.Static_ObjectID);
				}
				else
				{
					var _hashCode = this.Season.HashID;
					bw.Write((int)_hashCode);
					// Only the first occurrence of a HashID in this writer is followed by the
					// nested Season, which also writes its own class name. Later occurrences write
					// only the HashID, which the reader resolves through its read-object table.
					if( !bw.ContainSavedObject((int)_hashCode))
					{
						bw.AddToSaveObject((int)_hashCode);
						this.Season.SerializeBin(bw);
					}
				}
			}
			bw.Write(this.Round);
			bw.Write(this.End);
		}
		public void SerializeToBinFileVersionSafe(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
		}
		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		public byte[] SerializeBinVersionSafe()
		{
			using (LogicEngine.GBufferWriter bw = new LogicEngine.GBufferWriter())
			{
				this.SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public byte[] SerializeBinVersionSafeZip()
		{
			using (LogicEngine.GBufferWriter bw = new LogicEngine.GBufferWriter())
			{
				this.SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Tagged layout: the class name, then a field count, then for each field the two key
		/// strings, a placeholder, and the value. The placeholder is patched afterwards with the
		/// position just past the value, so a reader can jump over a field it doesn't recognise.
		/// The count of 3 must equal the number of fields written.
		/// </summary>
		public void SerializeBinVersionSafe(LogicEngine.GBufferWriter bw)
		{
			bw.Write(("CurrentSeason"));
			bw.Write((int)3);
			bw.Write(Utils.GetHash(7297761446413467803,8588829918543060351));
			bw.Write(Utils.GetHash("Season","Season"));
			var start_pos = bw.Position;
			bw.Write(start_pos);
			if(this.Season == null)
			{
				bw.Write((int)-1);
			}
			else
			{
				if (this.Season.Static_ObjectID != 0 )
				{
					bw.Write((int)-2);
					bw.Write((long)this.Season.Static_ObjectID);
				}
				else
				{
				var _hashCode = this.Season.HashID;
					bw.Write((int)_hashCode);
					if( !bw.ContainSavedObject((int)_hashCode))
					{
					bw.AddToSaveObject((int)_hashCode);
						this.Season.SerializeBinVersionSafe(bw);
					}
				}
			}
			// Seeks back, overwrites the placeholder with the end position, then returns to the
			// end so the next field is appended after this value.
			var end_pos = bw.Position;
			bw.Position = start_pos;
			bw.Write(end_pos);
			bw.Position = end_pos;
			bw.Write(Utils.GetHash(3983112169138160371,1));
			bw.Write(Utils.GetHash("Round","int"));
			start_pos = bw.Position;
			bw.Write(start_pos);
			bw.Write(this.Round);
			end_pos = bw.Position;
			bw.Position = start_pos;
			bw.Write(end_pos);
			bw.Position = end_pos;
			bw.Write(Utils.GetHash(3838997019431797801,1));
			bw.Write(Utils.GetHash("End","int"));
			start_pos = bw.Position;
			bw.Write(start_pos);
			bw.Write(this.End);
			end_pos = bw.Position;
			bw.Position = start_pos;
			bw.Write(end_pos);
			bw.Position = end_pos;
		}
		public void DeserializeFromBinFile(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				this.DeserializeBin(System.IO.File.ReadAllBytes(fileName));
			}
		}
		public void DeserializeFromBinFileZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				this.DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}
		/// <summary>
		/// The leading class name is read and discarded here, because DeserializeBin(GBufferReader)
		/// starts at the Season tag.
		/// </summary>
		public void DeserializeBin(byte[] data)
		{
			using (LogicEngine.GBufferReader br = new LogicEngine.GBufferReader(data, 0))
			{
				br.ReadString();
				this.DeserializeBin(br);
			}
		}
		public void DeserializeBinZip(byte[] data)
		{
			using (LogicEngine.GBufferReader br = new LogicEngine.GBufferReader(Utils.DecompressData(data), 0))
			{
				br.ReadString();
				this.DeserializeBin(br);
			}
		}
		public void DeserializeBin(LogicEngine.GBufferReader br)
		{
			// The class name string written by SerializeBin is not read here; the byte[] readers and
			// ClassCreator.Create consume it first.
			int objectIndex = 0;			objectIndex = br.ReadInt32();
			// Mirrors the Season encoding in SerializeBin. The object is registered before its
			// body is read, so back-references inside it resolve to this instance.
			if ( objectIndex == -1 )
			{
				this.Season = null;
			}
			else if ( objectIndex == -2 )
			{
				long objectID = br.ReadInt64();
				if ( objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID) )
				{
					this.Season = (LogicEngine.Season)ClassCreator.StaticObjects[objectID];
				}
				else
				{
					this.Season = null;
				}
			}
			else
			{
				if (br.ContainReadObject(objectIndex))
				{
					this.Season = (LogicEngine.Season)br.GetReadObject(objectIndex);
				}
				else
				{
					this.Season = ClassCreator.Create(br.ReadString()) as LogicEngine.Season;
					if (this.Season != null)
					{
						br.AddToReadObject(objectIndex, this.Season);
						this.Season.DeserializeBin(br);
					}
				}
			}
			// Round and End are read by position, so they must follow the Season data in the same
			// order SerializeBin wrote them.
			this.Round = br.ReadInt32();
			this.End = br.ReadInt32();
		}
		public static CurrentSeason DeserializeObject(byte[] data)
		{
			using (LogicEngine.GBufferReader br = new LogicEngine.GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		/// <summary>
		/// Expects the class name to have been consumed already, as the byte[] overload does first.
		/// </summary>
		public static CurrentSeason DeserializeObject(LogicEngine.GBufferReader br)
		{
			CurrentSeason obj = new CurrentSeason();
			obj.DeserializeBin(br);
			return obj;
		}
		/// <summary>
		/// Reads as many fields as the stream's count says, so fields from a stream with more or
		/// fewer fields are still handled one by one. On any exception the message is logged and
		/// false is returned. Fields assigned before the failure keep their new values.
		/// </summary>
		public bool DeserializeBinVersionSafe(LogicEngine.GBufferReader br)
		{
			var ret = true;
			try
			{
				var fields_count = br.ReadInt32();
				for (var f=0; f<fields_count; ++f)
				{
					this.DeserializeFieldVersionSafe(br);
				}
			}
			catch(System.Exception ex) { ret = false;  LogicEngine.Error.AddError(ex.Message, "");}
			return ret;
		}
		private delegate void DReadCurrentSeasonField(LogicEngine.GBufferReader br, CurrentSeason obj);
		/// <summary>
		/// Tries the first key, then the second. If neither matches, it logs both misses and seeks
		/// to the stored end position, skipping the value without knowing its type. A matched
		/// reader consumes exactly its own value and does not use end_pos.
		/// </summary>
		private void DeserializeFieldVersionSafe(LogicEngine.GBufferReader br)
		{
			string class_name = br.ReadString();
			string field_name = br.ReadString();
			var end_pos = br.ReadInt32();
			if (ReadField.ContainsKey(class_name))
			{
				ReadField[class_name](br, this);
				return;
			}
			LogicEngine.Error.AddError("DeserializeBinVersionSafe: HashID CurrentSeason." + field_name + " not found. Try load by hashName...", "");
			if (ReadField.ContainsKey(field_name))
			{
				ReadField[field_name](br, this);
				return;
			}
			LogicEngine.Error.AddError("DeserializeBinVersionSafe: HashName CurrentSeason." + field_name + " not found. Goto next field.", "");
			br.Position = end_pos;
		}
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				this.DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				this.DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
			}
		}
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (LogicEngine.GBufferReader br = new LogicEngine.GBufferReader(data, 0))
			{
				br.ReadString();
				this.DeserializeBinVersionSafe(br);
			}
		}
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (LogicEngine.GBufferReader br = new LogicEngine.GBufferReader(Utils.DecompressData(data), 0))
			{
				br.ReadString();
				this.DeserializeBinVersionSafe(br);
			}
		}
		public static CurrentSeason DeserializeObjectVersionSafe(byte[] data)
		{
			using (LogicEngine.GBufferReader br = new LogicEngine.GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static CurrentSeason DeserializeObjectVersionSafe(LogicEngine.GBufferReader br)
		{
			CurrentSeason obj = new CurrentSeason();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
#endregion BinSerializer Support
#region FileStringSaver Support
		/// <summary>
		/// Adds progress steps following the same branches as Save: one for the opening item, one
		/// for the closing item, and one per non-zero integer or Season reference. A Season not yet
		/// seen adds its own steps recursively. ObjSet is keyed by GetHashCode, so a shared Season
		/// is counted in full only once.
		/// </summary>
		public void CalcMaxSize(LogicEngine.ProgressCalc pc)
		{
			pc.MaxValue ++;
			if(this.Season != null)
					{
				if (this.Season.Season_ObjectID != 0 )
				{
					pc.IncMax();
				}
				else
				{
					if(!pc.ObjSet.Contains(this.Season.GetHashCode()))
					{
						pc.ObjSet.Add(this.Season.GetHashCode());
						this.Season.CalcMaxSize(pc);
					}
					else
					{
						pc.IncMax();
					}
				}
			}
			if(this.Round != 0)
			{
				pc.IncMax();
			}
			if(this.End != 0)
			{
				pc.IncMax();
			}
			pc.MaxValue ++;
		}
		/// <summary>
		/// When a progress tracker is given, the total is computed before writing so progress can
		/// be reported against it. Save builds the bytes in memory and then writes the file, while
		/// SaveStr hands the path straight to the saver.
		/// </summary>
		public void Save(string fileName, LogicEngine.ProgressCalc prg = null)
		{
			if(prg != null)
			{
				this.CalcMaxSize(prg);
			}
			byte[] res = null;
			using (LogicEngine.FileStringSaver fs = new LogicEngine.FileStringSaver(prg))
			{
				// The root's hash is its own GetHashCode, which is the same key nested writers use
				// to refer back to an object.
				this.Save(fs, "CurrentSeason","5F46DB570903FE61",((uint)GetHashCode()).ToString(),"");
				res = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, res);
		}
		public void SaveStr(string fileName, LogicEngine.ProgressCalc prg = null)
		{
			if(prg != null)
			{
				this.CalcMaxSize(prg);
			}
			using (LogicEngine.FileStringSaver fs = new LogicEngine.FileStringSaver(fileName, prg))
			{
				this.Save(fs, "CurrentSeason","5F46DB570903FE61",((uint)GetHashCode()).ToString(),"");
			}
		}
		/// <summary>
		/// Writes an 'O' item to open the object, a 'P' item per field, and an 'E' item with
		/// objName and objID to close it. Load stops at that 'E'. With a non-empty objID the
		/// opening item carries full class metadata; with an empty one it carries only the name,
		/// key and hash. Zero integers are omitted.
		/// </summary>
		public void Save(
			LogicEngine.FileStringSaver fs, 
			string objName, 
			string objID,
			string objHash,
			string key = "")
		{
			if (objID != "")
			{
				fs.Write(new LogicEngine.FSItem('O')
				{
					Name = objName,
					FieldType = "Class",
					ClassID = "5F46DB570903FE61",
					FieldID = objID,
					KeyValue = key,
					Hash = objHash
				});


			}
			else
			{
				fs.Write(new LogicEngine.FSItem('O')
				{
					Name = objName,
					KeyValue = key,
					Hash = objHash
				});
			}
			if(this.Season != null)
			{
				// A static Season is written as a single 'P' item holding its static ID, with no
				// nested object.
				if (this.Season.Season_ObjectID != 0)
				{
					fs.Write(new LogicEngine.FSItem('P')
					{
						Name = "Season",
						ClassID = "7731A74E2B019D7F",
						FieldType = "Class",
						FieldID = "6546DB5ECD04009B",
						StaticID = this.Season.Season_ObjectID.ToString(),
					});
				}
				else
				{
					// The first time a Season is seen in this saver it is written as a nested
					// object. Later occurrences write a 'P' item carrying only its hash, which
					// Load resolves through the loader's object table.
					if(!fs.ObjSet.Contains(this.Season.GetHashCode()))
					{
						fs.ObjSet.Add(this.Season.GetHashCode());
						this.Season.Save(fs, "Season","6546DB5ECD04009B", ((uint)this.Season.GetHashCode()).ToString(),"");
					}
					else
					{
						fs.Write(new LogicEngine.FSItem('P')
						{
							Name = "Season",
							Hash = ((uint)this.Season.GetHashCode()).ToString(),
							ClassID = "7731A74E2B019D7F",
							FieldType = "Class",
							FieldID = "6546DB5ECD04009B"
						});
					}
				}
			}
			if(this.Round != 0)
			{
				fs.Write(new LogicEngine.FSItem('P')
				{
					Name = "Round",
					FieldType = "Int",
					FieldID = "3746DB6A160402F3",
					Value = this.Round.ToString()
				});
			}
			if(this.End != 0)
			{
				fs.Write(new LogicEngine.FSItem('P')
				{
					Name = "End",
					FieldType = "Int",
					FieldID = "3546DB7305040429",
					Value = this.End.ToString()
				});
			}
			fs.Write(new LogicEngine.FSItem('E')
			{
				Name = objName,
				FieldID = objID
			});
		}
		/// <summary>
		/// A missing file is ignored without error and leaves the object unchanged. Load reads from
		/// bytes, while LoadStr gives the path to the loader.
		/// </summary>
		public void Load(string fileName, LogicEngine.ProgressCalc prg = null)
		{
			if(System.IO.File.Exists(fileName))
			{
				using (LogicEngine.FileStringLoader fr = new LogicEngine.FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
				{
					this.Load(fr);
				}
			}
		}
		public void LoadStr(string fileName, LogicEngine.ProgressCalc prg = null)
		{
			if(System.IO.File.Exists(fileName))
			{
				using (LogicEngine.FileStringLoader fr = new LogicEngine.FileStringLoader(fileName, prg))
				{
					this.Load(fr);
				}
			}
		}
		/// <summary>
		/// Reads items until this object's 'E' item or the end of the file, and dispatches on
		/// FieldID. Unknown field IDs are skipped one item at a time. Fields absent from the input,
		/// such as zero integers Save omitted, keep whatever value this object already had.
		/// </summary>
		public void Load(LogicEngine.FileStringLoader sr) 
		{
			while (!sr.EndFile)
			{
				var cur = sr.Read();
				if (cur.Mode == 'E')
					return;
				switch (cur.FieldID)
				{
					case "6546DB5ECD04009B":
					{

						if(cur.FieldType == "Class"  && cur.ClassID == "7731A74E2B019D7F")
						{
							var fs = cur;
							if(fs.Mode == 'E' && fs.FieldID == "6546DB5ECD04009B")
							{
								continue;
							}
							long staticID = 0;
							uint hash = (uint)0;
							LogicEngine.Season newItem = null;
							// A missing or unparsable static ID leaves staticID at 0, so the item
							// falls through to hash lookup.
							if (!string.IsNullOrEmpty(fs.StaticID) && fs.StaticID != "0")
							{
								long.TryParse(fs.StaticID, out staticID);
							}

							if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							{
								newItem = (LogicEngine.Season)ClassCreator.StaticObjects[staticID];
							}
							else
							{
								if (!string.IsNullOrEmpty(fs.Hash) && fs.Hash != "0")
								{
									uint.TryParse(fs.Hash, out hash);
								}

								if (hash != (uint)0 && sr.Exists(hash))
								{
									newItem = (LogicEngine.Season)sr.Objects[hash];
								}
								else
								{
									// Only a non-'P' item, meaning the opening of a nested object,
									// builds a new Season. It is cached under its hash before Load
									// reads the body, so inner references to it resolve. A 'P'
									// item with an unknown static ID and hash leaves Season null.
									if (fs.Mode != 'P')
									{
										newItem = new LogicEngine.Season();
										if (hash != (uint)0)
										{
											sr.Objects[hash] = newItem;
										}
										newItem.Load(sr);
									}
								}
							}
							this.Season = newItem;
						}
						else
						{
							var fs = cur;
							if(fs.Mode == 'E' && (fs.Mode != 'E' || fs.FieldID == "6546DB5ECD04009B"))
							{
								continue;
							}
							// When the type or class ID doesn't match, items are consumed up to
							// the 'E' carrying this field ID, so a nested object of an unexpected
							// type is skipped whole.
							var breakFor = false;
							do
							{
								fs = sr.Read();
								if (fs.Mode == 'E' && fs.FieldID == "6546DB5ECD04009B")
								{
									breakFor = true;
									break;
								}
							}
							while(!sr.EndFile);
							if(breakFor)
								break;

						}
					}
					break;
					case "3746DB6A160402F3":
					{

						if(cur.FieldType == "Int" )
						{
							var fs = cur;
							if(fs.Mode == 'E' && fs.FieldID == "3746DB6A160402F3")
							{
								continue;
							}
							// AsInt converts the item's stored text into the integer value.
							this.Round = fs.AsInt();
						}
						else
						{
							var fs = cur;
							if(fs.Mode == 'E' && (fs.Mode != 'E' || fs.FieldID == "3746DB6A160402F3"))
							{
								continue;
							}
							var breakFor = false;
							do
							{
								fs = sr.Read();
								if (fs.Mode == 'E' && fs.FieldID == "3746DB6A160402F3")
								{
									breakFor = true;
									break;
								}
							}
							while(!sr.EndFile);
							if(breakFor)
								break;

						}
					}
					break;
					case "3546DB7305040429":
					{

						if(cur.FieldType == "Int" )
						{
							var fs = cur;
							// This case runs the same checks as the Round case above, written with
							// the conditions inverted.
							if(!(fs.Mode == 'E' && fs.FieldID == "3546DB7305040429"))
							{
								this.End = fs.AsInt();
							}
						}
						else
						{
							var fs = cur;
							if(!(fs.Mode == 'E' && fs.FieldID == "3546DB7305040429"))
							{
								var breakFor = false;
								do
								{
									fs = sr.Read();
									if (fs.Mode == 'E' && fs.FieldID == "3546DB7305040429")
									{
										breakFor = true;
										break;
									}
								}
								while(!sr.EndFile);
								if(breakFor)
									break;

							}
						}
					}
					break;
				}
			}
		}
		/// <summary>
		/// Applies the "CurrentSeason" child of the parsed text only when it has fields. The parsed
		/// tree is freed in the finally block whether or not applying succeeds.
		/// </summary>
		public void LoadMod(string data)
		{
			using (LogicEngine.GStringReader lgr = new LogicEngine.GStringReader(data))
			{
				if (lgr.RootObject != null)
				{
					LogicEngine.ReadItem ss = lgr.RootObject.ReadObject("CurrentSeason");
					try
					{
						if (ss != null && ss.Fields != null && ss.Fields.Count > 0)
						{
							this.LoadMod(ss);
						}
					}
					catch (System.Exception e)
					{
						throw e;
					}
					finally
					{
								lgr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Partial update: only keys that are present are applied. A Season with ValueID is
		/// replaced by the object registered in AllStaticObjects, and an unknown ID leaves it as it
		/// was. Without ValueID, the existing Season is edited in place; a null Season is left
		/// null.
		/// </summary>
		public void LoadMod(LogicEngine.ReadItem sr) 
		{
			if (sr == null)
				return;

			long staticID = 0;
			LogicEngine.ReadItem sr1 = null;
			if (sr.Exists("Season"))
			{
				sr1 = sr.ReadObject("Season");
				if (sr1 != null)
				{
					if (sr1.Exists("ValueID"))
					{
						staticID = sr1.ReadInt64("ValueID");
						if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
						{
							this.Season = (LogicEngine.Season)ClassCreator.AllStaticObjects[staticID];
						}
					}
					else if (this.Season != null)
					{
						this.Season.LoadMod(sr1);
					}
				}
			}
			if(sr.Exists("Round"))
			{
				this.Round = sr.ReadInt32("Round");
			}
			if(sr.Exists("End"))
			{
				this.End = sr.ReadInt32("End");
			}
		}
		public void InitMod(string data)
		{
			using (LogicEngine.GStringReader lgr = new LogicEngine.GStringReader(data))
			{
				if (lgr.RootObject != null)
				{
					LogicEngine.ReadItem ss = lgr.RootObject.ReadObject("CurrentSeason");
					try
					{
						if (ss != null && ss.Fields != null && ss.Fields.Count > 0)
						{
							this.InitMod(ss);
						}
					}
					catch (System.Exception e)
					{
						throw e;
					}
					finally
					{
								lgr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Only sets Season from a registered ValueID. Round, End and in-place edits of a nested
		/// Season are not applied here, unlike LoadMod.
		/// </summary>
		public void InitMod(LogicEngine.ReadItem sr) 
		{
			if (sr == null)
				return;

			long staticID = 0;
			LogicEngine.ReadItem sr1 = null;
			if (sr.Exists("Season"))
			{
				sr1 = sr.ReadObject("Season");
				if (sr1 != null && sr1.Exists("ValueID"))
				{
					staticID = sr1.ReadInt64("ValueID");
					if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
					{
						this.Season = (LogicEngine.Season)ClassCreator.AllStaticObjects[staticID];
					}
				}
			}
		}
		/// <summary>
		/// An empty tag name falls back to "CurrentSeason", which is also the name Deserialize
		/// defaults to.
		/// </summary>
		public string Serialize(string tag_name)
		{
			if (tag_name == "")
			{
				tag_name = "CurrentSeason";
			}

			using (LogicEngine.GStringWriter gsw = new LogicEngine.GStringWriter())
			{
				this.Serialize(gsw, tag_name);
				return gsw.ToString();
			}
		}
		/// <summary>
		/// Writes a ClassID that Deserialize checks. Season is written as an ObjectID when static;
		/// otherwise its hash is always written, but the nested body only the first time this
		/// writer sees it. Round and End are always written, even when zero.
		/// </summary>
		public void Serialize(LogicEngine.GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
			{
				tag_name = "CurrentSeason";
			}
			if (sw == null)
			{
				sw = new LogicEngine.GStringWriter();
			}
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 6865415848832794209);
			if(Season != null)
			{
				if (this.Season.Season_ObjectID != 0)
				{
					sw.WriteField("Season.ObjectID", this.Season.Season_ObjectID);
				}
				else
				{
					sw.WriteField("Season.Hash", this.Season.GetHashCode());
					if(!sw.ObjSet.Contains(this.Season.GetHashCode()))
					{
						this.Season.Serialize(sw, "Season");
						sw.ObjSet.Add(this.Season.GetHashCode());
					}
				}
			}
			sw.WriteField("Round", this.Round);
			sw.WriteField("End", this.End);
			sw.WriteEndObject(tag_name);
		}
	 	/// <summary>
	 	/// Returns null when the text has no root or the tagged child is empty. If the ClassID does
	 	/// not match, a fresh object with default values is returned instead.
	 	/// </summary>
	 	public static CurrentSeason Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
			{
				tag_name = "CurrentSeason";
			}
			using (LogicEngine.GStringReader gsr = new LogicEngine.GStringReader(data))
			{
				if (gsr.RootObject != null)
				{
					LogicEngine.ReadItem ss = gsr.RootObject.ReadObject(tag_name);
					try
					{
						if (ss != null && ss.Fields != null && ss.Fields.Count > 0)
						{
							CurrentSeason res = new CurrentSeason();
							if(ss.ReadInt64("ClassID") == 6865415848832794209L)
							{
								res.Deserialize(ss, isStatic);
							}
							return res;
						}
					}
					catch (System.Exception e)
					{
						throw e;
					}
					finally
					{
						gsr.RootObject.Free();
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Season is reset to null first, so it stays null if the input names no Season. With
		/// isStatic, a non-zero StaticObjectID registers this object in AllStaticObjects unless
		/// that ID is already taken, in which case the first registration is kept.
		/// </summary>
		public void Deserialize(LogicEngine.ReadItem sr, bool isStatic = false)
		{
			this.Season = null;
			if (sr != null)
			{
				int hash = 0;
				long staticID = 0;
				if (sr.Exists("StaticObjectID")  && isStatic)
				{
					this.CurrentSeason_ObjectID = sr.ReadInt64("StaticObjectID");
					if (this.CurrentSeason_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.CurrentSeason_ObjectID))
					{
						ClassCreator.AllStaticObjects[this.CurrentSeason_ObjectID] = this;
					}
				}
				if (sr.Exists("Season.ObjectID"))
				{
					staticID = sr.ReadInt64("Season.ObjectID");
					if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
					{
						this.Season = (LogicEngine.Season)ClassCreator.StaticObjects[staticID];
					}
				}
				else if (sr.Exists("Season") || sr.Exists("Season.Hash"))
				{
					// A hash already in the reader's shared table resolves to that instance.
					// Otherwise a new Season is read from the nested "Season" object and then
					// cached under the hash for later references.
					hash = sr.ReadInt32("Season.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
					{
						this.Season = (LogicEngine.Season)sr.StringReader.Objects[hash];
					}
					else
					{
						this.Season = new Season();
						LogicEngine.ReadItem sr1 = sr.ReadObject("Season");
						this.Season.Deserialize(sr1, isStatic);
						if (hash != 0)
						{
							sr.StringReader.Objects[hash] = this.Season;
						}
					}
				}
				this.Round = sr.ReadInt32("Round");
				this.End = sr.ReadInt32("End");
			}
		}
#endregion FileStringSaver Support
#endregion Class Serializations
	}
}
