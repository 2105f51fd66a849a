#pragma warning disable 162
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace LogicEngine
{
	/// <summary>
	///  Тип опасной области
	/// </summary>
    public class AreaType :
		Asset,
        IPackable,
        IClonable
	{
        /// <summary>
        /// Callback генератора клонов
        /// </summary>
        public static Action<AreaType> OnObjectCreated;

        /// <summary>
        /// Index this object got in packList during the last Pack call; together with Pack_ID it
        /// lets a second reference in the same pack session be written as
        /// "AreaType#&lt;Pack_Num&gt;" instead of packing the object again.
        /// </summary>
        public int Pack_Num;
		/// <summary>
		/// Pack session stamp (DateTime.Now.Ticks from PackObject) of the last Pack call; only a
		/// match with the current packID makes Pack reuse Pack_Num. New objects and copies start at
		/// 0, since the copy constructor doesn't copy it.
		/// </summary>
		public long Pack_ID;
#region В базе?
/// <summary>
/// Является ли класс загружаемым из базы данных, игнорировать при сохранении
/// </summary>
public long AreaType_ObjectID; 
#endregion
#region Поля из базы
/// <summary>
/// Тип опасности
/// </summary>
public DangerType DangerType;

/// <summary>
/// Доступные биомы
/// </summary>
public List<clBiomeType> AllowedBiomes = new List<clBiomeType>();

/// <summary>
/// Поведение при перемещении области
/// </summary>
public eMoveBehaviour MoveBehaviour;

/// <summary>
/// Смещение области
/// </summary>
public int Distance;

/// <summary>
/// Время перемещения
/// </summary>
public int Speed;

/// <summary>
/// Вероятность двигаться (в процентах)
/// </summary>
public int MoveChance = 100;

/// <summary>
/// Минимум опасностей в области
/// </summary>
public int MinDangers;

/// <summary>
/// Максимум опасностей в области
/// </summary>
public int MaxDangers;

/// <summary>
/// Сезоны, в которых может находиться тип опасной области
/// </summary>
public List<Season> SpawnSeasons = new List<Season>();

/// <summary>
/// Pack and Save leave it out when 0 and CalcMaxSize counts it only then; Serialize and both binary
/// formats always write it.
/// </summary>
public int FillRate;

/// <summary>
/// eAreaGenerationType.FillRate is the value Clear resets to, the value the readers fall back to,
/// and the value Pack, Save and Serialize leave out.
/// </summary>
public eAreaGenerationType GenerationType;
#endregion
		/// <summary>
		/// toString для использования в списках в редакторах. Не используется нигде в студии
		/// </summary>
		public override string ToString()
		{
			// With EditorObjectName "Swamp", Distance 3 and a DangerType whose ToString gives
			// "Fog", the result is "Swamp | Distance: 3 | DangerType: Fog"; string.Format prints a
			// null DangerType as an empty slot.
			return string.Format("{0} | Distance: {1} | DangerType: {2}", EditorObjectName, Distance, DangerType);
		}
		#region EditorInspector
		/// <summary>
		/// Plain auto-property: Pack, SerializeBin, Save and Serialize never write it, and neither
		/// the copy constructor nor CopyFrom copies it.
		/// </summary>
		public override string EditorObjectName { get; set; }
#endregion
#region Уникальные идентификаторы, геттеры и сеттеры
/// <summary>
/// Exposes AreaType_ObjectID as the static identity; Pack writes a static reference only when this
/// is nonzero and registered in ClassCreator.StaticObjects. Within this class only Deserialize with
/// isStatic sets it.
/// </summary>
public override long Static_ObjectID
		{
			get { return AreaType_ObjectID; }
		}
		#endregion
		/// <summary>
		/// Динамический объект
		/// </summary>
		public object CloneObject()
		{
			// Goes through the copy constructor, so the clone gets a new ID and shares the
			// referenced DangerType, biomes and seasons with this object.
			return new AreaType(this);
		}
		public Asset CloneParent()
        {
          // Same copy as CloneObject, returned as Asset.
          return new AreaType(this);
		}

        public AreaType()
        {
            // The callback is raised only from this constructor: the copy constructor does not
            // chain to it, so clones made there don't trigger it, while UnPack and the
            // DeserializeObject helpers do create objects through it.
            if (OnObjectCreated != null)
            {
                OnObjectCreated(this);
            }
        }
		#region Fields info
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			// Always passes false to the base, so goInDeep is not forwarded for this type, unlike
			// GetAbilityFieldList below.
			base.GetFieldList(list, false);
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}

		#endregion

		#region Constructors

		~AreaType()
		{
		}

        #region CopyFrom
        /// <summary>
        /// Copies values from obj into this object; a null obj leaves everything as is. Unlike the
        /// copy constructor it copies ID and leaves Name_TagID, Description_TagID and
        /// AreaType_ObjectID untouched. It assigns the AllowedBiomes and SpawnSeasons list objects
        /// themselves, so both objects then hold the same list and an Add or Clear through either
        /// is seen by the other.
        /// </summary>
        public void CopyFrom(AreaType obj)
		{
			if (obj == null)
			{
				return;
			}

			ID = obj.ID;
			DangerType = obj.DangerType; 
			AllowedBiomes = obj.AllowedBiomes; 
			MoveBehaviour = obj.MoveBehaviour; 
		    Distance = obj.Distance; 
		    Speed = obj.Speed; 
		    MoveChance = obj.MoveChance; 
		    MinDangers = obj.MinDangers; 
		    MaxDangers = obj.MaxDangers; 
			SpawnSeasons = obj.SpawnSeasons; 
			FillRate = obj.FillRate; 
			GenerationType = obj.GenerationType; 
		}
        #endregion

        #region Copy constructor
        /// <summary>
        /// Builds a copy with a fresh ID from Uin.NewUIN. Field initializers have already run, so a
        /// null obj yields a default object with empty lists and MoveChance 100. AreaType_ObjectID
        /// is not copied, so the copy has Static_ObjectID 0 and Pack treats it as a non-static
        /// object.
        /// </summary>
        public AreaType(AreaType obj)
		{
			if (obj == null)
			{
				return;
			}

			ID = Uin.NewUIN;
			Name_TagID = obj.Name_TagID; 
			Description_TagID = obj.Description_TagID; 
			// Both branches store the same reference, obj.DangerType; the registry check does not
			// change what is stored, so the copy and the source share one DangerType instance.
			if (obj.DangerType != null)
			{
                if (ClassCreator.StaticObjects.ContainsKey(obj.DangerType.Static_ObjectID))
                {
                    DangerType = obj.DangerType;
                }
                else
                {
                    DangerType = (DangerType)obj.DangerType;
                };
			}
			else
			{
				DangerType = null;
			}; 
			// A new list is built, so adding or removing entries on the copy leaves the source
			// list alone, but each element is the same object as in the source. Null entries keep
			// their index, and a null source list gives null here rather than the initializer's
			// empty list.
			if (obj.AllowedBiomes != null)
			{
			  AllowedBiomes = new List<clBiomeType>();
			  int len_1 = obj.AllowedBiomes.Count;
			  for (int i_1 = 0; i_1 < len_1; i_1++)
			  {
			     if (obj.AllowedBiomes[i_1] != null)
			     {
                    if (ClassCreator.StaticObjects.ContainsKey(obj.AllowedBiomes[i_1].Static_ObjectID))
                    {
                        AllowedBiomes.Add(obj.AllowedBiomes[i_1]);
                    }
                    else
                    {
                        AllowedBiomes.Add((clBiomeType)obj.AllowedBiomes[i_1]);
                    };
			     }
			     else
			     {
			       AllowedBiomes.Add(null);
			     };
			  }
			}
			else
			{
				AllowedBiomes = null;
			}; 
			MoveBehaviour = obj.MoveBehaviour; 
		    Distance = obj.Distance; 
		    Speed = obj.Speed; 
		    MoveChance = obj.MoveChance; 
		    MinDangers = obj.MinDangers; 
		    MaxDangers = obj.MaxDangers; 
			// Same element-sharing copy as AllowedBiomes: a new list holding the same Season
			// objects, with nulls kept in place.
			if (obj.SpawnSeasons != null)
			{
			  SpawnSeasons = new List<Season>();
			  int len_1 = obj.SpawnSeasons.Count;
			  for (int i_1 = 0; i_1 < len_1; i_1++)
			  {
			     if (obj.SpawnSeasons[i_1] != null)
			     {
                    if (ClassCreator.StaticObjects.ContainsKey(obj.SpawnSeasons[i_1].Static_ObjectID))
                    {
                        SpawnSeasons.Add(obj.SpawnSeasons[i_1]);
                    }
                    else
                    {
                        SpawnSeasons.Add((Season)obj.SpawnSeasons[i_1]);
                    };
			     }
			     else
			     {
			       SpawnSeasons.Add(null);
			     };
			  }
			}
			else
			{
				SpawnSeasons = null;
			}; 
			FillRate = obj.FillRate; 
			GenerationType = obj.GenerationType; 
		}
		#endregion
        #endregion

        #region Типовые функции...

        #region Clear
        /// <summary>
        /// Resets the data fields to the values the writers treat as empty. DangerType.Clear() acts
        /// on the referenced object itself and the reference is kept, so any other holder of that
        /// DangerType sees it cleared. The lists are emptied in place rather than replaced.
        /// </summary>
        public override void Clear()
		{
			if (DangerType != null)
			{
				DangerType.Clear(); 
			}
			if (AllowedBiomes != null)
			{
				AllowedBiomes.Clear();
			}; 
			MoveBehaviour = eMoveBehaviour.None; 
		    Distance = 0; 
		    Speed = 0; 
		    // MoveChance becomes 0 here, not the 100 a new object starts with, so a cleared object
		    // and a new one differ in this field.
		    MoveChance = 0; 
		    MinDangers = 0; 
		    MaxDangers = 0; 
			if (SpawnSeasons != null)
			{
				SpawnSeasons.Clear();
			}; 
			FillRate = 0; 
			GenerationType = eAreaGenerationType.FillRate; 
			// Base fields are cleared last, after this class's own fields.
			base.Clear();
		}
        #endregion

        #region Clone - клонирование
        /// <summary>
        /// Typed variant of CloneObject, with the same sharing of referenced objects.
        /// </summary>
        public AreaType Clone()
		{
			return new AreaType(this);
		}
		#endregion

		#endregion

		#region Упаковка - распаковка объекта (можно копировать полные копии)
		/// <summary>
		/// Starts a new pack session: the current tick count becomes packID, so objects whose
		/// Pack_ID holds an older session's value are packed again rather than referenced. The root
		/// is packed first and so is the first dictionary added; UnPackObject reads the root from
		/// index 0.
		/// </summary>
		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>(); 
			long packID = DateTime.Now.Ticks; 
			Pack(packList, packID); 
			return packList;
		}

		/// <summary>
		/// Упаковка объекта
		/// </summary>		
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			// Returns a reference string "<ClassName>#<number>" rather than the data, for example
			// "AreaType#7" for an object stored at packList index 7. GetType().Name gives the
			// runtime class name, so a subclass writes its own name.
			string className = GetType().Name;
			// Registered static objects are not added to packList; the reference carries the
			// static ID itself, and UnPack treats an id with any bit set above the low 32 as a
			// static ID.
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			{
				return className + "#" + Static_ObjectID;
			}; 
			// Already packed in this session: return a reference to the existing entry instead of
			// adding a second copy.
			if (Pack_ID == packID)
			{
				return className + "#" + Pack_Num;
			}; 
			Dictionary<string, object> obj = new Dictionary<string, object>(); 
			int objNum = Global.AddItem(packList, obj); 
			// Pack_ID and Pack_Num are set before any nested Pack call below, so a referenced
			// object that points back to this one gets "AreaType#<objNum>" instead of packing this
			// object again and recursing without end.
			Pack_ID = packID; 
			Pack_Num = objNum; 
			obj["Pack_Num"] = objNum; 
			obj["ID"] = ID.ToString(); 
			// The key is written when the Name property is non-null, but its value is Name_TagID
			// as a string; UnPack turns it back into a long with Convert.ToInt64. Description
			// follows the same rule.
			if (Name != null)
			{
				obj["Name"] = Name_TagID.ToString(); 
			}; 
			if (Description != null)
			{
				obj["Description"] = Description_TagID.ToString(); 
			}; 
			if (DangerType != null)
			{
				obj["DangerType"] = DangerType.Pack(packList, packID); 
			}; 
			if (AllowedBiomes != null)
			{
			  List<object> AllowedBiomesY = new List<object>();
			  foreach (clBiomeType item in AllowedBiomes)
			  {			
					// Each element packs itself and the reference string it returns goes into the
					// list in element order.
					AllowedBiomesY.Add(item.Pack(packList, packID));
			  }; 
			  obj["AllowedBiomes"] = AllowedBiomesY;
			}; 
			// Fields at their default (None, 0, FillRate) are left out; UnPack keeps the new
			// object's own value for a missing key, which matches these defaults.
			if (MoveBehaviour != eMoveBehaviour.None)
			{
					obj["MoveBehaviour"] = MoveBehaviour; 
			}; 
		    	if (Distance != 0)
		         	{
		         		obj["Distance"] = Distance; 
		         	}; 
		    	if (Speed != 0)
		         	{
		         		obj["Speed"] = Speed; 
		         	}; 
		         	// MoveChance is written even when 0: a new object starts with 100, so leaving
		         	// out a 0 would make it unpack as 100.
		         	obj["MoveChance"] = MoveChance; 
		    	if (MinDangers != 0)
		         	{
		         		obj["MinDangers"] = MinDangers; 
		         	}; 
		    	if (MaxDangers != 0)
		         	{
		         		obj["MaxDangers"] = MaxDangers; 
		         	}; 
			if (SpawnSeasons != null)
			{
			  List<object> SpawnSeasonsY = new List<object>();
			  foreach (Season item in SpawnSeasons)
			  {			
					SpawnSeasonsY.Add(item.Pack(packList, packID));
			  }; 
			  obj["SpawnSeasons"] = SpawnSeasonsY;
			}; 
			if (FillRate != 0)
			{
					obj["FillRate"] = FillRate; 
			}; 
			if (GenerationType != eAreaGenerationType.FillRate)
			{
					obj["GenerationType"] = GenerationType; 
			}; 
			return className + "#" + objNum;
		}

		/// <summary>
		/// Распаковка объекта
		/// </summary>		
		public static AreaType UnPackObject(List<Dictionary<string, object>> packList)
		{
			// Needs a non-empty list with a non-null first entry, the root added first by
			// PackObject. objList is a fresh table from pack index to built object, passed to
			// every nested UnPack so repeated references resolve to one instance.
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> objList = new Dictionary<int, object>(); 
				return (AreaType)UnPack(packList, 0, objList);
			}; 
			return null;
		}

		/// <summary>
		/// Распаковка объекта
		/// </summary>		
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// An id with any bit above the low 32 set is a static object ID and is looked up only
			// in ClassCreator.StaticObjects, giving null if absent; for example 0x100000005 goes
			// to the registry while 5 is read as packList index 5.
			if (id >> 32 != 0)
			{// ID - is a static object
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                };
				return null;
			}; 
			int num = (int)id; 
			object savedObj = null; 
			// Objects already built in this call are returned as is, so two references to index 5
			// give the same instance.
			if (objList.TryGetValue(num, out savedObj))
			{
				return savedObj;
			}
			else if (num < packList.Count)
			{
				Dictionary<string, object> obj = packList[num]; 
				AreaType newObj = new AreaType(); 
				// The new object is recorded before its fields are read, so a nested entry that
				// refers back to index num gets this instance instead of building another.
				objList[num] = newObj; 
		        	if (obj.TryGetValue("Pack_Num", out savedObj))
		     		{
		     			newObj.Pack_Num = Convert.ToInt32(savedObj); 
		     		}; 
		        	if (obj.TryGetValue("ID", out savedObj))
		     		{
		     			newObj.ID = Convert.ToInt64(savedObj); 
		     		}; 
		        	if (obj.TryGetValue("Name", out savedObj))
		     		{
		     			newObj.Name_TagID = Convert.ToInt64(savedObj); 
		     		}; 
		        	if (obj.TryGetValue("Description", out savedObj))
		     		{
		     			newObj.Description_TagID = Convert.ToInt64(savedObj); 
		     		}; 
		        	if (obj.TryGetValue("DangerType", out savedObj))
		     		{
		     			// Nested values are reference strings; ClassCreator.UnPack resolves them
		     			// against the same packList and objList.
		     			newObj.DangerType = (DangerType)ClassCreator.UnPack(savedObj, packList, objList); 
		     		}; 
		        	if (obj.TryGetValue("AllowedBiomes", out savedObj))
		     		{
		     			List<object> AllowedBiomesA = (List<object>)savedObj; 
		     			newObj.AllowedBiomes = new List<clBiomeType>(AllowedBiomesA.Count); 
		     			foreach (object item in AllowedBiomesA)
		     			{
		     				newObj.AllowedBiomes.Add((clBiomeType)ClassCreator.UnPack(item, packList, objList));
		     			}; 
		     		}; 
		        	// Pack stores the enum value itself; Convert.ToString turns it into its name
		        	// and Enum.TryParse maps that back, also accepting numeric strings. On a
		        	// failed parse TryParse sets enumVal to the enum's zero value rather than
		        	// keeping the initial value.
		        	if (obj.TryGetValue("MoveBehaviour", out savedObj))
		       		{
		       			eMoveBehaviour enumVal = eMoveBehaviour.None; 
		       			if (obj.TryGetValue("MoveBehaviour", out savedObj))
		       			{
		       				Enum.TryParse(Convert.ToString(savedObj), out enumVal);
		       			}; 
		     			newObj.MoveBehaviour = enumVal;
		     		}; 
		        	if (obj.TryGetValue("Distance", out savedObj))
		     		{
		     			newObj.Distance = Convert.ToInt32(savedObj); 
		     		}; 
		        	if (obj.TryGetValue("Speed", out savedObj))
		     		{
		     			newObj.Speed = Convert.ToInt32(savedObj); 
		     		}; 
		        	if (obj.TryGetValue("MoveChance", out savedObj))
		     		{
		     			newObj.MoveChance = Convert.ToInt32(savedObj); 
		     		}; 
		        	if (obj.TryGetValue("MinDangers", out savedObj))
		     		{
		     			newObj.MinDangers = Convert.ToInt32(savedObj); 
		     		}; 
		        	if (obj.TryGetValue("MaxDangers", out savedObj))
		     		{
		     			newObj.MaxDangers = Convert.ToInt32(savedObj); 
		     		}; 
		        	if (obj.TryGetValue("SpawnSeasons", out savedObj))
		     		{
		     			List<object> SpawnSeasonsA = (List<object>)savedObj; 
		     			newObj.SpawnSeasons = new List<Season>(SpawnSeasonsA.Count); 
		     			foreach (object item in SpawnSeasonsA)
		     			{
		     				newObj.SpawnSeasons.Add((Season)ClassCreator.UnPack(item, packList, objList));
		     			}; 
		     		}; 
		        	if (obj.TryGetValue("FillRate", out savedObj))
		     		{
		     			newObj.FillRate = Convert.ToInt32(savedObj); 
		     		}; 
		        	if (obj.TryGetValue("GenerationType", out savedObj))
		       		{
		       			eAreaGenerationType enumVal = eAreaGenerationType.FillRate; 
		       			if (obj.TryGetValue("GenerationType", out savedObj))
		       			{
		       				Enum.TryParse(Convert.ToString(savedObj), out enumVal);
		       			}; 
		     			newObj.GenerationType = enumVal;
		     		}; 

				return newObj;
			};
			// An index at or past the end of packList gives null.
			return null;
		}
		#endregion

		#region Сериализация - десериализация объекта в массив
		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		/// <summary>
		/// The Zip variants run the same byte stream through Utils.CompressData; the matching
		/// readers are the Zip overloads, which call Utils.DecompressData first.
		/// </summary>
		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary>
		/// Each call uses a fresh GBufferWriter, so its table of written objects starts empty and
		/// every nested object is written in full once per call.
		/// </summary>
		public override byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter()) 
			{
				SerializeBin(bw); 
				return bw.ToArray();
			}
		}

		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter()) 
			{
				SerializeBin(bw); 
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Writes a fixed-order stream: class name, ID, Name_TagID, Description_TagID, the
		/// DangerType reference, AllowedBiomes, six ints, SpawnSeasons, FillRate and
		/// GenerationType. There are no field tags, so DeserializeBin must read the same fields in
		/// the same order with the same types; adding or moving a field here without the same
		/// change in the reader shifts every later value.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("AreaType"); 
			bw.Write(ID); 
			bw.Write(Name_TagID); 
			bw.Write(Description_TagID); 
			// Reference encoding used for all three reference fields: -1 for null, -2 followed by
			// the 64-bit static ID, otherwise the object's HashID, followed by the full object
			// only the first time this writer sees that HashID.
			if (DangerType == null)
			{ 
				bw.Write(-1); 
			} 
			else if (DangerType.Static_ObjectID != 0) 
			{ 
				// Any nonzero Static_ObjectID takes this path; the reader restores the object only
				// if ClassCreator.StaticObjects holds that ID and sets null otherwise.
				bw.Write(-2); 
				bw.Write(DangerType.Static_ObjectID); 
			} 
			else 
			{ 
				int objID = DangerType.HashID; 
				bw.Write(objID); 
				if (!bw.ContainSavedObject(objID)) 
				{ 
					// Registered before the nested write, so a reference back to this object from
					// inside its own data is written as the HashID alone.
					bw.AddToSaveObject(objID); 
					// The nested SerializeBin begins with that object's class name, which the
					// reader hands to ClassCreator.Create to build the right type.
					DangerType.SerializeBin(bw); 
				} 
			}; 
			if (AllowedBiomes == null)
			{ 
				bw.Write(-1); 
			} 
			else 
			{ 
				// A list is its count, or -1 for null, followed by one reference per element in
				// the same encoding; for example [static biome 42, null] writes 2, -2, 42, -1.
				bw.Write(AllowedBiomes.Count); 
				for (int i_ = 0; i_ < AllowedBiomes.Count; i_++) 
				{ 
					if (AllowedBiomes[i_] == null)
					{ 
						bw.Write(-1); 
					} 
					else if (AllowedBiomes[i_].Static_ObjectID != 0) 
					{ 
						bw.Write(-2); 
						bw.Write(AllowedBiomes[i_].Static_ObjectID); 
					} 
					else 
					{ 
						int objID = AllowedBiomes[i_].HashID; 
						bw.Write(objID); 
						if (!bw.ContainSavedObject(objID)) 
						{ 
							bw.AddToSaveObject(objID); 
							AllowedBiomes[i_].SerializeBin(bw); 
						} 
					} 
				} 
			}; 
			// Enums are written as their int values, so renumbering enum members changes what
			// earlier data decodes to.
			bw.Write((int)MoveBehaviour); 
			bw.Write(Distance); 
			bw.Write(Speed); 
			bw.Write(MoveChance); 
			bw.Write(MinDangers); 
			bw.Write(MaxDangers); 
			if (SpawnSeasons == null)
			{ 
				bw.Write(-1); 
			} 
			else 
			{ 
				bw.Write(SpawnSeasons.Count); 
				for (int i_ = 0; i_ < SpawnSeasons.Count; i_++) 
				{ 
					if (SpawnSeasons[i_] == null)
					{ 
						bw.Write(-1); 
					} 
					else if (SpawnSeasons[i_].Static_ObjectID != 0) 
					{ 
						bw.Write(-2); 
						bw.Write(SpawnSeasons[i_].Static_ObjectID); 
					} 
					else 
					{ 
						int objID = SpawnSeasons[i_].HashID; 
						bw.Write(objID); 
						if (!bw.ContainSavedObject(objID)) 
						{ 
							bw.AddToSaveObject(objID); 
							SpawnSeasons[i_].SerializeBin(bw); 
						} 
					} 
				} 
			}; 
			bw.Write(FillRate); 
			bw.Write((int)GenerationType);
		}

		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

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

		/// <summary>
		/// Writes a tagged layout: class name, field count, then one block per field made of two
		/// hash keys, an int slot and the value. The slot is first written as a placeholder; once
		/// the value is written the writer seeks back, overwrites the slot with the end position of
		/// the block and returns to that end. A reader that knows neither key can jump to that
		/// position and go on with the next block.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("AreaType"); 
			// Must equal the number of field blocks below, 14; DeserializeBinVersionSafe reads
			// exactly this many blocks.
			bw.Write(14); 
			bw.Write(Utils.GetHash(3854986338613201393, 8)); 
			bw.Write(Utils.GetHash("ID", "long"));
			// Worked case: if the slot is written at position 40 and the ID value ends at 52, 52
			// is written back at 40 and writing goes on from 52.
			int posFieldSizeID = bw.Position; 
			bw.Write(posFieldSizeID); 
			bw.Write(ID);
			int newPos = bw.Position; 
			bw.Position = posFieldSizeID; 
			bw.Write(newPos); 
			bw.Position = newPos; 
			// Each block carries the same two keys its reader is registered under in the static
			// constructor; the first key written is the one looked up first, the second is the
			// fallback.
			bw.Write(Utils.GetHash(8034326776488789977, 8)); 
			bw.Write(Utils.GetHash("Name", "long"));
			posFieldSizeID = bw.Position; 
			bw.Write(posFieldSizeID); 
			bw.Write(Name_TagID);
			newPos = bw.Position; 
			bw.Position = posFieldSizeID; 
			bw.Write(newPos); 
			bw.Position = newPos; 
			bw.Write(Utils.GetHash(1699941084605888104, 8)); 
			bw.Write(Utils.GetHash("Description", "long"));
			posFieldSizeID = bw.Position; 
			bw.Write(posFieldSizeID); 
			bw.Write(Description_TagID);
			newPos = bw.Position; 
			bw.Position = posFieldSizeID; 
			bw.Write(newPos); 
			bw.Position = newPos; 
			bw.Write(Utils.GetHash(8315787434651353389, 7738885599540941076)); 
			bw.Write(Utils.GetHash("DangerType", "DangerType"));
			posFieldSizeID = bw.Position; 
			bw.Write(posFieldSizeID); 
			// References use the same -1 / -2 / HashID scheme as SerializeBin, but nested objects
			// are written with SerializeBinVersionSafe so they carry their own field blocks.
			if (DangerType == null)
			{ 
				bw.Write(-1); 
			} 
			else if (DangerType.Static_ObjectID != 0) 
			{ 
				bw.Write(-2); 
				bw.Write(DangerType.Static_ObjectID); 
			} 
			else 
			{ 
				int objID = DangerType.HashID; 
				bw.Write(objID); 
				if (!bw.ContainSavedObject(objID)) 
				{ 
					bw.AddToSaveObject(objID); 
					DangerType.SerializeBinVersionSafe(bw); 
				} 
			}; 
			newPos = bw.Position; 
			bw.Position = posFieldSizeID; 
			bw.Write(newPos); 
			bw.Position = newPos; 
			bw.Write(Utils.GetHash(1974963365097084491, 7963073074583192681)); 
			bw.Write(Utils.GetHash("AllowedBiomes", "List<clBiomeType>"));
			posFieldSizeID = bw.Position; 
			bw.Write(posFieldSizeID); 
			if (AllowedBiomes == null)
			{ 
				bw.Write(-1); 
			} 
			else 
			{ 
				bw.Write(AllowedBiomes.Count); 
				for (int i_ = 0; i_ < AllowedBiomes.Count; i_++) 
				{ 
					if (AllowedBiomes[i_] == null)
					{ 
						bw.Write(-1); 
					} 
					else if (AllowedBiomes[i_].Static_ObjectID != 0) 
					{ 
						bw.Write(-2); 
						bw.Write(AllowedBiomes[i_].Static_ObjectID); 
					} 
					else 
					{ 
						int objID = AllowedBiomes[i_].HashID; 
						bw.Write(objID); 
						if (!bw.ContainSavedObject(objID)) 
						{ 
							bw.AddToSaveObject(objID); 
							AllowedBiomes[i_].SerializeBinVersionSafe(bw); 
						} 
					} 
				} 
			}; 
			newPos = bw.Position; 
			bw.Position = posFieldSizeID; 
			bw.Write(newPos); 
			bw.Position = newPos; 
			bw.Write(Utils.GetHash(6009944462146208929, 5449369627417568659)); 
			bw.Write(Utils.GetHash("MoveBehaviour", "eMoveBehaviour"));
			posFieldSizeID = bw.Position; 
			bw.Write(posFieldSizeID); 
			bw.Write((int)MoveBehaviour);
			newPos = bw.Position; 
			bw.Position = posFieldSizeID; 
			bw.Write(newPos); 
			bw.Position = newPos; 
			bw.Write(Utils.GetHash(8604261123434582753, 1)); 
			bw.Write(Utils.GetHash("Distance", "int"));
			posFieldSizeID = bw.Position; 
			bw.Write(posFieldSizeID); 
			bw.Write(Distance);
			newPos = bw.Position; 
			bw.Position = posFieldSizeID; 
			bw.Write(newPos); 
			bw.Position = newPos; 
			bw.Write(Utils.GetHash(6010198075988429013, 1)); 
			bw.Write(Utils.GetHash("Speed", "int"));
			posFieldSizeID = bw.Position; 
			bw.Write(posFieldSizeID); 
			bw.Write(Speed);
			newPos = bw.Position; 
			bw.Position = posFieldSizeID; 
			bw.Write(newPos); 
			bw.Position = newPos; 
			bw.Write(Utils.GetHash(9180734691534659050, 1)); 
			bw.Write(Utils.GetHash("MoveChance", "int"));
			posFieldSizeID = bw.Position; 
			bw.Write(posFieldSizeID); 
			bw.Write(MoveChance);
			newPos = bw.Position; 
			bw.Position = posFieldSizeID; 
			bw.Write(newPos); 
			bw.Position = newPos; 
			bw.Write(Utils.GetHash(6763598711126837695, 1)); 
			bw.Write(Utils.GetHash("MinDangers", "int"));
			posFieldSizeID = bw.Position; 
			bw.Write(posFieldSizeID); 
			bw.Write(MinDangers);
			newPos = bw.Position; 
			bw.Position = posFieldSizeID; 
			bw.Write(newPos); 
			bw.Position = newPos; 
			bw.Write(Utils.GetHash(6763598722384349875, 1)); 
			bw.Write(Utils.GetHash("MaxDangers", "int"));
			posFieldSizeID = bw.Position; 
			bw.Write(posFieldSizeID); 
			bw.Write(MaxDangers);
			newPos = bw.Position; 
			bw.Position = posFieldSizeID; 
			bw.Write(newPos); 
			bw.Position = newPos; 
			bw.Write(Utils.GetHash(7435913217622225202, 8588829918543060351)); 
			bw.Write(Utils.GetHash("SpawnSeasons", "List<Season>"));
			posFieldSizeID = bw.Position; 
			bw.Write(posFieldSizeID); 
			if (SpawnSeasons == null)
			{ 
				bw.Write(-1); 
			} 
			else 
			{ 
				bw.Write(SpawnSeasons.Count); 
				for (int i_ = 0; i_ < SpawnSeasons.Count; i_++) 
				{ 
					if (SpawnSeasons[i_] == null)
					{ 
						bw.Write(-1); 
					} 
					else if (SpawnSeasons[i_].Static_ObjectID != 0) 
					{ 
						bw.Write(-2); 
						bw.Write(SpawnSeasons[i_].Static_ObjectID); 
					} 
					else 
					{ 
						int objID = SpawnSeasons[i_].HashID; 
						bw.Write(objID); 
						if (!bw.ContainSavedObject(objID)) 
						{ 
							bw.AddToSaveObject(objID); 
							SpawnSeasons[i_].SerializeBinVersionSafe(bw); 
						} 
					} 
				} 
			}; 
			newPos = bw.Position; 
			bw.Position = posFieldSizeID; 
			bw.Write(newPos); 
			bw.Position = newPos; 
			bw.Write(Utils.GetHash(1066605662487870498, 1)); 
			bw.Write(Utils.GetHash("FillRate", "int"));
			posFieldSizeID = bw.Position; 
			bw.Write(posFieldSizeID); 
			bw.Write(FillRate);
			newPos = bw.Position; 
			bw.Position = posFieldSizeID; 
			bw.Write(newPos); 
			bw.Position = newPos; 
			bw.Write(Utils.GetHash(6254752490814865178, 4597427544374016226)); 
			bw.Write(Utils.GetHash("GenerationType", "eAreaGenerationType"));
			posFieldSizeID = bw.Position; 
			bw.Write(posFieldSizeID); 
			bw.Write((int)GenerationType);
			newPos = bw.Position; 
			bw.Position = posFieldSizeID; 
			bw.Write(newPos); 
			bw.Position = newPos;
		}

		/// <summary>
		/// A missing file is ignored and this object is left unchanged; the other file readers
		/// below behave the same way.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// Skips the leading class-name string that SerializeBin writes, because
		/// DeserializeBin(GBufferReader) starts at ID.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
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

		/// <summary>
		/// Reads the SerializeBin layout after the class name, in the same order. The reader keeps
		/// a table from HashID to object, filled as objects are first read, so later HashIDs
		/// resolve to the same instance.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int objID = 0; 
			int arrayLen = 0; 
			ID = br.ReadInt64(); 
			Name_TagID = br.ReadInt64(); 
			Description_TagID = br.ReadInt64(); 
			objID = br.ReadInt32(); 
			if (objID == -1)
			{ 
				DangerType = null; 
			} 
			else if (objID == -2) 
			{ 
				long static_ID = br.ReadInt64(); 
				// Static IDs are resolved only against ClassCreator.StaticObjects; 0 or an ID that
				// isn't registered gives null rather than an error.
				if (static_ID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ID)) 
				{ 
					DangerType = (DangerType)ClassCreator.StaticObjects[static_ID]; 
				} 
				else 
				{ 
					DangerType = null; 
				} 
			} 
			else if (br.ContainReadObject(objID)) 
			{ 
				DangerType = (DangerType)br.GetReadObject(objID); 
			} 
			else 
			{ 
				// A first-seen reference is followed by the class name and a plain body.
				// The object is registered under objID before its body is read, so later
				// references and cycles reuse it. If Create does not produce a DangerType, the
				// field becomes null.
				DangerType = ClassCreator.Create(br.ReadString()) as DangerType; 
				if (DangerType != null) 
				{ 
					br.AddToReadObject(objID, DangerType); 
					DangerType.DeserializeBin(br); 
				} 
			}; 
			// -1 restores a null list; any other count builds a new list, so an empty saved list
			// comes back empty rather than null.
			arrayLen = br.ReadInt32(); 
			if (arrayLen == -1)
			{ 
				AllowedBiomes = null; 
			} 
			else 
			{ 
				AllowedBiomes = new List<clBiomeType>(); 
				for (int i_ = 0; i_ < arrayLen; i_++) 
				{ 
					objID = br.ReadInt32(); 
					if (objID == -1)
					{ 
						AllowedBiomes.Add(null); 
					} 
					else if (objID == -2) 
					{ 
						long static_ID = br.ReadInt64(); 
						if (static_ID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ID)) 
						{ 
							AllowedBiomes.Add((clBiomeType)ClassCreator.StaticObjects[static_ID]); 
						} 
						else 
						{ 
							AllowedBiomes.Add(null); 
						} 
					} 
					else if (br.ContainReadObject(objID)) 
					{ 
						AllowedBiomes.Add((clBiomeType)br.GetReadObject(objID)); 
					} 
					else 
					{ 
						// When Create gives no clBiomeType, a null is still added, so the list
						// keeps arrayLen entries in the saved order.
						clBiomeType readObj = ClassCreator.Create(br.ReadString()) as clBiomeType; 
						if (readObj != null) 
						{ 
							br.AddToReadObject(objID, readObj); 
							readObj.DeserializeBin(br); 
						} 
						AllowedBiomes.Add(readObj); 
					} 
				} 
			}; 
			// The stored int is cast straight to the enum; a value with no named member is kept as
			// that number.
			MoveBehaviour = (eMoveBehaviour)br.ReadInt32(); 
			Distance = br.ReadInt32(); 
			Speed = br.ReadInt32(); 
			MoveChance = br.ReadInt32(); 
			MinDangers = br.ReadInt32(); 
			MaxDangers = br.ReadInt32(); 
			arrayLen = br.ReadInt32(); 
			if (arrayLen == -1)
			{ 
				SpawnSeasons = null; 
			} 
			else 
			{ 
				SpawnSeasons = new List<Season>(); 
				for (int i_ = 0; i_ < arrayLen; i_++) 
				{ 
					objID = br.ReadInt32(); 
					if (objID == -1)
					{ 
						SpawnSeasons.Add(null); 
					} 
					else if (objID == -2) 
					{ 
						long static_ID = br.ReadInt64(); 
						if (static_ID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ID)) 
						{ 
							SpawnSeasons.Add((Season)ClassCreator.StaticObjects[static_ID]); 
						} 
						else 
						{ 
							SpawnSeasons.Add(null); 
						} 
					} 
					else if (br.ContainReadObject(objID)) 
					{ 
						SpawnSeasons.Add((Season)br.GetReadObject(objID)); 
					} 
					else 
					{ 
						Season readObj = ClassCreator.Create(br.ReadString()) as Season; 
						if (readObj != null) 
						{ 
							br.AddToReadObject(objID, readObj); 
							readObj.DeserializeBin(br); 
						} 
						SpawnSeasons.Add(readObj); 
					} 
				} 
			}; 
			FillRate = br.ReadInt32(); 
			GenerationType = (eAreaGenerationType)br.ReadInt32();
		}
		/// <summary>
		/// Builds a new AreaType and fills it with DeserializeBin(GBufferReader), which starts
		/// reading at ID, so data must begin after the class-name string.
		/// </summary>
		public static AreaType DeserializeObject(byte[] data)
		{ 
			using (GBufferReader br = new GBufferReader(data)) 
			{ 
				return DeserializeObject(br); 
			} 
		} 

		public static AreaType DeserializeObject(GBufferReader br)
		{ 
			AreaType initObj = new AreaType(); 
			initObj.DeserializeBin(br); 
			return initObj; 
		} 
		/// <summary>
		/// Signature of a field reader: it consumes one field's value from br and stores it in obj.
		/// </summary>
		private delegate void DReadAreaTypeField(GBufferReader br, AreaType obj); 
		#region Read field call's 
		/// <summary>
		/// Maps each field's hash key to its reader; filled once by the static constructor and
		/// shared by all instances.
		/// </summary>
		static Dictionary<string, DReadAreaTypeField> ReadField = new Dictionary<string, DReadAreaTypeField>(); 
		/// <summary>
		/// Registers each reader under two keys through chained assignment, the string-based
		/// GetHash result and the number-based one; the writer puts both in every block so either
		/// key can find the reader.
		/// </summary>
		static AreaType() 
		{ 
		ReadField[Utils.GetHash("ID", "long")] = 
		ReadField[Utils.GetHash(3854986338613201393, 8)] = 
		((br, obj) =>
		{ 
			obj.ID = br.ReadInt64(); 
		});
		ReadField[Utils.GetHash("Name", "long")] = 
		ReadField[Utils.GetHash(8034326776488789977, 8)] = 
		((br, obj) =>
		{ 
			obj.Name_TagID = br.ReadInt64(); 
		});
		ReadField[Utils.GetHash("Description", "long")] = 
		ReadField[Utils.GetHash(1699941084605888104, 8)] = 
		((br, obj) =>
		{ 
			obj.Description_TagID = br.ReadInt64(); 
		});
		ReadField[Utils.GetHash("DangerType", "DangerType")] = 
		ReadField[Utils.GetHash(8315787434651353389, 7738885599540941076)] = 
		((br, obj) =>
		{ 
			// Same -1 / -2 / HashID decoding as DeserializeBin, but a first-seen object is read
			// with DeserializeBinVersionSafe to match how the version-safe writer nested it.
			int objID = 0; 
			objID = br.ReadInt32(); 
			if (objID == -1)
			{ 
				obj.DangerType = null; 
			} 
			else if (objID == -2) 
			{ 
				long static_ID = br.ReadInt64(); 
				if (static_ID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ID)) 
				{ 
					obj.DangerType = (DangerType)ClassCreator.StaticObjects[static_ID]; 
				} 
				else 
				{ 
					obj.DangerType = null; 
				} 
			} 
			else if (br.ContainReadObject(objID)) 
			{ 
				obj.DangerType = (DangerType)br.GetReadObject(objID); 
			} 
			else 
			{ 
				obj.DangerType = ClassCreator.Create(br.ReadString()) as DangerType; 
				if (obj.DangerType != null) 
				{ 
					br.AddToReadObject(objID, obj.DangerType); 
					obj.DangerType.DeserializeBinVersionSafe(br); 
				} 
			}; 
		});
		ReadField[Utils.GetHash("AllowedBiomes", "List<clBiomeType>")] = 
		ReadField[Utils.GetHash(1974963365097084491, 7963073074583192681)] = 
		((br, obj) =>
		{ 
			int objID = 0; 
			int arrayLen = 0; 
			// -1 gives a null list; otherwise a new list gets one decoded reference per element,
			// with unresolved ones added as null.
			arrayLen = br.ReadInt32(); 
			if (arrayLen == -1)
			{ 
				obj.AllowedBiomes = null; 
			} 
			else 
			{ 
				obj.AllowedBiomes = new List<clBiomeType>(); 
				for (int i_ = 0; i_ < arrayLen; i_++) 
				{ 
					objID = br.ReadInt32(); 
					if (objID == -1)
					{ 
						obj.AllowedBiomes.Add(null); 
					} 
					else if (objID == -2) 
					{ 
						long static_ID = br.ReadInt64(); 
						if (static_ID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ID)) 
						{ 
							obj.AllowedBiomes.Add((clBiomeType)ClassCreator.StaticObjects[static_ID]); 
						} 
						else 
						{ 
							obj.AllowedBiomes.Add(null); 
						} 
					} 
					else if (br.ContainReadObject(objID)) 
					{ 
						obj.AllowedBiomes.Add((clBiomeType)br.GetReadObject(objID)); 
					} 
					else 
					{ 
						clBiomeType readObj = ClassCreator.Create(br.ReadString()) as clBiomeType; 
						if (readObj != null) 
						{ 
							br.AddToReadObject(objID, readObj); 
							readObj.DeserializeBinVersionSafe(br); 
						} 
						obj.AllowedBiomes.Add(readObj); 
					} 
				} 
			}; 
		});
		ReadField[Utils.GetHash("MoveBehaviour", "eMoveBehaviour")] = 
		ReadField[Utils.GetHash(6009944462146208929, 5449369627417568659)] = 
		((br, obj) =>
		{ 
			obj.MoveBehaviour = (eMoveBehaviour)br.ReadInt32(); 
		});
		ReadField[Utils.GetHash("Distance", "int")] = 
		ReadField[Utils.GetHash(8604261123434582753, 1)] = 
		((br, obj) =>
		{ 
			obj.Distance = br.ReadInt32(); 
		});
		ReadField[Utils.GetHash("Speed", "int")] = 
		ReadField[Utils.GetHash(6010198075988429013, 1)] = 
		((br, obj) =>
		{ 
			obj.Speed = br.ReadInt32(); 
		});
		ReadField[Utils.GetHash("MoveChance", "int")] = 
		ReadField[Utils.GetHash(9180734691534659050, 1)] = 
		((br, obj) =>
		{ 
			obj.MoveChance = br.ReadInt32(); 
		});
		ReadField[Utils.GetHash("MinDangers", "int")] = 
		ReadField[Utils.GetHash(6763598711126837695, 1)] = 
		((br, obj) =>
		{ 
			obj.MinDangers = br.ReadInt32(); 
		});
		ReadField[Utils.GetHash("MaxDangers", "int")] = 
		ReadField[Utils.GetHash(6763598722384349875, 1)] = 
		((br, obj) =>
		{ 
			obj.MaxDangers = br.ReadInt32(); 
		});
		ReadField[Utils.GetHash("SpawnSeasons", "List<Season>")] = 
		ReadField[Utils.GetHash(7435913217622225202, 8588829918543060351)] = 
		((br, obj) =>
		{ 
			int objID = 0; 
			int arrayLen = 0; 
			arrayLen = br.ReadInt32(); 
			if (arrayLen == -1)
			{ 
				obj.SpawnSeasons = null; 
			} 
			else 
			{ 
				obj.SpawnSeasons = new List<Season>(); 
				for (int i_ = 0; i_ < arrayLen; i_++) 
				{ 
					objID = br.ReadInt32(); 
					if (objID == -1)
					{ 
						obj.SpawnSeasons.Add(null); 
					} 
					else if (objID == -2) 
					{ 
						long static_ID = br.ReadInt64(); 
						if (static_ID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ID)) 
						{ 
							obj.SpawnSeasons.Add((Season)ClassCreator.StaticObjects[static_ID]); 
						} 
						else 
						{ 
							obj.SpawnSeasons.Add(null); 
						} 
					} 
					else if (br.ContainReadObject(objID)) 
					{ 
						obj.SpawnSeasons.Add((Season)br.GetReadObject(objID)); 
					} 
					else 
					{ 
						Season readObj = ClassCreator.Create(br.ReadString()) as Season; 
						if (readObj != null) 
						{ 
							br.AddToReadObject(objID, readObj); 
							readObj.DeserializeBinVersionSafe(br); 
						} 
						obj.SpawnSeasons.Add(readObj); 
					} 
				} 
			}; 
		});
		ReadField[Utils.GetHash("FillRate", "int")] = 
		ReadField[Utils.GetHash(1066605662487870498, 1)] = 
		((br, obj) =>
		{ 
			obj.FillRate = br.ReadInt32(); 
		});
		ReadField[Utils.GetHash("GenerationType", "eAreaGenerationType")] = 
		ReadField[Utils.GetHash(6254752490814865178, 4597427544374016226)] = 
		((br, obj) =>
		{ 
			obj.GenerationType = (eAreaGenerationType)br.ReadInt32(); 
		});
		}
		#endregion
		/// <summary>
		/// Reads the field count and then that many field blocks. Any exception stops reading, is
		/// logged through Error.AddError and makes the result false; fields read before the failure
		/// keep their new values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool bRes = true;
			try
			{
			int count = br.ReadInt32();
			for(int i = 0; i < count; i++)
			{
			    DeserializeFieldVersionSafe(br);
			}
			}
		    catch (Exception x)
			{
			    bRes = false;
				Error.AddError(x.Message, "");
			}
			return bRes;
		}
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// Keys are read back as strings, matching the string keys of ReadField that GetHash
			// produces.
			string hashID = br.ReadString();
			string hashName = br.ReadString();
			// Despite its name this is the end-of-block position the writer patched into the slot;
			// jumping to it skips the value.
			int startPosition = br.ReadInt32();
            // A known key runs its delegate, which leaves br at the end of the value without using
            // the stored position.
            if (ReadField.ContainsKey(hashID))
            {
            	ReadField[hashID](br, this); 
                return;
            }
			Error.AddError("DeserializeBinVersionSafe: HashID AreaType." + hashName + " not found. Try load by hashName...", "");

			// Falls back to the second key; a match here still leaves the logged message from the
			// first lookup.
			if (ReadField.ContainsKey(hashName))
            {
            	ReadField[hashName](br, this); 
                return;
            }
			Error.AddError("DeserializeBinVersionSafe: HashName AreaType." + hashName + " not found. Goto next field.", "");
			// Neither key is registered: jump past the whole value and go on with the next block.
			br.Position = startPosition;
			return;
		}

		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				// The bool result is not passed on by this and the byte-array overloads; a failed
				// read shows up only through Error.AddError.
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}

		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data)) 
			{
				DeserializeBinVersionSafe(br);
			}
		}

		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) 
			{
				DeserializeBinVersionSafe(br);
			}
		}

		public static AreaType DeserializeObjectVersionSafe(byte[] data)
		{ 
			using (GBufferReader br = new GBufferReader(data)) 
			{ 
				return DeserializeObjectVersionSafe(br); 
			} 
		} 

		/// <summary>
		/// Returns the object even when reading failed, holding whatever fields were read before
		/// the failure.
		/// </summary>
		public static AreaType DeserializeObjectVersionSafe(GBufferReader br)
		{ 
			AreaType initObj = new AreaType(); 
			initObj.DeserializeBinVersionSafe(br); 
			return initObj; 
		}
		#endregion

		#region Расчет размера объекта для сохранения
		/// <summary>
		/// Adds to pc the number of items Save will write for this object so a progress total can
		/// be shown: the opening and closing items, one per field Save writes, and for references
		/// either one item or the referenced object's own count. It must test the same conditions
		/// as Save; for example ID set, Distance 5, MoveChance 100, a static DangerType and two
		/// static biomes add 2 + 1 + 1 + 1 + 1 + (2 + 2 + 1) = 11.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
		    if (ID != 0)
		    {
		    	pc.IncMax();
			}
		    if (Name_TagID != 0)
		    {
		    	pc.IncMax();
			}
		    if (Description_TagID != 0)
		    {
		    	pc.IncMax();
			}
			if (DangerType != null)
			{
				if (DangerType.DangerType_ObjectID != 0)
				{
					pc.IncMax();
				}
				else
				{
					// pc.ObjSet holds hash codes already counted, so an object referenced twice is
					// counted in full once and as a single item the next time, as Save writes it.
					if (!pc.ObjSet.Contains(DangerType.GetHashCode()))
					{
						pc.ObjSet.Add(DangerType.GetHashCode());
						DangerType.CalcMaxSize(pc);
					}
					else 
					{
						pc.IncMax();
					}
				}
			};
			if (AllowedBiomes != null)
			{
				// Counts the list's opening item and its Count item; the IncMax after the loop
				// counts the closing item.
				pc.IncMax();
				pc.IncMax();
				for (int i_ = 0; i_ < AllowedBiomes.Count; i_++)
				{
						if (AllowedBiomes[i_] != null)
						{
							if (AllowedBiomes[i_].clBiomeType_ObjectID != 0)
							{
								pc.IncMax();
							}
							else
							{
								if (!pc.ObjSet.Contains(AllowedBiomes[i_].GetHashCode()))
								{
									pc.ObjSet.Add(AllowedBiomes[i_].GetHashCode());
									AllowedBiomes[i_].CalcMaxSize(pc);
								}
								else 
								{
									pc.IncMax();
								}
							}
						}
						else
						{
							pc.IncMax();
						}
				}
				pc.IncMax();
			};
		    if (MoveBehaviour != eMoveBehaviour.None)
		    {
		    	pc.IncMax();
			}
		    if (Distance != 0)
		    {
		    	pc.IncMax();
			}
		    if (Speed != 0)
		    {
		    	pc.IncMax();
			}
		    if (MoveChance != 0)
		    {
		    	pc.IncMax();
			}
		    if (MinDangers != 0)
		    {
		    	pc.IncMax();
			}
		    if (MaxDangers != 0)
		    {
		    	pc.IncMax();
			}
			if (SpawnSeasons != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i_ = 0; i_ < SpawnSeasons.Count; i_++)
				{
						if (SpawnSeasons[i_] != null)
						{
							if (SpawnSeasons[i_].Season_ObjectID != 0)
							{
								pc.IncMax();
							}
							else
							{
								if (!pc.ObjSet.Contains(SpawnSeasons[i_].GetHashCode()))
								{
									pc.ObjSet.Add(SpawnSeasons[i_].GetHashCode());
									SpawnSeasons[i_].CalcMaxSize(pc);
								}
								else 
								{
									pc.IncMax();
								}
							}
						}
						else
						{
							pc.IncMax();
						}
				}
				pc.IncMax();
			};
		    if (FillRate != 0)
		    {
		    	pc.IncMax();
			}
		    if (GenerationType != eAreaGenerationType.FillRate)
		    {
		    	pc.IncMax();
			}
			pc.MaxValue++;
		}
		#endregion

		#region Сохранение объекта во внешний файл
		/// <summary>
		/// Сохранение
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			// The total is computed only when a progress object is given. FileStringSaver builds
			// the whole content in memory, and the file is written in one step at the end.
			if (prg != null)
			{
				CalcMaxSize(prg);
			};
			byte[] data = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// Top-level call: the class ID string is also passed as objID, and the object's
				// hash code cast to uint becomes its Hash.
				Save(fs, "AreaType", "3B679C97420CFDD3", ((uint)GetHashCode()).ToString(), "");
				data = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, data);
		}

		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			// Unlike Save, the file name goes to FileStringSaver, which writes the file itself.
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "AreaType", "3B679C97420CFDD3", ((uint)GetHashCode()).ToString(), "");
			}
		}

		/// <summary>
		/// Writes this object as an opening 'O' item, one 'P' item per non-default field, nested
		/// 'O' to 'E' groups for lists and first-seen referenced objects, and a closing 'E' item
		/// with the same objID. Load relies on that 'E' item to know where this object ends. Fields
		/// at 0 or their default enum value are left out, so Load keeps whatever value the object
		/// already had.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// An empty objID, as used for list elements, writes a header without class or field
			// ID.
			if (objID != "")
			{
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "3B679C97420CFDD3", FieldID = objID, KeyValue = key, Hash = objHash });
			}
			else
			{
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}
			if (ID != 0)
			{
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
			}; 
			if (Name_TagID != 0)
			{
				fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
			}; 
			if (Description_TagID != 0)
			{
				fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
			}; 
			if (DangerType != null)
			{
				if (DangerType.DangerType_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "DangerType", ClassID = "6B660B734E061114", FieldType = "Class", FieldID = "73679C9CE60D012D", StaticID = DangerType.DangerType_ObjectID.ToString() });
				}
				else
				{
					// fs.ObjSet holds hash codes of objects already written; the code is added
					// before the nested Save, so a reference back to this DangerType from inside
					// it is written as a Hash-only item that Load finds in its table.
					if (!fs.ObjSet.Contains(DangerType.GetHashCode()))
					{
						fs.ObjSet.Add(DangerType.GetHashCode());
						DangerType.Save(fs, "DangerType", "73679C9CE60D012D", ((uint)DangerType.GetHashCode()).ToString(), "");
					}
					else 
					{
						fs.Write(new FSItem('P') { Name = "DangerType", Hash = ((uint)DangerType.GetHashCode()).ToString(), ClassID = "6B660B734E061114", FieldType = "Class", FieldID = "73679C9CE60D012D" });
					}
				}
			}; 
			if (AllowedBiomes != null)
			{
				// A list is an 'O' header, a Count item, one entry per element and an 'E' item
				// with the same FieldID; two static biomes give five items in all.
				fs.Write(new FSItem('O') { Name = "AllowedBiomes", FieldID = "1B687AB77D05964B", ListType = "List", FieldType = "Class", ClassID = "6E8284C56B024469", Hash = ((uint)AllowedBiomes.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AllowedBiomes.Count.ToString() });
				for (int i_ = 0; i_ < AllowedBiomes.Count; i_++)
				{
						if (AllowedBiomes[i_] != null)
						{
							if (AllowedBiomes[i_].clBiomeType_ObjectID != 0)
							{
								fs.Write(new FSItem('P') { Name = "AllowedBiomes[" + i_ + "]", StaticID = AllowedBiomes[i_].clBiomeType_ObjectID.ToString() });
							}
							else
						{
							if (!fs.ObjSet.Contains(AllowedBiomes[i_].GetHashCode()))
							{
								fs.ObjSet.Add(AllowedBiomes[i_].GetHashCode());
									AllowedBiomes[i_].Save(fs, "AllowedBiomes[" + i_ + "]", "", ((uint)AllowedBiomes[i_].GetHashCode()).ToString(), "");
								}
							else 
								{
									fs.Write(new FSItem('P') { Name = "AllowedBiomes[" + i_ + "]", Hash = ((uint)AllowedBiomes[i_].GetHashCode()).ToString() });
								}
							}
						}
						else
						{
							// A null element becomes a 'P' item with the text null; Load leaves
							// that slot null since the item has no static ID, no known hash and is
							// not an opening item.
							fs.Write(new FSItem('P') { Name = "AllowedBiomes[" + i_ + "]", Value = "null" });
						}
				}
				fs.Write(new FSItem('E') { Name = "AllowedBiomes", FieldID = "1B687AB77D05964B" });
			}; 
			if (MoveBehaviour != eMoveBehaviour.None)
			{
				fs.Write(new FSItem('P') { Name = "MoveBehaviour", FieldID = "53679CA5720D04A1", FieldType = "Enum", ClassID = "4BA00CCDDC06E593", Value = MoveBehaviour.ToString() });
			}; 
		    	if (Distance != 0)
		    	{
					fs.Write(new FSItem('P') { Name = "Distance", FieldType = "Int", FieldID = "776879E7890592E1", Value = Distance.ToString() });
				}; 
		    	if (Speed != 0)
		    	{
					fs.Write(new FSItem('P') { Name = "Speed", FieldType = "Int", FieldID = "5368834E8506C8D5", Value = Speed.ToString() });
				}; 
		    	// MoveChance 0 is left out, so loading keeps the object's current value, which is
		    	// 100 for a new object.
		    	if (MoveChance != 0)
		    	{
					fs.Write(new FSItem('P') { Name = "MoveChance", FieldType = "Int", FieldID = "7F68858F72075DEA", Value = MoveChance.ToString() });
				}; 
		    	if (MinDangers != 0)
		    	{
					fs.Write(new FSItem('P') { Name = "MinDangers", FieldType = "Int", FieldID = "5DDD2131540149BF", Value = MinDangers.ToString() });
				}; 
		    	if (MaxDangers != 0)
		    	{
					fs.Write(new FSItem('P') { Name = "MaxDangers", FieldType = "Int", FieldID = "5DDD2133F3014AB3", Value = MaxDangers.ToString() });
				}; 
			if (SpawnSeasons != null)
			{
				fs.Write(new FSItem('O') { Name = "SpawnSeasons", FieldID = "6731ABAC9D013132", ListType = "List", FieldType = "Class", ClassID = "7731A74E2B019D7F", Hash = ((uint)SpawnSeasons.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = SpawnSeasons.Count.ToString() });
				for (int i_ = 0; i_ < SpawnSeasons.Count; i_++)
				{
						if (SpawnSeasons[i_] != null)
						{
							if (SpawnSeasons[i_].Season_ObjectID != 0)
							{
								fs.Write(new FSItem('P') { Name = "SpawnSeasons[" + i_ + "]", StaticID = SpawnSeasons[i_].Season_ObjectID.ToString() });
							}
							else
						{
							if (!fs.ObjSet.Contains(SpawnSeasons[i_].GetHashCode()))
							{
								fs.ObjSet.Add(SpawnSeasons[i_].GetHashCode());
									SpawnSeasons[i_].Save(fs, "SpawnSeasons[" + i_ + "]", "", ((uint)SpawnSeasons[i_].GetHashCode()).ToString(), "");
								}
							else 
								{
									fs.Write(new FSItem('P') { Name = "SpawnSeasons[" + i_ + "]", Hash = ((uint)SpawnSeasons[i_].GetHashCode()).ToString() });
								}
							}
						}
						else
						{
							fs.Write(new FSItem('P') { Name = "SpawnSeasons[" + i_ + "]", Value = "null" });
						}
				}
				fs.Write(new FSItem('E') { Name = "SpawnSeasons", FieldID = "6731ABAC9D013132" });
			}; 
		    	if (FillRate != 0)
		    	{
					fs.Write(new FSItem('P') { Name = "FillRate", FieldType = "Int", FieldID = "0ECD5832EC027C22", Value = FillRate.ToString() });
				}; 
		    	if (GenerationType != eAreaGenerationType.FillRate)
		    	{
					fs.Write(new FSItem('P') { Name = "GenerationType", FieldID = "56CD584055027F1A", FieldType = "Enum", ClassID = "3FCD57FE4F0278E2", Value = GenerationType.ToString() });
				}; 
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		/// <summary>
		/// Загрузка
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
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

		/// <summary>
		/// Reads items until the 'E' item that closes this object or the end of the stream,
		/// choosing a handler by FieldID. A nested object is loaded by its own Load on the same
		/// reader, which consumes items through that object's closing item, so this loop resumes
		/// after it.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem fsItem = sr.Read();
				// The first 'E' item reached at this level is taken as this object's end; nested
				// groups are consumed by their own handlers before it can reach here.
				if (fsItem.Mode == 'E')
				{
					return;
				}
				switch (fsItem.FieldID)
				{
					#region Чтение поля ID
					case "357FA9A67F0609F1":
					// A 'P' item of the expected type is read directly. On a type mismatch the
					// case reads on until an 'E' item with this FieldID or the end of the stream;
					// the other field cases work the same way.
					if ((fsItem.FieldType == "Long")) 
					{ 
						FSItem readItem = fsItem; 
						if (readItem.Mode == 'E' && readItem.FieldID == "357FA9A67F0609F1")
						{ 
							continue; 
						} 
						ID = readItem.AsLong();
						continue;
					}
					else 
					if (fsItem.Mode == 'E' && fsItem.FieldID == "357FA9A67F0609F1") 
					{ 
						continue; 
					} 
					do { 
					    FSItem t = sr.Read(); 
					    if (t.Mode == 'E' && t.FieldID == "357FA9A67F0609F1") { break; } 
					} while (!sr.EndFile); 
					continue;
					#endregion
					#region Чтение поля Name
					case "6F7FA9A2B20607D9":
					if ((fsItem.FieldType == "Long")) 
					{ 
						FSItem readItem = fsItem; 
						if (readItem.Mode == 'E' && readItem.FieldID == "6F7FA9A2B20607D9")
						{ 
							continue; 
						} 
						Name_TagID = readItem.AsLong();
						continue;
					}
					else 
					if (fsItem.Mode == 'E' && fsItem.FieldID == "6F7FA9A2B20607D9") 
					{ 
						continue; 
					} 
					do { 
					    FSItem t = sr.Read(); 
					    if (t.Mode == 'E' && t.FieldID == "6F7FA9A2B20607D9") { break; } 
					} while (!sr.EndFile); 
					continue;
					#endregion
					#region Чтение поля Description
					case "17976768E706B668":
					if ((fsItem.FieldType == "Long")) 
					{ 
						FSItem readItem = fsItem; 
						if (readItem.Mode == 'E' && readItem.FieldID == "17976768E706B668")
						{ 
							continue; 
						} 
						Description_TagID = readItem.AsLong();
						continue;
					}
					else 
					if (fsItem.Mode == 'E' && fsItem.FieldID == "17976768E706B668") 
					{ 
						continue; 
					} 
					do { 
					    FSItem t = sr.Read(); 
					    if (t.Mode == 'E' && t.FieldID == "17976768E706B668") { break; } 
					} while (!sr.EndFile); 
					continue;
					#endregion
					#region Чтение поля DangerType
					case "73679C9CE60D012D":
					if ((fsItem.FieldType == "Class") && (fsItem.ClassID == "6B660B734E061114")) 
					{ 
						FSItem readItem = fsItem; 
						if (readItem.Mode == 'E' && readItem.FieldID == "73679C9CE60D012D")
						{ 
							continue; 
						} 
						long static_ID = 0;
						uint obj_ID = 0;
						DangerType readObject = null;
						// Resolution order: a nonzero static ID registered in
						// ClassCreator.StaticObjects; else a nonzero hash already in the reader's
						// table; else, for an opening item, a new DangerType registered under its
						// hash before its own Load so back-references resolve to it. A 'P' item
						// with an unknown hash leaves DangerType null.
						if (!string.IsNullOrEmpty(readItem.StaticID) && readItem.StaticID != "0")
						{
							long.TryParse(readItem.StaticID, out static_ID);
						}
						if (static_ID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ID))
						{
							readObject = (DangerType)ClassCreator.StaticObjects[static_ID];
						}
						else
						{
							if (!string.IsNullOrEmpty(readItem.Hash) && readItem.Hash != "0")
							{
								uint.TryParse(readItem.Hash, out obj_ID);
							}
							if (obj_ID != 0 && sr.Exists(obj_ID))
							{
								readObject = (DangerType)sr.Objects[obj_ID];
							}
							else if (readItem.Mode != 'P')
							{
								readObject = new DangerType();
								if (obj_ID != 0)
								{
									sr.Objects[obj_ID] = readObject;
								}
								readObject.Load(sr);
							}
						} 

						DangerType = readObject;
						continue;
					}
					else 
					if (fsItem.Mode == 'E' && fsItem.FieldID == "73679C9CE60D012D") 
					{ 
						continue; 
					} 
					do { 
					    FSItem t = sr.Read(); 
					    if (t.Mode == 'E' && t.FieldID == "73679C9CE60D012D") { break; } 
					} while (!sr.EndFile); 
					continue;
					#endregion
					#region Чтение поля AllowedBiomes
					case "1B687AB77D05964B":
					{
						FSItem readItem = fsItem; 
						if ((fsItem.ListType == "List") && (fsItem.FieldType == "Class") && (fsItem.ClassID == "6E8284C56B024469")) 
						{ 
						// The item after the list header is the Count item; a missing or
						// unparsable value gives count 0.
						readItem = sr.Read();
						int.TryParse(readItem.Value, out int count);
						// The list is pre-filled with count nulls and filled by index, so elements
						// that don't resolve stay null.
						AllowedBiomes = new List<clBiomeType>(new clBiomeType[count]);
						for (int i = 0; i < count; i++) 
						{ 
						FSItem readItem2 = sr.Read(); 
						// An early 'E' for this list ends it before count elements and is kept in
						// readItem so the scan below stops there.
						if (readItem2.Mode == 'E' && readItem2.FieldID == "1B687AB77D05964B")
						{ 
							readItem = readItem2; 
							break; 
						} 
						long static_ID = 0;
						uint obj_ID = 0;
						clBiomeType readObject = null;
						if (!string.IsNullOrEmpty(readItem2.StaticID) && readItem2.StaticID != "0")
						{
							long.TryParse(readItem2.StaticID, out static_ID);
						}
						if (static_ID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ID))
						{
							readObject = (clBiomeType)ClassCreator.StaticObjects[static_ID];
						}
						else
						{
							if (!string.IsNullOrEmpty(readItem2.Hash) && readItem2.Hash != "0")
							{
								uint.TryParse(readItem2.Hash, out obj_ID);
							}
							if (obj_ID != 0 && sr.Exists(obj_ID))
							{
								readObject = (clBiomeType)sr.Objects[obj_ID];
							}
							else if (readItem2.Mode != 'P')
							{
								readObject = new clBiomeType();
								if (obj_ID != 0)
								{
									sr.Objects[obj_ID] = readObject;
								}
								readObject.Load(sr);
							}
						} 

						AllowedBiomes[i] = readObject;
						} 
						} 
						// Normally readItem is still the Count item, so the do-while reads the
						// list's own 'E' item after the last element; with count 2 it reads Count,
						// two elements, then the 'E'. If the header didn't match, readItem is the
						// header and the loop skips the whole group.
						if (readItem.Mode == 'E' && readItem.FieldID == "1B687AB77D05964B") 
						{ 
							continue; 
						} 
						do { 
						    readItem = sr.Read(); 
						    if (readItem.Mode == 'E' && readItem.FieldID == "1B687AB77D05964B") { break; } 
						} while (!sr.EndFile); 
						continue;
					}
					#endregion
					#region Чтение поля MoveBehaviour
					case "53679CA5720D04A1":
					if ((fsItem.FieldType == "Enum") && (fsItem.ClassID == "4BA00CCDDC06E593")) 
					{ 
						FSItem readItem = fsItem; 
						if (readItem.Mode == 'E' && readItem.FieldID == "53679CA5720D04A1")
						{ 
							continue; 
						} 
						// An empty value keeps None; a value TryParse can't read makes enumVal the
						// enum's zero value.
						eMoveBehaviour enumVal = eMoveBehaviour.None; 
						if (!string.IsNullOrEmpty(readItem.Value))
						{ 
							Enum.TryParse(readItem.Value, out enumVal);
						} 
						MoveBehaviour = enumVal;
						continue;
					}
					else 
					if (fsItem.Mode == 'E' && fsItem.FieldID == "53679CA5720D04A1") 
					{ 
						continue; 
					} 
					do { 
					    FSItem t = sr.Read(); 
					    if (t.Mode == 'E' && t.FieldID == "53679CA5720D04A1") { break; } 
					} while (!sr.EndFile); 
					continue;
					#endregion
					#region Чтение поля Distance
					case "776879E7890592E1":
					if ((fsItem.FieldType == "Int")) 
					{ 
						FSItem readItem = fsItem; 
						if (readItem.Mode == 'E' && readItem.FieldID == "776879E7890592E1")
						{ 
							continue; 
						} 
						Distance = readItem.AsInt();
						continue;
					}
					else 
					if (fsItem.Mode == 'E' && fsItem.FieldID == "776879E7890592E1") 
					{ 
						continue; 
					} 
					do { 
					    FSItem t = sr.Read(); 
					    if (t.Mode == 'E' && t.FieldID == "776879E7890592E1") { break; } 
					} while (!sr.EndFile); 
					continue;
					#endregion
					#region Чтение поля Speed
					case "5368834E8506C8D5":
					if ((fsItem.FieldType == "Int")) 
					{ 
						FSItem readItem = fsItem; 
						if (readItem.Mode == 'E' && readItem.FieldID == "5368834E8506C8D5")
						{ 
							continue; 
						} 
						Speed = readItem.AsInt();
						continue;
					}
					else 
					if (fsItem.Mode == 'E' && fsItem.FieldID == "5368834E8506C8D5") 
					{ 
						continue; 
					} 
					do { 
					    FSItem t = sr.Read(); 
					    if (t.Mode == 'E' && t.FieldID == "5368834E8506C8D5") { break; } 
					} while (!sr.EndFile); 
					continue;
					#endregion
					#region Чтение поля MoveChance
					case "7F68858F72075DEA":
					if ((fsItem.FieldType == "Int")) 
					{ 
						FSItem readItem = fsItem; 
						if (readItem.Mode == 'E' && readItem.FieldID == "7F68858F72075DEA")
						{ 
							continue; 
						} 
						MoveChance = readItem.AsInt();
						continue;
					}
					else 
					if (fsItem.Mode == 'E' && fsItem.FieldID == "7F68858F72075DEA") 
					{ 
						continue; 
					} 
					do { 
					    FSItem t = sr.Read(); 
					    if (t.Mode == 'E' && t.FieldID == "7F68858F72075DEA") { break; } 
					} while (!sr.EndFile); 
					continue;
					#endregion
					#region Чтение поля MinDangers
					case "5DDD2131540149BF":
					if ((fsItem.FieldType == "Int")) 
					{ 
						FSItem readItem = fsItem; 
						if (readItem.Mode == 'E' && readItem.FieldID == "5DDD2131540149BF")
						{ 
							continue; 
						} 
						MinDangers = readItem.AsInt();
						continue;
					}
					else 
					if (fsItem.Mode == 'E' && fsItem.FieldID == "5DDD2131540149BF") 
					{ 
						continue; 
					} 
					do { 
					    FSItem t = sr.Read(); 
					    if (t.Mode == 'E' && t.FieldID == "5DDD2131540149BF") { break; } 
					} while (!sr.EndFile); 
					continue;
					#endregion
					#region Чтение поля MaxDangers
					case "5DDD2133F3014AB3":
					if ((fsItem.FieldType == "Int")) 
					{ 
						FSItem readItem = fsItem; 
						if (readItem.Mode == 'E' && readItem.FieldID == "5DDD2133F3014AB3")
						{ 
							continue; 
						} 
						MaxDangers = readItem.AsInt();
						continue;
					}
					else 
					if (fsItem.Mode == 'E' && fsItem.FieldID == "5DDD2133F3014AB3") 
					{ 
						continue; 
					} 
					do { 
					    FSItem t = sr.Read(); 
					    if (t.Mode == 'E' && t.FieldID == "5DDD2133F3014AB3") { break; } 
					} while (!sr.EndFile); 
					continue;
					#endregion
					#region Чтение поля SpawnSeasons
					case "6731ABAC9D013132":
					{
						FSItem readItem = fsItem; 
						if ((fsItem.ListType == "List") && (fsItem.FieldType == "Class") && (fsItem.ClassID == "7731A74E2B019D7F")) 
						{ 
						readItem = sr.Read();
						int.TryParse(readItem.Value, out int count);
						SpawnSeasons = new List<Season>(new Season[count]);
						for (int i = 0; i < count; i++) 
						{ 
						FSItem readItem2 = sr.Read(); 
						if (readItem2.Mode == 'E' && readItem2.FieldID == "6731ABAC9D013132")
						{ 
							readItem = readItem2; 
							break; 
						} 
						long static_ID = 0;
						uint obj_ID = 0;
						Season readObject = null;
						if (!string.IsNullOrEmpty(readItem2.StaticID) && readItem2.StaticID != "0")
						{
							long.TryParse(readItem2.StaticID, out static_ID);
						}
						if (static_ID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ID))
						{
							readObject = (Season)ClassCreator.StaticObjects[static_ID];
						}
						else
						{
							if (!string.IsNullOrEmpty(readItem2.Hash) && readItem2.Hash != "0")
							{
								uint.TryParse(readItem2.Hash, out obj_ID);
							}
							if (obj_ID != 0 && sr.Exists(obj_ID))
							{
								readObject = (Season)sr.Objects[obj_ID];
							}
							else if (readItem2.Mode != 'P')
							{
								readObject = new Season();
								if (obj_ID != 0)
								{
									sr.Objects[obj_ID] = readObject;
								}
								readObject.Load(sr);
							}
						} 

						SpawnSeasons[i] = readObject;
						} 
						} 
						if (readItem.Mode == 'E' && readItem.FieldID == "6731ABAC9D013132") 
						{ 
							continue; 
						} 
						do { 
						    readItem = sr.Read(); 
						    if (readItem.Mode == 'E' && readItem.FieldID == "6731ABAC9D013132") { break; } 
						} while (!sr.EndFile); 
						continue;
					}
					#endregion
					#region Чтение поля FillRate
					case "0ECD5832EC027C22":
					if ((fsItem.FieldType == "Int")) 
					{ 
						FSItem readItem = fsItem; 
						if (readItem.Mode == 'E' && readItem.FieldID == "0ECD5832EC027C22")
						{ 
							continue; 
						} 
						FillRate = readItem.AsInt();
						continue;
					}
					else 
					if (fsItem.Mode == 'E' && fsItem.FieldID == "0ECD5832EC027C22") 
					{ 
						continue; 
					} 
					do { 
					    FSItem t = sr.Read(); 
					    if (t.Mode == 'E' && t.FieldID == "0ECD5832EC027C22") { break; } 
					} while (!sr.EndFile); 
					continue;
					#endregion
					#region Чтение поля GenerationType
					case "56CD584055027F1A":
					if ((fsItem.FieldType == "Enum") && (fsItem.ClassID == "3FCD57FE4F0278E2")) 
					{ 
						FSItem readItem = fsItem; 
						if (readItem.Mode == 'E' && readItem.FieldID == "56CD584055027F1A")
						{ 
							continue; 
						} 
						eAreaGenerationType enumVal = eAreaGenerationType.FillRate; 
						if (!string.IsNullOrEmpty(readItem.Value))
						{ 
							Enum.TryParse(readItem.Value, out enumVal);
						} 
						GenerationType = enumVal;
						continue;
					}
					else 
					if (fsItem.Mode == 'E' && fsItem.FieldID == "56CD584055027F1A") 
					{ 
						continue; 
					} 
					do { 
					    FSItem t = sr.Read(); 
					    if (t.Mode == 'E' && t.FieldID == "56CD584055027F1A") { break; } 
					} while (!sr.EndFile); 
					continue;
					#endregion
					// Items with an unknown FieldID are skipped one at a time.
					default : continue;
				}
			};
		}
		#endregion

		#region Загрузка и инициализация объекта из мода
		/// <summary>
		/// Parses the text, takes the root's "AreaType" object and applies it with
		/// LoadMod(ReadItem) only when it has fields. The root object is freed in finally, also
		/// when LoadMod throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject("AreaType");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							LoadMod(item);
						}
					}
					catch (Exception x)
					{
						throw x;
					}
					finally 
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Applies a mod on top of the current values: only keys present in sr change anything,
		/// unlike Deserialize, which resets the reference and lists first.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr != null) 
			{
		        // ID
				if (sr.Exists("ID")) 
				{
					ID = sr.ReadInt64("ID");
				};
		        // Name
				if (sr.Exists("Name")) 
				{
					Name_TagID = sr.ReadInt64("Name");
				};
		        // Description
				if (sr.Exists("Description")) 
				{
					Description_TagID = sr.ReadInt64("Description");
				};
			    long objectID = 0;
				ReadItem readItem = null;
				ReadItem readItems = null;
				string chVal = "";
				// DangerType
				if (sr.Exists("DangerType")) 
				{
					readItem = sr.ReadObject("DangerType");
					if (readItem != null) 
					{
						// ValueID replaces the reference with a static object from
						// ClassCreator.AllStaticObjects, and an unknown ValueID leaves it
						// unchanged; without ValueID the mod data is applied to the current
						// DangerType in place, or ignored if there is none.
						if (readItem.Exists("ValueID"))
						{
							objectID = readItem.ReadInt64("ValueID");
							if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) 
							{
								DangerType = (DangerType)ClassCreator.AllStaticObjects[objectID];
							}; 
						}
						else 
						{
							if (DangerType != null) DangerType.LoadMod(readItem);
						}
					}
				}; 
				// AllowedBiomes
				readItems = sr.ReadObject("AllowedBiomes");
				if (readItems != null) 
				{
					// Each entry is matched to an existing element by static object ID and patched
					// in place; entries without a nonzero StaticObjectID are ignored.
					foreach (var readPair in readItems.Fields) 
					{
						long staticObjectID = 0;
						if (readPair.Value.Exists("StaticObjectID"))
						{
							staticObjectID = readPair.Value.ReadInt64("StaticObjectID");
						}
						if (staticObjectID != 0)
						{
							clBiomeType curObj = null;
							foreach (var item in AllowedBiomes)
							{
								if (item.Static_ObjectID == staticObjectID)
								{
									curObj = item;
									break; 
								}
							}
							if (curObj != null) 
							{
								curObj.LoadMod(readPair.Value);
							}
							else if (sr.Exists("AllowedBiomes")) 
							{
								// An unmatched ID creates a new element, appends it and registers
								// it in both StaticObjects and AllStaticObjects under that ID,
								// replacing any earlier entry with the same ID.
								curObj = new clBiomeType();
								curObj.LoadMod(readPair.Value);
								AllowedBiomes.Add(curObj);
								if (readPair.Value.Exists("StaticObjectID")) 
								{
									curObj.clBiomeType_ObjectID = readPair.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[curObj.clBiomeType_ObjectID] = curObj;
									ClassCreator.AllStaticObjects[curObj.clBiomeType_ObjectID] = curObj;
								}; 
							}
						}
					}
				}
				// MoveBehaviour
				if (sr.Exists("MoveBehaviour")) 
				{
					eMoveBehaviour enumVal = eMoveBehaviour.None; 
					chVal = sr.ReadString("MoveBehaviour");
					if (!string.IsNullOrEmpty(chVal))
					{
						Enum.TryParse(chVal, out enumVal);
					}
					// An empty value keeps None, and an unreadable one gives the enum's zero
					// value.
					MoveBehaviour = enumVal;
				}; 
				// Distance
				if (sr.Exists("Distance")) 
				{
					Distance = sr.ReadInt32("Distance");
				};
				// Speed
				if (sr.Exists("Speed")) 
				{
					Speed = sr.ReadInt32("Speed");
				};
				// MoveChance
				if (sr.Exists("MoveChance")) 
				{
					MoveChance = sr.ReadInt32("MoveChance");
				};
				// MinDangers
				if (sr.Exists("MinDangers")) 
				{
					MinDangers = sr.ReadInt32("MinDangers");
				};
				// MaxDangers
				if (sr.Exists("MaxDangers")) 
				{
					MaxDangers = sr.ReadInt32("MaxDangers");
				};
				// SpawnSeasons
				readItems = sr.ReadObject("SpawnSeasons");
				// SpawnSeasons is merged the same way as AllowedBiomes, with new seasons
				// registered under their static IDs.
				if (readItems != null) 
				{
					foreach (var readPair in readItems.Fields) 
					{
						long staticObjectID = 0;
						if (readPair.Value.Exists("StaticObjectID"))
						{
							staticObjectID = readPair.Value.ReadInt64("StaticObjectID");
						}
						if (staticObjectID != 0)
						{
							Season curObj = null;
							foreach (var item in SpawnSeasons)
							{
								if (item.Static_ObjectID == staticObjectID)
								{
									curObj = item;
									break; 
								}
							}
							if (curObj != null) 
							{
								curObj.LoadMod(readPair.Value);
							}
							else if (sr.Exists("SpawnSeasons")) 
							{
								curObj = new Season();
								curObj.LoadMod(readPair.Value);
								SpawnSeasons.Add(curObj);
								if (readPair.Value.Exists("StaticObjectID")) 
								{
									curObj.Season_ObjectID = readPair.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[curObj.Season_ObjectID] = curObj;
									ClassCreator.AllStaticObjects[curObj.Season_ObjectID] = curObj;
								}; 
							}
						}
					}
				}
				// FillRate
				if (sr.Exists("FillRate")) 
				{
					FillRate = sr.ReadInt32("FillRate");
				};
				// GenerationType
				if (sr.Exists("GenerationType")) 
				{
					eAreaGenerationType enumVal = eAreaGenerationType.FillRate; 
					chVal = sr.ReadString("GenerationType");
					if (!string.IsNullOrEmpty(chVal))
					{
						Enum.TryParse(chVal, out enumVal);
					}
					GenerationType = enumVal;
				}; 
			}
		}
		#endregion

		#region Инициализация объекта из мода
		/// <summary>
		/// Same wrapper as LoadMod(string), but it applies InitMod.
		/// </summary>
		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject("AreaType");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							InitMod(item);
						}
					}
					catch (Exception x)
					{
						throw x;
					}
					finally 
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// A narrower pass than LoadMod: it only rebinds DangerType by ValueID and passes InitMod
		/// on to list elements whose Static_ObjectID matches an entry. It adds no elements and sets
		/// no scalar fields.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr != null) 
			{
			    long objectID = 0;
				ReadItem readItem = null;
				ReadItem readItems = null;
				// DangerType
				if (sr.Exists("DangerType")) 
				{
					readItem = sr.ReadObject("DangerType");
					if (readItem != null && readItem.Exists("ValueID"))
					{
						objectID = readItem.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) 
						{
							DangerType = (DangerType)ClassCreator.AllStaticObjects[objectID];
						}; 
					}
				}; 
				// AllowedBiomes
				readItems = sr.ReadObject("AllowedBiomes");
				if (readItems != null) 
				{
					foreach (var readPair in readItems.Fields) 
					{
						long staticObjectID = 0;
						if (readPair.Value.Exists("StaticObjectID"))
						{
							staticObjectID = readPair.Value.ReadInt64("StaticObjectID");
						}
						if (staticObjectID != 0)
						{
							clBiomeType curObj = null;
							foreach (var item in AllowedBiomes)
							{
								if (item.Static_ObjectID == staticObjectID)
								{
									curObj = item;
									break; 
								}
							}
							if (curObj != null) 
							{
								curObj.InitMod(readPair.Value);
							}
						}
					}
				}
				// SpawnSeasons
				readItems = sr.ReadObject("SpawnSeasons");
				if (readItems != null) 
				{
					foreach (var readPair in readItems.Fields) 
					{
						long staticObjectID = 0;
						if (readPair.Value.Exists("StaticObjectID"))
						{
							staticObjectID = readPair.Value.ReadInt64("StaticObjectID");
						}
						if (staticObjectID != 0)
						{
							Season curObj = null;
							foreach (var item in SpawnSeasons)
							{
								if (item.Static_ObjectID == staticObjectID)
								{
									curObj = item;
									break; 
								}
							}
							if (curObj != null) 
							{
								curObj.InitMod(readPair.Value);
							}
						}
					}
				}
			}
		}
		#endregion

		#region Serialize
	    /// <summary>
	    /// Serialize
	    /// </summary>
		public override string Serialize(string tag_name)
		{
			// An empty tag name falls back to "AreaType", the default tag Deserialize also uses.
			if (tag_name == "") tag_name = "AreaType";
			using (GStringWriter sw = new GStringWriter()) 
			{
				Serialize(sw, tag_name); 
				return sw.ToString();
			}
		}

	    /// <summary>
	    /// Serialize to StringWriter
	    /// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			// Writes a keyed object: the ClassID constant that Deserialize checks, the ID and tag
			// fields, every int field even when 0, and the enum fields only when not default.
			if (tag_name == "") tag_name = "AreaType";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 4280562144301088211);
			// ID
		    sw.WriteField("ID", ID);
			// Name
		    sw.WriteField("Name", Name_TagID);
			// Description
		    sw.WriteField("Description", Description_TagID);
			// DangerType
			if (DangerType != null)
			{
				// Static references are written by ObjectID only; others always get a Hash field,
				// plus a nested object the first time this writer sees that hash.
				if (DangerType.DangerType_ObjectID != 0)
				{
					sw.WriteField("DangerType.ObjectID", DangerType.DangerType_ObjectID);
				}
				else
				{
					sw.WriteField("DangerType.Hash", DangerType.GetHashCode());
					if (!sw.ObjSet.Contains(DangerType.GetHashCode()))
					{
						DangerType.Serialize(sw, "DangerType");
						sw.ObjSet.Add(DangerType.GetHashCode());
					}
				}
			}; 
			// AllowedBiomes
			if (AllowedBiomes != null)
			{
				sw.WriteObject("AllowedBiomes");
				sw.WriteField("Count", AllowedBiomes.Count);
				// Null elements write nothing, so Deserialize finds no key for that index and
				// leaves it null. Key names carry the index, for example AllowedBiomes[1].Hash,
				// and Deserialize builds the same names.
				for (int i_ = 0; i_ < AllowedBiomes.Count; i_++)
				{
						if (AllowedBiomes[i_] != null)
						{
							if (AllowedBiomes[i_].clBiomeType_ObjectID != 0)
							{
								sw.WriteField("AllowedBiomes[" + i_ + "].ObjectID", AllowedBiomes[i_].clBiomeType_ObjectID);
							}
							else
							{
								sw.WriteField("AllowedBiomes[" + i_ + "].Hash", AllowedBiomes[i_].GetHashCode());
								if (!sw.ObjSet.Contains(AllowedBiomes[i_].GetHashCode()))
								{
									AllowedBiomes[i_].Serialize(sw, "AllowedBiomes[" + i_ + "]");
									sw.ObjSet.Add(AllowedBiomes[i_].GetHashCode());
								}
							}
						}
				}
				sw.WriteEndObject("AllowedBiomes");
			}; 
			// MoveBehaviour
			if (MoveBehaviour != eMoveBehaviour.None)
			{
				sw.WriteField("MoveBehaviour", MoveBehaviour.ToString());
			}; 
			// Distance
		    sw.WriteField("Distance", Distance);
			// Speed
		    sw.WriteField("Speed", Speed);
			// MoveChance
		    sw.WriteField("MoveChance", MoveChance);
			// MinDangers
		    sw.WriteField("MinDangers", MinDangers);
			// MaxDangers
		    sw.WriteField("MaxDangers", MaxDangers);
			// SpawnSeasons
			if (SpawnSeasons != null)
			{
				sw.WriteObject("SpawnSeasons");
				sw.WriteField("Count", SpawnSeasons.Count);
				for (int i_ = 0; i_ < SpawnSeasons.Count; i_++)
				{
						if (SpawnSeasons[i_] != null)
						{
							if (SpawnSeasons[i_].Season_ObjectID != 0)
							{
								sw.WriteField("SpawnSeasons[" + i_ + "].ObjectID", SpawnSeasons[i_].Season_ObjectID);
							}
							else
							{
								sw.WriteField("SpawnSeasons[" + i_ + "].Hash", SpawnSeasons[i_].GetHashCode());
								if (!sw.ObjSet.Contains(SpawnSeasons[i_].GetHashCode()))
								{
									SpawnSeasons[i_].Serialize(sw, "SpawnSeasons[" + i_ + "]");
									sw.ObjSet.Add(SpawnSeasons[i_].GetHashCode());
								}
							}
						}
				}
				sw.WriteEndObject("SpawnSeasons");
			}; 
			// FillRate
		    sw.WriteField("FillRate", FillRate);
			// GenerationType
			if (GenerationType != eAreaGenerationType.FillRate)
			{
				sw.WriteField("GenerationType", GenerationType.ToString());
			}; 
			sw.WriteEndObject(tag_name);
		}

	    /// <summary>
	    /// Deserialize
	    /// </summary>
		public static AreaType Deserialize(string data, string tag_name, bool isStatic = false)
		{
			// Returns null when the text has no root, no object under tag_name or no fields.
			// Otherwise it returns a new AreaType, but fills it only when ClassID matches the
			// constant Serialize writes; with another ClassID the result keeps its defaults.
			if (tag_name == "") tag_name = "AreaType";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							AreaType val = new AreaType();
							if (item.ReadInt64("ClassID") == 4280562144301088211)
							{
								val.Deserialize(item, isStatic);
							}
							return val;
						}
					}
					catch (Exception x)
					{
						throw x;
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
		/// Replaces the whole state: the reference and both lists are reset first, then every field
		/// is read from sr. Referenced objects are shared by hash through sr.StringReader.Objects,
		/// so two fields with the same hash end up with one instance.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			DangerType = null;
			AllowedBiomes = new List<clBiomeType>();
			SpawnSeasons = new List<Season>();
			if (sr != null) 
			{
				int objectHashID = 0;
				long objectID = 0;
				ReadItem readItem = null;
				ReadItem readItems = null;
				int count = 0;
				string chVal = "";
				// The static ID is taken only with isStatic. The first object registered under an
				// ID in AllStaticObjects stays; later ones with the same ID don't replace it. The
				// & operator evaluates both sides, so Exists is always called.
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					AreaType_ObjectID = sr.ReadInt64("StaticObjectID");
					if (AreaType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(AreaType_ObjectID))
					{
						ClassCreator.AllStaticObjects[AreaType_ObjectID] = this; 
					}
				}
		        // ID
				ID = sr.ReadInt64("ID");
		        // Name
				Name_TagID = sr.ReadInt64("Name");
		        // Description
				Description_TagID = sr.ReadInt64("Description");
				// DangerType
				if (sr.Exists("DangerType.ObjectID"))
				{
					// ObjectID is resolved against ClassCreator.StaticObjects, not
					// AllStaticObjects as in LoadMod; an unknown ID leaves DangerType null.
					objectID = sr.ReadInt64("DangerType.ObjectID");
					if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
					{
						DangerType = (DangerType)ClassCreator.StaticObjects[objectID];
					}
				}
				else if (sr.Exists("DangerType") || sr.Exists("DangerType.Hash")) 
				{
					// A hash this reader has already seen reuses the earlier instance; otherwise a
					// new DangerType is read from the nested object and stored under its hash for
					// later references.
					objectHashID = sr.ReadInt32("DangerType.Hash");
					if (objectHashID != 0 && sr.StringReader.Exists(objectHashID)) 
					{ 
						DangerType = (DangerType)sr.StringReader.Objects[objectHashID];
					} 
					else 
					{ 
						DangerType = new DangerType(); 
						readItem = sr.ReadObject("DangerType");
						DangerType.Deserialize(readItem, isStatic);
		                if (objectHashID != 0)
		                {
							sr.StringReader.Objects[objectHashID] = DangerType;
						}
					}
				}
				// AllowedBiomes
				readItems = sr.ReadObject("AllowedBiomes");
				if (readItems != null) 
				{
					count = readItems.ReadInt32("Count");
					// The list is sized by Count and pre-filled with nulls; each index is filled
					// from its own ObjectID, Hash or nested-object key.
					AllowedBiomes = new List<clBiomeType>(new clBiomeType[count]);
					for (int i_ = 0; i_ < count; i_++)
					{
						if (readItems.Exists("AllowedBiomes[" + i_ + "].ObjectID"))
						{
							objectID = readItems.ReadInt64("AllowedBiomes[" + i_ + "].ObjectID");
							if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
							{
								AllowedBiomes[i_] = (clBiomeType)ClassCreator.StaticObjects[objectID];
							}
						}
						else if (readItems.Exists("AllowedBiomes[" + i_ + "]") || readItems.Exists("AllowedBiomes[" + i_ + "].Hash"))
						{
							objectHashID = readItems.ReadInt32("AllowedBiomes[" + i_ + "].Hash");
							if (objectHashID != 0 && readItems.StringReader.Exists(objectHashID))
							{ 
								AllowedBiomes[i_] = (clBiomeType)readItems.StringReader.Objects[objectHashID];
							} 
							else 
							{ 
								AllowedBiomes[i_] = new clBiomeType(); 
								readItem = readItems.ReadObject("AllowedBiomes[" + i_ + "]");
								AllowedBiomes[i_].Deserialize(readItem, isStatic);
		                		if (objectHashID != 0)
		                		{
									readItems.StringReader.Objects[objectHashID] = AllowedBiomes[i_];
		                		}
							}
						}
					}
					
				}
				// MoveBehaviour
				{
					// A missing or empty MoveBehaviour gives None, matching Serialize, which
					// leaves None out.
					eMoveBehaviour enumVal = eMoveBehaviour.None; 
					chVal = sr.ReadString("MoveBehaviour");
					if (!string.IsNullOrEmpty(chVal))
					{
						Enum.TryParse(chVal, out enumVal);
					}
					MoveBehaviour = enumVal;
				}
				// Distance
				Distance = sr.ReadInt32("Distance");
				// Speed
				Speed = sr.ReadInt32("Speed");
				// MoveChance
				MoveChance = sr.ReadInt32("MoveChance");
				// MinDangers
				MinDangers = sr.ReadInt32("MinDangers");
				// MaxDangers
				MaxDangers = sr.ReadInt32("MaxDangers");
				// SpawnSeasons
				readItems = sr.ReadObject("SpawnSeasons");
				if (readItems != null) 
				{
					count = readItems.ReadInt32("Count");
					SpawnSeasons = new List<Season>(new Season[count]);
					for (int i_ = 0; i_ < count; i_++)
					{
						if (readItems.Exists("SpawnSeasons[" + i_ + "].ObjectID"))
						{
							objectID = readItems.ReadInt64("SpawnSeasons[" + i_ + "].ObjectID");
							if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
							{
								SpawnSeasons[i_] = (Season)ClassCreator.StaticObjects[objectID];
							}
						}
						else if (readItems.Exists("SpawnSeasons[" + i_ + "]") || readItems.Exists("SpawnSeasons[" + i_ + "].Hash"))
						{
							objectHashID = readItems.ReadInt32("SpawnSeasons[" + i_ + "].Hash");
							if (objectHashID != 0 && readItems.StringReader.Exists(objectHashID))
							{ 
								SpawnSeasons[i_] = (Season)readItems.StringReader.Objects[objectHashID];
							} 
							else 
							{ 
								SpawnSeasons[i_] = new Season(); 
								readItem = readItems.ReadObject("SpawnSeasons[" + i_ + "]");
								SpawnSeasons[i_].Deserialize(readItem, isStatic);
		                		if (objectHashID != 0)
		                		{
									readItems.StringReader.Objects[objectHashID] = SpawnSeasons[i_];
		                		}
							}
						}
					}
					
				}
				// FillRate
				FillRate = sr.ReadInt32("FillRate");
				// GenerationType
				{
					// A missing or empty GenerationType gives FillRate, matching Serialize, which
					// leaves FillRate out.
					eAreaGenerationType enumVal = eAreaGenerationType.FillRate; 
					chVal = sr.ReadString("GenerationType");
					if (!string.IsNullOrEmpty(chVal))
					{
						Enum.TryParse(chVal, out enumVal);
					}
					GenerationType = enumVal;
				}
			}
		}
		#endregion
    }

}
