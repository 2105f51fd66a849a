/*
 * Groups creature types and maps a numeric counter to a loot table through its BonusLoot ranges,
 * and carries its own persistence code for several formats. The creature list is not stored: it is
 * rebuilt from the global GameData.Creatures list on every access. There are four formats: a
 * dictionary-list pack (Pack and UnPack), a plain binary layout, a field-tagged version-safe
 * binary layout read back through the static ReadField table, and two text layouts (the FSItem
 * stream of Save and Load, and the tagged string of Serialize and Deserialize, which LoadMod and
 * InitMod also patch). In every format, a BonusLoot entry with a nonzero static ID is written as a
 * reference. Other entries are written in full the first time and as a hash or pack reference
 * after that, so shared entries stay shared when read back.
 */
#pragma warning disable 108,162,219,414
namespace LogicEngine
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.IO;
	using VALSAFEN;

public class CreatureFamily : Asset, IPackable, IClonable
{
	/// <summary>
	/// Invoked by the parameterless constructor, so every instance built by UnPack,
	/// DeserializeObject or the static Deserialize passes through it; the copy constructor does not
	/// call it.
	/// </summary>
	public static Action<CreatureFamily> OnObjectCreated;
	public List<BonusLoot> BonusLoot = new List<BonusLoot>();
	/// <summary>
	/// Filters GameData.Creatures with == against this instance on each read and returns a new
	/// list, so adding to or removing from the result never changes GameData.
	/// </summary>
	public List<CreatureType> Creatures{get { return GameData.Creatures.Where(x => x.Family == this).ToList(); } }
	/// <summary>
	/// Pack_Num and Pack_ID record the slot this object got in the pack pass identified by Pack_ID;
	/// a second Pack call in the same pass returns a reference to that slot instead of packing
	/// again.
	/// </summary>
	public int Pack_Num;
	public long Pack_ID;

	/// <summary>
	/// Backing value for Static_ObjectID; only the static Deserialize path with isStatic set fills
	/// it.
	/// </summary>
	public long CreatureFamily_ObjectID;

	/// <summary>
	/// Builds the Creatures list afresh and lets the list extension choose one entry from it.
	/// </summary>
	public CreatureType PickRandom()
	{
		return Creatures.PickRandom();
	}
	/// <summary>
	/// Returns the table of the first entry whose inclusive range MinValue..MaxValue holds counter,
	/// so list order settles overlaps: with ranges 1–5 then 4–10, counter 4 returns the first
	/// table. Returns null when no range matches.
	/// </summary>
	public LootTable GetLootTable(int counter)
	{
		foreach (var bonusLoot in BonusLoot)
		{
			if (counter <= bonusLoot.MaxValue && counter >= bonusLoot.MinValue)
			{
				return bonusLoot.LootTable;
			}
		}
		return null;
	}
	public override string EditorObjectName { get; set; }
 
	public override long Static_ObjectID { get => CreatureFamily_ObjectID; }

	/// <summary>
	/// Reader signature used by the version-safe loader: it consumes one field's value from the
	/// reader and stores it on the object.
	/// </summary>
	private delegate void DReadCreatureFamilyField(GBufferReader br, CreatureFamily obj);

