/*
 * Pairs a Party with its map object. The constructor instantiates a creature or standard marker
 * prefab, initializes it with the party, and registers its GameObject in the map area found at its
 * position. Destroy releases the UI marker, if one exists, then hides the map object's area and
 * destroys its GameObject.
 */
using LogicEngine;
using VALSAFEN.Map;

namespace VALSAFEN
{
    public class PartyData
    {
        public Party Party;
        public PartyMapObject PartyMapObject;
        public UIPartyMarker PartyMarker;

        public PartyData(Party party)
        {
            Party = party;

            CreatePartyMapObject();
        }

        private void CreatePartyMapObject()
        {
            if(Party is CreatureParty)
            {
                PartyMapObject = PrefabManager.Create("Map_Creature_Party_Marker").GetComponent<PartyMapObject>();
            }
            else
            {
                PartyMapObject = PrefabManager.Create("Map_Party_Marker").GetComponent<PartyMapObject>();
            }
            // Init is called before the area lookup below, so the area is chosen from the position
            // the object has after Init.
            PartyMapObject.Init(Party);
            var area = GM.MapManager.GetMapArea(PartyMapObject.gameObject.transform.position);
            area.Objects.Add(PartyMapObject.gameObject);
        }

        public void Destroy()
        {
            if(PartyMarker != null)
            {
                PartyMarker.Destroy();
            }

            if(PartyMapObject != null)
            {
                PartyMapObject.HideArea();
                if (PartyMapObject.gameObject != null)
                {
                    UnityEngine.Object.Destroy(PartyMapObject.gameObject);
                }
            }
        }
    }
}
