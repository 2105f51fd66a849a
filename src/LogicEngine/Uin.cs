using System;
using System.Globalization;
using System.Threading;

namespace LogicEngine
{
    /// <summary>
    /// Unique ids. NewUIN counts up from the clock ticks at start, so every read gives a new value
    /// and ids of later runs are larger than those of earlier ones.
    /// </summary>
    public static class Uin
    {
        private static long last = DateTime.UtcNow.Ticks;

        public static long NewUIN
        {
            get { return Interlocked.Increment(ref last); }
        }

        /// <summary>
        /// Reads an id written as 16 hex digits, as in "{TAGID:&lt;0123456789ABCDEF&gt;}". Invalid
        /// text gives 0.
        /// </summary>
        public static long FromString(string s)
        {
            long v;
            long.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v);
            return v;
        }
    }
}
