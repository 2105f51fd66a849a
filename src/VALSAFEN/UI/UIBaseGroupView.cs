using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VALSAFEN.UI
{
    /// <summary>
    /// A list of data shown as one child view per item, each made from Prefab under Content.
    /// DataList holds the data, ViewsList the views (views laid out in advance may be listed there
    /// too). A click on a view selects its data. Visibility filters hide views without removing
    /// their data, availability filters make views unavailable; CanAddDataFilter, when set, keeps
    /// data out of the list. SortingComparison, when set, orders the data and the views.
    /// </summary>
    public class UIBaseGroupView<T> : UIBaseElement, IDataList
    {
        public GameObject Prefab;
        public Transform Content;

        /// <summary>
        /// Builds the default group (CreateDefaultGroup) when the group wakes.
        /// </summary>
        public bool CreateDefaultOnInit;

        /// <summary>
        /// Whether drag and drop may take data out of this list.
        /// </summary>
        public bool Modifiable = true;

        public List<UIBaseDataView<T>> ViewsList = new List<UIBaseDataView<T>>();
        public List<T> DataList = new List<T>();
        public List<FilterData> Filters = new List<FilterData>();

        public Comparison<T> SortingComparison;

        /// <summary>
        /// When set, AddData takes only the data it accepts.
        /// </summary>
        public Func<T, bool> CanAddDataFilter;

        /// <summary>
        /// A view is visible when every one of these accepts its data.
        /// </summary>
        public List<Func<T, bool>> _visibilityFilters = new List<Func<T, bool>>();

        /// <summary>
        /// A view is available when every one of these accepts its data.
        /// </summary>
        public List<Func<T, bool>> _availabilityFilters = new List<Func<T, bool>>();

        public Action<T> OnClickItem;
        public Action<T> OnSelectItem;
        public Action<T> OnRemoveItem;
        public Action<UIBaseDataView<T>> OnCreateItem;
        public Action OnRefresh;

        public event Action OnChange;
        public event Action<object> OnDataClick;

        public T SelectedData { get; private set; }

        public bool IsEmpty => DataList == null || DataList.Count == 0;

        /// <summary>
        /// The IDs of Filters, in their order.
        /// </summary>
        protected List<long> filterIDs => Filters == null ? new List<long>() : Filters.Select(filter => filter.ID).ToList();

        public override void Init()
        {
            base.Init();
            // Views laid out in advance are clicked like the ones the group makes.
            foreach (var view in ViewsList.Where(view => view != null))
            {
                view.OnClick += () => OnClick(view.Data);
            }

            CreateFilters();
            DataEventsSubscribe();

            if (CreateDefaultOnInit)
            {
                CreateDefaultGroup();
            }
        }

        public virtual void CreateFilters()
        {
        }

        public virtual void CreateDefaultGroup()
        {
        }

        internal virtual void DataEventsSubscribe()
        {
        }

        internal virtual void DataEventsUnsubscribe()
        {
        }

        /// <summary>
        /// Replaces the group's data and views with the items of the list, which is copied.
        /// </summary>
        public virtual void CreateGroup(List<T> dataList)
        {
            // Copied first: the list may be DataList itself, which DestroyGroup clears.
            var items = dataList?.ToList();
            DestroyGroup();
            if (items != null)
            {
                foreach (var data in items)
                {
                    AddData(data);
                }
            }

            SortItems();
            // Subscriptions to the source of the data are made now that the source is known; they
            // stay until the group is destroyed.
            DataEventsSubscribe();
        }

        public void SetDataList(List<T> dataList)
        {
            CreateGroup(dataList);
        }

        /// <summary>
        /// Takes DataList from the data the views hold.
        /// </summary>
        public void SetDataListFromViews()
        {
            DataList = ViewsList.Where(view => view != null).Select(view => view.Data).ToList();
            OnChange?.Invoke();
        }

        public void AddData(T data)
        {
            if (CanAddDataFilter != null && !CanAddDataFilter(data))
            {
                return;
            }

            DataList.Add(data);
            AddItem(data);
            OnChange?.Invoke();
        }

        public void AddData(object data)
        {
            if (data is T typedData)
            {
                AddData(typedData);
            }
        }

        public void RemoveData(T data)
        {
            if (!DataList.Remove(data))
            {
                return;
            }

            RemoveItem(data);
            OnRemoveItem?.Invoke(data);
            OnChange?.Invoke();
        }

        public void RemoveData(object data)
        {
            if (data is T typedData)
            {
                RemoveData(typedData);
            }
        }

        /// <summary>
        /// Makes the view for one item; null when there is no prefab for it.
        /// </summary>
        public virtual UIBaseDataView<T> AddItem(T data)
        {
            var viewObject = GM.UIManager.CreateElementFromPrefab(GetPrefab(data), GetContent(data));
            var view = viewObject?.GetComponent<UIBaseDataView<T>>();
            if (view == null)
            {
                return null;
            }

            ViewsList.Add(view);
            view.OnClick += () => OnClick(view.Data);
            view.SetData(data, true);
            view.SetVisible(IsItemVisible(data), true);
            view.SetAvailable(IsItemAvailable(data));
            OnCreateItem?.Invoke(view);
            return view;
        }

        /// <summary>
        /// Adds data with a view that already exists, such as one laid out in the scene.
        /// </summary>
        public void AddView(T data, UIBaseDataView<T> view)
        {
            DataList.Add(data);
            if (view != null)
            {
                ViewsList.Add(view);
                view.OnClick += () => OnClick(view.Data);
                view.SetData(data, true);
            }

            OnChange?.Invoke();
        }

        /// <summary>
        /// Destroys the view of one item; false when it has none.
        /// </summary>
        public virtual bool RemoveItem(T data)
        {
            var view = GetView(data);
            if (view == null)
            {
                return false;
            }

            ViewsList.Remove(view);
            view.Destroy();
            return true;
        }

        /// <summary>
        /// Destroys every view and clears the data.
        /// </summary>
        public void DestroyGroup()
        {
            foreach (var view in ViewsList.ToArray())
            {
                if (view != null)
                {
                    view.Destroy();
                }
            }

            ViewsList.Clear();
            DataList.Clear();
            SelectedData = default;
            OnChange?.Invoke();
        }

        internal virtual GameObject GetPrefab(T data)
        {
            return Prefab;
        }

        protected virtual Transform GetContent(T data)
        {
            return Content != null ? Content : transform;
        }

        public UIBaseDataView<T> GetView(T data)
        {
            return ViewsList.Find(view => view != null && EqualityComparer<T>.Default.Equals(view.Data, data));
        }

        /// <summary>
        /// Orders DataList by SortingComparison (when set) and puts the views in the same order.
        /// </summary>
        public virtual void SortItems()
        {
            if (SortingComparison != null)
            {
                DataList.Sort(SortingComparison);
            }

            ViewsList = ViewsList.Where(view => view != null).OrderBy(view => DataList.IndexOf(view.Data)).ToList();
            foreach (var view in ViewsList)
            {
                view.transform.SetAsLastSibling();
            }
        }

        internal virtual void OnClick(T data)
        {
            OnClickItem?.Invoke(data);
            OnDataClick?.Invoke(data);
            Select(data);
        }

        public void Select(T data)
        {
            SelectedData = data;
            foreach (var view in ViewsList)
            {
                if (view != null)
                {
                    view.SetSelected(EqualityComparer<T>.Default.Equals(view.Data, data));
                }
            }

            OnSelectItem?.Invoke(data);
        }

        public void DeselectAll()
        {
            SelectedData = default;
            foreach (var view in ViewsList)
            {
                if (view != null)
                {
                    view.SetSelected(false);
                }
            }
        }

        /// <summary>
        /// With update the views are shown or hidden by the filters at once.
        /// </summary>
        public void AddVisibleByFilter(Func<T, bool> filter, bool update = true)
        {
            _visibilityFilters.Add(filter);
            if (update)
            {
                UpdateVisibilityFilters();
            }
        }

        /// <summary>
        /// With update the views are made available or unavailable by the filters at once.
        /// </summary>
        public void AddAvailableByFilter(Func<T, bool> filter, bool update = true)
        {
            _availabilityFilters.Add(filter);
            if (update)
            {
                UpdateAvailabilityFilters();
            }
        }

        public void UpdateAvailabilityFilters()
        {
            foreach (var view in ViewsList)
            {
                if (view != null)
                {
                    view.SetAvailable(IsItemAvailable(view.Data));
                }
            }
        }

        public bool IsItemAvailable(T data)
        {
            return _availabilityFilters.All(filter => filter(data));
        }

        public void ClearVisibilityFlters()
        {
            _visibilityFilters.Clear();
        }

        /// <summary>
        /// Shows or hides each view by the filters.
        /// </summary>
        public void UpdateVisibilityFilters()
        {
            foreach (var view in ViewsList)
            {
                if (view != null)
                {
                    view.SetVisible(IsItemVisible(view.Data), true);
                }
            }
        }

        public virtual bool IsItemVisible(T data)
        {
            return _visibilityFilters.All(filter => filter(data));
        }

        public List<T> GetVisibleDataList()
        {
            return DataList.Where(IsItemVisible).ToList();
        }

        public void Refresh()
        {
            foreach (var view in ViewsList)
            {
                if (view != null)
                {
                    view.Refresh();
                }
            }

            OnRefresh?.Invoke();
        }

        public object GetData()
        {
            return DataList;
        }

        public IList GetDataList()
        {
            return DataList;
        }

        public bool CanBeModified()
        {
            return Modifiable;
        }

        public override void Destroy()
        {
            DataEventsUnsubscribe();
            DestroyGroup();
            base.Destroy();
        }
    }
}
