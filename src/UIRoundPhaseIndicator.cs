/*
 * Shows which side's phase is active in battle and plays a short announcement as phases change.
 * Two inputs drive it: CardBattleState.OnPhaseExecute switches the persistent indicators, and
 * executed NextPhaseCommand messages from MessageHub trigger announcements. InitPhase is the
 * exception: its announcement starts from OnPhaseExecute with a locally built command. While an
 * announcement is on screen, the indicator registers a delay with DelayController for 1.5 seconds.
 * Awake subscribes to both sources and OnDestroy must remove both.
 */
using Cards;
using DeInspektor.Attributes;
using DG.Tweening;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIRoundPhaseIndicator : MonoBehaviour
{
    public GameObject PlayerPhaseObject;

    public GameObject EnemyPhaseObject;

    public GameObject EnviromentPhaseObject;

    public GameObject PlayerPhase;

    public GameObject EnemyPhase;

    public GameObject EnviromentPhase;

    public GameObject Announcement;

    public UIBaseElement PlayerPhaseAnnouncement;

    public UIBaseElement EnemyPhaseAnnouncement;

    public UIBaseElement EnviromentPhaseAnnouncement;

    public UIBaseElement NewRoundAnnouncement;

    public UIBaseElement EncounterAnnouncement;

    public UIBaseElement PartyUnderAttackAnnouncement;

    /// <summary>
    /// Maps exact phase types to the indicator objects whose sibling order SetPhaseOrder
    /// rearranges.
    /// </summary>
    public Dictionary<Type, GameObject> PhaseIndicatorOrderDict;

    /// <summary>
    /// Declared and initialised here, but not read by any code in this class.
    /// </summary>
    private Dictionary<Animation, AnimationClip> phaseState = new Dictionary<Animation, AnimationClip>();

    private TinyMessenger.TinyMessageSubscriptionToken commandToken;

    public void Awake()
    {
        CardBattleState.OnPhaseExecute += OnPhaseExecute;
        // The token is kept so OnDestroy can unsubscribe this exact subscription.
        commandToken = MessageHub.Subscribe<LogicCommandMessage>(OnCommandMessage);

        PhaseIndicatorOrderDict = new Dictionary<Type, GameObject>()
        {
            { typeof(PlayerPhase), PlayerPhaseObject },
            { typeof(EnemyPhase), EnemyPhaseObject },
            { typeof(EnvironmentPhase), EnviromentPhaseObject }
        };

        EnemyPhase?.Hide();
        EnviromentPhase?.Hide();
        PlayerPhase?.Hide();
        HideAnnouncement();
    }

    /// <summary>
    /// Moves each matching object to the end of its parent in EncounterOrder sequence, so the last
    /// one moved ends up last. For example, an order of Enemy, Player, Environment leaves the three
    /// objects in that order. GetType needs an exact match, so subclasses of these phase types are
    /// ignored.
    /// </summary>
    private void SetPhaseOrder()
    {
        var state = CardBattleState.instance;
        state.EncounterOrder.ForEach(phase =>
        {
            if (PhaseIndicatorOrderDict.ContainsKey(phase.GetType()))
            {
                PhaseIndicatorOrderDict[phase.GetType()].transform.SetAsLastSibling();
            }
        });
    }

    private void OnDestroy()
    {
        // OnPhaseExecute is a static event, so a destroyed indicator would keep receiving calls
        // unless it is removed here.
        CardBattleState.OnPhaseExecute -= OnPhaseExecute;
        MessageHub.Unsubscribe<LogicCommandMessage>(commandToken);
    }

    private void OnPhaseExecute(BattlePhase phase)
    {
        // The start of an encounter resets everything and announces initiative. Because InitPhase
        // is not one of the types OnCommandMessage handles, this is the only path that announces
        // it.
        if (phase is InitPhase initPhase)
        {
            SetPhaseOrder();            

            HideAnnouncement();
            EnemyPhase?.Hide();
            EnviromentPhase?.Hide();
            PlayerPhase?.Hide();
            ShowAnnouncement(new NextPhaseCommand(initPhase, true));            
        }

        // Each before-phase shows its own indicator and hides the other two, so at most one of the
        // three stays visible.
        if (phase is BeforePlayerPhase)
        {
            EnemyPhase?.Hide();
            EnviromentPhase?.Hide();
            PlayerPhase.Show();
        }
        else if (phase is BeforeEnemyPhase)
        {
            PlayerPhase?.Hide();
            EnviromentPhase?.Hide();
            EnemyPhase.Show();
        }
        else if (phase is EnvironmentPhase)
        {
            EnemyPhase?.Hide();
            PlayerPhase?.Hide();
            EnviromentPhase.Show();
        }
    }

    /// <summary>
    /// Clears any previous announcement, shows the one for this phase, and, unless skipped, holds
    /// DelayController for 1.5 seconds. AddDelay and RemoveDelay take the same command and this, so
    /// the pair always matches.
    /// </summary>
    private void ShowAnnouncement(NextPhaseCommand nextPhaseCommand)
    {
        HideAnnouncement();

        var phase = nextPhaseCommand.Phase;
        var skipDelay = false;

        if (phase is BeforePlayerPhase)
        {
            PlayerPhaseAnnouncement?.Show();
        }
        else if (phase is BeforeEnemyPhase)
        {
            EnemyPhaseAnnouncement?.Show();
            // With no enemies the enemy announcement is shown, but the container and delay below
            // are skipped.
            skipDelay = CardBattleState.instance.Enemies.Count == 0;

        }

        else if (phase is EnvironmentPhase)
        {
            EnviromentPhaseAnnouncement?.Show();
            // Same skip for the environment phase when no effects are active.
            skipDelay = CardBattleState.instance.Effects.Count == 0;
        }
        else if (phase is RoundStartPhase)
        {
            NewRoundAnnouncement?.Show();
        }
        else if (phase is InitPhase)
        {
            // Initiative decides which encounter banner to show.
            var announcement = CardBattleState.instance.HaveInitiative
                ? EncounterAnnouncement
                : PartyUnderAttackAnnouncement;

            announcement?.Show();
        }

        // When skipped, Announcement stays hidden from the HideAnnouncement call above and no
        // delay is registered.
        if (skipDelay)
            return;

        Announcement?.Show();
        DelayController.instance.AddDelay(nextPhaseCommand, this);
        // After 1.5 seconds all announcements are hidden and the delay is released. A newer
        // ShowAnnouncement in between does not cancel this call.
        var timer = DOVirtual.DelayedCall(1.5f, () => {
            HideAnnouncement();
            DelayController.instance.RemoveDelay(nextPhaseCommand, this);

        });
    }

    private void HideAnnouncement()
    {
        Announcement?.Hide();
        PlayerPhaseAnnouncement?.Hide();
        EnemyPhaseAnnouncement?.Hide();
        EnviromentPhaseAnnouncement?.Hide();
        NewRoundAnnouncement?.Hide();
        EncounterAnnouncement?.Hide();
        PartyUnderAttackAnnouncement?.Hide();
    }

    /// <summary>
    /// Only executed commands count; a message for a command not yet run is ignored.
    /// </summary>
    private void OnCommandMessage(LogicCommandMessage message)
    {
        if (message.Executed == false)
            return;

        // Other phase types, including InitPhase, do not announce here.
        if (message.Sender is NextPhaseCommand nextPhaseCommand)
        {
            var phase = nextPhaseCommand.Phase;
            if (phase is BeforePlayerPhase)
            {
                ShowAnnouncement(nextPhaseCommand);
            }
            else if (phase is BeforeEnemyPhase)
            {
                ShowAnnouncement(nextPhaseCommand);
            }
            else if (phase is EnvironmentPhase)
            {
                ShowAnnouncement(nextPhaseCommand);
            }
            else if (phase is RoundStartPhase)
            {
                ShowAnnouncement(nextPhaseCommand);
            }
        }
    }
}
