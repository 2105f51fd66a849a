// Stand-in for Coffee's UIEffect UIDissolve: a dissolve factor that Play animates from 0 to 1 (or back, reversed) over duration.
using UnityEngine;

namespace Coffee.UIExtensions
{
    public class UIDissolve : MonoBehaviour
    {
        [Range(0, 1)] public float effectFactor;
        public float duration = 1;
        public bool reverse;

        bool playing;
        float time;

        public void Play()
        {
            playing = true;
            time = 0;
            effectFactor = reverse ? 1 : 0;
        }

        public void Stop()
        {
            playing = false;
        }

        void Update()
        {
            if (!playing) return;
            time += Time.deltaTime;
            float t = duration > 0 ? Mathf.Clamp01(time / duration) : 1;
            effectFactor = reverse ? 1 - t : t;
            if (t >= 1) playing = false;
        }
    }
}
