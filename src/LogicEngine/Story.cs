/*
 * Defines Story, a story block that holds markers, an ordered list of child story lines, a biome
 * and a destroy-on-exit flag, along with the engine's persistence paths for it: packing into
 * dictionaries, a positional binary format, a tagged binary format, a flat item format read by
 * FileStringLoader, a named-field text tree, and mod overlays. The writers handle referenced
 * objects the same way. An object with a nonzero static ID is written as that ID and resolved
 * through the static registries on read. Any other object is written in full once and as a hash or
 * index afterwards, so shared and cyclic references come back as one instance. Each reader must
 * consume fields in exactly the order and shape its paired writer produced, and the byte-array
 * entry points skip the leading type name that the stream writers emit. Copies are shallow at
 * element level: lists may be new, but the marker, line and biome objects are shared.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
    public class Story : BaseStoryLine, IStoryLine, IPackable, IClonable
    {
        /// <summary>
        /// Static hook raised only by the parameterless constructor, so it fires for stories built
        /// by UnPack, DeserializeObject and Deserialize but not for copies made by the Story(Story)
        /// constructor or the clone methods.
        /// </summary>
        public static Action<Story> OnObjectCreated;
        /// <summary>
        /// Pack_Num and Pack_ID hold the index and pass ID from the latest Pack call; when Pack
        /// meets the same pass ID again it emits a reference to Pack_Num instead of packing the
        /// story twice.
        /// </summary>
        public int Pack_Num;
        public long Pack_ID;
        /// <summary>
        /// Returned through Static_ObjectID; when nonzero, Pack and the binary writers emit a
        /// reference instead of the contents. Deserialize sets it only when isStatic is true, and
        /// the copy constructor leaves it at zero.
        /// </summary>
        public long Story_ObjectID;

        /// <summary>
        /// Ordered child lines, returned live by GetLines; entries may be null, and every reader
        /// rebuilds this as a new list.
        /// </summary>
        public List<BaseStoryLine> StoryLines = new List<BaseStoryLine>();
        /// <summary>
        /// New stories start with true; Clear sets it to false.
        /// </summary>
        public bool DestroyOnExit = true;

        /// <summary>
        /// Single biome reference, written as a static ID when it has one and otherwise in full
        /// once per stream.
        /// </summary>
        public clBiomeType Biome;

        public Story()
        {
            // Runs after the field initializers, so handlers see StoryLines as an empty list and
            // DestroyOnExit as true, but before any reader has filled in the fields.
            if (OnObjectCreated != null) OnObjectCreated(this);
        }

		public override string Play() => "* New story block added *";

		/// <summary>
		/// Returns the stored list itself, not a copy, so callers that add or remove lines change
		/// this story.
		/// </summary>
		public virtual List<BaseStoryLine> GetLines()
        {
            return StoryLines;
        }


        public bool ShouldBeDestroyed()
        {
            return DestroyOnExit;
        }

        /// <summary>
        /// Not copied by CopyFrom or the copy constructor and not written by any of the serializers
        /// in this class.
        /// </summary>
        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Exposes Story_ObjectID under the name the shared persistence code tests, so a story with
        /// a nonzero value is treated as a registered shared object by Pack and by the binary
        /// writers of stories that contain it.
        /// </summary>
        public override long Static_ObjectID
        {
            get
            {
                return Story_ObjectID;
            }
        }

        /// <summary>
        /// Always passes false for goInDeep to the base, whatever the caller asked;
        /// GetAbilityFieldList below forwards the caller's value.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~Story()
        {
        }
        /// <summary>
        /// Shallow copy: Markers and StoryLines become the same list instances as obj's, so adding
        /// to or clearing the lists of either story affects both. ID is copied, but the name and
        /// description tag IDs and Story_ObjectID are not. A null obj leaves this story unchanged.
        /// </summary>
        public void CopyFrom(Story obj)
        {
            if (obj == null) return;
            Markers = obj.Markers;
            ID = obj.ID;
            StoryLines = obj.StoryLines;
            Biome = obj.Biome;
            DestroyOnExit = obj.DestroyOnExit;
        }
        /// <summary>
        /// Builds a copy with fresh lists but the same marker, line and biome objects. Each branch
        /// of the static-registry checks adds the same reference, so registered and unregistered
        /// entries alike are shared with the source. Null entries keep their positions, and a null
        /// source list stays null. Story_ObjectID is not copied, so the copy reports a static ID of
        /// zero and is written by value. This constructor does not chain to the parameterless one,
        /// so OnObjectCreated is not raised, and a null obj leaves the field initializer defaults.
        /// </summary>
        public Story(Story obj)
        {
            if (obj == null) return;
            if (obj.Markers != null)
            {
                Markers = new List<StoryMarker>();
                for (int i = 0; i < obj.Markers.Count; i++)
                {
                    if (obj.Markers[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Markers[i].Static_ObjectID))
                        {
                            Markers.Add(obj.Markers[i]);
                        }
                        else
                        {
                            Markers.Add(obj.Markers[i]);
                        }
                    }
                    else
                    {
                        Markers.Add(null);
                    }
                }
            }
            else
            {
                Markers = null;
            }
            // The copy gets a new ID from Uin.NewUIN rather than the source's, unlike CopyFrom.
            ID = Uin.NewUIN;
            Name_TagID = obj.Name_TagID;
            Description_TagID = obj.Description_TagID;
            if (obj.StoryLines != null)
            {
                StoryLines = new List<BaseStoryLine>();
                for (int i = 0; i < obj.StoryLines.Count; i++)
                {
                    if (obj.StoryLines[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.StoryLines[i].Static_ObjectID))
                        {
                            StoryLines.Add(obj.StoryLines[i]);
                        }
                        else
                        {
                            StoryLines.Add(obj.StoryLines[i]);
                        }
                    }
                    else
                    {
                        StoryLines.Add(null);
                    }
                }
            }
            else
            {
                StoryLines = null;
            }
            if (obj.Biome != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Biome.Static_ObjectID))
                {
                    Biome = obj.Biome;
                }
                else
                {
                    Biome = obj.Biome;
                }
            }
            else
            {
                Biome = null;
            }
            DestroyOnExit = obj.DestroyOnExit;
        }
        /// <summary>
        /// Empties the story's own list in place and clears the biome object itself; because copies
        /// and CopyFrom share these objects, the effect reaches every story that holds them.
        /// DestroyOnExit ends up false, unlike the true default of a new story, and then the base
        /// class clears its part.
        /// </summary>
        public override void Clear()
        {
            if (StoryLines != null)
            {
                StoryLines.Clear();
            }
            if (Biome != null)
            {
                Biome.Clear();
            }
            DestroyOnExit = false;
            base.Clear();
        }
        /// <summary>
        /// The three clone methods are declared with new, not override, so a call made through a
        /// base-class reference does not dispatch to them; each returns the copy constructor's
        /// result, with its shared elements.
        /// </summary>
        public new Story Clone()
        {
            return new Story(this);
        }
        public new object CloneObject()
        {
            return new Story(this);
        }
        public new BaseStoryLine CloneParent()
        {
            return new Story(this);
        }
        /// <summary>
        /// Starts a pack pass with an empty list. The current tick count serves as the pass ID, so
        /// marks left on objects by an earlier pass do not match and those objects are packed
        /// again, unless two passes fall in the same tick.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            long packID = DateTime.Now.Ticks;
            this.Pack(packList, packID);
            return packList;
        }
        /// <summary>
        /// Returns a reference string made of the type name, '#', and a number, and appends a
        /// dictionary to packList only for a story not yet packed in this pass. Example: a
        /// registered story with static ID 5 returns "Story#5" and adds nothing; a story already
        /// packed in this pass at number 2 returns "Story#2".
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string objectName = GetType().Name;
            // The static path needs both a nonzero ID and an entry in ClassCreator.StaticObjects;
            // a nonzero but unregistered ID falls through to normal packing.
            if ((this.Static_ObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID))
            {
                return objectName + "#" + this.Static_ObjectID;
            }
            else if (this.Pack_ID == packID)
            {
                return objectName + "#" + this.Pack_Num;
            }
            Dictionary<string, object> objRef = new Dictionary<string, object>();
            // The number that Global.AddItem returns for the new dictionary becomes this story's
            // reference number and is also stored inside the dictionary.
            int Pack_Num = Global.AddItem<Dictionary<string, object>>(packList, objRef);
            // The pass marks are set before any child is packed, so a child that refers back to
            // this story during the same pass gets a reference instead of recursing without end.
            this.Pack_ID = packID;
            this.Pack_Num = Pack_Num;
            objRef["Pack_Num"] = Pack_Num;
            // Each element's own Pack chooses between a reference and a new entry, so children
            // land in later entries of packList.
            if (Markers != null)
            {
                List<object> VarList = new List<object>();
                foreach (StoryMarker Var in Markers)
                {
                    VarList.Add(Var.Pack(packList, packID));
                }
                objRef["Markers"] =VarList;
            }
            // ID is stored as text; UnPack turns it back into a number with Convert.ToInt64.
            objRef["ID"] = ID.ToString();
            // The key is present only when the Name property is non-null, but its value is the tag
            // ID, which UnPack reads back into Name_TagID; Description follows the same rule.
            if (Name != null)
            {
                objRef["Name"] = Name_TagID.ToString();
            }
            if (Description != null)
            {
                objRef["Description"] = Description_TagID.ToString();
            }
            if (StoryLines != null)
            {
                List<object> VarList = new List<object>();
                foreach (BaseStoryLine Var in StoryLines)
                {
                    VarList.Add(Var.Pack(packList, packID));
                }
                objRef["StoryLines"] =VarList;
            }
            if (Biome != null)
            {
                objRef["Biome"] = Biome.Pack(packList, packID);
            }
            objRef["DestroyOnExit"] = DestroyOnExit;
            return objectName + "#" + Pack_Num;
        }
        /// <summary>
        /// The root is the first dictionary PackObject added, so unpacking starts at index 0 with
        /// an empty cache of built objects; a null or empty list, or a null first entry, yields
        /// null.
        /// </summary>
        public static Story UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return (Story)UnPack(packList, 0, objList);
            }
            return null;
        }
        /// <summary>
        /// Treats id as a static ID when any of its upper 32 bits are set, and otherwise as an
        /// index into packList. Example: id 3 returns the cached object for index 3 or builds a
        /// Story from packList[3], while id 1L &lt;&lt; 32 is looked up in
        /// ClassCreator.StaticObjects. An unknown static ID or an index past the end returns null.
        /// A small negative id also takes the static path, because shifting keeps the sign bits.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            if ((id >> 32) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }
            }
            else
            {
                int i_id = (int)id;
                object obj;
                if (objList.TryGetValue(i_id, out obj))
                {
                    return obj;
                }
                else if (i_id < packList.Count)
                {
                    Dictionary<string, object> objRef = packList[i_id];
                    Story varStory = new Story();
                    // The new story is cached before its fields are read, so references back to it
                    // from nested entries return this instance instead of building another.
                    objList[i_id] = varStory;
                    // Every key is optional; a missing key leaves the constructor default, such as
                    // DestroyOnExit staying true.
                    if (objRef.TryGetValue("Pack_Num", out obj)) varStory.Pack_Num = Convert.ToInt32(obj);
                    if (objRef.TryGetValue("Markers", out obj))
                    {
                        // Each element is the value the child's Pack returned, resolved by
                        // ClassCreator.UnPack against the same packList and cache.
                        List<object> VarList = (List<object>)obj;
                        varStory.Markers = new List<StoryMarker>(VarList.Count);
                        foreach (var var in VarList)
                        {
                            varStory.Markers.Add((StoryMarker)ClassCreator.UnPack(var, packList, objList));
                        }
                    }
                    if (objRef.TryGetValue("ID", out obj)) varStory.ID = Convert.ToInt64(obj);
                    if (objRef.TryGetValue("Name", out obj)) varStory.Name_TagID = Convert.ToInt64(obj);
                    if (objRef.TryGetValue("Description", out obj)) varStory.Description_TagID = Convert.ToInt64(obj);
                    if (objRef.TryGetValue("StoryLines", out obj))
                    {
                        List<object> VarList = (List<object>)obj;
                        varStory.StoryLines = new List<BaseStoryLine>(VarList.Count);
                        foreach (var var in VarList)
                        {
                            varStory.StoryLines.Add((BaseStoryLine)ClassCreator.UnPack(var, packList, objList));
                        }
                    }
                    if (objRef.TryGetValue("Biome", out obj)) varStory.Biome = (clBiomeType)ClassCreator.UnPack(obj, packList, objList);
                    if (objRef.TryGetValue("DestroyOnExit", out obj)) varStory.DestroyOnExit = Convert.ToBoolean(obj);
                    return varStory;
                }
            }
            return null;
        }
        /// <summary>
        /// Writes the positional format; DeserializeFromBinFile reads it back, while the
        /// VersionSafe variants below use the tagged format.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        /// <summary>
        /// The buffer begins with the "Story" type name written by the stream overload, which is
        /// the string the byte-array readers skip.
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
		/// Positional format: type name, Markers, ID, Name_TagID, Description_TagID, StoryLines,
		/// Biome, DestroyOnExit, in exactly the order DeserializeBin reads them, so adding or
		/// reordering a field here needs the same change there. A list is written as -1 when null,
		/// or as its count followed by one entry per element.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
            bw.Write("Story");
			if (Markers == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(Markers.Count);
				for (int i = 0; i < Markers.Count; ++i)
				{
					// Element codes are -1 for null, -2 followed by a 64-bit static ID, or
					// otherwise the object's HashID, followed by the object's full serialization
					// only the first time this writer sees that HashID. Example: a line shared at
					// positions 0 and 3 is written in full at 0 and as a bare HashID at 3, and the
					// reader resolves the second through its read-object cache.
					if (Markers[i] == null)
					{
						bw.Write(-1);
					}
					else
					{
						if (Markers[i].Static_ObjectID != 0)
						{
							bw.Write(-2);
							bw.Write(Markers[i].Static_ObjectID);
						}
						else
						{
							int hashID = Markers[i].HashID;
							bw.Write(hashID);
							if (!bw.ContainSavedObject(hashID))
							{
								// The HashID is recorded before the child is written, so anything
								// inside the child that points back to an object already in
								// progress is written as a bare HashID instead of recursing.
								bw.AddToSaveObject(hashID);
								Markers[i].SerializeBin(bw);
							}
						}
					}
				}
			}
			// Scalars carry no markers, so the reader finds them by position alone.
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			if (StoryLines == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(StoryLines.Count);
				for (int i = 0; i < StoryLines.Count; ++i)
				{
					if (StoryLines[i] == null)
					{
						bw.Write(-1);
					}
					else
					{
						if (StoryLines[i].Static_ObjectID != 0)
						{
							bw.Write(-2);
							bw.Write(StoryLines[i].Static_ObjectID);
						}
						else
						{
							int hashID = StoryLines[i].HashID;
							bw.Write(hashID);
							if (!bw.ContainSavedObject(hashID))
							{
								bw.AddToSaveObject(hashID);
								StoryLines[i].SerializeBin(bw);
							}
						}
					}
				}
			}
			if (Biome == null)
			{
				bw.Write(-1);
			}
			else
			{
				if (Biome.Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(Biome.Static_ObjectID);
				}
				else
				{
					int hashID = Biome.HashID;
					bw.Write(hashID);
					if (!bw.ContainSavedObject(hashID))
					{
						bw.AddToSaveObject(hashID);
						Biome.SerializeBin(bw);
					}
				}
			}
			// The flag is written last and DeserializeBin reads it last.
			bw.Write(DestroyOnExit);
		}
		public override void SerializeToBinFileVersionSafe(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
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
		/// Tagged format: the type name, a field count, then one block per field made of two keys,
		/// an end offset and the payload. DeserializeFieldVersionSafe picks a handler by the first
		/// key, then by the second, and otherwise jumps to the end offset. A reader can therefore
		/// skip blocks it does not know, and fields absent from the data keep their current values.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("Story");
			// Must match the seven field blocks written below, because the reader loops exactly
			// this many times.
			bw.Write(7);//count fields
			// Two keys identify the field; ReadField registers the same handler body under each,
			// so either key alone is enough to find it.
			bw.Write(Utils.GetHash(2245054295118694655L, 655611949744305671L)); bw.Write(Utils.GetHash("Markers", "List<StoryMarker>"));
			// A placeholder is written here and patched after the payload with the offset where
			// the block ends. Example: if the placeholder sits at 40 and the payload ends at 61,
			// the slot at 40 is rewritten with 61 and the writer returns to 61.
			int pos_leng0 = bw.Position;
			bw.Write(pos_leng0);//pos of field len
			if (Markers == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(Markers.Count);
				for (int i = 0; i < Markers.Count; ++i)
				{
					if (Markers[i] == null)
					{
						bw.Write(-1);
					}
					else
					{
						if (Markers[i].Static_ObjectID != 0)
						{
							bw.Write(-2);
							bw.Write(Markers[i].Static_ObjectID);
						}
						else
						{
							int hashID = Markers[i].HashID;
							bw.Write(hashID);
							if (!bw.ContainSavedObject(hashID))
							{
								bw.AddToSaveObject(hashID);
								// The reader expects each child written in full to begin with a
								// type name string, which it passes to ClassCreator.Create;
								// Story's own writer starts that way.
								Markers[i].SerializeBinVersionSafe(bw);
							}
						}
					}
				}
			}
			// Patch the placeholder with the end offset and move back to the end, so the next
			// block follows this one.
			int pos_end = bw.Position;
			bw.Position = pos_leng0;
			bw.Write(pos_end);
			bw.Position = pos_end;

			// Scalar fields use the same block layout, with a single value as the payload.
			bw.Write(Utils.GetHash(3854986338613201393L, 8L)); bw.Write(Utils.GetHash("ID", "long"));
			pos_leng0 = bw.Position;
			bw.Write(pos_leng0);//pos of field len
			bw.Write(ID);
			pos_end = bw.Position;
			bw.Position = pos_leng0;
			bw.Write(pos_end);
			bw.Position = pos_end;

			bw.Write(Utils.GetHash(8034326776488789977L, 8L)); bw.Write(Utils.GetHash("Name", "long"));
			pos_leng0 = bw.Position;
			bw.Write(pos_leng0);//pos of field len
			bw.Write(Name_TagID);
			pos_end = bw.Position;
			bw.Position = pos_leng0;
			bw.Write(pos_end);
			bw.Position = pos_end;

			bw.Write(Utils.GetHash(1699941084605888104L, 8L)); bw.Write(Utils.GetHash("Description", "long"));
			pos_leng0 = bw.Position;
			bw.Write(pos_leng0);//pos of field len
			bw.Write(Description_TagID);
			pos_end = bw.Position;
			bw.Position = pos_leng0;
			bw.Write(pos_end);
			bw.Position = pos_end;

			// Same list encoding as Markers: -1 for null, a count, then -1, -2 with a static ID,
			// or a HashID per element.
			bw.Write(Utils.GetHash(5699649620246971877L, 3177641179135253157L)); bw.Write(Utils.GetHash("StoryLines", "List<BaseStoryLine>"));
			pos_leng0 = bw.Position;
			bw.Write(pos_leng0);//pos of field len
			if (StoryLines == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(StoryLines.Count);
				for (int i = 0; i < StoryLines.Count; ++i)
				{
					if (StoryLines[i] == null)
					{
						bw.Write(-1);
					}
					else
					{
						if (StoryLines[i].Static_ObjectID != 0)
						{
							bw.Write(-2);
							bw.Write(StoryLines[i].Static_ObjectID);
						}
						else
						{
							int hashID = StoryLines[i].HashID;
							bw.Write(hashID);
							if (!bw.ContainSavedObject(hashID))
							{
								bw.AddToSaveObject(hashID);
								StoryLines[i].SerializeBinVersionSafe(bw);
							}
						}
					}
				}
			}
			pos_end = bw.Position;
			bw.Position = pos_leng0;
			bw.Write(pos_end);
			bw.Position = pos_end;

			// A single object takes one element code and no count.
			bw.Write(Utils.GetHash(2184891744238351741L, 7963073074583192681L)); bw.Write(Utils.GetHash("Biome", "clBiomeType"));
			pos_leng0 = bw.Position;
			bw.Write(pos_leng0);//pos of field len
			if (Biome == null)
			{
				bw.Write(-1);
			}
			else
			{
				if (Biome.Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(Biome.Static_ObjectID);
				}
				else
				{
					int hashID = Biome.HashID;
					bw.Write(hashID);
					if (!bw.ContainSavedObject(hashID))
					{
						bw.AddToSaveObject(hashID);
						Biome.SerializeBinVersionSafe(bw);
					}
				}
			}
			pos_end = bw.Position;
			bw.Position = pos_leng0;
			bw.Write(pos_end);
			bw.Position = pos_end;

			bw.Write(Utils.GetHash(8670804604700794130L, 3L)); bw.Write(Utils.GetHash("DestroyOnExit", "bool"));
			pos_leng0 = bw.Position;
			bw.Write(pos_leng0);//pos of field len
			bw.Write(DestroyOnExit);
			pos_end = bw.Position;
			bw.Position = pos_leng0;
			bw.Write(pos_end);
			bw.Position = pos_end;

		}
        /// <summary>
        /// A missing file leaves the story unchanged and reports nothing; the Zip variant below
        /// differs only by decompressing first.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(System.IO.File.ReadAllBytes(fileName));
            }
        }
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// The leading type name is read and discarded without being checked, then the fields are
        /// read by position.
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
        /// Reads the positional format in the writer's order and assigns every field, replacing
        /// both lists with new ones. The stream must be positioned just after the type name.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
		{
			int objectType = 0;
			int count = 0;
			count = br.ReadInt32();
			if (count == -1)
			{
				Markers = null;
			}
			else
			{
				Markers = new List<StoryMarker>();
				for (int i = 0; i < count; ++i)
				{
					// Decodes the element codes SerializeBin wrote: -1 for null, -2 for a static
					// ID, anything else a HashID.
					objectType = br.ReadInt32();
					if (objectType == -1)
					{
						Markers.Add(null);
					}
					else if(objectType == -2)
					{
						long objectID = br.ReadInt64();
						// A static ID of zero, or one missing from ClassCreator.StaticObjects,
						// becomes a null entry, so the list keeps its length.
						if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
						{
							Markers.Add((StoryMarker)ClassCreator.StaticObjects[objectID]);
						}
						else
						{
							Markers.Add(null);
						}
					}
					else
					{
                        // A HashID already seen in this read maps to the object built then, which
                        // restores sharing across lists and nested objects.
                        if(br.ContainReadObject(objectType))
                        {
                            Markers.Add((StoryMarker)br.GetReadObject(objectType));
                        }
						else
						{
							// The child's type name comes next in the stream and selects the
							// class; a name that yields nothing, or something other than a
							// StoryMarker, leaves obj null, and that null is added as the entry.
							StoryMarker obj = ClassCreator.Create(br.ReadString()) as StoryMarker;
							{
								if (obj != null)
								{
									// The child is cached before its fields are read, mirroring
									// the writer, so a reference back to it from deeper inside
									// resolves to this same instance.
									br.AddToReadObject(objectType, obj);
									obj.DeserializeBin(br);
								}
							}
							Markers.Add(obj);
						}
					}
				}
			}
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			count = br.ReadInt32();
			if (count == -1)
			{
				StoryLines = null;
			}
			else
			{
				StoryLines = new List<BaseStoryLine>();
				for (int i = 0; i < count; ++i)
				{
					objectType = br.ReadInt32();
					if (objectType == -1)
					{
						StoryLines.Add(null);
					}
					else if(objectType == -2)
					{
						long objectID = br.ReadInt64();
						if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
						{
							StoryLines.Add((BaseStoryLine)ClassCreator.StaticObjects[objectID]);
						}
						else
						{
							StoryLines.Add(null);
						}
					}
					else
					{
                        if(br.ContainReadObject(objectType))
                        {
                            StoryLines.Add((BaseStoryLine)br.GetReadObject(objectType));
                        }
						else
						{
							// Same decoding as for markers; the cast keeps the created object only
							// if it is a BaseStoryLine.
							BaseStoryLine obj = ClassCreator.Create(br.ReadString()) as BaseStoryLine;
							{
								if (obj != null)
								{
									br.AddToReadObject(objectType, obj);
									obj.DeserializeBin(br);
								}
							}
							StoryLines.Add(obj);
						}
					}
				}
			}
			// Biome uses the same three codes without a count.
			objectType = br.ReadInt32();
			if (objectType == -1)
			{
				Biome = null;
			}
			else if(objectType == -2)
			{
				long objectID = br.ReadInt64();
				if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
				{
					Biome = (clBiomeType)ClassCreator.StaticObjects[objectID];
				}
				else
				{
					Biome = null;
				}
			}
			else
			{
                if(br.ContainReadObject(objectType))
                {
                    Biome = (clBiomeType)br.GetReadObject(objectType);
                }
				else
				{
					Biome = ClassCreator.Create(br.ReadString()) as clBiomeType;
					{
						if (Biome != null)
						{
							br.AddToReadObject(objectType, Biome);
							Biome.DeserializeBin(br);
						}
					}
				}
			}
			DestroyOnExit = br.ReadBool();
		}
        /// <summary>
        /// Skips the type name and builds a new story, which raises OnObjectCreated before any
        /// field is read.
        /// </summary>
        public static Story DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        public static Story DeserializeObject(GBufferReader br)
        {
            Story obj = new Story();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Maps each key written by SerializeBinVersionSafe to a reader for that field's payload;
        /// every field has two entries, one per key, with identical bodies. Handlers read only the
        /// payload, leaving the keys and end offset to DeserializeFieldVersionSafe.
        /// </summary>
        private delegate void DReadStoryField(GBufferReader br, Story obj);
        private static Dictionary<string, DReadStoryField> ReadField = new Dictionary<string, DReadStoryField>()
		{

			#region Markers
			[Utils.GetHash("Markers", "List<StoryMarker>")] = (GBufferReader br, Story obj) =>
				{
					int objectType=0;
			int count=0;
			// Same null, static-ID and HashID codes as the positional format; the difference is
			// that nested children are read with their own tagged reader.
			count = br.ReadInt32();
			if (count == -1)
			{
				obj.Markers = null;
			}
			else
			{
				obj.Markers = new List<StoryMarker>();
				for (int i = 0; i < count; ++i)
				{
					objectType = br.ReadInt32();
					if (objectType == -1)
					{
						obj.Markers.Add(null);
					}
					else if(objectType == -2)
					{
						long objectID = br.ReadInt64();
						if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
						{
							obj.Markers.Add((StoryMarker)ClassCreator.StaticObjects[objectID]);
						}
						else
						{
							obj.Markers.Add(null);
						}
					}
					else
					{
                        if(br.ContainReadObject(objectType))
                        {
                            obj.Markers.Add((StoryMarker)br.GetReadObject(objectType));
                        }
						else
						{
							StoryMarker obj0 = ClassCreator.Create(br.ReadString()) as StoryMarker;
							{
								if (obj0 != null)
								{
									br.AddToReadObject(objectType, obj0);
									// Matches the writer, which calls SerializeBinVersionSafe on
									// nested children.
									obj0.DeserializeBinVersionSafe(br);
								}
							}
							obj.Markers.Add(obj0);
						}
					}
				}
			}
				},
			[Utils.GetHash(2245054295118694655L, 655611949744305671L)] = (GBufferReader br, Story obj) =>
				{
					int objectType=0;
			int count=0;
			count = br.ReadInt32();
			if (count == -1)
			{
				obj.Markers = null;
			}
			else
			{
				obj.Markers = new List<StoryMarker>();
				for (int i = 0; i < count; ++i)
				{
					objectType = br.ReadInt32();
					if (objectType == -1)
					{
						obj.Markers.Add(null);
					}
					else if(objectType == -2)
					{
						long objectID = br.ReadInt64();
						if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
						{
							obj.Markers.Add((StoryMarker)ClassCreator.StaticObjects[objectID]);
						}
						else
						{
							obj.Markers.Add(null);
						}
					}
					else
					{
                        if(br.ContainReadObject(objectType))
                        {
                            obj.Markers.Add((StoryMarker)br.GetReadObject(objectType));
                        }
						else
						{
							StoryMarker obj0 = ClassCreator.Create(br.ReadString()) as StoryMarker;
							{
								if (obj0 != null)
								{
									br.AddToReadObject(objectType, obj0);
									obj0.DeserializeBinVersionSafe(br);
								}
							}
							obj.Markers.Add(obj0);
						}
					}
				}
			}
				},
            #endregion
			#region ID
			[Utils.GetHash("ID", "long")] = (GBufferReader br, Story obj) =>
				{
				// Scalar handlers read exactly one value, which ends the payload the writer
				// produced for these blocks.
				obj.ID = br.ReadInt64();
				},
			[Utils.GetHash(3854986338613201393L, 8L)] = (GBufferReader br, Story obj) =>
				{
				obj.ID = br.ReadInt64();
				},
            #endregion
			#region Name
			[Utils.GetHash("Name", "long")] = (GBufferReader br, Story obj) =>
				{
				obj.Name_TagID = br.ReadInt64();
				},
			[Utils.GetHash(8034326776488789977L, 8L)] = (GBufferReader br, Story obj) =>
				{
				obj.Name_TagID = br.ReadInt64();
				},
            #endregion
			#region Description
			[Utils.GetHash("Description", "long")] = (GBufferReader br, Story obj) =>
				{
				obj.Description_TagID = br.ReadInt64();
				},
			[Utils.GetHash(1699941084605888104L, 8L)] = (GBufferReader br, Story obj) =>
				{
				obj.Description_TagID = br.ReadInt64();
				},
            #endregion
			#region StoryLines
			[Utils.GetHash("StoryLines", "List<BaseStoryLine>")] = (GBufferReader br, Story obj) =>
				{
					int objectType=0;
			int count=0;
			count = br.ReadInt32();
			if (count == -1)
			{
				obj.StoryLines = null;
			}
			else
			{
				obj.StoryLines = new List<BaseStoryLine>();
				for (int i = 0; i < count; ++i)
				{
					objectType = br.ReadInt32();
					if (objectType == -1)
					{
						obj.StoryLines.Add(null);
					}
					else if(objectType == -2)
					{
						long objectID = br.ReadInt64();
						if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
						{
							obj.StoryLines.Add((BaseStoryLine)ClassCreator.StaticObjects[objectID]);
						}
						else
						{
							obj.StoryLines.Add(null);
						}
					}
					else
					{
                        if(br.ContainReadObject(objectType))
                        {
                            obj.StoryLines.Add((BaseStoryLine)br.GetReadObject(objectType));
                        }
						else
						{
							BaseStoryLine obj0 = ClassCreator.Create(br.ReadString()) as BaseStoryLine;
							{
								if (obj0 != null)
								{
									br.AddToReadObject(objectType, obj0);
									obj0.DeserializeBinVersionSafe(br);
								}
							}
							obj.StoryLines.Add(obj0);
						}
					}
				}
			}
				},
			[Utils.GetHash(5699649620246971877L, 3177641179135253157L)] = (GBufferReader br, Story obj) =>
				{
					int objectType=0;
			int count=0;
			count = br.ReadInt32();
			if (count == -1)
			{
				obj.StoryLines = null;
			}
			else
			{
				obj.StoryLines = new List<BaseStoryLine>();
				for (int i = 0; i < count; ++i)
				{
					objectType = br.ReadInt32();
					if (objectType == -1)
					{
						obj.StoryLines.Add(null);
					}
					else if(objectType == -2)
					{
						long objectID = br.ReadInt64();
						if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
						{
							obj.StoryLines.Add((BaseStoryLine)ClassCreator.StaticObjects[objectID]);
						}
						else
						{
							obj.StoryLines.Add(null);
						}
					}
					else
					{
                        if(br.ContainReadObject(objectType))
                        {
                            obj.StoryLines.Add((BaseStoryLine)br.GetReadObject(objectType));
                        }
						else
						{
							BaseStoryLine obj0 = ClassCreator.Create(br.ReadString()) as BaseStoryLine;
							{
								if (obj0 != null)
								{
									br.AddToReadObject(objectType, obj0);
									obj0.DeserializeBinVersionSafe(br);
								}
							}
							obj.StoryLines.Add(obj0);
						}
					}
				}
			}
				},
            #endregion
			#region Biome
			[Utils.GetHash("Biome", "clBiomeType")] = (GBufferReader br, Story obj) =>
				{
					int objectType=0;
			objectType = br.ReadInt32();
			if (objectType == -1)
			{
				obj.Biome = null;
			}
			else if(objectType == -2)
			{
				long objectID = br.ReadInt64();
				if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
				{
					obj.Biome = (clBiomeType)ClassCreator.StaticObjects[objectID];
				}
				else
				{
					obj.Biome = null;
				}
			}
			else
			{
                if(br.ContainReadObject(objectType))
                {
                    obj.Biome = (clBiomeType)br.GetReadObject(objectType);
                }
				else
				{
					// As with list elements, a created object that is not a clBiomeType leaves
					// Biome null.
					obj.Biome = ClassCreator.Create(br.ReadString()) as clBiomeType;
					{
						if (obj.Biome != null)
						{
							br.AddToReadObject(objectType, obj.Biome);
							obj.Biome.DeserializeBinVersionSafe(br);
						}
					}
				}
			}
				},
			[Utils.GetHash(2184891744238351741L, 7963073074583192681L)] = (GBufferReader br, Story obj) =>
				{
					int objectType=0;
			objectType = br.ReadInt32();
			if (objectType == -1)
			{
				obj.Biome = null;
			}
			else if(objectType == -2)
			{
				long objectID = br.ReadInt64();
				if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
				{
					obj.Biome = (clBiomeType)ClassCreator.StaticObjects[objectID];
				}
				else
				{
					obj.Biome = null;
				}
			}
			else
			{
                if(br.ContainReadObject(objectType))
                {
                    obj.Biome = (clBiomeType)br.GetReadObject(objectType);
                }
				else
				{
					obj.Biome = ClassCreator.Create(br.ReadString()) as clBiomeType;
					{
						if (obj.Biome != null)
						{
							br.AddToReadObject(objectType, obj.Biome);
							obj.Biome.DeserializeBinVersionSafe(br);
						}
					}
				}
			}
				},
            #endregion
			#region DestroyOnExit
			[Utils.GetHash("DestroyOnExit", "bool")] = (GBufferReader br, Story obj) =>
				{
				// The flag is read as a single boolean payload.
				obj.DestroyOnExit = br.ReadBool();
				},
			[Utils.GetHash(8670804604700794130L, 3L)] = (GBufferReader br, Story obj) =>
				{
				obj.DestroyOnExit = br.ReadBool();
				},
            #endregion
		};
		/// <summary>
		/// Reads the field count, then that many blocks. Any exception stops the read, is logged
		/// through Error.AddError and makes the result false. Fields read before the failure keep
		/// their new values, so a failed read can leave the story partly updated.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				int n = br.ReadInt32();
				for (int i = 0; i < n; ++i)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (System.Exception ex)
			{
				result = false;
				Error.AddError(ex.Message);
			}
			return result;
		}
		/// <summary>
		/// Reads one block header, in order: first key, second key, end offset. Example: if the
		/// first key is unknown but the second matches the ID entry, an error is logged and the ID
		/// handler still reads the value; if neither key matches, a second error is logged and the
		/// payload is skipped. After a handler runs, the reader stays wherever the handler stopped.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string varHashName = br.ReadString();
			string varName = br.ReadString();
			int varLen = br.ReadInt32();
			if (ReadField.ContainsKey(varHashName))
			{
				ReadField[varHashName](br, this);
			}
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID Story." + varName + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(varName))
				{
					ReadField[varName](br, this);
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName Story." + varName + " not found. Goto next field.");
					// varLen is an absolute end offset, not a length, so assigning it to Position
					// moves straight past the block.
					br.Position = varLen;
				}
			}
		}
        /// <summary>
        /// The whole file is decompressed and then read as the tagged format; a missing file is
        /// ignored.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// Discards the leading type name, because the stream overload expects to start at the
        /// field count.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public static Story DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// The new story raises OnObjectCreated; the bool result of the read is not passed on, so a
        /// failed read still returns a story.
        /// </summary>
        public static Story DeserializeObjectVersionSafe(GBufferReader br)
        {
            Story obj = new Story();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        /// <summary>
        /// Adds to pc's maximum one unit, through MaxValue++ or IncMax(1), for each item Save
        /// writes. That covers the opening and closing items, a header, count and end item per
        /// non-null list, one unit per element written as a static ID, hash or null, and one per
        /// nonzero scalar and per true flag. Children saved in full are counted by recursion, using
        /// the same GetHashCode set test as Save. Example: ID 7, one static marker, an empty
        /// StoryLines list, no biome and DestroyOnExit true give 1 + 4 + 1 + 3 + 1 + 1 = 11.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (Markers != null)
			{
				pc.IncMax(1);
                pc.IncMax(1);
				for (int i = 0; i < Markers.Count; ++i)
				{
					if (Markers[i] != null)
					{
						if (Markers[i].StoryMarker_ObjectID!=0)
						{
							pc.IncMax(1);
						}
						else
						{
							if (!pc.ObjSet.Contains(Markers[i].GetHashCode()))
							{
								pc.ObjSet.Add(Markers[i].GetHashCode());
								Markers[i].CalcMaxSize(pc);
							}
							else
							{
								pc.IncMax(1);
							}
						}
					}
					else
					{
								pc.IncMax(1);
					}
				}
                pc.IncMax(1);
			}
			if (ID != 0)
			{

				pc.IncMax(1);
			}
			if (Name_TagID != 0)
			{

				pc.IncMax(1);
			}
			if (Description_TagID != 0)
			{

				pc.IncMax(1);
			}
			if (StoryLines != null)
			{
				pc.IncMax(1);
                pc.IncMax(1);
				for (int i = 0; i < StoryLines.Count; ++i)
				{
					if (StoryLines[i] != null)
					{
						if (StoryLines[i].BaseStoryLine_ObjectID!=0)
						{
							pc.IncMax(1);
						}
						else
						{
							if (!pc.ObjSet.Contains(StoryLines[i].GetHashCode()))
							{
								pc.ObjSet.Add(StoryLines[i].GetHashCode());
								StoryLines[i].CalcMaxSize(pc);
							}
							else
							{
								pc.IncMax(1);
							}
						}
					}
					else
					{
								pc.IncMax(1);
					}
				}
                pc.IncMax(1);
			}
			if (Biome != null)
			{
				if (Biome.clBiomeType_ObjectID!=0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(Biome.GetHashCode()))
					{
						pc.ObjSet.Add(Biome.GetHashCode());
						Biome.CalcMaxSize(pc);
					}
					else
					{
						pc.IncMax(1);
					}
				}
			}

			if (DestroyOnExit)
			{
				pc.IncMax(1);
            }   
            pc.MaxValue++;
		}
		/// <summary>
		/// Progress counting runs only when a ProgressCalc is given. The text is built in memory
		/// and written in a single call, so the file is not touched if building it throws; SaveStr
		/// below hands the file name to the saver instead.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			byte[] arr = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// A non-empty objID makes the root item carry the full class header.
				Save(fs, "Story", "3F1933467902AE44", ((uint)GetHashCode()).ToString(), "");
				arr = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, arr);
		}
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "Story", "3F1933467902AE44", ((uint)GetHashCode()).ToString(), "");
			}
		}
		/// <summary>
		/// Writes the story as a flat sequence of items: 'O' opens an object or list, 'P' holds one
		/// value and 'E' closes, and Load reads them back with the same nesting. Field items carry
		/// the field ID that Load's switch matches on. Zero ID, name and description values, a
		/// false flag, and null lists or biome produce no item, so Load leaves those fields as they
		/// were.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// List elements are saved with an empty objID and get the short header, while the root
			// and the biome pass an ID and get the full class header.
			if (objID != "")
			{
                fs.Write(new FSItem('O') { Name = objName,  FieldType = "Class", ClassID = "3F1933467902AE44", FieldID = objID, KeyValue = key, Hash = objHash});
			}
			else
			{
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash});
			}
			if (Markers != null)
			{
                fs.Write(new FSItem('O') { Name = "Markers", FieldID = "1F2808FC9203C8FF", ListType = "List", FieldType = "Class", ClassID = "091933983F02B607", Hash = ((uint)Markers.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Markers.Count.ToString()});
                for (int i = 0; i < Markers.Count; ++i)
				{
					if (Markers[i] != null)
					{
						// An element is written as a static-ID item, as a full nested object the
						// first time this saver sees its GetHashCode, as a hash-only item on later
						// occurrences, or as a "null" value item. The hash is added to the set
						// before recursing, so anything inside that points back to this element
						// gets a hash item instead of looping.
						if (Markers[i].StoryMarker_ObjectID!=0)
						{
                            fs.Write(new FSItem('P') { Name = "Markers[" + i + "]",  StaticID = Markers[i].StoryMarker_ObjectID.ToString()});
						}
						else
						{
							if (!fs.ObjSet.Contains(Markers[i].GetHashCode()))
							{
								fs.ObjSet.Add(Markers[i].GetHashCode());
								Markers[i].Save(fs, "Markers[" + i + "]", "", ((uint)Markers[i].GetHashCode()).ToString());
							}
							else
							{
                                fs.Write(new FSItem('P') { Name = "Markers[" + i + "]", Hash = ((uint)Markers[i].GetHashCode()).ToString()});
							}
						}
					}
					else
					{
                                fs.Write(new FSItem('P') { Name = "Markers[" + i + "]", Value = "null"});
					}
				}
                fs.Write(new FSItem('E') { Name = "Markers", FieldID = "1F2808FC9203C8FF"});
			}
			// Zero values are skipped here and also in CalcMaxSize, which keeps the two counts in
			// step.
			if (ID != 0)
			{
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString()});
			}
			if (Name_TagID != 0)
			{
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString()});
			}
			if (Description_TagID != 0)
			{
                fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString()});
			}
			if (StoryLines != null)
			{
                fs.Write(new FSItem('O') { Name = "StoryLines", FieldID = "4F193921AF02C5E5", ListType = "List", FieldType = "Class", ClassID = "2C193FD10A029AA5", Hash = ((uint)StoryLines.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = StoryLines.Count.ToString()});
                for (int i = 0; i < StoryLines.Count; ++i)
				{
					if (StoryLines[i] != null)
					{
						if (StoryLines[i].BaseStoryLine_ObjectID!=0)
						{
                            fs.Write(new FSItem('P') { Name = "StoryLines[" + i + "]",  StaticID = StoryLines[i].BaseStoryLine_ObjectID.ToString()});
						}
						else
						{
							if (!fs.ObjSet.Contains(StoryLines[i].GetHashCode()))
							{
								fs.ObjSet.Add(StoryLines[i].GetHashCode());
								StoryLines[i].Save(fs, "StoryLines[" + i + "]", "", ((uint)StoryLines[i].GetHashCode()).ToString());
							}
							else
							{
                                fs.Write(new FSItem('P') { Name = "StoryLines[" + i + "]", Hash = ((uint)StoryLines[i].GetHashCode()).ToString()});
							}
						}
					}
					else
					{
                                fs.Write(new FSItem('P') { Name = "StoryLines[" + i + "]", Value = "null"});
					}
				}
                fs.Write(new FSItem('E') { Name = "StoryLines", FieldID = "4F193921AF02C5E5"});
			}
			if (Biome != null)
			{
				// Every form of the biome item carries its field ID, because Load's switch finds
				// the biome by that ID rather than by position.
				if (Biome.clBiomeType_ObjectID!=0)
				{
                    fs.Write(new FSItem('P') { Name = "Biome", ClassID = "6E8284C56B024469", FieldType = "Class", FieldID = "1E524B772002B57D", StaticID = Biome.clBiomeType_ObjectID.ToString()});
				}
				else
				{
					if (!fs.ObjSet.Contains(Biome.GetHashCode()))
					{
						fs.ObjSet.Add(Biome.GetHashCode());
						Biome.Save(fs, "Biome", "1E524B772002B57D", ((uint)Biome.GetHashCode()).ToString());
					}
					else
					{
                            fs.Write(new FSItem('P') { Name = "Biome", Hash = ((uint)Biome.GetHashCode()).ToString(), ClassID = "6E8284C56B024469", FieldType = "Class", FieldID = "1E524B772002B57D"});
					}
				}
			}

			if (DestroyOnExit)
			{
                fs.Write(new FSItem('P') { Name = "DestroyOnExit", FieldType = "Bool", FieldID = "7854E2D91C031D12", Value = DestroyOnExit.ToString()});
			}
            // Closes the object; the Load call for this level stops at the first end item it
            // reads.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
		}

		/// <summary>
		/// A missing file leaves the story unchanged.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
				{
					Load(fs);
				}
			}
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
					Load(fs);
				}
			}
		}
		/// <summary>
		/// Reads items until an end item or the end of input and dispatches on field ID; items with
		/// other field IDs match no case and are passed over. That includes the root's own opening
		/// item when loading from a file, because its field ID matches none of the fields. Children
		/// are loaded by calling this after their opening item has been read.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem itm = sr.Read();
				if (itm.Mode == 'E') break;
				switch (itm.FieldID)
				{
					// A list is accepted only when its header names the expected list type and
					// element class. The next item holds the count, and the list is pre-filled
					// with that many nulls so unresolved elements stay null.
					case "1F2808FC9203C8FF":
						{
							FSItem it = itm;
							if(itm.ListType == "List" && itm.FieldType == "Class" && itm.ClassID =="091933983F02B607")
							{
							    it = sr.Read();
							    int count0;
							    int.TryParse(it.Value, out count0);
							    Markers = new List<StoryMarker>(new StoryMarker[count0]);
							    for (int i = 0; i<count0;++i)
								{
									it = sr.Read();
									// An early end item for this list stops the loop, and the
									// remaining slots stay null.
									if (it.Mode == 'E' && it.FieldID == "1F2808FC9203C8FF")
										break;
									long objectID = 0;
									uint hash = 0;
									StoryMarker obj = null;
									// Resolution order: a static ID registered in
									// ClassCreator.StaticObjects, then a hash this reader has
									// already loaded, then, for an opening item only, a new marker
									// stored under its hash before its fields load, so later
									// references to that hash find it. A value item with an
									// unknown hash, or the "null" value item, leaves the slot
									// null.
									if (!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0")
										long.TryParse(it.StaticID, out objectID);
									if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
									{
										obj = (StoryMarker)ClassCreator.StaticObjects[objectID];
									}
									else
									{
										if (!string.IsNullOrEmpty(it.Hash) && it.Hash != "0")
											uint.TryParse(it.Hash, out hash);
										if (hash != 0 && sr.Exists(hash))
										{
											obj = (StoryMarker)sr.Objects[hash];
										}
										else
										{
											if (it.Mode != 'P')
											{
												obj = new StoryMarker();
                                                if(hash!=0)
												    sr.Objects[hash] = obj;
		                                        obj.Load(sr);
											}
										}
									}
									Markers[i] =obj;
							    }
						    }
						    // This condition reduces to "the item is this list's end item",
						    // meaning the list is fully consumed. Otherwise, after a full loop or
						    // a rejected header, items are read and dropped up to and including
						    // that end item.
						    if (it.Mode == 'E' && !(it.Mode == 'E' && it.FieldID != "1F2808FC9203C8FF"))
								break;
						    do
						    {
							    it = sr.Read();
							    if(it.Mode == 'E' && it.FieldID == "1F2808FC9203C8FF")
                                    break;
						    }
						    while (!sr.EndFile);
						    break;
						}
					// A Long item sets ID from its value; any other field type makes the reader
					// drop items up to an end item carrying this field ID. The end-item tests
					// reduce to "this field's end item", as in the list case.
					case "357FA9A67F0609F1":
						{
							FSItem it = itm;
							if(itm.FieldType =="Long")
							{
								if (it.Mode == 'E' && it.FieldID == "357FA9A67F0609F1")
									break;
								ID = it.AsLong();
							}
							else if (it.Mode == 'E' && !(it.Mode == 'E' && it.FieldID != "357FA9A67F0609F1"))
								break;
							else
							{
								do
								{
									it = sr.Read();
									if (it.Mode == 'E' && it.FieldID == "357FA9A67F0609F1")
										break;
								}
								while (!sr.EndFile);
							}
							break;
						}
					// Same handling as ID, applied to Name_TagID.
					case "6F7FA9A2B20607D9":
						{
							FSItem it = itm;
							if(itm.FieldType =="Long")
							{
								if (it.Mode == 'E' && it.FieldID == "6F7FA9A2B20607D9")
									break;
								Name_TagID = it.AsLong();
							}
							else if (it.Mode == 'E' && !(it.Mode == 'E' && it.FieldID != "6F7FA9A2B20607D9"))
								break;
							else
							{
								do
								{
									it = sr.Read();
									if (it.Mode == 'E' && it.FieldID == "6F7FA9A2B20607D9")
										break;
								}
								while (!sr.EndFile);
							}
							break;
						}
					// Same handling as ID, applied to Description_TagID.
					case "17976768E706B668":
						{
							FSItem it = itm;
							if(itm.FieldType =="Long")
							{
								if (it.Mode == 'E' && it.FieldID == "17976768E706B668")
									break;
								Description_TagID = it.AsLong();
							}
							else if (it.Mode == 'E' && !(it.Mode == 'E' && it.FieldID != "17976768E706B668"))
								break;
							else
							{
								do
								{
									it = sr.Read();
									if (it.Mode == 'E' && it.FieldID == "17976768E706B668")
										break;
								}
								while (!sr.EndFile);
							}
							break;
						}
					// Same flow as Markers, but new elements are created as plain BaseStoryLine
					// objects, whatever class was saved.
					case "4F193921AF02C5E5":
						{
							FSItem it = itm;
							if(itm.ListType == "List" && itm.FieldType == "Class" && itm.ClassID =="2C193FD10A029AA5")
							{
							    it = sr.Read();
							    int count0;
							    int.TryParse(it.Value, out count0);
							    StoryLines = new List<BaseStoryLine>(new BaseStoryLine[count0]);
							    for (int i = 0; i<count0;++i)
								{
									it = sr.Read();
									if (it.Mode == 'E' && it.FieldID == "4F193921AF02C5E5")
										break;
									long objectID = 0;
									uint hash = 0;
									BaseStoryLine obj = null;
									if (!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0")
										long.TryParse(it.StaticID, out objectID);
									if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
									{
										obj = (BaseStoryLine)ClassCreator.StaticObjects[objectID];
									}
									else
									{
										if (!string.IsNullOrEmpty(it.Hash) && it.Hash != "0")
											uint.TryParse(it.Hash, out hash);
										if (hash != 0 && sr.Exists(hash))
										{
											obj = (BaseStoryLine)sr.Objects[hash];
										}
										else
										{
											if (it.Mode != 'P')
											{
												obj = new BaseStoryLine();
                                                if(hash!=0)
												    sr.Objects[hash] = obj;
		                                        obj.Load(sr);
											}
										}
									}
									StoryLines[i] =obj;
							    }
						    }
						    if (it.Mode == 'E' && !(it.Mode == 'E' && it.FieldID != "4F193921AF02C5E5"))
								break;
						    do
						    {
							    it = sr.Read();
							    if(it.Mode == 'E' && it.FieldID == "4F193921AF02C5E5")
                                    break;
						    }
						    while (!sr.EndFile);
						    break;
						}
					// A single object resolved in the same order as list elements: static ID,
					// known hash, then a new object for an opening item. A value item that matches
					// neither sets Biome to null.
					case "1E524B772002B57D":
						{
							FSItem it = itm;
							if(itm.FieldType =="Class" && itm.ClassID =="6E8284C56B024469")
							{
								if (it.Mode == 'E' && it.FieldID == "1E524B772002B57D")
									break;
								long objectID = 0;
								uint hash = 0;
								clBiomeType obj = null;
								if (!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0")
									long.TryParse(it.StaticID, out objectID);
								if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
								{
									obj = (clBiomeType)ClassCreator.StaticObjects[objectID];
								}
								else
								{
									if (!string.IsNullOrEmpty(it.Hash) && it.Hash != "0")
										uint.TryParse(it.Hash, out hash);
									if (hash != 0 && sr.Exists(hash))
									{
										obj = (clBiomeType)sr.Objects[hash];
									}
									else
									{
										if (it.Mode != 'P')
										{
											obj = new clBiomeType();
                                            if(hash!=0)
											    sr.Objects[hash] = obj;
		                                    obj.Load(sr);
										}
									}
								}
								Biome = obj;
							}
							else if (it.Mode == 'E' && !(it.Mode == 'E' && it.FieldID != "1E524B772002B57D"))
								break;
							else
							{
								do
								{
									it = sr.Read();
									if (it.Mode == 'E' && it.FieldID == "1E524B772002B57D")
										break;
								}
								while (!sr.EndFile);
							}
							break;
						}
					// A Bool item sets the flag; Save writes this item only when the flag is true.
					case "7854E2D91C031D12":
						{
							FSItem it = itm;
							if(itm.FieldType =="Bool")
							{
								if (!(it.Mode == 'E' && it.FieldID == "7854E2D91C031D12"))
									DestroyOnExit = it.AsBool();
							}
							else if (it.Mode == 'E' && !(it.Mode == 'E' && it.FieldID != "7854E2D91C031D12"))
								break;
							else
							{
								do
								{
									it = sr.Read();
									if (it.Mode == 'E' && it.FieldID == "7854E2D91C031D12")
										break;
								}
								while (!sr.EndFile);
							}
							break;
						}
				}
			}
		}
		/// <summary>
		/// Parses the mod text, finds the "Story" object and applies it only if it has fields; the
		/// parsed tree is freed whether or not applying it throws, and any exception is rethrown.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem gItem = sr.RootObject.ReadObject("Story");
					try
					{
						if (gItem != null && gItem.Fields != null && gItem.Fields.Count > 0)
						{
							LoadMod(gItem);
						}
					}
					catch (Exception ex)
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
		/// <summary>
		/// Overlays mod values onto this story instead of replacing it. Each scalar key that is
		/// present overwrites its field, list entries are matched to existing elements by static
		/// ID, and absent keys leave fields unchanged.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null)
				return;
			long objectID = 0;
			ReadItem si = null;
			ReadItem sf = null;
			sf = sr.ReadObject("Markers");
			if(sf != null)
			{
				foreach (var dItm in sf.Fields)
				{
					objectID = 0;
					if (dItm.Value.Exists("StaticObjectID"))
					{
						objectID = dItm.Value.ReadInt64("StaticObjectID");
					}
					// Entries without a nonzero StaticObjectID are ignored. An element matched by
					// Static_ObjectID is updated in place; otherwise a new marker is built from
					// the entry, appended, and registered in both static registries under that ID
					// so later lookups and mods find it.
					if (objectID != 0)
					{
						StoryMarker mObj = null;
						foreach (StoryMarker iObj in Markers)
						{
							if (iObj.Static_ObjectID == objectID)
							{
								mObj = iObj;
								break;
							}
						}
                        if (mObj != null)
                        {
                            mObj.LoadMod(dItm.Value);
                        }
                        else
                        {
                            if (sr.Exists("Markers"))
                            {
                                mObj = new StoryMarker();
                                mObj.LoadMod(dItm.Value);
                                Markers.Add(mObj);
                                if (dItm.Value.Exists("StaticObjectID"))
                                {
                                    mObj.StoryMarker_ObjectID = dItm.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[mObj.StoryMarker_ObjectID] = mObj;
                                    ClassCreator.AllStaticObjects[mObj.StoryMarker_ObjectID] = mObj;
                                }
                            }
                        }
					}
				}
			}
			if (sr.Exists("ID"))
			{
				ID = sr.ReadInt64("ID");
			}
			if (sr.Exists("Name"))
			{
				Name_TagID = sr.ReadInt64("Name");
			}
			if (sr.Exists("Description"))
			{
				Description_TagID = sr.ReadInt64("Description");
			}
			sf = sr.ReadObject("StoryLines");
			if(sf != null)
			{
				foreach (var dItm in sf.Fields)
				{
					objectID = 0;
					if (dItm.Value.Exists("StaticObjectID"))
					{
						objectID = dItm.Value.ReadInt64("StaticObjectID");
					}
					// Same matching and append rule as Markers, with new entries created as plain
					// BaseStoryLine objects.
					if (objectID != 0)
					{
						BaseStoryLine mObj = null;
						foreach (BaseStoryLine iObj in StoryLines)
						{
							if (iObj.Static_ObjectID == objectID)
							{
								mObj = iObj;
								break;
							}
						}
                        if (mObj != null)
                        {
                            mObj.LoadMod(dItm.Value);
                        }
                        else
                        {
                            if (sr.Exists("StoryLines"))
                            {
                                mObj = new BaseStoryLine();
                                mObj.LoadMod(dItm.Value);
                                StoryLines.Add(mObj);
                                if (dItm.Value.Exists("StaticObjectID"))
                                {
                                    mObj.BaseStoryLine_ObjectID = dItm.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[mObj.BaseStoryLine_ObjectID] = mObj;
                                    ClassCreator.AllStaticObjects[mObj.BaseStoryLine_ObjectID] = mObj;
                                }
                            }
                        }
					}
				}
			}
			// A ValueID replaces Biome with the object registered under it in AllStaticObjects,
			// and a zero or unknown ValueID keeps the current biome. Without a ValueID, the entry
			// is applied to the current biome in place, if there is one.
			if (sr.Exists("Biome"))
			{
				si = sr.ReadObject("Biome");
				if(si != null)
				{
					if (si.Exists("ValueID"))
					{
						objectID = si.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID))
						{
							clBiomeType obj = (clBiomeType)ClassCreator.AllStaticObjects[objectID];
							Biome = obj;
						}
					}
					else
                    {
                        if (Biome != null) Biome.LoadMod(si);
					}
				}
			}
			if (sr.Exists("DestroyOnExit"))
			{
				DestroyOnExit = sr.ReadBoolean("DestroyOnExit");
			}
		}
		/// <summary>
		/// Same parsing, cleanup and rethrow as LoadMod(string), but applies InitMod.
		/// </summary>
		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem gItem = sr.RootObject.ReadObject("Story");
					try
					{
						if (gItem != null && gItem.Fields != null && gItem.Fields.Count > 0)
						{
							InitMod(gItem);
						}
					}
					catch (Exception ex)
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
		/// <summary>
		/// A narrower pass than LoadMod: only existing markers and lines whose static ID matches an
		/// entry receive InitMod, no entries are added, scalars and the flag are not read, and
		/// Biome changes only through a registered ValueID.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null)
				return;
			long objectID = 0;
			ReadItem si = null;
			ReadItem sf = null;
			sf = sr.ReadObject("Markers");
			if(sf != null)
			{
				foreach (var dItm in sf.Fields)
				{
					objectID = 0;
					if (dItm.Value.Exists("StaticObjectID"))
					{
						objectID = dItm.Value.ReadInt64("StaticObjectID");
					}
					if (objectID != 0)
					{
						StoryMarker mObj = null;
						foreach (StoryMarker iObj in Markers)
						{
							if (iObj.Static_ObjectID == objectID)
							{
								mObj = iObj;
								break;
							}
						}
						if (mObj != null)
						{
							mObj.InitMod(dItm.Value);
						}
					}
				}
			}
			sf = sr.ReadObject("StoryLines");
			if(sf != null)
			{
				foreach (var dItm in sf.Fields)
				{
					objectID = 0;
					if (dItm.Value.Exists("StaticObjectID"))
					{
						objectID = dItm.Value.ReadInt64("StaticObjectID");
					}
					if (objectID != 0)
					{
						BaseStoryLine mObj = null;
						foreach (BaseStoryLine iObj in StoryLines)
						{
							if (iObj.Static_ObjectID == objectID)
							{
								mObj = iObj;
								break;
							}
						}
						if (mObj != null)
						{
							mObj.InitMod(dItm.Value);
						}
					}
				}
			}
			if (sr.Exists("Biome"))
			{
				si = sr.ReadObject("Biome");
				if(si != null)
				{
					if (si.Exists("ValueID"))
					{
						objectID = si.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID))
						{
							clBiomeType obj = (clBiomeType)ClassCreator.AllStaticObjects[objectID];
							Biome = obj;
						}
					}
				}
			}
		}
		/// <summary>
		/// An empty tag name defaults to "Story"; the text comes from a fresh writer.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if (tag_name == "")
				tag_name = "Story";
			using (GStringWriter sw = new GStringWriter())
			{
                Serialize(sw, tag_name);
                return sw.ToString();
			}
		}
		/// <summary>
		/// Writes a tree of named fields: a ClassID that Deserialize checks, list objects with a
		/// Count and per-index fields, then the scalars and the flag. The tag name passed here is
		/// the key Deserialize later looks up.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "Story";
			if (sw == null)
				sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 4546721676578172484L);
			if (Markers != null)
			{
				sw.WriteObject("Markers");
				sw.WriteField("Count", Markers.Count);
				for (int i = 0; i < Markers.Count; ++i)
				{
					// Null elements write no field, so Deserialize finds no key for that index and
					// leaves the pre-filled null. Elements with a static ID are written as
					// ObjectID. Others always get a Hash field and are written in full, under the
					// key Markers[i], only the first time that hash appears in sw.ObjSet.
					if (Markers[i] != null)
					{
						if (Markers[i].StoryMarker_ObjectID!=0)
						{
							sw.WriteField("Markers["+ i + "].ObjectID", Markers[i].StoryMarker_ObjectID);
						}
						else
						{
							sw.WriteField("Markers["+ i + "].Hash", Markers[i].GetHashCode());
							if (!sw.ObjSet.Contains(Markers[i].GetHashCode()))
							{
								Markers[i].Serialize(sw, "Markers[" + i + "]");
								sw.ObjSet.Add(Markers[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Markers");
			}
			// Written even when zero, unlike in Save, and Deserialize reads them without existence
			// checks.
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			if (StoryLines != null)
			{
				sw.WriteObject("StoryLines");
				sw.WriteField("Count", StoryLines.Count);
				for (int i = 0; i < StoryLines.Count; ++i)
				{
					if (StoryLines[i] != null)
					{
						if (StoryLines[i].BaseStoryLine_ObjectID!=0)
						{
							sw.WriteField("StoryLines["+ i + "].ObjectID", StoryLines[i].BaseStoryLine_ObjectID);
						}
						else
						{
							sw.WriteField("StoryLines["+ i + "].Hash", StoryLines[i].GetHashCode());
							if (!sw.ObjSet.Contains(StoryLines[i].GetHashCode()))
							{
								StoryLines[i].Serialize(sw, "StoryLines[" + i + "]");
								sw.ObjSet.Add(StoryLines[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("StoryLines");
			}
			if (Biome != null)
			{
				if (Biome.clBiomeType_ObjectID!=0)
				{
					sw.WriteField("Biome.ObjectID", Biome.clBiomeType_ObjectID);
				}
				else
				{
					sw.WriteField("Biome.Hash", Biome.GetHashCode());
					if (!sw.ObjSet.Contains(Biome.GetHashCode()))
					{
						Biome.Serialize(sw, "Biome");
						sw.ObjSet.Add(Biome.GetHashCode());
					}
				}
			}
			sw.WriteField("DestroyOnExit", DestroyOnExit, false);
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when there is no root, no object with this tag, or an empty one. A tagged
		/// object whose ClassID differs still returns a new, unfilled Story with constructor
		/// defaults. isStatic is passed on to Deserialize and from there to nested children.
		/// </summary>
		public new static Story Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
				tag_name = "Story";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem gItem = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (gItem != null && gItem.Fields != null && gItem.Fields.Count > 0)
						{
							Story sObj = new Story();
							if (gItem.ReadInt64("ClassID") == 4546721676578172484L)
							{
								sObj.Deserialize(gItem, isStatic);
							}
							return sObj;
						}
					}
					catch (Exception ex)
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
		/// <summary>
		/// Resets the lists to empty and Biome to null before reading, so a field absent from the
		/// data comes back empty rather than keeping an old value; with a null sr, only this reset
		/// happens.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Markers = new List<StoryMarker>();
			StoryLines = new List<BaseStoryLine>();
			Biome = null;
			if (sr != null)
			{
				int cid = 0;
				long objectID = 0;
				ReadItem sfp = null;
				// Only when isStatic is set is the StaticObjectID recorded and this story added to
				// AllStaticObjects, and only if that ID is not already taken; an existing entry is
				// kept.
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					Story_ObjectID = sr.ReadInt64("StaticObjectID");
					if (Story_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Story_ObjectID))
					{
						ClassCreator.AllStaticObjects[Story_ObjectID] = this;
					}
				}
				sfp = sr.ReadObject("Markers");
				if (sfp != null)
				{
					int count = sfp.ReadInt32("Count");
					// Pre-filled with nulls so unwritten or unresolved indexes stay null. Example:
					// with Count 3 and fields for indexes 0 and 2 only, index 1 remains null.
					Markers = new List<StoryMarker>(new StoryMarker[count]);
					for (int i = 0; i < count; ++i)
					{
						if (sfp.Exists("Markers["+ i + "].ObjectID"))
						{
							objectID = sfp.ReadInt64("Markers[" + i + "].ObjectID");
							if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
							{
								Markers[i] = (StoryMarker)ClassCreator.StaticObjects[objectID];
							}
						}
						else if (sfp.Exists("Markers["+ i + "]") || sfp.Exists("Markers[" + i + "].Hash"))
						{
							// A hash already in the reader's object table reuses that instance.
							// Otherwise a new marker is read from the nested object Markers[i]
							// and, if the hash is nonzero, stored so later indexes with the same
							// hash share it.
							cid = sfp.ReadInt32("Markers[" + i + "].Hash");
							if (cid != 0 && sfp.StringReader.Exists(cid))
							{
								Markers[i] = (StoryMarker)sfp.StringReader.Objects[cid];
							}
							else
							{
								Markers[i] = new StoryMarker();
								ReadItem chi = sfp.ReadObject("Markers[" + i + "]");
								Markers[i].Deserialize(chi, isStatic);
								if (cid != 0)
								{
									sfp.StringReader.Objects[cid] = Markers[i];
								}
							}
						}
					}
				}
				// Read without existence checks, matching Serialize, which always writes them.
				ID = sr.ReadInt64("ID");
				Name_TagID = sr.ReadInt64("Name");
				Description_TagID = sr.ReadInt64("Description");
				sfp = sr.ReadObject("StoryLines");
				if (sfp != null)
				{
					int count = sfp.ReadInt32("Count");
					StoryLines = new List<BaseStoryLine>(new BaseStoryLine[count]);
					for (int i = 0; i < count; ++i)
					{
						if (sfp.Exists("StoryLines["+ i + "].ObjectID"))
						{
							objectID = sfp.ReadInt64("StoryLines[" + i + "].ObjectID");
							if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
							{
								StoryLines[i] = (BaseStoryLine)ClassCreator.StaticObjects[objectID];
							}
						}
						else if (sfp.Exists("StoryLines["+ i + "]") || sfp.Exists("StoryLines[" + i + "].Hash"))
						{
							cid = sfp.ReadInt32("StoryLines[" + i + "].Hash");
							if (cid != 0 && sfp.StringReader.Exists(cid))
							{
								StoryLines[i] = (BaseStoryLine)sfp.StringReader.Objects[cid];
							}
							else
							{
								// Lines read in full are created as plain BaseStoryLine objects,
								// whatever class wrote them.
								StoryLines[i] = new BaseStoryLine();
								ReadItem chi = sfp.ReadObject("StoryLines[" + i + "]");
								StoryLines[i].Deserialize(chi, isStatic);
								if (cid != 0)
								{
									sfp.StringReader.Objects[cid] = StoryLines[i];
								}
							}
						}
					}
				}
				// Resolved in the same order as list elements: ObjectID, then a known hash, then
				// the nested "Biome" object.
				if (sr.Exists("Biome.ObjectID"))
				{
					objectID = sr.ReadInt64("Biome.ObjectID");
					if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
					{
						Biome = (clBiomeType)ClassCreator.StaticObjects[objectID];
					}
				}
				else if (sr.Exists("Biome") || sr.Exists("Biome.Hash"))
				{
					cid = sr.ReadInt32("Biome.Hash");
					if (cid != 0 && sr.StringReader.Exists(cid))
					{
						Biome = (clBiomeType)sr.StringReader.Objects[cid];
					}
					else
					{
						Biome = new clBiomeType();
						ReadItem chi = sr.ReadObject("Biome");
						Biome.Deserialize(chi, isStatic);
						if (cid != 0)
						{
							sr.StringReader.Objects[cid] = Biome;
						}
					}
				}
				// Read unconditionally, like the scalars above.
				DestroyOnExit = sr.ReadBoolean("DestroyOnExit");
			}
		}
	}
}
