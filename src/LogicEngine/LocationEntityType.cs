using System;
using System.Collections.Generic;
using System.IO;
using DeExtensions;
using System.Linq;

namespace LogicEngine
{
	/// <summary>
	/// Implements IPackable and IClonable on top of EncounterEntityType. Its identity as a shared
	/// static object comes from LocationEntityType_ObjectID through the Static_ObjectID override,
	/// and every serializer below checks that value to decide whether to write a reference or a
	/// full body.
	/// </summary>
	public class LocationEntityType: EncounterEntityType,IPackable,IClonable
	{
		/// <summary>
		/// Index of this object's dictionary in the pack list during the pack run stamped in
		/// Pack_ID. Pack returns it as "LocationEntityType#Pack_Num" when the same object is
		/// reached again in that run.
		/// </summary>
		public int	Pack_Num;

		/// <summary>
		/// Stamp of the last pack run that visited this object. Pack compares it with the run's
		/// packID, so stamps left by earlier runs never match a new run's fresh ID and cannot
		/// produce stale back references.
		/// </summary>
		public long	Pack_ID;

		/// <summary>
		/// Hook raised by the parameterless constructor for every instance built that way,
		/// including those built by UnPack, DeserializeObject and Deserialize. The copy constructor
		/// does not chain to it, so clones do not raise it.
		/// </summary>
		public static System.Action<LocationEntityType> OnObjectCreated;
		/// <summary>
		/// Static identity of this instance; 0 means the object is not a shared static object.
		/// Deserialize sets it only when called with isStatic and the data holds a StaticObjectID
		/// key.
		/// </summary>
		public long	LocationEntityType_ObjectID;

		/// <summary>
		/// Starts as an empty list so GetCommands and Clear can run on a fresh instance. The binary
		/// readers replace it with null when the stream holds the -1 count marker, and Deserialize
		/// replaces it with a new empty list before reading.
		/// </summary>
		public List<Ability>	WinAbilities = new List<Ability>();

		public override string EditorObjectName { get; set; }

		/// <summary>
		/// Serializers call this to choose between writing a static reference and writing an inline
		/// body. Pack also uses it to look the object up in ClassCreator.StaticObjects.
		/// </summary>
		public override long Static_ObjectID
		{
			get { return LocationEntityType_ObjectID; }
		}

		public LocationEntityType()
		{
			if (OnObjectCreated != null) OnObjectCreated(this);
		}

		/// <summary>
		/// Version-safe field readers keyed by string. The static constructor registers each reader
		/// under two keys, one from Utils.GetHash on a pair of numbers and one from Utils.GetHash
		/// on the field name and type text, so DeserializeFieldVersionSafe can match a field block
		/// by either key.
		/// </summary>
		private static Dictionary<string, DReadLocationEntityTypeField> ReadField = new Dictionary<string, DReadLocationEntityTypeField>();

		/// <summary>
		/// Signature of a field reader: it consumes exactly one field value from the reader and
		/// assigns it on obj. The caller does not reposition the stream after a reader has matched.
		/// </summary>
		private delegate void DReadLocationEntityTypeField(GBufferReader br, LocationEntityType obj);

		/// <summary>
		/// Registers the twelve field readers used by DeserializeFieldVersionSafe, one per field
		/// block that SerializeBinVersionSafe writes. A static constructor runs once, before first
		/// use of the type, so the table is full before any version-safe read can happen.
		/// </summary>
		static LocationEntityType()
		{
			// The list reader layout is shared by every list field below. It reads an Int32 count,
			// where -1 means a null list and any other value is the number of elements. Each
			// element starts with an Int32 tag: -1 is a null element, -2 is followed by an Int64
			// static ID, a hash already seen in this read is reused, and a new hash is followed by
			// a class name and the element's own version-safe body.
			ReadField[Utils.GetHash("Effects", "List<EncounterEffect>")] = ReadField[Utils.GetHash(1117123677860024468L, 2125927960036131259L)] = new DReadLocationEntityTypeField((br, obj) =>
			{
				int _HashID = 0, n = 0;
				n = br.ReadInt32();
				// A count of -1 gives a null list, while a count of 0 gives an empty list. The
				// return skips the element loop because nothing else was written for a null list.
				if (n == -1)
				{
					obj.Effects = null;
					return;
				}
				// A new list is built on each read rather than cleared, so any list object shared
				// with another owner is left as it was.
				obj.Effects = new List<EncounterEffect>();
				for (int i = 0; i < n; i++)
				{
					_HashID = br.ReadInt32();
					if (_HashID == -1)
						obj.Effects.Add(null);
					else if (_HashID == -2)
					{
						// Static elements carry only their 64-bit ID. A zero ID, or one not
						// registered in ClassCreator.StaticObjects, adds a null so the element
						// count and positions stay aligned with the stream.
						long _ObjectID = br.ReadInt64();
						if (_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(_ObjectID))
							obj.Effects.Add((EncounterEffect)ClassCreator.StaticObjects[_ObjectID]);
						else
							obj.Effects.Add(null);
					}
					else if (br.ContainReadObject(_HashID))
						obj.Effects.Add((EncounterEffect)br.GetReadObject(_HashID));
					else
					{
						// The element's type comes from the class name in the stream, so
						// ClassCreator.Create can produce a subtype. The as-cast turns an object
						// of another type into null, and that null is added at this position.
						EncounterEffect item = ClassCreator.Create(br.ReadString()) as EncounterEffect;
						if (item != null)
						{
							// The element is registered under its hash before its body is read. A
							// later element, or a nested field inside this body, that carries the
							// same hash then resolves to this instance instead of building a
							// second copy.
							br.AddToReadObject(_HashID, item);
							item.DeserializeBinVersionSafe(br);
						}
						obj.Effects.Add(item);
					}
				}
			});

			// Same element layout as Effects, for EncounterAttack elements.
			ReadField[Utils.GetHash("Attacks", "List<EncounterAttack>")] = ReadField[Utils.GetHash(2125964783508686201L, 4575922696172763059L)] = new DReadLocationEntityTypeField((br, obj) =>
			{
				int _HashID = 0, n = 0;
				n = br.ReadInt32();
				if (n == -1)
				{
					obj.Attacks = null;
					return;
				}
				obj.Attacks = new List<EncounterAttack>();
				for (int i = 0; i < n; i++)
				{
					_HashID = br.ReadInt32();
					if (_HashID == -1)
						obj.Attacks.Add(null);
					else if (_HashID == -2)
					{
						long _ObjectID = br.ReadInt64();
						if (_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(_ObjectID))
							obj.Attacks.Add((EncounterAttack)ClassCreator.StaticObjects[_ObjectID]);
						else
							obj.Attacks.Add(null);
					}
					else if (br.ContainReadObject(_HashID))
						obj.Attacks.Add((EncounterAttack)br.GetReadObject(_HashID));
					else
					{
						EncounterAttack item = ClassCreator.Create(br.ReadString()) as EncounterAttack;
						if (item != null)
						{
							br.AddToReadObject(_HashID, item);
							item.DeserializeBinVersionSafe(br);
						}
						obj.Attacks.Add(item);
					}
				}
			});

			// Same element layout as Effects, for ConditionTokenType elements.
			ReadField[Utils.GetHash("Immune", "List<ConditionTokenType>")] = ReadField[Utils.GetHash(3443821690214239165L, 6304981671079182696L)] = new DReadLocationEntityTypeField((br, obj) =>
			{
				int _HashID = 0, n = 0;
				n = br.ReadInt32();
				if (n == -1)
				{
					obj.Immune = null;
					return;
				}
				obj.Immune = new List<ConditionTokenType>();
				for (int i = 0; i < n; i++)
				{
					_HashID = br.ReadInt32();
					if (_HashID == -1)
						obj.Immune.Add(null);
					else if (_HashID == -2)
					{
						long _ObjectID = br.ReadInt64();
						if (_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(_ObjectID))
							obj.Immune.Add((ConditionTokenType)ClassCreator.StaticObjects[_ObjectID]);
						else
							obj.Immune.Add(null);
					}
					else if (br.ContainReadObject(_HashID))
						obj.Immune.Add((ConditionTokenType)br.GetReadObject(_HashID));
					else
					{
						ConditionTokenType item = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
						if (item != null)
						{
							br.AddToReadObject(_HashID, item);
							item.DeserializeBinVersionSafe(br);
						}
						obj.Immune.Add(item);
					}
				}
			});

			// Scalar fields have no null marker; the value follows the field block header
			// directly.
			ReadField[Utils.GetHash("TimeToRetreat", "int")] = ReadField[Utils.GetHash(2704612134079785637L, 1L)] = new DReadLocationEntityTypeField((br, obj) =>
			{
				obj.TimeToRetreat = br.ReadInt32();
			});

			// Same element layout as Effects, for Ability elements. StartAbilities and
			// WinAbilities share the second hash argument because both are Ability lists; only the
			// first argument differs.
			ReadField[Utils.GetHash("StartAbilities", "List<Ability>")] = ReadField[Utils.GetHash(6876158973238684970L, 1549457072735065385L)] = new DReadLocationEntityTypeField((br, obj) =>
			{
				int _HashID = 0, n = 0;
				n = br.ReadInt32();
				if (n == -1)
				{
					obj.StartAbilities = null;
					return;
				}
				obj.StartAbilities = new List<Ability>();
				for (int i = 0; i < n; i++)
				{
					_HashID = br.ReadInt32();
					if (_HashID == -1)
						obj.StartAbilities.Add(null);
					else if (_HashID == -2)
					{
						long _ObjectID = br.ReadInt64();
						if (_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(_ObjectID))
							obj.StartAbilities.Add((Ability)ClassCreator.StaticObjects[_ObjectID]);
						else
							obj.StartAbilities.Add(null);
					}
					else if (br.ContainReadObject(_HashID))
						obj.StartAbilities.Add((Ability)br.GetReadObject(_HashID));
					else
					{
						Ability item = ClassCreator.Create(br.ReadString()) as Ability;
						if (item != null)
						{
							br.AddToReadObject(_HashID, item);
							item.DeserializeBinVersionSafe(br);
						}
						obj.StartAbilities.Add(item);
					}
				}
			});

			// Same element layout as Effects, for StringValue elements.
			ReadField[Utils.GetHash("Tags", "List<StringValue>")] = ReadField[Utils.GetHash(1090628166630401187L, 6806624919212973961L)] = new DReadLocationEntityTypeField((br, obj) =>
			{
				int _HashID = 0, n = 0;
				n = br.ReadInt32();
				if (n == -1)
				{
					obj.Tags = null;
					return;
				}
				obj.Tags = new List<StringValue>();
				for (int i = 0; i < n; i++)
				{
					_HashID = br.ReadInt32();
					if (_HashID == -1)
						obj.Tags.Add(null);
					else if (_HashID == -2)
					{
						long _ObjectID = br.ReadInt64();
						if (_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(_ObjectID))
							obj.Tags.Add((StringValue)ClassCreator.StaticObjects[_ObjectID]);
						else
							obj.Tags.Add(null);
					}
					else if (br.ContainReadObject(_HashID))
						obj.Tags.Add((StringValue)br.GetReadObject(_HashID));
					else
					{
						StringValue item = ClassCreator.Create(br.ReadString()) as StringValue;
						if (item != null)
						{
							br.AddToReadObject(_HashID, item);
							item.DeserializeBinVersionSafe(br);
						}
						obj.Tags.Add(item);
					}
				}
			});

			// One boolean value read with ReadBool, matching the bool write in
			// SerializeBinVersionSafe.
			ReadField[Utils.GetHash("IsPassive", "bool")] = ReadField[Utils.GetHash(5164549782706296100L, 3L)] = new DReadLocationEntityTypeField((br, obj) =>
			{
				obj.IsPassive = br.ReadBool();
			});

			// Same element layout as Effects, for ConditionToken elements.
			ReadField[Utils.GetHash("RetreatPenalty", "List<ConditionToken>")] = ReadField[Utils.GetHash(2880177761446872698L, 8466713696906120586L)] = new DReadLocationEntityTypeField((br, obj) =>
			{
				int _HashID = 0, n = 0;
				n = br.ReadInt32();
				if (n == -1)
				{
					obj.RetreatPenalty = null;
					return;
				}
				obj.RetreatPenalty = new List<ConditionToken>();
				for (int i = 0; i < n; i++)
				{
					_HashID = br.ReadInt32();
					if (_HashID == -1)
						obj.RetreatPenalty.Add(null);
					else if (_HashID == -2)
					{
						long _ObjectID = br.ReadInt64();
						if (_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(_ObjectID))
							obj.RetreatPenalty.Add((ConditionToken)ClassCreator.StaticObjects[_ObjectID]);
						else
							obj.RetreatPenalty.Add(null);
					}
					else if (br.ContainReadObject(_HashID))
						obj.RetreatPenalty.Add((ConditionToken)br.GetReadObject(_HashID));
					else
					{
						ConditionToken item = ClassCreator.Create(br.ReadString()) as ConditionToken;
						if (item != null)
						{
							br.AddToReadObject(_HashID, item);
							item.DeserializeBinVersionSafe(br);
						}
						obj.RetreatPenalty.Add(item);
					}
				}
			});

			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8L)] = new DReadLocationEntityTypeField((br, obj) =>
			{
				obj.ID = br.ReadInt64();
			});

