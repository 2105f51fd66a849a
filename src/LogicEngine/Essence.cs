/*
 * Essence is an Asset holding three long values (ID, Name_TagID, Description_TagID) and moves them
 * through five persistence forms: a list-of-dictionaries pack with back-references, a fixed-order
 * binary layout, a tagged binary layout whose fields are matched by hash keys, a line-item text
 * format built from FSItem records, and a nested string format read through ReadItem. The static
 * constructor fills the ReadField table that the tagged binary reader relies on. Byte-array and
 * file entry points skip a leading class-name string before handing the reader to the field
 * readers. Pack and UnPack share the per-instance Pack_ID and Pack_Num values so an object is
 * written once per pack pass and referenced afterwards.
 */
using LogicEngine;

using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
public class Essence : Asset,IPackable, IClonable 
{
#region Events
	/// <summary>
	/// Raised by the parameterless constructor, so it fires for instances made by UnPack and the
	/// Deserialize* factories; the copy constructor does not chain to it and never raises it.
	/// </summary>
	public static Action<Essence> OnObjectCreated;
#endregion
#region Fields
	/// <summary>
	/// Index of this object's dictionary in the most recent pack list; Pack returns it as a
	/// back-reference when Pack_ID matches the current pass.
	/// </summary>
	public int Pack_Num;
	/// <summary>
	/// Identifier of the pack pass that last wrote this object; comparing it with the incoming
	/// packID is how Pack detects a repeat.
	/// </summary>
	public long Pack_ID;
	/// <summary>
	/// Exposed as Static_ObjectID; assigned only by Deserialize when isStatic is true, and a
	/// nonzero value found in ClassCreator.StaticObjects makes Pack emit a reference instead of
	/// data.
	/// </summary>
	public long Essence_ObjectID=0;
#endregion

#region Hashes
/// <summary>
/// Maps a hash key to the reader for one field; each field is registered under two keys, and
/// DeserializeFieldVersionSafe tries the ID-style key first and the name-style key second.
/// </summary>
static Dictionary<string, DReadEssenceField> ReadField = new Dictionary<string, DReadEssenceField>();
public override string ToString()
{
	// Falls back to an empty string so ToString does not return null when no editor name is set.
	return this.EditorObjectName ?? "";
}
public override string EditorObjectName {get;set;}
#endregion
#region Instance Handling
	
	public override long Static_ObjectID
	{ 
		get
		{
				return Essence_ObjectID;
		}
	}
	
	static Essence()
	{
		// Each chained assignment stores the same lambda under both keys, so either hash finds the
		// reader; every reader consumes exactly one Int64 from the current position.
		ReadField[Utils.GetHash("ID", "long")]=
		ReadField[Utils.GetHash(3854986338613201393, 8)]=
		(GBufferReader br, Essence obj) =>
		{
			obj.ID = br.ReadInt64();
		};
		ReadField[Utils.GetHash("Name", "long")]=
		ReadField[Utils.GetHash(8034326776488789977, 8)]=
		(GBufferReader br, Essence obj) =>
		{
			obj.Name_TagID = br.ReadInt64();
		};
		ReadField[Utils.GetHash("Description", "long")]=
		ReadField[Utils.GetHash(1699941084605888104, 8)]=
		(GBufferReader br, Essence obj) =>
		{
			obj.Description_TagID = br.ReadInt64();
		};
	}
	
	public Essence()
	{
		// The null check lets construction proceed when nothing has subscribed.
		if(OnObjectCreated!=null)
			OnObjectCreated(this);
	}
	
	public override void GetFieldList(List<object> list, bool goInDeep = false)
	{
		// Always passes false to the base, ignoring goInDeep, whereas GetAbilityFieldList forwards
		// it.
		base.GetFieldList(list,false);
	}
	public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
	{
		base.GetAbilityFieldList(list,goInDeep);
	}

	~Essence()
	{
	}
	
	public void CopyFrom(Essence obj)
	{
		// Only ID is copied; the Name and Description tag ids keep their current values, and a
		// null source changes nothing.
		if(obj==null)return;
		ID=obj.ID;
	}

