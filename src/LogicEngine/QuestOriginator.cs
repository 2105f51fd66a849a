/*
 * Holds a quest originator's ID plus its name and description tag IDs, and moves those three long
 * values in and out of several formats. The formats are an in-memory pack list of dictionaries, a
 * plain binary layout, a version-tolerant binary layout keyed by field hashes, a tagged item
 * stream through FileStringSaver and FileStringLoader, and a named-field text form through
 * GStringWriter and GStringReader. Each reader has a matching writer, and the two must agree on
 * field order or keys. A static ReadField table, filled once in the static constructor, lets the
 * version-tolerant reader find a field's setter by either of two hash keys.
 */
namespace LogicEngine; 

using System;
using System.Collections.Generic;
using System.IO;
using PackType = System.Collections.Generic.Dictionary<string, object>;
using PackList = System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>;
using Action = System.Action;
using Func = System.Func<object, object>;



public class QuestOriginator: Asset, IPackable, IClonable {
    private delegate void DReadQuestOriginatorField(GBufferReader br, QuestOriginator obj);
    /// <summary>
    /// Maps a field key to a setter that reads that field's value from the reader into the object.
    /// It is filled by the static constructor and afterwards only read, by
    /// DeserializeFieldVersionSafe.
    /// </summary>
    private static Dictionary<string, DReadQuestOriginatorField> ReadField;

    /// <summary>
    /// Static hook run by the parameterless constructor for each instance it creates, so it fires
    /// for objects built by UnPack, DeserializeObject and Deserialize; the copy constructor chains
    /// to base() instead, so clones do not trigger it.
    /// </summary>
    public static System.Action<QuestOriginator> OnObjectCreated;
    /// <summary>
    /// Pack_Num and Pack_ID record where this object landed in the latest pack: Pack_ID is the run
    /// marker passed to Pack and Pack_Num its index in the list, so a second visit in the same run
    /// returns a reference instead of a duplicate.
    /// </summary>
    public int Pack_Num;
    public long Pack_ID;

    /// <summary>
    /// Set by Deserialize when loading as a static object and exposed as Static_ObjectID, which
    /// Pack checks to emit a static reference instead of the fields.
    /// </summary>
    public  long QuestOriginator_ObjectID;
    public override string EditorObjectName  { get; set; }
    public override long Static_ObjectID { get { return QuestOriginator_ObjectID; } }
    /// <summary>
    /// Registers each field's reader twice, under the numeric-constant hash and under the name/type
    /// hash, because the version-tolerant stream carries both and the reader tries them in turn.
    /// All three are read as Int64, matching the Write calls in SerializeBinVersionSafe.
    /// </summary>
    static QuestOriginator() {
        ReadField = new Dictionary<string, DReadQuestOriginatorField>();
        ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] = (br, obj) => {
            obj.ID = br.ReadInt64();
        };
        ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] = (br, obj) => {
            obj.Name_TagID = br.ReadInt64();
        };
        ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] = (br, obj) => {
            obj.Description_TagID = br.ReadInt64();
        };
    }


    /// <summary>
    /// Runs the OnObjectCreated hook, if set, with the new instance before callers fill any fields.
    /// </summary>
    public QuestOriginator() : base() {
        if (OnObjectCreated != null) {
            OnObjectCreated(this);
        }
    }
    public override void GetFieldList(List<object> list, bool goInDeep = false) {
        base.GetFieldList(list, false);
    }
    public override void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
        base.GetAbilityFieldList(list, goInDeep);
    }
    ~QuestOriginator() {
    }
    public void CopyFrom(QuestOriginator obj) {
        if (obj == null)
            return;
        ID = obj.ID;
        
    }
    /// <summary>
    /// Copy constructor behind the three clone methods: the copy gets a fresh ID from Uin.NewUIN
    /// rather than the source's, but keeps the same name and description tag IDs. A null source
    /// leaves a default object.
    /// </summary>
    public QuestOriginator(QuestOriginator obj): base() {
        if (obj == null)
            return;
        ID = Uin.NewUIN;
        Name_TagID = obj.Name_TagID;
        Description_TagID = obj.Description_TagID;
    }
    public override void Clear() {
        base.Clear();
    }

    public QuestOriginator Clone() {
        return new QuestOriginator(this);
    }
    public object CloneObject() {
        return new QuestOriginator(this);
    }
    public Asset CloneParent() {
        return new QuestOriginator(this);
    }

