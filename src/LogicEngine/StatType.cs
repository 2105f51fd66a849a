/*
 * Defines a stat type asset: value bounds, generation deltas, potential settings, a default, a
 * list of StatTag references, a ConditionTokenType and another StatType that can cap its value.
 * Most of the code moves this object graph through five persistence forms: a dictionary pack list,
 * a fixed-order binary stream, a tagged binary stream, an item file through
 * FileStringSaver/FileStringLoader, and a GStringWriter/GStringReader tree with mod patching. In
 * every form a nested object with a nonzero static ID is written as that ID and looked up in
 * ClassCreator's registries on read. Other nested objects are written once and then referenced by
 * hash or pack number, so shared references and cycles stay single instances.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
	public class StatType : Asset, IPackable, IClonable, ITooltip
	{
		/// <summary>
		/// Static hook called with each instance built by the parameterless constructor. That
		/// covers objects made by UnPack, DeserializeObject, Load and Deserialize, but not those
		/// made by the copy constructor.
		/// </summary>
		public static Action<StatType> OnObjectCreated = null;

		/// <summary>
		/// Pack bookkeeping. Pack_ID holds the id of the pack pass that last wrote this object, and
		/// Pack_Num holds the number Global.AddItem returned in that pass. Together they let a
		/// second reference in the same pass reuse the existing entry.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;
		/// <summary>
		/// A nonzero value marks this instance as a registered static object. It backs
		/// Static_ObjectID, which the pack and binary writers check so they emit only the ID
		/// instead of the body. Deserialize sets it when isStatic is true.
		/// </summary>
		public long StatType_ObjectID;


		/// <summary>
		/// Field readers for the tagged binary form, keyed by the strings Utils.GetHash returns.
		/// The static constructor stores each reader under two keys: one built from a numeric pair
		/// and one from the field name and type. DeserializeFieldVersionSafe can therefore match
		/// either of the two keys a field block carries.
		/// </summary>
		private static Dictionary<string, DReadStatTypeField> ReadField = new Dictionary<string, DReadStatTypeField>();

		/// <summary>
		/// These return the numeric tag IDs for name and description, not text.
		/// </summary>
		public long GetName() { return Name_TagID; }
		public long GetDescription() { return Description_TagID; }

		/// <summary>
		/// Falls back to an empty string while EditorObjectName is unset, which is its initial
		/// state.
		/// </summary>
		public override string ToString()
		{
			return EditorObjectName ?? "";
		}

		/// <summary>
		/// These initializers give a fresh instance its defaults, for example MaxValue 1000 and a
		/// generation delta range of -2 to 2. Clear replaces them with zero and false. The copy
		/// constructor returns early with these defaults when given null.
		/// </summary>
		public int MaxValue = 1000;
		public int MinValue;
		public int MinGenDelta = -2;
		public int MaxGenDelta = 2;
		public bool UsePotential = true;
		public int MaxPotential = 3;
		public int Default;
		public List<StatTag> StatTags = new List<StatTag>();

		/// <summary>
		/// TokenType and MaxValueStat are held by reference; the copy constructor and CopyFrom keep
		/// the same instances rather than duplicating them.
		/// </summary>
		public ConditionTokenType TokenType;
		public StatType MaxValueStat;

		public override string EditorObjectName { get; set; } = null;

		public override long Static_ObjectID { get { return StatType_ObjectID; } }

		/// <summary>
		/// Fires OnObjectCreated after base construction, but only when a handler is set.
		/// </summary>
		public StatType():base()
		{
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}

		/// <summary>
		/// goInDeep is not forwarded; the base always receives false here. GetAbilityFieldList
		/// below does pass it through.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}

		~StatType()
		{
		}

		/// <summary>
		/// Overwrites this object's settings from obj in place and takes obj's ID as well. Name and
		/// description tag IDs are not copied. StatTags, TokenType and MaxValueStat are assigned by
		/// reference, so both objects then share one tag list, and an Add or Clear on either shows
		/// in both. A null obj leaves this object unchanged.
		/// </summary>
		public void CopyFrom(StatType obj)
		{
			if (obj == null) return;

			ID = obj.ID;
			MaxValue = obj.MaxValue;
			MinValue = obj.MinValue;
			MinGenDelta = obj.MinGenDelta;
			MaxGenDelta = obj.MaxGenDelta;
			UsePotential = obj.UsePotential;
			MaxPotential = obj.MaxPotential;
			Default = obj.Default;
			StatTags = obj.StatTags;
			TokenType = obj.TokenType;
			MaxValueStat = obj.MaxValueStat;
		}

		/// <summary>
		/// Copy constructor used by all three clone methods. It gives the copy a fresh ID from
		/// Uin.NewUIN and leaves StatType_ObjectID at 0, so the copy is not treated as static. It
		/// does not chain to the parameterless constructor, so OnObjectCreated is not fired. A null
		/// obj leaves every field at its initializer default.
		/// </summary>
		public StatType(StatType obj)
		{
			if (obj == null) return;

			this.ID = Uin.NewUIN;
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
			MaxValue = obj.MaxValue;
			MinValue = obj.MinValue;
			MinGenDelta = obj.MinGenDelta;
			MaxGenDelta = obj.MaxGenDelta;
			UsePotential = obj.UsePotential;
			MaxPotential = obj.MaxPotential;
			Default = obj.Default;

			// Builds a new list of the same length. A tag registered in ClassCreator.StaticObjects
			// is shared, any other tag is duplicated through StatTag's copy constructor, and null
			// entries stay null at the same index. For example, [static A, local B, null] becomes
			// [A, copy of B, null]. A null source list gives a null list.
			if (obj.StatTags != null)
			{
				StatTags = new List<StatTag>();
				for (int i = 0; i < obj.StatTags.Count; i++)
					if (obj.StatTags[i] != null)
						if (ClassCreator.StaticObjects.ContainsKey(obj.StatTags[i].Static_ObjectID))
							StatTags.Add(obj.StatTags[i]);
						else
							StatTags.Add(new StatTag(obj.StatTags[i]));
					else
						StatTags.Add(null); 
			} else
				StatTags = null;

			// Both branches keep the same ConditionTokenType instance, so the copy and the source
			// point at one object whether or not it is static.
			if (obj.TokenType != null)
				if (ClassCreator.StaticObjects.ContainsKey(obj.TokenType.Static_ObjectID))
					TokenType = obj.TokenType;
				else
					TokenType = obj.TokenType;
			else
				TokenType = null;

			// MaxValueStat is shared in the same way: both branches assign the source's instance.
			if (obj.MaxValueStat != null)
				if (ClassCreator.StaticObjects.ContainsKey(obj.MaxValueStat.Static_ObjectID))
					MaxValueStat = obj.MaxValueStat;
				else
					MaxValueStat = obj.MaxValueStat;
			else
				MaxValueStat = null;
		}

		/// <summary>
		/// Resets numbers to zero and UsePotential to false. It then empties StatTags and calls
		/// Clear on the referenced TokenType and MaxValueStat instead of dropping the references.
		/// Because those objects can be shared through CopyFrom or the copy constructor, clearing
		/// one StatType also clears them for every other holder. base.Clear runs last.
		/// </summary>
		public override void Clear()
		{
			MaxValue = 0;
			MinValue = 0;
			MinGenDelta = 0;
			MaxGenDelta = 0;
			UsePotential = false;
			MaxPotential = 0;
			Default = 0;
			if (StatTags != null) StatTags.Clear();
			if (TokenType != null) TokenType.Clear();
			if (MaxValueStat != null) MaxValueStat.Clear();

			base.Clear();
		}

		/// <summary>
		/// All three clone methods go through the copy constructor and differ only in declared
		/// return type, which serves the different interfaces.
		/// </summary>
		public StatType Clone()
		{
			return new StatType(this);
		}

		public object CloneObject()
		{
			return new StatType(this);
		}

		public Asset CloneParent()
		{
			return new StatType(this);
		}

		/// <summary>
		/// Starts a pack pass, using the current tick count as the pass id. Pack_ID values left by
		/// an earlier pass then do not match, so every object is written again. The returned list
		/// holds one field dictionary per packed object, and UnPackObject reads entry 0 as the
		/// root.
		/// </summary>
		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			long packID = DateTime.Now.Ticks;

			this.Pack(packList, packID);

			return packList;
		}

		/// <summary>
		/// Returns a reference string of the form "StatType#n" for the caller to store. This
		/// object's fields are written into packList at most once per pass. The first check emits
		/// the static ID. The second returns the pack number of an entry already written in this
		/// pass, for example "StatType#3" on a second visit.
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string name = GetType().Name;

			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return name + '#' + Static_ObjectID;

			if (this.Pack_ID == packID)
				return name + '#' + this.Pack_Num;

			// The entry is added, and Pack_ID and Pack_Num are set, before any field is written. A
			// nested reference that leads back here, such as a MaxValueStat chain returning to
			// this object, therefore takes the early return instead of recursing.
			var packObjct = new Dictionary<string, object>();
			int packNum = Global.AddItem(packList, packObjct);
			Pack_ID = packID;
			Pack_Num = packNum;

			#region Write Object
			// IDs are stored as strings and the other values as numbers; UnPack converts both with
			// Convert. MinValue and Default are omitted when zero, which matches the zero a fresh
			// object already has. Name and Description are written only when the base Name or
			// Description property is non-null.
			packObjct["Pack_Num"] = packNum;

			packObjct["ID"] = ID.ToString();
			if (Name != null) packObjct["Name"] = Name_TagID.ToString();
			if (Description != null) packObjct["Description"] = Description_TagID.ToString();
			packObjct["MaxValue"] = MaxValue;
			if (MinValue != 0) packObjct["MinValue"] = MinValue;
			packObjct["MinGenDelta"] = MinGenDelta;
			packObjct["MaxGenDelta"] = MaxGenDelta;
			packObjct["UsePotential"] = UsePotential;
			packObjct["MaxPotential"] = MaxPotential;
			if (Default != 0) packObjct["Default"] = Default;
			if (StatTags != null)
			{
				// Each tag contributes the reference its own Pack returns, kept in list order so
				// UnPack rebuilds the same order.
				List<object> list = new List<object>();
				foreach (StatTag obj in StatTags)
					list.Add(obj.Pack(packList, packID));

				packObjct["StatTags"] = list;
			}
			if (TokenType != null) packObjct["TokenType"] = TokenType.Pack(packList, packID);
			if (MaxValueStat != null) packObjct["MaxValueStat"] = MaxValueStat.Pack(packList, packID);
			#endregion

			return name + '#' + packNum;
		}

		/// <summary>
		/// Reads the root from index 0 with a fresh objList, so object identity is tracked only
		/// within this call. A null list, an empty list or a null first entry gives null.
		/// </summary>
		public static StatType UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (StatType)StatType.UnPack(packList, 0, objList);
			}
			return (StatType)null;
		}

		/// <summary>
		/// id selects the source. A value with any bit set above the low 32 is a static object ID
		/// looked up in ClassCreator.StaticObjects; anything else is an index into packList. For
		/// example, id 3 gives 3 &gt;&gt; 32 == 0 and reads entry 3, while 1L &lt;&lt; 32 is looked
		/// up as a static ID. An unregistered static ID or an index past the end returns null.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if (id >> 32 != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
			}
			else
			{
				int index = (int)id;
				object obj;
				// objList maps indices already decoded in this call to their objects, so repeated
				// references to one index return the same instance.
				if (objList.TryGetValue(index, out obj))
					return obj;

				if (index < packList.Count)
				{
					var fields = packList[index];
					var obj1 = new StatType();

					// The new object is registered before its fields are read. A field that leads
					// back to this index during the nested ClassCreator.UnPack calls then receives
					// this instance.
					objList[index] = obj1;
					#region Read Object 
					if (fields.TryGetValue("Pack_Num", out obj)) obj1.Pack_Num = Convert.ToInt32(obj);
					if (fields.TryGetValue("ID", out obj)) obj1.ID = Convert.ToInt64(obj);
					if (fields.TryGetValue("Name", out obj)) obj1.Name_TagID = Convert.ToInt64(obj);
					if (fields.TryGetValue("Description", out obj)) obj1.Description_TagID = Convert.ToInt64(obj);
					if (fields.TryGetValue("MaxValue", out obj)) obj1.MaxValue = Convert.ToInt32(obj);
					if (fields.TryGetValue("MinValue", out obj)) obj1.MinValue = Convert.ToInt32(obj);
					if (fields.TryGetValue("MinGenDelta", out obj)) obj1.MinGenDelta = Convert.ToInt32(obj);
					if (fields.TryGetValue("MaxGenDelta", out obj)) obj1.MaxGenDelta = Convert.ToInt32(obj);
					if (fields.TryGetValue("UsePotential", out obj)) obj1.UsePotential = Convert.ToBoolean(obj);
					if (fields.TryGetValue("MaxPotential", out obj)) obj1.MaxPotential = Convert.ToInt32(obj);
					if (fields.TryGetValue("Default", out obj)) obj1.Default = Convert.ToInt32(obj);
					// The stored value is cast directly to List<object>, the shape Pack writes.
					// Each element goes through ClassCreator.UnPack with the same packList and
					// objList, so shared tags stay shared.
					if (fields.TryGetValue("StatTags", out obj))
					{
						var list = (List<object>)obj;
						obj1.StatTags = new List<StatTag>(list.Count);
						foreach (var value in list)
							obj1.StatTags.Add((StatTag)ClassCreator.UnPack(value, packList, objList));
					}
					if (fields.TryGetValue("TokenType", out obj)) obj1.TokenType = (ConditionTokenType)ClassCreator.UnPack(obj, packList, objList);
					if (fields.TryGetValue("MaxValueStat", out obj)) obj1.MaxValueStat = (StatType)ClassCreator.UnPack(obj, packList, objList);
					#endregion

					return obj1;
				}
			}
		
			return null;
		}

		/// <summary>
		/// The file writers store the plain binary form, compressed with Utils.CompressData in the
		/// Zip variant. DeserializeFromBinFile and DeserializeFromBinFileZip read them back.
		/// </summary>
		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary>
		/// Each call uses its own GBufferWriter, so hashes recorded through AddToSaveObject in one
		/// call do not carry over to another.
		/// </summary>
		public override byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Writes the class name, then the scalars in a fixed order, then the three references;
		/// DeserializeBin(GBufferReader) reads them back one for one. Each reference starts with an
		/// int: -1 for null, or -2 followed by the long static ID. Otherwise it is the object's
		/// HashID, followed, only on that hash's first appearance in this writer, by the object's
		/// own SerializeBin output with its class name.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			int index;

			// DeserializeBin(byte[]) and DeserializeObject skip this name, while nested readers
			// pass it to ClassCreator.Create.
			bw.Write("StatType");

			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			bw.Write(MaxValue);
			bw.Write(MinValue);
			bw.Write(MinGenDelta);
			bw.Write(MaxGenDelta);
			bw.Write(UsePotential);
			bw.Write(MaxPotential);
			bw.Write(Default);
			// -1 marks a null list, which is kept distinct from an empty list written as count 0.
			if (StatTags == null)
				bw.Write(-1);
			else
			{
				bw.Write(StatTags.Count);
				for (index = 0; index < StatTags.Count; index++)
					if (StatTags[index] == null)
						bw.Write(-1);
					else if (StatTags[index].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(StatTags[index].Static_ObjectID);
					}
					else
					{
						// The hash is recorded before the nested write, so a cycle that leads back
						// to this tag writes only its hash.
						int hash = StatTags[index].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							StatTags[index].SerializeBin(bw);
						}
					}
			}
			// TokenType and MaxValueStat use the same three-way encoding as the list entries.
			if (TokenType == null)
				bw.Write(-1);
			else if (TokenType.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(TokenType.Static_ObjectID);
			}
			else
			{
				int hash = TokenType.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					TokenType.SerializeBin(bw);
				}
			}

			if (MaxValueStat == null)
				bw.Write(-1);
			else if (MaxValueStat.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(MaxValueStat.Static_ObjectID);
			}
			else
			{
				int hash = MaxValueStat.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					MaxValueStat.SerializeBin(bw);
				}
			}
		}

		#region Version Safe Serialize/Deserialize

		/// <summary>
		/// Writes the tagged form to a file, plain or compressed. Such data must be read with the
		/// VersionSafe readers, because its block layout differs from the plain binary form.
		/// </summary>
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		public override byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Writes the class name, a field count, then one self-describing block per field. Each
		/// block holds two key strings, a position slot and the value; after the value is written,
		/// the slot is overwritten with the block's end position. A reader that knows neither key
		/// can jump to that end position and continue with the next block.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			// Serialize class name
			bw.Write("StatType");
			// Serialize fields 13
			bw.Write(13);

			#region Serialize Field 
			// Each block writes its numeric-pair key first and its name-and-type key second, the
			// order DeserializeFieldVersionSafe reads them in. The count written above must equal
			// the number of blocks, thirteen, because the reader loops exactly that many times.
			bw.Write(Utils.GetHash(3854986338613201393L, 8L));
			bw.Write(Utils.GetHash("ID", "long"));

			// Suppose the slot starts at position P and the value ends at E. The lines after the
			// value seek back to P, write E over the placeholder and seek to E again. The slot
			// therefore holds an absolute end offset rather than a size, and the placeholder and
			// final value have the same width because both come from bw.Position.
			var fieldSizePos = bw.Position;
			bw.Write(fieldSizePos); // field size

			bw.Write(ID);

			var fieldEndPos = bw.Position;
			bw.Position = fieldSizePos;
			bw.Write(fieldEndPos); // correct field size
			bw.Position = fieldEndPos;
			#endregion

			#region Serialize Field 
			bw.Write(Utils.GetHash(8034326776488789977L, 8L));
			bw.Write(Utils.GetHash("Name", "long"));

			fieldSizePos = bw.Position;
			bw.Write(fieldSizePos); // field size

			bw.Write(Name_TagID);

			fieldEndPos = bw.Position;
			bw.Position = fieldSizePos;
			bw.Write(fieldEndPos); // correct field size
			bw.Position = fieldEndPos;
			#endregion

			#region Serialize Field 
			bw.Write(Utils.GetHash(1699941084605888104L, 8L));
			bw.Write(Utils.GetHash("Description", "long"));

			fieldSizePos = bw.Position;
			bw.Write(fieldSizePos); // field size

			bw.Write(Description_TagID);

			fieldEndPos = bw.Position;
			bw.Position = fieldSizePos;
			bw.Write(fieldEndPos); // correct field size
			bw.Position = fieldEndPos;
			#endregion

			#region Serialize Field 
			bw.Write(Utils.GetHash(8046103892880608239L, 1L));
			bw.Write(Utils.GetHash("MaxValue", "int"));

			fieldSizePos = bw.Position;
			bw.Write(fieldSizePos); // field size

			bw.Write(MaxValue);

			fieldEndPos = bw.Position;
			bw.Position = fieldSizePos;
			bw.Write(fieldEndPos); // correct field size
			bw.Position = fieldEndPos;
			#endregion

			#region Serialize Field 
			bw.Write(Utils.GetHash(4875570526611395413L, 1L));
			bw.Write(Utils.GetHash("MinValue", "int"));

			fieldSizePos = bw.Position;
			bw.Write(fieldSizePos); // field size

			bw.Write(MinValue);

			fieldEndPos = bw.Position;
			bw.Position = fieldSizePos;
			bw.Write(fieldEndPos); // correct field size
			bw.Position = fieldEndPos;
			#endregion

			#region Serialize Field 
			bw.Write(Utils.GetHash(9162694475238186031L, 1L));
			bw.Write(Utils.GetHash("MinGenDelta", "int"));

			fieldSizePos = bw.Position;
			bw.Write(fieldSizePos); // field size

			bw.Write(MinGenDelta);

			fieldEndPos = bw.Position;
			bw.Position = fieldSizePos;
			bw.Write(fieldEndPos); // correct field size
			bw.Position = fieldEndPos;
			#endregion

			#region Serialize Field 
			bw.Write(Utils.GetHash(6136275557320596838L, 1L));
			bw.Write(Utils.GetHash("MaxGenDelta", "int"));

			fieldSizePos = bw.Position;
			bw.Write(fieldSizePos); // field size

			bw.Write(MaxGenDelta);

			fieldEndPos = bw.Position;
			bw.Position = fieldSizePos;
			bw.Write(fieldEndPos); // correct field size
			bw.Position = fieldEndPos;
			#endregion

			#region Serialize Field 
			bw.Write(Utils.GetHash(2288551268027024972L, 3L));
			bw.Write(Utils.GetHash("UsePotential", "bool"));

			fieldSizePos = bw.Position;
			bw.Write(fieldSizePos); // field size

			bw.Write(UsePotential);

			fieldEndPos = bw.Position;
			bw.Position = fieldSizePos;
			bw.Write(fieldEndPos); // correct field size
			bw.Position = fieldEndPos;
			#endregion

			#region Serialize Field 
			bw.Write(Utils.GetHash(6712736333128900253L, 1L));
			bw.Write(Utils.GetHash("MaxPotential", "int"));

			fieldSizePos = bw.Position;
			bw.Write(fieldSizePos); // field size

			bw.Write(MaxPotential);

			fieldEndPos = bw.Position;
			bw.Position = fieldSizePos;
			bw.Write(fieldEndPos); // correct field size
			bw.Position = fieldEndPos;
			#endregion

			#region Serialize Field 
			bw.Write(Utils.GetHash(3900943319554978965L, 1L));
			bw.Write(Utils.GetHash("Default", "int"));

			fieldSizePos = bw.Position;
			bw.Write(fieldSizePos); // field size

			bw.Write(Default);

			fieldEndPos = bw.Position;
			bw.Position = fieldSizePos;
			bw.Write(fieldEndPos); // correct field size
			bw.Position = fieldEndPos;
			#endregion

			#region Serialize Field 
			bw.Write(Utils.GetHash(5703930538906199767L, 4551008567674642121L));
			bw.Write(Utils.GetHash("StatTags", "List<StatTag>"));

			fieldSizePos = bw.Position;
			bw.Write(fieldSizePos); // field size

			// Uses the same reference encoding as SerializeBin, except that nested tags are
			// written with SerializeBinVersionSafe, so their own fields are tagged too.
			if (StatTags == null)
				bw.Write(-1);
			else
			{
				bw.Write(StatTags.Count);
				for (int idx = 0; idx < StatTags.Count; idx++)
					if (StatTags[idx] == null)
						bw.Write(-1);
					else if (StatTags[idx].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(StatTags[idx].Static_ObjectID);
					}
					else
					{
						int hash = StatTags[idx].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							StatTags[idx].SerializeBinVersionSafe(bw);
						}
					}
			}

			fieldEndPos = bw.Position;
			bw.Position = fieldSizePos;
			bw.Write(fieldEndPos); // correct field size
			bw.Position = fieldEndPos;
			#endregion

			#region Serialize Field TokenType, ClassName: ConditionTokenType
			bw.Write(Utils.GetHash(8627739412891760141L, 6304981671079182696L));
			bw.Write(Utils.GetHash("TokenType", "ConditionTokenType"));

			fieldSizePos = bw.Position;
			bw.Write(fieldSizePos); // field size

			if (TokenType == null)
				bw.Write(-1);
			else if (TokenType.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(TokenType.Static_ObjectID);
			}
			else
			{
				int hash = TokenType.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					TokenType.SerializeBinVersionSafe(bw);
				}
			}

			fieldEndPos = bw.Position;
			bw.Position = fieldSizePos;
			bw.Write(fieldEndPos); // correct field size
			bw.Position = fieldEndPos;
			#endregion

			#region Serialize Field MaxValueStat, ClassName: StatType
			// A MaxValueStat that is not static recurses into this same method, guarded by the
			// writer's saved-hash set.
			bw.Write(Utils.GetHash(2865009646622809639L, 8582659573457231557L));
			bw.Write(Utils.GetHash("MaxValueStat", "StatType"));

			fieldSizePos = bw.Position;
			bw.Write(fieldSizePos); // field size

			if (MaxValueStat == null)
				bw.Write(-1);
			else if (MaxValueStat.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(MaxValueStat.Static_ObjectID);
			}
			else
			{
				int hash = MaxValueStat.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					MaxValueStat.SerializeBinVersionSafe(bw);
				}
			}

			fieldEndPos = bw.Position;
			bw.Position = fieldSizePos;
			bw.Write(fieldEndPos); // correct field size
			bw.Position = fieldEndPos;
			#endregion
		}

		#endregion
		#region Deserialize

		/// <summary>
		/// A missing file is ignored without error, and the object keeps its current values. The
		/// same holds for the Zip variant.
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
		/// Skips the leading class name without checking it, then fills this existing instance.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		public override void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Must read in exactly SerializeBin's order. Adding or moving a field on one side but not
		/// the other shifts every later read.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int i, num;

			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			MaxValue = br.ReadInt32();
			MinValue = br.ReadInt32();
			MinGenDelta = br.ReadInt32();
			MaxGenDelta = br.ReadInt32();
			UsePotential = br.ReadBool();
			MaxPotential = br.ReadInt32();
			Default = br.ReadInt32();
			// A count of -1 gives a null list. Any other count builds a new list with one entry
			// per code: -1 for null; -2 for a static tag, which becomes null when the ID is zero
			// or unregistered; a hash this reader has already seen for that same instance; or a
			// first occurrence, read as described below.
			num = br.ReadInt32();
			if (num == -1)
				StatTags = null;
			else
			{
				StatTags = new List<StatTag>();
				for (i = 0; i < num; i++)
				{
					int hash = br.ReadInt32();
					if (hash == -1)
						StatTags.Add(null);
					else if (hash == -2)
					{
						long value = br.ReadInt64();
						if (value != 0 && ClassCreator.StaticObjects.ContainsKey(value))
							StatTags.Add((StatTag)ClassCreator.StaticObjects[value]);
						else
							StatTags.Add(null);
					}
					else if (br.ContainReadObject(hash))
						StatTags.Add((StatTag)br.GetReadObject(hash));
					else
					{
						// The first occurrence carries a class name. The object is registered
						// under its hash before its body is read, so cycles back to it resolve. If
						// the name creates nothing, a null is added. The body is read in the
						// plain form.
						StatTag obj = ClassCreator.Create(br.ReadString()) as StatTag;
						if (obj != null)
						{
							br.AddToReadObject(hash, obj);
							obj.DeserializeBin(br);
						}
						StatTags.Add(obj);
					}
				}
			}

			// The single references use the same codes as the list entries, so a -2 with an
			// unregistered static ID yields null rather than an error.
			int num2 = br.ReadInt32();
			if (num2 == -1)
				TokenType = null;
			else if (num2 == -2)
			{
				long value = br.ReadInt64();
				if (value != 0 && ClassCreator.StaticObjects.ContainsKey(value))
					TokenType = (ConditionTokenType)ClassCreator.StaticObjects[value];
				else
					TokenType = null;
			}
			else if (br.ContainReadObject(num2))
				TokenType = (ConditionTokenType)br.GetReadObject(num2);
			else
			{
				TokenType = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
				if (TokenType != null)
				{
					br.AddToReadObject(num2, TokenType);
					TokenType.DeserializeBin(br);
				}
			}

			num2 = br.ReadInt32();
			if (num2 == -1)
				MaxValueStat = null;
			else if (num2 == -2)
			{
				long value = br.ReadInt64();
				if (value != 0 && ClassCreator.StaticObjects.ContainsKey(value))
					MaxValueStat = (StatType)ClassCreator.StaticObjects[value];
				else
					MaxValueStat = null;
			}
			else if (br.ContainReadObject(num2))
				MaxValueStat = (StatType)br.GetReadObject(num2);
			else
			{
				// A nested MaxValueStat is read with DeserializeBin on the new instance, which can
				// in turn recurse into further StatTypes.
				MaxValueStat = ClassCreator.Create(br.ReadString()) as StatType;
				if (MaxValueStat != null)
				{
					br.AddToReadObject(num2, MaxValueStat);
					MaxValueStat.DeserializeBin(br);
				}
			}
		}

		/// <summary>
		/// Builds a new StatType, which fires OnObjectCreated, and fills it. The leading class name
		/// is skipped, not verified.
		/// </summary>
		public static StatType DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		public static StatType DeserializeObject(GBufferReader br)
		{
			StatType obj = new StatType();
			obj.DeserializeBin(br);
			return obj;
		}

		/// <summary>
		/// Expects the reader to be positioned just after the class name. Any exception is logged
		/// through Error.AddError and returns false. Fields read before the failure keep their new
		/// values, and the rest keep their old ones.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;

			try
			{
				// Deserialize fields assumes class name already read
				int fieldCount = br.ReadInt32();
				// Deserialize fields
				for (int i = 0; i < fieldCount; i++)
					DeserializeFieldVersionSafe(br);
			}
			catch (Exception ex)
			{
				result = false;
				Error.AddError(ex.Message, "StatType");
			}

			return result;
		}

		private delegate void DReadStatTypeField(GBufferReader br, StatType obj);

		/// <summary>
		/// Runs once per type before first use and fills ReadField. Each delegate reads exactly
		/// what its writer block stores. The reference fields decode the same -1/-2/hash codes as
		/// DeserializeBin but read nested bodies with DeserializeBinVersionSafe.
		/// </summary>
		static StatType()
		{
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8L)] = (GBufferReader br, StatType obj) =>
			{
				obj.ID = br.ReadInt64();
			};

			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8L)] = (GBufferReader br, StatType obj) =>
			{
				obj.Name_TagID = br.ReadInt64();
			};

			ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8L)] = (GBufferReader br, StatType obj) =>
			{
				obj.Description_TagID = br.ReadInt64();
			};

			ReadField[Utils.GetHash("MaxValue", "int")] = ReadField[Utils.GetHash(8046103892880608239L, 1L)] = (GBufferReader br, StatType obj) =>
			{
				obj.MaxValue = br.ReadInt32();
			};

			ReadField[Utils.GetHash("MinValue", "int")] = ReadField[Utils.GetHash(4875570526611395413L, 1L)] = (GBufferReader br, StatType obj) =>
			{
				obj.MinValue = br.ReadInt32();
			};

			ReadField[Utils.GetHash("MinGenDelta", "int")] = ReadField[Utils.GetHash(9162694475238186031L, 1L)] = (GBufferReader br, StatType obj) =>
			{
				obj.MinGenDelta = br.ReadInt32();
			};

			ReadField[Utils.GetHash("MaxGenDelta", "int")] = ReadField[Utils.GetHash(6136275557320596838L, 1L)] = (GBufferReader br, StatType obj) =>
			{
				obj.MaxGenDelta = br.ReadInt32();
			};

			ReadField[Utils.GetHash("UsePotential", "bool")] = ReadField[Utils.GetHash(2288551268027024972L, 3L)] = (GBufferReader br, StatType obj) =>
			{
				obj.UsePotential = br.ReadBool();
			};

			ReadField[Utils.GetHash("MaxPotential", "int")] = ReadField[Utils.GetHash(6712736333128900253L, 1L)] = (GBufferReader br, StatType obj) =>
			{
				obj.MaxPotential = br.ReadInt32();
			};

			ReadField[Utils.GetHash("Default", "int")] = ReadField[Utils.GetHash(3900943319554978965L, 1L)] = (GBufferReader br, StatType obj) =>
			{
				obj.Default = br.ReadInt32();
			};

			// Always replaces obj.StatTags with a new list built from the stream; existing tags
			// are not merged.
			ReadField[Utils.GetHash("StatTags", "List<StatTag>")] = ReadField[Utils.GetHash(5703930538906199767L, 4551008567674642121L)] = (GBufferReader br, StatType obj) =>
			{
				int i, num = 0, hash = 0;
				
				num = br.ReadInt32();
				if (num == -1)
					obj.StatTags = null;
				else
				{
					obj.StatTags = new List<StatTag>();
					for (i = 0; i < num; i++)
					{
						hash = br.ReadInt32();
						if (hash == -1)
							obj.StatTags.Add(null);
						else if (hash == -2)
						{
							long value = br.ReadInt64();
							if (value != 0 && ClassCreator.StaticObjects.ContainsKey(value))
								obj.StatTags.Add((StatTag)ClassCreator.StaticObjects[value]);
							else
								obj.StatTags.Add(null);
						}
						else if (br.ContainReadObject(hash))
							obj.StatTags.Add((StatTag)br.GetReadObject(hash));
						else
						{
							// The tag is created from its class name and registered under its hash
							// before its fields are read, so cycles resolve. If the name creates
							// no StatTag, null is added.
							StatTag tagObj = ClassCreator.Create(br.ReadString()) as StatTag;
							if (tagObj != null)
							{
								br.AddToReadObject(hash, tagObj);
								tagObj.DeserializeBinVersionSafe(br);
							}
							obj.StatTags.Add(tagObj);
						}
					}
				}
			};

			ReadField[Utils.GetHash("TokenType", "ConditionTokenType")] = ReadField[Utils.GetHash(8627739412891760141L, 6304981671079182696L)] = (GBufferReader br, StatType obj) =>
			{
				int num = 0;
				
				num = br.ReadInt32();
				if (num == -1)
					obj.TokenType = null;
				else if (num == -2)
				{
					long value = br.ReadInt64();
					if (value != 0 && ClassCreator.StaticObjects.ContainsKey(value))
						obj.TokenType = (ConditionTokenType)ClassCreator.StaticObjects[value];
					else
						obj.TokenType = null;
				}
				else if (br.ContainReadObject(num))
					obj.TokenType = (ConditionTokenType)br.GetReadObject(num);
				else
				{
					obj.TokenType = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
					if (obj.TokenType != null)
					{
						br.AddToReadObject(num, obj.TokenType);
						obj.TokenType.DeserializeBinVersionSafe(br);
					}
				}
			};

			ReadField[Utils.GetHash("MaxValueStat", "StatType")] = ReadField[Utils.GetHash(2865009646622809639L, 8582659573457231557L)] = (GBufferReader br, StatType obj) =>
			{
				int num = 0;
				
				num = br.ReadInt32();
				if (num == -1)
					obj.MaxValueStat = null;
				else if (num == -2)
				{
					long value = br.ReadInt64();
					if (value != 0 && ClassCreator.StaticObjects.ContainsKey(value))
						obj.MaxValueStat = (StatType)ClassCreator.StaticObjects[value];
					else
						obj.MaxValueStat = null;
				}
				else if (br.ContainReadObject(num))
					obj.MaxValueStat = (StatType)br.GetReadObject(num);
				else
				{
					obj.MaxValueStat = ClassCreator.Create(br.ReadString()) as StatType;
					if (obj.MaxValueStat != null)
					{
						br.AddToReadObject(num, obj.MaxValueStat);
						obj.MaxValueStat.DeserializeBinVersionSafe(br);
					}
				}
			};
		}

		/// <summary>
		/// Reads one field block. On a key match the delegate reads the value and the stored end
		/// position is not used, so each delegate must consume exactly the bytes its writer wrote.
		/// A miss on the first key is logged even when the second key then matches. If neither key
		/// matches, the reader jumps to the end position and goes on.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashID = br.ReadString();
			string hashName = br.ReadString();
			int length = br.ReadInt32();

			// Try load by HashID
			if (ReadField.ContainsKey(hashID))
			{
				ReadField[hashID](br, this);
				return;
			}
			
			Error.AddError("DeserializeBinVersionSafe: HashID StatType." + hashName + " not found. Try load by hashName...", "StatType");

			// Try load by HashName
			if (ReadField.ContainsKey(hashName))
			{
				ReadField[hashName](br, this);
				return;
			}

			Error.AddError("DeserializeBinVersionSafe: HashName StatType." + hashName + " not found. Goto next field.", "StatType");

			// Drop field data
			br.Position = length;
		}

		/// <summary>
		/// Missing files are ignored. The Zip variant decompresses before the same tagged reading.
		/// </summary>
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
		/// Skips the class name and hands off to the block reader. The bool result is dropped here,
		/// so failures show only through Error.
		/// </summary>
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Returns the new instance even when reading failed partway, carrying whatever fields were
		/// read.
		/// </summary>
		public static StatType DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		public static StatType DeserializeObjectVersionSafe(GBufferReader br)
		{
			StatType obj = new StatType();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		#endregion

		/// <summary>
		/// Adds to pc one unit per item that Save would write. MaxValue++ covers the opening and
		/// closing items, then there is one per non-default scalar, three for the list header,
		/// Count and end items, and one per reference item. A nested object not yet in pc.ObjSet
		/// recurses into its own CalcMaxSize, matching Save's first-occurrence rule, so a shared
		/// object is counted once.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (ID != 0) pc.IncMax(1);
			if (Name_TagID != 0) pc.IncMax(1);
			if (Description_TagID != 0) pc.IncMax(1);
			if (MaxValue != 0) pc.IncMax(1);
			if (MinValue != 0) pc.IncMax(1);
			if (MinGenDelta != 0) pc.IncMax(1);
			if (MaxGenDelta != 0) pc.IncMax(1);
			if (UsePotential != false) pc.IncMax(1);
			if (MaxPotential != 0) pc.IncMax(1);
			if (Default != 0) pc.IncMax(1);
			if (StatTags != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int idx = 0; idx < StatTags.Count; idx++)
					if (StatTags[idx] == null)
						pc.IncMax(1);
					else if (StatTags[idx].StatTag_ObjectID != 0)
						pc.IncMax(1);
					else if (pc.ObjSet.Contains(StatTags[idx].GetHashCode()))
						pc.IncMax(1);
					else
					{
						pc.ObjSet.Add(StatTags[idx].GetHashCode());
						StatTags[idx].CalcMaxSize(pc);
					}
				pc.IncMax(1);
			}
			if (TokenType != null)
				if (TokenType.ConditionTokenType_ObjectID != 0)
					pc.IncMax(1);
				else if (pc.ObjSet.Contains(TokenType.GetHashCode()))
					pc.IncMax(1);
				else
				{
					pc.ObjSet.Add(TokenType.GetHashCode());
					TokenType.CalcMaxSize(pc);
				}

			if (MaxValueStat != null)
				if (MaxValueStat.StatType_ObjectID != 0)
					pc.IncMax(1);
				else if (pc.ObjSet.Contains(MaxValueStat.GetHashCode()))
					pc.IncMax(1);
				else
				{
					pc.ObjSet.Add(MaxValueStat.GetHashCode());
					MaxValueStat.CalcMaxSize(pc);
				}
			pc.MaxValue++;
		}

		/// <summary>
		/// Sizes the progress first when one is given, builds the output in memory with
		/// FileStringSaver, then writes the bytes in one call. SaveStr instead passes the file name
		/// to FileStringSaver.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) this.CalcMaxSize(prg);

			byte[] data = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// The class ID string is also used as this object's FieldID. Load's switch has no
				// case for it, so the opening item is passed over on load. The hash is GetHashCode
				// in unsigned form.
				this.Save(fs, "StatType", "771BBB68C0061EC5", ((uint)this.GetHashCode()).ToString(), "");
				data = fs.ToArray();
			}

			File.WriteAllBytes(fileName, data);
		}

		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) this.CalcMaxSize(prg);

			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
				this.Save(fs, "StatType", "771BBB68C0061EC5", ((uint)this.GetHashCode()).ToString());
		}

		/// <summary>
		/// Writes an 'O' item opening the object, a 'P' item for each non-default scalar, the
		/// references, and an 'E' item closing it. A field equal to zero or false is not written,
		/// so Load leaves the target's existing value for it. A non-empty objID adds class metadata
		/// to the header, which Load checks when a StatType is read back as another StatType's
		/// MaxValueStat.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "771BBB68C0061EC5", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

			#region Write Object
			if (ID != 0)
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
			if (Name_TagID != 0)
				fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
			if (Description_TagID != 0)
				fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
			if (MaxValue != 0)
				fs.Write(new FSItem('P') { Name = "MaxValue", FieldType = "Int", FieldID = "6FA980DC49094BEF", Value = MaxValue.ToString() });
			if (MinValue != 0)
				fs.Write(new FSItem('P') { Name = "MinValue", FieldType = "Int", FieldID = "43A9818FE4095355", Value = MinValue.ToString() });
			if (MinGenDelta != 0)
				fs.Write(new FSItem('P') { Name = "MinGenDelta", FieldType = "Int", FieldID = "7F286E1446019C2F", Value = MinGenDelta.ToString() });
			if (MaxGenDelta != 0)
				fs.Write(new FSItem('P') { Name = "MaxGenDelta", FieldType = "Int", FieldID = "55286E1BA6019D66", Value = MaxGenDelta.ToString() });
			if (UsePotential != false)
				fs.Write(new FSItem('P') { Name = "UsePotential", FieldType = "Bool", FieldID = "1FC29140C505464C", Value = UsePotential.ToString() });
			if (MaxPotential != 0)
				fs.Write(new FSItem('P') { Name = "MaxPotential", FieldType = "Int", FieldID = "5D286E211F019E9D", Value = MaxPotential.ToString() });
			if (Default != 0)
				fs.Write(new FSItem('P') { Name = "Default", FieldType = "Int", FieldID = "3622EF47F301F495", Value = Default.ToString() });
			// The list is written as an 'O' header, a Count item, one item or nested object per
			// entry, and an 'E' item with the list's FieldID. A null entry becomes a "null" value,
			// a static tag its StaticID, and a tag already saved through this saver its Hash. Any
			// other tag is saved in full after its hash joins fs.ObjSet, so later references,
			// cycles included, write only the hash.
			if (StatTags != null)
			{
				fs.Write(new FSItem('O') { Name = "StatTags", FieldID = "4F286E9ABB01A6D7", ListType = "List", FieldType = "Class", ClassID = "3F286E2E16019EC9", Hash = ((uint)StatTags.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = StatTags.Count.ToString() });
				for (int i = 0; i < StatTags.Count; i++)
					if (StatTags[i] == null)
						fs.Write(new FSItem('P') { Name = "StatTags[" + i + "]", Value = "null" });
					else if (StatTags[i].StatTag_ObjectID != 0)
						fs.Write(new FSItem('P') { Name = "StatTags[" + i + "]", StaticID = StatTags[i].StatTag_ObjectID.ToString() });
					else if (fs.ObjSet.Contains(StatTags[i].GetHashCode()))
						fs.Write(new FSItem('P') { Name = "StatTags[" + i + "]", Hash = ((uint)StatTags[i].GetHashCode()).ToString() });
					else
					{
						fs.ObjSet.Add(StatTags[i].GetHashCode());
						StatTags[i].Save(fs, "StatTags[" + i + "]", "", ((uint)StatTags[i].GetHashCode()).ToString());
					}
				fs.Write(new FSItem('E') { Name = "StatTags", FieldID = "4F286E9ABB01A6D7" });
			}

			// TokenType and MaxValueStat use the same three forms. Each carries the field's
			// FieldID so Load can route it, and its ClassID is checked on load.
			if (TokenType != null)
			{
				if (TokenType.ConditionTokenType_ObjectID != 0)
					fs.Write(new FSItem('P') { Name = "TokenType", ClassID = "577FCB6CB4060168", FieldType = "Class", FieldID = "77BBE348C80CF60D", StaticID = TokenType.ConditionTokenType_ObjectID.ToString() });
				else if (fs.ObjSet.Contains(TokenType.GetHashCode()))
					fs.Write(new FSItem('P') { Name = "TokenType", Hash = ((uint)TokenType.GetHashCode()).ToString(), ClassID = "577FCB6CB4060168", FieldType = "Class", FieldID = "77BBE348C80CF60D" });
				else
				{
					fs.ObjSet.Add(TokenType.GetHashCode());
					TokenType.Save(fs, "TokenType", "77BBE348C80CF60D", ((uint)TokenType.GetHashCode()).ToString());
				}
			}

			if (MaxValueStat != null)
			{
				if (MaxValueStat.StatType_ObjectID != 0)
					fs.Write(new FSItem('P') { Name = "MaxValueStat", ClassID = "771BBB68C0061EC5", FieldType = "Class", FieldID = "27C28F1819051E27", StaticID = MaxValueStat.StatType_ObjectID.ToString() });
				else if (fs.ObjSet.Contains(MaxValueStat.GetHashCode()))
					fs.Write(new FSItem('P') { Name = "MaxValueStat", Hash = ((uint)MaxValueStat.GetHashCode()).ToString(), ClassID = "771BBB68C0061EC5", FieldType = "Class", FieldID = "27C28F1819051E27" });
				else
				{
					fs.ObjSet.Add(MaxValueStat.GetHashCode());
					MaxValueStat.Save(fs, "MaxValueStat", "27C28F1819051E27", ((uint)MaxValueStat.GetHashCode()).ToString());
				}
			}
			#endregion

			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		/// <summary>
		/// Does nothing when the file is missing. Load reads all bytes into the loader, while
		/// LoadStr hands the file name to FileStringLoader.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
				using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
					this.Load(fs);
		}

		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
					this.Load(fs);
		}

		/// <summary>
		/// Consumes items until the 'E' that closes this object, or the end of file. A case assigns
		/// the value when FieldType matches, and ClassID too for class fields. On a mismatch it
		/// reads forward until an 'E' item with that FieldID or the end of file. Unknown FieldIDs
		/// are passed over one item at a time. A nested caller must already have read this object's
		/// opening item.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while(!sr.EndFile)
			{
				var item = sr.Read();
				if (item.Mode == 'E') break;

				switch (item.FieldID)
				{
					case "357FA9A67F0609F1":
						if (item.FieldType == "Long")
						{
							if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1") break;
							ID = item.AsLong();
						}
						else
							do
							{
								item = sr.Read();
								if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1") break;
							} while (!sr.EndFile);
						break;
					case "6F7FA9A2B20607D9":
						if (item.FieldType == "Long")
						{
							if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9") break;
							Name_TagID = item.AsLong();
						}
						else
							do
							{
								item = sr.Read();
								if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9") break;
							} while (!sr.EndFile);
						break;
					case "17976768E706B668":
						if (item.FieldType == "Long")
						{
							if (item.Mode == 'E' && item.FieldID == "17976768E706B668") break;
							Description_TagID = item.AsLong();
						}
						else
							do
							{
								item = sr.Read();
								if (item.Mode == 'E' && item.FieldID == "17976768E706B668") break;
							} while (!sr.EndFile);
						break;
					case "6FA980DC49094BEF":
						if (item.FieldType == "Int")
						{
							if (item.Mode == 'E' && item.FieldID == "6FA980DC49094BEF") break;
							MaxValue = item.AsInt();
						}
						else
							do
							{
								item = sr.Read();
								if (item.Mode == 'E' && item.FieldID == "6FA980DC49094BEF") break;
							} while (!sr.EndFile);
						break;
					case "43A9818FE4095355":
						if (item.FieldType == "Int")
						{
							if (item.Mode == 'E' && item.FieldID == "43A9818FE4095355") break;
							MinValue = item.AsInt();
						}
						else
							do
							{
								item = sr.Read();
								if (item.Mode == 'E' && item.FieldID == "43A9818FE4095355") break;
							} while (!sr.EndFile);
						break;
					case "7F286E1446019C2F":
						if (item.FieldType == "Int")
						{
							if (item.Mode == 'E' && item.FieldID == "7F286E1446019C2F") break;
							MinGenDelta = item.AsInt();
						}
						else
							do
							{
								item = sr.Read();
								if (item.Mode == 'E' && item.FieldID == "7F286E1446019C2F") break;
							} while (!sr.EndFile);
						break;
					case "55286E1BA6019D66":
						if (item.FieldType == "Int")
						{
							if (item.Mode == 'E' && item.FieldID == "55286E1BA6019D66") break;
							MaxGenDelta = item.AsInt();
						}
						else
							do
							{
								item = sr.Read();
								if (item.Mode == 'E' && item.FieldID == "55286E1BA6019D66") break;
							} while (!sr.EndFile);
						break;
					case "1FC29140C505464C":
						if (item.FieldType == "Bool")
						{
							if (item.Mode == 'E' && item.FieldID == "1FC29140C505464C") break;
							UsePotential = item.AsBool();
						}
						else
							do
							{
								item = sr.Read();
								if (item.Mode == 'E' && item.FieldID == "1FC29140C505464C") break;
							} while (!sr.EndFile);
						break;
					case "5D286E211F019E9D":
						if (item.FieldType == "Int")
						{
							if (item.Mode == 'E' && item.FieldID == "5D286E211F019E9D") break;
							MaxPotential = item.AsInt();
						}
						else
							do
							{
								item = sr.Read();
								if (item.Mode == 'E' && item.FieldID == "5D286E211F019E9D") break;
							} while (!sr.EndFile);
						break;
					case "3622EF47F301F495":
						if (item.FieldType == "Int")
						{
							if (item.Mode == 'E' && item.FieldID == "3622EF47F301F495") break;
							Default = item.AsInt();
						}
						else
							do
							{
								item = sr.Read();
								if (item.Mode == 'E' && item.FieldID == "3622EF47F301F495") break;
							} while (!sr.EndFile);
						break;
					// Rebuilds StatTags as count nulls, taking count from the item after the
					// header; if it fails to parse, TryParse leaves 0. For each slot a registered
					// StaticID wins, then a hash already in sr.Objects. Only a non-'P' item,
					// meaning a nested object, creates a new StatTag, registered under its hash
					// before Load. A 'P' item with neither ID, as Save writes for null, leaves the
					// slot null.
					case "4F286E9ABB01A6D7":
						int count, inx;
						var itm = item;
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3F286E2E16019EC9")
						{
							itm = sr.Read();
							Int32.TryParse(itm.Value, out count);
							StatTags = new List<StatTag>(new StatTag[count]);
							for (inx = 0; inx < count; inx++)
							{
								itm = sr.Read();
								if (itm.Mode == 'E' && itm.FieldID == "4F286E9ABB01A6D7") break;

								long staticID = 0;
								uint hash = 0;
								StatTag _obj = null;

								if (!String.IsNullOrEmpty(itm.StaticID) && itm.StaticID != "0")
									Int64.TryParse(itm.StaticID, out staticID);
								if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
									_obj = (StatTag)ClassCreator.StaticObjects[staticID];
								else
								{
									if (!String.IsNullOrEmpty(itm.Hash) && itm.Hash != "0")
										UInt32.TryParse(itm.Hash, out hash);
									if (hash != 0 && sr.Exists(hash))
										_obj = (StatTag)sr.Objects[hash];
									else if (itm.Mode != 'P')
									{
										_obj = new StatTag();
										if (hash != 0)
											sr.Objects[hash] = _obj;
										_obj.Load(sr);
									}
								}
								StatTags[inx] = _obj;
							}
						}
						// After the entries, reads on to the list's closing 'E' unless the last
						// item read was already that item. An early 'E' inside the loop leaves the
						// remaining slots null.
						if (itm.Mode == 'E' && itm.FieldID == "4F286E9ABB01A6D7") break;
						do
						{
							itm = sr.Read();
							if (itm.Mode == 'E' && itm.FieldID == "4F286E9ABB01A6D7") break;
						} while (!sr.EndFile);
						break;
					// The item is either a 'P' reference carrying a StaticID or Hash, or the 'O'
					// header of a nested object whose fields _obj.Load reads up to its closing
					// 'E'. A nonzero StaticID missing from ClassCreator.StaticObjects falls
					// through to the hash path.
					case "77BBE348C80CF60D":
						if (item.FieldType == "Class" && item.ClassID == "577FCB6CB4060168")
						{
							if (item.Mode == 'E' && item.FieldID == "77BBE348C80CF60D") break;

							long staticID = 0;
							uint hash = 0;
							ConditionTokenType _obj = null;

							if (!String.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
								Int64.TryParse(item.StaticID, out staticID);
							if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
								_obj = (ConditionTokenType)ClassCreator.StaticObjects[staticID];
							else
							{
								if (!String.IsNullOrEmpty(item.Hash) && item.Hash != "0")
									UInt32.TryParse(item.Hash, out hash);
								if (hash != 0 && sr.Exists(hash))
									_obj = (ConditionTokenType)sr.Objects[hash];
								else if (item.Mode != 'P')
								{
									_obj = new ConditionTokenType();
									if (hash != 0)
										sr.Objects[hash] = _obj;
									_obj.Load(sr);
								}
							}
							TokenType = _obj;
						}
						else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "77BBE348C80CF60D"))
							do
							{
								item = sr.Read();
								if (item.Mode == 'E' && item.FieldID == "77BBE348C80CF60D") break;
							} while (!sr.EndFile);
						break;

					// This matches the header StatType.Save writes for MaxValueStat, which uses
					// these same FieldID and ClassID strings, so a nested StatType saved by Save
					// loads back here.
					case "27C28F1819051E27":
						var itm2 = item;
						if (item.FieldType == "Class" && item.ClassID == "771BBB68C0061EC5")
						{
							if (itm2.Mode != 'E' || itm2.FieldID != "27C28F1819051E27")
							{
								long staticID = 0;
								uint hash = 0;
								StatType _obj = null;

								if (!String.IsNullOrEmpty(itm2.StaticID) && itm2.StaticID != "0")
									Int64.TryParse(itm2.StaticID, out staticID);
								if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
									_obj = (StatType)ClassCreator.StaticObjects[staticID];
								else
								{
									if (!String.IsNullOrEmpty(itm2.Hash) && itm2.Hash != "0")
										UInt32.TryParse(itm2.Hash, out hash);
									if (hash != 0 && sr.Exists(hash))
										_obj = (StatType)sr.Objects[hash];
									else if (itm2.Mode != 'P')
									{
										_obj = new StatType();
										if (hash != 0)
											sr.Objects[hash] = _obj;
										_obj.Load(sr);
									}
								}
								MaxValueStat = _obj;
							}
						}
						else if (itm2.Mode != 'E' || (itm2.Mode == 'E' && itm2.FieldID != "27C28F1819051E27"))
							do
							{
								itm2 = sr.Read();
								if (itm2.Mode == 'E' && itm2.FieldID == "27C28F1819051E27") break;
							} while (!sr.EndFile);
						break;
					default:
						// Пропустить не распознанное значение
						continue;
				}
			}
		}

		/// <summary>
		/// Parses the text and takes the root's child named StatType. It patches this object only
		/// when that child has fields, and the parsed tree is freed afterwards even when patching
		/// throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
				if (sr.RootObject != null)
				{
					ReadItem si = sr.RootObject.ReadObject(nameof(StatType));
					try
					{
						if (si != null && si.Fields != null && si.Fields.Count > 0)
							this.LoadMod(si);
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

		/// <summary>
		/// Patches rather than replaces: each scalar is overwritten only when its key exists, so
		/// absent keys keep their current values.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return;

			long staticID = 0;
			ReadItem tmp = null;
			ReadItem objs = null;

			if (sr.Exists("ID"))
				this.ID = sr.ReadInt64("ID");
			if (sr.Exists("Name"))
				this.Name_TagID = sr.ReadInt64("Name");
			if (sr.Exists("Description"))
				this.Description_TagID = sr.ReadInt64("Description");
			if (sr.Exists("MaxValue"))
				this.MaxValue = sr.ReadInt32("MaxValue");
			if (sr.Exists("MinValue"))
				this.MinValue = sr.ReadInt32("MinValue");
			if (sr.Exists("MinGenDelta"))
				this.MinGenDelta = sr.ReadInt32("MinGenDelta");
			if (sr.Exists("MaxGenDelta"))
				this.MaxGenDelta = sr.ReadInt32("MaxGenDelta");
			if (sr.Exists("UsePotential"))
				this.UsePotential = sr.ReadBoolean("UsePotential");
			if (sr.Exists("MaxPotential"))
				this.MaxPotential = sr.ReadInt32("MaxPotential");
			if (sr.Exists("Default"))
				this.Default = sr.ReadInt32("Default");

			// Each StatTags child is matched to an existing tag by its nonzero StaticObjectID and
			// patched; a child without one is ignored. If no tag matches and sr reports a StatTags
			// entry, a new StatTag is patched, appended and registered under that ID in
			// StaticObjects and AllStaticObjects, replacing any object stored there. The search
			// walks this.StatTags, so the list must be non-null.
			objs = sr.ReadObject("StatTags");
			if (objs != null)
				foreach (var item in objs.Fields)
				{
					staticID = 0;
					if (item.Value.Exists("StaticObjectID"))
						staticID = item.Value.ReadInt64("StaticObjectID");
					if (staticID != 0)
					{
						StatTag _obj = null;
						foreach (StatTag value in this.StatTags)
							if (value.Static_ObjectID == staticID)
							{
								_obj = value;
								break;
							}
						if (_obj != null)
							_obj.LoadMod(item.Value);
						else if (sr.Exists(nameof(StatTags)))
						{
							_obj = new StatTag();
							_obj.LoadMod(item.Value);
							StatTags.Add(_obj);
							if (item.Value.Exists("StaticObjectID"))
							{
								_obj.StatTag_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[_obj.StatTag_ObjectID] = (StatTag)_obj;
								ClassCreator.AllStaticObjects[_obj.StatTag_ObjectID] = (StatTag)_obj;
							}
						}
					}
				}

			if (sr.Exists("TokenType"))
			{
				tmp = sr.ReadObject("TokenType");
				if (tmp != null)
				{
					// ValueID replaces the reference with a registered static object. An unknown
					// or zero ValueID leaves the current value. Without ValueID the existing
					// TokenType is patched from its own item.
					if (tmp.Exists("ValueID"))
					{
						staticID = tmp.ReadInt64("ValueID");
						if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
							this.TokenType = (ConditionTokenType)ClassCreator.AllStaticObjects[staticID];
					}
					else
						if (TokenType != null) TokenType.LoadMod(tmp);
				}
			}

			// Same ValueID rule as TokenType. IDs are looked up in AllStaticObjects, the registry
			// that Deserialize fills when isStatic is set, not StaticObjects.
			if (sr.Exists("MaxValueStat"))
			{
				tmp = sr.ReadObject("MaxValueStat");
				if (tmp != null)
				{
					if (tmp.Exists("ValueID"))
					{
						staticID = tmp.ReadInt64("ValueID");
						if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
							this.MaxValueStat = (StatType)ClassCreator.AllStaticObjects[staticID];
					}
					else
						if (MaxValueStat != null) MaxValueStat.LoadMod(tmp);
				}
			}
		}

		/// <summary>
		/// Same parse, guard and free sequence as LoadMod(string), dispatching to InitMod.
		/// </summary>
		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			if (sr.RootObject != null)
			{
				ReadItem si = sr.RootObject.ReadObject("StatType");
				try
				{
					if (si != null && si.Fields != null && si.Fields.Count > 0)
						this.InitMod(si);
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

		/// <summary>
		/// A narrower pass than LoadMod that leaves the scalars untouched. Existing tags found by
		/// StaticObjectID go to their own InitMod, and no new tags are created. TokenType and
		/// MaxValueStat change only when a ValueID names an object in AllStaticObjects; a zero or
		/// unknown ID leaves them as they are.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null) return;

			long staticID = 0;
			ReadItem tmp = null;
			ReadItem objs = null;

			objs = sr.ReadObject("StatTags");
			if (objs != null)
				foreach (var item in objs.Fields)
				{
					staticID = 0;
					if (item.Value.Exists("StaticObjectID"))
						staticID = item.Value.ReadInt64("StaticObjectID");
					if (staticID != 0)
					{
						StatTag _obj = null;
						foreach (StatTag value in this.StatTags)
							if (value.Static_ObjectID == staticID)
							{
								_obj = value;
								break;
							}
						if (_obj != null)
							_obj.InitMod(item.Value);
					}
				}

			if (sr.Exists("TokenType"))
			{
				tmp = sr.ReadObject("TokenType");
				if (tmp != null && tmp.Exists("ValueID"))
				{
					staticID = tmp.ReadInt64("ValueID");
					if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
						this.TokenType = (ConditionTokenType)ClassCreator.AllStaticObjects[staticID];
				}
			}

			if (sr.Exists("MaxValueStat"))
			{
				tmp = sr.ReadObject("MaxValueStat");
				if (tmp != null && tmp.Exists("ValueID"))
				{
					staticID = tmp.ReadInt64("ValueID");
					if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
						this.MaxValueStat = (StatType)ClassCreator.AllStaticObjects[staticID];
				}
			}
		}

		/// <summary>
		/// An empty tag_name falls back to "StatType" before writing.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "StatType";

			using (GStringWriter sw = new GStringWriter())
			{
				this.Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Writes a named object with a ClassID marker that Deserialize(string) checks before
		/// reading, then every scalar unconditionally, then the references. A null list entry
		/// writes nothing for its index, and Deserialize turns that gap back into null. A static
		/// tag is written as an ObjectID field; any other tag gets a Hash field plus, on its first
		/// occurrence in sw, a nested object named after its index.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "StatType";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 8582659573457231557);

			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			sw.WriteField("MaxValue", MaxValue);
			sw.WriteField("MinValue", MinValue);
			sw.WriteField("MinGenDelta", MinGenDelta);
			sw.WriteField("MaxGenDelta", MaxGenDelta);
			sw.WriteField("UsePotential", UsePotential, false);
			sw.WriteField("MaxPotential", MaxPotential);
			sw.WriteField("Default", Default);
			if (StatTags != null)
			{
				sw.WriteObject("StatTags");
				sw.WriteField("Count", StatTags.Count);
				for (int i = 0; i < StatTags.Count; i++)
					if (StatTags[i] == null)
						continue;
					else if (StatTags[i].StatTag_ObjectID != 0)
						sw.WriteField("StatTags[" + i + "].ObjectID", StatTags[i].StatTag_ObjectID);
					else
					{
						sw.WriteField("StatTags[" + i + "].Hash", StatTags[i].GetHashCode());
						if (!sw.ObjSet.Contains(StatTags[i].GetHashCode()))
						{
							StatTags[i].Serialize(sw, "StatTags[" + i + "]");
							sw.ObjSet.Add(StatTags[i].GetHashCode());
						}
					}
				sw.WriteEndObject("StatTags");
			}
			if (TokenType != null)
			{
				if (TokenType.ConditionTokenType_ObjectID != 0)
					sw.WriteField("TokenType.ObjectID", TokenType.ConditionTokenType_ObjectID);
				else
				{
					sw.WriteField("TokenType.Hash", TokenType.GetHashCode());
					if (!sw.ObjSet.Contains(TokenType.GetHashCode()))
					{
						TokenType.Serialize(sw, "TokenType");
						sw.ObjSet.Add(TokenType.GetHashCode());
					}
				}
			}

			if (MaxValueStat != null)
			{
				if (MaxValueStat.StatType_ObjectID != 0)
					sw.WriteField("MaxValueStat.ObjectID", MaxValueStat.StatType_ObjectID);
				else
				{
					sw.WriteField("MaxValueStat.Hash", MaxValueStat.GetHashCode());
					if (!sw.ObjSet.Contains(MaxValueStat.GetHashCode()))
					{
						MaxValueStat.Serialize(sw, "MaxValueStat");
						sw.ObjSet.Add(MaxValueStat.GetHashCode());
					}
				}
			}

			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when the text has no root or the named child is missing or empty. When
		/// ClassID differs from the expected marker, it still returns a new StatType left at its
		/// constructor defaults. isStatic is passed down so static objects can register themselves.
		/// </summary>
		public static StatType Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "StatType";
			using (GStringReader sr = new GStringReader(data))
				if (sr.RootObject != null)
				{
					ReadItem si = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (si != null && si.Fields != null && si.Fields.Count > 0)
						{
							StatType obj = new StatType();
							if (si.ReadInt64("ClassID") == 8582659573457231557)
								obj.Deserialize(si, isStatic);

							return obj;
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

			return null;
		}

		/// <summary>
		/// Resets the references first, so a null sr leaves an empty tag list and null TokenType
		/// and MaxValueStat. With isStatic set and a StaticObjectID present, the object records
		/// that ID and adds itself to AllStaticObjects, unless the ID is zero or already taken.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			StatTags = new List<StatTag>();
			TokenType = null;
			MaxValueStat = null;

			if (sr != null)
			{
				int hashCode = 0;
				long staticID = 0;
				ReadItem objs = null;

				if (sr.Exists("StaticObjectID") & isStatic)
				{
					this.StatType_ObjectID = sr.ReadInt64("StaticObjectID");
					if (this.StatType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.StatType_ObjectID))
						ClassCreator.AllStaticObjects[this.StatType_ObjectID] = this;
				}

				// The scalars are read without Exists checks, unlike LoadMod, so each field takes
				// whatever the reader returns for its key.
				ID = sr.ReadInt64("ID");
				Name_TagID = sr.ReadInt64("Name");
				Description_TagID = sr.ReadInt64("Description");
				MaxValue = sr.ReadInt32("MaxValue");
				MinValue = sr.ReadInt32("MinValue");
				MinGenDelta = sr.ReadInt32("MinGenDelta");
				MaxGenDelta = sr.ReadInt32("MaxGenDelta");
				UsePotential = sr.ReadBoolean("UsePotential");
				MaxPotential = sr.ReadInt32("MaxPotential");
				Default = sr.ReadInt32("Default");
				objs = sr.ReadObject("StatTags");
				if (objs != null)
				{
					// The list is preallocated with count nulls, so a slot with no ObjectID, Hash
					// or nested entry stays null, matching how Serialize skips nulls. A static ID
					// not in StaticObjects also leaves the slot null. A hash the StringReader
					// already knows reuses that instance; otherwise a new tag is read from the
					// nested item and registered under the hash afterwards.
					int count = objs.ReadInt32("Count");
					StatTags = new List<StatTag>(new StatTag[count]);
					for (int i = 0; i < count; i++)
					{
						if (objs.Exists("StatTags[" + i + "].ObjectID"))
						{
							staticID = objs.ReadInt64("StatTags[" + i + "].ObjectID");
							if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
								StatTags[i] = (StatTag)ClassCreator.StaticObjects[staticID];
						}
						else if (objs.Exists("StatTags[" + i + "]") || objs.Exists("StatTags[" + i + "].Hash"))
						{
							hashCode = objs.ReadInt32("StatTags[" + i + "].Hash");
							if (hashCode != 0 && objs.StringReader.Exists(hashCode))
								StatTags[i] = (StatTag)objs.StringReader.Objects[hashCode];
							else
							{
								StatTags[i] = new StatTag();
								ReadItem temp = objs.ReadObject("StatTags[" + i + "]");
								StatTags[i].Deserialize(temp, isStatic);
								if (hashCode != 0) objs.StringReader.Objects[hashCode] = StatTags[i];
							}
						}
					}
				}

				// TokenType and MaxValueStat resolve in the same order as list entries: ObjectID
				// first, then a hash shared through sr.StringReader, then a nested object.
				if (sr.Exists("TokenType.ObjectID"))
				{
					staticID = sr.ReadInt64("TokenType.ObjectID");
					if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						TokenType = (ConditionTokenType)ClassCreator.StaticObjects[staticID];
				}
				else if (sr.Exists("TokenType") || sr.Exists("TokenType.Hash"))
				{
					hashCode = sr.ReadInt32("TokenType.Hash");
					if (hashCode != 0 && sr.StringReader.Exists(hashCode))
						TokenType = (ConditionTokenType)sr.StringReader.Objects[hashCode];
					else
					{
						TokenType = new ConditionTokenType();
						ReadItem temp = sr.ReadObject("TokenType");
						TokenType.Deserialize(temp, isStatic);
					    if (hashCode != 0) sr.StringReader.Objects[hashCode] = TokenType;
					}
				}

				// A nested MaxValueStat recurses into this method with the same isStatic flag, so
				// it can register itself as a static object too.
				if(sr.Exists("MaxValueStat.ObjectID"))
				{
					staticID = sr.ReadInt64("MaxValueStat.ObjectID");
					if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						MaxValueStat = (StatType)ClassCreator.StaticObjects[staticID];
				}
				else if (sr.Exists("MaxValueStat") || sr.Exists("MaxValueStat.Hash"))
				{
					hashCode = sr.ReadInt32("MaxValueStat.Hash");
					if (hashCode != 0 && sr.StringReader.Exists(hashCode))
						MaxValueStat = (StatType)sr.StringReader.Objects[hashCode];
					else
					{
						MaxValueStat = new StatType();
						ReadItem temp = sr.ReadObject("MaxValueStat");
						MaxValueStat.Deserialize(temp, isStatic);
						if (hashCode != 0) sr.StringReader.Objects[hashCode] = MaxValueStat;
					}
				}			
			}
		}
	}
}
