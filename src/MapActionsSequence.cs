/*
 * Holds a named, serializable list of map edits that can be replayed and undone. Actions are added
 * only while recording is on.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN;

[Serializable]
public abstract class MapAction
{
    /// <summary>
    /// Actions edit the map editor's map while the editor is active, and the game's map at all
    /// other times.
    /// </summary>
    internal HexMap Map
    {
        get
        {
            if (GM.MapEditorManager.IsActive)
            {
                return GM.MapEditorManager.Map;
            }

            return SM.Game.Map;
        }
    }

    public abstract void Do();

    public abstract void Undo();
}

[Serializable]
public class MapActionsSequence
{
    public string Name = "Map actions";

    public List<MapAction> Actions = new List<MapAction>();

    public bool IsRecording { get; set; }

    public void StartRecording()
    {
        IsRecording = true;
    }

    public void StopRecording()
    {
        IsRecording = false;
    }

    /// <summary>
    /// Actions run in the order they were recorded; Revert undoes them last-recorded first.
    /// </summary>
    public void Play()
    {
        for (int i = 0; i < Actions.Count; i++)
        {
            Actions[i].Do();
        }
    }

    public void Revert()
    {
        for (int i = Actions.Count - 1; i >= 0; i--)
        {
            Actions[i].Undo();
        }
    }

    public void Clear()
    {
        Actions.Clear();
    }

    /// <summary>
    /// Calls made while recording is off are dropped. Clear empties the list but does not change
    /// the recording state.
    /// </summary>
    public void Record(MapAction action)
    {
        if (IsRecording)
        {
            Actions.Add(action);
        }
    }
}
