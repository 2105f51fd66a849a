// Stand-in for the SimplexNoise library's Noise class: seeded 2D simplex noise, scaled to 0..255 by CalcPixel2D.
using System;

namespace SimplexNoise
{
    public static class Noise
    {
        /// <summary>
        /// The default table is a shuffle made with seed 0, not the fixed permutation table that
        /// the SimplexNoise library ships with, so unseeded noise differs from the library's.
        /// </summary>
        static readonly byte[] defaultPermutation = MakePermutation(0);
        static byte[] perm = defaultPermutation;
        static int seed;

        /// <summary>Setting the seed reshuffles the permutation table; 0 restores the default table.</summary>
        public static int Seed
        {
            get { return seed; }
            set
            {
                seed = value;
                // A nonzero seed gives a shuffled permutation here, while the library fills the
                // table with random bytes, so the same seed yields different noise.
                perm = value == 0 ? defaultPermutation : MakePermutation(value);
            }
        }

        /// <summary>Noise at (x * scale, y * scale), mapped from -1..1 to 0..255.</summary>
        public static float CalcPixel2D(int x, int y, float scale)
        {
            return Generate(x * scale, y * scale) * 128 + 128;
        }

        static byte[] MakePermutation(int seed)
        {
            var p = new byte[512];
            var table = new byte[256];
            for (int i = 0; i < 256; i++) table[i] = (byte)i;
            var random = new Random(seed);
            for (int i = 255; i > 0; i--)
            {
                int j = random.Next(i + 1);
                byte t = table[i];
                table[i] = table[j];
                table[j] = t;
            }
            for (int i = 0; i < 512; i++) p[i] = table[i & 255];
            return p;
        }

        /// <summary>2D simplex noise in about -1..1.</summary>
        static float Generate(float x, float y)
        {
            const float F2 = 0.366025403f; // (sqrt(3) - 1) / 2
            const float G2 = 0.211324865f; // (3 - sqrt(3)) / 6

            float s = (x + y) * F2;
            int i = FastFloor(x + s);
            int j = FastFloor(y + s);
            float t = (i + j) * G2;
            float x0 = x - (i - t);
            float y0 = y - (j - t);

            int i1, j1;
            if (x0 > y0) { i1 = 1; j1 = 0; }
            else { i1 = 0; j1 = 1; }

            float x1 = x0 - i1 + G2;
            float y1 = y0 - j1 + G2;
            float x2 = x0 - 1 + 2 * G2;
            float y2 = y0 - 1 + 2 * G2;

            int ii = i & 255;
            int jj = j & 255;

            float n0 = Corner(x0, y0, perm[ii + perm[jj]]);
            float n1 = Corner(x1, y1, perm[ii + i1 + perm[jj + j1]]);
            float n2 = Corner(x2, y2, perm[ii + 1 + perm[jj + 1]]);
            return 40 * (n0 + n1 + n2);
        }

        static float Corner(float x, float y, int hash)
        {
            float t = 0.5f - x * x - y * y;
            if (t < 0) return 0;
            t *= t;
            return t * t * Grad(hash, x, y);
        }

        static float Grad(int hash, float x, float y)
        {
            int h = hash & 7;
            float u = h < 4 ? x : y;
            float v = h < 4 ? y : x;
            return ((h & 1) != 0 ? -u : u) + ((h & 2) != 0 ? -2 * v : 2 * v);
        }

        static int FastFloor(float x)
        {
            return x > 0 ? (int)x : (int)x - 1;
        }
    }
}