	public Essence(Essence obj)
	{
		if(obj==null)return;
		// A copy receives a fresh ID from Uin.NewUIN instead of the source's ID; only the two tag
		// ids are carried over, and a null source leaves every field at its default.
		ID=Uin.NewUIN;
		Name_TagID=obj.Name_TagID;
		Description_TagID=obj.Description_TagID;
	}
	
	public override void Clear()
	{
		base.Clear();
	}
	
	/// <summary>
	/// Clone, CloneObject and CloneParent all go through the copy constructor, so every clone gets
	/// a new ID and skips OnObjectCreated.
	/// </summary>
	public Essence Clone()
	{
		return new Essence(this);
	}
	public object CloneObject()
	{
		return new Essence(this);
	}
	public Asset CloneParent()
	{
		return new Essence(this);
	}
	
#endregion

#region IPackable
	///<summary>
	/// Упаковывает объект для передачи. Команда PackNew
	///</summary>
	public override List<Dictionary<string, object>> PackObject()
	{
		List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
		// The tick count serves as the pass identifier that Pack stamps into Pack_ID to recognise
		// objects already written during this call.
		long packID = DateTime.Now.Ticks;
		Pack(list, packID);
		return list;
	}
	public override object Pack(List<Dictionary<string, object>> packList, long packID)
	{
		string className = GetType().Name;
		// Static objects are emitted as a reference such as "Essence#5" and add no dictionary;
		// className comes from GetType, so a subclass writes its own type name.
		if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			return className + '#' + Static_ObjectID;
		// A second visit in the same pass returns "Essence#3" when the object was stored at index
		// 3.
		if (Pack_ID == packID)
			return className + '#' + Pack_Num;

		Dictionary<string, object> linkedItem = new Dictionary<string, object>();
		// Pack_ID and Pack_Num are set before the fields are written, so any later visit in this
		// pass resolves to this entry.
		int id = Global.AddItem(packList, linkedItem);
		Pack_ID = packID;
		Pack_Num = id;
		linkedItem["Pack_Num"] = id;
		// Values are stored as decimal strings and turned back into numbers with Convert in
		// UnPack; Name and Description are keyed on the Name and Description properties being
		// non-null, but the tag ids are what gets stored.
		linkedItem["ID"] = ID.ToString();
		if (Name != null)
			linkedItem["Name"] = Name_TagID.ToString();
		if (Description != null)
			linkedItem["Description"] = Description_TagID.ToString();
		return className + '#' + id;
	}
	/// <summary>
	/// Starts decoding at index 0 with a fresh cache; a null or empty list, or a null first entry,
	/// yields null.
	/// </summary>
	public static Essence UnPackObject(List<Dictionary<string, object>> packList)
	{
		if (packList != null && packList.Count > 0 && packList[0] != null)
		{
			Dictionary<int, object> objList = new Dictionary<int, object>();
			return (Essence)UnPack(packList, 0, objList);
		}
		return null;
	}
	public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
	{
		// Any id with bits set above the low 32 is looked up in ClassCreator.StaticObjects instead
		// of the list: 1L<<32 and -1 both take this path, while 7 reads packList[7].
		if (id >> 32 != 0)
		{
			if (ClassCreator.StaticObjects.ContainsKey(id))
				return ClassCreator.StaticObjects[id];
			return null;
		}

		int id32 = (int)id;
		object obj;
		// The cache returns the same instance every time an index is requested again.
		if(objList.TryGetValue(id32, out obj))
			return obj;
		if (id32 < packList.Count)
		{
			Dictionary<string, object> linkedItem = packList[id32];
			Essence res = new Essence();
			// The new instance is cached before its fields are read; keys missing from the
			// dictionary leave fields at their defaults.
			objList[id32] = res;
			if (linkedItem.TryGetValue("Pack_Num", out obj))
				res.Pack_Num = Convert.ToInt32(obj);
			if (linkedItem.TryGetValue("ID", out obj))
				res.ID = Convert.ToInt64(obj);
			if (linkedItem.TryGetValue("Name", out obj))
				res.Name_TagID = Convert.ToInt64(obj);
			if (linkedItem.TryGetValue("Description", out obj))
				res.Description_TagID = Convert.ToInt64(obj);
			return res;
		}
		// An index at or past the end of the list yields null.
		return null;
	}
#endregion