#region Main PackObject UnPackObject Pack UnPack


    /// <summary>
    /// Packs this object into a fresh list and returns it; DateTime.Now.Ticks serves as the run
    /// marker so that Pack_ID values left from earlier runs do not match and the object is written
    /// again.
    /// </summary>
    public override List<PackType> PackObject() {
        PackList _result = new PackList(); 
        long _packID = DateTime.Now.Ticks;
        Pack(_result, _packID);
        return _result;
    }

    /// <summary>
    /// Returns a reference string rather than a dictionary. A registered static object yields
    /// "QuestOriginator#&lt;static id&gt;" without adding anything; an object already packed in
    /// this run yields "QuestOriginator#&lt;Pack_Num&gt;"; otherwise a new dictionary is appended
    /// and its index returned.
    /// </summary>
    public override object Pack(PackList packList, long packID) {
        string _className = (GetType()).Name;
        if ((Static_ObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) {
            return _className + "#" + Static_ObjectID;
        }
        
        if (Pack_ID == packID) {
            return _className + "#" + Pack_Num;
        }

        PackType objectPack = new PackType();
        int idx = Global.AddItem(packList, objectPack);
        // Pack_ID and Pack_Num are set as soon as the entry exists, so any later visit in the same
        // run finds this entry instead of adding another.
        Pack_ID = packID;
        Pack_Num = idx;

        objectPack["Pack_Num"] = idx;
        // Values are stored as strings and turned back with Convert.ToInt64 in UnPack. Name and
        // Description entries are present only when the Name or Description property is non-null,
        // and their values are the tag IDs, not the text.
        objectPack["ID"] = ID.ToString();
        if (Name != null) {
            objectPack["Name"] = Name_TagID.ToString();
        }
        if (Description != null) {
            objectPack["Description"] = Description_TagID.ToString();
        }
        return _className + "#" + idx;
    }

    /// <summary>
    /// Treats entry 0 of the list as the root object; returns null for a null or empty list or a
    /// null first entry.
    /// </summary>
    public static QuestOriginator UnPackObject(PackList packList) {
        if ((packList != null) && (packList.Count > 0) && (packList[0] != null)) {
            Dictionary<int, object> objList = new Dictionary<int, object>();
            return (QuestOriginator)UnPack(packList, 0, objList);
        }
        return null;
    }

    /// <summary>
    /// Decodes a reference id: any non-zero bits above the low 32 mark a static object ID, looked
    /// up in ClassCreator.StaticObjects (null if absent); otherwise the value is an index into
    /// packList. For example, id 3 reads entry 3, while 0x100000003 is looked up as a static
    /// object. Indexes past the list end give null.
    /// </summary>
    public static object UnPack(PackList packList, long id, Dictionary<int, object> objList) {
        if ((id >> 32) != 0) {
            if (ClassCreator.StaticObjects.ContainsKey(id)) {
                return ClassCreator.StaticObjects[id];
            }
            return null;
        }
        int index = (int)id;
        if (objList.TryGetValue(index, out object obj)) {
            return obj;
        }
        
        if (index < packList.Count) {
            PackType objectPack = (PackType)packList[index];
            QuestOriginator result = new QuestOriginator();
            // Caching the result by index before reading fields means any later request for the
            // same index returns this instance rather than building another.
            objList[index] = result;
            // Keys missing from the entry leave the matching field at its default.
            if (objectPack.TryGetValue("Pack_Num", out obj)) result.Pack_Num = Convert.ToInt32(obj);
            if (objectPack.TryGetValue("ID", out obj)) result.ID = Convert.ToInt64(obj);
            if (objectPack.TryGetValue("Name", out obj)) result.Name_TagID = Convert.ToInt64(obj);
            if (objectPack.TryGetValue("Description", out obj)) result.Description_TagID = Convert.ToInt64(obj);
            return result;
        }
        return null;
    }

#endregion



#region Binary Serialize/Deserialize

    
	/// <summary>
	/// Writes the plain binary form to a file, replacing any existing file; the Zip variant passes
	/// the bytes through Utils.CompressData first.
	/// </summary>
	public override void SerializeToBinFile(string fileName) {
		File.WriteAllBytes(fileName, SerializeBin());
	}
	
	public override void SerializeToBinFileZip(string fileName) {
		File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
	}

	public override byte[] SerializeBin() {
		using (GBufferWriter bw = new GBufferWriter()) {
			SerializeBin(bw);
			return bw.ToArray();
		}
	}

	public override byte[] SerializeBinZip() {
		using (GBufferWriter bw = new GBufferWriter()) {
			SerializeBin(bw);
			return Utils.CompressData(bw.ToArray());
		}
	}

	/// <summary>
	/// Plain layout: the class name string, then ID, Name_TagID and Description_TagID in that fixed
	/// order with no field tags, so DeserializeBin must read them in the same order.
	/// </summary>
	public override void SerializeBin(GBufferWriter bw) {
        bw.Write("QuestOriginator");
        bw.Write(ID);
        bw.Write(Name_TagID);
        bw.Write(Description_TagID);
	}



	public override void SerializeToBinFileVersionSafe(string fileName) {
		File.WriteAllBytes(fileName, SerializeBinVersionSafe());
	}
	
	public override void SerializeToBinFileVersionSafeZip(string fileName) {
		File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
	}

	public override byte[] SerializeBinVersionSafe() {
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

	/// <summary>
	/// Per field it writes the numeric-constant hash, the name/type hash, an int slot and the
	/// value. The slot first holds a placeholder; the writer then jumps back, overwrites it with
	/// the position just after the value, and returns to the end. If the value ends at 52, the slot
	/// holds 52, letting a reader skip a field it does not recognise.
	/// </summary>
	public override void SerializeBinVersionSafe(GBufferWriter bw) {
        bw.Write("QuestOriginator");
        // Must equal the number of field blocks below, since DeserializeBinVersionSafe reads
        // exactly this many.
        bw.Write(3); // Count Fields...
        bw.Write(Utils.GetHash(3854986338613201393, 8)); // ID:long
        bw.Write(Utils.GetHash("ID", "long"));
        int pos = bw.Position; bw.Write(pos); bw.Write(ID);
        int pos2 = bw.Position; bw.Position = pos; bw.Write(pos2); bw.Position = pos2;
        bw.Write(Utils.GetHash(8034326776488789977, 8)); // Name:long
        bw.Write(Utils.GetHash("Name", "long"));
        pos = bw.Position; bw.Write(pos); bw.Write(Name_TagID);
        pos2 = bw.Position; bw.Position = pos; bw.Write(pos2); bw.Position = pos2;
        bw.Write(Utils.GetHash(1699941084605888104, 8)); // Description:long
        bw.Write(Utils.GetHash("Description", "long"));
        pos = bw.Position; bw.Write(pos); bw.Write(Description_TagID);
        pos2 = bw.Position; bw.Position = pos; bw.Write(pos2); bw.Position = pos2;
	}
    
	/// <summary>
	/// A missing file is ignored and the object keeps its current values.
	/// </summary>
	public override void DeserializeFromBinFile(string fileName) {		
		if (!File.Exists(fileName)) {
			return;
		}
		DeserializeBin(File.ReadAllBytes(fileName));
	}
	
	public override void DeserializeFromBinFileZip(string fileName) {		
		if (!File.Exists(fileName)) {
			return;
		}
		DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
	}

	/// <summary>
	/// Reads and discards the class-name header without comparing it, then reads the three longs.
	/// </summary>
	public override void DeserializeBin(byte[] data) {
		using (GBufferReader br = new GBufferReader(data)) {
			br.ReadString();
			DeserializeBin(br);
		}
	}
	
	public override void DeserializeBinZip(byte[] data) {
		using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) {
			br.ReadString();
			DeserializeBin(br);
		}
	}

	/// <summary>
	/// Expects the reader to be past the header; reads the three longs in the order SerializeBin
	/// wrote them.
	/// </summary>
	public override void DeserializeBin(GBufferReader br) {
        ID = br.ReadInt64();
        Name_TagID = br.ReadInt64();
        Description_TagID = br.ReadInt64();
    }

    public static QuestOriginator DeserializeObject(byte[] data) {
        using (GBufferReader br = new GBufferReader(data)) {
            br.ReadString();
            return DeserializeObject(br);
        }
    }

    /// <summary>
    /// Builds a new object, which fires OnObjectCreated, and fills it from plain binary data.
    /// </summary>
    public static QuestOriginator DeserializeObject(GBufferReader br) {
        QuestOriginator result = new QuestOriginator();
        result.DeserializeBin(br);
        return result;
    }


	/// <summary>
	/// Reads the field count, then that many field blocks. Any exception stops the loop, is logged
	/// through Error.AddError and makes the result false; fields read before the failure keep their
	/// new values.
	/// </summary>
	public override bool DeserializeBinVersionSafe(GBufferReader br) {
        bool res = true;
        try {
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++) {
                DeserializeFieldVersionSafe(br);
            }
        } catch (Exception ex) {
			res = false;
            Error.AddError(ex.Message);
        }
		return res;
	}
    
	/// <summary>
	/// Reads both hash keys and the end offset, then tries ReadField with the numeric-constant hash
	/// first and the name/type hash second, logging each miss. If neither key is known, it moves
	/// the reader to the stored end offset so the value is skipped and the next block starts in the
	/// right place.
	/// </summary>
	private void DeserializeFieldVersionSafe(GBufferReader br) {
		string hashName = br.ReadString();
		string fieldName = br.ReadString();
		int startPosition = br.ReadInt32();
		if (ReadField.ContainsKey(hashName)) {
            ReadField[hashName](br, this);
			return;
		}
		Error.AddError("DeserializeBinVersionSafe: HashID QuestOriginator."+fieldName+" not found. Try load by hashName...");
        if (ReadField.ContainsKey(fieldName)) {
			ReadField[fieldName](br, this);
			return;
		}
		Error.AddError("DeserializeBinVersionSafe: HashName QuestOriginator."+fieldName+" not found. Goto next field.");
		br.Position = startPosition;
	}
	
	/// <summary>
	/// Decompresses before handing the bytes to the byte[] overload, which skips the class-name
	/// header.
	/// </summary>
	public override void DeserializeFromBinFileVersionSafeZip(string fileName) {		
		if (!File.Exists(fileName)) {
			return;
		}
		DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
	}
	
	public override void DeserializeFromBinFileVersionSafe(string fileName) {		
		if (!File.Exists(fileName)) {
			return;
		}
		DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
	}

	public override void DeserializeBinVersionSafe(byte[] data) {
		using (GBufferReader br = new GBufferReader(data)) {
			br.ReadString();
			DeserializeBinVersionSafe(br);
		}
	}
	
	public override void DeserializeBinVersionSafeZip(byte[] data) {
		using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) {
			br.ReadString();
			DeserializeBinVersionSafe(br);
		}
	}


    public static QuestOriginator DeserializeObjectVersionSafe(byte[] data) {
        using (GBufferReader br = new GBufferReader(data)) {
            br.ReadString();
            return DeserializeObjectVersionSafe(br);
        }
    }

    public static QuestOriginator DeserializeObjectVersionSafe(GBufferReader br) {
        QuestOriginator result = new QuestOriginator();
        result.DeserializeBinVersionSafe(br);
        return result;
    }

