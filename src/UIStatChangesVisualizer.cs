/*
 * Spawns floating stat-change popups over a character view. Whenever the view is given a
 * character, the visualizer moves its stat-change subscription to that character. Each nonzero
 * change to a stat shown in the view's stats group instantiates a prefab at that stat's position,
 * carrying the difference. The OnSet subscription is made in Init, and both subscriptions are
 * dropped in Destroy.
 */
using LogicEngine;
using static VALSAFEN.GM;
using VALSAFEN.UI;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIStatChangesVisualizer : UIBaseElement
{
	public GameObject StatChangePrefab;

	public UICharacterView CharacterView;

	private Character _character;

	private UIBaseDataView _objView;

	public override void Init()
	{
		base.Init();
		CharacterView.OnSet += OnSet;
	}

    /// <summary>
    /// Unsubscribes from the previous character first, so swapping characters never leaves two
    /// characters feeding popups into this view.
    /// </summary>
    private void OnSet(UIBaseDataView<Character> dataView)
    {
        if (_character != null)
        {
            _character.StatSystem.OnStatChanged -= OnStatChanged;
        }

        _character = dataView.Data;
        SubscribeToCharacter(_character);
    }

    private void SubscribeToCharacter(Character character)
    {
        if (character == null)
        {
            return;
        }

        character.StatSystem.OnStatChanged += OnStatChanged;
    }
    private void OnStatChanged(Character character, StatType statType, int oldValue, int newValue)
    {
        // Stats without a matching view in the stats group produce no popup.
        if(CharacterView.StatsGroup.ViewsList.Find(view => view.Data.Type == statType) == null)
        {
            return;
        }

        if(oldValue != newValue)
        {
            // For example, a change from 5 to 3 gives a diff of -2, which is what the popup
            // receives as its value.
            int diff = newValue - oldValue;
            ShowChange(statType, diff);
        }
    }

    private void ShowChange(StatType statType, int diff)
    {
        if (StatChangePrefab != null)
        {
            // Only the most recently created popup is kept in _objView; earlier ones are not
            // tracked here.
            _objView = UIManager.CreateElementFromPrefab(StatChangePrefab, transform)?.GetComponent<UIBaseDataView>();

            if (_objView != null)
            {
                _objView.transform.position = GetStatPos(statType);
                StatInt data = new StatInt()
                {
                    Type = statType,
                    Value = diff,
                };
                _objView.SetData(data);
            }
        }
    }

    private Vector3 GetStatPos(StatType statType)
    {
        // Falls back to this element's own position when the character view, its stats group or
        // the matching stat view is missing.
        Vector3? vector = CharacterView?.StatsGroup?.ViewsList.Find(view => view.Data.Type == statType)?.transform.position;
        if(vector == null)
        {
            return transform.position;
        }
        return vector.GetValueOrDefault();
    }

    public override void Destroy()
    {
        base.Destroy();

        if(CharacterView != null)
        {
            CharacterView.OnSet -= OnSet;
        }

        if(_character != null)
        {
            _character.StatSystem.OnStatChanged -= OnStatChanged;
        }
    }
}
