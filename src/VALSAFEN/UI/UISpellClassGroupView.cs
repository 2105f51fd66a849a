using LogicEngine;

namespace VALSAFEN.UI
{
    /// <summary>
    /// A character's spell schools.
    /// </summary>
    public class UISpellClassGroupView : UIBaseGroupView<SpellClass>
    {
    }
}
