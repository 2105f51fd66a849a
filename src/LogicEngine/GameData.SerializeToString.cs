/*
 * Serializes game data to a string, first raising OnBeforeSerialize, then writing it through a
 * GStringWriter under the root name "GameData".
 */
using DeInspektor;
using System;
using UnityEngine;

namespace LogicEngine
{
    public static partial class GameData
    {
        public static string Serialize()
        {
            // Skips the call when nothing is subscribed, since invoking a null delegate throws.
            if (OnBeforeSerialize != null)
            {
                OnBeforeSerialize();
            }
            using (GStringWriter gStringWriter = new GStringWriter())
            {
                Serialize(gStringWriter, "GameData");
                return gStringWriter.ToString();
            }
        }
    }
}
