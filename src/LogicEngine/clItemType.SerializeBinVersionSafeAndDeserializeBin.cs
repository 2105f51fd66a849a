/*
 * Converts a clItemType to and from binary through GBufferWriter and GBufferReader, using two
 * layouts. SerializeBinVersionSafe writes a type name, a field count, and then each field as two
 * key strings, an end offset and the value. DeserializeBinVersionSafe reads that count and passes
 * each field to DeserializeFieldVersionSafe, which dispatches through ReadField or jumps past
 * fields it does not know. DeserializeBin instead reads raw values in one fixed order with no
 * headers. Both paths encode references to other objects the same way: -1 for null, -2 plus a
 * static ID, or a hash ID whose body follows only the first time that object appears in the
 * buffer.
 */
using System;
using LogicEngine;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

namespace LogicEngine
{
	public partial class clItemType : Asset, IPackable, IClonable
	{
		/// <summary>
		/// Writes the self-describing layout that DeserializeBinVersionSafe reads back. Every field
		/// block has the same shape: a key from Utils.GetHash over two numbers, a key from
		/// Utils.GetHash over the field name and type name, an Int32 slot holding the absolute end
		/// position of the block, and then the value. Blocks must stay in this order and match the
		/// count of 21 written up front, because the reader loops exactly that many times.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			// The leading type name is not read by DeserializeBinVersionSafe itself. For nested
			// objects, the reference branch of a parent reader consumes it with br.ReadString()
			// and passes it to ClassCreator.Create, so DeserializeBinVersionSafe starts at the
			// count below.
			bw.Write("clItemType");
			// Field count: one block each for ID, Name, Description, Rarity, Groups, Biomes,
			// SpawnSeasons, SpawnQuantity, MaxSpawnQuantity, FaceParts, FaceChanges, UseAbilities,
			// ConsumeAbilities, Recipes, Toxicity, Taste, RemovedAfterConsume, UseImmediately,
			// Realm, ConsumeLines and Modifiers. Adding or removing a block without changing this
			// number desynchronises the reader.
			bw.Write(21);
			// First lookup key, read back as hashID in DeserializeFieldVersionSafe and tried first
			// against ReadField.
			bw.Write( Utils.GetHash(3854986338613201393L, 8L ) );
			// Second lookup key, built from the field name and type name. It is read back as
			// hashName and used as the fallback key when hashID is not in ReadField.
			bw.Write( Utils.GetHash("ID", "long") );
			// Reserves a slot for the end offset by writing the current position as a placeholder.
			// It is overwritten once the value's size is known.
			int startPosition = bw.Position;
			bw.Write(startPosition);
			bw.Write(this.ID);
			// Back-patch: note where the value ended, jump back to overwrite the placeholder with
			// that absolute position, then return to the end so the next block follows. Example:
			// if the slot sits at 100, the Int32 placeholder takes 100..104 and the Int64 ID takes
			// 104..112, so 112 is stored at 100. A reader that cannot handle this field sets its
			// position to 112 and lands on the next block.
			int finishPosition = bw.Position;
			bw.Position = startPosition;
			bw.Write(finishPosition);
			bw.Position = finishPosition;
			
			bw.Write( Utils.GetHash(8034326776488789977L, 8L ) );
			bw.Write( Utils.GetHash("Name", "long") );
			startPosition = bw.Position;
			bw.Write(startPosition);
			bw.Write(this.Name_TagID);
			finishPosition = bw.Position;
			bw.Position = startPosition;
			bw.Write(finishPosition);
			bw.Position = finishPosition;
			
			bw.Write( Utils.GetHash(1699941084605888104L, 8L ) );
			bw.Write( Utils.GetHash("Description", "long") );
			startPosition = bw.Position;
			bw.Write(startPosition);
			bw.Write(this.Description_TagID);
			finishPosition = bw.Position;
			bw.Position = startPosition;
			bw.Write(finishPosition);
			bw.Position = finishPosition;
			
