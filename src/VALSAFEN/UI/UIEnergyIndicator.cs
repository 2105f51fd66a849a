/*
 * Shows a character's energy as text, as a slider and as a fill image, and supplies a tooltip with
 * a name tag and the current/max pair. InitData and OnEnergyChanged both call SetEnergy. SetEnergy
 * does nothing without Data and otherwise sets current and max to 100, so the views show "100 /
 * 100", a 0–100 slider at 100 and a fill of 1. The tag ID is stored and returned through ITag for
 * the tooltip header.
 */
using System;
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{
	public class UIEnergyIndicator : UIBaseDataView<Character>, ITag
    {
        public long NameTagID;
        public bool ShowCurrent;
        public bool ShowMax;
        public UIBaseView Amount;
        public UISliderController AmountSlider;
        public UIImageFillView FillView;
        private int _currentEnergy;
        private int _maxEnergy;
        /// <summary>
        /// Disposed on unsubscribe, and only when Data is set at that time.
        /// </summary>
        private IDisposable _MPSubscribe;

        internal override void DataEventsSubscribe()
        {
            base.DataEventsSubscribe();
        }
        
        internal override void DataEventsUnsubscribe()
        {
            base.DataEventsUnsubscribe();
            if(Data != null)
            {
                _MPSubscribe?.Dispose();
            }
        }
        
        public override void InitData()
        {
            base.InitData();
            SetEnergy();
        }
        
        private void OnEnergyChanged( int val )
        {
            SetEnergy();
        }
        

        private void SetEnergy()
        {
            if ( Data == null )
                return;

            _maxEnergy = 100;
            _currentEnergy = 100;
            
            // With neither ShowCurrent nor ShowMax set, the amount text stays empty.
            var amountText = "";
            if ( ShowCurrent && ShowMax ) {
                amountText = $"{_currentEnergy} / {_maxEnergy}"; 
            }
            else if ( ShowCurrent ) {
                amountText = $"{_currentEnergy}"; 
            }
            else if ( ShowMax ) {
                amountText = $"{_maxEnergy}"; 
            }
            
            Amount?.SetValue( amountText );

            AmountSlider?.SetRange( 0, _maxEnergy );
            AmountSlider?.SetValue( _currentEnergy, true );
            
            // Fill is the fraction of max, e.g. 100 / 100 gives 1.
            FillView?.SetValue(_currentEnergy / (float)_maxEnergy);
        }

        public override void OnTooltipShow(UIBaseTooltipTarget t){
            base.OnTooltipShow(t);
            // Reads the values cached by the last SetEnergy, so it shows 0/0 if no data has been
            // set yet.
            Tooltip.SetData(new TextTooltip()
            {
                HeaderID = this.NameTagID, 
                Description = $"{_currentEnergy}/{_maxEnergy}"
            });
        }

        public void SetTagID(long id)
        {
            this.NameTagID = id; 
        }

        public long GetTagID()
        {
            return NameTagID; 
        }
    }
}
