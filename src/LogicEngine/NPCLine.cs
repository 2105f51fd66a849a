/*
 * Converts an NPCLine, a story line with a marker list, an ID, name and description tag IDs and an
 * NPC reference, to and from several formats: a packed dictionary list, a compact binary stream, a
 * self-describing field-tagged binary stream, a line-item text file, and a keyed text tree used
 * for full loads and for mod patches. Each format handles nested objects in one of three ways: a
 * registered static object is written as its ID, an object already written in the current pass is
 * written as a hash or pack number, and anything else is written in full once. Readers keep
 * per-pass tables, so shared and cyclic references come back as the same instance. Every reader
 * must consume fields in exactly the order its writer produced them.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine {
	public class NPCLine : BaseStoryLine, IPackable, IClonable {

		/// <summary>
		/// Handler for one field of the version-safe binary format; it reads only the field's value
		/// from the reader and stores it on the target object.
		/// </summary>
		private delegate void DReadNPCLineField(GBufferReader br, NPCLine obj);
		
		/// <summary>
		/// Hook raised by the parameterless constructor, so it also fires for objects that the
		/// deserializers and UnPack create.
		/// </summary>
		public static Action<NPCLine> OnObjectCreated;
		/// <summary>
		/// Index of this object in the pack list built during the pass named by Pack_ID; it is
		/// valid only while Pack_ID matches the current pass.
		/// </summary>
		public int Pack_Num;
		/// <summary>
		/// ID of the last pack pass that wrote this object. Pack compares it with the current pass
		/// to find repeat visits.
		/// </summary>
		public long Pack_ID;
		
		/// <summary>
		/// Static ID of this line. When it is nonzero and registered in ClassCreator.StaticObjects,
		/// Pack writes only a reference and skips the fields.
		/// </summary>
		public long NPCLine_ObjectID;
		/// <summary>
		/// Version-safe field readers, each registered twice: under the hash built from the two
		/// long constants and under the hash built from the field name and type text. The reader
		/// tries the first key and then the second.
		/// </summary>
		private static Dictionary<string, DReadNPCLineField> ReadField;
		public QuestOriginator NPC;
		public override string EditorObjectName { get; set; }
		public override long Static_ObjectID { get { return NPCLine_ObjectID; } }
		

		/// <summary>
		/// Builds the ReadField table once per process, before any NPCLine is used. Adding a field
		/// to the version-safe writer without adding a handler here makes readers skip it through
		/// its stored end offset.
		/// </summary>
		static NPCLine() {
			ReadField = new Dictionary<string, DReadNPCLineField>();
			ReadField[Utils.GetHash("Markers", "List<StoryMarker>")] = ReadField[Utils.GetHash(2245054295118694655L, 655611949744305671L)] = (GBufferReader br, NPCLine obj) => {
				int objHash = 0;
				int objCount = 0;
				
				objCount = br.ReadInt32();
				// A count of -1 is the writer's marker for a null list, which is different from an
				// empty list with a count of 0.
				if (objCount == -1) {
					obj.Markers = null;
				} else { 
					obj.Markers = new List<StoryMarker>();
					for (int i = 0; i < objCount; i++) {
						objHash = br.ReadInt32();
						// Entry codes: -1 means a null entry, -2 means a static ID follows, and
						// any other value is the object's hash. An unknown or zero static ID
						// becomes a null entry.
						if (objHash == -1) {
							obj.Markers.Add(null);
						} else if (objHash == -2) {
							long static_ObjectID = br.ReadInt64();
							if (static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID)) {
								obj.Markers.Add((StoryMarker) ClassCreator.StaticObjects[static_ObjectID]);
							} else {
								obj.Markers.Add(null);
							}
						} else if (br.ContainReadObject(objHash)) {
							obj.Markers.Add((StoryMarker) br.GetReadObject(objHash));
						} else {
							// A first occurrence carries its type name followed by a version-safe
							// body. The object is registered under its hash before its body is
							// read, so references back to it from inside resolve to this instance.
							StoryMarker newObj = ClassCreator.Create(br.ReadString()) as StoryMarker;
							if (newObj != null) {
								br.AddToReadObject(objHash, newObj);
								newObj.DeserializeBinVersionSafe(br);
							}
							obj.Markers.Add(newObj);
						}
					}
				}
			};
			// Scalar handlers read a single Int64 that was written directly after the field's
			// header.
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8L)] = (GBufferReader br, NPCLine obj) => {
				obj.ID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8L)] = (GBufferReader br, NPCLine obj) => {
				obj.Name_TagID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8L)] = (GBufferReader br, NPCLine obj) => {
				obj.Description_TagID = br.ReadInt64();
			};
			// Uses the same reference encoding as the Markers entries, applied to a single value.
			ReadField[Utils.GetHash("NPC", "QuestOriginator")] = ReadField[Utils.GetHash(9030341021262868584L, 2771459776993976383L)] = (GBufferReader br, NPCLine obj) => {
				int objHash = 0;
				
				objHash = br.ReadInt32();
				if (objHash == -1) {
					obj.NPC = null;
				} else if (objHash == -2) {
					long static_ObjectID = br.ReadInt64();
					if (static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID)) {
						obj.NPC = (QuestOriginator) ClassCreator.StaticObjects[static_ObjectID];
					} else {
						obj.NPC = null;
					}
				} else if (br.ContainReadObject(objHash)) {
					obj.NPC = (QuestOriginator) br.GetReadObject(objHash);
				} else {
					obj.NPC = ClassCreator.Create(br.ReadString()) as QuestOriginator;
					if (obj.NPC != null) {
						br.AddToReadObject(objHash, obj.NPC);
						obj.NPC.DeserializeBinVersionSafe(br);
					}
				}
			};
		}

		/// <summary>
		/// Only this constructor raises OnObjectCreated. The copy constructor does not chain to it.
		/// </summary>
		public NPCLine() {
            if (OnObjectCreated != null){
                OnObjectCreated(this);
            }
        }
		
		/// <summary>
		/// Always asks the base for the shallow list and ignores goInDeep, while
		/// GetAbilityFieldList passes goInDeep through.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false) {
			base.GetFieldList(list, false);
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
			base.GetAbilityFieldList(list, goInDeep);
		}
		
		~NPCLine() {
		}
		
		/// <summary>
		/// A shallow assign. The Markers list reference and the NPC instance end up shared with the
		/// source, so later edits to either list show in both objects. A null source leaves this
		/// object unchanged.
		/// </summary>
		public void CopyFrom(NPCLine obj) {
			if (obj == null) {
				return;
			}
			
			// BaseStoryLine
			Markers = obj.Markers;
			ID = obj.ID;
			NPC = obj.NPC;
		}

		/// <summary>
		/// Builds a new list but shares every marker instance and the NPC with the source, and
		/// gives the copy a fresh ID. A null source leaves every field at its default.
		/// </summary>
		public NPCLine(NPCLine obj) {
			if (obj == null) {
				return;
			}

			// BaseStoryLine
			if (obj.Markers != null) {
				Markers = new List<StoryMarker>();
				for (int i = 0; i < obj.Markers.Count; i++) {
					if (obj.Markers[i] != null) {
						if (ClassCreator.StaticObjects.ContainsKey(obj.Markers[i].Static_ObjectID)) {
							#region #Copy from StaticObjects
							Markers.Add( obj.Markers[i]);
							#endregion
						} else {
							Markers.Add( obj.Markers[i]);
						}
					} else {
						Markers.Add(null);
					}
				}
			}
			else {
				Markers = null;
			}
			// The copy gets its own ID from Uin.NewUIN rather than the source's ID. The name and
			// description tag IDs are copied as they are.
			ID = Uin.NewUIN;
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
			if (obj.NPC != null) {
				if (ClassCreator.StaticObjects.ContainsKey(obj.NPC.Static_ObjectID)) {
					#region #Copy from StaticObjects
					NPC = obj.NPC;
					#endregion
				} else {
					NPC = obj.NPC;
				}
			}
			else {
				NPC = null;
			}
		}

		/// <summary>
		/// Clears the speaker, when set, and then the base state.
		/// </summary>
		public override void Clear() {
			if (NPC != null) {
				NPC.Clear();
			}
			base.Clear();
		}
		/// <summary>
		/// Hides the base Clone so callers holding an NPCLine receive an NPCLine. CloneObject and
		/// CloneParent return the same kind of copy.
		/// </summary>
		public new NPCLine Clone() {
			return new NPCLine(this);
		}

		public object CloneObject() {
			return new NPCLine(this);
		}

		public BaseStoryLine CloneParent() {
			return new NPCLine(this);
		}
		
		
		/// <summary>
		/// Starts a new pack pass with a fresh ID, so objects stamped in an earlier pass are
		/// written again in full. This object lands at index 0, which is where UnPackObject starts
		/// reading.
		/// </summary>
		public override List<Dictionary<string, object>> PackObject() {
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			long curTick = ClassCreator.NewPackID();
			Pack(packList, curTick);
			return packList;
		}
			
		public override object Pack(List<Dictionary<string, object>> packList, long packID) {
			
			string typeName = GetType().Name;
			// A registered static object is packed as "TypeName#StaticID" and none of its fields
			// are written.
			if ((Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))) {
				#region #StaticObject
				return typeName + "#" + Static_ObjectID;
				 #endregion
			} else if (Pack_ID == packID) {
				#region #PackNum
				// Already written in this pass, so only the "TypeName#index" reference is
				// returned. This stops shared and cyclic objects from being packed twice or
				// looping forever.
				return typeName + "#" + Pack_Num;
				 #endregion
			}
			
			Dictionary<string, object> packObj =  new Dictionary<string, object>();
			// The dictionary is added before the fields are filled, so its index is fixed and
			// nested objects packed later take the indexes after it.
			int packNum = Global.AddItem(packList, packObj);
			// Stamped before the children are packed, so a child that points back to this line
			// gets a reference instead of recursing.
			Pack_ID = packID;
			Pack_Num = packNum;
			packObj["Pack_Num"] = packNum;

			{ // Markers - List<StoryMarker>
			if (Markers != null) {
				List<object> Markers_object = new List<object>();
				foreach (StoryMarker v in Markers) {
					// A null marker is kept as a null entry.
					Markers_object.Add(v != null ? v.Pack(packList, packID) : null);
				}
				packObj["Markers"] = Markers_object;
			}
			}
			
			{ // ID - long
				// Stored as decimal text. UnPack converts it back with Convert.ToInt64.
				packObj["ID"] = ID.ToString();
			}
			
			{ // Name - long
				// The key is written only when the base Name is non-null, but the value stored is
				// the tag ID. Description follows the same rule.
				if (Name != null) {
					packObj["Name"] = Name_TagID.ToString();
				}
			}
			
			{ // Description - long
				if (Description != null) {
					packObj["Description"] = Description_TagID.ToString();
				}
			}
			
			{ // NPC - QuestOriginator
			if (NPC != null) {
				packObj["NPC"] = NPC.Pack(packList, packID);
			}
			}
			
			// The caller stores this "TypeName#index" string wherever it refers to this object.
			return typeName + "#" + packNum;
		}

		/// <summary>
		/// Returns null for a null or empty list, or when its first slot is null. Otherwise it
		/// unpacks the root at index 0 with a new identity table.
		/// </summary>
		public static NPCLine UnPackObject(List<Dictionary<string, object>> packList) {
			if (packList == null || packList.Count == 0 || packList[0] == null) {
				return null;
			}
			Dictionary<int, object> objList = new Dictionary<int, object>();
			return (NPCLine) UnPack(packList, 0, objList);
		}

        public static object UnPack(List<Dictionary<string, object>> packList,  long id, Dictionary<int, object> objList) {
			// An id with any bit above the low 32 set is treated as a static object ID. An
			// unregistered one yields null.
			if (id >> 32 != 0) { //StaticObject
				#region #StaticObject
				if (ClassCreator.StaticObjects.ContainsKey(id)){
					return ClassCreator.StaticObjects[id];
				}
				#endregion
			} else {
				int packNum = (int) id;
				object outObj;
				// objList maps pack indexes to objects already built in this unpack, so every
				// reference to one index returns one instance.
				if (objList.TryGetValue(packNum, out outObj)) {
					return outObj;
				}
				if (packNum < packList.Count) {
					Dictionary<string, object> packObj = packList[packNum];
					NPCLine newObj =  new NPCLine();
					// Registered before the fields are read, so a cycle back to this index gets
					// this partly built object instead of recursing.
					objList[packNum] = newObj;
				
					if (packObj.TryGetValue("Pack_Num", out outObj)) {
						newObj.Pack_Num = Convert.ToInt32(outObj);
					}
					
					#region Markers - List<StoryMarker>
					if (packObj.TryGetValue("Markers", out outObj)) {
						List<object> newObj_Markers_List = (List<object>) outObj;
						newObj.Markers =  new List<StoryMarker>(newObj_Markers_List.Count);
						// Each element is handed to ClassCreator.UnPack along with the shared
						// packList and objList, so references inside the list are resolved too.
						foreach (object v in newObj_Markers_List) {
							newObj.Markers.Add((StoryMarker) ClassCreator.UnPack(v, packList, objList));
						}
					}
					#endregion

					#region ID - long
					{
						if (packObj.TryGetValue("ID", out outObj)) {
							newObj.ID = Convert.ToInt64(outObj);
						}
					}
					#endregion
					
					#region Name - long
					if (packObj.TryGetValue("Name", out outObj)) {
						newObj.Name_TagID = Convert.ToInt64(outObj);
					}
					#endregion
					
					#region Description - long
					if (packObj.TryGetValue("Description", out outObj)) {
						newObj.Description_TagID = Convert.ToInt64(outObj);
					}
					#endregion
					
					#region NPC - QuestOriginator
					if (packObj.TryGetValue("NPC", out outObj)) {
						newObj.NPC = (QuestOriginator) ClassCreator.UnPack(outObj, packList, objList);
					}
					#endregion
					
					return newObj;
				}
			}
			// Reached when the static ID is unregistered or the pack index is past the end of the
			// list.
			return null;
		}
		
		// SerializeBin
		public override void SerializeToBinFile(string fileName) {
			// File forms wrap the byte producers. The Zip forms pass the bytes through
			// Utils.CompressData.
			File.WriteAllBytes(fileName, SerializeBin());
		}

		public override void SerializeToBinFileZip(string fileName) {
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary>
		/// This overload returns raw bytes while SerializeBinZip returns compressed bytes; callers
		/// and the matching readers must use the pair that agrees.
		/// </summary>
		public override byte[] SerializeBin() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		public override byte[] SerializeBinZip() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
		}

		/// <summary>
		/// Compact layout: the type name, then Markers, ID, Name tag, Description tag and NPC, with
		/// no field headers. DeserializeBin must read the fields in exactly this order.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw) {
			bw.Write("NPCLine");

			// Markers - List<StoryMarker>
			if (Markers == null) {
				// -1 stands for a null list. Otherwise the count is written and then one entry per
				// element.
				bw.Write(-1);
			} else {
				bw.Write(Markers.Count);
				for (int i = 0; i < Markers.Count; i++) {
					if (Markers[i] == null) {
						bw.Write(-1);
					} else if (Markers[i].Static_ObjectID != 0) {
						// A nonzero static ID is written instead of the object. The reader maps an
						// unregistered ID to null.
						bw.Write(-2);
						bw.Write(Markers[i].Static_ObjectID);
					} else {
						// HashID identifies the object within this writer. Its body follows only
						// the first time the hash is seen, and later occurrences are the bare
						// hash.
						int hash = Markers[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash)) {
							bw.AddToSaveObject(hash);
							// The nested body is written in the compact form, and the reader reads
							// nested bodies with DeserializeBin.
							Markers[i].SerializeBin(bw);
						}
					}
				}
			}
			
			// ID - long
			bw.Write(ID);
			
			// Name - long
			bw.Write(Name_TagID);
			
			// Description - long
			bw.Write(Description_TagID);
			
			// NPC - QuestOriginator
			if (NPC == null) {
				bw.Write(-1);
			} else if (NPC.Static_ObjectID != 0) {
				bw.Write(-2);
				bw.Write(NPC.Static_ObjectID);
			} else {
				// NPC uses the same null, static and hash encoding as a marker entry.
				int hash = NPC.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash)) {
					bw.AddToSaveObject(hash);
					NPC.SerializeBin(bw);
				}
			}
		}

		public override void SerializeToBinFileVersionSafe(string fileName) {
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public override void SerializeToBinFileVersionSafeZip(string fileName) {
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		public override byte[] SerializeBinVersionSafe() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public override byte[] SerializeBinVersionSafeZip() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
			return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Layout: the type name, an Int32, and then five field records. Each record holds two hash
		/// strings, an Int32 end offset and the value.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw) {
			int markerPosition = 0;
			bw.Write("NPCLine");
			// Object Version
			bw.Write(5);

			
			// The long-derived hash is written first and the name-derived hash second.
			// DeserializeFieldVersionSafe reads them back in that order as hashName and name.
			bw.Write(Utils.GetHash(2245054295118694655L, 655611949744305671L));
			bw.Write(Utils.GetHash("Markers", "List<StoryMarker>"));
			// Placeholder for the end offset. It is overwritten once the value's length is known.
			markerPosition = bw.Position;
			bw.Write(markerPosition);
			// {					
			if (Markers == null) {
				bw.Write(-1);
			} else {
				bw.Write(Markers.Count);
				for (int i = 0; i < Markers.Count; i++) {
					if (Markers[i] == null) {
						bw.Write(-1);
					} else if (Markers[i].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write(Markers[i].Static_ObjectID);
					} else {
						int hash = Markers[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash)) {
							bw.AddToSaveObject(hash);
                            Markers[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// }
						
			int newPosition = bw.Position;
			// Seek back, store where the next record starts, then return to the end. For example,
			// with the placeholder at offset 100 and an 8-byte ID after it, the stored value is
			// 100 + 4 + 8 = 112.
			bw.Position = markerPosition;
			bw.Write(newPosition);
			bw.Position = newPosition;
			
			bw.Write(Utils.GetHash(3854986338613201393L, 8L));
			bw.Write(Utils.GetHash("ID", "long"));
			markerPosition = bw.Position;
			bw.Write(markerPosition);
			// {
			bw.Write(ID);
			// }
						
			newPosition = bw.Position;
			bw.Position = markerPosition;
			bw.Write(newPosition);
			bw.Position = newPosition;
			
			bw.Write(Utils.GetHash(8034326776488789977L, 8L));
			bw.Write(Utils.GetHash("Name", "long"));
			markerPosition = bw.Position;
			bw.Write(markerPosition);
			// {
			bw.Write(Name_TagID);
			// }
						
			newPosition = bw.Position;
			bw.Position = markerPosition;
			bw.Write(newPosition);
			bw.Position = newPosition;
			
			bw.Write(Utils.GetHash(1699941084605888104L, 8L));
			bw.Write(Utils.GetHash("Description", "long"));
			markerPosition = bw.Position;
			bw.Write(markerPosition);
			// {
			bw.Write(Description_TagID);
			// }
						
			newPosition = bw.Position;
			bw.Position = markerPosition;
			bw.Write(newPosition);
			bw.Position = newPosition;
			
			bw.Write(Utils.GetHash(9030341021262868584L, 2771459776993976383L));
			bw.Write(Utils.GetHash("NPC", "QuestOriginator"));
			markerPosition = bw.Position;
			bw.Write(markerPosition);
			// {					
			if (NPC == null) {
				bw.Write(-1);
			} else if (NPC.Static_ObjectID != 0) {
				bw.Write(-2);
				bw.Write(NPC.Static_ObjectID);
			} else {
				int hash = NPC.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash)) {
					bw.AddToSaveObject(hash);
                    NPC.SerializeBinVersionSafe(bw);
				}
			}
			// }
						
			newPosition = bw.Position;
			bw.Position = markerPosition;
			bw.Write(newPosition);
			bw.Position = newPosition;
			
		}
			
		/// <summary>
		/// Does nothing when the file is missing. The Zip form decompresses the bytes before
		/// reading.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName) {
			if (File.Exists(fileName)) {
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		public override void DeserializeFromBinFileZip(string fileName) {
			if (File.Exists(fileName)) {
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// Reads the compact form that SerializeBin(GBufferWriter) writes, skipping the type name
		/// string it writes first.
		/// </summary>
		public override void DeserializeBin(byte[] data) {
			using (GBufferReader br = new GBufferReader(data)) {
                // Skips the type name, which the compact reader does not check, before reading the
                // fields.
                br.ReadString();
                DeserializeBin(br);
            }
		}

		public override void DeserializeBinZip(byte[] data) {
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) {
                br.ReadString();
                DeserializeBin(br);
            }
		}

		/// <summary>
		/// Reads the fields in the order SerializeBin writes them. A mismatch in any field's size
		/// shifts every field after it.
		/// </summary>
		public override void DeserializeBin(GBufferReader br) {
			int objHash = 0;
			int objCount = 0;
			
			{ // Markers - List<StoryMarker>
			objCount = br.ReadInt32();
			if (objCount == -1) {
				Markers = null;
			} else { 
				Markers = new List<StoryMarker>();
				for (int i = 0; i < objCount; i++) {
					objHash = br.ReadInt32();
					if (objHash == -1) {
						Markers.Add(null);
					} else if (objHash == -2) {
						long static_ObjectID = br.ReadInt64();
						if (static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID)) {
							Markers.Add((StoryMarker) ClassCreator.StaticObjects[static_ObjectID]);
						} else {
							Markers.Add(null);
						}
					} else if (br.ContainReadObject(objHash)) {
						Markers.Add((StoryMarker) br.GetReadObject(objHash));
					} else {
						// A first occurrence begins with a type name. ClassCreator.Create builds
						// the instance, and a name that is not a StoryMarker adds a null entry
						// without reading a body.
						StoryMarker newObj = ClassCreator.Create(br.ReadString()) as StoryMarker;
						if (newObj != null) {
							// Registered before its body is read, so nested references back to
							// this hash resolve to this instance.
							br.AddToReadObject(objHash, newObj);
							newObj.DeserializeBin(br);
						}
						Markers.Add(newObj);
					}
				}
			}
			}
			
			{ // ID - long
				ID = br.ReadInt64();
			}
			
			{ // Name - long
				Name_TagID = br.ReadInt64();
			}
			
			{ // Description - long
				Description_TagID = br.ReadInt64();
			}
			
			{ // NPC - QuestOriginator
			objHash = br.ReadInt32();
			if (objHash == -1) {
				NPC = null;
			} else if (objHash == -2) {
				long static_ObjectID = br.ReadInt64();
				if (static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID)) {
					NPC = (QuestOriginator) ClassCreator.StaticObjects[static_ObjectID];
				} else {
					NPC = null;
				}
			} else if (br.ContainReadObject(objHash)) {
				NPC = (QuestOriginator) br.GetReadObject(objHash);
			} else {
				NPC = ClassCreator.Create(br.ReadString()) as QuestOriginator;
				if (NPC != null) {
					br.AddToReadObject(objHash, NPC);
					NPC.DeserializeBin(br);
				}
			}
			}
		}

		/// <summary>
		/// Skips the type name, then fills a newly constructed NPCLine, which raises
		/// OnObjectCreated.
		/// </summary>
		public static NPCLine DeserializeObject(byte[] data) {
			using (GBufferReader br = new GBufferReader(data)) {
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		public static NPCLine DeserializeObject(GBufferReader br) {
			NPCLine obj = new NPCLine();
			obj.DeserializeBin(br);
			return obj;
		}
		
		/// <summary>
		/// Returns false when reading throws. Fields read before the failure stay set, and the
		/// exception message goes to LogicEngine.Error.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br) {
			bool result = true;
			try {
				// The writer puts this Int32 directly after the type name, and it sets how many
				// field records are read.
				int fieldCount = br.ReadInt32();

				for (int i = 0; i < fieldCount; i++) {
					DeserializeFieldVersionSafe(br);
				}
			} catch (System.Exception e) {
				// The remaining field records are not read once any read fails.
				result = false;
				LogicEngine.Error.AddError(e.Message, "");
			}
			return result;
		}

		/// <summary>
		/// Reads one record header: the long-derived hash, the name-derived hash, and the offset
		/// where the next record begins.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br){
			string hashName = br.ReadString();
			string name = br.ReadString();
			int nextPosition = br.ReadInt32();
			
			// A known hash runs its handler, which leaves the reader at the end of the value and
			// so at the next record.
			if (ReadField.ContainsKey(hashName)) {
				ReadField[hashName](br, this);
				return;
			}
			LogicEngine.Error.AddError("DeserializeBinVersionSafe: HashID NPCLine." + name + " not found. Try load by hashName...", "");
			// Falls back to the name-derived hash, which is also a key in ReadField.
			if (ReadField.ContainsKey(name)) {
				ReadField[name](br, this);
			} else {
				LogicEngine.Error.AddError("DeserializeBinVersionSafe: HashName NPCLine." + name + " not found. Goto next field.", "");
				// An unknown field is skipped by jumping to its stored end offset, and the next
				// record is read from there.
				br.Position = nextPosition;
			}
		}
		
		public override void DeserializeFromBinFileVersionSafeZip(string fileName) {
			if (File.Exists(fileName)) {
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		public override void DeserializeFromBinFileVersionSafe(string fileName) {
			if (File.Exists(fileName)) {
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}

		/// <summary>
		/// Skips the type name, then reads the field records. The Zip form decompresses first.
		/// </summary>
		public override void DeserializeBinVersionSafe(byte[] data) {
			using (GBufferReader br = new GBufferReader(data)) {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
		}

		public override void DeserializeBinVersionSafeZip(byte[] data) {
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
		}

		public static NPCLine DeserializeObjectVersionSafe(byte[] data) {
			using (GBufferReader br = new GBufferReader(data)) {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
		}

		public static NPCLine DeserializeObjectVersionSafe(GBufferReader br) {
			NPCLine obj = new NPCLine();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		
        // Calc MaxProgress Bar
        public override void CalcMaxSize(ProgressCalc pc) {
			// Adds the number of items Save will write, plus one at the start and one at the end.
			// For a list holding a null entry and a static marker the list adds 5: open, count,
			// two entries, close.
			pc.MaxValue++;
			 { // Markers - 
				if (Markers != null) {
					pc.IncMax(1);
					pc.IncMax(1);
					for (int i = 0; i < Markers.Count; i++) {
						if (Markers[i] != null) {
							// A static marker is written as a single line, so it adds one. An
							// unseen marker counts its own contents, and a repeat counts as one
							// reference line.
							if (Markers[i].StoryMarker_ObjectID != 0) {
								pc.IncMax(1);
							} else if (!pc.ObjSet.Contains(Markers[i].GetHashCode())) {
								pc.ObjSet.Add(Markers[i].GetHashCode());
								Markers[i].CalcMaxSize(pc);
							} else {
								pc.IncMax(1);	
							}
						} else {
							pc.IncMax(1);
						}
					}
					pc.IncMax(1);
				}
			}
			 { // ID - long
				// Scalars count only when nonzero, matching Save, which skips zero values.
				if (ID != 0) {
					pc.IncMax(1);
				}
			}
			 { // Name - long
				if (Name_TagID != 0) {
					pc.IncMax(1);
				}
			}
			 { // Description - long
				if (Description_TagID != 0) {
					pc.IncMax(1);
				}
			}
			 { // NPC - 
				if (NPC != null) {
					// Mirrors Save's three NPC cases: a static ID line, a full nested object, or a
					// hash reference line.
					if (NPC.QuestOriginator_ObjectID != 0) {
						pc.IncMax(1);
					} else if (!pc.ObjSet.Contains(NPC.GetHashCode())) {
						pc.ObjSet.Add(NPC.GetHashCode());
						NPC.CalcMaxSize(pc);
					} else {
						pc.IncMax(1);	
					}
				}
			}
			pc.MaxValue++;
		}

		/// <summary>
		/// Sizes the progress first when a calculator is given, builds all items in memory, and
		/// then writes the file in one call.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null) {
			if (prg != null) {
				CalcMaxSize(prg);
			}
			byte[] result = null;
			using (FileStringSaver fs = new FileStringSaver(prg)) {
				// The object's uint hash code becomes its reference hash for this save.
				Save(fs, "NPCLine", "38523733B602ED2E", ((uint) GetHashCode()).ToString());
				result = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, result);
		}

		/// <summary>
		/// Same content as Save, but the saver is built from the file name instead of returning a
		/// byte array.
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null) {
			if (prg != null) {
				CalcMaxSize(prg);
			}
			using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
				Save(fs, "NPCLine", "38523733B602ED2E", ((uint) GetHashCode()).ToString());
			}																				
		}

		
		/// <summary>
		/// Writes an opening item, the fields that are set, and a closing 'E' item carrying objID.
		/// An empty objID writes a header without class or field IDs, which is how nested markers
		/// are written.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
			if (objID != "") {
				fs.Write(new FSItem('O') {Name =  objName, FieldType="Class", ClassID="38523733B602ED2E", FieldID=objID, KeyValue = key, Hash = objHash});
			} else {
				fs.Write(new FSItem('O') {Name =  objName, KeyValue = key, Hash = objHash});
			}
			
			if (Markers != null) { // Markers
				fs.Write(new FSItem('O') {Name = "Markers", FieldID="1F2808FC9203C8FF", ListType="List", FieldType="Class", ClassID="091933983F02B607", Hash = ((uint) Markers.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') {Name = "Count", FieldType="Int", Value = Markers.Count.ToString()});
				for (int i = 0; i < Markers.Count; i++) {
					if (Markers[i] != null) {
						if (Markers[i].StoryMarker_ObjectID != 0) {
							// A static marker becomes a 'P' line carrying only its static ID.
							fs.Write(new FSItem('P') {Name = "Markers[" + i + "]", StaticID = Markers[i].StoryMarker_ObjectID.ToString()});
						} else if (!fs.ObjSet.Contains(Markers[i].GetHashCode())) {
							// Added to ObjSet before recursing, so a cycle back to this marker
							// writes a hash line instead of recursing again.
							fs.ObjSet.Add(Markers[i].GetHashCode());
							// The nested marker writes its own opening 'O' item, and Load treats
							// any non-'P' entry as the start of a nested object.
							Markers[i].Save(fs, "Markers[" + i + "]", "", ((uint) Markers[i].GetHashCode()).ToString());
						} else {
							// A repeat gets a 'P' line with only the hash, which Load resolves
							// through its object table.
							fs.Write(new FSItem('P') {Name = "Markers[" + i + "]", Hash = ((uint) Markers[i].GetHashCode()).ToString()});
						}
					} else {
						// A null entry is a 'P' line with the value "null" and no ID or hash,
						// which Load reads back as null.
						fs.Write(new FSItem('P') {Name = "Markers[" + i + "]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') {Name = "Markers", FieldID="1F2808FC9203C8FF"});
			}
			if (ID != 0) { // ID
				fs.Write(new FSItem('P') {Name = "ID", FieldType="Long", FieldID="357FA9A67F0609F1", Value = ID.ToString()});
			}
			if (Name_TagID != 0) { // Name
				fs.Write(new FSItem('P') {Name = "Name", FieldType="Long", FieldID="6F7FA9A2B20607D9", Value = Name_TagID.ToString()});
			}
			if (Description_TagID != 0) { // Description
				fs.Write(new FSItem('P') {Name = "Description", FieldType="Long", FieldID="17976768E706B668", Value = Description_TagID.ToString()});
			}
			if (NPC != null) { // NPC
				if (NPC.QuestOriginator_ObjectID != 0) {
					fs.Write(new FSItem('P') {Name = "NPC", ClassID="267633FBBD02603F", FieldType="Class", FieldID="7D5237506502F068", StaticID = NPC.QuestOriginator_ObjectID.ToString()});
				} else if (!fs.ObjSet.Contains(NPC.GetHashCode())) {
					fs.ObjSet.Add(NPC.GetHashCode());
					NPC.Save(fs, "NPC", "7D5237506502F068", ((uint) NPC.GetHashCode()).ToString());
				} else {
					fs.Write(new FSItem('P') {Name = "NPC", Hash = ((uint) NPC.GetHashCode()).ToString(), ClassID="267633FBBD02603F", FieldType="Class", FieldID="7D5237506502F068"});
				}
			}
			
			// The closing item is what ends the matching Load loop for this object.
			fs.Write(new FSItem('E') {Name = objName, FieldID=objID});
		}


		/// <summary>
		/// Does nothing when the file is missing.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null) {
			if (File.Exists(fileName)) {
				using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg)) { 
					Load(fs);
				}
			}
		}
		
		public override void LoadStr(string fileName, ProgressCalc prg = null) {
			if (File.Exists(fileName)) {
				using(FileStringLoader fs = new FileStringLoader(fileName, prg)) {
					Load(fs);
				}
			}
		}
		
		/// <summary>
		/// Reads items until an 'E' item, which closes this object, or the end of the file. The
		/// object's own opening item matches no case and is skipped.
		/// </summary>
		public override void Load(FileStringLoader sr) {
			while (!sr.EndFile) {
				FSItem line = sr.Read();
				if (line.Mode == 'E') {
					return;
				}
				// Fields are recognised by the fixed FieldIDs that Save writes, not by name.
				switch (line.FieldID) {
				case "1F2808FC9203C8FF":
					// The header has to match the list, class and ClassID that Save writes.
					// Otherwise the whole block is skipped up to its closing item.
					if (line.ListType == "List" && line.FieldType == "Class" && line.ClassID == "091933983F02B607") {
						line = sr.Read();
						int arrCount_Markers;
						int.TryParse(line.Value, out arrCount_Markers);
						// The list is presized with nulls, so entries that are cut short or
						// unresolved stay null.
						Markers = new List<StoryMarker>(new StoryMarker[arrCount_Markers]);
						for (int i = 0; i < arrCount_Markers; i++) {
							line = sr.Read();
							// An early close means fewer entries than the count, and the rest stay
							// null.
							if (line.Mode == 'E' && line.FieldID == "1F2808FC9203C8FF") {
								break;
							}
							long line_StaticID = 0;
							uint line_Hash = 0;
							StoryMarker newValue = null;
							// An unparsable or "0" StaticID leaves line_StaticID at 0, and the
							// code falls through to the hash lookup.
							if (!String.IsNullOrEmpty(line.StaticID) && line.StaticID != "0") {
								long.TryParse(line.StaticID, out line_StaticID);
							}
							if (line_StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(line_StaticID)) {
								newValue = (StoryMarker) ClassCreator.StaticObjects[line_StaticID];
							} else {
								if (!String.IsNullOrEmpty(line.Hash) && line.Hash != "0") {
									uint.TryParse(line.Hash, out line_Hash);
								}
								// A hash that was already loaded reuses that instance. A 'P' line
								// with an unknown hash or the value "null" leaves the entry null.
								if (line_Hash != 0 && sr.Exists(line_Hash)) {
									newValue = (StoryMarker) sr.Objects[line_Hash];
								} else if (line.Mode != 'P') {
									newValue =  new StoryMarker();
									if (line_Hash != 0) {
										sr.Objects[line_Hash] = newValue;
									}
									newValue.Load(sr);
								}
							}
							Markers[i] = newValue;
						}
					}
					// Only reached without reading the close when the loop broke on it early.
					// Otherwise the loop below skips ahead to and consumes the list's 'E' item.
					if (line.Mode == 'E' && line.FieldID == "1F2808FC9203C8FF") {
						continue;
					}
					while (true) {
						line = sr.Read();
						if (line.Mode == 'E' && line.FieldID == "1F2808FC9203C8FF") {
							break;
						}
						if (sr.EndFile) {
							break;
						}
					}
					continue;
				case "357FA9A67F0609F1":
					// A matching 'P' line sets the value. Any other shape is skipped up to the
					// field's closing item or the end of the file.
					if (line.FieldType == "Long") {
						ID = line.AsLong();
						continue;
					}
					while (true) {
						line = sr.Read();
						if (line.Mode == 'E' && line.FieldID == "357FA9A67F0609F1") {
							break;
						}
						if (sr.EndFile) {
							break;
						}
					}
					continue;
				case "6F7FA9A2B20607D9":
					if (line.FieldType == "Long") {
						Name_TagID = line.AsLong();
						continue;
					}
					while (true) {
						line = sr.Read();
						if (line.Mode == 'E' && line.FieldID == "6F7FA9A2B20607D9") {
							break;
						}
						if (sr.EndFile) {
							break;
						}
					}
					continue;
				case "17976768E706B668":
					if (line.FieldType == "Long") {
						Description_TagID = line.AsLong();
						continue;
					}
					while (true) {
						line = sr.Read();
						if (line.Mode == 'E' && line.FieldID == "17976768E706B668") {
							break;
						}
						if (sr.EndFile) {
							break;
						}
					}
					continue;
				case "7D5237506502F068":
					// NPC arrives as a static 'P' line, a hash 'P' line, or a nested 'O' object,
					// and is resolved the same way as a marker entry.
					if (line.FieldType == "Class" && line.ClassID == "267633FBBD02603F") {
						if (line.Mode == 'E' && line.FieldID == "7D5237506502F068") {
							continue;
						}
						{
							long line_StaticID = 0;
							uint line_Hash = 0;
							QuestOriginator newValue = null;
							if (!String.IsNullOrEmpty(line.StaticID) && line.StaticID != "0") {
								long.TryParse(line.StaticID, out line_StaticID);
							}
							if (line_StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(line_StaticID)) {
								newValue = (QuestOriginator) ClassCreator.StaticObjects[line_StaticID];
							} else {
								if (!String.IsNullOrEmpty(line.Hash) && line.Hash != "0") {
									uint.TryParse(line.Hash, out line_Hash);
								}
								if (line_Hash != 0 && sr.Exists(line_Hash)) {
									newValue = (QuestOriginator) sr.Objects[line_Hash];
								} else if (line.Mode != 'P') {
									newValue =  new QuestOriginator();
									if (line_Hash != 0) {
										sr.Objects[line_Hash] = newValue;
									}
									newValue.Load(sr);
								}
							}
							NPC = newValue;
						}
					} else if (line.Mode != 'E' || line.FieldID != "7D5237506502F068") {
						while (true) {
							line = sr.Read();
							if (line.Mode == 'E' && line.FieldID == "7D5237506502F068") {
								break;
							}
							if (sr.EndFile) {
								break;
							}
						}
					}
					continue;
				// Lines with unknown FieldIDs are ignored one at a time.
				default:
					continue;
				}
			}
		}
		
		// ReadItem
		public override void LoadMod(string data) {
			// Parses the text and applies only the child named after this type. An empty or
			// missing child changes nothing.
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					ReadItem ri = sr.RootObject.ReadObject(typeof(NPCLine).Name);
					try {
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0) {
							LoadMod(ri);
						}
					} catch (Exception e) {
						throw e;
					} finally {
						// The parsed tree is freed whether or not applying the mod throws.
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Patches this line in place. Markers entries are matched by nonzero StaticObjectID, and
		/// entries without one are ignored. ID, Name and Description are overwritten only when
		/// their keys are present.
		/// </summary>
		public override void LoadMod(ReadItem sr) {
			if (sr == null) {
				return;
			}
			long objectID = 0;
			#region BaseStoryLine Start Reading
			ReadItem readClass_Markers = null;
			ReadItem readClass_NPC = null;
			
			readClass_Markers = sr.ReadObject("Markers");
			if (readClass_Markers != null) {
				foreach(KeyValuePair<string, ReadItem> pair in readClass_Markers.Fields) {
					#region #Markers#
					long line_StaticObjectID = 0;
					if (pair.Value.Exists("StaticObjectID")) {
						line_StaticObjectID = pair.Value.ReadInt64("StaticObjectID");
					}
					// A matching marker already in the list is patched in place.
					if (line_StaticObjectID != 0) {
						//StaticObject
						StoryMarker result = null;
						foreach(StoryMarker p in Markers) {
							if (p.Static_ObjectID == line_StaticObjectID) {
								result = p;
								break;
							}
						}
						if (result != null) {
							result.LoadMod(pair.Value);
						} else if (sr.Exists("Markers")) {
							result = new StoryMarker();
							result.LoadMod(pair.Value);
							Markers.Add(result);
							if (pair.Value.Exists("StaticObjectID")) {
								result.StoryMarker_ObjectID = pair.Value.ReadInt64("StaticObjectID");
								#region Init StaticObjects
								ClassCreator.StaticObjects[result.StoryMarker_ObjectID] = result;
								ClassCreator.AllStaticObjects[result.StoryMarker_ObjectID] = result;
								#endregion
							}
						}
					}
					#endregion
				}
			}
			#endregion
			
			#region ID - long
			// Absent keys keep their current values, so a mod can change single fields.
			if (sr.Exists("ID")) {
				ID = sr.ReadInt64("ID");
			}
			
			#endregion

			#region Name - long
			if (sr.Exists("Name")) {
				Name_TagID = sr.ReadInt64("Name");
			}
			
			#endregion

			#region Description - long
			if (sr.Exists("Description")) {
				Description_TagID = sr.ReadInt64("Description");
			}
			
			#endregion

			#region NPC - QuestOriginator
			if (sr.Exists("NPC")) {
				readClass_NPC = sr.ReadObject("NPC");
				if (readClass_NPC != null) {
					
					// ValueID swaps in a registered static object and leaves NPC unchanged if the
					// ID is unknown. Without ValueID the sub-item patches the current NPC.
					if (readClass_NPC.Exists("ValueID")) {
						objectID = readClass_NPC.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) {
							NPC = (QuestOriginator) ClassCreator.AllStaticObjects[objectID];
						}
					} else {
						// The NPC sub-item is applied to the current speaker, when set.
						if (NPC != null) {
							NPC.LoadMod(readClass_NPC);
						}
					}
				}
			}			
			#endregion
		}

		//ReadItem
		public override void InitMod(string data) {
			// Same wrapping as LoadMod(string), but dispatches to InitMod.
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					ReadItem ri = sr.RootObject.ReadObject(typeof(NPCLine).Name);
					try {
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0) {
							InitMod(ri);
						}
					} catch (Exception e) {
						throw e;
					} finally {
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// A narrower pass than LoadMod. It only patches markers already in the list and replaces
		/// NPC through ValueID. It never adds markers or touches ID, Name or Description.
		/// </summary>
		public override void InitMod(ReadItem sr) {
			if (sr == null) {
				return;
			}
			long objectID = 0;
			#region BaseStoryLine Start Reading
			ReadItem readClass_Markers = null;
			ReadItem readClass_NPC = null;
			
			readClass_Markers = sr.ReadObject("Markers");
			if (readClass_Markers != null) {
				foreach(KeyValuePair<string, ReadItem> pair in readClass_Markers.Fields) {
					#region #Markers#
					long line_StaticObjectID = 0;
					if (pair.Value.Exists("StaticObjectID")) {
						line_StaticObjectID = pair.Value.ReadInt64("StaticObjectID");
					}
					if (line_StaticObjectID != 0) {
						//StaticObject
						StoryMarker result = null;
						foreach(StoryMarker p in Markers) {
							if (p.Static_ObjectID == line_StaticObjectID) {
								result = p;
								break;
							}
						}
						// Unmatched static IDs are ignored here, where LoadMod would add a new
						// marker.
						if (result != null) {
							result.InitMod(pair.Value);
						}
					}
					#endregion
				}
			}
			#endregion

			#region NPC - QuestOriginator
			if (sr.Exists("NPC")) {
				readClass_NPC = sr.ReadObject("NPC");
				if (readClass_NPC != null) {
					// Without ValueID nothing happens to NPC in this pass.
					if (readClass_NPC.Exists("ValueID")) {
						objectID = readClass_NPC.ReadInt64("ValueID");
						if (objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) {
							NPC = (QuestOriginator) ClassCreator.AllStaticObjects[objectID];
						}
					}
				}
			}			
			#endregion
		}
		
		/// <summary>
		/// An empty tag name defaults to the type name. That same tag is what the static
		/// Deserialize looks up.
		/// </summary>
		public override string Serialize(string tag_name) {
			if (tag_name == "") {
				tag_name = typeof(NPCLine).Name;
			}
			using (GStringWriter sw = new GStringWriter()) {
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		
		public override void Serialize(GStringWriter sw, string tag_name) {
			if (tag_name == "") {
				tag_name = typeof(NPCLine).Name;
			}
			if (sw == null) {
				sw = new GStringWriter();
			}
			
			sw.WriteObject(tag_name);
			// Deserialize only fills the object when this ClassID matches.
			sw.WriteField("ClassID", 4058366909450743086L);
			
			if (Markers != null) { // Markers
				sw.WriteObject("Markers");
				sw.WriteField("Count", Markers.Count);
				for (int i = 0; i < Markers.Count; i++) {
					// Null entries write nothing, so Deserialize leaves their presized slots null.
					if (Markers[i] != null) {
						if (Markers[i].StoryMarker_ObjectID != 0) {
							sw.WriteField("Markers[" + i + "].ObjectID", Markers[i].StoryMarker_ObjectID);
						} else {
							// The hash is always written. The nested object follows only the first
							// time, so repeats resolve through the reader's object table.
							sw.WriteField("Markers[" + i + "].Hash", Markers[i].GetHashCode());
							if (!sw.ObjSet.Contains(Markers[i].GetHashCode())) {
								Markers[i].Serialize(sw, "Markers[" + i + "]");
								// Added only after recursing, so a cycle back to this marker would
								// serialize it again.
								sw.ObjSet.Add(Markers[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Markers");
			}
			// Scalars are always written, even when zero, unlike Save.
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			if (NPC != null) { // NPC
				if (NPC.QuestOriginator_ObjectID != 0) {
					sw.WriteField("NPC.ObjectID", NPC.QuestOriginator_ObjectID);
				} else {
					sw.WriteField("NPC.Hash", NPC.GetHashCode());
					if (!sw.ObjSet.Contains(NPC.GetHashCode())) {
						NPC.Serialize(sw, "NPC");
						sw.ObjSet.Add(NPC.GetHashCode());
					}
				}
			}
			
			sw.WriteEndObject(tag_name);
		}
		
		/// <summary>
		/// Returns null when the tag is missing or empty. A ClassID mismatch still returns a new
		/// NPCLine, but with its fields left unread.
		/// </summary>
		public static NPCLine Deserialize(string data, string tag_name, bool isStatic = false) {
			if (tag_name == "") {
				tag_name = typeof(NPCLine).Name;
			}
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					ReadItem ri = sr.RootObject.ReadObject(tag_name);
					try {
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0) {
							NPCLine obj =  new NPCLine();
							if (ri.ReadInt64("ClassID") == 4058366909450743086L) {
								obj.Deserialize(ri, isStatic);
							}
							return obj;
						}
					} catch (Exception e) {
						throw e;
					} finally {
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Resets Markers to an empty list and NPC to null first, so anything missing from the
		/// input ends up empty rather than keeping old values.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false) {
			Markers =  new List<StoryMarker>();
			NPC = null;
			if (sr != null) {
				int hashID = 0;
				long objectID = 0;
				ReadItem tempReadItem = null;
				
				// The static ID is taken only when isStatic is set. The object is registered in
				// AllStaticObjects unless that ID is already there, and an existing entry is not
				// replaced.
				if (sr.Exists("StaticObjectID") && isStatic) {
					NPCLine_ObjectID = sr.ReadInt64("StaticObjectID");
					if (NPCLine_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(NPCLine_ObjectID)) {
						ClassCreator.AllStaticObjects[NPCLine_ObjectID] = this;
					}
				}
				
				{ // Markers - List<StoryMarker>
				ReadItem Markers_object = sr.ReadObject("Markers");
				if (Markers_object != null) {
					int Markers_object_count = Markers_object.ReadInt32("Count");
					// Presized with nulls, one per written Count. Entries with no keys, which is
					// how null entries were written, stay null.
					Markers =  new List<StoryMarker>(new StoryMarker[Markers_object_count]);
					for (int i = 0; i < Markers_object_count; i++) {
						#region Markers
						// A static reference resolves through StaticObjects. An unregistered ID
						// leaves the entry null.
						if (Markers_object.Exists("Markers[" + i + "].ObjectID")) {
							objectID = Markers_object.ReadInt64("Markers[" + i + "].ObjectID");
							if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) {
								Markers[i] = (StoryMarker)ClassCreator.StaticObjects[objectID];
							}
						} else if (Markers_object.Exists("Markers[" + i + "]") || Markers_object.Exists("Markers[" + i + "].Hash")) {
							hashID = Markers_object.ReadInt32("Markers[" + i + "].Hash");
							// A nonzero hash already seen by this reader reuses that instance.
							// Otherwise a new StoryMarker is read from the nested item.
							if (hashID != 0 && Markers_object.StringReader.Exists(hashID)) {
								Markers[i] = (StoryMarker) Markers_object.StringReader.Objects[hashID];
							} else { //new Class
							    Markers[i] = new StoryMarker();
							    tempReadItem = Markers_object.ReadObject("Markers[" + i + "]");
							    Markers[i].Deserialize(tempReadItem, isStatic);
								// Registered only when the hash is nonzero, so later references in
								// the same text can reuse it.
								if (hashID != 0) {
								Markers_object.StringReader.Objects[hashID] = Markers[i];
								}
							}
						}
						#endregion
					}
				}
				}
				
				{ // ID - long
				// Read without an Exists check, unlike the NPC and Markers fields.
				ID = sr.ReadInt64("ID");
				}
				
				{ // Name - long
				Name_TagID = sr.ReadInt64("Name");
				}
				
				{ // Description - long
				Description_TagID = sr.ReadInt64("Description");
				}
				
				{ // NPC - QuestOriginator
				// NPC is resolved the same way as a marker entry: static ID first, then the hash
				// table, then a nested object.
				if (sr.Exists("NPC.ObjectID")) {
					objectID = sr.ReadInt64("NPC.ObjectID");
					if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) {
						NPC = (QuestOriginator)ClassCreator.StaticObjects[objectID];
					}
				} else if (sr.Exists("NPC") || sr.Exists("NPC.Hash")) {
						hashID = sr.ReadInt32("NPC.Hash");
						if (hashID != 0 && sr.StringReader.Exists(hashID)) {
							NPC = (QuestOriginator) sr.StringReader.Objects[hashID];
						} else { //new Class
						    NPC = new QuestOriginator();
						    tempReadItem = sr.ReadObject("NPC");
						    NPC.Deserialize(tempReadItem, isStatic);
							if (hashID != 0) {
							sr.StringReader.Objects[hashID] = NPC;
							}
						}
					}
				}
			}
		}
	}
}
