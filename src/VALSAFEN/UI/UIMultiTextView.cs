/*
 * Data view keyed by a tag ID that supplies a three-part tooltip: a header, a description and a
 * third text under the shift ID, plus optional substitution variables. The bound Data value is the
 * header tag. The description and shift tags are set separately and keep their serialized or
 * assigned values.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
using UnityEngine;
using UnityEngine.UI;

namespace VALSAFEN.UI
{
    public class UIMultiTextView : UIBaseDataView<long>, ITag
    {
        [SerializeField] private long _name_ID;
        [SerializeField] private long _descr_ID;
        [SerializeField] private long _shift_ID;
        private Dictionary<string, Func<string>> _variables;
        private string NameValue => TagValues.GetValue(_name_ID);
        private string DescrValue => TagValues.GetValue(_descr_ID);
        private string ShiftValue => TagValues.GetValue(_shift_ID);

        public override void Init()
        {
            base.Init();
            // Pushes the serialized header ID through SetData, so the view starts out bound to it.
            SetData(_name_ID);
        }

        public override void InitData()
        {
            // Data is copied back into the field, so a later InitData replaces any ID written
            // through SetTagID.
            _name_ID = Data;
            base.InitData();
        }

        public override void OnTooltipShow(UIBaseTooltipTarget t)
        {
            base.OnTooltipShow(t);
            // The tooltip receives the dictionary reference given to SetVariables, or null if none
            // was set.
            Tooltip.SetData(new MultiTextTooltip()
            {
                HeaderID = _name_ID,
                DescriptionID = _descr_ID,
                ShiftID = _shift_ID,
                Variables = _variables
            });
        }

        public void SetTagID(long id)
        {
            _name_ID = id;
        }
        public long GetTagID()
        {
            return _name_ID;
        }
        public void SetVariables(Dictionary<string, Func<string>> variables)
        {
            _variables = variables;
        }

        public void SetDescriptionTagID(long id)
        {
            _descr_ID = id;
        }
        public void SetShiftTagID(long id)
        {
            _shift_ID = id;
        }
    }
}