	public override void SerializeToBinFile(string fileName)
	{
		File.WriteAllBytes(fileName, SerializeBin());
	}
	public override void SerializeToBinFileZip(string fileName)
	{
		File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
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
			SerializeBin(bw);
			return Utils.CompressData(bw.ToArray());
		}
	}
	/// <summary>
	/// Fixed layout: class name, then ID, Name_TagID and Description_TagID;
	/// DeserializeBin(GBufferReader) reads the three values in this same order with no markers, so
	/// the order must be kept in step on both sides.
	/// </summary>
	public override void SerializeBin(GBufferWriter bw)
	{
		bw.Write("Essence");
		bw.Write(ID);
		bw.Write(Name_TagID);
		bw.Write(Description_TagID);
	}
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
	/// Tagged layout: a field count, then for each field an ID hash, a name hash, an Int32 slot and
	/// the value; the count written here must equal the number of field blocks that follow.
	/// </summary>
	public override void SerializeBinVersionSafe(GBufferWriter bw)
	{
		bw.Write("Essence");
		bw.Write(3);
		bw.Write(Utils.GetHash(3854986338613201393, 8));bw.Write(Utils.GetHash("ID", "long"));
		// The slot first holds its own position and is then back-patched with the position just
		// past the value, so a slot written at 40 whose value ends at 52 finally holds 52, letting
		// the reader jump over fields it cannot match.
		int pos = bw.Position;
		bw.Write(pos);//Position
		bw.Write(ID);
		int npos = bw.Position;
		// Rewind to the slot, overwrite it, then return to npos so the next field is appended
		// after this value.
		bw.Position = pos;
		bw.Write(npos);
		bw.Position = npos;
		bw.Write(Utils.GetHash(8034326776488789977, 8));bw.Write(Utils.GetHash("Name", "long"));
		pos = bw.Position;
		bw.Write(pos);//Position
		bw.Write(Name_TagID);
		npos = bw.Position;
		bw.Position = pos;
		bw.Write(npos);
		bw.Position = npos;
		bw.Write(Utils.GetHash(1699941084605888104, 8));bw.Write(Utils.GetHash("Description", "long"));
		pos = bw.Position;
		bw.Write(pos);//Position
		bw.Write(Description_TagID);
		npos = bw.Position;
		bw.Position = pos;
		bw.Write(npos);
		bw.Position = npos;
	}
	public override void DeserializeFromBinFile(string fileName)
	{
		if (File.Exists(fileName))
			DeserializeBin(File.ReadAllBytes(fileName));
	}
	public override void DeserializeFromBinFileZip(string fileName)
	{
		if (File.Exists(fileName))
			DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
	}
	public override void DeserializeBin(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data))
		{
			// The leading class-name string is consumed without being checked.
			br.ReadString();
			DeserializeBin(br);
		}
	}
	public override void DeserializeBinZip(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
		{
			br.ReadString();
			DeserializeBin(br);
		}
	}
	public override void DeserializeBin(GBufferReader br)
	{
		ID=br.ReadInt64();
		Name_TagID=br.ReadInt64();
		Description_TagID=br.ReadInt64();
	}
	public static Essence DeserializeObject(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data))
		{
			br.ReadString();
			return DeserializeObject(br);
		}
	}
	public static Essence DeserializeObject(GBufferReader br)
	{
		Essence res = new Essence();
		res.DeserializeBin(br);
		return res;
	}
	
	/// <summary>
	/// Any exception is logged through Error.AddError and reported as false; fields read before the
	/// failure keep their new values.
	/// </summary>
	public override bool DeserializeBinVersionSafe(GBufferReader br)
	{
		bool res = true;
		try
		{
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
				DeserializeFieldVersionSafe(br);
		}
		catch(Exception ex)
		{
			res = false;
			Error.AddError(ex.Message);
		}
		return res;
	}
	private void DeserializeFieldVersionSafe(GBufferReader br)
	{
		string hashID = br.ReadString();
		string hashName = br.ReadString();
		// pos is the end-of-value position from the writer; it is needed only when neither key
		// matches, because a matched reader consumes the value itself.
		int pos = br.ReadInt32();
		
		if (ReadField.ContainsKey(hashID))
		{
			ReadField[hashID](br, this);
			return;
		}

		// This message is logged before the name-key attempt, so it appears even when that
		// fallback succeeds.
		Error.AddError("DeserializeBinVersionSafe: HashID Essence." + hashName + " not found. Try load by hashName...");
		if (ReadField.ContainsKey(hashName))
		{
			ReadField[hashName](br, this);
			return;
		}

		Error.AddError("DeserializeBinVersionSafe: HashName Essence." + hashName + " not found. Goto next field.");
		br.Position = pos;
	}

	public override void DeserializeFromBinFileVersionSafeZip(string fileName)
	{
		// These go through the byte-array overload, which skips the class name and discards the
		// success flag.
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
		using (GBufferReader br = new GBufferReader(data))
		{
			br.ReadString();
			DeserializeBinVersionSafe(br);
		}
	}
	public override void DeserializeBinVersionSafeZip(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
		{
			br.ReadString();
			DeserializeBinVersionSafe(br);
		}
	}
	public static Essence DeserializeObjectVersionSafe(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data))
		{
			br.ReadString();
			return DeserializeObjectVersionSafe(br);
		}
	}
	public static Essence DeserializeObjectVersionSafe(GBufferReader br)
	{
		Essence res = new Essence();
		res.DeserializeBinVersionSafe(br);
		return res;
	}
	///<summary>
	/// Расчёт размера данных для сохранения в bin-формате
	///</summary>
	public override void CalcMaxSize(ProgressCalc pc)
	{
		// One unit for the object header, one per nonzero field and one for the end marker,
		// mirroring the items Save writes: with only ID nonzero, MaxValue grows by 2 and IncMax is
		// called once.
		pc.MaxValue += 1;
		if (ID != 0)
			pc.IncMax(1);
		if (Name_TagID != 0)
			pc.IncMax(1);
		if (Description_TagID != 0)
			pc.IncMax(1);
		
		pc.MaxValue += 1;
	}