			// The Rarity block uses the single-reference encoding. Getting the type-name key wrong
			// would make older readers fall back to the name key or skip the field.
			bw.Write( Utils.GetHash(3927949533628516919L, 8611596524963923615L ) );
			bw.Write( Utils.GetHash("Rarity", "clRarity") );
			startPosition = bw.Position;
			bw.Write(startPosition);
			// A null reference is written as -1. An object with a nonzero Static_ObjectID is
			// written as -2 followed by that ID, and its body is not written, because the reader
			// resolves it from ClassCreator.StaticObjects.
			if (this.Rarity == null) bw.Write(-1);
			else if( this.Rarity.Static_ObjectID != 0) {
				bw.Write(-2);
				bw.Write (this.Rarity.Static_ObjectID);
			}
			else {
				// Any other object is identified by its HashID, and its full body follows only if
				// this writer has not yet written that hash.
				int hashCode = this.Rarity.HashID;
				bw.Write(hashCode);
				if (!bw.ContainSavedObject(hashCode))
				{
					// The hash is registered before the nested object is serialized. A cycle
					// leading back to the same object then writes just the hash instead of
					// recursing without end.
					bw.AddToSaveObject(hashCode);
					Rarity.SerializeBinVersionSafe(bw);
				}
			}
			finishPosition = bw.Position;
			bw.Position = startPosition;
			bw.Write(finishPosition);
			bw.Position = finishPosition;
			
