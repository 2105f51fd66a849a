/*
 * Stores one quest stage (goals, rewards, originator, next stage, quest type, a requirements text
 * tag and a RequiresAction flag) and converts it to and from several storage forms. Each form is a
 * writer paired with a reader that must consume items in exactly the order they were written:
 * dictionary packing, a plain binary stream, a binary stream with per-field hashes and end offsets
 * (the VersionSafe pair), tagged FSItem records, and GStringWriter text, plus LoadMod/InitMod
 * overlays. Every writer stores a referenced object that has a nonzero static ID as that ID, and
 * resolves it through ClassCreator's static registries. Other objects are written once and then
 * referred to by hash or index, so shared and cyclic links come back as one instance.
 */
using System.Collections.Generic;
using System;
using System.IO;

using DG.Tweening;
using UniRx;

namespace LogicEngine
{
//------------------------------ QuestStage 


///<summary> QuestStage </summary>
public class QuestStage : Asset , IPackable , IClonable
{
   /// <summary>
   /// Falls back to an empty string so that a stage with no editor name still prints as "" and
   /// never as null.
   /// </summary>
   public override string ToString()
    {
        return EditorObjectName ?? "";
    }

	/// <summary>
	/// Auto-property overriding the base member. It is used only by ToString here, and none of the
	/// storage forms in this class reads or writes it.
	/// </summary>
	public override string EditorObjectName
	{
		get;
		set;
	}
	/// <summary>
	/// Static hook that is raised only by the parameterless constructor. Every default-constructed
	/// stage, including those that UnPack, DeserializeObject, Load and Deserialize create, passes
	/// through it. Clones made by the copy constructor do not.
	/// </summary>
	public static Action<QuestStage> OnObjectCreated;
	/// <summary>
	/// Pack_ID records which packing pass last wrote this stage, and Pack_Num records its index in
	/// that pass's list. A second Pack call in the same pass returns a reference instead of writing
	/// a duplicate dictionary.
	/// </summary>
	public int Pack_Num;
	public long Pack_ID;
	/// <summary>
	/// Nonzero only for stages registered as static objects. It feeds Static_ObjectID, and Save,
	/// Serialize and CalcMaxSize read it directly when this stage is referenced from another stage.
	/// </summary>
	public long QuestStage_ObjectID;
	public QuestOriginator Originator;
	public QuestStage NextStage;
	public QuestType QuestType;
	/// <summary>
	/// Optional filter that receives this stage and the raw tag text and returns the text the
	/// Requirements property exposes.
	/// </summary>
	public DOnGetTagValue<QuestStage> OnGetTag_Requirements;
	public long Requirements_TagID;
	

	/// <summary>
	/// Zero means the stage is an ordinary instance. Pack and the binary writers test this value to
	/// decide whether a reference is stored by static ID or written out in full.
	/// </summary>
	public override long Static_ObjectID
	{
		get
		{
            return QuestStage_ObjectID;
		}
	}
	/// <summary>
	/// Looks up the text for Requirements_TagID and, when a handler is set, returns the handler's
	/// result instead. Only the tag ID is stored by the serializers, so the text is resolved again
	/// on every read.
	/// </summary>
	public  string Requirements
	{
		get
		{
			if(OnGetTag_Requirements==null) return TagValues.GetValue(Requirements_TagID);
			return OnGetTag_Requirements(this, TagValues.GetValue(Requirements_TagID));
		}
	}
	//list of logic obj.Цели квеста
	public  List<GoalType> Goals = new List<GoalType>();
	//Награда
	public  List<QuestReward> Rewards = new List<QuestReward>();
	//Если false то этап завершается при достижении цели, иначе нужен доп.запуск\доклад
	public  bool RequiresAction = true;
	
	
	///<summary>
	/// Public default constructor for QuestStage
	///</summary>
	public QuestStage()
	{
		// Field initializers have already run here, so a handler receives a stage with empty Goals
		// and Rewards lists and RequiresAction set to true.
		if(OnObjectCreated!=null)OnObjectCreated(this);
	}
	 

	/// <summary>
	/// Ignores goInDeep and always passes false to the base, while GetAbilityFieldList below
	/// forwards the caller's value unchanged.
	/// </summary>
	public override void GetFieldList(List<object> list, bool goInDeep=false)
	{
		base.GetFieldList(list, false);
	}

	public override void GetAbilityFieldList(List<object> list, bool goInDeep=false)
	{
		base.GetAbilityFieldList(list, goInDeep);
	}


	~QuestStage()
	{
	}

	/// <summary>
	/// Shallow copy. The Goals and Rewards list instances themselves are shared, so adding to one
	/// stage's list changes the other. The ID is copied, but Name_TagID, Description_TagID and
	/// Requirements_TagID are left as they were. A null source leaves this stage untouched.
	/// </summary>
	public void CopyFrom(QuestStage obj)
	{
		if(obj==null) return;		 
		ID = obj.ID;
		Goals = obj.Goals;
		Rewards = obj.Rewards;
		Originator = obj.Originator;
		RequiresAction = obj.RequiresAction;
		NextStage = obj.NextStage;
		QuestType = obj.QuestType;
	}

	/// <summary>
	/// Copy constructor used by all three Clone methods. It does not chain to the parameterless
	/// constructor, so OnObjectCreated is not raised for the copy. A null source returns early,
	/// leaving only the field-initializer defaults and no new ID.
	/// </summary>
	public QuestStage(QuestStage obj)
	{
		if(obj==null) return;
		
		// The clone gets a fresh ID from Uin.NewUIN rather than the source's ID, so the clone and
		// its source can coexist in the same object set.
		ID = Uin.NewUIN;
		Name_TagID = obj.Name_TagID;
		Description_TagID = obj.Description_TagID;
		
		if(obj.Goals!=null)
		{
			// Builds a new list, but each non-null goal is added as the same instance whichever
			// branch runs. Null entries are kept, so the indices line up with the source list.
			Goals = new List<GoalType>();
			for(int Goals_i=0; Goals_i<obj.Goals.Count; Goals_i++)
			{
				if(obj.Goals[Goals_i]!=null)
				{
					if(ClassCreator.StaticObjects.ContainsKey(obj.Goals[Goals_i].Static_ObjectID))
						Goals.Add(obj.Goals[Goals_i]);
					else
						Goals.Add(obj.Goals[Goals_i]);
				}
				
				else
					Goals.Add(null);
					
			}
		}
		
		else Goals = null;
		
		if(obj.Rewards!=null)
		{
			// Rewards registered in ClassCreator.StaticObjects are shared with the source, and
			// every other reward is copied through the QuestReward copy constructor. For example,
			// a list of one static and one ordinary reward yields the same static instance plus
			// one new reward object.
			Rewards = new List<QuestReward>();
			for(int Rewards_i=0; Rewards_i<obj.Rewards.Count; Rewards_i++)
			{
				if(obj.Rewards[Rewards_i]!=null)
				{
					if(ClassCreator.StaticObjects.ContainsKey(obj.Rewards[Rewards_i].Static_ObjectID))
						Rewards.Add(obj.Rewards[Rewards_i]);
					else
						Rewards.Add(new QuestReward(obj.Rewards[Rewards_i]));
				}
				
				else
					Rewards.Add(null);
					
			}
		}
		
		else Rewards = null;
		
		// Originator, NextStage and QuestType end up referencing the source's instances on every
		// path, so the clone and the source share them.
		if(obj.Originator!=null)
		{
			if(ClassCreator.StaticObjects.ContainsKey(obj.Originator.Static_ObjectID))
				Originator = obj.Originator;
			else
				Originator = obj.Originator;
		}
		
		else
			Originator = null;
		
		RequiresAction = obj.RequiresAction;
		
		if(obj.NextStage!=null)
		{
			if(ClassCreator.StaticObjects.ContainsKey(obj.NextStage.Static_ObjectID))
				NextStage = obj.NextStage;
			else
				NextStage = obj.NextStage;
		}
		
		else
			NextStage = null;
		
		if(obj.QuestType!=null)
		{
			if(ClassCreator.StaticObjects.ContainsKey(obj.QuestType.Static_ObjectID))
				QuestType = obj.QuestType;
			else
				QuestType = obj.QuestType;
		}
		
		else
			QuestType = null;
		
		Requirements_TagID = obj.Requirements_TagID;
	}
	//-------------------------- 
	 
	
	//--------------------------
	///<summary>
	/// Clears QuestStage. Free resources.
	///</summary>
	public override void Clear()
	{
		// Clears the lists in place and calls Clear on every referenced object. Objects shared
		// through CopyFrom or a clone are therefore emptied for every stage that holds them, and
		// clearing NextStage cascades down the chain of stages.
		if(Goals!=null)Goals.Clear();
		if(Rewards!=null)Rewards.Clear();
		if(Originator!=null)Originator.Clear();
		RequiresAction = false;
		if(NextStage!=null)NextStage.Clear();
		if(QuestType!=null)QuestType.Clear();
		
		// The base class is cleared only after this class's own references have been reset.
		base.Clear();
	}
	//--------------------------
	///<summary>
	/// Clone QuestStage to new QuestStage.
	///</summary>
	public QuestStage Clone()
	{
		// Clone, CloneObject and CloneParent differ only in their declared return type, and all
		// three run the copy constructor.
		return new QuestStage(this);
	}
	///<summary>
	/// Clone QuestStage to new System.Object.
	///</summary>
	public System.Object CloneObject()
	{
		return new QuestStage(this);
	}
	///<summary>
	/// Clone QuestStage to new Asset.
	///</summary>
	public Asset CloneParent()
	{
		return new QuestStage(this);
	}


