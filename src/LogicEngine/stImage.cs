/*
 * A value type pairing a long ID with a file name, with several independent persistence formats: a
 * '#'-delimited string, a list of field dictionaries, raw binary, a version-tolerant binary tagged
 * with per-field hashes and skip offsets, FSItem streams through FileStringSaver and
 * FileStringLoader, and GStringWriter text objects checked by ClassID. Each format's reader
 * expects fields in the order its writer emits them. The instance Deserialize and Load methods
 * overwrite the fields of the value they are called on, so calling them on a copy leaves the
 * original unchanged.
 */
using UnityEngine;

namespace LogicEngine {

public struct stImage
{
	public static System.Action<stImage> OnObjectCreated;

	public long ID;
	public string FileName;

	/// <summary>
	/// E.g. ID 42 and FileName a.png give "42#a.png#", which the string constructor parses back.
	/// </summary>
	public string SerializeStruct()
	{
		string res = "";

		res += ID.ToString() + "#";
		res += FileName + "#";

		return res;
	}

	/// <summary>
	/// Empty parts are dropped, so position matters: "#a.png#" yields only "a.png" in slot 0, which
	/// fails to parse as an ID, leaving ID 0 and FileName empty.
	/// </summary>
	public stImage(string s) {
		//Парсинг данных из строки
		var data = s.Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);

		ID = 0;
		FileName = "";

		for (int i = 0; i < data.Length; i++)
		{
			if (i == 0)
				long.TryParse(data[i], out ID);
			else if (i == 1)
				FileName = data[i];
		}
	}

	public stImage(long _id, string _filename) {
		ID = _id;
		FileName = _filename;
	}

	/// <summary>
	/// Keeps the source ID, unlike the copy constructor.
	/// </summary>
	public void CopyFrom(stImage obj)
	{
		ID = obj.ID;
		FileName = obj.FileName;
	}

	public stImage(stImage obj)
	{
		// The copy takes Uin.NewUIN rather than obj.ID, so Clone and CloneObject do not carry the
		// source ID over.
		ID = Uin.NewUIN;
		FileName = obj.FileName;
	}

	public void Clear()
	{
		ID = 0;
		FileName = "";
	}

	public stImage Clone()
	{
		return new stImage(this);
	}

	public object CloneObject() {
		return new stImage(this);
	}

	/// <summary>
	/// Builds a new list in which Pack adds this value's dictionary; UnPackObject reads entry 0
	/// back.
	/// </summary>
	public System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> PackObject() {
		var packList = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();
		var packID = System.DateTime.Now.Ticks;
		Pack(packList, packID);
		return packList;
	}

	public object Pack(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList, long packID) {
		var typename = this.GetType().Name;
		var packObject = new System.Collections.Generic.Dictionary<string, object>();
		var pos = Global.AddItem(packList, packObject);

		// Zero IDs and null or empty file names are left out, and UnPack then leaves those fields
		// at their defaults.
		if(this.ID != 0)
			packObject["ID"] = this.ID.ToString();
		if(!string.IsNullOrEmpty(this.FileName))
			packObject["FileName"] = this.FileName;
		// The return value is a reference string: the type name, '#', and the position
		// Global.AddItem returned.
		return typename + "#" + pos;
	}

	public static stImage UnPackObject(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList) {
		if(packList != null && packList.Count > 0)
		{
			var packObject = packList[0];
			if (packObject != null)
			{
				var objList = new System.Collections.Generic.Dictionary<int, object>();
				return (stImage)UnPack(packList, 0, objList);
			}
		}
		return new stImage();
	}

	public static object UnPack(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList, long id, System.Collections.Generic.Dictionary<int, object> objList) {
		// id is used as an index into packList; a position past the end yields a default stImage.
		int pos = (int)id;
		object res;
		if(objList.TryGetValue(pos, out res))
			return res;
		if(pos < packList.Count)
		{
			var packObject = packList[pos];
			var data = new stImage();
			objList[pos] = data;
			if(packObject.TryGetValue("ID", out res))
				data.ID = System.Convert.ToInt64(res);
			if(packObject.TryGetValue("FileName", out res))
				data.FileName = System.Convert.ToString(res);
			return data;
		}
		return new stImage();
	}

