/*
 * Keeps an owner's items as stacks keyed by item type: additions merge into the first stack of the
 * same type, and a stack is dropped once its quantity reaches zero. Each held item points back at
 * the inventory through its Inventory field. The rest of the class moves the Items list to and
 * from several formats: a packed list of dictionaries, plain binary, version-tolerant binary with
 * skippable field blocks, FSItem text records, and a tagged string format with mod overlays.
 * Objects met more than once are written in full once and then referenced by hash, pack number or
 * static ID, so each reader keeps a lookup table for the read. Each reader fills Items and then
 * calls OnAfterDeserialize to restore the back-pointers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
namespace LogicEngine
{
	/// <summary>
	/// In clones and in both binary formats, items registered as static objects are referenced by
	/// ID instead of being copied or written out in full.
	/// </summary>
	public class Inventory : IPackable, IClonable
	{

		/// <summary>
		/// Raised only by the parameterless constructor, so inventories built by the copy
		/// constructor, Clone or CloneObject do not trigger it.
		/// </summary>
		public static Action<Inventory> OnObjectCreated;
		/// <summary>
		/// Pack_ID and Pack_Num record the most recent Pack call and this object's entry number in
		/// that pack. A second visit during the same pack then returns a reference instead of
		/// adding a new entry.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;
		public Inventory PrototypeObject;
		/// <summary>
		/// Static object ID, exposed as Static_ObjectID. Deserialize sets it only when isStatic is
		/// true and the data has a StaticObjectID.
		/// </summary>
		public long Inventory_ObjectID;
		public Inventory()
		{
			// The copy constructor skips this assignment, so the HashID getter fills the hash
			// lazily when it is still zero.
			hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}

		public IHaveInventory Owner;

		public override string ToString()
		{
			return $"{Owner}'s Inventory";
		}

		/// <summary>
		/// Stacks by type. If a stack of the item's type exists, only the quantity is added, and
		/// the passed instance is not stored. Otherwise a copy made with the clItem copy
		/// constructor is stored. Example: with a stack of 3 of type A, adding an A with quantity 2
		/// leaves one stack of 5. Null items and zero quantities are ignored.
		/// </summary>
		public void AddItem(clItem item)
		{
			if (item == null)
				return;
			if (item.Quantity == 0)
				return;
			// FindItem returns only the first match, so when several stacks share a type the
			// quantity lands on the first one.
			var existing = FindItem(item.ItemType);
			if (existing != null)
			{
				existing.Quantity += item.Quantity;
				return;
			}
			var newItem = new clItem(item);
			Items.Add(newItem);
			newItem.Inventory = this;
		}

		/// <summary>
		/// A new stack is built by ItemLogic.CreateItem with the given quantity. An existing stack
		/// of the same type is increased instead.
		/// </summary>
		public void AddItem(clItemType itemType, int quantity)
		{
			var existing = FindItem(itemType);
			if (existing != null)
			{
				existing.Quantity += quantity;
				return;
			}
			var newItem = ItemLogic.CreateItem(itemType, quantity);
			Items.Add(newItem);
			newItem.Inventory = this;

		}

		/// <summary>
		/// Each entry goes through AddItem, so entries of one type collapse into one stack.
		/// </summary>
		public void AddItems(List<clItem> itemList)
		{
			foreach (var item in itemList)
			{
				AddItem(item);
			}
		}
		public void RemoveItem(clItem Item)
		{
			RemoveItem(Item, 1);
		}
		/// <summary>
		/// Acts only on an instance actually held in Items. A quantity of zero, or one above the
		/// stack size, takes the whole stack. Example: a stack of 5 asked to lose 7 is clamped to
		/// 5, drops to 0 and is removed; asked to lose 2, it keeps 3.
		/// </summary>
		public void RemoveItem(clItem Item, int quantity)
		{
			if (!Items.Contains(Item))
				return;
			if (Item.Quantity < quantity || quantity == 0)
				quantity = Item.Quantity;
			Item.Quantity -= quantity;
			if (Item.Quantity == 0)
			{
				Items.Remove(Item);
				// The removed item no longer refers to this inventory.
				Item.Inventory = null;
			}
		}
		/// <summary>
		/// Zero returns early here, unlike the clItem overload, where zero removes the whole stack.
		/// The type resolves to its first stack through FindItem.
		/// </summary>
		public void RemoveItem(clItemType ItemType, int Quantity, LogBlock log = null)
		{
			if (Quantity == 0)
				return;
			var item = FindItem(ItemType);
			RemoveItem(item, Quantity);
		}
		/// <summary>
		/// Linear scan that returns the first stack whose ItemType equals the given one, or null.
		/// </summary>
		public clItem FindItem(clItemType ItemType)
		{
			foreach (var item in Items)
			{
				if (item.ItemType == ItemType)
					return item;
			}
			return null;
		}
		/// <summary>
		/// Returns null instead of an empty list when nothing matches, so callers must check for
		/// null.
		/// </summary>
		public List<clItem> FindItems(clItemType ItemType)
		{
			List<clItem> itemList = new List<clItem>();
			foreach (var item in Items)
			{
				if (item.ItemType == ItemType)
				{
					itemList.Add(item);
				}
			}
			return itemList.Count > 0 ? itemList : null;
		}

		/// <summary>
		/// Removes value single units, each from the stack at the index DM.RandomOut(Items.Count)
		/// gives. Emptied stacks leave Items, so later picks see only what remains. Example: value
		/// 3 with stacks A×1 and B×4; if the first pick is A, A is removed and the other two units
		/// come from B.
		/// </summary>
		public void DamageInventory(int value)
		{
			while (value > 0)
			{
				var rndIdx = DM.RandomOut(Items.Count);
				var item = Items[rndIdx];
				RemoveItem(item, 1);
				value--;
			}
		}

		/// <summary>
		/// Sums across all stacks of the type, so split stacks count together. Example: stacks of 2
		/// and 3 with count 4 give 5 &gt;= 4, so true.
		/// </summary>
		public bool HasItem(clItemType itemType, int count = 1)
		{
			return Items.Where(item => item.ItemType == itemType).Sum(item => item.Quantity) >= count;
		}
		/// <summary>
		/// Re-links every held item to this inventory. Every reader in the class calls it after
		/// filling Items.
		/// </summary>
		private void OnAfterDeserialize()
		{
			foreach(var item in Items)
			{
				item.Inventory = this;
			}
		}
		public string EditorObjectName { get; set; }
		/// <summary>
		/// When this is non-zero and registered in ClassCreator.StaticObjects, Pack emits a
		/// reference instead of an entry.
		/// </summary>
		public long Static_ObjectID
		{
			get
			{
				return Inventory_ObjectID;
			}
		}

		/// <summary>
		/// Interlocked.Exchange stores the new hash atomically when the field is still zero, which
		/// covers instances made by the copy constructor.
		/// </summary>
		public int HashID
		{
			get
			{
				if (hashID == 0)
					System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}

		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{

		}
		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{

		}
		~Inventory()
		{

		}
		/// <summary>
		/// Assigns the same list reference, so afterwards both inventories share one Items list and
		/// changes made through either appear in both.
		/// </summary>
		public void CopyFrom(Inventory obj)
		{
			if (obj == null)
				return;


			this.Items = obj.Items;   /* COPY */
		}
		/// <summary>
		/// Builds a new list. Items registered in StaticObjects are shared by reference, other
		/// items are copied with the clItem copy constructor, and nulls stay at their positions. A
		/// source with null Items gives null Items.
		/// </summary>
		public Inventory(Inventory obj)
		{
			if (obj == null)
				return;

			if (obj.Items != null)
			{
				Items = new clList<clItem>();
				for (int i = 0; i < obj.Items.Count; i++)
				{
					if (obj.Items[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Items[i].Static_ObjectID))
							Items.Add(obj.Items[i]);
						else
							Items.Add(new clItem(obj.Items[i]));
					}
					else
						Items.Add(null);
				}
			}
			else
				Items = null;
		}

		public void Clear()
		{
			if (Items != null)
				Items.Clear();
		}
		/// <summary>
		/// Clone and CloneObject both go through the copy constructor and differ only in the
		/// declared return type.
		/// </summary>
		public Inventory Clone()
		{
			return new Inventory(this);
		}

		public object CloneObject()
		{
			return new Inventory(this);
		}

		/// <summary>
		/// The current tick count serves as the pack ID, so Pack_ID marks left by earlier packs do
		/// not match. The root's dictionary is added before any item is packed, which fits
		/// UnPackObject treating entry 0 as the root.
		/// </summary>
		public List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packedList = new List<Dictionary<string, object>>();
			long packID = DateTime.Now.Ticks;
			Pack(packedList, packID);
			return packedList;
		}
		/// <summary>
		/// Returns a reference string "TypeName#n": the static ID for registered static objects,
		/// the earlier Pack_Num if already packed under this packID, otherwise a new entry.
		/// Example: first call with pack 42 gets entry 0 and returns "Inventory#0"; a repeat call
		/// with 42 returns "Inventory#0" without adding anything.
		/// </summary>
		public object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string typeName = GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			{
				return typeName + "#" + Static_ObjectID;
			}
			if (Pack_ID == packID)
			{
				return typeName + "#" + Pack_Num;
			}
			var fields = new Dictionary<string, object>();
			var numObj = Global.AddItem(packList, fields);

			// Set before the items are packed, so any path that reaches this inventory again
			// during the same pack gets the reference instead of a second entry.
			Pack_ID = packID;
			Pack_Num = numObj;
			fields["Pack_Num"] = numObj;
			if (Items != null)
			{
				var arItems = new List<object>();
				foreach (var t in Items)
				{
					arItems.Add(t.Pack(packList, packID));
				}
				fields["Items"] = arItems;
			}

			return typeName + "#" + numObj;
		}
		/// <summary>
		/// A null or empty list, or a null first entry, gives null. objList maps entry numbers to
		/// the objects built from them for the whole unpack.
		/// </summary>
		public static Inventory UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				var objList = new Dictionary<int, object>();
				return (Inventory)Inventory.UnPack(packList, 0, objList);
			}
			return null;
		}
		/// <summary>
		/// An id with any of its upper 32 bits set is looked up as a static object ID; otherwise it
		/// is an index into packList. Example: id 3 builds from packList[3] unless objList already
		/// holds entry 3. An unregistered static ID or an out-of-range index gives null.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if ((id >> 32) != 0)
			{
				// Объект из статического списка.
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
			}
			else
			{
				int numObj = (int)id;
				object resObj;
				if (objList.TryGetValue(numObj, out resObj))
					return resObj;
				if (numObj < packList.Count)
				{
					var fields = packList[numObj];
					var obj = new Inventory();
					// Registered before the items are read, so references back to this entry
					// resolve to the same object.
					objList[numObj] = obj;

					if (fields.TryGetValue("Pack_Num", out resObj))
						obj.Pack_Num = Convert.ToInt32(resObj);
					if (fields.TryGetValue("Items", out resObj))
					{
						List<object> arItems = (List<object>)resObj;
						obj.Items = new clList<clItem>(arItems.Count);
						foreach (var _obj in arItems)
						{
							obj.Items.Add((clItem)ClassCreator.UnPack(_obj, packList, objList));
						}
					}

					obj.OnAfterDeserialize();
					return obj;
				}
			}
			return null;
		}


		/// <summary>
		/// ReadField maps a field key to the reader for that field. DeserializeFieldVersionSafe
		/// looks fields up by these keys.
		/// </summary>
		private delegate void DReadInventoryField(GBufferReader br, Inventory obj);

		private static Dictionary<string, DReadInventoryField> ReadField = new Dictionary<string, DReadInventoryField>();
		static Inventory()
		{
			// One reader is registered under both keys, so a field block carrying either key can
			// be read.
			ReadField[Utils.GetHash("Items", "clList<clItem>")] =
			ReadField[Utils.GetHash(1393325964964327425, 6521831278073530071)] =
			(GBufferReader br, Inventory obj) =>
			{
				// Reads the list encoding SerializeBinVersionSafe writes. A count of -1 means a
				// null list. Each entry is -1 for null, or -2 followed by a long static ID, or a
				// hash that is followed, the first time that hash appears, by a type name and the
				// item's version-safe body.
				int hash = 0;
				int count = 0;
				count = br.ReadInt32(); // Count values in list.
				if (count == -1)
				{
					obj.Items = null;
				}
				else
				{
					obj.Items = new clList<clItem>();
					for (int i = 0; i < count; i++)
					{
						hash = br.ReadInt32();
						if (hash == -1) // Null
						{
							obj.Items.Add(null);
						}
						else if (hash == -2) // Static object, value after.
						{
							long ID = br.ReadInt64();
							// A zero or unregistered static ID leaves a null entry.
							if (ID != 0 && ClassCreator.StaticObjects.ContainsKey(ID))
								obj.Items.Add((clItem)ClassCreator.StaticObjects[ID]);
							else
								obj.Items.Add(null);
						}
						else
						{
							// A hash seen earlier in this reader yields the same instance, which
							// keeps shared items shared.
							if (br.ContainReadObject(hash))
							{
								obj.Items.Add((clItem)br.GetReadObject(hash));
							}
							else
							{
								// If ClassCreator.Create yields nothing, or something that is not
								// a clItem, the entry is null.
								var clItem_item = (ClassCreator.Create(br.ReadString()) as clItem);
								if (clItem_item != null)
								{
									// Registered before the body is read, so references inside the
									// body back to this hash resolve to the same item.
									br.AddToReadObject(hash, clItem_item);
									clItem_item.DeserializeBinVersionSafe(br);
								}
								obj.Items.Add(clItem_item);
							}
						}
					}
				}
			};
		}
		/// <summary>
		/// Starts empty. It can become null after a copy from a null list, or after a read that
		/// found a count of -1.
		/// </summary>
		public clList<clItem> Items = new clList<clItem>();
		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
		/// <summary>
		/// Compressed with Utils.CompressData; the matching reader is DeserializeFromBinFileZip.
		/// </summary>
		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary>
		/// The output begins with the type name, which the byte-array readers skip with ReadString
		/// before reading the body.
		/// </summary>
		public byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Layout after the type name: the item count, or -1 for a null list, then one marker per
		/// entry. A non-static item is written in full only the first time its HashID is seen by
		/// this writer. Example: the same item at index 0 and index 2 gives hash plus body at 0 and
		/// the hash alone at 2.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			bw.Write("Inventory"); // тип сериализуемого объекта.


			if (Items == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(Items.Count);
				for (int i = 0; i < Items.Count; i++)
				{
					if (Items[i] == null)
					{
						bw.Write(-1); // Null object.
					}
					else if (Items[i].Static_ObjectID != 0)
					{
						// Only the ID is stored; the reader looks it up in
						// ClassCreator.StaticObjects.
						bw.Write(-2); // Static object.
						bw.Write(Items[i].Static_ObjectID);
					}
					else
					{
						int hash = Items[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							// Marked before the body is written, so references inside the body
							// back to this item write only the hash.
							bw.AddToSaveObject(hash);
							Items[i].SerializeBin(bw);
						}
					}
				}
			}
		}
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
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// The reader takes the 1 as the number of field blocks, and the two strings that follow as
		/// keys to look up in ReadField, the first one before the second. A four-byte slot then
		/// holds the end position of the block.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("Inventory"); // тип сериализуемого объекта.
			bw.Write(1); // Говорит о том, что дальше идет сериализация без привязки к позициям полей.
			bw.Write(Utils.GetHash(1393325964964327425, 6521831278073530071)); // Write classID
			bw.Write(Utils.GetHash("Items", "clList<clItem>")); // Write field hashID

			// The slot is filled in once the list has been written. Example: slot at 40 and list
			// ending at 120 means 120 is written at 40 and the writer returns to 120. A reader
			// that knows neither key uses this value to jump past the field.
			int posOffset = bw.Position;
			bw.Write(posOffset); // Временно пишем тут позицию вместо смещения.


			if (Items == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(Items.Count);
				for (int i = 0; i < Items.Count; i++)
				{
					if (Items[i] == null)
					{
						bw.Write(-1); // Null object.
					}
					else if (Items[i].Static_ObjectID != 0)
					{
						bw.Write(-2); // Static object.
						bw.Write(Items[i].Static_ObjectID);
					}
					else
					{
						int hash = Items[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							Items[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			int currpos = bw.Position;
			bw.Position = posOffset;    // Пишем смещение на конец этого объекта.
			bw.Write(currpos);
			bw.Position = currpos;

		}


		/// <summary>
		/// A missing file is ignored and the inventory is left unchanged; the same holds for the
		/// other file loaders.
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
		/// <summary>
		/// Zero means no hash has been assigned yet.
		/// </summary>
		private int hashID = 0;
		/// <summary>
		/// The leading type name is read and discarded without being checked.
		/// </summary>
		public void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Reads the SerializeBin layout after the type name, replacing Items and then restoring
		/// the back-pointers.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{

			int hash = 0;
			int count = 0;
			count = br.ReadInt32(); // Count values in list.
			if (count == -1)
			{
				Items = null;
			}
			else
			{
				Items = new clList<clItem>();
				for (int i = 0; i < count; i++)
				{
					hash = br.ReadInt32();
					if (hash == -1) // Null
					{
						Items.Add(null);
					}
					else if (hash == -2) // Static object, value after.
					{
						long ID = br.ReadInt64();
						if (ID != 0 && ClassCreator.StaticObjects.ContainsKey(ID))
							Items.Add((clItem)ClassCreator.StaticObjects[ID]);
						else
							Items.Add(null);
					}
					else
					{
						// A hash seen earlier in this reader yields the same instance.
						if (br.ContainReadObject(hash))
						{
							Items.Add((clItem)br.GetReadObject(hash));
						}
						else
						{
							var clItem_item = (ClassCreator.Create(br.ReadString()) as clItem);
							if (clItem_item != null)
							{
								// Registered before the body is read, so self-references resolve
								// to this item.
								br.AddToReadObject(hash, clItem_item);
								clItem_item.DeserializeBin(br);
							}
								Items.Add(clItem_item);
						}
					}
				}
			}
			OnAfterDeserialize();
		}
		public static Inventory DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		/// <summary>
		/// Building through the parameterless constructor assigns a hash and raises
		/// OnObjectCreated.
		/// </summary>
		public static Inventory DeserializeObject(GBufferReader br)
		{
			var newObject= new Inventory();
			newObject.DeserializeBin(br);
			return newObject;
		}

		/// <summary>
		/// On any exception the message goes to Error.AddError and false is returned. Fields read
		/// before the failure stay applied.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool Result = true;
			try
			{
				int fieldsCount = br.ReadInt32();
				for (int i = 0; i < fieldsCount; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception ex)
			{
				Result = false;
				Error.AddError(ex.Message);
			}
			return Result;
		}
		/// <summary>
		/// Tries the first key, then the second. If neither is registered, both misses are logged
		/// and the reader jumps to the stored end position to skip the field. Back-pointers are
		/// restored after each field.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string fName;
			string fhName;
			int fPosition;
			fName = br.ReadString();
			fhName = br.ReadString();
			fPosition = br.ReadInt32();
			if (ReadField.ContainsKey(fName))
			{
				ReadField[fName](br, this);
			}
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID Inventory." + fhName + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(fhName))
				{
					ReadField[fhName](br, this);
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName Inventory." + fhName + " not found. Goto next field.");
					br.Position = fPosition;
				}
			}
			OnAfterDeserialize();
		}
		/// <summary>
		/// These go through DeserializeBinVersionSafe(byte[]), which skips the type name first.
		/// </summary>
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
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public static Inventory DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static Inventory DeserializeObjectVersionSafe(GBufferReader br)
		{
			var newObject = new Inventory();
			newObject.DeserializeBinVersionSafe(br);
			return newObject;
		}

		/// <summary>
		/// Adds to the ProgressCalc maximum one step for each record Save will write: object open
		/// and close, list header and Count, each static, null or repeated entry, and the list
		/// close. Items met for the first time, tracked in pc.ObjSet, recurse instead.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (Items != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Items.Count; i++)
				{
					if (Items[i] != null)
					{
						if (Items[i].clItem_ObjectID != 0)
							pc.IncMax(1);
						else if (!pc.ObjSet.Contains(Items[i].GetHashCode()))
						{
							pc.ObjSet.Add(Items[i].GetHashCode());
							Items[i].CalcMaxSize(pc);
						}
						else
							pc.IncMax(1);
					}
					else
						pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			pc.MaxValue++;
		}

		/// <summary>
		/// The progress maximum is computed only when prg is given. The records are built in memory
		/// and written to the file in one call, while SaveStr hands the file name to
		/// FileStringSaver.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			byte[] fileBytes = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "Inventory", "271BB53F72061BA0", ((uint)GetHashCode()).ToString());
				fileBytes=fs.ToArray();
			}
			File.WriteAllBytes(fileName, fileBytes);
		}
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "Inventory", "271BB53F72061BA0", ((uint)GetHashCode()).ToString());
			}
		}
		/// <summary>
		/// Records are 'O' to open an object, 'P' for a property and 'E' to close. For each list
		/// entry: an item with a non-zero clItem_ObjectID writes its StaticID, an item whose hash
		/// is not yet in fs.ObjSet is saved nested in full, a repeated item writes only its hash,
		/// and a null writes Value "null".
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "271BB53F72061BA0", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			if (Items != null)
			{
				fs.Write(new FSItem('O') { Name = "Items", FieldID = "135616953E06F001", ListType = "List", FieldType = "Class", ClassID = "5A8232FE469AC6D7", Hash = ((uint)Items.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Items.Count.ToString() });
				for (int i = 0; i < Items.Count; i++)
				{
					if (Items[i] != null)
					{
						if (Items[i].clItem_ObjectID != 0)
							fs.Write(new FSItem('P') { Name = "Items[" + i + "]", StaticID = Items[i].clItem_ObjectID.ToString() });
						else if (!fs.ObjSet.Contains(Items[i].GetHashCode()))
						{
							fs.ObjSet.Add(Items[i].GetHashCode());
							Items[i].Save(fs, "Items[" + i + "]", "", ((uint)Items[i].GetHashCode()).ToString());
						}
						else
							fs.Write(new FSItem('P') { Name = "Items[" + i + "]", Hash = ((uint)Items[i].GetHashCode()).ToString() });
					}
					else
						fs.Write(new FSItem('P') { Name = "Items[" + i + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "Items", FieldID = "135616953E06F001" });
			}
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				{
					Load(fs);
				}
			}
		}
		public void LoadStr(string fileName, ProgressCalc prg = null)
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
		/// Reads records until an 'E' record ends this object. Only the Items field ID is acted on;
		/// records with other field IDs are read and passed over one at a time.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			string fID;
			FSItem fi;
			while (!sr.EndFile)
			{
				fi = sr.Read(); if (fi.Mode == 'E') { OnAfterDeserialize(); return; } fID = fi.FieldID;
				if (fID == "135616953E06F001")
				{
					if (fi.ListType == "List" && fi.FieldType == "Class" && fi.ClassID == "5A8232FE469AC6D7")
					{
						// The Count record follows the list header. The list is pre-sized with cnt
						// nulls so entries can be set by index, and an unparsable count gives 0.
						fi = sr.Read(); int cnt; int.TryParse(fi.Value, out cnt); Items = new clList<clItem>(new clItem[cnt]);
						for (int i = 0; i < cnt; i++)
						{
							fi = sr.Read();
							// An early close of the list stops filling and leaves the remaining
							// slots null.
							if (fi.Mode == 'E' && fi.FieldID == "135616953E06F001") break;
							long StaID = 0; uint hash = 0; clItem Obj = null;
							// Resolution order: a registered static ID, then a hash already loaded
							// in sr.Objects, then, for a record that opens an object, a new clItem
							// registered under its hash before its nested records are loaded. A
							// 'P' record matching none of these, such as Value "null", leaves the
							// slot null.
							if (!string.IsNullOrEmpty(fi.StaticID) && fi.StaticID != "0") long.TryParse(fi.StaticID, out StaID);
							if (StaID != 0 && ClassCreator.StaticObjects.ContainsKey(StaID))
								Obj = (clItem)ClassCreator.StaticObjects[StaID];
							else
							{
								if (!string.IsNullOrEmpty(fi.Hash) && fi.Hash != "0") uint.TryParse(fi.Hash, out hash);
								if (hash != 0 && sr.Exists(hash)) Obj = (clItem)sr.Objects[hash];
								else if (fi.Mode != 'P')
								{
									Obj = new clItem(); if (hash != 0) sr.Objects[hash] = Obj; Obj.Load(sr);
								}
							}
							Items[i] = Obj;
						}
					}
					// Unless the last record read was this list's own 'E', reads forward to it so
					// the outer loop resumes after the list. This also skips a whole list whose
					// header types did not match. Example: count 2 with two 'P' entries reads one
					// more record, the closing 'E'.
					if (fi.Mode != 'E' || fi.Mode == 'E' && fi.FieldID != "135616953E06F001")
					{
						do
						{
							fi = sr.Read();
							if (fi.Mode == 'E' && fi.FieldID == "135616953E06F001") break;
						} while (!sr.EndFile);
					}
				}
			}
		}

		/// <summary>
		/// Looks for an "Inventory" object under the root and applies it only if it has fields. The
		/// root is freed in finally on every path.
		/// </summary>
		public void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var rsr = sr.RootObject.ReadObject("Inventory");
					try
					{
						if (rsr != null && rsr.Fields != null && rsr.Fields.Count > 0)
						{
							LoadMod(rsr);
						}
						return;
					}
					catch (Exception e)
					{
						throw (e);
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Overlays mod data. Each Items entry with a non-zero StaticObjectID updates the held item
		/// with the matching Static_ObjectID. If no held item matches, a new clItem is loaded,
		/// appended, and registered under that ID in both ClassCreator.StaticObjects and
		/// ClassCreator.AllStaticObjects. Entries without a StaticObjectID are ignored.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null)
				return;
			ReadItem rsr = null;

			rsr = sr.ReadObject("Items");
			if (rsr != null)
			{
				long objID = 0;
				foreach (var fi in rsr.Fields)
				{
					objID = 0; if (fi.Value.Exists("StaticObjectID")) objID = fi.Value.ReadInt64("StaticObjectID");
					if (objID != 0)
					{
						clItem obj = null;
						foreach (var o in Items)
						{
							if (o.Static_ObjectID == objID)
							{
								obj = o;
								break;
							}
						}
						if (obj != null)
						{
							obj.LoadMod(fi.Value);
						}
						else if (sr.Exists("Items"))
						{
							obj = new clItem();
							obj.LoadMod(fi.Value);
							Items.Add(obj);
							if (fi.Value.Exists("StaticObjectID"))
							{
								obj.clItem_ObjectID = fi.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[obj.clItem_ObjectID] = obj;
								ClassCreator.AllStaticObjects[obj.clItem_ObjectID] = obj;
							}
						}
					}
				}
			}
		}

		public void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var rsr = sr.RootObject.ReadObject("Inventory");
					try
					{
						if (rsr != null && rsr.Fields != null && rsr.Fields.Count > 0)
						{
							InitMod(rsr);
						}
						return;
					}
					catch (Exception e)
					{
						throw (e);
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Uses the same ID matching as LoadMod(ReadItem), but only updates items already held;
		/// unmatched entries add nothing.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if (sr == null)
				return;
			ReadItem rsr = null;

			rsr = sr.ReadObject("Items");
			if (rsr != null)
			{
				long objID = 0;
				foreach (var fi in rsr.Fields)
				{
					objID = 0; if (fi.Value.Exists("StaticObjectID")) objID = fi.Value.ReadInt64("StaticObjectID");
					if (objID != 0)
					{
						clItem obj = null;
						foreach (var o in Items)
						{
							if (o.Static_ObjectID == objID)
							{
								obj = o;
								break;
							}
						}
						if (obj != null)
						{
							obj.InitMod(fi.Value);
						}
					}
				}
			}
		}
		/// <summary>
		/// An empty tag name falls back to "Inventory" here and in the overload.
		/// </summary>
		public string Serialize(string tag_name)
		{
			if (tag_name == "")
				tag_name = "Inventory";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "Inventory";
			if (sw == null)
				sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// Deserialize compares this ClassID before reading any fields.
			sw.WriteField("ClassID", 2818045275950947232);
			if (Items != null)
			{
				sw.WriteObject("Items");
				sw.WriteField("Count", Items.Count);
				// A static item writes its ObjectID. Other items write a Hash field every time and
				// their full body only when the hash is not yet in sw.ObjSet. Null items write
				// nothing, so Deserialize leaves those slots null.
				for (int i = 0; i < Items.Count; i++)
				{
					if (Items[i] != null)
					{
						if (Items[i].clItem_ObjectID != 0)
							sw.WriteField("Items[" + i + "].ObjectID", Items[i].clItem_ObjectID);
						else
						{
							sw.WriteField("Items[" + i + "].Hash", Items[i].GetHashCode());
							if (!sw.ObjSet.Contains(Items[i].GetHashCode()))
							{
								Items[i].Serialize(sw, "Items[" + i + "]"); sw.ObjSet.Add(Items[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Items");
			}
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when the tag is missing or has no fields. A ClassID mismatch returns an
		/// empty Inventory without reading the fields.
		/// </summary>
		public static Inventory Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
				tag_name = "Inventory";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var rsr = sr.RootObject.ReadObject(tag_name);

					try
					{
						if (rsr != null && rsr.Fields != null && rsr.Fields.Count > 0)
						{
							var obj = new Inventory();
							if (rsr.ReadInt64("ClassID") == 2818045275950947232)
							{
								obj.Deserialize(rsr, isStatic);
							}

							return obj;
						}
					}
					catch (Exception e)
					{
						throw (e);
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
		/// Items is reset first, so missing data leaves an empty list. With isStatic set, the
		/// StaticObjectID is stored and added to AllStaticObjects only if that ID is not already
		/// present.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Items = new clList<clItem>();
			if (sr != null)
			{
				int hash; long objID = 0;
				ReadItem rsr = null;
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					Inventory_ObjectID = sr.ReadInt64("StaticObjectID");
					if (Inventory_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Inventory_ObjectID))
						ClassCreator.AllStaticObjects[Inventory_ObjectID] = this;
				}
				rsr = sr.ReadObject("Items");
				if (rsr != null)
				{
					int count = rsr.ReadInt32("Count");
					// Pre-sized with count nulls. A zero or unregistered ObjectID leaves its slot
					// null.
					Items = new clList<clItem>(new clItem[count]);
					for (int i = 0; i < count; i++)
					{

						if (rsr.Exists("Items[" + i + "].ObjectID"))
						{
							objID = rsr.ReadInt64("Items[" + i + "].ObjectID");
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
							{
								Items[i] = (clItem)ClassCreator.StaticObjects[objID];
							}
						}
						else if (rsr.Exists("Items[" + i + "]") || rsr.Exists("Items[" + i + "].Hash"))
						{
							// A hash already in the StringReader's table reuses that object;
							// otherwise a new clItem is read from the nested object and stored
							// under a non-zero hash. Example: Items[0].Hash=77 with a body and
							// Items[2].Hash=77 without one end up as the same instance.
							hash = rsr.ReadInt32("Items[" + i + "].Hash");
							if (hash != 0 && rsr.StringReader.Exists(hash))
							{
								Items[i] = (clItem)rsr.StringReader.Objects[hash];
							}
							else
							{
								Items[i] = new clItem();
								var newRsr = rsr.ReadObject("Items[" + i + "]");

								Items[i].Deserialize(newRsr, isStatic);
								if (hash != 0)
									rsr.StringReader.Objects[hash] = Items[i];
							}
						}
					}
				}
			}
			OnAfterDeserialize();
		}
	}
}
