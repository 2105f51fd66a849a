/*
 * Writes a clItemType into GStringWriter's tagged text format and rebuilds one from it. Plain
 * values are written as fields. Each related object is written either as an ObjectID, when it has
 * a nonzero one, or as its hash code; the full body is inlined only the first time that hash is
 * seen in the writer's ObjSet. On reading, an ObjectID is looked up in ClassCreator.StaticObjects.
 * A hash is looked up in the reader's Objects table, where each object built from an inlined body
 * is also registered under its hash, so repeated references resolve to one instance. The static
 * Deserialize parses a string, checks the ClassID and hands the tagged item to the instance
 * Deserialize, which reads the blocks in the same order Serialize writes them.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
	public partial class clItemType : Asset, IPackable, IClonable
	{
		/// <summary>
		/// Writes this item as one tagged object and recurses into referenced objects that have no
		/// ObjectID. The writer's ObjSet must persist for the whole write, because it decides which
		/// objects get a body and which get only a hash reference.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			// An empty tag falls back to the class name, the same default the static Deserialize
			// uses, so a write and a read that both pass "" find the same object.
			if (tag_name == "")
				tag_name = "clItemType";
			if (sw == null)
				sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// This constant must equal the one the static Deserialize compares against. On a
			// mismatch, that method returns a clItemType with no fields read.
			sw.WriteField("ClassID", (long)1405742100731796767L);
			sw.WriteField("ID", ID);
			// Name and Description are stored as tag IDs of type long, not as text.
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			// A null Rarity writes no key at all, so on reading neither Rarity.ObjectID nor
			// Rarity.Hash exists and Rarity stays null.
			if (this.Rarity != null)
			{
				// An object with a nonzero ObjectID is stored by ID only. The reader resolves it
				// from ClassCreator.StaticObjects, so that object must be registered there before
				// this item is read.
				if (Rarity.clRarity_ObjectID != 0)
					sw.WriteField("Rarity.ObjectID", Rarity.clRarity_ObjectID);
				else
				{
					// The hash is written every time, but the body only on first sight within this
					// writer. For example, if two items in one write share a Rarity, the first
					// writes Rarity.Hash plus a Rarity object and the second writes only
					// Rarity.Hash.
					sw.WriteField("Rarity.Hash", Rarity.GetHashCode());
					if (!sw.ObjSet.Contains(Rarity.GetHashCode()))
					{
						Rarity.Serialize(sw, "Rarity");
						sw.ObjSet.Add(Rarity.GetHashCode());
					}
				}

			}
			if (this.Groups != null)
			{
				// A list becomes a nested object holding Count and one key per non-null element. A
				// null list writes nothing. Because Deserialize resets each list to empty, a null
				// list and an empty list both read back as empty.
				sw.WriteObject("Groups");
				// Count includes null elements, which write no key. For example, [g0, null, g2]
				// writes Count 3 and keys for indexes 0 and 2 only; reading gives a three-slot
				// list with index 1 still null.
				sw.WriteField("Count", this.Groups.Count);
				for (int i = 0; i < this.Groups.Count; i++)
				{
					if (Groups[i] != null)
					{
						if (Groups[i].clItemGroup_ObjectID != 0)
							sw.WriteField("Groups[" + i + "].ObjectID", Groups[i].clItemGroup_ObjectID);
						else
						{
							// Element keys carry the index, for example Groups[2].Hash, and a
							// first-seen element's body is nested under Groups[2] inside the
							// Groups object.
							sw.WriteField("Groups[" + i + "].Hash", Groups[i].GetHashCode());
							if (!sw.ObjSet.Contains(Groups[i].GetHashCode()))
							{
								Groups[i].Serialize(sw, "Groups[" + i + "]");
								sw.ObjSet.Add(Groups[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Groups");
			}
			if (this.Biomes != null)
			{
				// Same list scheme as Groups, keyed by clBiomeType_ObjectID.
				sw.WriteObject("Biomes");
				sw.WriteField("Count", this.Biomes.Count);
				for (int i = 0; i < this.Biomes.Count; i++)
				{
					if (Biomes[i] != null)
					{
						if (Biomes[i].clBiomeType_ObjectID != 0)
							sw.WriteField("Biomes[" + i + "].ObjectID", Biomes[i].clBiomeType_ObjectID);
						else
						{
							sw.WriteField("Biomes[" + i + "].Hash", Biomes[i].GetHashCode());
							if (!sw.ObjSet.Contains(Biomes[i].GetHashCode()))
							{
								Biomes[i].Serialize(sw, "Biomes[" + i + "]");
								sw.ObjSet.Add(Biomes[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Biomes");
			}
			if (this.SpawnSeasons != null)
			{
				// Same list scheme, keyed by Season_ObjectID.
				sw.WriteObject("SpawnSeasons");
				sw.WriteField("Count", this.SpawnSeasons.Count);
				for (int i = 0; i < this.SpawnSeasons.Count; i++)
				{
					if (SpawnSeasons[i] != null)
					{
						if (SpawnSeasons[i].Season_ObjectID != 0)
							sw.WriteField("SpawnSeasons[" + i + "].ObjectID", SpawnSeasons[i].Season_ObjectID);
						else
						{
							sw.WriteField("SpawnSeasons[" + i + "].Hash", SpawnSeasons[i].GetHashCode());
							if (!sw.ObjSet.Contains(SpawnSeasons[i].GetHashCode()))
							{
								SpawnSeasons[i].Serialize(sw, "SpawnSeasons[" + i + "]");
								sw.ObjSet.Add(SpawnSeasons[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("SpawnSeasons");
			}
			// The two spawn counts are plain ints written between the list blocks. Reading takes
			// them from the same position in the sequence.
			sw.WriteField("SpawnQuantity", this.SpawnQuantity);
			sw.WriteField("MaxSpawnQuantity", this.MaxSpawnQuantity);
			if (this.FaceParts != null)
			{
				// Same list scheme, keyed by clFacePart_ObjectID.
				sw.WriteObject("FaceParts");
				sw.WriteField("Count", this.FaceParts.Count);
				for (int i = 0; i < this.FaceParts.Count; i++)
				{
					if (FaceParts[i] != null)
					{
						if (FaceParts[i].clFacePart_ObjectID != 0)
							sw.WriteField("FaceParts[" + i + "].ObjectID", FaceParts[i].clFacePart_ObjectID);
						else
						{
							sw.WriteField("FaceParts[" + i + "].Hash", FaceParts[i].GetHashCode());
							if (!sw.ObjSet.Contains(FaceParts[i].GetHashCode()))
							{
								FaceParts[i].Serialize(sw, "FaceParts[" + i + "]");
								sw.ObjSet.Add(FaceParts[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("FaceParts");
			}
			if (this.FaceChanges != null)
			{
				// Same list scheme, keyed by FaceChange_ObjectID.
				sw.WriteObject("FaceChanges");
				sw.WriteField("Count", this.FaceChanges.Count);
				for (int i = 0; i < this.FaceChanges.Count; i++)
				{
					if (FaceChanges[i] != null)
					{
						if (FaceChanges[i].FaceChange_ObjectID != 0)
							sw.WriteField("FaceChanges[" + i + "].ObjectID", FaceChanges[i].FaceChange_ObjectID);
						else
						{
							sw.WriteField("FaceChanges[" + i + "].Hash", FaceChanges[i].GetHashCode());
							if (!sw.ObjSet.Contains(FaceChanges[i].GetHashCode()))
							{
								FaceChanges[i].Serialize(sw, "FaceChanges[" + i + "]");
								sw.ObjSet.Add(FaceChanges[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("FaceChanges");
			}
			if (this.UseAbilities != null)
			{
				// UseAbilities and ConsumeAbilities hold the same element type and share one
				// ObjSet. An Ability present in both lists is inlined only under UseAbilities;
				// ConsumeAbilities gets just its hash.
				sw.WriteObject("UseAbilities");
				sw.WriteField("Count", this.UseAbilities.Count);
				for (int i = 0; i < this.UseAbilities.Count; i++)
				{
					if (UseAbilities[i] != null)
					{
						if (UseAbilities[i].Ability_ObjectID != 0)
							sw.WriteField("UseAbilities[" + i + "].ObjectID", UseAbilities[i].Ability_ObjectID);
						else
						{
							sw.WriteField("UseAbilities[" + i + "].Hash", UseAbilities[i].GetHashCode());
							if (!sw.ObjSet.Contains(UseAbilities[i].GetHashCode()))
							{
								UseAbilities[i].Serialize(sw, "UseAbilities[" + i + "]");
								sw.ObjSet.Add(UseAbilities[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("UseAbilities");
			}
			if (this.ConsumeAbilities != null)
			{
				// Same list scheme as UseAbilities, keyed by Ability_ObjectID.
				sw.WriteObject("ConsumeAbilities");
				sw.WriteField("Count", this.ConsumeAbilities.Count);
				for (int i = 0; i < this.ConsumeAbilities.Count; i++)
				{
					if (ConsumeAbilities[i] != null)
					{
						if (ConsumeAbilities[i].Ability_ObjectID != 0)
							sw.WriteField("ConsumeAbilities[" + i + "].ObjectID", ConsumeAbilities[i].Ability_ObjectID);
						else
						{
							sw.WriteField("ConsumeAbilities[" + i + "].Hash", ConsumeAbilities[i].GetHashCode());
							if (!sw.ObjSet.Contains(ConsumeAbilities[i].GetHashCode()))
							{
								ConsumeAbilities[i].Serialize(sw, "ConsumeAbilities[" + i + "]");
								sw.ObjSet.Add(ConsumeAbilities[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("ConsumeAbilities");
			}
			if (this.Recipes != null)
			{
				// Same list scheme, keyed by Recipe_ObjectID.
				sw.WriteObject("Recipes");
				sw.WriteField("Count", this.Recipes.Count);
				for (int i = 0; i < this.Recipes.Count; i++)
				{
					if (Recipes[i] != null)
					{
						if (Recipes[i].Recipe_ObjectID != 0)
							sw.WriteField("Recipes[" + i + "].ObjectID", Recipes[i].Recipe_ObjectID);
						else
						{
							sw.WriteField("Recipes[" + i + "].Hash", Recipes[i].GetHashCode());
							if (!sw.ObjSet.Contains(Recipes[i].GetHashCode()))
							{
								Recipes[i].Serialize(sw, "Recipes[" + i + "]");
								sw.ObjSet.Add(Recipes[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Recipes");
			}
			// Toxicity and Taste are written as plain fields.
			sw.WriteField("Toxicity", this.Toxicity);
			sw.WriteField("Taste", this.Taste);
			sw.WriteField("RemovedAfterConsume", this.RemovedAfterConsume, false);
			sw.WriteField("UseImmediately", this.UseImmediately, false);
			// Realm follows the same single-reference scheme as Rarity, keyed by
			// CreatureRealm_ObjectID.
			if (this.Realm != null)
			{
				if (Realm.CreatureRealm_ObjectID != 0)
					sw.WriteField("Realm.ObjectID", Realm.CreatureRealm_ObjectID);
				else
				{
					sw.WriteField("Realm.Hash", Realm.GetHashCode());
					if (!sw.ObjSet.Contains(Realm.GetHashCode()))
					{
						Realm.Serialize(sw, "Realm");
						sw.ObjSet.Add(Realm.GetHashCode());
					}
				}

			}
			if (this.ConsumeLines != null)
			{
				// Same list scheme, keyed by SpeechLine_ObjectID.
				sw.WriteObject("ConsumeLines");
				sw.WriteField("Count", this.ConsumeLines.Count);
				for (int i = 0; i < this.ConsumeLines.Count; i++)
				{
					if (ConsumeLines[i] != null)
					{
						if (ConsumeLines[i].SpeechLine_ObjectID != 0)
							sw.WriteField("ConsumeLines[" + i + "].ObjectID", ConsumeLines[i].SpeechLine_ObjectID);
						else
						{
							sw.WriteField("ConsumeLines[" + i + "].Hash", ConsumeLines[i].GetHashCode());
							if (!sw.ObjSet.Contains(ConsumeLines[i].GetHashCode()))
							{
								ConsumeLines[i].Serialize(sw, "ConsumeLines[" + i + "]");
								sw.ObjSet.Add(ConsumeLines[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("ConsumeLines");
			}
			if (this.Modifiers != null)
			{
				// Same list scheme, keyed by EncounterModifier_ObjectID.
				sw.WriteObject("Modifiers");
				sw.WriteField("Count", this.Modifiers.Count);
				for (int i = 0; i < this.Modifiers.Count; i++)
				{
					if (Modifiers[i] != null)
					{
						if (Modifiers[i].EncounterModifier_ObjectID != 0)
							sw.WriteField("Modifiers[" + i + "].ObjectID", Modifiers[i].EncounterModifier_ObjectID);
						else
						{
							sw.WriteField("Modifiers[" + i + "].Hash", Modifiers[i].GetHashCode());
							if (!sw.ObjSet.Contains(Modifiers[i].GetHashCode()))
							{
								Modifiers[i].Serialize(sw, "Modifiers[" + i + "]");
								sw.ObjSet.Add(Modifiers[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Modifiers");
			}
			// Closes with the same tag that opened the object, so nested writes stay balanced.
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when the text has no root, or when the tagged item is missing or has no
		/// fields. Otherwise it returns a new clItemType, filled only if the stored ClassID
		/// matches.
		/// </summary>
		public static clItemType Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
				tag_name = "clItemType";
			// The reader is disposed when the using block ends, and the finally below frees the
			// root object on every exit from the try block, including the return of a result.
			using (GStringReader sr = new GStringReader(data))
			if (sr.RootObject != null)
			{
				var item = sr.RootObject.ReadObject(tag_name);
				try {
				if ((item!=null) && (item.Fields!= null) && (item.Fields.Count>0))
				{
					var result = new clItemType();
					// A mismatched ClassID still returns a default-constructed object rather than
					// null, so callers cannot tell it apart from an empty item by a null check.
					if (item.ReadInt64("ClassID") == 1405742100731796767L)
						result.Deserialize(item, isStatic);
					return result;
				}
				}
				catch (Exception ex)
				{
					throw ex;
				}
				finally
				{
					sr.RootObject.Free();
				}
			}
			// Reached when the root is null or the tagged item is missing or empty.
			return null;
		}

		/// <summary>
		/// Fills this instance from a parsed item. The isStatic flag is passed down to every nested
		/// Deserialize, so static registration applies to the whole subtree.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			// Every reference field is reset first, so a block absent from the data leaves null or
			// an empty list rather than values from an earlier state. Scalar fields are not reset,
			// so with a null sr they keep their old values.
			Rarity = null;
			Groups = new List<clItemGroup>();
			Biomes = new List<clBiomeType>();
			SpawnSeasons = new List<Season>();
			FaceParts = new List<clFacePart>();
			FaceChanges = new List<FaceChange>();
			UseAbilities = new List<Ability>();
			ConsumeAbilities = new List<Ability>();
			Recipes = new List<Recipe>();
			Realm = null;
			ConsumeLines = new List<SpeechLine>();
			Modifiers = new List<EncounterModifier>();
			if (sr != null)
			{
			int h;
			long objId;
			ReadItem item, itemElem;
				// Both operands of the single & are evaluated. Registration happens only when
				// isStatic is set and the key exists, a zero ID is skipped, and the first object
				// registered under an ID is kept.
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					clItemType_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clItemType_ObjectID != 0)
						if (!ClassCreator.AllStaticObjects.ContainsKey(clItemType_ObjectID))
							ClassCreator.AllStaticObjects[clItemType_ObjectID] = this;
				}
				ID = sr.ReadInt64("ID");
				Name_TagID = sr.ReadInt64("Name");
				Description_TagID = sr.ReadInt64("Description");
				// ObjectID takes precedence over Hash. An ID that is zero or not yet in
				// StaticObjects leaves Rarity null, so referenced static objects must be loaded
				// before this item.
				if (sr.Exists("Rarity.ObjectID"))
				{
					objId = sr.ReadInt64("Rarity.ObjectID");
					if ((objId != 0) && ClassCreator.StaticObjects.ContainsKey(objId))
					{
						Rarity = (clRarity)ClassCreator.StaticObjects[objId];
					}
				}
				else
					if (sr.Exists("Rarity") || sr.Exists("Rarity.Hash"))
					{
						// A hash already in the reader's Objects table reuses that instance.
						// Otherwise a new object is built from the nested Rarity body and stored
						// under the hash, so later hash-only references share it. A hash of 0 is
						// never stored.
						h = sr.ReadInt32("Rarity.Hash");
						if ((h != 0) && sr.StringReader.Exists(h))
						{
							// A hash-only reference works only if the body carrying that hash was
							// read earlier. This holds because the blocks here are read in the
							// same order Serialize writes them; reordering either method alone can
							// send a hash-only reference into the build branch with no body to
							// read.
							Rarity = (clRarity)sr.StringReader.Objects[h];
						}
						else
						{
							Rarity = new clRarity();
							ReadItem fieldData = sr.ReadObject("Rarity");
							Rarity.Deserialize(fieldData, isStatic);
							if (h != 0)
								sr.StringReader.Objects[h] = Rarity;
						}
					}
				// A missing Groups object keeps the empty list from the reset above.
				item = sr.ReadObject("Groups");
				if (item != null)
				{
					var numElem = item.ReadInt32("Count");
					// The list is pre-filled with Count null slots, so indexes can be assigned
					// directly. A slot stays null when neither of its keys exists or its ObjectID
					// is not found. For example, Count 3 with keys only for indexes 0 and 2 leaves
					// index 1 null.
					Groups = new List<clItemGroup>(new clItemGroup[numElem]);
					for(int i_clItemType=0; i_clItemType<numElem; i_clItemType++)
					{
						if (item.Exists("Groups[" + i_clItemType + "].ObjectID"))
						{
							objId = item.ReadInt64("Groups[" + i_clItemType + "].ObjectID");
							if ((objId != 0) && ClassCreator.StaticObjects.ContainsKey(objId))
							{
								Groups[i_clItemType] = (clItemGroup)ClassCreator.StaticObjects[objId];
							}
						}
						else
							if (item.Exists("Groups[" + i_clItemType + "]") || item.Exists("Groups[" + i_clItemType + "].Hash"))
							{
								// The element is stored by index, so a shared element keeps its
								// position while pointing to the instance registered by the first
								// occurrence.
								h = item.ReadInt32("Groups[" + i_clItemType + "].Hash");
								if ((h!= 0) && item.StringReader.Exists(h))
								{
									Groups[i_clItemType] = (clItemGroup)item.StringReader.Objects[h];
								}
								else
								{
									Groups[i_clItemType] = new clItemGroup();
									// The element body is read from inside the Groups object,
									// matching where Serialize nested it.
									itemElem = item.ReadObject("Groups[" + i_clItemType + "]");
									Groups[i_clItemType].Deserialize(itemElem, isStatic);
									if (h!=0)
										item.StringReader.Objects[h] = Groups[i_clItemType];
								}
							}
					}
				}
				// Biomes follow the same per-index resolution as Groups.
				item = sr.ReadObject("Biomes");
				if (item != null)
				{
					var numElem = item.ReadInt32("Count");
					Biomes = new List<clBiomeType>(new clBiomeType[numElem]);
					for(int i_clItemType=0; i_clItemType<numElem; i_clItemType++)
					{
						if (item.Exists("Biomes[" + i_clItemType + "].ObjectID"))
						{
							objId = item.ReadInt64("Biomes[" + i_clItemType + "].ObjectID");
							if ((objId != 0) && ClassCreator.StaticObjects.ContainsKey(objId))
							{
								Biomes[i_clItemType] = (clBiomeType)ClassCreator.StaticObjects[objId];
							}
						}
						else
							if (item.Exists("Biomes[" + i_clItemType + "]") || item.Exists("Biomes[" + i_clItemType + "].Hash"))
							{
								h = item.ReadInt32("Biomes[" + i_clItemType + "].Hash");
								if ((h!= 0) && item.StringReader.Exists(h))
								{
									Biomes[i_clItemType] = (clBiomeType)item.StringReader.Objects[h];
								}
								else
								{
									Biomes[i_clItemType] = new clBiomeType();
									itemElem = item.ReadObject("Biomes[" + i_clItemType + "]");
									Biomes[i_clItemType].Deserialize(itemElem, isStatic);
									if (h!=0)
										item.StringReader.Objects[h] = Biomes[i_clItemType];
								}
							}
					}
				}
				// SpawnSeasons follow the same per-index resolution as Groups.
				item = sr.ReadObject("SpawnSeasons");
				if (item != null)
				{
					var numElem = item.ReadInt32("Count");
					SpawnSeasons = new List<Season>(new Season[numElem]);
					for(int i_clItemType=0; i_clItemType<numElem; i_clItemType++)
					{
						if (item.Exists("SpawnSeasons[" + i_clItemType + "].ObjectID"))
						{
							objId = item.ReadInt64("SpawnSeasons[" + i_clItemType + "].ObjectID");
							if ((objId != 0) && ClassCreator.StaticObjects.ContainsKey(objId))
							{
								SpawnSeasons[i_clItemType] = (Season)ClassCreator.StaticObjects[objId];
							}
						}
						else
							if (item.Exists("SpawnSeasons[" + i_clItemType + "]") || item.Exists("SpawnSeasons[" + i_clItemType + "].Hash"))
							{
								h = item.ReadInt32("SpawnSeasons[" + i_clItemType + "].Hash");
								if ((h!= 0) && item.StringReader.Exists(h))
								{
									SpawnSeasons[i_clItemType] = (Season)item.StringReader.Objects[h];
								}
								else
								{
									SpawnSeasons[i_clItemType] = new Season();
									itemElem = item.ReadObject("SpawnSeasons[" + i_clItemType + "]");
									SpawnSeasons[i_clItemType].Deserialize(itemElem, isStatic);
									if (h!=0)
										item.StringReader.Objects[h] = SpawnSeasons[i_clItemType];
								}
							}
					}
				}

				// These are read after the three list blocks, matching their position in
				// Serialize.
				SpawnQuantity = sr.ReadInt32("SpawnQuantity");
				MaxSpawnQuantity = sr.ReadInt32("MaxSpawnQuantity");
				// FaceParts follow the same per-index resolution as Groups.
				item = sr.ReadObject("FaceParts");
				if (item != null)
				{
					var numElem = item.ReadInt32("Count");
					FaceParts = new List<clFacePart>(new clFacePart[numElem]);
					for(int i_clItemType=0; i_clItemType<numElem; i_clItemType++)
					{
						if (item.Exists("FaceParts[" + i_clItemType + "].ObjectID"))
						{
							objId = item.ReadInt64("FaceParts[" + i_clItemType + "].ObjectID");
							if ((objId != 0) && ClassCreator.StaticObjects.ContainsKey(objId))
							{
								FaceParts[i_clItemType] = (clFacePart)ClassCreator.StaticObjects[objId];
							}
						}
						else
							if (item.Exists("FaceParts[" + i_clItemType + "]") || item.Exists("FaceParts[" + i_clItemType + "].Hash"))
							{
								h = item.ReadInt32("FaceParts[" + i_clItemType + "].Hash");
								if ((h!= 0) && item.StringReader.Exists(h))
								{
									FaceParts[i_clItemType] = (clFacePart)item.StringReader.Objects[h];
								}
								else
								{
									FaceParts[i_clItemType] = new clFacePart();
									itemElem = item.ReadObject("FaceParts[" + i_clItemType + "]");
									FaceParts[i_clItemType].Deserialize(itemElem, isStatic);
									if (h!=0)
										item.StringReader.Objects[h] = FaceParts[i_clItemType];
								}
							}
					}
				}
				// FaceChanges follow the same per-index resolution as Groups.
				item = sr.ReadObject("FaceChanges");
				if (item != null)
				{
					var numElem = item.ReadInt32("Count");
					FaceChanges = new List<FaceChange>(new FaceChange[numElem]);
					for(int i_clItemType=0; i_clItemType<numElem; i_clItemType++)
					{
						if (item.Exists("FaceChanges[" + i_clItemType + "].ObjectID"))
						{
							objId = item.ReadInt64("FaceChanges[" + i_clItemType + "].ObjectID");
							if ((objId != 0) && ClassCreator.StaticObjects.ContainsKey(objId))
							{
								FaceChanges[i_clItemType] = (FaceChange)ClassCreator.StaticObjects[objId];
							}
						}
						else
							if (item.Exists("FaceChanges[" + i_clItemType + "]") || item.Exists("FaceChanges[" + i_clItemType + "].Hash"))
							{
								h = item.ReadInt32("FaceChanges[" + i_clItemType + "].Hash");
								if ((h!= 0) && item.StringReader.Exists(h))
								{
									FaceChanges[i_clItemType] = (FaceChange)item.StringReader.Objects[h];
								}
								else
								{
									FaceChanges[i_clItemType] = new FaceChange();
									itemElem = item.ReadObject("FaceChanges[" + i_clItemType + "]");
									FaceChanges[i_clItemType].Deserialize(itemElem, isStatic);
									if (h!=0)
										item.StringReader.Objects[h] = FaceChanges[i_clItemType];
								}
							}
					}
				}
				// UseAbilities is read before ConsumeAbilities. Any Ability shared by both lists
				// is therefore registered here before ConsumeAbilities looks up its hash.
				item = sr.ReadObject("UseAbilities");
				if (item != null)
				{
					var numElem = item.ReadInt32("Count");
					UseAbilities = new List<Ability>(new Ability[numElem]);
					for(int i_clItemType=0; i_clItemType<numElem; i_clItemType++)
					{
						if (item.Exists("UseAbilities[" + i_clItemType + "].ObjectID"))
						{
							objId = item.ReadInt64("UseAbilities[" + i_clItemType + "].ObjectID");
							if ((objId != 0) && ClassCreator.StaticObjects.ContainsKey(objId))
							{
								UseAbilities[i_clItemType] = (Ability)ClassCreator.StaticObjects[objId];
							}
						}
						else
							if (item.Exists("UseAbilities[" + i_clItemType + "]") || item.Exists("UseAbilities[" + i_clItemType + "].Hash"))
							{
								h = item.ReadInt32("UseAbilities[" + i_clItemType + "].Hash");
								if ((h!= 0) && item.StringReader.Exists(h))
								{
									UseAbilities[i_clItemType] = (Ability)item.StringReader.Objects[h];
								}
								else
								{
									UseAbilities[i_clItemType] = new Ability();
									itemElem = item.ReadObject("UseAbilities[" + i_clItemType + "]");
									UseAbilities[i_clItemType].Deserialize(itemElem, isStatic);
									if (h!=0)
										item.StringReader.Objects[h] = UseAbilities[i_clItemType];
								}
							}
					}
				}
				// ConsumeAbilities follow the same per-index resolution as Groups.
				item = sr.ReadObject("ConsumeAbilities");
				if (item != null)
				{
					var numElem = item.ReadInt32("Count");
					ConsumeAbilities = new List<Ability>(new Ability[numElem]);
					for(int i_clItemType=0; i_clItemType<numElem; i_clItemType++)
					{
						if (item.Exists("ConsumeAbilities[" + i_clItemType + "].ObjectID"))
						{
							objId = item.ReadInt64("ConsumeAbilities[" + i_clItemType + "].ObjectID");
							if ((objId != 0) && ClassCreator.StaticObjects.ContainsKey(objId))
							{
								ConsumeAbilities[i_clItemType] = (Ability)ClassCreator.StaticObjects[objId];
							}
						}
						else
							if (item.Exists("ConsumeAbilities[" + i_clItemType + "]") || item.Exists("ConsumeAbilities[" + i_clItemType + "].Hash"))
							{
								h = item.ReadInt32("ConsumeAbilities[" + i_clItemType + "].Hash");
								if ((h!= 0) && item.StringReader.Exists(h))
								{
									ConsumeAbilities[i_clItemType] = (Ability)item.StringReader.Objects[h];
								}
								else
								{
									ConsumeAbilities[i_clItemType] = new Ability();
									itemElem = item.ReadObject("ConsumeAbilities[" + i_clItemType + "]");
									ConsumeAbilities[i_clItemType].Deserialize(itemElem, isStatic);
									if (h!=0)
										item.StringReader.Objects[h] = ConsumeAbilities[i_clItemType];
								}
							}
					}
				}
				// Recipes follow the same per-index resolution as Groups.
				item = sr.ReadObject("Recipes");
				if (item != null)
				{
					var numElem = item.ReadInt32("Count");
					Recipes = new List<Recipe>(new Recipe[numElem]);
					for(int i_clItemType=0; i_clItemType<numElem; i_clItemType++)
					{
						if (item.Exists("Recipes[" + i_clItemType + "].ObjectID"))
						{
							objId = item.ReadInt64("Recipes[" + i_clItemType + "].ObjectID");
							if ((objId != 0) && ClassCreator.StaticObjects.ContainsKey(objId))
							{
								Recipes[i_clItemType] = (Recipe)ClassCreator.StaticObjects[objId];
							}
						}
						else
							if (item.Exists("Recipes[" + i_clItemType + "]") || item.Exists("Recipes[" + i_clItemType + "].Hash"))
							{
								h = item.ReadInt32("Recipes[" + i_clItemType + "].Hash");
								if ((h!= 0) && item.StringReader.Exists(h))
								{
									Recipes[i_clItemType] = (Recipe)item.StringReader.Objects[h];
								}
								else
								{
									Recipes[i_clItemType] = new Recipe();
									itemElem = item.ReadObject("Recipes[" + i_clItemType + "]");
									Recipes[i_clItemType].Deserialize(itemElem, isStatic);
									if (h!=0)
										item.StringReader.Objects[h] = Recipes[i_clItemType];
								}
							}
					}
				}

				// Toxicity, Taste and the two flags are read in the same order Serialize wrote
				// them.
				Toxicity = sr.ReadInt32("Toxicity");
				Taste = sr.ReadInt32("Taste");
				RemovedAfterConsume = sr.ReadBoolean("RemovedAfterConsume");
				UseImmediately = sr.ReadBoolean("UseImmediately");
				// Realm is resolved exactly like Rarity: first by ObjectID, then by hash,
				// otherwise from its nested body.
				if (sr.Exists("Realm.ObjectID"))
				{
					objId = sr.ReadInt64("Realm.ObjectID");
					if ((objId != 0) && ClassCreator.StaticObjects.ContainsKey(objId))
					{
						Realm = (CreatureRealm)ClassCreator.StaticObjects[objId];
					}
				}
				else
					if (sr.Exists("Realm") || sr.Exists("Realm.Hash"))
					{
						h = sr.ReadInt32("Realm.Hash");
						if ((h != 0) && sr.StringReader.Exists(h))
						{
							Realm = (CreatureRealm)sr.StringReader.Objects[h];
						}
						else
						{
							Realm = new CreatureRealm();
							ReadItem fieldData = sr.ReadObject("Realm");
							Realm.Deserialize(fieldData, isStatic);
							if (h != 0)
								sr.StringReader.Objects[h] = Realm;
						}
					}
				// ConsumeLines follow the same per-index resolution as Groups.
				item = sr.ReadObject("ConsumeLines");
				if (item != null)
				{
					var numElem = item.ReadInt32("Count");
					ConsumeLines = new List<SpeechLine>(new SpeechLine[numElem]);
					for(int i_clItemType=0; i_clItemType<numElem; i_clItemType++)
					{
						if (item.Exists("ConsumeLines[" + i_clItemType + "].ObjectID"))
						{
							objId = item.ReadInt64("ConsumeLines[" + i_clItemType + "].ObjectID");
							if ((objId != 0) && ClassCreator.StaticObjects.ContainsKey(objId))
							{
								ConsumeLines[i_clItemType] = (SpeechLine)ClassCreator.StaticObjects[objId];
							}
						}
						else
							if (item.Exists("ConsumeLines[" + i_clItemType + "]") || item.Exists("ConsumeLines[" + i_clItemType + "].Hash"))
							{
								h = item.ReadInt32("ConsumeLines[" + i_clItemType + "].Hash");
								if ((h!= 0) && item.StringReader.Exists(h))
								{
									ConsumeLines[i_clItemType] = (SpeechLine)item.StringReader.Objects[h];
								}
								else
								{
									ConsumeLines[i_clItemType] = new SpeechLine();
									itemElem = item.ReadObject("ConsumeLines[" + i_clItemType + "]");
									ConsumeLines[i_clItemType].Deserialize(itemElem, isStatic);
									if (h!=0)
										item.StringReader.Objects[h] = ConsumeLines[i_clItemType];
								}
							}
					}
				}
				// Modifiers are the last block, matching the last one written by Serialize.
				item = sr.ReadObject("Modifiers");
				if (item != null)
				{
					var numElem = item.ReadInt32("Count");
					Modifiers = new List<EncounterModifier>(new EncounterModifier[numElem]);
					for(int i_clItemType=0; i_clItemType<numElem; i_clItemType++)
					{
						if (item.Exists("Modifiers[" + i_clItemType + "].ObjectID"))
						{
							objId = item.ReadInt64("Modifiers[" + i_clItemType + "].ObjectID");
							if ((objId != 0) && ClassCreator.StaticObjects.ContainsKey(objId))
							{
								Modifiers[i_clItemType] = (EncounterModifier)ClassCreator.StaticObjects[objId];
							}
						}
						else
							if (item.Exists("Modifiers[" + i_clItemType + "]") || item.Exists("Modifiers[" + i_clItemType + "].Hash"))
							{
								h = item.ReadInt32("Modifiers[" + i_clItemType + "].Hash");
								if ((h!= 0) && item.StringReader.Exists(h))
								{
									Modifiers[i_clItemType] = (EncounterModifier)item.StringReader.Objects[h];
								}
								else
								{
									Modifiers[i_clItemType] = new EncounterModifier();
									itemElem = item.ReadObject("Modifiers[" + i_clItemType + "]");
									Modifiers[i_clItemType].Deserialize(itemElem, isStatic);
									if (h!=0)
										item.StringReader.Objects[h] = Modifiers[i_clItemType];
								}
							}
					}
				}
			}
		}

		/// <summary>
		/// Signature for a handler that takes a GBufferReader and the clItemType it acts on.
		/// </summary>
		private delegate void DReadclItemTypeField(GBufferReader br, clItemType obj);
	}
}
