using System;
using System.IO;
using System.Collections.Generic;
using System.Threading;



namespace  LogicEngine
{
	public class clColorType : IPackable, IClonable
	{
		public static Action<clColorType> OnObjectCreated = null;	
		public int Pack_Num;
		public long Pack_ID;
		public clColorType PrototypeObject;
		public long clColorType_ObjectID;
		public string EditorObjectName { get; set; }
		public long Static_ObjectID
		{  
			get
			{
				return clColorType_ObjectID;
			
			}
		}	
		public DateTime Name = DateTime.MinValue;
		
		private delegate void DReadclColorTypeField(GBufferReader br, clColorType  obj); //not change - some version of loader
		private static Dictionary<string, DReadclColorTypeField> ReadField = new Dictionary<string, DReadclColorTypeField>(); 	
		static clColorType()
		{

            ReadField[Utils.GetHash("Name", "DateTime")] = ReadField[Utils.GetHash(4756693265862940680, 6)] = (br, obj) =>
            {
               
                    obj.Name = DateTime.FromBinary(br.ReadInt64());
            };
		}

		private int hashID = 0;
		public  int HashID
		{
			get
			{
				if (hashID == 0)
				{
					Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				}
				return hashID;
			}
		}		
		
		public clColorType()
		{
			this.hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null) OnObjectCreated(this);
		}

		
		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
		}
		
		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
		}
		
		
		~clColorType()
		{
		}
		
		public void CopyFrom(clColorType obj)
		{
			if (obj == null) return ;
			this.Name = obj.Name;
		}

		public clColorType(clColorType obj)
		{
			if (obj == null) return ;
			this.Name = obj.Name;
		}

			
		public void Clear()
		{
			this.Name = DateTime.MinValue;
		}
		
		public clColorType Clone()
		{
			return new clColorType(this);
		}		
		
		public object CloneObject()
		{
			return new clColorType(this);
		}	
		#region Pack Methods 
			
		public List<Dictionary<string, object>> PackObject()
		{
			var res = new List<Dictionary<string, object>>();
			var ID = ClassCreator.NewPackID();
			this.Pack(res, ID);
			return res;  
		}

		public object Pack(List<Dictionary<string, object>> packList , long packID)
		{
			var className = GetType().Name;
			
			if ((long)(Static_ObjectID) != default(int) && ClassCreator.StaticObjects.ContainsKey((long)(Static_ObjectID)))
			{
				return className + '#' + (long)Static_ObjectID;
			}
		
			if (Pack_ID == packID)
			{
				return className + '#' + Pack_Num; //Нам уже возвращали
			}
			
			var itemList = new Dictionary<string, object>();
			var Index = packList.AddItem(itemList);
			
			Pack_ID = packID;
			Pack_Num = Index;
			
			itemList["Pack_Num"] = Index;
			if (this.Name!=default(DateTime)) itemList["Name"] = Name;
			
			return className + '#' + Index;    
		}
		
		public static clColorType  UnPackObject(List<Dictionary<string, object>>  packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				var objList = new Dictionary<int, object>();
				return (clColorType )UnPack(packList, 0, objList);
			}
			return null;
		}

		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if (id >> 32 != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
			}
			else
			{
				var Num = (int)id;

				object obj;
				if (objList.TryGetValue(Num, out obj))
				{
					return obj;
				}
				
				if (Num < packList.Count)
				{
					var dictionary = packList[Num];
					
					var curobj = new clColorType ();
					objList[Num] = curobj;

					if (dictionary.TryGetValue("Pack_Num", out obj)) curobj.Pack_Num = Convert.ToInt32(obj);
					if (dictionary.TryGetValue("Name", out obj)) curobj.Name = Convert.ToDateTime(obj);
					return curobj;
				}
			}
			return null;
		}		
		#endregion	
		#region Binary save/load Methods
		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		
		public byte[] SerializeBin()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		public byte[] SerializeBinZip()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		public  void SerializeBin(GBufferWriter bw)
		{
			bw.Write("clColorType" );
			bw.Write(Name.ToBinary());
		}

		public void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		public byte[] SerializeBinVersionSafe()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public byte[] SerializeBinVersionSafeZip()
		{
			using (var bw = new GBufferWriter())
			{ 
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		public  void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("clColorType" );
			bw.Write(1);
			bw.Write(Utils.GetHash(4756693265862940680, 6));  //HashID "Name" "DateTime"
			bw.Write(Utils.GetHash("Name", "DateTime"));  //HashName
			var iPlaceToWriteSize = bw.Position;
			bw.Write(iPlaceToWriteSize); //Size
			bw.Write(Name.ToBinary() );
			
			var iEnd = bw.Position;
			bw.Position = iPlaceToWriteSize;
			bw.Write(iEnd); //Size
			bw.Position = iEnd;  //go back
		}
		
		public void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}		
		
		public void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData( File.ReadAllBytes(fileName)));
			}
		}		
		
		public void DeserializeBin(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}			
		public void DeserializeBinZip(byte[] data)
		{
			using (var br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}			
		
		public  void DeserializeBin(GBufferReader br)
		{
			Name  = DateTime.FromBinary(br.ReadInt64() );
		}

		public static clColorType  DeserializeObject(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}	
		
		public static clColorType  DeserializeObject(GBufferReader br)
		{
			var obj = new clColorType ();
			obj.DeserializeBin(br);
			return obj;
		}
		
		
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
		#if !DEVELOPMENT_BUILD
		    try	
		#endif
		    {
				var count = br.ReadInt32();
				for (int i = 0; i < count; ++i)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			#if !DEVELOPMENT_BUILD
		    catch (Exception e)
		    {
		        Error.AddError(e.Message,"");
				return false;
		    }
			#endif
			return true;
		}

		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			var hashID  = br.ReadString();
			var hashName  = br.ReadString();
			var size = br.ReadInt32();
			if (ReadField.ContainsKey(hashID))
			{
				ReadField[hashID](br, this);
			}
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clColorType." + hashName + " not found. Try load by hashName...","");
				if (ReadField.ContainsKey(hashName))
				{
			        ReadField[hashName](br, this);
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clColorType." + hashName + " not found. Goto next field.","");
				    br.Position = size; //skip to next reading field position
				}
			}
		}		
		
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}		
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}	
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}			
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (var br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}		
		
		public static clColorType  DeserializeObjectVersionSafe(byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}	
		
		public static clColorType  DeserializeObjectVersionSafe(GBufferReader br)
		{
			var obj = new clColorType ();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		#endregion
		#region TextSaver Methods
		public void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue+=1;
			if (Name!=DateTime.MinValue) pc.IncMax(1);
			pc.MaxValue+=1;
		}

		public void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg!=null) CalcMaxSize(prg);
			byte[] data = null;
			using (var fs = new FileStringSaver(prg))
			{
				Save(fs, "clColorType" ,  "00832B52BF0C241B",((uint)GetHashCode()).ToString());
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);  
		}	

		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg!=null) CalcMaxSize(prg);
			using (var fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clColorType" ,  "00832B52BF0C241B",((uint)GetHashCode()).ToString());
			}
		}	

		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID!="")
			{
				fs.Write(new FSItem('O'){ Name = objName ,  FieldType = "Class", ClassID = "00832B52BF0C241B",  FieldID = objID, KeyValue = key, Hash = objHash});
			}
			else
			{
				fs.Write(new FSItem('O'){ Name = objName ,  KeyValue = key,  Hash = objHash});
			}
 
			if (Name!=DateTime.MinValue) fs.Write(new FSItem('P'){Name = "Name", FieldType = "DateTime", FieldID = "42032B52C140D808", Value = Name.ToString()});
			fs.Write(new FSItem('E'){ Name = objName ,FieldID = objID}); 
		}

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

		public void Load(FileStringLoader sr)
		{
			 while(!sr.EndFile)
			 {				
				var item = sr.Read();
				if (item.Mode == 'E') return;
				
				var fieldID = item.FieldID;
				
				if (fieldID == "42032B52C140D808")
				{
					var prevItem = item;
					if (item.FieldType == "DateTime")
					{
						if ((prevItem.Mode!='E')||(prevItem.Mode=='E')&&(prevItem.FieldID != "42032B52C140D808"))
						{
							this.Name = prevItem.AsDateTime();
						}
					}
					else
					{
						if ((prevItem.Mode!='E')||(prevItem.Mode=='E')&&(prevItem.FieldID != "42032B52C140D808"))
						{
							do
							{
								prevItem = sr.Read();
								if ((prevItem.Mode=='E')&&(prevItem.FieldID == "42032B52C140D808")) break;
							}
							while(!sr.EndFile);
						}					
					}
				}
			}			
		}
		#endregion 
		#region Modificator Methods
					
		public void LoadMod(string data)
		{
			using (var sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var fieldsData = sr.RootObject.ReadObject("clColorType");
					try
					{ 
						if (fieldsData != null && fieldsData.Fields != null && fieldsData.Fields.Count > 0)
						{ 
							LoadMod(fieldsData);
						}
					}
					catch (Exception e)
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

		public void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			if (sr.Exists("Name")) this.Name = sr.ReadDateTime("Name");
		}

		public void InitMod(string data)
		{
			using (var sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var fieldsData = sr.RootObject.ReadObject("clColorType");
					try
					{ 
						if (fieldsData != null && fieldsData.Fields != null && fieldsData.Fields.Count > 0)
						{ 
							InitMod(fieldsData);
						}
					}
					catch (Exception e)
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

		public void InitMod(ReadItem sr)
		{
			if (sr == null) return;
		}
		#endregion
		#region Serialize Methods
		public string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "clColorType";
			using (var sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
	
		public void Serialize(GStringWriter sw, string tag_name) 
		{ 
			if (tag_name == "") tag_name = "clColorType";
			if (sw == null) 	sw = new GStringWriter();
			sw.WriteObject(tag_name); 
				sw.WriteField("ClassID", 36920856341652507L);    
				sw.WriteField("Name", Name);

				sw.WriteEndObject(tag_name);
		}
		
		public static clColorType Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "clColorType";
			using (var sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{					
					var fieldsData = sr.RootObject.ReadObject(tag_name);
					try
					{ 
						if (fieldsData != null && fieldsData.Fields != null && fieldsData.Fields.Count > 0)
						{ 
							var res = new clColorType();
						    if (fieldsData.ReadInt64("ClassID") == 36920856341652507L)
						    {
							    res.Deserialize(fieldsData, isStatic);
						    }
							return res;
						}
					}
					catch (Exception e)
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
			if (sr == null) return;
		    if (sr.Exists("StaticObjectID") & isStatic)
		    {
		        clColorType_ObjectID = sr.ReadInt64("StaticObjectID");
		        if (clColorType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clColorType_ObjectID))
		        {
		            ClassCreator.AllStaticObjects[clColorType_ObjectID] = this;
		        }
		    }
			this.Name = sr.ReadDateTime("Name");
		}
		#endregion
	}	
}
