/*
 * Holds a condition token that carries nested condition tokens alongside the inherited flags,
 * parameters, rules and states, and converts that object graph to and from five storage forms. The
 * forms are a JSON-ready dictionary list, a compact binary stream, a binary stream of tagged and
 * skippable field records, an item-based text file, and a keyed string tree. The binary readers
 * must consume fields in exactly the order their writers emit them, while the other forms are
 * matched by key or field ID. Shared children are written once and afterwards referenced by pack
 * number, hash or static ID, so readers rebuild one shared instance rather than duplicates.
 * Objects registered in ClassCreator.StaticObjects are referenced by ID instead of written out,
 * and the mod loaders patch existing children found by static ID.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using LogicEngine;


namespace LogicEngine
{
    /// <summary>
    /// Implements IPackable through Pack and PackObject, and IClonable through three Clone methods
    /// that all build a fresh instance with the copy constructor.
    /// </summary>
    public class RandomToken: ConditionTokenType,  IPackable, IClonable
    {     
        /// <summary>
        /// Slot number of this object's dictionary in the pack list during the latest Pack run;
        /// later references in the same run emit ClassName#Pack_Num instead of packing the object
        /// again.
        /// </summary>
        public int Pack_Num;
        /// <summary>
        /// Identifier of the pack run that last wrote this object; Pack compares it with the
        /// current run's ID to tell a first visit from a repeat.
        /// </summary>
        public long Pack_ID;
        /// <summary>
        /// Static identity returned through Static_ObjectID; when nonzero and registered in
        /// ClassCreator.StaticObjects, the writers store a reference instead of the fields, and
        /// Deserialize sets it only when isStatic is true.
        /// </summary>
        public long RandomToken_ObjectID;

        /// <summary>
        /// Editor label held as a plain auto-property; none of the serializers in this class write
        /// or read it.
        /// </summary>
        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Exposes RandomToken_ObjectID as the generic static ID tested by the serializers; zero
        /// means the token is not static.
        /// </summary>
        public override long Static_ObjectID
        {
            get { return RandomToken_ObjectID; }
        }

        /// <summary>
        /// Nested condition tokens; starts as an empty list, may become null when stored data says
        /// so, and may share element instances with other tokens after copying or deserialization.
        /// </summary>
        public List<ConditionTokenType> Tokens = new List<ConditionTokenType>();

        /// <summary>
        /// Raises this class's OnObjectCreated hook with the new instance; the copy constructor
        /// does not chain here, so clones are not reported through it.
        /// </summary>
        public RandomToken()
        {
            if (OnObjectCreated != null) OnObjectCreated(this);
        }
        
        /// <summary>
        /// Always passes false to the base, so a deep request is never forwarded from this
        /// override.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false) 
        {
            base.GetFieldList(list, false);
        }
         
        /// <summary>
        /// Forwards goInDeep unchanged, unlike GetFieldList above.
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false) 
        {
            base.GetAbilityFieldList(list, goInDeep);
        }
         
        ~RandomToken()
        {
        }

        /// <summary>
        /// Declared with new, so it is a separate static hook from the base type's; the default
        /// constructor invokes this one, and nothing fires while it stays null.
        /// </summary>
        public static new System.Action<RandomToken> OnObjectCreated;




        /// <summary>
        /// Копирование свойств из подходящего объекта, если свойства и их типы полностью совпадают
        /// </summary>
        public void CopyFrom(RandomToken obj)
        {
            // A null source leaves this token unchanged. The list fields are assigned by
            // reference, so afterwards both tokens share the same Params, Rules, States and Tokens
            // lists and an edit through one is seen by the other. ID is copied as is, and
            // Name_TagID and Description_TagID are not copied at all, unlike the copy constructor.
            if (obj == null) return;
        
            OnlyEncounter = obj.OnlyEncounter;
            Params = obj.Params; 
            Invisible = obj.Invisible;
            HasDiscovery = obj.HasDiscovery;
            Rules = obj.Rules; 
            States = obj.States; 
            ID = obj.ID;
            Tokens = obj.Tokens; 
        
        }
        
        /// <summary>
        /// Копирование свойств из подходящего объекта, если свойства и их типы полностью совпадают
        /// </summary>
        public RandomToken(RandomToken obj)
        {
            // A null source yields a token with default fields; OnObjectCreated is not raised
            // because this constructor does not call the default one.
            if (obj == null) return;
        
        
            OnlyEncounter = obj.OnlyEncounter;
        
            // Params gets a new list holding the same integers, so the copy can be edited without
            // touching the source; a null list stays null.
            if(obj.Params != null)
            {
                Params = new List<int>();
                for (int i = 0; i < obj.Params.Count; i++)
                {
                    Params.Add(obj.Params[i]);
                }
            }
            else Params = null;
        
            Invisible = obj.Invisible;
        
            HasDiscovery = obj.HasDiscovery;
        
            // Rules are copied element by element: a rule registered as static is shared, since
            // static objects are single instances, while any other rule is duplicated with the
            // TokenRule copy constructor. Null slots are kept so indices line up with the source.
            if(obj.Rules != null)
            {
                Rules = new List<TokenRule>();
                for (int i = 0; i < obj.Rules.Count; i++)
                {
                    if(obj.Rules[i] != null)
                    {
                        if(ClassCreator.StaticObjects.ContainsKey(obj.Rules[i].Static_ObjectID))
                        {
                            Rules.Add(obj.Rules[i]);
                        }
                        else
                        {
                            Rules.Add(new TokenRule(obj.Rules[i]));
                        }
                    }
                    else Rules.Add(null);
                }
            }
            else Rules = null;
        
            // Both branches of the static check add the same element, so the new States list is
            // separate but its StringValue instances are shared with the source; null slots are
            // preserved.
            if(obj.States != null)
            {
                States = new List<StringValue>();
                for (int i = 0; i < obj.States.Count; i++)
                {
                    if(obj.States[i] != null)
                    {
                        if(ClassCreator.StaticObjects.ContainsKey(obj.States[i].Static_ObjectID))
                        {
                            States.Add(obj.States[i]);
                        }
                        else
                        {
                            States.Add(obj.States[i]);
                        }
                    }
                    else States.Add(null);
                }
            }
            else States = null;
        
            // The copy receives a fresh identifier from Uin.NewUIN rather than the source's ID,
            // whereas CopyFrom copies ID unchanged.
            ID = Uin.NewUIN;
        
            Name_TagID = obj.Name_TagID;
            Description_TagID = obj.Description_TagID;
        
            // Tokens follow the States pattern: a new list holding the same token instances, with
            // null entries kept and a null list kept null.
            if(obj.Tokens != null)
            {
                Tokens = new List<ConditionTokenType>();
                for (int i = 0; i < obj.Tokens.Count; i++)
                {
                    if(obj.Tokens[i] != null)
                    {
                        if(ClassCreator.StaticObjects.ContainsKey(obj.Tokens[i].Static_ObjectID))
                        {
                            Tokens.Add(obj.Tokens[i]);
                        }
                        else
                        {
                            Tokens.Add(obj.Tokens[i]);
                        }
                    }
                    else Tokens.Add(null);
                }
            }
            else Tokens = null;
        
       }
        
        /// <summary>
        /// Clear object
        /// </summary>
        public override void Clear()
        {
            // Empties the existing Tokens list in place rather than replacing it, so any other
            // holder of that list instance also sees it empty; the base then clears the inherited
            // fields.
            if (Tokens != null) Tokens.Clear(); 
            base.Clear();
        }       

        
        /// <summary>
        /// All three clone methods return a copy-constructor result and differ only in the static
        /// type handed back to the caller.
        /// </summary>
        public RandomToken Clone() { return new RandomToken(this); }
        
        public object CloneObject() { return new RandomToken(this); }
        
        public ConditionTokenType CloneParent() { return new RandomToken(this); }

        /// <summary>
        /// Запаковка в Dictionary для Json для всех данных
        /// </summary>
        /// <returns></returns>
        public override List<Dictionary<string, object>> PackObject()
        {
            // Each call starts a new pack run keyed by the current tick count, so Pack_ID values
            // left from earlier runs do not match and every object is packed afresh. The root's
            // dictionary goes into the empty list before any child's, which is the entry
            // UnPackObject starts from.
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            long packID = DateTime.Now.Ticks;
            Pack(packList, packID);
            return packList;
        }
       
        /// <summary>
        /// Запаковка в Dictionary для Json-а
        /// </summary>
        /// <returns></returns>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            // Returns a reference string rather than a dictionary; a parent stores these strings
            // in its sub-lists in place of the children themselves.
            string className = GetType().Name;
            // A registered static object is never expanded: the string carries its static ID, and
            // the reader fetches the same instance from StaticObjects.
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return className + "#" + Static_ObjectID;
            }
						// Already packed in this run: return the earlier slot number, so shared or
						// cyclic references resolve to one dictionary. Example: a token first
						// packed as number 4 yields RandomToken#4 for every later reference in the
						// same run.
						if (Pack_ID == packID)
            {
                return className + "#" + Pack_Num;
            }

						// The dictionary is added and Pack_ID and Pack_Num are set before any
						// child is packed, so a child that refers back to this token hits the
						// repeat check above instead of recursing without end. The number AddItem
						// returns is what UnPack later uses as an index into packList.
						Dictionary<string, object> dict = new Dictionary<string, object>();
            int num = packList.AddItem(dict);
            Pack_ID = packID;
            Pack_Num = num;

            dict["Pack_Num"] = num;
        
            // OnlyEncounter and Invisible are written only when true while HasDiscovery is always
            // written; UnPack leaves a missing key at the object's current value.
            if (OnlyEncounter) dict["OnlyEncounter"] = OnlyEncounter;
        
            if (Params != null)
            {
                List<object> subList = new List<object>();
                // Integers are boxed into a List<object>, the shape UnPack casts the value back
                // to.
                foreach (int val in Params) subList.Add(val);
                dict["Params"] = subList;
            }
        
            if (Invisible) dict["Invisible"] = Invisible;
        
            dict["HasDiscovery"] = HasDiscovery;
        
            if (Rules != null)
            {
                List<object> subList = new List<object>();
                // Each rule is packed recursively with the same packList and packID, and the
                // reference string it returns is stored in place of the rule.
                foreach (TokenRule iPackObj in Rules) 
                {
                    subList.Add(iPackObj.Pack(packList, packID));
                }
                dict["Rules"] = subList;
            }
        
            if (States != null)
            {
                List<object> subList = new List<object>();
                foreach (StringValue iPackObj in States) 
                {
                    subList.Add(iPackObj.Pack(packList, packID));
                }
                dict["States"] = subList;
            }
        
            // ID is stored as a string and read back with Convert.ToInt64; Name and Description
            // are written only when those properties are non-null, and store the tag IDs rather
            // than text.
            dict["ID"] = ID.ToString();
            if (Name != null) dict["Name"] = Name_TagID.ToString();
            if (Description != null) dict["Description"] = Description_TagID.ToString();
        
            if (Tokens != null)
            {
                List<object> subList = new List<object>();
                foreach (ConditionTokenType iPackObj in Tokens) 
                {
                    subList.Add(iPackObj.Pack(packList, packID));
                }
                dict["Tokens"] = subList;
            }
            
            // The caller gets the reference string for the slot just filled, in the same form as
            // the repeat case.
            return className + "#" + num;
        }
        
        /// <summary>
        /// Распаковка из Dictionary для Json-а
        /// </summary>
        /// <returns></returns>
        public static RandomToken UnPackObject(List<Dictionary<string, object>> packList)
        {
            // Returns null for a null or empty list or a null first entry; otherwise unpacks the
            // root at index 0 with a fresh table of already-built objects.
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return (RandomToken)UnPack(packList, 0, objList); 
            }
            return null;
        }
        
        /// <summary>
        /// Распаковка из Dictionary для Json-а
        /// </summary>
        /// <returns></returns>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            // An id with any bit set above the low 32 is taken as a static ID and looked up in
            // StaticObjects, giving null when absent. Example: id 7 shifted right by 32 is 0, so
            // it is read as pack index 7.
            if (id >> 32 != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
            }
            else
            {
                int num = (int)id;
                object item;
                // Each index is built at most once per unpack; a repeated or cyclic reference
                // returns the instance already stored in objList.
                if (objList.TryGetValue(num, out item)) return item;
            
                // An index past the end of packList falls through to the final return null.
                if (num < packList.Count)
                {
                    Dictionary<string, object> dict = packList[num];
                    RandomToken obj = new RandomToken();
                    // The new token is recorded before its fields are read, so a child referring
                    // back to this index receives this same instance.
                    objList[num] = obj;
                
                    if (dict.TryGetValue("Pack_Num", out item)) obj.Pack_Num = System.Convert.ToInt32(item);
        
                    if (dict.TryGetValue("OnlyEncounter", out item)) obj.OnlyEncounter = System.Convert.ToBoolean(item);
        
                    if (dict.TryGetValue("Params", out item)) 
                    {
                        // The value is cast to List<object>, the shape Pack writes, and each entry
                        // goes through Convert.ToInt32.
                        List<object> subList = (List<object>)item;
                        obj.Params = new List<int>(subList.Count);
                        foreach (object val in subList) obj.Params.Add(System.Convert.ToInt32(val));
                    }
        
                    if (dict.TryGetValue("Invisible", out item)) obj.Invisible = System.Convert.ToBoolean(item);
        
                    if (dict.TryGetValue("HasDiscovery", out item)) obj.HasDiscovery = System.Convert.ToBoolean(item);
        
                    if (dict.TryGetValue("Rules", out item)) 
                    {
                        List<object> subList = (List<object>)item;
                        obj.Rules = new List<TokenRule>(subList.Count);
                        // Nested entries go to ClassCreator.UnPack with the shared packList and
                        // objList, so references between children resolve against one table.
                        foreach (object val in subList) obj.Rules.Add((TokenRule)ClassCreator.UnPack(val, packList, objList));
                    }
        
                    if (dict.TryGetValue("States", out item)) 
                    {
                        List<object> subList = (List<object>)item;
                        obj.States = new List<StringValue>(subList.Count);
                        foreach (object val in subList) obj.States.Add((StringValue)ClassCreator.UnPack(val, packList, objList));
                    }
        
                    // Name and Description hold tag IDs, matching what Pack stores under those
                    // keys.
                    if (dict.TryGetValue("ID", out item)) obj.ID = System.Convert.ToInt64(item);
                    if (dict.TryGetValue("Name", out item)) obj.Name_TagID = System.Convert.ToInt64(item);
                    if (dict.TryGetValue("Description", out item)) obj.Description_TagID = System.Convert.ToInt64(item);
        
                    if (dict.TryGetValue("Tokens", out item)) 
                    {
                        List<object> subList = (List<object>)item;
                        obj.Tokens = new List<ConditionTokenType>(subList.Count);
                        foreach (object val in subList) obj.Tokens.Add((ConditionTokenType)ClassCreator.UnPack(val, packList, objList));
                    }
              
                    return obj;
                }
            }
            return null;
        }







        /// <summary>
        /// Writes the plain binary form to a file; the Zip variant writes the same bytes after
        /// Utils.CompressData.
        /// </summary>
        public override void SerializeToBinFile(string fileName) { File.WriteAllBytes(fileName, SerializeBin()); }  

        public override void SerializeToBinFileZip(string fileName) { File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin())); }  
        
        public override byte[] SerializeBin()
        {
            // The writer is disposed by the using block after its contents are copied out with
            // ToArray.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }  
        
        /// <summary>
        /// Compresses the plain binary bytes; DeserializeBinZip reverses this with
        /// Utils.DecompressData before skipping the class name.
        /// </summary>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }  

        public override void SerializeBin(GBufferWriter bw) 
        {
            // The class name comes first: top-level readers discard it with ReadString, and a
            // parent reading this token as a child passes it to ClassCreator.Create to choose the
            // type to build.
            bw.Write("RandomToken");
        
            // Fields follow in a fixed order with no names or markers, so DeserializeBin must read
            // them in exactly this order and any change here needs the matching change there.
            bw.Write(OnlyEncounter);
        
            // List layout: count -1 means a null list, otherwise the count followed by the items.
            // An empty list writes 0 and reads back as an empty list, not null.
            if (Params == null)
            {
                bw.Write((int)-1);
            }
            else
            {
                bw.Write(Params.Count);
                for (int j = 0; j < Params.Count; j++)
                {
                    bw.Write(Params[j]);
                }
            }
        
            bw.Write(Invisible);
        
            bw.Write(HasDiscovery);
        
            if (Rules == null)
            {
                bw.Write((int)-1);
            }
            else
            {
                bw.Write(Rules.Count);
                for (int j = 0; j < Rules.Count; j++)
                {
                    // Each element starts with an int tag: -1 for a null element; -2 followed by
                    // the 64-bit static ID for a static object; otherwise the element's HashID,
                    // with its full body written only the first time this writer sees that HashID.
                    if (Rules[j] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (Rules[j].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Rules[j].Static_ObjectID);
                    }
                    else
                    {
                        int hashID = Rules[j].HashID;
                        bw.Write(hashID);
                        // The writer's saved-object set spans the whole stream, so an element
                        // shared between lists or between tokens is written once. Example: two
                        // slots holding the same rule both write its HashID, but only the first is
                        // followed by the body.
                        if (!bw.ContainSavedObject(hashID))
                        {
                            // Marked as saved before its body is written, so a reference back to
                            // it from inside that body writes only the HashID.
                            bw.AddToSaveObject(hashID);
                            Rules[j].SerializeBin(bw);
                        }
                    }
                }
            }
        
            if (States == null)
            {
                bw.Write((int)-1);
            }
            else
            {
                bw.Write(States.Count);
                for (int j = 0; j < States.Count; j++)
                {
                    if (States[j] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (States[j].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(States[j].Static_ObjectID);
                    }
                    else
                    {
                        int hashID = States[j].HashID;
                        bw.Write(hashID);
                        if (!bw.ContainSavedObject(hashID))
                        {
                            bw.AddToSaveObject(hashID);
                            States[j].SerializeBin(bw);
                        }
                    }
                }
            }
        
            // ID, Name_TagID and Description_TagID are written unconditionally, zero values
            // included.
            bw.Write(ID);
            bw.Write(Name_TagID);
            bw.Write(Description_TagID);
        
            if (Tokens == null)
            {
                bw.Write((int)-1);
            }
            else
            {
                bw.Write(Tokens.Count);
                for (int j = 0; j < Tokens.Count; j++)
                {
                    if (Tokens[j] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (Tokens[j].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Tokens[j].Static_ObjectID);
                    }
                    else
                    {
                        int hashID = Tokens[j].HashID;
                        bw.Write(hashID);
                        if (!bw.ContainSavedObject(hashID))
                        {
                            bw.AddToSaveObject(hashID);
                            Tokens[j].SerializeBin(bw);
                        }
                    }
                }
            }
        
        }
        
        /// <summary>
        /// The tagged-format file and byte wrappers mirror the plain ones but call
        /// SerializeBinVersionSafe.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName) { File.WriteAllBytes(fileName, SerializeBinVersionSafe()); }  

        public override void SerializeToBinFileVersionSafeZip(string fileName) { File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe())); }  
        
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

        public override void SerializeBinVersionSafe(GBufferWriter bw) 
        {
            // Class name first, as in the plain format, then an int count of field records and the
            // records themselves.
            bw.Write("RandomToken");

            // DeserializeBinVersionSafe reads this int as the number of field records to consume,
            // and ten records follow: OnlyEncounter, Params, Invisible, HasDiscovery, Rules,
            // States, ID, Name, Description and Tokens.
            bw.Write(10); //version

            // Each record begins with two string keys from Utils.GetHash, one built from numbers
            // and one from the field name and type; the ReadField table registers both, so a
            // record can be matched by either.
            bw.Write(Utils.GetHash(3279960049216526631, 3)); //OnlyEncounterID
            bw.Write(Utils.GetHash("OnlyEncounter", "bool"));
            // Reserves an int slot, writes the value, then seeks back, stores the position where
            // the record ends and returns there. The stored number is an absolute offset rather
            // than a byte count, and the reader assigns it directly to Position to skip an unknown
            // record. Example: a slot at offset 40 whose record ends at 49 ends up holding 49.
            int pos = bw.Position; bw.Write(pos); //length of field
            bw.Write(OnlyEncounter);
            int nextPos = bw.Position;
            bw.Position = pos; bw.Write(nextPos);
            bw.Position = nextPos;
        
            // Params uses the same -1 or count layout as the plain format, wrapped in the record
            // header.
            bw.Write(Utils.GetHash(5149305752422272857, 1)); //ParamsID
            bw.Write(Utils.GetHash("Params", "List<int>"));
            pos = bw.Position; bw.Write(pos); //length of field
            if (Params == null)
            {
                bw.Write((int)-1);
            }
            else
            {
                bw.Write(Params.Count);
                for (int j = 0; j < Params.Count; j++)
                {
                    bw.Write(Params[j]);
                }
            }
            nextPos = bw.Position;
            bw.Position = pos; bw.Write(nextPos);
            bw.Position = nextPos;
        
            bw.Write(Utils.GetHash(3998414670502441582, 3)); //InvisibleID
            bw.Write(Utils.GetHash("Invisible", "bool"));
            pos = bw.Position; bw.Write(pos); //length of field
            bw.Write(Invisible);
            nextPos = bw.Position;
            bw.Position = pos; bw.Write(nextPos);
            bw.Position = nextPos;
        
            bw.Write(Utils.GetHash(6883867754672271054, 3)); //HasDiscoveryID
            bw.Write(Utils.GetHash("HasDiscovery", "bool"));
            pos = bw.Position; bw.Write(pos); //length of field
            bw.Write(HasDiscovery);
            nextPos = bw.Position;
            bw.Position = pos; bw.Write(nextPos);
            bw.Position = nextPos;
        
            // Rules elements use the same -1, -2 plus static ID, or HashID tags as the plain
            // format, but new elements are written with SerializeBinVersionSafe so their own
            // fields are tagged records too.
            bw.Write(Utils.GetHash(2845328732032552277, 8033466432648357892)); //RulesID
            bw.Write(Utils.GetHash("Rules", "List<TokenRule>"));
            pos = bw.Position; bw.Write(pos); //length of field
            if (Rules == null)
            {
                bw.Write((int)-1);
            }
            else
            {
                bw.Write(Rules.Count);
                for (int j = 0; j < Rules.Count; j++)
                {
                    if (Rules[j] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (Rules[j].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Rules[j].Static_ObjectID);
                    }
                    else
                    {
                        int hashID = Rules[j].HashID;
                        bw.Write(hashID);
                        if (!bw.ContainSavedObject(hashID))
                        {
                            bw.AddToSaveObject(hashID);
                            Rules[j].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            nextPos = bw.Position;
            bw.Position = pos; bw.Write(nextPos);
            bw.Position = nextPos;
        
            bw.Write(Utils.GetHash(1129596355111790910, 6806624919212973961)); //StatesID
            bw.Write(Utils.GetHash("States", "List<StringValue>"));
            pos = bw.Position; bw.Write(pos); //length of field
            if (States == null)
            {
                bw.Write((int)-1);
            }
            else
            {
                bw.Write(States.Count);
                for (int j = 0; j < States.Count; j++)
                {
                    if (States[j] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (States[j].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(States[j].Static_ObjectID);
                    }
                    else
                    {
                        int hashID = States[j].HashID;
                        bw.Write(hashID);
                        if (!bw.ContainSavedObject(hashID))
                        {
                            bw.AddToSaveObject(hashID);
                            States[j].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            nextPos = bw.Position;
            bw.Position = pos; bw.Write(nextPos);
            bw.Position = nextPos;
        
            bw.Write(Utils.GetHash(3854986338613201393, 8)); //IDID
            bw.Write(Utils.GetHash("ID", "long"));
            pos = bw.Position; bw.Write(pos); //length of field
            bw.Write(ID);
            nextPos = bw.Position;
            bw.Position = pos; bw.Write(nextPos);
            bw.Position = nextPos;
        
            bw.Write(Utils.GetHash(8034326776488789977, 8)); //NameID
            bw.Write(Utils.GetHash("Name", "long"));
            pos = bw.Position; bw.Write(pos); //length of field
            bw.Write(Name_TagID);
            nextPos = bw.Position;
            bw.Position = pos; bw.Write(nextPos);
            bw.Position = nextPos;
        
            bw.Write(Utils.GetHash(1699941084605888104, 8)); //DescriptionID
            bw.Write(Utils.GetHash("Description", "long"));
            pos = bw.Position; bw.Write(pos); //length of field
            bw.Write(Description_TagID);
            nextPos = bw.Position;
            bw.Position = pos; bw.Write(nextPos);
            bw.Position = nextPos;
        
            bw.Write(Utils.GetHash(2745122366681063034, 6304981671079182696)); //TokensID
            bw.Write(Utils.GetHash("Tokens", "List<ConditionTokenType>"));
            pos = bw.Position; bw.Write(pos); //length of field
            if (Tokens == null)
            {
                bw.Write((int)-1);
            }
            else
            {
                bw.Write(Tokens.Count);
                for (int j = 0; j < Tokens.Count; j++)
                {
                    if (Tokens[j] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (Tokens[j].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Tokens[j].Static_ObjectID);
                    }
                    else
                    {
                        int hashID = Tokens[j].HashID;
                        bw.Write(hashID);
                        if (!bw.ContainSavedObject(hashID))
                        {
                            bw.AddToSaveObject(hashID);
                            Tokens[j].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // Back-patching happens after the whole list, nested element bodies included, so the
            // stored end position covers every nested record.
            nextPos = bw.Position;
            bw.Position = pos; bw.Write(nextPos);
            bw.Position = nextPos;
        
        } 

        /// <summary>
        /// A missing file leaves the token unchanged and reports nothing.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName) 
        { 
            if (File.Exists(fileName)) DeserializeBin(File.ReadAllBytes(fileName)); 
        } 

        public override void DeserializeFromBinFileZip(string fileName) 
        { 
            if (File.Exists(fileName)) DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName))); 
        }  
              
        public override void DeserializeBin(byte[] data) 
        { 
            // ReadString discards the class name that SerializeBin writes first; it is not
            // compared with this class's name.
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        } 
        
        public override void DeserializeBinZip(byte[] data) 
        { 
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }  

        public override void DeserializeBin(GBufferReader br) 
        {
            // Reads fields in exactly the order SerializeBin writes them; hashID and count are
            // reused for each list.
            int hashID = 0;
            int count = 0;

            OnlyEncounter = br.ReadBool();

            count = br.ReadInt32();
            // -1 restores null; any other count, including 0, builds a new list of that many
            // values.
            if (count == -1)
            {
                Params = null;
            }
            else
            {
                Params = new List<int>();
                for (int j = 0; j < count; j++)
                {
                    Params.Add(br.ReadInt32());
                }
            }

            Invisible = br.ReadBool();

            HasDiscovery = br.ReadBool();

            count = br.ReadInt32();
            if (count == -1)
            {
                Rules = null;
            }
            else
            {
                Rules = new List<TokenRule>();
                for (int j = 0; j < count; j++)
                {
                    hashID = br.ReadInt32();
                    // Tag -1 adds a null element, keeping positions aligned with the writer's
                    // list.
                    if (hashID == -1)
                    {
                        Rules.Add(null);
                        continue;
                    }
                    // Tag -2 is followed by a static ID; an ID of 0 or one missing from
                    // StaticObjects gives a null element, while the ID is still consumed so the
                    // stream stays aligned.
                    if (hashID == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        {
                            Rules.Add((TokenRule)ClassCreator.StaticObjects[id]);
                        }
                        else Rules.Add(null);
                        continue;
                    }

                    // A HashID already read in this stream means its body came earlier, so the
                    // earlier instance is reused and nothing more is read for this slot.
                    if (br.ContainReadObject(hashID))
                    {
                        Rules.Add((TokenRule)br.GetReadObject(hashID));
                    }
                    else
                    {
                        // First sighting: the child's own class-name string picks its type through
                        // ClassCreator.Create. The result is registered under its HashID before
                        // its fields are read, so references back to it inside its body resolve to
                        // this instance; if Create does not produce a TokenRule, null is added.
                        TokenRule obj = ClassCreator.Create(br.ReadString()) as TokenRule;
                        if (obj != null)
                        {
                            br.AddToReadObject(hashID, obj);
                            obj.DeserializeBin(br);
                        }
                        Rules.Add(obj);
                    }
                }
            }

            count = br.ReadInt32();
            if (count == -1)
            {
                States = null;
            }
            else
            {
                States = new List<StringValue>();
                for (int j = 0; j < count; j++)
                {
                    hashID = br.ReadInt32();
                    if (hashID == -1)
                    {
                        States.Add(null);
                        continue;
                    }
                    if (hashID == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        {
                            States.Add((StringValue)ClassCreator.StaticObjects[id]);
                        }
                        else States.Add(null);
                        continue;
                    }

                    if (br.ContainReadObject(hashID))
                    {
                        States.Add((StringValue)br.GetReadObject(hashID));
                    }
                    else
                    {
                        StringValue obj = ClassCreator.Create(br.ReadString()) as StringValue;
                        if (obj != null)
                        {
                            br.AddToReadObject(hashID, obj);
                            obj.DeserializeBin(br);
                        }
                        States.Add(obj);
                    }
                }
            }

            // The three long fields sit between States and Tokens, matching the writer's order.
            ID = br.ReadInt64();

            Name_TagID = br.ReadInt64();

            Description_TagID = br.ReadInt64();

            count = br.ReadInt32();
            if (count == -1)
            {
                Tokens = null;
            }
            else
            {
                Tokens = new List<ConditionTokenType>();
                for (int j = 0; j < count; j++)
                {
                    hashID = br.ReadInt32();
                    if (hashID == -1)
                    {
                        Tokens.Add(null);
                        continue;
                    }
                    if (hashID == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        {
                            Tokens.Add((ConditionTokenType)ClassCreator.StaticObjects[id]);
                        }
                        else Tokens.Add(null);
                        continue;
                    }

                    if (br.ContainReadObject(hashID))
                    {
                        Tokens.Add((ConditionTokenType)br.GetReadObject(hashID));
                    }
                    else
                    {
                        ConditionTokenType obj = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
                        if (obj != null)
                        {
                            br.AddToReadObject(hashID, obj);
                            obj.DeserializeBin(br);
                        }
                        Tokens.Add(obj);
                    }
                }
            }

        }
        


        
        /// <summary>
        /// Builds a new token with the default constructor, so OnObjectCreated is raised, then
        /// fills it from the stream; the byte-array overload first discards the class name.
        /// </summary>
        public static RandomToken DeserializeObject(byte[] data) 
        { 
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br); 
            }
        }
        
        public static RandomToken DeserializeObject(GBufferReader br) 
        { 
            RandomToken obj = new RandomToken(); 
            obj.DeserializeBin(br); 
            return obj; 
        }



        
        
        
        /// <summary>
        /// Signature of a field reader: consumes one record's payload from br and stores it into
        /// obj.
        /// </summary>
        private delegate void DReadRandomTokenField(GBufferReader br, RandomToken obj);
        
        /// <summary>
        /// Maps each record key to the code that reads its payload. Every field appears twice, once
        /// under the number-based key and once under the name-and-type key, with identical bodies,
        /// so a record matches whichever key is tried. The table is static and shared by all
        /// instances.
        /// </summary>
        private static Dictionary<string, DReadRandomTokenField> ReadField = new Dictionary<string, DReadRandomTokenField>()
        {
            //OnlyEncounterID
			[Utils.GetHash("OnlyEncounter", "bool")] = (br, obj) => { obj.OnlyEncounter = br.ReadBool(); },
			[Utils.GetHash(3279960049216526631, 3)] = (br, obj) => { obj.OnlyEncounter = br.ReadBool(); },
            //ParamsID
			[Utils.GetHash("Params", "List<int>")] = (br, obj) => 
			{
				// Same -1 or count layout as the writer's Params record.
				int count = br.ReadInt32();
				if (count == -1)
				{
					obj.Params = null;
				}
				else
				{
					obj.Params = new List<int>();
					for (int j = 0; j < count; j++)
					{
						obj.Params.Add(br.ReadInt32());
					}
				}
			},
			[Utils.GetHash(5149305752422272857, 1)] = (br, obj) => 
			{
				int count = br.ReadInt32();
				if (count == -1)
				{
					obj.Params = null;
				}
				else
				{
					obj.Params = new List<int>();
					for (int j = 0; j < count; j++)
					{
						obj.Params.Add(br.ReadInt32());
					}
				}
			},
            //InvisibleID
			[Utils.GetHash("Invisible", "bool")] = (br, obj) => { obj.Invisible = br.ReadBool(); },
			[Utils.GetHash(3998414670502441582, 3)] = (br, obj) => { obj.Invisible = br.ReadBool(); },
            //HasDiscoveryID
			[Utils.GetHash("HasDiscovery", "bool")] = (br, obj) => { obj.HasDiscovery = br.ReadBool(); },
			[Utils.GetHash(6883867754672271054, 3)] = (br, obj) => { obj.HasDiscovery = br.ReadBool(); },
            //RulesID
			[Utils.GetHash("Rules", "List<TokenRule>")] = (br, obj) => 
			{
				// Reads Rules as DeserializeBin does, except that a newly created child is filled
				// with DeserializeBinVersionSafe, matching how SerializeBinVersionSafe wrote it.
				int hashID = 0;
				int count = br.ReadInt32();
				if (count == -1)
				{
					obj.Rules = null;
				}
				else
				{
					obj.Rules = new List<TokenRule>();
					for (int j = 0; j < count; j++)
					{
						hashID = br.ReadInt32();
						if (hashID == -1)
						{
							obj.Rules.Add(null);
							continue;
						}
						if (hashID == -2)
						{
							long id = br.ReadInt64();
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
							{
								obj.Rules.Add((TokenRule)ClassCreator.StaticObjects[id]);
							}
							else obj.Rules.Add(null);
							continue;
						}
						if (br.ContainReadObject(hashID))
						{
							obj.Rules.Add((TokenRule)br.GetReadObject(hashID));
						}
						else
						{
							// The child is registered before reading so back-references inside it
							// resolve to this instance; a type name that does not produce a
							// TokenRule adds null.
							TokenRule vObj = ClassCreator.Create(br.ReadString()) as TokenRule;
							if (vObj != null)
							{
								br.AddToReadObject(hashID, vObj);
								vObj.DeserializeBinVersionSafe(br);
							}
							obj.Rules.Add(vObj);
						}
					}
				}
			},
			[Utils.GetHash(2845328732032552277, 8033466432648357892)] = (br, obj) => 
			{
				// Same body as the name-keyed Rules reader above; only the dictionary key differs.
				int hashID = 0;
				int count = br.ReadInt32();
				if (count == -1)
				{
					obj.Rules = null;
				}
				else
				{
					obj.Rules = new List<TokenRule>();
					for (int j = 0; j < count; j++)
					{
						hashID = br.ReadInt32();
						if (hashID == -1)
						{
							obj.Rules.Add(null);
							continue;
						}
						if (hashID == -2)
						{
							long id = br.ReadInt64();
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
							{
								obj.Rules.Add((TokenRule)ClassCreator.StaticObjects[id]);
							}
							else obj.Rules.Add(null);
							continue;
						}
						if (br.ContainReadObject(hashID))
						{
							obj.Rules.Add((TokenRule)br.GetReadObject(hashID));
						}
						else
						{
							TokenRule vObj = ClassCreator.Create(br.ReadString()) as TokenRule;
							if (vObj != null)
							{
								br.AddToReadObject(hashID, vObj);
								vObj.DeserializeBinVersionSafe(br);
							}
							obj.Rules.Add(vObj);
						}
					}
				}
			},
            //StatesID
			[Utils.GetHash("States", "List<StringValue>")] = (br, obj) => 
			{
				// States records: -1 for a null element, -2 plus a static ID, or a HashID followed
				// by a tagged body on first sighting.
				int hashID = 0;
				int count = br.ReadInt32();
				if (count == -1)
				{
					obj.States = null;
				}
				else
				{
					obj.States = new List<StringValue>();
					for (int j = 0; j < count; j++)
					{
						hashID = br.ReadInt32();
						if (hashID == -1)
						{
							obj.States.Add(null);
							continue;
						}
						if (hashID == -2)
						{
							long id = br.ReadInt64();
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
							{
								obj.States.Add((StringValue)ClassCreator.StaticObjects[id]);
							}
							else obj.States.Add(null);
							continue;
						}
						if (br.ContainReadObject(hashID))
						{
							obj.States.Add((StringValue)br.GetReadObject(hashID));
						}
						else
						{
							StringValue vObj = ClassCreator.Create(br.ReadString()) as StringValue;
							if (vObj != null)
							{
								br.AddToReadObject(hashID, vObj);
								vObj.DeserializeBinVersionSafe(br);
							}
							obj.States.Add(vObj);
						}
					}
				}
			},
			[Utils.GetHash(1129596355111790910, 6806624919212973961)] = (br, obj) => 
			{
				// Same body as the States reader above, registered under the number-based key.
				int hashID = 0;
				int count = br.ReadInt32();
				if (count == -1)
				{
					obj.States = null;
				}
				else
				{
					obj.States = new List<StringValue>();
					for (int j = 0; j < count; j++)
					{
						hashID = br.ReadInt32();
						if (hashID == -1)
						{
							obj.States.Add(null);
							continue;
						}
						if (hashID == -2)
						{
							long id = br.ReadInt64();
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
							{
								obj.States.Add((StringValue)ClassCreator.StaticObjects[id]);
							}
							else obj.States.Add(null);
							continue;
						}
						if (br.ContainReadObject(hashID))
						{
							obj.States.Add((StringValue)br.GetReadObject(hashID));
						}
						else
						{
							StringValue vObj = ClassCreator.Create(br.ReadString()) as StringValue;
							if (vObj != null)
							{
								br.AddToReadObject(hashID, vObj);
								vObj.DeserializeBinVersionSafe(br);
							}
							obj.States.Add(vObj);
						}
					}
				}
			},
            //IDID
			[Utils.GetHash("ID", "long")] = (br, obj) => { obj.ID = br.ReadInt64(); },
			[Utils.GetHash(3854986338613201393, 8)] = (br, obj) => { obj.ID = br.ReadInt64(); },
            //NameID
			[Utils.GetHash("Name", "long")] = (br, obj) => { obj.Name_TagID = br.ReadInt64(); },
			[Utils.GetHash(8034326776488789977, 8)] = (br, obj) => { obj.Name_TagID = br.ReadInt64(); },
            //DescriptionID
			[Utils.GetHash("Description", "long")] = (br, obj) => { obj.Description_TagID = br.ReadInt64(); },
			[Utils.GetHash(1699941084605888104, 8)] = (br, obj) => { obj.Description_TagID = br.ReadInt64(); },
            //TokensID
			[Utils.GetHash("Tokens", "List<ConditionTokenType>")] = (br, obj) => 
			{
				// Tokens records follow the Rules pattern, creating children through
				// ClassCreator.Create and reading them in the tagged format.
				int hashID = 0;
				int count = br.ReadInt32();
				if (count == -1)
				{
					obj.Tokens = null;
				}
				else
				{
					obj.Tokens = new List<ConditionTokenType>();
					for (int j = 0; j < count; j++)
					{
						hashID = br.ReadInt32();
						if (hashID == -1)
						{
							obj.Tokens.Add(null);
							continue;
						}
						if (hashID == -2)
						{
							long id = br.ReadInt64();
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
							{
								obj.Tokens.Add((ConditionTokenType)ClassCreator.StaticObjects[id]);
							}
							else obj.Tokens.Add(null);
							continue;
						}
						if (br.ContainReadObject(hashID))
						{
							obj.Tokens.Add((ConditionTokenType)br.GetReadObject(hashID));
						}
						else
						{
							ConditionTokenType vObj = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
							if (vObj != null)
							{
								br.AddToReadObject(hashID, vObj);
								vObj.DeserializeBinVersionSafe(br);
							}
							obj.Tokens.Add(vObj);
						}
					}
				}
			},
			[Utils.GetHash(2745122366681063034, 6304981671079182696)] = (br, obj) => 
			{
				// Same body as the Tokens reader above under the other key.
				int hashID = 0;
				int count = br.ReadInt32();
				if (count == -1)
				{
					obj.Tokens = null;
				}
				else
				{
					obj.Tokens = new List<ConditionTokenType>();
					for (int j = 0; j < count; j++)
					{
						hashID = br.ReadInt32();
						if (hashID == -1)
						{
							obj.Tokens.Add(null);
							continue;
						}
						if (hashID == -2)
						{
							long id = br.ReadInt64();
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
							{
								obj.Tokens.Add((ConditionTokenType)ClassCreator.StaticObjects[id]);
							}
							else obj.Tokens.Add(null);
							continue;
						}
						if (br.ContainReadObject(hashID))
						{
							obj.Tokens.Add((ConditionTokenType)br.GetReadObject(hashID));
						}
						else
						{
							ConditionTokenType vObj = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
							if (vObj != null)
							{
								br.AddToReadObject(hashID, vObj);
								vObj.DeserializeBinVersionSafe(br);
							}
							obj.Tokens.Add(vObj);
						}
					}
				}
			}
        };

        public override bool DeserializeBinVersionSafe(GBufferReader br) 
        {
            // Returns false when any exception is thrown while reading; the message goes to Error,
            // and fields read before the failure keep their new values.
            bool isRead = true;
            try {
            // The record count written right after the class name; each iteration consumes one
            // whole record.
            int fieldsCount = br.ReadInt32();
            for (int i = 0; i < fieldsCount; i++)
            {
                DeserializeFieldVersionSafe(br);
            }
        } catch (Exception error) { isRead = false; Error.AddError(error.Message); }
            return isRead;
        } 

        private void DeserializeFieldVersionSafe(GBufferReader br) 
        {
            // Record header as SerializeBinVersionSafe writes it: number-based key, name-and-type
            // key, then the end position.
            string hashName = br.ReadString();
            string fieldName = br.ReadString();
            int pos = br.ReadInt32(); //length of field
            // Tries the number-based key first; on a miss it logs the field name and then tries
            // the name-and-type key.
            if (ReadField.ContainsKey(hashName))
            {
                ReadField[hashName](br, this); 
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID RandomToken." + fieldName + " not found. Try load by hashName...");

                if (ReadField.ContainsKey(fieldName))
                {
                    ReadField[fieldName](br, this); 
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName RandomToken." + fieldName + " not found. Goto next field.");
                    // Neither key is known: jump to the stored end position so the next record is
                    // read from its start. This lets data carrying extra fields still load.
                    br.Position = pos;
                }
            }
        } 
 




        /// <summary>
        /// File wrappers do nothing when the file is missing; the Zip variant decompresses before
        /// the class name is discarded.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName) 
        { 
            if (File.Exists(fileName)) DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName))); 
        }  

        public override void DeserializeFromBinFileVersionSafe(string fileName) 
        { 
            if (File.Exists(fileName)) DeserializeBinVersionSafe(File.ReadAllBytes(fileName)); 
        }  
              
        /// <summary>
        /// The bool result of the reader overload is not passed back from these byte-array forms;
        /// failures surface only through Error.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data) 
        { 
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        } 
        
        public override void DeserializeBinVersionSafeZip(byte[] data) 
        { 
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }  
        
        /// <summary>
        /// Builds a fresh token with the default constructor and fills it in the tagged format; a
        /// failed read still returns the partly filled object.
        /// </summary>
        public static RandomToken DeserializeObjectVersionSafe(byte[] data) 
        { 
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br); 
            }
        }
        
        public static RandomToken DeserializeObjectVersionSafe(GBufferReader br) 
        { 
            RandomToken obj = new RandomToken(); 
            obj.DeserializeBinVersionSafe(br); 
            return obj; 
        }

        /// <summary>
        /// Estimates how many items Save will write so a progress display can be sized first.
        /// Counts mirror Save: 1 for the object's header and 1 for its end item, 1 for each bool
        /// written when true and each nonzero long, and per list 1 header, 1 count, one per element
        /// and 1 end. Example: three Params add 1+1+3+1 = 6.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue += 1;
              
            //OnlyEncounter
            if (OnlyEncounter)
            {
                pc.IncMax(1);
            }
              
            //Params
            if (Params != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int j = 0; j < Params.Count; j++)
                {
                    pc.IncMax(1);
                }
                pc.IncMax(1);
            }

            
            //Invisible
            if (Invisible)
            {
                pc.IncMax(1);
            }
              
            //HasDiscovery
            if (HasDiscovery)
            {
                pc.IncMax(1);
            }
              
            //Rules
            if (Rules != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int j = 0; j < Rules.Count; j++)
                {
                    // Null and static elements cost one item each; an unseen element is recorded
                    // in ObjSet by GetHashCode and counted by recursing into its own CalcMaxSize;
                    // a seen one costs one reference item, as in Save.
                    if (Rules[j] == null)
                    {
                        pc.IncMax(1);
                    }
                    else if (Rules[j].TokenRule_ObjectID != 0)
                    {
                        pc.IncMax(1);
                    }
                    else if (!pc.ObjSet.Contains(Rules[j].GetHashCode()))
                    {
                        pc.ObjSet.Add(Rules[j].GetHashCode());
                        Rules[j].CalcMaxSize(pc);
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
                pc.IncMax(1);
            }
            
            //States
            if (States != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int j = 0; j < States.Count; j++)
                {
                    if (States[j] == null)
                    {
                        pc.IncMax(1);
                    }
                    else if (States[j].StringValue_ObjectID != 0)
                    {
                        pc.IncMax(1);
                    }
                    else if (!pc.ObjSet.Contains(States[j].GetHashCode()))
                    {
                        pc.ObjSet.Add(States[j].GetHashCode());
                        States[j].CalcMaxSize(pc);
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
                pc.IncMax(1);
            }

            
            //IDID
            if (ID != 0)
            {
                pc.IncMax(1);
            }
            
            //NameID
            if (Name_TagID != 0)
            {
                pc.IncMax(1);
            }
            
            //DescriptionID
            if (Description_TagID != 0)
            {
                pc.IncMax(1);
            }
            
            //Tokens
            if (Tokens != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int j = 0; j < Tokens.Count; j++)
                {
                    if (Tokens[j] == null)
                    {
                        pc.IncMax(1);
                    }
                    else if (Tokens[j].ConditionTokenType_ObjectID != 0)
                    {
                        pc.IncMax(1);
                    }
                    else if (!pc.ObjSet.Contains(Tokens[j].GetHashCode()))
                    {
                        pc.ObjSet.Add(Tokens[j].GetHashCode());
                        Tokens[j].CalcMaxSize(pc);
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
                pc.IncMax(1);
            }

            pc.MaxValue += 1;
        }

        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // The progress maximum is computed before writing starts, and only when a ProgressCalc
            // is supplied.
            if (prg != null) CalcMaxSize(prg);
            byte[] buf = null;

            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // Writes the root with this class's fixed ClassID string as its objID and its
                // unsigned GetHashCode as its hash; the text is built in memory and written to the
                // file after the saver is disposed.
                Save(fs, "RandomToken", "5718A23083011CB8", ((uint)GetHashCode()).ToString(), "");
                buf = fs.ToArray();
            }
            File.WriteAllBytes(fileName, buf);
        }

        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            // SaveStr hands the file name to FileStringSaver and does no file writing of its own.
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                 Save(fs, "RandomToken", "5718A23083011CB8", ((uint)GetHashCode()).ToString(), "");
            }
        }

        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // A non-empty objID writes a full class header; nested elements are saved with an
            // empty objID and get a bare header with only name, key and hash, which Load treats as
            // an inline element because its mode is not 'P'.
            if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "5718A23083011CB8", FieldID = objID, KeyValue = key, Hash = objHash });
            else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            //OnlyEncounter
            if (OnlyEncounter)
            {
                // Bools are written only when true and longs only when nonzero; Load leaves absent
                // fields at their current values, so loading into a token that already holds true
                // or a nonzero ID does not reset it.
                fs.Write(new FSItem('P') { Name = "OnlyEncounter", FieldType = "Bool", FieldID = "2D84C2496B061927", Value = OnlyEncounter.ToString() });
            }
            
            //Params
            if (Params != null)
            {
                // Lists are bracketed by an 'O' item and an 'E' item sharing the field's FieldID,
                // with a Count item first; Load sizes the list from the count and scans to the 'E'
                // to finish.
                fs.Write(new FSItem('O') { Name = "Params", FieldID = "4776024CB5014F59", ListType = "List", FieldType = "Int", Hash = ((uint)Params.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Params.Count.ToString() });
                for (int j = 0; j < Params.Count; j++)
                {
                    fs.Write(new FSItem('P') { Name = "Params[" + j + "]", Value = Params[j].ToString() });
                }
                fs.Write(new FSItem('E') { Name = "Params", FieldID = "4776024CB5014F59" });
            }

            
            //Invisible
            if (Invisible)
            {
                fs.Write(new FSItem('P') { Name = "Invisible", FieldType = "Bool", FieldID = "377D38F55402326E", Value = Invisible.ToString() });
            }
            
            //HasDiscovery
            if (HasDiscovery)
            {
                fs.Write(new FSItem('P') { Name = "HasDiscovery", FieldType = "Bool", FieldID = "5F8869402601AECE", Value = HasDiscovery.ToString() });
            }
            
            //Rules
            if (Rules != null)
            {
                fs.Write(new FSItem('O') { Name = "Rules", FieldID = "277CA36816034D55", ListType = "List", FieldType = "Class", ClassID = "6F7C9B284907A804", Hash = ((uint)Rules.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Rules.Count.ToString() });
                for (int j = 0; j < Rules.Count; j++)
                {
                    // Each element becomes a 'P' with Value null, a 'P' carrying the static ID,
                    // the element saved inline on first sight, or a 'P' carrying only its hash for
                    // repeats; identity is GetHashCode, tracked in fs.ObjSet across the whole
                    // save.
                    if (Rules[j] == null) fs.Write(new FSItem('P') { Name = "Rules[" + j + "]", Value = "null" });
                    else if (Rules[j].TokenRule_ObjectID != 0)
                    {
                        fs.Write(new FSItem('P') { Name = "Rules[" + j + "]", StaticID = Rules[j].TokenRule_ObjectID.ToString() });
                    }
                    else if (!fs.ObjSet.Contains(Rules[j].GetHashCode()))
                    {
                        // Added to ObjSet before the element is saved, so a reference back to it
                        // from inside its body writes only its hash.
                        fs.ObjSet.Add(Rules[j].GetHashCode());
                        Rules[j].Save(fs, "Rules[" + j + "]", "", ((uint)Rules[j].GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Rules[" + j + "]", Hash = ((uint)Rules[j].GetHashCode()).ToString() });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Rules", FieldID = "277CA36816034D55" });
            }
            
            //States
            if (States != null)
            {
                fs.Write(new FSItem('O') { Name = "States", FieldID = "0FAD21E66E03A93E", ListType = "List", FieldType = "Class", ClassID = "5E75FD4D0D02DF89", Hash = ((uint)States.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = States.Count.ToString() });
                for (int j = 0; j < States.Count; j++)
                {
                    if (States[j] == null) fs.Write(new FSItem('P') { Name = "States[" + j + "]", Value = "null" });
                    else if (States[j].StringValue_ObjectID != 0)
                    {
                        fs.Write(new FSItem('P') { Name = "States[" + j + "]", StaticID = States[j].StringValue_ObjectID.ToString() });
                    }
                    else if (!fs.ObjSet.Contains(States[j].GetHashCode()))
                    {
                        fs.ObjSet.Add(States[j].GetHashCode());
                        States[j].Save(fs, "States[" + j + "]", "", ((uint)States[j].GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "States[" + j + "]", Hash = ((uint)States[j].GetHashCode()).ToString() });
                    }
                }
                fs.Write(new FSItem('E') { Name = "States", FieldID = "0FAD21E66E03A93E" });
            }
            
            //IDID
            if (ID != 0)
            {
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
            }
            
            //NameID
            if (Name_TagID != 0)
            {
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
            }
            
            //DescriptionID
            if (Description_TagID != 0)
            {
                fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
            }
            
            //Tokens
            if (Tokens != null)
            {
                fs.Write(new FSItem('O') { Name = "Tokens", FieldID = "2618A23F8B011E7A", ListType = "List", FieldType = "Class", ClassID = "577FCB6CB4060168", Hash = ((uint)Tokens.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Tokens.Count.ToString() });
                for (int j = 0; j < Tokens.Count; j++)
                {
                    if (Tokens[j] == null) fs.Write(new FSItem('P') { Name = "Tokens[" + j + "]", Value = "null" });
                    else if (Tokens[j].ConditionTokenType_ObjectID != 0)
                    {
                        fs.Write(new FSItem('P') { Name = "Tokens[" + j + "]", StaticID = Tokens[j].ConditionTokenType_ObjectID.ToString() });
                    }
                    else if (!fs.ObjSet.Contains(Tokens[j].GetHashCode()))
                    {
                        fs.ObjSet.Add(Tokens[j].GetHashCode());
                        Tokens[j].Save(fs, "Tokens[" + j + "]", "", ((uint)Tokens[j].GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Tokens[" + j + "]", Hash = ((uint)Tokens[j].GetHashCode()).ToString() });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Tokens", FieldID = "2618A23F8B011E7A" });
            }

            // Closes the object with an 'E' item; Load stops at the first 'E' it meets at this
            // level.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        public override void Load(string fileName, ProgressCalc prg = null)
        {
            // With no file, nothing is read and the token is unchanged.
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

        public override void Load(FileStringLoader sr)
        {
            // Reads items until end of input or the first 'E', which is this object's own end
            // marker because each known list below is consumed through its own closing item. A 'P'
            // item whose FieldID matches no case is passed over, and fields absent from the file
            // keep their current values.
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                if (item.Mode == 'E') break;
                switch (item.FieldID)
                {
                    case "2D84C2496B061927":
                        //OnlyEncounter
                        FSItem o1 = item;
                        // The item is applied only when its FieldType is Bool, as Save writes it;
                        // otherwise the block below scans forward for an 'E' with this FieldID.
                        if (item.FieldType == "Bool")
                        {
                            if (o1.Mode == 'E' && o1.FieldID == "2D84C2496B061927") break;
                            OnlyEncounter = o1.AsBool();
                            break;
                        }
						// Reached only on a type mismatch: skip items until this field's end
						// marker or end of input.
						if (o1.Mode != 'E' || (o1.Mode == 'E' && o1.FieldID != "2D84C2496B061927"))
						{
							do
							{
								o1 = sr.Read();
								if (o1.Mode == 'E' && o1.FieldID == "2D84C2496B061927") break;
							}
							while (!sr.EndFile);
						}
                        break;
                    case "4776024CB5014F59":
                        //Params
                        FSItem o2 = item;
                        // Reads the Count item, sizes the list with zeros, then fills by index. An
                        // early end marker stops filling and leaves the rest at 0, so a count of 3
                        // with only two values gives [a, b, 0]; an unparsable count gives 0 and an
                        // empty list.
                        if (item.ListType == "List" && item.FieldType == "Int")
                        {
                            o2 = sr.Read();
							int cnt = 0;
							int.TryParse(o2.Value, out cnt);
                            Params = new List<int>(new int[cnt]);
                            for (int i = 0; i < cnt; i++)
                            {
                                o2 = sr.Read();
                                if (o2.Mode == 'E' && o2.FieldID == "4776024CB5014F59") break;
                                Params[i] = o2.AsInt();
                            }
                        }
						// Consumes the list's closing 'E' after the values, or skips the whole
						// block when the header did not match, so the outer loop never takes the
						// list's end for the object's end.
						if (o2.Mode != 'E' || (o2.Mode == 'E' && o2.FieldID != "4776024CB5014F59"))
						{
							do
							{
								o2 = sr.Read();
								if (o2.Mode == 'E' && o2.FieldID == "4776024CB5014F59") break;
							}
							while (!sr.EndFile);
						}
                        break;
                    case "377D38F55402326E":
                        //Invisible
                        FSItem o3 = item;
                        if (item.FieldType == "Bool")
                        {
                            if (o3.Mode == 'E' && o3.FieldID == "377D38F55402326E") break;
                            Invisible = o3.AsBool();
                            break;
                        }
						if (o3.Mode != 'E' || (o3.Mode == 'E' && o3.FieldID != "377D38F55402326E"))
						{
							do
							{
								o3 = sr.Read();
								if (o3.Mode == 'E' && o3.FieldID == "377D38F55402326E") break;
							}
							while (!sr.EndFile);
						}
                        break;
                    case "5F8869402601AECE":
                        //HasDiscovery
                        FSItem o4 = item;
                        if (item.FieldType == "Bool")
                        {
                            if (o4.Mode == 'E' && o4.FieldID == "5F8869402601AECE") break;
                            HasDiscovery = o4.AsBool();
                            break;
                        }
						if (o4.Mode != 'E' || (o4.Mode == 'E' && o4.FieldID != "5F8869402601AECE"))
						{
							do
							{
								o4 = sr.Read();
								if (o4.Mode == 'E' && o4.FieldID == "5F8869402601AECE") break;
							}
							while (!sr.EndFile);
						}
                        break;
                    case "277CA36816034D55":
                        //Rules
                        FSItem o5 = item;
                        // The ClassID must match the one Save writes for Rules; otherwise the
                        // block is skipped to its end marker.
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "6F7C9B284907A804")
                        {
                            o5 = sr.Read();
							int cnt = 0;
							int.TryParse(o5.Value, out cnt);
                            // Pre-filled with nulls so elements can be set by index; slots never
                            // resolved stay null.
                            Rules = new List<TokenRule>(new TokenRule[cnt]);
                            for (int i = 0; i < cnt; i++)
                            {
                                o5 = sr.Read();
                                if (o5.Mode == 'E' && o5.FieldID == "277CA36816034D55") break;
                                long id = 0;
                                uint hash = 0;
                                TokenRule obj = null;
                                // Resolution order: a nonzero static ID found in StaticObjects;
                                // else a hash already loaded from this file; else, for an inline
                                // object header, a new TokenRule read from the following items. A
                                // 'P' whose static ID or hash cannot be resolved, or one with
                                // Value null, leaves the slot null.
                                if (!String.IsNullOrEmpty(o5.StaticID) && o5.StaticID != "0")
                                {
                                    Int64.TryParse(o5.StaticID, out id);
                                }
                                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                {
                                    obj = (TokenRule)ClassCreator.StaticObjects[id];
                                }
                                else
                                {
                                    if (!String.IsNullOrEmpty(o5.Hash) && o5.Hash != "0")
                                    {
                                        uint.TryParse(o5.Hash, out hash);
                                    }
                                    if (hash != 0 && sr.Exists(hash))
                                    {
                                        obj = (TokenRule)sr.Objects[hash];
                                    }
                                    else if (o5.Mode != 'P')
                                    {
                                        obj = new TokenRule();
                                        // Registered under its hash before loading, so later
                                        // hash-only references, including ones inside its own
                                        // body, resolve to this instance.
                                        if (hash != 0)
                                        {
                                            sr.Objects[hash] = obj;
                                        }
                                        // The nested Load reads through the element's own 'E'
                                        // item, leaving the reader at the next element.
                                        obj.Load(sr);
                                    }
                                }
                                Rules[i] = obj;
                            }
                        }
						if (o5.Mode != 'E' || (o5.Mode == 'E' && o5.FieldID != "277CA36816034D55"))
						{
							do
							{
								o5 = sr.Read();
								if (o5.Mode == 'E' && o5.FieldID == "277CA36816034D55") break;
							}
							while (!sr.EndFile);
						}
                        break;
                    case "0FAD21E66E03A93E":
                        //States
                        FSItem o6 = item;
                        // States follow the Rules pattern, checking the StringValue ClassID and
                        // building StringValue elements.
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "5E75FD4D0D02DF89")
                        {
                            o6 = sr.Read();
							int cnt = 0;
							int.TryParse(o6.Value, out cnt);
                            States = new List<StringValue>(new StringValue[cnt]);
                            for (int i = 0; i < cnt; i++)
                            {
                                o6 = sr.Read();
                                if (o6.Mode == 'E' && o6.FieldID == "0FAD21E66E03A93E") break;
                                long id = 0;
                                uint hash = 0;
                                StringValue obj = null;
                                if (!String.IsNullOrEmpty(o6.StaticID) && o6.StaticID != "0")
                                {
                                    Int64.TryParse(o6.StaticID, out id);
                                }
                                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                {
                                    obj = (StringValue)ClassCreator.StaticObjects[id];
                                }
                                else
                                {
                                    if (!String.IsNullOrEmpty(o6.Hash) && o6.Hash != "0")
                                    {
                                        uint.TryParse(o6.Hash, out hash);
                                    }
                                    if (hash != 0 && sr.Exists(hash))
                                    {
                                        obj = (StringValue)sr.Objects[hash];
                                    }
                                    else if (o6.Mode != 'P')
                                    {
                                        obj = new StringValue();
                                        if (hash != 0)
                                        {
                                            sr.Objects[hash] = obj;
                                        }
                                        obj.Load(sr);
                                    }
                                }
                                States[i] = obj;
                            }
                        }
						if (o6.Mode != 'E' || (o6.Mode == 'E' && o6.FieldID != "0FAD21E66E03A93E"))
						{
							do
							{
								o6 = sr.Read();
								if (o6.Mode == 'E' && o6.FieldID == "0FAD21E66E03A93E") break;
							}
							while (!sr.EndFile);
						}
                        break;
                    case "357FA9A67F0609F1":
                        //IDID
                        FSItem o7 = item;
                        // ID, Name and Description are applied only with FieldType Long, matching
                        // the items Save writes for nonzero values.
                        if (item.FieldType == "Long")
                        {
                            if (o7.Mode == 'E' && o7.FieldID == "357FA9A67F0609F1") break;
                            ID = o7.AsLong();
                            break;
                        }
						if (o7.Mode != 'E' || (o7.Mode == 'E' && o7.FieldID != "357FA9A67F0609F1"))
						{
							do
							{
								o7 = sr.Read();
								if (o7.Mode == 'E' && o7.FieldID == "357FA9A67F0609F1") break;
							}
							while (!sr.EndFile);
						}
                        break;
                    case "6F7FA9A2B20607D9":
                        //NameID
                        FSItem o8 = item;
                        if (item.FieldType == "Long")
                        {
                            if (o8.Mode == 'E' && o8.FieldID == "6F7FA9A2B20607D9") break;
                            Name_TagID = o8.AsLong();
                            break;
                        }
						if (o8.Mode != 'E' || (o8.Mode == 'E' && o8.FieldID != "6F7FA9A2B20607D9"))
						{
							do
							{
								o8 = sr.Read();
								if (o8.Mode == 'E' && o8.FieldID == "6F7FA9A2B20607D9") break;
							}
							while (!sr.EndFile);
						}
                        break;
                    case "17976768E706B668":
                        //DescriptionID
                        FSItem o9 = item;
                        if (item.FieldType == "Long")
                        {
                            if (o9.Mode == 'E' && o9.FieldID == "17976768E706B668") break;
                            Description_TagID = o9.AsLong();
                            break;
                        }
						if (o9.Mode != 'E' || (o9.Mode == 'E' && o9.FieldID != "17976768E706B668"))
						{
							do
							{
								o9 = sr.Read();
								if (o9.Mode == 'E' && o9.FieldID == "17976768E706B668") break;
							}
							while (!sr.EndFile);
						}
                        break;
                    case "2618A23F8B011E7A":
                        //Tokens
                        FSItem o10 = item;
                        // Tokens follow the Rules pattern; inline elements are loaded into a new
                        // ConditionTokenType.
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "577FCB6CB4060168")
                        {
                            o10 = sr.Read();
							int cnt = 0;
							int.TryParse(o10.Value, out cnt);
                            Tokens = new List<ConditionTokenType>(new ConditionTokenType[cnt]);
                            for (int i = 0; i < cnt; i++)
                            {
                                o10 = sr.Read();
                                if (o10.Mode == 'E' && o10.FieldID == "2618A23F8B011E7A") break;
                                long id = 0;
                                uint hash = 0;
                                ConditionTokenType obj = null;
                                if (!String.IsNullOrEmpty(o10.StaticID) && o10.StaticID != "0")
                                {
                                    Int64.TryParse(o10.StaticID, out id);
                                }
                                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                {
                                    obj = (ConditionTokenType)ClassCreator.StaticObjects[id];
                                }
                                else
                                {
                                    if (!String.IsNullOrEmpty(o10.Hash) && o10.Hash != "0")
                                    {
                                        uint.TryParse(o10.Hash, out hash);
                                    }
                                    if (hash != 0 && sr.Exists(hash))
                                    {
                                        obj = (ConditionTokenType)sr.Objects[hash];
                                    }
                                    else if (o10.Mode != 'P')
                                    {
                                        obj = new ConditionTokenType();
                                        if (hash != 0)
                                        {
                                            sr.Objects[hash] = obj;
                                        }
                                        obj.Load(sr);
                                    }
                                }
                                Tokens[i] = obj;
                            }
                        }
						if (o10.Mode != 'E' || (o10.Mode == 'E' && o10.FieldID != "2618A23F8B011E7A"))
						{
							do
							{
								o10 = sr.Read();
								if (o10.Mode == 'E' && o10.FieldID == "2618A23F8B011E7A") break;
							}
							while (!sr.EndFile);
						}
                        break;
                }
            }
        }

        /// <summary>
        /// Mod mode. Load from json.
        /// </summary>
        public override void LoadMod(string data)
        {
            // Parses the mod text and applies the RandomToken object at its root when that object
            // has fields; exceptions are rethrown, and the root is freed in finally either way.
            using (GStringReader gsr = new GStringReader(data))
            {
                if (gsr.RootObject != null)
                {
                    ReadItem sr = gsr.RootObject.ReadObject("RandomToken");
                    try
                    {
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                        {
                            LoadMod(sr);
                        }
                    }
                    catch (Exception error)
                    {
                        throw error;
                    }
                    finally
                    {
                        gsr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Mod mode. Load from ReadItem.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            // Applies only keys present in the mod data and leaves everything else as it is;
            // Params is not read here.
            if (sr == null) return;
            ReadItem ddr = null;

            //OnlyEncounter
            if (sr.Exists("OnlyEncounter"))
            {
                OnlyEncounter = sr.ReadBoolean("OnlyEncounter");
            }

            //Invisible
            if (sr.Exists("Invisible"))
            {
                Invisible = sr.ReadBoolean("Invisible");
            }

            //HasDiscovery
            if (sr.Exists("HasDiscovery"))
            {
                HasDiscovery = sr.ReadBoolean("HasDiscovery");
            }

            //Rules
            ddr = sr.ReadObject("Rules");
            // Each entry of the mod's Rules object is matched by its StaticObjectID to an existing
            // rule, which is patched in place; entries with no StaticObjectID or with 0 are
            // ignored.
            if (ddr != null)
            {
                foreach (var keyValue in ddr.Fields)
                {
                    long id = 0;
                    if (keyValue.Value.Exists("StaticObjectID"))
                    {
                        id = keyValue.Value.ReadInt64("StaticObjectID");
                    }
                    if (id != 0)
                    {
                        TokenRule obj = null;
                        foreach (TokenRule val in Rules) if (val.Static_ObjectID == id)
                        {
                            obj = val;
                                break;
                        }
                        if (obj != null)
                        {
                            obj.LoadMod(keyValue.Value);
                        }
                        else if (sr.Exists("Rules"))
                        {
                            // No existing rule has that ID: a new TokenRule is built from the
                            // entry, appended, and registered under the ID in both StaticObjects
                            // and AllStaticObjects, replacing whatever was stored there.
                            obj = new TokenRule();
                            obj.LoadMod(keyValue.Value);
                            Rules.Add(obj);
                            if (keyValue.Value.Exists("StaticObjectID"))
                            {
                                obj.TokenRule_ObjectID = keyValue.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[obj.TokenRule_ObjectID] = obj;
                                ClassCreator.AllStaticObjects[obj.TokenRule_ObjectID] = obj;
                            }
                        }
                    }
                }
            }

            //States
            ddr = sr.ReadObject("States");
            // States merge the same way: patch by StaticObjectID, or create, append and register a
            // new StringValue.
            if (ddr != null)
            {
                foreach (var keyValue in ddr.Fields)
                {
                    long id = 0;
                    if (keyValue.Value.Exists("StaticObjectID"))
                    {
                        id = keyValue.Value.ReadInt64("StaticObjectID");
                    }
                    if (id != 0)
                    {
                        StringValue obj = null;
                        foreach (StringValue val in States) if (val.Static_ObjectID == id)
                        {
                            obj = val;
                                break;
                        }
                        if (obj != null)
                        {
                            obj.LoadMod(keyValue.Value);
                        }
                        else if (sr.Exists("States"))
                        {
                            obj = new StringValue();
                            obj.LoadMod(keyValue.Value);
                            States.Add(obj);
                            if (keyValue.Value.Exists("StaticObjectID"))
                            {
                                obj.StringValue_ObjectID = keyValue.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[obj.StringValue_ObjectID] = obj;
                                ClassCreator.AllStaticObjects[obj.StringValue_ObjectID] = obj;
                            }
                        }
                    }
                }
            }

            //ID
            if (sr.Exists("ID"))
            {
                // ID, Name and Description are replaced only when their keys exist; Name and
                // Description carry tag IDs.
                ID = sr.ReadInt64("ID");
            }

            //Name
            if (sr.Exists("Name"))
            {
                Name_TagID = sr.ReadInt64("Name");
            }

            //Description
            if (sr.Exists("Description"))
            {
                Description_TagID = sr.ReadInt64("Description");
            }

            //Tokens
            ddr = sr.ReadObject("Tokens");
            // Tokens merge like Rules, appending and registering a new ConditionTokenType when no
            // existing token has the ID.
            if (ddr != null)
            {
                foreach (var keyValue in ddr.Fields)
                {
                    long id = 0;
                    if (keyValue.Value.Exists("StaticObjectID"))
                    {
                        id = keyValue.Value.ReadInt64("StaticObjectID");
                    }
                    if (id != 0)
                    {
                        ConditionTokenType obj = null;
                        foreach (ConditionTokenType val in Tokens) if (val.Static_ObjectID == id)
                        {
                            obj = val;
                                break;
                        }
                        if (obj != null)
                        {
                            obj.LoadMod(keyValue.Value);
                        }
                        else if (sr.Exists("Tokens"))
                        {
                            obj = new ConditionTokenType();
                            obj.LoadMod(keyValue.Value);
                            Tokens.Add(obj);
                            if (keyValue.Value.Exists("StaticObjectID"))
                            {
                                obj.ConditionTokenType_ObjectID = keyValue.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[obj.ConditionTokenType_ObjectID] = obj;
                                ClassCreator.AllStaticObjects[obj.ConditionTokenType_ObjectID] = obj;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mod mode. Load from json.
        /// </summary>
        public override void InitMod(string data)
        {
            // Same parsing and cleanup as LoadMod(string), but hands the RandomToken object to
            // InitMod.
            using (GStringReader gsr = new GStringReader(data))
            {
                if (gsr.RootObject != null)
                {
                    ReadItem sr = gsr.RootObject.ReadObject("RandomToken");
                    try
                    {
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                        {
                            InitMod(sr);
                        }
                    }
                    catch (Exception error)
                    {
                        throw error;
                    }
                    finally
                    {
                        gsr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Mod mode. Load from ReadItem.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            // Touches only list children: for each entry in Rules, States and Tokens with a
            // nonzero StaticObjectID, an existing element with that ID gets InitMod. Unmatched
            // entries are ignored, nothing is appended, and scalar fields are not read.
            if (sr == null) return;
            ReadItem ddr = null;


            //Rules
            ddr = sr.ReadObject("Rules");
            if (ddr != null)
            {
                foreach (var keyValue in ddr.Fields)
                {
                    long id = 0;
                    if (keyValue.Value.Exists("StaticObjectID"))
                    {
                        id = keyValue.Value.ReadInt64("StaticObjectID");
                    }
                    if (id != 0)
                    {
                        TokenRule obj = null;
                        foreach (TokenRule val in Rules) if (val.Static_ObjectID == id)
                        {
                            obj = val;
                                break;
                        }
                        if (obj != null)
                        {
                            obj.InitMod(keyValue.Value);
                        }
                    }
                }
            }

            //States
            ddr = sr.ReadObject("States");
            if (ddr != null)
            {
                foreach (var keyValue in ddr.Fields)
                {
                    long id = 0;
                    if (keyValue.Value.Exists("StaticObjectID"))
                    {
                        id = keyValue.Value.ReadInt64("StaticObjectID");
                    }
                    if (id != 0)
                    {
                        StringValue obj = null;
                        foreach (StringValue val in States) if (val.Static_ObjectID == id)
                        {
                            obj = val;
                                break;
                        }
                        if (obj != null)
                        {
                            obj.InitMod(keyValue.Value);
                        }
                    }
                }
            }

            //Tokens
            ddr = sr.ReadObject("Tokens");
            if (ddr != null)
            {
                foreach (var keyValue in ddr.Fields)
                {
                    long id = 0;
                    if (keyValue.Value.Exists("StaticObjectID"))
                    {
                        id = keyValue.Value.ReadInt64("StaticObjectID");
                    }
                    if (id != 0)
                    {
                        ConditionTokenType obj = null;
                        foreach (ConditionTokenType val in Tokens) if (val.Static_ObjectID == id)
                        {
                            obj = val;
                                break;
                        }
                        if (obj != null)
                        {
                            obj.InitMod(keyValue.Value);
                        }
                    }
                }
            }
        }

        public override string Serialize(string tag_name)
        {
            // An empty tag name falls back to RandomToken, the same default Deserialize uses.
            if (tag_name == "") tag_name = "RandomToken";
            using (GStringWriter writer = new GStringWriter())
            {
                Serialize(writer, tag_name);
                return (writer.ToString());
            }
        }

        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "RandomToken";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // This ClassID constant is what Deserialize(string, ...) compares before filling the
            // object.
            sw.WriteField("ClassID", 6275944409980804280);
            // Unlike Save, every bool and long is written, false and zero included.
            sw.WriteField("OnlyEncounter", OnlyEncounter);
            //OnlyEncounter
      
            if (Params != null)
            {
                sw.WriteObject("Params");
                sw.WriteField("Count", Params.Count);
                for (int j = 0; j < Params.Count; j++)
                {
                    sw.WriteField("Params[" + j + "]", Params[j]);
                }
                sw.WriteEndObject("Params");
            }
            sw.WriteField("Invisible", Invisible);
            //Invisible
      
            sw.WriteField("HasDiscovery", HasDiscovery);
            //HasDiscovery
      
            if (Rules != null)
            {
                sw.WriteObject("Rules");
                sw.WriteField("Count", Rules.Count);
                for (int j = 0; j < Rules.Count; j++)
                {
                    // A null element writes no key at all, though Count includes it; Deserialize
                    // then finds no key for that index and leaves the slot null. Example: Rules
                    // [a, null, b] gives Count 3 with keys only for indices 0 and 2.
                    if (Rules[j] != null) 
                    {
                        // A static rule is written as its ObjectID; any other writes its
                        // GetHashCode and, only on first sight in this writer, its full body under
                        // Rules[j].
                        if (Rules[j].TokenRule_ObjectID != 0)
                        {
                            sw.WriteField("Rules[" + j + "].ObjectID", Rules[j].TokenRule_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Rules[" + j + "].Hash", Rules[j].GetHashCode());
                            if (!sw.ObjSet.Contains(Rules[j].GetHashCode()))
                            {
                                Rules[j].Serialize(sw, "Rules[" + j + "]");
                                // The hash is recorded only after the body is written.
                                sw.ObjSet.Add(Rules[j].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Rules");
            }

            if (States != null)
            {
                sw.WriteObject("States");
                sw.WriteField("Count", States.Count);
                for (int j = 0; j < States.Count; j++)
                {
                    if (States[j] != null) 
                    {
                        if (States[j].StringValue_ObjectID != 0)
                        {
                            sw.WriteField("States[" + j + "].ObjectID", States[j].StringValue_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("States[" + j + "].Hash", States[j].GetHashCode());
                            if (!sw.ObjSet.Contains(States[j].GetHashCode()))
                            {
                                States[j].Serialize(sw, "States[" + j + "]");
                                sw.ObjSet.Add(States[j].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("States");
            }
      
            sw.WriteField("ID", ID);
            //IDID
      
            sw.WriteField("Name", Name_TagID);
            //NameID
      
            sw.WriteField("Description", Description_TagID);
            //DescriptionID
      
            if (Tokens != null)
            {
                sw.WriteObject("Tokens");
                sw.WriteField("Count", Tokens.Count);
                for (int j = 0; j < Tokens.Count; j++)
                {
                    if (Tokens[j] != null) 
                    {
                        if (Tokens[j].ConditionTokenType_ObjectID != 0)
                        {
                            sw.WriteField("Tokens[" + j + "].ObjectID", Tokens[j].ConditionTokenType_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Tokens[" + j + "].Hash", Tokens[j].GetHashCode());
                            if (!sw.ObjSet.Contains(Tokens[j].GetHashCode()))
                            {
                                Tokens[j].Serialize(sw, "Tokens[" + j + "]");
                                sw.ObjSet.Add(Tokens[j].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Tokens");
            }

            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no root or the tagged object has no fields. Otherwise a
        /// new token is returned, filled only when its ClassID equals this class's constant; with
        /// another ClassID it comes back with default fields.
        /// </summary>
        public static RandomToken Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "RandomToken";
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    ReadItem sr = reader.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                        {
                            RandomToken obj = new RandomToken();
                            if (sr.ReadInt64("ClassID") == 6275944409980804280) obj.Deserialize(sr, isStatic);
                            return obj;
                        }
                    }
                    catch (Exception error)
                    {
                        throw error;
                    }
                    finally
                    {
                        // The parsed root is freed in every case once the object has been read.
                        reader.RootObject.Free();
                    }
                }
            }
            return null;
        }

        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Lists are reset to empty lists first, so a list missing from the data ends up empty
            // rather than null or its previous contents.
            Params = new List<int>();
            Rules = new List<TokenRule>();
            States = new List<StringValue>();
            Tokens = new List<ConditionTokenType>();

            if (sr != null)
            {
                int p = 0;
                long ttrid = 0;
                int i = 0;
                int count = 0;
                ReadItem ddr = null;

                // With isStatic, the stored StaticObjectID becomes this token's static identity
                // and is registered in AllStaticObjects unless that ID is already taken, in which
                // case the earlier object keeps it. Nested Rules, States and Tokens receive the
                // same flag.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    RandomToken_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (RandomToken_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(RandomToken_ObjectID)) ClassCreator.AllStaticObjects[RandomToken_ObjectID] = this;
                }
                // Scalars are read without an Exists check, unlike LoadMod, so each is overwritten
                // with whatever ReadItem returns for its key.
                OnlyEncounter = sr.ReadBoolean("OnlyEncounter");
                //OnlyEncounter

                ddr = sr.ReadObject("Params");
                if (ddr != null)
                {
                    count = ddr.ReadInt32("Count");
                    // Params is sized from Count and filled from the keys Params[0], Params[1] and
                    // so on.
                    Params = new List<int>(new int[count]);
                    for (i = 0; i < count; i++)
                    {
                        Params[i] = ddr.ReadInt32("Params[" + i + "]");
                    }
                }
                Invisible = sr.ReadBoolean("Invisible");
                //Invisible
  
                HasDiscovery = sr.ReadBoolean("HasDiscovery");
                //HasDiscovery
  
                ddr = sr.ReadObject("Rules");
                if (ddr != null)
                {
                    count = ddr.ReadInt32("Count");
                    Rules = new List<TokenRule>(new TokenRule[count]);
                    for (i = 0; i < count; i++)
                    {
                        // Per index: an ObjectID key is a static reference, left null when not in
                        // StaticObjects; otherwise a Hash key or inline object is a regular
                        // element, reused from the reader's object table when its hash is known,
                        // or built from the nested Rules[i] object and then stored under that
                        // hash.
                        if (ddr.Exists("Rules[" + i + "].ObjectID"))
                        {
                            ttrid = ddr.ReadInt64("Rules[" + i + "].ObjectID");
                            if (ttrid != 0 && ClassCreator.StaticObjects.ContainsKey(ttrid))
                            {
                                Rules[i] = (TokenRule)ClassCreator.StaticObjects[ttrid];
                            }
                        }
                        else if (ddr.Exists("Rules[" + i + "]") || ddr.Exists("Rules[" + i + "].Hash"))
                        {
                            p = ddr.ReadInt32("Rules[" + i + "].Hash");
                            if (p != 0 && ddr.StringReader.Exists(p))
                            {
                                Rules[i] = (TokenRule)ddr.StringReader.Objects[p];
                            }
                            else
                            {
                                Rules[i] = new TokenRule();
                                ReadItem ee = ddr.ReadObject("Rules[" + i + "]");
                                Rules[i].Deserialize(ee, isStatic);
                                // Hash 0 is never stored, so elements without a hash are rebuilt
                                // at each occurrence.
                                if (p != 0)
                                {
                                    ddr.StringReader.Objects[p] = Rules[i];
                                }
                            }
                        }
                    }
                }

                // States and Tokens below use the same three-way rule as Rules.
                ddr = sr.ReadObject("States");
                if (ddr != null)
                {
                    count = ddr.ReadInt32("Count");
                    States = new List<StringValue>(new StringValue[count]);
                    for (i = 0; i < count; i++)
                    {
                        if (ddr.Exists("States[" + i + "].ObjectID"))
                        {
                            ttrid = ddr.ReadInt64("States[" + i + "].ObjectID");
                            if (ttrid != 0 && ClassCreator.StaticObjects.ContainsKey(ttrid))
                            {
                                States[i] = (StringValue)ClassCreator.StaticObjects[ttrid];
                            }
                        }
                        else if (ddr.Exists("States[" + i + "]") || ddr.Exists("States[" + i + "].Hash"))
                        {
                            p = ddr.ReadInt32("States[" + i + "].Hash");
                            if (p != 0 && ddr.StringReader.Exists(p))
                            {
                                States[i] = (StringValue)ddr.StringReader.Objects[p];
                            }
                            else
                            {
                                States[i] = new StringValue();
                                ReadItem ee = ddr.ReadObject("States[" + i + "]");
                                States[i].Deserialize(ee, isStatic);
                                if (p != 0)
                                {
                                    ddr.StringReader.Objects[p] = States[i];
                                }
                            }
                        }
                    }
                }

                ID = sr.ReadInt64("ID");
                //IDID

                Name_TagID = sr.ReadInt64("Name");
                //NameID

                Description_TagID = sr.ReadInt64("Description");
                //DescriptionID

                ddr = sr.ReadObject("Tokens");
                if (ddr != null)
                {
                    count = ddr.ReadInt32("Count");
                    Tokens = new List<ConditionTokenType>(new ConditionTokenType[count]);
                    for (i = 0; i < count; i++)
                    {
                        if (ddr.Exists("Tokens[" + i + "].ObjectID"))
                        {
                            ttrid = ddr.ReadInt64("Tokens[" + i + "].ObjectID");
                            if (ttrid != 0 && ClassCreator.StaticObjects.ContainsKey(ttrid))
                            {
                                Tokens[i] = (ConditionTokenType)ClassCreator.StaticObjects[ttrid];
                            }
                        }
                        else if (ddr.Exists("Tokens[" + i + "]") || ddr.Exists("Tokens[" + i + "].Hash"))
                        {
                            p = ddr.ReadInt32("Tokens[" + i + "].Hash");
                            if (p != 0 && ddr.StringReader.Exists(p))
                            {
                                Tokens[i] = (ConditionTokenType)ddr.StringReader.Objects[p];
                            }
                            else
                            {
                                Tokens[i] = new ConditionTokenType();
                                ReadItem ee = ddr.ReadObject("Tokens[" + i + "]");
                                Tokens[i].Deserialize(ee, isStatic);
                                if (p != 0)
                                {
                                    ddr.StringReader.Objects[p] = Tokens[i];
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
