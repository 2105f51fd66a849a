/*
 * Switches among named visual states, each listing objects to show and hide when it becomes
 * active. A state is picked by case-insensitive name, by reference, or by stepping with Prev and
 * Next, which wrap around. Editing CurrentState in the inspector applies the matching state.
 */
using System.Collections.Generic;
using System.Linq;
using VALSAFEN.UI;
using UnityEngine;

public class UIVisualStateController : MonoBehaviour
{
    #region Fields

    public string        InitialState;
    public string        CurrentState;

    public List<VisualState> VisualStates = new List<VisualState>();

    #endregion

    #region Updates

    private VisualState _currentState;

    #endregion

    #region MonoBehaviour

    private void Awake()
    {
    }

    private void OnValidate()
    {
        if(CurrentState != _currentState?.Name)
            SetState(CurrentState);
    }
    #endregion

    #region Fromm & Props

    public List<string> GetVisualStates => VisualStates.Select(state => state.Name).ToList();

    #endregion

    #region Methods

    public void SetState(string StateName)
    {
        SetState(GetState(StateName));
    }

    private VisualState GetState(string stateName)
    {
        return VisualStates.Find(state => state.Name.ToLower() == stateName.ToLower());
    }

    public void SetState(VisualState state)
    {
        _currentState = state;
        CurrentState = _currentState?.Name;
        // Deactivating a state only clears its flag, so only the newly active state changes object
        // visibility.
        VisualStates.ForEach(s => s.SetActive(s==_currentState));
    }

    public void Prev()
    {
        // Adding Count keeps the index non-negative. With three states at index 0, (0 - 1 + 3) % 3
        // = 2 wraps to the last state.
        SetState(VisualStates[(VisualStates.IndexOf(_currentState) - 1 + VisualStates.Count) % VisualStates.Count]);
    }

    public void Next()
    {
        // With no current state, IndexOf returns -1, so Next starts at the first state.
        SetState(VisualStates[(VisualStates.IndexOf(_currentState) + 1) % VisualStates.Count]);
    }

    #endregion
}

[System.Serializable]
public class VisualState

{
    [Space]
    public string            Name;

    public List<GameObject> Visible = new List<GameObject>();
    public List<GameObject> Hidden  = new List<GameObject>();

    private bool _isActive;

    public void SetActive(bool active)
    {
        _isActive = active;
        if(_isActive)
        {
            Visible.ForEach(o => o.Show());
            Hidden.ForEach(o => o.Hide());
        }
    }
}
