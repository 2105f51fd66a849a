/*
 * Group view listing DrivingForceValue items; all behavior is inherited from UIBaseGroupView.
 */
using LogicEngine;
using VALSAFEN.UI;

namespace VALSAFEN
{
    public class UIDrivingForceValueGroup : UIBaseGroupView<DrivingForceValue>
    {
        
    }
}
