/*
 * Lets a UI object be dragged by the pointer, easing it toward the pointer plus the offset
 * captured at drag start. When Clamp is on, it keeps the object inside the canvas on every drag
 * event and every frame. The clamp compares the object's world rect (optionally merged with its
 * child RectTransforms) with the world rect of the canvas from GM.UIManager. It moves the object
 * only when it is partly outside the canvas. RectTransform is fetched in Start, so clamping needs
 * Start to have run.
 */
using DG.DeExtensions;
using UnityEngine;
using UnityEngine.EventSystems;

namespace VALSAFEN.UI
{
    public class UIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
        
        /// <summary>
        /// Multiplied by Time.deltaTime: at 60 fps the step is about 0.5, so each drag event moves
        /// the object roughly halfway to the target.
        /// </summary>
        private static float LerpSmoothFactor = 30;
        public bool Clamp;
        public bool UseChildRect;
        private Vector3 _startPosition;
        private Vector3 _offsetToMouse;
        private RectTransform RectTransform;
        private Rect itemRect;
        private Rect canvasRect;

        private Canvas _canvas
        {
            get { return GM.UIManager.Canvas; }
        }

        private void Start()
        {
            RectTransform = GetComponent<RectTransform>();
        }
        
        public void OnBeginDrag(PointerEventData data) {
            _startPosition = transform.position;
            // Keeping this offset holds the grabbed point under the pointer instead of snapping
            // the object's pivot to it.
            _offsetToMouse = transform.position - (Vector3)data.position;
        }
        
        public void OnDrag(PointerEventData data) {
            var newTarget = (Vector3)data.position + _offsetToMouse;
            transform.position = Vector3.Lerp(transform.position, newTarget, Time.deltaTime * LerpSmoothFactor);
            
            CheckClamp();
        }

        public void OnEndDrag(PointerEventData eventData)
        {
        }

        private void Update()
        {
            CheckClamp();
        }

        private void CheckClamp()
        {
            if (!Clamp)
            {
                return;
            }

            var canvasRect = this._canvas.GetComponent<RectTransform>();

            this.itemRect = this.RectTransform.GetWorldRect();
            
            if (transform.childCount > 0 && UseChildRect)
            {
                var subRects = gameObject.GetComponentsInChildren<RectTransform>();
                foreach (var subRect in subRects)
                {
                    var subItemRect = subRect.GetWorldRect();
                    itemRect = itemRect.Add(subItemRect);
                }
            }

            this.canvasRect = canvasRect.GetWorldRect();
            
            var itemRectIsInsideCanvasRect = this.canvasRect.Includes(itemRect, true);
            var itemRectOverlaps = this.canvasRect.Overlaps(itemRect);

            // An item wholly outside the canvas (no overlap) is left alone; only a partly outside
            // one is pulled back in.
            if (!itemRectIsInsideCanvasRect && itemRectOverlaps)
            {
                this.ClampToCanvas();
            }
        }

        private void ClampToCanvas()
        {
            var itemPosition = this.transform.position;
            // Half the item size keeps the whole rect, not just its center, within the canvas
            // bounds.
            var itemDelta = itemRect.size / 2;


            var clampMinPosition = (Vector3)this.canvasRect.min + (Vector3)itemDelta;
            var clampMaxPosition = (Vector3)this.canvasRect.max - (Vector3)itemDelta;

            // Turns the clamped center back into a pivot position: a pivot of (0,0) on a 100x50
            // item gives (-50,-25), placing the position at the lower-left corner.
            var pivotDelta = (Vector3)((this.RectTransform.pivot - (Vector2.one / 2)) * itemRect.size);


            // The rect center is clamped, not transform.position, because the pivot may sit away
            // from the center.
            itemPosition.x = Mathf.Clamp(itemRect.center.x, clampMinPosition.x, clampMaxPosition.x);
            itemPosition.y = Mathf.Clamp(itemRect.center.y, clampMinPosition.y, clampMaxPosition.y);

            this.transform.position = itemPosition + pivotDelta;
        }
    }
}
