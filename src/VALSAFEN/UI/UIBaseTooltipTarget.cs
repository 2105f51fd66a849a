using System;
using UnityEngine;

namespace VALSAFEN.UI
{
    /// <summary>
    /// Something that has a tooltip. When the tooltip opens, OnTooltipShow asks the listeners (the
    /// views that own this target) to fill it through SetData; UITooltipController then shows that
    /// data in the content made from TooltipPrefab, or from its own prefab for the data's type.
    /// </summary>
    public class UIBaseTooltipTarget : MonoBehaviour
    {
        public static Action<UIBaseTooltipTarget> OnTooltipShow;

        /// <summary>
        /// Content made for this target's tooltip; null uses the controller's prefab for the data.
        /// </summary>
        public GameObject TooltipPrefab;

        public Vector2 Direction = Vector2.up;

        public object Data { get; private set; }

        public void SetData(object data)
        {
            Data = data;
        }

        public void SetData<T>(T data)
        {
            SetData((object)data);
        }

        protected void ShowTooltip()
        {
            Data = null;
            if (TooltipPrefab != null)
            {
                UITooltipController.SetContent(GM.UIManager.CreateElementFromPrefab(TooltipPrefab));
            }

            OnTooltipShow?.Invoke(this);

            if (Data != null)
            {
                UITooltipController.SetTooltipData(Data, TooltipPrefab == null);
            }

            UITooltipController.Show(Direction, false);
        }

        protected void HideTooltip()
        {
            UITooltipController.Hide();
        }
    }
}
