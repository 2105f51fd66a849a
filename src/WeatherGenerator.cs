/*
 * Once per turn, runs the registered logic for each area type that moves by random vector or
 * toward a target and can spawn in the current season. The area must also have an entry in the
 * Logic table under its ID. StartEncounterData bundles the parties, biome, location, dangers and
 * flags used to start an encounter. It counts as empty when no mage party is set.
 */
using System;
using System.Collections.Generic;
using Cards;
using LogicEngine;
using UniRx;
using UnityEngine;

public static class WeatherGenerator
{
    /// <summary>
    /// Maps area IDs to per-turn actions; areas without an entry are skipped.
    /// </summary>
    private static Dictionary<long, Action> Logic = new Dictionary<long, Action>();
    
    public static void NewTurn()
    {
        var areaTypes = GameData.Areas;

        foreach (var area in areaTypes)
        {
            if (area.MoveBehaviour == eMoveBehaviour.RandomVector ||
                area.MoveBehaviour == eMoveBehaviour.Target)
            {
                if (area.SpawnSeasons.Contains(SM.Game.CurrentSeason.Season) && Logic.ContainsKey(area.ID))
                {
                    Logic[area.ID]();
                }
            }
        }
    }
}


public struct StartEncounterData
{
    public MovingParty MageParty;
    public CreatureParty CreatureParty;
    public clBiomeType Biome;
    public Location Location;
    public List<Danger> Dangers;
    public bool HaveInitiative;
    public bool Passive;

    public bool IsNull()
    {
        return MageParty == null;
    }
}
