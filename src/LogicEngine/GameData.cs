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
        /// Invoked once at the start of each Serialize and SerializeBin call, before anything is
        /// written, so subscribers can push their current runtime state into the saved fields.
        /// Anything they change afterwards is not in that output. Null until something subscribes,
        /// so check it for null before invoking it.
        /// </summary>
        public static System.Action OnBeforeSerialize;

        public static System.Action OnAfterSerialize;

        public static System.Action OnBeforeDeserialize;

        public static System.Action OnAfterDeserialize;
    }
}
