/*
 * Displays a danger by handing its type to a nested danger type view.
 */
using LogicEngine;
using System;

namespace VALSAFEN.UI
{
    public class UIDangerView : UIBaseDataView<Danger>
    {
        public UIDangerTypeView DangerTypeView;

        public override void InitData()
        {
            base.InitData();

            DangerTypeView?.SetData(Data.Type);
        }
    }
}
