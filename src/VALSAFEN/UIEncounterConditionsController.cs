/*
 * Keeps the encounter's environmental condition list and usable item list in step with battle
 * logic. Logic command messages add conditions, sorted by power, when they spawn and remove them
 * when they are removed, and a modifier trigger plays the matching condition's Active animation.
 * At each init phase both groups are cleared and new UniRx subscriptions copy additions to and
 * removals from the battle's ItemsToUse into the items group. Awake registers the message and
 * static event handlers, and OnDestroy unregisters them and disposes the subscriptions.
 */
using System;
using Cards;
using LogicEngine;
using VALSAFEN.UI;
using UniRx;
using UnityEngine;

namespace VALSAFEN
{
    public class UIEncounterConditionsController : UIBaseElement
    {
        public UIEnviromentalConditionGroup EnviromentalConditionGroup;
        public UIInventoryItemsGroup ItemsGroup;
        /// <summary>
        /// Replaced at every init phase, because a disposed CompositeDisposable disposes anything
        /// added to it afterwards.
        /// </summary>
        private CompositeDisposable _compositeDisposable = new CompositeDisposable();

        private TinyMessenger.TinyMessageSubscriptionToken token;
        
        public override void Awake()
        {
            base.Awake();
            token = MessageHub.Subscribe<LogicCommandMessage>(OnCommand);
            // These events are static, so OnDestroy must remove the handlers or the events keep
            // referring to this destroyed object.
            CardBattleState.OnPhaseExecute += PhaseExecute;
            EnvironmentPhase.OnModifierTrigger += OnModifierTrigger;
            EnviromentalConditionGroup.SortingComparison = SortingComparison;
        }
        
        private void OnModifierTrigger(object source)
        {
            if (source is EnviromentalCondition condition)
            {
                EnviromentalConditionGroup?.GetView(condition)?.GetComponent<Animator>()?.SetTrigger("Active");
            }
        }

        private int SortingComparison(EnviromentalCondition x, EnviromentalCondition y)
        {
            // Ascending by power value: powers 2 and 5 give -3, so the weaker condition comes
            // first.
            return x.Power.Value - y.Power.Value;
        }

        private void PhaseExecute(BattlePhase phase)
        {
            if (phase is InitPhase)
            {
                EnviromentalConditionGroup?.DestroyGroup();
                ItemsGroup?.DestroyGroup();
                // Ends the subscriptions from the previous init phase before subscribing to the
                // current ItemsToUse.
                _compositeDisposable.Dispose();
                _compositeDisposable = new CompositeDisposable();
                _compositeDisposable.Add(CardBattleState.instance.ItemsToUse.ObserveAdd().Subscribe((e) =>
                {
                    ItemsGroup?.AddData(e.Value);
                }));
                _compositeDisposable.Add(CardBattleState.instance.ItemsToUse.ObserveRemove().Subscribe((e) =>
                {
                    ItemsGroup?.RemoveData(e.Value);
                }));
            }

        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            if(token != null)
                MessageHub.Unsubscribe<LogicCommandMessage>(token);
            CardBattleState.OnPhaseExecute -= PhaseExecute;
            EnvironmentPhase.OnModifierTrigger -= OnModifierTrigger;
            _compositeDisposable.Dispose();
            
        }

        private void OnCommand(LogicCommandMessage message)
        {
            if(message.Sender is SpawnEnviromentalEffectCommand spawnCommand)
            {
                if (spawnCommand.Effect is EnviromentalCondition condition)
                {
                    EnviromentalConditionGroup.AddData(condition);
                    // Sorted again after each add so the new condition takes its place by power.
                    EnviromentalConditionGroup.SortItems();
                }
            }

            if(message.Sender is RemoveEnviromentalEffectCommand removeCommand)
            {
                if (removeCommand.Effect is EnviromentalCondition condition)
                {
                    EnviromentalConditionGroup.RemoveData(condition);
                }
            }
        }
    }
}
