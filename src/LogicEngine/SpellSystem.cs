/*
 * Holds a character's spell state as three lists: held spell classes, known spells, and the card
 * pool they contribute. It also carries every persistence form the engine uses for that state.
 * AddSpell, RemoveSpell, AddSpellClass, RemoveSpellClass and UnlockSpell keep SpellCards in step
 * with the classes and spells held, and UnlockSpell pays its essence cost through a game command.
 * The other members clone the lists or move them through several formats: dictionary packing, a
 * plain binary stream, a field-tagged binary stream that can skip fields it has no reader for, a
 * record-based text file, a tag-based string, and mod patches keyed by static ids. Across the
 * formats an element is written in one of two ways. A registered static object is written as a
 * reference by its id. Any other element is written in full once and then referred to by a hash or
 * index, so shared references come back as a single instance.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;

namespace LogicEngine
{
/// <summary>
/// Implements IPackable and IClonable. Of its two constructors, only the parameterless one assigns
/// a hash eagerly and raises OnObjectCreated.
/// </summary>
public class SpellSystem : IPackable ,IClonable
{

/// <summary>
/// Set only by Init. No copy, pack, load or serialize path carries it over, so clones and loaded
/// objects keep a null Owner until Init runs. UnlockSpell hands it to the spell's unlock and cost
/// checks.
/// </summary>
public Character Owner;

/// <summary>
/// Raised at the end of the parameterless constructor with the new instance. Objects built by the
/// copy constructor do not raise it.
/// </summary>
public static Action<SpellSystem> OnObjectCreated;

/// <summary>
/// Index of this object's dictionary in the pack list of the last Pack pass. It is meaningful only
/// while Pack_ID still equals that pass's id.
/// </summary>
public int Pack_Num;
/// <summary>
/// Id of the last pack pass that stored this object. Pack compares it with the current pass id and
/// emits a back-reference instead of packing the object twice.
/// </summary>
public long Pack_ID;
/// <summary>
/// SpellSystem_ObjectID is the static registry id. When it is non-zero and registered in
/// ClassCreator.StaticObjects, Pack writes only a reference. Deserialize sets it when called with
/// isStatic.
/// </summary>
public SpellSystem PrototypeObject;public long SpellSystem_ObjectID;

    /// <summary>
    /// Field readers for the version-safe format, keyed by the hash strings written before each
    /// field. Every field is stored under two keys, so either key found in the stream reaches the
    /// same reader.
    /// </summary>
    private static Dictionary<string, DReadSpellSystemField> ReadField;    private delegate void DReadSpellSystemField(GBufferReader br, SpellSystem obj);
/// <summary>
/// Only stores the owner; UnlockSpell reads it later.
/// </summary>
public void Init(Character owner)
{
Owner=owner;


}

/// <summary>
/// Ignores a spell that is already known. Otherwise it appends the spell and makes sure its class
/// is held; AddSpellClass adds the class's deck cards only when the class first arrives.
/// </summary>
public void AddSpell(SpellType spell)
{
if(KnownSpells.Contains(spell)) return;
KnownSpells.Add(spell);
AddSpellClass(spell.SpellClass);
}

/// <summary>
/// Drops the spell, and drops its class as well if no other known spell shares that class. Dropping
/// the class removes the class's deck cards. The rune total returned by RemoveSpellClass is
/// discarded here.
/// </summary>
public void RemoveSpell(SpellType spell)
{
if(!KnownSpells.Contains(spell)) return;

KnownSpells.Remove(spell);

// Any remaining spell of the same class keeps the class and its cards in place.
foreach (var knownSpell in KnownSpells)
{
if(knownSpell.SpellClass==spell.SpellClass) return;
}

RemoveSpellClass(spell.SpellClass);
}

/// <summary>
/// Each deck element contributes Cost copies of its card. For example, a class with elements (card
/// A, Cost 2) and (card B, Cost 1) adds A, A, B to SpellCards. A class that is already held adds
/// nothing, so repeated calls don't double the cards.
/// </summary>
public void AddSpellClass(SpellClass spellClass)
{
if(SpellClasses.Contains(spellClass)) return;
foreach (var deckElement in spellClass.DeckElements)
            {
                for (int i = 0; i < deckElement.Cost; i++)
                {
             SpellCards.Add(deckElement.Card);
               }
            } 

SpellClasses.Add(spellClass);
}

/// <summary>
/// Removes every known spell of the class and returns the sum of each removed spell's first essence
/// cost entry; spells costing 3 and 5 give 8. If the class isn't held, it returns 0 and changes
/// nothing.
/// </summary>
public int RemoveSpellClass(SpellClass spellClass)
{
if(!SpellClasses.Contains(spellClass)) return 0;

int RuneGain=0;

// Walks backwards so that RemoveAt doesn't shift the elements still to be visited.
for (int i = KnownSpells.Count-1; i>=0; i--)
    {
    var knownSpell = KnownSpells[i];
        if(knownSpell.SpellClass==spellClass)
            {
            // Only the first entry of EssenceCost counts toward the returned total.
            RuneGain+=knownSpell.EssenceCost[0].Value;
            KnownSpells.RemoveAt(i);
            }
    }

            // Mirrors AddSpellClass: one Remove call for each copy AddSpellClass added for each
            // deck element.
            foreach (var deckElement in spellClass.DeckElements)
            {
                for (int i = 0; i < deckElement.Cost; i++)
                {
                    SpellCards.Remove(deckElement.Card);
                }
            }

SpellClasses.Remove(spellClass);

return RuneGain;
}

/// <summary>
/// Returns false if the spell can't be unlocked for Owner, or if the score container lacks the
/// essence cost. On success it passes a ChangeEssenceCommand carrying the negated cost to
/// SM.GameLogic.AddCommand. The spell and its deck cards are added within this call.
/// </summary>
public bool UnlockSpell (SpellType spell)
{
if(!spell.CanUnlockSpell(Owner)) return false;

EssenceValue essenceValue = spell.GetEssenceCost (Owner);

if (SM.Game.ScoreContainer.HasEssenceScore(essenceValue))
{
//score can be gained

//pay essence
SM.GameLogic.AddCommand(new Cards.ChangeEssenceCommand(essenceValue.Essence, -essenceValue.Value, SM.Game.ScoreContainer, spell));

//score gained and paid
KnownSpells.Add (spell);

// Uses the same Cost-copies rule as AddSpellClass, applied to the spell's own deck elements.
foreach (var deckElement in spell.DeckElements)
            {
                for (int i = 0; i < deckElement.Cost; i++)
                {
                    SpellCards.Add(deckElement.Card);
                }
            } 
return true;                           
}
else
{
//score cannot be gained
return false;
}
}

public string EditorObjectName
{
    get;
    set;
}    
/// <summary>
/// Exposes SpellSystem_ObjectID under the name that Pack and the element checks use for static
/// objects.
/// </summary>
public long Static_ObjectID
{
    get
    {
    return SpellSystem_ObjectID;
    }
}

/// <summary>
/// Builds ReadField. Each list reader is stored under two keys in one chained assignment: the hash
/// of the field name with its type text, and the hash of two numeric constants. These match the two
/// keys SerializeBinVersionSafe writes before each field.
/// </summary>
static SpellSystem ()
    {
    ReadField = new Dictionary<string, DReadSpellSystemField>();
ReadField[Utils.GetHash((string)"SpellClasses",(string)"clList<SpellClass>")]=
ReadField[Utils.GetHash((long)4547231177291058430,(long)1011866850113536055)] = 
(GBufferReader br,SpellSystem obj) => {
int len=0;
int c=0;

// Each list is laid out as an int count, where -1 means a null list. Each element then starts with
// an int: -1 for null, -2 for a static reference followed by a long id, or otherwise the element's
// hash id.
c = br.ReadInt32();
if(c==-1) 
    {
    obj.SpellClasses=null;
    return;
    }

obj.SpellClasses=new clList<SpellClass>();

	for (int i = 0; i < c; i++)
	{

    len=br.ReadInt32();
    if(len==-1) 
        {
        obj.SpellClasses.Add(null);
        }
    else if(len==-2)
        {
            long stat_id = br.ReadInt64();
            // An id of 0, or an id missing from the registry, yields a null element rather than an
            // error.
            if(stat_id!=0 && ClassCreator.StaticObjects.ContainsKey(stat_id)) 
                {
                obj.SpellClasses.Add((SpellClass)ClassCreator.StaticObjects[stat_id]);
                }
            else
                {
                obj.SpellClasses.Add(null);
                }
        }
    else if(br.ContainReadObject(len))
        {
        // This hash was already read earlier in this stream, so the same instance is reused and
        // shared references stay shared.
        obj.SpellClasses.Add((SpellClass)br.GetReadObject(len));
        }
        else
        {
        // First time this hash appears: the type name that follows selects the class to build. The
        // object is registered before its fields are read, so references back to it inside its own
        // data resolve to it. If the name doesn't yield a SpellClass, a null is added.
        SpellClass newobj = ClassCreator.Create(br.ReadString()) as SpellClass;
        if(newobj!=null) 
            {
            br.AddToReadObject(len,newobj);
            newobj.DeserializeBinVersionSafe(br);
            }

        obj.SpellClasses.Add(newobj);
        }
    }

};


// Uses the same layout and rules as the SpellClasses reader, applied to KnownSpells.
ReadField[Utils.GetHash((string)"KnownSpells",(string)"clList<SpellType>")]=
ReadField[Utils.GetHash((long)1664927218910085095,(long)7313750913502808668)] = 
(GBufferReader br,SpellSystem obj) => {
int len=0;
int c=0;

c = br.ReadInt32();
if(c==-1) 
    {
    obj.KnownSpells=null;
    return;
    }

obj.KnownSpells=new clList<SpellType>();

	for (int i = 0; i < c; i++)
	{

    len=br.ReadInt32();
    if(len==-1) 
        {
        obj.KnownSpells.Add(null);
        }
    else if(len==-2)
        {
            long stat_id = br.ReadInt64();
            if(stat_id!=0 && ClassCreator.StaticObjects.ContainsKey(stat_id)) 
                {
                obj.KnownSpells.Add((SpellType)ClassCreator.StaticObjects[stat_id]);
                }
            else
                {
                obj.KnownSpells.Add(null);
                }
        }
    else if(br.ContainReadObject(len))
        {
        obj.KnownSpells.Add((SpellType)br.GetReadObject(len));
        }
        else
        {
        SpellType newobj = ClassCreator.Create(br.ReadString()) as SpellType;
        if(newobj!=null) 
            {
            br.AddToReadObject(len,newobj);
            newobj.DeserializeBinVersionSafe(br);
            }

        obj.KnownSpells.Add(newobj);
        }
    }

};


// Uses the same layout and rules as the SpellClasses reader, applied to SpellCards.
ReadField[Utils.GetHash((string)"SpellCards",(string)"clList<CardType>")]=
ReadField[Utils.GetHash((long)2817848789887599682,(long)6881404800542833625)] = 
(GBufferReader br,SpellSystem obj) => {
int len=0;
int c=0;

c = br.ReadInt32();
if(c==-1) 
    {
    obj.SpellCards=null;
    return;
    }

obj.SpellCards=new clList<CardType>();

	for (int i = 0; i < c; i++)
	{

    len=br.ReadInt32();
    if(len==-1) 
        {
        obj.SpellCards.Add(null);
        }
    else if(len==-2)
        {
            long stat_id = br.ReadInt64();
            if(stat_id!=0 && ClassCreator.StaticObjects.ContainsKey(stat_id)) 
                {
                obj.SpellCards.Add((CardType)ClassCreator.StaticObjects[stat_id]);
                }
            else
                {
                obj.SpellCards.Add(null);
                }
        }
    else if(br.ContainReadObject(len))
        {
        obj.SpellCards.Add((CardType)br.GetReadObject(len));
        }
        else
        {
        CardType newobj = ClassCreator.Create(br.ReadString()) as CardType;
        if(newobj!=null) 
            {
            br.AddToReadObject(len,newobj);
            newobj.DeserializeBinVersionSafe(br);
            }

        obj.SpellCards.Add(newobj);
        }
    }

};






    }



/// <summary>
/// The three lists start empty. Some load paths replace them, and several set them to null when the
/// stored list was null. AddSpellClass and RemoveSpellClass keep SpellCards holding Cost copies of
/// every deck card for each held class.
/// </summary>
public clList<SpellClass> SpellClasses=new clList<SpellClass>();public clList<SpellType> KnownSpells=new clList<SpellType>();public clList<CardType> SpellCards=new clList<CardType>();

/// <summary>
/// Zero means no hash has been assigned yet; objects built by the copy constructor start this way.
/// </summary>
private int hashID=0;
public int HashID
 {
  get 
  {
   // Assigns a hash on first read for objects that lack one. This value is the identity key that
   // binary serialization writes for elements shared within one stream.
   if(hashID==0) Interlocked.Exchange(ref hashID,ClassCreator.NewHash);
   return hashID;
  }
 }
    /// <summary>
    /// Assigns a fresh hash eagerly, then notifies any OnObjectCreated listener.
    /// </summary>
    public SpellSystem()
    {
      hashID=ClassCreator.NewHash;
    if(OnObjectCreated!=null)
        OnObjectCreated(this);
    }


public virtual void GetFieldList(List<object> list, bool goInDeep = false)
    {
    }


public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
    {
    }

~SpellSystem()
    {
    }
/// <summary>
/// Assigns the other object's list references, so afterwards both objects share the same three
/// lists and a change through one shows in the other. Owner, ids and hash are not taken. A null
/// source leaves this object unchanged.
/// </summary>
public void CopyFrom(SpellSystem obj)
    {

    if (obj == null) return;

        SpellClasses=obj.SpellClasses;
        KnownSpells=obj.KnownSpells;
        SpellCards=obj.SpellCards;
    }
/// <summary>
/// Deep-copies the lists. Elements whose Static_ObjectID is registered are shared, other elements
/// are copied with their own copy constructors, null elements stay null and a null list becomes
/// null. Owner isn't copied. Because this constructor doesn't chain to the parameterless one,
/// hashID starts at 0 and OnObjectCreated isn't raised. A null source leaves the fresh empty lists
/// from the field initializers.
/// </summary>
public SpellSystem(SpellSystem obj)
    {

    if (obj == null) return;

    if (obj.SpellClasses!=null)
        {
        SpellClasses=new clList<SpellClass>();

	    for (int _i = 0; _i < obj.SpellClasses.Count; _i++)
	    {
        if(obj.SpellClasses[_i]!=null) 
            {
			// Registered static objects are kept by reference; only unregistered ones are
			// duplicated.
			if(ClassCreator.StaticObjects.ContainsKey(obj.SpellClasses[_i].Static_ObjectID))
				{
            	SpellClasses.Add(obj.SpellClasses[_i]);
				}
				else
				{
				SpellClasses.Add(new SpellClass(obj.SpellClasses[_i]));
				}
            }
        else
            {
            SpellClasses.Add(null);
            }
        }
        }
    else
        {
        SpellClasses=null;
        }
        
    if (obj.KnownSpells!=null)
        {
        KnownSpells=new clList<SpellType>();

	    for (int _i = 0; _i < obj.KnownSpells.Count; _i++)
	    {
        if(obj.KnownSpells[_i]!=null) 
            {
			if(ClassCreator.StaticObjects.ContainsKey(obj.KnownSpells[_i].Static_ObjectID))
				{
            	KnownSpells.Add(obj.KnownSpells[_i]);
				}
				else
				{
				KnownSpells.Add(new SpellType(obj.KnownSpells[_i]));
				}
            }
        else
            {
            KnownSpells.Add(null);
            }
        }
        }
    else
        {
        KnownSpells=null;
        }
        
    if (obj.SpellCards!=null)
        {
        SpellCards=new clList<CardType>();

	    for (int _i = 0; _i < obj.SpellCards.Count; _i++)
	    {
        if(obj.SpellCards[_i]!=null) 
            {
			if(ClassCreator.StaticObjects.ContainsKey(obj.SpellCards[_i].Static_ObjectID))
				{
            	SpellCards.Add(obj.SpellCards[_i]);
				}
				else
				{
				SpellCards.Add(new CardType(obj.SpellCards[_i]));
				}
            }
        else
            {
            SpellCards.Add(null);
            }
        }
        }
    else
        {
        SpellCards=null;
        }
        
    }


/// <summary>
/// Empties the lists in place and leaves null lists null. Because CopyFrom shares list instances,
/// this also empties the lists of any object that copied from this one.
/// </summary>
public void Clear()
    {

       if (SpellClasses!=null)
        {
        SpellClasses.Clear();
        }
            
        if (KnownSpells!=null)
        {
        KnownSpells.Clear();
        }
            
        if (SpellCards!=null)
        {
        SpellCards.Clear();
        }
            
    }
/// <summary>
/// Deep copy through the copy constructor. CloneObject returns the same thing for callers that hold
/// the object-typed interface.
/// </summary>
public SpellSystem Clone()
    {
    return new SpellSystem(this);
    }

public object CloneObject()
    {
    return new SpellSystem(this);
    }



/// <summary>
/// Produces a flat list of dictionaries, one per packed object. This object's entry is appended
/// first, so UnPackObject can start at index 0. The exception is a registered static object, which
/// packs to a reference alone.
/// </summary>
public List<Dictionary<string, object>> PackObject()
    {
    List<Dictionary<string, object>> packList=new List<Dictionary<string, object>>();
    // ClassCreator.NewPackID gives each call a new pass id. It only has to differ from the Pack_ID
    // left by earlier passes.
    long packID=ClassCreator.NewPackID();

    Pack(packList, packID);

    return packList;
    }


/// <summary>
/// Returns a reference string "TypeName#number" that a parent stores in place of this object. A
/// registered static object refers to its static id, and an object already packed in this pass
/// refers to its earlier index. Otherwise a new dictionary is appended and the number is its index.
/// </summary>
public object Pack(List<Dictionary<string, object>> packList, long packID)
    {
    string cl_name=GetType().Name;

    if(Static_ObjectID!=0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
	    {
	    return cl_name+"#"+Static_ObjectID;
	    }

    if(Pack_ID==packID)
	    {
	    return cl_name+"#"+Pack_Num;
	    }

    Dictionary<string, object> dict=new Dictionary<string, object>();
    int n=Global.AddItem(packList, dict);

    // Pack_ID and Pack_Num are set before the lists are walked. A cycle that leads back here
    // during the recursion then finds the mark and gets a reference instead of packing again.
    Pack_ID=packID;
    Pack_Num=n;

    dict["Pack_Num"]=n;
if(SpellClasses!=null)
    {

    List<object> SpellClasses_List=new List<object>();

		foreach(var el in SpellClasses)
			{
			// Each element packs itself and contributes its reference string; the list keeps
			// element order.
			SpellClasses_List.Add(el.Pack(packList, packID));
			}

    dict["SpellClasses"]=SpellClasses_List;

    }
if(KnownSpells!=null)
    {

    List<object> KnownSpells_List=new List<object>();

		foreach(var el in KnownSpells)
			{
			KnownSpells_List.Add(el.Pack(packList, packID));
			}

    dict["KnownSpells"]=KnownSpells_List;

    }
if(SpellCards!=null)
    {

    List<object> SpellCards_List=new List<object>();

		foreach(var el in SpellCards)
			{
			SpellCards_List.Add(el.Pack(packList, packID));
			}

    dict["SpellCards"]=SpellCards_List;

    }

    return cl_name+"#"+n;
    }

/// <summary>
/// Returns null for a null or empty list or a null first entry. Otherwise it rebuilds from index 0
/// with a fresh map, so each index unpacks to a single instance.
/// </summary>
public static SpellSystem UnPackObject(List<Dictionary<string, object>> packList)
    {
    if(packList!=null && packList.Count>0 && packList[0]!=null)
        {
        Dictionary<int, object> objList=new Dictionary<int, object>();
        return (SpellSystem)UnPack(packList, 0, objList);
        }
    return null;
    }

/// <summary>
/// An id whose upper 32 bits are zero is an index into packList; any other id is looked up as a
/// static object id. For example, id 3 reads packList[3], while an id above the int range is a
/// static registry key. An index at or past the end of the list yields null.
/// </summary>
public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
    {
    if((id>>32)==0)
    {
    int n=(int)id;

    object obj;
    if(objList.TryGetValue(n, out obj))
        {
        return obj;
        }

    if(n<packList.Count)
        {

        Dictionary<string, object> dict=packList[n];
        SpellSystem res=new SpellSystem();

        // Registered before its fields are read, so references back to index n during nested
        // unpacking return this same instance.
        objList[n]=res;

        if(dict.TryGetValue("Pack_Num", out obj)) res.Pack_Num=Convert.ToInt32(obj);

        if(dict.TryGetValue("SpellClasses", out obj))
            {
            List<object> List=(List<object>)obj;
            res.SpellClasses=new clList<SpellClass>(List.Count);

            foreach(var item in List)
                {
                // ClassCreator.UnPack turns each stored reference back into an object. A list
                // whose key is missing keeps the empty list from the field initializer.
                res.SpellClasses.Add((SpellClass)ClassCreator.UnPack(item, packList, objList));
                }

            }

        if(dict.TryGetValue("KnownSpells", out obj))
            {
            List<object> List=(List<object>)obj;
            res.KnownSpells=new clList<SpellType>(List.Count);

            foreach(var item in List)
                {
                res.KnownSpells.Add((SpellType)ClassCreator.UnPack(item, packList, objList));
                }

            }

        if(dict.TryGetValue("SpellCards", out obj))
            {
            List<object> List=(List<object>)obj;
            res.SpellCards=new clList<CardType>(List.Count);

            foreach(var item in List)
                {
                res.SpellCards.Add((CardType)ClassCreator.UnPack(item, packList, objList));
                }

            }

        return res;
        }

    }
    else
    {

    if(ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];

    }	

    return null;
}














public void SerializeToBinFile(string fileName)
    {
    File.WriteAllBytes(fileName, SerializeBin());
    }

/// <summary>
/// Produces the same bytes as SerializeToBinFile, passed through Utils.CompressData first.
/// </summary>
public void SerializeToBinFileZip(string fileName)
    {
    File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }

/// <summary>
/// Writes into a fresh GBufferWriter, so its saved-object set starts empty and each shared element
/// is written in full once in the returned bytes.
/// </summary>
public byte[] SerializeBin()
    {
    using (GBufferWriter bw=new GBufferWriter())
        {
        SerializeBin(bw);
         
        return bw.ToArray();
        }
    }

public byte[] SerializeBinZip()
    {
    using (GBufferWriter bw=new GBufferWriter())
        {
        SerializeBin(bw);
         
        return Utils.CompressData(bw.ToArray());
        }
    }

/// <summary>
/// Writes the lists in the fixed order SpellClasses, KnownSpells, SpellCards, which DeserializeBin
/// reads back. Each element is written as -1 for null, or as -2 plus the static id when
/// Static_ObjectID is non-zero. Otherwise it is written as its HashID, followed by its full data
/// only if this writer hasn't saved that hash yet.
/// </summary>
public void SerializeBin(GBufferWriter bw)
    {
    // The type name comes first so the reading side can build the right class through
    // ClassCreator.Create before reading its fields.
    bw.Write("SpellSystem");

if(SpellClasses==null)
    {
    bw.Write((int)-1);
    }
else
    {
    bw.Write((int)SpellClasses.Count);
    for (int i = 0; i < SpellClasses.Count; i++)
        {
        if(SpellClasses[i]==null)
            {
            bw.Write((int)-1);
            }
        else if(SpellClasses[i].Static_ObjectID!=0)
            {
            bw.Write((int)-2);
            bw.Write(SpellClasses[i].Static_ObjectID);
            }
        else
        {
        int hash=SpellClasses[i].HashID;
        bw.Write(hash);

        if(!bw.ContainSavedObject(hash))
            {
            // The hash is recorded before recursing, so a cycle that reaches this element again
            // writes only its hash.
            bw.AddToSaveObject(hash);
            SpellClasses[i].SerializeBin(bw);
            }

        }

        }
    }
if(KnownSpells==null)
    {
    bw.Write((int)-1);
    }
else
    {
    bw.Write((int)KnownSpells.Count);
    for (int i = 0; i < KnownSpells.Count; i++)
        {
        if(KnownSpells[i]==null)
            {
            bw.Write((int)-1);
            }
        else if(KnownSpells[i].Static_ObjectID!=0)
            {
            bw.Write((int)-2);
            bw.Write(KnownSpells[i].Static_ObjectID);
            }
        else
        {
        int hash=KnownSpells[i].HashID;
        bw.Write(hash);

        if(!bw.ContainSavedObject(hash))
            {
            bw.AddToSaveObject(hash);
            KnownSpells[i].SerializeBin(bw);
            }

        }

        }
    }
if(SpellCards==null)
    {
    bw.Write((int)-1);
    }
else
    {
    bw.Write((int)SpellCards.Count);
    for (int i = 0; i < SpellCards.Count; i++)
        {
        if(SpellCards[i]==null)
            {
            bw.Write((int)-1);
            }
        else if(SpellCards[i].Static_ObjectID!=0)
            {
            bw.Write((int)-2);
            bw.Write(SpellCards[i].Static_ObjectID);
            }
        else
        {
        int hash=SpellCards[i].HashID;
        bw.Write(hash);

        if(!bw.ContainSavedObject(hash))
            {
            bw.AddToSaveObject(hash);
            SpellCards[i].SerializeBin(bw);
            }

        }

        }
    }

    }


public void SerializeToBinFileVersionSafe(string fileName)
    {
    File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }

public void SerializeToBinFileVersionSafeZip(string fileName)
    {
    File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
    }

public byte[] SerializeBinVersionSafe()
    {
    using (GBufferWriter bw=new GBufferWriter())
        {
        SerializeBinVersionSafe(bw);

        return bw.ToArray();
        }
    }

public byte[] SerializeBinVersionSafeZip()
    {
    using (GBufferWriter bw=new GBufferWriter())
        {
        SerializeBinVersionSafe(bw);

        return Utils.CompressData(bw.ToArray());
        }
    }

/// <summary>
/// Writes the type name and the field count 3, then four parts for each field. These are the
/// numeric-key hash, the name-key hash, an int holding the stream position where the field's data
/// ends, and the data itself. The data uses the SerializeBin list layout, with nested elements also
/// written version-safe.
/// </summary>
public void SerializeBinVersionSafe(GBufferWriter bw)
    {
    bw.Write("SpellSystem");

    bw.Write((int)3);

       bw.Write(Utils.GetHash((long)4547231177291058430,(long)1011866850113536055));
       bw.Write(Utils.GetHash((string)"SpellClasses",(string)"clList<SpellClass>"));

       // The end position isn't known yet, so a placeholder is written here and overwritten once
       // the field's data is out.
       int posSpellClasses = bw.Position;

       //set temp value
       bw.Write(posSpellClasses);

if(SpellClasses==null)
    {
    bw.Write((int)-1);
    }
else
    {
    bw.Write((int)SpellClasses.Count);
    for (int i = 0; i < SpellClasses.Count; i++)
        {
        if(SpellClasses[i]==null)
            {
            bw.Write((int)-1);
            }
        else if(SpellClasses[i].Static_ObjectID!=0)
            {
            bw.Write((int)-2);
            bw.Write(SpellClasses[i].Static_ObjectID);
            }
        else
        {
        int hash=SpellClasses[i].HashID;
        bw.Write(hash);

        if(!bw.ContainSavedObject(hash))
            {
            bw.AddToSaveObject(hash);
            SpellClasses[i].SerializeBinVersionSafe(bw);
            }

        }

        }
    }
        {
        // Patches the placeholder with the end position, then returns to the end. If the
        // placeholder sits at 40 and the data ends at 95, the stored value is 95. A reader that
        // doesn't know the field moves straight to 95.
        int lastPos = bw.Position;

        //save current position
        bw.Position=posSpellClasses;
        bw.Write(lastPos);

        bw.Position=lastPos; //return last position
        }

       bw.Write(Utils.GetHash((long)1664927218910085095,(long)7313750913502808668));
       bw.Write(Utils.GetHash((string)"KnownSpells",(string)"clList<SpellType>"));

       // posSpellClasses is reused as the placeholder position for each later field.
       posSpellClasses = bw.Position;

       //set temp value
       bw.Write(posSpellClasses);

if(KnownSpells==null)
    {
    bw.Write((int)-1);
    }
else
    {
    bw.Write((int)KnownSpells.Count);
    for (int i = 0; i < KnownSpells.Count; i++)
        {
        if(KnownSpells[i]==null)
            {
            bw.Write((int)-1);
            }
        else if(KnownSpells[i].Static_ObjectID!=0)
            {
            bw.Write((int)-2);
            bw.Write(KnownSpells[i].Static_ObjectID);
            }
        else
        {
        int hash=KnownSpells[i].HashID;
        bw.Write(hash);

        if(!bw.ContainSavedObject(hash))
            {
            bw.AddToSaveObject(hash);
            KnownSpells[i].SerializeBinVersionSafe(bw);
            }

        }

        }
    }
        {
        int lastPos = bw.Position;

        //save current position
        bw.Position=posSpellClasses;
        bw.Write(lastPos);

        bw.Position=lastPos; //return last position
        }

       bw.Write(Utils.GetHash((long)2817848789887599682,(long)6881404800542833625));
       bw.Write(Utils.GetHash((string)"SpellCards",(string)"clList<CardType>"));

       posSpellClasses = bw.Position;

       //set temp value
       bw.Write(posSpellClasses);

if(SpellCards==null)
    {
    bw.Write((int)-1);
    }
else
    {
    bw.Write((int)SpellCards.Count);
    for (int i = 0; i < SpellCards.Count; i++)
        {
        if(SpellCards[i]==null)
            {
            bw.Write((int)-1);
            }
        else if(SpellCards[i].Static_ObjectID!=0)
            {
            bw.Write((int)-2);
            bw.Write(SpellCards[i].Static_ObjectID);
            }
        else
        {
        int hash=SpellCards[i].HashID;
        bw.Write(hash);

        if(!bw.ContainSavedObject(hash))
            {
            bw.AddToSaveObject(hash);
            SpellCards[i].SerializeBinVersionSafe(bw);
            }

        }

        }
    }
        {
        int lastPos = bw.Position;

        //save current position
        bw.Position=posSpellClasses;
        bw.Write(lastPos);

        bw.Position=lastPos; //return last position
        }



    }

public void DeserializeFromBinFile(string fileName)
    {
    // A missing file returns without changing anything; the other file loaders below do the same.
    if(!File.Exists(fileName)) return;

    DeserializeBin(File.ReadAllBytes(fileName));
    }

public void DeserializeFromBinFileZip(string fileName)
    {
    if(!File.Exists(fileName)) return;

    DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
    }

public void DeserializeBin(byte[] data)
    {
    using (GBufferReader br=new GBufferReader(data))
        {
        DeserializeBin(br);
        }
    }

public void DeserializeBinZip(byte[] data)
    {
    using (GBufferReader br=new GBufferReader(Utils.DecompressData(data)))
        {
        DeserializeBin(br);
        }
    }

/// <summary>
/// Reads the three lists in SerializeBin's order, starting at the first count. The leading type
/// name must already be consumed, as the element branches do through
/// ClassCreator.Create(br.ReadString()). A count of -1 sets the list to null.
/// </summary>
public void DeserializeBin(GBufferReader br)
    {
int len=0;
int c=0;

    c = br.ReadInt32();
    if(c==-1) 
        {
        SpellClasses=null;
        }
    else
        {
        SpellClasses=new clList<SpellClass>();

        for (int i = 0; i < c; i++)
	    {

        len=br.ReadInt32();
        if(len==-1) 
            {
            SpellClasses.Add(null);
            }
        else if(len==-2)
            {
                long stat_id = br.ReadInt64();
                if(stat_id!=0 && ClassCreator.StaticObjects.ContainsKey(stat_id)) 
                    {
                    SpellClasses.Add((SpellClass)ClassCreator.StaticObjects[stat_id]);
                    }
                else
                    {
                    SpellClasses.Add(null);
                    }
            }
        else if(br.ContainReadObject(len))
            {
            SpellClasses.Add((SpellClass)br.GetReadObject(len));
            }
            else
            {
            SpellClass newobj = ClassCreator.Create(br.ReadString()) as SpellClass;
            if(newobj!=null) 
                {
                br.AddToReadObject(len,newobj);
                newobj.DeserializeBin(br);
                }

            SpellClasses.Add(newobj);
            }
         }

    }

    // KnownSpells and SpellCards reuse len and c and decode exactly as SpellClasses does.
    c = br.ReadInt32();
    if(c==-1) 
        {
        KnownSpells=null;
        }
    else
        {
        KnownSpells=new clList<SpellType>();

        for (int i = 0; i < c; i++)
	    {

        len=br.ReadInt32();
        if(len==-1) 
            {
            KnownSpells.Add(null);
            }
        else if(len==-2)
            {
                long stat_id = br.ReadInt64();
                if(stat_id!=0 && ClassCreator.StaticObjects.ContainsKey(stat_id)) 
                    {
                    KnownSpells.Add((SpellType)ClassCreator.StaticObjects[stat_id]);
                    }
                else
                    {
                    KnownSpells.Add(null);
                    }
            }
        else if(br.ContainReadObject(len))
            {
            KnownSpells.Add((SpellType)br.GetReadObject(len));
            }
            else
            {
            SpellType newobj = ClassCreator.Create(br.ReadString()) as SpellType;
            if(newobj!=null) 
                {
                br.AddToReadObject(len,newobj);
                newobj.DeserializeBin(br);
                }

            KnownSpells.Add(newobj);
            }
         }

    }

    c = br.ReadInt32();
    if(c==-1) 
        {
        SpellCards=null;
        }
    else
        {
        SpellCards=new clList<CardType>();

        for (int i = 0; i < c; i++)
	    {

        len=br.ReadInt32();
        if(len==-1) 
            {
            SpellCards.Add(null);
            }
        else if(len==-2)
            {
                long stat_id = br.ReadInt64();
                if(stat_id!=0 && ClassCreator.StaticObjects.ContainsKey(stat_id)) 
                    {
                    SpellCards.Add((CardType)ClassCreator.StaticObjects[stat_id]);
                    }
                else
                    {
                    SpellCards.Add(null);
                    }
            }
        else if(br.ContainReadObject(len))
            {
            SpellCards.Add((CardType)br.GetReadObject(len));
            }
            else
            {
            CardType newobj = ClassCreator.Create(br.ReadString()) as CardType;
            if(newobj!=null) 
                {
                br.AddToReadObject(len,newobj);
                newobj.DeserializeBin(br);
                }

            SpellCards.Add(newobj);
            }
         }

    }

    }

public static SpellSystem DeserializeObject(byte[] data)
    {
    using (GBufferReader br=new GBufferReader(data))
        {
        return DeserializeObject(br);
        }
    }

/// <summary>
/// Builds a new instance and fills it with DeserializeBin. The reader must be positioned at the
/// first list count.
/// </summary>
public static SpellSystem DeserializeObject(GBufferReader br)
    {
    SpellSystem obj=new SpellSystem();
    obj.DeserializeBin(br);

    return obj;
    }



/// <summary>
/// Reads the field count and hands each field to DeserializeFieldVersionSafe; a stream from
/// SerializeBinVersionSafe holds 3. Any exception stops reading, is logged through Error.AddError
/// and makes the result false. Lists already read stay assigned. In nested reads,
/// ClassCreator.Create has taken the type name before this runs.
/// </summary>
public bool DeserializeBinVersionSafe(GBufferReader br)
    {
    bool Result=true;

    try
    {
    int len=br.ReadInt32();

for (int i = 0; i < len; i++) // desrialize object fields
	{
	DeserializeFieldVersionSafe(br);
	}

    }
    catch(Exception ex)
    {
    Result=false;
    Error.AddError(ex.Message, "");
    }
    return Result;
    }
/// <summary>
/// Each field record holds two key strings, the end position and the data. The first key is tried,
/// then the second. If neither has a reader, an error is logged and the position jumps to the
/// recorded end, so a field with no reader is skipped and the rest of the stream still reads.
/// </summary>
private void DeserializeFieldVersionSafe(GBufferReader br)
    {
    	string hashName = br.ReadString();
    	string hashText = br.ReadString();
    	int fieldSize = br.ReadInt32();

    	if(ReadField.ContainsKey(hashName))
    		{
    		ReadField[hashName](br, this);
    		return;
    		}

	Error.AddError("DeserializeBinVersionSafe: HashID SpellSystem."+hashText+" not found. Try load by hashName...", "");

	if(ReadField.ContainsKey(hashText))
		{
		ReadField[hashText](br, this);
		return;
		}

	Error.AddError("DeserializeBinVersionSafe: HashName SpellSystem."+hashText+" not found. Goto next field.", "");

	// fieldSize is the absolute end position patched in by the writer, not a length, so it is
	// assigned to Position directly.
	br.Position=fieldSize;
    }


public void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
    if(!File.Exists(fileName)) return;

    DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
    }

public void DeserializeFromBinFileVersionSafe(string fileName)
    {
    if(!File.Exists(fileName)) return;

    DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
    }

public void DeserializeBinVersionSafe(byte[] data)
    {
    using (GBufferReader br=new GBufferReader(data))
        {
        DeserializeBinVersionSafe(br);
        }
    }

public void DeserializeBinVersionSafeZip(byte[] data)
    {
    using (GBufferReader br=new GBufferReader(Utils.DecompressData(data)))
        {
        DeserializeBinVersionSafe(br);
        }
    }

public static SpellSystem DeserializeObjectVersionSafe(byte[] data)
    {
    using (GBufferReader br=new GBufferReader(data))
        {
        return DeserializeObjectVersionSafe(br);
        }
    }

/// <summary>
/// Builds a new instance and fills it with DeserializeBinVersionSafe; its success flag is not
/// passed on.
/// </summary>
public static SpellSystem DeserializeObjectVersionSafe(GBufferReader br)
    {
    SpellSystem obj=new SpellSystem();
    obj.DeserializeBinVersionSafe(br);

    return obj;
    }



/// <summary>
/// Raises the progress maximum by the number of records Save will write. That is one for the object
/// header and one for the object end. Each non-null list adds one for its header, one for Count,
/// one for its end, and one per element written as a single record. An element saved in full adds
/// its own nested count instead. A SpellClasses list holding two static references therefore adds
/// 5.
/// </summary>
public void CalcMaxSize(ProgressCalc pc)
    {
    pc.MaxValue++;


if(SpellClasses!=null)
{
pc.IncMax();

 pc.IncMax();
	for (int i = 0; i < SpellClasses.Count; i++)
	{
        if(SpellClasses[i]!=null) 
            {
            if(SpellClasses[i].SpellClass_ObjectID!=0)
				{
                pc.IncMax();
				}
            else if(!pc.ObjSet.Contains(SpellClasses[i].GetHashCode()))
				{
				// Tracked by GetHashCode in pc.ObjSet, just as Save tracks fs.ObjSet, so an
				// element shared between lists is counted in full only once.
				pc.ObjSet.Add(SpellClasses[i].GetHashCode());
                SpellClasses[i].CalcMaxSize(pc);
				}
			else
				{
                pc.IncMax();
				}
            }
        else
            {
            pc.IncMax();
            }

        }

 pc.IncMax();
}

if(KnownSpells!=null)
{
pc.IncMax();

 pc.IncMax();
	for (int i = 0; i < KnownSpells.Count; i++)
	{
        if(KnownSpells[i]!=null) 
            {
            if(KnownSpells[i].SpellType_ObjectID!=0)
				{
                pc.IncMax();
				}
            else if(!pc.ObjSet.Contains(KnownSpells[i].GetHashCode()))
				{
				pc.ObjSet.Add(KnownSpells[i].GetHashCode());
                KnownSpells[i].CalcMaxSize(pc);
				}
			else
				{
                pc.IncMax();
				}
            }
        else
            {
            pc.IncMax();
            }

        }

 pc.IncMax();
}

if(SpellCards!=null)
{
pc.IncMax();

 pc.IncMax();
	for (int i = 0; i < SpellCards.Count; i++)
	{
        if(SpellCards[i]!=null) 
            {
            if(SpellCards[i].CardType_ObjectID!=0)
				{
                pc.IncMax();
				}
            else if(!pc.ObjSet.Contains(SpellCards[i].GetHashCode()))
				{
				pc.ObjSet.Add(SpellCards[i].GetHashCode());
                SpellCards[i].CalcMaxSize(pc);
				}
			else
				{
                pc.IncMax();
				}
            }
        else
            {
            pc.IncMax();
            }

        }

 pc.IncMax();
}


    pc.MaxValue++;
    }


    /// <summary>
    /// Builds the whole record stream in memory and writes it to the file in one call. When a
    /// progress object is given, the expected record count is computed first. The object's hash
    /// goes in as a decimal string.
    /// </summary>
    public void Save(string fileName, ProgressCalc prg=null)
    {
    if(prg!=null) CalcMaxSize(prg);

    byte[] data=null;

using (FileStringSaver fp=new FileStringSaver(prg))
{
    Save(fp, "SpellSystem", "7F1B0269E103BC7C", ((uint)GetHashCode()).ToString());
    data=fp.ToArray();
}

    File.WriteAllBytes(fileName, data);

    }


    /// <summary>
    /// Writes the same records, but FileStringSaver receives the file name itself instead of
    /// returning a byte array.
    /// </summary>
    public void SaveStr(string fileName, ProgressCalc prg=null)
    {
    if(prg!=null) CalcMaxSize(prg);

using (FileStringSaver fp=new FileStringSaver(fileName, prg))
{
    Save(fp, "SpellSystem", "7F1B0269E103BC7C", ((uint)GetHashCode()).ToString());
}
    }

    /// <summary>
    /// Writes an 'O' record opening the object, one block per non-null list and an 'E' record
    /// closing it. Only a call with a non-empty objID, as the top-level saves make, adds class and
    /// field ids to the opening record; nested elements are saved with an empty objID. A null list
    /// writes nothing, so Load leaves that list as it was.
    /// </summary>
    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key="")
    {

    FSItem fsi;
    if(objID!="")
        {
        fs.Write(
            fsi=new FSItem('O'){
                Name=objName,
                FieldType="Class",
                ClassID="7F1B0269E103BC7C",
                FieldID=objID,
                KeyValue=key,
                Hash=objHash
            }
        );
        }
    else
        {
        fs.Write(
            fsi=new FSItem('O'){
                Name=objName,
                KeyValue=key,
                Hash=objHash
            }
        );
        }



if(SpellClasses!=null)
{

// A list block is an 'O' header carrying the field and element class ids that Load checks, a 'P'
// Count record, one entry per element, and an 'E' record with the same FieldID.
fs.Write(
    fsi=new FSItem('O'){
        Name="SpellClasses", 
        FieldID="3F1B02A9DA03CCFE", 
        ListType="List", 
        FieldType="Class", 
        ClassID="0E0ADF8A0102C037", 
        Hash=((uint)SpellClasses.GetHashCode()).ToString()
    }
);

fs.Write(
    fsi=new FSItem('P'){
        Name="Count" ,
        FieldType="Int",
        Value=(SpellClasses.Count).ToString()
    }
);

	for (int i = 0; i < SpellClasses.Count; i++)
	{

    if(SpellClasses[i]!=null) 
        {
        // An element is written in one of four forms. A non-zero SpellClass_ObjectID gives a
        // static id. An element whose GetHashCode is not yet in fs.ObjSet is saved in full. A
        // repeat gives a hash-only record. A null element gives Value "null".
        if(SpellClasses[i].SpellClass_ObjectID!=0)
			{
			fs.Write(
    			fsi=new FSItem('P'){
        			Name="SpellClasses[" + i.ToString() + "]",
					StaticID=SpellClasses[i].SpellClass_ObjectID.ToString()
    			}
			);
			}
        else if(!fs.ObjSet.Contains(SpellClasses[i].GetHashCode()))
			{
			// Added before saving the element, so a cycle back to it writes a hash record instead
			// of recursing.
			fs.ObjSet.Add(SpellClasses[i].GetHashCode());

			SpellClasses[i].Save(fs, "SpellClasses[" + i.ToString() + "]", "", ((uint)SpellClasses[i].GetHashCode()).ToString());

			}
		else
			{
			fs.Write(
    			fsi=new FSItem('P'){
        			Name="SpellClasses[" + i.ToString() + "]",
					Hash=((uint)SpellClasses[i].GetHashCode()).ToString()
    			}
			);
			}
        }
    else
        {
		fs.Write(
    		fsi=new FSItem('P'){
        		Name="SpellClasses[" + i.ToString() + "]",
                Value="null"
    		}
		);
        }

        }

fs.Write(
    fsi=new FSItem('E'){
        Name="SpellClasses", 
        FieldID="3F1B02A9DA03CCFE"
    }
);

}

if(KnownSpells!=null)
{

fs.Write(
    fsi=new FSItem('O'){
        Name="KnownSpells", 
        FieldID="171B027C0403BFE7", 
        ListType="List", 
        FieldType="Class", 
        ClassID="657FA9B4B7060A5C", 
        Hash=((uint)KnownSpells.GetHashCode()).ToString()
    }
);

fs.Write(
    fsi=new FSItem('P'){
        Name="Count" ,
        FieldType="Int",
        Value=(KnownSpells.Count).ToString()
    }
);

	for (int i = 0; i < KnownSpells.Count; i++)
	{

    if(KnownSpells[i]!=null) 
        {
        if(KnownSpells[i].SpellType_ObjectID!=0)
			{
			fs.Write(
    			fsi=new FSItem('P'){
        			Name="KnownSpells[" + i.ToString() + "]",
					StaticID=KnownSpells[i].SpellType_ObjectID.ToString()
    			}
			);
			}
        else if(!fs.ObjSet.Contains(KnownSpells[i].GetHashCode()))
			{
			fs.ObjSet.Add(KnownSpells[i].GetHashCode());

			KnownSpells[i].Save(fs, "KnownSpells[" + i.ToString() + "]", "", ((uint)KnownSpells[i].GetHashCode()).ToString());

			}
		else
			{
			fs.Write(
    			fsi=new FSItem('P'){
        			Name="KnownSpells[" + i.ToString() + "]",
					Hash=((uint)KnownSpells[i].GetHashCode()).ToString()
    			}
			);
			}
        }
    else
        {
		fs.Write(
    		fsi=new FSItem('P'){
        		Name="KnownSpells[" + i.ToString() + "]",
                Value="null"
    		}
		);
        }

        }

fs.Write(
    fsi=new FSItem('E'){
        Name="KnownSpells", 
        FieldID="171B027C0403BFE7"
    }
);

}

if(SpellCards!=null)
{

fs.Write(
    fsi=new FSItem('O'){
        Name="SpellCards", 
        FieldID="271B028B7803C442", 
        ListType="List", 
        FieldType="Class", 
        ClassID="5F7FA934F405FBD9", 
        Hash=((uint)SpellCards.GetHashCode()).ToString()
    }
);

fs.Write(
    fsi=new FSItem('P'){
        Name="Count" ,
        FieldType="Int",
        Value=(SpellCards.Count).ToString()
    }
);

	for (int i = 0; i < SpellCards.Count; i++)
	{

    if(SpellCards[i]!=null) 
        {
        if(SpellCards[i].CardType_ObjectID!=0)
			{
			fs.Write(
    			fsi=new FSItem('P'){
        			Name="SpellCards[" + i.ToString() + "]",
					StaticID=SpellCards[i].CardType_ObjectID.ToString()
    			}
			);
			}
        else if(!fs.ObjSet.Contains(SpellCards[i].GetHashCode()))
			{
			fs.ObjSet.Add(SpellCards[i].GetHashCode());

			SpellCards[i].Save(fs, "SpellCards[" + i.ToString() + "]", "", ((uint)SpellCards[i].GetHashCode()).ToString());

			}
		else
			{
			fs.Write(
    			fsi=new FSItem('P'){
        			Name="SpellCards[" + i.ToString() + "]",
					Hash=((uint)SpellCards[i].GetHashCode()).ToString()
    			}
			);
			}
        }
    else
        {
		fs.Write(
    		fsi=new FSItem('P'){
        		Name="SpellCards[" + i.ToString() + "]",
                Value="null"
    		}
		);
        }

        }

fs.Write(
    fsi=new FSItem('E'){
        Name="SpellCards", 
        FieldID="271B028B7803C442"
    }
);

}



    fs.Write(
        fsi=new FSItem('E'){
            Name=objName,
            FieldID=objID
        }
    );
    }
    public void Load(string fileName, ProgressCalc prg=null)
    {
    // Returns quietly if the file is missing; otherwise it loads from all of the file's bytes.
    // LoadStr instead hands the file name to FileStringLoader.
    if(!File.Exists(fileName)) return;

using (FileStringLoader fl=new FileStringLoader(File.ReadAllBytes(fileName), prg))
{
    Load(fl);
}
    }

    public void LoadStr(string fileName, ProgressCalc prg=null)
    {
    if(!File.Exists(fileName)) return;

using (FileStringLoader fl=new FileStringLoader(fileName, prg))
{
    Load(fl);
}
    }

    /// <summary>
    /// Reads records until an 'E' record or the end of input, dispatching on FieldID. Records with
    /// unrecognised ids are passed over. Only lists present in the input are replaced.
    /// </summary>
    public void Load(FileStringLoader sr)
    {
    FSItem fsi;

    while(!sr.EndFile)
	{
	fsi=sr.Read();

	// An 'E' record met here closes this object, including the top-level one that Save writes.
	if(fsi.Mode=='E') break;

	switch(fsi.FieldID)
		{

case "3F1B02A9DA03CCFE": //SpellClasses

    // The header must match the saved list kind and element class id. If it doesn't, the scan
    // below skips the block and the list keeps its value.
    if(fsi.ListType=="List" && fsi.FieldType=="Class" && fsi.ClassID=="0E0ADF8A0102C037")
        {
        fsi=sr.Read(); //{Count, Int}
        int n;
        // An unparsable Count leaves n at 0. The result is an empty list, and the scan below skips
        // the entries.
        int.TryParse(fsi.Value, out n);

        // Pre-sized with n nulls so each entry is set by index; an entry that resolves to nothing
        // leaves its null.
        SpellClasses = new clList<SpellClass>(new SpellClass[n]);
        for (int i = 0; i < n; i++)
            {
            fsi=sr.Read();
            // Reaching the list's end marker early leaves the remaining slots null.
            if(fsi.Mode=='E' && fsi.FieldID=="3F1B02A9DA03CCFE") break;
            long StaticID=0;
            uint Hash=0;

            SpellClass oj = null;
			
            // Entries resolve in order: a registered static id, then an object already loaded
            // under the same hash, then a nested 'O' record loaded as a new object. A 'P' record
            // that matches none of these, such as Value "null", gives null.
            if(!string.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0")
				{
					long.TryParse(fsi.StaticID, out StaticID);
				}

            if(StaticID!=0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
				{
                oj = (SpellClass)ClassCreator.StaticObjects[StaticID];
				}
            else
				{
					if(!string.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0")
						{
						uint.TryParse(fsi.Hash, out Hash);
						}

					if(Hash!=0 && sr.Exists(Hash))
						{
						oj = (SpellClass)sr.Objects[Hash];
						}
					else
						{
							if(fsi.Mode!='P')
								{
								oj = new SpellClass();
								// Registered under its hash before loading, so later entries and
								// cycles with this hash reuse it.
								if(Hash!=0) sr.Objects[Hash] = oj;
                        		oj.Load(sr);
								}
						}

				}


            SpellClasses[i] = oj;
            }
        }
 

    // Reads forward to this list's end marker unless the last record read was that marker; after a
    // normal loop of n entries, the next record is the marker. The scan also stops at the end of
    // input.
    if(fsi.Mode!='E' || (fsi.Mode=='E' && fsi.FieldID!="3F1B02A9DA03CCFE"))
        {
        do
            {
            fsi=sr.Read(); // Find the end of the list
            if(fsi.Mode=='E' && fsi.FieldID=="3F1B02A9DA03CCFE") break;
            }
        while(!sr.EndFile);
        }
		
    break;

case "171B027C0403BFE7": //KnownSpells

    // Same header check, resolution and end scan as SpellClasses above, applied to KnownSpells.
    if(fsi.ListType=="List" && fsi.FieldType=="Class" && fsi.ClassID=="657FA9B4B7060A5C")
        {
        fsi=sr.Read(); //{Count, Int}
        int n;
        int.TryParse(fsi.Value, out n);

        KnownSpells = new clList<SpellType>(new SpellType[n]);
        for (int i = 0; i < n; i++)
            {
            fsi=sr.Read();
            if(fsi.Mode=='E' && fsi.FieldID=="171B027C0403BFE7") break;
            long StaticID=0;
            uint Hash=0;

            SpellType oj = null;
			
            if(!string.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0")
				{
					long.TryParse(fsi.StaticID, out StaticID);
				}

            if(StaticID!=0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
				{
                oj = (SpellType)ClassCreator.StaticObjects[StaticID];
				}
            else
				{
					if(!string.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0")
						{
						uint.TryParse(fsi.Hash, out Hash);
						}

					if(Hash!=0 && sr.Exists(Hash))
						{
						oj = (SpellType)sr.Objects[Hash];
						}
					else
						{
							if(fsi.Mode!='P')
								{
								oj = new SpellType();
								if(Hash!=0) sr.Objects[Hash] = oj;
                        		oj.Load(sr);
								}
						}

				}


            KnownSpells[i] = oj;
            }
        }
 

    if(fsi.Mode!='E' || (fsi.Mode=='E' && fsi.FieldID!="171B027C0403BFE7"))
        {
        do
            {
            fsi=sr.Read(); // Find the end of the list
            if(fsi.Mode=='E' && fsi.FieldID=="171B027C0403BFE7") break;
            }
        while(!sr.EndFile);
        }
		
    break;

case "271B028B7803C442": //SpellCards

    // Same header check, resolution and end scan as SpellClasses above, applied to SpellCards.
    if(fsi.ListType=="List" && fsi.FieldType=="Class" && fsi.ClassID=="5F7FA934F405FBD9")
        {
        fsi=sr.Read(); //{Count, Int}
        int n;
        int.TryParse(fsi.Value, out n);

        SpellCards = new clList<CardType>(new CardType[n]);
        for (int i = 0; i < n; i++)
            {
            fsi=sr.Read();
            if(fsi.Mode=='E' && fsi.FieldID=="271B028B7803C442") break;
            long StaticID=0;
            uint Hash=0;

            CardType oj = null;
			
            if(!string.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0")
				{
					long.TryParse(fsi.StaticID, out StaticID);
				}

            if(StaticID!=0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
				{
                oj = (CardType)ClassCreator.StaticObjects[StaticID];
				}
            else
				{
					if(!string.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0")
						{
						uint.TryParse(fsi.Hash, out Hash);
						}

					if(Hash!=0 && sr.Exists(Hash))
						{
						oj = (CardType)sr.Objects[Hash];
						}
					else
						{
							if(fsi.Mode!='P')
								{
								oj = new CardType();
								if(Hash!=0) sr.Objects[Hash] = oj;
                        		oj.Load(sr);
								}
						}

				}


            SpellCards[i] = oj;
            }
        }
 

    if(fsi.Mode!='E' || (fsi.Mode=='E' && fsi.FieldID!="271B028B7803C442"))
        {
        do
            {
            fsi=sr.Read(); // Find the end of the list
            if(fsi.Mode=='E' && fsi.FieldID=="271B028B7803C442") break;
            }
        while(!sr.EndFile);
        }
		
    break;


		}
	}
    }

    /// <summary>
    /// Parses the text and, if it holds a "SpellSystem" object with fields, applies it as a patch.
    /// Any exception passes to the caller after the root object is freed.
    /// </summary>
    public void LoadMod(string data)
    {
	using (GStringReader sr=new GStringReader(data))
	    {
	if(sr.RootObject!=null)
	    {
		    ReadItem fsi=sr.RootObject.ReadObject("SpellSystem");

            try
            {
            if(fsi != null && fsi.Fields != null && fsi.Fields.Count > 0)
                {
                LoadMod(fsi);
                }
            }
            catch (Exception e)
            {
                throw (e);
            }
            finally
            {
		    sr.RootObject.Free();
            }
		    return;
	    }
	    }
    }

    /// <summary>
    /// Patches elements by static id. An entry with a non-zero StaticObjectID updates the list
    /// element whose Static_ObjectID matches. If none matches, the entry becomes a new element, is
    /// appended, and is registered in both static registries under that id. Entries without a
    /// StaticObjectID, or with 0, are ignored.
    /// </summary>
    public void LoadMod(ReadItem sr)
    {
	if(sr==null) return;

	ReadItem fsi = null;
fsi = sr.ReadObject("SpellClasses");
if(fsi!=null) //SpellClasses
    {


    foreach(var fsi_item in fsi.Fields)
        {
         long StaticObjectID=0;
         if(fsi_item.Value.Exists("StaticObjectID")) StaticObjectID=fsi_item.Value.ReadInt64("StaticObjectID");

         if(StaticObjectID!=0)
            {
            SpellClass oj = null;
            // Linear search; only the first matching element receives the patch.
            foreach(var ch in SpellClasses)
                {
                if(ch.Static_ObjectID==StaticObjectID)
                    {
                    oj=ch;
                    break;
                    }
                }

            if(oj!=null)
                {
                oj.LoadMod(fsi_item.Value);
                }
            else
                {



                 if(sr.Exists("SpellClasses"))
                    {
                    oj = new SpellClass();
                    oj.LoadMod(fsi_item.Value);

                    SpellClasses.Add(oj);

                    if(fsi_item.Value.Exists("StaticObjectID"))
                        {
                        oj.SpellClass_ObjectID=fsi_item.Value.ReadInt64("StaticObjectID");

                        // Registering the new element lets static-id lookups, such as those in
                        // Load and Deserialize, resolve it.
                        ClassCreator.StaticObjects[oj.SpellClass_ObjectID]=oj;
                        ClassCreator.AllStaticObjects[oj.SpellClass_ObjectID]=oj;

                        }
                    }

                }
            }
        }

    }
// KnownSpells follows the same match-or-append rules as SpellClasses above.
fsi = sr.ReadObject("KnownSpells");
if(fsi!=null) //KnownSpells
    {


    foreach(var fsi_item in fsi.Fields)
        {
         long StaticObjectID=0;
         if(fsi_item.Value.Exists("StaticObjectID")) StaticObjectID=fsi_item.Value.ReadInt64("StaticObjectID");

         if(StaticObjectID!=0)
            {
            SpellType oj = null;
            foreach(var ch in KnownSpells)
                {
                if(ch.Static_ObjectID==StaticObjectID)
                    {
                    oj=ch;
                    break;
                    }
                }

            if(oj!=null)
                {
                oj.LoadMod(fsi_item.Value);
                }
            else
                {



                 if(sr.Exists("KnownSpells"))
                    {
                    oj = new SpellType();
                    oj.LoadMod(fsi_item.Value);

                    KnownSpells.Add(oj);

                    if(fsi_item.Value.Exists("StaticObjectID"))
                        {
                        oj.SpellType_ObjectID=fsi_item.Value.ReadInt64("StaticObjectID");

                        ClassCreator.StaticObjects[oj.SpellType_ObjectID]=oj;
                        ClassCreator.AllStaticObjects[oj.SpellType_ObjectID]=oj;

                        }
                    }

                }
            }
        }

    }
// SpellCards follows the same match-or-append rules as SpellClasses above.
fsi = sr.ReadObject("SpellCards");
if(fsi!=null) //SpellCards
    {


    foreach(var fsi_item in fsi.Fields)
        {
         long StaticObjectID=0;
         if(fsi_item.Value.Exists("StaticObjectID")) StaticObjectID=fsi_item.Value.ReadInt64("StaticObjectID");

         if(StaticObjectID!=0)
            {
            CardType oj = null;
            foreach(var ch in SpellCards)
                {
                if(ch.Static_ObjectID==StaticObjectID)
                    {
                    oj=ch;
                    break;
                    }
                }

            if(oj!=null)
                {
                oj.LoadMod(fsi_item.Value);
                }
            else
                {



                 if(sr.Exists("SpellCards"))
                    {
                    oj = new CardType();
                    oj.LoadMod(fsi_item.Value);

                    SpellCards.Add(oj);

                    if(fsi_item.Value.Exists("StaticObjectID"))
                        {
                        oj.CardType_ObjectID=fsi_item.Value.ReadInt64("StaticObjectID");

                        ClassCreator.StaticObjects[oj.CardType_ObjectID]=oj;
                        ClassCreator.AllStaticObjects[oj.CardType_ObjectID]=oj;

                        }
                    }

                }
            }
        }

    }


    }



    /// <summary>
    /// Parses the text and, if it holds a "SpellSystem" object with fields, passes it to InitMod.
    /// Exceptions pass to the caller after the root object is freed.
    /// </summary>
    public void InitMod(string data)
    {
	using (GStringReader sr=new GStringReader(data))
	    {
	if(sr.RootObject!=null)
	    {
		    ReadItem fsi=sr.RootObject.ReadObject("SpellSystem");

            try
            {
            if(fsi != null && fsi.Fields != null && fsi.Fields.Count > 0)
                {
                InitMod(fsi);
                }
            }
            catch (Exception e)
            {
                throw (e);
            }
            finally
            {
		    sr.RootObject.Free();
            }
		    return;
	    }
	    }
    }

    /// <summary>
    /// Uses the same lookup by static id as LoadMod, but only calls InitMod on elements already in
    /// the lists. Unmatched ids and entries without an id add nothing.
    /// </summary>
    public void InitMod(ReadItem sr)
    {
	if(sr==null) return;

	ReadItem fsi = null;
fsi = sr.ReadObject("SpellClasses");
if(fsi!=null) //SpellClasses
    {


    foreach(var fsi_item in fsi.Fields)
        {
         long StaticObjectID=0;
         if(fsi_item.Value.Exists("StaticObjectID")) StaticObjectID=fsi_item.Value.ReadInt64("StaticObjectID");

         if(StaticObjectID!=0)
            {
            SpellClass oj = null;
            foreach(var ch in SpellClasses)
                {
                if(ch.Static_ObjectID==StaticObjectID)
                    {
                    oj=ch;
                    break;
                    }
                }

            if(oj!=null)
                {
                oj.InitMod(fsi_item.Value);
                }
            }
        }

    }
fsi = sr.ReadObject("KnownSpells");
if(fsi!=null) //KnownSpells
    {


    foreach(var fsi_item in fsi.Fields)
        {
         long StaticObjectID=0;
         if(fsi_item.Value.Exists("StaticObjectID")) StaticObjectID=fsi_item.Value.ReadInt64("StaticObjectID");

         if(StaticObjectID!=0)
            {
            SpellType oj = null;
            foreach(var ch in KnownSpells)
                {
                if(ch.Static_ObjectID==StaticObjectID)
                    {
                    oj=ch;
                    break;
                    }
                }

            if(oj!=null)
                {
                oj.InitMod(fsi_item.Value);
                }
            }
        }

    }
fsi = sr.ReadObject("SpellCards");
if(fsi!=null) //SpellCards
    {


    foreach(var fsi_item in fsi.Fields)
        {
         long StaticObjectID=0;
         if(fsi_item.Value.Exists("StaticObjectID")) StaticObjectID=fsi_item.Value.ReadInt64("StaticObjectID");

         if(StaticObjectID!=0)
            {
            CardType oj = null;
            foreach(var ch in SpellCards)
                {
                if(ch.Static_ObjectID==StaticObjectID)
                    {
                    oj=ch;
                    break;
                    }
                }

            if(oj!=null)
                {
                oj.InitMod(fsi_item.Value);
                }
            }
        }

    }


    }



    /// <summary>
    /// An empty tag name falls back to "SpellSystem". A new writer is used, so its ObjSet starts
    /// empty for this call.
    /// </summary>
    public string Serialize(string tag_name)
    {
    if(tag_name=="") tag_name="SpellSystem";

		using (GStringWriter sw=new GStringWriter())
		{
        Serialize(sw, tag_name);
        return sw.ToString();
		}

    }

    /// <summary>
    /// Opens an object with the ClassID constant that Deserialize checks. Each non-null list then
    /// gets a Count and one entry per element. A static element writes an ObjectID field. Any other
    /// element writes a Hash field and, the first time that hash appears, the nested object under
    /// the name "List[i]". Null elements write nothing.
    /// </summary>
    public void Serialize(GStringWriter sw, string tag_name)
    {
    if(tag_name=="") tag_name="SpellSystem";

    if(sw==null) sw=new GStringWriter();


    sw.WriteObject(tag_name);
sw.WriteField("ClassID", 9158916920957975676);

if(SpellClasses!=null)
{
sw.WriteObject("SpellClasses");
    sw.WriteField("Count", SpellClasses.Count);
	for (int i = 0; i < SpellClasses.Count; i++)
	{

    if(SpellClasses[i]!=null) 
        {
        if(SpellClasses[i].SpellClass_ObjectID!=0)
            {
            sw.WriteField("SpellClasses["+i+"].ObjectID", SpellClasses[i].SpellClass_ObjectID);
            }
        else
			{
			sw.WriteField("SpellClasses["+i+"].Hash", SpellClasses[i].GetHashCode());


			if(!sw.ObjSet.Contains(SpellClasses[i].GetHashCode()))
				{
				SpellClasses[i].Serialize(sw, "SpellClasses["+i+"]");
				sw.ObjSet.Add(SpellClasses[i].GetHashCode());
				}

			}
        }

        }

sw.WriteEndObject("SpellClasses");
}

if(KnownSpells!=null)
{
sw.WriteObject("KnownSpells");
    sw.WriteField("Count", KnownSpells.Count);
	for (int i = 0; i < KnownSpells.Count; i++)
	{

    if(KnownSpells[i]!=null) 
        {
        if(KnownSpells[i].SpellType_ObjectID!=0)
            {
            sw.WriteField("KnownSpells["+i+"].ObjectID", KnownSpells[i].SpellType_ObjectID);
            }
        else
			{
			sw.WriteField("KnownSpells["+i+"].Hash", KnownSpells[i].GetHashCode());


			if(!sw.ObjSet.Contains(KnownSpells[i].GetHashCode()))
				{
				KnownSpells[i].Serialize(sw, "KnownSpells["+i+"]");
				sw.ObjSet.Add(KnownSpells[i].GetHashCode());
				}

			}
        }

        }

sw.WriteEndObject("KnownSpells");
}

if(SpellCards!=null)
{
sw.WriteObject("SpellCards");
    sw.WriteField("Count", SpellCards.Count);
	for (int i = 0; i < SpellCards.Count; i++)
	{

    if(SpellCards[i]!=null) 
        {
        if(SpellCards[i].CardType_ObjectID!=0)
            {
            sw.WriteField("SpellCards["+i+"].ObjectID", SpellCards[i].CardType_ObjectID);
            }
        else
			{
			sw.WriteField("SpellCards["+i+"].Hash", SpellCards[i].GetHashCode());


			if(!sw.ObjSet.Contains(SpellCards[i].GetHashCode()))
				{
				SpellCards[i].Serialize(sw, "SpellCards["+i+"]");
				sw.ObjSet.Add(SpellCards[i].GetHashCode());
				}

			}
        }

        }

sw.WriteEndObject("SpellCards");
}

    sw.WriteEndObject(tag_name);
    }

    /// <summary>
    /// Returns null when there's no root object or the tag is absent or has no fields. Otherwise it
    /// returns a new object, filled only if the stored ClassID matches, so a mismatch yields an
    /// object with empty lists. Exceptions pass to the caller after the root object is freed.
    /// </summary>
    public static SpellSystem Deserialize(string data, string tag_name, bool isStatic=false)
    {
    if(tag_name=="") tag_name="SpellSystem";

	using (GStringReader sr=new GStringReader(data))
	    {
	if(sr.RootObject!=null)
	    {
		    ReadItem fsi=sr.RootObject.ReadObject(tag_name);

            try
            {
            if(fsi != null && fsi.Fields != null && fsi.Fields.Count > 0)
                {
                SpellSystem obj=new SpellSystem();

                if(fsi.ReadInt64("ClassID")==9158916920957975676)
                    {
                    obj.Deserialize(fsi, isStatic);
                    }

                return obj;
                }
            }
            catch (Exception e)
            {
                throw (e);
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
    /// Resets all three lists to empty first. A null item or a missing list block therefore leaves
    /// an empty list, never null and never the old contents. With isStatic, a stored StaticObjectID
    /// becomes this object's id and is added to AllStaticObjects unless that id is already present.
    /// </summary>
    public void Deserialize(ReadItem sr, bool isStatic=false)
    {
    SpellClasses = new clList<SpellClass>();
    KnownSpells = new clList<SpellType>();
    SpellCards = new clList<CardType>();

	if(sr==null) return;

    int hash=0;
    int count=0;
    long static_object_id=0;
    ReadItem fsi = null;

if(sr.Exists("StaticObjectID") & isStatic)
  {
    SpellSystem_ObjectID=sr.ReadInt64("StaticObjectID");
    if(SpellSystem_ObjectID!=0 && !ClassCreator.AllStaticObjects.ContainsKey(SpellSystem_ObjectID)) ClassCreator.AllStaticObjects[SpellSystem_ObjectID]=this;
  }

fsi = sr.ReadObject("SpellClasses");
if(fsi!=null)
    {
    count = fsi.ReadInt32("Count");
    // Slots start null. A slot keeps its null if its ObjectID isn't registered, or if it has no
    // ObjectID, no Hash and no nested object.
    SpellClasses = new clList<SpellClass>(new SpellClass[count]);

    for (int i = 0; i < count; i++)
        {

        if(fsi.Exists("SpellClasses["+i+"].ObjectID"))
            {
            static_object_id=fsi.ReadInt64("SpellClasses["+i+"].ObjectID");

            if(static_object_id!=0 && ClassCreator.StaticObjects.ContainsKey(static_object_id)) 
                {
                SpellClasses[i]=(SpellClass)ClassCreator.StaticObjects[static_object_id];
                }
            }
        else
            if(fsi.Exists("SpellClasses["+i+"]") || fsi.Exists("SpellClasses["+i+"].Hash"))
			{
			// A hash already mapped in the shared StringReader reuses that instance. Otherwise the
			// nested object is built and then recorded under its hash for later entries; a hash of
			// 0 is never recorded.
			hash=fsi.ReadInt32("SpellClasses["+i+"].Hash");

			if(hash!=0 && fsi.StringReader.Exists(hash))
				{
             	SpellClasses[i]=(SpellClass)fsi.StringReader.Objects[hash];
				}
			else
				{

				SpellClasses[i] = new SpellClass();
				ReadItem SpellClasses_SubData = fsi.ReadObject("SpellClasses["+i+"]");
				SpellClasses[i].Deserialize(SpellClasses_SubData, isStatic);
				if(hash!=0) fsi.StringReader.Objects[hash]=SpellClasses[i];

				}


            }

        }
    }
// KnownSpells follows the same rules as SpellClasses above.
fsi = sr.ReadObject("KnownSpells");
if(fsi!=null)
    {
    count = fsi.ReadInt32("Count");
    KnownSpells = new clList<SpellType>(new SpellType[count]);

    for (int i = 0; i < count; i++)
        {

        if(fsi.Exists("KnownSpells["+i+"].ObjectID"))
            {
            static_object_id=fsi.ReadInt64("KnownSpells["+i+"].ObjectID");

            if(static_object_id!=0 && ClassCreator.StaticObjects.ContainsKey(static_object_id)) 
                {
                KnownSpells[i]=(SpellType)ClassCreator.StaticObjects[static_object_id];
                }
            }
        else
            if(fsi.Exists("KnownSpells["+i+"]") || fsi.Exists("KnownSpells["+i+"].Hash"))
			{
			hash=fsi.ReadInt32("KnownSpells["+i+"].Hash");

			if(hash!=0 && fsi.StringReader.Exists(hash))
				{
             	KnownSpells[i]=(SpellType)fsi.StringReader.Objects[hash];
				}
			else
				{

				KnownSpells[i] = new SpellType();
				ReadItem KnownSpells_SubData = fsi.ReadObject("KnownSpells["+i+"]");
				KnownSpells[i].Deserialize(KnownSpells_SubData, isStatic);
				if(hash!=0) fsi.StringReader.Objects[hash]=KnownSpells[i];

				}


            }

        }
    }
// SpellCards follows the same rules as SpellClasses above.
fsi = sr.ReadObject("SpellCards");
if(fsi!=null)
    {
    count = fsi.ReadInt32("Count");
    SpellCards = new clList<CardType>(new CardType[count]);

    for (int i = 0; i < count; i++)
        {

        if(fsi.Exists("SpellCards["+i+"].ObjectID"))
            {
            static_object_id=fsi.ReadInt64("SpellCards["+i+"].ObjectID");

            if(static_object_id!=0 && ClassCreator.StaticObjects.ContainsKey(static_object_id)) 
                {
                SpellCards[i]=(CardType)ClassCreator.StaticObjects[static_object_id];
                }
            }
        else
            if(fsi.Exists("SpellCards["+i+"]") || fsi.Exists("SpellCards["+i+"].Hash"))
			{
			hash=fsi.ReadInt32("SpellCards["+i+"].Hash");

			if(hash!=0 && fsi.StringReader.Exists(hash))
				{
             	SpellCards[i]=(CardType)fsi.StringReader.Objects[hash];
				}
			else
				{

				SpellCards[i] = new CardType();
				ReadItem SpellCards_SubData = fsi.ReadObject("SpellCards["+i+"]");
				SpellCards[i].Deserialize(SpellCards_SubData, isStatic);
				if(hash!=0) fsi.StringReader.Objects[hash]=SpellCards[i];

				}


            }

        }
    }

    }


}
}
