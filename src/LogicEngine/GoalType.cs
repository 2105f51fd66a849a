/*
 * Defines a goal template that holds a goal kind, a numeric value, two flags and a list of related
 * assets, and builds a runtime Goal object from itself through CreateGoal. Most of the code moves
 * this state in and out of five formats: a dictionary pack list (Pack/UnPack), a compact binary
 * stream, a tagged binary stream that tolerates unknown fields, an item stream (Save/Load), and a
 * text format (Serialize/Deserialize, LoadMod, InitMod). In each format an asset that counts as
 * static is written as a reference into ClassCreator's static tables. Any other asset seen twice
 * is written in full once and referred to afterwards by a hash or a pack number. Each writer has a
 * matching reader, and the compact binary reader depends on the exact field order, so a new field
 * must be added to both sides together.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
	public class GoalType : Asset, IPackable, IClonable
	{
		/// <summary>
		/// Invoked by the parameterless constructor, so it fires for instances built by UnPack,
		/// DeserializeObject, DeserializeObjectVersionSafe and the static Deserialize; the copy
		/// constructor does not call it, so clones are not reported.
		/// </summary>
		public static Action<GoalType> OnObjectCreated;

		/// <summary>
		/// Number that Global.AddItem returned for this object in the last Pack pass; reused as a
		/// back-reference when the same object is met again in that pass.
		/// </summary>
		public int Pack_Num;

		/// <summary>
		/// ID of the pack pass that last wrote this object; Pack compares it with the current pass
		/// ID to detect a repeat.
		/// </summary>
		public long Pack_ID;

		/// <summary>
		/// Exposed as Static_ObjectID; a nonzero value makes writers emit a reference instead of
		/// the data. In this class it is set only by Deserialize when isStatic is true.
		/// </summary>
		public long GoalType_ObjectID;

		public int Value;

		public eGoalType Type;

		public bool Spend;

		public bool ShowMarker;

		/// <summary>
		/// Starts empty, but several readers set it to null (a -1 count, or a null source list in
		/// the copy constructor), and the writers keep null distinct from empty.
		/// </summary>
		public List<Asset> GoalAssets = new List<Asset>();

		/// <summary>
		/// Chooses the Goal subclass from Type and hands it this template; a Type with no case here
		/// returns null, so callers must handle a null result.
		/// </summary>
		public Goal CreateGoal()
		{
			switch (Type)
			{
			case eGoalType.CompleteLocation:
				return new LocationGoal(this);
			case eGoalType.CompleteAnyLocation:
				return new AnyLocationGoal(this);
			case eGoalType.WinEncounter:
				return new WinEncounterGoal(this);
			case eGoalType.CollectItems:
				return new ItemGoal(this);
			case eGoalType.KillCreatures:
				return new KillCreatureGoal(this);
			case eGoalType.ConsumeItem:
				return new ConsumeItemGoal(this);
			}
			return null;
		}

		public override string EditorObjectName { get; set; }

		/// <summary>
		/// Pack treats this ID as a reference only when it is nonzero and present in
		/// ClassCreator.StaticObjects; the binary writers only check that it is nonzero.
		/// </summary>
		public override long Static_ObjectID => GoalType_ObjectID;

		public GoalType()
		{
			if (OnObjectCreated != null)
			{
				OnObjectCreated(this);
			}
		}

		/// <summary>
		/// Always passes false for goInDeep to the base, whatever the caller asked for.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}

		~GoalType()
		{
		}

		/// <summary>
		/// Copies ID too, so both objects share one identity, and assigns GoalAssets by reference,
		/// so a later change to the list through either object shows in both. Name and Description
		/// tags are left as they are, and a null argument changes nothing.
		/// </summary>
		public void CopyFrom(GoalType obj)
		{
			if (obj != null)
			{
				ID = obj.ID;
				Value = obj.Value;
				Type = obj.Type;
				Spend = obj.Spend;
				ShowMarker = obj.ShowMarker;
				GoalAssets = obj.GoalAssets;
			}
		}

		public GoalType(GoalType obj)
		{
			if (obj != null)
			{
				// The copy gets a fresh ID from Uin.NewUIN; GoalType_ObjectID, Pack_Num and
				// Pack_ID are not copied, so the copy's Static_ObjectID is 0 and writers treat it
				// as an ordinary object written in full.
				ID = Uin.NewUIN;
				Name_TagID = obj.Name_TagID;
				Description_TagID = obj.Description_TagID;
				Value = obj.Value;
				Type = obj.Type;
				Spend = obj.Spend;
				ShowMarker = obj.ShowMarker;
				if (obj.GoalAssets != null)
				{
					// New list holding the same element references in the same positions, null
					// entries included; the elements themselves are not cloned.
					GoalAssets = new List<Asset>();
					for (int i = 0; i < obj.GoalAssets.Count; i++)
					{
						if (obj.GoalAssets[i] != null)
						{
							if (ClassCreator.StaticObjects.ContainsKey(obj.GoalAssets[i].Static_ObjectID))
							{
								GoalAssets.Add(obj.GoalAssets[i]);
							}
							else
							{
								GoalAssets.Add(obj.GoalAssets[i]);
							}
						}
						else
						{
							GoalAssets.Add(null);
						}
					}
				}
				else
				{
					GoalAssets = null;
				}
			}
		}

		/// <summary>
		/// Own fields go back to their defaults before base.Clear; the list instance is emptied
		/// rather than replaced, so anyone sharing it (for example through CopyFrom) sees it empty
		/// as well.
		/// </summary>
		public override void Clear()
		{
			Value = 0;
			Type = eGoalType.CompleteLocation;
			Spend = false;
			ShowMarker = false;
			if (GoalAssets != null)
			{
				GoalAssets.Clear();
			}
			base.Clear();
		}

		public GoalType Clone()
		{
			return new GoalType(this);
		}

		public object CloneObject()
		{
			return new GoalType(this);
		}

		public Asset CloneParent()
		{
			return new GoalType(this);
		}

		/// <summary>
		/// Each call starts a new pass keyed by the current tick count, so Pack_ID marks left by
		/// earlier passes do not match and every object is written again.
		/// </summary>
		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
			long pID = DateTime.Now.Ticks;
			Pack(list, pID);
			return list;
		}

		/// <summary>
		/// Three cases in order: a registered static object returns "GoalType#" plus its static ID;
		/// an object already written in this pass returns "GoalType#" plus its Pack_Num; anything
		/// else appends a new dictionary and returns its number. For example, a second Pack call
		/// with the same packID returns the same string as the first and appends nothing.
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string typeName = GetType().Name;
			if (Static_ObjectID != 0L && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			{
				return typeName + "#" + Static_ObjectID;
			}
			if (Pack_ID == packID)
			{
				return typeName + "#" + Pack_Num;
			}
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			// The number and pass ID are recorded before fields and nested assets are packed, so a
			// cycle that leads back to this object yields a back-reference instead of recursing
			// again.
			int packNum = (Pack_Num = Global.AddItem(packList, dictionary));
			Pack_ID = packID;
			dictionary["Pack_Num"] = packNum;
			dictionary["ID"] = ID.ToString();
			// The key is written only when the resolved Name text is non-null, but the value
			// stored is the tag ID as a string; Description works the same way.
			if (Name != null)
			{
				dictionary["Name"] = Name_TagID.ToString();
			}
			if (Description != null)
			{
				dictionary["Description"] = Description_TagID.ToString();
			}
			// Default values (0 and false) are left out; UnPack starts from a new instance, where
			// missing keys already hold those defaults, so they still come back.
			if (Value != 0)
			{
				dictionary["Value"] = Value;
			}
			if (Type != 0)
			{
				dictionary["Type"] = Type;
			}
			if (Spend)
			{
				dictionary["Spend"] = Spend;
			}
			if (ShowMarker)
			{
				dictionary["ShowMarker"] = ShowMarker;
			}
			if (GoalAssets != null)
			{
				List<object> list = new List<object>();
				foreach (Asset goalAsset in GoalAssets)
				{
					// Each element's Pack result is stored in list order.
					list.Add(goalAsset.Pack(packList, packID));
				}
				dictionary["GoalAssets"] = list;
			}
			return typeName + "#" + packNum;
		}

		/// <summary>
		/// The root object sits at index 0 of the pack list, and a fresh table of already-built
		/// objects is used for each call.
		/// </summary>
		public static GoalType UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> dictionary = new Dictionary<int, object>();
				return (GoalType)UnPack(packList, 0L, dictionary);
			}
			return null;
		}

		/// <summary>
		/// An id with nonzero upper 32 bits is a static object ID looked up in
		/// ClassCreator.StaticObjects; otherwise it is an index into packList. For example, id 2
		/// reads packList[2], while 0x100000005 goes to the static lookup. An unknown static ID or
		/// an index past the end of the list returns null.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if (id >> 32 != 0L)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
				{
					return ClassCreator.StaticObjects[id];
				}
			}
			else
			{
				int index = (int)id;
				if (objList.TryGetValue(index, out var value))
				{
					return value;
				}
				if (index < packList.Count)
				{
					Dictionary<string, object> dictionary = packList[index];
					GoalType goalType = new GoalType();
					// Registered before any field is read, so nested entries that point back to
					// this index resolve to this same instance.
					objList[index] = goalType;
					if (dictionary.TryGetValue("Pack_Num", out value))
					{
						goalType.Pack_Num = Convert.ToInt32(value);
					}
					if (dictionary.TryGetValue("ID", out value))
					{
						goalType.ID = Convert.ToInt64(value);
					}
					if (dictionary.TryGetValue("Name", out value))
					{
						goalType.Name_TagID = Convert.ToInt64(value);
					}
					if (dictionary.TryGetValue("Description", out value))
					{
						goalType.Description_TagID = Convert.ToInt64(value);
					}
					if (dictionary.TryGetValue("Value", out value))
					{
						goalType.Value = Convert.ToInt32(value);
					}
					// Pack stored the enum value itself, whose string form is its name, so parsing
					// by name round-trips; if the parse fails, Enum.TryParse sets the result to
					// the enum's default value, replacing the initial CompleteLocation.
					if (dictionary.TryGetValue("Type", out value))
					{
						eGoalType result = eGoalType.CompleteLocation;
						if (dictionary.TryGetValue("Type", out value))
						{
							Enum.TryParse(Convert.ToString(value), out result);
						}
						goalType.Type = result;
					}
					if (dictionary.TryGetValue("Spend", out value))
					{
						goalType.Spend = Convert.ToBoolean(value);
					}
					if (dictionary.TryGetValue("ShowMarker", out value))
					{
						goalType.ShowMarker = Convert.ToBoolean(value);
					}
					if (dictionary.TryGetValue("GoalAssets", out value))
					{
						// The entry is cast to List<object>, the type Pack stores; each item is
						// resolved through ClassCreator.UnPack with the same objList, so shared
						// objects stay shared.
						List<object> list = (List<object>)value;
						goalType.GoalAssets = new List<Asset>(list.Count);
						foreach (object item in list)
						{
							goalType.GoalAssets.Add((Asset)ClassCreator.UnPack(item, packList, objList));
						}
					}
					return goalType;
				}
			}
			return null;
		}

		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		/// <summary>
		/// The Zip variants compress the whole buffer, leading type name included; read it back
		/// with the matching Zip deserializers.
		/// </summary>
		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		public override byte[] SerializeBin()
		{
			using (GBufferWriter GBw = new GBufferWriter())
			{
				SerializeBin(GBw);
				return GBw.ToArray();
			}
		}

		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter GBw = new GBufferWriter())
			{
				SerializeBin(GBw);
				return Utils.CompressData(GBw.ToArray());
			}
		}

		/// <summary>
		/// Compact layout: type name, ID, Name tag, Description tag, Value, Type as int, Spend,
		/// ShowMarker, then the asset count, with -1 for a null list. DeserializeBin(GBufferReader)
		/// reads these back in exactly this order, so any change must be made there too.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("GoalType");
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			bw.Write(Value);
			bw.Write((int)Type);
			bw.Write(Spend);
			bw.Write(ShowMarker);
			if (GoalAssets == null)
			{
				bw.Write(-1);
				return;
			}
			bw.Write(GoalAssets.Count);
			for (int i = 0; i < GoalAssets.Count; i++)
			{
				// Per element: -1 for null, -2 followed by the static ID, otherwise the HashID,
				// followed by the asset's own data the first time this writer sees that HashID.
				// For example, [A, null, A], with A non-static with HashID h, writes 3, h, A's
				// data, -1, h.
				if (GoalAssets[i] == null)
				{
					bw.Write(-1);
				}
				else
				{
					if (GoalAssets[i].Static_ObjectID != 0L)
					{
						bw.Write(-2);
						bw.Write(GoalAssets[i].Static_ObjectID);
						continue;
					}
					int hashID = GoalAssets[i].HashID;
					bw.Write(hashID);
					if (!bw.ContainSavedObject(hashID))
					{
						// The HashID is marked before recursing, so a cycle that leads back to
						// this asset writes only its HashID.
						bw.AddToSaveObject(hashID);
						GoalAssets[i].SerializeBin(bw);
					}
				}
			}
		}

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
			using (GBufferWriter GBw = new GBufferWriter())
			{
				SerializeBinVersionSafe(GBw);
				return GBw.ToArray();
			}
		}

		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter GBw = new GBufferWriter())
			{
				SerializeBinVersionSafe(GBw);
				return Utils.CompressData(GBw.ToArray());
			}
		}

		/// <summary>
		/// Tagged layout: type name, field count 8, then for each field a key hash, a name/type
		/// hash, an end-offset slot and the value. The reader loops exactly the stored count, so
		/// the count must match the number of blocks written.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("GoalType");
			bw.Write(8);
			// Key hash built from fixed constants; the static constructor registers the same pair,
			// so the two must change together.
			bw.Write(Utils.GetHash(3854986338613201393L, 8L));
			bw.Write(Utils.GetHash("ID", "long"));
			// The slot first holds a placeholder; after the value is written the writer seeks
			// back, overwrites it with the end offset and returns to the end. If the slot sits at
			// offset P and the value ends at E, P finally holds E, so a reader that does not know
			// the field can jump straight to E.
			int position = bw.Position;
			bw.Write(position);
			bw.Write(ID);
			int endPosition = bw.Position;
			bw.Position = position;
			bw.Write(endPosition);
			bw.Position = endPosition;
			bw.Write(Utils.GetHash(8034326776488789977L, 8L));
			bw.Write(Utils.GetHash("Name", "long"));
			position = bw.Position;
			bw.Write(position);
			bw.Write(Name_TagID);
			endPosition = bw.Position;
			bw.Position = position;
			bw.Write(endPosition);
			bw.Position = endPosition;
			bw.Write(Utils.GetHash(1699941084605888104L, 8L));
			bw.Write(Utils.GetHash("Description", "long"));
			position = bw.Position;
			bw.Write(position);
			bw.Write(Description_TagID);
			endPosition = bw.Position;
			bw.Position = position;
			bw.Write(endPosition);
			bw.Position = endPosition;
			bw.Write(Utils.GetHash(3897600676213108405L, 1L));
			bw.Write(Utils.GetHash("Value", "int"));
			position = bw.Position;
			bw.Write(position);
			bw.Write(Value);
			endPosition = bw.Position;
			bw.Position = position;
			bw.Write(endPosition);
			bw.Position = endPosition;
			bw.Write(Utils.GetHash(5699834234433277729L, 6276295007808884545L));
			bw.Write(Utils.GetHash("Type", "eGoalType"));
			position = bw.Position;
			bw.Write(position);
			bw.Write((int)Type);
			endPosition = bw.Position;
			bw.Position = position;
			bw.Write(endPosition);
			bw.Position = endPosition;
			bw.Write(Utils.GetHash(7938064215716309292L, 3L));
			bw.Write(Utils.GetHash("Spend", "bool"));
			position = bw.Position;
			bw.Write(position);
			bw.Write(Spend);
			endPosition = bw.Position;
			bw.Position = position;
			bw.Write(endPosition);
			bw.Position = endPosition;
			bw.Write(Utils.GetHash(2248857177324432735L, 3L));
			bw.Write(Utils.GetHash("ShowMarker", "bool"));
			position = bw.Position;
			bw.Write(position);
			bw.Write(ShowMarker);
			endPosition = bw.Position;
			bw.Position = position;
			bw.Write(endPosition);
			bw.Position = endPosition;
			bw.Write(Utils.GetHash(2259958815049095396L, 7313750817654571989L));
			bw.Write(Utils.GetHash("GoalAssets", "List<Asset>"));
			position = bw.Position;
			bw.Write(position);
			// Same -1/-2/HashID markers as the compact format, but nested assets are written with
			// their tagged writer.
			if (GoalAssets == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(GoalAssets.Count);
				for (int i = 0; i < GoalAssets.Count; i++)
				{
					if (GoalAssets[i] == null)
					{
						bw.Write(-1);
					}
					else
					{
						if (GoalAssets[i].Static_ObjectID != 0L)
						{
							bw.Write(-2);
							bw.Write(GoalAssets[i].Static_ObjectID);
							continue;
						}
						int hashID = GoalAssets[i].HashID;
						bw.Write(hashID);
						if (!bw.ContainSavedObject(hashID))
						{
							bw.AddToSaveObject(hashID);
							GoalAssets[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// This end offset covers the whole list, nested assets included, so a reader that
			// skips the field skips the entire list.
			endPosition = bw.Position;
			bw.Position = position;
			bw.Write(endPosition);
			bw.Position = endPosition;
		}

		/// <summary>
		/// Does nothing when the file does not exist; the other file readers below behave the same
		/// way.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// Reads and discards the leading type name written by SerializeBin without checking it,
		/// then reads the fields.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using GBufferReader br = new GBufferReader(data);
			br.ReadString();
			DeserializeBin(br);
		}

		public override void DeserializeBinZip(byte[] data)
		{
			using GBufferReader br = new GBufferReader(Utils.DecompressData(data));
			br.ReadString();
			DeserializeBin(br);
		}

		/// <summary>
		/// Expects the reader to be positioned just past the type name.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			Value = br.ReadInt32();
			Type = (eGoalType)br.ReadInt32();
			Spend = br.ReadBool();
			ShowMarker = br.ReadBool();
			int hashId = 0;
			int count = 0;
			count = br.ReadInt32();
			// A -1 count restores a null list; returning early is fine here because the list is
			// the last field.
			if (count == -1)
			{
				GoalAssets = null;
				return;
			}
			GoalAssets = new List<Asset>();
			for (int i = 0; i < count; i++)
			{
				// -2 is followed by a static ID, and a zero or unknown ID gives a null entry. A
				// HashID already read gives the same instance again. Otherwise a type name is read
				// and an instance created from it.
				hashId = br.ReadInt32();
				if (hashId != -1)
				{
					if (hashId == -2)
					{
						long key = br.ReadInt64();
						if (key != 0L && ClassCreator.StaticObjects.ContainsKey(key))
						{
							GoalAssets.Add((Asset)ClassCreator.StaticObjects[key]);
						}
						else
						{
							GoalAssets.Add(null);
						}
					}
					else if (br.ContainReadObject(hashId))
					{
						GoalAssets.Add((Asset)br.GetReadObject(hashId));
					}
					else
					{
						Asset asset = ClassCreator.Create(br.ReadString()) as Asset;
						if (asset != null)
						{
							// Registered before its own data is read, so references to the same
							// HashID inside it resolve to this instance.
							br.AddToReadObject(hashId, asset);
							asset.DeserializeBin(br);
						}
						GoalAssets.Add(asset);
					}
				}
				else
				{
					GoalAssets.Add(null);
				}
			}
		}

		/// <summary>
		/// Skips the type name and fills a new instance; the name is not checked against GoalType.
		/// </summary>
		public static GoalType DeserializeObject(byte[] data)
		{
			using GBufferReader br = new GBufferReader(data);
			br.ReadString();
			return DeserializeObject(br);
		}

		public static GoalType DeserializeObject(GBufferReader br)
		{
			GoalType goalType = new GoalType();
			goalType.DeserializeBin(br);
			return goalType;
		}

		/// <summary>
		/// Reads the field count and dispatches each field; any exception ends reading, is logged
		/// through Error.AddError, and makes the method return false, leaving fields read before
		/// the failure set.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				int fieldCount = br.ReadInt32();
				for (int i = 0; i < fieldCount; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception ex)
			{
				result = false;
				Error.AddError(ex.Message);
			}
			return result;
		}

		/// <summary>
		/// Reads one field's value; it is called with the reader just past that field's end-offset
		/// slot and must consume exactly the value.
		/// </summary>
		private delegate void DReadGoalTypeField(GBufferReader br, GoalType obj);

		/// <summary>
		/// Shared by all instances and filled once by the static constructor.
		/// </summary>
		private static Dictionary<string, DReadGoalTypeField> ReadField;

		static GoalType()
		{
			ReadField = new Dictionary<string, DReadGoalTypeField>();
			// Each reader is stored under two keys, the name/type hash and the constant-key hash,
			// matching the two hashes the writer emits per field, so a field is found through
			// either one.
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8L)] = delegate(GBufferReader br, GoalType obj)
			{
				obj.ID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8L)] = delegate(GBufferReader br, GoalType obj)
			{
				obj.Name_TagID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8L)] = delegate(GBufferReader br, GoalType obj)
			{
				obj.Description_TagID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Value", "int")] = ReadField[Utils.GetHash(3897600676213108405L, 1L)] = delegate(GBufferReader br, GoalType obj)
			{
				obj.Value = br.ReadInt32();
			};
			ReadField[Utils.GetHash("Type", "eGoalType")] = ReadField[Utils.GetHash(5699834234433277729L, 6276295007808884545L)] = delegate(GBufferReader br, GoalType obj)
			{
				obj.Type = (eGoalType)br.ReadInt32();
			};
			ReadField[Utils.GetHash("Spend", "bool")] = ReadField[Utils.GetHash(7938064215716309292L, 3L)] = delegate(GBufferReader br, GoalType obj)
			{
				obj.Spend = br.ReadBool();
			};
			ReadField[Utils.GetHash("ShowMarker", "bool")] = ReadField[Utils.GetHash(2248857177324432735L, 3L)] = delegate(GBufferReader br, GoalType obj)
			{
				obj.ShowMarker = br.ReadBool();
			};
			// Mirrors the compact list reader, but nested assets are read with
			// DeserializeBinVersionSafe.
			ReadField[Utils.GetHash("GoalAssets", "List<Asset>")] = ReadField[Utils.GetHash(2259958815049095396L, 7313750817654571989L)] = delegate(GBufferReader br, GoalType obj)
			{
				int hashId = 0;
				int count = 0;
				count = br.ReadInt32();
				if (count == -1)
				{
					obj.GoalAssets = null;
				}
				else
				{
					obj.GoalAssets = new List<Asset>();
					for (int i = 0; i < count; i++)
					{
						hashId = br.ReadInt32();
						if (hashId == -1)
						{
							obj.GoalAssets.Add(null);
						}
						else if (hashId == -2)
						{
							long key = br.ReadInt64();
							if (key != 0L && ClassCreator.StaticObjects.ContainsKey(key))
							{
								obj.GoalAssets.Add((Asset)ClassCreator.StaticObjects[key]);
							}
							else
							{
								obj.GoalAssets.Add(null);
							}
						}
						else if (br.ContainReadObject(hashId))
						{
							obj.GoalAssets.Add((Asset)br.GetReadObject(hashId));
						}
						else
						{
							Asset asset = ClassCreator.Create(br.ReadString()) as Asset;
							if (asset != null)
							{
								br.AddToReadObject(hashId, asset);
								asset.DeserializeBinVersionSafe(br);
							}
							obj.GoalAssets.Add(asset);
						}
					}
				}
			};
		}

		/// <summary>
		/// Lookup order: key hash first, then the name hash (logging a notice), otherwise log and
		/// seek to the stored end offset so the next field starts in the right place. For example,
		/// a block whose hashes are both unknown is passed over by jumping to its end offset.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashId = br.ReadString();
			string hashName = br.ReadString();
			int nextPosition = br.ReadInt32();
			if (ReadField.ContainsKey(hashId))
			{
				ReadField[hashId](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashID GoalType." + hashName + " not found. Try load by hashName...");
			if (ReadField.ContainsKey(hashName))
			{
				ReadField[hashName](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashName GoalType." + hashName + " not found. Goto next field.");
			br.Position = nextPosition;
		}

		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}

		/// <summary>
		/// Skips the leading type name before reading the fields; the other byte-array and file
		/// variants do the same.
		/// </summary>
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using GBufferReader br = new GBufferReader(data);
			br.ReadString();
			DeserializeBinVersionSafe(br);
		}

		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using GBufferReader br = new GBufferReader(Utils.DecompressData(data));
			br.ReadString();
			DeserializeBinVersionSafe(br);
		}

		public static GoalType DeserializeObjectVersionSafe(byte[] data)
		{
			using GBufferReader br = new GBufferReader(data);
			br.ReadString();
			return DeserializeObjectVersionSafe(br);
		}

		public static GoalType DeserializeObjectVersionSafe(GBufferReader br)
		{
			GoalType goalType = new GoalType();
			goalType.DeserializeBinVersionSafe(br);
			return goalType;
		}

		/// <summary>
		/// Counts the progress steps Save will write: MaxValue++ for the object's open and end
		/// items, and one step for each item Save emits. The conditions mirror Save (same defaults,
		/// same Asset_ObjectID and hash-code checks), so the two must change together or the
		/// progress total will not match.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (ID != 0L)
			{
				pc.IncMax();
			}
			if (Name_TagID != 0L)
			{
				pc.IncMax();
			}
			if (Description_TagID != 0L)
			{
				pc.IncMax();
			}
			if (Value != 0)
			{
				pc.IncMax();
			}
			if (Type != 0)
			{
				pc.IncMax();
			}
			if (Spend)
			{
				pc.IncMax();
			}
			if (ShowMarker)
			{
				pc.IncMax();
			}
			if (GoalAssets != null)
			{
				// Two steps cover the list's open item and its Count item. Each static, repeated
				// or null element adds one step, each first-seen element adds its own full count,
				// and the step after the loop covers the list's end item.
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < GoalAssets.Count; i++)
				{
					if (GoalAssets[i] != null)
					{
						if (GoalAssets[i].Asset_ObjectID != 0L)
						{
							pc.IncMax();
						}
						else if (!pc.ObjSet.Contains(GoalAssets[i].GetHashCode()))
						{
							pc.ObjSet.Add(GoalAssets[i].GetHashCode());
							GoalAssets[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax();
						}
					}
					else
					{
						pc.IncMax();
					}
				}
				pc.IncMax();
			}
			pc.MaxValue++;
		}

		/// <summary>
		/// Counts progress first when a tracker is given, builds the whole output in memory through
		/// FileStringSaver, then writes the bytes to the file in one call.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			byte[] data = null;
			using (FileStringSaver fileStringSaver = new FileStringSaver(prg))
			{
				// The object's own hash code, as unsigned text, becomes the root hash.
				Save(fileStringSaver, "GoalType", "7E161C48CA0117F8", ((uint)GetHashCode()).ToString());
				data = fileStringSaver.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}

		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			using FileStringSaver fs = new FileStringSaver(fileName, prg);
			Save(fs, "GoalType", "7E161C48CA0117F8", ((uint)GetHashCode()).ToString());
		}

		/// <summary>
		/// Writes an 'O' open item, one 'P' item for each field that differs from its default, the
		/// asset list, and a closing 'E' item. With an empty objID, as for nested objects, the open
		/// item carries no class or field IDs. Load dispatches on these FieldIDs, so they must stay
		/// fixed.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
			{
				fs.Write(new FSItem('O')
				{
					Name = objName,
					FieldType = "Class",
					ClassID = "7E161C48CA0117F8",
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
				});
			}
			if (ID != 0L)
			{
				fs.Write(new FSItem('P')
				{
					Name = "ID",
					FieldType = "Long",
					FieldID = "357FA9A67F0609F1",
					Value = ID.ToString()
				});
			}
			if (Name_TagID != 0L)
			{
				fs.Write(new FSItem('P')
				{
					Name = "Name",
					FieldType = "Long",
					FieldID = "6F7FA9A2B20607D9",
					Value = Name_TagID.ToString()
				});
			}
			if (Description_TagID != 0L)
			{
				fs.Write(new FSItem('P')
				{
					Name = "Description",
					FieldType = "Long",
					FieldID = "17976768E706B668",
					Value = Description_TagID.ToString()
				});
			}
			if (Value != 0)
			{
				fs.Write(new FSItem('P')
				{
					Name = "Value",
					FieldType = "Int",
					FieldID = "36170F2A26012EB5",
					Value = Value.ToString()
				});
			}
			// Written as the enum name with the enum class ID; Load accepts the value only when
			// both FieldType and ClassID match.
			if (Type != 0)
			{
				fs.Write(new FSItem('P')
				{
					Name = "Type",
					FieldID = "4F19E10986018F21",
					FieldType = "Enum",
					ClassID = "5719E10E6E018F41",
					Value = Type.ToString()
				});
			}
			if (Spend)
			{
				fs.Write(new FSItem('P')
				{
					Name = "Spend",
					FieldType = "Bool",
					FieldID = "6E29AB58B602A92C",
					Value = Spend.ToString()
				});
			}
			if (ShowMarker)
			{
				fs.Write(new FSItem('P')
				{
					Name = "ShowMarker",
					FieldType = "Bool",
					FieldID = "1F358BB01502AD5F",
					Value = ShowMarker.ToString()
				});
			}
			if (GoalAssets != null)
			{
				fs.Write(new FSItem('O')
				{
					Name = "GoalAssets",
					FieldID = "1F5CFC918A0398E4",
					ListType = "List",
					FieldType = "Class",
					ClassID = "657FA99E660603D5",
					Hash = ((uint)GoalAssets.GetHashCode()).ToString()
				});
				fs.Write(new FSItem('P')
				{
					Name = "Count",
					FieldType = "Int",
					Value = GoalAssets.Count.ToString()
				});
				// Elements are written as a static reference, a full nested object for the first
				// occurrence of a hash code, a hash-only item for a repeat, or the value "null".
				// fs.ObjSet spans the whole save, so [A, A] writes A in full as GoalAssets[0] and
				// only A's hash for GoalAssets[1].
				for (int i = 0; i < GoalAssets.Count; i++)
				{
					if (GoalAssets[i] != null)
					{
						if (GoalAssets[i].Asset_ObjectID != 0L)
						{
							fs.Write(new FSItem('P')
							{
								Name = "GoalAssets[" + i + "]",
								StaticID = GoalAssets[i].Asset_ObjectID.ToString()
							});
						}
						else if (!fs.ObjSet.Contains(GoalAssets[i].GetHashCode()))
						{
							fs.ObjSet.Add(GoalAssets[i].GetHashCode());
							GoalAssets[i].Save(fs, "GoalAssets[" + i + "]", "", ((uint)GoalAssets[i].GetHashCode()).ToString());
						}
						else
						{
							fs.Write(new FSItem('P')
							{
								Name = "GoalAssets[" + i + "]",
								Hash = ((uint)GoalAssets[i].GetHashCode()).ToString()
							});
						}
					}
					else
					{
						fs.Write(new FSItem('P')
						{
							Name = "GoalAssets[" + i + "]",
							Value = "null"
						});
					}
				}
				fs.Write(new FSItem('E')
				{
					Name = "GoalAssets",
					FieldID = "1F5CFC918A0398E4"
				});
			}
			fs.Write(new FSItem('E')
			{
				Name = objName,
				FieldID = objID
			});
		}

		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using FileStringLoader sr = new FileStringLoader(File.ReadAllBytes(fileName), prg);
				Load(sr);
			}
		}

		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using FileStringLoader sr = new FileStringLoader(fileName, prg);
				Load(sr);
			}
		}

		/// <summary>
		/// Reads items until an 'E' item, which closes this object, and dispatches each one on its
		/// FieldID; unknown IDs are ignored. When the ID matches but the FieldType or class does
		/// not, the value is skipped by reading until an 'E' item with that field's ID or the end
		/// of the file.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem current = sr.Read();
				if (current.Mode == 'E')
				{
					break;
				}
				switch (current.FieldID)
				{
				case "357FA9A67F0609F1":
				{
					FSItem item = current;
					if (current.FieldType == "Long")
					{
						if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1")
						{
							break;
						}
						ID = item.AsLong();
					}
					else
					{
						// True only for an 'E' item carrying this field's ID; the same pattern
						// recurs in the loops below.
						if (item.Mode == 'E' && (item.Mode != 'E' || !(item.FieldID != "357FA9A67F0609F1")))
						{
							break;
						}
						while (true)
						{
							item = sr.Read();
							if ((item.Mode == 'E' && (item.Mode != 'E' || !(item.FieldID != "357FA9A67F0609F1"))) || sr.EndFile)
							{
								break;
							}
						}
					}
					break;
				}
				case "6F7FA9A2B20607D9":
				{
					FSItem item = current;
					if (current.FieldType == "Long")
					{
						if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9")
						{
							break;
						}
						Name_TagID = item.AsLong();
					}
					else
					{
						if (item.Mode == 'E' && (item.Mode != 'E' || !(item.FieldID != "6F7FA9A2B20607D9")))
						{
							break;
						}
						while (true)
						{
							item = sr.Read();
							if ((item.Mode == 'E' && (item.Mode != 'E' || !(item.FieldID != "6F7FA9A2B20607D9"))) || sr.EndFile)
							{
								break;
							}
						}
					}
					break;
				}
				case "17976768E706B668":
				{
					FSItem item = current;
					if (current.FieldType == "Long")
					{
						if (item.Mode == 'E' && item.FieldID == "17976768E706B668")
						{
							break;
						}
						Description_TagID = item.AsLong();
					}
					else
					{
						if (item.Mode == 'E' && (item.Mode != 'E' || !(item.FieldID != "17976768E706B668")))
						{
							break;
						}
						while (true)
						{
							item = sr.Read();
							if ((item.Mode == 'E' && (item.Mode != 'E' || !(item.FieldID != "17976768E706B668"))) || sr.EndFile)
							{
								break;
							}
						}
					}
					break;
				}
				case "36170F2A26012EB5":
				{
					FSItem item = current;
					if (current.FieldType == "Int")
					{
						if (item.Mode == 'E' && item.FieldID == "36170F2A26012EB5")
						{
							break;
						}
						Value = item.AsInt();
					}
					else
					{
						if (item.Mode == 'E' && (item.Mode != 'E' || !(item.FieldID != "36170F2A26012EB5")))
						{
							break;
						}
						while (true)
						{
							item = sr.Read();
							if ((item.Mode == 'E' && (item.Mode != 'E' || !(item.FieldID != "36170F2A26012EB5"))) || sr.EndFile)
							{
								break;
							}
						}
					}
					break;
				}
				case "4F19E10986018F21":
				{
					FSItem item = current;
					if (current.FieldType == "Enum" && current.ClassID == "5719E10E6E018F41")
					{
						if (item.Mode == 'E' && item.FieldID == "4F19E10986018F21")
						{
							break;
						}
						// An empty value gives CompleteLocation; a value that does not parse gives
						// the enum's default, since Enum.TryParse overwrites the result on
						// failure.
						eGoalType result = eGoalType.CompleteLocation;
						if (!string.IsNullOrEmpty(item.Value))
						{
							Enum.TryParse<eGoalType>(item.Value, out result);
						}
						Type = result;
					}
					else
					{
						if (item.Mode == 'E' && (item.Mode != 'E' || !(item.FieldID != "4F19E10986018F21")))
						{
							break;
						}
						while (true)
						{
							item = sr.Read();
							if ((item.Mode == 'E' && (item.Mode != 'E' || !(item.FieldID != "4F19E10986018F21"))) || sr.EndFile)
							{
								break;
							}
						}
					}
					break;
				}
				case "6E29AB58B602A92C":
				{
					FSItem item = current;
					if (current.FieldType == "Bool")
					{
						if (item.Mode == 'E' && item.FieldID == "6E29AB58B602A92C")
						{
							break;
						}
						Spend = item.AsBool();
					}
					else
					{
						if (item.Mode == 'E' && (item.Mode != 'E' || !(item.FieldID != "6E29AB58B602A92C")))
						{
							break;
						}
						while (true)
						{
							item = sr.Read();
							if ((item.Mode == 'E' && (item.Mode != 'E' || !(item.FieldID != "6E29AB58B602A92C"))) || sr.EndFile)
							{
								break;
							}
						}
					}
					break;
				}
				case "1F358BB01502AD5F":
				{
					FSItem item = current;
					if (current.FieldType == "Bool")
					{
						if (item.Mode == 'E' && item.FieldID == "1F358BB01502AD5F")
						{
							break;
						}
						ShowMarker = item.AsBool();
					}
					else
					{
						if (item.Mode == 'E' && (item.Mode != 'E' || !(item.FieldID != "1F358BB01502AD5F")))
						{
							break;
						}
						while (true)
						{
							item = sr.Read();
							if ((item.Mode == 'E' && (item.Mode != 'E' || !(item.FieldID != "1F358BB01502AD5F"))) || sr.EndFile)
							{
								break;
							}
						}
					}
					break;
				}
				case "1F5CFC918A0398E4":
				{
					FSItem item = current;
					// A list header whose list type, field type or class ID differs from what Save
					// writes is skipped up to its end item.
					if (item.ListType != "List" || item.FieldType != "Class" || item.ClassID != "657FA99E660603D5")
					{
						while (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "1F5CFC918A0398E4"))
						{
							item = sr.Read();
							if ((item.Mode == 'E' && (item.Mode != 'E' || !(item.FieldID != "1F5CFC918A0398E4"))) || sr.EndFile)
							{
								break;
							}
						}
						break;
					}
					// The next item is Count; missing or bad text parses to 0 and gives an empty
					// list. For example, "3" pre-sizes the list with three null slots, which are
					// filled in order.
					item = sr.Read();
					int.TryParse(item.Value, out var count);
					GoalAssets = new List<Asset>(new Asset[count]);
					int index = 0;
					while (index < count)
					{
						item = sr.Read();
						// A list end item that arrives early stops the loop and leaves the
						// remaining slots null.
						if (item.Mode == 'E' && item.FieldID == "1F5CFC918A0398E4")
						{
							break;
						}
						long staticId = 0L;
						uint hash = 0u;
						Asset asset = null;
						// A nonzero StaticID found in StaticObjects comes first, then a hash
						// already loaded. A non-'P' item starts a nested object, loaded as a plain
						// Asset and registered under its hash before loading so that repeats find
						// it. A 'P' item matching neither, such as the "null" value, leaves the
						// slot null.
						if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
						{
							long.TryParse(item.StaticID, out staticId);
						}
						if (staticId != 0L && ClassCreator.StaticObjects.ContainsKey(staticId))
						{
							asset = (Asset)ClassCreator.StaticObjects[staticId];
						}
						else
						{
							if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
							{
								uint.TryParse(item.Hash, out hash);
							}
							if (hash != 0 && sr.Exists(hash))
							{
								asset = (Asset)sr.Objects[hash];
							}
							else if (item.Mode != 'P')
							{
								asset = new Asset();
								if (hash != 0)
								{
									sr.Objects[hash] = asset;
								}
								asset.Load(sr);
							}
						}
						GoalAssets[index] = asset;
						index++;
					}
					// When the loop ends by count, the list's end item has not been read yet, so
					// read up to it.
					if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "1F5CFC918A0398E4"))
					{
						while (true)
						{
							item = sr.Read();
							if ((item.Mode == 'E' && (item.Mode != 'E' || !(item.FieldID != "1F5CFC918A0398E4"))) || sr.EndFile)
							{
								break;
							}
						}
					}
					break;
				}
				}
			}
		}

		/// <summary>
		/// Parses the text, applies its "GoalType" object through LoadMod(ReadItem) when it has
		/// fields, and frees the root in finally, even when an exception is rethrown.
		/// </summary>
		public override void LoadMod(string data)
		{
			using GStringReader gStringReader = new GStringReader(data);
			if (gStringReader.RootObject == null)
			{
				return;
			}
			ReadItem readItem = gStringReader.RootObject.ReadObject("GoalType");
			try
			{
				if (readItem != null && readItem.Fields != null && readItem.Fields.Count > 0)
				{
					LoadMod(readItem);
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				gStringReader.RootObject.Free();
			}
		}

		/// <summary>
		/// Changes only the fields present in the data and leaves the others as they are.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null)
			{
				return;
			}
			ReadItem readItem = null;
			string text = "";
			if (sr.Exists("ID"))
			{
				ID = sr.ReadInt64("ID");
			}
			if (sr.Exists("Name"))
			{
				Name_TagID = sr.ReadInt64("Name");
			}
			if (sr.Exists("Description"))
			{
				Description_TagID = sr.ReadInt64("Description");
			}
			if (sr.Exists("Value"))
			{
				Value = sr.ReadInt32("Value");
			}
			if (sr.Exists("Type"))
			{
				// Type present but empty gives CompleteLocation.
				eGoalType result = eGoalType.CompleteLocation;
				text = sr.ReadString("Type");
				if (!string.IsNullOrEmpty(text))
				{
					Enum.TryParse<eGoalType>(text, out result);
				}
				Type = result;
			}
			if (sr.Exists("Spend"))
			{
				Spend = sr.ReadBoolean("Spend");
			}
			if (sr.Exists("ShowMarker"))
			{
				ShowMarker = sr.ReadBoolean("ShowMarker");
			}
			readItem = sr.ReadObject("GoalAssets");
			if (readItem == null)
			{
				return;
			}
			// Each list entry needs a nonzero StaticObjectID, and entries without one are skipped.
			// An element with a matching Static_ObjectID is patched in place; otherwise a new
			// Asset is loaded, appended and registered under that ID in both static tables.
			foreach (KeyValuePair<string, ReadItem> field in readItem.Fields)
			{
				long staticObjectId = 0L;
				if (field.Value.Exists("StaticObjectID"))
				{
					staticObjectId = field.Value.ReadInt64("StaticObjectID");
				}
				if (staticObjectId == 0L)
				{
					continue;
				}
				Asset asset = null;
				foreach (Asset goalAsset in GoalAssets)
				{
					if (goalAsset.Static_ObjectID == staticObjectId)
					{
						asset = goalAsset;
						break;
					}
				}
				if (asset != null)
				{
					asset.LoadMod(field.Value);
				}
				else
				{
					// A new asset is added only when sr also has a field named GoalAssets.
					if (!sr.Exists("GoalAssets"))
					{
						continue;
					}
					asset = new Asset();
					asset.LoadMod(field.Value);
					GoalAssets.Add(asset);
					if (field.Value.Exists("StaticObjectID"))
					{
						asset.Asset_ObjectID = field.Value.ReadInt64("StaticObjectID");
						ClassCreator.StaticObjects[asset.Asset_ObjectID] = asset;
						ClassCreator.AllStaticObjects[asset.Asset_ObjectID] = asset;
					}
				}
			}
		}

		public override void InitMod(string data)
		{
			using GStringReader gStringReader = new GStringReader(data);
			if (gStringReader.RootObject == null)
			{
				return;
			}
			ReadItem readItem = gStringReader.RootObject.ReadObject("GoalType");
			try
			{
				if (readItem != null && readItem.Fields != null && readItem.Fields.Count > 0)
				{
					InitMod(readItem);
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				gStringReader.RootObject.Free();
			}
		}

		/// <summary>
		/// Unlike LoadMod, this only calls InitMod on existing list elements matched by static ID;
		/// it adds nothing and changes none of this object's own fields.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null)
			{
				return;
			}
			ReadItem readItem = sr.ReadObject("GoalAssets");
			if (readItem == null)
			{
				return;
			}
			foreach (KeyValuePair<string, ReadItem> field in readItem.Fields)
			{
				long staticObjectId = 0L;
				if (field.Value.Exists("StaticObjectID"))
				{
					staticObjectId = field.Value.ReadInt64("StaticObjectID");
				}
				if (staticObjectId == 0L)
				{
					continue;
				}
				Asset asset = null;
				foreach (Asset goalAsset in GoalAssets)
				{
					if (goalAsset.Static_ObjectID == staticObjectId)
					{
						asset = goalAsset;
						break;
					}
				}
				asset?.InitMod(field.Value);
			}
		}

		/// <summary>
		/// An empty tag name falls back to "GoalType"; the writer overload below does the same.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if (tag_name == "")
			{
				tag_name = "GoalType";
			}
			using GStringWriter gStringWriter = new GStringWriter();
			Serialize(gStringWriter, tag_name);
			return gStringWriter.ToString();
		}

		/// <summary>
		/// ClassID is written first, and the static Deserialize fills the object only when it
		/// matches. Scalars are always written except Type, which is left out when zero; a missing
		/// Type reads back as CompleteLocation.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
			{
				tag_name = "GoalType";
			}
			if (sw == null)
			{
				sw = new GStringWriter();
			}
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 9085480397218846712L);
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			sw.WriteField("Value", Value);
			if (Type != 0)
			{
				sw.WriteField("Type", Type.ToString());
			}
			sw.WriteField("Spend", Spend, false);
			sw.WriteField("ShowMarker", ShowMarker, false);
			if (GoalAssets != null)
			{
				sw.WriteObject("GoalAssets");
				sw.WriteField("Count", GoalAssets.Count);
				// Null elements write nothing, so Deserialize finds no key for that index and
				// leaves the slot null. Elements with an Asset_ObjectID write only that ID. Others
				// write their hash code and, the first time sw.ObjSet sees it, the full nested
				// object under "GoalAssets[i]".
				for (int i = 0; i < GoalAssets.Count; i++)
				{
					if (GoalAssets[i] != null)
					{
						if (GoalAssets[i].Asset_ObjectID != 0L)
						{
							sw.WriteField("GoalAssets[" + i + "].ObjectID", GoalAssets[i].Asset_ObjectID);
							continue;
						}
						sw.WriteField("GoalAssets[" + i + "].Hash", GoalAssets[i].GetHashCode());
						if (!sw.ObjSet.Contains(GoalAssets[i].GetHashCode()))
						{
							GoalAssets[i].Serialize(sw, "GoalAssets[" + i + "]");
							sw.ObjSet.Add(GoalAssets[i].GetHashCode());
						}
					}
				}
				sw.WriteEndObject("GoalAssets");
			}
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when the text has no root or the tag is missing or has no fields. Otherwise
		/// it returns a new GoalType, filled only when ClassID matches, so a different class gives
		/// an object with default values.
		/// </summary>
		public static GoalType Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
			{
				tag_name = "GoalType";
			}
			using GStringReader gStringReader = new GStringReader(data);
			if (gStringReader.RootObject != null)
			{
				ReadItem readItem = gStringReader.RootObject.ReadObject(tag_name);
				try
				{
					if (readItem != null && readItem.Fields != null && readItem.Fields.Count > 0)
					{
						GoalType goalType = new GoalType();
						if (readItem.ReadInt64("ClassID") == 9085480397218846712L)
						{
							goalType.Deserialize(readItem, isStatic);
						}
						return goalType;
					}
				}
				catch (Exception ex)
				{
					throw ex;
				}
				finally
				{
					gStringReader.RootObject.Free();
				}
			}
			return null;
		}

		/// <summary>
		/// GoalAssets is replaced with an empty list first, so a null reader still leaves an empty
		/// list rather than the old one; the scalar fields are then read without presence checks.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			GoalAssets = new List<Asset>();
			if (sr == null)
			{
				return;
			}
			int hash = 0;
			long staticId = 0L;
			// With isStatic, the object registers itself in AllStaticObjects under its
			// StaticObjectID unless that ID is already taken, so the first object registered under
			// an ID keeps it.
			if (sr.Exists("StaticObjectID") & isStatic)
			{
				GoalType_ObjectID = sr.ReadInt64("StaticObjectID");
				if (GoalType_ObjectID != 0L && !ClassCreator.AllStaticObjects.ContainsKey(GoalType_ObjectID))
				{
					ClassCreator.AllStaticObjects[GoalType_ObjectID] = this;
				}
			}
			ID = sr.ReadInt64("ID");
			Name_TagID = sr.ReadInt64("Name");
			Description_TagID = sr.ReadInt64("Description");
			Value = sr.ReadInt32("Value");
			eGoalType type = eGoalType.CompleteLocation;
			string typeText = sr.ReadString("Type");
			if (!string.IsNullOrEmpty(typeText))
			{
				Enum.TryParse<eGoalType>(typeText, out type);
			}
			Type = type;
			Spend = sr.ReadBoolean("Spend");
			ShowMarker = sr.ReadBoolean("ShowMarker");
			ReadItem readItem = sr.ReadObject("GoalAssets");
			if (readItem == null)
			{
				return;
			}
			int count = readItem.ReadInt32("Count");
			// Pre-sized with nulls. For each index, an ObjectID goes to the static lookup, and an
			// unknown ID leaves the slot null. With no nested object and no hash the slot stays
			// null, and a hash already read gives the shared instance. Otherwise a new Asset is
			// deserialized from the nested object, then registered under its hash for later
			// indexes.
			GoalAssets = new List<Asset>(new Asset[count]);
			for (int i = 0; i < count; i++)
			{
				if (readItem.Exists("GoalAssets[" + i + "].ObjectID"))
				{
					staticId = readItem.ReadInt64("GoalAssets[" + i + "].ObjectID");
					if (staticId != 0L && ClassCreator.StaticObjects.ContainsKey(staticId))
					{
						GoalAssets[i] = (Asset)ClassCreator.StaticObjects[staticId];
					}
					continue;
				}
				if (!readItem.Exists("GoalAssets[" + i + "]") && !readItem.Exists("GoalAssets[" + i + "].Hash"))
				{
					continue;
				}
				hash = readItem.ReadInt32("GoalAssets[" + i + "].Hash");
				if (hash != 0 && readItem.StringReader.Exists(hash))
				{
					GoalAssets[i] = (Asset)readItem.StringReader.Objects[hash];
					continue;
				}
				GoalAssets[i] = new Asset();
				ReadItem itemReader = readItem.ReadObject("GoalAssets[" + i + "]");
				GoalAssets[i].Deserialize(itemReader, isStatic);
				if (hash != 0)
				{
					readItem.StringReader.Objects[hash] = GoalAssets[i];
				}
			}
		}
	}
}
