// Project: LogicEngine

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;

namespace LogicEngine
{
    public partial class clFacePart : IPackable, IClonable
    {
        public static Action<clFacePart> OnObjectCreated;

        /// <summary>
        /// Pack bookkeeping. Pack_Num holds this object's index in the pack list from the latest
        /// Pack pass, and Pack_ID holds that pass's stamp. When Pack finds Pack_ID equal to the
        /// current stamp, it returns a "clFacePart#Pack_Num" reference instead of packing the
        /// object again. That check stops shared or cyclic links from being packed twice.
        /// </summary>
        public int Pack_Num;
        public Int64 Pack_ID;
        public clFacePart PrototypeObject;

        /// <summary>
        /// Static object identity. Zero means an ordinary instance, and a non-zero value is the key
        /// used in ClassCreator.StaticObjects. Pack and the binary writers test it on linked
        /// objects through Static_ObjectID and then write only the number, not the body. Save,
        /// CalcMaxSize and Serialize read the field directly. Deserialize with isStatic set and
        /// LoadMod are the paths here that assign it.
        /// </summary>
        public long clFacePart_ObjectID = 0;

        //Read Field
        static Dictionary<string, DReadclFacePartField> ReadField = new Dictionary<string, DReadclFacePartField>();
        /// <summary>
        /// Signature of the per-field readers for the version-safe binary format, stored in
        /// ReadField by the static constructor. Each reader takes its field's payload from the
        /// reader into the given instance. DeserializeFieldVersionSafe picks the reader by the key
        /// found in each field record.
        /// </summary>
        delegate void DReadclFacePartField(GBufferReader br, clFacePart obj);

        public stImage PreviewImage;

        public clFaceGroup Group;

        public clFaceSubgroup Subgroup;

        public clGender Gender;

        public int Possibility = 0;

        public int FemalePossChange = 0;


        /// <summary>
        /// Token for the binary formats. A linked object's HashID is written in front of it, and
        /// ContainSavedObject/ContainReadObject key on it, so a shared object is written once and
        /// re-linked on read. Zero means no value has been assigned yet.
        /// </summary>
        int hashID = 0;
        public int HashID
        {
            get
            {
                // The parameterless constructor assigns hashID, but the copy constructor does not.
                // A clone therefore reaches this branch on first use and gets its own value from
                // ClassCreator.NewHash instead of the source's token.
                if (hashID == 0)
                    System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);

                return hashID;
            }
        }

        /// <summary>
        /// Returns EditorObjectName. None of the serializers or the copy constructor store or
        /// restore it, so a loaded or cloned object returns null here until the property is set.
        /// </summary>
        public override string ToString()
        {
            return EditorObjectName;
        }

        public string EditorObjectName { get; set; }

        /// <summary>
        /// Read-only alias of clFacePart_ObjectID. Pack, the binary writers, the copy constructor
        /// and the StaticObjectID search in LoadMod use it to test whether a link is a static
        /// object.
        /// </summary>
        public long Static_ObjectID
        {
            get 
            { 
                return clFacePart_ObjectID; 
            }
        }

        /// <summary>
        /// Registers one reader per field for DeserializeFieldVersionSafe. Chained assignment
        /// stores each reader under two keys at once: one built by Utils.GetHash from the field's
        /// name and type strings, and one built from a pair of numeric constants.
        /// SerializeBinVersionSafe writes the same two keys in each field record. A key changed
        /// here must be changed there too, or the field is skipped on load.
        /// </summary>
        static clFacePart()
        {
            // ID's payload is a single Int64, matching bw.Write(ID) in the version-safe writer.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(7386793612698991512L, 8L)] = (br, obj) =>
            {
                obj.ID = br.ReadInt64();
            };

            ReadField[Utils.GetHash("Name", "string")] = ReadField[Utils.GetHash(5729468949885841673L, 4L)] = (br, obj) =>
            {
                obj.Name = br.ReadString();
            };

            ReadField[Utils.GetHash("PreviewImage", "stImage")] = ReadField[Utils.GetHash(6954450626135936104L, 1604174268362115508L)] = (br, obj) =>
            {
                // The version-safe writer emits the preview with
                // PreviewImage.SerializeBinVersionSafe, so the reader here uses the matching
                // stImage.DeserializeObjectVersionSafe.
                obj.PreviewImage = stImage.DeserializeObjectVersionSafe(br);
            };

            ReadField[Utils.GetHash("Pictures", "List<stImage>")] = ReadField[Utils.GetHash(5351169158619949880L, 1604174268362115508L)] = (br, obj) =>
            {
                int i, t;
                // List encoding: a count of -1 means the list was null and nothing follows;
                // otherwise exactly t elements follow. A stored count of 0 gives an empty,
                // non-null list.
                t = br.ReadInt32();
                if (t == -1)
                    obj.Pictures = null;
                else
                {							
					obj.Pictures = new List<stImage>();
					for (i = 0; i < t; i++)
					{
						obj.Pictures.Add(stImage.DeserializeObjectVersionSafe(br));
					}
                }													
            };

            ReadField[Utils.GetHash("Group", "clFaceGroup")] = ReadField[Utils.GetHash(8107369553171868402L, 3855971504962005847L)] = (br, obj) =>
            {
                // Link encoding shared by every single-object link. -1 means null, -2 is followed
                // by an Int64 static ID, and any other value is the writer's HashID token for the
                // linked object.
                int t = 0;
                t = br.ReadInt32();
                if (t == -1)
                    obj.Group = null;
                else
                {						
                    if (t == -2)
                    {
                        long id = br.ReadInt64();
                    	// A static ID of zero, or one not present in ClassCreator.StaticObjects,
                    	// leaves the link null. The Int64 has still been consumed, so the
                    	// following bytes stay aligned.
                    	if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            obj.Group = (clFaceGroup)ClassCreator.StaticObjects[id];
                        else
                            obj.Group = null;
                    }
                    else
                        if (br.ContainReadObject(t))
                            obj.Group = (clFaceGroup)br.GetReadObject(t);
					else
					{
						// First sight of this token: the writer placed the class name here,
						// followed by the object's own version-safe body. ClassCreator.Create
						// builds the instance from the name, and the as-cast yields null if the
						// result is not a clFaceGroup.
						obj.Group = ClassCreator.Create(br.ReadString()) as clFaceGroup;
						if (obj.Group != null)
						{						
							// Registering before DeserializeBinVersionSafe matters. If the body
							// links back to this same object, the nested read finds it through
							// ContainReadObject instead of creating a second copy and recursing
							// again.
							br.AddToReadObject(t, obj.Group);
							obj.Group.DeserializeBinVersionSafe(br);
						}									
					}
                }													
            };

            // Subgroup uses the same link codes and the same resolution order as Group, with
            // clFaceSubgroup as the target type.
            ReadField[Utils.GetHash("Subgroup", "clFaceSubgroup")] = ReadField[Utils.GetHash(7530933181913380160L, 2252714418105572405L)] = (br, obj) =>
            {
                int t = 0;
                t = br.ReadInt32();
                if (t == -1)
                    obj.Subgroup = null;
                else
                {						
                    if (t == -2)
                    {
                        long id = br.ReadInt64();
                    	if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            obj.Subgroup = (clFaceSubgroup)ClassCreator.StaticObjects[id];
                        else
                            obj.Subgroup = null;
                    }
                    else
                        if (br.ContainReadObject(t))
                            obj.Subgroup = (clFaceSubgroup)br.GetReadObject(t);
					else
					{
						obj.Subgroup = ClassCreator.Create(br.ReadString()) as clFaceSubgroup;
						if (obj.Subgroup != null)
						{						
							br.AddToReadObject(t, obj.Subgroup);
							obj.Subgroup.DeserializeBinVersionSafe(br);
						}									
					}
                }													
            };

            // Gender follows the same link codes and resolution order as Group, with clGender as
            // the target type.
            ReadField[Utils.GetHash("Gender", "clGender")] = ReadField[Utils.GetHash(397206991486149908L, 8179155949651958877L)] = (br, obj) =>
            {
                int t = 0;
                t = br.ReadInt32();
                if (t == -1)
                    obj.Gender = null;
                else
                {						
                    if (t == -2)
                    {
                        long id = br.ReadInt64();
                    	if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            obj.Gender = (clGender)ClassCreator.StaticObjects[id];
                        else
                            obj.Gender = null;
                    }
                    else
                        if (br.ContainReadObject(t))
                            obj.Gender = (clGender)br.GetReadObject(t);
					else
					{
						obj.Gender = ClassCreator.Create(br.ReadString()) as clGender;
						if (obj.Gender != null)
						{						
							br.AddToReadObject(t, obj.Gender);
							obj.Gender.DeserializeBinVersionSafe(br);
						}									
					}
                }													
            };

            // Possibility and FemalePossChange each carry a single Int32 payload, matching the
            // writer's bw.Write of the int field.
            ReadField[Utils.GetHash("Possibility", "int")] = ReadField[Utils.GetHash(1856373271771976706L, 1L)] = (br, obj) =>
            {
                obj.Possibility = br.ReadInt32();
            };

            ReadField[Utils.GetHash("FemalePossChange", "int")] = ReadField[Utils.GetHash(8197441548883428720L, 1L)] = (br, obj) =>
            {
                obj.FemalePossChange = br.ReadInt32();
            };

            // RestrictedParts combines both encodings: a list count (-1 for a null list), then one
            // link code per element. Each element resolves like Group: -1 adds a null, -2 reads a
            // static ID, a known token reuses the instance, and an unknown token builds and reads
            // a new clFacePart. Null entries stay in the list, so positions match the written
            // list.
            ReadField[Utils.GetHash("RestrictedParts", "List<clFacePart>")] = ReadField[Utils.GetHash(559336579908503376L, 7638995191707756206L)] = (br, obj) =>
            {
                int i, t, r;
                t = br.ReadInt32();
                if (t == -1)
                    obj.RestrictedParts = null;
                else
                {							
					obj.RestrictedParts = new List<clFacePart>();
					for (i = 0; i < t; i++)
					{
						// r is read afresh for every element because each element carries its own
						// link code, including -1 for a null entry.
						r = br.ReadInt32();
                        if (r == -1)
                            obj.RestrictedParts.Add(null);

						else if (r == -2)
						{
							long id = br.ReadInt64();
					        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
								obj.RestrictedParts.Add((clFacePart)ClassCreator.StaticObjects[id]);
							else
								obj.RestrictedParts.Add(null);
						}
						else if (br.ContainReadObject(r))
							obj.RestrictedParts.Add((clFacePart)br.GetReadObject(r));
						else
						{
							// A nested part met for the first time is built from its class name.
							// Once registered below, later elements or nested parts that name the
							// same token resolve to it.
							clFacePart new_obj = ClassCreator.Create(br.ReadString()) as clFacePart;
							if (new_obj != null)
							{						
								br.AddToReadObject(r, new_obj);
								new_obj.DeserializeBinVersionSafe(br);
							}
							obj.RestrictedParts.Add(new_obj);							
						}
					}
                }													
            };

        }

        /// <summary>
        /// Each new instance starts with a fresh ID from Uin.NewUIN, including the ones UnPack, the
        /// readers and Load create before filling them. The copy constructor draws another new ID,
        /// while CopyFrom copies the source's ID.
        /// </summary>
        public Int64 ID = Uin.NewUIN;

        public String Name = "";

        /// <summary>
        /// Pictures and RestrictedParts start as empty non-null lists. The binary readers replace
        /// them with null when the stored count is -1.
        /// </summary>
        public List<stImage> Pictures = new List<stImage>();

        public List<clFacePart> RestrictedParts = new List<clFacePart>();

