using System;
using System.Collections.Generic;

namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// Field readers keyed by name; a lookup that misses throws, so check with TryGetValue
        /// first.
        /// </summary>
        private static Dictionary<string, GameData.DReadGameDataField> ReadField;

        /// <summary>
        /// Null until something subscribes, so invoke with ?.Invoke().
        /// </summary>
        public static System.Action OnBeforeSerialize;

        public static System.Action OnAfterSerialize;

        public static System.Action OnBeforeDeserialize;

        public static System.Action OnAfterDeserialize;
    }
}
