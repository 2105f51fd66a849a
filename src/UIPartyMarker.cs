/*
 * Places a clickable marker for a party on the hex map. SetParty binds the party view, positions
 * the marker at the world position of the party's hex coordinate, and makes a click select that
 * party through GM.PlayerPartyManager.
 */
using LogicEngine;
using VALSAFEN;
using static VALSAFEN.GM;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

    public class UIPartyMarker : UIBaseElement, IPointerEnterHandler, IPointerExitHandler
    {
        public UIPartyView PartyView;
        public UIWorldObjectPosition WorldObjectPosition;
        public Button Button;
        public CanvasGroup CanvasGroup;

        private Party _party;

        public void SetParty(Party party)
        {
            _party = party;
            PartyView?.SetData(_party);
            WorldObjectPosition?.SetPos(MapManager.HexMapView.GetWorldPosition(_party.Coord));
            
            // Listeners are cleared first, so calling SetParty again leaves a single click handler
            // that selects the latest party.
            Button?.onClick.RemoveAllListeners();
            Button?.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            GM.PlayerPartyManager.SelectParty(_party);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
        }

        public void OnPointerExit(PointerEventData eventData)
        {
        }

        public void SetTarget(GameObject target)
        {
            WorldObjectPosition?.SetTarget(target);
        }
    }
