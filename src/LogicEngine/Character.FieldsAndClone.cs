/*
 * Holds the Character's data fields, a table of per-field binary readers, and its copy, clear and
 * clone routines. The static constructor fills ReadField with one delegate per field, so a loader
 * can look up a field by key and parse it from a GBufferReader. Each nested object is resolved in
 * one of four ways: as null, as a shared entry from ClassCreator.StaticObjects, as an object
 * already read earlier in the same stream, or as a new instance created from a stored type name.
 * CopyFrom shares every reference with the source. The copy constructor, which Clone, CloneObject
 * and CloneParent all use, deep-copies each sub-object not registered in StaticObjects and assigns
 * a new ID. Equipment and IsDead use setters that raise change events, so reading and copying fire
 * both events and Clear fires the IsDead one.
 */
namespace LogicEngine
{
	using System;
	using System.Collections.Generic;
	using Sirenix.Serialization;

	public partial class Character : BaseObject, IHasTokenSystem, IHasStats, ICanDie, IPartyMember, IDisciple, IHasModifiers, IDisposable, IPackable, IClonable
	{
		/// <summary>
		/// Read-only. The text is looked up in TagValues by Name_TagID, so to change a name you
		/// change Name_TagID, which is what the reader and both copy routines set. When
		/// OnGetTag_Name is set, it receives this character and the looked-up text, and its return
		/// value is returned instead.
		/// </summary>
		public string Name
		{
			get
			{
				if (OnGetTag_Name == null)
					return TagValues.GetValue(Name_TagID);
				return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
			}
		}

		/// <summary>
		/// Effects and Modifiers are not read by any ReadField entry, not copied by CopyFrom or the
		/// copy constructor, and not emptied by Clear here. A clone therefore starts with these
		/// fresh empty lists.
		/// </summary>
		public List<EncounterEffect> Effects = new List<EncounterEffect>();

		public List<ModifierContainer> Modifiers = new List<ModifierContainer>();
		public string Nickname = "";
		/// <summary>
		/// The subsystems are created by field initializers, so every constructor path starts with
		/// instances. This includes the copy constructor's early return on a null source. The
		/// reader and copy routines may later replace these instances or set them to null.
		/// </summary>
		public StatSystem StatSystem = new StatSystem();
		public TraitSystem TraitSystem = new TraitSystem();
		public SpellSystem SpellSystem = new SpellSystem();
		public TokenSystem TokenSystem = new TokenSystem();
		public clItem Equipment
		{
			get
			{
				return f_Equipment;
			}
			set
			{
				// The old value is captured before the store so the handler gets both values. The
				// event fires after the field already holds the new value, on every assignment,
				// including one that assigns the same item again, because no equality check is
				// made.
				var oldVal = f_Equipment;
				f_Equipment = value;
				if (OnEquipmentChanged != null)
					OnEquipmentChanged(this, oldVal, value);
			}
		}

		public bool IsDead
		{
			get
			{
				return f_IsDead;
			}
			set
			{
				// Same pattern as Equipment. For example, reading IsDead = false onto a character
				// that is already alive still raises OnIsDeadChanged(this, false, false).
				var oldVal = f_IsDead;
				f_IsDead = value;
				if (OnIsDeadChanged != null)
					OnIsDeadChanged(this, oldVal, value);
			}
		}

		/// <summary>
		/// Both lists can become null when the reader sees length -1 or when a copy source holds
		/// null. Clear tolerates a null list, while the other routines replace the list outright.
		/// </summary>
		public List<Ability> AbilitiesOnDeath = new List<Ability>();
		public clList<SpellType> KnownSpells = new clList<SpellType>();

