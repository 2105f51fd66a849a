/*
 * Shows an essence together with its amount. With UpdateOnChange set, it listens to every executed
 * game command and redraws the amount from the current Data after each ChangeEssenceCommand.
 */
using Cards;
using LogicEngine;
using VALSAFEN.UI;
using Sirenix.OdinInspector;
using UnityEngine;

namespace VALSAFEN
{
    public class UIEssenceValueView : UIBaseDataView<EssenceValue>
    {
        [AutoReference]
        public UIEssenceView EssenceView;

        [AutoReference]
        public UITextView ValueText;

        /// <summary>
        /// Read in both Awake and Destroy to pair the subscribe with the unsubscribe; changing it
        /// in between leaves the event subscription unbalanced.
        /// </summary>
        public bool UpdateOnChange;

        public override void Awake()
        {
            base.Awake();

            if (UpdateOnChange)
            {
                GameLogic.OnCommandExecute += OnCommandExecute;
            }
        }

        private void OnCommandExecute(ICommand command)
        {
            if (command is ChangeEssenceCommand)
            {
                UpdateValue();
            }
        }

        public override void Destroy()
        {
            base.Destroy();
            
            if (UpdateOnChange)
            {
                GameLogic.OnCommandExecute -= OnCommandExecute;
            }
        }

        public override void InitData()
        {
            base.InitData();
            
            if (Data == null)
            {
                return;
            }
            
            EssenceView?.SetData(Data.Essence, true);
            
            UpdateValue();
        }

        private void UpdateValue()
        {
            // With no data the amount shows as 0.
            ValueText?.SetValue(Data != null ? Data.Value : 0);
        }
    }
}
