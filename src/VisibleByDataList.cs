/*
 * Shows or hides the element by whether DataList holds items, checking again each time the list
 * raises OnChange. ShowIfEmpty flips the test so the element appears only for an empty list.
 */
using System.Collections;
using UnityEngine;

public class VisibleByDataList : VALSAFEN.UI.UIBaseElement
{
    public bool ShowIfEmpty;

    public VALSAFEN.UI.IDataList DataList;

    public override void Init()
    {
        base.Init();
        
        if (DataList != null)
        {
            DataList.OnChange += OnChange;
        }
    }

    private void OnChange()
    {
        IList list = DataList.GetDataList();
        // A null list hides the element whatever ShowIfEmpty says.
        if (list == null)
        {
            SetVisible(false);
            return;
        }

        if (ShowIfEmpty)
        {
            SetVisible(list.Count == 0);
            return;
        }
        
        SetVisible(list.Count > 0);
    }

    public override void Destroy()
    {
        base.Destroy();
        
        if (DataList != null)
        {
            DataList.OnChange -= OnChange;
        }
    }
}
