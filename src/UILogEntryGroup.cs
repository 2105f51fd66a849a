/*
 * Chooses the prefab for each log entry row. Entries whose command is a NextPhaseCommand get
 * LogPhasePrefab, and all others get the group's default.
 */
using VALSAFEN.UI;
using UnityEngine;

public class UILogEntryGroup : UIBaseGroupView<LogEntry>
{
    public GameObject LogPhasePrefab;

    internal override GameObject GetPrefab(LogEntry data)
    {
        if (data.Command is Cards.NextPhaseCommand)
        {
            return LogPhasePrefab;
        }

        return base.GetPrefab(data);
    }
}
