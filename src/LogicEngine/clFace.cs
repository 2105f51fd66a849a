using System;
using System.IO;
using System.Collections.Generic;

namespace LogicEngine
{
	/// <summary>
	/// Implements IPackable and IClonable. Every persistence method below handles FaceParts, Colors
	/// and FaceChanges in that order, so a new list field has to be added to each of them in the
	/// same position.
	/// </summary>
	public class clFace : IPackable, IClonable
	{
		/// <summary>
		/// OnObjectCreated is raised by the parameterless constructor for each new instance; the
		/// copy constructor does not raise it. Pack_Num is the index this object received in
		/// packList during the most recent pack run, and Pack uses it to return a back-reference.
		/// </summary>
		public static Action<clFace> OnObjectCreated;		public int Pack_Num;
		/// <summary>
		/// Ticks value of the pack run that last packed this object; when it equals the current
		/// packID, the object is already in packList at Pack_Num.
		/// </summary>
		public long Pack_ID;
		public clFace PrototypeObject;
		/// <summary>
		/// Nonzero marks this face as a shared static object; Deserialize sets it only when
		/// isStatic is true and the data carries a StaticObjectID.
		/// </summary>
		public long clFace_ObjectID = 0;
		/// <summary>
		/// Set by the parameterless constructor; stays 0 for instances built by the copy
		/// constructor until HashID is first read.
		/// </summary>
		private int hashID = 0;
		/// <summary>
		/// Key used by containers' binary writers to write this object once per writer and refer to
		/// it afterwards; a 0 value is replaced on first read with a new ClassCreator hash, and
		/// Interlocked.Exchange stores it atomically.
		/// </summary>
		public int HashID
		{
			get
			{
			  if (hashID == 0)
			    System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
			  return hashID;
			}
		}		public string EditorObjectName{ get; set; }
		/// <summary>
		/// Read by Pack and by other classes' binary writers, which store a nonzero value as a
		/// reference instead of writing the object's contents.
		/// </summary>
		public long Static_ObjectID
		{
			get
			{
			  return clFace_ObjectID;
			}
		}
		/// <summary>
		/// The lists start empty, but the readers can set them to null: a count of -1 in the binary
		/// forms means a null list.
		/// </summary>
		public List<clFacePart> FaceParts = new List<clFacePart>();
		public List<clColor> Colors = new List<clColor>();
		public List<FaceChange> FaceChanges = new List<FaceChange>();
		public clFace()
		{  hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null)
			  OnObjectCreated(this);
		}
		/// <summary>
		/// Maps a field key read from the field-tagged binary stream to the delegate that reads
		/// that field into an instance. Each field is registered under two keys, a name-and-type
		/// hash and a hash of a numeric pair, so a reader that misses on one key can try the other.
		/// </summary>
		private static Dictionary<string, DReadclFaceField> ReadField = new Dictionary<string, DReadclFaceField>();
		private delegate void DReadclFaceField(GBufferReader br, clFace obj);
		/// <summary>
		/// Fills ReadField once per type, before any instance can use DeserializeFieldVersionSafe.
		/// </summary>
		static clFace()
		{
			  // The chained assignment stores one delegate under both keys, so whichever key the
			  // stream carries reaches the same reader.
			  ReadField[Utils.GetHash("FaceParts", "List<clFacePart>")] =
			  ReadField[Utils.GetHash(7188635259756783227, 7638995191707756206)] =
			    new DReadclFaceField((br, obj) => {
			      int item_ObjectKeyHash = 0;
			      int fieldHashCodeSize = 0;
			      fieldHashCodeSize = br.ReadInt32();
			      // A count of -1 restores a null list; any other count allocates a new list and
			      // reads that many element entries.
			      if (fieldHashCodeSize == -1)
			      { obj.FaceParts = null; } else { obj.FaceParts = new List<clFacePart>();
			      // Element tags: -1 is a null entry; -2 is followed by an Int64 static ID, and an
			      // ID that is 0 or not registered gives a null entry. Any other value is a hash:
			      // if the reader already built an object under it, that instance is reused;
			      // otherwise a type-name string follows.
			      for (int i = 0;i < fieldHashCodeSize;i++){item_ObjectKeyHash = br.ReadInt32();
			      if (item_ObjectKeyHash == -1) { obj.FaceParts.Add(null); }else
			  if (item_ObjectKeyHash == -2) { long nKey = br.ReadInt64(); if (nKey != 0 && ClassCreator.StaticObjects.ContainsKey(nKey)) { obj.FaceParts.Add((clFacePart)(ClassCreator.StaticObjects[nKey])); } else  { obj.FaceParts.Add(null); }} else
			      if (br.ContainReadObject(item_ObjectKeyHash)) { obj.FaceParts.Add((clFacePart)br.GetReadObject(item_ObjectKeyHash)); } else {
			      // ClassCreator.Create builds the object from the type name. The object is
			      // registered under its hash before its own fields are read, so a reference back
			      // to the same hash inside its data resolves to this instance.
			      clFacePart item_Object = ClassCreator.Create(br.ReadString()) as clFacePart;
			      if (item_Object != null) { br.AddToReadObject(item_ObjectKeyHash, item_Object); item_Object.DeserializeBinVersionSafe(br); }
			      obj.FaceParts.Add(item_Object); }} }});
			  // Reads the Colors field using the same element tags as FaceParts: -1 null, -2
			  // static ID, otherwise a hash followed by a type name when the hash is new.
			  ReadField[Utils.GetHash("Colors", "List<clColor>")] =
			  ReadField[Utils.GetHash(793525597050170559, 4810734650869679639)] =
			    new DReadclFaceField((br, obj) => {
			      int item_ObjectKeyHash = 0;
			      int fieldHashCodeSize = 0;
			      fieldHashCodeSize = br.ReadInt32();
			      if (fieldHashCodeSize == -1)
			      { obj.Colors = null; } else { obj.Colors = new List<clColor>();
			      for (int i = 0;i < fieldHashCodeSize;i++){item_ObjectKeyHash = br.ReadInt32();
			      if (item_ObjectKeyHash == -1) { obj.Colors.Add(null); }else
			  if (item_ObjectKeyHash == -2) { long nKey = br.ReadInt64(); if (nKey != 0 && ClassCreator.StaticObjects.ContainsKey(nKey)) { obj.Colors.Add((clColor)(ClassCreator.StaticObjects[nKey])); } else  { obj.Colors.Add(null); }} else
			      if (br.ContainReadObject(item_ObjectKeyHash)) { obj.Colors.Add((clColor)br.GetReadObject(item_ObjectKeyHash)); } else {
			      clColor item_Object = ClassCreator.Create(br.ReadString()) as clColor;
			      if (item_Object != null) { br.AddToReadObject(item_ObjectKeyHash, item_Object); item_Object.DeserializeBinVersionSafe(br); }
			      obj.Colors.Add(item_Object); }} }});
			  // Reads the FaceChanges field using the same element tags. Its registration uses its
			  // own pair of keys, and those must match the keys SerializeBinVersionSafe writes for
			  // this field.
			  ReadField[Utils.GetHash("FaceChanges", "List<FaceChange>")] =
			  ReadField[Utils.GetHash(9085101863463943030, 2875857494914205074)] =
			    new DReadclFaceField((br, obj) => {
			      int item_ObjectKeyHash = 0;
			      int fieldHashCodeSize = 0;
			      fieldHashCodeSize = br.ReadInt32();
			      if (fieldHashCodeSize == -1)
			      { obj.FaceChanges = null; } else { obj.FaceChanges = new List<FaceChange>();
			      for (int i = 0;i < fieldHashCodeSize;i++){item_ObjectKeyHash = br.ReadInt32();
			      if (item_ObjectKeyHash == -1) { obj.FaceChanges.Add(null); }else
			  if (item_ObjectKeyHash == -2) { long nKey = br.ReadInt64(); if (nKey != 0 && ClassCreator.StaticObjects.ContainsKey(nKey)) { obj.FaceChanges.Add((FaceChange)(ClassCreator.StaticObjects[nKey])); } else  { obj.FaceChanges.Add(null); }} else
			      if (br.ContainReadObject(item_ObjectKeyHash)) { obj.FaceChanges.Add((FaceChange)br.GetReadObject(item_ObjectKeyHash)); } else {
			      FaceChange item_Object = ClassCreator.Create(br.ReadString()) as FaceChange;
			      if (item_Object != null) { br.AddToReadObject(item_ObjectKeyHash, item_Object); item_Object.DeserializeBinVersionSafe(br); }
			      // Closes the FaceChanges reader and the static constructor. GetFieldList and
			      // GetAbilityFieldList are virtual with empty bodies here, so on a plain clFace
			      // they leave the list unchanged.
			      obj.FaceChanges.Add(item_Object); }} }});}		public virtual void GetFieldList(List<object> list, bool goInDeep = false){}
		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false){}
		~clFace()
		{
		}
		/// <summary>
		/// Copies the three list references rather than their contents, so afterwards both objects
		/// share the same list instances and a change through either shows in the other. A null
		/// argument leaves this object unchanged.
		/// </summary>
		public void CopyFrom(clFace obj)
		{
		  if (obj == null)return;
		  FaceParts = obj.FaceParts;
		  Colors = obj.Colors;
		  FaceChanges = obj.FaceChanges;
		}
		/// <summary>
		/// Builds new lists, so list membership is independent of the source. Null source lists
		/// stay null, and null entries stay null. Because this constructor does not chain to the
		/// parameterless one, OnObjectCreated is not raised and hashID stays 0. With a null source,
		/// the field initializers still leave three empty lists.
		/// </summary>
		public clFace(clFace obj)
		{
		  if (obj == null)return;
			if (obj.FaceParts != null)
			{
			  FaceParts = new List<clFacePart>();
			  for (int i = 0;i < obj.FaceParts.Count; i++)
			  {
			    // Each FaceParts entry is added as the same instance in both branches, so the copy
			    // shares its face-part objects with the source.
			    if (obj.FaceParts[i] != null) { if (ClassCreator.StaticObjects.ContainsKey(obj.FaceParts[i].Static_ObjectID)) { FaceParts.Add(((clFacePart)obj.FaceParts[i])); } else { FaceParts.Add(((clFacePart)obj.FaceParts[i])); }} else {FaceParts.Add(null);}
			  }
			}
			else
			{
			  FaceParts = null;
			}
			if (obj.Colors != null)
			{
			  Colors = new List<clColor>();
			  for (int i = 0;i < obj.Colors.Count; i++)
			  {
			    // Colors registered in ClassCreator.StaticObjects under their Static_ObjectID stay
			    // shared; any other color is copied through its copy constructor, so editing that
			    // copy does not affect the source.
			    if (obj.Colors[i] != null) { if (ClassCreator.StaticObjects.ContainsKey(obj.Colors[i].Static_ObjectID)) { Colors.Add(((clColor)obj.Colors[i])); } else { Colors.Add((new clColor((clColor)obj.Colors[i]))); }} else {Colors.Add(null);}
			  }
			}
			else
			{
			  Colors = null;
			}
			if (obj.FaceChanges != null)
			{
			  FaceChanges = new List<FaceChange>();
			  for (int i = 0;i < obj.FaceChanges.Count; i++)
			  {
			    // FaceChanges entries follow the same rule: registered static entries are shared,
			    // and all others are copied through the FaceChange copy constructor.
			    if (obj.FaceChanges[i] != null) { if (ClassCreator.StaticObjects.ContainsKey(obj.FaceChanges[i].Static_ObjectID)) { FaceChanges.Add(((FaceChange)obj.FaceChanges[i])); } else { FaceChanges.Add((new FaceChange((FaceChange)obj.FaceChanges[i]))); }} else {FaceChanges.Add(null);}
			  }
			}
			else
			{
			  FaceChanges = null;
			}
		}
		/// <summary>
		/// Empties the lists in place and leaves null lists null. Lists shared through CopyFrom are
		/// emptied for every holder.
		/// </summary>
		public void Clear()
		{
			if (FaceParts != null)
			  FaceParts.Clear();
			if (Colors != null)
			  Colors.Clear();
			if (FaceChanges != null)
			  FaceChanges.Clear();
		}
		/// <summary>
		/// Delegates to the copy constructor, so the element sharing rules described there apply to
		/// the clone.
		/// </summary>
		public clFace Clone()
		{
			return new clFace(this);
		}
		/// <summary>
		/// Same result as Clone, typed as object to meet the IClonable signature.
		/// </summary>
		public object CloneObject()
		{
			return new clFace(this);
		}
		/// <summary>
		/// Starts a fresh pack run. The root's dictionary is the first entry Pack adds, and
		/// UnPackObject starts reading at index 0.
		/// </summary>
		public List<Dictionary<string, object>> PackObject()
		{
		  List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
		  // Ticks distinguish runs, so Pack_ID values left over from an earlier run do not count
		  // as already packed in this one.
		  long packID = DateTime.Now.Ticks;
		  Pack(packList, packID);
		  return packList;
		}
		/// <summary>
		/// Returns a reference string "ClassName#n". A registered static object returns its static
		/// ID and adds no entry. An object already packed in this run returns its Pack_Num.
		/// Otherwise a new dictionary is added, and Pack_ID and Pack_Num are recorded before the
		/// children are packed, so a child that points back here gets "clFace#0" (for the root)
		/// instead of recursing.
		/// </summary>
		public object Pack(List<Dictionary<string, object>> packList, long packID)
		{
		  // GetType().Name records the runtime type, so a subclass is packed under its own name.
		  string clName = this.GetType().Name;
		  if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
		    return clName + "#" + Static_ObjectID;
		  else
		  {
		    if (Pack_ID == packID)
		      return clName + "#" + Pack_Num;
		    Dictionary<string, object> obj = new Dictionary<string, object>();
		    int classNum = Global.AddItem(packList, obj);
		    Pack_ID = packID;
		    Pack_Num = classNum;
		    obj["Pack_Num"] = classNum;
		    // Null lists write no key. On unpack, a missing key leaves the empty list made by the
		    // constructor, so a null list comes back as an empty list.
		    if (FaceParts != null)
		    {
		      List<object> fps = new List<object>();
		      foreach (clFacePart fp in FaceParts)
		        fps.Add(fp.Pack(packList, packID));
		      obj["FaceParts"] = fps;
		    }
		    if (Colors != null)
		    {
		      List<object> fcs = new List<object>();
		      foreach (clColor fc in Colors)
		        fcs.Add(fc.Pack(packList, packID));
		      obj["Colors"] = fcs;
		    }
		    if (FaceChanges != null)
		    {
		      List<object> fcs = new List<object>();
		      foreach (FaceChange fc in FaceChanges)
		        fcs.Add(fc.Pack(packList, packID));
		      obj["FaceChanges"] = fcs;
		    }
		    return clName + "#" + classNum;
		  }
		}
		/// <summary>
		/// Needs a non-empty packList with a non-null first entry; otherwise it returns null.
		/// objList lasts for this one unpack and maps pack indices to the objects already built.
		/// </summary>
		public static clFace UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
			  Dictionary<int, object> objList = new Dictionary<int, object>();
			  return UnPack(packList, 0, objList) as clFace;
			}
			else
			return null;
		}
		/// <summary>
		/// An id with nonzero upper 32 bits is a static ID and is looked up in
		/// ClassCreator.StaticObjects, returning null when absent. Any other id is an index into
		/// packList. For example, id 5 reads packList[5], and a second request for 5 returns the
		/// cached object from objList. An index past the end returns null.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if((id >> 32) != 0)
			{
			  if (ClassCreator.StaticObjects.ContainsKey(id))
			    return ClassCreator.StaticObjects[id];
			  else
			    return null;
			}
			// Truncation keeps the whole value, because the check above has shown that the upper
			// 32 bits are zero.
			int num = (int)id;
			object obj;
			if (objList.TryGetValue(num, out obj))
			  return obj;
			else
			if (num < packList.Count)
			{
			  Dictionary<string, object> fspackObj = packList[num];
			  clFace fsObj = new clFace();
			  // Caches the new object before its lists are read, so a child entry pointing back to
			  // this index resolves to this same instance.
			  objList[num] = fsObj;
			  // Convert.ToInt32 accepts any boxed numeric type stored for Pack_Num.
			  if (fspackObj.TryGetValue("Pack_Num", out obj))
			    fsObj.Pack_Num = System.Convert.ToInt32(obj);
			  if (fspackObj.TryGetValue("FaceParts", out obj))
			  {
			    // The entries are the strings Pack returned for each element; ClassCreator.UnPack
			    // turns each one back into an object using packList and the shared objList.
			    List<object> fcl = (List<object>)obj;
			    fsObj.FaceParts = new List<clFacePart>(fcl.Count);
			    foreach (object cl in fcl)
			      fsObj.FaceParts.Add((clFacePart)ClassCreator.UnPack(cl, packList, objList));
			  }
			  if (fspackObj.TryGetValue("Colors", out obj))
			  {
			    List<object> fcl = (List<object>)obj;
			    fsObj.Colors = new List<clColor>(fcl.Count);
			    foreach (object cl in fcl)
			      fsObj.Colors.Add((clColor)ClassCreator.UnPack(cl, packList, objList));
			  }
			  if (fspackObj.TryGetValue("FaceChanges", out obj))
			  {
			    List<object> fcl = (List<object>)obj;
			    fsObj.FaceChanges = new List<FaceChange>(fcl.Count);
			    foreach (object cl in fcl)
			      fsObj.FaceChanges.Add((FaceChange)ClassCreator.UnPack(cl, packList, objList));
			  }
			  return fsObj;
			} else return null;
		}
		/// <summary>
		/// Writes the bytes that SerializeBin returns.
		/// </summary>
		public void SerializeToBinFile(string fileName)
		{
		  File.WriteAllBytes(fileName, SerializeBin());
		}
		/// <summary>
		/// Passes the SerializeBin bytes through Utils.CompressData once more before writing.
		/// </summary>
		public void SerializeToBinFileZip(string fileName)
		{
		  File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		/// <summary>
		/// Writes the compact form into a new writer and returns it passed through
		/// Utils.CompressData.
		/// </summary>
		public byte[] SerializeBin()
		{
		  using (GBufferWriter bw = new GBufferWriter())
		  {
		  SerializeBin(bw);
		  return Utils.CompressData(bw.ToArray());
		  }
		}
		/// <summary>
		/// Returns the compact form bytes without passing them through Utils.CompressData.
		/// </summary>
		public byte[] SerializeBinZip()
		{
		  using (GBufferWriter bw = new GBufferWriter())
		  {
		  SerializeBin(bw);
		  return (bw.ToArray());
		  }
		}
		/// <summary>
		/// Layout: the string "clFace", then for each list either -1 (null list) or its count
		/// followed by one entry per element. Each entry is -1 for null, or -2 plus the Int64
		/// static ID, or the element's HashID. A HashID is followed by the element's own data only
		/// the first time this writer sees it. Example: [A, A, null] with A non-static and HashID
		/// 17 gives 3, 17, A's data, 17, -1.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
		  bw.Write("clFace");
		  if (FaceParts == null)
		    bw.Write(-1);
		  else
		  {
		    int fcCount = FaceParts.Count;
		    bw.Write(fcCount);
		    for (int j = 0; j < fcCount; j++)
		    {
		      if (FaceParts[j] == null)
		        bw.Write(-1);
		      else if (FaceParts[j].Static_ObjectID != 0)
		      {
		        bw.Write(-2);
		        bw.Write(FaceParts[j].Static_ObjectID);
		      }
			  else
			  {
				int ObjectKeyHash = FaceParts[j].HashID;
				bw.Write(ObjectKeyHash);
				// The hash is marked as saved before the element writes itself, so a nested
				// reference to the same element writes only the hash and does not recurse.
				if (!bw.ContainSavedObject(ObjectKeyHash))
				{
				bw.AddToSaveObject(ObjectKeyHash);
		          FaceParts[j].SerializeBin(bw);
				}
			  }
		    }
		  }
		  if (Colors == null)
		    bw.Write(-1);
		  else
		  {
		    int fcCount = Colors.Count;
		    bw.Write(fcCount);
		    for (int j = 0; j < fcCount; j++)
		    {
		      if (Colors[j] == null)
		        bw.Write(-1);
		      else if (Colors[j].Static_ObjectID != 0)
		      {
		        bw.Write(-2);
		        bw.Write(Colors[j].Static_ObjectID);
		      }
			  else
			  {
				int ObjectKeyHash = Colors[j].HashID;
				bw.Write(ObjectKeyHash);
				if (!bw.ContainSavedObject(ObjectKeyHash))
				{
				bw.AddToSaveObject(ObjectKeyHash);
		          Colors[j].SerializeBin(bw);
				}
			  }
		    }
		  }
		  if (FaceChanges == null)
		    bw.Write(-1);
		  else
		  {
		    int fcCount = FaceChanges.Count;
		    bw.Write(fcCount);
		    for (int j = 0; j < fcCount; j++)
		    {
		      if (FaceChanges[j] == null)
		        bw.Write(-1);
		      else if (FaceChanges[j].Static_ObjectID != 0)
		      {
		        bw.Write(-2);
		        bw.Write(FaceChanges[j].Static_ObjectID);
		      }
			  else
			  {
				int ObjectKeyHash = FaceChanges[j].HashID;
				bw.Write(ObjectKeyHash);
				if (!bw.ContainSavedObject(ObjectKeyHash))
				{
				bw.AddToSaveObject(ObjectKeyHash);
		          FaceChanges[j].SerializeBin(bw);
				}
			  }
		    }
		  }
		}
		/// <summary>
		/// Writes the field-tagged bytes that SerializeBinVersionSafe returns.
		/// </summary>
		public void SerializeToBinFileVersionSafe(string fileName)
		{
		  File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
		  // Compresses the field-tagged bytes before writing them.
		  File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		/// <summary>
		/// Returns the field-tagged form without compression.
		/// </summary>
		public byte[] SerializeBinVersionSafe()
		{
		  using (GBufferWriter bw = new GBufferWriter())
		  {
		  SerializeBinVersionSafe(bw);
		  return (bw.ToArray());
		  }
		}
		/// <summary>
		/// Returns the field-tagged form passed through Utils.CompressData.
		/// </summary>
		public byte[] SerializeBinVersionSafeZip()
		{
		  using (GBufferWriter bw = new GBufferWriter())
		  {
		  SerializeBinVersionSafe(bw);
		  return Utils.CompressData(bw.ToArray());
		  }
		}
		/// <summary>
		/// Layout: "clFace", the field count, then one block per field. Each block holds two key
		/// strings, an Int32 slot, and the list data in the same element encoding as SerializeBin,
		/// except that nested elements are written with SerializeBinVersionSafe. After the list is
		/// written, the slot is overwritten with the writer's position at the end of the block,
		/// which lets a reader that does not know the keys jump past it.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
		  bw.Write("clFace");
		  // Must equal the number of field blocks written below; a reader loops exactly this many
		  // times.
		  int fsCount = 3;
		  bw.Write(fsCount);
		{
		  // The first key is the one DeserializeFieldVersionSafe looks up first; the name-and-type
		  // key written next is its fallback. Both must match keys registered in ReadField.
		  bw.Write(Utils.GetHash(7188635259756783227, 7638995191707756206));
		  bw.Write(Utils.GetHash("FaceParts", "List<clFacePart>"));
		  // Reserves the slot for the end position; its value is a placeholder until the
		  // back-patch below.
		  int pos = bw.Position;
		  bw.Write(pos);
		  if (FaceParts == null)
		    bw.Write(-1);
		  else
		  {
		    int fcCount = FaceParts.Count;
		    bw.Write(fcCount);
		    for (int j = 0; j < fcCount; j++)
		    {
		      if (FaceParts[j] == null)
		        bw.Write(-1);
		      else if (FaceParts[j].Static_ObjectID != 0)
		      {
		        bw.Write(-2);
		        bw.Write(FaceParts[j].Static_ObjectID);
		      }
			  else
			  {
				int ObjectKeyHash = FaceParts[j].HashID;
				bw.Write(ObjectKeyHash);
				if (!bw.ContainSavedObject(ObjectKeyHash))
				{
				bw.AddToSaveObject(ObjectKeyHash);
		          FaceParts[j].SerializeBinVersionSafe(bw);
				}
			  }
		    }
		  }
		  // Back-patch: for example, if the slot is at position 40 and the list ends at 95, the
		  // writer jumps to 40, writes 95, and resumes at 95 so the next block follows on
		  // directly.
		  int nextPos = bw.Position;
		  bw.Position = pos;
		  bw.Write(nextPos);
		  bw.Position = nextPos;
		}
		{
		  // Colors block, framed in the same way with its own key pair and back-patched end
		  // position.
		  bw.Write(Utils.GetHash(793525597050170559, 4810734650869679639));
		  bw.Write(Utils.GetHash("Colors", "List<clColor>"));
		  int pos = bw.Position;
		  bw.Write(pos);
		  if (Colors == null)
		    bw.Write(-1);
		  else
		  {
		    int fcCount = Colors.Count;
		    bw.Write(fcCount);
		    for (int j = 0; j < fcCount; j++)
		    {
		      if (Colors[j] == null)
		        bw.Write(-1);
		      else if (Colors[j].Static_ObjectID != 0)
		      {
		        bw.Write(-2);
		        bw.Write(Colors[j].Static_ObjectID);
		      }
			  else
			  {
				int ObjectKeyHash = Colors[j].HashID;
				bw.Write(ObjectKeyHash);
				if (!bw.ContainSavedObject(ObjectKeyHash))
				{
				bw.AddToSaveObject(ObjectKeyHash);
		          Colors[j].SerializeBinVersionSafe(bw);
				}
			  }
		    }
		  }
		  int nextPos = bw.Position;
		  bw.Position = pos;
		  bw.Write(nextPos);
		  bw.Position = nextPos;
		}
		{
		  // FaceChanges block, framed in the same way with its own key pair.
		  bw.Write(Utils.GetHash(9085101863463943030, 2875857494914205074));
		  bw.Write(Utils.GetHash("FaceChanges", "List<FaceChange>"));
		  int pos = bw.Position;
		  bw.Write(pos);
		  if (FaceChanges == null)
		    bw.Write(-1);
		  else
		  {
		    int fcCount = FaceChanges.Count;
		    bw.Write(fcCount);
		    for (int j = 0; j < fcCount; j++)
		    {
		      if (FaceChanges[j] == null)
		        bw.Write(-1);
		      else if (FaceChanges[j].Static_ObjectID != 0)
		      {
		        bw.Write(-2);
		        bw.Write(FaceChanges[j].Static_ObjectID);
		      }
			  else
			  {
				int ObjectKeyHash = FaceChanges[j].HashID;
				bw.Write(ObjectKeyHash);
				if (!bw.ContainSavedObject(ObjectKeyHash))
				{
				bw.AddToSaveObject(ObjectKeyHash);
		          FaceChanges[j].SerializeBinVersionSafe(bw);
				}
			  }
		    }
		  }
		  int nextPos = bw.Position;
		  bw.Position = pos;
		  bw.Write(nextPos);
		  bw.Position = nextPos;
		}
		}		public void DeserializeFromBinFile(string fileName)
		{
		  if (File.Exists(fileName))
		    DeserializeBin(File.ReadAllBytes(fileName));
		}
		/// <summary>
		/// Decompresses the file bytes with Utils.DecompressData before reading them in the compact
		/// form.
		/// </summary>
		public void DeserializeFromBinFileZip(string fileName)
		{
		  if (File.Exists(fileName))
		    DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
		/// <summary>
		/// Reads the bytes as given, without decompression.
		/// </summary>
		public void DeserializeBin(byte[] data)
		{
		  using (GBufferReader br = new GBufferReader(data))
		    DeserializeBin(br);
		}
		/// <summary>
		/// Decompresses first, then reads the compact form.
		/// </summary>
		public void DeserializeBinZip(byte[] data)
		{
		  using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
		    DeserializeBin(br);
		}
		/// <summary>
		/// Reads the three lists in order, starting at the FaceParts count, so any leading
		/// type-name string has to be consumed by the caller first. Each list is replaced, or set
		/// to null on -1. New nested elements are read after their type name, using their
		/// field-tagged reader.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			int item_ObjectKeyHash = 0;
			int fieldHashCodeSize = 0;
			fieldHashCodeSize = br.ReadInt32();
			if (fieldHashCodeSize == -1)
			  FaceParts = null;
			else
			{
			  FaceParts = new List<clFacePart>();
			  for (int i = 0; i < fieldHashCodeSize; i++)
			  {
			    item_ObjectKeyHash = br.ReadInt32();
			    if (item_ObjectKeyHash == -1)
			      FaceParts.Add(null);
			    else if (item_ObjectKeyHash == -2)
			    {
			      long nKey = br.ReadInt64();
			      if (nKey != 0 && ClassCreator.StaticObjects.ContainsKey(nKey))
			        FaceParts.Add((clFacePart)(ClassCreator.StaticObjects[nKey]));
			      else
			        FaceParts.Add(null);
			    }
			    else if (br.ContainReadObject(item_ObjectKeyHash))
			      FaceParts.Add((clFacePart)br.GetReadObject(item_ObjectKeyHash));
			    else
			    {
			      // A new hash is followed by the element's type name. The element is registered
			      // under the hash before it reads its own data, so repeated and nested references
			      // to it resolve to this instance.
			      clFacePart item_Object = ClassCreator.Create(br.ReadString()) as clFacePart;
			      if (item_Object != null)
			      {
			        br.AddToReadObject(item_ObjectKeyHash, item_Object);
			        item_Object.DeserializeBinVersionSafe(br);
			      }
			      FaceParts.Add(item_Object);
			    }
			  }
			}
			fieldHashCodeSize = br.ReadInt32();
			if (fieldHashCodeSize == -1)
			  Colors = null;
			else
			{
			  Colors = new List<clColor>();
			  for (int i = 0; i < fieldHashCodeSize; i++)
			  {
			    item_ObjectKeyHash = br.ReadInt32();
			    if (item_ObjectKeyHash == -1)
			      Colors.Add(null);
			    else if (item_ObjectKeyHash == -2)
			    {
			      long nKey = br.ReadInt64();
			      if (nKey != 0 && ClassCreator.StaticObjects.ContainsKey(nKey))
			        Colors.Add((clColor)(ClassCreator.StaticObjects[nKey]));
			      else
			        Colors.Add(null);
			    }
			    else if (br.ContainReadObject(item_ObjectKeyHash))
			      Colors.Add((clColor)br.GetReadObject(item_ObjectKeyHash));
			    else
			    {
			      clColor item_Object = ClassCreator.Create(br.ReadString()) as clColor;
			      if (item_Object != null)
			      {
			        br.AddToReadObject(item_ObjectKeyHash, item_Object);
			        item_Object.DeserializeBinVersionSafe(br);
			      }
			      Colors.Add(item_Object);
			    }
			  }
			}
			fieldHashCodeSize = br.ReadInt32();
			if (fieldHashCodeSize == -1)
			  FaceChanges = null;
			else
			{
			  FaceChanges = new List<FaceChange>();
			  for (int i = 0; i < fieldHashCodeSize; i++)
			  {
			    item_ObjectKeyHash = br.ReadInt32();
			    if (item_ObjectKeyHash == -1)
			      FaceChanges.Add(null);
			    else if (item_ObjectKeyHash == -2)
			    {
			      long nKey = br.ReadInt64();
			      if (nKey != 0 && ClassCreator.StaticObjects.ContainsKey(nKey))
			        FaceChanges.Add((FaceChange)(ClassCreator.StaticObjects[nKey]));
			      else
			        FaceChanges.Add(null);
			    }
			    else if (br.ContainReadObject(item_ObjectKeyHash))
			      FaceChanges.Add((FaceChange)br.GetReadObject(item_ObjectKeyHash));
			    else
			    {
			      FaceChange item_Object = ClassCreator.Create(br.ReadString()) as FaceChange;
			      if (item_Object != null)
			      {
			        br.AddToReadObject(item_ObjectKeyHash, item_Object);
			        item_Object.DeserializeBinVersionSafe(br);
			      }
			      FaceChanges.Add(item_Object);
			    }
			  }
			}
		}
		/// <summary>
		/// The reader is disposed when the call returns, so the returned object must not rely on it
		/// afterwards.
		/// </summary>
		public static clFace DeserializeObject(byte[] data)
		{
		  using (GBufferReader br = new GBufferReader(data))
		    return DeserializeObject(br);
		}
		/// <summary>
		/// Builds an empty face and fills it with DeserializeBin, so the same precondition about
		/// the reader's position applies.
		/// </summary>
		public static clFace DeserializeObject(GBufferReader br)
		{
		  clFace obj = new clFace();
		  obj.DeserializeBin(br);
		  return obj;
		}
		/// <summary>
		/// Reads the field count and then that many field blocks. Any exception is logged through
		/// Error.AddError and makes the result false; fields read before the failure keep their new
		/// values. It expects the reader to sit just past the type name, which is where the list
		/// readers above leave it after ClassCreator.Create(br.ReadString()).
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
		  bool dsResult = true;
		  try {
		int fieldCount = br.ReadInt32();
		for (int i = 0; i < fieldCount; i++)
		{
		  DeserializeFieldVersionSafe(br);
		}
		  }
		  catch (Exception e)
		  {
		    dsResult = false;
		    Error.AddError(e.Message, "");
		  }
		  return dsResult;
		}
		/// <summary>
		/// Resolves a block by its hash key first, then by its name key. When neither is
		/// registered, the error is logged and the reader jumps to the stored end position. When a
		/// delegate is found, the stored end is not used, so the delegate itself must consume
		/// exactly the block's data.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
		  string fieldHashName = br.ReadString();
		  string fieldName = br.ReadString();
		  int fieldDataSize = br.ReadInt32();
		  if (ReadField.ContainsKey(fieldHashName))
		    ReadField[fieldHashName](br, this);
		  else
		  {
		    Error.AddError("DeserializeBinVersionSafe: HashID clFace." + fieldName + " not found. Try load by hashName...", "");
		    if (ReadField.ContainsKey(fieldName))
		      ReadField[fieldName](br, this);
		    else
		    {
		      Error.AddError("DeserializeBinVersionSafe: HashName clFace." + fieldName + " not found. Goto next field.", "");
		      // fieldDataSize holds the absolute end position back-patched by the writer, not a
		      // length, which is why it is assigned to Position directly.
		      br.Position = fieldDataSize;
		    }
		  }
		}
		/// <summary>
		/// Decompresses the file bytes, then reads them in the field-tagged form; a missing file
		/// leaves the object unchanged.
		/// </summary>
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
		  if (File.Exists(fileName))
		    DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
		/// <summary>
		/// Reads the file bytes in the field-tagged form without decompression.
		/// </summary>
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
		  if (File.Exists(fileName))
		    DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}
		/// <summary>
		/// The bool result of the reader overload is dropped, so failures here show only through
		/// Error.AddError.
		/// </summary>
		public void DeserializeBinVersionSafe(byte[] data)
		{
		  using (GBufferReader br = new GBufferReader(data))
					DeserializeBinVersionSafe(br);
		}
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
		  using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
		    DeserializeBinVersionSafe(br);
		}
		/// <summary>
		/// Builds a new face from field-tagged bytes. A failed read still returns the partly filled
		/// object.
		/// </summary>
		public static clFace DeserializeObjectVersionSafe(byte[] data)
		{
		  using (GBufferReader br = new GBufferReader(data))
		    return DeserializeObjectVersionSafe(br);
		}
		public static clFace DeserializeObjectVersionSafe(GBufferReader br)
		{
		  clFace obj = new clFace();
		  obj.DeserializeBinVersionSafe(br);
		  return obj;
		}
		/// <summary>
		/// Adds to pc.MaxValue the number of items Save writes, so the progress bar can reach 100%.
		/// That is one item each for the object's start and end, plus, for each non-null list, its
		/// header, its count, one item per static, repeated or null element, and its end marker.
		/// First-seen elements recurse instead. Example: Colors holding two distinct non-static
		/// colors and one null adds 1+1+1+1 plus both colors' own counts.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
		  pc.MaxValue++;
		  if (FaceParts != null)
		  {
		    pc.IncMax();
		    int fcCount = FaceParts.Count;
		    pc.IncMax();
		    for (int j = 0; j < fcCount; j++)
		    {
		      if (FaceParts[j] != null)
		      {
		        if (FaceParts[j].clFacePart_ObjectID != 0)
		        {
		          pc.IncMax();
		        }
		        else
		        {
		          // pc.ObjSet records elements already counted, so an element shared by several
		          // slots is counted in full once and as a single item afterwards, as Save writes
		          // it.
		          if (!pc.ObjSet.Contains(FaceParts[j].GetHashCode()))
		          {
		            pc.ObjSet.Add(FaceParts[j].GetHashCode());
		            FaceParts[j].CalcMaxSize(pc);
		          }
		          else
		            pc.IncMax();
		        }
		      }else pc.IncMax();
		    }
		    pc.IncMax();
		  }
		  if (Colors != null)
		  {
		    pc.IncMax();
		    int fcCount = Colors.Count;
		    pc.IncMax();
		    for (int j = 0; j < fcCount; j++)
		    {
		      if (Colors[j] != null)
		      {
		        if (Colors[j].clColor_ObjectID != 0)
		        {
		          pc.IncMax();
		        }
		        else
		        {
		          if (!pc.ObjSet.Contains(Colors[j].GetHashCode()))
		          {
		            pc.ObjSet.Add(Colors[j].GetHashCode());
		            Colors[j].CalcMaxSize(pc);
		          }
		          else
		            pc.IncMax();
		        }
		      }else pc.IncMax();
		    }
		    pc.IncMax();
		  }
		  if (FaceChanges != null)
		  {
		    pc.IncMax();
		    int fcCount = FaceChanges.Count;
		    pc.IncMax();
		    for (int j = 0; j < fcCount; j++)
		    {
		      if (FaceChanges[j] != null)
		      {
		        if (FaceChanges[j].FaceChange_ObjectID != 0)
		        {
		          pc.IncMax();
		        }
		        else
		        {
		          if (!pc.ObjSet.Contains(FaceChanges[j].GetHashCode()))
		          {
		            pc.ObjSet.Add(FaceChanges[j].GetHashCode());
		            FaceChanges[j].CalcMaxSize(pc);
		          }
		          else
		            pc.IncMax();
		        }
		      }else pc.IncMax();
		    }
		    pc.IncMax();
		  }
		  pc.MaxValue++;
		}
		/// <summary>
		/// Builds the whole item stream in memory, then writes it to the file in one call. When prg
		/// is given, its maximum is computed first so progress can be reported while saving.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
		  if (prg != null) CalcMaxSize(prg);
		  byte[] txt = null;
		  using (FileStringSaver fs = new FileStringSaver(prg)) {
		    // The root is written with the class ID string as objID, so its opening item carries
		    // full class metadata. Its hash is its GetHashCode as an unsigned number.
		    Save(fs, "clFace", "05C329AE7F694A96", ((UInt32)(this.GetHashCode())).ToString(), "");
		    txt = fs.ToArray();
		  }
		  File.WriteAllBytes(fileName, txt);
		}
		/// <summary>
		/// Same items as Save, but FileStringSaver is built on the file name.
		/// </summary>
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
		  if (prg != null) CalcMaxSize(prg);
		  using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
		    Save(fs, "clFace", "05C329AE7F694A96", ((UInt32)(this.GetHashCode())).ToString(), "");
		  }
		}
		/// <summary>
		/// Writes an 'O' item for this object, with class metadata only when objID is non-empty;
		/// nested elements are saved with an empty objID. Each non-null list then writes an 'O'
		/// header, a 'P' Count, one item per element and an 'E' marker. A null list writes nothing,
		/// so Load leaves that list as it was. The closing 'E' ends this object for Load.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
		  FSItem it;
		  if (objID != "")
		  {
		    fs.Write(it = new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "05C329AE7F694A96", FieldID = objID, KeyValue = key, Hash = objHash});
		  }
		  else
		  {
		    fs.Write(it = new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash});
		  }
		  if (FaceParts != null)
		  {
		    // The FieldID, ListType, FieldType and ClassID on this header are what Load checks
		    // before reading the list.
		    fs.Write(it = new FSItem('O') {Name = "FaceParts", FieldID = "63C329AE85A6A67B", ListType = "List", FieldType = "Class", ClassID = "6A0329A75AA866AE", Hash = ((UInt32)((FaceParts).GetHashCode())).ToString()});
		    int fcCount = FaceParts.Count;
		    fs.Write(it = new FSItem('P') {Name = ("Count"), FieldType = "Int", Value = fcCount.ToString()});
		    for (int j = 0; j < fcCount; j++)
		    {
		      if (FaceParts[j] != null)
		      {
		        if (FaceParts[j].clFacePart_ObjectID != 0)
		        {
		          fs.Write(it = new FSItem('P') {Name = ("FaceParts" + "[" + j + "]"), StaticID = FaceParts[j].clFacePart_ObjectID.ToString()});
		        }
		        else
		        {
		          // The first occurrence of a non-static element is saved in full under
		          // "FaceParts[j]"; later occurrences write only its hash, which Load resolves
		          // through sr.Objects.
		          if (!fs.ObjSet.Contains(FaceParts[j].GetHashCode()))
		          {
		            fs.ObjSet.Add(FaceParts[j].GetHashCode());
		            FaceParts[j].Save(fs, "FaceParts" + "[" + j + "]", "", ((UInt32)(FaceParts[j].GetHashCode())).ToString(), "");
		          }
		          else
		            fs.Write(it = new FSItem('P') {Name = ("FaceParts" + "[" + j + "]"), Hash = ((UInt32)(FaceParts[j].GetHashCode())).ToString()});
		        }
		      }
		      else fs.Write(it = new FSItem('P') {Name = ("FaceParts" + "[" + j + "]"), Value = "null"});
		    }
		// The end marker carries the same FieldID, because Load's skip loop searches for exactly
		// this 'E' and FieldID pair.
		fs.Write(it = new FSItem('E') {Name = "FaceParts", FieldID = "63C329AE85A6A67B"});
		  }
		  if (Colors != null)
		  {
		    fs.Write(it = new FSItem('O') {Name = "Colors", FieldID = "0B032B53845AECBF", ListType = "List", FieldType = "Class", ClassID = "42C329AD35C00617", Hash = ((UInt32)((Colors).GetHashCode())).ToString()});
		    int fcCount = Colors.Count;
		    fs.Write(it = new FSItem('P') {Name = ("Count"), FieldType = "Int", Value = fcCount.ToString()});
		    for (int j = 0; j < fcCount; j++)
		    {
		      if (Colors[j] != null)
		      {
		        if (Colors[j].clColor_ObjectID != 0)
		        {
		          fs.Write(it = new FSItem('P') {Name = ("Colors" + "[" + j + "]"), StaticID = Colors[j].clColor_ObjectID.ToString()});
		        }
		        else
		        {
		          if (!fs.ObjSet.Contains(Colors[j].GetHashCode()))
		          {
		            fs.ObjSet.Add(Colors[j].GetHashCode());
		            Colors[j].Save(fs, "Colors" + "[" + j + "]", "", ((UInt32)(Colors[j].GetHashCode())).ToString(), "");
		          }
		          else
		            fs.Write(it = new FSItem('P') {Name = ("Colors" + "[" + j + "]"), Hash = ((UInt32)(Colors[j].GetHashCode())).ToString()});
		        }
		      }
		      else fs.Write(it = new FSItem('P') {Name = ("Colors" + "[" + j + "]"), Value = "null"});
		    }
		fs.Write(it = new FSItem('E') {Name = "Colors", FieldID = "0B032B53845AECBF"});
		  }
		  if (FaceChanges != null)
		  {
		    fs.Write(it = new FSItem('O') {Name = "FaceChanges", FieldID = "7E14C4028801FB76", ListType = "List", FieldType = "Class", ClassID = "27E9192799018592", Hash = ((UInt32)((FaceChanges).GetHashCode())).ToString()});
		    int fcCount = FaceChanges.Count;
		    fs.Write(it = new FSItem('P') {Name = ("Count"), FieldType = "Int", Value = fcCount.ToString()});
		    for (int j = 0; j < fcCount; j++)
		    {
		      if (FaceChanges[j] != null)
		      {
		        if (FaceChanges[j].FaceChange_ObjectID != 0)
		        {
		          fs.Write(it = new FSItem('P') {Name = ("FaceChanges" + "[" + j + "]"), StaticID = FaceChanges[j].FaceChange_ObjectID.ToString()});
		        }
		        else
		        {
		          if (!fs.ObjSet.Contains(FaceChanges[j].GetHashCode()))
		          {
		            fs.ObjSet.Add(FaceChanges[j].GetHashCode());
		            FaceChanges[j].Save(fs, "FaceChanges" + "[" + j + "]", "", ((UInt32)(FaceChanges[j].GetHashCode())).ToString(), "");
		          }
		          else
		            fs.Write(it = new FSItem('P') {Name = ("FaceChanges" + "[" + j + "]"), Hash = ((UInt32)(FaceChanges[j].GetHashCode())).ToString()});
		        }
		      }
		      else fs.Write(it = new FSItem('P') {Name = ("FaceChanges" + "[" + j + "]"), Value = "null"});
		    }
		fs.Write(it = new FSItem('E') {Name = "FaceChanges", FieldID = "7E14C4028801FB76"});
		  }
		  fs.Write(it = new FSItem('E') {Name = objName, FieldID = objID});
		}
		/// <summary>
		/// A missing file is ignored and the object keeps its current lists.
		/// </summary>
		public void Load(string fileName, ProgressCalc prg = null)
		{
		  if (File.Exists(fileName))
		  {
		    using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg)) {
		      Load(fs);
		    }
		  }
		}
		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
		  if (File.Exists(fileName))
		  {
		    using (FileStringLoader fs = new FileStringLoader(fileName, prg)) {
		      Load(fs);
		    }
		  }
		}
		/// <summary>
		/// Reads items until this object's 'E' or the end of the stream, choosing a branch by
		/// FieldID. Items whose FieldID matches no case fall through the switch and are passed
		/// over.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
		  while (!sr.EndFile)
		  {
		    FSItem it = sr.Read();
		    if (it.Mode == 'E') {
		    return;}
		    switch (it.FieldID)
		    {
		    case "63C329AE85A6A67B" :
		        // The list is read only when its metadata matches; otherwise the code below skips
		        // forward to this field's end marker.
		        if (it.ListType == "List" && it.FieldType == "Class" && it.ClassID == "6A0329A75AA866AE")
		        {
		        it = sr.Read();
		        // An unparsable count gives 0. The list is pre-filled with nulls, so slots not
		        // reached before an early end marker stay null.
		        int.TryParse(it.Value, out int fcCount); FaceParts = new List<clFacePart>(new clFacePart[fcCount]);
		        for (int j = 0; j < fcCount; j++)
		        {
		        it = sr.Read();
		        if (it.Mode == 'E' && it.FieldID == "63C329AE85A6A67B") {break; }
		        long _StaticID = 0; UInt32 _Hash = 0; clFacePart _Value = null;
		        // Resolution order: a registered static ID, then a hash already loaded in
		        // sr.Objects, then, for an 'O' item, a new element. A 'P' item that resolves to
		        // neither, including a "null" value, leaves the slot null.
		        if (!String.IsNullOrEmpty(it.StaticID) && it.StaticID != "0") Int64.TryParse(it.StaticID, out _StaticID);
		        if (_StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(_StaticID))
		          _Value = (clFacePart)(ClassCreator.StaticObjects[_StaticID]);
		        else
		        {
		          if (!String.IsNullOrEmpty(it.Hash) && it.Hash != "0") UInt32.TryParse(it.Hash, out _Hash);
		          if (_Hash != 0 && sr.Exists(_Hash))
		            _Value = (clFacePart)sr.Objects[_Hash];
		          else
		          if (it.Mode != 'P')
		          {
		              _Value = new clFacePart();
		              // The new element is registered under its hash before it loads, so a
		              // reference back to it inside its own data resolves to this instance; Load
		              // then consumes items through the element's own 'E'.
		              if (_Hash != 0) sr.Objects[_Hash] = _Value;
		              _Value.Load(sr);
		          }
		        }
		        FaceParts[j] = _Value;
		        }
		        }
		        // After the loop, it is the last item read, usually an element item, so this
		        // field's 'E' is still pending. For example, with Count 2 and two 'P' items, the
		        // do-while reads one more item: the end marker. The loop also skips a whole field
		        // whose metadata did not match.
		        if (it.Mode != 'E' || it.Mode == 'E' && it.FieldID != "63C329AE85A6A67B")
		        {
		        do {it = sr.Read(); if (it.Mode == 'E' && it.FieldID == "63C329AE85A6A67B"){break;} } while (!sr.EndFile);
		        }
		        break;
		    case "0B032B53845AECBF" :
		        // Colors branch, with the same pre-fill, resolution order and skip to the end
		        // marker as FaceParts.
		        if (it.ListType == "List" && it.FieldType == "Class" && it.ClassID == "42C329AD35C00617")
		        {
		        it = sr.Read();
		        int.TryParse(it.Value, out int fcCount); Colors = new List<clColor>(new clColor[fcCount]);
		        for (int j = 0; j < fcCount; j++)
		        {
		        it = sr.Read();
		        if (it.Mode == 'E' && it.FieldID == "0B032B53845AECBF") {break; }
		        long _StaticID = 0; UInt32 _Hash = 0; clColor _Value = null;
		        if (!String.IsNullOrEmpty(it.StaticID) && it.StaticID != "0") Int64.TryParse(it.StaticID, out _StaticID);
		        if (_StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(_StaticID))
		          _Value = (clColor)(ClassCreator.StaticObjects[_StaticID]);
		        else
		        {
		          if (!String.IsNullOrEmpty(it.Hash) && it.Hash != "0") UInt32.TryParse(it.Hash, out _Hash);
		          if (_Hash != 0 && sr.Exists(_Hash))
		            _Value = (clColor)sr.Objects[_Hash];
		          else
		          if (it.Mode != 'P')
		          {
		              _Value = new clColor();
		              if (_Hash != 0) sr.Objects[_Hash] = _Value;
		              _Value.Load(sr);
		          }
		        }
		        Colors[j] = _Value;
		        }
		        }
		        if (it.Mode != 'E' || it.Mode == 'E' && it.FieldID != "0B032B53845AECBF")
		        {
		        do {it = sr.Read(); if (it.Mode == 'E' && it.FieldID == "0B032B53845AECBF"){break;} } while (!sr.EndFile);
		        }
		        break;
		    case "7E14C4028801FB76" :
		        // FaceChanges branch, with the same steps as the FaceParts branch.
		        if (it.ListType == "List" && it.FieldType == "Class" && it.ClassID == "27E9192799018592")
		        {
		        it = sr.Read();
		        int.TryParse(it.Value, out int fcCount); FaceChanges = new List<FaceChange>(new FaceChange[fcCount]);
		        for (int j = 0; j < fcCount; j++)
		        {
		        it = sr.Read();
		        if (it.Mode == 'E' && it.FieldID == "7E14C4028801FB76") {break; }
		        long _StaticID = 0; UInt32 _Hash = 0; FaceChange _Value = null;
		        if (!String.IsNullOrEmpty(it.StaticID) && it.StaticID != "0") Int64.TryParse(it.StaticID, out _StaticID);
		        if (_StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(_StaticID))
		          _Value = (FaceChange)(ClassCreator.StaticObjects[_StaticID]);
		        else
		        {
		          if (!String.IsNullOrEmpty(it.Hash) && it.Hash != "0") UInt32.TryParse(it.Hash, out _Hash);
		          if (_Hash != 0 && sr.Exists(_Hash))
		            _Value = (FaceChange)sr.Objects[_Hash];
		          else
		          if (it.Mode != 'P')
		          {
		              _Value = new FaceChange();
		              if (_Hash != 0) sr.Objects[_Hash] = _Value;
		              _Value.Load(sr);
		          }
		        }
		        FaceChanges[j] = _Value;
		        }
		        }
		        if (it.Mode != 'E' || it.Mode == 'E' && it.FieldID != "7E14C4028801FB76")
		        {
		        do {it = sr.Read(); if (it.Mode == 'E' && it.FieldID == "7E14C4028801FB76"){break;} } while (!sr.EndFile);
		        }
		        break;
		    }
		  } 
		}
		/// <summary>
		/// Applies a mod to this face only when the root contains a non-empty "clFace" object. The
		/// parsed root is freed in finally, and exceptions are rethrown.
		/// </summary>
		public void LoadMod(string data)
		{
		  using (GStringReader sr = new GStringReader(data)) {
		    if (sr.RootObject!= null)
		    {
		      ReadItem obj = sr.RootObject.ReadObject("clFace");
		      try {
		      if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
		      {
		        this.LoadMod(obj);
		      }
		      } catch (Exception e) { throw e; }
		      finally { sr.RootObject.Free(); }
		    }
		  } 
		}
		/// <summary>
		/// For each list, only entries with a nonzero StaticObjectID take effect. An entry whose ID
		/// matches an element's Static_ObjectID updates that element through LoadMod. An unmatched
		/// entry creates a new element, adds it, and registers it in both static registries under
		/// that ID. Entries without an ID are ignored.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
		  if (sr == null) return;
		  ReadItem fsArr = null; 
		  fsArr = sr.ReadObject("FaceParts");
		  if (fsArr != null)
		  {
		    foreach (KeyValuePair<string, ReadItem> ai in fsArr.Fields)
		    {
		      long o_StaticID = 0;
		      if (ai.Value.Exists("StaticObjectID"))
		        o_StaticID = ai.Value.ReadInt64("StaticObjectID");
		      if (o_StaticID != 0)
		      {
		        clFacePart v = null;
		        // Linear search; when several elements share the ID, only the first is updated.
		        foreach (clFacePart _v in this.FaceParts)
		        {
		          if (_v.Static_ObjectID == o_StaticID)
		          {
		            v = _v; 
		            break;
		          }
		        }
		        if (v != null)
		        {
		          v.LoadMod(ai.Value);
		        }
		        else if (sr.Exists("FaceParts")) 
		        {
		          v = new clFacePart();
		          v.LoadMod(ai.Value);
		          this.FaceParts.Add(v);
		          // The dictionary indexers overwrite any object already registered under this ID,
		          // so the new element replaces it for every later static lookup.
		          if (ai.Value.Exists("StaticObjectID"))
		          {
		            v.clFacePart_ObjectID = ai.Value.ReadInt64("StaticObjectID");
		            ClassCreator.StaticObjects[v.clFacePart_ObjectID] = v;
		            ClassCreator.AllStaticObjects[v.clFacePart_ObjectID] = v;
		          }
		        }
		      }
		    }
		  }
		  // Colors follow the same rule: update the first element whose ID matches, otherwise
		  // append and register a new one.
		  fsArr = sr.ReadObject("Colors");
		  if (fsArr != null)
		  {
		    foreach (KeyValuePair<string, ReadItem> ai in fsArr.Fields)
		    {
		      long o_StaticID = 0;
		      if (ai.Value.Exists("StaticObjectID"))
		        o_StaticID = ai.Value.ReadInt64("StaticObjectID");
		      if (o_StaticID != 0)
		      {
		        clColor v = null;
		        foreach (clColor _v in this.Colors)
		        {
		          if (_v.Static_ObjectID == o_StaticID)
		          {
		            v = _v; 
		            break;
		          }
		        }
		        if (v != null)
		        {
		          v.LoadMod(ai.Value);
		        }
		        else if (sr.Exists("Colors")) 
		        {
		          v = new clColor();
		          v.LoadMod(ai.Value);
		          this.Colors.Add(v);
		          if (ai.Value.Exists("StaticObjectID"))
		          {
		            v.clColor_ObjectID = ai.Value.ReadInt64("StaticObjectID");
		            ClassCreator.StaticObjects[v.clColor_ObjectID] = v;
		            ClassCreator.AllStaticObjects[v.clColor_ObjectID] = v;
		          }
		        }
		      }
		    }
		  }
		  // FaceChanges follow the same matching and append rules.
		  fsArr = sr.ReadObject("FaceChanges");
		  if (fsArr != null)
		  {
		    foreach (KeyValuePair<string, ReadItem> ai in fsArr.Fields)
		    {
		      long o_StaticID = 0;
		      if (ai.Value.Exists("StaticObjectID"))
		        o_StaticID = ai.Value.ReadInt64("StaticObjectID");
		      if (o_StaticID != 0)
		      {
		        FaceChange v = null;
		        foreach (FaceChange _v in this.FaceChanges)
		        {
		          if (_v.Static_ObjectID == o_StaticID)
		          {
		            v = _v; 
		            break;
		          }
		        }
		        if (v != null)
		        {
		          v.LoadMod(ai.Value);
		        }
		        else if (sr.Exists("FaceChanges")) 
		        {
		          v = new FaceChange();
		          v.LoadMod(ai.Value);
		          this.FaceChanges.Add(v);
		          if (ai.Value.Exists("StaticObjectID"))
		          {
		            v.FaceChange_ObjectID = ai.Value.ReadInt64("StaticObjectID");
		            ClassCreator.StaticObjects[v.FaceChange_ObjectID] = v;
		            ClassCreator.AllStaticObjects[v.FaceChange_ObjectID] = v;
		          }
		        }
		      }
		    }
		  }
		}
		/// <summary>
		/// Same parsing, root check and cleanup as LoadMod(string), but calls InitMod.
		/// </summary>
		public void InitMod(string data)
		{
		  using (GStringReader sr = new GStringReader(data)) {
		    if (sr.RootObject!= null)
		    {
		      ReadItem obj = sr.RootObject.ReadObject("clFace");
		      try {
		      if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
		      {
		        this.InitMod(obj);
		      }
		      } catch (Exception e) { throw e; }
		      finally { sr.RootObject.Free(); }
		    }
		  } 
		}
		/// <summary>
		/// Unlike LoadMod, this only updates existing elements whose Static_ObjectID matches a
		/// nonzero StaticObjectID; it never adds elements or registers anything.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
		  if (sr == null) return;
		  ReadItem fsArr = null; 
		  fsArr = sr.ReadObject("FaceParts");
		  if (fsArr != null)
		  {
		    foreach (KeyValuePair<string, ReadItem> ai in fsArr.Fields)
		    {
		      long o_StaticID = 0;
		      if (ai.Value.Exists("StaticObjectID"))
		        o_StaticID = ai.Value.ReadInt64("StaticObjectID");
		      if (o_StaticID != 0)
		      {
		        clFacePart v = null;
		        foreach (clFacePart _v in this.FaceParts)
		        {
		          if (_v.Static_ObjectID == o_StaticID)
		          {
		            v = _v; 
		            break;
		          }
		        }
		        if (v != null)
		        {
		          v.InitMod(ai.Value);
		        }
		      }
		    }
		  }
		  fsArr = sr.ReadObject("Colors");
		  if (fsArr != null)
		  {
		    foreach (KeyValuePair<string, ReadItem> ai in fsArr.Fields)
		    {
		      long o_StaticID = 0;
		      if (ai.Value.Exists("StaticObjectID"))
		        o_StaticID = ai.Value.ReadInt64("StaticObjectID");
		      if (o_StaticID != 0)
		      {
		        clColor v = null;
		        foreach (clColor _v in this.Colors)
		        {
		          if (_v.Static_ObjectID == o_StaticID)
		          {
		            v = _v; 
		            break;
		          }
		        }
		        if (v != null)
		        {
		          v.InitMod(ai.Value);
		        }
		      }
		    }
		  }
		  fsArr = sr.ReadObject("FaceChanges");
		  if (fsArr != null)
		  {
		    foreach (KeyValuePair<string, ReadItem> ai in fsArr.Fields)
		    {
		      long o_StaticID = 0;
		      if (ai.Value.Exists("StaticObjectID"))
		        o_StaticID = ai.Value.ReadInt64("StaticObjectID");
		      if (o_StaticID != 0)
		      {
		        FaceChange v = null;
		        foreach (FaceChange _v in this.FaceChanges)
		        {
		          if (_v.Static_ObjectID == o_StaticID)
		          {
		            v = _v; 
		            break;
		          }
		        }
		        if (v != null)
		        {
		          v.InitMod(ai.Value);
		        }
		      }
		    }
		  }
		}
		/// <summary>
		/// An empty tag name falls back to "clFace", the tag that Deserialize also defaults to.
		/// </summary>
		public string Serialize(string tag_name)
		{
		  if (tag_name == "")tag_name = "clFace";
		  using (GStringWriter sw = new GStringWriter()) {
		    Serialize(sw, tag_name);
		    return sw.ToString();
		  }
		}
		/// <summary>
		/// Writes the tag object, a numeric ClassID, then each non-null list as an object with
		/// Count and, per element, either "Name[i].ObjectID" for static elements or "Name[i].Hash"
		/// followed, the first time that hash appears, by a nested object named "Name[i]". Null
		/// elements write no field, so Deserialize leaves those slots null.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
		  if (tag_name == "")tag_name = "clFace";
		  if (sw == null) 
		    sw = new GStringWriter();
		  sw.WriteObject(tag_name);
		  // Deserialize(string) fills the object only when this exact ClassID is read back.
		  sw.WriteField("ClassID", 415221420086872726);
		  if (this.FaceParts != null)
		  {
		    sw.WriteObject("FaceParts");
		    sw.WriteField("Count", this.FaceParts.Count);
		    for (int i = 0; i < this.FaceParts.Count; i++)
		      if (this.FaceParts[i] != null)
		      {
		      if (this.FaceParts[i].clFacePart_ObjectID != 0)
		        sw.WriteField("FaceParts" + "[" + i + "].ObjectID", this.FaceParts[i].clFacePart_ObjectID);
		      else
		      {
		        sw.WriteField("FaceParts" + "[" + i + "].Hash", this.FaceParts[i].GetHashCode());
		        // The hash is added to sw.ObjSet after the nested object is written; later
		        // occurrences of the same element write only the Hash field.
		        if (!sw.ObjSet.Contains(this.FaceParts[i].GetHashCode()))
		        {
		        this.FaceParts[i].Serialize(sw, "FaceParts" + "[" + i + "]");
		        sw.ObjSet.Add(this.FaceParts[i].GetHashCode());
		        }
		      }
		      }
		    sw.WriteEndObject("FaceParts");
		  }
		  if (this.Colors != null)
		  {
		    sw.WriteObject("Colors");
		    sw.WriteField("Count", this.Colors.Count);
		    for (int i = 0; i < this.Colors.Count; i++)
		      if (this.Colors[i] != null)
		      {
		      if (this.Colors[i].clColor_ObjectID != 0)
		        sw.WriteField("Colors" + "[" + i + "].ObjectID", this.Colors[i].clColor_ObjectID);
		      else
		      {
		        sw.WriteField("Colors" + "[" + i + "].Hash", this.Colors[i].GetHashCode());
		        if (!sw.ObjSet.Contains(this.Colors[i].GetHashCode()))
		        {
		        this.Colors[i].Serialize(sw, "Colors" + "[" + i + "]");
		        sw.ObjSet.Add(this.Colors[i].GetHashCode());
		        }
		      }
		      }
		    sw.WriteEndObject("Colors");
		  }
		  if (this.FaceChanges != null)
		  {
		    sw.WriteObject("FaceChanges");
		    sw.WriteField("Count", this.FaceChanges.Count);
		    for (int i = 0; i < this.FaceChanges.Count; i++)
		      if (this.FaceChanges[i] != null)
		      {
		      if (this.FaceChanges[i].FaceChange_ObjectID != 0)
		        sw.WriteField("FaceChanges" + "[" + i + "].ObjectID", this.FaceChanges[i].FaceChange_ObjectID);
		      else
		      {
		        sw.WriteField("FaceChanges" + "[" + i + "].Hash", this.FaceChanges[i].GetHashCode());
		        if (!sw.ObjSet.Contains(this.FaceChanges[i].GetHashCode()))
		        {
		        this.FaceChanges[i].Serialize(sw, "FaceChanges" + "[" + i + "]");
		        sw.ObjSet.Add(this.FaceChanges[i].GetHashCode());
		        }
		      }
		      }
		    sw.WriteEndObject("FaceChanges");
		  }
		  sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when the tag is missing or has no fields. When the tag is present but the
		/// ClassID differs, it returns a face that keeps the constructor's empty lists. The
		/// reader's root is freed in finally.
		/// </summary>
		public static clFace Deserialize(string data, string tag_name, bool isStatic = false)
		{
		  if (tag_name == "")tag_name = "clFace";
		  using (GStringReader sr = new GStringReader(data)) {
		    if (sr.RootObject!= null)
		    {
		      ReadItem obj = sr.RootObject.ReadObject(tag_name);
		      try {
		      if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
		      {
		        clFace nObj = new clFace();
		        if (obj.ReadInt64("ClassID") == 415221420086872726)
		          nObj.Deserialize(obj, isStatic);
		        return nObj;
		      } }
		      catch (Exception e) { throw e; }
		      finally { sr.RootObject.Free(); }
		    }
		  }
		  return null;
		}
		/// <summary>
		/// Resets all three lists first, so previous contents are dropped and a list missing from
		/// the data ends up empty, not null. With isStatic, StaticObjectID becomes this face's
		/// static ID and is added to ClassCreator.AllStaticObjects only if that ID is not there
		/// yet; StaticObjects is not touched.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
		  this.FaceParts = new List<clFacePart>();
		  this.Colors = new List<clColor>();
		  this.FaceChanges = new List<FaceChange>();
		  if (sr != null)
		  {
		    int hashID = 0;
		    long StaticID = 0;
		    ReadItem fdata = null;
		    if (sr.Exists("StaticObjectID") & isStatic)
		    {
		      this.clFace_ObjectID = sr.ReadInt64("StaticObjectID");
		      if (this.clFace_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clFace_ObjectID))
		      {
		      ClassCreator.AllStaticObjects[this.clFace_ObjectID] = this;
		      }
		    }
		    fdata = sr.ReadObject("FaceParts");
		    if (fdata != null)
		    {
		      // The list is sized to Count with nulls, and each slot is filled from the ObjectID
		      // or Hash fields. Example: [0].ObjectID = 42 (registered), [1].Hash = 7 with a
		      // nested object, [2].Hash = 7 gives the static object, a new part, and that same
		      // part again.
		      int cnt = fdata.ReadInt32("Count");
		      this.FaceParts = new List<clFacePart>(new clFacePart[cnt]);
		      for (int i = 0; i < cnt; i++)
		      {
		      if (fdata.Exists("FaceParts" + "[" + i + "].ObjectID"))
		      {
		        StaticID = fdata.ReadInt64("FaceParts" + "[" + i + "].ObjectID");
		        // A static ID that is not registered leaves the slot null.
		        if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
		          this.FaceParts[i] = (clFacePart)(ClassCreator.StaticObjects[StaticID]);
		      }
		      else if (fdata.Exists("FaceParts" + "[" + i + "]") || fdata.Exists("FaceParts" + "[" + i + "].Hash"))
		      {
		        // The hash table belongs to the shared StringReader, so it also resolves
		        // references across lists and nested objects read in the same pass. When hashID is
		        // 0, the element is built but not cached.
		        hashID = fdata.ReadInt32("FaceParts" + "[" + i + "].Hash");
		        if (hashID != 0 && fdata.StringReader.Exists(hashID))
		          this.FaceParts[i] = (clFacePart)fdata.StringReader.Objects[hashID];
		        else
		        {
		          this.FaceParts[i] = new clFacePart();
		          ReadItem fd = fdata.ReadObject("FaceParts" + "[" + i + "]");
		          // The element is cached after it deserializes, and isStatic is passed down so
		          // nested elements can also register static IDs.
		          this.FaceParts[i].Deserialize(fd, isStatic);
		          if (hashID != 0)
		            fdata.StringReader.Objects[hashID] = this.FaceParts[i];
		        }
		      }
		      }
		    }
		    // Colors are read with the same ObjectID, Hash and nested-object rules as FaceParts.
		    fdata = sr.ReadObject("Colors");
		    if (fdata != null)
		    {
		      int cnt = fdata.ReadInt32("Count");
		      this.Colors = new List<clColor>(new clColor[cnt]);
		      for (int i = 0; i < cnt; i++)
		      {
		      if (fdata.Exists("Colors" + "[" + i + "].ObjectID"))
		      {
		        StaticID = fdata.ReadInt64("Colors" + "[" + i + "].ObjectID");
		        if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
		          this.Colors[i] = (clColor)(ClassCreator.StaticObjects[StaticID]);
		      }
		      else if (fdata.Exists("Colors" + "[" + i + "]") || fdata.Exists("Colors" + "[" + i + "].Hash"))
		      {
		        hashID = fdata.ReadInt32("Colors" + "[" + i + "].Hash");
		        if (hashID != 0 && fdata.StringReader.Exists(hashID))
		          this.Colors[i] = (clColor)fdata.StringReader.Objects[hashID];
		        else
		        {
		          this.Colors[i] = new clColor();
		          ReadItem fd = fdata.ReadObject("Colors" + "[" + i + "]");
		          this.Colors[i].Deserialize(fd, isStatic);
		          if (hashID != 0)
		            fdata.StringReader.Objects[hashID] = this.Colors[i];
		        }
		      }
		      }
		    }
		    // FaceChanges are read with the same rules, and its entries share the same
		    // StringReader hash table.
		    fdata = sr.ReadObject("FaceChanges");
		    if (fdata != null)
		    {
		      int cnt = fdata.ReadInt32("Count");
		      this.FaceChanges = new List<FaceChange>(new FaceChange[cnt]);
		      for (int i = 0; i < cnt; i++)
		      {
		      if (fdata.Exists("FaceChanges" + "[" + i + "].ObjectID"))
		      {
		        StaticID = fdata.ReadInt64("FaceChanges" + "[" + i + "].ObjectID");
		        if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
		          this.FaceChanges[i] = (FaceChange)(ClassCreator.StaticObjects[StaticID]);
		      }
		      else if (fdata.Exists("FaceChanges" + "[" + i + "]") || fdata.Exists("FaceChanges" + "[" + i + "].Hash"))
		      {
		        hashID = fdata.ReadInt32("FaceChanges" + "[" + i + "].Hash");
		        if (hashID != 0 && fdata.StringReader.Exists(hashID))
		          this.FaceChanges[i] = (FaceChange)fdata.StringReader.Objects[hashID];
		        else
		        {
		          this.FaceChanges[i] = new FaceChange();
		          ReadItem fd = fdata.ReadObject("FaceChanges" + "[" + i + "]");
		          this.FaceChanges[i].Deserialize(fd, isStatic);
		          if (hashID != 0)
		            fdata.StringReader.Objects[hashID] = this.FaceChanges[i];
		        }
		      }
		      }
		    }
		  }
		}
	}
}
