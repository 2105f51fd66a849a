/*
 * Holds a colour record (a ColorType reference, two colour strings and two integer chances) and
 * moves it through several storage forms: a dictionary pack list, a plain binary stream, a
 * field-tagged binary stream that tolerates added or removed fields, a line-item file read by
 * FileStringLoader, and a tagged string read by GStringReader. Each writer has a matching reader.
 * The nested ColorType is stored in one of three ways: as a reference to a registered static
 * object, as a back-reference to an object already written in the same pass, or inline the first
 * time it appears. Per-pass sets and maps (Pack_ID, saved-object hashes, ObjSet, Objects) keep a
 * shared ColorType from being written twice and let readers restore the sharing. Mod loading
 * applies partial updates over an existing object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DeInspektor.Attributes;
using DeInspektor.Attributes.Object;

namespace LogicEngine
{
	public class clColor : BaseObject, IPackable, IClonable
	{
		/// <summary>
		/// Invoked only by the parameterless constructor, so objects made by the copy constructor,
		/// Clone, CloneObject or CloneParent do not raise it.
		/// </summary>
		public static System.Action<clColor> OnObjectCreated;
		public override string EditorObjectName 
        {
            set;
            get;
        }
        /// <summary>
        /// Pack_ID records the packing run that last packed this object and Pack_Num its index in
        /// that run's list; together they let Pack emit a back-reference instead of a second entry.
        /// </summary>
        public int Pack_Num;
        public long Pack_ID;
        /// <summary>
        /// A nonzero clColor_ObjectID marks this record as static; Pack writes only a reference for
        /// it when the id is also present in ClassCreator.StaticObjects.
        /// </summary>
        public override long Static_ObjectID { get { return clColor_ObjectID; } }
        public long clColor_ObjectID;
		[Switcher(false, true, false, false, "", 2, false, "", new string[] { "&", "ColorType" } )]
		public clColorType ColorType;
		[Switcher(false, true, false, false, "", 2, false, "", new string[] { "String", "RGB" } )]
		public string RGB = "";
		[Switcher(false, true, false, false, "", 2, false, "", new string[] { "String", "AdditionalRGB" } )]
		public string AdditionalRGB = "";
		[Switcher(false, true, false, false, "", 2, false, "", new string[] { "Int", "Possibility" } )]
		public int Possibility = 100;
		[Switcher(false, true, false, false, "", 2, false, "", new string[] { "Int", "FemalePossChange" } )]
		public int FemalePossChange;
		
		public clColor ()
		{
			if (OnObjectCreated != null) OnObjectCreated(this);
		}
		
		public override void GetFieldList(List<object> list, bool goInDeep=false)
		{
			// Always passes false to the base, so a goInDeep request is not forwarded, unlike
			// GetAbilityFieldList below.
			base.GetFieldList(list, false);
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
           
        }
		// Destructor
		~clColor()
		{
		}

		public void CopyFrom(clColor obj){
			if (obj == null) return;
			// CopyFrom copies the ID too, so both objects carry the same identity, and ColorType
			// is shared by reference rather than copied; a null argument leaves this object
			// unchanged.
			ID = obj.ID;
			ColorType = obj.ColorType;
			RGB = obj.RGB;
			AdditionalRGB = obj.AdditionalRGB;
			Possibility = obj.Possibility;
			FemalePossChange = obj.FemalePossChange;
		}

		/// <summary>
		/// Does not chain to the parameterless constructor, so OnObjectCreated is not raised; with
		/// a null argument it returns at once and only the field initialisers apply.
		/// </summary>
		public clColor(clColor obj)	{
			if (obj == null) return;
			// The copy gets a fresh ID from Uin.NewUIN rather than the source's ID.
			ID = Uin.NewUIN;
            // In every branch the copy ends up holding the source's own ColorType instance, not a
            // copy of it, so Clear on either colour can empty the shared object.
            if(obj.ColorType != null)   {
                if (ClassCreator.StaticObjects.ContainsKey(obj.ColorType.Static_ObjectID))  {
				    ColorType = (clColorType)obj.ColorType;
                }   else {
				    ColorType = (clColorType)obj.ColorType;
                }
            }   else {
				ColorType = null;
            }
			RGB = obj.RGB;
			AdditionalRGB = obj.AdditionalRGB;
			Possibility = obj.Possibility;
			FemalePossChange = obj.FemalePossChange;
		}
		
		/// <summary>
		/// Clear also clears the referenced ColorType object itself unless it is a registered
		/// static object. Any other colour that shares a non-static instance sees it emptied too.
		/// </summary>
		public override void Clear()
        {
			if (ColorType != null && !ClassCreator.StaticObjects.ContainsKey(ColorType.Static_ObjectID)) ColorType.Clear();
			RGB = "";
			AdditionalRGB = "";
			Possibility = 0;
			FemalePossChange = 0;
			base.Clear();
        }

		
		/// <summary>
		/// Clone, CloneObject and CloneParent all go through the copy constructor, so each result
		/// has a new ID and shares ColorType with this object.
		/// </summary>
		public clColor Clone()
		{
		    return new clColor(this);
		}

		public object CloneObject()
		{
		    return new clColor(this);
		}

		public BaseObject CloneParent()
		{
		    return new clColor(this);
		}

		public override List<Dictionary<string, object>> PackObject(){
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			// A fresh pack ID per call makes Pack_ID stamps left over from earlier runs stale, so
			// each object is written once per run.
			long packID = ClassCreator.NewPackID();
			Pack(packList, packID);
			return packList;
		}

		/// <summary>
		/// Appends this object's dictionary to packList and returns a reference string "clColor#N",
		/// with N being the number returned by Global.AddItem. If the same object is reached twice
		/// in one run, the second call finds Pack_ID equal to packID and returns the same
		/// "clColor#&lt;Pack_Num&gt;" without adding an entry.
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID)	{
            string objName = GetType().Name;
            // A registered static object is referenced by its static id and gets no dictionary
            // entry of its own.
            if (this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))   {
                return (objName + "#" + Static_ObjectID);
            }
            if (Pack_ID == packID)  {
                return (objName + "#" + Pack_Num);
            }
            Dictionary<string, object> pack = new Dictionary<string, object>();
            int objNum = Global.AddItem(packList, pack);
            // Stamping before ColorType is packed means a path that leads back to this object ends
            // at the Pack_ID check instead of recursing.
            Pack_ID = packID;
            Pack_Num = objNum;
            pack["Pack_Num"] = objNum;
            // A zero ID, empty strings and a zero FemalePossChange are left out, and UnPack then
            // keeps the new object's defaults for them. Possibility is always written, so a packed
            // 0 never turns back into the default 100.
            if (ID != 0)    {
            pack["ID"] = ID.ToString();
            }
            if (ColorType != null)  {
            pack["ColorType"] = ColorType.Pack(packList, packID);
            }
            if (!string.IsNullOrEmpty(RGB)) {
            pack["RGB"] = RGB;
            }
            if (!string.IsNullOrEmpty(AdditionalRGB))   {
            pack["AdditionalRGB"] = AdditionalRGB;
            }
            pack["Possibility"] = Possibility;
            if (FemalePossChange != 0)  {
            pack["FemalePossChange"] = FemalePossChange;
            }
            return (objName + "#" + objNum);
        }

		public static clColor UnPackObject(List<Dictionary<string, object>> packList){
			// Entry 0 is taken as the root object, and objList is new for each call.
			if (packList != null && packList.Count > 0 && packList[0] != null){
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (clColor)UnPack(packList, 0, objList);
			}
			return null;
		}

		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)	{
			// An id with any of its upper 32 bits set is looked up only in the static registry,
			// and an unregistered one yields null. Otherwise the low 32 bits index packList: id 3
			// reads packList[3], and an index past the end yields null.
			if (id >> 32 != 0)	{
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
			}	else	{
				int num = (int)id;
				object obj;
				// An index already built in this call returns the same instance, so shared
				// references in the pack list come back as one object.
				if (objList.TryGetValue(num, out obj))
				    return obj;
				if (num < packList.Count){
					Dictionary<string, object> pack = packList[num];
					clColor classObj = new clColor();
					// Registered before its fields are read, so a ColorType that refers back to
					// index num resolves to this object instead of building a second one.
					objList[num] = classObj;
					if (pack.TryGetValue(@"Pack_Num", out obj))	{
					    classObj.Pack_Num = Convert.ToInt32(obj);
					}
					if (pack.TryGetValue(@"ID", out obj))	{
					    classObj.ID = Convert.ToInt64(obj);
					}
					if (pack.TryGetValue(@"ColorType", out obj))	{
					    classObj.ColorType = (clColorType)ClassCreator.UnPack(obj, packList, objList);
					}
					if (pack.TryGetValue(@"RGB", out obj))	{
					    classObj.RGB = Convert.ToString(obj);
					}
					if (pack.TryGetValue(@"AdditionalRGB", out obj))	{
					    classObj.AdditionalRGB = Convert.ToString(obj);
					}
					if (pack.TryGetValue(@"Possibility", out obj))	{
					    classObj.Possibility = Convert.ToInt32(obj);
					}
					if (pack.TryGetValue(@"FemalePossChange", out obj))	{
					    classObj.FemalePossChange = Convert.ToInt32(obj);
					}
					return classObj;
				}
			}
			return null;
		}
		public override void SerializeToBinFile(string fileName){
			// The file variants write the SerializeBin bytes; the Zip variants pass them through
			// CompressData first.
			File.WriteAllBytes(fileName, SerializeBin());
		}
		public override void SerializeToBinFileZip(string fileName){
			File.WriteAllBytes(fileName, SerializeBin().CompressData());
		}
		public override byte[] SerializeBin(){
			using (GBufferWriter bw = new GBufferWriter())	{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinZip(){
			using (GBufferWriter bw =new GBufferWriter())	{
				SerializeBin(bw);
				return bw.ToArray().CompressData();
			}
		}
		/// <summary>
		/// The plain binary layout is: type name, ID, ColorType tag, RGB, AdditionalRGB,
		/// Possibility, FemalePossChange. DeserializeBin reads the same order with no field
		/// markers, so any change here must be mirrored there.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw){
			bw.Write("clColor");
			bw.Write(ID);

            // The tag is -1 for null, or -2 followed by the 64-bit static id. Otherwise it is
            // ColorType.HashID, and the body follows only the first time that hash is seen by this
            // writer; later occurrences write the hash alone.
            if (ColorType == null)  {
                bw.Write(-1);
            }   else if (ColorType.Static_ObjectID != 0)  {
                bw.Write(-2);
                bw.Write(ColorType.Static_ObjectID);
            }   else {
                int colorTypeHash = ColorType.HashID;
                bw.Write(colorTypeHash);
                if (!bw.ContainSavedObject(colorTypeHash))  {
                    // The hash is recorded before the body is written, so a reference back to the
                    // same object from inside is written as a hash only.
                    bw.AddToSaveObject(colorTypeHash);
				    ColorType.SerializeBin(bw);
                }
            }
			bw.Write(RGB);
			bw.Write(AdditionalRGB);
			bw.Write(Possibility);
			bw.Write(FemalePossChange);
		}
		public override void SerializeToBinFileVersionSafe(string fileName){
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		public override void SerializeToBinFileVersionSafeZip(string fileName){
			File.WriteAllBytes(fileName, SerializeBinVersionSafe().CompressData());
		}
		public override byte[] SerializeBinVersionSafe(){
			using (GBufferWriter bw = new GBufferWriter())	{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinVersionSafeZip(){
			using (GBufferWriter bw =new GBufferWriter())	{
				SerializeBinVersionSafe(bw);
				return bw.ToArray().CompressData();
			}
		}
		/// <summary>
		/// After the type name and field count, each field is written as a key hash string, a
		/// name/type hash string, a four-byte slot, then the value. The slot is then back-patched
		/// with the absolute end position of the value. Example: a slot written at 40 occupies
		/// 40–44 and ID fills 44–52, so 52 is written into the slot and writing resumes at 52.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw){
			bw.Write("clColor");/// ObjectName
			// Must equal the number of field blocks below, because the reader loops exactly that
			// many times.
			bw.Write(6); /// Field count
			bw.Write(Utils.GetHash(3567536618255688389L, 8L));/// ID
			bw.Write(Utils.GetHash(@"ID", @"long"));
			int savePos = bw.Position; /// Field Size
			// Placeholder value; it is overwritten with endPos once the value has been written.
			bw.Write(savePos);
			bw.Write(ID);
			int endPos = bw.Position;
			bw.Position = savePos;
			bw.Write(endPos);
			bw.Position = endPos;
			bw.Write(Utils.GetHash(3315541385247553095L, 36920856341652507L));/// ColorType
			bw.Write(Utils.GetHash(@"ColorType", @"clColorType"));
			savePos = bw.Position; /// Field Size
			bw.Write(savePos);

            if (ColorType == null)  {
                bw.Write(-1);
            }   else if (ColorType.Static_ObjectID != 0)  {
                bw.Write(-2);
                bw.Write(ColorType.Static_ObjectID);
            }   else {
                int colorTypeHash = ColorType.HashID;
                bw.Write(colorTypeHash);
                if (!bw.ContainSavedObject(colorTypeHash))  {
                    bw.AddToSaveObject(colorTypeHash);
				    // The nested body uses the version-safe form as well, matching the ReadField
				    // delegate, which calls DeserializeBinVersionSafe on it.
				    ColorType.SerializeBinVersionSafe(bw);
                }
            }
			endPos = bw.Position;
			bw.Position = savePos;
			bw.Write(endPos);
			bw.Position = endPos;
			bw.Write(Utils.GetHash(5927627363741346040L, 4L));/// RGB
			bw.Write(Utils.GetHash(@"RGB", @"string"));
			savePos = bw.Position; /// Field Size
			bw.Write(savePos);
			bw.Write(RGB);
			endPos = bw.Position;
			bw.Position = savePos;
			bw.Write(endPos);
			bw.Position = endPos;
			bw.Write(Utils.GetHash(829571799886360510L, 4L));/// AdditionalRGB
			bw.Write(Utils.GetHash(@"AdditionalRGB", @"string"));
			savePos = bw.Position; /// Field Size
			bw.Write(savePos);
			bw.Write(AdditionalRGB);
			endPos = bw.Position;
			bw.Position = savePos;
			bw.Write(endPos);
			bw.Position = endPos;
			bw.Write(Utils.GetHash(4486494668025996720L, 1L));/// Possibility
			bw.Write(Utils.GetHash(@"Possibility", @"int"));
			savePos = bw.Position; /// Field Size
			bw.Write(savePos);
			bw.Write(Possibility);
			endPos = bw.Position;
			bw.Position = savePos;
			bw.Write(endPos);
			bw.Position = endPos;
			bw.Write(Utils.GetHash(7891216000926853052L, 1L));/// FemalePossChange
			bw.Write(Utils.GetHash(@"FemalePossChange", @"int"));
			savePos = bw.Position; /// Field Size
			bw.Write(savePos);
			bw.Write(FemalePossChange);
			endPos = bw.Position;
			bw.Position = savePos;
			bw.Write(endPos);
			bw.Position = endPos;
		}
		public override void DeserializeFromBinFile(string fileName){
			// A missing file is ignored and leaves this object unchanged; the same holds for the
			// other file-based loaders below.
			if (File.Exists(fileName))	{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
		public override void DeserializeFromBinFileZip(string fileName){
			if (File.Exists(fileName))	{
				DeserializeBin(File.ReadAllBytes(fileName).DecompressData());
			}
		}
		public override void DeserializeBin(byte[] data){
			using (GBufferReader br = new GBufferReader(data, 0))	{
				// Skips the type name that SerializeBin writes first; the GBufferReader overload
				// expects it already consumed.
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(byte[] data){
			using (GBufferReader br = new GBufferReader(data.DecompressData()))	{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public override void DeserializeBin(GBufferReader br){
			int dataType = 0;
			ID = br.ReadInt64();

            dataType = br.ReadInt32();
            if (dataType == -1) {
                ColorType = null;
            }   else if (dataType == -2)    {
                long objectID = br.ReadInt64();
                if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))  {
                    ColorType = (clColorType)ClassCreator.StaticObjects[objectID];
                }   else {
                    ColorType = null;
                }
            }   else    {
                // A hash already read by this reader returns the same instance, restoring the
                // sharing that the writer encoded.
                if (br.ContainReadObject(dataType)) {
                    ColorType = (clColorType)br.GetReadObject(dataType);
                }   else {
                    // A nested object read here is expected in the plain layout with its
                    // type name first. A static id that is not registered gives a null ColorType
                    // rather than an error.
                    ColorType = ClassCreator.Create(br.ReadString()) as clColorType;
                    if (ColorType != null)  {
                        // Registered before its body is read, so references back to the same hash
                        // from inside resolve to it.
                        br.AddToReadObject(dataType, ColorType);
				        ColorType.DeserializeBin(br);
                    }
                }
            }
			RGB = br.ReadString();
			AdditionalRGB = br.ReadString();
			Possibility = br.ReadInt32();
			FemalePossChange = br.ReadInt32();
		}
		
		public static clColor DeserializeObject(byte[] data){
			using (GBufferReader br = new GBufferReader(data, 0))	{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		public static clColor DeserializeObject(GBufferReader br){
			clColor obj = new clColor();
			obj.DeserializeBin(br);
			return obj;
		}
		
		private delegate void DReadclColorField(GBufferReader br, clColor obj);
		/// <summary>
		/// Maps a field key to the delegate that reads its value. The static constructor registers
		/// each reader under two keys, the name/type hash and the fixed key hash that each block
		/// starts with, so either string in a block can find it.
		/// </summary>
		static Dictionary<string, DReadclColorField> ReadField = new Dictionary<string, DReadclColorField>();
		static clColor(){
			ReadField[Utils.GetHash(@"ID", @"long")] = ReadField[Utils.GetHash(3567536618255688389L, 8L)] = 
				(BR,o) =>{
					o.ID = BR.ReadInt64();
				};
			ReadField[Utils.GetHash(@"ColorType", @"clColorType")] = ReadField[Utils.GetHash(3315541385247553095L, 36920856341652507L)] = 
				(BR,o) =>{
			int dataType = 0;

            // Uses the same tag scheme as DeserializeBin, but the nested body is read with
            // DeserializeBinVersionSafe to match SerializeBinVersionSafe.
            dataType = BR.ReadInt32();
            if (dataType == -1) {
                o.ColorType = null;
            }   else if (dataType == -2)    {
                long objectID = BR.ReadInt64();
                if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))  {
                    o.ColorType = (clColorType)ClassCreator.StaticObjects[objectID];
                }   else {
                    o.ColorType = null;
                }
            }   else    {
                if (BR.ContainReadObject(dataType)) {
                    o.ColorType = (clColorType)BR.GetReadObject(dataType);
                }   else {
                    o.ColorType = ClassCreator.Create(BR.ReadString()) as clColorType;
                    if (o.ColorType != null)    {
                        BR.AddToReadObject(dataType, o.ColorType);
				        o.ColorType.DeserializeBinVersionSafe(BR);
                    }
                }
            }
				};
			ReadField[Utils.GetHash(@"RGB", @"string")] = ReadField[Utils.GetHash(5927627363741346040L, 4L)] = 
				(BR,o) =>{
					o.RGB = BR.ReadString();
				};
			ReadField[Utils.GetHash(@"AdditionalRGB", @"string")] = ReadField[Utils.GetHash(829571799886360510L, 4L)] = 
				(BR,o) =>{
					o.AdditionalRGB = BR.ReadString();
				};
			ReadField[Utils.GetHash(@"Possibility", @"int")] = ReadField[Utils.GetHash(4486494668025996720L, 1L)] = 
				(BR,o) =>{
					o.Possibility = BR.ReadInt32();
				};
			ReadField[Utils.GetHash(@"FemalePossChange", @"int")] = ReadField[Utils.GetHash(7891216000926853052L, 1L)] = 
				(BR,o) =>{
					o.FemalePossChange = BR.ReadInt32();
				};
		}
		
		/// <summary>
		/// Each loop pass reads one field block. An exception ends the loop, is logged through
		/// Error.AddError and makes the result false; fields read before it stay set, and fields
		/// absent from the data keep their current values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br){
			bool isOk = true;
			try{
				int fieldCount = br.ReadInt32();
				for(int i = 0; i < fieldCount; i++){
					DeserializeFieldVersionSafe(br);
				}
			}	catch (Exception ex){
				isOk = false;
				Error.AddError(ex.Message);
			}
			return isOk;
		}
		
		/// <summary>
		/// fieldSize holds the absolute end position written by the back-patch, not a length, so
		/// assigning it to br.Position lands just after the skipped value. A known field's delegate
		/// must consume exactly its value bytes for the next block to line up.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br){
			string hashFN = br.ReadString();
			string fieldName = br.ReadString();
			int fieldSize = br.ReadInt32();
			if (ReadField.ContainsKey(hashFN)){
				ReadField[hashFN](br,this);
			}	else	{
				// This error is logged even when the name/type lookup that follows succeeds.
				Error.AddError(@"DeserializeBinVersionSafe: HashID clColor."+fieldName+@" not found. Try load by hashName...");
				if (ReadField.ContainsKey(fieldName))	{
					ReadField[fieldName](br,this);
				}	else	{
					Error.AddError(@"DeserializeBinVersionSafe: HashName clColor."+fieldName+@" not found. Goto next field.");
					br.Position = fieldSize;
				}
			}
		}
		public override void DeserializeFromBinFileVersionSafeZip(string fileName){
			if (File.Exists(fileName))	{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName).DecompressData());
			}
		}
		public override void DeserializeFromBinFileVersionSafe(string fileName){
			if (File.Exists(fileName))	{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		public override void DeserializeBinVersionSafe(byte[] data){
			// The bool result of the reader overload is dropped here, so callers of the byte-array
			// variants cannot see a partial failure.
			using (GBufferReader br = new GBufferReader(data, 0))	{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data){
			using (GBufferReader br = new GBufferReader(data.DecompressData()))	{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public static clColor DeserializeObjectVersionSafe(byte[] data){
			using (GBufferReader br = new GBufferReader(data, 0))	{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		/// <summary>
		/// Returns the new object even if reading failed partway, with whatever fields were read by
		/// then.
		/// </summary>
		public static clColor DeserializeObjectVersionSafe(GBufferReader br){
			clColor obj = new clColor();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		/// <summary>
		/// Counts the progress steps that Save will emit: one each for the start and end items and
		/// one per written field. ColorType adds one for a static or repeated reference, or
		/// recurses the first time it is seen. Example: ID 5, no ColorType, RGB "FF0000", empty
		/// AdditionalRGB and a zero FemalePossChange give 1+1+1+1+1 = 5.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc){
			pc.MaxValue++; // Start object
			// Fields
			if (ID != 0)	{
				pc.IncMax(1);
			}
			if (ColorType != null){
				if (ColorType.clColorType_ObjectID != 0){
					pc.IncMax(1);
				} else if (!pc.ObjSet.Contains(ColorType.GetHashCode())){
					pc.ObjSet.Add(ColorType.GetHashCode());
					ColorType.CalcMaxSize(pc);
				} else {
					pc.IncMax(1);
				}
			}
			if (RGB != "")	{
				pc.IncMax(1);
			}
			if (AdditionalRGB != "")	{
				pc.IncMax(1);
			}
			{
				// Counted unconditionally because Save always writes Possibility.
				pc.IncMax(1);
			}
			if (FemalePossChange != 0)	{
				pc.IncMax(1);
			}
			pc.MaxValue++; // End object
		}
		public override void Save(string fileName, ProgressCalc prg = null)	{
			// The progress maximum is computed before writing so the saver can report against it;
			// the whole stream is built in memory and then written to the file.
			if (prg != null) CalcMaxSize(prg);
			byte[] byteData;
			using (FileStringSaver fs = new FileStringSaver(prg))	{
				// The object's hash code, as an unsigned decimal string, becomes its
				// back-reference key in the file.
				Save(fs, @"clColor", @"42C329AD35C00617", ((uint)GetHashCode()).ToString(), "");
				byteData = fs.ToArray();
			}
			File.WriteAllBytes(fileName, byteData);
		}
		public override void SaveStr(string fileName, ProgressCalc prg = null)	{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))	{
				Save(fs, @"clColor", @"42C329AD35C00617", ((uint)GetHashCode()).ToString(), "");
			}
		}
		/// <summary>
		/// Writes an 'O' item that opens the object, 'P' items for its properties and an 'E' item
		/// that closes it under the same objName and objID. Load stops at the first 'E' it meets at
		/// its own level. With an empty objID, the opening item carries no class or field id.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")	{
			// Write Object
			if (objID != "") {
			fs.Write(new FSItem('O'){ Name=objName, FieldType="Class", ClassID="42C329AD35C00617", FieldID=objID, KeyValue=key, Hash=objHash});
			}	else	{
			fs.Write(new FSItem('O'){ Name=objName, KeyValue=key, Hash=objHash});
			}
			// Fields
			if (ID != 0)	{
				fs.Write(new FSItem('P'){Name=@"ID", FieldType=@"Long", FieldID=@"31826FA7165422C5", Value=ID.ToString()});
			}
			// ColorType is written in one of three forms. A nonzero static id gives a 'P' item
			// with StaticID. The first time its hash code is seen in fs.ObjSet it gives a full
			// nested 'O'…'E' block. Any later time it gives a 'P' item holding only Hash, which
			// Load resolves through sr.Objects.
			if (ColorType != null) {
				if (ColorType.clColorType_ObjectID != 0){
					fs.Write(new FSItem('P'){Name=@"ColorType", ClassID=@"00832B52BF0C241B", FieldType=@"Class", FieldID=@"2E032B52C9C97647", StaticID=ColorType.clColorType_ObjectID.ToString()});
				} else if (!fs.ObjSet.Contains(ColorType.GetHashCode())){
					// Added before the nested save, so a path leading back to this ColorType ends
					// in a Hash-only item instead of recursing.
					fs.ObjSet.Add(ColorType.GetHashCode());
					ColorType.Save(fs, @"ColorType", @"2E032B52C9C97647", ((uint)ColorType.GetHashCode()).ToString(), "");
				} else {
					fs.Write(new FSItem('P'){Name=@"ColorType", Hash=((uint)ColorType.GetHashCode()).ToString(), ClassID=@"00832B52BF0C241B", FieldType=@"Class", FieldID=@"2E032B52C9C97647"});
				}
			}
			if (!String.IsNullOrEmpty(RGB))	{
				fs.Write(new FSItem('P'){Name=@"RGB", FieldType=@"String", FieldID=@"524329AE70B028F8", Value=RGB.ToString()});
			}
			if (!String.IsNullOrEmpty(AdditionalRGB))	{
				fs.Write(new FSItem('P'){Name=@"AdditionalRGB", FieldType=@"String", FieldID=@"0B833B281FE86FBE", Value=AdditionalRGB.ToString()});
			}
			{
				fs.Write(new FSItem('P'){Name=@"Possibility", FieldType=@"Int", FieldID=@"3E433B214E5FA5B0", Value=Possibility.ToString()});
			}
			if (FemalePossChange != 0)	{
				fs.Write(new FSItem('P'){Name=@"FemalePossChange", FieldType=@"Int", FieldID=@"6D833B24B51FA7BC", Value=FemalePossChange.ToString()});
			}
			
			fs.Write(new FSItem('E'){Name=objName, FieldID=objID});
		}
		public override void Load(string fileName, ProgressCalc prg = null){
			if (File.Exists(fileName))	{
				using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))	{
					Load(fs);
				}
			}
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null){
			if (File.Exists(fileName))	{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))	{
					Load(fs);
				}
			}
		}
		/// <summary>
		/// Reads items until the 'E' closing this object or the end of file, and dispatches each
		/// item by FieldID. FieldIDs not listed fall through the switch and are ignored.
		/// </summary>
		public override void Load(FileStringLoader sr){
			while(!sr.EndFile){
			FSItem fsi = sr.Read();
			if (fsi.Mode == 'E') return;
			switch(fsi.FieldID){
			case @"31826FA7165422C5": // ID 
				if (fsi.FieldType == @"Long"){
					FSItem item = fsi;
					if (item.Mode == 'E' && item.FieldID == @"31826FA7165422C5") continue; // Class item
					this.ID = item.AsLong();
					continue;
				}
				{
					FSItem item = fsi;
					if (item.Mode == 'E' && (item.Mode != 'E' || item.FieldID == @"31826FA7165422C5")) continue;
					do {
						item = sr.Read();
						if (item.Mode == 'E' && item.FieldID == @"31826FA7165422C5") break;
					} while (!sr.EndFile);
				}
				continue;
			case @"2E032B52C9C97647": // ColorType Class=clColorType
				if (fsi.FieldType == @"Class" && fsi.ClassID == @"00832B52BF0C241B"){
					FSItem item = fsi;
					if (item.Mode == 'E' && item.FieldID == @"2E032B52C9C97647") continue; // Class item
				    LogicEngine.clColorType classObj = null;
				    long objectID = 0; uint classHash = 0;
                    // StaticID takes priority: a registered id gives the shared static instance
                    // and the hash is not consulted.
                    if (!String.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")    {
				        long.TryParse(item.StaticID, out objectID);
                    }
                    if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))   {
                        classObj = (LogicEngine.clColorType)ClassCreator.StaticObjects[objectID];
                    }   else    {
                        if (!String.IsNullOrEmpty(item.Hash) && item.Hash != "0")    {
				            UInt32.TryParse(item.Hash, out classHash);
                        }
				        // A hash already loaded from this stream returns the same instance,
				        // restoring the sharing that Save wrote as a Hash-only item.
				        if (classHash != 0 && sr.Exists(classHash))    {
					        classObj = (LogicEngine.clColorType)sr.Objects[classHash];
				        }   else if (item.Mode != 'P')    {
						    classObj = new LogicEngine.clColorType();
						    // Stored under its hash before loading, so later references find it;
						    // classObj.Load then consumes items up to the nested 'E'.
						    if (classHash != 0) sr.Objects[classHash] = classObj;
						    classObj.Load(sr);
					    }
                    }
					this.ColorType = classObj;
					continue;
				}
				{
					FSItem item = fsi;
					if (item.Mode == 'E' && (item.Mode != 'E' || item.FieldID == @"2E032B52C9C97647")) continue;
					do {
						item = sr.Read();
						if (item.Mode == 'E' && item.FieldID == @"2E032B52C9C97647") break;
					} while (!sr.EndFile);
				}
				continue;
			case @"524329AE70B028F8": // RGB 
				if (fsi.FieldType == @"String"){
					FSItem item = fsi;
					if (item.Mode == 'E' && item.FieldID == @"524329AE70B028F8") continue; // Class item
					this.RGB = item.AsString();
					continue;
				}
				{
					FSItem item = fsi;
					if (item.Mode == 'E' && (item.Mode != 'E' || item.FieldID == @"524329AE70B028F8")) continue;
					do {
						item = sr.Read();
						if (item.Mode == 'E' && item.FieldID == @"524329AE70B028F8") break;
					} while (!sr.EndFile);
				}
				continue;
			case @"0B833B281FE86FBE": // AdditionalRGB 
				if (fsi.FieldType == @"String"){
					FSItem item = fsi;
					if (item.Mode == 'E' && item.FieldID == @"0B833B281FE86FBE") continue; // Class item
					this.AdditionalRGB = item.AsString();
					continue;
				}
				{
					FSItem item = fsi;
					if (item.Mode == 'E' && (item.Mode != 'E' || item.FieldID == @"0B833B281FE86FBE")) continue;
					do {
						item = sr.Read();
						if (item.Mode == 'E' && item.FieldID == @"0B833B281FE86FBE") break;
					} while (!sr.EndFile);
				}
				continue;
			case @"3E433B214E5FA5B0": // Possibility 
				if (fsi.FieldType == @"Int"){
					FSItem item = fsi;
					if (item.Mode == 'E' && item.FieldID == @"3E433B214E5FA5B0") continue; // Class item
					this.Possibility = item.AsInt();
					continue;
				}
				{
					FSItem item = fsi;
					if (item.Mode == 'E' && (item.Mode != 'E' || item.FieldID == @"3E433B214E5FA5B0")) continue;
					do {
						item = sr.Read();
						if (item.Mode == 'E' && item.FieldID == @"3E433B214E5FA5B0") break;
					} while (!sr.EndFile);
				}
				continue;
			// Same effect as the other scalar cases: an Int item sets the value, and any other
			// type skips to the matching 'E'.
			case @"6D833B24B51FA7BC": // FemalePossChange 
				{
					FSItem item = fsi;
					if (fsi.FieldType == @"Int"){
						if (item.Mode != 'E' || item.FieldID != @"6D833B24B51FA7BC")
						this.FemalePossChange = item.AsInt();
					}	else	if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != @"6D833B24B51FA7BC")){
						do {
							item = sr.Read();
							if (item.Mode == 'E' && item.FieldID == @"6D833B24B51FA7BC") break;
						} while (!sr.EndFile);
					}
				}
				continue;
			}// switch
			}
		}
		public override void LoadMod(string data)	{
			// Parses the text, takes the "clColor" entry and applies the partial update only when
			// it has fields. The root is freed in finally on every path, and exceptions are
			// rethrown to the caller.
			using (GStringReader sr = new GStringReader(data))	{
				if (sr.RootObject != null)	{
					ReadItem sro = sr.RootObject.ReadObject(@"clColor");
				    try	{
						if (sro != null && sro.Fields != null && sro.Fields.Count > 0)	{
							LoadMod (sro);
						}
	                    return;
		            }	catch(Exception exc) { throw exc; } finally {
			            sr.RootObject.Free();
	                }
                }   
            }
		}
		/// <summary>
		/// Only fields present in the data change; all others keep their values. A ColorType with a
		/// ValueID is replaced only when that id is known in ClassCreator.AllStaticObjects, so an
		/// unknown id leaves it as it was.
		/// </summary>
		public override void LoadMod(ReadItem sr)	{
			if (sr == null) return;
			long objectID =0;
			ReadItem read1 = null;
			if (sr.Exists(@"ID")) {
				this.ID = sr.ReadInt64(@"ID");
			}
			if (sr.Exists(@"ColorType")) {
				read1 = sr.ReadObject("ColorType");
				if (read1 != null) {
				    if (read1.Exists(@"ValueID"))	{
						objectID =read1.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID))    {// Load from sample table
						    this.ColorType = (LogicEngine.clColorType)ClassCreator.AllStaticObjects[objectID];
						}
					}	else	{// Load from current object data
						// Without a ValueID, the current ColorType is loaded from the nested
						// reader item read1; a null ColorType is left null.
						if (this.ColorType != null) this.ColorType.LoadMod(read1);
					}
                }
			}
			if (sr.Exists(@"RGB")) {
				this.RGB = sr.ReadString(@"RGB");
			}
			if (sr.Exists(@"AdditionalRGB")) {
				this.AdditionalRGB = sr.ReadString(@"AdditionalRGB");
			}
			if (sr.Exists(@"Possibility")) {
				this.Possibility = sr.ReadInt32(@"Possibility");
			}
			if (sr.Exists(@"FemalePossChange")) {
				this.FemalePossChange = sr.ReadInt32(@"FemalePossChange");
			}
		}
		public override void InitMod(string data)	{
			using (GStringReader sr = new GStringReader(data))	{
				if (sr.RootObject != null)	{
					ReadItem sro = sr.RootObject.ReadObject(@"clColor");
				    try	{
						if (sro != null && sro.Fields != null && sro.Fields.Count > 0)	{
							InitMod (sro);
						}
	                    return;
		            }	catch(Exception exc) { throw exc; } finally {
			            sr.RootObject.Free();
	                }
                }   
            }
		}
		/// <summary>
		/// Touches only ColorType, and only through a known ValueID; ID, the strings and both
		/// integers are left untouched.
		/// </summary>
		public override void InitMod(ReadItem sr)	{
			if (sr == null) return;
			long objectID =0;
			ReadItem read1 = null;
			if (sr.Exists(@"ColorType")) {
				read1 = sr.ReadObject("ColorType");
				if (read1 != null) {
				    if (read1.Exists(@"ValueID"))	{
						objectID =read1.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID))    {
						    this.ColorType = (LogicEngine.clColorType)ClassCreator.AllStaticObjects[objectID];
						}
					}
                }
			}
		}
		public override string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "clColor";
			using (GStringWriter sw = new GStringWriter())	{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// The text form writes every scalar field even when it holds its default, unlike Pack and
		/// Save. ColorType is written as an ObjectID field, or as a Hash field plus the nested
		/// object the first time that hash appears.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "clColor";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// Deserialize(string, …) compares this ClassID before filling the object.
			sw.WriteField("ClassID", 4810734650869679639L);
			sw.WriteField("ID", ID);
			if (ColorType != null) {
				if (ColorType.clColorType_ObjectID != 0) {
					sw.WriteField("ColorType.ObjectID", ColorType.clColorType_ObjectID);
				} else {
					sw.WriteField("ColorType.Hash", ColorType.GetHashCode());
					if (!sw.ObjSet.Contains(ColorType.GetHashCode()))	{
					    ColorType.Serialize(sw, "ColorType");
						// The hash is added only after the nested object has been written.
						sw.ObjSet.Add(ColorType.GetHashCode());
					}
				}
			}
			sw.WriteField("RGB", RGB);
			sw.WriteField("AdditionalRGB", AdditionalRGB);
			sw.WriteField("Possibility", Possibility);
			sw.WriteField("FemalePossChange", FemalePossChange);
			
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when there is no root or the named object has no fields. When the ClassID
		/// does not match, it returns a new object with its defaults and no fields read.
		/// </summary>
		public static clColor Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "clColor";
			using (GStringReader sr = new GStringReader(data))	{
				if (sr.RootObject != null)	{
					ReadItem sro = sr.RootObject.ReadObject(tag_name);
				    try	{
					    if (sro != null && sro.Fields != null && sro.Fields.Count > 0)	{
					        clColor obj = new clColor();
					        if (sro.ReadInt64("ClassID") == 4810734650869679639L)	{
						        obj.Deserialize(sro, isStatic);
					        }
					        return obj;
					    }
	                }   catch(Exception exc) { throw exc; } finally {
						sr.RootObject.Free();
					}
                }   
            }
			return null;
		}
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			// Reset first, so data without any ColorType entry yields null rather than the
			// previous value.
			ColorType = null;
			
			if (sr != null)	{
			int objectHash = 0;
			long objectID =0;
			// The non-short-circuit & evaluates Exists either way, but the id is read only when
			// isStatic is true. The first object registered under an id keeps it; a later object
			// with the same id is not stored.
			if (sr.Exists("StaticObjectID") & isStatic)	{
				this.clColor_ObjectID = sr.ReadInt64("StaticObjectID");
				if (clColor_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clColor_ObjectID))	{
				    ClassCreator.AllStaticObjects[clColor_ObjectID] = this;	// Add to DataBase
				}
			}
			this.ID = sr.ReadInt64("ID");
			// The ObjectID is looked up in StaticObjects, not AllStaticObjects; an unregistered id
			// leaves ColorType null.
			if (sr.Exists("ColorType.ObjectID"))	{
				objectID =sr.ReadInt64("ColorType.ObjectID");
				if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))    {
				    this.ColorType = (LogicEngine.clColorType)ClassCreator.StaticObjects[objectID];
				}
			}	else if (sr.Exists("ColorType") || sr.Exists("ColorType.Hash"))	{
				objectHash =sr.ReadInt32("ColorType.Hash");
				// Reuses an object already deserialized under the same hash by this reader.
				// Otherwise a new one is built from the "ColorType" sub-object and cached only
				// after its fields are read.
				if (objectHash != 0 && sr.StringReader.Exists(objectHash))	{
					this.ColorType = (LogicEngine.clColorType)sr.StringReader.Objects[objectHash];
				}	else	{
					this.ColorType = new LogicEngine.clColorType();
					ReadItem subObj = sr.ReadObject("ColorType");
					this.ColorType.Deserialize(subObj, isStatic);
					if (objectHash != 0) sr.StringReader.Objects[objectHash] = this.ColorType;
				}
			}
			this.RGB = sr.ReadString("RGB");
			this.AdditionalRGB = sr.ReadString("AdditionalRGB");
			this.Possibility = sr.ReadInt32("Possibility");
			this.FemalePossChange = sr.ReadInt32("FemalePossChange");
            }
        }
	}
}
