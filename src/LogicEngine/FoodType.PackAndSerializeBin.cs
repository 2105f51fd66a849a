/*
 * Converts a FoodType to and from two serialized forms. Pack flattens the object graph into a list
 * of dictionaries, gives each object an entry number and stores references as "ClassName#number"
 * strings. UnPackObject and UnPack rebuild the graph from that list, using objList so that every
 * reference to one entry yields the same instance. SerializeBin writes the fields in a fixed order
 * to a GBufferWriter, writing each referenced object's body once per writer. The file and zip
 * wrappers only create a writer, call SerializeBin and then save or compress the bytes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using LogicEngine;
namespace LogicEngine
{
public partial class FoodType : clItemType, IPackable,IClonable
{

/////////////////////
/////// Data pack
/////////////////////
    public override object  Pack(List<Dictionary<string,object> >  packList,long packID) 
    {
        // The runtime type name, not a fixed string, prefixes every reference this method returns,
        // so a subclass instance produces references under its own name.
        var className = this.GetType().Name;
        // An object with a static ID that is registered in ClassCreator.StaticObjects is never
        // copied into packList; only its static ID is returned. If the static ID is nonzero but
        // not registered, the object falls through and is packed in full.
        if (Static_ObjectID != 0
          && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) {
          return className + "#" + Static_ObjectID;
        }
        // Pack_ID remembers which pack pass last wrote this object. A repeat visit in the same
        // pass returns the reference to the existing entry instead of adding a duplicate, which
        // also ends recursion on cyclic graphs. This relies on each pack pass using a packID that
        // differs from any earlier pass.
        if(Pack_ID == packID)
        {
          return className + "#" + Pack_Num;
        }

        var o  = new Dictionary<string,object> {};

        // ON is the number that Global.AddItem returns for the new dictionary; it becomes this
        // object's entry number and the suffix of its reference string.
        Int32 ON = Global.AddItem(packList,o);
        // Pack_ID and Pack_Num are set before any child is packed. A child that refers back to
        // this object therefore hits the early return above rather than packing it again.
        Pack_ID = packID;
        Pack_Num = ON;
        o["Pack_Num"] = ON;

          // A single reference field stores the child's Pack result, which is its reference
          // string. The key is left out entirely when the field is null.
          if (Rarity != null) {
            o["Rarity"]   = Rarity.Pack(packList,packID);
          }			

          // Each list is packed element by element in order, and each slot holds the element's
          // reference. A null list leaves out the key, while an empty list stores an empty list,
          // so UnPack can tell the two apart.
          if (Groups != null) {
              var listGroups  = new List<System.Object>();
              foreach (var el in Groups) {
                  listGroups.Add(el.Pack(packList,packID));
              }			  
              o["Groups"]   = listGroups;
          }			

          if (Biomes != null) {
              var listBiomes  = new List<System.Object>();
              foreach (var el in Biomes) {
                  listBiomes.Add(el.Pack(packList,packID));
              }			  
              o["Biomes"]   = listBiomes;
          }			

          if (SpawnSeasons != null) {
              var listSpawnSeasons  = new List<System.Object>();
              foreach (var el in SpawnSeasons) {
                  listSpawnSeasons.Add(el.Pack(packList,packID));
              }			  
              o["SpawnSeasons"]   = listSpawnSeasons;
          }			

          // Numeric fields are stored only when nonzero. A missing key makes UnPack skip the
          // field, so it keeps whatever value a new FoodType has.
          if (SpawnQuantity != 0) {
            o["SpawnQuantity"]   = SpawnQuantity;
          }			

          if (MaxSpawnQuantity != 0) {
            o["MaxSpawnQuantity"]   = MaxSpawnQuantity;
          }			

          if (FaceParts != null) {
              var listFaceParts  = new List<System.Object>();
              foreach (var el in FaceParts) {
                  listFaceParts.Add(el.Pack(packList,packID));
              }			  
              o["FaceParts"]   = listFaceParts;
          }			

          if (FaceChanges != null) {
              var listFaceChanges  = new List<System.Object>();
              foreach (var el in FaceChanges) {
                  listFaceChanges.Add(el.Pack(packList,packID));
              }			  
              o["FaceChanges"]   = listFaceChanges;
          }			

          if (UseAbilities != null) {
              var listUseAbilities  = new List<System.Object>();
              foreach (var el in UseAbilities) {
                  listUseAbilities.Add(el.Pack(packList,packID));
              }			  
              o["UseAbilities"]   = listUseAbilities;
          }			

          if (ConsumeAbilities != null) {
              var listConsumeAbilities  = new List<System.Object>();
              foreach (var el in ConsumeAbilities) {
                  listConsumeAbilities.Add(el.Pack(packList,packID));
              }			  
              o["ConsumeAbilities"]   = listConsumeAbilities;
          }			

          if (Recipes != null) {
              var listRecipes  = new List<System.Object>();
              foreach (var el in Recipes) {
                  listRecipes.Add(el.Pack(packList,packID));
              }			  
              o["Recipes"]   = listRecipes;
          }			

          if (Toxicity != 0) {
            o["Toxicity"]   = Toxicity;
          }			

          if (Taste != 0) {
            o["Taste"]   = Taste;
          }			
            // Unlike the numeric fields, both booleans are always stored, including when false.
            o["RemovedAfterConsume"]   = RemovedAfterConsume;		
            o["UseImmediately"]   = UseImmediately;		

          if (Realm != null) {
            o["Realm"]   = Realm.Pack(packList,packID);
          }			

          if (ConsumeLines != null) {
              var listConsumeLines  = new List<System.Object>();
              foreach (var el in ConsumeLines) {
                  listConsumeLines.Add(el.Pack(packList,packID));
              }			  
              o["ConsumeLines"]   = listConsumeLines;
          }			

          if (Modifiers != null) {
              var listModifiers  = new List<System.Object>();
              foreach (var el in Modifiers) {
                  listModifiers.Add(el.Pack(packList,packID));
              }			  
              o["Modifiers"]   = listModifiers;
          }			
            // ID is stored as a decimal string, and UnPack parses it back with Convert.ToInt64.
            o["ID"]   = ID.ToString();		

          // The key exists only when Name is non-null, but its value is Name_TagID as a string
          // rather than the text itself; Description follows the same rule with Description_TagID.
          if (Name != null) {
            o["Name"]   = Name_TagID.ToString();
          }			

          if (Description != null) {
            o["Description"]   = Description_TagID.ToString();
          }			

          if (Sustenance != 0) {
            o["Sustenance"]   = Sustenance;
          }			
        // For example, an object given entry number 3 returns "FoodType#3", and later visits in
        // the same pass return that same string.
        return className + "#" + ON;
    }

    /// <summary>
    /// Entry 0 of the list is treated as the root FoodType. The result is null when the list is
    /// null, empty or has a null first entry. Each call starts a fresh objList, so instances are
    /// never shared between separate unpack calls.
    /// </summary>
    public static FoodType UnPackObject( List<Dictionary<string,object> >  packList)
    {
        if(packList != null
           && packList.Count > 0
           && packList[0] != null) {
               var objList  = new  Dictionary<int,object>();
               // UnPack returns object. The cast assumes entry 0 unpacks as a FoodType, which is
               // always the case here because this UnPack builds only FoodType instances.
               return (FoodType)UnPack(packList,0,objList);
           }
        return null;
    }		
    public static object UnPack( List<Dictionary<string,object> >  packList,long id,Dictionary<int,object> objList)
    {
        // A nonzero upper 32-bit half marks a static object ID, which is looked up in
        // ClassCreator.StaticObjects. For example, 0x100000005 is looked up as a static ID, while
        // 5 is read as entry 5 of packList. An unregistered static ID falls through to the final
        // return null.
        if(((id >> 32 )!= 0)) { //Static
              if (ClassCreator.StaticObjects.ContainsKey(id)) {
                  return ClassCreator.StaticObjects[id];
              }
        } else {
         
          // With the upper half zero, the low 32 bits are the entry number in packList.
          var ON = (int)id;
          object val;	
          // An entry that was already rebuilt is returned as the same instance, so shared
          // references stay shared after unpacking.
          if (objList.TryGetValue(ON,out val)) {
              return val;
          }
    
          // An entry number beyond the list gives null rather than an exception.
          if(ON < packList.Count) {
              var o  = packList[ON];
              var r  = new  FoodType();

              // The new object is registered before its fields are read, because the nested
              // ClassCreator.UnPack calls receive objList. A reference back to this entry during
              // those calls then resolves to r instead of building a second copy.
              objList[ON] = r;	     
              if (o.TryGetValue("Pack_Num", out val))
              {
                  // Pack_Num is restored from the stored entry number. Pack_ID is not restored, so
                  // a later Pack call still treats this object as new for its pass.
                  r.Pack_Num = Convert.ToInt32(val);
              }
              if (o.TryGetValue("Rarity", out val))
              {
                  // The stored reference value is resolved by ClassCreator.UnPack against the same
                  // packList and objList, and the result is cast to the field's type.
                  r.Rarity = (clRarity)(ClassCreator.UnPack(val,packList,objList));
              }
              if (o.TryGetValue("Groups", out val))
              {
                  // List values must be List<object>. The new list's capacity is set to the stored
                  // count, and elements are resolved one by one in stored order.
                  var valList = ((List<System.Object>)val);
                  r.Groups = new List< clItemGroup > (valList.Count);
                  foreach (var el in valList) {
                      r.Groups.Add((clItemGroup)ClassCreator.UnPack(el,packList,objList));
                  }
              }
              if (o.TryGetValue("Biomes", out val))
              {
                  var valList = ((List<System.Object>)val);
                  r.Biomes = new List< clBiomeType > (valList.Count);
                  foreach (var el in valList) {
                      r.Biomes.Add((clBiomeType)ClassCreator.UnPack(el,packList,objList));
                  }
              }
              if (o.TryGetValue("SpawnSeasons", out val))
              {
                  var valList = ((List<System.Object>)val);
                  r.SpawnSeasons = new List< Season > (valList.Count);
                  foreach (var el in valList) {
                      r.SpawnSeasons.Add((Season)ClassCreator.UnPack(el,packList,objList));
                  }
              }
              if (o.TryGetValue("SpawnQuantity", out val))
              {
                  // Convert.ToInt32 accepts any boxed numeric or numeric string, so the stored
                  // number need not be exactly an Int32.
                  r.SpawnQuantity = Convert.ToInt32(val);
              }
              if (o.TryGetValue("MaxSpawnQuantity", out val))
              {
                  r.MaxSpawnQuantity = Convert.ToInt32(val);
              }
              if (o.TryGetValue("FaceParts", out val))
              {
                  var valList = ((List<System.Object>)val);
                  r.FaceParts = new List< clFacePart > (valList.Count);
                  foreach (var el in valList) {
                      r.FaceParts.Add((clFacePart)ClassCreator.UnPack(el,packList,objList));
                  }
              }
              if (o.TryGetValue("FaceChanges", out val))
              {
                  var valList = ((List<System.Object>)val);
                  r.FaceChanges = new List< FaceChange > (valList.Count);
                  foreach (var el in valList) {
                      r.FaceChanges.Add((FaceChange)ClassCreator.UnPack(el,packList,objList));
                  }
              }
              if (o.TryGetValue("UseAbilities", out val))
              {
                  var valList = ((List<System.Object>)val);
                  r.UseAbilities = new List< Ability > (valList.Count);
                  foreach (var el in valList) {
                      r.UseAbilities.Add((Ability)ClassCreator.UnPack(el,packList,objList));
                  }
              }
              if (o.TryGetValue("ConsumeAbilities", out val))
              {
                  var valList = ((List<System.Object>)val);
                  r.ConsumeAbilities = new List< Ability > (valList.Count);
                  foreach (var el in valList) {
                      r.ConsumeAbilities.Add((Ability)ClassCreator.UnPack(el,packList,objList));
                  }
              }
              if (o.TryGetValue("Recipes", out val))
              {
                  var valList = ((List<System.Object>)val);
                  r.Recipes = new List< Recipe > (valList.Count);
                  foreach (var el in valList) {
                      r.Recipes.Add((Recipe)ClassCreator.UnPack(el,packList,objList));
                  }
              }
              if (o.TryGetValue("Toxicity", out val))
              {
                  r.Toxicity = Convert.ToInt32(val);
              }
              if (o.TryGetValue("Taste", out val))
              {
                  r.Taste = Convert.ToInt32(val);
              }
              if (o.TryGetValue("RemovedAfterConsume", out val))
              {
                  // Convert.ToBoolean converts the stored value whether it is a boxed bool or a
                  // string such as "True".
                  r.RemovedAfterConsume = Convert.ToBoolean(val);
              }
              if (o.TryGetValue("UseImmediately", out val))
              {
                  r.UseImmediately = Convert.ToBoolean(val);
              }
              if (o.TryGetValue("Realm", out val))
              {
                  r.Realm = (CreatureRealm)(ClassCreator.UnPack(val,packList,objList));
              }
              if (o.TryGetValue("ConsumeLines", out val))
              {
                  var valList = ((List<System.Object>)val);
                  r.ConsumeLines = new List< SpeechLine > (valList.Count);
                  foreach (var el in valList) {
                      r.ConsumeLines.Add((SpeechLine)ClassCreator.UnPack(el,packList,objList));
                  }
              }
              if (o.TryGetValue("Modifiers", out val))
              {
                  var valList = ((List<System.Object>)val);
                  r.Modifiers = new List< EncounterModifier > (valList.Count);
                  foreach (var el in valList) {
                      r.Modifiers.Add((EncounterModifier)ClassCreator.UnPack(el,packList,objList));
                  }
              }
              if (o.TryGetValue("ID", out val)) {
                  // Pack stored ID as a string, so Convert.ToInt64 parses it back, for example
                  // "42" becomes 42L.
                  r.ID = Convert.ToInt64(val);
              }
              if (o.TryGetValue("Name", out val))
              {
                  // The Name key holds a tag ID, so only Name_TagID is set here and Name itself is
                  // not assigned. Description follows the same pattern.
                  r.Name_TagID = Convert.ToInt64(val);
              }
              if (o.TryGetValue("Description", out val))
              {
                  r.Description_TagID = Convert.ToInt64(val);
              }
              if (o.TryGetValue("Sustenance", out val))
              {
                  r.Sustenance = Convert.ToInt32(val);
              }
              // Keys missing from the entry leave the matching fields untouched on r.
              return r;
          }
        }
        // Reached for an unregistered static ID or an entry number outside packList.
        return null;

    }
    /// <summary>
    /// Writes the uncompressed bytes of SerializeBin, replacing any existing file.
    /// </summary>
    public override void SerializeToBinFile(string fileName) {
        File.WriteAllBytes(fileName,SerializeBin());
    }		
    /// <summary>
    /// Same bytes as SerializeToBinFile, passed through Utils.CompressData before saving.
    /// </summary>
    public override void SerializeToBinFileZip(string fileName) {
        File.WriteAllBytes(fileName,Utils.CompressData(SerializeBin()));
    }	
   /// <summary>
   /// Each call uses a new writer, so its set of saved objects starts empty and every referenced
   /// object body is written again in the new buffer. The writer is disposed after ToArray copies
   /// out the bytes.
   /// </summary>
   public override byte[] SerializeBin() {
        using (var writer = new GBufferWriter()) {
          SerializeBin(writer);
          return writer.ToArray();
        }            
   }
    /// <summary>
    /// Same output as SerializeBin, then compressed with Utils.CompressData.
    /// </summary>
    public override byte[] SerializeBinZip() {
        using (var writer = new GBufferWriter()) {
          SerializeBin(writer);    
          return Utils.CompressData(writer.ToArray());
        }            
   }
    /// <summary>
    /// The type name is written first, ahead of the fields. The field order that follows,
    /// references and values alike, fixes the byte layout of the output.
    /// </summary>
    public override void SerializeBin(GBufferWriter bw) {
        bw.Write("FoodType");
                //Rarity
                if (Rarity == null) {
                    // -1 marks a null reference.
                    bw.Write((Int32)(-1));
                } else if (Rarity.Static_ObjectID != 0) {
                    // -2 marks a static object, and its static ID follows in place of its body.
                    bw.Write((Int32)(-2));
                    bw.Write(Rarity.Static_ObjectID);
                } else {
                    // Other objects are written as their HashID. The nested body follows only the
                    // first time this writer sees that ID. For example, two list elements that
                    // share one HashID produce the body once, and the second element writes only
                    // the ID.
                    var id = Rarity.HashID;
                    bw.Write(id);
                    if(!bw.ContainSavedObject(id)) {
                        // The ID is added to the saved set before the nested body is written. A
                        // reference back to this object from inside the body then writes only the
                        // ID, which keeps cycles from recursing without end.
                        bw.AddToSaveObject(id);
                        Rarity.SerializeBin(bw);
                    } 
                }

                //Groups
                if (Groups == null) {
                    bw.Write((Int32)(-1));
                } else {
                    // A list is written as its count followed by one entry per element. A null
                    // list writes -1, which keeps it distinct from an empty list, which writes a
                    // count of 0.
                    bw.Write(Groups.Count);
                    for (var i=0;i<Groups.Count;i++)
                    {
                        // Null elements inside a list use the same -1 marker as a null field, so
                        // each slot still takes exactly one marker or ID.
                        if (Groups[i] == null) {
                            bw.Write((Int32)(-1));
                        } else if (Groups[i].Static_ObjectID != 0) {
                            bw.Write((Int32)(-2));
                            bw.Write(Groups[i].Static_ObjectID);
                        } else {
                            var id = Groups[i].HashID;
                            bw.Write(id);
                            if(!bw.ContainSavedObject(id)) {
                                bw.AddToSaveObject(id);
                                Groups[i].SerializeBin(bw);
                            } 
                        }
                    }
                }

                //Biomes
                if (Biomes == null) {
                    bw.Write((Int32)(-1));
                } else {
                    bw.Write(Biomes.Count);
                    for (var i=0;i<Biomes.Count;i++)
                    {
                        if (Biomes[i] == null) {
                            bw.Write((Int32)(-1));
                        } else if (Biomes[i].Static_ObjectID != 0) {
                            bw.Write((Int32)(-2));
                            bw.Write(Biomes[i].Static_ObjectID);
                        } else {
                            var id = Biomes[i].HashID;
                            bw.Write(id);
                            if(!bw.ContainSavedObject(id)) {
                                bw.AddToSaveObject(id);
                                Biomes[i].SerializeBin(bw);
                            } 
                        }
                    }
                }

                //SpawnSeasons
                if (SpawnSeasons == null) {
                    bw.Write((Int32)(-1));
                } else {
                    bw.Write(SpawnSeasons.Count);
                    for (var i=0;i<SpawnSeasons.Count;i++)
                    {
                        if (SpawnSeasons[i] == null) {
                            bw.Write((Int32)(-1));
                        } else if (SpawnSeasons[i].Static_ObjectID != 0) {
                            bw.Write((Int32)(-2));
                            bw.Write(SpawnSeasons[i].Static_ObjectID);
                        } else {
                            var id = SpawnSeasons[i].HashID;
                            bw.Write(id);
                            if(!bw.ContainSavedObject(id)) {
                                bw.AddToSaveObject(id);
                                SpawnSeasons[i].SerializeBin(bw);
                            } 
                        }
                    }
                }

                    // Unlike Pack, the binary form always writes value fields, including zeros, so
                    // every FoodType has the same field sequence.
                    bw.Write(SpawnQuantity);
                    bw.Write(MaxSpawnQuantity);

                //FaceParts
                if (FaceParts == null) {
                    bw.Write((Int32)(-1));
                } else {
                    bw.Write(FaceParts.Count);
                    for (var i=0;i<FaceParts.Count;i++)
                    {
                        if (FaceParts[i] == null) {
                            bw.Write((Int32)(-1));
                        } else if (FaceParts[i].Static_ObjectID != 0) {
                            bw.Write((Int32)(-2));
                            bw.Write(FaceParts[i].Static_ObjectID);
                        } else {
                            var id = FaceParts[i].HashID;
                            bw.Write(id);
                            if(!bw.ContainSavedObject(id)) {
                                bw.AddToSaveObject(id);
                                FaceParts[i].SerializeBin(bw);
                            } 
                        }
                    }
                }

                //FaceChanges
                if (FaceChanges == null) {
                    bw.Write((Int32)(-1));
                } else {
                    bw.Write(FaceChanges.Count);
                    for (var i=0;i<FaceChanges.Count;i++)
                    {
                        if (FaceChanges[i] == null) {
                            bw.Write((Int32)(-1));
                        } else if (FaceChanges[i].Static_ObjectID != 0) {
                            bw.Write((Int32)(-2));
                            bw.Write(FaceChanges[i].Static_ObjectID);
                        } else {
                            var id = FaceChanges[i].HashID;
                            bw.Write(id);
                            if(!bw.ContainSavedObject(id)) {
                                bw.AddToSaveObject(id);
                                FaceChanges[i].SerializeBin(bw);
                            } 
                        }
                    }
                }

                //UseAbilities
                if (UseAbilities == null) {
                    bw.Write((Int32)(-1));
                } else {
                    bw.Write(UseAbilities.Count);
                    for (var i=0;i<UseAbilities.Count;i++)
                    {
                        if (UseAbilities[i] == null) {
                            bw.Write((Int32)(-1));
                        } else if (UseAbilities[i].Static_ObjectID != 0) {
                            bw.Write((Int32)(-2));
                            bw.Write(UseAbilities[i].Static_ObjectID);
                        } else {
                            var id = UseAbilities[i].HashID;
                            bw.Write(id);
                            if(!bw.ContainSavedObject(id)) {
                                bw.AddToSaveObject(id);
                                UseAbilities[i].SerializeBin(bw);
                            } 
                        }
                    }
                }

                //ConsumeAbilities
                if (ConsumeAbilities == null) {
                    bw.Write((Int32)(-1));
                } else {
                    bw.Write(ConsumeAbilities.Count);
                    for (var i=0;i<ConsumeAbilities.Count;i++)
                    {
                        if (ConsumeAbilities[i] == null) {
                            bw.Write((Int32)(-1));
                        } else if (ConsumeAbilities[i].Static_ObjectID != 0) {
                            bw.Write((Int32)(-2));
                            bw.Write(ConsumeAbilities[i].Static_ObjectID);
                        } else {
                            var id = ConsumeAbilities[i].HashID;
                            bw.Write(id);
                            if(!bw.ContainSavedObject(id)) {
                                bw.AddToSaveObject(id);
                                ConsumeAbilities[i].SerializeBin(bw);
                            } 
                        }
                    }
                }

                //Recipes
                if (Recipes == null) {
                    bw.Write((Int32)(-1));
                } else {
                    bw.Write(Recipes.Count);
                    for (var i=0;i<Recipes.Count;i++)
                    {
                        if (Recipes[i] == null) {
                            bw.Write((Int32)(-1));
                        } else if (Recipes[i].Static_ObjectID != 0) {
                            bw.Write((Int32)(-2));
                            bw.Write(Recipes[i].Static_ObjectID);
                        } else {
                            var id = Recipes[i].HashID;
                            bw.Write(id);
                            if(!bw.ContainSavedObject(id)) {
                                bw.AddToSaveObject(id);
                                Recipes[i].SerializeBin(bw);
                            } 
                        }
                    }
                }

                    // Toxicity, Taste and the two booleans are written in a fixed order between
                    // the Recipes list and the Realm reference.
                    bw.Write(Toxicity);
                    bw.Write(Taste);
                    bw.Write(RemovedAfterConsume);
                    bw.Write(UseImmediately);

                //Realm
                if (Realm == null) {
                    // Realm uses the same three-way encoding as Rarity: -1 for null, -2 plus a
                    // static ID for a static object, otherwise its HashID and a body written once.
                    bw.Write((Int32)(-1));
                } else if (Realm.Static_ObjectID != 0) {
                    bw.Write((Int32)(-2));
                    bw.Write(Realm.Static_ObjectID);
                } else {
                    var id = Realm.HashID;
                    bw.Write(id);
                    if(!bw.ContainSavedObject(id)) {
                        bw.AddToSaveObject(id);
                        Realm.SerializeBin(bw);
                    } 
                }

                //ConsumeLines
                if (ConsumeLines == null) {
                    bw.Write((Int32)(-1));
                } else {
                    bw.Write(ConsumeLines.Count);
                    for (var i=0;i<ConsumeLines.Count;i++)
                    {
                        if (ConsumeLines[i] == null) {
                            bw.Write((Int32)(-1));
                        } else if (ConsumeLines[i].Static_ObjectID != 0) {
                            bw.Write((Int32)(-2));
                            bw.Write(ConsumeLines[i].Static_ObjectID);
                        } else {
                            var id = ConsumeLines[i].HashID;
                            bw.Write(id);
                            if(!bw.ContainSavedObject(id)) {
                                bw.AddToSaveObject(id);
                                ConsumeLines[i].SerializeBin(bw);
                            } 
                        }
                    }
                }

                //Modifiers
                if (Modifiers == null) {
                    bw.Write((Int32)(-1));
                } else {
                    bw.Write(Modifiers.Count);
                    for (var i=0;i<Modifiers.Count;i++)
                    {
                        if (Modifiers[i] == null) {
                            bw.Write((Int32)(-1));
                        } else if (Modifiers[i].Static_ObjectID != 0) {
                            bw.Write((Int32)(-2));
                            bw.Write(Modifiers[i].Static_ObjectID);
                        } else {
                            var id = Modifiers[i].HashID;
                            bw.Write(id);
                            if(!bw.ContainSavedObject(id)) {
                                bw.AddToSaveObject(id);
                                Modifiers[i].SerializeBin(bw);
                            } 
                        }
                    }
                }

                    // ID and both tag IDs are always written as numbers, whether Name and
                    // Description are null or not. Sustenance closes the record.
                    bw.Write(ID);
                    bw.Write(Name_TagID);
                    bw.Write(Description_TagID);
                    bw.Write(Sustenance);
    }

    /// <summary>
    /// Uses the same wrapper pattern as SerializeToBinFile, but over the bytes from
    /// SerializeBinVersionSafe.
    /// </summary>
    public override void SerializeToBinFileVersionSafe(string fileName) {
        File.WriteAllBytes(fileName,SerializeBinVersionSafe());
    }		
    public override void SerializeToBinFileVersionSafeZip(string fileName) {
        File.WriteAllBytes(fileName,Utils.CompressData(SerializeBinVersionSafe()));
    }	
    /// <summary>
    /// Each call creates and disposes its own writer, as SerializeBin does, so the saved-object
    /// state is never shared between calls.
    /// </summary>
    public override byte[] SerializeBinVersionSafe() {
        using (var writer = new GBufferWriter()) {
            SerializeBinVersionSafe(writer);
            return writer.ToArray();
        }            
    }
    /// <summary>
    /// The version-safe bytes, compressed with Utils.CompressData before they are returned.
    /// </summary>
    public override byte[] SerializeBinVersionSafeZip() {
        using (var writer = new GBufferWriter()) {
            SerializeBinVersionSafe(writer);    
            return Utils.CompressData(writer.ToArray());
        }            
    }
}
}