	public void SerializeToBinFile(string fileName) {
		System.IO.File.WriteAllBytes(fileName, SerializeBin());
	}

	public void SerializeToBinFileZip(string fileName) {
		System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
	}

	public byte[] SerializeBin() {
		using (var bw = new GBufferWriter())
		{
			SerializeBin(bw);
			return bw.ToArray();
		}
	}

	public byte[] SerializeBinZip() {
		using (var bw = new GBufferWriter()) {
			SerializeBin(bw);
			return Utils.CompressData(bw.ToArray());
		}
	}

	/// <summary>
	/// No header or field tags: ID then FileName, the order DeserializeBin(GBufferReader) reads, so
	/// reordering breaks existing data.
	/// </summary>
	public void SerializeBin(GBufferWriter bw) {
		bw.Write(ID);
		bw.Write(FileName);
	}

// ------------------------------------------------------

	public void SerializeToBinFileVersionSafe(string fileName) {
		System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
	}

	public void SerializeToBinFileVersionSafeZip(string fileName) {
		System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
	}

	public byte[] SerializeBinVersionSafe() {
		using (var bw = new GBufferWriter()) {
			SerializeBinVersionSafe(bw);
			return bw.ToArray();	
		}
	}

	public byte[] SerializeBinVersionSafeZip() {
		using (var bw = new GBufferWriter()) {
			SerializeBinVersionSafe(bw);
			return Utils.CompressData(bw.ToArray());	
		}
	}

	public void SerializeBinVersionSafe(GBufferWriter bw) {
		// DeserializeBinVersionSafe reads this leading int as the number of fields to read, and
		// exactly two fields follow, so adding a field means changing it.
		bw.Write(2); //Версия формата

		// Each field starts with two hash strings; the reader looks up the first in ReadField and
		// falls back to the second.
		bw.Write(Utils.GetHash(4972866789721592686, 8)); // Хеш имени типа
		bw.Write(Utils.GetHash("ID", "long")); // Хеш имени поля и его типа

		// This placeholder is overwritten below with the position just past the value, which the
		// reader seeks to when it recognizes neither hash.
		var pos = bw.Position;
		bw.Write(pos); // Смещение на данные
		bw.Write(this.ID);

		var pos2 = bw.Position;
		bw.Position = pos;
		bw.Write(pos2); //Пишем смещение на следующее поле или конец объекта
		bw.Position = pos2;

		bw.Write(Utils.GetHash(7314738595954250621, 4)); // Хеш имени типа
		bw.Write(Utils.GetHash("FileName", "string")); // Хеш имени поля и его типа

		pos = bw.Position;
		bw.Write(pos); // Смещение на данные
		bw.Write(this.FileName);

		pos2 = bw.Position;
		bw.Position = pos;
		bw.Write(pos2); //Пишем смещение на следующее поле или конец объекта
		bw.Position = pos2;

	}

// ------------------------------------------------------

	public void DeserializeFromBinFile(string fileName) {
		// A missing file is ignored and leaves the value unchanged.
		if (System.IO.File.Exists(fileName)) 
			DeserializeBin(System.IO.File.ReadAllBytes(fileName));
	}

	public void DeserializeFromBinFileZip(string fileName) {
		if(System.IO.File.Exists(fileName))
			DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
	}

	public void DeserializeBin(byte[] data) {
		using (var br = new GBufferReader(data, 0)) {
			DeserializeBin(br);
		}
	}

	public void DeserializeBinZip(byte[] data) {
		using (var br = new GBufferReader(Utils.DecompressData(data), 0)) {
			DeserializeBin(br);
		}
	}

