/*
 * Renders character portraits one at a time: it poses a shared rig of portrait parts, waits for
 * the end of the frame, and copies the render texture into a sprite. Each request is wrapped as a
 * coroutine in a queue. One loop, started in Awake, drains that queue in order, so each render
 * finishes before the next one reconfigures the rig. Finished sprites are cached in a static
 * dictionary keyed by portrait ID, added to the loaded data set, and announced through a
 * portrait-changed event. When game data loads, every living and dead character is rendered, and
 * later list changes trigger renders too. Static methods reach the scene through instance and the
 * static copies of the parts list and render texture that Start assigns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VALSAFEN.UI;
using DG.Tweening;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using LogicEngine;
using Papae.UnitySDK.Managers;

namespace VALSAFEN.Portraits
{
    public class PortraitGenerator : MonoBehaviour
    {
        /// <summary>
        /// Assigned in both OnValidate and Awake; every static method here goes through whichever
        /// generator set it last.
        /// </summary>
        public static PortraitGenerator instance;
        public Image RendredPortraitImage;
        /// <summary>
        /// When true, each render is also written as a PNG and appended as a CSV row under the
        /// CharacterPortraits folder.
        /// </summary>
        public bool SaveToFile;
        /// <summary>
        /// Static copies of portraitParts and rendTex, assigned in Start so the static rendering
        /// code can reach them.
        /// </summary>
        public static List<PortraitPart> PortraitParts;
        public static RenderTexture RenderTexture;
        public List<PortraitPart> portraitParts;
        public RenderTexture rendTex;
        [Space]
        public GameObject DeadPortraitGroup;
        [Space]
        public GameObject MagePortraitGroup;
        public GameObject MageMale;
        public GameObject MageFemale;
        public Texture2D MageClothes;
        public Texture2D MageHoodFront;
        public Texture2D MageHoodBack;
        public Texture2D MageHoodMask;

        public int portraitsCount = 5;

        /// <summary>
        /// Reassigned on every render; each sprite keeps its own texture, so this field only holds
        /// the latest one.
        /// </summary>
        private static Texture2D tex2d;
        /// <summary>
        /// Pending render coroutines, run by ProcessQueue in first-in, first-out order.
        /// </summary>
        private Queue<IEnumerator> PortraitsQueue = new Queue<IEnumerator>();
        public TexturesDataSet PortraitsDataSet;
        public string PortraitsDataSetPath = "Assets/Addressibles/UI_Character_Portraits_DataSet.asset";
        /// <summary>
        /// Sprite cache keyed by portrait ID, shared by all instances and emptied when game data
        /// unloads.
        /// </summary>
        public static Dictionary<long, Sprite> Portraits = new Dictionary<long, Sprite>();
        public AmplifyColorEffect AmplifyColorEffect;
        private static StreamWriter DataStreamWriter;

        private void OnValidate()
        {
            instance = this;
            // Collects the PortraitPart components on this object and its children, so the list
            // follows edits made in the inspector.
            portraitParts = portraitParts = gameObject.GetComponentsInChildren<PortraitPart>().ToList();
        }

        private void Awake ()
        {
            instance = this;

            GM.EventManager.OnGameDataLoaded += OnGameDataLoaded;
            GM.EventManager.OnGameDataUnloaded += OnGameDataUnloaded;

            // The data set arrives asynchronously; PortraitsDataSet stays null until OnComplete
            // runs, and the CreatePortrait callback writes into it.
            Addressables.LoadAssetAsync<TexturesDataSet>(PortraitsDataSetPath).Completed += OnComplete;
            // Started once and loops for the lifetime of this component.
            StartCoroutine(ProcessQueue());
        }

        private void OnComplete(AsyncOperationHandle<TexturesDataSet> obj)
        {
            PortraitsDataSet = obj.Result;
        }

        private void CreatePortrait(Character item)
        {
            // Lets the one-argument list events call the static overload without a callback.
            CreatePortrait(item, null);
        }

        private void OnGameDataLoaded()
        {
            SM.Game.Dead.OnAddItem += CreatePortrait;
            // Removal events also trigger a render rather than dropping the cached sprite.
            SM.Game.Dead.OnRemoveItem += CreatePortrait;

            SM.Game.Characters.OnAddItem += CreatePortrait;
            SM.Game.Characters.OnRemoveItem += CreatePortrait;

            // Both living and dead characters are rendered on load; later changes re-render
            // through the list events above.
            foreach (Character character in SM.Game.Characters)
            {
                CreatePortrait(character);
            }

            foreach (Character character in SM.Game.Dead)
            {
                CreatePortrait(character);
            }
        }

        private void OnGameDataUnloaded()
        {
            // Only the sprite cache is cleared; queued renders and the data set are untouched.
            Portraits.Clear();
        }

        private void OnDestroy()
        {
            GM.EventManager.OnGameDataUnloaded -= OnGameDataUnloaded; 
        }

        private void Start()
        {
            RenderTexture = rendTex;
            PortraitParts = portraitParts;
        }

        static void GeneratePortrait (PortraitData portraitData = null)
        {
            // With no data, a randomly generated character's portrait is rendered instead.
            if (portraitData == null)
			{
                portraitData = CharacterGenerator.GenerateCharacter(null).GetPortraitData();
            }

            // Both the color effect and the dead overlay follow IsDead, so a dead character gets
            // both and a living one gets neither.
            instance.AmplifyColorEffect.enabled = portraitData.IsDead;

            instance.DeadPortraitGroup.SetActive(portraitData.IsDead);

            // SetMage changes the passed data in place before the parts read it.
            if (portraitData.IsMage)
			{
                SetMage(portraitData);
            }

            foreach (PortraitPart portraitPart in PortraitParts)
            {
                // Null entries in the parts list are skipped.
                if (portraitPart != null)
                {
                    portraitPart.SetData(portraitData);
                }
            }
        }

        static void SetMage(PortraitData portraitData)
        {
            // Overwrites the caller's clothing ID and appends two face part IDs; each call appends
            // them again.
            portraitData.ClothingID = 4034796705048525753L;
            portraitData.FacePartsIDs.Add(4034796705048525753L);
            portraitData.FacePartsIDs.Add(8358252345907706811L);
        }

        public static void SavePortrait(PortraitData portraitData, Sprite portrait)
        {
            byte[] bytes = portrait.texture.EncodeToPNG();
            // The name combines Time.time and the ID, e.g. Portrait_12.5_42.png, so repeated
            // renders of one ID get separate files unless the time value matches.
            File.WriteAllBytes(path + "/Portrait_" + Time.time + "_" + portraitData.ID+ ".png", bytes);
        }

        static string path
        {
            get
            {
                // Points to the parent directory of the data folder, not inside it.
                return Directory.GetParent(Application.dataPath)+"/CharacterPortraits";
            }
        }

        static void SavePortraitsToCSV(PortraitData portraitData)
        {
            string filePath = path + "/" + "PortraitsData.csv";

            StringBuilder sbOutput = new StringBuilder();

            PortraitData data = portraitData;

            // Row layout: ID, clothing ID, skin color ID, hair color ID, gender name, then the
            // face part names joined by comma-space, so the column count varies with the number of
            // parts.
            var newLine = $"{data.ID},"
                    + $"{portraitData.ClothingID},"
                    + $"{data.SkinColor.ID},"
                    + $"{data.HairColor.ID},"
                    + data.Gender.Name + ","
                    + String.Join(", ", GetPartsNames(data.FacePartsIDs));
            Debug.Log(newLine);

            sbOutput.AppendLine(newLine);

            // Opens in append mode and creates the file if it is missing, so rows accumulate
            // across runs.
            using (StreamWriter outStream = new StreamWriter(filePath, true))
            {
                outStream.Write(sbOutput);
            }
        }

        static List<string> GetPartsNames(List<long> facePartsIDs)
        {
            List<string> list = new List<string>();

            foreach (var id in facePartsIDs)
            {
                list.Add(GetPartName(id));
            }

            return list;
        }

        static string GetPartName(long id)
        {
            // Every ID must exist in GameData.FaceParts; for an unknown ID, Find yields null.
            return GameData.FaceParts.Find(part => part.ID == id).EditorObjectName;
        }

        void CreatePortraitTexture(PortraitData portraitData, Action<Sprite> onComplete)
        {
            // Only enqueues the work; the render happens when ProcessQueue reaches it, so
            // onComplete runs on a later frame.
            PortraitsQueue.Enqueue(CreatePortraitTextureCoroutine(portraitData, onComplete));
        }

        IEnumerator ProcessQueue()
		{
            while (true)
			{
                // Each queued coroutine runs to completion before the next one is dequeued,
                // because all renders share one rig and one render texture.
                while (PortraitsQueue.Count > 0)
                {
                    IEnumerator item = PortraitsQueue.Dequeue();
                    yield return StartCoroutine(item);
                }

                // Waits one frame while the queue is empty.
                yield return null;
            }
        }

        IEnumerator CreatePortraitTextureCoroutine(PortraitData portraitData, Action<Sprite> onComplete)
        {
            GeneratePortrait(portraitData);

            // Waits until the frame has rendered, so the render texture shows the rig as it was
            // just configured.
            yield return new WaitForEndOfFrame();

            // ReadPixels copies from the active render texture, so this texture must be made
            // active first.
            RenderTexture.active = RenderTexture;
            // Uses the render texture's size and mipmap setting, in ARGB32 so alpha is kept.
            tex2d = new Texture2D(RenderTexture.width, RenderTexture.height, TextureFormat.ARGB32, RenderTexture.useMipMap);
            tex2d.ReadPixels(new Rect(0, 0, RenderTexture.width, RenderTexture.height), 0, 0);
            tex2d.name = portraitData.ID.ToString();
            tex2d.Apply();

            // Centered pivot at 100 pixels per unit; FullRect gives a plain quad mesh.
            Sprite spr = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect);

            if (SaveToFile)
            {
                Directory.CreateDirectory(path);
                SavePortrait(portraitData, spr);
                SavePortraitsToCSV(portraitData);
            }

            onComplete?.Invoke(spr);
        }

        public static void CreateRandomPortrait(Action<long> onComplete = null)
        {
            CreatePortrait(CharacterGenerator.GenerateCharacter(null).GetPortraitData(), id =>
            {
                onComplete?.Invoke(id);
            });
        }

        public static void ReloadPortraits()
        {
            PortraitsLoader.Reload();
        }

        public static void CreatePortrait(PortraitData portraitData, Action<long> onComplete = null)
        {
            instance.CreatePortraitTexture(portraitData, p =>
            {
				// Replaces any earlier sprite for the same ID, so GetPortrait returns the newest
				// render.
				if (Portraits.ContainsKey(portraitData.ID))
				{
                    Portraits[portraitData.ID] = p;
				}
				else
				{
                    Portraits.Add(portraitData.ID, p);
				}
                // Also stores the sprite in the data set under the ID, with an empty string as the
                // second argument.
                instance.PortraitsDataSet.Add(portraitData.ID, "", p);
                // Listeners run after the cache is updated, so GetPortrait already returns the new
                // sprite inside their handlers.
                GM.EventManager.OnPortraitChanged?.Invoke(portraitData.ID);

                onComplete?.Invoke(portraitData.ID);
            });
        }

        /// <summary>
        /// Returns null when the ID has not been rendered yet or the cache was cleared.
        /// </summary>
        public static Sprite GetPortrait (PortraitData data)
        {
            if (Portraits.ContainsKey(data.ID))
            {
                return Portraits[data.ID];
            }

            return null;
        }

        public static Sprite GetPortrait(long id)
        {
            if (Portraits.ContainsKey(id))
            {
                return Portraits[id];
            }

            return null;
        }

        public static void CreatePortrait(Character character, Action<long> onComplete = null)
        {
            CreatePortrait(character.GetPortraitData(), onComplete);
        }
    }
}