			bw.Write( Utils.GetHash(6876495394723114435L, 6719989662309351103L ) );
			// List blocks write -1 for a null list, otherwise the element count followed by one
			// reference per element. An empty list writes a count of 0 and no elements.
			bw.Write( Utils.GetHash("Groups", "List<clItemGroup>") );
			startPosition = bw.Position;
			bw.Write(startPosition);
			if (this.Groups == null) bw.Write(-1);
			else {
				bw.Write(this.Groups.Count);
				for (int i = 0; i < this.Groups.Count; i++)
				{
					// Elements use the same three-way reference encoding as Rarity. Example: if
					// Groups holds the same object twice with HashID h, the output is h plus its
					// body, then h alone. The reader hands back the same instance for both slots.
					if (this.Groups[i] == null) bw.Write(-1);
					else if( this.Groups[i].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write (this.Groups[i].Static_ObjectID);
					}
					else {
						int hashCode = this.Groups[i].HashID;
						bw.Write(hashCode);
						if (!bw.ContainSavedObject(hashCode))
						{
							bw.AddToSaveObject(hashCode);
							Groups[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			finishPosition = bw.Position;
			bw.Position = startPosition;
			bw.Write(finishPosition);
			bw.Position = finishPosition;
			
			bw.Write( Utils.GetHash(6269821322869500314L, 7963073074583192681L ) );
			bw.Write( Utils.GetHash("Biomes", "List<clBiomeType>") );
			startPosition = bw.Position;
			bw.Write(startPosition);
			if (this.Biomes == null) bw.Write(-1);
			else {
				bw.Write(this.Biomes.Count);
				for (int i = 0; i < this.Biomes.Count; i++)
				{
					if (this.Biomes[i] == null) bw.Write(-1);
					else if( this.Biomes[i].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write (this.Biomes[i].Static_ObjectID);
					}
					else {
						int hashCode = this.Biomes[i].HashID;
						bw.Write(hashCode);
						if (!bw.ContainSavedObject(hashCode))
						{
							bw.AddToSaveObject(hashCode);
							Biomes[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			finishPosition = bw.Position;
			bw.Position = startPosition;
			bw.Write(finishPosition);
			bw.Position = finishPosition;
			
			bw.Write( Utils.GetHash(5130070316235699246L, 8588829918543060351L ) );
			bw.Write( Utils.GetHash("SpawnSeasons", "List<Season>") );
			startPosition = bw.Position;
			bw.Write(startPosition);
			if (this.SpawnSeasons == null) bw.Write(-1);
			else {
				bw.Write(this.SpawnSeasons.Count);
				for (int i = 0; i < this.SpawnSeasons.Count; i++)
				{
					if (this.SpawnSeasons[i] == null) bw.Write(-1);
					else if( this.SpawnSeasons[i].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write (this.SpawnSeasons[i].Static_ObjectID);
					}
					else {
						int hashCode = this.SpawnSeasons[i].HashID;
						bw.Write(hashCode);
						if (!bw.ContainSavedObject(hashCode))
						{
							bw.AddToSaveObject(hashCode);
							SpawnSeasons[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			finishPosition = bw.Position;
			bw.Position = startPosition;
			bw.Write(finishPosition);
			bw.Position = finishPosition;
			
			// Scalar blocks write the plain value between the end-offset slot and the back-patch,
			// so an int block spans 4 value bytes after the slot.
			bw.Write( Utils.GetHash(2845742599476778655L, 1L ) );
			bw.Write( Utils.GetHash("SpawnQuantity", "int") );
			startPosition = bw.Position;
			bw.Write(startPosition);
			bw.Write(this.SpawnQuantity);
			finishPosition = bw.Position;
			bw.Position = startPosition;
			bw.Write(finishPosition);
			bw.Position = finishPosition;
			
			bw.Write( Utils.GetHash(1034465571724740959L, 1L ) );
			bw.Write( Utils.GetHash("MaxSpawnQuantity", "int") );
			startPosition = bw.Position;
			bw.Write(startPosition);
			bw.Write(this.MaxSpawnQuantity);
			finishPosition = bw.Position;
			bw.Position = startPosition;
			bw.Write(finishPosition);
			bw.Position = finishPosition;
			
			bw.Write( Utils.GetHash(127016907092683931L, 7638995191707756206L ) );
			bw.Write( Utils.GetHash("FaceParts", "List<clFacePart>") );
			startPosition = bw.Position;
			bw.Write(startPosition);
			if (this.FaceParts == null) bw.Write(-1);
			else {
				bw.Write(this.FaceParts.Count);
				for (int i = 0; i < this.FaceParts.Count; i++)
				{
					if (this.FaceParts[i] == null) bw.Write(-1);
					else if( this.FaceParts[i].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write (this.FaceParts[i].Static_ObjectID);
					}
					else {
						int hashCode = this.FaceParts[i].HashID;
						bw.Write(hashCode);
						if (!bw.ContainSavedObject(hashCode))
						{
							bw.AddToSaveObject(hashCode);
							FaceParts[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			finishPosition = bw.Position;
			bw.Position = startPosition;
			bw.Write(finishPosition);
			bw.Position = finishPosition;
			
			bw.Write( Utils.GetHash(2166228055859833423L, 2875857494914205074L ) );
			bw.Write( Utils.GetHash("FaceChanges", "List<FaceChange>") );
			startPosition = bw.Position;
			bw.Write(startPosition);
			if (this.FaceChanges == null) bw.Write(-1);
			else {
				bw.Write(this.FaceChanges.Count);
				for (int i = 0; i < this.FaceChanges.Count; i++)
				{
					if (this.FaceChanges[i] == null) bw.Write(-1);
					else if( this.FaceChanges[i].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write (this.FaceChanges[i].Static_ObjectID);
					}
					else {
						int hashCode = this.FaceChanges[i].HashID;
						bw.Write(hashCode);
						if (!bw.ContainSavedObject(hashCode))
						{
							bw.AddToSaveObject(hashCode);
							FaceChanges[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			finishPosition = bw.Position;
			bw.Position = startPosition;
			bw.Write(finishPosition);
			bw.Position = finishPosition;
			
			bw.Write( Utils.GetHash(8632249389269719357L, 1549457072735065385L ) );
			bw.Write( Utils.GetHash("UseAbilities", "List<Ability>") );
			startPosition = bw.Position;
			bw.Write(startPosition);
			if (this.UseAbilities == null) bw.Write(-1);
			else {
				bw.Write(this.UseAbilities.Count);
				for (int i = 0; i < this.UseAbilities.Count; i++)
				{
					if (this.UseAbilities[i] == null) bw.Write(-1);
					else if( this.UseAbilities[i].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write (this.UseAbilities[i].Static_ObjectID);
					}
					else {
						int hashCode = this.UseAbilities[i].HashID;
						bw.Write(hashCode);
						if (!bw.ContainSavedObject(hashCode))
						{
							bw.AddToSaveObject(hashCode);
							UseAbilities[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			finishPosition = bw.Position;
			bw.Position = startPosition;
			bw.Write(finishPosition);
			bw.Position = finishPosition;
			
			bw.Write( Utils.GetHash(3876448251787943187L, 1549457072735065385L ) );
			bw.Write( Utils.GetHash("ConsumeAbilities", "List<Ability>") );
			startPosition = bw.Position;
			bw.Write(startPosition);
			if (this.ConsumeAbilities == null) bw.Write(-1);
			else {
				bw.Write(this.ConsumeAbilities.Count);
				for (int i = 0; i < this.ConsumeAbilities.Count; i++)
				{
					if (this.ConsumeAbilities[i] == null) bw.Write(-1);
					else if( this.ConsumeAbilities[i].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write (this.ConsumeAbilities[i].Static_ObjectID);
					}
					else {
						int hashCode = this.ConsumeAbilities[i].HashID;
						bw.Write(hashCode);
						if (!bw.ContainSavedObject(hashCode))
						{
							bw.AddToSaveObject(hashCode);
							ConsumeAbilities[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			finishPosition = bw.Position;
			bw.Position = startPosition;
			bw.Write(finishPosition);
			bw.Position = finishPosition;
			
			bw.Write( Utils.GetHash(1690890392783913044L, 1114429389728217530L ) );
			bw.Write( Utils.GetHash("Recipes", "List<Recipe>") );
			startPosition = bw.Position;
			bw.Write(startPosition);
			if (this.Recipes == null) bw.Write(-1);
			else {
				bw.Write(this.Recipes.Count);
				for (int i = 0; i < this.Recipes.Count; i++)
				{
					if (this.Recipes[i] == null) bw.Write(-1);
					else if( this.Recipes[i].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write (this.Recipes[i].Static_ObjectID);
					}
					else {
						int hashCode = this.Recipes[i].HashID;
						bw.Write(hashCode);
						if (!bw.ContainSavedObject(hashCode))
						{
							bw.AddToSaveObject(hashCode);
							Recipes[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			finishPosition = bw.Position;
			bw.Position = startPosition;
			bw.Write(finishPosition);
			bw.Position = finishPosition;
			
			bw.Write( Utils.GetHash(1666047469424828355L, 1L ) );
			bw.Write( Utils.GetHash("Toxicity", "int") );
			startPosition = bw.Position;
			bw.Write(startPosition);
			bw.Write(this.Toxicity);
			finishPosition = bw.Position;
			bw.Position = startPosition;
			bw.Write(finishPosition);
			bw.Position = finishPosition;
			
			bw.Write( Utils.GetHash(3879430642081053948L, 1L ) );
			bw.Write( Utils.GetHash("Taste", "int") );
			startPosition = bw.Position;
			bw.Write(startPosition);
			bw.Write(this.Taste);
			finishPosition = bw.Position;
			bw.Position = startPosition;
			bw.Write(finishPosition);
			bw.Position = finishPosition;
			
			bw.Write( Utils.GetHash(3899833001839780818L, 3L ) );
			bw.Write( Utils.GetHash("RemovedAfterConsume", "bool") );
			startPosition = bw.Position;
			bw.Write(startPosition);
			bw.Write(this.RemovedAfterConsume);
			finishPosition = bw.Position;
			bw.Position = startPosition;
			bw.Write(finishPosition);
			bw.Position = finishPosition;
			
			bw.Write( Utils.GetHash(5608835304862688502L, 3L ) );
			bw.Write( Utils.GetHash("UseImmediately", "bool") );
			startPosition = bw.Position;
			bw.Write(startPosition);
			bw.Write(this.UseImmediately);
			finishPosition = bw.Position;
			bw.Position = startPosition;
			bw.Write(finishPosition);
			bw.Position = finishPosition;
			
			// Realm is a single reference like Rarity, encoded the same way.
			bw.Write( Utils.GetHash(9093266506216755273L, 562188601866175443L ) );
			bw.Write( Utils.GetHash("Realm", "CreatureRealm") );
			startPosition = bw.Position;
			bw.Write(startPosition);
			if (this.Realm == null) bw.Write(-1);
			else if( this.Realm.Static_ObjectID != 0) {
				bw.Write(-2);
				bw.Write (this.Realm.Static_ObjectID);
			}
			else {
				int hashCode = this.Realm.HashID;
				bw.Write(hashCode);
				if (!bw.ContainSavedObject(hashCode))
				{
					bw.AddToSaveObject(hashCode);
					Realm.SerializeBinVersionSafe(bw);
				}
			}
			finishPosition = bw.Position;
			bw.Position = startPosition;
			bw.Write(finishPosition);
			bw.Position = finishPosition;
			
			bw.Write( Utils.GetHash(6877923214186592648L, 2194180313092016425L ) );
			bw.Write( Utils.GetHash("ConsumeLines", "List<SpeechLine>") );
			startPosition = bw.Position;
			bw.Write(startPosition);
			if (this.ConsumeLines == null) bw.Write(-1);
			else {
				bw.Write(this.ConsumeLines.Count);
				for (int i = 0; i < this.ConsumeLines.Count; i++)
				{
					if (this.ConsumeLines[i] == null) bw.Write(-1);
					else if( this.ConsumeLines[i].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write (this.ConsumeLines[i].Static_ObjectID);
					}
					else {
						int hashCode = this.ConsumeLines[i].HashID;
						bw.Write(hashCode);
						if (!bw.ContainSavedObject(hashCode))
						{
							bw.AddToSaveObject(hashCode);
							ConsumeLines[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			finishPosition = bw.Position;
			bw.Position = startPosition;
			bw.Write(finishPosition);
			bw.Position = finishPosition;
			
			// Last of the 21 blocks; nothing follows it in this object's output.
			bw.Write( Utils.GetHash(3349799989521008194L, 6162353374760494304L ) );
			bw.Write( Utils.GetHash("Modifiers", "List<EncounterModifier>") );
			startPosition = bw.Position;
			bw.Write(startPosition);
			if (this.Modifiers == null) bw.Write(-1);
			else {
				bw.Write(this.Modifiers.Count);
				for (int i = 0; i < this.Modifiers.Count; i++)
				{
					if (this.Modifiers[i] == null) bw.Write(-1);
					else if( this.Modifiers[i].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write (this.Modifiers[i].Static_ObjectID);
					}
					else {
						int hashCode = this.Modifiers[i].HashID;
						bw.Write(hashCode);
						if (!bw.ContainSavedObject(hashCode))
						{
							bw.AddToSaveObject(hashCode);
							Modifiers[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			finishPosition = bw.Position;
			bw.Position = startPosition;
			bw.Write(finishPosition);
			bw.Position = finishPosition;
		}

		/// <summary>
		/// A missing file is ignored silently, leaving every field unchanged; no error is reported.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				this.DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		/// <summary>
		/// Same as DeserializeFromBinFile, but the bytes go through Utils.DecompressData before
		/// being read.
		/// </summary>
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				this.DeserializeBin(Utils.DecompressData (File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// Wraps the bytes in a reader at position 0 and disposes of it once the positional read
		/// returns.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using (var reader = new GBufferReader(data, position: 0))
			{
				this.DeserializeBin(reader);
			}
		}

		/// <summary>
		/// Decompresses first, then reads positionally from offset 0.
		/// </summary>
		public override void DeserializeBinZip(byte[] data)
		{
			using (var reader = new GBufferReader(Utils.DecompressData (data), position: 0))
			{
				this.DeserializeBin(reader);
			}
		}

		/// <summary>
		/// Positional reader: no type name, count, keys or end offsets are read. Every value is
		/// consumed in a fixed order, so that order is the format; reordering or inserting reads
		/// here breaks existing data. Nested objects found by hash are still read with
		/// DeserializeBinVersionSafe.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int hashCode = 0;
			int count = 0;
			// ID, Name_TagID and Description_TagID are each 8-byte values read back to back.
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			// The reference marker mirrors the writer: -1 gives null, and -2 is followed by an
			// Int64 static ID. Any other value is a hash that is either already known to this
			// reader or followed by a type name and a body.
			hashCode = br.ReadInt32();
			if (hashCode == -1) Rarity = null;
			else if (hashCode == -2) {
				long objID = br.ReadInt64();
				// A static ID of 0, or one missing from ClassCreator.StaticObjects, yields null
				// rather than an exception.
				if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID) ) {
					Rarity = (clRarity)ClassCreator.StaticObjects[objID];
				} else Rarity = null;
			}
			else if (br.ContainReadObject(hashCode)) Rarity = (clRarity)br.GetReadObject(hashCode);
			else {
				// The type name read here picks the concrete class. If Create returns null or an
				// object that is not a clRarity, the `as` cast yields null and no body is read.
				Rarity = ClassCreator.Create(br.ReadString()) as clRarity;
				if (Rarity != null)
				{
					// The object is registered under its hash before its body is read, so a
					// reference back to it from inside that body resolves to this same instance.
					br.AddToReadObject(hashCode, Rarity);
					Rarity.DeserializeBinVersionSafe(br);
				}
			}
			
			// A count of -1 sets the list to null; 0 gives a new empty list. Any existing list is
			// replaced, not appended to.
			count = br.ReadInt32();
			if (count == -1) {
				this.Groups = null;
			}
			else
			{
				// Each element goes through the same marker logic as Rarity. Unresolved statics
				// and failed creations add null, so the list length always equals count.
				Groups = new List<clItemGroup>();
				for (int i = 0; i < count; i++)
				{
					hashCode = br.ReadInt32();
					if (hashCode == -1) Groups.Add(null);
					else if (hashCode == -2) {
						long objID = br.ReadInt64();
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID) ) {
							Groups.Add((clItemGroup)ClassCreator.StaticObjects[objID]);
						} else Groups.Add(null);
					}
					else if (br.ContainReadObject(hashCode)) Groups.Add((clItemGroup)br.GetReadObject(hashCode));
					else {
						// A newly seen element is registered before its body is read, which keeps
						// shared and cyclic references pointing at one instance.
						var readObject = ClassCreator.Create(br.ReadString()) as clItemGroup;
						if (readObject != null)
						{
							br.AddToReadObject(hashCode, readObject);
							readObject.DeserializeBinVersionSafe(br);
						}
						Groups.Add(readObject);
					}
				}
			}
			
			// Biomes, SpawnSeasons, FaceParts, FaceChanges, UseAbilities, ConsumeAbilities,
			// Recipes, ConsumeLines and Modifiers below repeat this list pattern, each casting to
			// its own element type.
			count = br.ReadInt32();
			if (count == -1) {
				this.Biomes = null;
			}
			else
			{
				Biomes = new List<clBiomeType>();
				for (int i = 0; i < count; i++)
				{
					hashCode = br.ReadInt32();
					if (hashCode == -1) Biomes.Add(null);
					else if (hashCode == -2) {
						long objID = br.ReadInt64();
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID) ) {
							Biomes.Add((clBiomeType)ClassCreator.StaticObjects[objID]);
						} else Biomes.Add(null);
					}
					else if (br.ContainReadObject(hashCode)) Biomes.Add((clBiomeType)br.GetReadObject(hashCode));
					else {
						var readObject = ClassCreator.Create(br.ReadString()) as clBiomeType;
						if (readObject != null)
						{
							br.AddToReadObject(hashCode, readObject);
							readObject.DeserializeBinVersionSafe(br);
						}
						Biomes.Add(readObject);
					}
				}
			}
			
			count = br.ReadInt32();
			if (count == -1) {
				this.SpawnSeasons = null;
			}
			else
			{
				SpawnSeasons = new List<Season>();
				for (int i = 0; i < count; i++)
				{
					hashCode = br.ReadInt32();
					if (hashCode == -1) SpawnSeasons.Add(null);
					else if (hashCode == -2) {
						long objID = br.ReadInt64();
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID) ) {
							SpawnSeasons.Add((Season)ClassCreator.StaticObjects[objID]);
						} else SpawnSeasons.Add(null);
					}
					else if (br.ContainReadObject(hashCode)) SpawnSeasons.Add((Season)br.GetReadObject(hashCode));
					else {
						var readObject = ClassCreator.Create(br.ReadString()) as Season;
						if (readObject != null)
						{
							br.AddToReadObject(hashCode, readObject);
							readObject.DeserializeBinVersionSafe(br);
						}
						SpawnSeasons.Add(readObject);
					}
				}
			}
			// The two int fields sit between SpawnSeasons and FaceParts, matching the position of
			// their blocks in SerializeBinVersionSafe.
			SpawnQuantity = br.ReadInt32();
			MaxSpawnQuantity = br.ReadInt32();
			
			count = br.ReadInt32();
			if (count == -1) {
				this.FaceParts = null;
			}
			else
			{
				FaceParts = new List<clFacePart>();
				for (int i = 0; i < count; i++)
				{
					hashCode = br.ReadInt32();
					if (hashCode == -1) FaceParts.Add(null);
					else if (hashCode == -2) {
						long objID = br.ReadInt64();
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID) ) {
							FaceParts.Add((clFacePart)ClassCreator.StaticObjects[objID]);
						} else FaceParts.Add(null);
					}
					else if (br.ContainReadObject(hashCode)) FaceParts.Add((clFacePart)br.GetReadObject(hashCode));
					else {
						var readObject = ClassCreator.Create(br.ReadString()) as clFacePart;
						if (readObject != null)
						{
							br.AddToReadObject(hashCode, readObject);
							readObject.DeserializeBinVersionSafe(br);
						}
						FaceParts.Add(readObject);
					}
				}
			}
			
			count = br.ReadInt32();
			if (count == -1) {
				this.FaceChanges = null;
			}
			else
			{
				FaceChanges = new List<FaceChange>();
				for (int i = 0; i < count; i++)
				{
					hashCode = br.ReadInt32();
					if (hashCode == -1) FaceChanges.Add(null);
					else if (hashCode == -2) {
						long objID = br.ReadInt64();
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID) ) {
							FaceChanges.Add((FaceChange)ClassCreator.StaticObjects[objID]);
						} else FaceChanges.Add(null);
					}
					else if (br.ContainReadObject(hashCode)) FaceChanges.Add((FaceChange)br.GetReadObject(hashCode));
					else {
						var readObject = ClassCreator.Create(br.ReadString()) as FaceChange;
						if (readObject != null)
						{
							br.AddToReadObject(hashCode, readObject);
							readObject.DeserializeBinVersionSafe(br);
						}
						FaceChanges.Add(readObject);
					}
				}
			}
			
			count = br.ReadInt32();
			if (count == -1) {
				this.UseAbilities = null;
			}
			else
			{
				UseAbilities = new List<Ability>();
				for (int i = 0; i < count; i++)
				{
					hashCode = br.ReadInt32();
					if (hashCode == -1) UseAbilities.Add(null);
					else if (hashCode == -2) {
						long objID = br.ReadInt64();
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID) ) {
							UseAbilities.Add((Ability)ClassCreator.StaticObjects[objID]);
						} else UseAbilities.Add(null);
					}
					else if (br.ContainReadObject(hashCode)) UseAbilities.Add((Ability)br.GetReadObject(hashCode));
					else {
						var readObject = ClassCreator.Create(br.ReadString()) as Ability;
						if (readObject != null)
						{
							br.AddToReadObject(hashCode, readObject);
							readObject.DeserializeBinVersionSafe(br);
						}
						UseAbilities.Add(readObject);
					}
				}
			}
			
			count = br.ReadInt32();
			if (count == -1) {
				this.ConsumeAbilities = null;
			}
			else
			{
				ConsumeAbilities = new List<Ability>();
				for (int i = 0; i < count; i++)
				{
					hashCode = br.ReadInt32();
					if (hashCode == -1) ConsumeAbilities.Add(null);
					else if (hashCode == -2) {
						long objID = br.ReadInt64();
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID) ) {
							ConsumeAbilities.Add((Ability)ClassCreator.StaticObjects[objID]);
						} else ConsumeAbilities.Add(null);
					}
					else if (br.ContainReadObject(hashCode)) ConsumeAbilities.Add((Ability)br.GetReadObject(hashCode));
					else {
						var readObject = ClassCreator.Create(br.ReadString()) as Ability;
						if (readObject != null)
						{
							br.AddToReadObject(hashCode, readObject);
							readObject.DeserializeBinVersionSafe(br);
						}
						ConsumeAbilities.Add(readObject);
					}
				}
			}
			
			count = br.ReadInt32();
			if (count == -1) {
				this.Recipes = null;
			}
			else
			{
				Recipes = new List<Recipe>();
				for (int i = 0; i < count; i++)
				{
					hashCode = br.ReadInt32();
					if (hashCode == -1) Recipes.Add(null);
					else if (hashCode == -2) {
						long objID = br.ReadInt64();
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID) ) {
							Recipes.Add((Recipe)ClassCreator.StaticObjects[objID]);
						} else Recipes.Add(null);
					}
					else if (br.ContainReadObject(hashCode)) Recipes.Add((Recipe)br.GetReadObject(hashCode));
					else {
						var readObject = ClassCreator.Create(br.ReadString()) as Recipe;
						if (readObject != null)
						{
							br.AddToReadObject(hashCode, readObject);
							readObject.DeserializeBinVersionSafe(br);
						}
						Recipes.Add(readObject);
					}
				}
			}
			// Two Int32 values followed by two booleans, read in the writer's block order.
			Toxicity = br.ReadInt32();
			Taste = br.ReadInt32();
			RemovedAfterConsume = br.ReadBool();
			UseImmediately = br.ReadBool();
			// Realm is a single reference, read with the same marker rules as Rarity.
			hashCode = br.ReadInt32();
			if (hashCode == -1) Realm = null;
			else if (hashCode == -2) {
				long objID = br.ReadInt64();
				if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID) ) {
					Realm = (CreatureRealm)ClassCreator.StaticObjects[objID];
				} else Realm = null;
			}
			else if (br.ContainReadObject(hashCode)) Realm = (CreatureRealm)br.GetReadObject(hashCode);
			else {
				Realm = ClassCreator.Create(br.ReadString()) as CreatureRealm;
				if (Realm != null)
				{
					br.AddToReadObject(hashCode, Realm);
					Realm.DeserializeBinVersionSafe(br);
				}
			}
			
			count = br.ReadInt32();
			if (count == -1) {
				this.ConsumeLines = null;
			}
			else
			{
				ConsumeLines = new List<SpeechLine>();
				for (int i = 0; i < count; i++)
				{
					hashCode = br.ReadInt32();
					if (hashCode == -1) ConsumeLines.Add(null);
					else if (hashCode == -2) {
						long objID = br.ReadInt64();
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID) ) {
							ConsumeLines.Add((SpeechLine)ClassCreator.StaticObjects[objID]);
						} else ConsumeLines.Add(null);
					}
					else if (br.ContainReadObject(hashCode)) ConsumeLines.Add((SpeechLine)br.GetReadObject(hashCode));
					else {
						var readObject = ClassCreator.Create(br.ReadString()) as SpeechLine;
						if (readObject != null)
						{
							br.AddToReadObject(hashCode, readObject);
							readObject.DeserializeBinVersionSafe(br);
						}
						ConsumeLines.Add(readObject);
					}
				}
			}
			
			// Last positional read; the reader is left just after the Modifiers data.
			count = br.ReadInt32();
			if (count == -1) {
				this.Modifiers = null;
			}
			else
			{
				Modifiers = new List<EncounterModifier>();
				for (int i = 0; i < count; i++)
				{
					hashCode = br.ReadInt32();
					if (hashCode == -1) Modifiers.Add(null);
					else if (hashCode == -2) {
						long objID = br.ReadInt64();
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID) ) {
							Modifiers.Add((EncounterModifier)ClassCreator.StaticObjects[objID]);
						} else Modifiers.Add(null);
					}
					else if (br.ContainReadObject(hashCode)) Modifiers.Add((EncounterModifier)br.GetReadObject(hashCode));
					else {
						var readObject = ClassCreator.Create(br.ReadString()) as EncounterModifier;
						if (readObject != null)
						{
							br.AddToReadObject(hashCode, readObject);
							readObject.DeserializeBinVersionSafe(br);
						}
						Modifiers.Add(readObject);
					}
				}
			}
		}

		/// <summary>
		/// Builds a new clItemType from bytes laid out for DeserializeBin, starting at offset 0.
		/// </summary>
		public static clItemType DeserializeObject(byte[] data)
		{
			using (var reader = new GBufferReader(data, position: 0))
			{
				return DeserializeObject(reader);
			}
		}

		/// <summary>
		/// Returns a fresh instance filled by the positional reader. Exceptions from reading are
		/// not caught here.
		/// </summary>
		public static clItemType DeserializeObject(GBufferReader br)
		{
			clItemType readObject = new clItemType();
			readObject.DeserializeBin(br);
			return readObject;
		}
		
		/// <summary>
		/// Reads the count written by SerializeBinVersionSafe and then that many field blocks, in
		/// whatever order they appear. It returns false if any exception occurs.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			var result = true;
			try
			{
				// For nested objects, the type name has already been consumed by the caller, so
				// the count is the first value here.
				int count = br.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					this.DeserializeFieldVersionSafe(br);
				}
			}
			catch(System.Exception exception)
			{
				result = false;
				Error.AddError(exception.Message);
			}
			return result;
		}
		
		/// <summary>
		/// Reads one field block. The value is handed to the ReadField entry for the first key,
		/// then to the entry for the name-and-type key; if neither matches, the value is skipped.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// Both keys come back as strings, matching the two Utils.GetHash values the writer put
			// before each value.
			var hashID = br.ReadString();
			var hashName = br.ReadString();
			// Despite its name, this is the absolute end position of the block written by the
			// back-patch, not a byte count.
			var fieldLength = br.ReadInt32();
			// A matched ReadField entry must consume exactly the value's bytes. This path does not
			// seek to fieldLength, so over- or under-reading misaligns the next block.
			if (ReadField.ContainsKey(hashID)) 
			{
				ReadField[hashID](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashID clItemType." + hashName + " not found. Try load by hashName...");
			// Fallback for data whose first key no longer matches but whose field name and type
			// still map to a known reader.
			if (ReadField.ContainsKey(hashName)) 
			{
				ReadField[hashName](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashName clItemType." + hashName + " not found. Goto next field.");
			// Unknown field: jumping to the stored end position skips its value and leaves the
			// reader at the next block's header.
			br.Position = fieldLength;
		}

		/// <summary>
		/// Decompresses the file contents and reads the self-describing layout; a missing file is
		/// ignored.
		/// </summary>
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				this.DeserializeBinVersionSafe(Utils.DecompressData (File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// Reads the self-describing layout from an uncompressed file; a missing file is ignored.
		/// </summary>
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}

		/// <summary>
		/// Reads from offset 0, where the count is expected first. The success flag from the reader
		/// overload is discarded.
		/// </summary>
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (var reader = new GBufferReader(data, position: 0))
			{
				this.DeserializeBinVersionSafe(reader);
			}
		}

		/// <summary>
		/// Decompresses the data, then reads it as in the byte-array overload; the success flag is
		/// likewise dropped.
		/// </summary>
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (var reader = new GBufferReader(Utils.DecompressData (data), position: 0))
			{
				this.DeserializeBinVersionSafe(reader);
			}
		}
		
		/// <summary>
		/// Creates a clItemType from self-describing bytes that start at offset 0.
		/// </summary>
		public static clItemType DeserializeObjectVersionSafe(byte[] data)
		{
			using (var reader = new GBufferReader(data, position: 0))
			{
				return DeserializeObjectVersionSafe(reader);
			}
		}
		
		/// <summary>
		/// Always returns the new instance, even when DeserializeBinVersionSafe returned false.
		/// Failures show up only in Error and in fields left at their defaults.
		/// </summary>
		public static clItemType DeserializeObjectVersionSafe(GBufferReader br)
		{
			var readObject = new clItemType();
			readObject.DeserializeBinVersionSafe(br);
			return readObject;
		}
	}
}
