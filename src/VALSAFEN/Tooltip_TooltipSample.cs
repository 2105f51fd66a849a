/*
 * Collects several separate map and UI helpers: a fog-of-war manager, scene and coordinate
 * utilities, a bounds-driven culling behaviour, an event-driven music controller, type-keyed
 * prefab lookup, tag substitution for display strings, and small UI components. The fog manager
 * turns each hex's visibility into a byte buffer that it hands to the fog component. InitFOW must
 * run before anything else, because it builds the shared buffer and the texel-to-hex cache that
 * every redraw reads. Visibility events only set a flag, and the next update performs a single
 * redraw.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DG.Tweening;
using DG.DeExtensions;

namespace VALSAFEN
{
    /// <summary>
    /// Keeps one byte per fog texel. RedrawFOW fills each hex's texels with the byte for that hex's
    /// visibility, while Reveal clears chosen texels directly.
    /// </summary>
    public class FOWManager
    {
        public LogicEngine.HexMap Map;
        
        /// <summary>
        /// Bytes written per visibility state: None uses HiddenValue, PartiallyExplored uses
        /// PartiallyExploredVal, and any other state uses ExploredVal.
        /// </summary>
        public byte HiddenValue = 0xff;
        public byte PartiallyExploredVal = 0x80;
        public byte ExploredVal = 0x0;

        /// <summary>
        /// Null when FOW is not assigned.
        /// </summary>
        public Texture FOWTexture => FOW?._finalFogTexture;
        
        public FoW.FogOfWar FOW;
        public GameObject FowPlane;
        public Renderer Renderer;

        /// <summary>
        /// Static, so every FOWManager shares one buffer and each InitFOW call replaces it. It is
        /// indexed row-major as x + y * mapResolution.x, so with a 256-wide map texel (3, 2) sits
        /// at 3 + 2*256 = 515.
        /// </summary>
        private static byte[] bytes = null;
        /// <summary>
        /// Set by visibility events and cleared at the end of RedrawFOW, so several events before
        /// one update cost only one redraw.
        /// </summary>
        private bool RedrawRequired;

        /// <summary>
        /// Maps each hex coordinate to every fog texel whose centre falls inside it; CacheCoords
        /// builds it once.
        /// </summary>
        private Dictionary<LogicEngine.HexCoord, List<Vector2Int>> _coordsCache;

        public void InitFOW()
        {
            // Everything starts hidden until a map load or a reveal writes over it.
            bytes = new byte[FOW.mapResolution.x * FOW.mapResolution.y];
            for (int i = 0; i < bytes.Length; ++i)
            {
                bytes[i] = HiddenValue;
            }

            // The handlers are subscribed here, so no fog event reacts before InitFOW runs;
            // nothing in this class unsubscribes them.
            GM.EventManager.OnMapDataLoaded += OnMapDataLoaded;
            GM.EventManager.OnMapDataUnloaded += OnMapDataUnloaded;
            GM.EventManager.OnCoordsVisibilityChanged += OnCoordsVisibilityChanged;
            GM.EventManager.OnUpdate += OnUpdate;
            
            // The cache reflects mapResolution and mapSize as they are at this moment and is not
            // rebuilt later.
            CacheCoords();
        }

        private void OnMapDataUnloaded()
        {
        }

        private void OnMapDataLoaded(LogicEngine.HexMap map)
        {
            Map = map;
            // Redraws at once instead of waiting for OnUpdate.
            RedrawFOW();
        }

        void OnUpdate()
        {
            if (RedrawRequired)
            {
                RedrawFOW();
            }
        }

        private void OnCoordsVisibilityChanged(List<LogicEngine.HexCoord> coords)
        {
            RedrawRequired = true;
        }

        void SetFOW()
        {
            // Points the renderer's material at the fog component's final texture; the texture is
            // null when FOW is missing.
            Renderer.material.mainTexture = FOW?._finalFogTexture;
        }

        public void UpdateFOW()
        {
            SetFOW();
        }

        public void Reveal(HashSet<Vector2Int> points)
        {
            // Copies the set into a list and reveals the points in that order.
            Reveal(points.ToList());
        }
        
        /// <summary>
        /// Writes a literal 0 rather than ExploredVal into each in-range texel and skips points
        /// outside the resolution; at 128x128, for example, (-1, 4) and (128, 0) are ignored. The
        /// whole buffer is then pushed and the fog is updated immediately.
        /// </summary>
        public void Reveal(List<Vector2Int> points)
        {
            var rect = VALSAFEN.MapUtilities.GetRect(points);

            foreach (var p in points)
            {
                if (p.x >= 0 && p.y >= 0 && p.x < FOW.mapResolution.x && p.y < FOW.mapResolution.y)
                {
                    bytes[p.x + p.y * FOW.mapResolution.x] = 0;
                }
            }

            FOW.SetTotalFogValues(bytes);
            FOW.ManualUpdate();
        }

        public void RedrawFOW()
        {
            // Returns before clearing RedrawRequired, so OnUpdate keeps retrying each frame until
            // a map arrives.
            if (Map == null)
            {
                return;
            }

            var resolution = FOW.mapResolution;

            foreach (var coord in Map.Coords)
            {
                // A coordinate with no data counts as None and stays hidden.
                var visStatus = LogicEngine.MapUtils.CoordData(coord)?.Visibility ?? LogicEngine.eVisibility.None;

                byte val;
                if (visStatus == LogicEngine.eVisibility.None)
                {
                    val = HiddenValue;
                }
                else if (visStatus == LogicEngine.eVisibility.PartiallyExplored)
                {
                    val = PartiallyExploredVal;
                }
                else
                {
                    val = ExploredVal;
                }

                // Expects every map coordinate to have an entry from CacheCoords; the indexer
                // throws KeyNotFoundException for a coordinate that covers no texel centre.
                foreach (var texel in _coordsCache[coord])
                {
                    bytes[texel.x + texel.y * resolution.x] = val;
                }
            }

            // Texels that belong to no coordinate in Map.Coords keep whatever was last written,
            // which is hidden by default.
            FOW.SetTotalFogValues(bytes);
            FOW.ManualUpdate();

            RedrawRequired = false;
        }

        /// <summary>
        /// Samples each texel at its centre, (x + 0.5, -(y + 0.5)), scales the point by mapSize and
        /// divides each axis by the resolution. With resolution 100 and a size of 50, texel (0, 0)
        /// maps to (0.25, -0.25). Y is negated so texel rows run downward in the world, matching
        /// MapToWorldPos.
        /// </summary>
        void CacheCoords()
        {
            _coordsCache = new Dictionary<LogicEngine.HexCoord, List<Vector2Int>>();
            
            var resolution = FOW.mapResolution;
            var size = FOW.mapSize;

            var increment = new Vector2(0f, 0f);
            var pointStep = new Vector2(0.5f, 0.5f);
            for (int x = 0; x < resolution.x; x++)
            {
                for (int y = 0; y < resolution.y; y++)
                {
                    increment.x = x;
                    increment.y = y;
                    increment += pointStep;
                    // Negating after the half step is added gives -(y + 0.5), not -y + 0.5.
                    increment.y = -increment.y;

                    var p = increment * size;
                    p.x = p.x / resolution.x;
                    p.y = p.y / resolution.y;
                    
                    var coord = ValsaFen.Map.Hexagons.HexMapView.GetCoordFromWorldPos(p);
                    
                    if (!_coordsCache.ContainsKey(coord))
                    {
                        _coordsCache.Add(coord, new List<Vector2Int>());
                    }

                    _coordsCache[coord].Add(new Vector2Int(x, y));
                }
            }
        }

        /// <summary>
        /// Same as RedrawFOW; it redraws regardless of the RedrawRequired flag.
        /// </summary>
        public void RevealCurrentState()
        {
            RedrawFOW();
        }
    }

    public class Utilities
    {
        /// <summary>
        /// Opens Windows Explorer with the item selected through the /select, switch.
        /// </summary>
        public static void ShowExplorer(string itemPath)
        {
            itemPath = itemPath.Replace("/", "\\");   // explorer doesn't like front slashes
            System.Diagnostics.Process.Start("explorer.exe", "/select," + itemPath);
        }

        /// <summary>
        /// Finds the loaded scene with this name, then its root GameObject with the same name.
        /// First throws when no root has that name, so the scene and its root object must share it.
        /// </summary>
        static GameObject GetScene(string sceneName)
        {
            var sceneGO = GetLoadedScenes().Find(scene => scene.name == sceneName).GetRootGameObjects()
                .First(o => o.name == sceneName);
            return sceneGO;
        }

        public static void SetSceneActive(string sceneName, bool active)
        {
            GetScene(sceneName).SetActive(active);
        }

        public static bool IsSceneActive(string sceneName)
        {
            return GetScene(sceneName).activeSelf;
        }

        /// <summary>
        /// Lists the scenes SceneManager counts as loaded, in index order.
        /// </summary>
        public static List<UnityEngine.SceneManagement.Scene> GetLoadedScenes()
        {
            int countLoaded = UnityEngine.SceneManagement.SceneManager.sceneCount;
            UnityEngine.SceneManagement.Scene[] loadedScenes = new UnityEngine.SceneManagement.Scene[countLoaded];

            for (int i = 0; i < countLoaded; i++)
            {
                loadedScenes[i] = UnityEngine.SceneManagement.SceneManager.GetSceneAt(i);
            }

            return loadedScenes.ToList();
        }
    }

    /// <summary>
    /// Converts between map space, where y grows downward, and world space, where y grows upward,
    /// scaling by MapManager.MapScale. With MapScale 2, map point (3, 4) becomes world (6, -8), and
    /// WorldToMapPos turns it back.
    /// </summary>
    public class MapUtilities
    {
        public static float MapToWorldScale(int val)
        {
            return val * VALSAFEN.Map.MapManager.MapScale;
        }
        
        public static float MapToWorldScale(float val)
        {
            return val * VALSAFEN.Map.MapManager.MapScale;
        }

        /// <summary>
        /// The Vector2 result is widened to a Vector3 with z = 0.
        /// </summary>
        public static Vector3 MapToWorldPos(int x, int y)
        {
            return new Vector2(x, -y) * VALSAFEN.Map.MapManager.MapScale;
        }

        public static Vector2 MapToWorldPos(Vector2 pos)
        {
            return new Vector2(pos.x, -pos.y) * VALSAFEN.Map.MapManager.MapScale;
        }

        /// <summary>
        /// Unlike the other overloads, this treats pos as a hex coordinate and asks the hex map
        /// view for its world position, so no MapScale or y flip is applied here.
        /// </summary>
        public static Vector2 MapToWorldPos(Vector2Int pos)
        {
            return GM.MapManager.HexMapView.GetWorldPosition(new LogicEngine.HexCoord(pos.x, pos.y));
        }

        public static Vector2 WorldToMapPos(Vector2 pos)
        {
            return new Vector2(pos.x, -pos.y) / VALSAFEN.Map.MapManager.MapScale;
        }

        /// <summary>
        /// Flips only the centre's y, since size is an extent and stays positive. The Vector2
        /// conversion drops the centre's z to 0, while size.z is still divided.
        /// </summary>
        public static Bounds WorldToMap(Bounds bounds)
        {
            return new Bounds(new Vector2(bounds.center.x, -bounds.center.y) / VALSAFEN.Map.MapManager.MapScale, bounds.size / VALSAFEN.Map.MapManager.MapScale);
        }

        public static Bounds MapToWorld(Bounds bounds)
        {
            return new Bounds(new Vector2(bounds.center.x, -bounds.center.y) * VALSAFEN.Map.MapManager.MapScale, bounds.size * VALSAFEN.Map.MapManager.MapScale);
        }

        public static float MapToWorld(float val)
        {
            return val * VALSAFEN.Map.MapManager.MapScale;
        }

        /// <summary>
        /// Returns an empty Rect for null or empty input. Width and height are max minus min, so a
        /// single point gives a zero-sized rect, and points (2, 5) and (6, 1) give Rect(2, 1, 4,
        /// 4).
        /// </summary>
        public static Rect GetRect(List<Vector2Int> points)
        {
            if (points.IsNullOrEmpty())
            {
                return new Rect();
            }
            
            var minX = points.Min(v => v.x);
            var maxX = points.Max(v => v.x);

            var minY = points.Min(v => v.y);
            var maxY = points.Max(v => v.y);

            return new Rect(minX, minY, maxX - minX, maxY - minY);
        }
    }
    
    /// <summary>
    /// Shows or hides its GameObject whenever MapCameraCulling reports new bounds. It tests either
    /// the parent's IHasBounds or, when there is none, the object's own position.
    /// </summary>
    public class ObjectCulling : MonoBehaviour
    {
        /// <summary>
        /// No culling check runs here; visibility is first decided on the next bounds change.
        /// </summary>
        private void Awake()
        {
            // The static event holds this handler for the object's whole life, including while it
            // is inactive, which lets a culled object reactivate itself. OnDestroy removes it.
            MapCameraCulling.OnBoundsChange += OnBoundsChange;
            // The search starts on this object and moves up through its parents, so a parent can
            // supply the bounds.
            _hasBounds = GetComponentInParent<Map.IHasBounds>();
            _show = GetComponent<UI.IShow>();
            _hide = GetComponent<UI.IHide>();
        }

        private void OnBoundsChange(Bounds bounds)
        {
            CheckCulling();
        }

        void CheckCulling()
        {
            bool intersects = false;
            if (_hasBounds != null)
            {
                var bounds = _hasBounds.GetBounds();
                // Any one of the three overlap tests is enough to count as visible.
                intersects = MapCameraCulling.Bounds.Intersects(bounds) 
                             || bounds.IntersectsBounds(MapCameraCulling.Bounds) ||
                             MapCameraCulling.Bounds.IntersectsBounds(bounds);
            }
            else
            {
                // Without bounds only the pivot position is tested, so an object whose pivot is
                // off-camera is culled even when part of it is in view.
                intersects = MapCameraCulling.Bounds.Contains(transform.position);
            }

            if (intersects)
            {
                // Prefers the IShow/IHide animation, with immediate set to false. SetActive is the
                // fallback only when no such component exists.
                if (_show != null)
                {
                    _show.Show(false);
                }
                else
                {
                    gameObject.SetActive(intersects);
                }
            }
            else
            {
                if (_hide != null)
                {
                    _hide.Hide(false);
                }
                else
                {
                    gameObject.SetActive(intersects);
                }
            }
            
        }

        private void OnDestroy()
        {
            MapCameraCulling.OnBoundsChange -= OnBoundsChange;
        }

        private Map.IHasBounds _hasBounds = null;
        private UI.IShow _show;
        private UI.IHide _hide;
    }
    
    /// <summary>
    /// Switches music tracks in response to game data, map data and game state events, and fades
    /// the mixer into its Normal snapshot on start.
    /// </summary>
    public class MusicController : MonoBehaviour
    {
        private void Awake()
        {
            GM.EventManager.OnGameDataLoaded += OnGameDataLoaded;
            GM.EventManager.OnGameDataUnloaded += OnGameDataUnloaded;
            
            GM.EventManager.OnMapDataLoaded += OnMapDataLoaded;
            GM.EventManager.OnMapDataUnloaded += OnMapDataUnloaded;

            // One second after Awake, the mixer moves to the Normal snapshot over five seconds.
            FadeInAudio();
        }

        private void OnMapDataUnloaded()
        {
            GM.AudioManager.StopMapMusic();
        }

        private void OnMapDataLoaded(LogicEngine.HexMap hexMap)
        {
            // Map music starts only when a game exists; loading a map without one leaves the
            // current music playing.
            if (LogicEngine.SM.Game == null)
            {
                return;
            }

            GM.AudioManager.StartMapMusic();
            GM.AudioManager.ChangeMapAmbient();
        }

        /// <summary>
        /// A battle starts its encounter music when the state is created, which is why OnStateSet
        /// does nothing for CardBattleState.
        /// </summary>
        private void OnStateCreate(LogicEngine.State state)
        {
            if (state is Cards.CardBattleState)
            {
                GM.AudioManager.PauseBGM();
                GM.AudioManager.StartEncounterMusic();
            }
        }

        /// <summary>
        /// Campaign switches to spire music. A player turn resumes the background and map music
        /// along with the ambient. Any other non-battle state stops the encounter music and resumes
        /// the background and ambient without restarting the map music.
        /// </summary>
        private void OnStateSet(LogicEngine.State state)
        {
            if (state is Cards.CardBattleState)
            {
            }
            else
            {
                if (state is Cards.CampaignState)
                {
                    GM.AudioManager.StartSpireMusic();
                    GM.AudioManager.StopEncounterMusic();
                }
                else
                {
                    if (state is LogicEngine.PlayerTurnState)
                    {
                        GM.AudioManager.ResumeBGM();
                        GM.AudioManager.StartMapMusic();
                        GM.AudioManager.PlayMapAmbient();
                        GM.AudioManager.StopEncounterMusic();
                    }
                    else
                    {
                        GM.AudioManager.StopEncounterMusic();
                        GM.AudioManager.ResumeBGM();
                        GM.AudioManager.PlayMapAmbient();
                    }
                }
            }
        }

        void FadeInAudio()
        {
            DOVirtual.DelayedCall(1, () =>
            {
                GM.AudioManager.AudioController.AudioMixer.FindSnapshot("Normal").TransitionTo(5f);
            });
        }

        private void OnGameDataLoaded()
        {
            // State handlers are attached only once game data exists. The current state is applied
            // at once so the music matches it without waiting for the next transition.
            LogicEngine.SM.GameLogic.OnStateSet += OnStateSet;
            LogicEngine.SM.GameLogic.OnStateCreate += OnStateCreate;
            OnStateSet(LogicEngine.SM.GameLogic.CurrentState);
        }

        private void OnGameDataUnloaded()
        {
            GM.AudioManager.PlayMainMenuMusic();
        }
    }

    public class CharacterDataGroup : UI.UIBaseGroupView<Portraits.CharacterData>
    {
    }

    [Serializable]
    public class PrefabByClassTypeSet : SerializedScriptableObject
    {
        /// <summary>
        /// Odin's serializer stores this dictionary, including its Type keys, which Unity's own
        /// serializer cannot.
        /// </summary>
        [SerializeField] private Dictionary<Type, GameObject> PrefabDictionary = new Dictionary<Type, GameObject>();

        public bool TrackMissingTypes;

        /// <summary>
        /// Looks prefabs up by exact Type, so a subclass with no entry of its own gets null rather
        /// than its base class's prefab. A missing type is logged, with the asset as context, only
        /// when TrackMissingTypes is on.
        /// </summary>
        public GameObject GetPrefab(Type type)
        {
            if (type == null)
            {
                return null;
            }
            
            if (PrefabDictionary.ContainsKey(type))
            {
                return PrefabDictionary[type];
            }

            if (TrackMissingTypes)
            {
                Debug.LogError("Proper type not found - " + type, this);
            }

            return null;
        }
    }

    public class Preloader : SerializedMonoBehaviour
    {
        void Awake()
        {
        }
    }

    public static class StringExtensions
    {
        /// <summary>
        /// Replaces each &lt;value_name&gt; tag with the text from variables[name]. The name is
        /// lowercased and stripped of soft hyphens (U+00AD) first, so dictionary keys must be
        /// lowercase. For example, '&lt;value_Crit_Chance&gt;' with key 'crit_chance' returning
        /// '25' becomes '25%', because any name containing 'chance' gets a percent sign. Unknown
        /// names are logged and the tag is left in place.
        /// </summary>
        public static string ReplaceWithValues(this string s, Dictionary<string, Func<string>> variables)
        {
            if (s.IsNullOrEmpty())
            {
                return s;
            }

            if (variables.IsNullOrEmpty())
            {
                return s;
            }

            string tagPrefix = "value_";

            string pattern = "(<" + tagPrefix +  "([^>]*)>)";
            foreach (Match match in Regex.Matches(s, pattern))
            {
                var text = match.Groups[2].Value.ToLower().Replace("\xAD", "");
                if (!variables.ContainsKey(text))
                {
                    Debug.Log($"No variable found for {text}");
                    continue;
                }

                // A null delegate or a null result inserts an empty string.
                var matchVal = variables[text]?.Invoke() ?? "";
                if (text.Contains("chance"))
                {
                    matchVal += "%";
                }
                // Replace swaps every copy of the tag at once, and the matches come from the
                // original string, so inserted text is never rescanned.
                s = s.Replace(match.Value, matchVal);
            }

            return s;
        }
        
        /// <summary>
        /// Replaces any &lt;name&gt; tag whose lowercased name is a key, leaving other tags such as
        /// rich-text markup untouched and adding no percent sign. A null delegate or a null result
        /// makes string.Replace remove the tag.
        /// </summary>
        public static string TryToReplaceDirectVariables(this string s, Dictionary<string, Func<string>> variables)
        {
            if (s.IsNullOrEmpty())
            {
                return s;
            }

            if (variables.IsNullOrEmpty())
            {
                return s;
            }

            string pattern = @"(<([^>]+)>)";

            foreach (Match match in Regex.Matches(s, pattern))
            {
                var text = match.Groups[2].Value.ToLower().Replace("\xAD", "");
                if (variables.ContainsKey(text))
                {
                    var matchVal = variables[text]?.Invoke();
                    s = s.Replace(match.Value, matchVal);
                }
            }

            return s;
        }

        /// <summary>
        /// Turns each &lt;icon_name&gt; tag into a TextMeshPro sprite tag. The lowercased name is
        /// looked up in TextIconManager and is used itself when no icon string comes back, so
        /// '&lt;icon_Gold&gt;' becomes &lt;sprite name="gold"&gt; unless the manager maps 'gold' to
        /// something else.
        /// </summary>
        public static string ReplaceWithIcons(this string s)
        {
            if (s == null)
            {
                return s;
            }
            
            string tagPrefix = "icon_";

            string pattern = "<(" + tagPrefix +  "([^>]*))>";
            foreach (Match match in Regex.Matches(s, pattern))
            {
                var text = match.Groups[2].Value.ToLower().Replace("\xAD", "");

                var iconStr = TextIconManager.GetIconString(text);

                if (iconStr.IsNullOrEmpty())
                {
                    iconStr = text;
                }

                var iconString = $"<sprite name=\"{iconStr}\">";
                s = s.Replace(match.Value, iconString);
            }

            return s;
        }
    }
    
    
    public class ShowSettingsButton : MonoBehaviour
    {
        private void Awake()
        {
            SetButton();
        }

        private void OnValidate()
        {
            SetButton();
        }

        /// <summary>
        /// Looks up the Button on this GameObject and adds OnClick to it; a missing Button leaves
        /// nothing wired.
        /// </summary>
        private void SetButton()
        {
            Button = GetComponent<UnityEngine.UI.Button>();
            Button?.onClick.AddListener(OnClick);
        }

        public UnityEngine.UI.Button Button;

        private void OnClick()
        {
            // Each click creates a new settings form through the UI manager and shows it.
            GM.UIManager.CreateForm<UI.UISettingsForm>().Show();
        }

        public VALSAFEN.UI.UIForm Form;
    }

    /// <summary>
    /// Fades a SpriteRenderer for IShow and IHide, which is how ObjectCulling drives it. The
    /// interface methods are implemented explicitly, so callers need an IShow or IHide reference to
    /// use them.
    /// </summary>
    public class SpriteShowHideEffect : UI.UIBaseElement, UI.IShow, UI.IHide
    {
        void UI.IHide.Hide(bool immediate = false)
        {
            // Init runs first, so the sprite and its shown alpha are available even if nothing
            // initialised the element earlier.
            Init();
            
            if (!immediate)
            {
                // Stops any fade in progress, so an earlier show cannot overshoot; the GameObject
                // is hidden only once this fade completes.
                _sprite.DOKill();
                _sprite.DOFade(0f, duration).OnComplete(() => _sprite.gameObject.Hide());
            }
            else
            {
                Hide();
                _sprite.SetAlpha(0f);
            }
        }

        void UI.IShow.Show(bool immediate = false)
        {
            Init();
            
            if (!immediate)
            {
                // The object is activated before the fade starts so the fade can be seen.
                _sprite.gameObject.Show();
                // Killing the fade also drops a pending hide's completion callback, so a show that
                // starts mid-hide is not deactivated afterwards.
                _sprite.DOKill();
                _sprite.DOFade(_alpha, duration);
            }
            else
            {
                Show();
                _sprite.SetAlpha(_alpha);
            }
        }

        /// <summary>
        /// Init captures the alpha on its first call as the shown alpha. Later calls keep that
        /// value, so a fade to 0 does not change it.
        /// </summary>
        public override void Init()
        {
            // base.Init runs on every call; only the sprite lookup is guarded.
            base.Init();
            if (_sprite == null)
            {
                _sprite = GetComponent<SpriteRenderer>();
                _alpha = _sprite.color.a;
            }
        }

        private SpriteRenderer _sprite;
        private float _alpha;

        public float duration = 0.5f;
    }

    public static class UserSettings
    {
        public static float PartyMoveDuration = 0.5f;
    }
}
