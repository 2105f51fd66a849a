/*
 * Holds the data for one environmental effect: abilities, a tag-based effect text, a period, a
 * trigger flag, a default value and a token type. At run time it turns that data into command
 * lists, either from its abilities or as random token changes on battle participants. The rest of
 * the code moves the object through several formats: packed dictionary lists, positional binary,
 * version-safe binary, a tagged item stream, a text writer and mod overlays. Each format's writer
 * and reader must list the fields in the same order. Shared or repeated sub-objects are written
 * once and then referenced, through static IDs, hash markers or pack numbers, so they load back as
 * one instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cards;
using VALSAFEN;

namespace LogicEngine
{
		/// <summary>
		/// ID, Name_TagID, Description_TagID, Name and Description are used below but not declared
		/// in this class, so they come from inherited members.
		/// </summary>
		[Serializable]
		public class EnviromentalEffectType : LogicEngine.Asset, LogicEngine.IPackable, LogicEngine.IClonable
		{
		    #region DataTemplate objects
		    #pragma warning disable 0162
		    #pragma warning disable 1591
		
		    /// <summary>
		    /// A static hook shared by every instance. Only the parameterless constructor raises
		    /// it; the copy constructor does not.
		    /// </summary>
		    public static Action<EnviromentalEffectType> OnObjectCreated;
		
		    /// <summary>
		    /// Pack_Num is the index this object got in the most recent pack pass. Pack_ID is the
		    /// ID of that pass (DateTime ticks from PackObject). Together they let a second visit
		    /// in the same pass return a reference instead of packing the object again.
		    /// </summary>
		    public int 		Pack_Num = 0;
			public long		Pack_ID = 0;
		    /// <summary>
		    /// Zero unless Deserialize runs with isStatic and finds a StaticObjectID.
		    /// Static_ObjectID exposes it, and Pack uses it to write a static reference instead of
		    /// a body.
		    /// </summary>
		    public long EnviromentalEffectType_ObjectID; // {get; private set;}
		    public override long Static_ObjectID { get { return EnviromentalEffectType_ObjectID; } }
		    /// <summary>
		    /// Field readers for the version-safe binary format, filled once by the static
		    /// constructor. Each reader is stored under two string keys: a hash of a numeric pair
		    /// and a hash of the field name with its type name. DeserializeFieldVersionSafe tries
		    /// the first key and falls back to the second.
		    /// </summary>
		    private static Dictionary<string, DReadEnviromentalEffectTypeField> ReadField = new Dictionary<string, DReadEnviromentalEffectTypeField>();
		    /// <summary>
		    /// Starts as an empty list, but the binary and pack readers can replace it with null.
		    /// Entries may be null, and Save, Serialize and the binary writers all encode that
		    /// case.
		    /// </summary>
		    public List<Ability> Abilities = new List<Ability>();
		    /// <summary>
		    /// An optional filter. When set, Effect passes it this object and the raw tag text and
		    /// returns the filter's result instead of the raw text.
		    /// </summary>
		    public DOnGetTagValue<EnviromentalEffectType> OnGetTag_Effect;
		    /// <summary>
		    /// A key into TagValues. Only this ID is stored or serialized; the text is looked up
		    /// each time Effect is read.
		    /// </summary>
		    public long Effect_TagID; // TagValues.GetValue(Effect_TagID)
		    public string Effect 
		    {
		        get
		        {
		            // With no filter the raw tag text is returned as it is. Any filter sees the
		            // text after the lookup, not the ID.
		            if( OnGetTag_Effect == null)
		                return TagValues.GetValue(Effect_TagID);
		            else
		                return OnGetTag_Effect(this, TagValues.GetValue(Effect_TagID));
		        }
		    }
		    /// <summary>
		    /// Starts at 1 on a new object. Clear sets it to 0, and Save omits it when it is 0.
		    /// </summary>
		    public int Period = 1;
		    /// <summary>
		    /// Starts as true. Save, CalcMaxSize and the tagged format write it only when it is
		    /// true.
		    /// </summary>
		    public bool TriggerImmediately = true;
		    public int DefaultValue = 1;
		    /// <summary>
		    /// The token kind that GetTokenCommands hands to TokenLogic.ChangeToken. It can be a
		    /// shared static object, in which case the copy constructor and CopyFrom share the
		    /// instance.
		    /// </summary>
		    public ConditionTokenType TokenType;
		
		    #pragma warning restore 0162
		    #pragma warning restore 1591
		    #endregion DataTemplate objects
		
			#region EditorObjects
		    /// <summary>
		    /// The editor display name. ToString shows it.
		    /// </summary>
		    public override string EditorObjectName { get;set; }
		    public override string ToString()
		    {
		        // A null name becomes an empty string, so ToString never returns null.
		        return EditorObjectName ?? "";
		    }
			#endregion
		
		    /// <summary>
		    /// Builds a flat command list from Abilities. Abilities must not be null here, because
		    /// foreach over null throws.
		    /// </summary>
		    public virtual List<ICommand> GetAbilityCommands(EnviromentalEffect owner)
		    {
		        var commands = new List<ICommand>();
		        foreach (var ability in Abilities)
		        {
		            // Each ability gets the owner and three null arguments.
		            commands.AddRange(ability.GetCommands(owner, null, null, null));
		            // A ready command follows each ability's commands, not just the last one. With
		            // abilities A and B the list is A's commands, ready, B's commands, ready. An
		            // empty list of abilities gives no commands at all.
		            commands.Add(new GetReadyEnviromentalEffectCommand(owner));
		        }
		        return commands;
		    }
		
		    /// <summary>
		    /// Builds power token changes of +1 each on random battle participants, then one ready
		    /// command.
		    /// </summary>
		    public virtual List<ICommand> GetTokenCommands(EnviromentalEffect owner, int power)
		    {
		        // Outside an encounter the result is empty, without even the ready command.
		        if(!SM.GameLogic.IsEncounter()) return new List<ICommand>();
		
		        // Friends and enemies are merged into one pool, so either side can be picked. A
		        // null side list is skipped.
		        var targets = new List<IHasTokenSystem>();
		        if (CardBattleState.instance.Friends != null)
		            targets.AddRange(CardBattleState.instance.Friends);
		        if (CardBattleState.instance.Enemies != null)
		            targets.AddRange(CardBattleState.instance.Enemies);
		        var commands = new List<ICommand>();
		        // Each iteration picks a target on its own, so the same participant can be chosen
		        // more than once. For example, power 3 gives three separate ChangeToken calls of 1
		        // each. A power of 0 or less gives only the ready command.
		        for (int i = 0; i < power; i++)
		        {
		            IHasTokenSystem target = targets.PickRandom();
		            commands.AddRange(TokenLogic.ChangeToken(target, TokenType, 1, owner));
		        }
		        // Added once, after all token changes.
		        commands.Add(new GetReadyEnviromentalEffectCommand(owner));
		        return commands;
			}
		
		    /// <summary>
		    /// Runs once per type, before the first use of ReadField. It registers one reader per
		    /// field written by SerializeBinVersionSafe.
		    /// </summary>
		    static EnviromentalEffectType()
		    {
		        // The chained assignment stores the same lambda under both keys, so either key
		        // recovers the field.
		        ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] =
		            (br, obj) => { obj.ID = br.ReadInt64(); };
		        ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] =
		            (br, obj) => { obj.Name_TagID = br.ReadInt64(); };
		        ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] =
		            (br, obj) => { obj.Description_TagID = br.ReadInt64(); };
		        // Reads a list in the same encoding the writers use. A count of -1 means a null
		        // list. Each entry marker then means: -1 a null entry, -2 a static ID follows, and
		        // any other value is a hash marker.
		        ReadField[Utils.GetHash("Abilities", "List<Ability>")] = ReadField[Utils.GetHash(1695843845339761323, 1549457072735065385)] =
		            (br, obj) =>
		            {
		                int listCount = br.ReadInt32();
		                if (listCount == -1)
		                {
		                    // A null list returns at once, so no entry data is expected after it.
		                    obj.Abilities = null;
		                    return;
		                }
		                obj.Abilities = new List<Ability>();
		                for (int i = 0; i < listCount; i++)
		                {
		                    int marker = br.ReadInt32();
		                    if (marker == -1)
		                    {
		                        obj.Abilities.Add(null);
		                    }
		                    else if (marker == -2)
		                    {
		                        // A static ID of 0, or one missing from
		                        // ClassCreator.StaticObjects, gives a null entry rather than an
		                        // error.
		                        long staticID = br.ReadInt64();
		                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
		                            obj.Abilities.Add((Ability)ClassCreator.StaticObjects[staticID]);
		                        else
		                            obj.Abilities.Add(null);
		                    }
		                    else if (br.ContainReadObject(marker))
		                    {
		                        // A marker seen earlier in this read returns the instance already
		                        // built, so shared abilities stay one object.
		                        obj.Abilities.Add((Ability)br.GetReadObject(marker));
		                    }
		                    else
		                    {
		                        // On the first sight of a marker, the type name string comes next,
		                        // then the object's own version-safe body.
		                        Ability ability = ClassCreator.Create(br.ReadString()) as Ability;
		                        if (ability != null)
		                        {
		                            // The new ability is registered before its body is read, so
		                            // references back to it from inside the body resolve to this
		                            // instance.
		                            br.AddToReadObject(marker, ability);
		                            ability.DeserializeBinVersionSafe(br);
		                        }
		                        obj.Abilities.Add(ability);
		                    }
		                }
		            };
		        ReadField[Utils.GetHash("Effect", "long")] = ReadField[Utils.GetHash(2843148910250275287, 8)] =
		            (br, obj) => { obj.Effect_TagID = br.ReadInt64(); };
		        ReadField[Utils.GetHash("Period", "int")] = ReadField[Utils.GetHash(7386490585525416027, 1)] =
		            (br, obj) => { obj.Period = br.ReadInt32(); };
		        ReadField[Utils.GetHash("TriggerImmediately", "bool")] = ReadField[Utils.GetHash(4576278335151442465, 3)] =
		            (br, obj) => { obj.TriggerImmediately = br.ReadBool(); };
		        ReadField[Utils.GetHash("DefaultValue", "int")] = ReadField[Utils.GetHash(8622515273209181698, 1)] =
		            (br, obj) => { obj.DefaultValue = br.ReadInt32(); };
		        // The same marker scheme as the Abilities reader, for a single ConditionTokenType
		        // value.
		        ReadField[Utils.GetHash("TokenType", "ConditionTokenType")] = ReadField[Utils.GetHash(8046054543991207918, 6304981671079182696)] =
		            (br, obj) =>
		            {
		                int marker = br.ReadInt32();
		                if (marker == -1)
		                {
		                    obj.TokenType = null;
		                }
		                else if (marker == -2)
		                {
		                    long staticID = br.ReadInt64();
		                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
		                        obj.TokenType = (ConditionTokenType)ClassCreator.StaticObjects[staticID];
		                    else
		                        obj.TokenType = null;
		                }
		                else if (br.ContainReadObject(marker))
		                {
		                    obj.TokenType = (ConditionTokenType)br.GetReadObject(marker);
		                }
		                else
		                {
		                    obj.TokenType = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
		                    if (obj.TokenType != null)
		                    {
		                        br.AddToReadObject(marker, obj.TokenType);
		                        obj.TokenType.DeserializeBinVersionSafe(br);
		                    }
		                }
		            };
		    }
		
		    /// <summary>
		    /// Only this constructor raises OnObjectCreated. UnPack and the static Deserialize
		    /// helpers use it, so objects built during loading raise the hook before their fields
		    /// are filled.
		    /// </summary>
		    public EnviromentalEffectType()
		    {
		        if (OnObjectCreated != null)
		            OnObjectCreated( this );
		    }
		
		    /// <summary>
		    /// The goInDeep argument is ignored, and the base call always gets false.
		    /// </summary>
		    public override void GetFieldList(List<object> list, bool goInDeep = false)
		    {
		        base.GetFieldList(list, false);
		    }
		
		    /// <summary>
		    /// Unlike GetFieldList, this forwards goInDeep unchanged.
		    /// </summary>
		    public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		    {
		        base.GetAbilityFieldList(list, goInDeep);
		    }
		    // destructor
		    ~EnviromentalEffectType()
		    {
		    }
		
		    #region CopyFunctions
		    /// <summary>
		    /// Copies some values from another instance into this one; a null source leaves this
		    /// object unchanged.
		    /// </summary>
		    public void CopyFrom(EnviromentalEffectType obj)
		    {
		        if (obj == null) return;
		        ID = obj.ID;
		        // The list reference is shared, not copied, so adding to or removing from one
		        // object's Abilities changes the other's. Name, Description and Effect tag IDs are
		        // not copied here.
		        Abilities = obj.Abilities;
		        Period = obj.Period;
		        TriggerImmediately = obj.TriggerImmediately;
		        DefaultValue = obj.DefaultValue;
		        TokenType = obj.TokenType;
		    }
		
		    /// <summary>
		    /// The copy constructor used by all three clone methods. It does not chain to the
		    /// parameterless constructor, so OnObjectCreated is not raised, and
		    /// EnviromentalEffectType_ObjectID stays 0. A null source leaves the object with its
		    /// field initializers only.
		    /// </summary>
		    public EnviromentalEffectType( EnviromentalEffectType obj )
		    {
		        if (obj == null) return;
		
		        // The copy gets a fresh ID from Uin.NewUIN instead of the source's ID.
		        ID = Uin.NewUIN;
		        Name_TagID = obj.Name_TagID;
		        Description_TagID = obj.Description_TagID;
		        
		        if (obj.Abilities != null)
		        {
		            Abilities = new List<Ability>();
		            for (int i = 0; i < obj.Abilities.Count; i++)
		            {
		                if (obj.Abilities[i] != null)
		                {
		                    // An ability registered in StaticObjects under its static ID is
		                    // shared. Any other ability is copied with the Ability copy
		                    // constructor, and null entries stay null at the same index.
		                    if (ClassCreator.StaticObjects.ContainsKey(obj.Abilities[i].Static_ObjectID))
		                    {
		                        Abilities.Add(obj.Abilities[i]);
		                    }
		                    else
		                    {
		                        Abilities.Add(new Ability(obj.Abilities[i]));
		                    }
		                }
		                else
		                {
		                    Abilities.Add(null);
		                }
		            }
		        }
		        else
		        {
		            // A null list on the source gives a null list on the copy, replacing the empty
		            // list from the field initializer.
		            Abilities = null;
		        }
		        
		        Effect_TagID = obj.Effect_TagID;
		        Period = obj.Period;
		        TriggerImmediately = obj.TriggerImmediately;
		        DefaultValue = obj.DefaultValue;
		        // Both branches assign the same reference, so the copy shares the source's
		        // TokenType whether or not it is registered as static.
		        if (obj.TokenType != null)
		        {
		            if (ClassCreator.StaticObjects.ContainsKey(obj.TokenType.Static_ObjectID))
		            {
		                TokenType = obj.TokenType;
		            }
		            else
		            {
		                TokenType =  obj.TokenType;
		            }
		        }
		        else
		        {
		            TokenType = null;
		        }
		        
		    }
		
		    /// <summary>
		    /// Resets this object's values in place.
		    /// </summary>
		    public override void Clear()
		    {
		        if (Abilities != null)
		        {
		            // Empties the existing list object rather than replacing it, so any other
		            // holder of the same list reference, such as one made by CopyFrom, sees it
		            // emptied too.
		            Abilities.Clear();
		        }
		        Period = 0;
		        TriggerImmediately = false;
		        DefaultValue = 0;
		        if (TokenType != null)
		            TokenType.Clear();
		        base.Clear();
		    }
		
		    /// <summary>
		    /// All three clone entry points return a new object built by the copy constructor. They
		    /// differ only in the declared return type required by their interfaces.
		    /// </summary>
		    public EnviromentalEffectType Clone()
		    {
		        return new EnviromentalEffectType(this);
		    }
		
		    public object CloneObject()
		    {
		        return new EnviromentalEffectType(this);
		    }
		
		    public Asset CloneParent()
		    {
		        return new EnviromentalEffectType(this);
		    }
		    #endregion CopyFunctions
		
		    #region PackFunctions
		
		    /// <summary>
		    /// Starts a new pack pass. Using the current ticks as the pass ID makes stamps left by
		    /// older passes fail the Pack_ID check, so those objects get packed again.
		    /// </summary>
		    public override List<Dictionary<string, object>> PackObject()
		    {
		        List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
		        long packID = DateTime.Now.Ticks;
		        Pack(packList, packID);
		        return packList;
		    }
		
		    /// <summary>
		    /// Appends this object to packList if needed and returns a reference string
		    /// "TypeName#n", where n is a static ID or a list index.
		    /// </summary>
		    public override object Pack( List<Dictionary<string, object>> packList, long packID )
		    {
			    string curTypeName = GetType().Name;
		        // A registered static object is never written into the list; the reference carries
		        // its static ID instead.
		        if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
					return curTypeName + "#" + Static_ObjectID;
					
		        // The object was already packed in this pass, so its existing index is returned.
		        // This keeps shared objects and cycles from being packed twice.
		        if (Pack_ID == packID)
		        	return curTypeName + "#" + Pack_Num;

			    // запаковываем текущий объект
				Dictionary<string, object> obj = new Dictionary<string, object>();
		    	// The object is added and stamped before its children are packed, so a child that
		    	// points back to it hits the Pack_ID check instead of recursing forever.
		    	int itemNum = Global.AddItem(packList, obj);
				Pack_ID = packID;
				Pack_Num = itemNum;
				
		        obj["Pack_Num"] = itemNum;
			
		        // ID and the tag IDs are stored as strings; UnPack converts them back with
		        // Convert.ToInt64.
		        obj["ID"] = ID.ToString();
		        // The Name and Description checks test the looked-up text, but the value stored is
		        // the tag ID.
		        if (Name != null)
		            obj["Name"] = Name_TagID.ToString();
		        if (Description != null)
		            obj["Description"] = Description_TagID.ToString();
		        if (Abilities != null)
		        {
		            List<object> ability_list = new List<object>();
		            // Each ability contributes the reference string returned by its own Pack, not
		            // its data.
		            foreach (var item in Abilities)
		                ability_list.Add(item.Pack(packList, packID));
		            obj["Abilities"] = ability_list;
		        }
		        if (Effect != null)
		            obj["Effect"] = Effect_TagID.ToString();
		        // These three values are stored as boxed numbers and a bool, not as strings.
		        obj["Period"] = Period;
		        obj["TriggerImmediately"] = TriggerImmediately;
		        obj["DefaultValue"] = DefaultValue;
		        if (TokenType != null)
		            obj["TokenType"] = TokenType.Pack(packList, packID);
		        return curTypeName + "#" + itemNum;
		    }
		
		    /// <summary>
		    /// Rebuilds an object graph from packList, taking entry 0 as the root. It returns null
		    /// for a null or empty list or a null first entry.
		    /// </summary>
		    public static EnviromentalEffectType UnPackObject(List<Dictionary<string, object>> packList)
		    {
		        if (packList != null && packList.Count > 0 && packList[0] != null)
		        {
		            // objList maps list index to built object for this call only, so shared
		            // references resolve within one unpack.
		            Dictionary<int, object> objList = new Dictionary<int, object>();
		            return (EnviromentalEffectType)UnPack(packList, 0, objList);
		        }
		        return null;
		    }
		
		    /// <summary>
		    /// Resolves one ID to an object.
		    /// </summary>
		    public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		    {
		        // A non-zero upper 32 bits marks a static ID, looked up in
		        // ClassCreator.StaticObjects. If it is not there, the result is null. A value that
		        // fits in the low 32 bits is a packList index: for example, 5 >> 32 is 0, so ID 5
		        // means packList[5].
		        if ((id >> 32) != 0)
		        {
		            if (ClassCreator.StaticObjects.ContainsKey(id))
		            {
		                return ClassCreator.StaticObjects[id];
		            }
		        }
		        else
		        {
		            // UnPack EditorObject
		            // пакуем объекты не имеющие статического ключа
		            // проверка и востановление объекта по его номеру объекта из массива objList
		            int objNum = (int)id;
		            object obj;
		            // An index built earlier in this unpack returns the same instance.
		            if (objList.TryGetValue(objNum, out obj))
						return obj;
						
		            // An index past the end of the list falls through to null.
		            if (objNum < packList.Count)
		            {
		                Dictionary<string, object> pack = packList[objNum];
		                EnviromentalEffectType newobj = new EnviromentalEffectType();
		                // The object is registered before its fields are read, so a child that
		                // refers back to this index gets this instance.
		                objList[objNum] = newobj; // регистрация объекта как созданного
		
		                // Each key is optional. A key missing from the dictionary leaves that
		                // field at its constructor value.
		                if (pack.TryGetValue("Pack_Num", out obj)) newobj.Pack_Num = Convert.ToInt32(obj);
		                if (pack.TryGetValue("ID", out obj)) newobj.ID = Convert.ToInt64(obj);
		                if (pack.TryGetValue("Name", out obj)) newobj.Name_TagID = Convert.ToInt64(obj);
		                if (pack.TryGetValue("Description", out obj)) newobj.Description_TagID = Convert.ToInt64(obj);
		                if (pack.TryGetValue("Abilities", out obj))
		                {
		                    // Entries are reference strings produced by Pack. ClassCreator.UnPack
		                    // resolves each one against the same packList and objList.
		                    var lst = (List<object>)obj; // Ability[]
		                    newobj.Abilities = new List<Ability>(lst.Count);
		                    foreach (var value in lst)
		                    {
		                        newobj.Abilities.Add((Ability)ClassCreator.UnPack(value, packList, objList));
		                    }
		                }
		                if (pack.TryGetValue("Effect", out obj)) newobj.Effect_TagID = Convert.ToInt64(obj);
		                if (pack.TryGetValue("Period", out obj)) newobj.Period = Convert.ToInt32(obj);
		                if (pack.TryGetValue("TriggerImmediately", out obj)) newobj.TriggerImmediately = Convert.ToBoolean(obj);
		                if (pack.TryGetValue("DefaultValue", out obj)) newobj.DefaultValue = Convert.ToInt32(obj);
		                // The token type is resolved through ClassCreator.UnPack in the same way
		                // as the abilities.
		                if (pack.TryGetValue("TokenType", out obj)) newobj.TokenType = (ConditionTokenType)ClassCreator.UnPack(obj, packList, objList);
		                return newobj;
		            }
		        }
		        return null;
		    }
		    #endregion PackFunctions
		
		    #region SaveBinFunctions
		    public override void SerializeToBinFile(string fileName)
		    {
		        // Writes the plain positional binary form to a file, replacing any existing file.
		        System.IO.File.WriteAllBytes(fileName, SerializeBin());
		    }
		
		    public override void SerializeToBinFileZip(string fileName)
		    {
		        // The same bytes as SerializeBin, passed through Utils.CompressData before
		        // writing.
		        System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		    }
		
		    /// <summary>
		    /// Serializes into a fresh buffer and returns its bytes; the buffer is disposed when
		    /// the using block ends.
		    /// </summary>
		    public override byte[] SerializeBin()
		    {
		        using (var bw = new GBufferWriter())
		        {
		            SerializeBin(bw);
		            return bw.ToArray();
		        }
		    }
		
		    public override byte[] SerializeBinZip()
		    {
		        using (var bw = new GBufferWriter())
		        {
		            SerializeBin(bw);
		            // Compresses the finished buffer. DeserializeBinZip reverses this.
		            return Utils.CompressData(bw.ToArray());
		        }
		    }
		
		    /// <summary>
		    /// Positional layout with no field keys: type name, ID, Name, Description, the
		    /// abilities list, Effect, Period, TriggerImmediately, DefaultValue, then TokenType.
		    /// DeserializeBin(GBufferReader) reads in exactly this order, so any change must be
		    /// made on both sides.
		    /// </summary>
		    public override void SerializeBin(GBufferWriter bw)
		    {
		        bw.Write("EnviromentalEffectType"); // typeName
		        bw.Write(ID);
		        bw.Write(Name_TagID);
		        bw.Write(Description_TagID);
		        if (Abilities == null)
		        {
		            // -1 in the count slot stands for a null list, and no entries follow it.
		            bw.Write(-1); // Is null value
		        }
		        else
		        {
		            bw.Write(Abilities.Count);
		        
		            for (int i = 0; i < Abilities.Count; i++)
		            {
		                // Each entry starts with a marker: -1 for null, -2 followed by a static
		                // ID, or otherwise the object's HashID.
		                if (Abilities[i] == null)
		                {
		                    bw.Write(-1); // Is null value
		                }
		                else if (Abilities[i].Static_ObjectID != 0)
		                {
		                    // This branch tests only that Static_ObjectID is non-zero. The reader
		                    // returns null for an ID that is not in StaticObjects when it loads.
		                    bw.Write(-2); // static value
		                    bw.Write(Abilities[i].Static_ObjectID);
		                }
		                else
		                {
		                    int hashID = Abilities[i].HashID;
		                    bw.Write(hashID); // hash value
		                    // The body follows only the first time this writer sees a HashID.
		                    // Later entries with the same hash write only the marker, which the
		                    // reader resolves to the instance it already built.
		                    if (!bw.ContainSavedObject(hashID))
		                    {
		                        bw.AddToSaveObject(hashID);
		                        // The nested body is written by the ability's own SerializeBin,
		                        // which starts with its type name; the reader reads that name to
		                        // create the object.
		                        Abilities[i].SerializeBin(bw);
		                    }
		                }
		            }
		        }
		        bw.Write(Effect_TagID);
		        bw.Write(Period);
		        bw.Write(TriggerImmediately);
		        bw.Write(DefaultValue);
		        // TokenType uses the same -1, -2 or hash-marker scheme as the list entries.
		        if (TokenType == null)
		        {
		            bw.Write(-1); // Is null value
		        }
		        else if (TokenType.Static_ObjectID != 0)
		        {
		            bw.Write(-2); // static value
		            bw.Write(TokenType.Static_ObjectID);
		        }
		        else
		        {
		            int hashID = TokenType.HashID;
		            bw.Write(hashID); // hash value
		            if (!bw.ContainSavedObject(hashID))
		            {
		                bw.AddToSaveObject(hashID);
		                TokenType.SerializeBin(bw);
		            }
		        }
		    }
		
		    // Version Safe
		    public override void SerializeToBinFileVersionSafe(string fileName)
		    {
		        // Writes the version-safe form to a file.
		        System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		    }
		
		    public override void SerializeToBinFileVersionSafeZip(string fileName)
		    {
		        // Compresses the version-safe bytes before writing them.
		        System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		    }
		
		    /// <summary>
		    /// Returns the version-safe bytes from a fresh buffer.
		    /// </summary>
		    public override byte[] SerializeBinVersionSafe()
		    {
		        using (var bw = new GBufferWriter())
		        {
		           	SerializeBinVersionSafe(bw);
		           	return bw.ToArray();
		        }
		    }
		    
		    /// <summary>
		    /// Compressed variant; DeserializeBinVersionSafeZip reverses it.
		    /// </summary>
		    public override byte[] SerializeBinVersionSafeZip()
		    {
		        using (var bw = new GBufferWriter())
		        {
		            SerializeBinVersionSafe(bw);
		            return Utils.CompressData(bw.ToArray());
		        }
		    }
		
		    /// <summary>
		    /// Version-safe layout: the type name and a field count, then one block per field. Each
		    /// block holds two key strings, a position slot, and the value. After the value is
		    /// written, the slot is overwritten with the end position, so a reader that does not
		    /// know the key can jump over the value.
		    /// </summary>
		    public override void SerializeBinVersionSafe(GBufferWriter bw)
		    {
		        bw.Write("EnviromentalEffectType"); // typeName
		        // This count must equal the number of field blocks below, because the reader runs
		        // its loop exactly this many times.
		        bw.Write(9); // count all fields
		        // In each block the numeric-pair key is written first and the name-and-type key
		        // second. The reader takes them in that order as its primary and fallback keys.
		        int posSize = 0;
		        int nextPos = 0;
		
		        ////////////////////////////////////////////////////
		        // variable "ID long"
		        bw.Write(Utils.GetHash(3854986338613201393,8));// Field_HasID
		        bw.Write(Utils.GetHash("ID","long")); // Field_HashID
		        // The current position is remembered so the slot written next can be patched once
		        // the value's length is known.
		        posSize = bw.Position;
		        // This write reserves the slot; its value is overwritten a few lines later.
		        bw.Write(posSize);// skippedBytes = 0
		        bw.Write(ID); // Field_Write
		        // Back-patching: for example, a slot at position 100 followed by a value ending at
		        // 112 gets 112 written at 100, and writing then resumes at 112.
		        nextPos = bw.Position;
		        bw.Position = posSize;
		        bw.Write(nextPos);
		        bw.Position = nextPos;
		
		        ////////////////////////////////////////////////////
		        // variable "Name long"
		        bw.Write(Utils.GetHash(8034326776488789977,8));// Field_HasID
		        bw.Write(Utils.GetHash("Name","long")); // Field_HashID
		        posSize = bw.Position;
		        bw.Write(posSize);// skippedBytes = 0
		        bw.Write(Name_TagID); // Field_Write
		        nextPos = bw.Position;
		        bw.Position = posSize;
		        bw.Write(nextPos);
		        bw.Position = nextPos;
		
		        ////////////////////////////////////////////////////
		        // variable "Description long"
		        bw.Write(Utils.GetHash(1699941084605888104,8));// Field_HasID
		        bw.Write(Utils.GetHash("Description","long")); // Field_HashID
		        posSize = bw.Position;
		        bw.Write(posSize);// skippedBytes = 0
		        bw.Write(Description_TagID); // Field_Write
		        nextPos = bw.Position;
		        bw.Position = posSize;
		        bw.Write(nextPos);
		        bw.Position = nextPos;
		
		        ////////////////////////////////////////////////////
		        // variable "Abilities List<Ability>"
		        bw.Write(Utils.GetHash(1695843845339761323,1549457072735065385));// Field_HasID
		        bw.Write(Utils.GetHash("Abilities","List<Ability>")); // Field_HashID
		        posSize = bw.Position;
		        bw.Write(posSize);// skippedBytes = 0
		        // A null list writes only -1 inside the block, and the slot still gets patched
		        // after it.
		        if (Abilities == null) // Field_CheckNull
		        {
		            bw.Write(-1); // Is null value
		        }
		        else
		        {
		            bw.Write(Abilities.Count);
		        
		            for (int i = 0; i < Abilities.Count; i++)
		            {
		                if (Abilities[i] == null)
		                {
		                    bw.Write(-1); // Is null value
		                }
		                else if (Abilities[i].Static_ObjectID != 0)
		                {
		                    bw.Write(-2); // static value
		                    bw.Write(Abilities[i].Static_ObjectID);
		                }
		                else
		                {
		                    int hashID = Abilities[i].HashID;
		                    bw.Write(hashID); // hash value
		                    if (!bw.ContainSavedObject(hashID))
		                    {
		                        bw.AddToSaveObject(hashID);
		                        // Nested abilities are written in their own version-safe form,
		                        // which matches the reader registered in the static constructor.
		                        Abilities[i].SerializeBinVersionSafe(bw);
		                    }
		                }
		            }
		        }
		        // The end position covers the whole list, nested bodies included, so an unknown
		        // key skips the entire list.
		        nextPos = bw.Position;
		        bw.Position = posSize;
		        bw.Write(nextPos);
		        bw.Position = nextPos;
		
		        ////////////////////////////////////////////////////
		        // variable "Effect long"
		        bw.Write(Utils.GetHash(2843148910250275287,8));// Field_HasID
		        bw.Write(Utils.GetHash("Effect","long")); // Field_HashID
		        posSize = bw.Position;
		        bw.Write(posSize);// skippedBytes = 0
		        bw.Write(Effect_TagID); // Field_Write
		        nextPos = bw.Position;
		        bw.Position = posSize;
		        bw.Write(nextPos);
		        bw.Position = nextPos;
		
		        ////////////////////////////////////////////////////
		        // variable "Period int"
		        bw.Write(Utils.GetHash(7386490585525416027,1));// Field_HasID
		        bw.Write(Utils.GetHash("Period","int")); // Field_HashID
		        posSize = bw.Position;
		        bw.Write(posSize);// skippedBytes = 0
		        bw.Write(Period); // Field_Write
		        nextPos = bw.Position;
		        bw.Position = posSize;
		        bw.Write(nextPos);
		        bw.Position = nextPos;
		
		        ////////////////////////////////////////////////////
		        // variable "TriggerImmediately bool"
		        bw.Write(Utils.GetHash(4576278335151442465,3));// Field_HasID
		        bw.Write(Utils.GetHash("TriggerImmediately","bool")); // Field_HashID
		        posSize = bw.Position;
		        bw.Write(posSize);// skippedBytes = 0
		        bw.Write(TriggerImmediately); // Field_Write
		        nextPos = bw.Position;
		        bw.Position = posSize;
		        bw.Write(nextPos);
		        bw.Position = nextPos;
		
		        ////////////////////////////////////////////////////
		        // variable "DefaultValue int"
		        bw.Write(Utils.GetHash(8622515273209181698,1));// Field_HasID
		        bw.Write(Utils.GetHash("DefaultValue","int")); // Field_HashID
		        posSize = bw.Position;
		        bw.Write(posSize);// skippedBytes = 0
		        bw.Write(DefaultValue); // Field_Write
		        nextPos = bw.Position;
		        bw.Position = posSize;
		        bw.Write(nextPos);
		        bw.Position = nextPos;
		
		        ////////////////////////////////////////////////////
		        // variable "TokenType ConditionTokenType"
		        bw.Write(Utils.GetHash(8046054543991207918,6304981671079182696));// Field_HasID
		        bw.Write(Utils.GetHash("TokenType","ConditionTokenType")); // Field_HashID
		        posSize = bw.Position;
		        bw.Write(posSize);// skippedBytes = 0
		        // The same marker scheme as the list entries, with the nested body also in
		        // version-safe form.
		        if (TokenType == null) // Field_CheckNull
		        {
		            bw.Write(-1); // Is null value
		        }
		        else if (TokenType.Static_ObjectID != 0)
		        {
		            bw.Write(-2); // static value
		            bw.Write(TokenType.Static_ObjectID);
		        }
		        else
		        {
		            int hashID = TokenType.HashID;
		            bw.Write(hashID); // hash value
		            if (!bw.ContainSavedObject(hashID))
		            {
		                bw.AddToSaveObject(hashID);
		                TokenType.SerializeBinVersionSafe(bw);
		            }
		        }
		        // The last patch. Nothing is written after the TokenType block.
		        nextPos = bw.Position;
		        bw.Position = posSize;
		        bw.Write(nextPos);
		        bw.Position = nextPos;
		
		    }
		
		    #endregion SaveBinFunctions
		
		    #region LoadBinFunctions
		    /// <summary>
		    /// A missing file is skipped silently and the object keeps its current values.
		    /// </summary>
		    public override void DeserializeFromBinFile(string fileName)
		    {
		        if(System.IO.File.Exists(fileName))
		            DeserializeBin(System.IO.File.ReadAllBytes(fileName));
		    }
		
		    public override void DeserializeFromBinFileZip(string fileName)
		    {
		        // Decompresses the file bytes before the positional read.
		        if(System.IO.File.Exists(fileName))
		            DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
		    }
		
		    /// <summary>
		    /// Skips the leading type name without checking it, then reads the fields in
		    /// SerializeBin order.
		    /// </summary>
		    public override void DeserializeBin(byte[] data)
		    {
		        using (var br = new GBufferReader(data, 0))
		        {
		            br.ReadString();
		            DeserializeBin(br);
		        }
		    }
		
		    public override void DeserializeBinZip(byte[] data)
		    {
		        // Decompresses first, then reads exactly as DeserializeBin(byte[]) does.
		        using (var br = new GBufferReader(Utils.DecompressData(data), 0))
		        {
		            br.ReadString();
		            DeserializeBin(br);
		        }
		    }
		
		    /// <summary>
		    /// Expects the reader to sit just past the type name, so callers must consume that name
		    /// first.
		    /// </summary>
		    public override void DeserializeBin(GBufferReader br)
		    {
		        int count =0;
		        int nullValue = 0;
		        ID = br.ReadInt64();
		        Name_TagID = br.ReadInt64();
		        Description_TagID = br.ReadInt64();
		        // This holds the list count, or -1 for a null list, and then serves as the loop
		        // bound.
		        nullValue = br.ReadInt32();
		        if (nullValue == -1)
		        {
		            Abilities = null;
		        }
		        else
		        {
		            Abilities = new List<Ability>();
		            for (int i = 0; i < nullValue; i++)
		            {
		                // count is reused here as each entry's marker, the same -1, -2 or hash
		                // scheme the writer uses.
		                count = br.ReadInt32();
		                if (count == -1)
		                {
		                    Abilities.Add(null);
		                }
		                else if (count == -2)
		                {
		                    long static_ObjectID = br.ReadInt64();
		                    if (static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
		                    {
		                        Abilities.Add((LogicEngine.Ability)LogicEngine.ClassCreator.StaticObjects[static_ObjectID]);
		                    }
		                    else
		                    {
		                        Abilities.Add(null);
		                    }
		                }
		                else
		                {
		                    // A hash seen earlier in this read returns the instance already built
		                    // for it.
		                    if (br.ContainReadObject(count)) // hashObject
		                        Abilities.Add((Ability)br.GetReadObject(count));
		                    else
		                    {
		                        // On first sight, the type name is read, the object is created and
		                        // registered under its hash, and then its body is read.
		                        // Registering first lets inner references back to it resolve.
		                        Ability readObject = LogicEngine.ClassCreator.Create(br.ReadString()) as Ability;
		                        if (readObject != null)
		                        {
		                            br.AddToReadObject(count, readObject);
		                            readObject.DeserializeBin(br);
		                        }
		                        Abilities.Add(readObject);
		                    }
		                }
		            }
		        }
		        // The scalar fields follow the list in the writer's order.
		        Effect_TagID = br.ReadInt64();
		        Period = br.ReadInt32();
		        TriggerImmediately = br.ReadBool();
		        DefaultValue = br.ReadInt32();
		        // The TokenType marker is read into count again.
		        count = br.ReadInt32();
		        if (count == -1)
		        {
		            TokenType = null;
		        }
		        else if (count == -2)
		        {
		            long static_ObjectID = br.ReadInt64();
		            if (static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
		            {
		                TokenType = (LogicEngine.ConditionTokenType)LogicEngine.ClassCreator.StaticObjects[static_ObjectID];
		            }
		            else
		            {
		                TokenType = null;
		            }
		        }
		        else
		        {
		            if (br.ContainReadObject(count)) // hashObject
		                TokenType = (ConditionTokenType)br.GetReadObject(count);
		            else
		            {
		                TokenType = LogicEngine.ClassCreator.Create(br.ReadString()) as ConditionTokenType;
		                if (TokenType != null)
		                {
		                    br.AddToReadObject(count, TokenType);
		                    TokenType.DeserializeBin(br);
		                }
		            }
		        }
		    }
		
		    /// <summary>
		    /// Skips the type name, then builds a new object from the positional body.
		    /// </summary>
		    public static EnviromentalEffectType DeserializeObject( byte[] data )
		    {
		        using (var br = new GBufferReader(data, 0))
		        {
		        	br.ReadString();
		        	return DeserializeObject(br);
		        }
		    }
		    /// <summary>
		    /// Expects the reader to be positioned past the type name already. The new object is
		    /// built with the parameterless constructor, so OnObjectCreated runs before any field
		    /// is read.
		    /// </summary>
		    public static EnviromentalEffectType DeserializeObject( GBufferReader br )
		    {
		        EnviromentalEffectType obj = new EnviromentalEffectType();
		        obj.DeserializeBin(br);
		        return obj;
		    }
		
		    // Version Safe
		    public override bool DeserializeBinVersionSafe(GBufferReader br)
		    {
		        var result = true;
		        try
		        {
		            int fieldCount = br.ReadInt32(); // count all fields
		            for (int i = 0; i < fieldCount; i++)
		            {
		                DeserializeFieldVersionSafe(br);
		            }
		        }
		        catch (Exception e)
		        {
		            result = false;
		            Error.AddError(e.Message);
		        }
		        return result;
		    }
		
		    /// <summary>
		    /// The signature shared by every entry in ReadField.
		    /// </summary>
		    private delegate void DReadEnviromentalEffectTypeField(GBufferReader br, EnviromentalEffectType obj);
		    /// <summary>
		    /// Reads one field block written by SerializeBinVersionSafe.
		    /// </summary>
		    private void DeserializeFieldVersionSafe(GBufferReader br)
		    {
		        var fieldID = br.ReadString();
		        var fieldName = br.ReadString();
		        // The end position is used only when neither key is known. A matching reader must
		        // consume exactly the field's bytes so the next block starts in the right place.
		        var nextPos = br.ReadInt32();
		        if (ReadField.ContainsKey(fieldID))
		        {
		            // The primary key matched, so the registered reader consumes the value.
		            ReadField[fieldID](br, this);
		        }
		        else // goto next field if error, fieldID was changed
		        {
		            // The primary key is unknown, so a warning is logged before the name-and-type
		            // key is tried.
		            Error.AddError("DeserializeBinVersionSafe: HashID EnviromentalEffectType." + fieldName + " not found. Try load by hashName...");
		            if (ReadField.ContainsKey(fieldName))
		            {
		                ReadField[fieldName](br, this);
		            }
		            else
		            {
		                Error.AddError("DeserializeBinVersionSafe: HashName EnviromentalEffectType." + fieldName + " not found. Goto next field.");
		                // Neither key is known, so the reader jumps to the end position patched in
		                // by the writer, skipping the value without parsing it.
		                br.Position = nextPos;
		            }
		        }
		    }
		
		    /// <summary>
		    /// Decompresses the file, then uses the version-safe byte overload, which skips the
		    /// type name.
		    /// </summary>
		    public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		    {
		        if(System.IO.File.Exists(fileName))
		            DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
		    }
		
		    public override void DeserializeFromBinFileVersionSafe(string fileName)
		    {
		        // A missing file leaves the object unchanged.
		        if(System.IO.File.Exists(fileName))
		            DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
		    }
		
		    /// <summary>
		    /// Skips the type name without checking it, then runs the field-count loop. The bool
		    /// result of the inner call is discarded.
		    /// </summary>
		    public override void DeserializeBinVersionSafe(byte[] data)
		    {
		        using (var br = new GBufferReader(data, 0))
		        {
		           	br.ReadString();
		           	DeserializeBinVersionSafe(br);
		        }
		    }
		
		    public override void DeserializeBinVersionSafeZip(byte[] data)
		    {
		        // Decompresses before the same type-name skip and field loop.
		        using (var br = new GBufferReader(Utils.DecompressData(data), 0))
		        {
		            br.ReadString();
		            DeserializeBinVersionSafe(br);
		        }
		    }
		
		    /// <summary>
		    /// Skips the type name and builds a new object from version-safe data.
		    /// </summary>
		    public static EnviromentalEffectType DeserializeObjectVersionSafe( byte[] data )
		    {
		        using (var br = new GBufferReader(data, 0))
		        {
		        	br.ReadString();
		        	return DeserializeObjectVersionSafe(br);
		        }
		    }
		
		    /// <summary>
		    /// Returns the new object even when the inner read failed, since the bool result is not
		    /// checked.
		    /// </summary>
		    public static EnviromentalEffectType DeserializeObjectVersionSafe( GBufferReader br )
		    {
		        EnviromentalEffectType obj = new EnviromentalEffectType();
		        obj.DeserializeBinVersionSafe(br);
		        return obj;
		    }
		    #endregion LoadBinFunctions
		
		    #region SaveStrFunctions
		    /// <summary>
		    /// Counts one unit for each item that Save(FileStringSaver, …) will write, so progress
		    /// reaches its maximum when the save ends. For example, an object with only ID set, an
		    /// empty non-null Abilities list and the default Period, TriggerImmediately and
		    /// DefaultValue counts 1+1+3+1+1+1+1 = 9. Those are the header, ID, list header, Count,
		    /// list end, three values and the closing item.
		    /// </summary>
		    public override void CalcMaxSize(ProgressCalc pc)
		    {
		        // This unit is for the object's opening item; the matching closing unit is added
		        // at the end.
		        pc.MaxValue++;
		        if (ID != 0)
		            pc.IncMax(1);
		        if (Name_TagID != 0)
		            pc.IncMax(1);
		        if (Description_TagID != 0)
		            pc.IncMax(1);
		        // A non-null list counts its header and its Count item, one unit per entry, and
		        // one unit for its end item.
		        if (Abilities != null)
		        {
		            pc.IncMax(1);
		            pc.IncMax(1);
		            for (int i = 0; i < Abilities.Count; i++)
		            {
		                if (Abilities[i] != null)
		                {
		                    // Like Save, this tests Ability_ObjectID to decide whether an entry is
		                    // a static reference.
		                    if (Abilities[i].Ability_ObjectID != 0)
		                    {
		                        pc.IncMax(1);
		                    }
		                    else
		                    {
		                        // A nested ability is counted in full only the first time it is
		                        // seen in pc.ObjSet. Repeats count one unit, matching the single
		                        // hash-reference item that Save writes for them.
		                        if (!pc.ObjSet.Contains(Abilities[i].GetHashCode()))
		                        {
		                            pc.ObjSet.Add(Abilities[i].GetHashCode());
		                            Abilities[i].CalcMaxSize(pc);
		                        }
		                        else
		                        {
		                            pc.IncMax(1);
		                        }
		                    }
		                }
		                else
		                {
		                    pc.IncMax(1);
		                }
		            }
		            pc.IncMax(1);
		        }
		        // Zero or false values add nothing, because Save omits them.
		        if (Effect_TagID != 0)
		            pc.IncMax(1);
		        if (Period != 0)
		            pc.IncMax(1);
		        if (TriggerImmediately)
		            pc.IncMax(1);
		        if (DefaultValue != 0)
		            pc.IncMax(1);
		        if (TokenType != null)
		        {
		            // TokenType follows the same rule: a static ID counts one, a first sight
		            // recurses, and a repeat counts one.
		            if (TokenType.ConditionTokenType_ObjectID != 0)
		            {
		                pc.IncMax(1);
		            }
		            else
		            {
		                if (!pc.ObjSet.Contains(TokenType.GetHashCode()))
		                {
		                    pc.ObjSet.Add(TokenType.GetHashCode());
		                    TokenType.CalcMaxSize(pc);
		                }
		                else
		                {
		                    pc.IncMax(1);
		                }
		            }
		        }
		        pc.MaxValue++;
		    }
		
		    /// <summary>
		    /// Builds the whole item stream in memory and writes the file only after the saver is
		    /// disposed, so a failure during Save leaves an existing file untouched.
		    /// </summary>
		    public override void Save(string fileName, ProgressCalc prg = null)
		    {
		        if (prg != null)
		            CalcMaxSize(prg);
		        byte[] data = null;
		        using (var sw = new FileStringSaver(prg))
		        {
		            // The root item carries this object's GetHashCode cast to uint as its hash,
		            // and the class ID string as objID.
		            Save(sw, "EnviromentalEffectType", "3D860A2B2D077EE0", ((uint)GetHashCode()).ToString());
		            data = sw.ToArray();
		        }
		        System.IO.File.WriteAllBytes(fileName, data);
		    }
		
		    /// <summary>
		    /// Unlike Save(string, …), the saver writes straight to the named file as it goes.
		    /// </summary>
		    public override void SaveStr(string fileName, ProgressCalc prg = null)
		    {
		        if (prg != null)
		            CalcMaxSize(prg);
		        using (var sw = new FileStringSaver(fileName, prg))
		        {
		            Save(sw, "EnviromentalEffectType", "3D860A2B2D077EE0", ((uint)GetHashCode()).ToString());
		        }
		    }
		
		    /// <summary>
		    /// Writes this object as tagged items: an 'O' opening item, 'P' items for fields with
		    /// non-default values, nested 'O' blocks or reference items for sub-objects, and an 'E'
		    /// closing item. Load reads them back by FieldID.
		    /// </summary>
		    public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		    {
		        // List entries call this with an empty objID, which writes a header without class
		        // or field IDs. Load finds list entries by position, not by FieldID.
		        if (objID != "")
		        {
		            fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "3D860A2B2D077EE0" /*EnviromentalEffectType*/, FieldID = objID, KeyValue = key, Hash = objHash });
		        }
		        else
		        {
		            fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
		        }
		
		        // variable ID long
		        if(ID != 0)
		        { fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1" /*ID*/, Value = ID.ToString()}); }
		        // variable Name long
		        if(Name_TagID != 0)
		        { fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9" /*Name*/, Value = Name_TagID.ToString()}); }
		        // variable Description long
		        if(Description_TagID != 0)
		        { fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668" /*Description*/, Value = Description_TagID.ToString()}); }
		        // variable Abilities List<Ability>
		        if (Abilities != null)
		        {
		            // The list header is followed by a Count item and then the entries in order.
		            // Load relies on that order, reading the Count item directly after the header.
		            fs.Write(new FSItem('O') { Name = "Abilities", FieldID = "1788D8FE0C024AAB" /*Abilities*/, ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529" /*Ability*/, Hash = ((uint)Abilities.GetHashCode()).ToString() });
		            fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Abilities.Count.ToString()}); 
		            for (int i = 0; i < Abilities.Count; i++)
		            {
		                if (Abilities[i] != null)
		                {
		                    if (Abilities[i].Ability_ObjectID != 0)
		                    {
		                        // A static entry becomes a single item carrying its ID, with no
		                        // body.
		                        fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", StaticID = Abilities[i].Ability_ObjectID.ToString()});
		                    }
		                    else
		                    {
		                        if (!fs.ObjSet.Contains(Abilities[i].GetHashCode()))
		                        {
		                            // The hash is added to ObjSet before the nested save, so a
		                            // cycle back to this ability writes a hash reference instead
		                            // of recursing.
		                            fs.ObjSet.Add(Abilities[i].GetHashCode());
		                            Abilities[i].Save(fs, "Abilities[" + i + "]", "", ((uint)Abilities[i].GetHashCode()).ToString());
		                        }
		                        else
		                        {
		                            // A repeat writes only the hash, which Load resolves to the
		                            // instance registered at the first occurrence.
		                            fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", Hash = ((uint)Abilities[i].GetHashCode()).ToString()});
		                        }
		                    }
		                }
		                else
		                {
		                    // A null entry is a 'P' item with no StaticID or Hash, so Load leaves
		                    // that index null.
		                    fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", Value="null"});
		                }
		            }
		            // The end item carries the list's FieldID; the loader's skip loops look for
		            // it.
		            fs.Write(new FSItem('E') { Name = "Abilities", FieldID = "1788D8FE0C024AAB"});
		        }
		        // variable Effect long
		        if(Effect_TagID != 0)
		        { fs.Write(new FSItem('P') { Name = "Effect", FieldType = "Long", FieldID = "2774E4DEC701B1D7" /*Effect*/, Value = Effect_TagID.ToString()}); }
		        // variable Period int
		        if(Period != 0)
		        { fs.Write(new FSItem('P') { Name = "Period", FieldType = "Int", FieldID = "6682160D5F02705B" /*Period*/, Value = Period.ToString()}); }
		        // variable TriggerImmediately bool
		        if(TriggerImmediately)
		        { fs.Write(new FSItem('P') { Name = "TriggerImmediately", FieldType = "Bool", FieldID = "3F8234E650048A21" /*TriggerImmediately*/, Value = TriggerImmediately.ToString()}); }
		        // variable DefaultValue int
		        if(DefaultValue != 0)
		        { fs.Write(new FSItem('P') { Name = "DefaultValue", FieldType = "Int", FieldID = "77A953F4FA037602" /*DefaultValue*/, Value = DefaultValue.ToString()}); }
		        // variable TokenType ConditionTokenType
		        if (TokenType != null)
		        {
		            // A static TokenType becomes one 'P' item with StaticID. Its ClassID and
		            // FieldID match the loader's case for this field.
		            if (TokenType.ConditionTokenType_ObjectID != 0)
		            {
		                fs.Write(new FSItem('P') { Name = "TokenType", ClassID = "577FCB6CB4060168" /*ConditionTokenType*/, FieldType = "Class", FieldID = "6FA953FA5A0377EE" /*TokenType*/, StaticID = TokenType.ConditionTokenType_ObjectID.ToString()});
		            }
		            else
		            {
		                if (!fs.ObjSet.Contains(TokenType.GetHashCode()))
		                {
		                    fs.ObjSet.Add(TokenType.GetHashCode());
		                    // The nested save gets the field ID as its objID, so its opening item
		                    // carries the FieldID that Load switches on.
		                    TokenType.Save(fs, "TokenType", "6FA953FA5A0377EE", ((uint)TokenType.GetHashCode()).ToString());
		                }
		                else
		                {
		                    // A repeated TokenType writes only its hash along with the class and
		                    // field IDs.
		                    fs.Write(new FSItem('P') { Name = "TokenType", Hash = ((uint)TokenType.GetHashCode()).ToString(), ClassID = "577FCB6CB4060168" /*ConditionTokenType*/, FieldType = "Class", FieldID = "6FA953FA5A0377EE" /*TokenType*/});
		                }
		            }
		        }
		        // Closes this object. Load returns when it reads any 'E' item at this level.
		        fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		    }
		    #endregion SaveStrFunctions
		
		    #region LoadStrFunctions
		    /// <summary>
		    /// Reads the whole file into memory before parsing; a missing file leaves the object
		    /// unchanged.
		    /// </summary>
		    public override void Load(string fileName, ProgressCalc prg = null)
		    {
		        if (System.IO.File.Exists(fileName))
		        {
		            using (var fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
		            {
		                Load(fs);
		            }
		        }
		    }
		
		    /// <summary>
		    /// Lets the loader read from the named file itself.
		    /// </summary>
		    public override void LoadStr(string fileName, ProgressCalc prg = null)
		    {
		        if (System.IO.File.Exists(fileName))
		        {
		            using (var fs = new FileStringLoader(fileName, prg))
		            {
		                Load(fs);
		            }
		        }
		    }
		
		    /// <summary>
		    /// Reads items until an 'E' item or the end of the file and dispatches on FieldID.
		    /// Items whose FieldID matches no case, such as the root opening item, fall through the
		    /// switch and are ignored.
		    /// </summary>
		    public override void Load(FileStringLoader sr)
		    {
		        while (!sr.EndFile)
		        {
		            var data = sr.Read();
		            if (data.Mode == 'E') return;
		            switch (data.FieldID)
		            {
		                case "357FA9A67F0609F1":
		                    {
		                        var item = data;
		                        // A matching field type sets the value. A different type means the
		                        // data does not fit this field, so the loader skips forward to
		                        // this field's end item.
		                        if (item.FieldType == "Long")
		                        {
		                            if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1")
		                                break;
		                            ID = item.AsLong();
		                        }
		                        else
		                        {
		                            // Inside this case FieldID always equals the case label, so
		                            // the skip loop runs, reading until the end item for this
		                            // field ID or the end of the file.
		                            if ((item.Mode != 'E' || item.FieldID == "357FA9A67F0609F1"))
		                            {
		                                do
		                                {
		                                    item = sr.Read();
		                                    if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1")
		                                        break;
		                                } while (!sr.EndFile);
		                            }
		                        }
		                    }
		                    break;
		                case "6F7FA9A2B20607D9":
		                    {
		                        var item = data;
		                        if (item.FieldType == "Long")
		                        {
		                            if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9")
		                                break;
		                            Name_TagID = item.AsLong();
		                        }
		                        else
		                        {
		                            if ((item.Mode != 'E' || item.FieldID == "6F7FA9A2B20607D9"))
		                            {
		                                do
		                                {
		                                    item = sr.Read();
		                                    if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9")
		                                        break;
		                                } while (!sr.EndFile);
		                            }
		                        }
		                    }
		                    break;
		                case "17976768E706B668":
		                    {
		                        var item = data;
		                        if (item.FieldType == "Long")
		                        {
		                            if (item.Mode == 'E' && item.FieldID == "17976768E706B668")
		                                break;
		                            Description_TagID = item.AsLong();
		                        }
		                        else
		                        {
		                            if ((item.Mode != 'E' || item.FieldID == "17976768E706B668"))
		                            {
		                                do
		                                {
		                                    item = sr.Read();
		                                    if (item.Mode == 'E' && item.FieldID == "17976768E706B668")
		                                        break;
		                                } while (!sr.EndFile);
		                            }
		                        }
		                    }
		                    break;
		                case "1788D8FE0C024AAB":
		                    {
		                        var item = data;
		                        // Only a list header with the expected list type, field type and
		                        // class ID is parsed; anything else is skipped to the list's end
		                        // item.
		                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "1580C6FF8F171529")
		                        {
		                            // The Count item comes directly after the header.
		                            item = sr.Read();
		                            // A missing or non-numeric count parses as 0, which gives an
		                            // empty list.
		                            int.TryParse(item.Value, out int max);
		                            // The list is filled with max nulls first, so entries are
		                            // assigned by index and any entry not reached stays null. For
		                            // example, a count of 2 gives [null, null] before the entries
		                            // are read.
		                            Abilities = new List<Ability>(new Ability[max]);
		                            int i = 0;
		                            while (i < max)
		                            {
		                                item = sr.Read();
		                                // An early end item stops the loop, and the indexes not
		                                // reached stay null.
		                                if (item.Mode == 'E' && item.FieldID == "1788D8FE0C024AAB")
		                                    break;
		                                long static_ObjectID = 0;
		                                uint hashObjID = 0;
		                                Ability val = null;
		                                if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
		                                    long.TryParse(item.StaticID, out static_ObjectID);
		                                // Resolution order: the static registry first, then
		                                // objects this loader has already built by hash, and only
		                                // then a new Ability.
		                                if (static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
		                                {
		                                    val = (Ability)ClassCreator.StaticObjects[static_ObjectID];
		                                }
		                                else
		                                {
		                                    if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
		                                        uint.TryParse(item.Hash, out hashObjID);
		                                    if (hashObjID != 0 && sr.Exists(hashObjID))
		                                    {
		                                        val = (Ability)sr.Objects[hashObjID];
		                                    }
		                                    else if (item.Mode != 'P')
		                                    {
		                                        val = new Ability();
		                                        // The new object is registered under its hash before
		                                        // Load reads its body, so repeats and cycles later
		                                        // in the stream get the same instance.
		                                        if (hashObjID != 0)
		                                            sr.Objects[hashObjID] = val;
		                                        // The nested Load consumes items up to the ability's
		                                        // own 'E' item.
		                                        val.Load(sr);
		                                    }
		                                }
		                                Abilities[i] = val;
		                                i++;
		                            }
		                            // After the last entry the list's end item is still unread, so
		                            // this loop consumes it. If the early-exit branch already read
		                            // it, the loop is skipped.
		                            if (item.Mode != 'E' || item.FieldID != "1788D8FE0C024AAB")
		                            {
		                                do
		                                {
		                                    item = sr.Read();
		                                    if (item.Mode == 'E' && item.FieldID == "1788D8FE0C024AAB")
		                                        break;
		                                } while (!sr.EndFile);
		                            }
		                        }
		                        else
		                        {
		                            if ((item.Mode != 'E' || item.FieldID == "1788D8FE0C024AAB"))
		                            {
		                                do
		                                {
		                                    item = sr.Read();
		                                    if (item.Mode == 'E' && item.FieldID == "1788D8FE0C024AAB")
		                                        break;
		                                } while (!sr.EndFile);
		                            }
		                        }
		                    }
		                    break;
		                case "2774E4DEC701B1D7":
		                    {
		                        var item = data;
		                        if (item.FieldType == "Long")
		                        {
		                            if (item.Mode == 'E' && item.FieldID == "2774E4DEC701B1D7")
		                                break;
		                            Effect_TagID = item.AsLong();
		                        }
		                        else
		                        {
		                            if ((item.Mode != 'E' || item.FieldID == "2774E4DEC701B1D7"))
		                            {
		                                do
		                                {
		                                    item = sr.Read();
		                                    if (item.Mode == 'E' && item.FieldID == "2774E4DEC701B1D7")
		                                        break;
		                                } while (!sr.EndFile);
		                            }
		                        }
		                    }
		                    break;
		                case "6682160D5F02705B":
		                    {
		                        var item = data;
		                        if (item.FieldType == "Int")
		                        {
		                            if (item.Mode == 'E' && item.FieldID == "6682160D5F02705B")
		                                break;
		                            Period = item.AsInt();
		                        }
		                        else
		                        {
		                            if ((item.Mode != 'E' || item.FieldID == "6682160D5F02705B"))
		                            {
		                                do
		                                {
		                                    item = sr.Read();
		                                    if (item.Mode == 'E' && item.FieldID == "6682160D5F02705B")
		                                        break;
		                                } while (!sr.EndFile);
		                            }
		                        }
		                    }
		                    break;
		                case "3F8234E650048A21":
		                    {
		                        var item = data;
		                        if (item.FieldType == "Bool")
		                        {
		                            if (item.Mode == 'E' && item.FieldID == "3F8234E650048A21")
		                                break;
		                            TriggerImmediately = item.AsBool();
		                        }
		                        else
		                        {
		                            if ((item.Mode != 'E' || item.FieldID == "3F8234E650048A21"))
		                            {
		                                do
		                                {
		                                    item = sr.Read();
		                                    if (item.Mode == 'E' && item.FieldID == "3F8234E650048A21")
		                                        break;
		                                } while (!sr.EndFile);
		                            }
		                        }
		                    }
		                    break;
		                case "77A953F4FA037602":
		                    {
		                        var item = data;
		                        if (item.FieldType == "Int")
		                        {
		                            if (item.Mode == 'E' && item.FieldID == "77A953F4FA037602")
		                                break;
		                            DefaultValue = item.AsInt();
		                        }
		                        else
		                        {
		                            if ((item.Mode != 'E' || item.FieldID == "77A953F4FA037602"))
		                            {
		                                do
		                                {
		                                    item = sr.Read();
		                                    if (item.Mode == 'E' && item.FieldID == "77A953F4FA037602")
		                                        break;
		                                } while (!sr.EndFile);
		                            }
		                        }
		                    }
		                    break;
		                // Handles both a static or hash 'P' item and a nested 'O' block for
		                // TokenType.
		                case "6FA953FA5A0377EE":
		                    {
		                        var item = data;
		                        if (item.FieldType == "Class" && item.ClassID == "577FCB6CB4060168")
		                        {
		                            // An end item with this field ID has no data, so TokenType is
		                            // left unchanged.
		                            if (item.Mode != 'E' || item.FieldID != "6FA953FA5A0377EE")
		                            {
		                                long static_ObjectID = 0;
		                                uint hashObjID = 0;
		                                ConditionTokenType val = null;
		                                if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
		                                    long.TryParse(item.StaticID, out static_ObjectID);
		                                if (static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
		                                {
		                                    val = (ConditionTokenType)ClassCreator.StaticObjects[static_ObjectID];
		                                }
		                                else
		                                {
		                                    if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
		                                        uint.TryParse(item.Hash, out hashObjID);
		                                    // A hash already known to the loader reuses that
		                                    // instance; otherwise an opening item builds a new
		                                    // ConditionTokenType.
		                                    if (hashObjID != 0 && sr.Exists(hashObjID))
		                                    {
		                                        val = (ConditionTokenType)sr.Objects[hashObjID];
		                                    }
		                                    else if (item.Mode != 'P')
		                                    {
		                                        val = new ConditionTokenType();
		                                        if (hashObjID != 0)
		                                            sr.Objects[hashObjID] = val;
		                                        val.Load(sr);
		                                    }
		                                }
		                                // TokenType is replaced even when nothing resolved, so an
		                                // unknown static ID sets it to null.
		                                TokenType = val;
		                            }
		                        }
		                        else
		                        {
		                            if ((item.Mode != 'E' || item.FieldID == "6FA953FA5A0377EE"))
		                            {
		                                do
		                                {
		                                    item = sr.Read();
		                                    if (item.Mode == 'E' && item.FieldID == "6FA953FA5A0377EE")
		                                        break;
		                                } while (!sr.EndFile);
		                            }
		                        }
		                    }
		                    break;
		            }
		        }
		    }
		    #endregion LoadStrFunctions
		
		    #region LoadModFunctions
		    /// <summary>
		    /// Parses text and applies the "EnviromentalEffectType" object in it as an overlay on
		    /// this instance. The root object is freed in the finally block whether or not the
		    /// overlay throws.
		    /// </summary>
		    public override void LoadMod(string data)
		    {
		        using (var sr = new GStringReader(data))
		        if (sr.RootObject != null)
		        {
		            var jsonItem = sr.RootObject.ReadObject("EnviromentalEffectType");
		            try
		            {
		                // An absent or empty object changes nothing.
		                if (jsonItem != null && jsonItem.Fields != null && jsonItem.Fields.Count > 0)
		                    LoadMod(jsonItem);
		            }
		            catch (Exception e)
		            {
		                throw e;
		            }
		            finally
		            {
		                sr.RootObject.Free();
		            }
		        }
		    }
		
		    /// <summary>
		    /// Overlay: only keys that are present overwrite values, and everything else keeps its
		    /// current value.
		    /// </summary>
		    public override void LoadMod(ReadItem sr)
		    {
		        if (sr == null)
		            return;
		        var objID = (long)0;
		        ReadItem dataItem = null;
		        ReadItem objDataItem = null;
		        if (sr.Exists("ID"))
		            ID = sr.ReadInt64("ID");
		        if (sr.Exists("Name"))
		            Name_TagID = sr.ReadInt64("Name");
		        if (sr.Exists("Description"))
		            Description_TagID = sr.ReadInt64("Description");
		        // variable Abilities List<Ability>
		        objDataItem = sr.ReadObject("Abilities");
		        if (objDataItem != null)
		        {
		            // Each sub-item is matched to an existing ability by StaticObjectID and
		            // patched in place. Sub-items with no StaticObjectID, or with 0, are ignored.
		            foreach (var subItem in objDataItem.Fields)
		            {
		                var saveKey = (long)0;
		                if (subItem.Value.Exists("StaticObjectID"))
		                    saveKey = subItem.Value.ReadInt64("StaticObjectID");
		                if (saveKey != 0)
		                {
		                    Ability obj = null;
		                    foreach (var itm in Abilities)
		                    {
		                        if (itm.Static_ObjectID == saveKey)
		                        {
		                            obj = itm;
		                            break;
		                        }
		                    }
		                    if (obj != null)
		                    {
		                        obj.LoadMod(subItem.Value);
		                    }
		                    else
		                    {
		                        // objDataItem came from reading "Abilities", so this check on the
		                        // parent passes in this branch.
		                        if (sr.Exists("Abilities"))
		                        {
		                            // An unmatched static ability is created, added to the list,
		                            // and registered in both static tables under its ID, so later
		                            // lookups find it.
		                            obj = new Ability();
		                            obj.LoadMod(subItem.Value);
		                            Abilities.Add(obj);
		                            if (subItem.Value.Exists("StaticObjectID"))
		                            {
		                                obj.Ability_ObjectID = subItem.Value.ReadInt64("StaticObjectID");
		                                ClassCreator.StaticObjects[obj.Ability_ObjectID] = obj;
		                                ClassCreator.AllStaticObjects[obj.Ability_ObjectID] = obj;
		                            }
		                        }
		                    }
		                }
		            }
		        }
		        if (sr.Exists("Effect"))
		            Effect_TagID = sr.ReadInt64("Effect");
		        if (sr.Exists("Period"))
		            Period = sr.ReadInt32("Period");
		        if (sr.Exists("TriggerImmediately"))
		            TriggerImmediately = sr.ReadBoolean("TriggerImmediately");
		        if (sr.Exists("DefaultValue"))
		            DefaultValue = sr.ReadInt32("DefaultValue");
		        // With ValueID, TokenType is swapped for the registered instance. Without it, the
		        // current TokenType, or a new one if it is null, is patched in place.
		        if (sr.Exists("TokenType"))
		        {
		            dataItem = sr.ReadObject("TokenType");
		            if (dataItem != null)
		            {
		                if (dataItem.Exists("ValueID"))
		                {
		                    objID = dataItem.ReadInt64("ValueID");
		                    if (objID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objID))
		                    {
		                        TokenType = (ConditionTokenType)ClassCreator.AllStaticObjects[objID];
		                        // Nothing follows in the method, so this return only ends it
		                        // early.
		                        return;
		                    }
		                }
		                else
		                {
		                    if (TokenType == null) TokenType = new ConditionTokenType();
		                    TokenType.LoadMod(dataItem);
		                }
		            }
		        }
		    }
		
		    /// <summary>
		    /// Parses text like LoadMod(string), but applies the narrower InitMod pass.
		    /// </summary>
		    public override void InitMod(string data)
		    {
		        using (var sr = new GStringReader(data))
		        if (sr.RootObject != null)
		        {
		            var jsonItem = sr.RootObject.ReadObject("EnviromentalEffectType");
		            try
		            {
		                if (jsonItem != null && jsonItem.Fields != null && jsonItem.Fields.Count > 0)
		                    InitMod(jsonItem);
		            }
		            catch (Exception e)
		            {
		                throw e;
		            }
		            finally
		            {
		                sr.RootObject.Free();
		            }
		        }
		    }
		
		    /// <summary>
		    /// Reads no scalar fields and creates no abilities. It only passes sub-items to
		    /// existing abilities matched by StaticObjectID, and swaps TokenType for a registered
		    /// instance by ValueID.
		    /// </summary>
		    public override void InitMod(ReadItem sr)
		    {
		        if (sr == null)
		            return;
		        var objID = (long)0;
		        ReadItem dataItem = null;
		        ReadItem objDataItem = null;
		        // variable Abilities List<Ability>
		        objDataItem = sr.ReadObject("Abilities");
		        if (objDataItem != null)
		        {
		            foreach (var subItem in objDataItem.Fields)
		            {
		                var saveKey = (long)0;
		                if (subItem.Value.Exists("StaticObjectID"))
		                    saveKey = subItem.Value.ReadInt64("StaticObjectID");
		                if (saveKey != 0)
		                {
		                    Ability obj = null;
		                    foreach (var itm in Abilities)
		                    {
		                        if (itm.Static_ObjectID == saveKey)
		                        {
		                            obj = itm;
		                            break;
		                        }
		                    }
		                    if (obj != null)
		                    {
		                        obj.InitMod(subItem.Value);
		                    }
		                }
		            }
		        }
		        // A missing or unregistered ValueID leaves TokenType as it was.
		        if (sr.Exists("TokenType"))
		        {
		            dataItem = sr.ReadObject("TokenType");
		            if (dataItem != null)
		            {
		                if (dataItem.Exists("ValueID"))
		                {
		                    objID = dataItem.ReadInt64("ValueID");
		                    if (objID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objID))
		                    {
		                        TokenType = (ConditionTokenType)ClassCreator.AllStaticObjects[objID];
		                    }
		                }
		            }
		        }
		    }
		
		
		    #endregion LoadModFunctions
		
		    #region SerializeFunctions
		    /// <summary>
		    /// An empty tag name falls back to the type name, and the text is returned from a
		    /// writer used only for this call.
		    /// </summary>
		    public override string Serialize(string tag_name)
		    {
		        if( tag_name == "") tag_name = "EnviromentalEffectType";
		        using( var sw = new GStringWriter())
		        {
		            this.Serialize(sw, tag_name);
		            return sw.ToString();
		        }
		    }
		    /// <summary>
		    /// Writes a keyed object. ClassID comes first, because the static Deserialize only
		    /// fills the object when this value matches.
		    /// </summary>
		    public override void Serialize(GStringWriter sw, string tag_name)
		    {
		        if( tag_name == "") tag_name = "EnviromentalEffectType";
		        if( sw == null )
		            sw = new GStringWriter();
		
		        sw.WriteObject(tag_name); // typeName
		        sw.WriteField("ClassID", (long)0x3D860A2B2D077EE0);
		        sw.WriteField("ID", ID);
		        sw.WriteField("Name", Name_TagID);
		        sw.WriteField("Description", Description_TagID);
		        if (Abilities != null)
		        {
		            sw.WriteObject("Abilities"); // List<Ability>
		            sw.WriteField("Count", Abilities.Count);
		            for (int i = 0; i < Abilities.Count; i++)
		            {
		                if (Abilities[i] != null)
		                {
		                    if (Abilities[i].Ability_ObjectID != 0)
		                    {
		                        // A static ability is written as an ObjectID reference only. Null
		                        // entries write nothing, and Deserialize leaves them null through
		                        // its pre-sized list.
		                        sw.WriteField("Abilities[" + i + "].ObjectID", Abilities[i].Ability_ObjectID);
		                    }
		                    else
		                    {
		                        // The hash key is written for every non-static entry, but the body
		                        // only when its hash is not yet in sw.ObjSet, so repeats load back
		                        // as references.
		                        sw.WriteField("Abilities[" + i + "].Hash", Abilities[i].GetHashCode());
		                        if (!sw.ObjSet.Contains(Abilities[i].GetHashCode()))
		                        {
		                            Abilities[i].Serialize( sw, "Abilities[" + i + "]");
		                            sw.ObjSet.Add(Abilities[i].GetHashCode());
		                        }
		                    }
		                }
		            }
		            sw.WriteEndObject("Abilities");
		        }
		        // Unlike Save, these four values are written even when they are zero or false.
		        sw.WriteField("Effect", Effect_TagID);
		        sw.WriteField("Period", Period);
		        sw.WriteField("TriggerImmediately", TriggerImmediately, false);
		        sw.WriteField("DefaultValue", DefaultValue);
		        if (TokenType != null)
		        {
		            // A static token type is written as an ObjectID reference; otherwise a hash,
		            // plus the body on first sight.
		            if (TokenType.ConditionTokenType_ObjectID != 0)
		            {
		                sw.WriteField("TokenType.ObjectID", TokenType.ConditionTokenType_ObjectID);
		            }
		            else
		            {
		                sw.WriteField("TokenType.Hash", TokenType.GetHashCode());
		                if (!sw.ObjSet.Contains(TokenType.GetHashCode()))
		                {
		                    TokenType.Serialize( sw, "TokenType");
		                    sw.ObjSet.Add(TokenType.GetHashCode());
		                }
		            }
		        }
		        sw.WriteEndObject(tag_name);
		    }
		    #endregion SerializeFunctions
		
		    #region DeserializeFunctions
		    /// <summary>
		    /// Returns null when the text has no root or the named object is absent or empty. If
		    /// the ClassID does not match, a new object is still returned, left with its
		    /// constructor values.
		    /// </summary>
		    public static EnviromentalEffectType Deserialize(string data, string tag_name, bool isStatic = false)
		    {
		        if( tag_name == "") tag_name = "EnviromentalEffectType";
		        using (var sr = new GStringReader(data))
		        if (sr.RootObject != null)
		        {
		            var jsonItem = sr.RootObject.ReadObject(tag_name);
		            try
		            {
		                if (jsonItem != null && jsonItem.Fields != null && jsonItem.Fields.Count > 0)
		                {
		                    EnviromentalEffectType obj = new EnviromentalEffectType();
		                    if (jsonItem.ReadInt64("ClassID") == 0x3D860A2B2D077EE0)
		                        obj.Deserialize( jsonItem, isStatic);
		                    return obj;
		                }
		            }
		            catch (Exception e)
		            {
		                throw e;
		            }
		            finally
		            {
		                sr.RootObject.Free();
		            }
		        }
		        return null;
		    }
		
		    /// <summary>
		    /// Fills this object from a keyed item. Abilities and TokenType are reset first, so a
		    /// null item leaves an empty list and no token type.
		    /// </summary>
		    public override void Deserialize(ReadItem sr, bool isStatic = false)
		    {
		        Abilities = new List<Ability>();
		        TokenType = null;
		        if (sr == null)
		            return;
		        var hashObjID = 0;
		        var objID = (long)0;
		        ReadItem objDataItem = null;
		        // The StaticObjectID is read only when isStatic is set, and registered only if no
		        // object already holds that ID, so the first registration wins.
		        if (sr.Exists("StaticObjectID") & isStatic)
		        {
		            EnviromentalEffectType_ObjectID = sr.ReadInt64("StaticObjectID");
		            if( EnviromentalEffectType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(EnviromentalEffectType_ObjectID))
		              ClassCreator.AllStaticObjects[EnviromentalEffectType_ObjectID] = this;
		        }
		        ID = sr.ReadInt64("ID");
		        Name_TagID = sr.ReadInt64("Name");
		        Description_TagID = sr.ReadInt64("Description");
		        // variable Abilities List<Ability>
		        objDataItem = sr.ReadObject("Abilities");
		        if (objDataItem != null)
		        {
		            // The list is pre-sized to Count with nulls. An index with neither an ObjectID
		            // key nor a hash or body key stays null.
		            var max = objDataItem.ReadInt32("Count");
		            Abilities = new List<Ability>(new Ability[max]);
		            for (int i = 0; i < max; i++)
		            {
		                if (objDataItem.Exists("Abilities" + "[" + i + "].ObjectID"))
		                {
		                    objID = objDataItem.ReadInt64("Abilities" + "[" + i + "].ObjectID");
		                    // An ObjectID missing from StaticObjects leaves that entry null.
		                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
		                    {
		                        Abilities[i] = (Ability)ClassCreator.StaticObjects[objID];
		                    }
		                }
		                else if (objDataItem.Exists("Abilities" + "[" + i + "]") || objDataItem.Exists("Abilities" + "[" + i + "].Hash"))
		                {
		                    hashObjID = objDataItem.ReadInt32("Abilities" + "[" + i + "].Hash");
		                    // A hash already resolved by this reader reuses that instance, which
		                    // keeps shared abilities as one object.
		                    if (hashObjID != 0 && objDataItem.StringReader.Exists(hashObjID))
		                    {
		                        Abilities[i] = (Ability)objDataItem.StringReader.Objects[hashObjID];
		                    }
		                    else
		                    {
		                        // Otherwise a new ability is built from the inline body and then
		                        // registered under its hash, so later entries with the same hash
		                        // reuse it.
		                        Abilities[i] = new Ability();
		                        ReadItem ObjDataItem = objDataItem.ReadObject("Abilities" + "[" + i + "]");
		                        Abilities[i].Deserialize(ObjDataItem, isStatic);
		                
		                        if (hashObjID != 0)
		                            objDataItem.StringReader.Objects[hashObjID] = Abilities[i];
		                    }
		                }
		            }
		        }
		        Effect_TagID = sr.ReadInt64("Effect");
		        Period = sr.ReadInt32("Period");
		        TriggerImmediately = sr.ReadBoolean("TriggerImmediately");
		        DefaultValue = sr.ReadInt32("DefaultValue");
		        // TokenType checks an ObjectID first, then a hash or inline body. If neither key
		        // is present, it stays null from the reset at the top.
		        if (sr.Exists("TokenType.ObjectID"))
		        {
		            objID = sr.ReadInt64("TokenType.ObjectID");
		            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
		            {
		                TokenType = (ConditionTokenType)ClassCreator.StaticObjects[objID];
		                return;
		            }
		        }
		        else if (sr.Exists("TokenType") || sr.Exists("TokenType.Hash"))
		        {
		            hashObjID = sr.ReadInt32("TokenType.Hash");
		            if (hashObjID != 0 && sr.StringReader.Exists(hashObjID))
		            {
		                TokenType = (ConditionTokenType)sr.StringReader.Objects[hashObjID];
		                return;
		            }
		            else
		            {
		                // A hash not yet known builds a new token type from the inline body and
		                // registers it under that hash for later references.
		                TokenType = new ConditionTokenType();
		                ReadItem ObjDataItem = sr.ReadObject("TokenType");
		                TokenType.Deserialize(ObjDataItem, isStatic);

		                if (hashObjID != 0)
		                    sr.StringReader.Objects[hashObjID] = TokenType;
		            }
		        }
		    }
		    #endregion DeserializeFunctions
		
		}
}
