/*
 * Describes one loot drop and rolls concrete items from it. The pool is a single item type, a list
 * of item types and a list of item groups, gated by a chance and a quantity range. Most of the
 * class converts the object to and from several formats: a dictionary list (Pack/UnPack), a
 * fixed-order binary stream, a keyed binary stream that can skip unknown fields, a record stream
 * for Save/Load, and tagged text for Serialize/Deserialize and mod patches. In every format a
 * referenced item type or group is written as a static id resolved through ClassCreator's
 * registries, or in full the first time it is met and as a back-reference after that, so shared
 * and cyclic references come back as the same instance. Each writer and its matching reader must
 * keep the same field order and markers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System;
using System.Threading;
using VALSAFEN;

namespace LogicEngine
{
	/// <summary>
	/// Loot entry whose six data fields (Item, Items, ItemGroup, Possibility, MinQuantity,
	/// MaxQuantity) feed RollItems; the copy, clear, clone, pack, binary, record, text and mod
	/// members all act on those same fields.
	/// </summary>
	public class Loot : IPackable, IClonable
	{
		/// <summary>
		/// Hook raised by the parameterless constructor with each new instance; the copy
		/// constructor does not raise it, so objects made by Clone or CloneObject are not reported
		/// here.
		/// </summary>
		public static Action<Loot> OnObjectCreated = null;
		/// <summary>
		/// Index this object received in the pack list during the run whose id is in Pack_ID; Pack
		/// returns it as a back-reference when the same object is met again in that run.
		/// </summary>
		public Int32 Pack_Num;
		/// <summary>
		/// Id of the last pack run that wrote this object; comparing it with the current run id is
		/// how Pack detects an object already written, without a separate visited set.
		/// </summary>
		public Int64 Pack_ID;
		public Loot PrototypeObject;
		/// <summary>
		/// Static object id; Pack writes a reference instead of a body when it is nonzero and
		/// registered in ClassCreator.StaticObjects, and Deserialize sets it when told the data is
		/// static.
		/// </summary>
		public Int64 Loot_ObjectID;
		/// <summary>
		/// Readers for the keyed binary format, filled once by the static constructor; each reader
		/// is stored under two keys so a field block can be matched by either key written in front
		/// of it.
		/// </summary>
		private static Dictionary<string, DReadLootField> ReadField = new Dictionary<string, DReadLootField>();
		/// <summary>
		/// Pool sources: Item is used when not null, every element of Items is added, and each
		/// listed group contributes its member types; RollItems and GetItemTypes both draw on all
		/// three.
		/// </summary>
		public clItemType Item;
		public List<clItemType> Items = new List<clItemType>();
		public List<clItemGroup> ItemGroup = new List<clItemGroup>();
		/// <summary>
		/// Chance gate for RollItems, compared against DM.RandomIn(100); Clear sets it to 0.
		/// </summary>
		public int Possibility = 100;
		/// <summary>
		/// Quantity bounds: with MaxQuantity at 0 RollItems makes exactly MinQuantity picks,
		/// otherwise it asks DM.Random(MinQuantity, MaxQuantity) for the count. Example: the
		/// defaults 1 and 0 give one pick per successful roll.
		/// </summary>
		public int MinQuantity = 1;
		public int MaxQuantity = 0;
		/// <summary>
		/// Identity used by the binary writers to write a shared object only once; the
		/// parameterless constructor sets it and the HashID getter fills it lazily while it is
		/// still zero.
		/// </summary>
		private int hashID = 0;

		/// <summary>
		/// Prints the Item, then the Items elements, then a range such as "Quantity:1-0" for the
		/// defaults, where a MaxQuantity of 0 means the count is fixed at MinQuantity.
		/// </summary>
		public override string ToString()
		{
		    return string.Format("{0}{1} Quantity:{2}-{3}",Item,Items.ElementsToString(),MinQuantity,MaxQuantity);
		}

		/// <summary>
		/// Returns null when the chance roll fails, otherwise a list with one created item per
		/// pick; callers must treat null as no drop, which is distinct from an empty list.
		/// </summary>
		public List<clItem> RollItems()
		{
			// The drop happens only when the value from DM.RandomIn(100) is not above Possibility,
			// so a larger Possibility lets more rolls through.
			if (DM.RandomIn(100) <= (Possibility))
			{

				List<clItem> items = new List<clItem>();
				List<clItemType> itemTypes = new List<clItemType>();
				// Number of picks; a zero or negative count skips the pick loop and yields an
				// empty list rather than null.
				int pickRandomCount = MinQuantity;

				if (MaxQuantity != 0)
				{
					pickRandomCount = DM.Random(MinQuantity, MaxQuantity);
				}

				// The pool is built in the order Item, Items, then group members; a type present
				// in more than one source appears in the pool more than once.
				if (Item != null)
				{
					itemTypes.Add(Item);
				}

				if (Items.Count > 0)
				{
					itemTypes.AddRange(Items);
				}

				if (ItemGroup.Count > 0)
				{
					// For each known type in GameData.Items, SelectMany emits the type once per
					// listed group it belongs to. Example: with ItemGroup [A, B], a type in both A
					// and B is added twice, a type only in A once, and a type in neither not at
					// all.
					var itemsGrouped = GameData.Items.SelectMany(item => ItemGroup.Where(itemGroup => item.Groups.Contains(itemGroup)), (item, itemGroup) => item).ToList();

					itemTypes.AddRange(itemsGrouped);
				}

				// Each pass draws from the whole pool built above and creates one item from the
				// chosen type.
				for (int i = 0; i < pickRandomCount; i++)
				{

					clItemType theItem = itemTypes.PickRandom();

					items.Add(ItemLogic.CreateItem(theItem, 1, -1));

				}

				return items;
			}

			return null;
		}
		
		/// <summary>
		/// Lists the item types this entry refers to without rolling: Items first, then the types
		/// ItemLogic finds for the groups, then Item, with nulls removed at the end. Duplicates are
		/// kept.
		/// </summary>
		public List<clItemType> GetItemTypes()
		{
			List<clItemType> itemTypes = new List<clItemType>(Items);
		
			itemTypes.AddRange(ItemLogic.GetItemTypesByGroups(ItemGroup));

		    // Item is added even when null; the RemoveAll below strips it together with any null
		    // entries from Items or the group lookup.
		    itemTypes.Add(Item);

            itemTypes.RemoveAll(type => type == null);

			return itemTypes;
		}


		public string EditorObjectName { get; set; }
		/// <summary>
		/// Exposes Loot_ObjectID under the name Pack and the static registries use to decide
		/// whether to write a reference instead of a body.
		/// </summary>
		public Int64 Static_ObjectID
		{
			get
			{
				return Loot_ObjectID;
			}
		}

		/// <summary>
		/// Registers one reader per stored field for DeserializeFieldVersionSafe; each reader must
		/// match the payload that SerializeBinVersionSafe writes for the same field.
		/// </summary>
		static Loot()
		{
			// Reference encoding shared by the three reference readers: -1 means null, and -2 is
			// followed by a static id looked up in ClassCreator.StaticObjects (null when 0 or
			// unknown). An index already seen reuses that object, and any other index is followed
			// by a type name and the object's body.
			ReadField[Utils.GetHash("Item", "clItemType")] = ReadField[Utils.GetHash(6312408135001118242L, 1405742100731796767L)] = (GBufferReader br, Loot obj) =>
			{
				int indexID = br.ReadInt32();
				if (indexID == -1) {
					obj.Item = null;
				} else if (indexID == -2) {
					Int64 staticObjectId = br.ReadInt64 ();
					if (staticObjectId != 0 && ClassCreator.StaticObjects.ContainsKey (staticObjectId)) {
						obj.Item = (clItemType)ClassCreator.StaticObjects [staticObjectId];
					} else {
						obj.Item = null;
					}
				} else if (br.ContainReadObject(indexID)) {
					obj.Item = (clItemType) br.GetReadObject(indexID);
				} else {
					obj.Item = ClassCreator.Create(br.ReadString()) as clItemType;
					if (obj.Item != null) {
						// The new object is registered under its index before its body is read, so
						// a reference back to it from inside that body resolves to this same
						// instance.
						br.AddToReadObject(indexID, obj.Item);
						obj.Item.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash("Items", "List<clItemType>")] = ReadField[Utils.GetHash(1599643103038406073L, 1405742100731796767L)] = (GBufferReader br, Loot obj) =>
			{
				// -1 marks a null list; any other value is the element count, and each element
				// then uses the same encoding as the single Item.
				int countID = br.ReadInt32();
				if (countID == -1) {
					obj.Items = null;
					return;
				}
				obj.Items = new List<clItemType> ();
				for(int i0 = 0; i0 < countID; i0++)
				{
					int indexID = br.ReadInt32();
					if (indexID == -1) {
						obj.Items.Add(null);
					} else if (indexID == -2) {
						Int64 staticObjectId = br.ReadInt64 ();
						if (staticObjectId != 0 && ClassCreator.StaticObjects.ContainsKey (staticObjectId)) {
							obj.Items.Add((clItemType)ClassCreator.StaticObjects [staticObjectId]);
						} else {
							obj.Items.Add(null);
						}
					} else if (br.ContainReadObject(indexID)) {
						obj.Items.Add((clItemType) br.GetReadObject(indexID));
					} else {
						// When ClassCreator.Create cannot make a clItemType from the name, null is
						// added and no body is read.
						var readObj = ClassCreator.Create(br.ReadString()) as clItemType;
						if (readObj != null) {
							br.AddToReadObject(indexID, readObj);
							readObj.DeserializeBinVersionSafe(br);
						}
						obj.Items.Add(readObj);
					}
				}
			};
			// Same list layout as Items, with clItemGroup elements.
			ReadField[Utils.GetHash("ItemGroup", "List<clItemGroup>")] = ReadField[Utils.GetHash(1615979973976377665L, 6719989662309351103L)] = (GBufferReader br, Loot obj) =>
			{
				int countID = br.ReadInt32();
				if (countID == -1) {
					obj.ItemGroup = null;
					return;
				}
				obj.ItemGroup = new List<clItemGroup> ();
				for(int i0 = 0; i0 < countID; i0++)
				{
					int indexID = br.ReadInt32();
					if (indexID == -1) {
						obj.ItemGroup.Add(null);
					} else if (indexID == -2) {
						Int64 staticObjectId = br.ReadInt64 ();
						if (staticObjectId != 0 && ClassCreator.StaticObjects.ContainsKey (staticObjectId)) {
							obj.ItemGroup.Add((clItemGroup)ClassCreator.StaticObjects [staticObjectId]);
						} else {
							obj.ItemGroup.Add(null);
						}
					} else if (br.ContainReadObject(indexID)) {
						obj.ItemGroup.Add((clItemGroup) br.GetReadObject(indexID));
					} else {
						var readObj = ClassCreator.Create(br.ReadString()) as clItemGroup;
						if (readObj != null) {
							br.AddToReadObject(indexID, readObj);
							readObj.DeserializeBinVersionSafe(br);
						}
						obj.ItemGroup.Add(readObj);
					}
				}
			};
			// Plain int fields are stored as a single Int32 payload.
			ReadField[Utils.GetHash("Possibility", "int")] = ReadField[Utils.GetHash(7465333359267751288L, 1L)] = (GBufferReader br, Loot obj) =>
			{
				obj.Possibility = br.ReadInt32();
			};
			ReadField[Utils.GetHash("MinQuantity", "int")] = ReadField[Utils.GetHash(5159490380085274546L, 1L)] = (GBufferReader br, Loot obj) =>
			{
				obj.MinQuantity = br.ReadInt32();
			};
			ReadField[Utils.GetHash("MaxQuantity", "int")] = ReadField[Utils.GetHash(5125246499701216572L, 1L)] = (GBufferReader br, Loot obj) =>
			{
				obj.MaxQuantity = br.ReadInt32();
			};
		}

		/// <summary>
		/// Returns the identity the binary serializers write. A zero value, as the copy constructor
		/// leaves it, is replaced by a new ClassCreator.NewHash through Interlocked.Exchange before
		/// being returned.
		/// </summary>
		public int HashID {
			get {
				if (hashID == 0) {
					Interlocked.Exchange (ref hashID, ClassCreator.NewHash);
				}
				return hashID;
			}
		}

		/*======== Methods ========*/

		public Loot()
		{
			// Every instance built through here gets its own identity at once and is then reported
			// to OnObjectCreated; UnPack and both DeserializeObject helpers create their objects
			// through here.
			hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}

		/// <summary>
		/// Leaves the list unchanged for this class; both field-list methods are virtual so a
		/// derived class can add to it.
		/// </summary>
		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{

		}

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{

		}

		~Loot()
		{
		}

		/// <summary>
		/// Shallow copy: afterwards Item and both lists are the very same instances as in obj, so
		/// adding to or clearing a list through either object changes both. A null obj leaves this
		/// object unchanged.
		/// </summary>
		public void CopyFrom(Loot obj)
		{
			if (obj == null) return;

			/*######## Copy ##########*/
			Item = obj.Item;
			Items = obj.Items;
			ItemGroup = obj.ItemGroup;
			Possibility = obj.Possibility;
			MinQuantity = obj.MinQuantity;
			MaxQuantity = obj.MaxQuantity;
			/*############################*/
		}

		/// <summary>
		/// Builds new Items and ItemGroup lists holding the same element references, keeping nulls
		/// in place; a null list in obj stays null. It does not run the parameterless constructor,
		/// so hashID starts at 0 and OnObjectCreated is not raised. A null obj leaves the field
		/// initializer values: empty lists, 100, 1 and 0.
		/// </summary>
		public Loot(Loot obj)
		{
			if (obj == null) return;

			/*######## Copy ##########*/
			if (obj.Item != null)
			{
				Item = (obj.Item);
			}
			else
			{
				Item = null;
			}
			if (obj.Items != null)
			{
				Items = new List<clItemType>();
				for (int i0 = 0; i0 < obj.Items.Count; i0++)
				{
					if (obj.Items[i0] != null)
					{
						Items.Add(obj.Items[i0]);
					}
					else
					{
						Items.Add(null);
					}
				}
			}
			else
			{
				Items = null;
			}
			if (obj.ItemGroup != null)
			{
				ItemGroup = new List<clItemGroup>();
				for (int i0 = 0; i0 < obj.ItemGroup.Count; i0++)
				{
					if (obj.ItemGroup[i0] != null)
					{
						ItemGroup.Add(obj.ItemGroup[i0]);
					}
					else
					{
						ItemGroup.Add(null);
					}
				}
			}
			else
			{
				ItemGroup = null;
			}
			Possibility = obj.Possibility;
			MinQuantity = obj.MinQuantity;
			MaxQuantity = obj.MaxQuantity;
			/*############################*/
		}

		/// <summary>
		/// Item.Clear empties the referenced item type itself, not just this reference, and the
		/// lists are emptied in place, so any Loot sharing them through CopyFrom sees the change.
		/// All three numbers become 0, so if a roll still passes RollItems makes MinQuantity = 0
		/// picks.
		/// </summary>
		public void Clear()
		{
			/*######## Clear ##########*/
			if (Item != null)
			{
				Item.Clear();
			}
			if (Items != null)
			{
				Items.Clear();
			}
			if (ItemGroup != null)
			{
				ItemGroup.Clear();
			}
			Possibility = 0;
			MinQuantity = 0;
			MaxQuantity = 0;
			/*############################*/
		}

		public Loot Clone()
		{
			Loot newObj = new Loot(this);

			return newObj;
		}

		/// <summary>
		/// Untyped twin of Clone; both return a new object from the copy constructor.
		/// </summary>
		public object CloneObject()
		{
			Loot newObj = new Loot(this);

			return newObj;
		}

		/*======== Serialize, Deserialize ========*/

        public List<Dictionary<string, object>> PackObject()
        {
            // Uses the current tick count as the run id. Pack stamps it on each object it writes,
            // so an object met twice within the same run is written only once.
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();

            Int64 packID = DateTime.Now.Ticks;

            Pack(packList,packID);

            return packList;
        }
		
		/// <summary>
		/// Returns "Loot#&lt;n&gt;", where n is the static id for a registered static object or the
		/// object's index in packList. The body goes into its own dictionary at that index.
		/// </summary>
		public object Pack(List<Dictionary<string, object>> packList, Int64 packID)
		{
			string typeName = this.GetType().Name;

            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
		    {
                return typeName + "#" + Static_ObjectID.ToString();
		    }

			// Already written in this run: return the back-reference without appending again.
			if (Pack_ID == packID)
			{
                return typeName + "#" + Pack_Num.ToString();
			}
			
			Dictionary<string, object> objItem = new Dictionary<string, object>();

			// The dictionary is appended and this object is stamped with the run id and index
			// before any child is packed. A child that points back to this Loot therefore gets the
			// back-reference instead of recursing without end.
			int objIndex = packList.AddItem(objItem);
			
			Pack_ID = packID;
			Pack_Num = objIndex;
			
			objItem["Pack_Num"] = objIndex;

			if (Item != null)
			{
				objItem["Item"] = Item.Pack(packList, packID);
			}
			if (Items != null)
			{
				List<object> itemsList = new List<object>();

				foreach(clItemType item in Items)
				{
					// Each element packs itself and returns its reference string; the list stores
					// those strings in element order.
					itemsList.Add(item.Pack(packList, packID));
				}

				objItem["Items"] = itemsList;
			}
			if (ItemGroup != null)
			{
				List<object> itemGroupList = new List<object>();

				foreach(clItemGroup itemgroup in ItemGroup)
				{
					itemGroupList.Add(itemgroup.Pack(packList, packID));
				}

				objItem["ItemGroup"] = itemGroupList;
			}
			objItem["Possibility"] = Possibility;
			objItem["MinQuantity"] = MinQuantity;
			// MaxQuantity is written only when nonzero; UnPack then leaves it at the default 0,
			// which restores the same value.
			if (MaxQuantity != 0)
			{
				objItem["MaxQuantity"] = MaxQuantity;
			}
			
			// Example: the first object of a run lands at index 0 and returns "Loot#0", which is
			// why UnPackObject starts at index 0.
			return (typeName + "#" + objIndex.ToString());
		}

		/// <summary>
		/// Rebuilds the object graph from the root dictionary at index 0; objList maps indexes to
		/// objects already built, so shared references resolve to one instance. Returns null for a
		/// null or empty list or a null first entry.
		/// </summary>
		public static Loot UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> objList = new Dictionary<int, object>();

				return (Loot)UnPack(packList, 0, objList);
			}

			return null;
		}
		
        public static object UnPack(List<Dictionary<string, object>> packList, Int64 id, Dictionary<int, object> objList)
		{
            // An id with any of its upper 32 bits set is a static object id, and an unknown one
            // falls through to null; otherwise the id is a list index. Example: 5 is read as
            // packList[5].
            if ((id >> 32) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }
            }
            else
            {
                int objIndex = (int)id;

			    object obj = null;

                // An index already rebuilt during this call returns the same instance.
                if (objList.TryGetValue(objIndex, out obj))
                {
				    return obj;
                }
			
			    if (objIndex < packList.Count)
			    {
				    Dictionary<string, object> objItem = packList[objIndex];

				    Loot newObj = new Loot();

				    // Registered before its fields are read, so a nested reference back to this
				    // index returns this object.
				    objList[objIndex] = newObj;

				    if (objItem.TryGetValue("Pack_Num", out obj))
				    {
					    newObj.Pack_Num = Convert.ToInt32(obj);
				    }
				    if (objItem.TryGetValue("Item", out obj))
				    {
					    // ClassCreator.UnPack turns each stored reference back into an object
					    // using the same packList and objList.
					    newObj.Item = (clItemType)ClassCreator.UnPack(obj, packList, objList);
				    }
				    // Missing keys leave the constructor defaults: empty lists, Possibility 100,
				    // MinQuantity 1, MaxQuantity 0. A list that was null when packed has no key,
				    // so it comes back as an empty list.
				    if (objItem.TryGetValue("Items", out obj))
				    {
					    List<object> itemsList = (List<object>)obj;

					    newObj.Items = new List<clItemType>(itemsList.Count);
					   
					    foreach(object oItem in itemsList)
					    {
                            newObj.Items.Add((clItemType)ClassCreator.UnPack(oItem, packList, objList));
					    }
				    }
				    if (objItem.TryGetValue("ItemGroup", out obj))
				    {
					    List<object> itemgroupList = (List<object>)obj;

					    newObj.ItemGroup = new List<clItemGroup>(itemgroupList.Count);
					   
					    foreach(object oItem in itemgroupList)
					    {
                            newObj.ItemGroup.Add((clItemGroup)ClassCreator.UnPack(oItem, packList, objList));
					    }
				    }
				    if (objItem.TryGetValue("Possibility", out obj))
				    {
					    newObj.Possibility = Convert.ToInt32(obj);
				    }
				    if (objItem.TryGetValue("MinQuantity", out obj))
				    {
					    newObj.MinQuantity = Convert.ToInt32(obj);
				    }
				    if (objItem.TryGetValue("MaxQuantity", out obj))
				    {
					    newObj.MaxQuantity = Convert.ToInt32(obj);
				    }

				    return newObj;
			    }
            }

			// An index past the end of packList also yields null.
			return null;
		}

		/// <summary>
		/// The file and byte helpers all funnel into SerializeBin(GBufferWriter); the Zip forms
		/// pass the bytes through Utils.CompressData.
		/// </summary>
		public void SerializeToBinFile(string fileName)
		{
		    File.WriteAllBytes(fileName,SerializeBin());
		}

		public void SerializeToBinFileZip(string fileName)
		{
		    File.WriteAllBytes(fileName,Utils.CompressData(SerializeBin()));
		}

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
		/// Fixed-order layout: type name, Item, Items, ItemGroup, then Possibility, MinQuantity and
		/// MaxQuantity as Int32. DeserializeBin(GBufferReader) reads the same fields in the same
		/// order but not the name, which a containing reader consumes through ClassCreator.Create
		/// before calling it. Any change here must be mirrored there.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			bw.Write("Loot");
			if (Item == null) {
				bw.Write(-1);
			} else if (Item.Static_ObjectID != 0) {
				bw.Write (-2);
				bw.Write (Item.Static_ObjectID);
			} else {
				// Otherwise the HashID is written, and the body follows only the first time this
				// writer sees that id. The id is recorded before recursing, so a cycle writes just
				// the id.
				var indexID = Item.HashID;
				bw.Write(indexID);
				if (!bw.ContainSavedObject(indexID)) {
					bw.AddToSaveObject(indexID);
					Item.SerializeBin(bw);
				}
			}
			if (Items == null) {
				bw.Write(-1);
			} else {
				// A list writes -1 when null, otherwise its count followed by each element in the
				// same three-way encoding.
				bw.Write(Items.Count);
				for(int i0 = 0; i0 < Items.Count; i0++)
				{
					if (Items[i0] == null) {
						bw.Write(-1);
					} else if (Items[i0].Static_ObjectID != 0) {
						bw.Write (-2);
						bw.Write (Items[i0].Static_ObjectID);
					} else {
						var indexID = Items[i0].HashID;
						bw.Write(indexID);
						if (!bw.ContainSavedObject(indexID)) {
							bw.AddToSaveObject(indexID);
							Items[i0].SerializeBin(bw);
						}
					}
				}
			}
			if (ItemGroup == null) {
				bw.Write(-1);
			} else {
				bw.Write(ItemGroup.Count);
				for(int i0 = 0; i0 < ItemGroup.Count; i0++)
				{
					if (ItemGroup[i0] == null) {
						bw.Write(-1);
					} else if (ItemGroup[i0].Static_ObjectID != 0) {
						bw.Write (-2);
						bw.Write (ItemGroup[i0].Static_ObjectID);
					} else {
						var indexID = ItemGroup[i0].HashID;
						bw.Write(indexID);
						if (!bw.ContainSavedObject(indexID)) {
							bw.AddToSaveObject(indexID);
							ItemGroup[i0].SerializeBin(bw);
						}
					}
				}
			}
			bw.Write (Possibility);
			bw.Write (MinQuantity);
			bw.Write (MaxQuantity);
		}

		/// <summary>
		/// The version-safe helpers mirror the plain ones but produce the keyed layout.
		/// </summary>
		public void SerializeToBinFileVersionSafe(string fileName)
		{
		    File.WriteAllBytes(fileName,SerializeBinVersionSafe());
		}

		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
		    File.WriteAllBytes(fileName,Utils.CompressData(SerializeBinVersionSafe()));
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
		/// Keyed layout: type name and field count, then for each field two hash keys, an Int32 end
		/// position and the payload. The count written below must equal the number of field blocks
		/// that follow, or a reader stops early or runs past them.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("Loot"); 
			// Six blocks follow: Item, Items, ItemGroup, Possibility, MinQuantity, MaxQuantity.
			bw.Write(6);
			// The first key comes from a fixed numeric pair and the second from the field name and
			// type; both are registered in ReadField, so a reader can match either one.
			bw.Write(Utils.GetHash(6312408135001118242L, 1405742100731796767L));
			bw.Write(Utils.GetHash("Item", "clItemType"));
			// The current position is written as a placeholder and later overwritten with the
			// position after the payload. The writer then moves back to the end, so a reader that
			// knows neither key can jump straight past the block.
			int Item_fieldStartPos = bw.Position;
			bw.Write(Item_fieldStartPos);
			if (Item == null) {
				bw.Write(-1);
			} else if ( Item.Static_ObjectID != 0) {
					bw.Write (-2);
					bw.Write (Item.Static_ObjectID);
			} else {
				var indexID = Item.HashID;
				bw.Write(indexID);
				if (!bw.ContainSavedObject(indexID)) {
					bw.AddToSaveObject(indexID);
					// Nested objects use their own keyed layout, so their unknown fields can also
					// be skipped.
					Item.SerializeBinVersionSafe(bw);
				}
			}
			var Item_fieldEndPos = bw.Position;
			bw.Position = Item_fieldStartPos;
			bw.Write(Item_fieldEndPos);
			bw.Position = Item_fieldEndPos;

			bw.Write(Utils.GetHash(1599643103038406073L, 1405742100731796767L));
			bw.Write(Utils.GetHash("Items", "List<clItemType>"));
			int Items_fieldStartPos = bw.Position;
			bw.Write(Items_fieldStartPos);
			if (Items == null) {
				bw.Write(-1);
			} else {
				bw.Write(Items.Count);
				for(int i0 = 0; i0 < Items.Count; i0++)
				{
					if (Items[i0] == null) {
						bw.Write(-1);
					} else if ( Items[i0].Static_ObjectID != 0) {
						bw.Write (-2);
						bw.Write (Items[i0].Static_ObjectID);
					} else {
						var indexID = Items[i0].HashID;
						bw.Write(indexID);
						if (!bw.ContainSavedObject(indexID)) {
							bw.AddToSaveObject(indexID);
							Items[i0].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			var Items_fieldEndPos = bw.Position;
			bw.Position = Items_fieldStartPos;
			bw.Write(Items_fieldEndPos);
			bw.Position = Items_fieldEndPos;

			bw.Write(Utils.GetHash(1615979973976377665L, 6719989662309351103L));
			bw.Write(Utils.GetHash("ItemGroup", "List<clItemGroup>"));
			int ItemGroup_fieldStartPos = bw.Position;
			bw.Write(ItemGroup_fieldStartPos);
			if (ItemGroup == null) {
				bw.Write(-1);
			} else {
				bw.Write(ItemGroup.Count);
				for(int i0 = 0; i0 < ItemGroup.Count; i0++)
				{
					if (ItemGroup[i0] == null) {
						bw.Write(-1);
					} else if ( ItemGroup[i0].Static_ObjectID != 0) {
						bw.Write (-2);
						bw.Write (ItemGroup[i0].Static_ObjectID);
					} else {
						var indexID = ItemGroup[i0].HashID;
						bw.Write(indexID);
						if (!bw.ContainSavedObject(indexID)) {
							bw.AddToSaveObject(indexID);
							ItemGroup[i0].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			var ItemGroup_fieldEndPos = bw.Position;
			bw.Position = ItemGroup_fieldStartPos;
			bw.Write(ItemGroup_fieldEndPos);
			bw.Position = ItemGroup_fieldEndPos;

			// Scalar blocks follow the same pattern with one Int32 payload.
			bw.Write(Utils.GetHash(7465333359267751288L, 1L));
			bw.Write(Utils.GetHash("Possibility", "int"));
			int Possibility_fieldStartPos = bw.Position;
			bw.Write(Possibility_fieldStartPos);
			bw.Write (Possibility);
			var Possibility_fieldEndPos = bw.Position;
			bw.Position = Possibility_fieldStartPos;
			bw.Write(Possibility_fieldEndPos);
			bw.Position = Possibility_fieldEndPos;

			bw.Write(Utils.GetHash(5159490380085274546L, 1L));
			bw.Write(Utils.GetHash("MinQuantity", "int"));
			int MinQuantity_fieldStartPos = bw.Position;
			bw.Write(MinQuantity_fieldStartPos);
			bw.Write (MinQuantity);
			var MinQuantity_fieldEndPos = bw.Position;
			bw.Position = MinQuantity_fieldStartPos;
			bw.Write(MinQuantity_fieldEndPos);
			bw.Position = MinQuantity_fieldEndPos;

			bw.Write(Utils.GetHash(5125246499701216572L, 1L));
			bw.Write(Utils.GetHash("MaxQuantity", "int"));
			int MaxQuantity_fieldStartPos = bw.Position;
			bw.Write(MaxQuantity_fieldStartPos);
			bw.Write (MaxQuantity);
			var MaxQuantity_fieldEndPos = bw.Position;
			bw.Position = MaxQuantity_fieldStartPos;
			bw.Write(MaxQuantity_fieldEndPos);
			bw.Position = MaxQuantity_fieldEndPos;

		}

		/// <summary>
		/// A missing file does nothing and leaves the object unchanged.
		/// </summary>
		public void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
			    DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

        public void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

		public void DeserializeBin(byte[] data)
		{
		    using (GBufferReader br = new GBufferReader(data,0))
		    {
		    	DeserializeBin(br);
		    }
		}

		public void DeserializeBinZip(byte[] data)
		{
		    using (GBufferReader br = new GBufferReader(Utils.DecompressData(data),0))
		    {
		    	DeserializeBin(br);
		    }
		}

		/// <summary>
		/// Reads the fixed-order layout into this object, replacing all six fields. Nested bodies
		/// are read with the plain DeserializeBin, matching how SerializeBin wrote them.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			int indexID = 0;
			int countID = 0;
			indexID = br.ReadInt32();
			if (indexID == -1) {
				Item = null;
			} else if (indexID == -2) {
				Int64 staticObjectId = br.ReadInt64 ();
				if (staticObjectId != 0 && ClassCreator.StaticObjects.ContainsKey (staticObjectId)) {
					Item = (clItemType)ClassCreator.StaticObjects [staticObjectId];
				} else {
					Item = null;
				}
			} else if (br.ContainReadObject(indexID)) {
				Item = (clItemType) br.GetReadObject(indexID);
			} else {
				Item = ClassCreator.Create(br.ReadString()) as clItemType;
				if (Item != null) {
					// Registered before the body is read, so back-references inside it resolve to
					// this instance.
					br.AddToReadObject(indexID,Item);
					Item.DeserializeBin(br);
				}
			}
			countID = br.ReadInt32();
			if (countID == -1) {
				Items = null;
			} else {
				Items = new List<clItemType> ();
				// A count of 0 gives an empty list and -1 a null list.
				for(int i0 = 0; i0 < countID; i0++)
				{
					indexID = br.ReadInt32();
					if (indexID == -1) {
						Items.Add(null);
					} else if (indexID == -2) {
						Int64 staticObjectId = br.ReadInt64 ();
						if (staticObjectId != 0 && ClassCreator.StaticObjects.ContainsKey (staticObjectId)) {
							Items.Add((clItemType)ClassCreator.StaticObjects [staticObjectId]);
						} else {
							Items.Add(null);
						}
					} else if (br.ContainReadObject(indexID)) {
						Items.Add((clItemType) br.GetReadObject(indexID));
					} else {
						var readObj = ClassCreator.Create(br.ReadString()) as clItemType;
						if (readObj != null) {
							br.AddToReadObject(indexID,readObj);
							readObj.DeserializeBin(br);
						}
						Items.Add(readObj);
					}
				}
			}
			countID = br.ReadInt32();
			if (countID == -1) {
				ItemGroup = null;
			} else {
				ItemGroup = new List<clItemGroup> ();
				for(int i0 = 0; i0 < countID; i0++)
				{
					indexID = br.ReadInt32();
					if (indexID == -1) {
						ItemGroup.Add(null);
					} else if (indexID == -2) {
						Int64 staticObjectId = br.ReadInt64 ();
						if (staticObjectId != 0 && ClassCreator.StaticObjects.ContainsKey (staticObjectId)) {
							ItemGroup.Add((clItemGroup)ClassCreator.StaticObjects [staticObjectId]);
						} else {
							ItemGroup.Add(null);
						}
					} else if (br.ContainReadObject(indexID)) {
						ItemGroup.Add((clItemGroup) br.GetReadObject(indexID));
					} else {
						var readObj = ClassCreator.Create(br.ReadString()) as clItemGroup;
						if (readObj != null) {
							br.AddToReadObject(indexID,readObj);
							readObj.DeserializeBin(br);
						}
						ItemGroup.Add(readObj);
					}
				}
			}
			// The three ints come last and in this order, matching SerializeBin.
			Possibility = br.ReadInt32();
			MinQuantity = br.ReadInt32();
			MaxQuantity = br.ReadInt32();
		}

		public static Loot DeserializeObject(byte[] data)
		{
		    using (GBufferReader br = new GBufferReader(data,0))
		    {
		    	return DeserializeObject(br);
		    }
		}

		/// <summary>
		/// Builds a fresh Loot through the parameterless constructor, so OnObjectCreated fires
		/// before any data is read.
		/// </summary>
		public static Loot DeserializeObject(GBufferReader br)
		{
			var obj = new Loot();
			obj.DeserializeBin(br);
			return obj;
		}

		private delegate void DReadLootField(GBufferReader br, Loot obj);

		/// <summary>
		/// Reads the field count, then that many field blocks in whatever order they were written.
		/// Any exception stops the read, logs its message through Error.AddError and returns false;
		/// fields read before the failure keep their new values and the rest keep their old ones.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			var isSucceed = true;
			try
			{
				var fNumID = br.ReadInt32 ();
				for (int i = 0; i < fNumID; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception ex)
			{
				isSucceed = false;
				Error.AddError(ex.Message);			
			}
			return isSucceed;
		}

		/// <summary>
		/// Reads both keys and the end position, then tries the first key and then the second. When
		/// neither is registered it moves the reader to the end position, so an unknown field is
		/// skipped and the next block is read. Fields absent from the stream are left untouched.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashName = br.ReadString ();
			string hashID = br.ReadString ();
			var fieldEndPos = br.ReadInt32 ();
			if (ReadField.ContainsKey (hashName)) {
				ReadField [hashName] (br, this); 
			} else {
				Error.AddError ("DeserializeBinVersionSafe: HashID Loot." + hashID + " not found. Try load by hashName...");
				if (ReadField.ContainsKey (hashID)) {
					ReadField[hashID] (br, this);
				} else {
					Error.AddError ("DeserializeBinVersionSafe: HashName Loot." + hashID + " not found. Goto next field.");
					br.Position = fieldEndPos;
				}
			}
		}

		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
			    DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
			    DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}

		/// <summary>
		/// The byte overloads drop the success flag; call DeserializeBinVersionSafe(GBufferReader)
		/// to learn whether the read failed.
		/// </summary>
		public void DeserializeBinVersionSafe(byte[] data)
		{
		    using (GBufferReader br = new GBufferReader(data,0))
		    {
		    	DeserializeBinVersionSafe(br);
		    }
		}

		public void DeserializeBinVersionSafeZip(byte[] data)
		{
		    using (GBufferReader br = new GBufferReader(Utils.DecompressData(data),0))
		    {
		    	DeserializeBinVersionSafe(br);
		    }
		}

		public static Loot DeserializeObjectVersionSafe(byte[] data)
		{
		    using (GBufferReader br = new GBufferReader(data,0))
		    {
		    	return DeserializeObjectVersionSafe(br);
		    }
		}

		/// <summary>
		/// Returns the new object even when the read failed, holding whatever fields were read
		/// before the failure.
		/// </summary>
		public static Loot DeserializeObjectVersionSafe(GBufferReader br)
		{
			var obj = new Loot();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		/// <summary>
		/// Raises the progress maximum by the units Save will report. That is one unit at the start
		/// and one at the end, one per static, repeated or null reference, and a recursive count
		/// for each first-seen object. Each non-null list adds three more units.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			// This unit and the one added at the end frame the object itself.
			pc.MaxValue++; 

			if (Item != null) {
				if (Item.clItemType_ObjectID != (Int64)0) {
					pc.IncMax(1);
				} else if (!pc.ObjSet.Contains(Item.GetHashCode())) {
					pc.ObjSet.Add(Item.GetHashCode());
					Item.CalcMaxSize(pc);
				} else {
					pc.IncMax(1);
				}
			}
			if (Items != null)
			{
				// Example: Items holding one static type and one null gives 2 + 1 + 1 + 1 = 5
				// units.
				pc.IncMax ((Int64)1);//for count var
				pc.IncMax ((Int64)1);//for length var
				for(int i0 = 0; i0 < Items.Count; i0++)
				{
					if (Items[i0] != null) {
						if (Items[i0].clItemType_ObjectID != (Int64)0) {
							pc.IncMax (1);
						} else if (!pc.ObjSet.Contains(Items[i0].GetHashCode())) {
							pc.ObjSet.Add(Items[i0].GetHashCode());
							Items[i0].CalcMaxSize(pc);
						} else {
							pc.IncMax(1);
						}
					} else {//for null layer
						pc.IncMax(1);
					}
				}
				pc.IncMax((Int64)1);//for terminate 0x0000
			}
			if (ItemGroup != null)
			{
				pc.IncMax ((Int64)1);//for count var
				pc.IncMax ((Int64)1);//for length var
				for(int i0 = 0; i0 < ItemGroup.Count; i0++)
				{
					if (ItemGroup[i0] != null) {
						if (ItemGroup[i0].clItemGroup_ObjectID != (Int64)0) {
							pc.IncMax (1);
						} else if (!pc.ObjSet.Contains(ItemGroup[i0].GetHashCode())) {
							pc.ObjSet.Add(ItemGroup[i0].GetHashCode());
							ItemGroup[i0].CalcMaxSize(pc);
						} else {
							pc.IncMax(1);
						}
					} else {//for null layer
						pc.IncMax(1);
					}
				}
				pc.IncMax((Int64)1);//for terminate 0x0000
			}
			// Scalars count only when nonzero, matching Save, which writes no record for a zero
			// value.
			if (Possibility != 0) {
				pc.IncMax (1);
			}
			if (MinQuantity != 0) {
				pc.IncMax (1);
			}
			if (MaxQuantity != 0) {
				pc.IncMax (1);
			}

			pc.MaxValue++;
		}

		/// <summary>
		/// When a ProgressCalc is given, the maximum is computed first; the whole record stream is
		/// built in memory and then written to fileName in one call.
		/// </summary>
		public void Save(string fileName,ProgressCalc prg = null)
		{
			if (prg != null) {
				CalcMaxSize(prg);
			}
			byte[] dataFile = null;
			using (FileStringSaver fs = new FileStringSaver(prg)) {
				Save(fs,"Loot","359A2DB0D10711DA",((uint)GetHashCode()).ToString(),"");
				dataFile = fs.ToArray();
			}
		    File.WriteAllBytes(fileName,dataFile);
		}

		/// <summary>
		/// Same as Save, but the file name is handed to FileStringSaver instead of the bytes being
		/// written here.
		/// </summary>
		public void SaveStr(string fileName,ProgressCalc prg = null)
		{
			if (prg != null) {
				CalcMaxSize(prg);
			}
			using (FileStringSaver fs = new FileStringSaver(fileName,prg)) {
				Save(fs,"Loot","359A2DB0D10711DA",((uint)GetHashCode()).ToString(),"");
			}
		}

		/// <summary>
		/// Writes an 'O' record, then a record or nested record group for each non-null or nonzero
		/// field, then an 'E' record carrying objName and objID. The class and field ids go into
		/// the opening record only when objID is not empty; list elements are saved with an empty
		/// objID.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "") {
				fs.Write(new FSItem('O') {
					Name = objName,
					FieldType = "Class",
					ClassID = "359A2DB0D10711DA",
					FieldID = objID,
					KeyValue = key,
					Hash = objHash
				});
			} else {
				fs.Write(new FSItem('O') {
					Name = objName,
					KeyValue = key,
					Hash = objHash
				});
			}
			if (Item != null) {
				// A reference takes one of three forms. A static id goes out as a 'P' record with
				// StaticID, and an object not yet written goes out in full and is marked in
				// fs.ObjSet. One already written becomes a 'P' record with only its hash, which
				// Load resolves from its object table.
				if (Item.clItemType_ObjectID != (Int64)0) {
					fs.Write(new FSItem('P') {
						Name = "Item",
						ClassID = "138232FE1FEE1D1F",
						FieldType = "Class",
						FieldID = "579A2DC114071622",
						StaticID = Item.clItemType_ObjectID.ToString()
					});
				} else if (!fs.ObjSet.Contains(Item.GetHashCode())) {
					fs.ObjSet.Add(Item.GetHashCode());
					Item.Save(fs, "Item", "579A2DC114071622", ((uint)Item.GetHashCode()).ToString(),"");
				} else {
					fs.Write(new FSItem('P') {
						Name = "Item",
						Hash = ((uint)Item.GetHashCode()).ToString(),
						ClassID = "138232FE1FEE1D1F",
						FieldType = "Class",
						FieldID = "579A2DC114071622"
					});
				}
			}
			if (Items != null)
			{
				// A list is framed by an 'O' record carrying the list's field id and an 'E' record
				// with the same id. The first record inside is the count, which Load uses to size
				// the list.
				fs.Write(new FSItem('O') {
					Name = "Items",
					FieldID = "163312ED4C01FDB9",
					ListType = "List",
					FieldType = "Class",
					ClassID = "138232FE1FEE1D1F",
					Hash = ((uint)((object)Items).GetHashCode()).ToString()
				});
				fs.Write(new FSItem('P') {
					Name = "Count",
					FieldType = "Int",
					Value = Items.Count.ToString()
				});
				for(int i0 = 0; i0 < Items.Count; i0++)
				{
					if (Items[i0] != null) {
						if (Items[i0].clItemType_ObjectID != (Int64)0) {
							fs.Write(new FSItem('P') {
								Name = "Items[" + (i0) + "]",
								StaticID = Items[i0].clItemType_ObjectID.ToString()
							});
						} else if (!fs.ObjSet.Contains(Items[i0].GetHashCode())) {
							fs.ObjSet.Add(Items[i0].GetHashCode());
							Items[i0].Save(fs, "Items[" + (i0) + "]", "", ((uint)Items[i0].GetHashCode()).ToString(),"");
						} else {
							fs.Write(new FSItem('P') {
								Name = "Items[" + (i0) + "]",
								Hash = ((uint)Items[i0].GetHashCode()).ToString()
							});
						}
					} else {
						// A null element is kept as a 'P' record with the value "null"; having no
						// static id or hash, it leaves that slot null when loaded.
						fs.Write(new FSItem('P') {
							Name = "Items[" + (i0) + "]",
							Value = "null"
						});
					}
				}
				fs.Write(new FSItem('E') {
					Name = "Items",
					FieldID = "163312ED4C01FDB9"
				});
			}
			if (ItemGroup != null)
			{
				fs.Write(new FSItem('O') {
					Name = "ItemGroup",
					FieldID = "166D1D397901C941",
					ListType = "List",
					FieldType = "Class",
					ClassID = "5D4232FE6C3EFEBF",
					Hash = ((uint)((object)ItemGroup).GetHashCode()).ToString()
				});
				fs.Write(new FSItem('P') {
					Name = "Count",
					FieldType = "Int",
					Value = ItemGroup.Count.ToString()
				});
				for(int i0 = 0; i0 < ItemGroup.Count; i0++)
				{
					if (ItemGroup[i0] != null) {
						if (ItemGroup[i0].clItemGroup_ObjectID != (Int64)0) {
							fs.Write(new FSItem('P') {
								Name = "ItemGroup[" + (i0) + "]",
								StaticID = ItemGroup[i0].clItemGroup_ObjectID.ToString()
							});
						} else if (!fs.ObjSet.Contains(ItemGroup[i0].GetHashCode())) {
							fs.ObjSet.Add(ItemGroup[i0].GetHashCode());
							ItemGroup[i0].Save(fs, "ItemGroup[" + (i0) + "]", "", ((uint)ItemGroup[i0].GetHashCode()).ToString(),"");
						} else {
							fs.Write(new FSItem('P') {
								Name = "ItemGroup[" + (i0) + "]",
								Hash = ((uint)ItemGroup[i0].GetHashCode()).ToString()
							});
						}
					} else {
						fs.Write(new FSItem('P') {
							Name = "ItemGroup[" + (i0) + "]",
							Value = "null"
						});
					}
				}
				fs.Write(new FSItem('E') {
					Name = "ItemGroup",
					FieldID = "166D1D397901C941"
				});
			}
			// A zero value writes nothing, so Load keeps whatever the target holds; loading into a
			// fresh Loot gives Possibility 100 and MinQuantity 1 where 0 was saved.
			if (Possibility != 0) {
				fs.Write(new FSItem('P') {
					Name = "Possibility",
					FieldType = "Int",
					FieldID = "679A312321072578",
					Value = Possibility.ToString()
				});
			}
			if (MinQuantity != 0) {
				fs.Write(new FSItem('P') {
					Name = "MinQuantity",
					FieldType = "Int",
					FieldID = "479A312A1F0727B2",
					Value = MinQuantity.ToString()
				});
			}
			if (MaxQuantity != 0) {
				fs.Write(new FSItem('P') {
					Name = "MaxQuantity",
					FieldType = "Int",
					FieldID = "472088896901553C",
					Value = MaxQuantity.ToString()
				});
			}

			fs.Write(new FSItem('E') {
				Name = objName,
				FieldID = objID
			});
		}
		
		
		/// <summary>
		/// Reads the whole file into a FileStringLoader and loads from it; a missing file leaves
		/// the object unchanged.
		/// </summary>
		public void Load(string fileName, ProgressCalc prg = null)
		{
		    if (File.Exists(fileName))
		    {
		        using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName),prg))
		        {
					Load(fs);
		        }
		    }
		}

		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
		    if (File.Exists(fileName))
		    {
		        using (FileStringLoader fs = new FileStringLoader(fileName,prg))
		        {
					Load(fs);
		        }
		    }
		}

		/// <summary>
		/// Consumes records until this object's 'E' record or the end of the stream, dispatching on
		/// FieldID; records with an unrecognised FieldID are passed over one at a time. Fields with
		/// no record keep their current values.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
		    while (!sr.EndFile)
		    {
		        FSItem fItem = sr.Read();
		        if (fItem.Mode == 'E')
		        {
		            return;
		        }
		        switch (fItem.FieldID)
		        {
			        case "579A2DC114071622": //Item
			            {
			                FSItem clItem = fItem;
			                // The record must carry the expected field type and class id;
			                // otherwise records are skipped up to this field's matching 'E'
			                // record.
			                if (fItem.FieldType == "Class" && fItem.ClassID == "138232FE1FEE1D1F")
			                {    
								if (clItem.Mode == 'E' && clItem.FieldID == "579A2DC114071622") //Item
						        {
						            break;
						        }
								long StaticID = 0;
								uint HashID = 0;
								clItemType newRefItem = null;
			                    if (!string.IsNullOrEmpty(clItem.StaticID) && clItem.StaticID != "0")
			                    {
			                        Int64.TryParse(clItem.StaticID, out StaticID);
			                    }
			                    // Lookup order: a registered static id, then an object already
			                    // loaded under the same hash, then, for a non-'P' record only, a
			                    // new clItemType that loads its own records. A 'P' record whose
			                    // hash is not yet known sets Item to null.
			                    if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
			                    {
			                        newRefItem = (clItemType)ClassCreator.StaticObjects[StaticID];
			                    }
			                    else 
			                    {
								    if (!string.IsNullOrEmpty(clItem.Hash) && clItem.Hash != "0") 
								    {
								        uint.TryParse(clItem.Hash, out HashID);
								    }
								    if (HashID != 0 && sr.Exists(HashID))
								    {
								        newRefItem = (clItemType)sr.Objects[HashID];
								    }
								    else if (clItem.Mode != 'P')
								    {
								        newRefItem = new clItemType();
								        if (HashID != 0) 
								        {
								            // Stored under its hash before its records are read,
								            // so later hash-only references, including ones inside
								            // its own body, resolve to it.
								            sr.Objects[HashID] = newRefItem;
								        }
								        newRefItem.Load(sr);
								    }
			                    }	
								Item = newRefItem;
			                }
			                else
			                {
						        if (clItem.Mode == 'E' && ((clItem.Mode == 'E' && clItem.FieldID == "579A2DC114071622")))
						        {
						            break;
						        }
						        while (!sr.EndFile)
						        {
							        clItem = sr.Read();
						            if (clItem.Mode == 'E' && ((clItem.FieldID == "579A2DC114071622")))
						            {
						                break;
						            }
						        }
			                }
			            }
			            break;
			        case "163312ED4C01FDB9": //Items
			            {
			                FSItem arrItem = fItem;
			                if (fItem.ListType == "List" && fItem.FieldType == "Class" && fItem.ClassID == "138232FE1FEE1D1F")
			                {    
			                    // The first record inside the list is the count; the list is
			                    // filled with that many nulls and each slot is then set from the
			                    // next record.
			                    arrItem = sr.Read();
			                    int LengthValue = 0;
			                    Int32.TryParse(arrItem.Value, out LengthValue);
			                    Items = new List<clItemType>(new clItemType[LengthValue]);
			                    for (int i = 0; i < LengthValue; i++)
			                    {
			                        arrItem = sr.Read();
			                        // An early 'E' for this list ends the loop and leaves the
			                        // remaining slots null.
			                        if (arrItem.Mode == 'E' && arrItem.FieldID == "163312ED4C01FDB9")
			                        {
			                            break;
			                        }
								long StaticID = 0;
								uint HashID = 0;
								clItemType newRefItem = null;
			                    if (!string.IsNullOrEmpty(arrItem.StaticID) && arrItem.StaticID != "0")
			                    {
			                        Int64.TryParse(arrItem.StaticID, out StaticID);
			                    }
			                    if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
			                    {
			                        newRefItem = (clItemType)ClassCreator.StaticObjects[StaticID];
			                    }
			                    else 
			                    {
								    if (!string.IsNullOrEmpty(arrItem.Hash) && arrItem.Hash != "0") 
								    {
								        uint.TryParse(arrItem.Hash, out HashID);
								    }
								    if (HashID != 0 && sr.Exists(HashID))
								    {
								        newRefItem = (clItemType)sr.Objects[HashID];
								    }
								    else if (arrItem.Mode != 'P')
								    {
								        newRefItem = new clItemType();
								        if (HashID != 0) 
								        {
								            sr.Objects[HashID] = newRefItem;
								        }
								        newRefItem.Load(sr);
								    }
			                    }	
								Items[i] = newRefItem;
			                    }
			                }
					        // Reached after a full read, an empty list or a header that did not
					        // match. Unless the last record was already this list's 'E', records
					        // are read on up to it, which consumes the end record Save wrote after
					        // the elements.
					        if (arrItem.Mode == 'E' && ((arrItem.Mode == 'E' && arrItem.FieldID == "163312ED4C01FDB9")))
					        {
					            break;
					        }
					        while (!sr.EndFile)
					        {
						        arrItem = sr.Read();
					            if (arrItem.Mode == 'E' && ((arrItem.FieldID == "163312ED4C01FDB9")))
					            {
					                break;
					            }
					        }
			            }
			            break;
			        case "166D1D397901C941": //ItemGroup
			            {
			                FSItem arrItem = fItem;
			                if (fItem.ListType == "List" && fItem.FieldType == "Class" && fItem.ClassID == "5D4232FE6C3EFEBF")
			                {    
			                    arrItem = sr.Read();
			                    int LengthValue = 0;
			                    Int32.TryParse(arrItem.Value, out LengthValue);
			                    ItemGroup = new List<clItemGroup>(new clItemGroup[LengthValue]);
			                    for (int i = 0; i < LengthValue; i++)
			                    {
			                        arrItem = sr.Read();
			                        if (arrItem.Mode == 'E' && arrItem.FieldID == "166D1D397901C941")
			                        {
			                            break;
			                        }
								long StaticID = 0;
								uint HashID = 0;
								clItemGroup newRefItem = null;
			                    if (!string.IsNullOrEmpty(arrItem.StaticID) && arrItem.StaticID != "0")
			                    {
			                        Int64.TryParse(arrItem.StaticID, out StaticID);
			                    }
			                    if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
			                    {
			                        newRefItem = (clItemGroup)ClassCreator.StaticObjects[StaticID];
			                    }
			                    else 
			                    {
								    if (!string.IsNullOrEmpty(arrItem.Hash) && arrItem.Hash != "0") 
								    {
								        uint.TryParse(arrItem.Hash, out HashID);
								    }
								    if (HashID != 0 && sr.Exists(HashID))
								    {
								        newRefItem = (clItemGroup)sr.Objects[HashID];
								    }
								    else if (arrItem.Mode != 'P')
								    {
								        newRefItem = new clItemGroup();
								        if (HashID != 0) 
								        {
								            sr.Objects[HashID] = newRefItem;
								        }
								        newRefItem.Load(sr);
								    }
			                    }	
								ItemGroup[i] = newRefItem;
			                    }
			                }
					        if (arrItem.Mode == 'E' && ((arrItem.Mode == 'E' && arrItem.FieldID == "166D1D397901C941")))
					        {
					            break;
					        }
					        while (!sr.EndFile)
					        {
						        arrItem = sr.Read();
					            if (arrItem.Mode == 'E' && ((arrItem.FieldID == "166D1D397901C941")))
					            {
					                break;
					            }
					        }
			            }
			            break;
			        case "679A312321072578": //Possibility
			            {
			                FSItem pItem = fItem;
			                // A Possibility record of another field type is skipped up to its
			                // matching 'E' record; MinQuantity and MaxQuantity are handled the
			                // same way.
			                if (fItem.FieldType == "Int")
			                {
						        if (pItem.Mode == 'E' && ((pItem.Mode == 'E' && pItem.FieldID == "679A312321072578")))
						        {
						            break;
						        }
			                    Possibility = pItem.AsInt();
			                }
			                else
			                {
						        if (pItem.Mode == 'E' && ((pItem.Mode == 'E' && pItem.FieldID == "679A312321072578")))
						        {
						            break;
						        }
						        while (!sr.EndFile)
						        {
							        pItem = sr.Read();
						            if (pItem.Mode == 'E' && ((pItem.FieldID == "679A312321072578")))
						            {
						                break;
						            }
						        }
			                }
			            }
			            break;
			        case "479A312A1F0727B2": //MinQuantity
			            {
			                FSItem pItem = fItem;
			                if (fItem.FieldType == "Int")
			                {
						        if (pItem.Mode == 'E' && ((pItem.Mode == 'E' && pItem.FieldID == "479A312A1F0727B2")))
						        {
						            break;
						        }
			                    MinQuantity = pItem.AsInt();
			                }
			                else
			                {
						        if (pItem.Mode == 'E' && ((pItem.Mode == 'E' && pItem.FieldID == "479A312A1F0727B2")))
						        {
						            break;
						        }
						        while (!sr.EndFile)
						        {
							        pItem = sr.Read();
						            if (pItem.Mode == 'E' && ((pItem.FieldID == "479A312A1F0727B2")))
						            {
						                break;
						            }
						        }
			                }
			            }
			            break;
			        case "472088896901553C": //MaxQuantity
			            {
			                FSItem pItem = fItem;
			                if (fItem.FieldType == "Int")
			                {
						        if (pItem.Mode != 'E' || pItem.FieldID != "472088896901553C")
						        {
			                    	MaxQuantity = pItem.AsInt();
				                }
			                }
			                else
			                {
						        if (pItem.Mode != 'E' || (pItem.Mode == 'E' && pItem.FieldID != "472088896901553C"))
						        {
						            while (!sr.EndFile)
						            {
							            pItem = sr.Read();
							            if (pItem.Mode == 'E' && ((pItem.FieldID == "472088896901553C")))
							            {
							                break;
							            }
						            }
				                }
			                }
			            }
			            break;
		        }
		    }
		}

		/// <summary>
		/// Parses the text with GStringReader, takes its "Loot" object and applies it as a patch
		/// when it has any fields. The root is freed in the finally block whether or not the patch
		/// throws, and any exception is passed on.
		/// </summary>
		public void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					var obj = sr.RootObject.ReadObject("Loot");
					try {
						if (obj != null && obj.Fields != null && obj.Fields.Count > 0) {
							LoadMod(obj);
						}
					} catch (Exception e) {
						throw(e);
					} finally {
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Patches this object in place. Item is replaced by a registered static object or patched
		/// itself, and list entries are matched by static id and then patched or appended. Scalars
		/// present in the patch overwrite the current values, and anything absent is left as it is.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null) {
				return;
			}
			Int64 ValueID = 0;
			ReadItem oi = null;
			ReadItem ai = null;
			if (sr.Exists ("Item")) {
				oi = sr.ReadObject ("Item");
				if (oi != null) {
					if (oi.Exists ("ValueID")) {
						ValueID = oi.ReadInt64 ("ValueID");
						// A ValueID found in ClassCreator.AllStaticObjects replaces Item, while an
						// unknown one leaves Item unchanged; without a ValueID the current Item,
						// if any, receives the nested patch.
						if (ValueID != 0 && ClassCreator.AllStaticObjects.ContainsKey (ValueID)) {
							Item = (clItemType)ClassCreator.AllStaticObjects [ValueID];
						}
                    }
                    else if (Item != null)
                    {
                        Item.LoadMod(oi);
                    }
                }
			}
			ai = sr.ReadObject ("Items");
			if (ai != null) {
				// Entries without a nonzero StaticObjectID are ignored; the others are matched
				// against the Static_ObjectID of the existing elements.
				foreach (var i in ai.Fields) {
					Int64 StaticID = 0;
					if (i.Value.Exists ("StaticObjectID")) {
						StaticID = i.Value.ReadInt64 ("StaticObjectID");
					}
					if (StaticID != 0) {
						clItemType ComponentItemsItem = null;
						foreach (var ComponentItemsListItem in Items) {
							if (ComponentItemsListItem.Static_ObjectID == StaticID) {
								ComponentItemsItem = ComponentItemsListItem;
								break;
							}
						}
						if (ComponentItemsItem != null) {
							ComponentItemsItem.LoadMod (i.Value);
						} else {
							// When nothing matches, a new clItemType is built from the patch and
							// appended. It is then registered under the id in both StaticObjects
							// and AllStaticObjects, so later patches and static lookups find it.
							if (sr.Exists ("Items")) {
								ComponentItemsItem = new clItemType();
								ComponentItemsItem.LoadMod (i.Value);
								Items.Add (ComponentItemsItem);
								if (i.Value.Exists ("StaticObjectID")) {
									ComponentItemsItem.clItemType_ObjectID = i.Value.ReadInt64 ("StaticObjectID");
									ClassCreator.StaticObjects [ComponentItemsItem.clItemType_ObjectID] = ComponentItemsItem;
									ClassCreator.AllStaticObjects [ComponentItemsItem.clItemType_ObjectID] = ComponentItemsItem;
								}
							}
						}
					}
				}
			}
			ai = sr.ReadObject ("ItemGroup");
			if (ai != null) {
				foreach (var i in ai.Fields) {
					Int64 StaticID = 0;
					if (i.Value.Exists ("StaticObjectID")) {
						StaticID = i.Value.ReadInt64 ("StaticObjectID");
					}
					if (StaticID != 0) {
						clItemGroup ComponentItemGroupsItem = null;
						foreach (var ComponentItemGroupsListItem in ItemGroup) {
							if (ComponentItemGroupsListItem.Static_ObjectID == StaticID) {
								ComponentItemGroupsItem = ComponentItemGroupsListItem;
								break;
							}
						}
						if (ComponentItemGroupsItem != null) {
							ComponentItemGroupsItem.LoadMod (i.Value);
						} else {
							if (sr.Exists ("ItemGroup")) {
								ComponentItemGroupsItem = new clItemGroup();
								ComponentItemGroupsItem.LoadMod (i.Value);
								ItemGroup.Add (ComponentItemGroupsItem);
								if (i.Value.Exists ("StaticObjectID")) {
									ComponentItemGroupsItem.clItemGroup_ObjectID = i.Value.ReadInt64 ("StaticObjectID");
									ClassCreator.StaticObjects [ComponentItemGroupsItem.clItemGroup_ObjectID] = ComponentItemGroupsItem;
									ClassCreator.AllStaticObjects [ComponentItemGroupsItem.clItemGroup_ObjectID] = ComponentItemGroupsItem;
								}
							}
						}
					}
				}
			}
			// Each scalar changes only when the patch names it.
			if (sr.Exists ("Possibility")) {
				Possibility = sr.ReadInt32 ("Possibility");
			}
			if (sr.Exists ("MinQuantity")) {
				MinQuantity = sr.ReadInt32 ("MinQuantity");
			}
			if (sr.Exists ("MaxQuantity")) {
				MaxQuantity = sr.ReadInt32 ("MaxQuantity");
			}
		}

		/// <summary>
		/// Same parsing and cleanup as LoadMod(string), applying InitMod instead.
		/// </summary>
		public void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					var obj = sr.RootObject.ReadObject("Loot");
					try {
						if (obj != null && obj.Fields != null && obj.Fields.Count > 0) {
							InitMod(obj);
						}
					} catch (Exception e) {
						throw(e);
					} finally {
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Narrower than LoadMod: Item is only replaced through a ValueID, and list entries are
		/// patched only when an element with the same static id already exists. Nothing is appended
		/// or registered, and the scalar fields are not read.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if (sr == null) {
				return;
			}
			Int64 ValueID = 0;
			ReadItem oi = null;
			ReadItem ai = null;
			if (sr.Exists ("Item")) {
				oi = sr.ReadObject ("Item");
				if (oi != null && oi.Exists ("ValueID")) {
						ValueID = oi.ReadInt64 ("ValueID");
						if (ValueID != 0 && ClassCreator.AllStaticObjects.ContainsKey (ValueID)) {
							Item = (clItemType)ClassCreator.AllStaticObjects [ValueID];
						}
                }
			}
			ai = sr.ReadObject ("Items");
			if (ai != null) {
				foreach (var i in ai.Fields) {
					Int64 StaticID = 0;
					if (i.Value.Exists ("StaticObjectID")) {
						StaticID = i.Value.ReadInt64 ("StaticObjectID");
					}
					if (StaticID != 0) {
						clItemType ComponentItemsItem = null;
						foreach (var ComponentItemsListItem in Items) {
							if (ComponentItemsListItem.Static_ObjectID == StaticID) {
								ComponentItemsItem = ComponentItemsListItem;
								break;
							}
						}
						if (ComponentItemsItem != null) {
							ComponentItemsItem.InitMod (i.Value);
						} 
					}
				}
			}
			ai = sr.ReadObject ("ItemGroup");
			if (ai != null) {
				foreach (var i in ai.Fields) {
					Int64 StaticID = 0;
					if (i.Value.Exists ("StaticObjectID")) {
						StaticID = i.Value.ReadInt64 ("StaticObjectID");
					}
					if (StaticID != 0) {
						clItemGroup ComponentItemGroupsItem = null;
						foreach (var ComponentItemGroupsListItem in ItemGroup) {
							if (ComponentItemGroupsListItem.Static_ObjectID == StaticID) {
								ComponentItemGroupsItem = ComponentItemGroupsListItem;
								break;
							}
						}
						if (ComponentItemGroupsItem != null) {
							ComponentItemGroupsItem.InitMod (i.Value);
						} 
					}
				}
			}
		}

		/// <summary>
		/// Writes the object as tagged text under tag_name, defaulting to "Loot"; the ClassID field
		/// lets Deserialize(string, ...) check the type before reading.
		/// </summary>
		public string Serialize(string tag_name)
		{
			if (tag_name == "") {
				tag_name = "Loot";
			}
			using (GStringWriter sw = new GStringWriter()) {
				Serialize (sw, tag_name);
				return sw.ToString ();
			}
		}
		
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") {
				tag_name = "Loot";
			}
			if (sw == null) {
				sw = new GStringWriter();
			}
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 3862449867868017114L);
			/*writing comp*/
			if (Item != null) {
				// A reference with a nonzero id is written as its ObjectID. Otherwise its
				// GetHashCode is written and the body follows only the first time, tracked in
				// sw.ObjSet once the body is written.
				if (Item.clItemType_ObjectID != (Int64)0) {
					sw.WriteField("Item.ObjectID", Item.clItemType_ObjectID);
				} else {
					sw.WriteField("Item.Hash", Item.GetHashCode());
					if (!sw.ObjSet.Contains(Item.GetHashCode()))
					{
						Item.Serialize(sw, "Item");
						sw.ObjSet.Add(Item.GetHashCode());
					}
				}
			}
			if (Items != null)
			{
				sw.WriteObject("Items");
				sw.WriteField ("Count", Items.Count);
		        for(int i0 = 0; i0 < Items.Count; i0++)
		        {
					// A null element writes no field, so Deserialize leaves that slot null in the
					// list it sizes from Count.
					if (Items[i0] != null) {
						if (Items[i0].clItemType_ObjectID != (Int64)0) {
							sw.WriteField("Items[" + (i0) + "].ObjectID", Items[i0].clItemType_ObjectID);
						} else {
							sw.WriteField("Items[" + (i0) + "].Hash", Items[i0].GetHashCode());
							if (!sw.ObjSet.Contains(Items[i0].GetHashCode()))
							{
								Items[i0].Serialize(sw, "Items[" + (i0) + "]");
								sw.ObjSet.Add(Items[i0].GetHashCode());
							}
						}
					}
		        }
				sw.WriteEndObject("Items");
			}
			if (ItemGroup != null)
			{
				sw.WriteObject("ItemGroup");
				sw.WriteField ("Count", ItemGroup.Count);
		        for(int i0 = 0; i0 < ItemGroup.Count; i0++)
		        {
					if (ItemGroup[i0] != null) {
						if (ItemGroup[i0].clItemGroup_ObjectID != (Int64)0) {
							sw.WriteField("ItemGroup[" + (i0) + "].ObjectID", ItemGroup[i0].clItemGroup_ObjectID);
						} else {
							sw.WriteField("ItemGroup[" + (i0) + "].Hash", ItemGroup[i0].GetHashCode());
							if (!sw.ObjSet.Contains(ItemGroup[i0].GetHashCode()))
							{
								ItemGroup[i0].Serialize(sw, "ItemGroup[" + (i0) + "]");
								sw.ObjSet.Add(ItemGroup[i0].GetHashCode());
							}
						}
					}
		        }
				sw.WriteEndObject("ItemGroup");
			}
			/*writing std type*/
			sw.WriteField("Possibility", Possibility);
			// All three ints, Possibility included, are written even when zero, unlike Save.
			sw.WriteField("MinQuantity", MinQuantity);
			sw.WriteField("MaxQuantity", MaxQuantity);
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when the text has no root or the tag is missing or has no fields. A tag
		/// with a different ClassID still returns a new Loot that keeps its constructor defaults.
		/// </summary>
		public static Loot Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") {
				tag_name = "Loot";
			}
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null) {
					var obj = sr.RootObject.ReadObject(tag_name);
					try {
						if(obj != null && obj.Fields != null && obj.Fields.Count > 0) {
							Loot container = new Loot();
							Int64 classId = obj.ReadInt64("ClassID");
							if (classId == 3862449867868017114) {
								container.Deserialize(obj, isStatic);
							}
							return container;
						}
					} catch (Exception e) {
						throw(e);
					} finally {
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Resets Item and both lists before reading, so references missing from the data come back
		/// null or empty rather than keeping their old values.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Item = null;
			Items = new List<clItemType>();
			ItemGroup = new List<clItemGroup>();
			if (sr != null) {
				Int32 HashID = 0;
				Int64 ValueID = 0;
				ReadItem oi = null;
				// With isStatic set, the stored id becomes this object's static id and is
				// registered in AllStaticObjects unless that id is already taken, in which case
				// the earlier object stays registered.
				if (sr.Exists ("StaticObjectID") & isStatic) {
					Loot_ObjectID = sr.ReadInt64 ("StaticObjectID");
                    if(Loot_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Loot_ObjectID))
                    {
						ClassCreator.AllStaticObjects[Loot_ObjectID] = this;
                    }
				}
				/*reading comp*/
				if (sr.Exists ("Item.ObjectID")) {
					ValueID = sr.ReadInt64 ("Item.ObjectID");
					if (ValueID != 0 && ClassCreator.StaticObjects.ContainsKey (ValueID)) {
						Item = (clItemType)ClassCreator.StaticObjects [ValueID];
					}
				} else {
					// Resolution order: ObjectID in StaticObjects, then an object already read
					// under the same hash, then a new object read from the nested item. The new
					// object is registered under its hash only after its body has been read.
					if (sr.Exists ("Item") || sr.Exists ("Item.Hash")) {
						HashID = sr.ReadInt32 ("Item.Hash");
						if (HashID != 0 && sr.StringReader.Exists (HashID)) {
							Item = (clItemType)(sr.StringReader.Objects [HashID]);
						} else {
							Item = new clItemType ();
							oi = sr.ReadObject ("Item");
							Item.Deserialize (oi, isStatic);
							if (HashID != 0) {
								sr.StringReader.Objects [HashID] = Item;
							}
						}
					}
				}
				ReadItem ai = null;
				ai = sr.ReadObject ("Items");
				if (ai != null) {
					int Count = ai.ReadInt32 ("Count");
					// The list is sized from Count and filled with nulls; slots with no matching
					// field or an unknown ObjectID stay null.
					Items = new List<clItemType> (new clItemType[Count]);
					for (int i0 = 0; i0 < Count; i0++) {
						if (ai.Exists ("Items[" + (i0) + "].ObjectID")) {
							ValueID = ai.ReadInt64 ("Items[" + (i0) + "].ObjectID");
							if (ValueID != 0 && ClassCreator.StaticObjects.ContainsKey (ValueID)) {
								Items [i0] = (clItemType)ClassCreator.StaticObjects [ValueID];
							}
						} else if (ai.Exists ("Items[" + (i0) + "]") || ai.Exists ("Items[" + (i0) + "].Hash")) {
							HashID = ai.ReadInt32 ("Items[" + (i0) + "].Hash");
							if (HashID != 0 && ai.StringReader.Exists (HashID)) {
								Items [i0] = (clItemType)(ai.StringReader.Objects [HashID]);
							} else {
								Items [i0] = new clItemType ();
								oi = ai.ReadObject ("Items[" + (i0) + "]");
								Items [i0].Deserialize (oi, isStatic);
								if (HashID != 0) {
									ai.StringReader.Objects [HashID] = Items [i0];
								}
							}
						}
					}
				}
				ai = sr.ReadObject ("ItemGroup");
				if (ai != null) {
					int Count = ai.ReadInt32 ("Count");
					ItemGroup = new List<clItemGroup> (new clItemGroup[Count]);
					for (int i0 = 0; i0 < Count; i0++) {
						if (ai.Exists ("ItemGroup[" + (i0) + "].ObjectID")) {
							ValueID = ai.ReadInt64 ("ItemGroup[" + (i0) + "].ObjectID");
							if (ValueID != 0 && ClassCreator.StaticObjects.ContainsKey (ValueID)) {
								ItemGroup [i0] = (clItemGroup)ClassCreator.StaticObjects [ValueID];
							}
						} else if (ai.Exists ("ItemGroup[" + (i0) + "]") || ai.Exists ("ItemGroup[" + (i0) + "].Hash")) {
							HashID = ai.ReadInt32 ("ItemGroup[" + (i0) + "].Hash");
							if (HashID != 0 && ai.StringReader.Exists (HashID)) {
								ItemGroup [i0] = (clItemGroup)(ai.StringReader.Objects [HashID]);
							} else {
								ItemGroup [i0] = new clItemGroup ();
								oi = ai.ReadObject ("ItemGroup[" + (i0) + "]");
								ItemGroup [i0].Deserialize (oi, isStatic);
								if (HashID != 0) {
									ai.StringReader.Objects [HashID] = ItemGroup [i0];
								}
							}
						}
					}
				}
				/*reading std type*/
				Possibility = sr.ReadInt32 ("Possibility");
				// The ints, Possibility included, are read without an Exists check, mirroring
				// Serialize, which always writes all three.
				MinQuantity = sr.ReadInt32 ("MinQuantity");
				MaxQuantity = sr.ReadInt32 ("MaxQuantity");
			}
		}
		
	}	
}
