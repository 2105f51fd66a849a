/*
 * Inherits all its behaviour from UIInventoryItemSelectForm and adds nothing.
 */
using LogicEngine;

namespace VALSAFEN.UI
{
    public class UIPersonalInventoryItemSelectForm : UIInventoryItemSelectForm
    {
    }
}
