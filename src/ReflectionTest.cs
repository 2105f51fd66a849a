/*
 * Times 10,000 reads of a Character's Effects member through the cached FastMember accessor, then
 * 10,000 direct reads, and logs each elapsed time in seconds.
 */
using LogicEngine;

using System.Diagnostics;
using System.Reflection;
using System.Resources;

using UnityEngine;
using UnityEngine.SceneManagement;

using Debug = UnityEngine.Debug;

public class ReflectionTest : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        var asset = new Character();

        var members = asset.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);

        {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();

            var type = asset.GetType();
            for (int i = 0; i < 10000; i++)
            {
                // Needs ReflectionCache to have an accessor for Character's type, or the
                // dictionary lookup throws.
                var value = ReflectionCache.TypeAccessors[type][asset, "Effects"];
            }

            stopWatch.Stop();

            // ElapsedMilliseconds is a whole number, so dividing by 1000 gives seconds at
            // millisecond resolution; for example, 42 ms logs as 0.042s.
            Debug.Log("Reflection test - " + stopWatch.ElapsedMilliseconds / 1000f + "s");

            stopWatch.Restart();

            for (int i = 0; i < 10000; i++)
            {
                var value = asset.Effects;
            }

            stopWatch.Stop();

            Debug.Log("Direct access test - " + stopWatch.ElapsedMilliseconds / 1000f + "s");
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
