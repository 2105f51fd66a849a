// Stand-in for DOTween's easing: the progress curve of each ease the game uses, for the stand-in tweens.
using System;

namespace DG.Tweening
{
    static class EaseCurves
    {
        /// <summary>Eased progress for t in [0,1], from 0 at the start to 1 at the end.</summary>
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine: return (1 - (float)Math.Cos(Math.PI * t)) / 2;
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(2 - 2 * t, 3) / 2;
                default: return t * (2 - t); // OutQuad
            }
        }
    }
}
