/*
 * Flashes attack indicators for the encounter entity shown by EncounterEntityView when the logic
 * engine reports that entity's attack commands as executed. Messages arrive through a message hub
 * subscription made in Awake and released in Unsubscribe. When MageView is set, only attacks whose
 * targets include that mage light the indicators. Get-ready and prepare commands show both
 * indicators for one second. A progress command hides them after a second only while the attack is
 * incomplete, so a completed attack leaves them shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cards;
using DG.Tweening;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class UIAttackIndicator : UIBaseElement
{
    public UIEncounterEntityView EncounterEntityView;

    // If attack target is Mage, can be null
    public UIMageView MageView;

    public UIBaseElement StartIndicator;
    public UIBaseElement LongIndicator;

    List<ICommand> _commands;

    private TinyMessenger.TinyMessageSubscriptionToken commandToken;

    public override void Awake()
    {
        base.Awake();

        // Hidden at once on wake, so nothing shows before the first matching command.
        StartIndicator?.Hide(true);
        LongIndicator?.Hide(true);


        commandToken = MessageHub.Subscribe<LogicCommandMessage>(OnCommandMessage);
    }

    public override void Unsubscribe()
    {
        base.Unsubscribe();
        if (commandToken != null)
            MessageHub.Unsubscribe<LogicCommandMessage>(commandToken);
    }

    void OnCommandMessage(LogicCommandMessage message)
    {
        switch (message.Sender)
        {
            // Only executed commands count; the same message with Executed false matches no case.
            case GetAttackReadyCommand getAttack when message.Executed == true:
            {
                if(getAttack.Owner != EncounterEntityView.Data)
                {
                    return;
                }

                // A null AttackData or Targets makes the chain non-true, which also skips the
                // flash.
                if(MageView != null && EncounterEntityView.Data?.AttackData?.Targets?.Contains(MageView.Data) != true)
                {
                    return;
                }

                StartIndicator?.Show();
                LongIndicator?.Show();
                // The delay runs with ignoreTimeScale true, so the hide happens after one real
                // second even when game time is paused or scaled.
                DOVirtual.DelayedCall(1, () => {
                    StartIndicator?.Hide();
                    LongIndicator?.Hide();
                }, true);
            }
            break;

            case PrepareAttackCommand prepareAttack when message.Executed == true:
            {
                if(prepareAttack.Owner != EncounterEntityView.Data)
                {
                    return;
                }

                if(MageView != null && EncounterEntityView.Data?.AttackData?.Targets?.Contains(MageView.Data) != true)
                {
                    return;
                }

                StartIndicator?.Show();
                LongIndicator?.Show();
                DOVirtual.DelayedCall(1, () => {
                    StartIndicator?.Hide();
                    LongIndicator?.Hide();
                }, true);
            }
            break;

            case ProgressAttackCommand progress when message.Executed == true:
            {
                if(progress.Owner != EncounterEntityView.Data)
                {
                    return;
                }
            
                if(MageView != null && EncounterEntityView.Data?.AttackData?.Targets?.Contains(MageView.Data) != true)
                {
                    return;
                }

                StartIndicator?.Show();
                LongIndicator?.Show();

                if(progress.Owner.Attack.Value.IsComplete.Value == false)
                {
                    DOVirtual.DelayedCall(1, () => {
                        StartIndicator?.Hide();
                        LongIndicator?.Hide();
                    }, true);
                }
            }
            break;

            case PlaySpellCommand playSpell when message.Executed == true:
            {
                // Flattens the commands of every spell target into one list, replacing the
                // previous list.
                _commands = playSpell.PlaySpellData.SpellTargetDatas.SelectMany(data => data.Commands).ToList();
            }
            break;
        }
    }
}
