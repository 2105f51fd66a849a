/*
 * Named data record holding a single sorting order value.
 */
using System;

[Serializable]
public class SortingOrderData : Data
{
    public int SortingOrder;
}
