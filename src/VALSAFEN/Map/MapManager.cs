/*
 * Unity component that runs the map view. In Awake it registers itself as GM.MapManager,
 * subscribes to input, event-manager, command and camera-culling events, and starts an
 * Addressables load of the map modifier data set. When map data arrives it stores the static Map
 * and picks a root transform. It then shows the hex map, creates markers for visible locations and
 * reveals fog, and finally observes the location collection so markers follow later additions and
 * removals. It also drives the hover highlight, click dispatch, map-modification commands, chunk
 * culling and the grouping of objects into cubic areas, and offers static circle and matrix
 * helpers. OnDestroy undoes the subscriptions and releases the collections.
 */
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Rendering;
using JBooth.MegaSplat;
using JBooth.VertexPainterPro;
using LogicEngine;
using RuntimePainting;
using ValsaFen.Map.Hexagons;
using Random = UnityEngine.Random;

namespace VALSAFEN.Map
{
    public class MapManager : MonoBehaviour
    {
        public System.Action<Location, MapLocationObject> OnLocationAdd;
        public System.Action<Location, MapLocationObject> OnLocationRemove;
        private HaltonSequence _positionSequence;

        private void Awake()
        {
            // Assigned first, since handlers such as OnEnterCoord and CreateObject reach this
            // instance through GM.MapManager.
            GM.MapManager = this;

            GM.InputManager.OnEnterCoord += OnEnterCoord;

            GM.InputManager.OnMouseClick += TryMapClick;
            GM.EventManager.OnMapDataLoaded += OnMapDataLoaded;
            GM.EventManager.OnMapDataUnloaded += OnMapDataUnloaded;
            GM.EventManager.OnCoordsVisibilityChanged += OnCoordsVisibilityChanged;
            
            GameLogic.OnCommandExecute += OnCommandExecute;

            MapCameraCulling.OnBoundsChange += OnCameraCullingChange;
            // The load completes asynchronously, so ModifiersDataSet stays null until then, and
            // GetModifier reads it.
            Addressables.LoadAssetAsync<TextDataSet>("Assets/Addressibles/MapModifiers_DataSet.asset").Completed +=
                (TextDataSet) => ModifiersDataSet = TextDataSet.Result;
        }

        /// <summary>
        /// Creates the hover highlight once and reuses it across later map loads.
        /// </summary>
        private void CreateHighlightObject()
        {
            if (_hexHighlgihtObject == null)
            {
                _hexHighlgihtObject = PrefabManager.Create("Map_Hex_Hover").GetComponent<UIHexCoordView>();
            }
        }

        /// <summary>
        /// The highlight is placed and given data only for coords that have data, while a game
        /// exists and no encounter runs, and only if the coord is Explored or PartiallyExplored
        /// (plain Visible does not qualify). It is then shown only when the coord holds an
        /// interest-point location or a party. Until the first map load creates the highlight,
        /// nothing happens.
        /// </summary>
        private void OnEnterCoord(HexCoord coord)
        {
            if (_hexHighlgihtObject == null)
            {
                return;
            }

            if (MapUtils.CoordData(coord) == null)
            {
                _hexHighlgihtObject.Hide();
                return;
            }

            if (SM.Game == null)
            {
                _hexHighlgihtObject.Hide();
                return;
            }

            if (SM.GameLogic.IsEncounter())
            {
                _hexHighlgihtObject.Hide();
                return;
            }

            if (MapUtils.CoordData(coord).Visibility != eVisibility.Explored &&
                MapUtils.CoordData(coord).Visibility != eVisibility.PartiallyExplored)
            {
                _hexHighlgihtObject.Hide();
                return;
            }

            Vector3 pos = GM.MapManager.HexMapView.GetWorldPosition(coord);
            _hexHighlgihtObject.transform.position = pos;
            _hexHighlgihtObject.SetData(coord);
            if (MapUtils.CoordData(coord).Location?.Type is InterestPointType ||
                MapUtils.CoordData(coord).Party != null)
            {
                _hexHighlgihtObject.Show();
            }
            else
            {
                _hexHighlgihtObject.Hide();
            }
        }

        /// <summary>
        /// The two checks are independent, so a command matching both types would trigger both
        /// reactions.
        /// </summary>
        private void OnCommandExecute(ICommand command)
        {
            if (command is Cards.FocusOnCoordCommand focusCommand)
            {
                MapCameraManager.MapCameraNavigation.FocusOn(focusCommand.Coord);
                MapCameraManager.MapCameraNavigation.ZoomIn();
            }

            if (command is ModifyMapCommand modifyMapCommand)
            {
                ModifyMap(modifyMapCommand);
            }
        }

