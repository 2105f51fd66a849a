/*
 * Group view of location types, filled by default with every entry in GameData.LocationTypes.
 */
namespace VALSAFEN.UI
{
    using LogicEngine;

    public class UILocationTypeGroup : UIBaseGroupView<clLocationType>
    {
        public override void CreateDefaultGroup()
        {
            base.CreateDefaultGroup();
            CreateGroup(GameData.LocationTypes);
        }
    }
}
