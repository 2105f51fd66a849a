/*
 * Applies mod data, read as a tree of ReadItem nodes, onto a clItemType. LoadMod copies scalar
 * fields, binds Rarity and Realm to shared objects by id, and merges each child list by
 * StaticObjectID. Matched children are updated; unmatched ones are created, appended and
 * registered in both ClassCreator dictionaries. InitMod(string) parses text and passes the
 * "clItemType" node to InitMod(ReadItem), which only rebinds references and forwards entries to
 * children already in the lists, so children a mod adds reach InitMod only if LoadMod ran first.
 * Serialize(string) renders the item through a GStringWriter.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace LogicEngine {
  public partial class clItemType : Asset, IPackable, IClonable {
    /// <summary>
    /// Every key is optional: a key absent from sr leaves the current value as it is, so a mod can
    /// override any subset of fields. A null sr returns without any change.
    /// </summary>
    public override void LoadMod(ReadItem sr) {
      if (sr == null) return;
      // These three locals are reused by every section below, so each section must set them before
      // reading them.
      long id_value = 0;
      ReadItem lst_obj = null;
      ReadItem arr = null;

      if (sr.Exists("ID")) ID = sr.ReadInt64("ID");
      // Name and Description are stored as Int64 tag ids read straight from the node, not as text.
      if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");
      if (sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");
      // A Rarity node holding ValueID rebinds the field to the registered object with that id. For
      // example, ValueID 42 present in AllStaticObjects makes Rarity that instance; 42 missing, or
      // 0, leaves Rarity unchanged. A node without ValueID is instead applied in place to the
      // current Rarity through its own LoadMod, which edits that same instance wherever else it is
      // held.
      if (sr.Exists("Rarity")) {
        lst_obj = sr.ReadObject("Rarity");
        if (lst_obj != null) {
          if (lst_obj.Exists("ValueID")) {
            id_value = lst_obj.ReadInt64("ValueID");
            if(id_value != 0 && ClassCreator.AllStaticObjects.ContainsKey(id_value)) {
              Rarity = (clRarity)ClassCreator.AllStaticObjects[id_value];
            }
          } else Rarity.LoadMod(lst_obj);
        }
      }
      // Each field of the Groups node is one entry keyed by StaticObjectID. Entries with no id or
      // id 0 are skipped. The rest either update the matching existing group or become a new
      // group. Example: ids 5 and 9 where only 5 exists updates group 5 and appends and registers
      // a new group 9.
      arr = sr.ReadObject("Groups");
      if (arr != null) {
        foreach(var f in arr.Fields) {
          long sid = 0;
          if (f.Value.Exists("StaticObjectID")) sid = f.Value.ReadInt64("StaticObjectID");
          if(sid != 0) {
            clItemGroup obj = null;
            // Linear scan over the current list, so cost grows with list length times entry count.
            // If two children share an id, only the first is ever updated.
            foreach (var i in Groups) {              
              if (i.Static_ObjectID == sid) {
                obj = i;
                break;
              }
            }
            // A matched child receives the whole entry node, so its own LoadMod decides which of
            // its keys change.
            if(obj != null) obj.LoadMod(f.Value);
            else if (sr.Exists("Groups")) {
              // The new group is loaded before it is added and registered, so it is in the list
              // and the registries only after its own fields are set.
              obj = new clItemGroup();
              obj.LoadMod(f.Value);
              Groups.Add(obj);
              if (f.Value.Exists("StaticObjectID")) {
                // The id is written into the group and used as the key in both registries.
                // Assigning through the indexer replaces any object already stored under that id.
                obj.clItemGroup_ObjectID = f.Value.ReadInt64("StaticObjectID");
                ClassCreator.StaticObjects[obj.clItemGroup_ObjectID] = obj;
                ClassCreator.AllStaticObjects[obj.clItemGroup_ObjectID] = obj;
              }
            }
          }
        }
      }
      // Biomes follow the same match, update or create-and-register rule as Groups, searched only
      // within this item's Biomes list.
      arr = sr.ReadObject("Biomes");
      if (arr != null) {
        foreach(var f in arr.Fields) {
          long sid = 0;
          if (f.Value.Exists("StaticObjectID")) sid = f.Value.ReadInt64("StaticObjectID");
          if(sid != 0) {
            clBiomeType obj = null;
            foreach (var i in Biomes) {              
              if (i.Static_ObjectID == sid) {
                obj = i;
                break;
              }
            }
            if(obj != null) obj.LoadMod(f.Value);
            else if (sr.Exists("Biomes")) {
              obj = new clBiomeType();
              obj.LoadMod(f.Value);
              Biomes.Add(obj);
              if (f.Value.Exists("StaticObjectID")) {
                obj.clBiomeType_ObjectID = f.Value.ReadInt64("StaticObjectID");
                ClassCreator.StaticObjects[obj.clBiomeType_ObjectID] = obj;
                ClassCreator.AllStaticObjects[obj.clBiomeType_ObjectID] = obj;
              }
            }
          }
        }
      }
      // SpawnSeasons merge by StaticObjectID with the same rule; a new Season is registered under
      // the entry's id.
      arr = sr.ReadObject("SpawnSeasons");
      if (arr != null) {
        foreach(var f in arr.Fields) {
          long sid = 0;
          if (f.Value.Exists("StaticObjectID")) sid = f.Value.ReadInt64("StaticObjectID");
          if(sid != 0) {
            Season obj = null;
            foreach (var i in SpawnSeasons) {              
              if (i.Static_ObjectID == sid) {
                obj = i;
                break;
              }
            }
            if(obj != null) obj.LoadMod(f.Value);
            else if (sr.Exists("SpawnSeasons")) {
              obj = new Season();
              obj.LoadMod(f.Value);
              SpawnSeasons.Add(obj);
              if (f.Value.Exists("StaticObjectID")) {
                obj.Season_ObjectID = f.Value.ReadInt64("StaticObjectID");
                ClassCreator.StaticObjects[obj.Season_ObjectID] = obj;
                ClassCreator.AllStaticObjects[obj.Season_ObjectID] = obj;
              }
            }
          }
        }
      }
      // Both quantities are read as Int32 independently of each other.
      if (sr.Exists("SpawnQuantity")) SpawnQuantity = sr.ReadInt32("SpawnQuantity");
      if (sr.Exists("MaxSpawnQuantity")) MaxSpawnQuantity = sr.ReadInt32("MaxSpawnQuantity");
      // FaceParts merge the same way, matching against this item's FaceParts only.
      arr = sr.ReadObject("FaceParts");
      if (arr != null) {
        foreach(var f in arr.Fields) {
          long sid = 0;
          if (f.Value.Exists("StaticObjectID")) sid = f.Value.ReadInt64("StaticObjectID");
          if(sid != 0) {
            clFacePart obj = null;
            foreach (var i in FaceParts) {              
              if (i.Static_ObjectID == sid) {
                obj = i;
                break;
              }
            }
            if(obj != null) obj.LoadMod(f.Value);
            else if (sr.Exists("FaceParts")) {
              obj = new clFacePart();
              obj.LoadMod(f.Value);
              FaceParts.Add(obj);
              if (f.Value.Exists("StaticObjectID")) {
                obj.clFacePart_ObjectID = f.Value.ReadInt64("StaticObjectID");
                ClassCreator.StaticObjects[obj.clFacePart_ObjectID] = obj;
                ClassCreator.AllStaticObjects[obj.clFacePart_ObjectID] = obj;
              }
            }
          }
        }
      }
      // FaceChanges merge by StaticObjectID; unmatched entries become new FaceChange objects
      // registered in both dictionaries.
      arr = sr.ReadObject("FaceChanges");
      if (arr != null) {
        foreach(var f in arr.Fields) {
          long sid = 0;
          if (f.Value.Exists("StaticObjectID")) sid = f.Value.ReadInt64("StaticObjectID");
          if(sid != 0) {
            FaceChange obj = null;
            foreach (var i in FaceChanges) {              
              if (i.Static_ObjectID == sid) {
                obj = i;
                break;
              }
            }
            if(obj != null) obj.LoadMod(f.Value);
            else if (sr.Exists("FaceChanges")) {
              obj = new FaceChange();
              obj.LoadMod(f.Value);
              FaceChanges.Add(obj);
              if (f.Value.Exists("StaticObjectID")) {
                obj.FaceChange_ObjectID = f.Value.ReadInt64("StaticObjectID");
                ClassCreator.StaticObjects[obj.FaceChange_ObjectID] = obj;
                ClassCreator.AllStaticObjects[obj.FaceChange_ObjectID] = obj;
              }
            }
          }
        }
      }
      // UseAbilities and ConsumeAbilities hold the same Ability type but are searched separately.
      arr = sr.ReadObject("UseAbilities");
      if (arr != null) {
        foreach(var f in arr.Fields) {
          long sid = 0;
          if (f.Value.Exists("StaticObjectID")) sid = f.Value.ReadInt64("StaticObjectID");
          if(sid != 0) {
            Ability obj = null;
            foreach (var i in UseAbilities) {              
              if (i.Static_ObjectID == sid) {
                obj = i;
                break;
              }
            }
            if(obj != null) obj.LoadMod(f.Value);
            else if (sr.Exists("UseAbilities")) {
              obj = new Ability();
              obj.LoadMod(f.Value);
              UseAbilities.Add(obj);
              if (f.Value.Exists("StaticObjectID")) {
                obj.Ability_ObjectID = f.Value.ReadInt64("StaticObjectID");
                ClassCreator.StaticObjects[obj.Ability_ObjectID] = obj;
                ClassCreator.AllStaticObjects[obj.Ability_ObjectID] = obj;
              }
            }
          }
        }
      }
      // Because only ConsumeAbilities is searched here, an id also used in UseAbilities creates a
      // second Ability. Since this section runs later, that new object replaces the first one in
      // both registries.
      arr = sr.ReadObject("ConsumeAbilities");
      if (arr != null) {
        foreach(var f in arr.Fields) {
          long sid = 0;
          if (f.Value.Exists("StaticObjectID")) sid = f.Value.ReadInt64("StaticObjectID");
          if(sid != 0) {
            Ability obj = null;
            foreach (var i in ConsumeAbilities) {              
              if (i.Static_ObjectID == sid) {
                obj = i;
                break;
              }
            }
            if(obj != null) obj.LoadMod(f.Value);
            else if (sr.Exists("ConsumeAbilities")) {
              obj = new Ability();
              obj.LoadMod(f.Value);
              ConsumeAbilities.Add(obj);
              if (f.Value.Exists("StaticObjectID")) {
                obj.Ability_ObjectID = f.Value.ReadInt64("StaticObjectID");
                ClassCreator.StaticObjects[obj.Ability_ObjectID] = obj;
                ClassCreator.AllStaticObjects[obj.Ability_ObjectID] = obj;
              }
            }
          }
        }
      }
      // Recipes merge by StaticObjectID with the same update or create-and-register rule.
      arr = sr.ReadObject("Recipes");
      if (arr != null) {
        foreach(var f in arr.Fields) {
          long sid = 0;
          if (f.Value.Exists("StaticObjectID")) sid = f.Value.ReadInt64("StaticObjectID");
          if(sid != 0) {
            Recipe obj = null;
            foreach (var i in Recipes) {              
              if (i.Static_ObjectID == sid) {
                obj = i;
                break;
              }
            }
            if(obj != null) obj.LoadMod(f.Value);
            else if (sr.Exists("Recipes")) {
              obj = new Recipe();
              obj.LoadMod(f.Value);
              Recipes.Add(obj);
              if (f.Value.Exists("StaticObjectID")) {
                obj.Recipe_ObjectID = f.Value.ReadInt64("StaticObjectID");
                ClassCreator.StaticObjects[obj.Recipe_ObjectID] = obj;
                ClassCreator.AllStaticObjects[obj.Recipe_ObjectID] = obj;
              }
            }
          }
        }
      }
      // Toxicity and Taste are Int32 values; the two flags below are read as booleans. Each
      // changes only when its key is present.
      if (sr.Exists("Toxicity")) Toxicity = sr.ReadInt32("Toxicity");
      if (sr.Exists("Taste")) Taste = sr.ReadInt32("Taste");
      if (sr.Exists("RemovedAfterConsume")) RemovedAfterConsume = sr.ReadBoolean("RemovedAfterConsume");
      if (sr.Exists("UseImmediately")) UseImmediately = sr.ReadBoolean("UseImmediately");
      // Realm follows the Rarity rule: a ValueID rebinds it to a registered CreatureRealm, and a
      // node without ValueID is loaded into the current Realm in place.
      if (sr.Exists("Realm")) {
        lst_obj = sr.ReadObject("Realm");
        if (lst_obj != null) {
          if (lst_obj.Exists("ValueID")) {
            id_value = lst_obj.ReadInt64("ValueID");
            if(id_value != 0 && ClassCreator.AllStaticObjects.ContainsKey(id_value)) {
              Realm = (CreatureRealm)ClassCreator.AllStaticObjects[id_value];
            }
          } else Realm.LoadMod(lst_obj);
        }
      }
      // ConsumeLines merge by StaticObjectID into SpeechLine children; new lines are registered
      // like the other lists.
      arr = sr.ReadObject("ConsumeLines");
      if (arr != null) {
        foreach(var f in arr.Fields) {
          long sid = 0;
          if (f.Value.Exists("StaticObjectID")) sid = f.Value.ReadInt64("StaticObjectID");
          if(sid != 0) {
            SpeechLine obj = null;
            foreach (var i in ConsumeLines) {              
              if (i.Static_ObjectID == sid) {
                obj = i;
                break;
              }
            }
            if(obj != null) obj.LoadMod(f.Value);
            else if (sr.Exists("ConsumeLines")) {
              obj = new SpeechLine();
              obj.LoadMod(f.Value);
              ConsumeLines.Add(obj);
              if (f.Value.Exists("StaticObjectID")) {
                obj.SpeechLine_ObjectID = f.Value.ReadInt64("StaticObjectID");
                ClassCreator.StaticObjects[obj.SpeechLine_ObjectID] = obj;
                ClassCreator.AllStaticObjects[obj.SpeechLine_ObjectID] = obj;
              }
            }
          }
        }
      }
      // Modifiers is the last list merged, so an EncounterModifier registered here replaces any
      // earlier registry entry with the same id.
      arr = sr.ReadObject("Modifiers");
      if (arr != null) {
        foreach(var f in arr.Fields) {
          long sid = 0;
          if (f.Value.Exists("StaticObjectID")) sid = f.Value.ReadInt64("StaticObjectID");
          if(sid != 0) {
            EncounterModifier obj = null;
            foreach (var i in Modifiers) {              
              if (i.Static_ObjectID == sid) {
                obj = i;
                break;
              }
            }
            if(obj != null) obj.LoadMod(f.Value);
            else if (sr.Exists("Modifiers")) {
              obj = new EncounterModifier();
              obj.LoadMod(f.Value);
              Modifiers.Add(obj);
              if (f.Value.Exists("StaticObjectID")) {
                obj.EncounterModifier_ObjectID = f.Value.ReadInt64("StaticObjectID");
                ClassCreator.StaticObjects[obj.EncounterModifier_ObjectID] = obj;
                ClassCreator.AllStaticObjects[obj.EncounterModifier_ObjectID] = obj;
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Parses the text and processes only a root child named "clItemType" that has at least one
    /// field. An empty node or a missing one does nothing.
    /// </summary>
    public override void InitMod(string data) {
      using (GStringReader sr = new GStringReader(data)) {
        if (sr.RootObject != null) {
          ReadItem opt_load = sr.RootObject.ReadObject("clItemType");
          // The catch only rethrows. The finally frees the root object whether InitMod succeeds or
          // throws, before the using block disposes the reader.
          try { if(opt_load != null && opt_load.Fields != null && opt_load.Fields.Count > 0) InitMod(opt_load);
          } catch (Exception ex) { throw ex; } finally { sr.RootObject.Free(); }
        }
      }
    }
    /// <summary>
    /// This pass changes no scalar field and never creates children. It rebinds Rarity and Realm by
    /// ValueID and forwards each list entry to the matching existing child's InitMod. Entries whose
    /// id matches no child are ignored.
    /// </summary>
    public override void InitMod(ReadItem sr) {
      if (sr == null) return;
      long id_value = 0;
      ReadItem lst_obj = null;
      ReadItem arr = null;

      // Unlike LoadMod, a Rarity node without ValueID is ignored here rather than loaded in place.
      // An unknown or zero id also leaves Rarity unchanged.
      if (sr.Exists("Rarity")) {
        lst_obj = sr.ReadObject("Rarity");
        if (lst_obj != null && lst_obj.Exists("ValueID")) {
          id_value = lst_obj.ReadInt64("ValueID");
          if(id_value != 0 && ClassCreator.AllStaticObjects.ContainsKey(id_value)) {
            Rarity = (clRarity)ClassCreator.AllStaticObjects[id_value];
          }
        }
      }
      // Each list below uses the same lookup: the entry's StaticObjectID is compared with
      // Static_ObjectID of children already present. Id 0 or a missing id is skipped, and the
      // first match receives the entry.
      arr = sr.ReadObject("Groups");
      if (arr != null) {
        foreach(var f in arr.Fields) {
          long sid = 0;
          if (f.Value.Exists("StaticObjectID")) sid = f.Value.ReadInt64("StaticObjectID");
          if(sid != 0) {
            clItemGroup obj = null;
            foreach (var i in Groups) {              
              if (i.Static_ObjectID == sid) {
                obj = i;
                break;
              }
            }
            if(obj != null) obj.InitMod(f.Value);
          }
        }
      }
      // Biomes: only existing biomes with a matching id are initialised.
      arr = sr.ReadObject("Biomes");
      if (arr != null) {
        foreach(var f in arr.Fields) {
          long sid = 0;
          if (f.Value.Exists("StaticObjectID")) sid = f.Value.ReadInt64("StaticObjectID");
          if(sid != 0) {
            clBiomeType obj = null;
            foreach (var i in Biomes) {              
              if (i.Static_ObjectID == sid) {
                obj = i;
                break;
              }
            }
            if(obj != null) obj.InitMod(f.Value);
          }
        }
      }
      // SpawnSeasons: unmatched ids are ignored, unlike LoadMod, which would create them.
      arr = sr.ReadObject("SpawnSeasons");
      if (arr != null) {
        foreach(var f in arr.Fields) {
          long sid = 0;
          if (f.Value.Exists("StaticObjectID")) sid = f.Value.ReadInt64("StaticObjectID");
          if(sid != 0) {
            Season obj = null;
            foreach (var i in SpawnSeasons) {              
              if (i.Static_ObjectID == sid) {
                obj = i;
                break;
              }
            }
            if(obj != null) obj.InitMod(f.Value);
          }
        }
      }
      // FaceParts are forwarded by id to existing children only.
      arr = sr.ReadObject("FaceParts");
      if (arr != null) {
        foreach(var f in arr.Fields) {
          long sid = 0;
          if (f.Value.Exists("StaticObjectID")) sid = f.Value.ReadInt64("StaticObjectID");
          if(sid != 0) {
            clFacePart obj = null;
            foreach (var i in FaceParts) {              
              if (i.Static_ObjectID == sid) {
                obj = i;
                break;
              }
            }
            if(obj != null) obj.InitMod(f.Value);
          }
        }
      }
      // FaceChanges are forwarded by id to existing children only.
      arr = sr.ReadObject("FaceChanges");
      if (arr != null) {
        foreach(var f in arr.Fields) {
          long sid = 0;
          if (f.Value.Exists("StaticObjectID")) sid = f.Value.ReadInt64("StaticObjectID");
          if(sid != 0) {
            FaceChange obj = null;
            foreach (var i in FaceChanges) {              
              if (i.Static_ObjectID == sid) {
                obj = i;
                break;
              }
            }
            if(obj != null) obj.InitMod(f.Value);
          }
        }
      }
      // UseAbilities and ConsumeAbilities are matched separately, each within its own list.
      arr = sr.ReadObject("UseAbilities");
      if (arr != null) {
        foreach(var f in arr.Fields) {
          long sid = 0;
          if (f.Value.Exists("StaticObjectID")) sid = f.Value.ReadInt64("StaticObjectID");
          if(sid != 0) {
            Ability obj = null;
            foreach (var i in UseAbilities) {              
              if (i.Static_ObjectID == sid) {
                obj = i;
                break;
              }
            }
            if(obj != null) obj.InitMod(f.Value);
          }
        }
      }
      arr = sr.ReadObject("ConsumeAbilities");
      if (arr != null) {
        foreach(var f in arr.Fields) {
          long sid = 0;
          if (f.Value.Exists("StaticObjectID")) sid = f.Value.ReadInt64("StaticObjectID");
          if(sid != 0) {
            Ability obj = null;
            foreach (var i in ConsumeAbilities) {              
              if (i.Static_ObjectID == sid) {
                obj = i;
                break;
              }
            }
            if(obj != null) obj.InitMod(f.Value);
          }
        }
      }
      // Recipes are forwarded by id to existing children only.
      arr = sr.ReadObject("Recipes");
      if (arr != null) {
        foreach(var f in arr.Fields) {
          long sid = 0;
          if (f.Value.Exists("StaticObjectID")) sid = f.Value.ReadInt64("StaticObjectID");
          if(sid != 0) {
            Recipe obj = null;
            foreach (var i in Recipes) {              
              if (i.Static_ObjectID == sid) {
                obj = i;
                break;
              }
            }
            if(obj != null) obj.InitMod(f.Value);
          }
        }
      }
      // Realm rebinds only through a nonzero ValueID found in AllStaticObjects; any other node
      // leaves it unchanged.
      if (sr.Exists("Realm")) {
        lst_obj = sr.ReadObject("Realm");
        if (lst_obj != null && lst_obj.Exists("ValueID")) {
          id_value = lst_obj.ReadInt64("ValueID");
          if(id_value != 0 && ClassCreator.AllStaticObjects.ContainsKey(id_value)) {
            Realm = (CreatureRealm)ClassCreator.AllStaticObjects[id_value];
          }
        }
      }
      // ConsumeLines are forwarded by id to existing SpeechLine children.
      arr = sr.ReadObject("ConsumeLines");
      if (arr != null) {
        foreach(var f in arr.Fields) {
          long sid = 0;
          if (f.Value.Exists("StaticObjectID")) sid = f.Value.ReadInt64("StaticObjectID");
          if(sid != 0) {
            SpeechLine obj = null;
            foreach (var i in ConsumeLines) {              
              if (i.Static_ObjectID == sid) {
                obj = i;
                break;
              }
            }
            if(obj != null) obj.InitMod(f.Value);
          }
        }
      }
      // Modifiers are forwarded by id to existing EncounterModifier children.
      arr = sr.ReadObject("Modifiers");
      if (arr != null) {
        foreach(var f in arr.Fields) {
          long sid = 0;
          if (f.Value.Exists("StaticObjectID")) sid = f.Value.ReadInt64("StaticObjectID");
          if(sid != 0) {
            EncounterModifier obj = null;
            foreach (var i in Modifiers) {              
              if (i.Static_ObjectID == sid) {
                obj = i;
                break;
              }
            }
            if(obj != null) obj.InitMod(f.Value);
          }
        }
      }
    }
    /// <summary>
    /// Only an empty string falls back to "clItemType"; a null tag_name is passed on unchanged. The
    /// text is taken from the writer before the using block disposes it.
    /// </summary>
    public override string Serialize(string tag_name) {
      if(tag_name == "") tag_name = "clItemType";
      using (GStringWriter sw = new GStringWriter()) { Serialize(sw, tag_name); return sw.ToString(); }
    }
  }
}
