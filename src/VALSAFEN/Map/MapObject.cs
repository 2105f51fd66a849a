/*
 * Describes a map decoration at a hex coordinate together with its pooled scene instance.
 * Constructing it with a parent, or calling Init, registers it with the objects manager.
 * CreateObject takes an instance from the pool, and ReturnObject or Destroy gives it back and
 * unregisters it. WorldPos is recomputed from the hex map view on every read.
 */
using ValsaFen.Map.Hexagons;
using DG.DeExtensions;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;
using System;

namespace VALSAFEN.Map
{
	[Serializable]
	public class MapObject
	{
        public Vector2 MapPos;
		public GameObject Prefab;
		public GameObject GameObject;
		public Bounds Bounds;
		public Transform Parent;
		public Vector2 WorldPos
		{
			get { return GM.MapManager.HexMapView.GetWorldPosition(new HexCoord((int)MapPos.x, (int)MapPos.y)); }
		}

		public MapObject(Transform transform, Vector2 mapPos)
		{
			Parent = transform;
			MapPos = mapPos;
			GM.MapObjectsManager.AddMapObject(this);
		}

		public MapObject()
		{
		}

		public void Init()
		{
			GM.MapObjectsManager.AddMapObject(this);
		}

		public void ReturnObject()
		{
			PoolController.ReturnObject(GameObject);
			GM.MapObjectsManager.Remove(this);
			GameObject = null;
		}

		public void CreateObject()
		{
			// An existing instance is kept, so repeated calls don't take extra pool objects.
			if (GameObject != null) return;
			if (Prefab == null)
			{
				Debug.Log("No prefab - " + Parent?.name);
				return;
			}

			GameObject = PoolController.GetObject(Prefab.gameObject);
			var objTr = GameObject.transform;
			if (Parent != null)
				objTr.SetParent(Parent);
			// The pooled instance is scaled by the hex size relative to the prefab's own scale.
			objTr.localScale = Prefab.gameObject.transform.localScale * HexMapView.Size;
			objTr.position = WorldPos;
			var pos = objTr.position;
			// Depth follows screen height, z = y/1000, so higher objects sit further back; for
			// example y=250 gives z=0.25.
			objTr.position = pos.SetZ(pos.y / 1000);
			GameObject.SetActive(true);
		}

		public void Destroy()
		{
			ReturnObject();
		}
	}
}