        private void ModifyMap(ModifyMapCommand modifyMapCommand)
        {
            MapActionsSequence sequence = GetModifier(modifyMapCommand.MapModification);

            sequence?.Play();
        }

        /// <summary>
        /// Looks up the data-set entry by the modification's ID and loads a new MapActionsSequence
        /// from its text asset on every call.
        /// </summary>
        public MapActionsSequence GetModifier(MapModification mapModification)
        {
            return FileManager.Load<MapActionsSequence>(ModifiersDataSet.GetData
                (mapModification.ID).TextAsset);
        }

        /// <summary>
        /// CreateLocationObject skips null and hidden locations and those already holding a
        /// registered marker, so coords without a location, or repeated notifications, add nothing.
        /// </summary>
        private void OnCoordsVisibilityChanged(List<HexCoord> coords)
        {
            foreach (var coord in coords)
            {
                CreateLocationObject(MapUtils.CoordData(coord).Location);
            }
        }

        private void OnMapDataUnloaded()
        {
            RemoveLocationObjects();
        }

        private void CreateVisibleLocationObjects()
        {
            if (Map == null)
            {
                Debug.LogError("MAP IS NULL");
            }

            // Only Visible, Explored and PartiallyExplored locations get markers here.
            var visibleLocations = Map.Locations?.ToList().FindAll(location => location.Visibility == eVisibility.Visible
                || location.Visibility == eVisibility.Explored || location.Visibility == eVisibility.PartiallyExplored);
            
            if (visibleLocations == null)
            {
                Debug.LogError("MAP LOCATIONS IS NULL");
            }

           CreateLocationObjects(visibleLocations);
        }

        public void CreateLocationObjects(List<Location> locations)
        {

            foreach (var location in locations)
            {
                CreateLocationObject(location);
            }
        }

        /// <summary>
        /// The duplicate check searches locationObjects, which is filled by AddLocationObject
        /// rather than by this method.
        /// </summary>
        public void CreateLocationObject(Location location)
        {
            if (location == null)
            {
                return;
            }

            // Find returns a MapLocationObject, and Unity's bool conversion makes a destroyed
            // marker still in the list count as absent.
            if (locationObjects.Find(o => o.LocationView.Data == location))
            {
                return;
            }

            if (location.Visibility == eVisibility.Hidden)
            {
                return;
            }

            // The group is created lazily under MapRootTransform on the first marker, so it must
            // exist before CreateSpawnIndicator parents to it.
            if (LocationMarkersGroup == null)
            {
                LocationMarkersGroup = new GameObject("Location Markers Group");
                LocationMarkersGroup.transform.SetParent(MapRootTransform);
            }

            // Runs before the ShowOnMap check, so a Dwelling gets its spawn indicator even when
            // its marker is not shown.
            CreateSpawnIndicator(location);
            
            if (location.Type == null || !location.Type.ShowOnMap) return;
            
            MapLocationObject locationObject = PrefabManager.Create("Map_Location_Object").GetComponent<MapLocationObject>();
            locationObject.gameObject.transform.SetParent(LocationMarkersGroup.transform);
            locationObject.Init(location);
         
            // Plain assignment replaces any earlier Destroyed callback on the location.
            location.Destroyed = () => { Destroy(locationObject.gameObject); };
        }

        private void CreateSpawnIndicator(Location location)
        {
            if (location is Dwelling)
            {
                var spawnIndicator = PrefabManager.Create("Map_Spawn_Indicator").GetComponent<MapSpawnIndicator>();
                spawnIndicator.gameObject.transform.SetParent(LocationMarkersGroup.transform);
                spawnIndicator.Init(location as Dwelling);
            }
        }

        /// <summary>
        /// Sets localPosition to the coord's world position; with no parent, local and world
        /// positions coincide.
        /// </summary>
        public GameObject CreateObject(HexCoord coord, string objectName)
        {
            GameObject gameObject = PrefabManager.Create(objectName);
            Vector3 pos = GM.MapManager.HexMapView.GetWorldPosition(coord);
            gameObject.transform.localPosition = pos;
            return gameObject;
        }

