using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using Sirenix.Serialization;
using UnityEngine;
using System.IO;
using UniRx;
using Random = UnityEngine.Random;
#if UNITY_EDITOR
using UnityEditor;
#endif
#region classText
namespace LogicEngine
{
	[Serializable]
	public class PoisonTrait : Trait, IPackable, IClonable
	{
		public static Action<PoisonTrait> OnObjectCreated;

		private delegate void DReadPoisonTraitField(GBufferReader br, PoisonTrait obj);
		private static Dictionary<string, DReadPoisonTraitField> ReadField;

		public int Pack_Num;
		public long Pack_ID;

		public long PoisonTrait_ObjectID = 0;

		
		[HideInEditorMode]
		public override string EditorObjectName
		{
			get; set;
		}

		public override long Static_ObjectID { get { return PoisonTrait_ObjectID; } }

		static PoisonTrait()
		{
			ReadField = new Dictionary<string, DReadPoisonTraitField>();
			ReadField[(string)Utils.GetHash("FemaleName", "long")] = ReadField[Utils.GetHash(6170942530940126665, 8)] = new DReadPoisonTraitField((br, obj) =>
			{
				obj.FemaleName_TagID = br.ReadInt64();
			});
			ReadField[(string)Utils.GetHash("Modifiers", "List<EncounterModifier>")] = ReadField[Utils.GetHash(6098436486784021007, 6162353374760494304)] = new DReadPoisonTraitField((br, obj) =>
			{
				int objID = 0;
				int dataLength = 0;
				dataLength = br.ReadInt32();
				if (dataLength == -1) obj.Modifiers = null;
				else
				{
					obj.Modifiers = new List<EncounterModifier>();
					for (int i = 0; i < dataLength; i++)
					{
						objID = br.ReadInt32();
						if (objID == -1) obj.Modifiers.Add(null);
						else if (objID == -2)
						{
							long cloneId = br.ReadInt64();
							if (cloneId != 0 && ClassCreator.StaticObjects.ContainsKey(cloneId))
								obj.Modifiers.Add((EncounterModifier)ClassCreator.StaticObjects[cloneId]);
							else
								obj.Modifiers.Add(null);
						}
						else if (br.ContainReadObject(objID))
							obj.Modifiers.Add((EncounterModifier)br.GetReadObject(objID));
						else
						{
							EncounterModifier newObject = ClassCreator.Create(br.ReadString()) as EncounterModifier;
							if (newObject != null)
							{
								br.AddToReadObject(objID, newObject);
								newObject.DeserializeBinVersionSafe(br);
							}
							obj.Modifiers.Add(newObject);
						}
					}
				}
			});
			ReadField[(string)Utils.GetHash("Progression", "ProgressionGroup")] = ReadField[Utils.GetHash(7320464801128649833, 934506499299020923)] = new DReadPoisonTraitField((br, obj) =>
			{
				int objID = 0;
				objID = br.ReadInt32();
				if (objID == -1) obj.Progression = null;
				else if (objID == -2)
				{
					long cloneId = br.ReadInt64();
					if (cloneId != 0 && ClassCreator.StaticObjects.ContainsKey(cloneId))
						obj.Progression = (ProgressionGroup)ClassCreator.StaticObjects[cloneId];
					else
						obj.Progression = null;
				}
				else if (br.ContainReadObject(objID))
					obj.Progression = (ProgressionGroup)br.GetReadObject(objID);
				else
				{
					obj.Progression = ClassCreator.Create(br.ReadString()) as ProgressionGroup;
					if (obj.Progression != null)
					{
						br.AddToReadObject(objID, obj.Progression);
						obj.Progression.DeserializeBinVersionSafe(br);
					}
				}
			});
			ReadField[(string)Utils.GetHash("Abilities", "List<Ability>")] = ReadField[Utils.GetHash(6274837781407683682, 1549457072735065385)] = new DReadPoisonTraitField((br, obj) =>
			{
				int objID = 0;
				int dataLength = 0;
				dataLength = br.ReadInt32();
				if (dataLength == -1) obj.Abilities = null;
				else
				{
					obj.Abilities = new List<Ability>();
					for (int i = 0; i < dataLength; i++)
					{
						objID = br.ReadInt32();
						if (objID == -1) obj.Abilities.Add(null);
						else if (objID == -2)
						{
							long cloneId = br.ReadInt64();
							if (cloneId != 0 && ClassCreator.StaticObjects.ContainsKey(cloneId))
								obj.Abilities.Add((Ability)ClassCreator.StaticObjects[cloneId]);
							else
								obj.Abilities.Add(null);
						}
						else if (br.ContainReadObject(objID))
							obj.Abilities.Add((Ability)br.GetReadObject(objID));
						else
						{
							Ability newObject = ClassCreator.Create(br.ReadString()) as Ability;
							if (newObject != null)
							{
								br.AddToReadObject(objID, newObject);
								newObject.DeserializeBinVersionSafe(br);
							}
							obj.Abilities.Add(newObject);
						}
					}
				}
			});
			ReadField[(string)Utils.GetHash("FaceChange", "List<FaceChange>")] = ReadField[Utils.GetHash(4549130985240920714, 2875857494914205074)] = new DReadPoisonTraitField((br, obj) =>
			{
				int objID = 0;
				int dataLength = 0;
				dataLength = br.ReadInt32();
				if (dataLength == -1) obj.FaceChange = null;
				else
				{
					obj.FaceChange = new List<FaceChange>();
					for (int i = 0; i < dataLength; i++)
					{
						objID = br.ReadInt32();
						if (objID == -1) obj.FaceChange.Add(null);
						else if (objID == -2)
						{
							long cloneId = br.ReadInt64();
							if (cloneId != 0 && ClassCreator.StaticObjects.ContainsKey(cloneId))
								obj.FaceChange.Add((FaceChange)ClassCreator.StaticObjects[cloneId]);
							else
								obj.FaceChange.Add(null);
						}
						else if (br.ContainReadObject(objID))
							obj.FaceChange.Add((FaceChange)br.GetReadObject(objID));
						else
						{
							FaceChange newObject = ClassCreator.Create(br.ReadString()) as FaceChange;
							if (newObject != null)
							{
								br.AddToReadObject(objID, newObject);
								newObject.DeserializeBinVersionSafe(br);
							}
							obj.FaceChange.Add(newObject);
						}
					}
				}
			});
			ReadField[(string)Utils.GetHash("DefaultDuration", "int")] = ReadField[Utils.GetHash(5630014048427974224, 1)] = new DReadPoisonTraitField((br, obj) =>
			{
				obj.DefaultDuration = br.ReadInt32();
			});
			ReadField[(string)Utils.GetHash("ChangeStat", "List<StatInt>")] = ReadField[Utils.GetHash(4027302739049516529, 5123965535469926525)] = new DReadPoisonTraitField((br, obj) =>
			{
				int objID = 0;
				int dataLength = 0;
				dataLength = br.ReadInt32();
				if (dataLength == -1) obj.ChangeStat = null;
				else
				{
					obj.ChangeStat = new List<StatInt>();
					for (int i = 0; i < dataLength; i++)
					{
						objID = br.ReadInt32();
						if (objID == -1) obj.ChangeStat.Add(null);
						else if (objID == -2)
						{
							long cloneId = br.ReadInt64();
							if (cloneId != 0 && ClassCreator.StaticObjects.ContainsKey(cloneId))
								obj.ChangeStat.Add((StatInt)ClassCreator.StaticObjects[cloneId]);
							else
								obj.ChangeStat.Add(null);
						}
						else if (br.ContainReadObject(objID))
							obj.ChangeStat.Add((StatInt)br.GetReadObject(objID));
						else
						{
							StatInt newObject = ClassCreator.Create(br.ReadString()) as StatInt;
							if (newObject != null)
							{
								br.AddToReadObject(objID, newObject);
								newObject.DeserializeBinVersionSafe(br);
							}
							obj.ChangeStat.Add(newObject);
						}
					}
				}
			});
			ReadField[(string)Utils.GetHash("Groups", "List<TraitGroup>")] = ReadField[Utils.GetHash(8472232804892128655, 2275279621849198821)] = new DReadPoisonTraitField((br, obj) =>
			{
				int objID = 0;
				int dataLength = 0;
				dataLength = br.ReadInt32();
				if (dataLength == -1) obj.Groups = null;
				else
				{
					obj.Groups = new List<TraitGroup>();
					for (int i = 0; i < dataLength; i++)
					{
						objID = br.ReadInt32();
						if (objID == -1) obj.Groups.Add(null);
						else if (objID == -2)
						{
							long cloneId = br.ReadInt64();
							if (cloneId != 0 && ClassCreator.StaticObjects.ContainsKey(cloneId))
								obj.Groups.Add((TraitGroup)ClassCreator.StaticObjects[cloneId]);
							else
								obj.Groups.Add(null);
						}
						else if (br.ContainReadObject(objID))
							obj.Groups.Add((TraitGroup)br.GetReadObject(objID));
						else
						{
							TraitGroup newObject = ClassCreator.Create(br.ReadString()) as TraitGroup;
							if (newObject != null)
							{
								br.AddToReadObject(objID, newObject);
								newObject.DeserializeBinVersionSafe(br);
							}
							obj.Groups.Add(newObject);
						}
					}
				}
			});
			ReadField[(string)Utils.GetHash("ScoreCost", "int")] = ReadField[Utils.GetHash(2866440950346224721, 1)] = new DReadPoisonTraitField((br, obj) =>
			{
				obj.ScoreCost = br.ReadInt32();
			});
			ReadField[(string)Utils.GetHash("MaxStacks", "int")] = ReadField[Utils.GetHash(6914706853537096443, 1)] = new DReadPoisonTraitField((br, obj) =>
			{
				obj.MaxStacks = br.ReadInt32();
			});
			ReadField[(string)Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] = new DReadPoisonTraitField((br, obj) =>
			{
				obj.ID = br.ReadInt64();
			});
			ReadField[(string)Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] = new DReadPoisonTraitField((br, obj) =>
			{
				obj.Name_TagID = br.ReadInt64();
			});
			ReadField[(string)Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] = new DReadPoisonTraitField((br, obj) =>
			{
				obj.Description_TagID = br.ReadInt64();
			});
		}
		public PoisonTrait()
		{
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		~PoisonTrait()
		{
		}
		public void CopyFrom(PoisonTrait obj)
		{
			if (obj == null) return;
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
		}
		public PoisonTrait(PoisonTrait obj)
		{
			if (obj == null) return;
			FemaleName_TagID = obj.FemaleName_TagID;
			if (obj.Modifiers != null)
			{
				Modifiers = new List<EncounterModifier>();
				for (int i = 0; i < obj.Modifiers.Count; i++)
				{
					if (obj.Modifiers[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Modifiers[i].Static_ObjectID))
							Modifiers.Add(obj.Modifiers[i]);
						else
							Modifiers.Add(new EncounterModifier(obj.Modifiers[i]));
					}
					else Modifiers.Add(null);
				}
			}
			else Modifiers = null;
			if (obj.Progression != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Progression.Static_ObjectID))
					Progression = obj.Progression;
				else
					Progression = obj.Progression;
			}
			else Progression = null;
			if (obj.Abilities != null)
			{
				Abilities = new List<Ability>();
				for (int i = 0; i < obj.Abilities.Count; i++)
				{
					if (obj.Abilities[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Abilities[i].Static_ObjectID))
							Abilities.Add(obj.Abilities[i]);
						else
							Abilities.Add(new Ability(obj.Abilities[i]));
					}
					else Abilities.Add(null);
				}
			}
			else Abilities = null;
			if (obj.FaceChange != null)
			{
				FaceChange = new List<FaceChange>();
				for (int i = 0; i < obj.FaceChange.Count; i++)
				{
					if (obj.FaceChange[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.FaceChange[i].Static_ObjectID))
							FaceChange.Add(obj.FaceChange[i]);
						else
							FaceChange.Add(obj.FaceChange[i]);
					}
					else FaceChange.Add(null);
				}
			}
			else FaceChange = null;
			DefaultDuration = obj.DefaultDuration;
			if (obj.ChangeStat != null)
			{
				ChangeStat = new List<StatInt>();
				for (int i = 0; i < obj.ChangeStat.Count; i++)
				{
					if (obj.ChangeStat[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.ChangeStat[i].Static_ObjectID))
							ChangeStat.Add(obj.ChangeStat[i]);
						else
							ChangeStat.Add(new StatInt(obj.ChangeStat[i]));
					}
					else ChangeStat.Add(null);
				}
			}
			else ChangeStat = null;
			if (obj.Groups != null)
			{
				Groups = new List<TraitGroup>();
				for (int i = 0; i < obj.Groups.Count; i++)
				{
					if (obj.Groups[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Groups[i].Static_ObjectID))
							Groups.Add(obj.Groups[i]);
						else
							Groups.Add(obj.Groups[i]);
					}
					else Groups.Add(null);
				}
			}
			else Groups = null;
			ScoreCost = obj.ScoreCost;
			MaxStacks = obj.MaxStacks;
			ID = Uin.NewUIN;
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
		}
		public override void Clear()
		{
			base.Clear();
		}
		public PoisonTrait Clone()
		{
			return new PoisonTrait(this);
		}
		public object CloneObject()
		{
			return new PoisonTrait(this);
		}
		public Trait CloneParent()
		{
			return new PoisonTrait(this);
		}
		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			long packID = DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string className = GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) return className + '#' + Static_ObjectID;
			if (Pack_ID == packID) return className + '#' + Pack_Num;
			var obj = new Dictionary<string, object>();
			int index = Global.AddItem<Dictionary<string, object>>(packList, obj);
			Pack_ID = packID;
			Pack_Num = index;
			obj["Pack_Num"] = index;
			if (FemaleName != null)
				obj["FemaleName"] = FemaleName_TagID.ToString();
			if (Modifiers != null)
			{
				List<object> listModifiers = new List<object>();
				foreach (var _value in Modifiers)
					listModifiers.Add(_value.Pack(packList, packID));
				obj["Modifiers"] = listModifiers;
			}
			if (Progression != null)
				obj["Progression"] = Progression.Pack(packList, packID);
			if (Abilities != null)
			{
				List<object> listAbilities = new List<object>();
				foreach (var _value in Abilities)
					listAbilities.Add(_value.Pack(packList, packID));
				obj["Abilities"] = listAbilities;
			}
			if (FaceChange != null)
			{
				List<object> listFaceChange = new List<object>();
				foreach (var _value in FaceChange)
					listFaceChange.Add(_value.Pack(packList, packID));
				obj["FaceChange"] = listFaceChange;
			}
			if (DefaultDuration != 0)
				obj["DefaultDuration"] = DefaultDuration;
			if (ChangeStat != null)
			{
				List<object> listChangeStat = new List<object>();
				foreach (var _value in ChangeStat)
					listChangeStat.Add(_value.Pack(packList, packID));
				obj["ChangeStat"] = listChangeStat;
			}
			if (Groups != null)
			{
				List<object> listGroups = new List<object>();
				foreach (var _value in Groups)
					listGroups.Add(_value.Pack(packList, packID));
				obj["Groups"] = listGroups;
			}
			if (ScoreCost != 0)
				obj["ScoreCost"] = ScoreCost;
			obj["MaxStacks"] = MaxStacks;
			obj["ID"] = ID.ToString();
			if (Name != null)
				obj["Name"] = Name_TagID.ToString();
			if (Description != null)
				obj["Description"] = Description_TagID.ToString();
			return className + '#' + index;
		}
		public static PoisonTrait UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (PoisonTrait)UnPack(packList, 0, objList);
			}
			return null;
		}
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if (id >> 32 != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
				return null;
			}
			int index = (int)id;
			object retObj;
			if (objList.TryGetValue(index, out retObj)) return retObj;
			if (index < packList.Count)
			{
				var obj = packList[index];
				var newObj = new PoisonTrait();
				objList[index] = newObj;
				if (obj.TryGetValue("Pack_Num", out retObj))
					newObj.Pack_Num = Convert.ToInt32(retObj);
				if (obj.TryGetValue("FemaleName", out retObj))
					newObj.FemaleName_TagID = Convert.ToInt64(retObj);
				if (obj.TryGetValue("Modifiers", out retObj))
				{
					var listValuesModifiers = (List<object>)retObj;
					newObj.Modifiers = new List<EncounterModifier>(listValuesModifiers.Count);
					foreach (var _value in listValuesModifiers)
						newObj.Modifiers.Add((EncounterModifier)ClassCreator.UnPack(_value, packList, objList));
				}
				if (obj.TryGetValue("Progression", out retObj))
					newObj.Progression = (ProgressionGroup)ClassCreator.UnPack(retObj, packList, objList);
				if (obj.TryGetValue("Abilities", out retObj))
				{
					var listValuesAbilities = (List<object>)retObj;
					newObj.Abilities = new List<Ability>(listValuesAbilities.Count);
					foreach (var _value in listValuesAbilities)
						newObj.Abilities.Add((Ability)ClassCreator.UnPack(_value, packList, objList));
				}
				if (obj.TryGetValue("FaceChange", out retObj))
				{
					var listValuesFaceChange = (List<object>)retObj;
					newObj.FaceChange = new List<FaceChange>(listValuesFaceChange.Count);
					foreach (var _value in listValuesFaceChange)
						newObj.FaceChange.Add((FaceChange)ClassCreator.UnPack(_value, packList, objList));
				}
				if (obj.TryGetValue("DefaultDuration", out retObj))
					newObj.DefaultDuration = Convert.ToInt32(retObj);
				if (obj.TryGetValue("ChangeStat", out retObj))
				{
					var listValuesChangeStat = (List<object>)retObj;
					newObj.ChangeStat = new List<StatInt>(listValuesChangeStat.Count);
					foreach (var _value in listValuesChangeStat)
						newObj.ChangeStat.Add((StatInt)ClassCreator.UnPack(_value, packList, objList));
				}
				if (obj.TryGetValue("Groups", out retObj))
				{
					var listValuesGroups = (List<object>)retObj;
					newObj.Groups = new List<TraitGroup>(listValuesGroups.Count);
					foreach (var _value in listValuesGroups)
						newObj.Groups.Add((TraitGroup)ClassCreator.UnPack(_value, packList, objList));
				}
				if (obj.TryGetValue("ScoreCost", out retObj))
					newObj.ScoreCost = Convert.ToInt32(retObj);
				if (obj.TryGetValue("MaxStacks", out retObj))
					newObj.MaxStacks = Convert.ToInt32(retObj);
				if (obj.TryGetValue("ID", out retObj))
					newObj.ID = Convert.ToInt64(retObj);
				if (obj.TryGetValue("Name", out retObj))
					newObj.Name_TagID = Convert.ToInt64(retObj);
				if (obj.TryGetValue("Description", out retObj))
					newObj.Description_TagID = Convert.ToInt64(retObj);
				return newObj;
			}
			return null;
		}
		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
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
				return Utils.CompressData(bw.ToArray());
			}
		}
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("PoisonTrait");
			bw.Write(FemaleName_TagID);
			if (Modifiers == null) bw.Write(-1);
			else
			{
				bw.Write(Modifiers.Count);
				for (int i = 0; i < Modifiers.Count; i++)
				{
					if (Modifiers[i] == null) bw.Write(-1);
					else if (Modifiers[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Modifiers[i].Static_ObjectID);
					}
					else
					{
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
			if (Progression == null) bw.Write(-1);
			else if (Progression.Static_ObjectID != 0)
			{
				bw.Write(-2);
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
			if (Abilities == null) bw.Write(-1);
			else
			{
				bw.Write(Abilities.Count);
				for (int i = 0; i < Abilities.Count; i++)
				{
					if (Abilities[i] == null) bw.Write(-1);
					else if (Abilities[i].Static_ObjectID != 0)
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
			if (FaceChange == null) bw.Write(-1);
			else
			{
				bw.Write(FaceChange.Count);
				for (int i = 0; i < FaceChange.Count; i++)
				{
					if (FaceChange[i] == null) bw.Write(-1);
					else if (FaceChange[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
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
			bw.Write(DefaultDuration);
			if (ChangeStat == null) bw.Write(-1);
			else
			{
				bw.Write(ChangeStat.Count);
				for (int i = 0; i < ChangeStat.Count; i++)
				{
					if (ChangeStat[i] == null) bw.Write(-1);
					else if (ChangeStat[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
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
			if (Groups == null) bw.Write(-1);
			else
			{
				bw.Write(Groups.Count);
				for (int i = 0; i < Groups.Count; i++)
				{
					if (Groups[i] == null) bw.Write(-1);
					else if (Groups[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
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
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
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
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinVersionSafeZip()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("PoisonTrait");
			bw.Write(13);
			bw.Write(Utils.GetHash(6170942530940126665, 8));
			bw.Write((string)Utils.GetHash("FemaleName", "long"));
			int packLength = bw.Position;
			bw.Write(packLength);
			bw.Write(FemaleName_TagID);
			int position = bw.Position;
			bw.Position = packLength;
			bw.Write(position);
			bw.Position = position;
			bw.Write(Utils.GetHash(6098436486784021007, 6162353374760494304));
			bw.Write((string)Utils.GetHash("Modifiers", "List<EncounterModifier>"));
			packLength = bw.Position;
			bw.Write(packLength);
			if (Modifiers == null) bw.Write(-1);
			else
			{
				bw.Write(Modifiers.Count);
				for (int i = 0; i < Modifiers.Count; i++)
				{
					if (Modifiers[i] == null) bw.Write(-1);
					else if (Modifiers[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Modifiers[i].Static_ObjectID);
					}
					else
					{
						int hash = Modifiers[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							Modifiers[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			position = bw.Position;
			bw.Position = packLength;
			bw.Write(position);
			bw.Position = position;
			bw.Write(Utils.GetHash(7320464801128649833, 934506499299020923));
			bw.Write((string)Utils.GetHash("Progression", "ProgressionGroup"));
			packLength = bw.Position;
			bw.Write(packLength);
			if (Progression == null) bw.Write(-1);
			else if (Progression.Static_ObjectID != 0)
			{
				bw.Write(-2);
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
			position = bw.Position;
			bw.Position = packLength;
			bw.Write(position);
			bw.Position = position;
			bw.Write(Utils.GetHash(6274837781407683682, 1549457072735065385));
			bw.Write((string)Utils.GetHash("Abilities", "List<Ability>"));
			packLength = bw.Position;
			bw.Write(packLength);
			if (Abilities == null) bw.Write(-1);
			else
			{
				bw.Write(Abilities.Count);
				for (int i = 0; i < Abilities.Count; i++)
				{
					if (Abilities[i] == null) bw.Write(-1);
					else if (Abilities[i].Static_ObjectID != 0)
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
			position = bw.Position;
			bw.Position = packLength;
			bw.Write(position);
			bw.Position = position;
			bw.Write(Utils.GetHash(4549130985240920714, 2875857494914205074));
			bw.Write((string)Utils.GetHash("FaceChange", "List<FaceChange>"));
			packLength = bw.Position;
			bw.Write(packLength);
			if (FaceChange == null) bw.Write(-1);
			else
			{
				bw.Write(FaceChange.Count);
				for (int i = 0; i < FaceChange.Count; i++)
				{
					if (FaceChange[i] == null) bw.Write(-1);
					else if (FaceChange[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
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
			position = bw.Position;
			bw.Position = packLength;
			bw.Write(position);
			bw.Position = position;
			bw.Write(Utils.GetHash(5630014048427974224, 1));
			bw.Write((string)Utils.GetHash("DefaultDuration", "int"));
			packLength = bw.Position;
			bw.Write(packLength);
			bw.Write(DefaultDuration);
			position = bw.Position;
			bw.Position = packLength;
			bw.Write(position);
			bw.Position = position;
			bw.Write(Utils.GetHash(4027302739049516529, 5123965535469926525));
			bw.Write((string)Utils.GetHash("ChangeStat", "List<StatInt>"));
			packLength = bw.Position;
			bw.Write(packLength);
			if (ChangeStat == null) bw.Write(-1);
			else
			{
				bw.Write(ChangeStat.Count);
				for (int i = 0; i < ChangeStat.Count; i++)
				{
					if (ChangeStat[i] == null) bw.Write(-1);
					else if (ChangeStat[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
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
			position = bw.Position;
			bw.Position = packLength;
			bw.Write(position);
			bw.Position = position;
			bw.Write(Utils.GetHash(8472232804892128655, 2275279621849198821));
			bw.Write((string)Utils.GetHash("Groups", "List<TraitGroup>"));
			packLength = bw.Position;
			bw.Write(packLength);
			if (Groups == null) bw.Write(-1);
			else
			{
				bw.Write(Groups.Count);
				for (int i = 0; i < Groups.Count; i++)
				{
					if (Groups[i] == null) bw.Write(-1);
					else if (Groups[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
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
			position = bw.Position;
			bw.Position = packLength;
			bw.Write(position);
			bw.Position = position;
			bw.Write(Utils.GetHash(2866440950346224721, 1));
			bw.Write((string)Utils.GetHash("ScoreCost", "int"));
			packLength = bw.Position;
			bw.Write(packLength);
			bw.Write(ScoreCost);
			position = bw.Position;
			bw.Position = packLength;
			bw.Write(position);
			bw.Position = position;
			bw.Write(Utils.GetHash(6914706853537096443, 1));
			bw.Write((string)Utils.GetHash("MaxStacks", "int"));
			packLength = bw.Position;
			bw.Write(packLength);
			bw.Write(MaxStacks);
			position = bw.Position;
			bw.Position = packLength;
			bw.Write(position);
			bw.Position = position;
			bw.Write(Utils.GetHash(3854986338613201393, 8));
			bw.Write((string)Utils.GetHash("ID", "long"));
			packLength = bw.Position;
			bw.Write(packLength);
			bw.Write(ID);
			position = bw.Position;
			bw.Position = packLength;
			bw.Write(position);
			bw.Position = position;
			bw.Write(Utils.GetHash(8034326776488789977, 8));
			bw.Write((string)Utils.GetHash("Name", "long"));
			packLength = bw.Position;
			bw.Write(packLength);
			bw.Write(Name_TagID);
			position = bw.Position;
			bw.Position = packLength;
			bw.Write(position);
			bw.Position = position;
			bw.Write(Utils.GetHash(1699941084605888104, 8));
			bw.Write((string)Utils.GetHash("Description", "long"));
			packLength = bw.Position;
			bw.Write(packLength);
			bw.Write(Description_TagID);
			position = bw.Position;
			bw.Position = packLength;
			bw.Write(position);
			bw.Position = position;
		}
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
		public override void DeserializeBin(byte[] data)
		{
			using (var br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(byte[] data)
		{
			using (var br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public override void DeserializeBin(GBufferReader br)
		{
			int objID = 0;
			int dataLength = 0;
			FemaleName_TagID = br.ReadInt64();
			dataLength = br.ReadInt32();
			if (dataLength == -1) Modifiers = null;
			else
			{
				Modifiers = new List<EncounterModifier>();
				for (int i = 0; i < dataLength; i++)
				{
					objID = br.ReadInt32();
					if (objID == -1) Modifiers.Add(null);
					else if (objID == -2)
					{
						long cloneId = br.ReadInt64();
						if (cloneId != 0 && ClassCreator.StaticObjects.ContainsKey(cloneId))
							Modifiers.Add((EncounterModifier)ClassCreator.StaticObjects[cloneId]);
						else 
							Modifiers.Add(null);
					}
					else if (br.ContainReadObject(objID))
						Modifiers.Add((EncounterModifier)br.GetReadObject(objID));
					else
					{
						EncounterModifier newObject = ClassCreator.Create(br.ReadString()) as EncounterModifier;
						if (newObject != null)
						{
							br.AddToReadObject(objID, newObject);
							newObject.DeserializeBin(br);
						}
						Modifiers.Add(newObject);
					}
				}
			}
			objID = br.ReadInt32();
			if (objID == -1) Progression = null;
			else if (objID == -2)
			{
				long cloneId = br.ReadInt64();
				if (cloneId != 0 && ClassCreator.StaticObjects.ContainsKey(cloneId))
					Progression = (ProgressionGroup)ClassCreator.StaticObjects[cloneId];
				else
					Progression = null;
			}
			else if (br.ContainReadObject(objID))
				Progression = (ProgressionGroup)br.GetReadObject(objID);
			else
			{
				Progression = ClassCreator.Create(br.ReadString()) as ProgressionGroup;
				if (Progression != null)
				{
					br.AddToReadObject(objID, Progression);
					Progression.DeserializeBin(br);
				}
			}
			dataLength = br.ReadInt32();
			if (dataLength == -1) Abilities = null;
			else
			{
				Abilities = new List<Ability>();
				for (int i = 0; i < dataLength; i++)
				{
					objID = br.ReadInt32();
					if (objID == -1) Abilities.Add(null);
					else if (objID == -2)
					{
						long cloneId = br.ReadInt64();
						if (cloneId != 0 && ClassCreator.StaticObjects.ContainsKey(cloneId))
							Abilities.Add((Ability)ClassCreator.StaticObjects[cloneId]);
						else 
							Abilities.Add(null);
					}
					else if (br.ContainReadObject(objID))
						Abilities.Add((Ability)br.GetReadObject(objID));
					else
					{
						Ability newObject = ClassCreator.Create(br.ReadString()) as Ability;
						if (newObject != null)
						{
							br.AddToReadObject(objID, newObject);
							newObject.DeserializeBin(br);
						}
						Abilities.Add(newObject);
					}
				}
			}
			dataLength = br.ReadInt32();
			if (dataLength == -1) FaceChange = null;
			else
			{
				FaceChange = new List<FaceChange>();
				for (int i = 0; i < dataLength; i++)
				{
					objID = br.ReadInt32();
					if (objID == -1) FaceChange.Add(null);
					else if (objID == -2)
					{
						long cloneId = br.ReadInt64();
						if (cloneId != 0 && ClassCreator.StaticObjects.ContainsKey(cloneId))
							FaceChange.Add((FaceChange)ClassCreator.StaticObjects[cloneId]);
						else 
							FaceChange.Add(null);
					}
					else if (br.ContainReadObject(objID))
						FaceChange.Add((FaceChange)br.GetReadObject(objID));
					else
					{
						FaceChange newObject = ClassCreator.Create(br.ReadString()) as FaceChange;
						if (newObject != null)
						{
							br.AddToReadObject(objID, newObject);
							newObject.DeserializeBin(br);
						}
						FaceChange.Add(newObject);
					}
				}
			}
			DefaultDuration = br.ReadInt32();
			dataLength = br.ReadInt32();
			if (dataLength == -1) ChangeStat = null;
			else
			{
				ChangeStat = new List<StatInt>();
				for (int i = 0; i < dataLength; i++)
				{
					objID = br.ReadInt32();
					if (objID == -1) ChangeStat.Add(null);
					else if (objID == -2)
					{
						long cloneId = br.ReadInt64();
						if (cloneId != 0 && ClassCreator.StaticObjects.ContainsKey(cloneId))
							ChangeStat.Add((StatInt)ClassCreator.StaticObjects[cloneId]);
						else 
							ChangeStat.Add(null);
					}
					else if (br.ContainReadObject(objID))
						ChangeStat.Add((StatInt)br.GetReadObject(objID));
					else
					{
						StatInt newObject = ClassCreator.Create(br.ReadString()) as StatInt;
						if (newObject != null)
						{
							br.AddToReadObject(objID, newObject);
							newObject.DeserializeBin(br);
						}
						ChangeStat.Add(newObject);
					}
				}
			}
			dataLength = br.ReadInt32();
			if (dataLength == -1) Groups = null;
			else
			{
				Groups = new List<TraitGroup>();
				for (int i = 0; i < dataLength; i++)
				{
					objID = br.ReadInt32();
					if (objID == -1) Groups.Add(null);
					else if (objID == -2)
					{
						long cloneId = br.ReadInt64();
						if (cloneId != 0 && ClassCreator.StaticObjects.ContainsKey(cloneId))
							Groups.Add((TraitGroup)ClassCreator.StaticObjects[cloneId]);
						else 
							Groups.Add(null);
					}
					else if (br.ContainReadObject(objID))
						Groups.Add((TraitGroup)br.GetReadObject(objID));
					else
					{
						TraitGroup newObject = ClassCreator.Create(br.ReadString()) as TraitGroup;
						if (newObject != null)
						{
							br.AddToReadObject(objID, newObject);
							newObject.DeserializeBin(br);
						}
						Groups.Add(newObject);
					}
				}
			}
			ScoreCost = br.ReadInt32();
			MaxStacks = br.ReadInt32();
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
		}
		public static PoisonTrait DeserializeObject(byte[] data)
		{
			using (var br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		public static PoisonTrait DeserializeObject(GBufferReader br)
		{
			var newObject = new PoisonTrait();
			newObject.DeserializeBin(br);
			return newObject;
		}
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool OK = true;
			try
			{
				int fieldsCount = br.ReadInt32();
				for (int i = 0; i < fieldsCount; i++)
					DeserializeFieldVersionSafe(br);
			}
			catch (Exception e)
			{
				OK = false;
				Error.AddError(e.Message, "");
			}
			return OK;
		}
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string nameField = br.ReadString();
			string hashName = br.ReadString();
			int packLength = br.ReadInt32();
			if (ReadField.ContainsKey(nameField))
			{
				ReadField[nameField].Invoke(br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashID PoisonTrait." + hashName + " not found. Try load by hashName...", "");
			if (ReadField.ContainsKey(hashName))
			{
				ReadField[hashName].Invoke(br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashName PoisonTrait." + hashName + " not found. Goto next field.", "");
			br.Position = packLength;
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
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (var br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (var br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public static PoisonTrait DeserializeObjectVersionSafe(byte[] data)
		{
			using (var br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static PoisonTrait DeserializeObjectVersionSafe(GBufferReader br)
		{
			var newObject = new PoisonTrait();
			newObject.DeserializeBinVersionSafe(br);
			return newObject;
		}
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (FemaleName_TagID != 0)
				pc.IncMax();
			if (Modifiers != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < Modifiers.Count; i++)
				{
					if (Modifiers[i] != null)
					{
						if (Modifiers[i].EncounterModifier_ObjectID != 0)
							pc.IncMax();
						else
						{
							if (!pc.ObjSet.Contains(Modifiers[i].GetHashCode()))
							{
								pc.ObjSet.Add(Modifiers[i].GetHashCode());
								Modifiers[i].CalcMaxSize(pc);
							}
							else pc.IncMax();
						}
					}
					else pc.IncMax();
				}
				pc.IncMax();
			}
			if (Progression != null)
			{
				if (Progression.ProgressionGroup_ObjectID != 0)
					pc.IncMax();
				else
				{
					if (!pc.ObjSet.Contains(Progression.GetHashCode()))
					{
						pc.ObjSet.Add(Progression.GetHashCode());
						Progression.CalcMaxSize(pc);
					}
					else pc.IncMax();
				}
			}
			if (Abilities != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < Abilities.Count; i++)
				{
					if (Abilities[i] != null)
					{
						if (Abilities[i].Ability_ObjectID != 0)
							pc.IncMax();
						else
						{
							if (!pc.ObjSet.Contains(Abilities[i].GetHashCode()))
							{
								pc.ObjSet.Add(Abilities[i].GetHashCode());
								Abilities[i].CalcMaxSize(pc);
							}
							else pc.IncMax();
						}
					}
					else pc.IncMax();
				}
				pc.IncMax();
			}
			if (FaceChange != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < FaceChange.Count; i++)
				{
					if (FaceChange[i] != null)
					{
						if (FaceChange[i].FaceChange_ObjectID != 0)
							pc.IncMax();
						else
						{
							if (!pc.ObjSet.Contains(FaceChange[i].GetHashCode()))
							{
								pc.ObjSet.Add(FaceChange[i].GetHashCode());
								FaceChange[i].CalcMaxSize(pc);
							}
							else pc.IncMax();
						}
					}
					else pc.IncMax();
				}
				pc.IncMax();
			}
			if (DefaultDuration != 0)
				pc.IncMax();
			if (ChangeStat != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < ChangeStat.Count; i++)
				{
					if (ChangeStat[i] != null)
					{
						if (ChangeStat[i].StatInt_ObjectID != 0)
							pc.IncMax();
						else
						{
							if (!pc.ObjSet.Contains(ChangeStat[i].GetHashCode()))
							{
								pc.ObjSet.Add(ChangeStat[i].GetHashCode());
								ChangeStat[i].CalcMaxSize(pc);
							}
							else pc.IncMax();
						}
					}
					else pc.IncMax();
				}
				pc.IncMax();
			}
			if (Groups != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < Groups.Count; i++)
				{
					if (Groups[i] != null)
					{
						if (Groups[i].TraitGroup_ObjectID != 0)
							pc.IncMax();
						else
						{
							if (!pc.ObjSet.Contains(Groups[i].GetHashCode()))
							{
								pc.ObjSet.Add(Groups[i].GetHashCode());
								Groups[i].CalcMaxSize(pc);
							}
							else pc.IncMax();
						}
					}
					else pc.IncMax();
				}
				pc.IncMax();
			}
			if (ScoreCost != 0)
				pc.IncMax();
			if (MaxStacks != 0)
				pc.IncMax();
			if (ID != 0)
				pc.IncMax();
			if (Name_TagID != 0)
				pc.IncMax();
			if (Description_TagID != 0)
				pc.IncMax();
			pc.MaxValue++;
		}
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] data = null;
			using (var fs = new FileStringSaver(prg))
			{
				Save(fs, "PoisonTrait", "4F5CB9C97D0A05CA", ((uint)GetHashCode()).ToString());
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (var fs = new FileStringSaver(fileName, prg))
				Save(fs, "PoisonTrait", "4F5CB9C97D0A05CA", ((uint)GetHashCode()).ToString());
		}
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "4F5CB9C97D0A05CA", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			if (FemaleName_TagID != 0)
				fs.Write(new FSItem('P') { Name = "FemaleName", FieldType = "Long", FieldID = "55A397896E0945C9", Value = FemaleName_TagID + "" });
			if (Modifiers != null)
			{
				fs.Write(new FSItem('O') { Name = "Modifiers", FieldID = "54A1FFAC800AF20F", ListType = "List", FieldType = "Class", ClassID = "558513BEAB0764E0", Hash = ((uint)Modifiers.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Modifiers.Count + "" });
				for (int i = 0; i < Modifiers.Count; i++)
				{
					if (Modifiers[i] != null)
					{
						if (Modifiers[i].EncounterModifier_ObjectID != 0)
							fs.Write(new FSItem('P') { Name = "Modifiers[" + i + "]", StaticID = "" + Modifiers[i].EncounterModifier_ObjectID });
						else
						{
							if (!fs.ObjSet.Contains(Modifiers[i].GetHashCode()))
							{
								fs.ObjSet.Add(Modifiers[i].GetHashCode());
								Modifiers[i].Save(fs, "Modifiers[" + i + "]", "", ((uint)Modifiers[i].GetHashCode()).ToString());
							}
							else fs.Write(new FSItem('P') { Name = "Modifiers[" + i + "]", Hash = ((uint)Modifiers[i].GetHashCode()).ToString() });
						}
					}
					else fs.Write(new FSItem('P') { Name = "Modifiers[" + i + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "Modifiers", FieldID = "54A1FFAC800AF20F" });
			}
			if (Progression != null)
			{
				if (Progression.ProgressionGroup_ObjectID != 0)
					fs.Write(new FSItem('P') { Name = "Progression", ClassID = "0CF808B5BB03107B", FieldType = "Class", FieldID = "659783F37E061469", StaticID = "" + Progression.ProgressionGroup_ObjectID });
				else
				{
					if (!fs.ObjSet.Contains(Progression.GetHashCode()))
					{
						fs.ObjSet.Add(Progression.GetHashCode());
						Progression.Save(fs, "Progression", "659783F37E061469", ((uint)Progression.GetHashCode()).ToString());
					}
					else fs.Write(new FSItem('P') { Name = "Progression", Hash = ((uint)Progression.GetHashCode()).ToString(), ClassID = "0CF808B5BB03107B", FieldType = "Class", FieldID = "659783F37E061469" });
				}
			}
			if (Abilities != null)
			{
				fs.Write(new FSItem('O') { Name = "Abilities", FieldID = "5714B3B778015462", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529", Hash = ((uint)Abilities.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Abilities.Count + "" });
				for (int i = 0; i < Abilities.Count; i++)
				{
					if (Abilities[i] != null)
					{
						if (Abilities[i].Ability_ObjectID != 0)
							fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", StaticID = "" + Abilities[i].Ability_ObjectID });
						else
						{
							if (!fs.ObjSet.Contains(Abilities[i].GetHashCode()))
							{
								fs.ObjSet.Add(Abilities[i].GetHashCode());
								Abilities[i].Save(fs, "Abilities[" + i + "]", "", ((uint)Abilities[i].GetHashCode()).ToString());
							}
							else fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", Hash = ((uint)Abilities[i].GetHashCode()).ToString() });
						}
					}
					else fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "Abilities", FieldID = "5714B3B778015462" });
			}
			if (FaceChange != null)
			{
				fs.Write(new FSItem('O') { Name = "FaceChange", FieldID = "3F21C2875C02028A", ListType = "List", FieldType = "Class", ClassID = "27E9192799018592", Hash = ((uint)FaceChange.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = FaceChange.Count + "" });
				for (int i = 0; i < FaceChange.Count; i++)
				{
					if (FaceChange[i] != null)
					{
						if (FaceChange[i].FaceChange_ObjectID != 0)
							fs.Write(new FSItem('P') { Name = "FaceChange[" + i + "]", StaticID = "" + FaceChange[i].FaceChange_ObjectID });
						else
						{
							if (!fs.ObjSet.Contains(FaceChange[i].GetHashCode()))
							{
								fs.ObjSet.Add(FaceChange[i].GetHashCode());
								FaceChange[i].Save(fs, "FaceChange[" + i + "]", "", ((uint)FaceChange[i].GetHashCode()).ToString());
							}
							else fs.Write(new FSItem('P') { Name = "FaceChange[" + i + "]", Hash = ((uint)FaceChange[i].GetHashCode()).ToString() });
						}
					}
					else fs.Write(new FSItem('P') { Name = "FaceChange[" + i + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "FaceChange", FieldID = "3F21C2875C02028A" });
			}
			if (DefaultDuration != 0)
				fs.Write(new FSItem('P') { Name = "DefaultDuration", FieldType = "Int", FieldID = "4E21D3F2AD021E50", Value = DefaultDuration + "" });
			if (ChangeStat != null)
			{
				fs.Write(new FSItem('O') { Name = "ChangeStat", FieldID = "37E3DA80EC010DF1", ListType = "List", FieldType = "Class", ClassID = "471BFB81AF07787D", Hash = ((uint)ChangeStat.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = ChangeStat.Count + "" });
				for (int i = 0; i < ChangeStat.Count; i++)
				{
					if (ChangeStat[i] != null)
					{
						if (ChangeStat[i].StatInt_ObjectID != 0)
							fs.Write(new FSItem('P') { Name = "ChangeStat[" + i + "]", StaticID = "" + ChangeStat[i].StatInt_ObjectID });
						else
						{
							if (!fs.ObjSet.Contains(ChangeStat[i].GetHashCode()))
							{
								fs.ObjSet.Add(ChangeStat[i].GetHashCode());
								ChangeStat[i].Save(fs, "ChangeStat[" + i + "]", "", ((uint)ChangeStat[i].GetHashCode()).ToString());
							}
							else fs.Write(new FSItem('P') { Name = "ChangeStat[" + i + "]", Hash = ((uint)ChangeStat[i].GetHashCode()).ToString() });
						}
					}
					else fs.Write(new FSItem('P') { Name = "ChangeStat[" + i + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "ChangeStat", FieldID = "37E3DA80EC010DF1" });
			}
			if (Groups != null)
			{
				fs.Write(new FSItem('O') { Name = "Groups", FieldID = "75936AD92601B58F", ListType = "List", FieldType = "Class", ClassID = "1F936AC2D901B0E5", Hash = ((uint)Groups.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Groups.Count + "" });
				for (int i = 0; i < Groups.Count; i++)
				{
					if (Groups[i] != null)
					{
						if (Groups[i].TraitGroup_ObjectID != 0)
							fs.Write(new FSItem('P') { Name = "Groups[" + i + "]", StaticID = "" + Groups[i].TraitGroup_ObjectID });
						else
						{
							if (!fs.ObjSet.Contains(Groups[i].GetHashCode()))
							{
								fs.ObjSet.Add(Groups[i].GetHashCode());
								Groups[i].Save(fs, "Groups[" + i + "]", "", ((uint)Groups[i].GetHashCode()).ToString());
							}
							else fs.Write(new FSItem('P') { Name = "Groups[" + i + "]", Hash = ((uint)Groups[i].GetHashCode()).ToString() });
						}
					}
					else fs.Write(new FSItem('P') { Name = "Groups[" + i + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "Groups", FieldID = "75936AD92601B58F" });
			}
			if (ScoreCost != 0)
				fs.Write(new FSItem('P') { Name = "ScoreCost", FieldType = "Int", FieldID = "27C7A4DB77051451", Value = ScoreCost + "" });
			if (MaxStacks != 0)
				fs.Write(new FSItem('P') { Name = "MaxStacks", FieldType = "Int", FieldID = "5FF5F93F6309A2FB", Value = MaxStacks + "" });
			if (ID != 0)
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID + "" });
			if (Name_TagID != 0)
				fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID + "" });
			if (Description_TagID != 0)
				fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID + "" });
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (var fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
					Load(fs);
			}
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (var fs = new FileStringLoader(fileName, prg))
					Load(fs);
			}
		}
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				var item = sr.Read();
				if (item.Mode == 'E') return;
				var id = item.FieldID;
				switch (id)
				{
					case "55A397896E0945C9":
						{
							var curItem = item;
							if (item.FieldType == "Long")
							{
								if (!(curItem.Mode == 'E' && curItem.FieldID == "55A397896E0945C9"))
									FemaleName_TagID = curItem.AsLong();
							}
							else if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "55A397896E0945C9"))
							{
								while (true)
								{
									curItem = sr.Read();
									if (curItem.Mode == 'E' && curItem.FieldID == "55A397896E0945C9")
										break;
									else if (sr.EndFile)
										break;
								}
							}
						}
						break;
					case "54A1FFAC800AF20F":
						{
							var curItem = item;
							if (item.ListType == "List" &&
								item.FieldType == "Class" &&
								item.ClassID == "558513BEAB0764E0")
							{
								curItem = sr.Read();
								int count;
								int.TryParse(curItem.Value, out count);
								Modifiers = new List<EncounterModifier>(new EncounterModifier[count]);
								for (int i = 0; i < count; i++)
								{
									curItem = sr.Read();
									if (curItem.Mode == 'E' && curItem.FieldID == "54A1FFAC800AF20F")
										break;
									long staticId = 0;
									uint hash = 0;
									EncounterModifier obj = null;
									if (!string.IsNullOrEmpty(curItem.StaticID) && curItem.StaticID != "0")
										long.TryParse(curItem.StaticID, out staticId);
									if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
										obj = (EncounterModifier)ClassCreator.StaticObjects[staticId];
									else
									{
										if (!string.IsNullOrEmpty(curItem.Hash) && curItem.Hash != "0")
											uint.TryParse(curItem.Hash, out hash);
										if (hash != 0 && sr.Exists(hash))
											obj = (EncounterModifier)sr.Objects[hash];
										else if (curItem.Mode != 'P')
										{
											obj = new EncounterModifier();
											if (hash != 0)
												sr.Objects[hash] = obj;
											obj.Load(sr);
										}
									}
									Modifiers[i] = obj;
								}
							}
							if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "54A1FFAC800AF20F"))
							{
								while (true)
								{
									curItem = sr.Read();
									if (curItem.Mode == 'E' && curItem.FieldID == "54A1FFAC800AF20F")
										break;
									else if (sr.EndFile)
										break;
								}
							}
						}
						break;
					case "659783F37E061469":
						{
							var curItem = item;
							if (item.FieldType == "Class" &&
								item.ClassID == "0CF808B5BB03107B")
							{
								if (!(curItem.Mode == 'E' && curItem.FieldID == "659783F37E061469"))
								{
									long staticId = 0;
									uint hash = 0;
									ProgressionGroup obj = null;
									if (!string.IsNullOrEmpty(curItem.StaticID) && curItem.StaticID != "0")
										long.TryParse(curItem.StaticID, out staticId);
									if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
										obj = (ProgressionGroup)ClassCreator.StaticObjects[staticId];
									else
									{
										if (!string.IsNullOrEmpty(curItem.Hash) && curItem.Hash != "0")
											uint.TryParse(curItem.Hash, out hash);
										if (hash != 0 && sr.Exists(hash))
											obj = (ProgressionGroup)sr.Objects[hash];
										else if (curItem.Mode != 'P')
										{
											obj = new ProgressionGroup();
											if (hash != 0)
												sr.Objects[hash] = obj;
											obj.Load(sr);
										}
									}
									Progression = obj;
								}
							}
							else if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "659783F37E061469"))
							{
								while (true)
								{
									curItem = sr.Read();
									if (curItem.Mode == 'E' && curItem.FieldID == "659783F37E061469")
										break;
									else if (sr.EndFile)
										break;
								}
							}
						}
						break;
					case "5714B3B778015462":
						{
							var curItem = item;
							if (item.ListType == "List" &&
								item.FieldType == "Class" &&
								item.ClassID == "1580C6FF8F171529")
							{
								curItem = sr.Read();
								int count;
								int.TryParse(curItem.Value, out count);
								Abilities = new List<Ability>(new Ability[count]);
								for (int i = 0; i < count; i++)
								{
									curItem = sr.Read();
									if (curItem.Mode == 'E' && curItem.FieldID == "5714B3B778015462")
										break;
									long staticId = 0;
									uint hash = 0;
									Ability obj = null;
									if (!string.IsNullOrEmpty(curItem.StaticID) && curItem.StaticID != "0")
										long.TryParse(curItem.StaticID, out staticId);
									if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
										obj = (Ability)ClassCreator.StaticObjects[staticId];
									else
									{
										if (!string.IsNullOrEmpty(curItem.Hash) && curItem.Hash != "0")
											uint.TryParse(curItem.Hash, out hash);
										if (hash != 0 && sr.Exists(hash))
											obj = (Ability)sr.Objects[hash];
										else if (curItem.Mode != 'P')
										{
											obj = new Ability();
											if (hash != 0)
												sr.Objects[hash] = obj;
											obj.Load(sr);
										}
									}
									Abilities[i] = obj;
								}
							}
							if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "5714B3B778015462"))
							{
								while (true)
								{
									curItem = sr.Read();
									if (curItem.Mode == 'E' && curItem.FieldID == "5714B3B778015462")
										break;
									else if (sr.EndFile)
										break;
								}
							}
						}
						break;
					case "3F21C2875C02028A":
						{
							var curItem = item;
							if (item.ListType == "List" &&
								item.FieldType == "Class" &&
								item.ClassID == "27E9192799018592")
							{
								curItem = sr.Read();
								int count;
								int.TryParse(curItem.Value, out count);
								FaceChange = new List<FaceChange>(new FaceChange[count]);
								for (int i = 0; i < count; i++)
								{
									curItem = sr.Read();
									if (curItem.Mode == 'E' && curItem.FieldID == "3F21C2875C02028A")
										break;
									long staticId = 0;
									uint hash = 0;
									FaceChange obj = null;
									if (!string.IsNullOrEmpty(curItem.StaticID) && curItem.StaticID != "0")
										long.TryParse(curItem.StaticID, out staticId);
									if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
										obj = (FaceChange)ClassCreator.StaticObjects[staticId];
									else
									{
										if (!string.IsNullOrEmpty(curItem.Hash) && curItem.Hash != "0")
											uint.TryParse(curItem.Hash, out hash);
										if (hash != 0 && sr.Exists(hash))
											obj = (FaceChange)sr.Objects[hash];
										else if (curItem.Mode != 'P')
										{
											obj = new FaceChange();
											if (hash != 0)
												sr.Objects[hash] = obj;
											obj.Load(sr);
										}
									}
									FaceChange[i] = obj;
								}
							}
							if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "3F21C2875C02028A"))
							{
								while (true)
								{
									curItem = sr.Read();
									if (curItem.Mode == 'E' && curItem.FieldID == "3F21C2875C02028A")
										break;
									else if (sr.EndFile)
										break;
								}
							}
						}
						break;
					case "4E21D3F2AD021E50":
						{
							var curItem = item;
							if (item.FieldType == "Int")
							{
								if (!(curItem.Mode == 'E' && curItem.FieldID == "4E21D3F2AD021E50"))
									DefaultDuration = curItem.AsInt();
							}
							else if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "4E21D3F2AD021E50"))
							{
								while (true)
								{
									curItem = sr.Read();
									if (curItem.Mode == 'E' && curItem.FieldID == "4E21D3F2AD021E50")
										break;
									else if (sr.EndFile)
										break;
								}
							}
						}
						break;
					case "37E3DA80EC010DF1":
						{
							var curItem = item;
							if (item.ListType == "List" &&
								item.FieldType == "Class" &&
								item.ClassID == "471BFB81AF07787D")
							{
								curItem = sr.Read();
								int count;
								int.TryParse(curItem.Value, out count);
								ChangeStat = new List<StatInt>(new StatInt[count]);
								for (int i = 0; i < count; i++)
								{
									curItem = sr.Read();
									if (curItem.Mode == 'E' && curItem.FieldID == "37E3DA80EC010DF1")
										break;
									long staticId = 0;
									uint hash = 0;
									StatInt obj = null;
									if (!string.IsNullOrEmpty(curItem.StaticID) && curItem.StaticID != "0")
										long.TryParse(curItem.StaticID, out staticId);
									if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
										obj = (StatInt)ClassCreator.StaticObjects[staticId];
									else
									{
										if (!string.IsNullOrEmpty(curItem.Hash) && curItem.Hash != "0")
											uint.TryParse(curItem.Hash, out hash);
										if (hash != 0 && sr.Exists(hash))
											obj = (StatInt)sr.Objects[hash];
										else if (curItem.Mode != 'P')
										{
											obj = new StatInt();
											if (hash != 0)
												sr.Objects[hash] = obj;
											obj.Load(sr);
										}
									}
									ChangeStat[i] = obj;
								}
							}
							if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "37E3DA80EC010DF1"))
							{
								while (true)
								{
									curItem = sr.Read();
									if (curItem.Mode == 'E' && curItem.FieldID == "37E3DA80EC010DF1")
										break;
									else if (sr.EndFile)
										break;
								}
							}
						}
						break;
					case "75936AD92601B58F":
						{
							var curItem = item;
							if (item.ListType == "List" &&
								item.FieldType == "Class" &&
								item.ClassID == "1F936AC2D901B0E5")
							{
								curItem = sr.Read();
								int count;
								int.TryParse(curItem.Value, out count);
								Groups = new List<TraitGroup>(new TraitGroup[count]);
								for (int i = 0; i < count; i++)
								{
									curItem = sr.Read();
									if (curItem.Mode == 'E' && curItem.FieldID == "75936AD92601B58F")
										break;
									long staticId = 0;
									uint hash = 0;
									TraitGroup obj = null;
									if (!string.IsNullOrEmpty(curItem.StaticID) && curItem.StaticID != "0")
										long.TryParse(curItem.StaticID, out staticId);
									if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
										obj = (TraitGroup)ClassCreator.StaticObjects[staticId];
									else
									{
										if (!string.IsNullOrEmpty(curItem.Hash) && curItem.Hash != "0")
											uint.TryParse(curItem.Hash, out hash);
										if (hash != 0 && sr.Exists(hash))
											obj = (TraitGroup)sr.Objects[hash];
										else if (curItem.Mode != 'P')
										{
											obj = new TraitGroup();
											if (hash != 0)
												sr.Objects[hash] = obj;
											obj.Load(sr);
										}
									}
									Groups[i] = obj;
								}
							}
							if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "75936AD92601B58F"))
							{
								while (true)
								{
									curItem = sr.Read();
									if (curItem.Mode == 'E' && curItem.FieldID == "75936AD92601B58F")
										break;
									else if (sr.EndFile)
										break;
								}
							}
						}
						break;
					case "27C7A4DB77051451":
						{
							var curItem = item;
							if (item.FieldType == "Int")
							{
								if (!(curItem.Mode == 'E' && curItem.FieldID == "27C7A4DB77051451"))
									ScoreCost = curItem.AsInt();
							}
							else if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "27C7A4DB77051451"))
							{
								while (true)
								{
									curItem = sr.Read();
									if (curItem.Mode == 'E' && curItem.FieldID == "27C7A4DB77051451")
										break;
									else if (sr.EndFile)
										break;
								}
							}
						}
						break;
					case "5FF5F93F6309A2FB":
						{
							var curItem = item;
							if (item.FieldType == "Int")
							{
								if (!(curItem.Mode == 'E' && curItem.FieldID == "5FF5F93F6309A2FB"))
									MaxStacks = curItem.AsInt();
							}
							else if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "5FF5F93F6309A2FB"))
							{
								while (true)
								{
									curItem = sr.Read();
									if (curItem.Mode == 'E' && curItem.FieldID == "5FF5F93F6309A2FB")
										break;
									else if (sr.EndFile)
										break;
								}
							}
						}
						break;
					case "357FA9A67F0609F1":
						{
							var curItem = item;
							if (item.FieldType == "Long")
							{
								if (!(curItem.Mode == 'E' && curItem.FieldID == "357FA9A67F0609F1"))
									ID = curItem.AsLong();
							}
							else if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "357FA9A67F0609F1"))
							{
								while (true)
								{
									curItem = sr.Read();
									if (curItem.Mode == 'E' && curItem.FieldID == "357FA9A67F0609F1")
										break;
									else if (sr.EndFile)
										break;
								}
							}
						}
						break;
					case "6F7FA9A2B20607D9":
						{
							var curItem = item;
							if (item.FieldType == "Long")
							{
								if (!(curItem.Mode == 'E' && curItem.FieldID == "6F7FA9A2B20607D9"))
									Name_TagID = curItem.AsLong();
							}
							else if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "6F7FA9A2B20607D9"))
							{
								while (true)
								{
									curItem = sr.Read();
									if (curItem.Mode == 'E' && curItem.FieldID == "6F7FA9A2B20607D9")
										break;
									else if (sr.EndFile)
										break;
								}
							}
						}
						break;
					case "17976768E706B668":
						{
							var curItem = item;
							if (item.FieldType == "Long")
							{
								if (!(curItem.Mode == 'E' && curItem.FieldID == "17976768E706B668"))
									Description_TagID = curItem.AsLong();
							}
							else if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "17976768E706B668"))
							{
								while (true)
								{
									curItem = sr.Read();
									if (curItem.Mode == 'E' && curItem.FieldID == "17976768E706B668")
										break;
									else if (sr.EndFile)
										break;
								}
							}
						}
						break;
				}
			}
		}
		public override void LoadMod(string data)
		{
			using (var sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var rootObj = sr.RootObject.ReadObject("PoisonTrait");
					try
					{
						if (rootObj != null && rootObj.Fields != null && rootObj.Fields.Count > 0)
						{
							LoadMod(rootObj);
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
			}
		}
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			long objID = 0;
			ReadItem tagObj = null;
			ReadItem listObj = null;
			if (sr.Exists("FemaleName"))
				FemaleName_TagID = sr.ReadInt64("FemaleName");
			listObj = sr.ReadObject("Modifiers");
			if (listObj != null)
			{
				foreach (var it in listObj.Fields)
				{
					long id = 0;
					if (it.Value.Exists("StaticObjectID"))
						id = it.Value.ReadInt64("StaticObjectID");
					if (id != 0)
					{
						EncounterModifier item = null;
						foreach (var elem in Modifiers)
						{
							if (elem.Static_ObjectID == id)
							{
								item = elem;
								break;
							}
						}
						if (item != null)
							item.LoadMod(it.Value);
						else if (sr.Exists("Modifiers"))
						{
							item = new EncounterModifier();
							item.LoadMod(it.Value);
							Modifiers.Add(item);
							if (it.Value.Exists("StaticObjectID"))
							{
								item.EncounterModifier_ObjectID = it.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[item.EncounterModifier_ObjectID] = item;
								ClassCreator.AllStaticObjects[item.EncounterModifier_ObjectID] = item;
							}
						}
					}
				}
			}
			if (sr.Exists("Progression"))
			{
				tagObj = sr.ReadObject("Progression");
				if (tagObj != null)
				{
					if (tagObj.Exists("ValueID"))
					{
						objID = tagObj.ReadInt64("ValueID");
						if (objID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objID))
							Progression = (ProgressionGroup)ClassCreator.AllStaticObjects[objID];
					}
					else
						if (Progression != null) Progression.LoadMod(tagObj);
				}
			}
			listObj = sr.ReadObject("Abilities");
			if (listObj != null)
			{
				foreach (var it in listObj.Fields)
				{
					long id = 0;
					if (it.Value.Exists("StaticObjectID"))
						id = it.Value.ReadInt64("StaticObjectID");
					if (id != 0)
					{
						Ability item = null;
						foreach (var elem in Abilities)
						{
							if (elem.Static_ObjectID == id)
							{
								item = elem;
								break;
							}
						}
						if (item != null)
							item.LoadMod(it.Value);
						else if (sr.Exists("Abilities"))
						{
							item = new Ability();
							item.LoadMod(it.Value);
							Abilities.Add(item);
							if (it.Value.Exists("StaticObjectID"))
							{
								item.Ability_ObjectID = it.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[item.Ability_ObjectID] = item;
								ClassCreator.AllStaticObjects[item.Ability_ObjectID] = item;
							}
						}
					}
				}
			}
			listObj = sr.ReadObject("FaceChange");
			if (listObj != null)
			{
				foreach (var it in listObj.Fields)
				{
					long id = 0;
					if (it.Value.Exists("StaticObjectID"))
						id = it.Value.ReadInt64("StaticObjectID");
					if (id != 0)
					{
						FaceChange item = null;
						foreach (var elem in FaceChange)
						{
							if (elem.Static_ObjectID == id)
							{
								item = elem;
								break;
							}
						}
						if (item != null)
							item.LoadMod(it.Value);
						else if (sr.Exists("FaceChange"))
						{
							item = new FaceChange();
							item.LoadMod(it.Value);
							FaceChange.Add(item);
							if (it.Value.Exists("StaticObjectID"))
							{
								item.FaceChange_ObjectID = it.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[item.FaceChange_ObjectID] = item;
								ClassCreator.AllStaticObjects[item.FaceChange_ObjectID] = item;
							}
						}
					}
				}
			}
			if (sr.Exists("DefaultDuration"))
				DefaultDuration = sr.ReadInt32("DefaultDuration");
			listObj = sr.ReadObject("ChangeStat");
			if (listObj != null)
			{
				foreach (var it in listObj.Fields)
				{
					long id = 0;
					if (it.Value.Exists("StaticObjectID"))
						id = it.Value.ReadInt64("StaticObjectID");
					if (id != 0)
					{
						StatInt item = null;
						foreach (var elem in ChangeStat)
						{
							if (elem.Static_ObjectID == id)
							{
								item = elem;
								break;
							}
						}
						if (item != null)
							item.LoadMod(it.Value);
						else if (sr.Exists("ChangeStat"))
						{
							item = new StatInt();
							item.LoadMod(it.Value);
							ChangeStat.Add(item);
							if (it.Value.Exists("StaticObjectID"))
							{
								item.StatInt_ObjectID = it.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[item.StatInt_ObjectID] = item;
								ClassCreator.AllStaticObjects[item.StatInt_ObjectID] = item;
							}
						}
					}
				}
			}
			listObj = sr.ReadObject("Groups");
			if (listObj != null)
			{
				foreach (var it in listObj.Fields)
				{
					long id = 0;
					if (it.Value.Exists("StaticObjectID"))
						id = it.Value.ReadInt64("StaticObjectID");
					if (id != 0)
					{
						TraitGroup item = null;
						foreach (var elem in Groups)
						{
							if (elem.Static_ObjectID == id)
							{
								item = elem;
								break;
							}
						}
						if (item != null)
							item.LoadMod(it.Value);
						else if (sr.Exists("Groups"))
						{
							item = new TraitGroup();
							item.LoadMod(it.Value);
							Groups.Add(item);
							if (it.Value.Exists("StaticObjectID"))
							{
								item.TraitGroup_ObjectID = it.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[item.TraitGroup_ObjectID] = item;
								ClassCreator.AllStaticObjects[item.TraitGroup_ObjectID] = item;
							}
						}
					}
				}
			}
			if (sr.Exists("ScoreCost"))
				ScoreCost = sr.ReadInt32("ScoreCost");
			if (sr.Exists("MaxStacks"))
				MaxStacks = sr.ReadInt32("MaxStacks");
			if (sr.Exists("ID"))
				ID = sr.ReadInt64("ID");
			if (sr.Exists("Name"))
				Name_TagID = sr.ReadInt64("Name");
			if (sr.Exists("Description"))
				Description_TagID = sr.ReadInt64("Description");

		}
		public override void InitMod(string data)
		{
			using (var sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var rootObj = sr.RootObject.ReadObject("PoisonTrait");
					try
					{
						if (rootObj != null && rootObj.Fields != null && rootObj.Fields.Count > 0)
						{
							InitMod(rootObj);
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
			}
		}
		public override void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			long objID = 0;
			ReadItem tagObj = null;
			ReadItem listObj = null;
			listObj = sr.ReadObject("Modifiers");
			if (listObj != null)
			{
				foreach (var it in listObj.Fields)
				{
					long id = 0;
					if (it.Value.Exists("StaticObjectID"))
						id = it.Value.ReadInt64("StaticObjectID");
					if (id != 0)
					{
						EncounterModifier item = null;
						foreach (var elem in Modifiers)
						{
							if (elem.Static_ObjectID == id)
							{
								item = elem;
								break;
							}
						}
						if (item != null)
							item.InitMod(it.Value);
					}
				}
			}
			if (sr.Exists("Progression"))
			{
				tagObj = sr.ReadObject("Progression");
				if (tagObj != null && tagObj.Exists("ValueID"))
				{
					objID = tagObj.ReadInt64("ValueID");
					if (objID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objID))
						Progression = (ProgressionGroup)ClassCreator.AllStaticObjects[objID];
				}
			}
			listObj = sr.ReadObject("Abilities");
			if (listObj != null)
			{
				foreach (var it in listObj.Fields)
				{
					long id = 0;
					if (it.Value.Exists("StaticObjectID"))
						id = it.Value.ReadInt64("StaticObjectID");
					if (id != 0)
					{
						Ability item = null;
						foreach (var elem in Abilities)
						{
							if (elem.Static_ObjectID == id)
							{
								item = elem;
								break;
							}
						}
						if (item != null)
							item.InitMod(it.Value);
					}
				}
			}
			listObj = sr.ReadObject("FaceChange");
			if (listObj != null)
			{
				foreach (var it in listObj.Fields)
				{
					long id = 0;
					if (it.Value.Exists("StaticObjectID"))
						id = it.Value.ReadInt64("StaticObjectID");
					if (id != 0)
					{
						FaceChange item = null;
						foreach (var elem in FaceChange)
						{
							if (elem.Static_ObjectID == id)
							{
								item = elem;
								break;
							}
						}
						if (item != null)
							item.InitMod(it.Value);
					}
				}
			}
			listObj = sr.ReadObject("ChangeStat");
			if (listObj != null)
			{
				foreach (var it in listObj.Fields)
				{
					long id = 0;
					if (it.Value.Exists("StaticObjectID"))
						id = it.Value.ReadInt64("StaticObjectID");
					if (id != 0)
					{
						StatInt item = null;
						foreach (var elem in ChangeStat)
						{
							if (elem.Static_ObjectID == id)
							{
								item = elem;
								break;
							}
						}
						if (item != null)
							item.InitMod(it.Value);
					}
				}
			}
			listObj = sr.ReadObject("Groups");
			if (listObj != null)
			{
				foreach (var it in listObj.Fields)
				{
					long id = 0;
					if (it.Value.Exists("StaticObjectID"))
						id = it.Value.ReadInt64("StaticObjectID");
					if (id != 0)
					{
						TraitGroup item = null;
						foreach (var elem in Groups)
						{
							if (elem.Static_ObjectID == id)
							{
								item = elem;
								break;
							}
						}
						if (item != null)
							item.InitMod(it.Value);
					}
				}
			}

		}
		public override string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "PoisonTrait";
			using (var sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "PoisonTrait";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 5718649901891061194);
			sw.WriteField("FemaleName", FemaleName_TagID);
			if (Modifiers != null)
			{
				sw.WriteObject("Modifiers");
				sw.WriteField("Count", Modifiers.Count);
				for (int i = 0; i < Modifiers.Count; i++)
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
			if (Progression != null)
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
			if (Abilities != null)
			{
				sw.WriteObject("Abilities");
				sw.WriteField("Count", Abilities.Count);
				for (int i = 0; i < Abilities.Count; i++)
				{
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
				}
				sw.WriteEndObject("Abilities");
			}
			if (FaceChange != null)
			{
				sw.WriteObject("FaceChange");
				sw.WriteField("Count", FaceChange.Count);
				for (int i = 0; i < FaceChange.Count; i++)
				{
					if (FaceChange[i] != null)
					{
						if (FaceChange[i].FaceChange_ObjectID != 0)
							sw.WriteField("FaceChange[" + i + "].ObjectID", FaceChange[i].FaceChange_ObjectID);
						else
						{
							sw.WriteField("FaceChange[" + i + "].Hash", FaceChange[i].GetHashCode());
							if (!sw.ObjSet.Contains(FaceChange[i].GetHashCode()))
							{
								FaceChange[i].Serialize(sw, "FaceChange[" + i + "]");
								sw.ObjSet.Add(FaceChange[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("FaceChange");
			}
			sw.WriteField("DefaultDuration", DefaultDuration);
			if (ChangeStat != null)
			{
				sw.WriteObject("ChangeStat");
				sw.WriteField("Count", ChangeStat.Count);
				for (int i = 0; i < ChangeStat.Count; i++)
				{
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
				}
				sw.WriteEndObject("ChangeStat");
			}
			if (Groups != null)
			{
				sw.WriteObject("Groups");
				sw.WriteField("Count", Groups.Count);
				for (int i = 0; i < Groups.Count; i++)
				{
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
				}
				sw.WriteEndObject("Groups");
			}
			sw.WriteField("ScoreCost", ScoreCost);
			sw.WriteField("MaxStacks", MaxStacks);
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			sw.WriteEndObject(tag_name);
		}
		public static PoisonTrait Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "PoisonTrait";
			using (var sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var rootObj = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (rootObj != null && rootObj.Fields != null && rootObj.Fields.Count > 0)
						{
							PoisonTrait newObj = new PoisonTrait();
							if (rootObj.ReadInt64("ClassID") == 5718649901891061194)
							{
								newObj.Deserialize(rootObj, isStatic);
							}
							return newObj;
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
			}
			return null;
		}
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Modifiers = new List<EncounterModifier>();
			Progression = null;
			Abilities = new List<Ability>();
			FaceChange = new List<FaceChange>();
			ChangeStat = new List<StatInt>();
			Groups = new List<TraitGroup>();
			if (sr != null)
			{
				int hash = 0;
				long objID = 0;
				ReadItem listObj = null;
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					PoisonTrait_ObjectID = sr.ReadInt64("StaticObjectID");
					if (PoisonTrait_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(PoisonTrait_ObjectID))
						ClassCreator.AllStaticObjects[PoisonTrait_ObjectID] = this;
				}
				FemaleName_TagID = sr.ReadInt64("FemaleName");
				listObj = sr.ReadObject("Modifiers");
				if (listObj != null)
				{
					int count = listObj.ReadInt32("Count");
					Modifiers = new List<EncounterModifier>(new EncounterModifier[count]);
					for (int i = 0; i < count; i++)
					{
						if (listObj.Exists("Modifiers[" + i + "].ObjectID"))
						{
							objID = listObj.ReadInt64("Modifiers[" + i + "].ObjectID");
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
								Modifiers[i] = (EncounterModifier)ClassCreator.StaticObjects[objID];
						}
						else if (listObj.Exists("Modifiers[" + i + "]") || listObj.Exists("Modifiers[" + i + "].Hash"))
						{
							hash = listObj.ReadInt32("Modifiers[" + i + "].Hash");
							if (hash != 0 && listObj.StringReader.Exists(hash))
								Modifiers[i] = (EncounterModifier)listObj.StringReader.Objects[hash];
							else
							{
								Modifiers[i] = new EncounterModifier();
								ReadItem tmpObj =listObj.ReadObject("Modifiers[" + i + "]");
								Modifiers[i].Deserialize(tmpObj, isStatic);
								if (hash != 0)
									listObj.StringReader.Objects[hash] = Modifiers[i];
							}
						}
					}
				}
				if (sr.Exists("Progression.ObjectID"))
				{
					objID = sr.ReadInt64("Progression.ObjectID");
					if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
						Progression = (ProgressionGroup)ClassCreator.StaticObjects[objID];
				}
				else if (sr.Exists("Progression") || sr.Exists("Progression.Hash"))
				{
					hash = sr.ReadInt32("Progression.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
						Progression = (ProgressionGroup)sr.StringReader.Objects[hash];
					else
					{
						Progression = new ProgressionGroup();
						ReadItem tmpObj = sr.ReadObject("Progression");
						Progression.Deserialize(tmpObj, isStatic);
						if (hash != 0)
							sr.StringReader.Objects[hash] = Progression;
					}
				}
				listObj = sr.ReadObject("Abilities");
				if (listObj != null)
				{
					int count = listObj.ReadInt32("Count");
					Abilities = new List<Ability>(new Ability[count]);
					for (int i = 0; i < count; i++)
					{
						if (listObj.Exists("Abilities[" + i + "].ObjectID"))
						{
							objID = listObj.ReadInt64("Abilities[" + i + "].ObjectID");
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
								Abilities[i] = (Ability)ClassCreator.StaticObjects[objID];
						}
						else if (listObj.Exists("Abilities[" + i + "]") || listObj.Exists("Abilities[" + i + "].Hash"))
						{
							hash = listObj.ReadInt32("Abilities[" + i + "].Hash");
							if (hash != 0 && listObj.StringReader.Exists(hash))
								Abilities[i] = (Ability)listObj.StringReader.Objects[hash];
							else
							{
								Abilities[i] = new Ability();
								ReadItem tmpObj =listObj.ReadObject("Abilities[" + i + "]");
								Abilities[i].Deserialize(tmpObj, isStatic);
								if (hash != 0)
									listObj.StringReader.Objects[hash] = Abilities[i];
							}
						}
					}
				}
				listObj = sr.ReadObject("FaceChange");
				if (listObj != null)
				{
					int count = listObj.ReadInt32("Count");
					FaceChange = new List<FaceChange>(new FaceChange[count]);
					for (int i = 0; i < count; i++)
					{
						if (listObj.Exists("FaceChange[" + i + "].ObjectID"))
						{
							objID = listObj.ReadInt64("FaceChange[" + i + "].ObjectID");
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
								FaceChange[i] = (FaceChange)ClassCreator.StaticObjects[objID];
						}
						else if (listObj.Exists("FaceChange[" + i + "]") || listObj.Exists("FaceChange[" + i + "].Hash"))
						{
							hash = listObj.ReadInt32("FaceChange[" + i + "].Hash");
							if (hash != 0 && listObj.StringReader.Exists(hash))
								FaceChange[i] = (FaceChange)listObj.StringReader.Objects[hash];
							else
							{
								FaceChange[i] = new FaceChange();
								ReadItem tmpObj =listObj.ReadObject("FaceChange[" + i + "]");
								FaceChange[i].Deserialize(tmpObj, isStatic);
								if (hash != 0)
									listObj.StringReader.Objects[hash] = FaceChange[i];
							}
						}
					}
				}
				DefaultDuration = sr.ReadInt32("DefaultDuration");
				listObj = sr.ReadObject("ChangeStat");
				if (listObj != null)
				{
					int count = listObj.ReadInt32("Count");
					ChangeStat = new List<StatInt>(new StatInt[count]);
					for (int i = 0; i < count; i++)
					{
						if (listObj.Exists("ChangeStat[" + i + "].ObjectID"))
						{
							objID = listObj.ReadInt64("ChangeStat[" + i + "].ObjectID");
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
								ChangeStat[i] = (StatInt)ClassCreator.StaticObjects[objID];
						}
						else if (listObj.Exists("ChangeStat[" + i + "]") || listObj.Exists("ChangeStat[" + i + "].Hash"))
						{
							hash = listObj.ReadInt32("ChangeStat[" + i + "].Hash");
							if (hash != 0 && listObj.StringReader.Exists(hash))
								ChangeStat[i] = (StatInt)listObj.StringReader.Objects[hash];
							else
							{
								ChangeStat[i] = new StatInt();
								ReadItem tmpObj =listObj.ReadObject("ChangeStat[" + i + "]");
								ChangeStat[i].Deserialize(tmpObj, isStatic);
								if (hash != 0)
									listObj.StringReader.Objects[hash] = ChangeStat[i];
							}
						}
					}
				}
				listObj = sr.ReadObject("Groups");
				if (listObj != null)
				{
					int count = listObj.ReadInt32("Count");
					Groups = new List<TraitGroup>(new TraitGroup[count]);
					for (int i = 0; i < count; i++)
					{
						if (listObj.Exists("Groups[" + i + "].ObjectID"))
						{
							objID = listObj.ReadInt64("Groups[" + i + "].ObjectID");
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
								Groups[i] = (TraitGroup)ClassCreator.StaticObjects[objID];
						}
						else if (listObj.Exists("Groups[" + i + "]") || listObj.Exists("Groups[" + i + "].Hash"))
						{
							hash = listObj.ReadInt32("Groups[" + i + "].Hash");
							if (hash != 0 && listObj.StringReader.Exists(hash))
								Groups[i] = (TraitGroup)listObj.StringReader.Objects[hash];
							else
							{
								Groups[i] = new TraitGroup();
								ReadItem tmpObj =listObj.ReadObject("Groups[" + i + "]");
								Groups[i].Deserialize(tmpObj, isStatic);
								if (hash != 0)
									listObj.StringReader.Objects[hash] = Groups[i];
							}
						}
					}
				}
				ScoreCost = sr.ReadInt32("ScoreCost");
				MaxStacks = sr.ReadInt32("MaxStacks");
				ID = sr.ReadInt64("ID");
				Name_TagID = sr.ReadInt64("Name");
				Description_TagID = sr.ReadInt64("Description");
			}
		}
	}
}
#endregion
