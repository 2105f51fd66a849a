/*
 * Holds a spell definition: element, essence and deck costs, three ability lists, targeting,
 * rarity, class and a prerequisite spell. CanUnlockSpell checks the prerequisite and the game's
 * essence score for a character. The rest moves these fields through parallel persistence pairs:
 * dictionary packing, fixed-order binary, self-describing binary read through the ReadField table,
 * an FSItem stream, keyed text, and text mods applied over existing state. Each writer and its
 * reader must walk the fields in the same shape. In the binary, FSItem and text forms, an object
 * with a nonzero static ID is stored as that ID and resolved through ClassCreator's registries;
 * other objects are written once per write and referenced by a session key afterwards.
 */
namespace LogicEngine
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	public class SpellType : Asset, IPackable, IClonable
	{
		/// <summary>
		/// Hook raised by the parameterless constructor for every instance it builds, including
		/// those made by UnPack, Load, Deserialize and the static DeserializeObject helpers. The
		/// copy constructor does not chain to the parameterless one, so clones made through Clone,
		/// CloneObject or CloneParent do not raise it.
		/// </summary>
		public static Action<SpellType> OnObjectCreated;

		/// <summary>
		/// Slot this instance received in packList during the pack pass identified by Pack_ID. A
		/// second visit in the same pass reuses it instead of packing the object again.
		/// </summary>
		public int Pack_Num;
		/// <summary>
		/// Ticks value of the last pack pass that reached this object. Pack compares it with the
		/// current pass ID to tell a first visit from a repeat visit.
		/// </summary>
		public long Pack_ID;
		/// <summary>
		/// Static registry ID of this spell, with 0 meaning not static. Static_ObjectID exposes it,
		/// and Deserialize sets it when isStatic is true. The serializers test it to decide between
		/// writing an ID and writing the full object.
		/// </summary>
		public long SpellType_ObjectID = 0;
		/// <summary>
		/// Maps a field key to the delegate that reads that field's payload in the version-safe
		/// binary format. The static constructor registers each field twice, once under a key
		/// hashed from two numbers and once under a key hashed from the field and type names.
		/// DeserializeFieldVersionSafe tries the first key and then the second.
		/// </summary>
		static Dictionary<string, DReadSpellTypeField> ReadField = new Dictionary<string, DReadSpellTypeField>();
		public eTarget SpellTarget;
		public clRarity Rarity;
		/// <summary>
		/// Constructed as Enemy. Clear sets it to Friend, and the Pack, Save and Serialize writers
		/// leave the field out when it equals Friend.
		/// </summary>
		public eTargetSide TargetSide = eTargetSide.Enemy;
		/// <summary>
		/// Spell that a character must already know before CanUnlockSpell allows this one. The
		/// serializers recurse into it like any other nested object, so a chain of prerequisites is
		/// written with the spell.
		/// </summary>
		public SpellType RequiredSpell;
		public SpellClass SpellClass;

		public override string ToString()
		{
			// Falls back to an empty string, so callers that format or compare the result never
			// receive null.
			return EditorObjectName ?? "";
		}

		/// <summary>
		/// Adds up the Cost of each entry in ElementCosts. For costs 2, 3 and 1 the result is 6,
		/// and an empty list gives 0.
		/// </summary>
		public int GetDifficulty()
		{
			int sum = 0;
			foreach (ElementCost cost in ElementCosts) {
				sum += cost.Cost;
			}
			return sum;
		}

		/// <summary>
		/// The character argument is not used. The result is built from the first entry of
		/// EssenceCost only; later entries are ignored. An empty list yields a default
		/// EssenceValue. Because a new EssenceValue is constructed either way, the caller does not
		/// receive the stored list element itself.
		/// </summary>
		public EssenceValue GetEssenceCost(Character character)
		{
			if (EssenceCost.Count > 0)
				return new EssenceValue(EssenceCost[0]);
			return new EssenceValue();
		}

		/// <summary>
		/// Returns false while no game is running. With a character it also returns false when this
		/// spell is already known, or when RequiredSpell is set and the character does not know it.
		/// Otherwise, and always when character is null, the answer comes from whether the score
		/// container holds the essence cost. For example, a character who knows the prerequisite
		/// but lacks the essence gets false from the final check.
		/// </summary>
		public bool CanUnlockSpell(Character character = null)
		{
			if (SM.Game == null) return false;

			if (character != null) {
				if (character.SpellSystem.KnownSpells.Contains(this))
					return false;
				if (RequiredSpell != null && !character.SpellSystem.KnownSpells.Contains(RequiredSpell))
					return false;
			}
			return SM.Game.ScoreContainer.HasEssenceScore(GetEssenceCost(character));
		}

		public override string EditorObjectName { get; set; }

		/// <summary>
		/// Used by the generic serializers and by ClassCreator lookups to identify this spell as a
		/// static object; it simply returns SpellType_ObjectID.
		/// </summary>
		public override long Static_ObjectID { 
			get { return SpellType_ObjectID; }
		}

		/// <summary>
		/// Fills ReadField once per process. Each delegate must read exactly the bytes that
		/// SerializeBinVersionSafe writes for the same field. DeserializeFieldVersionSafe does not
		/// use the stored end position after a successful read, so a reader that consumes too much
		/// or too little shifts every later field.
		/// </summary>
		static SpellType()
		{
			// The chained assignment stores one delegate under both keys, so a stream can be
			// matched either by its first key string or by its name-and-type key string.
			ReadField[Utils.GetHash(3854986338613201393L, 8)] = ReadField[Utils.GetHash("ID", "long")] = delegate(GBufferReader br, SpellType obj)
			{
				obj.ID = br.ReadInt64();
			};
			ReadField[Utils.GetHash(8034326776488789977L, 8)] = ReadField[Utils.GetHash("Name", "long")] = delegate(GBufferReader br, SpellType obj)
			{
				obj.Name_TagID = br.ReadInt64();
			};
			ReadField[Utils.GetHash(1699941084605888104L, 8)] = ReadField[Utils.GetHash("Description", "long")] = delegate(GBufferReader br, SpellType obj)
			{
				obj.Description_TagID = br.ReadInt64();
			};
			// List payload: an int count, where -1 means a null list. Each element then starts
			// with an int: -1 for a null element, -2 followed by a long static ID, an id seen
			// earlier in this read for a shared instance, or a new id followed by the class name
			// and the element's own version-safe body.
			ReadField[Utils.GetHash(8610795666211787990L, 7457872468867730033L)] = ReadField[Utils.GetHash("ElementCosts", "List<ElementCost>")] = delegate(GBufferReader br, SpellType obj)
			{
				int save_id = 0;
				int count = 0;
				count = br.ReadInt32();
				if (count == -1) {
					obj.ElementCosts = null;
				} else {
					obj.ElementCosts = new List<ElementCost>();
					for (int i = 0; i < count; i++) {
						save_id = br.ReadInt32();
						if (save_id == -1) {
							obj.ElementCosts.Add(null);
						} else if (save_id == -2) {// статический объект.
							long objID = br.ReadInt64();
							// Both a zero ID and an ID missing from StaticObjects produce a null
							// element, so the list keeps its length and index positions.
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
								obj.ElementCosts.Add((ElementCost)ClassCreator.StaticObjects[objID]);
							else
								obj.ElementCosts.Add(null);
						} else if (br.ContainReadObject(save_id)) {
							obj.ElementCosts.Add((ElementCost)br.GetReadObject(save_id));
						} else {
							// The class name read here selects the concrete type through
							// ClassCreator.Create. If that does not yield an ElementCost, a null
							// element is added.
							ElementCost tmp = ClassCreator.Create(br.ReadString()) as ElementCost;
							if (tmp != null) {
								// The new instance is registered under its save id before its body
								// is read. A reference back to the same id inside that body then
								// resolves to this instance instead of starting another read.
								br.AddToReadObject(save_id, tmp);
								tmp.DeserializeBinVersionSafe(br);
							}
							obj.ElementCosts.Add(tmp);
						}
					}
				}
			};
			// Same list protocol as ElementCosts, with Ability elements whose bodies are read by
			// their own version-safe reader.
			ReadField[Utils.GetHash(6160837588929665282L, 1549457072735065385L)] = ReadField[Utils.GetHash("Abilities", "List<Ability>")] = delegate(GBufferReader br, SpellType obj)
			{
				int save_id = 0;
				int count = 0;
				count = br.ReadInt32();
				if (count == -1) {
					obj.Abilities = null;
				} else {
					obj.Abilities = new List<Ability>();
					for (int i = 0; i < count; i++) {
						save_id = br.ReadInt32();
						if (save_id == -1) {
							obj.Abilities.Add(null);
						} else if (save_id == -2) {// статический объект.
							long objID = br.ReadInt64();
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
								obj.Abilities.Add((Ability)ClassCreator.StaticObjects[objID]);
							else
								obj.Abilities.Add(null);
						} else if (br.ContainReadObject(save_id)) {
							obj.Abilities.Add((Ability)br.GetReadObject(save_id));
						} else {
							Ability tmp = ClassCreator.Create(br.ReadString()) as Ability;
							if (tmp != null) {
								br.AddToReadObject(save_id, tmp);
								tmp.DeserializeBinVersionSafe(br);
							}
							obj.Abilities.Add(tmp);
						}
					}
				}
			};
			// SplashAbilities uses the same list protocol and element type as Abilities, under its
			// own pair of keys.
			ReadField[Utils.GetHash(8630080350489942824L, 1549457072735065385L)] = ReadField[Utils.GetHash("SplashAbilities", "List<Ability>")] = delegate(GBufferReader br, SpellType obj)
			{
				int save_id = 0;
				int count = 0;
				count = br.ReadInt32();
				if (count == -1) {
					obj.SplashAbilities = null;
				} else {
					obj.SplashAbilities = new List<Ability>();
					for (int i = 0; i < count; i++) {
						save_id = br.ReadInt32();
						if (save_id == -1) {
							obj.SplashAbilities.Add(null);
						} else if (save_id == -2) {// статический объект.
							long objID = br.ReadInt64();
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
								obj.SplashAbilities.Add((Ability)ClassCreator.StaticObjects[objID]);
							else
								obj.SplashAbilities.Add(null);
						} else if (br.ContainReadObject(save_id)) {
							obj.SplashAbilities.Add((Ability)br.GetReadObject(save_id));
						} else {
							Ability tmp = ClassCreator.Create(br.ReadString()) as Ability;
							if (tmp != null) {
								br.AddToReadObject(save_id, tmp);
								tmp.DeserializeBinVersionSafe(br);
							}
							obj.SplashAbilities.Add(tmp);
						}
					}
				}
			};
			// SelfAbilities uses the same list protocol and element type as Abilities, under its
			// own pair of keys.
			ReadField[Utils.GetHash(7452546324668434866L, 1549457072735065385L)] = ReadField[Utils.GetHash("SelfAbilities", "List<Ability>")] = delegate(GBufferReader br, SpellType obj)
			{
				int save_id = 0;
				int count = 0;
				count = br.ReadInt32();
				if (count == -1) {
					obj.SelfAbilities = null;
				} else {
					obj.SelfAbilities = new List<Ability>();
					for (int i = 0; i < count; i++) {
						save_id = br.ReadInt32();
						if (save_id == -1) {
							obj.SelfAbilities.Add(null);
						} else if (save_id == -2) {// статический объект.
							long objID = br.ReadInt64();
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
								obj.SelfAbilities.Add((Ability)ClassCreator.StaticObjects[objID]);
							else
								obj.SelfAbilities.Add(null);
						} else if (br.ContainReadObject(save_id)) {
							obj.SelfAbilities.Add((Ability)br.GetReadObject(save_id));
						} else {
							Ability tmp = ClassCreator.Create(br.ReadString()) as Ability;
							if (tmp != null) {
								br.AddToReadObject(save_id, tmp);
								tmp.DeserializeBinVersionSafe(br);
							}
							obj.SelfAbilities.Add(tmp);
						}
					}
				}
			};
			// Enums are stored as their int value, so renumbering eTarget members changes how
			// existing streams load.
			ReadField[Utils.GetHash(8610797081437069658L, 7890220924564594478L)] = ReadField[Utils.GetHash("SpellTarget", "eTarget")] = delegate(GBufferReader br, SpellType obj)
			{
				obj.SpellTarget = (eTarget)br.ReadInt32();
			};
			// Single-reference payload: the same -1, -2 and save id markers as a list element, but
			// with no count in front.
			ReadField[Utils.GetHash(3417314002517179815L, 8611596524963923615L)] = ReadField[Utils.GetHash("Rarity", "clRarity")] = delegate(GBufferReader br, SpellType obj)
			{
				int save_id = 0;
				save_id = br.ReadInt32();
				if (save_id == -1) {
					obj.Rarity = null;
				} else if (save_id == -2) {// статический объект.
					long objID = br.ReadInt64();
					if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
						obj.Rarity = (clRarity)ClassCreator.StaticObjects[objID];
					else
						obj.Rarity = null;
				} else if (br.ContainReadObject(save_id)) {
					obj.Rarity = (clRarity)br.GetReadObject(save_id);
				} else {
					obj.Rarity = ClassCreator.Create(br.ReadString()) as clRarity;
					if (obj.Rarity != null) {
						br.AddToReadObject(save_id, obj.Rarity);
						obj.Rarity.DeserializeBinVersionSafe(br);
					}
				}
			};
			// Stored as the int value of eTargetSide, mirroring the write in
			// SerializeBinVersionSafe.
			ReadField[Utils.GetHash(2872243976608520241L, 1142861605478962539L)] = ReadField[Utils.GetHash("TargetSide", "eTargetSide")] = delegate(GBufferReader br, SpellType obj)
			{
				obj.TargetSide = (eTargetSide)br.ReadInt32();
			};
			// EssenceCost uses the list protocol; GetEssenceCost later reads only its first
			// element.
			ReadField[Utils.GetHash(2792589030322210441L, 9202003789048149334L)] = ReadField[Utils.GetHash("EssenceCost", "List<EssenceValue>")] = delegate(GBufferReader br, SpellType obj)
			{
				int save_id = 0;
				int count = 0;
				count = br.ReadInt32();
				if (count == -1) {
					obj.EssenceCost = null;
				} else {
					obj.EssenceCost = new List<EssenceValue>();
					for (int i = 0; i < count; i++) {
						save_id = br.ReadInt32();
						if (save_id == -1) {
							obj.EssenceCost.Add(null);
						} else if (save_id == -2) {// статический объект.
							long objID = br.ReadInt64();
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
								obj.EssenceCost.Add((EssenceValue)ClassCreator.StaticObjects[objID]);
							else
								obj.EssenceCost.Add(null);
						} else if (br.ContainReadObject(save_id)) {
							obj.EssenceCost.Add((EssenceValue)br.GetReadObject(save_id));
						} else {
							EssenceValue tmp = ClassCreator.Create(br.ReadString()) as EssenceValue;
							if (tmp != null) {
								br.AddToReadObject(save_id, tmp);
								tmp.DeserializeBinVersionSafe(br);
							}
							obj.EssenceCost.Add(tmp);
						}
					}
				}
			};
			// DeckElements uses the list protocol with CardCost elements.
			ReadField[Utils.GetHash(3968494502976613880L, 6884320285546867952L)] = ReadField[Utils.GetHash("DeckElements", "List<CardCost>")] = delegate(GBufferReader br, SpellType obj)
			{
				int save_id = 0;
				int count = 0;
				count = br.ReadInt32();
				if (count == -1) {
					obj.DeckElements = null;
				} else {
					obj.DeckElements = new List<CardCost>();
					for (int i = 0; i < count; i++) {
						save_id = br.ReadInt32();
						if (save_id == -1) {
							obj.DeckElements.Add(null);
						} else if (save_id == -2) {// статический объект.
							long objID = br.ReadInt64();
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
								obj.DeckElements.Add((CardCost)ClassCreator.StaticObjects[objID]);
							else
								obj.DeckElements.Add(null);
						} else if (br.ContainReadObject(save_id)) {
							obj.DeckElements.Add((CardCost)br.GetReadObject(save_id));
						} else {
							CardCost tmp = ClassCreator.Create(br.ReadString()) as CardCost;
							if (tmp != null) {
								br.AddToReadObject(save_id, tmp);
								tmp.DeserializeBinVersionSafe(br);
							}
							obj.DeckElements.Add(tmp);
						}
					}
				}
			};
			// RequiredSpell can itself be a full SpellType body. Its read recurses through this
			// same ReadField table, and registering it before that read lets a prerequisite chain
			// that loops back resolve to existing instances.
			ReadField[Utils.GetHash(2241380351589150172L, 7313750913502808668L)] = ReadField[Utils.GetHash("RequiredSpell", "SpellType")] = delegate(GBufferReader br, SpellType obj)
			{
				int save_id = 0;
				save_id = br.ReadInt32();
				if (save_id == -1) {
					obj.RequiredSpell = null;
				} else if (save_id == -2) {// статический объект.
					long objID = br.ReadInt64();
					if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
						obj.RequiredSpell = (SpellType)ClassCreator.StaticObjects[objID];
					else
						obj.RequiredSpell = null;
				} else if (br.ContainReadObject(save_id)) {
					obj.RequiredSpell = (SpellType)br.GetReadObject(save_id);
				} else {
					obj.RequiredSpell = ClassCreator.Create(br.ReadString()) as SpellType;
					if (obj.RequiredSpell != null) {
						br.AddToReadObject(save_id, obj.RequiredSpell);
						obj.RequiredSpell.DeserializeBinVersionSafe(br);
					}
				}
			};
			// SpellClass uses the single-reference protocol, like Rarity and RequiredSpell.
			ReadField[Utils.GetHash(511999034773403095L, 1011866850113536055L)] = ReadField[Utils.GetHash("SpellClass", "SpellClass")] = delegate(GBufferReader br, SpellType obj)
			{
				int save_id = 0;
				save_id = br.ReadInt32();
				if (save_id == -1) {
					obj.SpellClass = null;
				} else if (save_id == -2) {// статический объект.
					long objID = br.ReadInt64();
					if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
						obj.SpellClass = (SpellClass)ClassCreator.StaticObjects[objID];
					else
						obj.SpellClass = null;
				} else if (br.ContainReadObject(save_id)) {
					obj.SpellClass = (SpellClass)br.GetReadObject(save_id);
				} else {
					obj.SpellClass = ClassCreator.Create(br.ReadString()) as SpellClass;
					if (obj.SpellClass != null) {
						br.AddToReadObject(save_id, obj.SpellClass);
						obj.SpellClass.DeserializeBinVersionSafe(br);
					}
				}
			};
		}

		/// <summary>
		/// The lists start empty rather than null. The readers replace a list with null only when
		/// the stored count is -1 or the stored value is absent in a form that implies null.
		/// </summary>
		public List<ElementCost> ElementCosts = new List<ElementCost>();
		public List<Ability> Abilities = new List<Ability>();
		public List<Ability> SplashAbilities = new List<Ability>();
		public List<Ability> SelfAbilities = new List<Ability>();
		public List<EssenceValue> EssenceCost = new List<EssenceValue>();
		public List<CardCost> DeckElements = new List<CardCost>();

		/// <summary>
		/// Runs only for this constructor. UnPack, Load, Deserialize and the static deserializers
		/// all create instances through it, so the hook also sees objects created during loading.
		/// </summary>
		public SpellType()
		{
			if (OnObjectCreated != null) OnObjectCreated(this);
		}

		/// <summary>
		/// Passes false to the base class whatever goInDeep the caller gave, so the field list is
		/// never collected deeply from here.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			// Forwards goInDeep unchanged, unlike GetFieldList above.
			base.GetAbilityFieldList(list, goInDeep);
		}

		~SpellType()
		{
		}

		/// <summary>
		/// Shallow copy: the lists and the Rarity, RequiredSpell and SpellClass references are
		/// shared with obj, so changing a list afterwards changes it in both spells. ID is copied,
		/// so both objects carry the same ID. Name and description tags and the static ID are left
		/// as they were. A null obj leaves this instance unchanged.
		/// </summary>
		public void CopyFrom(SpellType obj)
		{
			if (obj == null)
				return;
			this.ID = obj.ID;
			this.ElementCosts = obj.ElementCosts;
			this.Abilities = obj.Abilities;
			this.SplashAbilities = obj.SplashAbilities;
			this.SelfAbilities = obj.SelfAbilities;
			this.SpellTarget = obj.SpellTarget;
			this.Rarity = obj.Rarity;
			this.TargetSide = obj.TargetSide;
			this.EssenceCost = obj.EssenceCost;
			this.DeckElements = obj.DeckElements;
			this.RequiredSpell = obj.RequiredSpell;
			this.SpellClass = obj.SpellClass;
		}

		/// <summary>
		/// Builds a clone with a fresh ID from Uin.NewUIN and the same name and description tags.
		/// Each list is rebuilt element by element: null entries stay null, elements registered in
		/// StaticObjects are shared, and other elements are copied through their own copy
		/// constructors. A null list in obj stays null here. The static ID is not copied, so the
		/// clone is not treated as a static object.
		/// </summary>
		public SpellType(SpellType obj)
		{
			if (obj == null) return;
			this.ID = Uin.NewUIN;
			this.Name_TagID = obj.Name_TagID;
			this.Description_TagID = obj.Description_TagID;
			if (obj.ElementCosts != null) {
				this.ElementCosts = new List<ElementCost>();
				for (int i = 0; i < obj.ElementCosts.Count; i++) {
					if (obj.ElementCosts[i] != null) {
						// Static elements are shared rather than copied, so every clone points at
						// the registry's single instance for that ID.
						if (ClassCreator.StaticObjects.ContainsKey(obj.ElementCosts[i].Static_ObjectID))
							this.ElementCosts.Add(obj.ElementCosts[i]);
						else
							this.ElementCosts.Add(new ElementCost(obj.ElementCosts[i]));
					} else
						this.ElementCosts.Add(null);
				}
			} else
				this.ElementCosts = null;
			// Abilities are rebuilt with the same sharing rule as ElementCosts.
			if (obj.Abilities != null) {
				this.Abilities = new List<Ability>();
				for (int i = 0; i < obj.Abilities.Count; i++) {
					if (obj.Abilities[i] != null) {
						if (ClassCreator.StaticObjects.ContainsKey(obj.Abilities[i].Static_ObjectID))
							this.Abilities.Add(obj.Abilities[i]);
						else
							this.Abilities.Add(new Ability(obj.Abilities[i]));
					} else
						this.Abilities.Add(null);
				}
			} else
				this.Abilities = null;
			// SplashAbilities are rebuilt with the same sharing rule.
			if (obj.SplashAbilities != null) {
				this.SplashAbilities = new List<Ability>();
				for (int i = 0; i < obj.SplashAbilities.Count; i++) {
					if (obj.SplashAbilities[i] != null) {
						if (ClassCreator.StaticObjects.ContainsKey(obj.SplashAbilities[i].Static_ObjectID))
							this.SplashAbilities.Add(obj.SplashAbilities[i]);
						else
							this.SplashAbilities.Add(new Ability(obj.SplashAbilities[i]));
					} else
						this.SplashAbilities.Add(null);
				}
			} else
				this.SplashAbilities = null;
			// SelfAbilities are rebuilt with the same sharing rule.
			if (obj.SelfAbilities != null) {
				this.SelfAbilities = new List<Ability>();
				for (int i = 0; i < obj.SelfAbilities.Count; i++) {
					if (obj.SelfAbilities[i] != null) {
						if (ClassCreator.StaticObjects.ContainsKey(obj.SelfAbilities[i].Static_ObjectID))
							this.SelfAbilities.Add(obj.SelfAbilities[i]);
						else
							this.SelfAbilities.Add(new Ability(obj.SelfAbilities[i]));
					} else
						this.SelfAbilities.Add(null);
				}
			} else
				this.SelfAbilities = null;
			this.SpellTarget = obj.SpellTarget;
			// Both branches assign the same reference, so the clone shares Rarity whether or not
			// it is registered as static.
			if (obj.Rarity != null) {
				if (ClassCreator.StaticObjects.ContainsKey(obj.Rarity.Static_ObjectID))
					this.Rarity = obj.Rarity;
				else
					this.Rarity = obj.Rarity;
			} else
				this.Rarity = null;
			this.TargetSide = obj.TargetSide;
			// EssenceCost entries follow the list rule, copied through the EssenceValue copy
			// constructor when they are not static.
			if (obj.EssenceCost != null) {
				this.EssenceCost = new List<EssenceValue>();
				for (int i = 0; i < obj.EssenceCost.Count; i++) {
					if (obj.EssenceCost[i] != null) {
						if (ClassCreator.StaticObjects.ContainsKey(obj.EssenceCost[i].Static_ObjectID))
							this.EssenceCost.Add(obj.EssenceCost[i]);
						else
							this.EssenceCost.Add(new EssenceValue(obj.EssenceCost[i]));
					} else
						this.EssenceCost.Add(null);
				}
			} else
				this.EssenceCost = null;
			// DeckElements entries follow the list rule, copied through the CardCost copy
			// constructor when they are not static.
			if (obj.DeckElements != null) {
				this.DeckElements = new List<CardCost>();
				for (int i = 0; i < obj.DeckElements.Count; i++) {
					if (obj.DeckElements[i] != null) {
						if (ClassCreator.StaticObjects.ContainsKey(obj.DeckElements[i].Static_ObjectID))
							this.DeckElements.Add(obj.DeckElements[i]);
						else
							this.DeckElements.Add(new CardCost(obj.DeckElements[i]));
					} else
						this.DeckElements.Add(null);
				}
			} else
				this.DeckElements = null;
			// Both branches share the prerequisite spell, so the clone never gets its own copy of
			// RequiredSpell.
			if (obj.RequiredSpell != null) {
				if (ClassCreator.StaticObjects.ContainsKey(obj.RequiredSpell.Static_ObjectID))
					this.RequiredSpell = obj.RequiredSpell;
				else
					this.RequiredSpell = obj.RequiredSpell;
			} else
				this.RequiredSpell = null;
			// SpellClass is shared by reference in both branches, as Rarity is.
			if (obj.SpellClass != null) {
				if (ClassCreator.StaticObjects.ContainsKey(obj.SpellClass.Static_ObjectID))
					this.SpellClass = obj.SpellClass;
				else
					this.SpellClass = obj.SpellClass;
			} else
				this.SpellClass = null;
		}

		/// <summary>
		/// Empties each non-null list in place, so any other holder of the same list object also
		/// sees it empty. SpellTarget and TargetSide are reset to Single and Friend, which are the
		/// values the Pack, Save and Serialize writers omit. Clear is called on the referenced
		/// Rarity, RequiredSpell and SpellClass objects themselves, and then on the base state.
		/// </summary>
		public override void Clear()
		{
			if (ElementCosts != null) {
				ElementCosts.Clear();
			}
			if (Abilities != null) {
				Abilities.Clear();
			}
			if (SplashAbilities != null) {
				SplashAbilities.Clear();
			}
			if (SelfAbilities != null) {
				SelfAbilities.Clear();
			}
			SpellTarget = eTarget.Single;
			Rarity.Clear();
			TargetSide = eTargetSide.Friend;
			if (EssenceCost != null) {
				EssenceCost.Clear();
			}
			if (DeckElements != null) {
				DeckElements.Clear();
			}
			RequiredSpell.Clear();
			SpellClass.Clear();
			base.Clear();
		}

		public SpellType Clone()
		{
			// Each of the three clone entry points builds its result through the copy constructor,
			// so all of them give a new ID and share static elements.
			return new SpellType(this);
		}

		public object CloneObject()
		{
			return new SpellType(this);
		}

		public Asset CloneParent()
		{
			return new SpellType(this);
		}

		/// <summary>
		/// Starts a pack pass whose ID is the current tick count. Every object reached compares
		/// this ID with its stored Pack_ID, so objects already packed in this pass become
		/// references. Pack adds the root's dictionary before packing any child, so the root lands
		/// first, which is where UnPackObject begins.
		/// </summary>
		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			long packID = DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}

		/// <summary>
		/// Returns a reference string of the form class name, '#', number. A registered static
		/// spell returns its static ID and adds no dictionary. A spell already packed in this pass
		/// returns its earlier slot. Otherwise a new dictionary is added and filled. For example,
		/// if spell A requires spell B, A takes slot 0, B takes slot 1 while A is being filled, and
		/// A's RequiredSpell entry holds "SpellType#1".
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string class_name = GetType().Name;
			if ((Static_ObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) {
				return class_name + "#" + Static_ObjectID;
			} else {
				// Repeat visit in the same pass, for example two lists holding the same spell or a
				// prerequisite cycle, so only the slot reference is returned.
				if (Pack_ID == packID) return class_name + "#" + Pack_Num;
				Dictionary<string, object> packObj = new Dictionary<string, object>();
				// The slot and pass ID are recorded before any child is packed. A cycle that leads
				// back to this spell then hits the repeat-visit check above instead of recursing
				// without end.
				int packNum = Global.AddItem(packList, packObj);
				Pack_ID = packID;
				Pack_Num = packNum;

				packObj.Add("Pack_Num", packNum);
				// IDs are stored as decimal strings. UnPack turns them back into numbers with
				// Convert.ToInt64.
				packObj.Add("ID", ID.ToString());
				// The condition tests the Name property, but the stored value is Name_TagID, which
				// is what UnPack reads back.
				if (Name != null)
					packObj.Add("Name", Name_TagID.ToString());
				if (Description != null)
					packObj.Add("Description", Description_TagID.ToString());
				// Each list becomes a list of the reference values returned by the elements' own
				// Pack calls, so elements are either inlined as new slots or referenced.
				if (ElementCosts != null) {
					List<object> _list_ElementCosts = new List<object>();
					foreach (ElementCost _val_ElementCosts in ElementCosts) {
						_list_ElementCosts.Add(_val_ElementCosts.Pack(packList, packID));
					}
					packObj["ElementCosts"] = _list_ElementCosts;
				}
				if (Abilities != null) {
					List<object> _list_Abilities = new List<object>();
					foreach (Ability _val_Abilities in Abilities) {
						_list_Abilities.Add(_val_Abilities.Pack(packList, packID));
					}
					packObj["Abilities"] = _list_Abilities;
				}
				if (SplashAbilities != null) {
					List<object> _list_SplashAbilities = new List<object>();
					foreach (Ability _val_SplashAbilities in SplashAbilities) {
						_list_SplashAbilities.Add(_val_SplashAbilities.Pack(packList, packID));
					}
					packObj["SplashAbilities"] = _list_SplashAbilities;
				}
				if (SelfAbilities != null) {
					List<object> _list_SelfAbilities = new List<object>();
					foreach (Ability _val_SelfAbilities in SelfAbilities) {
						_list_SelfAbilities.Add(_val_SelfAbilities.Pack(packList, packID));
					}
					packObj["SelfAbilities"] = _list_SelfAbilities;
				}
				// Left out when it equals Single. UnPack keeps the new object's value when the key
				// is absent.
				if (SpellTarget != eTarget.Single)
					packObj.Add("SpellTarget", SpellTarget);
				if (Rarity != null)
					packObj.Add("Rarity", Rarity.Pack(packList, packID));
				// Left out when it equals Friend. A missing key leaves UnPack's new object with
				// its constructor value.
				if (TargetSide != eTargetSide.Friend)
					packObj.Add("TargetSide", TargetSide);
				if (EssenceCost != null) {
					List<object> _list_EssenceCost = new List<object>();
					foreach (EssenceValue _val_EssenceCost in EssenceCost) {
						_list_EssenceCost.Add(_val_EssenceCost.Pack(packList, packID));
					}
					packObj["EssenceCost"] = _list_EssenceCost;
				}
				if (DeckElements != null) {
					List<object> _list_DeckElements = new List<object>();
					foreach (CardCost _val_DeckElements in DeckElements) {
						_list_DeckElements.Add(_val_DeckElements.Pack(packList, packID));
					}
					packObj["DeckElements"] = _list_DeckElements;
				}
				if (RequiredSpell != null)
					packObj.Add("RequiredSpell", RequiredSpell.Pack(packList, packID));
				if (SpellClass != null)
					packObj.Add("SpellClass", SpellClass.Pack(packList, packID));
				return class_name + "#" + packNum;
			}
		}

		/// <summary>
		/// Needs a non-empty list with a non-null first entry, and starts from slot 0. The fresh
		/// objList maps slot numbers to rebuilt objects, so each slot is rebuilt once even when it
		/// is referenced many times.
		/// </summary>
		public static SpellType UnPackObject(List<Dictionary<string, object>> packList)
		{
			if ((packList != null) && (packList.Count > 0) && (packList[0] != null)) {
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (SpellType)UnPack(packList, 0, objList);
			} else
				return null;
		}

		/// <summary>
		/// The id is read either as a static ID or as a slot number. Any bits above the low 32 mark
		/// a static ID, which is looked up in StaticObjects. Otherwise the low 32 bits are a slot:
		/// for id 3, packList[3] is rebuilt, or the object already built for slot 3 is returned. An
		/// unknown static ID or a slot past the end of packList returns null.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if ((id >> 32) != 0) {
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
			} else {
				int packNum = (int)id;
				object obj;
				if (objList.TryGetValue(packNum, out obj))
					return obj;

				if (packNum < packList.Count) {
					Dictionary<string, object> packObj = packList[packNum];
					SpellType newObj = new SpellType();
					// The new object is registered before its fields are read, so references that
					// lead back to this slot return this same instance.
					objList[packNum] = newObj;
					// Convert accepts both the strings written by Pack and numeric values, so
					// hand-built dictionaries with numbers also load.
					if (packObj.TryGetValue("Pack_Num", out obj))
						newObj.Pack_Num = Convert.ToInt32(obj);
					if (packObj.TryGetValue("ID", out obj))
						newObj.ID = Convert.ToInt64(obj);
					if (packObj.TryGetValue("Name", out obj))
						newObj.Name_TagID = Convert.ToInt64(obj);
					if (packObj.TryGetValue("Description", out obj))
						newObj.Description_TagID = Convert.ToInt64(obj);
					// The stored value must be a List<object>, as Pack writes it. Each entry goes
					// to ClassCreator.UnPack with the same packList and objList, so shared
					// elements keep their identity.
					if (packObj.TryGetValue("ElementCosts", out obj)) {
						List<object> _list_ElementCosts = (List<object>)obj;
						newObj.ElementCosts = new List<ElementCost>(_list_ElementCosts.Count);
						foreach (object _val_ElementCosts in _list_ElementCosts) {
							newObj.ElementCosts.Add((ElementCost)ClassCreator.UnPack(_val_ElementCosts, packList, objList));
						}
					}
					if (packObj.TryGetValue("Abilities", out obj)) {
						List<object> _list_Abilities = (List<object>)obj;
						newObj.Abilities = new List<Ability>(_list_Abilities.Count);
						foreach (object _val_Abilities in _list_Abilities) {
							newObj.Abilities.Add((Ability)ClassCreator.UnPack(_val_Abilities, packList, objList));
						}
					}
					if (packObj.TryGetValue("SplashAbilities", out obj)) {
						List<object> _list_SplashAbilities = (List<object>)obj;
						newObj.SplashAbilities = new List<Ability>(_list_SplashAbilities.Count);
						foreach (object _val_SplashAbilities in _list_SplashAbilities) {
							newObj.SplashAbilities.Add((Ability)ClassCreator.UnPack(_val_SplashAbilities, packList, objList));
						}
					}
					if (packObj.TryGetValue("SelfAbilities", out obj)) {
						List<object> _list_SelfAbilities = (List<object>)obj;
						newObj.SelfAbilities = new List<Ability>(_list_SelfAbilities.Count);
						foreach (object _val_SelfAbilities in _list_SelfAbilities) {
							newObj.SelfAbilities.Add((Ability)ClassCreator.UnPack(_val_SelfAbilities, packList, objList));
						}
					}
					// The enum is parsed from the stored value's string form, which covers both
					// the enum name and a numeric string.
					if (packObj.TryGetValue("SpellTarget", out obj)) {
						eTarget _val_SpellTarget = eTarget.Single;
						if (packObj.TryGetValue("SpellTarget", out obj)) {
							Enum.TryParse(Convert.ToString(obj), out _val_SpellTarget);
						}
						newObj.SpellTarget = _val_SpellTarget;
					}
					// Single references resolve through ClassCreator.UnPack in the same way as
					// list elements.
					if (packObj.TryGetValue("Rarity", out obj))
						newObj.Rarity = (clRarity)ClassCreator.UnPack(obj, packList, objList);
					if (packObj.TryGetValue("TargetSide", out obj)) {
						eTargetSide _val_TargetSide = eTargetSide.Friend;
						if (packObj.TryGetValue("TargetSide", out obj)) {
							Enum.TryParse(Convert.ToString(obj), out _val_TargetSide);
						}
						newObj.TargetSide = _val_TargetSide;
					}
					if (packObj.TryGetValue("EssenceCost", out obj)) {
						List<object> _list_EssenceCost = (List<object>)obj;
						newObj.EssenceCost = new List<EssenceValue>(_list_EssenceCost.Count);
						foreach (object _val_EssenceCost in _list_EssenceCost) {
							newObj.EssenceCost.Add((EssenceValue)ClassCreator.UnPack(_val_EssenceCost, packList, objList));
						}
					}
					if (packObj.TryGetValue("DeckElements", out obj)) {
						List<object> _list_DeckElements = (List<object>)obj;
						newObj.DeckElements = new List<CardCost>(_list_DeckElements.Count);
						foreach (object _val_DeckElements in _list_DeckElements) {
							newObj.DeckElements.Add((CardCost)ClassCreator.UnPack(_val_DeckElements, packList, objList));
						}
					}
					// A prerequisite spell resolves through the shared objList, so a spell that
					// requires itself indirectly comes back as the same instance.
					if (packObj.TryGetValue("RequiredSpell", out obj))
						newObj.RequiredSpell = (SpellType)ClassCreator.UnPack(obj, packList, objList);
					if (packObj.TryGetValue("SpellClass", out obj))
						newObj.SpellClass = (SpellClass)ClassCreator.UnPack(obj, packList, objList);
					return newObj;
				}
			}
			return null;
		}

		/// <summary>
		/// The file gets the fixed-order format, which starts with the class name.
		/// DeserializeFromBinFile reads it back.
		/// </summary>
		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, this.SerializeBin());
		}

		/// <summary>
		/// Compresses the output of SerializeBin() once before writing.
		/// </summary>
		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
		}

		/// <summary>
		/// A new writer is used for each call, so the set of saved object ids starts empty and each
		/// top-level write is self-contained.
		/// </summary>
		public override byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		/// <summary>
		/// Same bytes as SerializeBin, compressed. DeserializeBinZip decompresses them before
		/// reading.
		/// </summary>
		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		
		/// <summary>
		/// Fixed-order format: the class name, then ID, the two tags, the four ability and cost
		/// lists, SpellTarget, Rarity, TargetSide, EssenceCost, DeckElements, RequiredSpell and
		/// SpellClass. No field markers are written, so DeserializeBin must read in exactly this
		/// order, and a new field must be added at the same position in both methods.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("SpellType");
			bw.Write(this.ID);
			bw.Write(this.Name_TagID);
			bw.Write(this.Description_TagID);
			// A null list is written as count -1, which DeserializeBin turns back into null
			// instead of an empty list.
			if (ElementCosts == null)
				bw.Write(-1);
			else {
				bw.Write(ElementCosts.Count);
				for (int i = 0; i < ElementCosts.Count; i++) {
					if (ElementCosts[i] == null) {
						bw.Write(-1);
					} else {
						// Any nonzero static ID is written as -2 plus the ID. On reading, an ID
						// missing from StaticObjects becomes a null element.
						if (ElementCosts[i].Static_ObjectID != 0) {
							bw.Write(-2);
							bw.Write(ElementCosts[i].Static_ObjectID);
						} else {
							// HashID is the per-write key for a non-static element. The full body
							// follows only the first time that key appears, and later occurrences
							// write the key alone.
							int id = ElementCosts[i].HashID;
							bw.Write(id);
							if (!bw.ContainSavedObject(id)) {
								// The key is recorded before the body is written, so a nested
								// reference back to this element writes only the key instead of
								// recursing.
								bw.AddToSaveObject(id);
								ElementCosts[i].SerializeBin(bw);
							}
						}
					}
				}
			}
			if (Abilities == null)
				bw.Write(-1);
			else {
				bw.Write(Abilities.Count);
				for (int i = 0; i < Abilities.Count; i++) {
					if (Abilities[i] == null) {
						bw.Write(-1);
					} else {
						if (Abilities[i].Static_ObjectID != 0) {
							bw.Write(-2);
							bw.Write(Abilities[i].Static_ObjectID);
						} else {
							int id = Abilities[i].HashID;
							bw.Write(id);
							if (!bw.ContainSavedObject(id)) {
								bw.AddToSaveObject(id);
								Abilities[i].SerializeBin(bw);
							}
						}
					}
				}
			}
			if (SplashAbilities == null)
				bw.Write(-1);
			else {
				bw.Write(SplashAbilities.Count);
				for (int i = 0; i < SplashAbilities.Count; i++) {
					if (SplashAbilities[i] == null) {
						bw.Write(-1);
					} else {
						if (SplashAbilities[i].Static_ObjectID != 0) {
							bw.Write(-2);
							bw.Write(SplashAbilities[i].Static_ObjectID);
						} else {
							int id = SplashAbilities[i].HashID;
							bw.Write(id);
							if (!bw.ContainSavedObject(id)) {
								bw.AddToSaveObject(id);
								SplashAbilities[i].SerializeBin(bw);
							}
						}
					}
				}
			}
			if (SelfAbilities == null)
				bw.Write(-1);
			else {
				bw.Write(SelfAbilities.Count);
				for (int i = 0; i < SelfAbilities.Count; i++) {
					if (SelfAbilities[i] == null) {
						bw.Write(-1);
					} else {
						if (SelfAbilities[i].Static_ObjectID != 0) {
							bw.Write(-2);
							bw.Write(SelfAbilities[i].Static_ObjectID);
						} else {
							int id = SelfAbilities[i].HashID;
							bw.Write(id);
							if (!bw.ContainSavedObject(id)) {
								bw.AddToSaveObject(id);
								SelfAbilities[i].SerializeBin(bw);
							}
						}
					}
				}
			}
			// Enums go out as ints, matching the casts in DeserializeBin.
			bw.Write((int)this.SpellTarget);
			// Rarity uses the same null, static and hash-key markers as a list element, without a
			// count.
			if (this.Rarity == null) {
				bw.Write(-1);
			} else {
				if (this.Rarity.Static_ObjectID != 0) {
					bw.Write(-2);
					bw.Write(this.Rarity.Static_ObjectID);
				} else {
					int id = this.Rarity.HashID;
					bw.Write(id);
					if (!bw.ContainSavedObject(id)) {
						bw.AddToSaveObject(id);
						this.Rarity.SerializeBin(bw);
					}
				}
			}
			bw.Write((int)this.TargetSide);
			if (EssenceCost == null)
				bw.Write(-1);
			else {
				bw.Write(EssenceCost.Count);
				for (int i = 0; i < EssenceCost.Count; i++) {
					if (EssenceCost[i] == null) {
						bw.Write(-1);
					} else {
						if (EssenceCost[i].Static_ObjectID != 0) {
							bw.Write(-2);
							bw.Write(EssenceCost[i].Static_ObjectID);
						} else {
							int id = EssenceCost[i].HashID;
							bw.Write(id);
							if (!bw.ContainSavedObject(id)) {
								bw.AddToSaveObject(id);
								EssenceCost[i].SerializeBin(bw);
							}
						}
					}
				}
			}
			if (DeckElements == null)
				bw.Write(-1);
			else {
				bw.Write(DeckElements.Count);
				for (int i = 0; i < DeckElements.Count; i++) {
					if (DeckElements[i] == null) {
						bw.Write(-1);
					} else {
						if (DeckElements[i].Static_ObjectID != 0) {
							bw.Write(-2);
							bw.Write(DeckElements[i].Static_ObjectID);
						} else {
							int id = DeckElements[i].HashID;
							bw.Write(id);
							if (!bw.ContainSavedObject(id)) {
								bw.AddToSaveObject(id);
								DeckElements[i].SerializeBin(bw);
							}
						}
					}
				}
			}
			// A non-static prerequisite spell is written inline through SerializeBin, which starts
			// with its own class name, which the reader uses to pick the type.
			if (this.RequiredSpell == null) {
				bw.Write(-1);
			} else {
				if (this.RequiredSpell.Static_ObjectID != 0) {
					bw.Write(-2);
					bw.Write(this.RequiredSpell.Static_ObjectID);
				} else {
					int id = this.RequiredSpell.HashID;
					bw.Write(id);
					if (!bw.ContainSavedObject(id)) {
						bw.AddToSaveObject(id);
						this.RequiredSpell.SerializeBin(bw);
					}
				}
			}
			if (this.SpellClass == null) {
				bw.Write(-1);
			} else {
				if (this.SpellClass.Static_ObjectID != 0) {
					bw.Write(-2);
					bw.Write(this.SpellClass.Static_ObjectID);
				} else {
					int id = this.SpellClass.HashID;
					bw.Write(id);
					if (!bw.ContainSavedObject(id)) {
						bw.AddToSaveObject(id);
						this.SpellClass.SerializeBin(bw);
					}
				}
			}
		}

		/// <summary>
		/// The file gets the self-describing format. DeserializeFromBinFileVersionSafe reads it
		/// back.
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
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		private delegate void DReadSpellTypeField(GBufferReader br, SpellType obj);

		/// <summary>
		/// Self-describing format: the class name, a field count, then one block per field. Each
		/// block holds two key strings, an int end position and the payload. The reader matches
		/// keys through ReadField and can jump to the end position of a field it does not
		/// recognise, so fields can be added or removed without breaking older or newer streams.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("SpellType");
			// This count must equal the number of blocks written below, 14, because
			// DeserializeBinVersionSafe reads exactly that many blocks.
			bw.Write(14);
			int _pos = 0;
			int _posEnd = 0;

			// First key of the block. It is the same expression used as the first ReadField key
			// for ID, so the reader's first lookup finds it.
			bw.Write(Utils.GetHash(3854986338613201393L, 8));
			bw.Write(Utils.GetHash("ID", "long"));
			// The current position is written as a placeholder for the end offset. Once the
			// payload is written, the writer seeks back, overwrites the placeholder with the end
			// offset and returns to the end. For example, if the placeholder starts at offset 100,
			// the end offset is 100 plus the placeholder size plus the 8-byte ID.
			_pos = bw.Position;
			bw.Write(_pos);
			bw.Write(this.ID);
			_posEnd = bw.Position;
			bw.Position = _pos;
			bw.Write(_posEnd);
			bw.Position = _posEnd;

			bw.Write(Utils.GetHash(8034326776488789977L, 8));
			bw.Write(Utils.GetHash("Name", "long"));
			_pos = bw.Position;
			bw.Write(_pos);
			bw.Write(this.Name_TagID);
			_posEnd = bw.Position;
			bw.Position = _pos;
			bw.Write(_posEnd);
			bw.Position = _posEnd;

			bw.Write(Utils.GetHash(1699941084605888104L, 8));
			bw.Write(Utils.GetHash("Description", "long"));
			_pos = bw.Position;
			bw.Write(_pos);
			bw.Write(this.Description_TagID);
			_posEnd = bw.Position;
			bw.Position = _pos;
			bw.Write(_posEnd);
			bw.Position = _posEnd;

			// List payloads use the same -1, -2 and hash-key markers as the fixed-order format,
			// but nested bodies are written in their version-safe form.
			bw.Write(Utils.GetHash(8610795666211787990L, 7457872468867730033L));
			bw.Write(Utils.GetHash("ElementCosts", "List<ElementCost>"));
			_pos = bw.Position;
			bw.Write(_pos);
			if (ElementCosts == null)
				bw.Write(-1);
			else {
				bw.Write(ElementCosts.Count);
				foreach (ElementCost tmp in ElementCosts) {
					if (tmp == null) {
						bw.Write(-1);
					} else {
						if (tmp.Static_ObjectID != 0) {
							bw.Write(-2);
							bw.Write(tmp.Static_ObjectID);
						} else {
							int id = tmp.HashID;
							bw.Write(id);
							if (!bw.ContainSavedObject(id)) {
								bw.AddToSaveObject(id);
								// Nested elements are written version-safe too, so a change in an
								// element's fields also stays readable.
								tmp.SerializeBinVersionSafe(bw);
							}
						}
					}
				}
			}
			_posEnd = bw.Position;
			bw.Position = _pos;
			bw.Write(_posEnd);
			bw.Position = _posEnd;

			bw.Write(Utils.GetHash(6160837588929665282L, 1549457072735065385L));
			bw.Write(Utils.GetHash("Abilities", "List<Ability>"));
			_pos = bw.Position;
			bw.Write(_pos);
			if (Abilities == null)
				bw.Write(-1);
			else {
				bw.Write(Abilities.Count);
				foreach (Ability tmp in Abilities) {
					if (tmp == null) {
						bw.Write(-1);
					} else {
						if (tmp.Static_ObjectID != 0) {
							bw.Write(-2);
							bw.Write(tmp.Static_ObjectID);
						} else {
							int id = tmp.HashID;
							bw.Write(id);
							if (!bw.ContainSavedObject(id)) {
								bw.AddToSaveObject(id);
								tmp.SerializeBinVersionSafe(bw);
							}
						}
					}
				}
			}
			_posEnd = bw.Position;
			bw.Position = _pos;
			bw.Write(_posEnd);
			bw.Position = _posEnd;

			bw.Write(Utils.GetHash(8630080350489942824L, 1549457072735065385L));
			bw.Write(Utils.GetHash("SplashAbilities", "List<Ability>"));
			_pos = bw.Position;
			bw.Write(_pos);
			if (SplashAbilities == null)
				bw.Write(-1);
			else {
				bw.Write(SplashAbilities.Count);
				foreach (Ability tmp in SplashAbilities) {
					if (tmp == null) {
						bw.Write(-1);
					} else {
						if (tmp.Static_ObjectID != 0) {
							bw.Write(-2);
							bw.Write(tmp.Static_ObjectID);
						} else {
							int id = tmp.HashID;
							bw.Write(id);
							if (!bw.ContainSavedObject(id)) {
								bw.AddToSaveObject(id);
								tmp.SerializeBinVersionSafe(bw);
							}
						}
					}
				}
			}
			_posEnd = bw.Position;
			bw.Position = _pos;
			bw.Write(_posEnd);
			bw.Position = _posEnd;

			bw.Write(Utils.GetHash(7452546324668434866L, 1549457072735065385L));
			bw.Write(Utils.GetHash("SelfAbilities", "List<Ability>"));
			_pos = bw.Position;
			bw.Write(_pos);
			if (SelfAbilities == null)
				bw.Write(-1);
			else {
				bw.Write(SelfAbilities.Count);
				foreach (Ability tmp in SelfAbilities) {
					if (tmp == null) {
						bw.Write(-1);
					} else {
						if (tmp.Static_ObjectID != 0) {
							bw.Write(-2);
							bw.Write(tmp.Static_ObjectID);
						} else {
							int id = tmp.HashID;
							bw.Write(id);
							if (!bw.ContainSavedObject(id)) {
								bw.AddToSaveObject(id);
								tmp.SerializeBinVersionSafe(bw);
							}
						}
					}
				}
			}
			_posEnd = bw.Position;
			bw.Position = _pos;
			bw.Write(_posEnd);
			bw.Position = _posEnd;

			// The enum is written as an int inside its own block, which matches the SpellTarget
			// delegate in ReadField.
			bw.Write(Utils.GetHash(8610797081437069658L, 7890220924564594478L));
			bw.Write(Utils.GetHash("SpellTarget", "eTarget"));
			_pos = bw.Position;
			bw.Write(_pos);
			bw.Write((int)this.SpellTarget);
			_posEnd = bw.Position;
			bw.Position = _pos;
			bw.Write(_posEnd);
			bw.Position = _posEnd;

			// Single-reference block; its payload matches what the Rarity delegate in ReadField
			// reads.
			bw.Write(Utils.GetHash(3417314002517179815L, 8611596524963923615L));
			bw.Write(Utils.GetHash("Rarity", "clRarity"));
			_pos = bw.Position;
			bw.Write(_pos);
			if (this.Rarity == null) {
				bw.Write(-1);
			} else {
				if (this.Rarity.Static_ObjectID != 0) {
					bw.Write(-2);
					bw.Write(this.Rarity.Static_ObjectID);
				} else {
					int id = this.Rarity.HashID;
					bw.Write(id);
					if (!bw.ContainSavedObject(id)) {
						bw.AddToSaveObject(id);
						this.Rarity.SerializeBinVersionSafe(bw);
					}
				}
			}
			_posEnd = bw.Position;
			bw.Position = _pos;
			bw.Write(_posEnd);
			bw.Position = _posEnd;

			bw.Write(Utils.GetHash(2872243976608520241L, 1142861605478962539L));
			bw.Write(Utils.GetHash("TargetSide", "eTargetSide"));
			_pos = bw.Position;
			bw.Write(_pos);
			bw.Write((int)this.TargetSide);
			_posEnd = bw.Position;
			bw.Position = _pos;
			bw.Write(_posEnd);
			bw.Position = _posEnd;

			bw.Write(Utils.GetHash(2792589030322210441L, 9202003789048149334L));
			bw.Write(Utils.GetHash("EssenceCost", "List<EssenceValue>"));
			_pos = bw.Position;
			bw.Write(_pos);
			if (EssenceCost == null)
				bw.Write(-1);
			else {
				bw.Write(EssenceCost.Count);
				foreach (EssenceValue tmp in EssenceCost) {
					if (tmp == null) {
						bw.Write(-1);
					} else {
						if (tmp.Static_ObjectID != 0) {
							bw.Write(-2);
							bw.Write(tmp.Static_ObjectID);
						} else {
							int id = tmp.HashID;
							bw.Write(id);
							if (!bw.ContainSavedObject(id)) {
								bw.AddToSaveObject(id);
								tmp.SerializeBinVersionSafe(bw);
							}
						}
					}
				}
			}
			_posEnd = bw.Position;
			bw.Position = _pos;
			bw.Write(_posEnd);
			bw.Position = _posEnd;

			bw.Write(Utils.GetHash(3968494502976613880L, 6884320285546867952L));
			bw.Write(Utils.GetHash("DeckElements", "List<CardCost>"));
			_pos = bw.Position;
			bw.Write(_pos);
			if (DeckElements == null)
				bw.Write(-1);
			else {
				bw.Write(DeckElements.Count);
				foreach (CardCost tmp in DeckElements) {
					if (tmp == null) {
						bw.Write(-1);
					} else {
						if (tmp.Static_ObjectID != 0) {
							bw.Write(-2);
							bw.Write(tmp.Static_ObjectID);
						} else {
							int id = tmp.HashID;
							bw.Write(id);
							if (!bw.ContainSavedObject(id)) {
								bw.AddToSaveObject(id);
								tmp.SerializeBinVersionSafe(bw);
							}
						}
					}
				}
			}
			_posEnd = bw.Position;
			bw.Position = _pos;
			bw.Write(_posEnd);
			bw.Position = _posEnd;

			// A non-static prerequisite is written inline in version-safe form inside this block,
			// so the block's end offset covers the whole nested spell.
			bw.Write(Utils.GetHash(2241380351589150172L, 7313750913502808668L));
			bw.Write(Utils.GetHash("RequiredSpell", "SpellType"));
			_pos = bw.Position;
			bw.Write(_pos);
			if (this.RequiredSpell == null) {
				bw.Write(-1);
			} else {
				if (this.RequiredSpell.Static_ObjectID != 0) {
					bw.Write(-2);
					bw.Write(this.RequiredSpell.Static_ObjectID);
				} else {
					int id = this.RequiredSpell.HashID;
					bw.Write(id);
					if (!bw.ContainSavedObject(id)) {
						bw.AddToSaveObject(id);
						this.RequiredSpell.SerializeBinVersionSafe(bw);
					}
				}
			}
			_posEnd = bw.Position;
			bw.Position = _pos;
			bw.Write(_posEnd);
			bw.Position = _posEnd;

			bw.Write(Utils.GetHash(511999034773403095L, 1011866850113536055L));
			bw.Write(Utils.GetHash("SpellClass", "SpellClass"));
			_pos = bw.Position;
			bw.Write(_pos);
			if (this.SpellClass == null) {
				bw.Write(-1);
			} else {
				if (this.SpellClass.Static_ObjectID != 0) {
					bw.Write(-2);
					bw.Write(this.SpellClass.Static_ObjectID);
				} else {
					int id = this.SpellClass.HashID;
					bw.Write(id);
					if (!bw.ContainSavedObject(id)) {
						bw.AddToSaveObject(id);
						this.SpellClass.SerializeBinVersionSafe(bw);
					}
				}
			}
			_posEnd = bw.Position;
			bw.Position = _pos;
			bw.Write(_posEnd);
			bw.Position = _posEnd;
		}

		/// <summary>
		/// Does nothing when the file is missing, leaving the current field values in place.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBin(File.ReadAllBytes(fileName));
		}

		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		/// <summary>
		/// Skips the class name that SerializeBin writes first; DeserializeBin(GBufferReader)
		/// expects to start at the ID.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}

		public override void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) {
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Reads in exactly the order SerializeBin writes. Nested elements are built by class name
		/// and read with their fixed-order DeserializeBin, not the version-safe reader.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int save_id = 0;
			int count = 0;
			{
				this.ID = br.ReadInt64();
				this.Name_TagID = br.ReadInt64();
				this.Description_TagID = br.ReadInt64();
				// A count of -1 restores a null list, and any other count builds a new list,
				// replacing the one held before.
				count = br.ReadInt32();
				if (count == -1) {
					ElementCosts = null;
				} else {
					ElementCosts = new List<ElementCost>();
					for (int i = 0; i < count; i++) {
						save_id = br.ReadInt32();
						if (save_id == -1) {
							ElementCosts.Add(null);
						} else if (save_id == -2) {// статический объект.
							long objID = br.ReadInt64();
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
								ElementCosts.Add((ElementCost)ClassCreator.StaticObjects[objID]);
							else
								ElementCosts.Add(null);
						} else if (br.ContainReadObject(save_id)) {
							ElementCosts.Add((ElementCost)br.GetReadObject(save_id));
						} else {
							// Reads the class name that the nested SerializeBin wrote first, and
							// uses it to create the element.
							ElementCost tmp = ClassCreator.Create(br.ReadString()) as ElementCost;
							if (tmp != null) {
								// Registered under its save id before its body is read, so later
								// or nested references to the same id share this instance.
								br.AddToReadObject(save_id, tmp);
								tmp.DeserializeBin(br);
							}
							ElementCosts.Add(tmp);
						}
					}
				}
				count = br.ReadInt32();
				if (count == -1) {
					Abilities = null;
				} else {
					Abilities = new List<Ability>();
					for (int i = 0; i < count; i++) {
						save_id = br.ReadInt32();
						if (save_id == -1) {
							Abilities.Add(null);
						} else if (save_id == -2) {// статический объект.
							long objID = br.ReadInt64();
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
								Abilities.Add((Ability)ClassCreator.StaticObjects[objID]);
							else
								Abilities.Add(null);
						} else if (br.ContainReadObject(save_id)) {
							Abilities.Add((Ability)br.GetReadObject(save_id));
						} else {
							Ability tmp = ClassCreator.Create(br.ReadString()) as Ability;
							if (tmp != null) {
								br.AddToReadObject(save_id, tmp);
								tmp.DeserializeBin(br);
							}
							Abilities.Add(tmp);
						}
					}
				}
				count = br.ReadInt32();
				if (count == -1) {
					SplashAbilities = null;
				} else {
					SplashAbilities = new List<Ability>();
					for (int i = 0; i < count; i++) {
						save_id = br.ReadInt32();
						if (save_id == -1) {
							SplashAbilities.Add(null);
						} else if (save_id == -2) {// статический объект.
							long objID = br.ReadInt64();
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
								SplashAbilities.Add((Ability)ClassCreator.StaticObjects[objID]);
							else
								SplashAbilities.Add(null);
						} else if (br.ContainReadObject(save_id)) {
							SplashAbilities.Add((Ability)br.GetReadObject(save_id));
						} else {
							Ability tmp = ClassCreator.Create(br.ReadString()) as Ability;
							if (tmp != null) {
								br.AddToReadObject(save_id, tmp);
								tmp.DeserializeBin(br);
							}
							SplashAbilities.Add(tmp);
						}
					}
				}
				count = br.ReadInt32();
				if (count == -1) {
					SelfAbilities = null;
				} else {
					SelfAbilities = new List<Ability>();
					for (int i = 0; i < count; i++) {
						save_id = br.ReadInt32();
						if (save_id == -1) {
							SelfAbilities.Add(null);
						} else if (save_id == -2) {// статический объект.
							long objID = br.ReadInt64();
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
								SelfAbilities.Add((Ability)ClassCreator.StaticObjects[objID]);
							else
								SelfAbilities.Add(null);
						} else if (br.ContainReadObject(save_id)) {
							SelfAbilities.Add((Ability)br.GetReadObject(save_id));
						} else {
							Ability tmp = ClassCreator.Create(br.ReadString()) as Ability;
							if (tmp != null) {
								br.AddToReadObject(save_id, tmp);
								tmp.DeserializeBin(br);
							}
							SelfAbilities.Add(tmp);
						}
					}
				}
				// Read as an int and cast, so an int with no matching eTarget member is kept as an
				// unnamed value.
				this.SpellTarget = (eTarget)br.ReadInt32();
				save_id = br.ReadInt32();
				if (save_id == -1) {
					this.Rarity = null;
				} else if (save_id == -2) {// статический объект.
					long objID = br.ReadInt64();
					if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
						this.Rarity = (clRarity)ClassCreator.StaticObjects[objID];
					else
						this.Rarity = null;
				} else if (br.ContainReadObject(save_id)) {
					this.Rarity = (clRarity)br.GetReadObject(save_id);
				} else {
					this.Rarity = ClassCreator.Create(br.ReadString()) as clRarity;
					if (this.Rarity != null) {
						br.AddToReadObject(save_id, this.Rarity);
						this.Rarity.DeserializeBin(br);
					}
				}
				// Read as an int and cast back to eTargetSide, mirroring the write.
				this.TargetSide = (eTargetSide)br.ReadInt32();
				count = br.ReadInt32();
				if (count == -1) {
					EssenceCost = null;
				} else {
					EssenceCost = new List<EssenceValue>();
					for (int i = 0; i < count; i++) {
						save_id = br.ReadInt32();
						if (save_id == -1) {
							EssenceCost.Add(null);
						} else if (save_id == -2) {// статический объект.
							long objID = br.ReadInt64();
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
								EssenceCost.Add((EssenceValue)ClassCreator.StaticObjects[objID]);
							else
								EssenceCost.Add(null);
						} else if (br.ContainReadObject(save_id)) {
							EssenceCost.Add((EssenceValue)br.GetReadObject(save_id));
						} else {
							EssenceValue tmp = ClassCreator.Create(br.ReadString()) as EssenceValue;
							if (tmp != null) {
								br.AddToReadObject(save_id, tmp);
								tmp.DeserializeBin(br);
							}
							EssenceCost.Add(tmp);
						}
					}
				}
				count = br.ReadInt32();
				if (count == -1) {
					DeckElements = null;
				} else {
					DeckElements = new List<CardCost>();
					for (int i = 0; i < count; i++) {
						save_id = br.ReadInt32();
						if (save_id == -1) {
							DeckElements.Add(null);
						} else if (save_id == -2) {// статический объект.
							long objID = br.ReadInt64();
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
								DeckElements.Add((CardCost)ClassCreator.StaticObjects[objID]);
							else
								DeckElements.Add(null);
						} else if (br.ContainReadObject(save_id)) {
							DeckElements.Add((CardCost)br.GetReadObject(save_id));
						} else {
							CardCost tmp = ClassCreator.Create(br.ReadString()) as CardCost;
							if (tmp != null) {
								br.AddToReadObject(save_id, tmp);
								tmp.DeserializeBin(br);
							}
							DeckElements.Add(tmp);
						}
					}
				}
				save_id = br.ReadInt32();
				if (save_id == -1) {
					this.RequiredSpell = null;
				} else if (save_id == -2) {// статический объект.
					long objID = br.ReadInt64();
					if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
						this.RequiredSpell = (SpellType)ClassCreator.StaticObjects[objID];
					else
						this.RequiredSpell = null;
				} else if (br.ContainReadObject(save_id)) {
					this.RequiredSpell = (SpellType)br.GetReadObject(save_id);
				} else {
					this.RequiredSpell = ClassCreator.Create(br.ReadString()) as SpellType;
					if (this.RequiredSpell != null) {
						br.AddToReadObject(save_id, this.RequiredSpell);
						this.RequiredSpell.DeserializeBin(br);
					}
				}
				save_id = br.ReadInt32();
				if (save_id == -1) {
					this.SpellClass = null;
				} else if (save_id == -2) {// статический объект.
					long objID = br.ReadInt64();
					if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
						this.SpellClass = (SpellClass)ClassCreator.StaticObjects[objID];
					else
						this.SpellClass = null;
				} else if (br.ContainReadObject(save_id)) {
					this.SpellClass = (SpellClass)br.GetReadObject(save_id);
				} else {
					this.SpellClass = ClassCreator.Create(br.ReadString()) as SpellClass;
					if (this.SpellClass != null) {
						br.AddToReadObject(save_id, this.SpellClass);
						this.SpellClass.DeserializeBin(br);
					}
				}
			}
		}

		/// <summary>
		/// Skips the leading class name and returns a new instance filled from the fixed-order
		/// body.
		/// </summary>
		public static SpellType DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data)) {
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		public static SpellType DeserializeObject(GBufferReader br)
		{
			// Built through the parameterless constructor, so OnObjectCreated runs before any
			// field is read.
			SpellType obj = new SpellType();
			obj.DeserializeBin(br);
			return obj;
		}

		/// <summary>
		/// Reads the field count and then that many blocks. Any exception stops the loop, is logged
		/// through Error.AddError and makes the result false. Fields read before the failure keep
		/// their new values, and later fields keep their earlier ones.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool ok = true;
			try {
				int count = br.ReadInt32();
				for (int i = 0; i < count; i++) {
					DeserializeFieldVersionSafe(br);
				}
			} catch (Exception ex) {
				ok = false;
				Error.AddError(ex.Message, "");
			}
			return ok;
		}

		/// <summary>
		/// Reads the block header in writer order: first key, name-and-type key, end offset. A
		/// matching delegate reads the payload. When neither key matches, both misses are logged
		/// and the reader jumps to the end offset, skipping that field's payload.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashID = br.ReadString();
			string hashName = br.ReadString();
			int endPos = br.ReadInt32();
			if (ReadField.ContainsKey(hashID)) {
				ReadField[hashID](br, this);
			} else {
				Error.AddError("DeserializeBinVersionSafe: HashID SpellType." + hashName + " not found. Try load by hashName...", "");
				if (ReadField.ContainsKey(hashName)) {
					// Fallback lookup by name and type. A field whose first key changed but whose
					// name and type did not still loads.
					ReadField[hashName](br, this);
				} else {
					Error.AddError("DeserializeBinVersionSafe: HashName SpellType." + hashName + " not found. Goto next field.", "");
					br.Position = endPos;
				}
			}
		}

		/// <summary>
		/// Decompresses the file and hands it to the byte-array overload, which skips the leading
		/// class name before reading blocks.
		/// </summary>
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}

		/// <summary>
		/// Skips the class name written by SerializeBinVersionSafe. The bool result of the reader
		/// is dropped here.
		/// </summary>
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data)) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Returns a new instance even if reading fails partway, with whatever fields were read
		/// before the failure.
		/// </summary>
		public static SpellType DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data)) {
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		public static SpellType DeserializeObjectVersionSafe(GBufferReader br)
		{
			SpellType obj = new SpellType();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		/// <summary>
		/// Predicts how many progress steps Save will report so the progress bar has a maximum.
		/// There is one step at the start and one at the end, one per nonzero scalar, two per
		/// non-null list plus one for its end, one per null, static or repeated element, and a
		/// recursive count for each element seen for the first time, tracked through pc.ObjSet. For
		/// example, a list holding one null and one static element adds 2 + 1 + 1 + 1 = 5.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue += 1;
			if (ID != 0L) pc.IncMax();
			if (Name_TagID != 0L) pc.IncMax();
			if (Description_TagID != 0L) pc.IncMax();
			if (ElementCosts != null) {
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < ElementCosts.Count; i++) {
					if (ElementCosts[i] == null) {
						pc.IncMax();
					} else {
						// Uses the type-specific ObjectID field, the same test Save uses, so the
						// estimate follows the branches Save takes.
						if (ElementCosts[i].ElementCost_ObjectID != 0) {
							pc.IncMax();
						} else if (!pc.ObjSet.Contains(ElementCosts[i].GetHashCode())) {
							pc.ObjSet.Add(ElementCosts[i].GetHashCode());
							ElementCosts[i].CalcMaxSize(pc);
						} else {
							pc.IncMax();
						}
					}
				}
				pc.IncMax();
			}
			if (Abilities != null) {
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < Abilities.Count; i++) {
					if (Abilities[i] == null) {
						pc.IncMax();
					} else {
						if (Abilities[i].Ability_ObjectID != 0) {
							pc.IncMax();
						} else if (!pc.ObjSet.Contains(Abilities[i].GetHashCode())) {
							pc.ObjSet.Add(Abilities[i].GetHashCode());
							Abilities[i].CalcMaxSize(pc);
						} else {
							pc.IncMax();
						}
					}
				}
				pc.IncMax();
			}
			if (SplashAbilities != null) {
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < SplashAbilities.Count; i++) {
					if (SplashAbilities[i] == null) {
						pc.IncMax();
					} else {
						if (SplashAbilities[i].Ability_ObjectID != 0) {
							pc.IncMax();
						} else if (!pc.ObjSet.Contains(SplashAbilities[i].GetHashCode())) {
							pc.ObjSet.Add(SplashAbilities[i].GetHashCode());
							SplashAbilities[i].CalcMaxSize(pc);
						} else {
							pc.IncMax();
						}
					}
				}
				pc.IncMax();
			}
			if (SelfAbilities != null) {
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < SelfAbilities.Count; i++) {
					if (SelfAbilities[i] == null) {
						pc.IncMax();
					} else {
						if (SelfAbilities[i].Ability_ObjectID != 0) {
							pc.IncMax();
						} else if (!pc.ObjSet.Contains(SelfAbilities[i].GetHashCode())) {
							pc.ObjSet.Add(SelfAbilities[i].GetHashCode());
							SelfAbilities[i].CalcMaxSize(pc);
						} else {
							pc.IncMax();
						}
					}
				}
				pc.IncMax();
			}
			// Enum and reference fields count only when Save would write them: a non-Single
			// target, a non-Friend side and non-null references.
			if (SpellTarget != eTarget.Single) pc.IncMax();
			if (Rarity != null) {
				if (Rarity.clRarity_ObjectID != 0) {
					pc.IncMax();
				} else if (!pc.ObjSet.Contains(Rarity.GetHashCode())) {
					pc.ObjSet.Add(Rarity.GetHashCode());
					Rarity.CalcMaxSize(pc);
				} else {
					pc.IncMax();
				}
			}
			if (TargetSide != eTargetSide.Friend) pc.IncMax();
			if (EssenceCost != null) {
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < EssenceCost.Count; i++) {
					if (EssenceCost[i] == null) {
						pc.IncMax();
					} else {
						if (EssenceCost[i].EssenceValue_ObjectID != 0) {
							pc.IncMax();
						} else if (!pc.ObjSet.Contains(EssenceCost[i].GetHashCode())) {
							pc.ObjSet.Add(EssenceCost[i].GetHashCode());
							EssenceCost[i].CalcMaxSize(pc);
						} else {
							pc.IncMax();
						}
					}
				}
				pc.IncMax();
			}
			if (DeckElements != null) {
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < DeckElements.Count; i++) {
					if (DeckElements[i] == null) {
						pc.IncMax();
					} else {
						if (DeckElements[i].CardCost_ObjectID != 0) {
							pc.IncMax();
						} else if (!pc.ObjSet.Contains(DeckElements[i].GetHashCode())) {
							pc.ObjSet.Add(DeckElements[i].GetHashCode());
							DeckElements[i].CalcMaxSize(pc);
						} else {
							pc.IncMax();
						}
					}
				}
				pc.IncMax();
			}
			if (RequiredSpell != null) {
				if (RequiredSpell.SpellType_ObjectID != 0) {
					pc.IncMax();
				} else if (!pc.ObjSet.Contains(RequiredSpell.GetHashCode())) {
					pc.ObjSet.Add(RequiredSpell.GetHashCode());
					RequiredSpell.CalcMaxSize(pc);
				} else {
					pc.IncMax();
				}
			}
			if (SpellClass != null) {
				if (SpellClass.SpellClass_ObjectID != 0) {
					pc.IncMax();
				} else if (!pc.ObjSet.Contains(SpellClass.GetHashCode())) {
					pc.ObjSet.Add(SpellClass.GetHashCode());
					SpellClass.CalcMaxSize(pc);
				} else {
					pc.IncMax();
				}
			}
			pc.MaxValue += 1;
		}

		/// <summary>
		/// Sizes the progress counter first when one is given, builds the whole FSItem stream in
		/// memory and then writes the file in one call. The root header carries the class ID string
		/// and this object's hash code as an unsigned number.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			byte[] data = null;
			using (FileStringSaver fs = new FileStringSaver(prg)) {
				Save(fs, "SpellType", "657FA9B4B7060A5C", ((uint)GetHashCode()).ToString(), "");
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}

		/// <summary>
		/// The saver is given the file name directly, so no byte array is collected here. Otherwise
		/// this is the same header and body as Save.
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
				Save(fs, "SpellType", "657FA9B4B7060A5C", ((uint)GetHashCode()).ToString(), "");
			}
		}

		/// <summary>
		/// Writes an 'O' item that opens this object, 'P' items for values, nested 'O' to 'E'
		/// groups for lists and objects, and a closing 'E' named by objName and objID. Load finds
		/// each field by the FieldID string on its item. Zero tags, Single, Friend and null
		/// references are not written, and Load keeps the current value for anything missing.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// A non-empty objID marks a named class field whose item Load will dispatch on. List
			// elements pass an empty objID and get a header without field metadata.
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "657FA9B4B7060A5C", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			if (ID != 0L) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
			if (Name_TagID != 0L) fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
			if (Description_TagID != 0L) fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
			// Each list is an open item, a Count item and one item per element, then an end item
			// with the list's FieldID. Load reads the count first and then that many element
			// items.
			if (ElementCosts != null) {
				fs.Write(new FSItem('O') { Name = "ElementCosts", FieldID = "777FB1095606D4D6", ListType = "List", FieldType = "Class", ClassID = "677FAF7F3706CA71", Hash = ((uint)ElementCosts.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = ElementCosts.Count.ToString() });
				for (int i = 0; i < ElementCosts.Count; i++) {
					if (ElementCosts[i] == null) {
						fs.Write(new FSItem('P') { Name = "ElementCosts[" + i + "]", Value = "null" });
					} else {
						if (ElementCosts[i].ElementCost_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "ElementCosts[" + i + "]", StaticID = ElementCosts[i].ElementCost_ObjectID.ToString() });
						} else if (!fs.ObjSet.Contains(ElementCosts[i].GetHashCode())) {
							fs.ObjSet.Add(ElementCosts[i].GetHashCode());
							ElementCosts[i].Save(fs, "ElementCosts[" + i + "]", "", ((uint)ElementCosts[i].GetHashCode()).ToString());
						} else {
							fs.Write(new FSItem('P') { Name = "ElementCosts[" + i + "]", Hash = ((uint)ElementCosts[i].GetHashCode()).ToString() });
						}
					}
				}
				fs.Write(new FSItem('E') { Name = "ElementCosts", FieldID = "777FB1095606D4D6" });
			}
			if (Abilities != null) {
				fs.Write(new FSItem('O') { Name = "Abilities", FieldID = "557FB1254706D902", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529", Hash = ((uint)Abilities.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Abilities.Count.ToString() });
				for (int i = 0; i < Abilities.Count; i++) {
					if (Abilities[i] == null) {
						fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", Value = "null" });
					} else {
						if (Abilities[i].Ability_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", StaticID = Abilities[i].Ability_ObjectID.ToString() });
						} else if (!fs.ObjSet.Contains(Abilities[i].GetHashCode())) {
							fs.ObjSet.Add(Abilities[i].GetHashCode());
							Abilities[i].Save(fs, "Abilities[" + i + "]", "", ((uint)Abilities[i].GetHashCode()).ToString());
						} else {
							fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", Hash = ((uint)Abilities[i].GetHashCode()).ToString() });
						}
					}
				}
				fs.Write(new FSItem('E') { Name = "Abilities", FieldID = "557FB1254706D902" });
			}
			if (SplashAbilities != null) {
				fs.Write(new FSItem('O') { Name = "SplashAbilities", FieldID = "77C4345ACA081B28", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529", Hash = ((uint)SplashAbilities.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = SplashAbilities.Count.ToString() });
				for (int i = 0; i < SplashAbilities.Count; i++) {
					if (SplashAbilities[i] == null) {
						fs.Write(new FSItem('P') { Name = "SplashAbilities[" + i + "]", Value = "null" });
					} else {
						if (SplashAbilities[i].Ability_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "SplashAbilities[" + i + "]", StaticID = SplashAbilities[i].Ability_ObjectID.ToString() });
						} else if (!fs.ObjSet.Contains(SplashAbilities[i].GetHashCode())) {
							fs.ObjSet.Add(SplashAbilities[i].GetHashCode());
							SplashAbilities[i].Save(fs, "SplashAbilities[" + i + "]", "", ((uint)SplashAbilities[i].GetHashCode()).ToString());
						} else {
							fs.Write(new FSItem('P') { Name = "SplashAbilities[" + i + "]", Hash = ((uint)SplashAbilities[i].GetHashCode()).ToString() });
						}
					}
				}
				fs.Write(new FSItem('E') { Name = "SplashAbilities", FieldID = "77C4345ACA081B28" });
			}
			if (SelfAbilities != null) {
				fs.Write(new FSItem('O') { Name = "SelfAbilities", FieldID = "676CC365A20149B2", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529", Hash = ((uint)SelfAbilities.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = SelfAbilities.Count.ToString() });
				for (int i = 0; i < SelfAbilities.Count; i++) {
					if (SelfAbilities[i] == null) {
						fs.Write(new FSItem('P') { Name = "SelfAbilities[" + i + "]", Value = "null" });
					} else {
						if (SelfAbilities[i].Ability_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "SelfAbilities[" + i + "]", StaticID = SelfAbilities[i].Ability_ObjectID.ToString() });
						} else if (!fs.ObjSet.Contains(SelfAbilities[i].GetHashCode())) {
							fs.ObjSet.Add(SelfAbilities[i].GetHashCode());
							SelfAbilities[i].Save(fs, "SelfAbilities[" + i + "]", "", ((uint)SelfAbilities[i].GetHashCode()).ToString());
						} else {
							fs.Write(new FSItem('P') { Name = "SelfAbilities[" + i + "]", Hash = ((uint)SelfAbilities[i].GetHashCode()).ToString() });
						}
					}
				}
				fs.Write(new FSItem('E') { Name = "SelfAbilities", FieldID = "676CC365A20149B2" });
			}
			if (SpellTarget != eTarget.Single) fs.Write(new FSItem('P') { Name = "SpellTarget", FieldID = "777FB252D806E15A", FieldType = "Enum", ClassID = "6D7FB2207006DF2E", Value = SpellTarget.ToString() });
			// A static Rarity becomes one 'P' item with its static ID. A new one is saved inline
			// using its FieldID as objID, so the nested open item carries the FieldID that Load's
			// switch needs.
			if (Rarity != null) {
				if (Rarity.clRarity_ObjectID != 0) {
					fs.Write(new FSItem('P') { Name = "Rarity", ClassID = "77828969CB76869F", FieldType = "Class", FieldID = "2F6CBCFAC6013DA7", StaticID = Rarity.clRarity_ObjectID.ToString() });
				} else if (!fs.ObjSet.Contains(Rarity.GetHashCode())) {
					fs.ObjSet.Add(Rarity.GetHashCode());
					Rarity.Save(fs, "Rarity", "2F6CBCFAC6013DA7", ((uint)Rarity.GetHashCode()).ToString());
				} else {
					fs.Write(new FSItem('P') { Name = "Rarity", Hash = ((uint)Rarity.GetHashCode()).ToString(), ClassID = "77828969CB76869F", FieldType = "Class", FieldID = "2F6CBCFAC6013DA7" });
				}
			}
			if (TargetSide != eTargetSide.Friend) fs.Write(new FSItem('P') { Name = "TargetSide", FieldID = "27DC42ADCE019831", FieldType = "Enum", ClassID = "0FDC42933601956B", Value = TargetSide.ToString() });
			if (EssenceCost != null) {
				fs.Write(new FSItem('O') { Name = "EssenceCost", FieldID = "26C144ED64020689", ListType = "List", FieldType = "Class", ClassID = "7FB415B11C037556", Hash = ((uint)EssenceCost.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = EssenceCost.Count.ToString() });
				for (int i = 0; i < EssenceCost.Count; i++) {
					if (EssenceCost[i] == null) {
						fs.Write(new FSItem('P') { Name = "EssenceCost[" + i + "]", Value = "null" });
					} else {
						if (EssenceCost[i].EssenceValue_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "EssenceCost[" + i + "]", StaticID = EssenceCost[i].EssenceValue_ObjectID.ToString() });
						} else if (!fs.ObjSet.Contains(EssenceCost[i].GetHashCode())) {
							fs.ObjSet.Add(EssenceCost[i].GetHashCode());
							EssenceCost[i].Save(fs, "EssenceCost[" + i + "]", "", ((uint)EssenceCost[i].GetHashCode()).ToString());
						} else {
							fs.Write(new FSItem('P') { Name = "EssenceCost[" + i + "]", Hash = ((uint)EssenceCost[i].GetHashCode()).ToString() });
						}
					}
				}
				fs.Write(new FSItem('E') { Name = "EssenceCost", FieldID = "26C144ED64020689" });
			}
			if (DeckElements != null) {
				fs.Write(new FSItem('O') { Name = "DeckElements", FieldID = "3712ECB97702EDF8", ListType = "List", FieldType = "Class", ClassID = "5F8A04D334096CF0", Hash = ((uint)DeckElements.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = DeckElements.Count.ToString() });
				for (int i = 0; i < DeckElements.Count; i++) {
					if (DeckElements[i] == null) {
						fs.Write(new FSItem('P') { Name = "DeckElements[" + i + "]", Value = "null" });
					} else {
						if (DeckElements[i].CardCost_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "DeckElements[" + i + "]", StaticID = DeckElements[i].CardCost_ObjectID.ToString() });
						} else if (!fs.ObjSet.Contains(DeckElements[i].GetHashCode())) {
							fs.ObjSet.Add(DeckElements[i].GetHashCode());
							DeckElements[i].Save(fs, "DeckElements[" + i + "]", "", ((uint)DeckElements[i].GetHashCode()).ToString());
						} else {
							fs.Write(new FSItem('P') { Name = "DeckElements[" + i + "]", Hash = ((uint)DeckElements[i].GetHashCode()).ToString() });
						}
					}
				}
				fs.Write(new FSItem('E') { Name = "DeckElements", FieldID = "3712ECB97702EDF8" });
			}
			if (RequiredSpell != null) {
				if (RequiredSpell.SpellType_ObjectID != 0) {
					fs.Write(new FSItem('P') { Name = "RequiredSpell", ClassID = "657FA9B4B7060A5C", FieldType = "Class", FieldID = "1F1AFB8DEF02EDDC", StaticID = RequiredSpell.SpellType_ObjectID.ToString() });
				} else if (!fs.ObjSet.Contains(RequiredSpell.GetHashCode())) {
					fs.ObjSet.Add(RequiredSpell.GetHashCode());
					RequiredSpell.Save(fs, "RequiredSpell", "1F1AFB8DEF02EDDC", ((uint)RequiredSpell.GetHashCode()).ToString());
				} else {
					fs.Write(new FSItem('P') { Name = "RequiredSpell", Hash = ((uint)RequiredSpell.GetHashCode()).ToString(), ClassID = "657FA9B4B7060A5C", FieldType = "Class", FieldID = "1F1AFB8DEF02EDDC" });
				}
			}
			if (SpellClass != null) {
				if (SpellClass.SpellClass_ObjectID != 0) {
					fs.Write(new FSItem('P') { Name = "SpellClass", ClassID = "0E0ADF8A0102C037", FieldType = "Class", FieldID = "071AFC68D102F5D7", StaticID = SpellClass.SpellClass_ObjectID.ToString() });
				} else if (!fs.ObjSet.Contains(SpellClass.GetHashCode())) {
					fs.ObjSet.Add(SpellClass.GetHashCode());
					SpellClass.Save(fs, "SpellClass", "071AFC68D102F5D7", ((uint)SpellClass.GetHashCode()).ToString());
				} else {
					fs.Write(new FSItem('P') { Name = "SpellClass", Hash = ((uint)SpellClass.GetHashCode()).ToString(), ClassID = "0E0ADF8A0102C037", FieldType = "Class", FieldID = "071AFC68D102F5D7" });
				}
			}
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		/// <summary>
		/// Does nothing when the file is missing. Otherwise the whole file is read and passed to
		/// the loader with the optional progress counter.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
				using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
					Load(fs);
		}

		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
					Load(fs);
		}

		/// <summary>
		/// Reads items until an 'E' item, which closes this object, or the end of the file. Each
		/// item is dispatched by FieldID, and an item whose FieldID matches no case is passed over.
		/// In each case, an item whose declared type or class ID does not match makes the loader
		/// skip forward to that field's 'E' item.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile) {
				FSItem item = sr.Read();
				if (item.Mode == 'E') return;
				string _booID = item.FieldID;
				switch (_booID) {
					case "357FA9A67F0609F1":// ID
						{
							FSItem _item = item;
							if (item.FieldType == "Long") {
								// An end item for this field carries no value, so the case stops
								// without assigning.
								if (_item.Mode == 'E' && _item.FieldID == "357FA9A67F0609F1") break;
								this.ID = _item.AsLong();
							} else {
								while (!((_item.Mode == 'E' && _item.FieldID == "357FA9A67F0609F1") || sr.EndFile)) {
									_item = sr.Read();
								}
							}
						}
						break;
					case "6F7FA9A2B20607D9":// Name
						{
							FSItem _item = item;
							if (item.FieldType == "Long") {
								if (_item.Mode == 'E' && _item.FieldID == "6F7FA9A2B20607D9") break;
								this.Name_TagID = _item.AsLong();
							} else {
								while (!((_item.Mode == 'E' && _item.FieldID == "6F7FA9A2B20607D9") || sr.EndFile)) {
									_item = sr.Read();
								}
							}
						}
						break;
					case "17976768E706B668":// Description
						{
							FSItem _item = item;
							if (item.FieldType == "Long") {
								if (_item.Mode == 'E' && _item.FieldID == "17976768E706B668") break;
								this.Description_TagID = _item.AsLong();
							} else {
								while (!((_item.Mode == 'E' && _item.FieldID == "17976768E706B668") || sr.EndFile)) {
									_item = sr.Read();
								}
							}
						}
						break;
					case "777FB1095606D4D6":// ElementCosts
						{
							FSItem _item = item;
							// Accepted only when the list header matches List, Class and
							// ElementCost's class ID. The list is pre-filled with count nulls so
							// that each element can be set by index. An element is resolved first
							// by static ID, then by hash from sr.Objects, and a nested object is
							// created only when the item opens one. For example, Count 3 with a
							// static ID, a nested object and a hash reference to that object
							// yields three entries, the last two the same instance.
							if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "677FAF7F3706CA71") {
								_item = sr.Read();// read Count
								int count;
								// A Count that does not parse leaves count at 0, which produces an
								// empty list.
								int.TryParse(_item.Value, out count);
								ElementCosts = new List<ElementCost>(new ElementCost[count]);
								for (int i = 0; i < count; i++) {
									_item = sr.Read();
									// An early end item stops the loop, leaving the remaining
									// pre-filled slots null.
									if (_item.Mode == 'E' && _item.FieldID == "777FB1095606D4D6") break;
									long static_id = 0;
									uint _hash = 0;
									ElementCost _item_value = null;
									if (!string.IsNullOrEmpty(_item.StaticID) && _item.StaticID != "0") long.TryParse(_item.StaticID, out static_id);
									if ((static_id != 0) && ClassCreator.StaticObjects.ContainsKey(static_id))
										_item_value = (ElementCost)ClassCreator.StaticObjects[static_id];
									else {
										if (!string.IsNullOrEmpty(_item.Hash) && _item.Hash != "0") uint.TryParse(_item.Hash, out _hash);
										if ((_hash != 0) && sr.Exists(_hash))
											_item_value = (ElementCost)sr.Objects[_hash];
										else {
											// A 'P' item with an unknown hash cannot be built, so
											// that slot stays null. Only an opening item carries a
											// body to load.
											if (_item.Mode != 'P') {
												_item_value = new ElementCost();
												// Registered under its hash before loading, so
												// references inside the element's own body that
												// point back to it get this instance.
												if (_hash != 0) sr.Objects[_hash] = _item_value;
												_item_value.Load(sr);
											}
										}
									}
									ElementCosts[i] = _item_value;
								}
							}
							// Consumes whatever is left of the list up to its end item, whether
							// the loop ended normally, ended early or the header did not match.
							while (!((_item.Mode == 'E' && _item.FieldID == "777FB1095606D4D6") || sr.EndFile)) {
								_item = sr.Read();
							}
						}
						break;
					case "557FB1254706D902":// Abilities
						{
							FSItem _item = item;
							// Abilities are loaded with the same rules as ElementCosts, checked
							// against Ability's class ID.
							if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "1580C6FF8F171529") {
								_item = sr.Read();// read Count
								int count;
								int.TryParse(_item.Value, out count);
								Abilities = new List<Ability>(new Ability[count]);
								for (int i = 0; i < count; i++) {
									_item = sr.Read();
									if (_item.Mode == 'E' && _item.FieldID == "557FB1254706D902") break;
									long static_id = 0;
									uint _hash = 0;
									Ability _item_value = null;
									if (!string.IsNullOrEmpty(_item.StaticID) && _item.StaticID != "0") long.TryParse(_item.StaticID, out static_id);
									if ((static_id != 0) && ClassCreator.StaticObjects.ContainsKey(static_id))
										_item_value = (Ability)ClassCreator.StaticObjects[static_id];
									else {
										if (!string.IsNullOrEmpty(_item.Hash) && _item.Hash != "0") uint.TryParse(_item.Hash, out _hash);
										if ((_hash != 0) && sr.Exists(_hash))
											_item_value = (Ability)sr.Objects[_hash];
										else {
											if (_item.Mode != 'P') {
												_item_value = new Ability();
												if (_hash != 0) sr.Objects[_hash] = _item_value;
												_item_value.Load(sr);
											}
										}
									}
									Abilities[i] = _item_value;
								}
							}
							while (!((_item.Mode == 'E' && _item.FieldID == "557FB1254706D902") || sr.EndFile)) {
								_item = sr.Read();
							}
						}
						break;
					case "77C4345ACA081B28":// SplashAbilities
						{
							FSItem _item = item;
							// SplashAbilities are loaded with the same rules and the same Ability
							// class ID.
							if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "1580C6FF8F171529") {
								_item = sr.Read();// read Count
								int count;
								int.TryParse(_item.Value, out count);
								SplashAbilities = new List<Ability>(new Ability[count]);
								for (int i = 0; i < count; i++) {
									_item = sr.Read();
									if (_item.Mode == 'E' && _item.FieldID == "77C4345ACA081B28") break;
									long static_id = 0;
									uint _hash = 0;
									Ability _item_value = null;
									if (!string.IsNullOrEmpty(_item.StaticID) && _item.StaticID != "0") long.TryParse(_item.StaticID, out static_id);
									if ((static_id != 0) && ClassCreator.StaticObjects.ContainsKey(static_id))
										_item_value = (Ability)ClassCreator.StaticObjects[static_id];
									else {
										if (!string.IsNullOrEmpty(_item.Hash) && _item.Hash != "0") uint.TryParse(_item.Hash, out _hash);
										if ((_hash != 0) && sr.Exists(_hash))
											_item_value = (Ability)sr.Objects[_hash];
										else {
											if (_item.Mode != 'P') {
												_item_value = new Ability();
												if (_hash != 0) sr.Objects[_hash] = _item_value;
												_item_value.Load(sr);
											}
										}
									}
									SplashAbilities[i] = _item_value;
								}
							}
							while (!((_item.Mode == 'E' && _item.FieldID == "77C4345ACA081B28") || sr.EndFile)) {
								_item = sr.Read();
							}
						}
						break;
					case "676CC365A20149B2":// SelfAbilities
						{
							FSItem _item = item;
							// SelfAbilities are loaded with the same rules and the same Ability
							// class ID.
							if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "1580C6FF8F171529") {
								_item = sr.Read();// read Count
								int count;
								int.TryParse(_item.Value, out count);
								SelfAbilities = new List<Ability>(new Ability[count]);
								for (int i = 0; i < count; i++) {
									_item = sr.Read();
									if (_item.Mode == 'E' && _item.FieldID == "676CC365A20149B2") break;
									long static_id = 0;
									uint _hash = 0;
									Ability _item_value = null;
									if (!string.IsNullOrEmpty(_item.StaticID) && _item.StaticID != "0") long.TryParse(_item.StaticID, out static_id);
									if ((static_id != 0) && ClassCreator.StaticObjects.ContainsKey(static_id))
										_item_value = (Ability)ClassCreator.StaticObjects[static_id];
									else {
										if (!string.IsNullOrEmpty(_item.Hash) && _item.Hash != "0") uint.TryParse(_item.Hash, out _hash);
										if ((_hash != 0) && sr.Exists(_hash))
											_item_value = (Ability)sr.Objects[_hash];
										else {
											if (_item.Mode != 'P') {
												_item_value = new Ability();
												if (_hash != 0) sr.Objects[_hash] = _item_value;
												_item_value.Load(sr);
											}
										}
									}
									SelfAbilities[i] = _item_value;
								}
							}
							while (!((_item.Mode == 'E' && _item.FieldID == "676CC365A20149B2") || sr.EndFile)) {
								_item = sr.Read();
							}
						}
						break;
					case "777FB252D806E15A":// SpellTarget
						{
							FSItem _item = item;
							// The value is the enum name written by Save. An empty value gives
							// Single, the default that Save omits.
							if (item.FieldType == "Enum" && item.ClassID == "6D7FB2207006DF2E") {
								if (_item.Mode == 'E' && _item.FieldID == "777FB252D806E15A") break;
								eTarget _item_SpellTarget = eTarget.Single;
								if (!string.IsNullOrEmpty(_item.Value))
									Enum.TryParse(_item.Value, out _item_SpellTarget);
								this.SpellTarget = _item_SpellTarget;
							} else {
								while (!((_item.Mode == 'E' && _item.FieldID == "777FB252D806E15A") || sr.EndFile)) {
									_item = sr.Read();
								}
							}
						}
						break;
					case "2F6CBCFAC6013DA7":// Rarity
						{
							FSItem _item = item;
							// Single reference, resolved in the same order as a list element:
							// static registry, then sr.Objects by hash, then a nested load when
							// the item opens an object.
							if (item.FieldType == "Class" && item.ClassID == "77828969CB76869F") {
								if (_item.Mode == 'E' && _item.FieldID == "2F6CBCFAC6013DA7") break;
								long static_id = 0;
								uint _hash = 0;
								clRarity _item_Rarity = null;
								if (!string.IsNullOrEmpty(_item.StaticID) && _item.StaticID != "0") long.TryParse(_item.StaticID, out static_id);
								if ((static_id != 0) && ClassCreator.StaticObjects.ContainsKey(static_id))
									_item_Rarity = (clRarity)ClassCreator.StaticObjects[static_id];
								else {
									if (!string.IsNullOrEmpty(_item.Hash) && _item.Hash != "0") uint.TryParse(_item.Hash, out _hash);
									if ((_hash != 0) && sr.Exists(_hash))
										_item_Rarity = (clRarity)sr.Objects[_hash];
									else {
										if (_item.Mode != 'P') {
											_item_Rarity = new clRarity();
											if (_hash != 0) sr.Objects[_hash] = _item_Rarity;
											_item_Rarity.Load(sr);
										}
									}
								}
								this.Rarity = _item_Rarity;
							} else {
								while (!((_item.Mode == 'E' && _item.FieldID == "2F6CBCFAC6013DA7") || sr.EndFile)) {
									_item = sr.Read();
								}
							}
						}
						break;
					case "27DC42ADCE019831":// TargetSide
						{
							FSItem _item = item;
							// An empty value gives Friend, matching the value Save leaves out.
							if (item.FieldType == "Enum" && item.ClassID == "0FDC42933601956B") {
								if (_item.Mode == 'E' && _item.FieldID == "27DC42ADCE019831") break;
								eTargetSide _item_TargetSide = eTargetSide.Friend;
								if (!string.IsNullOrEmpty(_item.Value))
									Enum.TryParse(_item.Value, out _item_TargetSide);
								this.TargetSide = _item_TargetSide;
							} else {
								while (!((_item.Mode == 'E' && _item.FieldID == "27DC42ADCE019831") || sr.EndFile)) {
									_item = sr.Read();
								}
							}
						}
						break;
					case "26C144ED64020689":// EssenceCost
						{
							FSItem _item = item;
							// EssenceCost is loaded with the list rules, checked against
							// EssenceValue's class ID.
							if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "7FB415B11C037556") {
								_item = sr.Read();// read Count
								int count;
								int.TryParse(_item.Value, out count);
								EssenceCost = new List<EssenceValue>(new EssenceValue[count]);
								for (int i = 0; i < count; i++) {
									_item = sr.Read();
									if (_item.Mode == 'E' && _item.FieldID == "26C144ED64020689") break;
									long static_id = 0;
									uint _hash = 0;
									EssenceValue _item_value = null;
									if (!string.IsNullOrEmpty(_item.StaticID) && _item.StaticID != "0") long.TryParse(_item.StaticID, out static_id);
									if ((static_id != 0) && ClassCreator.StaticObjects.ContainsKey(static_id))
										_item_value = (EssenceValue)ClassCreator.StaticObjects[static_id];
									else {
										if (!string.IsNullOrEmpty(_item.Hash) && _item.Hash != "0") uint.TryParse(_item.Hash, out _hash);
										if ((_hash != 0) && sr.Exists(_hash))
											_item_value = (EssenceValue)sr.Objects[_hash];
										else {
											if (_item.Mode != 'P') {
												_item_value = new EssenceValue();
												if (_hash != 0) sr.Objects[_hash] = _item_value;
												_item_value.Load(sr);
											}
										}
									}
									EssenceCost[i] = _item_value;
								}
							}
							while (!((_item.Mode == 'E' && _item.FieldID == "26C144ED64020689") || sr.EndFile)) {
								_item = sr.Read();
							}
						}
						break;
					case "3712ECB97702EDF8":// DeckElements
						{
							FSItem _item = item;
							// DeckElements is loaded with the list rules, checked against
							// CardCost's class ID.
							if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "5F8A04D334096CF0") {
								_item = sr.Read();// read Count
								int count;
								int.TryParse(_item.Value, out count);
								DeckElements = new List<CardCost>(new CardCost[count]);
								for (int i = 0; i < count; i++) {
									_item = sr.Read();
									if (_item.Mode == 'E' && _item.FieldID == "3712ECB97702EDF8") break;
									long static_id = 0;
									uint _hash = 0;
									CardCost _item_value = null;
									if (!string.IsNullOrEmpty(_item.StaticID) && _item.StaticID != "0") long.TryParse(_item.StaticID, out static_id);
									if ((static_id != 0) && ClassCreator.StaticObjects.ContainsKey(static_id))
										_item_value = (CardCost)ClassCreator.StaticObjects[static_id];
									else {
										if (!string.IsNullOrEmpty(_item.Hash) && _item.Hash != "0") uint.TryParse(_item.Hash, out _hash);
										if ((_hash != 0) && sr.Exists(_hash))
											_item_value = (CardCost)sr.Objects[_hash];
										else {
											if (_item.Mode != 'P') {
												_item_value = new CardCost();
												if (_hash != 0) sr.Objects[_hash] = _item_value;
												_item_value.Load(sr);
											}
										}
									}
									DeckElements[i] = _item_value;
								}
							}
							while (!((_item.Mode == 'E' && _item.FieldID == "3712ECB97702EDF8") || sr.EndFile)) {
								_item = sr.Read();
							}
						}
						break;
					case "1F1AFB8DEF02EDDC":// RequiredSpell
						{
							FSItem _item = item;
							// The prerequisite must carry SpellType's own class ID. A nested spell
							// recurses into this same Load method.
							if (item.FieldType == "Class" && item.ClassID == "657FA9B4B7060A5C") {
								if (_item.Mode == 'E' && _item.FieldID == "1F1AFB8DEF02EDDC") break;
								long static_id = 0;
								uint _hash = 0;
								SpellType _item_RequiredSpell = null;
								if (!string.IsNullOrEmpty(_item.StaticID) && _item.StaticID != "0") long.TryParse(_item.StaticID, out static_id);
								if ((static_id != 0) && ClassCreator.StaticObjects.ContainsKey(static_id))
									_item_RequiredSpell = (SpellType)ClassCreator.StaticObjects[static_id];
								else {
									if (!string.IsNullOrEmpty(_item.Hash) && _item.Hash != "0") uint.TryParse(_item.Hash, out _hash);
									if ((_hash != 0) && sr.Exists(_hash))
										_item_RequiredSpell = (SpellType)sr.Objects[_hash];
									else {
										if (_item.Mode != 'P') {
											_item_RequiredSpell = new SpellType();
											if (_hash != 0) sr.Objects[_hash] = _item_RequiredSpell;
											_item_RequiredSpell.Load(sr);
										}
									}
								}
								this.RequiredSpell = _item_RequiredSpell;
							} else {
								while (!((_item.Mode == 'E' && _item.FieldID == "1F1AFB8DEF02EDDC") || sr.EndFile)) {
									_item = sr.Read();
								}
							}
						}
						break;
					case "071AFC68D102F5D7":// SpellClass
						{
							FSItem _item = item;
							// SpellClass is resolved like Rarity, checked against its own class
							// ID.
							if (item.FieldType == "Class" && item.ClassID == "0E0ADF8A0102C037") {
								if (_item.Mode == 'E' && _item.FieldID == "071AFC68D102F5D7") break;
								long static_id = 0;
								uint _hash = 0;
								SpellClass _item_SpellClass = null;
								if (!string.IsNullOrEmpty(_item.StaticID) && _item.StaticID != "0") long.TryParse(_item.StaticID, out static_id);
								if ((static_id != 0) && ClassCreator.StaticObjects.ContainsKey(static_id))
									_item_SpellClass = (SpellClass)ClassCreator.StaticObjects[static_id];
								else {
									if (!string.IsNullOrEmpty(_item.Hash) && _item.Hash != "0") uint.TryParse(_item.Hash, out _hash);
									if ((_hash != 0) && sr.Exists(_hash))
										_item_SpellClass = (SpellClass)sr.Objects[_hash];
									else {
										if (_item.Mode != 'P') {
											_item_SpellClass = new SpellClass();
											if (_hash != 0) sr.Objects[_hash] = _item_SpellClass;
											_item_SpellClass.Load(sr);
										}
									}
								}
								this.SpellClass = _item_SpellClass;
							} else {
								while (!((_item.Mode == 'E' && _item.FieldID == "071AFC68D102F5D7") || sr.EndFile)) {
									_item = sr.Read();
								}
							}
						}
						break;
				}
			}
		}

		/// <summary>
		/// Parses the text, finds the SpellType object under the root and applies it only when that
		/// object has fields. The finally block frees the parsed tree whether or not applying the
		/// mod throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					ReadItem item = sr.RootObject.ReadObject("SpellType");
					try {
						if (item != null && (item.Fields != null) && item.Fields.Count > 0) {
							LoadMod(item);
						}
					} catch (Exception ex) {
						throw ex;
					} finally {
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Applies a mod on top of the current state rather than replacing it. ID and the two tags
		/// change only when their keys are present. List entries are matched by StaticObjectID
		/// against the current elements: a match is updated recursively, and a new ID creates and
		/// appends an element. Entries without a nonzero StaticObjectID are ignored. Enums change
		/// only when present, and references are either relinked by ValueID or updated in place.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			long _linkID = 0;
			ReadItem linkItem = null;
			ReadItem _subItem = null;
			string _value;
			if (sr.Exists("ID")) ID = sr.ReadInt64("ID");
			if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");
			if (sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");
			_subItem = sr.ReadObject("ElementCosts");
			if (_subItem != null) {
				foreach (KeyValuePair<string, ReadItem> _val_ElementCosts in _subItem.Fields) {
					long _link_id = 0;
					if (_val_ElementCosts.Value.Exists("StaticObjectID")) _link_id = _val_ElementCosts.Value.ReadInt64("StaticObjectID");
					if (_link_id != 0) {
						// element item
						ElementCost tmpElementCost = null;
						// The match compares each current element's Static_ObjectID with the mod's
						// StaticObjectID, and the first match wins.
						foreach (ElementCost cost in ElementCosts) {
							if (cost.Static_ObjectID == _link_id) {
								tmpElementCost = cost;
								break;
							}
						}
						if (tmpElementCost != null) {
							tmpElementCost.LoadMod(_val_ElementCosts.Value); // try load child
						} else {
							// The mod item must also report an ElementCosts key before a new
							// element is created.
							if (sr.Exists("ElementCosts")) {
								// Create New sub element_item
								tmpElementCost = new ElementCost();
								tmpElementCost.LoadMod(_val_ElementCosts.Value);
								ElementCosts.Add(tmpElementCost);
								// The new element takes the mod's ID as its static ID and is
								// registered in both StaticObjects and AllStaticObjects, replacing
								// any earlier object under that ID. For example, a mod entry with
								// StaticObjectID 42 that matches no current cost appends a new
								// ElementCost, and later lookups of 42 find it.
								if (_val_ElementCosts.Value.Exists("StaticObjectID")) {
									tmpElementCost.ElementCost_ObjectID = _val_ElementCosts.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[tmpElementCost.ElementCost_ObjectID] = tmpElementCost;
									ClassCreator.AllStaticObjects[tmpElementCost.ElementCost_ObjectID] = tmpElementCost;
								}
							}
						}
					}
				}
			}
			_subItem = sr.ReadObject("Abilities");
			if (_subItem != null) {
				foreach (KeyValuePair<string, ReadItem> _val_Abilities in _subItem.Fields) {
					long _link_id = 0;
					if (_val_Abilities.Value.Exists("StaticObjectID")) _link_id = _val_Abilities.Value.ReadInt64("StaticObjectID");
					if (_link_id != 0) {
						// element item
						Ability tmpAbility = null;
						// Ability entries are matched and created with the same rules as
						// ElementCosts, and new ones are registered in both registries.
						foreach (Ability cost in Abilities) {
							if (cost.Static_ObjectID == _link_id) {
								tmpAbility = cost;
								break;
							}
						}
						if (tmpAbility != null) {
							tmpAbility.LoadMod(_val_Abilities.Value); // try load child
						} else {
							if (sr.Exists("Abilities")) {
								// Create New sub element_item
								tmpAbility = new Ability();
								tmpAbility.LoadMod(_val_Abilities.Value);
								Abilities.Add(tmpAbility);
								if (_val_Abilities.Value.Exists("StaticObjectID")) {
									tmpAbility.Ability_ObjectID = _val_Abilities.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[tmpAbility.Ability_ObjectID] = tmpAbility;
									ClassCreator.AllStaticObjects[tmpAbility.Ability_ObjectID] = tmpAbility;
								}
							}
						}
					}
				}
			}
			_subItem = sr.ReadObject("SplashAbilities");
			if (_subItem != null) {
				foreach (KeyValuePair<string, ReadItem> _val_SplashAbilities in _subItem.Fields) {
					long _link_id = 0;
					if (_val_SplashAbilities.Value.Exists("StaticObjectID")) _link_id = _val_SplashAbilities.Value.ReadInt64("StaticObjectID");
					if (_link_id != 0) {
						// element item
						Ability tmpAbility = null;
						foreach (Ability cost in SplashAbilities) {
							if (cost.Static_ObjectID == _link_id) {
								tmpAbility = cost;
								break;
							}
						}
						if (tmpAbility != null) {
							tmpAbility.LoadMod(_val_SplashAbilities.Value); // try load child
						} else {
							if (sr.Exists("SplashAbilities")) {
								// Create New sub element_item
								tmpAbility = new Ability();
								tmpAbility.LoadMod(_val_SplashAbilities.Value);
								SplashAbilities.Add(tmpAbility);
								if (_val_SplashAbilities.Value.Exists("StaticObjectID")) {
									tmpAbility.Ability_ObjectID = _val_SplashAbilities.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[tmpAbility.Ability_ObjectID] = tmpAbility;
									ClassCreator.AllStaticObjects[tmpAbility.Ability_ObjectID] = tmpAbility;
								}
							}
						}
					}
				}
			}
			_subItem = sr.ReadObject("SelfAbilities");
			if (_subItem != null) {
				foreach (KeyValuePair<string, ReadItem> _val_SelfAbilities in _subItem.Fields) {
					long _link_id = 0;
					if (_val_SelfAbilities.Value.Exists("StaticObjectID")) _link_id = _val_SelfAbilities.Value.ReadInt64("StaticObjectID");
					if (_link_id != 0) {
						// element item
						Ability tmpAbility = null;
						foreach (Ability cost in SelfAbilities) {
							if (cost.Static_ObjectID == _link_id) {
								tmpAbility = cost;
								break;
							}
						}
						if (tmpAbility != null) {
							tmpAbility.LoadMod(_val_SelfAbilities.Value); // try load child
						} else {
							if (sr.Exists("SelfAbilities")) {
								// Create New sub element_item
								tmpAbility = new Ability();
								tmpAbility.LoadMod(_val_SelfAbilities.Value);
								SelfAbilities.Add(tmpAbility);
								if (_val_SelfAbilities.Value.Exists("StaticObjectID")) {
									tmpAbility.Ability_ObjectID = _val_SelfAbilities.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[tmpAbility.Ability_ObjectID] = tmpAbility;
									ClassCreator.AllStaticObjects[tmpAbility.Ability_ObjectID] = tmpAbility;
								}
							}
						}
					}
				}
			}
			// An empty value gives Single. A missing key leaves the current target untouched.
			if (sr.Exists("SpellTarget")) {
				eTarget _item_SpellTarget = eTarget.Single;
				_value = sr.ReadString("SpellTarget");
				if (!string.IsNullOrEmpty(_value))
					Enum.TryParse(_value, out _item_SpellTarget);
				SpellTarget = _item_SpellTarget;
			}
			if (sr.Exists("Rarity")) {
				linkItem = sr.ReadObject("Rarity");
				if (linkItem != null) {
					// A nonzero ValueID relinks Rarity to the object stored under that ID in
					// AllStaticObjects. An unknown or zero ID leaves the current Rarity as it was.
					if (linkItem.Exists("ValueID")) {
						// link static object
						_linkID = linkItem.ReadInt64("ValueID");
						if (_linkID != 0) {
							if (ClassCreator.AllStaticObjects.ContainsKey(_linkID))
								Rarity = (clRarity)ClassCreator.AllStaticObjects[_linkID];
						}
					} else {
						// Without a ValueID, the current Rarity is updated in place from its own
						// mod item. A null Rarity stays null.
						if (Rarity != null) Rarity.LoadMod(linkItem);
					}
				}
			}
			// An empty value gives Friend. A missing key leaves the current side untouched.
			if (sr.Exists("TargetSide")) {
				eTargetSide _item_TargetSide = eTargetSide.Friend;
				_value = sr.ReadString("TargetSide");
				if (!string.IsNullOrEmpty(_value))
					Enum.TryParse(_value, out _item_TargetSide);
				TargetSide = _item_TargetSide;
			}
			_subItem = sr.ReadObject("EssenceCost");
			if (_subItem != null) {
				foreach (KeyValuePair<string, ReadItem> _val_EssenceCost in _subItem.Fields) {
					long _link_id = 0;
					if (_val_EssenceCost.Value.Exists("StaticObjectID")) _link_id = _val_EssenceCost.Value.ReadInt64("StaticObjectID");
					if (_link_id != 0) {
						// element item
						EssenceValue tmpEssenceValue = null;
						// EssenceCost entries are matched and created with the same rules as the
						// other lists.
						foreach (EssenceValue cost in EssenceCost) {
							if (cost.Static_ObjectID == _link_id) {
								tmpEssenceValue = cost;
								break;
							}
						}
						if (tmpEssenceValue != null) {
							tmpEssenceValue.LoadMod(_val_EssenceCost.Value); // try load child
						} else {
							if (sr.Exists("EssenceCost")) {
								// Create New sub element_item
								tmpEssenceValue = new EssenceValue();
								tmpEssenceValue.LoadMod(_val_EssenceCost.Value);
								EssenceCost.Add(tmpEssenceValue);
								if (_val_EssenceCost.Value.Exists("StaticObjectID")) {
									tmpEssenceValue.EssenceValue_ObjectID = _val_EssenceCost.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[tmpEssenceValue.EssenceValue_ObjectID] = tmpEssenceValue;
									ClassCreator.AllStaticObjects[tmpEssenceValue.EssenceValue_ObjectID] = tmpEssenceValue;
								}
							}
						}
					}
				}
			}
			_subItem = sr.ReadObject("DeckElements");
			if (_subItem != null) {
				foreach (KeyValuePair<string, ReadItem> _val_DeckElements in _subItem.Fields) {
					long _link_id = 0;
					if (_val_DeckElements.Value.Exists("StaticObjectID")) _link_id = _val_DeckElements.Value.ReadInt64("StaticObjectID");
					if (_link_id != 0) {
						// element item
						CardCost tmpCardCost = null;
						// DeckElements entries are matched and created with the same rules as the
						// other lists.
						foreach (CardCost cost in DeckElements) {
							if (cost.Static_ObjectID == _link_id) {
								tmpCardCost = cost;
								break;
							}
						}
						if (tmpCardCost != null) {
							tmpCardCost.LoadMod(_val_DeckElements.Value); // try load child
						} else {
							if (sr.Exists("DeckElements")) {
								// Create New sub element_item
								tmpCardCost = new CardCost();
								tmpCardCost.LoadMod(_val_DeckElements.Value);
								DeckElements.Add(tmpCardCost);
								if (_val_DeckElements.Value.Exists("StaticObjectID")) {
									tmpCardCost.CardCost_ObjectID = _val_DeckElements.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[tmpCardCost.CardCost_ObjectID] = tmpCardCost;
									ClassCreator.AllStaticObjects[tmpCardCost.CardCost_ObjectID] = tmpCardCost;
								}
							}
						}
					}
				}
			}
			if (sr.Exists("RequiredSpell")) {
				linkItem = sr.ReadObject("RequiredSpell");
				if (linkItem != null) {
					// A nonzero ValueID relinks the prerequisite to a registered static spell. An
					// unknown or zero ID keeps the current one.
					if (linkItem.Exists("ValueID")) {
						// link static object
						_linkID = linkItem.ReadInt64("ValueID");
						if (_linkID != 0) {
							if (ClassCreator.AllStaticObjects.ContainsKey(_linkID))
								RequiredSpell = (SpellType)ClassCreator.AllStaticObjects[_linkID];
						}
					} else {
						// Without a ValueID, the current RequiredSpell is updated in place from
						// its own mod item. A null RequiredSpell stays null.
						if (RequiredSpell != null) RequiredSpell.LoadMod(linkItem);
					}
				}
			}
			if (sr.Exists("SpellClass")) {
				linkItem = sr.ReadObject("SpellClass");
				if (linkItem != null) {
					if (linkItem.Exists("ValueID")) {
						// link static object
						_linkID = linkItem.ReadInt64("ValueID");
						if (_linkID != 0) {
							if (ClassCreator.AllStaticObjects.ContainsKey(_linkID))
								this.SpellClass = (SpellClass)ClassCreator.AllStaticObjects[_linkID];
						}
					} else {
						// The existing SpellClass object is modified in place, so every spell
						// holding the same instance sees the change.
						if (this.SpellClass != null) this.SpellClass.LoadMod(linkItem);
					}
				}
			}
		}

		/// <summary>
		/// Same parsing and cleanup as LoadMod(string), but it calls the narrower InitMod.
		/// </summary>
		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					ReadItem item = sr.RootObject.ReadObject("SpellType");
					try {
						if (item != null && (item.Fields != null) && item.Fields.Count > 0) {
							InitMod(item);
						}
					} catch (Exception ex) {
						throw ex;
					} finally {
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// A narrower pass than LoadMod: scalars and enums are not touched, list entries whose
		/// StaticObjectID matches an existing element are passed to that element's InitMod, and
		/// unmatched entries are ignored, so nothing is created or registered. References are
		/// relinked only through a nonzero, registered ValueID, and there is no in-place update.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if(sr == null) return;
			long _linkID = 0; 
			ReadItem linkItem = null;
			ReadItem _subItem = null;
			_subItem = sr.ReadObject("ElementCosts");
			if (_subItem != null) {
				foreach (KeyValuePair<string, ReadItem> _val_ElementCosts in _subItem.Fields) {
					long _link_id = 0;
					if (_val_ElementCosts.Value.Exists("StaticObjectID")) _link_id = _val_ElementCosts.Value.ReadInt64("StaticObjectID");
					if (_link_id != 0) {
						// element item
						ElementCost tmpElementCost = null;
						foreach (ElementCost cost in ElementCosts) {
							if (cost.Static_ObjectID == _link_id) {
								tmpElementCost = cost;
								break;
							}
						}
						if (tmpElementCost != null) {
							tmpElementCost.InitMod(_val_ElementCosts.Value); // try load child
						}
					}
				}
			}
			_subItem = sr.ReadObject("Abilities");
			if (_subItem != null) {
				foreach (KeyValuePair<string, ReadItem> _val_Abilities in _subItem.Fields) {
					long _link_id = 0;
					if (_val_Abilities.Value.Exists("StaticObjectID")) _link_id = _val_Abilities.Value.ReadInt64("StaticObjectID");
					if (_link_id != 0) {
						// element item
						Ability tmpAbility = null;
						foreach (Ability cost in Abilities) {
							if (cost.Static_ObjectID == _link_id) {
								tmpAbility = cost;
								break;
							}
						}
						if (tmpAbility != null) {
							tmpAbility.InitMod(_val_Abilities.Value); // try load child
						}
					}
				}
			}
			_subItem = sr.ReadObject("SplashAbilities");
			if (_subItem != null) {
				foreach (KeyValuePair<string, ReadItem> _val_SplashAbilities in _subItem.Fields) {
					long _link_id = 0;
					if (_val_SplashAbilities.Value.Exists("StaticObjectID")) _link_id = _val_SplashAbilities.Value.ReadInt64("StaticObjectID");
					if (_link_id != 0) {
						// element item
						Ability tmpAbility = null;
						foreach (Ability cost in SplashAbilities) {
							if (cost.Static_ObjectID == _link_id) {
								tmpAbility = cost;
								break;
							}
						}
						if (tmpAbility != null) {
							tmpAbility.InitMod(_val_SplashAbilities.Value); // try load child
						}
					}
				}
			}
			_subItem = sr.ReadObject("SelfAbilities");
			if (_subItem != null) {
				foreach (KeyValuePair<string, ReadItem> _val_SelfAbilities in _subItem.Fields) {
					long _link_id = 0;
					if (_val_SelfAbilities.Value.Exists("StaticObjectID")) _link_id = _val_SelfAbilities.Value.ReadInt64("StaticObjectID");
					if (_link_id != 0) {
						// element item
						Ability tmpAbility = null;
						foreach (Ability cost in SelfAbilities) {
							if (cost.Static_ObjectID == _link_id) {
								tmpAbility = cost;
								break;
							}
						}
						if (tmpAbility != null) {
							tmpAbility.InitMod(_val_SelfAbilities.Value); // try load child
						}
					}
				}
			}
			// Rarity is relinked only when ValueID names an object in AllStaticObjects. A mod item
			// without ValueID changes nothing here.
			if (sr.Exists("Rarity")) {
				linkItem = sr.ReadObject("Rarity");
				if (linkItem != null) {
					if (linkItem.Exists("ValueID")) {
						// link static object
						_linkID = linkItem.ReadInt64("ValueID");
						if (_linkID != 0) {
							if (ClassCreator.AllStaticObjects.ContainsKey(_linkID))
								Rarity = (clRarity)ClassCreator.AllStaticObjects[_linkID];
						}
					}
				}
			}
			_subItem = sr.ReadObject("EssenceCost");
			if (_subItem != null) {
				foreach (KeyValuePair<string, ReadItem> _val_EssenceCost in _subItem.Fields) {
					long _link_id = 0;
					if (_val_EssenceCost.Value.Exists("StaticObjectID")) _link_id = _val_EssenceCost.Value.ReadInt64("StaticObjectID");
					if (_link_id != 0) {
						// element item
						EssenceValue tmpEssenceValue = null;
						foreach (EssenceValue cost in EssenceCost) {
							if (cost.Static_ObjectID == _link_id) {
								tmpEssenceValue = cost;
								break;
							}
						}
						if (tmpEssenceValue != null) {
							tmpEssenceValue.InitMod(_val_EssenceCost.Value); // try load child
						}
					}
				}
			}
			_subItem = sr.ReadObject("DeckElements");
			if (_subItem != null) {
				foreach (KeyValuePair<string, ReadItem> _val_DeckElements in _subItem.Fields) {
					long _link_id = 0;
					if (_val_DeckElements.Value.Exists("StaticObjectID")) _link_id = _val_DeckElements.Value.ReadInt64("StaticObjectID");
					if (_link_id != 0) {
						// element item
						CardCost tmpCardCost = null;
						foreach (CardCost cost in DeckElements) {
							if (cost.Static_ObjectID == _link_id) {
								tmpCardCost = cost;
								break;
							}
						}
						if (tmpCardCost != null) {
							tmpCardCost.InitMod(_val_DeckElements.Value); // try load child
						}
					}
				}
			}
			// The prerequisite is relinked only through ValueID, under the same rule as Rarity.
			if (sr.Exists("RequiredSpell")) {
				linkItem = sr.ReadObject("RequiredSpell");
				if (linkItem != null) {
					if (linkItem.Exists("ValueID")) {
						// link static object
						_linkID = linkItem.ReadInt64("ValueID");
						if (_linkID != 0) {
							if (ClassCreator.AllStaticObjects.ContainsKey(_linkID))
								RequiredSpell = (SpellType)ClassCreator.AllStaticObjects[_linkID];
						}
					}
				}
			}
			if (sr.Exists("SpellClass")) {
				linkItem = sr.ReadObject("SpellClass");
				if (linkItem != null) {
					if (linkItem.Exists("ValueID")) {
						// link static object
						_linkID = linkItem.ReadInt64("ValueID");
						if (_linkID != 0) {
							if (ClassCreator.AllStaticObjects.ContainsKey(_linkID))
								this.SpellClass = (SpellClass)ClassCreator.AllStaticObjects[_linkID];
						}
					}
				}
			}
		}

		/// <summary>
		/// An empty tag falls back to "SpellType", the tag that Deserialize and LoadMod look for by
		/// default. A new writer per call starts with an empty object set.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "SpellType";
			using (GStringWriter sw = new GStringWriter()) {
				this.Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Writes this object under tag_name. ID and both tags are written even when zero, lists
		/// become sub-objects with a Count and per-index keys, and Single, Friend and null
		/// references are omitted. A null list element writes no key, so Deserialize leaves that
		/// index null.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "SpellType";
			if (sw == null) sw = new GStringWriter();
			
			sw.WriteObject(tag_name);
			// Deserialize compares this number with the stored ClassID before filling a new
			// object, so both places must keep the same value.
			sw.WriteField("ClassID", 7313750913502808668L);
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			if (ElementCosts != null) {
				sw.WriteObject("ElementCosts");
				sw.WriteField("Count", ElementCosts.Count);
				for (int i = 0; i < ElementCosts.Count; i++) {
					if (ElementCosts[i] == null) {
					} else {
						// A static element is written as its ObjectID only. Deserialize looks that
						// ID up in StaticObjects.
						if (ElementCosts[i].ElementCost_ObjectID != 0) {
							sw.WriteField("ElementCosts[" + i + "].ObjectID", ElementCosts[i].ElementCost_ObjectID);
						} else {
							// The hash key is always written. The full object follows under the
							// index key only the first time this hash appears in sw.ObjSet, and
							// later entries resolve through the reader's object map.
							sw.WriteField("ElementCosts[" + i + "].Hash", ElementCosts[i].GetHashCode());
							if (!sw.ObjSet.Contains(ElementCosts[i].GetHashCode())) {
								ElementCosts[i].Serialize(sw, "ElementCosts[" + i + "]");
								sw.ObjSet.Add(ElementCosts[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("ElementCosts");
			}
			if (Abilities != null) {
				sw.WriteObject("Abilities");
				sw.WriteField("Count", Abilities.Count);
				for (int i = 0; i < Abilities.Count; i++) {
					if (Abilities[i] == null) {
					} else {
						if (Abilities[i].Ability_ObjectID != 0) {
							sw.WriteField("Abilities[" + i + "].ObjectID", Abilities[i].Ability_ObjectID);
						} else {
							sw.WriteField("Abilities[" + i + "].Hash", Abilities[i].GetHashCode());
							if (!sw.ObjSet.Contains(Abilities[i].GetHashCode())) {
								Abilities[i].Serialize(sw, "Abilities[" + i + "]");
								sw.ObjSet.Add(Abilities[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Abilities");
			}
			if (SplashAbilities != null) {
				sw.WriteObject("SplashAbilities");
				sw.WriteField("Count", SplashAbilities.Count);
				for (int i = 0; i < SplashAbilities.Count; i++) {
					if (SplashAbilities[i] == null) {
					} else {
						if (SplashAbilities[i].Ability_ObjectID != 0) {
							sw.WriteField("SplashAbilities[" + i + "].ObjectID", SplashAbilities[i].Ability_ObjectID);
						} else {
							sw.WriteField("SplashAbilities[" + i + "].Hash", SplashAbilities[i].GetHashCode());
							if (!sw.ObjSet.Contains(SplashAbilities[i].GetHashCode())) {
								SplashAbilities[i].Serialize(sw, "SplashAbilities[" + i + "]");
								sw.ObjSet.Add(SplashAbilities[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("SplashAbilities");
			}
			if (SelfAbilities != null) {
				sw.WriteObject("SelfAbilities");
				sw.WriteField("Count", SelfAbilities.Count);
				for (int i = 0; i < SelfAbilities.Count; i++) {
					if (SelfAbilities[i] == null) {
					} else {
						if (SelfAbilities[i].Ability_ObjectID != 0) {
							sw.WriteField("SelfAbilities[" + i + "].ObjectID", SelfAbilities[i].Ability_ObjectID);
						} else {
							sw.WriteField("SelfAbilities[" + i + "].Hash", SelfAbilities[i].GetHashCode());
							if (!sw.ObjSet.Contains(SelfAbilities[i].GetHashCode())) {
								SelfAbilities[i].Serialize(sw, "SelfAbilities[" + i + "]");
								sw.ObjSet.Add(SelfAbilities[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("SelfAbilities");
			}
			// Enums are written by name and read back with Enum.TryParse.
			if (SpellTarget != eTarget.Single) sw.WriteField("SpellTarget", SpellTarget.ToString());
			if (Rarity != null) {
				// Same static, hash and inline choice as a list element, under the keys
				// "Rarity.ObjectID", "Rarity.Hash" and "Rarity".
				if (Rarity.clRarity_ObjectID != 0) {
					sw.WriteField("Rarity.ObjectID", Rarity.clRarity_ObjectID);
				} else {
					sw.WriteField("Rarity.Hash", Rarity.GetHashCode());
					if (!sw.ObjSet.Contains(Rarity.GetHashCode())) {
						Rarity.Serialize(sw, "Rarity");
						sw.ObjSet.Add(Rarity.GetHashCode());
					}
				}
			}
			if (TargetSide != eTargetSide.Friend) sw.WriteField("TargetSide", TargetSide.ToString());
			if (EssenceCost != null) {
				sw.WriteObject("EssenceCost");
				sw.WriteField("Count", EssenceCost.Count);
				for (int i = 0; i < EssenceCost.Count; i++) {
					if (EssenceCost[i] == null) {
					} else {
						if (EssenceCost[i].EssenceValue_ObjectID != 0) {
							sw.WriteField("EssenceCost[" + i + "].ObjectID", EssenceCost[i].EssenceValue_ObjectID);
						} else {
							sw.WriteField("EssenceCost[" + i + "].Hash", EssenceCost[i].GetHashCode());
							if (!sw.ObjSet.Contains(EssenceCost[i].GetHashCode())) {
								EssenceCost[i].Serialize(sw, "EssenceCost[" + i + "]");
								sw.ObjSet.Add(EssenceCost[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("EssenceCost");
			}
			if (DeckElements != null) {
				sw.WriteObject("DeckElements");
				sw.WriteField("Count", DeckElements.Count);
				for (int i = 0; i < DeckElements.Count; i++) {
					if (DeckElements[i] == null) {
					} else {
						if (DeckElements[i].CardCost_ObjectID != 0) {
							sw.WriteField("DeckElements[" + i + "].ObjectID", DeckElements[i].CardCost_ObjectID);
						} else {
							sw.WriteField("DeckElements[" + i + "].Hash", DeckElements[i].GetHashCode());
							if (!sw.ObjSet.Contains(DeckElements[i].GetHashCode())) {
								DeckElements[i].Serialize(sw, "DeckElements[" + i + "]");
								sw.ObjSet.Add(DeckElements[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("DeckElements");
			}
			// A non-static prerequisite is serialized inline under the "RequiredSpell" tag,
			// recursing into this same method.
			if (RequiredSpell != null) {
				if (RequiredSpell.SpellType_ObjectID != 0) {
					sw.WriteField("RequiredSpell.ObjectID", RequiredSpell.SpellType_ObjectID);
				} else {
					sw.WriteField("RequiredSpell.Hash", RequiredSpell.GetHashCode());
					if (!sw.ObjSet.Contains(RequiredSpell.GetHashCode())) {
						RequiredSpell.Serialize(sw, "RequiredSpell");
						sw.ObjSet.Add(RequiredSpell.GetHashCode());
					}
				}
			}
			if (SpellClass != null) {
				if (SpellClass.SpellClass_ObjectID != 0) {
					sw.WriteField("SpellClass.ObjectID", SpellClass.SpellClass_ObjectID);
				} else {
					sw.WriteField("SpellClass.Hash", SpellClass.GetHashCode());
					if (!sw.ObjSet.Contains(SpellClass.GetHashCode())) {
						SpellClass.Serialize(sw, "SpellClass");
						sw.ObjSet.Add(SpellClass.GetHashCode());
					}
				}
			}
			
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when the text has no root or the tag has no fields. When the object exists
		/// but its ClassID differs, a new SpellType is still returned, with only its constructor
		/// values. isStatic is passed on to control static registration.
		/// </summary>
		public static SpellType Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "SpellType";
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					ReadItem item = sr.RootObject.ReadObject(tag_name);
					try {
						if (item != null && (item.Fields != null) && item.Fields.Count > 0) {
							SpellType obj = new SpellType();
							if(item.ReadInt64("ClassID") == 7313750913502808668L)
							obj.Deserialize(item, isStatic);
							return obj;
						}
					} catch (Exception ex) {
						throw ex;
					} finally {
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Resets every list to empty and every reference to null before reading, so keys missing
		/// from the text leave those fields empty or null. With isStatic, a nonzero StaticObjectID
		/// is stored and registered in AllStaticObjects only if the ID is not registered yet, so
		/// the first object loaded under an ID keeps it. isStatic is also passed to nested objects.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			ElementCosts = new List<ElementCost>();
			Abilities = new List<Ability>();
			SplashAbilities = new List<Ability>();
			SelfAbilities = new List<Ability>();
			Rarity = null;
			EssenceCost = new List<EssenceValue>();
			DeckElements = new List<CardCost>();
			RequiredSpell = null;
			SpellClass = null;
			if (sr != null) {
				int _hash = 0;
				long id = 0;
				ReadItem linkItem = null;
				ReadItem _subItem = null;
				int _subCount;
				string _value;
				if (sr.Exists("StaticObjectID") && isStatic) {
					SpellType_ObjectID = sr.ReadInt64("StaticObjectID");
					if ((SpellType_ObjectID != 0) && !ClassCreator.AllStaticObjects.ContainsKey(SpellType_ObjectID))
						ClassCreator.AllStaticObjects[SpellType_ObjectID] = this;
				}
				ID = sr.ReadInt64("ID");
				Name_TagID = sr.ReadInt64("Name");
				Description_TagID = sr.ReadInt64("Description");
				_subItem = sr.ReadObject("ElementCosts");
				if (_subItem != null) {
					_subCount = _subItem.ReadInt32("Count");
					// The list is pre-filled with Count nulls. An index with an ObjectID key takes
					// the static object or stays null and goes to the next index. An index with a
					// hash or inline object reuses the instance already read under that hash, or
					// builds and reads a new one. An index with neither key stays null, as a null
					// element writes nothing.
					ElementCosts = new List<ElementCost>(new ElementCost[_subCount]);
					for (int i = 0; i < _subCount; i++) {
						if (_subItem.Exists("ElementCosts[" + i + "].ObjectID")) {
							id = _subItem.ReadInt64("ElementCosts[" + i + "].ObjectID");
							if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id)) {
								ElementCosts[i] = (ElementCost)ClassCreator.StaticObjects[id];
							}
							continue;
						}
						if (_subItem.Exists("ElementCosts[" + i + "]") || _subItem.Exists("ElementCosts[" + i + "].Hash")) {
							_hash = _subItem.ReadInt32("ElementCosts[" + i + "].Hash");
							if ((_hash != 0) && _subItem.StringReader.Exists(_hash)) {
								ElementCosts[i] = (ElementCost)_subItem.StringReader.Objects[_hash];
							} else {
								ElementCosts[i] = new ElementCost();
								linkItem = _subItem.ReadObject("ElementCosts[" + i + "]");
								ElementCosts[i].Deserialize(linkItem, isStatic);
								// The new element is stored under its hash after it is read, so
								// later entries with the same hash share this instance.
								if (_hash != 0) _subItem.StringReader.Objects[_hash] = ElementCosts[i];
							}
						}
					}
				}
				_subItem = sr.ReadObject("Abilities");
				if (_subItem != null) {
					_subCount = _subItem.ReadInt32("Count");
					Abilities = new List<Ability>(new Ability[_subCount]);
					for (int i = 0; i < _subCount; i++) {
						if (_subItem.Exists("Abilities[" + i + "].ObjectID")) {
							id = _subItem.ReadInt64("Abilities[" + i + "].ObjectID");
							if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id)) {
								Abilities[i] = (Ability)ClassCreator.StaticObjects[id];
							}
							continue;
						}
						if (_subItem.Exists("Abilities[" + i + "]") || _subItem.Exists("Abilities[" + i + "].Hash")) {
							_hash = _subItem.ReadInt32("Abilities[" + i + "].Hash");
							if ((_hash != 0) && _subItem.StringReader.Exists(_hash)) {
								Abilities[i] = (Ability)_subItem.StringReader.Objects[_hash];
							} else {
								Abilities[i] = new Ability();
								linkItem = _subItem.ReadObject("Abilities[" + i + "]");
								Abilities[i].Deserialize(linkItem, isStatic);
								if (_hash != 0) _subItem.StringReader.Objects[_hash] = Abilities[i];
							}
						}
					}
				}
				_subItem = sr.ReadObject("SplashAbilities");
				if (_subItem != null) {
					_subCount = _subItem.ReadInt32("Count");
					SplashAbilities = new List<Ability>(new Ability[_subCount]);
					for (int i = 0; i < _subCount; i++) {
						if (_subItem.Exists("SplashAbilities[" + i + "].ObjectID")) {
							id = _subItem.ReadInt64("SplashAbilities[" + i + "].ObjectID");
							if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id)) {
								SplashAbilities[i] = (Ability)ClassCreator.StaticObjects[id];
							}
							continue;
						}
						if (_subItem.Exists("SplashAbilities[" + i + "]") || _subItem.Exists("SplashAbilities[" + i + "].Hash")) {
							_hash = _subItem.ReadInt32("SplashAbilities[" + i + "].Hash");
							if ((_hash != 0) && _subItem.StringReader.Exists(_hash)) {
								SplashAbilities[i] = (Ability)_subItem.StringReader.Objects[_hash];
							} else {
								SplashAbilities[i] = new Ability();
								linkItem = _subItem.ReadObject("SplashAbilities[" + i + "]");
								SplashAbilities[i].Deserialize(linkItem, isStatic);
								if (_hash != 0) _subItem.StringReader.Objects[_hash] = SplashAbilities[i];
							}
						}
					}
				}
				_subItem = sr.ReadObject("SelfAbilities");
				if (_subItem != null) {
					_subCount = _subItem.ReadInt32("Count");
					SelfAbilities = new List<Ability>(new Ability[_subCount]);
					for (int i = 0; i < _subCount; i++) {
						if (_subItem.Exists("SelfAbilities[" + i + "].ObjectID")) {
							id = _subItem.ReadInt64("SelfAbilities[" + i + "].ObjectID");
							if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id)) {
								SelfAbilities[i] = (Ability)ClassCreator.StaticObjects[id];
							}
							continue;
						}
						if (_subItem.Exists("SelfAbilities[" + i + "]") || _subItem.Exists("SelfAbilities[" + i + "].Hash")) {
							_hash = _subItem.ReadInt32("SelfAbilities[" + i + "].Hash");
							if ((_hash != 0) && _subItem.StringReader.Exists(_hash)) {
								SelfAbilities[i] = (Ability)_subItem.StringReader.Objects[_hash];
							} else {
								SelfAbilities[i] = new Ability();
								linkItem = _subItem.ReadObject("SelfAbilities[" + i + "]");
								SelfAbilities[i].Deserialize(linkItem, isStatic);
								if (_hash != 0) _subItem.StringReader.Objects[_hash] = SelfAbilities[i];
							}
						}
					}
				}
				// An empty value gives Single, the value Serialize omits.
				eTarget _SpellTarget = eTarget.Single;
				_value = sr.ReadString("SpellTarget");
				if (!string.IsNullOrEmpty(_value))
					Enum.TryParse(_value, out _SpellTarget);
				SpellTarget = _SpellTarget;
				// An ObjectID key takes precedence over an inline object or hash. An unknown
				// static ID leaves Rarity null, since it was cleared at the start.
				if (sr.Exists("Rarity.ObjectID")) {
					id = sr.ReadInt64("Rarity.ObjectID");
					if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id)) {
						Rarity = (clRarity)ClassCreator.StaticObjects[id];
					}
				} else if (sr.Exists("Rarity") || sr.Exists("Rarity.Hash")) {
					_hash = sr.ReadInt32("Rarity.Hash");
					if ((_hash != 0) && sr.StringReader.Exists(_hash)) {
						Rarity = (clRarity)sr.StringReader.Objects[_hash];
					} else {
						Rarity = new clRarity();
						linkItem = sr.ReadObject("Rarity");
						Rarity.Deserialize(linkItem, isStatic);
						if (_hash != 0) sr.StringReader.Objects[_hash] = Rarity;
					}
				}
				// An empty value gives Friend, the value Serialize omits.
				eTargetSide _TargetSide = eTargetSide.Friend;
				_value = sr.ReadString("TargetSide");
				if (!string.IsNullOrEmpty(_value))
					Enum.TryParse(_value, out _TargetSide);
				TargetSide = _TargetSide;
				_subItem = sr.ReadObject("EssenceCost");
				if (_subItem != null) {
					_subCount = _subItem.ReadInt32("Count");
					EssenceCost = new List<EssenceValue>(new EssenceValue[_subCount]);
					for (int i = 0; i < _subCount; i++) {
						if (_subItem.Exists("EssenceCost[" + i + "].ObjectID")) {
							id = _subItem.ReadInt64("EssenceCost[" + i + "].ObjectID");
							if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id)) {
								EssenceCost[i] = (EssenceValue)ClassCreator.StaticObjects[id];
							}
							continue;
						}
						if (_subItem.Exists("EssenceCost[" + i + "]") || _subItem.Exists("EssenceCost[" + i + "].Hash")) {
							_hash = _subItem.ReadInt32("EssenceCost[" + i + "].Hash");
							if ((_hash != 0) && _subItem.StringReader.Exists(_hash)) {
								EssenceCost[i] = (EssenceValue)_subItem.StringReader.Objects[_hash];
							} else {
								EssenceCost[i] = new EssenceValue();
								linkItem = _subItem.ReadObject("EssenceCost[" + i + "]");
								EssenceCost[i].Deserialize(linkItem, isStatic);
								if (_hash != 0) _subItem.StringReader.Objects[_hash] = EssenceCost[i];
							}
						}
					}
				}
				_subItem = sr.ReadObject("DeckElements");
				if (_subItem != null) {
					_subCount = _subItem.ReadInt32("Count");
					DeckElements = new List<CardCost>(new CardCost[_subCount]);
					for (int i = 0; i < _subCount; i++) {
						if (_subItem.Exists("DeckElements[" + i + "].ObjectID")) {
							id = _subItem.ReadInt64("DeckElements[" + i + "].ObjectID");
							if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id)) {
								DeckElements[i] = (CardCost)ClassCreator.StaticObjects[id];
							}
							continue;
						}
						if (_subItem.Exists("DeckElements[" + i + "]") || _subItem.Exists("DeckElements[" + i + "].Hash")) {
							_hash = _subItem.ReadInt32("DeckElements[" + i + "].Hash");
							if ((_hash != 0) && _subItem.StringReader.Exists(_hash)) {
								DeckElements[i] = (CardCost)_subItem.StringReader.Objects[_hash];
							} else {
								DeckElements[i] = new CardCost();
								linkItem = _subItem.ReadObject("DeckElements[" + i + "]");
								DeckElements[i].Deserialize(linkItem, isStatic);
								if (_hash != 0) _subItem.StringReader.Objects[_hash] = DeckElements[i];
							}
						}
					}
				}
				// A prerequisite is resolved by static ID first, then by hash or an inline nested
				// spell, which is read with this same Deserialize.
				if (sr.Exists("RequiredSpell.ObjectID")) {
					id = sr.ReadInt64("RequiredSpell.ObjectID");
					if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id)) {
						RequiredSpell = (SpellType)ClassCreator.StaticObjects[id];
					}
				} else if (sr.Exists("RequiredSpell") || sr.Exists("RequiredSpell.Hash")) {
					_hash = sr.ReadInt32("RequiredSpell.Hash");
					if ((_hash != 0) && sr.StringReader.Exists(_hash)) {
						RequiredSpell = (SpellType)sr.StringReader.Objects[_hash];
					} else {
						RequiredSpell = new SpellType();
						linkItem = sr.ReadObject("RequiredSpell");
						RequiredSpell.Deserialize(linkItem, isStatic);
						if (_hash != 0) sr.StringReader.Objects[_hash] = RequiredSpell;
					}
				}
				// SpellClass is resolved in the same order as Rarity: static ID, hash, then inline
				// object.
				if (sr.Exists("SpellClass.ObjectID")) {
					id = sr.ReadInt64("SpellClass.ObjectID");
					if ((id != 0) && ClassCreator.StaticObjects.ContainsKey(id)) {
						SpellClass = (SpellClass)ClassCreator.StaticObjects[id];
					}
				} else if (sr.Exists("SpellClass") || sr.Exists("SpellClass.Hash")) {
					_hash = sr.ReadInt32("SpellClass.Hash");
					if ((_hash != 0) && sr.StringReader.Exists(_hash)) {
						SpellClass = (SpellClass)sr.StringReader.Objects[_hash];
					} else {
						SpellClass = new SpellClass();
						linkItem = sr.ReadObject("SpellClass");
						SpellClass.Deserialize(linkItem, isStatic);
						if (_hash != 0) sr.StringReader.Objects[_hash] = SpellClass;
					}
				}
			}
		}
	}
}
