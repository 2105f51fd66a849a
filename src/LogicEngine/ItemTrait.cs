/*
 * Holds one trait record and gives it six independent ways to move its state in or out: a
 * positional binary stream, a tagged binary stream whose fields are looked up in a static reader
 * table, a list of dictionaries for packing, FSItem records for Save and Load, a GStringWriter
 * text tree, and LoadMod/InitMod patches. The binary, FSItem and text writers treat a child object
 * the same way. A child with a non-zero static ID is written as that ID and looked up in
 * ClassCreator's registries on read; any other child is written in full once per writer and as a
 * hash after that. The positional reader must consume fields in exactly the order SerializeBin
 * writes them, while the other readers match fields by key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace LogicEngine
{
	/// <summary>
	/// Implements IPackable through PackObject and Pack, and IClonable through the three clone
	/// methods, all of which build through the copy constructor. Apart from ItemType, the fields
	/// read and written here (FemaleName_TagID, Modifiers, Abilities and the rest) are inherited.
	/// Changing any of them means keeping every serializer in this class in step.
	/// </summary>
	public class ItemTrait : Trait,IPackable,IClonable
	{
		/// <summary>
		/// Raised only by the parameterless constructor, so it fires for objects built by UnPack,
		/// DeserializeObject, DeserializeObjectVersionSafe and the static Deserialize before any
		/// field is filled. The copy constructor does not chain to it, so clones are not reported.
		/// </summary>
		public static System.Action<ItemTrait> OnObjectCreated;
		/// <summary>
		/// Index of this object's dictionary in the packList of the pass stamped in Pack_ID; Pack
		/// returns it as the reference for every later visit in that same pass.
		/// </summary>
		public int Pack_Num;
		/// <summary>
		/// Pass id of the last Pack that visited this object. Comparing it with the current packID
		/// is how Pack tells a repeat visit from a first one, so values left from earlier passes do
		/// no harm as long as each new pass uses a different id.
		/// </summary>
		public long Pack_ID;
		/// <summary>
		/// Backing value of Static_ObjectID. Deserialize sets it from StaticObjectID when isStatic
		/// is true. Pack writes a static reference only when this value is non-zero and registered
		/// in ClassCreator.StaticObjects.
		/// </summary>
		public long ItemTrait_ObjectID;
		/// <summary>
		/// Field readers for the tagged binary format, built once by the static constructor. Each
		/// reader is stored under two string keys, the numeric-hash form and the name-and-type
		/// form, so DeserializeFieldVersionSafe can fall back from one to the other.
		/// </summary>
		private static Dictionary<string, DReadItemTraitField> ReadField;
		
		/// <summary>
		/// Declared here rather than inherited; every writer in this class emits it as the last
		/// field.
		/// </summary>
		public clItemType ItemType;
		
		/// <summary>
		/// Signature of the ReadField entries: read one field's value from the reader and store it
		/// on the given object.
		/// </summary>
		private delegate void DReadItemTraitField(GBufferReader br,ItemTrait obj);
		/// <summary>
		/// Plain auto-property; none of the serializers in this class write or read it.
		/// </summary>
		public override string EditorObjectName
		{
			get;
			set;
		}
		/// <summary>
		/// Pack reads this value to choose between a static reference and a full entry.
		/// </summary>
		public override long Static_ObjectID{ get{return ItemTrait_ObjectID;}}
		static ItemTrait()
		{
			// Filled before any instance exists. Each entry must read exactly the bytes
			// SerializeBinVersionSafe wrote for its field, because DeserializeFieldVersionSafe
			// does not move to the field's end offset after a known field.
			ReadField = new Dictionary<string,DReadItemTraitField>();
			// FemaleName is stored as its tag id, not as text.
			ReadField[Utils.GetHash("FemaleName","long")]=ReadField[Utils.GetHash(6170942530940126665,8)]=delegate(GBufferReader br,ItemTrait obj){
				obj.FemaleName_TagID=br.ReadInt64();
			};
			// Decodes a list as the tagged writer emits it. A count of -1 restores null rather
			// than an empty list. Each element starts with an int tag: -1 is a null slot, -2 is
			// followed by a long static ID, and any other value is the object's hash in this
			// stream. Slots that held one object when written share one instance after reading,
			// because a repeated hash reuses the instance already built.
			ReadField[Utils.GetHash("Modifiers","List<EncounterModifier>")]=ReadField[Utils.GetHash(6098436486784021007,6162353374760494304)]=delegate(GBufferReader br,ItemTrait obj){
				int iType=0, iCount=0;
				iCount = br.ReadInt32();
				if (iCount==-1){
					obj.Modifiers=null;
				}else{
					obj.Modifiers = new List<EncounterModifier>();
					for(int i=0;i<iCount;i++){
						iType = br.ReadInt32();
						if(iType==-1)
						{
							obj.Modifiers.Add(null);
						}
						else if(iType==-2)
						{
							long lClassID=br.ReadInt64();
							// A static ID of zero, or one not registered at load time, yields a
							// null slot, so the registry must be filled before this field is read.
							if(lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID))
							{
								obj.Modifiers.Add((EncounterModifier)ClassCreator.StaticObjects[lClassID]);
							}else{
								obj.Modifiers.Add(null);
							}
						}
						else
						{
							// A hash already seen in this reader is reused; only its first
							// occurrence carries a body.
							if (br.ContainReadObject(iType))
							{
								obj.Modifiers.Add((EncounterModifier)br.GetReadObject(iType));
							}else{
								// First occurrence: the body starts with a class-name string,
								// which ClassCreator.Create turns into an instance. If Create
								// returns null or a type other than EncounterModifier, a null slot
								// is added and the body is left unread.
								EncounterModifier tm = ClassCreator.Create(br.ReadString()) as EncounterModifier;
								if (tm!=null){
									// Registered before its own fields are read, so a nested
									// reference back to this hash resolves to the same half-built
									// instance instead of building another.
									br.AddToReadObject(iType,tm);
									tm.DeserializeBinVersionSafe(br);
								}
								obj.Modifiers.Add(tm);
							}
						}
					}
					
				}
			};
			// Single-reference form of the same tag scheme, with no count: -1 is null, -2 is a
			// static ID, and anything else is a stream hash.
			ReadField[Utils.GetHash("Progression","ProgressionGroup")]=ReadField[Utils.GetHash(7320464801128649833,934506499299020923)]=delegate(GBufferReader br,ItemTrait obj){
				int iType = 0;
				iType = br.ReadInt32();
				if (iType==-1)
				{
					obj.Progression = null;
				}else if(iType==-2)
				{
					long lClassID=br.ReadInt64();
					if(lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID))
					{
						obj.Progression = (ProgressionGroup)ClassCreator.StaticObjects[lClassID];
					}else{
						obj.Progression = null;
					}
				}
				else
				{
					if (br.ContainReadObject(iType))
					{
						obj.Progression = (ProgressionGroup)br.GetReadObject(iType);
					}else{
						obj.Progression = ClassCreator.Create(br.ReadString()) as ProgressionGroup;
						if (obj.Progression!=null){
							br.AddToReadObject(iType,obj.Progression);
							obj.Progression.DeserializeBinVersionSafe(br);
						}
					}
				}
			};
			// Same element scheme as Modifiers, typed as Ability.
			ReadField[Utils.GetHash("Abilities","List<Ability>")]=ReadField[Utils.GetHash(6274837781407683682,1549457072735065385)]=delegate(GBufferReader br,ItemTrait obj){
				int iType=0, iCount=0;
				iCount = br.ReadInt32();
				if (iCount==-1){
					obj.Abilities=null;
				}else{
					obj.Abilities = new List<Ability>();
					for(int i=0;i<iCount;i++){
						iType = br.ReadInt32();
						if(iType==-1)
						{
							obj.Abilities.Add(null);
						}
						else if(iType==-2)
						{
							long lClassID=br.ReadInt64();
							if(lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID))
							{
								obj.Abilities.Add((Ability)ClassCreator.StaticObjects[lClassID]);
							}else{
								obj.Abilities.Add(null);
							}
						}
						else
						{
							if (br.ContainReadObject(iType))
							{
								obj.Abilities.Add((Ability)br.GetReadObject(iType));
							}else{
								Ability tm = ClassCreator.Create(br.ReadString()) as Ability;
								if (tm!=null){
									br.AddToReadObject(iType,tm);
									tm.DeserializeBinVersionSafe(br);
								}
								obj.Abilities.Add(tm);
							}
						}
					}
					
				}
			};
			// Same element scheme, typed as FaceChange; the list field and its element type share
			// that name.
			ReadField[Utils.GetHash("FaceChange","List<FaceChange>")]=ReadField[Utils.GetHash(4549130985240920714,2875857494914205074)]=delegate(GBufferReader br,ItemTrait obj){
				int iType=0, iCount=0;
				iCount = br.ReadInt32();
				if (iCount==-1){
					obj.FaceChange=null;
				}else{
					obj.FaceChange = new List<FaceChange>();
					for(int i=0;i<iCount;i++){
						iType = br.ReadInt32();
						if(iType==-1)
						{
							obj.FaceChange.Add(null);
						}
						else if(iType==-2)
						{
							long lClassID=br.ReadInt64();
							if(lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID))
							{
								obj.FaceChange.Add((FaceChange)ClassCreator.StaticObjects[lClassID]);
							}else{
								obj.FaceChange.Add(null);
							}
						}
						else
						{
							if (br.ContainReadObject(iType))
							{
								obj.FaceChange.Add((FaceChange)br.GetReadObject(iType));
							}else{
								FaceChange tm = ClassCreator.Create(br.ReadString()) as FaceChange;
								if (tm!=null){
									br.AddToReadObject(iType,tm);
									tm.DeserializeBinVersionSafe(br);
								}
								obj.FaceChange.Add(tm);
							}
						}
					}
					
				}
			};
			// A plain int; the reader advances exactly past the value.
			ReadField[Utils.GetHash("DefaultDuration","int")]=ReadField[Utils.GetHash(5630014048427974224,1)]=delegate(GBufferReader br,ItemTrait obj){
				obj.DefaultDuration=br.ReadInt32();
			};
			// Same element scheme, typed as StatInt.
			ReadField[Utils.GetHash("ChangeStat","List<StatInt>")]=ReadField[Utils.GetHash(4027302739049516529,5123965535469926525)]=delegate(GBufferReader br,ItemTrait obj){
				int iType=0, iCount=0;
				iCount = br.ReadInt32();
				if (iCount==-1){
					obj.ChangeStat=null;
				}else{
					obj.ChangeStat = new List<StatInt>();
					for(int i=0;i<iCount;i++){
						iType = br.ReadInt32();
						if(iType==-1)
						{
							obj.ChangeStat.Add(null);
						}
						else if(iType==-2)
						{
							long lClassID=br.ReadInt64();
							if(lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID))
							{
								obj.ChangeStat.Add((StatInt)ClassCreator.StaticObjects[lClassID]);
							}else{
								obj.ChangeStat.Add(null);
							}
						}
						else
						{
							if (br.ContainReadObject(iType))
							{
								obj.ChangeStat.Add((StatInt)br.GetReadObject(iType));
							}else{
								StatInt tm = ClassCreator.Create(br.ReadString()) as StatInt;
								if (tm!=null){
									br.AddToReadObject(iType,tm);
									tm.DeserializeBinVersionSafe(br);
								}
								obj.ChangeStat.Add(tm);
							}
						}
					}
					
				}
			};
			// Same element scheme, typed as TraitGroup.
			ReadField[Utils.GetHash("Groups","List<TraitGroup>")]=ReadField[Utils.GetHash(8472232804892128655,2275279621849198821)]=delegate(GBufferReader br,ItemTrait obj){
				int iType=0, iCount=0;
				iCount = br.ReadInt32();
				if (iCount==-1){
					obj.Groups=null;
				}else{
					obj.Groups = new List<TraitGroup>();
					for(int i=0;i<iCount;i++){
						iType = br.ReadInt32();
						if(iType==-1)
						{
							obj.Groups.Add(null);
						}
						else if(iType==-2)
						{
							long lClassID=br.ReadInt64();
							if(lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID))
							{
								obj.Groups.Add((TraitGroup)ClassCreator.StaticObjects[lClassID]);
							}else{
								obj.Groups.Add(null);
							}
						}
						else
						{
							if (br.ContainReadObject(iType))
							{
								obj.Groups.Add((TraitGroup)br.GetReadObject(iType));
							}else{
								TraitGroup tm = ClassCreator.Create(br.ReadString()) as TraitGroup;
								if (tm!=null){
									br.AddToReadObject(iType,tm);
									tm.DeserializeBinVersionSafe(br);
								}
								obj.Groups.Add(tm);
							}
						}
					}
					
				}
			};
			// Int fields such as ScoreCost and MaxStacks are read raw; unlike Save, the tagged
			// writer emits them even when they are zero.
			ReadField[Utils.GetHash("ScoreCost","int")]=ReadField[Utils.GetHash(2866440950346224721,1)]=delegate(GBufferReader br,ItemTrait obj){
				obj.ScoreCost=br.ReadInt32();
			};
			ReadField[Utils.GetHash("MaxStacks","int")]=ReadField[Utils.GetHash(6914706853537096443,1)]=delegate(GBufferReader br,ItemTrait obj){
				obj.MaxStacks=br.ReadInt32();
			};
			// ID is restored as written; only the copy constructor replaces it with a fresh value.
			ReadField[Utils.GetHash("ID","long")]=ReadField[Utils.GetHash(3854986338613201393,8)]=delegate(GBufferReader br,ItemTrait obj){
				obj.ID=br.ReadInt64();
			};
			ReadField[Utils.GetHash("Name","long")]=ReadField[Utils.GetHash(8034326776488789977,8)]=delegate(GBufferReader br,ItemTrait obj){
				obj.Name_TagID=br.ReadInt64();
			};
			ReadField[Utils.GetHash("Description","long")]=ReadField[Utils.GetHash(1699941084605888104,8)]=delegate(GBufferReader br,ItemTrait obj){
				obj.Description_TagID=br.ReadInt64();
			};
			// ItemType uses the single-reference scheme.
			ReadField[Utils.GetHash("ItemType","clItemType")]=ReadField[Utils.GetHash(2820162946569693929,1405742100731796767)]=delegate(GBufferReader br,ItemTrait obj){
				int iType = 0;
				iType = br.ReadInt32();
				if (iType==-1)
				{
					obj.ItemType = null;
				}else if(iType==-2)
				{
					long lClassID=br.ReadInt64();
					if(lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID))
					{
						obj.ItemType = (clItemType)ClassCreator.StaticObjects[lClassID];
					}else{
						obj.ItemType = null;
					}
				}
				else
				{
					if (br.ContainReadObject(iType))
					{
						obj.ItemType = (clItemType)br.GetReadObject(iType);
					}else{
						obj.ItemType = ClassCreator.Create(br.ReadString()) as clItemType;
						if (obj.ItemType!=null){
							br.AddToReadObject(iType,obj.ItemType);
							obj.ItemType.DeserializeBinVersionSafe(br);
						}
					}
				}
			};
			
		}
		
		public ItemTrait()
		{
			if (OnObjectCreated!=null){ OnObjectCreated(this);}
		}
		/// <summary>
		/// Forwards only the list, so the base method runs with its own default for goInDeep rather
		/// than the caller's value; nothing is added beyond the base call.
		/// </summary>
		override public void GetFieldList(List<object> list,bool goInDeep = false)
		{
			base.GetFieldList(list);
		}
		
		/// <summary>
		/// Passes goInDeep through unchanged.
		/// </summary>
		public override void GetAbilityFieldList(List<object> list,bool goInDeep = false){
			base.GetAbilityFieldList(list, goInDeep);
		}
		~ItemTrait()
		{
		}
		
		/// <summary>
		/// Shallow copy: the list instances and the referenced objects are shared with obj, so a
		/// later change to one list shows in both. The lists, Progression, DefaultDuration,
		/// ScoreCost, MaxStacks, ID and ItemType are assigned by reference or value. A null obj
		/// leaves this object unchanged.
		/// </summary>
		public void CopyFrom(ItemTrait obj)
		{
			if(obj!=null){
				Modifiers = obj.Modifiers;
				Progression = obj.Progression;
				Abilities = obj.Abilities;
				FaceChange = obj.FaceChange;
				DefaultDuration = obj.DefaultDuration;
				ChangeStat = obj.ChangeStat;
				Groups = obj.Groups;
				ScoreCost = obj.ScoreCost;
				MaxStacks = obj.MaxStacks;
				ID = obj.ID;
				ItemType = obj.ItemType;
			}
		}
		/// <summary>
		/// Copy constructor behind all clone methods. Each list becomes a new list of the same
		/// length with nulls kept in place. Modifiers, Abilities and ChangeStat elements that are
		/// not registered statics are copied through their own copy constructors. FaceChange and
		/// Groups elements, Progression and ItemType are shared with obj. A null obj gives an
		/// object with default fields, and OnObjectCreated is not raised.
		/// </summary>
		public  ItemTrait(ItemTrait obj)
		{
			if(obj!=null){
				this.FemaleName_TagID = obj.FemaleName_TagID;
				if (obj.Modifiers!=null){
					this.Modifiers= new List<EncounterModifier>();
					for(int i=0;i<obj.Modifiers.Count;i++){
						if (obj.Modifiers[i]!=null){
							// Registered static objects are shared rather than copied, keeping one
							// instance per static ID. The lookup uses the element's
							// Static_ObjectID, so an element whose ID is 0 is copied unless 0
							// itself is registered.
							if(ClassCreator.StaticObjects.ContainsKey(obj.Modifiers[i].Static_ObjectID))
							{
								this.Modifiers.Add((EncounterModifier)obj.Modifiers[i]);
							}
							else
							{
								this.Modifiers.Add(new EncounterModifier(obj.Modifiers[i]));
							}
						}else{
							this.Modifiers.Add(null);
						}
					}
				}else{
					this.Modifiers=null;
				}
				if (obj.Progression!=null){
					if(ClassCreator.StaticObjects.ContainsKey(obj.Progression.Static_ObjectID))
					{
						this.Progression=(ProgressionGroup)obj.Progression;
					}
					else
					{
						this.Progression=(ProgressionGroup)obj.Progression;
					}
				}else{
					this.Progression=null;
				}
				if (obj.Abilities!=null){
					this.Abilities= new List<Ability>();
					for(int i=0;i<obj.Abilities.Count;i++){
						if (obj.Abilities[i]!=null){
							if(ClassCreator.StaticObjects.ContainsKey(obj.Abilities[i].Static_ObjectID))
							{
								this.Abilities.Add((Ability)obj.Abilities[i]);
							}
							else
							{
								this.Abilities.Add(new Ability(obj.Abilities[i]));
							}
						}else{
							this.Abilities.Add(null);
						}
					}
				}else{
					this.Abilities=null;
				}
				if (obj.FaceChange!=null){
					this.FaceChange= new List<FaceChange>();
					for(int i=0;i<obj.FaceChange.Count;i++){
						if (obj.FaceChange[i]!=null){
							if(ClassCreator.StaticObjects.ContainsKey(obj.FaceChange[i].Static_ObjectID))
							{
								this.FaceChange.Add((FaceChange)obj.FaceChange[i]);
							}
							else
							{
								this.FaceChange.Add((FaceChange)obj.FaceChange[i]);
							}
						}else{
							this.FaceChange.Add(null);
						}
					}
				}else{
					this.FaceChange=null;
				}
				this.DefaultDuration = obj.DefaultDuration;
				if (obj.ChangeStat!=null){
					this.ChangeStat= new List<StatInt>();
					for(int i=0;i<obj.ChangeStat.Count;i++){
						if (obj.ChangeStat[i]!=null){
							if(ClassCreator.StaticObjects.ContainsKey(obj.ChangeStat[i].Static_ObjectID))
							{
								this.ChangeStat.Add((StatInt)obj.ChangeStat[i]);
							}
							else
							{
								this.ChangeStat.Add(new StatInt(obj.ChangeStat[i]));
							}
						}else{
							this.ChangeStat.Add(null);
						}
					}
				}else{
					this.ChangeStat=null;
				}
				if (obj.Groups!=null){
					this.Groups= new List<TraitGroup>();
					for(int i=0;i<obj.Groups.Count;i++){
						if (obj.Groups[i]!=null){
							if(ClassCreator.StaticObjects.ContainsKey(obj.Groups[i].Static_ObjectID))
							{
								this.Groups.Add((TraitGroup)obj.Groups[i]);
							}
							else
							{
								this.Groups.Add((TraitGroup)obj.Groups[i]);
							}
						}else{
							this.Groups.Add(null);
						}
					}
				}else{
					this.Groups=null;
				}
				this.ScoreCost = obj.ScoreCost;
				this.MaxStacks = obj.MaxStacks;
				// The clone takes a new ID from Uin.NewUIN instead of obj.ID; every other scalar
				// is copied as is.
				this.ID = Uin.NewUIN;
				this.Name_TagID = obj.Name_TagID;
				this.Description_TagID = obj.Description_TagID;
				if (obj.ItemType!=null){
					if(ClassCreator.StaticObjects.ContainsKey(obj.ItemType.Static_ObjectID))
					{
						this.ItemType = (clItemType)obj.ItemType;
					}
					else
					{
						this.ItemType = (clItemType)obj.ItemType;
					}
				}else{
					this.ItemType=null;
				}
			}
		}
		/// <summary>
		/// ItemType is dereferenced without a null check, so Clear on an object without an ItemType
		/// throws before base.Clear runs. Clearing ItemType also affects every object sharing that
		/// instance, including clones made by the copy constructor.
		/// </summary>
		public override void Clear()
		{
			ItemType.Clear();
			base.Clear();
		}
		/// <summary>
		/// Clone, CloneObject and CloneParent differ only in return type; all three build through
		/// the copy constructor.
		/// </summary>
		public ItemTrait Clone()
		{
			return new ItemTrait (this);
		}
		public object CloneObject()
		{
			return new ItemTrait (this);
		}
		
		public Trait CloneParent()
		{
			return new ItemTrait (this);
		}
		
		/// <summary>
		/// Starts a fresh pack pass. The tick count serves as a pass id different from the Pack_ID
		/// stamps left by earlier passes. The root's entry is the first one added, which is where
		/// UnPackObject starts reading.
		/// </summary>
		public override List<Dictionary<string,object>> PackObject()
		{
			List<Dictionary<string,object>> packList = new List<Dictionary<string, object>>();
			long packID = DateTime.Now.Ticks;
			Pack(packList,packID);
			return packList;
		}
		
		/// <summary>
		/// Returns a reference string made of the class name, '#', and a number. A registered
		/// static object returns its static ID. An object already visited in this pass returns its
		/// Pack_Num. Otherwise a new dictionary is appended and its index returned. For example, an
		/// ItemTrait packed at index 3 is referenced as ItemTrait#3 by every later slot that points
		/// to it in the same pass.
		/// </summary>
		public override object Pack(List<Dictionary<string,object>> packList,long packID)
		{
			string className = GetType().Name;
			// The static branch needs both a non-zero ID and registration; an unregistered
			// non-zero ID falls through and is packed in full.
			if (Static_ObjectID!=0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			{
				return className+"#"+Static_ObjectID;
			}else
			if (Pack_ID==packID)
			{
			return className+"#"+Pack_Num;
			}
			Dictionary<string,object> packItem = new Dictionary<string, object>();
			int itemIndex = Global.AddItem(packList,packItem);
			// Stamped before any child is packed, so a child that points back here during
			// recursion gets the index reference instead of packing this object again.
			Pack_ID = packID;
			Pack_Num = itemIndex;
			packItem["Pack_Num"] = itemIndex;
			// Presence is decided by the resolved FemaleName property, but the value stored is the
			// tag id as a decimal string, which UnPack converts back with Convert.ToInt64.
			if(FemaleName!=null)
			{
				packItem["FemaleName"] = FemaleName_TagID.ToString();
			}
			// Each element's own Pack returns its reference string, so the list holds references
			// in slot order. Elements are dereferenced without a null check, so lists packed here
			// must not contain null slots.
			if (Modifiers!=null)
			{
				List<object> tempList = new List<object>();
				foreach(EncounterModifier itemModifiers in Modifiers)
					tempList.Add(itemModifiers.Pack(packList,packID));
				packItem["Modifiers"] = tempList;
			}
			if (Progression!=null) packItem["Progression"] = Progression.Pack(packList,packID);
			if (Abilities!=null)
			{
				List<object> tempList = new List<object>();
				foreach(Ability itemAbilities in Abilities)
					tempList.Add(itemAbilities.Pack(packList,packID));
				packItem["Abilities"] = tempList;
			}
			if (FaceChange!=null)
			{
				List<object> tempList = new List<object>();
				foreach(FaceChange itemFaceChange in FaceChange)
					tempList.Add(itemFaceChange.Pack(packList,packID));
				packItem["FaceChange"] = tempList;
			}
			// A zero DefaultDuration or ScoreCost is left out, and UnPack then keeps the default.
			// MaxStacks and ID are written every time.
			if(DefaultDuration!=0)
			{
				packItem["DefaultDuration"] = DefaultDuration;
			}
			if (ChangeStat!=null)
			{
				List<object> tempList = new List<object>();
				foreach(StatInt itemChangeStat in ChangeStat)
					tempList.Add(itemChangeStat.Pack(packList,packID));
				packItem["ChangeStat"] = tempList;
			}
			if (Groups!=null)
			{
				List<object> tempList = new List<object>();
				foreach(TraitGroup itemGroups in Groups)
					tempList.Add(itemGroups.Pack(packList,packID));
				packItem["Groups"] = tempList;
			}
			if(ScoreCost!=0)
			{
				packItem["ScoreCost"] = ScoreCost;
			}
			packItem["MaxStacks"] = MaxStacks;
			packItem["ID"] = ID.ToString();
			if(Name!=null)
			{
				packItem["Name"] = Name_TagID.ToString();
			}
			if(Description!=null)
			{
				packItem["Description"] = Description_TagID.ToString();
			}
			if (ItemType!=null) packItem["ItemType"] = ItemType.Pack(packList,packID);
			return className+"#"+itemIndex;
		}
		
		/// <summary>
		/// Returns null for a null or empty list or a null first entry. Otherwise it unpacks the
		/// root at index 0 with a fresh identity map, so objects are shared only within this call.
		/// </summary>
		public static ItemTrait UnPackObject(List<Dictionary<string,object>> packList)
		{
			if (packList!=null && packList.Count>0 && packList[0]!=null)
			{
			Dictionary<int, object> objList = new Dictionary<int, object>();
			return (ItemTrait)UnPack(packList,0,objList);
			}
			return null;
		}
		/// <summary>
		/// Decodes an id. A value whose upper 32 bits are non-zero is a static ID looked up in
		/// ClassCreator.StaticObjects; anything else is an index into packList. For example, id 5
		/// reads packList[5], while 1L&lt;&lt;32 is looked up as a static ID, and negative ids also
		/// take the static path. An unknown static ID or an index past the end returns null, so
		/// static IDs must not fit in 32 bits if they are to be told apart from indexes.
		/// </summary>
		public static object UnPack(List<Dictionary<string,object>> packList,long id,Dictionary<int, object> objList)
		{
			if (id>>32 != 0)
			{
				if(ClassCreator.StaticObjects.ContainsKey(id))
				{
					return ClassCreator.StaticObjects[id];
				}
			}else{
				int index = (int)id;
				object obj;
				// Already built in this call: the same instance is returned, so shared and cyclic
				// references stay shared.
				if (objList.TryGetValue(index,out obj))
				{
					return obj;
				}else
				if (index < packList.Count)
				{
					Dictionary<string,object> packItem = packList[index];
					ItemTrait item = new ItemTrait();
					// Registered before its fields are filled, matching Pack's stamp-first order,
					// so a child pointing back here resolves to this instance.
					objList[index] = item;
					// Values pass through Convert, so both numbers and the decimal strings Pack
					// writes for ids are accepted.
					if(packItem.TryGetValue("Pack_Num",out obj))
						item.Pack_Num = Convert.ToInt32(obj);
					if(packItem.TryGetValue("FemaleName",out obj))
						item.FemaleName_TagID = Convert.ToInt64(obj);
					if(packItem.TryGetValue("Modifiers",out obj))
					{
						// The stored value must be a List<object> of references; any other
						// collection type throws InvalidCastException here.
						List<object> tempList = (List<object>)obj;
						item.Modifiers = new List<EncounterModifier>(tempList.Count);
						foreach(object itemModifiers in tempList)
							item.Modifiers.Add((EncounterModifier)ClassCreator.UnPack(itemModifiers,packList,objList));
					}
					if(packItem.TryGetValue("Progression",out obj))
						item.Progression = (ProgressionGroup)ClassCreator.UnPack(obj,packList,objList);
					if(packItem.TryGetValue("Abilities",out obj))
					{
						List<object> tempList = (List<object>)obj;
						item.Abilities = new List<Ability>(tempList.Count);
						foreach(object itemAbilities in tempList)
							item.Abilities.Add((Ability)ClassCreator.UnPack(itemAbilities,packList,objList));
					}
					if(packItem.TryGetValue("FaceChange",out obj))
					{
						List<object> tempList = (List<object>)obj;
						item.FaceChange = new List<FaceChange>(tempList.Count);
						foreach(object itemFaceChange in tempList)
							item.FaceChange.Add((FaceChange)ClassCreator.UnPack(itemFaceChange,packList,objList));
					}
					if(packItem.TryGetValue("DefaultDuration",out obj))
						item.DefaultDuration = Convert.ToInt32(obj);
					if(packItem.TryGetValue("ChangeStat",out obj))
					{
						List<object> tempList = (List<object>)obj;
						item.ChangeStat = new List<StatInt>(tempList.Count);
						foreach(object itemChangeStat in tempList)
							item.ChangeStat.Add((StatInt)ClassCreator.UnPack(itemChangeStat,packList,objList));
					}
					if(packItem.TryGetValue("Groups",out obj))
					{
						List<object> tempList = (List<object>)obj;
						item.Groups = new List<TraitGroup>(tempList.Count);
						foreach(object itemGroups in tempList)
							item.Groups.Add((TraitGroup)ClassCreator.UnPack(itemGroups,packList,objList));
					}
					if(packItem.TryGetValue("ScoreCost",out obj))
						item.ScoreCost = Convert.ToInt32(obj);
					if(packItem.TryGetValue("MaxStacks",out obj))
						item.MaxStacks = Convert.ToInt32(obj);
					if(packItem.TryGetValue("ID",out obj))
						item.ID = Convert.ToInt64(obj);
					if(packItem.TryGetValue("Name",out obj))
						item.Name_TagID = Convert.ToInt64(obj);
					if(packItem.TryGetValue("Description",out obj))
						item.Description_TagID = Convert.ToInt64(obj);
					if(packItem.TryGetValue("ItemType",out obj))
						item.ItemType = (clItemType)ClassCreator.UnPack(obj,packList,objList);
					return item;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Writes the positional bytes straight to the file, replacing any existing content.
		/// </summary>
		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName,SerializeBin());
		}
		
		/// <summary>
		/// Same bytes compressed with Utils.CompressData; DeserializeFromBinFileZip reads them
		/// back.
		/// </summary>
		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName,Utils.CompressData(SerializeBin()));
		}
		public override byte[] SerializeBin(){
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		
		public override byte[] SerializeBinZip(){
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Positional format: the class name, then every field in a fixed order with no names or
		/// lengths. DeserializeBin must read the same fields in the same order, so any change here
		/// must be made there too. A child is written as -1 for null, as -2 plus its static ID, or
		/// as its HashID. The body follows the HashID only the first time that hash appears in this
		/// writer.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			// DeserializeBin(byte[]) reads and discards this string; when this object is nested,
			// the parent's reader passes it to ClassCreator.Create instead.
			bw.Write("ItemTrait");
			bw.Write(FemaleName_TagID);
			if (Modifiers==null)
			{
				bw.Write((int)-1);
			}else{
				bw.Write(Modifiers.Count);
				for(int i=0;i<Modifiers.Count;i++){
					if (Modifiers[i]==null)
					{
						bw.Write((int)-1);
					}else if(Modifiers[i].Static_ObjectID!=0)
					{
						// Any non-zero static ID is written as a reference, registered or not; a
						// reader that cannot find the ID in ClassCreator.StaticObjects turns it
						// into null.
						bw.Write((int)-2);
						bw.Write(Modifiers[i].Static_ObjectID);
					}
					else
					{
						// Duplicates are removed by HashID per writer. If the same modifier sits
						// in two slots, the first writes its hash and body and the second writes
						// only the hash. The reader's ContainReadObject check then maps both slots
						// to one instance.
						int hash = Modifiers[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							Modifiers[i].SerializeBin(bw);
						}
					}
				}
			}
			if (Progression==null)
			{
				bw.Write((int)-1);
			}else if(Progression.Static_ObjectID!=0)
			{
				bw.Write((int)-2);
				bw.Write(Progression.Static_ObjectID);
			}
			else
			{
				int hash = Progression.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					Progression.SerializeBin(bw);
				}
			}
			if (Abilities==null)
			{
				bw.Write((int)-1);
			}else{
				bw.Write(Abilities.Count);
				for(int i=0;i<Abilities.Count;i++){
					if (Abilities[i]==null)
					{
						bw.Write((int)-1);
					}else if(Abilities[i].Static_ObjectID!=0)
					{
						bw.Write((int)-2);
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
			if (FaceChange==null)
			{
				bw.Write((int)-1);
			}else{
				bw.Write(FaceChange.Count);
				for(int i=0;i<FaceChange.Count;i++){
					if (FaceChange[i]==null)
					{
						bw.Write((int)-1);
					}else if(FaceChange[i].Static_ObjectID!=0)
					{
						bw.Write((int)-2);
						bw.Write(FaceChange[i].Static_ObjectID);
					}
					else
					{
						int hash = FaceChange[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							FaceChange[i].SerializeBin(bw);
						}
					}
				}
			}
			// Scalars are written every time in this format, unlike Save, which leaves out zeros.
			bw.Write(DefaultDuration);
			if (ChangeStat==null)
			{
				bw.Write((int)-1);
			}else{
				bw.Write(ChangeStat.Count);
				for(int i=0;i<ChangeStat.Count;i++){
					if (ChangeStat[i]==null)
					{
						bw.Write((int)-1);
					}else if(ChangeStat[i].Static_ObjectID!=0)
					{
						bw.Write((int)-2);
						bw.Write(ChangeStat[i].Static_ObjectID);
					}
					else
					{
						int hash = ChangeStat[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							ChangeStat[i].SerializeBin(bw);
						}
					}
				}
			}
			if (Groups==null)
			{
				bw.Write((int)-1);
			}else{
				bw.Write(Groups.Count);
				for(int i=0;i<Groups.Count;i++){
					if (Groups[i]==null)
					{
						bw.Write((int)-1);
					}else if(Groups[i].Static_ObjectID!=0)
					{
						bw.Write((int)-2);
						bw.Write(Groups[i].Static_ObjectID);
					}
					else
					{
						int hash = Groups[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							Groups[i].SerializeBin(bw);
						}
					}
				}
			}
			bw.Write(ScoreCost);
			bw.Write(MaxStacks);
			// ID, then the two tag ids, then ItemType: the same order DeserializeBin reads them.
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			if (ItemType==null)
			{
				bw.Write((int)-1);
			}
			else if(ItemType.Static_ObjectID!=0)
			{
				bw.Write((int)-2);
				bw.Write(ItemType.Static_ObjectID);
			}
			else
			{
				int hash=ItemType.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					ItemType.SerializeBin(bw);
				}
			}
		}
		
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName,SerializeBinVersionSafe());
		}
		
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName,Utils.CompressData(SerializeBinVersionSafe()));
		}
		public override byte[] SerializeBinVersionSafe(){
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		
		public override byte[] SerializeBinVersionSafeZip(){
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		
		/// <summary>
		/// Tagged format: the class name and a field count, then for each field a hash string, a
		/// name-and-type hash string, an int end offset and the value. The count must equal the
		/// number of blocks written below, fourteen, or the reader reads too few or too many. The
		/// end offset lets a reader with no entry for a field skip it.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("ItemTrait");
			bw.Write((int)14); //fieldCount
			bw.Write(Utils.GetHash(6170942530940126665,8));
			bw.Write(Utils.GetHash("FemaleName","long"));
			// Placeholder for the end offset, patched once the field has been written. For
			// instance, with the placeholder at 40 and the field ending at 52, 52 is written at 40
			// and writing resumes at 52.
			int posSize = bw.Position;
			bw.Write((int)posSize);
			bw.Write(FemaleName_TagID);
			int posEnd = bw.Position;
			bw.Position = posSize;
			bw.Write(posEnd);
			bw.Position = posEnd;
			bw.Write(Utils.GetHash(6098436486784021007,6162353374760494304));
			bw.Write(Utils.GetHash("Modifiers","List<EncounterModifier>"));
			posSize = bw.Position;
			bw.Write((int)posSize);
			if (Modifiers==null)
			{
				bw.Write((int)-1);
			}else{
				bw.Write(Modifiers.Count);
				for(int i=0;i<Modifiers.Count;i++){
					if (Modifiers[i]==null)
					{
						bw.Write((int)-1);
					}else if(Modifiers[i].Static_ObjectID!=0)
					{
						bw.Write((int)-2);
						bw.Write(Modifiers[i].Static_ObjectID);
					}
					else
					{
						int hash = Modifiers[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							// Nested objects also use the tagged form, which the ReadField readers
							// expect when they call DeserializeBinVersionSafe on the child.
							Modifiers[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// Patch-back step repeated for every field. The position must be restored to posEnd,
			// or the next field would overwrite this one.
			posEnd = bw.Position;
			bw.Position = posSize;
			bw.Write(posEnd);
			bw.Position = posEnd;
			bw.Write(Utils.GetHash(7320464801128649833,934506499299020923));
			bw.Write(Utils.GetHash("Progression","ProgressionGroup"));
			posSize = bw.Position;
			bw.Write((int)posSize);
			if (Progression==null)
			{
				bw.Write((int)-1);
			}else if(Progression.Static_ObjectID!=0)
			{
				bw.Write((int)-2);
				bw.Write(Progression.Static_ObjectID);
			}
			else
			{
				int hash = Progression.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					Progression.SerializeBinVersionSafe(bw);
				}
			}
			posEnd = bw.Position;
			bw.Position = posSize;
			bw.Write(posEnd);
			bw.Position = posEnd;
			bw.Write(Utils.GetHash(6274837781407683682,1549457072735065385));
			bw.Write(Utils.GetHash("Abilities","List<Ability>"));
			posSize = bw.Position;
			bw.Write((int)posSize);
			if (Abilities==null)
			{
				bw.Write((int)-1);
			}else{
				bw.Write(Abilities.Count);
				for(int i=0;i<Abilities.Count;i++){
					if (Abilities[i]==null)
					{
						bw.Write((int)-1);
					}else if(Abilities[i].Static_ObjectID!=0)
					{
						bw.Write((int)-2);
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
			posEnd = bw.Position;
			bw.Position = posSize;
			bw.Write(posEnd);
			bw.Position = posEnd;
			bw.Write(Utils.GetHash(4549130985240920714,2875857494914205074));
			bw.Write(Utils.GetHash("FaceChange","List<FaceChange>"));
			posSize = bw.Position;
			bw.Write((int)posSize);
			if (FaceChange==null)
			{
				bw.Write((int)-1);
			}else{
				bw.Write(FaceChange.Count);
				for(int i=0;i<FaceChange.Count;i++){
					if (FaceChange[i]==null)
					{
						bw.Write((int)-1);
					}else if(FaceChange[i].Static_ObjectID!=0)
					{
						bw.Write((int)-2);
						bw.Write(FaceChange[i].Static_ObjectID);
					}
					else
					{
						int hash = FaceChange[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							FaceChange[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			posEnd = bw.Position;
			bw.Position = posSize;
			bw.Write(posEnd);
			bw.Position = posEnd;
			bw.Write(Utils.GetHash(5630014048427974224,1));
			bw.Write(Utils.GetHash("DefaultDuration","int"));
			posSize = bw.Position;
			bw.Write((int)posSize);
			bw.Write(DefaultDuration);
			posEnd = bw.Position;
			bw.Position = posSize;
			bw.Write(posEnd);
			bw.Position = posEnd;
			bw.Write(Utils.GetHash(4027302739049516529,5123965535469926525));
			bw.Write(Utils.GetHash("ChangeStat","List<StatInt>"));
			posSize = bw.Position;
			bw.Write((int)posSize);
			if (ChangeStat==null)
			{
				bw.Write((int)-1);
			}else{
				bw.Write(ChangeStat.Count);
				for(int i=0;i<ChangeStat.Count;i++){
					if (ChangeStat[i]==null)
					{
						bw.Write((int)-1);
					}else if(ChangeStat[i].Static_ObjectID!=0)
					{
						bw.Write((int)-2);
						bw.Write(ChangeStat[i].Static_ObjectID);
					}
					else
					{
						int hash = ChangeStat[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							ChangeStat[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			posEnd = bw.Position;
			bw.Position = posSize;
			bw.Write(posEnd);
			bw.Position = posEnd;
			bw.Write(Utils.GetHash(8472232804892128655,2275279621849198821));
			bw.Write(Utils.GetHash("Groups","List<TraitGroup>"));
			posSize = bw.Position;
			bw.Write((int)posSize);
			if (Groups==null)
			{
				bw.Write((int)-1);
			}else{
				bw.Write(Groups.Count);
				for(int i=0;i<Groups.Count;i++){
					if (Groups[i]==null)
					{
						bw.Write((int)-1);
					}else if(Groups[i].Static_ObjectID!=0)
					{
						bw.Write((int)-2);
						bw.Write(Groups[i].Static_ObjectID);
					}
					else
					{
						int hash = Groups[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							Groups[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			posEnd = bw.Position;
			bw.Position = posSize;
			bw.Write(posEnd);
			bw.Position = posEnd;
			bw.Write(Utils.GetHash(2866440950346224721,1));
			bw.Write(Utils.GetHash("ScoreCost","int"));
			posSize = bw.Position;
			bw.Write((int)posSize);
			bw.Write(ScoreCost);
			posEnd = bw.Position;
			bw.Position = posSize;
			bw.Write(posEnd);
			bw.Position = posEnd;
			bw.Write(Utils.GetHash(6914706853537096443,1));
			bw.Write(Utils.GetHash("MaxStacks","int"));
			posSize = bw.Position;
			bw.Write((int)posSize);
			bw.Write(MaxStacks);
			posEnd = bw.Position;
			bw.Position = posSize;
			bw.Write(posEnd);
			bw.Position = posEnd;
			bw.Write(Utils.GetHash(3854986338613201393,8));
			bw.Write(Utils.GetHash("ID","long"));
			posSize = bw.Position;
			bw.Write((int)posSize);
			bw.Write(ID);
			posEnd = bw.Position;
			bw.Position = posSize;
			bw.Write(posEnd);
			bw.Position = posEnd;
			bw.Write(Utils.GetHash(8034326776488789977,8));
			bw.Write(Utils.GetHash("Name","long"));
			posSize = bw.Position;
			bw.Write((int)posSize);
			bw.Write(Name_TagID);
			posEnd = bw.Position;
			bw.Position = posSize;
			bw.Write(posEnd);
			bw.Position = posEnd;
			bw.Write(Utils.GetHash(1699941084605888104,8));
			bw.Write(Utils.GetHash("Description","long"));
			posSize = bw.Position;
			bw.Write((int)posSize);
			bw.Write(Description_TagID);
			posEnd = bw.Position;
			bw.Position = posSize;
			bw.Write(posEnd);
			bw.Position = posEnd;
			bw.Write(Utils.GetHash(2820162946569693929,1405742100731796767));
			bw.Write(Utils.GetHash("ItemType","clItemType"));
			posSize = bw.Position;
			bw.Write((int)posSize);
			if (ItemType==null)
			{
				bw.Write((int)-1);
			}
			else if(ItemType.Static_ObjectID!=0)
			{
				bw.Write((int)-2);
				bw.Write(ItemType.Static_ObjectID);
			}
			else
			{
				int hash=ItemType.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					ItemType.SerializeBinVersionSafe(bw);
				}
			}
			posEnd = bw.Position;
			bw.Position = posSize;
			bw.Write(posEnd);
			bw.Position = posEnd;
		}
		
		/// <summary>
		/// A missing file is ignored without error, and the object keeps its current values.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBin(File.ReadAllBytes(fileName));
		}
		
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
		
		/// <summary>
		/// The leading class name is skipped without checking that it is ItemTrait.
		/// </summary>
		public override void DeserializeBin(byte[] data){
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		
		public override void DeserializeBinZip(byte[] data){
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Reads fields in SerializeBin's order. Lists and references use the same tags as the
		/// ReadField readers, but nested bodies are read with the positional DeserializeBin. A
		/// count of -1 restores null, and an element whose class cannot be created becomes null
		/// with its body left unread.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int iType=0, iCount=0;
			FemaleName_TagID = br.ReadInt64();
			iCount = br.ReadInt32();
			if (iCount==-1){
				Modifiers=null;
			}else{
				Modifiers = new List<EncounterModifier>();
				for(int i=0;i<iCount;i++){
					iType = br.ReadInt32();
					if(iType==-1)
					{
						Modifiers.Add(null);
					}
					else if(iType==-2)
					{
						long lClassID=br.ReadInt64();
						if(lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID))
						{
							Modifiers.Add((EncounterModifier)ClassCreator.StaticObjects[lClassID]);
						}else{
							Modifiers.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(iType))
						{
							Modifiers.Add((EncounterModifier)br.GetReadObject(iType));
						}else{
							EncounterModifier tm = ClassCreator.Create(br.ReadString()) as EncounterModifier;
							if (tm!=null){
								br.AddToReadObject(iType,tm);
								// Nested bodies are read positionally, matching the nested
								// SerializeBin calls, so a stream from the tagged writer cannot be
								// read here.
								tm.DeserializeBin(br);
							}
							Modifiers.Add(tm);
						}
					}
				}
				
			}
			// Progression uses the single-reference tags.
			iType = br.ReadInt32();
			if (iType==-1)
			{
				Progression=null;
			}else if(iType==-2)
			{
				long lClassID=br.ReadInt64();
				if(lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID))
				{
					Progression = (ProgressionGroup)ClassCreator.StaticObjects[lClassID];
				}else{
					Progression=null;
				}
			}
			else
			{
				if (br.ContainReadObject(iType))
				{
					Progression=(ProgressionGroup)br.GetReadObject(iType);
				}else{
					Progression= ClassCreator.Create(br.ReadString()) as ProgressionGroup;
					if (Progression!=null){
						br.AddToReadObject(iType,Progression);
						Progression.DeserializeBin(br);
					}
				}
			}
			iCount = br.ReadInt32();
			if (iCount==-1){
				Abilities=null;
			}else{
				Abilities = new List<Ability>();
				for(int i=0;i<iCount;i++){
					iType = br.ReadInt32();
					if(iType==-1)
					{
						Abilities.Add(null);
					}
					else if(iType==-2)
					{
						long lClassID=br.ReadInt64();
						if(lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID))
						{
							Abilities.Add((Ability)ClassCreator.StaticObjects[lClassID]);
						}else{
							Abilities.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(iType))
						{
							Abilities.Add((Ability)br.GetReadObject(iType));
						}else{
							Ability tm = ClassCreator.Create(br.ReadString()) as Ability;
							if (tm!=null){
								br.AddToReadObject(iType,tm);
								tm.DeserializeBin(br);
							}
							Abilities.Add(tm);
						}
					}
				}
				
			}
			iCount = br.ReadInt32();
			if (iCount==-1){
				FaceChange=null;
			}else{
				FaceChange = new List<FaceChange>();
				for(int i=0;i<iCount;i++){
					iType = br.ReadInt32();
					if(iType==-1)
					{
						FaceChange.Add(null);
					}
					else if(iType==-2)
					{
						long lClassID=br.ReadInt64();
						if(lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID))
						{
							FaceChange.Add((FaceChange)ClassCreator.StaticObjects[lClassID]);
						}else{
							FaceChange.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(iType))
						{
							FaceChange.Add((FaceChange)br.GetReadObject(iType));
						}else{
							FaceChange tm = ClassCreator.Create(br.ReadString()) as FaceChange;
							if (tm!=null){
								br.AddToReadObject(iType,tm);
								tm.DeserializeBin(br);
							}
							FaceChange.Add(tm);
						}
					}
				}
				
			}
			// DefaultDuration sits between FaceChange and ChangeStat in both the writer and the
			// reader.
			DefaultDuration=br.ReadInt32();
			iCount = br.ReadInt32();
			if (iCount==-1){
				ChangeStat=null;
			}else{
				ChangeStat = new List<StatInt>();
				for(int i=0;i<iCount;i++){
					iType = br.ReadInt32();
					if(iType==-1)
					{
						ChangeStat.Add(null);
					}
					else if(iType==-2)
					{
						long lClassID=br.ReadInt64();
						if(lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID))
						{
							ChangeStat.Add((StatInt)ClassCreator.StaticObjects[lClassID]);
						}else{
							ChangeStat.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(iType))
						{
							ChangeStat.Add((StatInt)br.GetReadObject(iType));
						}else{
							StatInt tm = ClassCreator.Create(br.ReadString()) as StatInt;
							if (tm!=null){
								br.AddToReadObject(iType,tm);
								tm.DeserializeBin(br);
							}
							ChangeStat.Add(tm);
						}
					}
				}
				
			}
			iCount = br.ReadInt32();
			if (iCount==-1){
				Groups=null;
			}else{
				Groups = new List<TraitGroup>();
				for(int i=0;i<iCount;i++){
					iType = br.ReadInt32();
					if(iType==-1)
					{
						Groups.Add(null);
					}
					else if(iType==-2)
					{
						long lClassID=br.ReadInt64();
						if(lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID))
						{
							Groups.Add((TraitGroup)ClassCreator.StaticObjects[lClassID]);
						}else{
							Groups.Add(null);
						}
					}
					else
					{
						if (br.ContainReadObject(iType))
						{
							Groups.Add((TraitGroup)br.GetReadObject(iType));
						}else{
							TraitGroup tm = ClassCreator.Create(br.ReadString()) as TraitGroup;
							if (tm!=null){
								br.AddToReadObject(iType,tm);
								tm.DeserializeBin(br);
							}
							Groups.Add(tm);
						}
					}
				}
				
			}
			ScoreCost=br.ReadInt32();
			MaxStacks=br.ReadInt32();
			ID=br.ReadInt64();
			Name_TagID=br.ReadInt64();
			Description_TagID=br.ReadInt64();
			iType = br.ReadInt32();
			if (iType==-1)
			{
				ItemType=null;
				// ItemType is last, so returning early here skips nothing.
				return;
			}else if(iType==-2)
			{
				long lClassID=br.ReadInt64();
				if(lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID))
				{
					ItemType = (clItemType)ClassCreator.StaticObjects[lClassID];
				}else{
					ItemType=null;
				}
			}
			else
			{
				if (br.ContainReadObject(iType))
				{
					ItemType=(clItemType)br.GetReadObject(iType);
				}else{
					ItemType= ClassCreator.Create(br.ReadString()) as clItemType;
					if (ItemType!=null){
						br.AddToReadObject(iType,ItemType);
						ItemType.DeserializeBin(br);
					}
				}
			}
		}
		
		// create object from byte array
		public static ItemTrait DeserializeObject(byte[] data){
			// Skips the class-name header, then fills a new instance; no check of the header is
			// made.
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		
		// create object from byte array
		public static ItemTrait DeserializeObject(GBufferReader br){
			// Builds through the parameterless constructor, so OnObjectCreated fires before the
			// fields are read.
			ItemTrait obj = new ItemTrait();
			obj.DeserializeBin(br);
			return obj;
		}
		
		/// <summary>
		/// On any exception, returns false and logs the message through Error.AddError. Fields read
		/// before the failure keep their new values and the rest keep their old ones. The
		/// byte-array and file overloads discard this result.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				int iFieldCount = br.ReadInt32();
				for (int i=0;i<iFieldCount;i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}catch(Exception e){result = false;
				Error.AddError(e.Message);
			}
				return result;
		}
		
		/// <summary>
		/// Reads the field header, tries the numeric-hash key, then the name-and-type key, and logs
		/// through Error.AddError when the first key misses. A field neither key knows is skipped
		/// by moving to its stored end offset. When a reader is found, the stream is not
		/// repositioned afterwards, so that reader must consume the field exactly.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string fieldHash = br.ReadString();
			string fieldName = br.ReadString();
			int fieldEnd = br.ReadInt32();
			if (ReadField.ContainsKey(fieldHash))
			{
			  ReadField[fieldHash](br,this);
			}else{
			  Error.AddError("DeserializeBinVersionSafe: HashID ItemTrait." + fieldName + " not found. Try load by hashName...");
			  if (ReadField.ContainsKey(fieldName))
			  {
			    ReadField[fieldName](br,this);
			  }else{
			    Error.AddError("DeserializeBinVersionSafe: HashName ItemTrait." + fieldName + " not found. Goto next field.");
			    br.Position = fieldEnd;
			  }
			}
		}
		
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
		
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}
		
		/// <summary>
		/// Like DeserializeBin(byte[]), drops the class-name header before reading the field count.
		/// </summary>
		public override void DeserializeBinVersionSafe(byte[] data){
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		
		public override void DeserializeBinVersionSafeZip(byte[] data){
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		// create object from byte array Version Safe
		public static ItemTrait DeserializeObjectVersionSafe(byte[] data){
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		
		// create object from byte array Version Safe
		public static ItemTrait DeserializeObjectVersionSafe(GBufferReader br){
			// The success flag from DeserializeBinVersionSafe is dropped, so after a failure a
			// partly read object is returned.
			ItemTrait obj = new ItemTrait();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		/// <summary>
		/// Adds to pc the number of FSItem records Save writes: one for the opening record and one
		/// for the closing record, one per non-zero scalar, and for a list one open record, one
		/// Count record, one per element and one end record. Nested objects not yet in pc.ObjSet
		/// recurse and add their own records. For example, a Modifiers list holding one null and
		/// one static element adds 2 + 1 + 1 + 1 = 5.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (FemaleName_TagID!=0) pc.IncMax(1); //size of FemaleName_TagID = long
			if (Modifiers!=null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for(int i=0;i<Modifiers.Count;i++){
					if (Modifiers[i]==null)
					{
						pc.IncMax(1);
					}
					else if (Modifiers[i].EncounterModifier_ObjectID!=0)
					{
						pc.IncMax(1);
					}
					else
					if (!pc.ObjSet.Contains(Modifiers[i].GetHashCode()))
					{
						// Keyed by GetHashCode, the same key Save checks in fs.ObjSet, so a
						// repeated child counts as a single reference record.
						pc.ObjSet.Add(Modifiers[i].GetHashCode());
						Modifiers[i].CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (Progression!=null)
			{
				if (Progression.ProgressionGroup_ObjectID!=0)
				{
					pc.IncMax(1);
				}
				else
				if (!pc.ObjSet.Contains(Progression.GetHashCode()))
				{
					pc.ObjSet.Add(Progression.GetHashCode());
					Progression.CalcMaxSize(pc);
				}else pc.IncMax(1);
			}
			if (Abilities!=null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for(int i=0;i<Abilities.Count;i++){
					if (Abilities[i]==null)
					{
						pc.IncMax(1);
					}
					else if (Abilities[i].Ability_ObjectID!=0)
					{
						pc.IncMax(1);
					}
					else
					if (!pc.ObjSet.Contains(Abilities[i].GetHashCode()))
					{
						pc.ObjSet.Add(Abilities[i].GetHashCode());
						Abilities[i].CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (FaceChange!=null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for(int i=0;i<FaceChange.Count;i++){
					if (FaceChange[i]==null)
					{
						pc.IncMax(1);
					}
					else if (FaceChange[i].FaceChange_ObjectID!=0)
					{
						pc.IncMax(1);
					}
					else
					if (!pc.ObjSet.Contains(FaceChange[i].GetHashCode()))
					{
						pc.ObjSet.Add(FaceChange[i].GetHashCode());
						FaceChange[i].CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (DefaultDuration!=0) pc.IncMax(1); //size of DefaultDuration = int
			if (ChangeStat!=null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for(int i=0;i<ChangeStat.Count;i++){
					if (ChangeStat[i]==null)
					{
						pc.IncMax(1);
					}
					else if (ChangeStat[i].StatInt_ObjectID!=0)
					{
						pc.IncMax(1);
					}
					else
					if (!pc.ObjSet.Contains(ChangeStat[i].GetHashCode()))
					{
						pc.ObjSet.Add(ChangeStat[i].GetHashCode());
						ChangeStat[i].CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (Groups!=null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for(int i=0;i<Groups.Count;i++){
					if (Groups[i]==null)
					{
						pc.IncMax(1);
					}
					else if (Groups[i].TraitGroup_ObjectID!=0)
					{
						pc.IncMax(1);
					}
					else
					if (!pc.ObjSet.Contains(Groups[i].GetHashCode()))
					{
						pc.ObjSet.Add(Groups[i].GetHashCode());
						Groups[i].CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (ScoreCost!=0) pc.IncMax(1); //size of ScoreCost = int
			if (MaxStacks!=0) pc.IncMax(1); //size of MaxStacks = int
			if (ID!=0) pc.IncMax(1); //size of ID = long
			if (Name_TagID!=0) pc.IncMax(1); //size of Name_TagID = long
			if (Description_TagID!=0) pc.IncMax(1); //size of Description_TagID = long
			if (ItemType!=null)
			{
				if (ItemType.clItemType_ObjectID!=0)
				{
					pc.IncMax(1);
				}
				else
				if (!pc.ObjSet.Contains(ItemType.GetHashCode()))
				{
					pc.ObjSet.Add(ItemType.GetHashCode());
					ItemType.CalcMaxSize(pc);
				}else pc.IncMax(1);
			}
			pc.MaxValue++;
		}
		
		/// <summary>
		/// When prg is given, the progress maximum is computed first. The records are written into
		/// memory, and only then is the file overwritten. The root carries the class ID as both its
		/// ClassID and its field ID, and its unsigned hash code as Hash.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg!=null) CalcMaxSize(prg);
			byte[] dataArray = null;
			using(FileStringSaver fs = new FileStringSaver(prg)){ Save(fs,"ItemTrait","0E23349FC4015968",((uint)GetHashCode()).ToString());dataArray = fs.ToArray();}
			File.WriteAllBytes(fileName,dataArray);
		}
		/// <summary>
		/// Same records, but the FileStringSaver is given the file name instead of the bytes being
		/// written out afterwards.
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg!=null) CalcMaxSize(prg);
			using(FileStringSaver fs = new FileStringSaver(fileName,prg)){Save(fs,"ItemTrait","0E23349FC4015968",((uint)GetHashCode()).ToString());}
		}
		
		/// <summary>
		/// Writes an 'O' record, property 'P' records and a closing 'E' record, which ends Load's
		/// loop. Zero scalars are left out, so Load keeps the current values for them. A child is
		/// written as a StaticID reference when its type-specific object ID is non-zero. Otherwise
		/// it is written in full the first time its hash code appears in fs.ObjSet, and as a Hash
		/// reference after that.
		/// </summary>
		public override void Save(FileStringSaver fs,string objName, string objID, string objHash, string key="")
		{
			// List elements are saved with an empty objID, giving an open record without type
			// fields; Load recognises those by Mode rather than by FieldID.
			if(objID!=""){
				fs.Write(new FSItem('O') {Name=objName,FieldType="Class",ClassID="0E23349FC4015968",FieldID=objID,KeyValue=key,Hash=objHash});
			}else{
				fs.Write(new FSItem('O') {Name=objName,KeyValue=key,Hash=objHash});
			}
			// FemaleName is saved as its tag id under a fixed field ID, and only when it is
			// non-zero.
			if (FemaleName_TagID!=0) fs.Write(new FSItem('P') {Name="FemaleName",FieldType="Long",FieldID  ="55A397896E0945C9",Value=FemaleName_TagID.ToString()});
			if (Modifiers!=null)
			{
				// List layout: an open record with ListType and the element ClassID, a Count
				// record, one record or nested block per element named with its index, then an end
				// record carrying the list's FieldID.
				fs.Write(new FSItem('O') {Name="Modifiers",FieldID="54A1FFAC800AF20F",ListType="List",FieldType="Class",ClassID="558513BEAB0764E0",Hash=((uint)Modifiers.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') {Name="Count",FieldType="Int",Value=Modifiers.Count.ToString()});
				for(int i=0;i<Modifiers.Count;i++){
					if (Modifiers[i]==null)
					{
						fs.Write(new FSItem('P') {Name="Modifiers["+i+"]",Value="null"});
					}
					else if (Modifiers[i].EncounterModifier_ObjectID!=0)
					{
						fs.Write(new FSItem('P') {Name="Modifiers["+i+"]",StaticID=Modifiers[i].EncounterModifier_ObjectID.ToString()});
					}
					else
					if (!fs.ObjSet.Contains(Modifiers[i].GetHashCode()))
					{
						// Added to fs.ObjSet before the nested Save, so a child that points back
						// here is written as a Hash reference instead of being written again.
						fs.ObjSet.Add(Modifiers[i].GetHashCode());
						Modifiers[i].Save(fs,"Modifiers["+i+"]","",((uint)Modifiers[i].GetHashCode()).ToString());
					}
					else fs.Write(new FSItem('P') {Name="Modifiers["+i+"]",Hash=((uint)Modifiers[i].GetHashCode()).ToString()});
				}
				fs.Write(new FSItem('E') {Name="Modifiers",FieldID="54A1FFAC800AF20F"});
			}
			// A single reference becomes a 'P' record when it is static or already written, and a
			// nested block under the field ID otherwise.
			if (Progression!=null)
			{
				if (Progression.ProgressionGroup_ObjectID!=0)
				{
					fs.Write(new FSItem('P') {Name="Progression",ClassID="0CF808B5BB03107B",FieldType="Class",FieldID="659783F37E061469",StaticID=Progression.ProgressionGroup_ObjectID.ToString()});
				}
				else
				if (!fs.ObjSet.Contains(Progression.GetHashCode()))
				{
					fs.ObjSet.Add(Progression.GetHashCode());
					Progression.Save(fs,"Progression","659783F37E061469",((uint)Progression.GetHashCode()).ToString());
				}
				else fs.Write(new FSItem('P') {Name="Progression",Hash = ((uint)Progression.GetHashCode()).ToString()
,ClassID="0CF808B5BB03107B",FieldType="Class",FieldID="659783F37E061469"});
			}
			if (Abilities!=null)
			{
				fs.Write(new FSItem('O') {Name="Abilities",FieldID="5714B3B778015462",ListType="List",FieldType="Class",ClassID="1580C6FF8F171529",Hash=((uint)Abilities.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') {Name="Count",FieldType="Int",Value=Abilities.Count.ToString()});
				for(int i=0;i<Abilities.Count;i++){
					if (Abilities[i]==null)
					{
						fs.Write(new FSItem('P') {Name="Abilities["+i+"]",Value="null"});
					}
					else if (Abilities[i].Ability_ObjectID!=0)
					{
						fs.Write(new FSItem('P') {Name="Abilities["+i+"]",StaticID=Abilities[i].Ability_ObjectID.ToString()});
					}
					else
					if (!fs.ObjSet.Contains(Abilities[i].GetHashCode()))
					{
						fs.ObjSet.Add(Abilities[i].GetHashCode());
						Abilities[i].Save(fs,"Abilities["+i+"]","",((uint)Abilities[i].GetHashCode()).ToString());
					}
					else fs.Write(new FSItem('P') {Name="Abilities["+i+"]",Hash=((uint)Abilities[i].GetHashCode()).ToString()});
				}
				fs.Write(new FSItem('E') {Name="Abilities",FieldID="5714B3B778015462"});
			}
			if (FaceChange!=null)
			{
				fs.Write(new FSItem('O') {Name="FaceChange",FieldID="3F21C2875C02028A",ListType="List",FieldType="Class",ClassID="27E9192799018592",Hash=((uint)FaceChange.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') {Name="Count",FieldType="Int",Value=FaceChange.Count.ToString()});
				for(int i=0;i<FaceChange.Count;i++){
					if (FaceChange[i]==null)
					{
						fs.Write(new FSItem('P') {Name="FaceChange["+i+"]",Value="null"});
					}
					else if (FaceChange[i].FaceChange_ObjectID!=0)
					{
						fs.Write(new FSItem('P') {Name="FaceChange["+i+"]",StaticID=FaceChange[i].FaceChange_ObjectID.ToString()});
					}
					else
					if (!fs.ObjSet.Contains(FaceChange[i].GetHashCode()))
					{
						fs.ObjSet.Add(FaceChange[i].GetHashCode());
						FaceChange[i].Save(fs,"FaceChange["+i+"]","",((uint)FaceChange[i].GetHashCode()).ToString());
					}
					else fs.Write(new FSItem('P') {Name="FaceChange["+i+"]",Hash=((uint)FaceChange[i].GetHashCode()).ToString()});
				}
				fs.Write(new FSItem('E') {Name="FaceChange",FieldID="3F21C2875C02028A"});
			}
			if (DefaultDuration!=0) fs.Write(new FSItem('P') {Name="DefaultDuration",FieldType="Int",FieldID  ="4E21D3F2AD021E50",Value=DefaultDuration.ToString()});
			if (ChangeStat!=null)
			{
				fs.Write(new FSItem('O') {Name="ChangeStat",FieldID="37E3DA80EC010DF1",ListType="List",FieldType="Class",ClassID="471BFB81AF07787D",Hash=((uint)ChangeStat.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') {Name="Count",FieldType="Int",Value=ChangeStat.Count.ToString()});
				for(int i=0;i<ChangeStat.Count;i++){
					if (ChangeStat[i]==null)
					{
						fs.Write(new FSItem('P') {Name="ChangeStat["+i+"]",Value="null"});
					}
					else if (ChangeStat[i].StatInt_ObjectID!=0)
					{
						fs.Write(new FSItem('P') {Name="ChangeStat["+i+"]",StaticID=ChangeStat[i].StatInt_ObjectID.ToString()});
					}
					else
					if (!fs.ObjSet.Contains(ChangeStat[i].GetHashCode()))
					{
						fs.ObjSet.Add(ChangeStat[i].GetHashCode());
						ChangeStat[i].Save(fs,"ChangeStat["+i+"]","",((uint)ChangeStat[i].GetHashCode()).ToString());
					}
					else fs.Write(new FSItem('P') {Name="ChangeStat["+i+"]",Hash=((uint)ChangeStat[i].GetHashCode()).ToString()});
				}
				fs.Write(new FSItem('E') {Name="ChangeStat",FieldID="37E3DA80EC010DF1"});
			}
			if (Groups!=null)
			{
				fs.Write(new FSItem('O') {Name="Groups",FieldID="75936AD92601B58F",ListType="List",FieldType="Class",ClassID="1F936AC2D901B0E5",Hash=((uint)Groups.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') {Name="Count",FieldType="Int",Value=Groups.Count.ToString()});
				for(int i=0;i<Groups.Count;i++){
					if (Groups[i]==null)
					{
						fs.Write(new FSItem('P') {Name="Groups["+i+"]",Value="null"});
					}
					else if (Groups[i].TraitGroup_ObjectID!=0)
					{
						fs.Write(new FSItem('P') {Name="Groups["+i+"]",StaticID=Groups[i].TraitGroup_ObjectID.ToString()});
					}
					else
					if (!fs.ObjSet.Contains(Groups[i].GetHashCode()))
					{
						fs.ObjSet.Add(Groups[i].GetHashCode());
						Groups[i].Save(fs,"Groups["+i+"]","",((uint)Groups[i].GetHashCode()).ToString());
					}
					else fs.Write(new FSItem('P') {Name="Groups["+i+"]",Hash=((uint)Groups[i].GetHashCode()).ToString()});
				}
				fs.Write(new FSItem('E') {Name="Groups",FieldID="75936AD92601B58F"});
			}
			if (ScoreCost!=0) fs.Write(new FSItem('P') {Name="ScoreCost",FieldType="Int",FieldID  ="27C7A4DB77051451",Value=ScoreCost.ToString()});
			if (MaxStacks!=0) fs.Write(new FSItem('P') {Name="MaxStacks",FieldType="Int",FieldID  ="5FF5F93F6309A2FB",Value=MaxStacks.ToString()});
			if (ID!=0) fs.Write(new FSItem('P') {Name="ID",FieldType="Long",FieldID  ="357FA9A67F0609F1",Value=ID.ToString()});
			if (Name_TagID!=0) fs.Write(new FSItem('P') {Name="Name",FieldType="Long",FieldID  ="6F7FA9A2B20607D9",Value=Name_TagID.ToString()});
			if (Description_TagID!=0) fs.Write(new FSItem('P') {Name="Description",FieldType="Long",FieldID  ="17976768E706B668",Value=Description_TagID.ToString()});
			if (ItemType!=null)
			{
				if (ItemType.clItemType_ObjectID!=0)
				{
					fs.Write(new FSItem('P') {Name="ItemType",ClassID="138232FE1FEE1D1F",FieldType="Class",FieldID="27233B420F016AE9",StaticID=ItemType.clItemType_ObjectID.ToString()});
				}
				else
				if (!fs.ObjSet.Contains(ItemType.GetHashCode()))
				{
					fs.ObjSet.Add(ItemType.GetHashCode());
					ItemType.Save(fs,"ItemType","27233B420F016AE9",((uint)ItemType.GetHashCode()).ToString());
				}
				else fs.Write(new FSItem('P') {Name="ItemType",Hash = ((uint)ItemType.GetHashCode()).ToString()
,ClassID="138232FE1FEE1D1F",FieldType="Class",FieldID="27233B420F016AE9"});
			}
			// The closing record carries objID. For list elements that is empty, so it cannot be
			// mistaken for the list's own end record.
			fs.Write(new FSItem('E') {Name=objName,FieldID=objID});
		}
		
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
				using(FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName),prg)) Load(fs);
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
				using(FileStringLoader fs = new FileStringLoader(fileName,prg)) Load(fs);
		}
		
		/// <summary>
		/// Reads records until an 'E' record or the end of the file, dispatching on FieldID.
		/// Records whose FieldID matches no case are ignored, and fields with no record keep their
		/// current values. Each case checks the record's type, and on a mismatch drops records up
		/// to an 'E' carrying the same FieldID.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while(!sr.EndFile){
				FSItem r=sr.Read();
				if (r.Mode=='E') return;
				switch(r.FieldID){
					case ("55A397896E0945C9") :// FemaleName_TagID
					{
						FSItem tempA=r;
						if (r.FieldType=="Long"){
							// Inside the type-matched branch, the Mode check skips an end record
							// that carries this FieldID.
							if (tempA.Mode=='E' && tempA.FieldID=="55A397896E0945C9") {continue;}
							FemaleName_TagID=tempA.AsLong();
							continue;
						}
						// The condition reduces to: this record is an 'E' with this FieldID.
						// Otherwise records are read and dropped until such an end record or the
						// end of the file.
						if (tempA.Mode=='E' && (tempA.Mode!='E' || tempA.FieldID=="55A397896E0945C9")) {continue;}
						do { tempA=sr.Read(); if (tempA.Mode=='E' && tempA.FieldID=="55A397896E0945C9") {break;}} while(!sr.EndFile);break;}
					case ("54A1FFAC800AF20F") :// Modifiers
					{
						FSItem tempB=r;
						if (r.ListType=="List"&& r.FieldType=="Class" && r.ClassID=="558513BEAB0764E0"){
							// The record after the list's open record is its Count; a value that
							// does not parse leaves iCount at 0.
							tempB=sr.Read();
							int iCount=0;
							int.TryParse(tempB.Value,out iCount);
							// Pre-filled with iCount nulls so slots can be assigned by index; if
							// the end record arrives early, the remaining slots stay null.
							Modifiers = new List<EncounterModifier>(new EncounterModifier[iCount]);
							for(int i=0;i<iCount;i++){
								tempB=sr.Read();
								EncounterModifier ttm=null;
								if (tempB.Mode=='E' && tempB.FieldID=="54A1FFAC800AF20F") {break;}
								long lClassID=0;
								uint iHashCode=0;
								// Resolution order: a non-zero StaticID found in
								// ClassCreator.StaticObjects; then a Hash already loaded by this
								// reader; then, for an 'O' record, a new instance registered under
								// its hash before loading. A 'P' record with neither, such as the
								// entry whose Value is null, leaves the slot null.
								if (!string.IsNullOrEmpty(tempB.StaticID) && tempB.StaticID!="0") long.TryParse(tempB.StaticID,out lClassID);
								if (lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID))
								{
									ttm=(EncounterModifier)ClassCreator.StaticObjects[lClassID];
								}else{
									if (!string.IsNullOrEmpty(tempB.Hash) && tempB.Hash!="0") uint.TryParse(tempB.Hash,out iHashCode);
									if (iHashCode!=0 && sr.Exists(iHashCode)){
										ttm=(EncounterModifier)sr.Objects[iHashCode];
									}else if (tempB.Mode!='P'){
										ttm=new EncounterModifier();
										// Registered before Load, so nested references back to
										// this hash resolve to the same instance.
										if (iHashCode!=0) sr.Objects[iHashCode]=ttm;
										ttm.Load(sr);
									}
								}
								Modifiers[i]=ttm;
							}
						}
						// After a full list, tempB is the last element record or the Count record,
						// so the loop below consumes the list's closing 'E'. For an empty list,
						// iCount is 0 and the same loop reads up to that end record.
						if (tempB.Mode=='E' && (tempB.Mode!='E' || tempB.FieldID=="54A1FFAC800AF20F")) {continue;}
						do { tempB=sr.Read(); if (tempB.Mode=='E' && tempB.FieldID=="54A1FFAC800AF20F") {break;}} while(!sr.EndFile);break;}
					case ("659783F37E061469") :// Progression
					{
						FSItem tempC=r;
						// Only the expected ClassID is accepted. A 'P' record with a StaticID or
						// Hash resolves a reference, and an 'O' record opens a nested block that
						// ttm.Load consumes through its own end record.
						if (r.FieldType=="Class" &&r.ClassID=="0CF808B5BB03107B"){
							if (tempC.Mode=='E' && tempC.FieldID=="659783F37E061469") {continue;}
							long lClassID=0;
							uint iHashCode=0;
							ProgressionGroup ttm=null;
							if (!string.IsNullOrEmpty(tempC.StaticID) && tempC.StaticID!="0") long.TryParse(tempC.StaticID,out lClassID);
							if (lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID))
							{
								ttm=(ProgressionGroup)ClassCreator.StaticObjects[lClassID];
							}else{
								if (!string.IsNullOrEmpty(tempC.Hash) && tempC.Hash!="0") uint.TryParse(tempC.Hash,out iHashCode);
								if (iHashCode!=0 && sr.Exists(iHashCode)){
									ttm=(ProgressionGroup)sr.Objects[iHashCode];
								}else if (tempC.Mode!='P'){
									ttm=new ProgressionGroup();
									if (iHashCode!=0) sr.Objects[iHashCode]=ttm;
									ttm.Load(sr);
								}
							}
							Progression=ttm;
							continue;
						}
						if (tempC.Mode=='E' && (tempC.Mode!='E' || tempC.FieldID=="659783F37E061469")) {continue;}
						do { tempC=sr.Read(); if (tempC.Mode=='E' && tempC.FieldID=="659783F37E061469") {break;}} while(!sr.EndFile);break;}
					case ("5714B3B778015462") :// Abilities
					{
						FSItem tempD=r;
						if (r.ListType=="List"&& r.FieldType=="Class" && r.ClassID=="1580C6FF8F171529"){
							tempD=sr.Read();
							int iCount=0;
							int.TryParse(tempD.Value,out iCount);
							Abilities = new List<Ability>(new Ability[iCount]);
							for(int i=0;i<iCount;i++){
								tempD=sr.Read();
								Ability ttm=null;
								if (tempD.Mode=='E' && tempD.FieldID=="5714B3B778015462") {break;}
								long lClassID=0;
								uint iHashCode=0;
								if (!string.IsNullOrEmpty(tempD.StaticID) && tempD.StaticID!="0") long.TryParse(tempD.StaticID,out lClassID);
								if (lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID))
								{
									ttm=(Ability)ClassCreator.StaticObjects[lClassID];
								}else{
									if (!string.IsNullOrEmpty(tempD.Hash) && tempD.Hash!="0") uint.TryParse(tempD.Hash,out iHashCode);
									if (iHashCode!=0 && sr.Exists(iHashCode)){
										ttm=(Ability)sr.Objects[iHashCode];
									}else if (tempD.Mode!='P'){
										ttm=new Ability();
										if (iHashCode!=0) sr.Objects[iHashCode]=ttm;
										ttm.Load(sr);
									}
								}
								Abilities[i]=ttm;
							}
						}
						if (tempD.Mode=='E' && (tempD.Mode!='E' || tempD.FieldID=="5714B3B778015462")) {continue;}
						do { tempD=sr.Read(); if (tempD.Mode=='E' && tempD.FieldID=="5714B3B778015462") {break;}} while(!sr.EndFile);break;}
					case ("3F21C2875C02028A") :// FaceChange
					{
						FSItem tempE=r;
						if (r.ListType=="List"&& r.FieldType=="Class" && r.ClassID=="27E9192799018592"){
							tempE=sr.Read();
							int iCount=0;
							int.TryParse(tempE.Value,out iCount);
							FaceChange = new List<FaceChange>(new FaceChange[iCount]);
							for(int i=0;i<iCount;i++){
								tempE=sr.Read();
								FaceChange ttm=null;
								if (tempE.Mode=='E' && tempE.FieldID=="3F21C2875C02028A") {break;}
								long lClassID=0;
								uint iHashCode=0;
								if (!string.IsNullOrEmpty(tempE.StaticID) && tempE.StaticID!="0") long.TryParse(tempE.StaticID,out lClassID);
								if (lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID))
								{
									ttm=(FaceChange)ClassCreator.StaticObjects[lClassID];
								}else{
									if (!string.IsNullOrEmpty(tempE.Hash) && tempE.Hash!="0") uint.TryParse(tempE.Hash,out iHashCode);
									if (iHashCode!=0 && sr.Exists(iHashCode)){
										ttm=(FaceChange)sr.Objects[iHashCode];
									}else if (tempE.Mode!='P'){
										ttm=new FaceChange();
										if (iHashCode!=0) sr.Objects[iHashCode]=ttm;
										ttm.Load(sr);
									}
								}
								FaceChange[i]=ttm;
							}
						}
						if (tempE.Mode=='E' && (tempE.Mode!='E' || tempE.FieldID=="3F21C2875C02028A")) {continue;}
						do { tempE=sr.Read(); if (tempE.Mode=='E' && tempE.FieldID=="3F21C2875C02028A") {break;}} while(!sr.EndFile);break;}
					case ("4E21D3F2AD021E50") :// DefaultDuration
					{
						FSItem tempF=r;
						if (r.FieldType=="Int"){
							if (tempF.Mode=='E' && tempF.FieldID=="4E21D3F2AD021E50") {continue;}
							// AsInt converts the record's value; the int and long scalars all
							// follow the FemaleName pattern.
							DefaultDuration=tempF.AsInt();
							continue;
						}
						if (tempF.Mode=='E' && (tempF.Mode!='E' || tempF.FieldID=="4E21D3F2AD021E50")) {continue;}
						do { tempF=sr.Read(); if (tempF.Mode=='E' && tempF.FieldID=="4E21D3F2AD021E50") {break;}} while(!sr.EndFile);break;}
					case ("37E3DA80EC010DF1") :// ChangeStat
					{
						FSItem tempG=r;
						if (r.ListType=="List"&& r.FieldType=="Class" && r.ClassID=="471BFB81AF07787D"){
							tempG=sr.Read();
							int iCount=0;
							int.TryParse(tempG.Value,out iCount);
							ChangeStat = new List<StatInt>(new StatInt[iCount]);
							for(int i=0;i<iCount;i++){
								tempG=sr.Read();
								StatInt ttm=null;
								if (tempG.Mode=='E' && tempG.FieldID=="37E3DA80EC010DF1") {break;}
								long lClassID=0;
								uint iHashCode=0;
								if (!string.IsNullOrEmpty(tempG.StaticID) && tempG.StaticID!="0") long.TryParse(tempG.StaticID,out lClassID);
								if (lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID))
								{
									ttm=(StatInt)ClassCreator.StaticObjects[lClassID];
								}else{
									if (!string.IsNullOrEmpty(tempG.Hash) && tempG.Hash!="0") uint.TryParse(tempG.Hash,out iHashCode);
									if (iHashCode!=0 && sr.Exists(iHashCode)){
										ttm=(StatInt)sr.Objects[iHashCode];
									}else if (tempG.Mode!='P'){
										ttm=new StatInt();
										if (iHashCode!=0) sr.Objects[iHashCode]=ttm;
										ttm.Load(sr);
									}
								}
								ChangeStat[i]=ttm;
							}
						}
						if (tempG.Mode=='E' && (tempG.Mode!='E' || tempG.FieldID=="37E3DA80EC010DF1")) {continue;}
						do { tempG=sr.Read(); if (tempG.Mode=='E' && tempG.FieldID=="37E3DA80EC010DF1") {break;}} while(!sr.EndFile);break;}
					case ("75936AD92601B58F") :// Groups
					{
						FSItem tempH=r;
						if (r.ListType=="List"&& r.FieldType=="Class" && r.ClassID=="1F936AC2D901B0E5"){
							tempH=sr.Read();
							int iCount=0;
							int.TryParse(tempH.Value,out iCount);
							Groups = new List<TraitGroup>(new TraitGroup[iCount]);
							for(int i=0;i<iCount;i++){
								tempH=sr.Read();
								TraitGroup ttm=null;
								if (tempH.Mode=='E' && tempH.FieldID=="75936AD92601B58F") {break;}
								long lClassID=0;
								uint iHashCode=0;
								if (!string.IsNullOrEmpty(tempH.StaticID) && tempH.StaticID!="0") long.TryParse(tempH.StaticID,out lClassID);
								if (lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID))
								{
									ttm=(TraitGroup)ClassCreator.StaticObjects[lClassID];
								}else{
									if (!string.IsNullOrEmpty(tempH.Hash) && tempH.Hash!="0") uint.TryParse(tempH.Hash,out iHashCode);
									if (iHashCode!=0 && sr.Exists(iHashCode)){
										ttm=(TraitGroup)sr.Objects[iHashCode];
									}else if (tempH.Mode!='P'){
										ttm=new TraitGroup();
										if (iHashCode!=0) sr.Objects[iHashCode]=ttm;
										ttm.Load(sr);
									}
								}
								Groups[i]=ttm;
							}
						}
						if (tempH.Mode=='E' && (tempH.Mode!='E' || tempH.FieldID=="75936AD92601B58F")) {continue;}
						do { tempH=sr.Read(); if (tempH.Mode=='E' && tempH.FieldID=="75936AD92601B58F") {break;}} while(!sr.EndFile);break;}
					case ("27C7A4DB77051451") :// ScoreCost
					{
						FSItem tempI=r;
						if (r.FieldType=="Int"){
							if (tempI.Mode=='E' && tempI.FieldID=="27C7A4DB77051451") {continue;}
							ScoreCost=tempI.AsInt();
							continue;
						}
						if (tempI.Mode=='E' && (tempI.Mode!='E' || tempI.FieldID=="27C7A4DB77051451")) {continue;}
						do { tempI=sr.Read(); if (tempI.Mode=='E' && tempI.FieldID=="27C7A4DB77051451") {break;}} while(!sr.EndFile);break;}
					case ("5FF5F93F6309A2FB") :// MaxStacks
					{
						FSItem tempJ=r;
						if (r.FieldType=="Int"){
							if (tempJ.Mode=='E' && tempJ.FieldID=="5FF5F93F6309A2FB") {continue;}
							MaxStacks=tempJ.AsInt();
							continue;
						}
						if (tempJ.Mode=='E' && (tempJ.Mode!='E' || tempJ.FieldID=="5FF5F93F6309A2FB")) {continue;}
						do { tempJ=sr.Read(); if (tempJ.Mode=='E' && tempJ.FieldID=="5FF5F93F6309A2FB") {break;}} while(!sr.EndFile);break;}
					case ("357FA9A67F0609F1") :// ID
					{
						FSItem tempK=r;
						if (r.FieldType=="Long"){
							if (tempK.Mode=='E' && tempK.FieldID=="357FA9A67F0609F1") {continue;}
							ID=tempK.AsLong();
							continue;
						}
						if (tempK.Mode=='E' && (tempK.Mode!='E' || tempK.FieldID=="357FA9A67F0609F1")) {continue;}
						do { tempK=sr.Read(); if (tempK.Mode=='E' && tempK.FieldID=="357FA9A67F0609F1") {break;}} while(!sr.EndFile);break;}
					case ("6F7FA9A2B20607D9") :// Name_TagID
					{
						FSItem tempL=r;
						if (r.FieldType=="Long"){
							if (tempL.Mode=='E' && tempL.FieldID=="6F7FA9A2B20607D9") {continue;}
							Name_TagID=tempL.AsLong();
							continue;
						}
						if (tempL.Mode=='E' && (tempL.Mode!='E' || tempL.FieldID=="6F7FA9A2B20607D9")) {continue;}
						do { tempL=sr.Read(); if (tempL.Mode=='E' && tempL.FieldID=="6F7FA9A2B20607D9") {break;}} while(!sr.EndFile);break;}
					case ("17976768E706B668") :// Description_TagID
					{
						FSItem tempM=r;
						if (r.FieldType=="Long"){
							if (tempM.Mode=='E' && tempM.FieldID=="17976768E706B668") {continue;}
							Description_TagID=tempM.AsLong();
							continue;
						}
						if (tempM.Mode=='E' && (tempM.Mode!='E' || tempM.FieldID=="17976768E706B668")) {continue;}
						do { tempM=sr.Read(); if (tempM.Mode=='E' && tempM.FieldID=="17976768E706B668") {break;}} while(!sr.EndFile);break;}
					case ("27233B420F016AE9") :// ItemType
					{
						FSItem tempN=r;
						// Same resolution as Progression; afterwards break leaves the switch and
						// the while loop reads the next record.
						if (r.FieldType=="Class" &&r.ClassID=="138232FE1FEE1D1F"){
							if (tempN.Mode=='E' && tempN.FieldID=="27233B420F016AE9") {continue;}
							long lClassID=0;
							uint iHashCode=0;
							clItemType ttm=null;
							if (!string.IsNullOrEmpty(tempN.StaticID) && tempN.StaticID!="0") long.TryParse(tempN.StaticID,out lClassID);
							if (lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID))
							{
								ttm=(clItemType)ClassCreator.StaticObjects[lClassID];
							}else{
								if (!string.IsNullOrEmpty(tempN.Hash) && tempN.Hash!="0") uint.TryParse(tempN.Hash,out iHashCode);
								if (iHashCode!=0 && sr.Exists(iHashCode)){
									ttm=(clItemType)sr.Objects[iHashCode];
								}else if (tempN.Mode!='P'){
									ttm=new clItemType();
									if (iHashCode!=0) sr.Objects[iHashCode]=ttm;
									ttm.Load(sr);
								}
							}
							ItemType=ttm;
						}else {if (tempN.Mode=='E' && tempN.FieldID=="27233B420F016AE9") {continue;}
						do { tempN=sr.Read(); if (tempN.Mode=='E' && tempN.FieldID=="27233B420F016AE9") {break;}} while(!sr.EndFile);}
						break;}
					
				}
			}
		}
		
		/// <summary>
		/// Applies a text mod patch: parses it, takes the object named ItemTrait from the root, and
		/// patches only when that object has fields. The root object is freed in the finally block
		/// whether or not patching throws, and exceptions are rethrown to the caller.
		/// </summary>
		public override void LoadMod(string data)
		{
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem rootItem = sr.RootObject.ReadObject("ItemTrait");
                    try
                    {
                        if (rootItem!=null && rootItem.Fields != null && rootItem.Fields.Count > 0)
                        {
                            LoadMod(rootItem);
                        }
                    }catch (Exception e){throw e;}finally{sr.RootObject.Free();}
                }
            }
		}
		
		/// <summary>
		/// Only keys present in sr change this object, and scalars are overwritten only when their
		/// key exists. A list entry with a non-zero StaticObjectID is matched to an existing
		/// element and patched in place. An unmatched entry becomes a new element that is patched,
		/// appended and registered under that ID in both StaticObjects and AllStaticObjects,
		/// replacing any object already registered there. Entries without a StaticObjectID are
		/// ignored.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr==null) return;
			long classID = 0;
			ReadItem tempItem = null;
			ReadItem items = null;
			if (sr.Exists("FemaleName")) FemaleName_TagID=sr.ReadInt64("FemaleName");
			items = sr.ReadObject("Modifiers"); if(items!=null) {
			foreach(var pair in items.Fields)
			{
			    long staticObjectId = 0;
			    if (pair.Value.Exists("StaticObjectID")) staticObjectId = pair.Value.ReadInt64("StaticObjectID");
			    if (staticObjectId!=0)
			    {
			      EncounterModifier obj = null;
			      // Scans the current list, so the list must exist and hold no null slots when the
			      // patch names this field.
			      foreach(EncounterModifier item in Modifiers)
			      {
			        if (item.Static_ObjectID==staticObjectId){ obj=item; break; }
			      }
			      if(obj!=null){obj.LoadMod(pair.Value);}
			      else if(sr.Exists("Modifiers"))
			      {
			        // The new element is patched before its object ID is set, then registered.
			        obj = new EncounterModifier();
			      obj.LoadMod(pair.Value);
			      Modifiers.Add(obj);
			        if(pair.Value.Exists("StaticObjectID"))
			        {
			          obj.EncounterModifier_ObjectID = pair.Value.ReadInt64("StaticObjectID");
			          ClassCreator.StaticObjects[obj.EncounterModifier_ObjectID] = obj;
			          ClassCreator.AllStaticObjects[obj.EncounterModifier_ObjectID] = obj;
			        }
			      }
			    }
			}
			}
			// A ValueID swaps Progression for an object from ClassCreator.AllStaticObjects; a zero
			// or unregistered ValueID leaves the current value as it is.
			if (sr.Exists("Progression")) {tempItem=sr.ReadObject("Progression"); if(tempItem!=null) {
			if (tempItem.Exists("ValueID"))
			{
				classID = tempItem.ReadInt64("ValueID");
				if (classID!=0 && ClassCreator.AllStaticObjects.ContainsKey(classID))Progression=(ProgressionGroup)ClassCreator.AllStaticObjects[classID];
			}else{
			// Without a ValueID, the current Progression is patched from its own item, and a null
			// Progression is left null.
			if (Progression!=null) Progression.LoadMod(tempItem);
			}
			}
			}
			items = sr.ReadObject("Abilities"); if(items!=null) {
			foreach(var pair in items.Fields)
			{
			    long staticObjectId = 0;
			    if (pair.Value.Exists("StaticObjectID")) staticObjectId = pair.Value.ReadInt64("StaticObjectID");
			    if (staticObjectId!=0)
			    {
			      Ability obj = null;
			      foreach(Ability item in Abilities)
			      {
			        if (item.Static_ObjectID==staticObjectId){ obj=item; break; }
			      }
			      if(obj!=null){obj.LoadMod(pair.Value);}
			      else if(sr.Exists("Abilities"))
			      {
			        obj = new Ability();
			      obj.LoadMod(pair.Value);
			      Abilities.Add(obj);
			        if(pair.Value.Exists("StaticObjectID"))
			        {
			          obj.Ability_ObjectID = pair.Value.ReadInt64("StaticObjectID");
			          ClassCreator.StaticObjects[obj.Ability_ObjectID] = obj;
			          ClassCreator.AllStaticObjects[obj.Ability_ObjectID] = obj;
			        }
			      }
			    }
			}
			}
			items = sr.ReadObject("FaceChange"); if(items!=null) {
			foreach(var pair in items.Fields)
			{
			    long staticObjectId = 0;
			    if (pair.Value.Exists("StaticObjectID")) staticObjectId = pair.Value.ReadInt64("StaticObjectID");
			    if (staticObjectId!=0)
			    {
			      FaceChange obj = null;
			      foreach(FaceChange item in FaceChange)
			      {
			        if (item.Static_ObjectID==staticObjectId){ obj=item; break; }
			      }
			      if(obj!=null){obj.LoadMod(pair.Value);}
			      else if(sr.Exists("FaceChange"))
			      {
			        obj = new FaceChange();
			      obj.LoadMod(pair.Value);
			      FaceChange.Add(obj);
			        if(pair.Value.Exists("StaticObjectID"))
			        {
			          obj.FaceChange_ObjectID = pair.Value.ReadInt64("StaticObjectID");
			          ClassCreator.StaticObjects[obj.FaceChange_ObjectID] = obj;
			          ClassCreator.AllStaticObjects[obj.FaceChange_ObjectID] = obj;
			        }
			      }
			    }
			}
			}
			if (sr.Exists("DefaultDuration")) DefaultDuration=sr.ReadInt32("DefaultDuration");
			items = sr.ReadObject("ChangeStat"); if(items!=null) {
			foreach(var pair in items.Fields)
			{
			    long staticObjectId = 0;
			    if (pair.Value.Exists("StaticObjectID")) staticObjectId = pair.Value.ReadInt64("StaticObjectID");
			    if (staticObjectId!=0)
			    {
			      StatInt obj = null;
			      foreach(StatInt item in ChangeStat)
			      {
			        if (item.Static_ObjectID==staticObjectId){ obj=item; break; }
			      }
			      if(obj!=null){obj.LoadMod(pair.Value);}
			      else if(sr.Exists("ChangeStat"))
			      {
			        obj = new StatInt();
			      obj.LoadMod(pair.Value);
			      ChangeStat.Add(obj);
			        if(pair.Value.Exists("StaticObjectID"))
			        {
			          obj.StatInt_ObjectID = pair.Value.ReadInt64("StaticObjectID");
			          ClassCreator.StaticObjects[obj.StatInt_ObjectID] = obj;
			          ClassCreator.AllStaticObjects[obj.StatInt_ObjectID] = obj;
			        }
			      }
			    }
			}
			}
			items = sr.ReadObject("Groups"); if(items!=null) {
			foreach(var pair in items.Fields)
			{
			    long staticObjectId = 0;
			    if (pair.Value.Exists("StaticObjectID")) staticObjectId = pair.Value.ReadInt64("StaticObjectID");
			    if (staticObjectId!=0)
			    {
			      TraitGroup obj = null;
			      foreach(TraitGroup item in Groups)
			      {
			        if (item.Static_ObjectID==staticObjectId){ obj=item; break; }
			      }
			      if(obj!=null){obj.LoadMod(pair.Value);}
			      else if(sr.Exists("Groups"))
			      {
			        obj = new TraitGroup();
			      obj.LoadMod(pair.Value);
			      Groups.Add(obj);
			        if(pair.Value.Exists("StaticObjectID"))
			        {
			          obj.TraitGroup_ObjectID = pair.Value.ReadInt64("StaticObjectID");
			          ClassCreator.StaticObjects[obj.TraitGroup_ObjectID] = obj;
			          ClassCreator.AllStaticObjects[obj.TraitGroup_ObjectID] = obj;
			        }
			      }
			    }
			}
			}
			if (sr.Exists("ScoreCost")) ScoreCost=sr.ReadInt32("ScoreCost");
			if (sr.Exists("MaxStacks")) MaxStacks=sr.ReadInt32("MaxStacks");
			if (sr.Exists("ID")) ID=sr.ReadInt64("ID");
			if (sr.Exists("Name")) Name_TagID=sr.ReadInt64("Name");
			if (sr.Exists("Description")) Description_TagID=sr.ReadInt64("Description");
			// Same rule as Progression: a ValueID selects a registered object, and otherwise the
			// current ItemType is patched from its own item.
			if (sr.Exists("ItemType")) {tempItem=sr.ReadObject("ItemType"); if(tempItem!=null) {
			if (tempItem.Exists("ValueID"))
			{
				classID = tempItem.ReadInt64("ValueID");
				// An unknown ValueID leaves ItemType unchanged, as with Progression.
				if (classID!=0 && ClassCreator.AllStaticObjects.ContainsKey(classID))ItemType=(clItemType)ClassCreator.AllStaticObjects[classID];
			}else{
			if (ItemType!=null) ItemType.LoadMod(tempItem);
			}
			}
			}
		}
		/// <summary>
		/// Same parsing wrapper as LoadMod(string), but it dispatches to InitMod.
		/// </summary>
		public override void InitMod(string data)
		{
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem rootItem = sr.RootObject.ReadObject("ItemTrait");
                    try
                    {
                        if (rootItem!=null && rootItem.Fields != null && rootItem.Fields.Count > 0)
                        {
                            InitMod(rootItem);
                        }
                    }catch (Exception e){throw e;}finally{sr.RootObject.Free();}
                }
            }
		}
		
		/// <summary>
		/// Narrower than LoadMod. Scalars are never touched, and list entries reach only existing
		/// elements matched by StaticObjectID, through their InitMod. Nothing is appended or
		/// registered. Progression and ItemType change only through a ValueID naming an object in
		/// AllStaticObjects.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if(sr==null)return;
			long classID = 0;
			ReadItem tempItem = null;
			ReadItem items = null;
			items = sr.ReadObject("Modifiers"); if(items!=null) {
			foreach(var pair in items.Fields)
			{
			    long staticObjectId = 0;
			    if (pair.Value.Exists("StaticObjectID")) staticObjectId = pair.Value.ReadInt64("StaticObjectID");
			    if (staticObjectId!=0)
			    {
			      EncounterModifier obj = null;
			      foreach(EncounterModifier item in Modifiers)
			      {
			        if (item.Static_ObjectID==staticObjectId){ obj=item; break; }
			      }
			      if(obj!=null)obj.InitMod(pair.Value);
			    }
			}
			}
			if (sr.Exists("Progression")) {tempItem=sr.ReadObject("Progression"); if(tempItem!=null) {
			if (tempItem.Exists("ValueID"))
			{
				classID = tempItem.ReadInt64("ValueID");
				if (classID!=0 && ClassCreator.AllStaticObjects.ContainsKey(classID))Progression=(ProgressionGroup)ClassCreator.AllStaticObjects[classID];
			}
			}
			}
			items = sr.ReadObject("Abilities"); if(items!=null) {
			foreach(var pair in items.Fields)
			{
			    long staticObjectId = 0;
			    if (pair.Value.Exists("StaticObjectID")) staticObjectId = pair.Value.ReadInt64("StaticObjectID");
			    if (staticObjectId!=0)
			    {
			      Ability obj = null;
			      foreach(Ability item in Abilities)
			      {
			        if (item.Static_ObjectID==staticObjectId){ obj=item; break; }
			      }
			      if(obj!=null)obj.InitMod(pair.Value);
			    }
			}
			}
			items = sr.ReadObject("FaceChange"); if(items!=null) {
			foreach(var pair in items.Fields)
			{
			    long staticObjectId = 0;
			    if (pair.Value.Exists("StaticObjectID")) staticObjectId = pair.Value.ReadInt64("StaticObjectID");
			    if (staticObjectId!=0)
			    {
			      FaceChange obj = null;
			      foreach(FaceChange item in FaceChange)
			      {
			        if (item.Static_ObjectID==staticObjectId){ obj=item; break; }
			      }
			      if(obj!=null)obj.InitMod(pair.Value);
			    }
			}
			}
			items = sr.ReadObject("ChangeStat"); if(items!=null) {
			foreach(var pair in items.Fields)
			{
			    long staticObjectId = 0;
			    if (pair.Value.Exists("StaticObjectID")) staticObjectId = pair.Value.ReadInt64("StaticObjectID");
			    if (staticObjectId!=0)
			    {
			      StatInt obj = null;
			      foreach(StatInt item in ChangeStat)
			      {
			        if (item.Static_ObjectID==staticObjectId){ obj=item; break; }
			      }
			      if(obj!=null)obj.InitMod(pair.Value);
			    }
			}
			}
			items = sr.ReadObject("Groups"); if(items!=null) {
			foreach(var pair in items.Fields)
			{
			    long staticObjectId = 0;
			    if (pair.Value.Exists("StaticObjectID")) staticObjectId = pair.Value.ReadInt64("StaticObjectID");
			    if (staticObjectId!=0)
			    {
			      TraitGroup obj = null;
			      foreach(TraitGroup item in Groups)
			      {
			        if (item.Static_ObjectID==staticObjectId){ obj=item; break; }
			      }
			      if(obj!=null)obj.InitMod(pair.Value);
			    }
			}
			}
			if (sr.Exists("ItemType")) {tempItem=sr.ReadObject("ItemType"); if(tempItem!=null) {
			if (tempItem.Exists("ValueID"))
			{
				classID = tempItem.ReadInt64("ValueID");
				if (classID!=0 && ClassCreator.AllStaticObjects.ContainsKey(classID))ItemType=(clItemType)ClassCreator.AllStaticObjects[classID];
			}
			}
			}
		}
		
		/// <summary>
		/// An empty tag name falls back to ItemTrait, the same default the static Deserialize uses.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if (tag_name=="") tag_name="ItemTrait";
			using (GStringWriter sw = new GStringWriter()){
				Serialize(sw,tag_name);
				return sw.ToString();
			}
		}
		
		/// <summary>
		/// Writes the object as a named block led by a fixed ClassID field, which the static
		/// Deserialize checks before reading anything. Scalars are written even when zero. A list
		/// gets its Count, then per slot: nothing for null, an ObjectID field for a static child,
		/// or a Hash field. On the hash's first appearance in sw.ObjSet, the Hash field is followed
		/// by the child's own block, named with the slot index.
		/// </summary>
		public override void Serialize(GStringWriter sw,string tag_name)
		{
			if (tag_name=="") tag_name="ItemTrait";
			if (sw==null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID",1018715801508731240L);
			sw.WriteField("FemaleName",FemaleName_TagID);
			if (Modifiers!=null)
			{
				sw.WriteObject("Modifiers");
				sw.WriteField("Count",Modifiers.Count);
				for(int i=0;i<Modifiers.Count;i++){
					// Nothing is written for a null slot; Deserialize finds no key for that index
					// and leaves the slot null.
					if (Modifiers[i]==null)
					{
					}
					else if (Modifiers[i].EncounterModifier_ObjectID!=0)
					{
						sw.WriteField("Modifiers["+i+"].ObjectID", Modifiers[i].EncounterModifier_ObjectID);
					}
					else
					{
						sw.WriteField("Modifiers["+i+"].Hash", Modifiers[i].GetHashCode());
						if (!sw.ObjSet.Contains(Modifiers[i].GetHashCode()))
						{
							Modifiers[i].Serialize(sw,"Modifiers["+i+"]");
							sw.ObjSet.Add(Modifiers[i].GetHashCode());
						}
					}
				}
				sw.WriteEndObject("Modifiers");
			}
			if (Progression!=null){
				if (Progression.ProgressionGroup_ObjectID!=0)
				{
					sw.WriteField("Progression.ObjectID", Progression.ProgressionGroup_ObjectID);
				}
				else
				{
				// Written as the flat field Progression.Hash beside the nested block, matching the
				// keys Deserialize probes.
				sw.WriteField("Progression.Hash", Progression.GetHashCode());
				if (!sw.ObjSet.Contains(Progression.GetHashCode()))
				{
					Progression.Serialize(sw,"Progression");
					sw.ObjSet.Add(Progression.GetHashCode());
				}
				}
			}
			if (Abilities!=null)
			{
				sw.WriteObject("Abilities");
				sw.WriteField("Count",Abilities.Count);
				for(int i=0;i<Abilities.Count;i++){
					if (Abilities[i]==null)
					{
					}
					else if (Abilities[i].Ability_ObjectID!=0)
					{
						sw.WriteField("Abilities["+i+"].ObjectID", Abilities[i].Ability_ObjectID);
					}
					else
					{
						sw.WriteField("Abilities["+i+"].Hash", Abilities[i].GetHashCode());
						if (!sw.ObjSet.Contains(Abilities[i].GetHashCode()))
						{
							Abilities[i].Serialize(sw,"Abilities["+i+"]");
							sw.ObjSet.Add(Abilities[i].GetHashCode());
						}
					}
				}
				sw.WriteEndObject("Abilities");
			}
			if (FaceChange!=null)
			{
				sw.WriteObject("FaceChange");
				sw.WriteField("Count",FaceChange.Count);
				for(int i=0;i<FaceChange.Count;i++){
					if (FaceChange[i]==null)
					{
					}
					else if (FaceChange[i].FaceChange_ObjectID!=0)
					{
						sw.WriteField("FaceChange["+i+"].ObjectID", FaceChange[i].FaceChange_ObjectID);
					}
					else
					{
						sw.WriteField("FaceChange["+i+"].Hash", FaceChange[i].GetHashCode());
						if (!sw.ObjSet.Contains(FaceChange[i].GetHashCode()))
						{
							FaceChange[i].Serialize(sw,"FaceChange["+i+"]");
							sw.ObjSet.Add(FaceChange[i].GetHashCode());
						}
					}
				}
				sw.WriteEndObject("FaceChange");
			}
			sw.WriteField("DefaultDuration",DefaultDuration);
			if (ChangeStat!=null)
			{
				sw.WriteObject("ChangeStat");
				sw.WriteField("Count",ChangeStat.Count);
				for(int i=0;i<ChangeStat.Count;i++){
					if (ChangeStat[i]==null)
					{
					}
					else if (ChangeStat[i].StatInt_ObjectID!=0)
					{
						sw.WriteField("ChangeStat["+i+"].ObjectID", ChangeStat[i].StatInt_ObjectID);
					}
					else
					{
						sw.WriteField("ChangeStat["+i+"].Hash", ChangeStat[i].GetHashCode());
						if (!sw.ObjSet.Contains(ChangeStat[i].GetHashCode()))
						{
							ChangeStat[i].Serialize(sw,"ChangeStat["+i+"]");
							sw.ObjSet.Add(ChangeStat[i].GetHashCode());
						}
					}
				}
				sw.WriteEndObject("ChangeStat");
			}
			if (Groups!=null)
			{
				sw.WriteObject("Groups");
				sw.WriteField("Count",Groups.Count);
				for(int i=0;i<Groups.Count;i++){
					if (Groups[i]==null)
					{
					}
					else if (Groups[i].TraitGroup_ObjectID!=0)
					{
						sw.WriteField("Groups["+i+"].ObjectID", Groups[i].TraitGroup_ObjectID);
					}
					else
					{
						sw.WriteField("Groups["+i+"].Hash", Groups[i].GetHashCode());
						if (!sw.ObjSet.Contains(Groups[i].GetHashCode()))
						{
							Groups[i].Serialize(sw,"Groups["+i+"]");
							sw.ObjSet.Add(Groups[i].GetHashCode());
						}
					}
				}
				sw.WriteEndObject("Groups");
			}
			sw.WriteField("ScoreCost",ScoreCost);
			sw.WriteField("MaxStacks",MaxStacks);
			sw.WriteField("ID",ID);
			sw.WriteField("Name",Name_TagID);
			sw.WriteField("Description",Description_TagID);
			if (ItemType!=null)
			{
				if (ItemType.clItemType_ObjectID!=0)
				{
					sw.WriteField("ItemType.ObjectID", ItemType.clItemType_ObjectID);
				}
				else
				{
				sw.WriteField("ItemType.Hash", ItemType.GetHashCode());
				if (!sw.ObjSet.Contains(ItemType.GetHashCode()))
				{
					ItemType.Serialize(sw,"ItemType");
					sw.ObjSet.Add(ItemType.GetHashCode());
				}
				}
			}
			sw.WriteEndObject(tag_name);
		}
		
		/// <summary>
		/// Returns null when the text has no root or the named object is missing or empty. When the
		/// ClassID field does not match, a default ItemTrait is returned without any field being
		/// read. The root is freed in the finally block.
		/// </summary>
		public static ItemTrait Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name=="") tag_name="ItemTrait";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null) {
					ReadItem rootItem = sr.RootObject.ReadObject(tag_name);
					try
					{
					if (rootItem!=null && rootItem.Fields != null && rootItem.Fields.Count > 0) {
						ItemTrait obj = new ItemTrait();
						if(rootItem.ReadInt64("ClassID")==1018715801508731240L) {
						obj.Deserialize(rootItem,isStatic);}
						return obj;
					}
					}catch(Exception e){throw e;}finally{sr.RootObject.Free();}
				}
			}
			return null;
		}
		
		/// <summary>
		/// Every list is reset to empty and both references to null first, so a list absent from
		/// the text ends up empty rather than null, unlike the binary readers, where a -1 count
		/// gives null. With isStatic, a non-zero StaticObjectID is stored and registered in
		/// AllStaticObjects only if that ID is not taken yet, so the first object with an ID keeps
		/// it.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Modifiers=new List<EncounterModifier>();
			Progression = null;
			Abilities=new List<Ability>();
			FaceChange=new List<FaceChange>();
			ChangeStat=new List<StatInt>();
			Groups=new List<TraitGroup>();
			ItemType = null;
			if (sr!=null)
			{
				int iHashCode=0;
				long lClassID=0;
				ReadItem items=null;
				if (sr.Exists("StaticObjectID") && isStatic) {
				ItemTrait_ObjectID=sr.ReadInt64("StaticObjectID");
				if (ItemTrait_ObjectID!=0 && !ClassCreator.AllStaticObjects.ContainsKey(ItemTrait_ObjectID)) {
				ClassCreator.AllStaticObjects[ItemTrait_ObjectID]=this;
				}
				}
				FemaleName_TagID=sr.ReadInt64("FemaleName");
				// The list is rebuilt with Count null slots. A slot with an ObjectID key is looked
				// up in StaticObjects and stays null if unregistered. A slot with a block or Hash
				// key reuses an object already read under that hash, or else deserializes the
				// block. For example, with Count 3 and keys only for slots 0 and 2, slot 1 stays
				// null.
				items = sr.ReadObject("Modifiers");
				if(items!=null){
					int iCount=items.ReadInt32("Count");
					Modifiers = new List<EncounterModifier>(new EncounterModifier[iCount]);
					for(int i=0;i<iCount;i++){
						if(items.Exists("Modifiers["+i+"].ObjectID")){
							lClassID =items.ReadInt64("Modifiers["+i+"].ObjectID");
							if(lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID)){
								Modifiers[i]=(EncounterModifier)ClassCreator.StaticObjects[lClassID];
							}
						} else if(items.Exists("Modifiers["+i+"]") || items.Exists("Modifiers["+i+"].Hash")) {
							iHashCode =items.ReadInt32("Modifiers["+i+"].Hash");
							if (iHashCode!=0 && items.StringReader.Exists(iHashCode)){
								Modifiers[i]=(EncounterModifier)items.StringReader.Objects[iHashCode];
							}else{
								Modifiers[i]=new EncounterModifier();
								ReadItem tempA = items.ReadObject("Modifiers["+i+"]");
								Modifiers[i].Deserialize(tempA,isStatic);
								// Unlike the binary and FSItem readers, the new object is
								// registered under its hash only after its fields have been read.
								if (iHashCode!=0) items.StringReader.Objects[iHashCode]=Modifiers[i];
							}
						}
					}
				}
				// Progression is resolved the same way as a list slot, through the flat
				// Progression.ObjectID and Progression.Hash keys.
				if (sr.Exists("Progression.ObjectID")){
					lClassID=sr.ReadInt64("Progression.ObjectID");
					if (lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID)) {
					Progression=(ProgressionGroup)ClassCreator.StaticObjects[lClassID];
					}
				}else if(sr.Exists("Progression")|| sr.Exists("Progression.Hash")) {
					iHashCode=sr.ReadInt32("Progression.Hash");
					if (iHashCode!=0 && sr.StringReader.Exists(iHashCode)){
						Progression=(ProgressionGroup)sr.StringReader.Objects[iHashCode];
					}else{
						Progression=new ProgressionGroup();
						ReadItem tempB = sr.ReadObject("Progression");
						Progression.Deserialize(tempB,isStatic);
						if (iHashCode!=0) sr.StringReader.Objects[iHashCode]=Progression;
					}
				}
				items = sr.ReadObject("Abilities");
				if(items!=null){
					int iCount=items.ReadInt32("Count");
					Abilities = new List<Ability>(new Ability[iCount]);
					for(int i=0;i<iCount;i++){
						if(items.Exists("Abilities["+i+"].ObjectID")){
							lClassID =items.ReadInt64("Abilities["+i+"].ObjectID");
							if(lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID)){
								Abilities[i]=(Ability)ClassCreator.StaticObjects[lClassID];
							}
						} else if(items.Exists("Abilities["+i+"]") || items.Exists("Abilities["+i+"].Hash")) {
							iHashCode =items.ReadInt32("Abilities["+i+"].Hash");
							if (iHashCode!=0 && items.StringReader.Exists(iHashCode)){
								Abilities[i]=(Ability)items.StringReader.Objects[iHashCode];
							}else{
								Abilities[i]=new Ability();
								ReadItem tempA = items.ReadObject("Abilities["+i+"]");
								Abilities[i].Deserialize(tempA,isStatic);
								if (iHashCode!=0) items.StringReader.Objects[iHashCode]=Abilities[i];
							}
						}
					}
				}
				items = sr.ReadObject("FaceChange");
				if(items!=null){
					int iCount=items.ReadInt32("Count");
					FaceChange = new List<FaceChange>(new FaceChange[iCount]);
					for(int i=0;i<iCount;i++){
						if(items.Exists("FaceChange["+i+"].ObjectID")){
							lClassID =items.ReadInt64("FaceChange["+i+"].ObjectID");
							if(lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID)){
								FaceChange[i]=(FaceChange)ClassCreator.StaticObjects[lClassID];
							}
						} else if(items.Exists("FaceChange["+i+"]") || items.Exists("FaceChange["+i+"].Hash")) {
							iHashCode =items.ReadInt32("FaceChange["+i+"].Hash");
							if (iHashCode!=0 && items.StringReader.Exists(iHashCode)){
								FaceChange[i]=(FaceChange)items.StringReader.Objects[iHashCode];
							}else{
								FaceChange[i]=new FaceChange();
								ReadItem tempA = items.ReadObject("FaceChange["+i+"]");
								FaceChange[i].Deserialize(tempA,isStatic);
								if (iHashCode!=0) items.StringReader.Objects[iHashCode]=FaceChange[i];
							}
						}
					}
				}
				DefaultDuration=sr.ReadInt32("DefaultDuration");
				items = sr.ReadObject("ChangeStat");
				if(items!=null){
					int iCount=items.ReadInt32("Count");
					ChangeStat = new List<StatInt>(new StatInt[iCount]);
					for(int i=0;i<iCount;i++){
						if(items.Exists("ChangeStat["+i+"].ObjectID")){
							lClassID =items.ReadInt64("ChangeStat["+i+"].ObjectID");
							if(lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID)){
								ChangeStat[i]=(StatInt)ClassCreator.StaticObjects[lClassID];
							}
						} else if(items.Exists("ChangeStat["+i+"]") || items.Exists("ChangeStat["+i+"].Hash")) {
							iHashCode =items.ReadInt32("ChangeStat["+i+"].Hash");
							if (iHashCode!=0 && items.StringReader.Exists(iHashCode)){
								ChangeStat[i]=(StatInt)items.StringReader.Objects[iHashCode];
							}else{
								ChangeStat[i]=new StatInt();
								ReadItem tempA = items.ReadObject("ChangeStat["+i+"]");
								ChangeStat[i].Deserialize(tempA,isStatic);
								if (iHashCode!=0) items.StringReader.Objects[iHashCode]=ChangeStat[i];
							}
						}
					}
				}
				items = sr.ReadObject("Groups");
				if(items!=null){
					int iCount=items.ReadInt32("Count");
					Groups = new List<TraitGroup>(new TraitGroup[iCount]);
					for(int i=0;i<iCount;i++){
						if(items.Exists("Groups["+i+"].ObjectID")){
							lClassID =items.ReadInt64("Groups["+i+"].ObjectID");
							if(lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID)){
								Groups[i]=(TraitGroup)ClassCreator.StaticObjects[lClassID];
							}
						} else if(items.Exists("Groups["+i+"]") || items.Exists("Groups["+i+"].Hash")) {
							iHashCode =items.ReadInt32("Groups["+i+"].Hash");
							if (iHashCode!=0 && items.StringReader.Exists(iHashCode)){
								Groups[i]=(TraitGroup)items.StringReader.Objects[iHashCode];
							}else{
								Groups[i]=new TraitGroup();
								ReadItem tempA = items.ReadObject("Groups["+i+"]");
								Groups[i].Deserialize(tempA,isStatic);
								if (iHashCode!=0) items.StringReader.Objects[iHashCode]=Groups[i];
							}
						}
					}
				}
				// Scalars are read without Exists checks, matching Serialize, which writes every
				// one of them.
				ScoreCost=sr.ReadInt32("ScoreCost");
				MaxStacks=sr.ReadInt32("MaxStacks");
				ID=sr.ReadInt64("ID");
				Name_TagID=sr.ReadInt64("Name");
				Description_TagID=sr.ReadInt64("Description");
					// ItemType is resolved the same way as Progression.
					if (sr.Exists("ItemType.ObjectID")){
					lClassID=sr.ReadInt64("ItemType.ObjectID");
					if (lClassID!=0 && ClassCreator.StaticObjects.ContainsKey(lClassID)) {
					ItemType=(clItemType)ClassCreator.StaticObjects[lClassID];
					}
				}else if(sr.Exists("ItemType")|| sr.Exists("ItemType.Hash")) {
					iHashCode=sr.ReadInt32("ItemType.Hash");
					if (iHashCode!=0 && sr.StringReader.Exists(iHashCode)){
						ItemType=(clItemType)sr.StringReader.Objects[iHashCode];
					}else{
						ItemType=new clItemType();
						ReadItem tempB = sr.ReadObject("ItemType");
						ItemType.Deserialize(tempB,isStatic);
						if (iHashCode!=0) sr.StringReader.Objects[iHashCode]=ItemType;
					}
				}
			}
		}
	}
}
