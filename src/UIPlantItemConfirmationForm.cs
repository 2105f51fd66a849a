/*
 * Modal dialog whose SetData passes an item type to its view.
 */
using LogicEngine;
using VALSAFEN.UI;

public class UIPlantItemConfirmationForm : UIModalDialogForm
{
    public UIItemTypeView ItemTypeView;

    public void SetData(clItemType data)
    {
        ItemTypeView?.SetData(data);
    }
}