		/// <summary>
		/// Runs once before Character is first used and builds ReadField, which maps a field key to
		/// a delegate that reads that field's value from the buffer into a given Character. Each
		/// field is registered under two keys, one hashed from its name and type strings and one
		/// hashed from a pair of numbers. The chained assignment points both keys at the same
		/// delegate, so data tagged with either key form parses identically.
		/// </summary>
		static Character()
		{
			ReadField = new Dictionary<string, DReadCharacterField>();
			// Primitive fields are read directly, with no header. ID takes the stored value,
			// unlike the copy constructor, which assigns a fresh one.
			ReadField[Utils.GetHash("ID", "long")] =
				ReadField[Utils.GetHash(3567536618255688389l, 8l)] = (GBufferReader br, Character obj) =>
				{
					obj.ID = br.ReadInt64();
				};
			ReadField[Utils.GetHash("Name", "long")] =
				ReadField[Utils.GetHash(240758344019970432l, 8l)] = (GBufferReader br, Character obj) =>
				{
					// Only the tag ID is stored. The Name property resolves the text later through
					// TagValues.
					obj.Name_TagID = br.ReadInt64();
				};
			ReadField[Utils.GetHash("Nickname", "string")] =
				ReadField[Utils.GetHash(7422698729691882012l, 4l)] = (GBufferReader br, Character obj) =>
				{
					obj.Nickname = br.ReadString();
				};
			ReadField[Utils.GetHash("s_Party", "Party")] =
				ReadField[Utils.GetHash(6276820843423480967l, 3106272860860454435l)] =
				(GBufferReader br, Character obj) =>
				{
					// Every object-valued field starts with an int header. A header of -1 means
					// null, -2 means a static object whose int64 ID follows, and any other value
					// is a per-stream object number.
					int headerID = 0;
					headerID = br.ReadInt32();
					if (headerID == -1)
						obj.s_Party = null;
					else if (headerID == -2)
					{
						// An ID of 0, or an ID absent from ClassCreator.StaticObjects, yields null
						// rather than an error. A present ID gives the shared registered instance,
						// not a copy, and the direct cast throws if that entry is not a Party.
						var id = br.ReadInt64();
						if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id))
							obj.s_Party = (Party)ClassCreator.StaticObjects[id];
						else
							obj.s_Party = (null);
					}
					else if (br.ContainReadObject(headerID))
						obj.s_Party = (Party)br.GetReadObject(headerID);
					else
					{
						// This header number has not been seen yet, so the stream holds a type
						// name next. ClassCreator.Create builds an instance from that name, and
						// the as cast turns any non-Party result into null.
						obj.s_Party = ClassCreator.Create(br.ReadString()) as Party;
						if (obj.s_Party != null)
						{
							// The new object is registered under its header before its own fields
							// are read. For example, if the Party is header 7 and something inside
							// its body refers to header 7, the ContainReadObject branch returns
							// this same instance instead of building a second one.
							br.AddToReadObject(headerID, obj.s_Party);
							(obj.s_Party).DeserializeBinVersionSafe(br);
						}
					}
				};
			// Same header scheme as s_Party. A -1 header leaves StatSystem null, replacing the
			// instance made by the field initializer.
			ReadField[Utils.GetHash("StatSystem", "StatSystem")] =
				ReadField[Utils.GetHash(800510711284860418l, 8582729880192906688l)] =
				(GBufferReader br, Character obj) =>
				{
					int headerID = 0;
					headerID = br.ReadInt32();
					if (headerID == -1)
						obj.StatSystem = null;
					else if (headerID == -2)
					{
						var id = br.ReadInt64();
						if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id))
							obj.StatSystem = (StatSystem)ClassCreator.StaticObjects[id];
						else
							obj.StatSystem = (null);
					}
					else if (br.ContainReadObject(headerID))
						obj.StatSystem = (StatSystem)br.GetReadObject(headerID);
					else
					{
						obj.StatSystem = ClassCreator.Create(br.ReadString()) as StatSystem;
						if (obj.StatSystem != null)
						{
							br.AddToReadObject(headerID, obj.StatSystem);
							(obj.StatSystem).DeserializeBinVersionSafe(br);
						}
					}
				};
			// TraitSystem and SpellSystem follow the same four-way resolution. A StaticObjects hit
			// makes the subsystem a shared instance, which other holders of that entry also see.
			ReadField[Utils.GetHash("TraitSystem", "TraitSystem")] =
				ReadField[Utils.GetHash(6674892700162566788l, 8404274686389228696l)] =
				(GBufferReader br, Character obj) =>
				{
					int headerID = 0;
					headerID = br.ReadInt32();
					if (headerID == -1)
						obj.TraitSystem = null;
					else if (headerID == -2)
					{
						var id = br.ReadInt64();
						if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id))
							obj.TraitSystem = (TraitSystem)ClassCreator.StaticObjects[id];
						else
							obj.TraitSystem = (null);
					}
					else if (br.ContainReadObject(headerID))
						obj.TraitSystem = (TraitSystem)br.GetReadObject(headerID);
					else
					{
						obj.TraitSystem = ClassCreator.Create(br.ReadString()) as TraitSystem;
						if (obj.TraitSystem != null)
						{
							br.AddToReadObject(headerID, obj.TraitSystem);
							(obj.TraitSystem).DeserializeBinVersionSafe(br);
						}
					}
				};
			ReadField[Utils.GetHash("SpellSystem", "SpellSystem")] =
				ReadField[Utils.GetHash(4547231285621543914l, 9158916920957975676l)] =
				(GBufferReader br, Character obj) =>
				{
					int headerID = 0;
					headerID = br.ReadInt32();
					if (headerID == -1)
						obj.SpellSystem = null;
					else if (headerID == -2)
					{
						var id = br.ReadInt64();
						if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id))
							obj.SpellSystem = (SpellSystem)ClassCreator.StaticObjects[id];
						else
							obj.SpellSystem = (null);
					}
					else if (br.ContainReadObject(headerID))
						obj.SpellSystem = (SpellSystem)br.GetReadObject(headerID);
					else
					{
						obj.SpellSystem = ClassCreator.Create(br.ReadString()) as SpellSystem;
						if (obj.SpellSystem != null)
						{
							br.AddToReadObject(headerID, obj.SpellSystem);
							(obj.SpellSystem).DeserializeBinVersionSafe(br);
						}
					}
				};
			// Dress and Equipment are both clItem and share the same second key argument, while
			// the first argument differs per field. If both fields carry the same header number in
			// one stream, they end up referring to one clItem instance.
			ReadField[Utils.GetHash("Dress", "clItem")] =
				ReadField[Utils.GetHash(7718046335039496576l, 6521831278073530071l)] =
				(GBufferReader br, Character obj) =>
				{
					int headerID = 0;
					headerID = br.ReadInt32();
					if (headerID == -1)
						obj.Dress = null;
					else if (headerID == -2)
					{
						var id = br.ReadInt64();
						if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id))
							obj.Dress = (clItem)ClassCreator.StaticObjects[id];
						else
							obj.Dress = (null);
					}
					else if (br.ContainReadObject(headerID))
						obj.Dress = (clItem)br.GetReadObject(headerID);
					else
					{
						obj.Dress = ClassCreator.Create(br.ReadString()) as clItem;
						if (obj.Dress != null)
						{
							br.AddToReadObject(headerID, obj.Dress);
							(obj.Dress).DeserializeBinVersionSafe(br);
						}
					}
				};
			ReadField[Utils.GetHash("Face", "clFace")] =
				ReadField[Utils.GetHash(6853355246681908292l, 415221420086872726l)] =
				(GBufferReader br, Character obj) =>
				{
					int headerID = 0;
					headerID = br.ReadInt32();
					if (headerID == -1)
						obj.Face = null;
					else if (headerID == -2)
					{
						var id = br.ReadInt64();
						if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id))
							obj.Face = (clFace)ClassCreator.StaticObjects[id];
						else
							obj.Face = (null);
					}
					else if (br.ContainReadObject(headerID))
						obj.Face = (clFace)br.GetReadObject(headerID);
					else
					{
						obj.Face = ClassCreator.Create(br.ReadString()) as clFace;
						if (obj.Face != null)
						{
							br.AddToReadObject(headerID, obj.Face);
							(obj.Face).DeserializeBinVersionSafe(br);
						}
					}
				};
			ReadField[Utils.GetHash("Gender", "clGender")] =
				ReadField[Utils.GetHash(2241669271254525704l, 8179155949651958877l)] = (GBufferReader br, Character obj) =>
				{
					int headerID = 0;
					headerID = br.ReadInt32();
					if (headerID == -1)
						obj.Gender = null;
					else if (headerID == -2)
					{
						var id = br.ReadInt64();
						if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id))
							obj.Gender = (clGender)ClassCreator.StaticObjects[id];
						else
							obj.Gender = (null);
					}
					else if (br.ContainReadObject(headerID))
						obj.Gender = (clGender)br.GetReadObject(headerID);
					else
					{
						obj.Gender = ClassCreator.Create(br.ReadString()) as clGender;
						if (obj.Gender != null)
						{
							br.AddToReadObject(headerID, obj.Gender);
							(obj.Gender).DeserializeBinVersionSafe(br);
						}
					}
				};
			// HomeLocation may resolve to a shared StaticObjects entry. Changes made through this
			// character then affect every holder of that entry.
			ReadField[Utils.GetHash("HomeLocation", "Location")] =
				ReadField[Utils.GetHash(224056696292043212l, 5989012621167745089l)] = (GBufferReader br, Character obj) =>
				{
					int headerID = 0;
					headerID = br.ReadInt32();
					if (headerID == -1)
						obj.HomeLocation = null;
					else if (headerID == -2)
					{
						var id = br.ReadInt64();
						if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id))
							obj.HomeLocation = (Location)ClassCreator.StaticObjects[id];
						else
							obj.HomeLocation = (null);
					}
					else if (br.ContainReadObject(headerID))
						obj.HomeLocation = (Location)br.GetReadObject(headerID);
					else
					{
						obj.HomeLocation = ClassCreator.Create(br.ReadString()) as Location;
						if (obj.HomeLocation != null)
						{
							br.AddToReadObject(headerID, obj.HomeLocation);
							(obj.HomeLocation).DeserializeBinVersionSafe(br);
						}
					}
				};
			// TokenSystem backs the IHasTokenSystem side of Character and is read with the same
			// header scheme.
			ReadField[Utils.GetHash("TokenSystem", "TokenSystem")] =
				ReadField[Utils.GetHash(3999513723391228735l, 4431859175916089507l)] =
				(GBufferReader br, Character obj) =>
				{
					int headerID = 0;
					headerID = br.ReadInt32();
					if (headerID == -1)
						obj.TokenSystem = null;
					else if (headerID == -2)
					{
						var id = br.ReadInt64();
						if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id))
							obj.TokenSystem = (TokenSystem)ClassCreator.StaticObjects[id];
						else
							obj.TokenSystem = (null);
					}
					else if (br.ContainReadObject(headerID))
						obj.TokenSystem = (TokenSystem)br.GetReadObject(headerID);
					else
					{
						obj.TokenSystem = ClassCreator.Create(br.ReadString()) as TokenSystem;
						if (obj.TokenSystem != null)
						{
							br.AddToReadObject(headerID, obj.TokenSystem);
							(obj.TokenSystem).DeserializeBinVersionSafe(br);
						}
					}
				};
			// Assigned through the property, so OnEquipmentChanged fires during reading. On the
			// first-sight path it fires before the item's own fields are deserialized, so a
			// handler sees a clItem that is not yet filled in.
			ReadField[Utils.GetHash("Equipment", "clItem")] =
				ReadField[Utils.GetHash(5655653432971873970l, 6521831278073530071l)] = (GBufferReader br, Character obj) =>
				{
					int headerID = 0;
					headerID = br.ReadInt32();
					if (headerID == -1)
						obj.Equipment = null;
					else if (headerID == -2)
					{
						var id = br.ReadInt64();
						if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id))
							obj.Equipment = (clItem)ClassCreator.StaticObjects[id];
						else
							obj.Equipment = (null);
					}
					else if (br.ContainReadObject(headerID))
						obj.Equipment = (clItem)br.GetReadObject(headerID);
					else
					{
						obj.Equipment = ClassCreator.Create(br.ReadString()) as clItem;
						if (obj.Equipment != null)
						{
							br.AddToReadObject(headerID, obj.Equipment);
							(obj.Equipment).DeserializeBinVersionSafe(br);
						}
					}
				};
			ReadField[Utils.GetHash("IsDead", "bool")] =
				ReadField[Utils.GetHash(4605295302713379142l, 3l)] = (GBufferReader br, Character obj) =>
				{
					// Assigned through the property, so OnIsDeadChanged fires on load, with the
					// previous in-memory value as oldVal.
					obj.IsDead = br.ReadBool();
				};
			ReadField[Utils.GetHash("Inspiration", "Inspiration")] =
				ReadField[Utils.GetHash(5764305731587516636l, 5187842867284246427l)] =
				(GBufferReader br, Character obj) =>
				{
					int headerID = 0;
					headerID = br.ReadInt32();
					if (headerID == -1)
						obj.Inspiration = null;
					else if (headerID == -2)
					{
						var id = br.ReadInt64();
						if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id))
							obj.Inspiration = (Inspiration)ClassCreator.StaticObjects[id];
						else
							obj.Inspiration = (null);
					}
					else if (br.ContainReadObject(headerID))
						obj.Inspiration = (Inspiration)br.GetReadObject(headerID);
					else
					{
						obj.Inspiration = ClassCreator.Create(br.ReadString()) as Inspiration;
						if (obj.Inspiration != null)
						{
							br.AddToReadObject(headerID, obj.Inspiration);
							(obj.Inspiration).DeserializeBinVersionSafe(br);
						}
					}
				};
			ReadField[Utils.GetHash("NegativeMood", "MoodTrait")] =
				ReadField[Utils.GetHash(8070146110838372707l, 6307498877859760945l)] =
				(GBufferReader br, Character obj) =>
				{
					int headerID = 0;
					headerID = br.ReadInt32();
					if (headerID == -1)
						obj.NegativeMood = null;
					else if (headerID == -2)
					{
						var id = br.ReadInt64();
						if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id))
							obj.NegativeMood = (MoodTrait)ClassCreator.StaticObjects[id];
						else
							obj.NegativeMood = (null);
					}
					else if (br.ContainReadObject(headerID))
						obj.NegativeMood = (MoodTrait)br.GetReadObject(headerID);
					else
					{
						obj.NegativeMood = ClassCreator.Create(br.ReadString()) as MoodTrait;
						if (obj.NegativeMood != null)
						{
							br.AddToReadObject(headerID, obj.NegativeMood);
							(obj.NegativeMood).DeserializeBinVersionSafe(br);
						}
					}
				};
			ReadField[Utils.GetHash("DrivingForce", "DrivingForce")] =
				ReadField[Utils.GetHash(1597763493581449454l, 7434365836770562037l)] =
				(GBufferReader br, Character obj) =>
				{
					int headerID = 0;
					headerID = br.ReadInt32();
					if (headerID == -1)
						obj.DrivingForce = null;
					else if (headerID == -2)
					{
						var id = br.ReadInt64();
						if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id))
							obj.DrivingForce = (DrivingForce)ClassCreator.StaticObjects[id];
						else
							obj.DrivingForce = (null);
					}
					else if (br.ContainReadObject(headerID))
						obj.DrivingForce = (DrivingForce)br.GetReadObject(headerID);
					else
					{
						obj.DrivingForce = ClassCreator.Create(br.ReadString()) as DrivingForce;
						if (obj.DrivingForce != null)
						{
							br.AddToReadObject(headerID, obj.DrivingForce);
							(obj.DrivingForce).DeserializeBinVersionSafe(br);
						}
					}
				};
			ReadField[Utils.GetHash("Dream", "Dream")] =
				ReadField[Utils.GetHash(3350109929863270835l, 539863650379385751l)] = (GBufferReader br, Character obj) =>
				{
					int headerID = 0;
					headerID = br.ReadInt32();
					if (headerID == -1)
						obj.Dream = null;
					else if (headerID == -2)
					{
						var id = br.ReadInt64();
						if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id))
							obj.Dream = (Dream)ClassCreator.StaticObjects[id];
						else
							obj.Dream = (null);
					}
					else if (br.ContainReadObject(headerID))
						obj.Dream = (Dream)br.GetReadObject(headerID);
					else
					{
						obj.Dream = ClassCreator.Create(br.ReadString()) as Dream;
						if (obj.Dream != null)
						{
							br.AddToReadObject(headerID, obj.Dream);
							(obj.Dream).DeserializeBinVersionSafe(br);
						}
					}
				};
			ReadField[Utils.GetHash("HappyMoodScheme", "MoodScheme")] =
				ReadField[Utils.GetHash(9189114802813982149l, 398086765929457330l)] = (GBufferReader br, Character obj) =>
				{
					int headerID = 0;
					headerID = br.ReadInt32();
					if (headerID == -1)
						obj.HappyMoodScheme = null;
					else if (headerID == -2)
					{
						var id = br.ReadInt64();
						if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id))
							obj.HappyMoodScheme = (MoodScheme)ClassCreator.StaticObjects[id];
						else
							obj.HappyMoodScheme = (null);
					}
					else if (br.ContainReadObject(headerID))
						obj.HappyMoodScheme = (MoodScheme)br.GetReadObject(headerID);
					else
					{
						obj.HappyMoodScheme = ClassCreator.Create(br.ReadString()) as MoodScheme;
						if (obj.HappyMoodScheme != null)
						{
							br.AddToReadObject(headerID, obj.HappyMoodScheme);
							(obj.HappyMoodScheme).DeserializeBinVersionSafe(br);
						}
					}
				};
			// HappyMoodScheme and SadMoodScheme share the MoodScheme key part. If both carry the
			// same header number in one stream, they become a single object.
			ReadField[Utils.GetHash("SadMoodScheme", "MoodScheme")] =
				ReadField[Utils.GetHash(1698811004605041734l, 398086765929457330l)] = (GBufferReader br, Character obj) =>
				{
					int headerID = 0;
					headerID = br.ReadInt32();
					if (headerID == -1)
						obj.SadMoodScheme = null;
					else if (headerID == -2)
					{
						var id = br.ReadInt64();
						if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id))
							obj.SadMoodScheme = (MoodScheme)ClassCreator.StaticObjects[id];
						else
							obj.SadMoodScheme = (null);
					}
					else if (br.ContainReadObject(headerID))
						obj.SadMoodScheme = (MoodScheme)br.GetReadObject(headerID);
					else
					{
						obj.SadMoodScheme = ClassCreator.Create(br.ReadString()) as MoodScheme;
						if (obj.SadMoodScheme != null)
						{
							br.AddToReadObject(headerID, obj.SadMoodScheme);
							(obj.SadMoodScheme).DeserializeBinVersionSafe(br);
						}
					}
				};
			ReadField[Utils.GetHash("AbilitiesOnDeath", "List<Ability>")] =
				ReadField[Utils.GetHash(7952797160041783589l, 1549457072735065385l)] =
				(GBufferReader br, Character obj) =>
				{
					int headerID = 0;
					int length = 0;
					// A list starts with an int length, where -1 means a null list and 0 an empty
					// one. For example, length 3 with element headers -1, 4, 4 gives [null, new
					// Ability #4, the same Ability #4 again], because the third element hits the
					// ContainReadObject branch.
					length = br.ReadInt32();
					if (length == -1)
						obj.AbilitiesOnDeath = (null);
					else
					{
						// A new list always replaces the existing one, so entries held before
						// reading are dropped rather than merged.
						obj.AbilitiesOnDeath = new List<Ability>();
						for (int i = 0 ; i < length ; i++)
						{
							headerID = br.ReadInt32();
							if (headerID == -1)
								obj.AbilitiesOnDeath.Add(null);
							else if (headerID == -2)
							{
								var id = br.ReadInt64();
								if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id))
									obj.AbilitiesOnDeath.Add((Ability)ClassCreator.StaticObjects[id]);
								else
									obj.AbilitiesOnDeath.Add(null);
							}
							else if (br.ContainReadObject(headerID))
								obj.AbilitiesOnDeath.Add((Ability)br.GetReadObject(headerID));
							else
							{
								Ability newVal = ClassCreator.Create(br.ReadString()) as Ability;
								if (newVal != null)
								{
									br.AddToReadObject(headerID, newVal);
									(newVal).DeserializeBinVersionSafe(br);
								}
								// Unlike the single-field readers, the element is added even when
								// Create yields null. The list therefore keeps one entry per
								// stored element, and Count equals length.
								obj.AbilitiesOnDeath.Add(newVal);
							}
						}
					}
				};
			// Same layout as AbilitiesOnDeath, built into a clList<SpellType>.
			ReadField[Utils.GetHash("KnownSpells", "clList<SpellType>")] =
				ReadField[Utils.GetHash(5700172488995299156l, 7313750913502808668l)] =
				(GBufferReader br, Character obj) =>
				{
					int headerID = 0;
					int length = 0;
					length = br.ReadInt32();
					if (length == -1)
						obj.KnownSpells = (null);
					else
					{
						obj.KnownSpells = new clList<SpellType>();
						for (int i = 0 ; i < length ; i++)
						{
							headerID = br.ReadInt32();
							if (headerID == -1)
								obj.KnownSpells.Add(null);
							else if (headerID == -2)
							{
								var id = br.ReadInt64();
								if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id))
									obj.KnownSpells.Add((SpellType)ClassCreator.StaticObjects[id]);
								else
									obj.KnownSpells.Add(null);
							}
							else if (br.ContainReadObject(headerID))
								obj.KnownSpells.Add((SpellType)br.GetReadObject(headerID));
							else
							{
								SpellType newVal = ClassCreator.Create(br.ReadString()) as SpellType;
								if (newVal != null)
								{
									br.AddToReadObject(headerID, newVal);
									(newVal).DeserializeBinVersionSafe(br);
								}
								obj.KnownSpells.Add(newVal);
							}
						}
					}
				};
		}

		/// <summary>
		/// Field initializers have already run, so OnObjectCreated handlers see the default
		/// subsystems before InitCreate runs. The copy constructor does not chain to this one, so
		/// clones do not raise OnObjectCreated.
		/// </summary>
		public Character()
		{
			if (OnObjectCreated != null)
				OnObjectCreated(this);
			InitCreate();
		}

		/// <summary>
		/// Passes false to the base regardless of goInDeep, so a caller asking for a deep listing
		/// gets the shallow base list. GetAbilityFieldList below forwards the flag unchanged.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}

		~Character()
		{
		}

		/// <summary>
		/// Shallow copy: every reference field and both lists end up as the same instances the
		/// source holds, and ID is copied too, so both characters carry one ID. A null source
		/// leaves this object unchanged. Equipment and IsDead go through their setters and raise
		/// their events, while Effects and Modifiers are not touched and InitCreate is not called.
		/// </summary>
		public void CopyFrom(Character obj)
		{
			if (obj == null)
				return;

			ID = obj.ID;
			Name_TagID = obj.Name_TagID;
			Nickname = obj.Nickname;
			s_Party = obj.s_Party;
			StatSystem = obj.StatSystem;
			TraitSystem = obj.TraitSystem;
			SpellSystem = obj.SpellSystem;
			Dress = obj.Dress;
			Face = obj.Face;
			Gender = obj.Gender;
			HomeLocation = obj.HomeLocation;
			TokenSystem = obj.TokenSystem;
			Equipment = obj.Equipment;
			IsDead = obj.IsDead;
			Inspiration = obj.Inspiration;
			NegativeMood = obj.NegativeMood;
			DrivingForce = obj.DrivingForce;
			Dream = obj.Dream;
			HappyMoodScheme = obj.HappyMoodScheme;
			SadMoodScheme = obj.SadMoodScheme;
			AbilitiesOnDeath = obj.AbilitiesOnDeath;
			KnownSpells = obj.KnownSpells;
		}

		public Character(Character obj)
		{
			// A null source returns before any field is copied and before InitCreate runs, leaving
			// the field-initializer defaults and no new ID.
			if (obj == null)
				return;

			// A fresh ID makes the clone a distinct object, unlike CopyFrom, which copies the
			// source ID.
			ID = Uin.NewUIN;
			Name_TagID = obj.Name_TagID;
			Nickname = obj.Nickname;
			// Per-field rule: null stays null, an object whose Static_ObjectID is a key in
			// ClassCreator.StaticObjects is shared, and any other object is deep-copied through
			// its own copy constructor. For example, a registered static Gender is reused as is,
			// while a per-character StatSystem becomes new StatSystem(obj.StatSystem).
			if (obj.s_Party != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey((obj.s_Party).Static_ObjectID))
					s_Party = obj.s_Party;
				else
					s_Party = new Party(obj.s_Party);
			}
			else
				s_Party = (null);
			if (obj.StatSystem != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey((obj.StatSystem).Static_ObjectID))
					StatSystem = obj.StatSystem;
				else
					StatSystem = new StatSystem(obj.StatSystem);
			}
			else
				StatSystem = (null);
			if (obj.TraitSystem != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey((obj.TraitSystem).Static_ObjectID))
					TraitSystem = obj.TraitSystem;
				else
					TraitSystem = new TraitSystem(obj.TraitSystem);
			}
			else
				TraitSystem = (null);
			if (obj.SpellSystem != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey((obj.SpellSystem).Static_ObjectID))
					SpellSystem = obj.SpellSystem;
				else
					SpellSystem = new SpellSystem(obj.SpellSystem);
			}
			else
				SpellSystem = (null);
			if (obj.Dress != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey((obj.Dress).Static_ObjectID))
					Dress = obj.Dress;
				else
					Dress = new clItem(obj.Dress);
			}
			else
				Dress = (null);
			if (obj.Face != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey((obj.Face).Static_ObjectID))
					Face = obj.Face;
				else
					Face = new clFace(obj.Face);
			}
			else
				Face = (null);
			if (obj.Gender != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey((obj.Gender).Static_ObjectID))
					Gender = obj.Gender;
				else
					Gender = new clGender(obj.Gender);
			}
			else
				Gender = (null);
			if (obj.HomeLocation != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey((obj.HomeLocation).Static_ObjectID))
					HomeLocation = obj.HomeLocation;
				else
					HomeLocation = new Location(obj.HomeLocation);
			}
			else
				HomeLocation = (null);
			if (obj.TokenSystem != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey((obj.TokenSystem).Static_ObjectID))
					TokenSystem = obj.TokenSystem;
				else
					TokenSystem = new TokenSystem(obj.TokenSystem);
			}
			else
				TokenSystem = (null);
			// Unlike the reader, no map of already-copied objects is kept. If the source's Dress
			// and Equipment are the same unregistered clItem, the clone gets two separate clItem
			// copies. Assigning through the Equipment property also raises OnEquipmentChanged.
			if (obj.Equipment != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey((obj.Equipment).Static_ObjectID))
					Equipment = obj.Equipment;
				else
					Equipment = new clItem(obj.Equipment);
			}
			else
				Equipment = (null);
			IsDead = obj.IsDead;
			if (obj.Inspiration != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey((obj.Inspiration).Static_ObjectID))
					Inspiration = obj.Inspiration;
				else
					Inspiration = new Inspiration(obj.Inspiration);
			}
			else
				Inspiration = (null);
			if (obj.NegativeMood != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey((obj.NegativeMood).Static_ObjectID))
					NegativeMood = obj.NegativeMood;
				else
					NegativeMood = new MoodTrait(obj.NegativeMood);
			}
			else
				NegativeMood = (null);
			if (obj.DrivingForce != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey((obj.DrivingForce).Static_ObjectID))
					DrivingForce = obj.DrivingForce;
				else
					DrivingForce = new DrivingForce(obj.DrivingForce);
			}
			else
				DrivingForce = (null);
			if (obj.Dream != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey((obj.Dream).Static_ObjectID))
					Dream = obj.Dream;
				else
					Dream = new Dream(obj.Dream);
			}
			else
				Dream = (null);
			if (obj.HappyMoodScheme != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey((obj.HappyMoodScheme).Static_ObjectID))
					HappyMoodScheme = obj.HappyMoodScheme;
				else
					HappyMoodScheme = new MoodScheme(obj.HappyMoodScheme);
			}
			else
				HappyMoodScheme = (null);
			if (obj.SadMoodScheme != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey((obj.SadMoodScheme).Static_ObjectID))
					SadMoodScheme = obj.SadMoodScheme;
				else
					SadMoodScheme = new MoodScheme(obj.SadMoodScheme);
			}
			else
				SadMoodScheme = (null);
			// The list is copied element by element in order, keeping null entries and applying
			// the same share-or-copy rule to each element. A null source list gives a null list,
			// not an empty one.
			if (obj.AbilitiesOnDeath != null)
			{
				AbilitiesOnDeath = new List<Ability>();
				for (int i = 0 ; i < obj.AbilitiesOnDeath.Count ; i++)
				{
					if (obj.AbilitiesOnDeath[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey((obj.AbilitiesOnDeath[i]).Static_ObjectID))
							AbilitiesOnDeath.Add((obj.AbilitiesOnDeath[i]));
						else
							AbilitiesOnDeath.Add(new Ability(obj.AbilitiesOnDeath[i]));
					}
					else
						AbilitiesOnDeath.Add(null);
				}
			}
			else
				AbilitiesOnDeath = (null);
			if (obj.KnownSpells != null)
			{
				KnownSpells = new clList<SpellType>();
				for (int i = 0 ; i < obj.KnownSpells.Count ; i++)
				{
					if (obj.KnownSpells[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey((obj.KnownSpells[i]).Static_ObjectID))
							KnownSpells.Add((obj.KnownSpells[i]));
						else
							KnownSpells.Add(new SpellType(obj.KnownSpells[i]));
					}
					else
						KnownSpells.Add(null);
				}
			}
			else
				KnownSpells = (null);
			// InitCreate runs only after every field is populated, so it works on the copied
			// state.
			InitCreate();
		}

		/// <summary>
		/// Empties each sub-object in place rather than replacing it, so other holders of the same
		/// instance, including shared StaticObjects entries, see the cleared state. Each object
		/// field here is dereferenced without a null check, so all of them must be non-null before
		/// calling; only the two lists are checked. IsDead = false raises OnIsDeadChanged, while
		/// ID, Name_TagID, Effects and Modifiers are left as they are here, and base.Clear runs
		/// last.
		/// </summary>
		public override void Clear()
		{
			Nickname = "";
			s_Party.Clear();
			StatSystem.Clear();
			TraitSystem.Clear();
			SpellSystem.Clear();
			Dress.Clear();
			Face.Clear();
			Gender.Clear();
			HomeLocation.Clear();
			TokenSystem.Clear();
			Equipment.Clear();
			IsDead = false;
			Inspiration.Clear();
			NegativeMood.Clear();
			DrivingForce.Clear();
			Dream.Clear();
			HappyMoodScheme.Clear();
			SadMoodScheme.Clear();
			if (AbilitiesOnDeath != null)
				AbilitiesOnDeath.Clear();
			if (KnownSpells != null)
				KnownSpells.Clear();
			base.Clear();
		}

		/// <summary>
		/// Clone, CloneObject and CloneParent all build through the copy constructor and differ
		/// only in return type, matching the Character, IClonable and BaseObject sides.
		/// </summary>
		public Character Clone()
		{
			return new Character(this);
		}

		public object CloneObject()
		{
			return new Character(this);
		}

		public BaseObject CloneParent()
		{
			return new Character(this);
		}
	}
}
