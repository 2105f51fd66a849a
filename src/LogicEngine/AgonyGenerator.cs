/*
 * Spawns hazard areas on a band of a hex map, moves them one column left each day, and saves or
 * restores that state in several formats. Init sets the column and row bounds, places a first area
 * at RightX and subscribes NewDay to the round's day event. On each day every owned area moves
 * toward LeftX, areas that reach it are destroyed, and Timer counts down to the next batch of new
 * areas. Areas, the four bounds and Timer are the state that the pack, binary, version-tolerant
 * binary, text-file and tagged-string serializers all write and read. The pack, both binary
 * readers and the tagged-string reader end by calling OnAfterDeserialize to subscribe again, while
 * Load and LoadMod do not.
 */
namespace LogicEngine
{
using System;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;
using System.Xml.Serialization;

//----------------------------------------
//Клас AgonyGenerator 

public class AgonyGenerator : AreaGenerator, IPackable, IClonable
{
	/// <summary>
	/// Static hook that the parameterless and copy constructors do not call, but the public default
	/// constructor does. It fires for every instance built through it, including the ones UnPack
	/// and the Deserialize helpers create before any field is filled in.
	/// </summary>
	public static Action<AgonyGenerator> OnObjectCreated;
	
	/// <summary>
	/// Index of this object's entry in the list being packed. It is only meaningful while Pack_ID
	/// matches the current pack pass.
	/// </summary>
	[NonSerialized]
	public int Pack_Num;
	/// <summary>
	/// Id of the last pack pass that wrote this object. Pack compares it with the pass id so that a
	/// second visit writes a reference and not a second copy.
	/// </summary>
	[NonSerialized]
	public long Pack_ID;

