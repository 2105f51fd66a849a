/*
 * Maps editor tag names to actions run at a coord. Once static data loads, it registers
 * START_COORD plus one tag per map trigger, spawn rule list and creature spawn party, each named
 * by the asset's EditorObjectName. RunTag later looks a tag up and runs it on the coord from the
 * editor data.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN;
using ValsaFen.Map.Editor;

public class MapTagsManager
{
	public Dictionary<string, Action<HexCoord>> TagActions = new Dictionary<string, Action<HexCoord>>();

	public MapTagsManager()
	{
		GM.EventManager.OnStaticDataLoaded += GenerateTags;
	}

	private void GenerateTags()
	{
		// Registration order settles duplicate names: AddTag keeps the first action for a name, so
		// START_COORD wins over any asset with the same name.
		AddTag("START_COORD", SetStartCoord);
		GameData.MapTriggers.ForEach(AddTriggerTag);
		GameData.SpawnRuleLists.ForEach(AddSpawnRuleTag);
		GameData.CreatureSpawnParties.ForEach(AddSpawnRuleTag);
	}

	private void AddSpawnRuleTag(ComplexSpawnRuleList complexSpawnRuleList)
	{
		AddTag(complexSpawnRuleList.EditorObjectName, coord => CreateSpawnRule(complexSpawnRuleList, coord));
	}

	private void CreateSpawnRule(ComplexSpawnRuleList complexSpawnRuleList, HexCoord coord)
	{
		MapLogic.CreateCreatureParty(complexSpawnRuleList.GetCreatures(), coord, false);
	}

	private void AddSpawnRuleTag(SpawnRuleList spawnRuleList)
	{
		AddTag(spawnRuleList.EditorObjectName, coord => CreateSpawnRule(spawnRuleList, coord));
	}

	private void CreateSpawnRule(SpawnRuleList spawnRuleList, HexCoord coord)
	{
		MapLogic.CreateCreatureParty(spawnRuleList.GetCreatures(), coord, false);
	}

	private void AddTriggerTag(MapTriggerType trigger)
	{
		AddTag(trigger.EditorObjectName, coord => CreateTrigger(trigger, coord));
	}

	private void CreateTrigger(MapTriggerType triggerType, HexCoord coord)
	{
		MapLogic.AddTrigger(triggerType, coord);
	}

	private void SetStartCoord(HexCoord coord)
	{
		SM.Game.Map.StartCoord = coord;
	}

	private bool AddTag(string tagID, Action<HexCoord> action)
	{
		if (tagID.IsNullOrEmpty<char>())
		{
			return false;
		}
		if (action == null)
		{
			return false;
		}
		// Names are stored upper-cased and trimmed; for example, " spawn_a " becomes "SPAWN_A".
		string text = tagID.ToUpper().Trim();
		if (TagActions.ContainsKey(text))
		{
			return false;
		}
		TagActions.Add(text, action);
		return true;
	}

	public void RunTag(CoordEditorData data, string tagID)
	{
		// The lookup uses tagID as given, so it matches only the upper-case, trimmed form stored
		// by AddTag.
		if (!TagActions.ContainsKey(tagID))
		{
			return;
		}
		TagActions[tagID](data.Coord);
	}
}
