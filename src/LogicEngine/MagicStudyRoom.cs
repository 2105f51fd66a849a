/*
 * Represents a room that records which combo spells it has unlocked and can check whether another
 * spell can be bought. It also carries several persistence formats for its four fields: Type,
 * UpgradeLevel, Coordinate and the spell list. These are a dictionary pack list (Pack/UnPack), a
 * compact binary stream (SerializeBin/DeserializeBin), a keyed binary stream that can skip unknown
 * fields (the VersionSafe pair), an item stream for files (Save/Load, sized ahead by CalcMaxSize)
 * and a tagged text form (Serialize/Deserialize). LoadMod and InitMod overlay text onto an
 * existing room. Most formats write an object field in one of three ways: as a static ID when it
 * is registered, as a back reference when it was already written in the same pass, or in full
 * otherwise. This lets shared and cyclic object graphs survive a round trip, provided each writer
 * and its reader agree on layout.
 */
namespace LogicEngine
{
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Implements IPackable through PackObject, Pack and UnPack, and IClonable through the clone
/// methods, which all use the copy constructor. The parameterless constructor is the only
/// constructor here that raises OnObjectCreated.
/// </summary>
public class MagicStudyRoom : BaseRoom, IPackable, IClonable
{
	/// <summary>
	/// Static hook shared by every instance and raised from the parameterless constructor with the
	/// new room. It therefore also fires for rooms built by UnPack, DeserializeObject,
	/// DeserializeObjectVersionSafe and Deserialize, but not for copies made through the copy
	/// constructor.
	/// </summary>
	public static System.Action<MagicStudyRoom> OnObjectCreated;
	public override string	EditorObjectName {
		get;
		set;
	}
	/// <summary>
	/// Membership test through List.Contains, so whether a spell counts as held depends on how
	/// ComboSpellType compares equal to the entries in the list.
	/// </summary>
	public bool HasSpell(ComboSpellType comboSpell)
	{
		return UnlockedComboSpells.Contains(comboSpell);
	}
	/// <summary>
	/// True only when the spell is not already in the list and its cost, taken from the room's
	/// Type, can be paid; it only checks and does not deduct anything.
	/// </summary>
	public bool CanUnlock(ComboSpellType comboSpell)
	{
	    return !HasSpell(comboSpell) && CanPay(comboSpell);
	}
	/// <summary>
	/// Asks the room's Type for this spell's action cost and returns that cost's own CanPay;
	/// HasSpell is not consulted, so a spell already owned can still report as payable.
	/// </summary>
	public bool CanPay(ComboSpellType comboSpell)
	{
		var cost = Type.GetActionCost(comboSpell);
		return cost.CanPay();
	}
	/// <summary>
	/// Index this room received in the pack list during the pass named by Pack_ID; Pack returns it
	/// as a back reference when the same pass reaches the room again.
	/// </summary>
	public int Pack_Num;
	/// <summary>
	/// ID of the last pack pass that visited this room; comparing it with the current pass ID is
	/// how Pack detects a revisit without keeping a separate visited set.
	/// </summary>
	public long Pack_ID;
	/// <summary>
	/// Unlocked spells in insertion order. The binary, keyed, Save and text formats all keep null
	/// entries at their index. Several readers replace this list with a new instance instead of
	/// refilling it.
	/// </summary>
	public List<ComboSpellType>	UnlockedComboSpells=new List<ComboSpellType>();
	/// <summary>
	/// Nonzero only for a room given a static ID, which Deserialize does when isStatic is set. When
	/// the ID is also in ClassCreator.StaticObjects, Pack writes only a reference to the room.
	/// </summary>
	public override long Static_ObjectID {
		get { return MagicStudyRoom_ObjectID; }
	}
	public long MagicStudyRoom_ObjectID;
	public MagicStudyRoom()
	{
		if (OnObjectCreated != null)
		{
			OnObjectCreated(this);
		}
	}
	public override void GetFieldList(List<object> list, bool goInDeep = false)
	{
		base.GetFieldList(list);
	}
	public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
	{
		base.GetAbilityFieldList(list, goInDeep);
	}
	~MagicStudyRoom()
	{
	}
	/// <summary>
	/// Shallow copy that takes the same Type, Coordinate and list instances as obj. Later changes
	/// to the list through either room, including Clear, show in both. A null obj leaves this room
	/// unchanged.
	/// </summary>
	public  void CopyFrom(MagicStudyRoom obj)
	{
		if (obj == null) return;
		Type = obj.Type;
		UpgradeLevel = obj.UpgradeLevel;
		Coordinate = obj.Coordinate;
		UnlockedComboSpells = obj.UnlockedComboSpells;
	}
	/// <summary>
	/// Deep copy used by all three clone methods. Objects registered in ClassCreator.StaticObjects
	/// are shared by reference, other objects are copied through their own copy constructors, and a
	/// null list or null entry stays null. For example, [static spell A, unregistered spell B,
	/// null] becomes [A itself, a new copy of B, null].
	/// </summary>
	public MagicStudyRoom(MagicStudyRoom obj)
	{
		if (obj == null) return;
		if (obj.Type != null)
		{
			if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
			{
				Type = obj.Type;
			}
			else
			{
				Type = new RoomType(obj.Type);
			}
		}
		else
		{
			Type = null;
		}
		UpgradeLevel = obj.UpgradeLevel;
		if (obj.Coordinate != null)
		{
			if (ClassCreator.StaticObjects.ContainsKey(obj.Coordinate.Static_ObjectID))
			{
				Coordinate = obj.Coordinate;
			}
			else
			{
				Coordinate = new DoubleInt(obj.Coordinate);
			}
		}
		else
		{
			Coordinate = null;
		}
		if (obj.UnlockedComboSpells != null)
		{
			// A fresh list is built so the copy never shares the source's list instance, unlike
			// CopyFrom.
			UnlockedComboSpells = new List<ComboSpellType>();
			for (int _i=0; _i<obj.UnlockedComboSpells.Count; _i++)
			{
				if (obj.UnlockedComboSpells[_i] != null)
				{
					if (ClassCreator.StaticObjects.ContainsKey(obj.UnlockedComboSpells[_i].Static_ObjectID))
					{
						UnlockedComboSpells.Add(obj.UnlockedComboSpells[_i]);
					}
					else
					{
						UnlockedComboSpells.Add(new ComboSpellType(obj.UnlockedComboSpells[_i]));
					}
				}
				else
				{
					UnlockedComboSpells.Add(null);
				}
			}
		}
		else
		{
			UnlockedComboSpells = null;
		}
	}
	/// <summary>
	/// Empties the existing list in place rather than replacing it, so a room sharing this list
	/// through CopyFrom loses its spells too, then calls base.Clear.
	/// </summary>
	public override void Clear()
	{
		if (UnlockedComboSpells != null)
		{
			UnlockedComboSpells.Clear();
		}
		base.Clear();
	}
	/// <summary>
	/// Hides the base Clone with a typed result; Clone, CloneObject and CloneParent all return the
	/// same kind of deep copy from the copy constructor.
	/// </summary>
	public new MagicStudyRoom Clone()
	{
		MagicStudyRoom newObject = new MagicStudyRoom(this);
		return newObject;
	}
	public object CloneObject()
	{
		MagicStudyRoom newObject = new MagicStudyRoom(this);
		return newObject;
	}
	public BaseRoom CloneParent()
	{
		MagicStudyRoom newObject = new MagicStudyRoom(this);
		return newObject;
	}
	/// <summary>
	/// ClassCreator.NewPackID gives each call a new pack pass ID, so objects marked by an earlier pass are
	/// packed again rather than treated as already seen.
	/// </summary>
	public override List<Dictionary<string, System.Object>> PackObject()
	{
		var packList = new List<Dictionary<string, System.Object>>();
		long packID = ClassCreator.NewPackID();
		Pack(packList, packID);
		return packList;
	}
	/// <summary>
	/// Appends this room to packList as a dictionary and returns "MagicStudyRoom#n", where n is the
	/// index Global.AddItem returned. A registered static room returns "MagicStudyRoom#" followed
	/// by its static ID instead and adds nothing. A room already packed in this pass returns its
	/// earlier index, so a shared room is stored only once.
	/// </summary>
	public override System.Object Pack(List<Dictionary<string, System.Object>> packList, long packID)
	{
		string ClassName = GetType().Name;
		if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
		{
			return ClassName + "#" + Static_ObjectID;
		}
		if (Pack_ID == packID)
		{
			return ClassName + "#" + Pack_Num;
		}
		// The map is added and Pack_ID and Pack_Num are set before any field is packed. A nested
		// object that points back to this room then gets the back reference instead of recursing
		// without end.
		Dictionary<string, System.Object> mapList = new Dictionary<string, System.Object>();
		int newMapItemNum=Global.AddItem(packList, mapList);
		Pack_ID = packID;
		Pack_Num=newMapItemNum;
		mapList["Pack_Num"] = newMapItemNum;
		if (Type != null)
		{
			mapList["Type"] = Type.Pack(packList, packID);
		}
		// A zero UpgradeLevel is left out of the map, and UnPack then keeps whatever value a newly
		// constructed room has.
		if (UpgradeLevel != 0)
		{
			mapList["UpgradeLevel"] = UpgradeLevel;
		}
		if (Coordinate != null)
		{
			mapList["Coordinate"] = Coordinate.Pack(packList, packID);
		}
		if (UnlockedComboSpells != null)
		{
			// Elements are packed in list order with the same pass ID as the room, and their
			// results are stored as a list under one key.
			var UnlockedComboSpellsList = new List<object>();
			foreach (ComboSpellType _tmp in UnlockedComboSpells)
			{
				UnlockedComboSpellsList.Add(_tmp.Pack(packList, packID));
			}
			mapList["UnlockedComboSpells"] = UnlockedComboSpellsList;
		}
		return ClassName + "#" + newMapItemNum;
	}
	/// <summary>
	/// Entry point for unpacking: the root room is taken from index 0 of packList, and an empty
	/// list or a null first map yields null. objList caches every rebuilt map by index for the
	/// whole call.
	/// </summary>
	public  static MagicStudyRoom UnPackObject(List<Dictionary<string, System.Object>> packList)
	{
		if (packList != null && packList.Count > 0 && packList[0] != null)
		{
			var uObjects = new Dictionary<int, System.Object>();
			return (MagicStudyRoom) UnPack(packList, 0, uObjects);
		}
		return null;
	}
	/// <summary>
	/// Resolves a reference id. If any bit above the low 32 is set, the id is a static object ID
	/// looked up in ClassCreator.StaticObjects; otherwise it is an index into packList. For
	/// example, id 2 returns the object already cached in objList under 2, or builds one from
	/// packList[2]. An unknown static ID or an index past the end returns null.
	/// </summary>
	public static new System.Object UnPack(List<Dictionary<string, System.Object>> packList, long id, Dictionary<int, System.Object> objList)
	{
		if ((id>>32) != 0)
		{
			if (ClassCreator.StaticObjects.ContainsKey(id))
			{
				return ClassCreator.StaticObjects[id];
			}
		}
		else
		{
			int mapListNom = (int)id;
			System.Object u = null;
			if (objList.TryGetValue(mapListNom,out u))
			{
				return u;
			}
			if (mapListNom < packList.Count)
			{
				Dictionary<string, System.Object> mapList = packList[mapListNom];
				// The new room is cached in objList before its fields are read. A nested field
				// that refers back to this index then resolves to this same instance instead of
				// building another.
				var result = new MagicStudyRoom();
				objList[mapListNom] = result;
				if (mapList.TryGetValue("Pack_Num", out u))
				{
					result.Pack_Num=Convert.ToInt32(u);
				}
				if (mapList.TryGetValue("Type", out u))
				{
					result.Type=(RoomType)ClassCreator.UnPack(u, packList, objList);
				}
				if (mapList.TryGetValue("UpgradeLevel", out u))
				{
					result.UpgradeLevel=Convert.ToInt32(u);
				}
				if (mapList.TryGetValue("Coordinate", out u))
				{
					result.Coordinate=(DoubleInt)ClassCreator.UnPack(u, packList, objList);
				}
				if (mapList.TryGetValue("UnlockedComboSpells", out u))
				{
					// The list is rebuilt at the packed length, and each element goes through
					// ClassCreator.UnPack with the same packList and objList so shared elements
					// stay shared.
					List<object> tempList = (List<object>)u;
					result.UnlockedComboSpells = new List<ComboSpellType>(tempList.Count);
					foreach (var _obj in tempList)
					{
						result.UnlockedComboSpells.Add((ComboSpellType)ClassCreator.UnPack(_obj, packList, objList));	
					}
				}
				return result;
			}
		}
		return null;
	}
	public override void SerializeToBinFile(string fileName)
	{
		// Writes SerializeBin(), which is compressed once; DeserializeFromBinFile reads such a
		// file back through DeserializeBinZip, which decompresses once.
		File.WriteAllBytes(fileName, SerializeBin());
	}
	public override void SerializeToBinFileZip(string fileName)
	{
		File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
	}
	/// <summary>
	/// Returns the compressed form of SerializeBin(bw); SerializeBinZip below returns the same
	/// stream uncompressed.
	/// </summary>
	public override byte[] SerializeBin()
	{
		using (GBufferWriter bw = new GBufferWriter())
		{
			SerializeBin(bw);
			return Utils.CompressData(bw.ToArray());
		}
	}
	public override byte[] SerializeBinZip()
	{
		using (GBufferWriter bw = new GBufferWriter())
		{
			SerializeBin(bw);
			return bw.ToArray();
		}
	}
	/// <summary>
	/// Writes the class name, then Type, UpgradeLevel as Int32, Coordinate and the spell list, in
	/// the order DeserializeBin reads them. Each object field starts with an Int32 marker: -1 for
	/// null, -2 followed by an Int64 static ID, or the object's HashID. The object's own stream
	/// follows only the first time this writer meets that HashID.
	/// </summary>
	public override void SerializeBin(GBufferWriter bw)
	{
		bw.Write("MagicStudyRoom");
		if (Type == null)
		{
			bw.Write(-1);
		}
		else if (Type.Static_ObjectID != 0)
		{
			bw.Write(-2);
			bw.Write(Type.Static_ObjectID);
		}
		else
		{
			int _hash_value = Type.HashID;
			bw.Write(_hash_value);
			if (!bw.ContainSavedObject(_hash_value))
			{
				bw.AddToSaveObject(_hash_value);
				// Nested objects are written with SerializeBin here, and DeserializeBin reads them
				// back with DeserializeBin. Keep the two formats in step or nested
				// objects will not round-trip.
				Type.SerializeBin(bw);
			}
		}
		bw.Write(UpgradeLevel);
		if (Coordinate == null)
		{
			bw.Write(-1);
		}
		else if (Coordinate.Static_ObjectID != 0)
		{
			bw.Write(-2);
			bw.Write(Coordinate.Static_ObjectID);
		}
		else
		{
			int _hash_value = Coordinate.HashID;
			bw.Write(_hash_value);
			if (!bw.ContainSavedObject(_hash_value))
			{
				bw.AddToSaveObject(_hash_value);
				Coordinate.SerializeBin(bw);
			}
		}
		if (UnlockedComboSpells == null)
		{
			bw.Write(-1);
		}
		else
		{
			// A null list is written as -1. Otherwise the count comes first and each element uses
			// the same marker scheme. For two spells where the first has static ID 7 and the
			// second is null, the stream holds 2, -2, 7 as Int64, then -1.
			bw.Write(UnlockedComboSpells.Count);
			for (int i=0; i < UnlockedComboSpells.Count; i++)
			{
				if (UnlockedComboSpells[i] == null)
				{
					bw.Write(-1);
				}
				else if (UnlockedComboSpells[i].Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(UnlockedComboSpells[i].Static_ObjectID);
				}
				else
				{
				int _hash_value = UnlockedComboSpells[i].HashID;
				bw.Write(_hash_value);
				if (!bw.ContainSavedObject(_hash_value))
				{
					bw.AddToSaveObject(_hash_value);
					UnlockedComboSpells[i].SerializeBin(bw);
					}
				}
			}
		}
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
	/// Keyed layout: the class name, the field count 4, then for each field two keys, an Int32
	/// end-position slot and the value. The keys are the ones ReadField is indexed by, so a reader
	/// can match a field by either key and skip one it does not know.
	/// </summary>
	public override void SerializeBinVersionSafe(GBufferWriter bw)
	{
		bw.Write("MagicStudyRoom");
		bw.Write(4); //count of fields
		int _temp_Position = 0;
		int _aftre_Position = 0;
		bw.Write(Utils.GetHash(536144735723770943, 3418044502366185546));
		bw.Write(Utils.GetHash("Type", "RoomType"));
		// The slot first holds its own position. Once the value is written, the writer seeks back,
		// overwrites the slot with the end position and returns to the end. For example, a slot at
		// 120 whose value ends at 137 ends up holding 137, which DeserializeFieldVersionSafe jumps
		// to when it skips the field.
		_temp_Position = bw.Position;
		bw.Write(_temp_Position);
		if (Type == null)
		{
			bw.Write(-1);
		}
		else if (Type.Static_ObjectID != 0)
		{
			bw.Write(-2);
			bw.Write(Type.Static_ObjectID);
		}
		else
		{
			int _hash_value = Type.HashID;
			bw.Write(_hash_value);
			if (!bw.ContainSavedObject(_hash_value))
			{
				bw.AddToSaveObject(_hash_value);
				// Nested objects are written in keyed form as well, which matches the ReadField
				// delegates that read them with DeserializeBinVersionSafe.
				Type.SerializeBinVersionSafe(bw);
			}
		}
		_aftre_Position = bw.Position;
		bw.Position = _temp_Position;
		bw.Write(_aftre_Position);
		bw.Position = _aftre_Position;
		bw.Write(Utils.GetHash(2265527064893512041, 1));
		bw.Write(Utils.GetHash("UpgradeLevel", "int"));
		_temp_Position = bw.Position;
		bw.Write(_temp_Position);
		bw.Write(UpgradeLevel);
		_aftre_Position = bw.Position;
		bw.Position = _temp_Position;
		bw.Write(_aftre_Position);
		bw.Position = _aftre_Position;
		bw.Write(Utils.GetHash(7470297957699726539, 6317377258365694582));
		bw.Write(Utils.GetHash("Coordinate", "DoubleInt"));
		_temp_Position = bw.Position;
		bw.Write(_temp_Position);
		if (Coordinate == null)
		{
			bw.Write(-1);
		}
		else if (Coordinate.Static_ObjectID != 0)
		{
			bw.Write(-2);
			bw.Write(Coordinate.Static_ObjectID);
		}
		else
		{
			int _hash_value = Coordinate.HashID;
			bw.Write(_hash_value);
			if (!bw.ContainSavedObject(_hash_value))
			{
				bw.AddToSaveObject(_hash_value);
				Coordinate.SerializeBinVersionSafe(bw);
			}
		}
		_aftre_Position = bw.Position;
		bw.Position = _temp_Position;
		bw.Write(_aftre_Position);
		bw.Position = _aftre_Position;
		bw.Write(Utils.GetHash(2265147114621485534, 3397791488887961960));
		bw.Write(Utils.GetHash("UnlockedComboSpells", "List<ComboSpellType>"));
		_temp_Position = bw.Position;
		bw.Write(_temp_Position);
		// The list value uses the same count-and-marker layout as SerializeBin, with nested spells
		// in keyed form, all inside one end-position slot.
		if (UnlockedComboSpells == null)
		{
			bw.Write(-1);
		}
		else
		{
			bw.Write(UnlockedComboSpells.Count);
			for (int i=0; i < UnlockedComboSpells.Count; i++)
			{
				if (UnlockedComboSpells[i] == null)
				{
					bw.Write(-1);
				}
				else if (UnlockedComboSpells[i].Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(UnlockedComboSpells[i].Static_ObjectID);
				}
				else
				{
				int _hash_value = UnlockedComboSpells[i].HashID;
				bw.Write(_hash_value);
				if (!bw.ContainSavedObject(_hash_value))
				{
					bw.AddToSaveObject(_hash_value);
					UnlockedComboSpells[i].SerializeBinVersionSafe(bw);
					}
				}
			}
		}
		_aftre_Position = bw.Position;
		bw.Position = _temp_Position;
		bw.Write(_aftre_Position);
		bw.Position = _aftre_Position;
	}
	public override void DeserializeFromBinFile(string fileName)
	{
		// A missing file leaves the room unchanged. Existing bytes go through DeserializeBinZip,
		// which decompresses once, matching the single compression applied by SerializeToBinFile.
		if (File.Exists(fileName))
		{
			DeserializeBinZip(File.ReadAllBytes(fileName));
		}
	}
	public override void DeserializeFromBinFileZip(string fileName)
	{
		if (File.Exists(fileName))
		{
			DeserializeBinZip(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
	}
	/// <summary>
	/// Expects uncompressed bytes; the leading class name is read and discarded, then the fields
	/// are read in order.
	/// </summary>
	public override void DeserializeBin(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data))
		{
			br.ReadString();
			DeserializeBin(br);
		}
	}
	public override void DeserializeBinZip(byte[] data)
	{
		byte[] sourceList = Utils.DecompressData(data);
		using (GBufferReader br = new GBufferReader(sourceList))
		{
			br.ReadString();
			DeserializeBin(br);
		}
	}
	/// <summary>
	/// Reads the fields in the order SerializeBin wrote them. A -2 marker with a zero or
	/// unregistered ID yields null. A HashID this reader has already seen returns the same
	/// instance, so shared objects stay shared. Otherwise the nested class name is read,
	/// ClassCreator.Create builds the object, and the object is registered under its HashID before
	/// its own fields are read, so cycles resolve.
	/// </summary>
	public override void DeserializeBin(GBufferReader br)
	{
		int type = 0;
		int _count = 0;
		type = br.ReadInt32();
		if (type == -1)
		{
			Type = null;
		}
		else if (type == -2)
		{
			long id = br.ReadInt64();
			if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
			{
				Type = (RoomType)ClassCreator.StaticObjects[id];
			}
			else
			{
				Type = null;
			}
		}
		else if (br.ContainReadObject(type))
		{
			Type = (RoomType)br.GetReadObject(type);
		}
		else
		{
			Type = ClassCreator.Create(br.ReadString()) as RoomType;
			if (Type != null)
			{
				br.AddToReadObject(type, Type);
				Type.DeserializeBin(br);
			}
		}
		UpgradeLevel = br.ReadInt32();
		type = br.ReadInt32();
		if (type == -1)
		{
			Coordinate = null;
		}
		else if (type == -2)
		{
			long id = br.ReadInt64();
			if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
			{
				Coordinate = (DoubleInt)ClassCreator.StaticObjects[id];
			}
			else
			{
				Coordinate = null;
			}
		}
		else if (br.ContainReadObject(type))
		{
			Coordinate = (DoubleInt)br.GetReadObject(type);
		}
		else
		{
			Coordinate = ClassCreator.Create(br.ReadString()) as DoubleInt;
			if (Coordinate != null)
			{
				br.AddToReadObject(type, Coordinate);
				Coordinate.DeserializeBin(br);
			}
		}
		// The Int32 read here is either -1 for a null list or the element count, and each element
		// then carries its own marker.
		type = br.ReadInt32();
		if (type == -1)
		{
			UnlockedComboSpells = null;
		}
		else
		{
			_count = type;
			UnlockedComboSpells = new List<ComboSpellType>();
			for (int _i = 0; _i < _count; _i++)
			{
				type = br.ReadInt32();
				if (type == -1)
				{
					UnlockedComboSpells.Add(null);
				}
				else if (type == -2)
				{
					long id = br.ReadInt64();
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
					{
						UnlockedComboSpells.Add((ComboSpellType)ClassCreator.StaticObjects[id]);
					}
					else
					{
						UnlockedComboSpells.Add(null);
					}
				}
				else if (br.ContainReadObject(type))
				{
					UnlockedComboSpells.Add((ComboSpellType)br.GetReadObject(type));
				}
				else
				{
					var obj = ClassCreator.Create(br.ReadString()) as ComboSpellType;
					if (obj != null)
					{
						br.AddToReadObject(type, obj);
						obj.DeserializeBin(br);
					}
					UnlockedComboSpells.Add(obj);
				}
			}
		}
	}
	/// <summary>
	/// Builds a new room, which raises OnObjectCreated, and fills it from the binary stream after
	/// skipping the class name.
	/// </summary>
	public static MagicStudyRoom DeserializeObject(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data))
		{
			br.ReadString();
			return DeserializeObject(br);
		}
	}
	public static MagicStudyRoom DeserializeObject(GBufferReader br)
	{
		var obj = new MagicStudyRoom();
		obj.DeserializeBin(br);
		return obj;
	}
	delegate  void DReadMagicStudyRoomField(GBufferReader br, MagicStudyRoom obj);
	/// <summary>
	/// Readers for the keyed format, filled once by the static constructor and shared by all rooms.
	/// Each reader is stored under both of its field's keys, so data matched by either key reaches
	/// the same code.
	/// </summary>
	static readonly Dictionary<string, DReadMagicStudyRoomField> ReadField;
	static MagicStudyRoom()
	{
		ReadField = new Dictionary<string, DReadMagicStudyRoomField>();
		// Same marker scheme as DeserializeBin, except that nested objects are read with
		// DeserializeBinVersionSafe to match SerializeBinVersionSafe.
		ReadField[Utils.GetHash("Type","RoomType").ToString()]=ReadField[Utils.GetHash(536144735723770943, 3418044502366185546).ToString()] = delegate(GBufferReader br, MagicStudyRoom obj)
		{
			int	type = 0;
			type = br.ReadInt32();
			if (type == -1)
			{
				obj.Type = null;
			}
			else if (type == -2)
			{
				long id = br.ReadInt64();
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
				{
					obj.Type = (RoomType)ClassCreator.StaticObjects[id];
				}
				else
				{
					obj.Type = null;
				}
			}
			else if (br.ContainReadObject(type))
			{
				obj.Type = (RoomType)br.GetReadObject(type);
			}
			else
			{
					obj.Type = ClassCreator.Create(br.ReadString()) as RoomType;
				if (obj.Type != null)
				{
					br.AddToReadObject(type, obj.Type);
					obj.Type.DeserializeBinVersionSafe(br);
				}
			}
		};
		ReadField[Utils.GetHash("UpgradeLevel","int").ToString()]=ReadField[Utils.GetHash(2265527064893512041, 1).ToString()] = delegate(GBufferReader br, MagicStudyRoom obj)
		{
			obj.UpgradeLevel = br.ReadInt32();
		};
		ReadField[Utils.GetHash("Coordinate","DoubleInt").ToString()]=ReadField[Utils.GetHash(7470297957699726539, 6317377258365694582).ToString()] = delegate(GBufferReader br, MagicStudyRoom obj)
		{
			int	type = 0;
			type = br.ReadInt32();
			if (type == -1)
			{
				obj.Coordinate = null;
			}
			else if (type == -2)
			{
				long id = br.ReadInt64();
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
				{
					obj.Coordinate = (DoubleInt)ClassCreator.StaticObjects[id];
				}
				else
				{
					obj.Coordinate = null;
				}
			}
			else if (br.ContainReadObject(type))
			{
				obj.Coordinate = (DoubleInt)br.GetReadObject(type);
			}
			else
			{
					obj.Coordinate = ClassCreator.Create(br.ReadString()) as DoubleInt;
				if (obj.Coordinate != null)
				{
					br.AddToReadObject(type, obj.Coordinate);
					obj.Coordinate.DeserializeBinVersionSafe(br);
				}
			}
		};
		// Rebuilds the list from a count or -1 followed by one marker per element, reading nested
		// spells in keyed form and keeping null entries.
		ReadField[Utils.GetHash("UnlockedComboSpells","List<ComboSpellType>").ToString()]=ReadField[Utils.GetHash(2265147114621485534, 3397791488887961960).ToString()] = delegate(GBufferReader br, MagicStudyRoom obj)
		{
			int _i = 0;
			int	type = 0;
			int	_count = 0;
			type = br.ReadInt32();
			if (type == -1)
			{
				obj.UnlockedComboSpells = null;
			}
			else
			{
				_count = type;
				obj.UnlockedComboSpells = new List<ComboSpellType>();
				for (; _i<_count; _i++)
				{
					type = br.ReadInt32();
					if (type == -1)
					{
						obj.UnlockedComboSpells.Add(null);
					}
					else if (type == -2)
					{
						long id = br.ReadInt64();
						if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
						{
							obj.UnlockedComboSpells.Add((ComboSpellType)ClassCreator.StaticObjects[id]);
						}
						else
						{
							obj.UnlockedComboSpells.Add(null);
						}
					}
					else if (br.ContainReadObject(type))
					{
						obj.UnlockedComboSpells.Add((ComboSpellType)br.GetReadObject(type));
					}
					else
					{
						var _obj = ClassCreator.Create(br.ReadString()) as ComboSpellType; 
						if (_obj != null)
						{
							br.AddToReadObject(type, _obj);
							_obj.DeserializeBinVersionSafe(br);
						}
						obj.UnlockedComboSpells.Add(_obj);
					}
				}
			}
		};
	}
	/// <summary>
	/// Reads the field count, then that many keyed fields in whatever order they were written. Any
	/// exception stops reading, is logged through Error.AddError and makes the result false. Fields
	/// already read keep their new values, and fields not read keep their old ones.
	/// </summary>
	public override bool DeserializeBinVersionSafe(GBufferReader br)
	{
		bool	result = true;
		int _count = 0;
		int _i = 0;
		try
		{
			_count = br.ReadInt32();
			for (_i=0; _i<_count; _i++)
			{
				DeserializeFieldVersionSafe(br);
			}
		}
		catch (Exception exc)
		{
			result = false;
			Error.AddError(exc.Message);
		}
		return result;
	}
	/// <summary>
	/// Reads both keys and the end position, then tries the first key and, if that fails, the
	/// second. When neither has a reader, the error is logged and the reader moves to the end
	/// position, skipping a field this class no longer has. A known field is read by its delegate,
	/// and the end position is not used.
	/// </summary>
	void DeserializeFieldVersionSafe(GBufferReader br)
	{
		string _hashName = "";
		string _fieldName = "";
		int	_finishPosition = 0;
		_hashName = br.ReadString();
		_fieldName = br.ReadString();
		_finishPosition = br.ReadInt32();
		if (ReadField.ContainsKey(_hashName))
		{
			ReadField[_hashName](br, this);
		}
		else
		{
			Error.AddError("DeserializeBinVersionSafe: HashID MagicStudyRoom." + _fieldName + " not found. Try load by hashName...");
			if (ReadField.ContainsKey(_fieldName))
			{
				ReadField[_fieldName](br, this);
			}
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashName MagicStudyRoom." + _fieldName + " not found. Goto next field.");
				br.Position = _finishPosition;
			}
		}
	}
	public override void DeserializeFromBinFileVersionSafeZip(string fileName)
	{
		if (File.Exists(fileName))
		{
			byte[] sourceList = File.ReadAllBytes(fileName);
			DeserializeBinVersionSafe(Utils.DecompressData(sourceList));
		}
	}
	public override void DeserializeFromBinFileVersionSafe(string fileName)
	{
		if (File.Exists(fileName))
		{
			DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}
	}
	public override void DeserializeBinVersionSafe(byte[] data)
	{
		// The class name is skipped here; nested objects have theirs read by the ReadField
		// delegates just before ClassCreator.Create.
		using (GBufferReader br = new GBufferReader(data))
		{
			br.ReadString();
			DeserializeBinVersionSafe(br);
		}
	}
	public override void DeserializeBinVersionSafeZip(byte[] data)
	{
		byte[] sourceList = Utils.DecompressData(data);
		using (GBufferReader br = new GBufferReader(sourceList))
		{
			br.ReadString();
			DeserializeBinVersionSafe(br);
		}
	}
	public static MagicStudyRoom DeserializeObjectVersionSafe(byte[] data)
	{
		using (GBufferReader br = new GBufferReader(data))
		{
			br.ReadString();
			return DeserializeObjectVersionSafe(br);
		}
	}
	/// <summary>
	/// A failed read is only logged inside DeserializeBinVersionSafe, so the partly filled room is
	/// still returned.
	/// </summary>
	public static MagicStudyRoom DeserializeObjectVersionSafe(GBufferReader br)
	{
		var obj = new MagicStudyRoom();
		obj.DeserializeBinVersionSafe(br);
		return obj;
	}
	/// <summary>
	/// Counts into pc the items Save will write, so progress can be scaled before saving. Each
	/// field written as a reference counts one, nested objects count through their own CalcMaxSize,
	/// and the list counts its header, Count, one per element and its closing item. Objects are
	/// marked in pc.ObjSet by GetHashCode, so a shared one is counted in full once. A static Type,
	/// UpgradeLevel 0, no Coordinate and one static spell total 1+1+2+1+1+1 = 7.
	/// </summary>
	public override void CalcMaxSize(ProgressCalc pc)
	{
		pc.MaxValue += 1;
		if (Type != null)
		{
			if (Type.RoomType_ObjectID != 0)
			{
				pc.IncMax(1);
			}
			else if (!pc.ObjSet.Contains(Type.GetHashCode()))
			{
				pc.ObjSet.Add(Type.GetHashCode());
				Type.CalcMaxSize(pc);
			}
			else
			{
				pc.IncMax(1);
			}
		}
		if (UpgradeLevel != 0)
		{
			pc.IncMax(1);
		}
		if (Coordinate != null)
		{
			if (Coordinate.DoubleInt_ObjectID != 0)
			{
				pc.IncMax(1);
			}
			else if (!pc.ObjSet.Contains(Coordinate.GetHashCode()))
			{
				pc.ObjSet.Add(Coordinate.GetHashCode());
				Coordinate.CalcMaxSize(pc);
			}
			else
			{
				pc.IncMax(1);
			}
		}
		if (UnlockedComboSpells != null)
		{
			pc.IncMax(1);
			pc.IncMax(1);
			for (int i=0; i < UnlockedComboSpells.Count; i++)
			{
				if (UnlockedComboSpells[i] != null)
				{
					if (UnlockedComboSpells[i].ComboSpellType_ObjectID != 0)
					{
						pc.IncMax(1);
					}
					else if (!pc.ObjSet.Contains(UnlockedComboSpells[i].GetHashCode()))
					{
						pc.ObjSet.Add(UnlockedComboSpells[i].GetHashCode());
						UnlockedComboSpells[i].CalcMaxSize(pc);
					}
					else
					{
						pc.IncMax(1);
					}
				}
				else
				{
					pc.IncMax(1);
				}
			}
			pc.IncMax(1);
		}
		pc.MaxValue += 1;
	}
	/// <summary>
	/// Runs CalcMaxSize first when prg is given, builds the item stream in memory and writes the
	/// file in one call. SaveStr below hands the file name to FileStringSaver instead. Both use
	/// "MagicStudyRoom" as the root name and this room's GetHashCode as its hash.
	/// </summary>
	public override void Save(string fileName, ProgressCalc prg = null)
	{
		if (prg != null) CalcMaxSize(prg);
		byte[] fileData=null;
		using (FileStringSaver FSaver = new FileStringSaver(prg))
		{
			Save(FSaver, "MagicStudyRoom","5F6F6B3DE403BF10", ((uint)GetHashCode()).ToString());
			fileData=FSaver.ToArray();
		}
		File.WriteAllBytes(fileName, fileData);
	}
	public override void SaveStr(string fileName, ProgressCalc prg = null)
	{
		if (prg != null) CalcMaxSize(prg);
		using (FileStringSaver FSaver = new FileStringSaver(fileName, prg))
		{
			Save(FSaver, "MagicStudyRoom","5F6F6B3DE403BF10", ((uint)GetHashCode()).ToString());
		}
	}
	/// <summary>
	/// Writes an 'O' item opening this object, items for its fields and an 'E' item closing it. An
	/// object field becomes one of three things: a 'P' item with a StaticID for a registered static
	/// object, a nested 'O' to 'E' block the first time fs.ObjSet meets the object, or a 'P' item
	/// carrying only its hash after that. Load resolves all three.
	/// </summary>
	public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
	{
		if (objID != "")
		{
			fs.Write(new FSItem('O'){ Name = objName, FieldType = "Class", ClassID="5F6F6B3DE403BF10", FieldID = objID, KeyValue = key, Hash = objHash});
		}
		else
		{
			fs.Write(new FSItem('O'){ Name = objName, KeyValue = key, Hash = objHash});
		}
		if (Type != null)
		{
			if (Type.RoomType_ObjectID != 0)
			{
				fs.Write(new FSItem('P'){ Name = "Type", ClassID="2F6F555D8603684A", FieldType = "Class",  FieldID="0770C4CBE902D43F", StaticID = Type.RoomType_ObjectID.ToString()});
			}
			else if (!fs.ObjSet.Contains(Type.GetHashCode()))
			{
				fs.ObjSet.Add(Type.GetHashCode());
				Type.Save(fs, "Type", "0770C4CBE902D43F", ((uint)Type.GetHashCode()).ToString());
			}
			else
			{
				fs.Write(new FSItem('P'){ Name = "Type", Hash = ((uint)Type.GetHashCode()).ToString(), ClassID="2F6F555D8603684A", FieldType = "Class",  FieldID="0770C4CBE902D43F"});
			}
		}
		// An UpgradeLevel of 0 writes nothing, so loading such a file leaves the room's current
		// value in place.
		if (UpgradeLevel != 0)
		{
			fs.Write(new FSItem('P'){ Name = "UpgradeLevel", FieldType = "Int",  FieldID="1F70C4DCBC02D969", Value = UpgradeLevel.ToString()});
		}
		if (Coordinate != null)
		{
			if (Coordinate.DoubleInt_ObjectID != 0)
			{
				fs.Write(new FSItem('P'){ Name = "Coordinate", ClassID="57ABD5254504B276", FieldType = "Class",  FieldID="67ABD469C704ACCB", StaticID = Coordinate.DoubleInt_ObjectID.ToString()});
			}
			else if (!fs.ObjSet.Contains(Coordinate.GetHashCode()))
			{
				fs.ObjSet.Add(Coordinate.GetHashCode());
				Coordinate.Save(fs, "Coordinate", "67ABD469C704ACCB", ((uint)Coordinate.GetHashCode()).ToString());
			}
			else
			{
				fs.Write(new FSItem('P'){ Name = "Coordinate", Hash = ((uint)Coordinate.GetHashCode()).ToString(), ClassID="57ABD5254504B276", FieldType = "Class",  FieldID="67ABD469C704ACCB"});
			}
		}
		if (UnlockedComboSpells != null)
		{
			// The list forms its own block: an 'O' header, a Count item, one item per element
			// named by index (a null element becomes a 'P' with value "null"), and a closing 'E'
			// with the list's FieldID that Load uses to find the end.
			fs.Write(new FSItem('O'){ Name = "UnlockedComboSpells", FieldID="1F6F6B4CAB03C1DE", ListType = "List", FieldType = "Class",  ClassID="2F27615B5C033968", Hash = ((uint)UnlockedComboSpells.GetHashCode()).ToString()});
			fs.Write(new FSItem('P'){ Name = "Count", FieldType = "Int", Value=UnlockedComboSpells.Count.ToString()});
			for (int i=0; i < UnlockedComboSpells.Count; i++)
			{
				if (UnlockedComboSpells[i] != null)
				{
					if (UnlockedComboSpells[i].ComboSpellType_ObjectID != 0)
					{
						fs.Write(new FSItem('P'){ Name = "UnlockedComboSpells["+i+"]", StaticID = UnlockedComboSpells[i].ComboSpellType_ObjectID.ToString()});
					}
					else if (!fs.ObjSet.Contains(UnlockedComboSpells[i].GetHashCode()))
					{
						fs.ObjSet.Add(UnlockedComboSpells[i].GetHashCode());
						// Elements are saved with an empty objID, so their header carries no
						// ClassID or FieldID, and Load's list loop resolves them through StaticID,
						// Hash and Mode alone.
						UnlockedComboSpells[i].Save(fs, "UnlockedComboSpells[" + i + "]", "", ((uint)UnlockedComboSpells[i].GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P'){ Name = "UnlockedComboSpells["+i+"]", Hash = ((uint)UnlockedComboSpells[i].GetHashCode()).ToString()});
					}
				}
				else
				{
					fs.Write(new FSItem('P'){ Name = "UnlockedComboSpells["+i+"]", Value = "null"});
				}
			}
			fs.Write(new FSItem('E'){ Name = "UnlockedComboSpells", FieldID="1F6F6B4CAB03C1DE"});
		}
		fs.Write(new FSItem('E'){ Name = objName, FieldID = objID});
	}
	public override void Load(string fileName, ProgressCalc prg = null)
	{
		// A missing file leaves the room unchanged. This overload reads the whole file into
		// memory, while LoadStr lets FileStringLoader open it by name.
		if (File.Exists(fileName))
		{
			byte[] fileData = File.ReadAllBytes(fileName);
			using (FileStringLoader FLoader = new FileStringLoader(fileData, prg))
			{
				Load(FLoader);
			}
		}
	}
	public override void LoadStr(string fileName, ProgressCalc prg = null)
	{
		if (File.Exists(fileName))
		{
			using (FileStringLoader FLoader = new FileStringLoader(fileName, prg))
			{
				Load(FLoader);
			}
		}
	}
	/// <summary>
	/// Reads items until this object's closing 'E' or the end of the file and dispatches on
	/// FieldID, so fields may arrive in any order and unknown ones fall through the switch. Fields
	/// with no item, such as an UpgradeLevel of 0, keep their current values.
	/// </summary>
	public override void Load(FileStringLoader sr)
	{
		while (!sr.EndFile)
		{
			FSItem item = sr.Read();
			if (item.Mode == 'E') break;
			switch (item.FieldID)
			{
			// An object field is resolved in this order: a StaticID found in
			// ClassCreator.StaticObjects, then a hash already registered in sr, then a new object
			// for an 'O' item only. The new object is registered under its hash before its own
			// Load so that later back references reach it. A 'P' item whose hash is not yet known
			// leaves Type null.
			case "0770C4CBE902D43F": {
				FSItem temp = item;
				if (item.FieldType == "Class" && item.ClassID == "2F6F555D8603684A")
				{
					if (temp.Mode == 'E' && temp.FieldID == "0770C4CBE902D43F") continue;
					long _staticID=0;
					uint _pointerID=0;
					RoomType _obj = null;
					if (!string.IsNullOrEmpty(temp.StaticID) && temp.StaticID != "0")
					{
						long.TryParse(temp.StaticID, out _staticID);
					}
					if (_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticID))
					{
						_obj = (RoomType)ClassCreator.StaticObjects[_staticID];
					}
					else
					{
						if (!string.IsNullOrEmpty(temp.Hash) && temp.Hash != "0")
						{
							uint.TryParse(temp.Hash, out _pointerID);
						}
						if (_pointerID != 0 && sr.Exists(_pointerID))
						{
							_obj = (RoomType)sr.Objects[_pointerID];
						}
						else if (temp.Mode != 'P')
						{
							_obj = new RoomType();
							if (_pointerID != 0)
							{
								sr.Objects[_pointerID] = _obj;
							}
							_obj.Load(sr);
						}
					}
					Type = _obj;
					continue;
				}
				// When FieldType or ClassID do not match, items are read and discarded up to the
				// 'E' item carrying this FieldID, or up to the end of the file.
				if (temp.Mode != 'E' || (temp.Mode == 'E' && temp.FieldID != "0770C4CBE902D43F"))
				{
					do 
					{
						temp = sr.Read();
						if (temp.Mode == 'E' && temp.FieldID == "0770C4CBE902D43F")
						{
							break;
						}
					}
					while (!sr.EndFile);
				}
				continue;
				}
			// An Int item sets UpgradeLevel through AsInt; an item of any other type is skipped
			// the same way as a mismatched class field.
			case "1F70C4DCBC02D969": {
				FSItem temp = item;
				if (item.FieldType == "Int")
				{
					if (temp.Mode == 'E' && temp.FieldID == "1F70C4DCBC02D969") continue;
					UpgradeLevel = temp.AsInt();
					continue;
				}
				if (temp.Mode != 'E' || (temp.Mode == 'E' && temp.FieldID != "1F70C4DCBC02D969"))
				{
					do 
					{
						temp = sr.Read();
						if (temp.Mode == 'E' && temp.FieldID == "1F70C4DCBC02D969")
						{
							break;
						}
					}
					while (!sr.EndFile);
				}
				continue;
				}
			case "67ABD469C704ACCB": {
				FSItem temp = item;
				if (item.FieldType == "Class" && item.ClassID == "57ABD5254504B276")
				{
					if (temp.Mode == 'E' && temp.FieldID == "67ABD469C704ACCB") continue;
					long _staticID=0;
					uint _pointerID=0;
					DoubleInt _obj = null;
					if (!string.IsNullOrEmpty(temp.StaticID) && temp.StaticID != "0")
					{
						long.TryParse(temp.StaticID, out _staticID);
					}
					if (_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticID))
					{
						_obj = (DoubleInt)ClassCreator.StaticObjects[_staticID];
					}
					else
					{
						if (!string.IsNullOrEmpty(temp.Hash) && temp.Hash != "0")
						{
							uint.TryParse(temp.Hash, out _pointerID);
						}
						if (_pointerID != 0 && sr.Exists(_pointerID))
						{
							_obj = (DoubleInt)sr.Objects[_pointerID];
						}
						else if (temp.Mode != 'P')
						{
							_obj = new DoubleInt();
							if (_pointerID != 0)
							{
								sr.Objects[_pointerID] = _obj;
							}
							_obj.Load(sr);
						}
					}
					Coordinate = _obj;
					continue;
				}
				if (temp.Mode != 'E' || (temp.Mode == 'E' && temp.FieldID != "67ABD469C704ACCB"))
				{
					do 
					{
						temp = sr.Read();
						if (temp.Mode == 'E' && temp.FieldID == "67ABD469C704ACCB")
						{
							break;
						}
					}
					while (!sr.EndFile);
				}
				continue;
				}
			case "1F6F6B4CAB03C1DE": {
				FSItem temp = item;
				// The item after the list header is its Count. Each following element item is
				// resolved the same way as Type. A "null" element has no StaticID or Hash and mode
				// 'P', so its slot stays null.
				if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "2F27615B5C033968")
				{
					temp = sr.Read();
					int _count = 0;
					int _i=0;
					int.TryParse(temp.Value, out _count);
					// Pre-sizing with nulls lets each index be assigned directly, and any slots
					// still unfilled when the closing item arrives early remain null.
					UnlockedComboSpells = new List<ComboSpellType>(new ComboSpellType[_count]);
					for (_i=0; _i<_count; _i++)
					{
						temp = sr.Read();
						if (temp.Mode == 'E' && temp.FieldID == "1F6F6B4CAB03C1DE")
						{
							break;
						}
							long _staticID=0;
							uint _pointerID=0;
							ComboSpellType _obj = null;
							if (!string.IsNullOrEmpty(temp.StaticID) && temp.StaticID != "0")
							{
								long.TryParse(temp.StaticID, out _staticID);
							}
							if (_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticID))
							{
								_obj = (ComboSpellType)ClassCreator.StaticObjects[_staticID];
							}
							else
							{
								if (!string.IsNullOrEmpty(temp.Hash) && temp.Hash != "0")
								{
									uint.TryParse(temp.Hash, out _pointerID);
								}
								if (_pointerID != 0 && sr.Exists(_pointerID))
								{
									_obj = (ComboSpellType)sr.Objects[_pointerID];
								}
								else if (temp.Mode != 'P')
								{
									_obj = new ComboSpellType();
									if (_pointerID != 0)
									{
										sr.Objects[_pointerID] = _obj;
									}
									_obj.Load(sr);
								}
							}
							UnlockedComboSpells[_i] = _obj;
					}
				}
				// After the elements, reading continues to the list's own closing 'E', so the
				// outer loop resumes at this room's next field.
				if (temp.Mode != 'E' || (temp.Mode == 'E' && temp.FieldID != "1F6F6B4CAB03C1DE"))
				{
					do 
					{
						temp = sr.Read();
						if (temp.Mode == 'E' && temp.FieldID == "1F6F6B4CAB03C1DE")
						{
							break;
						}
					}
					while (!sr.EndFile);
				}
				break;
				}
			}
		}
	}
	/// <summary>
	/// Parses the text and applies its "MagicStudyRoom" object as an overlay when that object has
	/// fields. The parsed root is freed whether or not this succeeds, and any exception is passed
	/// on to the caller.
	/// </summary>
	public override void LoadMod(string data)
	{
		using (GStringReader FLoader = new GStringReader(data))
		{
			if (FLoader.RootObject != null)
			{
			var rootItem = FLoader.RootObject.ReadObject("MagicStudyRoom");
			try 
			{
				if (rootItem != null && rootItem.Fields != null && rootItem.Fields.Count > 0)
				{
					LoadMod(rootItem);
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				FLoader.RootObject.Free();
			}
			}
		}
	}
	/// <summary>
	/// Overlay: only fields present in sr change. An object field with a ValueID is replaced by the
	/// static object of that ID from ClassCreator.AllStaticObjects, and a zero or unknown ID
	/// changes nothing. Without a ValueID, the existing object is modified in place through its own
	/// LoadMod.
	/// </summary>
	public override void LoadMod(ReadItem sr)
	{
		if (sr == null) return;
		long _staticID=0;
		ReadItem _item = null;
		ReadItem _ItemList = null;
		if (sr.Exists("Type"))
		{
			_item = sr.ReadObject("Type");
			if (_item != null)
			{
				if (_item.Exists("ValueID"))
				{
					_staticID = _item.ReadInt64("ValueID");
					if (_staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(_staticID))
					{
						Type = (RoomType)ClassCreator.AllStaticObjects[_staticID];
					}
				}
				else
				{
					Type.LoadMod(_item);
				}
			}
		}
		// UpgradeLevel changes only when its key is present.
		if (sr.Exists("UpgradeLevel"))
		UpgradeLevel = sr.ReadInt32("UpgradeLevel");
		if (sr.Exists("Coordinate"))
		{
			_item = sr.ReadObject("Coordinate");
			if (_item != null)
			{
				if (_item.Exists("ValueID"))
				{
					_staticID = _item.ReadInt64("ValueID");
					if (_staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(_staticID))
				{
					Coordinate = (DoubleInt)ClassCreator.AllStaticObjects[_staticID];
				}
				}
				else
				{
					Coordinate.LoadMod(_item);
				}
			}
		}
		// Listed spells are matched by StaticObjectID against the spells already in the list, and
		// a match is modified in place. An unmatched ID adds a new spell and registers it in both
		// ClassCreator.StaticObjects and AllStaticObjects under that ID. Entries without an ID, or
		// with ID 0, are ignored.
		_ItemList = sr.ReadObject("UnlockedComboSpells");
		if (_ItemList != null)
		{
				foreach (var kvItem in _ItemList.Fields)
				{
					long _objectID = 0;
					if (kvItem.Value.Exists("StaticObjectID"))
					{
						_objectID = kvItem.Value.ReadInt64("StaticObjectID");
					}
					if (_objectID != 0)
					{
					ComboSpellType _obj = null;
					        foreach (var itemObj in UnlockedComboSpells)
					        {
					            if (itemObj.Static_ObjectID == _objectID)
					            {
					                _obj = itemObj;
					                break;
					            }
					        }
					if (_obj != null)
					{
						_obj.LoadMod(kvItem.Value);
					}
					else if (sr.Exists("UnlockedComboSpells"))
					{
						_obj = new ComboSpellType();
						_obj.LoadMod(kvItem.Value);
						UnlockedComboSpells.Add(_obj);
						if (kvItem.Value.Exists("StaticObjectID"))
						{
							_obj.ComboSpellType_ObjectID = kvItem.Value.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[_obj.ComboSpellType_ObjectID] = _obj;
							ClassCreator.AllStaticObjects[_obj.ComboSpellType_ObjectID] = _obj;
						}
					}
				}
		}
		}
	}
	public override void InitMod(string data)
	{
		// Same parsing and cleanup as LoadMod(string), but the found object is applied through
		// InitMod.
		using (GStringReader FLoader = new GStringReader(data))
		{
			if (FLoader.RootObject != null)
			{
			var rootItem = FLoader.RootObject.ReadObject("MagicStudyRoom");
			try 
			{
				if (rootItem != null && rootItem.Fields != null && rootItem.Fields.Count > 0)
				{
					InitMod(rootItem);
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				FLoader.RootObject.Free();
			}
			}
		}
	}
	/// <summary>
	/// Narrower than LoadMod. Type and Coordinate change only by ValueID lookup, and UpgradeLevel
	/// is not read. Listed spells only update spells already in the list through their InitMod;
	/// nothing is added or registered.
	/// </summary>
	public override void InitMod(ReadItem sr)
	{
		if (sr == null) return;
		long _staticID=0;
		ReadItem _item = null;
		ReadItem _ItemList = null;
		if (sr.Exists("Type"))
		{
			_item = sr.ReadObject("Type");
			if (_item != null)
			{
				if (_item.Exists("ValueID"))
				{
					_staticID = _item.ReadInt64("ValueID");
					if (_staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(_staticID))
					{
						Type = (RoomType)ClassCreator.AllStaticObjects[_staticID];
					}
				}
			}
		}
		if (sr.Exists("Coordinate"))
		{
			_item = sr.ReadObject("Coordinate");
			if (_item != null)
			{
				if (_item.Exists("ValueID"))
				{
					_staticID = _item.ReadInt64("ValueID");
					if (_staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(_staticID))
					{
						Coordinate = (DoubleInt)ClassCreator.AllStaticObjects[_staticID];
					}
				}
			}
		}
		_ItemList = sr.ReadObject("UnlockedComboSpells");
		if (_ItemList != null)
		{
				foreach (var kvItem in _ItemList.Fields)
				{
					long _objectID = 0;
					if (kvItem.Value.Exists("StaticObjectID"))
					{
						_objectID = kvItem.Value.ReadInt64("StaticObjectID");
					}
					if (_objectID != 0)
					{
					ComboSpellType _obj = null;
					        foreach (var itemObj in UnlockedComboSpells)
					        {
					            if (itemObj.Static_ObjectID == _objectID)
					            {
					                _obj = itemObj;
					                break;
					            }
					        }
					if (_obj != null)
					{
						_obj.InitMod(kvItem.Value);
					}
				}
		}
		}
	}
	/// <summary>
	/// An empty tag_name falls back to "MagicStudyRoom", which is also the tag Deserialize uses by
	/// default.
	/// </summary>
	public override string Serialize(string tag_name)
	{
		if (tag_name == "")
		{ 
			tag_name = "MagicStudyRoom";
		}
		using (GStringWriter sw = new GStringWriter())
		{
			Serialize(sw, tag_name);
			return sw.ToString();
		} 
	}
	/// <summary>
	/// Writes a tagged object starting with a fixed ClassID that Deserialize checks. Each object
	/// field is written as .ObjectID for a registered static object. Otherwise it is written as
	/// .Hash, followed by the object's own tagged block the first time sw.ObjSet sees that hash.
	/// UpgradeLevel is always written.
	/// </summary>
	public override void Serialize(GStringWriter sw, string tag_name)
	{
		if (tag_name == "")
		{ 
			tag_name = "MagicStudyRoom";
		}
		if (sw == null)
		{
			sw = new GStringWriter();
		}
		sw.WriteObject(tag_name);
		sw.WriteField("ClassID", 6876833069580664592);
		if (Type != null)
		{
			if (Type.RoomType_ObjectID != 0)
			{
				sw.WriteField("Type.ObjectID", Type.RoomType_ObjectID);
			}
			else
			{
				sw.WriteField("Type.Hash", Type.GetHashCode());
				if (!sw.ObjSet.Contains(Type.GetHashCode()))
				{
					Type.Serialize(sw, "Type");
					sw.ObjSet.Add(Type.GetHashCode());
				}
			}
		}
		sw.WriteField("UpgradeLevel", UpgradeLevel);
		if (Coordinate != null)
		{
			if (Coordinate.DoubleInt_ObjectID != 0)
			{
				sw.WriteField("Coordinate.ObjectID", Coordinate.DoubleInt_ObjectID);
			}
			else
			{
				sw.WriteField("Coordinate.Hash", Coordinate.GetHashCode());
				if (!sw.ObjSet.Contains(Coordinate.GetHashCode()))
				{
					Coordinate.Serialize(sw, "Coordinate");
					sw.ObjSet.Add(Coordinate.GetHashCode());
				}
			}
		}
		if (UnlockedComboSpells != null)
		{
			// Null elements write nothing, but their index is still included in Count, so
			// Deserialize restores them as null at the same position. For example, Count 3 with
			// entries for indexes 0 and 2 rebuilds [a, null, b].
			sw.WriteObject("UnlockedComboSpells");
			sw.WriteField("Count", UnlockedComboSpells.Count);
			for (int i=0; i < UnlockedComboSpells.Count; i++)
			{
				if (UnlockedComboSpells[i] != null)
				{
					if (UnlockedComboSpells[i].ComboSpellType_ObjectID != 0)
					{
						sw.WriteField("UnlockedComboSpells["+i+"].ObjectID", UnlockedComboSpells[i].ComboSpellType_ObjectID);
					}
					else
					{
						sw.WriteField("UnlockedComboSpells["+i+"].Hash", UnlockedComboSpells[i].GetHashCode());
						if (!sw.ObjSet.Contains(UnlockedComboSpells[i].GetHashCode()))
						{
							UnlockedComboSpells[i].Serialize(sw, "UnlockedComboSpells[" + i + "]");
							sw.ObjSet.Add(UnlockedComboSpells[i].GetHashCode());
						}
					}
				}
			}
			sw.WriteEndObject("UnlockedComboSpells");
		}
		sw.WriteEndObject(tag_name);
	}
	/// <summary>
	/// Returns null when the text has no root or the tag has no fields. A new room is still
	/// returned when ClassID does not match; it then keeps its freshly constructed values.
	/// </summary>
	public static MagicStudyRoom Deserialize(string data, string tag_name, bool isStatic = false)
	{
		if (tag_name == "")
		{ 
			tag_name = "MagicStudyRoom";
		}
		using (GStringReader FLoader = new GStringReader(data))
		{
			if (FLoader.RootObject != null)
			{
				var rootItem = FLoader.RootObject.ReadObject(tag_name);
				try 
				{
					if (rootItem != null && rootItem.Fields != null && rootItem.Fields.Count > 0)
					{
						var result = new MagicStudyRoom();
						if (rootItem.ReadInt64("ClassID") == 6876833069580664592)
						{
							result.Deserialize(rootItem, isStatic);
						}
						return result;
					}
				}
				catch (Exception e)
				{
					throw e;
				}
				finally
				{
					FLoader.RootObject.Free();
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Resets Type and Coordinate to null and the list to empty before anything else, so a null sr
	/// still leaves the room cleared, with UpgradeLevel untouched. With isStatic and a
	/// StaticObjectID, the room takes that ID and is added to ClassCreator.AllStaticObjects unless
	/// the ID is already taken there.
	/// </summary>
	public override void Deserialize(ReadItem sr, bool isStatic = false)
	{
		Type = null;
		Coordinate = null;
		UnlockedComboSpells = new List<ComboSpellType>();
		if (sr == null) return;
		int _hash_value=0;
		long	_staticID=0;
		ReadItem _ItemList = null;
		if (sr.Exists("StaticObjectID") && isStatic)
		{
			MagicStudyRoom_ObjectID = sr.ReadInt64("StaticObjectID");
			if (MagicStudyRoom_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(MagicStudyRoom_ObjectID))
			{
				ClassCreator.AllStaticObjects[MagicStudyRoom_ObjectID] = this;
			}
		}
		// Resolution mirrors Serialize. An .ObjectID is looked up in ClassCreator.StaticObjects,
		// and an unknown ID leaves null. Otherwise a hash already in sr.StringReader returns the
		// shared object, or a new one is built from the nested block and registered under its hash
		// for later references.
		if (sr.Exists("Type.ObjectID"))
		{
			_staticID = sr.ReadInt64("Type.ObjectID");
			if (_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticID))
			{
				Type = (RoomType)ClassCreator.StaticObjects[_staticID];
			}
		}
		else if (sr.Exists("Type") || sr.Exists("Type.Hash"))
		{
			_hash_value = sr.ReadInt32("Type.Hash");
			if (_hash_value != 0 && sr.StringReader.Exists(_hash_value))
			{
				Type = (RoomType)sr.StringReader.Objects[_hash_value];
			}
			else
			{
				Type = new RoomType();
				var roomTypeItem = sr.ReadObject("Type");
				Type.Deserialize(roomTypeItem, isStatic);
				if (_hash_value != 0)
				{
					sr.StringReader.Objects[_hash_value] = Type;
				}
			}
		}
		// Read unconditionally, matching Serialize, which always writes UpgradeLevel.
		UpgradeLevel = sr.ReadInt32("UpgradeLevel");
		if (sr.Exists("Coordinate.ObjectID"))
		{
			_staticID = sr.ReadInt64("Coordinate.ObjectID");
			if (_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticID))
			{
				Coordinate = (DoubleInt)ClassCreator.StaticObjects[_staticID];
			}
		}
		else if (sr.Exists("Coordinate") || sr.Exists("Coordinate.Hash"))
		{
			_hash_value = sr.ReadInt32("Coordinate.Hash");
			if (_hash_value != 0 && sr.StringReader.Exists(_hash_value))
			{
				Coordinate = (DoubleInt)sr.StringReader.Objects[_hash_value];
			}
			else
			{
				Coordinate = new DoubleInt();
				var DoubleIntItem = sr.ReadObject("Coordinate");
				Coordinate.Deserialize(DoubleIntItem, isStatic);
				if (_hash_value != 0)
				{
					sr.StringReader.Objects[_hash_value] = Coordinate;
				}
			}
		}
		_ItemList = sr.ReadObject("UnlockedComboSpells");
		if (_ItemList != null)
		{
			int _count = _ItemList.ReadInt32("Count");
			// Pre-filled with Count nulls, so an index that has neither an .ObjectID nor a nested
			// entry stays null.
			UnlockedComboSpells = new List<ComboSpellType>(new ComboSpellType[_count]);
			for	(int _l = 0; _l<_count; _l++)
			{
				if (_ItemList.Exists("UnlockedComboSpells[" + _l + "].ObjectID"))
				{
					_staticID = _ItemList.ReadInt64("UnlockedComboSpells[" + _l + "].ObjectID");
					if (_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticID))
					{
						UnlockedComboSpells[_l]=(ComboSpellType)ClassCreator.StaticObjects[_staticID];
					}
				}
				else if (_ItemList.Exists("UnlockedComboSpells[" + _l + "]") || _ItemList.Exists("UnlockedComboSpells[" + _l + "].Hash"))
				{
					_hash_value = _ItemList.ReadInt32("UnlockedComboSpells[" + _l + "].Hash");
					if (_hash_value != 0 && _ItemList.StringReader.Exists(_hash_value))
					{
						UnlockedComboSpells[_l] = (ComboSpellType)_ItemList.StringReader.Objects[_hash_value];
					}
					else
					{
						UnlockedComboSpells[_l] = new ComboSpellType();
						var ComboSpellTypeItem = _ItemList.ReadObject("UnlockedComboSpells[" + _l + "]");
						UnlockedComboSpells[_l].Deserialize(ComboSpellTypeItem, isStatic);
						if (_hash_value != 0)
						{
							_ItemList.StringReader.Objects[_hash_value] = UnlockedComboSpells[_l];
						}
					}
				}
			}
		}
	}
}
}
