/*
 * Converts an item type to and from two storage shapes: a flat list of string-keyed dictionaries,
 * and a binary stream. Pack adds one dictionary per object to a shared list and returns a
 * "TypeName#number" reference string. It stamps each object with the pass's packID, so repeated or
 * cyclic references reuse the same entry. UnPack reverses this, using objList as a shared
 * index-to-instance map. SerializeBin writes fields in a fixed order, tagging each referenced
 * object as null, static or hashed, and writes a hashed object's body only the first time that
 * writer sees its hash. The remaining methods wrap these in byte arrays, optional compression and
 * file writes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.IO;
using System.Reflection.Emit;
using UnityEngine;

namespace LogicEngine	
{
    public partial class clItemType : Asset, IPackable,  IClonable
	{
		/// <summary>
		/// Resets content fields to empty or zero, then lets the base class reset its own state.
		/// Lists are emptied in place rather than replaced, so a list that was null stays null.
		/// </summary>
		public override void Clear()
		{
			this.Rarity.Clear();
			if(this.Groups != null)	this.Groups.Clear();
			if(this.Biomes != null)	this.Biomes.Clear();
			if(this.SpawnSeasons != null)	this.SpawnSeasons.Clear();
			this.SpawnQuantity = 0;
			this.MaxSpawnQuantity = 0;
			if(this.FaceParts != null)	this.FaceParts.Clear();
			if(this.FaceChanges != null)	this.FaceChanges.Clear();
			if(this.UseAbilities != null)	this.UseAbilities.Clear();
			if(this.ConsumeAbilities != null)	this.ConsumeAbilities.Clear();
			if(this.Recipes != null)	this.Recipes.Clear();
			this.Toxicity = 0;
			this.Taste = 0;
			this.RemovedAfterConsume = false;
			this.UseImmediately = false;
			this.Realm.Clear();
			if(this.ConsumeLines != null)	this.ConsumeLines.Clear();
			if(this.Modifiers != null)	this.Modifiers.Clear();
			base.Clear();
		}
		/// <summary>
		/// Clone, CloneObject and CloneParent all go through the same copy constructor; they differ
		/// only in the static return type each caller or interface expects.
		/// </summary>
		public clItemType Clone()
		{
			return new clItemType(this);
		}
		public object CloneObject()
		{
			return new clItemType(this);
		}
		public Asset CloneParent()
		{
			return new clItemType(this);
		}
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            // A fresh tick count serves as the pass ID, so Pack_ID stamps left from an earlier
            // pass do not match and every object is packed again into this new list.
            long packID = DateTime.Now.Ticks;
            Pack(packList, packID);
            return packList;
        }
        /// <summary>
        /// Returns a reference string rather than the data: "clItemType#" plus either the static
        /// object ID or the index of this object's dictionary in packList.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
			string classType = (GetType()).Name;
            // Objects registered in ClassCreator.StaticObjects are referenced by their static ID
            // and never copied into the list; a nonzero Static_ObjectID that is not registered
            // falls through and is packed in full.
            if (this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID))
            {
				return classType + "#" + this.Static_ObjectID;
            }
			// Already packed in this pass: return the existing index instead of adding a second
			// entry. This is also what stops cyclic references from recursing forever.
			if (this.Pack_ID == packID)
			{
				return classType + "#" + this.Pack_Num;
			}
			Dictionary<string, object> data = new Dictionary<string, object>();
			// The dictionary is added and Pack_ID/Pack_Num are set before any child is packed, so
			// a child that refers back to this item hits the check above. It also puts this root's
			// entry ahead of all its children, which is why UnPackObject starts at entry 0.
			int Pack_Num = Global.AddItem(packList, data); this.Pack_ID = packID; this.Pack_Num = Pack_Num; data["Pack_Num"] = Pack_Num;
			// IDs are stored as decimal strings, e.g. ID 42 becomes "42"; UnPack turns them back
			// into numbers with Convert.ToInt64.
			data["ID"] = this.ID.ToString();
			// The key depends on Name being set, but the value stored is the tag ID, not the text.
			if (this.Name != null) data["Name"] = this.Name_TagID.ToString();
			if (this.Description != null) data["Description"] = this.Description_TagID.ToString();
			if (this.Rarity != null) data["Rarity"] = this.Rarity.Pack(packList, packID);
			// Each list becomes a list of child reference strings in the same order. A null list
			// leaves the key out, while an empty list is written as an empty list, so UnPack can
			// tell the two apart.
			if(this.Groups != null) { List<object> datas = new List<object>(); foreach(clItemGroup obj in this.Groups) { datas.Add(obj.Pack(packList, packID)); } data["Groups"] = datas; }
			if(this.Biomes != null) { List<object> datas = new List<object>(); foreach(clBiomeType obj in this.Biomes) { datas.Add(obj.Pack(packList, packID)); } data["Biomes"] = datas; }
			if(this.SpawnSeasons != null) { List<object> datas = new List<object>(); foreach(Season obj in this.SpawnSeasons) { datas.Add(obj.Pack(packList, packID)); } data["SpawnSeasons"] = datas; }
			// Zero numbers are left out to keep entries small; on unpack a missing key leaves the
			// field at whatever the new instance starts with.
			if (this.SpawnQuantity != 0) data["SpawnQuantity"] = this.SpawnQuantity;
			if (this.MaxSpawnQuantity != 0) data["MaxSpawnQuantity"] = this.MaxSpawnQuantity;
			if(this.FaceParts != null) { List<object> datas = new List<object>(); foreach(clFacePart obj in this.FaceParts) { datas.Add(obj.Pack(packList, packID)); } data["FaceParts"] = datas; }
			if(this.FaceChanges != null) { List<object> datas = new List<object>(); foreach(FaceChange obj in this.FaceChanges) { datas.Add(obj.Pack(packList, packID)); } data["FaceChanges"] = datas; }
			if(this.UseAbilities != null) { List<object> datas = new List<object>(); foreach(Ability obj in this.UseAbilities) { datas.Add(obj.Pack(packList, packID)); } data["UseAbilities"] = datas; }
			if(this.ConsumeAbilities != null) { List<object> datas = new List<object>(); foreach(Ability obj in this.ConsumeAbilities) { datas.Add(obj.Pack(packList, packID)); } data["ConsumeAbilities"] = datas; }
			if(this.Recipes != null) { List<object> datas = new List<object>(); foreach(Recipe obj in this.Recipes) { datas.Add(obj.Pack(packList, packID)); } data["Recipes"] = datas; }
			if (this.Toxicity != 0) data["Toxicity"] = this.Toxicity;
			if (this.Taste != 0) data["Taste"] = this.Taste;
			// Flags are always written, false included.
			data["RemovedAfterConsume"] = this.RemovedAfterConsume;
			data["UseImmediately"] = this.UseImmediately;
			if (this.Realm != null) data["Realm"] = this.Realm.Pack(packList, packID);
			if(this.ConsumeLines != null) { List<object> datas = new List<object>(); foreach(SpeechLine obj in this.ConsumeLines) { datas.Add(obj.Pack(packList, packID)); } data["ConsumeLines"] = datas; }
			if(this.Modifiers != null) { List<object> datas = new List<object>(); foreach(EncounterModifier obj in this.Modifiers) { datas.Add(obj.Pack(packList, packID)); } data["Modifiers"] = datas; }
			return classType + "#" + Pack_Num;
		}
        /// <summary>
        /// Rebuilds an item from a list produced by PackObject, treating entry 0 as the root;
        /// returns null for a null or empty list or a null first entry.
        /// </summary>
        public static clItemType UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0)
            {
                // A fresh index-to-instance map shared by every nested UnPack call of this load,
                // so each list entry becomes exactly one object.
                Dictionary<Int32, object> objList = new Dictionary<Int32, object>();
                Dictionary<string, object> dt = packList[0];
                if (dt != null)
                    return UnPack(packList, 0, objList) as clItemType;
            }
            return null;
        }
		/// <summary>
		/// Resolves id to an instance. Values with any bit set above the low 32 are looked up as
		/// static object IDs; smaller values are indexes into packList. Example: id 3 reads
		/// packList[3], while an unregistered static ID or an index past the end returns null.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<Int32, object> objList)
		{
			if ((id >> 32) != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id)) 
					return ClassCreator.StaticObjects[id];
			}
			else
			{
				int pack_num = (int)id;
				// An entry already built in this load is returned as is, so shared or cyclic
				// references end up pointing at one instance.
				if (objList.TryGetValue(pack_num, out object obj))
					return obj;
				if(pack_num < packList.Count)
				{
					Dictionary<string, object> data;
					data = packList[pack_num];
					clItemType result = new clItemType();
					// Registered before its fields are read, so children that refer back to this
					// entry receive this same, still-filling instance instead of recursing.
					objList[pack_num] = result;
					if(data.TryGetValue("Pack_Num", out obj)) result.Pack_Num = Convert.ToInt32(obj);
					if(data.TryGetValue("ID", out obj)) result.ID = Convert.ToInt64(obj);
					if(data.TryGetValue("Name", out obj)) result.Name_TagID = (long)Convert.ToInt64(obj);
					if(data.TryGetValue("Description", out obj)) result.Description_TagID = (long)Convert.ToInt64(obj);
					// Nested values are the reference strings written by Pack. ClassCreator.UnPack
					// resolves them through the same packList and objList, and the as-cast yields
					// null if the resolved object is of another type.
					if(data.TryGetValue("Rarity", out obj)) result.Rarity = ClassCreator.UnPack(obj, packList, objList) as clRarity;
					// A present key builds a new list sized to the stored count; an absent key
					// leaves the list as the constructor made it.
					if(data.TryGetValue("Groups", out obj)) {  List<object> datas = (List<object>)obj; result.Groups = new List<clItemGroup>(datas.Count); foreach(object obj2 in datas) { result.Groups.Add(ClassCreator.UnPack(obj2, packList, objList) as clItemGroup); } }
					if(data.TryGetValue("Biomes", out obj)) {  List<object> datas = (List<object>)obj; result.Biomes = new List<clBiomeType>(datas.Count); foreach(object obj2 in datas) { result.Biomes.Add(ClassCreator.UnPack(obj2, packList, objList) as clBiomeType); } }
					if(data.TryGetValue("SpawnSeasons", out obj)) {  List<object> datas = (List<object>)obj; result.SpawnSeasons = new List<Season>(datas.Count); foreach(object obj2 in datas) { result.SpawnSeasons.Add(ClassCreator.UnPack(obj2, packList, objList) as Season); } }
					if(data.TryGetValue("SpawnQuantity", out obj)) result.SpawnQuantity = Convert.ToInt32(obj);
					if(data.TryGetValue("MaxSpawnQuantity", out obj)) result.MaxSpawnQuantity = Convert.ToInt32(obj);
					if(data.TryGetValue("FaceParts", out obj)) {  List<object> datas = (List<object>)obj; result.FaceParts = new List<clFacePart>(datas.Count); foreach(object obj2 in datas) { result.FaceParts.Add(ClassCreator.UnPack(obj2, packList, objList) as clFacePart); } }
					if(data.TryGetValue("FaceChanges", out obj)) {  List<object> datas = (List<object>)obj; result.FaceChanges = new List<FaceChange>(datas.Count); foreach(object obj2 in datas) { result.FaceChanges.Add(ClassCreator.UnPack(obj2, packList, objList) as FaceChange); } }
					if(data.TryGetValue("UseAbilities", out obj)) {  List<object> datas = (List<object>)obj; result.UseAbilities = new List<Ability>(datas.Count); foreach(object obj2 in datas) { result.UseAbilities.Add(ClassCreator.UnPack(obj2, packList, objList) as Ability); } }
					if(data.TryGetValue("ConsumeAbilities", out obj)) {  List<object> datas = (List<object>)obj; result.ConsumeAbilities = new List<Ability>(datas.Count); foreach(object obj2 in datas) { result.ConsumeAbilities.Add(ClassCreator.UnPack(obj2, packList, objList) as Ability); } }
					if(data.TryGetValue("Recipes", out obj)) {  List<object> datas = (List<object>)obj; result.Recipes = new List<Recipe>(datas.Count); foreach(object obj2 in datas) { result.Recipes.Add(ClassCreator.UnPack(obj2, packList, objList) as Recipe); } }
					if(data.TryGetValue("Toxicity", out obj)) result.Toxicity = Convert.ToInt32(obj);
					if(data.TryGetValue("Taste", out obj)) result.Taste = Convert.ToInt32(obj);
					if(data.TryGetValue("RemovedAfterConsume", out obj)) result.RemovedAfterConsume = Convert.ToBoolean(obj);
					if(data.TryGetValue("UseImmediately", out obj)) result.UseImmediately = Convert.ToBoolean(obj);
					if(data.TryGetValue("Realm", out obj)) result.Realm = ClassCreator.UnPack(obj, packList, objList) as CreatureRealm;
					if(data.TryGetValue("ConsumeLines", out obj)) {  List<object> datas = (List<object>)obj; result.ConsumeLines = new List<SpeechLine>(datas.Count); foreach(object obj2 in datas) { result.ConsumeLines.Add(ClassCreator.UnPack(obj2, packList, objList) as SpeechLine); } }
					if(data.TryGetValue("Modifiers", out obj)) {  List<object> datas = (List<object>)obj; result.Modifiers = new List<EncounterModifier>(datas.Count); foreach(object obj2 in datas) { result.Modifiers.Add(ClassCreator.UnPack(obj2, packList, objList) as EncounterModifier); } }
					return result;
				}					
			}
			return null;
		}		
		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		public override byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		/// <summary>
		/// Writes the item in a fixed field order that any reader must follow exactly; adding,
		/// removing or reordering writes changes the format. The stream starts with the class name,
		/// so it records which type follows.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("clItemType");
			bw.Write(this.ID);
			bw.Write(this.Name_TagID);
			bw.Write(this.Description_TagID);
			// Reference encoding used for every object field and list element: int -1 for null,
			// int -2 followed by the static ID for static objects, otherwise the object's HashID
			// followed by its body the first time this writer sees that hash. Example: a rarity
			// shared with another item in the same stream is written in full once; later
			// occurrences are just its HashID.
			if (Rarity == null) 
			{
				bw.Write((int)-1);
			}
			else if (Rarity.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write(Rarity.Static_ObjectID);
			}
			else
			{
				int hashID = Rarity.HashID;
				bw.Write((int)hashID);
				if (!bw.ContainSavedObject(hashID)) 
				{
					// Recording the hash before recursing means a path that leads back to this
					// object writes only the hash, which stops cycles.
					bw.AddToSaveObject(hashID);	
					Rarity.SerializeBin(bw);
				}
			}
			// Lists write -1 when null, otherwise their count and then one tagged reference per
			// element; an empty list writes just 0.
			if (this.Groups == null) 
			{
				bw.Write((int)-1);
			}
			else 
			{
				bw.Write((int)Groups.Count);
				for(int i=0; i<Groups.Count; i++) 
				{
					if (Groups[i] == null) 
					{
						bw.Write((int)-1);
					}
					else if (Groups[i].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write(Groups[i].Static_ObjectID);
					}
					else
					{
						int hashID = Groups[i].HashID;
						bw.Write((int)hashID);
						if (!bw.ContainSavedObject(hashID)) 
						{
							bw.AddToSaveObject(hashID);	
							Groups[i].SerializeBin(bw);
						}
					}
				}
			}
			if (this.Biomes == null) 
			{
				bw.Write((int)-1);
			}
			else 
			{
				bw.Write((int)Biomes.Count);
				for(int i=0; i<Biomes.Count; i++) 
				{
					if (Biomes[i] == null) 
					{
						bw.Write((int)-1);
					}
					else if (Biomes[i].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write(Biomes[i].Static_ObjectID);
					}
					else
					{
						int hashID = Biomes[i].HashID;
						bw.Write((int)hashID);
						if (!bw.ContainSavedObject(hashID)) 
						{
							bw.AddToSaveObject(hashID);	
							Biomes[i].SerializeBin(bw);
						}
					}
				}
			}
			if (this.SpawnSeasons == null) 
			{
				bw.Write((int)-1);
			}
			else 
			{
				bw.Write((int)SpawnSeasons.Count);
				for(int i=0; i<SpawnSeasons.Count; i++) 
				{
					if (SpawnSeasons[i] == null) 
					{
						bw.Write((int)-1);
					}
					else if (SpawnSeasons[i].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write(SpawnSeasons[i].Static_ObjectID);
					}
					else
					{
						int hashID = SpawnSeasons[i].HashID;
						bw.Write((int)hashID);
						if (!bw.ContainSavedObject(hashID)) 
						{
							bw.AddToSaveObject(hashID);	
							SpawnSeasons[i].SerializeBin(bw);
						}
					}
				}
			}
			// Plain values are written directly with no presence tag, so zero and false take the
			// same space as any other value.
			bw.Write(this.SpawnQuantity);
			bw.Write(this.MaxSpawnQuantity);
			if (this.FaceParts == null) 
			{
				bw.Write((int)-1);
			}
			else 
			{
				bw.Write((int)FaceParts.Count);
				for(int i=0; i<FaceParts.Count; i++) 
				{
					if (FaceParts[i] == null) 
					{
						bw.Write((int)-1);
					}
					else if (FaceParts[i].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write(FaceParts[i].Static_ObjectID);
					}
					else
					{
						int hashID = FaceParts[i].HashID;
						bw.Write((int)hashID);
						if (!bw.ContainSavedObject(hashID)) 
						{
							bw.AddToSaveObject(hashID);	
							FaceParts[i].SerializeBin(bw);
						}
					}
				}
			}
			if (this.FaceChanges == null) 
			{
				bw.Write((int)-1);
			}
			else 
			{
				bw.Write((int)FaceChanges.Count);
				for(int i=0; i<FaceChanges.Count; i++) 
				{
					if (FaceChanges[i] == null) 
					{
						bw.Write((int)-1);
					}
					else if (FaceChanges[i].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write(FaceChanges[i].Static_ObjectID);
					}
					else
					{
						int hashID = FaceChanges[i].HashID;
						bw.Write((int)hashID);
						if (!bw.ContainSavedObject(hashID)) 
						{
							bw.AddToSaveObject(hashID);	
							FaceChanges[i].SerializeBin(bw);
						}
					}
				}
			}
			if (this.UseAbilities == null) 
			{
				bw.Write((int)-1);
			}
			else 
			{
				bw.Write((int)UseAbilities.Count);
				for(int i=0; i<UseAbilities.Count; i++) 
				{
					if (UseAbilities[i] == null) 
					{
						bw.Write((int)-1);
					}
					else if (UseAbilities[i].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write(UseAbilities[i].Static_ObjectID);
					}
					else
					{
						int hashID = UseAbilities[i].HashID;
						bw.Write((int)hashID);
						if (!bw.ContainSavedObject(hashID)) 
						{
							bw.AddToSaveObject(hashID);	
							UseAbilities[i].SerializeBin(bw);
						}
					}
				}
			}
			if (this.ConsumeAbilities == null) 
			{
				bw.Write((int)-1);
			}
			else 
			{
				bw.Write((int)ConsumeAbilities.Count);
				for(int i=0; i<ConsumeAbilities.Count; i++) 
				{
					if (ConsumeAbilities[i] == null) 
					{
						bw.Write((int)-1);
					}
					else if (ConsumeAbilities[i].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write(ConsumeAbilities[i].Static_ObjectID);
					}
					else
					{
						int hashID = ConsumeAbilities[i].HashID;
						bw.Write((int)hashID);
						if (!bw.ContainSavedObject(hashID)) 
						{
							bw.AddToSaveObject(hashID);	
							ConsumeAbilities[i].SerializeBin(bw);
						}
					}
				}
			}
			if (this.Recipes == null) 
			{
				bw.Write((int)-1);
			}
			else 
			{
				bw.Write((int)Recipes.Count);
				for(int i=0; i<Recipes.Count; i++) 
				{
					if (Recipes[i] == null) 
					{
						bw.Write((int)-1);
					}
					else if (Recipes[i].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write(Recipes[i].Static_ObjectID);
					}
					else
					{
						int hashID = Recipes[i].HashID;
						bw.Write((int)hashID);
						if (!bw.ContainSavedObject(hashID)) 
						{
							bw.AddToSaveObject(hashID);	
							Recipes[i].SerializeBin(bw);
						}
					}
				}
			}
			bw.Write(this.Toxicity);
			bw.Write(this.Taste);
			bw.Write(this.RemovedAfterConsume);
			bw.Write(this.UseImmediately);
			// Realm uses the same single-reference encoding as Rarity.
			if (Realm == null) 
			{
				bw.Write((int)-1);
			}
			else if (Realm.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write(Realm.Static_ObjectID);
			}
			else
			{
				int hashID = Realm.HashID;
				bw.Write((int)hashID);
				if (!bw.ContainSavedObject(hashID)) 
				{
					bw.AddToSaveObject(hashID);	
					Realm.SerializeBin(bw);
				}
			}
			if (this.ConsumeLines == null) 
			{
				bw.Write((int)-1);
			}
			else 
			{
				bw.Write((int)ConsumeLines.Count);
				for(int i=0; i<ConsumeLines.Count; i++) 
				{
					if (ConsumeLines[i] == null) 
					{
						bw.Write((int)-1);
					}
					else if (ConsumeLines[i].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write(ConsumeLines[i].Static_ObjectID);
					}
					else
					{
						int hashID = ConsumeLines[i].HashID;
						bw.Write((int)hashID);
						if (!bw.ContainSavedObject(hashID)) 
						{
							bw.AddToSaveObject(hashID);	
							ConsumeLines[i].SerializeBin(bw);
						}
					}
				}
			}
			// Modifiers is the last field, so this item's data ends after its final element or the
			// -1 null marker.
			if (this.Modifiers == null) 
			{
				bw.Write((int)-1);
			}
			else 
			{
				bw.Write((int)Modifiers.Count);
				for(int i=0; i<Modifiers.Count; i++) 
				{
					if (Modifiers[i] == null) 
					{
						bw.Write((int)-1);
					}
					else if (Modifiers[i].Static_ObjectID != 0)
					{
						bw.Write((int)-2);
						bw.Write(Modifiers[i].Static_ObjectID);
					}
					else
					{
						int hashID = Modifiers[i].HashID;
						bw.Write((int)hashID);
						if (!bw.ContainSavedObject(hashID)) 
						{
							bw.AddToSaveObject(hashID);	
							Modifiers[i].SerializeBin(bw);
						}
					}
				}
			}
		}
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			// Writes the uncompressed version-safe bytes; File.WriteAllBytes replaces any existing
			// file.
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			// Compresses the version-safe bytes before writing them to the file.
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		/// <summary>
		/// A new writer per call, so the saved-object hash set starts empty and every hashed object
		/// is written in full the first time it appears.
		/// </summary>
		public override byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				// Same as the method above, with the bytes passed through Utils.CompressData
				// before returning.
				return Utils.CompressData(bw.ToArray());
			}
		}
	}
}
