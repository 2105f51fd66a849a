/*
 * Holds an ordered list of CharacterLine entries plus ID, name-tag and description-tag numbers,
 * and carries that data through five persistence formats: dictionary pack lists (Pack/UnPack), a
 * compact binary stream (SerializeBin/DeserializeBin), a binary stream with per-field skip offsets
 * (the VersionSafe pair), a typed item stream with progress counting (Save/Load), and tagged text
 * (Serialize/Deserialize, LoadMod, InitMod). In the binary, item and text formats, a line with a
 * nonzero static ID is stored as just that ID and looked up on read. Other lines repeated by
 * reference are written once and then referred to by a hash or number. Each reader must consume
 * fields in exactly its writer's order.
 */
using System;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;

namespace LogicEngine
{
	public class Script : Asset, IPackable, IClonable {
		/// <summary>
		/// Raised only by the parameterless constructor; the copy constructor does not chain to it,
		/// so clones made by Clone, CloneObject or CloneParent never raise it.
		/// </summary>
		public static Action<Script> OnObjectCreated;
		public Script( ) {
			OnObjectCreated?.Invoke(this);
		}



		//----------------------------------------------------------------
		//- FieldList -
		//----------------------------------------------------------------



		public override void GetFieldList(List<object> list, bool goInDeep = false ) {
			// goInDeep is ignored here: the base list is always gathered with false, whereas
			// GetAbilityFieldList forwards the caller's value.
			base.GetFieldList(list,false);
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
			base.GetAbilityFieldList(list, goInDeep);
		}




		//----------------------------------------------------------------
		//- end of FieldList -
		//----------------------------------------------------------------




		//-----------------------------------


		public long Script_ObjectID;

		/// <summary>
		/// Entries may be null, and one CharacterLine instance may appear more than once; the
		/// serializers write a repeated non-static entry's body only once.
		/// </summary>
		public List<CharacterLine> Lines = new List<CharacterLine>();

		public override string EditorObjectName { get; set; }

		/// <summary>
		/// A nonzero value marks a registered static object, which Pack writes as
		/// "Script#&lt;id&gt;" instead of a record; Deserialize sets it only when isStatic is true.
		/// </summary>
		public override long Static_ObjectID {
			get {
				return Script_ObjectID;
			}
		}

		//----------------------------------------------------------------

		~Script() {
		}

		/// <summary>
		/// Copies only ID and the Lines reference, so both scripts then share one list instance;
		/// name and description tags and Script_ObjectID stay unchanged, and a null source is
		/// ignored.
		/// </summary>
		public void CopyFrom(Script obj) {
			if (obj == null)
				return;
			ID = obj.ID;
			Lines = obj.Lines;
		}

		/// <summary>
		/// Gives the clone a fresh ID from Uin.NewUIN and the source's name and description tags;
		/// Script_ObjectID stays zero, so the clone is not static. The list is new but holds the
		/// same CharacterLine instances, with null entries and a null list preserved. With a null
		/// source the defaults remain, including the empty list from the field initializer.
		/// </summary>
		public Script(Script obj) {
			if (obj == null)
				return;
			ID = Uin.NewUIN;
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
			if(obj.Lines!=null) {
				Lines = new List<CharacterLine>();
				for(int i = 0;i<obj.Lines.Count;i++) {
					if(obj.Lines[i]!=null) {
						if(ClassCreator.StaticObjects.ContainsKey(obj.Lines[i].Static_ObjectID)) {
							Lines.Add(obj.Lines[i]);
						} else {
							Lines.Add(obj.Lines[i]);
						}
					} else {
						Lines.Add(null);
					}
				}
			} else {
				Lines = null;
			}
		}

		/// <summary>
		/// Lines is emptied in place rather than replaced, so a script sharing this list through
		/// CopyFrom sees it emptied too.
		/// </summary>
		public override void Clear() {
			if(Lines!=null) {Lines.Clear();}
			base.Clear();
		}


		/// <summary>
		/// All three clone methods return a new Script from the copy constructor; they differ only
		/// in declared return type.
		/// </summary>
		public Script Clone() {
			return new Script (this);
		}

		public object CloneObject() {
			return new Script (this);
		}

		public Asset CloneParent() {
			return new Script (this);
		}

		public override List<Dictionary<string,object>> PackObject() {
			List<Dictionary<string,object>> list = new List<Dictionary<string,object>> ();
			// ClassCreator.NewPackID gives each PackObject call a fresh packID, so
			// Pack_ID/Pack_Num left over from an earlier pack are not treated as already packed.
			long packID = ClassCreator.NewPackID();
			Pack(list,packID);
			return list;
		}

		/// <summary>
		/// Per-pass memo: Pack_ID holds the packID of the last Pack that emitted this object and
		/// Pack_Num its record number, so a second reference in the same pass becomes a
		/// back-reference instead of a second record.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;

