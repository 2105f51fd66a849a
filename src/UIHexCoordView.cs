/*
 * Shows a hex coordinate by handing the tile data for it to a coordinate view.
 */
using LogicEngine;
using VALSAFEN.UI;

public class UIHexCoordView : UIBaseDataView<HexCoord>
{
    public UICoordDataView CoordDataView;
    public override void InitData()
    {
        base.InitData();
        CoordDataView?.SetData(Data.CoordData());
    }
}
