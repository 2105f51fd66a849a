/*
 * Shakes this object's position with DOTween, and the static Shake forwards to the last instance
 * to run Awake. Each shake stores its settings in the public fields, so the parameterless
 * PlayShake repeats the most recent ones.
 */
using DG.Tweening;
using UnityEngine;

public class EncounterShake : MonoBehaviour
{
	public static EncounterShake instance;

	[Range(0, 5)] public float Duration = 1f;
	[Range(0, 30)] public float Strength = 10;
	[Range(0, 20)] public int Vibrato = 10;

	void Awake()
	{
		instance = this;
	}

	public static void Shake(float duration = 1f, float strength = 1f, int vibrato = 10)
	{
		instance.PlayShake(duration, strength, vibrato);
	}

	private void PlayShake(float duration, float strength, int vibrato)
	{
		Duration = duration;
		Strength = strength;
		Vibrato = vibrato;
		gameObject.transform.DOShakePosition(duration, strength, vibrato);
	}

	public void PlayShake()
	{
		PlayShake(Duration, Strength, Vibrato);
	}
}
