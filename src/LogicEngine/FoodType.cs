/*
 * Gives a food item type its binary field readers, copy and clone behaviour, and packing entry
 * point, on top of clItemType. The static constructor fills one shared table with one reader
 * delegate per field, and each reader pulls that field's value from the binary reader `br` into
 * the object. Reference fields start with an Int32 tag: -1 means null, -2 is followed by an Int64
 * id looked up in ClassCreator.StaticObjects, and any other value is a per-read network id, so an
 * object met twice in one stream resolves to one instance. The copy constructor builds fresh
 * lists, shares entries registered as static objects and copies some element types. CopyFrom only
 * reassigns references, and the three clone methods and PackObject all route through the copy
 * constructor or Pack.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;
using System.Xml.XPath;
using System.Xml.Serialization;

namespace LogicEngine
{
	public partial class FoodType : clItemType, IPackable, IClonable
	{
		/// <summary>
		/// Raised only by the parameterless constructor, with the new instance. The copy
		/// constructor does not chain to it, so clones made by Clone, CloneObject or CloneParent do
		/// not raise this event.
		/// </summary>
		public static System.Action<FoodType> OnObjectCreated;

		public int Pack_Num;
		public long Pack_ID;
		/// <summary>
		/// Returned as Static_ObjectID. The copy constructor does not assign it, so a clone keeps
		/// the default 0 for this id.
		/// </summary>
		public long FoodType_ObjectID;

		/// <summary>
		/// Shared by all instances and filled once in the static constructor. Each reader is stored
		/// twice, under the two keys built on its line, so either key finds the same delegate.
		/// </summary>
		static Dictionary<string,DReadFoodTypeField> ReadField = new Dictionary<string,DReadFoodTypeField>();

/// <summary>
/// Set by Load(FileStringLoader) only when the Sustenance field is present with type "Int";
/// otherwise it keeps its prior value.
/// </summary>
public int Sustenance;

// Overrided

public override string EditorObjectName 
{ 
	get; 
	set; 
}

public override long Static_ObjectID 
{ 
	get
	{
		// Other objects' copy constructors compare this value against ClassCreator.StaticObjects
		// to decide whether to share this instance or copy it.
		return FoodType_ObjectID;
	} 
}

		static FoodType()
		{
            // Reads a single reference. Example: tag -2 followed by id 500 gives
            // StaticObjects[500] if that key exists, cast with `as`, so an object of another type
            // also yields null. Id 0 or a missing key gives null. A first-seen tag such as 7 is
            // followed by a type-name string.
            ReadField[Utils.GetHash("Rarity","clRarity")] = ReadField[Utils.GetHash(3927949533628516919,8611596524963923615)]
 = (br, obj)=>
{
	int tNetworkID = 0;
	tNetworkID = br.ReadInt32();
	if (tNetworkID == -1)
	{
		obj.Rarity = null;
		return;
	}
	if (tNetworkID == -2)
	{
		long tObjectID = br.ReadInt64();
		// Id 0 is rejected before the lookup, so a zero id always reads as null, even if 0 is a
		// key.
		if (tObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(tObjectID))
			obj.Rarity = ClassCreator.StaticObjects[tObjectID] as clRarity;
		else
			obj.Rarity = null;
		return;
	}
	// A network id already registered in this read reuses that instance and reads no further bytes
	// for it, which keeps shared or cyclic references pointing at one object.
	if (br.ContainReadObject(tNetworkID))
		obj.Rarity = br.GetReadObject(tNetworkID) as clRarity;
	else
	{
		obj.Rarity = ClassCreator.Create(br.ReadString()) as clRarity;
		if (obj.Rarity != null)
		{
			// The new object is registered under its network id before its own body is
			// deserialized, so any nested reference back to the same id inside that body resolves
			// to this instance instead of creating a second one.
			br.AddToReadObject(tNetworkID, obj.Rarity);
			obj.Rarity.DeserializeBinVersionSafe(br);
		}
	}
};
            // Lists start with an Int32 count: -1 leaves Groups null, while 0 gives a new empty
            // list. Example: count 3 with entries [-1], [-2, id], [4, type name, body] yields
            // null, a static object or null, and a newly created group.
            ReadField[Utils.GetHash("Groups","List<clItemGroup>")] = ReadField[Utils.GetHash(6876495394723114435,6719989662309351103)]
 = (br, obj)=>
{
	int tNetworkID = 0;
	int tCount = 0;
	tCount = br.ReadInt32();
	if (tCount == -1)
	{
		obj.Groups = null;
		return;
	}
	// A new list always replaces the previous one, so a read never appends to existing entries.
	obj.Groups = new List<clItemGroup>();
	for (int w = 0;w < tCount;w++)
	{
		tNetworkID = br.ReadInt32();
		if (tNetworkID == -1)
			obj.Groups.Add(null);
		else if (tNetworkID == -2)
		{
			long tObjectID = br.ReadInt64();
			if (tObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(tObjectID))
				obj.Groups.Add(ClassCreator.StaticObjects[tObjectID] as clItemGroup);
			else
				obj.Groups.Add(null);
		}
		else if (br.ContainReadObject(tNetworkID))
			obj.Groups.Add(br.GetReadObject(tNetworkID) as clItemGroup);
		else
		{
			// When Create returns null, whether from an unknown name or a type that is not
			// clItemGroup, null is added and nothing is registered or deserialized for that entry.
			clItemGroup tObj = ClassCreator.Create(br.ReadString()) as clItemGroup;
			if (tObj != null)
			{
				br.AddToReadObject(tNetworkID, tObj);
				tObj.DeserializeBinVersionSafe(br);
			}
			obj.Groups.Add(tObj);
            }
        }
    };
    // Same count-and-tag layout as Groups, producing clBiomeType entries.
    ReadField[Utils.GetHash("Biomes", "List<clBiomeType>")] = ReadField[Utils.GetHash(6269821322869500314, 7963073074583192681)]
 = (br, obj)=>
{
	int tNetworkID = 0;
	int tCount = 0;
	tCount = br.ReadInt32();
	if (tCount == -1)
	{
		obj.Biomes = null;
		return;
	}
	obj.Biomes = new List<clBiomeType>();
	for (int w = 0;w < tCount;w++)
	{
		tNetworkID = br.ReadInt32();
		if (tNetworkID == -1)
			obj.Biomes.Add(null);
		else if (tNetworkID == -2)
		{
			long tObjectID = br.ReadInt64();
			if (tObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(tObjectID))
				obj.Biomes.Add(ClassCreator.StaticObjects[tObjectID] as clBiomeType);
			else
				obj.Biomes.Add(null);
		}
		else if (br.ContainReadObject(tNetworkID))
			obj.Biomes.Add(br.GetReadObject(tNetworkID) as clBiomeType);
		else
		{
			clBiomeType tObj = ClassCreator.Create(br.ReadString()) as clBiomeType;
			if (tObj != null)
			{
				br.AddToReadObject(tNetworkID, tObj);
				tObj.DeserializeBinVersionSafe(br);
			}
			obj.Biomes.Add(tObj);
            }
        }
    };
    // Same count-and-tag layout as Groups, producing Season entries.
    ReadField[Utils.GetHash("SpawnSeasons", "List<Season>")] = ReadField[Utils.GetHash(5130070316235699246, 8588829918543060351)]
 = (br, obj)=>
{
	int tNetworkID = 0;
	int tCount = 0;
	tCount = br.ReadInt32();
	if (tCount == -1)
	{
		obj.SpawnSeasons = null;
		return;
	}
	obj.SpawnSeasons = new List<Season>();
	for (int w = 0;w < tCount;w++)
	{
		tNetworkID = br.ReadInt32();
		if (tNetworkID == -1)
			obj.SpawnSeasons.Add(null);
		else if (tNetworkID == -2)
		{
			long tObjectID = br.ReadInt64();
			if (tObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(tObjectID))
				obj.SpawnSeasons.Add(ClassCreator.StaticObjects[tObjectID] as Season);
			else
				obj.SpawnSeasons.Add(null);
		}
		else if (br.ContainReadObject(tNetworkID))
			obj.SpawnSeasons.Add(br.GetReadObject(tNetworkID) as Season);
		else
		{
			Season tObj = ClassCreator.Create(br.ReadString()) as Season;
			if (tObj != null)
			{
				br.AddToReadObject(tNetworkID, tObj);
				tObj.DeserializeBinVersionSafe(br);
			}
			obj.SpawnSeasons.Add(tObj);
            }
        }
    };
    // Plain int fields carry no tag or null marker: exactly four bytes are read and assigned.
    ReadField[Utils.GetHash("SpawnQuantity", "int")] = ReadField[Utils.GetHash(2845742599476778655, 1)]
 = (br, obj)=>
{
	obj.SpawnQuantity = br.ReadInt32();
};
    ReadField[Utils.GetHash("MaxSpawnQuantity", "int")] = ReadField[Utils.GetHash(1034465571724740959, 1)]
 = (br, obj)=>
{
	obj.MaxSpawnQuantity = br.ReadInt32();
};
    // Same count-and-tag layout as Groups, producing clFacePart entries.
    ReadField[Utils.GetHash("FaceParts", "List<clFacePart>")] = ReadField[Utils.GetHash(127016907092683931, 7638995191707756206)]
 = (br, obj)=>
{
	int tNetworkID = 0;
	int tCount = 0;
	tCount = br.ReadInt32();
	if (tCount == -1)
	{
		obj.FaceParts = null;
		return;
	}
	obj.FaceParts = new List<clFacePart>();
	for (int w = 0;w < tCount;w++)
	{
		tNetworkID = br.ReadInt32();
		if (tNetworkID == -1)
			obj.FaceParts.Add(null);
		else if (tNetworkID == -2)
		{
			long tObjectID = br.ReadInt64();
			if (tObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(tObjectID))
				obj.FaceParts.Add(ClassCreator.StaticObjects[tObjectID] as clFacePart);
			else
				obj.FaceParts.Add(null);
		}
		else if (br.ContainReadObject(tNetworkID))
			obj.FaceParts.Add(br.GetReadObject(tNetworkID) as clFacePart);
		else
		{
			clFacePart tObj = ClassCreator.Create(br.ReadString()) as clFacePart;
			if (tObj != null)
			{
				br.AddToReadObject(tNetworkID, tObj);
				tObj.DeserializeBinVersionSafe(br);
			}
			obj.FaceParts.Add(tObj);
            }
        }
    };
    // Same count-and-tag layout as Groups, producing FaceChange entries.
    ReadField[Utils.GetHash("FaceChanges", "List<FaceChange>")] = ReadField[Utils.GetHash(2166228055859833423, 2875857494914205074)]
 = (br, obj)=>
{
	int tNetworkID = 0;
	int tCount = 0;
	tCount = br.ReadInt32();
	if (tCount == -1)
	{
		obj.FaceChanges = null;
		return;
	}
	obj.FaceChanges = new List<FaceChange>();
	for (int w = 0;w < tCount;w++)
	{
		tNetworkID = br.ReadInt32();
		if (tNetworkID == -1)
			obj.FaceChanges.Add(null);
		else if (tNetworkID == -2)
		{
			long tObjectID = br.ReadInt64();
			if (tObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(tObjectID))
				obj.FaceChanges.Add(ClassCreator.StaticObjects[tObjectID] as FaceChange);
			else
				obj.FaceChanges.Add(null);
		}
		else if (br.ContainReadObject(tNetworkID))
			obj.FaceChanges.Add(br.GetReadObject(tNetworkID) as FaceChange);
		else
		{
			FaceChange tObj = ClassCreator.Create(br.ReadString()) as FaceChange;
			if (tObj != null)
			{
				br.AddToReadObject(tNetworkID, tObj);
				tObj.DeserializeBinVersionSafe(br);
			}
			obj.FaceChanges.Add(tObj);
            }
        }
    };
    // Same count-and-tag layout as Groups, producing Ability entries for UseAbilities.
    ReadField[Utils.GetHash("UseAbilities", "List<Ability>")] = ReadField[Utils.GetHash(8632249389269719357, 1549457072735065385)]
 = (br, obj)=>
{
	int tNetworkID = 0;
	int tCount = 0;
	tCount = br.ReadInt32();
	if (tCount == -1)
	{
		obj.UseAbilities = null;
		return;
	}
	obj.UseAbilities = new List<Ability>();
	for (int w = 0;w < tCount;w++)
	{
		tNetworkID = br.ReadInt32();
		if (tNetworkID == -1)
			obj.UseAbilities.Add(null);
		else if (tNetworkID == -2)
		{
			long tObjectID = br.ReadInt64();
			if (tObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(tObjectID))
				obj.UseAbilities.Add(ClassCreator.StaticObjects[tObjectID] as Ability);
			else
				obj.UseAbilities.Add(null);
		}
		else if (br.ContainReadObject(tNetworkID))
			obj.UseAbilities.Add(br.GetReadObject(tNetworkID) as Ability);
		else
		{
			Ability tObj = ClassCreator.Create(br.ReadString()) as Ability;
			if (tObj != null)
			{
				br.AddToReadObject(tNetworkID, tObj);
				tObj.DeserializeBinVersionSafe(br);
			}
			obj.UseAbilities.Add(tObj);
            }
        }
    };
    // Same layout as UseAbilities but assigns ConsumeAbilities; the two lists are read
    // independently, though one network id can make both hold the same instance.
    ReadField[Utils.GetHash("ConsumeAbilities", "List<Ability>")] = ReadField[Utils.GetHash(3876448251787943187, 1549457072735065385)]
 = (br, obj)=>
{
	int tNetworkID = 0;
	int tCount = 0;
	tCount = br.ReadInt32();
	if (tCount == -1)
	{
		obj.ConsumeAbilities = null;
		return;
	}
	obj.ConsumeAbilities = new List<Ability>();
	for (int w = 0;w < tCount;w++)
	{
		tNetworkID = br.ReadInt32();
		if (tNetworkID == -1)
			obj.ConsumeAbilities.Add(null);
		else if (tNetworkID == -2)
		{
			long tObjectID = br.ReadInt64();
			if (tObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(tObjectID))
				obj.ConsumeAbilities.Add(ClassCreator.StaticObjects[tObjectID] as Ability);
			else
				obj.ConsumeAbilities.Add(null);
		}
		else if (br.ContainReadObject(tNetworkID))
			obj.ConsumeAbilities.Add(br.GetReadObject(tNetworkID) as Ability);
		else
		{
			Ability tObj = ClassCreator.Create(br.ReadString()) as Ability;
			if (tObj != null)
			{
				br.AddToReadObject(tNetworkID, tObj);
				tObj.DeserializeBinVersionSafe(br);
			}
			obj.ConsumeAbilities.Add(tObj);
            }
        }
    };
    // Same count-and-tag layout as Groups, producing Recipe entries.
    ReadField[Utils.GetHash("Recipes", "List<Recipe>")] = ReadField[Utils.GetHash(1690890392783913044, 1114429389728217530)]
 = (br, obj)=>
{
	int tNetworkID = 0;
	int tCount = 0;
	tCount = br.ReadInt32();
	if (tCount == -1)
	{
		obj.Recipes = null;
		return;
	}
	obj.Recipes = new List<Recipe>();
	for (int w = 0;w < tCount;w++)
	{
		tNetworkID = br.ReadInt32();
		if (tNetworkID == -1)
			obj.Recipes.Add(null);
		else if (tNetworkID == -2)
		{
			long tObjectID = br.ReadInt64();
			if (tObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(tObjectID))
				obj.Recipes.Add(ClassCreator.StaticObjects[tObjectID] as Recipe);
			else
				obj.Recipes.Add(null);
		}
		else if (br.ContainReadObject(tNetworkID))
			obj.Recipes.Add(br.GetReadObject(tNetworkID) as Recipe);
		else
		{
			Recipe tObj = ClassCreator.Create(br.ReadString()) as Recipe;
			if (tObj != null)
			{
				br.AddToReadObject(tNetworkID, tObj);
				tObj.DeserializeBinVersionSafe(br);
			}
			obj.Recipes.Add(tObj);
            }
        }
    };
    ReadField[Utils.GetHash("Toxicity", "int")] = ReadField[Utils.GetHash(1666047469424828355, 1)]
 = (br, obj)=>
{
	obj.Toxicity = br.ReadInt32();
};
    ReadField[Utils.GetHash("Taste", "int")] = ReadField[Utils.GetHash(3879430642081053948, 1)]
 = (br, obj)=>
{
	obj.Taste = br.ReadInt32();
};
    // Bool fields are read with ReadBool and have no null marker.
    ReadField[Utils.GetHash("RemovedAfterConsume", "bool")] = ReadField[Utils.GetHash(3899833001839780818, 3)]
 = (br, obj)=>
{
	obj.RemovedAfterConsume = br.ReadBool();
};
    ReadField[Utils.GetHash("UseImmediately", "bool")] = ReadField[Utils.GetHash(5608835304862688502, 3)]
 = (br, obj)=>
{
	obj.UseImmediately = br.ReadBool();
};
    // Single reference read with the same tag rules as Rarity, cast to CreatureRealm.
    ReadField[Utils.GetHash("Realm", "CreatureRealm")] = ReadField[Utils.GetHash(9093266506216755273, 562188601866175443)]
 = (br, obj)=>
{
	int tNetworkID = 0;
	tNetworkID = br.ReadInt32();
	if (tNetworkID == -1)
	{
		obj.Realm = null;
		return;
	}
	if (tNetworkID == -2)
	{
		long tObjectID = br.ReadInt64();
		if (tObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(tObjectID))
			obj.Realm = ClassCreator.StaticObjects[tObjectID] as CreatureRealm;
		else
			obj.Realm = null;
		return;
	}
	if (br.ContainReadObject(tNetworkID))
		obj.Realm = br.GetReadObject(tNetworkID) as CreatureRealm;
	else
	{
		obj.Realm = ClassCreator.Create(br.ReadString()) as CreatureRealm;
		if (obj.Realm != null)
		{
			br.AddToReadObject(tNetworkID, obj.Realm);
			obj.Realm.DeserializeBinVersionSafe(br);
		}
	}
};
            // Same count-and-tag layout as Groups, producing SpeechLine entries.
            ReadField[Utils.GetHash("ConsumeLines","List<SpeechLine>")] = ReadField[Utils.GetHash(6877923214186592648,2194180313092016425)]
 = (br, obj)=>
{
	int tNetworkID = 0;
	int tCount = 0;
	tCount = br.ReadInt32();
	if (tCount == -1)
	{
		obj.ConsumeLines = null;
		return;
	}
	obj.ConsumeLines = new List<SpeechLine>();
	for (int w = 0;w < tCount;w++)
	{
		tNetworkID = br.ReadInt32();
		if (tNetworkID == -1)
			obj.ConsumeLines.Add(null);
		else if (tNetworkID == -2)
		{
			long tObjectID = br.ReadInt64();
			if (tObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(tObjectID))
				obj.ConsumeLines.Add(ClassCreator.StaticObjects[tObjectID] as SpeechLine);
			else
				obj.ConsumeLines.Add(null);
		}
		else if (br.ContainReadObject(tNetworkID))
			obj.ConsumeLines.Add(br.GetReadObject(tNetworkID) as SpeechLine);
		else
		{
			SpeechLine tObj = ClassCreator.Create(br.ReadString()) as SpeechLine;
			if (tObj != null)
			{
				br.AddToReadObject(tNetworkID, tObj);
				tObj.DeserializeBinVersionSafe(br);
			}
			obj.ConsumeLines.Add(tObj);
            }
        }
    };
			// Same count-and-tag layout as Groups, producing EncounterModifier entries.
			ReadField[Utils.GetHash("Modifiers","List<EncounterModifier>")] = ReadField[Utils.GetHash(3349799989521008194,6162353374760494304)]
 = (br, obj)=>
{
	int tNetworkID = 0;
	int tCount = 0;
	tCount = br.ReadInt32();
	if (tCount == -1)
	{
		obj.Modifiers = null;
		return;
	}
	obj.Modifiers = new List<EncounterModifier>();
	for (int w = 0;w < tCount;w++)
	{
		tNetworkID = br.ReadInt32();
		if (tNetworkID == -1)
			obj.Modifiers.Add(null);
		else if (tNetworkID == -2)
		{
			long tObjectID = br.ReadInt64();
			if (tObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(tObjectID))
				obj.Modifiers.Add(ClassCreator.StaticObjects[tObjectID] as EncounterModifier);
			else
				obj.Modifiers.Add(null);
		}
		else if (br.ContainReadObject(tNetworkID))
			obj.Modifiers.Add(br.GetReadObject(tNetworkID) as EncounterModifier);
		else
		{
			EncounterModifier tObj = ClassCreator.Create(br.ReadString()) as EncounterModifier;
			if (tObj != null)
			{
				br.AddToReadObject(tNetworkID, tObj);
				tObj.DeserializeBinVersionSafe(br);
			}
			obj.Modifiers.Add(tObj);
            }
        }
    };
			ReadField[Utils.GetHash("ID","long")] = ReadField[Utils.GetHash(3854986338613201393,8)]
 = (br, obj)=>
{
	obj.ID = br.ReadInt64();
};
    // The field keyed as Name is stored as a long in Name_TagID, not as text; Description below
    // follows the same pattern.
    ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)]
 = (br, obj)=>
{
	obj.Name_TagID = br.ReadInt64();
};
    ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)]
 = (br, obj)=>
{
	obj.Description_TagID = br.ReadInt64();
};
    ReadField[Utils.GetHash("Sustenance", "int")] = ReadField[Utils.GetHash(7484603672333249736, 1)]
 = (br, obj)=>
{
	obj.Sustenance = br.ReadInt32();
};
                }

		/// <summary>
		/// The event check runs after base construction, so handlers see the instance with base
		/// defaults but no fields read yet.
		/// </summary>
		public FoodType()
		{
			if (OnObjectCreated != null)
				OnObjectCreated( this );
		}

		public override void GetFieldList( List<object> list, bool goInDeep = false )
		{
			// Passes false to the base whatever goInDeep is, while GetAbilityFieldList below
			// forwards goInDeep unchanged.
			base.GetFieldList (list, false);
		}

		public override void GetAbilityFieldList( List<object> list, bool goInDeep = false )
		{
			base.GetAbilityFieldList( list, goInDeep );
		}

		~FoodType()
		{
		}

		/// <summary>
		/// Assigns references as they are, so after the call both objects share the same lists and
		/// referenced objects, and adding to this.Groups also changes obj.Groups. ID is copied
		/// rather than renewed, and Name_TagID and Description_TagID are left as they were. A null
		/// source does nothing.
		/// </summary>
		public void CopyFrom( FoodType obj )
		{
			if (obj == null)
				return;
			this.Rarity = obj.Rarity;
			this.Groups = obj.Groups;
this.Biomes = obj.Biomes;
this.SpawnSeasons = obj.SpawnSeasons;
this.SpawnQuantity = obj.SpawnQuantity;
this.MaxSpawnQuantity = obj.MaxSpawnQuantity;
this.FaceParts = obj.FaceParts;
this.FaceChanges = obj.FaceChanges;
this.Image = obj.Image;
this.UseAbilities = obj.UseAbilities;
this.ConsumeAbilities = obj.ConsumeAbilities;
this.Recipes = obj.Recipes;
this.Toxicity = obj.Toxicity;
this.Taste = obj.Taste;
this.RemovedAfterConsume = obj.RemovedAfterConsume;
this.UseImmediately = obj.UseImmediately;
this.Realm = obj.Realm;
            this.ConsumeLines = obj.ConsumeLines;
			this.Modifiers = obj.Modifiers;
			this.ID = obj.ID;
this.Sustenance = obj.Sustenance;
}

/// <summary>
/// A null source returns at once and leaves every field at its default. Each non-null list becomes
/// a new list of the same length with nulls kept in place, so changing the clone's list does not
/// touch the source's list.
/// </summary>
public FoodType( FoodType obj )
{
	if (obj == null)
		return;
	// Rarity keeps the source's reference in both branches, so clone and source share it.
	if (obj.Rarity != null)
	{
		if (ClassCreator.StaticObjects.ContainsKey(obj.Rarity.Static_ObjectID))
			this.Rarity = obj.Rarity;
		else
		{
			this.Rarity = obj.Rarity;
		}
	}
	else
		this.Rarity = null;
	// Group entries are added as the same instances whether or not they are registered static
	// objects; only the list is new. Biomes, SpawnSeasons, FaceParts and FaceChanges below follow
	// the same rule.
	if (obj.Groups != null)
	{
		this.Groups = new List<clItemGroup>();
		for (int w = 0;w < obj.Groups.Count; w++)
		{
			if (obj.Groups[w] != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Groups[w].Static_ObjectID))
					this.Groups.Add(obj.Groups[w]);
				else
					this.Groups.Add(obj.Groups[w] );
			}
			else
				this.Groups.Add(null);
		}
	}
	else
		this.Groups = null;
	if (obj.Biomes != null)
	{
		this.Biomes = new List<clBiomeType>();
		for (int w = 0;w < obj.Biomes.Count; w++)
		{
			if (obj.Biomes[w] != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Biomes[w].Static_ObjectID))
					this.Biomes.Add(obj.Biomes[w]);
				else
					this.Biomes.Add(obj.Biomes[w] );
			}
			else
				this.Biomes.Add(null);
		}
	}
	else
		this.Biomes = null;
	if (obj.SpawnSeasons != null)
	{
		this.SpawnSeasons = new List<Season>();
		for (int w = 0;w < obj.SpawnSeasons.Count; w++)
		{
			if (obj.SpawnSeasons[w] != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.SpawnSeasons[w].Static_ObjectID))
					this.SpawnSeasons.Add(obj.SpawnSeasons[w]);
				else
					this.SpawnSeasons.Add(obj.SpawnSeasons[w] );
			}
			else
				this.SpawnSeasons.Add(null);
		}
	}
	else
		this.SpawnSeasons = null;
	this.SpawnQuantity = obj.SpawnQuantity;
	this.MaxSpawnQuantity = obj.MaxSpawnQuantity;
	if (obj.FaceParts != null)
	{
		this.FaceParts = new List<clFacePart>();
		for (int w = 0;w < obj.FaceParts.Count; w++)
		{
			if (obj.FaceParts[w] != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.FaceParts[w].Static_ObjectID))
					this.FaceParts.Add(obj.FaceParts[w]);
				else
					this.FaceParts.Add(obj.FaceParts[w] );
			}
			else
				this.FaceParts.Add(null);
		}
	}
	else
		this.FaceParts = null;
	if (obj.FaceChanges != null)
	{
		this.FaceChanges = new List<FaceChange>();
		for (int w = 0;w < obj.FaceChanges.Count; w++)
		{
			if (obj.FaceChanges[w] != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.FaceChanges[w].Static_ObjectID))
					this.FaceChanges.Add(obj.FaceChanges[w]);
				else
					this.FaceChanges.Add(obj.FaceChanges[w] );
			}
			else
				this.FaceChanges.Add(null);
		}
	}
	else
		this.FaceChanges = null;
	// Unlike the lists above, entries here are copied unless registered. Example: an Ability whose
	// Static_ObjectID is a key in StaticObjects is shared, while an unregistered one becomes new
	// Ability(entry), so editing it leaves the source untouched.
	if (obj.UseAbilities != null)
	{
		this.UseAbilities = new List<Ability>();
		for (int w = 0;w < obj.UseAbilities.Count; w++)
		{
			if (obj.UseAbilities[w] != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.UseAbilities[w].Static_ObjectID))
					this.UseAbilities.Add(obj.UseAbilities[w]);
				else
					this.UseAbilities.Add(new Ability( obj.UseAbilities[w] ));
			}
			else
				this.UseAbilities.Add(null);
		}
	}
	else
		this.UseAbilities = null;
	if (obj.ConsumeAbilities != null)
	{
		this.ConsumeAbilities = new List<Ability>();
		for (int w = 0;w < obj.ConsumeAbilities.Count; w++)
		{
			if (obj.ConsumeAbilities[w] != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.ConsumeAbilities[w].Static_ObjectID))
					this.ConsumeAbilities.Add(obj.ConsumeAbilities[w]);
				else
					this.ConsumeAbilities.Add(new Ability( obj.ConsumeAbilities[w] ));
			}
			else
				this.ConsumeAbilities.Add(null);
		}
	}
	else
		this.ConsumeAbilities = null;
	// Recipes, ConsumeLines and Modifiers follow the same rule as UseAbilities, using each element
	// type's copy constructor.
	if (obj.Recipes != null)
	{
		this.Recipes = new List<Recipe>();
		for (int w = 0;w < obj.Recipes.Count; w++)
		{
			if (obj.Recipes[w] != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Recipes[w].Static_ObjectID))
					this.Recipes.Add(obj.Recipes[w]);
				else
					this.Recipes.Add(new Recipe( obj.Recipes[w] ));
			}
			else
				this.Recipes.Add(null);
		}
	}
	else
		this.Recipes = null;
	this.Toxicity = obj.Toxicity;
	this.Taste = obj.Taste;
	this.RemovedAfterConsume = obj.RemovedAfterConsume;
	this.UseImmediately = obj.UseImmediately;
	// Realm, like Rarity, keeps the source's reference in both branches.
	if (obj.Realm != null)
	{
		if (ClassCreator.StaticObjects.ContainsKey(obj.Realm.Static_ObjectID))
			this.Realm = obj.Realm;
		else
		{
			this.Realm = obj.Realm;
		}
	}
	else
		this.Realm = null;
	if (obj.ConsumeLines != null)
	{
		this.ConsumeLines = new List<SpeechLine>();
		for (int w = 0;w < obj.ConsumeLines.Count; w++)
		{
			if (obj.ConsumeLines[w] != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.ConsumeLines[w].Static_ObjectID))
					this.ConsumeLines.Add(obj.ConsumeLines[w]);
				else
					this.ConsumeLines.Add(new SpeechLine( obj.ConsumeLines[w] ));
			}
			else
				this.ConsumeLines.Add(null);
		}
	}
	else
		this.ConsumeLines = null;
		if (obj.Modifiers != null)
		{
			this.Modifiers = new List<EncounterModifier>();
			for (int w = 0;w < obj.Modifiers.Count; w++)
			{
				if (obj.Modifiers[w] != null)
				{
					if (ClassCreator.StaticObjects.ContainsKey(obj.Modifiers[w].Static_ObjectID))
						this.Modifiers.Add(obj.Modifiers[w]);
					else
						this.Modifiers.Add(new EncounterModifier( obj.Modifiers[w] ));
				}
				else
					this.Modifiers.Add(null);
			}
		}
		else
			this.Modifiers = null;
			// The clone gets a fresh ID from Uin.NewUIN instead of the source's ID, which is where
			// this constructor differs from CopyFrom.
			this.ID = Uin.NewUIN;
this.Image = obj.Image;
this.Name_TagID = obj.Name_TagID;
this.Description_TagID = obj.Description_TagID;
this.Sustenance = obj.Sustenance;
}

/// <summary>
/// Sustenance is reset here because it is declared in this class; base.Clear then runs for the
/// inherited fields.
/// </summary>
public override void Clear()
{
	this.Sustenance = 0;
	base.Clear();
}



		/// <summary>
		/// Clone, CloneObject and CloneParent all return a new copy built by the copy constructor
		/// and differ only in their return type.
		/// </summary>
		public FoodType Clone()
		{
			return new FoodType( this );
		}

public object CloneObject()
{
	return new FoodType( this );
}

public clItemType CloneParent()
{
	return new FoodType( this );
}

		/// <summary>
		/// Builds a fresh list, has Pack fill it, and returns it, so each call yields an
		/// independent result.
		/// </summary>
		public override List<Dictionary<string,object>> PackObject()
		{
			List<Dictionary<string,object>> AllData = new List<Dictionary<string,object>>();
			// The starting network id comes from the current clock ticks, in 100-nanosecond units,
			// so calls made at different times start from different ids.
			long tNetworkID = DateTime.Now.Ticks;
			Pack( AllData, tNetworkID );
			return AllData;
		}
}
}
