/*
 * Saves and loads a StatSystem as a stream of FSItem records: 'O' opens an object or list, 'P'
 * carries one value and 'E' closes what 'O' opened. It also reads and writes a named-field text
 * form through GStringWriter and GStringReader. In both forms a Stat is written in full once and
 * later occurrences refer to it by hash code, while registered Stats are written by static id and
 * resolved through ClassCreator.StaticObjects. LoadMod and InitMod apply parsed text to Stats
 * already in the list, matched by static id, and LoadMod can also add and register new ones.
 */
using DeInspektor.Attributes;
using Sirenix.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using DeExtensions;
using VALSAFEN;

namespace LogicEngine
{
    //PackStructSS StatSystem 771BFB5A500775C0
    public partial class StatSystem //PackStruct StatSystem XY 771BFB5A500775C0
    {
        //771BFB5A500775C0
        public void Save(string fileName, ProgressCalc prg = null)
        {
            // CalcMaxSize counts the records Save is about to write, so prg knows its total before
            // the first write.
            if (prg != null)
            {
                CalcMaxSize(prg);
            }

            byte[] data = null;
            // The whole document is built in memory and written to disk in one call; SaveStr
            // instead hands the file name to the saver.
            using (var fs = new FileStringSaver(prg))
            {
                // The top-level header carries the class id as FieldID and this object's hash code
                // as Hash.
                Save(fs, "StatSystem", "771BFB5A500775C0", ((uint) this.GetHashCode()).ToString(), "");
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        //771BFB5A500775C0
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }

            using (var fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "StatSystem", "771BFB5A500775C0", ((uint) this.GetHashCode()).ToString(), "");
            }
        }

