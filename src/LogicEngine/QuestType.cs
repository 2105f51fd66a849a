/*
 * Holds a quest type's ID and the tag IDs of its name and description, and moves these three long
 * values through several formats. The formats are a list of dictionaries whose entries refer to
 * each other as "TypeName#number", a plain binary stream, a version-safe binary stream where each
 * field carries two hash keys and an end offset, a line-based FSItem file, and a tagged text
 * format that mod data also uses. The binary writers put a type-name string first, and every
 * byte-array reader skips it before reading fields. Writers and readers must keep the field order
 * ID, Name, Description. Packing stamps Pack_ID and Pack_Num on the instance, so a repeat within
 * one pack reuses the first entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using DeInspektor;
using Sirenix.OdinInspector;

namespace LogicEngine
{
	public class QuestType : Asset, IPackable, IClonable
	{
		/// <summary>
		/// Index of this object's entry in the pack list it was last packed into; when unpacking it
		/// is restored from the "Pack_Num" key.
		/// </summary>
		public int Pack_Num;
		/// <summary>
		/// Pack run that last wrote this object; Pack compares it with the current packID to find
		/// objects already written in the same run.
		/// </summary>
		public long Pack_ID;

		#region Static Object
		/// <summary>
		/// Set only by Deserialize when isStatic is true; while ClassCreator.StaticObjects holds
		/// this ID, Pack writes a reference instead of the fields.
		/// </summary>
		public long QuestType_ObjectID;

		public override string EditorObjectName { get; set; }

		public override long Static_ObjectID
		{
			get { return QuestType_ObjectID; }
		}
		#endregion

		/// <summary>
		/// Optional hook called by the parameterless constructor with each new instance; the copy
		/// constructor does not call it.
		/// </summary>
		public static Action<QuestType> OnObjectCreated;

		public QuestType() : base()
		{
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}

		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			// The base is always called with goInDeep false, whatever the caller passed.
			base.GetFieldList(list, false);
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}

		~QuestType()
		{
		}

		#region Fields

		#endregion

		#region Methods
		/// <summary>
		/// Takes only the ID from obj; a null obj leaves this instance unchanged.
		/// </summary>
		public void CopyFrom(QuestType obj)
        {
			if (obj == null) return;
			ID = obj.ID;
        }

		/// <summary>
		/// All three clone methods use this: the copy gets a fresh ID from Uin.NewUIN and shares
		/// the source's name and description tag IDs.
		/// </summary>
		public QuestType(QuestType obj)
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

		/// <summary>
		/// Clone, CloneObject and CloneParent make the same copy and differ only in the return type
		/// each caller needs.
		/// </summary>
		public QuestType Clone()
		{
			return new QuestType(this);
		}

		public object CloneObject()
		{
			return new QuestType(this);
		}

		public Asset CloneParent()
		{
			return new QuestType(this);
		}

		#endregion
		/// <summary>
		/// Reflection Methods
		/// </summary>
		#region Reflection Methods
		#endregion
		/// <summary>
		/// Database Methods
		/// </summary>
		#region Database Methods

		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			// A new pack ID for each call makes Pack treat every object as unwritten, even one
			// packed by an earlier call.
			long packID = ClassCreator.NewPackID();

			Pack(packList, packID);


			return packList;
		}

		/// <summary>
		/// Appends this object as one dictionary and returns a reference built from the runtime
		/// type name; for example, an entry stored at index 4 yields "QuestType#4". A registered
		/// static object returns its static ID after the '#' and adds nothing to the list.
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string typeName = GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return typeName + "#" + Static_ObjectID;
				
			// Already written in this run, so the earlier index is returned and shared references
			// point to one entry.
			if (Pack_ID == packID)
				return typeName + "#" + Pack_Num;

			Dictionary<string, object> item = new Dictionary<string, object>();
			int num = Global.AddItem(packList, item);
			// Stamped before the fields are written, so any later Pack call with this packID
			// resolves to this entry.
			Pack_ID = packID;
			Pack_Num = num;
			item["Pack_Num"] = num;

			item["ID"] = ID.ToString();
			// The values written are the tag IDs, but each key is added only when the matching
			// Name or Description property is non-null.
			if (Name != null)
				item["Name"] = Name_TagID.ToString();
			if (Description != null)
				item["Description"] = Description_TagID.ToString();

			return typeName + "#" + num;
		}

		/// <summary>
		/// Entry 0 is the root object; a null or empty list, or a null first entry, gives null.
		/// </summary>
		public static QuestType UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0)
			{
				if (packList[0] != null)
				{
					// Maps a pack index to the object already built from it, so an index reached
					// twice yields the same instance.
					Dictionary<int, object> objList = new Dictionary<int, object>();
					return (QuestType)UnPack(packList, 0, objList);
				}
			}
			return null;
		}

		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// An id with any bit set above the low 32 is looked up as a static object, and an
			// unknown one gives null; otherwise the id is a pack index.
			if ((id >> 32) != 0) //Static_Object
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
				{
					return ClassCreator.StaticObjects[id];
				}
			}
			else
			{
				int num = (int)id;
				object prevObj;
				if (objList.TryGetValue(num, out prevObj))
				{
					return prevObj;
				}
				else
				{
					// An index past the end of the list gives null.
					if (num < packList.Count)
					{
						Dictionary<string, object> item = packList[num];
						QuestType obj = new QuestType();
						// Registered before the fields are read, so a back-reference to this index
						// resolves to this same instance.
						objList[num] = obj;

						// A missing key leaves that field at its default value; Pack stored the
						// IDs as strings, which Convert parses.
						if (item.TryGetValue("Pack_Num", out prevObj))
							obj.Pack_Num = Convert.ToInt32(prevObj);
						if (item.TryGetValue("ID", out prevObj))
							obj.ID = Convert.ToInt64(prevObj);
						if (item.TryGetValue("Name", out prevObj))
							obj.Name_TagID = Convert.ToInt64(prevObj);
						if (item.TryGetValue("Description", out prevObj))
							obj.Description_TagID = Convert.ToInt64(prevObj);

						return obj;
					}
				}
			}
			return null;
		}
		#endregion
		/// <summary>
		/// Bin Methods
		/// </summary>
		#region Bin Methods

		#region Serialize Bin
		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary>
		/// Output is the type-name string followed by ID, Name_TagID and Description_TagID as three
		/// longs; the Zip variants compress this same output with Utils.CompressData.
		/// </summary>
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
		/// This order must match DeserializeBin(GBufferReader), which reads the three longs by
		/// position with no field markers.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("QuestType");

			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
		}
		#endregion
		#region Serialize Safe Bin
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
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

		/// <summary>
		/// Each field is written as a hash built from a numeric key, a hash built from the name and
		/// type, an int slot, and then the value. The slot is patched to hold the position just
		/// after the value, which lets DeserializeFieldVersionSafe jump over a field it does not
		/// recognise.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("QuestType");
			// Must equal the number of field blocks below, because the reader loops exactly this
			// many times.
			bw.Write(3);//Fields Count

			int FieldEnd_Position;
			int BottomFeild_Position;

			// Both hashes are the keys that the static constructor registers in ReadField, so a
			// reader can find this field by either one.
			bw.Write(Utils.GetHash(3854986338613201393, 8));
			bw.Write(Utils.GetHash("ID", "long"));
			// Reserves the int slot; the position written into it here is only a placeholder until
			// it is patched below.
			FieldEnd_Position = bw.Position;
			bw.Write(FieldEnd_Position);
			bw.Write(ID);
			BottomFeild_Position = bw.Position;
			// Seeks back to write the real end position into the slot, then returns to the end so
			// the next field is appended after this one.
			bw.Position = FieldEnd_Position;
			bw.Write(BottomFeild_Position);
			bw.Position = BottomFeild_Position;

			bw.Write(Utils.GetHash(8034326776488789977, 8));
			bw.Write(Utils.GetHash("Name", "long"));
			FieldEnd_Position = bw.Position;
			bw.Write(FieldEnd_Position);
			bw.Write(Name_TagID);
			BottomFeild_Position = bw.Position;
			bw.Position = FieldEnd_Position;
			bw.Write(BottomFeild_Position);
			bw.Position = BottomFeild_Position;

			bw.Write(Utils.GetHash(1699941084605888104, 8));
			bw.Write(Utils.GetHash("Description", "long"));
			FieldEnd_Position = bw.Position;
			bw.Write(FieldEnd_Position);
			bw.Write(Description_TagID);
			BottomFeild_Position = bw.Position;
			bw.Position = FieldEnd_Position;
			bw.Write(BottomFeild_Position);
			bw.Position = BottomFeild_Position;

		}
		#endregion


		#region Deserialize Bin
		public override void DeserializeFromBinFile(string fileName)
		{
			// If the file does not exist, nothing happens and the object keeps its current values.
			if(File.Exists(fileName))
			DeserializeBin(File.ReadAllBytes(fileName));
		}

		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
            {
				// Skips the leading type-name string without checking it, then reads the fields by
				// position.
				br.ReadString();
				DeserializeBin(br);
            }
		}

		public override void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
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

		/// <summary>
		/// Builds a new instance from bytes produced by SerializeBin.
		/// </summary>
		public static QuestType DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		public static QuestType DeserializeObject(GBufferReader br)
		{
			QuestType newObj = new QuestType();
			newObj.DeserializeBin(br);
			return newObj;
		}
		#endregion
		#region Deserialize Safe Bin
		/// <summary>
		/// Reads the field count, then one tagged field per pass, in any order. On any exception
		/// the message goes to Error.AddError and false is returned, with the fields read so far
		/// left applied.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool ret = true;
			try
			{
				int FieldsCount = br.ReadInt32();
				for (int i = 0; i < FieldsCount; i++)
					DeserializeFieldVersionSafe(br);
			}
			catch (Exception ex)
			{
				ret = false;
				Error.AddError(ex.Message);
			}
			return ret;
		}

		delegate void DReadQuestTypeField(GBufferReader br, QuestType obj);
		/// <summary>
		/// Field readers keyed by both hash forms of each field, filled once by the static
		/// constructor.
		/// </summary>
		static Dictionary<string, DReadQuestTypeField> ReadField = new Dictionary<string, DReadQuestTypeField>();

		static QuestType()
		{
			// Both keys map to the same reader, so data tagged with either form is read the same
			// way.
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] = (br, obj) => obj.ID = br.ReadInt64();
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] = (br, obj) => obj.Name_TagID = br.ReadInt64();
			ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] = (br, obj) => obj.Description_TagID = br.ReadInt64();
		}

		/// <summary>
		/// Tries the first hash, then logs and tries the second; if neither is known it logs again
		/// and moves the reader to the stored end position, skipping the value. A known field is
		/// read in place and does not use that position.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string nameHash = br.ReadString();
			string nameHash2 = br.ReadString();
			int FieldEnd_Position = br.ReadInt32();

			if (ReadField.ContainsKey(nameHash))
			{
				ReadField[nameHash](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashID QuestType." + nameHash2 + " not found. Try load by hashName...");
			if (ReadField.ContainsKey(nameHash2))
			{
				ReadField[nameHash2](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashName QuestType." + nameHash2 + " not found. Goto next field.");
			br.Position = FieldEnd_Position;

		}

		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}

		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				// The success flag returned by the reader overload is dropped here, so failures
				// show only through Error.
				DeserializeBinVersionSafe(br);
			}
		}
		
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public static QuestType DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		/// <summary>
		/// Returns the new instance even if reading stopped partway.
		/// </summary>
		public static QuestType DeserializeObjectVersionSafe(GBufferReader br)
		{
			QuestType newObj = new QuestType();
			newObj.DeserializeBinVersionSafe(br);
			return newObj;
		}
		#endregion
		#endregion
		/// <summary>
		/// File String Methods
		/// </summary>
		#region File String Methods

		#region Save File String
		public override void CalcMaxSize(ProgressCalc pc)
		{
			// Mirrors Save: MaxValue grows once before and once after the fields, and IncMax is
			// called for each non-zero field that Save writes.
			pc.MaxValue++;
			if (ID != 0)
				pc.IncMax();
			if (Name_TagID != 0)
				pc.IncMax();
			if (Description_TagID != 0)
				pc.IncMax();


			pc.MaxValue++;

		}

		/// <summary>
		/// Builds the whole output in memory and writes it in a single call; SaveStr instead passes
		/// fileName to the FileStringSaver. Both use the same item layout.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] retbuf = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// The object hash comes from GetHashCode, cast to uint so it prints without a
				// sign.
				Save(fs, "QuestType", "7F3AFE772A01EB2D", ((uint)GetHashCode()).ToString());
				retbuf = fs.ToArray();
			}
			File.WriteAllBytes(fileName, retbuf);
		}

		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if(prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "QuestType", "7F3AFE772A01EB2D", ((uint)GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Writes an 'O' header, then one 'P' item for each non-zero field, then an 'E' item
		/// carrying objID. An empty objID gives a header without class data, and because zero
		/// fields are left out, Load keeps the current values for them.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "7F3AFE772A01EB2D", FieldID = objID, KeyValue = key, Hash = objHash });
			else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

			if ((ID) != (0))
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = (ID).ToString() });
			if ((Name_TagID) != (0))
				fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = (Name_TagID).ToString() });
			if ((Description_TagID) != (0))
				fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = (Description_TagID).ToString() });

			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });

		}

		#endregion

		#region Load File String
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				{
					Load(fs);
				}
			}
		}

		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}

		/// <summary>
		/// Reads items until an 'E' item or the end of input and dispatches on FieldID. Items with
		/// unknown IDs, including the 'O' header, are passed over one at a time.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem item = sr.Read();
				if (item.Mode == 'E') break;
				switch (item.FieldID)
				{
					case "357FA9A67F0609F1":
					{
							FSItem item0 = item; if (item.FieldType == "Long")
							{
								if (item0.Mode == 'E' && item0.FieldID == "357FA9A67F0609F1") break;
								ID = item0.AsLong();
							}
							else
							{//All Find to out class
								// A non-Long item under this ID is taken as the start of nested
								// content, and items are read until an 'E' with the same FieldID
								// or the end of input.
								if (item0.Mode != 'E' || (item0.Mode == 'E' && item0.FieldID != "357FA9A67F0609F1"))
									do
									{
										item0 = sr.Read();
										if (item0.Mode == 'E' && item0.FieldID == "357FA9A67F0609F1") break;
									} while (!sr.EndFile);
							}
							break;
					}

					// Handled the same way as the ID case, for the name tag ID.
					case "6F7FA9A2B20607D9":
					{
							FSItem item1 = item; if (item.FieldType == "Long")
							{
								if (item1.Mode == 'E' && item1.FieldID == "6F7FA9A2B20607D9") break;
								Name_TagID = item1.AsLong();
							}
							else
							{//All Find to out class
								if (item1.Mode != 'E' || (item1.Mode == 'E' && item1.FieldID != "6F7FA9A2B20607D9"))
									do
									{
										item1 = sr.Read();
										if (item1.Mode == 'E' && item1.FieldID == "6F7FA9A2B20607D9") break;
									} while (!sr.EndFile);
							}
							break;
					}

					// Handled the same way as the ID case, for the description tag ID.
					case "17976768E706B668":
					{
							FSItem item2 = item; if (item.FieldType == "Long")
							{
								if (item2.Mode != 'E' || (item2.Mode == 'E' && item2.FieldID != "17976768E706B668")) Description_TagID = item2.AsLong();
							}
							else
							{//All Find to out class
								if (item2.Mode != 'E' || (item2.Mode == 'E' && item2.FieldID != "17976768E706B668"))
									do
									{
										item2 = sr.Read();
										if (item2.Mode == 'E' && item2.FieldID == "17976768E706B668") break;
									} while (!sr.EndFile);
							}
							break;
					}


				}
			}


		}
		#endregion

		#region LoadMod
		/// <summary>
		/// Parses mod text, finds a "QuestType" object under the root and applies only the fields
		/// it holds; the root is freed in finally even if applying throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject("QuestType");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
							LoadMod(item);
					}
					catch (Exception ex) { throw ex; } finally { sr.RootObject.Free(); }
				}
			}
		}

		/// <summary>
		/// Unlike Deserialize, a key missing from the mod leaves the current value alone, so a mod
		/// can change single fields.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			if (sr.Exists("ID")) ID = sr.ReadInt64("ID");

			if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");

			if (sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");


		}
		#endregion

		#region InitMod
		/// <summary>
		/// Parses and frees in the same way as LoadMod, then passes the item to the ReadItem
		/// overload.
		/// </summary>
		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject("QuestType");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
							InitMod(item);
					}
					catch (Exception ex) { throw ex; } finally { sr.RootObject.Free(); }
				}
			}
		}

		public override void InitMod(ReadItem sr)
		{

		}
		#endregion
		#region Serialize
		public override string Serialize(string tag_name)
		{
			// An empty tag name falls back to "QuestType".
			if (tag_name == "") tag_name = "QuestType";

			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "QuestType";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);

			// Deserialize(string, ...) checks this ClassID before it reads any field; all three
			// fields are written even when zero.
			sw.WriteField("ClassID", 9167919779225398061);


			sw.WriteField("ID", ID);

			sw.WriteField("Name", Name_TagID);

			sw.WriteField("Description", Description_TagID);


			sw.WriteEndObject(tag_name);
		}
		#endregion
		#region Deserialize
		/// <summary>
		/// Returns null if the text has no root or no non-empty object under tag_name; if the
		/// ClassID does not match, it returns a new, unfilled instance instead.
		/// </summary>
		public static QuestType Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "QuestType";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							QuestType r = new QuestType();
							if (item.ReadInt64("ClassID") == 9167919779225398061)
								r.Deserialize(item, isStatic);
							return r;
						}
					}
					catch (Exception ex) { throw ex; } finally { sr.RootObject.Free(); }
				}
			}
			return null;
		}

		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			if (sr != null)
			{
				// A static ID is read only when isStatic is set and the key exists; an ID already
				// in ClassCreator.AllStaticObjects keeps its first object.
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					QuestType_ObjectID = sr.ReadInt64("StaticObjectID");
					if (QuestType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(QuestType_ObjectID))
						ClassCreator.AllStaticObjects[QuestType_ObjectID] = this;
				}

				// All three fields are read without an Exists check, unlike LoadMod.
				ID = sr.ReadInt64("ID");

				Name_TagID = sr.ReadInt64("Name");

				Description_TagID = sr.ReadInt64("Description");


			}
		}
		#endregion
		#endregion
	}
}