	/// <summary>
	/// Each field is registered under two keys: a GetHash of a numeric pair and a GetHash of its
	/// name and type. These are the same two keys SerializeBinVersionSafe writes before each field,
	/// so DeserializeFieldVersionSafe can match on either one.
	/// </summary>
	static Dictionary<string, DReadCreatureFamilyField> ReadField = new Dictionary<string, DReadCreatureFamilyField>();
	/// <summary>
	/// Runs once before the class is first used, so the table is complete before any version-safe
	/// read.
	/// </summary>
	static CreatureFamily(){
		ReadField[Utils.GetHash(3854986338613201393L, 8L)] = ReadField[Utils.GetHash("ID", "long")] = (DReadCreatureFamilyField)(( br, obj) =>
		{      
			obj.ID = br.ReadInt64();
		});
		ReadField[Utils.GetHash(8034326776488789977L, 8L)] = ReadField[Utils.GetHash("Name", "long")] = (DReadCreatureFamilyField)(( br, obj) =>
		{      
			obj.Name_TagID = br.ReadInt64();
		});
		ReadField[Utils.GetHash(1699941084605888104L, 8L)] = ReadField[Utils.GetHash("Description", "long")] = (DReadCreatureFamilyField)(( br, obj) =>
		{      
			obj.Description_TagID = br.ReadInt64();
		});
		// Reads the same element tags as DeserializeBin. A count of -1 means a null list. For each
		// element, -1 is null, -2 is followed by a static ID, a tag seen earlier in this reader
		// returns the earlier object, and any other tag is followed by a class name and a
		// version-safe body.
		ReadField[Utils.GetHash(3441840676948706055L, 2288918775577474311L)] = ReadField[Utils.GetHash("BonusLoot", "List<BonusLoot>")] = (DReadCreatureFamilyField)(( br, obj) =>
		{	
			int readType = 0;
			int count = 0;
					
			count = br.ReadInt32();
			if(count == -1)
			{
				obj.BonusLoot = null;
				return;
			}
			obj.BonusLoot = new List< BonusLoot >();
			for(int i = 0; i < count; i++)
			{
				readType = br.ReadInt32();
				if(readType == -1)
				{
					obj.BonusLoot.Add((BonusLoot)null);
					continue;
				}
				if(readType == -2)
				{
					long static_id = br.ReadInt64();
					// A zero or unregistered static ID gives a null slot instead of failing, so
					// the list keeps its length.
					if(static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
						obj.BonusLoot.Add((BonusLoot)ClassCreator.StaticObjects[static_id ]);
					else 
						obj.BonusLoot.Add((BonusLoot)null);
					continue;
				}
				if(br.ContainReadObject(readType)) 
				{   //ссылка на старый объект
					obj.BonusLoot.Add((BonusLoot)br.GetReadObject(readType));
					continue;
				}

				// ClassCreator builds the element from the class name written before its body; if
				// the result is not a BonusLoot, a null slot is added and the body is left unread.
				var ret = ClassCreator.Create( br.ReadString() ) as BonusLoot;
				if(ret != null)
				{
					// The object is registered under its tag before its body is read, so any
					// reference back to it inside that body resolves to this same instance.
					br.AddToReadObject(readType, ret);

					ret.DeserializeBinVersionSafe( br);
				}
				obj.BonusLoot.Add(ret);
			}
		});

	 }
	/// <summary>
	/// All deserializers create objects through this constructor, which gives subscribers to
	/// OnObjectCreated a chance to see each new instance.
	/// </summary>
	public CreatureFamily(){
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


	~CreatureFamily(){
		
	}

	/// <summary>
	/// Copies only ID and the BonusLoot list reference, so both objects share one list afterwards;
	/// a null source leaves this object unchanged.
	/// </summary>
	public void CopyFrom(CreatureFamily obj)
	{
		if(obj == null)return;
		this.ID = obj.ID;
		this.BonusLoot = obj.BonusLoot;
	}


	/// <summary>
	/// Builds a copy with a fresh ID from Uin.NewUIN and the same name and description tags.
	/// Entries whose static ID is registered in ClassCreator.StaticObjects are shared, other
	/// entries are copied with the BonusLoot copy constructor, and null entries stay null. A null
	/// source leaves the field defaults, including an empty BonusLoot list.
	/// </summary>
	public CreatureFamily(CreatureFamily obj)
	{
		if(obj == null)return;
		this.ID = Uin.NewUIN;
		this.Name_TagID = obj.Name_TagID;
		this.Description_TagID = obj.Description_TagID;
		
		if(obj.BonusLoot != null)
		{
			this.BonusLoot = new List<BonusLoot>();
			for(int i = 0; i < obj.BonusLoot.Count; i++)
			{
				if(obj.BonusLoot[i] != null)
					if(ClassCreator.StaticObjects.ContainsKey(obj.BonusLoot[i].Static_ObjectID))
						this.BonusLoot.Add(obj.BonusLoot[i]);
					else
						this.BonusLoot.Add(new BonusLoot(obj.BonusLoot[i]));
				else
					this.BonusLoot.Add(null);
			}
		}else{	
			this.BonusLoot = null;
		}
		
	}

	/// <summary>
	/// Empties the list in place, so any object holding the same list reference, such as one filled
	/// by CopyFrom, sees it emptied too.
	/// </summary>
	public override void Clear()
	{
		if(BonusLoot != null)
			BonusLoot.Clear();
		base.Clear();
	}

	/// <summary>
	/// Clone, CloneObject and CloneParent all build through the copy constructor, so the results
	/// differ only in their declared return type.
	/// </summary>
	public CreatureFamily Clone()
	{
		return new CreatureFamily(this);
	}
	public object CloneObject()
	{
		return new CreatureFamily(this);
	}
	public Asset CloneParent()
	{
		return new CreatureFamily(this);
	}	

	public override List<Dictionary<string, object>> PackObject()
	{
		List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
		// The current tick count identifies this pack pass; objects whose Pack_ID equals it are
		// treated as already packed.
		long packID = DateTime.Now.Ticks;
		Pack(packList, packID);
		return packList;
	}
	/// <summary>
	/// Returns a reference string of the form "TypeName#n". A registered static family returns its
	/// static ID. One already packed in this pass returns its Pack_Num. Otherwise a new dictionary
	/// is added to packList and the number from Global.AddItem is returned.
	/// </summary>
	public override object Pack(List<Dictionary<string, object>> packList, long packID)
	{
		string type =  GetType().Name;

		if(Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			return type +"#"+ Static_ObjectID.ToString();
		else if(Pack_ID == packID)
			return type +"#"+ Pack_Num;
	
		var packObj = new Dictionary<string, object>();
		var num = Global.AddItem(packList, packObj);
		// Pack_ID and Pack_Num are set before the BonusLoot entries are packed, so an entry that
		// leads back to this family gets a reference rather than a second copy.
		Pack_ID = packID;
		Pack_Num = num;

		packObj["Pack_Num"] = num;
		packObj["ID"] = ID.ToString();
		// Presence is checked on the Name and Description properties, but the values stored are
		// the tag IDs as strings.
		if(Name != null)
			packObj["Name"] = Name_TagID.ToString();

		if(Description != null)
			packObj["Description"] = Description_TagID.ToString();

		if(this.BonusLoot != null)
		{
			var packList_BonusLoot = new List<object>();
			foreach(var item in this.BonusLoot)
				packList_BonusLoot.Add(item.Pack(packList, packID));
			packObj["BonusLoot"] = packList_BonusLoot;
		}
		return type+ "#"+num;
	}
	
	/// <summary>
	/// The root object always sits at index 0; objList caches the objects already built, keyed by
	/// slot, for the whole unpack.
	/// </summary>
	public static CreatureFamily UnPackObject(List<Dictionary<string, object>> packList)
	{
		if(packList != null && packList.Count > 0 && packList[0] != null)
		{
			Dictionary<int, object> objList = new Dictionary<int, object>();
			return (CreatureFamily)UnPack(packList, 0, objList);
		}
		return null;
	}	
	/// <summary>
	/// An id with any bit set above the low 32 is a static object ID and is looked up in
	/// ClassCreator.StaticObjects, giving null when it is missing. Otherwise it is a slot index: id
	/// 3 reads packList[3], and an index past the end gives null.
	/// </summary>
	public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
	{		
		if((id >> 32) != 0)
		{				
			if(ClassCreator.StaticObjects.ContainsKey(id))
				return  ClassCreator.StaticObjects[id];
			
			return null;
		}

		var pos = (int)id;
		object item;
		if(objList.TryGetValue(pos, out item))
			return item;

		if(pos >= packList.Count) 
			return null;
	

		var packObj = packList[pos];
		var obj = new CreatureFamily();
		// Caching the new object before its fields are read lets entries that refer back to this
		// slot receive this instance.
		objList[pos] = obj;
				
		if (packObj.TryGetValue("Pack_Num", out item)) 
			obj.Pack_Num = Convert.ToInt32(item);
		if (packObj.TryGetValue("ID", out item)) 
			obj.ID = Convert.ToInt64(item);
		if (packObj.TryGetValue("Name", out item)) 
			obj.Name_TagID = Convert.ToInt64(item);
		if (packObj.TryGetValue("Description", out item)) 
			obj.Description_TagID = Convert.ToInt64(item);
		if (packObj.TryGetValue("BonusLoot", out item)) 
		{				
			// Each item is a reference produced by Pack, which ClassCreator.UnPack resolves with
			// the same packList and objList.
			List<object> packItem = (List<object>)item;
			obj.BonusLoot = new List<BonusLoot>(packItem.Count);
			foreach(var p in packItem)
				obj.BonusLoot.Add((BonusLoot)ClassCreator.UnPack(p, packList, objList));
		}
		return obj;
	}	
	
	/// <summary>
	/// Writes the plain binary layout of SerializeBin to the file, replacing any existing content;
	/// the Zip variant compresses the same bytes with Utils.CompressData first.
	/// </summary>
	public override void SerializeToBinFile(string fileName) 
	{
		System.IO.File.WriteAllBytes( fileName, SerializeBin() );
	}
	public override void SerializeToBinFileZip(string fileName) 
	{
		System.IO.File.WriteAllBytes( fileName, Utils.CompressData( SerializeBin() ) );
	}
	/// <summary>
	/// Produces class name plus body; DeserializeBin(byte[]) and DeserializeObject(byte[]) skip
	/// that leading name before reading.
	/// </summary>
	public override byte[] SerializeBin() 
	{
		using ( var bw = new GBufferWriter() )
		{
			SerializeBin(bw);
			var bwdata = bw.ToArray();		
			return bwdata;			 
		}
	}
	public override byte[] SerializeBinZip() 
	{
		using ( var bw = new GBufferWriter() )
		{
			SerializeBin(bw);
			var bwdata = bw.ToArray();		return Utils.CompressData( bwdata );		 
		}
	}
	/// <summary>
	/// The plain layout has no field tags, so DeserializeBin must read the same values in exactly
	/// this order: name, ID, Name_TagID, Description_TagID, then the list. The list is a count, or
	/// -1 for null, followed by one tag per element: -1 for null, -2 plus a static ID, or the
	/// element's HashID.
	/// </summary>
	public override void SerializeBin( GBufferWriter bw)
	{
		bw.Write("CreatureFamily");
		bw.Write(this.ID);
		bw.Write(this.Name_TagID);
		bw.Write(this.Description_TagID);
		
		if (this.BonusLoot == null) 
		{ 
			bw.Write(-1); 
			return;
		}
		bw.Write(this.BonusLoot.Count);
		for(int i = 0; i < this.BonusLoot.Count; i++ )
		{
			if(this.BonusLoot[i] == null)
			{	
				bw.Write(-1);
			}else if(this.BonusLoot[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.BonusLoot[i].Static_ObjectID);	
			}
			else
			{
				var hash = this.BonusLoot[i].HashID;
				bw.Write(hash);	
				// An element's body is written only the first time this writer meets its hash;
				// later elements with that hash carry only the hash, and the reader turns that
				// into a shared reference.
				if(!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);		
					this.BonusLoot[i].SerializeBin(bw);
				}
			}				
		}
	}
	
	public override void SerializeToBinFileVersionSafe(string fileName) 
	{ 
		System.IO.File.WriteAllBytes( fileName, SerializeBinVersionSafe() );
	}
	public override void SerializeToBinFileVersionSafeZip(string fileName) 
	{ 
		System.IO.File.WriteAllBytes( fileName, Utils.CompressData( SerializeBinVersionSafe() ) );
	}	  
	public override byte[] SerializeBinVersionSafe() 
	{ 
		using ( var bw = new GBufferWriter() )
		{
			SerializeBinVersionSafe(bw);
			var bwdata = bw.ToArray();		return  bwdata;		 
		}
	}
	public override byte[] SerializeBinVersionSafeZip() 
	{ 
		using ( var bw = new GBufferWriter() )
		{
			SerializeBinVersionSafe(bw);
			var bwdata = bw.ToArray();		
			return Utils.CompressData( bwdata );			 
		}
	}	   
	/// <summary>
	/// Writes the class name, a field count, and then for each field two lookup keys, an
	/// end-position placeholder and the value. After the value the writer seeks back, replaces the
	/// placeholder with the end position and returns there. For example, a placeholder at 40 with a
	/// value ending at 52 gets 52 written at 40. This end position lets a reader skip a field it
	/// does not recognise.
	/// </summary>
	public override void SerializeBinVersionSafe(GBufferWriter bw)
	{
		bw.Write("CreatureFamily");
		// Must match the number of fields written below, because DeserializeBinVersionSafe reads
		// exactly this many field records.
		bw.Write(4);

		bw.Write(Utils.GetHash(3854986338613201393L, 8L));
		bw.Write(Utils.GetHash("ID", "long")); 
		int start = bw.Position;
		bw.Write(start);	
		bw.Write(this.ID);
		int end = bw.Position;
		bw.Position = start;
		bw.Write(end);
		bw.Position = end;			
		
		bw.Write(Utils.GetHash(8034326776488789977L, 8L));
		bw.Write(Utils.GetHash("Name", "long")); 
		start = bw.Position;
		bw.Write(start);	
		bw.Write(this.Name_TagID);
		end = bw.Position;
		bw.Position = start;
		bw.Write(end);
		bw.Position = end;			
		
		bw.Write(Utils.GetHash(1699941084605888104L, 8L));
		bw.Write(Utils.GetHash("Description", "long")); 
		start = bw.Position;
		bw.Write(start);	
		bw.Write(this.Description_TagID);
		end = bw.Position;
		bw.Position = start;
		bw.Write(end);
		bw.Position = end;			
		
		bw.Write(Utils.GetHash(3441840676948706055L, 2288918775577474311L));
		bw.Write(Utils.GetHash("BonusLoot", "List<BonusLoot>")); 
		// The list field is wrapped in the same placeholder patch, so its end position covers the
		// nested element bodies as well.
		start = bw.Position;
		bw.Write(start);	
		if (this.BonusLoot == null) 
		{ 
			bw.Write(-1); 
		}
		else
		{
			bw.Write(this.BonusLoot.Count);
			for(int i = 0; i < this.BonusLoot.Count; i++ )
			{
				if(this.BonusLoot[i] == null)
				{	
					bw.Write(-1);
				}else if(this.BonusLoot[i].Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(this.BonusLoot[i].Static_ObjectID);	
				}
				else
				{
					var hash = this.BonusLoot[i].HashID;
					bw.Write(hash);	
					if(!bw.ContainSavedObject(hash))
					{
						bw.AddToSaveObject(hash);		
						this.BonusLoot[i].SerializeBinVersionSafe(bw);	
					}
				}				
			}
		}
		end = bw.Position;
		bw.Position = start;
		bw.Write(end);
		bw.Position = end;
	}

	/// <summary>
	/// A missing file is ignored and leaves the object unchanged; the Zip variant decompresses the
	/// bytes before reading.
	/// </summary>
	public override void DeserializeFromBinFile(string fileName) 
	{
		if(System.IO.File.Exists( fileName ))
				DeserializeBin( System.IO.File.ReadAllBytes( fileName ) );
	}
	public override void DeserializeFromBinFileZip(string fileName) 
	{
		if(System.IO.File.Exists( fileName ))
			DeserializeBin( Utils.DecompressData( System.IO.File.ReadAllBytes( fileName ) ) );
	}
	/// <summary>
	/// Skips the class name written by SerializeBin(bw); the reader overload expects that name to
	/// be already consumed, as the element loop does through ClassCreator.Create.
	/// </summary>
	public override void DeserializeBin(byte[] data) 
	{
		using ( var br = new GBufferReader(data, 0) ) 
		{
			br.ReadString();
			DeserializeBin(br);
		}
	}
	public override void DeserializeBinZip(byte[] data) 
	{
		using ( var br = new GBufferReader(Utils.DecompressData(data), 0) ) 
		{
			br.ReadString();
			DeserializeBin(br);
		}
	}	
	/// <summary>
	/// Mirrors SerializeBin step for step. The element tags and the reuse of already-read objects
	/// follow the same rules as the version-safe BonusLoot reader, but element bodies are read with
	/// DeserializeBin.
	/// </summary>
	public override void DeserializeBin(GBufferReader br)
	{

		int readType = 0;
		int count = 0;
		
		ID = br.ReadInt64();
		Name_TagID = br.ReadInt64();
		Description_TagID = br.ReadInt64();
		
		count = br.ReadInt32();
		if(count == -1)
		{
			this.BonusLoot = null;
			return;
		}
		this.BonusLoot = new List< BonusLoot >();
		for(int i = 0; i < count; i++)
		{
			readType = br.ReadInt32();
			if(readType == -1)
			{
				this.BonusLoot.Add((BonusLoot)null);
				continue;
			}
			if(readType == -2)
			{
				long static_id = br.ReadInt64();
				if(static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
					this.BonusLoot.Add((BonusLoot)ClassCreator.StaticObjects[static_id ]);
				else
					this.BonusLoot.Add((BonusLoot)null);
				continue;
			}
			if(br.ContainReadObject(readType)) 
			{  //ссылка на старый объект
				this.BonusLoot.Add((BonusLoot)br.GetReadObject(readType));
				continue;
			}
			var ret = ClassCreator.Create( br.ReadString() ) as BonusLoot;
			if(ret != null)
			{
				br.AddToReadObject(readType, ret);

				ret.DeserializeBin( br);
			}
			this.BonusLoot.Add(ret);
		}
	}
	
	/// <summary>
	/// Skips the leading class name and fills a new instance; the reader overload expects the name
	/// to be already consumed.
	/// </summary>
	public static CreatureFamily DeserializeObject(byte[] data)
	{
		using ( var br = new GBufferReader(data, 0) ) 
		{
			br.ReadString();
			return DeserializeObject(br);
		}
	}	
	public static CreatureFamily DeserializeObject(GBufferReader br)
	{
		var ret = new CreatureFamily();
		ret.DeserializeBin(br);
		
		return ret;
	}		
	
	
	/// <summary>
	/// The caller must have consumed the class name. Any exception stops reading and is logged with
	/// Error.AddError, and the method returns false; fields read before the failure keep their new
	/// values.
	/// </summary>
	public override bool DeserializeBinVersionSafe(GBufferReader br)
	{
		bool ok = true;
		try 
		{        
			var fieldCount = br.ReadInt32();
			for(int pass = 0; pass < fieldCount; pass++)
			{
				DeserializeFieldVersionSafe(br);
			}
		} 
		catch(Exception e) 
		{
			ok = false;
			Error.AddError(e.Message, "");
		}
		return ok;
	}	
	/// <summary>
	/// Tries the first key, then the name key, and if neither is known seeks to the stored end
	/// position to skip the field. When a reader is found, the position is not reset afterwards, so
	/// the reader must consume exactly the bytes that were written for that field.
	/// </summary>
	private void DeserializeFieldVersionSafe(GBufferReader br ) 
	{	
		var fieldHashID = br.ReadString();
		var fieldHashName = br.ReadString();
		var endPosition = br.ReadInt32();
		if(ReadField.ContainsKey(fieldHashID) ) 
		{
			ReadField[fieldHashID]( br, this);
		} else {
			Error.AddError("DeserializeBinVersionSafe: HashID CreatureFamily."+fieldHashName+" not found. Try load by hashName...", "");
			if(ReadField.ContainsKey(fieldHashName) ) 
			{
				ReadField[fieldHashName]( br, this);
			} else {
				Error.AddError("DeserializeBinVersionSafe: HashName CreatureFamily."+fieldHashName+" not found. Goto next field.", "");
				br.Position = endPosition;
			}
		}
	}	
	
	public override void DeserializeFromBinFileVersionSafeZip(string fileName) 
	{
		if(System.IO.File.Exists( fileName ))
			DeserializeBinVersionSafe( Utils.DecompressData( System.IO.File.ReadAllBytes( fileName ) ) ) ;	
	}
	public override void DeserializeFromBinFileVersionSafe(string fileName) 
	{
		if(System.IO.File.Exists( fileName ))
			DeserializeBinVersionSafe( System.IO.File.ReadAllBytes( fileName ) ) ;	
	}	
	/// <summary>
	/// Skips the leading class name before the field records; the Zip variant decompresses first.
	/// </summary>
	public override void DeserializeBinVersionSafe(byte[] data) 
	{
		using ( var br = new GBufferReader(data, 0) ) 
		{
			br.ReadString();
			DeserializeBinVersionSafe(br);
		}
	}
	public override void DeserializeBinVersionSafeZip(byte[] data) 
	{
		using ( var br = new GBufferReader(Utils.DecompressData(data), 0) ) 
		{
			br.ReadString();
			DeserializeBinVersionSafe(br);
		}
	}	
	
	public static CreatureFamily DeserializeObjectVersionSafe(byte[] data)
	{
		using ( var br = new GBufferReader(data, 0) ) 
		{
			br.ReadString();
			return DeserializeObjectVersionSafe(br);
		}
	}	
	/// <summary>
	/// Fills a new instance; a read failure is only logged, so a partly filled object can still be
	/// returned.
	/// </summary>
	public static CreatureFamily DeserializeObjectVersionSafe(GBufferReader br)
	{
		var ret = new CreatureFamily();
		ret.DeserializeBinVersionSafe(br);
		
		return ret;
	}		
	
	
	/// <summary>
	/// Adds one to the progress maximum for each item Save writes: one each for the opening and
	/// closing items, one for each nonzero scalar, two for the list header and Count, one for each
	/// element reference, and one for the list end. An element seen for the first time recurses
	/// instead. For example, ID and Name set, Description zero and one new element gives 1+2+2+1+1
	/// plus the element's own count.
	/// </summary>
	public override void CalcMaxSize(ProgressCalc pc)
	{
		pc.MaxValue++;			
		if(ID != 0)
			pc.IncMax();
		if(Name_TagID != 0)
			pc.IncMax();
		if(Description_TagID != 0)
			pc.IncMax();

		if(BonusLoot != null)
		{
			pc.IncMax();
			pc.IncMax();
			for(int i = 0; i < this.BonusLoot.Count; i++)
			{
				if(BonusLoot[i] != null)
				{
					// This uses the same tests as Save, including the pc.ObjSet hash set, so the
					// count follows the same first-seen and repeat decisions.
					if(BonusLoot[i].BonusLoot_ObjectID != 0)
						pc.IncMax();
					else if(!pc.ObjSet.Contains(BonusLoot[i].GetHashCode()))
					{
						pc.ObjSet.Add(BonusLoot[i].GetHashCode());
						BonusLoot[i].CalcMaxSize(pc);
					}else
						pc.IncMax();
				}
				else
					pc.IncMax();
			}
			pc.IncMax();
		}

		pc.MaxValue++;
	}	
	/// <summary>
	/// Computes the progress maximum before writing, builds the whole stream in memory, and writes
	/// the file only after the saver is disposed.
	/// </summary>
	public override void Save(string fileName, ProgressCalc prg = null)
	{	
		var byte_array = new byte[] { };
		if(prg != null)
			this.CalcMaxSize(prg);
		using(var saver = new FileStringSaver(prg))
		{
			this.Save(saver, "CreatureFamily", "4FE02545A702B8C0", ((uint)this.GetHashCode()).ToString());
			byte_array = saver.ToArray();
		}	
		System.IO.File.WriteAllBytes(fileName, byte_array);
	}
	/// <summary>
	/// Unlike Save, the saver here writes straight to the named file.
	/// </summary>
	public override void SaveStr(string fileName, ProgressCalc prg = null)
	{	
		if(prg != null)
			this.CalcMaxSize(prg);
		using(var saver = new FileStringSaver(fileName, prg))
		{
			this.Save(saver, "CreatureFamily", "4FE02545A702B8C0", ((uint)this.GetHashCode()).ToString());
		}	
	}
	/// <summary>
	/// Writes an opening 'O' item, one 'P' item per nonzero scalar, the list block and a closing
	/// 'E'. The class details go on the opening item only when objID is not empty. Nested elements
	/// are saved with an empty objID, so their closing item has an empty FieldID.
	/// </summary>
	public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
	{
		if(objID != "")
	        fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "4FE02545A702B8C0", FieldID = objID, KeyValue = key, Hash = objHash });
		else
	        fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash }); 

