/*
 * Group view listing save entries, with behaviour inherited from UIBaseGroupView.
 */
namespace VALSAFEN.UI
{
    public class UISavesGroup : UIBaseGroupView<SaveData>
    {
    }
}
