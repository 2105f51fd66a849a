/*
 * Defines a table of loot entries that can roll items and move itself through several storage
 * formats. RollItems asks each Loot entry for items and gathers them in one Inventory. Each format
 * comes in a writer and reader pair: dictionary packing (PackObject/UnPack), plain and
 * field-tagged binary (SerializeBin/SerializeBinVersionSafe with their Deserialize counterparts),
 * a record stream (Save/Load), and a text form (Serialize/Deserialize, LoadMod, InitMod). Every
 * format refers to a Loot entry in one of three ways: by its static object ID when ClassCreator
 * holds it, by a back reference when it was already written, or by writing it inline.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System;
using Newtonsoft.Json.Linq;
using VALSAFEN;
using System.IO;
using System.Xml.Serialization;
using System.IO.Compression;
using UnityEngine;
#pragma warning disable
namespace LogicEngine
{
	public class LootTable:Asset,IPackable,IClonable
	{
		/// <summary>
		/// Raised by the parameterless constructor. UnPack, DeserializeObject and the static
		/// Deserialize all build through that constructor, so handlers see the instance before any
		/// of its fields are filled.
		/// </summary>
		public static Action<LootTable> OnObjectCreated;
		/// <summary>
		/// Pack_Num and Pack_ID record this object's slot in the pack list and the pass that wrote
		/// it. Pack reads them to emit a back reference instead of packing the object a second
		/// time.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;
		/// <summary>
		/// The static object ID that Static_ObjectID returns. Deserialize sets it only when
		/// isStatic is true.
		/// </summary>
		public long LootTable_ObjectID;

#region Properties_Methods

		public override string ToString()
		{
			return VALSAFEN.ExtensionMethods.ElementsToString(Loot) ?? "";
		}

		/// <summary>
		/// A new Inventory collects the items from each Loot entry in list order. Entries whose
		/// roll returns null add nothing.
		/// </summary>
		public List<clItem> RollItems()
		{
			Inventory inventory = new Inventory();
			foreach (Loot loot in Loot)
			{
				List<clItem> items = loot.RollItems();
				if (items != null) inventory.AddItems(items);
			}
			return inventory.Items;
		}

		[JsonIgnore]
		public override string EditorObjectName { get; set; }

		public override long Static_ObjectID
		{
			get { return LootTable_ObjectID; }
		}

		[DisplayName("Loot object")]
		public  List<Loot> Loot = new List<Loot>() { };


		///		<summary>
		///		Конструктор по умолчанию.
		///		</summary>
		public LootTable():  base()
		{
			// The copy constructor chains to base() rather than to this constructor, so clones do
			// not raise this event.
			if (OnObjectCreated != null) OnObjectCreated(this);
		}
		
		public override void GetFieldList(List<object> list,bool goInDeep=false)
		{
			base.GetFieldList(list);
		}
		public override void GetAbilityFieldList(List<object> list,bool goInDeep=false)
		{
			base.GetAbilityFieldList(list,goInDeep);
		}

		///		<summary>
		///		Деструктор.
		///		</summary>
		~LootTable()
		{
		}

		///		<summary>
		///		Копирует поля от одного объекта к другому.
		///		</summary>	
		public void CopyFrom(LootTable obj)
		{
			// Copies only ID and the Loot reference, so afterwards both objects share one list
			// instance. Name and description tags are not copied.
			if (obj==null) return;
			ID=obj.ID;

			Loot = obj.Loot;
		}
	
		///		<summary>
		///		Конструктор класса и возможность присвоить один объект другому.
		///		</summary>
		public LootTable(LootTable obj):  base()
		{
			// A null source leaves the object as the base constructor and the field initialiser
			// set it up, with an empty Loot list. Unlike CopyFrom, the copy gets a fresh ID from
			// Uin.NewUIN.
			if (obj==null) return;
			ID=Uin.NewUIN;
			Name_TagID=obj.Name_TagID;
			Description_TagID=obj.Description_TagID;
			if (obj.Loot!=null)
			{
				Loot=new List<Loot>();								
				for (int i=0;i<obj.Loot.Count;++i)
				{
					if (obj.Loot[i]!=null) 
					{
						// Entries registered as static objects stay shared between the original
						// and the copy. All other entries are deep-copied through the Loot copy
						// constructor. Null slots and a null list carry over, so indexes match the
						// source.
						if  (ClassCreator.StaticObjects.ContainsKey(obj.Loot[i].Static_ObjectID))
						{
							Loot.Add(obj.Loot[i]);
						} else
						{
							Loot.Add(new Loot(obj.Loot[i]));
						}
					}
					else Loot.Add(null); 
				}
			}
			else Loot=null;
		}

		///		<summary>
		///		Удаление ссылок на внешние объекты содержащиеся в данном объекте.
		///		</summary>
		public override void Clear()
		{
			// Empties the list in place rather than replacing it, so any table sharing this list
			// (such as one filled by CopyFrom) sees it emptied too.
			if (Loot!=null)
			{
				Loot.Clear();
			}
			base.Clear();
		}
		#endregion
		#region Cloning
		/// <summary>
		/// Clone, CloneObject and CloneParent all return the same copy-constructor result, typed
		/// for their interfaces.
		/// </summary>
		public LootTable Clone()
		{
			 return new LootTable(this);
		}
		public object CloneObject()
		{
			 return new LootTable(this);
		}
		public Asset CloneParent()
		{
			 return new LootTable(this);
		}
		#endregion
		#region Packing/UnPacking Methods
		/*
        	<summary>
        	Упаковывает данный объект в список пакуемых объектов.
        	</summary>
       		<returns> Возвращает список упакованных объектов, где каждый объект представлен как Словарь(название_поля,значение).
        	В таком виде список может быть передан через сеть или на диск, а затем передан обратно функции UnPackObject для
        	получения исходной структуры объекта. Допустимые типы полей для упаковки: числовые и строковые
        	типы и класс, реализующий интерфейс IPackable. Все прочие поля игнорируются и не сохраняются.
 
        	</returns>
        */	
        public override List<Dictionary<string, object>> PackObject()
        {
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			// The current tick count tags this packing pass. An object whose Pack_ID equals it was
			// already added during this pass.
			long packID = DateTime.Now.Ticks;
			
			this.Pack(packList, packID);
			return packList;
        }

		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			String type = this.GetType().Name;
			// A registered static object is packed as "LootTable#<static id>" and adds no record.
			// UnPack tells such IDs apart from list indexes by their upper 32 bits.
			if (Static_ObjectID!=0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			{
				return type+"#"+Static_ObjectID;
			}
			// A repeat visit in the same pass returns a reference to the earlier record. This
			// stops shared or cyclic graphs from being duplicated or looping forever.
			if (Pack_ID == packID) return type +"#"+Pack_Num;
			Dictionary<string, object> obj = new Dictionary<string, object>();
			// The record is added and Pack_ID/Pack_Num are stamped before the fields are packed. A
			// cycle that leads back here therefore hits the repeat check above.
			int numObject = Global.AddItem(packList, obj);
			Pack_ID=packID;
			Pack_Num=numObject;
			
			obj["Pack_Num"] = numObject;
			obj["ID"] = ID.ToString();
			// The presence checks look at Name and Description, but the stored values are the tag
			// IDs. UnPack reads them back into Name_TagID and Description_TagID.
			if (Name != null) 	obj["Name"] 	= Name_TagID.ToString();
			if (Description != null) 	obj["Description"] 	= Description_TagID.ToString();
			
			if (Loot!= null)
			{	
				List<object> objListLoot = new List<object>();
		
        		foreach (Loot item in Loot)
            	{
					objListLoot.Add(item.Pack(packList, packID));
				}
				obj["Loot"] = objListLoot;
			}
			return type + "#" + numObject;
		}
        /*
        	<summary>
        	Вызывает для каждого поля упакованного объекта метод UnPack объекта данного класса.
        	</summary>
        	<param name="data">Упакованные данные полученные вызовом метода PackObject.</param>
        	<returns> 
        	Возвращается объект, полученный путем распаковки списка объектов data посредством вызова метода data[0].UnPack(data).
        	Обычно этот метод вызывается с объектом интерфейса IPackable, при этом объект может реализовывать этот метод как 
        	статический и не использовать object data, чтобы получить из него свои поля.
        	</returns>

        */	

        public static LootTable UnPackObject(List<Dictionary<string, object>> packList)
        {
        	// Unpacking always starts at record 0, which PackObject fills with the root. The fresh
        	// map caches objects by record index for this one call.
        	if (packList != null  && packList.Count>0 && packList[0] !=null)
			{
				Dictionary<int,object> otherObjList = new Dictionary<int, object>();
				return (LootTable)UnPack(packList,0,otherObjList);
			}
			return null;
       	}
       
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int,object> objList)
		{
			// A value with any of its upper 32 bits set is taken as a static object ID, and
			// anything else as a record index. For example, 0x100000005 >> 32 is 1, so it is
			// looked up in StaticObjects, while 3 reads packList[3]. An ID that is not found, or
			// an out-of-range index, yields null.
			if ((id>>32)!=0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
				{
					return ClassCreator.StaticObjects[id];
				}
			} else
			{
				int index =(int) id;
				
				object readList = null;
				if (objList.TryGetValue(index,out readList)) return readList;
				if (index < packList.Count)
				{
					Dictionary<string, object> obj =packList[index];
					
					LootTable classObj = new LootTable();
					// The object is cached under its index before its fields are read, so a nested
					// reference back to this record gets this same instance.
					objList[index]=classObj;
			
					if(obj.TryGetValue("Pack_Num",out readList))
						classObj.Pack_Num = (Int32)Convert.ToInt32(readList);
					if(obj.TryGetValue("ID",out readList))
						classObj.ID = (long)Convert.ToInt64(readList);
					if(obj.TryGetValue("Name",out readList))
						classObj.Name_TagID = (long)Convert.ToInt64(readList);
					if(obj.TryGetValue("Description",out readList))
						classObj.Description_TagID = (long)Convert.ToInt64(readList);
					if(obj.TryGetValue("Loot",out readList))
					{
						// Each element is whatever Pack produced for a Loot entry;
						// ClassCreator.UnPack turns it back into an object using the same record
						// cache.
						List<object> objList1 = (List<object>)readList;
						classObj.Loot = new List<Loot>(objList1.Count);

						foreach (object item in objList1)
						{
							classObj.Loot.Add((Loot)ClassCreator.UnPack(item, packList, objList));
						}
					}		
					return classObj;
				}
			}
			return null;
		}
