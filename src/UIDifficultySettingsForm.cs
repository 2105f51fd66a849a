/*
 * Turns difficulty toggles into key/value difficulty modifiers on a NewGameData and hands the
 * result to a callback. Show must run first, because it stores the data and callback and labels
 * the ailment options with the 5 and 3 that Accept uses. Accept appends one modifier per setting,
 * invokes the callback, then hides the form.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using System;
using UnityEngine.UI;

public class UIDifficultySettingsForm : UIForm
{
    public Toggle PlayerPartySizeMin;
    public Toggle EnemyPartySizeMin;
    public Toggle ResourceSpawnMin;
    public Toggle RetreatFatigueMin;
    public Toggle AilmentsMin;

    public UITextView EasyAilmentValueText;
    public UITextView HardAilmentValueText;


    /// <summary>
    /// Callback given to Show; Accept invokes it with the same NewGameData after the modifiers have
    /// been added.
    /// </summary>
    private Action<NewGameData> _accept;
    private NewGameData _newGameData;

    public void Show(NewGameData newGameData, Action<NewGameData> OnAccept)
    {
        _accept = OnAccept;
        _newGameData = newGameData;
        Show(null);
        EasyAilmentValueText?.SetValue(5);
        HardAilmentValueText?.SetValue(3);


    }

    public void Accept()
    {
        //resource multiplicator
        int resourceMultiplicator = 1;
        // Resource multiplier is 1 when the minimum toggle is on, otherwise 2.
        if (ResourceSpawnMin.isOn)
        {
            resourceMultiplicator = 1;
        }
        else
        {
            resourceMultiplicator = 2;
        }
        _newGameData.DifficultyModifiers.Add(new StringValue() { Key = LogicEngine.Dictionary.Tags_Obj.RESOURCE_MULTIPLICATOR.Key, Value = resourceMultiplicator });

        //party size max
        var partySizeMax = 6;
        // Party size maximum is 6 regardless of the toggles.
        _newGameData.DifficultyModifiers.Add(new StringValue() { Key = LogicEngine.Dictionary.Tags_Obj.PARTY_MEMBERS_MAX.Key, Value = partySizeMax });

        //enemy party settings
        var spawningFamilyMaximum = 3;
        var spawningTime = 1;
        //maximum is set to 80 in all cases, due to size of portraits in creatureEncounterView
        if (EnemyPartySizeMin.isOn)
        {
            spawningFamilyMaximum = 80;
            spawningTime = 1;
        }
        else
        {
            spawningFamilyMaximum = 80;
            spawningTime = 2;
        }

        // Enemy settings differ only in spawning time: 1 with the minimum toggle on, 2 with it
        // off.
        _newGameData.DifficultyModifiers.Add(new StringValue() { Key = LogicEngine.Dictionary.Tags_Obj.PARTY_FAMILY_MAXIMUM.Key, Value = spawningFamilyMaximum });
        _newGameData.DifficultyModifiers.Add(new StringValue() { Key = LogicEngine.Dictionary.Tags_Obj.SPAWNING_TIME.Key, Value = spawningTime });


        // Retreat fatigue is 1 when the minimum toggle is on, otherwise 2.
        var fatigueRetreat = 1;
        if (RetreatFatigueMin.isOn)
        {
            fatigueRetreat = 1;
        }
        else
        {
            fatigueRetreat = 2;
        }

        _newGameData.DifficultyModifiers.Add(new StringValue() { Key = LogicEngine.Dictionary.Tags_Obj.FATIGUE_RETREAT.Key, Value = fatigueRetreat });

        //max ailments - default
        var ailments = LogicEngine.CONST.MAX_AILMENTS;
        // The CONST default is always replaced: 5 ailments with the toggle on, 3 with it off,
        // matching the labels set in Show.
        if (AilmentsMin.isOn)
        {
            ailments = 5;
        }
        else
        {
            ailments = 3;
        }
        _newGameData.DifficultyModifiers.Add(new StringValue() { Key = LogicEngine.Dictionary.Tags_Obj.MAX_AILMENTS.Key, Value = ailments });


        // Each call appends a new set of modifiers to the same list without clearing it, and the
        // callback runs before the form hides.
        _accept?.Invoke(_newGameData);
        Hide();
    }

    //isOn -> min settings



}
