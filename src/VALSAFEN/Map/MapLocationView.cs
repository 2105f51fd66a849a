/*
 * Presents a Location's visuals. InitData starts with the item icon hidden. For a deposit it
 * replaces the prefab with the resource item icon, shown only while the count is positive. For a
 * moral story it shows a dedicated object in place of the prefab. Completion changes re-check the
 * deposit icon through subscribe and unsubscribe hooks paired around the bound data.
 */
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN.Map
{
    public class MapLocationView : UIBaseDataView<Location>
    {
        public TexturesDataSet LocationsDataSet;

        public UIPrefabView LocationPrefab;
        public UISpriteView LocationDisabledView;
        public UICreatureView CreatureView;
        public UIItemTypeView ItemTypeView;
        public GameObject MoralStoryObject;

        List<MapLocationObject> _innerLocationObjects = new List<MapLocationObject>();
        Dictionary<MapLocationObject, LineRenderer> _innerLocationsLines = new Dictionary<MapLocationObject, LineRenderer>();

        public override void InitData()
        {
            base.InitData();
            // The icon is hidden by default; only the deposit branch below can show it again.
            ItemTypeView?.SetVisible(false, false);
            if (this.Data is Deposit deposit)
            {
                LocationPrefab?.Hide();
                ItemTypeView?.SetData(deposit.ResourceItem);
                ItemTypeView?.SetVisible(deposit.Count > 0);
            }
            if (this.Data is MoralStory)
            {               
                LocationPrefab?.Hide();
                MoralStoryObject?.Show();
            }
            else
            {
                MoralStoryObject?.Hide();
            }
            // The prefab ID is set for every location type, including deposits and moral stories
            // whose prefab was hidden above.
            LocationPrefab?.SetID(Data.Type.ID);
        }

        internal override void DataEventsSubscribe()
        {
            base.DataEventsSubscribe();
            Data.OnIsCompletedChanged += OnIsCompletedChanged;
        }

        private void OnIsCompletedChanged(Location obj, bool oldvalue, bool newvalue)
        {
            if (this.Data is Deposit deposit)
            {
                // Completing a deposit can change its count, so the icon is shown or hidden again
                // from the current count.
                ItemTypeView?.SetVisible(deposit.Count > 0);
            }
        }

        internal override void DataEventsUnsubscribe()
        {
            base.DataEventsUnsubscribe();
            Data.OnIsCompletedChanged -= OnIsCompletedChanged;
        }
    }
}
