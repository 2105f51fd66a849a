/*
 * Carries a location-type record and its references (group, biomes, realms, area type, hex
 * effects, encounter entity, destroyed location, spawn protection, abilities) through several
 * formats: a dictionary pack list, a strict-order binary stream, a tagged binary stream that skips
 * unknown fields, a line-item file with progress counting, a text object tree, and text mods
 * merged onto live objects. Writers emit a registered static object only by its ID, and write
 * other objects in full the first time and as back-references after that. Readers cache each new
 * object before filling it, so shared and cyclic references come back as single instances. Each
 * reader must follow its writer's field order.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
	/// <summary>
	/// An instance with a nonzero InterestPointType_ObjectID that is registered in
	/// ClassCreator.StaticObjects is treated as a shared definition: Pack emits only its static ID
	/// instead of an entry, and the readers in this class resolve such IDs through the ClassCreator
	/// tables instead of building copies.
	/// </summary>
	public class InterestPointType : clLocationType, IPackable, IClonable
	{
		/// <summary>
		/// Static hook raised by the parameterless constructor with the new instance. The copy
		/// constructor does not chain to that constructor, so clones and copies are not reported to
		/// it. A null value means nobody is listening.
		/// </summary>
		public static Action<InterestPointType> OnObjectCreated;

		/// <summary>
		/// Index of this object's dictionary in the pack list of the most recent Pack pass. It is
		/// meaningful only while Pack_ID still equals that pass's ID.
		/// </summary>
		public int Pack_Num;
		/// <summary>
		/// ID of the Pack pass that last wrote this object. Pack compares it with the current pass
		/// ID to tell a first visit from a repeat visit. This turns shared and cyclic references
		/// into back-references instead of duplicate entries or endless recursion.
		/// </summary>
		public long Pack_ID;
		/// <summary>
		/// Static ID of this definition; zero means an ordinary instance. Deserialize sets it only
		/// when asked to load as static, and Static_ObjectID exposes it to the shared reference
		/// checks.
		/// </summary>
		public long InterestPointType_ObjectID;

		public override string EditorObjectName { get; set; }

		/// <summary>
		/// Returns this class's own static ID field, so Pack and the other shared checks can test
		/// registration without knowing the concrete type.
		/// </summary>
		public override long Static_ObjectID
		{
			get { return InterestPointType_ObjectID; }
		}
	
		/// <summary>
		/// Starts as an empty list. The copy constructor, Deserialize, the binary readers and
		/// UnPack replace it with a new list. Several of them set it to null when the source
		/// records a null list.
		/// </summary>
		public List<Ability> Abilities = new();


		/// <summary>
		/// Field initializers and the base constructor have already run when OnObjectCreated fires,
		/// so a listener sees an otherwise empty object with Abilities already allocated.
		/// </summary>
		public InterestPointType() : base()
		{
			if (OnObjectCreated != null)
			   OnObjectCreated(this);
		}
		
		/// <summary>
		/// Always passes false to the base, so the base never receives a true goInDeep from here.
		/// GetAbilityFieldList below forwards the caller's flag unchanged.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}		
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}		
		~InterestPointType()
		{
		}
		
		/// <summary>
		/// Shallow copy. The list fields are assigned by reference, so afterwards this object and
		/// obj share the very same Biomes, ProhibitedRealms, HexEffects and Abilities list
		/// instances, and ID is copied unchanged. The name, description and engage-message tag IDs
		/// are not among the fields copied here. A null obj leaves everything as it was.
		/// </summary>
		public void CopyFrom(InterestPointType obj)
		{
			if (obj == null)
			  return;
 
			Group = obj.Group;
			Biomes = obj.Biomes;
			ProhibitedRealms = obj.ProhibitedRealms;
			ShowOnMap = obj.ShowOnMap;
			Image = obj.Image;
			MapImage = obj.MapImage;
			AreaType = obj.AreaType;
			HexEffects = obj.HexEffects;
			EncounterEntity = obj.EncounterEntity;
			HasDiscovery = obj.HasDiscovery;
			DestroyedLocation = obj.DestroyedLocation;
			NeedProtection = obj.NeedProtection;
			SpawnProtection = obj.SpawnProtection;
			ID = obj.ID;
			Abilities = obj.Abilities;
		}	
		
		/// <summary>
		/// Copy constructor used by Clone, CloneObject and CloneParent. Unlike CopyFrom, it
		/// allocates fresh lists, so adding to or removing from the copy's lists does not touch the
		/// source. It also takes a new ID from Uin.NewUIN and copies the three tag IDs. It does not
		/// chain to the parameterless constructor, so OnObjectCreated is not raised. A null obj
		/// returns an object that keeps only its defaults.
		/// </summary>
		public InterestPointType(InterestPointType obj)
		{
			if (obj == null)
			  return;
			
			// The copy refers to the same group object as the source; the referenced object is not
			// cloned.
			if (obj.Group != null && ClassCreator.StaticObjects.ContainsKey(obj.Group.Static_ObjectID))
			  Group = obj.Group;
			else
			  Group = obj.Group;
			
			// A null source list stays null rather than becoming empty. Otherwise a new list is
			// built with the same elements in the same order, null entries included, and each
			// element object is shared with the source.
			if (obj.Biomes != null)
			{
			  Biomes = new List<clBiomeType>();
			  for (int i = 0; i < obj.Biomes.Count; i++)
			    if (obj.Biomes[i] != null && ClassCreator.StaticObjects.ContainsKey(obj.Biomes[i].Static_ObjectID))
			      Biomes.Add(obj.Biomes[i]);
			    else
			      Biomes.Add(obj.Biomes[i]);
			}
			else
			  Biomes = null;
			
			if (obj.ProhibitedRealms != null)
			{
			  ProhibitedRealms = new List<CreatureRealm>();
			  for (int i = 0; i < obj.ProhibitedRealms.Count; i++)
			    if (obj.ProhibitedRealms[i] != null && ClassCreator.StaticObjects.ContainsKey(obj.ProhibitedRealms[i].Static_ObjectID))
			      ProhibitedRealms.Add(obj.ProhibitedRealms[i]);
			    else
			      ProhibitedRealms.Add(obj.ProhibitedRealms[i]);
			}
			else
			  ProhibitedRealms = null;
			ShowOnMap = obj.ShowOnMap;
			// AreaType, EncounterEntity, DestroyedLocation and SpawnProtection are shared with the
			// source in the same way as Group, each as a single reference that is copied, not
			// cloned.
			if (obj.AreaType != null && ClassCreator.StaticObjects.ContainsKey(obj.AreaType.Static_ObjectID))
			  AreaType = obj.AreaType;
			else
			  AreaType = obj.AreaType;
			
			if (obj.HexEffects != null)
			{
			  HexEffects = new List<HexEffectType>();
			  for (int i = 0; i < obj.HexEffects.Count; i++)
			    if (obj.HexEffects[i] != null && ClassCreator.StaticObjects.ContainsKey(obj.HexEffects[i].Static_ObjectID))
			      HexEffects.Add(obj.HexEffects[i]);
			    else
			      HexEffects.Add(obj.HexEffects[i]);
			}
			else
			  HexEffects = null;
			
			if (obj.EncounterEntity != null && ClassCreator.StaticObjects.ContainsKey(obj.EncounterEntity.Static_ObjectID))
			  EncounterEntity = obj.EncounterEntity;
			else
			  EncounterEntity = obj.EncounterEntity;
			HasDiscovery = obj.HasDiscovery;
			if (obj.DestroyedLocation != null && ClassCreator.StaticObjects.ContainsKey(obj.DestroyedLocation.Static_ObjectID))
			  DestroyedLocation = obj.DestroyedLocation;
			else
			  DestroyedLocation = obj.DestroyedLocation;
			EngageMessage_TagID = obj.EngageMessage_TagID;
			NeedProtection = obj.NeedProtection;
			if (obj.SpawnProtection != null && ClassCreator.StaticObjects.ContainsKey(obj.SpawnProtection.Static_ObjectID))
			  SpawnProtection = obj.SpawnProtection;
			else
			  SpawnProtection = obj.SpawnProtection;
			// The copy receives a new ID from Uin.NewUIN instead of the source's ID. CopyFrom, by
			// contrast, keeps the source's ID.
			ID = Uin.NewUIN;
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
			// Abilities is the only list whose elements may be copied deeply. A null entry stays
			// null, an ability whose static ID is registered is shared, and any other ability is
			// duplicated through its own copy constructor. Per-instance abilities on the clone can
			// then change without affecting the source. Example: [static A, local B, null] becomes
			// [A, copy of B, null].
			if (obj.Abilities != null)
			{
			  Abilities = new List<Ability>();
			  for (int i = 0; i < obj.Abilities.Count; i++)
			    if (obj.Abilities[i] == null)
			      Abilities.Add(null);
			    else if (ClassCreator.StaticObjects.ContainsKey(obj.Abilities[i].Static_ObjectID))
			      Abilities.Add(obj.Abilities[i]);
			    else
			      Abilities.Add(new Ability(obj.Abilities[i]));
			}
			else
			  Abilities = null;
		}	
		
		/// <summary>
		/// Empties the Abilities list in place rather than replacing it. Any other object holding
		/// the same list instance, as CopyFrom leaves things, sees it empty too. Afterwards the
		/// base class clears its own state.
		/// </summary>
		public override void Clear()
		{
			if (Abilities != null)
			{
			  Abilities.Clear();
			}
			base.Clear();
		}
		
		/// <summary>
		/// Clone, CloneObject and CloneParent hide base members with new instead of overriding
		/// them, so which body runs depends on the static type of the reference. All three here go
		/// through the copy constructor.
		/// </summary>
		public new InterestPointType Clone()
		{
			return new InterestPointType(this);
		}
		
		public new object CloneObject()
		{
			return new InterestPointType(this);
		}		

		public new clLocationType CloneParent()
		{
			return new InterestPointType(this);
		}
		
		/// <summary>
		/// Starts a fresh pack pass. The current clock ticks serve as the pass ID, so Pack_ID marks
		/// left by earlier passes do not match and each reachable non-static object gets a new
		/// entry. The root's dictionary is added first, which is why UnPackObject reads entry 0 as
		/// the root.
		/// </summary>
		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			
			long packID = DateTime.Now.Ticks;
			
			this.Pack(packList, packID);
			
			return packList;
		}
		
		/// <summary>
		/// Appends a dictionary for this object to packList and returns a reference string of the
		/// form ClassName#number. A registered static object gets no entry and returns its static
		/// ID as the number. An object already visited in this pass returns its pack index.
		/// Example: if two fields point at one non-static object, the first call writes it and
		/// returns its index, and the second finds Pack_ID equal and returns that same index.
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
		    // The runtime type name is used, so the reference string names the object's actual
		    // class.
		    string thisClassName = this.GetType().Name;
		    
		    if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
		        return thisClassName + "#" + Static_ObjectID;

		    if (Pack_ID == packID)
		        return thisClassName + "#" + Pack_Num;
		        
		    Dictionary<string, object> packObj = new Dictionary<string, object>();
		    
		    // Pack_ID and Pack_Num are set as soon as the entry exists and before any child is
		    // packed. If a child refers back to this object during the recursion, it gets a
		    // back-reference instead of recursing again.
		    int packNum = Global.AddItem(packList, packObj);
		    Pack_ID = packID;
		    Pack_Num = packNum;
		    
    		// The index is also stored inside the entry; UnPack restores it into Pack_Num.
    		packObj["Pack_Num"] = packNum;
		    
			// Reference fields store the string returned by the child's Pack. When a reference is
			// null, no key is written, and UnPack then leaves that field at its default.
			if (Group != null)
			{

			  packObj["Group"] = Group.Pack(packList, packID);
			}
			
			if (Biomes != null)
			{
			  // Each list is stored as a List<object> of child reference strings in element order.
			  // Every element's Pack is called, so the list must hold no null entries.
			  List<object> Biomes_List = new List<object>();
		      foreach (clBiomeType item in Biomes)
		        Biomes_List.Add(item.Pack(packList, packID));
			  packObj["Biomes"] = Biomes_List;
			}
			
			if (ProhibitedRealms != null)
			{
			  List<object> ProhibitedRealms_List = new List<object>();
		      foreach (CreatureRealm item in ProhibitedRealms)
		        ProhibitedRealms_List.Add(item.Pack(packList, packID));
			  packObj["ProhibitedRealms"] = ProhibitedRealms_List;
			}
			
			// ShowOnMap and HasDiscovery are written even when false. NeedProtection appears only
			// when true, and an absent key leaves it at its default in UnPack.
			packObj["ShowOnMap"] = ShowOnMap;
			
			if (AreaType != null)
			{
			  packObj["AreaType"] = AreaType.Pack(packList, packID);
			}
			
			if (HexEffects != null)
			{
			  List<object> HexEffects_List = new List<object>();
		      foreach (HexEffectType item in HexEffects)
		        HexEffects_List.Add(item.Pack(packList, packID));
			  packObj["HexEffects"] = HexEffects_List;
			}
			
			if (EncounterEntity != null)
			{
			  packObj["EncounterEntity"] = EncounterEntity.Pack(packList, packID);
			}
			
			packObj["HasDiscovery"] = HasDiscovery;
			
			if (DestroyedLocation != null)
			{
			  packObj["DestroyedLocation"] = DestroyedLocation.Pack(packList, packID);
			}
			
			// The key depends on whether the EngageMessage value is non-null, but it holds the tag
			// ID as a decimal string, which UnPack converts back with Convert.ToInt64. Name and
			// Description below follow the same pattern.
			if (EngageMessage != null)
			  packObj["EngageMessage"] = EngageMessage_TagID.ToString();
			
			if (NeedProtection)
			  packObj["NeedProtection"] = NeedProtection;
			
			if (SpawnProtection != null)
			{
			  packObj["SpawnProtection"] = SpawnProtection.Pack(packList, packID);
			}
			
			  // ID is always written, as a decimal string. For example, 42 is stored as "42" and
			  // read back as 42.
			  packObj["ID"] = ID.ToString();
			
			if (Name != null)
			  packObj["Name"] = Name_TagID.ToString();
			
			if (Description != null)
			  packObj["Description"] = Description_TagID.ToString();
			
			if (Abilities != null)
			{
			  List<object> Abilities_List = new List<object>();
		      foreach (Ability item in Abilities)
		        Abilities_List.Add(item.Pack(packList, packID));
			  packObj["Abilities"] = Abilities_List;
			}
			
			// This returned string is what containers store as the reference; its index part
			// matches the Pack_Num written into the entry.
			return thisClassName + "#" + packNum;
		}
		
		/// <summary>
		/// Rebuilds an object graph from a pack list whose entry 0 is the root. A null or empty
		/// list, or a null first entry, yields null. objList is a fresh per-call cache from entry
		/// index to rebuilt object, shared by every nested UnPack so that each entry is built only
		/// once.
		/// </summary>
		public static InterestPointType? UnPackObject(List<Dictionary<string, object>> packList)
		{
		    if (packList != null && packList.Count > 0 && packList[0] != null)
		    {
		        Dictionary<int, object> objList = new Dictionary<int, object>();
				return (InterestPointType)UnPack(packList, 0, objList);
		    }
		    return null;
		}
		
		/// <summary>
		/// Resolves one reference id to an object. Ids with any of the upper 32 bits set are looked
		/// up as static IDs in ClassCreator.StaticObjects; the rest are taken as pack-list indexes.
		/// An unregistered static ID or an index past the end of packList returns null.
		/// </summary>
		public static object? UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
            // Example: an id of 5 has no high bits set and is read as index 5, while an id of 1L
            // << 40 is treated as a static ID.
            if (id >> 32 != 0) // static_ObjectID
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
            }
            else
            {
            	int num = (int)id;

                object? obj;
                // An index already rebuilt during this call graph returns the same instance, which
                // keeps shared references shared.
                if (objList.TryGetValue(num, out obj))
                    return obj;
				
                if (num < packList.Count)
                {
		            object value;
                    Dictionary<string, object> packObj = packList[num];
                    InterestPointType createObj = new InterestPointType();
                    
                    // The new object is cached before any of its fields are read. A child that
                    // points back to this entry then receives this instance instead of starting a
                    // second rebuild.
                    objList[num] = createObj;
                    
                    if (packObj.TryGetValue("Pack_Num", out value))
                        createObj.Pack_Num = Convert.ToInt32(value);					
                    
		            // Each reference value is handed to ClassCreator.UnPack with the same packList
		            // and objList, so one cache spans every type in the graph. The result is cast
		            // to the field's declared type.
		            if (packObj.TryGetValue("Group", out value))
		            {
		              createObj.Group = (clLocationGroup)ClassCreator.UnPack(value, packList, objList);
		            }
		            
		            if (packObj.TryGetValue("Biomes", out value))
		            {
		                // List values are expected as the List<object> that Pack writes. The new
		                // list's capacity comes from the stored count, and elements are appended
		                // in stored order.
		                List<object> lst = (List<object>)value;
		                createObj.Biomes = new List<clBiomeType>(lst.Count);
		                foreach (object item in lst)
		                    createObj.Biomes.Add((clBiomeType)ClassCreator.UnPack(item, packList, objList));
		            }
		            
		            if (packObj.TryGetValue("ProhibitedRealms", out value))
		            {
		                List<object> lst = (List<object>)value;
		                createObj.ProhibitedRealms = new List<CreatureRealm>(lst.Count);
		                foreach (object item in lst)
		                    createObj.ProhibitedRealms.Add((CreatureRealm)ClassCreator.UnPack(item, packList, objList));
		            }
		            
		            // Convert accepts the boxed bool that Pack stored, as well as other
		            // convertible representations.
		            if (packObj.TryGetValue("ShowOnMap", out value))
		              createObj.ShowOnMap = Convert.ToBoolean(value);
		              
		            if (packObj.TryGetValue("AreaType", out value))
		            {
		              createObj.AreaType = (AreaType)ClassCreator.UnPack(value, packList, objList);
		            }
		            
		            if (packObj.TryGetValue("HexEffects", out value))
		            {
		                List<object> lst = (List<object>)value;
		                createObj.HexEffects = new List<HexEffectType>(lst.Count);
		                foreach (object item in lst)
		                    createObj.HexEffects.Add((HexEffectType)ClassCreator.UnPack(item, packList, objList));
		            }
		            
		            if (packObj.TryGetValue("EncounterEntity", out value))
		            {
		              createObj.EncounterEntity = (EncounterEntityType)ClassCreator.UnPack(value, packList, objList);
		            }
		            
		            if (packObj.TryGetValue("HasDiscovery", out value))
		              createObj.HasDiscovery = Convert.ToBoolean(value);
		              
		            if (packObj.TryGetValue("DestroyedLocation", out value))
		            {
		              createObj.DestroyedLocation = (clLocationType)ClassCreator.UnPack(value, packList, objList);
		            }
		            
		            if (packObj.TryGetValue("EngageMessage", out value))
		              createObj.EngageMessage_TagID = Convert.ToInt64(value);
		              
		            if (packObj.TryGetValue("NeedProtection", out value))
		              createObj.NeedProtection = Convert.ToBoolean(value);
		              
		            if (packObj.TryGetValue("SpawnProtection", out value))
		            {
		              createObj.SpawnProtection = (SpawnRuleList)ClassCreator.UnPack(value, packList, objList);
		            }
		            
		            // ID, Name and Description were packed as decimal strings, and Convert.ToInt64
		            // parses them back.
		            if (packObj.TryGetValue("ID", out value))
		              createObj.ID = Convert.ToInt64(value);
		              
		            if (packObj.TryGetValue("Name", out value))
		              createObj.Name_TagID = Convert.ToInt64(value);
		              
		            if (packObj.TryGetValue("Description", out value))
		              createObj.Description_TagID = Convert.ToInt64(value);
		              
		            if (packObj.TryGetValue("Abilities", out value))
		            {
		                List<object> lst = (List<object>)value;
		                createObj.Abilities = new List<Ability>(lst.Count);
		                foreach (object item in lst)
		                    createObj.Abilities.Add((Ability)ClassCreator.UnPack(item, packList, objList));
		            }
		            
		            // Fields whose key is missing from the entry keep the defaults of a freshly
		            // constructed object, such as an empty Abilities list.
		            return createObj;
                }
            }
            return null;
		}
		
		/// <summary>
		/// Writes the strict-order binary form to a file. SerializeToBinFileZip below writes the
		/// same bytes after Utils.CompressData. The matching readers are DeserializeFromBinFile and
		/// DeserializeFromBinFileZip.
		/// </summary>
		public override void SerializeToBinFile(string fileName)
		{
		    File.WriteAllBytes(fileName, this.SerializeBin());
		}	
		
		public override void SerializeToBinFileZip(string fileName)
		{
		    File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
		}	
		
		//Bin Save
		public override byte[] SerializeBin()
		{
	        // Each call builds its own writer. The class name that SerializeBin(bw) writes first
	        // is what DeserializeBin(byte[]) skips with ReadString.
	        using (var bw = new GBufferWriter())
	        {
	        	this.SerializeBin(bw);
	        	
	            return bw.ToArray();
	        }
		}
		
		//Bin Save
		public override byte[] SerializeBinZip()
		{
	        // The finished byte array is compressed, so it must be decompressed before
	        // strict-order reading, as DeserializeBinZip does.
	        using (var bw = new GBufferWriter())
	        {
	        	this.SerializeBin(bw);
	        	
	            return Utils.CompressData(bw.ToArray());
	        }
		}
		
		//Bin Save
		public override void SerializeBin(GBufferWriter bw)
		{
		    // Strict-order binary form. Fields follow with no names or lengths, so
		    // DeserializeBin(GBufferReader) must read exactly these items in exactly this order,
		    // and adding or moving a field invalidates every stream written before.
		    bw.Write("InterestPointType"); // Написати ім'я класу
		    
			// Reference encoding used by every field below: -1 for null; -2 followed by the long
			// static ID for a static object; otherwise the int HashID, followed by the object's
			// full serialization only the first time this writer sees that hash. Readers treat -1
			// and -2 as markers and any other int as a hash.
			if (Group == null)
			  bw.Write(-1);
			else
			  if (Group.Static_ObjectID != 0)
			  {
			    bw.Write(-2);
			    bw.Write(Group.Static_ObjectID);
			  }
			  else
			  {
			    int hash = Group.HashID;
			    
			    bw.Write(hash);
			    
			    // The hash is recorded before the nested write. A reference back to this object
			    // from inside the nested graph is then written as the bare hash instead of being
			    // serialized again.
			    if (!bw.ContainSavedObject(hash))
			    {
			      bw.AddToSaveObject(hash);
			      Group.SerializeBin(bw);
			    }
			  }
			if (Biomes == null)
			  bw.Write(-1);
		    else
		    {
		        // A list writes its count, or -1 for a null list, then each element with the same
		        // three-way reference encoding. An empty list writes 0 and nothing more.
		        bw.Write(Biomes.Count);
		        for (int i = 0; i < Biomes.Count; i++)
			    {
			      if (Biomes[i] == null)
			        bw.Write(-1);
			      else
			        if (Biomes[i].Static_ObjectID != 0)
			        {
			          bw.Write(-2);
			          bw.Write(Biomes[i].Static_ObjectID);
			        }
			        else
			        {
			          int hash = Biomes[i].HashID;
			          
			          bw.Write(hash);
			          
			          if (!bw.ContainSavedObject(hash))
			          {
			            bw.AddToSaveObject(hash);
			            Biomes[i].SerializeBin(bw);
			          }
			        }
			    }
		    }
			if (ProhibitedRealms == null)
			  bw.Write(-1);
		    else
		    {
		        bw.Write(ProhibitedRealms.Count);
		        for (int i = 0; i < ProhibitedRealms.Count; i++)
			    {
			      if (ProhibitedRealms[i] == null)
			        bw.Write(-1);
			      else
			        if (ProhibitedRealms[i].Static_ObjectID != 0)
			        {
			          bw.Write(-2);
			          bw.Write(ProhibitedRealms[i].Static_ObjectID);
			        }
			        else
			        {
			          int hash = ProhibitedRealms[i].HashID;
			          
			          bw.Write(hash);
			          
			          if (!bw.ContainSavedObject(hash))
			          {
			            bw.AddToSaveObject(hash);
			            ProhibitedRealms[i].SerializeBin(bw);
			          }
			        }
			    }
		    }
		    // Primitive fields are written as raw values in field order, with no marker in front.
		    bw.Write(ShowOnMap);
			if (AreaType == null)
			  bw.Write(-1);
			else
			  if (AreaType.Static_ObjectID != 0)
			  {
			    bw.Write(-2);
			    bw.Write(AreaType.Static_ObjectID);
			  }
			  else
			  {
			    int hash = AreaType.HashID;
			    
			    bw.Write(hash);
			    
			    if (!bw.ContainSavedObject(hash))
			    {
			      bw.AddToSaveObject(hash);
			      AreaType.SerializeBin(bw);
			    }
			  }
			if (HexEffects == null)
			  bw.Write(-1);
		    else
		    {
		        bw.Write(HexEffects.Count);
		        for (int i = 0; i < HexEffects.Count; i++)
			    {
			      if (HexEffects[i] == null)
			        bw.Write(-1);
			      else
			        if (HexEffects[i].Static_ObjectID != 0)
			        {
			          bw.Write(-2);
			          bw.Write(HexEffects[i].Static_ObjectID);
			        }
			        else
			        {
			          int hash = HexEffects[i].HashID;
			          
			          bw.Write(hash);
			          
			          if (!bw.ContainSavedObject(hash))
			          {
			            bw.AddToSaveObject(hash);
			            HexEffects[i].SerializeBin(bw);
			          }
			        }
			    }
		    }
			if (EncounterEntity == null)
			  bw.Write(-1);
			else
			  if (EncounterEntity.Static_ObjectID != 0)
			  {
			    bw.Write(-2);
			    bw.Write(EncounterEntity.Static_ObjectID);
			  }
			  else
			  {
			    int hash = EncounterEntity.HashID;
			    
			    bw.Write(hash);
			    
			    if (!bw.ContainSavedObject(hash))
			    {
			      bw.AddToSaveObject(hash);
			      EncounterEntity.SerializeBin(bw);
			    }
			  }
		    bw.Write(HasDiscovery);
			if (DestroyedLocation == null)
			  bw.Write(-1);
			else
			  if (DestroyedLocation.Static_ObjectID != 0)
			  {
			    bw.Write(-2);
			    bw.Write(DestroyedLocation.Static_ObjectID);
			  }
			  else
			  {
			    int hash = DestroyedLocation.HashID;
			    
			    bw.Write(hash);
			    
			    if (!bw.ContainSavedObject(hash))
			    {
			      bw.AddToSaveObject(hash);
			      DestroyedLocation.SerializeBin(bw);
			    }
			  }
		    // EngageMessage_TagID and NeedProtection, and later ID, Name_TagID and
		    // Description_TagID, are written unconditionally here. The line-item Save, by
		    // contrast, skips false and zero values.
		    bw.Write(EngageMessage_TagID);
		    bw.Write(NeedProtection);
			if (SpawnProtection == null)
			  bw.Write(-1);
			else
			  if (SpawnProtection.Static_ObjectID != 0)
			  {
			    bw.Write(-2);
			    bw.Write(SpawnProtection.Static_ObjectID);
			  }
			  else
			  {
			    int hash = SpawnProtection.HashID;
			    
			    bw.Write(hash);
			    
			    if (!bw.ContainSavedObject(hash))
			    {
			      bw.AddToSaveObject(hash);
			      SpawnProtection.SerializeBin(bw);
			    }
			  }
		    bw.Write(ID);
		    bw.Write(Name_TagID);
		    bw.Write(Description_TagID);
			if (Abilities == null)
			  bw.Write(-1);
		    else
		    {
		        bw.Write(Abilities.Count);
		        for (int i = 0; i < Abilities.Count; i++)
			    {
			      if (Abilities[i] == null)
			        bw.Write(-1);
			      else
			        if (Abilities[i].Static_ObjectID != 0)
			        {
			          bw.Write(-2);
			          bw.Write(Abilities[i].Static_ObjectID);
			        }
			        else
			        {
			          int hash = Abilities[i].HashID;
			          
			          bw.Write(hash);
			          
			          if (!bw.ContainSavedObject(hash))
			          {
			            bw.AddToSaveObject(hash);
			            Abilities[i].SerializeBin(bw);
			          }
			        }
			    }
		    }
		}

		/// <summary>
		/// Version-safe counterparts of the binary file and byte helpers. They wrap
		/// SerializeBinVersionSafe(GBufferWriter) the same way the strict-order helpers wrap
		/// SerializeBin.
		/// </summary>
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
		    File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
		}	
		
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
		    File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
		}	
		
		//Bin Save
		public override byte[] SerializeBinVersionSafe()
		{
	        using (var bw = new GBufferWriter())
	        {
	        	this.SerializeBinVersionSafe(bw);
	        	
	            return bw.ToArray();
	        }
		}
		
		//Bin Save
		public override byte[] SerializeBinVersionSafeZip()
		{
	        using (var bw = new GBufferWriter())
	        {
	        	this.SerializeBinVersionSafe(bw);
	        	
	            return Utils.CompressData(bw.ToArray());
	        }
		}
		
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
		    bw.Write("InterestPointType"); // Написати ім'я класу
			// Number of tagged field blocks that follow. DeserializeBinVersionSafe loops this many
			// times, so the value must equal the number of blocks written below, which is
			// currently 16.
			bw.Write((int)16);
			
			// Each field block starts with two hash strings. The reader keys ReadField by both,
			// tries the first and falls back to the second, so a field can still be found when one
			// of the two changes.
			bw.Write(Utils.GetHash(4596267904345348329L, 1137503032851338127L));
			bw.Write(Utils.GetHash("Group", "clLocationGroup"));
			// Placeholder for the block's end offset. P0 records where it sits; after the value is
			// written, the writer seeks back to P0, overwrites the placeholder with the end
			// position P1, and returns to P1. Example: if the slot sits at 120 and the value ends
			// at 133, the slot holds 133, and a reader that does not know the field jumps straight
			// to 133.
			int P0 = bw.Position;
			bw.Write(P0);
			
			if (Group == null)
			  bw.Write(-1);
			else if (Group.Static_ObjectID != 0)
			  {
			    bw.Write(-2);
			    bw.Write(Group.Static_ObjectID);
			  }
			  else
			  {
			    int hash = Group.HashID;
			    
			    bw.Write(hash);
			    
			    if (!bw.ContainSavedObject(hash))
			    {
			      bw.AddToSaveObject(hash);
			      // Nested objects are written in their own version-safe form, so objects nested
			      // inside this one are also written with per-field headers.
			      Group.SerializeBinVersionSafe(bw);
			    }
			  }
			
			// Position must return to P1 after the back-patch; otherwise the next block would be
			// written over this field's data.
			int P1 = bw.Position;
			bw.Position = P0;
			
			bw.Write(P1);
			bw.Position = P1;

			bw.Write(Utils.GetHash(1189659238514453499L, 7963073074583192681L));
			bw.Write(Utils.GetHash("Biomes", "List<clBiomeType>"));
			P0 = bw.Position;
			bw.Write(P0);
			
			// Lists inside a block use the same count-then-elements layout as the strict-order
			// form.
			if (Biomes == null)
			  bw.Write(-1);
		    else
		    {
		        bw.Write(Biomes.Count);
		        for (int i = 0; i < Biomes.Count; i++)
			    {
			      if (Biomes[i] == null)
			        bw.Write(-1);
			      else
			        if (Biomes[i].Static_ObjectID != 0)
			        {
			          bw.Write(-2);
			          bw.Write(Biomes[i].Static_ObjectID);
			        }
			        else
			        {
			          int hash = Biomes[i].HashID;
			          
			          bw.Write(hash);
			          
			          if (!bw.ContainSavedObject(hash))
			          {
			            bw.AddToSaveObject(hash);
			            Biomes[i].SerializeBinVersionSafe(bw);
			          }
			        }
			    }
		    }
			
			P1 = bw.Position;
			bw.Position = P0;
			
			bw.Write(P1);
			bw.Position = P1;

			bw.Write(Utils.GetHash(6761721383203499826L, 562188601866175443L));
			bw.Write(Utils.GetHash("ProhibitedRealms", "List<CreatureRealm>"));
			P0 = bw.Position;
			bw.Write(P0);
			
			if (ProhibitedRealms == null)
			  bw.Write(-1);
		    else
		    {
		        bw.Write(ProhibitedRealms.Count);
		        for (int i = 0; i < ProhibitedRealms.Count; i++)
			    {
			      if (ProhibitedRealms[i] == null)
			        bw.Write(-1);
			      else
			        if (ProhibitedRealms[i].Static_ObjectID != 0)
			        {
			          bw.Write(-2);
			          bw.Write(ProhibitedRealms[i].Static_ObjectID);
			        }
			        else
			        {
			          int hash = ProhibitedRealms[i].HashID;
			          
			          bw.Write(hash);
			          
			          if (!bw.ContainSavedObject(hash))
			          {
			            bw.AddToSaveObject(hash);
			            ProhibitedRealms[i].SerializeBinVersionSafe(bw);
			          }
			        }
			    }
		    }
			
			P1 = bw.Position;
			bw.Position = P0;
			
			bw.Write(P1);
			bw.Position = P1;

			// Scalar blocks go through the same header, placeholder and back-patch steps, with the
			// raw value as the whole body.
			bw.Write(Utils.GetHash(505257067166939451L, 3L));
			bw.Write(Utils.GetHash("ShowOnMap", "bool"));
			P0 = bw.Position;
			bw.Write(P0);
			
			bw.Write(ShowOnMap);
			
			P1 = bw.Position;
			bw.Position = P0;
			
			bw.Write(P1);
			bw.Position = P1;

			bw.Write(Utils.GetHash(261202296896404424L, 4280562144301088211L));
			bw.Write(Utils.GetHash("AreaType", "AreaType"));
			P0 = bw.Position;
			bw.Write(P0);
			
			if (AreaType == null)
			  bw.Write(-1);
			else if (AreaType.Static_ObjectID != 0)
			  {
			    bw.Write(-2);
			    bw.Write(AreaType.Static_ObjectID);
			  }
			  else
			  {
			    int hash = AreaType.HashID;
			    
			    bw.Write(hash);
			    
			    if (!bw.ContainSavedObject(hash))
			    {
			      bw.AddToSaveObject(hash);
			      AreaType.SerializeBinVersionSafe(bw);
			    }
			  }
			
			P1 = bw.Position;
			bw.Position = P0;
			
			bw.Write(P1);
			bw.Position = P1;

			bw.Write(Utils.GetHash(5125244333544513449L, 6854622353033336959L));
			bw.Write(Utils.GetHash("HexEffects", "List<HexEffectType>"));
			P0 = bw.Position;
			bw.Write(P0);
			
			if (HexEffects == null)
			  bw.Write(-1);
		    else
		    {
		        bw.Write(HexEffects.Count);
		        for (int i = 0; i < HexEffects.Count; i++)
			    {
			      if (HexEffects[i] == null)
			        bw.Write(-1);
			      else
			        if (HexEffects[i].Static_ObjectID != 0)
			        {
			          bw.Write(-2);
			          bw.Write(HexEffects[i].Static_ObjectID);
			        }
			        else
			        {
			          int hash = HexEffects[i].HashID;
			          
			          bw.Write(hash);
			          
			          if (!bw.ContainSavedObject(hash))
			          {
			            bw.AddToSaveObject(hash);
			            HexEffects[i].SerializeBinVersionSafe(bw);
			          }
			        }
			    }
		    }
			
			P1 = bw.Position;
			bw.Position = P0;
			
			bw.Write(P1);
			bw.Position = P1;

			bw.Write(Utils.GetHash(8057717255217337004L, 8034649252531944855L));
			bw.Write(Utils.GetHash("EncounterEntity", "EncounterEntityType"));
			P0 = bw.Position;
			bw.Write(P0);
			
			if (EncounterEntity == null)
			  bw.Write(-1);
			else if (EncounterEntity.Static_ObjectID != 0)
			  {
			    bw.Write(-2);
			    bw.Write(EncounterEntity.Static_ObjectID);
			  }
			  else
			  {
			    int hash = EncounterEntity.HashID;
			    
			    bw.Write(hash);
			    
			    if (!bw.ContainSavedObject(hash))
			    {
			      bw.AddToSaveObject(hash);
			      EncounterEntity.SerializeBinVersionSafe(bw);
			    }
			  }
			
			P1 = bw.Position;
			bw.Position = P0;
			
			bw.Write(P1);
			bw.Position = P1;

			bw.Write(Utils.GetHash(4505967087449123841L, 3L));
			bw.Write(Utils.GetHash("HasDiscovery", "bool"));
			P0 = bw.Position;
			bw.Write(P0);
			
			bw.Write(HasDiscovery);
			
			P1 = bw.Position;
			bw.Position = P0;
			
			bw.Write(P1);
			bw.Position = P1;

			bw.Write(Utils.GetHash(6211236369298308311L, 7602695188719878047L));
			bw.Write(Utils.GetHash("DestroyedLocation", "clLocationType"));
			P0 = bw.Position;
			bw.Write(P0);
			
			if (DestroyedLocation == null)
			  bw.Write(-1);
			else if (DestroyedLocation.Static_ObjectID != 0)
			  {
			    bw.Write(-2);
			    bw.Write(DestroyedLocation.Static_ObjectID);
			  }
			  else
			  {
			    int hash = DestroyedLocation.HashID;
			    
			    bw.Write(hash);
			    
			    if (!bw.ContainSavedObject(hash))
			    {
			      bw.AddToSaveObject(hash);
			      DestroyedLocation.SerializeBinVersionSafe(bw);
			    }
			  }
			
			P1 = bw.Position;
			bw.Position = P0;
			
			bw.Write(P1);
			bw.Position = P1;

			// This block is keyed by the name EngageMessage but carries EngageMessage_TagID. The
			// ReadField entry under the same keys reads it back into the tag ID.
			bw.Write(Utils.GetHash(5164537915694775163L, 8L));
			bw.Write(Utils.GetHash("EngageMessage", "long"));
			P0 = bw.Position;
			bw.Write(P0);
			
			bw.Write(EngageMessage_TagID);
			
			P1 = bw.Position;
			bw.Position = P0;
			
			bw.Write(P1);
			bw.Position = P1;

			bw.Write(Utils.GetHash(1106887140383878512L, 3L));
			bw.Write(Utils.GetHash("NeedProtection", "bool"));
			P0 = bw.Position;
			bw.Write(P0);
			
			bw.Write(NeedProtection);
			
			P1 = bw.Position;
			bw.Position = P0;
			
			bw.Write(P1);
			bw.Position = P1;

			bw.Write(Utils.GetHash(5176462103158197986L, 9137778078897018874L));
			bw.Write(Utils.GetHash("SpawnProtection", "SpawnRuleList"));
			P0 = bw.Position;
			bw.Write(P0);
			
			if (SpawnProtection == null)
			  bw.Write(-1);
			else if (SpawnProtection.Static_ObjectID != 0)
			  {
			    bw.Write(-2);
			    bw.Write(SpawnProtection.Static_ObjectID);
			  }
			  else
			  {
			    int hash = SpawnProtection.HashID;
			    
			    bw.Write(hash);
			    
			    if (!bw.ContainSavedObject(hash))
			    {
			      bw.AddToSaveObject(hash);
			      SpawnProtection.SerializeBinVersionSafe(bw);
			    }
			  }
			
			P1 = bw.Position;
			bw.Position = P0;
			
			bw.Write(P1);
			bw.Position = P1;

			bw.Write(Utils.GetHash(3854986338613201393L, 8L));
			bw.Write(Utils.GetHash("ID", "long"));
			P0 = bw.Position;
			bw.Write(P0);
			
			bw.Write(ID);
			
			P1 = bw.Position;
			bw.Position = P0;
			
			bw.Write(P1);
			bw.Position = P1;

			bw.Write(Utils.GetHash(8034326776488789977L, 8L));
			bw.Write(Utils.GetHash("Name", "long"));
			P0 = bw.Position;
			bw.Write(P0);
			
			bw.Write(Name_TagID);
			
			P1 = bw.Position;
			bw.Position = P0;
			
			bw.Write(P1);
			bw.Position = P1;

			bw.Write(Utils.GetHash(1699941084605888104L, 8L));
			bw.Write(Utils.GetHash("Description", "long"));
			P0 = bw.Position;
			bw.Write(P0);
			
			bw.Write(Description_TagID);
			
			P1 = bw.Position;
			bw.Position = P0;
			
			bw.Write(P1);
			bw.Position = P1;

			// Last block. Position is left at this block's end, which is where an enclosing
			// object's serialization continues.
			bw.Write(Utils.GetHash(3904002426738472719L, 1549457072735065385L));
			bw.Write(Utils.GetHash("Abilities", "List<Ability>"));
			P0 = bw.Position;
			bw.Write(P0);
			
			if (Abilities == null)
			  bw.Write(-1);
		    else
		    {
		        bw.Write(Abilities.Count);
		        for (int i = 0; i < Abilities.Count; i++)
			    {
			      if (Abilities[i] == null)
			        bw.Write(-1);
			      else
			        if (Abilities[i].Static_ObjectID != 0)
			        {
			          bw.Write(-2);
			          bw.Write(Abilities[i].Static_ObjectID);
			        }
			        else
			        {
			          int hash = Abilities[i].HashID;
			          
			          bw.Write(hash);
			          
			          if (!bw.ContainSavedObject(hash))
			          {
			            bw.AddToSaveObject(hash);
			            Abilities[i].SerializeBinVersionSafe(bw);
			          }
			        }
			    }
		    }
			
			P1 = bw.Position;
			bw.Position = P0;
			
			bw.Write(P1);
			bw.Position = P1;
		}
		
		/// <summary>
		/// A missing file is ignored, and the object keeps its current state. An existing file is
		/// read whole and handed to DeserializeBin, which skips the leading class name.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
		    if (File.Exists(fileName))
		    {
		        this.DeserializeBin(File.ReadAllBytes(fileName));
		    }
		}		
		
		public override void DeserializeFromBinFileZip(string fileName)
		{
		    if (File.Exists(fileName))
		    {
		        this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		    }
		}		
		
		//Bin Save
		public override void DeserializeBin(byte[] data)
		{
	        // Skips the class-name string that SerializeBin(bw) writes first;
	        // DeserializeBin(GBufferReader) starts directly at the first field.
	        using (var br = new GBufferReader(data))
	        {
	        	br.ReadString();
	        	this.DeserializeBin(br);
	        }
		}		
		
		//Bin Save
		public override void DeserializeBinZip(byte[] data)
		{
	        using (var br = new GBufferReader(Utils.DecompressData(data)))
	        {
	        	br.ReadString();
	        	this.DeserializeBin(br);
	        }
		}		
		
		/// <summary>
		/// Reader for one tagged field. It consumes that field's body from the stream and assigns
		/// the result to the given object.
		/// </summary>
		private delegate void DReadInterestPointTypeField(GBufferReader br, InterestPointType obj);
		
		/// <summary>
		/// Lookup from a field's hash string to its reader. The static constructor fills it once,
		/// and each reader is stored under both hashes a block header carries.
		/// </summary>
		private static Dictionary<string, DReadInterestPointTypeField> ReadField;

		/// <summary>
		/// Each chained assignment stores one lambda under two keys. The lambdas must consume
		/// exactly the bodies that SerializeBinVersionSafe writes, because
		/// DeserializeFieldVersionSafe does not seek to the block end after a known field has been
		/// read.
		/// </summary>
		static InterestPointType()
		{
			ReadField = new Dictionary<string, DReadInterestPointTypeField>();

			ReadField[Utils.GetHash("Group"           , "clLocationGroup")] = 
			ReadField[Utils.GetHash(4596267904345348329L, 1137503032851338127L)] = (GBufferReader br, InterestPointType obj) => 
			{
				int mode;
			  
				mode = br.ReadInt32();
		        // Reference decoding mirrors the writer: -1 means null, -2 is followed by a static
		        // ID, and anything else is a hash. A static ID that is zero or not registered in
		        // ClassCreator.StaticObjects yields null rather than an error.
		        if (mode == -1) //is null
		          obj.Group = null;
		        else
		          if (mode == -2) //is static object
		          {
		            long static_ObjectId = br.ReadInt64();
		            if (static_ObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectId))
		              obj.Group = (clLocationGroup)ClassCreator.StaticObjects[static_ObjectId];
		            else
		              obj.Group = null;
		          }
		          else
		          {
		            // A hash this reader has already seen returns the same instance. Otherwise,
		            // the class name at the start of the nested data tells ClassCreator.Create
		            // which type to build.
		            if (br.ContainReadObject(mode))
		              obj.Group = (clLocationGroup)br.GetReadObject(mode);
		            else
		            {
		              // If Create returns null or an object of another type, the field is set to
		              // null and the nested body is left unread.
		              obj.Group = ClassCreator.Create(br.ReadString()) as clLocationGroup;
		              if (obj.Group != null)
		              {
		                // The object is registered under its hash before its own fields are read,
		                // so a reference back to it from deeper in the stream resolves to this
		                // instance.
		                br.AddToReadObject(mode, obj.Group);
		                obj.Group.DeserializeBinVersionSafe(br);
		              }
		            }
		          }
			};
			ReadField[Utils.GetHash("Biomes"           , "List<clBiomeType>")] = 
			ReadField[Utils.GetHash(1189659238514453499L, 7963073074583192681L)] = (GBufferReader br, InterestPointType obj) => 
			{
				int mode;
				int count;
				
				// A count of -1 means the list itself was null. Any other count builds a new list
				// and reads that many encoded elements, adding null for null markers and for
				// unresolved static IDs so that positions are kept.
				count = br.ReadInt32();
		        if (count == -1)
		          obj.Biomes = null;
		        else
		        {
		          obj.Biomes = new();
		          for (int idx = 0; idx < count; idx++)
		          {
		            mode = br.ReadInt32();
		            if (mode == -1) //is null
		              obj.Biomes.Add(null);
		            else
		              if (mode == -2) //is static object
		              {
		                long static_ObjectId = br.ReadInt64();
		                if (static_ObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectId))
		                  obj.Biomes.Add((clBiomeType)ClassCreator.StaticObjects[static_ObjectId]);
		                else
		                  obj.Biomes.Add(null);
		              }
		              else
		              {
		                if (br.ContainReadObject(mode))
		                  obj.Biomes.Add((clBiomeType)br.GetReadObject(mode));
		                else
		                {
		                  // Unlike the single-reference readers, a failed Create still appends its
		                  // null result, so the list keeps its stored length.
		                  clBiomeType createObj = ClassCreator.Create(br.ReadString()) as clBiomeType;
		                  if (createObj != null)
		                  {
		                    br.AddToReadObject(mode, createObj);
		                    createObj.DeserializeBinVersionSafe(br);
		                  }
		                  
		                  obj.Biomes.Add(createObj);
		                }
		              }
		          }
		        }
			};
			ReadField[Utils.GetHash("ProhibitedRealms"           , "List<CreatureRealm>")] = 
			ReadField[Utils.GetHash(6761721383203499826L, 562188601866175443L)] = (GBufferReader br, InterestPointType obj) => 
			{
				int mode;
				int count;
				
				count = br.ReadInt32();
		        if (count == -1)
		          obj.ProhibitedRealms = null;
		        else
		        {
		          obj.ProhibitedRealms = new();
		          for (int idx = 0; idx < count; idx++)
		          {
		            mode = br.ReadInt32();
		            if (mode == -1) //is null
		              obj.ProhibitedRealms.Add(null);
		            else
		              if (mode == -2) //is static object
		              {
		                long static_ObjectId = br.ReadInt64();
		                if (static_ObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectId))
		                  obj.ProhibitedRealms.Add((CreatureRealm)ClassCreator.StaticObjects[static_ObjectId]);
		                else
		                  obj.ProhibitedRealms.Add(null);
		              }
		              else
		              {
		                if (br.ContainReadObject(mode))
		                  obj.ProhibitedRealms.Add((CreatureRealm)br.GetReadObject(mode));
		                else
		                {
		                  CreatureRealm createObj = ClassCreator.Create(br.ReadString()) as CreatureRealm;
		                  if (createObj != null)
		                  {
		                    br.AddToReadObject(mode, createObj);
		                    createObj.DeserializeBinVersionSafe(br);
		                  }
		                  
		                  obj.ProhibitedRealms.Add(createObj);
		                }
		              }
		          }
		        }
			};
			ReadField[Utils.GetHash("ShowOnMap"           , "bool")] = 
			ReadField[Utils.GetHash(505257067166939451L, 3L)] = (GBufferReader br, InterestPointType obj) => 
			{
				// Scalar readers read just the raw value, matching the scalar block bodies.
				obj.ShowOnMap = br.ReadBool();
			};
			ReadField[Utils.GetHash("AreaType"           , "AreaType")] = 
			ReadField[Utils.GetHash(261202296896404424L, 4280562144301088211L)] = (GBufferReader br, InterestPointType obj) => 
			{
				int mode;
			  
				mode = br.ReadInt32();
		        if (mode == -1) //is null
		          obj.AreaType = null;
		        else
		          if (mode == -2) //is static object
		          {
		            long static_ObjectId = br.ReadInt64();
		            if (static_ObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectId))
		              obj.AreaType = (AreaType)ClassCreator.StaticObjects[static_ObjectId];
		            else
		              obj.AreaType = null;
		          }
		          else
		          {
		            if (br.ContainReadObject(mode))
		              obj.AreaType = (AreaType)br.GetReadObject(mode);
		            else
		            {
		              obj.AreaType = ClassCreator.Create(br.ReadString()) as AreaType;
		              if (obj.AreaType != null)
		              {
		                br.AddToReadObject(mode, obj.AreaType);
		                obj.AreaType.DeserializeBinVersionSafe(br);
		              }
		            }
		          }
			};
			ReadField[Utils.GetHash("HexEffects"           , "List<HexEffectType>")] = 
			ReadField[Utils.GetHash(5125244333544513449L, 6854622353033336959L)] = (GBufferReader br, InterestPointType obj) => 
			{
				int mode;
				int count;
				
				count = br.ReadInt32();
		        if (count == -1)
		          obj.HexEffects = null;
		        else
		        {
		          obj.HexEffects = new();
		          for (int idx = 0; idx < count; idx++)
		          {
		            mode = br.ReadInt32();
		            if (mode == -1) //is null
		              obj.HexEffects.Add(null);
		            else
		              if (mode == -2) //is static object
		              {
		                long static_ObjectId = br.ReadInt64();
		                if (static_ObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectId))
		                  obj.HexEffects.Add((HexEffectType)ClassCreator.StaticObjects[static_ObjectId]);
		                else
		                  obj.HexEffects.Add(null);
		              }
		              else
		              {
		                if (br.ContainReadObject(mode))
		                  obj.HexEffects.Add((HexEffectType)br.GetReadObject(mode));
		                else
		                {
		                  HexEffectType createObj = ClassCreator.Create(br.ReadString()) as HexEffectType;
		                  if (createObj != null)
		                  {
		                    br.AddToReadObject(mode, createObj);
		                    createObj.DeserializeBinVersionSafe(br);
		                  }
		                  
		                  obj.HexEffects.Add(createObj);
		                }
		              }
		          }
		        }
			};
			ReadField[Utils.GetHash("EncounterEntity"           , "EncounterEntityType")] = 
			ReadField[Utils.GetHash(8057717255217337004L, 8034649252531944855L)] = (GBufferReader br, InterestPointType obj) => 
			{
				int mode;
			  
				mode = br.ReadInt32();
		        if (mode == -1) //is null
		          obj.EncounterEntity = null;
		        else
		          if (mode == -2) //is static object
		          {
		            long static_ObjectId = br.ReadInt64();
		            if (static_ObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectId))
		              obj.EncounterEntity = (EncounterEntityType)ClassCreator.StaticObjects[static_ObjectId];
		            else
		              obj.EncounterEntity = null;
		          }
		          else
		          {
		            if (br.ContainReadObject(mode))
		              obj.EncounterEntity = (EncounterEntityType)br.GetReadObject(mode);
		            else
		            {
		              obj.EncounterEntity = ClassCreator.Create(br.ReadString()) as EncounterEntityType;
		              if (obj.EncounterEntity != null)
		              {
		                br.AddToReadObject(mode, obj.EncounterEntity);
		                obj.EncounterEntity.DeserializeBinVersionSafe(br);
		              }
		            }
		          }
			};
			ReadField[Utils.GetHash("HasDiscovery"           , "bool")] = 
			ReadField[Utils.GetHash(4505967087449123841L, 3L)] = (GBufferReader br, InterestPointType obj) => 
			{
				obj.HasDiscovery = br.ReadBool();
			};
			ReadField[Utils.GetHash("DestroyedLocation"           , "clLocationType")] = 
			ReadField[Utils.GetHash(6211236369298308311L, 7602695188719878047L)] = (GBufferReader br, InterestPointType obj) => 
			{
				int mode;
			  
				mode = br.ReadInt32();
		        if (mode == -1) //is null
		          obj.DestroyedLocation = null;
		        else
		          if (mode == -2) //is static object
		          {
		            long static_ObjectId = br.ReadInt64();
		            if (static_ObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectId))
		              obj.DestroyedLocation = (clLocationType)ClassCreator.StaticObjects[static_ObjectId];
		            else
		              obj.DestroyedLocation = null;
		          }
		          else
		          {
		            if (br.ContainReadObject(mode))
		              obj.DestroyedLocation = (clLocationType)br.GetReadObject(mode);
		            else
		            {
		              // The binary readers build whatever class the stream names, so a subclass
		              // instance written here comes back as that subclass, provided
		              // ClassCreator.Create knows the name.
		              obj.DestroyedLocation = ClassCreator.Create(br.ReadString()) as clLocationType;
		              if (obj.DestroyedLocation != null)
		              {
		                br.AddToReadObject(mode, obj.DestroyedLocation);
		                obj.DestroyedLocation.DeserializeBinVersionSafe(br);
		              }
		            }
		          }
			};
			ReadField[Utils.GetHash("EngageMessage"           , "long")] = 
			ReadField[Utils.GetHash(5164537915694775163L, 8L)] = (GBufferReader br, InterestPointType obj) => 
			{
				// The engage-message block carries the tag ID, not a message object.
				obj.EngageMessage_TagID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("NeedProtection"           , "bool")] = 
			ReadField[Utils.GetHash(1106887140383878512L, 3L)] = (GBufferReader br, InterestPointType obj) => 
			{
				obj.NeedProtection = br.ReadBool();
			};
			ReadField[Utils.GetHash("SpawnProtection"           , "SpawnRuleList")] = 
			ReadField[Utils.GetHash(5176462103158197986L, 9137778078897018874L)] = (GBufferReader br, InterestPointType obj) => 
			{
				int mode;
			  
				mode = br.ReadInt32();
		        if (mode == -1) //is null
		          obj.SpawnProtection = null;
		        else
		          if (mode == -2) //is static object
		          {
		            long static_ObjectId = br.ReadInt64();
		            if (static_ObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectId))
		              obj.SpawnProtection = (SpawnRuleList)ClassCreator.StaticObjects[static_ObjectId];
		            else
		              obj.SpawnProtection = null;
		          }
		          else
		          {
		            if (br.ContainReadObject(mode))
		              obj.SpawnProtection = (SpawnRuleList)br.GetReadObject(mode);
		            else
		            {
		              obj.SpawnProtection = ClassCreator.Create(br.ReadString()) as SpawnRuleList;
		              if (obj.SpawnProtection != null)
		              {
		                br.AddToReadObject(mode, obj.SpawnProtection);
		                obj.SpawnProtection.DeserializeBinVersionSafe(br);
		              }
		            }
		          }
			};
			ReadField[Utils.GetHash("ID"           , "long")] = 
			ReadField[Utils.GetHash(3854986338613201393L, 8L)] = (GBufferReader br, InterestPointType obj) => 
			{
				obj.ID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Name"           , "long")] = 
			ReadField[Utils.GetHash(8034326776488789977L, 8L)] = (GBufferReader br, InterestPointType obj) => 
			{
				obj.Name_TagID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Description"           , "long")] = 
			ReadField[Utils.GetHash(1699941084605888104L, 8L)] = (GBufferReader br, InterestPointType obj) => 
			{
				obj.Description_TagID = br.ReadInt64();
			};
			// Abilities uses the same list layout. Elements come back either as new objects or as
			// instances already cached by this reader; nothing is copied the way the copy
			// constructor copies.
			ReadField[Utils.GetHash("Abilities"           , "List<Ability>")] = 
			ReadField[Utils.GetHash(3904002426738472719L, 1549457072735065385L)] = (GBufferReader br, InterestPointType obj) => 
			{
				int mode;
				int count;
				
				count = br.ReadInt32();
		        if (count == -1)
		          obj.Abilities = null;
		        else
		        {
		          obj.Abilities = new();
		          for (int idx = 0; idx < count; idx++)
		          {
		            mode = br.ReadInt32();
		            if (mode == -1) //is null
		              obj.Abilities.Add(null);
		            else
		              if (mode == -2) //is static object
		              {
		                long static_ObjectId = br.ReadInt64();
		                if (static_ObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectId))
		                  obj.Abilities.Add((Ability)ClassCreator.StaticObjects[static_ObjectId]);
		                else
		                  obj.Abilities.Add(null);
		              }
		              else
		              {
		                if (br.ContainReadObject(mode))
		                  obj.Abilities.Add((Ability)br.GetReadObject(mode));
		                else
		                {
		                  Ability createObj = ClassCreator.Create(br.ReadString()) as Ability;
		                  if (createObj != null)
		                  {
		                    br.AddToReadObject(mode, createObj);
		                    createObj.DeserializeBinVersionSafe(br);
		                  }
		                  
		                  obj.Abilities.Add(createObj);
		                }
		              }
		          }
		        }
			};
		}

		
		/// <summary>
		/// Strict-order reader for SerializeBin(GBufferWriter). The caller has already consumed the
		/// class name, and every field is read in the writer's order with no tags. Nested objects
		/// are read with their own strict-order DeserializeBin, so the whole graph must have been
		/// written by SerializeBin.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			// mode holds a reference marker or a list count; readCount holds each list element's
			// marker.
			int mode, readCount;
		 	//Start   class: InterestPointType
			
			
			mode = br.ReadInt32();
		    // Same three-way reference decoding as the version-safe readers, without any field
		    // header in front.
		    if (mode == -1) //is null
		      Group = null;
		    else
		      if (mode == -2) //is static object
		      {
		        long static_ObjectId = br.ReadInt64();
		        if (static_ObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectId))
		          Group = (clLocationGroup)ClassCreator.StaticObjects[static_ObjectId];
		        else
		          Group = null;
		      }
		      else
		      {
		        if (br.ContainReadObject(mode))
		          Group = (clLocationGroup)br.GetReadObject(mode);
		        else
		        {
		          Group = ClassCreator.Create(br.ReadString()) as clLocationGroup;
		          if (Group != null)
		          {
		            br.AddToReadObject(mode, Group);
		            Group.DeserializeBin(br);
		          }
		        }
		      }
			// Here mode is the list count: -1 restores a null list and 0 restores an empty one.
			mode = br.ReadInt32();
		    if (mode == -1)
		      Biomes = null;
		    else
		    {
		      Biomes = new();
		      for (int idx = 0; idx < mode; idx++)
		      {
		        readCount = br.ReadInt32();
		        if (readCount == -1) //is null
		          Biomes.Add(null);
		        else
		          if (readCount == -2) //is static object
		          {
		            long static_ObjectId = br.ReadInt64();
		            if (static_ObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectId))
		              Biomes.Add((clBiomeType)ClassCreator.StaticObjects[static_ObjectId]);
		            else
		              Biomes.Add(null);
		          }
		          else
		          {
		            if (br.ContainReadObject(readCount))
		              Biomes.Add((clBiomeType)br.GetReadObject(readCount));
		            else
		            {
		              clBiomeType createObj = ClassCreator.Create(br.ReadString()) as clBiomeType;
		              if (createObj != null)
		              {
		                br.AddToReadObject(readCount, createObj);
		                createObj.DeserializeBin(br);
		              }
		              
		              Biomes.Add(createObj);
		            }
		          }
		      }
		    }
			mode = br.ReadInt32();
		    if (mode == -1)
		      ProhibitedRealms = null;
		    else
		    {
		      ProhibitedRealms = new();
		      for (int idx = 0; idx < mode; idx++)
		      {
		        readCount = br.ReadInt32();
		        if (readCount == -1) //is null
		          ProhibitedRealms.Add(null);
		        else
		          if (readCount == -2) //is static object
		          {
		            long static_ObjectId = br.ReadInt64();
		            if (static_ObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectId))
		              ProhibitedRealms.Add((CreatureRealm)ClassCreator.StaticObjects[static_ObjectId]);
		            else
		              ProhibitedRealms.Add(null);
		          }
		          else
		          {
		            if (br.ContainReadObject(readCount))
		              ProhibitedRealms.Add((CreatureRealm)br.GetReadObject(readCount));
		            else
		            {
		              CreatureRealm createObj = ClassCreator.Create(br.ReadString()) as CreatureRealm;
		              if (createObj != null)
		              {
		                br.AddToReadObject(readCount, createObj);
		                createObj.DeserializeBin(br);
		              }
		              
		              ProhibitedRealms.Add(createObj);
		            }
		          }
		      }
		    }
			// Raw scalars are read at exactly the positions where SerializeBin wrote them.
			ShowOnMap = br.ReadBool();
			mode = br.ReadInt32();
		    if (mode == -1) //is null
		      AreaType = null;
		    else
		      if (mode == -2) //is static object
		      {
		        long static_ObjectId = br.ReadInt64();
		        if (static_ObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectId))
		          AreaType = (AreaType)ClassCreator.StaticObjects[static_ObjectId];
		        else
		          AreaType = null;
		      }
		      else
		      {
		        if (br.ContainReadObject(mode))
		          AreaType = (AreaType)br.GetReadObject(mode);
		        else
		        {
		          AreaType = ClassCreator.Create(br.ReadString()) as AreaType;
		          if (AreaType != null)
		          {
		            br.AddToReadObject(mode, AreaType);
		            AreaType.DeserializeBin(br);
		          }
		        }
		      }
			mode = br.ReadInt32();
		    if (mode == -1)
		      HexEffects = null;
		    else
		    {
		      HexEffects = new();
		      for (int idx = 0; idx < mode; idx++)
		      {
		        readCount = br.ReadInt32();
		        if (readCount == -1) //is null
		          HexEffects.Add(null);
		        else
		          if (readCount == -2) //is static object
		          {
		            long static_ObjectId = br.ReadInt64();
		            if (static_ObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectId))
		              HexEffects.Add((HexEffectType)ClassCreator.StaticObjects[static_ObjectId]);
		            else
		              HexEffects.Add(null);
		          }
		          else
		          {
		            if (br.ContainReadObject(readCount))
		              HexEffects.Add((HexEffectType)br.GetReadObject(readCount));
		            else
		            {
		              HexEffectType createObj = ClassCreator.Create(br.ReadString()) as HexEffectType;
		              if (createObj != null)
		              {
		                br.AddToReadObject(readCount, createObj);
		                createObj.DeserializeBin(br);
		              }
		              
		              HexEffects.Add(createObj);
		            }
		          }
		      }
		    }
			mode = br.ReadInt32();
		    if (mode == -1) //is null
		      EncounterEntity = null;
		    else
		      if (mode == -2) //is static object
		      {
		        long static_ObjectId = br.ReadInt64();
		        if (static_ObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectId))
		          EncounterEntity = (EncounterEntityType)ClassCreator.StaticObjects[static_ObjectId];
		        else
		          EncounterEntity = null;
		      }
		      else
		      {
		        if (br.ContainReadObject(mode))
		          EncounterEntity = (EncounterEntityType)br.GetReadObject(mode);
		        else
		        {
		          EncounterEntity = ClassCreator.Create(br.ReadString()) as EncounterEntityType;
		          if (EncounterEntity != null)
		          {
		            br.AddToReadObject(mode, EncounterEntity);
		            EncounterEntity.DeserializeBin(br);
		          }
		        }
		      }
			HasDiscovery = br.ReadBool();
			mode = br.ReadInt32();
		    if (mode == -1) //is null
		      DestroyedLocation = null;
		    else
		      if (mode == -2) //is static object
		      {
		        long static_ObjectId = br.ReadInt64();
		        if (static_ObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectId))
		          DestroyedLocation = (clLocationType)ClassCreator.StaticObjects[static_ObjectId];
		        else
		          DestroyedLocation = null;
		      }
		      else
		      {
		        if (br.ContainReadObject(mode))
		          DestroyedLocation = (clLocationType)br.GetReadObject(mode);
		        else
		        {
		          DestroyedLocation = ClassCreator.Create(br.ReadString()) as clLocationType;
		          if (DestroyedLocation != null)
		          {
		            br.AddToReadObject(mode, DestroyedLocation);
		            DestroyedLocation.DeserializeBin(br);
		          }
		        }
		      }
			// EngageMessage_TagID and NeedProtection sit between DestroyedLocation and
			// SpawnProtection, as in SerializeBin.
			EngageMessage_TagID = br.ReadInt64();
			NeedProtection = br.ReadBool();
			mode = br.ReadInt32();
		    if (mode == -1) //is null
		      SpawnProtection = null;
		    else
		      if (mode == -2) //is static object
		      {
		        long static_ObjectId = br.ReadInt64();
		        if (static_ObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectId))
		          SpawnProtection = (SpawnRuleList)ClassCreator.StaticObjects[static_ObjectId];
		        else
		          SpawnProtection = null;
		      }
		      else
		      {
		        if (br.ContainReadObject(mode))
		          SpawnProtection = (SpawnRuleList)br.GetReadObject(mode);
		        else
		        {
		          SpawnProtection = ClassCreator.Create(br.ReadString()) as SpawnRuleList;
		          if (SpawnProtection != null)
		          {
		            br.AddToReadObject(mode, SpawnProtection);
		            SpawnProtection.DeserializeBin(br);
		          }
		        }
		      }
			// ID is taken from the stream as is; deserializing does not assign a new ID the way
			// the copy constructor does.
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			mode = br.ReadInt32();
		    if (mode == -1)
		      Abilities = null;
		    else
		    {
		      Abilities = new();
		      for (int idx = 0; idx < mode; idx++)
		      {
		        readCount = br.ReadInt32();
		        if (readCount == -1) //is null
		          Abilities.Add(null);
		        else
		          if (readCount == -2) //is static object
		          {
		            long static_ObjectId = br.ReadInt64();
		            if (static_ObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectId))
		              Abilities.Add((Ability)ClassCreator.StaticObjects[static_ObjectId]);
		            else
		              Abilities.Add(null);
		          }
		          else
		          {
		            if (br.ContainReadObject(readCount))
		              Abilities.Add((Ability)br.GetReadObject(readCount));
		            else
		            {
		              Ability createObj = ClassCreator.Create(br.ReadString()) as Ability;
		              if (createObj != null)
		              {
		                br.AddToReadObject(readCount, createObj);
		                createObj.DeserializeBin(br);
		              }
		              
		              Abilities.Add(createObj);
		            }
		          }
		      }
		    }
		 	//End   class: InterestPointType

		}
		
		/// <summary>
		/// Builds a new object from strict-order bytes that begin with a class name. The name is
		/// skipped without checking that it matches this class.
		/// </summary>
		public static InterestPointType DeserializeObject(byte[] data)
		{
	        using (var br = new GBufferReader(data))
	        {
				br.ReadString();
				return DeserializeObject(br);
	        }
		}
		
		public static InterestPointType DeserializeObject(GBufferReader br)
		{
			InterestPointType obj = new InterestPointType();
			obj.DeserializeBin(br);
			return obj;
		}
		
		/// <summary>
		/// Reads the field count, then that many tagged blocks. Any exception stops the reading, is
		/// recorded through Error.AddError, and makes the result false. Fields read before the
		/// failure stay assigned, and the rest keep their previous values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
			  // For streams written by this class the count is 16, but any count is accepted, so a
			  // stream with fewer or extra blocks still loads.
			  int fieldCount = br.ReadInt32();
			  for (int i = 0; i < fieldCount; i++)
			    DeserializeFieldVersionSafe(br);
			}
			catch (Exception err)
			{
				result = false;
				Error.AddError(err.Message, "");
			}
			return result;
		}

		/// <summary>
		/// Reads one block header: two hashes and an end offset. If the first hash is known, its
		/// ReadField reader consumes the body. Otherwise the second hash is tried. If neither is
		/// known, an error is logged and the reader jumps to the stored end offset. Example: an
		/// unknown block whose offset slot holds 250 is skipped by setting Position to 250, and the
		/// next header is read from there.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
		    string hashName = br.ReadString();
		    string fieldName = br.ReadString();
		    // len is the absolute end position patched in by the writer, not a byte count.
		    int len = br.ReadInt32();
		    if (ReadField.ContainsKey(hashName))
		      ReadField[hashName](br, this);
		    else
		    {
		      // Unknown keys are logged rather than thrown, so loading continues with the next
		      // block.
		      Error.AddError("DeserializeBinVersionSafe: HashID InterestPointType." + fieldName + " not found. Try load by hashName...", "");
		      if (ReadField.ContainsKey(fieldName))
		        ReadField[fieldName](br, this);
		      else
		      {
			    Error.AddError("DeserializeBinVersionSafe: HashName InterestPointType." + fieldName + " not found. Goto next field.", "");
			    br.Position = len;
		      }
		    }
		}
		
		/// <summary>
		/// As with the strict-order file readers, a missing file leaves the object unchanged.
		/// </summary>
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
		    if (File.Exists(fileName))
		    {
		        this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		    }
		}		
		
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
		    if (File.Exists(fileName))
		    {
		        this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		    }
		}		
		
		//Bin Save
		public override void DeserializeBinVersionSafe(byte[] data)
		{
	        // Skips the leading class name; the field count that
	        // DeserializeBinVersionSafe(GBufferReader) reads next is the value written right after
	        // it.
	        using (var br = new GBufferReader(data))
	        {
	        	br.ReadString();
	        	this.DeserializeBinVersionSafe(br);
	        }
		}		
		
		//Bin Save
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
	        using (var br = new GBufferReader(Utils.DecompressData(data)))
	        {
	        	br.ReadString();
	        	this.DeserializeBinVersionSafe(br);
	        }
		}		
		
		/// <summary>
		/// Builds a fresh object from version-safe bytes. A read failure is logged, and the partly
		/// filled object is still returned.
		/// </summary>
		public static InterestPointType DeserializeObjectVersionSafe(byte[] data)
		{
	        using (var br = new GBufferReader(data))
	        {
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
	        }
		}
		
		public static InterestPointType DeserializeObjectVersionSafe(GBufferReader br)
		{
			InterestPointType obj = new InterestPointType();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		
		/// <summary>
		/// Adds to pc.MaxValue the number of line items Save(FileStringSaver, ...) will write for
		/// this object, so progress can be reported against a known total. It walks the fields in
		/// Save's order with Save's skip rules: one unit each for the object's start and end, one
		/// per static or repeated reference, a recursive count for each first-seen object, and
		/// primitives only when Save writes them.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
		    pc.MaxValue++;

			// pc.ObjSet is keyed by GetHashCode, as Save's fs.ObjSet is. An object counted in full
			// once then costs one unit per later reference, matching the single hash-only line
			// Save writes for a repeat.
			if (Group != null)
			{
			  // The static test uses the referenced type's own ObjectID field, the same one Save
			  // uses to choose between a StaticID item and a full write.
			  if (Group.clLocationGroup_ObjectID != 0)
			    pc.IncMax(1);
			  else
			    if (!pc.ObjSet.Contains(Group.GetHashCode()))
			    {
			      pc.ObjSet.Add(Group.GetHashCode());
 				  Group.CalcMaxSize(pc);
			    }
			    else
			      pc.IncMax(1);
			}


			// A list costs its opening item, its Count item, one unit per element and its closing
			// item. Example: Biomes holding one static biome and one null adds 1 + 1 + 1 + 1 + 1 =
			// 5. That equals the five items Save writes: the list start, Count, two element lines
			// and the list end.
			if (Biomes != null)
			{
			  pc.IncMax(1); //Count=
			  pc.IncMax(1); //Start List
		      for (int i = 0; i < Biomes.Count; i++)
			  {
			    if (Biomes[i] != null)
			    {
			      if (Biomes[i].clBiomeType_ObjectID != 0)
			        pc.IncMax(1);
			      else
			        if (!pc.ObjSet.Contains(Biomes[i].GetHashCode()))
			        {
			          pc.ObjSet.Add(Biomes[i].GetHashCode());
			          Biomes[i].CalcMaxSize(pc);
			        }
			        else
			          pc.IncMax(1);
			    }
			    else
			      pc.IncMax(1);
			  }
			  pc.IncMax(1); //End List
			}


			if (ProhibitedRealms != null)
			{
			  pc.IncMax(1); //Count=
			  pc.IncMax(1); //Start List
		      for (int i = 0; i < ProhibitedRealms.Count; i++)
			  {
			    if (ProhibitedRealms[i] != null)
			    {
			      if (ProhibitedRealms[i].CreatureRealm_ObjectID != 0)
			        pc.IncMax(1);
			      else
			        if (!pc.ObjSet.Contains(ProhibitedRealms[i].GetHashCode()))
			        {
			          pc.ObjSet.Add(ProhibitedRealms[i].GetHashCode());
			          ProhibitedRealms[i].CalcMaxSize(pc);
			        }
			        else
			          pc.IncMax(1);
			    }
			    else
			      pc.IncMax(1);
			  }
			  pc.IncMax(1); //End List
			}


			// Booleans count only when true, and longs only when nonzero, because Save omits them
			// otherwise.
			if (ShowOnMap)
			  pc.IncMax(1);

			if (AreaType != null)
			{
			  if (AreaType.AreaType_ObjectID != 0)
			    pc.IncMax(1);
			  else
			    if (!pc.ObjSet.Contains(AreaType.GetHashCode()))
			    {
			      pc.ObjSet.Add(AreaType.GetHashCode());
 				  AreaType.CalcMaxSize(pc);
			    }
			    else
			      pc.IncMax(1);
			}


			if (HexEffects != null)
			{
			  pc.IncMax(1); //Count=
			  pc.IncMax(1); //Start List
		      for (int i = 0; i < HexEffects.Count; i++)
			  {
			    if (HexEffects[i] != null)
			    {
			      if (HexEffects[i].HexEffectType_ObjectID != 0)
			        pc.IncMax(1);
			      else
			        if (!pc.ObjSet.Contains(HexEffects[i].GetHashCode()))
			        {
			          pc.ObjSet.Add(HexEffects[i].GetHashCode());
			          HexEffects[i].CalcMaxSize(pc);
			        }
			        else
			          pc.IncMax(1);
			    }
			    else
			      pc.IncMax(1);
			  }
			  pc.IncMax(1); //End List
			}


			if (EncounterEntity != null)
			{
			  if (EncounterEntity.EncounterEntityType_ObjectID != 0)
			    pc.IncMax(1);
			  else
			    if (!pc.ObjSet.Contains(EncounterEntity.GetHashCode()))
			    {
			      pc.ObjSet.Add(EncounterEntity.GetHashCode());
 				  EncounterEntity.CalcMaxSize(pc);
			    }
			    else
			      pc.IncMax(1);
			}


			if (HasDiscovery)
			  pc.IncMax(1);

			if (DestroyedLocation != null)
			{
			  if (DestroyedLocation.clLocationType_ObjectID != 0)
			    pc.IncMax(1);
			  else
			    if (!pc.ObjSet.Contains(DestroyedLocation.GetHashCode()))
			    {
			      pc.ObjSet.Add(DestroyedLocation.GetHashCode());
 				  DestroyedLocation.CalcMaxSize(pc);
			    }
			    else
			      pc.IncMax(1);
			}


			if (EngageMessage_TagID != 0)
			  pc.IncMax(1);

			if (NeedProtection)
			  pc.IncMax(1);

			if (SpawnProtection != null)
			{
			  if (SpawnProtection.SpawnRuleList_ObjectID != 0)
			    pc.IncMax(1);
			  else
			    if (!pc.ObjSet.Contains(SpawnProtection.GetHashCode()))
			    {
			      pc.ObjSet.Add(SpawnProtection.GetHashCode());
 				  SpawnProtection.CalcMaxSize(pc);
			    }
			    else
			      pc.IncMax(1);
			}


			if (ID != 0)
			  pc.IncMax(1);

			if (Name_TagID != 0)
			  pc.IncMax(1);

			if (Description_TagID != 0)
			  pc.IncMax(1);



			// Abilities ends the walk, just as Save writes its list last, right before the
			// object's end item.
			if (Abilities != null)
			{
			  pc.IncMax(1); //Count=
			  pc.IncMax(1); //Start List
		      for (int i = 0; i < Abilities.Count; i++)
			  {
			    if (Abilities[i] != null)
			    {
			      if (Abilities[i].Ability_ObjectID != 0)
			        pc.IncMax(1);
			      else
			        if (!pc.ObjSet.Contains(Abilities[i].GetHashCode()))
			        {
			          pc.ObjSet.Add(Abilities[i].GetHashCode());
			          Abilities[i].CalcMaxSize(pc);
			        }
			        else
			          pc.IncMax(1);
			    }
			    else
			      pc.IncMax(1);
			  }
			  pc.IncMax(1); //End List
			}
			// Closing unit for the object's own end item.
			pc.MaxValue++;
		}
		
		/// <summary>
		/// Computes the progress total first when a tracker is supplied, builds the whole line-item
		/// output in memory, and then writes it to the file in one call.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			  CalcMaxSize(prg);
			
			byte[] data = null;
		    using (FileStringSaver fs = new FileStringSaver(prg))
		    {
		       // The top-level call passes a class ID, so the opening item is written in its full
		       // form with FieldType and ClassID. The object's hash is its GetHashCode read as
		       // unsigned.
		       Save(fs, "InterestPointType", "2E2DCCC319025DE2", ((uint)(GetHashCode())).ToString(), "");
			   data = fs.ToArray();
		    }
			File.WriteAllBytes(fileName, data);
		}
		
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			  CalcMaxSize(prg);
			
		    // Here the saver is given the file name itself, so no byte array is built in this
		    // method.
		    using (FileStringSaver fs = new FileStringSaver(fileName, prg))
		       Save(fs, "InterestPointType", "2E2DCCC319025DE2", ((uint)(GetHashCode())).ToString(), "");
		}
		
		
		/// <summary>
		/// Writes this object as a run of line items: an opening 'O' item, one item or nested run
		/// per field, and a closing 'E' item. A reference becomes a 'P' item with StaticID when its
		/// target is static; a full nested run via the target's Save when its hash code first
		/// enters fs.ObjSet; and a hash-only 'P' item on later visits. Load resolves them in the
		/// same order of preference.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
		    //Start Save
		    if (objID != "")
		      fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "2E2DCCC319025DE2", FieldID = objID, KeyValue = key, Hash = objHash });
		    else
		      fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			
			// The hash is added to fs.ObjSet before the nested Save, so a reference back to this
			// target from inside its own graph becomes a hash-only item.
			if (Group != null)
			{
			  if (Group.clLocationGroup_ObjectID != 0)
			    fs.Write(new FSItem('P') { Name = "Group", ClassID = "0FC938FB4C08938F", FieldType = "Class", FieldID = "3FC9394E930898E9", StaticID = Group.clLocationGroup_ObjectID.ToString() });
			  else
			    if (!fs.ObjSet.Contains(Group.GetHashCode()))
			    {
			      fs.ObjSet.Add(Group.GetHashCode());
			      Group.Save(fs, "Group", "3FC9394E930898E9", ((uint)(Group.GetHashCode())).ToString(), "");
			    }
			    else
			      fs.Write(new FSItem('P') { Name = "Group", Hash = ((uint)(Group.GetHashCode())).ToString(), ClassID = "0FC938FB4C08938F", FieldType = "Class", FieldID = "3FC9394E930898E9" });
			}


			// A list run consists of an 'O' item for the list, a Count item, one item or nested
			// run per element named with its index, and an 'E' item with the list's FieldID.
			// Nested elements get an empty objID, so their opening items carry no class ID. Null
			// elements are written with Value "null".
			if (Biomes != null)
			{
		       fs.Write(new FSItem('O') { Name = "Biomes", FieldID = "108284C63B6A6BFB", ListType = "List", FieldType = "Class", ClassID = "6E8284C56B024469", Hash = ((uint)(Biomes.GetHashCode())).ToString() });
		       fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Biomes.Count.ToString() });
		       for (int i = 0; i < Biomes.Count; i++)
			   {
				 if (Biomes[i] != null)
				 {
			       if (Biomes[i].clBiomeType_ObjectID != 0)
			         fs.Write(new FSItem('P') { Name = "Biomes[" + i + "]", StaticID = Biomes[i].clBiomeType_ObjectID.ToString() });
			       else
			         if (!fs.ObjSet.Contains(Biomes[i].GetHashCode()))
			         {
				       fs.ObjSet.Add(Biomes[i].GetHashCode());
				       // Element names such as Biomes[0] are not checked by Load, which fills
				       // slots by position in the run.
				       Biomes[i].Save(fs, "Biomes[" + i + "]", "", ((uint)(Biomes[i].GetHashCode())).ToString(), "");
                    }
                    else
			          fs.Write(new FSItem('P') { Name = "Biomes[" + i + "]", Hash = ((uint)(Biomes[i].GetHashCode())).ToString() });
			    }
			    else
			      fs.Write(new FSItem('P') { Name = "Biomes[" + i + "]", Value = "null" });
			   }
		       fs.Write(new FSItem('E') { Name = "Biomes", FieldID = "108284C63B6A6BFB" });
			}


			if (ProhibitedRealms != null)
			{
		       fs.Write(new FSItem('O') { Name = "ProhibitedRealms", FieldID = "5DD675C5DC01EF32", ListType = "List", FieldType = "Class", ClassID = "07CD4B8E0701C3D3", Hash = ((uint)(ProhibitedRealms.GetHashCode())).ToString() });
		       fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = ProhibitedRealms.Count.ToString() });
		       for (int i = 0; i < ProhibitedRealms.Count; i++)
			   {
				 if (ProhibitedRealms[i] != null)
				 {
			       if (ProhibitedRealms[i].CreatureRealm_ObjectID != 0)
			         fs.Write(new FSItem('P') { Name = "ProhibitedRealms[" + i + "]", StaticID = ProhibitedRealms[i].CreatureRealm_ObjectID.ToString() });
			       else
			         if (!fs.ObjSet.Contains(ProhibitedRealms[i].GetHashCode()))
			         {
				       fs.ObjSet.Add(ProhibitedRealms[i].GetHashCode());
				       ProhibitedRealms[i].Save(fs, "ProhibitedRealms[" + i + "]", "", ((uint)(ProhibitedRealms[i].GetHashCode())).ToString(), "");
                    }
                    else
			          fs.Write(new FSItem('P') { Name = "ProhibitedRealms[" + i + "]", Hash = ((uint)(ProhibitedRealms[i].GetHashCode())).ToString() });
			    }
			    else
			      fs.Write(new FSItem('P') { Name = "ProhibitedRealms[" + i + "]", Value = "null" });
			   }
		       fs.Write(new FSItem('E') { Name = "ProhibitedRealms", FieldID = "5DD675C5DC01EF32" });
			}

			// ShowOnMap is written only when true; a false value produces no item, and Load then
			// leaves the field as it was.
			if (ShowOnMap)
			  fs.Write(new FSItem('P') { Name = "ShowOnMap", FieldType = "Bool", FieldID = "070308A028BDB93B", Value = ShowOnMap.ToString() });

			if (AreaType != null)
			{
			  if (AreaType.AreaType_ObjectID != 0)
			    fs.Write(new FSItem('P') { Name = "AreaType", ClassID = "3B679C97420CFDD3", FieldType = "Class", FieldID = "039FFA1AE906BBC8", StaticID = AreaType.AreaType_ObjectID.ToString() });
			  else
			    if (!fs.ObjSet.Contains(AreaType.GetHashCode()))
			    {
			      fs.ObjSet.Add(AreaType.GetHashCode());
			      AreaType.Save(fs, "AreaType", "039FFA1AE906BBC8", ((uint)(AreaType.GetHashCode())).ToString(), "");
			    }
			    else
			      fs.Write(new FSItem('P') { Name = "AreaType", Hash = ((uint)(AreaType.GetHashCode())).ToString(), ClassID = "3B679C97420CFDD3", FieldType = "Class", FieldID = "039FFA1AE906BBC8" });
			}


			if (HexEffects != null)
			{
		       fs.Write(new FSItem('O') { Name = "HexEffects", FieldID = "4720869110011FA9", ListType = "List", FieldType = "Class", ClassID = "5F2082B67601187F", Hash = ((uint)(HexEffects.GetHashCode())).ToString() });
		       fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = HexEffects.Count.ToString() });
		       for (int i = 0; i < HexEffects.Count; i++)
			   {
				 if (HexEffects[i] != null)
				 {
			       if (HexEffects[i].HexEffectType_ObjectID != 0)
			         fs.Write(new FSItem('P') { Name = "HexEffects[" + i + "]", StaticID = HexEffects[i].HexEffectType_ObjectID.ToString() });
			       else
			         if (!fs.ObjSet.Contains(HexEffects[i].GetHashCode()))
			         {
				       fs.ObjSet.Add(HexEffects[i].GetHashCode());
				       HexEffects[i].Save(fs, "HexEffects[" + i + "]", "", ((uint)(HexEffects[i].GetHashCode())).ToString(), "");
                    }
                    else
			          fs.Write(new FSItem('P') { Name = "HexEffects[" + i + "]", Hash = ((uint)(HexEffects[i].GetHashCode())).ToString() });
			    }
			    else
			      fs.Write(new FSItem('P') { Name = "HexEffects[" + i + "]", Value = "null" });
			   }
		       fs.Write(new FSItem('E') { Name = "HexEffects", FieldID = "4720869110011FA9" });
			}


			if (EncounterEntity != null)
			{
			  if (EncounterEntity.EncounterEntityType_ObjectID != 0)
			    fs.Write(new FSItem('P') { Name = "EncounterEntity", ClassID = "6F80CEED00063D97", FieldType = "Class", FieldID = "6FD2C326E9C3D2AC", StaticID = EncounterEntity.EncounterEntityType_ObjectID.ToString() });
			  else
			    if (!fs.ObjSet.Contains(EncounterEntity.GetHashCode()))
			    {
			      fs.ObjSet.Add(EncounterEntity.GetHashCode());
			      EncounterEntity.Save(fs, "EncounterEntity", "6FD2C326E9C3D2AC", ((uint)(EncounterEntity.GetHashCode())).ToString(), "");
			    }
			    else
			      fs.Write(new FSItem('P') { Name = "EncounterEntity", Hash = ((uint)(EncounterEntity.GetHashCode())).ToString(), ClassID = "6F80CEED00063D97", FieldType = "Class", FieldID = "6FD2C326E9C3D2AC" });
			}

			if (HasDiscovery)
			  fs.Write(new FSItem('P') { Name = "HasDiscovery", FieldType = "Bool", FieldID = "3E8869314101AC01", Value = HasDiscovery.ToString() });

			if (DestroyedLocation != null)
			{
			  if (DestroyedLocation.clLocationType_ObjectID != 0)
			    fs.Write(new FSItem('P') { Name = "DestroyedLocation", ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "5632BE91C0033CD7", StaticID = DestroyedLocation.clLocationType_ObjectID.ToString() });
			  else
			    if (!fs.ObjSet.Contains(DestroyedLocation.GetHashCode()))
			    {
			      fs.ObjSet.Add(DestroyedLocation.GetHashCode());
			      DestroyedLocation.Save(fs, "DestroyedLocation", "5632BE91C0033CD7", ((uint)(DestroyedLocation.GetHashCode())).ToString(), "");
			    }
			    else
			      fs.Write(new FSItem('P') { Name = "DestroyedLocation", Hash = ((uint)(DestroyedLocation.GetHashCode())).ToString(), ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "5632BE91C0033CD7" });
			}

			// Longs follow the same rule: a zero tag ID or ID is not written at all.
			if (EngageMessage_TagID != 0)
			  fs.Write(new FSItem('P') { Name = "EngageMessage", FieldType = "Long", FieldID = "47AC1FDF1605FB7B", Value = EngageMessage_TagID.ToString() });

			if (NeedProtection)
			  fs.Write(new FSItem('P') { Name = "NeedProtection", FieldType = "Bool", FieldID = "0F5C73FD59076D70", Value = NeedProtection.ToString() });

			if (SpawnProtection != null)
			{
			  if (SpawnProtection.SpawnRuleList_ObjectID != 0)
			    fs.Write(new FSItem('P') { Name = "SpawnProtection", ClassID = "7ECFE8BFAD0217FA", FieldType = "Class", FieldID = "47D67CDB54040EE2", StaticID = SpawnProtection.SpawnRuleList_ObjectID.ToString() });
			  else
			    if (!fs.ObjSet.Contains(SpawnProtection.GetHashCode()))
			    {
			      fs.ObjSet.Add(SpawnProtection.GetHashCode());
			      SpawnProtection.Save(fs, "SpawnProtection", "47D67CDB54040EE2", ((uint)(SpawnProtection.GetHashCode())).ToString(), "");
			    }
			    else
			      fs.Write(new FSItem('P') { Name = "SpawnProtection", Hash = ((uint)(SpawnProtection.GetHashCode())).ToString(), ClassID = "7ECFE8BFAD0217FA", FieldType = "Class", FieldID = "47D67CDB54040EE2" });
			}

			if (ID != 0)
			  fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });

			if (Name_TagID != 0)
			  fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });

			if (Description_TagID != 0)
			  fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });


			if (Abilities != null)
			{
		       fs.Write(new FSItem('O') { Name = "Abilities", FieldID = "362DCD85D802770F", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529", Hash = ((uint)(Abilities.GetHashCode())).ToString() });
		       fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Abilities.Count.ToString() });
		       for (int i = 0; i < Abilities.Count; i++)
			   {
				 if (Abilities[i] != null)
				 {
			       if (Abilities[i].Ability_ObjectID != 0)
			         fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", StaticID = Abilities[i].Ability_ObjectID.ToString() });
			       else
			         if (!fs.ObjSet.Contains(Abilities[i].GetHashCode()))
			         {
				       fs.ObjSet.Add(Abilities[i].GetHashCode());
				       Abilities[i].Save(fs, "Abilities[" + i + "]", "", ((uint)(Abilities[i].GetHashCode())).ToString(), "");
                    }
                    else
			          fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", Hash = ((uint)(Abilities[i].GetHashCode())).ToString() });
			    }
			    else
			      fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", Value = "null" });
			   }
		       fs.Write(new FSItem('E') { Name = "Abilities", FieldID = "362DCD85D802770F" });
			}

		    //End Save
		    fs.Write(new FSItem('E') { Name = objName, FieldID = objID });

		}
		
		
		
		/// <summary>
		/// A missing file is ignored. Otherwise the bytes are read into a FileStringLoader together
		/// with the optional progress tracker, and this object is filled from its items. LoadStr
		/// hands the file name to the loader instead.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
			  using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
			      Load(fs);
			}
		}
		
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
			  using (FileStringLoader fs = new FileStringLoader(fileName, prg))
			      Load(fs);
			}
		}
		
		/// <summary>
		/// Reads items until this object's closing 'E' item or the end of input, dispatching on
		/// FieldID. An item with an unrecognised FieldID falls out of the switch and is ignored.
		/// Each known case either assigns the field or, when the item's type or class ID differs
		/// from what Save writes, skips ahead to the 'E' item that carries that field's ID.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
		    while (!sr.EndFile)
		    {
		      var fsItem = sr.Read();
		      
		      // The first 'E' item seen at this level ends this object. The loop relies on each
		      // nested Load consuming its own run through its closing item; otherwise that item
		      // would end this object early.
		      if (fsItem.Mode == 'E')
			    break;

		      string fieldID = fsItem.FieldID;
		      switch (fieldID)
		      {
				case "3FC9394E930898E9":
				  FSItem groupItem = fsItem;
				  // Type and class ID must match what Save writes for this field; otherwise the
				  // item is treated as foreign and skipped.
				  if (groupItem.FieldType == "Class" && groupItem.ClassID == "0FC938FB4C08938F")
					{
					  if (groupItem.Mode == 'E' && groupItem.FieldID == "3FC9394E930898E9")
					    continue;
					  
					  long groupStaticID = 0;
					  uint groupHash = 0;
					  clLocationGroup groupObj = null;
					  
					  // Resolution order for a reference: first a nonzero StaticID found in
					  // ClassCreator.StaticObjects; then a nonzero hash already in sr.Objects;
					  // then, only when the item opens a nested run instead of being a single 'P'
					  // item, a new object loaded from the items that follow. A 'P' item whose
					  // static ID and hash are both unknown leaves the field null.
					  if (!string.IsNullOrEmpty(groupItem.StaticID) && groupItem.StaticID != "0")
					    long.TryParse(groupItem.StaticID, out groupStaticID);
					  if (groupStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(groupStaticID))
					    groupObj = (clLocationGroup)ClassCreator.StaticObjects[groupStaticID];
					  else
					  {
						if (!string.IsNullOrEmpty(groupItem.Hash) && groupItem.Hash != "0")
					      uint.TryParse(groupItem.Hash, out groupHash);
					    if (groupHash != 0 && sr.Exists(groupHash))
					      groupObj = (clLocationGroup)sr.Objects[groupHash];
					    else
					      if (groupItem.Mode != 'P')
					      {
					    	groupObj = new clLocationGroup();
					        // The new object is stored under its hash before Load reads its
					        // fields, so hash-only items that refer to it resolve to this
					        // instance.
					        if (groupHash != 0)
					      	  sr.Objects[groupHash] = groupObj;
					    	groupObj.Load(sr);
					      }
					  }
					  // Once the class check passes, the field is always overwritten, with null if
					  // nothing resolved.
					  Group = groupObj;
					}
				  else
				  {
				    if (groupItem.Mode == 'E' && groupItem.FieldID == "3FC9394E930898E9")
				      continue;
				    // Skip loop for a field whose item does not match: it reads until the 'E' item
				    // carrying this field's ID, or until the end of input.
				    do
				    {
				      //Пропускаємо невідомі елементи
				      groupItem = sr.Read();
				      
				      if (groupItem.Mode == 'E' && groupItem.FieldID == "3FC9394E930898E9")
						break;
				    } while(!sr.EndFile);
				  }
				  continue;

				case "108284C63B6A6BFB":
				  FSItem biomesItem = fsItem;
				  if (biomesItem.ListType == "List" &&
				      biomesItem.FieldType == "Class" && biomesItem.ClassID == "6E8284C56B024469")
			      {
					// The item after the list's opening item is its Count. An unparsable value
					// leaves the count at 0 and gives an empty list.
					biomesItem = sr.Read();
					int biomesCount;
					int.TryParse(biomesItem.Value, out biomesCount);
					
					// The list is pre-filled with nulls up to the stored count, so elements are
					// assigned by index and any that fail to resolve stay null. Example: Count 3,
					// with the second entry an unresolvable 'P' item, yields [b0, null, b2].
					Biomes = new List<clBiomeType>(new clBiomeType[biomesCount]);
					
					for (int i = 0; i < biomesCount; i++)
					{
					  biomesItem = sr.Read();
					  
					  // An early end item stops the loop. The remaining slots stay null, and the
					  // check after the loop sees the end item and moves on.
					  if (biomesItem.Mode == 'E' && biomesItem.FieldID == "108284C63B6A6BFB")
					    break;
					
					  long biomeStaticID = 0;
					  uint biomeHash = 0;
					  clBiomeType biomeObj = null;
					  
					  if (!string.IsNullOrEmpty(biomesItem.StaticID) && biomesItem.StaticID != "0")
					    long.TryParse(biomesItem.StaticID, out biomeStaticID);
					  if (biomeStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(biomeStaticID))
					    biomeObj = (clBiomeType)ClassCreator.StaticObjects[biomeStaticID];
					  else
					  {
						if (!string.IsNullOrEmpty(biomesItem.Hash) && biomesItem.Hash != "0")
					      uint.TryParse(biomesItem.Hash, out biomeHash);
					    if (biomeHash != 0 && sr.Exists(biomeHash))
					      biomeObj = (clBiomeType)sr.Objects[biomeHash];
					    else
					      if (biomesItem.Mode != 'P')
					      {
					    	biomeObj = new clBiomeType();
					        if (biomeHash != 0)
					      	  sr.Objects[biomeHash] = biomeObj;
					    	biomeObj.Load(sr);
					      }
					  }
					  Biomes[i] = biomeObj;
					}
				  }
				  // After a full loop, the last item read is the final element, so the skip loop
				  // below reads one more item, the list's 'E'. Example: Count 2 reads Count,
				  // element 0 and element 1, then the 'E' item. If the list's class check failed,
				  // the last item read is the opening one, and the skip loop consumes the whole
				  // run.
				  if (biomesItem.Mode == 'E' && biomesItem.FieldID == "108284C63B6A6BFB")
				    continue;
				  do
				  {
				    //Пропускаємо невідомі елементи
				    biomesItem = sr.Read();
				    
				    if (biomesItem.Mode == 'E' && biomesItem.FieldID == "108284C63B6A6BFB")
					  break;
				  } while(!sr.EndFile);
				  continue;

				case "5DD675C5DC01EF32":
				  FSItem realmsItem = fsItem;
				  if (realmsItem.ListType == "List" &&
				      realmsItem.FieldType == "Class" && realmsItem.ClassID == "07CD4B8E0701C3D3")
			      {
					realmsItem = sr.Read();
					int realmsCount;
					int.TryParse(realmsItem.Value, out realmsCount);
					
					ProhibitedRealms = new List<CreatureRealm>(new CreatureRealm[realmsCount]);
					
					for (int i = 0; i < realmsCount; i++)
					{
					  realmsItem = sr.Read();
					  
					  if (realmsItem.Mode == 'E' && realmsItem.FieldID == "5DD675C5DC01EF32")
					    break;
					
					  long realmStaticID = 0;
					  uint realmHash = 0;
					  CreatureRealm realmObj = null;
					  
					  if (!string.IsNullOrEmpty(realmsItem.StaticID) && realmsItem.StaticID != "0")
					    long.TryParse(realmsItem.StaticID, out realmStaticID);
					  if (realmStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(realmStaticID))
					    realmObj = (CreatureRealm)ClassCreator.StaticObjects[realmStaticID];
					  else
					  {
						if (!string.IsNullOrEmpty(realmsItem.Hash) && realmsItem.Hash != "0")
					      uint.TryParse(realmsItem.Hash, out realmHash);
					    if (realmHash != 0 && sr.Exists(realmHash))
					      realmObj = (CreatureRealm)sr.Objects[realmHash];
					    else
					      if (realmsItem.Mode != 'P')
					      {
					    	realmObj = new CreatureRealm();
					        if (realmHash != 0)
					      	  sr.Objects[realmHash] = realmObj;
					    	realmObj.Load(sr);
					      }
					  }
					  ProhibitedRealms[i] = realmObj;
					}
				  }
				  if (realmsItem.Mode == 'E' && realmsItem.FieldID == "5DD675C5DC01EF32")
				    continue;
				  do
				  {
				    //Пропускаємо невідомі елементи
				    realmsItem = sr.Read();
				    
				    if (realmsItem.Mode == 'E' && realmsItem.FieldID == "5DD675C5DC01EF32")
					  break;
				  } while(!sr.EndFile);
				  continue;

				case "070308A028BDB93B":
				  FSItem showOnMapItem = fsItem;
				  // Scalar cases check only FieldType before converting the item's value with
				  // AsBool or AsLong.
				  if (showOnMapItem.FieldType == "Bool")
			      {
					if (showOnMapItem.Mode == 'E' && showOnMapItem.FieldID == "070308A028BDB93B")
					  continue;
					ShowOnMap = (bool)showOnMapItem.AsBool();
				  }
				  else
				  {
				    if (showOnMapItem.Mode == 'E' && showOnMapItem.FieldID == "070308A028BDB93B")
				      continue;
				    do
				    {
				      //Пропускаємо невідомі елементи
				      showOnMapItem = sr.Read();
				      
				      if (showOnMapItem.Mode == 'E' && showOnMapItem.FieldID == "070308A028BDB93B")
						break;
				    } while(!sr.EndFile);
				  }
				  continue;

				case "039FFA1AE906BBC8":
				  FSItem areaTypeItem = fsItem;
				  if (areaTypeItem.FieldType == "Class" && areaTypeItem.ClassID == "3B679C97420CFDD3")
					{
					  if (areaTypeItem.Mode == 'E' && areaTypeItem.FieldID == "039FFA1AE906BBC8")
					    continue;
					  
					  long areaTypeStaticID = 0;
					  uint areaTypeHash = 0;
					  AreaType areaTypeObj = null;
					  
					  if (!string.IsNullOrEmpty(areaTypeItem.StaticID) && areaTypeItem.StaticID != "0")
					    long.TryParse(areaTypeItem.StaticID, out areaTypeStaticID);
					  if (areaTypeStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(areaTypeStaticID))
					    areaTypeObj = (AreaType)ClassCreator.StaticObjects[areaTypeStaticID];
					  else
					  {
						if (!string.IsNullOrEmpty(areaTypeItem.Hash) && areaTypeItem.Hash != "0")
					      uint.TryParse(areaTypeItem.Hash, out areaTypeHash);
					    if (areaTypeHash != 0 && sr.Exists(areaTypeHash))
					      areaTypeObj = (AreaType)sr.Objects[areaTypeHash];
					    else
					      if (areaTypeItem.Mode != 'P')
					      {
					    	areaTypeObj = new AreaType();
					        if (areaTypeHash != 0)
					      	  sr.Objects[areaTypeHash] = areaTypeObj;
					    	areaTypeObj.Load(sr);
					      }
					  }
					  AreaType = areaTypeObj;
					}
				  else
				  {
				    if (areaTypeItem.Mode == 'E' && areaTypeItem.FieldID == "039FFA1AE906BBC8")
				      continue;
				    do
				    {
				      //Пропускаємо невідомі елементи
				      areaTypeItem = sr.Read();
				      
				      if (areaTypeItem.Mode == 'E' && areaTypeItem.FieldID == "039FFA1AE906BBC8")
						break;
				    } while(!sr.EndFile);
				  }
				  continue;

				case "4720869110011FA9":
				  FSItem hexEffectsItem = fsItem;
				  if (hexEffectsItem.ListType == "List" &&
				      hexEffectsItem.FieldType == "Class" && hexEffectsItem.ClassID == "5F2082B67601187F")
			      {
					hexEffectsItem = sr.Read();
					int hexEffectsCount;
					int.TryParse(hexEffectsItem.Value, out hexEffectsCount);
					
					HexEffects = new List<HexEffectType>(new HexEffectType[hexEffectsCount]);
					
					for (int i = 0; i < hexEffectsCount; i++)
					{
					  hexEffectsItem = sr.Read();
					  
					  if (hexEffectsItem.Mode == 'E' && hexEffectsItem.FieldID == "4720869110011FA9")
					    break;
					
					  long hexEffectStaticID = 0;
					  uint hexEffectHash = 0;
					  HexEffectType hexEffectObj = null;
					  
					  if (!string.IsNullOrEmpty(hexEffectsItem.StaticID) && hexEffectsItem.StaticID != "0")
					    long.TryParse(hexEffectsItem.StaticID, out hexEffectStaticID);
					  if (hexEffectStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(hexEffectStaticID))
					    hexEffectObj = (HexEffectType)ClassCreator.StaticObjects[hexEffectStaticID];
					  else
					  {
						if (!string.IsNullOrEmpty(hexEffectsItem.Hash) && hexEffectsItem.Hash != "0")
					      uint.TryParse(hexEffectsItem.Hash, out hexEffectHash);
					    if (hexEffectHash != 0 && sr.Exists(hexEffectHash))
					      hexEffectObj = (HexEffectType)sr.Objects[hexEffectHash];
					    else
					      if (hexEffectsItem.Mode != 'P')
					      {
					    	hexEffectObj = new HexEffectType();
					        if (hexEffectHash != 0)
					      	  sr.Objects[hexEffectHash] = hexEffectObj;
					    	hexEffectObj.Load(sr);
					      }
					  }
					  HexEffects[i] = hexEffectObj;
					}
				  }
				  if (hexEffectsItem.Mode == 'E' && hexEffectsItem.FieldID == "4720869110011FA9")
				    continue;
				  do
				  {
				    //Пропускаємо невідомі елементи
				    hexEffectsItem = sr.Read();
				    
				    if (hexEffectsItem.Mode == 'E' && hexEffectsItem.FieldID == "4720869110011FA9")
					  break;
				  } while(!sr.EndFile);
				  continue;

				case "6FD2C326E9C3D2AC":
				  FSItem encounterItem = fsItem;
				  if (encounterItem.FieldType == "Class" && encounterItem.ClassID == "6F80CEED00063D97")
					{
					  if (encounterItem.Mode == 'E' && encounterItem.FieldID == "6FD2C326E9C3D2AC")
					    continue;
					  
					  long encounterStaticID = 0;
					  uint encounterHash = 0;
					  EncounterEntityType encounterObj = null;
					  
					  if (!string.IsNullOrEmpty(encounterItem.StaticID) && encounterItem.StaticID != "0")
					    long.TryParse(encounterItem.StaticID, out encounterStaticID);
					  if (encounterStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(encounterStaticID))
					    encounterObj = (EncounterEntityType)ClassCreator.StaticObjects[encounterStaticID];
					  else
					  {
						if (!string.IsNullOrEmpty(encounterItem.Hash) && encounterItem.Hash != "0")
					      uint.TryParse(encounterItem.Hash, out encounterHash);
					    if (encounterHash != 0 && sr.Exists(encounterHash))
					      encounterObj = (EncounterEntityType)sr.Objects[encounterHash];
					    else
					      if (encounterItem.Mode != 'P')
					      {
					    	encounterObj = new EncounterEntityType();
					        if (encounterHash != 0)
					      	  sr.Objects[encounterHash] = encounterObj;
					    	encounterObj.Load(sr);
					      }
					  }
					  EncounterEntity = encounterObj;
					}
				  else
				  {
				    if (encounterItem.Mode == 'E' && encounterItem.FieldID == "6FD2C326E9C3D2AC")
				      continue;
				    do
				    {
				      //Пропускаємо невідомі елементи
				      encounterItem = sr.Read();
				      
				      if (encounterItem.Mode == 'E' && encounterItem.FieldID == "6FD2C326E9C3D2AC")
						break;
				    } while(!sr.EndFile);
				  }
				  continue;

				case "3E8869314101AC01":
				  FSItem hasDiscoveryItem = fsItem;
				  if (hasDiscoveryItem.FieldType == "Bool")
			      {
					if (hasDiscoveryItem.Mode == 'E' && hasDiscoveryItem.FieldID == "3E8869314101AC01")
					  continue;
					HasDiscovery = (bool)hasDiscoveryItem.AsBool();
				  }
				  else
				  {
				    if (hasDiscoveryItem.Mode == 'E' && hasDiscoveryItem.FieldID == "3E8869314101AC01")
				      continue;
				    do
				    {
				      //Пропускаємо невідомі елементи
				      hasDiscoveryItem = sr.Read();
				      
				      if (hasDiscoveryItem.Mode == 'E' && hasDiscoveryItem.FieldID == "3E8869314101AC01")
						break;
				    } while(!sr.EndFile);
				  }
				  continue;

				case "5632BE91C0033CD7":
				  FSItem destroyedItem = fsItem;
				  if (destroyedItem.FieldType == "Class" && destroyedItem.ClassID == "698232FE4B383F9F")
					{
					  if (destroyedItem.Mode == 'E' && destroyedItem.FieldID == "5632BE91C0033CD7")
					    continue;
					  
					  long destroyedStaticID = 0;
					  uint destroyedHash = 0;
					  clLocationType destroyedObj = null;
					  
					  if (!string.IsNullOrEmpty(destroyedItem.StaticID) && destroyedItem.StaticID != "0")
					    long.TryParse(destroyedItem.StaticID, out destroyedStaticID);
					  if (destroyedStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(destroyedStaticID))
					    destroyedObj = (clLocationType)ClassCreator.StaticObjects[destroyedStaticID];
					  else
					  {
						if (!string.IsNullOrEmpty(destroyedItem.Hash) && destroyedItem.Hash != "0")
					      uint.TryParse(destroyedItem.Hash, out destroyedHash);
					    if (destroyedHash != 0 && sr.Exists(destroyedHash))
					      destroyedObj = (clLocationType)sr.Objects[destroyedHash];
					    else
					      if (destroyedItem.Mode != 'P')
					      {
					    	// A new nested destroyed location is always built as a plain
					    	// clLocationType here, whatever class wrote the run.
					    	destroyedObj = new clLocationType();
					        if (destroyedHash != 0)
					      	  sr.Objects[destroyedHash] = destroyedObj;
					    	destroyedObj.Load(sr);
					      }
					  }
					  DestroyedLocation = destroyedObj;
					}
				  else
				  {
				    if (destroyedItem.Mode == 'E' && destroyedItem.FieldID == "5632BE91C0033CD7")
				      continue;
				    do
				    {
				      //Пропускаємо невідомі елементи
				      destroyedItem = sr.Read();
				      
				      if (destroyedItem.Mode == 'E' && destroyedItem.FieldID == "5632BE91C0033CD7")
						break;
				    } while(!sr.EndFile);
				  }
				  continue;

				case "47AC1FDF1605FB7B":
				  FSItem engageMessageItem = fsItem;
				  if (engageMessageItem.FieldType == "Long")
			      {
					if (engageMessageItem.Mode == 'E' && engageMessageItem.FieldID == "47AC1FDF1605FB7B")
					  continue;
					EngageMessage_TagID = (long)engageMessageItem.AsLong();
				  }
				  else
				  {
				    if (engageMessageItem.Mode == 'E' && engageMessageItem.FieldID == "47AC1FDF1605FB7B")
				      continue;
				    do
				    {
				      //Пропускаємо невідомі елементи
				      engageMessageItem = sr.Read();
				      
				      if (engageMessageItem.Mode == 'E' && engageMessageItem.FieldID == "47AC1FDF1605FB7B")
						break;
				    } while(!sr.EndFile);
				  }
				  continue;

				case "0F5C73FD59076D70":
				  FSItem needProtectionItem = fsItem;
				  if (needProtectionItem.FieldType == "Bool")
			      {
					if (needProtectionItem.Mode == 'E' && needProtectionItem.FieldID == "0F5C73FD59076D70")
					  continue;
					NeedProtection = (bool)needProtectionItem.AsBool();
				  }
				  else
				  {
				    if (needProtectionItem.Mode == 'E' && needProtectionItem.FieldID == "0F5C73FD59076D70")
				      continue;
				    do
				    {
				      //Пропускаємо невідомі елементи
				      needProtectionItem = sr.Read();
				      
				      if (needProtectionItem.Mode == 'E' && needProtectionItem.FieldID == "0F5C73FD59076D70")
						break;
				    } while(!sr.EndFile);
				  }
				  continue;

				case "47D67CDB54040EE2":
				  FSItem spawnProtectionItem = fsItem;
				  if (spawnProtectionItem.FieldType == "Class" && spawnProtectionItem.ClassID == "7ECFE8BFAD0217FA")
					{
					  if (spawnProtectionItem.Mode == 'E' && spawnProtectionItem.FieldID == "47D67CDB54040EE2")
					    continue;
					  
					  long spawnProtectionStaticID = 0;
					  uint spawnProtectionHash = 0;
					  SpawnRuleList spawnProtectionObj = null;
					  
					  if (!string.IsNullOrEmpty(spawnProtectionItem.StaticID) && spawnProtectionItem.StaticID != "0")
					    long.TryParse(spawnProtectionItem.StaticID, out spawnProtectionStaticID);
					  if (spawnProtectionStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(spawnProtectionStaticID))
					    spawnProtectionObj = (SpawnRuleList)ClassCreator.StaticObjects[spawnProtectionStaticID];
					  else
					  {
						if (!string.IsNullOrEmpty(spawnProtectionItem.Hash) && spawnProtectionItem.Hash != "0")
					      uint.TryParse(spawnProtectionItem.Hash, out spawnProtectionHash);
					    if (spawnProtectionHash != 0 && sr.Exists(spawnProtectionHash))
					      spawnProtectionObj = (SpawnRuleList)sr.Objects[spawnProtectionHash];
					    else
					      if (spawnProtectionItem.Mode != 'P')
					      {
					    	spawnProtectionObj = new SpawnRuleList();
					        if (spawnProtectionHash != 0)
					      	  sr.Objects[spawnProtectionHash] = spawnProtectionObj;
					    	spawnProtectionObj.Load(sr);
					      }
					  }
					  SpawnProtection = spawnProtectionObj;
					}
				  else
				  {
				    if (spawnProtectionItem.Mode == 'E' && spawnProtectionItem.FieldID == "47D67CDB54040EE2")
				      continue;
				    do
				    {
				      //Пропускаємо невідомі елементи
				      spawnProtectionItem = sr.Read();
				      
				      if (spawnProtectionItem.Mode == 'E' && spawnProtectionItem.FieldID == "47D67CDB54040EE2")
						break;
				    } while(!sr.EndFile);
				  }
				  continue;

				case "357FA9A67F0609F1":
				  FSItem idItem = fsItem;
				  if (idItem.FieldType == "Long")
			      {
					if (idItem.Mode == 'E' && idItem.FieldID == "357FA9A67F0609F1")
					  continue;
					// The saved ID is kept; nothing in Load assigns a new one.
					ID = (long)idItem.AsLong();
				  }
				  else
				  {
				    if (idItem.Mode == 'E' && idItem.FieldID == "357FA9A67F0609F1")
				      continue;
				    do
				    {
				      //Пропускаємо невідомі елементи
				      idItem = sr.Read();
				      
				      if (idItem.Mode == 'E' && idItem.FieldID == "357FA9A67F0609F1")
						break;
				    } while(!sr.EndFile);
				  }
				  continue;

				case "6F7FA9A2B20607D9":
				  FSItem nameItem = fsItem;
				  if (nameItem.FieldType == "Long")
			      {
					if (nameItem.Mode == 'E' && nameItem.FieldID == "6F7FA9A2B20607D9")
					  continue;
					Name_TagID = (long)nameItem.AsLong();
				  }
				  else
				  {
				    if (nameItem.Mode == 'E' && nameItem.FieldID == "6F7FA9A2B20607D9")
				      continue;
				    do
				    {
				      //Пропускаємо невідомі елементи
				      nameItem = sr.Read();
				      
				      if (nameItem.Mode == 'E' && nameItem.FieldID == "6F7FA9A2B20607D9")
						break;
				    } while(!sr.EndFile);
				  }
				  continue;

				case "17976768E706B668":
				  FSItem descriptionItem = fsItem;
				  if (descriptionItem.FieldType == "Long")
			      {
					if (descriptionItem.Mode == 'E' && descriptionItem.FieldID == "17976768E706B668")
					  continue;
					Description_TagID = (long)descriptionItem.AsLong();
				  }
				  else
				  {
				    if (descriptionItem.Mode == 'E' && descriptionItem.FieldID == "17976768E706B668")
				      continue;
				    do
				    {
				      //Пропускаємо невідомі елементи
				      descriptionItem = sr.Read();
				      
				      if (descriptionItem.Mode == 'E' && descriptionItem.FieldID == "17976768E706B668")
						break;
				    } while(!sr.EndFile);
				  }
				  continue;

				case "362DCD85D802770F":
				  FSItem abilitiesItem = fsItem;
				  if (abilitiesItem.ListType == "List" &&
				      abilitiesItem.FieldType == "Class" && abilitiesItem.ClassID == "1580C6FF8F171529")
			      {
					abilitiesItem = sr.Read();
					int abilitiesCount;
					int.TryParse(abilitiesItem.Value, out abilitiesCount);
					
					Abilities = new List<Ability>(new Ability[abilitiesCount]);
					
					for (int i = 0; i < abilitiesCount; i++)
					{
					  abilitiesItem = sr.Read();
					  
					  if (abilitiesItem.Mode == 'E' && abilitiesItem.FieldID == "362DCD85D802770F")
					    break;
					
					  long abilityStaticID = 0;
					  uint abilityHash = 0;
					  Ability abilityObj = null;
					  
					  if (!string.IsNullOrEmpty(abilitiesItem.StaticID) && abilitiesItem.StaticID != "0")
					    long.TryParse(abilitiesItem.StaticID, out abilityStaticID);
					  if (abilityStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(abilityStaticID))
					    abilityObj = (Ability)ClassCreator.StaticObjects[abilityStaticID];
					  else
					  {
						if (!string.IsNullOrEmpty(abilitiesItem.Hash) && abilitiesItem.Hash != "0")
					      uint.TryParse(abilitiesItem.Hash, out abilityHash);
					    if (abilityHash != 0 && sr.Exists(abilityHash))
					      abilityObj = (Ability)sr.Objects[abilityHash];
					    else
					      if (abilitiesItem.Mode != 'P')
					      {
					    	abilityObj = new Ability();
					        if (abilityHash != 0)
					      	  sr.Objects[abilityHash] = abilityObj;
					    	abilityObj.Load(sr);
					      }
					  }
					  Abilities[i] = abilityObj;
					}
				  }
				  if (abilitiesItem.Mode == 'E' && abilitiesItem.FieldID == "362DCD85D802770F")
				    continue;
				  do
				  {
				    //Пропускаємо невідомі елементи
				    abilitiesItem = sr.Read();
				    
				    if (abilitiesItem.Mode == 'E' && abilitiesItem.FieldID == "362DCD85D802770F")
					  break;
				  } while(!sr.EndFile);
				  continue;
		      }
		    }
		}
		
		
		/// <summary>
		/// Applies a text mod: the text is parsed, the InterestPointType object under its root is
		/// looked up, and LoadMod(ReadItem) runs only when that object has at least one field. The
		/// parsed tree is freed in the finally block whether or not applying the mod throws, and
		/// any exception still reaches the caller.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
				  ReadItem item = sr.RootObject.ReadObject("InterestPointType");
				  try
				  {
                    if (item != null && item.Fields != null && item.Fields.Count > 0)
			           LoadMod(item);
			      }
			      catch (Exception err)
			      {
			      	throw err;
			      }
				  finally
                  {
			        sr.RootObject.Free();
                  }
                }
            }
		}
		
		/// <summary>
		/// Overlays mod data on the current state instead of replacing it. Scalars change only when
		/// their key is present. A single reference with a ValueID is re-pointed to the object
		/// registered under that ID in ClassCreator.AllStaticObjects. Without a ValueID, the mod is
		/// applied in place to the object already referenced, and nothing happens if that field is
		/// null. Lists are merged element by element, keyed by static ID.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null)
			  return;
			
			long __static_ObjectID = 0;
			ReadItem item = null;

 		    //Start   class: InterestPointType
			if (sr.Exists("Group"))
			{
			  item = sr.ReadObject("Group");
			  if (item != null)
			  {
			    if (item.Exists("ValueID"))
			    {
			      __static_ObjectID = item.ReadInt64("ValueID");
                  // A ValueID that is zero or unregistered leaves the reference unchanged.
                  if (__static_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(__static_ObjectID))
 			        Group = (clLocationGroup)ClassCreator.AllStaticObjects[__static_ObjectID];
			    }
			    else
			      if (Group != null) Group.LoadMod(item);
			  }
			}

            // Each entry in the Biomes mod object is matched by its nonzero StaticObjectID against
            // the existing elements' Static_ObjectID. A match gets the entry applied in place. No
            // match appends a new biome built from the entry and registers it under that ID in
            // both StaticObjects and AllStaticObjects. Entries without a StaticObjectID are
            // skipped. Example: entries 7 and 9 over a list holding only 7 update 7 and append 9.
            item = sr.ReadObject("Biomes");
            if (item != null)
            {
		      foreach (var kv in item.Fields)
		      {
		        long static_ObjectID = 0;
		        if (kv.Value.Exists("StaticObjectID"))
		          static_ObjectID = kv.Value.ReadInt64("StaticObjectID");
			    if (static_ObjectID != 0)
			    {
			      clBiomeType obj = null;
				  // Biomes is iterated directly here, so it must be non-null and hold no null
				  // elements whenever a mod entry carries a static ID.
				  foreach (var fa_clBiomeType in Biomes)
				  {
				    if (fa_clBiomeType.Static_ObjectID == static_ObjectID)
				    {
				      obj = fa_clBiomeType;
				      break;
				    }
				  }
				  if (obj != null)
                    obj.LoadMod(kv.Value);
                  else
			        if (sr.Exists("Biomes"))
 				    {
				      obj = new clBiomeType();
                      obj.LoadMod(kv.Value);
                      Biomes.Add(obj);
                      if (kv.Value.Exists("StaticObjectID"))
                      {
                        // The new element is registered in both static tables under the entry's
                        // ID; these are the tables the reference lookups elsewhere in this class
                        // read.
                        obj.clBiomeType_ObjectID = kv.Value.ReadInt64("StaticObjectID");
                        ClassCreator.StaticObjects[obj.clBiomeType_ObjectID] = obj;
                        ClassCreator.AllStaticObjects[obj.clBiomeType_ObjectID] = obj;
                      }
					}
				}
			  }
			}

            item = sr.ReadObject("ProhibitedRealms");
            if (item != null)
            {
		      foreach (var kv in item.Fields)
		      {
		        long static_ObjectID = 0;
		        if (kv.Value.Exists("StaticObjectID"))
		          static_ObjectID = kv.Value.ReadInt64("StaticObjectID");
			    if (static_ObjectID != 0)
			    {
			      CreatureRealm obj = null;
				  foreach (var fa_CreatureRealm in ProhibitedRealms)
				  {
				    if (fa_CreatureRealm.Static_ObjectID == static_ObjectID)
				    {
				      obj = fa_CreatureRealm;
				      break;
				    }
				  }
				  if (obj != null)
                    obj.LoadMod(kv.Value);
                  else
			        if (sr.Exists("ProhibitedRealms"))
 				    {
				      obj = new CreatureRealm();
                      obj.LoadMod(kv.Value);
                      ProhibitedRealms.Add(obj);
                      if (kv.Value.Exists("StaticObjectID"))
                      {
                        obj.CreatureRealm_ObjectID = kv.Value.ReadInt64("StaticObjectID");
                        ClassCreator.StaticObjects[obj.CreatureRealm_ObjectID] = obj;
                        ClassCreator.AllStaticObjects[obj.CreatureRealm_ObjectID] = obj;
                      }
					}
				}
			  }
			}

			// Scalars are overwritten only when the mod names them; absent keys keep their current
			// values.
			if (sr.Exists("ShowOnMap")) ShowOnMap = sr.ReadBoolean("ShowOnMap");

			if (sr.Exists("AreaType"))
			{
			  item = sr.ReadObject("AreaType");
			  if (item != null)
			  {
			    if (item.Exists("ValueID"))
			    {
			      __static_ObjectID = item.ReadInt64("ValueID");
                  if (__static_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(__static_ObjectID))
 			        AreaType = (AreaType)ClassCreator.AllStaticObjects[__static_ObjectID];
			    }
			    else
			      if (AreaType != null) AreaType.LoadMod(item);
			  }
			}

            item = sr.ReadObject("HexEffects");
            if (item != null)
            {
		      foreach (var kv in item.Fields)
		      {
		        long static_ObjectID = 0;
		        if (kv.Value.Exists("StaticObjectID"))
		          static_ObjectID = kv.Value.ReadInt64("StaticObjectID");
			    if (static_ObjectID != 0)
			    {
			      HexEffectType obj = null;
				  foreach (var fa_HexEffectType in HexEffects)
				  {
				    if (fa_HexEffectType.Static_ObjectID == static_ObjectID)
				    {
				      obj = fa_HexEffectType;
				      break;
				    }
				  }
				  if (obj != null)
                    obj.LoadMod(kv.Value);
                  else
			        if (sr.Exists("HexEffects"))
 				    {
				      obj = new HexEffectType();
                      obj.LoadMod(kv.Value);
                      HexEffects.Add(obj);
                      if (kv.Value.Exists("StaticObjectID"))
                      {
                        obj.HexEffectType_ObjectID = kv.Value.ReadInt64("StaticObjectID");
                        ClassCreator.StaticObjects[obj.HexEffectType_ObjectID] = obj;
                        ClassCreator.AllStaticObjects[obj.HexEffectType_ObjectID] = obj;
                      }
					}
				}
			  }
			}

			// EncounterEntity, DestroyedLocation and SpawnProtection follow the Group rules: a
			// ValueID re-points the reference, and otherwise the mod is applied to the existing
			// object.
			if (sr.Exists("EncounterEntity"))
			{
			  item = sr.ReadObject("EncounterEntity");
			  if (item != null)
			  {
			    if (item.Exists("ValueID"))
			    {
			      __static_ObjectID = item.ReadInt64("ValueID");
                  if (__static_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(__static_ObjectID))
 			        EncounterEntity = (EncounterEntityType)ClassCreator.AllStaticObjects[__static_ObjectID];
			    }
			    else
			      if (EncounterEntity != null) EncounterEntity.LoadMod(item);
			  }
			}

			if (sr.Exists("HasDiscovery")) HasDiscovery = sr.ReadBoolean("HasDiscovery");

			if (sr.Exists("DestroyedLocation"))
			{
			  item = sr.ReadObject("DestroyedLocation");
			  if (item != null)
			  {
			    if (item.Exists("ValueID"))
			    {
			      __static_ObjectID = item.ReadInt64("ValueID");
                  if (__static_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(__static_ObjectID))
 			        DestroyedLocation = (clLocationType)ClassCreator.AllStaticObjects[__static_ObjectID];
			    }
			    else
			      if (DestroyedLocation != null) DestroyedLocation.LoadMod(item);
			  }
			}

			if (sr.Exists("EngageMessage")) EngageMessage_TagID = sr.ReadInt64("EngageMessage");

			if (sr.Exists("NeedProtection")) NeedProtection = sr.ReadBoolean("NeedProtection");

			if (sr.Exists("SpawnProtection"))
			{
			  item = sr.ReadObject("SpawnProtection");
			  if (item != null)
			  {
			    if (item.Exists("ValueID"))
			    {
			      __static_ObjectID = item.ReadInt64("ValueID");
                  if (__static_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(__static_ObjectID))
 			        SpawnProtection = (SpawnRuleList)ClassCreator.AllStaticObjects[__static_ObjectID];
			    }
			    else
			      if (SpawnProtection != null) SpawnProtection.LoadMod(item);
			  }
			}

			if (sr.Exists("ID")) ID = sr.ReadInt64("ID");

			if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");

			if (sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");

            item = sr.ReadObject("Abilities");
            if (item != null)
            {
		      foreach (var kv in item.Fields)
		      {
		        long static_ObjectID = 0;
		        if (kv.Value.Exists("StaticObjectID"))
		          static_ObjectID = kv.Value.ReadInt64("StaticObjectID");
			    if (static_ObjectID != 0)
			    {
			      Ability obj = null;
				  foreach (var fa_Ability in Abilities)
				  {
				    if (fa_Ability.Static_ObjectID == static_ObjectID)
				    {
				      obj = fa_Ability;
				      break;
				    }
				  }
				  if (obj != null)
                    obj.LoadMod(kv.Value);
                  else
			        if (sr.Exists("Abilities"))
 				    {
				      obj = new Ability();
                      obj.LoadMod(kv.Value);
                      Abilities.Add(obj);
                      if (kv.Value.Exists("StaticObjectID"))
                      {
                        obj.Ability_ObjectID = kv.Value.ReadInt64("StaticObjectID");
                        ClassCreator.StaticObjects[obj.Ability_ObjectID] = obj;
                        ClassCreator.AllStaticObjects[obj.Ability_ObjectID] = obj;
                      }
					}
				}
			  }
			}
 		    //End   class: InterestPointType

		}
		
		/// <summary>
		/// Same parsing, guard and cleanup as LoadMod(string), but it applies InitMod instead.
		/// </summary>
		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
				  ReadItem item = sr.RootObject.ReadObject("InterestPointType");
				  try
				  {
                    if (item != null && item.Fields != null && item.Fields.Count > 0)
			           InitMod(item);
			      }
			      catch (Exception err)
			      {
			      	throw err;
			      }
				  finally
                  {
			        sr.RootObject.Free();
                  }
                }
            }
		}
		
		/// <summary>
		/// A narrower pass than LoadMod. Single references are re-pointed only through ValueID, and
		/// existing list elements matched by static ID receive InitMod. Nothing is created,
		/// appended or applied in place to referenced objects. Scalar fields such as ShowOnMap, ID
		/// and the tag IDs are not touched.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null)
			  return;
			
			long __static_ObjectID = 0;
			ReadItem item = null;
 		    //Start   class: InterestPointType
			if (sr.Exists("Group"))
			{
			  item = sr.ReadObject("Group");
			  // Without a ValueID the entry is ignored here, whereas LoadMod would apply it to the
			  // referenced object.
			  if (item != null && item.Exists("ValueID"))
			  {
			    __static_ObjectID = item.ReadInt64("ValueID");
                if (__static_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(__static_ObjectID))
 			      Group = (clLocationGroup)ClassCreator.AllStaticObjects[__static_ObjectID];
			  }
			}

            item = sr.ReadObject("Biomes");
            if (item != null)
            {
		      foreach (var kv in item.Fields)
		      {
		        long static_ObjectID = 0;
		        if (kv.Value.Exists("StaticObjectID"))
		          static_ObjectID = kv.Value.ReadInt64("StaticObjectID");
			    if (static_ObjectID != 0)
			    {
			      clBiomeType obj = null;
				  foreach (var fa_clBiomeType in Biomes)
				  {
				    if (fa_clBiomeType.Static_ObjectID == static_ObjectID)
				    {
				      obj = fa_clBiomeType;
				      break;
				    }
				  }
				  // Unmatched static IDs are ignored; InitMod never grows a list.
				  if (obj != null)
                    obj.InitMod(kv.Value);
				}
			  }
			}

            item = sr.ReadObject("ProhibitedRealms");
            if (item != null)
            {
		      foreach (var kv in item.Fields)
		      {
		        long static_ObjectID = 0;
		        if (kv.Value.Exists("StaticObjectID"))
		          static_ObjectID = kv.Value.ReadInt64("StaticObjectID");
			    if (static_ObjectID != 0)
			    {
			      CreatureRealm obj = null;
				  foreach (var fa_CreatureRealm in ProhibitedRealms)
				  {
				    if (fa_CreatureRealm.Static_ObjectID == static_ObjectID)
				    {
				      obj = fa_CreatureRealm;
				      break;
				    }
				  }
				  if (obj != null)
                    obj.InitMod(kv.Value);
				}
			  }
			}


			if (sr.Exists("AreaType"))
			{
			  item = sr.ReadObject("AreaType");
			  if (item != null && item.Exists("ValueID"))
			  {
			    __static_ObjectID = item.ReadInt64("ValueID");
                if (__static_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(__static_ObjectID))
 			      AreaType = (AreaType)ClassCreator.AllStaticObjects[__static_ObjectID];
			  }
			}

            item = sr.ReadObject("HexEffects");
            if (item != null)
            {
		      foreach (var kv in item.Fields)
		      {
		        long static_ObjectID = 0;
		        if (kv.Value.Exists("StaticObjectID"))
		          static_ObjectID = kv.Value.ReadInt64("StaticObjectID");
			    if (static_ObjectID != 0)
			    {
			      HexEffectType obj = null;
				  foreach (var fa_HexEffectType in HexEffects)
				  {
				    if (fa_HexEffectType.Static_ObjectID == static_ObjectID)
				    {
				      obj = fa_HexEffectType;
				      break;
				    }
				  }
				  if (obj != null)
                    obj.InitMod(kv.Value);
				}
			  }
			}

			if (sr.Exists("EncounterEntity"))
			{
			  item = sr.ReadObject("EncounterEntity");
			  if (item != null && item.Exists("ValueID"))
			  {
			    __static_ObjectID = item.ReadInt64("ValueID");
                if (__static_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(__static_ObjectID))
 			      EncounterEntity = (EncounterEntityType)ClassCreator.AllStaticObjects[__static_ObjectID];
			  }
			}


			if (sr.Exists("DestroyedLocation"))
			{
			  item = sr.ReadObject("DestroyedLocation");
			  if (item != null && item.Exists("ValueID"))
			  {
			    __static_ObjectID = item.ReadInt64("ValueID");
                if (__static_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(__static_ObjectID))
 			      DestroyedLocation = (clLocationType)ClassCreator.AllStaticObjects[__static_ObjectID];
			  }
			}


			if (sr.Exists("SpawnProtection"))
			{
			  item = sr.ReadObject("SpawnProtection");
			  if (item != null && item.Exists("ValueID"))
			  {
			    __static_ObjectID = item.ReadInt64("ValueID");
                if (__static_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(__static_ObjectID))
 			      SpawnProtection = (SpawnRuleList)ClassCreator.AllStaticObjects[__static_ObjectID];
			  }
			}



            item = sr.ReadObject("Abilities");
            if (item != null)
            {
		      foreach (var kv in item.Fields)
		      {
		        long static_ObjectID = 0;
		        if (kv.Value.Exists("StaticObjectID"))
		          static_ObjectID = kv.Value.ReadInt64("StaticObjectID");
			    if (static_ObjectID != 0)
			    {
			      Ability obj = null;
				  foreach (var fa_Ability in Abilities)
				  {
				    if (fa_Ability.Static_ObjectID == static_ObjectID)
				    {
				      obj = fa_Ability;
				      break;
				    }
				  }
				  if (obj != null)
                    obj.InitMod(kv.Value);
				}
			  }
			}
 		    //End   class: InterestPointType

		}
		
		/// <summary>
		/// Text entry point. An empty tag name falls back to the class name, and the whole object
		/// is written into a new GStringWriter whose text is returned.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if (tag_name == "")
			  tag_name = "InterestPointType";
			
		    using (GStringWriter sw = new GStringWriter())
		    {
		      Serialize(sw, tag_name);
		      return sw.ToString();
            }
		}
		
		/// <summary>
		/// Writes a named object that holds a ClassID field, which Deserialize checks before
		/// reading, followed by the fields. A static reference is written as Name.ObjectID. Any
		/// other reference is written as Name.Hash with its GetHashCode, plus a nested object under
		/// Name the first time sw.ObjSet sees that hash. Null references write nothing.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
			  tag_name = "InterestPointType";

			if (sw == null)
		      sw = new GStringWriter();

			sw.WriteObject(tag_name);

			sw.WriteField("ClassID", 3327540838006939106);

			if (Group != null)
			  if (Group.clLocationGroup_ObjectID != 0)
			    sw.WriteField("Group.ObjectID", Group.clLocationGroup_ObjectID);
			  else
			  {
				sw.WriteField("Group.Hash", Group.GetHashCode());
			    // The nested object is written first and its hash recorded afterwards; later
			    // fields with the same hash get only the Hash field.
			    if (!sw.ObjSet.Contains(Group.GetHashCode()))
			    {
			      Group.Serialize(sw, "Group");
				  sw.ObjSet.Add(Group.GetHashCode());
			    }
			  }

			// A list is written as a sub-object with a Count field and indexed fields such as
			// Biomes[0].ObjectID or Biomes[1].Hash. Null elements write nothing, and Deserialize
			// leaves those slots null because it pre-fills the list up to Count.
			if (Biomes != null)
			{
		        sw.WriteObject("Biomes");
		        sw.WriteField("Count", Biomes.Count);
		        for (int i = 0; i < Biomes.Count; i++)
			    {
			      if (Biomes[i] != null)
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
		        sw.WriteEndObject("Biomes");
            }

			if (ProhibitedRealms != null)
			{
		        sw.WriteObject("ProhibitedRealms");
		        sw.WriteField("Count", ProhibitedRealms.Count);
		        for (int i = 0; i < ProhibitedRealms.Count; i++)
			    {
			      if (ProhibitedRealms[i] != null)
			        if (ProhibitedRealms[i].CreatureRealm_ObjectID != 0)
                      sw.WriteField("ProhibitedRealms[" + i + "].ObjectID", ProhibitedRealms[i].CreatureRealm_ObjectID);
			        else
			        {
				      sw.WriteField("ProhibitedRealms[" + i + "].Hash", ProhibitedRealms[i].GetHashCode());
			          if (!sw.ObjSet.Contains(ProhibitedRealms[i].GetHashCode()))
			          {
				       ProhibitedRealms[i].Serialize(sw, "ProhibitedRealms[" + i + "]");
					   sw.ObjSet.Add(ProhibitedRealms[i].GetHashCode());
                      }
                    }
		        }
		        sw.WriteEndObject("ProhibitedRealms");
            }

            // Scalars are always written here, false and zero included, unlike the line-item Save.
            sw.WriteField("ShowOnMap", ShowOnMap, false);

			if (AreaType != null)
			  if (AreaType.AreaType_ObjectID != 0)
			    sw.WriteField("AreaType.ObjectID", AreaType.AreaType_ObjectID);
			  else
			  {
				sw.WriteField("AreaType.Hash", AreaType.GetHashCode());
			    if (!sw.ObjSet.Contains(AreaType.GetHashCode()))
			    {
			      AreaType.Serialize(sw, "AreaType");
				  sw.ObjSet.Add(AreaType.GetHashCode());
			    }
			  }


			if (HexEffects != null)
			{
		        sw.WriteObject("HexEffects");
		        sw.WriteField("Count", HexEffects.Count);
		        for (int i = 0; i < HexEffects.Count; i++)
			    {
			      if (HexEffects[i] != null)
			        if (HexEffects[i].HexEffectType_ObjectID != 0)
                      sw.WriteField("HexEffects[" + i + "].ObjectID", HexEffects[i].HexEffectType_ObjectID);
			        else
			        {
				      sw.WriteField("HexEffects[" + i + "].Hash", HexEffects[i].GetHashCode());
			          if (!sw.ObjSet.Contains(HexEffects[i].GetHashCode()))
			          {
				       HexEffects[i].Serialize(sw, "HexEffects[" + i + "]");
					   sw.ObjSet.Add(HexEffects[i].GetHashCode());
                      }
                    }
		        }
		        sw.WriteEndObject("HexEffects");
            }

			if (EncounterEntity != null)
			  if (EncounterEntity.EncounterEntityType_ObjectID != 0)
			    sw.WriteField("EncounterEntity.ObjectID", EncounterEntity.EncounterEntityType_ObjectID);
			  else
			  {
				sw.WriteField("EncounterEntity.Hash", EncounterEntity.GetHashCode());
			    if (!sw.ObjSet.Contains(EncounterEntity.GetHashCode()))
			    {
			      EncounterEntity.Serialize(sw, "EncounterEntity");
				  sw.ObjSet.Add(EncounterEntity.GetHashCode());
			    }
			  }

            sw.WriteField("HasDiscovery", HasDiscovery, false);

			if (DestroyedLocation != null)
			  if (DestroyedLocation.clLocationType_ObjectID != 0)
			    sw.WriteField("DestroyedLocation.ObjectID", DestroyedLocation.clLocationType_ObjectID);
			  else
			  {
				sw.WriteField("DestroyedLocation.Hash", DestroyedLocation.GetHashCode());
			    if (!sw.ObjSet.Contains(DestroyedLocation.GetHashCode()))
			    {
			      DestroyedLocation.Serialize(sw, "DestroyedLocation");
				  sw.ObjSet.Add(DestroyedLocation.GetHashCode());
			    }
			  }

            sw.WriteField("EngageMessage", EngageMessage_TagID);
            sw.WriteField("NeedProtection", NeedProtection, false);

			if (SpawnProtection != null)
			  if (SpawnProtection.SpawnRuleList_ObjectID != 0)
			    sw.WriteField("SpawnProtection.ObjectID", SpawnProtection.SpawnRuleList_ObjectID);
			  else
			  {
				sw.WriteField("SpawnProtection.Hash", SpawnProtection.GetHashCode());
			    if (!sw.ObjSet.Contains(SpawnProtection.GetHashCode()))
			    {
			      SpawnProtection.Serialize(sw, "SpawnProtection");
				  sw.ObjSet.Add(SpawnProtection.GetHashCode());
			    }
			  }

            sw.WriteField("ID", ID);
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("Description", Description_TagID);

			if (Abilities != null)
			{
		        sw.WriteObject("Abilities");
		        sw.WriteField("Count", Abilities.Count);
		        for (int i = 0; i < Abilities.Count; i++)
			    {
			      if (Abilities[i] != null)
			        if (Abilities[i].Ability_ObjectID != 0)
                      sw.WriteField("Abilities[" + i + "].ObjectID", Abilities[i].Ability_ObjectID);
			        else
			        {
				      sw.WriteField("Abilities[" + i + "].Hash", Abilities[i].GetHashCode());
			          if (!sw.ObjSet.Contains(Abilities[i].GetHashCode()))
			          {
				       Abilities[i].Serialize(sw, "Abilities[" + i + "]");
					   sw.ObjSet.Add(Abilities[i].GetHashCode());
                      }
                    }
		        }
		        sw.WriteEndObject("Abilities");
            }
 		    //End   class: InterestPointType

 		    sw.WriteEndObject(tag_name);
		}
		
		
		/// <summary>
		/// Parses text, finds the object under tag_name (defaulting to the class name), and returns
		/// a new InterestPointType when that object has fields. The new object is filled only when
		/// its ClassID equals this class's constant; with any other ClassID the caller gets an
		/// unfilled object. A missing root, a missing tag or no fields give null. The parsed tree
		/// is freed in every case.
		/// </summary>
		public static new InterestPointType? Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
			  tag_name = "InterestPointType";

			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
				  ReadItem item = sr.RootObject.ReadObject(tag_name);
				  try
				  {
                    if (item != null && item.Fields != null && item.Fields.Count > 0)
			        {
			          InterestPointType obj = new InterestPointType();
				      if (item.ReadInt64("ClassID") == 3327540838006939106L)
			            obj.Deserialize(item, isStatic);
			          return obj;
			        }
			      }
			      catch (Exception err)
			      {
			      	throw err;
			      }
				  finally
                  {
			        sr.RootObject.Free();
                  }
                }
            }
            return null;
		}
		
		/// <summary>
		/// Replaces rather than merges all reference state: references become null and lists become
		/// new and empty before reading, so any field absent from sr ends up null or empty.
		/// isStatic is passed down to every nested Deserialize, so the whole graph registers static
		/// IDs when it is set.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Group          = null;
			Biomes         = new();
			ProhibitedRealms          = new();
			AreaType          = null;
			HexEffects         = new();
			EncounterEntity          = null;
			DestroyedLocation          = null;
			SpawnProtection          = null;
			Abilities         = new();
			if (sr != null)
			{
 			  //Start class: InterestPointType
			  int __hash = 0;
			  long __static_ObjectID = 0;
			  int count;
			  ReadItem item = null;
			  // With isStatic set, the stored StaticObjectID becomes this object's static ID, and
			  // the object is registered in AllStaticObjects unless that ID is already taken; an
			  // existing entry is not replaced.
			  if (sr.Exists("StaticObjectID") & isStatic)
			  {
			    InterestPointType_ObjectID             = sr.ReadInt64("StaticObjectID");
                if (InterestPointType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(InterestPointType_ObjectID))
 			      ClassCreator.AllStaticObjects[InterestPointType_ObjectID] = this;
			  }
			  // Reference resolution order: first an ObjectID found in StaticObjects; otherwise a
			  // nonzero Hash already in the reader's shared Objects cache; otherwise a new object
			  // deserialized from the nested Group object and cached under its hash. An ObjectID
			  // that is zero or unregistered leaves the field null.
			  if (sr.Exists("Group.ObjectID"))
			  {
			    __static_ObjectID = sr.ReadInt64("Group.ObjectID");
                if (__static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(__static_ObjectID))
                  Group = (clLocationGroup)ClassCreator.StaticObjects[__static_ObjectID];
			  }
			  else
			    if (sr.Exists("Group") || sr.Exists("Group.Hash"))
			    {
			      __hash = sr.ReadInt32("Group.Hash");
			      if (__hash != 0 && sr.StringReader.Exists(__hash))
 			        Group = (clLocationGroup)sr.StringReader.Objects[__hash];
 			      else
			      {
			        Group          = new clLocationGroup();
			        ReadItem item_Group = sr.ReadObject("Group");
			        Group.Deserialize(item_Group, isStatic);
			        // The cache entry is added after the nested object is filled, so only later
			        // fields that repeat the hash receive this instance. A zero hash neither reads
			        // nor fills the cache.
			        if (__hash != 0)
 			          sr.StringReader.Objects[__hash] = Group;
                  }
               }
			  item = sr.ReadObject("Biomes");
			  if (item != null)
			  {
			   // Count sizes a null-filled list. Each index is then read from its ObjectID field,
			   // or from its Hash field and nested object, and indexes with neither stay null.
			   count = item.ReadInt32("Count");
			   Biomes=new List<clBiomeType>(new clBiomeType[count]);
			   for (int i = 0; i < count; i++)
			   {
				 if (item.Exists("Biomes[" + i + "].ObjectID"))
				 {
				   __static_ObjectID = item.ReadInt64("Biomes[" + i + "].ObjectID");
                      if (__static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(__static_ObjectID))
                        Biomes[i] = (clBiomeType)ClassCreator.StaticObjects[__static_ObjectID];
                 }
				 else if (item.Exists("Biomes[" + i + "]") || item.Exists("Biomes[" + i + "].Hash"))
			     {
			      __hash = item.ReadInt32("Biomes[" + i + "].Hash");
			      if (__hash != 0 && item.StringReader.Exists(__hash))
                    Biomes[i] = (clBiomeType)item.StringReader.Objects[__hash];
                  else
			      {
			       Biomes[i] = new clBiomeType();
			       ReadItem item_Biomes = item.ReadObject("Biomes[" + i + "]");
                   Biomes[i].Deserialize(item_Biomes, isStatic);
			       if (__hash != 0)
                     item.StringReader.Objects[__hash] = Biomes[i];
                  }
                 }
			  }
			  }
			  item = sr.ReadObject("ProhibitedRealms");
			  if (item != null)
			  {
			   count = item.ReadInt32("Count");
			   ProhibitedRealms=new List<CreatureRealm>(new CreatureRealm[count]);
			   for (int i = 0; i < count; i++)
			   {
				 if (item.Exists("ProhibitedRealms[" + i + "].ObjectID"))
				 {
				   __static_ObjectID = item.ReadInt64("ProhibitedRealms[" + i + "].ObjectID");
                      if (__static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(__static_ObjectID))
                        ProhibitedRealms[i] = (CreatureRealm)ClassCreator.StaticObjects[__static_ObjectID];
                 }
				 else if (item.Exists("ProhibitedRealms[" + i + "]") || item.Exists("ProhibitedRealms[" + i + "].Hash"))
			     {
			      __hash = item.ReadInt32("ProhibitedRealms[" + i + "].Hash");
			      if (__hash != 0 && item.StringReader.Exists(__hash))
                    ProhibitedRealms[i] = (CreatureRealm)item.StringReader.Objects[__hash];
                  else
			      {
			       ProhibitedRealms[i] = new CreatureRealm();
			       ReadItem item_ProhibitedRealms = item.ReadObject("ProhibitedRealms[" + i + "]");
                   ProhibitedRealms[i].Deserialize(item_ProhibitedRealms, isStatic);
			       if (__hash != 0)
                     item.StringReader.Objects[__hash] = ProhibitedRealms[i];
                  }
                 }
			  }
			  }
			  // Scalars are read unconditionally from their keys, in the same order that Serialize
			  // writes them.
			  ShowOnMap = sr.ReadBoolean("ShowOnMap");
			  if (sr.Exists("AreaType.ObjectID"))
			  {
			    __static_ObjectID = sr.ReadInt64("AreaType.ObjectID");
                if (__static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(__static_ObjectID))
                  AreaType = (AreaType)ClassCreator.StaticObjects[__static_ObjectID];
			  }
			  else
			    if (sr.Exists("AreaType") || sr.Exists("AreaType.Hash"))
			    {
			      __hash = sr.ReadInt32("AreaType.Hash");
			      if (__hash != 0 && sr.StringReader.Exists(__hash))
 			        AreaType = (AreaType)sr.StringReader.Objects[__hash];
 			      else
			      {
			        AreaType          = new AreaType();
			        ReadItem item_AreaType = sr.ReadObject("AreaType");
			        AreaType.Deserialize(item_AreaType, isStatic);
			        if (__hash != 0)
 			          sr.StringReader.Objects[__hash] = AreaType;
                  }
               }
			  item = sr.ReadObject("HexEffects");
			  if (item != null)
			  {
			   count = item.ReadInt32("Count");
			   HexEffects=new List<HexEffectType>(new HexEffectType[count]);
			   for (int i = 0; i < count; i++)
			   {
				 if (item.Exists("HexEffects[" + i + "].ObjectID"))
				 {
				   __static_ObjectID = item.ReadInt64("HexEffects[" + i + "].ObjectID");
                      if (__static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(__static_ObjectID))
                        HexEffects[i] = (HexEffectType)ClassCreator.StaticObjects[__static_ObjectID];
                 }
				 else if (item.Exists("HexEffects[" + i + "]") || item.Exists("HexEffects[" + i + "].Hash"))
			     {
			      __hash = item.ReadInt32("HexEffects[" + i + "].Hash");
			      if (__hash != 0 && item.StringReader.Exists(__hash))
                    HexEffects[i] = (HexEffectType)item.StringReader.Objects[__hash];
                  else
			      {
			       HexEffects[i] = new HexEffectType();
			       ReadItem item_HexEffects = item.ReadObject("HexEffects[" + i + "]");
                   HexEffects[i].Deserialize(item_HexEffects, isStatic);
			       if (__hash != 0)
                     item.StringReader.Objects[__hash] = HexEffects[i];
                  }
                 }
			  }
			  }
			  if (sr.Exists("EncounterEntity.ObjectID"))
			  {
			    __static_ObjectID = sr.ReadInt64("EncounterEntity.ObjectID");
                if (__static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(__static_ObjectID))
                  EncounterEntity = (EncounterEntityType)ClassCreator.StaticObjects[__static_ObjectID];
			  }
			  else
			    if (sr.Exists("EncounterEntity") || sr.Exists("EncounterEntity.Hash"))
			    {
			      __hash = sr.ReadInt32("EncounterEntity.Hash");
			      if (__hash != 0 && sr.StringReader.Exists(__hash))
 			        EncounterEntity = (EncounterEntityType)sr.StringReader.Objects[__hash];
 			      else
			      {
			        EncounterEntity          = new EncounterEntityType();
			        ReadItem item_EncounterEntity = sr.ReadObject("EncounterEntity");
			        EncounterEntity.Deserialize(item_EncounterEntity, isStatic);
			        if (__hash != 0)
 			          sr.StringReader.Objects[__hash] = EncounterEntity;
                  }
               }
			  HasDiscovery = sr.ReadBoolean("HasDiscovery");
			  if (sr.Exists("DestroyedLocation.ObjectID"))
			  {
			    __static_ObjectID = sr.ReadInt64("DestroyedLocation.ObjectID");
                if (__static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(__static_ObjectID))
                  DestroyedLocation = (clLocationType)ClassCreator.StaticObjects[__static_ObjectID];
			  }
			  else
			    if (sr.Exists("DestroyedLocation") || sr.Exists("DestroyedLocation.Hash"))
			    {
			      __hash = sr.ReadInt32("DestroyedLocation.Hash");
			      if (__hash != 0 && sr.StringReader.Exists(__hash))
 			        DestroyedLocation = (clLocationType)sr.StringReader.Objects[__hash];
 			      else
			      {
			        // A new nested destroyed location is always built as a plain clLocationType,
			        // whatever class serialized it.
			        DestroyedLocation          = new clLocationType();
			        ReadItem item_DestroyedLocation = sr.ReadObject("DestroyedLocation");
			        DestroyedLocation.Deserialize(item_DestroyedLocation, isStatic);
			        if (__hash != 0)
 			          sr.StringReader.Objects[__hash] = DestroyedLocation;
                  }
               }
			  EngageMessage_TagID = sr.ReadInt64("EngageMessage");
			  NeedProtection = sr.ReadBoolean("NeedProtection");
			  if (sr.Exists("SpawnProtection.ObjectID"))
			  {
			    __static_ObjectID = sr.ReadInt64("SpawnProtection.ObjectID");
                if (__static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(__static_ObjectID))
                  SpawnProtection = (SpawnRuleList)ClassCreator.StaticObjects[__static_ObjectID];
			  }
			  else
			    if (sr.Exists("SpawnProtection") || sr.Exists("SpawnProtection.Hash"))
			    {
			      __hash = sr.ReadInt32("SpawnProtection.Hash");
			      if (__hash != 0 && sr.StringReader.Exists(__hash))
 			        SpawnProtection = (SpawnRuleList)sr.StringReader.Objects[__hash];
 			      else
			      {
			        SpawnProtection          = new SpawnRuleList();
			        ReadItem item_SpawnProtection = sr.ReadObject("SpawnProtection");
			        SpawnProtection.Deserialize(item_SpawnProtection, isStatic);
			        if (__hash != 0)
 			          sr.StringReader.Objects[__hash] = SpawnProtection;
                  }
               }
			  // ID is kept from the text rather than regenerated.
			  ID = sr.ReadInt64("ID");
			  Name_TagID = sr.ReadInt64("Name");
			  Description_TagID = sr.ReadInt64("Description");
			  item = sr.ReadObject("Abilities");
			  if (item != null)
			  {
			   count = item.ReadInt32("Count");
			   Abilities=new List<Ability>(new Ability[count]);
			   for (int i = 0; i < count; i++)
			   {
				 if (item.Exists("Abilities[" + i + "].ObjectID"))
				 {
				   __static_ObjectID = item.ReadInt64("Abilities[" + i + "].ObjectID");
                      if (__static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(__static_ObjectID))
                        Abilities[i] = (Ability)ClassCreator.StaticObjects[__static_ObjectID];
                 }
				 else if (item.Exists("Abilities[" + i + "]") || item.Exists("Abilities[" + i + "].Hash"))
			     {
			      __hash = item.ReadInt32("Abilities[" + i + "].Hash");
			      if (__hash != 0 && item.StringReader.Exists(__hash))
                    Abilities[i] = (Ability)item.StringReader.Objects[__hash];
                  else
			      {
			       Abilities[i] = new Ability();
			       ReadItem item_Abilities = item.ReadObject("Abilities[" + i + "]");
                   Abilities[i].Deserialize(item_Abilities, isStatic);
			       if (__hash != 0)
                     item.StringReader.Objects[__hash] = Abilities[i];
                  }
                 }
			  }
			  }
 			  //End class: InterestPointType

			}
		}		
	}
}
