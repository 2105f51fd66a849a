/*
 * Binds a map location to its world object. Init positions it at the location's hex, fills the
 * view, registers with the map manager and subscribes to completion changes. For interest points,
 * a highlight marker exists while the location is incomplete and is removed once it is completed.
 * OnDestroy removes the subscription that Init added, so it relies on Init having set Location.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN.Map
{
	public class MapLocationObject : MonoBehaviour, IHasBounds
    {
        public Location Location;
        public MapLocationView LocationView;
		Bounds bounds;
        GameObject Marker;
	
		public void Init(Location location)
		{
			Location = location;
			var hexCoord = new HexCoord(location.Coord.q, location.Coord.r);
			Vector2 pos = GM.MapManager.HexMapView.GetWorldPosition(hexCoord);
			transform.localPosition = pos;

			LocationView.SetData(Location, true);

			GM.MapManager.AddLocationObject(this);

			location.OnIsCompletedChanged += OnIsCompletedChanged;
            UpdateMarker(location.IsCompleted);
		}

		void OnDestroy()
		{
			Location.OnIsCompletedChanged -= OnIsCompletedChanged;
		}

        void OnIsCompletedChanged(Location sender, bool oldValue, bool newValue)
        {
            UpdateMarker(newValue);
        }

        void UpdateMarker(bool isCompleted)
        {
            // Only interest points get a marker; other location types ignore completion here.
            if (Location is InterestPoint)
            {
                if (isCompleted)
                    DeleteMarker();
                else
                    CreateMarker();
            }
        }

        private void CreateMarker()
        {
            Marker = GM.MapManager.CreateObject(Location.Coord,  "Map_Interest_Point_Highlight");
            // Parenting the marker to this object makes it move with the location and be destroyed
            // along with it.
            Marker.transform.SetParent(transform);
        }

        private void DeleteMarker()
        {
            if (Marker != null)
            {
                Destroy(Marker);
                Marker = null;
            }
        }

		public Bounds GetBounds()
		{
			if (Location != null)
			{
				// The bounds have zero size at the location's map position; when Location is null,
				// the last computed bounds are returned.
				bounds = new Bounds(MapUtilities.MapToWorldPos(new Vector2Int(Location.Coord.q, Location.Coord.r)), Vector3.one * 0f);
			}
			return bounds;
		}
    }
}
