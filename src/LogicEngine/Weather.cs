/*
 * Weather is a Danger that sits in one hex map cell, moves between cells and removes itself when
 * sent to a cell with no map data. Most of the code converts its fields (Type, MoveBehaviour,
 * Coord, ParentArea, ID) to and from five formats: pack lists of dictionaries, plain binary,
 * field-tagged binary that tolerates added or removed fields, tagged text records, and a string
 * object tree used by Serialize and the mod loaders. Each format writes a reference to a
 * registered static object as its ID and writes a shared non-static object in full only the first
 * time, with later uses pointing back to it. Each writer and its matching reader must keep the
 * same field order and markers.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
	public class Weather : Danger, IPackable, IClonable
	{
		/// <summary>
		/// Shape of one entry in ReadField: it reads a single stored field value from the reader
		/// into the given Weather, so the field-tagged loader can pick a reader by the key stored
		/// in the data.
		/// </summary>
		private delegate void DReadWeatherField(GBufferReader br, Weather obj);
		/// <summary>
		/// Raised only by the parameterless constructor, so it fires for objects built by UnPack,
		/// DeserializeObject and Deserialize, before any of their fields are filled in; the other
		/// constructors do not raise it.
		/// </summary>
		public static Action<Weather> OnObjectCreated;
		/// <summary>
		/// Unlike the parameterless constructor, this one does not raise OnObjectCreated.
		/// </summary>
		public Weather(DangerType type, Area area, HexCoord startCoord) :
			base(type, area, startCoord)
		{

		}

		/// <summary>
		/// When the target cell has no data, the weather is destroyed and OnArrive is never called;
		/// otherwise the weather is moved from the old cell's Dangers to the new cell's and arrival
		/// is signalled.
		/// </summary>
		public override void MoveTo(HexCoord target, Action OnArrive)
		{
			if (MapUtils.CoordData(target) == null)
			{
				DestroyDanger();
				return;
			}
			// The old cell is found through the current Coord, so this removal must come before
			// Coord is reassigned, or the weather would stay listed in its old cell.
			MapUtils.CoordData(Coord).Dangers.Remove(this);
			Coord = target;
			MapUtils.CoordData(Coord).Dangers.Add(this);
			// A subscribed OnMove takes OnArrive and decides when to call it; with no subscriber,
			// OnArrive runs at once, before MoveTo returns.
			if (OnMove != null)
				OnMove(OnArrive);
			else
				if (OnArrive != null)
					OnArrive();
		}

		/// <summary>
		/// The ?. allows the current cell to have no map data. Fields are left as they are; only
		/// list membership is removed and Destroyed raised.
		/// </summary>
		public override void DestroyDanger()
		{
			MapUtils.CoordData(Coord)?.Dangers.Remove(this);
			// RemoveDanger is only called when the area still lists this weather.
			if (ParentArea != null && ParentArea.Dangers.Contains(this))
				ParentArea.RemoveDanger(this);
			Destroyed?.Invoke();
		}

		public override string EditorObjectName { get; set; }
		/// <summary>
		/// Pack_ID holds the pack pass in which this object was last packed and Pack_Num its index
		/// in that pass's list; together they let a repeat reference in the same pass be written as
		/// "Weather#num" instead of a second copy.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;
		/// <summary>
		/// Non-zero only after Deserialize with isStatic set reads a StaticObjectID; Pack and the
		/// copy constructor treat a weather whose ID is registered as shared and write or keep only
		/// a reference.
		/// </summary>
		public long Weather_ObjectID;
		public override long Static_ObjectID { get { return Weather_ObjectID; } }
		/// <summary>
		/// Each field has two keys: one built from a pair of numbers and one from the field name
		/// and type name. SerializeBinVersionSafe writes the numeric-pair key first and the name
		/// key second, and DeserializeFieldVersionSafe tries them in that order, so both entries
		/// for a field must read exactly the same bytes.
		/// </summary>
		private static Dictionary<string, DReadWeatherField> ReadField = new Dictionary<string, DReadWeatherField>(){
			{ Utils.GetHash("Type", "DangerType"), (br, obj) =>
			{
				int readObject_Type = 0;
				// Reference marker: -1 is null, -2 is followed by an int64 static ID, and any
				// other value is a link. A link already seen by this reader reuses that object;
				// otherwise a class name follows, the object is created by name and then reads its
				// own fields.
				readObject_Type = br.ReadInt32();
				if (readObject_Type == -1)
				{
					obj.Type = null;
				}
				else
				{
					if (readObject_Type == -2)
					{
						long static_type = br.ReadInt64();
						// A zero ID or an ID not registered in StaticObjects leaves the field null
						// rather than failing.
						if (static_type != 0 && ClassCreator.StaticObjects.ContainsKey(static_type))
							obj.Type = (DangerType)ClassCreator.StaticObjects[static_type];
						else
							obj.Type = null;
					}
					else
					{
						if (br.ContainReadObject(readObject_Type))
						{
							obj.Type = (DangerType)br.GetReadObject(readObject_Type);
						}
						else
						{
							obj.Type = ClassCreator.Create(br.ReadString()) as DangerType;
							if (obj.Type != null)
							{
								// The object is registered under its link before its fields are
								// read, so a nested reference back to the same link gets this
								// object instead of a second one.
								br.AddToReadObject(readObject_Type, obj.Type);
								obj.Type.DeserializeBinVersionSafe(br);
							}
						}
					}
				}
			}
			}, {Utils.GetHash(3704101774769851629, 7738885599540941076), (br, obj) =>
			{
				// Numeric-key entry for Type; it must stay identical to the name-key entry, since
				// either may be chosen.
				int readObject_Type = 0;
				readObject_Type = br.ReadInt32();
				if (readObject_Type == -1)
				{
					obj.Type = null;
				}
				else
				{
					if (readObject_Type == -2)
					{
						long static_type = br.ReadInt64();
						if (static_type != 0 && ClassCreator.StaticObjects.ContainsKey(static_type))
							obj.Type = (DangerType)ClassCreator.StaticObjects[static_type];
						else
							obj.Type = null;
					}
					else
					{
						if (br.ContainReadObject(readObject_Type))
						{
							obj.Type = (DangerType)br.GetReadObject(readObject_Type);
						}
						else
						{
							obj.Type = ClassCreator.Create(br.ReadString()) as DangerType;
							if (obj.Type != null)
							{
								br.AddToReadObject(readObject_Type, obj.Type);
								obj.Type.DeserializeBinVersionSafe(br);
							}
						}
					}
				}
			}
			}, { Utils.GetHash("MoveBehaviour", "MoveBehaviour"), (br, obj) =>
			{
				// Same marker scheme as Type, applied to MoveBehaviour.
				int readObject_MoveBehaviour = 0;
				readObject_MoveBehaviour = br.ReadInt32();
				if (readObject_MoveBehaviour == -1)
				{
					obj.MoveBehaviour = null;
				}
				else
				{
					if (readObject_MoveBehaviour == -2)
					{
						long static_moveBehaviour = br.ReadInt64();
						if (static_moveBehaviour != 0 && ClassCreator.StaticObjects.ContainsKey(static_moveBehaviour))
							obj.MoveBehaviour = (MoveBehaviour)ClassCreator.StaticObjects[static_moveBehaviour];
						else
							obj.MoveBehaviour = null;
					}
					else
					{
						if (br.ContainReadObject(readObject_MoveBehaviour))
						{
							obj.MoveBehaviour = (MoveBehaviour)br.GetReadObject(readObject_MoveBehaviour);
						}
						else
						{
							obj.MoveBehaviour = ClassCreator.Create(br.ReadString()) as MoveBehaviour;
							if (obj.MoveBehaviour != null)
							{
								br.AddToReadObject(readObject_MoveBehaviour, obj.MoveBehaviour);
								obj.MoveBehaviour.DeserializeBinVersionSafe(br);
							}
						}
					}
				}
			}
			}, {Utils.GetHash(2839652944226651587, 4560783796203286785), (br, obj) =>
			{
				int readObject_MoveBehaviour = 0;
				readObject_MoveBehaviour = br.ReadInt32();
				if (readObject_MoveBehaviour == -1)
				{
					obj.MoveBehaviour = null;
				}
				else
				{
					if (readObject_MoveBehaviour == -2)
					{
						long static_moveBehaviour = br.ReadInt64();
						if (static_moveBehaviour != 0 && ClassCreator.StaticObjects.ContainsKey(static_moveBehaviour))
							obj.MoveBehaviour = (MoveBehaviour)ClassCreator.StaticObjects[static_moveBehaviour];
						else
							obj.MoveBehaviour = null;
					}
					else
					{
						if (br.ContainReadObject(readObject_MoveBehaviour))
						{
							obj.MoveBehaviour = (MoveBehaviour)br.GetReadObject(readObject_MoveBehaviour);
						}
						else
						{
							obj.MoveBehaviour = ClassCreator.Create(br.ReadString()) as MoveBehaviour;
							if (obj.MoveBehaviour != null)
							{
								br.AddToReadObject(readObject_MoveBehaviour, obj.MoveBehaviour);
								obj.MoveBehaviour.DeserializeBinVersionSafe(br);
							}
						}
					}
				}
			}
			}, {Utils.GetHash("Coord", "HexCoord"), (br, obj) =>
			{
				// Coord is written inline by HexCoord's versioned writer, so it has no null marker
				// or link.
				obj.Coord = HexCoord.DeserializeObjectVersionSafe(br);
			}
			}, {Utils.GetHash(4857269990048804180, 3394243165619188936), (br, obj) =>
			{
				obj.Coord = HexCoord.DeserializeObjectVersionSafe(br);
			}
			}, { Utils.GetHash("ParentArea", "Area"), (br, obj) =>
			{
				// Same marker scheme as Type, applied to ParentArea.
				int readObject_ParentArea = 0;
				readObject_ParentArea = br.ReadInt32();
				if (readObject_ParentArea == -1)
				{
					obj.ParentArea = null;
				}
				else
				{
					if (readObject_ParentArea == -2)
					{
						long static_parentArea = br.ReadInt64();
						if (static_parentArea != 0 && ClassCreator.StaticObjects.ContainsKey(static_parentArea))
							obj.ParentArea = (Area)ClassCreator.StaticObjects[static_parentArea];
						else
							obj.ParentArea = null;
					}
					else
					{
						if (br.ContainReadObject(readObject_ParentArea))
						{
							obj.ParentArea = (Area)br.GetReadObject(readObject_ParentArea);
						}
						else
						{
							obj.ParentArea = ClassCreator.Create(br.ReadString()) as Area;
							if (obj.ParentArea != null)
							{
								br.AddToReadObject(readObject_ParentArea, obj.ParentArea);
								obj.ParentArea.DeserializeBinVersionSafe(br);
							}
						}
					}
				}
			}
			}, {Utils.GetHash(822051525290806634, 6009944713301132909), (br, obj) =>
			{
				int readObject_ParentArea = 0;
				readObject_ParentArea = br.ReadInt32();
				if (readObject_ParentArea == -1)
				{
					obj.ParentArea = null;
				}
				else
				{
					if (readObject_ParentArea == -2)
					{
						long static_parentArea = br.ReadInt64();
						if (static_parentArea != 0 && ClassCreator.StaticObjects.ContainsKey(static_parentArea))
							obj.ParentArea = (Area)ClassCreator.StaticObjects[static_parentArea];
						else
							obj.ParentArea = null;
					}
					else
					{
						if (br.ContainReadObject(readObject_ParentArea))
						{
							obj.ParentArea = (Area)br.GetReadObject(readObject_ParentArea);
						}
						else
						{
							obj.ParentArea = ClassCreator.Create(br.ReadString()) as Area;
							if (obj.ParentArea != null)
							{
								br.AddToReadObject(readObject_ParentArea, obj.ParentArea);
								obj.ParentArea.DeserializeBinVersionSafe(br);
							}
						}
					}
				}
			}
			}, { Utils.GetHash("ID", "long"), (br, obj) =>
			{
				// ID is a raw int64 with no marker.
				obj.ID = br.ReadInt64();
			}
			}, {Utils.GetHash(3567536618255688389, 8), (br, obj) =>
			{
				obj.ID = br.ReadInt64();
			}
			}
		};
		/// <summary>
		/// Every deserializer here builds its result through this constructor, so OnObjectCreated
		/// subscribers see an empty weather whose fields are filled in afterwards.
		/// </summary>
		public Weather()
		{
			if (OnObjectCreated != null) OnObjectCreated(this);
		}

		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			// false is passed whatever goInDeep is, while GetAbilityFieldList forwards the
			// caller's value.
			base.GetFieldList(list, false);
		}
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		// Destructor
		~Weather()
		{
		}

		/// <summary>
		/// Shallow copy: the same Type, MoveBehaviour and ParentArea objects are shared and ID is
		/// copied, so both weathers carry the same ID. A null source changes nothing, and no cell
		/// Dangers list is updated.
		/// </summary>
		public void CopyFrom(Weather obj)
		{
			if (obj == null)
				return;
			Type = obj.Type;
			MoveBehaviour = obj.MoveBehaviour;
			Coord = obj.Coord;
			ParentArea = obj.ParentArea;
			ID = obj.ID;
		}
		/// <summary>
		/// Static references are shared and non-static ones copied through their own copy
		/// constructors, so each clone gets its own ParentArea unless that area is registered. The
		/// clone is not placed in any cell and does not raise OnObjectCreated.
		/// </summary>
		public Weather(Weather obj)
		{
			if (obj == null)
				return;
			if (obj.Type != null)
			{
			if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
				Type = obj.Type;
			else
				Type = new DangerType(obj.Type);
			}
			else
				Type = null;
			if (obj.MoveBehaviour != null)
			{
			if (ClassCreator.StaticObjects.ContainsKey(obj.MoveBehaviour.Static_ObjectID))
				MoveBehaviour = obj.MoveBehaviour;
			else
				MoveBehaviour = new MoveBehaviour(obj.MoveBehaviour);
			}
			else
				MoveBehaviour = null;
			Coord = obj.Coord;
			if (obj.ParentArea != null)
			{
			if (ClassCreator.StaticObjects.ContainsKey(obj.ParentArea.Static_ObjectID))
				ParentArea = obj.ParentArea;
			else
				ParentArea = new Area(obj.ParentArea);
			}
			else
				ParentArea = null;
			// A new ID keeps the clone apart from its source; CopyFrom, by contrast, copies the
			// ID.
			ID = Uin.NewUIN;
		}
		public override void Clear()
		{
			base.Clear();
		}



		/// <summary>
		/// Clone, CloneObject and CloneParent all use the copy constructor and differ only in the
		/// declared return type.
		/// </summary>
		public Weather Clone()
		{
			return new Weather(this);
		}
		public object CloneObject()
		{
			return new Weather(this);
		}
		public Danger CloneParent()
		{
			return new Weather(this);
		}
		// packable
		// pack Weather Object
		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
			// ClassCreator.NewPackID gives each call a new pass id, so objects packed in an earlier
			// call are packed again instead of being treated as already done.
			long packID = ClassCreator.NewPackID();
			// UnPackObject starts from index 0, so the root must be the first entry this pass adds
			// to the list.
			Pack(list, packID);
			return list;
		}

		/// <summary>
		/// Returns a reference string instead of data. A registered static weather gives
		/// "Weather#&lt;static id&gt;"; a weather already packed in this pass gives
		/// "Weather#&lt;Pack_Num&gt;"; otherwise a new dictionary is added. Example: the first call
		/// in pass 7 adds the weather at index 0 and returns "Weather#0", and a second call in pass
		/// 7 returns "Weather#0" without adding anything.
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			// The runtime type name is used, so a subclass packs under its own name.
			string nameObj = GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return $"{nameObj}#{Static_ObjectID}";
			if (Pack_ID == packID)
				return $"{nameObj}#{Pack_Num}";
			Dictionary<string, object> data = new Dictionary<string, object>();
			int num = Global.AddItem(packList, data);
			// Pass and index are recorded before the children are packed, so a child that refers
			// back to this weather gets the short reference instead of recursing without end.
			Pack_ID = packID;
			Pack_Num = num;
			data["Pack_Num"] = num;
			if (Type != null)
				data["Type"] = Type.Pack(packList, packID);
			if (MoveBehaviour != null)
				data["MoveBehaviour"] = MoveBehaviour.Pack(packList, packID);
			// Coord is always packed; the reference fields are skipped when null and ID when 0,
			// and UnPack leaves a skipped field at its default.
			data["Coord"] = Coord.Pack(packList, packID);
			if (ParentArea != null)
				data["ParentArea"] = ParentArea.Pack(packList, packID);
			if (ID != 0)
				data["ID"] = ID.ToString();
			return $"{nameObj}#{num}";
		}
		// UnPack Weather Object
		public static Weather UnPackObject(List<Dictionary<string, object>> packList)
		{
			// A null list, an empty list or a null first entry gives null. One objList is shared
			// by the whole unpack, so each index becomes one object.
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> objList = new Dictionary <int, object>();
				return (Weather)UnPack(packList, 0, objList);
			}

			return null;
		}

		/// <summary>
		/// An id with non-zero upper 32 bits is a static object ID and resolves only if registered;
		/// otherwise its low 32 bits are an index into packList. Example: id 3 gives entry 3, and
		/// an id equal to 2^32 is looked up in StaticObjects. An index past the end gives null.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if (( id >> 32 ) != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
			}
			else
			{
				int iid = (int)id;
				if (objList.TryGetValue(iid, out var t))
					return t;
				if (iid < packList.Count)
				{
					var b = packList[iid];
					Weather obj = new Weather();
					// The object is stored in objList before its fields are read, so references
					// back to this index during those reads return it.
					objList[iid] = obj;
				// Each field is read only if its key is present; reference values go through
				// ClassCreator.UnPack with the same list and objList.
				if (b.TryGetValue("Pack_Num", out t))
					obj.Pack_Num = Convert.ToInt32(t);
				if (b.TryGetValue("Type", out t))
					obj.Type = (DangerType)ClassCreator.UnPack(t, packList, objList);
				if (b.TryGetValue("MoveBehaviour", out t))
					obj.MoveBehaviour = (MoveBehaviour)ClassCreator.UnPack(t, packList, objList);
				if (b.TryGetValue("Coord", out t))
					obj.Coord = (HexCoord)ClassCreator.UnPack(t, packList, objList);
				if (b.TryGetValue("ParentArea", out t))
					obj.ParentArea = (Area)ClassCreator.UnPack(t, packList, objList);
				if (b.TryGetValue("ID", out t))
					obj.ID = Convert.ToInt64(t);
					return obj;
				}
			}
			return null;
		}



		// serialize to file
		// serialize to bin file
		public override void SerializeToBinFile(string fileName)
		{
			// The bytes begin with the class name string, which DeserializeBin(byte[]) skips.
			File.WriteAllBytes(fileName, SerializeBin());
		}

		// serialize to zip bin file
		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		// serialize to byteseq
		public override byte[] SerializeBin()
		{

			// The writer is disposed once its bytes have been copied out by ToArray.
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		// serialize to zip byteseq
		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		// full serialize
		public override void SerializeBin(GBufferWriter bw)
		{
			// Layout: class name, Type reference, MoveBehaviour reference, Coord, ParentArea
			// reference, ID. DeserializeBin(GBufferReader) reads the same sequence after the name,
			// so both must change together.
			bw.Write("Weather");
			if (Type == null)
			{
				bw.Write(-1); // null is -1
			}
			else if (Type.Static_ObjectID != 0)
			{
				bw.Write(-2); // static is -2
				bw.Write(Type.Static_ObjectID); // static
			}
			else
			{
				// A non-static object is linked by its HashID; its full data follows only the
				// first time this writer meets that hash, so objects sharing a HashID are written
				// once.
				int hash = Type.HashID; // hash link
				bw.Write(hash); // serialize class link
				if (!bw.ContainSavedObject(hash))
				{
					// The hash is marked before the nested object is written, so a reference back
					// to it from inside writes only the link.
					bw.AddToSaveObject(hash);
					// The nested object writes its own data, which the reader expects to start
					// with the class name it passes to ClassCreator.Create.
					Type.SerializeBin(bw);
				}
			}
			if (MoveBehaviour == null)
			{
				bw.Write(-1); // null is -1
			}
			else if (MoveBehaviour.Static_ObjectID != 0)
			{
				bw.Write(-2); // static is -2
				bw.Write(MoveBehaviour.Static_ObjectID); // static
			}
			else
			{
				int hash = MoveBehaviour.HashID; // hash link
				bw.Write(hash); // serialize class link
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					MoveBehaviour.SerializeBin(bw);
				}
			}
			// Coord is always written inline, with no marker.
			Coord.SerializeBin(bw);
			if (ParentArea == null)
			{
				bw.Write(-1); // null is -1
			}
			else if (ParentArea.Static_ObjectID != 0)
			{
				bw.Write(-2); // static is -2
				bw.Write(ParentArea.Static_ObjectID); // static
			}
			else
			{
				int hash = ParentArea.HashID; // hash link
				bw.Write(hash); // serialize class link
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					ParentArea.SerializeBin(bw);
				}
			}
			// ID is always written here, even when 0, unlike Pack and Save.
			bw.Write(ID);
		}
		// serialize to file
		// serialize to bin file
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		// serialize to zip bin file
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		// serialize to byteseq
		public override byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		// serialize to zip byteseq
		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		// full serialize
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			// Layout: class name, field count, then per field the numeric-pair key, the name key,
			// an int placeholder, the value, and finally the placeholder is overwritten with the
			// position where the value ended. A reader that does not know a key jumps to that
			// position.
			bw.Write("Weather");
			// The reader loops exactly this many times, so this must equal the number of fields
			// written below.
			bw.Write(5); // fields count
			bw.Write(Utils.GetHash(3704101774769851629, 7738885599540941076));
			bw.Write(Utils.GetHash("Type", "DangerType"));
			// curpos is the position of the placeholder itself; the stored end position is
			// absolute, not a length.
			int curpos = bw.Position;
			bw.Write(curpos);
			if (Type == null)
			{
				bw.Write(-1); // null is -1
			}
			else if (Type.Static_ObjectID != 0)
			{
				bw.Write(-2); // static is -2
				bw.Write(Type.Static_ObjectID); // static
			}
			else
			{
				int hash = Type.HashID; // hash link
				bw.Write(hash); // serialize class link
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					// Nested objects use their field-tagged writer too, matching the ReadField
					// entries, which read them with DeserializeBinVersionSafe.
					Type.SerializeBinVersionSafe(bw);
				}
			}
			// update field size
			{
			int endpos = bw.Position;
			// Example: a placeholder at 100 and a value ending at 140 store 140 at position 100,
			// then writing continues at 140. The overwrite must be as wide as the placeholder or
			// later bytes would be damaged.
			bw.Position = curpos;
			bw.Write(endpos);
			bw.Position = endpos;
			}
			bw.Write(Utils.GetHash(2839652944226651587, 4560783796203286785));
			bw.Write(Utils.GetHash("MoveBehaviour", "MoveBehaviour"));
			curpos = bw.Position;
			bw.Write(curpos);
			if (MoveBehaviour == null)
			{
				bw.Write(-1); // null is -1
			}
			else if (MoveBehaviour.Static_ObjectID != 0)
			{
				bw.Write(-2); // static is -2
				bw.Write(MoveBehaviour.Static_ObjectID); // static
			}
			else
			{
				int hash = MoveBehaviour.HashID; // hash link
				bw.Write(hash); // serialize class link
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					MoveBehaviour.SerializeBinVersionSafe(bw);
				}
			}
			// update field size
			{
			int endpos = bw.Position;
			bw.Position = curpos;
			bw.Write(endpos);
			bw.Position = endpos;
			}
			bw.Write(Utils.GetHash(4857269990048804180, 3394243165619188936));
			bw.Write(Utils.GetHash("Coord", "HexCoord"));
			curpos = bw.Position;
			bw.Write(curpos);
			Coord.SerializeBinVersionSafe(bw);
			// update field size
			{
			int endpos = bw.Position;
			bw.Position = curpos;
			bw.Write(endpos);
			bw.Position = endpos;
			}
			bw.Write(Utils.GetHash(822051525290806634, 6009944713301132909));
			bw.Write(Utils.GetHash("ParentArea", "Area"));
			curpos = bw.Position;
			bw.Write(curpos);
			if (ParentArea == null)
			{
				bw.Write(-1); // null is -1
			}
			else if (ParentArea.Static_ObjectID != 0)
			{
				bw.Write(-2); // static is -2
				bw.Write(ParentArea.Static_ObjectID); // static
			}
			else
			{
				int hash = ParentArea.HashID; // hash link
				bw.Write(hash); // serialize class link
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					ParentArea.SerializeBinVersionSafe(bw);
				}
			}
			// update field size
			{
			int endpos = bw.Position;
			bw.Position = curpos;
			bw.Write(endpos);
			bw.Position = endpos;
			}
			bw.Write(Utils.GetHash(3567536618255688389, 8));
			bw.Write(Utils.GetHash("ID", "long"));
			curpos = bw.Position;
			bw.Write(curpos);
			bw.Write(ID);
			// update field size
			{
			int endpos = bw.Position;
			bw.Position = curpos;
			bw.Write(endpos);
			bw.Position = endpos;
			}
		}

		// Deserialize Weather binary file
		public override void DeserializeFromBinFile(string fileName)
		{

			// A missing file is ignored with no error and no change to the object.
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		// Deserialize Weather binary zip file
		public override void DeserializeFromBinFileZip(string fileName)
		{

			if (File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader bw = new GBufferReader(data, 0))
			{
				// Skips the class name, since DeserializeBin(GBufferReader) starts at the Type
				// marker.
				bw.ReadString(); // Class Name
				DeserializeBin(bw);
			}
		}
		public override void DeserializeBinZip(byte[] data)
		{

			using (GBufferReader bw = new GBufferReader(Utils.DecompressData(data), 0))
			{
				bw.ReadString(); // Class Name
				DeserializeBin(bw);
			}
		}
		/// <summary>
		/// Reads fields in SerializeBin order, using the same -1 / -2 / link markers as the
		/// ReadField entries but plain DeserializeBin for nested objects.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int readObject_Type = 0;
			readObject_Type = br.ReadInt32();
			if (readObject_Type == -1)
			{
				Type = null;
			}
			else
			{
				if (readObject_Type == -2)
				{
			long static_type = br.ReadInt64();
			if (static_type != 0 && ClassCreator.StaticObjects.ContainsKey(static_type))
				Type = (DangerType)ClassCreator.StaticObjects[static_type];
			else
				Type = null;
				}
				else
				{
					if (br.ContainReadObject(readObject_Type))
					{
						Type = (DangerType)br.GetReadObject(readObject_Type);
					}
					else
					{
			Type = ClassCreator.Create(br.ReadString()) as DangerType;
			if (Type != null)
			{
				// Registering before reading the nested data lets links back to it, written as
				// bare hashes, resolve to this object.
				br.AddToReadObject(readObject_Type, Type);
				Type.DeserializeBin(br);
			}
					}
				}
			}
			int readObject_MoveBehaviour = 0;
			readObject_MoveBehaviour = br.ReadInt32();
			if (readObject_MoveBehaviour == -1)
			{
				MoveBehaviour = null;
			}
			else
			{
				if (readObject_MoveBehaviour == -2)
				{
			long static_moveBehaviour = br.ReadInt64();
			if (static_moveBehaviour != 0 && ClassCreator.StaticObjects.ContainsKey(static_moveBehaviour))
				MoveBehaviour = (MoveBehaviour)ClassCreator.StaticObjects[static_moveBehaviour];
			else
				MoveBehaviour = null;
				}
				else
				{
					if (br.ContainReadObject(readObject_MoveBehaviour))
					{
						MoveBehaviour = (MoveBehaviour)br.GetReadObject(readObject_MoveBehaviour);
					}
					else
					{
			MoveBehaviour = ClassCreator.Create(br.ReadString()) as MoveBehaviour;
			if (MoveBehaviour != null)
			{
				br.AddToReadObject(readObject_MoveBehaviour, MoveBehaviour);
				MoveBehaviour.DeserializeBin(br);
			}
					}
				}
			}
			// Coord is read with the reader that matches HexCoord.SerializeBin.
			Coord = HexCoord.DeserializeObjectVersionSafe(br);
			int readObject_ParentArea = 0;
			readObject_ParentArea = br.ReadInt32();
			if (readObject_ParentArea == -1)
			{
				ParentArea = null;
			}
			else
			{
				if (readObject_ParentArea == -2)
				{
			long static_parentArea = br.ReadInt64();
			if (static_parentArea != 0 && ClassCreator.StaticObjects.ContainsKey(static_parentArea))
				ParentArea = (Area)ClassCreator.StaticObjects[static_parentArea];
			else
				ParentArea = null;
				}
				else
				{
					if (br.ContainReadObject(readObject_ParentArea))
					{
						ParentArea = (Area)br.GetReadObject(readObject_ParentArea);
					}
					else
					{
			ParentArea = ClassCreator.Create(br.ReadString()) as Area;
			if (ParentArea != null)
			{
				br.AddToReadObject(readObject_ParentArea, ParentArea);
				ParentArea.DeserializeBin(br);
			}
					}
				}
			}
			// ID is read unconditionally, matching SerializeBin, which always writes it.
			ID = br.ReadInt64();
		}
		/// <summary>
		/// Skips the class name and returns a new weather; OnObjectCreated fires before any field
		/// is read.
		/// </summary>
		public static Weather DeserializeObject(byte[] data)
		{
			using (GBufferReader bw = new GBufferReader(data, 0))
			{
				bw.ReadString(); // Class Name
				return DeserializeObject(bw);
			}
		}
		public static Weather DeserializeObject(GBufferReader br)
		{
			Weather ret = new Weather();
			ret.DeserializeBin(br);
			return ret;
		}

		// Deserialize Weather binary file
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			// Any exception stops reading and is logged through Error.AddError, and false is
			// returned; fields read before the failure keep their new values.
			bool result = true;
			try
			{
				int fieldCount = br.ReadInt32();
				for (int i = 0; i < fieldCount; i++)
					DeserializeFieldVersionSafe(br);
			}
			catch (Exception ex)
			{
				result = false;
				Error.AddError($"{ex.Message}", "");
			}
			return result;
		}
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// Reads the two keys and the stored end position. When a reader is found, the end
			// position is not used, so that reader must use exactly the bytes written for the
			// field. When neither key is known, the position jumps to the end of the value.
			string hashFieldName = br.ReadString();
			string fieldName = br.ReadString();
			int curPos = br.ReadInt32();
			if (ReadField.ContainsKey(hashFieldName))
			ReadField[hashFieldName](br, this);
			else
			{
				// The hash-key miss is logged even when the name-key lookup then succeeds.
				Error.AddError($"DeserializeBinVersionSafe: HashID Weather.{fieldName} not found. Try load by hashName...", "");
			if (ReadField.ContainsKey(fieldName))
			ReadField[fieldName](br, this);
			else
			{
				Error.AddError($"DeserializeBinVersionSafe: HashName Weather.{fieldName} not found. Goto next field.", "");
				br.Position = curPos;
			}
			}
		}

		// Deserialize Weather binary zip file
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{

			if (File.Exists(fileName))
			{
				// The file is decompressed before the versioned read; a missing file is ignored.
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		// Deserialize Weather binary file
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{

			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}

		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader bw = new GBufferReader(data, 0))
			{
				// Skips the class name written by SerializeBinVersionSafe before the field count.
				bw.ReadString(); // Class Name
				DeserializeBinVersionSafe(bw);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{

			using (GBufferReader bw = new GBufferReader(Utils.DecompressData(data), 0))
			{
				bw.ReadString(); // Class Name
				DeserializeBinVersionSafe(bw);
			}
		}
		public static Weather DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader bw = new GBufferReader(data, 0))
			{
				bw.ReadString(); // Class Name
				return DeserializeObjectVersionSafe(bw);
			}
		}
		/// <summary>
		/// The boolean result of the versioned read is dropped, so a partly read weather is
		/// returned after a failure.
		/// </summary>
		public static Weather DeserializeObjectVersionSafe(GBufferReader br)
		{
			Weather ret = new Weather();
			ret.DeserializeBinVersionSafe(br);
			return ret;
		}


		// Calc Weather size
		public override void CalcMaxSize(ProgressCalc pc)
		{
			// Adds up the progress steps Save will report: one at the start and one at the end. A
			// reference with a non-zero ObjectID adds one step, a non-static object seen for the
			// first time adds its own count, and a repeat adds one step. Example: a new Type, a
			// null MoveBehaviour, a static ParentArea and a non-zero ID give 1 + Type's count +
			// Coord's count + 1 + 1 + 1.
			pc.MaxValue++;
			if (Type != null)
			{
				if (Type.DangerType_ObjectID != 0)
				{
					pc.IncMax();
				}
				else
				{
					// ObjSet is keyed by GetHashCode, so one object reached through several fields
					// is counted in full only once.
					if (!pc.ObjSet.Contains(Type.GetHashCode()))
					{
						pc.ObjSet.Add(Type.GetHashCode());
						Type.CalcMaxSize(pc);
					}
					else
						pc.IncMax();
				}
			}
			if (MoveBehaviour != null)
			{
				if (MoveBehaviour.MoveBehaviour_ObjectID != 0)
				{
					pc.IncMax();
				}
				else
				{
					if (!pc.ObjSet.Contains(MoveBehaviour.GetHashCode()))
					{
						pc.ObjSet.Add(MoveBehaviour.GetHashCode());
						MoveBehaviour.CalcMaxSize(pc);
					}
					else
						pc.IncMax();
				}
			}
			Coord.CalcMaxSize(pc);
			if (ParentArea != null)
			{
				if (ParentArea.Area_ObjectID != 0)
				{
					pc.IncMax();
				}
				else
				{
					if (!pc.ObjSet.Contains(ParentArea.GetHashCode()))
					{
						pc.ObjSet.Add(ParentArea.GetHashCode());
						ParentArea.CalcMaxSize(pc);
					}
					else
						pc.IncMax();
				}
			}
			if (ID != 0)
				pc.IncMax();
			pc.MaxValue++;
		}


		// serialize to file
		// serialize to string classID#ObjectID#field=value...
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				// Progress totals are computed before writing, so the saver can report against a
				// known maximum.
				CalcMaxSize(prg);
			}
			byte[] str = null;
			// Save builds the text in memory and writes the file at the end; SaveStr hands the
			// file name to FileStringSaver instead.
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "Weather", "67285CB16C0133A5", $"{(uint)GetHashCode()}", "");
				str = fs.ToArray();
			}
			File.WriteAllBytes(fileName, str);
		}
		// pack to classID#ObjectID#field=value... One line.
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "Weather", "67285CB16C0133A5", $"{(uint)GetHashCode()}", "");
			}
		}
		// full pack. Save all objects
		// Graph code
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// Writes an 'O' opening record, one record or nested block per field, and an 'E' end
			// record carrying objID, which Load uses to stop. A non-static object is saved in full
			// the first time this saver meets its hash code; later uses write a 'P' record
			// carrying only that hash.
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "67285CB16C0133A5", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			if (Type != null)
			{
			if (Type.DangerType_ObjectID != 0)
			{
				fs.Write(new FSItem('P') { Name = "Type", ClassID = "6B660B734E061114", FieldType = "Class", FieldID = "33679CF0610D0CED", StaticID = $"{Type.DangerType_ObjectID}" });
			}
			else
			{
				if (!fs.ObjSet.Contains(Type.GetHashCode()))
				{
					// The hash is added before the nested save, so a reference back to this object
					// from inside becomes a 'P' record.
					fs.ObjSet.Add(Type.GetHashCode());
					Type.Save(fs, "Type", "33679CF0610D0CED", $"{(uint)Type.GetHashCode()}");
				}
				else
				{
					fs.Write(new FSItem('P') { Name = "Type", Hash = $"{(uint)Type.GetHashCode()}", ClassID = "6B660B734E061114", FieldType = "Class", FieldID = "33679CF0610D0CED" });
				}
			}
			}
			if (MoveBehaviour != null)
			{
			if (MoveBehaviour.MoveBehaviour_ObjectID != 0)
			{
				fs.Write(new FSItem('P') { Name = "MoveBehaviour", ClassID = "3F4B28B2D60DF101", FieldType = "Class", FieldID = "2768794EC2058DC3", StaticID = $"{MoveBehaviour.MoveBehaviour_ObjectID}" });
			}
			else
			{
				if (!fs.ObjSet.Contains(MoveBehaviour.GetHashCode()))
				{
					fs.ObjSet.Add(MoveBehaviour.GetHashCode());
					MoveBehaviour.Save(fs, "MoveBehaviour", "2768794EC2058DC3", $"{(uint)MoveBehaviour.GetHashCode()}");
				}
				else
				{
					fs.Write(new FSItem('P') { Name = "MoveBehaviour", Hash = $"{(uint)MoveBehaviour.GetHashCode()}", ClassID = "3F4B28B2D60DF101", FieldType = "Class", FieldID = "2768794EC2058DC3" });
				}
			}
			}
			// Coord is always saved in full as its own nested block.
			Coord.Save(fs, "Coord", "43687D522F062D54", $"{(uint)Coord.GetHashCode()}");
			if (ParentArea != null)
			{
			if (ParentArea.Area_ObjectID != 0)
			{
				fs.Write(new FSItem('P') { Name = "ParentArea", ClassID = "53679CDFEC0D066D", FieldType = "Class", FieldID = "0B688381C006CD6A", StaticID = $"{ParentArea.Area_ObjectID}" });
			}
			else
			{
				if (!fs.ObjSet.Contains(ParentArea.GetHashCode()))
				{
					fs.ObjSet.Add(ParentArea.GetHashCode());
					ParentArea.Save(fs, "ParentArea", "0B688381C006CD6A", $"{(uint)ParentArea.GetHashCode()}");
				}
				else
				{
					fs.Write(new FSItem('P') { Name = "ParentArea", Hash = $"{(uint)ParentArea.GetHashCode()}", ClassID = "53679CDFEC0D066D", FieldType = "Class", FieldID = "0B688381C006CD6A" });
				}
			}
			}
			// ID is omitted when 0, so Load leaves the existing ID unchanged in that case.
			if (ID != 0)
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = $"{ID}" });
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
		// load from file
		// deserialize from string classID#ObjectID#field=value...
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			// A missing file is ignored.
			if (File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				{
					Load(fs);
				}
			}
		}
		// unpack from classID#ObjectID#field=value... One line.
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
		// deserialize from classID#ObjectID#field=value...
		// full unpack. Load all objects form string
		// Graph code
		public override void Load(FileStringLoader sr)
		{
			// Reads records until an 'E' record or the end of input, switching on FieldID. Records
			// whose FieldID matches no case are passed over one at a time. A field whose record
			// has the expected type and class is decoded; otherwise records are consumed up to
			// that field's own 'E' record.
			while (!sr.EndFile)
			{
				var r = sr.Read();
				if (r.Mode == 'E') break;
				// Type field Class ID = 6B660B734E061114
				switch (r.FieldID)
				{
					case "33679CF0610D0CED": // Type
					{ // Class code
						{ // Old version safe for field "Type"
							var r1 = r;
							if (r.FieldType == "Class" && r.ClassID == "6B660B734E061114")
							{
								if (r1.Mode != 'E' || (r1.Mode == 'E' && r1.FieldID != "33679CF0610D0CED"))
								{
									// A registered static ID is used first, then an object already
									// loaded under the same hash. Only a record that is not 'P'
									// opens a new nested object, so a 'P' record whose hash is
									// unknown sets the field to null.
									long.TryParse(r1.StaticID, out var staticObjectID);
									uint.TryParse(r1.Hash, out var nextID);
									DangerType v = null;
									if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
										v = (DangerType)ClassCreator.StaticObjects[staticObjectID];
									else
		if (nextID != 0 && sr.Exists(nextID))
										v = (DangerType)sr.Objects[nextID];
									else
										if (r1.Mode != 'P')
									{
										v = new DangerType();
										// The new object is registered under its hash before its
										// records are read, so later 'P' records with that hash
										// resolve to it.
										if (nextID != 0) sr.Objects[nextID] = v;
			v.Load(sr);
									}

									Type = v;
								}
								continue;
							}
							else
							{
								if (r1.Mode == 'E' && (r1.Mode != 'E' || r1.FieldID == "33679CF0610D0CED"))
								{
									continue;
								}
							}
						}
						// Skips a Type block of an unexpected class by consuming records up to the
						// end record for this field.
						while (!sr.EndFile)
						{
							r = sr.Read();
							if (r.Mode == 'E' && r.FieldID == "33679CF0610D0CED")
								break;
						}
						continue;
					}
					case "2768794EC2058DC3": // MoveBehaviour
					{ // Class code
						{ // Old version safe for field "MoveBehaviour"
							var r1 = r;
							if (r.FieldType == "Class" && r.ClassID == "3F4B28B2D60DF101")
							{
								if (r1.Mode != 'E' || (r1.Mode == 'E' && r1.FieldID != "2768794EC2058DC3"))
								{
									long.TryParse(r1.StaticID, out var staticObjectID);
									uint.TryParse(r1.Hash, out var nextID);
									MoveBehaviour v = null;
									if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
										v = (MoveBehaviour)ClassCreator.StaticObjects[staticObjectID];
									else
		if (nextID != 0 && sr.Exists(nextID))
										v = (MoveBehaviour)sr.Objects[nextID];
									else
										if (r1.Mode != 'P')
									{
										v = new MoveBehaviour();
										if (nextID != 0) sr.Objects[nextID] = v;
			v.Load(sr);
									}

									MoveBehaviour = v;
								}
								continue;
							}
							else
							{
								if (r1.Mode == 'E' && (r1.Mode != 'E' || r1.FieldID == "2768794EC2058DC3"))
								{
									continue;
								}
							}
						}
						while (!sr.EndFile)
						{
							r = sr.Read();
							if (r.Mode == 'E' && r.FieldID == "2768794EC2058DC3")
								break;
						}
						continue;
					}
					case "43687D522F062D54": // Coord
					{ // Old version safe for field "Coord"
						{
							var r1 = r;
							if (r.FieldType == "Class" && r.ClassID == "2F1AC62CF80774C8")
							{
								if (r1.Mode != 'E' || (r1.Mode == 'E' && r1.FieldID != "43687D522F062D54"))
								{
									// HexCoord reads its own records from the same loader, so Load
									// continues after the Coord block.
									Coord = new HexCoord(sr);
								}
								continue;
							}
							else
							{
								if (r1.Mode == 'E' && (r1.Mode != 'E' || r1.FieldID == "43687D522F062D54"))
								{
									continue;
								}
							}
						}
						while (!sr.EndFile)
						{
							r = sr.Read();
							if (r.Mode == 'E' && r.FieldID == "43687D522F062D54")
								break;
						}
						continue;
					}
					case "0B688381C006CD6A": // ParentArea
					{ // Class code
						{ // Old version safe for field "ParentArea"
							var r1 = r;
							if (r.FieldType == "Class" && r.ClassID == "53679CDFEC0D066D")
							{
								if (r1.Mode != 'E' || (r1.Mode == 'E' && r1.FieldID != "0B688381C006CD6A"))
								{
									long.TryParse(r1.StaticID, out var staticObjectID);
									uint.TryParse(r1.Hash, out var nextID);
									Area v = null;
									if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
										v = (Area)ClassCreator.StaticObjects[staticObjectID];
									else
		if (nextID != 0 && sr.Exists(nextID))
										v = (Area)sr.Objects[nextID];
									else
										if (r1.Mode != 'P')
									{
										v = new Area();
										if (nextID != 0) sr.Objects[nextID] = v;
			v.Load(sr);
									}

									ParentArea = v;
								}
								continue;
							}
							else
							{
								if (r1.Mode == 'E' && (r1.Mode != 'E' || r1.FieldID == "0B688381C006CD6A"))
								{
									continue;
								}
							}
						}
						while (!sr.EndFile)
						{
							r = sr.Read();
							if (r.Mode == 'E' && r.FieldID == "0B688381C006CD6A")
								break;
						}
						continue;
					}
					case "31826FA7165422C5": // ID
					{ // Long
						// A Long record is parsed with AsLong; a record of any other type is
						// skipped along with everything up to the ID end record.
						if (r.FieldType == "Long")
						{
							if (r.Mode != 'E' || r.FieldID != "31826FA7165422C5")
							{
								ID = r.AsLong();
							}
						}
						else
						{
							if (r.Mode != 'E' || (r.Mode == 'E' && r.FieldID != "31826FA7165422C5"))
							{
								while (!sr.EndFile)
								{
									r = sr.Read();
									if (r.Mode == 'E' && r.FieldID == "31826FA7165422C5")
										break;
								}
							}
						}
						continue;
					}
				}
			}
		}

		/// <summary>
		/// Only the "Weather" child with at least one field is applied. RootObject is freed in the
		/// finally block whether or not applying throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader stringReader = new GStringReader(data))
			{
				if (stringReader.RootObject != null)
				{
					ReadItem mi = stringReader.RootObject.ReadObject("Weather");
					try
					{
						if (mi != null && mi.Fields != null && mi.Fields.Count > 0)
						{
							LoadMod(mi);
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						stringReader.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Changes only the fields present in sr and leaves absent ones as they are, unlike
		/// Deserialize, which resets them first.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null)
				return;
			long valueID = 0;
			ReadItem mi = null;
			if (sr.Exists("Type"))
			{
			mi = sr.ReadObject("Type");
			if (mi != null)
			{
				// With a ValueID, the field is replaced by the static object registered under it.
				// An unknown id or 0 leaves the field unchanged. Without a ValueID, the existing
				// object is modified in place and is passed its own sub-item mi.
				if (mi.Exists("ValueID"))
				{
					valueID = mi.ReadInt64("ValueID");
					if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID))
						Type = (DangerType)ClassCreator.AllStaticObjects[valueID];
				}
				else
					Type?.LoadMod(mi);
			}
			}
			if (sr.Exists("MoveBehaviour"))
			{
			mi = sr.ReadObject("MoveBehaviour");
			if (mi != null)
			{
				if (mi.Exists("ValueID"))
				{
					valueID = mi.ReadInt64("ValueID");
					if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID))
						MoveBehaviour = (MoveBehaviour)ClassCreator.AllStaticObjects[valueID];
				}
				else
					MoveBehaviour.LoadMod(mi);
			}
			}
			if (sr.Exists("Coord"))
			{
				// Coord is given the Weather's whole item sr, not a "Coord" sub-item.
				Coord.LoadMod(sr);
			}
			if (sr.Exists("ParentArea"))
			{
			mi = sr.ReadObject("ParentArea");
			if (mi != null)
			{
				if (mi.Exists("ValueID"))
				{
					valueID = mi.ReadInt64("ValueID");
					if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID))
						ParentArea = (Area)ClassCreator.AllStaticObjects[valueID];
				}
				else
					ParentArea.LoadMod(mi);
			}
			}
			if (sr.Exists("ID"))
			{
				// ID is overwritten directly when present.
				ID = sr.ReadInt64("ID");
			}
		}
		public override void InitMod(string data)
		{
			using (GStringReader stringReader = new GStringReader(data))
			{
				if (stringReader.RootObject != null)
				{
					ReadItem mi = stringReader.RootObject.ReadObject("Weather");
					try
					{
						if (mi != null && mi.Fields != null && mi.Fields.Count > 0)
						{
							InitMod(mi);
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						stringReader.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Like LoadMod but applies only ValueID replacements with registered static objects; items
		/// without ValueID, Coord and ID are ignored.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null)
				return;
			long valueID = 0;
			ReadItem mi = null;
			if (sr.Exists("Type"))
			{
			mi = sr.ReadObject("Type");
			if (mi != null)
			{
				if (mi.Exists("ValueID"))
				{
					valueID = mi.ReadInt64("ValueID");
					if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID))
						Type = (DangerType)ClassCreator.AllStaticObjects[valueID];
				}
			}
			}
			if (sr.Exists("MoveBehaviour"))
			{
			mi = sr.ReadObject("MoveBehaviour");
			if (mi != null)
			{
				if (mi.Exists("ValueID"))
				{
					valueID = mi.ReadInt64("ValueID");
					if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID))
						MoveBehaviour = (MoveBehaviour)ClassCreator.AllStaticObjects[valueID];
				}
			}
			}
			if (sr.Exists("ParentArea"))
			{
			mi = sr.ReadObject("ParentArea");
			if (mi != null)
			{
				if (mi.Exists("ValueID"))
				{
					valueID = mi.ReadInt64("ValueID");
					if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID))
						ParentArea = (Area)ClassCreator.AllStaticObjects[valueID];
				}
			}
			}
		}
		public override string Serialize(string tag_name)
		{
			// An empty tag falls back to "Weather", the tag Deserialize also uses by default.
			if (tag_name == "")
				tag_name = "Weather";
			using (GStringWriter stringWriter = new GStringWriter())
			{
				Serialize(stringWriter, tag_name);
				return stringWriter.ToString();
			}
		}
		/// <summary>
		/// Writes ClassID, then each reference as X.ObjectID when it has a static ID, or as X.Hash
		/// followed by the full nested object the first time this writer's ObjSet meets that hash.
		/// Coord is always nested and ID is always written, even 0.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "Weather";
			if (sw == null)
				sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// Deserialize(string) reads fields only when ClassID equals this constant, so the two
			// must match.
			sw.WriteField("ClassID", 7433293102065988517);
			if (Type != null)
			{
			if (Type.DangerType_ObjectID != 0)
				sw.WriteField("Type.ObjectID", Type.DangerType_ObjectID);
			else
			{
				sw.WriteField("Type.Hash", Type.GetHashCode());
				if (!sw.ObjSet.Contains(Type.GetHashCode()))
				{
				Type.Serialize(sw, "Type");
				sw.ObjSet.Add(Type.GetHashCode());
				}
			}
			}
			if (MoveBehaviour != null)
			{
			if (MoveBehaviour.MoveBehaviour_ObjectID != 0)
				sw.WriteField("MoveBehaviour.ObjectID", MoveBehaviour.MoveBehaviour_ObjectID);
			else
			{
				sw.WriteField("MoveBehaviour.Hash", MoveBehaviour.GetHashCode());
				if (!sw.ObjSet.Contains(MoveBehaviour.GetHashCode()))
				{
				MoveBehaviour.Serialize(sw, "MoveBehaviour");
				sw.ObjSet.Add(MoveBehaviour.GetHashCode());
				}
			}
			}
			Coord.Serialize(sw, "Coord");
			if (ParentArea != null)
			{
			if (ParentArea.Area_ObjectID != 0)
				sw.WriteField("ParentArea.ObjectID", ParentArea.Area_ObjectID);
			else
			{
				sw.WriteField("ParentArea.Hash", ParentArea.GetHashCode());
				if (!sw.ObjSet.Contains(ParentArea.GetHashCode()))
				{
				ParentArea.Serialize(sw, "ParentArea");
				sw.ObjSet.Add(ParentArea.GetHashCode());
				}
			}
			}
			sw.WriteField("ID", ID);
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when there is no root or the tag is missing or has no fields. A new Weather
		/// is returned even when ClassID does not match, but its fields are then left unread.
		/// </summary>
		public static Weather Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
				tag_name = "Weather";
			using (GStringReader stringReader = new GStringReader(data))
			{
				if (stringReader.RootObject != null)
				{
					ReadItem mi = stringReader.RootObject.ReadObject(tag_name);
					try
					{
						if (mi != null && mi.Fields != null && mi.Fields.Count > 0)
						{
							var obj = new Weather();
							if (mi.ReadInt64("ClassID") == 7433293102065988517)
								obj.Deserialize(mi, isStatic);
							return obj;
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						stringReader.RootObject.Free();
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Resets the references to null and Coord to a new HexCoord first, so any field missing
		/// from sr ends at its default. A reference comes from a registered static ID, from an
		/// object already read under the same hash, or from a new object built from its sub-item.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Type = null;
			MoveBehaviour = null;
			Coord = new HexCoord();
			ParentArea = null;
			if (sr != null)
			{
				int hashID = 0;
				long staticObjectID = 0;
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					// With isStatic set, the weather registers itself under its StaticObjectID
					// unless that ID is already taken, so the first registration wins.
					Weather_ObjectID = sr.ReadInt64("StaticObjectID");
					if (Weather_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Weather_ObjectID))
						ClassCreator.AllStaticObjects[Weather_ObjectID] = this;
				}
				if (sr.Exists("Type.ObjectID"))
				{
					staticObjectID = sr.ReadInt64("Type.ObjectID");
					if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
						Type = (DangerType)ClassCreator.StaticObjects[staticObjectID];
				}
				else
					if (sr.Exists("Type") || sr.Exists("Type.Hash"))
				{
					// A hash of 0 means the nested object is built but not shared through
					// StringReader.Objects.
					hashID = sr.ReadInt32("Type.Hash");
					if (hashID != 0 && sr.StringReader.Exists(hashID))
						Type = (DangerType)sr.StringReader.Objects[hashID];
					else
					{
						Type = new DangerType();
						var tsr = sr.ReadObject("Type");
						Type.Deserialize(tsr, isStatic);
						// The object is registered only after its own Deserialize returns, so
						// later fields with the same hash reuse the fully read object.
						if (hashID != 0)
							sr.StringReader.Objects[hashID] = Type;
					}
				}
				if (sr.Exists("MoveBehaviour.ObjectID"))
				{
					staticObjectID = sr.ReadInt64("MoveBehaviour.ObjectID");
					if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
						MoveBehaviour = (MoveBehaviour)ClassCreator.StaticObjects[staticObjectID];
				}
				else
					if (sr.Exists("MoveBehaviour") || sr.Exists("MoveBehaviour.Hash"))
				{
					hashID = sr.ReadInt32("MoveBehaviour.Hash");
					if (hashID != 0 && sr.StringReader.Exists(hashID))
						MoveBehaviour = (MoveBehaviour)sr.StringReader.Objects[hashID];
					else
					{
						MoveBehaviour = new MoveBehaviour();
						var tsr = sr.ReadObject("MoveBehaviour");
						MoveBehaviour.Deserialize(tsr, isStatic);
						if (hashID != 0)
							sr.StringReader.Objects[hashID] = MoveBehaviour;
					}
				}
				if (sr.Exists("Coord"))
				{
					// Coord is rebuilt from its sub-item with false passed for the static flag,
					// whatever isStatic is.
					Coord = new HexCoord(sr.ReadObject("Coord"), false);
				}
				if (sr.Exists("ParentArea.ObjectID"))
				{
					staticObjectID = sr.ReadInt64("ParentArea.ObjectID");
					if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
						ParentArea = (Area)ClassCreator.StaticObjects[staticObjectID];
				}
				else
					if (sr.Exists("ParentArea") || sr.Exists("ParentArea.Hash"))
				{
					hashID = sr.ReadInt32("ParentArea.Hash");
					if (hashID != 0 && sr.StringReader.Exists(hashID))
						ParentArea = (Area)sr.StringReader.Objects[hashID];
					else
					{
						ParentArea = new Area();
						var tsr = sr.ReadObject("ParentArea");
						ParentArea.Deserialize(tsr, isStatic);
						if (hashID != 0)
							sr.StringReader.Objects[hashID] = ParentArea;
					}
				}
				ID = sr.ReadInt64("ID");
			}
		}
	}
}
