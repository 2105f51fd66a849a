/*
 * Shows a character's stat values. When views already exist, it updates them in place by matching
 * each view's ID with a stat's type ID instead of rebuilding.
 */
namespace VALSAFEN.UI
{
    using LogicEngine;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class UIStatsGroup : UIBaseGroupView<Stat>
    {
        private Character _character;

        public override void CreateGroup(List<Stat> dataList)
        {
            // A null or empty list leaves the current views as they are.
            if (dataList.IsNullOrEmpty())
                return;

            if (!ViewsList.IsNullOrEmpty())
            {
                // Views that are destroyed or missing are removed first, so the loop below sees
                // only live views.
                ViewsList.RemoveAll(view => view == null);
                foreach (var view in ViewsList)
                {
                    if (view == null)
                    {
                        Debug.Log("View is not set - " + name, this);
                        continue;
                    }
                    // A view with no matching stat keeps its previous data.
                    var itemData = dataList.Find(d => d?.Type?.ID == view?.ID);
                    if (itemData != null)
                    {
                        view?.SetData(itemData);
                    }
                }
            }
            else
            {
                base.CreateGroup(dataList);
            }
        }

        public override void CreateFilters()
        {
            base.CreateFilters();
            if (Filters.IsNullOrEmpty())
            {
                Filters = new List<FilterData>();
                foreach (StatType type in GameData.Stats)
                {
                    Filters.Add(new FilterData(type.ID, type.EditorObjectName));
                }

            }
        }

        public override void SortItems()
        {
            // Stats follow the order of filterIDs; a type missing from that list sorts first with
            // index -1.
            DataList = DataList.OrderBy(v => filterIDs.IndexOf(v.Type.ID)).ToList();
            base.SortItems();
        }

        public void SetCharacter(Character character)
        {
            _character = character;
        }
    }
}
