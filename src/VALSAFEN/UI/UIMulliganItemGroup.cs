namespace VALSAFEN.UI
{
    /// <summary>
    /// Group of starting-character slots for rerolling.
    /// </summary>
    public class UIMulliganItemGroup : UIBaseGroupView<MulliganItem>
    {
    }
}
