using LogicEngine;

namespace VALSAFEN.UI
{
    /// <summary>
    /// List of environmental effect types.
    /// </summary>
    public class UIEnviromentalEffectTypeGroup : UIBaseGroupView<EnviromentalEffectType>
    {
    }
}