        /// <summary>
        /// Mirrors the subscriptions made in Awake and disposes the two UniRx subscriptions opened
        /// in OnMapDataLoaded.
        /// </summary>
        private void OnDestroy()
        {
            GM.InputManager.OnEnterCoord -= OnEnterCoord;

            GM.InputManager.OnMouseClick -= TryMapClick;
            GM.EventManager.OnMapDataLoaded -= OnMapDataLoaded;
            GM.EventManager.OnMapDataUnloaded -= OnMapDataUnloaded;
            GM.EventManager.OnCoordsVisibilityChanged -= OnCoordsVisibilityChanged;
            
            GameLogic.OnCommandExecute -= OnCommandExecute;

            MapCameraCulling.OnBoundsChange -= OnCameraCullingChange;
            FogDatas?.Clear();
            FogDatas = null;
            locationObjects?.Clear();
            locationObjects = null;
            LocationsDict?.Clear();
            LocationsDict = null;
            RandomPosHashSet?.Clear();
            RandomPosHashSet = null;
            _biomesPointsDictionary?.Clear();
            _biomesPointsDictionary = null;
            fogChunkDatas?.Clear();
            fogChunkDatas = null;
            fogChunks?.Clear();
            fogChunks = null;
            locationObjects?.Clear();
            locationObjects = null;
            mapChunks?.Clear();
            mapChunks = null;
            _addLocationSubscribe?.Dispose();
            _removeLocationSubscribe?.Dispose();
        }

        /// <summary>
        /// The editor check runs after the game check, so when both apply, the editor scene's root
        /// wins. Highlight creation and the collection subscriptions come after CreateMap, so
        /// markers for the initial locations come from CreateMap rather than from OnAddLocation.
        /// </summary>
        private void OnMapDataLoaded(HexMap map)
        {
            Map = map;

            if (SM.Game != null)
            {
                MapRootTransform = GM.GameManager.GetRootObject(GM.GameManager.MapScene).transform;
            }

            if (GM.MapEditorManager.IsActive)
            {
                MapRootTransform = GM.GameManager.GetRootObject(GM.GameManager.EditorScene).transform;
            }
            
            
            CreateMap(Map);
            CreateHighlightObject();

            _addLocationSubscribe = Map.Locations.ObserveAdd().Subscribe(OnAddLocation);
            _removeLocationSubscribe = Map.Locations.ObserveRemove().Subscribe(OnRemoveLocation);
        }

        private void OnRemoveLocation(CollectionRemoveEvent<Location> removeEvent)
        {
            RemoveLocationObject(removeEvent.Value);
        }

        /// <summary>
        /// Entries that Unity already destroyed compare equal to null; they are pruned first so
        /// that reading .gameObject on them does not throw.
        /// </summary>
        private void RemoveLocationObjects()
        {
            locationObjects.RemoveAll(o => o == null);
            locationObjects.ForEach(o => Destroy(o.gameObject));
            locationObjects.Clear();
        }

        /// <summary>
        /// Destroys the marker but leaves its entry in locationObjects; RemoveLocationObjects later
        /// prunes it once it compares equal to null.
        /// </summary>
        private void RemoveLocationObject(Location location)
        {
            MapLocationObject mapLocationObject=locationObjects.Find(o => o.Location == location);
            if(mapLocationObject!=null)
                Destroy(mapLocationObject.gameObject);
        }

        private void OnAddLocation(CollectionAddEvent<Location> addEvent)
        {
            CreateLocationObject(addEvent.Value);
        }

        /// <summary>
        /// The bounds argument is ignored; ChunksCulling reads MapCameraCulling.Bounds itself.
        /// </summary>
        private void OnCameraCullingChange(Bounds bounds)
        {
            ChunksCulling();
        }

        private void CreateHexMap(HexMap map)
        {
            HexMapView.ShowMap(map);
            CreateVisibleLocationObjects();
        }
        
        
        #region MapDataReceive

        /// <summary>
        /// Shows the map and its visible location markers, reveals fog, then centres the camera on
        /// the player party, but only when a game is running.
        /// </summary>
        public void CreateMap(HexMap map)
        {
            Map = map;
            this.CreateHexMap(map);

            RevealStartArea(map);

            if(SM.Game!=null)
                MapCameraManager.MapCameraNavigation.SetPosition(SM.Game.PlayerParty.Coord);
        }

        /// <summary>
        /// The map argument is unused; fog reveal relies on FOWManager's current state.
        /// </summary>
        private void RevealStartArea(HexMap map)
        {
            GM.FOWManager.RevealCurrentState();
        }


        #endregion

