/*
 * Asset holding a DataSet of SortingOrderData entries, with no extra behavior.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "SortingOrderDataSet", menuName = "+++/Data/SortingOrderDataSet")]
public class SortingOrderDataSet : VALSAFEN.DataSet<SortingOrderData>
{

}
