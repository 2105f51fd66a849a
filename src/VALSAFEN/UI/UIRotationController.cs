/*
 * Spins its transform by -360 degrees around Z, one full turn every Duration seconds at constant
 * speed, looping without end from Awake.
 */
using DG.Tweening;
using UnityEngine;

namespace VALSAFEN.UI
{
    public class UIRotationController: MonoBehaviour
    {
        public float Duration = 30f;
        private void Awake()
        {
            this.transform.DORotate(new Vector3(0, 0, -360), Duration, RotateMode.LocalAxisAdd).SetEase(Ease.Linear)
                .SetLoops(-1);
        }
    }
}
