using System.Collections.Generic;
using System;
using System.IO;
using US = LogicEngine;

namespace LogicEngine
{
	/// <summary>
	/// Every clone path goes through the copy constructor, so a clone gets a fresh ID but shares
	/// Obj and Gender with its source.
	/// </summary>
	public class clLogObject : BaseObject, IPackable, IClonable
	{
		/// <summary>
		/// Invoked by the parameterless constructor, and so for every instance made by UnPack, the
		/// Deserialize* factories and the copy constructor, which chains to this() before copying
		/// fields.
		/// </summary>
		public static Action<clLogObject> OnObjectCreated;
		/// <summary>
		/// Index of this object's dictionary in the packList of the pass recorded in Pack_ID; a
		/// later Pack call in the same pass returns "clLogObject#" plus this number instead of
		/// writing the object again.
		/// </summary>
		public int Pack_Num;
		/// <summary>
		/// Pass ID from ClassCreator.NewPackID that last wrote this object; compared with the
		/// packID argument in Pack to detect a repeat visit.
		/// </summary>
		public long Pack_ID;
		/// <summary>
		/// Backs Static_ObjectID; set only by Deserialize when isStatic is true and the block
		/// carries StaticObjectID.
		/// </summary>
		public long clLogObject_ObjectID;
		private delegate void DReadclLogObjectField(GBufferReader br, clLogObject obj);
		/// <summary>
		/// Shared by all instances and filled once by the static constructor; each field's reader
		/// is stored under both strings SerializeBinVersionSafe writes before that field, so
		/// DeserializeFieldVersionSafe can match either one.
		/// </summary>
		private static Dictionary<string, DReadclLogObjectField> ReadField = new Dictionary<string, DReadclLogObjectField>();
		public BaseObject Obj;
		public int Value;
		public long LogID;
		/// <summary>
		/// Read and written with the same static-ID-or-shared-body scheme as Obj, but cast to
		/// clGender.
		/// </summary>
		public clGender Gender;
		public override string ToString()
		{
			// Falls back to a fixed text when Obj is null, so ToString never throws on an empty
			// entry.
			return "Log Object: " + (Obj != null ? Obj.ToString() : "*No name found*");
		}
    public override string EditorObjectName {get; set;}
      /// <summary>
      /// A non-zero value that ClassCreator.StaticObjects also contains makes Pack return a static
      /// reference instead of packing this object's fields.
      /// </summary>
      public override long Static_ObjectID
      {
        get
        {
          return this.clLogObject_ObjectID;
        }
      }
		static clLogObject()
		{
			// Each assignment chains so one delegate answers both keys; the numeric pair and the
			// name/type pair must stay in step with what SerializeBinVersionSafe writes.
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389, 8)] = (GBufferReader br, clLogObject obj) =>
			{
	            obj.ID = br.ReadInt64();
			};
			// Reads the marker written for Obj: -1 means null, -2 is followed by a long static ID
			// looked up in StaticObjects, and any other value is the writer's HashID of a shared
			// object.
			ReadField[Utils.GetHash("Obj", "BaseObject")] = ReadField[Utils.GetHash(4179900740334237546, 3279256004817334119)] = (GBufferReader br, clLogObject obj) =>
			{
				int num = 0;
				num = br.ReadInt32();
				if(num == -1)
				{
						obj.Obj = null;
				}
				else
				if(num == -2)
				{
					long staticId = br.ReadInt64();
					// A zero static ID or one not present in the registry leaves Obj null instead
					// of failing the read.
					if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
					{
						obj.Obj = (BaseObject)ClassCreator.StaticObjects[staticId];
					}
					else
					{
						obj.Obj = null;
					}
				}
				else
				if(br.ContainReadObject(num))
				{
					obj.Obj = (BaseObject)br.GetReadObject(num);
				}
				else
				{
					// A type name that ClassCreator does not turn into a BaseObject leaves Obj
					// null, and nothing more is read for this field here.
					obj.Obj = ClassCreator.Create(br.ReadString()) as BaseObject;
					if(obj.Obj != null)
					{
						// Registered before its body is read so that any reference back to this
						// HashID inside the body resolves to this instance.
						br.AddToReadObject(num, obj.Obj);
						// The nested body is read with the version-tolerant reader, matching the
						// version-safe writer.
						obj.Obj.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash("Value", "int")] = ReadField[Utils.GetHash(8488077274640534975, 1)] = (GBufferReader br, clLogObject obj) =>
			{
	            obj.Value = br.ReadInt32();
			};
			ReadField[Utils.GetHash("LogID", "long")] = ReadField[Utils.GetHash(5124422106784058935, 8)] = (GBufferReader br, clLogObject obj) =>
			{
	            obj.LogID = br.ReadInt64();
			};
			// Same four-way marker handling as Obj, resolving to clGender.
			ReadField[Utils.GetHash("Gender", "clGender")] = ReadField[Utils.GetHash(5667409354924776462, 8179155949651958877)] = (GBufferReader br, clLogObject obj) =>
			{
				int num = 0;
				num = br.ReadInt32();
				if(num == -1)
				{
						obj.Gender = null;
				}
				else
				if(num == -2)
				{
					long staticId = br.ReadInt64();
					if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
					{
						obj.Gender = (clGender)ClassCreator.StaticObjects[staticId];
					}
					else
					{
						obj.Gender = null;
					}
				}
				else
				if(br.ContainReadObject(num))
				{
					obj.Gender = (clGender)br.GetReadObject(num);
				}
				else
				{
					obj.Gender = ClassCreator.Create(br.ReadString()) as clGender;
					if(obj.Gender != null)
					{
						br.AddToReadObject(num, obj.Gender);
						obj.Gender.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash("NotStackable", "bool")] = ReadField[Utils.GetHash(3244391230360408675, 3)] = (GBufferReader br, clLogObject obj) =>
			{
	            obj.NotStackable = br.ReadBool();
			};
		}
		/// <summary>
		/// New instances start with true; Clear sets it to false.
		/// </summary>
		public bool NotStackable = true;
		public clLogObject()
		{
			// The hook runs before any field is assigned, so handlers see default values even when
			// called from the copy constructor.
			if(OnObjectCreated != null)
			{
				OnObjectCreated(this);
			}
		}

		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			// The base list is requested with goInDeep false whatever the caller passes.
			base.GetFieldList(list, false);
		}
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}

		~clLogObject()
		{
		}
		
		/// <summary>
		/// Copies ID as well and shares the Obj and Gender instances instead of cloning them; a
		/// null source leaves this object unchanged.
		/// </summary>
		public void CopyFrom(clLogObject obj)
		{
			if (obj == null)
			{
				return;
			}
			this.ID = obj.ID;
			this.Obj = obj.Obj;
			this.Value = obj.Value;
			this.LogID = obj.LogID;
			this.Gender = obj.Gender;
			this.NotStackable = obj.NotStackable;
		}
		
		/// <summary>
		/// Unlike CopyFrom, assigns a fresh ID from Uin.NewUIN; Obj and Gender are shared with the
		/// source, so changing one of them through either object affects both.
		/// </summary>
		public clLogObject(clLogObject obj) : this()
		{
			// With a null source the new object keeps its default field values.
			if (obj == null)
			{
				return;
			}
			this.ID = Uin.NewUIN;
			if (obj.Obj != null)
			{
				this.Obj = obj.Obj;
			}
			else
			{
				this.Obj = null;
			}
			this.Value = obj.Value;
			this.LogID = obj.LogID;
			if (obj.Gender != null)
			{
				this.Gender = obj.Gender;
			}
			else
			{
				this.Gender = null;
			}
			this.NotStackable = obj.NotStackable;
		}
		
		public override void Clear()
		{
			// Obj and Gender are cleared in place rather than detached, so every other holder of
			// those same instances, including clones and static objects, sees the cleared state.
			if(this.Obj != null) this.Obj.Clear();
			this.Value = 0;
			this.LogID = 0;
			if(this.Gender != null) this.Gender.Clear();
			this.NotStackable = false;
			base.Clear();
		}
		
		/// <summary>
		/// All three clone methods return a new instance built by the copy constructor.
		/// </summary>
		public clLogObject Clone()
		{
			return new clLogObject(this);
		}
		
		public object CloneObject()
		{
			return new clLogObject(this);
		}
		
		public BaseObject CloneParent()
		{
			return new clLogObject(this);
		}

		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			// ClassCreator.NewPackID gives each call a new pass ID. Objects whose Pack_ID equals it
			// have already been written in this pass and are emitted as a reference.
			long packID = ClassCreator.NewPackID();
			this.Pack(packList, packID);
			return packList;
		}
		