        /// <summary>
        /// Offsets are computed once per radius and cached in a static dictionary shared across
        /// centres. One quadrant is tested and mirrored into all four. For radius 1 the quadrant
        /// gives (-1,0), (0,-1) and (0,0), while (-1,-1) fails 2 &lt;= 1, so the set forms a
        /// 5-point plus. The offsets are then shifted by center and clipped to non-negative
        /// coordinates, and to Map's size when Map is set. Centre (0,0) with radius 1 keeps (0,0),
        /// (1,0) and (0,1).
        /// </summary>
        public static HashSet<Vector2Int> GetPointsInCircle(Vector2Int center, int radius = 1)
        {
            HashSet<Vector2Int> curCirclePoints = new HashSet<Vector2Int>();
            HashSet<Vector2Int> realCirclePoints = new HashSet<Vector2Int>();

            if (_circlePointsByRadius.ContainsKey(radius))
            {
                curCirclePoints = _circlePointsByRadius[radius];
            }
            else
            {
                int xc = center.x;
                int yc = center.y;

                int xp = xc, yp = yc;

                if (curCirclePoints.Count == 0)
                    for (int indX = -radius; indX <= 0; indX++)
                    {
                        for (int indY = -radius; indY <= 0; indY++)
                        {
                            if (indX * indX + indY * indY <= radius * radius)
                            {
                                xp = -indX;
                                yp = -indY;
                                curCirclePoints.Add(new Vector2Int(indX, indY));
                                curCirclePoints.Add(new Vector2Int(indX, yp));
                                curCirclePoints.Add(new Vector2Int(xp, indY));
                                curCirclePoints.Add(new Vector2Int(xp, yp));
                            }
                        }
                    }

                if (!_circlePointsByRadius.ContainsKey(radius))
                {
                    _circlePointsByRadius.Add(radius, curCirclePoints);
                }
            }

            foreach (var point in curCirclePoints)
            {
                // A new set is returned each call, so callers never modify the cached offsets.
                var gotPos = point + center;
                if (gotPos.x < 0 || gotPos.y < 0) continue;
                if (Map != null && (gotPos.x >= Map.SizeX || gotPos.y >= Map.SizeY)) continue;
                realCirclePoints.Add(gotPos);
            }

            return realCirclePoints;
        }

        static Dictionary<int, HashSet<Vector2Int>> _circlePointsByRadius = new Dictionary<int, HashSet<Vector2Int>>();
        public List<MapAreaData> MapAreas = new List<MapAreaData>();
        public List<MapLocationObject> locationObjects = new List<MapLocationObject>();

        public HashSet<Vector2Int> RandomPosHashSet = new HashSet<Vector2Int>();

        /// <summary>
        /// Packs the colour's alpha and uv.w and uv.x into a Color, blends that with
        /// TextureCluster.AutoColor, and unpacks the result. Color is a struct, so the caller must
        /// use the returned value; uv comes back through ref.
        /// </summary>
        private static Color ApplyBiome(Color c, int biomeNum, float amount, ref Vector4 uv)
        {
            Color blendColor = new Color(c.a, uv.w, uv.x);
            blendColor = TextureCluster.AutoColor(blendColor, biomeNum, amount);
            c.a = blendColor.r;
            uv.w = blendColor.g;
            uv.x = blendColor.b;

            return c;
        }

        /// <summary>
        /// Unlike ApplyBiome, uv3.x receives the amount instead of the blended blue channel. List
        /// elements of Vector4 are copies, so the result must be written back into uv3 and colors
        /// at index.
        /// </summary>
        private void Blur(Color color, Color[] colors, int biomeColor, List<Vector4> uv3, int index, float amount)
        {
            var newColor = color;
            var newUv3 = uv3[index];
            var blendColor = new Color(newColor.a, newUv3.w, newUv3.x);
            var newAmount = amount;
            blendColor = TextureCluster.AutoColor(blendColor, biomeColor, newAmount);
            newColor.a = blendColor.r;
            newUv3.w = blendColor.g;
            newUv3.x = newAmount;

            uv3[index] = newUv3;
            colors[index] = newColor;
        }
        /// <summary>
        /// Same blend as the instance overload, but it reads the colour from colors[index] and uses
        /// a fixed amount of 0.25.
        /// </summary>
        private static void Blur(Color[] colors, int index, List<Vector4> uv3, int biomeColor)
        {
            var newColor = colors[index];
            var newUv3 = uv3[index];
            var blendColor = new Color(newColor.a, newUv3.w, newUv3.x);
            var amount = 0.25f;
            blendColor = TextureCluster.AutoColor(blendColor, biomeColor, amount);
            newColor.a = blendColor.r;
            newUv3.w = blendColor.g;
            newUv3.x = amount;

            uv3[index] = newUv3;
            colors[index] = newColor;
        }