		/// <summary>
		/// Returns a reference string "TypeName#n" and puts the data into packList. A static object
		/// yields its static ID and writes nothing; one already packed in this pass yields its
		/// earlier number. Otherwise a new dictionary is added and Pack_ID/Pack_Num are set before
		/// the lines are packed, so a line leading back to this script ends at the back-reference.
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID) {
			string nameType = GetType ().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey (Static_ObjectID)) {
				return nameType + "#" + Static_ObjectID;
			}
			if(Pack_ID==packID) {
				return nameType + "#" + Pack_Num;
			}
			Dictionary<string,object> obj = new Dictionary<string, object> ();
			int num = Global.AddItem<Dictionary<string,object>> (packList, obj);
			Pack_ID = packID;
			Pack_Num = num;
			obj ["Pack_Num"] = num;
			obj ["ID"] = ID.ToString();
			// Presence is tested on Name and Description, but the stored value is the tag number;
			// ID is stored as a string and read back with Convert.ToInt64.
			if(Name!=null) {
			obj ["Name"] = Name_TagID.ToString();
			}
			if(Description!=null) {
			obj ["Description"] = Description_TagID.ToString();
			}
			if(Lines!=null) {
			List<object> _lines = new List<object>();
			foreach(var itm in Lines) {
				// Each element becomes the reference its own Pack returns; UnPack turns these back
				// into objects through ClassCreator.UnPack.
				_lines.Add( itm.Pack(packList, packID) );
			}
			obj["Lines"] = _lines;
			}
			return nameType + "#" + num;
		}


		/// <summary>
		/// Record 0 is taken as the root, matching PackObject, whose root Pack call adds the first
		/// entry; one objList serves the whole unpack, so repeated references resolve to one
		/// instance.
		/// </summary>
		public static Script UnPackObject(List<Dictionary<string,object>> packList) {
			if (packList != null && packList.Count > 0 && packList [0] != null) {
				Dictionary<int, object> objList = new Dictionary<int, object > ();
				return (Script)UnPack (packList, 0, objList);
			}
			return null;
		}

		/// <summary>
		/// An id with any bit set above the low 32 is treated as a static ID: (1L&lt;&lt;32)|7
		/// gives id&gt;&gt;32 = 1 and is looked up in ClassCreator.StaticObjects. Otherwise it is a
		/// record number, so id 5 reads packList[5]. An unknown static ID or a record number past
		/// the list's end returns null.
		/// </summary>
		public static object UnPack(List<Dictionary<string,object>> packList, long id, Dictionary<int,object> objList) {
			if (id >> 32 != 0) {
				if (ClassCreator.StaticObjects.ContainsKey (id)) {
					return ClassCreator.StaticObjects [id];
				}
			} else {
				int itemNum = (int)id;
				if (objList.TryGetValue (itemNum, out object res)) {
					return res;
				}
				if(itemNum < packList.Count)
				{
					Dictionary<string,object> obj = packList [itemNum];
					Script _object = new Script ();
					// Registered before its fields are read, so a nested reference back to this
					// record returns this instance instead of unpacking it again.
					objList [itemNum] = _object;
					if(obj.TryGetValue("Pack_Num", out res)) {
						_object.Pack_Num = Convert.ToInt32(res);
					}
					if(obj.TryGetValue("ID", out res)) {
						_object.ID = Convert.ToInt64 (res);
					}
					if(obj.TryGetValue("Name", out res)) {
						_object.Name_TagID = Convert.ToInt64 (res);
					}
					if(obj.TryGetValue("Description", out res)) {
						_object.Description_TagID = Convert.ToInt64 (res);
					}
					if(obj.TryGetValue("Lines", out res)) {
						List<object> _lines = (List<object>)res;
						// A new list is made only when the record has a "Lines" key; without it
						// the field initializer's empty list remains.
						_object.Lines = new List<CharacterLine>(_lines.Count);
						foreach(var itm in _lines) {
							_object.Lines.Add((CharacterLine)ClassCreator.UnPack(itm,packList,objList));
						}
					}
					return _object;
				}
			}
			return null;
		}

		/// <summary>
		/// The file and Zip wrappers all route through SerializeBin(GBufferWriter); the Zip
		/// variants pass the finished bytes through Utils.CompressData.
		/// </summary>
		public override void SerializeToBinFile(string fileName) {
			File.WriteAllBytes(fileName,SerializeBin());
		}

		public override void SerializeToBinFileZip(string fileName) {
			File.WriteAllBytes(fileName,Utils.CompressData(SerializeBin()));
		}

		public override byte[] SerializeBin() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin (bw);
				return bw.ToArray();
			}
		}

		public override byte[] SerializeBinZip() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin (bw);
				return Utils.CompressData (bw.ToArray());
			}
		}

		/// <summary>
		/// Untagged layout: type name, ID, name tag, description tag, then the Lines count or -1
		/// for a null list. Each entry is -1 for null, -2 followed by a static ID, or its HashID
		/// followed by the line's version-safe body the first time this writer sees that HashID.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw) {
			bw.Write("Script");
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			if(Lines == null) {
				bw.Write(-1);
			} else {
				bw.Write(Lines.Count);
				for(int i=0;i<Lines.Count;i++) {
					if(Lines[i] == null) {
						bw.Write(-1);
					} else {
						if(Lines[i].Static_ObjectID != 0) {
							bw.Write(-2);
							bw.Write(Lines[i].Static_ObjectID);
						} else {
							int hashCode = Lines[i].HashID;
							bw.Write(hashCode);
							if(!bw.ContainSavedObject(hashCode)) {
								bw.AddToSaveObject(hashCode);
								Lines[i].SerializeBinVersionSafe(bw);
							}
						}
					}
				}
			}
		}

		public override void SerializeToBinFileVersionSafe(string fileName) {
			File.WriteAllBytes(fileName,SerializeBinVersionSafe());
		}

		public override void SerializeToBinFileVersionSafeZip(string fileName) {
			File.WriteAllBytes(fileName,Utils.CompressData(SerializeBinVersionSafe()));
		}

		public override byte[] SerializeBinVersionSafe() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe (bw);
				return bw.ToArray();
			}
		}

		public override byte[] SerializeBinVersionSafeZip() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe (bw);
				return Utils.CompressData (bw.ToArray());
			}
		}

		/// <summary>
		/// Layout: type name, field count 4, then per field two hash strings (one from fixed
		/// numbers, one from name and type), an int offset slot and the value. The slot is patched
		/// after the value is written, so a reader that does not know the field can jump past it.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw) {
			bw.Write("Script");
			bw.Write(4);
			bw.Write (Utils.GetHash(3854986338613201393L,8));
			bw.Write(Utils.GetHash("ID","long"));
			// If the slot sits at position p and the value ends at q, the writer seeks back to p,
			// writes q, and returns to q to go on.
			int ffNum = bw.Position;
			bw.Write(ffNum); // Next Item Field
			bw.Write(ID);
			int newPos = bw.Position;
			bw.Position = ffNum;
			bw.Write(newPos);
			bw.Position = newPos;
			bw.Write (Utils.GetHash(8034326776488789977L,8));
			bw.Write(Utils.GetHash("Name","long"));
			ffNum = bw.Position;
			bw.Write(ffNum); // Next Item Field
			bw.Write(Name_TagID);
			newPos = bw.Position;
			bw.Position = ffNum;
			bw.Write(newPos);
			bw.Position = newPos;
			bw.Write (Utils.GetHash(1699941084605888104L,8));
			bw.Write(Utils.GetHash("Description","long"));
			ffNum = bw.Position;
			bw.Write(ffNum); // Next Item Field
			bw.Write(Description_TagID);
			newPos = bw.Position;
			bw.Position = ffNum;
			bw.Write(newPos);
			bw.Position = newPos;
			bw.Write (Utils.GetHash(5643946117466084983L,8870184380853833821L));
			bw.Write(Utils.GetHash("Lines","List<CharacterLine>"));
			ffNum = bw.Position;
			bw.Write(ffNum); // Next Item Field
			// Entries use the same -1/-2/HashID encoding as SerializeBin; a nested line's body
			// lies inside this field's span, so the patched offset covers it.
			if(Lines == null) {
				bw.Write(-1);
			} else {
				bw.Write(Lines.Count);
				for(int i=0;i<Lines.Count;i++) {
					if(Lines[i] == null) {
						bw.Write(-1);
					} else {
						if(Lines[i].Static_ObjectID != 0) {
							bw.Write(-2);
							bw.Write(Lines[i].Static_ObjectID);
						} else {
							int hashCode = Lines[i].HashID;
							bw.Write(hashCode);
							if(!bw.ContainSavedObject(hashCode)) {
								bw.AddToSaveObject(hashCode);
								Lines[i].SerializeBinVersionSafe(bw);
							}
						}
					}
				}
			}
			newPos = bw.Position;
			bw.Position = ffNum;
			bw.Write(newPos);
			bw.Position = newPos;
		}


		/// <summary>
		/// A missing file is silently ignored and leaves the object unchanged; the other file
		/// loaders behave the same way.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName) {
			if(File.Exists(fileName)) {
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		public override void DeserializeFromBinFileZip(string fileName) {
			if(File.Exists(fileName)) {
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		public override void DeserializeBin(byte[] data) {
			using (GBufferReader br = new GBufferReader(data,0)) {
				DeserializeBin (br);
			}
		}

		public override void DeserializeBinZip(byte[] data) {
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data),0)) {
				DeserializeBin (br);
			}
		}

		/// <summary>
		/// Reads in the order SerializeBin writes after its leading type name, so the reader must
		/// already be past that string. A -2 entry whose static ID is not registered, or a type
		/// name ClassCreator cannot create as a CharacterLine, becomes a null entry.
		/// </summary>
		public override void DeserializeBin(GBufferReader br) {
			int index = 0;
			int count = 0;
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			count = br.ReadInt32();
			if(count == -1) {
				Lines = null;
			} else {
				Lines = new List<CharacterLine>();
				for(int i=0;i<count;i++) {
					index = br.ReadInt32();
					if(index == -1) {
						Lines.Add(null);
					} else if(index == -2) {
						long objID = br.ReadInt64();
						if(objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) {
							Lines.Add((CharacterLine)ClassCreator.StaticObjects[objID]);
						} else {
							Lines.Add(null);
						}
					} else if(br.ContainReadObject(index)) {
						Lines.Add((CharacterLine)br.GetReadObject(index));
					} else {
						string objType = br.ReadString();
						var obj = ClassCreator.Create(objType) as CharacterLine;
						if(obj != null) {
							// Registered under its index before its body is read, so later
							// references carrying the same index resolve to this instance.
							br.AddToReadObject(index, obj);
							obj.DeserializeBinVersionSafe(br);
							Lines.Add(obj);
						} else {
							Lines.Add(null);
						}
					}
				}
			}
		}

		/// <summary>
		/// Both DeserializeObject forms start from the parameterless constructor, so
		/// OnObjectCreated fires before any field is read.
		/// </summary>
		public static Script DeserializeObject(byte[] data) {
			using (GBufferReader br = new GBufferReader(data,0)) {
				return DeserializeObject(br);
			}
		}
		public static Script DeserializeObject(GBufferReader br) {
			var obj = new Script();
			obj.DeserializeBin(br);
			return obj;
		}


		//- Read Field ---------------------------


		private delegate void DReadScriptField(GBufferReader br, Script obj);

		/// <summary>
		/// Maps a field's hash string to its reader; every field is listed under both its numeric
		/// hash and its name-and-type hash, so DeserializeFieldVersionSafe can match either. Each
		/// reader must consume exactly the field's value, because after a match the caller does not
		/// seek to the stored offset.
		/// </summary>
		private static Dictionary<string,DReadScriptField> ReadField = new Dictionary<string, DReadScriptField>() {
			{Utils.GetHash("ID","long"), (br, obj) => obj.ID = br.ReadInt64()},
			{Utils.GetHash(3854986338613201393L,8), (br, obj) => obj.ID = br.ReadInt64()},
			{Utils.GetHash("Name","long"), (br, obj) => obj.Name_TagID = br.ReadInt64()},
			{Utils.GetHash(8034326776488789977L,8), (br, obj) => obj.Name_TagID = br.ReadInt64()},
			{Utils.GetHash("Description","long"), (br, obj) => obj.Description_TagID = br.ReadInt64()},
			{Utils.GetHash(1699941084605888104L,8), (br, obj) => obj.Description_TagID = br.ReadInt64()},
			{Utils.GetHash("Lines","List<CharacterLine>"), (br, obj) => {
				// Decodes Lines the same way as DeserializeBin, including null for a type that
				// cannot be created.
				int index = 0;
				int count = 0;
				count = br.ReadInt32();
				if(count == -1) {
					obj.Lines = null;
				} else {
					obj.Lines = new List<CharacterLine>();
					for(int i=0;i<count;i++) {
						index = br.ReadInt32();
						if(index == -1) {
							obj.Lines.Add(null);
						} else if(index == -2) {
							long objID = br.ReadInt64();
							if(objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) {
								obj.Lines.Add((CharacterLine)ClassCreator.StaticObjects[objID]);
							} else {
								obj.Lines.Add(null);
							}
						} else if(br.ContainReadObject(index)) {
							obj.Lines.Add((CharacterLine)br.GetReadObject(index));
						} else {
							var cobj = ClassCreator.Create(br.ReadString()) as CharacterLine;
							if(cobj != null) {
								br.AddToReadObject(index, cobj);
								cobj.DeserializeBinVersionSafe(br);
							}
							obj.Lines.Add(cobj);
						}
					}
				}
			}},
			{Utils.GetHash(5643946117466084983L,8870184380853833821L), (br, obj) => {
				// Identical to the entry above, stored under the field's other hash key.
				int index = 0;
				int count = 0;
				count = br.ReadInt32();
				if(count == -1) {
					obj.Lines = null;
				} else {
					obj.Lines = new List<CharacterLine>();
					for(int i=0;i<count;i++) {
						index = br.ReadInt32();
						if(index == -1) {
							obj.Lines.Add(null);
						} else if(index == -2) {
							long objID = br.ReadInt64();
							if(objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) {
								obj.Lines.Add((CharacterLine)ClassCreator.StaticObjects[objID]);
							} else {
								obj.Lines.Add(null);
							}
						} else if(br.ContainReadObject(index)) {
							obj.Lines.Add((CharacterLine)br.GetReadObject(index));
						} else {
							var cobj = ClassCreator.Create(br.ReadString()) as CharacterLine;
							if(cobj != null) {
								br.AddToReadObject(index, cobj);
								cobj.DeserializeBinVersionSafe(br);
							}
							obj.Lines.Add(cobj);
						}
					}
				}
			}},
		};








		/// <summary>
		/// Reads the field count, then that many fields. Any exception stops reading, is reported
		/// through Error.AddError and yields false; fields already read keep their new values. The
		/// reader must already be past the type name, as in the Lines readers, which read it to
		/// choose the class.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br) {
			bool isOk = true;
			try {
				int ffSize = br.ReadInt32();
				for(int i=0;i< ffSize;i++) {
					DeserializeFieldVersionSafe (br);
				}
			} catch(Exception ex) {
				isOk = false;
				Error.AddError(ex.Message,"");
			}
			return isOk;
		}

		/// <summary>
		/// The writer puts the numeric hash first and the name-and-type hash second; lookup tries
		/// the first, logs, tries the second, and if neither is known logs again and seeks to
		/// newPosFF, so a field this class lacks is skipped whole.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br) {
			string hash = br.ReadString();
			string hashName = br.ReadString();
			int newPosFF = br.ReadInt32(); // Next Item Field
			if(ReadField.ContainsKey (hash)) {
				ReadField [hash] (br, this);
			}else {
				Error.AddError ("DeserializeBinVersionSafe: HashID Script."+hashName+" not found. Try load by hashName...","");
				if(ReadField.ContainsKey (hashName)) {
					ReadField [hashName] (br, this);
				}else {
					Error.AddError ("DeserializeBinVersionSafe: HashName Script."+hashName+" not found. Goto next field.","");
					br.Position = newPosFF;
				}
			}
		}
		public override void DeserializeFromBinFileVersionSafeZip(string fileName) {
			if(File.Exists(fileName)) {
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		public override void DeserializeFromBinFileVersionSafe(string fileName) {
			if(File.Exists(fileName)) {
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}

		public override void DeserializeBinVersionSafe(byte[] data) {
			using (GBufferReader br = new GBufferReader(data,0)) {
				DeserializeBinVersionSafe (br);
			}
		}

		public override void DeserializeBinVersionSafeZip(byte[] data) {
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data),0)) {
				DeserializeBinVersionSafe (br);
			}
		}

		public static Script DeserializeObjectVersionSafe(byte[] data) {
			using (GBufferReader br = new GBufferReader(data,0)) {
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static Script DeserializeObjectVersionSafe(GBufferReader br) {
			var obj = new Script();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}


		/// <summary>
		/// Counts the items Save will write, so the progress total matches: one each for the
		/// object's open and end items, one per nonzero long field, and for Lines two for header
		/// and count, one per entry and one for its end. A shared non-static line is counted in
		/// full at its first GetHashCode and as one item after. Example: ID set, other tags zero,
		/// two static lines gives 1+1+2+2+1+1 = 8, the eight items Save writes.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc) {
			pc.MaxValue++;
			if(ID != 0) { pc.IncMax(1); } // ID
			if(Name_TagID != 0) { pc.IncMax(1); } // Name
			if(Description_TagID != 0) { pc.IncMax(1); } // Description
			if(Lines != null) { // Lines
				pc.IncMax(1);
				pc.IncMax(1);
				for(int i=0;i<Lines.Count;i++) {
					if(Lines[i] == null) {
						pc.IncMax(1);
					} else {
						if(Lines[i].CharacterLine_ObjectID != 0) {
							pc.IncMax(1);
						} else {
							if(!pc.ObjSet.Contains(Lines[i].GetHashCode())) {
							pc.ObjSet.Add(Lines[i].GetHashCode());
								Lines[i].CalcMaxSize(pc);
							} else {
								pc.IncMax(1); // ID
							}
						}
					}
				}
				pc.IncMax(1);
			}
			pc.MaxValue++;
		}

		/// <summary>
		/// Builds the whole item stream in memory, then writes the file; SaveStr instead hands
		/// fileName to FileStringSaver. The progress total is computed first when prg is given.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null) {
			if(prg!=null) {CalcMaxSize (prg);}
			byte[] bytes = null;
			using (FileStringSaver fs = new FileStringSaver (prg)) {
				Save (fs, "Script","295353103D02D33D",((uint)GetHashCode()).ToString(),"");
				bytes = fs.ToArray ();
			}
			File.WriteAllBytes (fileName,bytes);
		}

		public override void SaveStr(string fileName, ProgressCalc prg = null) {
			if(prg!=null) {CalcMaxSize (prg);}
			using (FileStringSaver fs = new FileStringSaver (fileName, prg)) {
				Save (fs, "Script","295353103D02D33D",((uint)GetHashCode()).ToString(),"");
			}
		}

		/// <summary>
		/// An empty objID writes a short open item without class data, which is how nested lines
		/// are saved. Fields equal to zero are omitted, so Load leaves them at their current
		/// values.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
			if(objID!="") { fs.Write (new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "295353103D02D33D", FieldID = objID, KeyValue = key, Hash = objHash}); } else { fs.Write (new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash}); }
			if(ID != 0) { fs.Write (new FSItem ('P'){ Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString ()}); }
			if(Name_TagID != 0) { fs.Write (new FSItem ('P'){ Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString ()}); }
			if(Description_TagID != 0) { fs.Write (new FSItem ('P'){ Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString ()}); }
			if(Lines != null) {
				fs.Write (new FSItem('O'){Name = "Lines", FieldID = "4E5353174702D677", ListType="List", FieldType = "Class", ClassID = "7B1939B2B902D05D", Hash=((uint)Lines.GetHashCode()).ToString()});
				fs.Write (new FSItem('P'){Name = "Count",FieldType = "Int",Value = Lines.Count.ToString()});
				for(int i=0;i<Lines.Count;i++) {
					if(Lines[i] == null) {
						fs.Write (new FSItem('P'){Name = "Lines["+i+"]", Value = "null"});
					} else {
						if(Lines[i].CharacterLine_ObjectID != 0) {
							fs.Write (new FSItem('P'){Name = "Lines["+i+"]", StaticID = Lines[i].CharacterLine_ObjectID.ToString()});
						} else {
							// Only the first occurrence of a line, by GetHashCode, is saved in
							// full; later ones become hash-only items that Load resolves through
							// fs.Objects.
							if(!fs.ObjSet.Contains(Lines[i].GetHashCode())) {
								fs.ObjSet.Add(Lines[i].GetHashCode());
								Lines[i].Save (fs,"Lines["+i+"]","",((uint)Lines[i].GetHashCode()).ToString(),"");
							} else {
								fs.Write (new FSItem('P'){Name = "Lines["+i+"]", Hash = ((uint)Lines[i].GetHashCode()).ToString()});
							}
						}
					}
				}
				fs.Write (new FSItem('E') {Name = "Lines",FieldID = "4E5353174702D677"});
			}
			fs.Write(new FSItem('E') {Name = objName, FieldID = objID});
		}

		public override void Load(string fileName, ProgressCalc prg = null) {
			if(File.Exists (fileName)) {
				using(FileStringLoader fs = new FileStringLoader (File.ReadAllBytes (fileName), prg)) {
					Load (fs);
				}
			}
		}

		public override void LoadStr(string fileName, ProgressCalc prg = null) {
			if(File.Exists (fileName)) {
				using(FileStringLoader fs = new FileStringLoader (fileName, prg)) {
					Load (fs);
				}
			}
		}

		/// <summary>
		/// Reads items until this object's end item or end of input. A known FieldID sets its field
		/// when the stored type matches; otherwise items are skipped up to that field's end item.
		/// Items with unknown FieldIDs are ignored.
		/// </summary>
		public override void Load(FileStringLoader fs) {
			while(!fs.EndFile) {
				var item = fs.Read();
				if(item.Mode == 'E') {return;}
				switch(item.FieldID) {
				case "357FA9A67F0609F1": //-  field Script.ID
					var ff = item;
					if(item.FieldType == "Long") { //-  field type LongField
						if(ff.Mode == 'E' && ff.FieldID == "357FA9A67F0609F1") { //-  end of read field
							continue;
						}
						ID = ff.AsLong();
						continue;
					} else {
						if(ff.Mode == 'E' && ff.FieldID == "357FA9A67F0609F1") { //-  unknow field
							continue;
						}
						do {
							ff = fs.Read();
							if(ff.Mode == 'E' && ff.FieldID == "357FA9A67F0609F1") { //-  end of unknow field
								break;
							}
						} while(!fs.EndFile);
					}
					//- end of field Script.ID
					continue;
				case "6F7FA9A2B20607D9": //-  field Script.Name
					var ff2 = item;
					if(item.FieldType == "Long") { //-  field type LongField
						if(ff2.Mode == 'E' && ff2.FieldID == "6F7FA9A2B20607D9") { //-  end of read field
							continue;
						}
						Name_TagID = ff2.AsLong();
						continue;
					} else {
						if(ff2.Mode == 'E' && ff2.FieldID == "6F7FA9A2B20607D9") { //-  unknow field
							continue;
						}
						do {
							ff2 = fs.Read();
							if(ff2.Mode == 'E' && ff2.FieldID == "6F7FA9A2B20607D9") { //-  end of unknow field
								break;
							}
						} while(!fs.EndFile);
					}
					//- end of field Script.Name
					continue;
				case "17976768E706B668": //-  field Script.Description
					var ff3 = item;
					if(item.FieldType == "Long") { //-  field type LongField
						if(ff3.Mode == 'E' && ff3.FieldID == "17976768E706B668") { //-  end of read field
							continue;
						}
						Description_TagID = ff3.AsLong();
						continue;
					} else {
						if(ff3.Mode == 'E' && ff3.FieldID == "17976768E706B668") { //-  unknow field
							continue;
						}
						do {
							ff3 = fs.Read();
							if(ff3.Mode == 'E' && ff3.FieldID == "17976768E706B668") { //-  end of unknow field
								break;
							}
						} while(!fs.EndFile);
					}
					//- end of field Script.Description
					continue;
				case "4E5353174702D677": //-  field Script.Lines
					var ff4 = item;
					// The next item must be the Count; an unparsable count gives 0. The list is
					// pre-filled with that many nulls, so an entry saved as "null", or a hash-only
					// item whose object is unknown, stays null.
					if(item.ListType=="List" && item.FieldType=="Class" && item.ClassID=="7B1939B2B902D05D") { //-  field CharacterLine
						ff4 = fs.Read();
						int count;
						int.TryParse(ff4.Value,out count);
						Lines = new List<CharacterLine>(new CharacterLine[count]);
						int i;
						i = 0;
						while(i < count) {
							ff4 = fs.Read();
							if(ff4.Mode == 'E' && ff4.FieldID == "4E5353174702D677") { //-  unknow field
								break;
							}
							long objID = 0;
							uint objHash = 0;
							CharacterLine _obj = null;
							if(!string.IsNullOrEmpty(ff4.StaticID) && ff4.StaticID != "0") {
								long.TryParse(ff4.StaticID, out objID);
							}
							// Resolution order: static ID, then an object the loader already holds
							// for the hash, and only for a non-'P' item a new CharacterLine,
							// registered under its hash before its own Load so later hash-only
							// references share it.
							if(objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) {
								_obj = (CharacterLine)ClassCreator.StaticObjects[objID];
							} else {
								if(!string.IsNullOrEmpty(ff4.Hash) && ff4.Hash != "0") {
									uint.TryParse(ff4.Hash, out objHash);
								}
								if(objHash != 0 && fs.Exists(objHash)) {
									_obj = (CharacterLine)fs.Objects[objHash];
								} else {
									if(ff4.Mode != 'P') {
										_obj = new CharacterLine();
										if(objHash != 0) {
											fs.Objects[objHash] = _obj;
										}
										_obj.Load(fs);
									}
								}
							}
							Lines[i]=_obj;
							++i;
						}
					}
					// After count entries the loop exits without consuming the Lines end item, so
					// this reads through it; when the loop already stopped on that end item,
					// nothing more is read.
					if(ff4.Mode != 'E' || (ff4.Mode == 'E' && ff4.FieldID != "4E5353174702D677")) {
						do {
							ff4 = fs.Read();
							if(ff4.Mode == 'E' && ff4.FieldID == "4E5353174702D677") { //-  end of unknow field
								break;
							}
						} while(!fs.EndFile);
					} //-  end of field Script.Lines
					break;
				}
			}
		}

		/// <summary>
		/// Parses the text, applies the "Script" object only when it has fields, and frees the
		/// parsed tree in all cases; exceptions propagate to the caller.
		/// </summary>
		public override void LoadMod(string data) {
			using (GStringReader gsr = new GStringReader(data)) {
				if (gsr.RootObject != null) {
					ReadItem obj = gsr.RootObject.ReadObject ("Script");
					try {
						if (obj != null) {
							if (obj.Fields != null && obj.Fields.Count > 0) {
								LoadMod (obj);
							}
						}
					} catch (Exception e) {
						throw e;
					} finally {
						gsr.RootObject.Free ();
					}
				}
			}
		}
		/// <summary>
		/// Patches in place: ID and tags change only when present. For each Lines child with a
		/// nonzero StaticObjectID, the line with that static ID is updated; if none matches and a
		/// Lines key exists, a new CharacterLine is loaded, appended and registered in both static
		/// tables under that ID. Children without a StaticObjectID are ignored.
		/// </summary>
		public override void LoadMod(ReadItem sr) {
			if (sr == null)
				return;
			ReadItem item = null;
			if(sr.Exists("ID")){ID = sr.ReadInt64("ID");} //- field ID
			if(sr.Exists("Name")){Name_TagID = sr.ReadInt64("Name");} //- field Name
			if(sr.Exists("Description")){Description_TagID = sr.ReadInt64("Description");} //- field Description
			item = sr.ReadObject("Lines");
			if (item != null) {
				foreach(var obj in item.Fields) {
					long _staticObjectID = 0;
					if(obj.Value.Exists("StaticObjectID")){_staticObjectID = obj.Value.ReadInt64("StaticObjectID");}
					if(_staticObjectID!=0) {
						CharacterLine finCharacterLine = null;
						foreach(var _tC in Lines) {
								if(_tC.Static_ObjectID == _staticObjectID) {
								finCharacterLine = _tC;
								break;
							}
						}
							if(finCharacterLine != null) {
							finCharacterLine.LoadMod(obj.Value);
						} else {
							if(sr.Exists("Lines")) {
								finCharacterLine = new CharacterLine();
								finCharacterLine.LoadMod(obj.Value);
								Lines.Add(finCharacterLine);
								if(obj.Value.Exists("StaticObjectID")) {
									finCharacterLine.CharacterLine_ObjectID = obj.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[finCharacterLine.CharacterLine_ObjectID] = finCharacterLine;
									ClassCreator.AllStaticObjects[finCharacterLine.CharacterLine_ObjectID] = finCharacterLine;
								}
							}
						}
					}
				}
			}
		}

		public override void InitMod(string data) {
			using (GStringReader gsr = new GStringReader(data)) {
				if (gsr.RootObject != null) {
					ReadItem obj = gsr.RootObject.ReadObject ("Script");
					try {
						if (obj != null) {
							if (obj.Fields != null && obj.Fields.Count > 0) {
								InitMod (obj);
							}
						}
					} catch (Exception e) {
						throw e;
					} finally {
						gsr.RootObject.Free ();
					}
				}
			}
		}
		/// <summary>
		/// Unlike LoadMod, leaves this script's own fields alone and never adds lines; only
		/// existing lines whose static ID matches a child's StaticObjectID receive InitMod.
		/// </summary>
		public override void InitMod(ReadItem sr) {
			if (sr == null)
				return;
			ReadItem item = null;
			item = sr.ReadObject("Lines");
			if (item != null) {
				foreach(var obj in item.Fields) {
					long _staticObjectID = 0;
					if(obj.Value.Exists("StaticObjectID")){_staticObjectID = obj.Value.ReadInt64("StaticObjectID");}
					if(_staticObjectID!=0) {
						CharacterLine finCharacterLine = null;
						foreach(var _tC in Lines) {
								if(_tC.Static_ObjectID == _staticObjectID) {
								finCharacterLine = _tC;
								break;
							}
						}
							if(finCharacterLine != null) {
							finCharacterLine.InitMod(obj.Value);
						}
					}
				}
			}
		}

		/// <summary>
		/// An empty tag_name falls back to "Script" here and in the overload below.
		/// </summary>
		public override string Serialize(string tag_name) {
			if(tag_name == "") tag_name = "Script";
			using(GStringWriter sw = new GStringWriter()) {
				Serialize (sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// The ClassID field is what Deserialize checks before reading. A null entry writes no key
		/// at all, which Deserialize reads back as null. A non-static line always gets a Hash key,
		/// but its body is written only the first time its GetHashCode appears in sw.ObjSet.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name) {
			if(tag_name == "") tag_name = "Script";
			if(sw == null) sw = new GStringWriter ();
			sw.WriteObject (tag_name);
				sw.WriteField ("ClassID",2977815107830207293L); // ID = Script ; Name = Script
				sw.WriteField ("ID",ID); // field Script.ID
				sw.WriteField ("Name",Name_TagID); // field Script.Name
				sw.WriteField ("Description",Description_TagID); // field Script.Description
				if(Lines != null) {
				sw.WriteObject ("Lines");
					sw.WriteField ("Count", Lines.Count);
					for(int i=0;i<Lines.Count;i++) {
						if(Lines[i] == null) {
						} else {
							if(Lines[i].CharacterLine_ObjectID != 0) {
								sw.WriteField ("Lines["+i+"].ObjectID",Lines[i].CharacterLine_ObjectID);
							} else {
								sw.WriteField ("Lines["+i+"].Hash",Lines[i].GetHashCode());
								if(!sw.ObjSet.Contains(Lines[i].GetHashCode())) {
									Lines[i].Serialize (sw, "Lines["+i+"]");
									sw.ObjSet.Add(Lines[i].GetHashCode());
								}
							}
						}
					}
				sw.WriteEndObject ("Lines");
				} // field Script.Lines
			sw.WriteEndObject(tag_name);
		}


		/// <summary>
		/// Returns null when the data has no non-empty object under tag_name; when the ClassID does
		/// not match, returns a new Script with no fields read.
		/// </summary>
		public static new Script Deserialize(string data, string tag_name, bool isStatic = false) {
			if(tag_name == "") tag_name = "Script";
			using (GStringReader gsr = new GStringReader(data)) {
				if (gsr.RootObject != null) {
					ReadItem item = gsr.RootObject.ReadObject (tag_name);
					try {
						if (item != null) {
							if (item.Fields != null && item.Fields.Count > 0) {
								var result = new Script ();
								if(item.ReadInt64 ("ClassID") == 2977815107830207293L) { // ID = Script ; Name = Script
									result.Deserialize (item, isStatic);
								}
								return result;
							}
						}
					} catch (Exception ex) {
						throw ex;
					} finally {
						gsr.RootObject.Free ();
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Lines is reset first, so a null sr leaves an empty list. With isStatic and a
		/// StaticObjectID key, this object is registered in ClassCreator.AllStaticObjects unless
		/// that ID is already present.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false) {
			Lines = new List<CharacterLine>();
		if (sr != null) {
				int hashCode = 0;
				long objID = 0;
				ReadItem item = null;
				if(sr.Exists("StaticObjectID") & isStatic) { Script_ObjectID = sr.ReadInt64("StaticObjectID"); if(Script_ObjectID!=0 && !ClassCreator.AllStaticObjects.ContainsKey(Script_ObjectID)){ClassCreator.AllStaticObjects[Script_ObjectID]=this;} }
				ID = sr.ReadInt64("ID"); // field Script.ID
			Name_TagID = sr.ReadInt64("Name"); // field Script.Name
			Description_TagID = sr.ReadInt64("Description"); // field Script.Description
				item = sr.ReadObject("Lines");
				if (item != null) { // field Script.Lines
					int count = item.ReadInt32("Count");
					Lines = new List<CharacterLine>(new CharacterLine[count]);
					// Each slot is resolved by an ObjectID key through the static table, else by a
					// hash the shared StringReader already knows, else by deserializing the nested
					// object, registered under its hash afterwards; an ObjectID missing from the
					// static table leaves the slot null.
					for(int i=0;i<count;i++) {
						if(item.Exists("Lines["+i+"].ObjectID")) {
							objID = item.ReadInt64("Lines["+i+"].ObjectID");
							if(objID!=0 && ClassCreator.StaticObjects.ContainsKey(objID)) {
								Lines[i] = (CharacterLine)ClassCreator.StaticObjects[objID];
							}
						} else
						if(item.Exists("Lines["+i+"]") || item.Exists("Lines["+i+"].Hash")) {
							hashCode = item.ReadInt32("Lines["+i+"].Hash");
							if(hashCode != 0 && item.StringReader.Exists(hashCode)) {
								Lines[i] = (CharacterLine)item.StringReader.Objects[hashCode];
							} else {
								Lines[i] = new CharacterLine ();
								ReadItem itemClass = item.ReadObject ("Lines["+i+"]");
								Lines[i].Deserialize (itemClass,isStatic);
								if(hashCode != 0) {
									item.StringReader.Objects[hashCode] = Lines[i];
								}
							}
						}
					}
				}
			}
		}

	} // end of class Script

} //- end of namespace LogicEngine
