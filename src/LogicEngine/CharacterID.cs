/*
 * Keeps one long ID and converts it to and from several formats: a packed list of dictionaries for
 * object graphs, a raw binary stream, a tagged binary stream read field by field through hash
 * keys, FileStringSaver/Loader items, and named-tag strings used for both mod data and
 * serialization. Packing records Pack_ID and Pack_Num on the object, so an object met twice in one
 * pass is stored once and referred to by index. UnPack mirrors this with an index-to-object map.
 * Objects registered in ClassCreator's static tables travel as references by static id rather than
 * as data.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using UnityEngine;
#pragma warning disable 0219
#pragma warning disable 0162
#pragma warning disable 0414
namespace LogicEngine
{
	public class CharacterID : IPackable, IClonable
	{

		#region Fields

		/// <summary>
		/// Служебное поле для сборщика пакетов объектов
		/// </summary>
		public int Pack_Num;
		/// <summary>
		/// Служебное поле для сборщика пакетов объектов
		/// </summary>
		public long Pack_ID;

		public CharacterID PrototypeObject;
		/// <summary>
		/// Static-object id, set only by Deserialize when isStatic is true. Pack reads it through
		/// Static_ObjectID to choose between a reference and a data entry.
		/// </summary>
		public long CharacterID_ObjectID;
		public string EditorObjectName { get; set; }
		public long Static_ObjectID {
			get { return CharacterID_ObjectID; }
		}

		/// <summary>
		/// Вызывается при создании объекта
		/// </summary>
		public static Action<CharacterID> OnObjectCreated;

		/// <summary>
		/// Reader for one field of the tagged binary format: it consumes the field's value from br
		/// and stores it into obj.
		/// </summary>
		private delegate void DReadCharacterIDField(GBufferReader br, CharacterID obj);

		/// <summary>
		/// Maps field keys to readers. DeserializeFieldVersionSafe looks up the stored field id
		/// first and the stored field name second.
		/// </summary>
		private static Dictionary<string, DReadCharacterIDField> ReadField;
		static CharacterID()
		{
			ReadField = new Dictionary<string, DReadCharacterIDField>();
			// The chained assignment stores the same Int64 reader under two keys, one hashed from
			// the name and type strings and one from numeric arguments. Either key found in a
			// stream reads ID.
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(962871341474848927L, 8L)] = (br, obj) => { obj.ID = br.ReadInt64(); };
		}
public long ID;
		#region HashID

		private int hashID;
		public int HashID {
			get {
				// A zero hashID counts as unassigned and is replaced with ClassCreator.NewHash on
				// first read.
				if (hashID == 0)
					Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}
		#endregion
		#endregion
		#region Constructors and Destructors
		
		/// <summary>
		/// Only this constructor assigns hashID and raises OnObjectCreated. The copy constructor,
		/// and therefore Clone and CloneObject, does neither, so their HashID is filled lazily by
		/// the getter.
		/// </summary>
		public CharacterID()
		{ hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null) OnObjectCreated(this);

		}
		
		public virtual void GetFieldList(List<object> list, bool goInDeep = false){
			
		}

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false){
		}



        ~CharacterID()
		{
            
		}

		/// <summary>
		/// Copies only ID, and a null source changes nothing. Pack bookkeeping, static id and
		/// hashID stay as they were.
		/// </summary>
		public void CopyFrom(CharacterID obj)
		{
			if (obj == null) return;
			ID = obj.ID;
			}

		/// <summary>
		/// A null source leaves ID at its default of 0.
		/// </summary>
		public CharacterID(CharacterID obj)
		{
			if (obj == null) return;
			ID = obj.ID;
			}

		/// <summary>
		/// Resets ID only; Pack_ID, Pack_Num and the static id keep their values.
		/// </summary>
		public void Clear()
		{
			ID = 0L;
			}

		public CharacterID Clone() { return new CharacterID(this); }

		public object CloneObject() { return new CharacterID(this); }

#endregion
		
#region Serialize

		#region Packed BinSerializer

				#region Pack to
		/// <summary>
		/// UnPackObject starts from entry 0, so the root must be the first item added. A registered
		/// static object adds nothing here and yields an empty list.
		/// </summary>
		public List<Dictionary<string, object>> PackObject()
		{
			var packList = new List<Dictionary<string, object>>();
			// ClassCreator.NewPackID gives each call a new pass id, so Pack_ID values left over from
			// an earlier pass do not match and the object is packed afresh.
			long packID = ClassCreator.NewPackID();
			Pack(packList, packID);
			return packList;
		}


		/// <summary>
		/// Returns a reference string "TypeName#number" instead of the data. A registered static
		/// object gives TypeName#staticId and adds no entry. An object already packed in this pass
		/// (Pack_ID equals packID) gives its earlier index. Otherwise a new dictionary is appended.
		/// For example, packing the same object twice in one pass with itemID 3 yields
		/// "CharacterID#3" both times and a single entry.
		/// </summary>
		public object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string objName = GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return objName + "#" + Static_ObjectID;
			if (Pack_ID == packID) return objName + "#" + Pack_Num;
			var item = new Dictionary<string, object>();
			int itemID = Global.AddItem(packList, item);
			// The pass id and index are recorded before the fields are written, so any route back
			// to this object in the same pass returns the index instead of packing it again.
			Pack_ID = packID;
			Pack_Num = itemID;
			item["Pack_Num"] = itemID;
			// ID is stored as a decimal string and left out when zero; UnPack then leaves ID at 0.
			if (ID != 0)
			item["ID"] = ID.ToString();
			return objName + "#" + itemID;
		}
		#endregion

		#region Pack UnPack
		/// <summary>
		/// Returns null for a null or empty list or a null first entry. Otherwise it unpacks entry
		/// 0 with a fresh index map.
		/// </summary>
		public static CharacterID UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList!=null && packList.Count>0 && packList[0]!=null) {
				var objList = new Dictionary<int, object>();
				return (CharacterID) UnPack(packList, 0, objList);
			}
			return null;
		}
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// Any nonzero bits above the low 32 mark a static-object id. It is resolved only from
			// ClassCreator.StaticObjects and gives null if absent. Otherwise the low 32 bits index
			// packList: for id 5, the object already built for entry 5 is returned if present,
			// else one is built from the entry.
			if ((id >> 32) != 0) {
				if (ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
				return null;
			}
			var num = (int) id;
			object obj;
			if (objList.TryGetValue(num, out obj)) return obj;
			if (num >= packList.Count) return null;
			var item = packList[num];
			var result = new CharacterID();
			// The object is registered before its fields are read, so a reference back to the same
			// index returns this instance.
			objList[num] = result;
			if (item.TryGetValue("Pack_Num", out obj))
				result.Pack_Num = Convert.ToInt32(obj);
			if (item.TryGetValue("ID", out obj))
				result.ID = Convert.ToInt64(obj);
			return result;
		}
		#endregion

		#region Serializers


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
			using (var bw = new GBufferWriter()) {
				 SerializeBin(bw);
				return bw.ToArray();
			}
		}

		 public byte[] SerializeBinZip()
		{
			using (var bw = new GBufferWriter()) {
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		 /// <summary>
		 /// Writes the type name and then ID as a raw Int64.
		 /// </summary>
		 public void SerializeBin(GBufferWriter bw)
		{
			bw.Write("CharacterID");
			bw.Write(ID); 
		}

		#endregion
		#region Serializer Safe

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
			using (var bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public byte[] SerializeBinVersionSafeZip()
		{
			using (var bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// After the type name and a field count of 1, writes the field's key hashes and a
		/// placeholder Int32 at sizePos. Once ID is written, the placeholder is overwritten with
		/// the end position, which a reader can jump to when it does not know the field. Restoring
		/// Position to endPos lets later writes append after the field.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("CharacterID");
			bw.Write(1);
			bw.Write(Utils.GetHash(962871341474848927L, 8L)); 
			bw.Write(Utils.GetHash("ID", "long"));
			int sizePos = bw.Position;
			bw.Write(sizePos);
			bw.Write(ID); 
			int endPos = bw.Position;
			bw.Position = sizePos;
			bw.Write(endPos);
			bw.Position = endPos;		
		}

		#endregion

		#region Deserializers

		/// <summary>
		/// A missing file is ignored and the object keeps its current values.
		/// </summary>
		public void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBin(File.ReadAllBytes(fileName));
		}

		public void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		public void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0)) {
				DeserializeBin(br);
			}
		}

		public void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) {
				DeserializeBin(br);
			}
		}

		public void DeserializeBin(GBufferReader br)
		{
			ID = br.ReadInt64();
				}

		public static CharacterID DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
				return DeserializeObject(br);
		}

		/// <summary>
		/// Built through the parameterless constructor, so OnObjectCreated fires for deserialized
		/// objects.
		/// </summary>
		public static CharacterID DeserializeObject(GBufferReader br)
		{
			var obj = new CharacterID();
			obj.DeserializeBin(br);
			return obj;
		}

		/// <summary>
		/// Reads a field count and then that many fields. Any exception stops reading, is logged
		/// through Error.AddError and makes the result false; fields already read keep their new
		/// values.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			var res = true;
			try {
				int len = br.ReadInt32();
				for (int i = 0; i < len; i++) {
					DeserializeFieldVersionSafe(br);
				}
			} catch (Exception ex) {
				res = false;
				Error.AddError(ex.Message, "");
			}
			return res;
		}
		
		/// <summary>
		/// Each field begins with an id key, a name key and the absolute position just past its
		/// value. If neither key has a registered reader, setting Position to nextField skips the
		/// value. Each miss is logged.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br) 
		{
		    string fieldID = br.ReadString();
			string fieldName = br.ReadString();
			int nextField = br.ReadInt32();
			if (ReadField.ContainsKey(fieldID))
				ReadField[fieldID](br, this);
			else {
				Error.AddError("DeserializeBinVersionSafe: HashID CharacterID." + fieldName + " not found. Try load by hashName...", "");
				if (ReadField.ContainsKey(fieldName)) ReadField[fieldName](br, this);
				else {
					Error.AddError("DeserializeBinVersionSafe: HashName CharacterID." + fieldName + " not found. Goto next field.", "");
					br.Position = nextField;
				}
			}
		}

		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}

		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0)) {
				DeserializeBinVersionSafe(br);
			}
		}

		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) {
				DeserializeBinVersionSafe(br);
			}
		}

		public static CharacterID DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
				return DeserializeObjectVersionSafe(br);
		}

		public static CharacterID DeserializeObjectVersionSafe(GBufferReader br)
		{
			var obj = new CharacterID();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		#endregion

		#endregion

		#region Progress Method Calculator

		#region Calc Progress
		/// <summary>
		/// Counts one unit for the opening item, one for ID only when it is nonzero (as Save skips
		/// a zero ID), and one for the closing item.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (ID != 0) pc.IncMax(1);

			pc.MaxValue++;
		}
		#endregion

		#endregion

#region Save_FSS_FS

		#region Save to file
		/// <summary>
		/// Builds the whole content in memory and writes the file in one call, so an exception
		/// while saving leaves the file untouched. SaveStr instead gives the file name to
		/// FileStringSaver. The hash text comes from GetHashCode cast to uint, so it never has a
		/// minus sign.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
            if (prg != null) CalcMaxSize(prg);
			byte[] buffer = null;			

			using (FileStringSaver fs = new FileStringSaver(prg)) {
				Save(fs,"CharacterID","285CCE3FBD031D3C",((uint)GetHashCode()).ToString(),"");
				buffer = fs.ToArray();
			}
			File.WriteAllBytes(fileName, buffer);
		}
		
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
				Save(fs,"CharacterID","285CCE3FBD031D3C",((uint)GetHashCode()).ToString(),"");
			}
		}
		#endregion

		#region Save interface

		/// <summary>
		/// Writes an 'O' open item, a 'P' item for ID unless it is zero, and an 'E' end item
		/// carrying the same objID. A nonempty objID adds class and field ids to the open item.
		/// Load finds ID by its FieldID string, so that string must match in both methods.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			
			if (objID != "") fs.Write(new FSItem('O'){Name=objName,FieldType="Class",ClassID="285CCE3FBD031D3C",FieldID=objID,KeyValue=key,Hash = objHash});
			else fs.Write(new FSItem('O'){Name=objName,KeyValue= key,Hash = objHash});
            
           
            if (ID != 0)
			fs.Write(new FSItem('P'){ Name="ID", 	FieldType="Long",	FieldID="0D5CCE623103209F",  Value = ID.ToString() });
		
			fs.Write(new FSItem('E'){Name=objName,FieldID=objID});
		}
		#endregion

		#region Load

		public void Load(string fileName,  ProgressCalc prg =null)
		{
			if (File.Exists(fileName))
				using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName),prg))
				{
					Load(fs);
				}
		}
		
		public void LoadStr(string fileName, ProgressCalc prg=null)
		{
			if (File.Exists(fileName))
			using (FileStringLoader fs = new FileStringLoader(fileName, prg))
			{
				Load(fs);
			}
		}

		/// <summary>
		/// Reads until end of input or the first 'E' item, whatever its FieldID. Only items with
		/// the ID key are used: a Long item sets ID, and any other type is skipped by reading
		/// forward to that key's end item. Items with other field ids, including the open item, are
		/// ignored.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while (!sr.EndFile) {
				FSItem readItem=sr.Read();
				if (readItem.Mode=='E') return;
				switch (readItem.FieldID)
				{
					case "0D5CCE623103209F":
					{						
						FSItem rdItem = readItem;
						if (readItem.FieldType=="Long") {
								if (rdItem.Mode != 'E' || rdItem.FieldID != "0D5CCE623103209F") 
							ID = rdItem.AsLong();		
							
						} else {
							if (rdItem.Mode != 'E' || (rdItem.Mode=='E' &&	rdItem.FieldID != "0D5CCE623103209F"))
								do {
									rdItem=sr.Read();
									if (rdItem.Mode=='E' && rdItem.FieldID == "0D5CCE623103209F") break;
								} while (!sr.EndFile);
						}
					}
	            	break;
				}
			}
		}
		#endregion
		#region Mod

		/// <summary>
		/// Applies the CharacterID tag only if it has at least one field. RootObject is freed in
		/// finally whether or not applying throws.
		/// </summary>
		public void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject!=null) {
					var readItem = sr.RootObject.ReadObject("CharacterID");
					try {
						if (readItem!=null && readItem.Fields!=null && readItem.Fields.Count>0)
							LoadMod(readItem);
					} catch (Exception ex) {
						throw ex;
					} finally {
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Changes ID only when the tag has an ID field, so mod data without it leaves the current
		/// value.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
	/// <Doc>
	/// Записать/прочитать данные из тега (объекта)
	/// Write/read data from tag (object)
	/// </Doc>	
            if (sr.Exists("ID"))
			ID = sr.ReadInt64("ID"); 
		}

		#endregion

		#region Init Mod
		
		public void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject!=null) {
					var readItem = sr.RootObject.ReadObject("CharacterID");
					try {
						if (readItem!=null && readItem.Fields!=null && readItem.Fields.Count>0)
							InitMod(readItem);
					} catch (Exception ex) {
						throw ex;
					} finally {
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Reads nothing, so InitMod(string) only parses and frees the data.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
				
		}
		
		#endregion

		#region SERIALIZE/DESERIALIZE

		#region Serialize

		/// <summary>
		/// An empty tag_name falls back to "CharacterID".
		/// </summary>
		public string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "CharacterID";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "CharacterID";
			if (sw == null) sw = new GStringWriter();
			// Writes the open tag, a ClassID constant that Deserialize(string) compares before
			// reading fields, then ID and the closing tag.
			sw.WriteObject(tag_name);/// <Doc>
	/// Записать/прочитать данные из тега (объекта)
	/// Write/read data from tag (object)
	/// </Doc>			
			sw.WriteField("ClassID", 2908426232523857212);			
			sw.WriteField("ID",ID);
			sw.WriteEndObject(tag_name);
		}

		#endregion

		#region Deserialize

		/// <summary>
		/// Returns null when there is no root, or the tag is absent or has no fields. If the stored
		/// ClassID differs, an object with default values is still returned.
		/// </summary>
		public static CharacterID Deserialize(string data, string tag_name, bool isStatic=false)
		{
			if (tag_name == "") tag_name="CharacterID";
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject!=null) {
					var readItem = sr.RootObject.ReadObject(tag_name);
					try {
						if (readItem!=null && readItem.Fields!=null && readItem.Fields.Count>0) {
							var obj = new CharacterID();
							if (readItem.ReadInt64("ClassID")==2908426232523857212) obj.Deserialize(readItem, isStatic);
							return obj;
						}
					} catch (Exception ex) {
						throw ex;
					} finally {
						sr.RootObject.Free();
					}
				}
			}	
			return null;
		}
		
		/// <summary>
		/// The static id is taken only when isStatic is true and the tag has StaticObjectID. A
		/// nonzero id is added to ClassCreator.AllStaticObjects unless some object already holds
		/// it. Unlike LoadMod, ID is read without checking that the field exists.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic=false)
		{
			if (sr == null) return;
	/// <Doc>
	/// Записать/прочитать данные из тега (объекта)
	/// Write/read data from tag (object)
	/// </Doc>
			if (sr.Exists("StaticObjectID") && isStatic) {
				CharacterID_ObjectID = sr.ReadInt64("StaticObjectID");
				if (CharacterID_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(CharacterID_ObjectID))
					ClassCreator.AllStaticObjects[CharacterID_ObjectID] = this;
			}		
			ID = sr.ReadInt64("ID");	
		}
	
		#endregion
		#endregion
#endregion
#endregion
}
}