        /// <summary>
        /// Assigns hashID eagerly, so objects built here never take the lazy branch in HashID. It
        /// then calls OnObjectCreated, which sees the object before any reader has filled its
        /// fields.
        /// </summary>
        public clFacePart()
        {

            hashID = ClassCreator.NewHash;

            if (OnObjectCreated != null)
                OnObjectCreated(this);
		}


		/// <summary>
		/// Neither list hook adds anything for this class; callers get their list back unchanged.
		/// </summary>
		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
           
        }

        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
           
        }


        //Destr

        ~clFacePart()
        {

        }


        /// <summary>
        /// Shallow copy onto an existing instance. Every listed field, ID included, is assigned by
        /// reference, so both objects then share the same Pictures and RestrictedParts lists and
        /// the same Group, Subgroup and Gender. Adding to one object's list changes the other's. A
        /// null source leaves this object unchanged. hashID, the pack bookkeeping,
        /// clFacePart_ObjectID and EditorObjectName are not copied.
        /// </summary>
        public void CopyFrom(clFacePart obj)
        {
            if (obj == null)
                return;



            this.ID = obj.ID;

            this.Name = obj.Name;

            this.PreviewImage = obj.PreviewImage;

            this.Pictures = obj.Pictures;

            this.Group = obj.Group;

            this.Subgroup = obj.Subgroup;

            this.Gender = obj.Gender;

            this.Possibility = obj.Possibility;

            this.FemalePossChange = obj.FemalePossChange;

            this.RestrictedParts = obj.RestrictedParts;
        }



        /// <summary>
        /// Copy used by Clone and CloneObject. Unlike CopyFrom, it draws a new ID and builds new
        /// list objects, but the list elements and links are the source's own instances. A null
        /// source returns with the field defaults and a fresh ID. hashID stays zero until HashID is
        /// first read, and OnObjectCreated is not raised.
        /// </summary>
        public clFacePart(clFacePart obj)
        {
            if (obj == null)
                return;

            this.ID = Uin.NewUIN;

            this.Name = obj.Name;

            this.PreviewImage = obj.PreviewImage;

            if (obj.Pictures != null)
            {
                this.Pictures = new List<stImage>();
                for (int i = 0; i < obj.Pictures.Count; i++)
                {
                    this.Pictures.Add(obj.Pictures[i]);
                }
            }
            else
                this.Pictures = null;
            // Both branches assign the same reference, so the linked Group is shared and not
            // cloned whether or not it is registered in StaticObjects. Subgroup, Gender and each
            // RestrictedParts entry follow the same pattern.
            if (obj.Group != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Group.Static_ObjectID))
                    this.Group = obj.Group;
                else
                    this.Group = obj.Group;
            }
            else
                this.Group = null;
            if (obj.Subgroup != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Subgroup.Static_ObjectID))
                    this.Subgroup = obj.Subgroup;
                else
                    this.Subgroup = obj.Subgroup;
            }
            else
                this.Subgroup = null;
            if (obj.Gender != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Gender.Static_ObjectID))
                    this.Gender = obj.Gender;
                else
                    this.Gender = obj.Gender;
            }
            else
                this.Gender = null;
            this.Possibility = obj.Possibility;

            this.FemalePossChange = obj.FemalePossChange;

            // A null entry is kept as null at the same index. A null source list gives a null
            // list, not an empty one.
            if (obj.RestrictedParts != null)
            {
                this.RestrictedParts = new List<clFacePart>();
                for (int i = 0; i < obj.RestrictedParts.Count; i++)
                {
                    if (obj.RestrictedParts[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.RestrictedParts[i].Static_ObjectID))
                            this.RestrictedParts.Add(obj.RestrictedParts[i]);
                        else
                            this.RestrictedParts.Add(obj.RestrictedParts[i]);
                    }
                    else
                        this.RestrictedParts.Add(null);
                }
            }
            else
                this.RestrictedParts = null;

        }

        /// <summary>
        /// Resets scalars and empties the lists in place. ID becomes 0, which Pack and Save then
        /// leave out. Clear is also called on the linked Group, Subgroup and Gender themselves, so
        /// every other part linking to those instances sees them cleared. The links are not set to
        /// null. Restricted parts are only removed from the list, not cleared.
        /// </summary>
        public void Clear()
        {
            this.ID = 0;

            this.Name = "";

            this.PreviewImage.Clear();

            if (this.Pictures != null)
                this.Pictures.Clear();

            if (this.Group != null)
                this.Group.Clear();

            if (this.Subgroup != null)
                this.Subgroup.Clear();

            if (this.Gender != null)
                this.Gender.Clear();

            this.Possibility = 0;

            this.FemalePossChange = 0;

            if (this.RestrictedParts != null)
                this.RestrictedParts.Clear();
        }

        /// <summary>
        /// Both clone methods build through the copy constructor, so the result shares links and
        /// list elements with the source. CloneObject is the object-typed form for callers that
        /// only know the interface.
        /// </summary>
        public clFacePart Clone() { return new clFacePart(this); }
        public object CloneObject() { return new clFacePart(this); }


        /// <summary>
        /// Packs a whole object graph into a list of dictionaries, one dictionary per packed
        /// object, with references between them stored as "TypeName#n" strings. The root is packed
        /// first into a fresh list, and UnPackObject reads the root back from index 0.
        /// </summary>
        public List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packObj = new List<Dictionary<string, object>>();
            // ClassCreator.NewPackID gives each call a new per-pass stamp, so objects left with an
            // older Pack_ID are packed again.
            long packID = ClassCreator.NewPackID();
            this.Pack(packObj, packID);
            return packObj;
            

        }
        /// <summary>
        /// Returns the reference string the caller stores in place of this object. Three cases are
        /// checked in order. A registered static object yields "clFacePart#staticID" and adds no
        /// entry. An object already packed in this pass yields its earlier index. Anything else
        /// adds a new dictionary and fills it. For example, if the root is entry 0 and one of its
        /// restricted parts links back to it, that link packs as "clFacePart#0".
        /// </summary>
        public object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string objName = this.GetType().Name;

            // Both conditions are needed. An object with a non-zero static ID that is not in
            // StaticObjects is packed in full like an ordinary one.
            if ((Static_ObjectID != 0) && (ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)))
                return objName + "#" + Static_ObjectID;

            if (Pack_ID == packID)
                return objName + "#" + Pack_Num;


            Dictionary<string, object> newEl = new Dictionary<string, object>();

            // The dictionary is added before it is filled, so its index is fixed even though
            // nested objects packed below are appended after it.
            int packIndex = Global.AddItem(packList, newEl);
            // Pack_ID and Pack_Num are set before any field is packed. A link from a descendant
            // back to this object then hits the already-packed case above instead of recursing.
            Pack_ID = packID;
            Pack_Num = packIndex;
            newEl["Pack_Num"] = packIndex;

            // Defaults are left out: an ID of 0, an empty Name, and zero Possibility or
            // FemalePossChange get no key. On UnPack a missing key leaves the constructor's value.
            // A part packed with ID 0 therefore comes back with a fresh Uin.NewUIN, not 0.
            if (ID != 0)
                newEl["ID"] = ID.ToString();

            if (!String.IsNullOrEmpty(Name))
                newEl["Name"] = Name;

            // PreviewImage always gets a key, unlike the optional fields around it.
            newEl["PreviewImage"] = PreviewImage.Pack(packList, packID);

            // A null Pictures list gets no key. UnPack then keeps the empty list from the field
            // initializer, so a null list and an empty list both come back empty.
            if (Pictures != null)
            {
                List<object> PicturesList = new List<object>();
                foreach(var Pictures_Item in Pictures)
                    PicturesList.Add(Pictures_Item.Pack(packList, packID));

                newEl["Pictures"] = PicturesList;
            }


            if (Group != null)
                newEl["Group"] = Group.Pack(packList, packID);

            if (Subgroup != null)
                newEl["Subgroup"] = Subgroup.Pack(packList, packID);

            if (Gender != null)
                newEl["Gender"] = Gender.Pack(packList, packID);

            if (Possibility != 0)
                newEl["Possibility"] = Possibility;

            if (FemalePossChange != 0)
                newEl["FemalePossChange"] = FemalePossChange;

            if (RestrictedParts != null)
            {
                List<object> RestrictedPartsList = new List<object>();
                // Null entries are stored as null in the packed list so element positions survive.
                // UnPack hands each stored item, null included, to ClassCreator.UnPack.
                foreach(var RestrictedParts_Item in RestrictedParts)
                    RestrictedPartsList.Add(RestrictedParts_Item != null ? RestrictedParts_Item.Pack(packList, packID) : null);

                newEl["RestrictedParts"] = RestrictedPartsList;
            }
            return objName + "#" + packIndex;
        }

        /// <summary>
        /// Returns null for a null or empty list or a null first entry. objList is a per-call table
        /// from entry index to rebuilt object, so several references to one entry resolve to one
        /// instance.
        /// </summary>
        public static clFacePart UnPackObject(List<Dictionary<string, object>> packList)
        {
            if ((packList != null) && (packList.Count > 0) && (packList[0] != null))
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return (clFacePart)UnPack(packList, 0, objList);
            }
            return null;
        }

        /// <summary>
        /// id is either an entry index or a static object ID. Any bit set above the low 32 bits
        /// marks a static ID, which is only looked up in ClassCreator.StaticObjects and yields null
        /// when absent. Otherwise the low 32 bits are the entry index. For example, 5 means entry
        /// 5, while 4294967296 (1 &lt;&lt; 32) is treated as a static ID.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, Int64 id, Dictionary<int, object> objList)
        {
            //Анализируем тип объекта старший бит

            if ((id >> 32) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
                return null;
            }

			int i=(int)id;
			
            object obj;

            // An entry already rebuilt during this call is returned as is, which is how shared and
            // cyclic references come back as one instance.
            if (objList.TryGetValue(i, out obj))
                return obj;
            // An index past the end of the list gives null.
            if (i < packList.Count)
            {
                Dictionary<string, object> packedObj = packList[i];
                clFacePart refObj = new clFacePart();
                    
                // The new object is registered before its fields are read, so a nested reference
                // back to this entry returns this same instance instead of recursing.
                objList[i] = refObj;

                // Pack_Num is restored from the entry, while Pack_ID keeps its default value.
                if (packedObj.TryGetValue("Pack_Num", out obj))
                    refObj.Pack_Num = Convert.ToInt32(obj);

                if (packedObj.TryGetValue("ID", out obj))
                    refObj.ID = Convert.ToInt64(obj);

                if (packedObj.TryGetValue("Name", out obj))
                    refObj.Name = Convert.ToString(obj);

                if (packedObj.TryGetValue("PreviewImage", out obj))
                    refObj.PreviewImage = (stImage)ClassCreator.UnPack(obj, packList, objList);

                // The stored value is cast back to List<object>. Each element goes through
                // ClassCreator.UnPack with the same packList and objList, so images and objects
                // shared across the graph resolve within this one call.
                if (packedObj.TryGetValue("Pictures", out obj))
                {
                    List<object> PicturesList = (List<object>)obj;

                    refObj.Pictures = new System.Collections.Generic.List<stImage>(PicturesList.Count);
                    foreach (var Pictures_Item in PicturesList)
                        refObj.Pictures.Add((stImage)ClassCreator.UnPack(Pictures_Item, packList, objList));

                }

                if (packedObj.TryGetValue("Group", out obj))
                    refObj.Group = (clFaceGroup)ClassCreator.UnPack(obj, packList, objList);

                if (packedObj.TryGetValue("Subgroup", out obj))
                    refObj.Subgroup = (clFaceSubgroup)ClassCreator.UnPack(obj, packList, objList);

                if (packedObj.TryGetValue("Gender", out obj))
                    refObj.Gender = (clGender)ClassCreator.UnPack(obj, packList, objList);

                if (packedObj.TryGetValue("Possibility", out obj))
                    refObj.Possibility = Convert.ToInt32(obj);

                if (packedObj.TryGetValue("FemalePossChange", out obj))
                    refObj.FemalePossChange = Convert.ToInt32(obj);

                // Capacity is preset to the packed count. Null entries are passed to
                // ClassCreator.UnPack like any other element, so positions line up with the packed
                // list.
                if (packedObj.TryGetValue("RestrictedParts", out obj))
                {
                    List<object> RestrictedPartsList = (List<object>)obj;

                    refObj.RestrictedParts = new System.Collections.Generic.List<clFacePart>(RestrictedPartsList.Count);
                    foreach (var RestrictedParts_Item in RestrictedPartsList)
                        refObj.RestrictedParts.Add((clFacePart)ClassCreator.UnPack(RestrictedParts_Item, packList, objList));

                }

                return refObj;
            }

            return null;
        }


        /// <summary>
        /// Writes the untagged binary form from SerializeBin, class name first, replacing any
        /// existing file. DeserializeFromBinFile reads it back.
        /// </summary>
        public void SerializeToBinFile(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, this.SerializeBin());
        }

        /// <summary>
        /// Same bytes passed through Utils.CompressData; DeserializeFromBinFileZip decompresses
        /// them before reading.
        /// </summary>
        public void SerializeToBinFileZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));            
        }

        /// <summary>
        /// The bytes are built in a GBufferWriter owned by this call. ToArray is taken inside the
        /// using block, before the writer is disposed.
        /// </summary>
        public byte[] SerializeBin()
        {
            using (GBufferWriter writer = new GBufferWriter())
            {
				this.SerializeBin(writer);
				return writer.ToArray();
            }
        }

        public byte[] SerializeBinZip()
        {
            using (GBufferWriter writer = new GBufferWriter())
            {
                this.SerializeBin(writer);
                return Utils.CompressData(writer.ToArray());
            }
        }

        /// <summary>
        /// Untagged layout: the class name, then every field in a fixed order with no keys or
        /// lengths, so DeserializeBin must read exactly the same sequence. Lists are a count (-1
        /// for null) followed by their items. Links are -1 for null, -2 plus an Int64 for a static
        /// object, or the object's HashID token. The first time a token appears in this writer, the
        /// object's own SerializeBin output follows it.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
           
            // The class name comes first because nested readers pass it to ClassCreator.Create to
            // choose the type before reading the body. The top-level byte[] readers skip it with
            // one ReadString.
            bw.Write("clFacePart");

            bw.Write(ID); 

            bw.Write(Name); 

            // PreviewImage is written with its plain SerializeBin, and DeserializeBin reads it
            // with stImage.DeserializeObject. Both sides of any change here must be kept matched.
            PreviewImage.SerializeBin(bw);

            if (Pictures == null)
                bw.Write( -1);
            else
            {
                bw.Write(Pictures.Count);  
                for (int i = 0; i < Pictures.Count; i++)
                {
                    Pictures[i].SerializeBin(bw); 
                }
            }

            if (Group == null)
                bw.Write((int)-1);
            else
            {
                // A linked object with any non-zero static ID is written as a reference only. The
                // reader turns it back into an object only if that ID is registered in
                // StaticObjects at load time; otherwise the link becomes null.
                if (Group.Static_ObjectID != 0)
                {
                    bw.Write((int)-2);
                    bw.Write(Group.Static_ObjectID);
                }
                else
                {
                    // The token is written even when the body follows, because the reader needs it
                    // to register the new object before reading that body.
                    int tmpObjID = Group.HashID;
                    bw.Write(tmpObjID);
                    if (!bw.ContainSavedObject(tmpObjID))
                    {
                        // AddToSaveObject runs before the nested SerializeBin, so a link back to
                        // this Group from inside its own body writes only the token. The reader
                        // mirrors this with AddToReadObject before DeserializeBin.
                        bw.AddToSaveObject(tmpObjID);
                        Group.SerializeBin(bw);                    }
                }
            }

            if (Subgroup == null)
                bw.Write((int)-1);
            else
            {
                if (Subgroup.Static_ObjectID != 0)
                {
                    bw.Write((int)-2);
                    bw.Write(Subgroup.Static_ObjectID);
                }
                else
                {
                    int tmpObjID = Subgroup.HashID;
                    bw.Write(tmpObjID);
                    if (!bw.ContainSavedObject(tmpObjID))
                    {
                        bw.AddToSaveObject(tmpObjID);
                        Subgroup.SerializeBin(bw);                    }
                }
            }

            if (Gender == null)
                bw.Write((int)-1);
            else
            {
                if (Gender.Static_ObjectID != 0)
                {
                    bw.Write((int)-2);
                    bw.Write(Gender.Static_ObjectID);
                }
                else
                {
                    int tmpObjID = Gender.HashID;
                    bw.Write(tmpObjID);
                    if (!bw.ContainSavedObject(tmpObjID))
                    {
                        bw.AddToSaveObject(tmpObjID);
                        Gender.SerializeBin(bw);                    }
                }
            }

            bw.Write(Possibility); 

            bw.Write(FemalePossChange); 

            if (RestrictedParts == null)
                bw.Write( -1);
            else
            {
                bw.Write(RestrictedParts.Count);  
                for (int i = 0; i < RestrictedParts.Count; i++)
                {
                    // Each element carries its own link code, including -1 for a null element, so
                    // element positions survive the round trip.
                    if (RestrictedParts[i] == null)
                        bw.Write((int)-1);
                    else
                    {
                        if (RestrictedParts[i].Static_ObjectID != 0)
                        {
                            bw.Write((int)-2);
                            bw.Write(RestrictedParts[i].Static_ObjectID);
                        }
                        else
                        {
                            int tmpObjID = RestrictedParts[i].HashID;
                            bw.Write(tmpObjID);
                            if (!bw.ContainSavedObject(tmpObjID))
                            {
                                bw.AddToSaveObject(tmpObjID);
                                RestrictedParts[i].SerializeBin(bw);                            }
                        }
                    }
                }
            }

		}


        /// <summary>
        /// Writes the tagged, field-keyed format. A reader skips any field record whose keys it
        /// does not recognise, using the record's stored end offset.
        /// </summary>
        public void SerializeToBinFileVersionSafe(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }

        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));            
        }

        public byte[] SerializeBinVersionSafe()
        {
			using (GBufferWriter writer = new GBufferWriter())
			{
				this.SerializeBinVersionSafe(writer);
				return writer.ToArray();
			}
        }

        public byte[] SerializeBinVersionSafeZip()
        {
			using (GBufferWriter writer = new GBufferWriter())
			{
				this.SerializeBinVersionSafe(writer);
				return Utils.CompressData(writer.ToArray());			
			}
        }

        /// <summary>
        /// Tagged layout: the class name, a field count, then one record per field. Each record
        /// holds two string keys from Utils.GetHash, an int end offset and the payload.
        /// DeserializeFieldVersionSafe uses the end offset to jump past a field, whether or not it
        /// could read it.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            //СLASSID
            bw.Write("clFacePart"); 

            // This count must equal the number of records written below, ten in all. The reader
            // performs exactly this many record reads, so a wrong count misreads what follows.
            bw.Write(10);//fields count
            
            //СЕРИАЛИЗУЕМ ПОЛЕ ID
            bw.Write(Utils.GetHash(7386793612698991512L, 8L));       
            bw.Write(Utils.GetHash("ID", "long"));
            // Backpatching: pos1 is where a placeholder for the end offset is written. After the
            // payload, pos2 is the current end. The writer seeks back to pos1, writes pos2 over
            // the placeholder and returns to pos2. For example, if the placeholder sits at offset
            // 40 and the payload ends at offset 52, the value 52 is stored at offset 40, and the
            // next record starts at 52.
            int pos1 = bw.Position;
            bw.Write(pos1);
            bw.Write(ID);
            int pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;

            //СЕРИАЛИЗУЕМ ПОЛЕ Name
            bw.Write(Utils.GetHash(5729468949885841673L, 4L));       
            bw.Write(Utils.GetHash("Name", "string"));
            pos1 = bw.Position;
            bw.Write(pos1);
            bw.Write(Name);
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;

            //СЕРИАЛИЗУЕМ ПОЛЕ PreviewImage
            bw.Write(Utils.GetHash(6954450626135936104L, 1604174268362115508L));       
            bw.Write(Utils.GetHash("PreviewImage", "stImage"));
            pos1 = bw.Position;
            bw.Write(pos1);
			// Nested content is written inside the record, so the record's end offset covers the
			// whole nested body, and skipping the field skips it too.
			PreviewImage.SerializeBinVersionSafe(bw);
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;

            //СЕРИАЛИЗУЕМ ПОЛЕ Pictures
            bw.Write(Utils.GetHash(5351169158619949880L, 1604174268362115508L));       
            bw.Write(Utils.GetHash("Pictures", "List<stImage>"));
            pos1 = bw.Position;
            bw.Write(pos1);
            if (Pictures == null)
                bw.Write( -1);
            else
            {
                bw.Write(Pictures.Count);  
                for (int i = 0; i < Pictures.Count; i++)
                {
                    Pictures[i].SerializeBinVersionSafe(bw); 
                }
            }
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;

            //СЕРИАЛИЗУЕМ ПОЛЕ Group
            bw.Write(Utils.GetHash(8107369553171868402L, 3855971504962005847L));       
            bw.Write(Utils.GetHash("Group", "clFaceGroup"));
            pos1 = bw.Position;
            bw.Write(pos1);
            // Same link codes as SerializeBin, but a first-seen object is written with its own
            // SerializeBinVersionSafe, matching what the Group reader in ReadField expects.
            if (Group == null)
                bw.Write((int)-1);
            else
            {
                if (Group.Static_ObjectID != 0)
                {
                    bw.Write((int)-2);
                    bw.Write(Group.Static_ObjectID);
                }
                else
                {
                    int tmpObjID = Group.HashID;
                    bw.Write(tmpObjID);
                    if (!bw.ContainSavedObject(tmpObjID))
                    {
                        bw.AddToSaveObject(tmpObjID);
						Group.SerializeBinVersionSafe(bw);
                    }
                }
            }
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;

            //СЕРИАЛИЗУЕМ ПОЛЕ Subgroup
            bw.Write(Utils.GetHash(7530933181913380160L, 2252714418105572405L));       
            bw.Write(Utils.GetHash("Subgroup", "clFaceSubgroup"));
            pos1 = bw.Position;
            bw.Write(pos1);
            if (Subgroup == null)
                bw.Write((int)-1);
            else
            {
                if (Subgroup.Static_ObjectID != 0)
                {
                    bw.Write((int)-2);
                    bw.Write(Subgroup.Static_ObjectID);
                }
                else
                {
                    int tmpObjID = Subgroup.HashID;
                    bw.Write(tmpObjID);
                    if (!bw.ContainSavedObject(tmpObjID))
                    {
                        bw.AddToSaveObject(tmpObjID);
						Subgroup.SerializeBinVersionSafe(bw);
                    }
                }
            }
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;

            //СЕРИАЛИЗУЕМ ПОЛЕ Gender
            bw.Write(Utils.GetHash(397206991486149908L, 8179155949651958877L));       
            bw.Write(Utils.GetHash("Gender", "clGender"));
            pos1 = bw.Position;
            bw.Write(pos1);
            if (Gender == null)
                bw.Write((int)-1);
            else
            {
                if (Gender.Static_ObjectID != 0)
                {
                    bw.Write((int)-2);
                    bw.Write(Gender.Static_ObjectID);
                }
                else
                {
                    int tmpObjID = Gender.HashID;
                    bw.Write(tmpObjID);
                    if (!bw.ContainSavedObject(tmpObjID))
                    {
                        bw.AddToSaveObject(tmpObjID);
						Gender.SerializeBinVersionSafe(bw);
                    }
                }
            }
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;

            //СЕРИАЛИЗУЕМ ПОЛЕ Possibility
            bw.Write(Utils.GetHash(1856373271771976706L, 1L));       
            bw.Write(Utils.GetHash("Possibility", "int"));
            pos1 = bw.Position;
            bw.Write(pos1);
            bw.Write(Possibility);
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;

            //СЕРИАЛИЗУЕМ ПОЛЕ FemalePossChange
            bw.Write(Utils.GetHash(8197441548883428720L, 1L));       
            bw.Write(Utils.GetHash("FemalePossChange", "int"));
            pos1 = bw.Position;
            bw.Write(pos1);
            bw.Write(FemalePossChange);
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;

            //СЕРИАЛИЗУЕМ ПОЛЕ RestrictedParts
            bw.Write(Utils.GetHash(559336579908503376L, 7638995191707756206L));       
            bw.Write(Utils.GetHash("RestrictedParts", "List<clFacePart>"));
            pos1 = bw.Position;
            bw.Write(pos1);
            if (RestrictedParts == null)
                bw.Write( -1);
            else
            {
                bw.Write(RestrictedParts.Count);  
                for (int i = 0; i < RestrictedParts.Count; i++)
                {
                    if (RestrictedParts[i] == null)
                        bw.Write((int)-1);
                    else
                    {
                        if (RestrictedParts[i].Static_ObjectID != 0)
                        {
                            bw.Write((int)-2);
                            bw.Write(RestrictedParts[i].Static_ObjectID);
                        }
                        else
                        {
                            int tmpObjID = RestrictedParts[i].HashID;
                            bw.Write(tmpObjID);
                            if (!bw.ContainSavedObject(tmpObjID))
                            {
                                bw.AddToSaveObject(tmpObjID);
								RestrictedParts[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                }
            }
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;

		}

        /// <summary>
        /// A missing file leaves the object unchanged and reports nothing; the Zip variant below
        /// behaves the same way.
        /// </summary>
        public void DeserializeFromBinFile(string fileName)
        {
    		if (System.IO.File.Exists(fileName))
            	DeserializeBin(System.IO.File.ReadAllBytes(fileName));
        }
        
        public void DeserializeFromBinFileZip(string fileName)
        {
    		if (System.IO.File.Exists(fileName))
    	    	DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
        }

        /// <summary>
        /// The leading ReadString discards the class name written by SerializeBin, so the field
        /// reads start at ID.
        /// </summary>
        public void DeserializeBin(byte[] data)
        {
            using (GBufferReader reader = new GBufferReader(data))
            {
                reader.ReadString();
                DeserializeBin(reader);
            }
        }
        
        public void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader reader = new GBufferReader(Utils.DecompressData(data)))
            {
                reader.ReadString();
                DeserializeBin(reader);
            }
        }

        /// <summary>
        /// Reads the untagged layout written by SerializeBin, in the same field order. Linked
        /// objects that are not shared are read with DeserializeBin, matching what the
        /// writer emitted for them.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {

            int id;
            int size;

            ID = br.ReadInt64(); 

            Name = br.ReadString(); 

            PreviewImage = stImage.DeserializeObject(br); 

            size = br.ReadInt32();  
            if (size == -1)
                Pictures = null;
            else
            {
                Pictures = new List<stImage>();
                for (int i = 0; i < size; i++)
                {
                    Pictures.Add(stImage.DeserializeObject(br)); 
                }
            }

            // Link codes mirror SerializeBin. -1 means null and -2 means a static ID. Any other
            // token is either already in the reader's table or followed by a class name and the
            // object's body.
            id = br.ReadInt32();
            if (id == -1)
                Group = null;
            else
            {
                if (id == -2)
                {
                    long id_obj = br.ReadInt64();
                    if (id_obj != 0 && ClassCreator.StaticObjects.ContainsKey(id_obj))
                       Group = (clFaceGroup)ClassCreator.StaticObjects[id_obj];
                    else
                        Group = null;
                }
                else
                {
                    if (br.ContainReadObject(id))
                        Group = (clFaceGroup)br.GetReadObject(id);
                    else
                    {
                        Group = ClassCreator.Create(br.ReadString()) as clFaceGroup;
                        if (Group != null)
                        {
                            // Registered before DeserializeBin, so a nested link back to this
                            // Group resolves to the same instance instead of building another.
                            br.AddToReadObject(id, Group);
                            Group.DeserializeBin(br);
                        }
                    }
                }
            }

            id = br.ReadInt32();
            if (id == -1)
                Subgroup = null;
            else
            {
                if (id == -2)
                {
                    long id_obj = br.ReadInt64();
                    if (id_obj != 0 && ClassCreator.StaticObjects.ContainsKey(id_obj))
                       Subgroup = (clFaceSubgroup)ClassCreator.StaticObjects[id_obj];
                    else
                        Subgroup = null;
                }
                else
                {
                    if (br.ContainReadObject(id))
                        Subgroup = (clFaceSubgroup)br.GetReadObject(id);
                    else
                    {
                        Subgroup = ClassCreator.Create(br.ReadString()) as clFaceSubgroup;
                        if (Subgroup != null)
                        {
                            br.AddToReadObject(id, Subgroup);
                            Subgroup.DeserializeBin(br);
                        }
                    }
                }
            }

            id = br.ReadInt32();
            if (id == -1)
                Gender = null;
            else
            {
                if (id == -2)
                {
                    long id_obj = br.ReadInt64();
                    if (id_obj != 0 && ClassCreator.StaticObjects.ContainsKey(id_obj))
                       Gender = (clGender)ClassCreator.StaticObjects[id_obj];
                    else
                        Gender = null;
                }
                else
                {
                    if (br.ContainReadObject(id))
                        Gender = (clGender)br.GetReadObject(id);
                    else
                    {
                        Gender = ClassCreator.Create(br.ReadString()) as clGender;
                        if (Gender != null)
                        {
                            br.AddToReadObject(id, Gender);
                            Gender.DeserializeBin(br);
                        }
                    }
                }
            }

            Possibility = br.ReadInt32(); 

            FemalePossChange = br.ReadInt32(); 

            // One link code per element. Null elements and static IDs that do not resolve are
            // added as null, keeping every position.
            size = br.ReadInt32();  
            if (size == -1)
                RestrictedParts = null;
            else
            {
                RestrictedParts = new List<clFacePart>();
                for (int i = 0; i < size; i++)
                {
                    id = br.ReadInt32(); 
                    if (id == -1)
                        RestrictedParts.Add((clFacePart)null);
                    else
                    if (id == -2)
                    {
                        long id_obj = br.ReadInt64();
                        if (id_obj != 0 && ClassCreator.StaticObjects.ContainsKey(id_obj))
                           RestrictedParts.Add((clFacePart)ClassCreator.StaticObjects[id_obj]);
                        else
                            RestrictedParts.Add((clFacePart)null);
                    }
                    else
                    {
                        if (br.ContainReadObject(id))
                            RestrictedParts.Add((clFacePart)br.GetReadObject(id));
                        else
                        {
                            clFacePart RestrictedParts_val = ClassCreator.Create(br.ReadString()) as clFacePart;
                            if (RestrictedParts_val != null)
                            {
                                br.AddToReadObject(id, RestrictedParts_val);
                                RestrictedParts_val.DeserializeBin(br);
                            }
                            RestrictedParts.Add(RestrictedParts_val);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Static helpers that return a new instance instead of loading into an existing one. The
        /// byte[] form skips the class name itself; the reader form expects the name already
        /// consumed.
        /// </summary>
        public static clFacePart DeserializeObject(byte[] data)
        {
            using (GBufferReader reader = new GBufferReader(data))
            {
                reader.ReadString();
                return DeserializeObject(reader);
            }
        }

        public static clFacePart DeserializeObject(GBufferReader br)
        {
            clFacePart obj = new clFacePart();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Expects the reader to be just past the class name. Any exception is caught, its message
        /// is passed to Error.AddError, and false is returned. Fields read before the failure keep
        /// their new values, and the rest keep whatever they held.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool retValue = true;

            try
            {
                // count is the field count stored by the writer; each iteration consumes exactly
                // one field record.
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                retValue = false;
                Error.AddError(ex.Message);
            }

            return retValue;
        }

        /// <summary>
        /// Reads one record header written by SerializeBinVersionSafe: the first key, the
        /// name-and-type key and the end offset. The reader function is looked up by the first key,
        /// then by the name-and-type key, with an error logged when the first lookup fails. If
        /// neither key is known, the payload is left unread.
        /// </summary>
        void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string ClassID = br.ReadString();
            string hashName = br.ReadString();
            int next = br.ReadInt32();
            if (ReadField.ContainsKey(ClassID))
            {
                ReadField[ClassID].Invoke(br, this);
                // Seeking to next after the reader function sets the position from the record's
                // stored end, whatever the function consumed. Each record's offset alone decides
                // where the next record starts.
                br.Position = next;
            }
            else
            {
        		Error.AddError("DeserializeBinVersionSafe: HashID clFacePart." + hashName + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashName))
                {
                    ReadField[hashName].Invoke(br, this);
                    br.Position = next;
                }
                else
                {
            		Error.AddError("DeserializeBinVersionSafe: HashName clFacePart." + hashName + " not found. Goto next field.");
                    br.Position = next;
                }
            }
        }

		
        /// <summary>
        /// A missing file leaves the object unchanged. The Zip variant decompresses the whole file
        /// before reading.
        /// </summary>
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
    		if (System.IO.File.Exists(fileName))
    	    	DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName))); 
        }
        
        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
    		if (System.IO.File.Exists(fileName))
    	    	DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName)); 
        }

        /// <summary>
        /// Skips the class name, then reads the tagged records. The bool result of the reader
        /// overload is dropped, so failures show only through Error.AddError.
        /// </summary>
        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader reader = new GBufferReader(data))
            {
                reader.ReadString();
                DeserializeBinVersionSafe(reader);
            }
        }
        
        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader reader = new GBufferReader(Utils.DecompressData(data)))
            {
                reader.ReadString();
                DeserializeBinVersionSafe(reader);
            }
        }

        /// <summary>
        /// Returns a new instance even when reading fails, since the failure flag from
        /// DeserializeBinVersionSafe is not passed on. Problems appear only through Error.AddError.
        /// </summary>
        public static clFacePart DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader reader = new GBufferReader(data))
            {
                reader.ReadString();
                return DeserializeObjectVersionSafe(reader);
            }
        }

        public static clFacePart DeserializeObjectVersionSafe(GBufferReader br)
        {
            clFacePart obj = new clFacePart();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        /// <summary>
        /// Adds to pc the number of items Save will write, so progress reported while saving can
        /// reach the maximum. Counting mirrors Save step by step: one unit each for the object
        /// header and its end item, one per non-default scalar, header plus count plus end for a
        /// list, and one for each link written as a reference. For example, a part with an ID, a
        /// Name, an empty Pictures list, no links and a null RestrictedParts counts 1 + 1 + 1 + 3 +
        /// 1, plus whatever PreviewImage adds.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
      
            pc.MaxValue++;

            if (ID != 0)
                pc.IncMax(1);
      
            if (Name != "")
                pc.IncMax(1);


                PreviewImage.CalcMaxSize(pc);
      
            if (Pictures != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);//Pictures.Count

                for (int i = 0; i < Pictures.Count; i++)
                {
                    Pictures[i].CalcMaxSize(pc);
                }
                pc.IncMax(1);
            }

            if (Group != null)
            {
                // A static link counts one item, a first-seen object counts its whole body by
                // recursion, and a repeat counts one item. These match the three forms Save
                // writes. pc.ObjSet records which objects have been counted in this pass.
                if (Group.clFaceGroup_ObjectID != 0)
                    pc.IncMax(1);
                else
                    if (!pc.ObjSet.Contains(Group.GetHashCode()))
                    {
                        pc.ObjSet.Add(Group.GetHashCode());
                        Group.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);

            }

            if (Subgroup != null)
            {
                if (Subgroup.clFaceSubgroup_ObjectID != 0)
                    pc.IncMax(1);
                else
                    if (!pc.ObjSet.Contains(Subgroup.GetHashCode()))
                    {
                        pc.ObjSet.Add(Subgroup.GetHashCode());
                        Subgroup.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);

            }

            if (Gender != null)
            {
                if (Gender.clGender_ObjectID != 0)
                    pc.IncMax(1);
                else
                    if (!pc.ObjSet.Contains(Gender.GetHashCode()))
                    {
                        pc.ObjSet.Add(Gender.GetHashCode());
                        Gender.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);

            }

            if (Possibility != 0)
                pc.IncMax(1);
      
            if (FemalePossChange != 0)
                pc.IncMax(1);
      
            if (RestrictedParts != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);//RestrictedParts.Count

                for (int i = 0; i < RestrictedParts.Count; i++)
                {
                // A null element counts one item, for the "null" placeholder Save writes in its
                // position.
                if (RestrictedParts[i] != null)
                {
                    if (RestrictedParts[i].clFacePart_ObjectID != 0)
                        pc.IncMax(1);
                    else
                        if (!pc.ObjSet.Contains(RestrictedParts[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(RestrictedParts[i].GetHashCode());
                            RestrictedParts[i].CalcMaxSize(pc);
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
        /// When a progress object is given, the maximum is computed first so the saver can report
        /// against it. The whole text is built in memory through FileStringSaver and written in one
        /// call, replacing any existing file.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                this.CalcMaxSize(prg);

            byte[] res = null;

            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The root is written under the name "clFacePart" with the class's ID string and
                // its GetHashCode cast to uint. Load can then parse the hash with uint.TryParse
                // even when GetHashCode is negative; for example, -1 is written as 4294967295.
                Save(fs, "clFacePart", "6A0329A75AA866AE", ((uint)this.GetHashCode()).ToString());
                res = fs.ToArray();
            }

            System.IO.File.WriteAllBytes(fileName, res);

        }

        /// <summary>
        /// Produces the same items, but the saver is constructed with the file name, and no byte
        /// array is built here.
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                this.CalcMaxSize(prg);

            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clFacePart", "6A0329A75AA866AE", ((uint)this.GetHashCode()).ToString());
            }        
        }

        /// <summary>
        /// Writes this object as a sequence of FSItem records: an 'O' header, 'P' items for values,
        /// nested 'O'...'E' blocks for lists and linked objects, and a closing 'E'. Load dispatches
        /// on FieldID, so each FieldID and ClassID string here must match a case in Load. An empty
        /// objID gives a header without FieldID or ClassID, which is how list elements are written.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            //Save fields
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "6A0329A75AA866AE", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            //Save field ID
      
            if (ID != 0)
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "668329A7620C3B98", Value = this.ID.ToString() });
      

            //Save field Name
      
            if (!String.IsNullOrEmpty(Name))
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "String", FieldID = "4F8329A765937109", Value = this.Name.ToString() });
      

            //serialize PreviewImage
                this.PreviewImage.Save(fs, "PreviewImage" , "60832BFF8AD34C68", ((uint)this.PreviewImage.GetHashCode()).ToString()); 
      
            //Save Pictures
      
            if (Pictures != null)
            {
                // List block: an 'O' header, a 'P' Count item, each element as its own block, and
                // an 'E' carrying the list's FieldID. Load uses that final item to find where the
                // list ends.
                fs.Write(new FSItem('O') { Name = "Pictures", FieldType = "Class", ClassID = "16432BFF6F8BC9B4", FieldID = "4A432BFF80916B38", ListType = "List", Hash = ((uint)this.Pictures.GetHashCode()).ToString() });

                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = this.Pictures.Count.ToString() });

                for (int i = 0; i < Pictures.Count; i++)
                {
                    
                    stImage tmpItem = Pictures[i];
                    
                    tmpItem.Save(fs, "Pictures["+i+"]", "", ((uint)Pictures[i].GetHashCode()).ToString());
                }

                fs.Write(new FSItem('E') { Name = "Pictures", FieldID = "4A432BFF80916B38" });
            }
            

            //Save ObjectLinkField Group

      
            if (Group != null)
            {
                // Three link forms. A static object is a single 'P' item with StaticID. The first
                // time an object is met in fs.ObjSet, its full block is written with its hash.
                // Later meetings write a 'P' item with only the hash, which Load resolves from
                // objects it has already built.
                if (Group.clFaceGroup_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "Group", ClassID = "358329A76949EB57", FieldType = "Class", FieldID = "708329A767A06AF2", StaticID = this.Group.clFaceGroup_ObjectID.ToString() });
                    
                else
                    if (!fs.ObjSet.Contains(Group.GetHashCode()))
                    {
                        // The hash is recorded before the nested Save, so if Group's block leads
                        // back to Group, it is written as a hash reference instead of a second
                        // full block.
                        fs.ObjSet.Add(Group.GetHashCode());
                        Group.Save(fs, "Group", "708329A767A06AF2", ((uint)this.Group.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Group", Hash = ((uint)this.Group.GetHashCode()).ToString(), ClassID = "358329A76949EB57", FieldType = "Class", FieldID = "708329A767A06AF2" });
                    

            }

            

            //Save ObjectLinkField Subgroup

      
            if (Subgroup != null)
            {
                if (Subgroup.clFaceSubgroup_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "Subgroup", ClassID = "1F433FD3EF955C35", FieldType = "Class", FieldID = "68833FD40F263540", StaticID = this.Subgroup.clFaceSubgroup_ObjectID.ToString() });
                    
                else
                    if (!fs.ObjSet.Contains(Subgroup.GetHashCode()))
                    {
                        fs.ObjSet.Add(Subgroup.GetHashCode());
                        Subgroup.Save(fs, "Subgroup", "68833FD40F263540", ((uint)this.Subgroup.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Subgroup", Hash = ((uint)this.Subgroup.GetHashCode()).ToString(), ClassID = "1F433FD3EF955C35", FieldType = "Class", FieldID = "68833FD40F263540" });
                    

            }

            

            //Save ObjectLinkField Gender

      
            if (Gender != null)
            {
                if (Gender.clGender_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "Gender", ClassID = "718233004D871C5D", FieldType = "Class", FieldID = "058329A77DD56514", StaticID = this.Gender.clGender_ObjectID.ToString() });
                    
                else
                    if (!fs.ObjSet.Contains(Gender.GetHashCode()))
                    {
                        fs.ObjSet.Add(Gender.GetHashCode());
                        Gender.Save(fs, "Gender", "058329A77DD56514", ((uint)this.Gender.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Gender", Hash = ((uint)this.Gender.GetHashCode()).ToString(), ClassID = "718233004D871C5D", FieldType = "Class", FieldID = "058329A77DD56514" });
                    

            }

            

            //Save field Possibility
      
            if (Possibility != 0)
                fs.Write(new FSItem('P') { Name = "Possibility", FieldType = "Int", FieldID = "19C329A7BA7F9402", Value = this.Possibility.ToString() });
      

            //Save field FemalePossChange
      
            if (FemalePossChange != 0)
                fs.Write(new FSItem('P') { Name = "FemalePossChange", FieldType = "Int", FieldID = "71C329A824398570", Value = this.FemalePossChange.ToString() });
      
            //Save RestrictedParts
      
            if (RestrictedParts != null)
            {
                fs.Write(new FSItem('O') { Name = "RestrictedParts", FieldType = "Class", ClassID = "6A0329A75AA866AE", FieldID = "07C329A7EB540750", ListType = "List", Hash = ((uint)this.RestrictedParts.GetHashCode()).ToString() });

                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = this.RestrictedParts.Count.ToString() });

                for (int i = 0; i < RestrictedParts.Count; i++)
                {
                    if (RestrictedParts[i] != null)
                    {
                        // A static element is written with only its name and StaticID. Load reads
                        // list elements by position and does not check their FieldID.
                        if (RestrictedParts[i].clFacePart_ObjectID != 0)
                            fs.Write(new FSItem('P') { Name = "RestrictedParts["+i+"]", StaticID = this.RestrictedParts[i].clFacePart_ObjectID.ToString() });
                        else
                            if (!fs.ObjSet.Contains(RestrictedParts[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(RestrictedParts[i].GetHashCode());
                                RestrictedParts[i].Save(fs, "RestrictedParts["+i+"]", "", ((uint)this.RestrictedParts[i].GetHashCode()).ToString());
                            }
                            else
                                fs.Write(new FSItem('P') { Name = "RestrictedParts["+i+"]", Hash = ((uint)this.RestrictedParts[i].GetHashCode()).ToString() });
                    }
                    else
                    {   
                        // A null element still takes its position as a 'P' item with no StaticID
                        // or Hash, and Load turns it back into a null entry.
                        fs.Write(new FSItem('P') { Name = "RestrictedParts["+i+"]", Value = "null" }); 
                    }
                    
                }
                fs.Write(new FSItem('E') { Name = "RestrictedParts", FieldID = "07C329A7EB540750" });
            }
            



            //Закрываем объект
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// A missing file means nothing is read and the object is unchanged. Load hands the loader
        /// the file's bytes; LoadStr hands it the file name.
        /// </summary>
        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
                {
                    Load(fs);
                }
            }
        }

        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }

        /// <summary>
        /// Reads items until the first 'E' at this level, which is this object's own end item, or
        /// until the end of the file. Items are matched by FieldID, and an item whose FieldID has
        /// no case is ignored. Fields that never appear keep their current values, so loading into
        /// a used object merges instead of replacing.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fsi = sr.Read();

                if (fsi.Mode == 'E')
                    break;
                else
                switch (fsi.FieldID)
                {
                    case "668329A7620C3B98":
                    {
                        FSItem l_fsi = fsi;
                        // When the item's type matches, the value is taken from it directly.
                        // Otherwise the loop below reads and discards items until it meets the 'E'
                        // with this FieldID or reaches the end of the file; every case uses this
                        // pattern.
                        if (fsi.FieldType == "Long")
                        {
                            if ((l_fsi.Mode == 'E') && (l_fsi.FieldID == "668329A7620C3B98"))
                                break;
                            
                            this.ID = (Int64)(l_fsi.AsLong());
                            break;
                        }
                        while ((l_fsi.Mode != 'E') || ((l_fsi.Mode == 'E') && (l_fsi.FieldID != "668329A7620C3B98")))
                        {
                            l_fsi = sr.Read();
                            if ((l_fsi.Mode == 'E') && (l_fsi.FieldID == "668329A7620C3B98"))
                                break;
                            if (sr.EndFile)
                                break;
                        }

                        break;
                    }
                    case "4F8329A765937109":
                    {
                        FSItem l_fsi = fsi;
                        if (fsi.FieldType == "String")
                        {
                            if ((l_fsi.Mode == 'E') && (l_fsi.FieldID == "4F8329A765937109"))
                                break;
                            
                            this.Name = (string)(l_fsi.AsString());
                            break;
                        }
                        while ((l_fsi.Mode != 'E') || ((l_fsi.Mode == 'E') && (l_fsi.FieldID != "4F8329A765937109")))
                        {
                            l_fsi = sr.Read();
                            if ((l_fsi.Mode == 'E') && (l_fsi.FieldID == "4F8329A765937109"))
                                break;
                            if (sr.EndFile)
                                break;
                        }

                        break;
                    }
                    case "60832BFF8AD34C68":
                    {
                        FSItem l_fsi = fsi;
                        if ((fsi.FieldType == "Class") && (fsi.ClassID == "16432BFF6F8BC9B4"))
                        {
                            if ((l_fsi.Mode == 'E') && (l_fsi.FieldID == "60832BFF8AD34C68"))
                                break;
                            
                            // stImage(sr) takes the image's own items from the loader, continuing
                            // after the header just read.
                            this.PreviewImage = new stImage(sr);
                            break;
                        }
                        while ((l_fsi.Mode != 'E') || ((l_fsi.Mode == 'E') && (l_fsi.FieldID != "60832BFF8AD34C68")))
                        {
                            l_fsi = sr.Read();
                            if ((l_fsi.Mode == 'E') && (l_fsi.FieldID == "60832BFF8AD34C68"))
                                break;
                            if (sr.EndFile)
                                break;
                        }

                        break;
                    }
                    case "4A432BFF80916B38":
                    {
                        FSItem l_fsi = fsi;
                        if ((fsi.ListType == "List") && (fsi.FieldType == "Class") && (fsi.ClassID == "16432BFF6F8BC9B4"))
                        {
                            // The item after the list header is the Count item. A value that does
                            // not parse leaves l_count at 0 and gives an empty list, and the skip
                            // loop below then discards the elements. The list is pre-sized with
                            // l_count default entries and filled by index.
                            l_fsi = sr.Read();
                            int l_count;
                            int.TryParse(l_fsi.Value, out l_count);
                            
                            this.Pictures = new List<stImage>(new stImage[l_count]);
                            for (int l_i = 0; l_i < l_count; l_i++)
                            {
                                l_fsi = sr.Read();
                                // An early 'E' for the list means fewer elements were stored than
                                // the count says; the remaining slots keep their defaults.
                                if ((l_fsi.Mode == 'E') && (l_fsi.FieldID == "4A432BFF80916B38"))
                                    break;
                                this.Pictures[l_i] = new stImage(sr);
                            }
                            // After a full loop the last item read is an element header, not the
                            // list's end. Control then falls into the skip loop, which consumes
                            // the list's 'E' item.
                            if ((l_fsi.Mode == 'E') && (l_fsi.FieldID == "4A432BFF80916B38"))
                                break;
                        }
                        while ((l_fsi.Mode != 'E') || ((l_fsi.Mode == 'E') && (l_fsi.FieldID != "4A432BFF80916B38")))
                        {
                            l_fsi = sr.Read();
                            if ((l_fsi.Mode == 'E') && (l_fsi.FieldID == "4A432BFF80916B38"))
                                break;
                            if (sr.EndFile)
                                break;
                        }

                        break;
                    }
                    case "708329A767A06AF2":
                    {
                        FSItem l_fsi = fsi;
                        if ((fsi.FieldType == "Class") && (fsi.ClassID == "358329A76949EB57"))
                        {
                            if ((l_fsi.Mode == 'E') && (l_fsi.FieldID == "708329A767A06AF2"))
                                break;
                            
                            // Resolution order: first a non-zero StaticID found in
                            // ClassCreator.StaticObjects, then a non-zero hash already known to
                            // the loader. Failing both, and only for an 'O' block, a new
                            // clFaceGroup is loaded from the items that follow. A 'P' item that
                            // matches neither table leaves Group null.
                            long l_objID = 0;
                            uint l_objHash = 0;
                            clFaceGroup clFaceGroup_val = null;

                            if (!string.IsNullOrEmpty(l_fsi.StaticID) && (l_fsi.StaticID != "0"))
                                long.TryParse(l_fsi.StaticID, out l_objID);	

                            if ((l_objID != 0) && ClassCreator.StaticObjects.ContainsKey(l_objID))
                                clFaceGroup_val = (clFaceGroup)ClassCreator.StaticObjects[l_objID];
                            else
                            {
                                if (!string.IsNullOrEmpty(l_fsi.Hash) && (l_fsi.Hash != "0"))
                                    uint.TryParse(l_fsi.Hash, out l_objHash);	

                                if ((l_objHash != 0) && sr.Exists(l_objHash))
                                    clFaceGroup_val = (clFaceGroup)sr.Objects[l_objHash];
                                else
                                    if (l_fsi.Mode != 'P')
                                    {
                                        clFaceGroup_val = new clFaceGroup();

                                        // The new object is registered under its hash before Load,
                                        // so later hash-only references to it, including ones
                                        // inside its own block, resolve to this instance. A hash
                                        // of 0 is not registered.
                                        if (l_objHash != 0)
                                            sr.Objects[l_objHash] = (object)clFaceGroup_val;

                                        clFaceGroup_val.Load(sr);
                                    }
                                    
                            }
                            
                            // Group is assigned even when nothing resolved, so an unresolvable
                            // link replaces the previous value with null.
                            this.Group = clFaceGroup_val;
                            break;
                        }
                        while ((l_fsi.Mode != 'E') || ((l_fsi.Mode == 'E') && (l_fsi.FieldID != "708329A767A06AF2")))
                        {
                            l_fsi = sr.Read();
                            if ((l_fsi.Mode == 'E') && (l_fsi.FieldID == "708329A767A06AF2"))
                                break;
                            if (sr.EndFile)
                                break;
                        }

                        break;
                    }
                    // Subgroup follows the same resolution order as Group, with its own FieldID
                    // and ClassID strings and clFaceSubgroup as the type built.
                    case "68833FD40F263540":
                    {
                        FSItem l_fsi = fsi;
                        if ((fsi.FieldType == "Class") && (fsi.ClassID == "1F433FD3EF955C35"))
                        {
                            if ((l_fsi.Mode == 'E') && (l_fsi.FieldID == "68833FD40F263540"))
                                break;
                            
                            long l_objID = 0;
                            uint l_objHash = 0;
                            clFaceSubgroup clFaceSubgroup_val = null;

                            if (!string.IsNullOrEmpty(l_fsi.StaticID) && (l_fsi.StaticID != "0"))
                                long.TryParse(l_fsi.StaticID, out l_objID);	

                            if ((l_objID != 0) && ClassCreator.StaticObjects.ContainsKey(l_objID))
                                clFaceSubgroup_val = (clFaceSubgroup)ClassCreator.StaticObjects[l_objID];
                            else
                            {
                                if (!string.IsNullOrEmpty(l_fsi.Hash) && (l_fsi.Hash != "0"))
                                    uint.TryParse(l_fsi.Hash, out l_objHash);	

                                if ((l_objHash != 0) && sr.Exists(l_objHash))
                                    clFaceSubgroup_val = (clFaceSubgroup)sr.Objects[l_objHash];
                                else
                                    if (l_fsi.Mode != 'P')
                                    {
                                        clFaceSubgroup_val = new clFaceSubgroup();

                                        if (l_objHash != 0)
                                            sr.Objects[l_objHash] = (object)clFaceSubgroup_val;

                                        clFaceSubgroup_val.Load(sr);
                                    }
                                    
                            }
                            
                            this.Subgroup = clFaceSubgroup_val;
                            break;
                        }
                        while ((l_fsi.Mode != 'E') || ((l_fsi.Mode == 'E') && (l_fsi.FieldID != "68833FD40F263540")))
                        {
                            l_fsi = sr.Read();
                            if ((l_fsi.Mode == 'E') && (l_fsi.FieldID == "68833FD40F263540"))
                                break;
                            if (sr.EndFile)
                                break;
                        }

                        break;
                    }
                    // Gender follows the same resolution order as Group, with its own FieldID and
                    // ClassID strings and clGender as the type built.
                    case "058329A77DD56514":
                    {
                        FSItem l_fsi = fsi;
                        if ((fsi.FieldType == "Class") && (fsi.ClassID == "718233004D871C5D"))
                        {
                            if ((l_fsi.Mode == 'E') && (l_fsi.FieldID == "058329A77DD56514"))
                                break;
                            
                            long l_objID = 0;
                            uint l_objHash = 0;
                            clGender clGender_val = null;

                            if (!string.IsNullOrEmpty(l_fsi.StaticID) && (l_fsi.StaticID != "0"))
                                long.TryParse(l_fsi.StaticID, out l_objID);	

                            if ((l_objID != 0) && ClassCreator.StaticObjects.ContainsKey(l_objID))
                                clGender_val = (clGender)ClassCreator.StaticObjects[l_objID];
                            else
                            {
                                if (!string.IsNullOrEmpty(l_fsi.Hash) && (l_fsi.Hash != "0"))
                                    uint.TryParse(l_fsi.Hash, out l_objHash);	

                                if ((l_objHash != 0) && sr.Exists(l_objHash))
                                    clGender_val = (clGender)sr.Objects[l_objHash];
                                else
                                    if (l_fsi.Mode != 'P')
                                    {
                                        clGender_val = new clGender();

                                        if (l_objHash != 0)
                                            sr.Objects[l_objHash] = (object)clGender_val;

                                        clGender_val.Load(sr);
                                    }
                                    
                            }
                            
                            this.Gender = clGender_val;
                            break;
                        }
                        while ((l_fsi.Mode != 'E') || ((l_fsi.Mode == 'E') && (l_fsi.FieldID != "058329A77DD56514")))
                        {
                            l_fsi = sr.Read();
                            if ((l_fsi.Mode == 'E') && (l_fsi.FieldID == "058329A77DD56514"))
                                break;
                            if (sr.EndFile)
                                break;
                        }

                        break;
                    }
                    case "19C329A7BA7F9402":
                    {
                        FSItem l_fsi = fsi;
                        if (fsi.FieldType == "Int")
                        {
                            if ((l_fsi.Mode == 'E') && (l_fsi.FieldID == "19C329A7BA7F9402"))
                                break;
                            
                            this.Possibility = (int)(l_fsi.AsInt());
                            break;
                        }
                        while ((l_fsi.Mode != 'E') || ((l_fsi.Mode == 'E') && (l_fsi.FieldID != "19C329A7BA7F9402")))
                        {
                            l_fsi = sr.Read();
                            if ((l_fsi.Mode == 'E') && (l_fsi.FieldID == "19C329A7BA7F9402"))
                                break;
                            if (sr.EndFile)
                                break;
                        }

                        break;
                    }
                    case "71C329A824398570":
                    {
                        FSItem l_fsi = fsi;
                        if (fsi.FieldType == "Int")
                        {
                            if ((l_fsi.Mode == 'E') && (l_fsi.FieldID == "71C329A824398570"))
                                break;
                            
                            this.FemalePossChange = (int)(l_fsi.AsInt());
                            break;
                        }
                        while ((l_fsi.Mode != 'E') || ((l_fsi.Mode == 'E') && (l_fsi.FieldID != "71C329A824398570")))
                        {
                            l_fsi = sr.Read();
                            if ((l_fsi.Mode == 'E') && (l_fsi.FieldID == "71C329A824398570"))
                                break;
                            if (sr.EndFile)
                                break;
                        }

                        break;
                    }
                    case "07C329A7EB540750":
                    {
                        FSItem l_fsi = fsi;
                        if ((fsi.ListType == "List") && (fsi.FieldType == "Class") && (fsi.ClassID == "6A0329A75AA866AE"))
                        {
                            l_fsi = sr.Read();
                            int l_count;
                            int.TryParse(l_fsi.Value, out l_count);
                            
                            // Elements are read by position with the same resolution order as
                            // Group. An element that resolves to nothing, including the "null"
                            // placeholder item, stays null in its slot.
                            this.RestrictedParts = new List<clFacePart>(new clFacePart[l_count]);
                            for (int l_i = 0; l_i < l_count; l_i++)
                            {
                                l_fsi = sr.Read();
                                if ((l_fsi.Mode == 'E') && (l_fsi.FieldID == "07C329A7EB540750"))
                                    break;
                                long l_objID = 0;
                                uint l_objHash = 0;
                                clFacePart clFacePart_val = null;

                                if (!string.IsNullOrEmpty(l_fsi.StaticID) && (l_fsi.StaticID != "0"))
                                    long.TryParse(l_fsi.StaticID, out l_objID);	

                                if ((l_objID != 0) && ClassCreator.StaticObjects.ContainsKey(l_objID))
                                    clFacePart_val = (clFacePart)ClassCreator.StaticObjects[l_objID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(l_fsi.Hash) && (l_fsi.Hash != "0"))
                                        uint.TryParse(l_fsi.Hash, out l_objHash);	

                                    if ((l_objHash != 0) && sr.Exists(l_objHash))
                                        clFacePart_val = (clFacePart)sr.Objects[l_objHash];
                                    else
                                        if (l_fsi.Mode != 'P')
                                        {
                                            clFacePart_val = new clFacePart();

                                            if (l_objHash != 0)
                                                sr.Objects[l_objHash] = (object)clFacePart_val;

                                            clFacePart_val.Load(sr);
                                        }
                                        
                                }
                                
                                this.RestrictedParts[l_i] = clFacePart_val;

                            }
                            if ((l_fsi.Mode == 'E') && (l_fsi.FieldID == "07C329A7EB540750"))
                                break;
                        }
                        while ((l_fsi.Mode != 'E') || ((l_fsi.Mode == 'E') && (l_fsi.FieldID != "07C329A7EB540750")))
                        {
                            l_fsi = sr.Read();
                            if ((l_fsi.Mode == 'E') && (l_fsi.FieldID == "07C329A7EB540750"))
                                break;
                            if (sr.EndFile)
                                break;
                        }

                        break;
                    }


                }
            }

         }

        /// <summary>
        /// Parses the text, takes the child named "clFacePart" under the root, and applies it only
        /// if it has fields. The root is freed in the finally block whether or not applying throws;
        /// exceptions still reach the caller.
        /// </summary>
        public void LoadMod(string data)
        {
            using(GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("clFacePart");
                    try
                    {
                        if ((ri != null) && (ri.Fields != null) && (ri.Fields.Count > 0))
                        {
                            this.LoadMod(ri);
                        }
                    }
                    catch (Exception e)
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
        /// Patches this object in place: only keys present in the item are applied, and everything
        /// else keeps its value. Scalars are overwritten, and PreviewImage is patched through its
        /// own LoadMod.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;

            Int64 objID; 


            if (sr.Exists("ID"))
                this.ID = sr.ReadInt64("ID");

            if (sr.Exists("Name"))
                this.Name = sr.ReadString("Name");

            if (sr.Exists("PreviewImage"))
                this.PreviewImage.LoadMod(sr.ReadObject("PreviewImage"));

            if (sr.Exists("Group"))
            {
                ReadItem riChild = sr.ReadObject("Group");
                if (riChild != null)
                {
                    // A ValueID replaces the link with the object registered under that ID in
                    // ClassCreator.AllStaticObjects; an ID of 0 or an unregistered ID leaves the
                    // link as it was. Without a ValueID, the item's contents are applied to the
                    // currently linked object itself, changing it for every part that shares it.
                    // Subgroup and Gender follow the same steps.
                    if (riChild.Exists("ValueID"))
                    {
                        objID = riChild.ReadInt64("ValueID");
                        if ((objID != 0) && ClassCreator.AllStaticObjects.ContainsKey(objID))
                            this.Group = (clFaceGroup)ClassCreator.AllStaticObjects[objID];
                    }
                    else
                        this.Group.LoadMod(riChild);
                }
            }

            if (sr.Exists("Subgroup"))
            {
                ReadItem riChild = sr.ReadObject("Subgroup");
                if (riChild != null)
                {
                    if (riChild.Exists("ValueID"))
                    {
                        objID = riChild.ReadInt64("ValueID");
                        if ((objID != 0) && ClassCreator.AllStaticObjects.ContainsKey(objID))
                            this.Subgroup = (clFaceSubgroup)ClassCreator.AllStaticObjects[objID];
                    }
                    else
                        this.Subgroup.LoadMod(riChild);
                }
            }

            if (sr.Exists("Gender"))
            {
                ReadItem riChild = sr.ReadObject("Gender");
                if (riChild != null)
                {
                    if (riChild.Exists("ValueID"))
                    {
                        objID = riChild.ReadInt64("ValueID");
                        if ((objID != 0) && ClassCreator.AllStaticObjects.ContainsKey(objID))
                            this.Gender = (clGender)ClassCreator.AllStaticObjects[objID];
                    }
                    else
                        this.Gender.LoadMod(riChild);
                }
            }

            if (sr.Exists("Possibility"))
                this.Possibility = sr.ReadInt32("Possibility");

            if (sr.Exists("FemalePossChange"))
                this.FemalePossChange = sr.ReadInt32("FemalePossChange");

            // Each child entry is matched to an existing element by StaticObjectID. A match is
            // patched in place. Otherwise a new part is created, patched, appended and registered
            // under that ID. Entries without a non-zero StaticObjectID are ignored.
            ReadItem riChildRestrictedParts = sr.ReadObject("RestrictedParts");
            if (riChildRestrictedParts != null)
            {
                foreach(var riChildRestrictedParts_Item in riChildRestrictedParts.Fields)
                {
                    Int64 listStaticObjectID = 0; 
                        if (riChildRestrictedParts_Item.Value.Exists("StaticObjectID"))
                            listStaticObjectID = riChildRestrictedParts_Item.Value.ReadInt64("StaticObjectID"); 

                    if (listStaticObjectID != 0)
                    {
                        clFacePart tmpItem = null;
                        // Null elements in RestrictedParts are skipped.
                        if (this.RestrictedParts != null)
                        foreach (clFacePart RestrictedParts_Item in this.RestrictedParts)
                            if (RestrictedParts_Item != null && RestrictedParts_Item.Static_ObjectID == listStaticObjectID)
                            {
                                tmpItem = RestrictedParts_Item;
                                break;
                            }
                        
                        if (tmpItem != null)
                            tmpItem.LoadMod(riChildRestrictedParts_Item.Value);
                        else
                            if (sr.Exists("RestrictedParts"))
                            {
                                tmpItem = new clFacePart();
                                tmpItem.LoadMod(riChildRestrictedParts_Item.Value);
                                if (this.RestrictedParts == null)
                                    this.RestrictedParts = new List<clFacePart>();
                                this.RestrictedParts.Add(tmpItem);

                                if (riChildRestrictedParts_Item.Value.Exists("StaticObjectID"))
                                {
                                    tmpItem.clFacePart_ObjectID = riChildRestrictedParts_Item.Value.ReadInt64("StaticObjectID");
                                    // Registering in both tables makes the new part reachable from
                                    // paths that look up StaticObjects (Pack, the binary readers,
                                    // Deserialize) and from ValueID lookups, which use
                                    // AllStaticObjects.
                                    ClassCreator.StaticObjects[tmpItem.clFacePart_ObjectID] = tmpItem;
                                    ClassCreator.AllStaticObjects[tmpItem.clFacePart_ObjectID] = tmpItem;
                                }

                            }
                    }
                    
                }

            }

         }

        /// <summary>
        /// Same wrapper as LoadMod(string): it finds the "clFacePart" child, applies it through
        /// InitMod(ReadItem), and frees the root in the finally block.
        /// </summary>
        public void InitMod(string data)
        {
            using(GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("clFacePart");
                    try
                    {
                        if ((ri != null) && (ri.Fields != null) && (ri.Fields.Count > 0))
                        {
                            this.InitMod(ri);
                        }
                    }
                    catch (Exception e)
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
        /// Narrower than LoadMod: it only relinks Group, Subgroup and Gender by ValueID and passes
        /// matching child entries to existing restricted parts. No scalar is changed, no linked
        /// object is patched, and no part is added.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;

            Int64 objID; 


            if (sr.Exists("Group"))
            {
                ReadItem riChild = sr.ReadObject("Group");
                if (riChild != null)
                if (riChild.Exists("ValueID"))
                {
                    objID = riChild.ReadInt64("ValueID");
                    if ((objID != 0) && ClassCreator.AllStaticObjects.ContainsKey(objID))
                        this.Group = (clFaceGroup)ClassCreator.AllStaticObjects[objID];
                }
            }
            

            if (sr.Exists("Subgroup"))
            {
                ReadItem riChild = sr.ReadObject("Subgroup");
                if (riChild != null)
                if (riChild.Exists("ValueID"))
                {
                    objID = riChild.ReadInt64("ValueID");
                    if ((objID != 0) && ClassCreator.AllStaticObjects.ContainsKey(objID))
                        this.Subgroup = (clFaceSubgroup)ClassCreator.AllStaticObjects[objID];
                }
            }
            

            if (sr.Exists("Gender"))
            {
                ReadItem riChild = sr.ReadObject("Gender");
                if (riChild != null)
                if (riChild.Exists("ValueID"))
                {
                    objID = riChild.ReadInt64("ValueID");
                    if ((objID != 0) && ClassCreator.AllStaticObjects.ContainsKey(objID))
                        this.Gender = (clGender)ClassCreator.AllStaticObjects[objID];
                }
            }
            

            ReadItem riChildRestrictedParts = sr.ReadObject("RestrictedParts");
            if (riChildRestrictedParts != null)
            {
                foreach(var riChildRestrictedParts_Item in riChildRestrictedParts.Fields)
                {
                    Int64 listStaticObjectID = 0; 
                        if (riChildRestrictedParts_Item.Value.Exists("StaticObjectID"))
                            listStaticObjectID = riChildRestrictedParts_Item.Value.ReadInt64("StaticObjectID"); 

                    if (listStaticObjectID != 0)
                    {
                        clFacePart tmpItem = null;
                        foreach (clFacePart RestrictedParts_Item in this.RestrictedParts)
                            if (RestrictedParts_Item.Static_ObjectID == listStaticObjectID)
                            {
                                tmpItem = RestrictedParts_Item;
                                break;
                            }
                        
                        if (tmpItem != null)
                            tmpItem.InitMod(riChildRestrictedParts_Item.Value);
                    }
                    
                }

            }

         }

        /// <summary>
        /// An empty tag name falls back to "clFacePart"; the text comes from the writer overload
        /// below.
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "")
            tag_name = "clFacePart";
            using(GStringWriter writer = new GStringWriter())
            {
                Serialize(writer, tag_name);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Writes a tagged text object. A ClassID field comes first, and Deserialize(string)
        /// compares it with the same constant, reading nothing when they differ. Unlike Pack and
        /// Save, ID, Name and both int fields are always written, even when zero or empty.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
            tag_name = "clFacePart";
            if (sw == null)
                sw = new GStringWriter();

            sw.WriteObject(tag_name);
              
                sw.WriteField("ClassID", 7638995191707756206L);
    

                sw.WriteField("ID", ID);
    

                sw.WriteField("Name", Name);
    


                this.PreviewImage.Serialize(sw, "PreviewImage"); 
  
            if (Pictures != null)
            {
                sw.WriteObject("Pictures");
                  
                    sw.WriteField("Count", this.Pictures.Count);
    

                for (int i = 0; i < Pictures.Count; i++)
                {
                    Pictures[i].Serialize(sw, "Pictures["+i+"]"); 
                }

                sw.WriteEndObject("Pictures");
            }
  
            if (Group != null)
            {
                // Static links are written as the ID alone. Other links always get a Hash field,
                // and the body is written the first time that hash appears in sw.ObjSet.
                // Deserialize uses the hash to reuse an object it has already built.
                if (Group.clFaceGroup_ObjectID != 0)
                  
                    sw.WriteField("Group.ObjectID", this.Group.clFaceGroup_ObjectID);
                    
                else
                {
                  
                    sw.WriteField("Group.Hash", this.Group.GetHashCode());
                    if (!sw.ObjSet.Contains(Group.GetHashCode()))
                    {
                        this.Group.Serialize(sw, "Group");
                        sw.ObjSet.Add(Group.GetHashCode());
                    }
                }
            }
  
            if (Subgroup != null)
            {
                if (Subgroup.clFaceSubgroup_ObjectID != 0)
                  
                    sw.WriteField("Subgroup.ObjectID", this.Subgroup.clFaceSubgroup_ObjectID);
                    
                else
                {
                  
                    sw.WriteField("Subgroup.Hash", this.Subgroup.GetHashCode());
                    if (!sw.ObjSet.Contains(Subgroup.GetHashCode()))
                    {
                        this.Subgroup.Serialize(sw, "Subgroup");
                        sw.ObjSet.Add(Subgroup.GetHashCode());
                    }
                }
            }
  
            if (Gender != null)
            {
                if (Gender.clGender_ObjectID != 0)
                  
                    sw.WriteField("Gender.ObjectID", this.Gender.clGender_ObjectID);
                    
                else
                {
                  
                    sw.WriteField("Gender.Hash", this.Gender.GetHashCode());
                    if (!sw.ObjSet.Contains(Gender.GetHashCode()))
                    {
                        this.Gender.Serialize(sw, "Gender");
                        sw.ObjSet.Add(Gender.GetHashCode());
                    }
                }
            }
  
                sw.WriteField("Possibility", Possibility);
    

                sw.WriteField("FemalePossChange", FemalePossChange);
    
  
            if (RestrictedParts != null)
            {
                sw.WriteObject("RestrictedParts");
                  
                    sw.WriteField("Count", this.RestrictedParts.Count);
    

                for (int i = 0; i < RestrictedParts.Count; i++)
                {
                    // Null elements write nothing, but Count still includes them. Deserialize
                    // leaves those slots null in its pre-sized list.
                    if (RestrictedParts[i] != null)
                    {
                        if (RestrictedParts[i].clFacePart_ObjectID != 0)
                          
                            sw.WriteField("RestrictedParts["+i+"].ObjectID", this.RestrictedParts[i].clFacePart_ObjectID);
                            
                        else
                        {
                          
                            sw.WriteField("RestrictedParts["+i+"].Hash", this.RestrictedParts[i].GetHashCode());
                            if (!sw.ObjSet.Contains(RestrictedParts[i].GetHashCode()))
                            {
                                // The hash is recorded before the nested Serialize, so a part
                                // reached again through its own restrictions is written once and
                                // referenced by hash afterwards.
                                sw.ObjSet.Add(RestrictedParts[i].GetHashCode());
                                this.RestrictedParts[i].Serialize(sw, "RestrictedParts["+i+"]");
                            }
                        }
                    }
                }
                sw.WriteEndObject("RestrictedParts");
            }
  sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no root, or the tag is missing or has no fields. When the
        /// tag exists but its ClassID differs, a fresh default instance is returned without reading
        /// any field. isStatic is passed down to every nested Deserialize.
        /// </summary>
        public static clFacePart Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
            tag_name = "clFacePart";
            using(GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if ((ri != null) && (ri.Fields != null) && (ri.Fields.Count > 0))
                        {
                            clFacePart res = new clFacePart();
                            if  (ri.ReadInt64("ClassID") == 7638995191707756206)
                                res.Deserialize(ri, isStatic);
                            return res;
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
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
        /// Replaces the lists, the image and the links before reading, so anything absent from the
        /// item ends up empty or null instead of keeping old data. Scalars are read
        /// unconditionally, so a missing key gives whatever ReadInt64, ReadString or ReadInt32
        /// return for it.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
   
            this.PreviewImage = new stImage();
   
            this.Pictures = new System.Collections.Generic.List<stImage>();
   
            this.Group = null;
   
            this.Subgroup = null;
   
            this.Gender = null;
   
            this.RestrictedParts = new System.Collections.Generic.List<clFacePart>();
   
            if (sr != null)
            {
                int obj_hash;
                Int64 obj_id;
                ReadItem rawListItem;

                

                // With isStatic set and a StaticObjectID present, the object takes that ID and is
                // registered in AllStaticObjects unless the ID is already taken there, in which
                // case the existing registration stays.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    this.clFacePart_ObjectID = sr.ReadInt64("StaticObjectID");
                    if ((this.clFacePart_ObjectID != 0) && (!ClassCreator.AllStaticObjects.ContainsKey(this.clFacePart_ObjectID)))
                        ClassCreator.AllStaticObjects[this.clFacePart_ObjectID] = (object)this;
                    
                }
                        
      
                this.ID = sr.ReadInt64("ID");
      
                this.Name = sr.ReadString("Name");
      

                if (sr.Exists("PreviewImage"))
                {
                    this.PreviewImage = new stImage(sr.ReadObject("PreviewImage"), false);
                }
      
                rawListItem = sr.ReadObject("Pictures");
                if (rawListItem != null)
                {
                    int tmpCount = rawListItem.ReadInt32("Count");
                    this.Pictures = new System.Collections.Generic.List<stImage>(new stImage[tmpCount]);
                    for (int i = 0; i < tmpCount; i++)
                        if (rawListItem.Exists("Pictures["+i+"]"))
                        {
                            this.Pictures[i] = new stImage(rawListItem.ReadObject("Pictures["+i+"]"), false);
                        }
                }

                // Static links are looked up in ClassCreator.StaticObjects; an ID of 0 or one not
                // found there sets the link to null. Subgroup and Gender use the same steps.
                if (sr.Exists("Group.ObjectID"))
                {
                    obj_id = sr.ReadInt64("Group.ObjectID");
                    if ((obj_id != 0) && ClassCreator.StaticObjects.ContainsKey(obj_id))
                        this.Group = (clFaceGroup)ClassCreator.StaticObjects[obj_id];
                    else
                        this.Group = null;
                }
                else
                if (sr.Exists("Group") || sr.Exists("Group.Hash"))
                {
                    // A hash already in the reader's Objects table returns the instance built
                    // earlier. Otherwise a new Group is built from the nested item and then
                    // registered under its hash, so later references in the same text reuse it. A
                    // hash of 0 is not registered.
                    obj_hash = sr.ReadInt32("Group.Hash");
                    if ((obj_hash != 0) && sr.StringReader.Exists(obj_hash))
                        this.Group = (clFaceGroup)sr.StringReader.Objects[obj_hash];
                    else
                    {
                        this.Group = new clFaceGroup();
                        ReadItem listItem = sr.ReadObject("Group");
                        this.Group.Deserialize(listItem, isStatic);

                        if (obj_hash != 0)
                            sr.StringReader.Objects[obj_hash] = (object)this.Group;
                    }
                }

                if (sr.Exists("Subgroup.ObjectID"))
                {
                    obj_id = sr.ReadInt64("Subgroup.ObjectID");
                    if ((obj_id != 0) && ClassCreator.StaticObjects.ContainsKey(obj_id))
                        this.Subgroup = (clFaceSubgroup)ClassCreator.StaticObjects[obj_id];
                    else
                        this.Subgroup = null;
                }
                else
                if (sr.Exists("Subgroup") || sr.Exists("Subgroup.Hash"))
                {
                    obj_hash = sr.ReadInt32("Subgroup.Hash");
                    if ((obj_hash != 0) && sr.StringReader.Exists(obj_hash))
                        this.Subgroup = (clFaceSubgroup)sr.StringReader.Objects[obj_hash];
                    else
                    {
                        this.Subgroup = new clFaceSubgroup();
                        ReadItem listItem = sr.ReadObject("Subgroup");
                        this.Subgroup.Deserialize(listItem, isStatic);

                        if (obj_hash != 0)
                            sr.StringReader.Objects[obj_hash] = (object)this.Subgroup;
                    }
                }

                if (sr.Exists("Gender.ObjectID"))
                {
                    obj_id = sr.ReadInt64("Gender.ObjectID");
                    if ((obj_id != 0) && ClassCreator.StaticObjects.ContainsKey(obj_id))
                        this.Gender = (clGender)ClassCreator.StaticObjects[obj_id];
                    else
                        this.Gender = null;
                }
                else
                if (sr.Exists("Gender") || sr.Exists("Gender.Hash"))
                {
                    obj_hash = sr.ReadInt32("Gender.Hash");
                    if ((obj_hash != 0) && sr.StringReader.Exists(obj_hash))
                        this.Gender = (clGender)sr.StringReader.Objects[obj_hash];
                    else
                    {
                        this.Gender = new clGender();
                        ReadItem listItem = sr.ReadObject("Gender");
                        this.Gender.Deserialize(listItem, isStatic);

                        if (obj_hash != 0)
                            sr.StringReader.Objects[obj_hash] = (object)this.Gender;
                    }
                }
      
                this.Possibility = sr.ReadInt32("Possibility");
      
                this.FemalePossChange = sr.ReadInt32("FemalePossChange");
      
                rawListItem = sr.ReadObject("RestrictedParts");
                if (rawListItem != null)
                {
                    // The list is pre-sized to Count with null slots and filled by index. Each
                    // slot is checked as a static ID, then a hash reference or nested body. A slot
                    // with none of these stays null.
                    int tmpCount = rawListItem.ReadInt32("Count");
                    this.RestrictedParts = new System.Collections.Generic.List<clFacePart>(new clFacePart[tmpCount]);
                    for (int i = 0; i < tmpCount; i++)
                        if (rawListItem.Exists("RestrictedParts["+i+"].ObjectID"))
                        {
                            obj_id = rawListItem.ReadInt64("RestrictedParts["+i+"].ObjectID");
                            if ((obj_id != 0) && ClassCreator.StaticObjects.ContainsKey(obj_id))
                                this.RestrictedParts[i] = (clFacePart)ClassCreator.StaticObjects[obj_id];
                        }
                        else
                        if (rawListItem.Exists("RestrictedParts["+i+"]") || rawListItem.Exists("RestrictedParts["+i+"].Hash"))
                        {
                            obj_hash = rawListItem.ReadInt32("RestrictedParts["+i+"].Hash");
                            if ((obj_hash != 0) && rawListItem.StringReader.Exists(obj_hash))
                                this.RestrictedParts[i] = (clFacePart)rawListItem.StringReader.Objects[obj_hash];
                            else
                            {
                                this.RestrictedParts[i] = new clFacePart();
                                ReadItem listItem = rawListItem.ReadObject("RestrictedParts["+i+"]");
                                this.RestrictedParts[i].Deserialize(listItem, isStatic);

                                if (obj_hash != 0)
                                    rawListItem.StringReader.Objects[obj_hash] = (object)this.RestrictedParts[i];
                            }
                        }
                }
                        
            }
        }

    } 

	

}