        //771BFB5A500775C0
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // A nonempty objID marks a typed object header. Nested calls pass an empty id, so
            // their header carries only name, key and hash.
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "771BFB5A500775C0", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }

            //Stats 4B1BFBC8EF078310 0D289AC53101C8A2 120863994
            if (Stats != null)
            {
                // List header with the field id and the list and class tags that Load checks,
                // followed by a 'P' Count item.
                fs.Write(new FSItem('O') { Name = "Stats", FieldID = "4B1BFBC8EF078310", ListType = "List", FieldType = "Class", ClassID = "0D289AC53101C8A2", Hash = ((uint) this.Stats.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Stats.Count.ToString()});

                for (int i = 0; i < Stats.Count; i++)
                {
                    if (Stats[i] != null)
                    {
                        // Each entry writes exactly one of: a StaticID item for a registered Stat,
                        // the Stat's full record the first time its hash code is seen, a Hash-only
                        // item after that, or Value "null". Example: [a, a, null] writes a's
                        // record, a 'P' with a's hash, then a 'P' with null.
                        if (Stats[i].Stat_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "Stats[" + i + "]", StaticID = Stats[i].Stat_ObjectID.ToString()});
                        }
                        else if (!fs.ObjSet.Contains(Stats[i].GetHashCode()))
                        {
                            // The hash code is added before the nested Save, so a path back to
                            // this Stat writes a Hash item instead of recursing.
                            fs.ObjSet.Add(Stats[i].GetHashCode());
                            Stats[i].Save(fs, "Stats[" + i + "]", "", ((uint) Stats[i].GetHashCode()).ToString());
                        }
                        else
                        {
                            fs.Write(new FSItem('P') { Name = "Stats[" + i + "]", Hash = ((uint)Stats[i].GetHashCode()).ToString() });
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Stats[" + i + "]", Value = "null" });
                    }
                }

                fs.Write(new FSItem('E') { Name = "Stats", FieldID = "4B1BFBC8EF078310"});
            }

            // Load stops at the first 'E' it reads outside a field, which is this one.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
        }

        //771BFB5A500775C0
        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (var fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(fs);
                }
            }
        }

        //771BFB5A500775C0
        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (var fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }

        //771BFB5A500775C0
        public void Load(FileStringLoader sr)
        {
            FSItem scsr = null;
            //StatSystem
            //771BFB5A500775C0
            while (!sr.EndFile)
            {
                // Reads items until the first 'E' at this level or the end of input. Items whose
                // FieldID matches no case, such as the top-level header, are passed over.
                scsr = sr.Read();
                if (scsr.Mode == 'E')
                {
                    break;
                }

                switch (scsr.FieldID)
                {
                    case "4B1BFBC8EF078310":
                        // The Stats body is read only when the tags match the ones Save writes;
                        // otherwise the skip below consumes the whole block.
                        if (scsr.ListType == "List" && scsr.FieldType == "Class" && scsr.ClassID == "0D289AC53101C8A2")
                        {
                            // The item after the header is Count; a value that does not parse
                            // gives a count of 0.
                            scsr = sr.Read();
                            //120863994
                            int.TryParse(scsr.Value, out int count);
                            {
                                // The list is filled with nulls up front, so entries that resolve
                                // to nothing stay null in their slot.
                                this.Stats = new List<Stat>(new Stat[count]);
                            }

                            for (int i = 0; i < count; i++)
                            {
                                scsr = sr.Read();
                                // A Stats 'E' that arrives before count entries have been read
                                // ends the list early.
                                if (scsr.Mode == 'E' && scsr.FieldID == "4B1BFBC8EF078310")
                                {
                                    break;
                                }

                                long objid = 0;
                                uint objhash = 0;
                                Stat temp = null;
                                // Resolution order: static id first, then a hash already loaded
                                // from this input, then a new Stat read from an 'O' record. A 'P'
                                // item with neither, such as the null marker, leaves the slot
                                // null.
                                if (!string.IsNullOrEmpty(scsr.StaticID) && scsr.StaticID != "0")
                                {
                                    long.TryParse(scsr.StaticID, out objid);
                                }

                                if (objid != 0 && ClassCreator.StaticObjects.ContainsKey(objid))
                                {
                                    temp = (Stat) ClassCreator.StaticObjects[objid];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(scsr.Hash) && scsr.Hash != "0")
                                    {
                                        uint.TryParse(scsr.Hash, out objhash);
                                    }

                                    if (objhash != 0 && sr.Exists(objhash))
                                    {
                                        temp = (Stat) sr.Objects[objhash];
                                    }
                                    else if (scsr.Mode != 'P')
                                    {
                                        temp = new Stat();
                                        if (objhash != 0)
                                        {
                                            // The Stat is registered before temp.Load, so later
                                            // Hash items and back references inside its body
                                            // resolve to this instance.
                                            sr.Objects[objhash] = temp;
                                        }

                                        temp.Load(sr);
                                    }
                                }

                                this.Stats[i] = temp;
                            }
                        }

                        // Unless the current item is already the Stats 'E', reads forward to it.
                        // The next loop pass then starts after the list whether it was read fully,
                        // cut short, or skipped because the tags did not match.
                        if (scsr.Mode != 'E' || (scsr.Mode == 'E' && scsr.FieldID != "4B1BFBC8EF078310"))
                        {
                            do
                            {
                                scsr = sr.Read();
                                if (scsr.Mode == 'E' && scsr.FieldID == "4B1BFBC8EF078310")
                                {
                                    break;
                                }
                            } while (!sr.EndFile);
                        }

                        break;
                }
            }
        }

        //771BFB5A500775C0
        public void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                // With no root object nothing is applied. Once a root exists it is freed in
                // finally, even when LoadMod throws.
                if (sr.RootObject != null)
                {
                    ReadItem si = sr.RootObject.ReadObject("StatSystem");
                    try
                    {
                        // A missing 'StatSystem' object, or one with no fields, is ignored.
                        if (si != null && si.Fields != null && si.Fields.Count > 0)
                        {
                            LoadMod(si);
                        }
                        return;
                    }
                    catch (System.Exception ex)
                    {
                        throw (ex);
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        //771BFB5A500775C0
        public void LoadMod(ReadItem sr)
        {
            if (sr == null)
            {
                return;
            }

            ReadItem itemS = null;

            //Stats
            //4B1BFBC8EF078310
            itemS = sr.ReadObject("Stats");
            if (itemS != null)
            {
                // Each field of the Stats object is one entry. Only entries with a nonzero
                // StaticObjectID are applied; the others are ignored.
                foreach (var si in itemS.Fields)
                {
                    //120863994
                    long objid = 0;
                    if (si.Value.Exists("StaticObjectID"))
                    {
                        objid = si.Value.ReadInt64("StaticObjectID");
                    }
                    if (objid != 0)
                    {
                        Stat st = null;
                        // Linear search by Static_ObjectID; the first match has the mod applied in
                        // place.
                        foreach(var it in Stats)
                        {
                            if (it != null && it.Static_ObjectID == objid)
                            {
                                st = it;
                                break;
                            }
                        }
                        if (st != null) //Модифицируем существующие
                        {
                            st.LoadMod(si.Value);
                        }
                        else
                        {
                            //Отмечаем для создания нового или перезаписи
                            if (sr.Exists("Stats"))
                            {
                                // An id not yet in the list creates a Stat from the entry, appends
                                // it, and registers it in both static tables under that id,
                                // replacing anything already stored there.
                                st = new Stat();
                                st.LoadMod(si.Value);
                                Stats.Add(st);
                                if (si.Value.Exists("StaticObjectID"))
                                {
                                    st.Stat_ObjectID = si.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[st.Stat_ObjectID] = st;
                                    ClassCreator.AllStaticObjects[st.Stat_ObjectID] = st;
                                }
                            }
                        }
                        continue;
                    }
                }
            }
        }
        /// <summary>
        /// Parses the text the same way as LoadMod(string), but the ReadItem overload only updates
        /// Stats already present and never adds new ones.
        /// </summary>
        public void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem si = sr.RootObject.ReadObject("StatSystem");
                    try
                    {
                        if (si != null && si.Fields != null && si.Fields.Count > 0)
                        {
                            InitMod(si);
                        }
                        return;
                    }
                    catch (System.Exception ex)
                    {
                        throw (ex);
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }
        public void InitMod(ReadItem sr)
        {
            if (sr == null)
            {
                return;
            }

            ReadItem itemS = null;

            //Stats
            //4B1BFBC8EF078310
            itemS = sr.ReadObject("Stats");
            if (itemS != null)
            {
                foreach (var si in itemS.Fields)
                {
                    //120863994
                    long objid = 0;
                    if (si.Value.Exists("StaticObjectID"))
                    {
                        objid = si.Value.ReadInt64("StaticObjectID");
                    }
                    // Entries whose StaticObjectID is missing, zero or matches no Stat in the list
                    // are skipped.
                    if (objid != 0)
                    {
                        Stat st = null;
                        foreach (var it in Stats)
                        {
                            if (it != null && it.Static_ObjectID == objid)
                            {
                                st = it;
                                break;
                            }
                        }
                        if (st != null) //Модифицируем существующие
                        {
                            st.InitMod(si.Value);
                        }
                        continue;
                    }
                }
            }
        }

        //771BFB5A500775C0
        public String Serialize(string tag_name)
        {
            // An empty tag falls back to "StatSystem"; Deserialize applies the same default, so
            // both sides look for the same object.
            if (tag_name == "")
            {
                tag_name = "StatSystem";
            }
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        //771BFB5A500775C0
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
            {
                tag_name = "StatSystem";
            }
            if (sw == null)
            {
                sw = new GStringWriter();
            }
            sw.WriteObject(tag_name);
            // Deserialize checks ClassID before it reads any field.
            sw.WriteField("ClassID", 0x771BFB5A500775C0);
            //Stats 4B1BFBC8EF078310 0D289AC53101C8A2 120863994
            if (Stats!= null)
            {
                // A null Stats writes no Stats object at all, and Deserialize then leaves an empty
                // list, so null does not survive this form.
                sw.WriteObject("Stats");
                sw.WriteField("Count", Stats.Count);
                for (int i = 0; i < Stats.Count; ++i)
                {
                    if (Stats[i] != null)
                    {
                        // Null entries write no field; Deserialize sizes the list from Count, so
                        // their slots come back null. Registered Stats write an ObjectID field,
                        // and the others write a Hash field plus a nested object the first time
                        // that hash code is met.
                        if (Stats[i].Stat_ObjectID != 0)
                        {
                            sw.WriteField("Stats[" + i + "].ObjectID", Stats[i].Stat_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Stats[" + i + "].Hash", Stats[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Stats[i].GetHashCode()))
                            {
                                Stats[i].Serialize(sw, "Stats[" + i + "]");
                                sw.ObjSet.Add(Stats[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Stats");
            }
            sw.WriteEndObject(tag_name);
        }

        //771BFB5A500775C0
        public static StatSystem Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
            {
                tag_name = "StatSystem";
            }
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem si = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        // Returns null when the tag is missing or has no fields. When ClassID
                        // differs, an empty StatSystem is returned instead of null.
                        if (si != null && si.Fields != null && si.Fields.Count > 0)
                        {
                            StatSystem cSc = new StatSystem();
                            //StatSystem
                            //771BFB5A500775C0
                            if (si.ReadInt64("ClassID") == 0x771BFB5A500775C0)
                            {
                                cSc.Deserialize(si, isStatic);
                            }
                            return cSc;
                        }
                        else
                        {
                            return null;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        throw (ex);
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
            return null;
        }

        //771BFB5A500775C0
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // The list is reset first, so a null ReadItem or a missing Stats object gives an empty
            // list.
            this.Stats = new List<Stat>();

			int hash_id = 0;
            long id = 0;
            //StatSystem
            //771BFB5A500775C0
            if (sr != null)
            {
                ReadItem itemS = null;
                // The object's static id is read only when isStatic is set. Whichever object is
                // registered first under an id in AllStaticObjects keeps it.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    StatSystem_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (StatSystem_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(StatSystem_ObjectID))
                    {
                        ClassCreator.AllStaticObjects[StatSystem_ObjectID] = this;
                    }
                }

                //Stats
                //4B1BFBC8EF078310
                itemS = sr.ReadObject("Stats");
                if (itemS != null)
                {
                    int count = itemS.ReadInt32("Count");
                    // The list is filled with nulls up front; slots whose field is missing, or
                    // whose static id is unknown, stay null.
                    this.Stats = new List<Stat>(new Stat[count]);
                    for (int i = 0; i < count; i++)
                    {
                        //120863994
                        if (itemS.Exists("Stats[" + i + "].ObjectID"))
                        {
                            id = itemS.ReadInt64("Stats[" + i + "].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            {
                                this.Stats[i] = (Stat) ClassCreator.StaticObjects[id];
                            }
                        }
                        else if (itemS.Exists("Stats[" + i + "]") || itemS.Exists("Stats[" + i + "].Hash"))
                        {
                            // A known hash code reuses the Stat already built from this text.
                            // Otherwise a new Stat is read from the nested object and recorded
                            // under the hash afterwards.
                            hash_id = itemS.ReadInt32("Stats[" + i + "].Hash");
                            if (hash_id != 0 && itemS.StringReader.Exists(hash_id))
                            {
                                this.Stats[i] = (Stat) itemS.StringReader.Objects[hash_id];
                            }
                            else
                            {
                                //Stat
                                this.Stats[i] = new Stat();
                                ReadItem itemSC = itemS.ReadObject("Stats[" + i + "]");
                                this.Stats[i].Deserialize(itemSC, isStatic);
                                // A zero hash is not recorded, so later entries cannot share such
                                // a Stat.
                                if (hash_id != 0)
                                {
                                    itemS.StringReader.Objects[hash_id] = this.Stats[i];
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
