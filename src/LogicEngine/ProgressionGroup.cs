/*
 * Keeps an ordered list of traits in which a trait's index is its stage, and answers which trait
 * comes before or after a given one. Most of the code moves the group's state (ID, name and
 * description tag ids, and the trait list) through several formats: packed dictionaries, a compact
 * binary stream, a version-safe binary stream whose fields are matched by hash and can be skipped,
 * a line-item format for FileStringSaver and FileStringLoader, and a tagged string format with mod
 * merging. In each format a trait with a static object id goes out as that id, and other traits go
 * out once and are later referred to by a hash or pack number. Each reader must consume items in
 * the order its writer emits them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using VALSAFEN;


namespace LogicEngine
{
	public class ProgressionGroup : Asset, IPackable, IClonable
	{
		#region Event OnObjectCreated
		/// <summary>
		/// Raised only by the parameterless constructor, so objects built by the copy constructor
		/// do not fire it.
		/// </summary>
		public static Action<ProgressionGroup> OnObjectCreated;
		#endregion

		#region Fields
		/// <summary>
		/// Index in this list is the stage number: the first entry is stage 0 and the last is the
		/// final trait.
		/// </summary>
		public List<Trait> 			TraitOrder 	= new List<Trait>();
		#endregion

		#region Local attributes
		/// <summary>
		/// Pack_Num is this object's index number in the current pack list, and Pack_ID is the pass
		/// that number belongs to; together they let Pack emit a back-reference instead of packing
		/// the object twice in one pass.
		/// </summary>
		public int  Pack_Num;
		public long Pack_ID;
		#endregion

		#region Constructor
		public ProgressionGroup()
		{
			if (OnObjectCreated != null) OnObjectCreated(this);
		}
		#endregion

		#region Fields functions
		/// <summary>
		/// Uses the first occurrence, so a trait listed twice reports its earlier index. A trait
		/// not in the list returns -1; for example, with [A, B, C] GetStage(B) is 1 and GetStage(D)
		/// is -1.
		/// </summary>
		public int GetStage( Trait trait )
		{
			if( TraitOrder.Contains( trait ) ) return TraitOrder.IndexOf( trait );
			return -1;
		}


		/// <summary>
		/// Compares against the last index. With [A, B, C], CanProgress(B) is 1 &lt; 2, true, and
		/// CanProgress(C) is 2 &lt; 2, false. A trait not in the list gives -1 &lt; Count - 1,
		/// which is true for any non-empty list and false for an empty one.
		/// </summary>
		public bool CanProgress( Trait trait )
		{
			return GetStage( trait ) < TraitOrder.Count - 1;
		}


		/// <summary>
		/// Stage 0 and the -1 returned for an unknown trait both fail the check, so only traits
		/// past the first can step back.
		/// </summary>
		public bool CanRegress( Trait trait )
		{
			return GetStage( trait ) > 0;
		}


		/// <summary>
		/// Returns the entry one stage later, or null at the final stage. Because an unknown trait
		/// has stage -1, it passes CanProgress on a non-empty list and this returns TraitOrder[0].
		/// </summary>
		public Trait GetProgression( Trait trait )
		{
			if( CanProgress( trait ) )
			{
				return TraitOrder[ GetStage( trait ) + 1 ];
			}
			return null;
		}


		/// <summary>
		/// Returns the entry one stage earlier, or null when the trait is first or not in the list.
		/// </summary>
		public Trait GetRegression( Trait trait )
		{
			if( CanRegress( trait ) )
			{
				return TraitOrder[ GetStage( trait ) - 1 ];
			}
			return null;
		}


		/// <summary>
		/// Every trait except the final one; any entry that compares equal to the last entry is
		/// dropped as well. An empty list gives null rather than an empty list.
		/// </summary>
		public List< Trait > ProgressTraits
		{
			get
			{
				if( TraitOrder.IsNullOrEmpty() ) return null;
				return TraitOrder.FindAll( trait => trait != FinalTrait );
			}
		}


		/// <summary>
		/// The last entry of TraitOrder, or null when the list is empty.
		/// </summary>
		public Trait FinalTrait
		{
			get
			{
				if( TraitOrder.IsNullOrEmpty() ) return null;
				return TraitOrder[ TraitOrder.Count - 1 ];
			}
		}
		#endregion

        #region Get Methods For Fields

        /// <summary>
        /// Always passes goInDeep as false to the base, whatever the caller asked for.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, goInDeep: false);
        }

		
        /// <summary>
        /// Forwards goInDeep unchanged, unlike GetFieldList above.
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        #endregion


		#region Editor object name
		public override string EditorObjectName { get ; set; }
		#endregion
		#region Static ID
		/// <summary>
		/// Set when Deserialize reads a StaticObjectID with isStatic true; a nonzero value makes
		/// Pack write a reference instead of the object's fields.
		/// </summary>
		public long ProgressionGroup_ObjectID = 0; 
		public override long Static_ObjectID
		{
			get { return ProgressionGroup_ObjectID; }
		}
		#endregion

		#region Destructor

		~ProgressionGroup() { }

		#endregion
		#region Copy and clone methods

		/// <summary>
		/// Takes the source's ID and assigns the same list object, so later edits to either list
		/// are seen through both groups.
		/// </summary>
		public void CopyFrom(ProgressionGroup obj)
		{
			if (obj == null) return;
			ID              = obj.ID;
			TraitOrder      = obj.TraitOrder;
		}


		/// <summary>
		/// Copy constructor used by all three clone methods. The copy receives a new ID from
		/// Uin.NewUIN and a new list holding the same trait references, with null entries kept so
		/// stages keep their indices. A null source leaves the copy with its default empty list.
		/// </summary>
		public ProgressionGroup(ProgressionGroup obj)
		{
			#region Check input
			if (obj == null) return;
			#endregion
			ID             = Uin.NewUIN;
			Name_TagID      = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
			if (obj.TraitOrder != null) {
			    TraitOrder = new List<Trait>();
			    for (int i = 0; i < obj.TraitOrder.Count; i++) {
			        if (obj.TraitOrder[i] != null) {
			            if (ClassCreator.StaticObjects.ContainsKey(obj.TraitOrder[i].Static_ObjectID)) {
			                TraitOrder.Add(obj.TraitOrder[i]);
			            } else {
			                TraitOrder.Add(obj.TraitOrder[i]);
			            }
			        } else
			            TraitOrder.Add(null);
			    }
			} else
			    TraitOrder = null;
		}

		/// <summary>
		/// Empties the existing list in place, so any other object holding the same list (for
		/// example after CopyFrom) sees it emptied too.
		/// </summary>
		public override void Clear()
		{
		    if (TraitOrder != null) {
		        TraitOrder.Clear();
		    }

		    base.Clear();
		}

		public ProgressionGroup Clone()
		{
			return new ProgressionGroup(this);
		}


		public object CloneObject()
		{
			return new ProgressionGroup(this);
		}


		public Asset CloneParent()
		{
			return new ProgressionGroup(this);
		}
		#endregion
		#region Packing methods

		/// <summary>
		/// DateTime.Now.Ticks gives each packing run its own packID, so Pack_ID values left over
		/// from an earlier run never match and every object is packed fresh.
		/// </summary>
		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			long packID = DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}


		/// <summary>
		/// Returns a "ClassName#number" reference string and, the first time the object is met in
		/// this pass, appends its package to packList.
		/// </summary>
		public override System.Object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string class_name = GetType().Name;

			#region If static return static object ID
			// A static object is never written out; the reference carries its static id, which
			// UnPack recognises by its nonzero upper 32 bits.
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			{
				return class_name + "#" + Static_ObjectID;
			}
			#endregion
			#region If already packed return object ID
			if (Pack_ID == packID)
			{
				return class_name + "#" + Pack_Num;
			}
			#endregion
			// pack object
			Dictionary<string, System.Object> package = new Dictionary<string, System.Object>();
			// The package is added and Pack_ID/Pack_Num set before the traits are packed, so a
			// trait that leads back to this group gets the back-reference instead of recursing.
			int num = Global.AddItem(packList, package);
			Pack_ID = packID;
			Pack_Num = num;
			package["Pack_Num"] = num;
			package["ID"] = ID.ToString();
			// Name and Description are stored as their tag ids in string form, not as the text.
			if (Name != null)
					package["Name"] = Name_TagID.ToString();
			if (Description != null)
					package["Description"] = Description_TagID.ToString();
			// Each trait's own Pack returns its reference string, so the list holds references
			// into packList rather than nested dictionaries.
			if (TraitOrder != null) {
			    List<System.Object> TraitOrder_pack = new List<System.Object>();
			    foreach(var obj in TraitOrder) {
			        TraitOrder_pack.Add(obj.Pack(packList, packID));
			    }
			    package["TraitOrder"] = TraitOrder_pack;
			}

			return class_name + "#" + num;
		}


		/// <summary>
		/// Starts at entry 0, the root package, which PackObject adds first; a fresh objList is
		/// used for the whole unpack.
		/// </summary>
		public static ProgressionGroup UnPackObject(List<Dictionary<string, System.Object>> packList)
		{
			#region Check input
			if (packList == null || packList.Count <= 0 || packList[0] == null) return null;
			#endregion
			Dictionary<int, System.Object> objList = new Dictionary<int, System.Object>();
			return (ProgressionGroup)UnPack(packList, 0, objList);
		}


		/// <summary>
		/// An id with any bit set above the low 32 is treated as a static object id; otherwise its
		/// low 32 bits are the package index, so id 3 reads packList[3].
		/// </summary>
		public static System.Object UnPack(List<Dictionary<string, System.Object>> packList, long id, Dictionary<int, System.Object> objList)
		{
			#region If static return static object
			if ((id >> 32) != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
				return null;
			}
			#endregion
			int num = (int)id;
			#region Check if already unpacked
			System.Object obj;
			// Returns the instance already built for this index, which keeps shared objects shared
			// and ends cycles.
			if (objList.TryGetValue(num, out obj)) return obj;
			#endregion
			#region Check bounds
			if (num >= packList.Count) return null;
			#endregion

			Dictionary<string, System.Object> package = packList[num];
			ProgressionGroup progressionGroup;
			// Registered in objList before its fields are read, so trait references that lead back
			// to this index resolve to this same instance.
			objList[num] = progressionGroup = new ProgressionGroup();

			#region Unpack object
			if (package.TryGetValue("Pack_Num", out obj)) progressionGroup.Pack_Num = Convert.ToInt32(obj);
			if (package.TryGetValue("ID", out obj)) progressionGroup.ID = Convert.ToInt64(obj);
			if (package.TryGetValue("Name", out obj)) progressionGroup.Name_TagID 		= Convert.ToInt64(obj);
			if (package.TryGetValue("Description", out obj)) progressionGroup.Description_TagID = Convert.ToInt64(obj);
			if (package.TryGetValue("TraitOrder", out obj)) {
			    List<System.Object> TraitOrder_pack = (List<System.Object>)obj;
			    // Each entry is resolved through ClassCreator.UnPack with the same packList and
			    // objList.
			    progressionGroup.TraitOrder = new List<Trait>(TraitOrder_pack.Count);
			    foreach(var o in TraitOrder_pack) {
			        progressionGroup.TraitOrder.Add((Trait)ClassCreator.UnPack(o, packList, objList));
			    }
			}
			#endregion
			return progressionGroup;
		}
		#endregion
		#region Serialization to Bin

		#region Serialization to file
		public override void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}


		public override void SerializeToBinFileZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		#endregion
		#region Serialization to bytes array

		/// <summary>
		/// The stream begins with the class name written by SerializeBin(bw);
		/// DeserializeBin(byte[]) reads and discards it before the fields.
		/// </summary>
		public override byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return bw.ToArray();
			}
		}


		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		#endregion
		#region Serialization to buffer
		/// <summary>
		/// Layout: class name, ID, Name_TagID, Description_TagID, then the trait count, or -1 for a
		/// null list. Each entry is -1 for null, -2 followed by the static id, or the trait's
		/// HashID followed by its full body the first time that hash is written in this buffer.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("ProgressionGroup"); // ClassName
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			if (TraitOrder == null) {
			    bw.Write(-1); // Null List
			}
			else {
			    bw.Write(TraitOrder.Count);
			    for (int i = 0; i < TraitOrder.Count; i++) {
			        if (TraitOrder[i] == null)
			            bw.Write(-1); //Write null object field
			        else if (TraitOrder[i].Static_ObjectID != 0) {
			            bw.Write(-2); //Write static object field
			            bw.Write(TraitOrder[i].Static_ObjectID);
			        }
			        else {
			            int hash = TraitOrder[i].HashID;
			            bw.Write(hash); //Write object hash
			            // Marking the hash before writing the body means a trait reached again
			            // during its own serialization is written as the hash only.
			            if (!bw.ContainSavedObject(hash)) {
			                bw.AddToSaveObject(hash);
			                TraitOrder[i].SerializeBin(bw);
			            }
			        }
			    }
			}
		}
		#endregion

		#endregion
		#region Serialization to Bin-Safe

		#region Serialization to file
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}


		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		#endregion
		#region Serialization to bytes array
		public override byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public override byte[] SerializeBinVersionSafeZip() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		#endregion
		#region Serialization to buffer
		/// <summary>
		/// Four blocks follow the field count, and the count written here must match them. Each
		/// block holds the field's id hash, its name hash, an int position, and then the value. The
		/// position is written as a placeholder and then overwritten with the offset just past the
		/// value, so a reader that does not know the field can jump to the next one.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("ProgressionGroup"); // ClassName
			bw.Write(4); // Field count

			bw.Write(Utils.GetHash(3854986338613201393, 8)); // Hash of ID;long
			bw.Write(Utils.GetHash("ID", "long"));
			int pos = bw.Position;
			bw.Write(pos); // Next position
			bw.Write(ID);
			int posNext = bw.Position;
			// Seeks back to the placeholder, stores the end offset, then returns to the end so the
			// next block is appended after this one.
			bw.Position = pos;
			bw.Write(posNext); // write next position
			bw.Position = posNext;

			bw.Write(Utils.GetHash(8034326776488789977, 8)); // Hash of Name_TagID;long
			bw.Write(Utils.GetHash("Name", "long"));
			pos = bw.Position;
			bw.Write(pos); // Next position
			bw.Write(Name_TagID);
			posNext = bw.Position;
			bw.Position = pos;
			bw.Write(posNext); // write next position
			bw.Position = posNext;

			bw.Write(Utils.GetHash(1699941084605888104, 8)); // Hash of Description_TagID;long
			bw.Write(Utils.GetHash("Description", "long"));
			pos = bw.Position;
			bw.Write(pos); // Next position
			bw.Write(Description_TagID);
			posNext = bw.Position;
			bw.Position = pos;
			bw.Write(posNext); // write next position
			bw.Position = posNext;

			bw.Write(Utils.GetHash(574218598483169958, 1126457751758280828)); // Hash of TraitOrder;List<Trait>
			bw.Write(Utils.GetHash("TraitOrder", "List<Trait>"));
			pos = bw.Position;
			bw.Write(pos); // Next position
			// Uses the same entry codes as SerializeBin (-1 null, -2 static id, otherwise hash and
			// first-time body), but nested traits are written in the version-safe form.
			if (TraitOrder == null) {
			    bw.Write(-1); // Null List
			} else {
			    bw.Write(TraitOrder.Count);
			    for (int i = 0; i < TraitOrder.Count; i++) {
			        if (TraitOrder[i] == null)
			            bw.Write(-1); //Write null object field
			        else if (TraitOrder[i].Static_ObjectID != 0) {
			            bw.Write(-2); //Write static object field
			            bw.Write(TraitOrder[i].Static_ObjectID);
			        } else {
			            int hash = TraitOrder[i].HashID;
			            bw.Write(hash); //Write field object hash
			            if (!bw.ContainSavedObject(hash)) {
			                bw.AddToSaveObject(hash);
			                TraitOrder[i].SerializeBinVersionSafe(bw);
			            }
			        }
			    }
			}

			// For the list, the back-patched offset covers all nested trait bodies, so skipping
			// the field skips them too.
			posNext = bw.Position;
			bw.Position = pos;
			bw.Write(posNext); // write next position
			bw.Position = posNext;
		}
		#endregion

		#endregion
		#region Deserialization from Bin

		#region Deserialization from file
		public override void DeserializeFromBinFile(string fileName)
		{
			if (System.IO.File.Exists(fileName)) DeserializeBin(System.IO.File.ReadAllBytes(fileName));
		}


		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (System.IO.File.Exists(fileName)) DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
		}
		#endregion
		#region --- Deserialization from bytes array ---

		/// <summary>
		/// Skips the leading class name written by SerializeBin and then reads the fields in the
		/// order SerializeBin(bw) wrote them.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}


		public override void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) {
				br.ReadString();
				DeserializeBin(br);
			}
		}

		#endregion
		#region --- Deserialization from buffer ---
		/// <summary>
		/// Must read in exactly the order SerializeBin(bw) writes. A count of -1 gives a null list
		/// and ends reading here. A hash already seen in this reader returns the trait built
		/// earlier; a static id not found in ClassCreator.StaticObjects becomes a null entry.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int hash = 0;

			int count = 0;
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			count = br.ReadInt32();
			if (count == -1) {
			    TraitOrder = null;
			    return;
			}
			TraitOrder = new List<Trait>();
			for (int i=0; i<count; i++) {
			    hash = br.ReadInt32();
			    if (hash == -1) {
			        TraitOrder.Add(null);
			    } else if (hash == -2) {
			        long ID = br.ReadInt64();
			        if (ID != 0 && ClassCreator.StaticObjects.ContainsKey(ID))
			            TraitOrder.Add((Trait)ClassCreator.StaticObjects[ID]);
			        else
			            TraitOrder.Add(null);
			    } else if (br.ContainReadObject(hash)) {
			        TraitOrder.Add((Trait)br.GetReadObject(hash));
			    } else {
			        // A new trait's body starts with its class name, which ClassCreator.Create
			        // uses to build the instance; when no Trait comes back, a null entry is added
			        // and nothing more is read for it.
			        Trait trait = ClassCreator.Create(br.ReadString()) as Trait;
			        if (trait != null) {
			            // Registering before reading the body lets any later reference to the same
			            // hash, including one from inside that body, resolve to this instance.
			            br.AddToReadObject(hash, trait); //Add before deserialization for scipping recursive fields
			            trait.DeserializeBin(br);
			        } TraitOrder.Add(trait);
			    }
			}
		}
		#endregion
		#region --- Deserialize object from bin ---
		/// <summary>
		/// Expects the class-name prefix and skips it, like DeserializeBin(byte[]).
		/// </summary>
		public static ProgressionGroup DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data)) {
				br.ReadString();
				return DeserializeObject(br);
			}
		}


		public static ProgressionGroup DeserializeObject(GBufferReader br)
		{
			ProgressionGroup progressionGroup = new ProgressionGroup();
			progressionGroup.DeserializeBin(br);
			return progressionGroup;
		}

		#endregion

		#endregion
        #region --- Deserialization of Version Safe serializer

        private delegate void DReadProgressionGroupField(GBufferReader br, ProgressionGroup obj);

        /// <summary>
        /// Maps both the id hash and the name hash of each field to the same reader, so a block can
        /// be matched by either key.
        /// </summary>
        private static Dictionary<string, DReadProgressionGroupField> ReadField = new Dictionary<string, DReadProgressionGroupField>();

        /// <summary>
        /// Every reader must consume exactly the bytes its SerializeBinVersionSafe block wrote,
        /// because a matched field is read without jumping to its stored end offset.
        /// </summary>
        static ProgressionGroup()
        {
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] = (br, obj) => { obj.ID = br.ReadInt64(); };
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] = (br, obj) => { obj.Name_TagID = br.ReadInt64(); };
            ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] = (br, obj) => { obj.Description_TagID = br.ReadInt64(); };
            // Same entry decoding as DeserializeBin, but new traits are filled with
            // DeserializeBinVersionSafe.
            ReadField[Utils.GetHash("TraitOrder", "List<Trait>")] = ReadField[Utils.GetHash(574218598483169958, 1126457751758280828)] = (br, obj) => { 
			        int hash = 0;

			        int count = 0;
			        count = br.ReadInt32();
			        if (count == -1) {
			            obj.TraitOrder = null;
			            return;
			        }
			        obj.TraitOrder = new List<Trait>();
			        for (int i=0; i<count; i++) {
			            hash = br.ReadInt32();
			            if (hash == -1) {
			                obj.TraitOrder.Add(null);
			            } else if (hash == -2) {
			                long ID = br.ReadInt64();
			                if (ID != 0 && ClassCreator.StaticObjects.ContainsKey(ID))
			                    obj.TraitOrder.Add((Trait)ClassCreator.StaticObjects[ID]);
			                else
			                    obj.TraitOrder.Add(null);
			            } else if (br.ContainReadObject(hash)) {
			                obj.TraitOrder.Add((Trait)br.GetReadObject(hash));
			            } else {
			                Trait trait = ClassCreator.Create(br.ReadString()) as Trait;
			                if (trait != null) {
			                    br.AddToReadObject(hash, trait); //Add before deserialization for scipping recursive fields
			                    trait.DeserializeBinVersionSafe(br);
			                }
			                obj.TraitOrder.Add(trait);
			            }
			        }
			};
        }

        
		#region --- Deserialization from Bin-Safe ---
		#region --- Deserialization from file ---
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (System.IO.File.Exists(fileName)) DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
		}


		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (System.IO.File.Exists(fileName)) DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
		}
		#endregion
		#region --- Deserialization from bytes array ---
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data)) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}


		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}


		public static ProgressionGroup DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data)) {
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		#endregion
		#region --- Deserialization from buffer ---


		public static ProgressionGroup DeserializeObjectVersionSafe(GBufferReader br)
		{
			ProgressionGroup progressionGroup = new ProgressionGroup();
			progressionGroup.DeserializeBinVersionSafe(br);
			return progressionGroup;
		}


		/// <summary>
		/// Reads the field count, then that many field blocks. On any exception the message goes to
		/// Error.AddError and false is returned; fields read before the failure keep their new
		/// values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br) {
			bool IsSucesfull = true;
			try {
			    int count_fields = br.ReadInt32();
			    for (int i = 0; i < count_fields; ++i) {
			        DeserializeFieldVersionSafe(br);
			    }
			} catch (Exception e) {
			    IsSucesfull = false;
			    Error.AddError(e.Message);
			}
			return IsSucesfull;
		}


		/// <summary>
		/// Looks a block up first by its id hash, then by its name hash, and logs each miss. When
		/// neither key is known it jumps to the block's stored end offset; when one is known, the
		/// position is left where the reader stopped.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br) {
		    string hashID = br.ReadString(); // Hash code of name and type
		    string hashName = br.ReadString(); // Hash code of name and type
			int nextPos = br.ReadInt32(); // Next position
			bool popularity = ReadField.ContainsKey(hashID);
			if (popularity) {
				ReadField[hashID].Invoke(br, this);
			} else {
				Error.AddError("DeserializeBinVersionSafe: HashID ProgressionGroup." + hashName + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(hashName)) {
					ReadField[hashName].Invoke(br, this);
				} else {
					Error.AddError("DeserializeBinVersionSafe: HashName ProgressionGroup." + hashName + " not found. Goto next field.");
					br.Position = nextPos;
				}
			}
		}
		#endregion
		#endregion
		#endregion
        #region --- Calculate object size ---

		/// <summary>
		/// Counts one step for each item Save writes for the same state: the object header and end
		/// marker, each nonzero scalar, the list header, the count and list end, and one step per
		/// entry. A trait already counted, tracked by GetHashCode in pc.ObjSet, adds one step for
		/// its reference instead of its full size.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc) 
        { 
            //1 iteration - new object
            pc.MaxValue++;
            if (ID != 0) pc.IncMax();
            if (Name_TagID != 0) pc.IncMax();
            if (Description_TagID != 0) pc.IncMax();
            if (TraitOrder != null) {
                pc.IncMax(); pc.IncMax();
                for (int i = 0; i < TraitOrder.Count; i++) {
                    if (TraitOrder[i] != null) {
                        if (TraitOrder[i].Trait_ObjectID != 0) pc.IncMax();
                        else
                        if (!pc.ObjSet.Contains(TraitOrder[i].GetHashCode())) {
                            pc.ObjSet.Add(TraitOrder[i].GetHashCode());
                            TraitOrder[i].CalcMaxSize(pc);
                        } else pc.IncMax(); //saved object
                    } else pc.IncMax();
                } pc.IncMax();
            }
            pc.MaxValue++;
        }

		#endregion
		#region --- Load/Save ---
		#region Save()
		/// <summary>
		/// Sizes the progress tracker before writing, when one is given, and then builds the whole
		/// output in memory before writing the file.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null) {
		    if (prg != null) this.CalcMaxSize(prg);
		    byte[] data;
		    using (FileStringSaver fb = new FileStringSaver(prg)) {
		        Save(fb, "ProgressionGroup", "0CF808B5BB03107B", ((uint)this.GetHashCode()).ToString(), "");
		        data = fb.ToArray();
		    }
		    System.IO.File.WriteAllBytes(fileName, data);
		}

		public override void SaveStr(string fileName, ProgressCalc prg = null) {
		    if (prg != null) this.CalcMaxSize(prg);
		    using (FileStringSaver sr = new FileStringSaver(fileName, prg)) {
		        Save(sr, "ProgressionGroup", "0CF808B5BB03107B", ((uint)this.GetHashCode()).ToString(), "");
		    }
		}

		/// <summary>
		/// When objID is empty, as for nested traits, the header carries only name, key and hash.
		/// Zero-valued scalars are not written, so Load leaves those fields unchanged. Each list
		/// entry is either a static id, a full nested object the first time its hash is seen in
		/// fs.ObjSet, a hash-only reference after that, or the value "null".
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
		    if (objID != "")
		        fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "0CF808B5BB03107B", FieldID = objID, KeyValue = key, Hash = objHash });
		    else
		        fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
		    if (ID != 0)
		        fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID + "" });
		    if (Name_TagID != 0)
		        fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID + "" });
		    if (Description_TagID != 0)
		        fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID + "" });
		    if (TraitOrder != null) {
		        fs.Write(new FSItem('O') { Name = "TraitOrder", FieldID = "07F808C5E20312A6", ListType = "List", FieldType = "Class", ClassID = "0FA1FB5B6409987C", Hash = ((uint)TraitOrder.GetHashCode()).ToString() });
		        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = TraitOrder.Count + "" });
		        for (int i = 0; i < TraitOrder.Count; i++) {
		            if (TraitOrder[i] != null) {
		                if (TraitOrder[i].Trait_ObjectID != 0)
		                    fs.Write(new FSItem('P') { Name = "TraitOrder[" + i + "]", StaticID = TraitOrder[i].Trait_ObjectID + "" });
		                else {
		                    if (!fs.ObjSet.Contains(TraitOrder[i].GetHashCode())) {
		                        fs.ObjSet.Add(TraitOrder[i].GetHashCode());
		                        TraitOrder[i].Save(fs, "TraitOrder[" + i + "]", "", ((uint)TraitOrder[i].GetHashCode()).ToString());
		                    } else
		                        fs.Write(new FSItem('P') { Name = "TraitOrder[" + i + "]", Hash = ((uint)TraitOrder[i].GetHashCode()).ToString() });
		                }
		            } else fs.Write(new FSItem('P') { Name = "TraitOrder[" + i + "]", Value = "null" });
		        }
		        fs.Write(new FSItem('E') { Name = "TraitOrder", FieldID = "07F808C5E20312A6" });
		    }
		    fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
		#endregion
		#region Load()

		public override void Load(string fileName, ProgressCalc prg = null) {
		    if (System.IO.File.Exists(fileName)) {
		        using (FileStringLoader fb = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg)) {
		            Load(fb);
		        } //using
		    }
		}

		public override void LoadStr(string fileName, ProgressCalc prg = null) {
		    if (System.IO.File.Exists(fileName)) {
		        using (FileStringLoader sr = new FileStringLoader(fileName, prg)) {
		            this.Load(sr);
		        } //using
		    }
		}

		/// <summary>
		/// Reads items until an 'E' item ends this object; items whose field id is none of the four
		/// known ones are passed over one item at a time.
		/// </summary>
		public override void Load(FileStringLoader sr) {
		    while (!sr.EndFile) {
		        FSItem setting = sr.Read();
		        FSItem si;
		        if (setting.Mode == 'E') break; //Class save end
		        switch (setting.FieldID) {
		            case "357FA9A67F0609F1": //ID
		                si = setting;
		                // A Long-typed item sets the field directly; any other type is treated as
		                // an opened block and items are read up to its matching end marker or the
		                // end of the file.
		                if (si.FieldType == "Long") { if (si.Mode == 'E' && si.FieldID == "357FA9A67F0609F1") continue; ID = si.AsLong(); } else { if (si.Mode != 'E' || (si.Mode == 'E' && si.FieldID != "357FA9A67F0609F1")) do { si = sr.Read(); if (si.Mode == 'E' && si.FieldID == "357FA9A67F0609F1") break; if (sr.EndFile) break; } while (true); }
		                continue;
		            case "6F7FA9A2B20607D9": //Name
		                si = setting;
		                if (si.FieldType == "Long") { if (si.Mode == 'E' && si.FieldID == "6F7FA9A2B20607D9") continue; Name_TagID = si.AsLong(); } else { if (si.Mode != 'E' || (si.Mode == 'E' && si.FieldID != "6F7FA9A2B20607D9")) do { si = sr.Read(); if (si.Mode == 'E' && si.FieldID == "6F7FA9A2B20607D9") break; if (sr.EndFile) break; } while (true); }
		                continue;
		            case "17976768E706B668": //Description
		                si = setting;
		                if (si.FieldType == "Long") { if (si.Mode == 'E' && si.FieldID == "17976768E706B668") continue; Description_TagID = si.AsLong(); } else { if (si.Mode != 'E' || (si.Mode == 'E' && si.FieldID != "17976768E706B668")) do { si = sr.Read(); if (si.Mode == 'E' && si.FieldID == "17976768E706B668") break; if (sr.EndFile) break; } while (true); }
		                continue;
		            case "07F808C5E20312A6": //TraitOrder
		                si = setting;
		                // Only a list header with the expected list type, field type and class id
		                // is read as entries; anything else falls through to the skip below.
		                if (si.ListType == "List" && si.FieldType == "Class" && si.ClassID == "0FA1FB5B6409987C") { //Is list
		                    si = sr.Read();
		                    int count; int.TryParse(si.Value, out count);
		                    // Pre-filled with nulls, so an entry written as the value "null", or
		                    // one not resolved below, stays null at its index.
		                    TraitOrder = new List<Trait>(new Trait[count]);
		                    for (int i = 0; i < count; i++) {
		                        si = sr.Read();
		                        if (si.Mode == 'E' && si.FieldID == "07F808C5E20312A6") break;
		                        long staticID = 0;
		                        if (!string.IsNullOrEmpty(si.StaticID) && si.StaticID != "0") long.TryParse(si.StaticID, out staticID);
		                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) TraitOrder[i] = (Trait)ClassCreator.StaticObjects[staticID];
		                        else {
		                            uint hash = 0;
		                            if (!string.IsNullOrEmpty(si.Hash) && si.Hash != "0") uint.TryParse(si.Hash, out hash);
		                            if (hash != 0 && sr.Exists(hash)) TraitOrder[i] = (Trait)sr.Objects[hash];
		                            else if (si.Mode != 'P') { Trait rec = new Trait(); if (hash != 0) { sr.Objects[hash] = rec; }; rec.Load(sr); TraitOrder[i] = rec; }
		                        }
		                    }
		                }
		                // Reads on to the TraitOrder end marker unless the current item already is
		                // that marker, so the outer loop resumes after the list.
		                if (si.Mode != 'E' || (si.Mode == 'E' && si.FieldID != "07F808C5E20312A6"))
		                    do { si = sr.Read(); if (si.Mode == 'E' && si.FieldID == "07F808C5E20312A6") break; if (sr.EndFile) break; } while (true);
		                continue;
		        }
		    }
		}
		#endregion
		#region --- Load/Save in Modify format ---
		/// <summary>
		/// Frees the root object in the finally block whether or not reading succeeds; an exception
		/// from LoadMod is thrown on to the caller.
		/// </summary>
		public override void LoadMod(string data)
		{
			using( GStringReader sr = new GStringReader( data ) )
			{
				if( sr.RootObject != null )
				{
					var readItem = sr.RootObject.ReadObject( "ProgressionGroup" );
					try
					{
						if( readItem != null && readItem.Fields != null && readItem.Fields.Count > 0 )
						{
							LoadMod( readItem );
						}
					}
					catch( Exception e )
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}


		/// <summary>
		/// Merges mod data into this group. ID, Name and Description change only when present. A
		/// trait entry with a nonzero StaticObjectID updates the listed trait with that
		/// Static_ObjectID; when none matches, a new Trait is loaded, appended and registered in
		/// both static object tables. Entries without a StaticObjectID are ignored.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			#region Check input
			if( sr == null ) return;
			#endregion
			ReadItem ri = null;
			if( sr.Exists( "ID" ) )
				ID          		= sr.ReadInt64( "ID" );
			if( sr.Exists( "Name" ) )
				Name_TagID      	= sr.ReadInt64( "Name" );
			if( sr.Exists( "Description" ) )
				Description_TagID 	= sr.ReadInt64( "Description" );
			ri = sr.ReadObject( "TraitOrder" );
			if( ri != null )
			{
				foreach( var field in ri.Fields )
				{
					long staticID = 0;
					if(field.Value.Exists("StaticObjectID")) 
						staticID = field.Value.ReadInt64("StaticObjectID");
					if( staticID != 0 ) 
					{
						LogicEngine.Trait trait = null;
						foreach(var litem in TraitOrder)
						{
							if(litem.Static_ObjectID == staticID)
							{
								trait = litem;
								break;
							}
						}
						if (trait != null)
							trait.LoadMod(field.Value);
						else if(sr.Exists("TraitOrder"))
						{
							//added
							trait = new LogicEngine.Trait();									
							trait.LoadMod(field.Value);	
							TraitOrder.Add(trait);						
							//if this trait is a static object add it to list of static objects
							if(field.Value.Exists("StaticObjectID"))
							{
								trait.Trait_ObjectID = field.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[trait.Trait_ObjectID] = trait;
								ClassCreator.AllStaticObjects[trait.Trait_ObjectID] = trait;
							}
						}
					}								
				} 
			}
		}
		/// <summary>
		/// Same reading and cleanup as LoadMod(string), but calls InitMod.
		/// </summary>
		public override void InitMod(string data)
		{
			using( GStringReader sr = new GStringReader( data ) )
			{
				if( sr.RootObject != null )
				{
					var readItem = sr.RootObject.ReadObject( "ProgressionGroup" );
					try
					{
						if( readItem != null && readItem.Fields != null && readItem.Fields.Count > 0 )
						{
							InitMod( readItem );
						}
					}
					catch( Exception e )
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}


		/// <summary>
		/// Unlike LoadMod it leaves ID, Name and Description alone and never adds traits; it only
		/// calls InitMod on listed traits whose Static_ObjectID matches an entry's StaticObjectID.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			#region Check input
			if( sr == null ) return;
			#endregion
			ReadItem ri = null;
			ri = sr.ReadObject("TraitOrder");
			if( ri != null )
			{
				foreach( var field in ri.Fields ) 
				{
					long staticID = 0;
					if(field.Value.Exists("StaticObjectID")) 
						staticID = field.Value.ReadInt64("StaticObjectID");
					if( staticID != 0 ) 
					{
						LogicEngine.Trait trait = null;
						foreach(var litem in TraitOrder)
						{
							if(litem.Static_ObjectID == staticID)
							{
								trait = litem;
								break;
							}
						}
						if (trait != null)
							trait.InitMod(field.Value);
					}				
				} 
			}
		}


		public override string Serialize(string tag_name) {
		    if (tag_name == "") tag_name = "ProgressionGroup";
		    using (GStringWriter sw = new GStringWriter()) {
		        Serialize(sw, tag_name); return sw.ToString();
		    }
		}


		/// <summary>
		/// The ClassID constant is checked by Deserialize before any field is read. A null entry
		/// writes nothing, so its slot reads back as null. A non-static trait always gets a Hash
		/// field, and the first occurrence also gets its body inline under the same indexed name.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name) {
		    if (tag_name == "") tag_name = "ProgressionGroup";
		    if (sw == null) sw = new GStringWriter();
		    sw.WriteObject(tag_name);
		    sw.WriteField("ClassID", 934506499299020923);
		    sw.WriteField("ID", ID);
		    sw.WriteField("Name", Name_TagID);
		    sw.WriteField("Description", Description_TagID);
		    if (TraitOrder != null) {
		        sw.WriteObject("TraitOrder");
		        sw.WriteField("Count", TraitOrder.Count);
		        for (int i = 0; i < TraitOrder.Count; i++) {
		            if (TraitOrder[i] != null) {
		                if (TraitOrder[i].Trait_ObjectID != 0)
		                    sw.WriteField("TraitOrder[" + i + "].ObjectID", TraitOrder[i].Trait_ObjectID);
		                else {
		                    sw.WriteField("TraitOrder[" + i + "].Hash", TraitOrder[i].GetHashCode());
		                    if (!sw.ObjSet.Contains(TraitOrder[i].GetHashCode())) {
		                        TraitOrder[i].Serialize(sw, "TraitOrder[" + i + "]");
		                        sw.ObjSet.Add(TraitOrder[i].GetHashCode());
		                    }
		                }
		            }
		        }
		        sw.WriteEndObject("TraitOrder");
		    }
		    sw.WriteEndObject(tag_name);
		}


		/// <summary>
		/// Returns null when the root or the tagged object is missing or empty. When ClassID does
		/// not match, a new group with no fields read is still returned.
		/// </summary>
		public static ProgressionGroup Deserialize(string data, string tag_name, bool isStatic = false) {
		    if (tag_name == "") tag_name = "ProgressionGroup";
		    using (GStringReader sr = new GStringReader(data)) {
		        if (sr.RootObject != null) {
		            var readItem = sr.RootObject.ReadObject(tag_name);
		            try {
		                if (readItem != null && readItem.Fields != null && readItem.Fields.Count > 0) {
		                    ProgressionGroup progressionGroup = new ProgressionGroup();
		                    if (readItem.ReadInt64("ClassID") == 934506499299020923)
		                        progressionGroup.Deserialize(readItem, isStatic);
		                    return progressionGroup;
		                }
		            } catch (Exception e) {
		                throw e;
		            } finally {
		                sr.RootObject.Free();
		            }
		        }
		    }
		    return null;
		}


		/// <summary>
		/// Replaces TraitOrder with an empty list first, so a null ReadItem leaves the group with
		/// an empty list instead of its old traits.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false) {
		    TraitOrder = new List<Trait>();
		    if (sr == null) return;
		    int hashCode;
		    long itemID;
		    ReadItem ri;
		    // Only when isStatic is set is the static id recorded, and the group is added to
		    // AllStaticObjects only if that id is not already there.
		    if (sr.Exists("StaticObjectID") && isStatic) {
		        ProgressionGroup_ObjectID = sr.ReadInt64("StaticObjectID");
		        if (ProgressionGroup_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(ProgressionGroup_ObjectID)) ClassCreator.AllStaticObjects[ProgressionGroup_ObjectID] = this;
		    }
		    ID = sr.ReadInt64("ID");
		    Name_TagID = sr.ReadInt64("Name");
		    Description_TagID = sr.ReadInt64("Description");
		    ri = sr.ReadObject("TraitOrder");
		    if (ri != null) {
		        int count = ri.ReadInt32("Count");
		        TraitOrder = new List<Trait>(new Trait[count]);
		        for (int i = 0; i < count; i++) {
		            if (ri.Exists("TraitOrder[" + i + "].ObjectID")) {
		                itemID = ri.ReadInt64("TraitOrder[" + i + "].ObjectID");
		                // A static id not found in ClassCreator.StaticObjects leaves the slot
		                // null.
		                if (itemID != 0 && ClassCreator.StaticObjects.ContainsKey(itemID)) TraitOrder[i] = (Trait)ClassCreator.StaticObjects[itemID];
		            } else if (ri.Exists("TraitOrder[" + i + "]") || ri.Exists("TraitOrder[" + i + "].Hash")) {
		                hashCode = ri.ReadInt32("TraitOrder[" + i + "].Hash");
		                // The first occurrence of a hash is not cached yet, so its inline body is
		                // read and then cached; later entries with the same hash reuse that
		                // instance.
		                if (hashCode != 0 && ri.StringReader.Exists(hashCode)) TraitOrder[i] = (Trait)ri.StringReader.Objects[hashCode];
		                else {
		                    TraitOrder[i] = new Trait();
		                    ReadItem rec = ri.ReadObject("TraitOrder[" + i + "]");
		                    TraitOrder[i].Deserialize(rec, isStatic);
		                    if (hashCode != 0) ri.StringReader.Objects[hashCode] = TraitOrder[i];
		                }
		            }
		        }
		    }
		}
		#endregion
		#endregion
	}
}
