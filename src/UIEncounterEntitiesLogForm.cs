/*
 * Opens a form listing per-entity encounter logs: Show keeps the given list and builds one group
 * entry for each log, while Hide just calls the base Hide.
 */
using System.Collections.Generic;
using Cards;
using VALSAFEN.UI;
using UnityEngine;

public class UIEncounterEntitiesLogForm : UIForm
{
    public UIEncounterEntityLogGroup EntityLogGroup;
    private List<EncounterEntityLog> _entityLogs;

    public void Show(List<EncounterEntityLog> encounterEntityLogs)
    {
        Show();
        _entityLogs = encounterEntityLogs;
        EntityLogGroup?.CreateGroup(_entityLogs);
    }

    public override void Hide()
    {
        base.Hide();
    }
}
