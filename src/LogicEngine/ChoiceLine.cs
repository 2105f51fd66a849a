/*
 * ChoiceLine is a story line that holds a list of player choices and a list of markers. Play turns
 * the choice texts into a quoted list, and MakeChoice passes the picked choice's next line to the
 * ChoiceMade callback and queues driving-force commands. Most of the class carries the same five
 * fields (Markers, ID, Name_TagID, Description_TagID, Choices) through parallel formats: a pack
 * list of dictionaries, a plain binary layout, a VersionSafe binary layout with keyed, skippable
 * field records, an FSItem item stream, mod text applied onto an existing line, and an XML-style
 * text form. The binary, item-stream and XML writers refer to static objects by ID and write any
 * other marker or choice in full once, with later occurrences given only a hash. Their readers
 * keep a table of objects already built, so those hashes resolve to one shared instance. The plain
 * binary reader depends on the writer's exact field order.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
   public class ChoiceLine : BaseStoryLine, IChoiceLine, IPackable, IClonable
   {
      /// <summary>
      /// Static hook called with each instance built by the parameterless constructor, including
      /// the objects made by UnPack, DeserializeObject, DeserializeObjectVersionSafe and the static
      /// Deserialize; the copy constructor does not call it, so clones are not reported.
      /// </summary>
      public static Action<ChoiceLine> OnObjectCreated;

      /// <summary>
      /// Index of this line's dictionary in the pack list of the run named by Pack_ID; Pack returns
      /// it inside the reference string on repeat visits, and UnPack copies it back from the
      /// "Pack_Num" entry.
      /// </summary>
      public int Pack_Num;
      /// <summary>
      /// Run ID of the last Pack call that stored this object; when it equals the current run's ID,
      /// Pack returns a reference instead of adding a second dictionary.
      /// </summary>
      public long Pack_ID;
      /// <summary>
      /// Static object ID returned by Static_ObjectID, with zero meaning an ordinary line. In this
      /// class it is set only by Deserialize, when isStatic is true and the input has a
      /// StaticObjectID, and the copy constructor does not carry it over.
      /// </summary>
      public long ChoiceLine_ObjectID;

      /// <summary>
      /// Builds a comma-separated list of quoted choice texts by looking each choice's
      /// Description_TagID up in TagValues.Values, skipping any choice whose tag has no entry.
      /// Example: two choices whose tags map to Yes and No give "Yes","No", with a comma after the
      /// last item as well; a line with no matching choices gives an empty string.
      /// </summary>
      override public String Play()
      {
         String result = "";

         foreach (StoryChoice c in Choices) {
            if (TagValues.Values.ContainsKey(c.Description_TagID)) {
               result += "\"" + TagValues.Values[c.Description_TagID] + "\",";
            }
         }

         return result;
      }

      /// <summary>
      /// Choices offered by this line, in the order Play lists them. DeserializeBin, the
      /// VersionSafe readers and the copy constructor replace this list with a new one, or set it
      /// to null when the source list was null, so a reference held elsewhere can go stale.
      /// </summary>
      public List<StoryChoice> Choices = new List<StoryChoice>();

      //-----------------------------------------------------------
      public ChoiceLine()
      {
         // Runs after field initialisers, so subscribers receive a line whose fields are not yet
         // filled (only the initial empty Choices list); the deserialising factories fill the
         // fields after this call returns.
         if (OnObjectCreated != null)
            OnObjectCreated(this);
      }

      /// <summary>
      /// MakeChoice invokes this with the line itself and the chosen choice's NextLine, so it must
      /// be assigned before any choice is made.
      /// </summary>
      public Action<IChoiceLine, BaseStoryLine> ChoiceMade { get; set; }

      /// <summary>
      /// Applies a pick in a fixed order: ChoiceMade runs first with the choice's NextLine. Only
      /// when the choice has a DrivingForce are the party's influence commands for it, at
      /// CONST.DRIVING_FORCE_MOOD, then queued on SM.GameLogic. An exception thrown by the
      /// ChoiceMade handler stops the driving-force step.
      /// </summary>
      public void MakeChoice(StoryChoice choice)
      {
         ChoiceMade(this, choice.NextLine);

         if (choice.DrivingForce != null) {
            SM.GameLogic.AddCommands(SM.Game.PlayerParty.DrivingForceInfluence(choice.DrivingForce, CONST.DRIVING_FORCE_MOOD));
         }
      }

      /// <summary>
      /// A line counts as empty when it has no choices; markers, name and description do not affect
      /// the result.
      /// </summary>
      public override bool IsEmpty()
      {
         return Choices.Count == 0;
      }

      public override string EditorObjectName { get; set; }

      /// <summary>
      /// Returns ChoiceLine_ObjectID; Pack tests it against zero and the StaticObjects registry to
      /// decide whether to emit only a reference instead of the line's contents.
      /// </summary>
      public override long Static_ObjectID
      {
         get { return ChoiceLine_ObjectID; }
      }

      /// <summary>
      /// Always asks the base class for a shallow list: goInDeep is passed on as false whatever the
      /// caller requested, whereas GetAbilityFieldList forwards the caller's value.
      /// </summary>
      public override void GetFieldList(List<object> list, bool goInDeep = false)
      {
         base.GetFieldList(list, false);
      }

      public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
      {
         base.GetAbilityFieldList(list, goInDeep);
      }

      /// <summary>
      /// Copy all fields from source object to current
      /// </summary>
      public void CopyFrom(ChoiceLine obj)
      {
         // Takes over the source's lists by reference, so afterwards both objects share the same
         // Markers and Choices lists and an element added to one appears in the other. The ID is
         // copied unchanged, while Name_TagID and Description_TagID are not touched. A null source
         // leaves this object as it was.
         if (obj == null) return;
         Markers = obj.Markers;
         ID = obj.ID;
         Choices = obj.Choices;
      }
      /// <summary>
      /// Copy all fields from source object to current
      /// </summary>
      public ChoiceLine(ChoiceLine obj)
      {
         // Builds the copy returned by Clone, CloneObject and CloneParent; a null source leaves
         // every field at its default. The Markers list is a new list that holds the source's own
         // marker instances, and null entries keep their positions; a null source list stays null.
         if (obj == null) return;
         if (obj.Markers != null)
         {
            Markers = new List<StoryMarker>();
            for (int i = 0; i < obj.Markers.Count; i++)
            {
               if (obj.Markers[i] != null)
               {
                  if (ClassCreator.StaticObjects.ContainsKey(obj.Markers[i].Static_ObjectID))
                  {
                     Markers.Add((StoryMarker)obj.Markers[i]);
                  }
                  else
                  {
                     Markers.Add((StoryMarker)obj.Markers[i]);
                  }
               }
               else
               {
                  Markers.Add(null);
               }
            }
         }
         else
         {
            Markers = null;
         }
         // The copy gets a fresh ID from Uin.NewUIN instead of the source's ID;
         // ChoiceLine_ObjectID, the Pack fields, EditorObjectName and the ChoiceMade callback are
         // not copied.
         ID = Uin.NewUIN;
         Name_TagID = obj.Name_TagID;
         Description_TagID = obj.Description_TagID;
         if (obj.Choices != null)
         {
            Choices = new List<StoryChoice>();
            for (int i = 0; i < obj.Choices.Count; i++)
            {
               if (obj.Choices[i] != null)
               {
                  // Choices registered as static objects are shared by reference with the source;
                  // every other choice is copied through StoryChoice's copy constructor. Null
                  // choices stay null at the same index.
                  if (ClassCreator.StaticObjects.ContainsKey(obj.Choices[i].Static_ObjectID))
                  {
                     Choices.Add((StoryChoice)obj.Choices[i]);
                  }
                  else
                  {
                     Choices.Add(new StoryChoice(obj.Choices[i]));
                  }
               }
               else
               {
                  Choices.Add(null);
               }
            }
         }
         else
         {
            Choices = null;
         }
      }
      //destructor
      ~ChoiceLine()
      {
      }
      /// <summary>
      /// Empties Choices in place, keeping the same list object, so a line sharing it through
      /// CopyFrom sees it emptied too; then the base class clears its own state.
      /// </summary>
      public override void Clear()
      {
         if (Choices != null)
         {
            Choices.Clear();
         }
         base.Clear();
      }
      /// <summary>
      /// Clone this object and returns new ChoiceLine
      /// </summary>
      public ChoiceLine Clone() { return new ChoiceLine(this); }
      /// <summary>
      /// Clone this object and returns new object
      /// </summary>
      public object CloneObject() { return new ChoiceLine(this); }
      /// <summary>
      /// Clone this object and returns new BaseStoryLine
      /// </summary>
      public BaseStoryLine CloneParent() { return new ChoiceLine(this); }
      ///<summary>
      ///Pack object to List<Dictionary<string,object>>
      /// </summary>
      public override List<Dictionary<string,object>> PackObject()
      {
        // Starts a pack run with a new list and DateTime.Now.Ticks as the run ID that Pack stamps
        // into each object it stores, so objects stamped in an earlier run are packed again. This
        // line's dictionary is added first, which is the entry UnPackObject reads as the root; a
        // registered static line adds nothing and the list comes back empty.
        List<Dictionary<string,object>> packList = new List<Dictionary<string,object>>();
        long packID = DateTime.Now.Ticks;
        Pack(packList, packID);
        return packList;
      }
      /// <summary>
      /// Add object to packList. Returns reference to it
      /// </summary>
      public override object Pack(List<Dictionary<string,object>> packList, long packID)
      {
        // The runtime type name starts every reference string this method returns.
        String t = GetType().Name;
        // A registered static object is not stored at all; the caller gets ChoiceLine# followed by
        // the static ID, and UnPack resolves such IDs through ClassCreator.StaticObjects.
        if ((Static_ObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
        {
          return t + "#" + Static_ObjectID;
        }
        // Already stored during this run: the same reference is returned (for example ChoiceLine#0
        // for the root), so shared or cyclic references add no second dictionary and do not
        // recurse forever.
        if (Pack_ID == packID)
        {
          return t + "#" + Pack_Num;
        }
        Dictionary<string,object> pack = new Dictionary<string, object>();
        // The run ID and index are stamped before any list is packed, so a marker or choice that
        // leads back to this line receives the reference instead of packing it again.
        int num = packList.AddItem(pack);
        Pack_ID = packID; Pack_Num = num;
        // Stored so UnPack can restore Pack_Num on the rebuilt line.
        pack["Pack_Num"] = num;
        if (Markers != null)
        {
            List<Object> l_Markers = new List<Object>();
            // Each marker packs itself into the same list under the same run ID, and whatever it
            // returns is kept in list order.
            foreach (StoryMarker val in Markers)
            {
               l_Markers.Add((object)val.Pack(packList, packID));
            }
            pack["Markers"] = l_Markers;
        }
        pack["ID"] = ID.ToString();
        // Name and Description are written only when those base-class values are non-null, and
        // what is stored is the tag ID as text, which UnPack converts back with Convert.ToInt64.
        if (Name != null)
        {
            pack["Name"] = Name_TagID.ToString();
        }
        if (Description != null)
        {
            pack["Description"] = Description_TagID.ToString();
        }
        if (Choices != null)
        {
            List<Object> l_Choices = new List<Object>();
            foreach (StoryChoice val in Choices)
            {
               l_Choices.Add((object)val.Pack(packList, packID));
            }
            pack["Choices"] = l_Choices;
        }
        // The reference is type name, '#', index; for example, ChoiceLine#5 points at the sixth
        // dictionary.
        return t + "#" + num;
      }
      /// <summary>
      /// Unpack object from packed List<Object>. Get first object in list
      /// </summary>
      public static ChoiceLine UnPackObject(List<Dictionary<string,object>> packList)
      {
        // Returns null for a null or empty list or a null first entry; otherwise entry 0 is
        // rebuilt as the root, with a fresh table of rebuilt objects shared by the whole call.
        if ((packList != null) && (packList.Count > 0) && (packList[0] != null))
        {
          Dictionary<int,object> objList = new Dictionary<int,object>();
          return (ChoiceLine)UnPack(packList, 0, objList);
        }
        return null;
      }
      /// <summary>
      /// Unpack and return link to object. packList - is List of dictionaries, obj - instance of unpacking object
      /// </summary>
      public static System.Object UnPack(List<Dictionary<string,object>> packList, long id, Dictionary<int,object> objList)
      {
        // An id with any of its upper 32 bits set is a static object ID, looked up in
        // ClassCreator.StaticObjects and giving null if absent; any other id is an index into
        // packList. Example: id 3 returns the object already rebuilt for index 3, or builds it
        // from packList[3]; an index at or past packList.Count gives null.
        if ((id >> 32) != 0)
        {
          if (ClassCreator.StaticObjects.ContainsKey(id)) { return ClassCreator.StaticObjects[id]; }
        }
        else
        {
          int num = (int)id;
          object val;
          if (objList.TryGetValue(num, out val))
          {
            return val;
          }
          if (num < packList.Count)
          {
            Dictionary<string,object> pack = packList[num];
            ChoiceLine ch_Line = new ChoiceLine();
            // The new line is entered under its index before any field is read, so markers or
            // choices that point back at this index resolve to this same instance instead of
            // recursing.
            objList[num] = ch_Line;
            // Every key is optional, and a missing key leaves the constructor's default; for
            // example, an absent Choices key keeps the initial empty list.
            if (pack.TryGetValue("Pack_Num", out val)) { ch_Line.Pack_Num = Convert.ToInt32(val); }
            if (pack.TryGetValue("Markers", out val))
            {
               List<Object> l_Markers = (List<Object>)val;
               ch_Line.Markers = new List<StoryMarker>(l_Markers.Count);
               foreach (Object el1_Markers in l_Markers)
               {
                  // Elements go through ClassCreator.UnPack with the same packList and objList, so
                  // an element referenced from several places comes back as one instance.
                  ch_Line.Markers.Add((StoryMarker)ClassCreator.UnPack(el1_Markers, packList, objList));
               }
            }
            if (pack.TryGetValue("ID", out val)) { ch_Line.ID = Convert.ToInt64(val); }
            if (pack.TryGetValue("Name", out val)) { ch_Line.Name_TagID = Convert.ToInt64(val); }
            if (pack.TryGetValue("Description", out val)) { ch_Line.Description_TagID = Convert.ToInt64(val); }
            if (pack.TryGetValue("Choices", out val))
            {
               List<Object> l_Choices = (List<Object>)val;
               ch_Line.Choices = new List<StoryChoice>(l_Choices.Count);
               foreach (Object el1_Choices in l_Choices)
               {
                  ch_Line.Choices.Add((StoryChoice)ClassCreator.UnPack(el1_Choices, packList, objList));
               }
            }
            return ch_Line;
         }
      }
      return null;
      }
      ///<summary>
      ///Serialize ChoiceLineined fields to BIN file format
      /// </summary>
      public override void SerializeToBinFile(String fileName)
      {
        // Writes the plain binary bytes from SerializeBin(); DeserializeFromBinFile reads them
        // back.
        File.WriteAllBytes(fileName, SerializeBin());
      }
      ///<summary>
      /// Serialize all fields to packed BIN file format
      /// </summary>
      public override void SerializeToBinFileZip(String fileName)
      {
        // The same bytes as SerializeToBinFile, compressed with Utils.CompressData;
        // DeserializeFromBinFileZip decompresses them before reading.
        File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
      }
      /// <summary>
      /// Serialize claas fields to binary file. Return byte[] array
      /// </summary>
      public override byte[] SerializeBin()
      {
        // A new writer per call means its table of saved hashes covers only this line's object
        // graph.
        using (GBufferWriter bw = new GBufferWriter())
        {
         SerializeBin(bw);
         return bw.ToArray();
      }
      }
      ///<summary>
      /// Serialize all fields to BIN format. Return compressed byte[] array
      /// </summary>
      public override byte[] SerializeBinZip()
      {
        // The buffer is compressed only after every field is written; DeserializeBinZip expects
        // this compressed form.
        using (GBufferWriter bw = new GBufferWriter())
        {
         SerializeBin(bw);
         return Utils.CompressData(bw.ToArray());
      }
      }
      ///<summary>
      /// Serialize all fields to BIN format into the writer
      /// </summary>
      public override void SerializeBin(GBufferWriter bw)
      {
         // Layout: the type name, the Markers list, ID, Name_TagID, Description_TagID, then the
         // Choices list. DeserializeBin reads these in exactly this order after the name, so a
         // change here must be matched there.
         bw.Write("ChoiceLine");
         // List encoding: -1 for a null list, otherwise the count and then one entry per element.
         // An element is written as -1 when null, as -2 plus its 64-bit static ID when static, or
         // as its HashID followed by its full data the first time that HashID is seen by this
         // writer. Example: one marker listed twice writes count 2, hash, data, hash.
         if (Markers == null)
         {
            bw.Write(-1);
         }
         else
         {
            bw.Write(Markers.Count);
            for (int i = 0; i < Markers.Count; i++)
            {
               if (Markers[i] == null)
               {
                  bw.Write(-1);
               }
               else
               {
                  if (Markers[i].Static_ObjectID != 0)
                  {
                     bw.Write(-2);
                     bw.Write(Markers[i].Static_ObjectID);
                  }
                  else
                  {
                     Int32 wHashCode = Markers[i].HashID;
                     bw.Write(wHashCode);
                     // The hash is recorded before the element writes itself, so an element that
                     // leads back to the same object writes only the hash.
                     if (!bw.ContainSavedObject(wHashCode))
                     {
                        bw.AddToSaveObject(wHashCode);
                        Markers[i].SerializeBin(bw);
                     }
                  }
               }
            }
         }
         bw.Write(ID);
         bw.Write(Name_TagID);
         bw.Write(Description_TagID);
         // Choices use the same list encoding as Markers.
         if (Choices == null)
         {
            bw.Write(-1);
         }
         else
         {
            bw.Write(Choices.Count);
            for (int i = 0; i < Choices.Count; i++)
            {
               if (Choices[i] == null)
               {
                  bw.Write(-1);
               }
               else
               {
                  if (Choices[i].Static_ObjectID != 0)
                  {
                     bw.Write(-2);
                     bw.Write(Choices[i].Static_ObjectID);
                  }
                  else
                  {
                     Int32 wHashCode = Choices[i].HashID;
                     bw.Write(wHashCode);
                     if (!bw.ContainSavedObject(wHashCode))
                     {
                        bw.AddToSaveObject(wHashCode);
                        Choices[i].SerializeBin(bw);
                     }
                  }
               }
            }
         }
      }
      ///<summary>
      ///Serialize ChoiceLineined fields to BIN file format
      /// </summary>
      public override void SerializeToBinFileVersionSafe(String fileName)
      {
        // Writes the VersionSafe bytes; DeserializeFromBinFileVersionSafe reads them.
        File.WriteAllBytes(fileName, SerializeBinVersionSafe());
      }
      ///<summary>
      /// Serialize all fields to packed BIN file format
      /// </summary>
      public override void SerializeToBinFileVersionSafeZip(String fileName)
      {
        // Compressed form of SerializeToBinFileVersionSafe; DeserializeFromBinFileVersionSafeZip
        // decompresses it.
        File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
      }
      ///<summary>
      /// Serialize all fields to BIN format
      /// </summary>
      public override byte[] SerializeBinVersionSafe()
      {
        using (GBufferWriter bw = new GBufferWriter())
        {
         SerializeBinVersionSafe(bw);
         return bw.ToArray();
      }
      }
      ///<summary>
      /// Serialize all fields to packzip BIN file format. Return byte[] array
      /// </summary>
      public override byte[] SerializeBinVersionSafeZip()
      {
        using (GBufferWriter bw = new GBufferWriter())
        {
         SerializeBinVersionSafe(bw);
         return Utils.CompressData(bw.ToArray());
      }
      }

      /// <summary>
      /// VersionSafe layout: the type name, the field count, then one record per field. Each record
      /// holds two key strings from Utils.GetHash, an int with the absolute position where the
      /// record ends, and the field data. A reader with no handler for a record jumps to that end
      /// position, so unknown records are skipped instead of breaking the rest of the read.
      /// </summary>
      public override void SerializeBinVersionSafe(GBufferWriter bw)
      {
         //ID класса
         bw.Write("ChoiceLine");
         //Количество полей
         const int c_FieldCount = 5;
         // Must equal the number of case branches below, because DeserializeBinVersionSafe reads
         // exactly this many records.
         bw.Write(c_FieldCount);
         for (int n_Field = 0; n_Field < c_FieldCount; n_Field++)
         {
            switch (n_Field)
            {
               case 0:
                  {
                     //Записываем HashID и HashName поля
                     bw.Write(Utils.GetHash(2245054295118694655L, 655611949744305671L)); //Markers
                      // Each record carries two keys, the first built from numbers and the second
                      // from the field's name and type text; the static constructor registers each
                      // field reader under both, so either key finds it.
                      bw.Write(Utils.GetHash("Markers", "List<StoryMarker>"));
                     //Временная заглушка для размера данных
                     int pStart = bw.Position; bw.Write(pStart);
                     //-------------Code---------------
                     if (Markers == null)
                     {
                        bw.Write(-1);
                     }
                     else
                     {
                        bw.Write(Markers.Count);
                        for (int i = 0; i < Markers.Count; i++)
                        {
                           if (Markers[i] == null)
                           {
                              bw.Write(-1);
                           }
                           else
                           {
                              if (Markers[i].Static_ObjectID != 0)
                              {
                                 bw.Write(-2);
                                 bw.Write(Markers[i].Static_ObjectID);
                              }
                              else
                              {
                                 Int32 wHashCode = Markers[i].HashID;
                                 bw.Write(wHashCode);
                                 if (!bw.ContainSavedObject(wHashCode))
                                 {
                                    bw.AddToSaveObject(wHashCode);
                                    // Nested markers are also written in the VersionSafe form, not
                                    // the plain binary one.
                                    Markers[i].SerializeBinVersionSafe(bw);
                                 }
                              }
                           }
                        }
                     }
                     //-------------Code---------------
                     int pEnd = bw.Position;
                     // Back-patching: the placeholder written at pStart is overwritten with pEnd,
                     // then the writer returns to pEnd. Example: a placeholder at position 100
                     // with data ending at 140 turns the int at 100 into 140, and a reader that
                     // skips this record sets its position to 140.
                     bw.Position = pStart; bw.Write(pEnd); bw.Position = pEnd;
                  }
                  break;
               case 1:
                  {
                     //Записываем HashID и HashName поля
                     bw.Write(Utils.GetHash(3854986338613201393L, 8L)); //ID
                      bw.Write(Utils.GetHash("ID", "long"));
                     //Временная заглушка для размера данных
                     int pStart = bw.Position; bw.Write(pStart);
                     //-------------Code---------------
                     bw.Write(ID);
                     //-------------Code---------------
                     int pEnd = bw.Position;
                     bw.Position = pStart; bw.Write(pEnd); bw.Position = pEnd;
                  }
                  break;
               case 2:
                  {
                     //Записываем HashID и HashName поля
                     bw.Write(Utils.GetHash(8034326776488789977L, 8L)); //Name
                      bw.Write(Utils.GetHash("Name", "long"));
                     //Временная заглушка для размера данных
                     int pStart = bw.Position; bw.Write(pStart);
                     //-------------Code---------------
                     bw.Write(Name_TagID);
                     //-------------Code---------------
                     int pEnd = bw.Position;
                     bw.Position = pStart; bw.Write(pEnd); bw.Position = pEnd;
                  }
                  break;
               case 3:
                  {
                     //Записываем HashID и HashName поля
                     bw.Write(Utils.GetHash(1699941084605888104L, 8L)); //Description
                      bw.Write(Utils.GetHash("Description", "long"));
                     //Временная заглушка для размера данных
                     int pStart = bw.Position; bw.Write(pStart);
                     //-------------Code---------------
                     bw.Write(Description_TagID);
                     //-------------Code---------------
                     int pEnd = bw.Position;
                     bw.Position = pStart; bw.Write(pEnd); bw.Position = pEnd;
                  }
                  break;
               case 4:
                  {
                     //Записываем HashID и HashName поля
                     bw.Write(Utils.GetHash(4258601976096597901L, 4330557749697115089L)); //Choices
                      bw.Write(Utils.GetHash("Choices", "List<StoryChoice>"));
                     //Временная заглушка для размера данных
                     int pStart = bw.Position; bw.Write(pStart);
                     //-------------Code---------------
                     if (Choices == null)
                     {
                        bw.Write(-1);
                     }
                     else
                     {
                        bw.Write(Choices.Count);
                        for (int i = 0; i < Choices.Count; i++)
                        {
                           if (Choices[i] == null)
                           {
                              bw.Write(-1);
                           }
                           else
                           {
                              if (Choices[i].Static_ObjectID != 0)
                              {
                                 bw.Write(-2);
                                 bw.Write(Choices[i].Static_ObjectID);
                              }
                              else
                              {
                                 Int32 wHashCode = Choices[i].HashID;
                                 bw.Write(wHashCode);
                                 if (!bw.ContainSavedObject(wHashCode))
                                 {
                                    bw.AddToSaveObject(wHashCode);
                                    Choices[i].SerializeBinVersionSafe(bw);
                                 }
                              }
                           }
                        }
                     }
                     //-------------Code---------------
                     int pEnd = bw.Position;
                     bw.Position = pStart; bw.Write(pEnd); bw.Position = pEnd;
                  }
                  break;
            }
         }
      }
      /// <summary>
      /// Desirialize object from BIN file
      /// </summary>
      public override void DeserializeFromBinFile(String fileName)
      {
        // A missing file is ignored and leaves this object unchanged; otherwise the bytes go to
        // DeserializeBin(byte[]), which skips the leading type name.
        if (File.Exists(fileName))
        {
          DeserializeBin(File.ReadAllBytes(fileName));
        }
      }
      /// <summary>
      /// Desirialize object from packed BIN file ChoiceLined in zip format
      /// </summary>
      public override void DeserializeFromBinFileZip(String fileName)
      {
        // Same as DeserializeFromBinFile after decompressing the file contents with
        // Utils.DecompressData.
        if (File.Exists(fileName))
        {
          DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
      }
      ///<summary>
      /// Deserialize all fields from packed data byte[] array
      /// </summary>
      public override void DeserializeBin(byte[] data)
      {
        using (GBufferReader br = new GBufferReader(data, 0))
        {
         // Reads and drops the type name SerializeBin wrote first, so DeserializeBin(br) starts at
         // the Markers count.
         br.ReadString();
         DeserializeBin(br);
       }
      }
      ///<summary>
      /// Deserialize all fields from packed data byte[] array ChoiceLined in zip format
      /// </summary>
      public override void DeserializeBinZip(byte[] data)
      {
        using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
        {
         // Same skip of the type name, on the decompressed bytes.
         br.ReadString();
         DeserializeBin(br);
       }
      }
      ///<summary>
      /// Deserialize class fields from binary file
      /// </summary>
      public override void DeserializeBin(GBufferReader br)
      {
         // Reads fields in SerializeBin's order starting at the Markers count, so the reader must
         // already be past the type name. Each list is rebuilt as a new list, or set to null for a
         // count of -1, replacing whatever this object held.
         Int32 aCode; Int64 aLong; int aInt;
         aInt /*bw.Write(Markers.Count)*/ = br.ReadInt32();
         if (aInt == -1)
         {
            Markers = null;
         }
         else
         {
            Markers = new List<StoryMarker>();
            for (int iMarkers = 0; iMarkers < aInt; iMarkers++)
            {
               aCode = /*bw.Write(-2)*/ br.ReadInt32();
               if (aCode == -1)
               {
                  Markers.Add(null);
               }
               else
               {
                  // A -2 entry is followed by a static ID; an ID that is zero or not registered in
                  // ClassCreator.StaticObjects becomes a null element instead of an error.
                  if (aCode == -2)
                  {
                     aLong = br.ReadInt64(); // bw.Write(Markers[iMarkers].Static_ObjectID);
                     if ((aLong != 0) && ClassCreator.StaticObjects.ContainsKey(aLong))
                     {
                        Markers.Add((StoryMarker)ClassCreator.StaticObjects[aLong]);
                     }
                     else
                     {
                        Markers.Add(null);
                     }
                  }
                  else
                  {
                     // Any other code is an element hash. A hash already read by this reader
                     // reuses that instance; otherwise a type name string follows,
                     // ClassCreator.Create builds the object, and it is registered before its
                     // fields are read so that references back to it resolve to the same instance.
                     if (br.ContainReadObject(aCode))
                     {
                        Markers.Add((StoryMarker)br.GetReadObject(aCode));
                     }
                     else
                     {
                        StoryMarker lStoryMarker = (ClassCreator.Create(br.ReadString()) as StoryMarker);
                        if (lStoryMarker != null)
                        {
                           br.AddToReadObject(aCode, lStoryMarker);
                           lStoryMarker.DeserializeBin(br);
                        }
                        Markers.Add(lStoryMarker);
                     }
                  }
               }
            }
         }
         // The three long fields follow the Markers list in writer order.
         ID /*bw.Write(ID)*/ = br.ReadInt64();
         Name_TagID /*bw.Write(Name)*/ = br.ReadInt64();
         Description_TagID /*bw.Write(Description)*/ = br.ReadInt64();
         aInt /*bw.Write(Choices.Count)*/ = br.ReadInt32();
         // Choices use the same encoding as Markers, and a count of -1 sets the list to null.
         if (aInt == -1)
         {
            Choices = null;
         }
         else
         {
            Choices = new List<StoryChoice>();
            for (int iChoices = 0; iChoices < aInt; iChoices++)
            {
               aCode = /*bw.Write(-2)*/ br.ReadInt32();
               if (aCode == -1)
               {
                  Choices.Add(null);
               }
               else
               {
                  if (aCode == -2)
                  {
                     aLong = br.ReadInt64(); // bw.Write(Choices[iChoices].Static_ObjectID);
                     if ((aLong != 0) && ClassCreator.StaticObjects.ContainsKey(aLong))
                     {
                        Choices.Add((StoryChoice)ClassCreator.StaticObjects[aLong]);
                     }
                     else
                     {
                        Choices.Add(null);
                     }
                  }
                  else
                  {
                     if (br.ContainReadObject(aCode))
                     {
                        Choices.Add((StoryChoice)br.GetReadObject(aCode));
                     }
                     else
                     {
                        StoryChoice lStoryChoice = (ClassCreator.Create(br.ReadString()) as StoryChoice);
                        if (lStoryChoice != null)
                        {
                           br.AddToReadObject(aCode, lStoryChoice);
                           lStoryChoice.DeserializeBin(br);
                        }
                        Choices.Add(lStoryChoice);
                     }
                  }
               }
            }
         }
      }
      /// <summary>
      /// Deserialize object from byte[] array
      /// </summary>
      public static ChoiceLine DeserializeObject(byte[] data)
      {
        // Reads from position 0 straight into the field layout: DeserializeObject(GBufferReader)
        // skips no type name, so the data must begin at the Markers count.
        using (GBufferReader br = new GBufferReader(data, 0))
        {
         return DeserializeObject(br);
       }
      }
      /// <summary>
      /// Deserialize object from GBufferReader
      /// </summary>
      public static ChoiceLine DeserializeObject(GBufferReader br)
      {
        // Creates the line through the parameterless constructor, which fires OnObjectCreated,
        // then fills it from the reader's current position.
        ChoiceLine res = new ChoiceLine();
        res.DeserializeBin(br);
        return res;
      }

      /// <summary>
      /// Deserialize class fields from binary file
      /// </summary>
      public override bool DeserializeBinVersionSafe(GBufferReader br)
      {
         // Reads the field count, then that many records. Any exception is logged to Error and
         // makes the result false, and fields read before the failure are kept. No type name is
         // read here, so the reader must be positioned at the count.
         bool fRes = true;
         try
         {
            int n = /*bw.Write(c_FieldCount)*/ br.ReadInt32();
            for (int i = 0; i < n; i++)
            {
               DeserializeFieldVersionSafe(br);
            }
      }
      catch (Exception exc)
      {
         fRes = false;
         Error.AddError(exc.Message, "");
      }
         return fRes;
      }

      /// <summary>
      /// Signature of a per-field reader: reads one field's data from the reader into the given
      /// line.
      /// </summary>
      delegate void DReadChoiceLineField(GBufferReader br, ChoiceLine obj);
      /// <summary>
      /// Shared by all instances and filled once by the static constructor;
      /// DeserializeFieldVersionSafe looks each record's keys up here.
      /// </summary>
      static Dictionary<String, DReadChoiceLineField> ReadField = new Dictionary<String, DReadChoiceLineField>(); //Список методов чтения полей класса
      /// <summary>
      /// Registers one reader per field under both keys the writer emits, the numeric-based key and
      /// the name-and-type key, so a record is found if either key matches. The list readers use
      /// the same -1, -2 and hash encoding as DeserializeBin, but load new elements with
      /// DeserializeBinVersionSafe.
      /// </summary>
      static ChoiceLine()
      {
         ReadField[Utils.GetHash("Markers","List<StoryMarker>")] = ReadField[Utils.GetHash(2245054295118694655L, 655611949744305671L)] = (GBufferReader br, ChoiceLine obj) =>
         {
            int aCode = 0;
            int aInt = br.ReadInt32();
            if (aInt == -1)
            {
               obj.Markers = null;
            }
            else
            {
               obj.Markers = new List<StoryMarker>();
               for (int i = 0; i < aInt; i++)
               {
                  aCode = br.ReadInt32();
                  if (aCode == -1)
                  {
                     obj.Markers.Add(null);
                  }
                  else
                  {
                     if (aCode == -2)
                     {
                        long aLong = br.ReadInt64();
                        if ((aLong != 0) && ClassCreator.StaticObjects.ContainsKey(aLong))
                        {
                           obj.Markers.Add((StoryMarker)ClassCreator.StaticObjects[aLong]);
                        }
                        else
                        {
                           obj.Markers.Add(null);
                        }
                     }
                     else
                     {
                        if (br.ContainReadObject(aCode))
                        {
                           obj.Markers.Add((StoryMarker)br.GetReadObject(aCode));
                        }
                        else
                        {
                           var lStoryMarker = (ClassCreator.Create(br.ReadString()) as StoryMarker);
                           if (lStoryMarker != null)
                           {
                              br.AddToReadObject(aCode, lStoryMarker);
                              // Registered before its fields are read, so references back to this
                              // marker resolve to the same instance.
                              lStoryMarker.DeserializeBinVersionSafe(br);
                           }
                           obj.Markers.Add(lStoryMarker);
                        }
                     }
                  }
               }
            }
         };
         ReadField[Utils.GetHash("ID","long")] = ReadField[Utils.GetHash(3854986338613201393L, 8L)] = (GBufferReader br, ChoiceLine obj) =>
         {
                           obj.ID = br.ReadInt64();
         };
         ReadField[Utils.GetHash("Name","long")] = ReadField[Utils.GetHash(8034326776488789977L, 8L)] = (GBufferReader br, ChoiceLine obj) =>
         {
                           obj.Name_TagID = br.ReadInt64();
         };
         ReadField[Utils.GetHash("Description","long")] = ReadField[Utils.GetHash(1699941084605888104L, 8L)] = (GBufferReader br, ChoiceLine obj) =>
         {
                           obj.Description_TagID = br.ReadInt64();
         };
         ReadField[Utils.GetHash("Choices","List<StoryChoice>")] = ReadField[Utils.GetHash(4258601976096597901L, 4330557749697115089L)] = (GBufferReader br, ChoiceLine obj) =>
         {
                     
            int aInt = br.ReadInt32();
            int aCode = 0;
            if (aInt == -1)
            {
               obj.Choices = null;
            }
            else
            {
               obj.Choices = new List<StoryChoice>();
               for (int i = 0; i < aInt; i++)
               {
                  aCode = br.ReadInt32();
                  if (aCode == -1)
                  {
                     obj.Choices.Add(null);
                  }
                  else
                  {
                     if (aCode == -2)
                     {
                        long aLong = br.ReadInt64();
                        if ((aLong != 0) && ClassCreator.StaticObjects.ContainsKey(aLong))
                        {
                           obj.Choices.Add((StoryChoice)ClassCreator.StaticObjects[aLong]);
                        }
                        else
                        {
                           obj.Choices.Add(null);
                        }
                     }
                     else
                     {
                        if (br.ContainReadObject(aCode))
                        {
                           obj.Choices.Add((StoryChoice)br.GetReadObject(aCode));
                        }
                        else
                        {
                           var lStoryChoice = (ClassCreator.Create(br.ReadString()) as StoryChoice);
                           if (lStoryChoice != null)
                           {
                              br.AddToReadObject(aCode, lStoryChoice);
                              lStoryChoice.DeserializeBinVersionSafe(br);
                           }
                           obj.Choices.Add(lStoryChoice);
                        }
                     }
                  }
               }
            }
         };
      }
      ///<summary>
      /// Deserialize single field
      /// </summary>
      private void DeserializeFieldVersionSafe(GBufferReader br)
      {
         // Reads the record header in writer order: the first key, the second key, then the end
         // position. The first key is tried, then the second; each miss is logged to Error, and
         // when neither matches, the reader jumps to the end position. Example: a record whose
         // first key is unknown but whose name-and-type key matches is still loaded, but leaves
         // one error entry.
         string t_name=br.ReadString();
         string name=br.ReadString();
         int l_count = br.ReadInt32();
         if (ReadField.ContainsKey(t_name))
         {
            ReadField[t_name](br, this);
            return;
         }
         Error.AddError("DeserializeBinVersionSafe: HashID ChoiceLine." + name + " not found. Try load by hashName...", "");
         if (ReadField.ContainsKey(name))
         {
            ReadField[name](br, this);
            return;
         }
         Error.AddError("DeserializeBinVersionSafe: HashName ChoiceLine." + name + " not found. Goto next field.", "");
         br.Position = l_count;
      }

      /// <summary>
      /// Desirialize object from binary file
      /// </summary>
      public override void DeserializeFromBinFileVersionSafeZip(String fileName)
      {
        // A missing file is ignored; otherwise the contents are decompressed and read in the
        // VersionSafe form.
        if (File.Exists(fileName))
        {
          DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
      }
      /// <summary>
      /// Desirialize object from binary file
      /// </summary>
      public override void DeserializeFromBinFileVersionSafe(String fileName)
      {
        // Passes the raw bytes to DeserializeBinVersionSafe(byte[]), which starts at position 0
        // and skips no type name.
        if (File.Exists(fileName))
        {
          DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }
      }
      ///<summary>
      /// Deserialize all fields from packed data byte[] array
      /// </summary>
      public override void DeserializeBinVersionSafe(byte[] data)
      {
        // The reader starts at position 0, so the first value read is taken as the field count.
        using (GBufferReader br = new GBufferReader(data, 0))
        {
         DeserializeBinVersionSafe(br);
       }
      }
      ///<summary>
      /// Deserialize all fields from packed data byte[] array ChoiceLined in zip format
      /// </summary>
      public override void DeserializeBinVersionSafeZip(byte[] data)
      {
        // Decompresses first, then reads from position 0 as DeserializeBinVersionSafe(byte[])
        // does.
        using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
        {
         DeserializeBinVersionSafe(br);
       }
      }
      /// <summary>
      /// Deserialize object from byte[] array
      /// </summary>
      public static ChoiceLine DeserializeObjectVersionSafe(byte[] data)
      {
        // Reads from position 0 into a new line through
        // DeserializeObjectVersionSafe(GBufferReader).
        using (GBufferReader br = new GBufferReader(data, 0))
        {
         return DeserializeObjectVersionSafe(br);
       }
      }
      /// <summary>
      /// Deserialize object from GBufferReader
      /// </summary>
      public static ChoiceLine DeserializeObjectVersionSafe(GBufferReader br)
      {
        // Any read failure is logged and swallowed inside DeserializeBinVersionSafe, so a partly
        // filled line can be returned.
        ChoiceLine res = new ChoiceLine();
        res.DeserializeBinVersionSafe(br);
        return res;
      }

      /// <summary>
      /// Calculate size of data for save, and filling ProgressCalc ObjSet to prevent writing the same objects multiple times
      /// </summary>
      public override void CalcMaxSize(ProgressCalc pc)
      {
         // Counts the items Save will write. It adds one for this object's opening item and two
         // per non-null list (its opening item and Count item). It adds one per static, repeated
         // or null element, the nested count for an element's first occurrence, one per list end
         // item, one per nonzero long field, and one for the closing item. Example: Markers null,
         // ID 7, Name and Description 0, three static choices: 1+1+2+3+1+1 = 9.
         pc.MaxValue ++;
         if (Markers != null)
         {
            pc.IncMax(1);
            pc.IncMax(1);
            for (int i = 0; i < Markers.Count; i++)
            {
               if (Markers[i] != null)
               {
                  if (Markers[i].StoryMarker_ObjectID != 0) pc.IncMax(1);
                  else if (!pc.ObjSet.Contains(Markers[i].GetHashCode()))
                  {
                     // A hash added here is counted in full only once, matching the check Save
                     // makes against its own ObjSet, so shared elements are not counted twice.
                     pc.ObjSet.Add(Markers[i].GetHashCode());
                     Markers[i].CalcMaxSize(pc);
                  }
                  else { pc.IncMax(1); }
               }
               else {pc.IncMax(1); }
            }
            pc.IncMax(1);
         }
         if (ID != 0) pc.IncMax(1);
         if (Name_TagID != 0) pc.IncMax(1);
         if (Description_TagID != 0) pc.IncMax(1);
         if (Choices != null)
         {
            pc.IncMax(1);
            pc.IncMax(1);
            for (int i = 0; i < Choices.Count; i++)
            {
               if (Choices[i] != null)
               {
                  // The static test uses StoryChoice_ObjectID, the same property Save tests, so
                  // the count matches what Save writes.
                  if (Choices[i].StoryChoice_ObjectID != 0) pc.IncMax(1);
                  else if (!pc.ObjSet.Contains(Choices[i].GetHashCode()))
                  {
                     pc.ObjSet.Add(Choices[i].GetHashCode());
                     Choices[i].CalcMaxSize(pc);
                  }
                  else { pc.IncMax(1); }
               }
               else {pc.IncMax(1); }
            }
            pc.IncMax(1);
         }
         pc.MaxValue ++;
      }
      /// <summary>
      /// Save single ChoiceLine to binary file. PC - progress output
      /// </summary>
      public override void Save(String fileName, ProgressCalc prg = null)
      {
         // The maximum is computed before writing so progress can be reported against it; without
         // a ProgressCalc nothing is counted. The whole item stream is built in memory and written
         // to the file in one call.
         if (prg != null)
         {
            CalcMaxSize(prg);
         }
         Byte[] data = null;
         using (FileStringSaver fs = new FileStringSaver(prg))
         {
            //сохраняется только этот класс. не интересно, что он говорит, что он наследник
            Save(fs, "ChoiceLine", "181934461C02C106", ((uint)GetHashCode()).ToString());
            data = fs.ToArray();
         }
         File.WriteAllBytes(fileName, data);
      }
      /// <summary>
      /// Save single ChoiceLine to string file. PC - progress output
      /// </summary>
      public override void SaveStr(String fileName, ProgressCalc prg = null)
      {
         // Same as Save, except FileStringSaver is given the file name and writes the text item
         // form itself.
         if (prg != null)
         {
            CalcMaxSize(prg);
         }
         using (FileStringSaver fs = new FileStringSaver(fileName, prg))
         {
            //сохраняется только этот класс. не интересно, что он говорит, что он наследник
            Save(fs, "ChoiceLine", "181934461C02C106", ((uint)GetHashCode()).ToString());
         }
      }
      /// <summary>
      /// Save single ChoiceLine. objName - ChoiceLineect name, objID - ChoiceLineect Field ID in parent class, objHash - ChoiceLineect hash ID
      /// </summary>
      public override void Save(FileStringSaver fs, String objName, String objID, String objHash, String key = "")
      {
        // The opening item also carries the field type, class ID and field ID when objID is
        // non-empty; nested list elements pass an empty objID and get only name, key and hash.
        // Every call ends with an end item carrying objName and objID.
        if (objID != "") { fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "181934461C02C106", FieldID = objID, KeyValue = key, Hash = objHash }); }
        else { fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash }); }
        // List block: an opening item with the list's field and class IDs, a Count item, one item
        // or nested object per element, then an end item with the field ID. An element with a
        // nonzero StoryMarker_ObjectID is written by static ID; a first-seen element is saved in
        // full and added to fs.ObjSet; a repeat carries only its hash; a null carries the value
        // null.
        if (Markers != null)
        {
            fs.Write(new FSItem('O') { Name = "Markers", FieldID = "1F2808FC9203C8FF", ListType = "List", FieldType = "Class", ClassID = "091933983F02B607", Hash = ((uint)(Markers).GetHashCode()).ToString() });
            fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Markers.Count.ToString() });
            for (int i = 0; i < Markers.Count; i++)
            {
               if (Markers[i] != null)
               {
                  if (Markers[i].StoryMarker_ObjectID != 0)
                  {
                     fs.Write(new FSItem('P') { Name = "Markers[" + i + "]", StaticID = Markers[i].StoryMarker_ObjectID.ToString() });
                  }
                  else if (!fs.ObjSet.Contains(Markers[i].GetHashCode()))
                  {
                     fs.ObjSet.Add(Markers[i].GetHashCode());
                     // The hash is entered in fs.ObjSet before the nested save, so a reference
                     // back to this marker from inside it writes only the hash.
                     Markers[i].Save(fs, "Markers[" + i + "]", "", ((uint)(Markers[i]).GetHashCode()).ToString());
                  }
                  else { fs.Write(new FSItem('P') { Name = "Markers[" + i + "]", Hash = ((uint)(Markers[i]).GetHashCode()).ToString() }); }
               }
               else { fs.Write(new FSItem('P') { Name = "Markers[" + i + "]", Value = "null" }); }
            }
            fs.Write(new FSItem('E') { Name = "Markers", FieldID = "1F2808FC9203C8FF" });
        }
        // Long fields equal to zero are not written at all; on Load the missing item leaves the
        // field at its previous value.
        if (ID != 0) {fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() }); }
        if (Name_TagID != 0) {fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() }); }
        if (Description_TagID != 0) {fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() }); }
        if (Choices != null)
        {
            // Choices use the same block layout as Markers, with their own field and class IDs.
            fs.Write(new FSItem('O') { Name = "Choices", FieldID = "3B1997EF2903A78D", ListType = "List", FieldType = "Class", ClassID = "3C193B543E02F3D1", Hash = ((uint)(Choices).GetHashCode()).ToString() });
            fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Choices.Count.ToString() });
            for (int i = 0; i < Choices.Count; i++)
            {
               if (Choices[i] != null)
               {
                  if (Choices[i].StoryChoice_ObjectID != 0)
                  {
                     fs.Write(new FSItem('P') { Name = "Choices[" + i + "]", StaticID = Choices[i].StoryChoice_ObjectID.ToString() });
                  }
                  else if (!fs.ObjSet.Contains(Choices[i].GetHashCode()))
                  {
                     fs.ObjSet.Add(Choices[i].GetHashCode());
                     Choices[i].Save(fs, "Choices[" + i + "]", "", ((uint)(Choices[i]).GetHashCode()).ToString());
                  }
                  else { fs.Write(new FSItem('P') { Name = "Choices[" + i + "]", Hash = ((uint)(Choices[i]).GetHashCode()).ToString() }); }
               }
               else { fs.Write(new FSItem('P') { Name = "Choices[" + i + "]", Value = "null" }); }
            }
            fs.Write(new FSItem('E') { Name = "Choices", FieldID = "3B1997EF2903A78D" });
        }
        fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
      }
      /// <summary>
      /// Load single ChoiceLine from binary file. PC - progress output
      /// </summary>
      public override void Load(String fileName, ProgressCalc prg = null)
      {
         // A missing file is ignored; otherwise its bytes are read as an item stream and passed to
         // Load(FileStringLoader).
         if (File.Exists(fileName))
         {
            using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
            {
               Load(fs);
            }
         }
      }
      /// <summary>
      /// Load single ChoiceLine from string file. PC - progress output
      /// </summary>
      public override void LoadStr(String fileName, ProgressCalc prg = null)
      {
         // Same as Load, but FileStringLoader reads the text item form from the file name.
         if (File.Exists(fileName))
         {
            using (FileStringLoader fs = new FileStringLoader(fileName, prg))
            {
               Load(fs);
            }
         }
      }
      /// <summary>
      /// Load single ChoiceLine. objName - ChoiceLineect name, SR - input stream
      /// </summary>
      public override void Load(FileStringLoader sr)
      {
         // Reads items until the stream ends or an item with Mode 69 arrives, which returns. Items
         // are matched by FieldID, so field order does not matter, and unmatched items are passed
         // over one at a time. Fields with no item keep their current values.
         while (!sr.EndFile)
         {
            FSItem t_item = sr.Read();
            if (t_item.Mode == 69) return;
            else if (t_item.FieldID == "1F2808FC9203C8FF")
            { //Список объектов Markers:List<StoryMarker>
               // Only a header with the expected list type, field type and class ID is read
               // element by element; any other header goes straight to the skip loop below.
               FSItem t_item2 = t_item; if ((t_item.ListType == "List") && (t_item.FieldType == "Class") && (t_item.ClassID == "091933983F02B607"))
               {
                  t_item2 = sr.Read();
                  Int32 N;
                  // A Count value that does not parse leaves N at 0 and gives an empty list; the
                  // list is presized with N null slots so each element can be stored by index.
                  Int32.TryParse(t_item2.Value, out N);
                  Markers = new List<StoryMarker>(new StoryMarker[N]);
                  for (int i = 0; i < N; i++)
                  {
                     // Reaching the list's end item early stops the loop, and the remaining slots
                     // stay null.
                     t_item2 = sr.Read(); if (t_item2.Mode == 69 && t_item2.FieldID == "1F2808FC9203C8FF") { break; }
                     Int64 t_code = 0;
                     UInt32 t_ID = 0;
                     StoryMarker t_class = null;
                     // Element resolution order: a registered static ID, then an object this
                     // loader already built under the element's hash, then, unless the item's Mode
                     // is 80, a new marker loaded from the following items. Otherwise the slot
                     // stays null.
                     if (!string.IsNullOrEmpty(t_item2.StaticID) && t_item2.StaticID != "0") { Int64.TryParse(t_item2.StaticID, out t_code); }
                     if ((t_code != 0) && ClassCreator.StaticObjects.ContainsKey(t_code))
                     {
                        t_class = (StoryMarker)ClassCreator.StaticObjects[t_code];
                     }
                     else
                     {
                        if (!string.IsNullOrEmpty(t_item2.Hash) && t_item2.Hash != "0") { UInt32.TryParse(t_item2.Hash, out t_ID); }
                        if ((t_ID != 0) && sr.Exists(t_ID)) { t_class = (StoryMarker)sr.Objects[t_ID]; }
                        else if (t_item2.Mode != 80)
                        {
                           t_class = new StoryMarker();
                           // The new marker is registered under its hash before it loads, so later
                           // items with that hash, including ones nested inside it, resolve to
                           // this instance.
                           if (t_ID != 0) { sr.Objects[t_ID] = t_class; }
                           t_class.Load(sr);
                        }
                     }
                     Markers[i] = t_class;
                  }
               }
               // Unless the last item read was this list's end item, items are read and dropped
               // until it appears or the stream ends, keeping the stream aligned for the next
               // field.
               if ((t_item2.Mode != 69) || (t_item2.Mode == 69 && t_item2.FieldID != "1F2808FC9203C8FF"))
               { do { t_item2 = sr.Read(); if (t_item2.Mode == 69 && (t_item2.FieldID == "1F2808FC9203C8FF")) break; } while (!sr.EndFile); }
            }
            else if (t_item.FieldID == "357FA9A67F0609F1")
            { //Свойство ID:long
               // A Long item sets ID through AsLong; an item of any other type makes the loader
               // read ahead to an end item with this field ID.
               FSItem t_item2 = t_item; if ((t_item.FieldType == "Long"))
               {
                  if (!(t_item2.Mode == 69 && t_item2.FieldID == "357FA9A67F0609F1")) { ID = t_item2.AsLong(); }
               }
               else
               {
                  if (t_item2.Mode != 69 || (t_item2.Mode == 69 && t_item2.FieldID != "357FA9A67F0609F1"))
                  { do { t_item2 = sr.Read(); if (t_item2.Mode == 69 && (t_item2.FieldID == "357FA9A67F0609F1")) break; } while (!sr.EndFile); }
               }
            }
            else if (t_item.FieldID == "6F7FA9A2B20607D9")
            { //Свойство Name:long
               // Name and Description follow the ID pattern and store the tag IDs.
               FSItem t_item2 = t_item; if ((t_item.FieldType == "Long"))
               {
                  if (!(t_item2.Mode == 69 && t_item2.FieldID == "6F7FA9A2B20607D9")) { Name_TagID = t_item2.AsLong(); }
               }
               else
               {
                  if (t_item2.Mode != 69 || (t_item2.Mode == 69 && t_item2.FieldID != "6F7FA9A2B20607D9"))
                  { do { t_item2 = sr.Read(); if (t_item2.Mode == 69 && (t_item2.FieldID == "6F7FA9A2B20607D9")) break; } while (!sr.EndFile); }
               }
            }
            else if (t_item.FieldID == "17976768E706B668")
            { //Свойство Description:long
               FSItem t_item2 = t_item; if ((t_item.FieldType == "Long"))
               {
                  if (!(t_item2.Mode == 69 && t_item2.FieldID == "17976768E706B668")) { Description_TagID = t_item2.AsLong(); }
               }
               else
               {
                  if (t_item2.Mode != 69 || (t_item2.Mode == 69 && t_item2.FieldID != "17976768E706B668"))
                  { do { t_item2 = sr.Read(); if (t_item2.Mode == 69 && (t_item2.FieldID == "17976768E706B668")) break; } while (!sr.EndFile); }
               }
            }
            else if (t_item.FieldID == "3B1997EF2903A78D")
            { //Список объектов Choices:List<StoryChoice>
               // Choices follow the same steps as Markers, with their own IDs and StoryChoice
               // elements.
               FSItem t_item2 = t_item; if ((t_item.ListType == "List") && (t_item.FieldType == "Class") && (t_item.ClassID == "3C193B543E02F3D1"))
               {
                  t_item2 = sr.Read();
                  Int32 N;
                  Int32.TryParse(t_item2.Value, out N);
                  Choices = new List<StoryChoice>(new StoryChoice[N]);
                  for (int i = 0; i < N; i++)
                  {
                     t_item2 = sr.Read(); if (t_item2.Mode == 69 && t_item2.FieldID == "3B1997EF2903A78D") { break; }
                     Int64 t_code = 0;
                     UInt32 t_ID = 0;
                     StoryChoice t_class = null;
                     if (!string.IsNullOrEmpty(t_item2.StaticID) && t_item2.StaticID != "0") { Int64.TryParse(t_item2.StaticID, out t_code); }
                     if ((t_code != 0) && ClassCreator.StaticObjects.ContainsKey(t_code))
                     {
                        t_class = (StoryChoice)ClassCreator.StaticObjects[t_code];
                     }
                     else
                     {
                        if (!string.IsNullOrEmpty(t_item2.Hash) && t_item2.Hash != "0") { UInt32.TryParse(t_item2.Hash, out t_ID); }
                        if ((t_ID != 0) && sr.Exists(t_ID)) { t_class = (StoryChoice)sr.Objects[t_ID]; }
                        else if (t_item2.Mode != 80)
                        {
                           t_class = new StoryChoice();
                           if (t_ID != 0) { sr.Objects[t_ID] = t_class; }
                           t_class.Load(sr);
                        }
                     }
                     Choices[i] = t_class;
                  }
               }
               if ((t_item2.Mode != 69) || (t_item2.Mode == 69 && t_item2.FieldID != "3B1997EF2903A78D"))
               { do { t_item2 = sr.Read(); if (t_item2.Mode == 69 && (t_item2.FieldID == "3B1997EF2903A78D")) break; } while (!sr.EndFile); }
            }
         }
      }
      /// <summary>
      /// Load single ChoiceLine from mod file
      /// </summary>
      public override void LoadMod(string data)
      {
         // Parses the mod text, takes the ChoiceLine object under the root and applies it only
         // when it has fields; the root is freed in every case, including when LoadMod throws.
         using (GStringReader bw = new GStringReader(data))
         {
         if (bw.RootObject != null)
         {
            ReadItem ri = bw.RootObject.ReadObject("ChoiceLine");
            try
            {
            if ((ri != null) && (ri.Fields != null) && (ri.Fields.Count > 0))
            {
                  LoadMod(ri);
            }
            }
            catch (Exception exc)
            {
               throw exc;
            }
            finally
            {
               bw.RootObject.Free();
            }
         }
         }
      }
      /// <summary>
      /// Load single ChoiceLine from mod file
      /// </summary>
      public override void LoadMod(ReadItem sr)
      {
         // Applies mod data onto this existing line. In each list, only entries with a nonzero
         // StaticObjectID take part: an element with the same Static_ObjectID is updated in place,
         // otherwise a new element is built from the entry and appended. Entries without a static
         // ID are ignored.
         if (sr == null) return;
         ReadItem readItem = null;
         readItem = sr.ReadObject("Markers");
         if (readItem != null)
         {
            foreach (KeyValuePair<string, ReadItem> pair in readItem.Fields)
            {
               Int64 vStaticID = 0; if (pair.Value.Exists("StaticObjectID")) { vStaticID = pair.Value.ReadInt64("StaticObjectID"); }
               if (vStaticID != 0)
               {
                  StoryMarker record = null;
                  foreach (StoryMarker rd in Markers)
                  {
                     if (rd.Static_ObjectID == vStaticID) { record = rd; break; }
                  }
                  if (record != null) { record.LoadMod(pair.Value); }
                  else if (sr.Exists("Markers"))
                  {
                     record = new StoryMarker();
                     record.LoadMod(pair.Value);
                     Markers.Add(record);
                     // The new element takes its ID from the entry and is entered in both
                     // ClassCreator.StaticObjects and AllStaticObjects, so later lookups by that
                     // static ID find it.
                     if (pair.Value.Exists("StaticObjectID"))
                     {
                        record.StoryMarker_ObjectID = pair.Value.ReadInt64("StaticObjectID");
                        ClassCreator.StaticObjects[record.StoryMarker_ObjectID] = record;
                        ClassCreator.AllStaticObjects[record.StoryMarker_ObjectID] = record;
                     }
                  }
               }
            }
         }
         // Scalar fields change only when the mod entry contains them, so a mod can override just
         // the name or the description.
         if (sr.Exists("ID")) { ID = sr.ReadInt64("ID"); }
         if (sr.Exists("Name")) { Name_TagID = sr.ReadInt64("Name"); }
         if (sr.Exists("Description")) { Description_TagID = sr.ReadInt64("Description"); }
         readItem = sr.ReadObject("Choices");
         if (readItem != null)
         {
            foreach (KeyValuePair<string, ReadItem> pair in readItem.Fields)
            {
               Int64 vStaticID = 0; if (pair.Value.Exists("StaticObjectID")) { vStaticID = pair.Value.ReadInt64("StaticObjectID"); }
               if (vStaticID != 0)
               {
                  StoryChoice record = null;
                  foreach (StoryChoice rd in Choices)
                  {
                     if (rd.Static_ObjectID == vStaticID) { record = rd; break; }
                  }
                  if (record != null) { record.LoadMod(pair.Value); }
                  else if (sr.Exists("Choices"))
                  {
                     record = new StoryChoice();
                     record.LoadMod(pair.Value);
                     Choices.Add(record);
                     if (pair.Value.Exists("StaticObjectID"))
                     {
                        record.StoryChoice_ObjectID = pair.Value.ReadInt64("StaticObjectID");
                        ClassCreator.StaticObjects[record.StoryChoice_ObjectID] = record;
                        ClassCreator.AllStaticObjects[record.StoryChoice_ObjectID] = record;
                     }
                  }
               }
            }
         }
      }
      /// <summary>
      /// Initialize single ChoiceLine from mod file (intensive memory usage, but better search speed)
      /// </summary>
      public override void InitMod(string data)
      {
         // Same parsing and cleanup as LoadMod(string), but applies InitMod.
         using (GStringReader bw = new GStringReader(data))
         {
         if (bw.RootObject != null)
         {
            ReadItem ri = bw.RootObject.ReadObject("ChoiceLine");
            try
            {
            if ((ri != null) && (ri.Fields != null) && (ri.Fields.Count > 0))
            {
                  InitMod(ri);
            }
            }
            catch (Exception exc)
            {
               throw exc;
            }
            finally
            {
               bw.RootObject.Free();
            }
         }
         }
      }
      /// <summary>
      /// Initialize single ChoiceLine from mod file (intensive memory usage, but better search speed)
      /// </summary>
      public override void InitMod(ReadItem sr)
      {
         // Unlike LoadMod, this only updates existing list elements matched by static ID. It never
         // adds elements and leaves ID, Name_TagID and Description_TagID unchanged.
         if (sr == null) return;
         ReadItem readItem = null;
         readItem = sr.ReadObject("Markers");
         if (readItem != null)
         {
            foreach (KeyValuePair<string, ReadItem> pair in readItem.Fields)
            {
               Int64 vStaticID = 0; if (pair.Value.Exists("StaticObjectID")) { vStaticID = pair.Value.ReadInt64("StaticObjectID"); }
               if (vStaticID != 0)
               {
                  StoryMarker record = null;
                  foreach (StoryMarker rd in Markers)
                  {
                     if (rd.Static_ObjectID == vStaticID) { record = rd; break; }
                  }
                  if (record != null) { record.InitMod(pair.Value); }
               }
            }
         }
         readItem = sr.ReadObject("Choices");
         if (readItem != null)
         {
            foreach (KeyValuePair<string, ReadItem> pair in readItem.Fields)
            {
               Int64 vStaticID = 0; if (pair.Value.Exists("StaticObjectID")) { vStaticID = pair.Value.ReadInt64("StaticObjectID"); }
               if (vStaticID != 0)
               {
                  StoryChoice record = null;
                  foreach (StoryChoice rd in Choices)
                  {
                     if (rd.Static_ObjectID == vStaticID) { record = rd; break; }
                  }
                  if (record != null) { record.InitMod(pair.Value); }
               }
            }
         }
      }
      /// <summary>
      /// Serialize single ChoiceLine to string, XML style
      /// </summary>
      public override String Serialize(string tag_name)
      {
         // An empty tag name falls back to ChoiceLine; the text is returned after the whole object
         // has been written.
         if (tag_name == "") { tag_name = "ChoiceLine"; }
         using (GStringWriter bw = new GStringWriter())
         {
         Serialize(bw, tag_name);
         return bw.ToString();
         }
      }
      /// <summary>
      /// Writes an object under tag_name with a fixed ClassID that the static Deserialize checks
      /// before reading. ID, Name and Description are always written, even when zero, unlike Save.
      /// </summary>
      public override void Serialize(GStringWriter sw, string tag_name)
      {
         if (tag_name == "") { tag_name = "ChoiceLine"; }
         if (sw == null) sw = new GStringWriter();
         sw.WriteObject(tag_name);
         sw.WriteField("ClassID", 1736476607050334470L);
         // List entries: Count, then per element either an ObjectID field for a static element, or
         // a Hash field plus, on its first occurrence in sw.ObjSet, the nested object named like
         // Markers[0]. Null elements write nothing, and Deserialize leaves their slot null.
         if (Markers != null)
         {
            sw.WriteObject("Markers");
            sw.WriteField("Count", Markers.Count);
            for (int i = 0; i < Markers.Count; i++)
            {
               if (Markers[i] != null)
               {
                  if (Markers[i].StoryMarker_ObjectID != 0)
                  {
                     sw.WriteField("Markers[" + i + "].ObjectID", Markers[i].StoryMarker_ObjectID);
                  }
                  else
                  {
                     sw.WriteField("Markers[" + i + "].Hash", Markers[i].GetHashCode());
                     if (!sw.ObjSet.Contains(Markers[i].GetHashCode()))
                     {
                        Markers[i].Serialize(sw, "Markers[" + i + "]");
                        sw.ObjSet.Add(Markers[i].GetHashCode());
                     }
                  }
               }
            }
            sw.WriteEndObject("Markers");
         }
         sw.WriteField("ID", ID);
         sw.WriteField("Name", Name_TagID);
         sw.WriteField("Description", Description_TagID);
         // Choices are written with the same entry scheme as Markers.
         if (Choices != null)
         {
            sw.WriteObject("Choices");
            sw.WriteField("Count", Choices.Count);
            for (int i = 0; i < Choices.Count; i++)
            {
               if (Choices[i] != null)
               {
                  if (Choices[i].StoryChoice_ObjectID != 0)
                  {
                     sw.WriteField("Choices[" + i + "].ObjectID", Choices[i].StoryChoice_ObjectID);
                  }
                  else
                  {
                     sw.WriteField("Choices[" + i + "].Hash", Choices[i].GetHashCode());
                     if (!sw.ObjSet.Contains(Choices[i].GetHashCode()))
                     {
                        Choices[i].Serialize(sw, "Choices[" + i + "]");
                        sw.ObjSet.Add(Choices[i].GetHashCode());
                     }
                  }
               }
            }
            sw.WriteEndObject("Choices");
         }
         sw.WriteEndObject(tag_name);
      }
      /// <summary>
      /// Serialize object from GStringReader to this object ChoiceLine from string, XML style
      /// </summary>
      public static ChoiceLine Deserialize(string data, string tag_name, bool isStatic = false)
      {
         // Returns null when the text has no root or the tag object is missing or empty. A ClassID
         // mismatch returns a new, unfilled ChoiceLine rather than null. With isStatic set, static
         // IDs found in the text are registered as objects are read.
         if (tag_name == "") { tag_name = "ChoiceLine"; }
         using (GStringReader bw = new GStringReader(data))
         {
         if (bw.RootObject != null)
         {
            ReadItem ri = bw.RootObject.ReadObject(tag_name);
            try
            {
                  if ((ri != null) && (ri.Fields != null) && (ri.Fields.Count > 0))
                  {
                     ChoiceLine o = new ChoiceLine();
                     if (ri.ReadInt64("ClassID") == 1736476607050334470L)
                     {
                        o.Deserialize(ri, isStatic);
                     }
                     return o;
                  }
            }
            catch (Exception exc)
            {
               throw exc;
            }
            finally
            {
               bw.RootObject.Free();
            }
         }
         }
         return null;
      }

      
      /// <summary>
      /// Deserialize single ChoiceLine from serialized string, XML style, and deserialize it
      /// </summary>
      public override void Deserialize(ReadItem sr, bool isStatic = false)
      {
         // Both lists are reset to new empty lists first, so a null ReadItem or a missing list
         // entry leaves empty lists instead of the previous contents.
         Markers = new List<StoryMarker>();
         Choices = new List<StoryChoice>();
         if (sr != null)
         {
            Int32 aID = 0;
            Int64 fValue = 0;
            ReadItem list = null;
            // The ID is registered in AllStaticObjects only when isStatic is true and it is
            // nonzero; an ID already registered keeps its existing object, though this line still
            // takes the ID.
            if (sr.Exists("StaticObjectID") && isStatic) //Статическое поле, сохраняем ID и добавляем в список статических объектов
            {
               ChoiceLine_ObjectID = sr.ReadInt64("StaticObjectID");
               if ((ChoiceLine_ObjectID != 0) && !ClassCreator.AllStaticObjects.ContainsKey(ChoiceLine_ObjectID))
               { ClassCreator.AllStaticObjects[ChoiceLine_ObjectID] = this; }
            }
            list = sr.ReadObject("Markers"); //Список объектов Markers:List<StoryMarker>
            if (list != null)
            {
               // The list is presized to Count null slots; elements that are absent, or that name
               // an unregistered static ID, stay null.
               Int32 N = list.ReadInt32("Count");
               Markers = new List<StoryMarker>(new StoryMarker[N]);
               for (int i = 0; i < N; i++)
               {
                  if (list.Exists("Markers[" + i + "].ObjectID"))
                  {
                     fValue = list.ReadInt64("Markers[" + i + "].ObjectID");
                     if ((fValue != 0) && ClassCreator.StaticObjects.ContainsKey(fValue)){ Markers[i] = (StoryMarker)ClassCreator.StaticObjects[fValue]; }
                  }
                  else if (list.Exists("Markers[" + i + "]") ||list.Exists("Markers[" + i + "].Hash"))
                  {
                     // A hash already known to the reader reuses that object; otherwise a new
                     // marker is read from the nested entry and only then registered under its
                     // hash, and only when the hash is nonzero.
                     aID = list.ReadInt32("Markers[" + i + "].Hash");
                     if((aID != 0) && list.StringReader.Exists(aID)) { Markers[i] = (StoryMarker)list.StringReader.Objects[aID]; }
                     else
                     {
                        Markers[i] = new StoryMarker();
                        var src = list.ReadObject("Markers[" + i + "]");
                        Markers[i].Deserialize(src, isStatic);
                        if(aID != 0) { list.StringReader.Objects[aID] = Markers[i]; }
                     }
                  }
               } //for
            }//list != null
            // Scalars are read without Exists checks, unlike LoadMod.
            ID = sr.ReadInt64("ID");
            Name_TagID = sr.ReadInt64("Name");
            Description_TagID = sr.ReadInt64("Description");
            // Choices are read the same way as Markers.
            list = sr.ReadObject("Choices"); //Список объектов Choices:List<StoryChoice>
            if (list != null)
            {
               Int32 N = list.ReadInt32("Count");
               Choices = new List<StoryChoice>(new StoryChoice[N]);
               for (int i = 0; i < N; i++)
               {
                  if (list.Exists("Choices[" + i + "].ObjectID"))
                  {
                     fValue = list.ReadInt64("Choices[" + i + "].ObjectID");
                     if ((fValue != 0) && ClassCreator.StaticObjects.ContainsKey(fValue)){ Choices[i] = (StoryChoice)ClassCreator.StaticObjects[fValue]; }
                  }
                  else if (list.Exists("Choices[" + i + "]") ||list.Exists("Choices[" + i + "].Hash"))
                  {
                     aID = list.ReadInt32("Choices[" + i + "].Hash");
                     if((aID != 0) && list.StringReader.Exists(aID)) { Choices[i] = (StoryChoice)list.StringReader.Objects[aID]; }
                     else
                     {
                        Choices[i] = new StoryChoice();
                        var src = list.ReadObject("Choices[" + i + "]");
                        Choices[i].Deserialize(src, isStatic);
                        if(aID != 0) { list.StringReader.Objects[aID] = Choices[i]; }
                     }
                  }
               } //for
            }//list != null
         }//sr != null
      }

   }
}