#endregion

#region Save/Load

	/// <summary>
	/// Adds to the progress maximum what Save writes: one for the opening item, one per non-zero
	/// field, one for the closing item. For ID 7, Name_TagID 0 and Description_TagID 3 that is two
	/// MaxValue increments plus two IncMax(1) calls.
	/// </summary>
	public override void CalcMaxSize(ProgressCalc pc) {
        pc.MaxValue++;
        if (ID != 0)
            pc.IncMax(1);
        if (Name_TagID != 0)
            pc.IncMax(1);
        if (Description_TagID != 0)
            pc.IncMax(1);
        pc.MaxValue++;
	}

    /// <summary>
    /// With a ProgressCalc, the maximum is computed first; the whole item stream is then built in
    /// memory and written to the file in one call. The hash passed along is GetHashCode cast to
    /// uint, so its text has no minus sign.
    /// </summary>
    public override void Save(string fileName, ProgressCalc prg = null) {
        if (prg != null) {
			CalcMaxSize(prg);
        }
		byte[] _result = null;
        using (FileStringSaver fs = new FileStringSaver(prg)) {
            Save(fs, "QuestOriginator", "267633FBBD02603F", (((uint)(GetHashCode()))).ToString(), "");
			_result = fs.ToArray();
        }
		File.WriteAllBytes(fileName, _result);
    }

    /// <summary>
    /// Same as Save, but the FileStringSaver is given the file name and writes to it itself.
    /// </summary>
    public override void SaveStr(string fileName, ProgressCalc prg = null) {
        if (prg != null) {
			CalcMaxSize(prg);
        }
        using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
            Save(fs, "QuestOriginator", "267633FBBD02603F", (((uint)(GetHashCode()))).ToString(), "");
        }
    }
    /// <summary>
    /// Writes an opening 'O' item, a 'P' item for each non-zero field and a closing 'E' item. Class
    /// and field ID details go into the opening item only when objID is non-empty. Zero fields are
    /// left out, so Load leaves those fields unchanged.
    /// </summary>
    public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
        if (objID != "") {
            fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "267633FBBD02603F", FieldID = objID, KeyValue = key, Hash = objHash });
        } else {
            fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
        }
	    if (ID != 0)
	        fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
	    if (Name_TagID != 0)
	        fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
	    if (Description_TagID != 0)
	        fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
        fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    }

    public override void Load(string fileName, ProgressCalc prg = null) {
        if (File.Exists(fileName)) {
            using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg)) {
                Load(fs);
            }            
        }
    }

    public override void LoadStr(string fileName, ProgressCalc prg = null) {
        if (File.Exists(fileName)) {
            using (FileStringLoader fs = new FileStringLoader(fileName, prg)) {
                Load(fs);
            }
        }
    }

    /// <summary>
    /// Reads items until an 'E' item or end of file, matching each by FieldID and ignoring unknown
    /// IDs. A matched item whose FieldType is not "Long" is skipped by reading on until an 'E' item
    /// with the same FieldID or end of file; the doubled Mode test there reduces to Mode == 'E'
    /// with equal FieldID. Fields absent from the stream keep their values.
    /// </summary>
    public override void Load(FileStringLoader sr) {
        while (!sr.EndFile) {
            FSItem fsi = sr.Read();
            if (fsi.Mode == 'E') return;	
	        switch (fsi.FieldID) {
	            case "357FA9A67F0609F1": {
	                    FSItem fif = fsi;
                        if (fsi.FieldType == "Long") {
                            if ((fif.Mode == 'E') && (fif.FieldID == "357FA9A67F0609F1")) continue;
                            ID = fif.AsLong(); 
                        } else {	            
                            if (!((fif.Mode == 'E') && (fif.Mode != 'E' || fif.FieldID == "357FA9A67F0609F1"))) {
	                            while (true) {
	                                fif = sr.Read();
                                    if ((fif.Mode == 'E') && (fif.Mode != 'E' || fif.FieldID == "357FA9A67F0609F1")) break;
	                                if (sr.EndFile) break;
	                            }
                            }
	                    }
	                    break;
	                }
	            case "6F7FA9A2B20607D9": {
	                    FSItem fif = fsi;
                        if (fsi.FieldType == "Long") {
                            if ((fif.Mode == 'E') && (fif.FieldID == "6F7FA9A2B20607D9")) continue;
                            Name_TagID = fif.AsLong(); 
                        } else {	            
                            if (!((fif.Mode == 'E') && (fif.Mode != 'E' || fif.FieldID == "6F7FA9A2B20607D9"))) {
	                            while (true) {
	                                fif = sr.Read();
                                    if ((fif.Mode == 'E') && (fif.Mode != 'E' || fif.FieldID == "6F7FA9A2B20607D9")) break;
	                                if (sr.EndFile) break;
	                            }
                            }
	                    }
	                    break;
	                }
	            case "17976768E706B668": {
	                    FSItem fif = fsi;
                        if (fsi.FieldType == "Long") {
                            if (!((fif.Mode == 'E') && (fif.FieldID == "17976768E706B668"))) Description_TagID = fif.AsLong(); 
                        } else {	            
                            if (!((fif.Mode == 'E') && (fif.Mode != 'E' || fif.FieldID == "17976768E706B668"))) {
	                            while (true) {
	                                fif = sr.Read();
                                    if ((fif.Mode == 'E') && (fif.Mode != 'E' || fif.FieldID == "17976768E706B668")) break;
	                                if (sr.EndFile) break;
	                            }
                            }
	                    }
	                    break;
	                }
	        }
        }
    }


    /// <summary>
    /// Parses the text and takes the object named "QuestOriginator" from the root. It applies that
    /// object only if it has at least one field, frees the root in the finally block whether or not
    /// applying throws, and rethrows any exception.
    /// </summary>
    public override void LoadMod(string data) {
        using (GStringReader gs = new GStringReader(data)) {
            if (gs.RootObject != null) {
                ReadItem readerItem = gs.RootObject.ReadObject("QuestOriginator");
                try {
                    if ((readerItem != null) && (readerItem.Fields != null) && (readerItem.Fields.Count > 0)) {
                        LoadMod(readerItem);
                    }
                } catch (Exception ex) {
                    throw ex;
                } finally {
                    gs.RootObject.Free();
                }
            }
        }
    }

    /// <summary>
    /// Overwrites only the fields present in the item, so a partial mod changes just those values.
    /// </summary>
    public override void LoadMod(ReadItem sr) {
        if (sr == null) return;
        if (sr.Exists("ID")) ID = sr.ReadInt64("ID");
        if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");
        if (sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");
    }


    /// <summary>
    /// Same parsing and cleanup as LoadMod(string), handing the item to InitMod(ReadItem).
    /// </summary>
    public override void InitMod(string data) {
        using (GStringReader gs = new GStringReader(data)) {
            if (gs.RootObject != null) {
                ReadItem readerItem = gs.RootObject.ReadObject("QuestOriginator");
                try {
                    if ((readerItem != null) && (readerItem.Fields != null) && (readerItem.Fields.Count > 0)) {
                        InitMod(readerItem);
                    }
                } catch (Exception ex) {
                    throw ex;
                } finally {
                    gs.RootObject.Free();
                }
            }
        }
    }

    public override void InitMod(ReadItem sr) {
    }


    /// <summary>
    /// An empty tag name falls back to "QuestOriginator".
    /// </summary>
    public override string Serialize(string tag_name) {
        if (tag_name == "") 
            tag_name = "QuestOriginator";
        using (GStringWriter gs = new GStringWriter()) {
            Serialize(gs, tag_name);
            return gs.ToString();
        }
    }

    /// <summary>
    /// Writes all three fields even when zero, plus the ClassID constant that Deserialize compares
    /// before reading fields.
    /// </summary>
    public override void Serialize(GStringWriter sw, string tag_name) {
        if (tag_name == "") 
            tag_name = "QuestOriginator";
        if (sw == null)
            sw = new GStringWriter();
        sw.WriteObject(tag_name);
        sw.WriteField("ClassID", 2771459776993976383);
        sw.WriteField("ID", ID);
        sw.WriteField("Name", Name_TagID);
        sw.WriteField("Description", Description_TagID);
        sw.WriteEndObject(tag_name);
    }

    /// <summary>
    /// Returns null when the text has no root or the named object has no fields. When ClassID does
    /// not match the constant, it still returns a new object, with nothing read from the text.
    /// </summary>
    public static QuestOriginator Deserialize(string data, string tag_name, bool isStatic = false) {
        if (tag_name == "") tag_name = "QuestOriginator";
        using (GStringReader gs = new GStringReader(data)) {
            if (gs.RootObject != null) {
                ReadItem sr = gs.RootObject.ReadObject(tag_name);
                try {
                    if ((sr != null) && (sr.Fields != null) && (sr.Fields.Count > 0)) {
                        QuestOriginator obj = new QuestOriginator();
                        if (sr.ReadInt64("ClassID") == 2771459776993976383) {
                            obj.Deserialize(sr, isStatic);
                        }
                        return obj;
                    }
                } catch (Exception ex) {
                    throw ex;
                } finally {
                    gs.RootObject.Free();
                }
            }
        }
        return null;
    }

    /// <summary>
    /// With isStatic set and a StaticObjectID present, it stores that ID and, if non-zero and not
    /// yet taken, registers this object in ClassCreator.AllStaticObjects, keeping any existing
    /// entry. The three fields are then read whether present or not, unlike LoadMod.
    /// </summary>
    public override void Deserialize(ReadItem sr, bool isStatic = false) {
        if (sr != null) {
            if (sr.Exists("StaticObjectID") & isStatic) {
                if ((QuestOriginator_ObjectID = sr.ReadInt64("StaticObjectID")) != 0) {
                    if (!ClassCreator.AllStaticObjects.ContainsKey(QuestOriginator_ObjectID)) {
                        ClassCreator.AllStaticObjects[QuestOriginator_ObjectID] = this;
                    }
                }
            }
            ID = sr.ReadInt64("ID");
            Name_TagID = sr.ReadInt64("Name");
            Description_TagID = sr.ReadInt64("Description");
        }
    }
#endregion

}
