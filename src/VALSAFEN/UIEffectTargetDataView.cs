/*
 * Shows one effect target's pending commands as condition tokens, with an effect type icon when
 * the source is an environmental effect and a chaos burst otherwise. Init subscribes to logic
 * command messages and Unsubscribe releases that subscription. Each arriving command that belongs
 * to the data is removed from its list and starts a DOTween sequence: the active marker appears,
 * the matching token is removed after half a second, and once the list is empty the view is
 * destroyed after one second. Show and Destroy each play a sound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cards;
using DG.Tweening;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN
{
    public class UIEffectTargetDataView : UIBaseDataView<EffectTargetData>
    {
        public GameObject Active;
        public Animation ActiveAnimation;
        
        public GameObject ChaosBurst;

        [AutoReference]
        public UIEnviromentalEffectTypeView EffectTypeView;
        [AutoReference]
        public UIConditionTokenTypeGroup TokenTypeGroup;

        /// <summary>
        /// Stops the active marker and its animation from restarting when several commands arrive.
        /// </summary>
        private bool _isActive;
        private TinyMessenger.TinyMessageSubscriptionToken commandToken;
        
        public override void Init()
        {
            base.Init();
            commandToken = MessageHub.Subscribe<LogicCommandMessage>(OnCommand);
        }

        public override void Unsubscribe()
        {
            base.Unsubscribe();
            if (commandToken != null)
                MessageHub.Unsubscribe<LogicCommandMessage>(commandToken);
        }
        
        public override void Show()
        {
            base.Show();
            GM.AudioManager.PlaySFX("Encounter_Attack_Details_Show");
        }
        
        public override void Destroy()
        {
            base.Destroy();
            GM.AudioManager.PlaySFX("Encounter_Attack_Details_Hide");
        }

        private void OnCommand(LogicCommandMessage message)
        {
            ICommand command = message.Sender as ICommand;
            
            // Commands outside this target's list are ignored, so messages meant for other targets
            // pass through.
            if(Data.Commands.Contains(command))
            {
                Data.Commands.Remove(command);
                var seq = DOTween.Sequence();
                seq.AppendCallback(() =>
                {
                    if (!_isActive)
                    {
                        Active?.Show();
                        ActiveAnimation?.Play();
                        _isActive = true;
                    }

                });
                // The callback captures this command, so each sequence removes its own token.
                seq.InsertCallback(0.5f, ()=>RemoveToken(command));

                // Checked after the removal above, so only the sequence for the last matched
                // command schedules the destroy.
                if (Data.Commands.IsNullOrEmpty())
                    seq.InsertCallback(1, Destroy);
            }
        }

        /// <summary>
        /// Commands that are not token commands return early and leave the token group unchanged.
        /// </summary>
        private void RemoveToken(ICommand command)
        {
            ConditionTokenType token = null;
            if(command is ITokenCommand tokenCommand)
                token = tokenCommand.GetTokenType();
            else
                return;
            
            this.GetComponentInChildren<UIConditionTokenTypeGroup>().RemoveData(token);
        }

        public override void InitData()
        {
            base.InitData();
            Active?.Hide();
            
            if (Data.Source is EnviromentalEffect effect)
            {
                EffectTypeView?.SetData(effect?.Type, true);
                ChaosBurst?.Hide();
            }
            else
            {
                EffectTypeView?.Hide();
                ChaosBurst?.Show();
            }

            TokenTypeGroup?.CreateGroup(GetTokens());

            Show();
        }

        /// <summary>
        /// Only commands implementing ITokenCommand contribute, one token type each in list order,
        /// with duplicates kept.
        /// </summary>
        private List<ConditionTokenType> GetTokens()
        {
            return Data.Commands
                .Where((ICommand command)=>command is ITokenCommand)
                .Cast<ITokenCommand>()
                .Select((ITokenCommand command) => command.GetTokenType()).ToList();
        }
    }
}
