/*
 * Forwards map object registration and removal to a DrawMeshManager, and clears it whenever map
 * data is loaded or unloaded.
 */
using LogicEngine;

namespace VALSAFEN.Map
{
	public class MapObjectsManager
	{
		public DrawMeshManager DrawMeshManager { get; set; }
		public bool isInit = false;

		public MapObjectsManager()
		{
			Init();
			GM.EventManager.OnMapDataLoaded += OnMapDataLoaded;
			GM.EventManager.OnMapDataUnloaded += OnMapDataUnloaded;
		}

		public void Clear()
		{
			DrawMeshManager?.Clear();
		}

		public void Init()
		{
			var stopWatch = new System.Diagnostics.Stopwatch();
			stopWatch.Start();
			isInit = true;
			stopWatch.Stop();
			UnityEngine.Debug.Log($"MapObjectsManager loaded - {stopWatch.ElapsedMilliseconds / 1000f }s");
		}

		void OnMapDataLoaded(HexMap hexMap)
		{
			Clear();
		}

		void OnMapDataUnloaded()
		{
			Clear();
		}

		public void AddMapObject(MapObject mapObject)
		{
			Add(mapObject);
		}

		void Add(MapObject mapObject)
		{
			// DrawMeshManager must be assigned before objects are added or removed, because only
			// Clear checks it for null.
			DrawMeshManager.Add(mapObject);
		}


		public void Remove(MapObject mapObject)
		{
			DrawMeshManager.Remove(mapObject);
		}
	}
}
