/*
 * Holds a set of scores: a list of EssenceValue entries, a list of DrivingForceValue entries and
 * an integer MagicScore, with helpers that add to them or test them. The same state can be carried
 * through several separate formats: Pack/UnPack turn the object graph into a list of dictionaries,
 * SerializeBin/DeserializeBin write a binary stream in a fixed field order, the VersionSafe pair
 * adds per-field headers so unknown fields can be skipped, Save/Load write FSItem records, and
 * Serialize/Deserialize with LoadMod/InitMod use a GStringWriter/GStringReader tree. In the
 * binary, record and string encodings a list item is either null, a static object referenced by ID
 * through ClassCreator.StaticObjects, or a nested object written once and referred to by a hash
 * afterwards, so shared items come back as one instance. Each reader understands only its own
 * writer's output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using System.Linq;


using System.Threading;
using System.Xml.Serialization;
using System.Reflection;


namespace LogicEngine
{
	/// <summary>
	/// Instances come either from the parameterless constructor, which draws a HashID and raises
	/// OnObjectCreated, or from the copy constructor used by Clone and CloneObject, which does
	/// neither.
	/// </summary>
	public class ScoreContainer:IPackable, IClonable
	{
		/// <summary>
		/// Static hook invoked by the parameterless constructor with each new instance. Every
		/// reader here that builds a new ScoreContainer goes through that constructor, so the hook
		/// fires before the fields are filled. It is not raised for copies made with the copy
		/// constructor.
		/// </summary>
		public static Action<ScoreContainer> OnObjectCreated;
		/// <summary>
		/// Pack_ID holds the run ID of the last Pack that wrote this object and Pack_Num its number
		/// in that run; Pack compares Pack_ID with the current run so an object met twice is
		/// written once and referenced by number afterwards.
		/// </summary>
		public int Pack_Num = 0;
		public long Pack_ID = 0;
		public ScoreContainer PrototypeObject;

		/// <summary>
		/// Exposed as Static_ObjectID. When it is nonzero and registered in
		/// ClassCreator.StaticObjects, Pack emits only a reference. Deserialize sets it from
		/// StaticObjectID when isStatic is true.
		/// </summary>
		public long ScoreContainer_ObjectID = 0;
		/// <summary>
		/// Identity tag written into binary streams when this object sits in a list; 0 means not
		/// yet assigned, which the HashID getter fills in on first use.
		/// </summary>
		private int hashID = 0;
		
		private delegate void DReadScoreContainerField(GBufferReader br, ScoreContainer obj);
		/// <summary>
		/// Version-safe field readers keyed by two hash strings per field, one from a numeric ID
		/// pair and one from the field's name and type text. DeserializeFieldVersionSafe tries the
		/// first key and falls back to the second, so a field still loads when only one of them
		/// matches. Filled once by the static constructor.
		/// </summary>
		static Dictionary<string, DReadScoreContainerField> ReadField = new Dictionary<string, DReadScoreContainerField>();
		
		
		//HashBinary Read System.Collections.Generic.List`1[[LogicEngine.EssenceValue
		//, Assembly-CSharp, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]
		static void ReadScoreContainer_EssenceScore(GBufferReader br, ScoreContainer obj)
		{
			// Version-safe reader for EssenceScore, reached through ReadField. The data is a count
			// (-1 for a null list), then one tag per item: -1 for null, -2 followed by a 64-bit
			// static ID, a HashID already seen by this reader, or a new HashID followed by a type
			// name and the item's version-safe body.
			int typeHashCode = 0;
			int count = 0;
			count = br.ReadInt32();
			//Read Count Item=1
			if (count == -1) 
			{
				// A -1 count restores a null list rather than an empty one, matching what the
				// writer emits for null.
				obj.EssenceScore = null;
				return;
			}
			
			obj.EssenceScore = new System.Collections.Generic.List<LogicEngine.EssenceValue>();
			for (int index = 0; index < count; index++)
			{
				typeHashCode = br.ReadInt32();
				if (typeHashCode == -1) //NULL
				{
					obj.EssenceScore.Add( null);
				}
				else if (typeHashCode == -2)	//StaticObject
				{
					long staticObjectID = br.ReadInt64();
					// An ID of 0, or one not registered in ClassCreator.StaticObjects, gives a
					// null slot instead of an error, so the list keeps its full length.
					if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
					{
						obj.EssenceScore.Add((LogicEngine.EssenceValue)ClassCreator.StaticObjects[staticObjectID]);
					}
					else {
						obj.EssenceScore.Add(null);
					}
				}
				else if (br.ContainReadObject(typeHashCode))
				{	
					// The same HashID was met earlier in this stream, so that instance is reused
					// and shared items stay shared; `as` yields null if it is not an EssenceValue.
					obj.EssenceScore.Add( br.GetReadObject(typeHashCode) as LogicEngine.EssenceValue);
				}
				else 
				{
					string typeName = br.ReadString();	//read Type Name from Stream
					// ClassCreator.Create builds an instance from the type name read just before;
					// if the result is null or not an EssenceValue, the slot is filled with null.
					LogicEngine.EssenceValue createObject = ClassCreator.Create(typeName) as LogicEngine.EssenceValue;
					if (createObject != null)
					{
						// Registered before its body is read, so a reference back to the same
						// HashID from inside that body resolves to this instance instead of a
						// second copy.
						br.AddToReadObject(typeHashCode, createObject);
						// Items in this list are read in their version-safe form, so this field
						// must come from SerializeBinVersionSafe, not SerializeBin.
						createObject.DeserializeBinVersionSafe(br);
					}
					obj.EssenceScore.Add(createObject);
				}
			}
		}
		
		
		//HashBinary Read System.Int32
		//, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089]]
		static void ReadScoreContainer_MagicScore(GBufferReader br, ScoreContainer obj)
		{
			// The field's end position has already been consumed by DeserializeFieldVersionSafe,
			// so only the 32-bit value remains to read.
			obj.MagicScore = (int)br.ReadInt32();
		}
		
		
		//HashBinary Read System.Collections.Generic.List`1[[LogicEngine.DrivingForceValue
		//, Assembly-CSharp, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]
		static void ReadScoreContainer_DrivingForceScore(GBufferReader br, ScoreContainer obj)
		{
			// Same layout and tag rules as ReadScoreContainer_EssenceScore, applied to
			// DrivingForceScore with DrivingForceValue items.
			int typeHashCode = 0;
			int count = 0;
			count = br.ReadInt32();
			//Read Count Item=1
			if (count == -1) 
			{
				obj.DrivingForceScore = null;
				return;
			}
			
			obj.DrivingForceScore = new System.Collections.Generic.List<LogicEngine.DrivingForceValue>();
			for (int index = 0; index < count; index++)
			{
				typeHashCode = br.ReadInt32();
				if (typeHashCode == -1) //NULL
				{
					obj.DrivingForceScore.Add( null);
				}
				else if (typeHashCode == -2)	//StaticObject
				{
					long staticObjectID = br.ReadInt64();
					// A zero or unregistered static ID leaves a null slot, as in the EssenceScore
					// reader.
					if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
					{
						obj.DrivingForceScore.Add((LogicEngine.DrivingForceValue)ClassCreator.StaticObjects[staticObjectID]);
					}
					else {
						obj.DrivingForceScore.Add(null);
					}
				}
				else if (br.ContainReadObject(typeHashCode))
				{	
					obj.DrivingForceScore.Add( br.GetReadObject(typeHashCode) as LogicEngine.DrivingForceValue);
				}
				else 
				{
					string typeName = br.ReadString();	//read Type Name from Stream
					LogicEngine.DrivingForceValue createObject = ClassCreator.Create(typeName) as LogicEngine.DrivingForceValue;
					if (createObject != null)
					{
						// Registered before reading so nested references to this HashID resolve to
						// this instance.
						br.AddToReadObject(typeHashCode, createObject);
						createObject.DeserializeBinVersionSafe(br);
					}
					obj.DrivingForceScore.Add(createObject);
				}
			}
		}
		
		
		/// <summary>
		/// Registers each reader twice through a chained assignment: under the hash of the field's
		/// name and type text, and under the hash of its numeric ID pair, both pointing to the same
		/// delegate. These GetHash calls must match the ones SerializeBinVersionSafe writes into
		/// each field header; otherwise the reader falls back to the other key or skips the field.
		/// </summary>
		static ScoreContainer()
		{
			//HashBinaryRead
			// Hash and HashName for System.Collections.Generic.List`1[[LogicEngine.EssenceValue
			//, Assembly-CSharp, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]
			ReadField[Utils.GetHash("EssenceScore","List<EssenceValue>")] =
			ReadField[Utils.GetHash(6321903528692576835L, 9202003789048149334L)] = ReadScoreContainer_EssenceScore;
			
			// Hash and HashName for System.Int32
			//, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089]]
			ReadField[Utils.GetHash("MagicScore", "int")] =
			ReadField[Utils.GetHash(3995183990398230798L, 1L)] = ReadScoreContainer_MagicScore;
			
			// Hash and HashName for System.Collections.Generic.List`1[[LogicEngine.DrivingForceValue
			//, Assembly-CSharp, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]
			ReadField[Utils.GetHash("DrivingForceScore","List<DrivingForceValue>")] =
			ReadField[Utils.GetHash(4571649961825138378L, 8603666823256441081L)] = ReadScoreContainer_DrivingForceScore;
			
			
			
		}
		
        /// <summary>
        /// Tag used for this object inside other containers' binary lists. If it is still 0, as
        /// after the copy constructor, a value from ClassCreator.NewHash is stored with
        /// Interlocked.Exchange and then returned.
        /// </summary>
        public int HashID
        {
            get
            {
                if (hashID==0) {
                  Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                }
                return hashID;
            }
        }
		/// <summary>
		/// Both lists start empty, but several paths set them to null: a -1 count in the binary
		/// readers, or a null source list in the copy constructor. Code that touches them directly
		/// should allow for null.
		/// </summary>
		public List<EssenceValue> EssenceScore = new List<EssenceValue>();
		public List<DrivingForceValue> DrivingForceScore = new List<DrivingForceValue>();
		/// <summary>
		/// Adds value to the first entry whose Force equals force, or appends a new entry when none
		/// matches; value may be negative and nothing limits the total. Example: with an entry {A,
		/// 3}, ChangeDrivingForceScore(A, -5) leaves {A, -2}, while a call with B and -5 appends
		/// {B, -5}.
		/// </summary>
		public void ChangeDrivingForceScore(DrivingForce force, int value)
		{
			foreach (DrivingForceValue item in DrivingForceScore)
			{
				if (item.Force == force)
				{
					item.Value+=value;
					return;
				}
			}
			DrivingForceScore.Add(new DrivingForceValue(){ Force = force,Value = value});
		}
		/// <summary>
		/// Linear search returning the first entry with this Essence, or null. The stored object
		/// itself is returned, so changing its Value changes the container.
		/// </summary>
		public EssenceValue GetEssenceScore(Essence essence)
		{
			foreach (EssenceValue item in EssenceScore)
			{
				if (item.Essence == essence)
				{
					return item;
				}
			}
			return null;
		}
		/// <summary>
		/// Adds the argument's Value to the matching entry or appends a new EssenceValue built from
		/// it, so the passed object itself never enters the list.
		/// </summary>
		public void ChangeEssenceScore(EssenceValue essenceScore)
		{
			ChangeEssenceScore(essenceScore.Essence,essenceScore.Value);
		}
		/// <summary>
		/// Example: with no entry for E, ChangeEssenceScore(E, 4) appends {E, 4}, and a second call
		/// with -1 leaves {E, 3}.
		/// </summary>
		public void ChangeEssenceScore(Essence essence, int value)
		{
			EssenceValue item = GetEssenceScore(essence);
			if(item != null) {
			item.Value+=value;
				return;
			}
			
			EssenceScore.Add(new EssenceValue(){ Essence = essence,Value = value});
		}
		public bool HasEssenceScore(EssenceValue essenceScore)
		{
			return HasEssenceScore(essenceScore.Essence, essenceScore.Value);
		}
		/// <summary>
		/// True only when an entry for essence exists and its Value is at least value. A missing
		/// entry gives false even for a value of 0 or less, while a stored {E, 0} passes
		/// HasEssenceScore(E, 0).
		/// </summary>
		public bool HasEssenceScore(Essence essence, int value)
		{
			EssenceValue item = GetEssenceScore(essence);
			if (item == null)
			{
				return false;
			}
			return item.Value >= value;
		}
		/// <summary>
		/// Plain integer total that ChangeMagicScore can take below zero; Pack and Save leave it
		/// out when it is 0.
		/// </summary>
		public int MagicScore;
		public void ChangeMagicScore(int value)
		{
			MagicScore += value;
		}
		public bool HasMagicScore()
		{
			return HasMagicScore(MagicScore);
		}
		/// <summary>
		/// Example: with MagicScore 7, HasMagicScore(7) is true and HasMagicScore(8) is false.
		/// </summary>
		public bool HasMagicScore(int value)
		{
			return MagicScore >= value;
		}
		
		
		public string EditorObjectName {get; set;}
        /// <summary>
        /// Read-only view of ScoreContainer_ObjectID; Pack checks it to decide whether to emit only
        /// a static reference.
        /// </summary>
        public long Static_ObjectID
        { 
            get 
            {
                return ScoreContainer_ObjectID;
            }
        }

        /// <summary>
        /// The field initializers have already created the empty lists; the HashID is drawn before
        /// OnObjectCreated sees the instance.
        /// </summary>
        public ScoreContainer ()
		{
			hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null) {
				OnObjectCreated (this);
			}
		}

		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
		}
		
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }
	
		~ScoreContainer ()
		{
		}

		/// <summary>
		/// Copies by reference: afterwards both objects hold the same list instances, so adding to
		/// a list or clearing it through either object shows in both. A null obj leaves this object
		/// unchanged. Use the copy constructor when independent lists are needed.
		/// </summary>
		public void CopyFrom (ScoreContainer obj)
		{
			if (obj == null) {
				return;
			}
			this.EssenceScore = obj.EssenceScore;
			this.MagicScore = obj.MagicScore;
			this.DrivingForceScore = obj.DrivingForceScore;
		}

		/// <summary>
		/// Builds new lists. Items whose Static_ObjectID is a key of ClassCreator.StaticObjects are
		/// shared by reference, other items are copied through their own copy constructors, null
		/// items stay null, and a null source list stays null. It does not chain to the
		/// parameterless constructor, so OnObjectCreated is not raised and hashID is drawn later by
		/// HashID. A null obj leaves the default empty lists and a MagicScore of 0.
		/// </summary>
		public ScoreContainer (ScoreContainer obj)
		{
            if (obj == null)
            {
                return;
            }
            if (obj.EssenceScore != null) {
                this.EssenceScore = new List<EssenceValue>();
                for (int i = 0; i < obj.EssenceScore.Count; i++)
                {
                    if(obj.EssenceScore[i]!=null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.EssenceScore[i].Static_ObjectID))
                        {
                            this.EssenceScore.Add(obj.EssenceScore[i]);
                        }
                        else
                        {
                            this.EssenceScore.Add(new EssenceValue(obj.EssenceScore[i]));
                        }
                    }
                    else
                    {
                        // Null entries are kept in place, so indexes line up with the source list.
                        this.EssenceScore.Add(null);
                    }
                }
            } else {
				this.EssenceScore = null;
			}
			this.MagicScore = obj.MagicScore;
			if (obj.DrivingForceScore != null) {
                this.DrivingForceScore = new List<DrivingForceValue>();
                for (int i = 0; i < obj.DrivingForceScore.Count; i++)
                {
                    if(obj.DrivingForceScore[i]!=null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.DrivingForceScore[i].Static_ObjectID))
                        {
                            this.DrivingForceScore.Add(obj.DrivingForceScore[i]);
                        }
                        else
                        {
                            this.DrivingForceScore.Add(new DrivingForceValue(obj.DrivingForceScore[i]));
                        }
                    }
                    else
                    {
                        this.DrivingForceScore.Add(null);
                    }
                }
			} else {
				this.DrivingForceScore = null;
			}
		}

		/// <summary>
		/// Empties the lists in place rather than replacing them, so any other holder of the same
		/// list instances, such as an object filled by CopyFrom, sees them emptied too. Null lists
		/// stay null and MagicScore goes back to 0.
		/// </summary>
		public void Clear ()
		{
		// Clear List<EssenceValue> EssenceScore
			if (this.EssenceScore != null) {
				this.EssenceScore.Clear ();
			}
		// Reset Int32 MagicScore
			this.MagicScore = 0;
		// Clear List<DrivingForceValue> DrivingForceScore
			if (this.DrivingForceScore != null) {
				this.DrivingForceScore.Clear ();
			}
		}

        //Clone Object
        public ScoreContainer Clone()
        {
            // Clone and CloneObject both use the copy constructor, so static items are shared and
            // the others are copied.
            return new ScoreContainer(this);
        }
        //Clone Object
        public object CloneObject()
        {
            return new ScoreContainer(this);
        }
		/// <summary>
		/// Starts a fresh pack run whose ID is the current DateTime ticks. A new ID makes every
		/// Pack_ID left on objects by earlier runs stale, so each object is written again once in
		/// this run. This object's dictionary is added before any of its items' dictionaries, and
		/// UnPackObject reads index 0.
		/// </summary>
		public List<Dictionary<string, object>> PackObject ()
		{
			//Pack with Static_ObjectID support
			List<Dictionary<string,object>> packList = new List<Dictionary<string, object>>();
			long packID = System.DateTime.Now.Ticks;
			this.Pack (packList, packID);
			return  packList;
		}

		/// <summary>
		/// Returns a reference string of the form ClassName#number. On the first visit in a run it
		/// also appends one dictionary of this object's fields to packList. A registered static
		/// object returns ClassName#StaticID and writes nothing, and an object already packed in
		/// this run returns ClassName#Pack_Num. Example: if Global.AddItem returns 3, the result is
		/// "ScoreContainer#3".
		/// </summary>
		public object Pack (List<Dictionary<string,object>> packList, long packID)
		{	
			string className = this.GetType().Name;
			if(Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			{ 
				return	className + "#" + Static_ObjectID.ToString();  
			}
			
			// Already written in this run, so only the reference is returned and the same
			// dictionary is not added twice.
			if (this.Pack_ID == packID) {
				//Object is Pack_ID , return Pack_Num
				return className + "#" + Pack_Num.ToString ();
			}	

			Dictionary<string, object> packDic = new Dictionary<string, object> ();
			int packNum = Global.AddItem (packList, packDic);

			// Pack_ID and Pack_Num are set before the lists are walked, so if this object is
			// reached again while its items are packed, it yields the short reference instead of
			// being packed a second time.
			this.Pack_ID = packID;
			this.Pack_Num = packNum;

			packDic ["Pack_Num"] = packNum;
            // A null list is left out, and so is a MagicScore of 0; UnPack keeps constructor
            // defaults for missing keys, so a null list comes back as an empty list.
            if (this.EssenceScore != null) {
				List<object> jsnEssenceScore = new List<object>();
				foreach (EssenceValue subObj in this.EssenceScore) {
					// Each element is whatever the item's own Pack returns for this run, kept in
					// list order.
					jsnEssenceScore.Add(subObj.Pack(packList, packID));
				}
				packDic ["EssenceScore"] = jsnEssenceScore;
			}
			if (this.MagicScore != 0) {
				packDic ["MagicScore"] = (int)this.MagicScore;
			}
			if (this.DrivingForceScore != null) {
				List<object> jsnDrivingForceScore = new List<object>();
				foreach (DrivingForceValue subObj in this.DrivingForceScore) {
					jsnDrivingForceScore.Add(subObj.Pack(packList, packID));
				}
				packDic ["DrivingForceScore"] = jsnDrivingForceScore;
			}
			
			return className + "#" + packNum.ToString();
		}

		/// <summary>
		/// Rebuilds the graph from packList[0] with a fresh objList that maps pack numbers to
		/// rebuilt instances; a null or empty list, or a null first entry, gives null.
		/// </summary>
		public static ScoreContainer UnPackObject (List<Dictionary<string,object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null) {
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return  (ScoreContainer)ScoreContainer.UnPack (packList, 0, objList);
			}
			return null;
		}

		/// <summary>
		/// An id whose upper 32 bits are zero is a pack number that indexes packList; any other id
		/// is looked up as a static object ID. Example: id 5 reads packList[5], while a negative id
		/// or one of 4294967296 or more goes to ClassCreator.StaticObjects. A pack number past the
		/// end or an unregistered static ID returns null.
		/// </summary>
		public static object UnPack (List<Dictionary<string,object>> packList, long id, Dictionary<int, object> objList)
        {
            //Unpack with Static_ObjectID support
            if((id >> 32) == 0)
            {
                int packNum = (int)id;
                object obj;
                // An instance already rebuilt for this number is returned as is, which keeps
                // shared and cyclic references pointing to one object.
                if (objList.TryGetValue(packNum, out obj) == true) {
                    return obj;	
                }

                if (packNum < packList.Count) {
                    Dictionary<string,object> packDic = packList[packNum];
                    ScoreContainer item = new ScoreContainer();
                    // Stored in objList before the fields are read, so a reference back to this
                    // number met in the loops below gets this same instance.
                    objList [packNum] = item;
                    if (packDic.TryGetValue ("Pack_Num", out obj) == true) {
                        item.Pack_Num = System.Convert.ToInt32(obj);
                    }
                    if (packDic.TryGetValue("EssenceScore", out obj) == true) {
                        //Set EssenceScore;
                        List<object> jsnEssenceScore = (List<object>)obj;
                        // Each element is the value Pack stored, resolved through
                        // ClassCreator.UnPack with the same packList and objList. The cast throws
                        // if that value resolves to another type.
                        item.EssenceScore = new List< EssenceValue>(jsnEssenceScore.Count);
                        foreach (object jsnSubObj in jsnEssenceScore) {
                            item.EssenceScore.Add((LogicEngine.EssenceValue)ClassCreator.UnPack(jsnSubObj, packList, objList));
                        }
                    }
                    if (packDic.TryGetValue("MagicScore", out obj) == true) {
                        // Convert.ToInt32 accepts the boxed int that Pack stored and other
                        // convertible values alike.
                        item.MagicScore = System.Convert.ToInt32(obj);
                    }
                    if (packDic.TryGetValue("DrivingForceScore", out obj) == true) {
                        //Set DrivingForceScore;
                        List<object> jsnDrivingForceScore = (List<object>)obj;
                        item.DrivingForceScore = new List< DrivingForceValue>(jsnDrivingForceScore.Count);
                        foreach (object jsnSubObj in jsnDrivingForceScore) {
                            item.DrivingForceScore.Add((LogicEngine.DrivingForceValue)ClassCreator.UnPack(jsnSubObj, packList, objList));
                        }
                    }
                    return item;
                }
            }
            else
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }
            }
            return null;
		}
		
		/// <summary>
		/// The file starts with the type name, which DeserializeFromBinFile skips without checking.
		/// </summary>
		public void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName,SerializeBin());
        }

        /// <summary>
        /// Same bytes passed through Utils.CompressData; read them back with
        /// DeserializeFromBinFileZip.
        /// </summary>
        public void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        public byte [] SerializeBin ()
		{	
			// ToArray is called inside the using block, before the writer is disposed.
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				byte [] bytes = bw.ToArray();
				return  bytes ;
			}
		}
		public byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				byte[] bytes = Utils.CompressData(bw.ToArray());
				return bytes;
			}
		}

		/// <summary>
		/// Layout, in order: the type name string, the EssenceScore list, MagicScore as a 32-bit
		/// integer, then the DrivingForceScore list. No field markers are written, so
		/// DeserializeBin must read exactly this order and any new field must be added to both in
		/// the same place.
		/// </summary>
		public void SerializeBin (GBufferWriter bw) 
		{
			bw.Write("ScoreContainer");
			//Write List<EssenceValue> EssenceScore
			if (this.EssenceScore == null) {
				// -1 in place of a count marks a null list, which the reader restores as null
				// rather than empty.
				bw.Write(-1);
			}
			else 
			{
				bw.Write(this.EssenceScore.Count);
				for(int i = 0; i < this.EssenceScore.Count; i++) 
				{

					if(this.EssenceScore[i] == null)
					{
						bw.Write(-1);	//write NULL tag
					}
					else if(this.EssenceScore[i].Static_ObjectID != 0)
					{
						//Static Object
						bw.Write(-2);	//write StaticObject Tag
						// Any nonzero Static_ObjectID is written as a reference, whether or not it
						// is registered; the reader turns an unregistered ID into null.
						bw.Write(this.EssenceScore[i].Static_ObjectID);
					}
					else 
					{
					int itemHashID=this.EssenceScore[i].HashID;
					bw.Write(itemHashID);
					
						// The HashID is always written, but the body only on its first appearance
						// in this writer. It is recorded before the body so that a reference back
						// to the item from inside its own body writes only the tag. Example: an
						// item placed twice in the list is written as HashID plus body, then as
						// HashID alone.
						if (!bw.ContainSavedObject(itemHashID))
						{
							bw.AddToSaveObject(itemHashID);
							//fisrt Add to saveObject then Write
							this.EssenceScore[i].SerializeBin(bw);
						}
					}
				}
			}
			//Write Int32 MagicScore
			bw.Write(this.MagicScore);
			//Write List<DrivingForceValue> DrivingForceScore
			if (this.DrivingForceScore == null) {
				bw.Write(-1);
			}
			else 
			{
				bw.Write(this.DrivingForceScore.Count);
				for(int i = 0; i < this.DrivingForceScore.Count; i++) 
				{

					if(this.DrivingForceScore[i] == null)
					{
						bw.Write(-1);	//write NULL tag
					}
					else if(this.DrivingForceScore[i].Static_ObjectID != 0)
					{
						//Static Object
						bw.Write(-2);	//write StaticObject Tag
						bw.Write(this.DrivingForceScore[i].Static_ObjectID);
					}
					else 
					{
					int itemHashID=this.DrivingForceScore[i].HashID;
					bw.Write(itemHashID);
					
						if (!bw.ContainSavedObject(itemHashID))
						{
							bw.AddToSaveObject(itemHashID);
							//fisrt Add to saveObject then Write
							this.DrivingForceScore[i].SerializeBin(bw);
						}
					}
				}
			}
		}

        /// <summary>
        /// Writes SerializeBinVersionSafe output; read it back with
        /// DeserializeFromBinFileVersionSafe.
        /// </summary>
        public void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName,SerializeBinVersionSafe());
        }
        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName,Utils.CompressData(SerializeBinVersionSafe()));
        }
        
		public byte [] SerializeBinVersionSafe ()
		{	
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				byte [] bytes = bw.ToArray();
				return  bytes ;
			}
		}
		public byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				byte[] bytes = Utils.CompressData(bw.ToArray());
				return bytes;
			}
		}
		
        /// <summary>
        /// After the type name and a field count of 3, each field is written as a header and then
        /// its data. The header is two hash strings (numeric ID pair first, then name and type
        /// text) and a 32-bit end position. The data uses the same encoding as SerializeBin, except
        /// that nested items use their version-safe form. The count must equal the number of fields
        /// written, because the reader loops that many times.
        /// </summary>
        public void SerializeBinVersionSafe (GBufferWriter bw) 
        {
			bw.Write("ScoreContainer");
			bw.Write(3);	//Field Count
			//Write List<EssenceValue> EssenceScore
			//Field Head including HashID, HashName,and data Length
			bw.Write(Utils.GetHash(6321903528692576835L, 9202003789048149334L));	
			//write HashID
			bw.Write(Utils.GetHash("EssenceScore","List<EssenceValue>"));	
			//write HashName
			int fieldDataPos = bw.Position;
			// The current position goes in as a placeholder and is remembered so it can be
			// overwritten once the field's size is known.
			bw.Write(fieldDataPos);	
			//write default StartPosition
			
			if (this.EssenceScore == null) {
				bw.Write(-1);
			}
			else 
			{
				bw.Write(this.EssenceScore.Count);
				for(int i = 0; i < this.EssenceScore.Count; i++) 
				{

					if(this.EssenceScore[i] == null)
					{
						bw.Write(-1);	//write NULL tag
					}
					else if(this.EssenceScore[i].Static_ObjectID != 0)
					{
						//Static Object
						bw.Write(-2);	//write StaticObject Tag
						bw.Write(this.EssenceScore[i].Static_ObjectID);
					}
					else 
					{
					int itemHashID=this.EssenceScore[i].HashID;
					bw.Write(itemHashID);
					
						if (!bw.ContainSavedObject(itemHashID))
						{
							bw.AddToSaveObject(itemHashID);
							//fisrt Add to saveObject then Write
							this.EssenceScore[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// Goes back to the placeholder, overwrites it with the position just past the field's
			// data, then returns to the end. A reader that does not know this field jumps straight
			// there. Example: with the placeholder at 40 and the data ending at 96, the slot at 40
			// ends up holding 96.
			int fieldEndPos = bw.Position;
			bw.Position = fieldDataPos;
			bw.Write(fieldEndPos); //write second Position
			bw.Position = fieldEndPos; //go back next field
			
			//Write Int32 MagicScore
			//Field Head including HashID, HashName,and data Length
			bw.Write(Utils.GetHash(3995183990398230798L, 1L));	
			//write HashID
			bw.Write(Utils.GetHash("MagicScore","int"));	
			//write HashName
			fieldDataPos = bw.Position;
			// Same placeholder and back-patch steps for the single-integer MagicScore field.
			bw.Write(fieldDataPos);	
			//write default StartPosition
			
			bw.Write(this.MagicScore);
			fieldEndPos = bw.Position;
			bw.Position = fieldDataPos;
			bw.Write(fieldEndPos); //write second Position
			bw.Position = fieldEndPos; //go back next field
			
			//Write List<DrivingForceValue> DrivingForceScore
			//Field Head including HashID, HashName,and data Length
			bw.Write(Utils.GetHash(4571649961825138378L, 8603666823256441081L));	
			//write HashID
			bw.Write(Utils.GetHash("DrivingForceScore","List<DrivingForceValue>"));	
			//write HashName
			fieldDataPos = bw.Position;
			// Same header steps for DrivingForceScore; its items are written in version-safe form,
			// as for EssenceScore.
			bw.Write(fieldDataPos);	
			//write default StartPosition
			
			if (this.DrivingForceScore == null) {
				bw.Write(-1);
			}
			else 
			{
				bw.Write(this.DrivingForceScore.Count);
				for(int i = 0; i < this.DrivingForceScore.Count; i++) 
				{

					if(this.DrivingForceScore[i] == null)
					{
						bw.Write(-1);	//write NULL tag
					}
					else if(this.DrivingForceScore[i].Static_ObjectID != 0)
					{
						//Static Object
						bw.Write(-2);	//write StaticObject Tag
						bw.Write(this.DrivingForceScore[i].Static_ObjectID);
					}
					else 
					{
					int itemHashID=this.DrivingForceScore[i].HashID;
					bw.Write(itemHashID);
					
						if (!bw.ContainSavedObject(itemHashID))
						{
							bw.AddToSaveObject(itemHashID);
							//fisrt Add to saveObject then Write
							this.DrivingForceScore[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			fieldEndPos = bw.Position;
			bw.Position = fieldDataPos;
			bw.Write(fieldEndPos); //write second Position
			bw.Position = fieldEndPos; //go back next field
			
        }
        
		/// <summary>
		/// A missing file is ignored and the object keeps its current state.
		/// </summary>
		public void DeserializeFromBinFile(string fileName)
        {
            if(File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        public void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        
		/// <summary>
		/// Skips the leading type name that SerializeBin writes, without checking it, then fills
		/// this object in place.
		/// </summary>
		public void DeserializeBin (byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public void DeserializeBinZip(byte [] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data) ,0)) 
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Reads the fields in the fixed order SerializeBin writes them and replaces both lists
		/// with new instances; the reader must already be past the type name. Per item: -1 gives
		/// null, -2 looks up a static ID (null if missing), a HashID seen earlier reuses that
		/// instance, and otherwise a type name follows and a new instance is created and read.
		/// </summary>
		public void DeserializeBin (GBufferReader br)
		{
			//FoundIt & ListCount & ItemType for loop
			int typeHashCode = 0;
			int count = 0;
		// Read Deserialize List<EssenceValue> EssenceScore 
			count = br.ReadInt32();//Reade Count Item=1
			if (count == -1) 
			{
				this.EssenceScore = null;
			}
			else
			{
			this.EssenceScore = new System.Collections.Generic.List<LogicEngine.EssenceValue>();
			for (int index = 0; index < count; index++) {
				typeHashCode = br.ReadInt32 ();
				if (typeHashCode == -1) {
					//NULL
					this.EssenceScore.Add( null);
				}
				else if (typeHashCode == -2) {
					//StaticObject
					long staticObjectID = br.ReadInt64 ();
					if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID)) {
						this.EssenceScore.Add( (LogicEngine.EssenceValue)ClassCreator.StaticObjects[staticObjectID]);
					} else {
						this.EssenceScore.Add(null);
					}
				}
				else if (br.ContainReadObject(typeHashCode)) {	
					this.EssenceScore.Add( br.GetReadObject(typeHashCode) as LogicEngine.EssenceValue);
				} else {
					string typeName = br.ReadString ();				//read Type Name from Stream
					LogicEngine.EssenceValue createObject = ClassCreator.Create (typeName) as LogicEngine.EssenceValue;
					if (createObject != null) {
						// Registered under its HashID before its body is read so references back
						// to it resolve here. Nested items are read with DeserializeBin, matching
						// SerializeBin.
						br.AddToReadObject (typeHashCode, createObject);
						createObject.DeserializeBin (br);
					}
					this.EssenceScore.Add(createObject);
				}
			}
			}
		// Read Deserialize Int32 MagicScore 
			this.MagicScore = (int)br.ReadInt32();
		// Read Deserialize List<DrivingForceValue> DrivingForceScore 
			count = br.ReadInt32();//Reade Count Item=1
			if (count == -1) 
			{
				this.DrivingForceScore = null;
			}
			else
			{
			this.DrivingForceScore = new System.Collections.Generic.List<LogicEngine.DrivingForceValue>();
			for (int index = 0; index < count; index++) {
				typeHashCode = br.ReadInt32 ();
				if (typeHashCode == -1) {
					//NULL
					this.DrivingForceScore.Add( null);
				}
				else if (typeHashCode == -2) {
					//StaticObject
					long staticObjectID = br.ReadInt64 ();
					if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID)) {
						this.DrivingForceScore.Add( (LogicEngine.DrivingForceValue)ClassCreator.StaticObjects[staticObjectID]);
					} else {
						this.DrivingForceScore.Add(null);
					}
				}
				else if (br.ContainReadObject(typeHashCode)) {	
					this.DrivingForceScore.Add( br.GetReadObject(typeHashCode) as LogicEngine.DrivingForceValue);
				} else {
					string typeName = br.ReadString ();				//read Type Name from Stream
					LogicEngine.DrivingForceValue createObject = ClassCreator.Create (typeName) as LogicEngine.DrivingForceValue;
					if (createObject != null) {
						br.AddToReadObject (typeHashCode, createObject);
						createObject.DeserializeBin (br);
					}
					this.DrivingForceScore.Add(createObject);
				}
			}
			}
		}

		/// <summary>
		/// Skips the type name and builds a new instance; OnObjectCreated fires before the fields
		/// are filled.
		/// </summary>
		public static ScoreContainer DeserializeObject(byte [] data)
		{
			using (GBufferReader br = new GBufferReader(data ,0)) 
			{
			  br.ReadString();
			  return ScoreContainer.DeserializeObject (br);
			}
        }
     
        /// <summary>
        /// Expects the reader to be positioned just past the type name.
        /// </summary>
        public static ScoreContainer DeserializeObject(GBufferReader br)
        {
            ScoreContainer obj = new ScoreContainer();
			obj.DeserializeBin (br);
            return obj;
        }

        /// <summary>
        /// A missing file is ignored.
        /// </summary>
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if(File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if(File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        
		/// <summary>
		/// Skips the type name; the success flag returned by the reader overload is dropped here.
		/// </summary>
		public void DeserializeBinVersionSafe (byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data ,0)) 
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public void DeserializeBinVersionSafeZip(byte [] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data) ,0)) 
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Returns the instance even when reading failed part way; failures are only recorded
		/// through Error.AddError.
		/// </summary>
		public static ScoreContainer DeserializeObjectVersionSafe(byte [] data)
		{
			using (GBufferReader br = new GBufferReader(data ,0)) 
			{
			  br.ReadString();
			  return ScoreContainer.DeserializeObjectVersionSafe (br);
			}
		}
     
		public static ScoreContainer DeserializeObjectVersionSafe(GBufferReader br)
		{
			ScoreContainer obj = new ScoreContainer();
			obj.DeserializeBinVersionSafe (br);
			return obj;
		}

	    /// <summary>
	    /// Reads the field count written by SerializeBinVersionSafe, then that many field blocks in
	    /// whatever order they appear. An exception stops the loop, is recorded through
	    /// Error.AddError and makes the result false; fields read before the failure keep their new
	    /// values.
	    /// </summary>
	    public bool DeserializeBinVersionSafe(GBufferReader br)
        { 
            bool bSuccess = true;
            try
            {
		    
		    	int fieldCount = br.ReadInt32 ();
		    	for (int i = 0; i < fieldCount; i++) {
                   DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                bSuccess = false;
                Error.AddError(ex.Message,"");
            }
		    return bSuccess;
        }

        /// <summary>
        /// Reads one field header: the ID-pair hash, the name-and-type hash, and the field's end
        /// position. The reader is looked up by the first hash, then by the second, with an error
        /// note recorded for the fallback. A found reader consumes the data itself; when neither
        /// hash matches, the data is skipped by jumping to the end position.
        /// </summary>
        void DeserializeFieldVersionSafe(GBufferReader br)
        {
		//for fieldHeader
			string fieldHashID=br.ReadString();
			string fieldHashName=br.ReadString();
			int fieldEndPos=br.ReadInt32();	//read start position (default 0)
			if (ReadField.ContainsKey (fieldHashID)) {
				ReadField [fieldHashID] (br, this);
				return;
            }
            else
            {
				Error.AddError("DeserializeBinVersionSafe: HashID ScoreContainer."+fieldHashName +" not found. Try load by hashName...","");
				if (ReadField.ContainsKey (fieldHashName)) {
					ReadField [fieldHashName] (br, this);
					return;
				}
				Error.AddError("DeserializeBinVersionSafe: HashName ScoreContainer."+fieldHashName +" not found. Goto next field.","");
            }
            // Field not found By HashID nor HashName
            //Locate to Data Field End
            br.Position = fieldEndPos;
            
            
        }
    
	
		/// <summary>
		/// Adds to pc's maximum a step count that follows the same branches as Save. That is one
		/// step at the start and one at the end, and for each non-null list two for header and
		/// count, one per static, repeated or null item and one for the list end. A nonzero
		/// MagicScore adds one, and each first-seen item adds its own recursive count. Example: two
		/// new EssenceScore items, MagicScore 5 and a null DrivingForceScore give 6 plus both
		/// items' counts.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
            pc.MaxValue++;
		// Read List<EssenceValue> EssenceScore 
            if (EssenceScore != null)
            {
                pc.IncMax(1);   //Count
                pc.IncMax(1);   //Tag List
                for (int ii = 0; ii < EssenceScore.Count; ii++)
                {
                    if (EssenceScore[ii] != null)
                    {
                        if (EssenceScore[ii].EssenceValue_ObjectID != 0)
                        {
                            pc.IncMax(1);   //Tag StaticObject
                        }
                        else if (!pc.ObjSet.Contains(EssenceScore[ii].GetHashCode()))
                        {
                            pc.ObjSet.Add(EssenceScore[ii].GetHashCode());
                            EssenceScore[ii].CalcMaxSize(pc);
                        }
                        else
                        {
                            pc.IncMax(1);  //new EssenceScore(HashID)
                        }
                    }
                    else
                    {
                        pc.IncMax(1);       //NULL
                    }
                }
                pc.IncMax(1);   //Tag EssenceScore
            }
		// Read Int32 MagicScore 
            if (MagicScore != 0)
            {
                pc.IncMax(1);   //Tag MagicScore
            }
		// Read List<DrivingForceValue> DrivingForceScore 
            if (DrivingForceScore != null)
            {
                pc.IncMax(1);   //Count
                pc.IncMax(1);   //Tag List
                for (int ii = 0; ii < DrivingForceScore.Count; ii++)
                {
                    if (DrivingForceScore[ii] != null)
                    {
                        if (DrivingForceScore[ii].DrivingForceValue_ObjectID != 0)
                        {
                            pc.IncMax(1);   //Tag StaticObject
                        }
                        else if (!pc.ObjSet.Contains(DrivingForceScore[ii].GetHashCode()))
                        {
                            pc.ObjSet.Add(DrivingForceScore[ii].GetHashCode());
                            DrivingForceScore[ii].CalcMaxSize(pc);
                        }
                        else
                        {
                            pc.IncMax(1);  //new DrivingForceScore(HashID)
                        }
                    }
                    else
                    {
                        pc.IncMax(1);       //NULL
                    }
                }
                pc.IncMax(1);   //Tag DrivingForceScore
            }
            pc.MaxValue++;
		}

		//save to fileName
		public void Save(string fileName, ProgressCalc prg = null)
		{
            // The maximum is set on prg before any record is written.
            if (prg !=null)
            {
                CalcMaxSize(prg);
            }
            byte [] bytes = null;
		    using (FileStringSaver fs = new FileStringSaver(prg)) {
		        // The top-level record uses a fixed class ID as its field ID and this object's
		        // hash code, cast to uint, as its Hash.
		        Save(fs, "ScoreContainer","3FBBE9B5FA026E12",((uint)GetHashCode()).ToString());
                bytes = fs.ToArray ();
            }           
            File.WriteAllBytes (fileName, bytes);
		}

		/// <summary>
		/// Writes the same records as Save, but hands the file name to FileStringSaver instead of
		/// taking a byte array back.
		/// </summary>
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            using (FileStringSaver fs = new FileStringSaver(fileName,prg)) {
				Save(fs, "ScoreContainer", "3FBBE9B5FA026E12", ((uint)GetHashCode ()).ToString());
			}
		}

		/// <summary>
		/// Writes an Object record opening this object, the field records, then an End record with
		/// objID. Each non-null list is an Object record with field ID, list and class IDs and a
		/// hash, then a Count property, one record or nested object per item, and an End record
		/// with the same field ID. Load depends on that sequence. A MagicScore of 0 is not written.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
		    // An empty objID writes a shorter header with only name, key and hash.
		    if (objID != "") {
				fs.Write(new FSItem(FSMode.Object) { Name = objName, FieldType = "Class", ClassID = "3FBBE9B5FA026E12", FieldID = objID, KeyValue = key, Hash = objHash });
			} else {
				fs.Write(new FSItem(FSMode.Object) { Name = objName, KeyValue = key, Hash = objHash });
			}
		
		// Save List<EssenceValue> EssenceScore to File
			if (this.EssenceScore != null) {
				fs.Write(new FSItem(FSMode.Object) { Name = "EssenceScore", FieldID = "57BBE9C3B4027243", ListType = "List", FieldType = "Class", ClassID = "7FB415B11C037556", Hash = ((uint)this.EssenceScore.GetHashCode()).ToString() });
				fs.Write(new FSItem(FSMode.Property){ Name = "Count", FieldType= "Int", Value = this.EssenceScore.Count.ToString() });
				for (int ii = 0; ii < this.EssenceScore.Count; ii++) {
                    if (this.EssenceScore[ii] != null)
                    {
                        if (this.EssenceScore[ii].EssenceValue_ObjectID != 0)
                        {
                            //Static Object Support
                            fs.Write(new FSItem(FSMode.Property) { Name = "EssenceScore[" + ii + "]", StaticID = this.EssenceScore[ii].EssenceValue_ObjectID.ToString() });
                        }
                        else if (!fs.ObjSet.Contains(this.EssenceScore[ii].GetHashCode()))
                        {
                            fs.ObjSet.Add(this.EssenceScore[ii].GetHashCode());
                            this.EssenceScore[ii].Save(fs, "EssenceScore[" + ii + "]", "", ((uint)this.EssenceScore[ii].GetHashCode()).ToString());
                        }
                        else
                        {
                            //Child ObjectID
                            fs.Write(new FSItem(FSMode.Property) { Name = "EssenceScore[" + ii + "]", Hash = ((uint)this.EssenceScore[ii].GetHashCode()).ToString() });
                        }
                    }
                    else
                    {
                        // A null item becomes a property with the text null; Load leaves that slot
                        // null because it builds objects only from non-Property records.
                        fs.Write(new FSItem(FSMode.Property) { Name = "EssenceScore[" + ii + "]", Value = "null" });
                    }
                }
				fs.Write(new FSItem(FSMode.End) { Name = "EssenceScore", FieldID = "57BBE9C3B4027243"});
			}
		// Save Int32 MagicScore to File
			if (this.MagicScore != 0) {
				fs.Write(new FSItem(FSMode.Property) { Name = "MagicScore", FieldType="Int", FieldID = "3771BEAC0003A10E", Value = this.MagicScore.ToString() });
			}
		// Save List<DrivingForceValue> DrivingForceScore to File
			if (this.DrivingForceScore != null) {
				fs.Write(new FSItem(FSMode.Object) { Name = "DrivingForceScore", FieldID = "3F71C36B2C03F6CA", ListType = "List", FieldType = "Class", ClassID = "77665D643E0380F9", Hash = ((uint)this.DrivingForceScore.GetHashCode()).ToString() });
				fs.Write(new FSItem(FSMode.Property){ Name = "Count", FieldType= "Int", Value = this.DrivingForceScore.Count.ToString() });
				for (int ii = 0; ii < this.DrivingForceScore.Count; ii++) {
                    if (this.DrivingForceScore[ii] != null)
                    {
                        if (this.DrivingForceScore[ii].DrivingForceValue_ObjectID != 0)
                        {
                            //Static Object Support
                            fs.Write(new FSItem(FSMode.Property) { Name = "DrivingForceScore[" + ii + "]", StaticID = this.DrivingForceScore[ii].DrivingForceValue_ObjectID.ToString() });
                        }
                        else if (!fs.ObjSet.Contains(this.DrivingForceScore[ii].GetHashCode()))
                        {
                            fs.ObjSet.Add(this.DrivingForceScore[ii].GetHashCode());
                            this.DrivingForceScore[ii].Save(fs, "DrivingForceScore[" + ii + "]", "", ((uint)this.DrivingForceScore[ii].GetHashCode()).ToString());
                        }
                        else
                        {
                            //Child ObjectID
                            fs.Write(new FSItem(FSMode.Property) { Name = "DrivingForceScore[" + ii + "]", Hash = ((uint)this.DrivingForceScore[ii].GetHashCode()).ToString() });
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem(FSMode.Property) { Name = "DrivingForceScore[" + ii + "]", Value = "null" });
                    }
                }
				fs.Write(new FSItem(FSMode.End) { Name = "DrivingForceScore", FieldID = "3F71C36B2C03F6CA"});
			}
		
			fs.Write(new FSItem(FSMode.End) {Name = objName, FieldID = objID});
		}
		
		/// <summary>
		/// A missing file is ignored.
		/// </summary>
		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName)) {
				using (FileStringLoader sr = new FileStringLoader(File.ReadAllBytes (fileName), prg)) {
					Load(sr);
				}
			}
		}
		
		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName)) {
				using (FileStringLoader sr = new FileStringLoader (fileName, prg)) {
					Load(sr);
				}
			}
		}

		/// <summary>
		/// Reads records until the first End record, which closes this object, or until the input
		/// ends. Records are matched by field ID, and records with other IDs are passed over
		/// without effect.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while (!sr.EndFile) {
				FSItem fs=sr.Read();
				if (fs.Mode == FSMode.End) { //If EOF End of Object, return
					break;
				}
				switch (fs.FieldID) {
					case "57BBE9C3B4027243":
						//Load List<EssenceValue> EssenceScore from File
						if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "7FB415B11C037556") {
							fs = sr.Read ();
							// The next record is the Count property; a value that does not parse
							// gives 0. The list is filled with that many nulls so unresolved slots
							// stay null. Example: Count 3 gives [null, null, null] before the
							// items are read.
							int.TryParse (fs.Value, out int tempQuantity_EssenceScore);
							this.EssenceScore = new System.Collections.Generic.List<LogicEngine.EssenceValue>(new LogicEngine.EssenceValue[tempQuantity_EssenceScore]);
							for (int ii_EssenceScore = 0; ii_EssenceScore < tempQuantity_EssenceScore; ii_EssenceScore++) {
								bool checkLoad = true;

								fs = sr.Read (); 
								// An early End record for this list stops filling; the remaining
								// slots stay null.
								if (fs.Mode == FSMode.End && fs.FieldID == "57BBE9C3B4027243") {
									break; //End of List
								}
								long staticObjectID = 0;
								uint hashCode = 0;
								LogicEngine.EssenceValue readObject = null;
								// Resolution order: a registered static ID first, then a hash
								// already loaded by this reader, then a new object for a
								// non-Property record.
								if (!string.IsNullOrEmpty (fs.StaticID) && fs.StaticID != "0") {
									long.TryParse (fs.StaticID, out staticObjectID);
								}
								if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey (staticObjectID)) {
									readObject = (LogicEngine.EssenceValue)ClassCreator.StaticObjects [staticObjectID];
									checkLoad = false;
								} else {
									if (!string.IsNullOrEmpty (fs.Hash) && fs.Hash != "0") {
										uint.TryParse (fs.Hash, out hashCode);
									}
									if (hashCode != 0 && sr.Exists (hashCode)) {
										readObject = (LogicEngine.EssenceValue)sr.Objects [hashCode];
										checkLoad = false;
									}
								}
								if(checkLoad) {
								if (fs.Mode != FSMode.Property) {
									readObject = new LogicEngine.EssenceValue ();
									if (hashCode!=0) {
										// Stored under its hash before Load reads its body, so a
										// later or nested hash-only reference returns this
										// instance.
										sr.Objects [hashCode] = readObject; //save object to HashTable
									}
									// The nested Load consumes records up to and including the
									// item's own End record.
									readObject.Load (sr);
								}
								}
								this.EssenceScore[ii_EssenceScore] = readObject;
							}
							// If the loop ended without meeting this list's End record, the
							// remaining records are read and dropped until it appears or the input
							// ends.
							if (fs.Mode != FSMode.End || fs.FieldID != "57BBE9C3B4027243") {
								do { //Read rest of list to End of List
									fs = sr.Read ();
									if (fs.Mode == FSMode.End && fs.FieldID == "57BBE9C3B4027243") {
										break; //End of List
									}
								} while (!sr.EndFile); 
							}
						} else {
							do { //Read all element in list to EOF
								fs = sr.Read ();
								if (fs.Mode == FSMode.End && fs.FieldID == "57BBE9C3B4027243") {
									break; //End of List
								}
							} while (!sr.EndFile); 
						}
						break;
					case "3771BEAC0003A10E":
						//Load Int32 MagicScore from File
						if (fs.FieldType == "Int") {
							// A MagicScore record of any other type is skipped up to an End record
							// with this field ID.
							this.MagicScore = fs.AsInt ();
						} else {
							do { //Read all element to EOF
								fs = sr.Read ();
								if (fs.Mode == FSMode.End && fs.FieldID == "3771BEAC0003A10E") {
									break; //End of OneLine
								}
							} while (!sr.EndFile);
						}
						break;
					case "3F71C36B2C03F6CA":
						//Load List<DrivingForceValue> DrivingForceScore from File
						if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "77665D643E0380F9") {
							fs = sr.Read ();
							int.TryParse (fs.Value, out int tempQuantity_DrivingForceScore);
							this.DrivingForceScore = new System.Collections.Generic.List<LogicEngine.DrivingForceValue>(new LogicEngine.DrivingForceValue[tempQuantity_DrivingForceScore]);
							for (int ii_DrivingForceScore = 0; ii_DrivingForceScore < tempQuantity_DrivingForceScore; ii_DrivingForceScore++) {
								bool checkLoad = true;

								fs = sr.Read (); 
								if (fs.Mode == FSMode.End && fs.FieldID == "3F71C36B2C03F6CA") {
									break; //End of List
								}
								long staticObjectID = 0;
								uint hashCode = 0;
								LogicEngine.DrivingForceValue readObject = null;
								if (!string.IsNullOrEmpty (fs.StaticID) && fs.StaticID != "0") {
									long.TryParse (fs.StaticID, out staticObjectID);
								}
								if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey (staticObjectID)) {
									readObject = (LogicEngine.DrivingForceValue)ClassCreator.StaticObjects [staticObjectID];
									checkLoad = false;
								} else {
									if (!string.IsNullOrEmpty (fs.Hash) && fs.Hash != "0") {
										uint.TryParse (fs.Hash, out hashCode);
									}
									if (hashCode != 0 && sr.Exists (hashCode)) {
										readObject = (LogicEngine.DrivingForceValue)sr.Objects [hashCode];
										checkLoad = false;
									}
								}
								if(checkLoad) {
								if (fs.Mode != FSMode.Property) {
									readObject = new LogicEngine.DrivingForceValue ();
									if (hashCode!=0) {
										sr.Objects [hashCode] = readObject; //save object to HashTable
									}
									readObject.Load (sr);
								}
								}
								this.DrivingForceScore[ii_DrivingForceScore] = readObject;
							}
							if (fs.Mode != FSMode.End || fs.FieldID != "3F71C36B2C03F6CA") {
								do { //Read rest of list to End of List
									fs = sr.Read ();
									if (fs.Mode == FSMode.End && fs.FieldID == "3F71C36B2C03F6CA") {
										break; //End of List
									}
								} while (!sr.EndFile); 
							}
						} else {
							do { //Read all element in list to EOF
								fs = sr.Read ();
								if (fs.Mode == FSMode.End && fs.FieldID == "3F71C36B2C03F6CA") {
									break; //End of List
								}
							} while (!sr.EndFile); 
						}
						break;
				}
			}
		}

		/// <summary>
		/// Parses the text, takes the child object named ScoreContainer and applies it only when it
		/// has fields; the parsed root is freed in finally whether or not applying throws.
		/// </summary>
		public void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader (data)) {
				if (sr.RootObject != null) {
					ReadItem sg = sr.RootObject.ReadObject ("ScoreContainer");
					try {
						if (sg != null && sg.Fields != null && sg.Fields.Count > 0) {
							this.LoadMod(sg);
						}
					} catch (Exception ex) {
						throw ex;
					} finally {
				 		sr.RootObject.Free ();
					}
				}
			}
		}


		/// <summary>
		/// Merges mod data into the existing lists instead of replacing them. Each child of a list
		/// section is matched by its StaticObjectID against the items' Static_ObjectID. A match is
		/// updated through its own LoadMod; otherwise a new item is built, appended and registered
		/// under that ID in ClassCreator.StaticObjects and AllStaticObjects. Children with no
		/// StaticObjectID, or a StaticObjectID of 0, are ignored.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null) {
				return;
			}
			ReadItem sgChild;
			
			// Set List<EssenceValue> EssenceScore from sr File
			sgChild = sr.ReadObject ("EssenceScore");
			if (sgChild != null) {
				
				foreach (System.Collections.Generic.KeyValuePair<string,ReadItem> child in sgChild.Fields) {
					//get All Items
					long static_objectID = 0; //static ObjectID
					if (child.Value.Exists("StaticObjectID")) {
						static_objectID = child.Value.ReadInt64("StaticObjectID");
					}
					if (static_objectID != 0) {
						LogicEngine.EssenceValue createObject = null;
						// Needs a non-null list without null items, because every item's
						// Static_ObjectID is read during the match.
						foreach (EssenceValue item in EssenceScore) {
							if(item.Static_ObjectID==static_objectID) {
								createObject=item;
								break;
							}
						}
						if (createObject != null) {
							createObject.LoadMod (child.Value);
						} else if (sr.Exists ("EssenceScore")) {
							createObject = new LogicEngine.EssenceValue ();
							createObject.LoadMod (child.Value);
							this.EssenceScore.Add(createObject);

							if (child.Value.Exists ("StaticObjectID")) {
								// Registering the new item makes later StaticObjects lookups by
								// this ID, such as those in the readers above, return this
								// instance.
								createObject.EssenceValue_ObjectID = child.Value.ReadInt64 ("StaticObjectID");
								ClassCreator.StaticObjects [createObject.EssenceValue_ObjectID] = createObject;
								ClassCreator.AllStaticObjects [createObject.EssenceValue_ObjectID] = createObject;
							}
						}
					}
				}
			}
			// Read Int32 MagicScore from sr File
			if (sr.Exists ("MagicScore")) {
				MagicScore = sr.ReadInt32 ("MagicScore");
			}
			// Set List<DrivingForceValue> DrivingForceScore from sr File
			sgChild = sr.ReadObject ("DrivingForceScore");
			if (sgChild != null) {
				
				foreach (System.Collections.Generic.KeyValuePair<string,ReadItem> child in sgChild.Fields) {
					//get All Items
					long static_objectID = 0; //static ObjectID
					if (child.Value.Exists("StaticObjectID")) {
						static_objectID = child.Value.ReadInt64("StaticObjectID");
					}
					if (static_objectID != 0) {
						LogicEngine.DrivingForceValue createObject = null;
						// Same matching and registration for DrivingForceScore, with the same need
						// for a non-null list.
						foreach (DrivingForceValue item in DrivingForceScore) {
							if(item.Static_ObjectID==static_objectID) {
								createObject=item;
								break;
							}
						}
						if (createObject != null) {
							createObject.LoadMod (child.Value);
						} else if (sr.Exists ("DrivingForceScore")) {
							createObject = new LogicEngine.DrivingForceValue ();
							createObject.LoadMod (child.Value);
							this.DrivingForceScore.Add(createObject);

							if (child.Value.Exists ("StaticObjectID")) {
								createObject.DrivingForceValue_ObjectID = child.Value.ReadInt64 ("StaticObjectID");
								ClassCreator.StaticObjects [createObject.DrivingForceValue_ObjectID] = createObject;
								ClassCreator.AllStaticObjects [createObject.DrivingForceValue_ObjectID] = createObject;
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Same parsing and freeing as LoadMod(string), but it applies InitMod.
		/// </summary>
		public void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader (data)) {
				if (sr.RootObject != null) {
					ReadItem sg = sr.RootObject.ReadObject ("ScoreContainer");
					try {
						if (sg != null && sg.Fields != null && sg.Fields.Count > 0) {
							this.InitMod(sg);
						}
					} catch (Exception ex) {
						throw ex;
					} finally {
				 		sr.RootObject.Free ();
					}
				}
			}
		}


		/// <summary>
		/// Like LoadMod(ReadItem), but it only updates existing items with a matching
		/// Static_ObjectID, through their InitMod. It never adds or registers items and never
		/// changes MagicScore.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if (sr == null) {
				return;
			}
			ReadItem sgChild;
			
			// Set List<EssenceValue> EssenceScore from sr File
			sgChild = sr.ReadObject ("EssenceScore");
			if (sgChild != null) {
				
				foreach (System.Collections.Generic.KeyValuePair<string,ReadItem> child in sgChild.Fields) {
					//get All Items
					long static_objectID = 0; //static ObjectID
					if (child.Value.Exists("StaticObjectID")) {
						static_objectID = child.Value.ReadInt64("StaticObjectID");
					}
					if (static_objectID != 0) {
						LogicEngine.EssenceValue createObject = null;
						foreach (EssenceValue item in EssenceScore) {
							if(item.Static_ObjectID==static_objectID) {
								createObject=item;
								break;
							}
						}
						if (createObject != null) {
							createObject.InitMod (child.Value);
						}
					}
				}
			}
			// Set List<DrivingForceValue> DrivingForceScore from sr File
			sgChild = sr.ReadObject ("DrivingForceScore");
			if (sgChild != null) {
				
				foreach (System.Collections.Generic.KeyValuePair<string,ReadItem> child in sgChild.Fields) {
					//get All Items
					long static_objectID = 0; //static ObjectID
					if (child.Value.Exists("StaticObjectID")) {
						static_objectID = child.Value.ReadInt64("StaticObjectID");
					}
					if (static_objectID != 0) {
						LogicEngine.DrivingForceValue createObject = null;
						foreach (DrivingForceValue item in DrivingForceScore) {
							if(item.Static_ObjectID==static_objectID) {
								createObject=item;
								break;
							}
						}
						if (createObject != null) {
							createObject.InitMod (child.Value);
						}
					}
				}
			}
		}


		/// <summary>
		/// An empty tag name defaults to ScoreContainer.
		/// </summary>
		public string Serialize(string tag_name)
		{
			if (tag_name == "")
				tag_name = "ScoreContainer";
			using (GStringWriter sw = new GStringWriter ()) {
				Serialize(sw, tag_name);
				return sw.ToString ();
			}
		}

		/// <summary>
		/// Writes an object carrying the ClassID that Deserialize checks, each non-null list with a
		/// Count field and per-item entries, and MagicScore even when it is 0. A static item writes
		/// only Name[i].ObjectID. Other items write Name[i].Hash and, the first time that hash
		/// appears in sw.ObjSet, a nested object named Name[i]. Null items write nothing, which
		/// Deserialize reads back as null slots.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "ScoreContainer";
			if (sw == null) {
				sw = new GStringWriter ();
			}
			sw.WriteObject (tag_name);
			sw.WriteField ("ClassID", 4592521212827168274L);
		
		
		// Save List<EssenceValue> EssenceScore to GStringWriter
			if (this.EssenceScore != null) {
				sw.WriteObject ("EssenceScore");
				sw.WriteField ("Count", this.EssenceScore.Count);
				for (int ii = 0; ii < this.EssenceScore.Count; ii++) {
                    if (this.EssenceScore[ii] != null)
                    {
                        if (this.EssenceScore[ii].EssenceValue_ObjectID != 0)
                        {
                            //Static Object Support
                            sw.WriteField("EssenceScore[" + ii + "].ObjectID", this.EssenceScore[ii].EssenceValue_ObjectID);
                        }
                        else
                        {
                            //New Object to Serialize
                            sw.WriteField("EssenceScore[" + ii + "].Hash", this.EssenceScore[ii].GetHashCode());
                            // Later items with the same hash code write only the Hash field, which
                            // Deserialize resolves to the instance it already built.
                            if (!sw.ObjSet.Contains(this.EssenceScore[ii].GetHashCode()))
                            {
                                this.EssenceScore[ii].Serialize(sw, "EssenceScore[" + ii + "]");
                                sw.ObjSet.Add(this.EssenceScore[ii].GetHashCode());
                            }
                        }
                    }
                }
				sw.WriteEndObject ("EssenceScore");
			}
			// Save Int32 MagicScore to GStringWriter
			sw.WriteField ("MagicScore", this.MagicScore);
			// Save List<DrivingForceValue> DrivingForceScore to GStringWriter
			if (this.DrivingForceScore != null) {
				sw.WriteObject ("DrivingForceScore");
				sw.WriteField ("Count", this.DrivingForceScore.Count);
				for (int ii = 0; ii < this.DrivingForceScore.Count; ii++) {
                    if (this.DrivingForceScore[ii] != null)
                    {
                        if (this.DrivingForceScore[ii].DrivingForceValue_ObjectID != 0)
                        {
                            //Static Object Support
                            sw.WriteField("DrivingForceScore[" + ii + "].ObjectID", this.DrivingForceScore[ii].DrivingForceValue_ObjectID);
                        }
                        else
                        {
                            //New Object to Serialize
                            sw.WriteField("DrivingForceScore[" + ii + "].Hash", this.DrivingForceScore[ii].GetHashCode());
                            if (!sw.ObjSet.Contains(this.DrivingForceScore[ii].GetHashCode()))
                            {
                                this.DrivingForceScore[ii].Serialize(sw, "DrivingForceScore[" + ii + "]");
                                sw.ObjSet.Add(this.DrivingForceScore[ii].GetHashCode());
                            }
                        }
                    }
                }
				sw.WriteEndObject ("DrivingForceScore");
			}
		
		
			sw.WriteEndObject (tag_name);
		}
		
		/// <summary>
		/// Returns null when the tag is missing or has no fields. When the tag is found but its
		/// ClassID differs, an unfilled ScoreContainer is returned. The parsed root is freed in
		/// finally either way.
		/// </summary>
		public static ScoreContainer Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
				tag_name = "ScoreContainer";
			using (GStringReader sr = new GStringReader (data)) {
				if (sr.RootObject != null) {
					ReadItem sg = sr.RootObject.ReadObject (tag_name);
					try {
						if (sg != null && sg.Fields != null && sg.Fields.Count > 0) {
							ScoreContainer createObject = new ScoreContainer();
							if (sg.ReadInt64 ("ClassID") == 4592521212827168274L) {	
								createObject.Deserialize (sg, isStatic);
							}
							return createObject;
						}
					} catch (Exception ex) {
						throw ex;
					} finally {
						sr.RootObject.Free ();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Starts by replacing both lists with new empty ones, so a null sr or a missing list
		/// section leaves empty lists rather than the previous contents.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
		    this.EssenceScore = new List<EssenceValue>();
		    this.DrivingForceScore = new List<DrivingForceValue>();

			if (sr != null) {
				int hashCode = 0;
				long static_objectID = 0;
				ReadItem sgItem = null;
			
				// With isStatic, StaticObjectID becomes this object's ID, and the object is added
				// to ClassCreator.AllStaticObjects unless that ID is already taken; StaticObjects
				// is not touched here.
				if (sr.Exists("StaticObjectID") && isStatic) {
					this.ScoreContainer_ObjectID = sr.ReadInt64("StaticObjectID");
					if(this.ScoreContainer_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.ScoreContainer_ObjectID)) {
						ClassCreator.AllStaticObjects[this.ScoreContainer_ObjectID] = this;
					}
				}
			// Read List<EssenceValue> EssenceScore from sr stringData
				sgItem = sr.ReadObject("EssenceScore");
				if (sgItem != null) {
					int tempQuantity = sgItem.ReadInt32("Count");
					// Filled with Count nulls; a slot with no entry, or with an unregistered
					// static ID, stays null.
					this.EssenceScore = new System.Collections.Generic.List<LogicEngine.EssenceValue>(new LogicEngine.EssenceValue[tempQuantity]);
					for (int ii = 0; ii < tempQuantity; ii++) {
						if (sgItem.Exists("EssenceScore[" + ii + "].ObjectID")) {
							//Static Object StaticObjectID
							static_objectID = sgItem.ReadInt64("EssenceScore[" + ii + "].ObjectID");
							if (static_objectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_objectID)) {
								this.EssenceScore[ii] = (LogicEngine.EssenceValue)ClassCreator.StaticObjects[static_objectID];
							}
						} else if (sgItem.Exists("EssenceScore[" + ii + "]") || sgItem.Exists("EssenceScore[" + ii + "].Hash")) {
							//new Object or HashLink
							hashCode = sgItem.ReadInt32("EssenceScore[" + ii + "].Hash");
							// A nonzero hash already in the reader's object table reuses that
							// instance. Otherwise a new item is built from the nested Name[i]
							// object and stored under its hash for later references.
							if (hashCode != 0 && sgItem.StringReader.Exists(hashCode)) {
								//Object exists in Hashtable
								this.EssenceScore[ii] = (LogicEngine.EssenceValue)sgItem.StringReader.Objects[hashCode];
							} else {
								//New Object
								this.EssenceScore[ii] = new LogicEngine.EssenceValue();
								ReadItem sgChild = sgItem.ReadObject("EssenceScore[" + ii + "]");
								this.EssenceScore[ii].Deserialize( sgChild, isStatic);
								if (hashCode != 0) {
									sgItem.StringReader.Objects[hashCode] = this.EssenceScore[ii]; //add to hash objList
								}
							}
						}
					}
				}
			// Read Int32 MagicScore from sr stringData
				this.MagicScore = sr.ReadInt32("MagicScore");
			
			// Read List<DrivingForceValue> DrivingForceScore from sr stringData
				sgItem = sr.ReadObject("DrivingForceScore");
				if (sgItem != null) {
					int tempQuantity = sgItem.ReadInt32("Count");
					this.DrivingForceScore = new System.Collections.Generic.List<LogicEngine.DrivingForceValue>(new LogicEngine.DrivingForceValue[tempQuantity]);
					// Same resolution rules as EssenceScore, applied to DrivingForceScore.
					for (int ii = 0; ii < tempQuantity; ii++) {
						if (sgItem.Exists("DrivingForceScore[" + ii + "].ObjectID")) {
							//Static Object StaticObjectID
							static_objectID = sgItem.ReadInt64("DrivingForceScore[" + ii + "].ObjectID");
							if (static_objectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_objectID)) {
								this.DrivingForceScore[ii] = (LogicEngine.DrivingForceValue)ClassCreator.StaticObjects[static_objectID];
							}
						} else if (sgItem.Exists("DrivingForceScore[" + ii + "]") || sgItem.Exists("DrivingForceScore[" + ii + "].Hash")) {
							//new Object or HashLink
							hashCode = sgItem.ReadInt32("DrivingForceScore[" + ii + "].Hash");
							if (hashCode != 0 && sgItem.StringReader.Exists(hashCode)) {
								//Object exists in Hashtable
								this.DrivingForceScore[ii] = (LogicEngine.DrivingForceValue)sgItem.StringReader.Objects[hashCode];
							} else {
								//New Object
								this.DrivingForceScore[ii] = new LogicEngine.DrivingForceValue();
								ReadItem sgChild = sgItem.ReadObject("DrivingForceScore[" + ii + "]");
								this.DrivingForceScore[ii].Deserialize( sgChild, isStatic);
								if (hashCode != 0) {
									sgItem.StringReader.Objects[hashCode] = this.DrivingForceScore[ii]; //add to hash objList
								}
							}
						}
					}
				}
			}
		}
		
	}   //End Of Class
}  //End of namspace
