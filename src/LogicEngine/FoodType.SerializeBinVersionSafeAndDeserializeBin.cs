/*
 * Writes a FoodType to a GBufferWriter as a self-describing series of field records, and reads it
 * back either from that layout or from a bare fixed-order layout. SerializeBinVersionSafe emits a
 * leading type name and a record count, then for each field a hash id, a hash name, a back-patched
 * end position and the value. DeserializeBinVersionSafe reads the count and hands each record to
 * DeserializeFieldVersionSafe, which dispatches through the ReadField map or skips to the stored
 * end position. DeserializeBin instead reads bare values in one fixed order. Both sides share one
 * reference encoding: -1 for null, -2 plus a static id resolved through
 * ClassCreator.StaticObjects, or a hash id whose object body is written inline only the first time
 * that id is seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.IO;

namespace LogicEngine
{
    public partial class FoodType : clItemType, IPackable, IClonable
    {
        #region MainCode
        /// <summary>
        /// Every field record follows one sequence: hash id, hash name, a placeholder, the value,
        /// then a seek back to overwrite the placeholder with the position where the value ended.
        /// The reader uses that end position to skip records it cannot map, so each new field must
        /// go through this reserve-write-patch sequence. The count written up front must equal the
        /// number of records that follow.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // pos holds where the current record's placeholder sits and pos1 where its data ended;
            // both are reused by every record.
            int pos = 0;
            int pos1 = 0;

            #region Interfaces
			// Версия класса
			bw.Write("FoodType");
			// DeserializeBinVersionSafe(GBufferReader) reads this int as the number of records to
			// loop over, and the byte[] overloads skip the type-name string just before it. The 22
			// matches the 22 record blocks below, so adding or removing a field means changing
			// this number too.
			bw.Write(22);

			// Входящие базовые классы
			bw.Write( Utils.GetHash( 3927949533628516919, 8611596524963923615 ));
			bw.Write(Utils.GetHash("Rarity", "clRarity"));
			// Writing the current position reserves a slot of the same int type that will later
			// hold the end position, before the value's length is known.
			pos = bw.Position;
			bw.Write(pos);	// Для размера
			// Reference encoding used by every object field: -1 for null; -2 and the
			// Static_ObjectID when that id is nonzero; otherwise the HashID, followed by the
			// object itself only if this writer has not saved that id yet.
			if (this.Rarity == null)
				bw.Write(-1);
			else
			if (this.Rarity.Static_ObjectID != 0)
			{
				// A nonzero static id takes priority over HashID and no body is written; on
				// reading, an id missing from ClassCreator.StaticObjects comes back as null.
				bw.Write(-2);
				bw.Write(this.Rarity.Static_ObjectID);
			}
			else
			{
				int ho = this.Rarity.HashID;
				bw.Write(ho);
				if (!bw.ContainSavedObject(ho))
				{
					// The id is registered before the nested call rather than after it, so a check
					// against the same id made during that call already finds it and writes only
					// the id.
					bw.AddToSaveObject(ho);
					// The nested object's bytes land inside this field's record, before the end
					// position is patched, so a reader that skips the record also skips them.
					this.Rarity.SerializeBinVersionSafe(bw);
				}
			}
			// Размер данных
			pos1 = bw.Position;
			// Worked example: if the placeholder was written at 100 and the value ended at 140,
			// the writer seeks to 100, overwrites the placeholder with 140, and returns to 140 to
			// continue. The stored number is an absolute end position, not a length, and the
			// reader jumps straight to it.
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;

			// Хеш член класса
			bw.Write( Utils.GetHash( 6876495394723114435, 6719989662309351103 ));
			bw.Write(Utils.GetHash("Groups", "List<clItemGroup>"));
			pos = bw.Position;
			bw.Write(pos);	// Для размера
			// A list writes -1 when null, otherwise its count followed by one reference entry per
			// element; an empty list writes 0 and no entries, and the reader turns that back into
			// an empty list rather than null.
			if (this.Groups == null)
				bw.Write(-1);
			else
			{
				// Example: Groups = [null, g1 with Static_ObjectID 7, g2 with Static_ObjectID 0
				// and HashID h] writes 3, -1, -2, 7, h and then g2's body, unless h was already
				// saved earlier in this stream.
				bw.Write(this.Groups.Count);
				for (int i = 0; i < this.Groups.Count; i++)
				{
					// A null element keeps its slot as -1, so element indexes survive the round
					// trip.
					if (this.Groups[i] == null)
						bw.Write(-1);
					else
					if (this.Groups[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(this.Groups[i].Static_ObjectID);
					}
					else
					{
						int ho = this.Groups[i].HashID;
						bw.Write(ho);
						if (!bw.ContainSavedObject(ho))
						{
							bw.AddToSaveObject(ho);
							this.Groups[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// Размер данных
			pos1 = bw.Position;
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;

			// Хеш член класса
			bw.Write( Utils.GetHash( 6269821322869500314, 7963073074583192681 ));
			// Biomes and the lists after it reuse the Groups layout unchanged; only the hash
			// values, the element type and the property differ.
			bw.Write(Utils.GetHash("Biomes", "List<clBiomeType>"));
			pos = bw.Position;
			bw.Write(pos);	// Для размера
			if (this.Biomes == null)
				bw.Write(-1);
			else
			{
				bw.Write(this.Biomes.Count);
				for (int i = 0; i < this.Biomes.Count; i++)
				{
					if (this.Biomes[i] == null)
						bw.Write(-1);
					else
					if (this.Biomes[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(this.Biomes[i].Static_ObjectID);
					}
					else
					{
						int ho = this.Biomes[i].HashID;
						bw.Write(ho);
						if (!bw.ContainSavedObject(ho))
						{
							bw.AddToSaveObject(ho);
							this.Biomes[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// Размер данных
			pos1 = bw.Position;
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;

			// Хеш член класса
			bw.Write( Utils.GetHash( 5130070316235699246, 8588829918543060351 ));
			// A Season with a nonzero Static_ObjectID is written as a reference only, so the
			// reading side must find it in ClassCreator.StaticObjects.
			bw.Write(Utils.GetHash("SpawnSeasons", "List<Season>"));
			pos = bw.Position;
			bw.Write(pos);	// Для размера
			if (this.SpawnSeasons == null)
				bw.Write(-1);
			else
			{
				bw.Write(this.SpawnSeasons.Count);
				for (int i = 0; i < this.SpawnSeasons.Count; i++)
				{
					if (this.SpawnSeasons[i] == null)
						bw.Write(-1);
					else
					if (this.SpawnSeasons[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(this.SpawnSeasons[i].Static_ObjectID);
					}
					else
					{
						int ho = this.SpawnSeasons[i].HashID;
						bw.Write(ho);
						if (!bw.ContainSavedObject(ho))
						{
							bw.AddToSaveObject(ho);
							this.SpawnSeasons[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// Размер данных
			pos1 = bw.Position;
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;

			// Хеш член класса
			bw.Write( Utils.GetHash( 2845742599476778655, 1 ));
			// Plain value fields skip the reference scheme: the record is just the two hashes, the
			// end position and the raw value.
			bw.Write(Utils.GetHash("SpawnQuantity", "int"));
			pos = bw.Position;
			bw.Write(pos);	// Для размера
			bw.Write(this.SpawnQuantity);
			// Размер данных
			pos1 = bw.Position;
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;

			// Хеш член класса
			bw.Write( Utils.GetHash( 1034465571724740959, 1 ));
			bw.Write(Utils.GetHash("MaxSpawnQuantity", "int"));
			pos = bw.Position;
			bw.Write(pos);	// Для размера
			// MaxSpawnQuantity is written independently of SpawnQuantity; nothing here checks one
			// against the other.
			bw.Write(this.MaxSpawnQuantity);
			// Размер данных
			pos1 = bw.Position;
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;

			// Хеш член класса
			bw.Write( Utils.GetHash( 127016907092683931, 7638995191707756206 ));
			// FaceParts elements follow the same null, static and hash branches as Groups.
			bw.Write(Utils.GetHash("FaceParts", "List<clFacePart>"));
			pos = bw.Position;
			bw.Write(pos);	// Для размера
			if (this.FaceParts == null)
				bw.Write(-1);
			else
			{
				bw.Write(this.FaceParts.Count);
				for (int i = 0; i < this.FaceParts.Count; i++)
				{
					if (this.FaceParts[i] == null)
						bw.Write(-1);
					else
					if (this.FaceParts[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(this.FaceParts[i].Static_ObjectID);
					}
					else
					{
						int ho = this.FaceParts[i].HashID;
						bw.Write(ho);
						if (!bw.ContainSavedObject(ho))
						{
							bw.AddToSaveObject(ho);
							this.FaceParts[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// Размер данных
			pos1 = bw.Position;
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;

			// Хеш член класса
			bw.Write( Utils.GetHash( 2166228055859833423, 2875857494914205074 ));
			bw.Write(Utils.GetHash("FaceChanges", "List<FaceChange>"));
			pos = bw.Position;
			bw.Write(pos);	// Для размера
			if (this.FaceChanges == null)
				bw.Write(-1);
			else
			{
				bw.Write(this.FaceChanges.Count);
				for (int i = 0; i < this.FaceChanges.Count; i++)
				{
					if (this.FaceChanges[i] == null)
						bw.Write(-1);
					else
					if (this.FaceChanges[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(this.FaceChanges[i].Static_ObjectID);
					}
					else
					{
						int ho = this.FaceChanges[i].HashID;
						bw.Write(ho);
						if (!bw.ContainSavedObject(ho))
						{
							bw.AddToSaveObject(ho);
							this.FaceChanges[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// Размер данных
			pos1 = bw.Position;
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;

			// Хеш член класса
			bw.Write( Utils.GetHash( 8632249389269719357, 1549457072735065385 ));
			// UseAbilities and ConsumeAbilities pass the same second value and differ only in the
			// first. An Ability in both lists is written in full only under UseAbilities, because
			// it is saved first; ConsumeAbilities then carries just its HashID.
			bw.Write(Utils.GetHash("UseAbilities", "List<Ability>"));
			pos = bw.Position;
			bw.Write(pos);	// Для размера
			if (this.UseAbilities == null)
				bw.Write(-1);
			else
			{
				bw.Write(this.UseAbilities.Count);
				for (int i = 0; i < this.UseAbilities.Count; i++)
				{
					if (this.UseAbilities[i] == null)
						bw.Write(-1);
					else
					if (this.UseAbilities[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(this.UseAbilities[i].Static_ObjectID);
					}
					else
					{
						int ho = this.UseAbilities[i].HashID;
						bw.Write(ho);
						if (!bw.ContainSavedObject(ho))
						{
							bw.AddToSaveObject(ho);
							this.UseAbilities[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// Размер данных
			pos1 = bw.Position;
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;

			// Хеш член класса
			bw.Write( Utils.GetHash( 3876448251787943187, 1549457072735065385 ));
			bw.Write(Utils.GetHash("ConsumeAbilities", "List<Ability>"));
			pos = bw.Position;
			bw.Write(pos);	// Для размера
			if (this.ConsumeAbilities == null)
				bw.Write(-1);
			else
			{
				bw.Write(this.ConsumeAbilities.Count);
				for (int i = 0; i < this.ConsumeAbilities.Count; i++)
				{
					if (this.ConsumeAbilities[i] == null)
						bw.Write(-1);
					else
					if (this.ConsumeAbilities[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(this.ConsumeAbilities[i].Static_ObjectID);
					}
					else
					{
						int ho = this.ConsumeAbilities[i].HashID;
						bw.Write(ho);
						if (!bw.ContainSavedObject(ho))
						{
							bw.AddToSaveObject(ho);
							this.ConsumeAbilities[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// Размер данных
			pos1 = bw.Position;
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;

			// Хеш член класса
			bw.Write( Utils.GetHash( 1690890392783913044, 1114429389728217530 ));
			bw.Write(Utils.GetHash("Recipes", "List<Recipe>"));
			pos = bw.Position;
			bw.Write(pos);	// Для размера
			if (this.Recipes == null)
				bw.Write(-1);
			else
			{
				bw.Write(this.Recipes.Count);
				for (int i = 0; i < this.Recipes.Count; i++)
				{
					if (this.Recipes[i] == null)
						bw.Write(-1);
					else
					if (this.Recipes[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(this.Recipes[i].Static_ObjectID);
					}
					else
					{
						int ho = this.Recipes[i].HashID;
						bw.Write(ho);
						if (!bw.ContainSavedObject(ho))
						{
							bw.AddToSaveObject(ho);
							this.Recipes[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// Размер данных
			pos1 = bw.Position;
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;

			// Хеш член класса
			bw.Write( Utils.GetHash( 1666047469424828355, 1 ));
			bw.Write(Utils.GetHash("Toxicity", "int"));
			pos = bw.Position;
			bw.Write(pos);	// Для размера
			bw.Write(this.Toxicity);
			// Размер данных
			pos1 = bw.Position;
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;

			// Хеш член класса
			bw.Write( Utils.GetHash( 3879430642081053948, 1 ));
			bw.Write(Utils.GetHash("Taste", "int"));
			pos = bw.Position;
			bw.Write(pos);	// Для размера
			bw.Write(this.Taste);
			// Размер данных
			pos1 = bw.Position;
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;

			// Хеш член класса
			bw.Write( Utils.GetHash( 3899833001839780818, 3 ));
			// A bool field uses the same record layout; whatever width Write(bool) produces, the
			// end position lets the reader skip it.
			bw.Write(Utils.GetHash("RemovedAfterConsume", "bool"));
			pos = bw.Position;
			bw.Write(pos);	// Для размера
			bw.Write(this.RemovedAfterConsume);
			// Размер данных
			pos1 = bw.Position;
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;

			// Хеш член класса
			bw.Write( Utils.GetHash( 5608835304862688502, 3 ));
			bw.Write(Utils.GetHash("UseImmediately", "bool"));
			pos = bw.Position;
			bw.Write(pos);	// Для размера
			bw.Write(this.UseImmediately);
			// Размер данных
			pos1 = bw.Position;
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;

			// Хеш член класса
			bw.Write( Utils.GetHash( 9093266506216755273, 562188601866175443 ));
			// Realm is a single reference encoded like Rarity, with no count in front.
			bw.Write(Utils.GetHash("Realm", "CreatureRealm"));
			pos = bw.Position;
			bw.Write(pos);	// Для размера
			if (this.Realm == null)
				bw.Write(-1);
			else
			if (this.Realm.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.Realm.Static_ObjectID);
			}
			else
			{
				int ho = this.Realm.HashID;
				bw.Write(ho);
				if (!bw.ContainSavedObject(ho))
				{
					bw.AddToSaveObject(ho);
					this.Realm.SerializeBinVersionSafe(bw);
				}
			}
			// Размер данных
			pos1 = bw.Position;
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;

			// Хеш член класса
			bw.Write( Utils.GetHash( 6877923214186592648, 2194180313092016425 ));
			// ConsumeLines follows the list layout; a SpeechLine already saved by an earlier field
			// is written here as its HashID only.
			bw.Write(Utils.GetHash("ConsumeLines", "List<SpeechLine>"));
			pos = bw.Position;
			bw.Write(pos);	// Для размера
			if (this.ConsumeLines == null)
				bw.Write(-1);
			else
			{
				bw.Write(this.ConsumeLines.Count);
				for (int i = 0; i < this.ConsumeLines.Count; i++)
				{
					if (this.ConsumeLines[i] == null)
						bw.Write(-1);
					else
					if (this.ConsumeLines[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(this.ConsumeLines[i].Static_ObjectID);
					}
					else
					{
						int ho = this.ConsumeLines[i].HashID;
						bw.Write(ho);
						if (!bw.ContainSavedObject(ho))
						{
							bw.AddToSaveObject(ho);
							this.ConsumeLines[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// Размер данных
			pos1 = bw.Position;
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;

			// Хеш член класса
			bw.Write( Utils.GetHash( 3349799989521008194, 6162353374760494304 ));
			bw.Write(Utils.GetHash("Modifiers", "List<EncounterModifier>"));
			pos = bw.Position;
			bw.Write(pos);	// Для размера
			if (this.Modifiers == null)
				bw.Write(-1);
			else
			{
				bw.Write(this.Modifiers.Count);
				for (int i = 0; i < this.Modifiers.Count; i++)
				{
					if (this.Modifiers[i] == null)
						bw.Write(-1);
					else
					if (this.Modifiers[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(this.Modifiers[i].Static_ObjectID);
					}
					else
					{
						int ho = this.Modifiers[i].HashID;
						bw.Write(ho);
						if (!bw.ContainSavedObject(ho))
						{
							bw.AddToSaveObject(ho);
							this.Modifiers[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// Размер данных
			pos1 = bw.Position;
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;

			// Хеш член класса
			bw.Write( Utils.GetHash( 3854986338613201393, 8 ));
			bw.Write(Utils.GetHash("ID", "long"));
			pos = bw.Position;
			bw.Write(pos);	// Для размера
			bw.Write(this.ID);
			// Размер данных
			pos1 = bw.Position;
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;

			// Хеш член класса
			bw.Write( Utils.GetHash( 8034326776488789977, 8 ));
			// Name and Description records carry Name_TagID and Description_TagID under the names
			// "Name" and "Description", so the record name differs from the property that supplies
			// the value.
			bw.Write(Utils.GetHash("Name", "long"));
			pos = bw.Position;
			bw.Write(pos);	// Для размера
			bw.Write(this.Name_TagID);
			// Размер данных
			pos1 = bw.Position;
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;

			// Хеш член класса
			bw.Write( Utils.GetHash( 1699941084605888104, 8 ));
			bw.Write(Utils.GetHash("Description", "long"));
			pos = bw.Position;
			bw.Write(pos);	// Для размера
			bw.Write(this.Description_TagID);
			// Размер данных
			pos1 = bw.Position;
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;

			// Хеш член класса
			bw.Write( Utils.GetHash( 7484603672333249736, 1 ));
			// Sustenance is the 22nd and final record, which is what the count written at the
			// start relies on.
			bw.Write(Utils.GetHash("Sustenance", "int"));
			pos = bw.Position;
			bw.Write(pos);	// Для размера
			bw.Write(this.Sustenance);
			// Размер данных
			pos1 = bw.Position;
			bw.Position = pos;
			bw.Write(pos1);
			bw.Position = pos1;
            #endregion
        }
        #region Deserialize
        /// <summary>
        /// A missing file returns silently and leaves the current field values as they were;
        /// otherwise the whole file is read into memory and parsed with the fixed-order reader.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (!File.Exists(fileName)) return;
            DeserializeBin(File.ReadAllBytes(fileName));
        }
        /// <summary>
        /// Same path as DeserializeFromBinFile, but the file bytes pass through
        /// Utils.DecompressData first.
        /// </summary>
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (!File.Exists(fileName)) return;
            DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
        /// <summary>
        /// The leading type-name string is read and discarded, not compared with anything, before
        /// the fields are parsed.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Decompresses first, then skips the type-name string the same way DeserializeBin(byte[])
        /// does.
        /// </summary>
        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Reads fields in a fixed order with no hash ids or end positions, so the sequence of
        /// reads is the whole format: every field must be present, and inserting or reordering a
        /// read shifts every read after it. References use the same -1, -2 and id scheme as the
        /// writer, and the reader keeps its own id table.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int i = 0;
            int cnt = 0;
            #region Interfaces
            // Входящие базовые классы
            i = br.ReadInt32();
            // -1 leaves Rarity null; -2 means a static object, and its 64-bit id is looked up in
            // ClassCreator.StaticObjects, where a zero or unknown id also gives null.
            if (i == -1)
                this.Rarity = null;
            else
            if (i == -2)
            {
                Int64 ho = br.ReadInt64();
                // The direct cast throws InvalidCastException if the static object under this id
                // is not a clRarity.
                if (ho != 0 && ClassCreator.StaticObjects.ContainsKey(ho))
                    this.Rarity = (clRarity)ClassCreator.StaticObjects[ho];
                else
                    this.Rarity = null;
            }
            else
            if (br.ContainReadObject(i))
                this.Rarity = (clRarity)br.GetReadObject(i);
            else
            {
                // First sighting of this id: the next string names the concrete type and
                // ClassCreator.Create builds it. The as cast yields null if no object is built or
                // it is not a clRarity, and in that case Rarity stays null.
                this.Rarity = ClassCreator.Create(br.ReadString()) as clRarity;
                if (this.Rarity != null)
                {
                    // Registering before the nested DeserializeBin means lookups for the same id
                    // made while the body is read resolve to this instance instead of building
                    // another.
                    br.AddToReadObject(i, this.Rarity);
                    this.Rarity.DeserializeBin(br);
                }
            }
            // A count of -1 restores a null list and 0 an empty one. Worked example: 2, -2, 7, -1
            // rebuilds [StaticObjects[7], null], with the first entry also null if 7 is not
            // registered.
            cnt = br.ReadInt32();
            if (cnt == -1)
                this.Groups = null;
            else
            {
                this.Groups = new List<clItemGroup>();
                for (int j = 0; j < cnt; j++)
                {
                    i = br.ReadInt32();
                    if (i == -1)
                        this.Groups.Add(null);
                    else
                    if (i == -2)
                    {
                        Int64 ho = br.ReadInt64();
                        // The direct cast throws if the static object under this id is not a
                        // clItemGroup.
                        if (ho != 0 && ClassCreator.StaticObjects.ContainsKey(ho))
                            this.Groups.Add((clItemGroup)ClassCreator.StaticObjects[ho]);
                        else
                            this.Groups.Add(null);
                    }
                    else
                    if (br.ContainReadObject(i))
                        this.Groups.Add((clItemGroup)br.GetReadObject(i));
                    else
                    {
                        clItemGroup value = ClassCreator.Create(br.ReadString()) as clItemGroup;
                        if (value != null)
                        {
                            br.AddToReadObject(i, value);
                            value.DeserializeBin(br);
                        }
                        // The value is appended even when it is null, so the list keeps exactly
                        // cnt entries and indexes match the written list.
                        this.Groups.Add(value);
                    }
                }
            }
            cnt = br.ReadInt32();
            if (cnt == -1)
                this.Biomes = null;
            else
            {
                // Each list gets a new instance here; a previous Biomes list is replaced, not
                // merged.
                this.Biomes = new List<clBiomeType>();
                for (int j = 0; j < cnt; j++)
                {
                    i = br.ReadInt32();
                    if (i == -1)
                        this.Biomes.Add(null);
                    else
                    if (i == -2)
                    {
                        Int64 ho = br.ReadInt64();
                        if (ho != 0 && ClassCreator.StaticObjects.ContainsKey(ho))
                            this.Biomes.Add((clBiomeType)ClassCreator.StaticObjects[ho]);
                        else
                            this.Biomes.Add(null);
                    }
                    else
                    if (br.ContainReadObject(i))
                        this.Biomes.Add((clBiomeType)br.GetReadObject(i));
                    else
                    {
                        clBiomeType value = ClassCreator.Create(br.ReadString()) as clBiomeType;
                        if (value != null)
                        {
                            br.AddToReadObject(i, value);
                            value.DeserializeBin(br);
                        }
                        this.Biomes.Add(value);
                    }
                }
            }
            cnt = br.ReadInt32();
            if (cnt == -1)
                this.SpawnSeasons = null;
            else
            {
                // A Season id already read earlier comes back as the same instance through
                // GetReadObject.
                this.SpawnSeasons = new List<Season>();
                for (int j = 0; j < cnt; j++)
                {
                    i = br.ReadInt32();
                    if (i == -1)
                        this.SpawnSeasons.Add(null);
                    else
                    if (i == -2)
                    {
                        Int64 ho = br.ReadInt64();
                        if (ho != 0 && ClassCreator.StaticObjects.ContainsKey(ho))
                            this.SpawnSeasons.Add((Season)ClassCreator.StaticObjects[ho]);
                        else
                            this.SpawnSeasons.Add(null);
                    }
                    else
                    if (br.ContainReadObject(i))
                        this.SpawnSeasons.Add((Season)br.GetReadObject(i));
                    else
                    {
                        Season value = ClassCreator.Create(br.ReadString()) as Season;
                        if (value != null)
                        {
                            br.AddToReadObject(i, value);
                            value.DeserializeBin(br);
                        }
                        this.SpawnSeasons.Add(value);
                    }
                }
            }
            // SpawnQuantity and MaxSpawnQuantity are bare Int32 reads with no count or marker in
            // front.
            this.SpawnQuantity = br.ReadInt32();
            this.MaxSpawnQuantity = br.ReadInt32();
            cnt = br.ReadInt32();
            if (cnt == -1)
                this.FaceParts = null;
            else
            {
                // FaceParts is rebuilt with the same element branches as Groups.
                this.FaceParts = new List<clFacePart>();
                for (int j = 0; j < cnt; j++)
                {
                    i = br.ReadInt32();
                    if (i == -1)
                        this.FaceParts.Add(null);
                    else
                    if (i == -2)
                    {
                        Int64 ho = br.ReadInt64();
                        if (ho != 0 && ClassCreator.StaticObjects.ContainsKey(ho))
                            this.FaceParts.Add((clFacePart)ClassCreator.StaticObjects[ho]);
                        else
                            this.FaceParts.Add(null);
                    }
                    else
                    if (br.ContainReadObject(i))
                        this.FaceParts.Add((clFacePart)br.GetReadObject(i));
                    else
                    {
                        clFacePart value = ClassCreator.Create(br.ReadString()) as clFacePart;
                        if (value != null)
                        {
                            br.AddToReadObject(i, value);
                            value.DeserializeBin(br);
                        }
                        this.FaceParts.Add(value);
                    }
                }
            }
            cnt = br.ReadInt32();
            if (cnt == -1)
                this.FaceChanges = null;
            else
            {
                // FaceChanges entries whose type name does not produce a FaceChange are stored as
                // null.
                this.FaceChanges = new List<FaceChange>();
                for (int j = 0; j < cnt; j++)
                {
                    i = br.ReadInt32();
                    if (i == -1)
                        this.FaceChanges.Add(null);
                    else
                    if (i == -2)
                    {
                        Int64 ho = br.ReadInt64();
                        if (ho != 0 && ClassCreator.StaticObjects.ContainsKey(ho))
                            this.FaceChanges.Add((FaceChange)ClassCreator.StaticObjects[ho]);
                        else
                            this.FaceChanges.Add(null);
                    }
                    else
                    if (br.ContainReadObject(i))
                        this.FaceChanges.Add((FaceChange)br.GetReadObject(i));
                    else
                    {
                        FaceChange value = ClassCreator.Create(br.ReadString()) as FaceChange;
                        if (value != null)
                        {
                            br.AddToReadObject(i, value);
                            value.DeserializeBin(br);
                        }
                        this.FaceChanges.Add(value);
                    }
                }
            }
            // UseAbilities and ConsumeAbilities are separate new lists, but an Ability id read
            // first into UseAbilities resolves to the same instance when it appears again in
            // ConsumeAbilities.
            cnt = br.ReadInt32();
            if (cnt == -1)
                this.UseAbilities = null;
            else
            {
                this.UseAbilities = new List<Ability>();
                for (int j = 0; j < cnt; j++)
                {
                    i = br.ReadInt32();
                    if (i == -1)
                        this.UseAbilities.Add(null);
                    else
                    if (i == -2)
                    {
                        Int64 ho = br.ReadInt64();
                        if (ho != 0 && ClassCreator.StaticObjects.ContainsKey(ho))
                            this.UseAbilities.Add((Ability)ClassCreator.StaticObjects[ho]);
                        else
                            this.UseAbilities.Add(null);
                    }
                    else
                    if (br.ContainReadObject(i))
                        this.UseAbilities.Add((Ability)br.GetReadObject(i));
                    else
                    {
                        Ability value = ClassCreator.Create(br.ReadString()) as Ability;
                        if (value != null)
                        {
                            br.AddToReadObject(i, value);
                            value.DeserializeBin(br);
                        }
                        this.UseAbilities.Add(value);
                    }
                }
            }
            cnt = br.ReadInt32();
            if (cnt == -1)
                this.ConsumeAbilities = null;
            else
            {
                this.ConsumeAbilities = new List<Ability>();
                for (int j = 0; j < cnt; j++)
                {
                    i = br.ReadInt32();
                    if (i == -1)
                        this.ConsumeAbilities.Add(null);
                    else
                    if (i == -2)
                    {
                        Int64 ho = br.ReadInt64();
                        if (ho != 0 && ClassCreator.StaticObjects.ContainsKey(ho))
                            this.ConsumeAbilities.Add((Ability)ClassCreator.StaticObjects[ho]);
                        else
                            this.ConsumeAbilities.Add(null);
                    }
                    else
                    if (br.ContainReadObject(i))
                        this.ConsumeAbilities.Add((Ability)br.GetReadObject(i));
                    else
                    {
                        Ability value = ClassCreator.Create(br.ReadString()) as Ability;
                        if (value != null)
                        {
                            br.AddToReadObject(i, value);
                            value.DeserializeBin(br);
                        }
                        this.ConsumeAbilities.Add(value);
                    }
                }
            }
            cnt = br.ReadInt32();
            if (cnt == -1)
                this.Recipes = null;
            else
            {
                // Recipes is read after the two ability lists, matching the writer's order.
                this.Recipes = new List<Recipe>();
                for (int j = 0; j < cnt; j++)
                {
                    i = br.ReadInt32();
                    if (i == -1)
                        this.Recipes.Add(null);
                    else
                    if (i == -2)
                    {
                        Int64 ho = br.ReadInt64();
                        if (ho != 0 && ClassCreator.StaticObjects.ContainsKey(ho))
                            this.Recipes.Add((Recipe)ClassCreator.StaticObjects[ho]);
                        else
                            this.Recipes.Add(null);
                    }
                    else
                    if (br.ContainReadObject(i))
                        this.Recipes.Add((Recipe)br.GetReadObject(i));
                    else
                    {
                        Recipe value = ClassCreator.Create(br.ReadString()) as Recipe;
                        if (value != null)
                        {
                            br.AddToReadObject(i, value);
                            value.DeserializeBin(br);
                        }
                        this.Recipes.Add(value);
                    }
                }
            }
            // Toxicity, Taste and the two bools follow Recipes directly with no markers between
            // them.
            this.Toxicity = br.ReadInt32();
            this.Taste = br.ReadInt32();
            this.RemovedAfterConsume = br.ReadBool();
            this.UseImmediately = br.ReadBool();
            // Realm is a single reference, read with the same branches as Rarity.
            i = br.ReadInt32();
            if (i == -1)
                this.Realm = null;
            else
            if (i == -2)
            {
                Int64 ho = br.ReadInt64();
                if (ho != 0 && ClassCreator.StaticObjects.ContainsKey(ho))
                    this.Realm = (CreatureRealm)ClassCreator.StaticObjects[ho];
                else
                    this.Realm = null;
            }
            else
            if (br.ContainReadObject(i))
                this.Realm = (CreatureRealm)br.GetReadObject(i);
            else
            {
                this.Realm = ClassCreator.Create(br.ReadString()) as CreatureRealm;
                if (this.Realm != null)
                {
                    br.AddToReadObject(i, this.Realm);
                    this.Realm.DeserializeBin(br);
                }
            }
            cnt = br.ReadInt32();
            if (cnt == -1)
                this.ConsumeLines = null;
            else
            {
                // ConsumeLines is rebuilt like the other lists; null entries keep their positions.
                this.ConsumeLines = new List<SpeechLine>();
                for (int j = 0; j < cnt; j++)
                {
                    i = br.ReadInt32();
                    if (i == -1)
                        this.ConsumeLines.Add(null);
                    else
                    if (i == -2)
                    {
                        Int64 ho = br.ReadInt64();
                        if (ho != 0 && ClassCreator.StaticObjects.ContainsKey(ho))
                            this.ConsumeLines.Add((SpeechLine)ClassCreator.StaticObjects[ho]);
                        else
                            this.ConsumeLines.Add(null);
                    }
                    else
                    if (br.ContainReadObject(i))
                        this.ConsumeLines.Add((SpeechLine)br.GetReadObject(i));
                    else
                    {
                        SpeechLine value = ClassCreator.Create(br.ReadString()) as SpeechLine;
                        if (value != null)
                        {
                            br.AddToReadObject(i, value);
                            value.DeserializeBin(br);
                        }
                        this.ConsumeLines.Add(value);
                    }
                }
            }
            cnt = br.ReadInt32();
            if (cnt == -1)
                this.Modifiers = null;
            else
            {
                // Modifiers is the last list; the fixed-size values after it close the record.
                this.Modifiers = new List<EncounterModifier>();
                for (int j = 0; j < cnt; j++)
                {
                    i = br.ReadInt32();
                    if (i == -1)
                        this.Modifiers.Add(null);
                    else
                    if (i == -2)
                    {
                        Int64 ho = br.ReadInt64();
                        if (ho != 0 && ClassCreator.StaticObjects.ContainsKey(ho))
                            this.Modifiers.Add((EncounterModifier)ClassCreator.StaticObjects[ho]);
                        else
                            this.Modifiers.Add(null);
                    }
                    else
                    if (br.ContainReadObject(i))
                        this.Modifiers.Add((EncounterModifier)br.GetReadObject(i));
                    else
                    {
                        EncounterModifier value = ClassCreator.Create(br.ReadString()) as EncounterModifier;
                        if (value != null)
                        {
                            br.AddToReadObject(i, value);
                            value.DeserializeBin(br);
                        }
                        this.Modifiers.Add(value);
                    }
                }
            }
            // ID, Name_TagID and Description_TagID are 64-bit reads and Sustenance a 32-bit one;
            // it is the last read, so bytes after it are left unread.
            this.ID = br.ReadInt64();
            this.Name_TagID = br.ReadInt64();
            this.Description_TagID = br.ReadInt64();
            this.Sustenance = br.ReadInt32();
            #endregion
        }
        /// <summary>
        /// Skips the leading type-name string, then builds a new FoodType from the rest; the reader
        /// is disposed when the call returns.
        /// </summary>
        public static FoodType DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Returns a new FoodType filled by DeserializeBin; this path has no catch, so a read
        /// exception reaches the caller.
        /// </summary>
        public static FoodType DeserializeObject(GBufferReader br)
        {
            FoodType o = new FoodType();
            o.DeserializeBin(br);
            return o;
        }
        #endregion

        #region DeserializeBinVersionSafe
        /// <summary>
        /// Processes as many records as the count says. Any exception stops the loop, is logged
        /// through Error.AddError with its message, and makes the result false; fields assigned
        /// before the failure keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool res = true;
            try
            {
                // A count of 0 reads nothing more and returns true.
                int cnt = br.ReadInt32();	// Количество полей в объекте
                for (int i = 0; i < cnt; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                res = false;
                Error.AddError(e.Message, "");
            }
            return res;
        }

        /// <summary>
        /// Reads one record header: the two hash strings and the end position. A ReadField handler
        /// found by hash id wins; otherwise the hash name is tried after logging; if neither
        /// matches, the position jumps to the stored end so the next record starts in the right
        /// place.
        /// </summary>
        void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string readFieldHashID = br.ReadString();
            string readFieldHashName = br.ReadString();
            int posField = br.ReadInt32();

            if (ReadField.ContainsKey(readFieldHashID))
            {
                // The handler gets the reader positioned at the value and this instance to assign
                // into. The position is not reset afterwards, so each handler must consume exactly
                // its field's bytes.
                ReadField[readFieldHashID]( br, this );
                return;
            }
            // The error is logged even when the name-based lookup below then succeeds, so this
            // message alone does not mean data was lost.
            Error.AddError("DeserializeBinVersionSafe: HashID FoodType." + readFieldHashName + " not found. Try load by hashName...", "");

            if (ReadField.ContainsKey(readFieldHashName))
            {
                ReadField[readFieldHashName]( br, this );
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashName FoodType." + readFieldHashName + " not found. Goto next field.", "");
            // Example: with posField 140 and the value starting at 104, the reader moves from 104
            // to 140, skipping the value and any nested objects written inside the record.
            br.Position = posField;
        }
        /// <summary>
        /// A missing file returns without change; the bool from DeserializeBinVersionSafe is
        /// discarded, so failures show only through Error.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (!File.Exists(fileName)) return;
            DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
        /// <summary>
        /// Uncompressed counterpart of the method above, with the same silent return on a missing
        /// file.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (!File.Exists(fileName)) return;
            DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }
        /// <summary>
        /// Skips the type-name string, then reads the record count and the records; the success
        /// flag is not passed on.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Decompresses with Utils.DecompressData before skipping the type-name string and reading
        /// records.
        /// </summary>
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Skips the type-name string before delegating, matching the layout
        /// SerializeBinVersionSafe writes.
        /// </summary>
        public static FoodType DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// Returns the new object even when DeserializeBinVersionSafe reported false, so the caller
        /// may receive a partly filled FoodType.
        /// </summary>
        public static FoodType DeserializeObjectVersionSafe(GBufferReader br)
        {
            FoodType o = new FoodType();
            o.DeserializeBinVersionSafe(br);
            return o;
        }
        #endregion
        #endregion
    }
}
