/*
 * Lists every stat type in GameData.Stats and builds one filter per stat type when none are
 * configured.
 */
namespace VALSAFEN.UI
{
    using LogicEngine;

    public class UIStatTypeGroup : UIBaseGroupView<StatType>
    {
        public override void CreateFilters()
        {
            // Configured filters are kept; only a null or empty list is replaced.
            if (Filters.IsNullOrEmpty())
            {
                Filters = new System.Collections.Generic.List<FilterData>();
                foreach (StatType type in GameData.Stats)
                {
                    Filters.Add(new FilterData(type.ID, type.EditorObjectName));
                }

            }
        }

        public override void CreateDefaultGroup()
        {
            base.CreateDefaultGroup();
            CreateGroup(GameData.Stats);
        }
    }
}
