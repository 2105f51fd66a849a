/*
 * Computes an upper bound on the progress a FoodType save will report, and saves the type to a
 * file. CalcMaxSize walks each set field and each non-null list, adding to pc's maximum. It
 * recurses into referenced objects that have no object ID and have not been visited yet, using
 * pc.ObjSet of hash codes so each such object is expanded once per calculation. Save and SaveStr
 * both run CalcMaxSize first when given a ProgressCalc, then pass the type name, a fixed string
 * and the object's hash code as unsigned text to the shared Save overload.
 */
using System;
using System.IO;
using UnityEngine;

namespace LogicEngine {
  public partial class FoodType: clItemType, IPackable, IClonable {
    public override void CalcMaxSize(ProgressCalc pc) {
      // This unit and the one at the end go straight onto MaxValue, not through IncMax, and
      // bracket everything counted for this object.
      pc.MaxValue += 1;
      // Each non-null list adds two units before its loop and one after it, so an empty list still
      // adds 3 and a null list adds nothing. For example, Groups holding one element with ID 5,
      // one null and one unseen ID-less element adds 2 + 1 + 1 + 1, plus whatever that element's
      // own CalcMaxSize adds, for 5 or more.
      if (Groups != null) {
        pc.IncMax(1);
        pc.IncMax(1);
        for (var i = 0; i < Groups.Count; i++) {
          if (Groups[i] != null) {
            // An element with a nonzero object ID costs one unit and is not expanded.
            if (Groups[i].clItemGroup_ObjectID != 0) {
              pc.IncMax(1);
            } else if (!pc.ObjSet.Contains(Groups[i].GetHashCode())) {
              pc.ObjSet.Add(Groups[i].GetHashCode());
              Groups[i].CalcMaxSize(pc);
            } else {
              pc.IncMax(1);
            }
          } else {
            pc.IncMax(1);
          }
        }
        pc.IncMax(1);
      }
      if (Biomes != null) {
        pc.IncMax(1);
        pc.IncMax(1);
        for (var i = 0; i < Biomes.Count; i++) {
          if (Biomes[i] != null) {
            if (Biomes[i].clBiomeType_ObjectID != 0) {
              pc.IncMax(1);
            } else if (!pc.ObjSet.Contains(Biomes[i].GetHashCode())) {
              pc.ObjSet.Add(Biomes[i].GetHashCode());
              Biomes[i].CalcMaxSize(pc);
            } else {
              pc.IncMax(1);
            }
          } else {
            pc.IncMax(1);
          }
        }
        pc.IncMax(1);
      }
      if (SpawnSeasons != null) {
        pc.IncMax(1);
        pc.IncMax(1);
        for (var i = 0; i < SpawnSeasons.Count; i++) {
          if (SpawnSeasons[i] != null) {
            if (SpawnSeasons[i].Season_ObjectID != 0) {
              pc.IncMax(1);
            } else if (!pc.ObjSet.Contains(SpawnSeasons[i].GetHashCode())) {
              pc.ObjSet.Add(SpawnSeasons[i].GetHashCode());
              SpawnSeasons[i].CalcMaxSize(pc);
            } else {
              pc.IncMax(1);
            }
          } else {
            pc.IncMax(1);
          }
        }
        pc.IncMax(1);
      }
      // Scalar fields add a unit only when they differ from their default, so a SpawnQuantity of
      // 0f adds nothing.
      if (SpawnQuantity != 0f) pc.IncMax(1);
      if (MaxSpawnQuantity != 0f) pc.IncMax(1);
      if (FaceParts != null) {
        pc.IncMax(1);
        pc.IncMax(1);
        for (var i = 0; i < FaceParts.Count; i++) {
          if (FaceParts[i] != null) {
            if (FaceParts[i].clFacePart_ObjectID != 0) {
              pc.IncMax(1);
            } else if (!pc.ObjSet.Contains(FaceParts[i].GetHashCode())) {
              pc.ObjSet.Add(FaceParts[i].GetHashCode());
              FaceParts[i].CalcMaxSize(pc);
            } else {
              pc.IncMax(1);
            }
          } else {
            pc.IncMax(1);
          }
        }
        pc.IncMax(1);
      }
      if (FaceChanges != null) {
        pc.IncMax(1);
        pc.IncMax(1);
        for (var i = 0; i < FaceChanges.Count; i++) {
          if (FaceChanges[i] != null) {
            if (FaceChanges[i].FaceChange_ObjectID != 0) {
              pc.IncMax(1);
            } else if (!pc.ObjSet.Contains(FaceChanges[i].GetHashCode())) {
              pc.ObjSet.Add(FaceChanges[i].GetHashCode());
              FaceChanges[i].CalcMaxSize(pc);
            } else {
              pc.IncMax(1);
            }
          } else {
            pc.IncMax(1);
          }
        }
        pc.IncMax(1);
      }
      if (UseAbilities != null) {
        pc.IncMax(1);
        pc.IncMax(1);
        for (var i = 0; i < UseAbilities.Count; i++) {
          if (UseAbilities[i] != null) {
            if (UseAbilities[i].Ability_ObjectID != 0) {
              pc.IncMax(1);
            } else if (!pc.ObjSet.Contains(UseAbilities[i].GetHashCode())) {
              pc.ObjSet.Add(UseAbilities[i].GetHashCode());
              UseAbilities[i].CalcMaxSize(pc);
            } else {
              pc.IncMax(1);
            }
          } else {
            pc.IncMax(1);
          }
        }
        pc.IncMax(1);
      }
      if (ConsumeAbilities != null) {
        pc.IncMax(1);
        pc.IncMax(1);
        for (var i = 0; i < ConsumeAbilities.Count; i++) {
          if (ConsumeAbilities[i] != null) {
            if (ConsumeAbilities[i].Ability_ObjectID != 0) {
              pc.IncMax(1);
            } else if (!pc.ObjSet.Contains(ConsumeAbilities[i].GetHashCode())) {
              pc.ObjSet.Add(ConsumeAbilities[i].GetHashCode());
              ConsumeAbilities[i].CalcMaxSize(pc);
            } else {
              pc.IncMax(1);
            }
          } else {
            pc.IncMax(1);
          }
        }
        pc.IncMax(1);
      }
      if (Recipes != null) {
        pc.IncMax(1);
        pc.IncMax(1);
        for (var i = 0; i < Recipes.Count; i++) {
          if (Recipes[i] != null) {
            if (Recipes[i].Recipe_ObjectID != 0) {
              pc.IncMax(1);
            } else if (!pc.ObjSet.Contains(Recipes[i].GetHashCode())) {
              pc.ObjSet.Add(Recipes[i].GetHashCode());
              Recipes[i].CalcMaxSize(pc);
            } else {
              pc.IncMax(1);
            }
          } else {
            pc.IncMax(1);
          }
        }
        pc.IncMax(1);
      }
      if (Toxicity != 0) {
        pc.IncMax(1);
      }
      if (Taste != 0) {
        pc.IncMax(1);
      }
      // Boolean flags count only when true.
      if (RemovedAfterConsume != false) {
        pc.IncMax(1);
      }
      if (UseImmediately != false) {
        pc.IncMax(1);
      }
      // Realm is a single reference, so it gets no framing units. A null Realm adds nothing;
      // otherwise it follows the same ID, unseen and seen rule as list elements.
      if (Realm != null) {
        if (Realm.CreatureRealm_ObjectID != 0) {
          pc.IncMax(1);
        } else if (!pc.ObjSet.Contains(Realm.GetHashCode())) {
          pc.ObjSet.Add(Realm.GetHashCode());
          Realm.CalcMaxSize(pc);
        } else {
          pc.IncMax(1);
        }
      }
      if (ConsumeLines != null) {
        pc.IncMax(1);
        pc.IncMax(1);
        for (var i = 0; i < ConsumeLines.Count; i++) {
          if (ConsumeLines[i] != null) {
            if (ConsumeLines[i].SpeechLine_ObjectID != 0) {
              pc.IncMax(1);
            } else if (!pc.ObjSet.Contains(ConsumeLines[i].GetHashCode())) {
              pc.ObjSet.Add(ConsumeLines[i].GetHashCode());
              ConsumeLines[i].CalcMaxSize(pc);
            } else {
              pc.IncMax(1);
            }
          } else {
            pc.IncMax(1);
          }
        }
        pc.IncMax(1);
      }
      if (Modifiers != null) {
        pc.IncMax(1);
        pc.IncMax(1);
        for (var i = 0; i < Modifiers.Count; i++) {
          if (Modifiers[i] != null) {
            if (Modifiers[i].EncounterModifier_ObjectID != 0) {
              pc.IncMax(1);
            } else if (!pc.ObjSet.Contains(Modifiers[i].GetHashCode())) {
              pc.ObjSet.Add(Modifiers[i].GetHashCode());
              Modifiers[i].CalcMaxSize(pc);
            } else {
              pc.IncMax(1);
            }
          } else {
            pc.IncMax(1);
          }
        }
        pc.IncMax(1);
      }
      // ID, the tag IDs and Sustenance also count only when nonzero.
      if (ID != 0) {
        pc.IncMax(1);
      }
      if (Name_TagID != 0) {
        pc.IncMax(1);
      }
      if (Description_TagID != 0) {
        pc.IncMax(1);
      }
      if (Sustenance != 0) {
        pc.IncMax(1);
      }
      pc.MaxValue += 1;
    }
    public override void Save(string fileName, ProgressCalc prg = null) {
      // Computing the maximum first gives the ProgressCalc its total before the saver starts
      // reporting into it.
      if (prg != null) {
        CalcMaxSize(prg);
      }
      byte[] buffer = null;
      // The whole serialized form is collected in memory. The buffer is taken inside the using
      // block, before the saver is disposed.
      using (var fs = new FileStringSaver(prg)) {
        // The cast to uint keeps the hash text free of a minus sign; a hash code of -1 is written
        // as "4294967295".
        Save(fs, "FoodType", "6FDEA75A2501E928", ((uint)GetHashCode()).ToString(), "");
        buffer = fs.ToArray();
      }
      // File.WriteAllBytes creates or overwrites the file with the buffer, and only after
      // serialization has finished.
      System.IO.File.WriteAllBytes(fileName, buffer);
    }
    public override void SaveStr(string fileName, ProgressCalc prg = null) {
      // Same progress preparation as Save, so both paths report against the same maximum.
      if (prg != null) {
        CalcMaxSize(prg);
      }
      // Here the file name goes to the saver itself and nothing writes bytes afterwards, so output
      // to the file is left to the FileStringSaver and its disposal at the end of the using block.
      using (var fs = new FileStringSaver(fileName, prg)) {
        Save(fs, "FoodType", "6FDEA75A2501E928", ((uint)GetHashCode()).ToString(), "");
      }
    }
  }
}