	//--------------------------
	// Packing 
	
	
	
	
	///<summary>
	/// Create list of Dictionary who represent objects.
	///</summary>
	public override List<Dictionary<string, object>> PackObject()
	{
		// Starts a new packing pass. The returned list holds one dictionary per non-static object
		// written, and nested values refer to entries by "TypeName#number" strings.
		List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
		// The current tick count serves as the pass ID, so Pack_ID values left on objects by an
		// earlier pass do not match and those objects are packed again.
		long packID = System.DateTime.Now.Ticks;
		Pack(packList, packID);
		return packList;
	}
	///<summary>
	/// Fill the List of Dictionary with QuestStage is packed representation.
	///</summary>
	public override System.Object Pack(List<Dictionary<string, object>> packList, long packID)
	{
		// Returns a reference string instead of the data; for example, a stage stored at list
		// index 3 is referred to as "QuestStage#3".
		string type_str=this.GetType().Name;
		// A stage registered as static is never written; only its static ID goes into the
		// reference, and UnPack later resolves it from the registry.
		if(Static_ObjectID!=0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			return type_str+"#"+Static_ObjectID;
		
		// This stage was already written during this pass, for example when two stages both point
		// to it as NextStage, so only its index is returned. The returned index is also what stops
		// cycles.
		if(Pack_ID==packID)
			return type_str+"#"+Pack_Num;
		
		Dictionary<string, object> pack = new Dictionary<string, object>();
		// This stage's dictionary is added to the list before any nested object is packed. That
		// gives it a smaller index than its children, and a cyclic reference back to it hits the
		// Pack_ID check above.
		int pack_id = Global.AddItem(packList, pack);
		Pack_ID = packID;
		Pack_Num = pack_id;
		pack["Pack_Num"] = pack_id;
		
		pack["ID"] = ID.ToString();
		
		// The Name and Description keys are written only when the resolved text is non-null, and
		// the stored value is the tag ID, not the text.
		if(Name!=null)
			pack["Name"] = Name_TagID.ToString();
		
		if(Description!=null)
			pack["Description"] = Description_TagID.ToString();
		
		// Each entry in the list is whatever the child's Pack returns, which is a reference string
		// for the child, not the child's data.
		if(Goals!=null)
		{
			List<object> Goals_plist = new List<object>();
            foreach(GoalType Goals_iterator in Goals)
            {
				Goals_plist.Add(Goals_iterator.Pack(packList, packID));
            }
			pack["Goals"] = Goals_plist;
		}
		if(Rewards!=null)
		{
			List<object> Rewards_plist = new List<object>();
            foreach(QuestReward Rewards_iterator in Rewards)
            {
				Rewards_plist.Add(Rewards_iterator.Pack(packList, packID));
            }
			pack["Rewards"] = Rewards_plist;
		}
		if(Originator!=null)
			pack["Originator"] = Originator.Pack(packList, packID);
		
		pack["RequiresAction"] = RequiresAction;
		
		if(NextStage!=null)
			pack["NextStage"] = NextStage.Pack(packList, packID);
		
		if(QuestType!=null)
			pack["QuestType"] = QuestType.Pack(packList, packID);
		
		// Evaluating the Requirements getter runs the tag lookup and any OnGetTag_Requirements
		// handler during packing. The key is written only when that text is non-null.
		if(Requirements!=null)
			pack["Requirements"] = Requirements_TagID.ToString();
		
		// The fresh index becomes the reference to this stage that the caller stores.
		return type_str+"#"+pack_id;
	}
	
	///<summary>
	/// Create object by packed representation QuestStage from List of Dictionary.
	///</summary>
	public static QuestStage UnPackObject(List<Dictionary<string, object>> packList)
	{
		// Unpacking starts at list index 0, where the root is expected. A null list, an empty list
		// or a null first entry gives null, and objList carries the index-to-object cache through
		// the whole graph.
		if(packList == null || packList.Count==0  || packList[0]==null) return null;
		Dictionary<int, object> objList = new Dictionary<int, object>();
		return (QuestStage) UnPack(packList, 0, objList);
	}
	///<summary>
	/// Create object by packed representation from List of Dictionary.
	///</summary>
	public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
	{
		//for static objects
		if(id >> 32 != 0)
		{
			// Any ID with bits set above the low 32 is treated as a static object ID and looked up
			// in the registry. For example, 5 goes on to the list lookup, while 4294967301 has its
			// high part equal to 1 and is looked up as a static ID. An unknown static ID yields
			// null.
			if(ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
			else return null;
		}
		// Plain IDs are list indices that fit in 32 bits.
		int id_i = (int)id;
		object res; 
		// An index already unpacked returns the same instance, so shared references and cycles
		// resolve to one object.
		if (objList.TryGetValue(id_i, out res)) return res;
		
		// An index past the end of the list yields null rather than throwing.
		if(id_i >= packList.Count) return null;
		
		Dictionary<string, object> pack = packList[id_i];
		QuestStage obj = new QuestStage();
		// The new stage is cached before its fields are read, so a nested NextStage that points
		// back to this index gets this instance instead of recursing forever.
		objList[id_i] = obj;
        // Each key is optional. A missing key leaves the constructor default, which is an empty
        // Goals list and RequiresAction set to true.
        if (pack.TryGetValue("Pack_Num", out res)) obj.Pack_Num =  Convert.ToInt32(res);

        if (pack.TryGetValue("ID", out res)) obj.ID =  Convert.ToInt64(res);

        // Name and Description were packed as tag-ID strings, so Convert.ToInt64 turns them back
        // into IDs.
        if (pack.TryGetValue("Name", out res)) obj.Name_TagID =  Convert.ToInt64(res);

        if (pack.TryGetValue("Description", out res)) obj.Description_TagID =  Convert.ToInt64(res);

        if (pack.TryGetValue("Goals", out res))
        {
			// Each entry is a reference value that ClassCreator.UnPack resolves against the same
			// packList and objList.
			List<object> Goals_plist = (List<object>)res;
            obj.Goals = new List<GoalType>(Goals_plist.Count);
            foreach(object Goals_iterator in Goals_plist)
            {
				obj.Goals.Add((GoalType) ClassCreator.UnPack(Goals_iterator, packList, objList));
            }
        }

        if (pack.TryGetValue("Rewards", out res))
        {
			List<object> Rewards_plist = (List<object>)res;
            obj.Rewards = new List<QuestReward>(Rewards_plist.Count);
            foreach(object Rewards_iterator in Rewards_plist)
            {
				obj.Rewards.Add((QuestReward) ClassCreator.UnPack(Rewards_iterator, packList, objList));
            }
        }

        // References use the same ClassCreator.UnPack path as list entries, so they share the
        // objList cache.
        if (pack.TryGetValue("Originator", out res))obj.Originator = (QuestOriginator) ClassCreator.UnPack(res, packList, objList);

        if (pack.TryGetValue("RequiresAction", out res)) obj.RequiresAction =  Convert.ToBoolean(res);

        if (pack.TryGetValue("NextStage", out res))obj.NextStage = (QuestStage) ClassCreator.UnPack(res, packList, objList);

        if (pack.TryGetValue("QuestType", out res))obj.QuestType = (QuestType) ClassCreator.UnPack(res, packList, objList);

        if (pack.TryGetValue("Requirements", out res)) obj.Requirements_TagID =  Convert.ToInt64(res);

		return obj;
	}
	
	
	
	///<summary>
	/// Saves cur object to binary file
	///</summary>
	public override void SerializeToBinFile(string fileName)
	{
        // The file holds the same bytes that SerializeBin returns, starting with the class-name
        // string.
        File.WriteAllBytes(fileName, SerializeBin());
	}

	///<summary>
	/// Saves cur object to zipped binary file
	///</summary>
	public override void SerializeToBinFileZip(string fileName)
	{
        // The zipped variant compresses the whole stream, so DeserializeFromBinFileZip has to
        // decompress it before reading.
        File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
	}
	///<summary>
	/// Serialize cur object and return data.
	///</summary>
	public override byte[] SerializeBin()
	{
        // The writer is disposed after ToArray has copied out its contents.
        using (GBufferWriter bw = new GBufferWriter())
        {
            SerializeBin(bw);
            return bw.ToArray();
        }
    }
	///<summary>
	/// Serialize cur object and return zipped data.
	///</summary>
	public override byte[] SerializeBinZip()
	{
        using (GBufferWriter bw = new GBufferWriter())
        {
            SerializeBin(bw);
            return Utils.CompressData(bw.ToArray());
        }
	}


	///<summary>
	/// Serialize cur object to binary
	///</summary>
	public override void SerializeBin(GBufferWriter bw)
	{
		 
		//Class Name
		bw.Write(("QuestStage"));
		//ID
		bw.Write(((long) ID));


		bw.Write(((long) Name_TagID));


		bw.Write(((long) Description_TagID));


		// List<GoalType>
		if(Goals==null)
		{
			// The list count slot doubles as a null marker: -1 means a null list, and 0 means an
			// empty one.
			bw.Write(((int) -1));
		}
		else
		{
			// For each element, a -1 marks null, and a -2 is followed by a long static ID. Any
			// other int is the object's HashID, and the object's full data follows only the first
			// time that hash is seen by this writer.
			bw.Write(((int) Goals.Count));
			for(int Goals_i=0; Goals_i<Goals.Count; Goals_i++)
			{
				// Checking: Is logic object null
				if(Goals[Goals_i]==null)
				{
					// DeserializeBin checks the same -1 and -2 markers in this order, so both
					// methods must keep them in step.
					bw.Write(((int) -1));
				}
				// Testing: Is static logic object already saved.
				else if(Goals[Goals_i].Static_ObjectID!=0)
				{
					// Saving id of static logic object to restore link later.
					bw.Write(((int) -2));
					// Static object ID
					bw.Write(((long) Goals[Goals_i].Static_ObjectID));
				}
				else
				{
					// The hash is written before AddToSaveObject and SerializeBin, so a reader
					// meeting the same hash later takes the already-read instance instead of
					// expecting data.
					int hash_id = Goals[Goals_i].HashID;
					bw.Write(((int) hash_id));
					// Nested SerializeBin writes the child's class name first, which the reader
					// consumes through ClassCreator.Create(br.ReadString()).
					if (!bw.ContainSavedObject(hash_id))
					{
						bw.AddToSaveObject(hash_id);
						Goals[Goals_i].SerializeBin(bw);
					}
				}
			}
		}


		// List<QuestReward>
		if(Rewards==null)
		{
			bw.Write(((int) -1));
		}
		else
		{
			bw.Write(((int) Rewards.Count));
			for(int Rewards_i=0; Rewards_i<Rewards.Count; Rewards_i++)
			{
				// Checking: Is logic object null
				if(Rewards[Rewards_i]==null)
				{
					bw.Write(((int) -1));
				}
				// Testing: Is static logic object already saved.
				else if(Rewards[Rewards_i].Static_ObjectID!=0)
				{
					// Saving id of static logic object to restore link later.
					bw.Write(((int) -2));
					// Static object ID
					bw.Write(((long) Rewards[Rewards_i].Static_ObjectID));
				}
				else
				{
					int hash_id = Rewards[Rewards_i].HashID;
					bw.Write(((int) hash_id));
					if (!bw.ContainSavedObject(hash_id))
					{
						bw.AddToSaveObject(hash_id);
						Rewards[Rewards_i].SerializeBin(bw);
					}
				}
			}
		}


		// QuestOriginator
		if(Originator==null)
		{
			bw.Write(((int) -1));
		}
		// Testing: Is static logic object already saved.
		else if(Originator.Static_ObjectID!=0)
		{
			// Saving id of static logic object to restore link later.
			bw.Write(((int) -2));
			// Static object ID
			bw.Write(((long) Originator.Static_ObjectID));
		}
		else
		{
			int hash_id = Originator.HashID;
			bw.Write(((int) hash_id));
			if (!bw.ContainSavedObject(hash_id))
			{
				bw.AddToSaveObject(hash_id);
				Originator.SerializeBin(bw);
			}
		}


		// RequiresAction is written unconditionally as a bool between Originator and NextStage,
		// and the reader reads it at that same point.
		bw.Write(((bool) RequiresAction));


		// QuestStage
		if(NextStage==null)
		{
			bw.Write(((int) -1));
		}
		// Testing: Is static logic object already saved.
		else if(NextStage.Static_ObjectID!=0)
		{
			// Saving id of static logic object to restore link later.
			bw.Write(((int) -2));
			// Static object ID
			bw.Write(((long) NextStage.Static_ObjectID));
		}
		else
		{
			int hash_id = NextStage.HashID;
			bw.Write(((int) hash_id));
			if (!bw.ContainSavedObject(hash_id))
			{
				bw.AddToSaveObject(hash_id);
				NextStage.SerializeBin(bw);
			}
		}


		// QuestType
		if(QuestType==null)
		{
			bw.Write(((int) -1));
		}
		// Testing: Is static logic object already saved.
		else if(QuestType.Static_ObjectID!=0)
		{
			// Saving id of static logic object to restore link later.
			bw.Write(((int) -2));
			// Static object ID
			bw.Write(((long) QuestType.Static_ObjectID));
		}
		else
		{
			int hash_id = QuestType.HashID;
			bw.Write(((int) hash_id));
			if (!bw.ContainSavedObject(hash_id))
			{
				bw.AddToSaveObject(hash_id);
				QuestType.SerializeBin(bw);
			}
		}


		// The requirements tag ID is the last value, so the reader's final ReadInt64 consumes it.
		bw.Write(((long) Requirements_TagID));


	}
	///<summary>
	/// Saves cur object to binary file
	///</summary>
	public override void SerializeToBinFileVersionSafe(string fileName)
	{
        // Same layout as the plain stream, but each field carries hashes and an end offset so that
        // readers can skip fields they do not know.
        File.WriteAllBytes(fileName, SerializeBinVersionSafe());
	}

	///<summary>
	/// Saves cur object to zipped binary file
	///</summary>
	public override void SerializeToBinFileVersionSafeZip(string fileName)
	{
        // Compresses the whole version-safe stream; DeserializeFromBinFileVersionSafeZip reverses
        // it.
        File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
	}
	///<summary>
	/// Serialize cur object and return data.
	///</summary>
	public override byte[] SerializeBinVersionSafe()
	{
        // The byte array starts with the class-name string, which
        // DeserializeBinVersionSafe(byte[]) skips before reading the field count.
        using (GBufferWriter bw = new GBufferWriter())
        {
            SerializeBinVersionSafe(bw);
            return bw.ToArray();
        }
    }
	///<summary>
	/// Serialize cur object and return zipped data.
	///</summary>
	public override byte[] SerializeBinVersionSafeZip()
	{
        using (GBufferWriter bw = new GBufferWriter())
        {
            SerializeBinVersionSafe(bw);
            return Utils.CompressData(bw.ToArray());
        }
	}
	///<summary>
	/// Serialize cur object to binary
	///</summary>
	public override void SerializeBinVersionSafe(GBufferWriter bw)
	{
		 
		//Class Name
		bw.Write(("QuestStage"));
		//Field Count
		bw.Write(((int) 10));
		// Each field block is an ID-hash string, a name-and-type hash string, an int end offset,
		// and then the value. The field count of 10 written above must equal the number of blocks
		// that follow.
		bw.Write(Utils.GetHash(3854986338613201393, 8));
		bw.Write(Utils.GetHash("ID", "long"));
		// Reserves four bytes at the current position. They are overwritten once the value's end
		// position is known.
		int posField0 = bw.Position;
		bw.Write(((int) posField0)); //Placeholder for field end position.
		bw.Write(((long) ID));
		int posField0End = bw.Position;
		// Seeks back to the placeholder, stores the end position, and returns to the end. For
		// example, if the placeholder sits at 40 and a long follows, the stored end is 48. A
		// reader skipping this field jumps straight to 48.
		bw.Position = posField0;
		bw.Write(((int) posField0End));
		bw.Position = posField0End;

		bw.Write(Utils.GetHash(8034326776488789977, 8));
		bw.Write(Utils.GetHash("Name", "long"));
		int posField1 = bw.Position;
		bw.Write(((int) posField1)); //Placeholder for field end position.
		bw.Write(((long) Name_TagID));
		int posField1End = bw.Position;
		bw.Position = posField1;
		bw.Write(((int) posField1End));
		bw.Position = posField1End;

		bw.Write(Utils.GetHash(1699941084605888104, 8));
		bw.Write(Utils.GetHash("Description", "long"));
		int posField2 = bw.Position;
		bw.Write(((int) posField2)); //Placeholder for field end position.
		bw.Write(((long) Description_TagID));
		int posField2End = bw.Position;
		bw.Position = posField2;
		bw.Write(((int) posField2End));
		bw.Position = posField2End;

		// The list block follows the same element markers as the plain stream. Its end offset
		// covers the whole list, including any nested objects written inline.
		bw.Write(Utils.GetHash(7377605935025452523, 9085480397218846712));
		bw.Write(Utils.GetHash("Goals", "List<GoalType>"));
		int posField3 = bw.Position;
		bw.Write(((int) posField3)); //Placeholder for field end position.
		// List<GoalType>
		if(Goals==null)
		{
			bw.Write(((int) -1));
		}
		else
		{
			bw.Write(((int) Goals.Count));
			for(int Goals_i=0; Goals_i<Goals.Count; Goals_i++)
			{
				// Checking: Is logic object null
				if(Goals[Goals_i]==null)
				{
					bw.Write(((int) -1));
				}
				// Testing: Is static logic object already saved.
				else if(Goals[Goals_i].Static_ObjectID!=0)
				{
					// Saving id of static logic object to restore link later.
					bw.Write(((int) -2));
					// Static object ID
					bw.Write(((long) Goals[Goals_i].Static_ObjectID));
				}
				else
				{
					int hash_id = Goals[Goals_i].HashID;
					bw.Write(((int) hash_id));
					if (!bw.ContainSavedObject(hash_id))
					{
						bw.AddToSaveObject(hash_id);
						// Nested objects are written in version-safe form here, so the matching
						// reader lambdas call DeserializeBinVersionSafe on them.
						Goals[Goals_i].SerializeBinVersionSafe(bw);
					}
				}
			}
		}
		int posField3End = bw.Position;
		bw.Position = posField3;
		bw.Write(((int) posField3End));
		bw.Position = posField3End;

		bw.Write(Utils.GetHash(9179045869289306107, 1685055879545713394));
		bw.Write(Utils.GetHash("Rewards", "List<QuestReward>"));
		int posField4 = bw.Position;
		bw.Write(((int) posField4)); //Placeholder for field end position.
		// List<QuestReward>
		if(Rewards==null)
		{
			bw.Write(((int) -1));
		}
		else
		{
			bw.Write(((int) Rewards.Count));
			for(int Rewards_i=0; Rewards_i<Rewards.Count; Rewards_i++)
			{
				// Checking: Is logic object null
				if(Rewards[Rewards_i]==null)
				{
					bw.Write(((int) -1));
				}
				// Testing: Is static logic object already saved.
				else if(Rewards[Rewards_i].Static_ObjectID!=0)
				{
					// Saving id of static logic object to restore link later.
					bw.Write(((int) -2));
					// Static object ID
					bw.Write(((long) Rewards[Rewards_i].Static_ObjectID));
				}
				else
				{
					int hash_id = Rewards[Rewards_i].HashID;
					bw.Write(((int) hash_id));
					if (!bw.ContainSavedObject(hash_id))
					{
						bw.AddToSaveObject(hash_id);
						Rewards[Rewards_i].SerializeBinVersionSafe(bw);
					}
				}
			}
		}
		int posField4End = bw.Position;
		bw.Position = posField4;
		bw.Write(((int) posField4End));
		bw.Position = posField4End;

		bw.Write(Utils.GetHash(8536067253203001373, 2771459776993976383));
		bw.Write(Utils.GetHash("Originator", "QuestOriginator"));
		int posField5 = bw.Position;
		bw.Write(((int) posField5)); //Placeholder for field end position.
		// QuestOriginator
		if(Originator==null)
		{
			bw.Write(((int) -1));
		}
		// Testing: Is static logic object already saved.
		else if(Originator.Static_ObjectID!=0)
		{
			// Saving id of static logic object to restore link later.
			bw.Write(((int) -2));
			// Static object ID
			bw.Write(((long) Originator.Static_ObjectID));
		}
		else
		{
			int hash_id = Originator.HashID;
			bw.Write(((int) hash_id));
			if (!bw.ContainSavedObject(hash_id))
			{
				bw.AddToSaveObject(hash_id);
				Originator.SerializeBinVersionSafe(bw);
			}
		}
		int posField5End = bw.Position;
		bw.Position = posField5;
		bw.Write(((int) posField5End));
		bw.Position = posField5End;

		bw.Write(Utils.GetHash(3326389216346236415, 3));
		bw.Write(Utils.GetHash("RequiresAction", "bool"));
		int posField6 = bw.Position;
		bw.Write(((int) posField6)); //Placeholder for field end position.
		// The bool is written between the placeholder and the end-position patch, like every other
		// field value.
		bw.Write(((bool) RequiresAction));
		int posField6End = bw.Position;
		bw.Position = posField6;
		bw.Write(((int) posField6End));
		bw.Position = posField6End;

		bw.Write(Utils.GetHash(7437361011956650550, 3329014639139878227));
		bw.Write(Utils.GetHash("NextStage", "QuestStage"));
		int posField7 = bw.Position;
		bw.Write(((int) posField7)); //Placeholder for field end position.
		// QuestStage
		if(NextStage==null)
		{
			bw.Write(((int) -1));
		}
		// Testing: Is static logic object already saved.
		else if(NextStage.Static_ObjectID!=0)
		{
			// Saving id of static logic object to restore link later.
			bw.Write(((int) -2));
			// Static object ID
			bw.Write(((long) NextStage.Static_ObjectID));
		}
		else
		{
			int hash_id = NextStage.HashID;
			bw.Write(((int) hash_id));
			if (!bw.ContainSavedObject(hash_id))
			{
				bw.AddToSaveObject(hash_id);
				NextStage.SerializeBinVersionSafe(bw);
			}
		}
		int posField7End = bw.Position;
		bw.Position = posField7;
		bw.Write(((int) posField7End));
		bw.Position = posField7End;

		bw.Write(Utils.GetHash(2826851883942015705, 9167919779225398061));
		bw.Write(Utils.GetHash("QuestType", "QuestType"));
		int posField8 = bw.Position;
		bw.Write(((int) posField8)); //Placeholder for field end position.
		// QuestType
		if(QuestType==null)
		{
			bw.Write(((int) -1));
		}
		// Testing: Is static logic object already saved.
		else if(QuestType.Static_ObjectID!=0)
		{
			// Saving id of static logic object to restore link later.
			bw.Write(((int) -2));
			// Static object ID
			bw.Write(((long) QuestType.Static_ObjectID));
		}
		else
		{
			int hash_id = QuestType.HashID;
			bw.Write(((int) hash_id));
			if (!bw.ContainSavedObject(hash_id))
			{
				bw.AddToSaveObject(hash_id);
				QuestType.SerializeBinVersionSafe(bw);
			}
		}
		int posField8End = bw.Position;
		bw.Position = posField8;
		bw.Write(((int) posField8End));
		bw.Position = posField8End;

		bw.Write(Utils.GetHash(4495583234054286186, 8));
		bw.Write(Utils.GetHash("Requirements", "long"));
		int posField9 = bw.Position;
		bw.Write(((int) posField9)); //Placeholder for field end position.
		// Last of the ten blocks. After the patch the writer is positioned at the end of the
		// stream.
		bw.Write(((long) Requirements_TagID));
		int posField9End = bw.Position;
		bw.Position = posField9;
		bw.Write(((int) posField9End));
		bw.Position = posField9End;

	}

	///<summary>
	/// Loads bin data file to cur object
	///</summary>
	public override void DeserializeFromBinFile(string fileName)
	{
		// A missing file is silently ignored, and the stage keeps its current values.
		if (!File.Exists(fileName)) return;
        DeserializeBin(File.ReadAllBytes(fileName));
	}
	///<summary>
	/// Loads zipped bin data file to cur object
	///</summary>
	public override void DeserializeFromBinFileZip(string fileName)
	{
		if (!File.Exists(fileName)) return;
        DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
	}
	///<summary>
	/// Loads bin data to cur object
	///</summary>
	public override void DeserializeBin(byte[] data)
	{
        using (GBufferReader br = new GBufferReader(data))
        {
            // Discards the class-name string so that DeserializeBin(br) starts at the ID. Nested
            // objects have their name consumed by ClassCreator.Create instead.
            br.ReadString();
            DeserializeBin(br);
        }
    }
	///<summary>
	/// Loads zipped data to cur object
	///</summary>
	public override void DeserializeBinZip(byte[] data)
	{
        using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
        {
            br.ReadString();
            DeserializeBin(br);
        }
    }

	///<summary>
    /// Deserializes bin data to cur object.
	///</summary>

	public override void DeserializeBin(GBufferReader br)
	{
		//Temp Variable for keep return type
        int tp;


		// The reads follow SerializeBin's write order exactly: ID, Name, Description, Goals,
		// Rewards, Originator, RequiresAction, NextStage, QuestType, Requirements.
		ID = br.ReadInt64();


		Name_TagID = br.ReadInt64();


		Description_TagID = br.ReadInt64();


		// List<GoalType>
		tp = br.ReadInt32();	
		// The -1 count restores a null list rather than an empty one.
		if(tp == -1) //null 
		{
			Goals = null;
		}
		else //object
		{
			// A fresh list replaces the old one, and any other count value is read as the number
			// of element records that follow.
			Goals = new List<GoalType>();
			for(int Goals_i=0; Goals_i <tp; Goals_i++) // Count
			{
				// logic object type
				int Goals_m = br.ReadInt32();
				if(Goals_m == -1) //null 
				{
					Goals.Add(null);
				}
				// static object id
				else if(Goals_m == -2)
				{
					// A zero or unregistered static ID yields a null element, but the list slot is
					// still added so the indices stay aligned.
					long stID = br.ReadInt64();
					if (stID != 0 && ClassCreator.StaticObjects.ContainsKey(stID))
						Goals.Add((GoalType) ClassCreator.StaticObjects[stID]);
					else
						Goals.Add(null);
				}
				else if (br.ContainReadObject(Goals_m))
				{
					// The hash was seen earlier in this stream, so no data follows and the
					// existing instance is reused.
					Goals.Add((GoalType) br.GetReadObject(Goals_m));
				}
				else
				{
					// The next item in the stream is the child's class name, and
					// ClassCreator.Create builds an instance of that class. If the result is not a
					// GoalType, a null is added.
					GoalType temp = ClassCreator.Create(br.ReadString()) as GoalType;
					if (temp != null)
					{
						// The instance is registered before its own data is read, so a later
						// reference inside that data to the same hash resolves to it.
						br.AddToReadObject(Goals_m, temp);
						temp.DeserializeBin(br);
					}
					Goals.Add(temp);
				}
			} // Goals_i

		}


		// List<QuestReward>
		tp = br.ReadInt32();	
		if(tp == -1) //null 
		{
			Rewards = null;
		}
		else //object
		{
			Rewards = new List<QuestReward>();
			for(int Rewards_i=0; Rewards_i <tp; Rewards_i++) // Count
			{
				// logic object type
				int Rewards_m = br.ReadInt32();
				if(Rewards_m == -1) //null 
				{
					Rewards.Add(null);
				}
				// static object id
				else if(Rewards_m == -2)
				{
					long stID = br.ReadInt64();
					if (stID != 0 && ClassCreator.StaticObjects.ContainsKey(stID))
						Rewards.Add((QuestReward) ClassCreator.StaticObjects[stID]);
					else
						Rewards.Add(null);
				}
				else if (br.ContainReadObject(Rewards_m))
				{
					Rewards.Add((QuestReward) br.GetReadObject(Rewards_m));
				}
				else
				{
					QuestReward temp = ClassCreator.Create(br.ReadString()) as QuestReward;
					if (temp != null)
					{
						br.AddToReadObject(Rewards_m, temp);
						temp.DeserializeBin(br);
					}
					Rewards.Add(temp);
				}
			} // Rewards_i

		}


		// QuestOriginator
		tp = br.ReadInt32();	
		if(tp == -1) //null 
		{
			Originator = null;
		}
		// static object id
		else if(tp == -2)
		{
			long stID = br.ReadInt64();
			if (stID != 0 && ClassCreator.StaticObjects.ContainsKey(stID))
				Originator = (QuestOriginator) ClassCreator.StaticObjects[stID];
			else
				Originator = null;
		}
		else if (br.ContainReadObject(tp))
		{
			Originator = (QuestOriginator) br.GetReadObject(tp);
		}
		else
		{
			Originator = ClassCreator.Create(br.ReadString()) as QuestOriginator;
			if (Originator != null)
			{
				br.AddToReadObject(tp, Originator);
				Originator.DeserializeBin(br);
			}
		}


		// Read between Originator and NextStage to match the writer.
		RequiresAction = br.ReadBool();


		// QuestStage
		tp = br.ReadInt32();	
		if(tp == -1) //null 
		{
			NextStage = null;
		}
		// static object id
		else if(tp == -2)
		{
			long stID = br.ReadInt64();
			if (stID != 0 && ClassCreator.StaticObjects.ContainsKey(stID))
				NextStage = (QuestStage) ClassCreator.StaticObjects[stID];
			else
				NextStage = null;
		}
		else if (br.ContainReadObject(tp))
		{
			NextStage = (QuestStage) br.GetReadObject(tp);
		}
		else
		{
			NextStage = ClassCreator.Create(br.ReadString()) as QuestStage;
			if (NextStage != null)
			{
				br.AddToReadObject(tp, NextStage);
				NextStage.DeserializeBin(br);
			}
		}


		// QuestType
		tp = br.ReadInt32();	
		if(tp == -1) //null 
		{
			QuestType = null;
		}
		// static object id
		else if(tp == -2)
		{
			long stID = br.ReadInt64();
			if (stID != 0 && ClassCreator.StaticObjects.ContainsKey(stID))
				QuestType = (QuestType) ClassCreator.StaticObjects[stID];
			else
				QuestType = null;
		}
		else if (br.ContainReadObject(tp))
		{
			QuestType = (QuestType) br.GetReadObject(tp);
		}
		else
		{
			QuestType = ClassCreator.Create(br.ReadString()) as QuestType;
			if (QuestType != null)
			{
				br.AddToReadObject(tp, QuestType);
				QuestType.DeserializeBin(br);
			}
		}


		// The last value in the stream.
		Requirements_TagID = br.ReadInt64();
	}

	///<summary>
	/// Deserialize bin data to object. Return Deserialized object
	///</summary>
	public static QuestStage DeserializeObject(byte[] data)
	{
        using (GBufferReader br = new GBufferReader(data))
        {
            // Skips the class-name string, as in DeserializeBin(byte[]), before building a new
            // stage.
            br.ReadString();
            return DeserializeObject(br);
        }
    }
	///<summary>
	/// Deserialize bin data to object. Return Deserialized QuestStage
	///</summary>
	public static QuestStage DeserializeObject(GBufferReader br)
	{
		// Creates a stage with the default constructor, so OnObjectCreated fires, and then fills
		// it from the reader's current position.
		QuestStage temp = new QuestStage();
        temp.DeserializeBin(br);
		return temp;
	}


	/// <summary>
	/// Reads one field's value from the stream into the given stage. It is called after the field's
	/// header and end offset have been consumed.
	/// </summary>
	private delegate void DReadQuestStageField(GBufferReader br, QuestStage obj);
	/// <summary>
	/// Maps field-hash strings to readers. The static constructor fills it once per type, and every
	/// instance shares it.
	/// </summary>
	private static Dictionary<string, DReadQuestStageField> ReadField;

	static QuestStage()
	{
		ReadField = new Dictionary<string, DReadQuestStageField>();
		// Each reader is registered under both the name-and-type hash and the ID hash, so a field
		// can be found by either string written in its header.
		ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] = (GBufferReader br, QuestStage obj) => obj.ID = br.ReadInt64();
		ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] = (GBufferReader br, QuestStage obj) => obj.Name_TagID = br.ReadInt64();
		ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] = (GBufferReader br, QuestStage obj) => obj.Description_TagID = br.ReadInt64();
		ReadField[Utils.GetHash("Goals", "List<GoalType>")] = ReadField[Utils.GetHash(7377605935025452523, 9085480397218846712)] = (GBufferReader br, QuestStage obj) => {
			// List<GoalType>
			int tp = 0;
			int Count; // Count

			// Same count convention as the writer: -1 for a null list, otherwise the number of
			// element records.
			Count = br.ReadInt32();	
			if(Count == -1) //null 
			{
				obj.Goals = null;
			}
			else //object
			{
				obj.Goals = new List<GoalType>();
				for(int Goals_i = 0; Goals_i < Count; Goals_i++) // Count
				{
					// logic object type
					tp = br.ReadInt32();
					if(tp == -1) //null
					{
						obj.Goals.Add(null);
					}
					// static object id
					else if(tp == -2)
					{
						long stID = br.ReadInt64();
						if (stID != 0 && ClassCreator.StaticObjects.ContainsKey(stID))
							obj.Goals.Add((GoalType) ClassCreator.StaticObjects[stID]);
						else
							obj.Goals.Add(null);
					}
					else if (br.ContainReadObject(tp))
					{
						obj.Goals.Add((GoalType) br.GetReadObject(tp));
					}
					else
					{
						GoalType temp = ClassCreator.Create(br.ReadString()) as GoalType;
						if (temp != null)
						{
							br.AddToReadObject(tp, temp);
							// Nested elements in this stream were written in version-safe form, so
							// they are read with DeserializeBinVersionSafe, not DeserializeBin.
							temp.DeserializeBinVersionSafe(br);
						}
						obj.Goals.Add(temp);
					}
				} // Goals_i

			}
		};
		ReadField[Utils.GetHash("Rewards", "List<QuestReward>")] = ReadField[Utils.GetHash(9179045869289306107, 1685055879545713394)] = (GBufferReader br, QuestStage obj) => {
			// List<QuestReward>
			int tp = 0;
			int Count; // Count

			Count = br.ReadInt32();	
			if(Count == -1) //null 
			{
				obj.Rewards = null;
			}
			else //object
			{
				obj.Rewards = new List<QuestReward>();
				for(int Rewards_i = 0; Rewards_i < Count; Rewards_i++) // Count
				{
					// logic object type
					tp = br.ReadInt32();
					if(tp == -1) //null
					{
						obj.Rewards.Add(null);
					}
					// static object id
					else if(tp == -2)
					{
						long stID = br.ReadInt64();
						if (stID != 0 && ClassCreator.StaticObjects.ContainsKey(stID))
							obj.Rewards.Add((QuestReward) ClassCreator.StaticObjects[stID]);
						else
							obj.Rewards.Add(null);
					}
					else if (br.ContainReadObject(tp))
					{
						obj.Rewards.Add((QuestReward) br.GetReadObject(tp));
					}
					else
					{
						QuestReward temp = ClassCreator.Create(br.ReadString()) as QuestReward;
						if (temp != null)
						{
							br.AddToReadObject(tp, temp);
							temp.DeserializeBinVersionSafe(br);
						}
						obj.Rewards.Add(temp);
					}
				} // Rewards_i

			}
		};
		ReadField[Utils.GetHash("Originator", "QuestOriginator")] = ReadField[Utils.GetHash(8536067253203001373, 2771459776993976383)] = (GBufferReader br, QuestStage obj) => {
			// QuestOriginator
			int tp = 0;

			tp = br.ReadInt32();	
			if(tp == -1) //null 
			{
				obj.Originator = null;
			}
			// static object id
			else if(tp == -2)
			{
				long stID = br.ReadInt64();
				if (stID != 0 && ClassCreator.StaticObjects.ContainsKey(stID))
					obj.Originator = (QuestOriginator) ClassCreator.StaticObjects[stID];
				else
					obj.Originator = null;
			}
			else if (br.ContainReadObject(tp))
			{
				obj.Originator = (QuestOriginator) br.GetReadObject(tp);
			}
			else
			{
				obj.Originator = ClassCreator.Create(br.ReadString()) as QuestOriginator;
				if (obj.Originator != null)
				{
					br.AddToReadObject(tp, obj.Originator);
					obj.Originator.DeserializeBinVersionSafe(br);
				}
			}
		};
		ReadField[Utils.GetHash("RequiresAction", "bool")] = ReadField[Utils.GetHash(3326389216346236415, 3)] = (GBufferReader br, QuestStage obj) => obj.RequiresAction = br.ReadBool();
		ReadField[Utils.GetHash("NextStage", "QuestStage")] = ReadField[Utils.GetHash(7437361011956650550, 3329014639139878227)] = (GBufferReader br, QuestStage obj) => {
			// QuestStage
			int tp = 0;

			tp = br.ReadInt32();	
			if(tp == -1) //null 
			{
				obj.NextStage = null;
			}
			// static object id
			else if(tp == -2)
			{
				long stID = br.ReadInt64();
				if (stID != 0 && ClassCreator.StaticObjects.ContainsKey(stID))
					obj.NextStage = (QuestStage) ClassCreator.StaticObjects[stID];
				else
					obj.NextStage = null;
			}
			else if (br.ContainReadObject(tp))
			{
				obj.NextStage = (QuestStage) br.GetReadObject(tp);
			}
			else
			{
				obj.NextStage = ClassCreator.Create(br.ReadString()) as QuestStage;
				if (obj.NextStage != null)
				{
					br.AddToReadObject(tp, obj.NextStage);
					obj.NextStage.DeserializeBinVersionSafe(br);
				}
			}
		};
		ReadField[Utils.GetHash("QuestType", "QuestType")] = ReadField[Utils.GetHash(2826851883942015705, 9167919779225398061)] = (GBufferReader br, QuestStage obj) => {
			// QuestType
			int tp = 0;

			tp = br.ReadInt32();	
			if(tp == -1) //null 
			{
				obj.QuestType = null;
			}
			// static object id
			else if(tp == -2)
			{
				long stID = br.ReadInt64();
				if (stID != 0 && ClassCreator.StaticObjects.ContainsKey(stID))
					obj.QuestType = (QuestType) ClassCreator.StaticObjects[stID];
				else
					obj.QuestType = null;
			}
			else if (br.ContainReadObject(tp))
			{
				obj.QuestType = (QuestType) br.GetReadObject(tp);
			}
			else
			{
				obj.QuestType = ClassCreator.Create(br.ReadString()) as QuestType;
				if (obj.QuestType != null)
				{
					br.AddToReadObject(tp, obj.QuestType);
					obj.QuestType.DeserializeBinVersionSafe(br);
				}
			}
		};
		ReadField[Utils.GetHash("Requirements", "long")] = ReadField[Utils.GetHash(4495583234054286186, 8)] = (GBufferReader br, QuestStage obj) => obj.Requirements_TagID = br.ReadInt64();
	}
	///<summary>
	/// Deserializes bin data to cur object.
	///</summary>
	public override bool DeserializeBinVersionSafe(GBufferReader br)
	{
        // Reads the field count and then that many field blocks. Fields can arrive in any order
        // and unknown ones are skipped, so a stream from a class with a different field set still
        // loads the fields both share.
        bool res = true;
        try
        {

//Field Count
 		int fieldCount = br.ReadInt32();
		for(int i=0; i<fieldCount; i++)
		{
			// Each call consumes exactly one field block, either through its reader or by jumping
			// to its end offset.
			DeserializeFieldVersionSafe(br);
		}
        }
        catch(Exception ex)
        {
            // Any exception stops the loop and is logged, and the method returns false. Fields
            // read before the failure keep their new values.
            res = false;
            Error.AddError(ex.Message, "");
        }
        return res;
	}

