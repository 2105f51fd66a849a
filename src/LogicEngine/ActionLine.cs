/*
 * Holds one story line whose Play queues the commands of each of its abilities into game logic and
 * then defers to the base class. Most of the code moves its five stored fields (Markers, ID, the
 * Name and Description tag ids, Abilities) to and from six forms: a fixed-order binary layout, a
 * version-safe binary layout with per-field keys and skip offsets, a packed list of dictionaries,
 * a FileStringSaver/FileStringLoader item stream, GStringWriter text, and mod overlays read from
 * ReadItem trees. Across these forms, elements with a static id are resolved through
 * ClassCreator.StaticObjects, and other elements are tracked by a hash or index, so a shared
 * object is written once and read back as one instance. Version-safe reading depends on the
 * ReadField table that the static constructor fills before the type is first used.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{

    [Serializable]
    public class ActionLine : BaseStoryLine, IPackable, IClonable
    {
        /// <summary>
        /// Static hook run by the parameterless constructor with each new instance. This includes
        /// instances made by UnPack, DeserializeObject, DeserializeObjectVersionSafe and
        /// Deserialize, which all call new ActionLine() before filling any field. Copies made by
        /// the copy constructor do not run it, because that constructor chains only to base().
        /// </summary>
        public static Action<ActionLine> OnObjectCreated = null;

        // pack system
        public int Pack_Num = 0;
        /// <summary>
        /// Pack_ID holds the id of the last Pack pass that wrote this object, and Pack_Num holds
        /// the index it got in that pass's list. When Pack sees its own Pack_ID equal to the
        /// current pass id, it returns a reference built from Pack_Num instead of adding a second
        /// dictionary.
        /// </summary>
        public long Pack_ID = 0;

        // StaticObjects list
        public long ActionLine_ObjectID = 0;

        /// <summary>
        /// Each ability is asked for commands with this line as the first argument and null for the
        /// other three. The results are handed to SM.GameLogic.AddCommands in list order, and only
        /// after every ability has been visited does base.Play run and supply the returned string.
        /// </summary>
        public override string Play()
        {
            /// create commands from active abilities execute method
            foreach (Ability ability in Abilities)
            {
                SM.GameLogic.AddCommands(ability.GetCommands(this, null, null, null));
            }

            return base.Play();
        }

        public override string EditorObjectName { get; set; }
        /// <summary>
        /// A nonzero ActionLine_ObjectID that is also a key in ClassCreator.StaticObjects makes
        /// Pack emit a "ActionLine#&lt;id&gt;" reference instead of the field data. Deserialize
        /// with isStatic set is what assigns this id from text.
        /// </summary>
        public override long Static_ObjectID => ActionLine_ObjectID;

        /// <summary>
        /// Fills ReadField with one reader per stored field for DeserializeFieldVersionSafe. Each
        /// chained assignment stores the same delegate under two keys: the hash of the field's name
        /// and type strings, and a hash of a pair of numbers. A field written by
        /// SerializeBinVersionSafe can then be found by either of the two keys it carries. The
        /// runtime runs this before the type is first used, so the table is complete before any
        /// version-safe read.
        /// </summary>
        static ActionLine()
        {
            // Reads the Markers list element by element. An int count comes first, and -1 stands
            // for a null list, which is distinct from 0, an empty list. Each element starts with
            // an int tag: -1 is null; -2 is followed by a long static id, looked up in
            // StaticObjects; any other value is a hash. A hash already seen by this reader gives
            // back the same instance. Otherwise a type name, then a version-safe body, follows.
            // Example: count 3 with tags -1, then -2 and id 42, then 17 gives [null, static object
            // 42 or null, object 17].
            ReadField[Utils.GetHash("Markers", "List<StoryMarker>")] =
            ReadField[Utils.GetHash(2245054295118694655L, 655611949744305671L)] = delegate (GBufferReader br, ActionLine obj)
            {
                int ht = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                if (cnt == -1)
                {
                    obj.Markers = null;
                }
                else
                {
                    obj.Markers = new List<StoryMarker>();
                    for (int i = 0; i < cnt; i++)
                    {
                        ht = br.ReadInt32();
                        if (ht == -1)
                        {
                            obj.Markers.Add(null);
                        }
                        else if (ht == -2)
                        {
                            // A static id of zero, or one not yet registered in StaticObjects,
                            // yields a null slot. The list keeps its full length either way, so
                            // element positions stay aligned with what was written.
                            long staticID = br.ReadInt64();
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                            {
                                obj.Markers.Add((StoryMarker)ClassCreator.StaticObjects[staticID]);
                            }
                            else
                            {
                                obj.Markers.Add(null);
                            }
                        }
                        else if (br.ContainReadObject(ht))
                        {
                            // This tag's body appeared earlier in the same stream, so the stored
                            // instance is shared rather than read again. This is how one marker
                            // referenced twice comes back as one object.
                            obj.Markers.Add((StoryMarker)br.GetReadObject(ht));
                        }
                        else
                        {
                            // The type name chooses the concrete class through
                            // ClassCreator.Create. If the created object is not a StoryMarker, the
                            // "as" cast gives null and a null is added.
                            StoryMarker item = ClassCreator.Create(br.ReadString()) as StoryMarker;
                            if (item != null)
                            {
                                // The new item is registered under its hash before its body is
                                // read. Any reference to the same hash met while reading that
                                // body, or later in the stream, then resolves to this instance
                                // instead of creating a copy.
                                br.AddToReadObject(ht, item);
                                item.DeserializeBinVersionSafe(br);
                            }
                            obj.Markers.Add(item);
                        }
                    }
                }
            };
            // Scalar readers take the raw long with no count or tag in front, matching the single
            // Write(ID) in SerializeBinVersionSafe.
            ReadField[Utils.GetHash("ID", "long")] =
            ReadField[Utils.GetHash(3854986338613201393L, 8L)] = delegate (GBufferReader br, ActionLine obj)
            {
                obj.ID = br.ReadInt64();
            };
            // The field is stored under the key "Name", but the value it carries is the long tag
            // id, which goes into Name_TagID and not into a text name.
            ReadField[Utils.GetHash("Name", "long")] =
            ReadField[Utils.GetHash(8034326776488789977L, 8L)] = delegate (GBufferReader br, ActionLine obj)
            {
                obj.Name_TagID = br.ReadInt64();
            };
            ReadField[Utils.GetHash("Description", "long")] =
            ReadField[Utils.GetHash(1699941084605888104L, 8L)] = delegate (GBufferReader br, ActionLine obj)
            {
                obj.Description_TagID = br.ReadInt64();
            };
            // Same element protocol as the Markers reader: count or -1, then per element a null
            // tag, a static id, a hash seen before, or a type name followed by a version-safe
            // body. The difference is that the results are cast to Ability.
            ReadField[Utils.GetHash("Abilities", "List<Ability>")] =
            ReadField[Utils.GetHash(3321762634038170815L, 1549457072735065385L)] = delegate (GBufferReader br, ActionLine obj)
            {
                int ht = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                if (cnt == -1)
                {
                    obj.Abilities = null;
                }
                else
                {
                    obj.Abilities = new List<Ability>();
                    for (int i = 0; i < cnt; i++)
                    {
                        ht = br.ReadInt32();
                        if (ht == -1)
                        {
                            obj.Abilities.Add(null);
                        }
                        else if (ht == -2)
                        {
                            long staticID = br.ReadInt64();
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                            {
                                obj.Abilities.Add((Ability)ClassCreator.StaticObjects[staticID]);
                            }
                            else
                            {
                                obj.Abilities.Add(null);
                            }
                        }
                        else if (br.ContainReadObject(ht))
                        {
                            obj.Abilities.Add((Ability)br.GetReadObject(ht));
                        }
                        else
                        {
                            Ability item = ClassCreator.Create(br.ReadString()) as Ability;
                            if (item != null)
                            {
                                br.AddToReadObject(ht, item);
                                item.DeserializeBinVersionSafe(br);
                            }
                            obj.Abilities.Add(item);
                        }
                    }
                }
            };
        }
        //properties
        public List<Ability> Abilities = new List<Ability>();


        //constructor
        public ActionLine() : base()
        {
            // Field initialisers have already run when this body executes, so the hook sees
            // Abilities as an empty list and both pack fields as zero.
            if (OnObjectCreated != null)
            {
                OnObjectCreated(this);
            }
        }




        /// <summary>
        /// The base call always gets false for goInDeep, whatever the caller passed.
        /// GetAbilityFieldList below forwards the caller's value instead.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        //destructor
        ~ActionLine()
        {
        }

        //methods
        public void CopyFrom(ActionLine obj)
        {
            if (obj == null) return;
            // These are plain reference assignments, so afterwards both objects hold the same
            // Markers and Abilities list instances. Adding to or clearing the list through one
            // object changes it for the other.
            Markers = obj.Markers; // List<StoryMarker>
            ID = obj.ID; // long
            Abilities = obj.Abilities; // List<Ability>

        }

        //clone object
        public ActionLine(ActionLine obj) : base()
        {
            // With a null source the constructor returns early. The new object then keeps only its
            // initialiser and base state (an empty Abilities list, zero ids), and OnObjectCreated
            // is not run.
            if (obj == null) return;

            // copy
            if (obj.Markers != null)
            {
                // The copy gets a new list, but in both branches below each non-null marker is
                // added as the same instance the source holds. The two lines share marker objects
                // even though their lists are separate.
                Markers = new List<StoryMarker>();
                for (int i = 0; i < obj.Markers.Count; i++)
                {
                    if (obj.Markers[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Markers[i].Static_ObjectID))
                        {
                            Markers.Add((StoryMarker)obj.Markers[i]); // use static dinamic object
                            continue;
                        }

                        // dinamic stuff
                        Markers.Add(obj.Markers[i]);
                    }
                    else
                    {
                        Markers.Add(null);
                    }
                }
            }
            else
            {
                Markers = null;
            }

            // The ID is taken from Uin.NewUIN instead of obj.ID, while the two tag ids just below
            // are copied. A clone therefore differs from its source in ID only.
            ID = Uin.NewUIN; // long

            Name_TagID = obj.Name_TagID; // long
            Description_TagID = obj.Description_TagID; // long

            // Abilities found in StaticObjects by Static_ObjectID are shared; every other non-null
            // ability is copied through the Ability copy constructor. Example: a source of
            // [registered A, B, null] gives [A as the same instance, new Ability(B), null].
            if (obj.Abilities != null)
            {
                Abilities = new List<Ability>();
                for (int i = 0; i < obj.Abilities.Count; i++)
                {
                    if (obj.Abilities[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Abilities[i].Static_ObjectID))
                        {
                            Abilities.Add((Ability)obj.Abilities[i]); // use static dinamic object
                            continue;
                        }

                        // dinamic stuff
                        Abilities.Add(new Ability(obj.Abilities[i]));
                    }
                    else
                    {
                        Abilities.Add(null);
                    }
                }
            }
            else
            {
                Abilities = null;
            }
        }

        /// <summary>
        /// Clear empties the existing Abilities list in place rather than replacing it, so any
        /// other holder of the same list instance also sees it empty. The base class then clears
        /// its own state.
        /// </summary>
        public override void Clear()
        {
            if (Abilities != null) Abilities.Clear();
            base.Clear();
        }

        /// <summary>
        /// All three clone entry points run the copy constructor. They differ only in their
        /// declared return type: ActionLine, object, or BaseStoryLine.
        /// </summary>
        public ActionLine Clone()
        {
            return new ActionLine(this);
        }

        public object CloneObject()
        {
            return new ActionLine(this);
        }
        public BaseStoryLine CloneParent()
        {
            return new ActionLine(this);
        }




        //serialize-deserialize system
        public override List<Dictionary<string, object>> PackObject()
        {
            // DateTime.Now.Ticks serves as the pass id. Objects stamped by an earlier PackObject
            // call carry an older Pack_ID, so they are packed again in this pass instead of being
            // taken for duplicates.
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            long packID = DateTime.Now.Ticks;
            Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Returns a reference string in one of three ways. A registered static object gives
        /// "ActionLine#&lt;static id&gt;" and adds nothing. An object already packed in this pass
        /// gives "ActionLine#&lt;Pack_Num&gt;". Otherwise a new dictionary is added to packList and
        /// "ActionLine#&lt;its index&gt;" is returned, for example "ActionLine#3" when the
        /// dictionary lands at index 3.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string type_name = GetType().Name;
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return type_name + "#" + Static_ObjectID;
            }
            if (Pack_ID == packID)
            {
                return type_name + "#" + Pack_Num;
            }

            Dictionary<string, object> item = new Dictionary<string, object>();
            int index = Global.AddItem(packList, item);

            // The stamp is set before any child is packed. A child that leads back to this object
            // then gets the index reference instead of packing it again without end.
            Pack_ID = packID;
            Pack_Num = index;
            item["Pack_Num"] = index;
            if (Markers != null)
            {
                List<object> list = new List<object>();
                foreach (StoryMarker obj in Markers)
                {
                    list.Add(obj.Pack(packList, packID));
                }
                item["Markers"] = list;
            }
            // Numbers are stored as strings, and UnPack turns them back with Convert.ToInt64.
            item["ID"] = ID.ToString();
            if (Name != null)
            {
                item["Name"] = Name_TagID.ToString();
            }
            if (Description != null)
            {
                item["Description"] = Description_TagID.ToString();
            }
            if (Abilities != null)
            {
                List<object> list = new List<object>();
                foreach (Ability obj in Abilities)
                {
                    list.Add(obj.Pack(packList, packID));
                }
                item["Abilities"] = list;
            }

            return type_name + "#" + index;
        }

        /// <summary>
        /// UnPackObject expects the root dictionary at index 0 and returns null for a null or empty
        /// list or a null first entry. One objList memo is shared by the whole recursive unpack, so
        /// each index becomes at most one object.
        /// </summary>
        public static ActionLine UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return (ActionLine)UnPack(packList, 0, objList);
            }

            return null;
        }

        /// <summary>
        /// The id is split by its upper 32 bits. A nonzero upper part makes it a static id,
        /// answered from StaticObjects or with null if not registered; for example, 4294967296
        /// takes this path. Otherwise the id is an index into packList, so 5 reads packList[5], and
        /// an index at or past the list's Count gives null.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            int ind;
            Dictionary<string, object> item;
            object obj;
            if (id >> 32 != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }
            }
            else
            {
                ind = (int)id;

                // An index already turned into an object returns that same instance. This keeps
                // shared references shared and ends cycles.
                if (objList.TryGetValue(ind, out obj)) return obj;

                if (ind < packList.Count)
                {
                    item = packList[ind];
                    ActionLine obj1 = new ActionLine();
                    // The new object is recorded in objList before its fields are read. A nested
                    // reference back to this index then receives the object being filled, rather
                    // than starting a second unpack.
                    objList[ind] = obj1;
                    if (item.TryGetValue("Pack_Num", out obj))
                    {
                        // Pack_Num is restored from the dictionary, but Pack_ID is not stored, so
                        // an unpacked object starts with Pack_ID 0.
                        obj1.Pack_Num = Convert.ToInt32(obj);
                    }
                    if (item.TryGetValue("Markers", out obj))
                    {
                        // Each list entry is whatever the element's Pack returned. It is resolved
                        // by ClassCreator.UnPack with the same packList and objList. A list key
                        // missing from the dictionary leaves the field at its constructor value.
                        List<object> list = (List<object>)obj;
                        obj1.Markers = new List<StoryMarker>(list.Count);
                        foreach (object item1 in list)
                        {
                            obj1.Markers.Add((StoryMarker)ClassCreator.UnPack(item1, packList, objList));
                        }
                    }
                    if (item.TryGetValue("ID", out obj))
                    {
                        obj1.ID = Convert.ToInt64(obj);
                    }
                    if (item.TryGetValue("Name", out obj))
                    {
                        obj1.Name_TagID = Convert.ToInt64(obj);
                    }
                    if (item.TryGetValue("Description", out obj))
                    {
                        obj1.Description_TagID = Convert.ToInt64(obj);
                    }
                    if (item.TryGetValue("Abilities", out obj))
                    {
                        List<object> list = (List<object>)obj;
                        obj1.Abilities = new List<Ability>(list.Count);
                        foreach (object item1 in list)
                        {
                            obj1.Abilities.Add((Ability)ClassCreator.UnPack(item1, packList, objList));
                        }
                    }
                    return obj1;
                }
            }

            return null;
        }

        //serialize
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        /// <summary>
        /// Same bytes as SerializeToBinFile, passed through Utils.CompressData before writing. They
        /// must be read back with DeserializeFromBinFileZip.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        /// <summary>
        /// Returns uncompressed bytes, and SerializeBinZip returns them compressed.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                // DeserializeBin reads data as-is, so bytes from this method are read back by it
                // directly.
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
        /// Fixed-order layout with no field names: Markers, then ID, Name_TagID and
        /// Description_TagID, then Abilities. DeserializeBin reads the same items in the same
        /// order, so any change to this order or to an item's encoding has to be made in both
        /// methods.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("ActionLine");

            // Class Serialize stuffs 'ActionLine'
            if (Markers == null)
            {
                bw.Write((int)-1);
            }
            else
            {
                bw.Write(Markers.Count);
                for (int i = 0; i < Markers.Count; i++)
                {
                    if (Markers[i] == null)
                    {
                        bw.Write((int)-1);
                    }
                    else if (Markers[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(Markers[i].Static_ObjectID);
                    }
                    else
                    {
                        // HashID is the element's tag. Only the first element with a given HashID
                        // in this writer gets its body written; later ones write the tag alone,
                        // and the reader maps them to the same instance. Example: one marker
                        // listed twice writes [h, body] and then [h].
                        int hcnt = Markers[i].HashID;
                        bw.Write(hcnt);
                        if (!bw.ContainSavedObject(hcnt))
                        {
                            bw.AddToSaveObject(hcnt);
                            // Nested elements are written in the version-safe layout, as the
                            // readers call DeserializeBinVersionSafe on them.
                            Markers[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // The three longs are written unconditionally, zeros included, because the positional
            // reader always consumes exactly three longs at this point.
            bw.Write(ID);
            bw.Write(Name_TagID);
            bw.Write(Description_TagID);
            if (Abilities == null)
            {
                bw.Write((int)-1);
            }
            else
            {
                bw.Write(Abilities.Count);
                for (int i = 0; i < Abilities.Count; i++)
                {
                    if (Abilities[i] == null)
                    {
                        bw.Write((int)-1);
                    }
                    else if (Abilities[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(Abilities[i].Static_ObjectID);
                    }
                    else
                    {
                        int hcnt = Abilities[i].HashID;
                        bw.Write(hcnt);
                        if (!bw.ContainSavedObject(hcnt))
                        {
                            bw.AddToSaveObject(hcnt);
                            Abilities[i].SerializeBinVersionSafe(bw);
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
        /// Writes the type name, the field count, and then for each field two key strings, an int
        /// end position and the field data. For nested elements, the parent reader consumes this
        /// leading type name through ClassCreator.Create(br.ReadString()) before it calls
        /// DeserializeBinVersionSafe, which starts at the field count.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("ActionLine");

            // Class Serialize stuffs 'ActionLine'
            bw.Write((int)5); // FieldCount
            // The first key written is the one the reader looks up first in ReadField. The second
            // key is its fallback, and also the name shown in its error messages.
            bw.Write(Utils.GetHash(2245054295118694655L, 655611949744305671L)); // "Markers", "List<StoryMarker>"
            bw.Write(Utils.GetHash("Markers", "List<StoryMarker>")); // "Markers", "List<StoryMarker>"
            // A placeholder int is written at ss. Once the field data is written, the end position
            // es is written back over it, and the writer returns to es. Example: if ss is 100 and
            // the data ends at 137, the int at 100 holds 137, which a reader with no handler for
            // this field uses to jump past it.
            int ss = bw.Position;
            bw.Write(ss);
            if (Markers == null)
            {
                bw.Write((int)-1);
            }
            else
            {
                bw.Write(Markers.Count);
                for (int i = 0; i < Markers.Count; i++)
                {
                    if (Markers[i] == null)
                    {
                        bw.Write((int)-1);
                    }
                    else if (Markers[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(Markers[i].Static_ObjectID);
                    }
                    else
                    {
                        int hcnt = Markers[i].HashID;
                        bw.Write(hcnt);
                        if (!bw.ContainSavedObject(hcnt))
                        {
                            bw.AddToSaveObject(hcnt);
                            Markers[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int es = bw.Position;
            bw.Position = ss;
            bw.Write(es);
            bw.Position = es;
            bw.Write(Utils.GetHash(3854986338613201393L, 8L)); // "ID", "long"
            bw.Write(Utils.GetHash("ID", "long")); // "ID", "long"
            // Same placeholder, write and back-patch sequence as for Markers, written compactly.
            // The stored end position lets an unknown ID field be skipped.
            ss = bw.Position; bw.Write(ss);
            bw.Write(ID);
            es = bw.Position; bw.Position = ss; bw.Write(es); bw.Position = es;
            bw.Write(Utils.GetHash(8034326776488789977L, 8L)); // "Name", "long"
            bw.Write(Utils.GetHash("Name", "long")); // "Name", "long"
            ss = bw.Position; bw.Write(ss);
            bw.Write(Name_TagID);
            es = bw.Position; bw.Position = ss; bw.Write(es); bw.Position = es;
            bw.Write(Utils.GetHash(1699941084605888104L, 8L)); // "Description", "long"
            bw.Write(Utils.GetHash("Description", "long")); // "Description", "long"
            ss = bw.Position; bw.Write(ss);
            bw.Write(Description_TagID);
            es = bw.Position; bw.Position = ss; bw.Write(es); bw.Position = es;
            // Abilities uses the same element encoding as Markers: -1 for null, -2 followed by a
            // static id, or a hash tag with a body only on its first occurrence in this writer.
            bw.Write(Utils.GetHash(3321762634038170815L, 1549457072735065385L)); // "Abilities", "List<Ability>"
            bw.Write(Utils.GetHash("Abilities", "List<Ability>")); // "Abilities", "List<Ability>"
            ss = bw.Position;
            bw.Write(ss);
            if (Abilities == null)
            {
                bw.Write((int)-1);
            }
            else
            {
                bw.Write(Abilities.Count);
                for (int i = 0; i < Abilities.Count; i++)
                {
                    if (Abilities[i] == null)
                    {
                        bw.Write((int)-1);
                    }
                    else if (Abilities[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(Abilities[i].Static_ObjectID);
                    }
                    else
                    {
                        int hcnt = Abilities[i].HashID;
                        bw.Write(hcnt);
                        if (!bw.ContainSavedObject(hcnt))
                        {
                            bw.AddToSaveObject(hcnt);
                            Abilities[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // This back-patch closes the last field, and the writer's position is left at the end
            // of the data. Anything written after this object continues from there.
            es = bw.Position;
            bw.Position = ss;
            bw.Write(es);
            bw.Position = es;
        }
        //deserialize
        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file is ignored, and the object keeps its current field values.
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                DeserializeBin(br);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Reads in SerializeBin order. Markers and Abilities are replaced with new lists, or set
        /// to null on a -1 count, while nested element bodies are read with the version-safe
        /// reader, matching how SerializeBin writes them. The three longs are read with no check
        /// between them.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int ht = 0;
            int cnt = 0;

            // Class DeSerialize chucks 'ActionLine'
            // Field 'Markers':'List<StoryMarker>'
            cnt = br.ReadInt32();
            if (cnt == -1)
            {
                Markers = null;
            }
            else
            {
                Markers = new List<StoryMarker>();
                for (int i = 0; i < cnt; i++)
                {
                    ht = br.ReadInt32();
                    if (ht == -1)
                    {
                        Markers.Add(null);
                    }
                    else if (ht == -2)
                    {
                        long staticID = br.ReadInt64();
                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                        {
                            Markers.Add((StoryMarker)ClassCreator.StaticObjects[staticID]);
                        }
                        else
                        {
                            Markers.Add(null);
                        }
                    }
                    else if (br.ContainReadObject(ht))
                    {
                        Markers.Add((StoryMarker)br.GetReadObject(ht));
                    }
                    else
                    {
                        StoryMarker item = ClassCreator.Create(br.ReadString()) as StoryMarker;
                        if (item != null)
                        {
                            br.AddToReadObject(ht, item);
                            item.DeserializeBinVersionSafe(br);
                        }
                        Markers.Add(item);
                    }
                }
            }

            // Field 'ID':'long'
            ID = br.ReadInt64();
            // Field 'Name':'long'
            Name_TagID = br.ReadInt64();
            // Field 'Description':'long'
            Description_TagID = br.ReadInt64();

            // Field 'Abilities':'List<Ability>'
            cnt = br.ReadInt32();
            // Same element protocol as for Markers. A -1 count gives a null Abilities list, and 0
            // gives an empty one.
            if (cnt == -1)
            {
                Abilities = null;
            }
            else
            {
                Abilities = new List<Ability>();
                for (int i = 0; i < cnt; i++)
                {
                    ht = br.ReadInt32();
                    if (ht == -1)
                    {
                        Abilities.Add(null);
                    }
                    else if (ht == -2)
                    {
                        long staticID = br.ReadInt64();
                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                        {
                            Abilities.Add((Ability)ClassCreator.StaticObjects[staticID]);
                        }
                        else
                        {
                            Abilities.Add(null);
                        }
                    }
                    else if (br.ContainReadObject(ht))
                    {
                        Abilities.Add((Ability)br.GetReadObject(ht));
                    }
                    else
                    {
                        Ability item = ClassCreator.Create(br.ReadString()) as Ability;
                        if (item != null)
                        {
                            br.AddToReadObject(ht, item);
                            item.DeserializeBinVersionSafe(br);
                        }
                        Abilities.Add(item);
                    }
                }
            }
        }
        public static ActionLine DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Builds a fresh instance, so OnObjectCreated runs before any field is read, and then
        /// fills it from the current reader position.
        /// </summary>
        public static ActionLine DeserializeObject(GBufferReader br)
        {
            ActionLine obj = new ActionLine();
            obj.DeserializeBin(br);
            return obj;
        }



        private delegate void DReadActionLineField(GBufferReader br, ActionLine obj);
        /// <summary>
        /// One static table shared by all instances and keyed by the hash strings read from the
        /// stream. Fields are dispatched through it in whatever order the stream holds them.
        /// </summary>
        private static Dictionary<string, DReadActionLineField> ReadField = new Dictionary<string, DReadActionLineField>();
        /// <summary>
        /// Returns true when every field was read and false if anything threw. The exception
        /// message goes to Error.AddError, and any fields read before the failure keep their new
        /// values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool err = true;
            try
            {
                // The count comes from the stream instead of being fixed at five. Data with extra
                // fields loads, with the unknown ones skipped by their stored end position, and
                // fields that are absent keep their current values.
                int cnt = br.ReadInt32();
                for (int i = 0; i < cnt; i++)
                {
                    //read field
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                err = false;
                Error.AddError(ex.Message, "");
            }
            return err;
        }

        /// <summary>
        /// Reads the two key strings and the end position, then tries the first key, then the
        /// second, logging each miss. When neither key matches, the reader jumps to the stored end
        /// position. When a handler is found, the end position is not used, so each ReadField
        /// delegate has to consume exactly its field's bytes.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string ferr = br.ReadString(); //Field HashID
            string ferrName = br.ReadString(); //Field Hash
            int ffs = br.ReadInt32(); //jump for next field if error
            if (ReadField.ContainsKey(ferr))
            {
                ReadField[ferr](br, this);
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID ActionLine." + ferrName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(ferrName))
                {
                    ReadField[ferrName](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName ActionLine." + ferrName + " not found. Goto next field.", "");
                    br.Position = ffs;
                }
            }
        }

        /// <summary>
        /// The stream is decompressed first. The bool result of the version-safe read is dropped,
        /// so a failure shows up only in the Error log.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// The success flag returned by the reader overload is discarded here as well.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                DeserializeBinVersionSafe(br);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                DeserializeBinVersionSafe(br);
            }
        }
        public static ActionLine DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// The object is returned even when reading failed part way. Callers can learn of the
        /// failure only through the Error log.
        /// </summary>
        public static ActionLine DeserializeObjectVersionSafe(GBufferReader br)
        {
            ActionLine obj = new ActionLine();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }




        //save
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (Markers != null)
            {
                // Field 'Markers':'List<StoryMarker>'
                pc.IncMax(1);
                pc.IncMax(1); // Count
                for (int i = 0; i < Markers.Count; i++)
                {
                    if (Markers[i] != null)
                    {
                        // The static test uses StoryMarker_ObjectID, the same field Save checks,
                        // so the count and the written items follow the same branch.
                        if (Markers[i].StoryMarker_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            // pc.ObjSet plays the role that fs.ObjSet plays in Save. A marker with
                            // a hash code already counted adds one step for its reference item
                            // instead of its full size. Example: the same marker twice adds its
                            // full size once, then 1.
                            if (!pc.ObjSet.Contains(Markers[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Markers[i].GetHashCode());
                                Markers[i].CalcMaxSize(pc);
                            }
                            else
                            {
                                pc.IncMax(1);
                            }
                        }
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
                pc.IncMax(1);
            }
            if (ID != 0)
            {
                // Field 'ID':'long'
                pc.IncMax(1);
            }
            if (Name_TagID != 0)
            {
                // Field 'Name':'long'
                pc.IncMax(1);
            }
            if (Description_TagID != 0)
            {
                // Field 'Description':'long'
                pc.IncMax(1);
            }
            if (Abilities != null)
            {
                // Field 'Abilities':'List<Ability>'
                pc.IncMax(1);
                pc.IncMax(1); // Count
                for (int i = 0; i < Abilities.Count; i++)
                {
                    if (Abilities[i] != null)
                    {
                        // As with markers, the Ability_ObjectID test and the ObjSet check follow
                        // Save's branches exactly, so the two totals stay equal.
                        if (Abilities[i].Ability_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(Abilities[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Abilities[i].GetHashCode());
                                Abilities[i].CalcMaxSize(pc);
                            }
                            else
                            {
                                pc.IncMax(1);
                            }
                        }
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
                // This step matches the list end item that Save writes after the last ability.
                pc.IncMax(1);
            }
            pc.MaxValue++;
        }
        /// <summary>
        /// The total is computed before writing so the progress object has a maximum when saving
        /// starts. The items are built in memory and written to the file only after the saver is
        /// disposed.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            byte[] stringFile = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The root object is written under the name "ActionLine" with the class id string,
                // and its hash is GetHashCode cast to uint. That cast turns a negative hash code
                // into a large positive number.
                Save(fs, "ActionLine", "6919455A7402CE6D", ((uint)GetHashCode()).ToString());
                stringFile = fs.ToArray();
            }
            File.WriteAllBytes(fileName, stringFile);

        }
        /// <summary>
        /// Unlike Save, the saver here is constructed with the file name and writes to it directly,
        /// with no byte array built first.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "ActionLine", "6919455A7402CE6D", ((uint)GetHashCode()).ToString());
            }
        }
        /// <summary>
        /// A nonempty objID writes a full object header with type and class id, as the root call
        /// does. Nested elements are saved with objID set to "", so they get a short header holding
        /// only their name, key and hash.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "6919455A7402CE6D", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }

            /// Save Fields
            if (Markers != null)
            {
                // Field 'Markers':'List<StoryMarker>'
                fs.Write(new FSItem('O') { Name = "Markers", FieldID = "1F2808FC9203C8FF", ListType = "List", FieldType = "Class", ClassID = "091933983F02B607", Hash = ((uint)Markers.GetHashCode()).ToString() });
                // The Count item comes right after the list header, and Load reads it next to size
                // the list before any element.
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Markers.Count.ToString() });
                for (int i = 0; i < Markers.Count; i++)
                {
                    if (Markers[i] != null)
                    {
                        // An element with a static id is written as a single 'P' item carrying
                        // StaticID. Load finds it again through StaticObjects.
                        if (Markers[i].StoryMarker_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "Markers[" + i + "]", StaticID = Markers[i].StoryMarker_ObjectID.ToString() });
                        }
                        else
                        {
                            // The first element with a given hash code in this save is written as
                            // a nested object. Later ones are single 'P' items with only the Hash,
                            // which Load resolves through sr.Objects.
                            if (!fs.ObjSet.Contains(Markers[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(Markers[i].GetHashCode());
                                Markers[i].Save(fs, "Markers[" + i + "]", "", ((uint)Markers[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "Markers[" + i + "]", Hash = ((uint)Markers[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        // A null element is kept as a 'P' item with Value "null". Load keeps the
                        // slot's position and leaves it null, because the item has no static id or
                        // hash to resolve.
                        fs.Write(new FSItem('P') { Name = "Markers[" + i + "]", Value = "null" });
                    }

                }
                fs.Write(new FSItem('E') { Name = "Markers", FieldID = "1F2808FC9203C8FF" });
            }
            // A long field equal to zero writes no item at all. Load then leaves that field as it
            // was, which is zero on a new object.
            if (ID != 0)
            {
                // Field 'ID':'long'
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
            }
            if (Name_TagID != 0)
            {
                // Field 'Name':'long'
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
            }
            if (Description_TagID != 0)
            {
                // Field 'Description':'long'
                fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
            }
            if (Abilities != null)
            {
                // Field 'Abilities':'List<Ability>'
                fs.Write(new FSItem('O') { Name = "Abilities", FieldID = "2E1945842602D4BF", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529", Hash = ((uint)Abilities.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Abilities.Count.ToString() });
                for (int i = 0; i < Abilities.Count; i++)
                {
                    if (Abilities[i] != null)
                    {
                        if (Abilities[i].Ability_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", StaticID = Abilities[i].Ability_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Abilities[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(Abilities[i].GetHashCode());
                                Abilities[i].Save(fs, "Abilities[" + i + "]", "", ((uint)Abilities[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", Hash = ((uint)Abilities[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", Value = "null" });
                    }

                }
                fs.Write(new FSItem('E') { Name = "Abilities", FieldID = "2E1945842602D4BF" });
            }

            // This end item closes the object. The Load of the object reads until it meets an 'E'
            // item at its own level.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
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
        /// Reads items until an end item or the end of the file, and dispatches them by FieldID.
        /// Items whose FieldID matches none of the cases are read and passed over without effect.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fsv = sr.Read();
                if (fsv.Mode == 'E') return;
                switch (fsv.FieldID)
                {
                    case "1F2808FC9203C8FF": //Markers
                        FSItem ffs;
                        ffs = fsv;
                        // The list is filled only when the header's ListType, FieldType and
                        // ClassID all match what Save writes for Markers. Otherwise ffs stays as
                        // the header, and the skip loop below reads forward to this list's end
                        // item.
                        if (fsv.ListType == "List" && fsv.FieldType == "Class" && fsv.ClassID == "091933983F02B607")
                        {
                            ffs = sr.Read(); //Count
                            int.TryParse(ffs.Value, out int ffsCount);
                            // The list is created at full size with every slot null. Elements that
                            // are never read, whether from an early end or an unresolved
                            // reference, stay null at their index.
                            Markers = new List<StoryMarker>(new StoryMarker[ffsCount]);
                            int ffsc = 0;
                            while (ffsc < ffsCount)
                            {
                                ffs = sr.Read();
                                // An end item for this list before the count is reached stops
                                // filling early. The later test sees ffs as this end item and does
                                // not read any further.
                                if (ffs.Mode == 'E' && ffs.FieldID == "1F2808FC9203C8FF") break;
                                long ffs_StaticID = 0;
                                uint ffs_Hash = 0;
                                StoryMarker ffs_Value = null;

                                if (!string.IsNullOrEmpty(ffs.StaticID) && ffs.StaticID != "0")
                                {
                                    long.TryParse(ffs.StaticID, out ffs_StaticID);
                                }
                                // Each element is resolved in this order: a registered static id;
                                // then a hash already in sr.Objects; then, for a non-'P' item, a
                                // new object built from the nested data.
                                if (ffs_StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(ffs_StaticID))
                                {
                                    ffs_Value = (StoryMarker)ClassCreator.StaticObjects[ffs_StaticID];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(ffs.Hash) && ffs.Hash != "0")
                                    {
                                        uint.TryParse(ffs.Hash, out ffs_Hash);
                                    }
                                    if (ffs_Hash != 0 && sr.Exists(ffs_Hash))
                                    {
                                        ffs_Value = (StoryMarker)sr.Objects[ffs_Hash];
                                    }
                                    else
                                    if (ffs.Mode != 'P')
                                    {
                                        // A non-'P' item is the header of a nested object. It is
                                        // registered under its hash before its Load runs, so
                                        // references to it met inside or later in the file get
                                        // this same instance. Load then reads through to the
                                        // nested end item.
                                        ffs_Value = new StoryMarker();
                                        if (ffs_Hash != 0)
                                        {
                                            sr.Objects[ffs_Hash] = ffs_Value;
                                        }
                                        ffs_Value.Load(sr);
                                    }
                                }

                                Markers[ffsc] = ffs_Value;

                                ffsc++;
                            }
                        }


                        // This keeps the stream aligned with the next field. Unless the last item
                        // read was this list's end item, items are read and dropped until that end
                        // item appears. Example: count 2 with both elements read leaves ffs on the
                        // second element, so one more read takes the end item.
                        if (ffs.Mode != 'E' || (ffs.Mode == 'E' && ffs.FieldID != "1F2808FC9203C8FF"))
                        {
                            while (!sr.EndFile)
                            {
                                ffs = sr.Read();
                                if (ffs.Mode == 'E' && ffs.FieldID == "1F2808FC9203C8FF")
                                {
                                    break;
                                }
                            }
                        }
                        break;
                    case "357FA9A67F0609F1": //ID
                        ffs = fsv;
                        // Only an item typed "Long" is taken as a value. AsLong parses its Value
                        // into ID.
                        if (fsv.FieldType == "Long")
                        {
                            if (ffs.Mode == 'E' && ffs.FieldID == "357FA9A67F0609F1") continue;
                            ID = ffs.AsLong();
                        }
                        else
                        if (ffs.Mode != 'E' || (ffs.Mode == 'E' && ffs.FieldID != "357FA9A67F0609F1"))
                        {
                            while (!sr.EndFile)
                            {
                                ffs = sr.Read();
                                if (ffs.Mode == 'E' && ffs.FieldID == "357FA9A67F0609F1")
                                {
                                    break;
                                }
                            }
                        }
                        break;
                    case "6F7FA9A2B20607D9": //Name
                        ffs = fsv;
                        // The Name item's value goes into Name_TagID, the tag id, with the same
                        // "Long" type check as ID.
                        if (fsv.FieldType == "Long")
                        {
                            if (ffs.Mode == 'E' && ffs.FieldID == "6F7FA9A2B20607D9") continue;
                            Name_TagID = ffs.AsLong();
                        }
                        else
                        if (ffs.Mode != 'E' || (ffs.Mode == 'E' && ffs.FieldID != "6F7FA9A2B20607D9"))
                        {
                            while (!sr.EndFile)
                            {
                                ffs = sr.Read();
                                if (ffs.Mode == 'E' && ffs.FieldID == "6F7FA9A2B20607D9")
                                {
                                    break;
                                }
                            }
                        }
                        break;
                    case "17976768E706B668": //Description
                        ffs = fsv;
                        // The Description item sets Description_TagID with the same rules as Name.
                        if (fsv.FieldType == "Long")
                        {
                            if (ffs.Mode == 'E' && ffs.FieldID == "17976768E706B668") continue;
                            Description_TagID = ffs.AsLong();
                        }
                        else
                        if (ffs.Mode != 'E' || (ffs.Mode == 'E' && ffs.FieldID != "17976768E706B668"))
                        {
                            while (!sr.EndFile)
                            {
                                ffs = sr.Read();
                                if (ffs.Mode == 'E' && ffs.FieldID == "17976768E706B668")
                                {
                                    break;
                                }
                            }
                        }
                        break;
                    case "2E1945842602D4BF": //Abilities
                        ffs = fsv;
                        // Abilities is read like Markers: the header must match, there is a Count
                        // item, the list starts at full size with null slots, each element is
                        // resolved in the same order, and the stream is realigned at the list end.
                        if (fsv.ListType == "List" && fsv.FieldType == "Class" && fsv.ClassID == "1580C6FF8F171529")
                        {
                            ffs = sr.Read(); //Count
                            int.TryParse(ffs.Value, out int ffsCount);
                            Abilities = new List<Ability>(new Ability[ffsCount]);
                            int ffsc = 0;
                            while (ffsc < ffsCount)
                            {
                                ffs = sr.Read();
                                if (ffs.Mode == 'E' && ffs.FieldID == "2E1945842602D4BF") break;
                                long ffs_StaticID = 0;
                                uint ffs_Hash = 0;
                                Ability ffs_Value = null;

                                if (!string.IsNullOrEmpty(ffs.StaticID) && ffs.StaticID != "0")
                                {
                                    long.TryParse(ffs.StaticID, out ffs_StaticID);
                                }
                                if (ffs_StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(ffs_StaticID))
                                {
                                    ffs_Value = (Ability)ClassCreator.StaticObjects[ffs_StaticID];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(ffs.Hash) && ffs.Hash != "0")
                                    {
                                        uint.TryParse(ffs.Hash, out ffs_Hash);
                                    }
                                    if (ffs_Hash != 0 && sr.Exists(ffs_Hash))
                                    {
                                        ffs_Value = (Ability)sr.Objects[ffs_Hash];
                                    }
                                    else
                                    if (ffs.Mode != 'P')
                                    {
                                        // New abilities are registered under their hash before
                                        // Load, as markers are, so repeated hashes later in the
                                        // file map to this one instance.
                                        ffs_Value = new Ability();
                                        if (ffs_Hash != 0)
                                        {
                                            sr.Objects[ffs_Hash] = ffs_Value;
                                        }
                                        ffs_Value.Load(sr);
                                    }
                                }

                                Abilities[ffsc] = ffs_Value;

                                ffsc++;
                            }
                        }


                        // Same realignment as for Markers: items are dropped until the Abilities
                        // end item has been read.
                        if (ffs.Mode != 'E' || (ffs.Mode == 'E' && ffs.FieldID != "2E1945842602D4BF"))
                        {
                            while (!sr.EndFile)
                            {
                                ffs = sr.Read();
                                if (ffs.Mode == 'E' && ffs.FieldID == "2E1945842602D4BF")
                                {
                                    break;
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Parses the text, takes the "ActionLine" object from its root, and applies it only when
        /// that object has at least one field. The root is freed in finally, so it is released even
        /// if the overlay throws.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("ActionLine");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            LoadMod(ri);
                        }
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Applies a mod as an overlay, in which only data present in the mod changes this object.
        /// Each list entry is matched by its nonzero StaticObjectID against the Static_ObjectID of
        /// existing elements; entries with no id or a zero id are ignored.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            // Markers "List<StoryMarker>", "List"
            ReadItem ff = null;
            ff = sr.ReadObject("Markers");
            if (ff != null)
            {
                foreach (var val in ff.Fields)
                {
                    //objs
                    long ffStaticObjectID = 0;
                    if (val.Value.Exists("StaticObjectID"))
                    {
                        ffStaticObjectID = val.Value.ReadInt64("StaticObjectID");
                    }
                    if (ffStaticObjectID != 0)
                    {
                        StoryMarker ffObj = null;
                        foreach (StoryMarker ffval in Markers)
                        {
                            if (ffval.Static_ObjectID == ffStaticObjectID)
                            {
                                ffObj = ffval;
                                break;
                            }
                        }
                        // An existing element with the same static id is patched in place through
                        // its own LoadMod. No new element is added, and the element's position in
                        // the list is unchanged.
                        if (ffObj != null)
                        {
                            ffObj.LoadMod(val.Value);
                        }
                        else // new obj
                        if (sr.Exists("Markers"))
                        {
                            // An element with no match is created, filled from the mod and
                            // appended at the end of the list. Its static id is set after LoadMod,
                            // so the mod's StaticObjectID is the final value, and it is entered in
                            // both StaticObjects and AllStaticObjects so that later lookups by
                            // that id find it.
                            ffObj = new StoryMarker();
                            ffObj.LoadMod(val.Value);
                            Markers.Add(ffObj);
                            if (val.Value.Exists("StaticObjectID"))
                            {
                                ffObj.StoryMarker_ObjectID = val.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[ffObj.StoryMarker_ObjectID] = ffObj;
                                ClassCreator.AllStaticObjects[ffObj.StoryMarker_ObjectID] = ffObj;
                            }
                        }
                    }

                }
            }
            // ID "long", "long"
            if (sr.Exists("ID"))
            {
                ID = sr.ReadInt64("ID");
            }
            // Name "long", "long"
            if (sr.Exists("Name"))
            {
                Name_TagID = sr.ReadInt64("Name");
            }
            // Description "long", "long"
            if (sr.Exists("Description"))
            {
                Description_TagID = sr.ReadInt64("Description");
            }
            // Abilities "List<Ability>", "List"
            ff = null;
            ff = sr.ReadObject("Abilities");
            if (ff != null)
            {
                foreach (var val in ff.Fields)
                {
                    //objs
                    long ffStaticObjectID = 0;
                    if (val.Value.Exists("StaticObjectID"))
                    {
                        ffStaticObjectID = val.Value.ReadInt64("StaticObjectID");
                    }
                    // Abilities are matched by static id just as markers are. Matches are patched
                    // in place, and unmatched entries become new registered Ability objects
                    // appended to the list.
                    if (ffStaticObjectID != 0)
                    {
                        Ability ffObj = null;
                        foreach (Ability ffval in Abilities)
                        {
                            if (ffval.Static_ObjectID == ffStaticObjectID)
                            {
                                ffObj = ffval;
                                break;
                            }
                        }
                        if (ffObj != null)
                        {
                            ffObj.LoadMod(val.Value);
                        }
                        else // new obj
                        if (sr.Exists("Abilities"))
                        {
                            ffObj = new Ability();
                            ffObj.LoadMod(val.Value);
                            Abilities.Add(ffObj);
                            if (val.Value.Exists("StaticObjectID"))
                            {
                                ffObj.Ability_ObjectID = val.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[ffObj.Ability_ObjectID] = ffObj;
                                ClassCreator.AllStaticObjects[ffObj.Ability_ObjectID] = ffObj;
                            }
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Same parsing and freeing as LoadMod(string), but the tree is passed to InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("ActionLine");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            InitMod(ri);
                        }
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Narrower than LoadMod. Only list elements that already exist and match a static id get
        /// InitMod. Nothing is appended or registered, and ID, Name and Description are left
        /// untouched.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            // Markers "List<StoryMarker>", "List"
            ReadItem ff = null;
            ff = sr.ReadObject("Markers");
            if (ff != null)
            {
                foreach (var val in ff.Fields)
                {
                    //objs
                    long ffStaticObjectID = 0;
                    if (val.Value.Exists("StaticObjectID"))
                    {
                        ffStaticObjectID = val.Value.ReadInt64("StaticObjectID");
                    }
                    if (ffStaticObjectID != 0)
                    {
                        StoryMarker ffObj = null;
                        foreach (StoryMarker ffval in Markers)
                        {
                            if (ffval.Static_ObjectID == ffStaticObjectID)
                            {
                                ffObj = ffval;
                                break;
                            }
                        }
                        if (ffObj != null)
                        {
                            ffObj.InitMod(val.Value);
                        }
                    }

                }
            }
            // Abilities "List<Ability>", "List"
            ff = null;
            ff = sr.ReadObject("Abilities");
            if (ff != null)
            {
                foreach (var val in ff.Fields)
                {
                    //objs
                    long ffStaticObjectID = 0;
                    if (val.Value.Exists("StaticObjectID"))
                    {
                        ffStaticObjectID = val.Value.ReadInt64("StaticObjectID");
                    }
                    if (ffStaticObjectID != 0)
                    {
                        Ability ffObj = null;
                        foreach (Ability ffval in Abilities)
                        {
                            if (ffval.Static_ObjectID == ffStaticObjectID)
                            {
                                ffObj = ffval;
                                break;
                            }
                        }
                        if (ffObj != null)
                        {
                            ffObj.InitMod(val.Value);
                        }
                    }

                }
            }
        }


        /// <summary>
        /// An empty tag name falls back to "ActionLine", the default that Deserialize also uses.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "ActionLine";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// Writes the object under tag_name with a ClassID field, which Deserialize compares before
        /// reading. Each list is written as a Count, then for each element either
        /// "&lt;list&gt;[i].ObjectID" for a static element, or "&lt;list&gt;[i].Hash" followed by a
        /// nested object the first time that hash is seen by this writer. Null elements write
        /// nothing.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "ActionLine";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);

            //+Class_Serialize "ActionLine"

            sw.WriteField("ClassID", 7573160503195913837L);
            if (Markers != null)
            {
                //+Field_Serialize "Markers:List<StoryMarker>"

                sw.WriteObject("Markers");
                sw.WriteField("Count", Markers.Count);
                for (int i = 0; i < Markers.Count; i++)
                {
                    if (Markers[i] != null)
                    {
                        // The static test uses StoryMarker_ObjectID, and Deserialize resolves the
                        // value it writes through StaticObjects.
                        if (Markers[i].StoryMarker_ObjectID != 0)
                        {
                            sw.WriteField("Markers[" + i + "].ObjectID", Markers[i].StoryMarker_ObjectID);
                        }
                        else
                        {
                            // The Hash field is written for every occurrence, the first included.
                            // Deserialize can then map later occurrences with the same hash to the
                            // instance it built first.
                            sw.WriteField("Markers[" + i + "].Hash", Markers[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Markers[i].GetHashCode()))
                            {
                                Markers[i].Serialize(sw, "Markers[" + i + "]");
                                sw.ObjSet.Add(Markers[i].GetHashCode());
                            }
                        }
                    }
                }

                sw.WriteEndObject("Markers");

                //-Field_Serialize
            }
            // These three fields are written even when zero, unlike in Save. Deserialize reads
            // them without an Exists check.
            sw.WriteField("ID", ID);
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("Description", Description_TagID);
            if (Abilities != null)
            {
                //+Field_Serialize "Abilities:List<Ability>"

                sw.WriteObject("Abilities");
                sw.WriteField("Count", Abilities.Count);
                for (int i = 0; i < Abilities.Count; i++)
                {
                    if (Abilities[i] != null)
                    {
                        // Abilities use Ability_ObjectID for the static test and the same hash
                        // scheme as markers.
                        if (Abilities[i].Ability_ObjectID != 0)
                        {
                            sw.WriteField("Abilities[" + i + "].ObjectID", Abilities[i].Ability_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Abilities[" + i + "].Hash", Abilities[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Abilities[i].GetHashCode()))
                            {
                                Abilities[i].Serialize(sw, "Abilities[" + i + "]");
                                sw.ObjSet.Add(Abilities[i].GetHashCode());
                            }
                        }
                    }
                }

                sw.WriteEndObject("Abilities");

                //-Field_Serialize
            }


            //-Class_Serialize

            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Returns null when the text has no root, no object under the tag, or no fields. If the
        /// ClassID field differs, a new ActionLine is still returned, but none of its fields have
        /// been read.
        /// </summary>
        public static ActionLine Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "ActionLine";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            ActionLine obj = new ActionLine();
                            if (ri.ReadInt64("ClassID") == 7573160503195913837L)
                            {
                                obj.Deserialize(ri, isStatic);
                            }
                            return obj;
                        }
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
        /// Both lists are replaced with new empty lists first, so a list missing from the text ends
        /// up empty rather than keeping older contents. With isStatic set, the StaticObjectID
        /// becomes ActionLine_ObjectID and is added to AllStaticObjects only if no object is
        /// registered there yet. It is not added to StaticObjects.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Markers = new List<StoryMarker>();
            Abilities = new List<Ability>();

            if (sr != null)
            {
                int hcnt = 0;
                long LongStaticObjectID = 0;
                ReadItem ff;

                if ((isStatic) && (sr.Exists("StaticObjectID")))
                {
                    ActionLine_ObjectID = sr.ReadInt64("StaticObjectID");
                    if ((ActionLine_ObjectID != 0) && (!ClassCreator.AllStaticObjects.ContainsKey(ActionLine_ObjectID)))
                    {
                        ClassCreator.AllStaticObjects[ActionLine_ObjectID] = this;
                    }
                }

                //+Deserialize Field 'Markers'
                ff = sr.ReadObject("Markers");
                if (ff != null)
                {
                    // The list starts at full Count size with null slots. An element with an
                    // unregistered ObjectID, or with no entry at all, stays null at its index, so
                    // indices match those that Serialize wrote.
                    int ffCount = ff.ReadInt32("Count");
                    Markers = new List<StoryMarker>(new StoryMarker[ffCount]);
                    for (int i = 0; i < ffCount; i++)
                    {
                        if (ff.Exists("Markers[" + i + "].ObjectID"))
                        {
                            LongStaticObjectID = ff.ReadInt64("Markers[" + i + "].ObjectID");
                            if (LongStaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(LongStaticObjectID))
                            {
                                Markers[i] = (StoryMarker)ClassCreator.StaticObjects[LongStaticObjectID];
                            }
                        }
                        else
                        if ((ff.Exists("Markers[" + i + "]")) || (ff.Exists("Markers[" + i + "].Hash")))
                        {
                            // A hash already in the string reader's object table gives back the
                            // same instance. Otherwise the nested object "Markers[i]" is built and
                            // then stored under its hash, so the later elements in this read that
                            // carry the same hash share it.
                            hcnt = ff.ReadInt32("Markers[" + i + "].Hash");
                            if (hcnt != 0 && ff.StringReader.Exists(hcnt))
                            {
                                Markers[i] = (StoryMarker)ff.StringReader.Objects[hcnt];
                            }
                            else
                            {
                                Markers[i] = new StoryMarker();
                                ReadItem chk = ff.ReadObject("Markers[" + i + "]");
                                Markers[i].Deserialize(chk, isStatic);
                                if (hcnt != 0)
                                {
                                    ff.StringReader.Objects[hcnt] = Markers[i];
                                }
                            }
                        }

                    }
                }

                // Unlike the list fields, the scalars are read unconditionally; there is no Exists
                // check before each ReadInt64.
                ID = sr.ReadInt64("ID");
                Name_TagID = sr.ReadInt64("Name");
                Description_TagID = sr.ReadInt64("Description");

                //+Deserialize Field 'Abilities'
                ff = sr.ReadObject("Abilities");
                if (ff != null)
                {
                    // Abilities follow the marker rules: a full-size list of null slots, static
                    // ids through StaticObjects, and hashes through the string reader's table,
                    // with each new Ability stored there after it has been built.
                    int ffCount = ff.ReadInt32("Count");
                    Abilities = new List<Ability>(new Ability[ffCount]);
                    for (int i = 0; i < ffCount; i++)
                    {
                        if (ff.Exists("Abilities[" + i + "].ObjectID"))
                        {
                            LongStaticObjectID = ff.ReadInt64("Abilities[" + i + "].ObjectID");
                            if (LongStaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(LongStaticObjectID))
                            {
                                Abilities[i] = (Ability)ClassCreator.StaticObjects[LongStaticObjectID];
                            }
                        }
                        else
                        if ((ff.Exists("Abilities[" + i + "]")) || (ff.Exists("Abilities[" + i + "].Hash")))
                        {
                            hcnt = ff.ReadInt32("Abilities[" + i + "].Hash");
                            if (hcnt != 0 && ff.StringReader.Exists(hcnt))
                            {
                                Abilities[i] = (Ability)ff.StringReader.Objects[hcnt];
                            }
                            else
                            {
                                Abilities[i] = new Ability();
                                ReadItem chk = ff.ReadObject("Abilities[" + i + "]");
                                Abilities[i].Deserialize(chk, isStatic);
                                if (hcnt != 0)
                                {
                                    ff.StringReader.Objects[hcnt] = Abilities[i];
                                }
                            }
                        }

                    }
                }
            }
        }
    }
}
