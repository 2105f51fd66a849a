/*
 * Copies and persists a MarkerSystem, whose state is a list of story markers and a list of timer
 * markers, in several formats: a pack of dictionaries, a plain binary stream, a version-tolerant
 * binary stream with keyed, length-marked fields, an item-per-line file, mod patches matched by
 * static object ID, and a tagged text form. In the binary, item and text formats, nulls keep their
 * list position and elements with a nonzero object ID are stored as that ID and resolved through
 * ClassCreator.StaticObjects. Any other element is written in full once and then referenced by an
 * identity kept per write or read pass, so shared instances stay shared.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine {
	public partial class MarkerSystem:IPackable, IClonable {
		/// <summary>
		/// Invoked by the parameterless constructor with each new instance, including those built
		/// by UnPack and the Deserialize helpers; the copy constructor does not invoke it.
		/// </summary>
		public static Action<MarkerSystem> OnObjectCreated;
		/// <summary>
		/// Pack_Num and Pack_ID record this object's entry in the most recent Pack pass: Pack_ID
		/// holds that pass's ID and Pack_Num the number Global.AddItem returned, so a second visit
		/// in the same pass returns a reference instead of packing again.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;
		public MarkerSystem PrototypeObject;
		/// <summary>
		/// Static object ID returned by Static_ObjectID; Deserialize sets it from StaticObjectID
		/// when isStatic is true. Zero means not static, which makes Pack write the object in full.
		/// </summary>
		public long MarkerSystem_ObjectID;
		#region Read Field File При загрузки типа из GBufferReader
		private delegate void DReadMarkerSystemField(GBufferReader br, MarkerSystem obj);
		/// <summary>
		/// Version-safe field readers keyed by field key strings. Each reader is registered twice:
		/// under the hash of the numeric pair, which SerializeBinVersionSafe writes first as the
		/// field ID, and under the hash of the field name and type, written second, so
		/// DeserializeFieldVersionSafe can fall back to the name when the ID is unknown.
		/// </summary>
		private static Dictionary<string, DReadMarkerSystemField> ReadField = new Dictionary<string, DReadMarkerSystemField>();
		static MarkerSystem() {
			// Reads the Markers list: a count of -1 means a null list; each element then starts
			// with a tag: -1 is null, -2 is followed by an Int64 static ID (zero or unregistered
			// IDs become null), a tag already seen in this read reuses that instance, and any
			// other tag is followed by a type name for ClassCreator.Create and the element's
			// version-safe body.
			ReadField[Utils.GetHash("Markers", "List<StoryMarker>")] = ReadField[Utils.GetHash(6366746357822329968L, 655611949744305671L)] = delegate(GBufferReader br, MarkerSystem obj) { 
					int readHash_0 = 0;
					int count_0 = 0;
					count_0 = br.ReadInt32();
					if(count_0==-1) {
						obj.Markers = null;
					} else {
						obj.Markers = new List<StoryMarker>();
						for(int i =0; i< count_0; i++) {
							readHash_0 = br.ReadInt32();
							if(readHash_0 == -1) {
								obj.Markers.Add(null);
							} else if(readHash_0 == -2) {
								long staticObjectId = br.ReadInt64();
								if(staticObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectId)) {
									obj.Markers.Add((StoryMarker)ClassCreator.StaticObjects[staticObjectId]);
								} else {
									obj.Markers.Add(null);
								}
							} else if(br.ContainReadObject(readHash_0)) {
								obj.Markers.Add((StoryMarker)br.GetReadObject(readHash_0));
							} else {
								StoryMarker item_0 = ClassCreator.Create(br.ReadString()) as StoryMarker;
								if(item_0 != null) {
									// Registered before its body is read so that references back
									// to this element from inside the body resolve to the same
									// instance.
									br.AddToReadObject(readHash_0, item_0);
									item_0.DeserializeBinVersionSafe(br);
								}
								obj.Markers.Add(item_0);
							}
						}
					}
				}; 


			// Same layout and rules as the Markers reader, applied to TimerMarkers.
			ReadField[Utils.GetHash("TimerMarkers", "List<TimerMarker>")] = ReadField[Utils.GetHash(8817126082781325460L, 5339356205917847011L)] = delegate(GBufferReader br, MarkerSystem obj) { 
					int readHash_0 = 0;
					int count_0 = 0;
					count_0 = br.ReadInt32();
					if(count_0==-1) {
						obj.TimerMarkers = null;
					} else {
						obj.TimerMarkers = new List<TimerMarker>();
						for(int i =0; i< count_0; i++) {
							readHash_0 = br.ReadInt32();
							if(readHash_0 == -1) {
								obj.TimerMarkers.Add(null);
							} else if(readHash_0 == -2) {
								long staticObjectId = br.ReadInt64();
								if(staticObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectId)) {
									obj.TimerMarkers.Add((TimerMarker)ClassCreator.StaticObjects[staticObjectId]);
								} else {
									obj.TimerMarkers.Add(null);
								}
							} else if(br.ContainReadObject(readHash_0)) {
								obj.TimerMarkers.Add((TimerMarker)br.GetReadObject(readHash_0));
							} else {
								TimerMarker item_0 = ClassCreator.Create(br.ReadString()) as TimerMarker;
								if(item_0 != null) {
									br.AddToReadObject(readHash_0, item_0);
									item_0.DeserializeBinVersionSafe(br);
								}
								obj.TimerMarkers.Add(item_0);
							}
						}
					}
				}; 

		}
		#endregion
		/// <summary>
		/// Zero means not yet assigned; the copy constructor leaves it zero, so a copy gets a fresh
		/// value from ClassCreator.NewHash on its first HashID read.
		/// </summary>
		int hashID;
		/// <summary>
		/// Identity the binary serializers write in place of an object already written to the same
		/// writer.
		/// </summary>
		public int HashID {
			get {
				if(hashID == 0) {
					System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				}
				return hashID;
			}
		}

		/// <summary>
		/// Both lists start empty; CopyFrom or the binary readers can later make them null, which
		/// the serializers and Clear check for.
		/// </summary>
		public List<StoryMarker> Markers = new List<StoryMarker>();
		public List<TimerMarker> TimerMarkers = new List<TimerMarker>();
		/// <summary>
		/// hashID is assigned eagerly here, and OnObjectCreated runs last, after the field
		/// initializers have created both lists.
		/// </summary>
		public MarkerSystem() {
			hashID = ClassCreator.NewHash;
			if(OnObjectCreated!= null) OnObjectCreated(this);
		}
		/// <summary>
		/// Both field-list methods leave the given list unchanged.
		/// </summary>
		public virtual void GetFieldList(List<object> list, bool goInDeep = false) { }
		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false) { }
		~MarkerSystem() { }
		/// <summary>
		/// Shallow copy from other object
		///	При создании копии объекта возможно создаются объекты для неинициализированных полей,
		///	для отмены инициализации их нужно записать в этот метод.
		///	<code>
		///		Variable = obj.Variable;
        ///		List = obj.List;
        ///		///Создавались объекты по умолчанию
        ///		List = null;
		/// 	</code>
		/// </summary>
		public void CopyFrom(MarkerSystem obj) {
			if(obj == null) return;
			// Assigns the same list instances, so later changes to either object's lists are seen
			// by both.
			Markers = obj.Markers;
			TimerMarkers = obj.TimerMarkers;
		}
		/// <summary>
		/// Full copy from other object
		/// </summary>
		/// <param name="obj"></param>
		public MarkerSystem(MarkerSystem obj) {
			// A null source leaves the new object with the two empty lists from the field
			// initializers.
			if(obj==null) return;
			if(obj.Markers != null) {
				Markers = new List<StoryMarker>();
				for(int i0 = 0; i0 < obj.Markers.Count; i0++) {
					if(obj.Markers[i0]!= null) {
						// Elements registered as static objects are shared by reference; all
						// others are deep-copied through their own copy constructors, so one
						// element appearing twice in the source becomes two separate copies.
						if(ClassCreator.StaticObjects.ContainsKey(obj.Markers[i0].Static_ObjectID)) {
							Markers.Add(obj.Markers[i0]);
						} else {
							Markers.Add(new StoryMarker(obj.Markers[i0]));
						}
					} else {
						Markers.Add(null);
					}
				}
			} else {
				// A null source list stays null in the copy instead of becoming empty.
				Markers = null;
			}
			if(obj.TimerMarkers != null) {
				TimerMarkers = new List<TimerMarker>();
				for(int i0 = 0; i0 < obj.TimerMarkers.Count; i0++) {
					if(obj.TimerMarkers[i0]!= null) {
						if(ClassCreator.StaticObjects.ContainsKey(obj.TimerMarkers[i0].Static_ObjectID)) {
							TimerMarkers.Add(obj.TimerMarkers[i0]);
						} else {
							TimerMarkers.Add(new TimerMarker(obj.TimerMarkers[i0]));
						}
					} else {
						TimerMarkers.Add(null);
					}
				}
			} else {
				TimerMarkers = null;
			}
		}
		/// <summary>
		/// Empties the lists in place; a null list stays null, and any object sharing the same list
		/// instance through CopyFrom sees it emptied too.
		/// </summary>
		public void Clear() {
			if(Markers != null)Markers.Clear();
			if(TimerMarkers != null)TimerMarkers.Clear();
		}
		/// <summary>
		/// Clone and CloneObject both use the deep copy constructor.
		/// </summary>
		public MarkerSystem Clone() { return new MarkerSystem(this); }
		public object CloneObject() { return new MarkerSystem(this); }
		
		/// <summary>
		/// Starts a new pack pass whose ID is the current tick count, so Pack_ID values left by
		/// earlier passes do not match and every object is packed afresh.
		/// </summary>
		public List<Dictionary<string, object>> PackObject() {
			var list = new List<Dictionary<string, object>>();
			var time = DateTime.Now.Ticks;
			Pack(list, time);
			return list;
		}
		/// <summary>
		/// Returns a reference string "ClassName#n" rather than the dictionary. A registered static
		/// object yields its static ID as n and adds no entry; an object already packed in this
		/// pass yields its earlier Pack_Num; otherwise a new dictionary is added, Pack_ID and
		/// Pack_Num are set before the lists are packed so a cycle back here hits the second case,
		/// and each element becomes its own Pack result. Example: packing one instance twice with
		/// packID 5 adds one entry and returns the same string both times.
		/// </summary>
		public object Pack(List<Dictionary<string, object>> packList, long packID) {
			// GetType().Name gives the runtime type, so a subclass packs under its own name.
			string className = GetType().Name;;
			if(Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) {
				return className + "#" + Static_ObjectID;
			}
			if(Pack_ID == packID) {
				return className + "#" + Pack_Num;
			}
			var packObject = new Dictionary<string, object>();
			int packNum = Global.AddItem(packList, packObject);
			Pack_ID = packID;
			Pack_Num = packNum;
			packObject["Pack_Num"] = packNum;
			// A null list is left out of the dictionary; UnPack then keeps its constructor
			// default, an empty list, so a null list comes back empty.
			if(Markers != null) {
				var ls = new List<object>();
				foreach(var item in Markers) {
					ls.Add(item != null ? item.Pack(packList, packID) : null);
				}
				packObject["Markers"] = ls;
			}
			if(TimerMarkers != null) {
				var ls = new List<object>();
				foreach(var item in TimerMarkers) {
					ls.Add(item != null ? item.Pack(packList, packID) : null);
				}
				packObject["TimerMarkers"] = ls;
			}
			return className + "#" + packNum;
		}
		/// <summary>
		/// Rebuilds from entry 0 with a fresh instance table; returns null for a null or empty list
		/// or a null first entry.
		/// </summary>
		public static MarkerSystem UnPackObject(List<Dictionary<string, object>> packList) {
			if(packList != null && packList.Count > 0 && packList[0] != null) {
				var dict = new Dictionary<int, object>();
				return (MarkerSystem)(MarkerSystem.UnPack(packList, 0, dict));
			}
			return null;
		}
		/// <summary>
		/// An id whose upper 32 bits are nonzero is treated as a static object ID and looked up in
		/// ClassCreator.StaticObjects; any other id is an index into packList. Example: id 3 gives
		/// (3 &gt;&gt; 32) == 0, so entry 3 is used, or the instance already built for 3 is
		/// returned from objList. Unknown static IDs and out-of-range indexes return null.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList) {
			if((id >> 32) != 0) {
				if(ClassCreator.StaticObjects.ContainsKey(id)) {
					return ClassCreator.StaticObjects[id];
				}
			} else {
				int packId = (int)id;
				object item;
				if(objList.TryGetValue(packId, out item)) {
					return item;
				}
				if(packId < packList.Count) {
					var packObject = packList[packId];
					var obj = new MarkerSystem();
					// Registered before the fields are read so that elements referring back to
					// entry packId get this same instance.
					objList[packId] = obj;
					if(packObject.TryGetValue("Pack_Num", out item))
						obj.Pack_Num = Convert.ToInt32(item);
					if(packObject.TryGetValue("Markers", out item)) {
						var ls = (List<object>)item;
						obj.Markers = new List<StoryMarker>(ls.Count);
						// Elements are resolved through ClassCreator.UnPack with the same objList,
						// so shared references stay shared.
						foreach(var i0 in ls) {
							obj.Markers.Add((StoryMarker)ClassCreator.UnPack(i0, packList, objList));
						}
					}
					if(packObject.TryGetValue("TimerMarkers", out item)) {
						var ls = (List<object>)item;
						obj.TimerMarkers = new List<TimerMarker>(ls.Count);
						foreach(var i0 in ls) {
							obj.TimerMarkers.Add((TimerMarker)ClassCreator.UnPack(i0, packList, objList));
						}
					}
					return obj;
				}
			}
			return null;
		}
		/// <summary>
		/// File and Zip variants wrap SerializeBin; Zip output passes through Utils.CompressData
		/// and has to be read back with a matching Zip reader.
		/// </summary>
		public void SerializeToBinFile(string fileName) { File.WriteAllBytes(fileName, SerializeBin()); }
		public void SerializeToBinFileZip(string fileName) { File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin())); }
		public byte[] SerializeBin() {
			using(GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public byte[] SerializeBinZip() {
			using(GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Plain binary layout: the type name, then per list a count (-1 for null) and one entry
		/// per element: -1 for null, -2 plus the Int64 Static_ObjectID for any nonzero ID, or the
		/// element's HashID followed by its body only the first time that hash reaches this writer.
		/// Fields carry no keys or lengths, so DeserializeBin must read exactly this field order.
		/// </summary>
		public void SerializeBin(GBufferWriter bw) {
			bw.Write("MarkerSystem");
			if(Markers == null) {
				bw.Write(-1);
			} else {
				bw.Write(Markers.Count);
				for(int i0 = 0; i0 < Markers.Count; i0++) {
					if(Markers[i0] == null) {
						bw.Write(-1);
					} else if(Markers[i0].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write(Markers[i0].Static_ObjectID);
					} else {
						int hash = Markers[i0].HashID;
						bw.Write(hash);
						// The hash is recorded before the body is written so references back to
						// this element from inside its body are written as the hash alone.
						if(!bw.ContainSavedObject(hash)) {
							bw.AddToSaveObject(hash);
							// The body is written in the plain binary form, which DeserializeBin
							// reads back with DeserializeBin.
							Markers[i0].SerializeBin(bw);
						}
					}
				}
			}
			if(TimerMarkers == null) {
				bw.Write(-1);
			} else {
				bw.Write(TimerMarkers.Count);
				for(int i1 = 0; i1 < TimerMarkers.Count; i1++) {
					if(TimerMarkers[i1] == null) {
						bw.Write(-1);
					} else if(TimerMarkers[i1].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write(TimerMarkers[i1].Static_ObjectID);
					} else {
						int hash = TimerMarkers[i1].HashID;
						bw.Write(hash);
						if(!bw.ContainSavedObject(hash)) {
							bw.AddToSaveObject(hash);
							TimerMarkers[i1].SerializeBin(bw);
						}
					}
				}
			}
		}
		public void SerializeToBinFileVersionSafe(string fileName) { File.WriteAllBytes(fileName, SerializeBinVersionSafe()); }
		public void SerializeToBinFileVersionSafeZip(string fileName) { File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe())); }
		public byte[] SerializeBinVersionSafe() {
			using(GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public byte[] SerializeBinVersionSafeZip() {
			using(GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Version-tolerant layout: type name, field count, then per field two key strings, an
		/// Int32 end offset and the same element encoding as SerializeBin, with element bodies in
		/// version-safe form. The count of 2 has to match the number of field blocks written below.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw) {
			bw.Write("MarkerSystem");
			bw.Write(2);// Field Count
			
			// Key order matters: DeserializeFieldVersionSafe reads the first string as the field
			// ID and the second as the name fallback.
			bw.Write(Utils.GetHash(6366746357822329968L, 655611949744305671L));
			bw.Write(Utils.GetHash("Markers", "List<StoryMarker>"));
			// Writes a placeholder, then after the field body seeks back and overwrites it with
			// the absolute position where the field ends. Example: placeholder at 40, body ends at
			// 120, so 120 is stored at 40 and a reader that does not know the field jumps straight
			// to 120.
			int lengthPosition0 = bw.Position;
			bw.Write(lengthPosition0);
			if(Markers == null) {
				bw.Write(-1);
			} else {
				bw.Write(Markers.Count);
				for(int i0 = 0; i0 < Markers.Count; i0++) {
					if(Markers[i0] == null) {
						bw.Write(-1);
					} else if(Markers[i0].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write(Markers[i0].Static_ObjectID);
					} else {
						int hash = Markers[i0].HashID;
						bw.Write(hash);
						if(!bw.ContainSavedObject(hash)) {
							bw.AddToSaveObject(hash);
							Markers[i0].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			int lengthPosition0_end = bw.Position;
			bw.Position = lengthPosition0;
			bw.Write(lengthPosition0_end);
			// Returns to the end so the next field is written after this one instead of over it.
			bw.Position = lengthPosition0_end;
			
			bw.Write(Utils.GetHash(8817126082781325460L, 5339356205917847011L));
			bw.Write(Utils.GetHash("TimerMarkers", "List<TimerMarker>"));
			int lengthPosition1 = bw.Position;
			bw.Write(lengthPosition1);
			if(TimerMarkers == null) {
				bw.Write(-1);
			} else {
				bw.Write(TimerMarkers.Count);
				for(int i0 = 0; i0 < TimerMarkers.Count; i0++) {
					if(TimerMarkers[i0] == null) {
						bw.Write(-1);
					} else if(TimerMarkers[i0].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write(TimerMarkers[i0].Static_ObjectID);
					} else {
						int hash = TimerMarkers[i0].HashID;
						bw.Write(hash);
						if(!bw.ContainSavedObject(hash)) {
							bw.AddToSaveObject(hash);
							TimerMarkers[i0].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			int lengthPosition1_end = bw.Position;
			bw.Position = lengthPosition1;
			bw.Write(lengthPosition1_end);
			bw.Position = lengthPosition1_end;
		}
		

		/// <summary>
		/// Readers for SerializeBin output; each byte-array reader reads and discards the leading
		/// type name without checking it, and the file readers do nothing when the file is missing.
		/// </summary>
		public void DeserializeFromBinFile(string fileName) { if(File.Exists(fileName)) DeserializeBin(File.ReadAllBytes(fileName)); }
		public void DeserializeFromBinFileZip(string fileName) { if(File.Exists(fileName)) DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName))); }
		public void DeserializeBin(byte[] data) {
			using(var br= new GBufferReader(data, 0)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public void DeserializeBinZip(byte[] data) {
			using(var br= new GBufferReader(Utils.DecompressData(data), 0)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Reads fields in the fixed SerializeBin order and replaces both lists; a count of -1 sets
		/// a list to null. Tags follow SerializeBin: -1 null, -2 static ID (zero or unregistered
		/// gives null), a hash already read reuses that instance, and any other hash is followed by
		/// a type name for ClassCreator.Create and the plain body.
		/// </summary>
		public void DeserializeBin(GBufferReader br) {
			int readHash_0 = 0;
			int count_0 = 0;
			count_0 = br.ReadInt32();
			if(count_0==-1) {
				Markers = null;
			} else {
				Markers = new List<StoryMarker>();
				for(int i =0; i< count_0; i++) {
					readHash_0 = br.ReadInt32();
					if(readHash_0 == -1) {
						Markers.Add(null);
					} else if(readHash_0 == -2) {
						long staticObjectId = br.ReadInt64();
						if(staticObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectId)) {
							Markers.Add((StoryMarker)ClassCreator.StaticObjects[staticObjectId]);
						} else {
							Markers.Add(null);
						}
					} else if(br.ContainReadObject(readHash_0)) {
						Markers.Add((StoryMarker)br.GetReadObject(readHash_0));
					} else {
						StoryMarker item_0 = ClassCreator.Create(br.ReadString()) as StoryMarker;
					if(item_0 != null) {
						// Registered before its body is read so back-references inside the body
						// return this instance.
						br.AddToReadObject(readHash_0, item_0);
						item_0.DeserializeBin(br);
					}
						Markers.Add(item_0);
					}
				}
			}
			count_0 = br.ReadInt32();
			if(count_0==-1) {
				TimerMarkers = null;
			} else {
				TimerMarkers = new List<TimerMarker>();
				for(int i =0; i< count_0; i++) {
					readHash_0 = br.ReadInt32();
					if(readHash_0 == -1) {
						TimerMarkers.Add(null);
					} else if(readHash_0 == -2) {
						long staticObjectId = br.ReadInt64();
						if(staticObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectId)) {
							TimerMarkers.Add((TimerMarker)ClassCreator.StaticObjects[staticObjectId]);
						} else {
							TimerMarkers.Add(null);
						}
					} else if(br.ContainReadObject(readHash_0)) {
						TimerMarkers.Add((TimerMarker)br.GetReadObject(readHash_0));
					} else {
						TimerMarker item_0 = ClassCreator.Create(br.ReadString()) as TimerMarker;
					if(item_0 != null) {
						br.AddToReadObject(readHash_0, item_0);
						item_0.DeserializeBin(br);
					}
						TimerMarkers.Add(item_0);
					}
				}
			}
		}
		
		/// <summary>
		/// Expects the data to start with the type name; the name is discarded and a new instance
		/// is filled.
		/// </summary>
		public static MarkerSystem DeserializeObject(byte[] data) {
			using(GBufferReader br= new GBufferReader(data, 0)) {
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		public static MarkerSystem DeserializeObject(GBufferReader br) {
			MarkerSystem obj = new MarkerSystem();
			obj.DeserializeBin(br);
			return obj;
		}
		
		/// <summary>
		/// Returns false after logging through Error.AddError when any read throws; fields read
		/// before the failure keep their new values.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br) {
			bool result = true;
			try {
				int fieldCount = br.ReadInt32();
				for(int i=0; i<fieldCount; i++) { // Идём по полям объекта
					DeserializeFieldVersionSafe(br);
				}
			} catch(Exception ex) {
				result = false;
				Error.AddError(ex.Message, "");
			}
			return result;
		}
		/// <summary>
		/// Looks up the reader by field ID first, then by name-and-type key; if neither matches,
		/// the body is skipped by jumping to the stored end offset, so fields from a newer writer
		/// do not stop loading. A known field is read by its reader and the end offset is not used.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br) {
			string hashId = br.ReadString();
			string hashName = br.ReadString();
			int lengthPos = br.ReadInt32();
			if(ReadField.ContainsKey(hashId)) {
				ReadField[hashId](br, this);
			} else {
				Error.AddError("DeserializeBinVersionSafe: HashID MarkerSystem." + hashName + " not found. Try load by hashName...", "");
				if(ReadField.ContainsKey(hashName)) {
					ReadField[hashName](br, this);
				} else {
					Error.AddError("DeserializeBinVersionSafe: HashName MarkerSystem." + hashName + " not found. Goto next field.", "");
					br.Position= lengthPos; // Нет такого поля, просто переходим на следующие
				}
			}
		}

		/// <summary>
		/// Version-safe counterparts of the plain readers; the byte-array forms skip the leading
		/// type name that SerializeBinVersionSafe writes.
		/// </summary>
		public void DeserializeFromBinFileVersionSafeZip(string fileName) { if(File.Exists(fileName)) DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName))); }
		public void DeserializeFromBinFileVersionSafe(string fileName) { if(File.Exists(fileName)) DeserializeBinVersionSafe(File.ReadAllBytes(fileName)); }
		public void DeserializeBinVersionSafe(byte[] data) {
			using(var br= new GBufferReader(data, 0)) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public void DeserializeBinVersionSafeZip(byte[] data) {
			using(var br= new GBufferReader(Utils.DecompressData(data), 0)) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public static MarkerSystem DeserializeObjectVersionSafe(byte[] data) {
			using(GBufferReader br= new GBufferReader(data, 0)) {
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static MarkerSystem DeserializeObjectVersionSafe(GBufferReader br) {
			MarkerSystem obj = new MarkerSystem();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		/// <summary>
		/// Adds to pc the number of items Save writes, so progress finishes at its maximum: one for
		/// the header, per non-null list two (header and Count), one per element written as a
		/// single item, the nested count for each element saved in full, one for the list end, and
		/// one for the final end. Example: Markers holding two nulls with TimerMarkers null gives 1
		/// + 2 + 2 + 1 + 1 = 7, matching Save's seven items.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc) {
			pc.MaxValue++;
			if(Markers != null) {
			pc.IncMax(1);
			pc.IncMax(1); // size List
				for(int i0=0;i0<Markers.Count;i0++) {
				if(Markers[i0] != null){
					if(Markers[i0].StoryMarker_ObjectID != 0){
						// Static
						pc.IncMax(1);
					}
					else if(!pc.ObjSet.Contains(Markers[i0].GetHashCode())) {
						pc.ObjSet.Add(Markers[i0].GetHashCode());
						Markers[i0].CalcMaxSize(pc); 
					}
					else {
						pc.IncMax(1);
					}
				}else{ // null value
					pc.IncMax(1);
				}
				} // end cycle
			pc.IncMax(1);
			} // end !Markers != null
			if(TimerMarkers != null) {
			pc.IncMax(1);
			pc.IncMax(1); // size List
				for(int i0=0;i0<TimerMarkers.Count;i0++) {
				if(TimerMarkers[i0] != null){
					if(TimerMarkers[i0].TimerMarker_ObjectID != 0){
						// Static
						pc.IncMax(1);
					}
					else if(!pc.ObjSet.Contains(TimerMarkers[i0].GetHashCode())) {
						pc.ObjSet.Add(TimerMarkers[i0].GetHashCode());
						TimerMarkers[i0].CalcMaxSize(pc); 
					}
					else {
						pc.IncMax(1);
					}
				}else{ // null value
					pc.IncMax(1);
				}
				} // end cycle
			pc.IncMax(1);
			} // end !TimerMarkers != null
			pc.MaxValue++;
		}
		/// <summary>
		/// Save builds the whole file in memory and writes it at once, while SaveStr passes the
		/// file name to FileStringSaver; both size the progress first when a ProgressCalc is given.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null) {
			if(prg != null) CalcMaxSize(prg);
			byte[] saveData = null;
			using(FileStringSaver sw = new FileStringSaver(prg)) {
				Save(sw, "MarkerSystem", "1B5B3A03CC03112A", ((uint)GetHashCode()).ToString());
				saveData = sw.ToArray();
			}
			File.WriteAllBytes(fileName, saveData);
		}
		public void SaveStr(string fileName, ProgressCalc prg = null) {
			if(prg != null) CalcMaxSize(prg);
			using(FileStringSaver sw = new FileStringSaver(fileName, prg)) {
				Save(sw, "MarkerSystem", "1B5B3A03CC03112A", ((uint)GetHashCode()).ToString());
			}
		}
		/// <summary>
		/// Writes an 'O' header item, the list sections and an 'E' end item carrying objID. A
		/// non-empty objID marks a top-level object and adds the class fields; elements saved
		/// inside a list pass an empty objID, giving a header with only name, key and hash. Each
		/// non-null list becomes an 'O' item with its field and class IDs, a Count item, one entry
		/// per element and an 'E' item.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
			if(objID != "") {
				fs.Write(new FSItem('O') { Name=objName, FieldType = "Class", ClassID = "1B5B3A03CC03112A", FieldID = objID, KeyValue= key , Hash =objHash});
			} else {
				fs.Write(new FSItem('O') { Name=objName, KeyValue= key , Hash =objHash});
			}
			if(Markers != null) {
				fs.Write(new FSItem('O') { Name="Markers", FieldID="585B3A1479031470", ListType="List", FieldType = "Class", ClassID="091933983F02B607", Hash = ((uint)Markers.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name="Count", FieldType = "Int", Value = Markers.Count.ToString() });
				for(int i0=0;i0<Markers.Count;i0++) {
					if(Markers[i0] != null) {
						// Element cases: a nonzero object ID is written as StaticID only; the
						// first occurrence of an instance by GetHashCode in fs.ObjSet is saved in
						// full under its index name; later occurrences write only the hash; nulls
						// write Value "null".
						if(Markers[i0].StoryMarker_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name="Markers["+i0+"]", StaticID = Markers[i0].StoryMarker_ObjectID.ToString()});
						}
						else if(!fs.ObjSet.Contains(Markers[i0].GetHashCode())) {
							fs.ObjSet.Add(Markers[i0].GetHashCode());
							Markers[i0].Save(fs, "Markers["+i0+"]", "", ((uint)Markers[i0].GetHashCode()).ToString());
						}
						else {
							fs.Write(new FSItem('P') { Name="Markers["+i0+"]", Hash = ((uint)Markers[i0].GetHashCode()).ToString()});
						}
					} else { // null value
						fs.Write(new FSItem('P') { Name="Markers["+i0+"]", Value="null"});
					}
				} // end cycle
				fs.Write(new FSItem('E') { Name="Markers", FieldID="585B3A1479031470"});
			} // end !Markers != null
			if(TimerMarkers != null) {
				fs.Write(new FSItem('O') { Name="TimerMarkers", FieldID="7A5CB97508032894", ListType="List", FieldType = "Class", ClassID="4A19342E1F02BDE3", Hash = ((uint)TimerMarkers.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name="Count", FieldType = "Int", Value = TimerMarkers.Count.ToString() });
				for(int i0=0;i0<TimerMarkers.Count;i0++) {
					if(TimerMarkers[i0] != null) {
						if(TimerMarkers[i0].TimerMarker_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name="TimerMarkers["+i0+"]", StaticID = TimerMarkers[i0].TimerMarker_ObjectID.ToString()});
						}
						else if(!fs.ObjSet.Contains(TimerMarkers[i0].GetHashCode())) {
							fs.ObjSet.Add(TimerMarkers[i0].GetHashCode());
							TimerMarkers[i0].Save(fs, "TimerMarkers["+i0+"]", "", ((uint)TimerMarkers[i0].GetHashCode()).ToString());
						}
						else {
							fs.Write(new FSItem('P') { Name="TimerMarkers["+i0+"]", Hash = ((uint)TimerMarkers[i0].GetHashCode()).ToString()});
						}
					} else { // null value
						fs.Write(new FSItem('P') { Name="TimerMarkers["+i0+"]", Value="null"});
					}
				} // end cycle
				fs.Write(new FSItem('E') { Name="TimerMarkers", FieldID="7A5CB97508032894"});
			} // end !TimerMarkers != null
			fs.Write(new FSItem('E') { Name=objName, FieldID=objID});
		}
		
		/// <summary>
		/// Load reads the whole file into memory first, while LoadStr hands the file name to
		/// FileStringLoader; both do nothing for a missing file.
		/// </summary>
		public void Load(string fileName, ProgressCalc prg = null) { if(File.Exists(fileName)) using(FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg)) { Load(fs); } }
		public void LoadStr(string fileName, ProgressCalc prg = null) { if(File.Exists(fileName)) using(FileStringLoader fs = new FileStringLoader(fileName, prg)) { Load(fs); } }
		/// <summary>
		/// Reads items until the 'E' that ends the current object, dispatching on FieldID; items
		/// with other IDs fall through the switch and are passed over one at a time. Each list case
		/// leaves the reader on that list's own 'E' item.
		/// </summary>
		public void Load(FileStringLoader sr) {
			while (!sr.EndFile) {
				var line = sr.Read();
				if(line.Mode == 'E') { 
					break;
				}
				switch(line.FieldID) {
					case "585B3A1479031470":
					// The list is read only if its stored type data matches; otherwise the skip
					// loop below passes over its items.
					if(line.ListType == "List" && line.FieldType == "Class" && line.ClassID == "091933983F02B607") {
						line = sr.Read();
						int.TryParse(line.Value, out int count_0);
						// Pre-sized with count nulls so unresolved entries stay null; a Count that
						// fails to parse gives 0 and an empty list.
						Markers = new List<StoryMarker>(new StoryMarker[count_0]);
						for(int i=0; i<count_0; i++) {
							line = sr.Read();
							// An early list end stops the loop and the remaining slots keep null.
							if(line.Mode == 'E' && line.FieldID == "585B3A1479031470") break; // end array
								long static_id_Markers_0 = 0;
								uint hash_Markers_0 = 0;
								StoryMarker valueMarkers_0 = null;
								// Resolution order: a registered static ID, then a hash already
								// loaded, then, for an 'O' item, a new element registered under
								// its hash before Load so later references to that hash reuse it.
								// A 'P' item with an unknown hash or Value "null" leaves the slot
								// null.
								if(!string.IsNullOrEmpty(line.StaticID) && line.StaticID != "0") long.TryParse(line.StaticID, out static_id_Markers_0);
								if(static_id_Markers_0 != 0 && ClassCreator.StaticObjects.ContainsKey(static_id_Markers_0)) {
									valueMarkers_0 = (StoryMarker)ClassCreator.StaticObjects[static_id_Markers_0];
								}else{
							if(!string.IsNullOrEmpty(line.Hash) && line.Hash != "0") uint.TryParse(line.Hash, out hash_Markers_0);
							if(hash_Markers_0 != 0 && sr.Exists(hash_Markers_0)) {
								valueMarkers_0 = (StoryMarker)sr.Objects[hash_Markers_0];
							}else if(line.Mode != 'P') {
								valueMarkers_0 = new StoryMarker();
								if(hash_Markers_0 != 0) sr.Objects[hash_Markers_0] = valueMarkers_0;
								valueMarkers_0.Load(sr);
							}
							}
							Markers[i]= valueMarkers_0;
						} // end array cycle
					} // end 'Markers' array
					// After a complete loop the reader sits on the last element, not on the list
					// end, so this reads forward to the matching 'E'; it also skips a list whose
					// type data did not match.
					if(line.Mode != 'E' || line.FieldID != "585B3A1479031470") {
						do {
							line = sr.Read();
						} while(!(line.Mode == 'E' && line.FieldID == "585B3A1479031470") && !sr.EndFile);
					}
					break;

					case "7A5CB97508032894":
					// Same handling as Markers, for TimerMarkers with its own field and class IDs.
					if(line.ListType == "List" && line.FieldType == "Class" && line.ClassID == "4A19342E1F02BDE3") {
						line = sr.Read();
						int.TryParse(line.Value, out int count_0);
						TimerMarkers = new List<TimerMarker>(new TimerMarker[count_0]);
						for(int i=0; i<count_0; i++) {
							line = sr.Read();
							if(line.Mode == 'E' && line.FieldID == "7A5CB97508032894") break; // end array
								long static_id_TimerMarkers_0 = 0;
								uint hash_TimerMarkers_0 = 0;
								TimerMarker valueTimerMarkers_0 = null;
								if(!string.IsNullOrEmpty(line.StaticID) && line.StaticID != "0") long.TryParse(line.StaticID, out static_id_TimerMarkers_0);
								if(static_id_TimerMarkers_0 != 0 && ClassCreator.StaticObjects.ContainsKey(static_id_TimerMarkers_0)) {
									valueTimerMarkers_0 = (TimerMarker)ClassCreator.StaticObjects[static_id_TimerMarkers_0];
								}else{
							if(!string.IsNullOrEmpty(line.Hash) && line.Hash != "0") uint.TryParse(line.Hash, out hash_TimerMarkers_0);
							if(hash_TimerMarkers_0 != 0 && sr.Exists(hash_TimerMarkers_0)) {
								valueTimerMarkers_0 = (TimerMarker)sr.Objects[hash_TimerMarkers_0];
							}else if(line.Mode != 'P') {
								valueTimerMarkers_0 = new TimerMarker();
								if(hash_TimerMarkers_0 != 0) sr.Objects[hash_TimerMarkers_0] = valueTimerMarkers_0;
								valueTimerMarkers_0.Load(sr);
							}
							}
							TimerMarkers[i]= valueTimerMarkers_0;
						} // end array cycle
					} // end 'TimerMarkers' array
					if(line.Mode != 'E' || line.FieldID != "7A5CB97508032894") {
						do {
							line = sr.Read();
						} while(!(line.Mode == 'E' && line.FieldID == "7A5CB97508032894") && !sr.EndFile);
					}
					break;

				}
			}
		}
		/// <summary>
		/// Parses text with GStringReader and applies the "MarkerSystem" object only when it has
		/// fields; the parsed tree is freed in finally whether or not applying succeeds, and
		/// exceptions are rethrown.
		/// </summary>
		public void LoadMod(string data) {
			using(var sr = new GStringReader(data)) {
				if(sr.RootObject != null) {
					var myItem = sr.RootObject.ReadObject("MarkerSystem");
					try {
						if(myItem != null) {
							if(myItem.Fields != null) {
								if(myItem.Fields.Count > 0) {
									LoadMod(myItem);
								}
							}
						}
					} catch(Exception ex) {
						throw ex;
					} finally {
						sr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Patches elements by StaticObjectID: each entry with a nonzero ID updates the element
		/// whose Static_ObjectID matches; when none matches, a new element is loaded from the entry
		/// and appended. Entries with no ID or ID 0 are ignored, and the list has to be non-null
		/// when an entry carries an ID.
		/// </summary>
		public void LoadMod(ReadItem sr) {
			if(sr == null) return;
			ReadItem myItem = null;
			myItem = sr.ReadObject("Markers");
			if(myItem != null) {
				foreach(var sub_item in myItem.Fields) {
					long staticObjectId = 0;
					if(sub_item.Value.Exists("StaticObjectID")) staticObjectId = sub_item.Value.ReadInt64("StaticObjectID");
					if(staticObjectId != 0) {
						StoryMarker obj = null;
						foreach(var obj_item in Markers) {
							if(obj_item != null && obj_item.Static_ObjectID == staticObjectId) {
								obj = obj_item;
								break;
							}
						}
						if(obj != null) {
							obj.LoadMod(sub_item.Value);
						} else if(sr.Exists("Markers")) {
							obj = new StoryMarker();
							obj.LoadMod(sub_item.Value);
							Markers.Add(obj);
							if(sub_item.Value.Exists("StaticObjectID")) {
								// The new element's ID and registrations come from the entry after
								// LoadMod has run, replacing any object already stored under that
								// ID in either table.
								obj.StoryMarker_ObjectID = sub_item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[obj.StoryMarker_ObjectID] = obj;
								ClassCreator.AllStaticObjects[obj.StoryMarker_ObjectID] = obj;
							}
						}
					}
				}
			}
			// Same rules for TimerMarkers.
			myItem = sr.ReadObject("TimerMarkers");
			if(myItem != null) {
				foreach(var sub_item in myItem.Fields) {
					long staticObjectId = 0;
					if(sub_item.Value.Exists("StaticObjectID")) staticObjectId = sub_item.Value.ReadInt64("StaticObjectID");
					if(staticObjectId != 0) {
						TimerMarker obj = null;
						foreach(var obj_item in TimerMarkers) {
							if(obj_item.Static_ObjectID == staticObjectId) {
								obj = obj_item;
								break;
							}
						}
						if(obj != null) {
							obj.LoadMod(sub_item.Value);
						} else if(sr.Exists("TimerMarkers")) {
							obj = new TimerMarker();
							obj.LoadMod(sub_item.Value);
							TimerMarkers.Add(obj);
							if(sub_item.Value.Exists("StaticObjectID")) {
								obj.TimerMarker_ObjectID = sub_item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[obj.TimerMarker_ObjectID] = obj;
								ClassCreator.AllStaticObjects[obj.TimerMarker_ObjectID] = obj;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Parses and frees the text like LoadMod(string), but applies InitMod.
		/// </summary>
		public void InitMod(string data) {
			using(var sr = new GStringReader(data)) {
				if(sr.RootObject != null) {
					var myItem = sr.RootObject.ReadObject("MarkerSystem");
					try {
						if(myItem != null) {
							if(myItem.Fields != null) {
								if(myItem.Fields.Count > 0) {
									InitMod(myItem);
								}
							}
						}
					} catch(Exception ex) {
						throw ex;
					} finally {
						sr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Like LoadMod, but only updates elements already present whose Static_ObjectID matches;
		/// entries that match nothing are ignored, and nothing is added or registered.
		/// </summary>
		public void InitMod(ReadItem sr) {
			if(sr == null) return;
			ReadItem myItem = null;
			myItem = sr.ReadObject("Markers");
			if(myItem != null) {
				foreach(var sub_item in myItem.Fields) {
					long staticObjectId = 0;
					if(sub_item.Value.Exists("StaticObjectID")) staticObjectId = sub_item.Value.ReadInt64("StaticObjectID");
					if(staticObjectId != 0) {
						StoryMarker obj = null;
						foreach(var obj_item in Markers) {
							if(obj_item.Static_ObjectID == staticObjectId) {
								obj = obj_item;
								break;
							}
						}
						if(obj != null) {
							obj.InitMod(sub_item.Value);
						}
					}
				}
			}
			myItem = sr.ReadObject("TimerMarkers");
			if(myItem != null) {
				foreach(var sub_item in myItem.Fields) {
					long staticObjectId = 0;
					if(sub_item.Value.Exists("StaticObjectID")) staticObjectId = sub_item.Value.ReadInt64("StaticObjectID");
					if(staticObjectId != 0) {
						TimerMarker obj = null;
						foreach(var obj_item in TimerMarkers) {
							if(obj_item.Static_ObjectID == staticObjectId) {
								obj = obj_item;
								break;
							}
						}
						if(obj != null) {
							obj.InitMod(sub_item.Value);
						}
					}
				}
			}
		}
		/// <summary>
		/// Returns the tagged text form; an empty tag name becomes "MarkerSystem".
		/// </summary>
		public string Serialize(string tag_name) {
			if(tag_name == "") tag_name = "MarkerSystem";
			using(var sw = new GStringWriter()) {
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// Writes the ClassID that Deserialize checks, then each non-null list as a sub-object with
		/// Count and one field per element: an ObjectID for a nonzero object ID, otherwise a Hash
		/// field plus, the first time that hash code enters sw.ObjSet, the element as a nested
		/// object named by its index. Null elements write nothing, so their index is simply absent.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name) {
			if(tag_name == "") tag_name = "MarkerSystem";
			if(sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 1971233049886789930);
			if(Markers != null) {
				sw.WriteObject("Markers");
				sw.WriteField("Count", Markers.Count);
				for(int i0=0;i0<Markers.Count;i0++) {
					if(Markers[i0] != null) {
						if(Markers[i0].StoryMarker_ObjectID != 0) {
							sw.WriteField("Markers["+i0+"].ObjectID", Markers[i0].StoryMarker_ObjectID);
						}
						else {
							sw.WriteField("Markers["+i0+"].Hash", Markers[i0].GetHashCode());
							if(!sw.ObjSet.Contains(Markers[i0].GetHashCode())) {
								Markers[i0].Serialize(sw, "Markers["+i0+"]");
								sw.ObjSet.Add(Markers[i0].GetHashCode());
							}
						}
					}
				} // end cycle
				sw.WriteEndObject("Markers");
			} // end !Markers != null
			if(TimerMarkers != null) {
				sw.WriteObject("TimerMarkers");
				sw.WriteField("Count", TimerMarkers.Count);
				for(int i0=0;i0<TimerMarkers.Count;i0++) {
					if(TimerMarkers[i0] != null) {
						if(TimerMarkers[i0].TimerMarker_ObjectID != 0) {
							sw.WriteField("TimerMarkers["+i0+"].ObjectID", TimerMarkers[i0].TimerMarker_ObjectID);
						}
						else {
							sw.WriteField("TimerMarkers["+i0+"].Hash", TimerMarkers[i0].GetHashCode());
							if(!sw.ObjSet.Contains(TimerMarkers[i0].GetHashCode())) {
								TimerMarkers[i0].Serialize(sw, "TimerMarkers["+i0+"]");
								sw.ObjSet.Add(TimerMarkers[i0].GetHashCode());
							}
						}
					}
				} // end cycle
				sw.WriteEndObject("TimerMarkers");
			} // end !TimerMarkers != null
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when there is no root, no object under tag_name or no fields. A new
		/// instance is returned even when ClassID does not match, but then nothing is read and both
		/// lists stay empty.
		/// </summary>
		public static MarkerSystem Deserialize(string data, string tag_name, bool isStatic = false) {
			if(tag_name == "") tag_name = "MarkerSystem";
			using(var sr = new GStringReader(data)) {
				if(sr.RootObject != null) {
					var myItem = sr.RootObject.ReadObject(tag_name);
					try {
						if(myItem != null) {
							if(myItem.Fields != null) {
								if(myItem.Fields.Count > 0) {
									var obj = new MarkerSystem();
									if(myItem.ReadInt64("ClassID") == 1971233049886789930) {
										obj.Deserialize(myItem, isStatic);
									}
									return obj;
								}
							}
						}
					} catch(Exception ex) {
						throw ex;
					} finally {
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Replaces both lists with empty ones first, so a section missing from the text leaves an
		/// empty list, not null and not the previous contents. With isStatic, StaticObjectID is
		/// stored and the object is added to ClassCreator.AllStaticObjects unless that ID is
		/// already present, in which case the earlier object is kept.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false) {
			Markers = new List<StoryMarker>();
			TimerMarkers = new List<TimerMarker>();
			if(sr != null) {
				int hashStr = 0;
				long staticID = 0;
				ReadItem myItem;
				if(sr.Exists("StaticObjectID") && isStatic) {
					MarkerSystem_ObjectID = sr.ReadInt64("StaticObjectID");
					if(MarkerSystem_ObjectID!= 0 && !ClassCreator.AllStaticObjects.ContainsKey(MarkerSystem_ObjectID)) {
						ClassCreator.AllStaticObjects[MarkerSystem_ObjectID] = this;
					}
				}
				myItem = sr.ReadObject("Markers");
				if(myItem != null) {
					int count_0 = myItem.ReadInt32("Count");
					// Pre-sized with Count nulls; indexes absent from the text, such as nulls
					// skipped by Serialize, and unknown static IDs stay null.
					Markers = new List<StoryMarker>(new StoryMarker[count_0]);
					for(int i0=0;i0<count_0;i0++) {
						if(myItem.Exists("Markers["+i0+"].ObjectID")) {
							staticID = myItem.ReadInt64("Markers["+i0+"].ObjectID");
							if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
								Markers[i0] = (StoryMarker)ClassCreator.StaticObjects[staticID];
							}
						}
						else if(myItem.Exists("Markers["+i0+"]") || myItem.Exists("Markers["+i0+"].Hash")) {
							hashStr = myItem.ReadInt32("Markers["+i0+"].Hash");
							if(hashStr != 0 && myItem.StringReader.Exists(hashStr)) {
								Markers[i0] = (StoryMarker)myItem.StringReader.Objects[hashStr];
							}
							else {
								Markers[i0] = new StoryMarker();
								ReadItem subItem = myItem.ReadObject("Markers["+i0+"]");
								Markers[i0].Deserialize(subItem, isStatic);
								if(hashStr != 0) myItem.StringReader.Objects[(int)hashStr] = Markers[i0];
							}
						}
					} // cycle for
				} // end !Markers != null
				// Same rules for TimerMarkers.
				myItem = sr.ReadObject("TimerMarkers");
				if(myItem != null) {
					int count_0 = myItem.ReadInt32("Count");
					TimerMarkers = new List<TimerMarker>(new TimerMarker[count_0]);
					for(int i0=0;i0<count_0;i0++) {
						if(myItem.Exists("TimerMarkers["+i0+"].ObjectID")) {
							staticID = myItem.ReadInt64("TimerMarkers["+i0+"].ObjectID");
							if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
								TimerMarkers[i0] = (TimerMarker)ClassCreator.StaticObjects[staticID];
							}
						}
						else if(myItem.Exists("TimerMarkers["+i0+"]") || myItem.Exists("TimerMarkers["+i0+"].Hash")) {
							hashStr = myItem.ReadInt32("TimerMarkers["+i0+"].Hash");
							if(hashStr != 0 && myItem.StringReader.Exists(hashStr)) {
								TimerMarkers[i0] = (TimerMarker)myItem.StringReader.Objects[hashStr];
							}
							else {
								TimerMarkers[i0] = new TimerMarker();
								ReadItem subItem = myItem.ReadObject("TimerMarkers["+i0+"]");
								TimerMarkers[i0].Deserialize(subItem, isStatic);
								if(hashStr != 0) myItem.StringReader.Objects[(int)hashStr] = TimerMarkers[i0];
							}
						}
					} // cycle for
				} // end !TimerMarkers != null
			}
		}
	}
}