#region Save/Load
	///<summary>
	/// Сохранение в строковом текстовом формате
	///</summary>
	public override void Save(string fileName, ProgressCalc prg=null)
	{
		// Progress is sized before any item is written.
		if(prg!=null) CalcMaxSize(prg);
		byte[] data=null;

		using (FileStringSaver fs = new FileStringSaver(prg))
		{
			// Casting GetHashCode to uint makes the hash text non-negative.
			Save(fs, "Essence", "6EB415A4170372B4", ((uint)(this.GetHashCode())).ToString(), "");
			data = fs.ToArray();
		}

		// The saver's buffer is captured inside the using block and written to disk after the
		// saver is disposed.
		File.WriteAllBytes(fileName, data);
	}
	///<summary>
	/// Сохранение в строковом текстовом формате
	///</summary>
	public override void SaveStr(string fileName, ProgressCalc prg=null)
	{
		if(prg!=null) CalcMaxSize(prg);

		using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			Save(fs, "Essence", "6EB415A4170372B4", ((uint)(this.GetHashCode())).ToString(), "");
	}

	public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key="")
	{
		// A non-empty objID produces a header carrying ClassID and FieldID; otherwise only name,
		// key and hash are written.
		if (objID != "")
			fs.Write(new FSItem('O'){ Name=objName, FieldType="Class", ClassID="6EB415A4170372B4", FieldID=objID, KeyValue=key, Hash=objHash});
		else
			fs.Write(new FSItem('O'){ Name=objName, KeyValue=key, Hash=objHash });
		{
			// Zero-valued fields are omitted, so Load leaves them at whatever the target already
			// held rather than resetting them to zero.
			if(ID!=0)
				fs.Write(new FSItem('P'){ Name="ID", FieldType="Long", FieldID="357FA9A67F0609F1", Value=ID.ToString()});
			if(Name_TagID!=0)
				fs.Write(new FSItem('P'){ Name="Name", FieldType="Long", FieldID="6F7FA9A2B20607D9", Value=Name_TagID.ToString()});
			if(Description_TagID!=0)
				fs.Write(new FSItem('P'){ Name="Description", FieldType="Long", FieldID="17976768E706B668", Value=Description_TagID.ToString()});
		}
		fs.Write(new FSItem('E'){ Name=objName, FieldID=objID });
	}
	///<summary>
	/// Загрузка из бинарного формата
	///</summary>
	public override void Load(string fileName, ProgressCalc prg=null)
	{
		if(File.Exists(fileName))
		{
			using(FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				Load(fs);
		}
	}
	///<summary>
	/// Загрузка из строкового формата
	///</summary>
	public override void LoadStr(string fileName, ProgressCalc prg=null)
	{
		if(File.Exists(fileName))
		{
			using(FileStringLoader fs = new FileStringLoader(fileName, prg))
				Load(fs);
		}
	}
	/// <summary>
	/// Reads items until the first 'E' item or the end of input and dispatches on FieldID; unknown
	/// ids are passed over.
	/// </summary>
	public override void Load(FileStringLoader sr)
	{
		while(!sr.EndFile)
		{
			FSItem item = sr.Read();
			if (item.Mode == 'E')
				return; // end loader object
			
			switch (item.FieldID)
			{
				case "357FA9A67F0609F1": //ID
				{
					FSItem it = item;
					if (item.FieldType=="Long")
					{
						if (it.Mode!='E' || (it.Mode=='E' && it.FieldID!="357FA9A67F0609F1"))
							ID = it.AsLong();
					}
					else
					{
						// A field whose type is not "Long" is skipped by reading ahead to the 'E'
						// item carrying the same FieldID, or to the end of input.
						if (it.Mode!='E' || (it.Mode=='E' && it.FieldID!="357FA9A67F0609F1"))
							while(true)
							{
								it = sr.Read();
								if ((it.Mode=='E' && it.FieldID=="357FA9A67F0609F1") || sr.EndFile)
									break;
							}
					}
				}
				break;
				case "6F7FA9A2B20607D9": //Name
				{
					FSItem it = item;
					if (item.FieldType=="Long")
					{
						if (it.Mode!='E' || (it.Mode=='E' && it.FieldID!="6F7FA9A2B20607D9"))
							Name_TagID = it.AsLong();
					}
					else
					{
						if (it.Mode!='E' || (it.Mode=='E' && it.FieldID!="6F7FA9A2B20607D9"))
							while(true)
							{
								it = sr.Read();
								if ((it.Mode=='E' && it.FieldID=="6F7FA9A2B20607D9") || sr.EndFile)
									break;
							}
					}
				}
				break;
				case "17976768E706B668": //Description
				{
					FSItem it = item;
					if (item.FieldType=="Long")
					{
						if (it.Mode!='E' || (it.Mode=='E' && it.FieldID!="17976768E706B668"))
							Description_TagID = it.AsLong();
					}
					else
					{
						if (it.Mode!='E' || (it.Mode=='E' && it.FieldID!="17976768E706B668"))
							while(true)
							{
								it = sr.Read();
								if ((it.Mode=='E' && it.FieldID=="17976768E706B668") || sr.EndFile)
									break;
							}
					}
				}
				break;
			}
		}
	}
	///<summary>
	/// Загрузка данных из мода в строковом формате
	///</summary>
	public override void LoadMod(string data)
	{
		using (GStringReader sr = new GStringReader(data))
		{
			// Applies data only when an "Essence" object with at least one field exists;
			// RootObject is freed in the finally block even when loading throws.
			if (sr.RootObject == null) return;
			ReadItem root = sr.RootObject.ReadObject("Essence");
			try
			{
				if (root != null && root.Fields != null && root.Fields.Count > 0)
					LoadMod(root);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				sr.RootObject.Free();
			}
		}
	}
	///<summary>
	/// Загрузка данных из мода в формате ReadItem
	///</summary>
	public override void LoadMod(ReadItem sr)
	{
		if (sr == null)
			return;
		// Only keys that are present are applied; absent ones keep their current values, unlike
		// Deserialize(ReadItem), which reads all three keys unconditionally.
		if (sr.Exists("ID"))ID = sr.ReadInt64("ID");
		if (sr.Exists("Name"))Name_TagID = sr.ReadInt64("Name");
		if (sr.Exists("Description"))Description_TagID = sr.ReadInt64("Description");
	}
#endregion

#region Init
	///<summary>
	/// Инициализация из данных мода в формате ReadItem
	///</summary>
	public override void InitMod(string data)
	{
		// Same parse-and-free flow as LoadMod(string), but InitMod(ReadItem) is empty, so no field
		// changes.
		using (GStringReader sr = new GStringReader(data))
		{
			if (sr.RootObject == null) return;
			ReadItem root = sr.RootObject.ReadObject("Essence");
			try
			{
				if (root != null && root.Fields != null && root.Fields.Count > 0)
					InitMod(root);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				sr.RootObject.Free();
			}
		}
	}
	///<summary>
	/// Инициализация из данных мода в формате ReadItem
	///</summary>
	public override void InitMod(ReadItem sr)
	{
	}
#endregion

#region Serializations
	///<summary>
	/// Сериализация в строковый формат
	///</summary>
	public override string Serialize(string tag_name)
	{
		// An empty tag name defaults to "Essence".
		if (tag_name == "") tag_name = "Essence";
		using (GStringWriter sw = new GStringWriter())
		{
			Serialize(sw, tag_name);
			return sw.ToString();
		}
	}
	///<summary>
	/// Сериализация в строковый формат
	///</summary>
	public override void Serialize(GStringWriter sw, string tag_name)
	{
		if (tag_name == "") tag_name = "Essence";
		if (sw == null)
			sw = new GStringWriter();
		sw.WriteObject(tag_name);
		// ClassID is written first; Deserialize(string) compares it with the same constant before
		// reading any fields.
		sw.WriteField("ClassID", 7977024634484912820);
		sw.WriteField("ID", ID);
		sw.WriteField("Name", Name_TagID);
		sw.WriteField("Description", Description_TagID);
		sw.WriteEndObject(tag_name);
	}
	///<summary>
	/// Десериализация из данных в строковом формате 
	///</summary>
	public static Essence Deserialize(string data, string tag_name, bool isStatic=false)
	{
		if (tag_name == "") tag_name = "Essence";
		using (GStringReader sr = new GStringReader(data))
		{
			if (sr.RootObject == null) return null;
			ReadItem root = sr.RootObject.ReadObject(tag_name);
			try
			{
				if (root != null && root.Fields != null && root.Fields.Count > 0)
				{
					Essence res = new Essence();
					// On a ClassID mismatch a default Essence is still returned; only a missing
					// object or one with no fields gives null.
					if (root.ReadInt64("ClassID")==7977024634484912820)//Essence
						res.Deserialize(root, isStatic);
					return res;
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				sr.RootObject.Free();
			}
		}
		return null;
	}
	///<summary>
	/// Десериализация из данных в формате ReadItem
	///</summary>
	public override void Deserialize(ReadItem sr, bool isStatic=false)
	{
		if (sr != null)
		{
			// StaticObjectID is used only when isStatic is true, and it is registered in
			// AllStaticObjects only when nonzero and not already present, so the first
			// registration for an id is kept.
			if (sr.Exists("StaticObjectID") && isStatic)
			{
				Essence_ObjectID = sr.ReadInt64("StaticObjectID");
				if (Essence_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Essence_ObjectID))
					ClassCreator.AllStaticObjects[Essence_ObjectID] = this;
			}
			ID = sr.ReadInt64("ID");
			Name_TagID = sr.ReadInt64("Name");
			Description_TagID = sr.ReadInt64("Description");
		}
	}
#endregion

	/// <summary>
	/// Signature of the ReadField entries: the reader is positioned at the field value and the
	/// target instance receives it.
	/// </summary>
	delegate void DReadEssenceField(GBufferReader br, Essence obj);
}
}
