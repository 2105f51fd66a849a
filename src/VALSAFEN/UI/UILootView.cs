/*
 * Shows one loot entry: a chance marker unless the possibility is exactly 100, a quantity count or
 * range, and a group of its item types that is destroyed with the view.
 */
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{
    public class UILootView : UIBaseDataView<Loot>
    {
        public UIImageView ChanceView;
        public UIItemTypeGroup ItemTypesGroup;
        public UITextView CountView;

        public override void InitData()
        {
            base.InitData();

            if (Data == null)
                return;

            ChanceView?.SetVisible(!(Data.Possibility == 100), false);

            // A positive MaxQuantity shows a range such as "2-5"; otherwise only MinQuantity
            // appears.
            if(Data.MaxQuantity > 0)
                CountView?.SetValue($"{Data.MinQuantity}-{Data.MaxQuantity}");
                else
                    CountView?.SetValue($"{Data.MinQuantity}");

                var itemTypes = Data.GetItemTypes();
                ItemTypesGroup?.CreateGroup(itemTypes);

            }

        public override void Destroy()
        {
            base.Destroy();
            ItemTypesGroup?.DestroyGroup();
        }
    }
}