        #region FogChunks

        private List<FogChunkData> fogChunkDatas = new List<FogChunkData>();
        private List<VertexInstanceStream> fogChunks = new List<VertexInstanceStream>();
        public float BaseBiomeAmount = 5;


        public int ChunkSize = 200;
        
        #endregion
        
        
        #region Fog

        private List<FogData> FogDatas = new List<FogData>();
        public float FogSpeed = 10f;

        #endregion
        

        #region tools

        public float mixAmount = 1;
        public int Radius = 10;

        public Dictionary<Vector2Int, Location> LocationsDict = new Dictionary<Vector2Int, Location>();
        private Dictionary<int, List<Vector2Int>> _biomesPointsDictionary = new Dictionary<int, List<Vector2Int>>();
        
        
        #endregion

        /// <summary>
        /// Swaps the dimensions and sets new[r, c] = old[c, cols-1-r]. For example,
        /// [[1,2,3],[4,5,6]] becomes [[3,6],[2,5],[1,4]].
        /// </summary>
        public static int[,] RotateMatrixCounterClockwise(int[,] oldMatrix)
        {
            int[,] newMatrix = new int[oldMatrix.GetLength(1), oldMatrix.GetLength(0)];
            int newRow = 0;
            for (int oldColumn = oldMatrix.GetLength(1) - 1; oldColumn >= 0; oldColumn--)
            {
                int newColumn = 0;
                for (int oldRow = 0; oldRow < oldMatrix.GetLength(0); oldRow++)
                {
                    newMatrix[newRow, newColumn] = oldMatrix[oldRow, oldColumn];
                    newColumn++;
                }

                newRow++;
            }

            return newMatrix;
        }

        /// <summary>
        /// Float twin of the int overload above, with identical indexing.
        /// </summary>
        public static float[,] RotateMatrixCounterClockwise(float[,] oldMatrix)
        {
            float[,] newMatrix = new float[oldMatrix.GetLength(1), oldMatrix.GetLength(0)];
            int newRow = 0;
            for (int oldColumn = oldMatrix.GetLength(1) - 1; oldColumn >= 0; oldColumn--)
            {
                int newColumn = 0;
                for (int oldRow = 0; oldRow < oldMatrix.GetLength(0); oldRow++)
                {
                    newMatrix[newRow, newColumn] = oldMatrix[oldRow, oldColumn];
                    newColumn++;
                }

                newRow++;
            }

            return newMatrix;
        }


        #region MapMouseInput

        /// <summary>
        /// Input is ignored over UI, when map interaction is off, or during an encounter. Editor
        /// click events fire for any coord, even one without data, while the map click events below
        /// fire only for coords that have data, so the data check must stay between them.
        /// </summary>
        private void TryMapClick(KeyCode keyCode)
        {
            if (GM.InputManager.IsOverUI)
            {
                return;
            }

            if (!GM.UIManager.MapInteractivity)
            {
                return;
            }
            
            if (SM.GameLogic != null && SM.GameLogic.IsEncounter()) return;
            
            HexCoord coord = CursorMapPos;

            if (keyCode == KeyCode.Mouse0)
            {
                GM.EventManager.OnEditorCoordLeftClick?.Invoke(coord);
            }

            if (keyCode == KeyCode.Mouse1)
            {
                GM.EventManager.OnEditorCoordRightClick?.Invoke(coord);
            }

            if (MapUtils.CoordData(coord) == null)
            {
                return;
            }

            if (keyCode == KeyCode.Mouse0)
            {
                GM.EventManager.OnMapCoordLeftClick?.Invoke(coord);
            }

            if (keyCode == KeyCode.Mouse1)
            {
                GM.EventManager.OnMapCoordRightClick?.Invoke(coord);
            }
            
          
        }

        #endregion

        #region MapUtils

        /// <summary>
        /// Computed again from the mouse position on every read.
        /// </summary>
        public HexCoord CursorMapPos => HexMapView.GetCoordFromMousePos();


        /// <summary>
        /// Falls back to 1600 by 900 while no map is loaded.
        /// </summary>
        public Vector2 MapSize
        {
            get
            {
                if (Map == null)
                {
                    return new Vector2(1600, 900);
                }

                return new Vector2(Map.SizeX, Map.SizeY);
            }
        }
        
