/*
 * Binds a header tag ID as its data. On hover it fills a TextTooltip with that header, a
 * separately set description tag and optional substitution variables.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
using UnityEngine;
using UnityEngine.UI;

namespace VALSAFEN.UI
{
    public class UINameDescriptionView : UIBaseDataView<long>, ITag
    {
        [SerializeField] private long _name_ID;
        [SerializeField] private long _descr_ID;
        private Dictionary<string, Func<string>> _variables;
        private string NameValue => TagValues.GetValue(_name_ID);
        private string DescrValue => TagValues.GetValue(_descr_ID);

        public override void Init()
        {
            base.Init();
            // Starts the view from the serialized header ID.
            SetData(_name_ID);
        }

        public override void InitData()
        {
            // Keeps the field in step with Data, so a later InitData replaces whatever SetTagID
            // wrote.
            _name_ID = Data;
            base.InitData();
        }

        public override void OnTooltipShow(UIBaseTooltipTarget t)
        {
            base.OnTooltipShow(t);
            Tooltip.SetData(new TextTooltip()
            {
                HeaderID = _name_ID,
                DescriptionID = _descr_ID,
                Variables = _variables
            });
        }

        public void SetTagID(long id)
        {
            _name_ID = id;
        }

        /// <summary>
        /// Affects only the tooltip description, which is read the next time the tooltip is shown.
        /// </summary>
        public void SetDescriptionTagID(long id)
        {
            _descr_ID = id;
        }

        public long GetTagID()
        {
            return _name_ID;
        }

        public void SetVariables(Dictionary<string, Func<string>> variables)
        {
            _variables = variables;
        }
    }
}
