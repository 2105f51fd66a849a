/*
 * Keeps a named list of ID/name entries for one data category, looks entries up by name or ID, and
 * can rebuild that list from the game's data tables. A lookup checks this table first, then each
 * fallback table in order, and returns the placeholder only when all of them miss. ID lookups go
 * through a dictionary that is rebuilt from the list whenever its size no longer matches the
 * list's size. CreateType merges a source table, picked by SetType, into the list through the
 * Create overloads; entries that already exist keep their identity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Sirenix.OdinInspector;
using DeExtensions;
using LogicEngine;

namespace VALSAFEN
{
	[Serializable]
	public abstract class DataSet<T> : DataSet where T: Data, new()
	{
		/// <summary>
		/// Returned by the GetData overloads when nothing matches and canUsePlaceholder is true.
		/// </summary>
		public T Placeholder;
		public List<T> DataList;

		public virtual void AddData(T data)
		{
			DataList.Add(data);
		}

		public virtual void RemoveData(T data)
		{
			DataList.Remove(data);
		}

		public virtual T GetData(string name, bool canUsePlaceholder = true)
		{
			T result = null;

			// Names are compared case-insensitively here, so "Goblin" and "GOBLIN" find the same
			// entry. The merge code in Create and AddDataItem compares names case-sensitively.
			var found = DataList.Find((d => d.Name.ToLower() == name.ToLower()));
			
			if (found != null) result = found;
			else foreach (var dataSet in FallbackDataSets)
			{
				// Fallbacks are asked with canUsePlaceholder false, so a fallback's placeholder is
				// never returned and only this table's placeholder can stand in. A fallback's own
				// fallbacks are searched too, because the call recurses.
				result = dataSet.GetData(name, false);
				if (result != null) break;
			}
			
			if (result == null && canUsePlaceholder) result = Placeholder;

			return result;
		}

		public virtual T GetData(long id, bool canUsePlaceholder = true)
		{
			T result = null;

			// The cache is rebuilt when it is empty or when an entry was added or removed from the
			// list directly, which changes the count.
			if (_dict.IsNullOrEmpty() || _dict.Count != DataList.Count)
			{
				CacheData();
			}

			T found = null;

			if (_dict.ContainsKey(id))
			{
				found = _dict[id];
			}

			if (found != null) result = found;
			else foreach (var dataSet in FallbackDataSets)
			{
				result = dataSet.GetData(id, false);
				if (result != null) break;
			}
			
			if (result == null && canUsePlaceholder) result = Placeholder;

			return result;
		}

		/// <summary>
		/// Also strips null entries from DataList. When two entries share an ID, the first one in
		/// the list is the one that gets cached.
		/// </summary>
		private void CacheData()
		{
			_dict.Clear();
			DataList.RemoveAll(d => d == null);
			
			DataList.ForEach(data =>
			{
				if (!_dict.ContainsKey(data.ID))
				{
					_dict.Add(data.ID, data);
				}
			});
		}

		/// <summary>
		/// True only when this table or a fallback holds the entry; the placeholder is not used here.
		/// </summary>
		public bool HasData(string name)
		{
			return (GetData(name, false) != null);
		}

		public bool HasData(long id)
		{
			return (GetData(id, false) != null);
		}

		/// <summary>
		/// Resolves the ID through GetData, so a missing ID is looked up as the placeholder, or as
		/// null when no placeholder is set.
		/// </summary>
		public int GetIndex(long id)
		{
			if (DataList != null)
			{
				return DataList.IndexOf(GetData(id));
			}

			return 0;
		}
		
		/// <summary>
		/// Both managers are initialised first so that the GameData tables are filled before they
		/// are read. C# picks the Create overload at compile time from the argument's static type.
		/// Lazy Concat results can only go to the IEnumerable&lt;IAsset&gt; overload.
		/// </summary>
		public override void CreateType()
		{
			GM.Init();
			GM.GameManager.Init();
			switch (SetType)
			{
				case EDataSetType.SPIRE_CONVERSATIONS:
					Create( GameData.SpireConversations );
					break;
				case EDataSetType.ROOMS:
					Create( GameData.Rooms );
					break;
				case EDataSetType.CREATURE_FAMILIES:
					Create(GameData.CreatureFamilies);
					break;
				case EDataSetType.QUEST_STAGES:
					Create(GameData.QuestStages);
					break;
				case EDataSetType.QUEST_ORIGINATORS:
					Create(GameData.QuestOriginators);
					break;
				case EDataSetType.ABILITY_TYPES:
					Create(GameData.AbilityBases);
					break;
				case EDataSetType.REALM:
					Create(GameData.CreatureRealms);
					break;
				case EDataSetType.ADVENTURES:
					Create(GameData.AdventureTypes);
					break;
				case EDataSetType.SEASONS:
					Create(GameData.Seasons);
					break;
				case EDataSetType.HEX_EFFECT:
					Create(GameData.HexEffects);
					break;
				case EDataSetType.ENVIROMENTAL_EFFECT:
					Create(GameData.EnviromentalEffects);
					break;
				case EDataSetType.ENVIROMENTAL_CONDITIONS:
					Create(GameData.EnvironmentConditions);
					break;
				case EDataSetType.ENCOUNTER_ENTITY:
					// Location entities are merged in after encounter entities, so an ID present
					// in both ends up on the same entry.
					var encounterEntitiesCombined = GameData.EncounterEntities.Concat(GameData.LocationEntities);
					Create(encounterEntitiesCombined);
					break;
				case EDataSetType.ENCOUNTER_DEATH_TYPE:
					Create(GameData.DeathTypes);
					break;
				case EDataSetType.MAP_DANGERS:
					Create(GameData.Dangers);
					break;
				case EDataSetType.MAP_BIOMES:
					Create(GameData.Biomes);
					break;
				case EDataSetType.CREATURE_TYPES:
					Create(GameData.Creatures);
					break;
				case EDataSetType.ITEMS_ALCHEMY_MIXTURES:
					Create(GameData.Items.FindAll(itemType => itemType.Groups.Contains(GameData.ItemGroups_Obj.Alchemy)));
					break;
				case EDataSetType.ITEMS_CONSUME:
					Create(GameData.Items.FindAll(itemType => !itemType.Groups.Contains(GameData.ItemGroups_Obj.EncounterUse)));
					break;
				case EDataSetType.ITEMS_USE: 
					Create(GameData.Items.FindAll(itemType => itemType.Groups.Contains(GameData.ItemGroups_Obj.EncounterUse)));
					break;
				case EDataSetType.ESSENCE: 
					Create(GameData.Essences);
					break;
				case EDataSetType.ITEMS_EQUIPMENT:
					Create(GameData.Items.FindAll(type=>type.Groups.Contains(GameData.ItemGroups_Obj.Equipment)));
					break;
				case EDataSetType.ENCOUNTER_LOCATION_TYPES:
					Create(GameData.LocationEntities);
					break;
				case EDataSetType.MAP_MODIFIERS:
					Create(GameData.MapModifications);
					break;
				case EDataSetType.MAP_LOCATION_TYPES:
					List<clLocationType> allLocations = GameData.LocationTypes;
					List<DwellingType> dwellings = GameData.Dwellings;
					List<InterestPointType> IPs = GameData.InterestPointTypes;
					List<clLocationType> decorations = GameData.DecorationLocations;
					// Only map-visible locations are kept, and any location in the Type location
					// group is left out.
					List<clLocationType> locations = allLocations.Concat( dwellings ).Concat( IPs ).Concat( decorations )
						.Where( x => x.ShowOnMap ).Where( x => x.Group != GameData.LocationGroups_Obj.Type ).ToList();
					Create(locations);
					break;
				case EDataSetType.TOKEN_TYPES:
					Create(GameData.ConditionTokens);
					break;
				case EDataSetType.SPELLS:
					Create( ( GameData.ElementSpells.Concat( GameData.ComboSpells ).Concat(GameData.EnemySpells) ).ToList() );

					break;
				case EDataSetType.ELEMENTS:
					Create( GameData.Elements );
					break;
				case EDataSetType.CAMPAIGN_LORE_OBJECT:
					Create( GameData.CampaignLoreObjects );
					break;
				case EDataSetType.ITEMS:
					var items = new List<clItemType>();
					items.AddRange(GameData.Items);
					items.AddRange(GameData.Food);
					Create(items);
					break;
				case EDataSetType.ITEMS_MAP:
					var itemsMap = new List<clItemType>();
					itemsMap.AddRange(GameData.Items.Where(x => x.Groups.Contains(GameData.ItemGroups_Obj.NaturalResources) || x.Groups.Contains(GameData.ItemGroups_Obj.FoodResources)));
					Create(itemsMap);
					break;
				case EDataSetType.CHARACTER_GENDER:
					Create(Dictionary.Gender);
					break;
				case EDataSetType.CHARACTER_STATS:
					Create(GameData.Stats);
					break;
				case EDataSetType.ITEM_GROUPS:
					Create(GameData.ItemGroups);
					break;
				case EDataSetType.CHAPTER_MAP:
					Create(GameData.CampaignMaps);
					break;
				case EDataSetType.INTEREST_POINT:
					Create(GameData.InterestPointTypes);
					break;
				case EDataSetType.RARITY_LEVELS:
					Create(Dictionary.Rarity);
					break;
				case EDataSetType.PROGRESSION_GROUPS:
					Create(GameData.TraitProgression);
					break;
				case EDataSetType.DRIVING_FORCE:
					Create(GameData.DrivingForces);
					break;
				case EDataSetType.QUEST_TYPES:
					Create(GameData.QuestType);
					break;
				case EDataSetType.STORIES:
					Create(GameData.Stories);
					break;
				case EDataSetType.MUSIC:
					Create(GameData.Music);
					break;
				case EDataSetType.SPELLCLASSES:
					Create(GameData.SpellClasses);
					break;
				case EDataSetType.STORY_CHOICES:
					Create(GameData.StoryChoices);
					break;
				case EDataSetType.TOKEN_RULE_TYPES:
					Create(GameData.TokenRuleTypes);
					break;
			}

		}

		/// <summary>
		/// An existing entry is matched by ID or by exact editor name, and then it takes both
		/// values from the source. For example, an entry {5, "Goblin"} becomes {5, "Goblin Chief"}
		/// when source item 5 is renamed, and it becomes {9, "Goblin"} when a source item named
		/// "Goblin" now carries ID 9. Source items that match nothing are appended. Entries that no
		/// source item matches are left in place.
		/// </summary>
		private void Create(IEnumerable<IAsset> dataList)
		{
			GM.GameManager.Init();
			
			foreach (IAsset item in dataList)
			{
				var itemId = item.GetID();
				var dataSetPlaceholder =
					DataList.Find(d => d.ID == itemId || d.Name == item.GetEditorName());
				if (dataSetPlaceholder != null)
				{
					dataSetPlaceholder.Name = item.GetEditorName();
					dataSetPlaceholder.ID = itemId;
				}
				else
				{
					var newData =new T
						{
							ID = itemId,
							Name = item.GetEditorName(),
						};
					DataList.Add(newData);
				}
			}
		}

		private void Create(List<BaseObject> dataList)
		{
			foreach (var item in dataList)
			{
				var name = item.EditorObjectName;
				var itemId = item.ID;
				AddDataItem(itemId, name);
			}
		}

		private void Create(List<CreatureType> dataList)
		{
			GM.GameManager.Init();
			
			// Reads GameData.Creatures and merges by ID or editor name, using the same rules as
			// AddDataItem.
			foreach (var item in GameData.Creatures)
			{
				var dataSetPlaceholder =
					DataList.Find(d => d.ID == item.ID || d.Name == item.EditorObjectName);
				if (dataSetPlaceholder != null)
				{
					dataSetPlaceholder.Name = item.EditorObjectName;
					dataSetPlaceholder.ID = item.ID;
				}
				else
				{
					var newData = new T
					{
						ID = item.ID,
						Name = item.EditorObjectName,
					};
					DataList.Add(newData);
				}
			}
		}

		private void Create(List<ChoiceLine> storyChoices)
		{
			foreach (var line in storyChoices)
			{
				// Every choice adds its target line, so a line reached from several choices still
				// ends up as one entry, because AddDataItem matches it by ID.
				foreach (var choice in line.Choices)
				{
					
					var name = choice.NextLine.EditorObjectName;
					var itemId = choice.NextLine.ID;
					AddDataItem(itemId, name);
				}
			}
		}

		/// <summary>
		/// Returns null when src is null or when it has no public property with that name.
		/// </summary>
		public static object GetPropValue(object src, string propName)
		{
			return src?.GetType().GetProperty(propName)?.GetValue(src, null);
		}

		private void AddDataItem(long itemId, string itemName)
		{
			// Find returns the first entry that matches either the ID or the name.
			var dataSetPlaceholder =
				DataList.Find(d => d.ID == itemId || d.Name == itemName);
			if (dataSetPlaceholder != null)
			{
				dataSetPlaceholder.Name = itemName;
				dataSetPlaceholder.ID = itemId;
			}
			else
			{
				var newData = new T
				{
					ID = itemId,
					Name = itemName,
				};
				DataList.Add(newData);
			}
		}

		public virtual void ClearEmpty()
		{
			// Entries with ID 0 count as empty, in addition to nulls and entries whose isEmpty
			// reports true.
			DataList.RemoveAll((data) => (data == null || (data.ID == 0) || data.isEmpty()));
		}

		public virtual void OnValidate()
		{
			// Removing the table from its own fallbacks prevents the name and ID lookups from
			// recursing into themselves directly.
			FallbackDataSets?.Remove(this);
		}

		#region StandaloneDataSets

		public List<DataSet<T>> FallbackDataSets = new ();
		private Dictionary<long, T> _dict = new ();

		#endregion
		
	}
	

	[Serializable]
	public abstract class DataSet : SerializedScriptableObject
	{
		public EDataSetType SetType;

		public abstract void CreateType();
	}
}
