/*
 * Keeps a minimum and maximum integer and a reference to a LootTable, and moves that state through
 * five formats: a dictionary-list pack (Pack/UnPack), a fixed binary layout, a tagged binary
 * layout that can skip unknown fields, a line-item file format (FileStringSaver/FileStringLoader)
 * and a text tree (GStringWriter/GStringReader) with mod overlays. Every writer emits LootTable in
 * one of three forms: as a static-object id resolved through ClassCreator's registries, as a
 * back-reference to an object already written in the same pass, or inline the first time it is
 * met. The matching reader resolves the forms in the same order. The per-pass tables of
 * already-written or already-read objects live in the writer, reader or pack list, so one shared
 * LootTable instance is stored once per output. The static ReadField table is filled once in the
 * static constructor and drives the tagged binary reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace LogicEngine
{
	/// <summary>
	/// Класс для бонусного лута
	/// </summary>
	public class BonusLoot : IPackable, IClonable
	{
		/// <summary>
		/// Raised by the parameterless constructor, which UnPack, DeserializeObject and Deserialize
		/// use; the copy constructor does not raise it.
		/// </summary>
		public static Action<BonusLoot> OnObjectCreated;

		/// <summary>
		/// Pack_ID records which pack pass last wrote this object, and Pack_Num its index in that
		/// pass's list; together they let a repeat visit in the same pass return a reference
		/// instead of writing the object again.
		/// </summary>
		public int Pack_Num = 0;
		public long Pack_ID = 0;
		
		public BonusLoot PrototypeObject = null;

		public string EditorObjectName { get; set; }

		/// <summary>
		/// Идентификатор статического объекта
		/// </summary>
		public long BonusLoot_ObjectID = 0;
		/// <summary>
		/// A non-zero id that is registered in ClassCreator.StaticObjects makes Pack emit only
		/// "BonusLoot#id" instead of the field values.
		/// </summary>
		public long Static_ObjectID { get { return BonusLoot_ObjectID; } }

		/// <summary>
		/// Maps a field tag to the delegate that reads that field's value; each field is stored
		/// under two keys so DeserializeFieldVersionSafe can find it by either tag it reads.
		/// </summary>
		private static Dictionary<string, DReadBonusLootField> ReadField = new Dictionary<string, DReadBonusLootField>();
		
		private delegate void DReadBonusLootField(GBufferReader br, BonusLoot obj);
		
		static BonusLoot()
		{
			// The chained assignment stores one delegate under both the name/type hash and the
			// numeric hash pair.
			ReadField[Utils.GetHash("MinValue", "int")] =
			ReadField[Utils.GetHash(7981468894558975925L, 1L)] =
				delegate(GBufferReader br, BonusLoot obj) 
				{ 
					obj.MinValue = br.ReadInt32();
				};
			ReadField[Utils.GetHash("MaxValue", "int")] =
			ReadField[Utils.GetHash(4594762009907853605L, 1L)] =
				delegate(GBufferReader br, BonusLoot obj) 
				{ 
					obj.MaxValue = br.ReadInt32();
				};
			ReadField[Utils.GetHash("LootTable", "LootTable")] =
			ReadField[Utils.GetHash(5675625944770181781L, 3285993763054757842L)] =
				delegate(GBufferReader br, BonusLoot obj) 
				{
					// The leading int selects the form: -1 is null, -2 is followed by an int64
					// static id, and any other value is the HashID of an object inline or already
					// read from this reader.
					int class_num = 0;
					class_num = br.ReadInt32();
					if(class_num==-1)
					{
						obj.LootTable = null;
						return;
					}
					if(class_num==-2)
					{
						long StaticObjectID = br.ReadInt64();
						// An id of 0 or one not registered in StaticObjects yields null rather
						// than an exception.
						if(StaticObjectID!=0 && ClassCreator.StaticObjects.ContainsKey(StaticObjectID))
							obj.LootTable = (LootTable)ClassCreator.StaticObjects[StaticObjectID];
						else
							obj.LootTable = null;
						return;
					}
					if(br.ContainReadObject(class_num))
					{
						obj.LootTable = (LootTable)br.GetReadObject(class_num);
						return;
					}
					// Reads a type name string and asks ClassCreator for an instance; the `as`
					// cast leaves LootTable null if the name produces another type.
					obj.LootTable = ClassCreator.Create(br.ReadString()) as LootTable;
					if(obj.LootTable!=null)
                    {
						// Registered before its fields are read, so a reference back to it from
						// inside its own data resolves to this same instance.
						br.AddToReadObject(class_num, obj.LootTable);
						obj.LootTable.DeserializeBinVersionSafe(br);
					}
				};
		}


		//=== Параметры ===
		/// <summary>
		/// Минимальное значение
		/// </summary>
		public int MinValue;
		/// <summary>
		/// Максимальное значение
		/// </summary>
		public int MaxValue;
		/// <summary>
		/// Таблица лута
		/// </summary>
		public LootTable LootTable;

		public int HashID
		{
			get
			{
				// Instances from the copy constructor start with hashID 0, so an id is allocated
				// on first read; the binary writers use it as the object key.
				if(hashID==0)
					Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}
		private int hashID;

		//=== Методы ===

		//Конструктор класса
		public BonusLoot()
		{
			hashID = ClassCreator.NewHash;
			if(OnObjectCreated!=null)
				OnObjectCreated(this);
		}

		public virtual void GetFieldList(List<System.Object> list, bool goInDeep = false)
		{
		}

		public virtual void GetAbilityFieldList(List<System.Object> list, bool goInDeep = false)
		{
		}
        
		~BonusLoot()
		{
			
		}

		/// <summary>
		/// Заменяет все параметры бонусного лута
		/// </summary>
		/// <param name="obj">из этого объекта</param>
		public void CopyFrom(BonusLoot obj)
		{
			if(obj==null)
				return;
			
			MinValue = obj.MinValue;
			MaxValue = obj.MaxValue;
			LootTable = obj.LootTable;
		}

		/// <summary>
		/// Конструктор копии класса
		/// </summary>
		/// <param name="obj">Класс - прототип</param>
		public BonusLoot(BonusLoot obj)
		{
			if(obj==null)
				return;
			
			MinValue = obj.MinValue;
			MaxValue = obj.MaxValue;
			if(obj.LootTable!=null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.LootTable.Static_ObjectID))
					LootTable = obj.LootTable;
				else
					LootTable = obj.LootTable;
			}
			else
				LootTable = null;
		}

		/// <summary>
		/// Очищает все содержимое класса, присваивается дефолтные значения
		/// </summary>
		public void Clear()
		{
			// LootTable is emptied in place, not detached, so any copy sharing that instance sees
			// it cleared too.
			MinValue = default(int);
			MaxValue = default(int);
			if(LootTable!=null)
				LootTable.Clear();
		}
 
		/// <summary>
		/// Глубокое копирование объекта в другой экземпляр, делает все тоже самое, но только в другом классе
		/// </summary>
		/// <returns>возвращает склонированый объект</returns>
		public BonusLoot Clone()
		{
			return new BonusLoot(this);
		}

		/// <summary>
		/// Глубокое копирование объекта в другой экземпляр, делает все тоже самое, но только в другом классе
		/// </summary>
		/// <returns>возвращает склонированый объект</returns>
		public object CloneObject()
		{
			return new BonusLoot(this);
		}


		///////////////////////// Pack /////////////////////////////

		public List<Dictionary<string, System.Object>> PackObject()
		{
			List<Dictionary<string, System.Object>> array = new List<Dictionary<string, System.Object>>();
			// The tick count gives each pass an id that stale Pack_ID values from earlier passes
			// do not match.
			long id = DateTime.Now.Ticks;
			Pack(array, id);
			return array;
		}

		/// <summary>
		/// Упаковывает бонусный лут
		/// </summary>
		/// <returns>Упакованный бонусный лут</returns>
		public System.Object Pack(List<Dictionary<string, System.Object>> packList, long packID)
		{
			string type_name = this.GetType().Name;
			
			// Static objects are written as a reference string only, without their fields, and
			// without an entry in packList.
			if(Static_ObjectID!=0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			{
				return type_name+"#"+Static_ObjectID;
			}
			
			// Already packed in this pass: return the index reference, which also stops endless
			// recursion on cycles.
			if(Pack_ID==packID)
			{
				return type_name+"#"+Pack_Num;
			}
			
			Dictionary<string, System.Object>	obj = new Dictionary<string, object>();
			int idx = Global.AddItem(packList, obj);
			
			// Set before LootTable is packed, so a cycle leading back here hits the check above.
			Pack_ID = packID;
			Pack_Num = idx;
			
			obj["Pack_Num"] = idx;
			

			// Zero values are omitted; UnPack leaves a missing field at its default of 0, so the
			// round trip still restores them.
			if(MinValue!=0)
				obj["MinValue"] = MinValue;
			if(MaxValue!=0)
				obj["MaxValue"] = MaxValue;

			if(LootTable!=null)
				obj["LootTable"] = LootTable.Pack(packList, packID);
			
			return type_name+"#"+idx;
		}
		
		#region UnPack

		/// <summary>
		/// распаковывает объект упакованный методом PackObject()
		/// </summary>
		/// <param name="packList">Объект для распаковки</param>
		/// <returns>Возвращает распакованый объект </returns>
		public static BonusLoot UnPackObject(List<Dictionary<string, System.Object>> packList)
		{
			// The root object is expected at index 0 of the list.
			if(packList==null || packList.Count<=0 || packList[0]==null)
				return null;
			
			Dictionary<int, System.Object> packedList = new Dictionary<int, System.Object>();
			return (BonusLoot)UnPack(packList, 0, packedList);
		}
		
		public static System.Object UnPack(List<Dictionary<string, System.Object>> packList, long id, Dictionary<int, System.Object> objList)
		{
			// A value with any bit above the low 32 set is a static-object id; otherwise it is a
			// list index. For example 5 >> 32 is 0, so 5 is index 5, while 1L << 32 goes to the
			// static lookup.
			if(id>>32!=0)
			{
				if(ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
				return null;
			}
			int idx = (int)id;

			System.Object item_idx;
			// objList memoises objects rebuilt in this unpack, so shared or cyclic references
			// yield one instance.
			if(objList.TryGetValue(idx, out item_idx))
				return item_idx;
		
			if(idx>=packList.Count)
				return null;
			
			Dictionary<string, System.Object> plist = packList[idx];
			BonusLoot obj = new BonusLoot();
			
			// Registered before the fields are read, so a LootTable that refers back to this index
			// gets this instance.
			objList[idx] = obj;

			if(plist.TryGetValue("Pack_Num", out item_idx))
				obj.Pack_Num = Convert.ToInt32(item_idx);
			
			

			if(plist.TryGetValue("MinValue", out item_idx))
				obj.MinValue = Convert.ToInt32(item_idx);
			if(plist.TryGetValue("MaxValue", out item_idx))
				obj.MaxValue = Convert.ToInt32(item_idx);

			if(plist.TryGetValue("LootTable", out item_idx))
				obj.LootTable = (LootTable)ClassCreator.UnPack(item_idx, packList, objList);
			
			return obj;
		}

		#endregion


		////////////////////////////////////////////////////////

		#region Binary serialization
		///<summary>Serialize BonusLoot to binary file</summary>
		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		///<summary>Serialize BonusLoot to binary file zip</summary>
		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		public byte[] SerializeBin()
		{
			// ToArray is taken inside the using block, before the writer is disposed.
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		public byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
	
		public void SerializeBin(GBufferWriter bw)
		{
			// The class name comes first; DeserializeBin(byte[]) discards it with ReadString
			// before reading fields.
			bw.Write("BonusLoot"); // ClassID
			
			bw.Write(MinValue); // MinValue
			bw.Write(MaxValue); // MaxValue
			// LootTable layout: int -1 for null, int -2 plus an int64 static id, or its HashID
			// followed by its own data the first time only; DeserializeBin reads these in the same
			// order.
			if(LootTable==null)
			{ // LootTable
				bw.Write((int)-1); // null
			}
			else
			{
				// Any non-zero static id is written as a reference here; on reading, an id not
				// registered in StaticObjects becomes null.
				if(LootTable.Static_ObjectID!=0)
				{
					bw.Write((int)-2);
					bw.Write((long)LootTable.Static_ObjectID);
				}
				else
				{
					int hashLootTable = LootTable.HashID;
					bw.Write(hashLootTable);
					// A HashID already saved by this writer is written alone, as a link; the
					// reader resolves it with ContainReadObject.
					if(!bw.ContainSavedObject(hashLootTable))
					{
						bw.AddToSaveObject(hashLootTable);
						LootTable.SerializeBin(bw); // ~ Class: LootTable
					}
				}
			}
		}
		///<summary>Serialize BonusLoot to binary file</summary>
		public void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		///<summary>Serialize BonusLoot to binary file zip</summary>
		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		public byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
	
		/// <summary>
		/// Each field is written as numeric tag, name/type tag, an int end offset, then the value;
		/// the offset lets a reader that does not know a tag jump past it.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("BonusLoot"); // ClassID
			// Must equal the number of fields written below; DeserializeBinVersionSafe reads
			// exactly this many.
			bw.Write(3); // Fields count
			
			//~ 7981468894558975925
			bw.Write(Utils.GetHash(7981468894558975925L, 1L));
			bw.Write(Utils.GetHash("MinValue", "int"));
			// Writes a placeholder, writes the value, then seeks back to overwrite the placeholder
			// with the position after the value and returns there. For example, a placeholder at
			// 40 and a value ending at 48 leave 48 stored at 40, and writing resumes at 48.
			int pos_1 = bw.Position;
			bw.Write(pos_1);
			bw.Write(MinValue); // MinValue
			int pos_1_0 = bw.Position;
			bw.Position = pos_1;
			bw.Write(pos_1_0);
			bw.Position = pos_1_0;
			
			//~ 4594762009907853605
			bw.Write(Utils.GetHash(4594762009907853605L, 1L));
			bw.Write(Utils.GetHash("MaxValue", "int"));
			pos_1 = bw.Position;
			bw.Write(pos_1);
			bw.Write(MaxValue); // MaxValue
			pos_1_0 = bw.Position;
			bw.Position = pos_1;
			bw.Write(pos_1_0);
			bw.Position = pos_1_0;
			
			//~ 5675625944770181781
			bw.Write(Utils.GetHash(5675625944770181781L, 3285993763054757842L));
			bw.Write(Utils.GetHash("LootTable", "LootTable"));
			pos_1 = bw.Position;
			bw.Write(pos_1);
			// Same null / static / link / inline choice as SerializeBin, but the nested table uses
			// its own tagged writer.
			if(LootTable==null)
			{ // LootTable
				bw.Write((int)-1); // null
			}
			else
			{
				if(LootTable.Static_ObjectID!=0)
				{
					bw.Write((int)-2);
					bw.Write((long)LootTable.Static_ObjectID);
				}
				else
				{
					int hashLootTable = LootTable.HashID;
					bw.Write(hashLootTable);
					if(!bw.ContainSavedObject(hashLootTable))
					{
						bw.AddToSaveObject(hashLootTable);
						// The nested table's data sits inside this field's span, so the end offset
						// patched below also covers it.
						LootTable.SerializeBinVersionSafe(bw); // ~ Class: LootTable
					}
				}
			}
			pos_1_0 = bw.Position;
			bw.Position = pos_1;
			bw.Write(pos_1_0);
			bw.Position = pos_1_0;
		}
		/// <summary>Deserialize BonusLoot from binary file</summary>
		public void DeserializeFromBinFile(string fileName)
		{
			// A missing file is ignored and the object keeps its current values.
			if(File.Exists(fileName))
				DeserializeBin(File.ReadAllBytes(fileName));
		}

		/// <summary>Deserialize BonusLoot from binary file zip</summary>
		public void DeserializeFromBinFileZip(string fileName)
		{
			if(File.Exists(fileName))
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
		public void DeserializeBin(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{ 
				br.ReadString();
				DeserializeBin(br);
			}
		}

		public void DeserializeBinZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{ 
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Reads in exactly the order SerializeBin writes, after the class name has been consumed;
		/// no tags are checked, so both sides must agree on the field order.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			int reader_num;
			
			MinValue = br.ReadInt32();
			MaxValue = br.ReadInt32();
			reader_num = br.ReadInt32();
			if(reader_num==-1)
			{
				LootTable = null;
			}
			else
			{
				if(reader_num==-2)
				{
					long StaticObjectID = br.ReadInt64();
					if(StaticObjectID!=0 && ClassCreator.StaticObjects.ContainsKey(StaticObjectID))
						LootTable = (LootTable)ClassCreator.StaticObjects[StaticObjectID];
					else
						LootTable = null;
				}
				else
				{
					if(br.ContainReadObject(reader_num))
					{
						LootTable = (LootTable)br.GetReadObject(reader_num);
					}
					else
					{
						// The nested object is registered before its fields are read, matching the
						// writer, which marks it saved before writing it.
						LootTable = ClassCreator.Create(br.ReadString()) as LootTable;
						if(LootTable!=null)
                        {
							br.AddToReadObject(reader_num, LootTable);
							LootTable.DeserializeBin(br);
						}
					}
				}
			}
		}
	
		/// <summary>
		/// This path reads fields from the first byte and does not skip a leading class name,
		/// unlike DeserializeBin(byte[]).
		/// </summary>
		public static BonusLoot DeserializeObject(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{ 
				return DeserializeObject(br);
			}
		}

		public static BonusLoot DeserializeObject(GBufferReader br)
		{
			BonusLoot obj = new BonusLoot();
			obj.DeserializeBin(br);
			return obj;
		}

		/// <summary>
		/// Expects the reader at the field count, so the class name SerializeBinVersionSafe writes
		/// first must already be consumed. Any exception is logged to Error and gives false, and
		/// fields read before the failure keep their new values.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
            try
            {
				int fieldCount = br.ReadInt32();
				for(int i=0;i<fieldCount;i++)
					DeserializeFieldVersionSafe(br);
			}
            catch(Exception ex)
            {
				result = false;
				Error.AddError(ex.Message);
			}
			return result;
		}

		/// <summary>
		/// Tries the first tag, then the second, and only when both are unknown jumps to the stored
		/// end offset. A known field's delegate leaves the reader wherever its value ends, without
		/// using next_pos.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashID = br.ReadString();
			string name = br.ReadString();
			int next_pos = br.ReadInt32();
			if(ReadField.ContainsKey(hashID))
			{
				ReadField[hashID](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashID BonusLoot."+name+" not found. Try load by hashName...");
			if(ReadField.ContainsKey(name))
			{
				ReadField[name](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashName BonusLoot."+name+" not found. Goto next field.");
			br.Position = next_pos;
		}

		/// <summary>
		/// Deserialize BonusLoot from binary file. Old data can be skipped.
		/// </summary>
		/// <param name="fileName">File name</param>
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if(File.Exists(fileName))
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		/// <summary>
		/// Deserialize BonusLoot from binary file Old data can be skipped.
		/// </summary>
		/// <param name="fileName">File name</param>
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if(File.Exists(fileName))
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}
		
		/// <summary>
		/// Deserialize BonusLoot from binary byte array. Old data can be skipped.
		/// </summary>
		/// <param name="data">Byte array with data</param>
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{ 
				DeserializeBinVersionSafe(br);
			}
		}
		
		/// <summary>
		/// Deserialize BonusLoot from binary byte array zip. Old data can be skipped.
		/// </summary>
		/// <param name="data">Byte array with data</param>
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{ 
				DeserializeBinVersionSafe(br);
			}
		}
	
		/// <summary>
		/// Deserialize new BonusLoot from binary byte array. Old data can be skipped.
		/// </summary>
		/// <param name="data">Byte array with data</param>
		/// <returns>BonusLoot object</returns>
		public static BonusLoot DeserializeObjectVersionSafe(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{ 
				return DeserializeObjectVersionSafe(br);
			}
		}

		/// <summary>
		/// Deserialize BonusLoot from binary byte array. Old data can be skipped.
		/// </summary>
		/// <param name="br">Reader with data</param>
		/// <returns>BonusLoot object</returns>
		public static BonusLoot DeserializeObjectVersionSafe(GBufferReader br)
		{
			BonusLoot obj = new BonusLoot();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		#endregion
		#region File serialization

		/// <summary>
		/// Counts the items Save will write: one for the opening item, one per non-zero int, one
		/// for a static or link LootTable or the nested table's own count, and one for the end
		/// item. This keeps progress totals in step with Save.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			
			if(MinValue!=0)
				pc.IncMax();
			if(MaxValue!=0)
				pc.IncMax();
			if(LootTable!=null)
			{
				if(LootTable.LootTable_ObjectID!=0)
					pc.IncMax(); // Static
				else
				{
					// Uses GetHashCode to spot repeats the same way Save does, so a shared table
					// is counted in full once and as a link after that.
					if(!pc.ObjSet.Contains(LootTable.GetHashCode()))
					{
						// Not writed
						pc.ObjSet.Add(LootTable.GetHashCode());
						LootTable.CalcMaxSize(pc);
					}
					else
						pc.IncMax(); // Link
				}
			}
			
			pc.MaxValue++;
		}
		
		/// <summary>
		/// Обычное сохранение игрового объекта в файл
		/// </summary>
		/// <param name="fileName">Название файла .data</param>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if(prg!=null)
				CalcMaxSize(prg);
			
			byte[] data = null;
			using(FileStringSaver fs = new FileStringSaver(prg))
			{
				// The root's hash string is its unsigned GetHashCode, the same key form used for
				// nested links.
				Save(fs, "BonusLoot", "1FC3DF7FCA047507", ((uint)GetHashCode()).ToString());
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}

		/// <summary>
		/// Обычное сохранение игрового объекта в файл
		/// </summary>
		/// <param name="fileName">Название файла</param>
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if(prg!=null)
				CalcMaxSize(prg);
			
			using(FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "BonusLoot", "1FC3DF7FCA047507", ((uint)GetHashCode()).ToString());
			}
		}
		
		/// <summary>
		/// Writes an opening 'O' item (with class and field ids only when objID is non-empty), 'P'
		/// items for each set field, and a closing 'E' item that Load treats as the end of this
		/// object.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key="")
		{
			if(objID!="")
				fs.Write(new FSItem('O') { Name=objName, FieldType="Class",ClassID="1FC3DF7FCA047507", FieldID=objID, KeyValue=key, Hash=objHash } );
			else
				fs.Write(new FSItem('O') { Name=objName, KeyValue=key, Hash=objHash } );

			if(MinValue!=0)
				fs.Write(new FSItem('P') { Name="MinValue", FieldType="Int", FieldID="6EC3DFAC060477B5", Value=(MinValue).ToString()} );
			if(MaxValue!=0)
				fs.Write(new FSItem('P') { Name="MaxValue", FieldType="Int", FieldID="3FC3DFB434047925", Value=(MaxValue).ToString()} );
			if(LootTable!=null)
			{
				if(LootTable.LootTable_ObjectID!=0)
				{
					// Static
					fs.Write(new FSItem('P') { Name="LootTable", ClassID="2D9A31EAE50727D2", FieldType="Class",FieldID="4EC3DFB9DC047A95", StaticID=LootTable.LootTable_ObjectID.ToString()} );
				}
				else
				{
					// The first occurrence of a table is written inline as its own O…E block;
					// later ones become a 'P' link carrying only its hash.
					if(!fs.ObjSet.Contains(LootTable.GetHashCode()))
					{
						// Not writed
						fs.ObjSet.Add(LootTable.GetHashCode());
						LootTable.Save(fs, "LootTable", "4EC3DFB9DC047A95", ((uint)LootTable.GetHashCode()).ToString());
					}
					else
					{
						// Link
						fs.Write(new FSItem('P') { Name="LootTable", Hash=((uint)LootTable.GetHashCode()).ToString(), ClassID="2D9A31EAE50727D2",FieldType="Class", FieldID="4EC3DFB9DC047A95"} );
					}
				}
			}
			
			fs.Write(new FSItem('E') { Name=objName, FieldID=objID } );
		}

		/// <summary>
		/// Загрузка игрового объекта из файла
		/// </summary>
		/// <param name="fileName">Название файла .data</param>
		public void Load(string fileName, ProgressCalc prg = null)
		{
			if(File.Exists(fileName))
			{
				using(FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				{
					Load(fs);
				}
			}
		}

		/// <summary>
		/// Загрузка игрового объекта из файла
		/// </summary>
		/// <param name="fileName">Название файла .data</param>
		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if(File.Exists(fileName))
			{
				using(FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}
		
		/// <summary>
		/// Загрузка игрового объекта
		/// </summary>
		/// <param name="sr">Загрузчик файла</param>
		public void Load(FileStringLoader sr)
		{
            // Reads items until the 'E' that closes this object; an 'E' of a nested LootTable is
            // consumed by that table's own Load, so it does not end this loop.
            while(!sr.EndFile)
            {
            	FSItem item = sr.Read();
            	if(item.Mode=='E')
            		break;
				switch(item.FieldID)
				{
					case "6EC3DFAC060477B5": // MinValue
						{
							FSItem read_item = item;
							
							if(item.FieldType=="Int")
							{
								if(read_item.Mode=='E' && read_item.FieldID=="6EC3DFAC060477B5")
									break;
								MinValue = read_item.AsInt();
							}
							else
							{
								// A field whose stored type does not match is skipped by reading
								// forward to the 'E' item with the same field id, or to the end of
								// the file.
								if(read_item.Mode!='E' || (read_item.Mode=='E' && read_item.FieldID!="6EC3DFAC060477B5"))
									do { read_item = sr.Read(); } while(!((read_item.Mode=='E' && read_item.FieldID=="6EC3DFAC060477B5") || sr.EndFile));
							}
						}
						break;
					case "3FC3DFB434047925": // MaxValue
						{
							FSItem read_item = item;
							
							if(item.FieldType=="Int")
							{
								if(read_item.Mode=='E' && read_item.FieldID=="3FC3DFB434047925")					
									break;
								MaxValue = read_item.AsInt();
							}
							else
							{
								if(read_item.Mode!='E' || (read_item.Mode=='E' && read_item.FieldID!="3FC3DFB434047925"))
									do { read_item = sr.Read(); } while(!((read_item.Mode=='E' && read_item.FieldID=="3FC3DFB434047925") || sr.EndFile));
							}
						}
						break;
					case "4EC3DFB9DC047A95": // LootTable
						{
							FSItem read_item = item;
							
							if(item.FieldType=="Class" && item.ClassID=="2D9A31EAE50727D2")
							{
								if(read_item.Mode!='E' || (read_item.Mode=='E' && read_item.FieldID!="4EC3DFB9DC047A95"))
								{
									long static_id = 0;
									uint hash_id = 0;
									LootTable obj = null;
									// Resolution order: a non-zero registered static id, then a
									// hash already seen by this loader, then, only for an opening
									// 'O' item, a new table loaded inline. A 'P' link whose hash
									// is unknown leaves LootTable null.
									if(!string.IsNullOrEmpty(read_item.StaticID) && read_item.StaticID!="0")
									{
										long.TryParse(read_item.StaticID, out static_id);
									}
									if(static_id!=0 && ClassCreator.StaticObjects.ContainsKey(static_id))
										obj = (LootTable)ClassCreator.StaticObjects[static_id];
									else
									{
										if(!string.IsNullOrEmpty(read_item.Hash) && read_item.Hash!="0")
										{
											uint.TryParse(read_item.Hash, out hash_id);
										}
										if(hash_id!=0 && sr.Exists(hash_id))
											obj = (LootTable)sr.Objects[hash_id];
										else
										{
											if(read_item.Mode!='P')
											{
												// The new table is stored under its hash before Load
												// runs, so later link items with the same hash reuse
												// this instance.
												obj = new LootTable();
												if(hash_id!=0)
													sr.Objects[hash_id] = obj;
												obj.Load(sr);
											}
										}
									}
									LootTable = obj;
								}
							}
							else
							{
								if(read_item.Mode!='E' || (read_item.Mode=='E' && read_item.FieldID!="4EC3DFB9DC047A95"))
									do { read_item = sr.Read(); } while(!((read_item.Mode=='E' && read_item.FieldID=="4EC3DFB9DC047A95") || sr.EndFile));
							}
						}
						break;
				}
            }
		}

        /// <summary>
        /// Applies an overlay: only fields present under a "BonusLoot" object change. The parsed
        /// tree is freed in finally whether or not loading throws.
        /// </summary>
        public void LoadMod(string data)
        {
			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject!=null)
				{
					ReadItem obj_read_item = sr.RootObject.ReadObject("BonusLoot");
					try
					{
						if(obj_read_item!=null && obj_read_item.Fields!=null && obj_read_item.Fields.Count>0)
							LoadMod(obj_read_item);
					}
					catch(Exception e)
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
		/// A LootTable entry holding ValueID swaps in the matching object from AllStaticObjects; an
		/// unknown id leaves the current table. Without ValueID the existing table is patched in
		/// place, and nothing happens if there is none.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if(sr==null) return;
			
			long static_id;
			ReadItem class_read_item;
			
			if(sr.Exists("MinValue"))
				MinValue = sr.ReadInt32("MinValue");
			if(sr.Exists("MaxValue"))
				MaxValue = sr.ReadInt32("MaxValue");
			
			if(sr.Exists("LootTable"))
			{
				class_read_item = sr.ReadObject("LootTable");
				if(class_read_item!=null)
				{
					if(class_read_item.Exists("ValueID"))
					{
						static_id = class_read_item.ReadInt64("ValueID");
						if(static_id!=0 && ClassCreator.AllStaticObjects.ContainsKey(static_id))
						{
							LootTable = (LootTable)ClassCreator.AllStaticObjects[static_id];
						}
					}
					else
					{
						if(LootTable!=null) LootTable.LoadMod(class_read_item);
					}
				}
			}
		}
		
		public void InitMod(string data)
        {
			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject!=null)
				{
					ReadItem obj_read_item = sr.RootObject.ReadObject("BonusLoot");
					try
					{
						if(obj_read_item!=null && obj_read_item.Fields!=null && obj_read_item.Fields.Count>0)
							InitMod(obj_read_item);
					}
					catch(Exception e)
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
		/// Unlike LoadMod, only the LootTable reference can be replaced here; MinValue and MaxValue
		/// are never touched.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if(sr==null) return;
			
			long static_id;
			ReadItem class_read_item;

			if(sr.Exists("LootTable"))
			{
				class_read_item = sr.ReadObject("LootTable");
				if(class_read_item!=null)
				{
					if(class_read_item.Exists("ValueID"))
					{
						static_id = class_read_item.ReadInt64("ValueID");
						if(static_id!=0 && ClassCreator.AllStaticObjects.ContainsKey(static_id))
						{
							LootTable = (LootTable)ClassCreator.AllStaticObjects[static_id];
						}
					}
				}
			}
		}

		/// <summary>
		/// An empty tag name falls back to "BonusLoot", the name Deserialize and the mod loaders
		/// look for by default.
		/// </summary>
		public string Serialize(string tag_name)
		{
			if(tag_name=="")
				tag_name = "BonusLoot";
			using(GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		public void Serialize(GStringWriter sw, string tag_name)
		{
			if(tag_name=="")
				tag_name = "BonusLoot";
			if(sw==null) 
				sw = new GStringWriter();
			
			sw.WriteObject(tag_name);
			// Deserialize compares this ClassID and loads no fields when it differs, though it
			// still returns a new object.
			sw.WriteField("ClassID", 0x1FC3DF7FCA047507);
			sw.WriteField("MinValue", MinValue);
			sw.WriteField("MaxValue", MaxValue);
			if(LootTable!=null)
			{
				if(LootTable.LootTable_ObjectID != 0)
				{
					sw.WriteField("LootTable.ObjectID", LootTable.LootTable_ObjectID);
				}
				else
				{
					// The hash is written on every occurrence, but the nested object only on the
					// first; Deserialize looks the hash up in the reader's Objects before reading
					// inline.
					sw.WriteField("LootTable.Hash", LootTable.GetHashCode());
					if(!sw.ObjSet.Contains(LootTable.GetHashCode()))
					{
						LootTable.Serialize(sw, "LootTable");
						sw.ObjSet.Add(LootTable.GetHashCode());
					}
				}
			}
			
			sw.WriteEndObject(tag_name);
		}
		
		public static BonusLoot Deserialize(string data, string tag_name, bool isStatic = false)
        {
			if(tag_name=="")
				tag_name = "BonusLoot";
			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject!=null)
				{
					ReadItem obj_read_item = sr.RootObject.ReadObject(tag_name);
					try
					{
						if(obj_read_item!=null && obj_read_item.Fields!=null && obj_read_item.Fields.Count>0)
						{
							BonusLoot obj = new BonusLoot();
							// A ClassID mismatch still returns a fresh object with default values,
							// not null.
							if(obj_read_item.ReadInt64("ClassID")==0x1FC3DF7FCA047507)
								obj.Deserialize(obj_read_item, isStatic);		
							return obj;
						}
					}
					catch(Exception e)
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


		public void Deserialize(ReadItem sr, bool isStatic = false)
        {
			// Reset first, so a missing or unresolved reference leaves LootTable null rather than
			// keeping an earlier value.
			LootTable = null;
			
			if(sr==null)
				return;
			
			int local_id=0;
			long static_id=0;
			ReadItem class_read_item;

			// The static id is read only when isStatic is set, and registered only if no object
			// already holds that id, so the first registration wins.
			if(sr.Exists("StaticObjectID") && isStatic)
			{
				BonusLoot_ObjectID = sr.ReadInt64("StaticObjectID");
				if(BonusLoot_ObjectID!=0 && !ClassCreator.AllStaticObjects.ContainsKey(BonusLoot_ObjectID))
				{
					ClassCreator.AllStaticObjects[BonusLoot_ObjectID] = this;
				}
			}
			
			MinValue = sr.ReadInt32("MinValue");
			MaxValue = sr.ReadInt32("MaxValue");
			
			if(sr.Exists("LootTable.ObjectID"))
			{
				static_id = sr.ReadInt64("LootTable.ObjectID");
				if(static_id!=0 && ClassCreator.StaticObjects.ContainsKey(static_id))
				{
					LootTable = (LootTable)ClassCreator.StaticObjects[static_id];
				}
			}
			else
			{
				if(sr.Exists("LootTable") || sr.Exists("LootTable.Hash"))
				{
					// With no matching hash in the reader, the table is read inline; it is stored
					// under a non-zero hash afterwards so later occurrences of the same hash reuse
					// it.
					local_id = sr.ReadInt32("LootTable.Hash");
					if(local_id!=0 && sr.StringReader.Exists(local_id))
						LootTable = (LootTable)sr.StringReader.Objects[local_id];
					else
					{
						LootTable = new LootTable();
						class_read_item = sr.ReadObject("LootTable");
						LootTable.Deserialize(class_read_item, isStatic);
						if(local_id!=0)
							sr.StringReader.Objects[local_id] = LootTable;
					}
				}
			}
		}
		#endregion
	}
}