	public void DeserializeBin(GBufferReader br) {

this.ID = br.ReadInt64();
this.FileName = br.ReadString();

	}

	public static stImage DeserializeObject(byte[] data) {
		using (var br = new GBufferReader(data, 0)) {
			return DeserializeObject(br);
		}
	}

	public static stImage DeserializeObject(GBufferReader br) {
		var res = new stImage();
		res.DeserializeBin(br);
		return res;
	}

// ------------------------------------------------------

		public bool DeserializeBinVersionSafe(GBufferReader br) {
			bool res = true;
			try {
				var fieldCount = br.ReadInt32();
				for (int i = 0; i < fieldCount; i++) {
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (System.Exception ex) {
				res = false;
				Error.AddError(ex.Message);
			}
			
			return res;
		}

		private delegate void DReadstImageField(GBufferReader br, ref stImage obj);

		/// <summary>
		/// Both hash forms written for each field map to the same reader; the lambdas take the
		/// struct by ref so they assign into the value being deserialized.
		/// </summary>
		private static System.Collections.Generic.Dictionary<string, DReadstImageField> ReadField = new System.Collections.Generic.Dictionary<string, DReadstImageField>
		{
			{ Utils.GetHash("ID", "long"), (GBufferReader br, ref stImage obj) => obj.ID = br.ReadInt64() },
			{ Utils.GetHash(4972866789721592686, 8), (GBufferReader br, ref stImage obj) => obj.ID = br.ReadInt64() },

			{ Utils.GetHash("FileName", "string"), (GBufferReader br, ref stImage obj) => obj.FileName = br.ReadString() },
			{ Utils.GetHash(7314738595954250621, 4), (GBufferReader br, ref stImage obj) => obj.FileName = br.ReadString() },

		};

		private void DeserializeFieldVersionSafe(GBufferReader br) {
			string fieldName = br.ReadString();
			string fieldType = br.ReadString();
			// Read before the value; it is the end position used to skip a field neither hash
			// matches.
			int fieldStart = br.ReadInt32();
			
			if(ReadField.ContainsKey(fieldName))
			{
				// In a struct method this is a ref, so the delegate writes the fields of this
				// instance.
				ReadField[fieldName](br, ref this);
				return;
			}

			Error.AddError("DeserializeBinVersionSafe: HashID stImage." + fieldType + " not found. Try load by hashName...");

			if(ReadField.ContainsKey(fieldType))
			{
				ReadField[fieldType](br, ref this);
				return;
			}

			Error.AddError("DeserializeBinVersionSafe: HashName stImage." + fieldType + " not found. Goto next field.");

			br.Position = fieldStart;
			return;
		}

// ------------------------------------------------------
	public void DeserializeFromBinFileVersionSafeZip(string fileName) {
		if(System.IO.File.Exists(fileName))
			DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
	}

	/// <summary>
	/// Reads an uncompressed file; the Zip variant decompresses first.
	/// </summary>
	public void DeserializeFromBinFileVersionSafe(string fileName) {
		if (System.IO.File.Exists(fileName)) 
			DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
	}

	public void DeserializeBinVersionSafe(byte[] data) {
		using (var br = new GBufferReader(data, 0)) {
			DeserializeBinVersionSafe(br);
		}
	}

	public void DeserializeBinVersionSafeZip(byte[] data) {
		using (var br = new GBufferReader(Utils.DecompressData(data), 0)) {
			DeserializeBinVersionSafe(br);
		}
	}

	public static stImage DeserializeObjectVersionSafe(byte[] data) {
		using (var br = new GBufferReader(data, 0)) {
			return DeserializeObjectVersionSafe(br);
		}
	}

	public static stImage DeserializeObjectVersionSafe(GBufferReader br) {
		var res = new stImage();
		res.DeserializeBinVersionSafe(br);
		return res;
	}

// ------------------------------------------------------

	public void CalcMaxSize(ProgressCalc pc) {
		// Adds one for the opening item and one for the closing item, plus one for a nonzero ID
		// and one for a FileName other than "".
		pc.MaxValue += 1;
		if(ID != 0)
			pc.IncMax(1);
		if(FileName != "")
			pc.IncMax(1);
		pc.MaxValue += 1;
	}

	/// <summary>
	/// Builds the whole item stream in memory before writing the file; SaveStr instead hands the
	/// path to FileStringSaver.
	/// </summary>
	public void Save(string fileName, ProgressCalc prg = null) {
		if(prg != null)
			CalcMaxSize(prg);
		
		byte[] data = null;	
		using (var fs = new FileStringSaver(prg))
		{
			this.Save(fs, "stImage", "16432BFF6F8BC9B4", ((uint)this.GetHashCode()).ToString());
			data = fs.ToArray();
		}
		System.IO.File.WriteAllBytes(fileName, data);
	}

	public void SaveStr(string fileName, ProgressCalc prg = null) {
		if(prg != null)
			CalcMaxSize(prg);
		using (var fs = new FileStringSaver(fileName, prg))
		{
			this.Save(fs, "stImage", "16432BFF6F8BC9B4", ((uint)this.GetHashCode()).ToString()); 
		}
	}

	/// <summary>
	/// Writes an opening 'O' item (with class and field ids only when objID is non-empty), a 'P'
	/// item per field that is set, and an 'E' item carrying objID; Load(FileStringLoader) matches
	/// the 'P' items by their FieldID strings.
	/// </summary>
	public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
	{
		if(objID != "")
			fs.Write(new FSItem('O'){Name = objName, FieldType = "Class", ClassID = "16432BFF6F8BC9B4", FieldID = objID, KeyValue = key, Hash = objHash});
		else
			fs.Write(new FSItem('O'){Name = objName, KeyValue = key, Hash = objHash});


		if(this.ID != 0)
		fs.Write(new FSItem('P'){Name = "ID", FieldType = "Long", FieldID = "45032BFF74B1536E", Value = ID.ToString()});
		if(!string.IsNullOrEmpty(this.FileName))
		fs.Write(new FSItem('P'){Name = "FileName", FieldType = "String", FieldID = "65832BFF74B1537D", Value = FileName.ToString()});

		fs.Write(new FSItem('E'){Name = objName, FieldID = objID});

	}
	public void Load(string fileName, ProgressCalc prg = null) {
		if (System.IO.File.Exists(fileName)) {
			using (var fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
			{
				Load(fs);
			}
		}
	}


	public void LoadStr(string fileName, ProgressCalc prg = null) {
		if (System.IO.File.Exists(fileName)) {
			using (var fs = new FileStringLoader(fileName, prg))
			{
				Load(fs);
			}
		}
	}

	/// <summary>
	/// Assigning this first gives every field a value, which C# requires before a struct
	/// constructor may call an instance method.
	/// </summary>
	public stImage(FileStringLoader sr)
	{
		this = new stImage();
		Load(sr);
	}

		/// <summary>
		/// Reads items until any 'E' item or end of input, dispatching on FieldID; unknown ids are
		/// ignored. When a known id carries an unexpected FieldType, items are skipped up to an 'E'
		/// with that same FieldID.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while(!sr.EndFile)
			{
			FSItem itm = sr.Read();
			if(itm.Mode == 'E') return;
			switch(itm.FieldID)
			{
case "45032BFF74B1536E": 
				var itm_ID = itm;
				if(itm.FieldType == "Long")
				{
					if(itm_ID.Mode == 'E' && itm_ID.FieldID == "45032BFF74B1536E") continue;
					var val_ID = itm_ID.AsLong();
ID = val_ID;
					continue;
				}
				else
				{
					if(itm_ID.Mode == 'E' && itm_ID.FieldID == "45032BFF74B1536E") continue;
					while(true)
					{
						itm_ID = sr.Read();
						if(itm_ID.Mode == 'E' && itm_ID.FieldID == "45032BFF74B1536E") break;
						if(sr.EndFile) break;
					}
					continue;
				}
case "65832BFF74B1537D": 
				var itm_FileName = itm;
				if(itm.FieldType == "String")
				{
					if(itm_FileName.Mode != 'E' || (itm_FileName.Mode == 'E' && itm_FileName.FieldID != "65832BFF74B1537D"))
					{
					var val_FileName = itm_FileName.AsString();
FileName = val_FileName;
					}
				}
				else
				{
					if(itm_FileName.Mode == 'E' && itm_FileName.FieldID == "65832BFF74B1537D") continue;
					while(true)
					{
						itm_FileName = sr.Read();
						if(itm_FileName.Mode == 'E' && itm_FileName.FieldID == "65832BFF74B1537D") break;
						if(sr.EndFile) break;
					}
				}
				continue;

			}
		}
	}

	/// <summary>
	/// Applies only the fields present in the "stImage" object, leaving the others as they are, and
	/// frees the parsed root even if reading throws.
	/// </summary>
	public void LoadMod(string data)
	{
		using(var sr = new GStringReader(data))
		{
			if(sr.RootObject != null)
			{
				var item = sr.RootObject.ReadObject("stImage");
				try {
					if(item != null && item.Fields != null && item.Fields.Count > 0) {
						LoadMod(item);
					}
				} finally {
					sr.RootObject.Free();
				}
			}
		}
	}

	public void LoadMod(ReadItem sr) {
		if (sr == null) return;
		if (sr.Exists("ID")) ID = sr.ReadInt64("ID");
		if (sr.Exists("FileName")) FileName = sr.ReadString("FileName");
	}

	public void InitMod(string data)
	{
		using(var sr = new GStringReader(data))
		{
			if(sr.RootObject != null)
			{
				var item = sr.RootObject.ReadObject("stImage");
				try {
					if(item != null && item.Fields != null && item.Fields.Count > 0) {
						InitMod(item);
					}
				} finally {
					sr.RootObject.Free();
				}
			}
		}
	}

	public void InitMod(ReadItem sr) {
	}


	public string Serialize(string tag_name) {
		if (tag_name == "") tag_name = "stImage";
	   	using(var sw = new GStringWriter())
	   	{   
		    Serialize(sw, tag_name);
			return sw.ToString();
	   	}
	}

	public void Serialize(GStringWriter sw, string tag_name) {
		if (tag_name == "") tag_name = "stImage";
		if (sw == null) sw = new GStringWriter();
		sw.WriteObject(tag_name);
		// Deserialize returns a default stImage unless this ClassID matches.
		sw.WriteField("ClassID", 1604174268362115508);
		sw.WriteField("ID", ID);
		sw.WriteField("FileName", FileName);
		sw.WriteEndObject(tag_name);
	}

	/// <summary>
	/// Also returns a default stImage when the text has no root, or the named object is missing or
	/// has no fields.
	/// </summary>
	public static stImage Deserialize(string data, string tag_name, bool isStatic = false) {
		if (tag_name == "") tag_name = "stImage";
		using(var sr = new GStringReader(data))
		{
			if(sr.RootObject != null)
			{
				var item = sr.RootObject.ReadObject(tag_name);
				try {
					if(item != null && item.Fields != null && item.Fields.Count > 0 && item.ReadInt64("ClassID") == 1604174268362115508) {
						return new stImage(item);
						}
				} finally {
					sr.RootObject.Free();
				}
			}
		}
		return new stImage();
	}


	/// <summary>
	/// Reads both fields without checking for them, unlike LoadMod(ReadItem), which assigns only
	/// fields that exist.
	/// </summary>
	public stImage(ReadItem sr, bool isStatic = false) {
		if(sr != null)
		{
			ID = sr.ReadInt64("ID");
			FileName = sr.ReadString("FileName");
		}
		else
		{
			ID = 0;
			FileName = "";
		}
	}
}

}
