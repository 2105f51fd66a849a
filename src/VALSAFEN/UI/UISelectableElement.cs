using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace VALSAFEN.UI
{
    /// <summary>
    /// An element that can be clicked and selected. A Button on the same object clicks it; the
    /// selected state is mirrored on every UISelectableIndicator that registered with it. With
    /// AvaiableBlocksClick set, an element made unavailable ignores clicks.
    /// </summary>
    public class UISelectableElement : UIBaseElement
    {
        public Action OnClick;

        public bool AvaiableBlocksClick;

        public bool Selected { get; private set; }

        private readonly List<UISelectableIndicator> _indicators = new List<UISelectableIndicator>();

        public override void Init()
        {
            base.Init();
            GetComponent<Button>()?.onClick.AddListener(Click);
        }

        public void Click()
        {
            if (AvaiableBlocksClick && !Available)
            {
                return;
            }

            OnClick?.Invoke();
        }

        public void AddIndicator(UISelectableIndicator indicator)
        {
            if (!_indicators.Contains(indicator))
            {
                _indicators.Add(indicator);
            }
        }

        public virtual void SetSelected(bool selected)
        {
            Selected = selected;
            _indicators.RemoveAll(indicator => indicator == null);
            foreach (var indicator in _indicators)
            {
                indicator.SetSelected(selected);
            }
        }

        public void Select()
        {
            SetSelected(true);
        }

        public void Deselect()
        {
            SetSelected(false);
        }
    }
}
