/*
 * Button-backed link whose data is a fixed card ID set in Start; its details action opens that
 * discovery card through the discovery manager.
 */
using VALSAFEN.UI;
using static VALSAFEN.GM;
using UnityEngine;

[RequireComponent(typeof(UIViewButton))]
public class UIDiscoveryCardLink : UIBaseDataView<long>
{
    public long CardID;

    private void Start()
    {
        SetData(CardID);
    }

    public override void ShowDetails()
    {
        DiscoveryManager.ShowDiscoveryCard(CardID);
    }
}
