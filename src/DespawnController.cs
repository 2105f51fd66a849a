/*
 * Deactivates this object and returns it to PrefabManager, either at once or after Delay seconds.
 */
using DG.Tweening;
using VALSAFEN;
using UnityEngine;

public class DespawnController : MonoBehaviour
{
	public float Delay = 1f;

	public void DelayedDespawn()
	{
		DOVirtual.DelayedCall(Delay, Despawn);
	}

	public void Despawn()
	{
		gameObject.SetActive(false);
		PrefabManager.Return(gameObject);
	}
}
