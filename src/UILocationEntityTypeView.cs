/*
 * Shows a LocationEntityType's name and description by their tag IDs. It also shows the type's
 * icon and prefab, both looked up by its ID.
 */
using LogicEngine;
using VALSAFEN.UI;

public class UILocationEntityTypeView : UIBaseDataView<LocationEntityType>
{
    public UITextView Name;
    public UITextView Description;
    public UIImageView Icon;
    public UIPrefabView Prefab;
    
 
    public override void InitData()
    {
        base.InitData();

        // With null data every widget keeps what it showed before.
        if (Data == null)
        {
            return;
        }
        
        Name?.SetID(Data.Name_TagID);
        Description?.SetID(Data.Description_TagID);
        Icon?.SetID(Data.ID);
        Prefab?.SetID(Data.ID);
    }
    
}
