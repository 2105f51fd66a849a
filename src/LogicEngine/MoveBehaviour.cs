/*
 * Base type for movement behaviours, whose GetCommand and GetCommands return null unless a
 * subclass overrides them. It also carries serialization in several formats: dictionary-list
 * packing, plain and version-safe binary, an item stream through FileStringSaver and
 * FileStringLoader, mod loading, and tagged text through GStringWriter and GStringReader. The base
 * class has no data fields, so its writers emit only a type name, class ID or empty header, and
 * its readers consume that without setting anything. Static objects with a nonzero
 * MoveBehaviour_ObjectID are written as references to ClassCreator's registries instead of being
 * copied.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
namespace LogicEngine
{
	public class MoveBehaviour : IPackable, IClonable
	{
		/// <summary>
		/// Raised only by the parameterless constructor, not by the copy constructor.
		/// </summary>
		public static Action<MoveBehaviour> OnObjectCreated; 
		/// <summary>
		/// Pack_ID holds the pack pass that last wrote this object, and Pack_Num holds its index in
		/// that pass's list; together they let a repeated reference in the same pass be written as
		/// a back-reference.
		/// </summary>
		public long Pack_ID = 0;
		public int Pack_Num = 0;
		public MoveBehaviour PrototypeObject = null;
		public long MoveBehaviour_ObjectID = 0L;
		/// <summary>
		/// Maps field names or hashes to reader delegates for the version-safe format. Nothing in
		/// this class adds entries.
		/// </summary>
		private static Dictionary<string, DReadMoveBehaviourField>	ReadField = new Dictionary<string, DReadMoveBehaviourField>();
		private int hashID = 0;

		public virtual List<IPlayerCommand> GetCommands( ICanMove owner ) { return null; }
		public virtual IPlayerCommand GetCommand( ICanMove owner ) { return null; }

		#region EditorData
		public virtual MoveBehaviour GetBehaviour() { return new MoveBehaviour(this); }
		public virtual string EditorObjectName { get; set; }
		#endregion EndEditor
		public virtual long Static_ObjectID { get { return MoveBehaviour_ObjectID; } }
		/// <summary>
		/// Objects built by the copy constructor start with hashID 0, so the hash is assigned
		/// lazily on first read.
		/// </summary>
		public int HashID { get { if (hashID == 0) { Interlocked.Exchange(ref hashID, ClassCreator.NewHash); } return hashID; } }

		public MoveBehaviour()
		{
			hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null) OnObjectCreated(this);
		}

		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
		}


		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
		}

		~MoveBehaviour() 
		{ 
		}

		public void CopyFrom( MoveBehaviour obj )
		{
		}

		/// <summary>
		/// Copies no state and does not raise OnObjectCreated, which leaves hashID at 0 until
		/// HashID is read.
		/// </summary>
		public MoveBehaviour(MoveBehaviour obj)
		{
		}

		public virtual void Clear()
		{
		}

#region CLONING
		/// <summary>
		/// Not virtual, and built with the base copy constructor, so the result is always a plain
		/// MoveBehaviour even when called on a subclass.
		/// </summary>
		public MoveBehaviour Clone() { return new MoveBehaviour(this); }
		public object CloneObject() { return new MoveBehaviour(this); }
#endregion CloneIt
#region PUBLIC_PACKING_UNPACKING
		public virtual List<Dictionary<string, object>> PackObject()
		{
			var res = new List<Dictionary<string, object>>();
			// The current tick count identifies this pass. Objects already stamped with it return
			// a back-reference instead of being added again.
			long packID = System.DateTime.Now.Ticks;
			Pack(res, packID);
			return res;
		}

		/// <summary>
		/// Returns a reference string of the form ClassName#N, where N is either the static object
		/// ID or the index that Global.AddItem returned for this object's entry.
		/// </summary>
		public virtual object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string className = GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return className+"#" + Static_ObjectID;
			if (Pack_ID == packID)
				return className +"#" + Pack_Num; 
			var packItem = new Dictionary<string, object>();
			int id = Global.AddItem(packList, packItem);
			Pack_ID = packID;
			Pack_Num = id;
			packItem["Pack_Num"] = id; 
			return className+"#" + id;
		}

		public static MoveBehaviour UnPackObject( List<Dictionary<string, object>> packList)
		{
			// The root object is expected at index 0 of the list.
			if (packList == null || packList.Count <= 0 || packList[0] == null) return null;
			var objList = new Dictionary<int, object>();
			return UnPack(packList, 0, objList) as MoveBehaviour;
		}

		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// IDs with any bit set above the low 32 are treated as static-object IDs, and smaller
			// ones as list indices. For example, 5 reads packList[5], while 1L<<32 is looked up in
			// StaticObjects.
			if ((id >> 32) != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
			}
			else
			{
				int num_id = (int)id;
				object obj;
				// objList returns the instance already built for an index, so shared references
				// resolve to one object. Registering the instance before reading it also stops
				// cycles from recursing.
				if (objList.TryGetValue(num_id, out obj)) { return obj; }
				if (num_id < packList.Count )
				{
					var packItem = packList[num_id];
					// Always builds a base MoveBehaviour, whatever class name the reference
					// carried.
					var res = new MoveBehaviour();
					objList[num_id] = res;
					if (packItem.TryGetValue("Pack_Num", out obj)) { res.Pack_Num = Convert.ToInt32(obj); }
					return res;
				}
			}
			return null;
		}
#endregion PackingUnpacking

#region BIN_SERIALIZATION
		public virtual void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		public virtual void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary>
		/// Returns the writer's bytes after passing them through Utils.CompressData.
		/// </summary>
		public virtual byte[] SerializeBin()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Returns the writer's bytes unchanged.
		/// </summary>
		public virtual byte[] SerializeBinZip()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return (bw.ToArray());
			}
		}

		public virtual void SerializeBin(GBufferWriter bw)
		{
			bw.Write("MoveBehaviour");
		}

		public virtual void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public virtual void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		public virtual byte[] SerializeBinVersionSafe()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return (bw.ToArray());
			}
		}

		public virtual byte[] SerializeBinVersionSafeZip()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Writes the type name followed by a field count of 0.
		/// </summary>
		public virtual void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("MoveBehaviour");
			bw.Write(0);
		}

		public virtual void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBin(File.ReadAllBytes(fileName));
		}

		public virtual void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		public virtual void DeserializeBin(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
				DeserializeBin(br);
		}

		public virtual void DeserializeBinZip(byte[] data)
		{
			using (var br = new GBufferReader(Utils.DecompressData(data), 0))
				DeserializeBin(br);
		}


		/// <summary>
		/// The base type has no fields, so nothing is consumed from the reader.
		/// </summary>
		public virtual void DeserializeBin(GBufferReader br)
		{
			return;
		}

		public static MoveBehaviour DeserializeObject(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
				return DeserializeObject(br);
		}

		public static MoveBehaviour DeserializeObject(GBufferReader br)
		{
			MoveBehaviour result = new MoveBehaviour();
			result.DeserializeBin(br);
			return result;
		}

		/// <summary>
		/// Expects an int count followed by that many field records. Any exception is logged
		/// through Error.AddError and reported as false, and fields read before the error stay
		/// applied.
		/// </summary>
		public virtual bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool res_all = true;
			try
			{
				int arr_size = br.ReadInt32();
				for (int arr_cnt = 0; arr_cnt < arr_size; arr_cnt ++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception e)
			{
				res_all = false;
				Error.AddError(e.Message);
			}
			return res_all;
		}

		/// <summary>
		/// Each record is a name string, a hash string and an int. A reader is looked up by name,
		/// then by hash; if neither is found, the reader position is set to the int value.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string fieldName = br.ReadString();
			string fieldHash = br.ReadString();
			int lenFld = br.ReadInt32();
			if (ReadField.ContainsKey(fieldName))
			{
				ReadField[fieldName](br, this);
				return;
			}
			{
				Error.AddError("DeserializeBinVersionSafe: HashID MoveBehaviour." + fieldHash + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(fieldHash))
				{
					ReadField[fieldName](br, this);
					return;
				}
				Error.AddError("DeserializeBinVersionSafe: HashName MoveBehaviour." + fieldHash + " not found. Goto next field.");
				br.Position = lenFld;
			}
		}

		public virtual void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		public virtual void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}

		public virtual void DeserializeBinVersionSafe(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
				DeserializeBinVersionSafe(br);
		}

		public virtual void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (var br = new GBufferReader(Utils.DecompressData(data), 0))
				DeserializeBinVersionSafe(br);
		}

		public static MoveBehaviour DeserializeObjectVersionSafe(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
				return DeserializeObjectVersionSafe(br);
		}

		public static MoveBehaviour DeserializeObjectVersionSafe(GBufferReader br)
		{
			MoveBehaviour result = new MoveBehaviour();
			result.DeserializeBinVersionSafe(br);
			return result;
		}

#endregion SERIALIZATION_BIN
#region SERIALIZATION_STR
		public virtual void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			pc.MaxValue++;
		}

		/// <summary>
		/// Builds the whole output in memory and writes it in one call, whereas SaveStr gives the
		/// file name to FileStringSaver directly. Both use the object's GetHashCode as an unsigned
		/// string for the hash.
		/// </summary>
		public virtual void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] res = null;
			using (var fss = new FileStringSaver(prg))
			{
				Save(fss, "MoveBehaviour", "3F4B28B2D60DF101", ((uint)GetHashCode()).ToString(), "");
				res = fss.ToArray();
			}
			File.WriteAllBytes(fileName, res);
		}

		public virtual void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (var fss = new FileStringSaver(fileName, prg))
			{
				Save(fss, "MoveBehaviour", "3F4B28B2D60DF101", ((uint)GetHashCode()).ToString(), "");
			}
		}

		/// <summary>
		/// A nonempty objID produces a header with the class type and IDs, and an empty one writes
		/// only name, key and hash. Either way an 'E' item closes the object.
		/// </summary>
		public virtual void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "" )
		{
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "3F4B28B2D60DF101", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		public virtual void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (var fss = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				{
					Load(fss);
				}
			}
		}

		public virtual void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (var fss = new FileStringLoader(fileName, prg))
				{
					Load(fss);
				}
			}
		}

		/// <summary>
		/// Reads items until the first 'E' item or the end of the file; the base type ignores
		/// everything else it reads.
		/// </summary>
		public virtual void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem item = sr.Read();
				if (item.Mode == 'E')
					return;
			}
		}
#endregion SERIALIZATION_STR
#region SERIALIZATION_MOD
		/// <summary>
		/// Only the "MoveBehaviour" child of the root is used, and LoadMod(ReadItem) runs only if
		/// it has at least one field. The finally block frees the root on both success and failure.
		/// </summary>
		public virtual void LoadMod(string data)
		{
			using (var reader = new GStringReader(data))
			{
				if (reader.RootObject != null)
				{
					ReadItem sr = reader.RootObject.ReadObject("MoveBehaviour");
					try
					{
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
						{
							LoadMod(sr);
						}
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						reader.RootObject.Free();
					}
				}
			}
		}

		public virtual void LoadMod(ReadItem sr)
		{
		}
#endregion SERIALIZATION_MOD
#region SERIALIZATION_MOD_INIT
		/// <summary>
		/// Follows the same lookup, field check and cleanup as LoadMod, but hands off to
		/// InitMod(ReadItem).
		/// </summary>
		public virtual void InitMod(string data)
		{
			using (var reader = new GStringReader(data))
			{
				if (reader.RootObject != null)
				{
					ReadItem sr = reader.RootObject.ReadObject("MoveBehaviour");
					try
					{
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
						{
							InitMod(sr);
						}
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						reader.RootObject.Free();
					}
				}
			}
		}

		public virtual void InitMod(ReadItem sr)
		{
		}
#endregion SERIALIZATION_MOD_INIT
#region SERIALIZATION_XML

		public virtual string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "MoveBehaviour";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		public virtual void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "MoveBehaviour";
			if (sw == null)
			{
				sw = new GStringWriter();
			}
			sw.WriteObject(tag_name);
				// This class ID is what Deserialize checks before reading the object's contents.
				sw.WriteField("ClassID", 4560783796203286785);
			sw.WriteEndObject(tag_name);
		}

		public static MoveBehaviour Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "MoveBehaviour";
			using (var reader = new GStringReader(data))
			{
				if (reader.RootObject != null)
				{
					ReadItem sr = reader.RootObject.ReadObject(tag_name);
					try
					{
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
						{
							var res = new MoveBehaviour();
							// On a ClassID mismatch an empty instance is still returned. Null
							// comes back only when the root or the tag is missing or has no
							// fields.
							if (sr.ReadInt64("ClassID") == 4560783796203286785)
								res.Deserialize(sr, isStatic);
							return res;
						}
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						reader.RootObject.Free();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Acts only when isStatic is set and StaticObjectID is present. A zero ID is not
		/// registered, and an ID already in AllStaticObjects keeps its first registrant.
		/// </summary>
		public virtual void Deserialize(ReadItem sr, bool isStatic = false)
		{
			if (sr != null && sr.Exists("StaticObjectID") && isStatic)
			{
				MoveBehaviour_ObjectID = sr.ReadInt64("StaticObjectID");
				if (MoveBehaviour_ObjectID != 0)
					if (!ClassCreator.AllStaticObjects.ContainsKey(MoveBehaviour_ObjectID))
					{
						ClassCreator.AllStaticObjects[MoveBehaviour_ObjectID] = this;
					}
			}
		}

#endregion SERIALIZATION_XML
		/// <summary>
		/// Signature of the per-field readers stored in ReadField.
		/// </summary>
		private delegate void DReadMoveBehaviourField(GBufferReader br, MoveBehaviour obj);
	}
}
