/*
 * Each time the object is enabled, plays a particle effect that starts fast and eases down to a
 * slower speed. OnEnable restarts the root system at StartSpeed and tweens the speed to EndSpeed
 * over ShowDuration. Each tween step is written to the root and to every child system. OnDisable
 * stops the effect and kills the tween.
 */
#region

using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

#endregion

public class HexHoverController : MonoBehaviour
{
    public ParticleSystem VFX;

    public float StartSpeed = 10f;
    public float          EndSpeed      = 0.5f;
    public float          ShowDuration  = 0.5f;
    public Ease           EaseType      = Ease.InOutSine;
    List<ParticleSystem> _vfxList = new List<ParticleSystem>();

    Tweener tweener;

    void Awake()
    {
        // GetComponentsInChildren also returns the system on VFX itself, so the root is one of the
        // systems updated on each step.
        _vfxList = VFX.GetComponentsInChildren<ParticleSystem>().ToList();
    }

    void OnEnable()
    {
        VFX.Stop();

        VFX.Play();

        ParticleSystem.MainModule main = VFX.main;
        main.simulationSpeed = StartSpeed;

        // Killing the previous tween stops a tween from an earlier enable from writing speeds at
        // the same time as the new one.
        if (tweener != null)
        {
            tweener.Kill();
        }

        tweener = DOTween.To(() => main.simulationSpeed,
                             x =>
                             {
                                 main.simulationSpeed = x;

                                 _vfxList.ForEach(vfx =>
                                 {
                                     ParticleSystem.MainModule vfxMain = vfx.main;
                                     vfxMain.simulationSpeed = x;
                                 });
                             },
                             EndSpeed,
                             ShowDuration).SetEase(EaseType);
    }

    void OnDisable()
    {
        VFX.Stop();

        if (tweener != null)
        {
            tweener.Kill();
        }
    }
}
