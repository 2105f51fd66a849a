using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LogicEngine;
using UnityEngine;
using UnityEngine.UI;
using VALSAFEN.UI;

namespace VALSAFEN
{
    /// <summary>
    /// The project's extension methods: collection helpers (including the List-as-queue helpers
    /// GameLogic's command queue runs on) and small Unity conveniences.
    /// </summary>
    public static class ExtensionMethods
    {
        #region Collections

        /// <summary>
        /// True for a null or empty sequence (lists, sets, dictionaries, arrays, queues, ...).
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }

        public static bool IsNullOrEmpty(this string s)
        {
            return string.IsNullOrEmpty(s);
        }

        /// <summary>
        /// With trimSpaces, a string of only white space also counts as empty.
        /// </summary>
        public static bool IsNullOrEmpty(this string s, bool trimSpaces)
        {
            if (s == null)
                return true;
            return (trimSpaces ? s.Trim() : s).Length == 0;
        }

        /// <summary>
        /// A random element drawn with the game's random generator (DM); the default value (null)
        /// for an empty sequence.
        /// </summary>
        public static T PickRandom<T>(this IEnumerable<T> source)
        {
            var list = source as IList<T> ?? source.ToList();
            if (list.Count == 0)
                return default;
            return list[DM.RandomOut(list.Count)];
        }

        /// <summary>
        /// The elements' texts joined with ", "; null for a null list.
        /// </summary>
        public static string ElementsToString<T>(this List<T> list)
        {
            if (list == null)
                return null;
            return string.Join(", ", list);
        }

        /// <summary>
        /// Exchanges the positions of two elements of the list. Nothing happens unless both are in
        /// it.
        /// </summary>
        public static void Swap<T>(this List<T> list, T a, T b)
        {
            int indexA = list.IndexOf(a);
            int indexB = list.IndexOf(b);
            if (indexA < 0 || indexB < 0)
                return;
            list[indexA] = b;
            list[indexB] = a;
        }

        /// <summary>
        /// Queue use of a list: Enqueue adds at the end, Dequeue takes the first element.
        /// </summary>
        public static void Enqueue<T>(this List<T> list, T item)
        {
            list.Add(item);
        }

        public static T Dequeue<T>(this List<T> list)
        {
            T item = list[0];
            list.RemoveAt(0);
            return item;
        }

        /// <summary>
        /// Inserts item right after anchor. An anchor that is not in the list (such as the command
        /// running now, already taken off the queue) puts the item first, so it runs next;
        /// repeated inserts after the same anchor therefore run in reverse order.
        /// </summary>
        public static void InsertAfter<T>(this List<T> list, T item, T anchor)
        {
            list.Insert(list.IndexOf(anchor) + 1, item);
        }

        /// <summary>
        /// Inserts the items, in their order, right after anchor (first when anchor is not in the
        /// list).
        /// </summary>
        public static void InsertAfter<T>(this List<T> list, List<T> items, T anchor)
        {
            list.InsertRange(list.IndexOf(anchor) + 1, items);
        }

        /// <summary>
        /// Inserts item right before anchor; first when anchor is not in the list.
        /// </summary>
        public static void InsertBefore<T>(this List<T> list, T item, T anchor)
        {
            list.Insert(Math.Max(list.IndexOf(anchor), 0), item);
        }

        public static void InsertBefore<T>(this List<T> list, List<T> items, T anchor)
        {
            list.InsertRange(Math.Max(list.IndexOf(anchor), 0), items);
        }

        /// <summary>
        /// Puts item at the front.
        /// </summary>
        public static void InsertFist<T>(this List<T> list, T item)
        {
            list.Insert(0, item);
        }

        /// <summary>
        /// The item types that belong to the group.
        /// </summary>
        public static List<clItemType> ByGroup(this List<clItemType> items, clItemGroup group)
        {
            return items.FindAll(item => item.Groups != null && item.Groups.Contains(group));
        }

        #endregion

        #region Numbers and text

        public static int ToInt32(this string s)
        {
            return Convert.ToInt32(s);
        }

        private static readonly int[] romanValues = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
        private static readonly string[] romanDigits = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

