/*
 * Group view bound to DrivingForce, with no behavior beyond its base.
 */
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{
    public class UIDrivingForceGroup : UIBaseGroupView<DrivingForce>
    {

    }
}
