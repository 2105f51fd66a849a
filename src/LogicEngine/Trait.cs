/*
 * Trait is a game-data asset that holds name tag ids, lists of modifiers, abilities, face changes,
 * stat replacements and groups, a progression group and a few integers. Alongside cloning it
 * offers several persistence forms: packed dictionaries, plain and version-safe binary, an
 * item-stream saver and loader, a text form, and mod overlays. In every form, a child with a
 * non-zero static id is written as a reference that is resolved through ClassCreator's static
 * registries. Other children are written in full once and then referred to by hash or index
 * through a table shared by the whole nested call. The plain binary writer and reader must keep
 * identical field order, while the version-safe reader dispatches each field through the static
 * ReadField table.
 */
using Sirenix.OdinInspector;
using System;
using System.IO;
using System.Collections.Generic;
namespace LogicEngine
{
	/// <summary>
	/// Класс содержит информацию для динамической сущности со статистикой: 
	///    - <see cref="Modifiers">Modifiers</see> (модификаторы), 
	///    - <see cref="Abilities">Abilities</see> (способности), 
	///    - <see cref="Progression">Progression</see> (возможные пути развития объекта).
	/// </summary>
	public class Trait : Asset, IPackable, IClonable
	{

		/// <summary> Перечень замен лиц. Клон используется как ссылка. </summary>
		public List<FaceChange> FaceChange = new List<FaceChange>();
		/// <summary>
		/// Raised by the parameterless constructor with the new instance, so UnPack,
		/// DeserializeObject and the text Deserialize factory raise it too. The copying constructor
		/// does not chain to the parameterless one and never raises it.
		/// </summary>
		public static Action<Trait> OnObjectCreated;

		/// <summary>
		/// Reads one field's payload from the reader into the given trait. The reader must already
		/// sit at the payload, just past the field header.
		/// </summary>
		private delegate void DReadTraitField(GBufferReader br, Trait obj);
		/// <summary>
		/// Maps field keys to readers for the version-safe format. The static constructor stores
		/// each reader under two keys: one from the field's name and type strings, one from a pair
		/// of numbers. DeserializeFieldVersionSafe tries the numeric-pair key from the header
		/// first, then the name-and-type key.
		/// </summary>
		private static Dictionary<string, DReadTraitField> ReadField;

		/// <summary> Метод DOnGetTagValue обработки дополнительного поля значения FemaleName_TagID </summary>
		public DOnGetTagValue<Trait> OnGetTag_FemaleName = null;
		/// <summary> Идентификатор тэга женского варианта имени </summary>
		public long FemaleName_TagID;
		/// <summary> Прогрессия объекта </summary>
		public ProgressionGroup Progression;
		/// <summary> Длительность по умолчанию </summary>
		public int DefaultDuration;
		/// <summary> Стоимость в очках </summary>
		public int ScoreCost;


		/// <summary>
		/// Index of this trait's dictionary in the pack list built by the pass recorded in Pack_ID.
		/// Pack returns it for repeated references within that pass.
		/// </summary>
		public int Pack_Num;
		/// <summary>
		/// Id of the last pack pass that wrote this trait. When Pack sees the same id again, it
		/// returns a reference instead of writing a second copy.
		/// </summary>
		public long Pack_ID;
		/// <summary>
		/// Backing value of Static_ObjectID; zero means the trait is not a shared static object.
		/// Text Deserialize sets it only when isStatic is true, and the copying constructor leaves
		/// it at zero.
		/// </summary>
		public long Trait_ObjectID;

		/// <summary>
		/// An unnamed trait prints as an empty string rather than null.
		/// </summary>
		public override string ToString()
		{
			return EditorObjectName ?? "";
		}

		/// <summary> Свойство определения типа ассета как Травма </summary>
		public bool IsInjury { get { return this is InjuryTrait; } }
		/// <summary> Свойство определения типа ассета как Болезнь </summary>
		[Sirenix.OdinInspector.ShowInInspector]
		public bool IsDisease { get { return this is DiseaseTrait; } }
		/// <summary> Свойство определения типа ассета как Недуг </summary>
		[Sirenix.OdinInspector.ShowInInspector]
		public bool IsAilment { get { return Groups.Find(x => x.IsAilment) != null; } }



		/// <summary>
		/// Получение имени черты в зависимости от пола.
		/// </summary>
		/// <param name="gender"> Пол </param>
		/// <returns></returns>
		public virtual long GetNameTagID(clGender gender = null)
		{
			// Male, null and any other gender all yield Name_TagID. For the female gender object
			// the female tag wins when it is set: FemaleName_TagID 7 returns 7, while
			// FemaleName_TagID 0 falls back to Name_TagID.
			if (gender == Dictionary.Gender_Obj.Male) return Name_TagID;
			if (gender == Dictionary.Gender_Obj.Female)
			{ if (FemaleName_TagID != 0) return FemaleName_TagID; else return Name_TagID; }
			return Name_TagID;
		}

		/// <summary>
		/// Возвращает приоритетную группу черт из списка <see cref="Groups"/>:
		/// Травма, Болезнь, Яд, Ожог Хаоса, иначе первая группа списка.
		/// </summary>
		/// <returns></returns>
		public Asset GetAilmentTraitGroup()
		{
			// The groups are checked in a fixed priority, so a trait in both the Disease and
			// Poison groups returns Disease whatever their order in the list.
			if (Groups.Contains(GameData.TraitGroups_Obj.Injury)) return GameData.TraitGroups_Obj.Injury;
			if (Groups.Contains(GameData.TraitGroups_Obj.Disease)) return GameData.TraitGroups_Obj.Disease;
			if (Groups.Contains(GameData.TraitGroups_Obj.Poison)) return GameData.TraitGroups_Obj.Poison;
			if (Groups.Contains(GameData.TraitGroups_Obj.ChaosBurn)) return GameData.TraitGroups_Obj.ChaosBurn;
			// Fallback when none of the four groups is present. An empty Groups list makes this
			// index throw ArgumentOutOfRangeException, so callers need at least one group.
			return Groups[0];
		}

		/// <summary>
		/// Plain auto-property. Neither CopyFrom nor the copying constructor copies it, and none of
		/// this class's serializers write it.
		/// </summary>
		public override string EditorObjectName { get; set; }

		/// <summary>
		/// Pack emits only a "Trait#id" reference when this value is non-zero and registered in
		/// ClassCreator.StaticObjects.
		/// </summary>
		public override long Static_ObjectID => Trait_ObjectID;