	/// <summary>
	/// Column threshold: OnAreaArrive destroys an area once its Coord.X is at or below this value.
	/// </summary>
	public int LeftX;
	/// <summary>
	/// Column where CreateNewAgony places every new area.
	/// </summary>
	public int RightX;
	/// <summary>
	/// Lower bound passed to DM.Random when CreateNewAgony picks the row of a new area.
	/// </summary>
	public int BottomY;
	/// <summary>
	/// Upper bound passed to DM.Random when CreateNewAgony picks the row of a new area.
	/// </summary>
	public int TopY;
	/// <summary>
	/// Number of NewDay calls left before the next spawn. NewDay decrements it and refills it when
	/// it reaches zero or below.
	/// </summary>
	public int Timer;
#region Public members

/// <summary>
/// Each call adds NewDay to the event once more, with no check. Calling Init on an object that a
/// reader has already subscribed makes NewDay run twice per day.
/// </summary>
public override void Subscribe()
{
	GameRoundState.OnStartNewDay += NewDay;
}

/// <summary>
/// The parameters arrive in the order top before bottom, but they are stored by name, so argument
/// order only matters at the call site. The spawn happens before Subscribe, so the first area
/// exists before any day tick can move it.
/// </summary>
public void Init(int leftX, int rightX, int topY, int bottomY)
{
	LeftX = leftX;
	RightX = rightX;
	BottomY = bottomY;
	TopY = topY;
	// The value DM.Random returns here is the number of days until the second spawn.
	Timer = DM.Random(1, 2);
	
	CreateNewAgony();

	Subscribe();
}

/// <summary>
/// Builds one area on the RightX column at a row chosen between BottomY and TopY. The area is
/// registered in this generator's Areas and in the map's Areas, so it is both drawn and later
/// moved.
/// </summary>
void CreateNewAgony()
{
	int posY = DM.Random(BottomY, TopY);
	Area area = new Area(GameData.Areas_Obj.Agony, HexUtils.GetCoordFromXY(RightX, posY));
	
	// Cells of the ring at distance 1 around the new area's centre. Each remaining cell becomes a
	// Danger of the area type's danger kind.
	List<HexCoord> coords = HexUtils.GetRing(area.Coord, 1);
	// RemoveAt(1) three times removes the entries that started at indexes 1, 2 and 3. For a
	// six-cell ring this keeps the first cell and the last two, so three cells remain.
	for (int i = 0; i < 3; i++)
	{
		coords.RemoveAt(1);
	}

	foreach (var coord in coords)
	{
		area.AddDanger(new Danger(area.Type.DangerType, area, coord));
	}
	
	// Adding to both lists is needed: NewDay walks only this generator's list, while the map list
	// is the one the map sees.
	Areas.Add(area);
	SM.Game.Map.Areas.Add(area);	
}

/// <summary>
/// Day handler that moves every owned area and then runs the spawn countdown. Areas spawned here
/// are added after the move loop, so they do not move until the next day.
/// </summary>
void NewDay()
{						
	// The loop runs backwards because OnAreaArrive can remove the current entry. If MoveTo calls
	// the callback immediately, removing index i leaves the indexes below i in place and no area
	// is skipped.
	for (int i = Areas.Count - 1; i >= 0; i--)
	{
		Area area = Areas[i];
		stVector2Int vec = HexUtils.GetXYFromCoord(area.Coord);
		// The target is one x step left of the current position in XY space. The lambda captures
		// the per-iteration local area, so each callback receives its own area.
		area.MoveTo(HexUtils.GetCoordFromXY(vec.x - 1, vec.y), () => OnAreaArrive(area));		
	}
	
	// Worked example: when Timer is 2, the first day leaves 1 and nothing spawns. The second day
	// leaves 0, Timer is refilled and DM.Random(1, 2) new areas are created.
	Timer--;
	if (Timer <= 0)
	{
		Timer = DM.Random(1, 2);
		int count = DM.Random(1, 2);
		for (int i = 0; i < count; i++)
		{
			CreateNewAgony();
		}
	}
}

/// <summary>
/// Completion callback for MoveTo. It compares the area's Coord.X with LeftX and, at or past the
/// edge, destroys the area and drops it from this generator's list.
/// </summary>
void OnAreaArrive(Area area)
{
	if (area.Coord.X <= LeftX)
	{
		area.DestroyArea();
		Areas.Remove(area);
	}
}

/// <summary>
/// Removes one NewDay handler. It must be paired with each Subscribe call, or the object keeps
/// reacting to days.
/// </summary>
public override void Unsubscribe()
{
	GameRoundState.OnStartNewDay -= NewDay;
}

/// <summary>
/// Restores the day subscription after loading, because loaded objects never go through Init.
/// </summary>
void OnAfterDeserialize()
{
	Subscribe();
}

public override string EditorObjectName { get; set; }

/// <summary>
/// Pack treats a nonzero value that is present in ClassCreator.StaticObjects as a shared static
/// object and writes only a reference to it.
/// </summary>
public override long Static_ObjectID
{
	get
	{
		return AgonyGenerator_ObjectID;
	}
}
#endregion
#region static
public long AgonyGenerator_ObjectID;
/// <summary>
/// Reader for one field in the version-tolerant binary format. It fills obj from br.
/// </summary>
private delegate void DReadAgonyGeneratorField(GBufferReader br, AgonyGenerator obj);
/// <summary>
/// Maps each field key to its reader. Every field is registered under two keys, a name-and-type
/// hash and a numeric hash pair, and both keys point to the same delegate.
/// </summary>
private static Dictionary<string, DReadAgonyGeneratorField> ReadField = new Dictionary<string, DReadAgonyGeneratorField>();
static AgonyGenerator()
{
	// Areas layout: a count, where -1 means a null list. Each entry then holds -1 for null, -2
	// followed by a static id, or an object hash followed by the object's body the first time that
	// hash appears.
	ReadField[Utils.GetHash("Areas", "List<Area>")] = ReadField[Utils.GetHash((long)5702723658247032199l, (long)6009944713301132909l)] = delegate(GBufferReader br, AgonyGenerator obj)
	{
		int objHash = 0;
		int len;
		len = br.ReadInt32(); if (len == -1) obj.Areas = null; else {obj.Areas = new List<Area>(); for (int Areas_i = 0; Areas_i < len; ++Areas_i) { objHash = br.ReadInt32(); 
// A static id that is zero or not registered gives a null entry and does not fail.
if (objHash == -1) {obj.Areas.Add(null);} else 
if (objHash == -2) 
{
	long static_id = br.ReadInt64();
	if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
	{
		obj.Areas.Add((Area) ClassCreator.StaticObjects[static_id]);
	}
	else obj.Areas.Add(null);
}
else
{
	// A hash that was already read reuses the same instance, so shared Area references stay shared
	// after loading.
	if (br.ContainReadObject(objHash)) obj.Areas.Add((Area)br.GetReadObject(objHash));
	else
	{
		Area value;
		// Unknown class names give null from the as cast. That null entry is still added, which
		// keeps the list indexes aligned.
		value = ClassCreator.Create(br.ReadString()) as Area;
		if (value != null)
		{
			// The object is registered before its body is read, so a back-reference inside that
			// body resolves to this instance.
			br.AddToReadObject(objHash, value);
			value.DeserializeBinVersionSafe(br);
		}
		obj.Areas.Add(value);
	}
}} }};
	ReadField[Utils.GetHash("LeftX", "int")] = ReadField[Utils.GetHash((long)8026794724872769059l, (long)1l)] = delegate(GBufferReader br, AgonyGenerator obj)
	{
obj.LeftX = br.ReadInt32();
	};
	ReadField[Utils.GetHash("RightX", "int")] = ReadField[Utils.GetHash((long)7450333988977463269l, (long)1l)] = delegate(GBufferReader br, AgonyGenerator obj)
	{
obj.RightX = br.ReadInt32();
	};
	ReadField[Utils.GetHash("BottomY", "int")] = ReadField[Utils.GetHash((long)8603255509589774759l, (long)1l)] = delegate(GBufferReader br, AgonyGenerator obj)
	{
obj.BottomY = br.ReadInt32();
	};
	ReadField[Utils.GetHash("TopY", "int")] = ReadField[Utils.GetHash((long)4568030258984735593l, (long)1l)] = delegate(GBufferReader br, AgonyGenerator obj)
	{
obj.TopY = br.ReadInt32();
	};
	ReadField[Utils.GetHash("Timer", "int")] = ReadField[Utils.GetHash((long)7450334039694988587l, (long)1l)] = delegate(GBufferReader br, AgonyGenerator obj)
	{
obj.Timer = br.ReadInt32();
	};
}
#endregion

/// <summary>
/// Only the static OnObjectCreated hook runs here. Fields keep their defaults until Init or a
/// reader sets them.
/// </summary>
public AgonyGenerator()
{
	if (OnObjectCreated != null)
		OnObjectCreated(this);
}

public override void GetFieldList(List<object> list, bool goInDeep = false)
{
	base.GetFieldList(list, false);
	
}

public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
{
	base.GetAbilityFieldList(list, goInDeep);
}

~AgonyGenerator()
{
}



/// <summary>
/// Shallow copy: Areas becomes the same list instance as obj.Areas, so later adds or removes show
/// up in both objects. A null obj leaves this object unchanged.
/// </summary>
public void CopyFrom(AgonyGenerator obj)
{	
	if (obj == null) return;
	Areas = obj.Areas;
	LeftX = obj.LeftX;
	RightX = obj.RightX;
	BottomY = obj.BottomY;
	TopY = obj.TopY;
	Timer = obj.Timer;
}


/// <summary>
/// Deep-ish copy. Areas registered as static objects are shared, other areas are copied with new
/// Area(area), and null entries stay null. The copy is not subscribed to the day event until
/// Subscribe is called.
/// </summary>
public AgonyGenerator(AgonyGenerator obj)
{	
	if (obj == null) return;
	if (obj.Areas != null)
	{
		Areas = new List<Area>();
		for (int Areas_i = 0; Areas_i < obj.Areas.Count; Areas_i++)
		{
			if (obj.Areas[Areas_i] != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Areas[Areas_i].Static_ObjectID))
					Areas.Add(obj.Areas[Areas_i]);
				else
					Areas.Add(new Area(obj.Areas[Areas_i]));
			}
			else Areas.Add(null);
		}
	}
	else Areas = null;
	LeftX = obj.LeftX;
	RightX = obj.RightX;
	BottomY = obj.BottomY;
	TopY = obj.TopY;
	Timer = obj.Timer;
}
/// <summary>
/// Zeroes the bounds and Timer before base.Clear resets the base state. It does not unsubscribe
/// from the day event.
/// </summary>
public override void Clear()
{
	LeftX = 0;
	RightX = 0;
	BottomY = 0;
	TopY = 0;
	Timer = 0;
	base.Clear();
}
/// <summary>
/// Clone, CloneObject and CloneParent all return the same copy-constructor result, typed for
/// different callers.
/// </summary>
public AgonyGenerator Clone()
{
	return new AgonyGenerator(this);
}
public object CloneObject()
{
	return new AgonyGenerator(this);
}
public AreaGenerator CloneParent()
{
	return new AgonyGenerator(this);
}

