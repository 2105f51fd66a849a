/*
 * Shows a short-lived log of commands that act on the object in TargetView or on that mage's
 * character. Init subscribes to GameLogic commands and to TargetView data changes, and Destroy
 * unsubscribes both. Each matching command becomes a LogEntry in LogEntryGroup that is faded by
 * age, hidden after two seconds and removed after three.
 */
#region

using Cards;
using DG.Tweening;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class UIPersonalLog : UIBaseElement
{
    public UIBaseDataView TargetView;

    public UILogEntryGroup LogEntryGroup;

    public PrefabByClassTypeSet AllowedCommandsPrefabs;

    private object _target;
    /// <summary>
    /// _character is set only for a Mage target and otherwise keeps its earlier value.
    /// </summary>
    private Character _character;

    public override void Init()
    {
        base.Init();

        GameLogic.OnCommandExecute += OnCommandExecute;

        TargetView.OnDataSet += OnDataSet;

        SetTarget(TargetView.GetData());
    }

    private void OnCommandExecute(ICommand command)
    {
        if (command is ITokenCommand tokenCommand)
        {
            if (tokenCommand.GetTarget() == _target ||
                tokenCommand.GetTarget() == _character)
            {
                // A command is logged only if AllowedCommandsPrefabs returns a prefab for its
                // runtime type.
                GameObject prefab = AllowedCommandsPrefabs.GetPrefab(command.GetType());

                if (prefab != null)
                {
                    LogEntry logEntry = new LogEntry(command);

                    LogEntryGroup?.AddData(logEntry);
                    var view = LogEntryGroup?.GetView(logEntry);
                    view?.Hide(true);
                    view?.Show();
                    // Alpha drops by a quarter for each step back from the newest view: with three
                    // views, indices 2, 1 and 0 get 1, 0.75 and 0.5, and the fifth from the end
                    // gets 0.
                    for (int i = LogEntryGroup.ViewsList.Count - 1; i >= 0; i--)
                    {
                        LogEntryGroup.ViewsList[i].GetComponent<CanvasGroup>().alpha = 1 - (LogEntryGroup.ViewsList.Count - 1 - i) / 4f;
                    }
                    DOVirtual.DelayedCall(2f, () =>
                    {
                        view?.Hide();
                    });
                    DOVirtual.DelayedCall(3f, () =>
                    {
                        LogEntryGroup?.RemoveData(logEntry);
                    });
                }
            }
        }
    }

    private void SetTarget(object target)
    {
        _target = target;
        if (_target is Mage mage)
        {
            _character = mage.Character;
        }
    }

    public override void Destroy()
    {
        base.Destroy();
        GameLogic.OnCommandExecute -= OnCommandExecute;

        TargetView.OnDataSet -= OnDataSet;
    }

    private void OnDataSet(object target)
    {
        SetTarget(target);
    }
}
