/*
 * Drives a map hover tooltip from the input manager's coordinate events. Entering a hex whose data
 * is not hidden and that has a named location or a party moves this element to the mouse, fills
 * the hex view and sends a synthetic pointer-enter to the tooltip target. Leaving a hex or moving
 * onto UI sends pointer-exit. Handlers are attached in Start and detached in OnDestroy.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class MapTooltipController : MonoBehaviour
{
    public UITooltipTarget TooltipTarget;
    public UIHexCoordView HexCoordView;
    public UICoordDataView CoordDataView;
    RectTransform _rectTransform;

    // Start is called before the first frame update
    void Start()
    {
        _rectTransform = this.GetComponent<RectTransform>();

        GM.InputManager.OnEnterCoord += OnEnterCoord;
        GM.InputManager.OnExitCoord += OnExitCoord;
        GM.InputManager.OnEnterUI += OnEnterUI;
    }

    void OnEnterUI(GameObject obj)
    {
        // OnExitCoord ignores its coordinate, so any value works here; hovering UI just hides the
        // tooltip.
        OnExitCoord(HexCoord.origin);
    }

    private void OnExitCoord(HexCoord coord)
    {
        var data = new PointerEventData(EventSystem.current);
        TooltipTarget?.OnPointerExit(data);
    }

    void OnDestroy()
    {
        GM.InputManager.OnEnterCoord -= OnEnterCoord;
        GM.InputManager.OnExitCoord -= OnExitCoord;
        GM.InputManager.OnEnterUI -= OnEnterUI;
    }

    private void OnEnterCoord(HexCoord coord)
    {
        var CoordData = coord.CoordData();
        // No tooltip for coordinates with no data or with Hidden visibility.
        if (CoordData == null) return;
        if (CoordData.Visibility == eVisibility.Hidden) return;
        // A location with tag ID 0 counts as unnamed, so the hex needs a party to get a tooltip.
        if (CoordData.Location is null || CoordData.Location.Type.Name_TagID == 0)
            if (CoordData.Party == null)
                return;

        ((RectTransform) _rectTransform.transform).localPosition = GM.InputManager.UIMousePos;
        HexCoordView?.SetData(coord, true);

        var data = new PointerEventData(EventSystem.current);
        TooltipTarget?.OnPointerEnter(data);
    }
}
