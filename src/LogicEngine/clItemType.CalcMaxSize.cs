/*
 * Estimates how many progress steps saving an item type will take, then saves it either as a byte
 * array written in one go or through a saver opened on the file name. CalcMaxSize walks the fields
 * in a fixed order. It adds one IncMax call for each non-default scalar. For each non-null list it
 * adds two calls before the entries, one or more per entry and one after. An entry with a nonzero
 * object ID, a null entry, or one whose hash code is already in pc.ObjSet costs one call, while an
 * unseen entry is recorded and recursed into. Both save methods run this estimate first, and only
 * when a ProgressCalc is supplied.
 */
using System.IO;

namespace LogicEngine
{
  public partial class clItemType
  {
    /// <summary>
    /// Raises pc.MaxValue directly once on entry and once on exit, so each object walked adds two
    /// to it beyond its IncMax calls. Zero and false fields are skipped, so an item with every
    /// scalar at its default and every list null adds only those two.
    /// </summary>
    public override void CalcMaxSize(ProgressCalc pc)
    {
      pc.MaxValue++;

      if(ID != 0)
      {
        pc.IncMax();
      }

      if(Name_TagID != 0)
      {
        pc.IncMax();
      }

      if(Description_TagID != 0)
      {
        pc.IncMax();
      }

    // Example: Groups holding an entry with a nonzero clItemGroup_ObjectID, a null entry and a new
    // group gives 2 + 1 + 1 + 1 calls here, plus whatever the new group's own CalcMaxSize adds. An
    // empty list still gives three.
    if(Groups != null)
    {
      pc.IncMax();

      pc.IncMax();

      for(int i = 0; i < Groups.Count; i++)
      {
        if(Groups[i] != null)
        {
          // A nonzero object ID is counted as one step without descending into the group's own
          // fields.
          if(Groups[i].clItemGroup_ObjectID != 0)
          {
            pc.IncMax();
          }
          else if(!pc.ObjSet.Contains(Groups[i].GetHashCode()))
          {
            // The hash is recorded before recursing, so if the same group is reached again, here
            // or deeper in the recursion, it falls to the else branch and costs one step. Distinct
            // objects with equal hash codes are likewise treated as already seen.
            pc.ObjSet.Add(Groups[i].GetHashCode());
            Groups[i].CalcMaxSize(pc);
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
  
    // Biomes and every list below follow the Groups pattern exactly, differing only in which
    // ObjectID property marks an entry as counted by ID.
    if(Biomes != null)
    {
      pc.IncMax();

      pc.IncMax();

      for(int i = 0; i < Biomes.Count; i++)
      {
        if(Biomes[i] != null)
        {
          if(Biomes[i].clBiomeType_ObjectID != 0)
          {
            pc.IncMax();
          }
          else if(!pc.ObjSet.Contains(Biomes[i].GetHashCode()))
          {
            pc.ObjSet.Add(Biomes[i].GetHashCode());
            Biomes[i].CalcMaxSize(pc);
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
  
    if(SpawnSeasons != null)
    {
      pc.IncMax();

      pc.IncMax();

      for(int i = 0; i < SpawnSeasons.Count; i++)
      {
        if(SpawnSeasons[i] != null)
        {
          if(SpawnSeasons[i].Season_ObjectID != 0)
          {
            pc.IncMax();
          }
          else if(!pc.ObjSet.Contains(SpawnSeasons[i].GetHashCode()))
          {
            pc.ObjSet.Add(SpawnSeasons[i].GetHashCode());
            SpawnSeasons[i].CalcMaxSize(pc);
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
  
    if(SpawnQuantity != 0)
    {
      pc.IncMax();
    }

    if(MaxSpawnQuantity != 0)
    {
      pc.IncMax();
    }

    if(FaceParts != null)
    {
      pc.IncMax();

      pc.IncMax();

      for(int i = 0; i < FaceParts.Count; i++)
      {
        if(FaceParts[i] != null)
        {
          if(FaceParts[i].clFacePart_ObjectID != 0)
          {
            pc.IncMax();
          }
          else if(!pc.ObjSet.Contains(FaceParts[i].GetHashCode()))
          {
            pc.ObjSet.Add(FaceParts[i].GetHashCode());
            FaceParts[i].CalcMaxSize(pc);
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
  
    if(FaceChanges != null)
    {
      pc.IncMax();

      pc.IncMax();

      for(int i = 0; i < FaceChanges.Count; i++)
      {
        if(FaceChanges[i] != null)
        {
          if(FaceChanges[i].FaceChange_ObjectID != 0)
          {
            pc.IncMax();
          }
          else if(!pc.ObjSet.Contains(FaceChanges[i].GetHashCode()))
          {
            pc.ObjSet.Add(FaceChanges[i].GetHashCode());
            FaceChanges[i].CalcMaxSize(pc);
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
  
    if(UseAbilities != null)
    {
      pc.IncMax();

      pc.IncMax();

      for(int i = 0; i < UseAbilities.Count; i++)
      {
        if(UseAbilities[i] != null)
        {
          if(UseAbilities[i].Ability_ObjectID != 0)
          {
            pc.IncMax();
          }
          else if(!pc.ObjSet.Contains(UseAbilities[i].GetHashCode()))
          {
            pc.ObjSet.Add(UseAbilities[i].GetHashCode());
            UseAbilities[i].CalcMaxSize(pc);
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
  
    if(ConsumeAbilities != null)
    {
      pc.IncMax();

      pc.IncMax();

      for(int i = 0; i < ConsumeAbilities.Count; i++)
      {
        if(ConsumeAbilities[i] != null)
        {
          if(ConsumeAbilities[i].Ability_ObjectID != 0)
          {
            pc.IncMax();
          }
          else if(!pc.ObjSet.Contains(ConsumeAbilities[i].GetHashCode()))
          {
            pc.ObjSet.Add(ConsumeAbilities[i].GetHashCode());
            ConsumeAbilities[i].CalcMaxSize(pc);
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
  
    if(Recipes != null)
    {
      pc.IncMax();

      pc.IncMax();

      for(int i = 0; i < Recipes.Count; i++)
      {
        if(Recipes[i] != null)
        {
          if(Recipes[i].Recipe_ObjectID != 0)
          {
            pc.IncMax();
          }
          else if(!pc.ObjSet.Contains(Recipes[i].GetHashCode()))
          {
            pc.ObjSet.Add(Recipes[i].GetHashCode());
            Recipes[i].CalcMaxSize(pc);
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
  
    if(Toxicity != 0)
    {
      pc.IncMax();
    }

    if(Taste != 0)
    {
      pc.IncMax();
    }

    // The bool flags count only when true.
    if(RemovedAfterConsume != false)
    {
      pc.IncMax();
    }

    if(UseImmediately != false)
    {
      pc.IncMax();
    }

    // Realm is a single reference, not a list, so it gets no surrounding calls: at most one IncMax
    // or one recursive walk.
    if(Realm != null)
    {
      if(Realm.CreatureRealm_ObjectID != 0)
      {
        pc.IncMax();
      }
      else if(!pc.ObjSet.Contains(Realm.GetHashCode()))
      {
        pc.ObjSet.Add(Realm.GetHashCode());
        Realm.CalcMaxSize(pc);
      }
      else
      {
        pc.IncMax();
      }
    }
  
    if(ConsumeLines != null)
    {
      pc.IncMax();

      pc.IncMax();

      for(int i = 0; i < ConsumeLines.Count; i++)
      {
        if(ConsumeLines[i] != null)
        {
          if(ConsumeLines[i].SpeechLine_ObjectID != 0)
          {
            pc.IncMax();
          }
          else if(!pc.ObjSet.Contains(ConsumeLines[i].GetHashCode()))
          {
            pc.ObjSet.Add(ConsumeLines[i].GetHashCode());
            ConsumeLines[i].CalcMaxSize(pc);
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
  
    if(Modifiers != null)
    {
      pc.IncMax();

      pc.IncMax();

      for(int i = 0; i < Modifiers.Count; i++)
      {
        if(Modifiers[i] != null)
        {
          if(Modifiers[i].EncounterModifier_ObjectID != 0)
          {
            pc.IncMax();
          }
          else if(!pc.ObjSet.Contains(Modifiers[i].GetHashCode()))
          {
            pc.ObjSet.Add(Modifiers[i].GetHashCode());
            Modifiers[i].CalcMaxSize(pc);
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
  
      // Closing increment, matching the one at the top of the method.
      pc.MaxValue++;
    }
    /// <summary>
    /// When prg is given, CalcMaxSize runs on it first so its maximum is in place before the
    /// FileStringSaver, which receives prg, reports progress. Output is gathered in memory and
    /// written with File.WriteAllBytes only after the saver is disposed, replacing any existing
    /// file.
    /// </summary>
    public override void Save(string fileName, ProgressCalc prg = null)
    {
      if(prg != null)
      {
        CalcMaxSize(prg);
      }

      byte[] data;

      using(FileStringSaver fss = new FileStringSaver(prg))
      {
        // The hash code is cast to uint before ToString, so a negative hash such as -1 is written
        // as 4294967295, never with a minus sign.
        Save(fss, "clItemType", "138232FE1FEE1D1F", ((uint)GetHashCode()).ToString());

        data = fss.ToArray();
      }

      File.WriteAllBytes(fileName, data);
    }

    /// <summary>
    /// Same estimate and the same Save call as above, but the saver is built with the file name, so
    /// writing the file is left to FileStringSaver and nothing here calls File.WriteAllBytes.
    /// </summary>
    public override void SaveStr(string fileName, ProgressCalc prg = null)
    {
      if(prg != null)
      {
        CalcMaxSize(prg);
      }

      using(FileStringSaver fss = new FileStringSaver(fileName, prg))
      {
        Save(fss, "clItemType", "138232FE1FEE1D1F", ((uint)GetHashCode()).ToString());
      }
    }
  }
}
