namespace VALSAFEN.UI
{
    /// <summary>
    /// Spell schools offered for a character to pick.
    /// </summary>
    public class UISpellSchoolItemGroupView : UIBaseGroupView<SpellSchoolItem>
    {
    }
}
