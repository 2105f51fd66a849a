/*
 * Holds one biome type's settings: move cost, vision difficulty, discovery and impassable flags,
 * an image name and a list of environmental effect triggers. It also finds the item and creature
 * types whose Biomes lists include it. Most of the class is matched writer and reader pairs for
 * five formats: a dictionary pack list, a positional binary stream, a tagged binary stream whose
 * fields can be skipped, a stream of FSItem records, and a tree of named text fields with
 * mod-patching readers. In the binary, record and text formats, a trigger with a static ID is
 * written as that ID and looked up again in ClassCreator.StaticObjects. Any other trigger is
 * written in full once per pass, and later occurrences refer back to it by hash. Each writer and
 * its reader must agree on field order and markers, so a field added on one side has to be added
 * on the other.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
	public class clBiomeType : Asset, IPackable, IClonable
	{
		/// <summary>
		/// Raised from the parameterless constructor only. The copy constructor does not chain to
		/// it, so clones never raise this hook, but objects built by UnPack, DeserializeObject and
		/// Deserialize do.
		/// </summary>
		public static Action<clBiomeType> OnObjectCreated;
		/// <summary>
		/// MoveCost 1 and VisionDifficulty 1 are the starting values for a new object. Clear sets
		/// both to 0, not back to these values.
		/// </summary>
		public Int32 MoveCost = 1;
		public float VisionDifficulty = 1f;
		public string Image;
		public bool HasDiscovery = true;
		/// <summary>
		/// Can become null after reading a binary stream that holds a count of -1. CopyFrom makes
		/// two biomes share one instance of this list.
		/// </summary>
		public List<EnviromentalEffectTrigger> EnviromentalEffects = new List<EnviromentalEffectTrigger>();
		public bool Impassable;
		/// <summary>
		/// Pack_Num and Pack_ID record this object's slot in the most recent pack pass. A repeated
		/// Pack call with the same pass ID returns a reference to that slot instead of packing the
		/// object again.
		/// </summary>
		public Int32 Pack_Num;
		public Int64 Pack_ID;
		/// <summary>
		/// Set only by Deserialize when isStatic is true and the data carries StaticObjectID. It is
		/// exposed as Static_ObjectID, which Pack uses to write a reference instead of the full
		/// contents.
		/// </summary>
		public Int64 clBiomeType_ObjectID;

		public override string ToString()
		{
			return EditorObjectName;
		}

		public override string EditorObjectName { get; set; }

		public override long Static_ObjectID
		{
			get { return clBiomeType_ObjectID; }
		}

		/// <summary>
		/// Every object made here is passed to OnObjectCreated before any field is loaded, so a
		/// subscriber sees only the field initializer values.
		/// </summary>
		public clBiomeType()
		{
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}

		/// <summary>
		/// Item types that list this biome.
		/// </summary>
		public List<clItemType> GetItemTypes()
		{
			// Scans the whole GameData.Items list on each call and returns a new list. Matching
			// uses List.Contains, so an item type matches only if its Biomes list holds this
			// instance or an equal one.
			return GameData.Items.FindAll(type => type.Biomes.Contains(this));
		}

		/// <summary>
		/// Creature types whose Biomes list holds this biome.
		/// </summary>
		public List<CreatureType> GetCreatures()
		{
			return GameData.Creatures.FindAll(type => type.Biomes.Contains(this));
		}

		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list);
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}

		~clBiomeType()
		{
		}

		/// <summary>
		/// Overwrites this biome in place and keeps the source's ID. Name_TagID and
		/// Description_TagID are not copied, so this object keeps its own name and description
		/// tags. A null source leaves everything unchanged.
		/// </summary>
		public void CopyFrom(clBiomeType obj)
		{
			if (obj == null)
				return;
			ID = obj.ID;
			MoveCost = obj.MoveCost;
			VisionDifficulty = obj.VisionDifficulty;
			Image = obj.Image;
			HasDiscovery = obj.HasDiscovery;
			// Only the reference is copied, so both biomes now share one list. Adding, removing or
			// clearing through either one changes the other.
			EnviromentalEffects = obj.EnviromentalEffects;
			Impassable = obj.Impassable;
		}

		/// <summary>
		/// Builds an independent copy. If obj is null, the field initializers still leave MoveCost
		/// 1, VisionDifficulty 1, HasDiscovery true and an empty list.
		/// </summary>
		public clBiomeType(clBiomeType obj)
		{
			if (obj == null)
				return;
			// The copy always gets a new ID from Uin.NewUIN, so the clone and its source have
			// different IDs. Image is not copied and stays null.
			ID = Uin.NewUIN;
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
			MoveCost = obj.MoveCost;
			VisionDifficulty = obj.VisionDifficulty;
			HasDiscovery = obj.HasDiscovery;
			if (obj.EnviromentalEffects != null)
			{
				EnviromentalEffects = new List<EnviromentalEffectTrigger>();
				for (int i = 0; i < obj.EnviromentalEffects.Count; i++)
					if (obj.EnviromentalEffects[i] != null)
					{
						// Triggers registered in ClassCreator.StaticObjects are shared by
						// reference with the source. Any other trigger is copied through its own
						// copy constructor. Null slots stay null, so the copy has the same count
						// and order as the source.
						if (ClassCreator.StaticObjects.ContainsKey(obj.EnviromentalEffects[i].Static_ObjectID))
							EnviromentalEffects.Add(obj.EnviromentalEffects[i]);
						else
							EnviromentalEffects.Add(new EnviromentalEffectTrigger(obj.EnviromentalEffects[i]));
					}
					else
						EnviromentalEffects.Add(null);
			}
			else
				EnviromentalEffects = null;
			Impassable = obj.Impassable;
		}

		public override void Clear()
		{
			// Zeroes the fields rather than restoring their starting values. The list is emptied
			// in place, which also empties any biome that shares it through CopyFrom.
			MoveCost = 0;
			VisionDifficulty = 0f;
			HasDiscovery = false;
			if (EnviromentalEffects != null)
				EnviromentalEffects.Clear();
			Impassable = false;
			base.Clear();
		}

		public clBiomeType Clone()
		{
			return new clBiomeType(this);
		}

		public object CloneObject()
		{
			return new clBiomeType(this);
		}

		public Asset CloneParent()
		{
			return new clBiomeType(this);
		}

        /// <summary>
        /// Starts a new pack pass and returns the flat list in which this biome and every object it
        /// reaches get one dictionary each.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            // The current tick count serves as the pass ID. It differs from Pack_ID values left by
            // earlier passes, so objects packed in an earlier pass are packed again instead of
            // being taken as already written.
            Int64 packID = DateTime.Now.Ticks;
            Pack(packList, packID);
            return packList;
        }

        public override object Pack(List<Dictionary<string, object>> packList, Int64 packID)
		{
			string classname = GetType().Name;
			// A biome registered as a static object is written only as "class#staticID". UnPack
			// later resolves it from ClassCreator.StaticObjects.
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return classname + "#" + Static_ObjectID;
			// The object was already added in this pass, for example when it is reached twice
			// through triggers. Only its slot number is returned, so the list holds the object
			// once.
			if (Pack_ID == packID)
				return classname + "#" + Pack_Num;
			Dictionary<string, object> owner = new Dictionary<string, object>();
			// The dictionary is added and the pass ID and slot are recorded before the fields are
			// filled. A cycle that reaches back to this biome during packing then hits the check
			// above instead of recursing again.
			Int32 objectNumber = Global.AddItem(packList, owner);
			Pack_ID = packID;
			Pack_Num = objectNumber;
			owner["Pack_Num"] = objectNumber;
			owner["ID"] = ID.ToString();
			// Name and Description are written as their tag IDs, and only when the base Name or
			// Description text is non-null.
			if (Name != null)
				owner["Name"] = Name_TagID.ToString();
			if (Description != null)
				owner["Description"] = Description_TagID.ToString();
			owner["MoveCost"] = MoveCost;
			owner["VisionDifficulty"] = VisionDifficulty;
			owner["HasDiscovery"] = HasDiscovery;
			if (EnviromentalEffects != null)
			{
				List<object> EnviromentalEffectsList = new List<object>();
				foreach (EnviromentalEffectTrigger EnviromentalEffectsItem in EnviromentalEffects)
				{
					// Each trigger's Pack call adds its own dictionary to packList if needed. It
					// returns the reference value that is stored in this list.
					EnviromentalEffectsList.Add(EnviromentalEffectsItem.Pack(packList, packID));
				}
				owner["EnviromentalEffects"] = EnviromentalEffectsList;
			}
			// Impassable is stored only when true. An unpack that finds no key keeps the
			// constructor default of false.
			if (Impassable)
				owner["Impassable"] = Impassable;
			return classname + "#" + objectNumber;
		}

        public static clBiomeType UnPackObject(List<Dictionary<string, object>> packList)
        {
            // The root object is read from slot 0, which assumes the biome was the first
            // dictionary added by Pack. An empty or null list, or a null first entry, returns
            // null.
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<Int32, object> objList = new Dictionary<Int32, object>();
                return (clBiomeType)UnPack(packList, 0, objList);
            }

            return null;
        }

        public static object UnPack(List<Dictionary<string, object>> packList, Int64 id, Dictionary<Int32, object> objList)
		{
			// A value with any bit set above the low 32 is treated as a static object ID and
			// looked up in ClassCreator.StaticObjects. Unknown IDs give null. Smaller values are
			// slot numbers in packList.
			if (id >> 32 != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
				return null;
			}
			Int32 objectNumber = (int)id;
			object obj;
			// objList maps slot numbers to objects that are already built, so a slot referenced
			// from several places becomes one shared instance.
			if (objList.TryGetValue(objectNumber, out obj))
				return obj;
			// A slot number at or beyond the list length returns null instead of throwing.
			if (objectNumber < packList.Count)
			{
				Dictionary<string, object> owner = packList[objectNumber];
				clBiomeType currentObject = new clBiomeType();
				// The new object is registered before its fields are read. A trigger that refers
				// back to slot objectNumber during the loop below then receives this same
				// instance, so cycles end.
				objList[objectNumber] = currentObject;
				if (owner.TryGetValue("Pack_Num", out obj))
					currentObject.Pack_Num = Convert.ToInt32(obj);
				if (owner.TryGetValue("ID", out obj))
					currentObject.ID = Convert.ToInt64(obj);
				if (owner.TryGetValue("Name", out obj))
					currentObject.Name_TagID = Convert.ToInt64(obj);
				if (owner.TryGetValue("Description", out obj))
					currentObject.Description_TagID = Convert.ToInt64(obj);
				if (owner.TryGetValue("MoveCost", out obj))
					currentObject.MoveCost = Convert.ToInt32(obj);
				if (owner.TryGetValue("VisionDifficulty", out obj))
					currentObject.VisionDifficulty = Convert.ToSingle(obj);
				if (owner.TryGetValue("HasDiscovery", out obj))
					currentObject.HasDiscovery = Convert.ToBoolean(obj);
				if (owner.TryGetValue("EnviromentalEffects", out obj))
				{
					List<object> EnviromentalEffectsList = (List<object>)obj;
					currentObject.EnviromentalEffects = new List<EnviromentalEffectTrigger>(EnviromentalEffectsList.Count);
					foreach (object EnviromentalEffectsItem in EnviromentalEffectsList)
					{
						// Each entry is the value that Pack returned for that trigger.
						// ClassCreator.UnPack resolves it against the same packList and objList.
						currentObject.EnviromentalEffects.Add((EnviromentalEffectTrigger)ClassCreator.UnPack(EnviromentalEffectsItem, packList, objList));
					}
				}
				if (owner.TryGetValue("Impassable", out obj))
					currentObject.Impassable = Convert.ToBoolean(obj);
				return currentObject;
			}
			return null;
		}

		public override void SerializeToBinFile(string fileName)
		{
			// Writes the bytes returned by SerializeBin unchanged.
			File.WriteAllBytes(fileName, SerializeBin());
		}

		public override void SerializeToBinFileZip(string fileName)
		{
			// Passes the result of SerializeBin through Utils.CompressData once more before
			// writing.
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                // The serialized buffer is passed through Utils.CompressData before it is
                // returned.
                return Utils.CompressData(bw.ToArray());
            }
        }

        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                // Returns the serialized buffer without compression.
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Layout: type name, ID, Name tag, Description tag, MoveCost, VisionDifficulty,
        /// HasDiscovery, the trigger list, then Impassable. DeserializeBin reads the same fields in
        /// the same order, starting after the type name.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("clBiomeType");
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			bw.Write(MoveCost);
            bw.Write(VisionDifficulty);
            bw.Write(HasDiscovery);
			// A count of -1 marks a null list. Readers restore null in that case, not an empty
			// list.
			if (EnviromentalEffects == null)
				bw.Write(-1);
			else
			{
				bw.Write(EnviromentalEffects.Count);
				for (Int32 iEnviromentalEffects = 0; iEnviromentalEffects < EnviromentalEffects.Count; iEnviromentalEffects++)
				{
					// Each entry starts with an Int32 marker: -1 for null, -2 followed by a 64-bit
					// static ID, or any other value as the trigger's HashID.
					if (EnviromentalEffects[iEnviromentalEffects] == null)
						bw.Write(-1);
					else
					{
						if (EnviromentalEffects[iEnviromentalEffects].Static_ObjectID != 0)
						{
							bw.Write(-2);
							bw.Write(EnviromentalEffects[iEnviromentalEffects].Static_ObjectID);
						}
						else
						{
							Int32 Hash_EnviromentalEffectsItem = EnviromentalEffects[iEnviromentalEffects].HashID;
							bw.Write(Hash_EnviromentalEffectsItem);
							// The full trigger is written only the first time its HashID appears
							// in this writer. Later entries with the same HashID carry only the
							// hash, and the reader resolves them to the instance it already built.
							if (!bw.ContainSavedObject(Hash_EnviromentalEffectsItem))
							{
								bw.AddToSaveObject(Hash_EnviromentalEffectsItem);
								EnviromentalEffects[iEnviromentalEffects].SerializeBin(bw);
							}
						}
					}
				}
			}
			bw.Write(Impassable);
		}

		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafeZip());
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
        /// Writes the type name, the field count, then eight tagged fields. Each field is a hash
        /// ID, a hash of its name and type, an end-position slot and the value. The count of 8 must
        /// match the number of fields written below, because the reader loops exactly that many
        /// times.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("clBiomeType");
			bw.Write(8);
			bw.Write(Utils.GetHash(3854986338613201393L, 8));
			bw.Write(Utils.GetHash("ID", "long"));
			// A placeholder is written where the field's end position will go. After the value is
			// written, the writer seeks back and stores the current position there, then returns.
			// For a placeholder at position P and a value ending at Q, Q ends up at P, and a
			// reader that does not know the field can jump straight to Q.
			Int32 posFieldSize_ID = bw.Position;
			bw.Write(posFieldSize_ID);
			bw.Write(ID);
			Int32 curPos_ID = bw.Position;
			bw.Position = posFieldSize_ID;
			bw.Write(curPos_ID);
			bw.Position = curPos_ID;
			bw.Write(Utils.GetHash(8034326776488789977L, 8));
			bw.Write(Utils.GetHash("Name", "long"));
			Int32 posFieldSize_Name = bw.Position;
			bw.Write(posFieldSize_Name);
			bw.Write(Name_TagID);
			Int32 curPos_Name = bw.Position;
			bw.Position = posFieldSize_Name;
			bw.Write(curPos_Name);
			bw.Position = curPos_Name;
			bw.Write(Utils.GetHash(1699941084605888104L, 8));
			bw.Write(Utils.GetHash("Description", "long"));
			Int32 posFieldSize_Description = bw.Position;
			bw.Write(posFieldSize_Description);
			bw.Write(Description_TagID);
			Int32 curPos_Description = bw.Position;
			bw.Position = posFieldSize_Description;
			bw.Write(curPos_Description);
			bw.Position = curPos_Description;
			bw.Write(Utils.GetHash(649329952876931944L, 1));
			bw.Write(Utils.GetHash("MoveCost", "int"));
			Int32 posFieldSize_MoveCost = bw.Position;
			bw.Write(posFieldSize_MoveCost);
			bw.Write(MoveCost);
			Int32 curPos_MoveCost = bw.Position;
			bw.Position = posFieldSize_MoveCost;
			bw.Write(curPos_MoveCost);
			bw.Position = curPos_MoveCost;
			bw.Write(Utils.GetHash(573532861941254526L, 10));
			bw.Write(Utils.GetHash("VisionDifficulty", "float"));
			Int32 posFieldSize_VisionDifficulty = bw.Position;
			bw.Write(posFieldSize_VisionDifficulty);
			bw.Write(VisionDifficulty);
			Int32 curPos_VisionDifficulty = bw.Position;
			bw.Position = posFieldSize_VisionDifficulty;
			bw.Write(curPos_VisionDifficulty);
			bw.Position = curPos_VisionDifficulty;
			bw.Write(Utils.GetHash(6811473134751940237L, 3));
			bw.Write(Utils.GetHash("HasDiscovery", "bool"));
			Int32 posFieldSize_HasDiscovery = bw.Position;
			bw.Write(posFieldSize_HasDiscovery);
			bw.Write(HasDiscovery);
			Int32 curPos_HasDiscovery = bw.Position;
			bw.Position = posFieldSize_HasDiscovery;
			bw.Write(curPos_HasDiscovery);
			bw.Position = curPos_HasDiscovery;
			// The list field uses the same end-position slot around the whole list, nested
			// triggers included. A reader that does not know the field skips all of it in one
			// seek.
			bw.Write(Utils.GetHash(7897242192043944044L, 8997076079168551457L));
			bw.Write(Utils.GetHash("EnviromentalEffects", "List<EnviromentalEffectTrigger>"));
			Int32 posFieldSize_EnviromentalEffects = bw.Position;
			bw.Write(posFieldSize_EnviromentalEffects);
			if (EnviromentalEffects == null)
				bw.Write(-1);
			else
			{
				bw.Write(EnviromentalEffects.Count);
				for (Int32 iEnviromentalEffects = 0; iEnviromentalEffects < EnviromentalEffects.Count; iEnviromentalEffects++)
				{
					if (EnviromentalEffects[iEnviromentalEffects] == null)
						bw.Write(-1);
					else
					{
						if (EnviromentalEffects[iEnviromentalEffects].Static_ObjectID != 0)
						{
							bw.Write(-2);
							bw.Write(EnviromentalEffects[iEnviromentalEffects].Static_ObjectID);
						}
						else
						{
							Int32 Hash_EnviromentalEffectsItem = EnviromentalEffects[iEnviromentalEffects].HashID;
							bw.Write(Hash_EnviromentalEffectsItem);
							if (!bw.ContainSavedObject(Hash_EnviromentalEffectsItem))
							{
								bw.AddToSaveObject(Hash_EnviromentalEffectsItem);
								EnviromentalEffects[iEnviromentalEffects].SerializeBinVersionSafe(bw);
							}
						}
					}
				}
			}
			Int32 curPos_EnviromentalEffects = bw.Position;
			bw.Position = posFieldSize_EnviromentalEffects;
			bw.Write(curPos_EnviromentalEffects);
			bw.Position = curPos_EnviromentalEffects;
			bw.Write(Utils.GetHash(2170507798285251662L, 3));
			bw.Write(Utils.GetHash("Impassable", "bool"));
			Int32 posFieldSize_Impassable = bw.Position;
			bw.Write(posFieldSize_Impassable);
			bw.Write(Impassable);
			Int32 curPos_Impassable = bw.Position;
			bw.Position = posFieldSize_Impassable;
			bw.Write(curPos_Impassable);
			bw.Position = curPos_Impassable;
		}

		public override void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBin(File.ReadAllBytes(fileName));
		}

		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBinZip(File.ReadAllBytes(fileName));
		}

        /// <summary>
        /// Reads uncompressed data laid out by SerializeBin(GBufferWriter).
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Decompresses the data with Utils.DecompressData before reading the positional layout.
        /// </summary>
        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// The reader must be positioned just past the type name string, because reading starts
        /// directly at ID.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
		{
			Int32 iEnviromentalEffects = 0;
			Int32 countEnviromentalEffects = 0;
 			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			MoveCost = br.ReadInt32();
			VisionDifficulty = br.ReadFloat();
			HasDiscovery = br.ReadBool();
			// -1 restores a null list. Any other count creates a new list and reads that many
			// entries.
			countEnviromentalEffects = br.ReadInt32();
			if (countEnviromentalEffects == -1)
				EnviromentalEffects = null;
			else
			{
				EnviromentalEffects = new List<EnviromentalEffectTrigger>();
				for (Int32 iiEnviromentalEffects = 0; iiEnviromentalEffects < countEnviromentalEffects; iiEnviromentalEffects++)
				{
					iEnviromentalEffects = br.ReadInt32();
					if (iEnviromentalEffects == -1)
						EnviromentalEffects.Add(null);
					else if (iEnviromentalEffects == -2)
					{
						Int64 ID_Item = br.ReadInt64();
						// A static ID that is zero or not registered in ClassCreator.StaticObjects
						// leaves a null slot, so the list keeps its length.
						if (ID_Item != 0 && ClassCreator.StaticObjects.ContainsKey(ID_Item))
							EnviromentalEffects.Add((EnviromentalEffectTrigger) ClassCreator.StaticObjects[ID_Item]);
						else
							EnviromentalEffects.Add(null);
					}
					else
					{
						// A hash that was already read in this pass resolves to the same object,
						// so shared triggers stay shared after loading.
						if (br.ContainReadObject(iEnviromentalEffects))
							EnviromentalEffects.Add((EnviromentalEffectTrigger) br.GetReadObject(iEnviromentalEffects));
						else
						{
							// The first occurrence of a hash is followed by the trigger's type
							// name, which ClassCreator.Create turns into an instance. The instance
							// is registered before its fields are read so that later
							// back-references to it resolve. If the type name does not give an
							// EnviromentalEffectTrigger, a null slot is added.
							EnviromentalEffectTrigger itemEnviromentalEffects = ClassCreator.Create(br.ReadString()) as EnviromentalEffectTrigger;
							if (itemEnviromentalEffects != null)
							{
								br.AddToReadObject(iEnviromentalEffects, itemEnviromentalEffects);
								itemEnviromentalEffects.DeserializeBinVersionSafe(br);
							}
							EnviromentalEffects.Add(itemEnviromentalEffects);
						}
					}
				}
			}
			Impassable = br.ReadBool();
		}

		/// <summary>
		/// Builds a new biome through the parameterless constructor, so OnObjectCreated fires
		/// before the data is read.
		/// </summary>
		public static clBiomeType DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				return DeserializeObject(br);
			}
		}

		public static clBiomeType DeserializeObject(GBufferReader br)
		{
			clBiomeType obj = new clBiomeType();
			obj.DeserializeBin(br);
			return obj;
		}

		private delegate void DReadclBiomeTypeField(GBufferReader br, clBiomeType obj);
		/// <summary>
		/// Maps each field key to the code that reads its value. Every field has two keys: one from
		/// the numeric hash written as the hash ID, and one from the hash of the field name and
		/// type. A field can still be found if either of the two changes.
		/// </summary>
		private static Dictionary<string, DReadclBiomeTypeField> ReadField = new Dictionary<string, DReadclBiomeTypeField>()
		{
			[Utils.GetHash("ID", "long")] = (GBufferReader br, clBiomeType obj) =>
			{
				obj.ID = br.ReadInt64();
			},
			[Utils.GetHash(3854986338613201393L, 8)] = (GBufferReader br, clBiomeType obj) =>
			{
				obj.ID = br.ReadInt64();
			},
			[Utils.GetHash("Name", "long")] = (GBufferReader br, clBiomeType obj) =>
			{
				obj.Name_TagID = br.ReadInt64();
			},
			[Utils.GetHash(8034326776488789977L, 8)] = (GBufferReader br, clBiomeType obj) =>
			{
				obj.Name_TagID = br.ReadInt64();
			},
			[Utils.GetHash("Description", "long")] = (GBufferReader br, clBiomeType obj) =>
			{
				obj.Description_TagID = br.ReadInt64();
			},
			[Utils.GetHash(1699941084605888104L, 8)] = (GBufferReader br, clBiomeType obj) =>
			{
				obj.Description_TagID = br.ReadInt64();
			},
			[Utils.GetHash("MoveCost", "int")] = (GBufferReader br, clBiomeType obj) =>
			{
				obj.MoveCost = br.ReadInt32();
			},
			[Utils.GetHash(649329952876931944L, 1)] = (GBufferReader br, clBiomeType obj) =>
			{
				obj.MoveCost = br.ReadInt32();
			},
			[Utils.GetHash("VisionDifficulty", "float")] = (GBufferReader br, clBiomeType obj) =>
			{
				obj.VisionDifficulty = br.ReadFloat();
			},
			[Utils.GetHash(573532861941254526L, 10)] = (GBufferReader br, clBiomeType obj) =>
			{
				obj.VisionDifficulty = br.ReadFloat();
			},
			[Utils.GetHash("HasDiscovery", "bool")] = (GBufferReader br, clBiomeType obj) =>
			{
				obj.HasDiscovery = br.ReadBool();
			},
			[Utils.GetHash(6811473134751940237L, 3)] = (GBufferReader br, clBiomeType obj) =>
			{
				obj.HasDiscovery = br.ReadBool();
			},
			[Utils.GetHash("EnviromentalEffects", "List<EnviromentalEffectTrigger>")] = (GBufferReader br, clBiomeType obj) =>
			{
				// Same list reading as DeserializeBin, applied to obj. Nested triggers are read
				// with their version-safe reader.
				Int32 iEnviromentalEffects = 0;
				Int32 countEnviromentalEffects = 0;
				countEnviromentalEffects = br.ReadInt32();
				if (countEnviromentalEffects == -1)
					obj.EnviromentalEffects = null;
				else
				{
					obj.EnviromentalEffects = new List<EnviromentalEffectTrigger>();
					for (Int32 iiEnviromentalEffects = 0; iiEnviromentalEffects < countEnviromentalEffects; iiEnviromentalEffects++)
					{
						iEnviromentalEffects = br.ReadInt32();
						if (iEnviromentalEffects == -1)
							obj.EnviromentalEffects.Add(null);
						else if (iEnviromentalEffects == -2)
						{
							Int64 ID_Item = br.ReadInt64();
							if (ID_Item != 0 && ClassCreator.StaticObjects.ContainsKey(ID_Item))
								obj.EnviromentalEffects.Add((EnviromentalEffectTrigger) ClassCreator.StaticObjects[ID_Item]);
							else
								obj.EnviromentalEffects.Add(null);
						}
						else
						{
							if (br.ContainReadObject(iEnviromentalEffects))
								obj.EnviromentalEffects.Add((EnviromentalEffectTrigger) br.GetReadObject(iEnviromentalEffects));
							else
							{
								EnviromentalEffectTrigger itemEnviromentalEffects = ClassCreator.Create(br.ReadString()) as EnviromentalEffectTrigger;
								if (itemEnviromentalEffects != null)
								{
									br.AddToReadObject(iEnviromentalEffects, itemEnviromentalEffects);
									itemEnviromentalEffects.DeserializeBinVersionSafe(br);
								}
								obj.EnviromentalEffects.Add(itemEnviromentalEffects);
							}
						}
					}
				}
			},
			[Utils.GetHash(7897242192043944044L, 8997076079168551457L)] = (GBufferReader br, clBiomeType obj) =>
			{
				Int32 iEnviromentalEffects = 0;
				Int32 countEnviromentalEffects = 0;
				countEnviromentalEffects = br.ReadInt32();
				if (countEnviromentalEffects == -1)
					obj.EnviromentalEffects = null;
				else
				{
					obj.EnviromentalEffects = new List<EnviromentalEffectTrigger>();
					for (Int32 iiEnviromentalEffects = 0; iiEnviromentalEffects < countEnviromentalEffects; iiEnviromentalEffects++)
					{
						iEnviromentalEffects = br.ReadInt32();
						if (iEnviromentalEffects == -1)
							obj.EnviromentalEffects.Add(null);
						else if (iEnviromentalEffects == -2)
						{
							Int64 ID_Item = br.ReadInt64();
							if (ID_Item != 0 && ClassCreator.StaticObjects.ContainsKey(ID_Item))
								obj.EnviromentalEffects.Add((EnviromentalEffectTrigger) ClassCreator.StaticObjects[ID_Item]);
							else
								obj.EnviromentalEffects.Add(null);
						}
						else
						{
							if (br.ContainReadObject(iEnviromentalEffects))
								obj.EnviromentalEffects.Add((EnviromentalEffectTrigger) br.GetReadObject(iEnviromentalEffects));
							else
							{
								EnviromentalEffectTrigger itemEnviromentalEffects = ClassCreator.Create(br.ReadString()) as EnviromentalEffectTrigger;
								if (itemEnviromentalEffects != null)
								{
									br.AddToReadObject(iEnviromentalEffects, itemEnviromentalEffects);
									itemEnviromentalEffects.DeserializeBinVersionSafe(br);
								}
								obj.EnviromentalEffects.Add(itemEnviromentalEffects);
							}
						}
					}
				}
			},
			[Utils.GetHash("Impassable", "bool")] = (GBufferReader br, clBiomeType obj) =>
			{
				obj.Impassable = br.ReadBool();
			},
			[Utils.GetHash(2170507798285251662L, 3)] = (GBufferReader br, clBiomeType obj) =>
			{
				obj.Impassable = br.ReadBool();
			},
		};
		/// <summary>
		/// Reads the field count and then that many tagged fields, starting after the type name.
		/// Returns false if any read throws. Fields read before the failure keep their new values,
		/// and the message goes to Error.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				Int32 len = br.ReadInt32();
				for (int i = 0; i < len; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception e)
			{
				result = false;
				Error.AddError(e.Message);
			}
			return result;
		}

		/// <summary>
		/// Each field's header is read first: hash ID, name hash, and the absolute end position
		/// written by SerializeBinVersionSafe.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashID = br.ReadString();
			string hashName = br.ReadString();
			Int32 pos = br.ReadInt32();
			// Lookup by hash ID is tried first. If that fails, the name hash is tried, and each
			// fallback is logged to Error.
			if (ReadField.ContainsKey(hashID))
				ReadField[hashID](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clBiomeType." + hashName + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(hashName))
					ReadField[hashName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clBiomeType." + hashName + " not found. Goto next field.");
					// Neither key is known, so the reader seeks to the stored end position. The
					// value is skipped, and the next loop pass starts at the next field's header.
					br.Position = pos;
				}
			}
		}
		
		/// <summary>
		/// The file is decompressed and then read as a version-safe stream. A missing file leaves
		/// the object unchanged.
		/// </summary>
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
			using (GBufferReader br = new GBufferReader(data))
			{
				DeserializeBinVersionSafe(br);
			}
		}

        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                DeserializeBinVersionSafe(br);
            }
        }

        public static clBiomeType DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				return DeserializeObjectVersionSafe(br);
			}
		}

		/// <summary>
		/// Builds a fresh biome, which raises OnObjectCreated. The bool result of the read is
		/// dropped, so a partly read object is still returned.
		/// </summary>
		public static clBiomeType DeserializeObjectVersionSafe(GBufferReader br)
		{
			clBiomeType obj = new clBiomeType();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		/// <summary>
		/// Adds to the progress maximum one unit for each FSItem that Save will write. For a biome
		/// with only ID, MoveCost 1, VisionDifficulty 1, HasDiscovery true and an empty list: 1 for
		/// the header, 4 for those fields, 3 for the list header, count and end, and 1 for the end
		/// marker, giving 9, the same as Save's nine writes.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (ID != 0)
				pc.IncMax(1);
			if (Name_TagID != 0)
				pc.IncMax(1);
			if (Description_TagID != 0)
				pc.IncMax(1);
			if (MoveCost != 0)
				pc.IncMax(1);
			if (VisionDifficulty != 0f)
				pc.IncMax(1);
			if (HasDiscovery != false)
				pc.IncMax(1);
			if (EnviromentalEffects != null)
			{
				// These two units match the list header item and the Count item.
				pc.IncMax(1);
				pc.IncMax(1);
				for (Int32 iEnviromentalEffects = 0; iEnviromentalEffects < EnviromentalEffects.Count; iEnviromentalEffects++)
				{
					if (EnviromentalEffects[iEnviromentalEffects] != null)
					{
						// A static trigger costs one unit, matching Save's single reference
						// record. A trigger whose hash is already in ObjSet costs one unit for its
						// hash record. Only the first sighting of a hash recurses, using the same
						// ObjSet rule as Save.
						if (EnviromentalEffects[iEnviromentalEffects].EnviromentalEffectTrigger_ObjectID != 0)
							pc.IncMax(1);
						else if (!pc.ObjSet.Contains(EnviromentalEffects[iEnviromentalEffects].GetHashCode()))
						{
							pc.ObjSet.Add(EnviromentalEffects[iEnviromentalEffects].GetHashCode());
							EnviromentalEffects[iEnviromentalEffects].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
						pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (Impassable != false)
				pc.IncMax(1);
			pc.MaxValue++;
		}

		/// <summary>
		/// Serializes into memory through FileStringSaver and writes the file in one step. If prg
		/// is given, its maximum is raised first so the saver can report progress.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			byte[] rez = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// The root is written with the class ID string as its objID, so its header carries
				// FieldType "Class" and ClassID. The object's hash code serves as its hash.
				Save(fs, "clBiomeType", "6E8284C56B024469", ((uint)GetHashCode()).ToString());
				rez = fs.ToArray();
			}
			File.WriteAllBytes(fileName, rez);
		}

		/// <summary>
		/// Same as Save, but the FileStringSaver is given the file name and writes to it itself.
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clBiomeType", "6E8284C56B024469", ((uint)GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Writes an object header, one 'P' item for each field that is not zero or false, the list
		/// block, and an 'E' end item carrying objID. Fields left out here keep their in-memory
		/// values when Load reads the file, because Load assigns only what it finds.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// A nested object is saved with an empty objID, so its header carries only the name,
			// key and hash.
			if (objID != "")
				fs.Write(new FSItem('O'){Name = objName, FieldType = "Class", ClassID = "6E8284C56B024469", FieldID = objID, KeyValue = key, Hash = objHash});
			else
				fs.Write(new FSItem('O'){Name = objName, KeyValue = key, Hash = objHash});
			if (ID != 0)
				fs.Write(new FSItem('P'){Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString()});
			if (Name_TagID != 0)
				fs.Write(new FSItem('P'){Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString()});
			if (Description_TagID != 0)
				fs.Write(new FSItem('P'){Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString()});
			if (MoveCost != 0)
				fs.Write(new FSItem('P'){Name = "MoveCost", FieldType = "Int", FieldID = "0902E226DF402B68", Value = MoveCost.ToString()});
			if (VisionDifficulty != 0f)
				fs.Write(new FSItem('P'){Name = "VisionDifficulty", FieldType = "Float", FieldID = "07F599196705897E", Value = VisionDifficulty.ToString()});
			if (HasDiscovery != false)
				fs.Write(new FSItem('P'){Name = "HasDiscovery", FieldType = "Bool", FieldID = "5E8736BA32017E8D", Value = HasDiscovery.ToString()});
			if (EnviromentalEffects != null)
			{
				// The list block is: an 'O' header with the trigger class ID, a Count item, one
				// record per slot, then an 'E' item with the same FieldID. Load checks for this
				// exact shape.
				fs.Write(new FSItem('O'){Name = "EnviromentalEffects", FieldID = "6D98A3EEAA01A86C", ListType = "List", FieldType = "Class", ClassID = "7CDC090684017A21", Hash = ((uint)EnviromentalEffects.GetHashCode()).ToString()});
				fs.Write(new FSItem('P'){Name = "Count", FieldType = "Int", Value = EnviromentalEffects.Count.ToString()});
				for (Int32 iEnviromentalEffects = 0; iEnviromentalEffects < EnviromentalEffects.Count; iEnviromentalEffects++)
				{
					if (EnviromentalEffects[iEnviromentalEffects] != null)
					{
						if (EnviromentalEffects[iEnviromentalEffects].EnviromentalEffectTrigger_ObjectID != 0)
							fs.Write(new FSItem('P'){Name = "EnviromentalEffects[" + iEnviromentalEffects + "]", StaticID = EnviromentalEffects[iEnviromentalEffects].EnviromentalEffectTrigger_ObjectID.ToString()});
						else if (!fs.ObjSet.Contains(EnviromentalEffects[iEnviromentalEffects].GetHashCode()))
						{
							fs.ObjSet.Add(EnviromentalEffects[iEnviromentalEffects].GetHashCode());
							EnviromentalEffects[iEnviromentalEffects].Save(fs, "EnviromentalEffects[" + iEnviromentalEffects + "]", "", ((uint)EnviromentalEffects[iEnviromentalEffects].GetHashCode()).ToString());
						}
						else
						{
							fs.Write(new FSItem('P'){Name = "EnviromentalEffects[" + iEnviromentalEffects + "]", Hash = ((uint)EnviromentalEffects[iEnviromentalEffects].GetHashCode()).ToString()});
						}
					}
					else
						fs.Write(new FSItem('P'){Name = "EnviromentalEffects[" + iEnviromentalEffects + "]", Value = "null"});
				}
				fs.Write(new FSItem('E'){Name = "EnviromentalEffects", FieldID = "6D98A3EEAA01A86C"});
			}
			if (Impassable != false)
				fs.Write(new FSItem('P'){Name = "Impassable", FieldType = "Bool", FieldID = "1E1F3157BB01F44E", Value = Impassable.ToString()});
			fs.Write(new FSItem('E'){Name = objName, FieldID = objID});
		}

		/// <summary>
		/// A missing file leaves the object unchanged. Otherwise the bytes are read into memory and
		/// parsed by Load(FileStringLoader).
		/// </summary>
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
		/// Reads records until an end item or the end of input, and dispatches each one on its
		/// FieldID. Unknown IDs fall through the switch, including this object's own header when
		/// Load starts at the top of a file.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem fsItem = sr.Read();
				if (fsItem.Mode == (char)FSMode.ObjectEnd)
					break;
				switch (fsItem.FieldID)
				{
					case "357FA9A67F0609F1":
						{
							FSItem itemID = fsItem;
							if (fsItem.FieldType == "Long")
							{
								// A plain field record is never an end item, so this check passes
								// and the value is assigned.
								if (!(itemID.Mode == (char)FSMode.ObjectEnd && itemID.FieldID == "357FA9A67F0609F1"))
									ID = itemID.AsLong();
							}
							else
							{
								// The condition reduces to "not the end item for this field". When
								// the stored type differs from the expected one, records are read
								// and dropped up to this field's end item, so the value is not
								// misread.
								if (!(itemID.Mode == (char)FSMode.ObjectEnd && (itemID.Mode != (char)FSMode.ObjectEnd || itemID.FieldID == "357FA9A67F0609F1")))
								{
									do
									{
										itemID = sr.Read();
										if (itemID.Mode == (char)FSMode.ObjectEnd && itemID.FieldID == "357FA9A67F0609F1")
											break; 
									}
									while (!sr.EndFile);
								}
							}
						} break;
					case "6F7FA9A2B20607D9":
						{
							FSItem itemName = fsItem;
							if (fsItem.FieldType == "Long")
							{
								if (!(itemName.Mode == (char)FSMode.ObjectEnd && itemName.FieldID == "6F7FA9A2B20607D9"))
									Name_TagID = itemName.AsLong();
							}
							else
							{
								if (!(itemName.Mode == (char)FSMode.ObjectEnd && (itemName.Mode != (char)FSMode.ObjectEnd || itemName.FieldID == "6F7FA9A2B20607D9")))
								{
									do
									{
										itemName = sr.Read();
										if (itemName.Mode == (char)FSMode.ObjectEnd && itemName.FieldID == "6F7FA9A2B20607D9")
											break; 
									}
									while (!sr.EndFile);
								}
							}
						} break;
					case "17976768E706B668":
						{
							FSItem itemDescription = fsItem;
							if (fsItem.FieldType == "Long")
							{
								if (!(itemDescription.Mode == (char)FSMode.ObjectEnd && itemDescription.FieldID == "17976768E706B668"))
									Description_TagID = itemDescription.AsLong();
							}
							else
							{
								if (!(itemDescription.Mode == (char)FSMode.ObjectEnd && (itemDescription.Mode != (char)FSMode.ObjectEnd || itemDescription.FieldID == "17976768E706B668")))
								{
									do
									{
										itemDescription = sr.Read();
										if (itemDescription.Mode == (char)FSMode.ObjectEnd && itemDescription.FieldID == "17976768E706B668")
											break; 
									}
									while (!sr.EndFile);
								}
							}
						} break;
					case "0902E226DF402B68":
						{
							FSItem itemMoveCost = fsItem;
							if (fsItem.FieldType == "Int")
							{
								if (!(itemMoveCost.Mode == (char)FSMode.ObjectEnd && itemMoveCost.FieldID == "0902E226DF402B68"))
									MoveCost = itemMoveCost.AsInt();
							}
							else
							{
								if (!(itemMoveCost.Mode == (char)FSMode.ObjectEnd && (itemMoveCost.Mode != (char)FSMode.ObjectEnd || itemMoveCost.FieldID == "0902E226DF402B68")))
								{
									do
									{
										itemMoveCost = sr.Read();
										if (itemMoveCost.Mode == (char)FSMode.ObjectEnd && itemMoveCost.FieldID == "0902E226DF402B68")
											break; 
									}
									while (!sr.EndFile);
								}
							}
						} break;
					case "07F599196705897E":
						{
							FSItem itemVisionDifficulty = fsItem;
							if (fsItem.FieldType == "Float")
							{
								if (!(itemVisionDifficulty.Mode == (char)FSMode.ObjectEnd && itemVisionDifficulty.FieldID == "07F599196705897E"))
									VisionDifficulty = itemVisionDifficulty.AsFloat();
							}
							else
							{
								if (!(itemVisionDifficulty.Mode == (char)FSMode.ObjectEnd && (itemVisionDifficulty.Mode != (char)FSMode.ObjectEnd || itemVisionDifficulty.FieldID == "07F599196705897E")))
								{
									do
									{
										itemVisionDifficulty = sr.Read();
										if (itemVisionDifficulty.Mode == (char)FSMode.ObjectEnd && itemVisionDifficulty.FieldID == "07F599196705897E")
											break; 
									}
									while (!sr.EndFile);
								}
							}
						} break;
					case "5E8736BA32017E8D":
						{
							FSItem itemHasDiscovery = fsItem;
							if (fsItem.FieldType == "Bool")
							{
								if (!(itemHasDiscovery.Mode == (char)FSMode.ObjectEnd && itemHasDiscovery.FieldID == "5E8736BA32017E8D"))
									HasDiscovery = itemHasDiscovery.AsBool();
							}
							else
							{
								if (!(itemHasDiscovery.Mode == (char)FSMode.ObjectEnd && (itemHasDiscovery.Mode != (char)FSMode.ObjectEnd || itemHasDiscovery.FieldID == "5E8736BA32017E8D")))
								{
									do
									{
										itemHasDiscovery = sr.Read();
										if (itemHasDiscovery.Mode == (char)FSMode.ObjectEnd && itemHasDiscovery.FieldID == "5E8736BA32017E8D")
											break; 
									}
									while (!sr.EndFile);
								}
							}
						} break;
					case "6D98A3EEAA01A86C":
						{
							FSItem itemEnviromentalEffects = fsItem;
							// The stored block is used only if its list kind, field kind and class
							// ID all match. Otherwise, the skip below discards everything up to
							// the list's end item.
							if (fsItem.ListType == "List" && fsItem.FieldType == "Class" && fsItem.ClassID == "7CDC090684017A21")
							{
								itemEnviromentalEffects = sr.Read();
								Int32 count;
								// A Count that fails to parse gives 0, which produces an empty
								// list.
								Int32.TryParse(itemEnviromentalEffects.Value, out count);
								// The list is filled with count null slots in advance, so each
								// record is stored by index and slots that are never read stay
								// null.
								EnviromentalEffects = new List<EnviromentalEffectTrigger>(new EnviromentalEffectTrigger[count]);
								for (Int32 iEnviromentalEffects = 0; iEnviromentalEffects < count; iEnviromentalEffects++)
								{
									itemEnviromentalEffects = sr.Read();
									// Reaching the list's end item before count records stops the
									// loop early and leaves the remaining slots null.
									if (itemEnviromentalEffects.Mode == (char)FSMode.ObjectEnd && itemEnviromentalEffects.FieldID == "6D98A3EEAA01A86C")
										break;
									Int64 ID_Item = 0;
									UInt32 Hash_Item = 0;
									EnviromentalEffectTrigger valueEnviromentalEffects = null;
									if (!string.IsNullOrEmpty(itemEnviromentalEffects.StaticID) && itemEnviromentalEffects.StaticID != "0")
										Int64.TryParse(itemEnviromentalEffects.StaticID, out ID_Item);
									if (ID_Item != 0 && ClassCreator.StaticObjects.ContainsKey(ID_Item))
										valueEnviromentalEffects = (EnviromentalEffectTrigger) ClassCreator.StaticObjects[ID_Item];
									else
									{
										if (!string.IsNullOrEmpty(itemEnviromentalEffects.Hash) && itemEnviromentalEffects.Hash != "0")
											UInt32.TryParse(itemEnviromentalEffects.Hash, out Hash_Item);
										// A hash already seen by this loader resolves to the same
										// instance, which keeps shared triggers shared.
										if (Hash_Item != 0 && sr.Exists(Hash_Item))
											valueEnviromentalEffects = (EnviromentalEffectTrigger) sr.Objects[Hash_Item];
										else if (itemEnviromentalEffects.Mode != (char)FSMode.Pair)
										{
											// A record that is not a Pair opens a nested trigger
											// object. The object is registered under its hash
											// before its own Load runs, so references back to it
											// inside that data resolve to it.
											valueEnviromentalEffects = new EnviromentalEffectTrigger();
											if (Hash_Item != 0)
												sr.Objects[Hash_Item] = valueEnviromentalEffects;
											valueEnviromentalEffects.Load(sr);
										}
									}
									EnviromentalEffects[iEnviromentalEffects] = valueEnviromentalEffects;
								}
							}
							// After the loop, the last record read is normally the list's end
							// item. If it is not, as when records remain or the block was
							// rejected, reading continues until that end item so the next field
							// starts in the right place.
							if (!(itemEnviromentalEffects.Mode == (char)FSMode.ObjectEnd && (itemEnviromentalEffects.Mode != (char)FSMode.ObjectEnd || itemEnviromentalEffects.FieldID == "6D98A3EEAA01A86C")))
							{
								do
								{
									itemEnviromentalEffects = sr.Read();
									if (itemEnviromentalEffects.Mode == (char)FSMode.ObjectEnd && itemEnviromentalEffects.FieldID == "6D98A3EEAA01A86C")
										break; 
								}
								while (!sr.EndFile);
							}
						} break;
					case "1E1F3157BB01F44E":
						{
							FSItem itemImpassable = fsItem;
							if (fsItem.FieldType == "Bool")
							{
								if (!(itemImpassable.Mode == (char)FSMode.ObjectEnd && itemImpassable.FieldID == "1E1F3157BB01F44E"))
									Impassable = itemImpassable.AsBool();
							}
							else
							{
								if (!(itemImpassable.Mode == (char)FSMode.ObjectEnd && (itemImpassable.Mode != (char)FSMode.ObjectEnd || itemImpassable.FieldID == "1E1F3157BB01F44E")))
								{
									do
									{
										itemImpassable = sr.Read();
										if (itemImpassable.Mode == (char)FSMode.ObjectEnd && itemImpassable.FieldID == "1E1F3157BB01F44E")
											break; 
									}
									while (!sr.EndFile);
								}
							}
						} break;
				}
			}
		}

		/// <summary>
		/// Parses the text, finds the "clBiomeType" object and patches this biome with it. The
		/// parsed tree is freed in the finally block even when the patch throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem rootitem = sr.RootObject.ReadObject("clBiomeType");
					try
					{
						if (rootitem != null && rootitem.Fields != null && rootitem.Fields.Count > 0)
							LoadMod(rootitem);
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
		/// Patches only the fields present in the mod data and leaves the rest as they are.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null)
				return;
			ReadItem arrayitems = null;
			if (sr.Exists("ID"))
				ID = sr.ReadInt64("ID");
			if (sr.Exists("Name"))
				Name_TagID = sr.ReadInt64("Name");
			if (sr.Exists("Description"))
				Description_TagID = sr.ReadInt64("Description");
			if (sr.Exists("MoveCost"))
				MoveCost = sr.ReadInt32("MoveCost");
			if (sr.Exists("VisionDifficulty"))
				VisionDifficulty = sr.ReadSingle("VisionDifficulty");
			if (sr.Exists("HasDiscovery"))
				HasDiscovery = sr.ReadBoolean("HasDiscovery");
			// Only list entries that carry a nonzero StaticObjectID are processed. Other entries
			// in the mod data are ignored.
			arrayitems = sr.ReadObject("EnviromentalEffects");
			if (arrayitems != null)
			{
				foreach (var arrayitem in arrayitems.Fields)
				{
					Int64 ID_Item = 0;
					if (arrayitem.Value.Exists("StaticObjectID"))
						ID_Item = arrayitem.Value.ReadInt64("StaticObjectID");
					if (ID_Item != 0)
					{
						EnviromentalEffectTrigger itemEnviromentalEffects = null;
						// An existing trigger with the same static ID is patched in place instead
						// of being replaced.
						foreach (EnviromentalEffectTrigger itemEnviromentalEffectsItem in EnviromentalEffects)
						{
							if (itemEnviromentalEffectsItem.Static_ObjectID == ID_Item)
							{
								itemEnviromentalEffects = itemEnviromentalEffectsItem;
								break;
							}
						}
						if (itemEnviromentalEffects != null)
							itemEnviromentalEffects.LoadMod(arrayitem.Value);
						else if (sr.Exists("EnviromentalEffects"))
						{
							// An unmatched static ID adds a new trigger. That trigger is
							// registered in both StaticObjects and AllStaticObjects under its ID,
							// replacing any entry already stored there.
							itemEnviromentalEffects = new EnviromentalEffectTrigger();
							itemEnviromentalEffects.LoadMod(arrayitem.Value);
							EnviromentalEffects.Add(itemEnviromentalEffects);
							if (arrayitem.Value.Exists("StaticObjectID"))
							{
								itemEnviromentalEffects.EnviromentalEffectTrigger_ObjectID = arrayitem.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[itemEnviromentalEffects.EnviromentalEffectTrigger_ObjectID] = itemEnviromentalEffects;
								ClassCreator.AllStaticObjects[itemEnviromentalEffects.EnviromentalEffectTrigger_ObjectID] = itemEnviromentalEffects;
							}
						}
					}
				}
			}
			if (sr.Exists("Impassable"))
				Impassable = sr.ReadBoolean("Impassable");
		}

		/// <summary>
		/// Parses the text the same way as LoadMod(string) and passes the "clBiomeType" object to
		/// InitMod(ReadItem).
		/// </summary>
		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem rootitem = sr.RootObject.ReadObject("clBiomeType");
					try
					{
						if (rootitem != null && rootitem.Fields != null && rootitem.Fields.Count > 0)
							InitMod(rootitem);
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
		/// Forwards InitMod only to existing triggers that match by static ID. Unlike LoadMod, it
		/// adds no triggers and changes no biome fields.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null)
				return;
			ReadItem arrayitems = null;
			arrayitems = sr.ReadObject("EnviromentalEffects");
			if (arrayitems != null)
			{
				foreach (var arrayitem in arrayitems.Fields)
				{
					Int64 ID_Item = 0;
					if (arrayitem.Value.Exists("StaticObjectID"))
						ID_Item = arrayitem.Value.ReadInt64("StaticObjectID");
					if (ID_Item != 0)
					{
						EnviromentalEffectTrigger itemEnviromentalEffects = null;
						foreach (EnviromentalEffectTrigger itemEnviromentalEffectsItem in EnviromentalEffects)
						{
							if (itemEnviromentalEffectsItem.Static_ObjectID == ID_Item)
							{
								itemEnviromentalEffects = itemEnviromentalEffectsItem;
								break;
							}
						}
						if (itemEnviromentalEffects != null)
							itemEnviromentalEffects.InitMod(arrayitem.Value);
					}
				}
			}
		}

		/// <summary>
		/// An empty tag name becomes "clBiomeType".
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if (tag_name == "")
				tag_name = "clBiomeType";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "clBiomeType";
			if (sw == null)
				sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// Deserialize(string) checks this class ID and fills fields only when it matches.
			sw.WriteField("ClassID", 7963073074583192681);
 			sw.WriteField("ID", ID);
 			sw.WriteField("Name", Name_TagID);
 			sw.WriteField("Description", Description_TagID);
 			sw.WriteField("MoveCost", MoveCost);
 			sw.WriteField("VisionDifficulty", VisionDifficulty);
 			sw.WriteField("HasDiscovery", HasDiscovery, false);
			if (EnviromentalEffects != null)
			{
				sw.WriteObject("EnviromentalEffects");
				sw.WriteField("Count", EnviromentalEffects.Count);
				for (Int32 iEnviromentalEffects = 0; iEnviromentalEffects < EnviromentalEffects.Count; iEnviromentalEffects++)
					if (EnviromentalEffects[iEnviromentalEffects] != null)
					{
						// Static triggers are written as an ".ObjectID" field. Null slots write
						// nothing, and the reader leaves them null because it presizes the list
						// from Count.
						if (EnviromentalEffects[iEnviromentalEffects].EnviromentalEffectTrigger_ObjectID != 0)
							sw.WriteField("EnviromentalEffects["+ iEnviromentalEffects+"].ObjectID", EnviromentalEffects[iEnviromentalEffects].EnviromentalEffectTrigger_ObjectID);
						else
						{
							// The hash field is always written. The full object follows only on
							// the first sighting in this writer, and later slots resolve through
							// the reader's object table.
							sw.WriteField("EnviromentalEffects["+ iEnviromentalEffects+"].Hash", EnviromentalEffects[iEnviromentalEffects].GetHashCode());
							if (!sw.ObjSet.Contains(EnviromentalEffects[iEnviromentalEffects].GetHashCode()))
							{
								EnviromentalEffects[iEnviromentalEffects].Serialize(sw, "EnviromentalEffects[" + iEnviromentalEffects + "]");
								sw.ObjSet.Add(EnviromentalEffects[iEnviromentalEffects].GetHashCode());
							}
						}
					}
				sw.WriteEndObject("EnviromentalEffects");
			}
 			sw.WriteField("Impassable", Impassable, false);
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when there is no root or no tag with fields. If the tag is found but its
		/// ClassID differs, an unfilled default biome is returned. The parsed tree is always freed.
		/// </summary>
		public static clBiomeType Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
				tag_name = "clBiomeType";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem rootitem = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (rootitem != null && rootitem.Fields != null && rootitem.Fields.Count > 0)
						{
							clBiomeType result = new clBiomeType();
							if (rootitem.ReadInt64("ClassID") == 7963073074583192681)
								result.Deserialize(rootitem, isStatic);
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
		/// Rebuilds every field from the item. The list is reset first, so a null item leaves an
		/// empty list rather than the previous contents.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Int32 iEnviromentalEffects = 0;
			Int64 IDEnviromentalEffects = 0;
			EnviromentalEffects = new List<EnviromentalEffectTrigger>();
			if (sr != null)
			{
				// With isStatic true, the biome records its static ID and is added to
				// AllStaticObjects only if that ID is not taken yet, so the first biome registered
				// under an ID keeps its place.
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					clBiomeType_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clBiomeType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clBiomeType_ObjectID))
						ClassCreator.AllStaticObjects[clBiomeType_ObjectID] = this;
				}
				ID = sr.ReadInt64("ID");
				Name_TagID = sr.ReadInt64("Name");
				Description_TagID = sr.ReadInt64("Description");
				MoveCost = sr.ReadInt32("MoveCost");
				VisionDifficulty = sr.ReadSingle("VisionDifficulty");
				HasDiscovery = sr.ReadBoolean("HasDiscovery");
				ReadItem itemEnviromentalEffects = sr.ReadObject("EnviromentalEffects");
				{
					if (itemEnviromentalEffects != null)
					{
						Int32 countEnviromentalEffects = itemEnviromentalEffects.ReadInt32("Count");
						// The list is presized to Count null slots. Slots with no ".ObjectID", no
						// hash and no object stay null.
						EnviromentalEffects = new List<EnviromentalEffectTrigger>(new EnviromentalEffectTrigger[countEnviromentalEffects]);
						for (iEnviromentalEffects = 0; iEnviromentalEffects < countEnviromentalEffects; iEnviromentalEffects++)
						{
							if (itemEnviromentalEffects.Exists("EnviromentalEffects[" + iEnviromentalEffects + "].ObjectID"))
							{
								IDEnviromentalEffects = itemEnviromentalEffects.ReadInt64("EnviromentalEffects[" + iEnviromentalEffects + "].ObjectID");
								// An unknown or zero static ID leaves the slot null.
								if (IDEnviromentalEffects != 0 && ClassCreator.StaticObjects.ContainsKey(IDEnviromentalEffects))
									EnviromentalEffects[iEnviromentalEffects] = (EnviromentalEffectTrigger)ClassCreator.StaticObjects[IDEnviromentalEffects];
							}
							else if (itemEnviromentalEffects.Exists("EnviromentalEffects[" + iEnviromentalEffects + "]") || itemEnviromentalEffects.Exists("EnviromentalEffects[" + iEnviromentalEffects + "].Hash"))
							{
								Int32 HashEnviromentalEffects = itemEnviromentalEffects.ReadInt32("EnviromentalEffects[" + iEnviromentalEffects + "].Hash");
								// A hash already in the reader's table gives the shared instance.
								// Otherwise a new trigger is read from the nested object. Its hash
								// is registered after it has been read, so later slots with that
								// hash reuse it.
								if (HashEnviromentalEffects != 0 && itemEnviromentalEffects.StringReader.Exists(HashEnviromentalEffects))
									EnviromentalEffects[iEnviromentalEffects] = (EnviromentalEffectTrigger)itemEnviromentalEffects.StringReader.Objects[HashEnviromentalEffects];
								else
								{
									EnviromentalEffects[iEnviromentalEffects] = new EnviromentalEffectTrigger();
									ReadItem item = itemEnviromentalEffects.ReadObject("EnviromentalEffects[" + iEnviromentalEffects + "]");
									EnviromentalEffects[iEnviromentalEffects].Deserialize(item, isStatic);
									if (HashEnviromentalEffects != 0)
										itemEnviromentalEffects.StringReader.Objects[HashEnviromentalEffects] = EnviromentalEffects[iEnviromentalEffects];
								}
							}
						}
					}
				}
				Impassable = sr.ReadBoolean("Impassable");
			}
		}

	}
}
