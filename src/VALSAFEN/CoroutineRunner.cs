/*
 * Provides one scene-independent object that other code can use to start coroutines.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace VALSAFEN
{
    public class CoroutineRunner : MonoBehaviour
    {
        public static CoroutineRunner instance;

        /// <summary>
        /// The most recently awakened runner becomes the static instance. DontDestroyOnLoad keeps
        /// it alive across scene loads, so coroutines started through it survive scene changes.
        /// </summary>
        private void Awake()
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public void RunCoroutine(IEnumerator coroutine)
        {
            StartCoroutine(coroutine);
        }
    }
}
