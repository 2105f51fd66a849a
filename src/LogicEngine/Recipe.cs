/*
 * Defines a recipe object that holds a list of item types and an integer output value, along with
 * the code that copies, persists and reloads it. Each format writes the ID, the Items list and
 * OutputValue, and its reader restores them in the same order: dictionary packing, plain binary,
 * version-safe binary with per-field hashes and end positions, FSItem record files, and tagged
 * text. In the binary, record and text formats, an item with a nonzero static object ID is written
 * only as that ID and is resolved back through ClassCreator.StaticObjects. Other items shared
 * within one write are written once and later referenced by a hash, which the reader maps back
 * through its object table. The mod methods merge text data into existing items matched by static
 * ID.
 */
using System;
using System.Collections.Generic;
using IO = System.IO;
namespace LogicEngine
{
	public class Recipe : BaseObject, IPackable, IClonable
	{
		/// <summary>
		/// Static hook raised only from the parameterless constructor. Objects built by the
		/// deserializers and UnPack trigger it; copies made by the copy constructor and the Clone
		/// methods do not.
		/// </summary>
		public static Action<Recipe> OnObjectCreated;
    
		public override string EditorObjectName { get; set; }
		/// <summary>
		/// May be null after reading a -1 count, and may contain null entries, which each format
		/// encodes separately.
		/// </summary>
		public System.Collections.Generic.List<clItemType> Items = new System.Collections.Generic.List<clItemType>();
		/// <summary>
		/// Defaults to 1 for a new Recipe; Clear sets it to 0.
		/// </summary>
		public int OutputValue = 1;
		/// <summary>
		/// Pack_Num and Pack_ID record this object's index in the pack list and the pass it was
		/// packed in. A second reference in the same Pack pass then returns the existing index
		/// instead of adding a duplicate entry.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;
		/// <summary>
		/// Backing value for Static_ObjectID, set by Deserialize when isStatic is true. A nonzero
		/// value registered in ClassCreator.StaticObjects makes Pack emit only a reference.
		/// </summary>
		public long Recipe_ObjectID;

		/// <summary>
		/// The item this recipe makes: the first item or food type (ItemLogic.GetRecipes) that lists
		/// it among its Recipes; null if none does.
		/// </summary>
		public clItemType GetItem()
		{
			return ItemLogic.GetRecipes().Find(item => item.Recipes.Contains(this));
		}
    
