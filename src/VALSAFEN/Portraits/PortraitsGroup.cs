using VALSAFEN.UI;

namespace VALSAFEN.Portraits
{
    /// <summary>
    /// Group view of portrait entries; all behaviour comes from the base class.
    /// </summary>
    public class PortraitsGroup : UIBaseGroupView<DisciplePortraitData>
    {
    }
}
