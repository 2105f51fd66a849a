/*
 * Reads mod data into a FoodType and turns it back into text. LoadMod merges a parsed record into
 * the current object: scalar fields are overwritten only when their keys are present, Rarity and
 * Realm are swapped by id or merged in place, and each child collection is merged entry by entry.
 * Entries with unknown ids are created, appended, and registered in ClassCreator.StaticObjects and
 * ClassCreator.AllStaticObjects. InitMod(string) parses text, takes its "FoodType" object and
 * passes it to InitMod(ReadItem), which only resolves references and re-initializes children
 * already in the lists. Serialize wraps the writer-based overload.
 */
using System;
using System.Collections.Generic;
namespace LogicEngine
{

/// <summary>
/// Класс FoodType (Тип пищи) -  биоматериал, который служит пищей для обитателей фэнтезийного мира
/// </summary>
public partial class FoodType : clItemType, IPackable, IClonable {
	
	///<summary>
	///Загрузить данные в объект  по данным,полученным от мода
	///</summary>
	public override void LoadMod(ReadItem sr)  {		
		// A null record changes nothing. Because each block below checks its own key, a partial
		// mod record updates only the fields it names and leaves the rest as they were.
		if (sr==null) return;
		long _temp_ref;
		ReadItem _item_ref;
		ReadItem v_Items;

		if (sr.Exists("Rarity")) {
			_item_ref = sr.ReadObject("Rarity");
			
			if (_item_ref!=null) {
				if (_item_ref.Exists("ValueID")) {	
					// A nonzero ValueID that is present in ClassCreator.AllStaticObjects replaces
					// the reference outright. A zero or unregistered id leaves the current Rarity
					// untouched. If the registered object is not a clRarity, the cast throws
					// InvalidCastException.
					_temp_ref = _item_ref.ReadInt64("ValueID");
					if (_temp_ref!=0 && ClassCreator.AllStaticObjects.ContainsKey(_temp_ref)) {
						Rarity = (clRarity)ClassCreator.AllStaticObjects[_temp_ref];
					};
				} else {
					// With no ValueID, the data is merged into the current Rarity object in place.
					// The Rarity sub-object is passed, not the whole food record. A null
					// Rarity is left null.
					if (Rarity!=null) Rarity.LoadMod(_item_ref);
				}
			}
		}
		
		
		
		// Each field of "Groups" is one entry. For example, an entry with StaticObjectID 42 merges
		// into the existing group whose Static_ObjectID is 42. If no group has that id, a new
		// clItemGroup is built from the entry, appended, and registered under 42. The same scheme
		// repeats for every collection below.
		v_Items = sr.ReadObject("Groups");
		if (v_Items!=null) {
			foreach (KeyValuePair<string,ReadItem> v_Item  in v_Items.Fields) {
				long v_ObjectID = 0;
				if (v_Item.Value.Exists("StaticObjectID")) {
					v_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
				}
				// An entry that has no StaticObjectID, or has 0, is skipped entirely. It can
				// neither update nor add a member.
				if (v_ObjectID!=0) {
					clItemGroup _Object = null;
					// This is a linear search through the current list, and the first member with
					// a matching id wins.
					foreach(clItemGroup i in Groups) {
						if (i.Static_ObjectID == v_ObjectID) {
							_Object = i;
							break;
						}
					}
					if (_Object!=null) {
						// The existing instance is updated in place, so any other code holding a
						// reference to it sees the merged data.
						_Object.LoadMod(v_Item.Value);
					} else {
						if (sr.Exists("Groups")) {
							_Object = new clItemGroup();
							// The new object is filled from the entry before it is appended and
							// registered. If LoadMod throws here, the list and the dictionaries
							// are left unchanged for this entry.
							_Object.LoadMod(v_Item.Value);
							Groups.Add(_Object);
							if (v_Item.Value.Exists("StaticObjectID")) {
								_Object.clItemGroup_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
								// The indexer assignment replaces any object already registered
								// under this id in both dictionaries. Later ValueID lookups then
								// resolve to this new instance.
								ClassCreator.StaticObjects[_Object.clItemGroup_ObjectID] = _Object;
								ClassCreator.AllStaticObjects[_Object.clItemGroup_ObjectID] = _Object;
							}
						}
					}
				}
			}				
		}
		
		// Biomes follow the Groups rules. New members are registered under clBiomeType_ObjectID.
		v_Items = sr.ReadObject("Biomes");
		if (v_Items!=null) {
			foreach (KeyValuePair<string,ReadItem> v_Item  in v_Items.Fields) {
				long v_ObjectID = 0;
				if (v_Item.Value.Exists("StaticObjectID")) {
					v_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
				}
				if (v_ObjectID!=0) {
					clBiomeType _Object = null;
					foreach(clBiomeType i in Biomes) {
						if (i.Static_ObjectID == v_ObjectID) {
							_Object = i;
							break;
						}
					}
					if (_Object!=null) {
						_Object.LoadMod(v_Item.Value);
					} else {
						if (sr.Exists("Biomes")) {
							_Object = new clBiomeType();
							_Object.LoadMod(v_Item.Value);
							Biomes.Add(_Object);
							if (v_Item.Value.Exists("StaticObjectID")) {
								_Object.clBiomeType_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[_Object.clBiomeType_ObjectID] = _Object;
								ClassCreator.AllStaticObjects[_Object.clBiomeType_ObjectID] = _Object;
							}
						}
					}
				}
			}				
		}
		
		// SpawnSeasons follow the Groups rules. New Season objects are registered under
		// Season_ObjectID.
		v_Items = sr.ReadObject("SpawnSeasons");
		if (v_Items!=null) {
			foreach (KeyValuePair<string,ReadItem> v_Item  in v_Items.Fields) {
				long v_ObjectID = 0;
				if (v_Item.Value.Exists("StaticObjectID")) {
					v_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
				}
				if (v_ObjectID!=0) {
					Season _Object = null;
					foreach(Season i in SpawnSeasons) {
						if (i.Static_ObjectID == v_ObjectID) {
							_Object = i;
							break;
						}
					}
					if (_Object!=null) {
						_Object.LoadMod(v_Item.Value);
					} else {
						if (sr.Exists("SpawnSeasons")) {
							_Object = new Season();
							_Object.LoadMod(v_Item.Value);
							SpawnSeasons.Add(_Object);
							if (v_Item.Value.Exists("StaticObjectID")) {
								_Object.Season_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[_Object.Season_ObjectID] = _Object;
								ClassCreator.AllStaticObjects[_Object.Season_ObjectID] = _Object;
							}
						}
					}
				}
			}				
		}
		
		if (sr.Exists("SpawnQuantity")) {				
			// SpawnQuantity and MaxSpawnQuantity are read independently, so a record may set
			// either one, both, or neither.
			SpawnQuantity = sr.ReadInt32("SpawnQuantity");				
		}		

		if (sr.Exists("MaxSpawnQuantity")) {				
			MaxSpawnQuantity = sr.ReadInt32("MaxSpawnQuantity");				
		}		
		// FaceParts follow the Groups rules. New clFacePart objects are registered under
		// clFacePart_ObjectID.
		v_Items = sr.ReadObject("FaceParts");
		if (v_Items!=null) {
			foreach (KeyValuePair<string,ReadItem> v_Item  in v_Items.Fields) {
				long v_ObjectID = 0;
				if (v_Item.Value.Exists("StaticObjectID")) {
					v_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
				}
				if (v_ObjectID!=0) {
					clFacePart _Object = null;
					foreach(clFacePart i in FaceParts) {
						if (i.Static_ObjectID == v_ObjectID) {
							_Object = i;
							break;
						}
					}
					if (_Object!=null) {
						_Object.LoadMod(v_Item.Value);
					} else {
						if (sr.Exists("FaceParts")) {
							_Object = new clFacePart();
							_Object.LoadMod(v_Item.Value);
							FaceParts.Add(_Object);
							if (v_Item.Value.Exists("StaticObjectID")) {
								_Object.clFacePart_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[_Object.clFacePart_ObjectID] = _Object;
								ClassCreator.AllStaticObjects[_Object.clFacePart_ObjectID] = _Object;
							}
						}
					}
				}
			}				
		}
		
		// FaceChanges follow the Groups rules. New FaceChange objects are registered under
		// FaceChange_ObjectID.
		v_Items = sr.ReadObject("FaceChanges");
		if (v_Items!=null) {
			foreach (KeyValuePair<string,ReadItem> v_Item  in v_Items.Fields) {
				long v_ObjectID = 0;
				if (v_Item.Value.Exists("StaticObjectID")) {
					v_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
				}
				if (v_ObjectID!=0) {
					FaceChange _Object = null;
					foreach(FaceChange i in FaceChanges) {
						if (i.Static_ObjectID == v_ObjectID) {
							_Object = i;
							break;
						}
					}
					if (_Object!=null) {
						_Object.LoadMod(v_Item.Value);
					} else {
						if (sr.Exists("FaceChanges")) {
							_Object = new FaceChange();
							_Object.LoadMod(v_Item.Value);
							FaceChanges.Add(_Object);
							if (v_Item.Value.Exists("StaticObjectID")) {
								_Object.FaceChange_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[_Object.FaceChange_ObjectID] = _Object;
								ClassCreator.AllStaticObjects[_Object.FaceChange_ObjectID] = _Object;
							}
						}
					}
				}
			}				
		}
		
		// UseAbilities is searched on its own, and a match in ConsumeAbilities does not count
		// here.
		v_Items = sr.ReadObject("UseAbilities");
		if (v_Items!=null) {
			foreach (KeyValuePair<string,ReadItem> v_Item  in v_Items.Fields) {
				long v_ObjectID = 0;
				if (v_Item.Value.Exists("StaticObjectID")) {
					v_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
				}
				if (v_ObjectID!=0) {
					Ability _Object = null;
					foreach(Ability i in UseAbilities) {
						if (i.Static_ObjectID == v_ObjectID) {
							_Object = i;
							break;
						}
					}
					if (_Object!=null) {
						_Object.LoadMod(v_Item.Value);
					} else {
						if (sr.Exists("UseAbilities")) {
							_Object = new Ability();
							_Object.LoadMod(v_Item.Value);
							UseAbilities.Add(_Object);
							if (v_Item.Value.Exists("StaticObjectID")) {
								_Object.Ability_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[_Object.Ability_ObjectID] = _Object;
								ClassCreator.AllStaticObjects[_Object.Ability_ObjectID] = _Object;
							}
						}
					}
				}
			}				
		}
		
		// ConsumeAbilities also holds Ability objects. An id missing from this list creates a
		// separate Ability even if UseAbilities already has one with that id. Its registration
		// then replaces that one in both dictionaries.
		v_Items = sr.ReadObject("ConsumeAbilities");
		if (v_Items!=null) {
			foreach (KeyValuePair<string,ReadItem> v_Item  in v_Items.Fields) {
				long v_ObjectID = 0;
				if (v_Item.Value.Exists("StaticObjectID")) {
					v_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
				}
				if (v_ObjectID!=0) {
					Ability _Object = null;
					foreach(Ability i in ConsumeAbilities) {
						if (i.Static_ObjectID == v_ObjectID) {
							_Object = i;
							break;
						}
					}
					if (_Object!=null) {
						_Object.LoadMod(v_Item.Value);
					} else {
						if (sr.Exists("ConsumeAbilities")) {
							_Object = new Ability();
							_Object.LoadMod(v_Item.Value);
							ConsumeAbilities.Add(_Object);
							if (v_Item.Value.Exists("StaticObjectID")) {
								_Object.Ability_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[_Object.Ability_ObjectID] = _Object;
								ClassCreator.AllStaticObjects[_Object.Ability_ObjectID] = _Object;
							}
						}
					}
				}
			}				
		}
		
		// Recipes follow the Groups rules. New Recipe objects are registered under
		// Recipe_ObjectID.
		v_Items = sr.ReadObject("Recipes");
		if (v_Items!=null) {
			foreach (KeyValuePair<string,ReadItem> v_Item  in v_Items.Fields) {
				long v_ObjectID = 0;
				if (v_Item.Value.Exists("StaticObjectID")) {
					v_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
				}
				if (v_ObjectID!=0) {
					Recipe _Object = null;
					foreach(Recipe i in Recipes) {
						if (i.Static_ObjectID == v_ObjectID) {
							_Object = i;
							break;
						}
					}
					if (_Object!=null) {
						_Object.LoadMod(v_Item.Value);
					} else {
						if (sr.Exists("Recipes")) {
							_Object = new Recipe();
							_Object.LoadMod(v_Item.Value);
							Recipes.Add(_Object);
							if (v_Item.Value.Exists("StaticObjectID")) {
								_Object.Recipe_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[_Object.Recipe_ObjectID] = _Object;
								ClassCreator.AllStaticObjects[_Object.Recipe_ObjectID] = _Object;
							}
						}
					}
				}
			}				
		}
		
		if (sr.Exists("Toxicity")) {				
			// Toxicity and Taste are plain Int32 values. They are copied as read, with no range
			// applied here.
			Toxicity = sr.ReadInt32("Toxicity");				
		}		
		
		if (sr.Exists("Taste")) {				
			Taste = sr.ReadInt32("Taste");				
		}		
		
		if (sr.Exists("RemovedAfterConsume")) {				
			// These two flags change only when their keys are present. An absent key keeps the
			// current value rather than resetting it to false.
			RemovedAfterConsume = sr.ReadBoolean("RemovedAfterConsume");				
		}		
		
		if (sr.Exists("UseImmediately")) {				
			UseImmediately = sr.ReadBoolean("UseImmediately");				
		}		

		// Realm is resolved after the collection blocks above, so ClassCreator.AllStaticObjects
		// already holds any objects they registered in this call. Rarity, resolved at the top,
		// does not see those objects.
		if (sr.Exists("Realm")) {
			_item_ref = sr.ReadObject("Realm");
			
			if (_item_ref!=null) {
				if (_item_ref.Exists("ValueID")) {	
					_temp_ref = _item_ref.ReadInt64("ValueID");
					if (_temp_ref!=0 && ClassCreator.AllStaticObjects.ContainsKey(_temp_ref)) {
						// As with Rarity, this cast throws if the registered object is not a
						// CreatureRealm.
						Realm = (CreatureRealm)ClassCreator.AllStaticObjects[_temp_ref];
					};
				} else {
					// As with Rarity, the Realm sub-object is merged into the current Realm, and a
					// null Realm is left null.
					if (Realm!=null) Realm.LoadMod(_item_ref);
				}
			}
		}
		
		// ConsumeLines follow the Groups rules. New SpeechLine objects are registered under
		// SpeechLine_ObjectID.
		v_Items = sr.ReadObject("ConsumeLines");
		if (v_Items!=null) {
			foreach (KeyValuePair<string,ReadItem> v_Item  in v_Items.Fields) {
				long v_ObjectID = 0;
				if (v_Item.Value.Exists("StaticObjectID")) {
					v_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
				}
				if (v_ObjectID!=0) {
					SpeechLine _Object = null;
					foreach(SpeechLine i in ConsumeLines) {
						if (i.Static_ObjectID == v_ObjectID) {
							_Object = i;
							break;
						}
					}
					if (_Object!=null) {
						_Object.LoadMod(v_Item.Value);
					} else {
						if (sr.Exists("ConsumeLines")) {
							_Object = new SpeechLine();
							_Object.LoadMod(v_Item.Value);
							ConsumeLines.Add(_Object);
							if (v_Item.Value.Exists("StaticObjectID")) {
								_Object.SpeechLine_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[_Object.SpeechLine_ObjectID] = _Object;
								ClassCreator.AllStaticObjects[_Object.SpeechLine_ObjectID] = _Object;
							}
						}
					}
				}
			}				
		}
		
		// Modifiers follow the Groups rules. New EncounterModifier objects are registered under
		// EncounterModifier_ObjectID.
		v_Items = sr.ReadObject("Modifiers");
		if (v_Items!=null) {
			foreach (KeyValuePair<string,ReadItem> v_Item  in v_Items.Fields) {
				long v_ObjectID = 0;
				if (v_Item.Value.Exists("StaticObjectID")) {
					v_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
				}
				if (v_ObjectID!=0) {
					EncounterModifier _Object = null;
					foreach(EncounterModifier i in Modifiers) {
						if (i.Static_ObjectID == v_ObjectID) {
							_Object = i;
							break;
						}
					}
					if (_Object!=null) {
						_Object.LoadMod(v_Item.Value);
					} else {
						if (sr.Exists("Modifiers")) {
							_Object = new EncounterModifier();
							_Object.LoadMod(v_Item.Value);
							Modifiers.Add(_Object);
							if (v_Item.Value.Exists("StaticObjectID")) {
								_Object.EncounterModifier_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[_Object.EncounterModifier_ObjectID] = _Object;
								ClassCreator.AllStaticObjects[_Object.EncounterModifier_ObjectID] = _Object;
							}
						}
					}
				}
			}				
		}
		
		if (sr.Exists("ID")) {				
			// Only the field is set here. This method does not enter the FoodType itself into
			// ClassCreator's dictionaries.
			ID = sr.ReadInt64("ID");				
		}		
		
		if (sr.Exists("Name")) {				
			// Name and Description arrive as Int64 tag ids and are stored in the *_TagID fields,
			// not as text.
			Name_TagID = sr.ReadInt64("Name");				
		}		
		
		if (sr.Exists("Description")) {				
			Description_TagID = sr.ReadInt64("Description");				
		}		
		
		
		
		

		if (sr.Exists("Sustenance")) {				
			// Sustenance is read last, but it is independent of the other fields, so its position
			// does not affect the result.
			Sustenance = sr.ReadInt32("Sustenance");				
		}		
	}