#endregion
		#region BinSerialization
		public override void SerializeToBinFile(string fileName)
		{
			// Writes SerializeBin's raw bytes. The Zip variants pass the same bytes through
			// CompressData.
			File.WriteAllBytes(fileName,SerializeBin());
		}
		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName,SerializeBin().CompressData());
		}
		public override byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				// SerializeBin returns raw bytes and SerializeBinZip returns compressed bytes.
				// DeserializeBin reads raw bytes and DeserializeBinZip decompresses.
				return  bw.ToArray();

			}

		}
		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return  bw.ToArray().CompressData();

			}

		}
		public override void SerializeBin(GBufferWriter bw)
		{
			// Layout: type name, ID, Name_TagID and Description_TagID, then the Loot count, or -1
			// when the list is null. DeserializeBin starts at ID, so whoever reads the type name
			// to pick the class has already consumed it, as the nested Loot path below does.
			bw.Write("LootTable");
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			if (Loot!=null)
			{
				bw.Write(Loot.Count);
				for (int i=0;i< Loot.Count ;++i)
{
					if (Loot[i]!= null)
						{
						// Each entry is a tag: -2 followed by an int64 static ID, -1 for null, or
						// the entry's HashID.
						if (Loot[i].Static_ObjectID!=0) 
							{
								bw.Write(-2);
								bw.Write(Loot[i].Static_ObjectID);
								
							} else
							{
								int hashIndex = Loot[i].HashID;
								bw.Write(hashIndex);
								// The body follows the HashID only the first time the writer sees
								// that hash. Later occurrences are the HashID alone, and the
								// reader resolves them from its read-object table.
								if (!bw.ContainSavedObject(hashIndex))
								{	
									bw.AddToSaveObject(hashIndex);
									Loot[i].SerializeBin(bw);
								}
							}
						} else bw.Write(-1);   
				}
			} else
			{
				// -1 in place of the count marks a null list. An empty list writes 0 instead, so
				// the two stay distinct on reading.
				bw.Write(-1);
			}
		}

		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName,SerializeBinVersionSafe());
		}

		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName,SerializeBinVersionSafe().CompressData());
		}
		public override byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return  bw.ToArray();
			}

		}
		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return  bw.ToArray().CompressData();
			}

		}
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("LootTable");
			// The number of field blocks that follow. DeserializeBinVersionSafe reads this count
			// and calls DeserializeFieldVersionSafe that many times, so it must stay equal to the
			// number of blocks written below.
			bw.Write(4);
			
		bw.Write(Utils.GetHash(0x357fa9a67f0609f1,8));
		bw.Write(Utils.GetHash("ID","long"));
			// Writes a placeholder, writes the value, then seeks back and overwrites the
			// placeholder with the position just past the value. A reader that does not know the
			// field jumps straight to that stored position.
			int posit = bw.Position;
			bw.Write(posit);
			bw.Write(ID);
			int nextpos = bw.Position;
			bw.Position = posit;
			bw.Write(nextpos);
			bw.Position = nextpos;
			
		bw.Write(Utils.GetHash(0x6f7fa9a2b20607d9,8));
		bw.Write(Utils.GetHash("Name","long"));
			posit = bw.Position;
			bw.Write(posit);
			bw.Write(Name_TagID);
			nextpos = bw.Position;
			bw.Position = posit;
			bw.Write(nextpos);
			bw.Position = nextpos;
			
		bw.Write(Utils.GetHash(0x17976768e706b668,8));
		bw.Write(Utils.GetHash("Description","long"));
			posit = bw.Position;
			bw.Write(posit);
			bw.Write(Description_TagID);
			nextpos = bw.Position;
			bw.Position = posit;
			bw.Write(nextpos);
			bw.Position = nextpos;
			
		// The Loot block uses the same tag scheme as SerializeBin, but nested entries are written
		// in this field-tagged form. Its end position is patched only after all entries are
		// written.
		bw.Write(Utils.GetHash(0x279a31eeb2072c37,0x359a2db0d10711da));
		bw.Write(Utils.GetHash("Loot","List<Loot>"));
			posit = bw.Position;
			bw.Write(posit);
			if (Loot!=null)
			{
				bw.Write(Loot.Count);
				for (int i=0;i< Loot.Count ;++i)
{
					if (Loot[i]!= null)
						{
						if (Loot[i].Static_ObjectID!=0) 
							{
								bw.Write(-2);
								bw.Write(Loot[i].Static_ObjectID);
								
							} else
							{
								int hashIndex = Loot[i].HashID;
								bw.Write(hashIndex);
								if (!bw.ContainSavedObject(hashIndex))
								{	
									bw.AddToSaveObject(hashIndex);
									Loot[i].SerializeBinVersionSafe(bw);
								}
							}
						} else bw.Write(-1);   
				}
			} else
			{
				bw.Write(-1);
			}
			nextpos = bw.Position;
			bw.Position = posit;
			bw.Write(nextpos);
			bw.Position = nextpos;
		}
