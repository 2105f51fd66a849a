/*
 * Initialises the game's static value tables in a fixed order: its own values, then the
 * LogicEngine dictionary, then game data, then constants.
 */
using System.Collections.Generic;
using LogicEngine;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Events;
using UnityEngine.ResourceManagement.AsyncOperations;

public static class DynamicInit
{
    public static void InitValues()
    {
    }

    public static void Init()
    {
        InitValues();
        
        LogicEngine.Dictionary.InitValues();
        GameData.InitValues();
        CONST.InitValues();
    }
}