		/// <summary>
		/// Runs once before Trait is first used and fills ReadField. Each lambda reads exactly the
		/// payload that SerializeBinVersionSafe writes for the same field, in the same encoding.
		/// </summary>
		static Trait()
		{
			ReadField = new Dictionary<string, DReadTraitField>();
			// Scalar readers take a single Int64 or Int32 with no marker. Both keys on each line
			// point at the same lambda, so a stream whose header carries either key still loads.
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8L)] = (br, obj) => { obj.ID = br.ReadInt64(); };
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8L)] = (br, obj) => { obj.Name_TagID = br.ReadInt64(); };
			ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8L)] = (br, obj) => { obj.Description_TagID = br.ReadInt64(); };
			ReadField[Utils.GetHash("FemaleName", "long")] = ReadField[Utils.GetHash(6170942530940126665L, 8L)] = (br, obj) => { obj.FemaleName_TagID = br.ReadInt64(); };
			// List payload: an Int32 count, where -1 means the list itself is null, then one Int32
			// marker per element. Marker -1 means null, -2 is followed by an Int64 static id, and
			// any other value is an object hash. A hash already seen in this read reuses that
			// object; a new hash is followed by the type name and the object's own version-safe
			// body.
			ReadField[Utils.GetHash("Modifiers", "List<EncounterModifier>")] = ReadField[Utils.GetHash(6098436486784021007L, 6162353374760494304L)] = (br, obj) =>
			{
				int tp;
				int len;
				len = br.ReadInt32();
				// A null list is restored as null, not as an empty list, and the return skips the
				// loop.
				if (len == -1) { obj.Modifiers = null; return; }
				obj.Modifiers = new List<EncounterModifier>();
				for (int i = 0; i < len; i++)
				{
					tp = br.ReadInt32();
					if (tp == -1) obj.Modifiers.Add(null);
					else if (tp == -2)
					{
						long StaticID = br.ReadInt64();
						// Zero or unregistered static ids become null entries instead of failing,
						// so the list keeps its written length.
						if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
							obj.Modifiers.Add((EncounterModifier)ClassCreator.StaticObjects[StaticID]);
						else obj.Modifiers.Add(null);
					}
					else if (br.ContainReadObject(tp)) obj.Modifiers.Add((EncounterModifier)br.GetReadObject(tp));
					else
					{
						string objName = br.ReadString();
						// The 'as' cast yields null when the name does not produce an
						// EncounterModifier. A null entry is then added and no body is read.
						EncounterModifier clVal = ClassCreator.Create(objName) as EncounterModifier;
						if (clVal != null)
						{
							// The object is registered before its body is read, so a reference
							// back to the same hash inside that body resolves to this instance
							// rather than creating a second one.
							br.AddToReadObject(tp, clVal);
							clVal.DeserializeBinVersionSafe(br);
						}
						obj.Modifiers.Add(clVal);
					}
				}
			};
			// Single-reference field: it uses the same markers as a list element but has no count,
			// and -1 sets Progression to null.
			ReadField[Utils.GetHash("Progression", "ProgressionGroup")] = ReadField[Utils.GetHash(7320464801128649833L, 934506499299020923L)] = (br, obj) =>
			{
				int tp;
				tp = br.ReadInt32();
				if (tp == -1) { obj.Progression = null; return; }
				if (tp == -2)
				{
					long StaticID = br.ReadInt64();
					if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
						obj.Progression = (ProgressionGroup)ClassCreator.StaticObjects[StaticID];
					else obj.Progression = null;
					// The static branch ends here, so the markers -1 and -2 never reach the hash
					// lookup below.
					return;
				}
				else if (br.ContainReadObject(tp)) obj.Progression = (ProgressionGroup)br.GetReadObject(tp);
				else
				{
					string objName = br.ReadString();
					// Progression is assigned first, then registered under its hash and filled in
					// place by its version-safe reader.
					ProgressionGroup clVal = ClassCreator.Create(objName) as ProgressionGroup;
					obj.Progression = clVal;
					if (clVal != null)
					{
						br.AddToReadObject(tp, clVal);
						clVal.DeserializeBinVersionSafe(br);
					}
				}
			};
			// Same list encoding as Modifiers, with Ability as the element type.
			ReadField[Utils.GetHash("Abilities", "List<Ability>")] = ReadField[Utils.GetHash(6274837781407683682L, 1549457072735065385L)] = (br, obj) =>
			{
				int tp;
				int len;
				len = br.ReadInt32();
				if (len == -1) { obj.Abilities = null; return; }
				obj.Abilities = new List<Ability>();
				for (int i = 0; i < len; i++)
				{
					tp = br.ReadInt32();
					if (tp == -1) obj.Abilities.Add(null);
					else if (tp == -2)
					{
						long StaticID = br.ReadInt64();
						if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
							obj.Abilities.Add((Ability)ClassCreator.StaticObjects[StaticID]);
						else obj.Abilities.Add(null);
					}
					else if (br.ContainReadObject(tp)) obj.Abilities.Add((Ability)br.GetReadObject(tp));
					else
					{
						string objName = br.ReadString();
						Ability clVal = ClassCreator.Create(objName) as Ability;
						if (clVal != null)
						{
							br.AddToReadObject(tp, clVal);
							clVal.DeserializeBinVersionSafe(br);
						}
						obj.Abilities.Add(clVal);
					}
				}
			};
			// Same list encoding with FaceChange elements; a count of -1 leaves FaceChange null.
			ReadField[Utils.GetHash("FaceChange", "List<FaceChange>")] = ReadField[Utils.GetHash(4549130985240920714L, 2875857494914205074L)] = (br, obj) =>
			{
				int tp;
				int len;
				len = br.ReadInt32();
				if (len == -1) { obj.FaceChange = null; return; }
				obj.FaceChange = new List<FaceChange>();
				for (int i = 0; i < len; i++)
				{
					tp = br.ReadInt32();
					if (tp == -1) obj.FaceChange.Add(null);
					else if (tp == -2)
					{
						long StaticID = br.ReadInt64();
						if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
							obj.FaceChange.Add((FaceChange)ClassCreator.StaticObjects[StaticID]);
						else obj.FaceChange.Add(null);
					}
					else if (br.ContainReadObject(tp)) obj.FaceChange.Add((FaceChange)br.GetReadObject(tp));
					else
					{
						string objName = br.ReadString();
						FaceChange clVal = ClassCreator.Create(objName) as FaceChange;
						if (clVal != null)
						{
							br.AddToReadObject(tp, clVal);
							clVal.DeserializeBinVersionSafe(br);
						}
						obj.FaceChange.Add(clVal);
					}
				}
			};
			// DefaultDuration and the other int fields are raw Int32 payloads.
			ReadField[Utils.GetHash("DefaultDuration", "int")] = ReadField[Utils.GetHash(5630014048427974224L, 1L)] = (br, obj) => { obj.DefaultDuration = br.ReadInt32(); };
			// ChangeStat uses the same list encoding with StatInt elements.
			ReadField[Utils.GetHash("ChangeStat", "List<StatInt>")] = ReadField[Utils.GetHash(4027302739049516529L, 5123965535469926525L)] = (br, obj) =>
			{
				int tp;
				int len;
				len = br.ReadInt32();
				if (len == -1) { obj.ChangeStat = null; return; }
				obj.ChangeStat = new List<StatInt>();
				for (int i = 0; i < len; i++)
				{
					tp = br.ReadInt32();
					if (tp == -1) obj.ChangeStat.Add(null);
					else if (tp == -2)
					{
						long StaticID = br.ReadInt64();
						if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
							obj.ChangeStat.Add((StatInt)ClassCreator.StaticObjects[StaticID]);
						else obj.ChangeStat.Add(null);
					}
					else if (br.ContainReadObject(tp)) obj.ChangeStat.Add((StatInt)br.GetReadObject(tp));
					else
					{
						string objName = br.ReadString();
						StatInt clVal = ClassCreator.Create(objName) as StatInt;
						if (clVal != null)
						{
							br.AddToReadObject(tp, clVal);
							clVal.DeserializeBinVersionSafe(br);
						}
						obj.ChangeStat.Add(clVal);
					}
				}
			};
			// Groups uses the same list encoding; GetAilmentTraitGroup and IsAilment read the list
			// restored here.
			ReadField[Utils.GetHash("Groups", "List<TraitGroup>")] = ReadField[Utils.GetHash(8472232804892128655L, 2275279621849198821L)] = (br, obj) =>
			{
				int tp;
				int len;
				len = br.ReadInt32();
				if (len == -1) { obj.Groups = null; return; }
				obj.Groups = new List<TraitGroup>();
				for (int i = 0; i < len; i++)
				{
					tp = br.ReadInt32();
					if (tp == -1) obj.Groups.Add(null);
					else if (tp == -2)
					{
						long StaticID = br.ReadInt64();
						if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
							obj.Groups.Add((TraitGroup)ClassCreator.StaticObjects[StaticID]);
						else obj.Groups.Add(null);
					}
					else if (br.ContainReadObject(tp)) obj.Groups.Add((TraitGroup)br.GetReadObject(tp));
					else
					{
						string objName = br.ReadString();
						TraitGroup clVal = ClassCreator.Create(objName) as TraitGroup;
						if (clVal != null)
						{
							br.AddToReadObject(tp, clVal);
							clVal.DeserializeBinVersionSafe(br);
						}
						obj.Groups.Add(clVal);
					}
				}
			};
			ReadField[Utils.GetHash("ScoreCost", "int")] = ReadField[Utils.GetHash(2866440950346224721L, 1L)] = (br, obj) => { obj.ScoreCost = br.ReadInt32(); };
			// A freshly created trait whose stream lacks this field keeps the initializer value 1
			// for MaxStacks.
			ReadField[Utils.GetHash("MaxStacks", "int")] = ReadField[Utils.GetHash(6914706853537096443L, 1L)] = (br, obj) => { obj.MaxStacks = br.ReadInt32(); };
		}

		/// <summary> Метод доступа к параметру FemaleName_Tag</summary>
		public string FemaleName => (OnGetTag_FemaleName == null) ? TagValues.GetValue(FemaleName_TagID) : OnGetTag_FemaleName(this, TagValues.GetValue(FemaleName_TagID));

		/// <summary> Системное свойство эффектов. Клон используется как ссылка. </summary>
		public List<EncounterModifier> Modifiers = new List<EncounterModifier>();
		/// <summary> Способности, связанные с объектом. Клон используется как ссылка. </summary>
		public List<Ability> Abilities = new List<Ability>();
		/// <summary> Замена параметров Базовых Характеристик. Клон используется как ссылка. </summary>
		public List<StatInt> ChangeStat = new List<StatInt>();
		/// <summary> Группы, в которые входит данный объект. Клон используется как ссылка. </summary>
		public List<TraitGroup> Groups = new List<TraitGroup>();


		/// <summary> Максимальное количество стаков. </summary>
		public int MaxStacks = 1;

		/// <summary> Основной конструктор стандартного объекта </summary>
		public Trait()
		{
			// Field initializers have already run, so observers see empty lists and MaxStacks 1
			// before any data is loaded.
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}

		/// <summary>
		/// Always passes goInDeep as false to the base, whatever the caller asked;
		/// GetAbilityFieldList below forwards the flag unchanged.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}

		/// <summary> Основной деструктор объекта </summary>
		~Trait()
		{
		}


		/// <summary> Копирует основные параметры объекта из переданного в качестве аргумента</summary>
		/// <param name="obj">Объект, из которого осуществляется копирование</param>
		public void CopyFrom(Trait obj)
		{
			// A null obj is a no-op. Otherwise the copy is a shallow assignment: the list objects
			// and Progression become shared with obj, so adding to one trait's Modifiers changes
			// the other's. ID is taken from obj, while the name, description and female-name tags,
			// Trait_ObjectID and pack state stay as they were.
			if (obj == null) return;
			ID = obj.ID;
			this.Modifiers = obj.Modifiers;
			this.Progression = obj.Progression;
			this.Abilities = obj.Abilities;
			this.FaceChange = obj.FaceChange;
			this.DefaultDuration = obj.DefaultDuration;
			this.ChangeStat = obj.ChangeStat;
			this.Groups = obj.Groups;
			this.ScoreCost = obj.ScoreCost;
			this.MaxStacks = obj.MaxStacks;
		}

		/// <summary> Конструктор создания копии объекта </summary>
		/// <param name="obj">Объект, из которого создаётся новый объект</param>
		public Trait(Trait obj)
		{
			// A null source leaves the new trait with initializer values (empty lists, MaxStacks
			// 1) and no fresh ID.
			if (obj == null) return;
			// The copy gets a new ID from Uin.NewUIN. Trait_ObjectID is not copied, so the clone
			// reports Static_ObjectID 0.
			this.ID = Uin.NewUIN;
			this.Name_TagID = obj.Name_TagID;
			this.Description_TagID = obj.Description_TagID;
			this.FemaleName_TagID = obj.FemaleName_TagID;
			// Modifiers becomes a new list. Elements whose Static_ObjectID is registered are
			// shared, others are cloned through EncounterModifier's copy constructor, and null
			// slots stay null. Example: [static S, plain P, null] becomes [S, copy of P, null].
			if (obj.Modifiers != null)
			{
				Modifiers = new List<EncounterModifier>();
				for (int i = 0; i < obj.Modifiers.Count; i++)
				{
					if (obj.Modifiers[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Modifiers[i].Static_ObjectID))
							Modifiers.Add(obj.Modifiers[i]);
						else Modifiers.Add(new EncounterModifier(obj.Modifiers[i]));
					}
					else Modifiers.Add(null);
				}
			}
			else Modifiers = null;
			// Progression is shared by reference in either branch.
			if (obj.Progression != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Progression.Static_ObjectID))
					Progression = obj.Progression;
				else Progression = obj.Progression;
			}
			else Progression = null;
			// Abilities follows the Modifiers rule: registered statics are shared and the rest are
			// copied through Ability's copy constructor.
			if (obj.Abilities != null)
			{
				Abilities = new List<Ability>();
				for (int i = 0; i < obj.Abilities.Count; i++)
				{
					if (obj.Abilities[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Abilities[i].Static_ObjectID))
							Abilities.Add(obj.Abilities[i]);
						else Abilities.Add(new Ability(obj.Abilities[i]));
					}
					else Abilities.Add(null);
				}
			}
			else Abilities = null;
			// FaceChange elements are shared by reference in either branch; only the list object
			// is new.
			if (obj.FaceChange != null)
			{
				this.FaceChange = new List<FaceChange>();
				for (int i = 0; i < obj.FaceChange.Count; i++)
				{
					if (obj.FaceChange[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.FaceChange[i].Static_ObjectID))
							this.FaceChange.Add(obj.FaceChange[i]);
						else this.FaceChange.Add(obj.FaceChange[i]);
					}
					else this.FaceChange.Add(null);
				}
			}
			else this.FaceChange = null;
			this.DefaultDuration = obj.DefaultDuration;
			// ChangeStat follows the Modifiers rule, copying non-static StatInt elements through
			// their copy constructor.
			if (obj.ChangeStat != null)
			{
				ChangeStat = new List<StatInt>();
				for (int i = 0; i < obj.ChangeStat.Count; i++)
				{
					if (obj.ChangeStat[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.ChangeStat[i].Static_ObjectID))
							ChangeStat.Add(obj.ChangeStat[i]);
						else ChangeStat.Add(new StatInt(obj.ChangeStat[i]));
					}
					else ChangeStat.Add(null);
				}
			}
			else ChangeStat = null;
			// Groups elements are shared by reference, but the new list lets the clone add or
			// remove groups without touching the source.
			if (obj.Groups != null)
			{
				Groups = new List<TraitGroup>();
				for (int i = 0; i < obj.Groups.Count; i++)
				{
					if (obj.Groups[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Groups[i].Static_ObjectID))
							Groups.Add(obj.Groups[i]);
						else Groups.Add(obj.Groups[i]);
					}
					else Groups.Add((TraitGroup)null);
				}
			}
			else Groups = null;
			this.ScoreCost = obj.ScoreCost;
			this.MaxStacks = obj.MaxStacks;
		}


		/// <summary>
		/// Each list is emptied in place rather than replaced, so lists shared through CopyFrom are
		/// emptied for the other trait too. Null lists stay null.
		/// </summary>
		public override void Clear()
		{
			if (Modifiers != null)
				Modifiers.Clear();
			// Clears the referenced ProgressionGroup object itself, which clones made by the
			// copying constructor share.
			if (this.Progression != null)
				this.Progression.Clear();
			if (Abilities != null)
				Abilities.Clear();
			if (this.FaceChange != null)
				this.FaceChange.Clear();
			this.DefaultDuration = 0;
			if (ChangeStat != null)
				ChangeStat.Clear();
			if (Groups != null)
				Groups.Clear();
			this.ScoreCost = 0;
			// Resets MaxStacks to 0, not to the initializer value 1.
			MaxStacks = 0;
			base.Clear();
		}

		/// <summary>
		/// Clone, CloneObject and CloneParent each return a copy made by the copying constructor,
		/// typed for different callers.
		/// </summary>
		public Trait Clone()
		{
			return new Trait(this);
		}

		public object CloneObject()
		{
			return new Trait(this);
		}

		public LogicEngine.Asset CloneParent()
		{
			return new Trait(this);
		}


		/// <summary>
		/// Entry point for packing. It builds a fresh pack list with this trait at index 0, which
		/// is the index UnPackObject reads as the root.
		/// </summary>
		public override List<Dictionary<string, object>> PackObject()
		{
		List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
		// The current tick count marks this pass, so Pack_ID values left by earlier passes do not
		// match and every object is written again.
		long packID = DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}

		/// <summary>
		/// Appends this trait's dictionary to packList and returns a "TypeName#number" string that
		/// parents store in place of the object. The number is the list index, or the static id for
		/// a registered static trait.
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string pack_key = this.GetType().Name;
			// Registered static traits are not written; only the type name and the id are
			// returned.
			if ((Static_ObjectID != 0) && (ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)))
				return pack_key + "#" + Static_ObjectID;
			// On a second visit in the same pass, the index from the first visit is returned, so
			// shared or cyclic references produce a single dictionary.
			if (Pack_ID == packID)
				return pack_key + "#" + Pack_Num;
			Dictionary<string, object> packObj = new Dictionary<string, object>();
			// The dictionary is added before its fields are filled, so its index is fixed before
			// any child is packed.
			int pack_num = Global.AddItem(packList, packObj);
			// The stamp is set before children are packed, so a child that refers back to this
			// trait gets the early reference return instead of recursing.
			Pack_ID = packID;
			Pack_Num = pack_num;
			packObj["Pack_Num"] = pack_num;
			packObj["ID"] = ID.ToString();
			// Tag ids are written only when the matching text property resolves to non-null. The
			// id is stored as a string, and UnPack converts it back with Convert.ToInt64.
			if (Name != null) packObj["Name"] = Name_TagID.ToString();
			if (Description != null) packObj["Description"] = Description_TagID.ToString();
			if (FemaleName != null) packObj["FemaleName"] = FemaleName_TagID.ToString();
			// Each element's Pack result is stored in list order, so positions match the original
			// list.
			if (this.Modifiers != null)
			{
				List<object> packarray_2cd3c1 = new List<object>();
				foreach(var item in Modifiers)
					packarray_2cd3c1.Add(item.Pack(packList, packID));
				packObj["Modifiers"] = packarray_2cd3c1;
			}
			// A null Progression leaves the key out, and UnPack keeps its null default.
			if (Progression != null) packObj["Progression"] = Progression.Pack(packList, packID);
			if (this.Abilities != null)
			{
				List<object> packarray_4c85cb = new List<object>();
				foreach(var item in Abilities)
					packarray_4c85cb.Add(item.Pack(packList, packID));
				packObj["Abilities"] = packarray_4c85cb;
			}
			if (this.FaceChange != null)
			{
				List<object> packarray_40e4b3 = new List<object>();
				foreach(var item in FaceChange)
					packarray_40e4b3.Add(item.Pack(packList, packID));
				packObj["FaceChange"] = packarray_40e4b3;
			}
			// Zero is omitted, and UnPack then leaves the field at 0 on the new trait, so the
			// value still round-trips.
			if (DefaultDuration != 0) packObj["DefaultDuration"] = DefaultDuration;
			if (this.ChangeStat != null)
			{
				List<object> packarray_5020fc = new List<object>();
				foreach(var item in ChangeStat)
					packarray_5020fc.Add(item.Pack(packList, packID));
				packObj["ChangeStat"] = packarray_5020fc;
			}
			if (this.Groups != null)
			{
				List<object> packarray_3905be = new List<object>();
				foreach(var item in Groups)
					packarray_3905be.Add(item.Pack(packList, packID));
				packObj["Groups"] = packarray_3905be;
			}
			if (ScoreCost != 0) packObj["ScoreCost"] = ScoreCost;
			// Always written, even at 0, because an omitted key would unpack as the initializer
			// value 1.
			packObj["MaxStacks"] = MaxStacks;
			return pack_key + "#" + pack_num;
		}

		/// <summary>
		/// Unpacks the root at index 0 with an empty memo table shared by the whole call. Returns
		/// null for a null or empty list or a null first entry.
		/// </summary>
		public static Trait UnPackObject(List<Dictionary<string, object>> packList)
		{
			if ((packList != null) && (packList.Count > 0) && (packList[0] != null))
			{
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (Trait)UnPack(packList, 0, objList);
			}
			return null;
		}

		/// <summary>
		/// id is either a pack-list index or a static id, told apart by its upper 32 bits. A cached
		/// or newly built Trait is returned; an unregistered static id, or an index at or past
		/// packList.Count, gives null.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// Example: id 5 has zero upper bits and is read as index 5, while 2^32 + 5 has a
			// non-zero upper half and is looked up in ClassCreator.StaticObjects.
			if (id >> 32 != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
			}
			else
			{
				int iid = (int)id;
				object obj;
				// If this index was already unpacked in this call, the same instance is returned,
				// which preserves shared references.
				if (objList.TryGetValue(iid, out obj)) return obj;
				if (iid < packList.Count)
				{
					Dictionary<string, object> packObj = packList[iid];
					Trait unpackRes = new Trait();
					// Memoised before fields are read, so a nested entry pointing back at this
					// index gets this instance instead of recursing forever.
					objList[iid] = unpackRes;
					// Each key is optional; a missing one leaves the new trait's initializer
					// value.
					if (packObj.TryGetValue("Pack_Num", out obj)) unpackRes.Pack_Num = Convert.ToInt32(obj);
					if (packObj.TryGetValue("ID", out obj)) unpackRes.ID = Convert.ToInt64(obj);
					if (packObj.TryGetValue("Name", out obj)) unpackRes.Name_TagID = Convert.ToInt64(obj);
					if (packObj.TryGetValue("Description", out obj)) unpackRes.Description_TagID = Convert.ToInt64(obj);
					if (packObj.TryGetValue("FemaleName", out obj)) unpackRes.FemaleName_TagID = Convert.ToInt64(obj);
					// The stored value is cast directly to List<object>, and each element is
					// resolved by ClassCreator.UnPack against the same packList and memo.
					if (packObj.TryGetValue("Modifiers", out obj))
					{
						List<object> packarray_2cd3c1 = (List<object>)obj;
						unpackRes.Modifiers = new List<EncounterModifier>(packarray_2cd3c1.Count);
						foreach(var item in packarray_2cd3c1)
							unpackRes.Modifiers.Add((EncounterModifier)ClassCreator.UnPack(item, packList, objList));
					}
					if (packObj.TryGetValue("Progression", out obj))
						unpackRes.Progression = (ProgressionGroup)ClassCreator.UnPack(obj, packList, objList);
					if (packObj.TryGetValue("Abilities", out obj))
					{
						List<object> packarray_4c85cb = (List<object>)obj;
						unpackRes.Abilities = new List<Ability>(packarray_4c85cb.Count);
						foreach(var item in packarray_4c85cb)
							unpackRes.Abilities.Add((Ability)ClassCreator.UnPack(item, packList, objList));
					}
					if (packObj.TryGetValue("FaceChange", out obj))
					{
						List<object> packarray_40e4b3 = (List<object>)obj;
						unpackRes.FaceChange = new List<FaceChange>(packarray_40e4b3.Count);
						foreach (var item in packarray_40e4b3)
							unpackRes.FaceChange.Add((FaceChange)ClassCreator.UnPack(item, packList, objList));
					}
					if (packObj.TryGetValue("DefaultDuration", out obj)) unpackRes.DefaultDuration = Convert.ToInt32(obj);
					if (packObj.TryGetValue("ChangeStat", out obj))
					{
						List<object> packarray_5020fc = (List<object>)obj;
						unpackRes.ChangeStat = new List<StatInt>(packarray_5020fc.Count);
						foreach(var item in packarray_5020fc)
							unpackRes.ChangeStat.Add((StatInt)ClassCreator.UnPack(item, packList, objList));
					}
					if (packObj.TryGetValue("Groups", out obj))
					{
						List<object> packarray_3905be = (List<object>)obj;
						unpackRes.Groups = new List<TraitGroup>(packarray_3905be.Count);
						foreach(var item in packarray_3905be)
							unpackRes.Groups.Add((TraitGroup)ClassCreator.UnPack(item, packList, objList));
					}
					if (packObj.TryGetValue("ScoreCost", out obj)) unpackRes.ScoreCost = Convert.ToInt32(obj);
					if (packObj.TryGetValue("MaxStacks", out obj)) unpackRes.MaxStacks = Convert.ToInt32(obj);
				return unpackRes;
				}
			}
			// Reached for an unregistered static id or an index beyond the list.
			return null;
		}


		/// <summary> Сериализация <see cref="Trait">Trait</see> в бинарный файл </summary>
		/// <param name="fileName">Имя файла</param>
		public override void SerializeToBinFile(string fileName)
		{
			// Writes the plain binary form, overwriting any existing file.
			File.WriteAllBytes(fileName, SerializeBin());
		}

		/// <summary> Сериализация <see cref="Trait">Trait</see> в бинарный файл со сжатием </summary>
		/// <param name="fileName">Имя файла</param>
		public override void SerializeToBinFileZip(string fileName)
		{
			// Same bytes as SerializeBin, passed through Utils.CompressData before writing.
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary> Сериализация <see cref="Trait">Trait</see> в массив байт </summary>
		public override byte[] SerializeBin()
		{
			// The writer is disposed after its bytes are copied out with ToArray.
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		/// <summary> Сериализация <see cref="Trait">Trait</see> в сжатый массив байт </summary>
		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary> Сериализация <see cref="Trait">Trait</see> в объект записи </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			// Layout: type name, four Int64 ids, Modifiers, Progression, Abilities, FaceChange,
			// Int32 DefaultDuration, ChangeStat, Groups, Int32 ScoreCost, Int32 MaxStacks.
			// DeserializeBin reads the same order but starts after the type name, which the reader
			// of a parent object consumes.
			bw.Write((string)"Trait");
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			bw.Write(FemaleName_TagID);
			// A null list is written as count -1; an empty list is written as count 0 with no
			// elements.
			if (this.Modifiers == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(this.Modifiers.Count);
				for (int i = 0; i < this.Modifiers.Count; i++)
				{
					if (this.Modifiers[i] == null) bw.Write(-1);
					else if (this.Modifiers[i].Static_ObjectID != 0)
					{
						bw.Write(-2);  //if stream packet marker is -2, then Item is Static_Item 
						bw.Write(this.Modifiers[i].Static_ObjectID);
					}
					else
					{
						// Non-static objects are identified by their HashID. The hash is always
						// written, and the full body only the first time this writer meets it.
						int item_Hash = this.Modifiers[i].HashID;
						bw.Write(item_Hash);
						if (!bw.ContainSavedObject(item_Hash))
						{
							// The object is marked as saved before its body is written, so a cycle
							// back to it writes just the hash.
							bw.AddToSaveObject(item_Hash);
							this.Modifiers[i].SerializeBin(bw);
						}
					}
				}
			}
			// Progression uses the element encoding without a count.
			if (this.Progression == null) bw.Write(-1);
			else if (this.Progression.Static_ObjectID != 0)
			{
				bw.Write(-2);  //if stream packet marker is -2, then Item is Static_Item 
				bw.Write(this.Progression.Static_ObjectID);
			}
			else
			{
				int item_Hash = this.Progression.HashID;
				bw.Write(item_Hash);
				if (!bw.ContainSavedObject(item_Hash))
				{
					bw.AddToSaveObject(item_Hash);
					this.Progression.SerializeBin(bw);
				}
			}
			if (this.Abilities == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(this.Abilities.Count);
				for (int i = 0; i < this.Abilities.Count; i++)
				{
					if (this.Abilities[i] == null) bw.Write(-1);
					else if (this.Abilities[i].Static_ObjectID != 0)
					{
						bw.Write(-2);  //if stream packet marker is -2, then Item is Static_Item 
						bw.Write(this.Abilities[i].Static_ObjectID);
					}
					else
					{
						int item_Hash = this.Abilities[i].HashID;
						bw.Write(item_Hash);
						if (!bw.ContainSavedObject(item_Hash))
						{
							bw.AddToSaveObject(item_Hash);
							this.Abilities[i].SerializeBin(bw);
						}
					}
				}
			}
			if (this.FaceChange == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(this.FaceChange.Count);
				for (int i = 0; i < this.FaceChange.Count; i++)
				{
					if (this.FaceChange[i] == null) bw.Write(-1);
					else if (this.FaceChange[i].Static_ObjectID != 0)
					{
						bw.Write(-2);  //if stream packet marker is -2, then Item is Static_Item 
						bw.Write(this.FaceChange[i].Static_ObjectID);
					}
					else
					{
						int item_Hash = this.FaceChange[i].HashID;
						bw.Write(item_Hash);
						if (!bw.ContainSavedObject(item_Hash))
						{
							bw.AddToSaveObject(item_Hash);
							this.FaceChange[i].SerializeBin(bw);
						}
					}
				}
			}
			// DefaultDuration sits between FaceChange and ChangeStat; moving it would misalign
			// every later field for DeserializeBin.
			bw.Write(DefaultDuration);
			if (this.ChangeStat == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(this.ChangeStat.Count);
				for (int i = 0; i < this.ChangeStat.Count; i++)
				{
					if (this.ChangeStat[i] == null) bw.Write(-1);
					else if (this.ChangeStat[i].Static_ObjectID != 0)
					{
						bw.Write(-2);  //if stream packet marker is -2, then Item is Static_Item 
						bw.Write(this.ChangeStat[i].Static_ObjectID);
					}
					else
					{
						int item_Hash = this.ChangeStat[i].HashID;
						bw.Write(item_Hash);
						if (!bw.ContainSavedObject(item_Hash))
						{
							bw.AddToSaveObject(item_Hash);
							this.ChangeStat[i].SerializeBin(bw);
						}
					}
				}
			}
			if (this.Groups == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(this.Groups.Count);
				for (int i = 0; i < this.Groups.Count; i++)
				{
					if (this.Groups[i] == null) bw.Write(-1);
					else if (this.Groups[i].Static_ObjectID != 0)
					{
						bw.Write(-2);  //if stream packet marker is -2, then Item is Static_Item 
						bw.Write(this.Groups[i].Static_ObjectID);
					}
					else
					{
						int item_Hash = this.Groups[i].HashID;
						bw.Write(item_Hash);
						if (!bw.ContainSavedObject(item_Hash))
						{
							bw.AddToSaveObject(item_Hash);
							this.Groups[i].SerializeBin(bw);
						}
					}
				}
			}
			// ScoreCost then MaxStacks close the record, with no end marker.
			bw.Write(ScoreCost);
			bw.Write(MaxStacks);
		}

		/// <summary> Сериализация <see cref="Trait">Trait</see> в бинарный файл с версионной защитой </summary>
		/// <param name="fileName">Имя файла</param>
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			// Version-safe counterpart of SerializeToBinFile.
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		/// <summary> Сериализация <see cref="Trait">Trait</see> в бинарный файл со сжатием и версионной защитой </summary>
		/// <param name="fileName">Имя файла</param>
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		/// <summary> Сериализация <see cref="Trait">Trait</see> в массив байт с версионной защитой </summary>
		public override byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		/// <summary> Сериализация <see cref="Trait">Trait</see> в сжатый массив байт с версионной защитой </summary>
		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary> Записывает заголовок поля и резервирует место под позицию его конца </summary>
		private static int BeginVersionSafeField(GBufferWriter bw, string fieldHash, string fieldName)
		{
			// Field header: the numeric-pair key, the name-and-type key, then an Int32 placeholder
			// for the field's end offset. The returned value is the position of that placeholder.
			bw.Write(fieldHash);
			bw.Write(fieldName);
			int fieldPos = bw.Position;
			bw.Write(fieldPos);
			return fieldPos;
		}

		/// <summary> Записывает позицию конца поля в зарезервированное место </summary>
		private static void EndVersionSafeField(GBufferWriter bw, int fieldPos)
		{
			// Back-patches the placeholder with the current position and returns to the end.
			// Example: with the placeholder at 40 and the payload ending at 52, 52 is written at
			// offset 40, and a reader that cannot parse the field jumps straight to 52.
			int endPos = bw.Position;
			bw.Position = fieldPos;
			bw.Write(endPos);
			bw.Position = endPos;
		}

		/// <summary> Сериализация <see cref="Trait">Trait</see> в объект записи с версионной защитой
		/// <para>Каждое поле записывается с хэшем, именем и позицией конца поля</para>
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			// Header: the type name, then the field count 13. The count must equal the number of
			// Begin/End pairs below, or DeserializeBinVersionSafe will read past or short of the
			// record.
			bw.Write("Trait");
			bw.Write(13);
			// Each field uses the same two keys registered for it in ReadField, and the key pairs
			// in both places must stay identical.
			int fieldPos = BeginVersionSafeField(bw, Utils.GetHash(3854986338613201393L, 8L), Utils.GetHash("ID", "long"));
			bw.Write(ID);
			EndVersionSafeField(bw, fieldPos);
			fieldPos = BeginVersionSafeField(bw, Utils.GetHash(8034326776488789977L, 8L), Utils.GetHash("Name", "long"));
			bw.Write(Name_TagID);
			EndVersionSafeField(bw, fieldPos);
			fieldPos = BeginVersionSafeField(bw, Utils.GetHash(1699941084605888104L, 8L), Utils.GetHash("Description", "long"));
			bw.Write(Description_TagID);
			EndVersionSafeField(bw, fieldPos);
			fieldPos = BeginVersionSafeField(bw, Utils.GetHash(6170942530940126665L, 8L), Utils.GetHash("FemaleName", "long"));
			bw.Write(FemaleName_TagID);
			EndVersionSafeField(bw, fieldPos);
			// The element encoding matches SerializeBin, except that new nested objects are
			// written in their own version-safe form.
			fieldPos = BeginVersionSafeField(bw, Utils.GetHash(6098436486784021007L, 6162353374760494304L), Utils.GetHash("Modifiers", "List<EncounterModifier>"));
			if (this.Modifiers == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(this.Modifiers.Count);
				for (int i = 0; i < this.Modifiers.Count; i++)
				{
					if (this.Modifiers[i] == null) bw.Write(-1);
					else if (this.Modifiers[i].Static_ObjectID != 0)
					{
						bw.Write(-2);  //if stream packet marker is -2, then Item is Static_Item 
						bw.Write(this.Modifiers[i].Static_ObjectID);
					}
					else
					{
						int item_Hash = this.Modifiers[i].HashID;
						bw.Write(item_Hash);
						if (!bw.ContainSavedObject(item_Hash))
						{
							bw.AddToSaveObject(item_Hash);
							this.Modifiers[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			EndVersionSafeField(bw, fieldPos);
			// Progression field: a single marker and payload with no count.
			fieldPos = BeginVersionSafeField(bw, Utils.GetHash(7320464801128649833L, 934506499299020923L), Utils.GetHash("Progression", "ProgressionGroup"));
			if (this.Progression == null) bw.Write(-1);
			else if (this.Progression.Static_ObjectID != 0)
			{
				bw.Write(-2);  //if stream packet marker is -2, then Item is Static_Item 
				bw.Write(this.Progression.Static_ObjectID);
			}
			else
			{
				int item_Hash = this.Progression.HashID;
				bw.Write(item_Hash);
				if (!bw.ContainSavedObject(item_Hash))
				{
					bw.AddToSaveObject(item_Hash);
					this.Progression.SerializeBinVersionSafe(bw);
				}
			}
			EndVersionSafeField(bw, fieldPos);
			fieldPos = BeginVersionSafeField(bw, Utils.GetHash(6274837781407683682L, 1549457072735065385L), Utils.GetHash("Abilities", "List<Ability>"));
			if (this.Abilities == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(this.Abilities.Count);
				for (int i = 0; i < this.Abilities.Count; i++)
				{
					if (this.Abilities[i] == null) bw.Write(-1);
					else if (this.Abilities[i].Static_ObjectID != 0)
					{
						bw.Write(-2);  //if stream packet marker is -2, then Item is Static_Item 
						bw.Write(this.Abilities[i].Static_ObjectID);
					}
					else
					{
						int item_Hash = this.Abilities[i].HashID;
						bw.Write(item_Hash);
						if (!bw.ContainSavedObject(item_Hash))
						{
							bw.AddToSaveObject(item_Hash);
							this.Abilities[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			EndVersionSafeField(bw, fieldPos);
			fieldPos = BeginVersionSafeField(bw, Utils.GetHash(4549130985240920714L, 2875857494914205074L), Utils.GetHash("FaceChange", "List<FaceChange>"));
			if (this.FaceChange == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(this.FaceChange.Count);
				for (int i = 0; i < this.FaceChange.Count; i++)
				{
					if (this.FaceChange[i] == null) bw.Write(-1);
					else if (this.FaceChange[i].Static_ObjectID != 0)
					{
						bw.Write(-2);  //if stream packet marker is -2, then Item is Static_Item 
						bw.Write(this.FaceChange[i].Static_ObjectID);
					}
					else
					{
						int item_Hash = this.FaceChange[i].HashID;
						bw.Write(item_Hash);
						if (!bw.ContainSavedObject(item_Hash))
						{
							bw.AddToSaveObject(item_Hash);
							this.FaceChange[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			EndVersionSafeField(bw, fieldPos);
			// Scalar fields still get a header, so an unknown scalar can be skipped the same way
			// as a list.
			fieldPos = BeginVersionSafeField(bw, Utils.GetHash(5630014048427974224L, 1L), Utils.GetHash("DefaultDuration", "int"));
			bw.Write(DefaultDuration);
			EndVersionSafeField(bw, fieldPos);
			fieldPos = BeginVersionSafeField(bw, Utils.GetHash(4027302739049516529L, 5123965535469926525L), Utils.GetHash("ChangeStat", "List<StatInt>"));
			if (this.ChangeStat == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(this.ChangeStat.Count);
				for (int i = 0; i < this.ChangeStat.Count; i++)
				{
					if (this.ChangeStat[i] == null) bw.Write(-1);
					else if (this.ChangeStat[i].Static_ObjectID != 0)
					{
						bw.Write(-2);  //if stream packet marker is -2, then Item is Static_Item 
						bw.Write(this.ChangeStat[i].Static_ObjectID);
					}
					else
					{
						int item_Hash = this.ChangeStat[i].HashID;
						bw.Write(item_Hash);
						if (!bw.ContainSavedObject(item_Hash))
						{
							bw.AddToSaveObject(item_Hash);
							this.ChangeStat[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			EndVersionSafeField(bw, fieldPos);
			fieldPos = BeginVersionSafeField(bw, Utils.GetHash(8472232804892128655L, 2275279621849198821L), Utils.GetHash("Groups", "List<TraitGroup>"));
			if (this.Groups == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(this.Groups.Count);
				for (int i = 0; i < this.Groups.Count; i++)
				{
					if (this.Groups[i] == null) bw.Write(-1);
					else if (this.Groups[i].Static_ObjectID != 0)
					{
						bw.Write(-2);  //if stream packet marker is -2, then Item is Static_Item 
						bw.Write(this.Groups[i].Static_ObjectID);
					}
					else
					{
						int item_Hash = this.Groups[i].HashID;
						bw.Write(item_Hash);
						if (!bw.ContainSavedObject(item_Hash))
						{
							bw.AddToSaveObject(item_Hash);
							this.Groups[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			EndVersionSafeField(bw, fieldPos);
			fieldPos = BeginVersionSafeField(bw, Utils.GetHash(2866440950346224721L, 1L), Utils.GetHash("ScoreCost", "int"));
			bw.Write(ScoreCost);
			EndVersionSafeField(bw, fieldPos);
			// MaxStacks is the thirteenth field, matching the count written in the header.
			fieldPos = BeginVersionSafeField(bw, Utils.GetHash(6914706853537096443L, 1L), Utils.GetHash("MaxStacks", "int"));
			bw.Write(MaxStacks);
			EndVersionSafeField(bw, fieldPos);
		}

		/// <summary> Восстановление структуры <see cref="Trait">Trait</see> из бинарного файла </summary>
		/// <param name="fileName">Имя файла</param>
		public override void DeserializeFromBinFile(string fileName)
		{
			// A missing file is ignored and the trait is left unchanged.
			if (File.Exists(fileName))
				DeserializeBin(File.ReadAllBytes(fileName));
		}

		/// <summary> Восстановление структуры <see cref="Trait">Trait</see> из бинарного файла с декомпрессией </summary>
		/// <param name="fileName">Имя файла</param>
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		/// <summary> Восстановление структуры <see cref="Trait">Trait</see> из массива байт </summary>
		public override void DeserializeBin(byte[] data)
		{
			// The reader starts at offset 0, so the data must begin with the ID rather than the
			// type name.
			using (GBufferReader br = new GBufferReader(data, 0))
				DeserializeBin(br);
		}

		/// <summary> Восстановление структуры <see cref="Trait">Trait</see> из массива байт с декомпрессией </summary>
		public override void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
				DeserializeBin(br);
		}

		/// <summary> Восстановление структуры <see cref="Trait">Trait</see> из созданного объекта чтения </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			// Reads fields in exactly the SerializeBin order with no headers, so any mismatch in
			// order or type misreads everything after it.
			int tp;
			tp = 0;
			int Length;
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			FemaleName_TagID = br.ReadInt64();
			Length = br.ReadInt32();
			// A count of -1 restores null; otherwise Length elements follow, each led by a marker.
			if (Length == -1) { this.Modifiers = null; }
			else
			{
				this.Modifiers = new List<EncounterModifier>();
				for (int i = 0; i < Length; i++)
				{
					tp = br.ReadInt32();
					if (tp == -1) this.Modifiers.Add(null);
					else if (tp == -2)
					{
						// Static reference: a zero or unregistered id gives a null element.
						long StaticID = br.ReadInt64();
						if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
							this.Modifiers.Add((EncounterModifier)ClassCreator.StaticObjects[StaticID]);
						else this.Modifiers.Add(null);
					}
					else if (br.ContainReadObject(tp)) this.Modifiers.Add((EncounterModifier)br.GetReadObject(tp));
					else
					{
						string objName = br.ReadString();
						EncounterModifier clVal = ClassCreator.Create(objName) as EncounterModifier;
						if (clVal != null)
                        {
							// The object is registered under its hash before its body is read,
							// mirroring AddToSaveObject on the writing side.
							br.AddToReadObject(tp, clVal);
							clVal.DeserializeBin(br);
						}
						this.Modifiers.Add(clVal);
					}
				}
			}
			// The Progression marker comes next and takes the same four cases as a list element.
			tp = br.ReadInt32();
			if (tp == -1) this.Progression = null;
			else if (tp == -2)
			{
				long StaticID = br.ReadInt64(); 
				if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
					this.Progression = (ProgressionGroup)ClassCreator.StaticObjects[StaticID];
				else this.Progression = null;
			}
			else if (br.ContainReadObject(tp)) this.Progression = (ProgressionGroup)br.GetReadObject(tp);
			else
            {
				string objName = br.ReadString();
				// If the created object is not a ProgressionGroup, Progression becomes null and no
				// body is read.
				this.Progression = ClassCreator.Create(objName) as ProgressionGroup;
				if (this.Progression != null)
				{
					br.AddToReadObject(tp, this.Progression);
					this.Progression.DeserializeBin(br);
				}
			}
			// Abilities and then FaceChange follow in the same element encoding.
			Length = br.ReadInt32();
			if (Length == -1) { this.Abilities = null; }
			else
			{
				this.Abilities = new List<Ability>();
				for (int i = 0; i < Length; i++)
				{
					tp = br.ReadInt32();
					if (tp == -1) this.Abilities.Add(null);
					else if (tp == -2)
					{
						long StaticID = br.ReadInt64(); 
						if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
							this.Abilities.Add((Ability)ClassCreator.StaticObjects[StaticID]);
						else this.Abilities.Add(null);
					}
					else if (br.ContainReadObject(tp)) this.Abilities.Add((Ability)br.GetReadObject(tp));
					else
					{
						string objName = br.ReadString();
						Ability clVal = ClassCreator.Create(objName) as Ability;
						if (clVal != null)
                        {
							br.AddToReadObject(tp, clVal);
							clVal.DeserializeBin(br);
						}
						this.Abilities.Add(clVal);
					}
				}
			}
			Length = br.ReadInt32();
			if (Length == -1) { this.FaceChange = null; }
			else
			{
				this.FaceChange = new List<FaceChange>();
				for (int i = 0; i < Length; i++)
				{
					tp = br.ReadInt32();
					if (tp == -1) this.FaceChange.Add(null);
					else if (tp == -2)
					{
						long StaticID = br.ReadInt64(); 
						if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
							this.FaceChange.Add((FaceChange)ClassCreator.StaticObjects[StaticID]);
						else this.FaceChange.Add(null);
					}
					else if (br.ContainReadObject(tp)) this.FaceChange.Add((FaceChange)br.GetReadObject(tp));
					else
					{
						string objName = br.ReadString();
						FaceChange clVal = ClassCreator.Create(objName) as FaceChange;
						if (clVal != null)
                        {
							br.AddToReadObject(tp, clVal);
							clVal.DeserializeBin(br);
						}
						this.FaceChange.Add(clVal);
					}
				}
			}
			// DefaultDuration sits between FaceChange and ChangeStat, as written.
			DefaultDuration = br.ReadInt32();
			// ChangeStat and then Groups use the same list encoding.
			Length = br.ReadInt32();
			if (Length == -1) { this.ChangeStat = null; }
			else
			{
				this.ChangeStat = new List<StatInt>();
				for (int i = 0; i < Length; i++)
				{
					tp = br.ReadInt32();
					if (tp == -1) this.ChangeStat.Add(null);
					else if (tp == -2)
					{
						long StaticID = br.ReadInt64(); 
						if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
							this.ChangeStat.Add((StatInt)ClassCreator.StaticObjects[StaticID]);
						else this.ChangeStat.Add(null);
					}
					else if (br.ContainReadObject(tp)) this.ChangeStat.Add((StatInt)br.GetReadObject(tp));
					else
					{
						string objName = br.ReadString();
						StatInt clVal = ClassCreator.Create(objName) as StatInt;
						if (clVal != null)
                        {
							br.AddToReadObject(tp, clVal);
							clVal.DeserializeBin(br);
						}
						this.ChangeStat.Add(clVal);
					}
				}
			}
			Length = br.ReadInt32();
			if (Length == -1) { this.Groups = null; }
			else
			{
				this.Groups = new List<TraitGroup>();
				for (int i = 0; i < Length; i++)
				{
					tp = br.ReadInt32();
					if (tp == -1) this.Groups.Add(null);
					else if (tp == -2)
					{
						long StaticID = br.ReadInt64(); 
						if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
							this.Groups.Add((TraitGroup)ClassCreator.StaticObjects[StaticID]);
						else this.Groups.Add(null);
					}
					else if (br.ContainReadObject(tp)) this.Groups.Add((TraitGroup)br.GetReadObject(tp));
					else
					{
						string objName = br.ReadString();
						TraitGroup clVal = ClassCreator.Create(objName) as TraitGroup;
						if (clVal != null)
                        {
							br.AddToReadObject(tp, clVal);
							clVal.DeserializeBin(br);
						}
						this.Groups.Add(clVal);
					}
				}
			}
			// The last two Int32 values; nothing follows them.
			ScoreCost = br.ReadInt32();
			MaxStacks = br.ReadInt32();
		}

		/// <summary> Создает объект класса <see cref="Trait">Trait</see> в восстановленному состоянию </summary>
		public static Trait DeserializeObject(byte[] data)
		{
			// Static factory: a new Trait, which raises OnObjectCreated, filled by DeserializeBin.
			using (GBufferReader br = new GBufferReader(data, 0))
				return DeserializeObject(br);
		}

		/// <summary> Создает объект класса <see cref="Trait">Trait</see> в восстановленному состоянию из объект чтения </summary>
		public static Trait DeserializeObject(GBufferReader br)
		{
			Trait obj = new Trait();
            obj.DeserializeBin(br);
			return obj;
		}



		/// <summary>
		/// Reads the Int32 field count, then that many self-describing fields; like DeserializeBin,
		/// it expects the reader to be past the type name. On any exception it logs the message
		/// through Error.AddError and returns false, and fields read before the failure keep their
		/// new values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool deserResult = true;
			try
			{
				int c = br.ReadInt32();
				for (int i = 0; i < c; i++)
					DeserializeFieldVersionSafe(br);
			}
			catch (Exception ex)
			{
				deserResult = false;
				Error.AddError(ex.Message);
			}
			return deserResult;
		}

		/// <summary>
		/// Reads one field header and dispatches it: first by the numeric-pair key, then by the
		/// name-and-type key. If neither key is registered, it seeks to the stored end offset so
		/// the next field lines up.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string fieldHash = br.ReadString();
			string fieldName = br.ReadString();
			// The end offset back-patched by EndVersionSafeField; it is used only when the field
			// is skipped.
			int fieldPos = br.ReadInt32();
			if (ReadField.ContainsKey(fieldHash))
			{
				// A known reader consumes the payload itself and the end offset is not applied, so
				// the reader must read exactly what the writer wrote.
				ReadField[fieldHash](br, this);
				return;
			}
			else
			{
				// This message is logged even when the fallback key then succeeds.
				Error.AddError("DeserializeBinVersionSafe: HashID Trait." + fieldName + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(fieldName))
				{
					ReadField[fieldName](br, this);
					return;
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName Trait." + fieldName + " not found. Goto next field.");
					// Skipping by offset lets streams that contain fields this class does not know
					// still load.
					br.Position = fieldPos;
				}
			}
		}

		/// <summary> Восстановление структуры <see cref="Trait">Trait</see> из бинарного файла с декомпрессией 
		/// <para>Функция использует систему восстановления объекта с учетом изменения версии файла (версионную защиту)</para>
		/// </summary>
		/// <param name="fileName">Имя файла</param>
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			// Decompresses, then reads in version-safe form; a missing file is ignored.
			if (File.Exists(fileName))
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		/// <summary> Восстановление структуры <see cref="Trait">Trait</see> из бинарного файла 
		/// <para>Функция использует систему восстановления объекта с учетом изменения версии файла (версионную защиту)</para>
		/// </summary>
		/// <param name="fileName">Имя файла</param>
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}

		/// <summary> Восстановление структуры <see cref="Trait">Trait</see> из массива байт 
		/// <para>Функция использует систему восстановления объекта с учетом изменения версии файла (версионную защиту)</para>
		/// </summary>
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
				DeserializeBinVersionSafe(br);
		}

		/// <summary> Восстановление структуры <see cref="Trait">Trait</see> из массива байт с декомпрессией
		/// <para>Функция использует систему восстановления объекта с учетом изменения версии файла (версионную защиту)</para>
		/// </summary>
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
				DeserializeBinVersionSafe(br);
		}

		/// <summary> Создает объект класса <see cref="Trait">Trait</see> в восстановленному состоянию 
		/// <para>Функция использует систему восстановления объекта с учетом изменения версии файла (версионную защиту)</para>
		/// </summary>
		public static Trait DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
				return DeserializeObjectVersionSafe(br);
		}

		/// <summary> Создает объект класса <see cref="Trait">Trait</see> в восстановленному состоянию из объект чтения с восстановлением версии файла</summary>
		public static Trait DeserializeObjectVersionSafe(GBufferReader br)
		{
			// Same as DeserializeObject but through the version-safe reader. The bool result is
			// discarded, so a failed read still returns the partly filled trait.
			Trait obj = new Trait();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		/// <summary>
		/// Adds this trait's share to the progress maximum, mirroring the items Save writes.
		/// MaxValue gets one unit at the start and one at the end, and each non-zero scalar counts
		/// one. Each list counts two at its start and one at its end, plus one per static, repeated
		/// or null element, while first-seen nested objects add their own CalcMaxSize.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue += 1;
			if (ID != 0)
				pc.IncMax(1);
			if (Name_TagID != 0)
				pc.IncMax(1);
			if (Description_TagID != 0)
				pc.IncMax(1);
			if (FemaleName_TagID != 0)
				pc.IncMax(1);
			// Example: ID and Name set, other tags 0, Modifiers holding one static item, four
			// other lists empty, Progression null, DefaultDuration and ScoreCost 0, MaxStacks 1.
			// That gives two direct MaxValue increments plus 19 IncMax(1) calls: 1+1 for the ids,
			// 4 for Modifiers, 3 for each empty list and 1 for MaxStacks.
			if (this.Modifiers != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Modifiers.Count; i++)
				{
					if (Modifiers[i] != null)
					{
						// The static check uses the element's own type-specific object id, as Save
						// does, rather than Static_ObjectID.
						if (Modifiers[i].EncounterModifier_ObjectID != 0)
							pc.IncMax(1);
						else
						{
							// An ObjSet of GetHashCode values stops a shared object from being
							// counted in full twice; a repeat counts as one item.
							if (!pc.ObjSet.Contains(Modifiers[i].GetHashCode()))
							{
								pc.ObjSet.Add(Modifiers[i].GetHashCode());
								Modifiers[i].CalcMaxSize(pc);
							}
							else { pc.IncMax(1); }
						}
					}
					else { pc.IncMax(1); }
				}
				pc.IncMax(1);
			}
			if (Progression != null)
			{
				if (Progression.ProgressionGroup_ObjectID != 0)
					pc.IncMax(1);
				else
				{
					if (!pc.ObjSet.Contains(Progression.GetHashCode()))
					{
						pc.ObjSet.Add(Progression.GetHashCode());
						Progression.CalcMaxSize(pc);
					}
					else { pc.IncMax(1); }
				}
			}
			if (this.Abilities != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Abilities.Count; i++)
				{
					if (Abilities[i] != null)
					{
						if (Abilities[i].Ability_ObjectID != 0)
							pc.IncMax(1);
						else
						{
							if (!pc.ObjSet.Contains(Abilities[i].GetHashCode()))
							{
								pc.ObjSet.Add(Abilities[i].GetHashCode());
								Abilities[i].CalcMaxSize(pc);
							}
							else { pc.IncMax(1); }
						}
					}
					else { pc.IncMax(1); }
				}
				pc.IncMax(1);
			}
			if (this.FaceChange != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < FaceChange.Count; i++)
				{
					if (this.FaceChange[i] != null)
					{
						if (this.FaceChange[i].FaceChange_ObjectID != 0)
							pc.IncMax(1);
						else
						{
							if (!pc.ObjSet.Contains(this.FaceChange[i].GetHashCode()))
							{
								pc.ObjSet.Add(this.FaceChange[i].GetHashCode());
								this.FaceChange[i].CalcMaxSize(pc);
							}
							else { pc.IncMax(1); }
						}
					}
					else { pc.IncMax(1); }
				}
				pc.IncMax(1);
			}
			// Scalars count only when non-zero, matching Save's omission of zero values.
			if (DefaultDuration != 0)
				pc.IncMax(1);
			if (this.ChangeStat != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < ChangeStat.Count; i++)
				{
					if (this.ChangeStat[i] != null)
					{
						if (this.ChangeStat[i].StatInt_ObjectID != 0)
							pc.IncMax(1);
						else
						{
							if (!pc.ObjSet.Contains(this.ChangeStat[i].GetHashCode()))
							{
								pc.ObjSet.Add(this.ChangeStat[i].GetHashCode());
								this.ChangeStat[i].CalcMaxSize(pc);
							}
							else { pc.IncMax(1); }
						}
					}
					else { pc.IncMax(1); }
				}
				pc.IncMax(1);
			}
			if (this.Groups != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Groups.Count; i++)
				{
					if (this.Groups[i] != null)
					{
						if (this.Groups[i].TraitGroup_ObjectID != 0)
							pc.IncMax(1);
						else
						{
							if (!pc.ObjSet.Contains(this.Groups[i].GetHashCode()))
							{
								pc.ObjSet.Add(this.Groups[i].GetHashCode());
								this.Groups[i].CalcMaxSize(pc);
							}
							else { pc.IncMax(1); }
						}
					}
					else { pc.IncMax(1); }
				}
				pc.IncMax(1);
			}
			if (ScoreCost != 0)
				pc.IncMax(1);
			if (MaxStacks != 0)
				pc.IncMax(1);
			pc.MaxValue += 1;
		}

		/// <summary> Сохранение структуры <see cref="Trait">Trait</see> в XML-формате в файл </summary>
		/// <param name="fileName">Имя файла, в который будет записан объект в XML-формате</param>
		/// <param name="prg">Объект расчёта прогресса (необязательный параметр)</param>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			// Counts first when a progress object is given, then builds everything in memory and
			// writes the file in one call.
			if (prg != null) CalcMaxSize(prg);
			byte[] data = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// Top-level save: the name "Trait", the class id string, and this instance's hash.
				Save(fs, "Trait", "0FA1FB5B6409987C", ((uint)GetHashCode()).ToString());
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}

		/// <summary> Сохранение структуры <see cref="Trait">Trait</see> в XML-формате в файл </summary>
		/// <param name="fileName">Имя файла, в который будет записан объект в XML-формате</param>
		/// <param name="prg">Объект расчёта прогресса (необязательный параметр)</param>
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			// Same content as Save, but the saver is constructed with the file name and writes
			// there itself.
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
				Save(fs, "Trait", "0FA1FB5B6409987C", ((uint)GetHashCode()).ToString());
		}

		/// <summary> Сохранение структуры <see cref="Trait">Trait</see> в XML-формате в файл 
		/// <para>Для внутреннего использования</para> 
		/// </summary>
		/// <param name="fs">Сохранитель строк. Объект для записи объекта в потоковом режиме в XML-формате</param>
		/// <param name="objName"> Имя поля или объекта</param>
		/// <param name="objID"> Идентификатор поля 80-битный в hex-формате</param>
		/// <param name="objHash"> Hash-код объекта</param>
		/// <param name="key">Ключ хэша для элементов, хранимых в словаре, списке или в массиве</param>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// A non-empty objID writes a full header with type and class id, while list elements
			// pass an empty objID and get only name, key and hash. Every call ends with a matching
			// 'E' item carrying objName and objID.
			if (objID != "")
			{
				fs.Write(new FSItem('O')
				{
					Name = objName,
					FieldType = "Class",
					ClassID = "0FA1FB5B6409987C",
					FieldID = objID,
					KeyValue = key,
					Hash = objHash
				});
			}
			else
			{
				fs.Write(new FSItem('O')
					{
						Name = objName,
						KeyValue = key,
						Hash = objHash
					}
				);
			};
			// Scalars are written only when non-zero. Load then leaves such fields untouched, so
			// loading into an existing trait keeps its old value for them.
			if (ID != 0)
			{
				fs.Write(new FSItem('P')
				{
					Name = "ID",
					FieldType = "Long",
					FieldID = "357FA9A67F0609F1",
					Value = ID.ToString()
				});
			};
			if (Name_TagID != 0)
			{
				fs.Write(new FSItem('P')
				{
					Name = "Name",
					FieldType = "Long",
					FieldID = "6F7FA9A2B20607D9",
					Value = Name_TagID.ToString()
				});
			};
			if (Description_TagID != 0)
			{
				fs.Write(new FSItem('P')
				{
					Name = "Description",
					FieldType = "Long",
					FieldID = "17976768E706B668",
					Value = Description_TagID.ToString()
				});
			};
			if (FemaleName_TagID != 0)
			{
				fs.Write(new FSItem('P')
				{
					Name = "FemaleName",
					FieldType = "Long",
					FieldID = "55A397896E0945C9",
					Value = FemaleName_TagID.ToString()
				});
			};
			// List block: an 'O' header with list and class ids, a "Count" item, one item per
			// element, then an 'E' item with the list's FieldID, which Load uses to find the end.
			if (this.Modifiers != null)
			{
				fs.Write(new FSItem('O')
				{
					Name = "Modifiers",
					FieldID = "54A1FFAC800AF20F",
					ListType = "List",
					FieldType = "Class",
					ClassID = "558513BEAB0764E0",
					Hash = ((uint)Modifiers.GetHashCode()).ToString()
				});
				fs.Write(new FSItem('P')
				{
					Name = "Count",
					FieldType = "Int",
					Value = Modifiers.Count.ToString()
				});
				for (int i = 0; i < Modifiers.Count; i++)
				{
					if (Modifiers[i] != null)
					{
						// Static elements are written as a 'P' item with only StaticID.
						if (Modifiers[i].EncounterModifier_ObjectID != 0)
						{
							fs.Write(new FSItem('P')
							{
								Name = "Modifiers[" + i + "]",
								StaticID = Modifiers[i].EncounterModifier_ObjectID.ToString()
							});
						}
						else
						{
							// The first time a non-static element is seen, it is written in full
							// under its index name; ObjSet is shared by the whole save.
							if (!fs.ObjSet.Contains(Modifiers[i].GetHashCode()))
							{
								fs.ObjSet.Add(Modifiers[i].GetHashCode());
								Modifiers[i].Save(fs, "Modifiers[" + i + "]", "", ((uint)Modifiers[i].GetHashCode()).ToString());
							}
							else
							{
								// Later sightings write only the hash, which Load resolves through
								// its object table.
								fs.Write(new FSItem('P')
								{
									Name = "Modifiers[" + i + "]",
									Hash = ((uint)Modifiers[i].GetHashCode()).ToString()
								});
							}
						}
					}
					else
					{
						// Null elements become a 'P' item whose Value is the text "null". Load
						// then finds no static id or hash and leaves the slot null.
						fs.Write(new FSItem('P')
						{
							Name = "Modifiers[" + i + "]",
							Value = "null"
						});
					}
				}
				fs.Write(new FSItem('E')
				{
					Name = "Modifiers",
					FieldID = "54A1FFAC800AF20F"
				});
			};
			// Progression has no list wrapper. Its static, first-seen and repeat cases mirror list
			// elements, but the repeat item also carries the class and field ids that Load checks.
			if (Progression != null)
			{
				if (Progression.ProgressionGroup_ObjectID != 0)
				{
					fs.Write(new FSItem('P')
					{
						Name = "Progression",
						ClassID = "0CF808B5BB03107B",
						FieldType = "Class",
						FieldID = "659783F37E061469",
						StaticID = Progression.ProgressionGroup_ObjectID.ToString()
					});
				}
				else
				{
					if (!fs.ObjSet.Contains(Progression.GetHashCode()))
					{
						fs.ObjSet.Add(Progression.GetHashCode());
						Progression.Save(fs, "Progression", "659783F37E061469", ((uint)Progression.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P')
						{
							Name = "Progression",
							Hash = ((uint)Progression.GetHashCode()).ToString(),
							ClassID = "0CF808B5BB03107B",
							FieldType = "Class",
							FieldID = "659783F37E061469"
						});
					}
				}
			}
			if (this.Abilities != null)
			{
				fs.Write(new FSItem('O')
				{
					Name = "Abilities",
					FieldID = "5714B3B778015462",
					ListType = "List",
					FieldType = "Class",
					ClassID = "1580C6FF8F171529",
					Hash = ((uint)Abilities.GetHashCode()).ToString()
				});
				fs.Write(new FSItem('P')
				{
					Name = "Count",
					FieldType = "Int",
					Value = Abilities.Count.ToString()
				});
				for (int i = 0; i < Abilities.Count; i++)
				{
					if (Abilities[i] != null)
					{
						if (Abilities[i].Ability_ObjectID != 0)
						{
							fs.Write(new FSItem('P')
							{
								Name = "Abilities[" + i + "]",
								StaticID = Abilities[i].Ability_ObjectID.ToString()
							});
						}
						else
						{
							if (!fs.ObjSet.Contains(Abilities[i].GetHashCode()))
							{
								fs.ObjSet.Add(Abilities[i].GetHashCode());
								Abilities[i].Save(fs, "Abilities[" + i + "]", "", ((uint)Abilities[i].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P')
								{
									Name = "Abilities[" + i + "]",
									Hash = ((uint)Abilities[i].GetHashCode()).ToString()
								});
							}
						}
					}
					else
					{
						fs.Write(new FSItem('P')
						{
							Name = "Abilities[" + i + "]",
							Value = "null"
						});
					}
				}
				fs.Write(new FSItem('E')
				{
					Name = "Abilities",
					FieldID = "5714B3B778015462"
				});
			};
			if (this.FaceChange != null)
			{
				fs.Write(new FSItem('O')
				{
					Name = "FaceChange",
					FieldID = "3F21C2875C02028A",
					ListType = "List",
					FieldType = "Class",
					ClassID = "27E9192799018592",
					Hash = ((uint)FaceChange.GetHashCode()).ToString()
				});
				fs.Write(new FSItem('P')
				{
					Name = "Count",
					FieldType = "Int",
					Value = FaceChange.Count.ToString()
				});
				for (int i = 0; i < FaceChange.Count; i++)
				{
					if (this.FaceChange[i] != null)
					{
						if (this.FaceChange[i].FaceChange_ObjectID != 0)
						{
							fs.Write(new FSItem('P')
							{
								Name = "FaceChange[" + i + "]",
								StaticID = FaceChange[i].FaceChange_ObjectID.ToString()
							});
						}
						else
						{
							if (!fs.ObjSet.Contains(this.FaceChange[i].GetHashCode()))
							{
								fs.ObjSet.Add(this.FaceChange[i].GetHashCode());
								this.FaceChange[i].Save(fs, "FaceChange[" + i + "]", "", ((uint)FaceChange[i].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P')
								{
									Name = "FaceChange[" + i + "]",
									Hash = ((uint)FaceChange[i].GetHashCode()).ToString()
								});
							}
					}
				}
					else
					{
						fs.Write(new FSItem('P')
						{
							Name = "FaceChange[" + i + "]",
							Value = "null"
						});
					}
			}
				fs.Write(new FSItem('E')
				{
					Name = "FaceChange",
					FieldID = "3F21C2875C02028A"
				});
			};
			if (DefaultDuration != 0)
			{
				fs.Write(new FSItem('P')
				{
					Name = "DefaultDuration",
					FieldType = "Int",
					FieldID = "4E21D3F2AD021E50",
					Value = DefaultDuration.ToString()
				});
			};
			if (this.ChangeStat != null)
			{
				fs.Write(new FSItem('O')
				{
					Name = "ChangeStat",
					FieldID = "37E3DA80EC010DF1",
					ListType = "List",
					FieldType = "Class",
					ClassID = "471BFB81AF07787D",
					Hash = ((uint)ChangeStat.GetHashCode()).ToString()
				});
				fs.Write(new FSItem('P')
				{
					Name = "Count",
					FieldType = "Int",
					Value = ChangeStat.Count.ToString()
				});
				for (int i = 0; i < ChangeStat.Count; i++)
				{
					if (this.ChangeStat[i] != null)
					{
						if (this.ChangeStat[i].StatInt_ObjectID != 0)
						{
							fs.Write(new FSItem('P')
							{
								Name = "ChangeStat[" + i + "]",
								StaticID = ChangeStat[i].StatInt_ObjectID.ToString()
							});
						}
						else
						{
							if (!fs.ObjSet.Contains(this.ChangeStat[i].GetHashCode()))
							{
								fs.ObjSet.Add(this.ChangeStat[i].GetHashCode());
								this.ChangeStat[i].Save(fs, "ChangeStat[" + i + "]", "", ((uint)ChangeStat[i].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P')
								{
									Name = "ChangeStat[" + i + "]",
									Hash = ((uint)ChangeStat[i].GetHashCode()).ToString()
								});
							}
					}
				}
					else
					{
						fs.Write(new FSItem('P')
						{
							Name = "ChangeStat[" + i + "]",
							Value = "null"
						});
					}
			}
				fs.Write(new FSItem('E')
				{
					Name = "ChangeStat",
					FieldID = "37E3DA80EC010DF1"
				});
			};
			if (this.Groups != null)
			{
				fs.Write(new FSItem('O')
				{
					Name = "Groups",
					FieldID = "75936AD92601B58F",
					ListType = "List",
					FieldType = "Class",
					ClassID = "1F936AC2D901B0E5",
					Hash = ((uint)Groups.GetHashCode()).ToString()
				});
				fs.Write(new FSItem('P')
				{
					Name = "Count",
					FieldType = "Int",
					Value = Groups.Count.ToString()
				});
				for (int i = 0; i < Groups.Count; i++)
				{
					if (this.Groups[i] != null)
					{
						if (this.Groups[i].TraitGroup_ObjectID != 0)
						{
							fs.Write(new FSItem('P')
							{
								Name = "Groups[" + i + "]",
								StaticID = Groups[i].TraitGroup_ObjectID.ToString()
							});
						}
						else
						{
							if (!fs.ObjSet.Contains(this.Groups[i].GetHashCode()))
							{
								fs.ObjSet.Add(this.Groups[i].GetHashCode());
								this.Groups[i].Save(fs, "Groups[" + i + "]", "", ((uint)Groups[i].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P')
								{
									Name = "Groups[" + i + "]",
									Hash = ((uint)Groups[i].GetHashCode()).ToString()
								});
							}
					}
				}
					else
					{
						fs.Write(new FSItem('P')
						{
							Name = "Groups[" + i + "]",
							Value = "null"
						});
					}
			}
				fs.Write(new FSItem('E')
				{
					Name = "Groups",
					FieldID = "75936AD92601B58F"
				});
			};
			if (ScoreCost != 0)
			{
				fs.Write(new FSItem('P')
				{
					Name = "ScoreCost",
					FieldType = "Int",
					FieldID = "27C7A4DB77051451",
					Value = ScoreCost.ToString()
				});
			};
            // MaxStacks 0 is not written, so loading into a new trait yields the initializer value
            // 1.
            if (MaxStacks != 0)
			{
				fs.Write(new FSItem('P')
				{
					Name = "MaxStacks",
					FieldType = "Int",
					FieldID = "5FF5F93F6309A2FB",
					Value = MaxStacks.ToString()
				});
			};
			// Closes this object; Load stops at the first 'E' it meets at this level.
			fs.Write(new FSItem('E')
			{
				Name = objName,
				FieldID = objID
			});
		}






		/// <summary> Загрузка структуры <see cref="Trait">Trait</see> въ формате XML из файла </summary>
		/// <param name="fileName">Имя файла, из которого будет загружен объект в XML-формате</param>
		/// <param name="prg">Объект расчёта прогресса (необязательный параметр)</param>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			// Reads the whole file into memory first; a missing file is ignored.
			if (File.Exists(fileName))
				using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
					Load(fs);
		}

		/// <summary> Загрузка структуры <see cref="Trait">Trait</see> въ формате XML из файла </summary>
		/// <param name="fileName">Имя файла, из которого будет загружен объект в XML-формате</param>
		/// <param name="prg">Объект расчёта прогресса (необязательный параметр)</param>
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			// Variant of Load that hands the file name to the loader.
			if (File.Exists(fileName))
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
					Load(fs);
		}

		/// <summary> Загрузка структуры <see cref="Trait">Trait</see> въ формате XML из загрузчика строк 
		/// <para>Для внутреннего использования</para> 
		/// </summary>
		/// <param name="sr">Загрузчик строк. Объект для записи объекта в потоковом режиме в XML-формате</param>
		public override void Load(FileStringLoader sr)
		{
			// Consumes items until the 'E' that closes this object or the end of input. Fields are
			// matched by FieldID, so their order does not matter, and unknown FieldIDs fall
			// through the switch unused.
			FSItem item;
			while (!sr.EndFile)
			{
				item = sr.Read();
				if (item.Mode == 'E') break;
				string cmd = item.FieldID;
				switch (cmd)
				{
					// Scalar case: when FieldType is as expected, the value is parsed. Otherwise
					// items are read up to the 'E' carrying this FieldID, so a changed field type
					// does not derail the loop.
					case "357FA9A67F0609F1": //ID
						if (item.FieldType == "Long")
						{
							if (item.Mode != 'E' || item.FieldID != "357FA9A67F0609F1") ID = item.AsLong();
						}
						else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "357FA9A67F0609F1")) do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1") break; } while (!sr.EndFile);
						break;
					case "6F7FA9A2B20607D9": //Name
						if (item.FieldType == "Long")
						{
							if (item.Mode != 'E' || item.FieldID != "6F7FA9A2B20607D9") Name_TagID = item.AsLong();
						}
						else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "6F7FA9A2B20607D9")) do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9") break; } while (!sr.EndFile);
						break;
					case "17976768E706B668": //Description
						if (item.FieldType == "Long")
						{
							if (item.Mode != 'E' || item.FieldID != "17976768E706B668") Description_TagID = item.AsLong();
						}
						else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "17976768E706B668")) do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "17976768E706B668") break; } while (!sr.EndFile);
						break;
					case "55A397896E0945C9": //FemaleName
						if (item.FieldType == "Long")
						{
							if (item.Mode != 'E' || item.FieldID != "55A397896E0945C9") FemaleName_TagID = item.AsLong();
						}
						else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "55A397896E0945C9")) do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "55A397896E0945C9") break; } while (!sr.EndFile);
						break;
					// List case: the header must match the list type and class id; on a mismatch,
					// the reader skips directly to the list's end item.
					case "54A1FFAC800AF20F": //Modifiers
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "558513BEAB0764E0")
						{
							// The next item is the Count entry; a non-numeric value leaves Count
							// at 0 through TryParse.
							item = sr.Read();
							int Count;
							int.TryParse(item.Value, out Count);
							// The list is presized with nulls, so elements are assigned by index
							// and a missing element stays null.
							this.Modifiers = new List<EncounterModifier>(new EncounterModifier[Count]);
							for (int i = 0; i < Count; i++)
							{
								item = sr.Read();
								// An early end item stops filling, and the remaining slots stay
								// null.
								if (item.Mode == 'E' && item.FieldID == "54A1FFAC800AF20F") break;
								long sid = 0;
								uint h = 0;
								EncounterModifier loadItem = null;
								// Resolution order: a registered static id first, then an object
								// already loaded under this hash, then a full 'O' item, which is
								// created, registered under its hash and read recursively. A 'P'
								// item with neither id nor known hash, such as Value "null",
								// leaves the slot null.
								if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
									long.TryParse(item.StaticID, out sid);
								if ((sid != 0) && (ClassCreator.StaticObjects.ContainsKey(sid)))
									loadItem = (EncounterModifier)ClassCreator.StaticObjects[sid];
								else
								{
									if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
										uint.TryParse(item.Hash, out h);
									if ((h != 0) && (sr.Exists(h)))
										loadItem = (EncounterModifier)sr.Objects[h];
									else if (item.Mode != 'P')
									{
										loadItem = new EncounterModifier();
										// Registering before Load lets nested hash references to
										// this element resolve to the new instance.
										if (h != 0) sr.Objects[h] = loadItem; ;
										loadItem.Load(sr);
									};
								}
								Modifiers[i] = loadItem;
							}
						}
						// Reads forward to the list's closing 'E' unless the last item read was
						// already that item. Example: with Count 2 and entries StaticID 5 and
						// Value "null", the loop ends on the second 'P', so one more read reaches
						// the 'E'.
						if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "54A1FFAC800AF20F")) do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "54A1FFAC800AF20F") break; } while (!sr.EndFile);
						break;
					// Progression uses the same resolution as a list element but has no Count; a
					// wrong type or class id skips to the matching end item.
					case "659783F37E061469": //Progression
						if (item.FieldType == "Class" && item.ClassID == "0CF808B5BB03107B")
						{
							if (item.Mode != 'E' || item.FieldID != "659783F37E061469")
							{
								long sid = 0;
								uint h = 0;
								ProgressionGroup loadItem = null;
								if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
									long.TryParse(item.StaticID, out sid);
								if ((sid != 0) && (ClassCreator.StaticObjects.ContainsKey(sid)))
									loadItem = (ProgressionGroup)ClassCreator.StaticObjects[sid];
								else
								{
									if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
										uint.TryParse(item.Hash, out h);
									if ((h != 0) && (sr.Exists(h)))
										loadItem = (ProgressionGroup)sr.Objects[h];
									else if (item.Mode != 'P')
									{
										loadItem = new ProgressionGroup();
										if (h != 0) sr.Objects[h] = loadItem; ;
										loadItem.Load(sr);
									};
								}
								this.Progression = loadItem;
							}
						}
						else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "659783F37E061469")) do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "659783F37E061469") break; } while (!sr.EndFile);
						break;
					// Abilities, FaceChange, ChangeStat and Groups below repeat the Modifiers
					// pattern with their own field and class ids.
					case "5714B3B778015462": //Abilities
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "1580C6FF8F171529")
						{
							item = sr.Read();
							int Count;
							int.TryParse(item.Value, out Count);
							this.Abilities = new List<Ability>(new Ability[Count]);
							for (int i = 0; i < Count; i++)
							{
								item = sr.Read();
								if (item.Mode == 'E' && item.FieldID == "5714B3B778015462") break;
								long sid = 0;
								uint h = 0;
								Ability loadItem = null;
								if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
									long.TryParse(item.StaticID, out sid);
								if ((sid != 0) && (ClassCreator.StaticObjects.ContainsKey(sid)))
									loadItem = (Ability)ClassCreator.StaticObjects[sid];
								else
								{
									if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
										uint.TryParse(item.Hash, out h);
									if ((h != 0) && (sr.Exists(h)))
										loadItem = (Ability)sr.Objects[h];
									else if (item.Mode != 'P')
									{
										loadItem = new Ability();
										if (h != 0) sr.Objects[h] = loadItem; ;
										loadItem.Load(sr);
									};
								}
								Abilities[i] = loadItem;
							}
						}
						if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "5714B3B778015462")) do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "5714B3B778015462") break; } while (!sr.EndFile);
						break;
					case "3F21C2875C02028A": //FaceChange
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "27E9192799018592")
						{
							item = sr.Read();
							int Count;
							int.TryParse(item.Value, out Count);
							this.FaceChange = new List<FaceChange>(new FaceChange[Count]);
							for (int i = 0; i < Count; i++)
							{
								item = sr.Read();
								if (item.Mode == 'E' && item.FieldID == "3F21C2875C02028A") break;
								long sid = 0;
								uint h = 0;
								FaceChange loadItem = null;
								if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
									long.TryParse(item.StaticID, out sid);
								if ((sid != 0) && (ClassCreator.StaticObjects.ContainsKey(sid)))
									loadItem = (FaceChange)ClassCreator.StaticObjects[sid];
								else
								{
									if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
										uint.TryParse(item.Hash, out h);
									if ((h != 0) && (sr.Exists(h)))
										loadItem = (FaceChange)sr.Objects[h];
									else if (item.Mode != 'P')
									{
										loadItem = new FaceChange();
										if (h != 0) sr.Objects[h] = loadItem; ;
										loadItem.Load(sr);
									};
								}
								this.FaceChange[i] = loadItem;
							}
						}
						if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "3F21C2875C02028A")) do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "3F21C2875C02028A") break; } while (!sr.EndFile);
						break;
					case "4E21D3F2AD021E50": //DefaultDuration
						if (item.FieldType == "Int")
						{
							if (item.Mode != 'E' || item.FieldID != "4E21D3F2AD021E50") DefaultDuration = item.AsInt();
						}
						else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "4E21D3F2AD021E50")) do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "4E21D3F2AD021E50") break; } while (!sr.EndFile);
						break;
					case "37E3DA80EC010DF1": //ChangeStat
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "471BFB81AF07787D")
						{
							item = sr.Read();
							int Count;
							int.TryParse(item.Value, out Count);
							this.ChangeStat = new List<StatInt>(new StatInt[Count]);
							for (int i = 0; i < Count; i++)
							{
								item = sr.Read();
								if (item.Mode == 'E' && item.FieldID == "37E3DA80EC010DF1") break;
								long sid = 0;
								uint h = 0;
								StatInt loadItem = null;
								if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
									long.TryParse(item.StaticID, out sid);
								if ((sid != 0) && (ClassCreator.StaticObjects.ContainsKey(sid)))
									loadItem = (StatInt)ClassCreator.StaticObjects[sid];
								else
								{
									if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
										uint.TryParse(item.Hash, out h);
									if ((h != 0) && (sr.Exists(h)))
										loadItem = (StatInt)sr.Objects[h];
									else if (item.Mode != 'P')
									{
										loadItem = new StatInt();
										if (h != 0) sr.Objects[h] = loadItem; ;
										loadItem.Load(sr);
									};
								}
								this.ChangeStat[i] = loadItem;
							}
						}
						if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "37E3DA80EC010DF1")) do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "37E3DA80EC010DF1") break; } while (!sr.EndFile);
						break;
					case "75936AD92601B58F": //Groups
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "1F936AC2D901B0E5")
						{
							item = sr.Read();
							int Count;
							int.TryParse(item.Value, out Count);
							this.Groups = new List<TraitGroup>(new TraitGroup[Count]);
							for (int i = 0; i < Count; i++)
							{
								item = sr.Read();
								if (item.Mode == 'E' && item.FieldID == "75936AD92601B58F") break;
								long sid = 0;
								uint h = 0;
								TraitGroup loadItem = null;
								if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
									long.TryParse(item.StaticID, out sid);
								if ((sid != 0) && (ClassCreator.StaticObjects.ContainsKey(sid)))
									loadItem = (TraitGroup)ClassCreator.StaticObjects[sid];
								else
								{
									if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
										uint.TryParse(item.Hash, out h);
									if ((h != 0) && (sr.Exists(h)))
										loadItem = (TraitGroup)sr.Objects[h];
									else if (item.Mode != 'P')
									{
										loadItem = new TraitGroup();
										if (h != 0) sr.Objects[h] = loadItem; ;
										loadItem.Load(sr);
									};
								}
								this.Groups[i] = loadItem;
							}
						}
						if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "75936AD92601B58F")) do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "75936AD92601B58F") break; } while (!sr.EndFile);
						break;
					case "27C7A4DB77051451": //ScoreCost
						if (item.FieldType == "Int")
						{
							if (item.Mode != 'E' || item.FieldID != "27C7A4DB77051451") ScoreCost = item.AsInt();
						}
						else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "27C7A4DB77051451")) do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "27C7A4DB77051451") break; } while (!sr.EndFile);
						break;
					case "5FF5F93F6309A2FB": //MaxStacks
						if (item.FieldType == "Int")
						{
							if (item.Mode != 'E' || item.FieldID != "5FF5F93F6309A2FB") MaxStacks = item.AsInt();
						}
						else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "5FF5F93F6309A2FB")) do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "5FF5F93F6309A2FB") break; } while (!sr.EndFile);
						break;
				}
			}
		}



		/// <summary> Загрузка параметров класса в случае модификации мода из строки </summary>
		/// <param name="data">Строка, содержащая информацию об объекте</param>
		public override void LoadMod(string data)
		{
			// Parses the text, takes the root's "Trait" object and applies it as an overlay only
			// if it has fields. The root is freed whether or not applying it throws.
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem robj = sr.RootObject.ReadObject("Trait");
					try
					{
						if ((robj != null) && (robj.Fields != null) && (robj.Fields.Count > 0))
							LoadMod(robj);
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
			}
		}

		/// <summary> Загрузка параметров класса в случае модификации мода из объекта чтения</summary>
		/// <param name="sr">Объект чтения</param>
		public override void LoadMod(ReadItem sr)
		{
			// Overlay load: each scalar is overwritten only when its key exists, so absent keys
			// keep their current values.
			if (sr == null) return;
			long id = 0;
			ReadItem vr = null;
			ReadItem item = null;
			if (sr.Exists("ID"))
				ID = sr.ReadInt64("ID");
			if (sr.Exists("Name"))
				Name_TagID = sr.ReadInt64("Name");
			if (sr.Exists("Description"))
				Description_TagID = sr.ReadInt64("Description");
			if (sr.Exists("FemaleName"))
				FemaleName_TagID = sr.ReadInt64("FemaleName");
			// List overlay: each entry must carry a non-zero StaticObjectID. The element with that
			// Static_ObjectID is updated in place; otherwise a new element is created from the
			// entry, appended, and registered under that id in both StaticObjects and
			// AllStaticObjects. Entries without an id are ignored.
			item = sr.ReadObject("Modifiers");
			if (item != null)
			{
				foreach (var fitem in item.Fields)
				{
					long iid = 0;
					if (fitem.Value.Exists("StaticObjectID"))
						iid = fitem.Value.ReadInt64("StaticObjectID");
					if (iid != 0)
					{
						EncounterModifier val = null;
						// Linear search in which the first element with that static id wins.
						foreach (EncounterModifier Item in Modifiers)
							if (Item.Static_ObjectID == iid)
							{ val = Item; break; };
						if (val != null)
							val.LoadMod(fitem.Value);
						else if (sr.Exists("Modifiers"))
						{
							val = new EncounterModifier();
							val.LoadMod(fitem.Value);
							Modifiers.Add(val);
							if (fitem.Value.Exists("StaticObjectID"))
							{
								val.EncounterModifier_ObjectID = fitem.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[val.EncounterModifier_ObjectID] = val;
                                ClassCreator.AllStaticObjects[val.EncounterModifier_ObjectID] = val;
							}
						}
					}
				}
			}
			// With ValueID, the Progression reference is replaced by the registered static object
			// with that id, and a zero or unknown id keeps the current one. Without ValueID, the
			// current Progression is updated through its own LoadMod.
			if (sr.Exists("Progression"))
			{
				vr = sr.ReadObject("Progression");
				if (vr != null)
				{
					if (vr.Exists("ValueID"))
					{
						id = vr.ReadInt64("ValueID");
						if ((id != 0) && (ClassCreator.AllStaticObjects.ContainsKey(id))) Progression = (ProgressionGroup)ClassCreator.AllStaticObjects[id];
					}
					else Progression.LoadMod(sr);
				}
			}
			// Abilities, FaceChange, ChangeStat and Groups follow the same overlay rule as
			// Modifiers.
			item = sr.ReadObject("Abilities");
			if (item != null)
			{
				foreach (var fitem in item.Fields)
				{
					long iid = 0;
					if (fitem.Value.Exists("StaticObjectID"))
						iid = fitem.Value.ReadInt64("StaticObjectID");
					if (iid != 0)
					{
						Ability val = null;
						foreach (Ability Item in Abilities)
							if (Item.Static_ObjectID == iid)
							{ val = Item; break; };
						if (val != null)
							val.LoadMod(fitem.Value);
						else if (sr.Exists("Abilities"))
						{
							val = new Ability();
							val.LoadMod(fitem.Value);
							Abilities.Add(val);
							if (fitem.Value.Exists("StaticObjectID"))
							{
								val.Ability_ObjectID = fitem.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[val.Ability_ObjectID] = val;
                                ClassCreator.AllStaticObjects[val.Ability_ObjectID] = val;
							}
						}
					}
				}
			}
			item = sr.ReadObject("FaceChange");
			if (item != null)
			{
				foreach (var fitem in item.Fields)
				{
					long iid = 0;
					if (fitem.Value.Exists("StaticObjectID"))
						iid = fitem.Value.ReadInt64("StaticObjectID");
					if (iid != 0)
					{
						FaceChange val = null;
						foreach (FaceChange Item in this.FaceChange)
							if (Item.Static_ObjectID == iid)
							{ val = Item; break; };
						if (val != null)
							val.LoadMod(fitem.Value);
						else if (sr.Exists("FaceChange"))
						{
							val = new FaceChange();
							val.LoadMod(fitem.Value);
							this.FaceChange.Add(val);
							if (fitem.Value.Exists("StaticObjectID"))
							{
								val.FaceChange_ObjectID = fitem.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[val.FaceChange_ObjectID] = val;
                                ClassCreator.AllStaticObjects[val.FaceChange_ObjectID] = val;
							}
						}
					}
				}
			}
			// Int overlays are applied only when the key is present.
			if (sr.Exists("DefaultDuration")) DefaultDuration = sr.ReadInt32("DefaultDuration");
			item = sr.ReadObject("ChangeStat");
			if (item != null)
			{
				foreach (var fitem in item.Fields)
				{
					long iid = 0;
					if (fitem.Value.Exists("StaticObjectID"))
						iid = fitem.Value.ReadInt64("StaticObjectID");
					if (iid != 0)
					{
						StatInt val = null;
						foreach (StatInt Item in ChangeStat)
							if (Item.Static_ObjectID == iid)
							{ val = Item; break; };
						if (val != null)
							val.LoadMod(fitem.Value);
						else if (sr.Exists("ChangeStat"))
						{
							val = new StatInt();
							val.LoadMod(fitem.Value);
							ChangeStat.Add(val);
							if (fitem.Value.Exists("StaticObjectID"))
							{
								val.StatInt_ObjectID = fitem.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[val.StatInt_ObjectID] = val;
                                ClassCreator.AllStaticObjects[val.StatInt_ObjectID] = val;
							}
						}
					}
				}
			}
			item = sr.ReadObject("Groups");
			if (item != null)
			{
				foreach (var fitem in item.Fields)
				{
					long iid = 0;
					if (fitem.Value.Exists("StaticObjectID"))
						iid = fitem.Value.ReadInt64("StaticObjectID");
					if (iid != 0)
					{
						TraitGroup val = null;
						foreach (TraitGroup Item in Groups)
							if (Item.Static_ObjectID == iid)
							{ val = Item; break; };
						if (val != null)
							val.LoadMod(fitem.Value);
						else if (sr.Exists("Groups"))
						{
							val = new TraitGroup();
							val.LoadMod(fitem.Value);
							Groups.Add(val);
							if (fitem.Value.Exists("StaticObjectID"))
							{
								val.TraitGroup_ObjectID = fitem.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[val.TraitGroup_ObjectID] = val;
                                ClassCreator.AllStaticObjects[val.TraitGroup_ObjectID] = val;
							}
						}
					}
				}
			}
			if (sr.Exists("ScoreCost")) ScoreCost = sr.ReadInt32("ScoreCost");
			if (sr.Exists("MaxStacks")) MaxStacks = sr.ReadInt32("MaxStacks");
		}

		/// <summary> Инициализация объектов в случае модификации мода из строки </summary>
		/// <param name="data">Строка, содержащая данные объекта</param>
		public override void InitMod(string data)
		{
			// Same wrapper as LoadMod(string), but it runs InitMod.
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem robj = sr.RootObject.ReadObject("Trait");
					try
					{
						if ((robj != null) && (robj.Fields != null) && (robj.Fields.Count > 0))
							InitMod(robj);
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
			}
		}

		/// <summary> Инициализация объектов в случае модификации мода из объекта чтения</summary>
		/// <param name="sr">Объект чтения</param>
		public override void InitMod(ReadItem sr)
		{
			// Second overlay pass: only list elements that already exist with a matching static id
			// receive InitMod, and Progression can only be swapped by ValueID. Nothing is created
			// or registered, and scalars are left untouched.
			if (sr == null) return;
			long id = 0;
			ReadItem vr = null;
			ReadItem item = null;
			item = sr.ReadObject("Modifiers");
			if (item != null)
			{
				foreach (var fitem in item.Fields)
				{
					long iid = 0;
					if (fitem.Value.Exists("StaticObjectID"))
						iid = fitem.Value.ReadInt64("StaticObjectID");
					if (iid != 0)
					{
						EncounterModifier val = null;
						foreach (EncounterModifier Item in Modifiers)
							if (Item.Static_ObjectID == iid)
							{ val = Item; break; };
						if (val != null)
							val.InitMod(fitem.Value);
					}
				}
			}
			// Only a non-zero ValueID registered in AllStaticObjects changes Progression here.
			if (sr.Exists("Progression"))
			{
				vr = sr.ReadObject("Progression");
				if (vr != null)
				{
					if (vr.Exists("ValueID"))
					{
						id = vr.ReadInt64("ValueID");
						if ((id != 0) && (ClassCreator.AllStaticObjects.ContainsKey(id))) Progression = (ProgressionGroup)ClassCreator.AllStaticObjects[id];
					}
				}
			}
			// The remaining lists repeat the Modifiers matching rule.
			item = sr.ReadObject("Abilities");
			if (item != null)
			{
				foreach (var fitem in item.Fields)
				{
					long iid = 0;
					if (fitem.Value.Exists("StaticObjectID"))
						iid = fitem.Value.ReadInt64("StaticObjectID");
					if (iid != 0)
					{
						Ability val = null;
						foreach (Ability Item in Abilities)
							if (Item.Static_ObjectID == iid)
							{ val = Item; break; };
						if (val != null)
							val.InitMod(fitem.Value);
					}
				}
			}
			item = sr.ReadObject("FaceChange");
			if (item != null)
			{
				foreach (var fitem in item.Fields)
				{
					long iid = 0;
					if (fitem.Value.Exists("StaticObjectID"))
						iid = fitem.Value.ReadInt64("StaticObjectID");
					if (iid != 0)
					{
						FaceChange val = null;
						foreach (FaceChange Item in this.FaceChange)
							if (Item.Static_ObjectID == iid)
							{ val = Item; break; };
						if (val != null)
							val.InitMod(fitem.Value);
					}
				}
			}
			item = sr.ReadObject("ChangeStat");
			if (item != null)
			{
				foreach (var fitem in item.Fields)
				{
					long iid = 0;
					if (fitem.Value.Exists("StaticObjectID"))
						iid = fitem.Value.ReadInt64("StaticObjectID");
					if (iid != 0)
					{
						StatInt val = null;
						foreach (StatInt Item in ChangeStat)
							if (Item.Static_ObjectID == iid)
							{ val = Item; break; };
						if (val != null)
							val.InitMod(fitem.Value);
					}
				}
			}
			item = sr.ReadObject("Groups");
			if (item != null)
			{
				foreach (var fitem in item.Fields)
				{
					long iid = 0;
					if (fitem.Value.Exists("StaticObjectID"))
						iid = fitem.Value.ReadInt64("StaticObjectID");
					if (iid != 0)
					{
						TraitGroup val = null;
						foreach (TraitGroup Item in Groups)
							if (Item.Static_ObjectID == iid)
							{ val = Item; break; };
						if (val != null)
							val.InitMod(fitem.Value);
					}
				}
			}
		}




		/// <summary> Сериализация структуры <see cref="Trait">Trait</see> в строку </summary>
		/// <param name="tag_name"> Название тэга, объекта сериализации </param>
		public override string Serialize(string tag_name)
		{
			// An empty tag name defaults to "Trait"; the return value is the writer's full text.
			if (tag_name == "") tag_name = "Trait";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary> Сериализация структуры <see cref="Trait">Trait</see> в строку
		/// <para>Функция можно использовать для внутреннего использования</para></summary>
		/// <param name="sw"> Объект сериализации в текстовом формате </param>
		/// <param name="tag_name"> Название тэга, объекта сериализации </param>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "Trait";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// Constant class id that Deserialize(string, ...) compares before filling a trait;
			// changing it here requires the same change there.
			sw.WriteField("ClassID", 1126457751758280828L);
			// Scalars are always written here, zeros included.
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			sw.WriteField("FemaleName", FemaleName_TagID);
			if (this.Modifiers != null)
			{
				sw.WriteObject("Modifiers");
				sw.WriteField("Count", Modifiers.Count);
				// Null elements write nothing. Because Count is kept, Deserialize finds no key for
				// that index and leaves it null. Example: [A, null] writes Count 2 and entries
				// only for index 0.
				for(int i = 0; i < this.Modifiers.Count; i++)
					if (Modifiers[i] != null)
					{
						// Static elements are written as "[i].ObjectID"; others as "[i].Hash",
						// plus a nested object the first time that hash is met.
						if (Modifiers[i].EncounterModifier_ObjectID != 0)
							sw.WriteField("Modifiers[" + i + "].ObjectID", Modifiers[i].EncounterModifier_ObjectID);
						else
						{
							sw.WriteField("Modifiers[" + i + "].Hash", Modifiers[i].GetHashCode());
							if (!sw.ObjSet.Contains(Modifiers[i].GetHashCode()))
							{
								Modifiers[i].Serialize(sw, "Modifiers[" + i + "]");
								// The hash is added to ObjSet only after the nested object has
								// been written.
								sw.ObjSet.Add(Modifiers[i].GetHashCode());
							}
						}
					}
				sw.WriteEndObject("Modifiers");
			}
			// Progression is written as a field pair rather than inside a wrapper object; a null
			// Progression writes nothing.
			if (this.Progression != null)
			{
				if (Progression.ProgressionGroup_ObjectID != 0)
					sw.WriteField("Progression.ObjectID", Progression.ProgressionGroup_ObjectID);
				else
				{
					sw.WriteField("Progression.Hash", Progression.GetHashCode());
					if (!sw.ObjSet.Contains(Progression.GetHashCode()))
					{
						Progression.Serialize(sw, "Progression");
						sw.ObjSet.Add(Progression.GetHashCode());
					}
				}
			}
			if (this.Abilities != null)
			{
				sw.WriteObject("Abilities");
				sw.WriteField("Count", Abilities.Count);
				for(int i = 0; i < this.Abilities.Count; i++)
					if (Abilities[i] != null)
					{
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
			if (this.FaceChange != null)
			{
				sw.WriteObject("FaceChange");
				sw.WriteField("Count", this.FaceChange.Count);
				for(int i = 0; i < this.FaceChange.Count; i++)
					if (this.FaceChange[i] != null)
					{
						if (this.FaceChange[i].FaceChange_ObjectID != 0)
							sw.WriteField("FaceChange[" + i + "].ObjectID", FaceChange[i].FaceChange_ObjectID);
						else
						{
							sw.WriteField("FaceChange[" + i + "].Hash", FaceChange[i].GetHashCode());
							if (!sw.ObjSet.Contains(this.FaceChange[i].GetHashCode()))
							{
								this.FaceChange[i].Serialize(sw, "FaceChange[" + i + "]");
								sw.ObjSet.Add(this.FaceChange[i].GetHashCode());
							}
						}
					}
				sw.WriteEndObject("FaceChange");
			}
			sw.WriteField("DefaultDuration", DefaultDuration);
			if (this.ChangeStat != null)
			{
				sw.WriteObject("ChangeStat");
				sw.WriteField("Count", ChangeStat.Count);
				for(int i = 0; i < this.ChangeStat.Count; i++)
					if (ChangeStat[i] != null)
					{
						if (ChangeStat[i].StatInt_ObjectID != 0)
							sw.WriteField("ChangeStat[" + i + "].ObjectID", ChangeStat[i].StatInt_ObjectID);
						else
						{
							sw.WriteField("ChangeStat[" + i + "].Hash", ChangeStat[i].GetHashCode());
							if (!sw.ObjSet.Contains(ChangeStat[i].GetHashCode()))
							{
								ChangeStat[i].Serialize(sw, "ChangeStat[" + i + "]");
								sw.ObjSet.Add(ChangeStat[i].GetHashCode());
							}
						}
					}
				sw.WriteEndObject("ChangeStat");
			}
			if (this.Groups != null)
			{
				sw.WriteObject("Groups");
				sw.WriteField("Count", Groups.Count);
				for(int i = 0; i < this.Groups.Count; i++)
					if (Groups[i] != null)
					{
						if (Groups[i].TraitGroup_ObjectID != 0)
							sw.WriteField("Groups[" + i + "].ObjectID", Groups[i].TraitGroup_ObjectID);
						else
						{
							sw.WriteField("Groups[" + i + "].Hash", Groups[i].GetHashCode());
							if (!sw.ObjSet.Contains(Groups[i].GetHashCode()))
							{
								Groups[i].Serialize(sw, "Groups[" + i + "]");
								sw.ObjSet.Add(Groups[i].GetHashCode());
							}
						}
					}
				sw.WriteEndObject("Groups");
			}
			sw.WriteField("ScoreCost", ScoreCost);
			sw.WriteField("MaxStacks", MaxStacks);
			// Closes the object opened with the same tag name.
			sw.WriteEndObject(tag_name);
		}

		/// <summary> Десериализация структуры <see cref="Trait">Trait</see> из текста</summary>
		/// <param name="data"> Данные, записаные в строку формата</param>
		/// <param name="tag_name"> Название тэга, объекта десериализации </param> 
		public static Trait Deserialize(string data, string tag_name, bool isStatic = false)
		{
			// Returns null when the text has no root or no non-empty object with the tag. The
			// ClassID field is checked against the constant written by Serialize, and on a
			// mismatch an unfilled new Trait is returned rather than null.
			if (tag_name == "") tag_name = "Trait";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem robj = sr.RootObject.ReadObject(tag_name);
					try
					{
						if ((robj != null) && (robj.Fields != null) && (robj.Fields.Count > 0))
						{
                            Trait result = new Trait();
                            if (robj.ReadInt64("ClassID") == 1126457751758280828)
							    result.Deserialize(robj, isStatic);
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
			}
			return null;
		}

		/// <summary> Десериализация структуры <see cref="Trait">Trait</see> из объекта чтения
		/// <para>Функция используется для внутренних целей</para></summary>
		/// <param name="sr"> Объект чтения десериализации </param> 
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			// Lists start empty and Progression null, so a section missing from the text ends as
			// an empty list, never null.
			this.Modifiers = new List<EncounterModifier>();
			this.Progression = null;
			this.Abilities = new List<Ability>();
			this.FaceChange = new List<FaceChange>();
			this.ChangeStat = new List<StatInt>();
			this.Groups = new List<TraitGroup>();
			if (sr != null)
			{
				int h = 0;
				long sid = 0;
				ReadItem obj = null;
				// Static ids are honoured only when isStatic is set. The first trait registered
				// under an id keeps its AllStaticObjects slot, but Trait_ObjectID is set either
				// way.
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					Trait_ObjectID = sr.ReadInt64("StaticObjectID");
					if ((Trait_ObjectID != 0) && (!ClassCreator.AllStaticObjects.ContainsKey(Trait_ObjectID)))
						ClassCreator.AllStaticObjects[Trait_ObjectID] = this;
				}
				ID = sr.ReadInt64("ID");
				Name_TagID = sr.ReadInt64("Name");
				Description_TagID = sr.ReadInt64("Description");
				FemaleName_TagID = sr.ReadInt64("FemaleName");
				obj = sr.ReadObject("Modifiers");
				if (obj != null)
				{
					int Count = obj.ReadInt32("Count");
					// The list is presized with nulls from Count, and elements are filled by
					// index.
					this.Modifiers = new List<EncounterModifier>(new EncounterModifier[Count]);
					for (int i = 0; i < Count; i++)
					{
						// Per index: an ObjectID key resolves through StaticObjects, and a zero or
						// unknown id leaves null. Otherwise a known hash reuses the object from
						// the reader's table. Failing both, a new element is deserialized from the
						// nested object and registered under its hash.
						if (obj.Exists("Modifiers[" + i + "].ObjectID"))
						{
							sid = obj.ReadInt64("Modifiers[" + i + "].ObjectID");
							if ((sid != 0) && (ClassCreator.StaticObjects.ContainsKey(sid)))
								this.Modifiers[i] = (EncounterModifier)ClassCreator.StaticObjects[sid];
						}
						else if (obj.Exists("Modifiers[" + i + "]") || obj.Exists("Modifiers[" + i + "].Hash"))
						{
							h = obj.ReadInt32("Modifiers[" + i + "].Hash");
							if ((h != 0) && (obj.StringReader.Exists(h)))
								this.Modifiers[i] = (EncounterModifier)obj.StringReader.Objects[h];
							else
							{
								this.Modifiers[i] = new EncounterModifier();
								ReadItem val = obj.ReadObject("Modifiers[" + i + "]");
								this.Modifiers[i].Deserialize(val, isStatic);
								// The element is registered only after its body has been read,
								// unlike in the binary readers.
								if (h != 0) obj.StringReader.Objects[h] = this.Modifiers[i];
							}
						}
					}
				}
				// Progression follows the element rule using the trait-level keys.
				if (sr.Exists("Progression.ObjectID"))
				{
					sid = sr.ReadInt64("Progression.ObjectID");
					if ((sid != 0) && (ClassCreator.StaticObjects.ContainsKey(sid)))
						this.Progression = (ProgressionGroup)ClassCreator.StaticObjects[sid];
				}
				else if (sr.Exists("Progression") || sr.Exists("Progression.Hash"))
				{
					h = sr.ReadInt32("Progression.Hash");
					if ((h != 0) && (sr.StringReader.Exists(h)))
						this.Progression = (ProgressionGroup)sr.StringReader.Objects[h];
					else
					{
						this.Progression = new ProgressionGroup();
						ReadItem val = sr.ReadObject("Progression");
						this.Progression.Deserialize(val, isStatic);
						if (h != 0) sr.StringReader.Objects[h] = this.Progression;
					}
				}
				// Abilities, FaceChange, ChangeStat and Groups repeat the Modifiers rule with
				// their own key prefixes.
				obj = sr.ReadObject("Abilities");
				if (obj != null)
				{
					int Count = obj.ReadInt32("Count");
					this.Abilities = new List<Ability>(new Ability[Count]);
					for (int i = 0; i < Count; i++)
					{
						if (obj.Exists("Abilities[" + i + "].ObjectID"))
						{
							sid = obj.ReadInt64("Abilities[" + i + "].ObjectID");
							if ((sid != 0) && (ClassCreator.StaticObjects.ContainsKey(sid)))
								this.Abilities[i] = (Ability)ClassCreator.StaticObjects[sid];
						}
						else if (obj.Exists("Abilities[" + i + "]") || obj.Exists("Abilities[" + i + "].Hash"))
						{
							h = obj.ReadInt32("Abilities[" + i + "].Hash");
							if ((h != 0) && (obj.StringReader.Exists(h)))
								this.Abilities[i] = (Ability)obj.StringReader.Objects[h];
							else
							{
								this.Abilities[i] = new Ability();
								ReadItem val = obj.ReadObject("Abilities[" + i + "]");
								this.Abilities[i].Deserialize(val, isStatic);
								if (h != 0) obj.StringReader.Objects[h] = this.Abilities[i];
							}
						}
					}
				}
				obj = sr.ReadObject("FaceChange");
				if (obj != null)
				{
					int Count = obj.ReadInt32("Count");
					this.FaceChange = new List<FaceChange>(new FaceChange[Count]);
					for (int i = 0; i < Count; i++)
					{
						if (obj.Exists("FaceChange[" + i + "].ObjectID"))
						{
							sid = obj.ReadInt64("FaceChange[" + i + "].ObjectID");
							if ((sid != 0) && (ClassCreator.StaticObjects.ContainsKey(sid)))
								this.FaceChange[i] = (FaceChange)ClassCreator.StaticObjects[sid];
						}
						else if (obj.Exists("FaceChange[" + i + "]") || obj.Exists("FaceChange[" + i + "].Hash"))
						{
							h = obj.ReadInt32("FaceChange[" + i + "].Hash");
							if ((h != 0) && (obj.StringReader.Exists(h)))
								this.FaceChange[i] = (FaceChange)obj.StringReader.Objects[h];
							else
							{
								this.FaceChange[i] = new FaceChange();
								ReadItem val = obj.ReadObject("FaceChange[" + i + "]");
								this.FaceChange[i].Deserialize(val, isStatic);
								if (h != 0) obj.StringReader.Objects[h] = this.FaceChange[i];
							}
						}
					}
				}
				// DefaultDuration, and ScoreCost and MaxStacks at the end, are read directly by
				// key without an existence check.
				DefaultDuration = sr.ReadInt32("DefaultDuration");
				obj = sr.ReadObject("ChangeStat");
				if (obj != null)
				{
					int Count = obj.ReadInt32("Count");
					this.ChangeStat = new List<StatInt>(new StatInt[Count]);
					for (int i = 0; i < Count; i++)
					{
						if (obj.Exists("ChangeStat[" + i + "].ObjectID"))
						{
							sid = obj.ReadInt64("ChangeStat[" + i + "].ObjectID");
							if ((sid != 0) && (ClassCreator.StaticObjects.ContainsKey(sid)))
								this.ChangeStat[i] = (StatInt)ClassCreator.StaticObjects[sid];
						}
						else if (obj.Exists("ChangeStat[" + i + "]") || obj.Exists("ChangeStat[" + i + "].Hash"))
						{
							h = obj.ReadInt32("ChangeStat[" + i + "].Hash");
							if ((h != 0) && (obj.StringReader.Exists(h)))
								this.ChangeStat[i] = (StatInt)obj.StringReader.Objects[h];
							else
							{
								this.ChangeStat[i] = new StatInt();
								ReadItem val = obj.ReadObject("ChangeStat[" + i + "]");
								this.ChangeStat[i].Deserialize(val, isStatic);
								if (h != 0) obj.StringReader.Objects[h] = this.ChangeStat[i];
							}
						}
					}
				}
				obj = sr.ReadObject("Groups");
				if (obj != null)
				{
					int Count = obj.ReadInt32("Count");
					this.Groups = new List<TraitGroup>(new TraitGroup[Count]);
					for (int i = 0; i < Count; i++)
					{
						if (obj.Exists("Groups[" + i + "].ObjectID"))
						{
							sid = obj.ReadInt64("Groups[" + i + "].ObjectID");
							if ((sid != 0) && (ClassCreator.StaticObjects.ContainsKey(sid)))
								this.Groups[i] = (TraitGroup)ClassCreator.StaticObjects[sid];
						}
						else if (obj.Exists("Groups[" + i + "]") || obj.Exists("Groups[" + i + "].Hash"))
						{
							h = obj.ReadInt32("Groups[" + i + "].Hash");
							if ((h != 0) && (obj.StringReader.Exists(h)))
								this.Groups[i] = (TraitGroup)obj.StringReader.Objects[h];
							else
							{
								this.Groups[i] = new TraitGroup();
								ReadItem val = obj.ReadObject("Groups[" + i + "]");
								this.Groups[i].Deserialize(val, isStatic);
								if (h != 0) obj.StringReader.Objects[h] = this.Groups[i];
							}
						}
					}
				}
				ScoreCost = sr.ReadInt32("ScoreCost");
                MaxStacks = sr.ReadInt32("MaxStacks");
            }
		}
	}

}
