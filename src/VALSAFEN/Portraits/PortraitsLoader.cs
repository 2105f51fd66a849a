/*
 * Loads portrait part PNGs from streaming assets at runtime and feeds each one into the portrait
 * database. Each file becomes a queued coroutine that ProcessQueue runs one at a time. Each
 * finished file raises the loaded count, and when that count equals FilesToLoadCount,
 * OnAllPartsLoaded fires. Colors load separately through PortraitsDataDB.LoadColorsData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace VALSAFEN.Portraits
{
    public class PortraitsLoader : MonoBehaviour
    {
        public static string ExternalPortraitsFolder = "/CharacterPortraits/";
        public bool LoadPortraits = true;
        public bool LoadColors = true;
        /// <summary>
        /// Set in Awake and read by Reload and by the progress report, so only the most recently
        /// awakened loader can be reached.
        /// </summary>
        private static PortraitsLoader instance;
        private readonly Queue<IEnumerator> SpriteLoadQueue = new Queue<IEnumerator>();
        public static Action<int, int> OnPartLoaded;
        public static Action OnAllPartsLoaded;

        /// <summary>
        /// Static, so Reload adds new files on top of it; it starts from zero when a new loader wakes.
        /// </summary>
        public static int FilesToLoadCount;
        private int FilesLoadedCount;

        void Awake()
        {
            instance = this;
            FilesToLoadCount = 0;
        }

        /// <summary>
        /// ProcessQueue reaches its first yield with an empty queue, so LoadStreamingAssets counts
        /// every file before any of them finishes loading.
        /// </summary>
        private void Start()
        {
            if (LoadPortraits)
            {
                StartCoroutine(ProcessQueue());
                LoadStreamingAssets();
            }

            if (LoadColors)
            {
                PortraitsDataDB.LoadColorsData();
            }
        }

        public void LoadStreamingAssets()
        {
            var path = Application.streamingAssetsPath + ExternalPortraitsFolder;
            if (!System.IO.Directory.Exists(path)) System.IO.Directory.CreateDirectory(path);

            // Only PNGs inside subfolders are counted and loaded; files placed directly in the
            // folder are not.
            var dir = new System.IO.DirectoryInfo(path).GetDirectories();
            foreach (var subDir in dir)
            {
                var fileDir = System.IO.Directory.GetFiles(subDir.FullName, "*.png", System.IO.SearchOption.AllDirectories);
                FilesToLoadCount += fileDir.Length;
                foreach (var file in fileDir)
                {
                    var filePath = file.Replace("\\", "/");
                    LoadStreamingAsset(filePath);
                }
            }

            // With nothing to load, the completion event is still raised, one second later through
            // a DOTween delayed call.
            if (FilesToLoadCount == 0)
            {
                DOVirtual.DelayedCall(1f, () => OnAllPartsLoaded?.Invoke());
            }
        }

        private void LoadStreamingAsset(string path)
        {
            // Cuts dataPath and the slash after it, and the caller then drops ".png". For example,
            // a file under dataPath at StreamingAssets/CharacterPortraits/eyes/eyes_1.png gives
            // StreamingAssets/CharacterPortraits/eyes/eyes_1. The path must start with dataPath.
            var assetPath = path.Substring(Application.dataPath.Length + 1);
            assetPath = assetPath.Replace(".png", "");
            LoadSprite(path, sprite => AddSprite(assetPath, sprite));
        }

        private void AddSprite(string path, Sprite sprite)
        {
            GM.PortraitDataManager.PortraitsDataDB.AddSprite(path, sprite);

            FilesLoadedCount++;
            // The test is equality, so after Reload raises FilesToLoadCount the event fires again
            // once the new total is reached.
            if (FilesToLoadCount == FilesLoadedCount)
            {
                OnAllPartsLoaded?.Invoke();
                Debug.Log("All portraits parts loaded");
            }
        }

        public void LoadSprite(string path, Action<Sprite> onLoad)
        {
            SpriteLoadQueue.Enqueue(LoadSpriteCoroutine(path, onLoad));
        }

        private IEnumerator ProcessQueue()
        {
            while (true)
            {
                if (SpriteLoadQueue.Count > 0)
                {
                    // Yielding the started coroutine waits for it to finish, so only one file
                    // loads at a time.
                    IEnumerator action = SpriteLoadQueue.Dequeue();
                    yield return StartCoroutine(action);
                }

                yield return null;
            }
        }

        private IEnumerator LoadSpriteCoroutine(string path, Action<Sprite> onLoad)
        {
            // Any path ending in ".meta" is skipped without calling onLoad, so it is never counted
            // as loaded.
            if (path.EndsWith(".meta")) yield break;
            var splitedPath = System.IO.Path.GetFileNameWithoutExtension(path).Split(' ');
            string searchIdName = "";
            int num = 0;
            foreach (var s in splitedPath)
            {
                if (num != 0) searchIdName += s + " ";
                num++;
            }

            var generatedName = "file://" + path;
            using (var www = new WWW(generatedName))
            {
                yield return www;
                // LoadImageIntoTexture resizes the 2x2 texture to the image's size. The sprite
                // covers the whole texture, with a centred pivot and 100 pixels per unit.
                var texture = new Texture2D(2, 2);
                www.LoadImageIntoTexture(texture);
                var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, 0.5f), 100);
                sprite.name = "test";
                onLoad?.Invoke(sprite);
                // Progress is reported after onLoad, so the loaded count already includes this
                // file.
                OnPartLoaded?.Invoke(instance.FilesLoadedCount, FilesToLoadCount);
            }
        }

        /// <summary>
        /// Rescans the folder and queues every PNG found, including ones loaded before, and adds
        /// their number to FilesToLoadCount.
        /// </summary>
        public static void Reload()
        {
            instance.LoadStreamingAssets();
        }
    }
}
