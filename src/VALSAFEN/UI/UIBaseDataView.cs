using System;
using System.Collections.Generic;
using LogicEngine;
using Sirenix.OdinInspector;

namespace VALSAFEN.UI
{
    /// <summary>
    /// A view of one piece of data. Setting data unsubscribes from the old data, subscribes to the
    /// new one, runs InitData and reports the change. The tooltip target on the object (if any)
    /// asks this view for its text through OnTooltipShow.
    /// </summary>
    public abstract class UIBaseDataView : UISelectableElement, IData
    {
        /// <summary>
        /// An ID picked on the view in the editor, for views laid out in advance.
        /// </summary>
        public long ID;

        /// <summary>
        /// Raised with the new data after every SetData.
        /// </summary>
        public Action<object> OnDataSet;

        /// <summary>
        /// Raised after every Refresh.
        /// </summary>
        public Action OnRefresh;

        public UIBaseTooltipTarget Tooltip { get; private set; }

        /// <summary>
        /// Marks whether the player may pick this view's data (set by the list that shows it).
        /// </summary>
        public bool IsSelectable = true;

        public override void Init()
        {
            base.Init();
            Tooltip = GetComponent<UIBaseTooltipTarget>();
            if (Tooltip != null)
            {
                UIBaseTooltipTarget.OnTooltipShow += CheckTooltip;
            }
        }

        private void CheckTooltip(UIBaseTooltipTarget target)
        {
            if (target != Tooltip)
            {
                return;
            }

            OnTooltipShow(target);
        }

        /// <summary>
        /// Called when this view's own tooltip opens; overrides put their text into Tooltip.
        /// </summary>
        public virtual void OnTooltipShow(UIBaseTooltipTarget t)
        {
        }

        public abstract object GetData();

        public abstract Type GetDataType();

        /// <summary>
        /// Data of the view's own type becomes the view's data; other data is left to overrides.
        /// </summary>
        public abstract void SetData(object data);

        public void SetData<TData>(TData data)
        {
            SetData((object)data);
        }

        public virtual void SetValue(int value)
        {
        }

        /// <summary>
        /// Fills the view from Data. Runs on every SetData and Refresh.
        /// </summary>
        public virtual void InitData()
        {
        }

        internal virtual void DataEventsSubscribe()
        {
        }

        internal virtual void DataEventsUnsubscribe()
        {
        }

        /// <summary>
        /// Draws the view again from the data it holds.
        /// </summary>
        public void Refresh()
        {
            if (GetData() != null)
            {
                InitData();
            }

            OnRefresh?.Invoke();
        }

        /// <summary>
        /// Right click: opens the encyclopedia card of an asset.
        /// </summary>
        public virtual void ShowDetails()
        {
            if (GetData() is IAsset asset)
            {
                GM.DiscoveryManager.ShowDiscoveryCard(asset);
            }
        }

        public virtual void RightClick()
        {
        }

        /// <summary>
        /// The IDs offered for ID in the editor.
        /// </summary>
        public virtual IList<ValueDropdownItem<long>> IDs()
        {
            return new ValueDropdownList<long>();
        }

        public override void Unsubscribe()
        {
            base.Unsubscribe();
            UIBaseTooltipTarget.OnTooltipShow -= CheckTooltip;
        }
    }

    /// <summary>
    /// A view of data of type T. SetData(T) skips data the view already shows, unless
    /// notifyParent asks to apply and report it again.
    /// </summary>
    public abstract class UIBaseDataView<T> : UIBaseDataView
    {
        public T Data { get; private set; }

        /// <summary>
        /// Raised with the view after every SetData.
        /// </summary>
        public Action<UIBaseDataView<T>> OnSet;

        private bool _isDataSet;

        public void SetData(T data, bool notifyParent = false)
        {
            if (!notifyParent && _isDataSet && EqualityComparer<T>.Default.Equals(Data, data))
            {
                return;
            }

            if (!isInit)
            {
                Init();
            }

            if (_isDataSet && Data != null)
            {
                DataEventsUnsubscribe();
            }

            Data = data;
            _isDataSet = true;

            if (Data != null)
            {
                DataEventsSubscribe();
                InitData();
            }

            OnDataSet?.Invoke(Data);
            OnSet?.Invoke(this);
        }

        public override void SetData(object data)
        {
            if (data is T typedData)
            {
                SetData(typedData);
            }
            else if (data == null)
            {
                SetData(default(T));
            }
        }

        public override object GetData()
        {
            return Data;
        }

        public override Type GetDataType()
        {
            return typeof(T);
        }

        public override void Destroy()
        {
            if (_isDataSet && Data != null)
            {
                DataEventsUnsubscribe();
            }

            base.Destroy();
        }
    }
}
