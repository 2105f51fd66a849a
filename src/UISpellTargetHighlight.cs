/*
 * Empty UI element subclass; all behaviour comes from UIBaseElement.
 */
using VALSAFEN.UI;

public class UISpellTargetHighlight : UIBaseElement
{
}