		// Zero scalars are left out, so when Load reads such a file it leaves that field at
		// whatever value it already held.
		if(this.ID != 0)
	        fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = this.ID.ToString() }); 
		 
		if(this.Name_TagID != 0)
	        fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = this.Name_TagID.ToString() }); 
		 
		if(this.Description_TagID != 0)
	        fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = this.Description_TagID.ToString() }); 
		  

		if(BonusLoot != null)
		{
	        // The list block is an 'O' header, a Count item, one item or nested object per
	        // element, and an 'E' with the list's FieldID. Load looks for this header and end
	        // marker.
	        fs.Write(new FSItem('O') { Name = "BonusLoot", FieldID = "2FC3DFDC2B048307", ListType = "List", FieldType = "Class", ClassID = "1FC3DF7FCA047507", Hash = ((uint)BonusLoot.GetHashCode()).ToString() }); 		
			fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = BonusLoot.Count.ToString() }); 	
			for(int i = 0; i < BonusLoot.Count; i++)
			{
				if(BonusLoot[i] != null)
				{	
					if(BonusLoot[i].BonusLoot_ObjectID != 0)
						fs.Write(new FSItem('P') { Name = "BonusLoot[" + i + "]", StaticID = BonusLoot[i].BonusLoot_ObjectID.ToString() });   
					else
					{
						// The first element with a given hash is saved in full and its hash is
						// added to fs.ObjSet; later ones write only the hash, which Load resolves
						// through sr.Objects.
						if(!fs.ObjSet.Contains(BonusLoot[i].GetHashCode()))
						{
							fs.ObjSet.Add(BonusLoot[i].GetHashCode());
							BonusLoot[i].Save(fs, "BonusLoot[" + i + "]", "", ((uint)BonusLoot[i].GetHashCode()).ToString());
						}else
							fs.Write(new FSItem('P') { Name = "BonusLoot[" + i + "]", Hash = ((uint)BonusLoot[i].GetHashCode()).ToString() });
					}
				}
				else
					fs.Write(new FSItem('P') { Name = "BonusLoot[" + i + "]", Value = "null" });
			}
	        fs.Write(new FSItem('E') { Name = "BonusLoot", FieldID = "2FC3DFDC2B048307" });
		}  
	        fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		
	}
	/// <summary>
	/// A missing file is ignored; otherwise the file is read whole into memory before parsing,
	/// whereas LoadStr reads from the file through the loader.
	/// </summary>
	public override void Load(string fileName, ProgressCalc prg = null)
	{	
		if(System.IO.File.Exists(fileName))
		{
			using(var loader = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
			{
				Load(loader);
			}
		}
	}
	public override void LoadStr(string fileName, ProgressCalc prg = null)
	{
		if(System.IO.File.Exists(fileName))
		{
			using(var loader = new FileStringLoader(fileName, prg))
			{
				Load(loader);
			}
		}	
	}	
	
	/// <summary>
	/// Reads items until the object's closing 'E' or end of file and dispatches on FieldID. An item
	/// with an unknown FieldID is read and dropped. A known scalar whose type is not "Long" is
	/// skipped by reading forward to the 'E' with that FieldID.
	/// </summary>
	public override void Load(FileStringLoader sr)
	{
		while(!sr.EndFile)
		{				
			var fi = sr.Read();			
			if(fi.Mode == 'E')
				return;
            switch (fi.FieldID)			
			{ 		 
		        case "357FA9A67F0609F1":
		        { 
					var fi1 = fi;
				    if(fi.FieldType == "Long")
					{
						if(fi1.Mode == 'E' && fi1.FieldID == "357FA9A67F0609F1")
							{ }
						else
							this.ID = fi1.AsLong();   
					}else
						if(!(fi1.Mode == 'E' && fi1.FieldID == "357FA9A67F0609F1"))
							do
							{
								fi1 = sr.Read();
								if(fi1.Mode == 'E' && fi1.FieldID == "357FA9A67F0609F1")  break;  
							} while(!sr.EndFile);
					break;
		        }			 
		        case "6F7FA9A2B20607D9":
		        { 
					var fi1 = fi;
				    if(fi.FieldType == "Long")
					{
						if(fi1.Mode == 'E' && fi1.FieldID == "6F7FA9A2B20607D9")
							{ }
						else
							this.Name_TagID = fi1.AsLong();   
					}else
						if(!(fi1.Mode == 'E' && fi1.FieldID == "6F7FA9A2B20607D9"))
							do
							{
								fi1 = sr.Read();
								if(fi1.Mode == 'E' && fi1.FieldID == "6F7FA9A2B20607D9")  break;  
							} while(!sr.EndFile);
					break;
		        }			 
		        case "17976768E706B668":
		        { 
					var fi1 = fi;
				    if(fi.FieldType == "Long")
					{
						if(fi1.Mode == 'E' && fi1.FieldID == "17976768E706B668")
							{ }
						else
							this.Description_TagID = fi1.AsLong();   
					}else
						if(!(fi1.Mode == 'E' && fi1.FieldID == "17976768E706B668"))
							do
							{
								fi1 = sr.Read();
								if(fi1.Mode == 'E' && fi1.FieldID == "17976768E706B668")  break;  
							} while(!sr.EndFile);
					break;
		        }			 
		        // When the header names a List of the expected class, the next item is Count; a
		        // count that fails to parse becomes 0. The list is created with that many null
		        // slots and each element is filled from a static ID, a known hash or a nested
		        // object. An item with Mode 'P' that resolves to nothing, such as "null", leaves
		        // its slot null.
		        case "2FC3DFDC2B048307":
		        { 
					var fi1 = fi;
					if(fi.ListType == "List" && fi.FieldType == "Class" && fi.ClassID == "1FC3DF7FCA047507")
					{
						fi1 = sr.Read();
						int.TryParse(fi1.Value, out int count1);
						this.BonusLoot = new List<BonusLoot>(new BonusLoot[count1]);
						for(int i1 = 0; i1 < count1; i1++)
						{			
							fi1 = sr.Read();
							if(fi1.Mode == 'E' && fi1.FieldID == "2FC3DFDC2B048307")
								break;
							long static_id = 0;
							uint hash = 0;
							BonusLoot val1 = null;
							if(!string.IsNullOrEmpty(fi1.StaticID) && fi1.StaticID != "0")
								long.TryParse(fi1.StaticID, out static_id);		
							if(static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
								val1 = (BonusLoot)ClassCreator.StaticObjects[static_id];
							else
							{
								if(!string.IsNullOrEmpty(fi1.Hash) && fi1.Hash != "0")
									uint.TryParse(fi1.Hash, out hash);			 					
								if(hash != 0 && sr.Exists(hash))
									val1 = (BonusLoot)sr.Objects[hash];
								else if(fi1.Mode != 'P')
								{
									// The new element is stored under its hash before it loads, so
									// later or nested references with the same hash resolve to it.
									val1 = new BonusLoot();
									if(hash != 0) sr.Objects[hash] = val1;
									val1.Load(sr);
								}
							}			 
							this.BonusLoot[i1] = val1;
						}
						
						}
					// After the elements, or after a header that does not match, the reader
					// advances to the list's own 'E' so the next item read belongs to this object
					// again.
					if(fi1.Mode == 'E' && fi1.FieldID == "2FC3DFDC2B048307")
					{ }
					else
						do
						{
							fi1 = sr.Read();
							if(fi1.Mode == 'E' && fi1.FieldID == "2FC3DFDC2B048307")  break;  
						} while(!sr.EndFile);
					break;			
		        }			 	
            }
		}
	}
	/// <summary>
	/// Looks for a "CreatureFamily" object in the parsed text and applies it only if it has fields;
	/// the root is freed in every case, and any exception from the patch is passed on.
	/// </summary>
	public override void LoadMod(string data)
	{
		using ( var sr = new GStringReader(data) ) 
		{
			if(sr.RootObject != null) 
			{
				var sr_ = sr.RootObject.ReadObject("CreatureFamily");
				try{
					if(sr_ != null && sr_.Fields != null && sr_.Fields.Count > 0) 
						LoadMod(sr_);
				}catch(Exception e) {
					throw e;
				}finally{
					sr.RootObject.Free();
				}
			}
		}	
	}
	/// <summary>
	/// Patches in place: a scalar changes only if its key is present. A BonusLoot child is used
	/// only when it has a nonzero StaticObjectID. It patches the existing element with that
	/// Static_ObjectID, or else a new element is created, appended and registered in both static
	/// registries.
	/// </summary>
	public override void LoadMod(ReadItem sr)
	{
		if(sr == null) 
			return;
		
		ReadItem sr_;
		if(sr.Exists("ID"))
			ID = sr.ReadInt64("ID");
		if(sr.Exists("Name"))
			Name_TagID = sr.ReadInt64("Name");
		if(sr.Exists("Description"))
			Description_TagID = sr.ReadInt64("Description");
		sr_ = sr.ReadObject("BonusLoot");
		if(sr_ != null)
		{
			foreach( var key1 in sr_.Fields )
			{
				long static_id = 0;
				if(key1.Value.Exists("StaticObjectID"))
					static_id = key1.Value.ReadInt64("StaticObjectID");
				if(static_id != 0)
				{
					BonusLoot val1 = null;
					foreach(var val2 in BonusLoot)
					{
						if(val2.Static_ObjectID == static_id)
						{
							val1 = val2;
							break;
						}
					}
					if(val1 != null)
					{
						val1.LoadMod(key1.Value);
					}else{
						// The new element is created only when the outer object has a "BonusLoot"
						// key; its StaticObjectID becomes BonusLoot_ObjectID and the registry key.
						if(sr.Exists("BonusLoot"))
						{
							val1 = new BonusLoot();
							val1.LoadMod(key1.Value);
							this.BonusLoot.Add(val1);					
							if(key1.Value.Exists("StaticObjectID"))
							{
								val1.BonusLoot_ObjectID = key1.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[ val1.BonusLoot_ObjectID ] = val1;
								ClassCreator.AllStaticObjects[ val1.BonusLoot_ObjectID ] = val1;
							}
						}
					}
				}
			}
		}   
	}
	
	public override void InitMod(string data)
	{
		using ( var sr = new GStringReader(data) ) 
		{
			if(sr.RootObject != null) 
			{
				var sr_ = sr.RootObject.ReadObject("CreatureFamily");
				try{
					if(sr_ != null && sr_.Fields != null && sr_.Fields.Count > 0) 
						InitMod(sr_);
				}catch(Exception e) {
					throw e;
				}finally{
					sr.RootObject.Free();
				}
			}
		}	
	}
	/// <summary>
	/// Forwards InitMod to existing elements whose Static_ObjectID matches a child's
	/// StaticObjectID; it never adds elements and never changes the scalars.
	/// </summary>
	public override void InitMod(ReadItem sr)
	{
		if(sr == null) 
			return;
		
		ReadItem sr_;
		sr_ = sr.ReadObject("BonusLoot");
		if(sr_ != null)
		{
			foreach( var key1 in sr_.Fields )
			{
				long static_id = 0;
				if(key1.Value.Exists("StaticObjectID"))
					static_id = key1.Value.ReadInt64("StaticObjectID");
				if(static_id != 0)
				{
					BonusLoot val1 = null;
					foreach(var val2 in BonusLoot)
					{
						if(val2.Static_ObjectID == static_id)
						{
							val1 = val2;
							break;
						}
					}
					if(val1 != null)
					{
						val1.InitMod(key1.Value);
					}
				}
			}
		}   
	}
	
	/// <summary>
	/// An empty tag name falls back to "CreatureFamily", the same default that Deserialize uses.
	/// </summary>
	public override string Serialize(string tag_name)
	{
		if(tag_name == "") tag_name = "CreatureFamily";
		using ( var sw = new GStringWriter() ) { Serialize(sw, tag_name); return sw.ToString(); } 
	}
	/// <summary>
	/// Writes the ClassID that Deserialize checks and always writes all three scalars. Each element
	/// gets an ObjectID field when it is static; otherwise it gets a Hash field, plus a nested
	/// object the first time this writer sees that hash. Null elements write nothing, so those
	/// slots come back null.
	/// </summary>
	public override void Serialize(GStringWriter sw, string tag_name)
	{
		if(tag_name == "") tag_name = "CreatureFamily";
		if(sw == null) sw = new GStringWriter();
		sw.WriteObject(tag_name);
		sw.WriteField("ClassID", 5755641304864438464L);
		sw.WriteField("ID", this.ID);
		sw.WriteField("Name", this.Name_TagID);
		sw.WriteField("Description", this.Description_TagID);
		
		if(BonusLoot != null)
		{
			sw.WriteObject("BonusLoot");
			sw.WriteField("Count", BonusLoot.Count);
			for(int i = 0; i < BonusLoot.Count; i++)
			{
				if(BonusLoot[i] != null)
				{
					if(BonusLoot[i].BonusLoot_ObjectID != 0)
						sw.WriteField("BonusLoot["+i+"].ObjectID", BonusLoot[i].BonusLoot_ObjectID);
					else
					{
						sw.WriteField("BonusLoot["+i+"].Hash", BonusLoot[i].GetHashCode());
						if(!sw.ObjSet.Contains(BonusLoot[i].GetHashCode()))
						{
							BonusLoot[i].Serialize(sw, "BonusLoot["+i+"]");
							sw.ObjSet.Add(BonusLoot[i].GetHashCode());							
						}
					}
					
				}
			}
			sw.WriteEndObject("BonusLoot");
		}
		sw.WriteEndObject(tag_name);
	}
	/// <summary>
	/// Returns null when the tag is absent or empty. When ClassID does not match, it returns a new
	/// instance that is left unfilled; the parse root is freed either way.
	/// </summary>
	public static CreatureFamily Deserialize(string data, string tag_name, bool isStatic = false) 
	{
		if(tag_name == "") tag_name = "CreatureFamily";
		using ( var sr = new GStringReader(data) ) 
		{
			if(sr.RootObject != null) 
			{
				var sr_ = sr.RootObject.ReadObject(tag_name);
				try{
					if(sr_ != null && sr_.Fields != null && sr_.Fields.Count > 0) 
					{	
						var val = new CreatureFamily(); 
						if(sr_.ReadInt64("ClassID") == 5755641304864438464L) val.Deserialize(sr_, isStatic);
						return val;
					}
				} catch(Exception e) { 
					throw e;
				} finally {
					sr.RootObject.Free();
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Resets BonusLoot to an empty list first, so a null item leaves an empty list. With isStatic
	/// set, the StaticObjectID goes into AllStaticObjects only when that key is not yet there, so
	/// the first instance to register it keeps it.
	/// </summary>
	public override void Deserialize(ReadItem sr, bool isStatic = false)
	{
		BonusLoot = new List< BonusLoot >();
		if(sr != null)
		{
			int hash=0;
			long val1;
			ReadItem sr1 = null;
			if(sr.Exists("StaticObjectID") && isStatic)
			{
				CreatureFamily_ObjectID = sr.ReadInt64("StaticObjectID");
				if(CreatureFamily_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(CreatureFamily_ObjectID))
				ClassCreator.AllStaticObjects[ CreatureFamily_ObjectID ] = this;
			}
			ID = sr.ReadInt64("ID");
			Name_TagID = sr.ReadInt64("Name");
			Description_TagID = sr.ReadInt64("Description");
			sr1 = sr.ReadObject("BonusLoot");
			if(sr1 != null) 
			{
				int count1 = sr1.ReadInt32("Count");
				// Slots start as null and stay null when an ObjectID is not registered or an
				// element has no entry.
				BonusLoot = new List<BonusLoot>(new BonusLoot[count1]);
				for(int i1 = 0; i1 < count1; i1++)
				{
					if(sr1.Exists("BonusLoot["+i1+"].ObjectID"))
					{
						val1 = sr1.ReadInt64("BonusLoot["+i1+"].ObjectID");
						if(val1 != 0 && ClassCreator.StaticObjects.ContainsKey(val1))
							BonusLoot[i1] = (BonusLoot)ClassCreator.StaticObjects[ val1 ];
					}else if(sr1.Exists("BonusLoot["+i1+"]") || sr1.Exists("BonusLoot["+i1+"].Hash"))
					{	
						// A hash already known to the string reader gives the shared instance.
						// Otherwise the nested object is built and stored under its hash, so if
						// elements 0 and 1 both carry hash 77, element 1 reuses element 0. A zero
						// hash is never stored.
						hash = sr1.ReadInt32("BonusLoot["+i1+"].Hash");
						if(hash != 0 && sr1.StringReader.Exists(hash)){
							BonusLoot[i1] = (BonusLoot)sr1.StringReader.Objects[ hash ];
						} else {
							BonusLoot[i1] = new BonusLoot();
							var sr2 = sr1.ReadObject("BonusLoot["+i1+"]");
							BonusLoot[i1].Deserialize(sr2, isStatic);
							if(hash != 0) sr1.StringReader.Objects[hash]=BonusLoot[i1];
						}
					}
				}
			}
		}		
	}
	
}
}
