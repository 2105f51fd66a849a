/*
 * Holds a tower as a list of rooms on integer grid coordinates, checks room construction against
 * the player's magic score and queues it, and moves the room list through several storage formats:
 * pack dictionaries, plain and version-safe binary, a stream of FSItem records, and tagged text.
 * Each writer walks Rooms in order and writes a room in one of three ways. A registered static
 * room is written as a reference to its ID, a room already written in the same pass as a
 * back-reference, and any other room in full through its own method of the same format. The
 * matching readers rebuild Rooms by the same rules, so a room listed twice comes back as one
 * shared instance.
 */
using System;
using System.Collections.Generic;
using Cards;
using DeExtensions;
using Debug = UnityEngine.Debug;


namespace LogicEngine
{
	public class Spire : IPackable, IClonable
	{
		/// <summary>
		/// Static hook raised by the parameterless constructor after the hash is assigned and
		/// before the Portal is added; the copy constructor does not raise it.
		/// </summary>
		public static Action<Spire> OnObjectCreated;

		/// <summary>
		/// Zero means not yet assigned; the copy constructor leaves it zero.
		/// </summary>
		private int hashID;

		public int HashID
		{
			get
			{
				// A zero hash is replaced on first read by ClassCreator.NewHash, so copies get
				// their own hash lazily. Binary writers key back-references on this value, as
				// SerializeBin does with each room's HashID.
				if (hashID == 0)
					System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}

		/// <summary>
		/// Builds a room object without adding it to Rooms or charging its cost. Orangerie and
		/// Scriptorium types get their own subclasses; every other type, Portal included, is a
		/// plain BaseRoom. Callers add the result to Rooms themselves, as InitCreate does.
		/// </summary>
		public BaseRoom CreateRoom(RoomType roomType, DoubleInt pos)
		{
			BaseRoom room = null;
			if (roomType == GameData.Rooms_Obj.Orangerie)
				room = new OrangerieRoom();
			else if (roomType == GameData.Rooms_Obj.Scriptorium)
				room = new MagicStudyRoom();
			else
				room = new BaseRoom();

            room.Type = roomType;
            room.Coordinate = pos;
			return room;
		}
		public void BuildRoom(RoomType roomType, DoubleInt pos)
		{
			// Queues the build as a command on the game logic instead of changing Rooms now, so
			// the room appears only when that command runs. This call does no checks itself;
			// CanBuildRoom holds them.
			SM.GameLogic.AddCommand(new BuildRoomCommand(roomType, pos));
		}

		/// <summary>
		/// Fails when the type reports itself built, the cell is taken, or the score can't cover
		/// the cost. Example: a free cell on floor 2 whose table cost is 5, for a room costing 10,
		/// needs a magic score of at least 15.
		/// </summary>
		public bool CanBuildRoom(RoomType roomType, DoubleInt pos)
		{
			if (roomType.IsBuilt())
				return false;

			if (GetRoom(pos) != null)
				return false;

			var cost = GetRoomCost(roomType, pos);
			if (!CanPay(cost))
				return false;
				
			return true;
		}

		public int GetRoomCost(RoomType roomType, DoubleInt pos)
		{
			// The type's own price plus a surcharge looked up by the row (Y) of the target cell,
			// so the same room costs differently per floor.
			return roomType.RoomCost + GetFloorCost(pos.Y);
		}

		public int GetFloorCost(int floor)
		{
			// Table entries pair a floor number in X with its cost in Y; the first entry whose X
			// equals the floor is used.
			return GameData.RoomCostTable.Cost.Find(i => i.X == floor).Y;
		}

		/// <summary>
		/// Only compares; the score is not reduced here.
		/// </summary>
		public bool CanPay(int cost)
		{
			// check if player has enough magic points
			return SM.Game.ScoreContainer.MagicScore >= cost;

		}

		public BaseRoom GetRoom(RoomType roomType)
		{
			// Returns the first room of that type, or null when there is none.
			return Rooms.Find(room => room.Type == roomType);
		}
		public bool PosIsEmpty(DoubleInt pos)
		{
			return GetRoom(pos) == null;
		}
		public BaseRoom GetRoom(DoubleInt pos)
		{
			// Compares whole coordinates and returns the first room at that cell or null, which
			// PosIsEmpty and CanBuildRoom rely on.
			return Rooms.Find(room => room.Coordinate == pos);
		}

		void InitCreate()
		{
			// Every new tower starts with a Portal at the origin. This runs from both
			// constructors, so it also runs when a tower is loaded; a copied tower already holds
			// its source's Portal.
			if (PosIsEmpty(new DoubleInt(0, 0)))
				Rooms.Add( CreateRoom(GameData.Rooms_Obj.Portal, new DoubleInt(0, 0)));
		}
		#region Auto Generated Code
				/// <summary>
				/// Thirteen grid cells spanning columns -1 to 1 and rows -2 to 3, including the
				/// origin where the Portal sits.
				/// </summary>
				public List<DoubleInt> BuildScheme = new List<DoubleInt>()
		{
			new DoubleInt(0,3),
			new DoubleInt(0,2),
			new DoubleInt(-1,1),
			new DoubleInt(0,1),
			new DoubleInt(1,1),
			new DoubleInt(-1,0),
			new DoubleInt(0,0),
			new DoubleInt(1,0),
			new DoubleInt(-1,-1),
			new DoubleInt(0,-1),
			new DoubleInt(1,-1),
			new DoubleInt(-1,-2),
			new DoubleInt(0,-2),
		};

		/// <summary>
		/// Room list in insertion order; the binary and FSItem formats write null slots as explicit
		/// null markers.
		/// </summary>
		public List<BaseRoom> Rooms = new List<BaseRoom>();

		public Spire()
		{
			// The hash is assigned eagerly here, and OnObjectCreated fires before InitCreate, so
			// handlers see a tower with an empty room list.
			hashID = ClassCreator.NewHash;
			if (Spire.OnObjectCreated != null)
				Spire.OnObjectCreated(this);
			
			InitCreate();
		}

		public virtual void GetFieldList( List<object> list, bool goInDeep = false)
		{
		}

		public virtual void GetAbilityFieldList( List<object> list, bool goInDeep = false)
		{
		}

		~Spire()
		{
		}

		/// <summary>
		/// Shares obj's list instance instead of copying it, so later changes made through either
		/// tower show in both; the copy constructor builds a separate list.
		/// </summary>
		public void CopyFrom(Spire obj)
		{
			if (obj==null)
				return;
			Rooms = obj.Rooms;
		}

		/// <summary>
		/// Copies Rooms into a new list of the same length and order, keeping null slots. It
		/// assigns no hash and raises no OnObjectCreated; HashID fills the hash on first read. A
		/// null source returns before InitCreate and leaves an empty list without a Portal.
		/// </summary>
		public Spire(Spire obj)
		{
			if (obj==null)
				return;
			
				
			if (obj.Rooms!=null)
			{
				Rooms = new List<BaseRoom>();
				for (int i=0;i<obj.Rooms.Count;i++)
				{
					if (obj.Rooms[i]!=null)
					{
						// Rooms registered as static objects are shared by reference. All other
						// rooms are copied through their own class's CloneObject.
						if (ClassCreator.StaticObjects.ContainsKey(obj.Rooms[i].Static_ObjectID))
						{
							Rooms.Add(obj.Rooms[i]);
						}
						else
						{
							Rooms.Add((BaseRoom)((IClonable)obj.Rooms[i]).CloneObject());
						}
					}
					else
					{
						Rooms.Add(null);
					}
				}
			}
			else
				Rooms = null;

						InitCreate();
		}

		/// <summary>
		/// Removes every room, the Portal included; nothing here adds it back.
		/// </summary>
		public void Clear()
		{
			if (Rooms!=null)
			{
				Rooms.Clear();
			}
						
		}

		/// <summary>
		/// Same result as the copy constructor; CloneObject is its IClonable form.
		/// </summary>
		public Spire Clone()
		{
			return new Spire(this);
		}
		public object CloneObject()
		{
			return new Spire(this);
		}
	    /// <summary>
	    /// Nonzero only for towers registered as static objects; Pack uses it to write a reference
	    /// instead of the data.
	    /// </summary>
	    public long Static_ObjectID { get { return Spire_ObjectID; }}

	    /// <summary>
	    /// Pack_Num is this tower's index in the pack list of the pass named by Pack_ID; a matching
	    /// Pack_ID means the tower was already packed in the current pass.
	    /// </summary>
	    public int Pack_Num;
	    public long Pack_ID;
		public Spire PrototypeObject;

		public long Spire_ObjectID;



		public string EditorObjectName{get;set;}


		/// <summary>
		/// Starts a new packing pass keyed by the current clock ticks, so Pack_ID values left by
		/// earlier passes don't match. UnPackObject reads the root back from index 0.
		/// </summary>
		public List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			long packID = DateTime.Now.Ticks;
			Pack(packList,packID);
			return packList;
		}
		/// <summary>
		/// Returns a reference string made of the type name, '#', and a number: the static ID for
		/// registered statics, otherwise the pack index. Pack_ID and Pack_Num are stored before the
		/// rooms are packed, so a room pointing back to this tower gets the reference instead of
		/// recursing. Example: a tower packed at index 0 returns "Spire#0".
		/// </summary>
		public object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string name = GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return name + "#" + Static_ObjectID;
			if (this.Pack_ID == packID)
				return name + "#" + this.Pack_Num;


