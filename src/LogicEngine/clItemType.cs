/*
 * Describes one kind of item: its rarity, groups, spawn rules, face data, abilities, recipes,
 * consumption behaviour, realm, speech lines and encounter modifiers. Two copy routes exist.
 * CopyFrom makes the receiver share obj's ID and list objects, while the copy constructor gets a
 * fresh ID and new lists, in which some entries are shared and others are copied. The static
 * constructor fills a table of per-field readers that load an item from a binary stream and
 * rebuild shared references through the reader's object cache and the static-object registry. The
 * remaining methods turn the ability lists into command lists and test group membership.
 */
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
    //ALWAYS call super function if overridden!
    public partial class clItemType : Asset, IPackable, IClonable   //skel.cs|c|ts|lua:item_type
    {
        /// <summary>
        /// Static hook raised once by every construction, because the copy constructor chains to
        /// the parameterless one through this().
        /// </summary>
        public static System.Action<clItemType> OnObjectCreated;

        public int Pack_Num;  //0=not in packs, 1+=pack number offset
        /// <summary>
        /// Plain data. Neither the copy constructor, CopyFrom nor any of the readers below sets it.
        /// </summary>
        public long Pack_ID;
        /// <summary>
        /// Backing value for Static_ObjectID, which the copy constructor and readers look up in
        /// ClassCreator.StaticObjects.
        /// </summary>
        public long clItemType_ObjectID;

        /// <summary>
        /// Maps a field key to the delegate that reads that field's value into an item. Each
        /// delegate is stored under two keys: one built from the field and type names, and one
        /// built from two numeric values.
        /// </summary>
        private static Dictionary<string, DReadclItemTypeField> ReadField;

        /// <summary>
        /// A new item starts as Common. The Rarity reader can replace this with null.
        /// </summary>
        public clRarity Rarity = Dictionary.Rarity_Obj.Common;		//serializationVersion#=3
        /// <summary>
        /// Every list field starts empty rather than null, so a new item can be passed straight to
        /// Consume, Use or the Is checks. Readers and copies may still set these lists to null.
        /// </summary>
        public List<clItemGroup> Groups = new List<clItemGroup>();		//serializationVersion#=2
        public List<clBiomeType> Biomes = new List<clBiomeType>();  	//serializationVersion#=10
        public List<Season> SpawnSeasons = new List<Season>();
        /// <summary>
        /// Copied unchanged by both copy routes. No range check is made here against
        /// MaxSpawnQuantity.
        /// </summary>
        public int SpawnQuantity;							//serializationVersion#=2
        public int MaxSpawnQuantity;		                //serializationVersion#=9
        public List<clFacePart> FaceParts = new List<clFacePart>();	//serializationVersion#=6
        public List<FaceChange> FaceChanges = new List<FaceChange>();	//serializationVersion#=6 
        public string Image;								//serializationVersion#=4
        public List<Ability> UseAbilities = new List<Ability>();   //serializationVersion#=2
        public List<Ability> ConsumeAbilities = new List<Ability>();  //serializationVersion#=1
        public List<Recipe> Recipes = new List<Recipe>(); //serializationVersion#=11
        public int Toxicity;								//serializationVersion#=3
        public int Taste;								//serializationVersion#=5
        /// <summary>
        /// Defaults to true. It stays true unless its reader runs or a copy brings in another
        /// value.
        /// </summary>
        public bool RemovedAfterConsume = true;				//serializationVersion#=7
        public bool UseImmediately = true;				//serializationVersion#=8
		public CreatureRealm Realm;		//serializationVersion#=12
		public List<SpeechLine> ConsumeLines = new List<SpeechLine>();		//serializationVersion#=13
		public List<EncounterModifier> Modifiers = new List<EncounterModifier>(); 	//serializationVersion#=14

		//ALWAYS call super function if overridden!
        public override string ToString()
        {
            // Returns the same value as GetName, so overriding GetName also changes the printed
            // form.
            return GetName();
        }

        //ALWAYS call super function if overridden!
        public string GetName()
        {
            // Reads the Name member of the base type. The "Name" reader sets Name_TagID, not this
            // member.
            return this.Name;
        }


        //ALWAYS call super function if overridden!
        public long GetNameID()
        {
            // Holds the id the "Name" field reader loads from the stream.
            return this.Name_TagID;
        }


        /// <summary>
        /// OnObjectCreated is raised at the end of this constructor, after field initializers have
        /// run. When the copy constructor chains here, subscribers see default values, because
        /// copying happens afterwards.
        /// </summary>
        public clItemType()
        {
            if(OnObjectCreated != null)
            {
                OnObjectCreated(this);
            }
        }

        /// <summary>
        /// Forwards to the base with goInDeep fixed to false, whatever the caller passes.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }

        /// <summary>
        /// Unlike GetFieldList, this passes the caller's goInDeep through unchanged.
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~clItemType() {

        }

        /// <summary>
        /// Shallow copy. The lists and objects are shared with obj, so changing an entry in one
        /// item's list changes the other item's too. Unlike the copy constructor, this keeps obj's
        /// ID. Name_TagID and Description_TagID are copied too. A null obj leaves this item
        /// unchanged.
        /// </summary>
        public void CopyFrom(clItemType obj)
        {
			if(obj==null) {return;}
			
			ID=obj.ID;
			Name_TagID=obj.Name_TagID;
			Description_TagID=obj.Description_TagID;
			Rarity=obj.Rarity;
			Groups=obj.Groups;
			Biomes=obj.Biomes;
			SpawnSeasons=obj.SpawnSeasons;
			SpawnQuantity=obj.SpawnQuantity;
			MaxSpawnQuantity=obj.MaxSpawnQuantity;
			FaceParts=obj.FaceParts;
			FaceChanges=obj.FaceChanges;
			Image=obj.Image;
			UseAbilities=obj.UseAbilities;
			ConsumeAbilities=obj.ConsumeAbilities;
			Recipes=obj.Recipes;
			Toxicity=obj.Toxicity;
			Taste=obj.Taste;
			RemovedAfterConsume=obj.RemovedAfterConsume;
			UseImmediately=obj.UseImmediately;
			Realm=obj.Realm;
			ConsumeLines=obj.ConsumeLines;
			Modifiers=obj.Modifiers;
        }

        /// <summary>
        /// Builds an independent item from obj. The event fires before any field is copied. A null
        /// obj leaves a default item with its default ID and lists. Null lists in obj stay null.
        /// Null entries stay null at the same index, so list positions match obj's.
        /// </summary>
        public clItemType(clItemType obj) : this()
        {
			if(obj==null) {return;}
			
			// Takes a new unique id instead of obj.ID. This is the main difference from CopyFrom.
			ID=Uin.NewUIN;
			Name_TagID=obj.Name_TagID;
			Description_TagID=obj.Description_TagID;

            // Both branches assign the same reference, so the copy always shares obj's Rarity
            // object, whether or not it is a registered static object.
            if(obj.Rarity != null) {   
    	        if(ClassCreator.StaticObjects.ContainsKey(obj.Rarity.Static_ObjectID))
		        {
			        this.Rarity = obj.Rarity;   //obj field
                } else {
			        this.Rarity = obj.Rarity;   //obj field
                }
            } else {
			    this.Rarity = null;
            }
            // A new list holds the same clItemGroup objects. Both branches add the original entry,
            // so adding or removing groups on the copy leaves obj's list alone, but the group
            // objects are shared.
            if(obj.Groups != null)    
            {     
                this.Groups = new List<clItemGroup>();
                for (int c=0; c<obj.Groups.Count; c++) { 
                    if(obj.Groups[c] != null) {       
    	                if(ClassCreator.StaticObjects.ContainsKey(obj.Groups[c].Static_ObjectID))
		                {
				            this.Groups.Add(obj.Groups[c]);   //obj field
                        } else {
				            this.Groups.Add(obj.Groups[c]);   //obj field
                        }
                    } else {
			            this.Groups.Add(null);
                    }
                }
            } else {
			    this.Groups = null;
            }
            // Same as Groups: a new list with the same clBiomeType objects.
            if(obj.Biomes != null)    
            {     
                this.Biomes = new List<clBiomeType>();
                for (int c=0; c<obj.Biomes.Count; c++) { 
                    if(obj.Biomes[c] != null) {       
    	                if(ClassCreator.StaticObjects.ContainsKey(obj.Biomes[c].Static_ObjectID))
		                {
				            this.Biomes.Add(obj.Biomes[c]);   //obj field
                        } else {
				            this.Biomes.Add(obj.Biomes[c]);   //obj field
                        }
                    } else {
			            this.Biomes.Add(null);
                    }
                }
            } else {
			    this.Biomes = null;
            }
            // Same as Groups: a new list with the same Season objects.
            if(obj.SpawnSeasons != null)    
            {     
                this.SpawnSeasons = new List<Season>();
                for (int c=0; c<obj.SpawnSeasons.Count; c++) { 
                    if(obj.SpawnSeasons[c] != null) {       
    	                if(ClassCreator.StaticObjects.ContainsKey(obj.SpawnSeasons[c].Static_ObjectID))
		                {
				            this.SpawnSeasons.Add(obj.SpawnSeasons[c]);   //obj field
                        } else {
				            this.SpawnSeasons.Add(obj.SpawnSeasons[c]);   //obj field
                        }
                    } else {
			            this.SpawnSeasons.Add(null);
                    }
                }
            } else {
			    this.SpawnSeasons = null;
            }
			// Value fields are plain copies.
			SpawnQuantity=obj.SpawnQuantity;
			MaxSpawnQuantity=obj.MaxSpawnQuantity;
            // FaceParts and FaceChanges follow the Groups pattern: a new list whose entries are
            // shared with obj.
            if(obj.FaceParts != null)    
            {     
                this.FaceParts = new List<clFacePart>();
                for (int c=0; c<obj.FaceParts.Count; c++) { 
                    if(obj.FaceParts[c] != null) {       
    	                if(ClassCreator.StaticObjects.ContainsKey(obj.FaceParts[c].Static_ObjectID))
		                {
				            this.FaceParts.Add(obj.FaceParts[c]);   //obj field
                        } else {
				            this.FaceParts.Add(obj.FaceParts[c]);   //obj field
                        }
                    } else {
			            this.FaceParts.Add(null);
                    }
                }
            } else {
			    this.FaceParts = null;
            }
            if(obj.FaceChanges != null)    
            {     
                this.FaceChanges = new List<FaceChange>();
                for (int c=0; c<obj.FaceChanges.Count; c++) { 
                    if(obj.FaceChanges[c] != null) {       
    	                if(ClassCreator.StaticObjects.ContainsKey(obj.FaceChanges[c].Static_ObjectID))
		                {
				            this.FaceChanges.Add(obj.FaceChanges[c]);   //obj field
                        } else {
				            this.FaceChanges.Add(obj.FaceChanges[c]);   //obj field
                        }
                    } else {
			            this.FaceChanges.Add(null);
                    }
                }
            } else {
			    this.FaceChanges = null;
            }
            // Here the two branches differ. An ability found in ClassCreator.StaticObjects is
            // shared, while any other ability is cloned with new Ability(...), so editing a
            // non-static ability on the copy leaves obj's ability as it was.
            if(obj.UseAbilities != null)    
            {     
                this.UseAbilities = new List<Ability>();
                for (int c=0; c<obj.UseAbilities.Count; c++) { 
                    if(obj.UseAbilities[c] != null) {       
    	                if(ClassCreator.StaticObjects.ContainsKey(obj.UseAbilities[c].Static_ObjectID))
		                {
				            this.UseAbilities.Add(obj.UseAbilities[c]);   //obj field
                        } else {
				            this.UseAbilities.Add(new Ability(obj.UseAbilities[c]));   //obj field
                        }
                    } else {
			            this.UseAbilities.Add(null);
                    }
                }
            } else {
			    this.UseAbilities = null;
            }
            // Same rule as UseAbilities: registered static abilities are shared and the others are
            // cloned.
            if(obj.ConsumeAbilities != null)    
            {     
                this.ConsumeAbilities = new List<Ability>();
                for (int c=0; c<obj.ConsumeAbilities.Count; c++) { 
                    if(obj.ConsumeAbilities[c] != null) {       
    	                if(ClassCreator.StaticObjects.ContainsKey(obj.ConsumeAbilities[c].Static_ObjectID))
		                {
				            this.ConsumeAbilities.Add(obj.ConsumeAbilities[c]);   //obj field
                        } else {
				            this.ConsumeAbilities.Add(new Ability(obj.ConsumeAbilities[c]));   //obj field
                        }
                    } else {
			            this.ConsumeAbilities.Add(null);
                    }
                }
            } else {
			    this.ConsumeAbilities = null;
            }
            // Registered static recipes are shared, and the others are cloned through Recipe's
            // copy constructor.
            if(obj.Recipes != null)    
            {     
                this.Recipes = new List<Recipe>();
                for (int c=0; c<obj.Recipes.Count; c++) { 
                    if(obj.Recipes[c] != null) {       
    	                if(ClassCreator.StaticObjects.ContainsKey(obj.Recipes[c].Static_ObjectID))
		                {
				            this.Recipes.Add(obj.Recipes[c]);   //obj field
                        } else {
				            this.Recipes.Add(new Recipe(obj.Recipes[c]));   //obj field
                        }
                    } else {
			            this.Recipes.Add(null);
                    }
                }
            } else {
			    this.Recipes = null;
            }
			Toxicity=obj.Toxicity;
			Taste=obj.Taste;
			RemovedAfterConsume=obj.RemovedAfterConsume;
			UseImmediately=obj.UseImmediately;
            // Like Rarity, the copy always takes obj's Realm reference.
            if(obj.Realm != null) {   
    	        if(ClassCreator.StaticObjects.ContainsKey(obj.Realm.Static_ObjectID))
		        {
			        this.Realm = obj.Realm;   //obj field
                } else {
			        this.Realm = obj.Realm;   //obj field
                }
            } else {
			    this.Realm = null;
            }
            // Registered static speech lines are shared, and the others are cloned.
            if(obj.ConsumeLines != null)    
            {     
                this.ConsumeLines = new List<SpeechLine>();
                for (int c=0; c<obj.ConsumeLines.Count; c++) { 
                    if(obj.ConsumeLines[c] != null) {       
    	                if(ClassCreator.StaticObjects.ContainsKey(obj.ConsumeLines[c].Static_ObjectID))
		                {
				            this.ConsumeLines.Add(obj.ConsumeLines[c]);   //obj field
                        } else {
				            this.ConsumeLines.Add(new SpeechLine(obj.ConsumeLines[c]));   //obj field
                        }
                    } else {
			            this.ConsumeLines.Add(null);
                    }
                }
            } else {
			    this.ConsumeLines = null;
            }
            // Registered static encounter modifiers are shared, and the others are cloned through
            // EncounterModifier's copy constructor.
            if(obj.Modifiers != null)    
            {     
                this.Modifiers = new List<EncounterModifier>();
                for (int c=0; c<obj.Modifiers.Count; c++) { 
                    if(obj.Modifiers[c] != null) {       
    	                if(ClassCreator.StaticObjects.ContainsKey(obj.Modifiers[c].Static_ObjectID))
		                {
				            this.Modifiers.Add(obj.Modifiers[c]);   //obj field
                        } else {
				            this.Modifiers.Add(new EncounterModifier(obj.Modifiers[c]));   //obj field
                        }
                    } else {
			            this.Modifiers.Add(null);
                    }
                }
            } else {
			    this.Modifiers = null;
            }

        }
        public override string EditorObjectName { get; set; }
        /// <summary>
        /// Gives the item's static id from clItemType_ObjectID. Other objects use this value to
        /// look the item up in ClassCreator.StaticObjects.
        /// </summary>
        public override long Static_ObjectID { get { return clItemType_ObjectID; } }//static field

        /// <summary>
        /// Runs once, before first use of the type, so ReadField is ready before any reader is
        /// looked up. Each entry takes the binary reader br and the target item and reads exactly
        /// that field's bytes.
        /// </summary>
        static clItemType()
        {
            ReadField = new Dictionary<string, DReadclItemTypeField>();

            // Both keys point to the same delegate, so data keyed either way is read with
            // identical logic. Reads an Int64 straight into ID.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8L)] = (br, obj) =>
            {
                obj.ID = br.ReadInt64();
            };
            // The field keyed as "Name" is stored into Name_TagID as an Int64.
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8L)] = (br, obj) =>
            {
                obj.Name_TagID = br.ReadInt64();
            };
            // The "Description" field is likewise stored as an Int64 into Description_TagID.
            ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8L)] = (br, obj) =>
            {
                obj.Description_TagID = br.ReadInt64();
            };
            // Reference protocol used by every object-valued field. An Int32 marker comes first.
            // -1 means null, -2 means a static id follows, and any other value is a reader-cache
            // index.
            ReadField[Utils.GetHash("Rarity", "clRarity")] = ReadField[Utils.GetHash(3927949533628516919L, 8611596524963923615L)] = (br, obj) =>
            {
                int refIndex = br.ReadInt32();
                if (refIndex == -1) { obj.Rarity = null; return; }
                if (refIndex == -2)
                {
                    // After -2, an Int64 static id follows. A zero id, or one not in
                    // ClassCreator.StaticObjects, gives null instead of an error.
                    long staticId = br.ReadInt64();
                    if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                        obj.Rarity = (clRarity)ClassCreator.StaticObjects[staticId];
                    else
                        obj.Rarity = null;
                    return;
                }
                // If this index was already read earlier in the stream, the cached object is
                // reused. This way several fields that point to one rarity end up sharing a single
                // instance.
                if (br.ContainReadObject(refIndex)) { obj.Rarity = (clRarity)br.GetReadObject(refIndex); return; }
                // On first sight of an index, a type name string follows. ClassCreator.Create
                // builds the object, and the as cast turns a wrong type into null.
                obj.Rarity = ClassCreator.Create(br.ReadString()) as clRarity;
                if (obj.Rarity != null)
                {
                    // The object is registered under refIndex before its body is deserialized. A
                    // nested reference to the same index met during that call then resolves to
                    // this object instead of building another.
                    br.AddToReadObject(refIndex, obj.Rarity);
                    obj.Rarity.DeserializeBinVersionSafe(br);
                }
            };
            // List protocol: an Int32 count comes first, and -1 means a null list. Each entry then
            // follows the single-reference protocol. For example, count 3 with entries -1, then -2
            // with a registered id, then an index already cached gives [null, static group, cached
            // group]. A count of 0, or any negative value other than -1, gives an empty list
            // because the loop does not run.
            ReadField[Utils.GetHash("Groups", "List<clItemGroup>")] = ReadField[Utils.GetHash(6876495394723114435L, 6719989662309351103L)] = (br, obj) =>
            {
                int count = br.ReadInt32();
                if (count == -1) { obj.Groups = null; return; }
                obj.Groups = new List<clItemGroup>();
                for (int c = 0; c < count; c++)
                {
                    int refIndex = br.ReadInt32();
                    if (refIndex == -1)
                    {
                        obj.Groups.Add(null);
                    }
                    else if (refIndex == -2)
                    {
                        long staticId = br.ReadInt64();
                        if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                            obj.Groups.Add((clItemGroup)ClassCreator.StaticObjects[staticId]);
                        else
                            obj.Groups.Add(null);
                    }
                    else if (br.ContainReadObject(refIndex))
                    {
                        obj.Groups.Add((clItemGroup)br.GetReadObject(refIndex));
                    }
                    else
                    {
                        // A null from Create, or an object of the wrong type, is still added as a
                        // null entry, so the list keeps one slot per stored entry. Nothing is
                        // registered or deserialized for it.
                        var item = ClassCreator.Create(br.ReadString()) as clItemGroup;
                        if (item != null)
                        {
                            br.AddToReadObject(refIndex, item);
                            item.DeserializeBinVersionSafe(br);
                        }
                        obj.Groups.Add(item);
                    }
                }
            };
            // Same list protocol as Groups, producing clBiomeType entries.
            ReadField[Utils.GetHash("Biomes", "List<clBiomeType>")] = ReadField[Utils.GetHash(6269821322869500314L, 7963073074583192681L)] = (br, obj) =>
            {
                int count = br.ReadInt32();
                if (count == -1) { obj.Biomes = null; return; }
                obj.Biomes = new List<clBiomeType>();
                for (int c = 0; c < count; c++)
                {
                    int refIndex = br.ReadInt32();
                    if (refIndex == -1)
                    {
                        obj.Biomes.Add(null);
                    }
                    else if (refIndex == -2)
                    {
                        long staticId = br.ReadInt64();
                        if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                            obj.Biomes.Add((clBiomeType)ClassCreator.StaticObjects[staticId]);
                        else
                            obj.Biomes.Add(null);
                    }
                    else if (br.ContainReadObject(refIndex))
                    {
                        obj.Biomes.Add((clBiomeType)br.GetReadObject(refIndex));
                    }
                    else
                    {
                        var item = ClassCreator.Create(br.ReadString()) as clBiomeType;
                        if (item != null)
                        {
                            br.AddToReadObject(refIndex, item);
                            item.DeserializeBinVersionSafe(br);
                        }
                        obj.Biomes.Add(item);
                    }
                }
            };
            // Same list protocol, producing Season entries.
            ReadField[Utils.GetHash("SpawnSeasons", "List<Season>")] = ReadField[Utils.GetHash(5130070316235699246L, 8588829918543060351L)] = (br, obj) =>
            {
                int count = br.ReadInt32();
                if (count == -1) { obj.SpawnSeasons = null; return; }
                obj.SpawnSeasons = new List<Season>();
                for (int c = 0; c < count; c++)
                {
                    int refIndex = br.ReadInt32();
                    if (refIndex == -1)
                    {
                        obj.SpawnSeasons.Add(null);
                    }
                    else if (refIndex == -2)
                    {
                        long staticId = br.ReadInt64();
                        if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                            obj.SpawnSeasons.Add((Season)ClassCreator.StaticObjects[staticId]);
                        else
                            obj.SpawnSeasons.Add(null);
                    }
                    else if (br.ContainReadObject(refIndex))
                    {
                        obj.SpawnSeasons.Add((Season)br.GetReadObject(refIndex));
                    }
                    else
                    {
                        var item = ClassCreator.Create(br.ReadString()) as Season;
                        if (item != null)
                        {
                            br.AddToReadObject(refIndex, item);
                            item.DeserializeBinVersionSafe(br);
                        }
                        obj.SpawnSeasons.Add(item);
                    }
                }
            };
            // Fixed-width Int32, with no marker and no null case.
            ReadField[Utils.GetHash("SpawnQuantity", "int")] = ReadField[Utils.GetHash(2845742599476778655L, 1L)] = (br, obj) =>
            {
                obj.SpawnQuantity = br.ReadInt32();
            };
            ReadField[Utils.GetHash("MaxSpawnQuantity", "int")] = ReadField[Utils.GetHash(1034465571724740959L, 1L)] = (br, obj) =>
            {
                obj.MaxSpawnQuantity = br.ReadInt32();
            };
            // Same list protocol, producing clFacePart entries.
            ReadField[Utils.GetHash("FaceParts", "List<clFacePart>")] = ReadField[Utils.GetHash(127016907092683931L, 7638995191707756206L)] = (br, obj) =>
            {
                int count = br.ReadInt32();
                if (count == -1) { obj.FaceParts = null; return; }
                obj.FaceParts = new List<clFacePart>();
                for (int c = 0; c < count; c++)
                {
                    int refIndex = br.ReadInt32();
                    if (refIndex == -1)
                    {
                        obj.FaceParts.Add(null);
                    }
                    else if (refIndex == -2)
                    {
                        long staticId = br.ReadInt64();
                        if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                            obj.FaceParts.Add((clFacePart)ClassCreator.StaticObjects[staticId]);
                        else
                            obj.FaceParts.Add(null);
                    }
                    else if (br.ContainReadObject(refIndex))
                    {
                        obj.FaceParts.Add((clFacePart)br.GetReadObject(refIndex));
                    }
                    else
                    {
                        var item = ClassCreator.Create(br.ReadString()) as clFacePart;
                        if (item != null)
                        {
                            br.AddToReadObject(refIndex, item);
                            item.DeserializeBinVersionSafe(br);
                        }
                        obj.FaceParts.Add(item);
                    }
                }
            };
            // Same list protocol, producing FaceChange entries.
            ReadField[Utils.GetHash("FaceChanges", "List<FaceChange>")] = ReadField[Utils.GetHash(2166228055859833423L, 2875857494914205074L)] = (br, obj) =>
            {
                int count = br.ReadInt32();
                if (count == -1) { obj.FaceChanges = null; return; }
                obj.FaceChanges = new List<FaceChange>();
                for (int c = 0; c < count; c++)
                {
                    int refIndex = br.ReadInt32();
                    if (refIndex == -1)
                    {
                        obj.FaceChanges.Add(null);
                    }
                    else if (refIndex == -2)
                    {
                        long staticId = br.ReadInt64();
                        if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                            obj.FaceChanges.Add((FaceChange)ClassCreator.StaticObjects[staticId]);
                        else
                            obj.FaceChanges.Add(null);
                    }
                    else if (br.ContainReadObject(refIndex))
                    {
                        obj.FaceChanges.Add((FaceChange)br.GetReadObject(refIndex));
                    }
                    else
                    {
                        var item = ClassCreator.Create(br.ReadString()) as FaceChange;
                        if (item != null)
                        {
                            br.AddToReadObject(refIndex, item);
                            item.DeserializeBinVersionSafe(br);
                        }
                        obj.FaceChanges.Add(item);
                    }
                }
            };
            // Same list protocol, producing Ability entries. A cached index gives back the same
            // Ability instance that was read earlier in the stream.
            ReadField[Utils.GetHash("UseAbilities", "List<Ability>")] = ReadField[Utils.GetHash(8632249389269719357L, 1549457072735065385L)] = (br, obj) =>
            {
                int count = br.ReadInt32();
                if (count == -1) { obj.UseAbilities = null; return; }
                obj.UseAbilities = new List<Ability>();
                for (int c = 0; c < count; c++)
                {
                    int refIndex = br.ReadInt32();
                    if (refIndex == -1)
                    {
                        obj.UseAbilities.Add(null);
                    }
                    else if (refIndex == -2)
                    {
                        long staticId = br.ReadInt64();
                        if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                            obj.UseAbilities.Add((Ability)ClassCreator.StaticObjects[staticId]);
                        else
                            obj.UseAbilities.Add(null);
                    }
                    else if (br.ContainReadObject(refIndex))
                    {
                        obj.UseAbilities.Add((Ability)br.GetReadObject(refIndex));
                    }
                    else
                    {
                        var item = ClassCreator.Create(br.ReadString()) as Ability;
                        if (item != null)
                        {
                            br.AddToReadObject(refIndex, item);
                            item.DeserializeBinVersionSafe(br);
                        }
                        obj.UseAbilities.Add(item);
                    }
                }
            };
            // Shares the type part of its key with UseAbilities, since both are List<Ability>.
            // Only the field-name part tells the two readers apart.
            ReadField[Utils.GetHash("ConsumeAbilities", "List<Ability>")] = ReadField[Utils.GetHash(3876448251787943187L, 1549457072735065385L)] = (br, obj) =>
            {
                int count = br.ReadInt32();
                if (count == -1) { obj.ConsumeAbilities = null; return; }
                obj.ConsumeAbilities = new List<Ability>();
                for (int c = 0; c < count; c++)
                {
                    int refIndex = br.ReadInt32();
                    if (refIndex == -1)
                    {
                        obj.ConsumeAbilities.Add(null);
                    }
                    else if (refIndex == -2)
                    {
                        long staticId = br.ReadInt64();
                        if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                            obj.ConsumeAbilities.Add((Ability)ClassCreator.StaticObjects[staticId]);
                        else
                            obj.ConsumeAbilities.Add(null);
                    }
                    else if (br.ContainReadObject(refIndex))
                    {
                        obj.ConsumeAbilities.Add((Ability)br.GetReadObject(refIndex));
                    }
                    else
                    {
                        var item = ClassCreator.Create(br.ReadString()) as Ability;
                        if (item != null)
                        {
                            br.AddToReadObject(refIndex, item);
                            item.DeserializeBinVersionSafe(br);
                        }
                        obj.ConsumeAbilities.Add(item);
                    }
                }
            };
            // Same list protocol, producing Recipe entries.
            ReadField[Utils.GetHash("Recipes", "List<Recipe>")] = ReadField[Utils.GetHash(1690890392783913044L, 1114429389728217530L)] = (br, obj) =>
            {
                int count = br.ReadInt32();
                if (count == -1) { obj.Recipes = null; return; }
                obj.Recipes = new List<Recipe>();
                for (int c = 0; c < count; c++)
                {
                    int refIndex = br.ReadInt32();
                    if (refIndex == -1)
                    {
                        obj.Recipes.Add(null);
                    }
                    else if (refIndex == -2)
                    {
                        long staticId = br.ReadInt64();
                        if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                            obj.Recipes.Add((Recipe)ClassCreator.StaticObjects[staticId]);
                        else
                            obj.Recipes.Add(null);
                    }
                    else if (br.ContainReadObject(refIndex))
                    {
                        obj.Recipes.Add((Recipe)br.GetReadObject(refIndex));
                    }
                    else
                    {
                        var item = ClassCreator.Create(br.ReadString()) as Recipe;
                        if (item != null)
                        {
                            br.AddToReadObject(refIndex, item);
                            item.DeserializeBinVersionSafe(br);
                        }
                        obj.Recipes.Add(item);
                    }
                }
            };
            // Toxicity and Taste are read as plain Int32 values.
            ReadField[Utils.GetHash("Toxicity", "int")] = ReadField[Utils.GetHash(1666047469424828355L, 1L)] = (br, obj) =>
            {
                obj.Toxicity = br.ReadInt32();
            };
            ReadField[Utils.GetHash("Taste", "int")] = ReadField[Utils.GetHash(3879430642081053948L, 1L)] = (br, obj) =>
            {
                obj.Taste = br.ReadInt32();
            };
            // Both bool fields use br.ReadBool, and each replaces the default true only when its
            // reader runs.
            ReadField[Utils.GetHash("RemovedAfterConsume", "bool")] = ReadField[Utils.GetHash(3899833001839780818L, 3L)] = (br, obj) =>
            {
                obj.RemovedAfterConsume = br.ReadBool();
            };
            ReadField[Utils.GetHash("UseImmediately", "bool")] = ReadField[Utils.GetHash(5608835304862688502L, 3L)] = (br, obj) =>
            {
                obj.UseImmediately = br.ReadBool();
            };
            // Same single-reference protocol as Rarity, for CreatureRealm.
            ReadField[Utils.GetHash("Realm", "CreatureRealm")] = ReadField[Utils.GetHash(9093266506216755273L, 562188601866175443L)] = (br, obj) =>
            {
                int refIndex = br.ReadInt32();
                if (refIndex == -1) { obj.Realm = null; return; }
                if (refIndex == -2)
                {
                    long staticId = br.ReadInt64();
                    if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                        obj.Realm = (CreatureRealm)ClassCreator.StaticObjects[staticId];
                    else
                        obj.Realm = null;
                    return;
                }
                if (br.ContainReadObject(refIndex)) { obj.Realm = (CreatureRealm)br.GetReadObject(refIndex); return; }
                obj.Realm = ClassCreator.Create(br.ReadString()) as CreatureRealm;
                if (obj.Realm != null)
                {
                    br.AddToReadObject(refIndex, obj.Realm);
                    obj.Realm.DeserializeBinVersionSafe(br);
                }
            };
            // Same list protocol, producing SpeechLine entries.
            ReadField[Utils.GetHash("ConsumeLines", "List<SpeechLine>")] = ReadField[Utils.GetHash(6877923214186592648L, 2194180313092016425L)] = (br, obj) =>
            {
                int count = br.ReadInt32();
                if (count == -1) { obj.ConsumeLines = null; return; }
                obj.ConsumeLines = new List<SpeechLine>();
                for (int c = 0; c < count; c++)
                {
                    int refIndex = br.ReadInt32();
                    if (refIndex == -1)
                    {
                        obj.ConsumeLines.Add(null);
                    }
                    else if (refIndex == -2)
                    {
                        long staticId = br.ReadInt64();
                        if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                            obj.ConsumeLines.Add((SpeechLine)ClassCreator.StaticObjects[staticId]);
                        else
                            obj.ConsumeLines.Add(null);
                    }
                    else if (br.ContainReadObject(refIndex))
                    {
                        obj.ConsumeLines.Add((SpeechLine)br.GetReadObject(refIndex));
                    }
                    else
                    {
                        var item = ClassCreator.Create(br.ReadString()) as SpeechLine;
                        if (item != null)
                        {
                            br.AddToReadObject(refIndex, item);
                            item.DeserializeBinVersionSafe(br);
                        }
                        obj.ConsumeLines.Add(item);
                    }
                }
            };
            // Same list protocol, producing EncounterModifier entries.
            ReadField[Utils.GetHash("Modifiers", "List<EncounterModifier>")] = ReadField[Utils.GetHash(3349799989521008194L, 6162353374760494304L)] = (br, obj) =>
            {
                int count = br.ReadInt32();
                if (count == -1) { obj.Modifiers = null; return; }
                obj.Modifiers = new List<EncounterModifier>();
                for (int c = 0; c < count; c++)
                {
                    int refIndex = br.ReadInt32();
                    if (refIndex == -1)
                    {
                        obj.Modifiers.Add(null);
                    }
                    else if (refIndex == -2)
                    {
                        long staticId = br.ReadInt64();
                        if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                            obj.Modifiers.Add((EncounterModifier)ClassCreator.StaticObjects[staticId]);
                        else
                            obj.Modifiers.Add(null);
                    }
                    else if (br.ContainReadObject(refIndex))
                    {
                        obj.Modifiers.Add((EncounterModifier)br.GetReadObject(refIndex));
                    }
                    else
                    {
                        var item = ClassCreator.Create(br.ReadString()) as EncounterModifier;
                        if (item != null)
                        {
                            br.AddToReadObject(refIndex, item);
                            item.DeserializeBinVersionSafe(br);
                        }
                        obj.Modifiers.Add(item);
                    }
                }
            };
        }

        /// <summary>
        /// Collects the commands from every consume ability, in list order, aimed at target.
        /// ConsumeAbilities and each entry in it must be non-null, since foreach and the call would
        /// throw on null. An ability that returns null adds nothing. An empty list gives an empty
        /// result, not null.
        /// </summary>
        public List<ICommand> Consume(IHasTokenSystem target)
        {
            var list = new List<ICommand>();
            
            foreach (var ability in ConsumeAbilities)
            {
                // Passes this item as the source along with the target. The last two arguments are
                // always null here.
                var commands = ability.GetCommands(this, target, null, null);
                if (commands != null)
                {
                    list.AddRange(commands);
                }
            }

            return list;
        }

        /// <summary>
        /// Like Consume, but it uses UseAbilities and passes no target. The same non-null
        /// requirements apply.
        /// </summary>
        public List<ICommand> Use()
        {
            List<ICommand> list = new List<ICommand>();
            foreach(var ability in UseAbilities)
            {
                var commands = ability.GetCommands(this, null, null, null);
                if(commands != null)
                {
                    list.AddRange(commands);
                }
            }
            return list;
        }


        /// <summary>
        /// Returns true only for items in the Alchemy group that are not also in EncounterUse. Its
        /// logic is identical to IsAlchemy. Groups must be non-null.
        /// </summary>
        public bool ShowToxicity()
        {
            return Groups.Contains(GameData.ItemGroups_Obj.Alchemy) &&
                    !Groups.Contains(GameData.ItemGroups_Obj.EncounterUse);
        }

        /// <summary>
        /// Shows taste exactly when the item is food, the same test as IsFood.
        /// </summary>
        public bool ShowTaste()
        {
            return Groups.Contains(GameData.ItemGroups_Obj.Food);
        }

        /// <summary>
        /// Returns true if any consume ability has the ChangeFace ability type. An empty
        /// ConsumeAbilities gives false, and a null list or entry would throw.
        /// </summary>
        public bool IsCosmetic()
        {
            return ConsumeAbilities.Any(ability => ability.Type == GameData.AbilityBases_Obj.ChangeFace);
        }
		
		/// <summary>
		/// Returns true when the item is in the EncounterUse group. The same membership also turns
		/// off ShowToxicity and IsAlchemy.
		/// </summary>
		public bool IsEncounter()
        {
            return Groups.Contains(GameData.ItemGroups_Obj.EncounterUse);
        }
		
		/// <summary>
		/// Returns true when the Food group is present.
		/// </summary>
		public bool IsFood()
        {
            return Groups.Contains(GameData.ItemGroups_Obj.Food);
        }
		
		/// <summary>
		/// Returns true when the Books group is present.
		/// </summary>
		public bool IsBook()
        {
            return Groups.Contains(GameData.ItemGroups_Obj.Books);
        }
		
		/// <summary>
		/// Returns true when the StatsImproving group is present.
		/// </summary>
		public bool IsStatImproving()
        {
            return Groups.Contains(GameData.ItemGroups_Obj.StatsImproving);
        }
		
		/// <summary>
		/// An item in both Alchemy and EncounterUse counts as an encounter item, not an alchemy
		/// item.
		/// </summary>
		public bool IsAlchemy()
        {
            return Groups.Contains(GameData.ItemGroups_Obj.Alchemy) &&
                    !Groups.Contains(GameData.ItemGroups_Obj.EncounterUse);
        }

    }
}
