/*
 * Holds an ordered list of candidate story lines and picks the first one whose validity check
 * passes, falling back to the last candidate. It also carries a list of markers and three long
 * values: ID, a name tag id and a description tag id. Most of the code writes that state out and
 * reads it back in five formats: a packed list of dictionaries, a positional binary stream, a
 * field-tagged binary stream that can skip unknown fields, a record file handled by
 * FileStringSaver and FileStringLoader, and a text form handled by GStringWriter and
 * GStringReader. Text-based mod overlays can also update elements that carry static ids. The
 * writers emit a list element either as a reference to an object registered by static id in
 * ClassCreator.StaticObjects, or inline once per write, with later occurrences of the same
 * instance written as a reference that the reader maps back to one shared object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace LogicEngine
{
    /// <summary>
    /// Static_ObjectID is backed by LineChooser_ObjectID. When that id is nonzero and registered in
    /// ClassCreator.StaticObjects, Pack emits only a reference to this object instead of its
    /// content.
    /// </summary>
    public class LineChooser : BaseStoryLine, IPackable, IClonable
    {
        /// <summary>
        /// Raised by the parameterless constructor with the new instance, so it also fires for
        /// objects built by UnPack, DeserializeObject, DeserializeObjectVersionSafe and
        /// Deserialize(string). The copy constructor does not raise it.
        /// </summary>
        public static Action<LineChooser> OnObjectCreated;
        /// <summary>
        /// The index this object received in the pack list during the pass named by Pack_ID. A
        /// second visit in the same pass returns a reference to this index instead of packing the
        /// object again.
        /// </summary>
        public int Pack_Num;
        /// <summary>
        /// Id of the last pack pass that visited this object; Pack compares it with the current
        /// pass id to detect repeat visits.
        /// </summary>
        public long Pack_ID;
        /// <summary>
        /// Returns the first candidate whose IsValid is true; if none passes, it returns the last
        /// candidate even though that one failed. With candidates A (invalid), B (valid), C (valid)
        /// it returns B; with all three invalid it returns C.
        /// </summary>
        public BaseStoryLine GetLine()
        {
            foreach (var line in LinesToChoose)
            {
                if (line.IsValid())
                    return line;
            }
            
            // At least one candidate is required here: with an empty list the index is -1 and the
            // list indexer throws, and a null list already fails in the foreach above.
            return LinesToChoose[LinesToChoose.Count -1];
        }
				/// <summary>
				/// Static id of this object; zero means it is not registered as a shared static
				/// object. Deserialize sets it when isStatic is true and the text carries a
				/// StaticObjectID field.
				/// </summary>
				public long LineChooser_ObjectID;
        public override string EditorObjectName { get; set; }
        public override long Static_ObjectID { get { return LineChooser_ObjectID; } }
        /// <summary>
        /// Candidates in priority order for GetLine. Copying from a null list or reading a -1 count
        /// makes it null, which is why the writers check for null before iterating.
        /// </summary>
        public List<BaseStoryLine> LinesToChoose = new List<BaseStoryLine>();
        public LineChooser()
        {
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }
        /// <summary>
        /// Forwards false for goInDeep to the base whatever the caller passed, while
        /// GetAbilityFieldList below forwards the caller's value unchanged.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }
        ~LineChooser()
        {}
        /// <summary>
        /// Shallow copy onto this object: Markers and LinesToChoose become the same list instances
        /// as obj's, so later edits to either object's lists show up in both. ID is copied, not
        /// regenerated. A null obj leaves this object unchanged.
        /// </summary>
        public void CopyFrom(LineChooser obj)
        {
            if (obj == null)
                return;
            this.Markers = obj.Markers;
            this.ID = obj.ID;
            this.LinesToChoose = obj.LinesToChoose;
        }
        /// <summary>
        /// Copy constructor behind all three clone methods. It builds new lists that hold the same
        /// element references as obj, takes a fresh ID and copies the two tag ids. It does not copy
        /// LineChooser_ObjectID or EditorObjectName and does not raise OnObjectCreated. With a null
        /// obj the fields keep their initial values, so LinesToChoose is the empty list from its
        /// initializer.
        /// </summary>
        public LineChooser(LineChooser obj)
        {
            if (obj == null)
                return;
            if (obj.Markers != null)
            {
                // A null source list stays null in the copy. Null entries are kept in place so
                // each index matches the source.
                Markers = new List<StoryMarker>();
                for (int i = 0; i < obj.Markers.Count; i++)
                {
                    if (obj.Markers[i] != null)
                    {
                        // Both branches add the source element itself, so elements, static or not,
                        // are shared with the source rather than cloned.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Markers[i].Static_ObjectID))
                            Markers.Add(obj.Markers[i]);
                        else
                            Markers.Add(obj.Markers[i]);
                
                    }
                    else
                        Markers.Add(null);
                }
            }
            else
                Markers = null;
            // The copy gets a new ID from Uin.NewUIN instead of the source's.
            ID = Uin.NewUIN;
            this.Name_TagID = obj.Name_TagID;
            this.Description_TagID = obj.Description_TagID;
            // Copied with the same rules as Markers: a null list stays null, null entries keep
            // their index, and elements are shared, not cloned.
            if (obj.LinesToChoose != null)
            {
                LinesToChoose = new List<BaseStoryLine>();
                for (int i = 0; i < obj.LinesToChoose.Count; i++)
                {
                    if (obj.LinesToChoose[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.LinesToChoose[i].Static_ObjectID))
                            LinesToChoose.Add(obj.LinesToChoose[i]);
                        else
                            LinesToChoose.Add(obj.LinesToChoose[i]);
                
                    }
                    else
                        LinesToChoose.Add(null);
                }
            }
            else
                LinesToChoose = null;
        }
        /// <summary>
        /// Empties LinesToChoose in place, which also empties it for any object sharing that list
        /// instance (for example after CopyFrom), then lets the base clear its own state.
        /// </summary>
        public override void Clear()
        {
            if (LinesToChoose != null)
                LinesToChoose.Clear();
            base.Clear();
        }
        /// <summary>
        /// Clone, CloneObject and CloneParent differ only in return type; each returns a new object
        /// from the copy constructor.
        /// </summary>
        public LineChooser Clone()
        {
            return new LineChooser(this);
        }
        public object CloneObject()
        {
            return new LineChooser(this);
        }
        public BaseStoryLine CloneParent()
        {
            return new LineChooser(this);
        }
        #region Pack
        /// <summary>
        /// Packs this object and everything reachable from it into a fresh list, adding this object
        /// first. DateTime.Now.Ticks is the pass id, so Pack_ID values left over from earlier
        /// passes do not match and each object is packed anew.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            long packID = DateTime.Now.Ticks;
            this.Pack(packList, packID);
            return packList;
        }
        /// <summary>
        /// Adds this object's dictionary to packList and returns a reference string of the form
        /// "LineChooser#n". Containers store these strings in place of the object, and
        /// ClassCreator.UnPack turns them back into objects.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            var typeName = this.GetType().Name;
            // A registered static object is never inlined: the caller gets "LineChooser#" followed
            // by the static id, and packList is left unchanged.
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                return typeName + "#" + Static_ObjectID;
            // A second visit in the same pass, through a shared or cyclic reference, returns the
            // index already assigned, for example "LineChooser#3", without adding a second entry.
            if (Pack_ID == packID)
                return typeName + "#" + Pack_Num;
            Dictionary<string, object> packObj = new Dictionary<string, object>();
            // The entry is added, and Pack_ID and Pack_Num are set, before the child lists are
            // packed. A child that points back at this object during the same pass therefore gets
            // the index reference above instead of recursing without end.
            int idx = Global.AddItem(packList, packObj);
            Pack_ID = packID;
            Pack_Num = idx;
            // Stored so that UnPack can restore Pack_Num on the rebuilt object.
            packObj["Pack_Num"] = idx;
            if (Markers != null)
            {
                List<object> list = new List<object>();
                // Each marker packs itself into the same packList under the same pass id, and its
                // returned reference string becomes the list entry.
                foreach (var field in Markers)
                    list.Add(field.Pack(packList, packID));
                packObj["Markers"] = list;
            }
            // The id and tag ids are stored as strings; UnPack turns them back into numbers with
            // Convert.ToInt64.
            packObj["ID"] = ID.ToString();
            // Whether to write is decided by the base Name and Description properties, but the
            // stored values are the tag ids. When a property is null its key is absent, and UnPack
            // then leaves that tag id at its default.
            if (Name != null)
                packObj["Name"] = Name_TagID.ToString();
            if (Description != null)
                packObj["Description"] = Description_TagID.ToString();
            if (LinesToChoose != null)
            {
                List<object> list = new List<object>();
                // Each line is packed the same way as the markers, so shared lines resolve to one
                // index within the pass.
                foreach (var field in LinesToChoose)
                    list.Add(field.Pack(packList, packID));
                packObj["LinesToChoose"] = list;
            }
            return typeName + "#" + idx;
        }
        /// <summary>
        /// Expects the root object at index 0. A fresh objList is used on every call, so shared
        /// instances stay shared only within one unpack. A null, empty or null-rooted list gives
        /// null.
        /// </summary>
        public static LineChooser UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return UnPack(packList, 0L, objList) as LineChooser;
            }
            return null;
        }
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            // Ids with any of the upper 32 bits set are static ids and are looked up in
            // ClassCreator.StaticObjects; smaller ids are indexes into packList. For example, id 3
            // reads packList[3], while 1L << 32 is a static lookup. An unregistered static id or
            // an index past the end gives null.
            if (id >> 32 != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
            }
            else
            {
                int key = (int)id;
                object val;
                // An index already rebuilt in this unpack returns the same instance, which keeps
                // shared and cyclic references intact.
                if (objList.TryGetValue(key, out val))
                    return val;
                if (key < packList.Count)
                {
                    var pack = packList[key];
                    LineChooser obj = new LineChooser();
                    // The new object is registered in objList before its fields are read, so
                    // nested entries that refer back to this index get this same instance.
                    objList[key] = obj;
                    if (pack.TryGetValue("Pack_Num", out val))
                        obj.Pack_Num = Convert.ToInt32(val);
                    if (pack.TryGetValue("Markers", out val))
                    {
                        var list = val as List<object>;
                        // Each stored entry is decoded by ClassCreator.UnPack with the shared
                        // objList. The as-cast leaves null wherever the result is not a
                        // StoryMarker.
                        obj.Markers = new List<StoryMarker>(list.Count);
                        foreach (var field in list)
                            obj.Markers.Add(ClassCreator.UnPack(field, packList, objList) as StoryMarker);
                    }
                    if (pack.TryGetValue("ID", out val))
                        obj.ID = Convert.ToInt64(val);
                    if (pack.TryGetValue("Name", out val))
                        obj.Name_TagID = Convert.ToInt64(val);
                    if (pack.TryGetValue("Description", out val))
                        obj.Description_TagID = Convert.ToInt64(val);
                    if (pack.TryGetValue("LinesToChoose", out val))
                    {
                        var list = val as List<object>;
                        // Lines are rebuilt the same way; elements that do not decode to a
                        // BaseStoryLine become null entries.
                        obj.LinesToChoose = new List<BaseStoryLine>(list.Count);
                        foreach (var field in list)
                            obj.LinesToChoose.Add(ClassCreator.UnPack(field, packList, objList) as BaseStoryLine);
                    }
                    return obj;
                }
            }
            return null;
        }
        #endregion

        #region Serializer
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        /// <summary>
        /// The Zip variants only pass the finished bytes through Utils.CompressData, and the
        /// matching readers call Utils.DecompressData before parsing.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        /// <summary>
        /// All byte-array and file forms go through SerializeBin(GBufferWriter); the array is taken
        /// before the writer is disposed.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        public override byte[] SerializeBinZip()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Positional binary layout: type name, Markers list, ID, Name_TagID, Description_TagID,
        /// LinesToChoose list, with no field tags. DeserializeBin(GBufferReader) reads the same
        /// sequence in the same order, so any added, removed or reordered field here needs the
        /// identical change there, or the two get out of step.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // The type name is written first. DeserializeBin(byte[]) and DeserializeObject read
            // and discard it, while a container's reader uses it to create the right class through
            // ClassCreator.Create.
            bw.Write("LineChooser");
            if (Markers == null)
                bw.Write((Int32)(-1));
            else
            {
                bw.Write(Markers.Count);
                for (int i = 0; i < Markers.Count; i++)
                {
                    // Element tags: -1 for null, -2 followed by the element's 64-bit static id,
                    // otherwise the element's HashID.
                    if (Markers[i] == null)
                        bw.Write((Int32)(-1));
                    else
                    if (Markers[i].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(Markers[i].Static_ObjectID);
                    }
                    else
                    {
                        // An inline element's content follows its HashID only the first time this
                        // writer sees that hash. Later occurrences write the hash alone, and the
                        // reader maps it back to the instance it already built.
                        int hash = Markers[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Markers[i].SerializeBin(bw);
                        }
                    }
                }
            }
            // The three long values are written unconditionally, unlike the record format, which
            // skips zeros.
            bw.Write(ID);
            bw.Write(Name_TagID);
            bw.Write(Description_TagID);
            // LinesToChoose uses the same count and element tags as Markers, with the nested
            // content written by each line's own SerializeBin.
            if (LinesToChoose == null)
                bw.Write((Int32)(-1));
            else
            {
                bw.Write(LinesToChoose.Count);
                for (int i = 0; i < LinesToChoose.Count; i++)
                {
                    if (LinesToChoose[i] == null)
                        bw.Write((Int32)(-1));
                    else
                    if (LinesToChoose[i].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(LinesToChoose[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = LinesToChoose[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            LinesToChoose[i].SerializeBin(bw);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The file variants write the bytes of SerializeBinVersionSafe, compressed with
        /// Utils.CompressData in the Zip case.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        /// <summary>
        /// Same wrapper pattern as SerializeBin, but the content is the field-tagged layout from
        /// SerializeBinVersionSafe(GBufferWriter).
        /// </summary>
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
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Field-tagged layout: type name, field count, then for each field an id key, a name key,
        /// an end-position slot and the data. The reader looks fields up by key, so fields can be
        /// reordered, dropped or added between writer and reader without breaking the others.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("LineChooser");
            // Field count read by DeserializeBinVersionSafe. It must equal the number of field
            // blocks written below (Markers, ID, Name, Description, LinesToChoose), or the reader
            // stops early or reads past this object.
            bw.Write(5);
            // Each field begins with two lookup keys: one from a pair of fixed numbers and one
            // from the field's name and type text. The reader tries the first key, then the
            // second, and they match the two keys registered for the field in the static
            // constructor.
            bw.Write(Utils.GetHash(2245054295118694655, 655611949744305671));
            bw.Write(Utils.GetHash("Markers", "List<StoryMarker>"));
            // Reserves a slot holding the current position; it is overwritten below with the
            // position where this field's data ends.
            int startPos = bw.Position;
            bw.Write(startPos);
            if (Markers == null)
                bw.Write((Int32)(-1));
            else
            {
                bw.Write(Markers.Count);
                for (int i = 0; i < Markers.Count; i++)
                {
                    if (Markers[i] == null)
                        bw.Write((Int32)(-1));
                    else
                    if (Markers[i].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(Markers[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = Markers[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            // Nested markers are written in their own version-safe layout, which
                            // is why the field readers call DeserializeBinVersionSafe on inline
                            // elements.
                            Markers[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // Backpatch: jump to the slot, write the end position, jump back. If the slot starts
            // at 100 and the marker data ends at 140, the slot ends up holding 140, which a reader
            // that does not know this field uses to skip straight to the next one.
            int endPos = bw.Position;
            bw.Position = startPos;
            bw.Write(endPos);
            bw.Position = endPos;
            // ID block: the same key pair, slot and backpatch as above, wrapped around a single
            // long.
            bw.Write(Utils.GetHash(3854986338613201393, 8));
            bw.Write(Utils.GetHash("ID", "long"));
            startPos = bw.Position;
            bw.Write(startPos);
            bw.Write(ID);
            endPos = bw.Position;
            bw.Position = startPos;
            bw.Write(endPos);
            bw.Position = endPos;
            // Name block; the data is the tag id, not the name text.
            bw.Write(Utils.GetHash(8034326776488789977, 8));
            bw.Write(Utils.GetHash("Name", "long"));
            startPos = bw.Position;
            bw.Write(startPos);
            bw.Write(Name_TagID);
            endPos = bw.Position;
            bw.Position = startPos;
            bw.Write(endPos);
            bw.Position = endPos;
            // Description block; the data is the tag id, as with Name.
            bw.Write(Utils.GetHash(1699941084605888104, 8));
            bw.Write(Utils.GetHash("Description", "long"));
            startPos = bw.Position;
            bw.Write(startPos);
            bw.Write(Description_TagID);
            endPos = bw.Position;
            bw.Position = startPos;
            bw.Write(endPos);
            bw.Position = endPos;
            // LinesToChoose block, encoded like Markers. The final backpatch leaves the writer
            // positioned after it, ready for whatever the caller writes next.
            bw.Write(Utils.GetHash(1952656301964322387, 3177641179135253157));
            bw.Write(Utils.GetHash("LinesToChoose", "List<BaseStoryLine>"));
            startPos = bw.Position;
            bw.Write(startPos);
            if (LinesToChoose == null)
                bw.Write((Int32)(-1));
            else
            {
                bw.Write(LinesToChoose.Count);
                for (int i = 0; i < LinesToChoose.Count; i++)
                {
                    if (LinesToChoose[i] == null)
                        bw.Write((Int32)(-1));
                    else
                    if (LinesToChoose[i].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(LinesToChoose[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = LinesToChoose[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            LinesToChoose[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            endPos = bw.Position;
            bw.Position = startPos;
            bw.Write(endPos);
            bw.Position = endPos;
        }
        /// <summary>
        /// A missing file is ignored and the object keeps its current state; the same holds for the
        /// other file readers.
        /// </summary>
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
        /// Skips the leading type name that SerializeBin wrote, then reads the fields.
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
        /// Reads what SerializeBin wrote, after the caller has consumed the leading type name. A
        /// count of -1 restores null, and any other count rebuilds the list element by element in
        /// the writer's order.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int hash = 0;
            int count = 0;
            count = br.ReadInt32();
            if (count == -1)
                this.Markers = null;
            else
            {
                Markers = new List<StoryMarker>();
                for (int i = 0; i < count; i++)
                {
                    hash = br.ReadInt32();
                    if (hash == -1)
                        Markers.Add(null);
                    else
                    if (hash == -2)
                    {
                        // Static reference: resolved through ClassCreator.StaticObjects; a zero or
                        // unregistered id becomes a null element.
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                            Markers.Add(ClassCreator.StaticObjects[sid] as StoryMarker);
                        else
                            Markers.Add(null);
                    }
                    else
                    {
                        // A hash seen earlier in this read reuses that instance, so elements that
                        // were shared when written stay shared.
                        if (br.ContainReadObject(hash))
                            Markers.Add(br.GetReadObject(hash) as StoryMarker);
                        else
                        {
                            // First occurrence: the element's type name follows the hash,
                            // ClassCreator.Create builds that type, and the object is registered
                            // before its own fields are read, so references back to it resolve.
                            var obj = ClassCreator.Create(br.ReadString()) as StoryMarker;
                            if (obj != null)
                            {
                                br.AddToReadObject(hash, obj);
                                obj.DeserializeBin(br);
                            }
                            Markers.Add(obj);
                        }
                    }
                }
            }
            // These reads must stay between the two lists, matching the write order in
            // SerializeBin.
            ID = br.ReadInt64();
            Name_TagID = br.ReadInt64();
            Description_TagID = br.ReadInt64();
            count = br.ReadInt32();
            if (count == -1)
                this.LinesToChoose = null;
            else
            {
                LinesToChoose = new List<BaseStoryLine>();
                for (int i = 0; i < count; i++)
                {
                    hash = br.ReadInt32();
                    if (hash == -1)
                        LinesToChoose.Add(null);
                    else
                    if (hash == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                            LinesToChoose.Add(ClassCreator.StaticObjects[sid] as BaseStoryLine);
                        else
                            LinesToChoose.Add(null);
                    }
                    else
                    {
                        if (br.ContainReadObject(hash))
                            LinesToChoose.Add(br.GetReadObject(hash) as BaseStoryLine);
                        else
                        {
                            var obj = ClassCreator.Create(br.ReadString()) as BaseStoryLine;
                            if (obj != null)
                            {
                                br.AddToReadObject(hash, obj);
                                obj.DeserializeBin(br);
                            }
                            LinesToChoose.Add(obj);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds a new LineChooser from a complete SerializeBin buffer, skipping the leading type
        /// name. The GBufferReader overload expects the name to be consumed already.
        /// </summary>
        public static LineChooser DeserializeObject(byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        public static LineChooser DeserializeObject(GBufferReader br)
        {
            var obj = new LineChooser();
            obj.DeserializeBin(br);
            return obj;
        }
        /// <summary>
        /// Signature of a per-field reader: it consumes one field's data from the stream and stores
        /// it on the target object.
        /// </summary>
        private delegate void DReadLineChooserField(GBufferReader br, LineChooser obj);
        /// <summary>
        /// Maps both lookup keys of each field to its reader. It is filled once by the static
        /// constructor and only read afterwards.
        /// </summary>
        private static Dictionary<string, DReadLineChooserField> ReadField;
        /// <summary>
        /// Registers each field reader under both of its keys, matching the two keys
        /// SerializeBinVersionSafe writes for each field, so a field is found as long as either key
        /// still matches.
        /// </summary>
        static LineChooser()
        {
            ReadField = new Dictionary<string, DReadLineChooserField>();
            // Markers reader: the same count and element tags as DeserializeBin, except that
            // inline elements are read with DeserializeBinVersionSafe, matching how
            // SerializeBinVersionSafe wrote them.
            ReadField[Utils.GetHash("Markers", "List<StoryMarker>")] = ReadField[Utils.GetHash(2245054295118694655, 655611949744305671)] = (GBufferReader br, LineChooser obj) =>
            {
                int hash = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.Markers = null;
                    return;
                }
                obj.Markers = new List<StoryMarker>();
                for (int i = 0; i < count; i++)
                {
                    hash = br.ReadInt32();
                    if (hash == -1)
                        obj.Markers.Add(null);
                    else if (hash == -2)
                    {
                        long sid = br.ReadInt64();
                        // Static reference: a zero or unregistered id gives a null element.
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                            obj.Markers.Add(ClassCreator.StaticObjects[sid] as StoryMarker);
                        else
                            obj.Markers.Add(null);
                    }
                    else
                    {
                        if (br.ContainReadObject(hash))
                            obj.Markers.Add(br.GetReadObject(hash) as StoryMarker);
                        else
                        {
                            // The element's type name follows its hash. The new object is
                            // registered before it reads itself, so a nested reference back to it
                            // resolves to this instance.
                            var o = ClassCreator.Create(br.ReadString()) as StoryMarker;
                            if (o != null)
                            {
                                br.AddToReadObject(hash, o);
                                o.DeserializeBinVersionSafe(br);
                            }
                            obj.Markers.Add(o);
                        }
                    }
                }
            };
            // Each long field reader consumes exactly one Int64, which keeps the reader on the
            // next field header without using the stored end position.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] = (GBufferReader br, LineChooser obj) =>
            {
                obj.ID = br.ReadInt64();
            };
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] = (GBufferReader br, LineChooser obj) =>
            {
                obj.Name_TagID = br.ReadInt64();
            };
            ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] = (GBufferReader br, LineChooser obj) =>
            {
                obj.Description_TagID = br.ReadInt64();
            };
            // LinesToChoose reader, structured like the Markers reader above.
            ReadField[Utils.GetHash("LinesToChoose", "List<BaseStoryLine>")] = ReadField[Utils.GetHash(1952656301964322387, 3177641179135253157)] = (GBufferReader br, LineChooser obj) =>
            {
                int hash = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.LinesToChoose = null;
                    return;
                }
                obj.LinesToChoose = new List<BaseStoryLine>();
                for (int i = 0; i < count; i++)
                {
                    hash = br.ReadInt32();
                    if (hash == -1)
                        obj.LinesToChoose.Add(null);
                    else if (hash == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                            obj.LinesToChoose.Add(ClassCreator.StaticObjects[sid] as BaseStoryLine);
                        else
                            obj.LinesToChoose.Add(null);
                    }
                    else
                    {
                        if (br.ContainReadObject(hash))
                            obj.LinesToChoose.Add(br.GetReadObject(hash) as BaseStoryLine);
                        else
                        {
                            var o = ClassCreator.Create(br.ReadString()) as BaseStoryLine;
                            if (o != null)
                            {
                                br.AddToReadObject(hash, o);
                                o.DeserializeBinVersionSafe(br);
                            }
                            obj.LinesToChoose.Add(o);
                        }
                    }
                }
            };
        }
        /// <summary>
        /// Reads the field count and then that many field blocks, in whatever order they were
        /// written. Any exception ends reading: the message goes to Error.AddError and false is
        /// returned, while fields already read keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                    DeserializeFieldVersionSafe(br);
            }
            catch (Exception e)
            {
                result = false;
                Error.AddError(e.Message, "");
            }
            return result;
        }
        /// <summary>
        /// Reads one field header (id key, name key, end position). A known key dispatches to its
        /// reader, which must consume exactly that field's data, because the end position is not
        /// used in that case.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            var hashId = br.ReadString();
            var hashName = br.ReadString();
            // Absolute position where this field's data ends, taken from the backpatched slot; it
            // is used only when the field is skipped.
            int next = br.ReadInt32();
            
            if (ReadField.ContainsKey(hashId))
            {
                ReadField[hashId](br, this);
                return;
            }
            // A failed id lookup is logged before the name key is tried, so a renamed field whose
            // name and type still match still loads.
            Error.AddError("DeserializeBinVersionSafe: HashID LineChooser." + hashName + " not found. Try load by hashName...", "");
            if (ReadField.ContainsKey(hashName))
            {
                ReadField[hashName](br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashName LineChooser." + hashName + " not found. Goto next field.", "");
            // Neither key is known: skip the field's data by jumping to its end, so the remaining
            // fields still load.
            br.Position = next;
        }
        /// <summary>
        /// The Zip variant decompresses the file before parsing. A missing file is ignored.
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
        /// <summary>
        /// Skips the leading type name, then reads the field blocks; the bool result of the reader
        /// overload is dropped here.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (var br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Builds a new object from version-safe bytes after skipping the type name.
        /// </summary>
        public static LineChooser DeserializeObjectVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// On a read error the object is still returned, holding the fields read before the
        /// failure; the error only appears in Error.
        /// </summary>
        public static LineChooser DeserializeObjectVersionSafe(GBufferReader br)
        {
            var obj = new LineChooser();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        #endregion
        //Save---------------------Load
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // Counts the records that Save will write, so the progress maximum is known in
            // advance. Example: Markers with two null elements, a nonzero ID, zero Name and
            // Description, and a null LinesToChoose gives 1 + 2 + 2 + 1 + 1 + 1 = 8, matching the
            // eight records Save writes.
            pc.MaxValue++;
            if (Markers != null)
            {
                // One step for the list header record and one for its Count record.
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Markers.Count; i++)
                {
                    if (Markers[i] != null)
                    {
                        // A static element is a single StaticID record in Save, so it counts as
                        // one step.
                        if (Markers[i].StoryMarker_ObjectID != 0)
                            pc.IncMax(1);
                        else
                        if (!pc.ObjSet.Contains(Markers[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(Markers[i].GetHashCode());
                            Markers[i].CalcMaxSize(pc);
                        }
                        else
                            pc.IncMax(1);
                    }
                    else
                        pc.IncMax(1);
                }
                // The list's closing 'E' record.
                pc.IncMax(1);
            }
            // Zero longs are not written by Save, so they are not counted.
            if (ID != 0)
                pc.IncMax(1);
            if (Name_TagID != 0)
                pc.IncMax(1);
            if (Description_TagID != 0)
                pc.IncMax(1);
            if (LinesToChoose != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < LinesToChoose.Count; i++)
                {
                    if (LinesToChoose[i] != null)
                    {
                        if (LinesToChoose[i].BaseStoryLine_ObjectID != 0)
                            pc.IncMax(1);
                        else
                        if (!pc.ObjSet.Contains(LinesToChoose[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(LinesToChoose[i].GetHashCode());
                            LinesToChoose[i].CalcMaxSize(pc);
                        }
                        else
                            pc.IncMax(1);
                    }
                    else
                        pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            // The object's closing 'E' record.
            pc.MaxValue++;
        }
        //Save
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // The maximum is set before writing starts, because the saver receives prg from its
            // constructor.
            if (prg != null)
                CalcMaxSize(prg);
            byte[] bytes = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The root record is named LineChooser and carries the class id as its field id
                // and the object's hash code as its identity.
                this.Save(fs, "LineChooser", "3A193A7B0402E1A3", ((uint)GetHashCode()).ToString(), "");
                bytes = fs.ToArray();
            }
            // All records are built in memory first, and the file is written only after the saver
            // has finished.
            File.WriteAllBytes(fileName, bytes);
        }
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            // Same records as Save, but the saver is constructed with the file name, so the output
            // goes through it instead of File.WriteAllBytes.
            if (prg != null)
                CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                this.Save(fs, "LineChooser", "3A193A7B0402E1A3", ((uint)GetHashCode()).ToString(), "");
            }
        }
        /// <summary>
        /// Writes an 'O' record, then the fields, then an 'E' record with the same name and field
        /// id. Load reads until an 'E' record, so each start record needs its matching end record
        /// for nested objects to read back correctly.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // The root call passes a class id and gets a header with type and class ids. The
            // element saves in the loops below pass no objID and get a header with only name, key
            // and hash.
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "3A193A7B0402E1A3", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            if (Markers != null)
            {
                // List block: an 'O' header whose ClassID Load checks before reading the elements,
                // then a Count record, one record or nested block per element, and an 'E' record
                // with the same field id.
                fs.Write(new FSItem('O') { Name = "Markers", FieldID = "1F2808FC9203C8FF", ListType = "List", FieldType = "Class", ClassID = "091933983F02B607", Hash = ((uint)Markers.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Markers.Count.ToString() });
                for (int i = 0; i < Markers.Count; i++)
                {
                    if (Markers[i] != null)
                    {
                        // Element cases in order: a static marker becomes a 'P' record with
                        // StaticID; the first inline occurrence (by GetHashCode in fs.ObjSet) is
                        // saved as a nested block named Markers[i]; a later occurrence becomes a
                        // 'P' record with only its Hash; null becomes a 'P' record with Value
                        // null.
                        if (Markers[i].StoryMarker_ObjectID != 0)
                            fs.Write(new FSItem('P') { Name = "Markers[" + i + "]", StaticID = Markers[i].StoryMarker_ObjectID.ToString() });
                        else
                        if (!fs.ObjSet.Contains(Markers[i].GetHashCode()))
                        {
                            // The hash is added before the nested save, so a reference back to
                            // this element from inside its own content is written as a Hash
                            // record.
                            fs.ObjSet.Add(Markers[i].GetHashCode());
                            Markers[i].Save(fs, "Markers[" + i + "]", "", ((uint)Markers[i].GetHashCode()).ToString(), "");
                        }
                        else
                            fs.Write(new FSItem('P') { Name = "Markers["+ i + "]", Hash = ((uint)Markers[i].GetHashCode()).ToString() });
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Markers[" + i + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "Markers", FieldID = "1F2808FC9203C8FF" });
            }
            // Long fields equal to zero are not written, and Load leaves the current value in
            // place for fields it does not find.
            if (ID != 0)
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
            if (Name_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
            if (Description_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
            if (LinesToChoose != null)
            {
                // LinesToChoose block, using the same record structure and element cases as
                // Markers.
                fs.Write(new FSItem('O') { Name = "LinesToChoose", FieldID = "1B193A8F9F02E653", ListType = "List", FieldType = "Class", ClassID = "2C193FD10A029AA5", Hash = ((uint)LinesToChoose.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = LinesToChoose.Count.ToString() });
                for (int i = 0; i < LinesToChoose.Count; i++)
                {
                    if (LinesToChoose[i] != null)
                    {
                        if (LinesToChoose[i].BaseStoryLine_ObjectID != 0)
                            fs.Write(new FSItem('P') { Name = "LinesToChoose[" + i + "]", StaticID = LinesToChoose[i].BaseStoryLine_ObjectID.ToString() });
                        else
                        if (!fs.ObjSet.Contains(LinesToChoose[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(LinesToChoose[i].GetHashCode());
                            LinesToChoose[i].Save(fs, "LinesToChoose[" + i + "]", "", ((uint)LinesToChoose[i].GetHashCode()).ToString(), "");
                        }
                        else
                            fs.Write(new FSItem('P') { Name = "LinesToChoose["+ i + "]", Hash = ((uint)LinesToChoose[i].GetHashCode()).ToString() });
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "LinesToChoose[" + i + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "LinesToChoose", FieldID = "1B193A8F9F02E653" });
            }
            // Closes the object; Load's outer loop stops at this record.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        /// <summary>
        /// Reads the whole file into memory and parses the records; LoadStr passes the file name to
        /// FileStringLoader instead.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                    this.Load(fs);
            }
        }
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                    this.Load(fs);
            }
        }
        /// <summary>
        /// Reads records until this object's 'E' record or the end of the file, dispatching on
        /// FieldID. Records whose field id is not listed fall through the switch and are ignored.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fs = sr.Read();
                if (fs.Mode == 'E')
                    break;
                switch (fs.FieldID)
                {
                    case "1F2808FC9203C8FF":
                        {
                            var fsItem = fs;
                            // The list is read only if the header still describes a List of the
                            // expected class. Otherwise fsItem stays the header, and the skip loop
                            // below consumes records up to this field's 'E'.
                            if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "091933983F02B607")
                            {
                                fsItem = sr.Read();
                                int count = 0;
                                int.TryParse(fsItem.Value, out count);
                                // Pre-filled with count nulls so elements can be assigned by index
                                // and any unresolved slot stays null. A missing or unparsable
                                // Count gives zero.
                                Markers = new List<StoryMarker>(new StoryMarker[count]);
                                for (int i = 0; i < count; i++)
                                {
                                    fsItem = sr.Read();
                                    // An early 'E' for this list ends the loop and leaves the
                                    // remaining slots null.
                                    if (fsItem.Mode == 'E' && fsItem.FieldID == "1F2808FC9203C8FF")
                                        break;
                                    long sid = 0;
                                    uint hash = 0;
                                    StoryMarker obj = null;
                                    // Resolution order mirrors Save: a static id in
                                    // ClassCreator.StaticObjects first, then an object already
                                    // loaded under the same hash in sr.Objects, then a nested
                                    // block.
                                    if (!string.IsNullOrEmpty(fsItem.StaticID) && fsItem.StaticID != "0")
                                        long.TryParse(fsItem.StaticID, out sid);
                                    if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                                        obj = ClassCreator.StaticObjects[sid] as StoryMarker;
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(fsItem.Hash) && fsItem.Hash != "0")
                                            uint.TryParse(fsItem.Hash, out hash);
                                        if (hash != 0 && sr.Exists(hash))
                                            obj = sr.Objects[hash] as StoryMarker;
                                        else
                                        {
                                            // A 'P' record that matched neither a static object
                                            // nor a known hash, including the null record, leaves
                                            // the slot null. Only a nested 'O' block creates a new
                                            // object.
                                            if (fsItem.Mode != 'P')
                                            {
                                                obj = new StoryMarker();
                                                // The new object is registered under its hash before
                                                // Load reads its content, so later Hash-only
                                                // records, including any inside its own content,
                                                // resolve to it.
                                                if (hash != 0)
                                                    sr.Objects[hash] = obj;
                                                obj.Load(sr);
                                            }
                                        }
                                    }
                                    Markers[i] = obj;
                                }
                            }
                            // Consumes the rest of the list up to its 'E' record. After a full
                            // list fsItem is the last element record, so this reads exactly the
                            // 'E'; after an empty list or a rejected header it skips everything up
                            // to that 'E'.
                            if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "1F2808FC9203C8FF"))
                            {
                                do
                                {
                                    fsItem = sr.Read();
                                    if (fsItem.Mode == 'E' && fsItem.FieldID == "1F2808FC9203C8FF")
                                        break;
                                }
                                while (!sr.EndFile);
                            }
                        }
                        break;
                    case "357FA9A67F0609F1":
                        {
                            var fsItem = fs;
                            // Long fields are single 'P' records. The value is taken with AsLong
                            // when the declared type is Long; otherwise the loop skips ahead to a
                            // matching 'E'.
                            if (fs.FieldType == "Long")
                            {
                                if (fsItem.Mode != 'E' || fsItem.FieldID != "357FA9A67F0609F1")
                                    ID = fsItem.AsLong();
                            }
                            else
                            if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "357FA9A67F0609F1"))
                            {
                                do
                                {
                                    fsItem = sr.Read();
                                    if (fsItem.Mode == 'E' && fsItem.FieldID == "357FA9A67F0609F1")
                                        break;
                                }
                                while (!sr.EndFile);
                            }
                        }
                        break;
                    case "6F7FA9A2B20607D9":
                        {
                            var fsItem = fs;
                            if (fs.FieldType == "Long")
                            {
                                if (fsItem.Mode != 'E' || fsItem.FieldID != "6F7FA9A2B20607D9")
                                    Name_TagID = fsItem.AsLong();
                            }
                            else
                            if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "6F7FA9A2B20607D9"))
                            {
                                do
                                {
                                    fsItem = sr.Read();
                                    if (fsItem.Mode == 'E' && fsItem.FieldID == "6F7FA9A2B20607D9")
                                        break;
                                }
                                while (!sr.EndFile);
                            }
                        }
                        break;
                    case "17976768E706B668":
                        {
                            var fsItem = fs;
                            if (fs.FieldType == "Long")
                            {
                                if (fsItem.Mode != 'E' || fsItem.FieldID != "17976768E706B668")
                                    Description_TagID = fsItem.AsLong();
                            }
                            else
                            if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "17976768E706B668"))
                            {
                                do
                                {
                                    fsItem = sr.Read();
                                    if (fsItem.Mode == 'E' && fsItem.FieldID == "17976768E706B668")
                                        break;
                                }
                                while (!sr.EndFile);
                            }
                        }
                        break;
                    case "1B193A8F9F02E653":
                        {
                            var fsItem = fs;
                            // LinesToChoose is read with the same header check, pre-sizing,
                            // resolution order and trailing skip as Markers.
                            if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "2C193FD10A029AA5")
                            {
                                fsItem = sr.Read();
                                int count = 0;
                                int.TryParse(fsItem.Value, out count);
                                LinesToChoose = new List<BaseStoryLine>(new BaseStoryLine[count]);
                                for (int i = 0; i < count; i++)
                                {
                                    fsItem = sr.Read();
                                    if (fsItem.Mode == 'E' && fsItem.FieldID == "1B193A8F9F02E653")
                                        break;
                                    long sid = 0;
                                    uint hash = 0;
                                    BaseStoryLine obj = null;
                                    if (!string.IsNullOrEmpty(fsItem.StaticID) && fsItem.StaticID != "0")
                                        long.TryParse(fsItem.StaticID, out sid);
                                    if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                                        obj = ClassCreator.StaticObjects[sid] as BaseStoryLine;
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(fsItem.Hash) && fsItem.Hash != "0")
                                            uint.TryParse(fsItem.Hash, out hash);
                                        if (hash != 0 && sr.Exists(hash))
                                            obj = sr.Objects[hash] as BaseStoryLine;
                                        else
                                        {
                                            if (fsItem.Mode != 'P')
                                            {
                                                // Inline lines are rebuilt as BaseStoryLine
                                                // instances and filled through BaseStoryLine.Load.
                                                obj = new BaseStoryLine();
                                                if (hash != 0)
                                                    sr.Objects[hash] = obj;
                                                obj.Load(sr);
                                            }
                                        }
                                    }
                                    LinesToChoose[i] = obj;
                                }
                            }
                            if (fsItem.Mode != 'E' || (fsItem.Mode == 'E' && fsItem.FieldID != "1B193A8F9F02E653"))
                            {
                                do
                                {
                                    fsItem = sr.Read();
                                    if (fsItem.Mode == 'E' && fsItem.FieldID == "1B193A8F9F02E653")
                                        break;
                                }
                                while (!sr.EndFile);
                            }
                        }
                        break;
                }
            }
        }
        //LoadMod
        public override void LoadMod(string data)
        {
            // Parses the mod text and applies the root LineChooser object if it has fields. The
            // parsed tree is freed in the finally block whether or not applying throws.
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var obj = sr.RootObject.ReadObject("LineChooser");
                    try
                    {
                        if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                            LoadMod(obj);
                    }
                    catch (Exception e) { throw e; }
                    finally { sr.RootObject.Free(); }
                }
            }
        }
        /// <summary>
        /// Overlays mod data onto this object: list entries are matched by static id, and each long
        /// field is replaced only when the mod names it.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;
            ReadItem objs = null;
            objs = sr.ReadObject("Markers");
            if (objs != null)
            {
                foreach (var pair in objs.Fields)
                {
                    // Entries without a nonzero StaticObjectID are ignored, so a mod can only
                    // change or add elements that carry a static id.
                    long sid = 0;
                    if (pair.Value.Exists("StaticObjectID"))
                        sid = pair.Value.ReadInt64("StaticObjectID");
                    if (sid != 0)
                    {
                        StoryMarker obj = null;
                        // Linear search of the current list for an element with the same static
                        // id; the first match wins.
                        foreach (var item in Markers)
                        {
                            if (item.Static_ObjectID == sid)
                            {
                                obj = item;
                                break;
                            }
                        }
                        // Existing element: the mod entry is applied in place, so every holder of
                        // that shared instance sees the change.
                        if (obj != null)
                            obj.LoadMod(pair.Value);
                        else
                        if (sr.Exists("Markers"))
                        {
                            // No match: a new element is created, loaded from the entry and
                            // appended, then registered under its static id in both
                            // ClassCreator.StaticObjects and AllStaticObjects so later lookups by
                            // that id find it.
                            obj = new StoryMarker();
                            obj.LoadMod(pair.Value);
                            this.Markers.Add(obj);
                            if (pair.Value.Exists("StaticObjectID"))
                            {
                                obj.StoryMarker_ObjectID = pair.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[obj.StoryMarker_ObjectID] = obj;
                                ClassCreator.AllStaticObjects[obj.StoryMarker_ObjectID] = obj;
                            }
                        }
                    }
                }
            }
            // Each long field is overwritten only when the mod names it.
            if (sr.Exists("ID"))
                ID = sr.ReadInt64("ID");
            if (sr.Exists("Name"))
                Name_TagID = sr.ReadInt64("Name");
            if (sr.Exists("Description"))
                Description_TagID = sr.ReadInt64("Description");
            // LinesToChoose entries follow the same match-or-append rules as Markers, with new
            // lines created as BaseStoryLine.
            objs = sr.ReadObject("LinesToChoose");
            if (objs != null)
            {
                foreach (var pair in objs.Fields)
                {
                    long sid = 0;
                    if (pair.Value.Exists("StaticObjectID"))
                        sid = pair.Value.ReadInt64("StaticObjectID");
                    if (sid != 0)
                    {
                        BaseStoryLine obj = null;
                        foreach (var item in LinesToChoose)
                        {
                            if (item.Static_ObjectID == sid)
                            {
                                obj = item;
                                break;
                            }
                        }
                        if (obj != null)
                            obj.LoadMod(pair.Value);
                        else
                        if (sr.Exists("LinesToChoose"))
                        {
                            obj = new BaseStoryLine();
                            obj.LoadMod(pair.Value);
                            this.LinesToChoose.Add(obj);
                            if (pair.Value.Exists("StaticObjectID"))
                            {
                                obj.BaseStoryLine_ObjectID = pair.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[obj.BaseStoryLine_ObjectID] = obj;
                                ClassCreator.AllStaticObjects[obj.BaseStoryLine_ObjectID] = obj;
                            }
                        }
                    }
                }
            }
        }
        //InitMod
        public override void InitMod(string data)
        {
            // Same parse, apply and free sequence as LoadMod, but it dispatches to InitMod.
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var obj = sr.RootObject.ReadObject("LineChooser");
                    try
                    {
                        if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                            InitMod(obj);
                    }
                    catch (Exception e) { throw e; }
                    finally { sr.RootObject.Free(); }
                }
            }
        }
        /// <summary>
        /// Like LoadMod, but it only updates elements already in the lists that match by static id.
        /// It adds nothing and does not touch ID, Name or Description.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;
            ReadItem objs = null;
            objs = sr.ReadObject("Markers");
            if (objs != null)
            {
                foreach (var pair in objs.Fields)
                {
                    long sid = 0;
                    if (pair.Value.Exists("StaticObjectID"))
                        sid = pair.Value.ReadInt64("StaticObjectID");
                    if (sid != 0)
                    {
                        StoryMarker obj = null;
                        foreach (var item in Markers)
                        {
                            if (item.Static_ObjectID == sid)
                            {
                                obj = item;
                                break;
                            }
                        }
                        // Unmatched entries are dropped here, unlike LoadMod, which appends them.
                        if (obj != null)
                            obj.InitMod(pair.Value);
                    }
                }
            }
            objs = sr.ReadObject("LinesToChoose");
            if (objs != null)
            {
                foreach (var pair in objs.Fields)
                {
                    long sid = 0;
                    if (pair.Value.Exists("StaticObjectID"))
                        sid = pair.Value.ReadInt64("StaticObjectID");
                    if (sid != 0)
                    {
                        BaseStoryLine obj = null;
                        foreach (var item in LinesToChoose)
                        {
                            if (item.Static_ObjectID == sid)
                            {
                                obj = item;
                                break;
                            }
                        }
                        if (obj != null)
                            obj.InitMod(pair.Value);
                    }
                }
            }
        }
        //Save
        public override string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "LineChooser";
            using (GStringWriter sw = new GStringWriter())
            {
                this.Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// Writes a text object: ClassID, then Markers and LinesToChoose blocks, each with a Count
        /// and per-element fields. ID, Name and Description are written even when zero.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "LineChooser";
            if (sw == null)
                sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // Deserialize(string) compares this ClassID and leaves the result empty when it
            // differs.
            sw.WriteField("ClassID", 4186441628640272803);
            if (Markers != null)
            {
                sw.WriteObject("Markers");
                sw.WriteField("Count", Markers.Count);
                for (int i = 0; i < Markers.Count; i++)
                {
                    if (Markers[i] != null)
                    {
                        // A static element is written as Markers[i].ObjectID. An inline element is
                        // written as Markers[i].Hash, and the first time that hash appears in
                        // sw.ObjSet also as a nested object named Markers[i]. A null element
                        // writes nothing, which Deserialize turns back into null because it
                        // pre-fills the list with nulls.
                        if (Markers[i].StoryMarker_ObjectID != 0)
                        {
                            sw.WriteField("Markers[" + i + "].ObjectID", Markers[i].StoryMarker_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Markers[" + i + "].Hash", Markers[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Markers[i].GetHashCode()))
                            {
                                Markers[i].Serialize(sw, "Markers[" + i + "]");
                                // The hash is added after the nested write, so the nested object's
                                // own fields are written before this element counts as seen.
                                sw.ObjSet.Add(Markers[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Markers");
            }
            sw.WriteField("ID", ID);
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("Description", Description_TagID);
            if (LinesToChoose != null)
            {
                sw.WriteObject("LinesToChoose");
                sw.WriteField("Count", LinesToChoose.Count);
                for (int i = 0; i < LinesToChoose.Count; i++)
                {
                    if (LinesToChoose[i] != null)
                    {
                        // Lines use the same ObjectID, Hash and nested-object fields as the
                        // markers, keyed by BaseStoryLine_ObjectID.
                        if (LinesToChoose[i].BaseStoryLine_ObjectID != 0)
                        {
                            sw.WriteField("LinesToChoose[" + i + "].ObjectID", LinesToChoose[i].BaseStoryLine_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("LinesToChoose[" + i + "].Hash", LinesToChoose[i].GetHashCode());
                            if (!sw.ObjSet.Contains(LinesToChoose[i].GetHashCode()))
                            {
                                LinesToChoose[i].Serialize(sw, "LinesToChoose[" + i + "]");
                                sw.ObjSet.Add(LinesToChoose[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("LinesToChoose");
            }
            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Returns null when the text has no root, no object with this tag, or an object without
        /// fields. A matching tag whose ClassID differs yields a new LineChooser with nothing read
        /// into it.
        /// </summary>
        public static LineChooser Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "LineChooser";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var obj = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                        {
                            LineChooser res = new LineChooser();
                            if (obj.ReadInt64("ClassID") == 4186441628640272803)
                                res.Deserialize(obj, isStatic);
                            return res;
                        }
                    }
                    catch (Exception e) { throw e; }
                    finally { sr.RootObject.Free(); }
                }
            }
            return null;
        }
        /// <summary>
        /// Both lists are replaced with empty lists first, so a missing Markers or LinesToChoose
        /// block ends as an empty list, not null. A null sr leaves only these two resets.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Markers = new List<StoryMarker>();
            LinesToChoose = new List<BaseStoryLine>();
            if (sr != null)
            {

                int hash = 0;
                long sid = 0;
                ReadItem objs = null;
                // With isStatic, the static id is taken from the text and this object is
                // registered in ClassCreator.AllStaticObjects unless that id is already present,
                // in which case the earlier object stays registered.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    LineChooser_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (LineChooser_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(LineChooser_ObjectID))
                        ClassCreator.AllStaticObjects[LineChooser_ObjectID] = this;
                }
                objs = sr.ReadObject("Markers");
                if (objs != null)
                {
                    int count = objs.ReadInt32("Count");
                    Markers = new List<StoryMarker>(new StoryMarker[count]);
                    for (int i = 0; i < count; i++)
                    {
                        // Static reference: resolved through ClassCreator.StaticObjects only; an
                        // id not registered there leaves the slot null.
                        if (objs.Exists("Markers[" + i + "].ObjectID"))
                        {
                            sid = objs.ReadInt64("Markers[" + i + "].ObjectID");
                            if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                                Markers[i] = ClassCreator.StaticObjects[sid] as StoryMarker;
                        }
                        else
                        if (objs.Exists("Markers["+ i + "]") || objs.Exists("Markers[" + i + "].Hash"))
                        {
                            // Inline element: reuse the object already read under this hash from
                            // the reader's shared table, or else read the nested object and
                            // register it afterwards. A zero hash means the object is read but not
                            // registered.
                            hash = objs.ReadInt32("Markers[" + i + "].Hash");
                            if (hash != 0 && objs.StringReader.Exists(hash))
                                Markers[i] = objs.StringReader.Objects[hash] as StoryMarker;
                            else
                            {
                                Markers[i] = new StoryMarker();
                                var item = objs.ReadObject("Markers["+ i + "]");
                                Markers[i].Deserialize(item, isStatic);
                                if (hash != 0)
                                    objs.StringReader.Objects[hash] = Markers[i];
                            }
                        }
                    }
                }
                // These three are read without an Exists check, unlike the list blocks.
                ID = sr.ReadInt64("ID");
                Name_TagID = sr.ReadInt64("Name");
                Description_TagID = sr.ReadInt64("Description");
                objs = sr.ReadObject("LinesToChoose");
                if (objs != null)
                {
                    int count = objs.ReadInt32("Count");
                    LinesToChoose = new List<BaseStoryLine>(new BaseStoryLine[count]);
                    for (int i = 0; i < count; i++)
                    {
                        // Lines resolve the same way as markers: a static id first, then a shared
                        // hash, then a nested object.
                        if (objs.Exists("LinesToChoose[" + i + "].ObjectID"))
                        {
                            sid = objs.ReadInt64("LinesToChoose[" + i + "].ObjectID");
                            if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                                LinesToChoose[i] = ClassCreator.StaticObjects[sid] as BaseStoryLine;
                        }
                        else
                        if (objs.Exists("LinesToChoose["+ i + "]") || objs.Exists("LinesToChoose[" + i + "].Hash"))
                        {
                            hash = objs.ReadInt32("LinesToChoose[" + i + "].Hash");
                            if (hash != 0 && objs.StringReader.Exists(hash))
                                LinesToChoose[i] = objs.StringReader.Objects[hash] as BaseStoryLine;
                            else
                            {
                                // Inline lines are rebuilt as BaseStoryLine instances and filled
                                // through BaseStoryLine.Deserialize.
                                LinesToChoose[i] = new BaseStoryLine();
                                var item = objs.ReadObject("LinesToChoose["+ i + "]");
                                LinesToChoose[i].Deserialize(item, isStatic);
                                if (hash != 0)
                                    objs.StringReader.Objects[hash] = LinesToChoose[i];
                            }
                        }
                    }
                }
            }
        }
    }
}
