/*
 * Builds and maintains the visual layer of a hex map: terrain mesh objects at anchor coordinates,
 * map objects placed per coordinate, and pooled fog and highlight objects. ShowMap is the entry
 * point. It clears earlier state, builds hexes for every explored or partially explored
 * coordinate, then subscribes to visibility-change events so that newly revealed coordinates are
 * built incrementally through CreateHexes. Each terrain object gets its own copy of MeshAsset,
 * whose vertex colors and UV channels are rewritten with biome data sampled at each vertex's world
 * position. Hex and world positions convert through the static Size, with y flipped.
 */
using JBooth.MegaSplat;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.Map;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ValsaFen.Map.Hexagons
{
    public class HexMapView : SerializedMonoBehaviour
    {
        public BiomeMapObjectsDataSet BiomeMapObjectsDataSet;
        public BiomeSplatDataSet BiomeSplatDataSet;
        public GameObject OutlinePrefab;
        public GameObject FogPrefab;
        public GameObject HighlightPrefab;
        public Material HexMaterial;
        public Mesh MeshAsset;
        /// <summary>
        /// Static, so every instance shares one scale, and the static GetCoordFromWorldPos can use
        /// it. It sets both the object scale and the hex-to-world conversion factor.
        /// </summary>
        public static float Size = 10;
        
        private HexMap _map;
        private Dictionary<HexCoord, GameObject> _terrainObjects = new Dictionary<HexCoord, GameObject>();
        private Dictionary<HexCoord, MapObject> _hexObjects = new Dictionary<HexCoord, MapObject>();
        private Dictionary<HexCoord, GameObject> _hexHighlightObjects = new Dictionary<HexCoord, GameObject>();
        private Dictionary<HexCoord, GameObject> _fogObjects = new Dictionary<HexCoord, GameObject>();
        private Dictionary<Biome, Color> _biomeColors = new Dictionary<Biome, Color>();


        private void OnCoordsVisibilityChanged(List<HexCoord> coords)
        {
            // CreateHexes works on its own copy of the event's list.
            CreateHexes(coords.ToList());
        }

        private void OnDestroy()
        {
            Unsubscribe();
        }

        private void Unsubscribe()
        {
            GM.EventManager.OnCoordsVisibilityChanged -= OnCoordsVisibilityChanged;
        }

        /// <summary>
        /// Unsubscribe runs before Subscribe so that repeated calls leave exactly one handler
        /// attached; removing a handler that is not attached does nothing.
        /// </summary>
        public void ShowMap(HexMap map)
        {
            Clear();
            Unsubscribe();
            _map = map;
            List<HexCoord> coords = new List<HexCoord>();
            foreach (var coord in _map.Coords)
            {
                eVisibility visibility = _map.GetCoordData(coord).Visibility;
                if (visibility == eVisibility.Explored || visibility == eVisibility.PartiallyExplored)
                {
                    coords.Add(coord);
                }
            }
            CreateHexes(coords);
            Subscribe();
        }

        private void Clear()
        {
            // Cached biome colors are dropped, so GetBiomeColor picks new random colors after the
            // next ShowMap.
            _biomeColors.Clear();
            _fogObjects.Clear();
            
            // Values are copied to a list before iterating. Map objects go back through
            // ReturnObject, while terrain GameObjects are destroyed outright.
            _hexObjects.Values.ToList().ForEach(o => o.ReturnObject());
            _hexObjects.Clear();

            _terrainObjects.Values.ToList().ForEach(Destroy);
            _terrainObjects.Clear();
            
            _hexHighlightObjects.Clear();
        }

        private void Subscribe()
        {
            GM.EventManager.OnCoordsVisibilityChanged += OnCoordsVisibilityChanged;
        }

       

        private void CreateHexes(List<HexCoord> coords)
        {
            foreach (var coord in coords)
            {
                var coordData = MapUtils.CoordData(coord);
                // A coordinate that is not a terrain anchor still causes each neighboring anchor
                // to get a terrain object. Revealing any coordinate therefore builds the anchors
                // next to it.
                if (IsValidTerrainCoord(coord))
                {
                    CreateTerrainObject(coord);
                }
                else
                {
                    foreach (var neighbor in coord.Neighbors())
                    {
                        if (IsValidTerrainCoord(neighbor))
                        {
                            CreateTerrainObject(neighbor);
                        }
                    }
                }

                // A map object is placed unless the coordinate has a location whose type is shown
                // on the map.
                if (coordData.Location == null || coordData.Location.Type == null || !coordData.Location.Type.ShowOnMap)
                {
                    CreateHexCircleObject(coord);
                }
            }
        }

        private void CreateHighlightHex(HexCoord coord)
        {
            // Only fully explored coordinates get a highlight, and each coordinate gets at most
            // one.
            if (_map.GetCoordData(coord).Visibility == eVisibility.Explored &&
                !_hexHighlightObjects.ContainsKey(coord))
            {
                var highlightGO = PoolController.GetObject(HighlightPrefab.gameObject);
                highlightGO.transform.position = GetWorldPosition(coord);
                highlightGO.transform.localScale = Vector3.one * Size;
                _hexHighlightObjects.Add(coord, highlightGO);
            }
        }

        /// <summary>
        /// Selects anchor coordinates in a staggered pattern. In even rows x must be a multiple of
        /// 3 (x = 0, 3, 6); in odd rows x - 1 must be (x = 1, 4, 7). Negative values also work,
        /// since a C# remainder of zero does not depend on sign: for example, -3 % 3 == 0.
        /// </summary>
        private static bool IsValidTerrainCoord(HexCoord coord)
        {
            var xy = coord.GetXYFromCoord();
            if (xy.y % 2 == 0 && xy.x % 3 == 0)
            {
                return true;
            }

            if (xy.y % 2 != 0 && (xy.x - 1) % 3 == 0)
            {
                return true;
            }

            return false;
        }

        private void CreateFog(HexCoord coord)
        {
            // Explored coordinates return any tracked fog object to the pool. Other coordinates
            // get a pooled fog object if they have none yet.
            if (_map.GetCoordData(coord).Visibility == eVisibility.Explored)
            {
                if (_fogObjects.ContainsKey(coord))
                {
                    PoolController.ReturnObject(_fogObjects[coord]);
                }
            }
            else
            {
                if (!_fogObjects.ContainsKey(coord))
                {
                    var fogGO = PoolController.GetObject(FogPrefab.gameObject);
                    fogGO.transform.position = GetWorldPosition(coord);
                    fogGO.transform.localScale = Vector3.one * Size;
                    _fogObjects.Add(coord, fogGO);
                }
            }
        }

        public void DestroyTerrainObject(HexCoord coord)
        {
            if (_terrainObjects.ContainsKey(coord))
            {
                var go = _terrainObjects[coord];
                // The entry is removed before destroying, so the dictionary never points at a
                // destroyed object.
                _terrainObjects.Remove(coord);
                Destroy(go);
            }
        }

        /// <summary>
        /// Non-anchor coordinates are ignored. An existing object is reused, but it still gets a
        /// new mesh copy and freshly computed vertex data on every call.
        /// </summary>
        public void CreateTerrainObject(HexCoord coord)    
        {
            if (!IsValidTerrainCoord(coord))
                return;
            GameObject go;
            if (_terrainObjects.ContainsKey(coord))
            {
                go = _terrainObjects[coord];
            }
            else
            {
                go = new GameObject();
                var position = GetWorldPosition(coord);
                go.transform.position = position;
                go.transform.localScale = Vector3.one * Size;
                // The object is scaled by Size, which SetMeshData relies on when it maps local
                // vertices to world positions.
                go.transform.SetParent(GM.MapManager.MapRootTransform);
                go.name = $"[ {coord.q} | {coord.r} ]";
                _terrainObjects.Add(coord, go);
            }
 
            var mf = go.GetOrAddComponent<MeshFilter>();
            var mesh = GetHexMesh(1);
            mf.mesh = mesh;

            SetMeshData(go, mesh);

            // Every terrain object shares HexMaterial; biome differences come from the per-vertex
            // data written by SetMeshData.
            var material = GetMaterial(MapUtils.CoordData(coord)?.BiomeType);
            var meshRenderer = go.GetOrAddComponent<MeshRenderer>();
            meshRenderer.material = material;
        }

        /// <summary>
        /// Rewrites a terrain mesh's vertex colors and UV channels 0 and 3 from biome data.
        /// </summary>
        void SetMeshData(GameObject gameObject, Mesh mesh)
        {
            List<Color> colors = new List<Color>(mesh.vertexCount);
            List<Vector4> verticesData = new List<Vector4>(mesh.vertexCount);
            List<Vector3> vertices = new List<Vector3>(mesh.vertexCount);

            mesh.GetColors(colors);
            // UV0 is read from the shared MeshAsset, not from this mesh, because this mesh's UV0
            // is overwritten with offset values below. Rereading it from the asset keeps repeated
            // calls from adding the position twice.
            MeshAsset.GetUVs(0, vertices);
            mesh.GetUVs(3, verticesData);

            for (int i = 0; i < vertices.Count; i++)
            {
                vertices[i] += gameObject.transform.position;
            }
            
            // Each vertex's world position is the object position plus the local vertex times
            // Size, matching the object's scale. The biome of the hex containing that point
            // decides the vertex's splat data.
            for (int i = 0; i < mesh.vertexCount; i++)
            {
                Vector3 localVertex = mesh.vertices[i];
                var _biomeType = MapUtils.CoordData(GetCoordFromWorldPos(gameObject.transform.position + localVertex * Size))?.BiomeType;
                
                var data = verticesData[i];
                // The default splat ID 16 is used when the vertex's coordinate has no biome.
                int biomeDataID = 16;

                if(_biomeType != null)
                    biomeDataID = BiomeSplatDataSet.GetData(_biomeType.ID).SplatID;
                
                var col = colors[i];
                col = ApplyBiome(col, biomeDataID, 100, ref data);
                
                verticesData[i] = data;
                colors[i] = col;
            }
            
            mesh.SetColors(colors);
            mesh.SetUVs(0, vertices);
            mesh.SetUVs(3, verticesData);
        }

        /// <summary>
        /// Packs the color's alpha, uv.w and uv.x into the red, green and blue of a temporary
        /// color, passes it through TextureCluster.AutoColor, and unpacks the result back into the
        /// same three slots. The result is written through the ref parameter and the returned
        /// color.
        /// </summary>
        static Color ApplyBiome(Color c, int biomeNum, float amount, ref Vector4 uv)
        {
            Color fakeColor = new Color(c.a, uv.w, uv.x);
    
            fakeColor = TextureCluster.AutoColor(fakeColor, biomeNum, amount);
            
            c.a = fakeColor.r;

            uv.w = fakeColor.g;
            uv.x = fakeColor.b;
            
            return c;
        }

        /// <summary>
        /// Scratch value shared by every call of GetCoordFromWorldPos; its contents are overwritten
        /// on each call.
        /// </summary>
        static stVector2 stVector2_temp = new stVector2();

        /// <summary>
        /// Leaves an existing map object untouched; UpdateHexCircleObject is the call that replaces
        /// one.
        /// </summary>
        public void CreateHexCircleObject(HexCoord coord)
        {
            if (_hexObjects.ContainsKey(coord))
                return;

            UpdateHexCircleObject(coord);
        }
        
        public void RemoveHexCircleObject(HexCoord coord)
        {
            if (_hexObjects.ContainsKey(coord))
            {
                _hexObjects[coord].Destroy();
                _hexObjects.Remove(coord);
            }
        }
        
        /// <summary>
        /// Recomputes vertex data for the coordinate and its neighbors. Terrain vertices sample
        /// biomes from surrounding hexes, so a change at one coordinate can alter neighboring
        /// terrain meshes. Coordinates without a terrain object are skipped.
        /// </summary>
        public void UpdateTerrainObject(HexCoord coord)
        {
            List<HexCoord> coordsToUpdate = new List<HexCoord> { coord };
            coordsToUpdate.AddRange(coord.Neighbors());
            foreach (HexCoord tempCoord in coordsToUpdate)
            {
                if (_terrainObjects.ContainsKey(tempCoord))
                {
                    var go = _terrainObjects[tempCoord];
                    SetMeshData(go, go.GetComponent<MeshFilter>().mesh);
                }   
            }
        }

        /// <summary>
        /// Any existing object is destroyed first. If no prefab is found, the coordinate ends up
        /// with no map object.
        /// </summary>
        public void UpdateHexCircleObject(HexCoord coord)
        {
            if (_hexObjects.ContainsKey(coord))
            {
                _hexObjects[coord].Destroy();
                _hexObjects.Remove(coord);
            }
            
            // MapPos and the bounds center use the raw (q, r) values, not the scaled world
            // position. The bounds form a cube whose side is the prefab's Radius.
            var position = new Vector2(coord.q, coord.r);
            Transform parent = null;
            var prefab = GetPrefab(coord);
            if(prefab == null)
                return;
            var obj = new MapObject()
            {
                MapPos = position,
                Parent = parent,
                Prefab = prefab.gameObject,
                Bounds = new Bounds(position, Vector3.one * prefab.Radius),
            };
            obj.Init();
            _hexObjects.Add(coord, obj);
        }
        
        /// <summary>
        /// Returns null when there is no map, no coordinate data, no biome, or no data set for the
        /// biome. Otherwise it returns the entry that MapObjects gives for 1.
        /// </summary>
        private CircleObject GetPrefab(HexCoord coord)
        {
            if (_map == null)
            {
                return null;
            }
            var locationData = _map.GetCoordData(coord);
            if (locationData == null)
            {
                return null;
            }
            clBiomeType biome = locationData.BiomeType;
            if (biome == null)
            {
                return null;
            }
            CircleObject prefab = null;

            var dataSet = BiomeMapObjectsDataSet.GetData(biome.ID);
            
            if (dataSet != null)
            {
                prefab = dataSet.MapObjects?.GetPrefab(1);
            }
            
            return prefab;
        }

        private Material GetMaterial(clBiomeType biomeType)
        {
            return HexMaterial;
        }
        
        /// <summary>
        /// Scales by Size and flips y. With Size 10, (2, 3) becomes (20, -30).
        /// </summary>
        public Vector2 GetWorldPosition(Vector2 position)
        {
            var pos = position * Size;
            pos.y = -pos.y;
            return pos;
        }

        public Vector2 GetWorldPosition(HexCoord coord)
        {
            return GetWorldPosition(coord.Position().Vector2());
        }

        public HexCoord GetCoordFromMousePos()
        {
            var mousePos =
                Input.mousePosition;
            // Converts the mouse's screen position to world space through the map camera's
            // projection, then maps that point to a hex.
            Matrix4x4 screenToWorldMatrix = CustomProjection.ScreenToWorldMatrix(GM.MapManager.UIMapCamera);
            var worldPos = screenToWorldMatrix.MultiplyPoint(mousePos);

            return GetCoordFromWorldPos(worldPos);
        }
        
        /// <summary>
        /// Reverses GetWorldPosition: (20, -30) with Size 10 becomes (2, 3) before
        /// HexCoord.AtPosition resolves the hex. The z component is divided too, but it is not
        /// used.
        /// </summary>
        public static HexCoord GetCoordFromWorldPos(Vector3 worldPos)
        {
            var newpos = worldPos / Size;
            newpos.y = -newpos.y;
            stVector2_temp.x = newpos.x;
            stVector2_temp.y = newpos.y;

            return HexCoord.AtPosition(stVector2_temp);
        }

        /// <summary>
        /// A null biome gives black. Other biomes get a random HSV color on first request, and it
        /// is cached until Clear.
        /// </summary>
        public Color GetBiomeColor(Biome biome)
        {
            if (biome == null)
            {
                return Color.black;
            }

            if (!_biomeColors.ContainsKey(biome))
            {
                _biomeColors.Add(biome,Random.ColorHSV());
            }
            return _biomeColors[biome];
        }
        
        /// <summary>
        /// Returns a new copy of MeshAsset, so each terrain object can have its vertex data edited
        /// independently.
        /// </summary>
        public Mesh GetHexMesh(float radius) 
        {
            return Instantiate(MeshAsset);
        }
    }

    /// <summary>
    /// Converts the map's vector types to Vector2, widening integer components to float.
    /// </summary>
    public static class HexUtilsUnity
    {
        public static Vector2 Vector2(this stVector2 vec)
        {
            return new Vector2(vec.x, vec.y);
        }

        public static Vector2 Vector2(this stVector2Int vec)
        {
            return new Vector2(vec.x, vec.y);
        }
    }
}