        /// <summary>
        /// Roman numeral of a positive number (4 gives "IV"); empty for zero or less.
        /// </summary>
        public static string ToRoman(this int number)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < romanValues.Length; i++)
            {
                while (number >= romanValues[i])
                {
                    sb.Append(romanDigits[i]);
                    number -= romanValues[i];
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Upper-case hex digits without '#': "RRGGBB", or "RRGGBBAA" with includeAlpha.
        /// </summary>
        public static string ToHex(this Color32 color, bool includeAlpha = false)
        {
            string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
            return includeAlpha ? hex + color.a.ToString("X2") : hex;
        }

        #endregion

        #region GameObjects and components

        /// <summary>
        /// Shows or hides the object by activating it. The second argument (animation, for UI
        /// elements) has no meaning for a bare GameObject.
        /// </summary>
        public static void SetVisible(this GameObject gameObject, bool visible, bool animate = true)
        {
            gameObject.SetActive(visible);
        }

        public static void Show(this GameObject gameObject)
        {
            gameObject.SetActive(true);
        }

        public static void Hide(this GameObject gameObject)
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The same for a component's GameObject (scripts that call these on themselves).
        /// </summary>
        public static void SetVisible(this Component component, bool visible, bool animate = true)
        {
            component.gameObject.SetActive(visible);
        }

        public static void Show(this Component component)
        {
            component.gameObject.SetActive(true);
        }

        public static void Hide(this Component component)
        {
            component.gameObject.SetActive(false);
        }

        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
            if (component == null)
                component = gameObject.AddComponent<T>();
            return component;
        }

        /// <summary>
        /// Moves the slider; with sendEvent false its listeners are not told.
        /// </summary>
        public static void SetValue(this Slider slider, float value, bool sendEvent = true)
        {
            if (sendEvent)
                slider.value = value;
            else
                slider.SetValueWithoutNotify(value);
        }

        public static void SetValue(this Toggle toggle, bool value, bool sendEvent = true)
        {
            if (sendEvent)
                toggle.isOn = value;
            else
                toggle.SetIsOnWithoutNotify(value);
        }

        #endregion

        #region Transforms, vectors, rects and bounds

        public static void SetLocalX(this Transform transform, float x)
        {
            var position = transform.localPosition;
            position.x = x;
            transform.localPosition = position;
        }

        /// <summary>
        /// Uniform local scale.
        /// </summary>
        public static void SetLocalScale(this Transform transform, float scale)
        {
            transform.localScale = new Vector3(scale, scale, scale);
        }

        /// <summary>
        /// A copy of the vector with x replaced.
        /// </summary>
        public static Vector3 SetX(this Vector3 vector, float x)
        {
            vector.x = x;
            return vector;
        }

        /// <summary>
        /// A copy of the vector with z replaced.
        /// </summary>
        public static Vector3 SetZ(this Vector3 vector, float z)
        {
            vector.z = z;
            return vector;
        }

        /// <summary>
        /// Component-wise absolute value.
        /// </summary>
        public static Vector3 Abs(this Vector3 vector)
        {
            return new Vector3(Math.Abs(vector.x), Math.Abs(vector.y), Math.Abs(vector.z));
        }

        /// <summary>
        /// Overlap of the two boxes on the map plane (x and y), whatever their depth.
        /// </summary>
        public static bool IntersectsBounds(this Bounds bounds, Bounds other)
        {
            return bounds.min.x <= other.max.x && bounds.max.x >= other.min.x
                && bounds.min.y <= other.max.y && bounds.max.y >= other.min.y;
        }

        /// <summary>
        /// The smallest rect that covers both.
        /// </summary>
        public static Rect Add(this Rect rect, Rect other)
        {
            return Rect.MinMaxRect(Math.Min(rect.xMin, other.xMin), Math.Min(rect.yMin, other.yMin),
                Math.Max(rect.xMax, other.xMax), Math.Max(rect.yMax, other.yMax));
        }

        /// <summary>
        /// Whether other lies inside rect: wholly with containsEntireRect, otherwise at least in
        /// part.
        /// </summary>
        public static bool Includes(this Rect rect, Rect other, bool containsEntireRect = true)
        {
            if (containsEntireRect)
                return other.xMin >= rect.xMin && other.xMax <= rect.xMax
                    && other.yMin >= rect.yMin && other.yMax <= rect.yMax;
            return rect.Overlaps(other);
        }

        /// <summary>
        /// The rect the transform covers in world space (from its world corners).
        /// </summary>
        public static Rect GetWorldRect(this RectTransform rectTransform)
        {
            var corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);
            float xMin = corners.Min(c => c.x), xMax = corners.Max(c => c.x);
            float yMin = corners.Min(c => c.y), yMax = corners.Max(c => c.y);
            return Rect.MinMaxRect(xMin, yMin, xMax, yMax);
        }

        /// <summary>
        /// Anchors the transform at a point of its parent (both anchors there) and places it at
        /// (offsetX, offsetY) from that point.
        /// </summary>
        public static void SetAnchor(this RectTransform rectTransform, AnchorPresets preset, float offsetX = 0f, float offsetY = 0f)
        {
            var anchor = PresetPoint((int)preset);
            rectTransform.anchorMin = anchor;
            rectTransform.anchorMax = anchor;
            rectTransform.anchoredPosition = new Vector2(offsetX, offsetY);
        }

        public static void SetPivot(this RectTransform rectTransform, PivotPresets preset)
        {
            rectTransform.pivot = PresetPoint((int)preset);
        }

        /// <summary>
        /// Normalized point of a 3x3 preset (the anchor and pivot presets share the order: rows top,
        /// middle, bottom; columns left, center, right).
        /// </summary>
        private static Vector2 PresetPoint(int preset)
        {
            return new Vector2((preset % 3) * 0.5f, 1f - (preset / 3) * 0.5f);
        }

        /// <summary>
        /// Makes the transform cover its whole parent.
        /// </summary>
        public static void StretchToFill(this RectTransform rectTransform)
        {
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.offsetMax = Vector2.zero;
        }

        #endregion

        #region Colours

        public static void SetAlpha(this Graphic graphic, float alpha)
        {
            var color = graphic.color;
            color.a = alpha;
            graphic.color = color;
        }

        public static void SetAlpha(this SpriteRenderer renderer, float alpha)
        {
            var color = renderer.color;
            color.a = alpha;
            renderer.color = color;
        }

        /// <summary>
        /// The colour's RGB with the given alpha.
        /// </summary>
        public static void SetColor(this Graphic graphic, Color color, float alpha)
        {
            graphic.color = new Color(color.r, color.g, color.b, alpha);
        }

        #endregion
    }
}
