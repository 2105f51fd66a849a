/*
 * Declares an empty form type that adds no members to UIForm.
 */
namespace VALSAFEN.UI
{
    public class UIUseItemForm : UIForm
    {
    }
}
