/*
 * Rounds half up via Math.Floor(x + 0.5), so -2.5 gives -2; the second overload first scales by a
 * cached power of ten.
 */
using System;

namespace LogicEngine {
    public static class FastMath {
        static readonly double[] RoundLookup = CreateRoundLookup();

        static double[] CreateRoundLookup() {
            var result = new double[15];
            for (int i = 0; i < result.Length; i++) {
                result[i] = Math.Pow(10.0, i);
            }

            return result;
        }

        public static double Round(double value) {
            return Math.Floor(value + 0.5);
        }

        public static double Round(double value, int decimalPlaces) {
            // decimalPlaces must be 0 to 14, the table's range; e.g. Round(0.125, 2) gives
            // floor(12.5 + 0.5) / 100 = 0.13.
            var multiplier = RoundLookup[decimalPlaces];
            return Math.Floor(value * multiplier + 0.5) / multiplier;
        }

    }
}