		private delegate void DReadRecipeField(GBufferReader br, Recipe obj);
		/// <summary>
		/// Readers for the version-safe format, keyed by hash strings. Each field is registered
		/// twice, under the hash of its name and type and under the hash of a numeric pair, so
		/// DeserializeFieldVersionSafe can match either key that SerializeBinVersionSafe writes.
		/// </summary>
		private static System.Collections.Generic.Dictionary<string, DReadRecipeField> ReadField = new System.Collections.Generic.Dictionary<string, DReadRecipeField>();
		static Recipe()
		{
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389L, 8L)] = (GBufferReader br, Recipe obj) =>
			{
				obj.ID = br.ReadInt64();
			};
			// Mirrors the element encoding of SerializeBinVersionSafe. A count of -1 means a null
			// list. Per element: -1 is a null entry; -2 is followed by a static ID, which becomes
			// null if it is zero or unregistered; a hash already read reuses that object; any
			// other hash is followed by a class name and the object's own version-safe data.
			ReadField[Utils.GetHash("Items", "List<clItemType>")] = ReadField[Utils.GetHash(5654057847135239088L, 1405742100731796767L)] = (GBufferReader br, Recipe obj) =>
			{
				int hashID = 0;
				int count = 0;
				count = br.ReadInt32();
				if(count == -1) { obj.Items = null; return; }
				obj.Items = new System.Collections.Generic.List<clItemType>();
				for(int i = 0; i < count; i++)
				{
					hashID = br.ReadInt32();
				    if (hashID == -1)
				    {
				        obj.Items.Add(null);
				        continue;
				    }

				    if (hashID == -2)
				    {
				        var static_obj_id = br.ReadInt64();
				        if (static_obj_id != 0L && ClassCreator.StaticObjects.ContainsKey(static_obj_id))
				        {
				            obj.Items.Add((clItemType)ClassCreator.StaticObjects[static_obj_id]);
				        }
				        else
				        {
				            obj.Items.Add(null);
				        }
				        continue;
				    }

				    if (br.ContainReadObject(hashID))
				    {
				        obj.Items.Add((clItemType)br.GetReadObject(hashID));
				        continue;
				    }

				    // If ClassCreator.Create gives no clItemType, null is added and no object data
				    // is read for this entry.
				    var item = ClassCreator.Create(br.ReadString()) as clItemType;
				    if (item != null)
				    {
				        // Registering the item before reading its fields lets later references to
				        // the same hash, including ones inside its own data, resolve to this
				        // instance.
				        br.AddToReadObject(hashID, item);
				        item.DeserializeBinVersionSafe(br);
				    }

				    obj.Items.Add(item);
				}
			};
			ReadField[Utils.GetHash("OutputValue", "int")] = ReadField[Utils.GetHash(8495236798023369420L, 1L)] = (GBufferReader br, Recipe obj) =>
			{
				obj.OutputValue = br.ReadInt32();
			};
		}
    	
		public Recipe()
			: base()
		{
			if(OnObjectCreated != null)
				OnObjectCreated(this);
		}
    
		/// <summary>
		/// Always passes false for goInDeep to the base, whatever the caller asked;
		/// GetAbilityFieldList below forwards it unchanged.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}
    
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
	
		public override long Static_ObjectID
		{
			get { return Recipe_ObjectID; }
		}
		~Recipe()
		{
        
		}
    
		/// <summary>
		/// Copies values without cloning: ID becomes equal to the source's, and Items becomes the
		/// same list instance, so later changes to that list show in both recipes. A null source
		/// leaves this object unchanged.
		/// </summary>
		public void CopyFrom(Recipe obj)
		{
			if(obj == null)
				return;
        
			ID = obj.ID;
			Items = obj.Items;
			OutputValue = obj.OutputValue;
		}
    
		/// <summary>
		/// Used by all three Clone methods. The copy gets a fresh ID from Uin.NewUIN and a new
		/// Items list holding the same item references, with null entries kept; Items stays null
		/// when the source's list is null. A null source returns before any field is set, and
		/// OnObjectCreated is not raised.
		/// </summary>
		public Recipe(Recipe obj)
		{
			if(obj == null) return;
			ID = Uin.NewUIN;
			if (obj.Items != null)
			{
				Items = new System.Collections.Generic.List<clItemType>();
				for(int i = 0; i < obj.Items.Count; i++)
				{
					if(obj.Items[i] != null)
					{
						if(ClassCreator.StaticObjects.ContainsKey(obj.Items[i].Static_ObjectID))
							Items.Add((clItemType)obj.Items[i]);
						else
							Items.Add((clItemType)obj.Items[i]);
					}
					else
						Items.Add(null);
				}
			}
			else 
				Items = null;
			OutputValue = obj.OutputValue;
		}
    
		/// <summary>
		/// Empties the existing list in place rather than replacing it, so a Recipe sharing this
		/// list through CopyFrom is emptied too. OutputValue becomes 0, not the constructor default
		/// of 1.
		/// </summary>
		public override void Clear()
		{
			if(Items != null) Items.Clear();
			OutputValue = 0;
			base.Clear();
		}
    
		/// <summary>
		/// Three clone entry points that differ only in return type, each built by the copy
		/// constructor.
		/// </summary>
		public Recipe Clone() { return new Recipe(this); }
		public object CloneObject() { return new Recipe(this); }
		public BaseObject CloneParent() { return new Recipe(this); }
    
		#region PackObject
		/// <summary>
		/// Starts a packing pass using the current tick count as the pass ID, so Pack_ID values
		/// left by earlier passes no longer match and every object is packed afresh.
		/// </summary>
		public override System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> PackObject()
		{
			var packList = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();
			long packID = System.DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}
    
		/// <summary>
		/// Adds this recipe to packList as a dictionary and returns a reference string made of the
		/// type name, '#' and a number. Example: a Recipe whose entry gets index 4 returns
		/// "Recipe#4", and a second call in the same pass hits the Pack_ID check and returns
		/// "Recipe#4" again without adding an entry. A registered static object returns its static
		/// ID instead and packs no fields.
		/// </summary>
		public override object Pack(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList, long packID)
		{
			string sType = this.GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return sType + "#" + Static_ObjectID;
			if (Pack_ID == packID) return sType + "#" + Pack_Num;
			var item = new System.Collections.Generic.Dictionary<string, object>();
			int n = Global.AddItem(packList, item);
			// Pack_ID and Pack_Num are set before Items are packed, so a cycle leading back to
			// this recipe stops at the check above.
			Pack_ID = packID;
			Pack_Num = n;
			item["Pack_Num"] = n;
			// A zero ID is omitted, and UnPack then keeps whatever ID the new instance already
			// has.
			if (ID != 0)
				item["ID"] = ID.ToString();
			// A null Items list writes no key, so UnPack leaves Items as the empty list a new
			// Recipe starts with.
			if (Items != null)
			{
				System.Collections.Generic.List<object> to_Items = new System.Collections.Generic.List<object>();
				foreach (var m_Items in Items)
					to_Items.Add(m_Items.Pack(packList, packID));

				item["Items"] = to_Items;
			}//if (Items != null)
			item["OutputValue"] = OutputValue;
			return sType + "#" + n;
		}
    
		/// <summary>
		/// Treats entry 0 as the root recipe. Returns null for a null or empty list or a null first
		/// entry. objList caches each built object by index, so shared and cyclic references
		/// resolve to one instance.
		/// </summary>
		public static Recipe UnPackObject(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				var objList = new System.Collections.Generic.Dictionary<int, object>();
				return (Recipe)UnPack(packList, 0, objList);
			}
			return null;
		}
    
		/// <summary>
		/// Values with any bit set above the low 32 are static object IDs looked up in
		/// ClassCreator.StaticObjects; other values are indexes into packList. Example: id 3
		/// returns the cached object for index 3 or builds a Recipe from packList[3]. An
		/// unregistered static ID or an index past the end returns null.
		/// </summary>
		public static object UnPack(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList, long id, System.Collections.Generic.Dictionary<int, object> objList)
		{
			if ((id >> 32) != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
			}
			else
			{
				int n = (int)id;
				object res;
				if (objList.TryGetValue(n, out res)) return res;
				if (n < packList.Count)
				{
					var item = packList[n];
					var obj = new Recipe();
					// Cached before its fields are read, so an item that refers back to this index
					// gets this same instance.
					objList[n] = obj;
					if (item.TryGetValue("Pack_Num", out res))
						obj.Pack_Num = Convert.ToInt32(res);
					if (item.TryGetValue("ID", out res))
						obj.ID = Convert.ToInt64(res);
					if (item.TryGetValue("Items", out res))
					{
						// Each element is whatever the item's Pack returned, decoded by
						// ClassCreator.UnPack with the same packList and cache.
						var m_Items = (System.Collections.Generic.List<object>)res;
						obj.Items = new System.Collections.Generic.List<clItemType>(m_Items.Count);
						foreach (var to_Items in m_Items)
							obj.Items.Add((clItemType)ClassCreator.UnPack(to_Items, packList, objList));
					}
					if (item.TryGetValue("OutputValue", out res))
						obj.OutputValue = Convert.ToInt32(res);
					return obj;
				}//if (n < packList.Count)
			}//if ((id >> 32) != 0)
			return null;
		}
		#endregion
    
		#region Serialization and Deserialization
		/// <summary>
		/// WriteAllBytes replaces any existing file with the uncompressed SerializeBin output.
		/// </summary>
		public override void SerializeToBinFile(string fileName)
		{
			IO::File.WriteAllBytes(fileName, SerializeBin());
		}
    
		public override void SerializeToBinFileZip(string fileName)
		{
			IO::File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
    
		public override byte[] SerializeBin()
		{
			// Each call creates a new writer, so each shared item is written in full once within
			// this buffer.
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
		/// Layout: class name, ID, then the item count (or -1 for a null list), then per item
		/// either -1 for null, -2 plus the static ID, or the item's HashID plus its full data the
		/// first time that hash appears. OutputValue comes last. DeserializeBin reads the same
		/// fields in the same order without field tags, so any change here must be mirrored there.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("Recipe");//write class name
			bw.Write(ID);
			if (Items == null) bw.Write(-1); else
			{
				bw.Write(Items.Count);
				for (int i = 0; i < Items.Count; i++)
				{
					if (Items[i] == null)
					{
						bw.Write(-1);
						continue;
					}
					// Static items are stored by ID only; the reader resolves them through
					// ClassCreator.StaticObjects and yields null if that ID is not registered at
					// load time.
					if (Items[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Items[i].Static_ObjectID);
						continue;
					}

					int hashItems_i = Items[i].HashID;
					bw.Write(hashItems_i);
					// Later occurrences of an item already written in this buffer store only its
					// hash, which the reader maps back through its read-object table.
					if (!bw.ContainSavedObject(hashItems_i))
					{
						bw.AddToSaveObject(hashItems_i);
						Items[i].SerializeBin(bw);
					}
				}
			}
			bw.Write(OutputValue);
		}//SerializeBin
    
		public override void SerializeToBinFileVersionSafe(string fileName)
		{

			IO::File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
    
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			IO::File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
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
		/// Layout: class name, the field count 3, then per field two hash strings, an end-position
		/// int and the value. The reader uses the hashes to pick a field reader and the end
		/// position to skip fields it does not know. Adding a field means raising the count,
		/// writing its block here and registering a reader in the static constructor.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("Recipe");//write class name
			bw.Write(3);
			bw.Write(Utils.GetHash(3567536618255688389L, 8L));
			bw.Write(Utils.GetHash("ID", "long"));
			// Placeholder for the end position. After the value is written, the writer seeks back
			// to startPos, overwrites it with finishPos, and returns to finishPos. Example: a
			// placeholder at 40 with the writer ending at 52 gets 52 written at 40, and writing
			// continues at 52.
			int startPos = bw.Position;
			bw.Write(startPos);
			bw.Write(ID);
			int finishPos = bw.Position;
			bw.Position = startPos;
			bw.Write(finishPos);
			bw.Position = finishPos;
			// Same element encoding as SerializeBin, but nested items are written in their
			// version-safe form.
			bw.Write(Utils.GetHash(5654057847135239088L, 1405742100731796767L));
			bw.Write(Utils.GetHash("Items", "List<clItemType>"));
			startPos = bw.Position;
			bw.Write(startPos);
			if (Items == null) bw.Write(-1); else
			{
				bw.Write(Items.Count);
				for (int i = 0; i < Items.Count; i++)
				{
					if (Items[i] == null)
					{
						bw.Write(-1);
						continue;
					}
					if (Items[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Items[i].Static_ObjectID);
						continue;
					}

					int hashItems_i = Items[i].HashID;
					bw.Write(hashItems_i);
					if (!bw.ContainSavedObject(hashItems_i))
					{
						bw.AddToSaveObject(hashItems_i);
						Items[i].SerializeBinVersionSafe(bw);
					}
				}
			}
			finishPos = bw.Position;
			bw.Position = startPos;
			bw.Write(finishPos);
			bw.Position = finishPos;
			bw.Write(Utils.GetHash(8495236798023369420L, 1L));
			bw.Write(Utils.GetHash("OutputValue", "int"));
			startPos = bw.Position;
			bw.Write(startPos);
			bw.Write(OutputValue);
			finishPos = bw.Position;
			bw.Position = startPos;
			bw.Write(finishPos);
			bw.Position = finishPos;
		}//SerializeBinVersionSafe
    
		public override void DeserializeFromBinFile(string fileName)
		{
			// A missing file is ignored, leaving this object unchanged.
			if (IO::File.Exists(fileName))
				DeserializeBin(IO::File.ReadAllBytes(fileName));
		}
    
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (IO::File.Exists(fileName))
				DeserializeBin(Utils.DecompressData(IO::File.ReadAllBytes(fileName)));
		}
    
		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				// Skips the class name that SerializeBin writes first.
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

		/// <summary>
		/// Reads fields in SerializeBin's order. The codes -1 and -2 are checked before the
		/// read-object table, so those values are never looked up as hashes. A static ID that is
		/// zero or unregistered becomes a null entry.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int objID = 0, count = 0;
			ID = br.ReadInt64();
			count = br.ReadInt32();
			if (count == -1) { Items = null; } else
			{
				Items = new System.Collections.Generic.List<clItemType>();
				for (int i = 0; i < count; i++)
				{
					objID = br.ReadInt32();
                    if (objID == -1)
                    {
                        Items.Add(null);
                        continue;
                    }

                    if (objID == -2)
                    {
                        var static_obj_id = br.ReadInt64();
                        if (static_obj_id != 0L && ClassCreator.StaticObjects.ContainsKey(static_obj_id))
                        {
                            Items.Add((clItemType)ClassCreator.StaticObjects[static_obj_id]);
                        }
                        else
                        {
                            Items.Add(null);
                        }

                        continue;
                    }

                    if (br.ContainReadObject(objID))
                    {
                        Items.Add((clItemType)br.GetReadObject(objID));
                        continue;
                    }

                    // An unrecognized class name gives null, which is added without reading that
                    // object's data.
                    var load_item = ClassCreator.Create(br.ReadString()) as clItemType;
                    if (load_item != null)
                    {
                        // Registered before its fields are read, so later references to the same
                        // hash resolve to this instance.
                        br.AddToReadObject(objID, load_item);
                        load_item.DeserializeBin(br);
                    }

                    Items.Add(load_item);
				}
			}
			OutputValue = br.ReadInt32();
		}//Deserialize
    
		/// <summary>
		/// Builds a new Recipe, which raises OnObjectCreated, after skipping the leading class
		/// name.
		/// </summary>
		public static Recipe DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
    
		public static Recipe DeserializeObject(GBufferReader br)
		{
			var obj = new Recipe();
			obj.DeserializeBin(br);
			return obj;
		}
    
		/// <summary>
		/// Reads the field count and then each field block. Any exception stops reading, is logged
		/// through Error.AddError and returns false, leaving the fields read so far in place. The
		/// byte[] and file overloads discard this result.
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
			catch (Exception e)
			{
				res = false;
				Error.AddError(e.Message);
			}

			return res;
		}//DeserializeBinVersionSafe
    
		/// <summary>
		/// Each block starts with the numeric-pair hash, the name-and-type hash and the field's end
		/// position. The reader is looked up by the first hash, then by the second after logging an
		/// error. If neither matches, a second error is logged and the read position jumps to the
		/// end position, skipping the value.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			var sHashID = br.ReadString();
			var sHashName = br.ReadString();
			var nSize = br.ReadInt32();

			if (ReadField.ContainsKey(sHashID))
			{
				ReadField[sHashID](br, this);
				return;
			}

			Error.AddError("DeserializeBinVersionSafe: HashID Recipe."+ sHashName + " not found. Try load by hashName...");
			if (ReadField.ContainsKey(sHashName))
			{
				ReadField[sHashName](br, this);
				return;
			}

			Error.AddError("DeserializeBinVersionSafe: HashName Recipe." + sHashName + " not found. Goto next field.");
			br.Position = nSize;
		}//DeserializeFieldVersionSafe

		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			// A missing file is ignored.
			if (IO::File.Exists(fileName))
				DeserializeBinVersionSafe(Utils.DecompressData(IO::File.ReadAllBytes(fileName)));
		}
    
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (IO::File.Exists(fileName))
				DeserializeBinVersionSafe(IO::File.ReadAllBytes(fileName));
		}
    
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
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
    
		public static Recipe DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
    
		public static Recipe DeserializeObjectVersionSafe(GBufferReader br)
		{
			var obj = new Recipe();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		#endregion
    
		#region Estimate
		/// <summary>
		/// Counts the progress steps Save will produce: one each for the opening and closing
		/// records and one per written property. For Items it counts the header, the Count record,
		/// each element (or the nested item's own steps on its first occurrence) and the end
		/// record. Zero ID and zero OutputValue are skipped exactly as Save skips them, and
		/// pc.ObjSet tracks first occurrences as fs.ObjSet does.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (ID != 0)
				pc.IncMax();
			if (Items != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < Items.Count; i++)
				{
					if (Items[i] != null)
					{
						if (Items[i].clItemType_ObjectID != 0)
						{
							pc.IncMax();
							continue;
						}
                
						if (!pc.ObjSet.Contains(Items[i].GetHashCode()))
						{
							pc.ObjSet.Add(Items[i].GetHashCode());
							Items[i].CalcMaxSize(pc);
						}
						else
							pc.IncMax();
						continue;
					}
					pc.IncMax();
				}
				pc.IncMax();
			}
			if (OutputValue != 0)
				pc.IncMax();
			pc.MaxValue++;
		}
		#endregion
    
		#region Save/Load
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			// The progress maximum is computed before any record is written. The record stream is
			// built in memory and written to the file in one step.
			if (prg != null)
				CalcMaxSize(prg);
			byte[] buf = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "Recipe", "0F773FA01E0179BA", ((uint)GetHashCode()).ToString());

				buf = fs.ToArray();
			}
        
			IO::File.WriteAllBytes(fileName, buf);
		}
    
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			// Same records as Save, but the file name is handed to FileStringSaver rather than
			// writing the bytes here.
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "Recipe", "0F773FA01E0179BA", ((uint)GetHashCode()).ToString());
			}
		}
    
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// The record stream has an 'O' opening record, 'P' records for nonzero ID and
			// OutputValue, an Items block, and an 'E' closing record carrying objID. The FieldID
			// strings are the keys Load's switch matches, so the two must stay in step.
			if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "0F773FA01E0179BA", FieldID = objID, KeyValue = key, Hash = objHash });
			else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
        
			if (ID != 0)
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
			if (Items != null)
			{
				// The 'O' header carries the ListType, FieldType and ClassID that Load checks,
				// followed by a Count record, one record or nested object per element, and an 'E'
				// record with the Items field ID. Elements are written as follows: a nonzero
				// clItemType_ObjectID as a StaticID only; first occurrences as nested objects
				// keyed by hash code; repeats as a Hash only; nulls as Value "null".
				fs.Write(new FSItem('O') { Name = "Items", FieldID = "4E773FA7CE017BB0", ListType = "List", FieldType = "Class", ClassID = "138232FE1FEE1D1F", Hash = ((uint)Items.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Items.Count.ToString() });
				for (int i = 0; i < Items.Count; i++)
				{
					if (Items[i] != null)
					{
						if (Items[i].clItemType_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "Items[" + i + "]", StaticID = Items[i].clItemType_ObjectID.ToString() });
							continue;
						}

						if (!fs.ObjSet.Contains(Items[i].GetHashCode()))
						{
							fs.ObjSet.Add(Items[i].GetHashCode());
							Items[i].Save(fs, "Items[" + i + "]", "", ((uint)Items[i].GetHashCode()).ToString());
						}
						else
							fs.Write(new FSItem('P') { Name = "Items[" + i + "]", Hash = ((uint)Items[i].GetHashCode()).ToString() });
						continue;
					}
					fs.Write(new FSItem('P') { Name = "Items[" + i + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "Items", FieldID = "4E773FA7CE017BB0" });
			}
			if (OutputValue != 0)
				fs.Write(new FSItem('P') { Name = "OutputValue", FieldType = "Int", FieldID = "75E524DBAD0282CC", Value = OutputValue.ToString() });
        
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
    
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (IO::File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(IO::File.ReadAllBytes(fileName), prg))
				{
					Load(fs);
				}
			}
		}
    
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (IO::File.Exists(fileName))
			{
				using (FileStringLoader sr = new FileStringLoader(fileName, prg))
				{
					Load(sr);
				}
			}
		}

		public override void Load(FileStringLoader sr)
		{
			// Reads records until an 'E' record at this level and dispatches on FieldID; records
			// with unknown field IDs are consumed and ignored. A nested object's Load consumes its
			// own records through its closing 'E'.
			while (!sr.EndFile)
			{
				var item = sr.Read();
				if (item.Mode == 'E') return;

				switch (item.FieldID)
				{
					// The ID is read only from a record typed Long. A record of any other type is
					// treated as a block start, and everything up to the matching ID end record is
					// skipped.
					case "31826FA7165422C5":
						{
							var item31826FA7165422C5 = item;

							if (item.FieldType == "Long")
							{
								if ((item31826FA7165422C5.Mode == 'E') && (item31826FA7165422C5.FieldID == "31826FA7165422C5"))
									break;
								ID = item31826FA7165422C5.AsLong();
							}
							else if ((item31826FA7165422C5.Mode != 'E') || ((item31826FA7165422C5.Mode == 'E') && (item31826FA7165422C5.FieldID != "31826FA7165422C5")))
								while (true)
								{
									item31826FA7165422C5 = sr.Read();
									if ((item31826FA7165422C5.Mode == 'E') && (item31826FA7165422C5.FieldID == "31826FA7165422C5"))
										break;
									if (sr.EndFile) break;
								}
							break;
						}
					case "4E773FA7CE017BB0":
						{
							var item4E773FA7CE017BB0 = item;

							if ((item.ListType == "List") && (item.FieldType == "Class") && (item.ClassID == "138232FE1FEE1D1F"))
							{
								// The first record after the header is Count, and an unparsable
								// count gives 0. Items is pre-filled with that many nulls, so
								// elements not resolved below stay null.
								item4E773FA7CE017BB0 = sr.Read();
                        
								Int32.TryParse(item4E773FA7CE017BB0.Value, out var n);
								Items = new System.Collections.Generic.List<clItemType>(new clItemType[n]);
								for (int i = 0; i < n; i++)
								{
									item4E773FA7CE017BB0 = sr.Read();
									if ((item4E773FA7CE017BB0.Mode == 'E') && (item4E773FA7CE017BB0.FieldID == "4E773FA7CE017BB0"))
										break;

									long static_id = 0;				
									uint hashID = 0;
									clItemType obj = null;

									// Per element, resolution goes in this order: a registered
									// StaticID; then an object already loaded under the same hash;
									// then, for any record that is not 'P', a new clItemType
									// loaded from the following records and registered under its
									// hash. A 'P' record with none of these, such as the "null"
									// value, leaves the slot null.
									if (!string.IsNullOrEmpty(item4E773FA7CE017BB0.StaticID) && item4E773FA7CE017BB0.StaticID != "0")
										Int64.TryParse(item4E773FA7CE017BB0.StaticID, out static_id);

									if ((static_id != 0) && ClassCreator.StaticObjects.ContainsKey(static_id))
										obj = (clItemType)ClassCreator.StaticObjects[static_id];
									else
									{
										if (!string.IsNullOrEmpty(item4E773FA7CE017BB0.Hash) && item4E773FA7CE017BB0.Hash != "0")
											UInt32.TryParse(item4E773FA7CE017BB0.Hash, out hashID);

										if ((hashID != 0) && sr.Exists(hashID))
											obj = (clItemType)sr.Objects[hashID];	
										else
										{
											if (item4E773FA7CE017BB0.Mode != 'P')
											{
												obj = new clItemType();
												if (hashID != 0)
													sr.Objects[hashID] = obj;
												obj.Load(sr);
											}
										}
									}
									Items[i] = obj;
								}
							}

							// After a full loop the last record read is the final element, so this
							// reads forward to consume the Items end record. It is skipped only
							// when the loop broke on that end record. A header with other types is
							// skipped the same way.
							if ((item4E773FA7CE017BB0.Mode != 'E') || ((item4E773FA7CE017BB0.Mode == 'E') && (item4E773FA7CE017BB0.FieldID != "4E773FA7CE017BB0")))
								while (true)
								{
									item4E773FA7CE017BB0 = sr.Read();
									if ((item4E773FA7CE017BB0.Mode == 'E') && (item4E773FA7CE017BB0.FieldID == "4E773FA7CE017BB0"))
										break;
									if (sr.EndFile) break;
								}
							break;
						}
					case "75E524DBAD0282CC":
						{
							var item75E524DBAD0282CC = item;

							// OutputValue is taken only from an Int record; otherwise its block is
							// skipped up to the matching end record.
							if (item.FieldType == "Int")
							{
								if ((item75E524DBAD0282CC.Mode != 'E') || ((item75E524DBAD0282CC.Mode == 'E') && (item75E524DBAD0282CC.FieldID != "75E524DBAD0282CC")))
									OutputValue = item75E524DBAD0282CC.AsInt();
							}
							else if ((item75E524DBAD0282CC.Mode != 'E') || ((item75E524DBAD0282CC.Mode == 'E') && (item75E524DBAD0282CC.FieldID != "75E524DBAD0282CC")))
								while (true)
								{
									item75E524DBAD0282CC = sr.Read();
									if ((item75E524DBAD0282CC.Mode == 'E') && (item75E524DBAD0282CC.FieldID == "75E524DBAD0282CC"))
										break;
									if (sr.EndFile) break;
								}
							break;
						}
				}
			}
		}
    
		public override void LoadMod(string data)
		{
			// Applies the "Recipe" object only if it has fields. The root object is freed even
			// when applying throws, and the exception is rethrown.
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var item = sr.RootObject.ReadObject("Recipe");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0) LoadMod(item);
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}//try...catch
				}//if (sr.RootObject != null )
			}//using(GStringReader)
		}
    
		/// <summary>
		/// Replaces ID and OutputValue only when present. Each Items entry with a nonzero
		/// StaticObjectID updates the existing item with that static ID, or else becomes a new
		/// clItemType appended to Items and registered under that ID in both static object tables.
		/// Entries without a StaticObjectID are ignored.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
        
			ReadItem item = null;
			if (sr.Exists("ID"))
			{
				ID = sr.ReadInt64("ID");
			}
			item = sr.ReadObject("Items");
			if (item != null)
			{
				foreach (var item2 in item.Fields)
				{
					long static_id = 0;
					if (item2.Value.Exists("StaticObjectID"))
						static_id = item2.Value.ReadInt64("StaticObjectID");

					if (static_id != 0)
					{
						clItemType objexist = null;
						// Linear search by static ID; the first match wins when several items
						// share it.
						for (int Items_i = 0; Items_i < Items.Count; Items_i++)
						{
							if (Items[Items_i].Static_ObjectID == static_id)
							{
								objexist = (clItemType)Items[Items_i];
								break;
							}
						}

						if (objexist != null)
						{
							objexist.LoadMod(item2.Value);
						}
						else if (sr.Exists("Items"))
						{
							objexist = new clItemType();
							objexist.LoadMod(item2.Value);
							Items.Add(objexist);
							if (item2.Value.Exists("StaticObjectID"))
							{
								objexist.clItemType_ObjectID = item2.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[objexist.clItemType_ObjectID] = objexist;
								ClassCreator.AllStaticObjects[objexist.clItemType_ObjectID] = objexist;
							}
						}
					}

				}//foreach
			}//if (item != null)
			if (sr.Exists("OutputValue"))
			{
				OutputValue = sr.ReadInt32("OutputValue");
			}
		}//LoadMod
    
		public override void InitMod(string data)
		{
			// Same parse, apply and free sequence as LoadMod(string), but calls InitMod.
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null )
				{
					var item = sr.RootObject.ReadObject("Recipe");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0) InitMod(item);
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}//try...catch
				}//if (sr.RootObject != null )
			}//using(GStringReader)
		}

		/// <summary>
		/// Unlike LoadMod, this never adds items and never touches ID or OutputValue. It only
		/// forwards each Items entry to the existing item with the same nonzero static ID.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null) return;
        
			ReadItem item = null;
			item = sr.ReadObject("Items");
			if (item != null)
			{
				foreach (var item2 in item.Fields)
				{	
					long static_id = 0;
					if (item2.Value.Exists("StaticObjectID"))
						static_id = item2.Value.ReadInt64("StaticObjectID");

					if (static_id != 0)
					{
						clItemType objexist = null;
						for (int Items_i = 0; Items_i < Items.Count; Items_i++)
						{
							if (Items[Items_i].Static_ObjectID == static_id)
							{
								objexist = (clItemType)Items[Items_i];
								break;
							}
						}

						if (objexist != null) objexist.InitMod(item2.Value);
					}

				}//foreach
			}//if (item != null)
		}//InitMod
    
		public override string Serialize(string tag_name)
		{
			// An empty tag name falls back to "Recipe".
			if (tag_name == "") tag_name = "Recipe";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
    
		/// <summary>
		/// Writes ClassID, ID, an Items object with Count, and per element either Items[i].ObjectID
		/// for static items or Items[i].Hash followed by the full item under Items[i] on its first
		/// occurrence; OutputValue comes last. Null elements write nothing, and Deserialize reads
		/// them back as null slots because it pre-fills the list. Unlike Save, zero ID and
		/// OutputValue are still written.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "Recipe";

			if(sw == null)
			sw = new GStringWriter();
        
				sw.WriteObject(tag_name);
				sw.WriteField("ClassID", 1114429389728217530);
				sw.WriteField("ID", ID);
				if (Items != null)
				{
					sw.WriteObject("Items");
					sw.WriteField("Count", Items.Count);
					for (int Items_i = 0; Items_i < Items.Count; Items_i++)
					{
                    
						if (Items[Items_i] != null)
						{
							if (Items[Items_i].clItemType_ObjectID != 0)
								sw.WriteField("Items[" + Items_i + "].ObjectID", Items[Items_i].clItemType_ObjectID);
							else
							{
								sw.WriteField("Items[" + Items_i + "].Hash", Items[Items_i].GetHashCode());

								if (!sw.ObjSet.Contains(Items[Items_i].GetHashCode()))
								{
									Items[Items_i].Serialize(sw, "Items[" + Items_i + "]");
									sw.ObjSet.Add(Items[Items_i].GetHashCode());
								}
							}
						}
					}
					sw.WriteEndObject("Items");
				}//if(Items != null)
				sw.WriteField("OutputValue", OutputValue);
				sw.WriteEndObject(tag_name);
		}//Serialize
    
		/// <summary>
		/// Returns a new Recipe when the tagged object has fields. If its ClassID differs from this
		/// class's constant, the fields are not read and a default Recipe is returned. Returns null
		/// when the root or the tag is missing or empty.
		/// </summary>
		public static Recipe Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "Recipe";
			Recipe obj;
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null )
				{
					var item = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							obj = new Recipe();
							if(item.ReadInt64("ClassID")==1114429389728217530)
								obj.Deserialize(item, isStatic);
							return obj;
						}
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}//try...catch
				}//if (sr.RootObject != null )
			}//using(GStringReader)
			return null;
		}//DeserializeObject
    
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			// Items starts as an empty list, which remains when sr is null or has no Items object.
			// With isStatic, a StaticObjectID sets Recipe_ObjectID and registers this object in
			// AllStaticObjects unless that ID is already taken.
			Items = new System.Collections.Generic.List<clItemType>();
			if (sr != null)
			{
    
				int objHash;
				long static_id;
				ReadItem item;
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					Recipe_ObjectID = sr.ReadInt64("StaticObjectID");
					if (Recipe_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Recipe_ObjectID))
						ClassCreator.AllStaticObjects[Recipe_ObjectID] = this;
				}

			   
				ID = sr.ReadInt64("ID");
				item = sr.ReadObject("Items");
				if (item != null)
				{
					int cnt_Items = item.ReadInt32("Count");
					Items = new System.Collections.Generic.List<clItemType>(new clItemType[cnt_Items]);
					for (int Items_i = 0; Items_i < cnt_Items; Items_i++)
					{
						// Per slot, an ObjectID entry resolves through StaticObjects and stays
						// null if unregistered. Otherwise a Hash already seen by the string reader
						// reuses that object, and anything else builds a new clItemType from the
						// Items[i] object and registers it under its hash. Example: a shared item
						// with hash 77 is deserialized at slot 0, and slot 2, carrying only Hash
						// 77, gets the same instance.
						if (item.Exists("Items[" + Items_i + "].ObjectID"))
						{
							static_id = item.ReadInt64("Items[" + Items_i + "].ObjectID");
							if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
							{
								Items[Items_i] = (clItemType)ClassCreator.StaticObjects[static_id];
							}
						}
						else if ((item.Exists("Items[" + Items_i + "]")) || (item.Exists("Items[" + Items_i + "].Hash")))
						{
							objHash = item.ReadInt32("Items[" + Items_i + "].Hash");
							if ((objHash != 0) && item.StringReader.Exists(objHash))
								Items[Items_i] = (clItemType)item.StringReader.Objects[objHash];
							else
							{
								Items[Items_i] = new clItemType();
								var Items_i_item = item.ReadObject("Items[" + Items_i + "]");
								Items[Items_i].Deserialize(Items_i_item, isStatic);
								if (objHash != 0)
									item.StringReader.Objects[objHash] = Items[Items_i];
							}
						}
					}
				}//if(item != null)
				OutputValue = sr.ReadInt32("OutputValue");
			}//if(sr != null)
		}//Deserialize
		#endregion
	}//Recipe
}//LogicEngine namespace
