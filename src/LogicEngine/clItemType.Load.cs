/*
 * Restores a clItemType from a stream of tagged FSItem nodes read through a FileStringLoader, and
 * applies mod data supplied as a string. Load reads nodes in sequence. It matches each node's hex
 * FieldID to a member, checks the node's declared type, and returns once it meets an 'E' node that
 * closes this object. Referenced objects are looked up first in ClassCreator.StaticObjects by
 * StaticID, then in the loader's Objects table by Hash. Only when both lookups fail is a new
 * object built and loaded recursively from the same stream, so nested Loads share the reader's
 * position and object table. Fields whose type does not match are skipped up to their own end
 * node. LoadMod parses a string with GStringReader and passes the clItemType entry to another
 * LoadMod overload.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
	public partial class clItemType :Asset, IPackable, IClonable
	{
		/// <summary>
		/// Consumes nodes from sr, which nested Load calls share, so on return the reader sits just
		/// past this object's end node or at end of file. Fields absent from the stream keep their
		/// current values.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			// Reaching end of file ends the loop without an error, even if no closing 'E' node was
			// seen.
			while (!sr.EndFile) {
				FSItem nod = sr.Read ();
				// Field end nodes are consumed inside their cases, so an end node seen here closes
				// this object, and control returns to the Load that started it.
				if (nod.Mode == 'E') {
					return;
				}
				// There is no default case, so a node whose FieldID matches no case is dropped and
				// the loop reads the next one.
				switch (nod.FieldID) {
				case "357FA9A67F0609F1":
					FSItem nod1 = nod;
					// The value is taken from the header node itself, and no further nodes are
					// read for a scalar of the expected type.
					if (nod.FieldType == "Long") {
						if (nod1.Mode == 'E' && nod1.FieldID == "357FA9A67F0609F1")
							break;
						ID = nod1.AsLong ();
						break;
					}
					// Reached only on a type mismatch; since 'E' nodes already returned at the top
					// of the loop, this test does not stop the skip below.
					if (nod1.Mode == 'E' && (nod1.Mode != 'E' || nod1.FieldID == "357FA9A67F0609F1"))
						break;
					// Discards nodes until the end node carrying this FieldID, or end of file.
					// This realigns the reader on the next field instead of reading the mismatched
					// value's contents as fields.
					do {
						nod1 = sr.Read ();
						if (nod1.Mode == 'E' && nod1.FieldID == "357FA9A67F0609F1")
							break;
					} while (!sr.EndFile);
					// Resumes the outer loop, which has the same effect as the break used after a
					// successful read.
					continue;
				case "6F7FA9A2B20607D9":
					FSItem nod2 = nod;
					if (nod.FieldType == "Long") {
						if (nod2.Mode == 'E' && nod2.FieldID == "6F7FA9A2B20607D9")
							break;
						// Same pattern as ID: a Long header supplies the value, and anything else
						// is skipped to its end node.
						Name_TagID = nod2.AsLong ();
						break;
					}
					if (nod2.Mode == 'E' && (nod2.Mode != 'E' || nod2.FieldID == "6F7FA9A2B20607D9"))
						break;
					do {
						nod2 = sr.Read ();
						if (nod2.Mode == 'E' && nod2.FieldID == "6F7FA9A2B20607D9")
							break;
					} while (!sr.EndFile);
					continue;
				case "17976768E706B668":
					FSItem nod3 = nod;
					if (nod.FieldType == "Long") {
						if (nod3.Mode == 'E' && nod3.FieldID == "17976768E706B668")
							break;
						// Same handling as Name_TagID, for a Long description tag.
						Description_TagID = nod3.AsLong ();
						break;
					}
					if (nod3.Mode == 'E' && (nod3.Mode != 'E' || nod3.FieldID == "17976768E706B668"))
						break;
					do {
						nod3 = sr.Read ();
						if (nod3.Mode == 'E' && nod3.FieldID == "17976768E706B668")
							break;
					} while (!sr.EndFile);
					continue;
				case "3682E14A2796CA37":
					FSItem nod4 = nod;
					// Both the field type and the ClassID must match; otherwise the block is
					// skipped below like a mismatched scalar.
					if (nod.FieldType == "Class" && nod.ClassID == "77828969CB76869F") {
						if (nod4.Mode == 'E' && nod4.FieldID == "3682E14A2796CA37")
							break;
						long stID2 = 0;
						uint cID2 = 0;
						clRarity newObj2 = null;
						// A missing, empty or "0" StaticID, or one TryParse rejects, leaves stID2
						// at 0, which skips the static lookup.
						if (!string.IsNullOrEmpty (nod4.StaticID) && nod4.StaticID != "0") {
							long.TryParse (nod4.StaticID, out stID2);
						}
						// Example: StaticID "42" with key 42 present in ClassCreator.StaticObjects
						// yields that shared instance, and no body nodes are read for it.
						if (stID2 != 0 && ClassCreator.StaticObjects.ContainsKey (stID2)) {
							newObj2 = (clRarity)ClassCreator.StaticObjects [stID2];
						} else {
							if (!string.IsNullOrEmpty (nod4.Hash) && nod4.Hash != "0") {
								// Hash is parsed the same way, and 0 means the node has no
								// per-stream identity.
								uint.TryParse (nod4.Hash, out cID2);
							}
							// An object already registered under this hash earlier in the same
							// load is reused, so two fields with the same Hash refer to one
							// instance.
							if (cID2 != 0 && sr.Exists(cID2)) {
								newObj2 = (clRarity)sr.Objects [cID2];
							} else {
								// A 'P' node never gets a new object or a Load call, so no body
								// nodes are read for it. If neither lookup found it, Rarity is set
								// to null.
								if (nod4.Mode != 'P') {
									newObj2 = new clRarity ();
									// Registering before Load means nodes inside this object's
									// body that carry the same hash resolve to the instance being
									// built instead of creating a second one.
									if (cID2 != 0)
										sr.Objects [cID2] = newObj2;
									// The nested Load reads from the same sr and returns after the
									// rarity's own end node, leaving the stream at the next field
									// of this item.
									newObj2.Load (sr);
								}
							}
						}
						// Assigned even when null, replacing any earlier Rarity.
						Rarity = newObj2;
						break;
					}
					if (nod4.Mode == 'E' && (nod4.Mode != 'E' || nod4.FieldID == "3682E14A2796CA37"))
						break;
					do {
						nod4 = sr.Read ();
						if (nod4.Mode == 'E' && nod4.FieldID == "3682E14A2796CA37")
							break;
					} while (!sr.EndFile);
					continue;
				case "5F6E3820D614ADC3":
					// A list header must carry the expected ListType, FieldType and ClassID; the
					// element type here is clItemGroup.
					if (nod.ListType == "List" && nod.FieldType == "Class" && nod.ClassID == "5D4232FE6C3EFEBF") {
						// The node after the header carries the element count in its Value.
						nod = sr.Read ();
						int count5 = 0;
						// A Value that TryParse rejects gives 0, so the list stays empty and the
						// code falls through to the skip below. Example: Value "3" creates three
						// null slots, filled at indexes 0, 1 and 2.
						int.TryParse (nod.Value, out count5);
						// Pre-filled with count5 nulls so elements can be stored by index; it
						// replaces any earlier Groups list.
						Groups = new System.Collections.Generic.List<clItemGroup> (new clItemGroup[count5]);
						int n5 = 0;
						while (n5 < count5) {
							nod = sr.Read ();
							// An end node before count5 elements stops filling early. The
							// remaining slots stay null, and the check after the loop sees this
							// end node and stops.
							if (nod.Mode == 'E' && nod.FieldID == "5F6E3820D614ADC3")
								break;
							long stID5 = 0;
							uint cID5 = 0;
							clItemGroup newObj5 = null;
							if (!string.IsNullOrEmpty (nod.StaticID) && nod.StaticID != "0") {
								long.TryParse (nod.StaticID, out stID5);
							}
							// Each element is resolved like Rarity: a static object by StaticID,
							// then a stream object by Hash, then a new clItemGroup loaded from the
							// stream unless the node is a 'P' node.
							if (stID5 != 0 && ClassCreator.StaticObjects.ContainsKey (stID5)) {
								newObj5 = (clItemGroup)ClassCreator.StaticObjects [stID5];
							} else {
								if (!string.IsNullOrEmpty (nod.Hash) && nod.Hash != "0") {
									uint.TryParse (nod.Hash, out cID5);
								}
								if (cID5 != 0 && sr.Exists(cID5)) {
									newObj5 = (clItemGroup)sr.Objects [cID5];
								} else {
									if (nod.Mode != 'P') {
										newObj5 = new clItemGroup ();
										if (cID5 != 0)
											sr.Objects [cID5] = newObj5;
										newObj5.Load (sr);
									}
								}
							}
							// An unresolved 'P' element stores null at its index.
							Groups [n5] = newObj5;
							n5++;
						}
					}
					// After a full loop, nod is still the last element's header. It is the count
					// node when count5 is 0, or the list header on a type mismatch. In each of
					// these cases the loop below reads through to this field's end node.
					if (nod.Mode == 'E' && nod.FieldID == "5F6E3820D614ADC3")
						break;
					do {
						nod = sr.Read ();
						if (nod.Mode == 'E' && nod.FieldID == "5F6E3820D614ADC3")
							break;
					} while (!sr.EndFile);
					break;
				case "5702E14632CE699A":
					if (nod.ListType == "List" && nod.FieldType == "Class" && nod.ClassID == "6E8284C56B024469") {
						nod = sr.Read ();
						int count9 = 0;
						int.TryParse (nod.Value, out count9);
						// Biomes follows the Groups pattern with clBiomeType elements.
						Biomes = new System.Collections.Generic.List<clBiomeType> (new clBiomeType[count9]);
						int n9 = 0;
						while (n9 < count9) {
							nod = sr.Read ();
							if (nod.Mode == 'E' && nod.FieldID == "5702E14632CE699A")
								break;
							long stID9 = 0;
							uint cID9 = 0;
							clBiomeType newObj9 = null;
							if (!string.IsNullOrEmpty (nod.StaticID) && nod.StaticID != "0") {
								long.TryParse (nod.StaticID, out stID9);
							}
							if (stID9 != 0 && ClassCreator.StaticObjects.ContainsKey (stID9)) {
								newObj9 = (clBiomeType)ClassCreator.StaticObjects [stID9];
							} else {
								if (!string.IsNullOrEmpty (nod.Hash) && nod.Hash != "0") {
									uint.TryParse (nod.Hash, out cID9);
								}
								if (cID9 != 0 && sr.Exists(cID9)) {
									newObj9 = (clBiomeType)sr.Objects [cID9];
								} else {
									if (nod.Mode != 'P') {
										newObj9 = new clBiomeType ();
										if (cID9 != 0)
											sr.Objects [cID9] = newObj9;
										newObj9.Load (sr);
									}
								}
							}
							Biomes [n9] = newObj9;
							n9++;
						}
					}
					if (nod.Mode == 'E' && nod.FieldID == "5702E14632CE699A")
						break;
					do {
						nod = sr.Read ();
						if (nod.Mode == 'E' && nod.FieldID == "5702E14632CE699A")
							break;
					} while (!sr.EndFile);
					break;
				case "4731ABC5B801342E":
					if (nod.ListType == "List" && nod.FieldType == "Class" && nod.ClassID == "7731A74E2B019D7F") {
						nod = sr.Read ();
						int count11 = 0;
						int.TryParse (nod.Value, out count11);
						// SpawnSeasons follows the Groups pattern with Season elements.
						SpawnSeasons = new System.Collections.Generic.List<Season> (new Season[count11]);
						int n11 = 0;
						while (n11 < count11) {
							nod = sr.Read ();
							if (nod.Mode == 'E' && nod.FieldID == "4731ABC5B801342E")
								break;
							long stID11 = 0;
							uint cID11 = 0;
							Season newObj11 = null;
							if (!string.IsNullOrEmpty (nod.StaticID) && nod.StaticID != "0") {
								long.TryParse (nod.StaticID, out stID11);
							}
							if (stID11 != 0 && ClassCreator.StaticObjects.ContainsKey (stID11)) {
								newObj11 = (Season)ClassCreator.StaticObjects [stID11];
							} else {
								if (!string.IsNullOrEmpty (nod.Hash) && nod.Hash != "0") {
									uint.TryParse (nod.Hash, out cID11);
								}
								if (cID11 != 0 && sr.Exists(cID11)) {
									newObj11 = (Season)sr.Objects [cID11];
								} else {
									if (nod.Mode != 'P') {
										newObj11 = new Season ();
										if (cID11 != 0)
											sr.Objects [cID11] = newObj11;
										newObj11.Load (sr);
									}
								}
							}
							SpawnSeasons [n11] = newObj11;
							n11++;
						}
					}
					if (nod.Mode == 'E' && nod.FieldID == "4731ABC5B801342E")
						break;
					do {
						nod = sr.Read ();
						if (nod.Mode == 'E' && nod.FieldID == "4731ABC5B801342E")
							break;
					} while (!sr.EndFile);
					break;
				case "277E1BD11C02969F":
					FSItem nod6 = nod;
					if (nod.FieldType == "Int") {
						if (nod6.Mode == 'E' && nod6.FieldID == "277E1BD11C02969F")
							break;
						// AsInt reads the Int value from the header node; a mismatched type is
						// skipped as for ID.
						SpawnQuantity = nod6.AsInt ();
						break;
					}
					if (nod6.Mode == 'E' && (nod6.Mode != 'E' || nod6.FieldID == "277E1BD11C02969F"))
						break;
					do {
						nod6 = sr.Read ();
						if (nod6.Mode == 'E' && nod6.FieldID == "277E1BD11C02969F")
							break;
					} while (!sr.EndFile);
					continue;
				case "0E5B28F4E706495F":
					FSItem nod7 = nod;
					if (nod.FieldType == "Int") {
						if (nod7.Mode == 'E' && nod7.FieldID == "0E5B28F4E706495F")
							break;
						// Same Int pattern as SpawnQuantity; the two values are read
						// independently, with no check between them.
						MaxSpawnQuantity = nod7.AsInt ();
						break;
					}
					if (nod7.Mode == 'E' && (nod7.Mode != 'E' || nod7.FieldID == "0E5B28F4E706495F"))
						break;
					do {
						nod7 = sr.Read ();
						if (nod7.Mode == 'E' && nod7.FieldID == "0E5B28F4E706495F")
							break;
					} while (!sr.EndFile);
					continue;
				case "01C341343BBA6C9B":
					if (nod.ListType == "List" && nod.FieldType == "Class" && nod.ClassID == "6A0329A75AA866AE") {
						nod = sr.Read ();
						int count19 = 0;
						int.TryParse (nod.Value, out count19);
						// FaceParts follows the Groups pattern with clFacePart elements.
						FaceParts = new System.Collections.Generic.List<clFacePart> (new clFacePart[count19]);
						int n19 = 0;
						while (n19 < count19) {
							nod = sr.Read ();
							if (nod.Mode == 'E' && nod.FieldID == "01C341343BBA6C9B")
								break;
							long stID19 = 0;
							uint cID19 = 0;
							clFacePart newObj19 = null;
							if (!string.IsNullOrEmpty (nod.StaticID) && nod.StaticID != "0") {
								long.TryParse (nod.StaticID, out stID19);
							}
							if (stID19 != 0 && ClassCreator.StaticObjects.ContainsKey (stID19)) {
								newObj19 = (clFacePart)ClassCreator.StaticObjects [stID19];
							} else {
								if (!string.IsNullOrEmpty (nod.Hash) && nod.Hash != "0") {
									uint.TryParse (nod.Hash, out cID19);
								}
								if (cID19 != 0 && sr.Exists(cID19)) {
									newObj19 = (clFacePart)sr.Objects [cID19];
								} else {
									if (nod.Mode != 'P') {
										newObj19 = new clFacePart ();
										if (cID19 != 0)
											sr.Objects [cID19] = newObj19;
										newObj19.Load (sr);
									}
								}
							}
							FaceParts [n19] = newObj19;
							n19++;
						}
					}
					if (nod.Mode == 'E' && nod.FieldID == "01C341343BBA6C9B")
						break;
					do {
						nod = sr.Read ();
						if (nod.Mode == 'E' && nod.FieldID == "01C341343BBA6C9B")
							break;
					} while (!sr.EndFile);
					break;
				case "1E0FFCF08C02AA4F":
					if (nod.ListType == "List" && nod.FieldType == "Class" && nod.ClassID == "27E9192799018592") {
						nod = sr.Read ();
						int count21 = 0;
						int.TryParse (nod.Value, out count21);
						// FaceChanges follows the Groups pattern with FaceChange elements.
						FaceChanges = new System.Collections.Generic.List<FaceChange> (new FaceChange[count21]);
						int n21 = 0;
						while (n21 < count21) {
							nod = sr.Read ();
							if (nod.Mode == 'E' && nod.FieldID == "1E0FFCF08C02AA4F")
								break;
							long stID21 = 0;
							uint cID21 = 0;
							FaceChange newObj21 = null;
							if (!string.IsNullOrEmpty (nod.StaticID) && nod.StaticID != "0") {
								long.TryParse (nod.StaticID, out stID21);
							}
							if (stID21 != 0 && ClassCreator.StaticObjects.ContainsKey (stID21)) {
								newObj21 = (FaceChange)ClassCreator.StaticObjects [stID21];
							} else {
								if (!string.IsNullOrEmpty (nod.Hash) && nod.Hash != "0") {
									uint.TryParse (nod.Hash, out cID21);
								}
								if (cID21 != 0 && sr.Exists(cID21)) {
									newObj21 = (FaceChange)sr.Objects [cID21];
								} else {
									if (nod.Mode != 'P') {
										newObj21 = new FaceChange ();
										if (cID21 != 0)
											sr.Objects [cID21] = newObj21;
										newObj21.Load (sr);
									}
								}
							}
							FaceChanges [n21] = newObj21;
							n21++;
						}
					}
					if (nod.Mode == 'E' && nod.FieldID == "1E0FFCF08C02AA4F")
						break;
					do {
						nod = sr.Read ();
						if (nod.Mode == 'E' && nod.FieldID == "1E0FFCF08C02AA4F")
							break;
					} while (!sr.EndFile);
					break;
				case "77CBE9157C01193D":
					if (nod.ListType == "List" && nod.FieldType == "Class" && nod.ClassID == "1580C6FF8F171529") {
						nod = sr.Read ();
						int count23 = 0;
						int.TryParse (nod.Value, out count23);
						// UseAbilities and ConsumeAbilities share the same ClassID, so only the
						// FieldID decides which list a block fills.
						UseAbilities = new System.Collections.Generic.List<Ability> (new Ability[count23]);
						int n23 = 0;
						while (n23 < count23) {
							nod = sr.Read ();
							if (nod.Mode == 'E' && nod.FieldID == "77CBE9157C01193D")
								break;
							long stID23 = 0;
							uint cID23 = 0;
							Ability newObj23 = null;
							if (!string.IsNullOrEmpty (nod.StaticID) && nod.StaticID != "0") {
								long.TryParse (nod.StaticID, out stID23);
							}
							if (stID23 != 0 && ClassCreator.StaticObjects.ContainsKey (stID23)) {
								newObj23 = (Ability)ClassCreator.StaticObjects [stID23];
							} else {
								if (!string.IsNullOrEmpty (nod.Hash) && nod.Hash != "0") {
									uint.TryParse (nod.Hash, out cID23);
								}
								if (cID23 != 0 && sr.Exists(cID23)) {
									newObj23 = (Ability)sr.Objects [cID23];
								} else {
									if (nod.Mode != 'P') {
										newObj23 = new Ability ();
										if (cID23 != 0)
											sr.Objects [cID23] = newObj23;
										newObj23.Load (sr);
									}
								}
							}
							UseAbilities [n23] = newObj23;
							n23++;
						}
					}
					if (nod.Mode == 'E' && nod.FieldID == "77CBE9157C01193D")
						break;
					do {
						nod = sr.Read ();
						if (nod.Mode == 'E' && nod.FieldID == "77CBE9157C01193D")
							break;
					} while (!sr.EndFile);
					break;
				case "35CBE9258E011D13":
					if (nod.ListType == "List" && nod.FieldType == "Class" && nod.ClassID == "1580C6FF8F171529") {
						nod = sr.Read ();
						int count25 = 0;
						int.TryParse (nod.Value, out count25);
						// Same as UseAbilities but stored in ConsumeAbilities. An Ability with the
						// same Hash in both lists resolves to one shared instance through
						// sr.Exists.
						ConsumeAbilities = new System.Collections.Generic.List<Ability> (new Ability[count25]);
						int n25 = 0;
						while (n25 < count25) {
							nod = sr.Read ();
							if (nod.Mode == 'E' && nod.FieldID == "35CBE9258E011D13")
								break;
							long stID25 = 0;
							uint cID25 = 0;
							Ability newObj25 = null;
							if (!string.IsNullOrEmpty (nod.StaticID) && nod.StaticID != "0") {
								long.TryParse (nod.StaticID, out stID25);
							}
							if (stID25 != 0 && ClassCreator.StaticObjects.ContainsKey (stID25)) {
								newObj25 = (Ability)ClassCreator.StaticObjects [stID25];
							} else {
								if (!string.IsNullOrEmpty (nod.Hash) && nod.Hash != "0") {
									uint.TryParse (nod.Hash, out cID25);
								}
								if (cID25 != 0 && sr.Exists(cID25)) {
									newObj25 = (Ability)sr.Objects [cID25];
								} else {
									if (nod.Mode != 'P') {
										newObj25 = new Ability ();
										if (cID25 != 0)
											sr.Objects [cID25] = newObj25;
										newObj25.Load (sr);
									}
								}
							}
							ConsumeAbilities [n25] = newObj25;
							n25++;
						}
					}
					if (nod.Mode == 'E' && nod.FieldID == "35CBE9258E011D13")
						break;
					do {
						nod = sr.Read ();
						if (nod.Mode == 'E' && nod.FieldID == "35CBE9258E011D13")
							break;
					} while (!sr.EndFile);
					break;
				case "17773FDA80018054":
					if (nod.ListType == "List" && nod.FieldType == "Class" && nod.ClassID == "0F773FA01E0179BA") {
						nod = sr.Read ();
						int count27 = 0;
						int.TryParse (nod.Value, out count27);
						// Recipes follows the Groups pattern with Recipe elements.
						Recipes = new System.Collections.Generic.List<Recipe> (new Recipe[count27]);
						int n27 = 0;
						while (n27 < count27) {
							nod = sr.Read ();
							if (nod.Mode == 'E' && nod.FieldID == "17773FDA80018054")
								break;
							long stID27 = 0;
							uint cID27 = 0;
							Recipe newObj27 = null;
							if (!string.IsNullOrEmpty (nod.StaticID) && nod.StaticID != "0") {
								long.TryParse (nod.StaticID, out stID27);
							}
							if (stID27 != 0 && ClassCreator.StaticObjects.ContainsKey (stID27)) {
								newObj27 = (Recipe)ClassCreator.StaticObjects [stID27];
							} else {
								if (!string.IsNullOrEmpty (nod.Hash) && nod.Hash != "0") {
									uint.TryParse (nod.Hash, out cID27);
								}
								if (cID27 != 0 && sr.Exists(cID27)) {
									newObj27 = (Recipe)sr.Objects [cID27];
								} else {
									if (nod.Mode != 'P') {
										newObj27 = new Recipe ();
										if (cID27 != 0)
											sr.Objects [cID27] = newObj27;
										newObj27.Load (sr);
									}
								}
							}
							Recipes [n27] = newObj27;
							n27++;
						}
					}
					if (nod.Mode == 'E' && nod.FieldID == "17773FDA80018054")
						break;
					do {
						nod = sr.Read ();
						if (nod.Mode == 'E' && nod.FieldID == "17773FDA80018054")
							break;
					} while (!sr.EndFile);
					break;
				case "171EFD58AA015FC3":
					FSItem nod8 = nod;
					if (nod.FieldType == "Int") {
						if (nod8.Mode == 'E' && nod8.FieldID == "171EFD58AA015FC3")
							break;
						// Toxicity and Taste both use the Int pattern.
						Toxicity = nod8.AsInt ();
						break;
					}
					if (nod8.Mode == 'E' && (nod8.Mode != 'E' || nod8.FieldID == "171EFD58AA015FC3"))
						break;
					do {
						nod8 = sr.Read ();
						if (nod8.Mode == 'E' && nod8.FieldID == "171EFD58AA015FC3")
							break;
					} while (!sr.EndFile);
					continue;
				case "35D6819D6801BCFC":
					FSItem nod9 = nod;
					if (nod.FieldType == "Int") {
						if (nod9.Mode == 'E' && nod9.FieldID == "35D6819D6801BCFC")
							break;
						Taste = nod9.AsInt ();
						break;
					}
					if (nod9.Mode == 'E' && (nod9.Mode != 'E' || nod9.FieldID == "35D6819D6801BCFC"))
						break;
					do {
						nod9 = sr.Read ();
						if (nod9.Mode == 'E' && nod9.FieldID == "35D6819D6801BCFC")
							break;
					} while (!sr.EndFile);
					continue;
				case "361EFD73F60163D2":
					FSItem nod10 = nod;
					if (nod.FieldType == "Bool") {
						if (nod10.Mode == 'E' && nod10.FieldID == "361EFD73F60163D2")
							break;
						// Bool fields use the same pattern, reading the value with AsBool.
						RemovedAfterConsume = nod10.AsBool ();
						break;
					}
					if (nod10.Mode == 'E' && (nod10.Mode != 'E' || nod10.FieldID == "361EFD73F60163D2"))
						break;
					do {
						nod10 = sr.Read ();
						if (nod10.Mode == 'E' && nod10.FieldID == "361EFD73F60163D2")
							break;
					} while (!sr.EndFile);
					continue;
				case "4DD695FE2E02A4F6":
					FSItem nod11 = nod;
					if (nod.FieldType == "Bool") {
						if (nod11.Mode == 'E' && nod11.FieldID == "4DD695FE2E02A4F6")
							break;
						UseImmediately = nod11.AsBool ();
						break;
					}
					if (nod11.Mode == 'E' && (nod11.Mode != 'E' || nod11.FieldID == "4DD695FE2E02A4F6"))
						break;
					do {
						nod11 = sr.Read ();
						if (nod11.Mode == 'E' && nod11.FieldID == "4DD695FE2E02A4F6")
							break;
					} while (!sr.EndFile);
					continue;
				case "7E31C5B58F01D049":
					FSItem nod12 = nod;
					// Realm is resolved like Rarity, with CreatureRealm as the type built when no
					// existing object matches.
					if (nod.FieldType == "Class" && nod.ClassID == "07CD4B8E0701C3D3") {
						if (nod12.Mode == 'E' && nod12.FieldID == "7E31C5B58F01D049")
							break;
						long stID31 = 0;
						uint cID31 = 0;
						CreatureRealm newObj31 = null;
						if (!string.IsNullOrEmpty (nod12.StaticID) && nod12.StaticID != "0") {
							long.TryParse (nod12.StaticID, out stID31);
						}
						if (stID31 != 0 && ClassCreator.StaticObjects.ContainsKey (stID31)) {
							newObj31 = (CreatureRealm)ClassCreator.StaticObjects [stID31];
						} else {
							if (!string.IsNullOrEmpty (nod12.Hash) && nod12.Hash != "0") {
								uint.TryParse (nod12.Hash, out cID31);
							}
							if (cID31 != 0 && sr.Exists(cID31)) {
								newObj31 = (CreatureRealm)sr.Objects [cID31];
							} else {
								if (nod12.Mode != 'P') {
									newObj31 = new CreatureRealm ();
									if (cID31 != 0)
										sr.Objects [cID31] = newObj31;
									newObj31.Load (sr);
								}
							}
						}
						Realm = newObj31;
						break;
					}
					if (nod12.Mode == 'E' && (nod12.Mode != 'E' || nod12.FieldID == "7E31C5B58F01D049"))
						break;
					do {
						nod12 = sr.Read ();
						if (nod12.Mode == 'E' && nod12.FieldID == "7E31C5B58F01D049")
							break;
					} while (!sr.EndFile);
					continue;
				case "5F734AB8F6013988":
					if (nod.ListType == "List" && nod.FieldType == "Class" && nod.ClassID == "1E734B5E97014929") {
						nod = sr.Read ();
						int count37 = 0;
						int.TryParse (nod.Value, out count37);
						// ConsumeLines follows the Groups pattern with SpeechLine elements.
						ConsumeLines = new System.Collections.Generic.List<SpeechLine> (new SpeechLine[count37]);
						int n37 = 0;
						while (n37 < count37) {
							nod = sr.Read ();
							if (nod.Mode == 'E' && nod.FieldID == "5F734AB8F6013988")
								break;
							long stID37 = 0;
							uint cID37 = 0;
							SpeechLine newObj37 = null;
							if (!string.IsNullOrEmpty (nod.StaticID) && nod.StaticID != "0") {
								long.TryParse (nod.StaticID, out stID37);
							}
							if (stID37 != 0 && ClassCreator.StaticObjects.ContainsKey (stID37)) {
								newObj37 = (SpeechLine)ClassCreator.StaticObjects [stID37];
							} else {
								if (!string.IsNullOrEmpty (nod.Hash) && nod.Hash != "0") {
									uint.TryParse (nod.Hash, out cID37);
								}
								if (cID37 != 0 && sr.Exists(cID37)) {
									newObj37 = (SpeechLine)sr.Objects [cID37];
								} else {
									if (nod.Mode != 'P') {
										newObj37 = new SpeechLine ();
										if (cID37 != 0)
											sr.Objects [cID37] = newObj37;
										newObj37.Load (sr);
									}
								}
							}
							ConsumeLines [n37] = newObj37;
							n37++;
						}
					}
					if (nod.Mode == 'E' && nod.FieldID == "5F734AB8F6013988")
						break;
					do {
						nod = sr.Read ();
						if (nod.Mode == 'E' && nod.FieldID == "5F734AB8F6013988")
							break;
					} while (!sr.EndFile);
					break;
				case "2E7CE157AC01C642":
					if (nod.ListType == "List" && nod.FieldType == "Class" && nod.ClassID == "558513BEAB0764E0") {
						nod = sr.Read ();
						int count39 = 0;
						int.TryParse (nod.Value, out count39);
						// Modifiers follows the Groups pattern with EncounterModifier elements.
						Modifiers = new System.Collections.Generic.List<EncounterModifier> (new EncounterModifier[count39]);
						int n39 = 0;
						while (n39 < count39) {
							nod = sr.Read ();
							if (nod.Mode == 'E' && nod.FieldID == "2E7CE157AC01C642")
								break;
							long stID39 = 0;
							uint cID39 = 0;
							EncounterModifier newObj39 = null;
							if (!string.IsNullOrEmpty (nod.StaticID) && nod.StaticID != "0") {
								long.TryParse (nod.StaticID, out stID39);
							}
							if (stID39 != 0 && ClassCreator.StaticObjects.ContainsKey (stID39)) {
								newObj39 = (EncounterModifier)ClassCreator.StaticObjects [stID39];
							} else {
								if (!string.IsNullOrEmpty (nod.Hash) && nod.Hash != "0") {
									uint.TryParse (nod.Hash, out cID39);
								}
								if (cID39 != 0 && sr.Exists(cID39)) {
									newObj39 = (EncounterModifier)sr.Objects [cID39];
								} else {
									if (nod.Mode != 'P') {
										newObj39 = new EncounterModifier ();
										if (cID39 != 0)
											sr.Objects [cID39] = newObj39;
										newObj39.Load (sr);
									}
								}
							}
							Modifiers [n39] = newObj39;
							n39++;
						}
					}
					// This test is the negation of the end-node check used in the other list
					// cases, so it skips the same nodes.
					if (nod.Mode != 'E' || nod.Mode == 'E' && nod.FieldID != "2E7CE157AC01C642") {
						do {
							nod = sr.Read ();
							if (nod.Mode == 'E' && nod.FieldID == "2E7CE157AC01C642")
								break;
						} while (!sr.EndFile);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Applies mod data held in a string by parsing it and passing the clItemType entry to the
		/// LoadMod overload that takes a ReadItem.
		/// </summary>
		public override void LoadMod(string data)
		{
                // The using block disposes the reader once the mod is applied or an exception
                // leaves it.
                using (GStringReader sr = new GStringReader(data))
                {
                    // A string that yields no root object changes nothing.
                    if (sr.RootObject != null)
                    {
                        // Looks up the entry named clItemType under the root; rw is null when
                        // there is none.
                        ReadItem rw = sr.RootObject.ReadObject("clItemType");
                        try
                        {
                            if (rw != null)
                            {
                                // An entry with no fields is ignored, so this item keeps its
                                // current values.
                                if (rw.Fields != null && rw.Fields.Count > 0)
                                    this.LoadMod(rw);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // Any exception from the overload propagates to the caller after the
                            // finally block runs.
                            throw ex;
                        }
                        finally
                        {
                            // Frees the root object on both success and failure, before the reader
                            // is disposed.
                            sr.RootObject.Free();
                        }
                    }
                }
        }

	}

}
