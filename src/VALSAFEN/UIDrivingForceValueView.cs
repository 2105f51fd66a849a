/*
 * Displays one driving force value: the force itself through a child view and its number as text.
 * While subscribed, UniRx watches the data's Value and rewrites the text when it changes, and
 * unsubscribing disposes that watcher. The tooltip's header joins a localized prefix with the
 * force's name.
 */
using System;
using LogicEngine;
using VALSAFEN.UI;
using UniRx;
using Random = System.Random;

namespace VALSAFEN
{
    public class UIDrivingForceValueView : UIBaseDataView<DrivingForceValue>
    {
        public UIDrivingForceView DrivingForceView;
        public UITextView ValueText;
        
        private IDisposable _disposable;
        
        public override void InitData()
        {
            base.InitData();
            if (Data == null)
                return;
            
            DrivingForceView?.SetData(Data.Force, true);
            SetValue();
        }

        internal override void DataEventsSubscribe()
        {
            base.DataEventsSubscribe();
            
            // ObserveEveryValueChanged polls Value each frame instead of waiting for an event, so
            // the text follows changes made from anywhere.
            _disposable = Data.ObserveEveryValueChanged(forceValue => forceValue.Value).Subscribe(SetValue);
        }

        internal override void DataEventsUnsubscribe()
        {
            base.DataEventsUnsubscribe();
            _disposable?.Dispose();
        }

        /// <summary>
        /// The parameter only fits the subscription's signature; the text is always read from
        /// Data.Value.
        /// </summary>
        private void SetValue(int val = 0)
        {
            ValueText?.SetValue(Data.Value);

        }

        public override void OnTooltipShow(UIBaseTooltipTarget t)
        {
            // Only this view's own tooltip target is handled; other targets return without a
            // tooltip.
            if (t != Tooltip)
                return;
                
            base.OnTooltipShow(t);
            t.SetData(new MultiTextTooltip
                {
                    Header = GetHeader(), 
                    DescriptionID = 8517824775980135829L,
                    ShiftID = 3977885696842937564L
                });
        }

        private String GetHeader()
        {
            var driving_force = LocalizationManager.GetTagValue(3401424911628645592L);
            var force_name = LocalizationManager.GetTagValue(Data.Force.Name_TagID);
            // The prefix and the force name are joined with a single space.
            return driving_force + " " + force_name;
        }
    }
}
