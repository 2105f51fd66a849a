/*
 * Tints an optional Image and an optional TextMeshPro text with a color looked up by a long key in
 * a serialized color set. When the view is destroyed, it restores the colors it captured during
 * its first initialization.
 */
using TMPro;
using DG.DeExtensions;
using DG.Tweening;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace VALSAFEN.UI
{
    public class UIColorView : UIBaseDataView<long>
    {
        [SerializeField] private ColorsDataSet colors;

        public Image Image;
        public TextMeshProUGUI Text;

        /// <summary>
        /// Captured once in Init. When both an Image and a Text are present, the text's color is
        /// the one kept, and ResetView applies it to both.
        /// </summary>
        Color _defaultColor;
        public override void Init()
        {
            if (isInit)
                return;

            base.Init();

            if (Image == null)
                Image = GetComponent<Image>();

            if (Text == null)
                Text = GetComponent<TextMeshProUGUI>();

            if (Image != null)
                _defaultColor = Image.color;

            if (Text != null)
                _defaultColor = Text.color;
        }

        public override void InitData()
        {
            base.InitData();

            Color color = colors.GetColor(Data);
            Image?.SetColor(color, color.a);

            if (Text != null)
                Text.color = color;
        }

        public override void Destroy()
        {
            base.Destroy();
            ResetView();
        }

        public void ResetView()
        {
            if (Image != null)
                Image.color = _defaultColor;

            if (Text != null)
                Text.color = _defaultColor;
        }
    }
}
