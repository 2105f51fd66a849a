/*
 * Defines a spell type made from other spell types, and every way it is stored and restored.
 * FindComboSpell and FindComboSpells scan GameData.ComboSpells for combos whose Combo list holds
 * given spells. The remaining members move the same fields through six formats: a fixed-order
 * binary stream, a keyed binary stream with skip offsets read through the ReadField table, packed
 * dictionaries, an item stream of open, property and end records, a keyed text tree, and mod
 * overlays. Each format handles references the same way: registered static objects are written by
 * id, and other objects are written in full once and by reference afterwards.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine {
/// <summary>
/// Combo is the only list declared in this class. Every format below handles the persisted fields
/// in the same order: ElementCosts, Abilities, SplashAbilities, SelfAbilities, SpellTarget, Rarity,
/// TargetSide, EssenceCost, DeckElements, RequiredSpell, SpellClass, ID, Name, Description, Combo.
/// Keep that order whenever a field is added.
/// </summary>
public class ComboSpellType : SpellType, IPackable, IClonable
{
    /// <summary>
    /// Static hook that the parameterless constructor raises with each new instance. The copy
    /// constructor chains straight to base(), so copies made through it, and through the Clone
    /// methods, never raise it.
    /// </summary>
    public static System.Action<ComboSpellType> OnObjectCreated;
	/// <summary>
	/// Returns the first combo in GameData.ComboSpells whose Combo list contains both spells, or
	/// null when none does. Argument order does not matter: with Combo = [B, A], both
	/// FindComboSpell(A, B) and FindComboSpell(B, A) match. The scan stops at the first hit, so
	/// when two combos cover the same pair, the one earlier in GameData.ComboSpells wins.
	/// </summary>
	public static ComboSpellType FindComboSpell(SpellType spell1, SpellType spell2)
	{
		// Passing the same spell twice returns null before any scan. A spell therefore never pairs
		// with itself, even when a combo's Combo list contains it twice.
		if (spell1 == spell2)
		{
			return null;
		}
		foreach (ComboSpellType item in GameData.ComboSpells)
		{
			// List.Contains compares elements with Equals, so a combo matches on the SpellType
			// objects themselves and not on any id field.
			if (item.Combo.Contains(spell1) && item.Combo.Contains(spell2))
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Collects every combo whose Combo list contains the given spell, in GameData.ComboSpells
	/// order. When nothing matches it returns an empty list, never null, so callers can iterate the
	/// result directly.
	/// </summary>
	public static List<ComboSpellType> FindComboSpells(SpellType spellType)
	{
		List<ComboSpellType> list = new List<ComboSpellType>();
		foreach (ComboSpellType item in GameData.ComboSpells)
		{
			if (item.Combo.Contains(spellType))
			{
				list.Add(item);
			}
		}
		return list;
	}

    /// <summary>
    /// Index this object was given in the pack list during the pass tagged by Pack_ID. Pack returns
    /// it as a back-reference when the same object is reached again in that pass.
    /// </summary>
    public int Pack_Num;
    /// <summary>
    /// Component spells of the combo, which FindComboSpell and FindComboSpells search. It starts as
    /// an empty list. The binary readers set it to null when the stream holds a count of -1, and
    /// Deserialize always replaces it with a new list.
    /// </summary>
    public List<SpellType> Combo = new List<SpellType>();
    /// <summary>
    /// The Preserve attribute tells Unity's code stripping to keep this property in builds.
    /// </summary>
    [UnityEngine.Scripting.Preserve]
    public override string EditorObjectName { get; set; }
    /// <summary>
    /// Non-zero only for an instance registered as a static object. Static_ObjectID returns it, and
    /// Pack emits just this id when it is also registered in ClassCreator.StaticObjects.
    /// Deserialize sets it only when isStatic is true. The copy constructor does not copy it, so
    /// copies start at 0.
    /// </summary>
    public long ComboSpellType_ObjectID;
    [UnityEngine.Scripting.Preserve]
    public override long Static_ObjectID { get { return ComboSpellType_ObjectID; } }
    /// <summary>
    /// Tag of the last Pack pass that stored this object. Comparing it with the current packID
    /// tells a first visit from a repeat within one pass, so no state has to be cleared between
    /// passes.
    /// </summary>
    public long Pack_ID;

    /// <summary>
    /// Maps a field key string to the reader for that field. Each field is registered under two
    /// keys that point to one delegate: the hash of a number pair and the hash of the field's name
    /// and type text. DeserializeFieldVersionSafe can therefore match whichever of the two keys it
    /// finds in the stream.
    /// </summary>
    private static Dictionary<string, DReadComboSpellTypeField> ReadField;

    /// <summary>
    /// Runs once per type and fills ReadField. Each delegate consumes exactly the bytes that
    /// SerializeBinVersionSafe writes for its field, so a delegate and its writer block must change
    /// together.
    /// </summary>
    static ComboSpellType()
    {
        // The table is rebuilt from scratch here and is never modified after the static
        // constructor finishes.
        ReadField = new Dictionary<string, DReadComboSpellTypeField>();
        // The chained assignment stores one delegate under both keys. The stream holds a count,
        // where -1 means a null list. Each element then starts with a marker: -1 for a null entry,
        // -2 followed by a static object id, or an object key. An object key either is already
        // registered in the reader or is followed by a class name and that object's own versioned
        // fields.
        ReadField[Utils.GetHash("ElementCosts", "List<ElementCost>")]                = ReadField[Utils.GetHash(8610795666211787990L, 7457872468867730033L)] = delegate(GBufferReader br, ComboSpellType obj)
        {
            int objType; int count;
            count = br.ReadInt32();
            // A count of -1 leaves ElementCosts null rather than empty, which mirrors the writer:
            // it emits -1 only for a null list and 0 for an empty one.
            if (count == -1) { obj.ElementCosts = null; return; }
            obj.ElementCosts = new List<ElementCost>();
            for (int i = 0; i < count; i++)
            {
         objType = br.ReadInt32();
                // A -1 marker keeps a null slot in place so indexes match the writer's list. For
                // example, [c0, null, c2] is written with count 3 and read back with null at index
                // 1.
                if (objType == -1)
                {
                    obj.ElementCosts.Add(null);
                }
                else if (objType == -2)
                {
                    // The static id is resolved against ClassCreator.StaticObjects as it stands at
                    // read time. An id of 0, or an id not yet registered, gives a null entry, so
                    // static objects must be registered before this data is read.
                    long objID; objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        obj.ElementCosts.Add((ElementCost)ClassCreator.StaticObjects[objID]);
                    else
                        obj.ElementCosts.Add(null);
                } else if (br.ContainReadObject(objType))
                {
                    // An object key already known to the reader means the full object appeared
                    // earlier in the same stream. The existing instance is reused, so an object
                    // shared between slots or fields stays shared after reading.
                    obj.ElementCosts.Add((ElementCost)br.GetReadObject(objType));
                }
                else
                {
                    // First appearance of this key: the writer put the object's class name right
                    // after the key, and ClassCreator.Create turns that name into an instance.
                    string objName = (string)br.ReadString();
                    ElementCost ParentObj;
                    // The as-cast gives null when Create returns nothing or an object that is not
                    // an ElementCost; in that case a null is what gets appended.
                    ParentObj = ClassCreator.Create(objName) as ElementCost;
                    if (ParentObj != null)
                    {
                        // The new object is registered under its key before its fields are read. A
                        // reference back to it from inside its own fields then resolves to this
                        // same instance instead of building another.
                        br.AddToReadObject(objType, ParentObj);
                        ParentObj.DeserializeBinVersionSafe(br);
                    }
                    // The element is appended in stream order, so list positions follow the
                    // writer's indexes exactly.
                    obj.ElementCosts.Add(ParentObj);
                }
            }
        };

        // Same element protocol as ElementCosts, with each entry cast to Ability; the result
        // replaces obj.Abilities.
        ReadField[Utils.GetHash("Abilities", "List<Ability>")]                = ReadField[Utils.GetHash(6160837588929665282L, 1549457072735065385L)] = delegate(GBufferReader br, ComboSpellType obj)
        {
            int objType; int count;
            count = br.ReadInt32();
            // Whatever list obj held before is dropped. A count of -1 leaves null, and any other
            // count builds a fresh list, so entries are never merged with old ones.
            if (count == -1) { obj.Abilities = null; return; }
            obj.Abilities = new List<Ability>();
            for (int i = 0; i < count; i++)
            {
         objType = br.ReadInt32();
                if (objType == -1)
                {
                    obj.Abilities.Add(null);
                }
                else if (objType == -2)
                {
                    long objID; objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        obj.Abilities.Add((Ability)ClassCreator.StaticObjects[objID]);
                    else
                        obj.Abilities.Add(null);
                } else if (br.ContainReadObject(objType))
                {
                    obj.Abilities.Add((Ability)br.GetReadObject(objType));
                }
                else
                {
                    string objName = (string)br.ReadString();
                    Ability ParentObj;
                    ParentObj = ClassCreator.Create(objName) as Ability;
                    if (ParentObj != null)
                    {
                        br.AddToReadObject(objType, ParentObj);
                        ParentObj.DeserializeBinVersionSafe(br);
                    }
                    obj.Abilities.Add(ParentObj);
                }
            }
        };

        // SplashAbilities uses the same Ability element protocol. Only its keys differ from
        // Abilities, so the two lists cannot be swapped by a versioned reader.
        ReadField[Utils.GetHash("SplashAbilities", "List<Ability>")]                = ReadField[Utils.GetHash(8630080350489942824L, 1549457072735065385L)] = delegate(GBufferReader br, ComboSpellType obj)
        {
            int objType; int count;
            count = br.ReadInt32();
            if (count == -1) { obj.SplashAbilities = null; return; }
            obj.SplashAbilities = new List<Ability>();
            for (int i = 0; i < count; i++)
            {
         objType = br.ReadInt32();
                if (objType == -1)
                {
                    obj.SplashAbilities.Add(null);
                }
                else if (objType == -2)
                {
                    long objID; objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        obj.SplashAbilities.Add((Ability)ClassCreator.StaticObjects[objID]);
                    else
                        obj.SplashAbilities.Add(null);
                } else if (br.ContainReadObject(objType))
                {
                    obj.SplashAbilities.Add((Ability)br.GetReadObject(objType));
                }
                else
                {
                    string objName = (string)br.ReadString();
                    Ability ParentObj;
                    ParentObj = ClassCreator.Create(objName) as Ability;
                    if (ParentObj != null)
                    {
                        br.AddToReadObject(objType, ParentObj);
                        ParentObj.DeserializeBinVersionSafe(br);
                    }
                    obj.SplashAbilities.Add(ParentObj);
                }
            }
        };

        // SelfAbilities is read like the other two ability lists and is kept apart from them only
        // by its keys in ReadField.
        ReadField[Utils.GetHash("SelfAbilities", "List<Ability>")]                = ReadField[Utils.GetHash(7452546324668434866L, 1549457072735065385L)] = delegate(GBufferReader br, ComboSpellType obj)
        {
            int objType; int count;
            count = br.ReadInt32();
            if (count == -1) { obj.SelfAbilities = null; return; }
            obj.SelfAbilities = new List<Ability>();
            for (int i = 0; i < count; i++)
            {
         objType = br.ReadInt32();
                if (objType == -1)
                {
                    obj.SelfAbilities.Add(null);
                }
                else if (objType == -2)
                {
                    long objID; objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        obj.SelfAbilities.Add((Ability)ClassCreator.StaticObjects[objID]);
                    else
                        obj.SelfAbilities.Add(null);
                } else if (br.ContainReadObject(objType))
                {
                    obj.SelfAbilities.Add((Ability)br.GetReadObject(objType));
                }
                else
                {
                    string objName = (string)br.ReadString();
                    Ability ParentObj;
                    ParentObj = ClassCreator.Create(objName) as Ability;
                    if (ParentObj != null)
                    {
                        br.AddToReadObject(objType, ParentObj);
                        ParentObj.DeserializeBinVersionSafe(br);
                    }
                    obj.SelfAbilities.Add(ParentObj);
                }
            }
        };

        // Enums are stored as int32 and cast back directly. A C# cast accepts any int, so a number
        // with no matching eTarget member is kept as that raw value.
        ReadField[Utils.GetHash("SpellTarget", "eTarget")]                = ReadField[Utils.GetHash(8610797081437069658L, 7890220924564594478L)] = delegate(GBufferReader br, ComboSpellType obj)
        {
            obj.SpellTarget = (eTarget)br.ReadInt32();
        };

        // Single-reference form of the element protocol. It uses the same -1, -2 and object-key
        // markers, but returns early instead of filling list slots.
        ReadField[Utils.GetHash("Rarity", "clRarity")]                = ReadField[Utils.GetHash(3417314002517179815L, 8611596524963923615L)] = delegate(GBufferReader br, ComboSpellType obj)
        {
            int objType;
            objType = br.ReadInt32();
            // -1 marks a null Rarity, which is what the writer emits for a null reference.
            if (objType == -1) { obj.Rarity = null; return; }
            if (objType == -2)
            {
                long objID; objID = br.ReadInt64();
                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                    obj.Rarity = (clRarity)ClassCreator.StaticObjects[objID];
                else
                    obj.Rarity = null;
                // Returns right after the static case because a static reference carries no class
                // name or fields in the stream.
                return;
            }
            // A known key means this Rarity instance was already read elsewhere in the stream, so
            // it is shared rather than rebuilt.
            if (br.ContainReadObject(objType))
            {
                obj.Rarity = (clRarity)br.GetReadObject(objType);
            }
            else
            {
                // Unknown key: the class name follows. If Create gives something that is not a
                // clRarity, Rarity ends up null.
                string objName = (string)br.ReadString();
                obj.Rarity = ClassCreator.Create(objName) as clRarity;
                if (obj.Rarity != null)
                {
                    br.AddToReadObject(objType, obj.Rarity);
                    obj.Rarity.DeserializeBinVersionSafe(br);
                }
            }
        };

        // TargetSide is an int32 cast like SpellTarget, with no range check on the value.
        ReadField[Utils.GetHash("TargetSide", "eTargetSide")]                = ReadField[Utils.GetHash(2872243976608520241L, 1142861605478962539L)] = delegate(GBufferReader br, ComboSpellType obj)
        {
            obj.TargetSide = (eTargetSide)br.ReadInt32();
        };

        // EssenceCost entries use the list protocol with an EssenceValue cast. Static entries
        // resolve against ClassCreator.StaticObjects like every other list.
        ReadField[Utils.GetHash("EssenceCost", "List<EssenceValue>")]                = ReadField[Utils.GetHash(2792589030322210441L, 9202003789048149334L)] = delegate(GBufferReader br, ComboSpellType obj)
        {
            int objType; int count;
            count = br.ReadInt32();
            if (count == -1) { obj.EssenceCost = null; return; }
            obj.EssenceCost = new List<EssenceValue>();
            for (int i = 0; i < count; i++)
            {
         objType = br.ReadInt32();
                if (objType == -1)
                {
                    obj.EssenceCost.Add(null);
                }
                else if (objType == -2)
                {
                    long objID; objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        obj.EssenceCost.Add((EssenceValue)ClassCreator.StaticObjects[objID]);
                    else
                        obj.EssenceCost.Add(null);
                } else if (br.ContainReadObject(objType))
                {
                    obj.EssenceCost.Add((EssenceValue)br.GetReadObject(objType));
                }
                else
                {
                    string objName = (string)br.ReadString();
                    EssenceValue ParentObj;
                    ParentObj = ClassCreator.Create(objName) as EssenceValue;
                    if (ParentObj != null)
                    {
                        br.AddToReadObject(objType, ParentObj);
                        ParentObj.DeserializeBinVersionSafe(br);
                    }
                    obj.EssenceCost.Add(ParentObj);
                }
            }
        };

        // DeckElements entries are CardCost objects and use the same markers as the other lists.
        ReadField[Utils.GetHash("DeckElements", "List<CardCost>")]                = ReadField[Utils.GetHash(3968494502976613880L, 6884320285546867952L)] = delegate(GBufferReader br, ComboSpellType obj)
        {
            int objType; int count;
            count = br.ReadInt32();
            if (count == -1) { obj.DeckElements = null; return; }
            obj.DeckElements = new List<CardCost>();
            for (int i = 0; i < count; i++)
            {
         objType = br.ReadInt32();
                if (objType == -1)
                {
                    obj.DeckElements.Add(null);
                }
                else if (objType == -2)
                {
                    long objID; objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        obj.DeckElements.Add((CardCost)ClassCreator.StaticObjects[objID]);
                    else
                        obj.DeckElements.Add(null);
                } else if (br.ContainReadObject(objType))
                {
                    obj.DeckElements.Add((CardCost)br.GetReadObject(objType));
                }
                else
                {
                    string objName = (string)br.ReadString();
                    CardCost ParentObj;
                    ParentObj = ClassCreator.Create(objName) as CardCost;
                    if (ParentObj != null)
                    {
                        br.AddToReadObject(objType, ParentObj);
                        ParentObj.DeserializeBinVersionSafe(br);
                    }
                    obj.DeckElements.Add(ParentObj);
                }
            }
        };

        // RequiredSpell uses the single-reference protocol. Because the class name is read from
        // the stream, the rebuilt object can be any class ClassCreator.Create returns that is a
        // SpellType.
        ReadField[Utils.GetHash("RequiredSpell", "SpellType")]                = ReadField[Utils.GetHash(2241380351589150172L, 7313750913502808668L)] = delegate(GBufferReader br, ComboSpellType obj)
        {
            int objType;
            objType = br.ReadInt32();
            if (objType == -1) { obj.RequiredSpell = null; return; }
            if (objType == -2)
            {
                long objID; objID = br.ReadInt64();
                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                    obj.RequiredSpell = (SpellType)ClassCreator.StaticObjects[objID];
                else
                    obj.RequiredSpell = null;
                return;
            }
            if (br.ContainReadObject(objType))
            {
                obj.RequiredSpell = (SpellType)br.GetReadObject(objType);
            }
            else
            {
                string objName = (string)br.ReadString();
                obj.RequiredSpell = ClassCreator.Create(objName) as SpellType;
                if (obj.RequiredSpell != null)
                {
                    br.AddToReadObject(objType, obj.RequiredSpell);
                    obj.RequiredSpell.DeserializeBinVersionSafe(br);
                }
            }
        };

        // SpellClass is a single reference read with the same marker scheme as Rarity.
        ReadField[Utils.GetHash("SpellClass", "SpellClass")]                = ReadField[Utils.GetHash(511999034773403095L, 1011866850113536055L)] = delegate(GBufferReader br, ComboSpellType obj)
        {
            int objType;
            objType = br.ReadInt32();
            if (objType == -1) { obj.SpellClass = null; return; }
            if (objType == -2)
            {
                long objID; objID = br.ReadInt64();
                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                    obj.SpellClass = (SpellClass)ClassCreator.StaticObjects[objID];
                else
                    obj.SpellClass = null;
                return;
            }
            if (br.ContainReadObject(objType))
            {
                obj.SpellClass = (SpellClass)br.GetReadObject(objType);
            }
            else
            {
                string objName = (string)br.ReadString();
                obj.SpellClass = ClassCreator.Create(objName) as SpellClass;
                if (obj.SpellClass != null)
                {
                    br.AddToReadObject(objType, obj.SpellClass);
                    obj.SpellClass.DeserializeBinVersionSafe(br);
                }
            }
        };

        // Reads the stored 64-bit ID unchanged. Deserializing keeps the saved ID, whereas the copy
        // constructor assigns a new one.
        ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8L)] = delegate(GBufferReader br, ComboSpellType obj)
        {
            obj.ID = br.ReadInt64();
        };

        // The stream's Name field holds a 64-bit tag id, which is stored into Name_TagID; no text
        // is read here.
        ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8L)] = delegate(GBufferReader br, ComboSpellType obj)
        {
            obj.Name_TagID = br.ReadInt64();
        };

        // Description is likewise a 64-bit tag id, stored into Description_TagID.
        ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8L)] = delegate(GBufferReader br, ComboSpellType obj)
        {
            obj.Description_TagID = br.ReadInt64();
        };

        // Combo entries use the list protocol with a SpellType cast, so static spells come back as
        // the registered instances that FindComboSpell compares against.
        ReadField[Utils.GetHash("Combo", "List<SpellType>")]                = ReadField[Utils.GetHash(4983058646708730781L, 7313750913502808668L)] = delegate(GBufferReader br, ComboSpellType obj)
        {
            int objType; int count;
            count = br.ReadInt32();
            // A count of -1 leaves Combo null, and FindComboSpell and FindComboSpells call
            // Contains on it directly.
            if (count == -1) { obj.Combo = null; return; }
            obj.Combo = new List<SpellType>();
            for (int i = 0; i < count; i++)
            {
         objType = br.ReadInt32();
                if (objType == -1)
                {
                    obj.Combo.Add(null);
                }
                else if (objType == -2)
                {
                    long objID; objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        obj.Combo.Add((SpellType)ClassCreator.StaticObjects[objID]);
                    else
                        obj.Combo.Add(null);
                } else if (br.ContainReadObject(objType))
                {
                    obj.Combo.Add((SpellType)br.GetReadObject(objType));
                }
                else
                {
                    string objName = (string)br.ReadString();
                    SpellType ParentObj;
                    ParentObj = ClassCreator.Create(objName) as SpellType;
                    if (ParentObj != null)
                    {
                        br.AddToReadObject(objType, ParentObj);
                        ParentObj.DeserializeBinVersionSafe(br);
                    }
                    obj.Combo.Add(ParentObj);
                }
            }
        };

    }

    /// <summary>
    /// Field initializers run before the base constructor, so handlers of OnObjectCreated already
    /// see the empty Combo list.
    /// </summary>
    public ComboSpellType ()
        : base()
    {
        // The hook is read once into a null check and invoked on this instance; with no
        // subscribers nothing happens.
        if(OnObjectCreated != null) OnObjectCreated(this);
    }
    /// <summary>
    /// Forwards to the base with goInDeep forced to false, so the flag the caller passes has no
    /// effect here. GetAbilityFieldList below forwards it unchanged.
    /// </summary>
    public override void GetFieldList(List<object> list, bool goInDeep = false)
    {
        base.GetFieldList(list, false);
    }
    
    /// <summary>
    /// Passes goInDeep through, so callers control depth for ability fields but not for
    /// GetFieldList.
    /// </summary>
    public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
    {
        base.GetAbilityFieldList(list, goInDeep);
    }
    
    ~ComboSpellType () {}
    /// <summary>
    /// Shallow copy: lists and referenced objects are shared with obj, not duplicated, so adding to
    /// this.Combo afterwards also changes obj.Combo. ID is copied as well, unlike in the copy
    /// constructor. A null obj leaves this instance unchanged.
    /// </summary>
    public void CopyFrom (ComboSpellType obj)
    {
        if (obj == null) return;
        // The list reference itself is assigned; after this line both objects point to one
        // ElementCosts list.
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
        // ID is carried over here, so the two objects share an identity value after CopyFrom.
        this.ID = obj.ID;
        this.Combo = obj.Combo;
    }

    /// <summary>
    /// Deep-copies the lists. Each list is rebuilt; entries that are registered static objects are
    /// shared, and other ElementCost, Ability, EssenceValue and CardCost entries are cloned through
    /// their own copy constructors. Rarity, RequiredSpell, SpellClass and every Combo entry end up
    /// shared by reference. The copy gets a new ID and starts with ComboSpellType_ObjectID 0, so it
    /// is handled as an ordinary, non-static object.
    /// </summary>
    public ComboSpellType (ComboSpellType obj)
        : base()
    {
        // A null source returns at once. The instance keeps its defaults, including the empty
        // Combo list, and takes no ID from Uin.NewUIN.
        if (obj == null) return;
        if (obj.ElementCosts != null)
        {
            this.ElementCosts = new List<ElementCost> ();
            for (int i = 0; i < obj.ElementCosts.Count; i++)
            {
                if (obj.ElementCosts[i] != null)
                {
                    // A registered static element is a shared definition, so the copy keeps the
                    // same instance. For example, [static s1, local c2] copies to [s1, clone of
                    // c2].
                    if (ClassCreator.StaticObjects.ContainsKey(obj.ElementCosts[i].Static_ObjectID))
                    {
                        this.ElementCosts.Add(obj.ElementCosts[i]);
                    }
                    else
                    {
                        // Non-static elements get their own copies, so editing an ElementCost in
                        // the copy does not touch the source.
                        this.ElementCosts.Add (new ElementCost (obj.ElementCosts [i]));
                    }
                }
                else
                {
                    // Null slots are kept so that indexes in the copy line up with the source
                    // list.
                    this.ElementCosts.Add (null);
                }
            }
        }
        else
        {
            this.ElementCosts = null;
        }
        if (obj.Abilities != null)
        {
            this.Abilities = new List<Ability> ();
            for (int i = 0; i < obj.Abilities.Count; i++)
            {
                if (obj.Abilities[i] != null)
                {
                    if (ClassCreator.StaticObjects.ContainsKey(obj.Abilities[i].Static_ObjectID))
                    {
                        this.Abilities.Add(obj.Abilities[i]);
                    }
                    else
                    {
                        // Ability entries are cloned the same way, which also applies to
                        // SplashAbilities and SelfAbilities below.
                        this.Abilities.Add (new Ability (obj.Abilities [i]));
                    }
                }
                else
                {
                    this.Abilities.Add (null);
                }
            }
        }
        else
        {
            this.Abilities = null;
        }
        if (obj.SplashAbilities != null)
        {
            this.SplashAbilities = new List<Ability> ();
            for (int i = 0; i < obj.SplashAbilities.Count; i++)
            {
                if (obj.SplashAbilities[i] != null)
                {
                    if (ClassCreator.StaticObjects.ContainsKey(obj.SplashAbilities[i].Static_ObjectID))
                    {
                        this.SplashAbilities.Add(obj.SplashAbilities[i]);
                    }
                    else
                    {
                        this.SplashAbilities.Add (new Ability (obj.SplashAbilities [i]));
                    }
                }
                else
                {
                    this.SplashAbilities.Add (null);
                }
            }
        }
        else
        {
            this.SplashAbilities = null;
        }
        if (obj.SelfAbilities != null)
        {
            this.SelfAbilities = new List<Ability> ();
            for (int i = 0; i < obj.SelfAbilities.Count; i++)
            {
                if (obj.SelfAbilities[i] != null)
                {
                    if (ClassCreator.StaticObjects.ContainsKey(obj.SelfAbilities[i].Static_ObjectID))
                    {
                        this.SelfAbilities.Add(obj.SelfAbilities[i]);
                    }
                    else
                    {
                        this.SelfAbilities.Add (new Ability (obj.SelfAbilities [i]));
                    }
                }
                else
                {
                    this.SelfAbilities.Add (null);
                }
            }
        }
        else
        {
            this.SelfAbilities = null;
        }
        // Enums are value types, so assigning them copies them.
        this.SpellTarget = obj.SpellTarget;
        // Rarity is assigned by reference whether or not it is registered, so the copy and the
        // source share one clRarity.
        if (obj.Rarity != null)
        {
            if (ClassCreator.StaticObjects.ContainsKey(obj.Rarity.Static_ObjectID))
            {
                this.Rarity = obj.Rarity;
            }
            else
            {
                this.Rarity = obj.Rarity;
            }
        }
        else
        {
            this.Rarity = null;
        }
        // TargetSide is copied by value, like SpellTarget.
        this.TargetSide = obj.TargetSide;
        if (obj.EssenceCost != null)
        {
            this.EssenceCost = new List<EssenceValue> ();
            for (int i = 0; i < obj.EssenceCost.Count; i++)
            {
                if (obj.EssenceCost[i] != null)
                {
                    if (ClassCreator.StaticObjects.ContainsKey(obj.EssenceCost[i].Static_ObjectID))
                    {
                        this.EssenceCost.Add(obj.EssenceCost[i]);
                    }
                    else
                    {
                        this.EssenceCost.Add (new EssenceValue (obj.EssenceCost [i]));
                    }
                }
                else
                {
                    this.EssenceCost.Add (null);
                }
            }
        }
        else
        {
            this.EssenceCost = null;
        }
        if (obj.DeckElements != null)
        {
            this.DeckElements = new List<CardCost> ();
            for (int i = 0; i < obj.DeckElements.Count; i++)
            {
                if (obj.DeckElements[i] != null)
                {
                    if (ClassCreator.StaticObjects.ContainsKey(obj.DeckElements[i].Static_ObjectID))
                    {
                        this.DeckElements.Add(obj.DeckElements[i]);
                    }
                    else
                    {
                        this.DeckElements.Add (new CardCost (obj.DeckElements [i]));
                    }
                }
                else
                {
                    this.DeckElements.Add (null);
                }
            }
        }
        else
        {
            this.DeckElements = null;
        }
        // RequiredSpell is shared by reference, as Rarity is.
        if (obj.RequiredSpell != null)
        {
            if (ClassCreator.StaticObjects.ContainsKey(obj.RequiredSpell.Static_ObjectID))
            {
                this.RequiredSpell = obj.RequiredSpell;
            }
            else
            {
                this.RequiredSpell = obj.RequiredSpell;
            }
        }
        else
        {
            this.RequiredSpell = null;
        }
        if (obj.SpellClass != null)
        {
            if (ClassCreator.StaticObjects.ContainsKey(obj.SpellClass.Static_ObjectID))
            {
                this.SpellClass = obj.SpellClass;
            }
            else
            {
                this.SpellClass = obj.SpellClass;
            }
        }
        else
        {
            this.SpellClass = null;
        }
        // The copy takes a fresh ID from Uin.NewUIN instead of obj.ID. The name and description
        // tag ids are carried over.
        this.ID = Uin.NewUIN;
        this.Name_TagID = obj.Name_TagID;
        this.Description_TagID = obj.Description_TagID;
        // Combo entries are added as the same SpellType instances whatever their static status.
        // The copy therefore combines the same spells as its source, and Contains-based lookups
        // give the same answers for both.
        if (obj.Combo != null)
        {
            this.Combo = new List<SpellType> ();
            for (int i = 0; i < obj.Combo.Count; i++)
            {
                if (obj.Combo[i] != null)
                {
                    if (ClassCreator.StaticObjects.ContainsKey(obj.Combo[i].Static_ObjectID))
                    {
                        this.Combo.Add(obj.Combo[i]);
                    }
                    else
                    {
                        this.Combo.Add (obj.Combo[i]);
                    }
                }
                else
                {
                    this.Combo.Add (null);
                }
            }
        }
        else
        {
            this.Combo = null;
        }
    }

    /// <summary>
    /// Empties Combo in place rather than replacing it, so any other holder of the same list
    /// instance, such as one shared through CopyFrom, also sees it empty. A null Combo is skipped
    /// before base.Clear runs.
    /// </summary>
    public override void Clear ()
    {
        if (this.Combo != null)
        {
            // The list is cleared before base.Clear, and the same list instance is kept.
            this.Combo.Clear ();
        }
        base.Clear ();
    }

    /// <summary>
    /// All three clone methods go through the copy constructor, so each returns a copy with a new
    /// ID and rebuilt lists; they differ only in their declared return type.
    /// </summary>
    public ComboSpellType Clone ()
    {
        return new ComboSpellType (this);
    }

    /// <summary>
    /// Returns the copy as object for the IClonable contract.
    /// </summary>
    public object CloneObject ()
    {
        return new ComboSpellType (this);
    }

    /// <summary>
    /// Returns the copy typed as the base SpellType.
    /// </summary>
    public SpellType CloneParent ()
    {
        return new ComboSpellType (this);
    }

    /// <summary>
    /// Starts a fresh pack pass on a new list, using the current tick count as the pass tag stored
    /// in Pack_ID. Objects visited in earlier passes are therefore packed again instead of becoming
    /// references. Pack adds this object's dictionary before packing any child, so it is the first
    /// entry in the list, the one UnPackObject reads from index 0.
    /// </summary>
    public override List<Dictionary<string, object>> PackObject ()
    {
        List<Dictionary<string, object>> List = new List<Dictionary<string, object>> ();
        // The tick count only has to differ from the tags left on objects by earlier passes.
        long packID = System.DateTime.Now.Ticks;
        Pack (List, packID);
        return List;
    }

    /// <summary>
    /// Returns a reference string made of the type name, '#', and a number. A registered static
    /// object returns its static id; an object already packed in this pass returns its pack index.
    /// Otherwise a new dictionary is added, its index recorded, and each non-default field stored,
    /// with nested objects replaced by the references their own Pack returns. For example, a root
    /// at index 0 whose Combo holds one non-static spell stores Obj["Combo"] = [that spell's
    /// reference].
    /// </summary>
    public override object Pack(List<Dictionary<string, object>> packList, long packID)
    {
        // GetType().Name is the runtime class name, so a subclass packs under its own name.
        string objType = GetType().Name;
        // Both a non-zero id and a live registration are required before the id is emitted. An id
        // that is set but not registered falls through and the object is packed in full.
        if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            return objType + "#" + Static_ObjectID;

        // The repeat check comes before a dictionary is added, so an object reached twice in one
        // pass, or through a cycle back to itself, is stored only once.
        if (Pack_ID == packID) return objType + "#" + Pack_Num;
        Dictionary<string, object> Obj = new Dictionary<string, object> ();
        // AddItem puts the empty dictionary into the list first and returns its index; the fields
        // are filled in afterwards.
        int objNum = packList.AddItem(Obj);
        // Pack_ID and Pack_Num are set before any field is packed. A child that refers back to
        // this object during the recursion then gets the back-reference instead of looping.
        Pack_ID = packID; Pack_Num = objNum;
        Obj["Pack_Num"] = objNum;
        // A null list is left out of the dictionary entirely, and UnPack then leaves that field
        // untouched on the new object.
        if (this.ElementCosts != null)
        {
            List<object> listObj = new List<object> ();
            int length = this.ElementCosts.Count;
            for (int i = 0; i < length; i++)
            {
                // Each element is replaced by the reference string its Pack returns, and any child
                // it reaches is added to packList along the way.
                listObj.Add (this.ElementCosts [i].Pack (packList, packID));
            }
            Obj ["ElementCosts"] = listObj;
        }
        if (this.Abilities != null)
        {
            List<object> listObj = new List<object> ();
            int length = this.Abilities.Count;
            for (int i = 0; i < length; i++)
            {
                listObj.Add (this.Abilities [i].Pack (packList, packID));
            }
            Obj ["Abilities"] = listObj;
        }
        if (this.SplashAbilities != null)
        {
            List<object> listObj = new List<object> ();
            int length = this.SplashAbilities.Count;
            for (int i = 0; i < length; i++)
            {
                listObj.Add (this.SplashAbilities [i].Pack (packList, packID));
            }
            Obj ["SplashAbilities"] = listObj;
        }
        if (this.SelfAbilities != null)
        {
            List<object> listObj = new List<object> ();
            int length = this.SelfAbilities.Count;
            for (int i = 0; i < length; i++)
            {
                listObj.Add (this.SelfAbilities [i].Pack (packList, packID));
            }
            Obj ["SelfAbilities"] = listObj;
        }
        // SpellTarget is left out when it holds the default eTarget.Single. UnPack skips a missing
        // key, and a new instance is expected to hold Single already.
        if (this.SpellTarget != eTarget.Single)
        {
            Obj ["SpellTarget"] = this.SpellTarget;
        }
        if (this.Rarity != null)
        {
            Obj ["Rarity"] = this.Rarity.Pack (packList, packID);
        }
        // TargetSide follows the same rule, with eTargetSide.Friend as the value that is not
        // stored.
        if (this.TargetSide != eTargetSide.Friend)
        {
            Obj ["TargetSide"] = this.TargetSide;
        }
        if (this.EssenceCost != null)
        {
            List<object> listObj = new List<object> ();
            int length = this.EssenceCost.Count;
            for (int i = 0; i < length; i++)
            {
                listObj.Add (this.EssenceCost [i].Pack (packList, packID));
            }
            Obj ["EssenceCost"] = listObj;
        }
        if (this.DeckElements != null)
        {
            List<object> listObj = new List<object> ();
            int length = this.DeckElements.Count;
            for (int i = 0; i < length; i++)
            {
                listObj.Add (this.DeckElements [i].Pack (packList, packID));
            }
            Obj ["DeckElements"] = listObj;
        }
        // Single references store one reference string, not a list.
        if (this.RequiredSpell != null)
        {
            Obj ["RequiredSpell"] = this.RequiredSpell.Pack (packList, packID);
        }
        if (this.SpellClass != null)
        {
            Obj ["SpellClass"] = this.SpellClass.Pack (packList, packID);
        }
        // ID is stored as decimal text; for example, ID 42 becomes "42", which UnPack converts
        // back with Convert.ToInt64.
        Obj ["ID"] = this.ID.ToString ();
        // Name and Description are stored only when their Name and Description values are
        // non-null, but what is stored is the tag id text, not the text itself.
        if (this.Name != null)
        {
            Obj ["Name"] = this.Name_TagID.ToString ();
        }
        if (this.Description != null)
        {
            Obj ["Description"] = this.Description_TagID.ToString ();
        }
        if (this.Combo != null)
        {
            List<object> listObj = new List<object> ();
            int length = this.Combo.Count;
            for (int i = 0; i < length; i++)
            {
                listObj.Add (this.Combo [i].Pack (packList, packID));
            }
            Obj ["Combo"] = listObj;
        }
        // The returned reference points at the index reserved for this object, and the parent
        // stores it in its own dictionary.
        return objType + "#" + objNum;
    }

    /// <summary>
    /// Returns null for a null or empty list or a null first entry. Otherwise it unpacks the root
    /// at index 0 with a new memo table that the whole call tree shares.
    /// </summary>
    public static ComboSpellType UnPackObject (List<Dictionary<string, object>> packList)
    {
        // Index 0 holds the root because PackObject adds the root's dictionary before any child's.
        if (packList != null && packList.Count > 0 && packList[0] != null)
        {
            Dictionary<int, object> objList = new Dictionary<int, object>();
            return (ComboSpellType) UnPack(packList, 0, objList);
        }
        return null;
    }

    /// <summary>
    /// Resolves one packed id. An id with any bit set above the low 32 is a static object id looked
    /// up in ClassCreator.StaticObjects, with null if it is not registered. Smaller ids are indexes
    /// into packList. For example, 5 reads packList[5], while 1L &lt;&lt; 32 is treated as a static
    /// lookup.
    /// </summary>
    public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
    {
        // The shift is arithmetic, so a negative id also has high bits set and takes the static
        // path.
        if (id >> 32 != 0)
        {
            if (ClassCreator.StaticObjects.ContainsKey(id))
                return ClassCreator.StaticObjects[id];
            return null;
        }

        // The cast keeps the low 32 bits; the check above has already ruled out any id that does
        // not fit.
        int idx = (int)id;
        object obj;
        // The memo returns the instance already built for this index, so repeated references and
        // cycles share one object.
        if (objList.TryGetValue(idx, out obj))
            return obj;

        // An index past the end of packList gives null.
        if (idx < packList.Count)
        {
            Dictionary<string, object> Obj = packList[idx];
            ComboSpellType NewObj = new ComboSpellType();
            // The new instance goes into the memo before any field is read, so a field that refers
            // back to this index gets the same unfinished instance.
            objList[idx] = NewObj;
            // Pack_Num is restored from the dictionary, and Pack_ID keeps its default value.
            if (Obj.TryGetValue("Pack_Num", out obj))
                NewObj.Pack_Num = System.Convert.ToInt32(obj);
            if (Obj.TryGetValue("ElementCosts", out obj))
            {
                // Each list element is resolved through ClassCreator.UnPack with the same packList
                // and memo, so nested objects are unpacked recursively and shared ones stay
                // shared.
                List<object> listObj = (List<object>)obj;
                NewObj.ElementCosts = new List<ElementCost>(listObj.Count);
                foreach (var item in listObj) {
                    NewObj.ElementCosts.Add((ElementCost)ClassCreator.UnPack(item, packList, objList));
                }
            }
            if (Obj.TryGetValue("Abilities", out obj))
            {
                List<object> listObj = (List<object>)obj;
                NewObj.Abilities = new List<Ability>(listObj.Count);
                foreach (var item in listObj) {
                    NewObj.Abilities.Add((Ability)ClassCreator.UnPack(item, packList, objList));
                }
            }
            if (Obj.TryGetValue("SplashAbilities", out obj))
            {
                List<object> listObj = (List<object>)obj;
                NewObj.SplashAbilities = new List<Ability>(listObj.Count);
                foreach (var item in listObj) {
                    NewObj.SplashAbilities.Add((Ability)ClassCreator.UnPack(item, packList, objList));
                }
            }
            if (Obj.TryGetValue("SelfAbilities", out obj))
            {
                List<object> listObj = (List<object>)obj;
                NewObj.SelfAbilities = new List<Ability>(listObj.Count);
                foreach (var item in listObj) {
                    NewObj.SelfAbilities.Add((Ability)ClassCreator.UnPack(item, packList, objList));
                }
            }
            // SpellTarget is parsed from its text form; Convert.ToString on the enum Pack stored
            // gives its name. When the text does not parse, Enum.TryParse writes default(eTarget)
            // to the out value, so an unreadable value becomes the enum's zero value rather than
            // Single.
            if (Obj.TryGetValue("SpellTarget", out obj))
            {
                eTarget ls_SpellTarget = eTarget.Single;
                if (Obj.TryGetValue("SpellTarget", out obj))
                    System.Enum.TryParse(System.Convert.ToString(obj), out ls_SpellTarget);
                NewObj.SpellTarget = ls_SpellTarget;
            }
            // Rarity is resolved from its reference string, which may point to a static object or
            // to another index in packList.
            if (Obj.TryGetValue("Rarity", out obj))
            {
                // The cast requires that the resolved object is a clRarity; anything else throws
                // here.
                NewObj.Rarity = (clRarity)ClassCreator.UnPack(obj, packList, objList);
            }
            if (Obj.TryGetValue("TargetSide", out obj))
            {
                eTargetSide ls_TargetSide = eTargetSide.Friend;
                if (Obj.TryGetValue("TargetSide", out obj))
                    System.Enum.TryParse(System.Convert.ToString(obj), out ls_TargetSide);
                NewObj.TargetSide = ls_TargetSide;
            }
            if (Obj.TryGetValue("EssenceCost", out obj))
            {
                List<object> listObj = (List<object>)obj;
                NewObj.EssenceCost = new List<EssenceValue>(listObj.Count);
                foreach (var item in listObj) {
                    NewObj.EssenceCost.Add((EssenceValue)ClassCreator.UnPack(item, packList, objList));
                }
            }
            if (Obj.TryGetValue("DeckElements", out obj))
            {
                List<object> listObj = (List<object>)obj;
                NewObj.DeckElements = new List<CardCost>(listObj.Count);
                foreach (var item in listObj) {
                    NewObj.DeckElements.Add((CardCost)ClassCreator.UnPack(item, packList, objList));
                }
            }
            if (Obj.TryGetValue("RequiredSpell", out obj))
            {
                // RequiredSpell resolves like Rarity. A reference back to this combo would return
                // the memoized instance.
                NewObj.RequiredSpell = (SpellType)ClassCreator.UnPack(obj, packList, objList);
            }
            if (Obj.TryGetValue("SpellClass", out obj))
            {
                NewObj.SpellClass = (SpellClass)ClassCreator.UnPack(obj, packList, objList);
            }
            // ID arrives as the decimal string Pack wrote, and Convert.ToInt64 parses it.
            if (Obj.TryGetValue("ID", out obj))
                NewObj.ID = System.Convert.ToInt64(obj);
            if (Obj.TryGetValue("Name", out obj))
                NewObj.Name_TagID = System.Convert.ToInt64(obj);
            if (Obj.TryGetValue("Description", out obj))
                NewObj.Description_TagID = System.Convert.ToInt64(obj);
            if (Obj.TryGetValue("Combo", out obj))
            {
                List<object> listObj = (List<object>)obj;
                NewObj.Combo = new List<SpellType>(listObj.Count);
                foreach (var item in listObj) {
                    NewObj.Combo.Add((SpellType)ClassCreator.UnPack(item, packList, objList));
                }
            }
            // Fields whose keys were missing keep the values the parameterless constructor gave
            // them.
            return NewObj;
        }
        return null;
    }

    /// <summary>
    /// Writes the fixed-order binary form to fileName, replacing any existing file.
    /// </summary>
    public override void SerializeToBinFile(string fileName)
    {
        System.IO.File.WriteAllBytes(fileName, SerializeBin());
    }
    
    /// <summary>
    /// Writes the same bytes as SerializeBin passed through Utils.CompressData;
    /// DeserializeFromBinFileZip reads them back.
    /// </summary>
    public override void SerializeToBinFileZip(string fileName)
    {
        System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }
    
    /// <summary>
    /// Uses a new writer for each call, so its saved-object table starts empty and every nested
    /// object is written in full at its first occurrence.
    /// </summary>
    public override byte[] SerializeBin()
    {
        using (GBufferWriter bw = new GBufferWriter())
        {
            SerializeBin (bw);
            return bw.ToArray ();
        }
    }

    /// <summary>
    /// Compresses after the whole object is written, because CompressData takes the finished byte
    /// array.
    /// </summary>
    public override byte[] SerializeBinZip()
    {
        using (GBufferWriter bw = new GBufferWriter())
        {
            SerializeBin (bw);
            return Utils.CompressData(bw.ToArray ());
        }
    }
    /// <summary>
    /// Writes the fields in a fixed order with no keys or lengths, so DeserializeBin must read the
    /// same fields in the same order. Adding, removing or reordering a field makes earlier data
    /// unreadable; the version-safe writer below keys each field so it can be skipped.
    /// </summary>
    public override void SerializeBin (GBufferWriter bw)
    {
        // The type name comes first; the fields follow straight after it.
        bw.Write ("ComboSpellType");
        // A null list is written as count -1 and an empty one as 0, so the reader can restore null
        // and empty separately.
        if (this.ElementCosts == null)
        {
            bw.Write (-1);
        }
        else
        {
            bw.Write (this.ElementCosts.Count);
            for (int i = 0; i < this.ElementCosts.Count; i++)
            {
                if (this.ElementCosts [i] == null)
                    bw.Write (-1);
                else
                {
                    // An element with a non-zero static id is written as -2 plus the id and
                    // nothing else. The reader takes its fields from the registered static object.
                    if (this.ElementCosts [i].Static_ObjectID != 0)
                    {
                        bw.Write (-2);
                        bw.Write(this.ElementCosts[i].Static_ObjectID);
                    }
                    else
                    {
                        // Otherwise the element's HashID serves as its object key. The fields
                        // follow only the first time this writer sees that key; later occurrences
                        // write the key alone.
                        int objType = this.ElementCosts [i].HashID;
                        bw.Write (objType);
                        if (!bw.ContainSavedObject (objType))
                        {
                            bw.AddToSaveObject (objType);
                            // Nested objects are written with the version-safe layout even in this
                            // fixed-order stream, and the reader expects their class name to come
                            // first in that output.
                            this.ElementCosts [i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
        }
        if (this.Abilities == null)
        {
            bw.Write (-1);
        }
        else
        {
            bw.Write (this.Abilities.Count);
            for (int i = 0; i < this.Abilities.Count; i++)
            {
                if (this.Abilities [i] == null)
                    bw.Write (-1);
                else
                {
                    if (this.Abilities [i].Static_ObjectID != 0)
                    {
                        bw.Write (-2);
                        bw.Write(this.Abilities[i].Static_ObjectID);
                    }
                    else
                    {
                        int objType = this.Abilities [i].HashID;
                        bw.Write (objType);
                        if (!bw.ContainSavedObject (objType))
                        {
                            bw.AddToSaveObject (objType);
                            this.Abilities [i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
        }
        if (this.SplashAbilities == null)
        {
            bw.Write (-1);
        }
        else
        {
            bw.Write (this.SplashAbilities.Count);
            for (int i = 0; i < this.SplashAbilities.Count; i++)
            {
                if (this.SplashAbilities [i] == null)
                    bw.Write (-1);
                else
                {
                    if (this.SplashAbilities [i].Static_ObjectID != 0)
                    {
                        bw.Write (-2);
                        bw.Write(this.SplashAbilities[i].Static_ObjectID);
                    }
                    else
                    {
                        int objType = this.SplashAbilities [i].HashID;
                        bw.Write (objType);
                        if (!bw.ContainSavedObject (objType))
                        {
                            bw.AddToSaveObject (objType);
                            this.SplashAbilities [i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
        }
        if (this.SelfAbilities == null)
        {
            bw.Write (-1);
        }
        else
        {
            bw.Write (this.SelfAbilities.Count);
            for (int i = 0; i < this.SelfAbilities.Count; i++)
            {
                if (this.SelfAbilities [i] == null)
                    bw.Write (-1);
                else
                {
                    if (this.SelfAbilities [i].Static_ObjectID != 0)
                    {
                        bw.Write (-2);
                        bw.Write(this.SelfAbilities[i].Static_ObjectID);
                    }
                    else
                    {
                        int objType = this.SelfAbilities [i].HashID;
                        bw.Write (objType);
                        if (!bw.ContainSavedObject (objType))
                        {
                            bw.AddToSaveObject (objType);
                            this.SelfAbilities [i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
        }
        // Enums are stored as their int32 value, so renumbering eTarget members changes what saved
        // data means.
        bw.Write ((int)this.SpellTarget);
        // Rarity uses the single-reference markers: -1 for null, -2 plus an id for a static
        // object, otherwise the object key and, the first time only, the object.
        if (this.Rarity == null)
            bw.Write (-1);
        else
        {
            if (this.Rarity.Static_ObjectID != 0)
            {
                bw.Write (-2);
                bw.Write(this.Rarity.Static_ObjectID);
            }
            else
            {
                int objType = this.Rarity.HashID;
                bw.Write (objType);
                if (!bw.ContainSavedObject (objType))
                {
                    bw.AddToSaveObject (objType);
                    this.Rarity.SerializeBinVersionSafe(bw);
                }
            }
        }
        // TargetSide sits between Rarity and EssenceCost in this layout, and the reader depends on
        // that position.
        bw.Write ((int)this.TargetSide);
        if (this.EssenceCost == null)
        {
            bw.Write (-1);
        }
        else
        {
            bw.Write (this.EssenceCost.Count);
            for (int i = 0; i < this.EssenceCost.Count; i++)
            {
                if (this.EssenceCost [i] == null)
                    bw.Write (-1);
                else
                {
                    if (this.EssenceCost [i].Static_ObjectID != 0)
                    {
                        bw.Write (-2);
                        bw.Write(this.EssenceCost[i].Static_ObjectID);
                    }
                    else
                    {
                        int objType = this.EssenceCost [i].HashID;
                        bw.Write (objType);
                        if (!bw.ContainSavedObject (objType))
                        {
                            bw.AddToSaveObject (objType);
                            this.EssenceCost [i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
        }
        if (this.DeckElements == null)
        {
            bw.Write (-1);
        }
        else
        {
            bw.Write (this.DeckElements.Count);
            for (int i = 0; i < this.DeckElements.Count; i++)
            {
                if (this.DeckElements [i] == null)
                    bw.Write (-1);
                else
                {
                    if (this.DeckElements [i].Static_ObjectID != 0)
                    {
                        bw.Write (-2);
                        bw.Write(this.DeckElements[i].Static_ObjectID);
                    }
                    else
                    {
                        int objType = this.DeckElements [i].HashID;
                        bw.Write (objType);
                        if (!bw.ContainSavedObject (objType))
                        {
                            bw.AddToSaveObject (objType);
                            this.DeckElements [i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
        }
        if (this.RequiredSpell == null)
            bw.Write (-1);
        else
        {
            if (this.RequiredSpell.Static_ObjectID != 0)
            {
                bw.Write (-2);
                bw.Write(this.RequiredSpell.Static_ObjectID);
            }
            else
            {
                int objType = this.RequiredSpell.HashID;
                bw.Write (objType);
                if (!bw.ContainSavedObject (objType))
                {
                    bw.AddToSaveObject (objType);
                    this.RequiredSpell.SerializeBinVersionSafe(bw);
                }
            }
        }
        if (this.SpellClass == null)
            bw.Write (-1);
        else
        {
            if (this.SpellClass.Static_ObjectID != 0)
            {
                bw.Write (-2);
                bw.Write(this.SpellClass.Static_ObjectID);
            }
            else
            {
                int objType = this.SpellClass.HashID;
                bw.Write (objType);
                if (!bw.ContainSavedObject (objType))
                {
                    bw.AddToSaveObject (objType);
                    this.SpellClass.SerializeBinVersionSafe(bw);
                }
            }
        }
        // ID, Name_TagID and Description_TagID follow as three raw int64 values, in this order.
        bw.Write (this.ID);
        bw.Write (this.Name_TagID);
        bw.Write (this.Description_TagID);
        if (this.Combo == null)
        {
            bw.Write (-1);
        }
        else
        {
            bw.Write (this.Combo.Count);
            for (int i = 0; i < this.Combo.Count; i++)
            {
                if (this.Combo [i] == null)
                    bw.Write (-1);
                else
                {
                    if (this.Combo [i].Static_ObjectID != 0)
                    {
                        bw.Write (-2);
                        bw.Write(this.Combo[i].Static_ObjectID);
                    }
                    else
                    {
                        int objType = this.Combo [i].HashID;
                        bw.Write (objType);
                        if (!bw.ContainSavedObject (objType))
                        {
                            bw.AddToSaveObject (objType);
                            this.Combo [i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes the versioned form to fileName, replacing any existing file.
    /// </summary>
    public override void SerializeToBinFileVersionSafe(string fileName)
    {
        System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }
    
    /// <summary>
    /// Compressed variant of the versioned file form.
    /// </summary>
    public override void SerializeToBinFileVersionSafeZip(string fileName)
    {
        System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
    }
    
    /// <summary>
    /// Each call uses a new writer, so the object-key table starts empty.
    /// </summary>
    public override byte[] SerializeBinVersionSafe()
    {
        using (GBufferWriter bw = new GBufferWriter())
        {
            SerializeBinVersionSafe (bw);
            return bw.ToArray ();
        }
    }

    public override byte[] SerializeBinVersionSafeZip()
    {
        using (GBufferWriter bw = new GBufferWriter())
        {
            SerializeBinVersionSafe (bw);
            return Utils.CompressData(bw.ToArray ());
        }
    }
    /// <summary>
    /// Writes the type name and a field count of 15. Each field then gets the number-pair key, the
    /// name-and-type key, a 4-byte slot, the value, and finally the position after the value
    /// patched into that slot. A reader that does not know a field's keys can jump to that
    /// position, so fields can be added, removed or reordered without breaking older data.
    /// </summary>
    public override void SerializeBinVersionSafe (GBufferWriter bw)
    {
        // The name is read by whoever creates the instance, and DeserializeBinVersionSafe starts
        // reading at the field count.
        bw.Write ("ComboSpellType");
        // 15 matches the number of field blocks written below, and DeserializeBinVersionSafe reads
        // exactly this many fields.
        bw.Write(15);
        // Both keys are written as strings, and the reader looks each one up in ReadField.
        bw.Write(Utils.GetHash(8610795666211787990L, 7457872468867730033L));
        bw.Write(Utils.GetHash("ElementCosts", "List<ElementCost>"));
        // PrevPos remembers where the slot is. The value written into it now is a placeholder,
        // overwritten once the field's end is known.
        int PrevPos = bw.Position;
        // The placeholder reserves exactly four bytes, which the int written later overwrites.
        bw.Write(PrevPos);
        if (this.ElementCosts == null)
        {
            bw.Write (-1);
        }
        else
        {
            bw.Write (this.ElementCosts.Count);
            for (int i = 0; i < this.ElementCosts.Count; i++)
            {
                if (this.ElementCosts [i] == null)
                    bw.Write (-1);
                else
                {
                    if (this.ElementCosts [i].Static_ObjectID != 0)
                    {
                        bw.Write (-2);
                        bw.Write(this.ElementCosts[i].Static_ObjectID);
                    }
                    else
                    {
                        int objType = this.ElementCosts [i].HashID;
                        bw.Write (objType);
                        if (!bw.ContainSavedObject (objType))
                        {
                            bw.AddToSaveObject (objType);
                            this.ElementCosts [i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
        }
        // Back-patch: jump to the slot, write the end offset, then return to the end so the next
        // field continues after this one. For example, a slot at 100 and a value ending at 130
        // store 130 at position 100.
        int newPos = bw.Position;
        bw.Position = PrevPos; bw.Write(newPos);
        bw.Position = newPos;
        // Each later block repeats the same pattern of key, key, slot, value and patch; only the
        // value encoding changes.
        bw.Write(Utils.GetHash(6160837588929665282L, 1549457072735065385L));
        bw.Write(Utils.GetHash("Abilities", "List<Ability>"));
        PrevPos = bw.Position;
        bw.Write(PrevPos);
        if (this.Abilities == null)
        {
            bw.Write (-1);
        }
        else
        {
            bw.Write (this.Abilities.Count);
            for (int i = 0; i < this.Abilities.Count; i++)
            {
                if (this.Abilities [i] == null)
                    bw.Write (-1);
                else
                {
                    if (this.Abilities [i].Static_ObjectID != 0)
                    {
                        bw.Write (-2);
                        bw.Write(this.Abilities[i].Static_ObjectID);
                    }
                    else
                    {
                        int objType = this.Abilities [i].HashID;
                        bw.Write (objType);
                        if (!bw.ContainSavedObject (objType))
                        {
                            bw.AddToSaveObject (objType);
                            this.Abilities [i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
        }
        newPos = bw.Position;
        bw.Position = PrevPos; bw.Write(newPos);
        bw.Position = newPos;
        bw.Write(Utils.GetHash(8630080350489942824L, 1549457072735065385L));
        bw.Write(Utils.GetHash("SplashAbilities", "List<Ability>"));
        PrevPos = bw.Position;
        bw.Write(PrevPos);
        if (this.SplashAbilities == null)
        {
            bw.Write (-1);
        }
        else
        {
            bw.Write (this.SplashAbilities.Count);
            for (int i = 0; i < this.SplashAbilities.Count; i++)
            {
                if (this.SplashAbilities [i] == null)
                    bw.Write (-1);
                else
                {
                    if (this.SplashAbilities [i].Static_ObjectID != 0)
                    {
                        bw.Write (-2);
                        bw.Write(this.SplashAbilities[i].Static_ObjectID);
                    }
                    else
                    {
                        int objType = this.SplashAbilities [i].HashID;
                        bw.Write (objType);
                        if (!bw.ContainSavedObject (objType))
                        {
                            bw.AddToSaveObject (objType);
                            this.SplashAbilities [i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
        }
        newPos = bw.Position;
        bw.Position = PrevPos; bw.Write(newPos);
        bw.Position = newPos;
        bw.Write(Utils.GetHash(7452546324668434866L, 1549457072735065385L));
        bw.Write(Utils.GetHash("SelfAbilities", "List<Ability>"));
        PrevPos = bw.Position;
        bw.Write(PrevPos);
        if (this.SelfAbilities == null)
        {
            bw.Write (-1);
        }
        else
        {
            bw.Write (this.SelfAbilities.Count);
            for (int i = 0; i < this.SelfAbilities.Count; i++)
            {
                if (this.SelfAbilities [i] == null)
                    bw.Write (-1);
                else
                {
                    if (this.SelfAbilities [i].Static_ObjectID != 0)
                    {
                        bw.Write (-2);
                        bw.Write(this.SelfAbilities[i].Static_ObjectID);
                    }
                    else
                    {
                        int objType = this.SelfAbilities [i].HashID;
                        bw.Write (objType);
                        if (!bw.ContainSavedObject (objType))
                        {
                            bw.AddToSaveObject (objType);
                            this.SelfAbilities [i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
        }
        newPos = bw.Position;
        bw.Position = PrevPos; bw.Write(newPos);
        bw.Position = newPos;
        // Fixed-size values still get a slot and end offset, so an unknown enum field can be
        // skipped like any other.
        bw.Write(Utils.GetHash(8610797081437069658L, 7890220924564594478L));
        bw.Write(Utils.GetHash("SpellTarget", "eTarget"));
        PrevPos = bw.Position;
        bw.Write(PrevPos);
        // The value is the enum's int32, which the ReadField delegate casts back.
        bw.Write ((int)this.SpellTarget);
        newPos = bw.Position;
        bw.Position = PrevPos; bw.Write(newPos);
        bw.Position = newPos;
        // Rarity's value is the single-reference marker sequence, and its nested object writes its
        // own name, count and keyed fields.
        bw.Write(Utils.GetHash(3417314002517179815L, 8611596524963923615L));
        bw.Write(Utils.GetHash("Rarity", "clRarity"));
        PrevPos = bw.Position;
        bw.Write(PrevPos);
        if (this.Rarity == null)
            bw.Write (-1);
        else
        {
            if (this.Rarity.Static_ObjectID != 0)
            {
                bw.Write (-2);
                bw.Write(this.Rarity.Static_ObjectID);
            }
            else
            {
                int objType = this.Rarity.HashID;
                bw.Write (objType);
                if (!bw.ContainSavedObject (objType))
                {
                    bw.AddToSaveObject (objType);
                    this.Rarity.SerializeBinVersionSafe(bw);
                }
            }
        }
        newPos = bw.Position;
        bw.Position = PrevPos; bw.Write(newPos);
        bw.Position = newPos;
        bw.Write(Utils.GetHash(2872243976608520241L, 1142861605478962539L));
        bw.Write(Utils.GetHash("TargetSide", "eTargetSide"));
        PrevPos = bw.Position;
        bw.Write(PrevPos);
        bw.Write ((int)this.TargetSide);
        newPos = bw.Position;
        bw.Position = PrevPos; bw.Write(newPos);
        bw.Position = newPos;
        bw.Write(Utils.GetHash(2792589030322210441L, 9202003789048149334L));
        bw.Write(Utils.GetHash("EssenceCost", "List<EssenceValue>"));
        PrevPos = bw.Position;
        bw.Write(PrevPos);
        if (this.EssenceCost == null)
        {
            bw.Write (-1);
        }
        else
        {
            bw.Write (this.EssenceCost.Count);
            for (int i = 0; i < this.EssenceCost.Count; i++)
            {
                if (this.EssenceCost [i] == null)
                    bw.Write (-1);
                else
                {
                    if (this.EssenceCost [i].Static_ObjectID != 0)
                    {
                        bw.Write (-2);
                        bw.Write(this.EssenceCost[i].Static_ObjectID);
                    }
                    else
                    {
                        int objType = this.EssenceCost [i].HashID;
                        bw.Write (objType);
                        if (!bw.ContainSavedObject (objType))
                        {
                            bw.AddToSaveObject (objType);
                            this.EssenceCost [i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
        }
        newPos = bw.Position;
        bw.Position = PrevPos; bw.Write(newPos);
        bw.Position = newPos;
        bw.Write(Utils.GetHash(3968494502976613880L, 6884320285546867952L));
        bw.Write(Utils.GetHash("DeckElements", "List<CardCost>"));
        PrevPos = bw.Position;
        bw.Write(PrevPos);
        if (this.DeckElements == null)
        {
            bw.Write (-1);
        }
        else
        {
            bw.Write (this.DeckElements.Count);
            for (int i = 0; i < this.DeckElements.Count; i++)
            {
                if (this.DeckElements [i] == null)
                    bw.Write (-1);
                else
                {
                    if (this.DeckElements [i].Static_ObjectID != 0)
                    {
                        bw.Write (-2);
                        bw.Write(this.DeckElements[i].Static_ObjectID);
                    }
                    else
                    {
                        int objType = this.DeckElements [i].HashID;
                        bw.Write (objType);
                        if (!bw.ContainSavedObject (objType))
                        {
                            bw.AddToSaveObject (objType);
                            this.DeckElements [i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
        }
        newPos = bw.Position;
        bw.Position = PrevPos; bw.Write(newPos);
        bw.Position = newPos;
        bw.Write(Utils.GetHash(2241380351589150172L, 7313750913502808668L));
        bw.Write(Utils.GetHash("RequiredSpell", "SpellType"));
        PrevPos = bw.Position;
        bw.Write(PrevPos);
        if (this.RequiredSpell == null)
            bw.Write (-1);
        else
        {
            if (this.RequiredSpell.Static_ObjectID != 0)
            {
                bw.Write (-2);
                bw.Write(this.RequiredSpell.Static_ObjectID);
            }
            else
            {
                int objType = this.RequiredSpell.HashID;
                bw.Write (objType);
                if (!bw.ContainSavedObject (objType))
                {
                    bw.AddToSaveObject (objType);
                    this.RequiredSpell.SerializeBinVersionSafe(bw);
                }
            }
        }
        newPos = bw.Position;
        bw.Position = PrevPos; bw.Write(newPos);
        bw.Position = newPos;
        bw.Write(Utils.GetHash(511999034773403095L, 1011866850113536055L));
        bw.Write(Utils.GetHash("SpellClass", "SpellClass"));
        PrevPos = bw.Position;
        bw.Write(PrevPos);
        if (this.SpellClass == null)
            bw.Write (-1);
        else
        {
            if (this.SpellClass.Static_ObjectID != 0)
            {
                bw.Write (-2);
                bw.Write(this.SpellClass.Static_ObjectID);
            }
            else
            {
                int objType = this.SpellClass.HashID;
                bw.Write (objType);
                if (!bw.ContainSavedObject (objType))
                {
                    bw.AddToSaveObject (objType);
                    this.SpellClass.SerializeBinVersionSafe(bw);
                }
            }
        }
        newPos = bw.Position;
        bw.Position = PrevPos; bw.Write(newPos);
        bw.Position = newPos;
        // ID, Name and Description each form their own keyed block around a single int64.
        bw.Write(Utils.GetHash(3854986338613201393L, 8L));
        bw.Write(Utils.GetHash("ID", "long"));
        PrevPos = bw.Position;
        bw.Write(PrevPos);
        bw.Write (this.ID);
        newPos = bw.Position;
        bw.Position = PrevPos; bw.Write(newPos);
        bw.Position = newPos;
        bw.Write(Utils.GetHash(8034326776488789977L, 8L));
        bw.Write(Utils.GetHash("Name", "long"));
        PrevPos = bw.Position;
        bw.Write(PrevPos);
        bw.Write (this.Name_TagID);
        newPos = bw.Position;
        bw.Position = PrevPos; bw.Write(newPos);
        bw.Position = newPos;
        bw.Write(Utils.GetHash(1699941084605888104L, 8L));
        bw.Write(Utils.GetHash("Description", "long"));
        PrevPos = bw.Position;
        bw.Write(PrevPos);
        bw.Write (this.Description_TagID);
        newPos = bw.Position;
        bw.Position = PrevPos; bw.Write(newPos);
        bw.Position = newPos;
        bw.Write(Utils.GetHash(4983058646708730781L, 7313750913502808668L));
        bw.Write(Utils.GetHash("Combo", "List<SpellType>"));
        PrevPos = bw.Position;
        bw.Write(PrevPos);
        if (this.Combo == null)
        {
            bw.Write (-1);
        }
        else
        {
            bw.Write (this.Combo.Count);
            for (int i = 0; i < this.Combo.Count; i++)
            {
                if (this.Combo [i] == null)
                    bw.Write (-1);
                else
                {
                    if (this.Combo [i].Static_ObjectID != 0)
                    {
                        bw.Write (-2);
                        bw.Write(this.Combo[i].Static_ObjectID);
                    }
                    else
                    {
                        int objType = this.Combo [i].HashID;
                        bw.Write (objType);
                        if (!bw.ContainSavedObject (objType))
                        {
                            bw.AddToSaveObject (objType);
                            this.Combo [i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
        }
        newPos = bw.Position;
        bw.Position = PrevPos; bw.Write(newPos);
        bw.Position = newPos;
    }
    /// <summary>
    /// Does nothing when the file is missing, so current field values stay as they are.
    /// </summary>
    public override void DeserializeFromBinFile(string fileName)
    {
        if (System.IO.File.Exists(fileName))
            DeserializeBin(System.IO.File.ReadAllBytes(fileName));
    }

    /// <summary>
    /// Decompresses before reading; the file must hold the output of SerializeToBinFileZip.
    /// </summary>
    public override void DeserializeFromBinFileZip(string fileName)
    {
        if (System.IO.File.Exists(fileName))
            DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
    }

    /// <summary>
    /// Wraps the bytes in a reader that is disposed when reading ends.
    /// </summary>
    public override void DeserializeBin(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
            DeserializeBin(br);
        }
    }

    /// <summary>
    /// Decompresses and then reads the fixed-order layout.
    /// </summary>
    public override void DeserializeBinZip(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
        {
            DeserializeBin(br);
        }
    }
    /// <summary>
    /// Reads the fields in the order SerializeBin writes them after its type name, with no keys, so
    /// it only reads data produced by the same field layout. Lists and references use the same
    /// markers as the ReadField delegates, and nested objects are read through their version-safe
    /// readers.
    /// </summary>
    public override void DeserializeBin(GBufferReader br)
    {
        int objType; int count;
        // Reading starts directly at the ElementCosts count.
        count = br.ReadInt32();
        if (count == -1) { this.ElementCosts = null; }
        else
        {
            this.ElementCosts = new List<ElementCost>();
            for (int i = 0; i < count; i++)
            {
                objType = br.ReadInt32();
                if (objType == -1)
                {
                    this.ElementCosts.Add(null);
                }
                else if (objType == -2)
                {
                    long objID; objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        this.ElementCosts.Add((ElementCost)ClassCreator.StaticObjects[objID]);
                    else
                        this.ElementCosts.Add(null);
                }

                else
                {
                    // The shared-object check runs only after -1 and -2 are ruled out, because any
                    // other value is an object key.
                    if (br.ContainReadObject(objType))
                    {
                        this.ElementCosts.Add ((ElementCost)br.GetReadObject (objType));
                    }
                    else
                    {
                        // The class name is present only on an object's first appearance, as the
                        // writer's ContainSavedObject check decides.
                        string objName = (string)br.ReadString();
                        ElementCost ParentObj;
                        ParentObj = ClassCreator.Create (objName) as ElementCost;
                        if (ParentObj != null)
                        {
                            br.AddToReadObject (objType, ParentObj);
                            ParentObj.DeserializeBinVersionSafe(br);
                        }
                        this.ElementCosts.Add (ParentObj);
                    }
                }
            }
        }
        count = br.ReadInt32();
        if (count == -1) { this.Abilities = null; }
        else
        {
            this.Abilities = new List<Ability>();
            for (int i = 0; i < count; i++)
            {
                objType = br.ReadInt32();
                if (objType == -1)
                {
                    this.Abilities.Add(null);
                }
                else if (objType == -2)
                {
                    long objID; objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        this.Abilities.Add((Ability)ClassCreator.StaticObjects[objID]);
                    else
                        this.Abilities.Add(null);
                }

                else
                {
                    if (br.ContainReadObject(objType))
                    {
                        this.Abilities.Add ((Ability)br.GetReadObject (objType));
                    }
                    else
                    {
                        string objName = (string)br.ReadString();
                        Ability ParentObj;
                        ParentObj = ClassCreator.Create (objName) as Ability;
                        if (ParentObj != null)
                        {
                            br.AddToReadObject (objType, ParentObj);
                            ParentObj.DeserializeBinVersionSafe(br);
                        }
                        this.Abilities.Add (ParentObj);
                    }
                }
            }
        }
        count = br.ReadInt32();
        if (count == -1) { this.SplashAbilities = null; }
        else
        {
            this.SplashAbilities = new List<Ability>();
            for (int i = 0; i < count; i++)
            {
                objType = br.ReadInt32();
                if (objType == -1)
                {
                    this.SplashAbilities.Add(null);
                }
                else if (objType == -2)
                {
                    long objID; objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        this.SplashAbilities.Add((Ability)ClassCreator.StaticObjects[objID]);
                    else
                        this.SplashAbilities.Add(null);
                }

                else
                {
                    if (br.ContainReadObject(objType))
                    {
                        this.SplashAbilities.Add ((Ability)br.GetReadObject (objType));
                    }
                    else
                    {
                        string objName = (string)br.ReadString();
                        Ability ParentObj;
                        ParentObj = ClassCreator.Create (objName) as Ability;
                        if (ParentObj != null)
                        {
                            br.AddToReadObject (objType, ParentObj);
                            ParentObj.DeserializeBinVersionSafe(br);
                        }
                        this.SplashAbilities.Add (ParentObj);
                    }
                }
            }
        }
        count = br.ReadInt32();
        if (count == -1) { this.SelfAbilities = null; }
        else
        {
            this.SelfAbilities = new List<Ability>();
            for (int i = 0; i < count; i++)
            {
                objType = br.ReadInt32();
                if (objType == -1)
                {
                    this.SelfAbilities.Add(null);
                }
                else if (objType == -2)
                {
                    long objID; objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        this.SelfAbilities.Add((Ability)ClassCreator.StaticObjects[objID]);
                    else
                        this.SelfAbilities.Add(null);
                }

                else
                {
                    if (br.ContainReadObject(objType))
                    {
                        this.SelfAbilities.Add ((Ability)br.GetReadObject (objType));
                    }
                    else
                    {
                        string objName = (string)br.ReadString();
                        Ability ParentObj;
                        ParentObj = ClassCreator.Create (objName) as Ability;
                        if (ParentObj != null)
                        {
                            br.AddToReadObject (objType, ParentObj);
                            ParentObj.DeserializeBinVersionSafe(br);
                        }
                        this.SelfAbilities.Add (ParentObj);
                    }
                }
            }
        }
        // SpellTarget comes right after the four lists and before Rarity. Moving it here or in
        // SerializeBin alone misaligns every later field.
        this.SpellTarget = (eTarget)br.ReadInt32();
        objType = br.ReadInt32();
        if (objType == -1) { this.Rarity = null; }

        else if (objType == -2)
        {
            long objID; objID = br.ReadInt64();
            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                this.Rarity = (clRarity)ClassCreator.StaticObjects[objID];
            else
                this.Rarity = null;
        }

        else
        {
            if (br.ContainReadObject(objType))
            {
                this.Rarity = (clRarity)br.GetReadObject (objType);
            }
            else
            {
                string objName = (string)br.ReadString();
                this.Rarity = ClassCreator.Create (objName) as clRarity;
                if (this.Rarity != null)
                {
                    br.AddToReadObject (objType, this.Rarity);
                    this.Rarity.DeserializeBinVersionSafe(br);
                }
            }
        }
        // TargetSide is read between Rarity and EssenceCost, matching the writer.
        this.TargetSide = (eTargetSide)br.ReadInt32();
        count = br.ReadInt32();
        if (count == -1) { this.EssenceCost = null; }
        else
        {
            this.EssenceCost = new List<EssenceValue>();
            for (int i = 0; i < count; i++)
            {
                objType = br.ReadInt32();
                if (objType == -1)
                {
                    this.EssenceCost.Add(null);
                }
                else if (objType == -2)
                {
                    long objID; objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        this.EssenceCost.Add((EssenceValue)ClassCreator.StaticObjects[objID]);
                    else
                        this.EssenceCost.Add(null);
                }

                else
                {
                    if (br.ContainReadObject(objType))
                    {
                        this.EssenceCost.Add ((EssenceValue)br.GetReadObject (objType));
                    }
                    else
                    {
                        string objName = (string)br.ReadString();
                        EssenceValue ParentObj;
                        ParentObj = ClassCreator.Create (objName) as EssenceValue;
                        if (ParentObj != null)
                        {
                            br.AddToReadObject (objType, ParentObj);
                            ParentObj.DeserializeBinVersionSafe(br);
                        }
                        this.EssenceCost.Add (ParentObj);
                    }
                }
            }
        }
        count = br.ReadInt32();
        if (count == -1) { this.DeckElements = null; }
        else
        {
            this.DeckElements = new List<CardCost>();
            for (int i = 0; i < count; i++)
            {
                objType = br.ReadInt32();
                if (objType == -1)
                {
                    this.DeckElements.Add(null);
                }
                else if (objType == -2)
                {
                    long objID; objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        this.DeckElements.Add((CardCost)ClassCreator.StaticObjects[objID]);
                    else
                        this.DeckElements.Add(null);
                }

                else
                {
                    if (br.ContainReadObject(objType))
                    {
                        this.DeckElements.Add ((CardCost)br.GetReadObject (objType));
                    }
                    else
                    {
                        string objName = (string)br.ReadString();
                        CardCost ParentObj;
                        ParentObj = ClassCreator.Create (objName) as CardCost;
                        if (ParentObj != null)
                        {
                            br.AddToReadObject (objType, ParentObj);
                            ParentObj.DeserializeBinVersionSafe(br);
                        }
                        this.DeckElements.Add (ParentObj);
                    }
                }
            }
        }
        objType = br.ReadInt32();
        if (objType == -1) { this.RequiredSpell = null; }

        else if (objType == -2)
        {
            long objID; objID = br.ReadInt64();
            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                this.RequiredSpell = (SpellType)ClassCreator.StaticObjects[objID];
            else
                this.RequiredSpell = null;
        }

        else
        {
            if (br.ContainReadObject(objType))
            {
                this.RequiredSpell = (SpellType)br.GetReadObject (objType);
            }
            else
            {
                string objName = (string)br.ReadString();
                this.RequiredSpell = ClassCreator.Create (objName) as SpellType;
                if (this.RequiredSpell != null)
                {
                    br.AddToReadObject (objType, this.RequiredSpell);
                    this.RequiredSpell.DeserializeBinVersionSafe(br);
                }
            }
        }
        objType = br.ReadInt32();
        if (objType == -1) { this.SpellClass = null; }

        else if (objType == -2)
        {
            long objID; objID = br.ReadInt64();
            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                this.SpellClass = (SpellClass)ClassCreator.StaticObjects[objID];
            else
                this.SpellClass = null;
        }

        else
        {
            if (br.ContainReadObject(objType))
            {
                this.SpellClass = (SpellClass)br.GetReadObject (objType);
            }
            else
            {
                string objName = (string)br.ReadString();
                this.SpellClass = ClassCreator.Create (objName) as SpellClass;
                if (this.SpellClass != null)
                {
                    br.AddToReadObject (objType, this.SpellClass);
                    this.SpellClass.DeserializeBinVersionSafe(br);
                }
            }
        }
        // The three int64 values are read in the order ID, name tag, description tag.
        this.ID = br.ReadInt64();
        this.Name_TagID = br.ReadInt64();
        this.Description_TagID = br.ReadInt64();
        count = br.ReadInt32();
        if (count == -1) { this.Combo = null; }
        else
        {
            this.Combo = new List<SpellType>();
            for (int i = 0; i < count; i++)
            {
                objType = br.ReadInt32();
                if (objType == -1)
                {
                    this.Combo.Add(null);
                }
                else if (objType == -2)
                {
                    long objID; objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        this.Combo.Add((SpellType)ClassCreator.StaticObjects[objID]);
                    else
                        this.Combo.Add(null);
                }

                else
                {
                    if (br.ContainReadObject(objType))
                    {
                        this.Combo.Add ((SpellType)br.GetReadObject (objType));
                    }
                    else
                    {
                        string objName = (string)br.ReadString();
                        SpellType ParentObj;
                        ParentObj = ClassCreator.Create (objName) as SpellType;
                        if (ParentObj != null)
                        {
                            br.AddToReadObject (objType, ParentObj);
                            ParentObj.DeserializeBinVersionSafe(br);
                        }
                        this.Combo.Add (ParentObj);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads a fixed-order stream into a new instance.
    /// </summary>
    public static ComboSpellType DeserializeObject(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
            return DeserializeObject(br);
        }
    }
    /// <summary>
    /// Builds a new instance, which raises OnObjectCreated before any field is read, and then fills
    /// it in place.
    /// </summary>
    public static ComboSpellType DeserializeObject(GBufferReader br)
    {
        ComboSpellType Obj = new ComboSpellType ();
        Obj.DeserializeBin (br);
        return Obj;
    }

    /// <summary>
    /// Reads the field count and then that many keyed fields. Any exception stops the loop, is
    /// logged through Error.AddError, and makes the result false. Fields read before the failure
    /// keep their new values, so a false result can leave the object partly updated.
    /// </summary>
    public override bool DeserializeBinVersionSafe(GBufferReader br)
    {
        bool result = true;
        try
        {
            // The count comes from the stream, not from this class, so data written with more or
            // fewer fields still reads.
            int fieldCount = br.ReadInt32();
            for (int i = 0; i < fieldCount; i++)
            {
                DeserializeFieldVersionSafe(br);
            }
        }
        catch (System.Exception ex)
        {
            // The failure is reported through the return value and the error log, and is not
            // rethrown.
            result = false;
            Error.AddError(ex.Message, "");
        }
        return result;
    }

    /// <summary>
    /// Reads the two key strings and the end offset that SerializeBinVersionSafe wrote. The first
    /// key is tried first, then the second. When neither is in ReadField, the reader jumps to the
    /// end offset, so an unknown field costs one skip instead of breaking the rest of the stream.
    /// </summary>
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
        // The first key is the hash of the number pair, and ReadField holds entries under both
        // forms.
        string hashName = br.ReadString();
        string hashID = br.ReadString();
        // nextPos is the end offset that was patched into the field's slot when it was written.
        int nextPos = br.ReadInt32();
        
        // A matching delegate reads the value and leaves the reader at the field's end; nextPos is
        // not used on this path.
        if (ReadField.ContainsKey(hashName))
        {
            ReadField[hashName] (br, this); return;
        }
        
        // This message is logged whenever the first key misses, even if the second key then
        // succeeds.
        Error.AddError("DeserializeBinVersionSafe: HashID ComboSpellType." + hashID + " not found. Try load by hashName...", "");
        if (ReadField.ContainsKey(hashID))
        {
            ReadField [hashID] (br, this); return;
        }
        Error.AddError("DeserializeBinVersionSafe: HashName ComboSpellType." + hashID + " not found. Goto next field.", "");
        // Jumping to nextPos discards the unknown field's value without needing to know how it is
        // encoded.
        br.Position = nextPos; return;
    }

    /// <summary>
    /// Does nothing when the file is missing; otherwise it decompresses and reads the versioned
    /// fields.
    /// </summary>
    public override void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
        if (System.IO.File.Exists(fileName))
            DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
        
    }

    public override void DeserializeFromBinFileVersionSafe(string fileName)
    {
        if (System.IO.File.Exists(fileName))
            DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
    }

    /// <summary>
    /// Reads versioned fields from the bytes; the success flag from the reader overload is not
    /// passed on.
    /// </summary>
    public override void DeserializeBinVersionSafe(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
            DeserializeBinVersionSafe(br);
        }
    }

    public override void DeserializeBinVersionSafeZip(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
        {
            DeserializeBinVersionSafe(br);
        }
    }

    /// <summary>
    /// Builds an instance from versioned bytes.
    /// </summary>
    public static ComboSpellType DeserializeObjectVersionSafe(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
            return DeserializeObjectVersionSafe(br);
        }
    }
    /// <summary>
    /// Returns the instance even when reading failed; only the error log records the failure.
    /// </summary>
    public static ComboSpellType DeserializeObjectVersionSafe(GBufferReader br)
    {
        ComboSpellType Obj = new ComboSpellType ();
        Obj.DeserializeBinVersionSafe (br);
        return Obj;
    }
    /// <summary>
    /// Adds to the progress maximum the number of items Save writes, under the same conditions Save
    /// uses. Every non-null list adds three (header, count, end) plus one per entry, or an entry's
    /// own count on its first occurrence. For example, ElementCosts with two static entries, and
    /// every other field null, default or zero, adds 2 + 5 = 7, matching the seven items Save
    /// writes.
    /// </summary>
    public override void CalcMaxSize (ProgressCalc pc)
    {
        // One unit for the object's open item; the matching unit for its end item is added last.
        pc.MaxValue++;
        if (this.ElementCosts != null)
        {
            // These two units, with the one after the loop, match the list's open item, Count item
            // and end item.
            pc.IncMax (1);
            pc.IncMax (1);
            for (int i = 0; i < this.ElementCosts.Count; i++)
            {
                if (this.ElementCosts [i] != null)
                {
                    if (this.ElementCosts [i].ElementCost_ObjectID != 0)
                    {
                        pc.IncMax (1); // Object static
                    } else if (!pc.ObjSet.Contains (this.ElementCosts [i].GetHashCode ()))
                    {
                        // pc.ObjSet records the hash codes of objects already counted. A shared
                        // element is counted in full once and as one reference item after that,
                        // matching Save's use of fs.ObjSet.
                        pc.ObjSet.Add (this.ElementCosts [i].GetHashCode ());
                        this.ElementCosts [i].CalcMaxSize (pc);
                    } else
                    {
                        pc.IncMax (1); // Object ref
                    }
                } else
                {
                    pc.IncMax (1); // Object null
                }
            }
            pc.IncMax (1);
        }
        if (this.Abilities != null)
        {
            pc.IncMax (1);
            pc.IncMax (1);
            for (int i = 0; i < this.Abilities.Count; i++)
            {
                if (this.Abilities [i] != null)
                {
                    if (this.Abilities [i].Ability_ObjectID != 0)
                    {
                        pc.IncMax (1); // Object static
                    } else if (!pc.ObjSet.Contains (this.Abilities [i].GetHashCode ()))
                    {
                        pc.ObjSet.Add (this.Abilities [i].GetHashCode ());
                        this.Abilities [i].CalcMaxSize (pc);
                    } else
                    {
                        pc.IncMax (1); // Object ref
                    }
                } else
                {
                    pc.IncMax (1); // Object null
                }
            }
            pc.IncMax (1);
        }
        if (this.SplashAbilities != null)
        {
            pc.IncMax (1);
            pc.IncMax (1);
            for (int i = 0; i < this.SplashAbilities.Count; i++)
            {
                if (this.SplashAbilities [i] != null)
                {
                    if (this.SplashAbilities [i].Ability_ObjectID != 0)
                    {
                        pc.IncMax (1); // Object static
                    } else if (!pc.ObjSet.Contains (this.SplashAbilities [i].GetHashCode ()))
                    {
                        pc.ObjSet.Add (this.SplashAbilities [i].GetHashCode ());
                        this.SplashAbilities [i].CalcMaxSize (pc);
                    } else
                    {
                        pc.IncMax (1); // Object ref
                    }
                } else
                {
                    pc.IncMax (1); // Object null
                }
            }
            pc.IncMax (1);
        }
        if (this.SelfAbilities != null)
        {
            pc.IncMax (1);
            pc.IncMax (1);
            for (int i = 0; i < this.SelfAbilities.Count; i++)
            {
                if (this.SelfAbilities [i] != null)
                {
                    if (this.SelfAbilities [i].Ability_ObjectID != 0)
                    {
                        pc.IncMax (1); // Object static
                    } else if (!pc.ObjSet.Contains (this.SelfAbilities [i].GetHashCode ()))
                    {
                        pc.ObjSet.Add (this.SelfAbilities [i].GetHashCode ());
                        this.SelfAbilities [i].CalcMaxSize (pc);
                    } else
                    {
                        pc.IncMax (1); // Object ref
                    }
                } else
                {
                    pc.IncMax (1); // Object null
                }
            }
            pc.IncMax (1);
        }
        // Default enum values and zero ids are not written by Save, so they add nothing here.
        if (this.SpellTarget != eTarget.Single)
        {
            pc.IncMax (1);
        }
        // A single reference adds one unit for a static id or a repeat. On first occurrence it
        // adds nothing here and lets the nested object count itself.
        if (this.Rarity != null)
        {
            if (this.Rarity.clRarity_ObjectID != 0)
            {
                pc.IncMax (1); // Object static
            } else if (!pc.ObjSet.Contains (this.Rarity.GetHashCode ()))
            {
                pc.ObjSet.Add (this.Rarity.GetHashCode ());
                this.Rarity.CalcMaxSize (pc);
            } else
            {
                pc.IncMax (1); // Object ref
            }
        }
        if (this.TargetSide != eTargetSide.Friend)
        {
            pc.IncMax (1);
        }
        if (this.EssenceCost != null)
        {
            pc.IncMax (1);
            pc.IncMax (1);
            for (int i = 0; i < this.EssenceCost.Count; i++)
            {
                if (this.EssenceCost [i] != null)
                {
                    if (this.EssenceCost [i].EssenceValue_ObjectID != 0)
                    {
                        pc.IncMax (1); // Object static
                    } else if (!pc.ObjSet.Contains (this.EssenceCost [i].GetHashCode ()))
                    {
                        pc.ObjSet.Add (this.EssenceCost [i].GetHashCode ());
                        this.EssenceCost [i].CalcMaxSize (pc);
                    } else
                    {
                        pc.IncMax (1); // Object ref
                    }
                } else
                {
                    pc.IncMax (1); // Object null
                }
            }
            pc.IncMax (1);
        }
        if (this.DeckElements != null)
        {
            pc.IncMax (1);
            pc.IncMax (1);
            for (int i = 0; i < this.DeckElements.Count; i++)
            {
                if (this.DeckElements [i] != null)
                {
                    if (this.DeckElements [i].CardCost_ObjectID != 0)
                    {
                        pc.IncMax (1); // Object static
                    } else if (!pc.ObjSet.Contains (this.DeckElements [i].GetHashCode ()))
                    {
                        pc.ObjSet.Add (this.DeckElements [i].GetHashCode ());
                        this.DeckElements [i].CalcMaxSize (pc);
                    } else
                    {
                        pc.IncMax (1); // Object ref
                    }
                } else
                {
                    pc.IncMax (1); // Object null
                }
            }
            pc.IncMax (1);
        }
        if (this.RequiredSpell != null)
        {
            if (this.RequiredSpell.SpellType_ObjectID != 0)
            {
                pc.IncMax (1); // Object static
            } else if (!pc.ObjSet.Contains (this.RequiredSpell.GetHashCode ()))
            {
                pc.ObjSet.Add (this.RequiredSpell.GetHashCode ());
                this.RequiredSpell.CalcMaxSize (pc);
            } else
            {
                pc.IncMax (1); // Object ref
            }
        }
        if (this.SpellClass != null)
        {
            if (this.SpellClass.SpellClass_ObjectID != 0)
            {
                pc.IncMax (1); // Object static
            } else if (!pc.ObjSet.Contains (this.SpellClass.GetHashCode ()))
            {
                pc.ObjSet.Add (this.SpellClass.GetHashCode ());
                this.SpellClass.CalcMaxSize (pc);
            } else
            {
                pc.IncMax (1); // Object ref
            }
        }
        // ID, Name and Description each add one unit only when non-zero, as in Save.
        if (this.ID != 0)
        {
            pc.IncMax (1);
        }
        if (this.Name_TagID != 0)
        {
            pc.IncMax (1);
        }
        if (this.Description_TagID != 0)
        {
            pc.IncMax (1);
        }
        if (this.Combo != null)
        {
            pc.IncMax (1);
            pc.IncMax (1);
            for (int i = 0; i < this.Combo.Count; i++)
            {
                if (this.Combo [i] != null)
                {
                    if (this.Combo [i].SpellType_ObjectID != 0)
                    {
                        pc.IncMax (1); // Object static
                    } else if (!pc.ObjSet.Contains (this.Combo [i].GetHashCode ()))
                    {
                        pc.ObjSet.Add (this.Combo [i].GetHashCode ());
                        this.Combo [i].CalcMaxSize (pc);
                    } else
                    {
                        pc.IncMax (1); // Object ref
                    }
                } else
                {
                    pc.IncMax (1); // Object null
                }
            }
            pc.IncMax (1);
        }
        // This unit matches the end item Save writes for the object.
        pc.MaxValue++;
    }
    /// <summary>
    /// When a ProgressCalc is supplied, computes the progress maximum first. It then builds the
    /// whole item stream in memory and writes the file only after saving finishes, so an exception
    /// during saving leaves an existing file as it was.
    /// </summary>
    public override void Save(string fileName, ProgressCalc prg = null)
    {
        // CalcMaxSize is called before saving so the total is known when progress starts.
        if (prg != null)
            CalcMaxSize (prg);
        byte[] data = null;
        using (FileStringSaver fileSaver = new FileStringSaver (prg))
        {
            // The root is saved under the name ComboSpellType with this class's ID string and its
            // own hash code as the object hash.
            Save(fileSaver, "ComboSpellType", "2F27615B5C033968", ((uint)GetHashCode()).ToString());
            data = fileSaver.ToArray();
        }
        System.IO.File.WriteAllBytes (fileName, data);
    }
    /// <summary>
    /// Streams items straight to fileName through the saver instead of writing all the bytes at the
    /// end.
    /// </summary>
    public override void SaveStr(string fileName, ProgressCalc prg = null)
    {
        if (prg != null)
            CalcMaxSize (prg);
        using (FileStringSaver fileSaver = new FileStringSaver(fileName, prg))
        {
            Save(fileSaver, "ComboSpellType", "2F27615B5C033968", ((uint)GetHashCode()).ToString());
        }
    }

    /// <summary>
    /// Writes an open item, each field that is set, and an end item; Load reads this shape back. A
    /// root call, or a single-reference field that passes objID, gets a full class header. A nested
    /// list element is called with an empty objID and gets only its name, key and hash.
    /// </summary>
    public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
        FSItem item;
        // A non-empty objID selects the full header, which includes this class's ID string.
        if (objID != "")
        {
            item = new FSItem ('O');
            item.Name = objName;
            item.FieldType = "Class";
            item.ClassID = "2F27615B5C033968";
            item.FieldID = objID;
            item.KeyValue = key;
            item.Hash = objHash;
            fs.Write (item);
        }
        else
        {
            // List elements reach this branch; their header carries only the name, key and hash.
            item = new FSItem ('O');
            item.Name = objName;
            item.KeyValue = key;
            item.Hash = objHash;
            fs.Write (item);
        }
        // A null list writes nothing, and Load then leaves that field as it was.
        if (this.ElementCosts != null)
        {
            item = new FSItem ('O');
            item.Name = "ElementCosts";
            item.FieldID = "777FB1095606D4D6";
            item.ListType = "List";
            item.FieldType = "Class";
            item.ClassID = "677FAF7F3706CA71";
            // The list's own hash code is cast to uint and stored as decimal text.
            item.Hash = ((uint)this.ElementCosts.GetHashCode ()).ToString ();
            fs.Write (item);
            {
                // The Count item comes right after the open item, and Load reads it first to size
                // the list.
                item = new FSItem('P');
                item.Name = "Count";
                item.FieldType = "Int";
                item.Value = this.ElementCosts.Count.ToString();
                fs.Write (item);
            }
            for (int i = 0; i < this.ElementCosts.Count; i++)
            {
                if (this.ElementCosts [i] != null)
                {
                    // Static entries are written as a property carrying only the static id.
                    if (this.ElementCosts [i].ElementCost_ObjectID != 0)
                    {
                        item = new FSItem ('P');
                        item.Name = "ElementCosts[" + i + "]";
                        item.StaticID = this.ElementCosts [i].ElementCost_ObjectID.ToString ();
                        fs.Write (item);
                    } else if (!fs.ObjSet.Contains (this.ElementCosts [i].GetHashCode ()))
                    {
                        // The hash is recorded before the nested Save, so a reference back to this
                        // entry from inside its own fields is written as a hash-only property.
                        fs.ObjSet.Add (this.ElementCosts [i].GetHashCode ());
                        this.ElementCosts [i].Save(fs, "ElementCosts[" + i + "]", "", ((uint)this.ElementCosts [i].GetHashCode()).ToString());
                    } else
                    {
                        // A repeat writes a property with the hash only; Load finds the object
                        // already built under that hash.
                        item = new FSItem ('P');
                        item.Name = "ElementCosts[" + i + "]";
                        item.Hash = ((uint)this.ElementCosts [i].GetHashCode ()).ToString ();
                        fs.Write (item);
                    }
                } else
                {
                    // A null entry becomes a property whose value is the text null. Load leaves
                    // that slot null because the item has no static id, no known hash, and is a
                    // property rather than an open item.
                    item = new FSItem ('P');
                    item.Name = "ElementCosts[" + i + "]";
                    item.Value = "null";
                    fs.Write (item);
                }
            }
            // The end item repeats the list's field ID, and Load stops at the end item carrying
            // that ID.
            item = new FSItem ('E');
            item.Name = "ElementCosts";
            item.FieldID = "777FB1095606D4D6";
            fs.Write (item);
        }
        // Abilities, SplashAbilities and SelfAbilities carry the same element class tag but
        // different field IDs, and Load's switch keys on the field ID.
        if (this.Abilities != null)
        {
            item = new FSItem ('O');
            item.Name = "Abilities";
            item.FieldID = "557FB1254706D902";
            item.ListType = "List";
            item.FieldType = "Class";
            item.ClassID = "1580C6FF8F171529";
            item.Hash = ((uint)this.Abilities.GetHashCode ()).ToString ();
            fs.Write (item);
            {
                item = new FSItem('P');
                item.Name = "Count";
                item.FieldType = "Int";
                item.Value = this.Abilities.Count.ToString();
                fs.Write (item);
            }
            for (int i = 0; i < this.Abilities.Count; i++)
            {
                if (this.Abilities [i] != null)
                {
                    if (this.Abilities [i].Ability_ObjectID != 0)
                    {
                        item = new FSItem ('P');
                        item.Name = "Abilities[" + i + "]";
                        item.StaticID = this.Abilities [i].Ability_ObjectID.ToString ();
                        fs.Write (item);
                    } else if (!fs.ObjSet.Contains (this.Abilities [i].GetHashCode ()))
                    {
                        fs.ObjSet.Add (this.Abilities [i].GetHashCode ());
                        this.Abilities [i].Save(fs, "Abilities[" + i + "]", "", ((uint)this.Abilities [i].GetHashCode()).ToString());
                    } else
                    {
                        item = new FSItem ('P');
                        item.Name = "Abilities[" + i + "]";
                        item.Hash = ((uint)this.Abilities [i].GetHashCode ()).ToString ();
                        fs.Write (item);
                    }
                } else
                {
                    item = new FSItem ('P');
                    item.Name = "Abilities[" + i + "]";
                    item.Value = "null";
                    fs.Write (item);
                }
            }
            item = new FSItem ('E');
            item.Name = "Abilities";
            item.FieldID = "557FB1254706D902";
            fs.Write (item);
        }
        if (this.SplashAbilities != null)
        {
            item = new FSItem ('O');
            item.Name = "SplashAbilities";
            item.FieldID = "77C4345ACA081B28";
            item.ListType = "List";
            item.FieldType = "Class";
            item.ClassID = "1580C6FF8F171529";
            item.Hash = ((uint)this.SplashAbilities.GetHashCode ()).ToString ();
            fs.Write (item);
            {
                item = new FSItem('P');
                item.Name = "Count";
                item.FieldType = "Int";
                item.Value = this.SplashAbilities.Count.ToString();
                fs.Write (item);
            }
            for (int i = 0; i < this.SplashAbilities.Count; i++)
            {
                if (this.SplashAbilities [i] != null)
                {
                    if (this.SplashAbilities [i].Ability_ObjectID != 0)
                    {
                        item = new FSItem ('P');
                        item.Name = "SplashAbilities[" + i + "]";
                        item.StaticID = this.SplashAbilities [i].Ability_ObjectID.ToString ();
                        fs.Write (item);
                    } else if (!fs.ObjSet.Contains (this.SplashAbilities [i].GetHashCode ()))
                    {
                        fs.ObjSet.Add (this.SplashAbilities [i].GetHashCode ());
                        this.SplashAbilities [i].Save(fs, "SplashAbilities[" + i + "]", "", ((uint)this.SplashAbilities [i].GetHashCode()).ToString());
                    } else
                    {
                        item = new FSItem ('P');
                        item.Name = "SplashAbilities[" + i + "]";
                        item.Hash = ((uint)this.SplashAbilities [i].GetHashCode ()).ToString ();
                        fs.Write (item);
                    }
                } else
                {
                    item = new FSItem ('P');
                    item.Name = "SplashAbilities[" + i + "]";
                    item.Value = "null";
                    fs.Write (item);
                }
            }
            item = new FSItem ('E');
            item.Name = "SplashAbilities";
            item.FieldID = "77C4345ACA081B28";
            fs.Write (item);
        }
        if (this.SelfAbilities != null)
        {
            item = new FSItem ('O');
            item.Name = "SelfAbilities";
            item.FieldID = "676CC365A20149B2";
            item.ListType = "List";
            item.FieldType = "Class";
            item.ClassID = "1580C6FF8F171529";
            item.Hash = ((uint)this.SelfAbilities.GetHashCode ()).ToString ();
            fs.Write (item);
            {
                item = new FSItem('P');
                item.Name = "Count";
                item.FieldType = "Int";
                item.Value = this.SelfAbilities.Count.ToString();
                fs.Write (item);
            }
            for (int i = 0; i < this.SelfAbilities.Count; i++)
            {
                if (this.SelfAbilities [i] != null)
                {
                    if (this.SelfAbilities [i].Ability_ObjectID != 0)
                    {
                        item = new FSItem ('P');
                        item.Name = "SelfAbilities[" + i + "]";
                        item.StaticID = this.SelfAbilities [i].Ability_ObjectID.ToString ();
                        fs.Write (item);
                    } else if (!fs.ObjSet.Contains (this.SelfAbilities [i].GetHashCode ()))
                    {
                        fs.ObjSet.Add (this.SelfAbilities [i].GetHashCode ());
                        this.SelfAbilities [i].Save(fs, "SelfAbilities[" + i + "]", "", ((uint)this.SelfAbilities [i].GetHashCode()).ToString());
                    } else
                    {
                        item = new FSItem ('P');
                        item.Name = "SelfAbilities[" + i + "]";
                        item.Hash = ((uint)this.SelfAbilities [i].GetHashCode ()).ToString ();
                        fs.Write (item);
                    }
                } else
                {
                    item = new FSItem ('P');
                    item.Name = "SelfAbilities[" + i + "]";
                    item.Value = "null";
                    fs.Write (item);
                }
            }
            item = new FSItem ('E');
            item.Name = "SelfAbilities";
            item.FieldID = "676CC365A20149B2";
            fs.Write (item);
        }
        // SpellTarget is written as its member name and only when it is not Single.
        if (this.SpellTarget != eTarget.Single)
        {
            item = new FSItem ('P');
            item.Name = "SpellTarget";
            item.FieldID = "777FB252D806E15A";
            item.FieldType = "Enum";
            item.ClassID = "6D7FB2207006DF2E";
            item.Value = this.SpellTarget.ToString ();
            fs.Write (item);
        }
        if (this.Rarity != null)
        {
            // Unlike list entries, single references repeat the field ID and type tags on the
            // property item, because Load picks the case by field ID and checks those tags.
            if (this.Rarity.clRarity_ObjectID != 0)
            {
                item = new FSItem ('P');
                item.Name = "Rarity";
                item.ClassID = "77828969CB76869F";
                item.FieldType = "Class";
                item.FieldID = "2F6CBCFAC6013DA7";
                item.StaticID = this.Rarity.clRarity_ObjectID.ToString ();
                fs.Write (item);
            } else if (!fs.ObjSet.Contains (this.Rarity.GetHashCode ()))
            {
                // The hash is recorded before the nested Save, as for list entries.
                fs.ObjSet.Add (this.Rarity.GetHashCode ());
                this.Rarity.Save(fs, "Rarity", "2F6CBCFAC6013DA7", ((uint)this.Rarity.GetHashCode()).ToString());
            } else
            {
                item = new FSItem ('P');
                item.Name = "Rarity";
                item.Hash = ((uint)this.Rarity.GetHashCode ()).ToString ();
                item.ClassID = "77828969CB76869F";
                item.FieldType = "Class";
                item.FieldID = "2F6CBCFAC6013DA7";
                fs.Write (item);
            }
        }
        // TargetSide is written as its member name and only when it is not Friend.
        if (this.TargetSide != eTargetSide.Friend)
        {
            item = new FSItem ('P');
            item.Name = "TargetSide";
            item.FieldID = "27DC42ADCE019831";
            item.FieldType = "Enum";
            item.ClassID = "0FDC42933601956B";
            item.Value = this.TargetSide.ToString ();
            fs.Write (item);
        }
        if (this.EssenceCost != null)
        {
            item = new FSItem ('O');
            item.Name = "EssenceCost";
            item.FieldID = "26C144ED64020689";
            item.ListType = "List";
            item.FieldType = "Class";
            item.ClassID = "7FB415B11C037556";
            item.Hash = ((uint)this.EssenceCost.GetHashCode ()).ToString ();
            fs.Write (item);
            {
                item = new FSItem('P');
                item.Name = "Count";
                item.FieldType = "Int";
                item.Value = this.EssenceCost.Count.ToString();
                fs.Write (item);
            }
            for (int i = 0; i < this.EssenceCost.Count; i++)
            {
                if (this.EssenceCost [i] != null)
                {
                    if (this.EssenceCost [i].EssenceValue_ObjectID != 0)
                    {
                        item = new FSItem ('P');
                        item.Name = "EssenceCost[" + i + "]";
                        item.StaticID = this.EssenceCost [i].EssenceValue_ObjectID.ToString ();
                        fs.Write (item);
                    } else if (!fs.ObjSet.Contains (this.EssenceCost [i].GetHashCode ()))
                    {
                        fs.ObjSet.Add (this.EssenceCost [i].GetHashCode ());
                        this.EssenceCost [i].Save(fs, "EssenceCost[" + i + "]", "", ((uint)this.EssenceCost [i].GetHashCode()).ToString());
                    } else
                    {
                        item = new FSItem ('P');
                        item.Name = "EssenceCost[" + i + "]";
                        item.Hash = ((uint)this.EssenceCost [i].GetHashCode ()).ToString ();
                        fs.Write (item);
                    }
                } else
                {
                    item = new FSItem ('P');
                    item.Name = "EssenceCost[" + i + "]";
                    item.Value = "null";
                    fs.Write (item);
                }
            }
            item = new FSItem ('E');
            item.Name = "EssenceCost";
            item.FieldID = "26C144ED64020689";
            fs.Write (item);
        }
        if (this.DeckElements != null)
        {
            item = new FSItem ('O');
            item.Name = "DeckElements";
            item.FieldID = "3712ECB97702EDF8";
            item.ListType = "List";
            item.FieldType = "Class";
            item.ClassID = "5F8A04D334096CF0";
            item.Hash = ((uint)this.DeckElements.GetHashCode ()).ToString ();
            fs.Write (item);
            {
                item = new FSItem('P');
                item.Name = "Count";
                item.FieldType = "Int";
                item.Value = this.DeckElements.Count.ToString();
                fs.Write (item);
            }
            for (int i = 0; i < this.DeckElements.Count; i++)
            {
                if (this.DeckElements [i] != null)
                {
                    if (this.DeckElements [i].CardCost_ObjectID != 0)
                    {
                        item = new FSItem ('P');
                        item.Name = "DeckElements[" + i + "]";
                        item.StaticID = this.DeckElements [i].CardCost_ObjectID.ToString ();
                        fs.Write (item);
                    } else if (!fs.ObjSet.Contains (this.DeckElements [i].GetHashCode ()))
                    {
                        fs.ObjSet.Add (this.DeckElements [i].GetHashCode ());
                        this.DeckElements [i].Save(fs, "DeckElements[" + i + "]", "", ((uint)this.DeckElements [i].GetHashCode()).ToString());
                    } else
                    {
                        item = new FSItem ('P');
                        item.Name = "DeckElements[" + i + "]";
                        item.Hash = ((uint)this.DeckElements [i].GetHashCode ()).ToString ();
                        fs.Write (item);
                    }
                } else
                {
                    item = new FSItem ('P');
                    item.Name = "DeckElements[" + i + "]";
                    item.Value = "null";
                    fs.Write (item);
                }
            }
            item = new FSItem ('E');
            item.Name = "DeckElements";
            item.FieldID = "3712ECB97702EDF8";
            fs.Write (item);
        }
        // RequiredSpell follows the single-reference pattern: a static id, the full object on
        // first occurrence, or a hash reference.
        if (this.RequiredSpell != null)
        {
            if (this.RequiredSpell.SpellType_ObjectID != 0)
            {
                item = new FSItem ('P');
                item.Name = "RequiredSpell";
                item.ClassID = "657FA9B4B7060A5C";
                item.FieldType = "Class";
                item.FieldID = "1F1AFB8DEF02EDDC";
                item.StaticID = this.RequiredSpell.SpellType_ObjectID.ToString ();
                fs.Write (item);
            } else if (!fs.ObjSet.Contains (this.RequiredSpell.GetHashCode ()))
            {
                fs.ObjSet.Add (this.RequiredSpell.GetHashCode ());
                this.RequiredSpell.Save(fs, "RequiredSpell", "1F1AFB8DEF02EDDC", ((uint)this.RequiredSpell.GetHashCode()).ToString());
            } else
            {
                item = new FSItem ('P');
                item.Name = "RequiredSpell";
                item.Hash = ((uint)this.RequiredSpell.GetHashCode ()).ToString ();
                item.ClassID = "657FA9B4B7060A5C";
                item.FieldType = "Class";
                item.FieldID = "1F1AFB8DEF02EDDC";
                fs.Write (item);
            }
        }
        if (this.SpellClass != null)
        {
            if (this.SpellClass.SpellClass_ObjectID != 0)
            {
                item = new FSItem ('P');
                item.Name = "SpellClass";
                item.ClassID = "0E0ADF8A0102C037";
                item.FieldType = "Class";
                item.FieldID = "071AFC68D102F5D7";
                item.StaticID = this.SpellClass.SpellClass_ObjectID.ToString ();
                fs.Write (item);
            } else if (!fs.ObjSet.Contains (this.SpellClass.GetHashCode ()))
            {
                fs.ObjSet.Add (this.SpellClass.GetHashCode ());
                this.SpellClass.Save(fs, "SpellClass", "071AFC68D102F5D7", ((uint)this.SpellClass.GetHashCode()).ToString());
            } else
            {
                item = new FSItem ('P');
                item.Name = "SpellClass";
                item.Hash = ((uint)this.SpellClass.GetHashCode ()).ToString ();
                item.ClassID = "0E0ADF8A0102C037";
                item.FieldType = "Class";
                item.FieldID = "071AFC68D102F5D7";
                fs.Write (item);
            }
        }
        // ID, Name and Description are written only when non-zero, and Load leaves an absent one
        // at its current value.
        if (this.ID != 0)
        {
            item = new FSItem ('P');
            item.Name = "ID";
            item.FieldType = "Long";
            item.FieldID = "357FA9A67F0609F1";
            item.Value = this.ID.ToString ();
            fs.Write (item);
        }
        if (this.Name_TagID != 0)
        {
            item = new FSItem ('P');
            item.Name = "Name";
            item.FieldType = "Long";
            item.FieldID = "6F7FA9A2B20607D9";
            item.Value = this.Name_TagID.ToString ();
            fs.Write (item);
        }
        if (this.Description_TagID != 0)
        {
            item = new FSItem ('P');
            item.Name = "Description";
            item.FieldType = "Long";
            item.FieldID = "17976768E706B668";
            item.Value = this.Description_TagID.ToString ();
            fs.Write (item);
        }
        // Combo entries use the list pattern, and static spells are saved by id only.
        if (this.Combo != null)
        {
            item = new FSItem ('O');
            item.Name = "Combo";
            item.FieldID = "4527617014033B9D";
            item.ListType = "List";
            item.FieldType = "Class";
            item.ClassID = "657FA9B4B7060A5C";
            item.Hash = ((uint)this.Combo.GetHashCode ()).ToString ();
            fs.Write (item);
            {
                item = new FSItem('P');
                item.Name = "Count";
                item.FieldType = "Int";
                item.Value = this.Combo.Count.ToString();
                fs.Write (item);
            }
            for (int i = 0; i < this.Combo.Count; i++)
            {
                if (this.Combo [i] != null)
                {
                    if (this.Combo [i].SpellType_ObjectID != 0)
                    {
                        item = new FSItem ('P');
                        item.Name = "Combo[" + i + "]";
                        item.StaticID = this.Combo [i].SpellType_ObjectID.ToString ();
                        fs.Write (item);
                    } else if (!fs.ObjSet.Contains (this.Combo [i].GetHashCode ()))
                    {
                        fs.ObjSet.Add (this.Combo [i].GetHashCode ());
                        this.Combo [i].Save(fs, "Combo[" + i + "]", "", ((uint)this.Combo [i].GetHashCode()).ToString());
                    } else
                    {
                        item = new FSItem ('P');
                        item.Name = "Combo[" + i + "]";
                        item.Hash = ((uint)this.Combo [i].GetHashCode ()).ToString ();
                        fs.Write (item);
                    }
                } else
                {
                    item = new FSItem ('P');
                    item.Name = "Combo[" + i + "]";
                    item.Value = "null";
                    fs.Write (item);
                }
            }
            item = new FSItem ('E');
            item.Name = "Combo";
            item.FieldID = "4527617014033B9D";
            fs.Write (item);
        }
        // The end item repeats objName and objID. For a nested call with an empty objID, Load
        // stops at the first end item it meets at this level.
        item = new FSItem ('E');
        item.Name = objName;
        item.FieldID = objID;
        fs.Write (item);
    }
    /// <summary>
    /// A missing file is ignored; otherwise the whole file is read into memory before parsing.
    /// </summary>
    public override void Load(string fileName, ProgressCalc prg = null)
    {
        if (System.IO.File.Exists(fileName))
        {
            using (FileStringLoader fsl = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
            {
                Load(fsl);
            }
        }
    }
    /// <summary>
    /// A missing file is ignored; otherwise the loader reads from the path itself.
    /// </summary>
    public override void LoadStr(string fileName, ProgressCalc prg = null)
    {
        if (System.IO.File.Exists(fileName))
        {
            using (FileStringLoader fsl = new FileStringLoader(fileName, prg))
            {
                Load(fsl);
            }
        }
    }
    /// <summary>
    /// Reads items until an end item or the end of the file, choosing the branch by FieldID. Fields
    /// absent from the stream keep their current values, and an item whose FieldID matches no case
    /// gets no further handling from the switch.
    /// </summary>
    public override void Load(FileStringLoader sr)
    {
        while (!sr.EndFile)
        {
            FSItem item = sr.Read();
            // The first end item met at this level closes the object, which is why nested objects
            // must consume their own end items.
            if (item.Mode == 'E')
                break;
            // Dispatch uses FieldID rather than Name, so renaming a field in Save does not affect
            // reading.
            switch (item.FieldID) {
                case "777FB1095606D4D6":
                    {
                        // The list is read only when its type tags match this field's list type.
                        // Otherwise the skip loop below moves to the list's end item.
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "677FAF7F3706CA71")
                        {
                            item = sr.Read ();
                            int count;
                            // A Count that does not parse gives 0, so the list comes out empty.
                            int.TryParse (item.Value, out count);
                            // The list is pre-filled with count nulls so entries can be set by
                            // index, and entries that cannot be read stay null.
                            this.ElementCosts = new List<ElementCost> (new ElementCost[count]);
                            for (int i = 0; i < count; i++)
                            {
                                item = sr.Read();
                                // An early end item for this field stops the loop and leaves the
                                // remaining slots null. For example, Count 3 with only two entries
                                // gives [e0, e1, null].
                                if (item.Mode == 'E' && item.FieldID == "777FB1095606D4D6")
                                    break;
                                long objID = 0;
                                uint objHash = 0;
                                ElementCost newObj = null;
                                if (!string.IsNullOrEmpty (item.StaticID) && item.StaticID != "0")
                                    long.TryParse (item.StaticID, out objID);
                                // Lookup order: registered static id, then an object already built
                                // under the same hash, then a new object for an open item.
                                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey (objID))
                                    newObj = (ElementCost)ClassCreator.StaticObjects [objID];
                                else
                                {
                                    // A missing or "0" hash stays 0, which disables both the
                                    // lookup by hash and the registration.
                                    if (!string.IsNullOrEmpty (item.Hash) && item.Hash != "0")
                                        uint.TryParse (item.Hash, out objHash);
                                    if (objHash != 0 && sr.Exists (objHash))
                                    {
                                        newObj = (ElementCost)sr.Objects [objHash];
                                    } else
                                    {
                                        // Only an open item carries nested fields; a property item
                                        // that resolved to nothing leaves the slot null.
                                        if (item.Mode != 'P') {
                                            newObj = new ElementCost ();
                                            // The new object is registered under its hash before
                                            // loading, so later hash-only properties, including
                                            // ones inside its own fields, resolve to it.
                                            if (objHash != 0)
                                                sr.Objects [objHash] = newObj;
                                            newObj.Load (sr);
                                        }
                                    }
                                }

                                this.ElementCosts [i] = newObj;
                            }
                        }
                        // After the list, the loop skips forward to this field's end item unless
                        // the last item read already was it. This also consumes the whole block
                        // when the type tags did not match.
                        if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "777FB1095606D4D6"))
                        {
                            do
                            {
                                item = sr.Read ();
                                if (item.Mode == 'E' && item.FieldID == "777FB1095606D4D6")
                                    break;
                            } while (!sr.EndFile);
                        }
                    }
                    break;
                // The three ability lists differ only in field ID, and each case checks the same
                // element class tag.
                case "557FB1254706D902":
                    {
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "1580C6FF8F171529")
                        {
                            item = sr.Read ();
                            int count;
                            int.TryParse (item.Value, out count);
                            this.Abilities = new List<Ability> (new Ability[count]);
                            for (int i = 0; i < count; i++)
                            {
                                item = sr.Read();
                                if (item.Mode == 'E' && item.FieldID == "557FB1254706D902")
                                    break;
                                long objID = 0;
                                uint objHash = 0;
                                Ability newObj = null;
                                if (!string.IsNullOrEmpty (item.StaticID) && item.StaticID != "0")
                                    long.TryParse (item.StaticID, out objID);
                                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey (objID))
                                    newObj = (Ability)ClassCreator.StaticObjects [objID];
                                else
                                {
                                    if (!string.IsNullOrEmpty (item.Hash) && item.Hash != "0")
                                        uint.TryParse (item.Hash, out objHash);
                                    if (objHash != 0 && sr.Exists (objHash))
                                    {
                                        newObj = (Ability)sr.Objects [objHash];
                                    } else
                                    {
                                        if (item.Mode != 'P') {
                                            newObj = new Ability ();
                                            if (objHash != 0)
                                                sr.Objects [objHash] = newObj;
                                            newObj.Load (sr);
                                        }
                                    }
                                }

                                this.Abilities [i] = newObj;
                            }
                        }
                        if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "557FB1254706D902"))
                        {
                            do
                            {
                                item = sr.Read ();
                                if (item.Mode == 'E' && item.FieldID == "557FB1254706D902")
                                    break;
                            } while (!sr.EndFile);
                        }
                    }
                    break;
                case "77C4345ACA081B28":
                    {
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "1580C6FF8F171529")
                        {
                            item = sr.Read ();
                            int count;
                            int.TryParse (item.Value, out count);
                            this.SplashAbilities = new List<Ability> (new Ability[count]);
                            for (int i = 0; i < count; i++)
                            {
                                item = sr.Read();
                                if (item.Mode == 'E' && item.FieldID == "77C4345ACA081B28")
                                    break;
                                long objID = 0;
                                uint objHash = 0;
                                Ability newObj = null;
                                if (!string.IsNullOrEmpty (item.StaticID) && item.StaticID != "0")
                                    long.TryParse (item.StaticID, out objID);
                                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey (objID))
                                    newObj = (Ability)ClassCreator.StaticObjects [objID];
                                else
                                {
                                    if (!string.IsNullOrEmpty (item.Hash) && item.Hash != "0")
                                        uint.TryParse (item.Hash, out objHash);
                                    if (objHash != 0 && sr.Exists (objHash))
                                    {
                                        newObj = (Ability)sr.Objects [objHash];
                                    } else
                                    {
                                        if (item.Mode != 'P') {
                                            newObj = new Ability ();
                                            if (objHash != 0)
                                                sr.Objects [objHash] = newObj;
                                            newObj.Load (sr);
                                        }
                                    }
                                }

                                this.SplashAbilities [i] = newObj;
                            }
                        }
                        if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "77C4345ACA081B28"))
                        {
                            do
                            {
                                item = sr.Read ();
                                if (item.Mode == 'E' && item.FieldID == "77C4345ACA081B28")
                                    break;
                            } while (!sr.EndFile);
                        }
                    }
                    break;
                case "676CC365A20149B2":
                    {
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "1580C6FF8F171529")
                        {
                            item = sr.Read ();
                            int count;
                            int.TryParse (item.Value, out count);
                            this.SelfAbilities = new List<Ability> (new Ability[count]);
                            for (int i = 0; i < count; i++)
                            {
                                item = sr.Read();
                                if (item.Mode == 'E' && item.FieldID == "676CC365A20149B2")
                                    break;
                                long objID = 0;
                                uint objHash = 0;
                                Ability newObj = null;
                                if (!string.IsNullOrEmpty (item.StaticID) && item.StaticID != "0")
                                    long.TryParse (item.StaticID, out objID);
                                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey (objID))
                                    newObj = (Ability)ClassCreator.StaticObjects [objID];
                                else
                                {
                                    if (!string.IsNullOrEmpty (item.Hash) && item.Hash != "0")
                                        uint.TryParse (item.Hash, out objHash);
                                    if (objHash != 0 && sr.Exists (objHash))
                                    {
                                        newObj = (Ability)sr.Objects [objHash];
                                    } else
                                    {
                                        if (item.Mode != 'P') {
                                            newObj = new Ability ();
                                            if (objHash != 0)
                                                sr.Objects [objHash] = newObj;
                                            newObj.Load (sr);
                                        }
                                    }
                                }

                                this.SelfAbilities [i] = newObj;
                            }
                        }
                        if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "676CC365A20149B2"))
                        {
                            do
                            {
                                item = sr.Read ();
                                if (item.Mode == 'E' && item.FieldID == "676CC365A20149B2")
                                    break;
                            } while (!sr.EndFile);
                        }
                    }
                    break;
                // SpellTarget arrives as one property item holding the member name.
                case "777FB252D806E15A":
                    {
                        if (item.FieldType == "Enum" && item.ClassID == "6D7FB2207006DF2E")
                        {
                            // An end item for this field carries no value, so continue moves on to
                            // the next item without touching SpellTarget.
                            if (item.Mode == 'E' && item.FieldID == "777FB252D806E15A")
                                continue;
                            eTarget ls_SpellTarget = eTarget.Single;
                            // An empty value keeps Single. A value that does not parse becomes
                            // default(eTarget), because Enum.TryParse writes that on failure.
                            if (!string.IsNullOrEmpty (item.Value))
                                System.Enum.TryParse (item.Value, out ls_SpellTarget);
                            this.SpellTarget = ls_SpellTarget;
                        } else
                        {
                            if (item.Mode == 'E' && item.FieldID == "777FB252D806E15A")
                                continue;
                            do
                            {
                                item = sr.Read ();
                                if (item.Mode == 'E' && item.FieldID == "777FB252D806E15A")
                                    break;
                            } while (!sr.EndFile);
                        }
                    }
                    break;
                // Rarity is either a property with a static id or hash, or an open item carrying a
                // full nested object.
                case "2F6CBCFAC6013DA7":
                    {
                        if (item.FieldType == "Class" && item.ClassID == "77828969CB76869F")
                        {
                            if (item.Mode == 'E' && item.FieldID == "2F6CBCFAC6013DA7")
                                continue;
                            long objID = 0;
                            uint objHash = 0;
                            clRarity newObj = null;
                            if (!string.IsNullOrEmpty (item.StaticID) && item.StaticID != "0")
                                long.TryParse (item.StaticID, out objID);
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey (objID))
                                newObj = (clRarity)ClassCreator.StaticObjects [objID];
                            else
                            {
                                if (!string.IsNullOrEmpty (item.Hash) && item.Hash != "0")
                                    uint.TryParse (item.Hash, out objHash);
                                if (objHash != 0 && sr.Exists (objHash))
                                {
                                    newObj = (clRarity)sr.Objects [objHash];
                                } else
                                {
                                    // A nested Rarity that is neither static nor already known is
                                    // built as a new clRarity and loaded from the following items.
                                    if (item.Mode != 'P') {
                                        newObj = new clRarity ();
                                        if (objHash != 0)
                                            sr.Objects [objHash] = newObj;
                                        newObj.Load (sr);
                                    }
                                }
                            }
                            // Rarity is assigned even when nothing was resolved, so a property
                            // with an unknown hash sets it to null.
                            this.Rarity = newObj;
                        } else
                        {
                            if (item.Mode == 'E' && item.FieldID == "2F6CBCFAC6013DA7")
                                continue;
                            do
                            {
                                item = sr.Read ();
                                if (item.Mode == 'E' && item.FieldID == "2F6CBCFAC6013DA7")
                                    break;
                            } while (!sr.EndFile);
                        }
                    }
                    break;
                case "27DC42ADCE019831":
                    {
                        if (item.FieldType == "Enum" && item.ClassID == "0FDC42933601956B")
                        {
                            if (item.Mode == 'E' && item.FieldID == "27DC42ADCE019831")
                                continue;
                            eTargetSide ls_TargetSide = eTargetSide.Friend;
                            if (!string.IsNullOrEmpty (item.Value))
                                System.Enum.TryParse (item.Value, out ls_TargetSide);
                            this.TargetSide = ls_TargetSide;
                        } else
                        {
                            if (item.Mode == 'E' && item.FieldID == "27DC42ADCE019831")
                                continue;
                            do
                            {
                                item = sr.Read ();
                                if (item.Mode == 'E' && item.FieldID == "27DC42ADCE019831")
                                    break;
                            } while (!sr.EndFile);
                        }
                    }
                    break;
                case "26C144ED64020689":
                    {
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "7FB415B11C037556")
                        {
                            item = sr.Read ();
                            int count;
                            int.TryParse (item.Value, out count);
                            this.EssenceCost = new List<EssenceValue> (new EssenceValue[count]);
                            for (int i = 0; i < count; i++)
                            {
                                item = sr.Read();
                                if (item.Mode == 'E' && item.FieldID == "26C144ED64020689")
                                    break;
                                long objID = 0;
                                uint objHash = 0;
                                EssenceValue newObj = null;
                                if (!string.IsNullOrEmpty (item.StaticID) && item.StaticID != "0")
                                    long.TryParse (item.StaticID, out objID);
                                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey (objID))
                                    newObj = (EssenceValue)ClassCreator.StaticObjects [objID];
                                else
                                {
                                    if (!string.IsNullOrEmpty (item.Hash) && item.Hash != "0")
                                        uint.TryParse (item.Hash, out objHash);
                                    if (objHash != 0 && sr.Exists (objHash))
                                    {
                                        newObj = (EssenceValue)sr.Objects [objHash];
                                    } else
                                    {
                                        if (item.Mode != 'P') {
                                            newObj = new EssenceValue ();
                                            if (objHash != 0)
                                                sr.Objects [objHash] = newObj;
                                            newObj.Load (sr);
                                        }
                                    }
                                }

                                this.EssenceCost [i] = newObj;
                            }
                        }
                        if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "26C144ED64020689"))
                        {
                            do
                            {
                                item = sr.Read ();
                                if (item.Mode == 'E' && item.FieldID == "26C144ED64020689")
                                    break;
                            } while (!sr.EndFile);
                        }
                    }
                    break;
                case "3712ECB97702EDF8":
                    {
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "5F8A04D334096CF0")
                        {
                            item = sr.Read ();
                            int count;
                            int.TryParse (item.Value, out count);
                            this.DeckElements = new List<CardCost> (new CardCost[count]);
                            for (int i = 0; i < count; i++)
                            {
                                item = sr.Read();
                                if (item.Mode == 'E' && item.FieldID == "3712ECB97702EDF8")
                                    break;
                                long objID = 0;
                                uint objHash = 0;
                                CardCost newObj = null;
                                if (!string.IsNullOrEmpty (item.StaticID) && item.StaticID != "0")
                                    long.TryParse (item.StaticID, out objID);
                                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey (objID))
                                    newObj = (CardCost)ClassCreator.StaticObjects [objID];
                                else
                                {
                                    if (!string.IsNullOrEmpty (item.Hash) && item.Hash != "0")
                                        uint.TryParse (item.Hash, out objHash);
                                    if (objHash != 0 && sr.Exists (objHash))
                                    {
                                        newObj = (CardCost)sr.Objects [objHash];
                                    } else
                                    {
                                        if (item.Mode != 'P') {
                                            newObj = new CardCost ();
                                            if (objHash != 0)
                                                sr.Objects [objHash] = newObj;
                                            newObj.Load (sr);
                                        }
                                    }
                                }

                                this.DeckElements [i] = newObj;
                            }
                        }
                        if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "3712ECB97702EDF8"))
                        {
                            do
                            {
                                item = sr.Read ();
                                if (item.Mode == 'E' && item.FieldID == "3712ECB97702EDF8")
                                    break;
                            } while (!sr.EndFile);
                        }
                    }
                    break;
                // RequiredSpell uses the same resolution steps as Rarity.
                case "1F1AFB8DEF02EDDC":
                    {
                        if (item.FieldType == "Class" && item.ClassID == "657FA9B4B7060A5C")
                        {
                            if (item.Mode == 'E' && item.FieldID == "1F1AFB8DEF02EDDC")
                                continue;
                            long objID = 0;
                            uint objHash = 0;
                            SpellType newObj = null;
                            if (!string.IsNullOrEmpty (item.StaticID) && item.StaticID != "0")
                                long.TryParse (item.StaticID, out objID);
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey (objID))
                                newObj = (SpellType)ClassCreator.StaticObjects [objID];
                            else
                            {
                                if (!string.IsNullOrEmpty (item.Hash) && item.Hash != "0")
                                    uint.TryParse (item.Hash, out objHash);
                                if (objHash != 0 && sr.Exists (objHash))
                                {
                                    newObj = (SpellType)sr.Objects [objHash];
                                } else
                                {
                                    if (item.Mode != 'P') {
                                        // A nested required spell that is neither static nor
                                        // already known is rebuilt as a plain SpellType.
                                        newObj = new SpellType ();
                                        if (objHash != 0)
                                            sr.Objects [objHash] = newObj;
                                        newObj.Load (sr);
                                    }
                                }
                            }
                            this.RequiredSpell = newObj;
                        } else
                        {
                            if (item.Mode == 'E' && item.FieldID == "1F1AFB8DEF02EDDC")
                                continue;
                            do
                            {
                                item = sr.Read ();
                                if (item.Mode == 'E' && item.FieldID == "1F1AFB8DEF02EDDC")
                                    break;
                            } while (!sr.EndFile);
                        }
                    }
                    break;
                case "071AFC68D102F5D7":
                    {
                        if (item.FieldType == "Class" && item.ClassID == "0E0ADF8A0102C037")
                        {
                            if (item.Mode == 'E' && item.FieldID == "071AFC68D102F5D7")
                                continue;
                            long objID = 0;
                            uint objHash = 0;
                            SpellClass newObj = null;
                            if (!string.IsNullOrEmpty (item.StaticID) && item.StaticID != "0")
                                long.TryParse (item.StaticID, out objID);
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey (objID))
                                newObj = (SpellClass)ClassCreator.StaticObjects [objID];
                            else
                            {
                                if (!string.IsNullOrEmpty (item.Hash) && item.Hash != "0")
                                    uint.TryParse (item.Hash, out objHash);
                                if (objHash != 0 && sr.Exists (objHash))
                                {
                                    newObj = (SpellClass)sr.Objects [objHash];
                                } else
                                {
                                    if (item.Mode != 'P') {
                                        newObj = new SpellClass ();
                                        if (objHash != 0)
                                            sr.Objects [objHash] = newObj;
                                        newObj.Load (sr);
                                    }
                                }
                            }
                            this.SpellClass = newObj;
                        } else
                        {
                            if (item.Mode == 'E' && item.FieldID == "071AFC68D102F5D7")
                                continue;
                            do
                            {
                                item = sr.Read ();
                                if (item.Mode == 'E' && item.FieldID == "071AFC68D102F5D7")
                                    break;
                            } while (!sr.EndFile);
                        }
                    }
                    break;
                // ID is read with AsLong only when the item's type tag is Long; any other type
                // skips to the field's end item.
                case "357FA9A67F0609F1":
                    {
                        if (item.FieldType == "Long")
                        {
                            if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1")
                                continue;
                            // The property's value replaces ID outright.
                            this.ID = item.AsLong ();
                        } else
                        {
                            if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1")
                                continue;
                            do
                            {
                                item = sr.Read ();
                                if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1")
                                    break;
                            } while (!sr.EndFile);
                        }
                    }
                    break;
                case "6F7FA9A2B20607D9":
                    {
                        if (item.FieldType == "Long")
                        {
                            if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9")
                                continue;
                            this.Name_TagID = item.AsLong ();
                        } else
                        {
                            if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9")
                                continue;
                            do
                            {
                                item = sr.Read ();
                                if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9")
                                    break;
                            } while (!sr.EndFile);
                        }
                    }
                    break;
                case "17976768E706B668":
                    {
                        if (item.FieldType == "Long")
                        {
                            if (item.Mode == 'E' && item.FieldID == "17976768E706B668")
                                continue;
                            this.Description_TagID = item.AsLong ();
                        } else
                        {
                            if (item.Mode == 'E' && item.FieldID == "17976768E706B668")
                                continue;
                            do
                            {
                                item = sr.Read ();
                                if (item.Mode == 'E' && item.FieldID == "17976768E706B668")
                                    break;
                            } while (!sr.EndFile);
                        }
                    }
                    break;
                // Combo is read like the other lists and pre-filled with nulls to its Count.
                case "4527617014033B9D":
                    {
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "657FA9B4B7060A5C")
                        {
                            item = sr.Read ();
                            int count;
                            int.TryParse (item.Value, out count);
                            // Nested Combo entries that are neither static nor already known are
                            // built as plain SpellType instances.
                            this.Combo = new List<SpellType> (new SpellType[count]);
                            for (int i = 0; i < count; i++)
                            {
                                item = sr.Read();
                                if (item.Mode == 'E' && item.FieldID == "4527617014033B9D")
                                    break;
                                long objID = 0;
                                uint objHash = 0;
                                SpellType newObj = null;
                                if (!string.IsNullOrEmpty (item.StaticID) && item.StaticID != "0")
                                    long.TryParse (item.StaticID, out objID);
                                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey (objID))
                                    newObj = (SpellType)ClassCreator.StaticObjects [objID];
                                else
                                {
                                    if (!string.IsNullOrEmpty (item.Hash) && item.Hash != "0")
                                        uint.TryParse (item.Hash, out objHash);
                                    if (objHash != 0 && sr.Exists (objHash))
                                    {
                                        newObj = (SpellType)sr.Objects [objHash];
                                    } else
                                    {
                                        if (item.Mode != 'P') {
                                            newObj = new SpellType ();
                                            if (objHash != 0)
                                                sr.Objects [objHash] = newObj;
                                            newObj.Load (sr);
                                        }
                                    }
                                }

                                this.Combo [i] = newObj;
                            }
                        }
                        if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "4527617014033B9D"))
                        {
                            do
                            {
                                item = sr.Read ();
                                if (item.Mode == 'E' && item.FieldID == "4527617014033B9D")
                                    break;
                            } while (!sr.EndFile);
                        }
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Parses the mod text and applies the root object named ComboSpellType if it has any fields.
    /// The parsed tree is freed in finally whether or not applying succeeds.
    /// </summary>
    public override void LoadMod(string data)
    {
        using (GStringReader gsr = new GStringReader(data))
        {
            // Text that yields no root object applies nothing.
            if (gsr.RootObject != null)
            {
                ReadItem tmp;
                tmp = gsr.RootObject.ReadObject ("ComboSpellType");
                try
                {
                    if (tmp != null && tmp.Fields != null && tmp.Fields.Count > 0)
                    {
                        LoadMod (tmp);
                    }
                }
                catch (System.Exception e)
                {
                    throw e;
                }
                finally
                {
                    // Freeing runs on both the success and the exception path.
                    gsr.RootObject.Free();
                }
            }
        }
    }
    /// <summary>
    /// Applies a mod on top of current values. List entries are matched to existing elements by
    /// static id and modified in place; unmatched ids add new elements that are also registered as
    /// static objects. Enums and ids are overwritten when present, and single references are
    /// rebound by ValueID. Anything the mod leaves out stays as it is.
    /// </summary>
    public override void LoadMod(ReadItem sr)
    {
        if (sr == null)
            return;
        long objID = 0; ReadItem realObj = null;
        ReadItem objlist = null;
        // Each list is read as a block whose fields are the individual entries.
        objlist = sr.ReadObject ("ElementCosts");
        if (objlist != null)
        {
            foreach (var item in objlist.Fields)
            {
            objID = 0;
            // Entries without a StaticObjectID, or with 0, are ignored, so a mod can address
            // elements only by static id.
            if(item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64 ("StaticObjectID");
            if(objID != 0)
            {
                ElementCost CurObj = null;
                // Linear search by Static_ObjectID; the first element with that id is the one
                // modified.
                foreach (ElementCost listObj in this.ElementCosts) {
                    if(listObj.Static_ObjectID == objID){
                        CurObj = listObj;
                        break;
                    }
                }
                if(CurObj != null){
                    CurObj.LoadMod(item.Value);
                } else {
                    if (sr.Exists("ElementCosts")){
                        // The new element is built from the mod entry and appended at the end of
                        // the list.
                        CurObj = new ElementCost();
                        CurObj.LoadMod(item.Value);
                        // The new element is registered under its static id in both StaticObjects
                        // and AllStaticObjects, so later static references by that id resolve to
                        // it. Any earlier registration under the same id is replaced.
                        this.ElementCosts.Add(CurObj);
                        if(item.Value.Exists("StaticObjectID")){
                            CurObj.ElementCost_ObjectID = item.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[CurObj.ElementCost_ObjectID] = CurObj;
                            ClassCreator.AllStaticObjects[CurObj.ElementCost_ObjectID] = CurObj;
                        }
                    }
                }
            }
            }
        }
        objlist = sr.ReadObject ("Abilities");
        if (objlist != null)
        {
            foreach (var item in objlist.Fields)
            {
            objID = 0;
            if(item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64 ("StaticObjectID");
            if(objID != 0)
            {
                Ability CurObj = null;
                foreach (Ability listObj in this.Abilities) {
                    if(listObj.Static_ObjectID == objID){
                        CurObj = listObj;
                        break;
                    }
                }
                if(CurObj != null){
                    CurObj.LoadMod(item.Value);
                } else {
                    if (sr.Exists("Abilities")){
                        CurObj = new Ability();
                        CurObj.LoadMod(item.Value);
                        this.Abilities.Add(CurObj);
                        if(item.Value.Exists("StaticObjectID")){
                            CurObj.Ability_ObjectID = item.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[CurObj.Ability_ObjectID] = CurObj;
                            ClassCreator.AllStaticObjects[CurObj.Ability_ObjectID] = CurObj;
                        }
                    }
                }
            }
            }
        }
        objlist = sr.ReadObject ("SplashAbilities");
        if (objlist != null)
        {
            foreach (var item in objlist.Fields)
            {
            objID = 0;
            if(item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64 ("StaticObjectID");
            if(objID != 0)
            {
                Ability CurObj = null;
                foreach (Ability listObj in this.SplashAbilities) {
                    if(listObj.Static_ObjectID == objID){
                        CurObj = listObj;
                        break;
                    }
                }
                if(CurObj != null){
                    CurObj.LoadMod(item.Value);
                } else {
                    if (sr.Exists("SplashAbilities")){
                        CurObj = new Ability();
                        CurObj.LoadMod(item.Value);
                        this.SplashAbilities.Add(CurObj);
                        if(item.Value.Exists("StaticObjectID")){
                            CurObj.Ability_ObjectID = item.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[CurObj.Ability_ObjectID] = CurObj;
                            ClassCreator.AllStaticObjects[CurObj.Ability_ObjectID] = CurObj;
                        }
                    }
                }
            }
            }
        }
        objlist = sr.ReadObject ("SelfAbilities");
        if (objlist != null)
        {
            foreach (var item in objlist.Fields)
            {
            objID = 0;
            if(item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64 ("StaticObjectID");
            if(objID != 0)
            {
                Ability CurObj = null;
                foreach (Ability listObj in this.SelfAbilities) {
                    if(listObj.Static_ObjectID == objID){
                        CurObj = listObj;
                        break;
                    }
                }
                if(CurObj != null){
                    CurObj.LoadMod(item.Value);
                } else {
                    if (sr.Exists("SelfAbilities")){
                        CurObj = new Ability();
                        CurObj.LoadMod(item.Value);
                        this.SelfAbilities.Add(CurObj);
                        if(item.Value.Exists("StaticObjectID")){
                            CurObj.Ability_ObjectID = item.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[CurObj.Ability_ObjectID] = CurObj;
                            ClassCreator.AllStaticObjects[CurObj.Ability_ObjectID] = CurObj;
                        }
                    }
                }
            }
            }
        }
        // SpellTarget is changed only when the mod names it. A present but empty value resets it
        // to Single.
        if (sr.Exists("SpellTarget"))
        {
            eTarget ls_SpellTarget = eTarget.Single;
            string tmp_SpellTarget = sr.ReadString ("SpellTarget");
            // An unparsable name gives default(eTarget) through Enum.TryParse, not Single.
            if (!string.IsNullOrEmpty (tmp_SpellTarget))
                System.Enum.TryParse (tmp_SpellTarget, out ls_SpellTarget);
            this.SpellTarget = ls_SpellTarget;
        }
        // Rarity is changed only when the mod contains a Rarity object.
        if (sr.Exists("Rarity"))
        {
            realObj = sr.ReadObject ("Rarity");
            if (realObj != null)
            {
                // ValueID rebinds Rarity to the object registered under that id in
                // AllStaticObjects. An id of 0, or an unknown id, leaves Rarity unchanged.
                if (realObj.Exists ("ValueID"))
                {
                    Int64 val = realObj.ReadInt64 ("ValueID");
                    if (val != 0 && ClassCreator.AllStaticObjects.ContainsKey (val))
                        this.Rarity = (clRarity)ClassCreator.AllStaticObjects [val];
                } else
                {
                    // Without ValueID the mod edits the current Rarity object in place, which also
                    // changes it for every other holder of that instance.
                    if (this.Rarity != null)
                        this.Rarity.LoadMod (realObj);
                }
            }
        }
        // TargetSide follows the same rules as SpellTarget, with Friend as the fallback for an
        // empty value.
        if (sr.Exists("TargetSide"))
        {
            eTargetSide ls_TargetSide = eTargetSide.Friend;
            string tmp_TargetSide = sr.ReadString ("TargetSide");
            if (!string.IsNullOrEmpty (tmp_TargetSide))
                System.Enum.TryParse (tmp_TargetSide, out ls_TargetSide);
            this.TargetSide = ls_TargetSide;
        }
        objlist = sr.ReadObject ("EssenceCost");
        if (objlist != null)
        {
            foreach (var item in objlist.Fields)
            {
            objID = 0;
            if(item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64 ("StaticObjectID");
            if(objID != 0)
            {
                EssenceValue CurObj = null;
                foreach (EssenceValue listObj in this.EssenceCost) {
                    if(listObj.Static_ObjectID == objID){
                        CurObj = listObj;
                        break;
                    }
                }
                if(CurObj != null){
                    CurObj.LoadMod(item.Value);
                } else {
                    if (sr.Exists("EssenceCost")){
                        CurObj = new EssenceValue();
                        CurObj.LoadMod(item.Value);
                        this.EssenceCost.Add(CurObj);
                        if(item.Value.Exists("StaticObjectID")){
                            CurObj.EssenceValue_ObjectID = item.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[CurObj.EssenceValue_ObjectID] = CurObj;
                            ClassCreator.AllStaticObjects[CurObj.EssenceValue_ObjectID] = CurObj;
                        }
                    }
                }
            }
            }
        }
        objlist = sr.ReadObject ("DeckElements");
        if (objlist != null)
        {
            foreach (var item in objlist.Fields)
            {
            objID = 0;
            if(item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64 ("StaticObjectID");
            if(objID != 0)
            {
                CardCost CurObj = null;
                foreach (CardCost listObj in this.DeckElements) {
                    if(listObj.Static_ObjectID == objID){
                        CurObj = listObj;
                        break;
                    }
                }
                if(CurObj != null){
                    CurObj.LoadMod(item.Value);
                } else {
                    if (sr.Exists("DeckElements")){
                        CurObj = new CardCost();
                        CurObj.LoadMod(item.Value);
                        this.DeckElements.Add(CurObj);
                        if(item.Value.Exists("StaticObjectID")){
                            CurObj.CardCost_ObjectID = item.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[CurObj.CardCost_ObjectID] = CurObj;
                            ClassCreator.AllStaticObjects[CurObj.CardCost_ObjectID] = CurObj;
                        }
                    }
                }
            }
            }
        }
        // RequiredSpell is rebound by ValueID or edited in place, like Rarity.
        if (sr.Exists("RequiredSpell"))
        {
            realObj = sr.ReadObject ("RequiredSpell");
            if (realObj != null)
            {
                if (realObj.Exists ("ValueID"))
                {
                    Int64 val = realObj.ReadInt64 ("ValueID");
                    if (val != 0 && ClassCreator.AllStaticObjects.ContainsKey (val))
                        this.RequiredSpell = (SpellType)ClassCreator.AllStaticObjects [val];
                } else
                {
                    if (this.RequiredSpell != null)
                        this.RequiredSpell.LoadMod (realObj);
                }
            }
        }
        if (sr.Exists("SpellClass"))
        {
            realObj = sr.ReadObject ("SpellClass");
            if (realObj != null)
            {
                if (realObj.Exists ("ValueID"))
                {
                    // ValueID rebinds SpellClass from AllStaticObjects, with the same guards as
                    // Rarity.
                    Int64 val = realObj.ReadInt64 ("ValueID");
                    if (val != 0 && ClassCreator.AllStaticObjects.ContainsKey (val))
                        this.SpellClass = (SpellClass)ClassCreator.AllStaticObjects [val];
                } else
                {
                    this.SpellClass.LoadMod (sr);
                }
            }
        }
        // ID, Name and Description are overwritten only when present in the mod.
        if (sr.Exists("ID"))
        {
            this.ID = sr.ReadInt64 ("ID");
        }
        if (sr.Exists("Name"))
        {
            this.Name_TagID = sr.ReadInt64 ("Name");
        }
        if (sr.Exists("Description"))
        {
            this.Description_TagID = sr.ReadInt64 ("Description");
        }
        // Combo entries are matched by static id; unmatched ids add new SpellType entries and
        // register them as static objects.
        objlist = sr.ReadObject ("Combo");
        if (objlist != null)
        {
            foreach (var item in objlist.Fields)
            {
            objID = 0;
            if(item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64 ("StaticObjectID");
            if(objID != 0)
            {
                SpellType CurObj = null;
                foreach (SpellType listObj in this.Combo) {
                    if(listObj.Static_ObjectID == objID){
                        CurObj = listObj;
                        break;
                    }
                }
                if(CurObj != null){
                    CurObj.LoadMod(item.Value);
                } else {
                    if (sr.Exists("Combo")){
                        CurObj = new SpellType();
                        CurObj.LoadMod(item.Value);
                        this.Combo.Add(CurObj);
                        if(item.Value.Exists("StaticObjectID")){
                            CurObj.SpellType_ObjectID = item.Value.ReadInt64("StaticObjectID");
                            ClassCreator.StaticObjects[CurObj.SpellType_ObjectID] = CurObj;
                            ClassCreator.AllStaticObjects[CurObj.SpellType_ObjectID] = CurObj;
                        }
                    }
                }
            }
            }
        }
    }
    /// <summary>
    /// Parses the text, applies InitMod to the root object named ComboSpellType if it has fields,
    /// and frees the tree in finally.
    /// </summary>
    public override void InitMod(string data)
    {
        using (GStringReader gsr = new GStringReader(data))
        {
            if (gsr.RootObject != null)
            {
                ReadItem tmp;
                tmp = gsr.RootObject.ReadObject ("ComboSpellType");
                try
                {
                    if (tmp != null && tmp.Fields != null && tmp.Fields.Count > 0)
                    {
                        InitMod (tmp);
                    }
                }
                catch (System.Exception e)
                {
                    throw e;
                }
                finally
                {
                    gsr.RootObject.Free();
                }
            }
        }
    }
    /// <summary>
    /// Lighter pass than LoadMod. Existing list elements with a matching static id get InitMod, and
    /// unmatched ids are ignored rather than added. Rarity, RequiredSpell and SpellClass are only
    /// rebound by ValueID. SpellTarget, TargetSide, ID and the tag ids are not touched.
    /// </summary>
    public override void InitMod(ReadItem sr)
    {
        if (sr == null)
            return;
        long objID = 0; ReadItem realObj = null;
        ReadItem objlist = null;
        // Each list entry needs a non-zero StaticObjectID to be matched.
        objlist = sr.ReadObject ("ElementCosts");
        if (objlist != null)
        {
            foreach (var item in objlist.Fields)
            {
                objID = 0;
                if(item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64 ("StaticObjectID");
                if(objID != 0)
                {
                    ElementCost CurObj = null;
                    foreach (ElementCost listObj in this.ElementCosts) {
                        if(listObj.Static_ObjectID == objID){
                            CurObj = listObj;
                            break;
                        }
                    }
                    // An entry without a matching element does nothing, so InitMod never grows a
                    // list.
                    if(CurObj != null){
                        CurObj.InitMod(item.Value);
                    } }
            }
        }
        objlist = sr.ReadObject ("Abilities");
        if (objlist != null)
        {
            foreach (var item in objlist.Fields)
            {
                objID = 0;
                if(item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64 ("StaticObjectID");
                if(objID != 0)
                {
                    Ability CurObj = null;
                    foreach (Ability listObj in this.Abilities) {
                        if(listObj.Static_ObjectID == objID){
                            CurObj = listObj;
                            break;
                        }
                    }
                    if(CurObj != null){
                        CurObj.InitMod(item.Value);
                    } }
            }
        }
        objlist = sr.ReadObject ("SplashAbilities");
        if (objlist != null)
        {
            foreach (var item in objlist.Fields)
            {
                objID = 0;
                if(item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64 ("StaticObjectID");
                if(objID != 0)
                {
                    Ability CurObj = null;
                    foreach (Ability listObj in this.SplashAbilities) {
                        if(listObj.Static_ObjectID == objID){
                            CurObj = listObj;
                            break;
                        }
                    }
                    if(CurObj != null){
                        CurObj.InitMod(item.Value);
                    } }
            }
        }
        objlist = sr.ReadObject ("SelfAbilities");
        if (objlist != null)
        {
            foreach (var item in objlist.Fields)
            {
                objID = 0;
                if(item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64 ("StaticObjectID");
                if(objID != 0)
                {
                    Ability CurObj = null;
                    foreach (Ability listObj in this.SelfAbilities) {
                        if(listObj.Static_ObjectID == objID){
                            CurObj = listObj;
                            break;
                        }
                    }
                    if(CurObj != null){
                        CurObj.InitMod(item.Value);
                    } }
            }
        }
        // Only the ValueID form is handled here; a Rarity object without ValueID changes nothing.
        if (sr.Exists("Rarity"))
        {
            realObj = sr.ReadObject ("Rarity");
            if (realObj != null)
            {
                if (realObj.Exists ("ValueID"))
                {
                    Int64 val = realObj.ReadInt64 ("ValueID");
                    if (val != 0 && ClassCreator.AllStaticObjects.ContainsKey (val))
                        this.Rarity = (clRarity)ClassCreator.AllStaticObjects [val];
                }
            }
        }
        objlist = sr.ReadObject ("EssenceCost");
        if (objlist != null)
        {
            foreach (var item in objlist.Fields)
            {
                objID = 0;
                if(item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64 ("StaticObjectID");
                if(objID != 0)
                {
                    EssenceValue CurObj = null;
                    foreach (EssenceValue listObj in this.EssenceCost) {
                        if(listObj.Static_ObjectID == objID){
                            CurObj = listObj;
                            break;
                        }
                    }
                    if(CurObj != null){
                        CurObj.InitMod(item.Value);
                    } }
            }
        }
        objlist = sr.ReadObject ("DeckElements");
        if (objlist != null)
        {
            foreach (var item in objlist.Fields)
            {
                objID = 0;
                if(item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64 ("StaticObjectID");
                if(objID != 0)
                {
                    CardCost CurObj = null;
                    foreach (CardCost listObj in this.DeckElements) {
                        if(listObj.Static_ObjectID == objID){
                            CurObj = listObj;
                            break;
                        }
                    }
                    if(CurObj != null){
                        CurObj.InitMod(item.Value);
                    } }
            }
        }
        if (sr.Exists("RequiredSpell"))
        {
            realObj = sr.ReadObject ("RequiredSpell");
            if (realObj != null)
            {
                if (realObj.Exists ("ValueID"))
                {
                    Int64 val = realObj.ReadInt64 ("ValueID");
                    if (val != 0 && ClassCreator.AllStaticObjects.ContainsKey (val))
                        this.RequiredSpell = (SpellType)ClassCreator.AllStaticObjects [val];
                }
            }
        }
        // SpellClass is rebound only through ValueID, and no in-place edit happens in InitMod.
        if (sr.Exists("SpellClass"))
        {
            realObj = sr.ReadObject ("SpellClass");
            if (realObj != null)
            {
                if (realObj.Exists ("ValueID"))
                {
                    Int64 val = realObj.ReadInt64 ("ValueID");
                    if (val != 0 && ClassCreator.AllStaticObjects.ContainsKey (val))
                        this.SpellClass = (SpellClass)ClassCreator.AllStaticObjects [val];
                }
            }
        }
        objlist = sr.ReadObject ("Combo");
        if (objlist != null)
        {
            foreach (var item in objlist.Fields)
            {
                objID = 0;
                if(item.Value.Exists("StaticObjectID")) objID = item.Value.ReadInt64 ("StaticObjectID");
                if(objID != 0)
                {
                    SpellType CurObj = null;
                    foreach (SpellType listObj in this.Combo) {
                        if(listObj.Static_ObjectID == objID){
                            CurObj = listObj;
                            break;
                        }
                    }
                    if(CurObj != null){
                        CurObj.InitMod(item.Value);
                    } }
            }
        }
    }
    /// <summary>
    /// An empty tag name falls back to ComboSpellType, the tag that Deserialize and LoadMod look
    /// for by default.
    /// </summary>
    public override string Serialize(string tag_name)
    {
        if (tag_name == "")
            tag_name = "ComboSpellType";
        using (GStringWriter sw = new GStringWriter())
        {
            Serialize (sw, tag_name);
            return sw.ToString ();
        }
    }

    /// <summary>
    /// Writes an object block with a class id constant that Deserialize checks, then each list as a
    /// block with a Count and one key per entry: name[i].ObjectID for a static entry, or
    /// name[i].Hash followed by the nested block on first occurrence. A null entry writes nothing,
    /// so its index is missing and reads back as null. SpellTarget and TargetSide are left out at
    /// their defaults; ID, Name and Description are always written.
    /// </summary>
    public override void Serialize(GStringWriter sw, string tag_name)
    {
        if (tag_name == "")
            tag_name = "ComboSpellType";
        if (sw == null)
            sw = new GStringWriter ();

        sw.WriteObject (tag_name);
        // Deserialize(string, ...) fills the object only when it reads back this exact value under
        // ClassID.
        sw.WriteField ("ClassID", 3397791488887961960);
        // A null list writes no block, and Deserialize then leaves that list empty.
        if (this.ElementCosts != null)
        {
            sw.WriteObject ("ElementCosts");
            sw.WriteField ("Count", this.ElementCosts.Count);
            for (int i = 0; i < this.ElementCosts.Count; i++)
            {
                if (this.ElementCosts [i] != null)
                {
                    if (this.ElementCosts [i].ElementCost_ObjectID != 0)
                    {
                        sw.WriteField ("ElementCosts[" + i + "].ObjectID", this.ElementCosts [i].ElementCost_ObjectID);
                    } else
                    {
                        // The hash key is written before the nested block, and Deserialize reads
                        // it to decide whether to reuse an object or build one.
                        sw.WriteField ("ElementCosts[" + i + "].Hash", this.ElementCosts[i].GetHashCode());
                        // sw.ObjSet holds the hash codes already written. An entry shared by
                        // several slots is therefore written in full once and by hash elsewhere;
                        // for example, ElementCosts [c, c] writes ElementCosts[0].Hash, the block
                        // ElementCosts[0], then ElementCosts[1].Hash only.
                        if (!sw.ObjSet.Contains (this.ElementCosts [i].GetHashCode ()))
                        {
                            this.ElementCosts [i].Serialize(sw, "ElementCosts[" + i + "]");
                            sw.ObjSet.Add (this.ElementCosts [i].GetHashCode ());
                        }
                    }
                }
            }
            sw.WriteEndObject ("ElementCosts");
        }
        if (this.Abilities != null)
        {
            sw.WriteObject ("Abilities");
            sw.WriteField ("Count", this.Abilities.Count);
            for (int i = 0; i < this.Abilities.Count; i++)
            {
                if (this.Abilities [i] != null)
                {
                    if (this.Abilities [i].Ability_ObjectID != 0)
                    {
                        sw.WriteField ("Abilities[" + i + "].ObjectID", this.Abilities [i].Ability_ObjectID);
                    } else
                    {
                        sw.WriteField ("Abilities[" + i + "].Hash", this.Abilities[i].GetHashCode());
                        if (!sw.ObjSet.Contains (this.Abilities [i].GetHashCode ()))
                        {
                            this.Abilities [i].Serialize(sw, "Abilities[" + i + "]");
                            sw.ObjSet.Add (this.Abilities [i].GetHashCode ());
                        }
                    }
                }
            }
            sw.WriteEndObject ("Abilities");
        }
        if (this.SplashAbilities != null)
        {
            sw.WriteObject ("SplashAbilities");
            sw.WriteField ("Count", this.SplashAbilities.Count);
            for (int i = 0; i < this.SplashAbilities.Count; i++)
            {
                if (this.SplashAbilities [i] != null)
                {
                    if (this.SplashAbilities [i].Ability_ObjectID != 0)
                    {
                        sw.WriteField ("SplashAbilities[" + i + "].ObjectID", this.SplashAbilities [i].Ability_ObjectID);
                    } else
                    {
                        sw.WriteField ("SplashAbilities[" + i + "].Hash", this.SplashAbilities[i].GetHashCode());
                        if (!sw.ObjSet.Contains (this.SplashAbilities [i].GetHashCode ()))
                        {
                            this.SplashAbilities [i].Serialize(sw, "SplashAbilities[" + i + "]");
                            sw.ObjSet.Add (this.SplashAbilities [i].GetHashCode ());
                        }
                    }
                }
            }
            sw.WriteEndObject ("SplashAbilities");
        }
        if (this.SelfAbilities != null)
        {
            sw.WriteObject ("SelfAbilities");
            sw.WriteField ("Count", this.SelfAbilities.Count);
            for (int i = 0; i < this.SelfAbilities.Count; i++)
            {
                if (this.SelfAbilities [i] != null)
                {
                    if (this.SelfAbilities [i].Ability_ObjectID != 0)
                    {
                        sw.WriteField ("SelfAbilities[" + i + "].ObjectID", this.SelfAbilities [i].Ability_ObjectID);
                    } else
                    {
                        sw.WriteField ("SelfAbilities[" + i + "].Hash", this.SelfAbilities[i].GetHashCode());
                        if (!sw.ObjSet.Contains (this.SelfAbilities [i].GetHashCode ()))
                        {
                            this.SelfAbilities [i].Serialize(sw, "SelfAbilities[" + i + "]");
                            sw.ObjSet.Add (this.SelfAbilities [i].GetHashCode ());
                        }
                    }
                }
            }
            sw.WriteEndObject ("SelfAbilities");
        }
        // Enums are written as member names, so renaming a member changes how old text reads.
        if (this.SpellTarget != eTarget.Single)
        {
            sw.WriteField("SpellTarget", this.SpellTarget.ToString ());
        }
        if (this.Rarity != null)
        {
            if (this.Rarity.clRarity_ObjectID != 0)
            {
                sw.WriteField ("Rarity.ObjectID", this.Rarity.clRarity_ObjectID);
            } else
            {
                sw.WriteField ("Rarity.Hash", this.Rarity.GetHashCode());
                if (!sw.ObjSet.Contains (this.Rarity.GetHashCode ()))
                {
                    this.Rarity.Serialize(sw, "Rarity");
                    sw.ObjSet.Add (this.Rarity.GetHashCode ());
                }
            }
        }
        if (this.TargetSide != eTargetSide.Friend)
        {
            sw.WriteField("TargetSide", this.TargetSide.ToString ());
        }
        if (this.EssenceCost != null)
        {
            sw.WriteObject ("EssenceCost");
            sw.WriteField ("Count", this.EssenceCost.Count);
            for (int i = 0; i < this.EssenceCost.Count; i++)
            {
                if (this.EssenceCost [i] != null)
                {
                    if (this.EssenceCost [i].EssenceValue_ObjectID != 0)
                    {
                        sw.WriteField ("EssenceCost[" + i + "].ObjectID", this.EssenceCost [i].EssenceValue_ObjectID);
                    } else
                    {
                        sw.WriteField ("EssenceCost[" + i + "].Hash", this.EssenceCost[i].GetHashCode());
                        if (!sw.ObjSet.Contains (this.EssenceCost [i].GetHashCode ()))
                        {
                            this.EssenceCost [i].Serialize(sw, "EssenceCost[" + i + "]");
                            sw.ObjSet.Add (this.EssenceCost [i].GetHashCode ());
                        }
                    }
                }
            }
            sw.WriteEndObject ("EssenceCost");
        }
        if (this.DeckElements != null)
        {
            sw.WriteObject ("DeckElements");
            sw.WriteField ("Count", this.DeckElements.Count);
            for (int i = 0; i < this.DeckElements.Count; i++)
            {
                if (this.DeckElements [i] != null)
                {
                    if (this.DeckElements [i].CardCost_ObjectID != 0)
                    {
                        sw.WriteField ("DeckElements[" + i + "].ObjectID", this.DeckElements [i].CardCost_ObjectID);
                    } else
                    {
                        sw.WriteField ("DeckElements[" + i + "].Hash", this.DeckElements[i].GetHashCode());
                        if (!sw.ObjSet.Contains (this.DeckElements [i].GetHashCode ()))
                        {
                            this.DeckElements [i].Serialize(sw, "DeckElements[" + i + "]");
                            sw.ObjSet.Add (this.DeckElements [i].GetHashCode ());
                        }
                    }
                }
            }
            sw.WriteEndObject ("DeckElements");
        }
        if (this.RequiredSpell != null)
        {
            if (this.RequiredSpell.SpellType_ObjectID != 0)
            {
                sw.WriteField ("RequiredSpell.ObjectID", this.RequiredSpell.SpellType_ObjectID);
            } else
            {
                sw.WriteField ("RequiredSpell.Hash", this.RequiredSpell.GetHashCode());
                if (!sw.ObjSet.Contains (this.RequiredSpell.GetHashCode ()))
                {
                    this.RequiredSpell.Serialize(sw, "RequiredSpell");
                    sw.ObjSet.Add (this.RequiredSpell.GetHashCode ());
                }
            }
        }
        if (this.SpellClass != null)
        {
            if (this.SpellClass.SpellClass_ObjectID != 0)
            {
                sw.WriteField ("SpellClass.ObjectID", this.SpellClass.SpellClass_ObjectID);
            } else
            {
                sw.WriteField ("SpellClass.Hash", this.SpellClass.GetHashCode());
                if (!sw.ObjSet.Contains (this.SpellClass.GetHashCode ()))
                {
                    this.SpellClass.Serialize(sw, "SpellClass");
                    sw.ObjSet.Add (this.SpellClass.GetHashCode ());
                }
            }
        }
        // These three ids are written even when zero.
        sw.WriteField ("ID", this.ID);
        sw.WriteField ("Name", this.Name_TagID);
        sw.WriteField ("Description", this.Description_TagID);
        if (this.Combo != null)
        {
            sw.WriteObject ("Combo");
            sw.WriteField ("Count", this.Combo.Count);
            for (int i = 0; i < this.Combo.Count; i++)
            {
                if (this.Combo [i] != null)
                {
                    if (this.Combo [i].SpellType_ObjectID != 0)
                    {
                        sw.WriteField ("Combo[" + i + "].ObjectID", this.Combo [i].SpellType_ObjectID);
                    } else
                    {
                        sw.WriteField ("Combo[" + i + "].Hash", this.Combo[i].GetHashCode());
                        if (!sw.ObjSet.Contains (this.Combo [i].GetHashCode ()))
                        {
                            this.Combo [i].Serialize(sw, "Combo[" + i + "]");
                            sw.ObjSet.Add (this.Combo [i].GetHashCode ());
                        }
                    }
                }
            }
            sw.WriteEndObject ("Combo");
        }
        sw.WriteEndObject (tag_name);
    }

    /// <summary>
    /// Returns null when the text has no object under tag_name or that object has no fields. If the
    /// object exists but its ClassID differs, a new instance is returned without reading any field.
    /// The parsed tree is freed in finally.
    /// </summary>
    public static ComboSpellType Deserialize(string data, string tag_name, bool isStatic = false)
    {
        if (tag_name == "")
            tag_name = "ComboSpellType";
        using (GStringReader gsr = new GStringReader(data))
        {
            if (gsr.RootObject != null)
            {
                ReadItem tmp;
                tmp = gsr.RootObject.ReadObject (tag_name);
                try
                {
                    // An object with no fields counts as absent, and the method falls through to
                    // return null.
                    if (tmp != null && tmp.Fields != null && tmp.Fields.Count > 0)
                    {
                        ComboSpellType ret = new ComboSpellType();
                        // A mismatched ClassID still returns the freshly constructed instance,
                        // with its default values.
                        if (tmp.ReadInt64 ("ClassID") == 3397791488887961960)
                            ret.Deserialize (tmp, isStatic);
                        return ret;
                    }
                }
                catch (System.Exception e)
                {
                    throw e;
                }
                finally
                {
                    // Freeing runs before the value is returned, whether the object was read or
                    // not.
                    gsr.RootObject.Free();
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Resets every list to empty and every reference to null first, so fields absent from the
    /// input end up empty or null instead of keeping old values. Load and LoadMod differ here: they
    /// leave absent fields alone.
    /// </summary>
    public override void Deserialize(ReadItem sr, bool isStatic = false)
    {
        this.ElementCosts = new List<ElementCost>();
        this.Abilities = new List<Ability>();
        this.SplashAbilities = new List<Ability>();
        this.SelfAbilities = new List<Ability>();
        this.Rarity = null;
        this.EssenceCost = new List<EssenceValue>();
        this.DeckElements = new List<CardCost>();
        this.RequiredSpell = null;
        this.SpellClass = null;
        this.Combo = new List<SpellType>();
        // With a null sr, the object keeps only the reset values set above.
        if (sr != null)
        {
            int hash = 0;
            long objID = 0;
            ReadItem sritem = null;
            // With isStatic, the stored id becomes this object's static id and is added to
            // AllStaticObjects unless that id is already taken, so the first instance registered
            // under an id stays. Nothing is added to StaticObjects here.
            if (sr.Exists ("StaticObjectID") && isStatic)
            {
                this.ComboSpellType_ObjectID = sr.ReadInt64 ("StaticObjectID");
                if (this.ComboSpellType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey (this.ComboSpellType_ObjectID))
                    ClassCreator.AllStaticObjects [this.ComboSpellType_ObjectID] = this;
            }
            objID = 0; sritem = null;
            sritem = sr.ReadObject ("ElementCosts");
            if (sritem != null)
            {
            // The Count key sizes the list; indexes beyond it are never read.
            int countItem = sritem.ReadInt32 ("Count");
            // The list is pre-filled with nulls, so an index with no key stays null, as Serialize
            // intends for null entries.
            this.ElementCosts = new List<ElementCost> (new ElementCost[countItem]);

            for (int i = 0; i < countItem; i++)
            {
                // Entry forms mirror Serialize. An ObjectID key resolves a static object, and the
                // slot stays null if it is not registered. A Hash key reuses the object already
                // built under that hash; otherwise the nested block is read into a new element and
                // stored under its hash for later entries.
                if(sritem.Exists("ElementCosts[" + i + "].ObjectID"))
                {
                    objID = sritem.ReadInt64 ("ElementCosts[" + i + "].ObjectID");
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey (objID))
                        this.ElementCosts[i] = (ElementCost)ClassCreator.StaticObjects [objID];
                }
                else if(sritem.Exists("ElementCosts[" + i + "]") || sritem.Exists("ElementCosts[" + i + "].Hash"))
                {
                    hash = sritem.ReadInt32 ("ElementCosts[" + i + "].Hash");
                    // Objects built earlier under the same hash are shared through
                    // sritem.StringReader.Objects, which spans the whole parse.
                    if (hash != 0 && sritem.StringReader.Exists (hash))
                        this.ElementCosts[i] = (ElementCost)sritem.StringReader.Objects [hash];
                    else
                    {
                        // A new element is created only when the hash is unknown, and its block is
                        // read with the same isStatic flag.
                        this.ElementCosts[i] = new ElementCost();
                        ReadItem tmpItem = sritem.ReadObject("ElementCosts[" + i + "]");
                        this.ElementCosts[i].Deserialize(tmpItem, isStatic);
                        // A hash of 0 is never registered, so an entry without a hash key is
                        // always rebuilt.
                        if (hash != 0)
                            sritem.StringReader.Objects [hash] = this.ElementCosts[i];
                    }
                }
            }
            }
            objID = 0; sritem = null;
            sritem = sr.ReadObject ("Abilities");
            if (sritem != null)
            {
            int countItem = sritem.ReadInt32 ("Count");
            this.Abilities = new List<Ability> (new Ability[countItem]);

            for (int i = 0; i < countItem; i++)
            {
                if(sritem.Exists("Abilities[" + i + "].ObjectID"))
                {
                    objID = sritem.ReadInt64 ("Abilities[" + i + "].ObjectID");
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey (objID))
                        this.Abilities[i] = (Ability)ClassCreator.StaticObjects [objID];
                }
                else if(sritem.Exists("Abilities[" + i + "]") || sritem.Exists("Abilities[" + i + "].Hash"))
                {
                    hash = sritem.ReadInt32 ("Abilities[" + i + "].Hash");
                    if (hash != 0 && sritem.StringReader.Exists (hash))
                        this.Abilities[i] = (Ability)sritem.StringReader.Objects [hash];
                    else
                    {
                        this.Abilities[i] = new Ability();
                        ReadItem tmpItem = sritem.ReadObject("Abilities[" + i + "]");
                        this.Abilities[i].Deserialize(tmpItem, isStatic);
                        if (hash != 0)
                            sritem.StringReader.Objects [hash] = this.Abilities[i];
                    }
                }
            }
            }
            objID = 0; sritem = null;
            sritem = sr.ReadObject ("SplashAbilities");
            if (sritem != null)
            {
            int countItem = sritem.ReadInt32 ("Count");
            this.SplashAbilities = new List<Ability> (new Ability[countItem]);

            for (int i = 0; i < countItem; i++)
            {
                if(sritem.Exists("SplashAbilities[" + i + "].ObjectID"))
                {
                    objID = sritem.ReadInt64 ("SplashAbilities[" + i + "].ObjectID");
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey (objID))
                        this.SplashAbilities[i] = (Ability)ClassCreator.StaticObjects [objID];
                }
                else if(sritem.Exists("SplashAbilities[" + i + "]") || sritem.Exists("SplashAbilities[" + i + "].Hash"))
                {
                    hash = sritem.ReadInt32 ("SplashAbilities[" + i + "].Hash");
                    if (hash != 0 && sritem.StringReader.Exists (hash))
                        this.SplashAbilities[i] = (Ability)sritem.StringReader.Objects [hash];
                    else
                    {
                        this.SplashAbilities[i] = new Ability();
                        ReadItem tmpItem = sritem.ReadObject("SplashAbilities[" + i + "]");
                        this.SplashAbilities[i].Deserialize(tmpItem, isStatic);
                        if (hash != 0)
                            sritem.StringReader.Objects [hash] = this.SplashAbilities[i];
                    }
                }
            }
            }
            objID = 0; sritem = null;
            sritem = sr.ReadObject ("SelfAbilities");
            if (sritem != null)
            {
            int countItem = sritem.ReadInt32 ("Count");
            this.SelfAbilities = new List<Ability> (new Ability[countItem]);

            for (int i = 0; i < countItem; i++)
            {
                if(sritem.Exists("SelfAbilities[" + i + "].ObjectID"))
                {
                    objID = sritem.ReadInt64 ("SelfAbilities[" + i + "].ObjectID");
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey (objID))
                        this.SelfAbilities[i] = (Ability)ClassCreator.StaticObjects [objID];
                }
                else if(sritem.Exists("SelfAbilities[" + i + "]") || sritem.Exists("SelfAbilities[" + i + "].Hash"))
                {
                    hash = sritem.ReadInt32 ("SelfAbilities[" + i + "].Hash");
                    if (hash != 0 && sritem.StringReader.Exists (hash))
                        this.SelfAbilities[i] = (Ability)sritem.StringReader.Objects [hash];
                    else
                    {
                        this.SelfAbilities[i] = new Ability();
                        ReadItem tmpItem = sritem.ReadObject("SelfAbilities[" + i + "]");
                        this.SelfAbilities[i].Deserialize(tmpItem, isStatic);
                        if (hash != 0)
                            sritem.StringReader.Objects [hash] = this.SelfAbilities[i];
                    }
                }
            }
            }
            // A missing or empty SpellTarget keeps Single, the same value Serialize leaves out.
            eTarget ls_SpellTarget = eTarget.Single;
            string tmp_SpellTarget = sr.ReadString ("SpellTarget");
            if (!string.IsNullOrEmpty (tmp_SpellTarget))
                System.Enum.TryParse (tmp_SpellTarget, out ls_SpellTarget);
            this.SpellTarget = ls_SpellTarget;
            // A static Rarity is resolved from StaticObjects; an unregistered id leaves Rarity
            // null.
            if (sr.Exists("Rarity.ObjectID"))
            {
                objID = sr.ReadInt64 ("Rarity.ObjectID");
                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey (objID))
                    this.Rarity = (clRarity)ClassCreator.StaticObjects [objID];
            }
            else if(sr.Exists("Rarity") || sr.Exists("Rarity.Hash"))
            {
                // A single reference reuses an object by hash or reads the nested Rarity block,
                // like a list entry.
                hash = sr.ReadInt32 ("Rarity.Hash");
                if (hash != 0 && sr.StringReader.Exists (hash))
                    this.Rarity = (clRarity)sr.StringReader.Objects [hash];
                else
                {
                    this.Rarity = new clRarity();
                    ReadItem tmpItem = sr.ReadObject("Rarity");
                    this.Rarity.Deserialize(tmpItem, isStatic);
                    if (hash != 0)
                        sr.StringReader.Objects [hash] = this.Rarity;
                }
            }
            eTargetSide ls_TargetSide = eTargetSide.Friend;
            string tmp_TargetSide = sr.ReadString ("TargetSide");
            if (!string.IsNullOrEmpty (tmp_TargetSide))
                System.Enum.TryParse (tmp_TargetSide, out ls_TargetSide);
            this.TargetSide = ls_TargetSide;
            objID = 0; sritem = null;
            sritem = sr.ReadObject ("EssenceCost");
            if (sritem != null)
            {
            int countItem = sritem.ReadInt32 ("Count");
            this.EssenceCost = new List<EssenceValue> (new EssenceValue[countItem]);

            for (int i = 0; i < countItem; i++)
            {
                if(sritem.Exists("EssenceCost[" + i + "].ObjectID"))
                {
                    objID = sritem.ReadInt64 ("EssenceCost[" + i + "].ObjectID");
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey (objID))
                        this.EssenceCost[i] = (EssenceValue)ClassCreator.StaticObjects [objID];
                }
                else if(sritem.Exists("EssenceCost[" + i + "]") || sritem.Exists("EssenceCost[" + i + "].Hash"))
                {
                    hash = sritem.ReadInt32 ("EssenceCost[" + i + "].Hash");
                    if (hash != 0 && sritem.StringReader.Exists (hash))
                        this.EssenceCost[i] = (EssenceValue)sritem.StringReader.Objects [hash];
                    else
                    {
                        this.EssenceCost[i] = new EssenceValue();
                        ReadItem tmpItem = sritem.ReadObject("EssenceCost[" + i + "]");
                        this.EssenceCost[i].Deserialize(tmpItem, isStatic);
                        if (hash != 0)
                            sritem.StringReader.Objects [hash] = this.EssenceCost[i];
                    }
                }
            }
            }
            objID = 0; sritem = null;
            sritem = sr.ReadObject ("DeckElements");
            if (sritem != null)
            {
            int countItem = sritem.ReadInt32 ("Count");
            this.DeckElements = new List<CardCost> (new CardCost[countItem]);

            for (int i = 0; i < countItem; i++)
            {
                if(sritem.Exists("DeckElements[" + i + "].ObjectID"))
                {
                    objID = sritem.ReadInt64 ("DeckElements[" + i + "].ObjectID");
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey (objID))
                        this.DeckElements[i] = (CardCost)ClassCreator.StaticObjects [objID];
                }
                else if(sritem.Exists("DeckElements[" + i + "]") || sritem.Exists("DeckElements[" + i + "].Hash"))
                {
                    hash = sritem.ReadInt32 ("DeckElements[" + i + "].Hash");
                    if (hash != 0 && sritem.StringReader.Exists (hash))
                        this.DeckElements[i] = (CardCost)sritem.StringReader.Objects [hash];
                    else
                    {
                        this.DeckElements[i] = new CardCost();
                        ReadItem tmpItem = sritem.ReadObject("DeckElements[" + i + "]");
                        this.DeckElements[i].Deserialize(tmpItem, isStatic);
                        if (hash != 0)
                            sritem.StringReader.Objects [hash] = this.DeckElements[i];
                    }
                }
            }
            }
            if (sr.Exists("RequiredSpell.ObjectID"))
            {
                objID = sr.ReadInt64 ("RequiredSpell.ObjectID");
                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey (objID))
                    this.RequiredSpell = (SpellType)ClassCreator.StaticObjects [objID];
            }
            else if(sr.Exists("RequiredSpell") || sr.Exists("RequiredSpell.Hash"))
            {
                hash = sr.ReadInt32 ("RequiredSpell.Hash");
                if (hash != 0 && sr.StringReader.Exists (hash))
                    this.RequiredSpell = (SpellType)sr.StringReader.Objects [hash];
                else
                {
                    this.RequiredSpell = new SpellType();
                    ReadItem tmpItem = sr.ReadObject("RequiredSpell");
                    this.RequiredSpell.Deserialize(tmpItem, isStatic);
                    if (hash != 0)
                        sr.StringReader.Objects [hash] = this.RequiredSpell;
                }
            }
            if (sr.Exists("SpellClass.ObjectID"))
            {
                objID = sr.ReadInt64 ("SpellClass.ObjectID");
                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey (objID))
                    this.SpellClass = (SpellClass)ClassCreator.StaticObjects [objID];
            }
            else if(sr.Exists("SpellClass") || sr.Exists("SpellClass.Hash"))
            {
                hash = sr.ReadInt32 ("SpellClass.Hash");
                if (hash != 0 && sr.StringReader.Exists (hash))
                    this.SpellClass = (SpellClass)sr.StringReader.Objects [hash];
                else
                {
                    this.SpellClass = new SpellClass();
                    ReadItem tmpItem = sr.ReadObject("SpellClass");
                    this.SpellClass.Deserialize(tmpItem, isStatic);
                    if (hash != 0)
                        sr.StringReader.Objects [hash] = this.SpellClass;
                }
            }
            // ID, Name and Description are read without an Exists check; Serialize always writes
            // them.
            this.ID = sr.ReadInt64 ("ID");
            this.Name_TagID = sr.ReadInt64 ("Name");
            this.Description_TagID = sr.ReadInt64 ("Description");
            objID = 0; sritem = null;
            sritem = sr.ReadObject ("Combo");
            if (sritem != null)
            {
            int countItem = sritem.ReadInt32 ("Count");
            this.Combo = new List<SpellType> (new SpellType[countItem]);

            for (int i = 0; i < countItem; i++)
            {
                if(sritem.Exists("Combo[" + i + "].ObjectID"))
                {
                    objID = sritem.ReadInt64 ("Combo[" + i + "].ObjectID");
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey (objID))
                        this.Combo[i] = (SpellType)ClassCreator.StaticObjects [objID];
                }
                else if(sritem.Exists("Combo[" + i + "]") || sritem.Exists("Combo[" + i + "].Hash"))
                {
                    hash = sritem.ReadInt32 ("Combo[" + i + "].Hash");
                    if (hash != 0 && sritem.StringReader.Exists (hash))
                        this.Combo[i] = (SpellType)sritem.StringReader.Objects [hash];
                    else
                    {
                        this.Combo[i] = new SpellType();
                        ReadItem tmpItem = sritem.ReadObject("Combo[" + i + "]");
                        this.Combo[i].Deserialize(tmpItem, isStatic);
                        if (hash != 0)
                            sritem.StringReader.Objects [hash] = this.Combo[i];
                    }
                }
            }
            }
        }
    }

    /// <summary>
    /// Signature of each ReadField entry: reads one field's value from the stream into the given
    /// instance.
    /// </summary>
    private delegate void DReadComboSpellTypeField(GBufferReader br, ComboSpellType obj);
}
}
