/*
 * Data view bound to a single tag ID that shows a header-only tooltip for it.
 */
using LogicEngine;
using UnityEngine;
using UnityEngine.UI;

namespace VALSAFEN.UI
{
    [DisallowMultipleComponent]
    public class UITagView : UIBaseDataView<long>, ITag
    {
        [SerializeField] private long _tagID;
        private string TagValue => TagValues.GetValue(_tagID);
        public override void Init()
        {
            base.Init();
            SetData(_tagID);
        }

        public override void InitData()
        {
            // Data is copied into the serialized field, which GetTagID then returns.
            _tagID = Data;
            base.InitData();
        }

        public override void OnTooltipShow(UIBaseTooltipTarget t)
        {
            base.OnTooltipShow(t);
            // Tag ID 0 counts as no tag, so no tooltip content is set.
            if (Data == 0) return;
            Tooltip.SetData(new TextTooltip()
            {
                HeaderID = Data
            });
        }

        public void SetTagID(long id)
        {
            // Goes through SetData rather than writing _tagID directly.
            SetData(id);
        }
        public long GetTagID()
        {
            return _tagID;
        }
    }
}
