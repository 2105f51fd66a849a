/*
 * Writes a Character to a FileStringSaver as a flat stream of FSItem records, and reads one back
 * from a file. Save opens with an 'O' record and closes with a matching 'E' record. Between them
 * it writes 'P' records for scalar fields that hold non-default values. Each object field is
 * written as a static ID, as a full nested Save, or as a hash back-reference, and each list is
 * written as its own 'O'/'E' block. The saver's ObjSet is shared by every nested Save in one pass
 * and decides which of these forms an object gets. Load and LoadStr open a FileStringLoader on a
 * file and hand it to the Load overload that takes a loader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace LogicEngine
{
	public partial class Character : BaseObject, IHasTokenSystem
	{
		/// <summary>
		/// Scalars at their default (0, empty string, false) produce no record at all, so a reader
		/// must treat a missing property as its default. key is copied into the opening record's
		/// KeyValue whichever form that record takes.
		/// </summary>
		public override void Save(FileStringSaver fs, String objName, String objID, String objHash, String key = "")
		{
		    // Class Save
		    if (objID != "")
		    {
		        // A non-empty objID is the field ID of the parent field this object is stored in.
		        // For example, a nested party is saved with "571BBF4D13063C87". The record then
		        // also carries this class's ClassID so the reader knows what type to build.
		        fs.Write(new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "0F1BB4C94E0618D1", FieldID = objID, KeyValue = key, Hash = objHash});
		    }
		    else
		    {
		        // List elements are saved with objID "", so they get this short opening record
		        // with only name, key and hash.
		        fs.Write(new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash});
		    }

		    // Property Save
		    if (this.ID != 0) fs.Write(new FSItem('P') {Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString()});
		    // Name is stored as its numeric tag ID, not as text; Nickname is written only when it
		    // has content.
		    if (this.Name_TagID != 0) fs.Write(new FSItem('P') {Name = "Name", FieldType = "Long", FieldID = "0357587034058980", Value = Name_TagID.ToString()});
		    if (!String.IsNullOrEmpty(Nickname)) fs.Write(new FSItem('P') {Name = "Nickname", FieldType = "String", FieldID = "6702B92AE207221C", Value = Nickname.ToString()});
		    // Every object field below uses the same three-way choice, tested in order: static ID,
		    // first sighting, repeat sighting.
		    if (this.s_Party != null)
		    {
		        // An object with a nonzero object ID is written only as a StaticID reference. Its
		        // contents are not serialized and it is not added to ObjSet.
		        if (this.s_Party.Party_ObjectID != 0)
		        {
		            fs.Write(new FSItem('P') {Name = "s_Party", ClassID = "2B1BB2B58F061623", FieldType = "Class", FieldID = "571BBF4D13063C87", StaticID = this.s_Party.Party_ObjectID.ToString()});
		        }
		        else if (!fs.ObjSet.Contains(this.s_Party.GetHashCode()))
		        {
		            // The hash goes into ObjSet before the nested Save runs. If the party's own
		            // fields lead back to this same party, that later visit takes the
		            // back-reference branch instead of recursing again.
		            fs.ObjSet.Add(this.s_Party.GetHashCode());
		            // The nested Save writes its own complete 'O'…'E' block, named after this
		            // field. The hash is cast to uint before formatting, so a hash code of -5 is
		            // written as 4294967291 and the text never has a minus sign.
		            this.s_Party.Save(fs, "s_Party", "571BBF4D13063C87", ((uint) this.s_Party.GetHashCode()).ToString());
		        }
		        else
		        {
		            // An object already in ObjSet is written as a hash only. A reader resolves it
		            // against the Hash of the earlier 'O' record with the same value, so that
		            // block must have been read first.
		            fs.Write(new FSItem('P') {Name = "s_Party", Hash = ((uint) this.s_Party.GetHashCode()).ToString(), ClassID = "2B1BB2B58F061623", FieldType = "Class", FieldID = "571BBF4D13063C87"});
		        }
		    }

		    // StatSystem follows the same pattern, with its static ID in StatSystem_ObjectID.
		    if (this.StatSystem != null)
		    {
		        if (this.StatSystem.StatSystem_ObjectID != 0)
		        {
		            fs.Write(new FSItem('P') {Name = "StatSystem", ClassID = "771BFB5A500775C0", FieldType = "Class", FieldID = "0B1BFC4029078602", StaticID = this.StatSystem.StatSystem_ObjectID.ToString()});
		        }
		        else if (!fs.ObjSet.Contains(this.StatSystem.GetHashCode()))
		        {
		            fs.ObjSet.Add(this.StatSystem.GetHashCode());
		            this.StatSystem.Save(fs, "StatSystem", "0B1BFC4029078602", ((uint) this.StatSystem.GetHashCode()).ToString());
		        }
		        else
		        {
		            fs.Write(new FSItem('P') {Name = "StatSystem", Hash = ((uint) this.StatSystem.GetHashCode()).ToString(), ClassID = "771BFB5A500775C0", FieldType = "Class", FieldID = "0B1BFC4029078602"});
		        }
		    }

		    // TraitSystem follows the same pattern, keyed on TraitSystem_ObjectID.
		    if (this.TraitSystem != null)
		    {
		        if (this.TraitSystem.TraitSystem_ObjectID != 0)
		        {
		            fs.Write(new FSItem('P') {Name = "TraitSystem", ClassID = "74A1FB4CAD099498", FieldType = "Class", FieldID = "5CA1FB8BB309AA84", StaticID = this.TraitSystem.TraitSystem_ObjectID.ToString()});
		        }
		        else if (!fs.ObjSet.Contains(this.TraitSystem.GetHashCode()))
		        {
		            fs.ObjSet.Add(this.TraitSystem.GetHashCode());
		            this.TraitSystem.Save(fs, "TraitSystem", "5CA1FB8BB309AA84", ((uint) this.TraitSystem.GetHashCode()).ToString());
		        }
		        else
		        {
		            fs.Write(new FSItem('P') {Name = "TraitSystem", Hash = ((uint) this.TraitSystem.GetHashCode()).ToString(), ClassID = "74A1FB4CAD099498", FieldType = "Class", FieldID = "5CA1FB8BB309AA84"});
		        }
		    }

		    // SpellSystem follows the same pattern, keyed on SpellSystem_ObjectID.
		    if (this.SpellSystem != null)
		    {
		        if (this.SpellSystem.SpellSystem_ObjectID != 0)
		        {
		            fs.Write(new FSItem('P') {Name = "SpellSystem", ClassID = "7F1B0269E103BC7C", FieldType = "Class", FieldID = "3F1B02C31303D3EA", StaticID = this.SpellSystem.SpellSystem_ObjectID.ToString()});
		        }
		        else if (!fs.ObjSet.Contains(this.SpellSystem.GetHashCode()))
		        {
		            fs.ObjSet.Add(this.SpellSystem.GetHashCode());
		            this.SpellSystem.Save(fs, "SpellSystem", "3F1B02C31303D3EA", ((uint) this.SpellSystem.GetHashCode()).ToString());
		        }
		        else
		        {
		            fs.Write(new FSItem('P') {Name = "SpellSystem", Hash = ((uint) this.SpellSystem.GetHashCode()).ToString(), ClassID = "7F1B0269E103BC7C", FieldType = "Class", FieldID = "3F1B02C31303D3EA"});
		        }
		    }

		    // Dress and Equipment share ClassID 5A8232FE469AC6D7 and the clItem_ObjectID static
		    // ID. Only their FieldIDs tell the two fields apart in the output.
		    if (this.Dress != null)
		    {
		        if (this.Dress.clItem_ObjectID != 0)
		        {
		            fs.Write(new FSItem('P') {Name = "Dress", ClassID = "5A8232FE469AC6D7", FieldType = "Class", FieldID = "6B1C023FF008E180", StaticID = this.Dress.clItem_ObjectID.ToString()});
		        }
		        else if (!fs.ObjSet.Contains(this.Dress.GetHashCode()))
		        {
		            fs.ObjSet.Add(this.Dress.GetHashCode());
		            this.Dress.Save(fs, "Dress", "6B1C023FF008E180", ((uint) this.Dress.GetHashCode()).ToString());
		        }
		        else
		        {
		            fs.Write(new FSItem('P') {Name = "Dress", Hash = ((uint) this.Dress.GetHashCode()).ToString(), ClassID = "5A8232FE469AC6D7", FieldType = "Class", FieldID = "6B1C023FF008E180"});
		        }
		    }

		    // Face follows the same pattern, keyed on clFace_ObjectID.
		    if (this.Face != null)
		    {
		        if (this.Face.clFace_ObjectID != 0)
		        {
		            fs.Write(new FSItem('P') {Name = "Face", ClassID = "05C329AE7F694A96", FieldType = "Class", FieldID = "5F1C02494608E444", StaticID = this.Face.clFace_ObjectID.ToString()});
		        }
		        else if (!fs.ObjSet.Contains(this.Face.GetHashCode()))
		        {
		            fs.ObjSet.Add(this.Face.GetHashCode());
		            this.Face.Save(fs, "Face", "5F1C02494608E444", ((uint) this.Face.GetHashCode()).ToString());
		        }
		        else
		        {
		            fs.Write(new FSItem('P') {Name = "Face", Hash = ((uint) this.Face.GetHashCode()).ToString(), ClassID = "05C329AE7F694A96", FieldType = "Class", FieldID = "5F1C02494608E444"});
		        }
		    }

		    // Gender follows the same pattern, keyed on clGender_ObjectID.
		    if (this.Gender != null)
		    {
		        if (this.Gender.clGender_ObjectID != 0)
		        {
		            fs.Write(new FSItem('P') {Name = "Gender", ClassID = "718233004D871C5D", FieldType = "Class", FieldID = "1F1C02534908E708", StaticID = this.Gender.clGender_ObjectID.ToString()});
		        }
		        else if (!fs.ObjSet.Contains(this.Gender.GetHashCode()))
		        {
		            fs.ObjSet.Add(this.Gender.GetHashCode());
		            this.Gender.Save(fs, "Gender", "1F1C02534908E708", ((uint) this.Gender.GetHashCode()).ToString());
		        }
		        else
		        {
		            fs.Write(new FSItem('P') {Name = "Gender", Hash = ((uint) this.Gender.GetHashCode()).ToString(), ClassID = "718233004D871C5D", FieldType = "Class", FieldID = "1F1C02534908E708"});
		        }
		    }

		    // HomeLocation follows the same pattern, keyed on Location_ObjectID.
		    if (this.HomeLocation != null)
		    {
		        if (this.HomeLocation.Location_ObjectID != 0)
		        {
		            fs.Write(new FSItem('P') {Name = "HomeLocation", ClassID = "531D3F3F7008D841", FieldType = "Class", FieldID = "031C0260D008E9CC", StaticID = this.HomeLocation.Location_ObjectID.ToString()});
		        }
		        else if (!fs.ObjSet.Contains(this.HomeLocation.GetHashCode()))
		        {
		            fs.ObjSet.Add(this.HomeLocation.GetHashCode());
		            this.HomeLocation.Save(fs, "HomeLocation", "031C0260D008E9CC", ((uint) this.HomeLocation.GetHashCode()).ToString());
		        }
		        else
		        {
		            fs.Write(new FSItem('P') {Name = "HomeLocation", Hash = ((uint) this.HomeLocation.GetHashCode()).ToString(), ClassID = "531D3F3F7008D841", FieldType = "Class", FieldID = "031C0260D008E9CC"});
		        }
		    }

		    // TokenSystem follows the same pattern, keyed on TokenSystem_ObjectID.
		    if (this.TokenSystem != null)
		    {
		        if (this.TokenSystem.TokenSystem_ObjectID != 0)
		        {
		            fs.Write(new FSItem('P') {Name = "TokenSystem", ClassID = "3D8120708308B0A3", FieldType = "Class", FieldID = "3781208A8508BB3F", StaticID = this.TokenSystem.TokenSystem_ObjectID.ToString()});
		        }
		        else if (!fs.ObjSet.Contains(this.TokenSystem.GetHashCode()))
		        {
		            fs.ObjSet.Add(this.TokenSystem.GetHashCode());
		            this.TokenSystem.Save(fs, "TokenSystem", "3781208A8508BB3F", ((uint) this.TokenSystem.GetHashCode()).ToString());
		        }
		        else
		        {
		            fs.Write(new FSItem('P') {Name = "TokenSystem", Hash = ((uint) this.TokenSystem.GetHashCode()).ToString(), ClassID = "3D8120708308B0A3", FieldType = "Class", FieldID = "3781208A8508BB3F"});
		        }
		    }

		    // Equipment uses the item class's ID field; its FieldID 4E7CEAD51501CEB2 is what
		    // distinguishes it from Dress.
		    if (this.Equipment != null)
		    {
		        if (this.Equipment.clItem_ObjectID != 0)
		        {
		            fs.Write(new FSItem('P') {Name = "Equipment", ClassID = "5A8232FE469AC6D7", FieldType = "Class", FieldID = "4E7CEAD51501CEB2", StaticID = this.Equipment.clItem_ObjectID.ToString()});
		        }
		        else if (!fs.ObjSet.Contains(this.Equipment.GetHashCode()))
		        {
		            fs.ObjSet.Add(this.Equipment.GetHashCode());
		            this.Equipment.Save(fs, "Equipment", "4E7CEAD51501CEB2", ((uint) this.Equipment.GetHashCode()).ToString());
		        }
		        else
		        {
		            fs.Write(new FSItem('P') {Name = "Equipment", Hash = ((uint) this.Equipment.GetHashCode()).ToString(), ClassID = "5A8232FE469AC6D7", FieldType = "Class", FieldID = "4E7CEAD51501CEB2"});
		        }
		    }

		    // IsDead is written only when true, so its Value is always the bool text "True"; false
		    // is implied by absence.
		    if (this.IsDead) fs.Write(new FSItem('P') {Name = "IsDead", FieldType = "Bool", FieldID = "3FE94BAD8C018946", Value = IsDead.ToString()});

		    // Inspiration follows the same pattern, keyed on Inspiration_ObjectID.
		    if (this.Inspiration != null)
		    {
		        if (this.Inspiration.Inspiration_ObjectID != 0)
		        {
		            fs.Write(new FSItem('P') {Name = "Inspiration", ClassID = "47FEEB99F7057F9B", FieldType = "Class", FieldID = "4FFEED85B405A8DC", StaticID = this.Inspiration.Inspiration_ObjectID.ToString()});
		        }
		        else if (!fs.ObjSet.Contains(this.Inspiration.GetHashCode()))
		        {
		            fs.ObjSet.Add(this.Inspiration.GetHashCode());
		            this.Inspiration.Save(fs, "Inspiration", "4FFEED85B405A8DC", ((uint) this.Inspiration.GetHashCode()).ToString());
		        }
		        else
		        {
		            fs.Write(new FSItem('P') {Name = "Inspiration", Hash = ((uint) this.Inspiration.GetHashCode()).ToString(), ClassID = "47FEEB99F7057F9B", FieldType = "Class", FieldID = "4FFEED85B405A8DC"});
		        }
		    }

		    // NegativeMood follows the same pattern, keyed on MoodTrait_ObjectID.
		    if (this.NegativeMood != null)
		    {
		        if (this.NegativeMood.MoodTrait_ObjectID != 0)
		        {
		            fs.Write(new FSItem('P') {Name = "NegativeMood", ClassID = "5788BCCF94018B31", FieldType = "Class", FieldID = "6FFEEB215E057963", StaticID = this.NegativeMood.MoodTrait_ObjectID.ToString()});
		        }
		        else if (!fs.ObjSet.Contains(this.NegativeMood.GetHashCode()))
		        {
		            fs.ObjSet.Add(this.NegativeMood.GetHashCode());
		            this.NegativeMood.Save(fs, "NegativeMood", "6FFEEB215E057963", ((uint) this.NegativeMood.GetHashCode()).ToString());
		        }
		        else
		        {
		            fs.Write(new FSItem('P') {Name = "NegativeMood", Hash = ((uint) this.NegativeMood.GetHashCode()).ToString(), ClassID = "5788BCCF94018B31", FieldType = "Class", FieldID = "6FFEEB215E057963"});
		        }
		    }

		    // DrivingForce follows the same pattern, keyed on DrivingForce_ObjectID.
		    if (this.DrivingForce != null)
		    {
		        if (this.DrivingForce.DrivingForce_ObjectID != 0)
		        {
		            fs.Write(new FSItem('P') {Name = "DrivingForce", ClassID = "672C2C56EF024FF5", FieldType = "Class", FieldID = "162C656E9E0268EE", StaticID = this.DrivingForce.DrivingForce_ObjectID.ToString()});
		        }
		        else if (!fs.ObjSet.Contains(this.DrivingForce.GetHashCode()))
		        {
		            fs.ObjSet.Add(this.DrivingForce.GetHashCode());
		            this.DrivingForce.Save(fs, "DrivingForce", "162C656E9E0268EE", ((uint) this.DrivingForce.GetHashCode()).ToString());
		        }
		        else
		        {
		            fs.Write(new FSItem('P') {Name = "DrivingForce", Hash = ((uint) this.DrivingForce.GetHashCode()).ToString(), ClassID = "672C2C56EF024FF5", FieldType = "Class", FieldID = "162C656E9E0268EE"});
		        }
		    }

		    // Dream follows the same pattern, keyed on Dream_ObjectID.
		    if (this.Dream != null)
		    {
		        if (this.Dream.Dream_ObjectID != 0)
		        {
		            fs.Write(new FSItem('P') {Name = "Dream", ClassID = "077DFB2134024B97", FieldType = "Class", FieldID = "2E7DFB3B480251B3", StaticID = this.Dream.Dream_ObjectID.ToString()});
		        }
		        else if (!fs.ObjSet.Contains(this.Dream.GetHashCode()))
		        {
		            fs.ObjSet.Add(this.Dream.GetHashCode());
		            this.Dream.Save(fs, "Dream", "2E7DFB3B480251B3", ((uint) this.Dream.GetHashCode()).ToString());
		        }
		        else
		        {
		            fs.Write(new FSItem('P') {Name = "Dream", Hash = ((uint) this.Dream.GetHashCode()).ToString(), ClassID = "077DFB2134024B97", FieldType = "Class", FieldID = "2E7DFB3B480251B3"});
		        }
		    }

		    // HappyMoodScheme and SadMoodScheme share ClassID 058649CDF10266B2. Each is told apart
		    // only by its FieldID.
		    if (this.HappyMoodScheme != null)
		    {
		        if (this.HappyMoodScheme.MoodScheme_ObjectID != 0)
		        {
		            fs.Write(new FSItem('P') {Name = "HappyMoodScheme", ClassID = "058649CDF10266B2", FieldType = "Class", FieldID = "7F864B3A2602D5C5", StaticID = this.HappyMoodScheme.MoodScheme_ObjectID.ToString()});
		        }
		        else if (!fs.ObjSet.Contains(this.HappyMoodScheme.GetHashCode()))
		        {
		            fs.ObjSet.Add(this.HappyMoodScheme.GetHashCode());
		            this.HappyMoodScheme.Save(fs, "HappyMoodScheme", "7F864B3A2602D5C5", ((uint) this.HappyMoodScheme.GetHashCode()).ToString());
		        }
		        else
		        {
		            fs.Write(new FSItem('P') {Name = "HappyMoodScheme", Hash = ((uint) this.HappyMoodScheme.GetHashCode()).ToString(), ClassID = "058649CDF10266B2", FieldType = "Class", FieldID = "7F864B3A2602D5C5"});
		        }
		    }

		    // SadMoodScheme gets the same three-way handling, with its own FieldID
		    // 1793639BA6020C46.
		    if (this.SadMoodScheme != null)
		    {
		        if (this.SadMoodScheme.MoodScheme_ObjectID != 0)
		        {
		            fs.Write(new FSItem('P') {Name = "SadMoodScheme", ClassID = "058649CDF10266B2", FieldType = "Class", FieldID = "1793639BA6020C46", StaticID = this.SadMoodScheme.MoodScheme_ObjectID.ToString()});
		        }
		        else if (!fs.ObjSet.Contains(this.SadMoodScheme.GetHashCode()))
		        {
		            fs.ObjSet.Add(this.SadMoodScheme.GetHashCode());
		            this.SadMoodScheme.Save(fs, "SadMoodScheme", "1793639BA6020C46", ((uint) this.SadMoodScheme.GetHashCode()).ToString());
		        }
		        else
		        {
		            fs.Write(new FSItem('P') {Name = "SadMoodScheme", Hash = ((uint) this.SadMoodScheme.GetHashCode()).ToString(), ClassID = "058649CDF10266B2", FieldType = "Class", FieldID = "1793639BA6020C46"});
		        }
		    }

		    // A null list writes nothing, while an empty list still writes its 'O' record, a Count
		    // of 0 and its 'E' record. A reader can therefore tell null from empty.
		    if (this.AbilitiesOnDeath != null)
		    {
		        // The list gets its own block whose Hash is the list instance's hash code. The
		        // list itself is not added to ObjSet; only its elements are.
		        fs.Write(new FSItem('O') {Name = "AbilitiesOnDeath", FieldID = "6E5E02E19F06A125", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529", Hash = ((uint) this.AbilitiesOnDeath.GetHashCode()).ToString()});
		        // Count comes first so a reader can size the list before the elements arrive. For
		        // example, Count 3 is followed by entries named AbilitiesOnDeath[0] through
		        // AbilitiesOnDeath[2].
		        fs.Write(new FSItem('P') {Name = "Count", FieldType = "Int", Value = this.AbilitiesOnDeath.Count.ToString()});
		        for (int index = 0; index < this.AbilitiesOnDeath.Count; index++)
		        {
		            if (this.AbilitiesOnDeath[index] != null)
		            {
		                if (AbilitiesOnDeath[index].Ability_ObjectID != 0)
		                {
		                    // Element static references carry only the indexed name and StaticID,
		                    // with no ClassID or FieldType; the list's 'O' record already gave the
		                    // element class.
		                    fs.Write(new FSItem('P') {Name = "AbilitiesOnDeath" + "[" + index + "]", StaticID = this.AbilitiesOnDeath[index].Ability_ObjectID.ToString()});
		                }
		                else if (!fs.ObjSet.Contains(this.AbilitiesOnDeath[index].GetHashCode()))
		                {
		                    fs.ObjSet.Add(this.AbilitiesOnDeath[index].GetHashCode());
		                    // Elements are saved with an empty objID, which selects the short
		                    // opening record form in the nested Save.
		                    this.AbilitiesOnDeath[index].Save(fs, "AbilitiesOnDeath" + "[" + index + "]", "", ((uint) this.AbilitiesOnDeath[index].GetHashCode()).ToString());
		                }
		                else
		                {
		                    // A repeated element becomes a hash back-reference at its index, so
		                    // the list's order and length are kept.
		                    fs.Write(new FSItem('P') {Name = "AbilitiesOnDeath" + "[" + index + "]", Hash = ((uint) this.AbilitiesOnDeath[index].GetHashCode()).ToString()});
		                }
		            }
		            else
		            {
		                // A null element still gets a record with the literal text "null", so
		                // every index from 0 to Count-1 appears exactly once.
		                fs.Write(new FSItem('P') {Name = "AbilitiesOnDeath" + "[" + index + "]", Value = "null"});
		            }
		        }

		        // The closing record repeats the list's FieldID so it pairs with the opening 'O'
		        // record.
		        fs.Write(new FSItem('E') {Name = "AbilitiesOnDeath", FieldID = "6E5E02E19F06A125"});
		    }

		    // KnownSpells is written in the same list layout, with elements keyed on
		    // SpellType_ObjectID.
		    if (this.KnownSpells != null)
		    {
		        fs.Write(new FSItem('O') {Name = "KnownSpells", FieldID = "4F1B14AD8D04DF54", ListType = "List", FieldType = "Class", ClassID = "657FA9B4B7060A5C", Hash = ((uint) this.KnownSpells.GetHashCode()).ToString()});
		        fs.Write(new FSItem('P') {Name = "Count", FieldType = "Int", Value = this.KnownSpells.Count.ToString()});
		        for (int index = 0; index < this.KnownSpells.Count; index++)
		        {
		            if (this.KnownSpells[index] != null)
		            {
		                if (KnownSpells[index].SpellType_ObjectID != 0)
		                {
		                    fs.Write(new FSItem('P') {Name = "KnownSpells" + "[" + index + "]", StaticID = this.KnownSpells[index].SpellType_ObjectID.ToString()});
		                }
		                else if (!fs.ObjSet.Contains(this.KnownSpells[index].GetHashCode()))
		                {
		                    fs.ObjSet.Add(this.KnownSpells[index].GetHashCode());
		                    this.KnownSpells[index].Save(fs, "KnownSpells" + "[" + index + "]", "", ((uint) this.KnownSpells[index].GetHashCode()).ToString());
		                }
		                else
		                {
		                    fs.Write(new FSItem('P') {Name = "KnownSpells" + "[" + index + "]", Hash = ((uint) this.KnownSpells[index].GetHashCode()).ToString()});
		                }
		            }
		            else
		            {
		                // Null spell entries keep their slot as "null", so element indices stay
		                // aligned with the written Count.
		                fs.Write(new FSItem('P') {Name = "KnownSpells" + "[" + index + "]", Value = "null"});
		            }
		        }

		        fs.Write(new FSItem('E') {Name = "KnownSpells", FieldID = "4F1B14AD8D04DF54"});
		    }

		    // This closing record pairs with the opening one. Its FieldID is empty when the object
		    // was saved as a list element.
		    fs.Write(new FSItem('E') {Name = objName, FieldID = objID});
		}
        /// <summary>
        /// If the file does not exist, nothing is read and no error is raised, so the character
        /// keeps its current state.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                // The whole file is read into memory as bytes before parsing. The using block
                // disposes the loader even if loading throws.
                using (var fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    // Dispatches to the Load overload that takes a loader, which does the actual
                    // parsing.
                    Load(fs);
                }
            }
        }
    	/// <summary>
    	/// Same as Load except that the loader is constructed from the file name instead of a byte
    	/// array read up front.
    	/// </summary>
    	public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (var fs = new FileStringLoader(fileName, prg))
                {
                    // Shares the same loader-based Load as the byte-array path, so both entry
                    // points parse identically once the loader exists.
                    Load(fs);
                }
            }
        }
	}
}
