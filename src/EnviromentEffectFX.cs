/*
 * Switches between two visuals. SetActive shows Active for ActiveDuration seconds and then returns
 * to the passive state, which is also the starting state.
 */
using DG.Tweening;
using VALSAFEN;
using UnityEngine;

public class EnviromentEffectFX : MonoBehaviour
{
	public GameObject Active;
	public GameObject Passive;

	public float ActiveDuration = 2f;
	
	void Awake()
	{
		SetPassive();
	}

	public void SetActive()
	{
		Active?.Show();
		Passive?.Hide();
		DOVirtual.DelayedCall(ActiveDuration, SetPassive);
	}

	public void SetPassive()
	{
		Active?.Hide();
		Passive?.Show();
	}
}