			// The field is keyed as "Name" in the stream, but its value is the Int64 tag ID stored
			// in Name_TagID. The same pairing is used by Description and Description_TagID.
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8L)] = new DReadLocationEntityTypeField((br, obj) =>
			{
				obj.Name_TagID = br.ReadInt64();
			});

			ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8L)] = new DReadLocationEntityTypeField((br, obj) =>
			{
				obj.Description_TagID = br.ReadInt64();
			});

			// Same element layout as Effects, for the WinAbilities list declared in this class.
			ReadField[Utils.GetHash("WinAbilities", "List<Ability>")] = ReadField[Utils.GetHash(5763629327858222214L, 1549457072735065385L)] = new DReadLocationEntityTypeField((br, obj) =>
			{
				int _HashID = 0, n = 0;
				n = br.ReadInt32();
				if (n == -1)
				{
					obj.WinAbilities = null;
					return;
				}
				obj.WinAbilities = new List<Ability>();
				for (int i = 0; i < n; i++)
				{
					_HashID = br.ReadInt32();
					if (_HashID == -1)
						obj.WinAbilities.Add(null);
					else if (_HashID == -2)
					{
						long _ObjectID = br.ReadInt64();
						if (_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(_ObjectID))
							obj.WinAbilities.Add((Ability)ClassCreator.StaticObjects[_ObjectID]);
						else
							obj.WinAbilities.Add(null);
					}
					else if (br.ContainReadObject(_HashID))
						obj.WinAbilities.Add((Ability)br.GetReadObject(_HashID));
					else
					{
						Ability item = ClassCreator.Create(br.ReadString()) as Ability;
						if (item != null)
						{
							br.AddToReadObject(_HashID, item);
							item.DeserializeBinVersionSafe(br);
						}
						obj.WinAbilities.Add(item);
					}
				}
			});
		}

		/// <summary>
		/// Collects the commands of every win ability in list order into one list. Each ability
		/// receives this entity and the location, with null passed for the other two arguments. An
		/// empty WinAbilities list yields an empty result.
		/// </summary>
		public List<ICommand> GetCommands(Location location)
		{
			List<ICommand> result = new List<ICommand>();

			foreach (var ability in WinAbilities)
				result.AddRange(ability.GetCommands(this, null, location, null));

			return result;
		}

		/// <summary>
		/// Always asks the base for the shallow list: the goInDeep argument is not forwarded and
		/// false is passed instead.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}

		~LocationEntityType()
		{
		}

		/// <summary>
		/// Copies the listed fields by reference. The list objects themselves are shared
		/// afterwards, so adding to or clearing a list on either object changes both. A null
		/// argument leaves this object unchanged.
		/// </summary>
		public void CopyFrom(LocationEntityType obj)
		{
			if (obj == null)
				return;
			this.Effects = obj.Effects;
			this.Attacks = obj.Attacks;
			this.Immune = obj.Immune;
			this.TimeToRetreat = obj.TimeToRetreat;
			this.StartAbilities = obj.StartAbilities;
			this.Tags = obj.Tags;
			this.IsPassive = obj.IsPassive;
			this.RetreatPenalty = obj.RetreatPenalty;
			this.ID = obj.ID;
			this.WinAbilities = obj.WinAbilities;
		}

		/// <summary>
		/// Copy constructor used by all three clone methods. For each list, a null list stays null.
		/// A null element stays null. An element whose Static_ObjectID is registered in
		/// ClassCreator.StaticObjects is shared, and where a copy constructor is called for an
		/// element type, any other element is copied through it. Example: Effects [S, null, L] with
		/// S static gives [S, null, new EncounterEffect(L)].
		/// </summary>
		public LocationEntityType(LocationEntityType obj)
		{
			// A null source returns at once and leaves the new object with default field values;
			// this constructor does not raise OnObjectCreated in either case.
			if (obj == null)
				return;
			if (obj.Effects != null)
			{
				this.Effects = new System.Collections.Generic.List<EncounterEffect>();
				for (int i = 0; i < obj.Effects.Count; i++)
				{
					if (obj.Effects[i] != null)
					{
						// The registry is looked up by the element's Static_ObjectID, so an
						// element whose ID is nonzero but missing from StaticObjects is copied
						// like a non-static one.
						if (ClassCreator.StaticObjects.ContainsKey(obj.Effects[i].Static_ObjectID))
						{
							this.Effects.Add(obj.Effects[i]);
						}
						else
						{
							this.Effects.Add(new EncounterEffect(obj.Effects[i]));
						}
					}
					else
					{
						this.Effects.Add(null);
					}
				}
			}
			else
			{
				this.Effects = null;
			}
			if (obj.Attacks != null)
			{
				this.Attacks = new System.Collections.Generic.List<EncounterAttack>();
				for (int i = 0; i < obj.Attacks.Count; i++)
				{
					if (obj.Attacks[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Attacks[i].Static_ObjectID))
						{
							this.Attacks.Add(obj.Attacks[i]);
						}
						else
						{
							this.Attacks.Add(new EncounterAttack(obj.Attacks[i]));
						}
					}
					else
					{
						this.Attacks.Add(null);
					}
				}
			}
			else
			{
				this.Attacks = null;
			}
			if (obj.Immune != null)
			{
				this.Immune = new System.Collections.Generic.List<ConditionTokenType>();
				for (int i = 0; i < obj.Immune.Count; i++)
				{
					if (obj.Immune[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Immune[i].Static_ObjectID))
						{
							this.Immune.Add(obj.Immune[i]);
						}
						else
						{
							this.Immune.Add(obj.Immune[i]);
						}
					}
					else
					{
						this.Immune.Add(null);
					}
				}
			}
			else
			{
				this.Immune = null;
			}
			this.TimeToRetreat = obj.TimeToRetreat;
			if (obj.StartAbilities != null)
			{
				this.StartAbilities = new System.Collections.Generic.List<Ability>();
				for (int i = 0; i < obj.StartAbilities.Count; i++)
				{
					if (obj.StartAbilities[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.StartAbilities[i].Static_ObjectID))
						{
							this.StartAbilities.Add(obj.StartAbilities[i]);
						}
						else
						{
							this.StartAbilities.Add(new Ability(obj.StartAbilities[i]));
						}
					}
					else
					{
						this.StartAbilities.Add(null);
					}
				}
			}
			else
			{
				this.StartAbilities = null;
			}
			if (obj.Tags != null)
			{
				this.Tags = new System.Collections.Generic.List<StringValue>();
				for (int i = 0; i < obj.Tags.Count; i++)
				{
					if (obj.Tags[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Tags[i].Static_ObjectID))
						{
							this.Tags.Add(obj.Tags[i]);
						}
						else
						{
							this.Tags.Add(obj.Tags[i]);
						}
					}
					else
					{
						this.Tags.Add(null);
					}
				}
			}
			else
			{
				this.Tags = null;
			}
			this.IsPassive = obj.IsPassive;
			if (obj.RetreatPenalty != null)
			{
				this.RetreatPenalty = new System.Collections.Generic.List<ConditionToken>();
				for (int i = 0; i < obj.RetreatPenalty.Count; i++)
				{
					if (obj.RetreatPenalty[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.RetreatPenalty[i].Static_ObjectID))
						{
							this.RetreatPenalty.Add(obj.RetreatPenalty[i]);
						}
						else
						{
							this.RetreatPenalty.Add(new ConditionToken(obj.RetreatPenalty[i]));
						}
					}
					else
					{
						this.RetreatPenalty.Add(null);
					}
				}
			}
			else
			{
				this.RetreatPenalty = null;
			}
			// The copy receives a fresh ID from Uin.NewUIN instead of the source's ID, so the
			// source and the copy remain distinguishable. Name and description tag IDs are copied
			// unchanged.
			this.ID = Uin.NewUIN;
			this.Name_TagID = obj.Name_TagID;
			this.Description_TagID = obj.Description_TagID;
			if (obj.WinAbilities != null)
			{
				this.WinAbilities = new System.Collections.Generic.List<Ability>();
				for (int i = 0; i < obj.WinAbilities.Count; i++)
				{
					if (obj.WinAbilities[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.WinAbilities[i].Static_ObjectID))
						{
							this.WinAbilities.Add(obj.WinAbilities[i]);
						}
						else
						{
							this.WinAbilities.Add(new Ability(obj.WinAbilities[i]));
						}
					}
					else
					{
						this.WinAbilities.Add(null);
					}
				}
			}
			else
			{
				this.WinAbilities = null;
			}
		}

		/// <summary>
		/// Empties WinAbilities in place, so the same list object is kept and any other holder of
		/// it sees it emptied. Base.Clear then handles the remaining state; a null WinAbilities is
		/// skipped.
		/// </summary>
		public override void Clear()
		{
			if (this.WinAbilities != null)
				this.WinAbilities.Clear();
			base.Clear();
		}

		/// <summary>
		/// Returns a copy built by the copy constructor, with shared static elements, copied
		/// element objects where a copy constructor is called, and a new ID.
		/// </summary>
		public LocationEntityType Clone()
		{
			return new LocationEntityType(this);
		}
		/// <summary>
		/// Same copy as Clone, returned as object.
		/// </summary>
		public object CloneObject()
		{
			return new LocationEntityType(this);
		}

		/// <summary>
		/// Same copy as Clone, typed as the base EncounterEntityType.
		/// </summary>
		public EncounterEntityType CloneParent()
		{
			return new LocationEntityType(this);
		}

		/// <summary>
		/// Starts a pack run with a new ID from ClassCreator.NewPackID, so Pack_ID stamps left by
		/// earlier runs cannot match. It returns the list of dictionaries; UnPackObject later reads
		/// the root from index 0.
		/// </summary>
		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			long packID = ClassCreator.NewPackID();
			Pack(packList, packID);
			return packList;
		}

		/// <summary>
		/// Returns a reference string "TypeName#n" for the caller to store, and adds a dictionary
		/// for this object when one is needed. A registered static object returns "#StaticID" and
		/// adds nothing. An object already packed in this run returns "#Pack_Num". Otherwise a new
		/// dictionary is added, and each list element is packed recursively into the same list,
		/// with its reference string stored in this object's list.
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			// GetType().Name gives the runtime type name, so a subclass instance is labelled with
			// its own name in the reference string.
			String packName = this.GetType().Name;

			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return packName + "#" + Static_ObjectID;

			// A second visit within the same run, such as an element shared by two lists or a
			// cycle back to this object, returns the existing index instead of adding a duplicate
			// dictionary.
			if (Pack_ID == packID)
				return packName + "#" + Pack_Num;


			Dictionary<string, object> packObj = new Dictionary<string, object>();

			// The stamp and index are set before any child is packed. A child that refers back to
			// this object during recursion then hits the Pack_ID check above and gets "#num"
			// instead of recursing forever.
			int num = Global.AddItem(packList, packObj);
			Pack_ID = packID;
			Pack_Num = num;

			// Pack_Num is stored inside the dictionary as well, and UnPack restores it from there
			// onto the rebuilt object.
			packObj["Pack_Num"] = num;

			// A null list is left out of the dictionary entirely, and UnPack then leaves the field
			// at its constructed default.
			if (this.Effects != null)
			{
				List<object> _lst = new List<object>();
				foreach (var item in this.Effects)
					_lst.Add(item.Pack(packList, packID));
				packObj["Effects"] = _lst;
			}
			if (this.Attacks != null)
			{
				List<object> _lst = new List<object>();
				foreach (var item in this.Attacks)
					_lst.Add(item.Pack(packList, packID));
				packObj["Attacks"] = _lst;
			}
			if (this.Immune != null)
			{
				List<object> _lst = new List<object>();
				foreach (var item in this.Immune)
					_lst.Add(item.Pack(packList, packID));
				packObj["Immune"] = _lst;
			}
			// Scalars equal to their default (0 or false) are not written. UnPack then leaves the
			// constructed default, so the round trip still gives the same value.
			if (this.TimeToRetreat != 0)
			{
				packObj["TimeToRetreat"] = this.TimeToRetreat;
			}
			if (this.StartAbilities != null)
			{
				List<object> _lst = new List<object>();
				foreach (var item in this.StartAbilities)
					_lst.Add(item.Pack(packList, packID));
				packObj["StartAbilities"] = _lst;
			}
			if (this.Tags != null)
			{
				List<object> _lst = new List<object>();
				foreach (var item in this.Tags)
					_lst.Add(item.Pack(packList, packID));
				packObj["Tags"] = _lst;
			}
			if (this.IsPassive != false)
			{
				packObj["IsPassive"] = this.IsPassive;
			}
			if (this.RetreatPenalty != null)
			{
				List<object> _lst = new List<object>();
				foreach (var item in this.RetreatPenalty)
					_lst.Add(item.Pack(packList, packID));
				packObj["RetreatPenalty"] = _lst;
			}
			// ID is always written, and as a decimal string; UnPack turns it back with
			// Convert.ToInt64.
			packObj["ID"] = this.ID.ToString();
			// The Name key is written only when the Name member is non-null, and its value is
			// Name_TagID, not the Name member.
			if (this.Name != null)
			{
				packObj["Name"] = this.Name_TagID.ToString();
			}
			if (this.Description != null)
			{
				packObj["Description"] = this.Description_TagID.ToString();
			}
			if (this.WinAbilities != null)
			{
				List<object> _lst = new List<object>();
				foreach (var item in this.WinAbilities)
					_lst.Add(item.Pack(packList, packID));
				packObj["WinAbilities"] = _lst;
			}

			return packName + "#" + num;
		}

		/// <summary>
		/// Needs a non-empty pack list whose first entry exists, since the root is read from index
		/// 0. A fresh objList memo is made for each call, so objects rebuilt in one call are never
		/// shared with another call.
		/// </summary>
		public static LocationEntityType UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (LocationEntityType)UnPack(packList, 0, objList);
			}
			return null;
		}

		/// <summary>
		/// Resolves one reference. An id with any bit set above the low 32 bits is a static object
		/// ID looked up in ClassCreator.StaticObjects. A smaller id is an index into packList, for
		/// example 3 means packList[3]. An unknown static ID, or an index at or past the end of the
		/// list, returns null.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if (id >> 32 != 0) // Static
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
			}
			else
			{
				object _o;
				int _numObj = (int)id;

				// An index already rebuilt during this unpack returns the same instance, which
				// keeps shared elements shared and makes cycles terminate.
				if (objList.TryGetValue(_numObj, out _o))
					return _o;

				if (_numObj < packList.Count)
				{
					Dictionary<string, object> packObj = packList[_numObj];

					var item = new LocationEntityType();
					// The new object is stored in the memo before its fields are read, so a nested
					// reference back to this index resolves to it instead of recursing.
					objList[_numObj] = item;

					if (packObj.TryGetValue("Pack_Num", out _o)) item.Pack_Num = Convert.ToInt32(_o);

					if (packObj.TryGetValue("Effects", out _o))
					{
						// Each list value is the List<object> of reference strings written by
						// Pack, and ClassCreator.UnPack turns each string back into an object
						// through the same packList and memo.
						List<object> _lst = (List<object>)_o;
						item.Effects = new List<EncounterEffect>(_lst.Count);
						foreach (var v in _lst)
							item.Effects.Add((EncounterEffect)ClassCreator.UnPack(v, packList, objList));
					}
					if (packObj.TryGetValue("Attacks", out _o))
					{
						List<object> _lst = (List<object>)_o;
						item.Attacks = new List<EncounterAttack>(_lst.Count);
						foreach (var v in _lst)
							item.Attacks.Add((EncounterAttack)ClassCreator.UnPack(v, packList, objList));
					}
					if (packObj.TryGetValue("Immune", out _o))
					{
						List<object> _lst = (List<object>)_o;
						item.Immune = new List<ConditionTokenType>(_lst.Count);
						foreach (var v in _lst)
							item.Immune.Add((ConditionTokenType)ClassCreator.UnPack(v, packList, objList));
					}
					if (packObj.TryGetValue("TimeToRetreat", out _o))
					{
						item.TimeToRetreat = Convert.ToInt32(_o);
					}
					if (packObj.TryGetValue("StartAbilities", out _o))
					{
						List<object> _lst = (List<object>)_o;
						item.StartAbilities = new List<Ability>(_lst.Count);
						foreach (var v in _lst)
							item.StartAbilities.Add((Ability)ClassCreator.UnPack(v, packList, objList));
					}
					if (packObj.TryGetValue("Tags", out _o))
					{
						List<object> _lst = (List<object>)_o;
						item.Tags = new List<StringValue>(_lst.Count);
						foreach (var v in _lst)
							item.Tags.Add((StringValue)ClassCreator.UnPack(v, packList, objList));
					}
					if (packObj.TryGetValue("IsPassive", out _o))
					{
						item.IsPassive = Convert.ToBoolean(_o);
					}
					if (packObj.TryGetValue("RetreatPenalty", out _o))
					{
						List<object> _lst = (List<object>)_o;
						item.RetreatPenalty = new List<ConditionToken>(_lst.Count);
						foreach (var v in _lst)
							item.RetreatPenalty.Add((ConditionToken)ClassCreator.UnPack(v, packList, objList));
					}
					if (packObj.TryGetValue("ID", out _o))
					{
						item.ID = Convert.ToInt64(_o);
					}
					if (packObj.TryGetValue("Name", out _o))
					{
						item.Name_TagID = Convert.ToInt64(_o);
					}
					if (packObj.TryGetValue("Description", out _o))
					{
						item.Description_TagID = Convert.ToInt64(_o);
					}
					if (packObj.TryGetValue("WinAbilities", out _o))
					{
						List<object> _lst = (List<object>)_o;
						item.WinAbilities = new List<Ability>(_lst.Count);
						foreach (var v in _lst)
							item.WinAbilities.Add((Ability)ClassCreator.UnPack(v, packList, objList));
					}


					// Fields missing from the dictionary keep their constructed values, for
					// example an empty WinAbilities list when the key is absent.
					return item;
				}

			}
			return null;
		}

		/// <summary>
		/// Writes the compact binary form to a file, replacing any existing content.
		/// </summary>
		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, this.SerializeBin());
		}

		/// <summary>
		/// Same as SerializeToBinFile but passes the bytes through Utils.CompressData first;
		/// DeserializeFromBinFileZip reverses it.
		/// </summary>
		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
		}

		public override byte[] SerializeBin()
		{
			// The writer is disposed after ToArray has copied out its contents.
			using (GBufferWriter bw = new GBufferWriter())
			{
				this.SerializeBin(bw);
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
		/// Compact format: the class name, then every field in fixed declaration order with no
		/// names or lengths. DeserializeBin must read the fields in exactly this order. The class
		/// name is read by whoever creates the object, as the list readers in this class do with
		/// ClassCreator.Create(br.ReadString()) before calling the element's deserializer.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("LocationEntityType"); // ClassName

			//public List<EncounterEffect>	Effects;

			if (this.Effects == null)
				bw.Write(-1);
			else
			{
				// List layout: the count, then per element -1 for null, -2 plus the Int64 static
				// ID, or the element's HashID. The element body follows the hash only on its first
				// occurrence in this writer.
				bw.Write(Effects.Count);
				for (int i = 0; i < Effects.Count; i++)
				{
					if (Effects[i] == null)
						bw.Write(-1);
					else if (Effects[i].Static_ObjectID != 0)
					{
						// Static elements are written as their ID only, never with a body. The
						// reader maps the ID back through ClassCreator.StaticObjects and yields
						// null if it is not registered there.
						bw.Write(-2);
						bw.Write(Effects[i].Static_ObjectID);
					}
					else
					{
						int _HashID = Effects[i].HashID;
						bw.Write(_HashID);
						// The writer remembers which hashes it has written. Example: Effects [a,
						// a] is written as count 2, hash(a), body(a), hash(a). The reader's
						// ContainReadObject branch maps the second hash back to the same instance.
						if (!bw.ContainSavedObject(_HashID))
						{
							// The hash is recorded before the body is written, so a reference back
							// to this element from inside its own body writes only the hash.
							bw.AddToSaveObject(_HashID);
							Effects[i].SerializeBin(bw);
						}
					}
				}
			}

			//public List<EncounterAttack>	Attacks;

			if (this.Attacks == null)
				bw.Write(-1);
			else
			{
				bw.Write(Attacks.Count);
				for (int i = 0; i < Attacks.Count; i++)
				{
					if (Attacks[i] == null)
						bw.Write(-1);
					else if (Attacks[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Attacks[i].Static_ObjectID);
					}
					else
					{
						int _HashID = Attacks[i].HashID;
						bw.Write(_HashID);
						if (!bw.ContainSavedObject(_HashID))
						{
							bw.AddToSaveObject(_HashID);
							Attacks[i].SerializeBin(bw);
						}
					}
				}
			}

			//public List<ConditionTokenType>	Immune;

			if (this.Immune == null)
				bw.Write(-1);
			else
			{
				bw.Write(Immune.Count);
				for (int i = 0; i < Immune.Count; i++)
				{
					if (Immune[i] == null)
						bw.Write(-1);
					else if (Immune[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Immune[i].Static_ObjectID);
					}
					else
					{
						int _HashID = Immune[i].HashID;
						bw.Write(_HashID);
						if (!bw.ContainSavedObject(_HashID))
						{
							bw.AddToSaveObject(_HashID);
							Immune[i].SerializeBin(bw);
						}
					}
				}
			}

			//public int	TimeToRetreat;

			bw.Write(this.TimeToRetreat);

			//public List<Ability>	StartAbilities;

			if (this.StartAbilities == null)
				bw.Write(-1);
			else
			{
				bw.Write(StartAbilities.Count);
				for (int i = 0; i < StartAbilities.Count; i++)
				{
					if (StartAbilities[i] == null)
						bw.Write(-1);
					else if (StartAbilities[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(StartAbilities[i].Static_ObjectID);
					}
					else
					{
						int _HashID = StartAbilities[i].HashID;
						bw.Write(_HashID);
						if (!bw.ContainSavedObject(_HashID))
						{
							bw.AddToSaveObject(_HashID);
							StartAbilities[i].SerializeBin(bw);
						}
					}
				}
			}

			//public List<StringValue>	Tags;

			if (this.Tags == null)
				bw.Write(-1);
			else
			{
				bw.Write(Tags.Count);
				for (int i = 0; i < Tags.Count; i++)
				{
					if (Tags[i] == null)
						bw.Write(-1);
					else if (Tags[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Tags[i].Static_ObjectID);
					}
					else
					{
						int _HashID = Tags[i].HashID;
						bw.Write(_HashID);
						if (!bw.ContainSavedObject(_HashID))
						{
							bw.AddToSaveObject(_HashID);
							Tags[i].SerializeBin(bw);
						}
					}
				}
			}

			//public bool	IsPassive;

			bw.Write(this.IsPassive);

			//public List<ConditionToken>	RetreatPenalty;

			if (this.RetreatPenalty == null)
				bw.Write(-1);
			else
			{
				bw.Write(RetreatPenalty.Count);
				for (int i = 0; i < RetreatPenalty.Count; i++)
				{
					if (RetreatPenalty[i] == null)
						bw.Write(-1);
					else if (RetreatPenalty[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(RetreatPenalty[i].Static_ObjectID);
					}
					else
					{
						int _HashID = RetreatPenalty[i].HashID;
						bw.Write(_HashID);
						if (!bw.ContainSavedObject(_HashID))
						{
							bw.AddToSaveObject(_HashID);
							RetreatPenalty[i].SerializeBin(bw);
						}
					}
				}
			}

			//public long	ID;

			bw.Write(this.ID);

			//public long	Name_TagID;

			bw.Write(this.Name_TagID);

			//public long	Description_TagID;

			bw.Write(this.Description_TagID);

			//public List<Ability>	WinAbilities;

			if (this.WinAbilities == null)
				bw.Write(-1);
			else
			{
				bw.Write(WinAbilities.Count);
				for (int i = 0; i < WinAbilities.Count; i++)
				{
					if (WinAbilities[i] == null)
						bw.Write(-1);
					else if (WinAbilities[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(WinAbilities[i].Static_ObjectID);
					}
					else
					{
						int _HashID = WinAbilities[i].HashID;
						bw.Write(_HashID);
						if (!bw.ContainSavedObject(_HashID))
						{
							bw.AddToSaveObject(_HashID);
							WinAbilities[i].SerializeBin(bw);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes the version-safe binary form to a file, replacing any existing content.
		/// </summary>
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
		}

		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
		}

		public override byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				this.SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				this.SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Version-safe format: the class name, a field count, then one block per field made of a
		/// key from the numeric hash pair, a key from the name and type text, an Int32 end
		/// position, and the value. The end position lets a reader skip a block whose key it does
		/// not know.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("LocationEntityType"); // ClassName

			// The reader loops exactly this many times, so the number must equal the number of
			// field blocks written below, currently twelve.
			bw.Write((Int32)12); // Fields

			int _savePos;
			int _newPos;


			//public List<EncounterEffect>	Effects;

			bw.Write(Utils.GetHash(1117123677860024468L, 2125927960036131259L));
			// The numeric-pair key is written first and the text key second;
			// DeserializeFieldVersionSafe reads them in that order, as _hashName and then
			// _fieldName.
			bw.Write(Utils.GetHash("Effects", "List<EncounterEffect>"));

			// A placeholder holding the current position is written first, because the block's end
			// position is not known until the value has been written.
			_savePos = bw.Position;
			bw.Write(_savePos);

			if (this.Effects == null)
				bw.Write(-1);
			else
			{
				bw.Write(Effects.Count);
				for (int i = 0; i < Effects.Count; i++)
				{
					if (Effects[i] == null)
						bw.Write(-1);
					else if (Effects[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Effects[i].Static_ObjectID);
					}
					else
					{
						int _HashID = Effects[i].HashID;
						bw.Write(_HashID);
						if (!bw.ContainSavedObject(_HashID))
						{
							bw.AddToSaveObject(_HashID);
							// Nested elements are written in version-safe form too, matching the
							// list readers in the static constructor that call
							// DeserializeBinVersionSafe on each new element.
							Effects[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			_newPos = bw.Position;

			// Back-patches the placeholder with the end of this block, then returns to the end.
			// Example: if the placeholder sits at 100 and the value ends at 140, 140 is written at
			// 100 and writing continues at 140.
			bw.Position = _savePos;
			bw.Write(_newPos);
			bw.Position = _newPos;


			//public List<EncounterAttack>	Attacks;

			bw.Write(Utils.GetHash(2125964783508686201L, 4575922696172763059L));
			bw.Write(Utils.GetHash("Attacks", "List<EncounterAttack>"));

			_savePos = bw.Position;
			bw.Write(_savePos);

			if (this.Attacks == null)
				bw.Write(-1);
			else
			{
				bw.Write(Attacks.Count);
				for (int i = 0; i < Attacks.Count; i++)
				{
					if (Attacks[i] == null)
						bw.Write(-1);
					else if (Attacks[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Attacks[i].Static_ObjectID);
					}
					else
					{
						int _HashID = Attacks[i].HashID;
						bw.Write(_HashID);
						if (!bw.ContainSavedObject(_HashID))
						{
							bw.AddToSaveObject(_HashID);
							Attacks[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			_newPos = bw.Position;

			bw.Position = _savePos;
			bw.Write(_newPos);
			bw.Position = _newPos;


			//public List<ConditionTokenType>	Immune;

			bw.Write(Utils.GetHash(3443821690214239165L, 6304981671079182696L));
			bw.Write(Utils.GetHash("Immune", "List<ConditionTokenType>"));

			_savePos = bw.Position;
			bw.Write(_savePos);

			if (this.Immune == null)
				bw.Write(-1);
			else
			{
				bw.Write(Immune.Count);
				for (int i = 0; i < Immune.Count; i++)
				{
					if (Immune[i] == null)
						bw.Write(-1);
					else if (Immune[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Immune[i].Static_ObjectID);
					}
					else
					{
						int _HashID = Immune[i].HashID;
						bw.Write(_HashID);
						if (!bw.ContainSavedObject(_HashID))
						{
							bw.AddToSaveObject(_HashID);
							Immune[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			_newPos = bw.Position;

			bw.Position = _savePos;
			bw.Write(_newPos);
			bw.Position = _newPos;


			//public int	TimeToRetreat;

			bw.Write(Utils.GetHash(2704612134079785637L, 1L));
			// Scalar blocks follow the same header and back-patch pattern as the list blocks, so a
			// reader can skip them in the same way.
			bw.Write(Utils.GetHash("TimeToRetreat", "int"));

			_savePos = bw.Position;
			bw.Write(_savePos);

			bw.Write(this.TimeToRetreat);
			_newPos = bw.Position;

			bw.Position = _savePos;
			bw.Write(_newPos);
			bw.Position = _newPos;


			//public List<Ability>	StartAbilities;

			bw.Write(Utils.GetHash(6876158973238684970L, 1549457072735065385L));
			bw.Write(Utils.GetHash("StartAbilities", "List<Ability>"));

			_savePos = bw.Position;
			bw.Write(_savePos);

			if (this.StartAbilities == null)
				bw.Write(-1);
			else
			{
				bw.Write(StartAbilities.Count);
				for (int i = 0; i < StartAbilities.Count; i++)
				{
					if (StartAbilities[i] == null)
						bw.Write(-1);
					else if (StartAbilities[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(StartAbilities[i].Static_ObjectID);
					}
					else
					{
						int _HashID = StartAbilities[i].HashID;
						bw.Write(_HashID);
						if (!bw.ContainSavedObject(_HashID))
						{
							bw.AddToSaveObject(_HashID);
							StartAbilities[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			_newPos = bw.Position;

			bw.Position = _savePos;
			bw.Write(_newPos);
			bw.Position = _newPos;


			//public List<StringValue>	Tags;

			bw.Write(Utils.GetHash(1090628166630401187L, 6806624919212973961L));
			bw.Write(Utils.GetHash("Tags", "List<StringValue>"));

			_savePos = bw.Position;
			bw.Write(_savePos);

			if (this.Tags == null)
				bw.Write(-1);
			else
			{
				bw.Write(Tags.Count);
				for (int i = 0; i < Tags.Count; i++)
				{
					if (Tags[i] == null)
						bw.Write(-1);
					else if (Tags[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Tags[i].Static_ObjectID);
					}
					else
					{
						int _HashID = Tags[i].HashID;
						bw.Write(_HashID);
						if (!bw.ContainSavedObject(_HashID))
						{
							bw.AddToSaveObject(_HashID);
							Tags[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			_newPos = bw.Position;

			bw.Position = _savePos;
			bw.Write(_newPos);
			bw.Position = _newPos;


			//public bool	IsPassive;

			bw.Write(Utils.GetHash(5164549782706296100L, 3L));
			bw.Write(Utils.GetHash("IsPassive", "bool"));

			_savePos = bw.Position;
			bw.Write(_savePos);

			bw.Write(this.IsPassive);
			_newPos = bw.Position;

			bw.Position = _savePos;
			bw.Write(_newPos);
			bw.Position = _newPos;


			//public List<ConditionToken>	RetreatPenalty;

			bw.Write(Utils.GetHash(2880177761446872698L, 8466713696906120586L));
			bw.Write(Utils.GetHash("RetreatPenalty", "List<ConditionToken>"));

			_savePos = bw.Position;
			bw.Write(_savePos);

			if (this.RetreatPenalty == null)
				bw.Write(-1);
			else
			{
				bw.Write(RetreatPenalty.Count);
				for (int i = 0; i < RetreatPenalty.Count; i++)
				{
					if (RetreatPenalty[i] == null)
						bw.Write(-1);
					else if (RetreatPenalty[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(RetreatPenalty[i].Static_ObjectID);
					}
					else
					{
						int _HashID = RetreatPenalty[i].HashID;
						bw.Write(_HashID);
						if (!bw.ContainSavedObject(_HashID))
						{
							bw.AddToSaveObject(_HashID);
							RetreatPenalty[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			_newPos = bw.Position;

			bw.Position = _savePos;
			bw.Write(_newPos);
			bw.Position = _newPos;


			//public long	ID;

			bw.Write(Utils.GetHash(3854986338613201393L, 8L));
			bw.Write(Utils.GetHash("ID", "long"));

			_savePos = bw.Position;
			bw.Write(_savePos);

			bw.Write(this.ID);
			_newPos = bw.Position;

			bw.Position = _savePos;
			bw.Write(_newPos);
			bw.Position = _newPos;


			//public long	Name_TagID;

			bw.Write(Utils.GetHash(8034326776488789977L, 8L));
			bw.Write(Utils.GetHash("Name", "long"));

			_savePos = bw.Position;
			bw.Write(_savePos);

			bw.Write(this.Name_TagID);
			_newPos = bw.Position;

			bw.Position = _savePos;
			bw.Write(_newPos);
			bw.Position = _newPos;


			//public long	Description_TagID;

			bw.Write(Utils.GetHash(1699941084605888104L, 8L));
			bw.Write(Utils.GetHash("Description", "long"));

			_savePos = bw.Position;
			bw.Write(_savePos);

			bw.Write(this.Description_TagID);
			_newPos = bw.Position;

			bw.Position = _savePos;
			bw.Write(_newPos);
			bw.Position = _newPos;


			//public List<Ability>	WinAbilities;

			bw.Write(Utils.GetHash(5763629327858222214L, 1549457072735065385L));
			bw.Write(Utils.GetHash("WinAbilities", "List<Ability>"));

			_savePos = bw.Position;
			bw.Write(_savePos);

			if (this.WinAbilities == null)
				bw.Write(-1);
			else
			{
				bw.Write(WinAbilities.Count);
				for (int i = 0; i < WinAbilities.Count; i++)
				{
					if (WinAbilities[i] == null)
						bw.Write(-1);
					else if (WinAbilities[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(WinAbilities[i].Static_ObjectID);
					}
					else
					{
						int _HashID = WinAbilities[i].HashID;
						bw.Write(_HashID);
						if (!bw.ContainSavedObject(_HashID))
						{
							bw.AddToSaveObject(_HashID);
							WinAbilities[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			_newPos = bw.Position;

			bw.Position = _savePos;
			bw.Write(_newPos);
			bw.Position = _newPos;
		}

		/// <summary>
		/// A missing file is ignored and leaves the object unchanged; no error is reported.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				this.DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		/// <summary>
		/// Reads a file written by SerializeToBinFileZip, decompressing before parsing.
		/// </summary>
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// The reader starts at offset 0, and parsing begins directly with the Effects count.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				this.DeserializeBin(br);
			}
		}

		public override void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				this.DeserializeBin(br);
			}
		}


		/// <summary>
		/// Reads the compact fields in the same fixed order that SerializeBin writes them. Nothing
		/// identifies a field, so any change to one method's order, or to a field's type, must be
		/// made in the other as well.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int _HashID = 0, n = 0;

			//public List<EncounterEffect>	Effects;

			n = br.ReadInt32();
			// -1 restores a null list. Any other count rebuilds the list with the same element
			// rules as SerializeBin.
			if (n == -1)
				this.Effects = null;
			else
			{
				this.Effects = new List<EncounterEffect>();
				for (int i = 0; i < n; i++)
				{
					_HashID = br.ReadInt32();
					if (_HashID == -1)
						this.Effects.Add(null);
					else if (_HashID == -2)
					{
						long _ObjectID = br.ReadInt64();
						if (_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(_ObjectID))
							this.Effects.Add((EncounterEffect)ClassCreator.StaticObjects[_ObjectID]);
						else
							this.Effects.Add(null);
					}
					else if (br.ContainReadObject(_HashID))
						this.Effects.Add((EncounterEffect)br.GetReadObject(_HashID));
					else
					{
						// Nested elements are read with the compact DeserializeBin, matching the
						// compact SerializeBin calls made by the writer.
						EncounterEffect item = ClassCreator.Create(br.ReadString()) as EncounterEffect;
						if (item != null)
						{
							br.AddToReadObject(_HashID, item);
							item.DeserializeBin(br);
						}
						this.Effects.Add(item);
					}
				}
			}

			//public List<EncounterAttack>	Attacks;

			n = br.ReadInt32();
			if (n == -1)
				this.Attacks = null;
			else
			{
				this.Attacks = new List<EncounterAttack>();
				for (int i = 0; i < n; i++)
				{
					_HashID = br.ReadInt32();
					if (_HashID == -1)
						this.Attacks.Add(null);
					else if (_HashID == -2)
					{
						long _ObjectID = br.ReadInt64();
						if (_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(_ObjectID))
							this.Attacks.Add((EncounterAttack)ClassCreator.StaticObjects[_ObjectID]);
						else
							this.Attacks.Add(null);
					}
					else if (br.ContainReadObject(_HashID))
						this.Attacks.Add((EncounterAttack)br.GetReadObject(_HashID));
					else
					{
						EncounterAttack item = ClassCreator.Create(br.ReadString()) as EncounterAttack;
						if (item != null)
						{
							br.AddToReadObject(_HashID, item);
							item.DeserializeBin(br);
						}
						this.Attacks.Add(item);
					}
				}
			}

			//public List<ConditionTokenType>	Immune;

			n = br.ReadInt32();
			if (n == -1)
				this.Immune = null;
			else
			{
				this.Immune = new List<ConditionTokenType>();
				for (int i = 0; i < n; i++)
				{
					_HashID = br.ReadInt32();
					if (_HashID == -1)
						this.Immune.Add(null);
					else if (_HashID == -2)
					{
						long _ObjectID = br.ReadInt64();
						if (_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(_ObjectID))
							this.Immune.Add((ConditionTokenType)ClassCreator.StaticObjects[_ObjectID]);
						else
							this.Immune.Add(null);
					}
					else if (br.ContainReadObject(_HashID))
						this.Immune.Add((ConditionTokenType)br.GetReadObject(_HashID));
					else
					{
						ConditionTokenType item = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
						if (item != null)
						{
							br.AddToReadObject(_HashID, item);
							item.DeserializeBin(br);
						}
						this.Immune.Add(item);
					}
				}
			}

			//public int	TimeToRetreat;

			this.TimeToRetreat = br.ReadInt32();

			//public List<Ability>	StartAbilities;

			n = br.ReadInt32();
			if (n == -1)
				this.StartAbilities = null;
			else
			{
				this.StartAbilities = new List<Ability>();
				for (int i = 0; i < n; i++)
				{
					_HashID = br.ReadInt32();
					if (_HashID == -1)
						this.StartAbilities.Add(null);
					else if (_HashID == -2)
					{
						long _ObjectID = br.ReadInt64();
						if (_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(_ObjectID))
							this.StartAbilities.Add((Ability)ClassCreator.StaticObjects[_ObjectID]);
						else
							this.StartAbilities.Add(null);
					}
					else if (br.ContainReadObject(_HashID))
						this.StartAbilities.Add((Ability)br.GetReadObject(_HashID));
					else
					{
						Ability item = ClassCreator.Create(br.ReadString()) as Ability;
						if (item != null)
						{
							br.AddToReadObject(_HashID, item);
							item.DeserializeBin(br);
						}
						this.StartAbilities.Add(item);
					}
				}
			}

			//public List<StringValue>	Tags;

			n = br.ReadInt32();
			if (n == -1)
				this.Tags = null;
			else
			{
				this.Tags = new List<StringValue>();
				for (int i = 0; i < n; i++)
				{
					_HashID = br.ReadInt32();
					if (_HashID == -1)
						this.Tags.Add(null);
					else if (_HashID == -2)
					{
						long _ObjectID = br.ReadInt64();
						if (_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(_ObjectID))
							this.Tags.Add((StringValue)ClassCreator.StaticObjects[_ObjectID]);
						else
							this.Tags.Add(null);
					}
					else if (br.ContainReadObject(_HashID))
						this.Tags.Add((StringValue)br.GetReadObject(_HashID));
					else
					{
						StringValue item = ClassCreator.Create(br.ReadString()) as StringValue;
						if (item != null)
						{
							br.AddToReadObject(_HashID, item);
							item.DeserializeBin(br);
						}
						this.Tags.Add(item);
					}
				}
			}

			//public bool	IsPassive;

			this.IsPassive = br.ReadBool();

			//public List<ConditionToken>	RetreatPenalty;

			n = br.ReadInt32();
			if (n == -1)
				this.RetreatPenalty = null;
			else
			{
				this.RetreatPenalty = new List<ConditionToken>();
				for (int i = 0; i < n; i++)
				{
					_HashID = br.ReadInt32();
					if (_HashID == -1)
						this.RetreatPenalty.Add(null);
					else if (_HashID == -2)
					{
						long _ObjectID = br.ReadInt64();
						if (_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(_ObjectID))
							this.RetreatPenalty.Add((ConditionToken)ClassCreator.StaticObjects[_ObjectID]);
						else
							this.RetreatPenalty.Add(null);
					}
					else if (br.ContainReadObject(_HashID))
						this.RetreatPenalty.Add((ConditionToken)br.GetReadObject(_HashID));
					else
					{
						ConditionToken item = ClassCreator.Create(br.ReadString()) as ConditionToken;
						if (item != null)
						{
							br.AddToReadObject(_HashID, item);
							item.DeserializeBin(br);
						}
						this.RetreatPenalty.Add(item);
					}
				}
			}

			//public long	ID;

			this.ID = br.ReadInt64();

			//public long	Name_TagID;

			this.Name_TagID = br.ReadInt64();

			//public long	Description_TagID;

			this.Description_TagID = br.ReadInt64();

			//public List<Ability>	WinAbilities;

			n = br.ReadInt32();
			if (n == -1)
				this.WinAbilities = null;
			else
			{
				this.WinAbilities = new List<Ability>();
				for (int i = 0; i < n; i++)
				{
					_HashID = br.ReadInt32();
					if (_HashID == -1)
						this.WinAbilities.Add(null);
					else if (_HashID == -2)
					{
						long _ObjectID = br.ReadInt64();
						if (_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(_ObjectID))
							this.WinAbilities.Add((Ability)ClassCreator.StaticObjects[_ObjectID]);
						else
							this.WinAbilities.Add(null);
					}
					else if (br.ContainReadObject(_HashID))
						this.WinAbilities.Add((Ability)br.GetReadObject(_HashID));
					else
					{
						Ability item = ClassCreator.Create(br.ReadString()) as Ability;
						if (item != null)
						{
							br.AddToReadObject(_HashID, item);
							item.DeserializeBin(br);
						}
						this.WinAbilities.Add(item);
					}
				}
			}
		}

		/// <summary>
		/// Builds a new instance, which raises OnObjectCreated, and fills it from the compact
		/// fields beginning at offset 0.
		/// </summary>
		public static LocationEntityType DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				return LocationEntityType.DeserializeObject(br);
			}
		}
		public static LocationEntityType DeserializeObject(GBufferReader br)
		{
			LocationEntityType item = new LocationEntityType();
			item.DeserializeBin(br);
			return item;
		}


		/// <summary>
		/// Reads the field count, then that many field blocks. Any exception is logged through
		/// Error.AddError and turns the result false. Fields already read before the failure keep
		/// their new values, so a failed read can leave the object partly updated.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				int _Fields = (int)br.ReadInt32();
				for (int i = 0; i < _Fields; i++)
					this.DeserializeFieldVersionSafe(br);
			}
			catch (Exception E)
			{
				result = false;
				Error.AddError(E.Message, "");
			}
			return result;
		}

		/// <summary>
		/// Reads one field block header. It tries the numeric-pair key first, then the text key
		/// after logging that the first was not found, and otherwise moves the reader to the
		/// block's end position so the next block can still be read. When a reader matches, the end
		/// position is not used and the reader must consume exactly the block's value.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string _hashName = br.ReadString();
			string _fieldName = br.ReadString();
			int _position = (int)br.ReadInt32();

			if (ReadField.ContainsKey(_hashName))
				ReadField[_hashName](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID LocationEntityType." + _fieldName + " not found. Try load by hashName...", "");

				if (ReadField.ContainsKey(_fieldName))
				{
					ReadField[_fieldName](br, this);
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName LocationEntityType." + _fieldName + " not found. Goto next field.", "");
					// Skipping an unknown block relies on the back-patched end position written by
					// SerializeBinVersionSafe.
					br.Position = _position;
				}
			}
		}

		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}

		/// <summary>
		/// The success flag from DeserializeBinVersionSafe(GBufferReader) is not returned; callers
		/// of this overload do not learn whether the read failed.
		/// </summary>
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
				this.DeserializeBinVersionSafe(br);
		}

		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
				this.DeserializeBinVersionSafe(br);
		}

		/// <summary>
		/// Builds a new instance and fills it from version-safe data. A failed read is only logged,
		/// and the partly filled object is still returned.
		/// </summary>
		public static LocationEntityType DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				return LocationEntityType.DeserializeObjectVersionSafe(br);
			}
		}

		public static LocationEntityType DeserializeObjectVersionSafe(GBufferReader br)
		{
			LocationEntityType item = new LocationEntityType();
			item.DeserializeBinVersionSafe(br);
			return item;
		}

		/// <summary>
		/// Adds the number of progress steps that Save will report to pc. One step is added at the
		/// start and one at the end, plus one per non-default scalar. Each non-null list adds
		/// Count, Size and Position steps plus one step per null or static element. A non-static
		/// element seen for the first time adds its own CalcMaxSize instead. Example: Effects
		/// [static, null, new E] adds 3 + 1 + 1 + E's steps.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue += 1;
			if (this.Effects != null)
			{
				pc.IncMax(1);//Count
				pc.IncMax(1);//Size
				for (int i = 0; i < Effects.Count; i++)
				{
					if (this.Effects[i] != null)
					{
						if (this.Effects[i].EncounterEffect_ObjectID != 0)
							pc.IncMax(1);//HashID
						else
						{
							// Elements are marked in pc.ObjSet by GetHashCode before recursing, so
							// an element reached again is counted as a single step, mirroring
							// Save's use of fs.ObjSet.
							if (!pc.ObjSet.Contains(Effects[i].GetHashCode()))
							{
								pc.ObjSet.Add(Effects[i].GetHashCode());
								Effects[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax(1);//HashID
						}
					}
					else
						pc.IncMax(1);//HashID
				}
				pc.IncMax(1);//Position
			}

			if (this.Attacks != null)
			{
				pc.IncMax(1);//Count
				pc.IncMax(1);//Size
				for (int i = 0; i < Attacks.Count; i++)
				{
					if (this.Attacks[i] != null)
					{
						if (this.Attacks[i].EncounterAttack_ObjectID != 0)
							pc.IncMax(1);//HashID
						else
						{
							if (!pc.ObjSet.Contains(Attacks[i].GetHashCode()))
							{
								pc.ObjSet.Add(Attacks[i].GetHashCode());
								Attacks[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax(1);//HashID
						}
					}
					else
						pc.IncMax(1);//HashID
				}
				pc.IncMax(1);//Position
			}

			if (this.Immune != null)
			{
				pc.IncMax(1);//Count
				pc.IncMax(1);//Size
				for (int i = 0; i < Immune.Count; i++)
				{
					if (this.Immune[i] != null)
					{
						if (this.Immune[i].ConditionTokenType_ObjectID != 0)
							pc.IncMax(1);//HashID
						else
						{
							if (!pc.ObjSet.Contains(Immune[i].GetHashCode()))
							{
								pc.ObjSet.Add(Immune[i].GetHashCode());
								Immune[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax(1);//HashID
						}
					}
					else
						pc.IncMax(1);//HashID
				}
				pc.IncMax(1);//Position
			}

			if (this.TimeToRetreat != 0)
				pc.IncMax(1);

			if (this.StartAbilities != null)
			{
				pc.IncMax(1);//Count
				pc.IncMax(1);//Size
				for (int i = 0; i < StartAbilities.Count; i++)
				{
					if (this.StartAbilities[i] != null)
					{
						if (this.StartAbilities[i].Ability_ObjectID != 0)
							pc.IncMax(1);//HashID
						else
						{
							if (!pc.ObjSet.Contains(StartAbilities[i].GetHashCode()))
							{
								pc.ObjSet.Add(StartAbilities[i].GetHashCode());
								StartAbilities[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax(1);//HashID
						}
					}
					else
						pc.IncMax(1);//HashID
				}
				pc.IncMax(1);//Position
			}

			if (this.Tags != null)
			{
				pc.IncMax(1);//Count
				pc.IncMax(1);//Size
				for (int i = 0; i < Tags.Count; i++)
				{
					if (this.Tags[i] != null)
					{
						if (this.Tags[i].StringValue_ObjectID != 0)
							pc.IncMax(1);//HashID
						else
						{
							if (!pc.ObjSet.Contains(Tags[i].GetHashCode()))
							{
								pc.ObjSet.Add(Tags[i].GetHashCode());
								Tags[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax(1);//HashID
						}
					}
					else
						pc.IncMax(1);//HashID
				}
				pc.IncMax(1);//Position
			}

			if (this.IsPassive != false)
				pc.IncMax(1);

			if (this.RetreatPenalty != null)
			{
				pc.IncMax(1);//Count
				pc.IncMax(1);//Size
				for (int i = 0; i < RetreatPenalty.Count; i++)
				{
					if (this.RetreatPenalty[i] != null)
					{
						if (this.RetreatPenalty[i].ConditionToken_ObjectID != 0)
							pc.IncMax(1);//HashID
						else
						{
							if (!pc.ObjSet.Contains(RetreatPenalty[i].GetHashCode()))
							{
								pc.ObjSet.Add(RetreatPenalty[i].GetHashCode());
								RetreatPenalty[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax(1);//HashID
						}
					}
					else
						pc.IncMax(1);//HashID
				}
				pc.IncMax(1);//Position
			}

			if (this.ID != 0)
				pc.IncMax(1);

			if (this.Name_TagID != 0)
				pc.IncMax(1);

			if (this.Description_TagID != 0)
				pc.IncMax(1);

			if (this.WinAbilities != null)
			{
				pc.IncMax(1);//Count
				pc.IncMax(1);//Size
				for (int i = 0; i < WinAbilities.Count; i++)
				{
					if (this.WinAbilities[i] != null)
					{
						if (this.WinAbilities[i].Ability_ObjectID != 0)
							pc.IncMax(1);//HashID
						else
						{
							if (!pc.ObjSet.Contains(WinAbilities[i].GetHashCode()))
							{
								pc.ObjSet.Add(WinAbilities[i].GetHashCode());
								WinAbilities[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax(1);//HashID
						}
					}
					else
						pc.IncMax(1);//HashID
				}
				pc.IncMax(1);//Position
			}
			pc.MaxValue += 1;
		}


 
		/// <summary>
		/// With a progress object, the expected total is computed first. The records are built in
		/// memory through FileStringSaver, and the bytes are written to the file only after the
		/// saver has been disposed.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				this.CalcMaxSize(prg);
			byte[] arr = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// Saves as a root object named "LocationEntityType" with this class's class ID.
				// The object's GetHashCode, cast to unsigned, is written as text to identify it.
				this.Save(fs, "LocationEntityType", "67FC8600DC034183", ((uint)this.GetHashCode()).ToString(), "");
				arr = fs.ToArray();
			}
			File.WriteAllBytes(fileName, arr);
		}

		/// <summary>
		/// Like Save, but FileStringSaver is given the file name and writes the file itself.
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				this.CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				this.Save(fs, "LocationEntityType", "67FC8600DC034183", ((uint)this.GetHashCode()).ToString(), "");
			}
		}

		/// <summary>
		/// Emits an 'O' open record, one record or nested block per field, then an 'E' close record
		/// carrying objID. A non-empty objID writes class metadata into the open record; list
		/// elements are saved with an empty objID and get the shorter form.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "67FC8600DC034183", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

			//public List<EncounterEffect>	Effects;

			if (this.Effects != null)
			{
				// A list opens with an 'O' record carrying its FieldID, the list type and the
				// element class ID. Load checks all three before reading elements and otherwise
				// skips the block.
				fs.Write(new FSItem('O') { Name = "Effects", FieldID = "0F80D210F5065094", ListType = "List", FieldType = "Class", ClassID = "1D80D0374C0641BB", Hash = ((uint)this.Effects.GetHashCode()).ToString() });
				// The Count record comes right after the list's open record; Load reads it to
				// presize the list.
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Effects.Count.ToString() });
				for (int i = 0; i < Effects.Count; i++)
				{
					if (this.Effects[i] != null)
					{
						// Each element becomes one of four records: a StaticID reference, a nested
						// object, a Hash-only back reference when the same object was already
						// saved in this run, or a "null" value.
						if (this.Effects[i].EncounterEffect_ObjectID != 0)
							fs.Write(new FSItem('P') { Name = "Effects[" + i + "]", StaticID = this.Effects[i].EncounterEffect_ObjectID.ToString() });
						else
						{
							// The element is added to fs.ObjSet before its nested Save, so a
							// reference back to it from inside its own fields is written as a
							// Hash-only record.
							if (!fs.ObjSet.Contains(this.Effects[i].GetHashCode()))
							{
								fs.ObjSet.Add(this.Effects[i].GetHashCode());
								this.Effects[i].Save(fs, "Effects[" + i + "]", "", ((uint)this.Effects[i].GetHashCode()).ToString(), "");
							}
							else
								fs.Write(new FSItem('P') { Name = "Effects[" + i + "]", Hash = ((uint)this.Effects[i].GetHashCode()).ToString() });
						}
					}
					else
						fs.Write(new FSItem('P') { Name = "Effects[" + i + "]", Value = "null" });
				}
				// The list's 'E' record carries the same FieldID as its open record; Load reads
				// forward to this record to finish or skip the list.
				fs.Write(new FSItem('E') { Name = "Effects", FieldID = "0F80D210F5065094" });
			}//Effects

			//public List<EncounterAttack>	Attacks;

			if (this.Attacks != null)
			{
				fs.Write(new FSItem('O') { Name = "Attacks", FieldID = "1D80F1B4EE068579", ListType = "List", FieldType = "Class", ClassID = "3F80F172A90677B3", Hash = ((uint)this.Attacks.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Attacks.Count.ToString() });
				for (int i = 0; i < Attacks.Count; i++)
				{
					if (this.Attacks[i] != null)
					{
						if (this.Attacks[i].EncounterAttack_ObjectID != 0)
							fs.Write(new FSItem('P') { Name = "Attacks[" + i + "]", StaticID = this.Attacks[i].EncounterAttack_ObjectID.ToString() });
						else
						{
							if (!fs.ObjSet.Contains(this.Attacks[i].GetHashCode()))
							{
								fs.ObjSet.Add(this.Attacks[i].GetHashCode());
								this.Attacks[i].Save(fs, "Attacks[" + i + "]", "", ((uint)this.Attacks[i].GetHashCode()).ToString(), "");
							}
							else
								fs.Write(new FSItem('P') { Name = "Attacks[" + i + "]", Hash = ((uint)this.Attacks[i].GetHashCode()).ToString() });
						}
					}
					else
						fs.Write(new FSItem('P') { Name = "Attacks[" + i + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "Attacks", FieldID = "1D80F1B4EE068579" });
			}//Attacks

			//public List<ConditionTokenType>	Immune;

			if (this.Immune != null)
			{
				fs.Write(new FSItem('O') { Name = "Immune", FieldID = "2FCAE994C3014BBD", ListType = "List", FieldType = "Class", ClassID = "577FCB6CB4060168", Hash = ((uint)this.Immune.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Immune.Count.ToString() });
				for (int i = 0; i < Immune.Count; i++)
				{
					if (this.Immune[i] != null)
					{
						if (this.Immune[i].ConditionTokenType_ObjectID != 0)
							fs.Write(new FSItem('P') { Name = "Immune[" + i + "]", StaticID = this.Immune[i].ConditionTokenType_ObjectID.ToString() });
						else
						{
							if (!fs.ObjSet.Contains(this.Immune[i].GetHashCode()))
							{
								fs.ObjSet.Add(this.Immune[i].GetHashCode());
								this.Immune[i].Save(fs, "Immune[" + i + "]", "", ((uint)this.Immune[i].GetHashCode()).ToString(), "");
							}
							else
								fs.Write(new FSItem('P') { Name = "Immune[" + i + "]", Hash = ((uint)this.Immune[i].GetHashCode()).ToString() });
						}
					}
					else
						fs.Write(new FSItem('P') { Name = "Immune[" + i + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "Immune", FieldID = "2FCAE994C3014BBD" });
			}//Immune

			//public int	TimeToRetreat;

			if (this.TimeToRetreat != 0)
				fs.Write(new FSItem('P') { Name = "TimeToRetreat", FieldType = "Int", FieldID = "2588B66803096AA5", Value = this.TimeToRetreat.ToString() });

			//public List<Ability>	StartAbilities;

			if (this.StartAbilities != null)
			{
				fs.Write(new FSItem('O') { Name = "StartAbilities", FieldID = "5F6D06279B01AD2A", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529", Hash = ((uint)this.StartAbilities.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = StartAbilities.Count.ToString() });
				for (int i = 0; i < StartAbilities.Count; i++)
				{
					if (this.StartAbilities[i] != null)
					{
						if (this.StartAbilities[i].Ability_ObjectID != 0)
							fs.Write(new FSItem('P') { Name = "StartAbilities[" + i + "]", StaticID = this.StartAbilities[i].Ability_ObjectID.ToString() });
						else
						{
							if (!fs.ObjSet.Contains(this.StartAbilities[i].GetHashCode()))
							{
								fs.ObjSet.Add(this.StartAbilities[i].GetHashCode());
								this.StartAbilities[i].Save(fs, "StartAbilities[" + i + "]", "", ((uint)this.StartAbilities[i].GetHashCode()).ToString(), "");
							}
							else
								fs.Write(new FSItem('P') { Name = "StartAbilities[" + i + "]", Hash = ((uint)this.StartAbilities[i].GetHashCode()).ToString() });
						}
					}
					else
						fs.Write(new FSItem('P') { Name = "StartAbilities[" + i + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "StartAbilities", FieldID = "5F6D06279B01AD2A" });
			}//StartAbilities

			//public List<StringValue>	Tags;

			if (this.Tags != null)
			{
				fs.Write(new FSItem('O') { Name = "Tags", FieldID = "0F22B08A060A64A3", ListType = "List", FieldType = "Class", ClassID = "5E75FD4D0D02DF89", Hash = ((uint)this.Tags.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Tags.Count.ToString() });
				for (int i = 0; i < Tags.Count; i++)
				{
					if (this.Tags[i] != null)
					{
						if (this.Tags[i].StringValue_ObjectID != 0)
							fs.Write(new FSItem('P') { Name = "Tags[" + i + "]", StaticID = this.Tags[i].StringValue_ObjectID.ToString() });
						else
						{
							if (!fs.ObjSet.Contains(this.Tags[i].GetHashCode()))
							{
								fs.ObjSet.Add(this.Tags[i].GetHashCode());
								this.Tags[i].Save(fs, "Tags[" + i + "]", "", ((uint)this.Tags[i].GetHashCode()).ToString(), "");
							}
							else
								fs.Write(new FSItem('P') { Name = "Tags[" + i + "]", Hash = ((uint)this.Tags[i].GetHashCode()).ToString() });
						}
					}
					else
						fs.Write(new FSItem('P') { Name = "Tags[" + i + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "Tags", FieldID = "0F22B08A060A64A3" });
			}//Tags

			//public bool	IsPassive;

			if (this.IsPassive != false)
				fs.Write(new FSItem('P') { Name = "IsPassive", FieldType = "Bool", FieldID = "47AC2AAA17079524", Value = this.IsPassive.ToString() });

			//public List<ConditionToken>	RetreatPenalty;

			if (this.RetreatPenalty != null)
			{
				fs.Write(new FSItem('O') { Name = "RetreatPenalty", FieldID = "27F8726A0905467A", ListType = "List", FieldType = "Class", ClassID = "757FCF3FAF060D8A", Hash = ((uint)this.RetreatPenalty.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = RetreatPenalty.Count.ToString() });
				for (int i = 0; i < RetreatPenalty.Count; i++)
				{
					if (this.RetreatPenalty[i] != null)
					{
						if (this.RetreatPenalty[i].ConditionToken_ObjectID != 0)
							fs.Write(new FSItem('P') { Name = "RetreatPenalty[" + i + "]", StaticID = this.RetreatPenalty[i].ConditionToken_ObjectID.ToString() });
						else
						{
							if (!fs.ObjSet.Contains(this.RetreatPenalty[i].GetHashCode()))
							{
								fs.ObjSet.Add(this.RetreatPenalty[i].GetHashCode());
								this.RetreatPenalty[i].Save(fs, "RetreatPenalty[" + i + "]", "", ((uint)this.RetreatPenalty[i].GetHashCode()).ToString(), "");
							}
							else
								fs.Write(new FSItem('P') { Name = "RetreatPenalty[" + i + "]", Hash = ((uint)this.RetreatPenalty[i].GetHashCode()).ToString() });
						}
					}
					else
						fs.Write(new FSItem('P') { Name = "RetreatPenalty[" + i + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "RetreatPenalty", FieldID = "27F8726A0905467A" });
			}//RetreatPenalty

			//public long	ID;

			if (this.ID != 0)
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = this.ID.ToString() });

			//public long	Name_TagID;

			if (this.Name_TagID != 0)
				fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = this.Name_TagID.ToString() });

			//public long	Description_TagID;

			if (this.Description_TagID != 0)
				fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = this.Description_TagID.ToString() });

			//public List<Ability>	WinAbilities;

			if (this.WinAbilities != null)
			{
				fs.Write(new FSItem('O') { Name = "WinAbilities", FieldID = "4FFC865630034486", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529", Hash = ((uint)this.WinAbilities.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = WinAbilities.Count.ToString() });
				for (int i = 0; i < WinAbilities.Count; i++)
				{
					if (this.WinAbilities[i] != null)
					{
						if (this.WinAbilities[i].Ability_ObjectID != 0)
							fs.Write(new FSItem('P') { Name = "WinAbilities[" + i + "]", StaticID = this.WinAbilities[i].Ability_ObjectID.ToString() });
						else
						{
							if (!fs.ObjSet.Contains(this.WinAbilities[i].GetHashCode()))
							{
								fs.ObjSet.Add(this.WinAbilities[i].GetHashCode());
								this.WinAbilities[i].Save(fs, "WinAbilities[" + i + "]", "", ((uint)this.WinAbilities[i].GetHashCode()).ToString(), "");
							}
							else
								fs.Write(new FSItem('P') { Name = "WinAbilities[" + i + "]", Hash = ((uint)this.WinAbilities[i].GetHashCode()).ToString() });
						}
					}
					else
						fs.Write(new FSItem('P') { Name = "WinAbilities[" + i + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "WinAbilities", FieldID = "4FFC865630034486" });
			}//WinAbilities
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		/// <summary>
		/// A missing file is ignored. The whole file is read into memory and handed to
		/// FileStringLoader with the optional progress object.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
					this.Load(fs);
			}
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
					this.Load(fs);
			}
		}
		/// <summary>
		/// Reads records until this object's 'E' record or the end of file. Each record is
		/// dispatched on its FieldID, and records whose FieldID matches no case have no effect.
		/// Nested element objects consume their own records through their Load calls.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem _fsi = sr.Read();
				if (_fsi.Mode == 'E')
					break;
				else
				{
					String _fieldID = _fsi.FieldID;

					switch (_fieldID)
					{
						case "0F80D210F5065094"://    0F80D210F5065094 List<EncounterEffect>    Effects
							{
								FSItem _fsi1 = _fsi;
								// The list is read only when its list type, field type and element
								// class ID all match. Otherwise _fsi1 stays at the open record and
								// the skip loop below reads through to this list's 'E' record.
								if (_fsi.ListType == "List" && _fsi.FieldType == "Class" && _fsi.ClassID == "1D80D0374C0641BB")
								{
									_fsi1 = sr.Read();
									// A Count value that fails to parse yields 0 and an empty
									// list. The list is presized with nulls so elements can be
									// assigned by index.
									int.TryParse(_fsi1.Value, out int _length);
									this.Effects = new System.Collections.Generic.List<EncounterEffect>(new EncounterEffect[_length]);
									for (int j = 0; j < _length; j++)
									{
										_fsi1 = sr.Read();
										// An early close record stops the loop, and any positions
										// not reached stay null.
										if (_fsi1.Mode == 'E' && _fsi1.FieldID == "0F80D210F5065094")
											break;
										UInt32 _hash = 0;
										long _staticID = 0;
										EncounterEffect _val = null;
										// Resolution order: a registered StaticID gives the shared
										// instance. Otherwise a nonzero hash already loaded in
										// this run gives that object. Otherwise a record that is
										// not 'P', that is a nested object, is loaded as a new
										// element. A 'P' record that resolves to nothing, such as
										// a "null" value, leaves null at that position.
										if (_fsi1.StaticID != null && _fsi1.StaticID != "0")
											long.TryParse(_fsi1.StaticID, out _staticID);
										if (_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticID))
											_val = (EncounterEffect)ClassCreator.StaticObjects[_staticID];
										else
										{
											if (_fsi1.Hash != null && _fsi1.Hash != "0")
												UInt32.TryParse(_fsi1.Hash, out _hash);
											if (_hash != 0 && sr.Exists(_hash))
												_val = (EncounterEffect)sr.Objects[_hash];
											else if (_fsi1.Mode != 'P')
											{
												_val = new EncounterEffect();
												// The new element is registered under its hash
												// before Load, so any reference to the same hash
												// inside its own records resolves to it.
												if (_hash != 0)
													sr.Objects[_hash] = _val;
												_val.Load(sr);
											}
										}
										this.Effects[j] = _val;
									}
								}
								// After a full list, _fsi1 is the last element's record rather
								// than the list's closer, so this loop reads on through the list's
								// own 'E' record. When a close record has already been read inside
								// the loop, nothing more is read.
								if (_fsi1.Mode != 'E' || _fsi1.Mode == 'E' && _fsi1.FieldID != "0F80D210F5065094")
								{
									while (true)
									{
										_fsi1 = sr.Read();
										if (_fsi1.Mode == 'E' && _fsi1.FieldID == "0F80D210F5065094")
											break;
										else
										{
											if (sr.EndFile)
												break;
										}
									}
								}
								break;
							}
						case "1D80F1B4EE068579"://    1D80F1B4EE068579 List<EncounterAttack>    Attacks
							{
								FSItem _fsi1 = _fsi;
								if (_fsi.ListType == "List" && _fsi.FieldType == "Class" && _fsi.ClassID == "3F80F172A90677B3")
								{
									_fsi1 = sr.Read();
									int.TryParse(_fsi1.Value, out int _length);
									this.Attacks = new System.Collections.Generic.List<EncounterAttack>(new EncounterAttack[_length]);
									for (int j = 0; j < _length; j++)
									{
										_fsi1 = sr.Read();
										if (_fsi1.Mode == 'E' && _fsi1.FieldID == "1D80F1B4EE068579")
											break;
										UInt32 _hash = 0;
										long _staticID = 0;
										EncounterAttack _val = null;
										if (_fsi1.StaticID != null && _fsi1.StaticID != "0")
											long.TryParse(_fsi1.StaticID, out _staticID);
										if (_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticID))
											_val = (EncounterAttack)ClassCreator.StaticObjects[_staticID];
										else
										{
											if (_fsi1.Hash != null && _fsi1.Hash != "0")
												UInt32.TryParse(_fsi1.Hash, out _hash);
											if (_hash != 0 && sr.Exists(_hash))
												_val = (EncounterAttack)sr.Objects[_hash];
											else if (_fsi1.Mode != 'P')
											{
												_val = new EncounterAttack();
												if (_hash != 0)
													sr.Objects[_hash] = _val;
												_val.Load(sr);
											}
										}
										this.Attacks[j] = _val;
									}
								}
								if (_fsi1.Mode != 'E' || _fsi1.Mode == 'E' && _fsi1.FieldID != "1D80F1B4EE068579")
								{
									while (true)
									{
										_fsi1 = sr.Read();
										if (_fsi1.Mode == 'E' && _fsi1.FieldID == "1D80F1B4EE068579")
											break;
										else
										{
											if (sr.EndFile)
												break;
										}
									}
								}
								break;
							}
						case "2FCAE994C3014BBD"://    2FCAE994C3014BBD List<ConditionTokenType>    Immune
							{
								FSItem _fsi1 = _fsi;
								if (_fsi.ListType == "List" && _fsi.FieldType == "Class" && _fsi.ClassID == "577FCB6CB4060168")
								{
									_fsi1 = sr.Read();
									int.TryParse(_fsi1.Value, out int _length);
									this.Immune = new System.Collections.Generic.List<ConditionTokenType>(new ConditionTokenType[_length]);
									for (int j = 0; j < _length; j++)
									{
										_fsi1 = sr.Read();
										if (_fsi1.Mode == 'E' && _fsi1.FieldID == "2FCAE994C3014BBD")
											break;
										UInt32 _hash = 0;
										long _staticID = 0;
										ConditionTokenType _val = null;
										if (_fsi1.StaticID != null && _fsi1.StaticID != "0")
											long.TryParse(_fsi1.StaticID, out _staticID);
										if (_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticID))
											_val = (ConditionTokenType)ClassCreator.StaticObjects[_staticID];
										else
										{
											if (_fsi1.Hash != null && _fsi1.Hash != "0")
												UInt32.TryParse(_fsi1.Hash, out _hash);
											if (_hash != 0 && sr.Exists(_hash))
												_val = (ConditionTokenType)sr.Objects[_hash];
											else if (_fsi1.Mode != 'P')
											{
												_val = new ConditionTokenType();
												if (_hash != 0)
													sr.Objects[_hash] = _val;
												_val.Load(sr);
											}
										}
										this.Immune[j] = _val;
									}
								}
								if (_fsi1.Mode != 'E' || _fsi1.Mode == 'E' && _fsi1.FieldID != "2FCAE994C3014BBD")
								{
									while (true)
									{
										_fsi1 = sr.Read();
										if (_fsi1.Mode == 'E' && _fsi1.FieldID == "2FCAE994C3014BBD")
											break;
										else
										{
											if (sr.EndFile)
												break;
										}
									}
								}
								break;
							}
						case "2588B66803096AA5"://    2588B66803096AA5 int    TimeToRetreat
							{
								// A scalar is assigned only when the record's field type matches.
								// Scalar values arrive as single 'P' records, so the first branch
								// reads the value straight from the current record.
								if (_fsi.FieldType == "Int")
								{
									FSItem _fsi1 = _fsi;
									if (_fsi1.Mode != 'E' || _fsi1.Mode == 'E' && _fsi1.FieldID != "2588B66803096AA5")
										this.TimeToRetreat = _fsi1.AsInt();
									else
									{
										while (true)
										{
											_fsi1 = sr.Read();
											if (_fsi1.Mode == 'E' && _fsi1.FieldID == "2588B66803096AA5")
												break;
											else
											{
												if (sr.EndFile)
													break;
											}
										}
									}
								}
								else
								{
									FSItem _fsi1 = _fsi;
									if (_fsi1.Mode != 'E' || _fsi1.Mode == 'E' && _fsi1.FieldID != "2588B66803096AA5")
									{
										while (true)
										{
											_fsi1 = sr.Read();
											if (_fsi1.Mode == 'E' && _fsi1.FieldID == "2588B66803096AA5")
												break;
											else
											{
												if (sr.EndFile)
													break;
											}
										}
									}
								}
								break;
							}
						case "5F6D06279B01AD2A"://    5F6D06279B01AD2A List<Ability>    StartAbilities
							{
								FSItem _fsi1 = _fsi;
								if (_fsi.ListType == "List" && _fsi.FieldType == "Class" && _fsi.ClassID == "1580C6FF8F171529")
								{
									_fsi1 = sr.Read();
									int.TryParse(_fsi1.Value, out int _length);
									this.StartAbilities = new System.Collections.Generic.List<Ability>(new Ability[_length]);
									for (int j = 0; j < _length; j++)
									{
										_fsi1 = sr.Read();
										if (_fsi1.Mode == 'E' && _fsi1.FieldID == "5F6D06279B01AD2A")
											break;
										UInt32 _hash = 0;
										long _staticID = 0;
										Ability _val = null;
										if (_fsi1.StaticID != null && _fsi1.StaticID != "0")
											long.TryParse(_fsi1.StaticID, out _staticID);
										if (_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticID))
											_val = (Ability)ClassCreator.StaticObjects[_staticID];
										else
										{
											if (_fsi1.Hash != null && _fsi1.Hash != "0")
												UInt32.TryParse(_fsi1.Hash, out _hash);
											if (_hash != 0 && sr.Exists(_hash))
												_val = (Ability)sr.Objects[_hash];
											else if (_fsi1.Mode != 'P')
											{
												_val = new Ability();
												if (_hash != 0)
													sr.Objects[_hash] = _val;
												_val.Load(sr);
											}
										}
										this.StartAbilities[j] = _val;
									}
								}
								if (_fsi1.Mode != 'E' || _fsi1.Mode == 'E' && _fsi1.FieldID != "5F6D06279B01AD2A")
								{
									while (true)
									{
										_fsi1 = sr.Read();
										if (_fsi1.Mode == 'E' && _fsi1.FieldID == "5F6D06279B01AD2A")
											break;
										else
										{
											if (sr.EndFile)
												break;
										}
									}
								}
								break;
							}
						case "0F22B08A060A64A3"://    0F22B08A060A64A3 List<StringValue>    Tags
							{
								FSItem _fsi1 = _fsi;
								if (_fsi.ListType == "List" && _fsi.FieldType == "Class" && _fsi.ClassID == "5E75FD4D0D02DF89")
								{
									_fsi1 = sr.Read();
									int.TryParse(_fsi1.Value, out int _length);
									this.Tags = new System.Collections.Generic.List<StringValue>(new StringValue[_length]);
									for (int j = 0; j < _length; j++)
									{
										_fsi1 = sr.Read();
										if (_fsi1.Mode == 'E' && _fsi1.FieldID == "0F22B08A060A64A3")
											break;
										UInt32 _hash = 0;
										long _staticID = 0;
										StringValue _val = null;
										if (_fsi1.StaticID != null && _fsi1.StaticID != "0")
											long.TryParse(_fsi1.StaticID, out _staticID);
										if (_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticID))
											_val = (StringValue)ClassCreator.StaticObjects[_staticID];
										else
										{
											if (_fsi1.Hash != null && _fsi1.Hash != "0")
												UInt32.TryParse(_fsi1.Hash, out _hash);
											if (_hash != 0 && sr.Exists(_hash))
												_val = (StringValue)sr.Objects[_hash];
											else if (_fsi1.Mode != 'P')
											{
												_val = new StringValue();
												if (_hash != 0)
													sr.Objects[_hash] = _val;
												_val.Load(sr);
											}
										}
										this.Tags[j] = _val;
									}
								}
								if (_fsi1.Mode != 'E' || _fsi1.Mode == 'E' && _fsi1.FieldID != "0F22B08A060A64A3")
								{
									while (true)
									{
										_fsi1 = sr.Read();
										if (_fsi1.Mode == 'E' && _fsi1.FieldID == "0F22B08A060A64A3")
											break;
										else
										{
											if (sr.EndFile)
												break;
										}
									}
								}
								break;
							}
						case "47AC2AAA17079524"://    47AC2AAA17079524 bool    IsPassive
							{
								if (_fsi.FieldType == "Bool")
								{
									FSItem _fsi1 = _fsi;
									if (_fsi1.Mode != 'E' || _fsi1.Mode == 'E' && _fsi1.FieldID != "47AC2AAA17079524")
										this.IsPassive = _fsi1.AsBool();
									else
									{
										while (true)
										{
											_fsi1 = sr.Read();
											if (_fsi1.Mode == 'E' && _fsi1.FieldID == "47AC2AAA17079524")
												break;
											else
											{
												if (sr.EndFile)
													break;
											}
										}
									}
								}
								else
								{
									FSItem _fsi1 = _fsi;
									if (_fsi1.Mode != 'E' || _fsi1.Mode == 'E' && _fsi1.FieldID != "47AC2AAA17079524")
									{
										while (true)
										{
											_fsi1 = sr.Read();
											if (_fsi1.Mode == 'E' && _fsi1.FieldID == "47AC2AAA17079524")
												break;
											else
											{
												if (sr.EndFile)
													break;
											}
										}
									}
								}
								break;
							}
						case "27F8726A0905467A"://    27F8726A0905467A List<ConditionToken>    RetreatPenalty
							{
								FSItem _fsi1 = _fsi;
								if (_fsi.ListType == "List" && _fsi.FieldType == "Class" && _fsi.ClassID == "757FCF3FAF060D8A")
								{
									_fsi1 = sr.Read();
									int.TryParse(_fsi1.Value, out int _length);
									this.RetreatPenalty = new System.Collections.Generic.List<ConditionToken>(new ConditionToken[_length]);
									for (int j = 0; j < _length; j++)
									{
										_fsi1 = sr.Read();
										if (_fsi1.Mode == 'E' && _fsi1.FieldID == "27F8726A0905467A")
											break;
										UInt32 _hash = 0;
										long _staticID = 0;
										ConditionToken _val = null;
										if (_fsi1.StaticID != null && _fsi1.StaticID != "0")
											long.TryParse(_fsi1.StaticID, out _staticID);
										if (_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticID))
											_val = (ConditionToken)ClassCreator.StaticObjects[_staticID];
										else
										{
											if (_fsi1.Hash != null && _fsi1.Hash != "0")
												UInt32.TryParse(_fsi1.Hash, out _hash);
											if (_hash != 0 && sr.Exists(_hash))
												_val = (ConditionToken)sr.Objects[_hash];
											else if (_fsi1.Mode != 'P')
											{
												_val = new ConditionToken();
												if (_hash != 0)
													sr.Objects[_hash] = _val;
												_val.Load(sr);
											}
										}
										this.RetreatPenalty[j] = _val;
									}
								}
								if (_fsi1.Mode != 'E' || _fsi1.Mode == 'E' && _fsi1.FieldID != "27F8726A0905467A")
								{
									while (true)
									{
										_fsi1 = sr.Read();
										if (_fsi1.Mode == 'E' && _fsi1.FieldID == "27F8726A0905467A")
											break;
										else
										{
											if (sr.EndFile)
												break;
										}
									}
								}
								break;
							}
						case "357FA9A67F0609F1"://    357FA9A67F0609F1 long    ID
							{
								if (_fsi.FieldType == "Long")
								{
									FSItem _fsi1 = _fsi;
									if (_fsi1.Mode != 'E' || _fsi1.Mode == 'E' && _fsi1.FieldID != "357FA9A67F0609F1")
										this.ID = _fsi1.AsLong();
									else
									{
										while (true)
										{
											_fsi1 = sr.Read();
											if (_fsi1.Mode == 'E' && _fsi1.FieldID == "357FA9A67F0609F1")
												break;
											else
											{
												if (sr.EndFile)
													break;
											}
										}
									}
								}
								else
								{
									FSItem _fsi1 = _fsi;
									if (_fsi1.Mode != 'E' || _fsi1.Mode == 'E' && _fsi1.FieldID != "357FA9A67F0609F1")
									{
										while (true)
										{
											_fsi1 = sr.Read();
											if (_fsi1.Mode == 'E' && _fsi1.FieldID == "357FA9A67F0609F1")
												break;
											else
											{
												if (sr.EndFile)
													break;
											}
										}
									}
								}
								break;
							}
						case "6F7FA9A2B20607D9"://    6F7FA9A2B20607D9 long    Name
							{
								if (_fsi.FieldType == "Long")
								{
									FSItem _fsi1 = _fsi;
									if (_fsi1.Mode != 'E' || _fsi1.Mode == 'E' && _fsi1.FieldID != "6F7FA9A2B20607D9")
										this.Name_TagID = _fsi1.AsLong();
									else
									{
										while (true)
										{
											_fsi1 = sr.Read();
											if (_fsi1.Mode == 'E' && _fsi1.FieldID == "6F7FA9A2B20607D9")
												break;
											else
											{
												if (sr.EndFile)
													break;
											}
										}
									}
								}
								else
								{
									FSItem _fsi1 = _fsi;
									if (_fsi1.Mode != 'E' || _fsi1.Mode == 'E' && _fsi1.FieldID != "6F7FA9A2B20607D9")
									{
										while (true)
										{
											_fsi1 = sr.Read();
											if (_fsi1.Mode == 'E' && _fsi1.FieldID == "6F7FA9A2B20607D9")
												break;
											else
											{
												if (sr.EndFile)
													break;
											}
										}
									}
								}
								break;
							}
						case "17976768E706B668"://    17976768E706B668 long    Description
							{
								if (_fsi.FieldType == "Long")
								{
									FSItem _fsi1 = _fsi;
									if (_fsi1.Mode != 'E' || _fsi1.Mode == 'E' && _fsi1.FieldID != "17976768E706B668")
										this.Description_TagID = _fsi1.AsLong();
									else
									{
										while (true)
										{
											_fsi1 = sr.Read();
											if (_fsi1.Mode == 'E' && _fsi1.FieldID == "17976768E706B668")
												break;
											else
											{
												if (sr.EndFile)
													break;
											}
										}
									}
								}
								else
								{
									FSItem _fsi1 = _fsi;
									if (_fsi1.Mode != 'E' || _fsi1.Mode == 'E' && _fsi1.FieldID != "17976768E706B668")
									{
										while (true)
										{
											_fsi1 = sr.Read();
											if (_fsi1.Mode == 'E' && _fsi1.FieldID == "17976768E706B668")
												break;
											else
											{
												if (sr.EndFile)
													break;
											}
										}
									}
								}
								break;
							}
						case "4FFC865630034486"://    4FFC865630034486 List<Ability>    WinAbilities
							{
								FSItem _fsi1 = _fsi;
								if (_fsi.ListType == "List" && _fsi.FieldType == "Class" && _fsi.ClassID == "1580C6FF8F171529")
								{
									_fsi1 = sr.Read();
									int.TryParse(_fsi1.Value, out int _length);
									this.WinAbilities = new System.Collections.Generic.List<Ability>(new Ability[_length]);
									for (int j = 0; j < _length; j++)
									{
										_fsi1 = sr.Read();
										if (_fsi1.Mode == 'E' && _fsi1.FieldID == "4FFC865630034486")
											break;
										UInt32 _hash = 0;
										long _staticID = 0;
										Ability _val = null;
										if (_fsi1.StaticID != null && _fsi1.StaticID != "0")
											long.TryParse(_fsi1.StaticID, out _staticID);
										if (_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticID))
											_val = (Ability)ClassCreator.StaticObjects[_staticID];
										else
										{
											if (_fsi1.Hash != null && _fsi1.Hash != "0")
												UInt32.TryParse(_fsi1.Hash, out _hash);
											if (_hash != 0 && sr.Exists(_hash))
												_val = (Ability)sr.Objects[_hash];
											else if (_fsi1.Mode != 'P')
											{
												_val = new Ability();
												if (_hash != 0)
													sr.Objects[_hash] = _val;
												_val.Load(sr);
											}
										}
										this.WinAbilities[j] = _val;
									}
								}
								if (_fsi1.Mode != 'E' || _fsi1.Mode == 'E' && _fsi1.FieldID != "4FFC865630034486")
								{
									while (true)
									{
										_fsi1 = sr.Read();
										if (_fsi1.Mode == 'E' && _fsi1.FieldID == "4FFC865630034486")
											break;
										else
										{
											if (sr.EndFile)
												break;
										}
									}
								}
								break;
							}
					}

				}

			}

		}

		/// <summary>
		/// Parses the mod text, takes the "LocationEntityType" object from the root, and applies it
		/// only when it has at least one field. The finally block frees the parsed root whether or
		/// not applying succeeds.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
				if (sr.RootObject != null)
					try
					{
						ReadItem val = sr.RootObject.ReadObject("LocationEntityType");
						if (val != null && val.Fields != null && val.Fields.Count > 0)
							LoadMod(val);
					}
					catch (Exception E)
					{
						throw E;
					}
					finally
					{
						sr.RootObject.Free();
					}
		}

		/// <summary>
		/// Applies a mod overlay. List entries are matched to existing elements by a nonzero
		/// StaticObjectID and updated through the element's own LoadMod. Entries without a
		/// StaticObjectID are ignored. Scalars are overwritten only when their key is present.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null)
				return;
			ReadItem val = null;

			// public System.Collections.Generic.List<EncounterEffect>	Effects

			val = sr.ReadObject("Effects");
			if (val != null)
			{
				foreach (var item in val.Fields)
				{
					long staticID = 0;
					if (item.Value.Exists("StaticObjectID"))
						staticID = item.Value.ReadInt64("StaticObjectID");

					if (staticID != 0)
					{
						EncounterEffect res = null;
						// Finds the existing element whose Static_ObjectID equals the entry's ID.
						// The first match wins, and with no match res stays null.
						foreach (var r in this.Effects)
						{
							if (r.Static_ObjectID == staticID)
							{
								res = r;
								break;
							}
						}
						// A matched element is updated in place. Otherwise a new element is built
						// from the entry, appended to the list, and registered under its ID in
						// both ClassCreator.StaticObjects and ClassCreator.AllStaticObjects.
						// Example: an entry with StaticObjectID 7 and no match adds a new effect
						// that later lookups of 7 return.
						if (res != null)
							res.LoadMod(item.Value);
						else if (sr != null && sr.Exists("Effects"))
						{
							res = new EncounterEffect();
							res.LoadMod(item.Value);
							this.Effects.Add(res);
							if (item.Value.Exists("StaticObjectID"))
							{
								res.EncounterEffect_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[res.EncounterEffect_ObjectID] = res;
								ClassCreator.AllStaticObjects[res.EncounterEffect_ObjectID] = res;
							}
						}
					}
				}// foreach
			}//if

			// public System.Collections.Generic.List<EncounterAttack>	Attacks

			val = sr.ReadObject("Attacks");
			if (val != null)
			{
				foreach (var item in val.Fields)
				{
					long staticID = 0;
					if (item.Value.Exists("StaticObjectID"))
						staticID = item.Value.ReadInt64("StaticObjectID");

					if (staticID != 0)
					{
						EncounterAttack res = null;
						foreach (var r in this.Attacks)
						{
							if (r.Static_ObjectID == staticID)
							{
								res = r;
								break;
							}
						}
						if (res != null)
							res.LoadMod(item.Value);
						else if (sr != null && sr.Exists("Attacks"))
						{
							res = new EncounterAttack();
							res.LoadMod(item.Value);
							this.Attacks.Add(res);
							if (item.Value.Exists("StaticObjectID"))
							{
								res.EncounterAttack_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[res.EncounterAttack_ObjectID] = res;
								ClassCreator.AllStaticObjects[res.EncounterAttack_ObjectID] = res;
							}
						}
					}
				}// foreach
			}//if

			// public System.Collections.Generic.List<ConditionTokenType>	Immune

			val = sr.ReadObject("Immune");
			if (val != null)
			{
				foreach (var item in val.Fields)
				{
					long staticID = 0;
					if (item.Value.Exists("StaticObjectID"))
						staticID = item.Value.ReadInt64("StaticObjectID");

					if (staticID != 0)
					{
						ConditionTokenType res = null;
						foreach (var r in this.Immune)
						{
							if (r.Static_ObjectID == staticID)
							{
								res = r;
								break;
							}
						}
						if (res != null)
							res.LoadMod(item.Value);
						else if (sr != null && sr.Exists("Immune"))
						{
							res = new ConditionTokenType();
							res.LoadMod(item.Value);
							this.Immune.Add(res);
							if (item.Value.Exists("StaticObjectID"))
							{
								res.ConditionTokenType_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[res.ConditionTokenType_ObjectID] = res;
								ClassCreator.AllStaticObjects[res.ConditionTokenType_ObjectID] = res;
							}
						}
					}
				}// foreach
			}//if

			// Scalars keep their current values unless the mod names them, so a mod can change one
			// field without restating the rest.
			if (sr.Exists("TimeToRetreat"))
				this.TimeToRetreat = sr.ReadInt32("TimeToRetreat");

			// public System.Collections.Generic.List<Ability>	StartAbilities

			val = sr.ReadObject("StartAbilities");
			if (val != null)
			{
				foreach (var item in val.Fields)
				{
					long staticID = 0;
					if (item.Value.Exists("StaticObjectID"))
						staticID = item.Value.ReadInt64("StaticObjectID");

					if (staticID != 0)
					{
						Ability res = null;
						foreach (var r in this.StartAbilities)
						{
							if (r.Static_ObjectID == staticID)
							{
								res = r;
								break;
							}
						}
						if (res != null)
							res.LoadMod(item.Value);
						else if (sr != null && sr.Exists("StartAbilities"))
						{
							res = new Ability();
							res.LoadMod(item.Value);
							this.StartAbilities.Add(res);
							if (item.Value.Exists("StaticObjectID"))
							{
								res.Ability_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[res.Ability_ObjectID] = res;
								ClassCreator.AllStaticObjects[res.Ability_ObjectID] = res;
							}
						}
					}
				}// foreach
			}//if

			// public System.Collections.Generic.List<StringValue>	Tags

			val = sr.ReadObject("Tags");
			if (val != null)
			{
				foreach (var item in val.Fields)
				{
					long staticID = 0;
					if (item.Value.Exists("StaticObjectID"))
						staticID = item.Value.ReadInt64("StaticObjectID");

					if (staticID != 0)
					{
						StringValue res = null;
						foreach (var r in this.Tags)
						{
							if (r.Static_ObjectID == staticID)
							{
								res = r;
								break;
							}
						}
						if (res != null)
							res.LoadMod(item.Value);
						else if (sr != null && sr.Exists("Tags"))
						{
							res = new StringValue();
							res.LoadMod(item.Value);
							this.Tags.Add(res);
							if (item.Value.Exists("StaticObjectID"))
							{
								res.StringValue_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[res.StringValue_ObjectID] = res;
								ClassCreator.AllStaticObjects[res.StringValue_ObjectID] = res;
							}
						}
					}
				}// foreach
			}//if

			if (sr.Exists("IsPassive"))
				this.IsPassive = sr.ReadBoolean("IsPassive");

			// public System.Collections.Generic.List<ConditionToken>	RetreatPenalty

			val = sr.ReadObject("RetreatPenalty");
			if (val != null)
			{
				foreach (var item in val.Fields)
				{
					long staticID = 0;
					if (item.Value.Exists("StaticObjectID"))
						staticID = item.Value.ReadInt64("StaticObjectID");

					if (staticID != 0)
					{
						ConditionToken res = null;
						foreach (var r in this.RetreatPenalty)
						{
							if (r.Static_ObjectID == staticID)
							{
								res = r;
								break;
							}
						}
						if (res != null)
							res.LoadMod(item.Value);
						else if (sr != null && sr.Exists("RetreatPenalty"))
						{
							res = new ConditionToken();
							res.LoadMod(item.Value);
							this.RetreatPenalty.Add(res);
							if (item.Value.Exists("StaticObjectID"))
							{
								res.ConditionToken_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[res.ConditionToken_ObjectID] = res;
								ClassCreator.AllStaticObjects[res.ConditionToken_ObjectID] = res;
							}
						}
					}
				}// foreach
			}//if

			// ID and the tag IDs follow the same rule: they are replaced only when the key exists
			// in the mod.
			if (sr.Exists("ID"))
				this.ID = sr.ReadInt64("ID");

			if (sr.Exists("Name"))
				this.Name_TagID = sr.ReadInt64("Name");

			if (sr.Exists("Description"))
				this.Description_TagID = sr.ReadInt64("Description");

			// public System.Collections.Generic.List<Ability>	WinAbilities

			val = sr.ReadObject("WinAbilities");
			if (val != null)
			{
				foreach (var item in val.Fields)
				{
					long staticID = 0;
					if (item.Value.Exists("StaticObjectID"))
						staticID = item.Value.ReadInt64("StaticObjectID");

					if (staticID != 0)
					{
						Ability res = null;
						foreach (var r in this.WinAbilities)
						{
							if (r.Static_ObjectID == staticID)
							{
								res = r;
								break;
							}
						}
						if (res != null)
							res.LoadMod(item.Value);
						else if (sr != null && sr.Exists("WinAbilities"))
						{
							res = new Ability();
							res.LoadMod(item.Value);
							this.WinAbilities.Add(res);
							if (item.Value.Exists("StaticObjectID"))
							{
								res.Ability_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[res.Ability_ObjectID] = res;
								ClassCreator.AllStaticObjects[res.Ability_ObjectID] = res;
							}
						}
					}
				}// foreach
			}//if

		}
		/// <summary>
		/// Same parse, root lookup and cleanup as LoadMod(string), but hands the object to InitMod.
		/// </summary>
		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
				if (sr.RootObject != null)
					try
					{
						ReadItem val = sr.RootObject.ReadObject("LocationEntityType");
						if (val != null && val.Fields != null && val.Fields.Count > 0)
							InitMod(val);
					}
					catch (Exception E)
					{
						throw E;
					}
					finally
					{
						sr.RootObject.Free();
					}
		}

		/// <summary>
		/// A narrower overlay than LoadMod. Only list elements already present and matched by
		/// StaticObjectID receive InitMod. No element is added, nothing is registered, and no
		/// scalar field of this object is changed.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null)
				return;
			ReadItem val = null;

			// public System.Collections.Generic.List<EncounterEffect>	Effects

			val = sr.ReadObject("Effects");
			if (val != null)
			{
				foreach (var item in val.Fields)
				{
					long staticID = 0;
					if (item.Value.Exists("StaticObjectID"))
						staticID = item.Value.ReadInt64("StaticObjectID");

					if (staticID != 0)
					{
						EncounterEffect res = null;
						foreach (var r in this.Effects)
						{
							if (r.Static_ObjectID == staticID)
							{
								res = r;
								break;
							}
						}
						if (res != null)
							res.InitMod(item.Value);
					}
				}// foreach
			}//if

			// public System.Collections.Generic.List<EncounterAttack>	Attacks

			val = sr.ReadObject("Attacks");
			if (val != null)
			{
				foreach (var item in val.Fields)
				{
					long staticID = 0;
					if (item.Value.Exists("StaticObjectID"))
						staticID = item.Value.ReadInt64("StaticObjectID");

					if (staticID != 0)
					{
						EncounterAttack res = null;
						foreach (var r in this.Attacks)
						{
							if (r.Static_ObjectID == staticID)
							{
								res = r;
								break;
							}
						}
						if (res != null)
							res.InitMod(item.Value);
					}
				}// foreach
			}//if

			// public System.Collections.Generic.List<ConditionTokenType>	Immune

			val = sr.ReadObject("Immune");
			if (val != null)
			{
				foreach (var item in val.Fields)
				{
					long staticID = 0;
					if (item.Value.Exists("StaticObjectID"))
						staticID = item.Value.ReadInt64("StaticObjectID");

					if (staticID != 0)
					{
						ConditionTokenType res = null;
						foreach (var r in this.Immune)
						{
							if (r.Static_ObjectID == staticID)
							{
								res = r;
								break;
							}
						}
						if (res != null)
							res.InitMod(item.Value);
					}
				}// foreach
			}//if

			// public System.Collections.Generic.List<Ability>	StartAbilities

			val = sr.ReadObject("StartAbilities");
			if (val != null)
			{
				foreach (var item in val.Fields)
				{
					long staticID = 0;
					if (item.Value.Exists("StaticObjectID"))
						staticID = item.Value.ReadInt64("StaticObjectID");

					if (staticID != 0)
					{
						Ability res = null;
						foreach (var r in this.StartAbilities)
						{
							if (r.Static_ObjectID == staticID)
							{
								res = r;
								break;
							}
						}
						if (res != null)
							res.InitMod(item.Value);
					}
				}// foreach
			}//if

			// public System.Collections.Generic.List<StringValue>	Tags

			val = sr.ReadObject("Tags");
			if (val != null)
			{
				foreach (var item in val.Fields)
				{
					long staticID = 0;
					if (item.Value.Exists("StaticObjectID"))
						staticID = item.Value.ReadInt64("StaticObjectID");

					if (staticID != 0)
					{
						StringValue res = null;
						foreach (var r in this.Tags)
						{
							if (r.Static_ObjectID == staticID)
							{
								res = r;
								break;
							}
						}
						if (res != null)
							res.InitMod(item.Value);
					}
				}// foreach
			}//if

			// public System.Collections.Generic.List<ConditionToken>	RetreatPenalty

			val = sr.ReadObject("RetreatPenalty");
			if (val != null)
			{
				foreach (var item in val.Fields)
				{
					long staticID = 0;
					if (item.Value.Exists("StaticObjectID"))
						staticID = item.Value.ReadInt64("StaticObjectID");

					if (staticID != 0)
					{
						ConditionToken res = null;
						foreach (var r in this.RetreatPenalty)
						{
							if (r.Static_ObjectID == staticID)
							{
								res = r;
								break;
							}
						}
						if (res != null)
							res.InitMod(item.Value);
					}
				}// foreach
			}//if

			// public System.Collections.Generic.List<Ability>	WinAbilities

			val = sr.ReadObject("WinAbilities");
			if (val != null)
			{
				foreach (var item in val.Fields)
				{
					long staticID = 0;
					if (item.Value.Exists("StaticObjectID"))
						staticID = item.Value.ReadInt64("StaticObjectID");

					if (staticID != 0)
					{
						Ability res = null;
						foreach (var r in this.WinAbilities)
						{
							if (r.Static_ObjectID == staticID)
							{
								res = r;
								break;
							}
						}
						if (res != null)
							res.InitMod(item.Value);
					}
				}// foreach
			}//if

		}

		/// <summary>
		/// An empty tag name falls back to "LocationEntityType", which Deserialize also uses as its
		/// default.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if (tag_name == "")
				tag_name = "LocationEntityType";
			using (GStringWriter sw = new GStringWriter())
			{
				this.Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Text form: an object named tag_name, a ClassID field that Deserialize checks, one nested
		/// object per non-null list, and the scalar fields. A list holds a Count field plus
		/// per-index keys: "X[i].ObjectID" for static elements, or "X[i].Hash" followed by a nested
		/// "X[i]" object the first time that hash is written. Null elements write no key, and
		/// Deserialize leaves null at that index.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "LocationEntityType";
			if (sw == null)
				sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 0x67FC8600DC034183);
			//public System.Collections.Generic.List<EncounterEffect>	Effects
			if (this.Effects != null)
			{
				sw.WriteObject("Effects");
				sw.WriteField("Count", this.Effects.Count);
				for (int i = 0; i < this.Effects.Count; i++)
				{
					if (this.Effects[i] != null)
						if (this.Effects[i].EncounterEffect_ObjectID != 0)
							sw.WriteField("Effects[" + i + "].ObjectID", this.Effects[i].EncounterEffect_ObjectID);
						else
						{
							// The hash key is written for every non-static element. Its nested
							// object is written only when sw.ObjSet has not seen the hash, and
							// Deserialize looks later occurrences up by that hash.
							sw.WriteField("Effects[" + i + "].Hash", this.Effects[i].GetHashCode());
							if (!sw.ObjSet.Contains(this.Effects[i].GetHashCode()))
							{
								this.Effects[i].Serialize(sw, "Effects[" + i + "]");
								sw.ObjSet.Add(this.Effects[i].GetHashCode());
							}
						}

				}
				sw.WriteEndObject("Effects");
			}

			//public System.Collections.Generic.List<EncounterAttack>	Attacks
			if (this.Attacks != null)
			{
				sw.WriteObject("Attacks");
				sw.WriteField("Count", this.Attacks.Count);
				for (int i = 0; i < this.Attacks.Count; i++)
				{
					if (this.Attacks[i] != null)
						if (this.Attacks[i].EncounterAttack_ObjectID != 0)
							sw.WriteField("Attacks[" + i + "].ObjectID", this.Attacks[i].EncounterAttack_ObjectID);
						else
						{
							sw.WriteField("Attacks[" + i + "].Hash", this.Attacks[i].GetHashCode());
							if (!sw.ObjSet.Contains(this.Attacks[i].GetHashCode()))
							{
								this.Attacks[i].Serialize(sw, "Attacks[" + i + "]");
								sw.ObjSet.Add(this.Attacks[i].GetHashCode());
							}
						}

				}
				sw.WriteEndObject("Attacks");
			}

			//public System.Collections.Generic.List<ConditionTokenType>	Immune
			if (this.Immune != null)
			{
				sw.WriteObject("Immune");
				sw.WriteField("Count", this.Immune.Count);
				for (int i = 0; i < this.Immune.Count; i++)
				{
					if (this.Immune[i] != null)
						if (this.Immune[i].ConditionTokenType_ObjectID != 0)
							sw.WriteField("Immune[" + i + "].ObjectID", this.Immune[i].ConditionTokenType_ObjectID);
						else
						{
							sw.WriteField("Immune[" + i + "].Hash", this.Immune[i].GetHashCode());
							if (!sw.ObjSet.Contains(this.Immune[i].GetHashCode()))
							{
								this.Immune[i].Serialize(sw, "Immune[" + i + "]");
								sw.ObjSet.Add(this.Immune[i].GetHashCode());
							}
						}

				}
				sw.WriteEndObject("Immune");
			}

			//public int	TimeToRetreat

			sw.WriteField("TimeToRetreat", this.TimeToRetreat);

			//public System.Collections.Generic.List<Ability>	StartAbilities
			if (this.StartAbilities != null)
			{
				sw.WriteObject("StartAbilities");
				sw.WriteField("Count", this.StartAbilities.Count);
				for (int i = 0; i < this.StartAbilities.Count; i++)
				{
					if (this.StartAbilities[i] != null)
						if (this.StartAbilities[i].Ability_ObjectID != 0)
							sw.WriteField("StartAbilities[" + i + "].ObjectID", this.StartAbilities[i].Ability_ObjectID);
						else
						{
							sw.WriteField("StartAbilities[" + i + "].Hash", this.StartAbilities[i].GetHashCode());
							if (!sw.ObjSet.Contains(this.StartAbilities[i].GetHashCode()))
							{
								this.StartAbilities[i].Serialize(sw, "StartAbilities[" + i + "]");
								sw.ObjSet.Add(this.StartAbilities[i].GetHashCode());
							}
						}

				}
				sw.WriteEndObject("StartAbilities");
			}

			//public System.Collections.Generic.List<StringValue>	Tags
			if (this.Tags != null)
			{
				sw.WriteObject("Tags");
				sw.WriteField("Count", this.Tags.Count);
				for (int i = 0; i < this.Tags.Count; i++)
				{
					if (this.Tags[i] != null)
						if (this.Tags[i].StringValue_ObjectID != 0)
							sw.WriteField("Tags[" + i + "].ObjectID", this.Tags[i].StringValue_ObjectID);
						else
						{
							sw.WriteField("Tags[" + i + "].Hash", this.Tags[i].GetHashCode());
							if (!sw.ObjSet.Contains(this.Tags[i].GetHashCode()))
							{
								this.Tags[i].Serialize(sw, "Tags[" + i + "]");
								sw.ObjSet.Add(this.Tags[i].GetHashCode());
							}
						}

				}
				sw.WriteEndObject("Tags");
			}

			//public bool	IsPassive

			sw.WriteField("IsPassive", this.IsPassive, false);

			//public System.Collections.Generic.List<ConditionToken>	RetreatPenalty
			if (this.RetreatPenalty != null)
			{
				sw.WriteObject("RetreatPenalty");
				sw.WriteField("Count", this.RetreatPenalty.Count);
				for (int i = 0; i < this.RetreatPenalty.Count; i++)
				{
					if (this.RetreatPenalty[i] != null)
						if (this.RetreatPenalty[i].ConditionToken_ObjectID != 0)
							sw.WriteField("RetreatPenalty[" + i + "].ObjectID", this.RetreatPenalty[i].ConditionToken_ObjectID);
						else
						{
							sw.WriteField("RetreatPenalty[" + i + "].Hash", this.RetreatPenalty[i].GetHashCode());
							if (!sw.ObjSet.Contains(this.RetreatPenalty[i].GetHashCode()))
							{
								this.RetreatPenalty[i].Serialize(sw, "RetreatPenalty[" + i + "]");
								sw.ObjSet.Add(this.RetreatPenalty[i].GetHashCode());
							}
						}

				}
				sw.WriteEndObject("RetreatPenalty");
			}

			//public long	ID

			sw.WriteField("ID", this.ID);

			//public long	Name_TagID

			sw.WriteField("Name", this.Name_TagID);

			//public long	Description_TagID

			sw.WriteField("Description", this.Description_TagID);

			//public System.Collections.Generic.List<Ability>	WinAbilities
			if (this.WinAbilities != null)
			{
				sw.WriteObject("WinAbilities");
				sw.WriteField("Count", this.WinAbilities.Count);
				for (int i = 0; i < this.WinAbilities.Count; i++)
				{
					if (this.WinAbilities[i] != null)
						if (this.WinAbilities[i].Ability_ObjectID != 0)
							sw.WriteField("WinAbilities[" + i + "].ObjectID", this.WinAbilities[i].Ability_ObjectID);
						else
						{
							sw.WriteField("WinAbilities[" + i + "].Hash", this.WinAbilities[i].GetHashCode());
							if (!sw.ObjSet.Contains(this.WinAbilities[i].GetHashCode()))
							{
								this.WinAbilities[i].Serialize(sw, "WinAbilities[" + i + "]");
								sw.ObjSet.Add(this.WinAbilities[i].GetHashCode());
							}
						}

				}
				sw.WriteEndObject("WinAbilities");
			}

			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Parses data and finds the object named tag_name, defaulting to "LocationEntityType". It
		/// returns null when the object is missing or has no fields. When the ClassID differs, the
		/// new instance is returned without any data read into it.
		/// </summary>
		public static new LocationEntityType Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
				tag_name = "LocationEntityType";
			using (GStringReader sr = new GStringReader(data))
				if (sr.RootObject != null)
					try
					{
						ReadItem val = sr.RootObject.ReadObject(tag_name);
						if (val != null && val.Fields != null && val.Fields.Count > 0)
						{
							var item = new LocationEntityType();
							if (val.ReadInt64("ClassID") == 0x67FC8600DC034183)
								item.Deserialize(val, isStatic);
							return item;
						}
					}
					catch (Exception E)
					{
						throw E;
					}
					finally
					{
						sr.RootObject.Free();
					}
			return null;
		}

		/// <summary>
		/// Fills this object from a parsed text object. Every list is first replaced with a new
		/// empty list, so a list missing from the data ends up empty rather than null or holding
		/// old elements. Scalars are read unconditionally from sr.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			
			this.Effects = new List<EncounterEffect>();
			this.Attacks = new List<EncounterAttack>();
			this.Immune = new List<ConditionTokenType>();
			this.StartAbilities = new List<Ability>();
			this.Tags = new List<StringValue>();
			this.RetreatPenalty = new List<ConditionToken>();
			this.WinAbilities = new List<Ability>();
			
			
			if (sr != null)
			{
				int _hash = 0;
				long _staticID = 0;
				ReadItem __itemR = null;
				// Static identity is taken only when the caller asks for static loading. The
				// object is added to ClassCreator.AllStaticObjects only if that ID is nonzero and
				// not already there, so an earlier registration for the same ID is kept.
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					this.LocationEntityType_ObjectID = (sr.ReadInt64("StaticObjectID"));
					if (this.LocationEntityType_ObjectID!=0 && !ClassCreator.AllStaticObjects.ContainsKey(this.LocationEntityType_ObjectID))
						ClassCreator.AllStaticObjects[this.LocationEntityType_ObjectID] = this;
				}


				//public System.Collections.Generic.List<EncounterEffect>	Effects
				__itemR = sr.ReadObject("Effects");
				if (__itemR != null)
				{
					// The list is presized from Count with nulls, so each index is assigned
					// directly and indexes without any key stay null.
					int ___Length = __itemR.ReadInt32("Count");
					this.Effects = new System.Collections.Generic.List<EncounterEffect>(new EncounterEffect[___Length]);
					for (int i = 0; i < ___Length; i++)
					{
						// An ObjectID key resolves through ClassCreator.StaticObjects and leaves
						// null when it is zero or not registered. Otherwise a nested object or a
						// hash key is resolved: a known hash reuses the earlier instance, and any
						// other value builds and deserializes a new element.
						if (__itemR.Exists("Effects[" + i + "].ObjectID"))
						{
							_staticID = __itemR.ReadInt64("Effects[" + i + "].ObjectID");
							if (_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticID))
								this.Effects[i] = (EncounterEffect)ClassCreator.StaticObjects[_staticID];
						}
						else if (__itemR.Exists("Effects[" + i + "]") || __itemR.Exists("Effects[" + i + "].Hash"))
						{
							_hash = __itemR.ReadInt32("Effects[" + i + "].Hash");
							if (_hash != 0 && __itemR.StringReader.Exists(_hash))
								this.Effects[i] = (EncounterEffect)__itemR.StringReader.Objects[_hash];
							else
							{
								this.Effects[i] = new EncounterEffect();
								ReadItem _Item = __itemR.ReadObject("Effects[" + i + "]");
								this.Effects[i].Deserialize(_Item, isStatic);
								// A new element is stored under its hash only after its own
								// Deserialize has returned. A later index with the same hash then
								// reuses this instance instead of reading another copy.
								if (_hash != 0)
									__itemR.StringReader.Objects[_hash] = this.Effects[i];
							}
						}
					}
				}

				//public System.Collections.Generic.List<EncounterAttack>	Attacks
				__itemR = sr.ReadObject("Attacks");
				if (__itemR != null)
				{
					int ___Length = __itemR.ReadInt32("Count");
					this.Attacks = new System.Collections.Generic.List<EncounterAttack>(new EncounterAttack[___Length]);
					for (int i = 0; i < ___Length; i++)
					{
						if (__itemR.Exists("Attacks[" + i + "].ObjectID"))
						{
							_staticID = __itemR.ReadInt64("Attacks[" + i + "].ObjectID");
							if (_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticID))
								this.Attacks[i] = (EncounterAttack)ClassCreator.StaticObjects[_staticID];
						}
						else if (__itemR.Exists("Attacks[" + i + "]") || __itemR.Exists("Attacks[" + i + "].Hash"))
						{
							_hash = __itemR.ReadInt32("Attacks[" + i + "].Hash");
							if (_hash != 0 && __itemR.StringReader.Exists(_hash))
								this.Attacks[i] = (EncounterAttack)__itemR.StringReader.Objects[_hash];
							else
							{
								this.Attacks[i] = new EncounterAttack();
								ReadItem _Item = __itemR.ReadObject("Attacks[" + i + "]");
								this.Attacks[i].Deserialize(_Item, isStatic);
								if (_hash != 0)
									__itemR.StringReader.Objects[_hash] = this.Attacks[i];
							}
						}
					}
				}

				//public System.Collections.Generic.List<ConditionTokenType>	Immune
				__itemR = sr.ReadObject("Immune");
				if (__itemR != null)
				{
					int ___Length = __itemR.ReadInt32("Count");
					this.Immune = new System.Collections.Generic.List<ConditionTokenType>(new ConditionTokenType[___Length]);
					for (int i = 0; i < ___Length; i++)
					{
						if (__itemR.Exists("Immune[" + i + "].ObjectID"))
						{
							_staticID = __itemR.ReadInt64("Immune[" + i + "].ObjectID");
							if (_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticID))
								this.Immune[i] = (ConditionTokenType)ClassCreator.StaticObjects[_staticID];
						}
						else if (__itemR.Exists("Immune[" + i + "]") || __itemR.Exists("Immune[" + i + "].Hash"))
						{
							_hash = __itemR.ReadInt32("Immune[" + i + "].Hash");
							if (_hash != 0 && __itemR.StringReader.Exists(_hash))
								this.Immune[i] = (ConditionTokenType)__itemR.StringReader.Objects[_hash];
							else
							{
								this.Immune[i] = new ConditionTokenType();
								ReadItem _Item = __itemR.ReadObject("Immune[" + i + "]");
								this.Immune[i].Deserialize(_Item, isStatic);
								if (_hash != 0)
									__itemR.StringReader.Objects[_hash] = this.Immune[i];
							}
						}
					}
				}

				//public int	TimeToRetreat
				this.TimeToRetreat = sr.ReadInt32("TimeToRetreat");

				//public System.Collections.Generic.List<Ability>	StartAbilities
				__itemR = sr.ReadObject("StartAbilities");
				if (__itemR != null)
				{
					int ___Length = __itemR.ReadInt32("Count");
					this.StartAbilities = new System.Collections.Generic.List<Ability>(new Ability[___Length]);
					for (int i = 0; i < ___Length; i++)
					{
						if (__itemR.Exists("StartAbilities[" + i + "].ObjectID"))
						{
							_staticID = __itemR.ReadInt64("StartAbilities[" + i + "].ObjectID");
							if (_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticID))
								this.StartAbilities[i] = (Ability)ClassCreator.StaticObjects[_staticID];
						}
						else if (__itemR.Exists("StartAbilities[" + i + "]") || __itemR.Exists("StartAbilities[" + i + "].Hash"))
						{
							_hash = __itemR.ReadInt32("StartAbilities[" + i + "].Hash");
							if (_hash != 0 && __itemR.StringReader.Exists(_hash))
								this.StartAbilities[i] = (Ability)__itemR.StringReader.Objects[_hash];
							else
							{
								this.StartAbilities[i] = new Ability();
								ReadItem _Item = __itemR.ReadObject("StartAbilities[" + i + "]");
								this.StartAbilities[i].Deserialize(_Item, isStatic);
								if (_hash != 0)
									__itemR.StringReader.Objects[_hash] = this.StartAbilities[i];
							}
						}
					}
				}

				//public System.Collections.Generic.List<StringValue>	Tags
				__itemR = sr.ReadObject("Tags");
				if (__itemR != null)
				{
					int ___Length = __itemR.ReadInt32("Count");
					this.Tags = new System.Collections.Generic.List<StringValue>(new StringValue[___Length]);
					for (int i = 0; i < ___Length; i++)
					{
						if (__itemR.Exists("Tags[" + i + "].ObjectID"))
						{
							_staticID = __itemR.ReadInt64("Tags[" + i + "].ObjectID");
							if (_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticID))
								this.Tags[i] = (StringValue)ClassCreator.StaticObjects[_staticID];
						}
						else if (__itemR.Exists("Tags[" + i + "]") || __itemR.Exists("Tags[" + i + "].Hash"))
						{
							_hash = __itemR.ReadInt32("Tags[" + i + "].Hash");
							if (_hash != 0 && __itemR.StringReader.Exists(_hash))
								this.Tags[i] = (StringValue)__itemR.StringReader.Objects[_hash];
							else
							{
								this.Tags[i] = new StringValue();
								ReadItem _Item = __itemR.ReadObject("Tags[" + i + "]");
								this.Tags[i].Deserialize(_Item, isStatic);
								if (_hash != 0)
									__itemR.StringReader.Objects[_hash] = this.Tags[i];
							}
						}
					}
				}

				//public bool	IsPassive
				this.IsPassive = sr.ReadBoolean("IsPassive");

				//public System.Collections.Generic.List<ConditionToken>	RetreatPenalty
				__itemR = sr.ReadObject("RetreatPenalty");
				if (__itemR != null)
				{
					int ___Length = __itemR.ReadInt32("Count");
					this.RetreatPenalty = new System.Collections.Generic.List<ConditionToken>(new ConditionToken[___Length]);
					for (int i = 0; i < ___Length; i++)
					{
						if (__itemR.Exists("RetreatPenalty[" + i + "].ObjectID"))
						{
							_staticID = __itemR.ReadInt64("RetreatPenalty[" + i + "].ObjectID");
							if (_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticID))
								this.RetreatPenalty[i] = (ConditionToken)ClassCreator.StaticObjects[_staticID];
						}
						else if (__itemR.Exists("RetreatPenalty[" + i + "]") || __itemR.Exists("RetreatPenalty[" + i + "].Hash"))
						{
							_hash = __itemR.ReadInt32("RetreatPenalty[" + i + "].Hash");
							if (_hash != 0 && __itemR.StringReader.Exists(_hash))
								this.RetreatPenalty[i] = (ConditionToken)__itemR.StringReader.Objects[_hash];
							else
							{
								this.RetreatPenalty[i] = new ConditionToken();
								ReadItem _Item = __itemR.ReadObject("RetreatPenalty[" + i + "]");
								this.RetreatPenalty[i].Deserialize(_Item, isStatic);
								if (_hash != 0)
									__itemR.StringReader.Objects[_hash] = this.RetreatPenalty[i];
							}
						}
					}
				}

				//public long	ID
				this.ID = sr.ReadInt64("ID");

				//public long	Name_TagID
				this.Name_TagID = sr.ReadInt64("Name");

				//public long	Description_TagID
				this.Description_TagID = sr.ReadInt64("Description");

				//public System.Collections.Generic.List<Ability>	WinAbilities
				__itemR = sr.ReadObject("WinAbilities");
				if (__itemR != null)
				{
					int ___Length = __itemR.ReadInt32("Count");
					this.WinAbilities = new System.Collections.Generic.List<Ability>(new Ability[___Length]);
					for (int i = 0; i < ___Length; i++)
					{
						if (__itemR.Exists("WinAbilities[" + i + "].ObjectID"))
						{
							_staticID = __itemR.ReadInt64("WinAbilities[" + i + "].ObjectID");
							if (_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_staticID))
								this.WinAbilities[i] = (Ability)ClassCreator.StaticObjects[_staticID];
						}
						else if (__itemR.Exists("WinAbilities[" + i + "]") || __itemR.Exists("WinAbilities[" + i + "].Hash"))
						{
							_hash = __itemR.ReadInt32("WinAbilities[" + i + "].Hash");
							if (_hash != 0 && __itemR.StringReader.Exists(_hash))
								this.WinAbilities[i] = (Ability)__itemR.StringReader.Objects[_hash];
							else
							{
								this.WinAbilities[i] = new Ability();
								ReadItem _Item = __itemR.ReadObject("WinAbilities[" + i + "]");
								this.WinAbilities[i].Deserialize(_Item, isStatic);
								if (_hash != 0)
									__itemR.StringReader.Objects[_hash] = this.WinAbilities[i];
							}
						}
					}
				}

			}
		}
	}
}
