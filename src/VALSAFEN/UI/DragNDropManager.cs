/*
 * Coordinates drag and drop of data-bound UI elements. OnBeginDrag reads the dragged element's
 * data and its owning list and spawns a ghost prefab chosen by the data's type. OnDrag moves the
 * ghost with the mouse. Ending a drag or dropping destroys the ghost, notifies the source list and
 * clears the data. Right-button drags are ignored throughout, and OnUpdate ends a drag once the
 * left button is released, even if no end event arrives.
 */
using LogicEngine;
using UnityEngine;
using UnityEngine.EventSystems;
using Extensions = LogicEngine.Extensions;

namespace VALSAFEN.UI
{
    public class DragNDropManager
    {
        public System.Action<object, UIDropContainer> OnDropComplete;

        private PrefabByClassTypeSet _dragGhostPrefabs;
        public PrefabByClassTypeSet DragGhostPrefabs
        {
            get
            {
                if (_dragGhostPrefabs == null)
                {
                    // Loaded from Resources on first access and then cached; the setter can
                    // replace it.
                    _dragGhostPrefabs = Resources.Load<PrefabByClassTypeSet>("Data/Drag_Ghost_PrefabByClassType_DataSet");
                }
                return _dragGhostPrefabs;
            }
            set { _dragGhostPrefabs = value; }
        }

        object _data;
        UIDataListController _parentDataList;
        GameObject _ghost;
        bool isDragging = false;

        public DragNDropManager()
        {
            GM.InputManager.OnUpdate += OnUpdate;
        }

        void OnUpdate()
        {
            // isDragging becomes true only in OnDrag, so a press without movement is never ended
            // here.
            if (isDragging && !Input.GetMouseButton(0))
            {
                OnEndDrag(new PointerEventData(EventSystem.current));
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Right)
                return;
            // The dragged object must carry an IData component; its data is held until the drag
            // ends or a drop consumes it.
            _data = eventData.pointerDrag.GetComponent<IData>().GetData();
            _parentDataList = eventData.pointerDrag.GetComponentInParent<UIDataListController>();
            CreateGhostDataView();
        }

        void CreateGhostDataView()
        {
            GameObject prefab = DragGhostPrefabs.GetPrefab(_data.GetType());
            if(prefab != null)
            {
                var go = GM.UIManager.CreateElementFromPrefab(prefab, null);
                go.GetComponent<IData>().SetData(_data);
                CanvasGroup cg = go.GetComponent<CanvasGroup>();
                if (cg == null)
                {
                    cg = go.AddComponent<CanvasGroup>();
                }
                // With raycasts off, the ghost does not cover the element under the pointer, so
                // the drop target can still be detected.
                cg.blocksRaycasts = false;
                _ghost = go;
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Right)
                return;

            if (_ghost != null)
                _ghost.transform.position = Input.mousePosition;
            isDragging = true;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Right)
                return;

            MonoBehaviour.Destroy(_ghost);
            _ghost = null;
            isDragging = false;

            // When the button is released over a drop container, that container receives the drop
            // before the source list is notified.
            var dropContainer = GM.InputManager.IsOverGameObject?.GetComponent<UIDropContainer>();
            if (dropContainer != null)
            {
                OnDrop(null, dropContainer);
            }

            _parentDataList?.DataIsDropped(_data, null);
            _data = null;
        }

        public void OnDrop(UIDropContainer dropContainer)
		{
            OnDrop(null, dropContainer);
        }

        public void OnDrop(PointerEventData eventData, UIDropContainer dropContainer)
        {
            // With no drag in progress there is nothing to drop, so the call is ignored.
            if (_data == null)
            {
                return;
            }

            // Listeners run before the drop is applied and before the source list learns the
            // target list.
            OnDropComplete?.Invoke(_data, dropContainer);
            
            ApplyDrop(_data, dropContainer);
            _parentDataList?.DataIsDropped(_data, dropContainer.DataList);

            MonoBehaviour.Destroy(_ghost);
            _ghost = null;
            _data = null;
        }

        void ApplyDrop(object dropData, UIDropContainer dropContainer)
        {
            if(dropContainer.Data == null)
            {
                return;
            }

            // Only containers holding a MovingParty react: a dragged item usable on a party is
            // queued in game logic as a UseItemCommand, and other data is ignored.
            if (dropContainer.Data.GetData() is MovingParty)
            {
                var item = dropData as clItem;
                if (item != null && Extensions.CanUseOnParty(item))
                {
                    SM.GameLogic.AddCommand(new UseItemCommand(item));
                }
            }
        }

    }
}