#endregion
		#region BinUnserialization
		public override void DeserializeFromBinFile(string fileName)
		{
			// A missing file is ignored and the object is left unchanged. The same holds for every
			// file-based loader here.
			if (File.Exists(fileName)) DeserializeBin(File.ReadAllBytes(fileName));
		}
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName)) DeserializeBin(File.ReadAllBytes(fileName).DecompressData());
		}
		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data,0))
			{
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data.DecompressData(),0))
			{
				DeserializeBin(br);
			}
		}
		public override void DeserializeBin(GBufferReader br)
		{
			// Reads fields in the order SerializeBin writes them and expects the type name to be
			// already consumed. Existing list contents are replaced, not merged.
			int index=0;
			int count=0;
			ID = br.ReadInt64();

			Name_TagID = br.ReadInt64();

			Description_TagID = br.ReadInt64();

			count= br.ReadInt32();
			// A null list ends reading here, because nothing follows the -1 marker.
			if (count ==-1) 
			{
				Loot = null;
				return ;
			}
			Loot = new List<Loot>();
			for (int i =0;i<count;++i)
			{
				index = br.ReadInt32();
				if (index ==-1) Loot.Add(null); else
				if (index ==-2) 
				{
				long indexFC = br.ReadInt64();
				// A static ID of zero, or one not registered, still fills its slot with null, so
				// positions stay aligned with the written list.
				if (indexFC!=0 && ClassCreator.StaticObjects.ContainsKey(indexFC))
				{
				   Loot.Add((Loot)ClassCreator.StaticObjects[indexFC]); 
				} else
				{
					Loot.Add(null);
				}
				} else 
				if (br.ContainReadObject(index))
				{
					Loot.Add((Loot)br.GetReadObject(index));
				} else
				{
					// An unseen hash is followed by the type name and body. ClassCreator.Create
					// builds the concrete type, and a name that does not resolve to a Loot leaves
					// a null slot.
					Loot readObj =  ClassCreator.Create(br.ReadString()) as Loot;
					if (readObj != null)
					{
					// Registered before its body is read, so references to the same hash inside
					// that body resolve to this instance.
					br.AddToReadObject(index,readObj);
					// Nested Loot entries are read in the plain binary format, matching the way
					// SerializeBin writes them.
					readObj.DeserializeBin(br);
					}	
					Loot.Add(readObj);
				}
			}

		}

		public static LootTable DeserializeObject(byte[] data)
		{
			
			using (GBufferReader br = new GBufferReader(data,0))
			{
				return DeserializeObject(br);
			}
		}
		public static LootTable DeserializeObject(GBufferReader br)
		{
			// Both DeserializeObject overloads start from a default-constructed table, so
			// OnObjectCreated fires before any data is read.
			LootTable  obj = new LootTable();
			obj.DeserializeBin(br);
			return obj;
		}
		delegate void DReadLootTableField(GBufferReader br, LootTable obj);

		/// <summary>
		/// Maps field keys to readers for the field-tagged binary format. It is filled once by the
		/// static constructor.
		/// </summary>
		static Dictionary<String,DReadLootTableField> ReadField = new Dictionary<string, DReadLootTableField>();
		static LootTable()
		{
			// Each reader is registered under two keys, matching the two strings written before
			// each field block: the numeric hash form and the name-and-type form.
			ReadField[Utils.GetHash("ID","long")]=ReadField[Utils.GetHash(0x357fa9a67f0609f1,8)]=(br,obj)=>{obj.ID = br.ReadInt64();};

			ReadField[Utils.GetHash("Name","long")]=ReadField[Utils.GetHash(0x6f7fa9a2b20607d9,8)]=(br,obj)=>{obj.Name_TagID = br.ReadInt64();};

			ReadField[Utils.GetHash("Description","long")]=ReadField[Utils.GetHash(0x17976768e706b668,8)]=(br,obj)=>{obj.Description_TagID = br.ReadInt64();};

			
			// Mirrors the Loot part of DeserializeBin, including the -1, -2 and hash tags, but
			// nested entries are read in the field-tagged form.
			ReadField[Utils.GetHash("Loot","List<Loot>")]=ReadField[Utils.GetHash(0x279a31eeb2072c37,0x359a2db0d10711da)]=(br,obj)=>{
			int index=0;
			int count=0;

			count= br.ReadInt32();
			if (count ==-1) 
			{
				obj.Loot = null;
				return ;
			}
			obj.Loot = new List<Loot>();
			for (int i =0;i<count;++i)
			{
				index = br.ReadInt32();
				if (index ==-1) obj.Loot.Add(null); else
				if (index ==-2) 
				{
				long indexFC = br.ReadInt64();
				if (indexFC!=0 && ClassCreator.StaticObjects.ContainsKey(indexFC))
				{
				   obj.Loot.Add((Loot)ClassCreator.StaticObjects[indexFC]); 
				} else
				{
					obj.Loot.Add(null);
				}
				} else 
				if (br.ContainReadObject(index))
				{
					obj.Loot.Add((Loot)br.GetReadObject(index));
				} else
				{
					Loot readObj =  ClassCreator.Create(br.ReadString()) as Loot;
					if (readObj != null)
					{
					br.AddToReadObject(index,readObj);
					readObj.DeserializeBinVersionSafe(br);
					}	
					obj.Loot.Add(readObj);
				}
			}
			};
		}
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool retValue = true;
			try
			{
			// The field count written by SerializeBinVersionSafe, which is 4 for this class.
			int len = br.ReadInt32();
			for (int i=0;i<len;i++)
			{
				DeserializeFieldVersionSafe(br);
			}
			} catch (Exception e)
			{
				// Any failure is logged through Error.AddError and reported as false. Fields read
				// before the failure keep their new values.
				retValue = false;
				Error.AddError(e.Message);
			}
			return retValue;
		}
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// Each block begins with two keys and the end position. A known key lets its reader
			// consume the value exactly, so the position is not used.
			String fieldName = br.ReadString();
			String hashFieldName = br.ReadString();
			Int32 posit = br.ReadInt32();
			if (ReadField.ContainsKey(fieldName))
			{
				ReadField[fieldName](br,this);
				return;
			} else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID LootTable."+hashFieldName+" not found. Try load by hashName...");
				if (ReadField.ContainsKey(hashFieldName))
				{
					ReadField[hashFieldName](br,this);
					return;
				} else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName LootTable."+hashFieldName+" not found. Goto next field.");
				}
			}
			
			// Example: an unknown field misses both lookups, logs two errors, and the reader then
			// jumps to the end position patched in by the writer, which is the start of the next
			// block.
			br.Position = posit;
		}
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName)) DeserializeBinVersionSafe(File.ReadAllBytes(fileName).DecompressData());
		}
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName)) DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data,0))
			{
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data.DecompressData(),0))
			{
				DeserializeBinVersionSafe(br);
			}
		}

		public static LootTable DeserializeObjectVersionSafe(byte[] data)
		{
			
			using (GBufferReader br = new GBufferReader(data,0))
			{
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static LootTable DeserializeObjectVersionSafe(GBufferReader br)
		{
			LootTable  obj = new LootTable();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
#endregion
		#region Save/load
		public override  void CalcMaxSize(ProgressCalc pc)
		{
			// Counts progress steps in step with the records Save writes. There is one step for
			// the object header and one for each non-zero scalar. The Loot list adds two steps
			// (its header and Count), one step for each static, repeated or null entry, and the
			// full count of any new entry. Another step covers the list end, and a final one
			// covers the object end.
			pc.MaxValue++;
			if (ID != 0) pc.IncMax(1);
			if (Name_TagID != 0) pc.IncMax(1);
			if (Description_TagID != 0) pc.IncMax(1);
			if (Loot != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);				
				for (int i=0;i< Loot.Count ;++i)
				{
					if (Loot[i] != null) 
					{
						// Repeats are detected by GetHashCode in pc.ObjSet, the same key Save
						// checks in fs.ObjSet, so both walks treat the same entries as new.
						if (Loot[i].Loot_ObjectID!=0) pc.IncMax(1); else
						if (!pc.ObjSet.Contains(Loot[i].GetHashCode()))
						{
							pc.ObjSet.Add(Loot[i].GetHashCode());
							Loot[i].CalcMaxSize(pc);
						} else pc.IncMax(1);
					} else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			pc.MaxValue++;
		}
		///		<summary>
		///		Сохраняет объект в файл fileName.
		///		</summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
		    // The progress total is computed before writing so the saver can report against it.
		    // Save buffers everything in memory and writes the file at the end, while SaveStr
		    // passes the file name to the saver.
		    if (prg!=null) CalcMaxSize(prg);
		    byte[] bytes=null;
			using (FileStringSaver savestream = new FileStringSaver(prg))
			{
				// The root passes a class ID as objID, so its header carries class information.
				// Nested Loot entries are saved with an empty objID and get the plain header.
				Save(savestream,"LootTable","2D9A31EAE50727D2",((uint)GetHashCode()).ToString());
				bytes = savestream.ToArray();
			}
			File.WriteAllBytes(fileName,bytes);
		}
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg!=null) CalcMaxSize(prg);
			using (FileStringSaver savestream = new FileStringSaver(fileName,prg))
			{
				Save(savestream,"LootTable","2D9A31EAE50727D2",((uint)GetHashCode()).ToString());
			}
		}
		public override void Save(FileStringSaver fs,string objName,string objID,string objHash,string key="")
		{
			// An empty objID produces a header with only name, key and hash.
			if (objID!="")
			{
				fs.Write(new FSItem('O'){Name=objName, FieldType="Class",ClassID="2D9A31EAE50727D2",FieldID=objID,KeyValue=key,Hash=objHash});
			} else
			{
				fs.Write(new FSItem('O'){Name=objName,KeyValue=key,Hash=objHash});
			}
			if (ID != 0) fs.Write(new FSItem('P'){Name="ID", FieldType="Long",FieldID="357FA9A67F0609F1",Value=ID.ToString()});
			if (Name_TagID != 0) fs.Write(new FSItem('P'){Name="Name", FieldType="Long",FieldID="6F7FA9A2B20607D9",Value=Name_TagID.ToString()});
			if (Description_TagID != 0) fs.Write(new FSItem('P'){Name="Description", FieldType="Long",FieldID="17976768E706B668",Value=Description_TagID.ToString()});
			if (Loot != null)
			{
				// The list header is followed by a Count record, one record per slot, and an 'E'
				// record with the list's FieldID.
				fs.Write(new FSItem('O'){Name="Loot",FieldID="279A31EEB2072C37",ListType="List",FieldType="Class",ClassID="359A2DB0D10711DA",Hash=((uint)Loot.GetHashCode()).ToString()});
				fs.Write(new FSItem('P'){Name="Count", FieldType="Int",Value=Loot.Count.ToString()});
				for (int i=0;i< Loot.Count ;++i)
				{
					if (Loot[i] != null) 
					{
						// Static entries are written as a StaticID reference. New entries are
						// written inline and remembered by hash. Repeats become a Hash-only 'P'
						// record, and nulls become Value "null", so every slot produces exactly
						// one top-level record.
						if (Loot[i].Loot_ObjectID!=0) fs.Write(new FSItem('P'){Name="Loot["+i+"]",StaticID=Loot[i].Loot_ObjectID.ToString()}); else
						if (!fs.ObjSet.Contains(Loot[i].GetHashCode()))
						{
							fs.ObjSet.Add(Loot[i].GetHashCode());
							Loot[i].Save(fs,"Loot["+i+"]","",((uint)Loot[i].GetHashCode()).ToString()); 
						}
						else fs.Write(new FSItem('P'){Name="Loot["+i+"]",Hash=((uint)Loot[i].GetHashCode()).ToString()});
					} else fs.Write(new FSItem('P'){Name="Loot["+i+"]",Value="null"});
				}
				fs.Write(new FSItem('E'){Name="Loot",FieldID="279A31EEB2072C37"});
			}
			fs.Write(new FSItem('E'){Name=objName,FieldID=objID});
		}
		///		<summary>
		///		Загружает объект из файла fileName.
		///		</summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName)) 
			{
				using (FileStringLoader loadsteam = new FileStringLoader(File.ReadAllBytes(fileName),prg))
				{
					Load(loadsteam);
				}
			}
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName)) 
			{
				using (FileStringLoader loadsteam = new FileStringLoader(fileName,prg))
				{
					Load(loadsteam);
				}
			}
		}
		public override void Load(FileStringLoader sr)
		{
			// Reads records until the first end record at this level and dispatches on FieldID.
			// Unknown FieldIDs are skipped one record at a time.
			while (!sr.EndFile)
			{
				FSItem fsItem = sr.Read();
				if (fsItem.Mode == 'E') return;  
				switch(fsItem.FieldID)
				{
				case("357FA9A67F0609F1"):
					FSItem fr357fa9a67f0609f1=fsItem;
					if (fsItem.FieldType=="Long")
					{
						// The Mode test here can only pass for an 'E' record, so for a 'P' record
						// with type Long the value is simply parsed with AsLong.
						if (fr357fa9a67f0609f1.Mode=='E' && ((fr357fa9a67f0609f1.Mode == 'E') && (fr357fa9a67f0609f1.FieldID == "357FA9A67F0609F1"))) continue;ID=fr357fa9a67f0609f1.AsLong();; 
						break;
					}

					// This guard and the one inside the loop reduce to "Mode is 'E' and FieldID
					// matches". A field with an unexpected type is skipped up to its own end
					// record.
					if (fr357fa9a67f0609f1.Mode=='E' && ((fr357fa9a67f0609f1.Mode != 'E') || ((fr357fa9a67f0609f1.Mode == 'E') && (fr357fa9a67f0609f1.FieldID == "357FA9A67F0609F1")))) break;
					do
					{
						fr357fa9a67f0609f1 = sr.Read();
						if (fr357fa9a67f0609f1.Mode=='E' && ((fr357fa9a67f0609f1.Mode != 'E') || ((fr357fa9a67f0609f1.Mode == 'E') && (fr357fa9a67f0609f1.FieldID == "357FA9A67F0609F1")))) break;
					} while (!sr.EndFile);

					break;
				case("6F7FA9A2B20607D9"):
					FSItem fr6f7fa9a2b20607d9=fsItem;
					if (fsItem.FieldType=="Long")
					{
						if (fr6f7fa9a2b20607d9.Mode=='E' && ((fr6f7fa9a2b20607d9.Mode == 'E') && (fr6f7fa9a2b20607d9.FieldID == "6F7FA9A2B20607D9"))) continue;Name_TagID=fr6f7fa9a2b20607d9.AsLong();; 
						break;
					}

					if (fr6f7fa9a2b20607d9.Mode=='E' && ((fr6f7fa9a2b20607d9.Mode != 'E') || ((fr6f7fa9a2b20607d9.Mode == 'E') && (fr6f7fa9a2b20607d9.FieldID == "6F7FA9A2B20607D9")))) break;
					do
					{
						fr6f7fa9a2b20607d9 = sr.Read();
						if (fr6f7fa9a2b20607d9.Mode=='E' && ((fr6f7fa9a2b20607d9.Mode != 'E') || ((fr6f7fa9a2b20607d9.Mode == 'E') && (fr6f7fa9a2b20607d9.FieldID == "6F7FA9A2B20607D9")))) break;
					} while (!sr.EndFile);

					break;
				case("17976768E706B668"):
					FSItem fr17976768e706b668=fsItem;
					if (fsItem.FieldType=="Long")
					{
						if (fr17976768e706b668.Mode=='E' && ((fr17976768e706b668.Mode == 'E') && (fr17976768e706b668.FieldID == "17976768E706B668"))) continue;Description_TagID=fr17976768e706b668.AsLong();; 
						break;
					}

					if (fr17976768e706b668.Mode=='E' && ((fr17976768e706b668.Mode != 'E') || ((fr17976768e706b668.Mode == 'E') && (fr17976768e706b668.FieldID == "17976768E706B668")))) break;
					do
					{
						fr17976768e706b668 = sr.Read();
						if (fr17976768e706b668.Mode=='E' && ((fr17976768e706b668.Mode != 'E') || ((fr17976768e706b668.Mode == 'E') && (fr17976768e706b668.FieldID == "17976768E706B668")))) break;
					} while (!sr.EndFile);

					break;
				case("279A31EEB2072C37"):
					FSItem fr279a31eeb2072c37=fsItem;
					// The list is read only when the header matches the type Save writes. A
					// mismatch falls through to the skip loop below.
					if (fsItem.ListType=="List" && fsItem.FieldType=="Class" && fsItem.ClassID=="359A2DB0D10711DA")
					{fr279a31eeb2072c37=sr.Read();
					int count = 0;
						Int32.TryParse(fr279a31eeb2072c37.Value,out count);
						// Pre-sized with count null slots, so entries that are unresolved or
						// marked "null" stay null at their index. A Count that fails to parse
						// gives an empty list.
						Loot = new List<Loot>((new Loot[count]));
					int index =0;
						while (index < count)
						{
							fr279a31eeb2072c37=sr.Read();
							if (fr279a31eeb2072c37.Mode == 'E' && fr279a31eeb2072c37.FieldID == "279A31EEB2072C37") break;
							// Загрузка коллекции ссылочных объектов
							long ObjectsIndex279A31EEB2072C37=0;
							uint ObjectsHash279A31EEB2072C37=0;
							Loot LootItem279a31eeb2072c37=null;
							// Resolution order: a registered StaticID first, then a hash already
							// in sr.Objects, and otherwise a new Loot when the record is not 'P'.
							if (!String.IsNullOrEmpty(fr279a31eeb2072c37.StaticID) && fr279a31eeb2072c37.StaticID!="0") Int64.TryParse(fr279a31eeb2072c37.StaticID, out ObjectsIndex279A31EEB2072C37);
							// Если есть статический объект, то берем его
							if (ObjectsIndex279A31EEB2072C37 !=0 && ClassCreator.StaticObjects.ContainsKey(ObjectsIndex279A31EEB2072C37))	LootItem279a31eeb2072c37 = (Loot)ClassCreator.StaticObjects[ObjectsIndex279A31EEB2072C37]; else
							{	
								if (!String.IsNullOrEmpty(fr279a31eeb2072c37.Hash) && fr279a31eeb2072c37.Hash!="0") UInt32.TryParse(fr279a31eeb2072c37.Hash,out ObjectsHash279A31EEB2072C37);
								// A hash seen earlier in this load returns the same instance, so
								// shared entries stay shared after loading.
								if (ObjectsHash279A31EEB2072C37 != 0 && sr.Exists(ObjectsHash279A31EEB2072C37))
								{
									LootItem279a31eeb2072c37 = ((Loot)sr.Objects[ObjectsHash279A31EEB2072C37]);
								} else
								if (fr279a31eeb2072c37.Mode !='P')
								{
									// A non-'P' record opens an inline object. It is cached by
									// hash before its Load runs, so references inside it resolve
									// to this instance.
									LootItem279a31eeb2072c37 = new Loot();
									if (ObjectsHash279A31EEB2072C37 != 0)
										sr.Objects[ObjectsHash279A31EEB2072C37] = LootItem279a31eeb2072c37;

									LootItem279a31eeb2072c37.Load(sr);
								}
								
							}
							Loot[index] = LootItem279a31eeb2072c37;
							index++;
						}
					}
					// If the loop did not end on the list's own end record, the remaining records
					// up to it are skipped, so the outer loop resumes after the list.
					if (fr279a31eeb2072c37.Mode!='E' || (fr279a31eeb2072c37.Mode == 'E' && fr279a31eeb2072c37.FieldID != "279A31EEB2072C37"))
					do {
						// Пропускаем лишние записи если они есть
						fr279a31eeb2072c37=sr.Read();
						if (fr279a31eeb2072c37.Mode == 'E' && fr279a31eeb2072c37.FieldID == "279A31EEB2072C37") 
						break;
					} while (!sr.EndFile);

					break;
				}
			}
		}
