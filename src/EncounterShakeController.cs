/*
 * Inspector-set trigger that passes its duration, strength and vibrato to the shared
 * EncounterShake.
 */
using DG.Tweening;
using UnityEngine;

public class EncounterShakeController : MonoBehaviour
{
	[Range(0, 5)]public float Duration=1f;
	[Range(0,5)]public float Strength = 1f;
	[Range(0,20)]public int Vibrato = 10;

	public void Shake()
	{
		EncounterShake.Shake(Duration, Strength, Vibrato);
	}
}
