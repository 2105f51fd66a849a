/*
 * Converts a target-following movement behaviour to and from several formats: a packed list of
 * dictionaries with shared references, a plain binary stream, a version-tolerant binary stream
 * keyed by field hashes, an item stream written by FileStringSaver, and a tagged text form. Each
 * format comes in file, byte-array and stream variants that build on one another. The file methods
 * read or write bytes, the byte methods wrap a GBufferWriter or GBufferReader and add or skip the
 * leading type-name string, and the stream methods do the work. Target is the only behaviour data
 * these formats carry, while Pack_ID and Pack_Num are working state of a pack pass.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
	public partial class TargetBehaviour : MoveBehaviour, IPackable, IClonable
	{
		/// <summary>
		/// Invoked with each instance built by the parameterless constructor, before InitCreate
		/// runs; the copy constructor does not raise it.
		/// </summary>
		public static Action<TargetBehaviour> OnObjectCreated;

		/// <summary>
		/// Pack_ID records the pack pass that last emitted this object and Pack_Num its entry index
		/// in that pass, so a second visit in the same pass returns a reference instead of adding a
		/// new entry.
		/// </summary>
		public int Pack_Num = 0;
		public long Pack_ID = 0;

		//Static
		public long TargetBehaviour_ObjectID = 0;

		public override string EditorObjectName { get; set; } = null;
		/// <summary>
		/// A nonzero ID that is registered in ClassCreator.StaticObjects makes Pack emit a
		/// reference by ID rather than the object's data.
		/// </summary>
		public override long Static_ObjectID => TargetBehaviour_ObjectID;

		//Read
		private delegate void DReadTargetBehaviourField(GBufferReader br, TargetBehaviour obj);
		/// <summary>
		/// Maps a field hash to the reader for that field; the version-safe reader looks up the ID
		/// hash first and the name hash second.
		/// </summary>
		private static Dictionary<string, DReadTargetBehaviourField> ReadField = new Dictionary<string, DReadTargetBehaviourField>();

		static TargetBehaviour() {
			// The same reader is stored under both the ID hash and the name/type hash, which are
			// the two strings SerializeBinVersionSafe writes before the field, so either one can
			// resolve it.
			ReadField[Utils.GetHash("Target", "HexCoord")] = ReadField[Utils.GetHash(7443090654810706684, 3394243165619188936)] = (GBufferReader br, TargetBehaviour obj) => { obj.Target = HexCoord.DeserializeObjectVersionSafe(br); };
		}

		public TargetBehaviour()
		{
			if(OnObjectCreated != null)
				OnObjectCreated(this);

			InitCreate();
		}

		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			// Passes false whatever goInDeep is, so this level never asks the base for a deep
			// walk.
			base.GetFieldList(list, false);
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}

		~TargetBehaviour()
		{
		}


		public void CopyFrom(TargetBehaviour obj)
		{
			if (obj == null) return;

			Target = obj.Target;
		}

		/// <summary>
		/// Used by every clone method and by GetBehaviour; it skips OnObjectCreated but still
		/// subscribes through InitCreate when obj is not null.
		/// </summary>
		public TargetBehaviour(TargetBehaviour obj)
		{
			if (obj == null) return;

			Target = obj.Target;

			InitCreate();
		}

		public override void Clear()
		{
			Target.Clear();

			base.Clear();
		}

		public TargetBehaviour Clone()
		{
			return new TargetBehaviour(this);
		}

		public object CloneObject()
		{
			return new TargetBehaviour(this);
		}

		public MoveBehaviour CloneParent()
		{
			return new TargetBehaviour(this);
		}


		public override  List<Dictionary<string, object>> PackObject()
		{
			var packList = new List<Dictionary<string, object>>();

			// A fresh pack ID makes every Pack_ID left from earlier passes stale, so each object
			// in the graph is emitted once in this pass.
			long packID = ClassCreator.NewPackID();
			Pack(packList, packID);

			return packList;
		}

		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string cname = GetType().Name;

			// Registered static objects are written as the type name plus static ID and are not
			// added to packList.
			if(Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return cname + "#" + Static_ObjectID;

			// Already emitted in this pass: returning the reference to the existing entry also
			// stops cycles.
			if (Pack_ID == packID)
				return cname + "#"+ Pack_Num;

			var pObj = new Dictionary<string, object>();
			// The entry is added and stamped before Target is packed, so a path that leads back
			// here during the recursion gets the reference; the root's entry is the one
			// UnPackObject reads first, at index 0.
			int num = Global.AddItem(packList, pObj);
			Pack_ID = packID;
			Pack_Num = num;

			pObj["Pack_Num"] = num;
			pObj["Target"] = Target.Pack(packList, packID);

			// The returned string, type name, '#' and index, is what a parent stores in its own
			// entry.
			return cname + "#" + num;
		}

		public static TargetBehaviour UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				var objList = new Dictionary<int, object>();
				// objList maps entry indexes to objects already rebuilt in this call and is shared
				// through the whole recursion.
				return (TargetBehaviour)UnPack(packList, 0, objList);
			}

			return null;
		}

		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// IDs with any bit set above the low 32 are static object IDs, and smaller IDs are
			// entry indexes; for example 7 reads packList[7], while 4294967296 is looked up among
			// static objects, and an unknown static ID yields null.
			if ((id >> 32) != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
			}
			else
			{
				int idInt = (int)id; //Id = Num
				// An entry that is already rebuilt is returned as is, so shared and cyclic
				// references resolve to one instance.
				if (objList.TryGetValue(idInt, out var obj))
					return obj;

				// An index past the end of packList yields null.
				if (idInt < packList.Count)
				{
						var pObj = packList[idInt];

						var retObj = new TargetBehaviour();
						// Registered before its fields are read, so a reference back to this entry
						// inside Target returns this instance instead of recursing.
						objList[idInt] = retObj;

						// Convert.ToInt32 accepts whatever numeric type the entry holds.
						if (pObj.TryGetValue("Pack_Num", out obj)) retObj.Pack_Num = Convert.ToInt32(obj);
						if (pObj.TryGetValue("Target", out obj)) retObj.Target = (HexCoord)ClassCreator.UnPack(obj, packList, objList);

						return retObj;
				}
			}

			return null;
		}
		

		public override void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}

		public override void SerializeToBinFileZip(string fileName)
		{
			// The whole binary form is compressed; DeserializeFromBinFileZip reverses it.
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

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
				this.SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		public override void SerializeBin(GBufferWriter bw)
		{
			// The type-name string leads the stream, and the byte-array readers skip it before
			// reading fields.
			bw.Write("TargetBehaviour");

			Target.SerializeBin(bw);
;
		}



		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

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

		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("TargetBehaviour");

			// Field count, read first by DeserializeBinVersionSafe(GBufferReader).
			bw.Write((int)1);
			// Each field is written as ID hash, name hash, end offset and data, the order in which
			// DeserializeFieldVersionSafe reads them.
			bw.Write(Utils.GetHash(7443090654810706684, 3394243165619188936));

			bw.Write(Utils.GetHash("Target", "HexCoord"));
			// An int placeholder is written, Target is serialized, then the writer seeks back,
			// overwrites the placeholder with the absolute position after Target and returns
			// there; for example, a placeholder at 40 with Target ending at 58 stores 58 at offset
			// 40, which lets a reader skip a field it does not know.
			int pos = bw.Position;
			bw.Write((int)0);
			Target.SerializeBinVersionSafe(bw);
			int pos1 = bw.Position;
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;
		}
		

		public override void DeserializeFromBinFile(string fileName)
		{
			// A missing file leaves the object unchanged and reports nothing.
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
			}
		}

		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}

		public override void DeserializeBin(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				// Skips the type-name string written by SerializeBin.
				br.ReadString();
				DeserializeBin(br);
			}
		}

		public override void DeserializeBinZip(byte[] data)
		{
			using (var br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		public override void DeserializeBin(GBufferReader br)
		{
			Target = HexCoord.DeserializeObjectVersionSafe(br);
		}

		public static TargetBehaviour DeserializeObject(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		public static TargetBehaviour DeserializeObject(GBufferReader br)
		{
			// The new instance raises OnObjectCreated and subscribes to state starts before its
			// fields are read.
			var ret = new TargetBehaviour();
			ret.DeserializeBin(br);
			return ret;
		}

		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool bRet = true;

			// Any exception stops reading, is logged through Error.AddError and turns the result
			// to false; fields read before it keep their values.
			try
			{
				int countFields = br.ReadInt32();
				for (int i = 0; i < countFields; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (System.Exception e)
			{
				bRet = false;
				Error.AddError(e.Message);
			}

			return bRet;
		}

		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// The reader is looked up by ID hash, then by name hash, and each miss is logged.
			string fieldHashID = br.ReadString();
			string fieldHashName = br.ReadString();
			int fieldLenght = br.ReadInt32();

			DReadTargetBehaviourField DeserializeAction;
			if (ReadField.TryGetValue(fieldHashID, out DeserializeAction))
			{
				DeserializeAction(br, this);
				return;
			}

			Error.AddError($"DeserializeBinVersionSafe: HashID TargetBehaviour.{fieldHashName} not found. Try load by hashName...");
			if (ReadField.TryGetValue(fieldHashName, out DeserializeAction))
			{
				DeserializeAction(br, this);
				return;
			}

			Error.AddError($"DeserializeBinVersionSafe: HashName TargetBehaviour.{fieldHashName} not found. Goto next field.");
			// fieldLenght holds the absolute end offset patched in by SerializeBinVersionSafe, so
			// setting Position to it skips the unknown field's data.
			br.Position = fieldLenght;
		}
		

		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}

		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
			}
		}

		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (var br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}


		public static TargetBehaviour DeserializeObjectVersionSafe(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		public static TargetBehaviour DeserializeObjectVersionSafe(GBufferReader br)
		{
			var ret = new TargetBehaviour();
			ret.DeserializeBinVersionSafe(br);
			return ret;
		}


		public override void CalcMaxSize(ProgressCalc pc)
		{
			// One unit is counted on each side of Target's own count, matching the open and end
			// items Save writes around Target's items.
			pc.MaxValue += 1;
			
			Target.CalcMaxSize(pc);

			pc.MaxValue += 1;
		}

		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if(prg != null)
				CalcMaxSize(prg);

			// Built without a file name, the saver collects the items in memory; SaveStr instead
			// gives it the file name.
			byte[] data = null;
			using (var saver = new FileStringSaver(prg))
			{
				// The object hash is GetHashCode cast to uint, so its text is never negative.
				Save(saver, "TargetBehaviour", "2F4B2B5FD7058A29", ((uint)GetHashCode()).ToString());
				data = saver.ToArray();
			}

			System.IO.File.WriteAllBytes(fileName, data);
		}

		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);

			using (var saver = new FileStringSaver(fileName, prg))
			{
				Save(saver, "TargetBehaviour", "2F4B2B5FD7058A29", ((uint)GetHashCode()).ToString());
			}
		}

		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			
			// An empty objID writes the open item without class and field IDs.
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "2F4B2B5FD7058A29", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			

			Target.Save(fs, "Target", "674B2B83EF0592FC", ((uint)Target.GetHashCode()).ToString());

			// The end item carries objID, which is how Load recognises where an object written
			// under a field ID ends.
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (var loader = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
				{
					Load(loader);
				}
			}
		}

		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (var loader = new FileStringLoader(fileName, prg))
				{
					Load(loader);
				}
			}
		}

		public override void Load(FileStringLoader sr)
		{
			// Reads until this object's end item or the end of the stream; items with unknown
			// field IDs are read and dropped.
			while (!sr.EndFile)
			{
				FSItem fsItem = sr.Read();
				if (fsItem.Mode == 'E')
					return;

				string fieldID = fsItem.FieldID;
				switch (fieldID)
				{
				case "674B2B83EF0592FC": //Target
					{ 
						FSItem ns = fsItem;
						// Only a HexCoord class item is handed to the HexCoord loader; anything
						// else under this field ID is skipped up to that field's end item or the
						// end of the stream.
						if (fsItem.FieldType == "Class" && fsItem.ClassID == "2F1AC62CF80774C8")
						{
							if (ns.Mode != 'E' || ns.FieldID != "674B2B83EF0592FC")
							{
								Target = new HexCoord(sr);
							}
						}
						else
						{
							if (ns.Mode != 'E' || (ns.Mode == 'E' && ns.FieldID != "674B2B83EF0592FC"))
							{
								while (true)
								{ 
									ns = sr.Read();
									if (ns.Mode == 'E' && ns.FieldID == "674B2B83EF0592FC") break;
									if (sr.EndFile) break;
								};
							}
						}
					}
					break;
				}
			}
		}

		public override void LoadMod(string data)
		{
			using (var sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject("TargetBehaviour");
					try
					{
						// Applies only when the tagged object exists and has fields; the root is
						// freed in every case.
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
						{
							LoadMod(ri);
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

		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			// Only fields present in the data are applied, so an absent Target keeps its current
			// value.
			if (sr.Exists("Target")) Target.LoadMod(sr.ReadObject("Target"));
		}

		public override void InitMod(string data)
		{
			using (var sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject("TargetBehaviour");
					try
					{
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
						{
							InitMod(ri);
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
		/// Does nothing, so InitMod(string) only parses and frees the data.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{

		}

		public override string Serialize(string tag_name)
		{
			if (tag_name == "")
				tag_name = "TargetBehaviour";

			using (var sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "TargetBehaviour";

			if (sw == null)
				sw = new GStringWriter();

			sw.WriteObject(tag_name);
			// This ClassID is what Deserialize(string) checks before reading the fields.
			sw.WriteField("ClassID", 3407865233665264169L);

			Target.Serialize(sw, "Target");

;
			sw.WriteEndObject(tag_name);
		}

		public static TargetBehaviour Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
				tag_name = "TargetBehaviour";

			using (var sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
						{
							var retClass = new TargetBehaviour();
							// A ClassID mismatch still returns a new default instance with no
							// fields read.
							if (ri.ReadInt64("ClassID") == 3407865233665264169L)
							{
								retClass.Deserialize(ri, isStatic);
							}

							return retClass;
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

		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			// Target is reset first, so data without a Target field leaves it at its default.
			Target = default(HexCoord);

			if (sr != null)
			{
				// A static ID is read only when isStatic is set, and it is registered only if it
				// is nonzero and not already present, so the first instance with that ID keeps the
				// slot.
				if(sr.Exists("StaticObjectID") && isStatic)
				{
					TargetBehaviour_ObjectID = sr.ReadInt64("StaticObjectID");
					if(TargetBehaviour_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(TargetBehaviour_ObjectID))
						ClassCreator.AllStaticObjects[TargetBehaviour_ObjectID] = this;
				}

				if (sr.Exists("Target")) Target = new HexCoord(sr.ReadObject("Target"), false);
;
			}
		}

	}
}