#endregion
#region Mod_Load
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data)) 
			{
				if (sr.RootObject!=null)
				{
					// Applies a "LootTable" object from text as a modification. The root object is
					// freed in finally whether or not applying succeeds.
					ReadItem obj = sr.RootObject.ReadObject("LootTable");
					try{		
					if (obj != null && obj.Fields != null && obj.Fields.Count>0)
					{
						LoadMod(obj);
					}} catch (Exception e) {	throw e;	} finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}
		public override void LoadMod(ReadItem sr)
		{
			if (sr==null) return ;
			
			ReadItem arr = null;
				// Only keys present in the data overwrite their fields. Absent keys keep their
				// current values.
				if (sr.Exists("ID")) 	ID = sr.ReadInt64("ID");
				if (sr.Exists("Name")) 	Name_TagID = sr.ReadInt64("Name");
				if (sr.Exists("Description")) 	Description_TagID = sr.ReadInt64("Description");
				arr = sr.ReadObject("Loot");
				if (arr != null)
				{
				foreach (var loot in arr.Fields)
					{
						long StaticObjectID=0;
						if (loot.Value.Exists("StaticObjectID")) StaticObjectID = loot.Value.ReadInt64("StaticObjectID");
	
						// Entries without a non-zero StaticObjectID are ignored. A matching entry
						// is found by Static_ObjectID among the current list and has the mod
						// applied in place.
						if (StaticObjectID != 0)
						{
						Loot obj_loot = null;
						foreach (var obj in Loot)
						if (obj.Static_ObjectID == StaticObjectID )
						{
							obj_loot = obj;
							break;
						}	
						if (obj_loot != null)
						{
							obj_loot.LoadMod(loot.Value);
						} else 
						if (sr.Exists("Loot"))
						{
						// With no match, a new Loot is loaded from the entry and appended. It is
						// then registered in both StaticObjects and AllStaticObjects under that
						// ID, replacing any object already stored there.
						obj_loot = new Loot();
						obj_loot.LoadMod(loot.Value);
						Loot.Add(obj_loot);
							if (loot.Value.Exists("StaticObjectID"))
							{
						 			obj_loot.Loot_ObjectID = loot.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects [obj_loot.Loot_ObjectID] = obj_loot;
									ClassCreator.AllStaticObjects [obj_loot.Loot_ObjectID] = obj_loot;
							} 
						}
						}
					}	
					
				}
		}
		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data)) 
			{
				if (sr.RootObject!=null)
				{
					ReadItem obj = sr.RootObject.ReadObject("LootTable");
					try{		
					if (obj != null && obj.Fields != null && obj.Fields.Count>0)
					{
						InitMod(obj);
					}} catch (Exception e) {	throw e;	} finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Like LoadMod, but it only updates existing Loot entries matched by StaticObjectID. It
		/// never adds entries and never touches ID, Name or Description.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr==null) return ;
			
			ReadItem arr = null;
				arr = sr.ReadObject("Loot");
				if (arr != null)
				{
				foreach (var loot in arr.Fields)
					{
						long StaticObjectID=0;
						if (loot.Value.Exists("StaticObjectID")) StaticObjectID = loot.Value.ReadInt64("StaticObjectID");
	
						if (StaticObjectID != 0)
						{
						Loot obj_loot = null;
						foreach (var obj in Loot)
						if (obj.Static_ObjectID == StaticObjectID )
						{
							obj_loot = obj;
							break;
						}	
						if (obj_loot != null)
						{
							obj_loot.InitMod(loot.Value);
						} 
						}
					}	
					
				}
		}
#endregion
		#region TXTSerialization
		public override String Serialize(string tag_name)
		{
			// An empty tag name falls back to "LootTable", the same default the static Deserialize
			// uses.
			if (tag_name=="") tag_name="LootTable";
			using (GStringWriter writer=new GStringWriter())
			{
				Serialize(writer, tag_name);
				return writer.ToString();
			}
		}

		public override void Serialize(GStringWriter sw, String tag_name)
		{
			if (tag_name=="") tag_name="LootTable";
			if (sw==null) sw=new GStringWriter();
			sw.WriteObject(tag_name);
			// This ClassID value is the one the static Deserialize compares before filling a new
			// table.
			sw.WriteField("ClassID",3285993763054757842);
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			if (Loot != null)
			{
				sw.WriteObject("Loot");
				sw.WriteField("Count", Loot.Count);
				for (int i=0;i< Loot.Count ;++i)
				{
					if (Loot[i] != null) 
					{
						// Static entries are written only as an ObjectID field. Null entries write
						// nothing, but Count still includes them, so Deserialize leaves those
						// slots null.
						if (Loot[i].Loot_ObjectID!=0) 
						{
							sw.WriteField("Loot["+i+"].ObjectID",Loot[i].Loot_ObjectID);							
						} else
						{
							// The Hash field is written every time, but the object body is written
							// only the first time that hash appears in sw.ObjSet.
							sw.WriteField("Loot["+i+"].Hash",Loot[i].GetHashCode());
							if (!sw.ObjSet.Contains(Loot[i].GetHashCode()))
							{
								Loot[i].Serialize(sw,"Loot["+i+"]"); sw.ObjSet.Add(Loot[i].GetHashCode());
							}
						}
							
					}
				}
				sw.WriteEndObject("Loot");
			}
			sw.WriteEndObject(tag_name);
		}  // end of Serialize

		static public LootTable Deserialize(string data, string tag_name, bool isStatic=false)
		{
			if (tag_name=="") tag_name="LootTable";
			using (GStringReader sr = new GStringReader(data)) 
			if (sr.RootObject!=null)
			{
				ReadItem obj = sr.RootObject.ReadObject(tag_name);
				try{		
				if (obj != null && obj.Fields != null && obj.Fields.Count>0)
				{	
					LootTable loottableCl = new LootTable();
					// A ClassID mismatch still returns a new, unfilled LootTable. Null is returned
					// only when the tag is missing or has no fields.
					if (obj.ReadInt64("ClassID") == 3285993763054757842) loottableCl.Deserialize(obj,isStatic);
					return loottableCl;
				}} catch (Exception e) {	throw e;	} finally
				{
					sr.RootObject.Free();
				}
			}
			return null;
		}

		// Deserialize object
		public override void Deserialize(ReadItem sr, bool isStatic=false)
		{
			// The list is reset first, so a null reader leaves an empty list rather than the
			// previous contents.
			Loot = new List<Loot>();
			if (sr != null)
			{
			
						int index =0;
						long StaticObjectID=0;
						ReadItem arr = null;
				// The static ID is read only when isStatic is true. It is registered in
				// AllStaticObjects only if no object holds that ID yet, so the first registration
				// is kept.
				if (sr.Exists("StaticObjectID") & isStatic) 	{ LootTable_ObjectID = sr.ReadInt64("StaticObjectID"); if (LootTable_ObjectID!=0 && !ClassCreator.AllStaticObjects.ContainsKey (LootTable_ObjectID)) ClassCreator.AllStaticObjects[LootTable_ObjectID]=this;  } 
				ID = sr.ReadInt64("ID");
				Name_TagID = sr.ReadInt64("Name");
				Description_TagID = sr.ReadInt64("Description");
				arr = sr.ReadObject("Loot");
				if (arr != null)
				{
					int count = arr.ReadInt32("Count");
					// Pre-sized with count null slots, indexed the way Serialize numbered them. A
					// static ID that is not registered leaves its slot null.
					Loot = new List<Loot>((new Loot[count]));
					for (int i=0;i<count; ++i)
					{
						 if (arr.Exists("Loot["+i+"].ObjectID"))
						 {
							StaticObjectID = arr.ReadInt64("Loot["+i+"].ObjectID");
							if (StaticObjectID !=0) 	
							if (ClassCreator.StaticObjects.ContainsKey(StaticObjectID))	Loot[i] = (Loot)ClassCreator.StaticObjects[StaticObjectID];
						 } else
						 if (arr.Exists("Loot["+i+"]") || arr.Exists("Loot["+i+"].Hash"))
						 {
							// A hash already known to the string reader reuses that object.
							// Otherwise the entry is built from its inline block and cached under
							// the hash once filled, so later slots with the same hash share it.
							index = arr.ReadInt32("Loot["+i+"].Hash");
							if (index !=0 && arr.StringReader.Exists(index))	Loot[i] = (Loot)arr.StringReader.Objects[index];
							else
							{
								Loot[i] = new Loot();
								ReadItem readitem = arr.ReadObject("Loot["+i+"]");
								Loot[i].Deserialize(readitem,isStatic);
								if (index!=0) arr.StringReader.Objects[index] = Loot[i];
							}
						 }
					}
				}

			}
		}  // end of Deserialize
#endregion
	}
}