        /// <summary>
        /// Each chunk is switched on or off by whether its Renderer's bounds intersect the camera
        /// culling bounds. This relies on every chunk being a Component with a Renderer.
        /// </summary>
        private void ChunksCulling()
        {
            foreach (var chunk in mapChunks)
            {
                Component component = chunk as Component;
                Bounds bounds = component.GetComponent<Renderer>().bounds;

                bool isVisible = MapCameraCulling.Bounds.Intersects( bounds);
                component.gameObject.SetActive(isVisible);
            }
        }

        #endregion

        public void AddToFogUpdateQueue(FogData fogData)
        {
            FogDatas.Add(fogData);
        }


        /// <summary>
        /// The object's current position selects its map area, creating one if needed, so it must
        /// be positioned before this call. Registering it here also makes CreateLocationObject's
        /// duplicate check and the removal methods see it.
        /// </summary>
        public void AddLocationObject(MapLocationObject mapLocationObject)
        {
            GetMapArea(mapLocationObject.gameObject.transform.position).Objects.Add(mapLocationObject.gameObject);
            locationObjects.Add(mapLocationObject);
            OnLocationAdd?.Invoke(mapLocationObject.Location, mapLocationObject);
        }
        
        /// <summary>
        /// Snaps each axis to the nearest multiple of AreaSize: (250, 90, -310) gives 1.25, 0.45
        /// and -1.55, which round to 1, 0 and -2, so the centre is (200, 0, -400).
        /// </summary>
        private Vector3 GetMapAreaCenter(Vector3 center)
        {
            center.x = Mathf.RoundToInt(center.x / AreaSize) * AreaSize;
            center.y = Mathf.RoundToInt(center.y / AreaSize) * AreaSize;
            center.z = Mathf.RoundToInt(center.z / AreaSize) * AreaSize;
            return center;
        }

        /// <summary>
        /// Linear search, so the first area whose bounds contain pos wins; a point outside every
        /// area gets a new one.
        /// </summary>
        public MapAreaData GetMapArea(Vector3 pos)
        {
            MapAreaData mapAreaData = MapAreas.Find(data => data.Bounds.Contains(pos));

            if (mapAreaData == null)
            {
                mapAreaData = CreateMapArea(pos);
            }

            return mapAreaData;
        }

        public MapAreaData CreateMapArea(Vector3 pos)
        {
            MapAreaData mapAreaData = new MapAreaData(new Bounds(GetMapAreaCenter(pos), areaSizeVector3));

            MapAreas.Add(mapAreaData);
            return mapAreaData;
        }
        
        /// <summary>
        /// Must match areaSizeVector3, because centres snap to multiples of AreaSize while the
        /// bounds use the vector's size; otherwise areas overlap or leave gaps.
        /// </summary>
        private int AreaSize = 200;
        private Vector3 areaSizeVector3 = new Vector3(200, 200, 200);

        #region MapObjects

        private GameObject BiomesGroup;
        private Task biomeCacheTask;
        private float _blendZ;
        public GameObject ChunkPrefab;
        public BiomesDataSet BiomesDataSet;

        public GameObject FogChunkPrefab;

        public HexMapView HexMapView;

        private RuntimePainting.LayerMode layerMode;
        private GameObject LocationMarkersGroup;
        public MegaSplatTextureList textureList;

        #region Input

        /// <summary>
        /// Static, so the static GetPointsInCircle can clip against it; it is assigned in
        /// OnMapDataLoaded and CreateMap.
        /// </summary>
        public static HexMap Map;


        public System.Action<UnityEngine.Texture2D> OnMinimapGenerated;
        private ColorsDataSet _minimapColors;
        private UIHexCoordView _hexHighlgihtObject;
        private TextDataSet ModifiersDataSet;
        private IDisposable _addLocationSubscribe;
        private IDisposable _removeLocationSubscribe;



        #endregion

        #endregion

        #region DemoFog

        private List<MapChunk> mapChunks = new List<MapChunk>();

        #endregion

        public Transform MapRootTransform;
        /// <summary>
        /// Constant 1 on every read.
        /// </summary>
        public static float MapScale => 1f;
        public Camera MapCamera => MapCameraManager.MapCamera.Camera;
        public Camera UIMapCamera => MapCameraManager.UIMapCamera.Camera;
        public Camera LinesCamera => MapCameraManager.LinesCamera.Camera;
    }
}
