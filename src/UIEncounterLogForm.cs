/*
 * Battle log form. From Init until Destroy it appends a LogEntry row for each allowed command as
 * it executes, and on Show it rebuilds the list from the newest 100 history entries. A command is
 * allowed if it is a phase change into the player, enemy or environment phase, or if
 * AllowedCommands has a prefab for its type.
 */
using System;
using System.Collections.Generic;
using Cards;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

/// <summary>
/// Wraps one command so it can be used as log group data.
/// </summary>
[Serializable]
public class LogEntry
{
    public ICommand Command;

    public LogEntry(ICommand command)
    {
        Command = command;
    }
}

public class UIEncounterLogForm : UIForm
{
    [AutoReference] public UILogEntryGroup   LogEntryGroup;
    public PrefabByClassTypeSet AllowedCommands;

    public override void Init()
    {
        base.Init();
        // This is a static event, so the form stays subscribed until Destroy removes the handler.
        GameLogic.OnCommandExecute += OnCommandExecute;
    }

    public override void Show(RectTransform parent = null)
    {
        base.Show(parent);
        CreateLog();
    }

    public override void Destroy()
    {
        base.Destroy();
        GameLogic.OnCommandExecute -= OnCommandExecute;
    }

    private void OnCommandExecute(ICommand command)
    {
        if(IsCommandAllowed(command))
            LogEntryGroup.AddData(new LogEntry(command));
    }

    private bool IsCommandAllowed(ICommand command)
    {
        if (command == null)
            return false;

        // Phase changes are decided here, before the prefab lookup, so a change into any other
        // phase is rejected even if its type has a prefab.
        if(command is NextPhaseCommand nextPhaseCommand)
        {
            if(nextPhaseCommand.Phase is Cards.PlayerPhase)
                return true;
            if(nextPhaseCommand.Phase is Cards.EnemyPhase)
                return true;
            if(nextPhaseCommand.Phase is Cards.EnvironmentPhase)
                return true;

            return false;
        }

        // The lookup uses the command's runtime type.
        return AllowedCommands.GetPrefab(command.GetType()) != null;
    }

    private void CreateLog()
    {   
        // Outside card battle, the log group is left as it was.
        if(SM.GameLogic.CurrentState is CardBattleState)
        {
            // Walks back from the newest entry, and the counter stops it after 100 items; with 250
            // entries it takes indices 249 down to 150, newest first. Entries that are not
            // commands become null and are then rejected.
            int count = 100;
            List<ICommand> commands = new List<ICommand>();        
            for (int i = SM.GameLogic.History.Count-1; i>=0; i--)
            {
                count--;
                if(i>=0)
                    commands.Add(SM.GameLogic.History[i] as ICommand);
                if(count <= 0)
                    break;
            }

            List<LogEntry> logEntries = new List<LogEntry>();
            commands.ForEach(command => 
            {
                if(IsCommandAllowed(command))
                    logEntries.Add(new LogEntry(command));
            });
            LogEntryGroup?.CreateGroup(logEntries);
        }
    }
}
