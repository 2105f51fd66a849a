using UnityEngine;

namespace VALSAFEN.UI
{
    /// <summary>
    /// The one tooltip panel. Content holds what the tooltip shows: the content a target made, or
    /// a view made here from the prefab for the data's type (TextTooltip, MultiTextTooltip).
    /// </summary>
    public class UITooltipController : MonoBehaviour
    {
        public static UITooltipController instance;

        public RectTransform Content;
        public GameObject TextTooltipPrefab;
        public GameObject MultiTextTooltipPrefab;

        private void Awake()
        {
            instance = this;
            gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        /// <summary>
        /// Replaces whatever the panel showed with this object.
        /// </summary>
        public static void SetContent(GameObject content)
        {
            if (instance == null || instance.Content == null)
            {
                return;
            }

            for (int i = instance.Content.childCount - 1; i >= 0; i--)
            {
                var child = instance.Content.GetChild(i).gameObject;
                if (child != content)
                {
                    Destroy(child);
                }
            }

            if (content != null)
            {
                content.transform.SetParent(instance.Content, false);
            }
        }

        /// <summary>
        /// Puts the data into the content's view; with createContent the content is first made
        /// from the prefab for the data's type.
        /// </summary>
        public static void SetTooltipData(object data, bool createContent)
        {
            if (instance == null || instance.Content == null)
            {
                return;
            }

            if (createContent)
            {
                GameObject prefab = null;
                if (data is TextTooltip)
                {
                    prefab = instance.TextTooltipPrefab;
                }
                else if (data is MultiTextTooltip)
                {
                    prefab = instance.MultiTextTooltipPrefab;
                }

                SetContent(GM.UIManager.CreateElementFromPrefab(prefab, instance.Content));
            }

            instance.Content.GetComponentInChildren<UIBaseDataView>()?.SetData(data);
        }

        /// <summary>
        /// Opens the panel on the side given by direction (up, down, left or right of the pointer).
        /// </summary>
        public static void Show(Vector2 direction, bool immediate)
        {
            if (instance == null)
            {
                return;
            }

            var rectTransform = instance.transform as RectTransform;
            if (rectTransform != null)
            {
                rectTransform.pivot = new Vector2(0.5f - direction.x * 0.5f, 0.5f - direction.y * 0.5f);
                rectTransform.localPosition = GM.InputManager.UIMousePos;
            }

            instance.transform.SetAsLastSibling();
            instance.gameObject.SetActive(true);
        }

        public static void Hide()
        {
            if (instance == null)
            {
                return;
            }

            instance.gameObject.SetActive(false);
        }
    }
}
