/*
 * Writes a FoodType to a FileStringSaver as a flat stream of records, and reads one back from a
 * file. Save opens with an 'O' record, then writes each field that is not null, zero or false,
 * then closes with a matching 'E' record. Each list gets its own O/Count/elements/E frame. Each
 * referenced object is written as a static ID, as a hash back-reference, or as a nested Save call.
 * The set fs.ObjSet is shared by every nested Save in one run and records which objects have
 * already been written in full. Load and LoadStr build a FileStringLoader from a path and pass it
 * to Load(l).
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace LogicEngine {
	public partial class FoodType : LogicEngine.clItemType, IPackable, IClonable {
		#region Save
		/// <summary>
		/// Saves FoodType [6FDEA75A2501E928] to a FileStringSaver.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
			// A non-empty objID gives a header that also carries the class ID and the field ID.
			// The list elements below pass an empty objID, so their nested headers hold only the
			// name, key and hash.
			if (objID != "") {
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "6FDEA75A2501E928", FieldID = objID, KeyValue = key, Hash = objHash });
			}
			else {
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}
			// A null list writes nothing at all. An empty list still writes its frame, with a
			// Count of 0 and no element records.
			if (Groups != null) {
				// The list's own hash is GetHashCode cast to uint, so a negative hash is written
				// as a large positive number; for example, -1 becomes 4294967295.
				fs.Write(new FSItem('O') { Name = "Groups", FieldID = "5F6E3820D614ADC3", ListType = "List", FieldType = "Class", ClassID = "5D4232FE6C3EFEBF", Hash = ((uint)Groups.GetHashCode()).ToString() });
				// The count is written before any elements, so each Groups[i] record follows it in
				// index order.
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Groups.Count.ToString() });
				// Each element takes one of four paths. A null element writes Value "null". A
				// nonzero ObjectID writes only a StaticID. An element not yet in fs.ObjSet is
				// added to the set first and then saved in full. An element already in the set
				// writes only its Hash. Adding the element before calling Save means that a later
				// reference back to it, even from inside its own nested save, becomes a hash
				// record instead of another full copy. The set is keyed on the signed GetHashCode
				// value, but the uint form is what gets written.
				for (int i = 0; i < Groups.Count; i++) { if (Groups[i] == null) { fs.Write(new FSItem('P') { Name = $"Groups[{i}]", Value = "null" }); } else if (Groups[i].clItemGroup_ObjectID != 0) { fs.Write(new FSItem('P') { Name = $"Groups[{i}]", StaticID = Groups[i].clItemGroup_ObjectID.ToString() }); } else if (!fs.ObjSet.Contains(Groups[i].GetHashCode())) { fs.ObjSet.Add(Groups[i].GetHashCode()); Groups[i].Save(fs, $"Groups[{i}]", "", ((uint)Groups[i].GetHashCode()).ToString(), ""); } else { fs.Write(new FSItem('P') { Name = $"Groups[{i}]", Hash = ((uint)Groups[i].GetHashCode()).ToString() }); }; }
				// The closing record repeats the list's FieldID so that it pairs with the 'O'
				// record above.
				fs.Write(new FSItem('E') { Name = "Groups", FieldID = "5F6E3820D614ADC3" });
			}
			// Same frame and four-way element handling as Groups, with the static check on
			// clBiomeType_ObjectID.
			if (Biomes != null) {
				fs.Write(new FSItem('O') { Name = "Biomes", FieldID = "5702E14632CE699A", ListType = "List", FieldType = "Class", ClassID = "6E8284C56B024469", Hash = ((uint)Biomes.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Biomes.Count.ToString() });
				for (int i = 0; i < Biomes.Count; i++) { if (Biomes[i] == null) { fs.Write(new FSItem('P') { Name = $"Biomes[{i}]", Value = "null" }); } else if (Biomes[i].clBiomeType_ObjectID != 0) { fs.Write(new FSItem('P') { Name = $"Biomes[{i}]", StaticID = Biomes[i].clBiomeType_ObjectID.ToString() }); } else if (!fs.ObjSet.Contains(Biomes[i].GetHashCode())) { fs.ObjSet.Add(Biomes[i].GetHashCode()); Biomes[i].Save(fs, $"Biomes[{i}]", "", ((uint)Biomes[i].GetHashCode()).ToString(), ""); } else { fs.Write(new FSItem('P') { Name = $"Biomes[{i}]", Hash = ((uint)Biomes[i].GetHashCode()).ToString() }); }; }
				fs.Write(new FSItem('E') { Name = "Biomes", FieldID = "5702E14632CE699A" });
			}
			// The static check here uses Season_ObjectID. An element repeated within the list, or
			// already saved elsewhere in this run, is written as a hash back-reference.
			if (SpawnSeasons != null) {
				fs.Write(new FSItem('O') { Name = "SpawnSeasons", FieldID = "4731ABC5B801342E", ListType = "List", FieldType = "Class", ClassID = "7731A74E2B019D7F", Hash = ((uint)SpawnSeasons.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = SpawnSeasons.Count.ToString() });
				for (int i = 0; i < SpawnSeasons.Count; i++) { if (SpawnSeasons[i] == null) { fs.Write(new FSItem('P') { Name = $"SpawnSeasons[{i}]", Value = "null" }); } else if (SpawnSeasons[i].Season_ObjectID != 0) { fs.Write(new FSItem('P') { Name = $"SpawnSeasons[{i}]", StaticID = SpawnSeasons[i].Season_ObjectID.ToString() }); } else if (!fs.ObjSet.Contains(SpawnSeasons[i].GetHashCode())) { fs.ObjSet.Add(SpawnSeasons[i].GetHashCode()); SpawnSeasons[i].Save(fs, $"SpawnSeasons[{i}]", "", ((uint)SpawnSeasons[i].GetHashCode()).ToString(), ""); } else { fs.Write(new FSItem('P') { Name = $"SpawnSeasons[{i}]", Hash = ((uint)SpawnSeasons[i].GetHashCode()).ToString() }); }; }
				fs.Write(new FSItem('E') { Name = "SpawnSeasons", FieldID = "4731ABC5B801342E" });
			}
			// Int fields are skipped when zero, so a zero value leaves no record in the stream.
			if (SpawnQuantity != 0) {
				fs.Write(new FSItem('P') { Name = "SpawnQuantity", FieldType = "Int", FieldID = "277E1BD11C02969F", Value = SpawnQuantity.ToString() });
			}
			// Uses the same zero-skip rule as SpawnQuantity, under its own FieldID.
			if (MaxSpawnQuantity != 0) {
				fs.Write(new FSItem('P') { Name = "MaxSpawnQuantity", FieldType = "Int", FieldID = "0E5B28F4E706495F", Value = MaxSpawnQuantity.ToString() });
			}
			// The static check uses clFacePart_ObjectID; the frame is the same as for the other
			// lists.
			if (FaceParts != null) {
				fs.Write(new FSItem('O') { Name = "FaceParts", FieldID = "01C341343BBA6C9B", ListType = "List", FieldType = "Class", ClassID = "6A0329A75AA866AE", Hash = ((uint)FaceParts.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = FaceParts.Count.ToString() });
				for (int i = 0; i < FaceParts.Count; i++) { if (FaceParts[i] == null) { fs.Write(new FSItem('P') { Name = $"FaceParts[{i}]", Value = "null" }); } else if (FaceParts[i].clFacePart_ObjectID != 0) { fs.Write(new FSItem('P') { Name = $"FaceParts[{i}]", StaticID = FaceParts[i].clFacePart_ObjectID.ToString() }); } else if (!fs.ObjSet.Contains(FaceParts[i].GetHashCode())) { fs.ObjSet.Add(FaceParts[i].GetHashCode()); FaceParts[i].Save(fs, $"FaceParts[{i}]", "", ((uint)FaceParts[i].GetHashCode()).ToString(), ""); } else { fs.Write(new FSItem('P') { Name = $"FaceParts[{i}]", Hash = ((uint)FaceParts[i].GetHashCode()).ToString() }); }; }
				fs.Write(new FSItem('E') { Name = "FaceParts", FieldID = "01C341343BBA6C9B" });
			}
			// The static check uses FaceChange_ObjectID.
			if (FaceChanges != null) {
				fs.Write(new FSItem('O') { Name = "FaceChanges", FieldID = "1E0FFCF08C02AA4F", ListType = "List", FieldType = "Class", ClassID = "27E9192799018592", Hash = ((uint)FaceChanges.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = FaceChanges.Count.ToString() });
				for (int i = 0; i < FaceChanges.Count; i++) { if (FaceChanges[i] == null) { fs.Write(new FSItem('P') { Name = $"FaceChanges[{i}]", Value = "null" }); } else if (FaceChanges[i].FaceChange_ObjectID != 0) { fs.Write(new FSItem('P') { Name = $"FaceChanges[{i}]", StaticID = FaceChanges[i].FaceChange_ObjectID.ToString() }); } else if (!fs.ObjSet.Contains(FaceChanges[i].GetHashCode())) { fs.ObjSet.Add(FaceChanges[i].GetHashCode()); FaceChanges[i].Save(fs, $"FaceChanges[{i}]", "", ((uint)FaceChanges[i].GetHashCode()).ToString(), ""); } else { fs.Write(new FSItem('P') { Name = $"FaceChanges[{i}]", Hash = ((uint)FaceChanges[i].GetHashCode()).ToString() }); }; }
				fs.Write(new FSItem('E') { Name = "FaceChanges", FieldID = "1E0FFCF08C02AA4F" });
			}
			// UseAbilities and ConsumeAbilities share one element ClassID. Only their names and
			// FieldIDs tell the two lists apart in the stream.
			if (UseAbilities != null) {
				fs.Write(new FSItem('O') { Name = "UseAbilities", FieldID = "77CBE9157C01193D", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529", Hash = ((uint)UseAbilities.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = UseAbilities.Count.ToString() });
				for (int i = 0; i < UseAbilities.Count; i++) { if (UseAbilities[i] == null) { fs.Write(new FSItem('P') { Name = $"UseAbilities[{i}]", Value = "null" }); } else if (UseAbilities[i].Ability_ObjectID != 0) { fs.Write(new FSItem('P') { Name = $"UseAbilities[{i}]", StaticID = UseAbilities[i].Ability_ObjectID.ToString() }); } else if (!fs.ObjSet.Contains(UseAbilities[i].GetHashCode())) { fs.ObjSet.Add(UseAbilities[i].GetHashCode()); UseAbilities[i].Save(fs, $"UseAbilities[{i}]", "", ((uint)UseAbilities[i].GetHashCode()).ToString(), ""); } else { fs.Write(new FSItem('P') { Name = $"UseAbilities[{i}]", Hash = ((uint)UseAbilities[i].GetHashCode()).ToString() }); }; }
				fs.Write(new FSItem('E') { Name = "UseAbilities", FieldID = "77CBE9157C01193D" });
			}
			// Because the same ability object can sit in both lists, the second time it appears
			// within one Save it is written as a hash reference rather than saved again.
			if (ConsumeAbilities != null) {
				fs.Write(new FSItem('O') { Name = "ConsumeAbilities", FieldID = "35CBE9258E011D13", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529", Hash = ((uint)ConsumeAbilities.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = ConsumeAbilities.Count.ToString() });
				for (int i = 0; i < ConsumeAbilities.Count; i++) { if (ConsumeAbilities[i] == null) { fs.Write(new FSItem('P') { Name = $"ConsumeAbilities[{i}]", Value = "null" }); } else if (ConsumeAbilities[i].Ability_ObjectID != 0) { fs.Write(new FSItem('P') { Name = $"ConsumeAbilities[{i}]", StaticID = ConsumeAbilities[i].Ability_ObjectID.ToString() }); } else if (!fs.ObjSet.Contains(ConsumeAbilities[i].GetHashCode())) { fs.ObjSet.Add(ConsumeAbilities[i].GetHashCode()); ConsumeAbilities[i].Save(fs, $"ConsumeAbilities[{i}]", "", ((uint)ConsumeAbilities[i].GetHashCode()).ToString(), ""); } else { fs.Write(new FSItem('P') { Name = $"ConsumeAbilities[{i}]", Hash = ((uint)ConsumeAbilities[i].GetHashCode()).ToString() }); }; }
				fs.Write(new FSItem('E') { Name = "ConsumeAbilities", FieldID = "35CBE9258E011D13" });
			}
			// The static check uses Recipe_ObjectID.
			if (Recipes != null) {
				fs.Write(new FSItem('O') { Name = "Recipes", FieldID = "17773FDA80018054", ListType = "List", FieldType = "Class", ClassID = "0F773FA01E0179BA", Hash = ((uint)Recipes.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Recipes.Count.ToString() });
				for (int i = 0; i < Recipes.Count; i++) { if (Recipes[i] == null) { fs.Write(new FSItem('P') { Name = $"Recipes[{i}]", Value = "null" }); } else if (Recipes[i].Recipe_ObjectID != 0) { fs.Write(new FSItem('P') { Name = $"Recipes[{i}]", StaticID = Recipes[i].Recipe_ObjectID.ToString() }); } else if (!fs.ObjSet.Contains(Recipes[i].GetHashCode())) { fs.ObjSet.Add(Recipes[i].GetHashCode()); Recipes[i].Save(fs, $"Recipes[{i}]", "", ((uint)Recipes[i].GetHashCode()).ToString(), ""); } else { fs.Write(new FSItem('P') { Name = $"Recipes[{i}]", Hash = ((uint)Recipes[i].GetHashCode()).ToString() }); }; }
				fs.Write(new FSItem('E') { Name = "Recipes", FieldID = "17773FDA80018054" });
			}
			// Toxicity is omitted when zero, so a negative value is still written.
			if (Toxicity != 0) {
				fs.Write(new FSItem('P') { Name = "Toxicity", FieldType = "Int", FieldID = "171EFD58AA015FC3", Value = Toxicity.ToString() });
			}
			// Taste follows the same rule: only a zero value is omitted.
			if (Taste != 0) {
				fs.Write(new FSItem('P') { Name = "Taste", FieldType = "Int", FieldID = "35D6819D6801BCFC", Value = Taste.ToString() });
			}
			// Bool fields are written only when true, and bool.ToString gives "True".
			if (RemovedAfterConsume != false) {
				fs.Write(new FSItem('P') { Name = "RemovedAfterConsume", FieldType = "Bool", FieldID = "361EFD73F60163D2", Value = RemovedAfterConsume.ToString() });
			}
			// UseImmediately follows the same rule, so false leaves no record.
			if (UseImmediately != false) {
				fs.Write(new FSItem('P') { Name = "UseImmediately", FieldType = "Bool", FieldID = "4DD695FE2E02A4F6", Value = UseImmediately.ToString() });
			}
			// A null Realm writes nothing. A non-null Realm goes through the same three cases as a
			// list element, but with no null record.
			if (Realm != null) {
				// Unlike list elements, the static and hash records here carry the ClassID,
				// FieldType and FieldID. The nested Save receives the field ID as objID, so its
				// header goes down the with-ID branch instead of the empty-ID one.
				if (Realm.CreatureRealm_ObjectID != 0) { fs.Write(new FSItem('P') { Name = "Realm", ClassID = "07CD4B8E0701C3D3", FieldType = "Class", FieldID = "7E31C5B58F01D049", StaticID = Realm.CreatureRealm_ObjectID.ToString() }); } else if (!fs.ObjSet.Contains(Realm.GetHashCode())) { fs.ObjSet.Add(Realm.GetHashCode()); Realm.Save(fs, "Realm", "7E31C5B58F01D049", ((uint)Realm.GetHashCode()).ToString(), ""); } else { fs.Write(new FSItem('P') { Name = "Realm", Hash = ((uint)Realm.GetHashCode()).ToString(), ClassID = "07CD4B8E0701C3D3", FieldType = "Class", FieldID = "7E31C5B58F01D049" }); };
			}
			// The static check uses SpeechLine_ObjectID.
			if (ConsumeLines != null) {
				fs.Write(new FSItem('O') { Name = "ConsumeLines", FieldID = "5F734AB8F6013988", ListType = "List", FieldType = "Class", ClassID = "1E734B5E97014929", Hash = ((uint)ConsumeLines.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = ConsumeLines.Count.ToString() });
				for (int i = 0; i < ConsumeLines.Count; i++) { if (ConsumeLines[i] == null) { fs.Write(new FSItem('P') { Name = $"ConsumeLines[{i}]", Value = "null" }); } else if (ConsumeLines[i].SpeechLine_ObjectID != 0) { fs.Write(new FSItem('P') { Name = $"ConsumeLines[{i}]", StaticID = ConsumeLines[i].SpeechLine_ObjectID.ToString() }); } else if (!fs.ObjSet.Contains(ConsumeLines[i].GetHashCode())) { fs.ObjSet.Add(ConsumeLines[i].GetHashCode()); ConsumeLines[i].Save(fs, $"ConsumeLines[{i}]", "", ((uint)ConsumeLines[i].GetHashCode()).ToString(), ""); } else { fs.Write(new FSItem('P') { Name = $"ConsumeLines[{i}]", Hash = ((uint)ConsumeLines[i].GetHashCode()).ToString() }); }; }
				fs.Write(new FSItem('E') { Name = "ConsumeLines", FieldID = "5F734AB8F6013988" });
			}
			// The static check uses EncounterModifier_ObjectID.
			if (Modifiers != null) {
				fs.Write(new FSItem('O') { Name = "Modifiers", FieldID = "2E7CE157AC01C642", ListType = "List", FieldType = "Class", ClassID = "558513BEAB0764E0", Hash = ((uint)Modifiers.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Modifiers.Count.ToString() });
				for (int i = 0; i < Modifiers.Count; i++) { if (Modifiers[i] == null) { fs.Write(new FSItem('P') { Name = $"Modifiers[{i}]", Value = "null" }); } else if (Modifiers[i].EncounterModifier_ObjectID != 0) { fs.Write(new FSItem('P') { Name = $"Modifiers[{i}]", StaticID = Modifiers[i].EncounterModifier_ObjectID.ToString() }); } else if (!fs.ObjSet.Contains(Modifiers[i].GetHashCode())) { fs.ObjSet.Add(Modifiers[i].GetHashCode()); Modifiers[i].Save(fs, $"Modifiers[{i}]", "", ((uint)Modifiers[i].GetHashCode()).ToString(), ""); } else { fs.Write(new FSItem('P') { Name = $"Modifiers[{i}]", Hash = ((uint)Modifiers[i].GetHashCode()).ToString() }); }; }
				fs.Write(new FSItem('E') { Name = "Modifiers", FieldID = "2E7CE157AC01C642" });
			}
			// ID is written as a "Long" and skipped when zero.
			if (ID != 0) {
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
			}
			// The record is named "Name" but holds the numeric Name_TagID, not text.
			if (Name_TagID != 0) {
				fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
			}
			// As with Name, the "Description" record stores the tag ID value.
			if (Description_TagID != 0) {
				fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
			}
			// Sustenance is written last among the fields and, like the other ints, skipped when
			// zero.
			if (Sustenance != 0) {
				fs.Write(new FSItem('P') { Name = "Sustenance", FieldType = "Int", FieldID = "67DEA7628601ECC8", Value = Sustenance.ToString() });
			}
			// The closing record repeats objName and objID from the header, so each nested Save
			// leaves the stream balanced before its caller moves on to the next element.
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
		#endregion
		#region Load
		/// <summary>
		/// Loads FoodType [6FDEA75A2501E928] from a loaded file.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			// A missing file makes the call return without changes, so the object keeps whatever
			// state it already had.
			if (File.Exists(fileName)) {
				// The whole file is read into memory as bytes before parsing. The using block
				// disposes the loader once Load(l) returns or throws.
				using (FileStringLoader l = new FileStringLoader(File.ReadAllBytes(fileName), prg)) { Load(l); }
			}
		}
		/// <summary>
		/// Loads FoodType [6FDEA75A2501E928] from file.
		/// </summary>
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			// Gives the loader the path itself rather than preloaded bytes. A missing file again
			// returns silently.
			if (File.Exists(fileName)) {
				// Parsing is the same Load(l) path that Load uses, so both entry points fill the
				// object the same way.
				using (FileStringLoader l = new FileStringLoader(fileName, prg)) { Load(l); }
			}
		}
		#endregion
	}
}
