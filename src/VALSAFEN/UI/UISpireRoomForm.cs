/*
 * Empty form type; all behaviour comes from UIForm.
 */
namespace VALSAFEN.UI
{
    public class UISpireRoomForm : UIForm
    {
    }
}
