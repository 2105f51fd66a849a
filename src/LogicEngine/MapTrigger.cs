/*
 * Represents a trigger placed on a set of hex cells. It registers itself in each cell's
 * MapTriggers collection. When activated, it gathers commands from its Type's abilities and,
 * unless Type.DontDestroy is set, unregisters itself from every cell. The rest of the class
 * converts its two persisted fields, Type and Coords, to and from several formats: a dictionary
 * pack list, plain and version-safe binary streams, an item-based text stream, and a tagged string
 * format read through ReadItem. The binary, text-stream and string writers emit a Type with a
 * nonzero object ID as a reference, and write a non-static Type body only the first time it
 * appears, keyed by a hash, while readers register a new object under its hash before reading its
 * body. No reader touches map cells, so cell registration happens only through AddCoord or
 * CacheTriggers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DeExtensions;
using UnityEngine;
using Utils = LogicEngine.Utils;

namespace LogicEngine
{
    public class MapTrigger : IPackable, IClonable
    {
        /// <summary>
        /// Invoked with each instance built by the parameterless constructor; the copy constructor
        /// does not raise it.
        /// </summary>
        public static Action<MapTrigger> OnObjectCreated;
        /// <summary>
        /// Pack_Num and Pack_ID record the pack-list index and the pass ID from the last Pack call,
        /// letting repeat visits in the same pass return a reference instead of packing again.
        /// </summary>
        public int Pack_Num;
        public Int64 Pack_ID;
        public MapTrigger PrototypeObject = null;
        
        /// <summary>
        /// Static object ID; when nonzero and present in ClassCreator.StaticObjects, Pack writes
        /// only a "MapTrigger#ID" reference.
        /// </summary>
        public Int64 MapTrigger_ObjectID = 0;
        
        /// <summary>
        /// Field readers for the version-safe binary format, shared by all instances; the static
        /// constructor stores each reader under two keys so a record matches by either the numeric
        /// hash or the name/type hash.
        /// </summary>
        private static Dictionary<string, DReadMapTriggerField> ReadField = new Dictionary<string, DReadMapTriggerField>();
        /// <summary>
        /// Supplies the abilities run by ActivateTrigger and the DontDestroy flag.
        /// </summary>
        public MapTriggerType Type = null;
        
        /// <summary>
        /// Commands are collected from every ability before deletion, so abilities still see the
        /// trigger with its coordinates in place; the trigger itself is passed as the first
        /// argument and the other three are null.
        /// </summary>
        public List<ICommand> ActivateTrigger()
        {
            var commands = new List<ICommand>();
            foreach (var ability in Type.Abilities)
            {
                commands.AddRange(ability.GetCommands(this, null, null, null));
            }
            
            // Without DontDestroy a trigger fires once: DeleteTrigger empties Coords and removes
            // it from every cell it was registered in.
            if (!Type.DontDestroy)
                DeleteTrigger();
            return commands;
        }

        /// <summary>
        /// Keeps Coords and the cell registrations in step; a coordinate whose CoordData is null is
        /// still added to Coords but is registered nowhere.
        /// </summary>
        public void AddCoord(HexCoord coord)
        {
            Coords.Add(coord)    ;
            MapUtils.CoordData(coord)?.MapTriggers.Add(this);
        }
        public void DeleteTrigger()
        {
            RemoveTriggers();
        }
        /// <summary>
        /// Registers the trigger in the cell of every coordinate already in Coords, which is needed
        /// after any deserialization, since readers fill Coords without registering.
        /// </summary>
        public void CacheTriggers()
        {
            
             foreach (var coord in Coords)
             {
                 MapUtils.CoordData(coord)?.MapTriggers.Add(this);
             }
        }

        //Удаление срабатывающих реакций
        private void RemoveTriggers()
        {
            // Walks backwards so RemoveAt never shifts an entry not yet visited; after the loop
            // Coords is empty.
            for (int i = Coords.Count-1; i >= 0; i--)
            {
                MapUtils.CoordData(Coords[i])?.MapTriggers.Remove(this);
                Coords.RemoveAt(i);
            }
        }

        public string EditorObjectName { get; set; }

        /// <summary>
        /// Virtual hook with an empty body here; it adds nothing to the list unless overridden.
        /// </summary>
        public virtual void  GetFieldList(List<object> list, bool goInDeep = false)
        {

        }



        #region StaticStructure

        /// <summary>
        /// Read-only view of MapTrigger_ObjectID, used by Pack to decide whether to emit a static
        /// reference.
        /// </summary>
        public Int64 Static_ObjectID
        {
            get
            {
                return MapTrigger_ObjectID;
            }

        }
        
        /// <summary>
        /// Registers the field readers used by DeserializeFieldVersionSafe; each lambda reads
        /// exactly one field's payload from the current stream position.
        /// </summary>
        static MapTrigger()
        {
            
            ReadField[Utils.GetHash("Type", "MapTriggerType")] = ReadField[Utils.GetHash(2901708229212053685L, 9098661248391911979L)] = (GBufferReader br, MapTrigger obj) => {
            int valueType_303c9229 = 0;

            int hash_bd2e9512 = 0;
            
            // Type tag: -1 means null, -2 is followed by an Int64 static ID, and any other value
            // is the writer's HashID for the object.
            valueType_303c9229 = br.ReadInt32();
 if (valueType_303c9229 == -1) {
 //NULL...
 obj.Type = null;
 } else if (valueType_303c9229 == -2) {
 //StaticObject..
 long typeObjectID = br.ReadInt64();
                                 // A zero or unregistered static ID yields a null Type rather than
                                 // an error.
                                 if (typeObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(typeObjectID))
                        obj.Type = (MapTriggerType)ClassCreator.StaticObjects[typeObjectID];
                                    else
                     obj.Type = null;
 } else {
 //Object..
 hash_bd2e9512 = valueType_303c9229;
 // An object already read in this stream under the same hash is reused, so two fields referring to
 // one object stay one instance.
 if (br.ContainReadObject(hash_bd2e9512)) {
 //if exist..
 obj.Type = (MapTriggerType)br.GetReadObject(hash_bd2e9512);
 } else {
                 //new object..
                 obj.Type = ClassCreator.Create(br.ReadString()) as MapTriggerType;
 // The hash is registered before the body is read, so references back to this object inside its
 // own body resolve to it; if ClassCreator.Create does not yield a MapTriggerType, Type is null
 // and the body is not read.
 if (obj.Type != null) {
 br.AddToReadObject(hash_bd2e9512, obj.Type);
                 obj.Type.DeserializeBinVersionSafe(br);
 }
 }
 }
   };

            
            ReadField[Utils.GetHash("Coords", "List<HexCoord>")] = ReadField[Utils.GetHash(6721866394218170393L, 3394243165619188936L)] = (GBufferReader br, MapTrigger obj) => {
            int valueType_e5c4b213 = 0;

            // Count of -1 means a null list; 0 gives an empty list; otherwise that many HexCoord
            // records follow.
            valueType_e5c4b213 = br.ReadInt32();
 if (valueType_e5c4b213 == -1) {
 //NULL...
 obj.Coords = null;
 } else {
 //create collection..
 obj.Coords = new List<HexCoord>();
 for (int i_dcb79179=0; i_dcb79179 < valueType_e5c4b213; i_dcb79179++) {
 obj.Coords.Add(HexCoord.DeserializeObjectVersionSafe(br));
 }
	 }
   };

            
        }

        /// <summary>
        /// Backing value for HashID; 0 means not yet assigned.
        /// </summary>
        private int hashID;

        public int HashID
        {
            get {
                                // The parameterless constructor assigns a hash, but the copy
                                // constructor leaves this at 0, so a copy draws a fresh hash on
                                // its first HashID read.
                                if (hashID == 0)
                Interlocked.Exchange(ref hashID, ClassCreator.NewHash);                 
                return hashID;
            }
        }
     
        #endregion

        #region  Структура MapTrigger

        /// <summary>
        /// Cells the trigger occupies; AddCoord and RemoveTriggers keep it in step with each cell's
        /// MapTriggers.
        /// </summary>
        public List<HexCoord> Coords = new List<HexCoord>();
        
        
        #endregion

        #region Конструкторы
        public MapTrigger()
        {
            hashID = ClassCreator.NewHash;
            
if (OnObjectCreated != null) OnObjectCreated(this);
        }
        
        public virtual void  GetAbilityFieldList(List<object> list,bool goInDeep = false)
        {
        }

        ~MapTrigger()
        {
            
        }
        /// <summary>
        /// Shallow copy: Type and the Coords list object itself are shared with obj, so later
        /// changes to either list show in both; a null obj leaves this unchanged.
        /// </summary>
        public void CopyFrom(MapTrigger obj)
        {
            if (obj == null) return;
            
                Type = obj.Type;
                Coords = obj.Coords;
            }
        
        /// <summary>
        /// Does not chain to the parameterless constructor, so hashID stays 0 and OnObjectCreated
        /// is not raised; with a null obj, the field initializers leave Type null and Coords as an
        /// empty list.
        /// </summary>
        public MapTrigger(MapTrigger obj)
        {
            if (obj == null) return;
            
        if (obj.Type != null) {
        // A Type registered as a static object is shared by reference; any other Type is
        // duplicated through the MapTriggerType copy constructor.
        if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
        Type = obj.Type;
        else
        Type = new MapTriggerType(obj.Type);
        }
        else
        Type = null;
            // The copy gets its own list holding obj's elements in the same order; a null source
            // list stays null.
            if (obj.Coords != null) {
                Coords = new List<HexCoord>();
                for (int i=0; i < obj.Coords.Count; i++) {
                Coords.Add(obj.Coords[i]);
                }
            } else 
                Coords = null;

            
        }
        
        /// <summary>
        /// Clears the Type's own contents and empties Coords; the cell registrations made by
        /// AddCoord or CacheTriggers are left as they are, unlike with DeleteTrigger.
        /// </summary>
        public void Clear()
        {
            Type.Clear();        
            	if (Coords != null) {
		Coords.Clear();
		} 
                    
        }

        #endregion

        #region Порт с другим кодом
        public MapTrigger Clone()
        {
            return new MapTrigger(this);
        }
        #endregion
        
        #region Реализация IClonable
        public object CloneObject()
        {
            return new MapTrigger(this);
        }
        #endregion

        #region Реализация IPackable
        public List<Dictionary<string, object>> PackObject()
        {
            var packList = new List<Dictionary<string, object>>();
            // Each call uses the current tick count as the pass ID, so Pack_ID stamps from an
            // earlier call with a different tick do not count as already packed.
            var packID = DateTime.Now.Ticks;
            Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Returns either a "ClassName#ID" static reference, a "ClassName#num" reference to an
        /// entry already packed in this pass, or packs a new entry and returns its reference; for a
        /// first trigger added at index 0 the result is "MapTrigger#0".
        /// </summary>
        public object Pack(List<Dictionary<string, object>> packList, Int64 packID)
        {
            string ClassName = this.GetType().Name;
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) 
            return ClassName+"#"+Static_ObjectID;
            if (Pack_ID == packID) 
            return ClassName+"#"+Pack_Num;
            
            
            var pObj = new  Dictionary<string, object>();
            int num = Global.AddItem(packList, pObj);
            // Pack_ID and Pack_Num are stamped before children are packed, so a path leading back
            // to this object during the same pass returns a reference instead of recursing.
            Pack_ID = packID;
            Pack_Num = num;
            
            pObj["Pack_Num"] = num;
            
        if (Type != null) {
            pObj["Type"] = Type.Pack(packList, packID);  
        } 

        if (Coords != null) {
        var collection_0d4c80cd = new List<object>();
    foreach(var el_43096c70 in Coords) {
    collection_0d4c80cd.Add(el_43096c70.Pack(packList, packID));
    }
                pObj["Coords"] = collection_0d4c80cd;
        }
   
        return ClassName+"#"+num;
        }

        /// <summary>
        /// Starts from index 0 with an empty table of unpacked objects; a null or empty list, or a
        /// null first entry, returns null.
        /// </summary>
        public static MapTrigger UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null &&
                 packList.Count > 0 && packList[0] != null)
            {
                var objList = new Dictionary<int, object>();
                return (MapTrigger)MapTrigger.UnPack(packList, 0, objList);
            }
            else
                return null;
        }

        public static object UnPack(List<Dictionary<string, object>> packList,Int64 id, Dictionary<int, object> objList)
        {
           
            object tmp;
            // IDs with nonzero upper 32 bits are static object IDs, looked up only in
            // ClassCreator.StaticObjects; for example, 3 is pack index 3, while 0x100000000 is a
            // static ID. A negative ID also has nonzero upper bits and is treated as static.
            if (id >> 32 != 0)
            {
                //id object
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];

                return null;
            }
            else
            {
                //package id object
                var _packID = (int)id;
                // An index already unpacked returns the same instance, which keeps shared
                // references and cycles intact.
                if (objList.TryGetValue(_packID, out tmp))
                    return tmp;

                // An index past the end of the list yields null.
                if (_packID >= packList.Count)
                    return null;

                var pObj = packList[_packID];

                MapTrigger newObj = new MapTrigger();
                // Registered before its fields are read so nested entries pointing back to this
                // index get this instance.
                objList[_packID] = newObj;

        if (pObj.TryGetValue("Pack_Num", out tmp))
            newObj.Pack_Num = Convert.ToInt32(tmp);
                
                if (pObj.TryGetValue("Type", out tmp))
                  newObj.Type = (MapTriggerType)ClassCreator.UnPack(tmp, packList, objList);
				  
        if (pObj.TryGetValue("Coords", out tmp)) {
        var list_17f0a8e3 = (List<object>)tmp;
        // Each element is resolved through ClassCreator.UnPack, in the stored order.
        newObj.Coords = new List<HexCoord>(list_17f0a8e3.Count);
        foreach (var el_3ef45309 in list_17f0a8e3) {
        newObj.Coords.Add(
        (HexCoord)ClassCreator.UnPack(el_3ef45309, packList, objList)
        );
        }
        }

                return newObj;
            }
        }
        #endregion

        #region Реализация сериализации в Bin формат
        /// <summary>
        /// Writes the plain binary form; SerializeToBinFileZip and SerializeBinZip do the same with
        /// Utils.CompressData applied to the bytes.
        /// </summary>
        public void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBin());
        }
        
        public void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        
        public byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return bw.ToArray();
            }
        }
        
        public byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Layout: the class name, the Type tag, then Coords as -1 or a count followed by the
        /// elements; the readers skip the class name before calling DeserializeBin.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            bw.Write("MapTrigger");

        if (Type == null) {
        // Tags mirror the readers: -1 null, -2 followed by the Int64 static ID, otherwise the
        // Type's HashID.
        bw.Write(-1);// NULL
        } else if (Type.Static_ObjectID != 0) {
        bw.Write(-2);// static reference
        bw.Write(Type.Static_ObjectID);
          } else {
            int valueHash_b19f823e = Type.HashID;
            bw.Write(valueHash_b19f823e);
            // A Type body is written only the first time its hash is seen by this writer; later
            // occurrences are just the hash, which the reader resolves through its read-object
            // table.
            if (!bw.ContainSavedObject(valueHash_b19f823e)) {

            bw.AddToSaveObject(valueHash_b19f823e);
            Type.SerializeBin(bw);
                }
        }
         if (Coords == null) {
    bw.Write(-1);// NULL
        } else {
        bw.Write(Coords.Count);
 for (int i_31f0b23a=0; i_31f0b23a < Coords.Count; i_31f0b23a++) {
        Coords[i_31f0b23a].SerializeBin(bw);
		}
		}

        }

        
        public void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }
        
        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        
        public byte[] SerializeBinVersionSafe()
        {
           using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        
        public byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        
        /// <summary>
        /// Writes a check string and a version number, then each field as a record: two key
        /// strings, a size slot, and the value.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {

            bw.Write("MapTrigger");//Проверочная строка     
            bw.Write(2);//версия
            
            // These two keys are the same ones the static constructor registers in ReadField, so
            // the reader can match the record by either.
            bw.Write(Utils.GetHash(2901708229212053685L, 9098661248391911979L));
            bw.Write(Utils.GetHash("Type", "MapTriggerType"));
            // The current position is written as a placeholder, then overwritten with the field's
            // end position once the value is written.
            int SizeField_ffe02b7d = bw.Position;
            bw.Write(SizeField_ffe02b7d);
            
        if (Type == null) {
        bw.Write(-1);// NULL
        } else if (Type.Static_ObjectID != 0) {
        bw.Write(-2);// static reference
        bw.Write(Type.Static_ObjectID);
          } else {
            int valueHash_b19f823e = Type.HashID;
            bw.Write(valueHash_b19f823e);
            if (!bw.ContainSavedObject(valueHash_b19f823e)) {
			
            bw.AddToSaveObject(valueHash_b19f823e);
            Type.SerializeBinVersionSafe(bw);
                }
        }
        // Back-patching example: if the slot sits at position 40 and the Type data ends at 57,
        // position 40 receives 57 and the cursor returns to 57; readers use this absolute end to
        // skip an unknown field.
        int SizeFieldData_70cdb869 = bw.Position;
        bw.Position = SizeField_ffe02b7d;
        bw.Write(SizeFieldData_70cdb869);
        bw.Position = SizeFieldData_70cdb869;
            
            // The Coords record follows the same key, slot and back-patch pattern as Type.
            bw.Write(Utils.GetHash(6721866394218170393L, 3394243165619188936L));
            bw.Write(Utils.GetHash("Coords", "List<HexCoord>"));
            SizeField_ffe02b7d = bw.Position;
            bw.Write(SizeField_ffe02b7d);
            
         if (Coords == null) {
    bw.Write(-1);// NULL
        } else {
        bw.Write(Coords.Count);
 for (int i_31f0b23a=0; i_31f0b23a < Coords.Count; i_31f0b23a++) {
        Coords[i_31f0b23a].SerializeBinVersionSafe(bw);
		}
		}
        SizeFieldData_70cdb869 = bw.Position;
        bw.Position = SizeField_ffe02b7d;
        bw.Write(SizeFieldData_70cdb869);
        bw.Position = SizeFieldData_70cdb869;

        }
        #endregion

        #region Реализация десериализации из Bin формата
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
        /// Skips the leading class-name string, then reads the fields; the Zip variant decompresses
        /// first. The file variants do nothing when the file is missing.
        /// </summary>
        public void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }

        public void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }
        /// <summary>
        /// Reads Type and then Coords in the order SerializeBin writes them, with the same -1 / -2
        /// / hash tag rules as the version-safe Type reader.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            int valueType_303c9229 = 0;

            int hash_bd2e9512 = 0;
            
            int countarray = 0;
            valueType_303c9229 = br.ReadInt32();
 if (valueType_303c9229 == -1) {
 //NULL...
 Type = null;
 } else if (valueType_303c9229 == -2) {
 //StaticObject..
 long typeObjectID = br.ReadInt64();
                                 if (typeObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(typeObjectID))
                        Type = (MapTriggerType)ClassCreator.StaticObjects[typeObjectID];
                                    else
                     Type = null;
 } else {
 //Object..
 hash_bd2e9512 = valueType_303c9229;
 // A hash seen earlier in this stream reuses that object; otherwise the hash is registered before
 // Type.DeserializeBin reads the body, so back-references inside it resolve.
 if (br.ContainReadObject(hash_bd2e9512)) {
 //if exist..
 Type = (MapTriggerType)br.GetReadObject(hash_bd2e9512);
 } else {
                 //new object..
                 Type = ClassCreator.Create(br.ReadString()) as MapTriggerType;
 if (Type != null) {
 br.AddToReadObject(hash_bd2e9512, Type);
                 Type.DeserializeBin(br);
 }
 }
 }
 
            countarray = br.ReadInt32();
 if (countarray == -1) {
 //NULL...
 Coords = null;
 } else {
 //create collection..
 Coords = new List<HexCoord>();
 for (int i_dcb79179=0; i_dcb79179 < countarray; i_dcb79179++) {
 Coords.Add(HexCoord.DeserializeObjectVersionSafe(br));
 }
	 }
 
            }
		
		   	
		/// <summary>
		/// Skips the class-name string, then builds a fresh instance, which raises OnObjectCreated,
		/// and fills it.
		/// </summary>
		public static MapTrigger DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return (MapTrigger)DeserializeObject(br);
            }
        }
        public static MapTrigger DeserializeObject(GBufferReader br)
        {
            var obj = new MapTrigger();
            obj.DeserializeBin(br);
            return obj;
        }
        private delegate void DReadMapTriggerField(GBufferReader br, MapTrigger obj);
        
        /// <summary>
        /// Reads an Int32 record count and then that many field records. Any exception stops the
        /// loop, logs its message through Error.AddError and makes the method return false; fields
        /// read before the failure keep their new values.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool resultStatus = true;
            try {
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                    DeserializeFieldVersionSafe(br);
            }
            }
            catch (Exception ex) {
            resultStatus = false;
            
            Error.AddError(ex.Message,"" /* Error code (код ошибки) */);
            }
            return resultStatus;
        }
        
        /// <summary>
        /// Each record starts with two key strings and the record's end position. A reader found
        /// under the first key is used, then one under the second key; if neither matches, the
        /// position jumps to the stored end so the next record can be read.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string fieldHash = br.ReadString();
            string fieldHashName = br.ReadString();
            int fieldsize = br.ReadInt32();
                // For a matched field, the reader must consume exactly the field's payload,
                // because fieldsize is used only in the skip branch.
                if(ReadField.ContainsKey(fieldHash))
                    ReadField[fieldHash](br,this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashID MapTrigger." + fieldHashName + " not found. Try load by hashName...", "" /* Error code (код ошибки) */);
                    if(ReadField.ContainsKey(fieldHashName))
                     ReadField[fieldHashName](br, this);
                    else 
                    {
                    Error.AddError("DeserializeBinVersionSafe: HashName MapTrigger." + fieldHashName + " not found. Goto next field.", "" /* Error code (код ошибки) */);            
				    br.Position = fieldsize;
				    }
                }
            }
        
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
        /// <summary>
        /// Skips the leading check string before the version-safe read; the Zip variant
        /// decompresses first. The file variants do nothing when the file is missing.
        /// </summary>
        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }

        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }
	   public static MapTrigger DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return (MapTrigger)DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// Builds a fresh instance, which raises OnObjectCreated, and fills it; the bool result of
        /// DeserializeBinVersionSafe is not returned, so a failed read still yields an object.
        /// </summary>
        public static MapTrigger DeserializeObjectVersionSafe(GBufferReader br)
        {
            var obj = new MapTrigger();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
   
        #endregion
        #region Расчет объема памяти для сериализации
        /// <summary>
        /// Computes the progress maximum for Save. Object start and end each add one to MaxValue, a
        /// Type with a nonzero ID counts as one, a Type hash already in pc.ObjSet counts as one,
        /// and a new Type adds its own count. A non-null Coords adds three IncMax(1) calls plus
        /// each element's count.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++; //общее кол-во объектов в коллекции
                   
            if (Type != null) {
            if (Type.MapTriggerType_ObjectID != 0)
                pc.IncMax(1); //статический объект
            else 
                if (!pc.ObjSet.Contains(Type.GetHashCode())) {
                    // The hash is added before recursing, matching the set Save fills, so a Type
                    // shared between objects is counted in full only once.
                    pc.ObjSet.Add(Type.GetHashCode());
                    Type.CalcMaxSize(pc);//класс
                } else
                pc.IncMax(1);
            }
	          
            if (Coords != null) {
            pc.IncMax(1); //новый массив..
            pc.IncMax(1); //запись размера массива...
            for (int i = 0; i < Coords.Count; i++) {
            	Coords[i].CalcMaxSize(pc);
			}
            pc.IncMax(1); //конец массива...
            }
            
        	pc.MaxValue++; //конец объекта
      }

        #endregion

        #region Реализация записи в строковый формат (обычный текстовый файл записи данных)

        #region Запись в строковый формат через запись данных в поток
        /// <summary>
        /// Sizes the progress first when a ProgressCalc is given, builds the whole text in memory,
        /// then writes the file in one call; SaveStr passes the file name to FileStringSaver
        /// instead of building the bytes here.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);

            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs, "MapTrigger", "2B44F00307030F5D", "" + (uint)(GetHashCode()), "");
                data = fs.ToArray();
            }

            File.WriteAllBytes(fileName, data);
        }
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);

            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "MapTrigger", "2B44F00307030F5D", "" + (uint)(GetHashCode()), "");
            }
        }

        /// <summary>
        /// Emits an 'O' opening item, with class metadata only when objID is not empty, then the
        /// fields, then an 'E' closing item; Load depends on this order and on each FieldID to
        /// dispatch.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
