/*
 * Spire room form for the slumber chamber; all behaviour comes from UISpireRoomForm.
 */
using VALSAFEN.UI;

public class UISlumberChamberRoom : UISpireRoomForm
{
}
