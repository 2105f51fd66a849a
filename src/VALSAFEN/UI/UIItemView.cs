/*
 * Shows an item instance through its item type view, plus a quantity label for stackable items. It
 * stays current by subscribing to the item's quantity and durability events, each of which
 * triggers a refresh.
 */
using LogicEngine;

namespace VALSAFEN.UI
{   
    public class UIItemView : UIBaseDataView<clItem>
    {   
        public UITextView Quantity;
        public UITextView Storage;
        public UIDurabilityView Durability;
        public UIItemTypeView ItemTypeView;
        
        #region Events
        
        /// <summary>
        /// Handlers are attached only when Data is set, and the unsubscribe mirrors this so the
        /// same delegates are removed from the same item.
        /// </summary>
        internal override void DataEventsSubscribe()
        {
            base.DataEventsSubscribe();

            if ( Data == null)
                return ;
            
            Data.OnQuantityChanged += this.OnQuantityChanged;
            Data.OnDurabilityChanged += this.OnDurabilityChanged;
        }
	    
        internal override void DataEventsUnsubscribe()
        {
            base.DataEventsUnsubscribe();
                
            if ( Data == null)
                return;

            Data.OnQuantityChanged -= this.OnQuantityChanged;
            Data.OnDurabilityChanged -= this.OnDurabilityChanged;
        }
        
        /// <summary>
        /// Both handlers ignore the old and new values and just call Refresh.
        /// </summary>
        void OnDurabilityChanged(clItem sender, int oldvalue, int newvalue)
        {
            Refresh();
        }

        void OnQuantityChanged(clItem sender, int oldvalue, int newvalue)
        {
            Refresh();
        }
        #endregion
        
        public override void InitData()
        {
            base.InitData();

            if ( Data == null)
                return;
                
            ItemTypeView?.SetData(Data.ItemType);
                
            // Non-stackable items hide the quantity label instead of showing a count.
            if (Data.IsStackable())
            {
                Quantity?.SetValue(Data.Quantity);
                Quantity?.Show();
            }
            else
            {
                Quantity?.Hide();
            }
        }
        
        public override void OnTooltipShow(UIBaseTooltipTarget t)
        {
            base.OnTooltipShow(t);
            
            if (Data == null)
                return;
            
            // The header uses the item type's Name string directly, not a tag ID.
            Tooltip.SetData(new TextTooltip
            {
                Header = Data.ItemType.Name
            });
        }
    }
}