//начало объекта (класса)
            if (objID != "")
                fs.Write(new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "2B44F00307030F5D", FieldID = objID, KeyValue = key, Hash = objHash});
            else
                fs.Write(new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash});

            if (Type != null) {
            // A Type with a nonzero ID is written as a single 'P' item carrying StaticID;
            // otherwise its body is written the first time its hash is seen in fs.ObjSet, and
            // later occurrences become a 'P' item carrying only the hash.
            if (Type.MapTriggerType_ObjectID != 0) {
            fs.Write(new FSItem('P') {Name="Type",ClassID="7E44F032DA031A2B",FieldType="Class",FieldID="2844F042B40320B5",StaticID=""+Type.MapTriggerType_ObjectID});
            }
            else {
            if (!fs.ObjSet.Contains(Type.GetHashCode())) {
                    fs.ObjSet.Add(Type.GetHashCode());
            Type.Save(fs,"Type", "2844F042B40320B5", "" + (uint)Type.GetHashCode(),"");
            } else {
            fs.Write(new FSItem('P') {Name="Type",Hash="" + (uint)Type.GetHashCode(),ClassID="7E44F032DA031A2B",FieldType="Class",FieldID="2844F042B40320B5"});
            }}
            }
          if (Coords != null) {
            // The list is written as an opening item, a Count item, one entry per element named
            // Coords[i], and a closing item, which is the sequence Load expects.
            fs.Write(new FSItem('O') {Name="Coords",FieldID="5D48DDDF1F028819",ListType="List",FieldType="Class",ClassID="2F1AC62CF80774C8",Hash = "" + (uint)Coords.GetHashCode()});
                    fs.Write(new FSItem('P') {Name="Count", FieldType = "Int", Value = "" + Coords.Count});
            for (int i_8916b325=0; i_8916b325 < Coords.Count; i_8916b325++) {
            HexCoord itemp_8357856f = Coords[i_8916b325];
            itemp_8357856f.Save(fs,"Coords["+i_8916b325+"]","", "" + (uint)Coords[i_8916b325].GetHashCode(), "");
            	}
            fs.Write(new FSItem('E') {Name="Coords",FieldID="5D48DDDF1F028819"});
            }
             //конец объекта (класса)
            fs.Write(new FSItem('E') {Name = objName, FieldID = objID});
        }
        #endregion
        #region Загрузка объекта из строкового формата через запись данных в поток
        /// <summary>
        /// Both loaders do nothing when the file is missing; Load reads the bytes first, while
        /// LoadStr passes the file name to FileStringLoader.
        /// </summary>
        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
                using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    this.Load(fs);
                }
        }
        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    this.Load(fs);
                }
        }
        /// <summary>
        /// Reads items until the closing 'E' of this object or the end of input, dispatching on
        /// FieldID; items with any other FieldID are read and ignored.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            //Пошли считывать..
            while (!sr.EndFile)
            {
                var item = sr.Read();
                //если конец, то просто выходим..
                if (item.Mode == 'E') break;
            switch (item.FieldID) {
            //тип..
            case "2844F042B40320B5":// TYPE Type
            FSItem item_Type = item;
            if (item.FieldType == "Class" && item.ClassID == "7E44F032DA031A2B")
            {
                //чтение объекта - класса
                if (item_Type.Mode == 'E' && item_Type.FieldID == "2844F042B40320B5") break;
                // Resolution order: a known static ID, then an object already loaded under the
                // same hash, then a new object. A 'P' item whose hash is unknown leaves Type null.
                long nID=0; uint hashObj = 0; MapTriggerType obj=null;
                if (!String.IsNullOrEmpty(item_Type.StaticID) && item_Type.StaticID != "0")
                            Int64.TryParse(item_Type.StaticID, out nID);
                if (nID != 0 && ClassCreator.StaticObjects.ContainsKey(nID))
                    obj = (MapTriggerType)ClassCreator.StaticObjects[nID];
                else
                {
                if (!String.IsNullOrEmpty(item_Type.Hash) && item_Type.Hash != "0")
                            UInt32.TryParse(item_Type.Hash, out hashObj);
               if (hashObj != 0 && sr.Exists(hashObj)) 
                    obj = (MapTriggerType)sr.Objects[hashObj];
                else
                {
                //новый объект..
                if (item_Type.Mode != 'P') {
                obj = new MapTriggerType();
                  // The new object is registered under its hash before its body loads, so a later
                  // 'P' reference with the same hash resolves to it.
                  if (hashObj != 0) sr.Objects[hashObj] = obj;
                  obj.Load(sr); 
                    }
                }
                }
                Type = obj;
            }
            else{
                //чтение типа.., поэтому просто до закрывающего тега читаем..
                if (item_Type.Mode == 'E' && item_Type.FieldID == "2844F042B40320B5") continue;
                // For an item whose class metadata does not match, reads and discards items up to
                // this field's closing tag or the end of input.
                while (true){
                    item_Type = sr.Read();
                    if(item_Type.Mode == 'E' && item_Type.FieldID == "2844F042B40320B5") break;
                    if (sr.EndFile) break;
                         }
                    }
            break;
            // Массив Coordsданных..
            case "5D48DDDF1F028819":// LIST Coords
            FSItem item_Coords = item;
            if (item_Coords.ListType == "List" && item_Coords.FieldType == "Class" && item_Coords.ClassID == "2F1AC62CF80774C8")
            {
            //если массив объявлен..
            item_Coords = sr.Read();
            int size_b4d9bf9a = 0;
            // An unparsable Count leaves the size at 0; the list is pre-filled with default
            // entries that are then overwritten in place.
            Int32.TryParse(item_Coords.Value, out size_b4d9bf9a);
            Coords = new List<HexCoord>(new HexCoord[size_b4d9bf9a]);
            for (int i_8916b325=0; i_8916b325 < size_b4d9bf9a; i_8916b325++)
            {
            item_Coords = sr.Read(); 
            // A closing tag found before Count elements ends the loop early, leaving the remaining
            // slots at their defaults.
            if (item_Coords.Mode == 'E' && item_Coords.FieldID == "5D48DDDF1F028819")  break; //если запись - закрывающий тег массива
            Coords[i_8916b325] = new HexCoord(sr);
            }
            }
            // Consumes the list's closing tag. After a normal loop, the last item read is an
            // element's opening item, so this reads up to the Coords 'E'. With Count 0 the Count
            // item is last, and a mismatched header causes the whole list to be skipped.
            if (item_Coords.Mode != 'E' || (item_Coords.Mode == 'E' &&  item_Coords.FieldID != "5D48DDDF1F028819")) { 
                  while (true){
                    item_Coords = sr.Read();
                    if(item_Coords.Mode == 'E' && item_Coords.FieldID == "5D48DDDF1F028819") break;
                    if (sr.EndFile) break;
                         }
                    }
            break; }
                    }
 }
        #endregion
        #region Загрузка объекта из строкового формата через оперативную память
        /// <summary>
        /// Parses the string, finds the "MapTrigger" object and applies it only when it has fields;
        /// the parsed root is freed in every case and exceptions propagate.
        /// </summary>
        public void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var root_tag = sr.RootObject.ReadObject("MapTrigger");
                    try
                    {
                       if (root_tag != null && root_tag.Fields != null && root_tag.Fields.Count>0)
                        {
                           LoadMod(root_tag);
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
        }
        /// <summary>
        /// A "Type" entry whose ValueID names a known static object replaces Type and ends the
        /// method. Without a ValueID, the current Type is updated in place; a null Type is left null.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
Int64 signatureID_303c9229 = 0;
    ReadItem signature_303c9229 = null;
    if (sr.Exists("Type")) { 
    signature_303c9229 = sr.ReadObject("Type");
    if (signature_303c9229 != null) {
    if (signature_303c9229.Exists("ValueID"))
        {
	   signatureID_303c9229 = signature_303c9229.ReadInt64("ValueID");
          // The lookup uses ClassCreator.AllStaticObjects, which Deserialize fills. A zero or
          // unknown ValueID leaves Type unchanged, and Coords is never touched by this method.
          if (signatureID_303c9229 != 0 && ClassCreator.AllStaticObjects.ContainsKey(signatureID_303c9229)) { Type = (MapTriggerType)ClassCreator.AllStaticObjects[signatureID_303c9229]; return;
          }
        } else
                if (Type != null) Type.LoadMod(signature_303c9229);
    }
 }
        }
        #endregion
        #region Первоначальная загрузка объекта из строкового формата через оперативную память
        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but applies InitMod to the found object.
        /// </summary>
        public void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var root_tag = sr.RootObject.ReadObject("MapTrigger");
                    try
                    {
                       if (root_tag != null && root_tag.Fields != null && root_tag.Fields.Count>0)
                        {
                           InitMod(root_tag);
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
        }
          /// <summary>
          /// Only replaces Type with the static object named by a known, nonzero ValueID; unlike
          /// LoadMod there is no in-place update when ValueID is absent, and Coords is not touched.
          /// </summary>
          public void InitMod(ReadItem sr)
        {
            if (sr == null) return;
Int64 signatureID_303c9229 = 0;
    ReadItem signature_303c9229 = null;
    if (sr.Exists("Type")) { 
    signature_303c9229 = sr.ReadObject("Type");
    if (signature_303c9229 != null) {
    if (signature_303c9229.Exists("ValueID"))
        {
	   signatureID_303c9229 = signature_303c9229.ReadInt64("ValueID");
          if (signatureID_303c9229 != 0 && ClassCreator.AllStaticObjects.ContainsKey(signatureID_303c9229)) { Type = (MapTriggerType)ClassCreator.AllStaticObjects[signatureID_303c9229];
          }
        } }
    }
 }
        #endregion
        #region Реализация сериализации в строковый формат через запись данных в формат JSON
        /// <summary>
        /// An empty tag name falls back to "MapTrigger"; the text comes from a new GStringWriter.
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "MapTrigger";

            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        public void Serialize(GStringWriter sw, string tag_name)
        {
            
            if (tag_name == "")
                tag_name = "MapTrigger";

            if (sw == null)
                sw = new GStringWriter();

            sw.WriteObject(tag_name);
            // Deserialize(string) checks this ClassID before filling an instance.
            sw.WriteField("ClassID", 3117880737840435037L);

        if (Type != null) {
        // A Type with a nonzero ID is written as "Type.ObjectID". Otherwise "Type.Hash" is always
        // written, but the body only the first time the hash is seen in sw.ObjSet.
        if (Type.MapTriggerType_ObjectID != 0)
        sw.WriteField("Type.ObjectID", Type.MapTriggerType_ObjectID);
        else
        {
        sw.WriteField("Type.Hash", Type.GetHashCode());
        if (!sw.ObjSet.Contains(Type.GetHashCode()))
        {
            Type.Serialize(sw, "Type");
            sw.ObjSet.Add(Type.GetHashCode());
        }
        }
        }

            if (Coords != null)
            {
            // Coords becomes a nested object with a Count field and elements named Coords[0],
            // Coords[1] and so on, the names Deserialize looks up.
            sw.WriteObject("Coords");
                    sw.WriteField("Count", Coords.Count);
            for (int i=0; i < Coords.Count; i++)
            {
                Coords[i].Serialize(sw, "Coords"+"["+i+"]");
            }
            sw.WriteEndObject("Coords");
            }
        	
            sw.WriteEndObject(tag_name);
        }
        #endregion
        #region Реализация десериализации из строкового формата через чтение данных из формат JSON
        /// <summary>
        /// Returns null when the root or the tagged object is missing or has no fields. When the
        /// object exists but its ClassID differs, a new default MapTrigger is returned without
        /// reading fields.
        /// </summary>
        public static MapTrigger Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "MapTrigger";

            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var root_tag = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                       if (root_tag != null && root_tag.Fields != null && root_tag.Fields.Count>0)
                        {
                                 var obj = new MapTrigger();
                                if (root_tag.ReadInt64("ClassID") == 3117880737840435037L)
                                    obj.Deserialize(root_tag, isStatic);
                                    return obj;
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
        /// Type and Coords are reset first, so fields absent from the input end up as null and an
        /// empty list rather than keeping earlier values.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            //Инициализация свойств по умолчанию..
            Type = null;
            Coords = new List<HexCoord>();
            
            if (sr != null)//проверяем объект..
            {
                    int hashType_303c9229 = 0; Int64 typeObjectID_303c9229 = 0;
            ReadItem tagCoords_0d4c80cd = null;
                // StaticObjectID is honoured only when isStatic is true. The first object
                // registered under an ID stays in AllStaticObjects, and later ones with the same
                // ID are not stored.
                if (sr.Exists("StaticObjectID")&isStatic)
                    {
                    this.MapTrigger_ObjectID = sr.ReadInt64("StaticObjectID");
                     if (MapTrigger_ObjectID !=0 && !ClassCreator.AllStaticObjects.ContainsKey(MapTrigger_ObjectID)) ClassCreator.AllStaticObjects[MapTrigger_ObjectID]=this;
                    }
        // "Type.ObjectID" takes priority. Otherwise a hash already seen by this reader reuses that
        // object, and a new Type is deserialized from "Type" and stored under its nonzero hash for
        // later references.
        if (sr.Exists("Type.ObjectID")) {
            typeObjectID_303c9229 = sr.ReadInt64("Type.ObjectID");
            if (typeObjectID_303c9229 != 0 && ClassCreator.StaticObjects.ContainsKey(typeObjectID_303c9229))
            Type = (MapTriggerType)ClassCreator.StaticObjects[typeObjectID_303c9229];
        } else if (sr.Exists("Type") || sr.Exists("Type.Hash")) {
            hashType_303c9229  = sr.ReadInt32("Type.Hash");
            if (hashType_303c9229 != 0 && sr.StringReader.Exists(hashType_303c9229)) 
                Type = (MapTriggerType)sr.StringReader.Objects[hashType_303c9229];
            else {
            Type = new MapTriggerType() as MapTriggerType;
            var itemType_303c9229 = sr.ReadObject("Type");
            Type.Deserialize(itemType_303c9229, isStatic);
            if (hashType_303c9229 != 0) sr.StringReader.Objects[hashType_303c9229] = Type;
            }
            }
            tagCoords_0d4c80cd = sr.ReadObject("Coords");
            if (tagCoords_0d4c80cd !=null)
            {
            // Slots are pre-filled to Count and only entries named Coords[i] that exist are
            // filled. For example, with Count 3 and only Coords[0] and Coords[2] present, index 1
            // keeps its default value.
            int size_c69bb5a3 = tagCoords_0d4c80cd.ReadInt32("Count");
            Coords = new List<HexCoord>(new HexCoord[size_c69bb5a3]);
            for (int i_31f0b23a=0; i_31f0b23a < size_c69bb5a3; i_31f0b23a++)
                {
                			     if (tagCoords_0d4c80cd.Exists("Coords"+ "["+i_31f0b23a +"]")) {
                     Coords[i_31f0b23a] = new HexCoord(tagCoords_0d4c80cd.ReadObject("Coords"+ "["+i_31f0b23a +"]"), false);
                }
                }
                }
            }
        }
        #endregion
        #endregion	
    }
}