// Функции для сериализации в Pack   

public override List<Dictionary<string, object>> PackObject()
{
	// The pass id is the current tick count. It marks every object visited in this pass through
	// its Pack_ID.
	var packList = new List<Dictionary<string, object>>();
	long packID = DateTime.Now.Ticks;
	Pack(packList, packID);
	return packList;
}

/// <summary>
/// Returns a reference string of the form class name, '#', then a number, and appends this object's
/// dictionary to packList at most once per pass. For example, the first object packed gives
/// "AgonyGenerator#0" when Global.AddItem returns index 0.
/// </summary>
public override object Pack(List<Dictionary<string, object>> packList, long packID)
{
	string className = GetType().Name;
	// Registered static objects are never written out. They are referred to by their static id.
	if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
	{
		
		return (string)(className + "#" + Static_ObjectID);
	}
	else if (Pack_ID == packID)
	{
		// Already packed in this pass: return the earlier index so that shared or cyclic
		// references point to one entry.
		return (string)(className + "#" + Pack_Num);
	}
	var packObject = new Dictionary<string, object>();
	int packNum = Global.AddItem(packList, packObject);
	// Pack_ID and Pack_Num are set before Areas is packed, so an area that refers back here hits
	// the early return.
	Pack_ID = packID;
	Pack_Num = packNum;
	packObject["Pack_Num"] = packNum;
	if (Areas != null)
	{
		var Areas_list = new List<object>();
		foreach(Area Areas_val in Areas)
		{
			Areas_list.Add(Areas_val.Pack(packList, packID));
		}
		packObject["Areas"] =  Areas_list;
	}
	// Zero-valued ints are left out. UnPack leaves them at their default of 0, so the round trip
	// still holds.
	if (LeftX != 0)
	{
		packObject["LeftX"] = LeftX;
	}
	if (RightX != 0)
	{
		packObject["RightX"] = RightX;
	}
	if (BottomY != 0)
	{
		packObject["BottomY"] = BottomY;
	}
	if (TopY != 0)
	{
		packObject["TopY"] = TopY;
	}
	if (Timer != 0)
	{
		packObject["Timer"] = Timer;
	}
	return (string)(className + "#" + packNum);
}

/// <summary>
/// The root object is expected at index 0 of the list. A null or empty list, or a null first entry,
/// gives null.
/// </summary>
public static AgonyGenerator UnPackObject(List<Dictionary<string, object>> packList)
{
	if (packList != null && packList.Count > 0 && packList[0] != null)
	{
		Dictionary<int, object> objList = new Dictionary<int, object>();
		return (AgonyGenerator)UnPack(packList, 0, objList);
	}
	return null;
}

public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
{
	// An id with nonzero high 32 bits is a static object id and not a list index. Ids that are not
	// registered give null.
	if (id >> 32 != 0)
	{
		if (ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
		return null;
	}
	int packNum = (int)id;
	object result;
	// objList caches what was already rebuilt, so a repeated reference returns the same instance.
	if (objList.TryGetValue(packNum, out result))
	{
		return result;
	}
	if (packNum >= packList.Count)
	{
		return null;
	}
	var packObject = packList[packNum];
	var obj = new AgonyGenerator();
	// Cached before the fields are read, so a cycle that leads back here gets this object while it
	// is still being filled.
	objList[packNum] = obj;
	if (packObject.TryGetValue("Pack_Num", out result))
	{
		obj.Pack_Num = Convert.ToInt32(result);
	}if (packObject.TryGetValue("Areas", out result))
	{
		var Areas_list = (List<object>)result;
		obj.Areas = new List<Area>(Areas_list.Count);
		foreach(var Areas_item in Areas_list)
		{
			obj.Areas.Add((Area)ClassCreator.UnPack(Areas_item, packList, objList));
		}
	}	
	if (packObject.TryGetValue("LeftX", out result))
	{
		obj.LeftX = Convert.ToInt32(result);
	}
	if (packObject.TryGetValue("RightX", out result))
	{
		obj.RightX = Convert.ToInt32(result);
	}
	if (packObject.TryGetValue("BottomY", out result))
	{
		obj.BottomY = Convert.ToInt32(result);
	}
	if (packObject.TryGetValue("TopY", out result))
	{
		obj.TopY = Convert.ToInt32(result);
	}
	if (packObject.TryGetValue("Timer", out result))
	{
		obj.Timer = Convert.ToInt32(result);
	}
	// Reattaches the NewDay handler, as every other reader that ends with this call does.
	obj.OnAfterDeserialize();
	return obj;
}

// Функции для сериализации и десериализации в бинарный формат
public override void SerializeToBinFile(string fileName)
{
	File.WriteAllBytes(fileName, SerializeBin());
}

public override void SerializeToBinFileZip(string fileName)
{
	File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
}

/// <summary>
/// Returns the raw SerializeBin bytes with the class name first. SerializeBinZip compresses the
/// same bytes with Utils.CompressData.
/// </summary>
public override byte[] SerializeBin()
{
	using (var bw = new GBufferWriter())
	{
		SerializeBin(bw);
                var sourceBytes = bw.ToArray();
		return sourceBytes;
	}
}

public override byte[] SerializeBinZip()
{
	using (var bw = new GBufferWriter())
	{
		SerializeBin(bw);
        var sourceBytes = bw.ToArray();
		return Utils.CompressData(sourceBytes);
	}
}

/// <summary>
/// Fixed-order binary layout: class name, Areas, then LeftX, RightX, BottomY, TopY and Timer.
/// DeserializeBin(GBufferReader) must read these in the same order.
/// </summary>
public override void SerializeBin(GBufferWriter bw)
{
	bw.Write("AgonyGenerator"); // 0
	if (Areas == null)
	{
		 bw.Write(-1); 
	}
	else
	{
				// A Count of -1 marks a null list, so a real list of any size can be told apart
				// from null.
				bw.Write(Areas.Count);
		for (int Areas_i = 0; Areas_i < Areas.Count; Areas_i++)
		{
			if (Areas[Areas_i] != null)
			{
				// Static areas are written as -2 followed by their id, with no body. The reader
				// looks them up in ClassCreator.StaticObjects.
				if (Areas[Areas_i].Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(Areas[Areas_i].Static_ObjectID);
				}
				else
				{
					// Non-static areas are keyed by HashID. Only the first occurrence writes a
					// body, so a shared area is stored once and referred to by hash afterwards.
					int ID = Areas[Areas_i].HashID;
					bw.Write(ID);
					if (!bw.ContainSavedObject(ID))
					{
						bw.AddToSaveObject(ID);
						Areas[Areas_i].SerializeBin(bw);
					} // if save object
				} // if static object
			} // if Areas
			else bw.Write(-1);
		} // for Areas_i
	} // If _list == null
	bw.Write((int) LeftX); // LeftX
	bw.Write((int) RightX); // RightX
	bw.Write((int) BottomY); // BottomY
	bw.Write((int) TopY); // TopY
	bw.Write((int) Timer); // Timer
}

  // version save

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
	using (var bw = new GBufferWriter())
	{
		SerializeBinVersionSafe(bw);
		return bw.ToArray();
	}
}

