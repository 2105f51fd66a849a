/*
 * Group view of Location data; all its behaviour comes from UIBaseGroupView.
 */
namespace VALSAFEN.UI
{
    using LogicEngine;
    using UnityEngine;

    public class UILocationsGroup : UIBaseGroupView<Location>
    {
    }
}
