/*
 * Starts or stops one assigned particle system, doing nothing when none is assigned.
 */
using UnityEngine;

public class ParticleSystemController : MonoBehaviour
{
    public ParticleSystem FX;

    public void PlayFX()
    {
        FX?.Play();
    }

    public void StopFX()
    {
        FX?.Stop();
    }
}
