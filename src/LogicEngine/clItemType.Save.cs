/*
 * Serialises a clItemType into a FileStringSaver as a flat stream of FSItem records, and loads one
 * back by wrapping a file in a FileStringLoader and passing it to the Load overload that takes a
 * loader. Save opens with an 'O' record and writes a 'P' record for each non-default scalar. For
 * each non-null list it writes an 'O' header, a Count record, one record or nested block per
 * element, and an 'E' record, then closes the object with its own 'E'. The nested Save calls share
 * the same saver and its ObjSet, which holds the hash codes of objects already written in full.
 * Because of that set, an object reached a second time, in any list or in Realm, is written only
 * as a hash reference.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;



namespace LogicEngine
{
    public partial class clItemType : Asset, IPackable, IClonable
       {
      #region ENGINE CODE DO NOT TOUCH

        /// <summary>
        /// objName labels the opening and closing records. objID decides how much type information
        /// the opening record carries. objHash is the value later records use to refer back to this
        /// object, and key is stored as KeyValue.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // With a non-empty objID the opening record also names the class and field IDs. List
            // elements are saved with objID "" and get the short form, while Realm passes its
            // field ID and gets the full form.
            if (objID != "")
            { fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "138232FE1FEE1D1F", FieldID = objID, KeyValue = key, Hash = objHash } ); }
            else
            {   fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash } );     }
            

            // Scalars are written only when they differ from the default. A zero ID, for example,
            // produces no record at all, not a record holding 0.
            if (ID != 0)
            {
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() } ); 
            }

            if (Name_TagID != 0)
            {
                // The value comes from Name_TagID, but the record is labelled "Name". The same
                // applies to Description below.
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() } ); 
            }

            if (Description_TagID != 0)
            {
                fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() } ); 
            }

            // A null list writes nothing. An empty list still writes its header, a Count of 0 and
            // its end record, so the stream keeps null and empty apart.
            if (Groups != null)
            { 
                // The list's hash code is cast to uint before printing, so a negative code such as
                // -1 is written as 4294967295 and never carries a minus sign.
                fs.Write(new FSItem('O') { Name = "Groups", FieldID = "5F6E3820D614ADC3", ListType = "List", FieldType = "Class", ClassID = "5D4232FE6C3EFEBF", Hash = ((uint)Groups.GetHashCode()).ToString() } );
		        // Count comes right after the header and before any element, and it has no FieldID
		        // of its own.
		        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Groups.Count.ToString() } );
                for (int i = 0; i<Groups.Count; i++)
                {
                    // Every index from 0 to Count-1 yields exactly one record or nested block,
                    // named with its index, for example "Groups[2]". This keeps the entries in
                    // step with the Count just written.
                    if(Groups[i] != null)
                {
                    // An element with a non-zero object ID is written as a StaticID reference and
                    // is not expanded. It is never added to ObjSet.
                    if (Groups[i].clItemGroup_ObjectID != 0)
                    {
                      fs.Write(new FSItem('P') { Name = "Groups[" + i + "]", StaticID = Groups[i].clItemGroup_ObjectID.ToString()}  );
                    }
                    else 
                    {
                        // Object identity here is the hash code. The first time an object is met
                        // it is saved in full, and any later meeting writes only its hash. Two
                        // distinct objects that return the same GetHashCode value are therefore
                        // written once and referenced afterwards.
                        if (!fs.ObjSet.Contains(Groups[i].GetHashCode()))
                        {
                            // The hash is added before the nested Save runs. If that object's own
                            // fields lead back to it, the inner visit finds it in ObjSet and
                            // writes a reference instead of recursing again.
                            fs.ObjSet.Add( Groups[i].GetHashCode() );
                            // The element saves itself into the same saver with an empty objID and
                            // key, so its opening record gets the short form from the top of this
                            // method.
                            Groups[i].Save(fs, "Groups[" + i + "]", "", ((uint)Groups[i].GetHashCode()).ToString(), "");
                        }
                        else
                        {
                            // A repeat element becomes a 'P' record carrying only its name and the
                            // uint hash that its full block was written with.
                            fs.Write(new FSItem('P') { Name = "Groups[" + i + "]", Hash = ((uint)Groups[i].GetHashCode()).ToString()} );
                        }
                        
                    }

                    }                    else
                    {
                        // A null element still gets a record whose Value is the text "null", so
                        // the index sequence has no gaps.
                        fs.Write(new FSItem('P') { Name = "Groups["+i+"]", Value = "null" } );
                    }

                }
                // The end record repeats the header's FieldID, pairing it with the 'O' record that
                // opened the list.
                fs.Write(new FSItem('E') { Name = "Groups", FieldID = "5F6E3820D614ADC3" }); 
            }
            // Biomes uses the same layout as Groups. Elements with a non-zero clBiomeType_ObjectID
            // are written as static references.
            if (Biomes != null)
            { 
                fs.Write(new FSItem('O') { Name = "Biomes", FieldID = "5702E14632CE699A", ListType = "List", FieldType = "Class", ClassID = "6E8284C56B024469", Hash = ((uint)Biomes.GetHashCode()).ToString() } );
		        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Biomes.Count.ToString() } );
                for (int i = 0; i<Biomes.Count; i++)
                {
                    if(Biomes[i] != null)
                {
                    if (Biomes[i].clBiomeType_ObjectID != 0)
                    {
                      fs.Write(new FSItem('P') { Name = "Biomes[" + i + "]", StaticID = Biomes[i].clBiomeType_ObjectID.ToString()}  );
                    }
                    else 
                    {
                        if (!fs.ObjSet.Contains(Biomes[i].GetHashCode()))
                        {
                            fs.ObjSet.Add( Biomes[i].GetHashCode() );
                            Biomes[i].Save(fs, "Biomes[" + i + "]", "", ((uint)Biomes[i].GetHashCode()).ToString(), "");
                        }
                        else
                        {
                            fs.Write(new FSItem('P') { Name = "Biomes[" + i + "]", Hash = ((uint)Biomes[i].GetHashCode()).ToString()} );
                        }
                        
                    }

                    }                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Biomes["+i+"]", Value = "null" } );
                    }

                }
                fs.Write(new FSItem('E') { Name = "Biomes", FieldID = "5702E14632CE699A" }); 
            }
            // SpawnSeasons uses the same layout, with Season_ObjectID deciding between a static
            // reference and a full or hash entry.
            if (SpawnSeasons != null)
            { 
                fs.Write(new FSItem('O') { Name = "SpawnSeasons", FieldID = "4731ABC5B801342E", ListType = "List", FieldType = "Class", ClassID = "7731A74E2B019D7F", Hash = ((uint)SpawnSeasons.GetHashCode()).ToString() } );
		        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = SpawnSeasons.Count.ToString() } );
                for (int i = 0; i<SpawnSeasons.Count; i++)
                {
                    if(SpawnSeasons[i] != null)
                {
                    if (SpawnSeasons[i].Season_ObjectID != 0)
                    {
                      fs.Write(new FSItem('P') { Name = "SpawnSeasons[" + i + "]", StaticID = SpawnSeasons[i].Season_ObjectID.ToString()}  );
                    }
                    else 
                    {
                        if (!fs.ObjSet.Contains(SpawnSeasons[i].GetHashCode()))
                        {
                            fs.ObjSet.Add( SpawnSeasons[i].GetHashCode() );
                            SpawnSeasons[i].Save(fs, "SpawnSeasons[" + i + "]", "", ((uint)SpawnSeasons[i].GetHashCode()).ToString(), "");
                        }
                        else
                        {
                            fs.Write(new FSItem('P') { Name = "SpawnSeasons[" + i + "]", Hash = ((uint)SpawnSeasons[i].GetHashCode()).ToString()} );
                        }
                        
                    }

                    }                    else
                    {
                        fs.Write(new FSItem('P') { Name = "SpawnSeasons["+i+"]", Value = "null" } );
                    }

                }
                fs.Write(new FSItem('E') { Name = "SpawnSeasons", FieldID = "4731ABC5B801342E" }); 
            }
            // SpawnQuantity and MaxSpawnQuantity are written as Int records only when non-zero.
            // Neither value is checked against the other here.
            if (SpawnQuantity != 0)
            {
                fs.Write(new FSItem('P') { Name = "SpawnQuantity", FieldType = "Int", FieldID = "277E1BD11C02969F", Value = SpawnQuantity.ToString() } ); 
            }

            if (MaxSpawnQuantity != 0)
            {
                fs.Write(new FSItem('P') { Name = "MaxSpawnQuantity", FieldType = "Int", FieldID = "0E5B28F4E706495F", Value = MaxSpawnQuantity.ToString() } ); 
            }

            // FaceParts uses the list layout, and clFacePart_ObjectID selects static references.
            if (FaceParts != null)
            { 
                fs.Write(new FSItem('O') { Name = "FaceParts", FieldID = "01C341343BBA6C9B", ListType = "List", FieldType = "Class", ClassID = "6A0329A75AA866AE", Hash = ((uint)FaceParts.GetHashCode()).ToString() } );
		        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = FaceParts.Count.ToString() } );
                for (int i = 0; i<FaceParts.Count; i++)
                {
                    if(FaceParts[i] != null)
                {
                    if (FaceParts[i].clFacePart_ObjectID != 0)
                    {
                      fs.Write(new FSItem('P') { Name = "FaceParts[" + i + "]", StaticID = FaceParts[i].clFacePart_ObjectID.ToString()}  );
                    }
                    else 
                    {
                        if (!fs.ObjSet.Contains(FaceParts[i].GetHashCode()))
                        {
                            fs.ObjSet.Add( FaceParts[i].GetHashCode() );
                            FaceParts[i].Save(fs, "FaceParts[" + i + "]", "", ((uint)FaceParts[i].GetHashCode()).ToString(), "");
                        }
                        else
                        {
                            fs.Write(new FSItem('P') { Name = "FaceParts[" + i + "]", Hash = ((uint)FaceParts[i].GetHashCode()).ToString()} );
                        }
                        
                    }

                    }                    else
                    {
                        fs.Write(new FSItem('P') { Name = "FaceParts["+i+"]", Value = "null" } );
                    }

                }
                fs.Write(new FSItem('E') { Name = "FaceParts", FieldID = "01C341343BBA6C9B" }); 
            }
            // FaceChanges uses the list layout, and FaceChange_ObjectID selects static references.
            if (FaceChanges != null)
            { 
                fs.Write(new FSItem('O') { Name = "FaceChanges", FieldID = "1E0FFCF08C02AA4F", ListType = "List", FieldType = "Class", ClassID = "27E9192799018592", Hash = ((uint)FaceChanges.GetHashCode()).ToString() } );
		        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = FaceChanges.Count.ToString() } );
                for (int i = 0; i<FaceChanges.Count; i++)
                {
                    if(FaceChanges[i] != null)
                {
                    if (FaceChanges[i].FaceChange_ObjectID != 0)
                    {
                      fs.Write(new FSItem('P') { Name = "FaceChanges[" + i + "]", StaticID = FaceChanges[i].FaceChange_ObjectID.ToString()}  );
                    }
                    else 
                    {
                        if (!fs.ObjSet.Contains(FaceChanges[i].GetHashCode()))
                        {
                            fs.ObjSet.Add( FaceChanges[i].GetHashCode() );
                            FaceChanges[i].Save(fs, "FaceChanges[" + i + "]", "", ((uint)FaceChanges[i].GetHashCode()).ToString(), "");
                        }
                        else
                        {
                            fs.Write(new FSItem('P') { Name = "FaceChanges[" + i + "]", Hash = ((uint)FaceChanges[i].GetHashCode()).ToString()} );
                        }
                        
                    }

                    }                    else
                    {
                        fs.Write(new FSItem('P') { Name = "FaceChanges["+i+"]", Value = "null" } );
                    }

                }
                fs.Write(new FSItem('E') { Name = "FaceChanges", FieldID = "1E0FFCF08C02AA4F" }); 
            }
            // UseAbilities uses the list layout, and Ability_ObjectID selects static references.
            if (UseAbilities != null)
            { 
                fs.Write(new FSItem('O') { Name = "UseAbilities", FieldID = "77CBE9157C01193D", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529", Hash = ((uint)UseAbilities.GetHashCode()).ToString() } );
		        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = UseAbilities.Count.ToString() } );
                for (int i = 0; i<UseAbilities.Count; i++)
                {
                    if(UseAbilities[i] != null)
                {
                    if (UseAbilities[i].Ability_ObjectID != 0)
                    {
                      fs.Write(new FSItem('P') { Name = "UseAbilities[" + i + "]", StaticID = UseAbilities[i].Ability_ObjectID.ToString()}  );
                    }
                    else 
                    {
                        if (!fs.ObjSet.Contains(UseAbilities[i].GetHashCode()))
                        {
                            fs.ObjSet.Add( UseAbilities[i].GetHashCode() );
                            UseAbilities[i].Save(fs, "UseAbilities[" + i + "]", "", ((uint)UseAbilities[i].GetHashCode()).ToString(), "");
                        }
                        else
                        {
                            fs.Write(new FSItem('P') { Name = "UseAbilities[" + i + "]", Hash = ((uint)UseAbilities[i].GetHashCode()).ToString()} );
                        }
                        
                    }

                    }                    else
                    {
                        fs.Write(new FSItem('P') { Name = "UseAbilities["+i+"]", Value = "null" } );
                    }

                }
                fs.Write(new FSItem('E') { Name = "UseAbilities", FieldID = "77CBE9157C01193D" }); 
            }
            if (ConsumeAbilities != null)
            { 
                // This header carries the same ClassID as UseAbilities, so the two lists are told
                // apart only by their FieldIDs. An ability placed in both lists is written in full
                // once and as a hash reference the second time, because ObjSet is shared across
                // lists.
                fs.Write(new FSItem('O') { Name = "ConsumeAbilities", FieldID = "35CBE9258E011D13", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529", Hash = ((uint)ConsumeAbilities.GetHashCode()).ToString() } );
		        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = ConsumeAbilities.Count.ToString() } );
                for (int i = 0; i<ConsumeAbilities.Count; i++)
                {
                    if(ConsumeAbilities[i] != null)
                {
                    if (ConsumeAbilities[i].Ability_ObjectID != 0)
                    {
                      fs.Write(new FSItem('P') { Name = "ConsumeAbilities[" + i + "]", StaticID = ConsumeAbilities[i].Ability_ObjectID.ToString()}  );
                    }
                    else 
                    {
                        if (!fs.ObjSet.Contains(ConsumeAbilities[i].GetHashCode()))
                        {
                            fs.ObjSet.Add( ConsumeAbilities[i].GetHashCode() );
                            ConsumeAbilities[i].Save(fs, "ConsumeAbilities[" + i + "]", "", ((uint)ConsumeAbilities[i].GetHashCode()).ToString(), "");
                        }
                        else
                        {
                            fs.Write(new FSItem('P') { Name = "ConsumeAbilities[" + i + "]", Hash = ((uint)ConsumeAbilities[i].GetHashCode()).ToString()} );
                        }
                        
                    }

                    }                    else
                    {
                        fs.Write(new FSItem('P') { Name = "ConsumeAbilities["+i+"]", Value = "null" } );
                    }

                }
                fs.Write(new FSItem('E') { Name = "ConsumeAbilities", FieldID = "35CBE9258E011D13" }); 
            }
            // Recipes uses the list layout, and Recipe_ObjectID selects static references.
            if (Recipes != null)
            { 
                fs.Write(new FSItem('O') { Name = "Recipes", FieldID = "17773FDA80018054", ListType = "List", FieldType = "Class", ClassID = "0F773FA01E0179BA", Hash = ((uint)Recipes.GetHashCode()).ToString() } );
		        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Recipes.Count.ToString() } );
                for (int i = 0; i<Recipes.Count; i++)
                {
                    if(Recipes[i] != null)
                {
                    if (Recipes[i].Recipe_ObjectID != 0)
                    {
                      fs.Write(new FSItem('P') { Name = "Recipes[" + i + "]", StaticID = Recipes[i].Recipe_ObjectID.ToString()}  );
                    }
                    else 
                    {
                        if (!fs.ObjSet.Contains(Recipes[i].GetHashCode()))
                        {
                            fs.ObjSet.Add( Recipes[i].GetHashCode() );
                            Recipes[i].Save(fs, "Recipes[" + i + "]", "", ((uint)Recipes[i].GetHashCode()).ToString(), "");
                        }
                        else
                        {
                            fs.Write(new FSItem('P') { Name = "Recipes[" + i + "]", Hash = ((uint)Recipes[i].GetHashCode()).ToString()} );
                        }
                        
                    }

                    }                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Recipes["+i+"]", Value = "null" } );
                    }

                }
                fs.Write(new FSItem('E') { Name = "Recipes", FieldID = "17773FDA80018054" }); 
            }
            // Toxicity and Taste are Int records and are omitted when zero, so negative values are
            // still written.
            if (Toxicity != 0)
            {
                fs.Write(new FSItem('P') { Name = "Toxicity", FieldType = "Int", FieldID = "171EFD58AA015FC3", Value = Toxicity.ToString() } ); 
            }

            if (Taste != 0)
            {
                fs.Write(new FSItem('P') { Name = "Taste", FieldType = "Int", FieldID = "35D6819D6801BCFC", Value = Taste.ToString() } ); 
            }

            // Bool fields appear only when true, and bool.ToString() writes the value as "True".
            if (RemovedAfterConsume != false)
            {
                fs.Write(new FSItem('P') { Name = "RemovedAfterConsume", FieldType = "Bool", FieldID = "361EFD73F60163D2", Value = RemovedAfterConsume.ToString() } ); 
            }

            if (UseImmediately != false)
            {
                fs.Write(new FSItem('P') { Name = "UseImmediately", FieldType = "Bool", FieldID = "4DD695FE2E02A4F6", Value = UseImmediately.ToString() } ); 
            }

            // Realm is a single reference, not a list. A null Realm writes nothing, and otherwise
            // the same three-way choice is made as for list elements.
            if (Realm != null)
            {
                if (Realm.CreatureRealm_ObjectID != 0)
                {
                  // No list header supplies Realm's class and field IDs, so every variant of the
                  // Realm record carries ClassID, FieldType and FieldID itself.
                  fs.Write(new FSItem('P') { Name = "Realm", ClassID = "07CD4B8E0701C3D3", FieldType = "Class", FieldID = "7E31C5B58F01D049", StaticID = Realm.CreatureRealm_ObjectID.ToString()}  );
                }
                else 
                {
                    if (!fs.ObjSet.Contains(Realm.GetHashCode()))
                    {
                        fs.ObjSet.Add( Realm.GetHashCode() );
                        // Realm passes its field ID as objID, so its nested opening record takes
                        // the long form with class and field IDs.
                        Realm.Save(fs, "Realm", "7E31C5B58F01D049", ((uint)Realm.GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        // This hash reference repeats the type IDs, unlike list-element
                        // references, which leave them out.
                        fs.Write(new FSItem('P') { Name = "Realm", Hash = ((uint)Realm.GetHashCode()).ToString(), ClassID = "07CD4B8E0701C3D3", FieldType = "Class", FieldID = "7E31C5B58F01D049"} );
                    }
                    
                }

            }
            // ConsumeLines uses the list layout, and SpeechLine_ObjectID selects static
            // references.
            if (ConsumeLines != null)
            { 
                fs.Write(new FSItem('O') { Name = "ConsumeLines", FieldID = "5F734AB8F6013988", ListType = "List", FieldType = "Class", ClassID = "1E734B5E97014929", Hash = ((uint)ConsumeLines.GetHashCode()).ToString() } );
		        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = ConsumeLines.Count.ToString() } );
                for (int i = 0; i<ConsumeLines.Count; i++)
                {
                    if(ConsumeLines[i] != null)
                {
                    if (ConsumeLines[i].SpeechLine_ObjectID != 0)
                    {
                      fs.Write(new FSItem('P') { Name = "ConsumeLines[" + i + "]", StaticID = ConsumeLines[i].SpeechLine_ObjectID.ToString()}  );
                    }
                    else 
                    {
                        if (!fs.ObjSet.Contains(ConsumeLines[i].GetHashCode()))
                        {
                            fs.ObjSet.Add( ConsumeLines[i].GetHashCode() );
                            ConsumeLines[i].Save(fs, "ConsumeLines[" + i + "]", "", ((uint)ConsumeLines[i].GetHashCode()).ToString(), "");
                        }
                        else
                        {
                            fs.Write(new FSItem('P') { Name = "ConsumeLines[" + i + "]", Hash = ((uint)ConsumeLines[i].GetHashCode()).ToString()} );
                        }
                        
                    }

                    }                    else
                    {
                        fs.Write(new FSItem('P') { Name = "ConsumeLines["+i+"]", Value = "null" } );
                    }

                }
                fs.Write(new FSItem('E') { Name = "ConsumeLines", FieldID = "5F734AB8F6013988" }); 
            }
            // Modifiers uses the list layout, and EncounterModifier_ObjectID selects static
            // references.
            if (Modifiers != null)
            { 
                fs.Write(new FSItem('O') { Name = "Modifiers", FieldID = "2E7CE157AC01C642", ListType = "List", FieldType = "Class", ClassID = "558513BEAB0764E0", Hash = ((uint)Modifiers.GetHashCode()).ToString() } );
		        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Modifiers.Count.ToString() } );
                for (int i = 0; i<Modifiers.Count; i++)
                {
                    if(Modifiers[i] != null)
                {
                    if (Modifiers[i].EncounterModifier_ObjectID != 0)
                    {
                      fs.Write(new FSItem('P') { Name = "Modifiers[" + i + "]", StaticID = Modifiers[i].EncounterModifier_ObjectID.ToString()}  );
                    }
                    else 
                    {
                        if (!fs.ObjSet.Contains(Modifiers[i].GetHashCode()))
                        {
                            fs.ObjSet.Add( Modifiers[i].GetHashCode() );
                            Modifiers[i].Save(fs, "Modifiers[" + i + "]", "", ((uint)Modifiers[i].GetHashCode()).ToString(), "");
                        }
                        else
                        {
                            fs.Write(new FSItem('P') { Name = "Modifiers[" + i + "]", Hash = ((uint)Modifiers[i].GetHashCode()).ToString()} );
                        }
                        
                    }

                    }                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Modifiers["+i+"]", Value = "null" } );
                    }

                }
                fs.Write(new FSItem('E') { Name = "Modifiers", FieldID = "2E7CE157AC01C642" }); 
            }

            // The object's closing record reuses objName and objID. For list elements objID is "",
            // so their end records carry an empty FieldID.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID } );
        }

        /// <summary>
        /// If the file does not exist, the method returns without error and leaves the object
        /// unchanged. The optional progress calculator is passed to the loader as given, including
        /// null.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
             

                // The whole file is read into a byte array before parsing starts. The using block
                // disposes the loader once Load finishes or throws.
                using (var fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(fs);
                }

            }
        }



        /// <summary>
        /// This variant does the same existence check but hands the path itself to the loader
        /// instead of bytes read here. It parses through the same Load overload.
        /// </summary>
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {

                using (var fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }

            }
        }
        #endregion

    }

}