	private void DeserializeFieldVersionSafe(GBufferReader br)
	{
		//Field hash, name hash and end position
		string fieldHashName = br.ReadString();
		// The second string is the name-and-type hash, used as a fallback key when the ID hash is
		// not known.
		string fieldName = br.ReadString();
		// This int is the absolute end position of the field, written by the placeholder patch,
		// not a length.
		int size = br.ReadInt32();


		//Test for HashID
		if(ReadField.ContainsKey(fieldHashName))
		{
			// The reader is expected to consume the value exactly up to the stored end position.
			ReadField[fieldHashName](br, this);
			return;
		}
		else
		{
			Error.AddError("DeserializeBinVersionSafe: HashID QuestStage." + fieldName+ " not found. Try load by hashName...", "");
			//Test for HashName
			if(ReadField.ContainsKey(fieldName))
			{
				// The name-and-type hash matched, so the field is still read even though its ID
				// hash was not found.
				ReadField[fieldName](br, this);
				return;
			}
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashName QuestStage." + fieldName+ " not found. Goto next field.", "");
				// Neither key is known, so the value is skipped by jumping to its end offset and
				// the next field header is read from there.
				br.Position = size;
				return;
			}
		}
	}
	///<summary>
	/// Loads zipped bin data file to cur object, version safe
	///</summary>
	public override void DeserializeFromBinFileVersionSafeZip(string fileName)
	{
		if (!File.Exists(fileName)) return;
        // Decompresses the file and hands the bytes to the byte-array overload, which skips the
        // class name.
        DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
	}
	///<summary>
	/// Loads bin data file to cur object, version safe
	///</summary>
	public override void DeserializeFromBinFileVersionSafe(string fileName)
	{
		if (!File.Exists(fileName)) return;
        DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
	}
	///<summary>
	/// Loads bin data to cur object, version safe
	///</summary>
	public override void DeserializeBinVersionSafe(byte[] data)
	{
        using (GBufferReader br = new GBufferReader(data))
        {
            // The bool result of DeserializeBinVersionSafe(br) is discarded here, so a failure
            // shows up only in the logged errors.
            br.ReadString();
            DeserializeBinVersionSafe(br);
        }
    }

	///<summary>
	/// Deserialize bin data to object. Return Deserialized QuestStage
	///</summary>
	public static QuestStage DeserializeObjectVersionSafe(byte[] data)
	{
        using (GBufferReader br = new GBufferReader(data))
        {
            br.ReadString();
            return DeserializeObjectVersionSafe(br);
        }
    }

	///<summary>
	/// Loads zipped data to cur object, version safe
	///</summary>
	public override void DeserializeBinVersionSafeZip(byte[] data)
	{
        using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
        {
            br.ReadString();
            DeserializeBinVersionSafe(br);
        }
    }

	///<summary>
	/// Deserialize bin data to object. Return Deserialized QuestStage
	///</summary>
	public static QuestStage DeserializeObjectVersionSafe(GBufferReader br)
	{
		QuestStage temp = new QuestStage();
        // The result of DeserializeBinVersionSafe is not checked, so a partly read stage is still
        // returned.
        temp.DeserializeBinVersionSafe(br);
		return temp;
	}


	//Get max count sizeof bin file.
	public override void CalcMaxSize(ProgressCalc pc)
	{
		// Adds progress units for this object's start and end and for each item Save will write,
		// so that the progress maximum matches the work Save reports. The zero and false tests
		// below skip the same fields that Save omits.
		pc.MaxValue++; // New object.
		if(ID!=0)
			pc.IncMax(1);

		if(Name_TagID!=0)
			pc.IncMax(1);

		if(Description_TagID!=0)
			pc.IncMax(1);

		if(Goals!=null)
		{
			pc.IncMax(1); //field
			pc.IncMax(1); //count of collection or dictonary size.
			for(int Goals_i=0; Goals_i<Goals.Count; Goals_i++)
			{
				// Checking: Is logic object null
				if(Goals[Goals_i]!=null)
				{
					// Testing: Is static logic object already saved.
					if(Goals[Goals_i].GoalType_ObjectID!=0)
					{
						// A static goal becomes a single item holding only its ID.
						pc.IncMax(1);
					}
					// New object
					else if (!pc.ObjSet.Contains(Goals[Goals_i].GetHashCode()))
					{
						// The first time a goal's hash is seen, the goal adds its own units
						// recursively. The hash is recorded so that later references count as one
						// item, just as Save writes them.
						pc.ObjSet.Add(Goals[Goals_i].GetHashCode());
						Goals[Goals_i].CalcMaxSize(pc);
					}
					else
					{
						// Any later reference to the same hash is written as a single hash-only
						// item.
						pc.IncMax(1);
					}
				}
				else
				{
					pc.IncMax(1); // Writing type of null object
				}
			}
			// One more unit for the list's closing item.
			pc.IncMax(1); // End of List<GoalType>
		}

		if(Rewards!=null)
		{
			pc.IncMax(1); //field
			pc.IncMax(1); //count of collection or dictonary size.
			for(int Rewards_i=0; Rewards_i<Rewards.Count; Rewards_i++)
			{
				// Checking: Is logic object null
				if(Rewards[Rewards_i]!=null)
				{
					// Testing: Is static logic object already saved.
					if(Rewards[Rewards_i].QuestReward_ObjectID!=0)
					{
						pc.IncMax(1);
					}
					// New object
					else if (!pc.ObjSet.Contains(Rewards[Rewards_i].GetHashCode()))
					{
						pc.ObjSet.Add(Rewards[Rewards_i].GetHashCode());
						Rewards[Rewards_i].CalcMaxSize(pc);
					}
					else
					{
						pc.IncMax(1);
					}
				}
				else
				{
					pc.IncMax(1); // Writing type of null object
				}
			}
			pc.IncMax(1); // End of List<QuestReward>
		}

		if(Originator!=null)
		{
			// Testing: Is static logic object already saved.
			if(Originator.QuestOriginator_ObjectID!=0)
			{
				pc.IncMax(1);
			}
			// New object
			else if (!pc.ObjSet.Contains(Originator.GetHashCode()))
			{
				pc.ObjSet.Add(Originator.GetHashCode());
				Originator.CalcMaxSize(pc);
			}
			else
			{
				pc.IncMax(1);
			}
		}

        // Counted only when true, because Save writes RequiresAction only when it is true.
        if (RequiresAction)
		pc.IncMax(1);

		if(NextStage!=null)
		{
			// Testing: Is static logic object already saved.
			if(NextStage.QuestStage_ObjectID!=0)
			{
				pc.IncMax(1);
			}
			// New object
			else if (!pc.ObjSet.Contains(NextStage.GetHashCode()))
			{
				pc.ObjSet.Add(NextStage.GetHashCode());
				NextStage.CalcMaxSize(pc);
			}
			else
			{
				pc.IncMax(1);
			}
		}

		if(QuestType!=null)
		{
			// Testing: Is static logic object already saved.
			if(QuestType.QuestType_ObjectID!=0)
			{
				pc.IncMax(1);
			}
			// New object
			else if (!pc.ObjSet.Contains(QuestType.GetHashCode()))
			{
				pc.ObjSet.Add(QuestType.GetHashCode());
				QuestType.CalcMaxSize(pc);
			}
			else
			{
				pc.IncMax(1);
			}
		}

		if(Requirements_TagID!=0)
			pc.IncMax(1);

		// One unit for the object's closing item.
		pc.MaxValue++; // End of object
	}
	
	//--------------------------
	///<summary>
	/// Save struct to the file in binary.
	///</summary>
	public override void Save(string fileName, ProgressCalc prg = null)
	{
		// The progress maximum is computed first, so the saver can report progress against it
		// while writing.
		if(prg!=null)	CalcMaxSize(prg);
		byte[] data = null;
		using (FileStringSaver fs = new FileStringSaver(prg))
		{
			// The root uses this class's ID string as its field ID, and its hash value is
			// GetHashCode as an unsigned number.
			Save(fs, "QuestStage","2E33092D2A01F553", ((uint)GetHashCode()).ToString());
			data = fs.ToArray();
		}
		// The whole record stream is built in memory and then written to the file in one call.
		File.WriteAllBytes(fileName, data);
	}
	///<summary>
	/// Save struct to the file in text.
	///</summary>
	public override void SaveStr(string fileName, ProgressCalc prg = null)
	{
		if(prg!=null)	CalcMaxSize(prg);
		// This overload passes the file name to FileStringSaver, which writes the text form
		// itself, so no byte array is returned here.
		using (FileStringSaver fs = new FileStringSaver(fileName, prg))
		{
			Save(fs, "QuestStage", "2E33092D2A01F553", ((uint)GetHashCode()).ToString());
		}
	}
	///<summary>
	/// Save struct to the FileStringSaver.
	///</summary>
	public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key="")
	{
		//Start serialize class
		if(objID!="")
		{
			// Opens this object. With a field ID, the open item also names the class, so Load's
			// switch can check the ClassID before reading.
			fs.Write(new FSItem('O') { 
				Name = objName, FieldType = "Class", ClassID = "2E33092D2A01F553", FieldID = objID, KeyValue = key, Hash = objHash
			});
		}
		else
		{
			// With an empty field ID, for example for list elements, the open item carries only
			// the name, key and hash.
			fs.Write(new FSItem('O') {
				Name = objName, KeyValue = key, Hash = objHash
			});
		}
		//Write fields

		if(ID!=0)
		{
			//field ID
			fs.Write(new FSItem('P') {
				Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString()
			});
		}

		// Zero IDs and tags are left out. Load then leaves those fields at whatever value they
		// already had.
		if(Name_TagID!=0)
		{
			//field Name
			fs.Write(new FSItem('P') {
				Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString()
			});
		}

		if(Description_TagID!=0)
		{
			//field Description
			fs.Write(new FSItem('P') {
				Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString()
			});
		}

		// A list is written as an open item, a Count item, one item per element and a closing
		// item, all tagged with the list's field ID.
		if(Goals!=null)
		{
			//field Goals
			fs.Write(new FSItem('O') {
				Name = "Goals", FieldID = "666285827A0175EB", ListType = "List", FieldType = "Class", ClassID = "7E161C48CA0117F8", Hash = ((uint)Goals.GetHashCode()).ToString()
			});

			// Load reads this Count first to size the list before reading any element.
			fs.Write(new FSItem('P') { 
				Name = "Count", FieldType = "Int", Value = Goals.Count.ToString() 
			});
			for(int Goals_i=0; Goals_i<Goals.Count; Goals_i++)
			{
				// Checking: Is logic object null
				if(Goals[Goals_i]!=null)
				{
					// Testing: Is static logic object already saved.
					if(Goals[Goals_i].GoalType_ObjectID!=0)
					{
						// A static goal is written as a single property item carrying only its
						// static ID.
						fs.Write(new FSItem('P') { 
							Name = "Goals[" + Goals_i + "]", StaticID = Goals[Goals_i].GoalType_ObjectID.ToString() 
						});
					}
					// New object
					else if (!fs.ObjSet.Contains(Goals[Goals_i].GetHashCode()))
					{
						// The hash is recorded before the goal saves itself, so any reference back
						// to it from inside its own data is written as a hash-only item.
						fs.ObjSet.Add(Goals[Goals_i].GetHashCode());
						Goals[Goals_i].Save(fs, "Goals["+Goals_i+"]", "", ((uint)Goals[Goals_i].GetHashCode()).ToString());
					}
					else
					{
						// Already written earlier in this save, so only the hash is stored. Load
						// finds the instance in its object table by that hash.
						fs.Write(new FSItem('P') { 
							Name = "Goals[" + Goals_i + "]", Hash = ((uint)Goals[Goals_i].GetHashCode()).ToString() 
						});
					}
				}
				else
				{
					// A null element keeps its slot as a property item with Value "null". Load
					// leaves that slot null because the item is not an open item.
					fs.Write(new FSItem('P') { 
						Name = "Goals[" + Goals_i + "]", Value = "null"
					});
				}
			} // Goals_i
			//field end
			fs.Write(new FSItem('E') { 
				Name = "Goals", FieldID = "666285827A0175EB" 
			});
		}

		if(Rewards!=null)
		{
			//field Rewards
			fs.Write(new FSItem('O') {
				Name = "Rewards", FieldID = "7F628595E00177FB", ListType = "List", FieldType = "Class", ClassID = "17628565070172F2", Hash = ((uint)Rewards.GetHashCode()).ToString()
			});

			fs.Write(new FSItem('P') { 
				Name = "Count", FieldType = "Int", Value = Rewards.Count.ToString() 
			});
			for(int Rewards_i=0; Rewards_i<Rewards.Count; Rewards_i++)
			{
				// Checking: Is logic object null
				if(Rewards[Rewards_i]!=null)
				{
					// Testing: Is static logic object already saved.
					if(Rewards[Rewards_i].QuestReward_ObjectID!=0)
					{
						fs.Write(new FSItem('P') { 
							Name = "Rewards[" + Rewards_i + "]", StaticID = Rewards[Rewards_i].QuestReward_ObjectID.ToString() 
						});
					}
					// New object
					else if (!fs.ObjSet.Contains(Rewards[Rewards_i].GetHashCode()))
					{
						fs.ObjSet.Add(Rewards[Rewards_i].GetHashCode());
						Rewards[Rewards_i].Save(fs, "Rewards["+Rewards_i+"]", "", ((uint)Rewards[Rewards_i].GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { 
							Name = "Rewards[" + Rewards_i + "]", Hash = ((uint)Rewards[Rewards_i].GetHashCode()).ToString() 
						});
					}
				}
				else
				{
					fs.Write(new FSItem('P') { 
						Name = "Rewards[" + Rewards_i + "]", Value = "null"
					});
				}
			} // Rewards_i
			//field end
			fs.Write(new FSItem('E') { 
				Name = "Rewards", FieldID = "7F628595E00177FB" 
			});
		}

		if(Originator!=null)
		{
			//Field Originator
			// Testing: Is static logic object already saved.
			if(Originator.QuestOriginator_ObjectID!=0)
			{
				// A static originator is a single property item whose FieldID routes it to the
				// Originator case in Load.
				fs.Write(new FSItem('P') { 
						Name = "Originator", ClassID = "267633FBBD02603F", FieldType = "Class", FieldID = "767633F0D602601D", StaticID = Originator.QuestOriginator_ObjectID.ToString() 
					});
			}
			// New object
			else if (!fs.ObjSet.Contains(Originator.GetHashCode()))
			{
				fs.ObjSet.Add(Originator.GetHashCode());
				// The nested Save receives this field's ID, so its open and close items carry the
				// Originator field ID that Load switches on.
				Originator.Save(fs, "Originator", "767633F0D602601D", ((uint)Originator.GetHashCode()).ToString());
			}
			else
			{
				fs.Write(new FSItem('P') { 
					Name = "Originator", Hash = ((uint)Originator.GetHashCode()).ToString(), ClassID = "267633FBBD02603F", FieldType = "Class", FieldID = "767633F0D602601D" 
				});
			}
		}

		// Only a true value is written, so Load keeps the existing value when the item is absent.
		if(RequiresAction)
		{
			//field RequiresAction
			fs.Write(new FSItem('P') {
				Name = "RequiresAction", FieldType = "Bool", FieldID = "2E29B55E4901E5FF", Value = RequiresAction.ToString()
			});
		}

		if(NextStage!=null)
		{
			//Field NextStage
			// Testing: Is static logic object already saved.
			if(NextStage.QuestStage_ObjectID!=0)
			{
				fs.Write(new FSItem('P') { 
						Name = "NextStage", ClassID = "2E33092D2A01F553", FieldType = "Class", FieldID = "6736D06F80041236", StaticID = NextStage.QuestStage_ObjectID.ToString() 
					});
			}
			// New object
			else if (!fs.ObjSet.Contains(NextStage.GetHashCode()))
			{
				fs.ObjSet.Add(NextStage.GetHashCode());
				NextStage.Save(fs, "NextStage", "6736D06F80041236", ((uint)NextStage.GetHashCode()).ToString());
			}
			else
			{
				fs.Write(new FSItem('P') { 
					Name = "NextStage", Hash = ((uint)NextStage.GetHashCode()).ToString(), ClassID = "2E33092D2A01F553", FieldType = "Class", FieldID = "6736D06F80041236" 
				});
			}
		}

		if(QuestType!=null)
		{
			//Field QuestType
			// Testing: Is static logic object already saved.
			if(QuestType.QuestType_ObjectID!=0)
			{
				fs.Write(new FSItem('P') { 
						Name = "QuestType", ClassID = "7F3AFE772A01EB2D", FieldType = "Class", FieldID = "273AFECFA701F2D9", StaticID = QuestType.QuestType_ObjectID.ToString() 
					});
			}
			// New object
			else if (!fs.ObjSet.Contains(QuestType.GetHashCode()))
			{
				fs.ObjSet.Add(QuestType.GetHashCode());
				QuestType.Save(fs, "QuestType", "273AFECFA701F2D9", ((uint)QuestType.GetHashCode()).ToString());
			}
			else
			{
				fs.Write(new FSItem('P') { 
					Name = "QuestType", Hash = ((uint)QuestType.GetHashCode()).ToString(), ClassID = "7F3AFE772A01EB2D", FieldType = "Class", FieldID = "273AFECFA701F2D9" 
				});
			}
		}

		// Written only when nonzero, like the other tag IDs.
		if(Requirements_TagID!=0)
		{
			//field Requirements
			fs.Write(new FSItem('P') {
				Name = "Requirements", FieldType = "Long", FieldID = "3E638521FC01EB6A", Value = Requirements_TagID.ToString()
			});
		}


		//End serialize class
		fs.Write(new FSItem('E') {
			Name = objName, FieldID = objID
		});
	}
	//--------------------------
	///<summary>
	/// Load struct from the file in binary.
	///</summary>
	public override void Load(string fileName, ProgressCalc prg = null)
	{
		// A missing file leaves the stage unchanged. The whole file is read into memory before
		// parsing.
		if (!File.Exists(fileName)) return;
		using (FileStringLoader sr = new FileStringLoader(File.ReadAllBytes(fileName), prg))
		{
			Load(sr);
		}
	}

	///<summary>
	/// Load struct from the file in text.
	///</summary>
	public override void LoadStr(string fileName, ProgressCalc prg = null)
	{
		// The text-form counterpart of Load. FileStringLoader reads the named file itself.
		if (!File.Exists(fileName)) return;
		using (FileStringLoader sr = new FileStringLoader(fileName, prg))
		{
			Load(sr);
		}
	}
	///<summary>
	/// Load struct from the FileStringLoader.
	///</summary>
	public override void Load(FileStringLoader sr)
	{
		// Reads items until one closes this object. The root's own open item has a field ID that
		// matches no case, so it is passed over, and nested calls start right after their parent
		// consumed their open item.
		while (!sr.EndFile)
		{
			FSItem tag = sr.Read();
			// An end item here closes this object, because ends of nested lists and objects are
			// consumed inside their own cases.
			if (tag.Mode == 'E') break;
			// The switch goes by field ID, so fields may arrive in any order and unknown IDs are
			// ignored.
			switch (tag.FieldID) //Field 
			{
				case "357FA9A67F0609F1"://field ID
				{
					// The value is taken only when the stored type is Long. Otherwise the items
					// are skipped up to this field's end item. Any end item has already left the
					// loop, so the mode test holds here.
					if (tag.FieldType == "Long") { if (tag.Mode != 'E' || tag.Mode == 'E' && tag.FieldID != "357FA9A67F0609F1") ID = tag.AsLong();}
					else if (tag.Mode != 'E' || tag.Mode == 'E' && tag.FieldID != "357FA9A67F0609F1") do { tag = sr.Read(); if (tag.Mode == 'E' && tag.FieldID == "357FA9A67F0609F1") break; } while (!sr.EndFile);
					break;
				}
				case "6F7FA9A2B20607D9":
				{//field Name
					if (tag.FieldType == "Long") { if (tag.Mode != 'E' || tag.Mode == 'E' && tag.FieldID != "6F7FA9A2B20607D9") Name_TagID = tag.AsLong();}
					else if (tag.Mode != 'E' || tag.Mode == 'E' && tag.FieldID != "6F7FA9A2B20607D9") do { tag = sr.Read(); if (tag.Mode == 'E' && tag.FieldID == "6F7FA9A2B20607D9") break; } while (!sr.EndFile);
					break;
				}
				case "17976768E706B668":
				{//field Description
					if (tag.FieldType == "Long") { if (tag.Mode != 'E' || tag.Mode == 'E' && tag.FieldID != "17976768E706B668") Description_TagID = tag.AsLong();}
					else if (tag.Mode != 'E' || tag.Mode == 'E' && tag.FieldID != "17976768E706B668") do { tag = sr.Read(); if (tag.Mode == 'E' && tag.FieldID == "17976768E706B668") break; } while (!sr.EndFile);
					break;
				}
				case "666285827A0175EB":
				{// field Goals

					// The element list is rebuilt only when the item describes a list of the
					// expected class. For anything else, the skip at the end of the case discards
					// the whole block.
					if (tag.ListType == "List" && tag.FieldType == "Class" && tag.ClassID == "7E161C48CA0117F8") 
						// List<GoalType>
					{
						int Goals_Count;

						tag = sr.Read(); // Count
						// A missing or unparsable count leaves 0, which gives an empty list.
						int.TryParse(tag.Value, out Goals_Count);
						// The list is pre-filled with nulls so that elements can be assigned by
						// index, and entries saved as null stay null.
						Goals  = new List<GoalType>(new GoalType[Goals_Count]);

						for (int Goals_i = 0; Goals_i < Goals_Count; Goals_i++)
						{
							tag = sr.Read();
							// Stops early if the list's end item arrives before Count elements
							// have been read.
							if ((tag.Mode == 'E') && (tag.FieldID == "666285827A0175EB")) break;

 							long stID = 0;
 							uint tempHash = 0;
 							GoalType temp = null;
 							// A static ID takes priority. An unregistered static ID falls through
 							// to the hash lookup, and with no hash and a property item the slot
 							// stays null.
 							if (!string.IsNullOrEmpty(tag.StaticID) && tag.StaticID != "0") long.TryParse(tag.StaticID, out stID);
 							if (stID != 0 && ClassCreator.StaticObjects.ContainsKey(stID))
 							{
 								temp = (GoalType) ClassCreator.StaticObjects[stID];
 							}
 							else
 							{
								if (!string.IsNullOrEmpty(tag.Hash) && tag.Hash != "0") uint.TryParse(tag.Hash, out tempHash);

								// A hash already in the loader's table means the goal was loaded
								// earlier in this file, so that instance is reused.
								if (tempHash != 0 && sr.Exists(tempHash))
							 	{
									temp = (GoalType) sr.Objects[tempHash];
							 	}
							 	else if (tag.Mode != 'P')
							 	{
									// An open item starts a full goal. Property items carry no
									// data, so they never build an object.
									temp = new GoalType();
									// The goal is registered under its hash before loading, so
									// references to it from within its own data resolve to this
									// instance.
									if (tempHash != 0) sr.Objects[tempHash] = temp;
							 		temp.Load(sr);
							 	}
 							}
							Goals[Goals_i] = temp;
						}
					}
					// After the elements, reads forward to this list's end item, which skips any
					// elements beyond Count and the closing item itself.
					if (tag.Mode != 'E' || tag.Mode == 'E' && tag.FieldID != "666285827A0175EB") do { tag = sr.Read(); if (tag.Mode == 'E' && tag.FieldID == "666285827A0175EB") break; } while (!sr.EndFile);
					break;
				}
				case "7F628595E00177FB":
				{// field Rewards

					if (tag.ListType == "List" && tag.FieldType == "Class" && tag.ClassID == "17628565070172F2") 
						// List<QuestReward>
					{
						int Rewards_Count;

						tag = sr.Read(); // Count
						int.TryParse(tag.Value, out Rewards_Count);
						Rewards  = new List<QuestReward>(new QuestReward[Rewards_Count]);

						for (int Rewards_i = 0; Rewards_i < Rewards_Count; Rewards_i++)
						{
							tag = sr.Read();
							if ((tag.Mode == 'E') && (tag.FieldID == "7F628595E00177FB")) break;

 							long stID = 0;
 							uint tempHash = 0;
 							QuestReward temp = null;
 							if (!string.IsNullOrEmpty(tag.StaticID) && tag.StaticID != "0") long.TryParse(tag.StaticID, out stID);
 							if (stID != 0 && ClassCreator.StaticObjects.ContainsKey(stID))
 							{
 								temp = (QuestReward) ClassCreator.StaticObjects[stID];
 							}
 							else
 							{
								if (!string.IsNullOrEmpty(tag.Hash) && tag.Hash != "0") uint.TryParse(tag.Hash, out tempHash);

								if (tempHash != 0 && sr.Exists(tempHash))
							 	{
									temp = (QuestReward) sr.Objects[tempHash];
							 	}
							 	else if (tag.Mode != 'P')
							 	{
									temp = new QuestReward();
									if (tempHash != 0) sr.Objects[tempHash] = temp;
							 		temp.Load(sr);
							 	}
 							}
							Rewards[Rewards_i] = temp;
						}
					}
					if (tag.Mode != 'E' || tag.Mode == 'E' && tag.FieldID != "7F628595E00177FB") do { tag = sr.Read(); if (tag.Mode == 'E' && tag.FieldID == "7F628595E00177FB") break; } while (!sr.EndFile);
					break;
				}
				case "767633F0D602601D":
				{// Field Originator

					// The tag is copied so that a skip loop below can advance it without
					// disturbing the tag the outer loop holds.
					FSItem tag2 = tag;
					if (tag.FieldType == "Class" && tag.ClassID == "267633FBBD02603F")
					{
						long stID = 0;
						uint tempHash = 0;
						QuestOriginator temp = null;

						// A single item holds the whole reference: a static ID, a hash, or an open
						// item followed by the originator's own records.
						if (tag2.Mode != 'E' || tag2.Mode == 'E' && tag2.FieldID != "767633F0D602601D")
						{
							if (!string.IsNullOrEmpty(tag2.StaticID) && tag2.StaticID != "0") long.TryParse(tag2.StaticID, out stID);
							if (stID != 0 && ClassCreator.StaticObjects.ContainsKey(stID))
							{
								temp = (QuestOriginator) ClassCreator.StaticObjects[stID];
							}
							else
							{
								if (!string.IsNullOrEmpty(tag2.Hash) && tag2.Hash != "0") uint.TryParse(tag2.Hash, out tempHash);

								if (tempHash != 0 && sr.Exists(tempHash))
								{
									temp = (QuestOriginator) sr.Objects[tempHash];
								}
								else if (tag2.Mode != 'P')
								{
									// The open item's records are read by the new originator's
									// Load, which stops at the matching end item.
									temp = new QuestOriginator();
									if (tempHash != 0) sr.Objects[tempHash] = temp;
									temp.Load(sr);
								}
							}
							Originator = temp;
						}
					}
					else if (tag2.Mode != 'E' || tag2.Mode == 'E' && tag2.FieldID != "767633F0D602601D") do { tag2 = sr.Read(); if (tag2.Mode == 'E' && tag2.FieldID == "767633F0D602601D") break; } while (!sr.EndFile);
					break;
				}
				case "2E29B55E4901E5FF":
				{//field RequiresAction
					FSItem tag2 = tag;
					// Booleans are stored as their text and parsed back by AsBool. When the stored
					// type differs, the field's items are skipped.
					if (tag.FieldType == "Bool") { if (tag2.Mode != 'E' || tag2.Mode == 'E' && tag2.FieldID != "2E29B55E4901E5FF") RequiresAction = tag2.AsBool();}
					else if (tag2.Mode != 'E' || tag2.Mode == 'E' && tag2.FieldID != "2E29B55E4901E5FF") do { tag2 = sr.Read(); if (tag2.Mode == 'E' && tag2.FieldID == "2E29B55E4901E5FF") break; } while (!sr.EndFile);
					break;
				}
				case "6736D06F80041236":
				{// Field NextStage

					FSItem tag2 = tag;
					if (tag.FieldType == "Class" && tag.ClassID == "2E33092D2A01F553")
					{
						long stID = 0;
						uint tempHash = 0;
						QuestStage temp = null;

						if (tag2.Mode != 'E' || tag2.Mode == 'E' && tag2.FieldID != "6736D06F80041236")
						{
							if (!string.IsNullOrEmpty(tag2.StaticID) && tag2.StaticID != "0") long.TryParse(tag2.StaticID, out stID);
							if (stID != 0 && ClassCreator.StaticObjects.ContainsKey(stID))
							{
								temp = (QuestStage) ClassCreator.StaticObjects[stID];
							}
							else
							{
								if (!string.IsNullOrEmpty(tag2.Hash) && tag2.Hash != "0") uint.TryParse(tag2.Hash, out tempHash);

								if (tempHash != 0 && sr.Exists(tempHash))
								{
									temp = (QuestStage) sr.Objects[tempHash];
								}
								else if (tag2.Mode != 'P')
								{
									// A nested stage is loaded recursively with this same Load, so
									// chains of stages come back one open item at a time.
									temp = new QuestStage();
									if (tempHash != 0) sr.Objects[tempHash] = temp;
									temp.Load(sr);
								}
							}
							NextStage = temp;
						}
					}
					else if (tag2.Mode != 'E' || tag2.Mode == 'E' && tag2.FieldID != "6736D06F80041236") do { tag2 = sr.Read(); if (tag2.Mode == 'E' && tag2.FieldID == "6736D06F80041236") break; } while (!sr.EndFile);
					break;
				}
				case "273AFECFA701F2D9":
				{// Field QuestType

					FSItem tag2 = tag;
					if (tag.FieldType == "Class" && tag.ClassID == "7F3AFE772A01EB2D")
					{
						long stID = 0;
						uint tempHash = 0;
						QuestType temp = null;

						if (tag2.Mode != 'E' || tag2.Mode == 'E' && tag2.FieldID != "273AFECFA701F2D9")
						{
							if (!string.IsNullOrEmpty(tag2.StaticID) && tag2.StaticID != "0") long.TryParse(tag2.StaticID, out stID);
							if (stID != 0 && ClassCreator.StaticObjects.ContainsKey(stID))
							{
								temp = (QuestType) ClassCreator.StaticObjects[stID];
							}
							else
							{
								if (!string.IsNullOrEmpty(tag2.Hash) && tag2.Hash != "0") uint.TryParse(tag2.Hash, out tempHash);

								if (tempHash != 0 && sr.Exists(tempHash))
								{
									temp = (QuestType) sr.Objects[tempHash];
								}
								else if (tag2.Mode != 'P')
								{
									temp = new QuestType();
									if (tempHash != 0) sr.Objects[tempHash] = temp;
									temp.Load(sr);
								}
							}
							QuestType = temp;
						}
					}
					else if (tag2.Mode != 'E' || tag2.Mode == 'E' && tag2.FieldID != "273AFECFA701F2D9") do { tag2 = sr.Read(); if (tag2.Mode == 'E' && tag2.FieldID == "273AFECFA701F2D9") break; } while (!sr.EndFile);
					break;
				}
				case "3E638521FC01EB6A":
				{//field Requirements
					FSItem tag2 = tag;
					if (tag.FieldType == "Long") { if (tag2.Mode != 'E' || tag2.Mode == 'E' && tag2.FieldID != "3E638521FC01EB6A") Requirements_TagID = tag2.AsLong();}
					else if (tag2.Mode != 'E' || tag2.Mode == 'E' && tag2.FieldID != "3E638521FC01EB6A") do { tag2 = sr.Read(); if (tag2.Mode == 'E' && tag2.FieldID == "3E638521FC01EB6A") break; } while (!sr.EndFile);
					break;
				}
			}
		}
	}

	//LoadMod
	///<summary>
	/// Load QuestStage from string.
	///</summary>
	public override void LoadMod(string data)
	{
		// Parses the text, applies the "QuestStage" object if it has at least one field, and frees
		// the parsed tree in every case, even if applying it throws.
		using (GStringReader sr = new GStringReader(data))
		{
			if (sr.RootObject != null)
			{
				ReadItem mainObj = sr.RootObject.ReadObject("QuestStage");
                try
                {
                    //Exists
                    if (mainObj != null)
                        if (mainObj.Fields != null)
                            if (mainObj.Fields.Count > 0)
                            {
                                // Only an object with at least one field is applied. An empty or
                                // missing object leaves the stage unchanged.
                                LoadMod(mainObj);
                            }
                }
                catch(Exception ex)
                {
                    throw ex;
                }
                finally
                {
				    // The parsed tree is freed even when LoadMod throws.
				    sr.RootObject.Free();
                }
			}
		}
	}
	///<summary>
	/// Load QuestStage from ReadItem.
	///</summary>
	public override void LoadMod(ReadItem sr)
	{
		// Overlay: only the keys present in the item change this stage, and absent keys keep their
		// current values.
		if(sr==null) return;

		long vID = 0;
		ReadItem link = null;
		ReadItem subItem = null;

		// Scalar fields are replaced only when their key exists.
		if(sr.Exists("ID"))
			ID = sr.ReadInt64("ID");

		if(sr.Exists("Name"))
			Name_TagID = sr.ReadInt64("Name");

		if(sr.Exists("Description"))
			Description_TagID = sr.ReadInt64("Description");

		// Each Goals entry is matched to an existing goal by its StaticObjectID. Entries without a
		// nonzero StaticObjectID are ignored.
		subItem = sr.ReadObject("Goals");
		if(subItem != null)
		{
			foreach(var item in subItem.Fields)
			{
				long stId = 0;

				if(item.Value.Exists("StaticObjectID"))
					stId = item.Value.ReadInt64("StaticObjectID");
				if(stId != 0)
				{
					GoalType subObj = null;
					// Linear search by static ID. The first match takes the overlay data.
					foreach(GoalType lst_obj in Goals)
						if(lst_obj.Static_ObjectID == stId)
						{
							subObj = lst_obj;
							break;
						}
					if(subObj != null)
					{
							subObj.LoadMod(item.Value);
					}
					else if(sr.Exists("Goals"))
					{
						// No existing goal has this ID, so a new goal is built from the entry,
						// appended, and registered under its static ID.
						subObj = new GoalType();
						subObj.LoadMod(item.Value);
						Goals.Add(subObj);
						if(item.Value.Exists("StaticObjectID"))
						{
							subObj.GoalType_ObjectID=item.Value.ReadInt64("StaticObjectID");
							// Registered in both maps, so later links by ValueID and static-ID
							// lookups find the new goal.
							ClassCreator.StaticObjects[subObj.GoalType_ObjectID] = subObj;
							ClassCreator.AllStaticObjects[subObj.GoalType_ObjectID] = subObj;
						}
					}
				}
			}
		}
		subItem = sr.ReadObject("Rewards");
		if(subItem != null)
		{
			foreach(var item in subItem.Fields)
			{
				long stId = 0;

				if(item.Value.Exists("StaticObjectID"))
					stId = item.Value.ReadInt64("StaticObjectID");
				if(stId != 0)
				{
					QuestReward subObj = null;
					foreach(QuestReward lst_obj in Rewards)
						if(lst_obj.Static_ObjectID == stId)
						{
							subObj = lst_obj;
							break;
						}
					if(subObj != null)
					{
							subObj.LoadMod(item.Value);
					}
					else if(sr.Exists("Rewards"))
					{
						subObj = new QuestReward();
						subObj.LoadMod(item.Value);
						Rewards.Add(subObj);
						if(item.Value.Exists("StaticObjectID"))
						{
							subObj.QuestReward_ObjectID=item.Value.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[subObj.QuestReward_ObjectID] = subObj;
							ClassCreator.AllStaticObjects[subObj.QuestReward_ObjectID] = subObj;
						}
					}
				}
			}
		}

		if(sr.Exists("Originator"))
		{
			link = sr.ReadObject("Originator");
			if(link!=null)
			{
				if(link.Exists("ValueID"))
				{
					vID = link.ReadInt64("ValueID");
					if(vID!=0 && ClassCreator.AllStaticObjects.ContainsKey(vID))
					{
							// A ValueID replaces the reference with a registered object. An
							// unknown or zero ID leaves the current originator in place.
							Originator = (QuestOriginator)ClassCreator.AllStaticObjects[vID];
					}
				}
				else
					if(Originator != null) Originator.LoadMod(link);
			}
		}

		// Changed only when the key is present. The overlay never falls back to a default.
		if(sr.Exists("RequiresAction"))
			RequiresAction = sr.ReadBoolean("RequiresAction");

		if(sr.Exists("NextStage"))
		{
			link = sr.ReadObject("NextStage");
			if(link!=null)
			{
				if(link.Exists("ValueID"))
				{
					vID = link.ReadInt64("ValueID");
					if(vID!=0 && ClassCreator.AllStaticObjects.ContainsKey(vID))
					{
							NextStage = (QuestStage)ClassCreator.AllStaticObjects[vID];
					}
				}
				else
					if(NextStage != null) NextStage.LoadMod(link);
			}
		}

		if(sr.Exists("QuestType"))
		{
			link = sr.ReadObject("QuestType");
			if(link!=null)
			{
				if(link.Exists("ValueID"))
				{
					vID = link.ReadInt64("ValueID");
					if(vID!=0 && ClassCreator.AllStaticObjects.ContainsKey(vID))
					{
							QuestType = (QuestType)ClassCreator.AllStaticObjects[vID];
					}
				}
				else
					if(QuestType != null) QuestType.LoadMod(link);
			}
		}

		if(sr.Exists("Requirements"))
			Requirements_TagID = sr.ReadInt64("Requirements");

	}
	///<summary>
	/// InitMod QuestStage from string.
	///</summary>
	public override void InitMod(string data)
	{
		using (GStringReader sr = new GStringReader(data))
		{
			if (sr.RootObject != null)
			{
				ReadItem mainObj = sr.RootObject.ReadObject("QuestStage");
                try
                {
                    //Exists
                    if (mainObj != null)
                        if (mainObj.Fields != null)
                            if (mainObj.Fields.Count > 0)
                            {
                                InitMod(mainObj);
                            }
                }
                catch(Exception ex)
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

	//InitMod
	///<summary>
	/// Init QuestStage from ReadItem.
	///</summary>
	public override void InitMod(ReadItem sr)
	{
		// Relinking pass: it updates existing goals and rewards by static ID and re-points
		// references by ValueID. Unlike LoadMod, it adds no list entries and changes no scalar
		// fields.
		if(sr==null) return;

		long vID = 0;
		ReadItem link = null;
		ReadItem subItem = null;

		// Unmatched static IDs are ignored here. LoadMod is the path that appends new entries.
		subItem = sr.ReadObject("Goals");
		if(subItem != null)
		{
			foreach(var item in subItem.Fields)
			{
				long stId = 0;

				if(item.Value.Exists("StaticObjectID"))
					stId = item.Value.ReadInt64("StaticObjectID");
				if(stId != 0)
				{
					GoalType subObj = null;
					foreach(GoalType lst_obj in Goals)
						if(lst_obj.Static_ObjectID == stId)
						{
							subObj = lst_obj;
							break;
						}
					if(subObj != null)
					{
						subObj.InitMod(item.Value);
					}
				}
			}
		}
		subItem = sr.ReadObject("Rewards");
		if(subItem != null)
		{
			foreach(var item in subItem.Fields)
			{
				long stId = 0;

				if(item.Value.Exists("StaticObjectID"))
					stId = item.Value.ReadInt64("StaticObjectID");
				if(stId != 0)
				{
					QuestReward subObj = null;
					foreach(QuestReward lst_obj in Rewards)
						if(lst_obj.Static_ObjectID == stId)
						{
							subObj = lst_obj;
							break;
						}
					if(subObj != null)
					{
						subObj.InitMod(item.Value);
					}
				}
			}
		}

		if(sr.Exists("Originator"))
		{
			link = sr.ReadObject("Originator");
			// A reference without a ValueID is left as it is. InitMod never applies nested data to
			// a referenced object.
			if(link!=null && link.Exists("ValueID"))
			{
				vID = link.ReadInt64("ValueID");
				if(vID!=0 && ClassCreator.AllStaticObjects.ContainsKey(vID))
				{
						Originator = (QuestOriginator)ClassCreator.AllStaticObjects[vID];
				}
			}
		}

		if(sr.Exists("NextStage"))
		{
			link = sr.ReadObject("NextStage");
			if(link!=null && link.Exists("ValueID"))
			{
				vID = link.ReadInt64("ValueID");
				if(vID!=0 && ClassCreator.AllStaticObjects.ContainsKey(vID))
				{
						NextStage = (QuestStage)ClassCreator.AllStaticObjects[vID];
				}
			}
		}

		if(sr.Exists("QuestType"))
		{
			link = sr.ReadObject("QuestType");
			if(link!=null && link.Exists("ValueID"))
			{
				vID = link.ReadInt64("ValueID");
				if(vID!=0 && ClassCreator.AllStaticObjects.ContainsKey(vID))
				{
						QuestType = (QuestType)ClassCreator.AllStaticObjects[vID];
				}
			}
		}
	}


	//--------------------------
	//Text Serialization
	//--------------------------
	///<summary>
	/// Serialize cur object to string.
	///</summary>
	public override string Serialize(string tag_name)
	{
		// An empty tag name falls back to the class name, so Deserialize reads it back under the
		// same default.
		if(tag_name=="")tag_name = "QuestStage";
		using (GStringWriter sw = new GStringWriter())
		{
			Serialize(sw, tag_name);
			return sw.ToString();
		}
	}

	///<summary>
	/// Serialize cur object to GStringWriter.
	///</summary>
	public override void Serialize(GStringWriter sw, string tag_name)
	{
		// A null writer is replaced with a new one, but that writer is local, so the caller
		// receives nothing from it.
		if(tag_name=="")tag_name = "QuestStage";
		if(sw==null)
			sw = new GStringWriter();

		//Start serialize class
		sw.WriteObject(tag_name);

		//Write fields
		//field ClassID - This value helps identify an unknown object.
		sw.WriteField("ClassID", ((long) 3329014639139878227));
		//field ID
		sw.WriteField("ID", ((long) ID));

		//field Name
		sw.WriteField("Name", Name_TagID);

		//field Description
		sw.WriteField("Description", Description_TagID);

		if(Goals!=null)
		{
			//field Goals
			sw.WriteObject("Goals");
			// Count includes null elements. Those write no fields, so the reader leaves their
			// slots null.
			sw.WriteField("Count", Goals.Count);
			for(int Goals_i=0; Goals_i<Goals.Count; Goals_i++)
			{
				// Checking: Is logic object null
				if(Goals[Goals_i]!=null)
				{
					// Testing: Is static logic object already saved.
					if(Goals[Goals_i].GoalType_ObjectID!=0)
					{
						// Static goals are written as an "[i].ObjectID" field holding their static
						// ID.
						sw.WriteField("Goals[" + Goals_i + "].ObjectID", Goals[Goals_i].GoalType_ObjectID);
					}
					// New object
					else
					{
							// The hash is written for every non-static goal, and the goal's own
							// data only follows the first time it is seen.
							sw.WriteField("Goals[" + Goals_i + "].Hash", Goals[Goals_i].GetHashCode());
						// The hash is added to ObjSet after the nested Serialize returns, so only
						// later siblings and later fields see the goal as already written.
						if(!sw.ObjSet.Contains(Goals[Goals_i].GetHashCode()))
						{
							Goals[Goals_i].Serialize(sw, "Goals["+Goals_i+"]");
							sw.ObjSet.Add(Goals[Goals_i].GetHashCode());
						}
					}
				}
			} // Goals_i
			//field end
			sw.WriteEndObject("Goals");
		}

		if(Rewards!=null)
		{
			//field Rewards
			sw.WriteObject("Rewards");
			sw.WriteField("Count", Rewards.Count);
			for(int Rewards_i=0; Rewards_i<Rewards.Count; Rewards_i++)
			{
				// Checking: Is logic object null
				if(Rewards[Rewards_i]!=null)
				{
					// Testing: Is static logic object already saved.
					if(Rewards[Rewards_i].QuestReward_ObjectID!=0)
					{
						sw.WriteField("Rewards[" + Rewards_i + "].ObjectID", Rewards[Rewards_i].QuestReward_ObjectID);
					}
					// New object
					else
					{
							sw.WriteField("Rewards[" + Rewards_i + "].Hash", Rewards[Rewards_i].GetHashCode());
						if(!sw.ObjSet.Contains(Rewards[Rewards_i].GetHashCode()))
						{
							Rewards[Rewards_i].Serialize(sw, "Rewards["+Rewards_i+"]");
							sw.ObjSet.Add(Rewards[Rewards_i].GetHashCode());
						}
					}
				}
			} // Rewards_i
			//field end
			sw.WriteEndObject("Rewards");
		}

		if(Originator!=null)
		{
			//field Originator
			// Testing: Is static logic object already saved.
			if(Originator.QuestOriginator_ObjectID!=0)
			{
				sw.WriteField("Originator.ObjectID", Originator.QuestOriginator_ObjectID);
			}
			// New object
			else
			{
				sw.WriteField("Originator.Hash", Originator.GetHashCode());
				if(!sw.ObjSet.Contains(Originator.GetHashCode()))
				{
					Originator.Serialize(sw, "Originator");
					sw.ObjSet.Add(Originator.GetHashCode());
				}
			}
		}

		//field RequiresAction
		sw.WriteField("RequiresAction", RequiresAction, false);

		if(NextStage!=null)
		{
			//field NextStage
			// Testing: Is static logic object already saved.
			if(NextStage.QuestStage_ObjectID!=0)
			{
				sw.WriteField("NextStage.ObjectID", NextStage.QuestStage_ObjectID);
			}
			// New object
			else
			{
				sw.WriteField("NextStage.Hash", NextStage.GetHashCode());
				if(!sw.ObjSet.Contains(NextStage.GetHashCode()))
				{
					NextStage.Serialize(sw, "NextStage");
					sw.ObjSet.Add(NextStage.GetHashCode());
				}
			}
		}

		if(QuestType!=null)
		{
			//field QuestType
			// Testing: Is static logic object already saved.
			if(QuestType.QuestType_ObjectID!=0)
			{
				sw.WriteField("QuestType.ObjectID", QuestType.QuestType_ObjectID);
			}
			// New object
			else
			{
				sw.WriteField("QuestType.Hash", QuestType.GetHashCode());
				if(!sw.ObjSet.Contains(QuestType.GetHashCode()))
				{
					QuestType.Serialize(sw, "QuestType");
					sw.ObjSet.Add(QuestType.GetHashCode());
				}
			}
		}

		//field Requirements
		sw.WriteField("Requirements", ((long) Requirements_TagID));

		//End serialize class
		sw.WriteEndObject(tag_name);
	}
	
	///<summary>
	/// Deserialize string data to object. Return Deserialized QuestStage
	///</summary>
	public static QuestStage Deserialize(string data, string tag_name, bool isStatic=false)
	{
		// Returns null when the root object is missing or has no fields.
		if(tag_name=="")tag_name = "QuestStage";
		using (GStringReader sr = new GStringReader(data))
		{
			if (sr.RootObject != null)
			{
				ReadItem mainObj = sr.RootObject.ReadObject(tag_name);
                try
                {
                    //Exists
                    if (mainObj != null)
                        if (mainObj.Fields != null)
                            if (mainObj.Fields.Count > 0)
                            {
                                QuestStage temp = new QuestStage();
                                // The ClassID must equal the constant Serialize writes. For any
                                // other value, an empty default stage is returned instead of null.
                                if (mainObj.ReadInt64("ClassID") == 3329014639139878227)
                                    temp.Deserialize(mainObj, isStatic);
                                // The result is returned while the finally block still frees the
                                // parsed tree.
                                return temp;
                            }
                }
                catch(Exception ex)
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
	// Deserialize
	//--------------------------
	///<summary>
	/// Deserialize ReadItem to object of QuestStage
	///</summary>
	public override void Deserialize(ReadItem sr, bool isStatic=false)
	{
		//Initialize data for lists

		Goals = new List<GoalType>();
		// Every list and reference is reset first, so keys absent from the item give empty lists
		// and null references rather than the old values.
		Rewards = new List<QuestReward>();
		Originator = null;
		NextStage = null;
		QuestType = null;
		// A null item leaves the stage with the reset lists and references and all other fields
		// unchanged.
		if(sr!=null)
		{
			int vID = 0;
			long stId = 0;
			ReadItem subItem = null;

			//field StaticObjectID
			if(sr.Exists("StaticObjectID") & isStatic)
			{
				// The static ID is taken only when isStatic is set. Both conditions are evaluated,
				// because the operator is a bitwise &.
				QuestStage_ObjectID = sr.ReadInt64("StaticObjectID");
				// The first stage registered under a static ID keeps the slot, and a later one
				// with the same ID does not replace it.
				if(QuestStage_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(QuestStage_ObjectID))
					ClassCreator.AllStaticObjects[QuestStage_ObjectID] = this;
			}

			//field ID 2
			ID = sr.ReadInt64("ID");

			//field Name
			Name_TagID = sr.ReadInt64("Name");

			//field Description
			Description_TagID = sr.ReadInt64("Description");

			subItem = sr.ReadObject("Goals");
			int Goals_Count;
			if(subItem != null)
			{
				Goals_Count = subItem.ReadInt32("Count");
				// The list is pre-filled with nulls, so indices that have neither an ObjectID nor
				// a hash entry stay null.
				Goals = new List<GoalType>(new GoalType[Goals_Count]);
				for(int Goals_i=0; Goals_i<Goals_Count; Goals_i++)
				{
					// A static ID wins. If it is not registered, the slot stays null.
					if(subItem.Exists("Goals[" + Goals_i + "].ObjectID"))// Testing: Is static logic object already saved.
					{
						stId = subItem.ReadInt64("Goals[" + Goals_i + "].ObjectID");
						if (stId != 0 && ClassCreator.StaticObjects.ContainsKey(stId))
							Goals[Goals_i] = (GoalType) ClassCreator.StaticObjects[stId];
					}
					else if(subItem.Exists("Goals[" + Goals_i + "]") || subItem.Exists("Goals[" + Goals_i + "].Hash"))
					{
						// The hash is read as an int because Serialize wrote GetHashCode. A
						// missing hash reads as 0, which forces a fresh object.
						vID = subItem.ReadInt32("Goals[" + Goals_i + "].Hash");
						// A hash already in the reader's table was built from an earlier entry in
						// the same text and is reused.
						if(vID != 0 && subItem.StringReader.Exists(vID))
							Goals[Goals_i] = (GoalType)subItem.StringReader.Objects[vID];
						else
						{
							// The nested object is read from the "Goals[i]" subobject, with the
							// same isStatic flag passed on.
							Goals[Goals_i] = new GoalType();
							ReadItem item = subItem.ReadObject("Goals[" + Goals_i + "]");
							Goals[Goals_i].Deserialize(item, isStatic);
							// The new goal is registered only after it has been deserialized, so
							// any later entry with the same hash reuses it.
							if(vID != 0)subItem.StringReader.Objects[vID] = Goals[Goals_i];
						}
					}
				}
			}

			subItem = sr.ReadObject("Rewards");
			int Rewards_Count;
			if(subItem != null)
			{
				Rewards_Count = subItem.ReadInt32("Count");
				Rewards = new List<QuestReward>(new QuestReward[Rewards_Count]);
				for(int Rewards_i=0; Rewards_i<Rewards_Count; Rewards_i++)
				{
					if(subItem.Exists("Rewards[" + Rewards_i + "].ObjectID"))// Testing: Is static logic object already saved.
					{
						stId = subItem.ReadInt64("Rewards[" + Rewards_i + "].ObjectID");
						if (stId != 0 && ClassCreator.StaticObjects.ContainsKey(stId))
							Rewards[Rewards_i] = (QuestReward) ClassCreator.StaticObjects[stId];
					}
					else if(subItem.Exists("Rewards[" + Rewards_i + "]") || subItem.Exists("Rewards[" + Rewards_i + "].Hash"))
					{
						vID = subItem.ReadInt32("Rewards[" + Rewards_i + "].Hash");
						if(vID != 0 && subItem.StringReader.Exists(vID))
							Rewards[Rewards_i] = (QuestReward)subItem.StringReader.Objects[vID];
						else
						{
							Rewards[Rewards_i] = new QuestReward();
							ReadItem item = subItem.ReadObject("Rewards[" + Rewards_i + "]");
							Rewards[Rewards_i].Deserialize(item, isStatic);
							if(vID != 0)subItem.StringReader.Objects[vID] = Rewards[Rewards_i];
						}
					}
				}
			}

			// Single references follow the same rules as list elements: ObjectID first, then a
			// known hash, and otherwise a new object built from the nested data.
			if(sr.Exists("Originator.ObjectID"))// Testing: Is static logic object already saved.
			{
				stId = sr.ReadInt64("Originator.ObjectID");
				if (stId != 0 && ClassCreator.StaticObjects.ContainsKey(stId))
					Originator = (QuestOriginator) ClassCreator.StaticObjects[stId];
			}
			else if(sr.Exists("Originator") || sr.Exists("Originator.Hash"))
			{
				// A zero or unknown hash builds a new originator from the "Originator" subobject.
				vID = sr.ReadInt32("Originator.Hash");
				if(vID != 0 && sr.StringReader.Exists(vID))
					Originator = (QuestOriginator)sr.StringReader.Objects[vID];
				else
				{
					Originator = new QuestOriginator();
					ReadItem item = sr.ReadObject("Originator");
					Originator.Deserialize(item, isStatic);
					if(vID != 0)sr.StringReader.Objects[vID] = Originator;
				}
			}

			//field RequiresAction
			RequiresAction = sr.ReadBoolean("RequiresAction");

			if(sr.Exists("NextStage.ObjectID"))// Testing: Is static logic object already saved.
			{
				stId = sr.ReadInt64("NextStage.ObjectID");
				if (stId != 0 && ClassCreator.StaticObjects.ContainsKey(stId))
					NextStage = (QuestStage) ClassCreator.StaticObjects[stId];
			}
			else if(sr.Exists("NextStage") || sr.Exists("NextStage.Hash"))
			{
				// A nested stage is deserialized recursively through this same method, with the
				// same isStatic flag.
				vID = sr.ReadInt32("NextStage.Hash");
				if(vID != 0 && sr.StringReader.Exists(vID))
					NextStage = (QuestStage)sr.StringReader.Objects[vID];
				else
				{
					NextStage = new QuestStage();
					ReadItem item = sr.ReadObject("NextStage");
					NextStage.Deserialize(item, isStatic);
					if(vID != 0)sr.StringReader.Objects[vID] = NextStage;
				}
			}

			if(sr.Exists("QuestType.ObjectID"))// Testing: Is static logic object already saved.
			{
				stId = sr.ReadInt64("QuestType.ObjectID");
				if (stId != 0 && ClassCreator.StaticObjects.ContainsKey(stId))
					QuestType = (QuestType) ClassCreator.StaticObjects[stId];
			}
			else if(sr.Exists("QuestType") || sr.Exists("QuestType.Hash"))
			{
				vID = sr.ReadInt32("QuestType.Hash");
				if(vID != 0 && sr.StringReader.Exists(vID))
					QuestType = (QuestType)sr.StringReader.Objects[vID];
				else
				{
					QuestType = new QuestType();
					ReadItem item = sr.ReadObject("QuestType");
					QuestType.Deserialize(item, isStatic);
					if(vID != 0)sr.StringReader.Objects[vID] = QuestType;
				}
			}

			//field Requirements
			Requirements_TagID = sr.ReadInt64("Requirements");

		}
	}
	
}
}
