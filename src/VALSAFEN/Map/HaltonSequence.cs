using UnityEngine;

namespace VALSAFEN.Map
{
    /// <summary>
    /// Halton low-discrepancy sequence: element i in base b is the radical inverse of i (its base-b
    /// digits mirrored behind the point, e.g. base 2: 1 -> 0.5, 2 -> 0.25, 3 -> 0.75). Two coprime
    /// bases give points spread evenly over the unit square.
    /// </summary>
    public class HaltonSequence
    {
        private readonly int _baseX;
        private readonly int _baseY;
        private int _index;

        public HaltonSequence(int baseX = 2, int baseY = 3)
        {
            _baseX = baseX;
            _baseY = baseY;
        }

        /// <summary>
        /// The next point in [0, 1) x [0, 1), starting at index 1.
        /// </summary>
        public Vector2 Next()
        {
            _index++;
            return new Vector2(Get(_index, _baseX), Get(_index, _baseY));
        }

        public static float Get(int index, int radix)
        {
            float result = 0f;
            float fraction = 1f / radix;
            while (index > 0)
            {
                result += fraction * (index % radix);
                index /= radix;
                fraction /= radix;
            }
            return result;
        }
    }
}