	//===================================================================================
	//===================================================================================
	///<summary>
	///Инициализация полей объекта по данным, полученным от мода
	///</summary>
	///<param name="data">Строка данных</param>
	public override void InitMod(string data)  {
		// The reader is disposed when the using block ends, after the root object has already been
		// freed in the finally block.
		using(var sr = new GStringReader(data)) {
			if (sr.RootObject!=null) {
				// Only the "FoodType" object under the root is used, and any other root keys are
				// ignored.
				var _item = sr.RootObject.ReadObject("FoodType");
				try {
					// A missing, field-less, or empty "FoodType" object leaves this instance
					// unchanged.
					if (_item!=null && _item.Fields!=null && _item.Fields.Count>0) {
						InitMod(_item);
					}
				} catch(Exception EE) {
					throw EE;
				} finally {
					// The root is freed whether InitMod succeeds or throws. Any exception still
					// reaches the caller after the free.
					sr.RootObject.Free();
				}
			}
		}
	}




	//===================================================================================
	//===================================================================================
	///<summary>
	///Инициализация полей объекта по данным, полученным от мода
	///</summary>
	///<param name="sr">Объект данных</param>
	public override void InitMod(ReadItem sr)  {		
		// Unlike LoadMod, this method reads no scalar fields and never adds or registers children.
		// It only re-resolves Rarity and Realm by ValueID and forwards each entry to the child
		// already present with the same id.
		if (sr==null) return;
		long _temp_ref;
		ReadItem _item_ref;
		ReadItem v_Items;

		if (sr.Exists("Rarity")) {
			_item_ref = sr.ReadObject("Rarity");
			
			// A Rarity object without ValueID is ignored here. There is no in-place merge as in
			// LoadMod.
			if (_item_ref!=null && _item_ref.Exists("ValueID")) {	
				_temp_ref = _item_ref.ReadInt64("ValueID");
				if (_temp_ref!=0 && ClassCreator.AllStaticObjects.ContainsKey(_temp_ref)) {
					Rarity = (clRarity)ClassCreator.AllStaticObjects[_temp_ref];
				};
			}
		}
		
		v_Items = sr.ReadObject("Groups");
		if (v_Items!=null) {
			foreach (KeyValuePair<string,ReadItem> v_Item  in v_Items.Fields) {
				long v_ObjectID = 0;
				if (v_Item.Value.Exists("StaticObjectID")) {
					v_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
				}
				// As in LoadMod, entries with a zero or missing StaticObjectID are skipped.
				if (v_ObjectID!=0) {
					clItemGroup _Object = null;
					foreach(clItemGroup i in Groups) {
						if (i.Static_ObjectID == v_ObjectID) {
							_Object = i;
							break;
						}
					}
					// If no current group has the entry's id, the entry is dropped. Children must
					// already be in the list for InitMod to reach them.
					if (_Object!=null) {
						_Object.InitMod(v_Item.Value);
					}
				}
			}
		}
		
		// Biomes, and every collection after it, use the same match-or-skip rule as Groups.
		v_Items = sr.ReadObject("Biomes");
		if (v_Items!=null) {
			foreach (KeyValuePair<string,ReadItem> v_Item  in v_Items.Fields) {
				long v_ObjectID = 0;
				if (v_Item.Value.Exists("StaticObjectID")) {
					v_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
				}
				if (v_ObjectID!=0) {
					clBiomeType _Object = null;
					foreach(clBiomeType i in Biomes) {
						if (i.Static_ObjectID == v_ObjectID) {
							_Object = i;
							break;
						}
					}
					if (_Object!=null) {
						_Object.InitMod(v_Item.Value);
					}
				}
			}
		}
		
		v_Items = sr.ReadObject("SpawnSeasons");
		if (v_Items!=null) {
			foreach (KeyValuePair<string,ReadItem> v_Item  in v_Items.Fields) {
				long v_ObjectID = 0;
				if (v_Item.Value.Exists("StaticObjectID")) {
					v_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
				}
				if (v_ObjectID!=0) {
					Season _Object = null;
					foreach(Season i in SpawnSeasons) {
						if (i.Static_ObjectID == v_ObjectID) {
							_Object = i;
							break;
						}
					}
					if (_Object!=null) {
						_Object.InitMod(v_Item.Value);
					}
				}
			}
		}
		v_Items = sr.ReadObject("FaceParts");
		if (v_Items!=null) {
			foreach (KeyValuePair<string,ReadItem> v_Item  in v_Items.Fields) {
				long v_ObjectID = 0;
				if (v_Item.Value.Exists("StaticObjectID")) {
					v_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
				}
				if (v_ObjectID!=0) {
					clFacePart _Object = null;
					foreach(clFacePart i in FaceParts) {
						if (i.Static_ObjectID == v_ObjectID) {
							_Object = i;
							break;
						}
					}
					if (_Object!=null) {
						_Object.InitMod(v_Item.Value);
					}
				}
			}
		}
		
		v_Items = sr.ReadObject("FaceChanges");
		if (v_Items!=null) {
			foreach (KeyValuePair<string,ReadItem> v_Item  in v_Items.Fields) {
				long v_ObjectID = 0;
				if (v_Item.Value.Exists("StaticObjectID")) {
					v_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
				}
				if (v_ObjectID!=0) {
					FaceChange _Object = null;
					foreach(FaceChange i in FaceChanges) {
						if (i.Static_ObjectID == v_ObjectID) {
							_Object = i;
							break;
						}
					}
					if (_Object!=null) {
						_Object.InitMod(v_Item.Value);
					}
				}
			}
		}
		
		v_Items = sr.ReadObject("UseAbilities");
		if (v_Items!=null) {
			foreach (KeyValuePair<string,ReadItem> v_Item  in v_Items.Fields) {
				long v_ObjectID = 0;
				if (v_Item.Value.Exists("StaticObjectID")) {
					v_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
				}
				if (v_ObjectID!=0) {
					Ability _Object = null;
					foreach(Ability i in UseAbilities) {
						if (i.Static_ObjectID == v_ObjectID) {
							_Object = i;
							break;
						}
					}
					if (_Object!=null) {
						_Object.InitMod(v_Item.Value);
					}
				}
			}
		}
		
		// ConsumeAbilities is matched against its own list only, even for an id that also appears
		// in UseAbilities.
		v_Items = sr.ReadObject("ConsumeAbilities");
		if (v_Items!=null) {
			foreach (KeyValuePair<string,ReadItem> v_Item  in v_Items.Fields) {
				long v_ObjectID = 0;
				if (v_Item.Value.Exists("StaticObjectID")) {
					v_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
				}
				if (v_ObjectID!=0) {
					Ability _Object = null;
					foreach(Ability i in ConsumeAbilities) {
						if (i.Static_ObjectID == v_ObjectID) {
							_Object = i;
							break;
						}
					}
					if (_Object!=null) {
						_Object.InitMod(v_Item.Value);
					}
				}
			}
		}
		
		v_Items = sr.ReadObject("Recipes");
		if (v_Items!=null) {
			foreach (KeyValuePair<string,ReadItem> v_Item  in v_Items.Fields) {
				long v_ObjectID = 0;
				if (v_Item.Value.Exists("StaticObjectID")) {
					v_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
				}
				if (v_ObjectID!=0) {
					Recipe _Object = null;
					foreach(Recipe i in Recipes) {
						if (i.Static_ObjectID == v_ObjectID) {
							_Object = i;
							break;
						}
					}
					if (_Object!=null) {
						_Object.InitMod(v_Item.Value);
					}
				}
			}
		}

		if (sr.Exists("Realm")) {
			_item_ref = sr.ReadObject("Realm");
			
			// Realm follows the Rarity rule: it is resolved by ValueID only, and a Realm object
			// without ValueID is ignored.
			if (_item_ref!=null && _item_ref.Exists("ValueID")) {	
				_temp_ref = _item_ref.ReadInt64("ValueID");
				if (_temp_ref!=0 && ClassCreator.AllStaticObjects.ContainsKey(_temp_ref)) {
					Realm = (CreatureRealm)ClassCreator.AllStaticObjects[_temp_ref];
				};
			}
		}
		
		v_Items = sr.ReadObject("ConsumeLines");
		if (v_Items!=null) {
			foreach (KeyValuePair<string,ReadItem> v_Item  in v_Items.Fields) {
				long v_ObjectID = 0;
				if (v_Item.Value.Exists("StaticObjectID")) {
					v_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
				}
				if (v_ObjectID!=0) {
					SpeechLine _Object = null;
					foreach(SpeechLine i in ConsumeLines) {
						if (i.Static_ObjectID == v_ObjectID) {
							_Object = i;
							break;
						}
					}
					if (_Object!=null) {
						_Object.InitMod(v_Item.Value);
					}
				}
			}
		}
		
		// Modifiers are the last collection. InitMod ends here without touching ID, Name,
		// Description, or any other value field.
		v_Items = sr.ReadObject("Modifiers");
		if (v_Items!=null) {
			foreach (KeyValuePair<string,ReadItem> v_Item  in v_Items.Fields) {
				long v_ObjectID = 0;
				if (v_Item.Value.Exists("StaticObjectID")) {
					v_ObjectID = v_Item.Value.ReadInt64("StaticObjectID");
				}
				if (v_ObjectID!=0) {
					EncounterModifier _Object = null;
					foreach(EncounterModifier i in Modifiers) {
						if (i.Static_ObjectID == v_ObjectID) {
							_Object = i;
							break;
						}
					}
					if (_Object!=null) {
						_Object.InitMod(v_Item.Value);
					}
				}
			}
		}
	}



	//===================================================================================
	///<summary>
	///Сериализовать объект
	///</summary>
	///<param name="tag_name">Имя тега сериализуемого объекта</param>
	public override string Serialize(string tag_name)  {
		
		// An empty tag name falls back to "FoodType". A null tag_name is not equal to "" and is
		// passed on unchanged.
		if (tag_name=="")
			tag_name = "FoodType";
		
		using(var sw = new GStringWriter()) {
			Serialize(sw, tag_name);
			// The text is taken before the using block disposes the writer, because the return
			// value is evaluated before Dispose runs.
			return sw.ToString();
		}
	}
	






} // public class FoodType : clItemType
} // namespace LogicEngine