		/// <summary>
		/// Returns a reference string instead of the dictionary. Checks run in order: a registered
		/// static object gives "clLogObject#&lt;static ID&gt;", an object already packed in this
		/// pass gives "clLogObject#&lt;Pack_Num&gt;", and otherwise a new dictionary is appended
		/// and its index returned. For example, the root packed first lands at index 0 and returns
		/// "clLogObject#0".
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string typeName = this.GetType().Name;
			if(this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID))
			{
				return typeName + "#" + this.Static_ObjectID;
			}
			if(this.Pack_ID == packID)
			{
				return typeName + "#" + this.Pack_Num;
			}
			var simple_dict = new Dictionary<string, object>();
			// The index returned here is the position UnPack later uses with packList[numData].
			int num = packList.AddItem<Dictionary<string, object>>(simple_dict);
			// Pack_ID and Pack_Num are set before nested objects are packed, so a cycle that leads
			// back here returns a reference instead of recursing without end.
			this.Pack_ID = packID;
			this.Pack_Num = num;
			simple_dict["Pack_Num"] = num;
			// Zero and null fields are omitted and UnPack leaves them at their defaults; ID and
			// LogID are stored as strings, which UnPack turns back with Convert.ToInt64.
			if(this.ID != 0)
			{
				simple_dict["ID"] = this.ID.ToString();
			}
			if(this.Obj != null)
			{
				simple_dict["Obj"] = this.Obj.Pack(packList, packID);
			}
			if(this.Value != 0)
			{
				simple_dict["Value"] = this.Value;
			}
			if(this.LogID != 0)
			{
				simple_dict["LogID"] = this.LogID.ToString();
			}
			if(this.Gender != null)
			{
				simple_dict["Gender"] = this.Gender.Pack(packList, packID);
			}
			// Written unconditionally, so a packed false is restored over the constructor's
			// default of true.
			simple_dict["NotStackable"] = this.NotStackable;
			typeName = typeName + "#" + num;
			return typeName;
		}
		
		/// <summary>
		/// The root is always the entry at index 0; a new objList per call scopes reference sharing
		/// to this one unpack.
		/// </summary>
		public static clLogObject UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0]!=null)
			{
				var list = new Dictionary<int, object>();
				return (clLogObject)clLogObject.UnPack(packList, 0L, list);
			}
			return null;
		}

		/// <summary>
		/// An id whose upper 32 bits are non-zero is treated as a static ID and looked up in
		/// StaticObjects; any other id is an index into packList. For example, id 3 reads
		/// packList[3], while id 1 &lt;&lt; 32 goes to the registry. An unknown static ID or an
		/// index at or past Count returns null.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if (id >> 32 != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
				{
					return ClassCreator.StaticObjects[id];
				}
			}
			else
			{
				int numData = (int)id;
				object obj;
				// An index already unpacked returns the same instance, which keeps shared
				// references shared.
				if(objList.TryGetValue(numData, out obj))
				{
					return obj;
				}
				if(numData < packList.Count)
				{
					var simple_dict = packList[numData];
					clLogObject info = new clLogObject();
					// Stored before its fields are read so a nested entry that refers back to this
					// index gets this instance.
					objList[numData] = info;
					if(simple_dict.TryGetValue("Pack_Num", out obj))
					{
						info.Pack_Num = Convert.ToInt32(obj);
					}
					if(simple_dict.TryGetValue("ID", out obj))
					{
						info.ID = Convert.ToInt64(obj);
					}
					if(simple_dict.TryGetValue("Obj", out obj))
					{
						// The stored value is whatever Obj.Pack returned, handed to
						// ClassCreator.UnPack with the same packList and objList.
						info.Obj = (BaseObject)ClassCreator.UnPack(obj, packList, objList);
					}
					if(simple_dict.TryGetValue("Value", out obj))
					{
						info.Value = Convert.ToInt32(obj);
					}
					if(simple_dict.TryGetValue("LogID", out obj))
					{
						info.LogID = Convert.ToInt64(obj);
					}
					if(simple_dict.TryGetValue("Gender", out obj))
					{
						info.Gender = (clGender)ClassCreator.UnPack(obj, packList, objList);
					}
					if(simple_dict.TryGetValue("NotStackable", out obj))
					{
						info.NotStackable = Convert.ToBoolean(obj);
					}
					return info;
				}
			}
			return null;
		}
		
		//
		// Serializing methods.
		//
		public override void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, this.SerializeBin());
		}

		public override void SerializeToBinFileZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
		}

		/// <summary>
		/// The buffer holds the leading type name written by SerializeBin(GBufferWriter), which
		/// DeserializeBin(byte[]) skips.
		/// </summary>
		public override byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				this.SerializeBin(bw);
				return bw.ToArray();
			}
		}

		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				this.SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Positional layout: type name, ID, Obj marker, Value, LogID, Gender marker, NotStackable.
		/// DeserializeBin reads the same sequence with no tags, so adding, removing or reordering a
		/// field here needs the same change there.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("clLogObject");
			bw.Write(this.ID);
			if(this.Obj == null)
			{
				bw.Write(-1);
			}
			else 
			if(this.Obj.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.Obj.Static_ObjectID);
			}
			else
			{
				int hashID = this.Obj.HashID;
				bw.Write(hashID);
				// The body follows the HashID only the first time this writer sees it; later
				// occurrences write just the HashID. The nested SerializeBin starts with its class
				// name, which the reader consumes before ClassCreator.Create.
				if(!bw.ContainSavedObject(hashID))
				{
					bw.AddToSaveObject(hashID);
					this.Obj.SerializeBin(bw);
				}
			}
			bw.Write(this.Value);
			bw.Write(this.LogID);
			if(this.Gender == null)
			{
				bw.Write(-1);
			}
			else 
			if(this.Gender.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.Gender.Static_ObjectID);
			}
			else
			{
				int hashID = this.Gender.HashID;
				bw.Write(hashID);
				if(!bw.ContainSavedObject(hashID))
				{
					bw.AddToSaveObject(hashID);
					this.Gender.SerializeBin(bw);
				}
			}
			bw.Write(this.NotStackable);
		}

		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
		}

		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
		}

		public override byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				this.SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				this.SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		
		/// <summary>
		/// Tagged layout: type name, field count, then for each field two key strings, an int slot,
		/// and the value. After each value the slot is overwritten with the stream position where
		/// the field ends, so a reader can jump past fields it does not know.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("clLogObject");
			// Must equal the number of field blocks written below, because
			// DeserializeBinVersionSafe reads exactly this many.
			bw.Write(6);//Count of field num.
			//ID
			bw.Write(Utils.GetHash(3567536618255688389, 8));//Field hash name.
			bw.Write(Utils.GetHash("ID", "long"));//Field hash name.
			int seekPosition = bw.Position;
			// Placeholder only; for example, if it is written at position 40 and the field ends at
			// 52, the writer seeks to 40, writes 52, and resumes at 52.
			bw.Write(seekPosition);//StartPos
			bw.Write(this.ID);
			int endPosition = bw.Position;
			bw.Position = seekPosition;
			bw.Write(endPosition);//EndPos
			bw.Position = endPosition;
			//Obj
			bw.Write(Utils.GetHash(4179900740334237546, 3279256004817334119));//Field hash name.
			bw.Write(Utils.GetHash("Obj", "BaseObject"));//Field hash name.
			seekPosition = bw.Position;
			bw.Write(seekPosition);//StartPos
			if(this.Obj == null)
			{
				bw.Write(-1);
			}
			else 
			if(this.Obj.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.Obj.Static_ObjectID);
			}
			else
			{
				int hashID = this.Obj.HashID;
				bw.Write(hashID);
				if(!bw.ContainSavedObject(hashID))
				{
					bw.AddToSaveObject(hashID);
					// The nested object uses the version-safe writer as well, matching the reader
					// delegate, which calls DeserializeBinVersionSafe on it.
					this.Obj.SerializeBinVersionSafe(bw);
				}
			}
			endPosition = bw.Position;
			bw.Position = seekPosition;
			bw.Write(endPosition);//EndPos
			bw.Position = endPosition;
			//Value
			bw.Write(Utils.GetHash(8488077274640534975, 1));//Field hash name.
			bw.Write(Utils.GetHash("Value", "int"));//Field hash name.
			seekPosition = bw.Position;
			bw.Write(seekPosition);//StartPos
			bw.Write(this.Value);
			endPosition = bw.Position;
			bw.Position = seekPosition;
			bw.Write(endPosition);//EndPos
			bw.Position = endPosition;
			//LogID
			bw.Write(Utils.GetHash(5124422106784058935, 8));//Field hash name.
			bw.Write(Utils.GetHash("LogID", "long"));//Field hash name.
			seekPosition = bw.Position;
			bw.Write(seekPosition);//StartPos
			bw.Write(this.LogID);
			endPosition = bw.Position;
			bw.Position = seekPosition;
			bw.Write(endPosition);//EndPos
			bw.Position = endPosition;
			//Gender
			bw.Write(Utils.GetHash(5667409354924776462, 8179155949651958877));//Field hash name.
			bw.Write(Utils.GetHash("Gender", "clGender"));//Field hash name.
			seekPosition = bw.Position;
			bw.Write(seekPosition);//StartPos
			if(this.Gender == null)
			{
				bw.Write(-1);
			}
			else 
			if(this.Gender.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.Gender.Static_ObjectID);
			}
			else
			{
				int hashID = this.Gender.HashID;
				bw.Write(hashID);
				if(!bw.ContainSavedObject(hashID))
				{
					bw.AddToSaveObject(hashID);
					this.Gender.SerializeBinVersionSafe(bw);
				}
			}
			endPosition = bw.Position;
			bw.Position = seekPosition;
			bw.Write(endPosition);//EndPos
			bw.Position = endPosition;
			//NotStackable
			bw.Write(Utils.GetHash(3244391230360408675, 3));//Field hash name.
			bw.Write(Utils.GetHash("NotStackable", "bool"));//Field hash name.
			seekPosition = bw.Position;
			bw.Write(seekPosition);//StartPos
			bw.Write(this.NotStackable);
			endPosition = bw.Position;
			bw.Position = seekPosition;
			bw.Write(endPosition);//EndPos
			bw.Position = endPosition;
		}
		
		//
		// Deserializing methods.
		//
		public override void DeserializeFromBinFile(string fileName)
		{
			// A missing file returns silently and leaves the object as it was.
			if(!System.IO.File.Exists(fileName)) return;
			this.DeserializeBin(System.IO.File.ReadAllBytes(fileName));
		}

		public override void DeserializeFromBinFileZip(string fileName)
		{
			if(!System.IO.File.Exists(fileName)) return;
			this.DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
		}

		/// <summary>
		/// The leading string is the type name that SerializeBin wrote; it is discarded because the
		/// target instance already exists.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				this.DeserializeBin(br);
			}
		}

		public override void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				this.DeserializeBin(br);
			}
		}

		/// <summary>
		/// Expects the stream positioned just after the type name. Shared nested objects are
		/// tracked in this reader's read-object table, so references are resolved only within one
		/// reader.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int num = 0;
			this.ID = br.ReadInt64();
			num = br.ReadInt32();
			if(num == -1)
			{
					this.Obj = null;
			}
			else
			if(num == -2)
			{
				long staticId = br.ReadInt64();
				if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
				{
					this.Obj = (BaseObject)ClassCreator.StaticObjects[staticId];
				}
				else
				{
					this.Obj = null;
				}
			}
			else
			if(br.ContainReadObject(num))
			{
				this.Obj = (BaseObject)br.GetReadObject(num);
			}
			else
			{
				this.Obj = ClassCreator.Create(br.ReadString()) as BaseObject;
				if(this.Obj != null)
				{
					br.AddToReadObject(num, this.Obj);
					this.Obj.DeserializeBin(br);
				}
			}
			this.Value = br.ReadInt32();
			this.LogID = br.ReadInt64();
			num = br.ReadInt32();
			if(num == -1)
			{
					this.Gender = null;
			}
			else
			if(num == -2)
			{
				long staticId = br.ReadInt64();
				if(staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
				{
					this.Gender = (clGender)ClassCreator.StaticObjects[staticId];
				}
				else
				{
					this.Gender = null;
				}
			}
			else
			if(br.ContainReadObject(num))
			{
				this.Gender = (clGender)br.GetReadObject(num);
			}
			else
			{
				this.Gender = ClassCreator.Create(br.ReadString()) as clGender;
				if(this.Gender != null)
				{
					br.AddToReadObject(num, this.Gender);
					this.Gender.DeserializeBin(br);
				}
			}
			this.NotStackable = br.ReadBool();
		}

		/// <summary>
		/// Like DeserializeBin(byte[]), but builds a new instance, which runs OnObjectCreated.
		/// </summary>
		public static clLogObject DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		public static clLogObject DeserializeObject(GBufferReader br)
		{
			clLogObject obj = new clLogObject();
			obj.DeserializeBin(br);
			return obj;
		}
		
		/// <summary>
		/// The count comes first because the type name has already been consumed by the caller. Any
		/// exception ends the loop, is logged through Error.AddError and makes the result false;
		/// fields read before the failure keep their new values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				int count = br.ReadInt32();
				for (int i = 0; i < count; ++i)
				{
					this.DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception ex)
			{
				result = false;
				Error.AddError(ex.Message, "");
			}
			return result;
		}

		/// <summary>
		/// Tries the first key, then the second; when neither is registered, for example for a
		/// field this class no longer has, two errors are logged and the reader jumps to the stored
		/// end position. A matched delegate does not use the end position and must consume exactly
		/// the bytes that field's writer produced.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashName = br.ReadString();
			string pName = br.ReadString();
			int endPosition = br.ReadInt32();
			if (clLogObject.ReadField.ContainsKey(hashName))
			{
				clLogObject.ReadField[hashName](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashID clLogObject." + pName + " not found. Try load by hashName...", "");
			if (clLogObject.ReadField.ContainsKey(pName))
			{
				clLogObject.ReadField[pName](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashName clLogObject." + pName + " not found. Goto next field.", "");
			br.Position = endPosition;
		}
		
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (!System.IO.File.Exists(fileName))
			{
				return;
			}
			this.DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
		}

		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (!System.IO.File.Exists(fileName))
			{
				return;
			}
			this.DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
		}

		/// <summary>
		/// The boolean result of DeserializeBinVersionSafe(GBufferReader) is not passed on from
		/// here.
		/// </summary>
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				this.DeserializeBinVersionSafe(br);
			}
		}

		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				this.DeserializeBinVersionSafe(br);
			}
		}
		
		public static clLogObject DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return clLogObject.DeserializeObjectVersionSafe(br);
			}
		}

		public static clLogObject DeserializeObjectVersionSafe(GBufferReader br)
		{
			clLogObject obj = new clLogObject();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		/// <summary>
		/// Computes the progress maximum for Save. It adds one at the start and one at the end,
		/// plus one IncMax(1) per field Save would write. It recurses into an unseen non-static Obj
		/// or Gender once, keyed by GetHashCode in pc.ObjSet. It uses the same tests as Save, so
		/// the count follows the records Save emits.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if(this.ID != 0)pc.IncMax(1);
			if(this.Obj != null)
			{
				if(this.Obj.BaseObject_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				if(!pc.ObjSet.Contains(this.Obj.GetHashCode()))
				{
					pc.ObjSet.Add(this.Obj.GetHashCode());
					this.Obj.CalcMaxSize(pc);
				}
				else
				{
					pc.IncMax(1);
				}
			}
			if(this.Value != 0)pc.IncMax(1);
			if(this.LogID != 0)pc.IncMax(1);
			if(this.Gender != null)
			{
				if(this.Gender.clGender_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				if(!pc.ObjSet.Contains(this.Gender.GetHashCode()))
				{
					pc.ObjSet.Add(this.Gender.GetHashCode());
					this.Gender.CalcMaxSize(pc);
				}
				else
				{
					pc.IncMax(1);
				}
			}
			if(this.NotStackable)pc.IncMax(1);
			pc.MaxValue++;
		}

		/// <summary>
		/// CalcMaxSize must run before writing so the progress maximum is set before the saver
		/// reports progress; the result is built in memory and written to the file in one call.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			byte[] result = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				this.Save(fs, "clLogObject", "3FCB970E0403A56B", ((uint)this.GetHashCode()).ToString(), "");
				result = fs.ToArray();
			}
			File.WriteAllBytes(fileName, result);
		}

		/// <summary>
		/// Passing the file name lets FileStringSaver write to the file itself, with no byte array
		/// returned.
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			using (FileStringSaver sb = new FileStringSaver(fileName, prg))
			{
				this.Save(sb, "clLogObject", "3FCB970E0403A56B", ((uint)this.GetHashCode()).ToString(), "");
			}
		}

		/// <summary>
		/// Emits an 'O' open record, one 'P' record per non-default field and an 'E' close record
		/// carrying objID. Load matches records by FieldID, so the FieldID and ClassID strings here
		/// and in Load must stay identical. Fields left at zero, null or false are not written, and
		/// Load leaves them untouched.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if(objID != "")
			{
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "3FCB970E0403A56B", FieldID = objID, KeyValue = key, Hash = objHash });
			}
			else 
			{
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}
			if(this.ID != 0){
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = this.ID.ToString()});
			}
			if(this.Obj != null){
				// A static Obj is written as its StaticID only; Load looks that ID up in
				// ClassCreator.StaticObjects.
				if(this.Obj.BaseObject_ObjectID != 0){
					fs.Write(new FSItem('P') { Name = "Obj", ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "3A01FD93C803B76A", StaticID = this.Obj.BaseObject_ObjectID.ToString() });
				}else{
					// The first occurrence is saved inline as a nested 'O' block tagged with its
					// hash; later occurrences in the same saver become a 'P' record with only the
					// hash, which Load resolves from sr.Objects.
					if(!fs.ObjSet.Contains(this.Obj.GetHashCode())){
						fs.ObjSet.Add(this.Obj.GetHashCode());
						this.Obj.Save(fs, "Obj", "3A01FD93C803B76A", ((uint)this.Obj.GetHashCode()).ToString(), "");
					}else{
						fs.Write(new FSItem('P') { Name = "Obj", Hash = ((uint)this.Obj.GetHashCode()).ToString(), ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "3A01FD93C803B76A" });
					}
				}
			}
			if(this.Value != 0){
				fs.Write(new FSItem('P') { Name = "Value", FieldType = "Int", FieldID = "75CBB54F3D03CDBF", Value = this.Value.ToString()});
			}
			if(this.LogID != 0){
				fs.Write(new FSItem('P') { Name = "LogID", FieldType = "Long", FieldID = "471D9AC17A05CE37", Value = this.LogID.ToString()});
			}
			if(this.Gender != null){
				if(this.Gender.clGender_ObjectID != 0){
					fs.Write(new FSItem('P') { Name = "Gender", ClassID = "718233004D871C5D", FieldType = "Class", FieldID = "4EA6AEC7F5045C0E", StaticID = this.Gender.clGender_ObjectID.ToString() });
				}else{
					if(!fs.ObjSet.Contains(this.Gender.GetHashCode())){
						fs.ObjSet.Add(this.Gender.GetHashCode());
						this.Gender.Save(fs, "Gender", "4EA6AEC7F5045C0E", ((uint)this.Gender.GetHashCode()).ToString(), "");
					}else{
						fs.Write(new FSItem('P') { Name = "Gender", Hash = ((uint)this.Gender.GetHashCode()).ToString(), ClassID = "718233004D871C5D", FieldType = "Class", FieldID = "4EA6AEC7F5045C0E" });
					}
				}
			}
			if(this.NotStackable){
				fs.Write(new FSItem('P') { Name = "NotStackable", FieldType = "Bool", FieldID = "2D0664A26E065263", Value = this.NotStackable.ToString()});
			}
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if(!File.Exists(fileName))return;
			using (FileStringLoader fstr = new FileStringLoader(File.ReadAllBytes(fileName), prg))
			{
				this.Load(fstr);
			}
		}

		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if(!File.Exists(fileName))return;
			using (FileStringLoader fs = new FileStringLoader(fileName, prg))
			{
				this.Load(fs);
			}
		}

		/// <summary>
		/// Reads records until an 'E' record, which closes this object's block, or the end of the
		/// file. Records are matched by FieldID, so their order does not matter, and unknown
		/// FieldIDs are ignored. When the FieldType or ClassID does not match, records are skipped
		/// up to the 'E' with that FieldID, which consumes a nested block written under that field.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while(!sr.EndFile)
			{
				FSItem fsi = sr.Read();
				if(fsi.Mode == 'E'){
					break;
				}
				switch(fsi.FieldID)
				{
					case "31826FA7165422C5":
					{
						if(fsi.FieldType == "Long"){
							if(fsi.Mode != 'E' || fsi.FieldID != "31826FA7165422C5"){
								this.ID = (long)fsi.AsLong();
							}
						} else if(fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "31826FA7165422C5")) {
							while (!sr.EndFile)
							{
								FSItem fsii = sr.Read();
								if (fsii.Mode == 'E' && fsii.FieldID == "31826FA7165422C5")
									break;
							}
						}
					}break;
					case "3A01FD93C803B76A":
					{
						if(fsi.FieldType == "Class" && fsi.ClassID == "2D8241F64EB42F67"){
							if(fsi.Mode != 'E' || fsi.FieldID != "3A01FD93C803B76A"){
								long staticID = 0;
								uint hashID = 0;
								BaseObject tmpObj = null;
								// StaticID wins over Hash; an empty or "0" StaticID, or one not
								// registered, falls through to the hash lookup.
								if(!string.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0")long.TryParse(fsi.StaticID, out staticID);
								if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
								{
									tmpObj = (BaseObject)ClassCreator.StaticObjects[staticID];
								}
								else
								{
									if(!string.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0")uint.TryParse(fsi.Hash, out hashID);
									if(hashID != 0 && sr.Exists(hashID))
									{
										tmpObj = (BaseObject)sr.Objects[hashID];
									}
									else
									{
										// A 'P' record here is a hash reference whose object has
										// not been loaded yet, so it leaves Obj null. An 'O'
										// record is an inline block that is loaded into a new
										// BaseObject.
										if (fsi.Mode != 'P')
										{
											tmpObj = new BaseObject();
											if(hashID != 0)
											{
												// Registered before Load(sr) so later 'P' references
												// with the same hash, including ones inside the
												// block itself, resolve to this instance.
												sr.Objects[hashID] = tmpObj;
											}
											tmpObj.Load(sr);
										}
									}
								}
								this.Obj = tmpObj;
							}
						}
						else if(fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "3A01FD93C803B76A")) {
							while (!sr.EndFile)
							{
								FSItem fsii = sr.Read();
								if (fsii.Mode == 'E' && fsii.FieldID == "3A01FD93C803B76A")
									break;
							}
						}
					}break;
					case "75CBB54F3D03CDBF":
					{
						if(fsi.FieldType == "Int"){
							if(fsi.Mode != 'E' || fsi.FieldID != "75CBB54F3D03CDBF"){
								this.Value = (int)fsi.AsInt();
							}
						} else if(fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "75CBB54F3D03CDBF")) {
							while (!sr.EndFile)
							{
								FSItem fsii = sr.Read();
								if (fsii.Mode == 'E' && fsii.FieldID == "75CBB54F3D03CDBF")
									break;
							}
						}
					}break;
					case "471D9AC17A05CE37":
					{
						if(fsi.FieldType == "Long"){
							if(fsi.Mode != 'E' || fsi.FieldID != "471D9AC17A05CE37"){
								this.LogID = (long)fsi.AsLong();
							}
						} else if(fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "471D9AC17A05CE37")) {
							while (!sr.EndFile)
							{
								FSItem fsii = sr.Read();
								if (fsii.Mode == 'E' && fsii.FieldID == "471D9AC17A05CE37")
									break;
							}
						}
					}break;
					case "4EA6AEC7F5045C0E":
					{
						if(fsi.FieldType == "Class" && fsi.ClassID == "718233004D871C5D"){
							if(fsi.Mode != 'E' || fsi.FieldID != "4EA6AEC7F5045C0E"){
								long staticID = 0;
								uint hashID = 0;
								clGender tmpObj = null;
								if(!string.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0")long.TryParse(fsi.StaticID, out staticID);
								if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
								{
									tmpObj = (clGender)ClassCreator.StaticObjects[staticID];
								}
								else
								{
									if(!string.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0")uint.TryParse(fsi.Hash, out hashID);
									if(hashID != 0 && sr.Exists(hashID))
									{
										tmpObj = (clGender)sr.Objects[hashID];
									}
									else
									{
										// Same rule as for Obj: only an inline 'O' block creates
										// and loads a new clGender.
										if (fsi.Mode != 'P')
										{
											tmpObj = new clGender();
											if(hashID != 0)
											{
												sr.Objects[hashID] = tmpObj;
											}
											tmpObj.Load(sr);
										}
									}
								}
								this.Gender = tmpObj;
							}
						}
						else if(fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "4EA6AEC7F5045C0E")) {
							while (!sr.EndFile)
							{
								FSItem fsii = sr.Read();
								if (fsii.Mode == 'E' && fsii.FieldID == "4EA6AEC7F5045C0E")
									break;
							}
						}
					}break;
					case "2D0664A26E065263":
					{
						if(fsi.FieldType == "Bool"){
							if(fsi.Mode != 'E' || fsi.FieldID != "2D0664A26E065263"){
								this.NotStackable = (bool)fsi.AsBool();
							}
						} else if(fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "2D0664A26E065263")) {
							while (!sr.EndFile)
							{
								FSItem fsii = sr.Read();
								if (fsii.Mode == 'E' && fsii.FieldID == "2D0664A26E065263")
									break;
							}
						}
					}break;
				}
			}
		}
		
		/// <summary>
		/// Applies the block named "clLogObject" from the mod text; an absent block or one with no
		/// fields changes nothing, and the parsed root is freed whether or not applying throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem obj = sr.RootObject.ReadObject("clLogObject");
					try
					{
						if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
						{
							this.LoadMod(obj);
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
					return;
				}
			}
		}

		/// <summary>
		/// Applies only the keys present. A non-ValueID block calls LoadMod on the current
		/// reference with that block; a null Obj or Gender is left null.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if(sr == null)return;
			long refID = 0;
			ReadItem refItem = null;
			if(sr.Exists("ID"))
			{
				this.ID = sr.ReadInt64("ID");
			}
			if(sr.Exists("Obj"))
			{
				refItem = sr.ReadObject("Obj");
				if(refItem != null)
				{
					// A ValueID is looked up in ClassCreator.AllStaticObjects; a zero or unknown
					// ValueID leaves the current Obj in place.
					if(refItem.Exists("ValueID")){
						refID = refItem.ReadInt64("ValueID");
						if(refID != 0 && ClassCreator.AllStaticObjects.ContainsKey(refID))
						{
							this.Obj = (BaseObject)ClassCreator.AllStaticObjects[refID];
						}
					}else if(this.Obj != null){
						this.Obj.LoadMod(refItem);
					}
				}
			}
			if(sr.Exists("Value"))
			{
				this.Value = sr.ReadInt32("Value");
			}
			if(sr.Exists("LogID"))
			{
				this.LogID = sr.ReadInt64("LogID");
			}
			if(sr.Exists("Gender"))
			{
				refItem = sr.ReadObject("Gender");
				if(refItem != null)
				{
					if(refItem.Exists("ValueID")){
						refID = refItem.ReadInt64("ValueID");
						if(refID != 0 && ClassCreator.AllStaticObjects.ContainsKey(refID))
						{
							this.Gender = (clGender)ClassCreator.AllStaticObjects[refID];
						}
					}else if(this.Gender != null){
						this.Gender.LoadMod(refItem);
					}
				}
			}
			if(sr.Exists("NotStackable"))
			{
				this.NotStackable = sr.ReadBoolean("NotStackable");
			}
		}
		
		/// <summary>
		/// Same parsing and cleanup as LoadMod(string), but routed to InitMod.
		/// </summary>
		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem obj = sr.RootObject.ReadObject("clLogObject");
					try
					{
						if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
						{
							this.InitMod(obj);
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
					return;
				}
			}
		}

		/// <summary>
		/// Only reference fields are touched, and only through ValueID entries resolved in
		/// AllStaticObjects; scalar keys and nested blocks without ValueID are ignored.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if(sr == null)return;
			long refID = 0;
			ReadItem refItem = null;
			if(sr.Exists("Obj"))
			{
				refItem = sr.ReadObject("Obj");
				if(refItem != null && refItem.Exists("ValueID")){
					refID = refItem.ReadInt64("ValueID");
					if(refID != 0 && ClassCreator.AllStaticObjects.ContainsKey(refID))
					{
						this.Obj = (BaseObject)ClassCreator.AllStaticObjects[refID];
					}
				}
			}
			if(sr.Exists("Gender"))
			{
				refItem = sr.ReadObject("Gender");
				if(refItem != null && refItem.Exists("ValueID")){
					refID = refItem.ReadInt64("ValueID");
					if(refID != 0 && ClassCreator.AllStaticObjects.ContainsKey(refID))
					{
						this.Gender = (clGender)ClassCreator.AllStaticObjects[refID];
					}
				}
			}
		}

		public override string Serialize(string tag_name)
		{
			if(tag_name == "") tag_name = "clLogObject";
			using (GStringWriter sw = new GStringWriter()) {
				this.Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Writes ClassID 0, which Deserialize(string, ...) checks before reading fields. ID, Value
		/// and LogID are written even when zero. A static Obj or Gender becomes a ".ObjectID"
		/// field; any other becomes a ".Hash" field followed by its nested block only the first
		/// time this writer sees it.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if(tag_name == "") tag_name = "clLogObject";
			if(sw == null) sw = new GStringWriter();

			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 0);
			sw.WriteField("ID", this.ID);
			
			if(this.Obj != null)
			{
				if(this.Obj.BaseObject_ObjectID != 0)
				{
					sw.WriteField("Obj.ObjectID", this.Obj.BaseObject_ObjectID);
				}
				else
				{
					sw.WriteField("Obj.Hash", this.Obj.GetHashCode());

					if(!sw.ObjSet.Contains(this.Obj.GetHashCode()))
					{
						sw.ObjSet.Add(this.Obj.GetHashCode());
						this.Obj.Serialize(sw, "Obj");
					}
				}
			}
			sw.WriteField("Value", this.Value);
			sw.WriteField("LogID", this.LogID);
			
			if(this.Gender != null)
			{
				if(this.Gender.clGender_ObjectID != 0)
				{
					sw.WriteField("Gender.ObjectID", this.Gender.clGender_ObjectID);
				}
				else
				{
					sw.WriteField("Gender.Hash", this.Gender.GetHashCode());

					if(!sw.ObjSet.Contains(this.Gender.GetHashCode()))
					{
						sw.ObjSet.Add(this.Gender.GetHashCode());
						this.Gender.Serialize(sw, "Gender");
					}
				}
			}
			sw.WriteField("NotStackable", this.NotStackable,false);
			
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when the text has no root or the named block is missing or empty. When
		/// ClassID is not 0 it returns a new object with default fields.
		/// </summary>
		public static clLogObject Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if(tag_name == "") tag_name = "clLogObject";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem obj = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
						{
							clLogObject tmpObj = new clLogObject();
							if(obj.ReadInt64("ClassID") == 0)
							{
								tmpObj.Deserialize(obj, isStatic);
							}
							return tmpObj;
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
		/// Obj and Gender are reset first, so keys absent from sr leave them null. The ".ObjectID"
		/// keys resolve against StaticObjects, while the StaticObjectID registration below writes
		/// to AllStaticObjects.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			this.Obj = default(BaseObject);
			this.Gender = default(clGender);
			if (sr != null)
			{
				int hashID = 0;
				long refID = 0;
				if(sr.Exists("StaticObjectID") && isStatic)
				{
					this.clLogObject_ObjectID = sr.ReadInt64("StaticObjectID");
					if(this.clLogObject_ObjectID != 0)
					{
						// The first instance registered under a static ID keeps the slot; a later
						// one with the same ID is not stored.
						if(!ClassCreator.AllStaticObjects.ContainsKey(this.clLogObject_ObjectID))
						{
							ClassCreator.AllStaticObjects[this.clLogObject_ObjectID] = this;
						}
					}
				}

				this.ID = sr.ReadInt64("ID");
				if(sr.Exists("Obj.ObjectID"))
				{
					refID = sr.ReadInt64("Obj.ObjectID");
					if(refID != 0 && ClassCreator.StaticObjects.ContainsKey(refID))
					{
						this.Obj = (BaseObject)ClassCreator.StaticObjects[refID];
					}
				}
				else if(sr.Exists("Obj") || sr.Exists("Obj.Hash"))
				{
					hashID = sr.ReadInt32("Obj.Hash");
					// A hash already known to the shared StringReader reuses that instance;
					// otherwise a new BaseObject is read from the "Obj" block and, for a non-zero
					// hash, stored after its block has been read.
					if(hashID != 0 && sr.StringReader.Exists(hashID))
					{
						this.Obj = (BaseObject)sr.StringReader.Objects[hashID];
					}
					else
					{
						this.Obj = new BaseObject();
						ReadItem itemData = sr.ReadObject("Obj");
						this.Obj.Deserialize(itemData, isStatic);
						if(hashID != 0)
						{
							sr.StringReader.Objects[hashID] = this.Obj;
						}
					}
				}
				this.Value = sr.ReadInt32("Value");
				this.LogID = sr.ReadInt64("LogID");
				if(sr.Exists("Gender.ObjectID"))
				{
					refID = sr.ReadInt64("Gender.ObjectID");
					if(refID != 0 && ClassCreator.StaticObjects.ContainsKey(refID))
					{
						this.Gender = (clGender)ClassCreator.StaticObjects[refID];
					}
				}
				else if(sr.Exists("Gender") || sr.Exists("Gender.Hash"))
				{
					// Same hash reuse as Obj, building a new clGender from the "Gender" block when
					// the hash is zero or unknown.
					hashID = sr.ReadInt32("Gender.Hash");
					if(hashID != 0 && sr.StringReader.Exists(hashID))
					{
						this.Gender = (clGender)sr.StringReader.Objects[hashID];
					}
					else
					{
						this.Gender = new clGender();
						ReadItem itemData = sr.ReadObject("Gender");
						this.Gender.Deserialize(itemData, isStatic);
						if(hashID != 0)
						{
							sr.StringReader.Objects[hashID] = this.Gender;
						}
					}
				}
				this.NotStackable = sr.ReadBoolean("NotStackable");
			}
		}
	}
}