			var pack = new Dictionary<string, object>();
			int Pack_Num = Global.AddItem(packList,pack);
			this.Pack_ID = packID;
			this.Pack_Num = Pack_Num;
			pack["Pack_Num"] = Pack_Num;
			
			
			if (Rooms!=null)
			{
				List<object> Rooms_PackList = new List<object>();
				foreach (var item in Rooms)
				{
					// Each entry holds whatever the room's Pack returns, normally its reference
					// string, which ClassCreator.UnPack turns back into a room.
					Rooms_PackList.Add(item.Pack(packList, packID));
				}
				pack["Rooms"] = Rooms_PackList;
			}
			
			return name + "#" + Pack_Num;
		}

		#region :: Read and Write

		public static Spire UnPackObject(List<Dictionary<string, object>> packList)
		{
			// Empty or null input gives null. One object cache serves the whole unpack, so shared
			// and cyclic references resolve to one instance.
			if (packList == null || packList.Count == 0 || packList[0] == null)
				return null;
			Dictionary<int, object> objList = new Dictionary<int, object>();
			return (Spire)UnPack(packList,0,objList);
		}
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			

			// An id with any bit set above the low 32 is treated as a static object key; otherwise
			// its low 32 bits index packList. Example: id 3 reads packList[3], while 1L<<32 goes
			// to ClassCreator.StaticObjects.
			int ID = (int)id;
			if (id>>32!=0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
			}
			else
			{
				object cachedItem;
				if (objList.TryGetValue(ID,out cachedItem))
					return cachedItem;
					
				if (ID < packList.Count)
				{
					var pack = packList[ID];
					// The new tower is cached before its rooms are read, so a room referring back
					// gets this instance. The parameterless constructor raises OnObjectCreated and
					// adds a Portal, and a Rooms entry then replaces the whole list.
					var item = new Spire();
					objList[ID] = item;
					
					if (pack.TryGetValue("Pack_Num",out cachedItem))
						item.Pack_Num = Convert.ToInt32(cachedItem);
						
					if (pack.TryGetValue("Rooms",out cachedItem))
					{
						var Rooms_PackList = (List<object>)cachedItem;
						item.Rooms = new List<BaseRoom>(Rooms_PackList.Count);
						foreach (var Rooms_item in Rooms_PackList)
						{
							item.Rooms.Add((BaseRoom)ClassCreator.UnPack(Rooms_item,packList,objList));
						}
					}
					

					return item;
				}
			}
			// Unknown static ids and indexes past the end of packList both give null.
			return null;
		}
		public void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, this.SerializeBin());
		}
		public void SerializeToBinFileZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
		}
		/// <summary>
		/// Returns the written buffer after Utils.CompressData; SerializeBinZip returns it
		/// uncompressed.
		/// </summary>
		public byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		public byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		
		/// <summary>
		/// Layout: the name "Spire", then the room count or -1 for a null list, then per room -1
		/// for null, -2 plus the 64-bit static ID, or the room's HashID followed by its body the
		/// first time that HashID reaches this writer. DeserializeBin starts after the name, which
		/// a parent's reader passes to ClassCreator.Create, as this class does for its rooms.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			bw.Write("Spire");
			if (Rooms==null)
			{
				bw.Write((int)-1);
			}
			else
			{
				bw.Write(Rooms.Count);
				for (int i=0;i<Rooms.Count;i++)
				{
					if (Rooms[i]==null)
					{
						bw.Write((int)-1);
					}
					else if (Rooms[i].Static_ObjectID!=0)
					{
						bw.Write((int)-2);
						bw.Write(Rooms[i].Static_ObjectID);
					}
					else
					{
						int HashID = Rooms[i].HashID;
						bw.Write(HashID);
						if (!bw.ContainSavedObject(HashID))
						{
							bw.AddToSaveObject(HashID);
							Rooms[i].SerializeBin(bw);
						}
					}
				}
			}
		}
		public void SerializeToBinFileVersionSafe(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
		}
		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
		}
		public byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Writes one field record: a field count of 1, two field keys, an end-offset placeholder,
		/// then the room list in the SerializeBin layout, but with version-safe room bodies.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("Spire");
			bw.Write(1);
			bw.Write(Utils.GetHash(2841583826734640672L, 5723887554311449409L));
			bw.Write(Utils.GetHash("Rooms","List<BaseRoom>"));
			// The placeholder is back-patched after the list, so a reader that knows neither key
			// can seek past the field.
			int pos = bw.Position;
			bw.Write(pos);
			int nextPos;
			if (Rooms==null)
			{
				bw.Write((int)-1);
			}
			else
			{
				bw.Write(Rooms.Count);
				for (int i=0;i<Rooms.Count;i++)
				{
					if (Rooms[i]==null)
					{
						bw.Write((int)-1);
					}
					else if (Rooms[i].Static_ObjectID!=0)
					{
						bw.Write((int)-2);
						bw.Write(Rooms[i].Static_ObjectID);
					}
					else
					{
						int HashID = Rooms[i].HashID;
						bw.Write(HashID);
						if (!bw.ContainSavedObject(HashID))
						{
							bw.AddToSaveObject(HashID);
							Rooms[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// Patches the placeholder with the end offset, then returns the writer to the end so
			// later writes follow this field.
			nextPos = bw.Position;
			
			bw.Position = pos;
			bw.Write(nextPos);
			
			bw.Position = nextPos;
		}
		public void DeserializeFromBinFile(string fileName)
		{
			if (System.IO.File.Exists(fileName))
				this.DeserializeBin(System.IO.File.ReadAllBytes(fileName));
		}
		public void DeserializeFromBinFileZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
				this.DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
		}
		public void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				DeserializeBin(br);
			}
		}
		public void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Replaces Rooms entirely, so the constructor's Portal survives only if the data holds
		/// one. Back-references resolve through the reader's table, which holds a room as soon as
		/// it is created, before its body is read.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			int HashID = 0;
			int len = 0;
			len = br.ReadInt32();
			if (len==-1)
			{
				Rooms = null;
			}
			else
			{
				Rooms = new List<BaseRoom>();
				for (int i=0;i<len;i++)
				{
					HashID = br.ReadInt32();
					if (HashID==-1)
					{
						Rooms.Add(null);
					}
					else if (HashID==-2)
					{
						long ObjectID = br.ReadInt64();
						if (ObjectID!=0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
						{
							// A -2 marker with an unknown static ID becomes a null slot rather
							// than an error.
							Rooms.Add((BaseRoom)ClassCreator.StaticObjects[ObjectID]);
						}
						else
						{
							Rooms.Add(null);
						}
					}
					else if (br.ContainReadObject(HashID))
					{
						Rooms.Add((BaseRoom)br.GetReadObject(HashID));
					}
					else
					{
						// The class name written before the body picks the room subclass; a name
						// that ClassCreator can't make into a BaseRoom gives a null slot.
						var item = ClassCreator.Create(br.ReadString()) as BaseRoom;
						if (item!=null)
						{
							br.AddToReadObject(HashID, item);
							item.DeserializeBin(br);
						}
						Rooms.Add(item);
					}
				}
			}
		}
		public static Spire DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				return DeserializeObject(br);
			}
		}
		public static Spire DeserializeObject(GBufferReader br)
		{
			// The fresh tower raises OnObjectCreated and holds a Portal until the read replaces
			// its rooms.
			var item = new Spire();
			item.DeserializeBin(br);
			return item;
		}
		/// <summary>
		/// Returns false and logs the message through Error.AddError when any read throws; fields
		/// read before the failure stay applied.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool complete = true;
			try
			{
				int count = br.ReadInt32();
				for (int i=0;i<count;i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception ex)
			{
				complete = false;
				Error.AddError(ex.Message);
			}
			return complete;
		}
        #region ReadFieldVersionSafe

        private delegate void DReadSpireField(GBufferReader br, Spire obj);

        /// <summary>
        /// Maps either field key to the same reader, so a record matches by its first key or by its
        /// name-and-type key.
        /// </summary>
        private static Dictionary<String, DReadSpireField> ReadField;

        /// <summary>
        /// Runs once, before the type is first used, and fills ReadField.
        /// </summary>
        static Spire()
        {
		ReadField = new Dictionary<string, DReadSpireField>();
		// Reads the Rooms list the same way DeserializeBin does, except that new rooms are read
		// with DeserializeBinVersionSafe.
		ReadField[Utils.GetHash("Rooms","List<BaseRoom>")] =
		ReadField[Utils.GetHash(2841583826734640672L, 5723887554311449409L)] = 
		(br, obj) => 
		{
			int HashID = 0;
			int len = 0;
			
			len = br.ReadInt32();
			if (len == -1)
			{
				obj.Rooms = null;
				return;
			}
			{
				obj.Rooms = new List<BaseRoom>();
				for (int i = 0; i < len; i++)
				{
					HashID = br.ReadInt32();
					if (HashID == -1)
					{
						obj.Rooms.Add(null);
					}
					else if (HashID == -2)
					{
						long ObjectID = br.ReadInt64();
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
						{
							obj.Rooms.Add((BaseRoom)ClassCreator.StaticObjects[ObjectID]);
						}
						else
						{
							obj.Rooms.Add(null);
						}
					}
					else if (br.ContainReadObject(HashID))
					{
						obj.Rooms.Add((BaseRoom)br.GetReadObject(HashID));
					}
					else
					{
						var item = ClassCreator.Create(br.ReadString()) as BaseRoom;
						if (item != null)
						{
							br.AddToReadObject(HashID, item);
							item.DeserializeBinVersionSafe(br);
						}
						obj.Rooms.Add(item);
					}
				}
			}

		};
        }
        

        #endregion
        /// <summary>
        /// Each record holds the field key, the name key and the end offset written by
        /// SerializeBinVersionSafe. Lookup tries the first key, then the second, and when both miss
        /// it logs and seeks to the end offset, skipping the field's data.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string FieldHash = br.ReadString();
			string FieldHashName = br.ReadString();
			int fieldPosition = br.ReadInt32();
			
			if (ReadField.ContainsKey(FieldHash))
			{
				ReadField[FieldHash](br, this);
			}
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID Spire."+FieldHashName+" not found. Try load by hashName...");
				if (ReadField.ContainsKey(FieldHashName))
				{
					ReadField[FieldHashName](br, this);
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName Spire."+FieldHashName+" not found. Goto next field.");
					br.Position = fieldPosition;
				}
			}
		}
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
				this.DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
		}
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (System.IO.File.Exists(fileName))
				this.DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
		}
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				DeserializeBinVersionSafe(br);
			}
		}
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				DeserializeBinVersionSafe(br);
			}
		}
		public static Spire DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static Spire DeserializeObjectVersionSafe(GBufferReader br)
		{
			var item = new Spire();
			item.DeserializeBinVersionSafe(br);
			return item;
		}
		#endregion
		/// <summary>
		/// Adds one progress step for each item Save writes, so the two must change together: the
		/// tower's open and close, the list header, count and list end, one step per null, static
		/// or repeated room, and a recursive count for each room written in full. Example: three
		/// static rooms give 1+1+1+3+1+1 = 8.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue += 1;
			if (Rooms != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
					for (int i = 0;i<Rooms.Count;i++)
					{
						if (Rooms[i]!=null)
						{
							if (Rooms[i].BaseRoom_ObjectID != 0)
							{
								pc.IncMax(1);
							}
							else
							{
								// Room identity here and in Save is the room's GetHashCode; the
								// first sighting recurses and later ones count one step.
								if (!pc.ObjSet.Contains(Rooms[i].GetHashCode()))
								{
									pc.ObjSet.Add(Rooms[i].GetHashCode());
									Rooms[i].CalcMaxSize(pc);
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
			pc.MaxValue += 1;
		}
		/// <summary>
		/// When a tracker is given, counts progress first, then builds the whole item stream in
		/// memory and writes the file in one call.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			
			byte[] data = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs,"Spire","2F6F55596303658C",((uint)this.GetHashCode()).ToString());
				data = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName,data);
		}
		/// <summary>
		/// Same item stream, but the saver is handed the file name and writes the file itself.
		/// </summary>
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs,"Spire","2F6F55596303658C",((uint)this.GetHashCode()).ToString());
			}
		}
		/// <summary>
		/// An 'O' item opens the object, with class details when objID is non-empty, as at the
		/// root; nested rooms pass an empty objID. Rooms follows as header, Count, one entry per
		/// slot and list end, and an 'E' item closes the object.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			FSItem fsItem;
			if (objID!="")
				fs.Write(fsItem = new FSItem('O'){Name = objName, FieldType = "Class", ClassID = "2F6F55596303658C", FieldID = objID, KeyValue = key, Hash = objHash});
			else
				fs.Write(fsItem = new FSItem('O'){Name = objName, KeyValue = key, Hash = objHash});
			
			
			
			if (Rooms != null)
			{
				fs.Write(fsItem = new FSItem('O'){Name = "Rooms",FieldID = "276F556F60036E20", ListType="List", FieldType = "Class",  ClassID = "4F6F556779036B41", Hash = ((uint)Rooms.GetHashCode()).ToString()});
				fs.Write(fsItem = new FSItem('P'){Name = "Count", FieldType = "Int", Value= Rooms.Count.ToString()});
				for (int i = 0;i<Rooms.Count;i++)
				{
					if (Rooms[i]!=null)
					{
						if (Rooms[i].BaseRoom_ObjectID != 0)
						{
							fs.Write(fsItem = new FSItem('P'){Name = "Rooms[" + i + "]", StaticID = Rooms[i].BaseRoom_ObjectID.ToString()});
						}
						else
						{
							// Only a room's first sighting in this saver is written in full; later
							// ones write a 'P' item carrying just the hash, which Load resolves
							// through the loader's object table.
							if (!fs.ObjSet.Contains(Rooms[i].GetHashCode()))
							{
								fs.ObjSet.Add(Rooms[i].GetHashCode());
								Rooms[i].Save(fs,"Rooms[" + i + "]", "", ((uint)Rooms[i].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(fsItem = new FSItem('P'){Name = "Rooms[" + i + "]", Hash = ((uint)Rooms[i].GetHashCode()).ToString()});
							}
						}
					}
					else
					{
						// Null slots are written explicitly so that indexes line up on load.
						fs.Write(fsItem = new FSItem('P'){Name = "Rooms[" + i + "]", Value="null"});
					}
				}
				fs.Write(fsItem = new FSItem('E'){Name = "Rooms", FieldID = "276F556F60036E20"});
			}
			
			
			fs.Write(fsItem = new FSItem('E'){Name = objName, FieldID = objID});
		}
		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			using (FileStringLoader fsr = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
			{
				Load(fsr);
			}
		}
		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			using (FileStringLoader fsr = new FileStringLoader(fileName, prg))
			{
				Load(fsr);
			}
		}
		/// <summary>
		/// Reads items until an 'E' closes this object or the stream ends. Only the Rooms field ID
		/// is handled, and its header must also match the list, class and element class IDs before
		/// its items are read.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			string FieldID;
			FSItem fItem;
			while(!sr.EndFile)
			{
				fItem = sr.Read();
				if (fItem.Mode == 'E')
					return;
				
				FieldID = fItem.FieldID;
				if (FieldID == "276F556F60036E20")
				{
					
					if (fItem.ListType == "List" && fItem.FieldType == "Class" && fItem.ClassID == "4F6F556779036B41")
					{
						fItem = sr.Read();
						int Rooms_items;
						Int32.TryParse(fItem.Value, out Rooms_items);
						// Preallocates null slots so entries can be set by index; a Count that
						// fails to parse gives 0 and an empty list.
						Rooms = new List<BaseRoom>(new BaseRoom[Rooms_items]);
						for (int i = 0; i < Rooms_items; i++)
						{
							fItem = sr.Read();
							if (fItem.Mode == 'E' && fItem.FieldID == "276F556F60036E20")
								break;
						
							long itemStaticID = 0;
							uint item = 0;
							BaseRoom cItem = null;
							if (!string.IsNullOrEmpty(fItem.StaticID) && fItem.StaticID!="0")
							{
								long.TryParse(fItem.StaticID, out itemStaticID);
							}
							// Per slot the order is: known static ID, then a hash already in the
							// loader's table, then a new room if the item opens an object. A 'P'
							// item that matches neither, such as a null slot, leaves the slot
							// null.
							if (itemStaticID!=0 &&  ClassCreator.StaticObjects.ContainsKey(itemStaticID))
							{
								cItem = (BaseRoom)ClassCreator.StaticObjects[itemStaticID];
							}
							else
							{
								if (!string.IsNullOrEmpty(fItem.Hash) && fItem.Hash!="0")
								{
									UInt32.TryParse(fItem.Hash, out item);
								}
								
								if (item != 0 && sr.Exists(item))
								{
									cItem = (BaseRoom)sr.Objects[item];
								}
								else
								{
									if (fItem.Mode != 'P')
									{
										cItem = new BaseRoom();
										// The new room is registered under its hash before its
										// body loads, so references to it inside the body resolve
										// to it.
										if (item != 0)
											sr.Objects[item] = cItem;
										cItem.Load(sr);
									}
								}
							}
							Rooms[i] = cItem;
						}
						
					}
					// Unless the current item is already the end of Rooms, reads forward to it;
					// this skips a list whose header didn't match, and it consumes the end marker
					// after the loop.
					if (fItem.Mode != 'E' || (fItem.Mode == 'E' && fItem.FieldID != "276F556F60036E20"))
					do
					{
						fItem = sr.Read();
						if (fItem.Mode == 'E' && fItem.FieldID == "276F556F60036E20")
							break;
					}
					while(!sr.EndFile);
				}
			}
		}
		/// <summary>
		/// Parses modding text, takes its "Spire" object and applies it when it has fields; the
		/// parsed root is freed even if applying throws.
		/// </summary>
		public void LoadMod(string data)
		{
			using (GStringReader reader = new GStringReader(data))
			{
				if (reader.RootObject!=null)
				{
					var item = reader.RootObject.ReadObject("Spire");
					try
					{
						if (item!=null && item.Fields!=null && item.Fields.Count>0)
						{
							LoadMod(item);
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						reader.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Only Rooms entries with a nonzero StaticObjectID are used. An entry that matches an
		/// existing room's static ID updates that room; otherwise a new BaseRoom is built from the
		/// entry, appended, and registered under that ID in both static tables.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr==null)
				return;
			ReadItem readItem = null;
			readItem = sr.ReadObject("Rooms");
			if (readItem!=null)
			{
				foreach(var item in readItem.Fields)
				{
					long itemStaticID = 0;
					if (item.Value.Exists("StaticObjectID"))
					{
						itemStaticID = item.Value.ReadInt64("StaticObjectID");
					}
					if (itemStaticID!=0)
					{
						BaseRoom staticItem = null;
						foreach(var sItem in Rooms)
						{
							if (sItem.Static_ObjectID==itemStaticID)
							{
								staticItem = sItem;
								break;
							}
						}
						if (staticItem!=null)
						{
							staticItem.LoadMod(item.Value);
						}
						else
						{
							if (sr.Exists("Rooms"))
							{
								BaseRoom newItem = new BaseRoom();
								newItem.LoadMod(item.Value);
								Rooms.Add(newItem);
								if (item.Value.Exists("StaticObjectID"))
								{
									newItem.BaseRoom_ObjectID = item.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[newItem.BaseRoom_ObjectID] = newItem;
									ClassCreator.AllStaticObjects[newItem.BaseRoom_ObjectID] = newItem;
								}
							}
						}
					}
				}
			}
		}

		public void InitMod(string data)
		{
			using (GStringReader reader = new GStringReader(data))
			{
				if (reader.RootObject!=null)
				{
					var item = reader.RootObject.ReadObject("Spire");
					try
					{
						if (item!=null && item.Fields!=null && item.Fields.Count>0)
						{
							InitMod(item);
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						reader.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Like LoadMod, but it only updates rooms already present; unmatched entries are ignored,
		/// and nothing is added or registered.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if (sr==null)
				return;
			ReadItem readItem = null;
			readItem = sr.ReadObject("Rooms");
			if (readItem!=null)
			{
				foreach(var item in readItem.Fields)
				{
					long itemStaticID = 0;
					if (item.Value.Exists("StaticObjectID"))
					{
						itemStaticID = item.Value.ReadInt64("StaticObjectID");
					}
					if (itemStaticID!=0)
					{
						BaseRoom staticItem = null;
						foreach(var sItem in Rooms)
						{
							if (sItem.Static_ObjectID==itemStaticID)
							{
								staticItem = sItem;
								break;
							}
						}
						if (staticItem!=null)
						{
							staticItem.InitMod(item.Value);
						}
					}
				}
			}
		}

		/// <summary>
		/// An empty tag name falls back to "Spire".
		/// </summary>
		public string Serialize(string tag_name)
		{
			if (tag_name=="")
				tag_name = "Spire";
			using (GStringWriter writer = new GStringWriter())
			{
				
				Serialize(writer, tag_name);
				return writer.ToString();
			}
		}
		/// <summary>
		/// Writes the ClassID constant that Deserialize checks. Static rooms become an ObjectID
		/// field; others write a Hash field, with their body following only the first time this
		/// writer sees that hash. Null slots write nothing and stay null on read.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name=="")
				tag_name = "Spire";
			
			if (sw==null)
				sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 3418044484599113100);
				
			if (Rooms!=null)
			{
				sw.WriteObject("Rooms");
				sw.WriteField("Count", Rooms.Count);
					for (int i = 0;i<Rooms.Count;i++)
					{
						if (Rooms[i]!=null)
						{
							if (Rooms[i].BaseRoom_ObjectID != 0)
							{
        					    sw.WriteField("Rooms["+i+"].ObjectID", Rooms[i].BaseRoom_ObjectID);
							}
							else
							{
        					    sw.WriteField("Rooms["+i+"].Hash", Rooms[i].GetHashCode());
								if (!sw.ObjSet.Contains(Rooms[i].GetHashCode()))
								{
									Rooms[i].Serialize(sw, "Rooms[" + i + "]");
									sw.ObjSet.Add(Rooms[i].GetHashCode());
								}
							}
						}
					}
				sw.WriteEndObject("Rooms");
			}
				
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when the text lacks the object or the object has no fields. With a
		/// mismatched ClassID it returns a new tower as the constructor left it, Portal included.
		/// </summary>
		public static Spire Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name=="")
				tag_name = "Spire";
			using (GStringReader reader = new GStringReader(data))
			{
				if (reader.RootObject!=null)
				{
					var item = reader.RootObject.ReadObject(tag_name);
					try
					{
						if (item!=null && item.Fields!=null && item.Fields.Count>0)
						{
							Spire newItem = new Spire();
							if (item.ReadInt64("ClassID")==3418044484599113100)
							{
								newItem.Deserialize(item, isStatic);
							}
							return newItem;
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						reader.RootObject.Free();
					}
				}
			}
			return null;
		}
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			// Starts from an empty list, so the constructor's Portal is dropped unless the data
			// lists one. With isStatic, a StaticObjectID in the data is stored and registered in
			// AllStaticObjects unless that ID is already taken.
			Rooms = new List<BaseRoom>();
			if (sr!=null)
			{
				int itemHashID = 0;
				long itemObjectID = 0;
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					Spire_ObjectID = sr.ReadInt64("StaticObjectID");
					if (Spire_ObjectID!=0 && !ClassCreator.AllStaticObjects.ContainsKey(Spire_ObjectID))
						ClassCreator.AllStaticObjects[Spire_ObjectID] = this;
				}
				ReadItem readItem = null;
				readItem = sr.ReadObject("Rooms");
				if (readItem!=null)
				{
					int Rooms_items = readItem.ReadInt32("Count");
						Rooms = new List<BaseRoom>(new BaseRoom[Rooms_items]);
						for (int i = 0; i < Rooms_items; i++)
						{
							if (readItem.Exists("Rooms["+i+"].ObjectID"))
							{
							 	itemObjectID = readItem.ReadInt64("Rooms["+i+"].ObjectID");
								// An ObjectID whose static object is unknown leaves the slot null.
								if (itemObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(itemObjectID))
								{
									Rooms[i] = (BaseRoom)ClassCreator.StaticObjects[itemObjectID];
								}
							}
							else if (readItem.Exists("Rooms["+i+"]") || readItem.Exists("Rooms["+i+"].Hash"))
							{
							 	// A hash this reader has already seen reuses that room; otherwise
							 	// a new BaseRoom is read from the nested object and, if its hash
							 	// is nonzero, recorded after reading so later slots can share it.
							 	itemHashID = readItem.ReadInt32("Rooms["+i+"].Hash");
								if (itemHashID != 0 && readItem.StringReader.Exists(itemHashID))
								{
									Rooms[i] = (BaseRoom)readItem.StringReader.Objects[itemHashID];
								}
								else
								{
									Rooms[i] = new BaseRoom();
									ReadItem itemItem = readItem.ReadObject("Rooms["+i+"]");
									Rooms[i].Deserialize(itemItem, isStatic);
									if (itemHashID != 0)
										readItem.StringReader.Objects[itemHashID] = Rooms[i];
								}
							}
						}
					
				}
				
			}
		}
		#endregion
	}
}
