/*
 * Stores an item group as an ID, name and description tag IDs and a reference to another group
 * (MainGroup), and converts it to and from several formats. The formats are a list-of-dictionaries
 * pack, a compact binary stream, a tagged binary stream that tolerates field changes, an
 * item-based file saver and loader, and a text reader and writer also used for mod data. Each
 * format writes MainGroup in one of three ways: as a static ID when it is a registered static
 * object, as a back-reference when it was already written in the same pass, or otherwise as a full
 * nested body. Each pass tracks what it has already written (Pack_ID/Pack_Num, the writer's
 * saved-object set, ObjSet, or the loader's object table), so a group shared by several holders is
 * written in full only once. The static constructor fills ReadField once, and the tagged binary
 * reader relies on that table to match field records.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Linq;
using UnityEngine;
using System.Xml.Serialization;
using Sirenix.OdinInspector;

namespace LogicEngine
{
/// <summary>
/// Pack_Num and Pack_ID are bookkeeping for Pack: Pack_ID holds the pass number of the last pack
/// run that wrote this object, and Pack_Num holds the index it got in that run. OnObjectCreated,
/// when set, is called from the parameterless constructor.
/// </summary>
public class clItemGroup : Asset, IPackable , IClonable
{
	/// /// <summary>
	/// ItemGroup
	/// </summary>
	public int Pack_Num;	public long Pack_ID;	public long clItemGroup_ObjectID;	public static System.Action<clItemGroup> OnObjectCreated;	private delegate void DReadclItemGroupField(GBufferReader br, clItemGroup obj);
	/// <summary>
	/// Maps a field key to the lambda that reads that field's value from the tagged binary stream.
	/// Each field is registered under two keys: a hash built from two numbers and a hash built from
	/// the field name and its type name.
	/// </summary>
	static Dictionary<string, DReadclItemGroupField> ReadField;
	/// <summary>
	/// Reference to another group, possibly a shared or static instance. Every serializer writes it
	/// either as a reference or as a nested body, and Clear cascades into it.
	/// </summary>
	public clItemGroup MainGroup;

	

#region ClassTools



	public override string EditorObjectName { get; set; }



		/// <summary>
		/// A non-zero value marks a registered static object. The serializers then write only this
		/// ID, not the object's fields.
		/// </summary>
		public override long Static_ObjectID

		{

			get{ return clItemGroup_ObjectID;}

		}

	

	/// <summary>
	/// Raises OnObjectCreated for every instance built through this constructor, including those
	/// made by UnPack, Load and the DeserializeObject helpers. The copy constructor does not chain
	/// to this one, so clones do not raise it.
	/// </summary>
	public clItemGroup()

	{

		// Handle On Creation

			

			if (OnObjectCreated != null)

			{

				OnObjectCreated(this);

			}



	}

	/// <summary>
	/// Runs once per process, before any tagged binary read can use ReadField.
	/// </summary>
	static clItemGroup()

	{

	ReadField=new Dictionary<string, DReadclItemGroupField>();

	// Both keys point to the same lambda, so a record written with either key still finds its
	// reader.
	ReadField[Utils.GetHash("ID", "long")]=ReadField[Utils.GetHash(3854986338613201393, 8)]=(br,obj)=>{ obj.ID =br.ReadInt64 () ; };

	ReadField[Utils.GetHash("Name", "long")]=ReadField[Utils.GetHash(8034326776488789977, 8)]=(br,obj)=>{ obj.Name_TagID =br.ReadInt64 () ; };

	ReadField[Utils.GetHash("Description", "long")]=ReadField[Utils.GetHash(1699941084605888104, 8)]=(br,obj)=>{ obj.Description_TagID =br.ReadInt64 () ; };

	// Decodes the same reference scheme that SerializeBin writes. A marker of -1 means null, and
	// -2 is followed by a static ID that is looked up in ClassCreator.StaticObjects (unknown or
	// zero IDs give null). Any other value is a per-stream object number: it is reused if already
	// read; otherwise a type name is read, an instance is created, registered under that number
	// before its fields are read, and then filled.
	ReadField[Utils.GetHash("MainGroup", "clItemGroup")]=ReadField[Utils.GetHash(2290423672491714820, 6719989662309351103)]=(br,obj)=>{ int temp=0;temp = br.ReadInt32();if (temp == -1) { obj. MainGroup= null; }else if (temp == -2) {long id = br.ReadInt64();if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) { obj.MainGroup = (clItemGroup)ClassCreator.StaticObjects[id];} else obj.MainGroup= null;}else {if (br.ContainReadObject(temp)) {obj. MainGroup= (clItemGroup)br.GetReadObject(temp);} else {obj. MainGroup= ClassCreator.Create(br.ReadString()) as clItemGroup;if (obj.MainGroup!=null){br.AddToReadObject(temp, obj.MainGroup);obj.MainGroup.DeserializeBinVersionSafe(br);}}} ;};
	}

	/// <summary>
	/// Passes false for goInDeep to the base, whatever the caller asked for.
	/// </summary>
	public override void GetFieldList(List<object> list, bool goInDeep = false)
	{
		base.GetFieldList(list,false);
	
	}

	public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
	{
		base.GetAbilityFieldList(list,goInDeep);
	
	}

	
	 ~clItemGroup()

	{

	}



#endregion



#region Cloning



//------------------------------------------

//       Cloning

//------------------------------------------

public void CopyFrom(clItemGroup obj)

{

// A null source leaves this object unchanged. Only ID and MainGroup are copied; the name and
// description tags keep their current values.
if(obj==null){return;}

	ID = obj.ID;

	MainGroup = obj.MainGroup;

}



/// <summary>
/// Builds a copy with a fresh ID from Uin.NewUIN, so the copy never shares the source's ID. The tag
/// IDs are copied by value.
/// </summary>
public clItemGroup(clItemGroup obj)

{

if(obj==null)return;

	ID = Uin.NewUIN;

	Name_TagID = obj.Name_TagID;

	Description_TagID = obj.Description_TagID;

	// MainGroup is shared with the source, not cloned, whether or not it is a registered static
	// object.
	if (obj.MainGroup != null)

	{

		if (ClassCreator.StaticObjects.ContainsKey(obj.MainGroup.Static_ObjectID))

		{

		MainGroup = obj.MainGroup;		

		}

		else MainGroup = obj.MainGroup;

	}

	else MainGroup = null ;

}

	/// <summary>
	/// Clears MainGroup before the base state. Because MainGroup may be a static object or be
	/// shared with clones, this also clears it for every other holder.
	/// </summary>
	public override void Clear()

	{

		if (MainGroup != null) MainGroup.Clear();
		base.Clear();

	}



public clItemGroup Clone()

{

	return new clItemGroup(this);

}

public object CloneObject()

{

	return new clItemGroup(this);

}

public  Asset CloneParent()

{

	return new clItemGroup(this);

}

#endregion



#region IPackable



    /// <summary>
    /// Starts a new pack pass. Using the current tick count as packID gives the pass a number that
    /// stale Pack_ID values from earlier passes will not match, so every object gets written again.
    /// The root ends up at index 0 of the list, which is where UnPackObject starts reading.
    /// </summary>
    public override List<Dictionary<string, object>> PackObject()

    {

List<Dictionary<string, object >> packList = new List<Dictionary<string, object >>();

long packID = DateTime.Now.Ticks;

Pack(packList, packID);

return packList;

}

    /// <summary>
    /// Returns a reference string "typeName#number" rather than the data itself. Objects reached
    /// again during the same pass return their earlier index, which is what stops a MainGroup cycle
    /// from recursing. For example, a group whose MainGroup is itself is written at index 0, and
    /// its MainGroup entry becomes "clItemGroup#0".
    /// </summary>
    public override object Pack(List<Dictionary<string, object>> packList, long packID)

    {

		string typeName = Convert.ToString(GetType().Name);

		// Если этот объект найден в системном наборе статических объектов то он просто добавляется в пак не как идентификатор объекта, а ссылка на него

		if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))

		{

			// Static objects are referenced by their static ID and are never added to packList.
			return typeName + "#" + Static_ObjectID;

		}

		//Если этот нестатический объект уже был упакован то просто возвращается его номер в списке упакованных объектов без нового упаковывания

        if (Pack_ID == packID)

        {

            return typeName + "#" + Pack_Num;

        }

        //Создать новый нестатический упакованный объект 

        Dictionary<string, object> obj = new Dictionary<string, object>();

		// The dictionary is added, and Pack_ID and Pack_Num are set, before MainGroup is packed,
		// so a recursive visit back to this object sees it as already packed.
		int packNum = Global.AddItem<Dictionary<string, object>>(packList, obj);

        Pack_ID = packID;

        Pack_Num = packNum;

        obj["Pack_Num"] = packNum;

		obj["ID"] = Convert.ToString(ID);

		// The Name and Description entries are written only when the Name and Description values
		// are non-null, but the stored value is the tag ID.
		if (Name != null) obj["Name"] = Convert.ToString(Name_TagID);

		if (Description != null) obj["Description"] = Convert.ToString(Description_TagID);

		if (MainGroup != null) {obj["MainGroup"] = MainGroup.Pack(packList, packID);}

        return typeName + "#" + packNum;

    }

    /// <summary>
    /// Unpacks from index 0. It returns null for a null or empty list or a null first entry.
    /// </summary>
    public static clItemGroup UnPackObject(List<Dictionary<string, object>> packList)

    {

        if (packList != null && packList.Count > 0 && packList[0] != null)

        {

            Dictionary<int, object> objList = new Dictionary<int, object>();

            return (clItemGroup)UnPack(packList, 0, objList);

        }

        return null;

    }

    /// <summary>
    /// The id argument is either a pack index or a static object ID. Values with any of the upper
    /// 32 bits set are treated as static IDs. For example, id 5 gives 5 &gt;&gt; 32 = 0, so it is
    /// index 5; id 4294967296 gives 1, so it is looked up in ClassCreator.StaticObjects, and an
    /// unknown ID yields null.
    /// </summary>
    public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int,object> objList)

    {
		// Если Id > uint то значит что это целое имя объекта а не его упакованный номер.
		if ((id >> 32)!=0)
		{
			if (ClassCreator.StaticObjects.ContainsKey(id))
			{
				return ClassCreator.StaticObjects[id];
			}

			return null;
		}

		int packNum = (int)id;

		object o;

		// Проверить есть ли уже этот объект создан

		if (objList.TryGetValue(packNum, out o))

		{

			return o;

		}



        if (packNum < packList.Count)

        {

            Dictionary<string, object> obj = packList[packNum];

            clItemGroup ret = new clItemGroup();

            // The new object is cached in objList before its fields are read, so a MainGroup that
            // points back here resolves to this same instance instead of unpacking again.
            objList[packNum] = ret;

			if (obj.TryGetValue("Pack_Num", out o))

				ret.Pack_Num = Convert.ToInt32(o);

			if (obj.TryGetValue("ID", out o))

				ret.ID = Convert.ToInt64(o);

			if (obj.TryGetValue("Name", out o))

				ret.Name_TagID = Convert.ToInt64(o);

			if (obj.TryGetValue("Description", out o))

				ret.Description_TagID = Convert.ToInt64(o);

			if (obj.TryGetValue("MainGroup", out o))

				ret.MainGroup = (clItemGroup)ClassCreator.UnPack(o, packList, objList);

			return ret;

        }

        // An index at or beyond the end of packList yields null.
        return null;

    }



#endregion



#region Binary



    public override void SerializeToBinFile(string fileName)

    {

        byte[] data = SerializeBin();

        File.WriteAllBytes(fileName, data);

    }

    public override void SerializeToBinFileZip(string fileName)

    {

        byte[] data = SerializeBin();

        data = Utils.CompressData(data);

        File.WriteAllBytes(fileName, data);

    }

    /// <summary>
    /// Writes through a fresh GBufferWriter, so every call starts with an empty saved-object set.
    /// </summary>
    public override byte[] SerializeBin()

    {

		using (GBufferWriter bw = new GBufferWriter())

        {

			this.SerializeBin(bw);

            byte[] data = Utils.CompressData(bw.ToArray());

            return data;

        }

    }

    public override byte[] SerializeBinZip()

    {

		using (GBufferWriter bw = new GBufferWriter())

        {

			this.SerializeBin(bw);

            byte[] data = bw.ToArray();

            return data;

        }

    }

    /// <summary>
    /// Writes the type name, the three longs, then MainGroup as a marker: -1 for null, -2 followed
    /// by the static ID, or the object's HashID. The nested body follows the HashID only the first
    /// time that HashID is written to this writer. The nested body begins with its own type name,
    /// which the reader uses to create the instance.
    /// </summary>
    public override void SerializeBin(GBufferWriter bw)

    {

        bw.Write("clItemGroup");

        bw.Write(ID);

        bw.Write(Name_TagID);

        bw.Write(Description_TagID);

        if (MainGroup == null){bw.Write(-1);}

        else if (MainGroup.Static_ObjectID!=0) { bw.Write(-2); bw.Write(MainGroup.Static_ObjectID); }

        else {int id = MainGroup.HashID;bw.Write(id);if (!bw.ContainSavedObject(id)){bw.AddToSaveObject(id);MainGroup.SerializeBin(bw);}};

    }

    public override void SerializeToBinFileVersionSafe(string fileName)

    {

        byte[] data = SerializeBinVersionSafe();

        File.WriteAllBytes(fileName, data);

    }

    public override void SerializeToBinFileVersionSafeZip(string fileName)

    {

        byte[] data = SerializeBinVersionSafe();

        data = Utils.CompressData(data);

        File.WriteAllBytes(fileName, data);

    }

    public override byte[] SerializeBinVersionSafe()

    {

		using (GBufferWriter bw = new GBufferWriter())

        {

			this.SerializeBinVersionSafe(bw);

            byte[] data = bw.ToArray();

            return data;

        }

    }

    public override byte[] SerializeBinVersionSafeZip()

    {

		using (GBufferWriter bw = new GBufferWriter())

        {

			this.SerializeBinVersionSafe(bw);

            byte[] data = Utils.CompressData(bw.ToArray());

            return data;

        }

    }

    /// <summary>
    /// Writes a field count (4) and then one record per field. Each record is two hash keys, an int
    /// slot, and the value. After the value is written, the slot is overwritten with the absolute
    /// stream position where the record ends. A reader that does not recognise either key can
    /// therefore jump straight to the next record.
    /// </summary>
    public override void SerializeBinVersionSafe(GBufferWriter bw)

    {

        bw.Write("clItemGroup");

		bw.Write((int)4);

			bw.Write(Utils.GetHash(3854986338613201393, 8));

			bw.Write(Utils.GetHash("ID", "long"));

			int p3=bw.Position;

			bw.Write(p3);

			bw.Write(ID);

			{int cp = bw.Position;bw.Position = p3;bw.Write(cp);bw.Position = cp;}

			bw.Write(Utils.GetHash(8034326776488789977, 8));

			bw.Write(Utils.GetHash("Name", "long"));

			p3=bw.Position;

			bw.Write(p3);

			bw.Write(Name_TagID);

			{int cp = bw.Position;bw.Position = p3;bw.Write(cp);bw.Position = cp;}

			bw.Write(Utils.GetHash(1699941084605888104, 8));

			bw.Write(Utils.GetHash("Description", "long"));

			p3=bw.Position;

			bw.Write(p3);

			bw.Write(Description_TagID);

			{int cp = bw.Position;bw.Position = p3;bw.Write(cp);bw.Position = cp;}

			bw.Write(Utils.GetHash(2290423672491714820, 6719989662309351103));

			bw.Write(Utils.GetHash("MainGroup", "clItemGroup"));

			p3=bw.Position;

			bw.Write(p3);

        // Same reference encoding as SerializeBin, but a nested body is written in the tagged form
        // so it can be read back by DeserializeBinVersionSafe.
        if (MainGroup == null){bw.Write(-1);}

        else if ( MainGroup.Static_ObjectID!=0) { bw.Write(-2); bw.Write(MainGroup.Static_ObjectID); }

        else {int id = MainGroup.HashID;bw.Write(id);if (!bw.ContainSavedObject(id)){bw.AddToSaveObject(id); MainGroup.SerializeBinVersionSafe(bw);}};

			{int cp = bw.Position;bw.Position = p3;bw.Write(cp);bw.Position = cp;}

    }

    /// <summary>
    /// Does nothing when the file does not exist, and leaves the object as it was.
    /// </summary>
    public override void DeserializeFromBinFile(string fileName)

    {

        if (File.Exists(fileName)){byte[] data = File.ReadAllBytes(fileName);this.DeserializeBin(data);}

    }

    public override void DeserializeFromBinFileZip(string fileName)

    {

        if (File.Exists(fileName)){byte[] data = File.ReadAllBytes(fileName);data = Utils.DecompressData(data);this.DeserializeBin(data);}

    }

    public override void DeserializeBin(byte[] data)

    {

		using (GBufferReader br = new GBufferReader(data,0))

        {

			this.DeserializeBin(br);

        }

    }

    public override void DeserializeBinZip(byte[] data)

    {

        data = Utils.DecompressData(data);

		using (GBufferReader br = new GBufferReader(data,0))

        {

			this.DeserializeBin(br);

        }

    }

    /// <summary>
    /// Reads fields in the fixed order the compact writer uses, with no keys or sizes, so the field
    /// layout has to match exactly. The MainGroup marker follows the same -1, -2 or object-number
    /// rules as the ReadField lambda.
    /// </summary>
    public override void DeserializeBin(GBufferReader br)

    {

        int temp=0;

        ID = br.ReadInt64 ();

        Name_TagID = br.ReadInt64 ();

        Description_TagID = br.ReadInt64 ();

        // A nested object is registered in the reader before its fields are read, so later
        // references to the same number reuse it.
        temp = br.ReadInt32();if (temp == -1) { MainGroup= null; return; }else if (temp == -2) { long id=br.ReadInt64(); if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) { MainGroup = (clItemGroup)ClassCreator.StaticObjects[id]; return; } else MainGroup= null; return;}else {if (br.ContainReadObject(temp)){MainGroup= (clItemGroup)br.GetReadObject(temp);return;}else {MainGroup= ClassCreator.Create(br.ReadString()) as clItemGroup;if (MainGroup!=null){br.AddToReadObject(temp, MainGroup);MainGroup.DeserializeBinVersionSafe(br);}};};

    }

    public static clItemGroup DeserializeObject(byte[] data)

    {

		using (GBufferReader br = new GBufferReader(data,0))

        {

			clItemGroup t = new clItemGroup();

			t.DeserializeBin(br);

			return t;

        }

    }

    public static clItemGroup DeserializeObject(GBufferReader br)

    {

		clItemGroup t = new clItemGroup();

		t.DeserializeBin(br);

		return t;

    }

    /// <summary>
    /// Reads the record count and then that many records. On any exception the message is logged
    /// through Error.AddError and false is returned. Records read before the failure keep their
    /// assigned values.
    /// </summary>
    public override bool DeserializeBinVersionSafe(GBufferReader br)

    {

        bool ok = true;

        try

        {

            int count = br.ReadInt32 ();

            for (int i = 0; i < count; i++)

            {

                DeserializeFieldVersionSafe(br);

            }

        }

        catch (Exception ex)

        {

            ok = false;

            Error.AddError(ex.Message,"");

        }

        return ok;

    }

	/// <summary>
	/// The two keys and the end offset are read first, so the end offset is known even when neither
	/// key matches. For example, a record whose keys are both missing from ReadField logs two
	/// errors and moves the reader to the stored end offset, skipping the value.
	/// </summary>
	private void DeserializeFieldVersionSafe(GBufferReader br)

	{



		string objName = br.ReadString();

		string fieldName = br.ReadString();

		int size = br.ReadInt32();

		// Пытаться найти поле по ID

		if (ReadField.ContainsKey(objName))

		{

			// The first key is tried first, and the second key is used only as a fallback.
			ReadField[objName](br, this);

		}

		else

		{

			Error.AddError("DeserializeBinVersionSafe: HashID clItemGroup."+fieldName+" not found. Try load by hashName...", "");

			// Нет, не нашли? Пытаться найти поле по имени

			if (ReadField.ContainsKey(fieldName))

			{

					ReadField[fieldName](br, this);

			}

			else

			{

				Error.AddError("DeserializeBinVersionSafe: HashName clItemGroup."+fieldName+" not found. Goto next field.", "");

			// Нет, не нашли? Пропустить это поле.

				

				br.Position = size;

			}



		}



	}

    public override void DeserializeFromBinFileVersionSafeZip(string fileName)

    {

        if (File.Exists(fileName)){byte[] data = File.ReadAllBytes(fileName);data = Utils.DecompressData(data);this.DeserializeBinVersionSafe(data);}

    }

    public override void DeserializeFromBinFileVersionSafe(string fileName)

    {

        if (File.Exists(fileName)){byte[] data = File.ReadAllBytes(fileName);this.DeserializeBinVersionSafe(data);}

    }

    public override void DeserializeBinVersionSafe(byte[] data)

    {

		using (GBufferReader br = new GBufferReader(data,0))

        {

			this.DeserializeBinVersionSafe(br);

        }

    }

    public override void DeserializeBinVersionSafeZip(byte[] data)

    {

        data = Utils.DecompressData(data);

		using (GBufferReader br = new GBufferReader(data,0))

        {

			this.DeserializeBinVersionSafe(br);

        }

    }

    public static clItemGroup DeserializeObjectVersionSafe(byte[] data)

    {

		using (GBufferReader br = new GBufferReader(data,0))

        {

			clItemGroup t = new clItemGroup();

			t.DeserializeBinVersionSafe(br);

			return t;

        }

    }

    public static clItemGroup DeserializeObjectVersionSafe(GBufferReader br)

    {

		clItemGroup t = new clItemGroup();

		t.DeserializeBinVersionSafe(br);

		return t;

    }

	/// <summary>
	/// Adds progress units that match what Save will write: one at the start, one per non-zero flat
	/// field, and one at the end. For example, with ID and Name set, Description zero and no
	/// MainGroup, MaxValue rises by 2 and IncMax is called twice.
	/// </summary>
	public override void CalcMaxSize(ProgressCalc pc)

	{

		pc.MaxValue++;
		// Плоские ПОЛЯ

			if (ID != 0){pc.IncMax( 1);}

			if (Name_TagID != 0){pc.IncMax( 1);}

			if (Description_TagID != 0){pc.IncMax( 1);}

		// Классы

			if (MainGroup != null)

			{

				// A static MainGroup counts as one reference. An unseen one is added to ObjSet and
				// counted recursively, and one already seen counts as one back-reference. ObjSet
				// is keyed by GetHashCode.
				if (MainGroup.clItemGroup_ObjectID != 0)

				{

					pc.IncMax( 1);

				}

				else if (!pc.ObjSet.Contains(MainGroup.GetHashCode()))

				{

					pc.ObjSet.Add(MainGroup.GetHashCode());

					MainGroup.CalcMaxSize(pc);

				}

				else

				{

					pc.IncMax( 1);

				}

			}

		

		pc.MaxValue++;

	}



	/// <summary>
	/// CalcMaxSize runs before writing so the progress maximum is known when the saver starts
	/// reporting.
	/// </summary>
	public override void Save(string fileName, ProgressCalc prg = null)

	{

		if (prg != null)

		{

			this.CalcMaxSize(prg);

		}



		byte[] compressed = null;

		

			using (FileStringSaver fs = new FileStringSaver( prg))

			{

				Save(fs, "clItemGroup", "5D4232FE6C3EFEBF", ((uint)this.GetHashCode()).ToString(), "");

				compressed = fs.ToArray();

			}

		

		File.WriteAllBytes(fileName, compressed);

	}



	public override void SaveStr(string fileName, ProgressCalc prg = null)

	{

		if (prg != null)

		{

		this.CalcMaxSize(prg);

		}

		using (var fs = new FileStringSaver(fileName, prg))

		{

			Save(fs, "clItemGroup", "5D4232FE6C3EFEBF", ((uint)this.GetHashCode()).ToString(), "");

		}



	}



	/// <summary>
	/// Writes an 'O' open item, then a 'P' item for each non-zero long field, then MainGroup, then
	/// an 'E' end item whose FieldID matches objID. Zero-valued fields are omitted, so a load
	/// leaves those fields unchanged.
	/// </summary>
	public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key="")

	{

	

			// An empty objID marks the root object, which is opened without class or field IDs.
			if (objID != "")

			{

				fs.Write(new FSItem('O'){Name = objName, FieldType = "Class", ClassID = "5D4232FE6C3EFEBF", FieldID = objID, KeyValue = key, Hash = objHash});

			}

			else

			{

				fs.Write(new FSItem('O'){Name = objName, KeyValue = key, Hash = objHash});

			}

		if (ID != 0) { fs.Write(new FSItem('P') {Name = "ID",FieldType = "Long",FieldID = "357FA9A67F0609F1", Value = ""+this.ID});}

		if (Name_TagID != 0) { fs.Write(new FSItem('P') {Name = "Name",FieldType = "Long",FieldID = "6F7FA9A2B20607D9", Value = ""+this.Name_TagID});}

		if (Description_TagID != 0) { fs.Write(new FSItem('P') {Name = "Description",FieldType = "Long",FieldID = "17976768E706B668", Value = ""+this.Description_TagID});}

    if (MainGroup!=null)

    {

		// A static MainGroup is written as a single 'P' item carrying its static ID.
		if (MainGroup.clItemGroup_ObjectID != 0)

			{

				fs.Write(new FSItem('P'){Name = "MainGroup", ClassID = "5D4232FE6C3EFEBF",  FieldType = "Class", FieldID = "1FC93831E803A904",

					StaticID= "" + MainGroup.clItemGroup_ObjectID});

			}

			else if (!fs.ObjSet.Contains(MainGroup.GetHashCode()))

			{

				// The hash is added to ObjSet before the nested Save, so any later reference to
				// the same group, including one from inside it, is written as the hash-only 'P'
				// item below.
				fs.ObjSet.Add(MainGroup.GetHashCode());

				MainGroup.Save(fs, "MainGroup", "1FC93831E803A904", ((uint)MainGroup.GetHashCode()).ToString(), "");

			}

			else

			{

				fs.Write(new FSItem('P'){Name = "MainGroup", Hash = ((uint)MainGroup.GetHashCode()).ToString(), ClassID = "5D4232FE6C3EFEBF", FieldType = "Class", FieldID = "1FC93831E803A904"});

			}

    }

		// The loader stops at this 'E' item, which ends this object's block.
		fs.Write(new FSItem('E'){Name = objName, FieldID = objID});

	}



	public override void Load(string fileName, ProgressCalc prg = null)

	{

		if (File.Exists(fileName))

		{

			byte[] fileData = File.ReadAllBytes(fileName);

				using (FileStringLoader fs = new FileStringLoader(fileData, prg))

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
	/// Consumes items until an 'E' item or the end of input, and dispatches on FieldID. Unknown
	/// FieldIDs are ignored. When a known FieldID arrives with an unexpected FieldType, items are
	/// skipped up to the 'E' item with that FieldID.
	/// </summary>
	public override void Load(FileStringLoader sr)

	{

		while (!(sr.EndFile))

		{

			var item = sr.Read();

			if (item.Mode == 'E') { break; }

			switch(item.FieldID)

			{

				case "357FA9A67F0609F1":

					{

						var item2 = item;

						if(item.FieldType=="Long")

						{

							if (item2.Mode == 'E' && item2.FieldID == "357FA9A67F0609F1") break;

							this.ID = item2.AsLong();

						}

						else

						{

							if (item2.Mode == 'E') { if (item2.Mode == 'E' && item2.FieldID == "357FA9A67F0609F1") break; }



							do

							{

							item2 = sr.Read();

							if(item2.Mode == 'E' && item2.FieldID == "357FA9A67F0609F1") {break;}

							} while (!(sr.EndFile));

						}

					}

					break;

				case "6F7FA9A2B20607D9":

					{

						var item2 = item;

						if(item.FieldType=="Long")

						{

							if (item2.Mode == 'E' && item2.FieldID == "6F7FA9A2B20607D9") break;

							this.Name_TagID = item2.AsLong();

						}

						else

						{

							if (item2.Mode == 'E') { if (item2.Mode == 'E' && item2.FieldID == "6F7FA9A2B20607D9") break; }



							do

							{

							item2 = sr.Read();

							if(item2.Mode == 'E' && item2.FieldID == "6F7FA9A2B20607D9") {break;}

							} while (!(sr.EndFile));

						}

					}

					break;

				case "17976768E706B668":

					{

						var item2 = item;

						if(item.FieldType=="Long")

						{

							if (item2.Mode == 'E' && item2.FieldID == "17976768E706B668") break;

							this.Description_TagID = item2.AsLong();

						}

						else

						{

							if (item2.Mode == 'E') { if (item2.Mode == 'E' && item2.FieldID == "17976768E706B668") break; }



							do

							{

							item2 = sr.Read();

							if(item2.Mode == 'E' && item2.FieldID == "17976768E706B668") {break;}

							} while (!(sr.EndFile));

						}

					}

					break;

				case "1FC93831E803A904":

					{

						var item2 = item;

						// MainGroup is resolved in order: a static ID found in
						// ClassCreator.StaticObjects, then a hash already present in sr.Objects,
						// then a nested 'O' block. A hash-only 'P' item whose hash is not yet
						// known leaves MainGroup null.
						if(item.FieldType=="Class" &&  item.ClassID=="5D4232FE6C3EFEBF")

						{

							if (item2.Mode != 'E' || item2.FieldID != "1FC93831E803A904" )

							{

							long id=0;

							uint hash = 0;

							clItemGroup obj=null;

							if (!string.IsNullOrEmpty(item2.StaticID) && item2.StaticID != "0") { long.TryParse(item2.StaticID, out id); }

							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))

							{

								obj=(clItemGroup)ClassCreator.StaticObjects[id];

							}

							else

							{

								if (!string.IsNullOrEmpty(item2.Hash) && item2.Hash != "0") UInt32.TryParse(item2.Hash, out hash);

								if (hash != 0 && sr.Exists(hash))

								{

									obj = (clItemGroup)sr.Objects[hash];

								}

								else

								{

									if (item2.Mode != 'P')

									{

										obj = new clItemGroup();

										// The new object is registered under its hash before
										// loading its block, so back-references inside it find it.
										if (hash != 0) sr.Objects[hash] = obj;

										obj.Load(sr);

									}

								}

							}

							this.MainGroup=obj;

							}

						}

						else

						{

							if (item2.Mode == 'E') { if (item2.Mode == 'E' && item2.FieldID == "1FC93831E803A904" ) break; }



							do

							{

							item2 = sr.Read();

							if(item2.Mode == 'E' && item2.FieldID == "1FC93831E803A904" ) {break;}

							} while (!(sr.EndFile));

						}

					}

					break;

			}

		}

	}





/// <summary>
/// Applies mod data found under a root "clItemGroup" object, only when that object has fields. The
/// root is freed in finally, whether or not the apply throws.
/// </summary>
public override void LoadMod(string data)

    {

		using (GStringReader sr = new GStringReader(data))

		{

			if(sr.RootObject != null)

			{

				ReadItem ri = sr.RootObject.ReadObject("clItemGroup");

				try {

					if (ri != null && ri.Fields != null && ri.Fields.Count > 0) LoadMod(ri);

				} 

				catch(Exception ex) 

				{ 

					throw ex;

				}

				finally

				{

					sr.RootObject.Free();

				}

			}

		}

	}



/// <summary>
/// Overwrites only the fields present in the mod data; absent fields keep their current values. A
/// MainGroup given by ValueID is resolved through ClassCreator.AllStaticObjects. Zero or unknown
/// IDs leave MainGroup unchanged.
/// </summary>
public override void LoadMod(ReadItem sr)

    {

		if (sr == null) return;

			long id = 0;

			ReadItem ri1 = null;

			if(sr.Exists("ID")) 

			{

				ID = sr.ReadInt64("ID");

			}

			if(sr.Exists("Name")) 

			{

				Name_TagID = sr.ReadInt64("Name");

			}

			if(sr.Exists("Description")) 

			{

				Description_TagID = sr.ReadInt64("Description");

			}

			if(sr.Exists("MainGroup")) 

			{

				ri1 = sr.ReadObject("MainGroup");

				if(ri1 != null)

				{

					if(ri1.Exists("ValueID")) 

					{

						id = ri1.ReadInt64("ValueID");

						if(id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id)) MainGroup = (clItemGroup)ClassCreator.AllStaticObjects[id];

					}

					else MainGroup.LoadMod(sr);

				}

			}

	}



	public override void InitMod(string data)

    {

		using (var sr = new GStringReader(data))

		{

			if(sr.RootObject != null)

			{

				ReadItem ri = sr.RootObject.ReadObject("clItemGroup");

				try {

					if (ri != null && ri.Fields != null && ri.Fields.Count > 0) InitMod(ri);

				} 

				catch(Exception ex) 

				{ 

					throw ex;

				}

				finally

				{

					sr.RootObject.Free();

				}

			}

		}

	}



	/// <summary>
	/// Unlike LoadMod, this ignores the flat fields and only resolves a MainGroup static reference
	/// given by ValueID.
	/// </summary>
	public override void InitMod(ReadItem sr)

    {

		if (sr == null) return;

			long id = 0;

			ReadItem ri1 = null;

			if(sr.Exists("MainGroup")) 

			{

				ri1 = sr.ReadObject("MainGroup");

				if(ri1 != null && ri1.Exists("ValueID")) 

                { 

					id = ri1.ReadInt64("ValueID");

					if(id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id)) MainGroup = (clItemGroup)ClassCreator.AllStaticObjects[id];

				}

			}

	}





	/// <summary>
	/// An empty tag_name falls back to "clItemGroup".
	/// </summary>
	public override string Serialize(string tag_name)

	{

		if (tag_name == "")

			tag_name = "clItemGroup";

		using (GStringWriter sw = new GStringWriter())

		{

			this.Serialize(sw, tag_name);

			return sw.ToString();

		}



	}

	/// <summary>
	/// Writes a ClassID field, which Deserialize checks before reading, then the three longs and
	/// MainGroup. A static MainGroup is written as MainGroup.ObjectID. Any other MainGroup always
	/// gets MainGroup.Hash, plus a nested body when that hash is not yet in ObjSet.
	/// </summary>
	public override void Serialize(GStringWriter sw, string tag_name)

	{

		if (tag_name == "")

			tag_name = "clItemGroup";

		if (sw == null) sw = new GStringWriter();

		sw.WriteObject(tag_name);

        sw.WriteField("ClassID", 6719989662309351103);

		sw.WriteField("ID", this.ID);

		sw.WriteField("Name", this.Name_TagID);

		sw.WriteField("Description", this.Description_TagID);

		if( MainGroup != null )

		{

			if (MainGroup.clItemGroup_ObjectID != 0)

			{

				sw.WriteField("MainGroup.ObjectID", MainGroup.clItemGroup_ObjectID);

			}

			else

			{

				sw.WriteField("MainGroup.Hash", MainGroup.GetHashCode());

				if (!sw.ObjSet.Contains(MainGroup.GetHashCode()))

				{

					MainGroup.Serialize(sw, "MainGroup");

					sw.ObjSet.Add(MainGroup.GetHashCode());

				}

			}

		}

		sw.WriteEndObject(tag_name);

	}



	/// <summary>
	/// Returns null when the root or tag is missing or empty. When ClassID does not match, it
	/// returns a new object whose fields are left unread.
	/// </summary>
	public static clItemGroup Deserialize(string data, string tag_name, bool isStatic = false)

	{

			if (tag_name == "")

				tag_name = "clItemGroup";

		using (var sr = new GStringReader(data))

		{

			if(sr.RootObject != null)

			{

				var ri = sr.RootObject.ReadObject(tag_name);

				try {

					if (ri != null && ri.Fields != null && ri.Fields.Count > 0)

					{

						var obj = new clItemGroup();

						if (ri.ReadInt64("ClassID") == 6719989662309351103) obj.Deserialize(ri, isStatic);

						return obj;

					}

				} 

				catch(Exception ex) 

				{ 

					throw ex;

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
	/// MainGroup is reset to null first, so it stays null when no MainGroup entry is present or it
	/// cannot be resolved.
	/// </summary>
	public override void Deserialize(ReadItem sr, bool isStatic = false)

	{

		MainGroup = null;

		if (sr != null)

		{

			int hash = 0;

			long id = 0;

			// With isStatic set, the StaticObjectID is stored and, when it is non-zero and not
			// already registered, this instance is added to ClassCreator.AllStaticObjects. An
			// existing entry is never replaced.
			if (sr.Exists("StaticObjectID") && isStatic)

			{

				clItemGroup_ObjectID = sr.ReadInt64("StaticObjectID");



				if (clItemGroup_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clItemGroup_ObjectID))

					ClassCreator.AllStaticObjects[clItemGroup_ObjectID] = this;

			}

			ID = sr.ReadInt64("ID");

			Name_TagID = sr.ReadInt64("Name");

			Description_TagID = sr.ReadInt64("Description");

			if( sr.Exists("MainGroup.ObjectID")) 

			{

				id = sr.ReadInt64("MainGroup.ObjectID");

				// MainGroup is the last field read, so returning early here skips nothing.
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) {MainGroup = (clItemGroup)ClassCreator.StaticObjects[id]; return;}

			}

			else if((sr.Exists("MainGroup") || sr.Exists("MainGroup.Hash")))

			{

				hash = sr.ReadInt32("MainGroup.Hash");

				if (hash != 0 && sr.StringReader.Exists(hash))

				{

					MainGroup = (clItemGroup)sr.StringReader.Objects[hash]; return;

				}

				// A nested body is read into a new instance and cached under its hash afterwards,
				// so later references with the same hash reuse it.
				MainGroup = new clItemGroup();

				var ri = sr.ReadObject("MainGroup");

				MainGroup.Deserialize(ri, isStatic);

				if (hash != 0) sr.StringReader.Objects[hash] = MainGroup;

			}

		}

	}





#endregion







}

}