public override byte[] SerializeBinVersionSafeZip()
{
	using (var bw = new GBufferWriter())
	{
		SerializeBinVersionSafe(bw);
        var sourceBytes = bw.ToArray();
        return Utils.CompressData(sourceBytes);
	}
}

/// <summary>
/// Each field is written as two keys, a placeholder int, the value, and then the placeholder is
/// overwritten with the position where the value ends. For example, with the placeholder at
/// position 40 and the value ending at 48, the reader can jump to 48 to skip that field.
/// </summary>
public override void SerializeBinVersionSafe(GBufferWriter bw)
{
	bw.Write("AgonyGenerator"); 
	// Field count that DeserializeBinVersionSafe loops over. It has to match the number of field
	// blocks written below.
	bw.Write(6); // number of fields
	int tempPosition;
	int curPosition;	
	bw.Write(Utils.GetHash((long)5702723658247032199l, (long)6009944713301132909l)); // Area; Areas
	bw.Write(Utils.GetHash("Areas", "List<Area>")); 
	// The slot's own position is written as a placeholder value. It is replaced once the field's
	// end is known.
	tempPosition = bw.Position;
	bw.Write(tempPosition);
	if (Areas == null)
	{
				bw.Write(-1); 
	}
	else
	{
				bw.Write(Areas.Count);
		for (int Areas_i = 0; Areas_i < Areas.Count; Areas_i++)
		{
			if (Areas[Areas_i] != null)
			{
				if (Areas[Areas_i].Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(Areas[Areas_i].Static_ObjectID);
				}
				else
				{
					int ID = Areas[Areas_i].HashID;
					bw.Write(ID);
					if (!bw.ContainSavedObject(ID))
					{
						bw.AddToSaveObject(ID);
						Areas[Areas_i].SerializeBinVersionSafe(bw);
					} // if save object
				} // if static object		
			} // if Areas
			else bw.Write(-1);
		} // for Areas_i
	} // If _list == null
	curPosition = bw.Position;
	// Seek back, patch in the end position, and return to the end, so that writing continues after
	// the field.
	bw.Position = tempPosition;
	bw.Write(curPosition);
	bw.Position = curPosition;
	bw.Write(Utils.GetHash((long)8026794724872769059l, (long)1l)); // Int; LeftX
	bw.Write(Utils.GetHash("LeftX", "int")); 
	tempPosition = bw.Position;
	bw.Write(tempPosition);
	bw.Write((int) LeftX);
	curPosition = bw.Position;
	bw.Position = tempPosition;
	bw.Write(curPosition);
	bw.Position = curPosition;
	bw.Write(Utils.GetHash((long)7450333988977463269l, (long)1l)); // Int; RightX
	bw.Write(Utils.GetHash("RightX", "int")); 
	tempPosition = bw.Position;
	bw.Write(tempPosition);
	bw.Write((int) RightX);
	curPosition = bw.Position;
	bw.Position = tempPosition;
	bw.Write(curPosition);
	bw.Position = curPosition;
	bw.Write(Utils.GetHash((long)8603255509589774759l, (long)1l)); // Int; BottomY
	bw.Write(Utils.GetHash("BottomY", "int")); 
	tempPosition = bw.Position;
	bw.Write(tempPosition);
	bw.Write((int) BottomY);
	curPosition = bw.Position;
	bw.Position = tempPosition;
	bw.Write(curPosition);
	bw.Position = curPosition;
	bw.Write(Utils.GetHash((long)4568030258984735593l, (long)1l)); // Int; TopY
	bw.Write(Utils.GetHash("TopY", "int")); 
	tempPosition = bw.Position;
	bw.Write(tempPosition);
	bw.Write((int) TopY);
	curPosition = bw.Position;
	bw.Position = tempPosition;
	bw.Write(curPosition);
	bw.Position = curPosition;
	bw.Write(Utils.GetHash((long)7450334039694988587l, (long)1l)); // Int; Timer
	bw.Write(Utils.GetHash("Timer", "int")); 
	tempPosition = bw.Position;
	bw.Write(tempPosition);
	bw.Write((int) Timer);
	curPosition = bw.Position;
	bw.Position = tempPosition;
	bw.Write(curPosition);
	bw.Position = curPosition;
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

/// <summary>
/// Skips the class name that SerializeBin writes first, so that the reader overload starts at the
/// Areas count.
/// </summary>
public override void DeserializeBin(byte[] data)
{
	using (var br = new GBufferReader(data))
		{
			br.ReadString();
			DeserializeBin(br);
		}
}

public override void DeserializeBinZip(byte[] data)
{
	using (var br = new GBufferReader(Utils.DecompressData(data)))
		{
			br.ReadString();
			DeserializeBin(br);
		}
}

/// <summary>
/// Expects the reader to be positioned just after the class name. Reads Areas with the same -1, -2
/// and hash rules as the version-tolerant reader, then the five ints in the fixed write order.
/// </summary>
public override void DeserializeBin(GBufferReader br)
{
int objHash = 0;
int len;
  len = br.ReadInt32(); if (len == -1) Areas = null; else {Areas = new List<Area>(); for (int Areas_i = 0; Areas_i < len; ++Areas_i) { objHash = br.ReadInt32(); 
if (objHash == -1) {Areas.Add(null);} else 
if (objHash == -2) 
{
	long static_id = br.ReadInt64();
	if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
	{
		Areas.Add((Area) ClassCreator.StaticObjects[static_id]);
	}
	else Areas.Add(null);
}
else
{
	if (br.ContainReadObject(objHash)) Areas.Add((Area)br.GetReadObject(objHash));
	else
	{
		Area value;
		value = ClassCreator.Create(br.ReadString()) as Area;
		if (value != null)
		{
			// Registration before the body is read lets back-references inside that body resolve
			// to this instance.
			br.AddToReadObject(objHash, value);
			value.DeserializeBin(br);
		}
		Areas.Add(value);
	}
}} }LeftX = br.ReadInt32();
RightX = br.ReadInt32();
BottomY = br.ReadInt32();
TopY = br.ReadInt32();
Timer = br.ReadInt32();
// Subscribes the loaded object to the day event.
OnAfterDeserialize();
}

public static AgonyGenerator DeserializeObject(byte[] data)
{
	using (var br = new GBufferReader(data))
		{
			return DeserializeObject(br);
		}
}

/// <summary>
/// Expects the class name to have been consumed already, like the instance reader it calls.
/// </summary>
public static AgonyGenerator DeserializeObject(GBufferReader br)	
{
	var obj = new AgonyGenerator();
	obj.DeserializeBin(br);
	return obj;		
}

/// <summary>
/// Expects the reader at the field count. Any exception stops the field loop, is logged through
/// Error.AddError, and gives false. OnAfterDeserialize still runs, so even a partly read object is
/// subscribed.
/// </summary>
public override bool DeserializeBinVersionSafe(GBufferReader br)
{
	bool result = true;
	try
	{
		int fieldCount = br.ReadInt32();	
		for (int i = 0; i < fieldCount; i++)
		{
			DeserializeFieldVersionSafe(br);
		}
	}
	catch (Exception ex)
	{
		result = false;
		Error.AddError(ex.Message); 
	}
	OnAfterDeserialize();
	return result;
}


/// <summary>
/// Reads one field header, the two keys and the end position. It dispatches by the first key, then
/// by the second, and otherwise jumps to the end position so that unknown fields are skipped.
/// </summary>
void DeserializeFieldVersionSafe(GBufferReader br)
{
	string fieldHash = br.ReadString();
	string fieldType = br.ReadString();
	int fieldLen = br.ReadInt32();
	if (ReadField.ContainsKey(fieldHash))
	{
		ReadField[fieldHash](br, this);
	}
	else
	{
		Error.AddError("DeserializeBinVersionSafe: HashID AgonyGenerator." + fieldType + " not found. Try load by hashName..."); 
		
		if (ReadField.ContainsKey(fieldType))
		{
			ReadField[fieldType](br, this);
		}
		else
		{
			Error.AddError("DeserializeBinVersionSafe: HashName AgonyGenerator." + fieldType + " not found. Goto next field."); 		
			// fieldLen holds the absolute end position written by the back-patch, not a length, so
			// assigning it to Position lands on the next field.
			br.Position = fieldLen;
		}
	
	}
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
	using (var br = new GBufferReader(data))
		{
			DeserializeBinVersionSafe(br);
		}
}

public override void DeserializeBinVersionSafeZip(byte[] data)
{
	using (var br = new GBufferReader(Utils.DecompressData(data)))
		{
			DeserializeBinVersionSafe(br);
		}
}

public static AgonyGenerator DeserializeObjectVersionSafe(byte[] data)
{
	using (var br = new GBufferReader(data))
		{
			return DeserializeObjectVersionSafe(br);
		}
}

public static AgonyGenerator DeserializeObjectVersionSafe(GBufferReader br)	
{
	var obj = new AgonyGenerator();
	obj.DeserializeBinVersionSafe(br);
	return obj;		
}

// расчет размера памяти при записи
public override void CalcMaxSize(ProgressCalc pc)
{
	pc.MaxValue += 1; // for ClassID
	if (Areas != null)
	{
		pc.IncMax(1); // for Name Areas = List
		pc.IncMax(1); // MaxLen
		for (int Areas_i = 0; Areas_i < Areas.Count; Areas_i++)
		{
			if (Areas[Areas_i] != null)
			{
				if (Areas[Areas_i].Area_ObjectID != 0)
				{
					pc.IncMax(1);//static object ref
				}
				else if (!pc.ObjSet.Contains(Areas[Areas_i].GetHashCode()))
				{
					pc.ObjSet.Add(Areas[Areas_i].GetHashCode());
					Areas[Areas_i].CalcMaxSize(pc);
				}
				else pc.IncMax(1);
			} // if (Areas[Areas_i] != null)
			else pc.IncMax(1);
		} // for Areas_i
		pc.IncMax(1); // for End Object Areas
	} // if Areas
	if (LeftX != 0) pc.IncMax(1);
	if (RightX != 0) pc.IncMax(1);
	if (BottomY != 0) pc.IncMax(1);
	if (TopY != 0) pc.IncMax(1);
	if (Timer != 0) pc.IncMax(1);
	pc.MaxValue += 1; // for ClassEnd
}

// Сохранение в строковый файл    Save
	public override void Save(string fileName, ProgressCalc prg = null)
	{
		// Progress totals are computed first so that FileStringSaver can report against them while
		// writing.
		if (prg != null) CalcMaxSize(prg);
		byte[] array = null;
		using (var fs = new FileStringSaver(prg))
		{
			// The object is built fully in memory and written to disk in one step. SaveStr instead
			// gives the file name to FileStringSaver.
			Save(fs, "AgonyGenerator", "2F242353520798A9", ((uint)GetHashCode()).ToString(), "");
			array = fs.ToArray();
		}
		File.WriteAllBytes(fileName, array);
	}

	public override void SaveStr(string fileName, ProgressCalc prg = null)
	{
		if (prg != null) CalcMaxSize(prg);
		using (var fs = new FileStringSaver(fileName, prg))
		{
			Save(fs, "AgonyGenerator", "2F242353520798A9", ((uint)GetHashCode()).ToString(), "");
		}

	}

    /// <summary>
    /// Text layout: an 'O' item opens the object, 'P' items hold values, and 'E' items close the
    /// Areas list and the object. Zero ints are omitted, which Load tolerates because absent fields
    /// keep their current values.
    /// </summary>
    public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
	  {
		  if (objID != "") fs.Write(new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "2F242353520798A9", FieldID = objID, KeyValue = key, Hash = objHash});
else fs.Write(new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash});
		if (Areas != null)
		{
			// The Areas block begins with its Count, so Load can preallocate the list before
			// reading the entries.
			fs.Write(new FSItem('O') {Name = "Areas", FieldID = "4F2424F3EE07CD87", ListType = "List", FieldType = "Class", ClassID = "53679CDFEC0D066D", Hash = ((uint)Areas.GetHashCode()).ToString()});
			fs.Write(new FSItem('P') {Name = "Count", FieldType = "Int", Value = Areas.Count.ToString()});
			for (var Areas_i = 0; Areas_i < Areas.Count; Areas_i++)
			{
				if (Areas[Areas_i] != null)
	            {
	            	// Each entry is written as a static id, a full nested object on first sight, a
	            	// hash reference when it was seen before, or the value "null". These match
	            	// Load's static, hash and nested-object branches.
	            	if (Areas[Areas_i].Area_ObjectID != 0)
	            	{
						fs.Write(new FSItem('P') {Name = "Areas[" + Areas_i + "]", StaticID = Areas[Areas_i].Area_ObjectID.ToString()});
					}
					else if (!fs.ObjSet.Contains(Areas[Areas_i].GetHashCode()))
					{
						fs.ObjSet.Add(Areas[Areas_i].GetHashCode());
						Areas[Areas_i].Save(fs, "Areas[" + Areas_i + "]", "", ((uint)Areas[Areas_i].GetHashCode()).ToString(), "");
					}
					else fs.Write(new FSItem('P') {Name = "Areas[" + Areas_i + "]", Hash = ((uint)Areas[Areas_i].GetHashCode()).ToString()});
				} // if Areas[Areas_i]
				else fs.Write(new FSItem('P') {Name = "Areas[" + Areas_i + "]", Value = "null"});
			} // for Areas
		fs.Write(new FSItem('E') {Name = "Areas", FieldID = "4F2424F3EE07CD87"});
	} // Areas != null
	if (LeftX != 0) fs.Write(new FSItem('P') {Name = "LeftX", FieldType = "Int", FieldID = "6F64E74645054E23", Value = LeftX.ToString()});
	if (RightX != 0) fs.Write(new FSItem('P') {Name = "RightX", FieldType = "Int", FieldID = "6764E74A17054FE5", Value = RightX.ToString()});
	if (BottomY != 0) fs.Write(new FSItem('P') {Name = "BottomY", FieldType = "Int", FieldID = "7764E74DD10551A7", Value = BottomY.ToString()});
	if (TopY != 0) fs.Write(new FSItem('P') {Name = "TopY", FieldType = "Int", FieldID = "3F64E7516E055369", Value = TopY.ToString()});
	if (Timer != 0) fs.Write(new FSItem('P') {Name = "Timer", FieldType = "Int", FieldID = "6764E755E605552B", Value = Timer.ToString()});
		fs.Write(new FSItem('E') {Name = objName, FieldID = objID});
} // Save

	// Загрузка из файла
	public override void Load(string fileName, ProgressCalc prg = null)
	{
		if (File.Exists(fileName)) 
		using (var fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
			{
				Load(fs);
			}
	}

	public override void LoadStr(string fileName, ProgressCalc prg = null)
	{
		if (File.Exists(fileName)) 
		using (var fs = new FileStringLoader(fileName, prg))
			{
				Load(fs);
			}
	}

/// <summary>
/// Reads items until the 'E' that closes the current object or the end of the file. Items with an
/// unknown FieldID are ignored. It does not call OnAfterDeserialize, so the caller must Subscribe.
/// </summary>
public override void Load(FileStringLoader sr)
{
	while (!sr.EndFile)
	{
		var item = sr.Read();
		if (item.Mode == 'E') return; // end текущей структуры
		switch (item.FieldID)
		{
		case "4F2424F3EE07CD87":  // Area Areas
			{
				var itemKey = item;
	            // Only a list of Area objects is parsed. Any other shape falls through to the
	            // drain loop below, which skips the block.
	            if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "53679CDFEC0D066D")
	            {
					itemKey = sr.Read();
					int Areas_len;
					// A Count that cannot be parsed gives 0, so the list is empty and the drain
					// loop consumes the entries.
					int.TryParse(itemKey.Value, out Areas_len);
					// The list is filled with nulls first, so an entry that matches no branch
					// stays null at its index.
					Areas = new List<Area>(new Area[Areas_len]);
					for (int Areas_i = 0; Areas_i < Areas_len; Areas_i++)
					{	
						itemKey = sr.Read();
						// An early list end leaves the remaining preallocated slots null.
						if (itemKey.Mode == 'E' && itemKey.FieldID == "4F2424F3EE07CD87") break;
						long itemStaticID = 0;
						uint itemHash = 0;
						Area val = null;
						// A static id wins over a hash. Only when no registered static object
						// matches is the hash tried.
						if (!string.IsNullOrEmpty(itemKey.StaticID) && itemKey.StaticID != "0")
						{
							long.TryParse(itemKey.StaticID, out itemStaticID); 
						}
						if (itemStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(itemStaticID))
						{
							val = (Area) ClassCreator.StaticObjects[itemStaticID];
						}
						else
						{
							if (!string.IsNullOrEmpty(itemKey.Hash) && itemKey.Hash != "0")
							{
								uint.TryParse(itemKey.Hash, out itemHash);
							}
							if (itemHash != 0 && sr.Exists(itemHash))
							{
								val = (Area) sr.Objects[itemHash];
							}	
							else if (itemKey.Mode != 'P') 
							{
								val = new Area();
								// The new area is registered by hash before Load reads it, so
								// later references and cycles resolve to it.
								if (itemHash != 0) sr.Objects[itemHash] = val;
								val.Load(sr); // без Remove, уже съели Extent
							}
						}
						Areas[Areas_i] = val;
					} // for Areas_i
				} // if item
				// Drains items up to the Areas end marker, so the outer loop resumes after the
				// list even when fewer entries were read or the shape was skipped.
				while (true)
				{
					if (itemKey.Mode == 'E' && itemKey.FieldID == "4F2424F3EE07CD87") break;
					itemKey = sr.Read();
					if (itemKey.Mode == 'E' && itemKey.FieldID == "4F2424F3EE07CD87") break;
					if (sr.EndFile) break;
				};
			}
			break;
		// The same pattern holds for every int field: an Int item is applied directly, and any
		// other type is skipped up to that field's end marker.
		case "6F64E74645054E23":  // int LeftX
			{
				var itemLeftX = item;
				if (item.FieldType == "Int")
				{
					
				if (itemLeftX.Mode != 'E' || itemLeftX.FieldID != "6F64E74645054E23")
				{
				LeftX = itemLeftX.AsInt();
				}
				}
				else
				while (true)
				{
					if (itemLeftX.Mode == 'E' && itemLeftX.FieldID == "6F64E74645054E23") break;
					itemLeftX = sr.Read();
					if (itemLeftX.Mode == 'E' && itemLeftX.FieldID == "6F64E74645054E23") break;
					if (sr.EndFile) break;
				}
			}
			break;
		case "6764E74A17054FE5":  // int RightX
			{
				var itemRightX = item;
				if (item.FieldType == "Int")
				{
					
				if (itemRightX.Mode != 'E' || itemRightX.FieldID != "6764E74A17054FE5")
				{
				RightX = itemRightX.AsInt();
				}
				}
				else
				while (true)
				{
					if (itemRightX.Mode == 'E' && itemRightX.FieldID == "6764E74A17054FE5") break;
					itemRightX = sr.Read();
					if (itemRightX.Mode == 'E' && itemRightX.FieldID == "6764E74A17054FE5") break;
					if (sr.EndFile) break;
				}
			}
			break;
		case "7764E74DD10551A7":  // int BottomY
			{
				var itemBottomY = item;
				if (item.FieldType == "Int")
				{
					
				if (itemBottomY.Mode != 'E' || itemBottomY.FieldID != "7764E74DD10551A7")
				{
				BottomY = itemBottomY.AsInt();
				}
				}
				else
				while (true)
				{
					if (itemBottomY.Mode == 'E' && itemBottomY.FieldID == "7764E74DD10551A7") break;
					itemBottomY = sr.Read();
					if (itemBottomY.Mode == 'E' && itemBottomY.FieldID == "7764E74DD10551A7") break;
					if (sr.EndFile) break;
				}
			}
			break;
		case "3F64E7516E055369":  // int TopY
			{
				var itemTopY = item;
				if (item.FieldType == "Int")
				{
					
				if (itemTopY.Mode != 'E' || itemTopY.FieldID != "3F64E7516E055369")
				{
				TopY = itemTopY.AsInt();
				}
				}
				else
				while (true)
				{
					if (itemTopY.Mode == 'E' && itemTopY.FieldID == "3F64E7516E055369") break;
					itemTopY = sr.Read();
					if (itemTopY.Mode == 'E' && itemTopY.FieldID == "3F64E7516E055369") break;
					if (sr.EndFile) break;
				}
			}
			break;
		case "6764E755E605552B":  // int Timer
			{
				var itemTimer = item;
				if (item.FieldType == "Int")
				{
					
				if (itemTimer.Mode != 'E' || itemTimer.FieldID != "6764E755E605552B")
				{
				Timer = itemTimer.AsInt();
				}
				}
				else
				while (true)
				{
					if (itemTimer.Mode == 'E' && itemTimer.FieldID == "6764E755E605552B") break;
					itemTimer = sr.Read();
					if (itemTimer.Mode == 'E' && itemTimer.FieldID == "6764E755E605552B") break;
					if (sr.EndFile) break;
				}
			}
			break;
		}	
	} // while
} // Load

	/// <summary>
	/// Applies a mod text to this existing object. It parses the text, finds the "AgonyGenerator"
	/// object, and always frees the parsed tree in the finally block.
	/// </summary>
	public override void LoadMod(string data)
	{
		using (var sr = new GStringReader(data))
		{
			if (sr.RootObject != null)
			{
				var srItem = sr.RootObject.ReadObject("AgonyGenerator");
				try
				{
					if (srItem != null && srItem.Fields != null && srItem.Fields.Count > 0)
					{
						LoadMod(srItem);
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
		}
	}

	/// <summary>
	/// Patches only what the mod names. Areas entries without a nonzero StaticObjectID are ignored,
	/// and each int changes only when it is present.
	/// </summary>
	public override void LoadMod(ReadItem sr)
	{
		if (sr == null) return;
		ReadItem tempItem = null;
		tempItem = sr.ReadObject("Areas");
		if (tempItem != null)
		{
			foreach (var keyVal in tempItem.Fields)
			{
				long ObjectID = 0;
				if (keyVal.Value.Exists("StaticObjectID"))
				{
					ObjectID = keyVal.Value.ReadInt64("StaticObjectID");
				}
				if (ObjectID != 0)
				{
					Area NewValue = null;
					// An existing area whose Static_ObjectID matches is patched in place rather
					// than replaced.
					foreach (var obj in Areas)
					{
						if (obj.Static_ObjectID == ObjectID)
						{
							NewValue = obj;
							break;
						}
					}
					if (NewValue != null)
					{
						NewValue.LoadMod(keyVal.Value);
					}
					else if (sr.Exists("Areas"))
					{
						// An unmatched static id creates a new area. It is appended and registered
						// in both static registries so that later references resolve it.
						NewValue = new Area();
						NewValue.LoadMod(keyVal.Value);
						Areas.Add(NewValue);
					    // Assign Static ObjectID
					    if (keyVal.Value.Exists("StaticObjectID"))
					    {
						   NewValue.Area_ObjectID = keyVal.Value.ReadInt64("StaticObjectID");
						   ClassCreator.StaticObjects[NewValue.Area_ObjectID] = NewValue;
						   ClassCreator.AllStaticObjects[NewValue.Area_ObjectID] = NewValue;
					    }
					}
				}
			}
		}
		if (sr.Exists("LeftX"))
			LeftX = sr.ReadInt32("LeftX");
		if (sr.Exists("RightX"))
			RightX = sr.ReadInt32("RightX");
		if (sr.Exists("BottomY"))
			BottomY = sr.ReadInt32("BottomY");
		if (sr.Exists("TopY"))
			TopY = sr.ReadInt32("TopY");
		if (sr.Exists("Timer"))
			Timer = sr.ReadInt32("Timer");
	}

	/// <summary>
	/// Same parsing and cleanup as LoadMod, but it calls InitMod.
	/// </summary>
	public override void InitMod(string data)
	{
		using (var sr = new GStringReader(data))
		{
			if (sr.RootObject != null)
			{
				var srItem = sr.RootObject.ReadObject("AgonyGenerator");
				try
				{
					if (srItem != null && srItem.Fields != null && srItem.Fields.Count > 0)
					{
						InitMod(srItem);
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
		}
	}

	/// <summary>
	/// Unlike LoadMod, this only patches areas already in the list whose static id matches. It
	/// never adds areas and leaves the ints untouched.
	/// </summary>
	public override void InitMod(ReadItem sr)
	{
		if (sr == null) return;
		ReadItem tempItem = null;
		tempItem = sr.ReadObject("Areas");
		if (tempItem != null)
		{
			foreach (var keyVal in tempItem.Fields)
			{
				long ObjectID = 0;
				if (keyVal.Value.Exists("StaticObjectID"))
				{
					ObjectID = keyVal.Value.ReadInt64("StaticObjectID");
				}
				if (ObjectID != 0)
				{
					Area NewValue = null;
					foreach (var obj in Areas)
					{
						if (obj.Static_ObjectID == ObjectID)
						{
							NewValue = obj;
							break;
						}
					}
					if (NewValue != null)
					{
						NewValue.InitMod(keyVal.Value);
					}
				}
			}
		}
	}

public override string Serialize(string tag_name)
{
	if (tag_name == "") tag_name = "AgonyGenerator";  
	using (var sw = new GStringWriter())
		{
			Serialize(sw, tag_name);
			return sw.ToString();
		}	
}

/// <summary>
/// Tagged-string layout: ClassID, an Areas block, then all five ints, which are written even when
/// they are zero. An empty tag name defaults to the class name.
/// </summary>
public override void Serialize(GStringWriter sw, string tag_name)	
{
	if (tag_name == "") tag_name = "AgonyGenerator";  
	if (sw == null) sw = new GStringWriter();
	sw.WriteObject(tag_name);
	sw.WriteField("ClassID", 3396878859709683881l);
	if (Areas != null)
	{
		sw.WriteObject("Areas");
		sw.WriteField("Count", Areas.Count); 
		for (int Areas_i = 0; Areas_i < Areas.Count; Areas_i++)
		{
			if (Areas[Areas_i] != null)
			{
				// Static areas are written by ObjectID. The others are written by hash, with a
				// nested body only the first time that hash appears in sw.ObjSet. Null entries
				// write nothing, so they read back as null.
				if ( Areas[Areas_i].Area_ObjectID != 0)
				{
					sw.WriteField("Areas[" + Areas_i + "].ObjectID", Areas[Areas_i].Area_ObjectID);
				}
				else
				{
					sw.WriteField("Areas[" + Areas_i + "].Hash", Areas[Areas_i].GetHashCode());
					if (!sw.ObjSet.Contains(Areas[Areas_i].GetHashCode()))
					{
						Areas[Areas_i].Serialize(sw, "Areas[" + Areas_i + "]");
						sw.ObjSet.Add(Areas[Areas_i].GetHashCode());
					}
				}
			} // if Areas[Areas_i]
		} // for Areas_i
		sw.WriteEndObject("Areas");
	} // if Areas
	sw.WriteField("LeftX", LeftX);
	sw.WriteField("RightX", RightX);
	sw.WriteField("BottomY", BottomY);
	sw.WriteField("TopY", TopY);
	sw.WriteField("Timer", Timer);
	sw.WriteEndObject(tag_name);
}

/// <summary>
/// Returns null when the tag is missing or has no fields. When ClassID does not match, it returns a
/// new object without reading anything, and that object is not subscribed because Deserialize is
/// never called.
/// </summary>
public static AgonyGenerator Deserialize(string data, string tag_name, bool isStatic = false)
{
	if (tag_name == "") tag_name = "AgonyGenerator";
	using (var sr = new GStringReader(data))
	{
	if (sr.RootObject != null)
	{
		var srItem = sr.RootObject.ReadObject(tag_name);
		try
		{
		if (srItem != null && srItem.Fields != null && srItem.Fields.Count > 0)
		{
			var result = new AgonyGenerator();
			if (srItem.ReadInt64("ClassID") == 3396878859709683881l)
				result.Deserialize(srItem, isStatic);
			return result;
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
	}		
	return null;
}

/// <summary>
/// Areas is reset to an empty list first, so a null item gives an empty list. OnAfterDeserialize
/// runs in every case.
/// </summary>
public override void Deserialize(ReadItem sr, bool isStatic = false)
{
	Areas = new List<Area>();
	if (sr != null) 
	{
		int tempHash;
		long objectID;
		ReadItem tempItem = null;
		// The static id is read only when isStatic is set. It is registered in AllStaticObjects
		// only if that id is not there yet, so the first registration stays.
		if (sr.Exists("StaticObjectID") && isStatic)
		{
		AgonyGenerator_ObjectID = sr.ReadInt64("StaticObjectID"); 
		if (AgonyGenerator_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(AgonyGenerator_ObjectID)) ClassCreator.AllStaticObjects[AgonyGenerator_ObjectID] = this;
		}
		tempItem = sr.ReadObject("Areas");
	if (tempItem != null)
	{
		int maxCount = tempItem.ReadInt32("Count");
		// Preallocated to Count with nulls. An entry whose static id is not registered, or that
		// has no key, stays null.
		Areas =  new List<Area>(new Area[maxCount]);
		for (int Areas_l = 0; Areas_l < maxCount; Areas_l++)
		{
					if (tempItem.Exists("Areas[" + Areas_l + "].ObjectID")) 
					{
						objectID = tempItem.ReadInt64("Areas[" + Areas_l + "].ObjectID");
						if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
						{
							Areas[Areas_l] = (Area)ClassCreator.StaticObjects[objectID];
						} // else load referense from other file
					}
						 else if (tempItem.Exists("Areas[" + Areas_l + "]") || tempItem.Exists("Areas[" + Areas_l + "].Hash")) 
						{
							tempHash = tempItem.ReadInt32("Areas[" + Areas_l + "].Hash"); //int
							// A known hash reuses the instance already built from that hash.
							// Otherwise a new Area is read from the nested item and registered
							// under the hash afterwards.
							if (tempHash != 0 && tempItem.StringReader.Exists(tempHash))
							{
								Areas[Areas_l] = (Area)tempItem.StringReader.Objects[tempHash];
							}
							else
							{
								Areas[Areas_l] = new Area();
								var childItem = tempItem.ReadObject("Areas[" + Areas_l + "]");
								Areas[Areas_l].Deserialize(childItem, isStatic);
								if (tempHash != 0)
									tempItem.StringReader.Objects[tempHash] = Areas[Areas_l]; 
							}
						} 
					} 
				} // if Areas
				// All five ints are read whether or not the keys exist, which matches Serialize
				// writing them every time.
				LeftX = sr.ReadInt32("LeftX"); //int
				RightX = sr.ReadInt32("RightX"); //int
				BottomY = sr.ReadInt32("BottomY"); //int
				TopY = sr.ReadInt32("TopY"); //int
				Timer = sr.ReadInt32("Timer"); //int
	}
	OnAfterDeserialize();
}

} // AgonyGenerator

} // LogicEngine
