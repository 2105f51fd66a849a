/*
 * On Awake, schedules destruction of Target after Timer seconds, or of this object when Target is
 * unset.
 */
using UnityEngine;

public class DestroyTimer : MonoBehaviour
{
	public float Timer = 1f;
	public GameObject Target;

	void Awake()
	{
		if (Target != null)
		{
			Destroy(Target, Timer);
		}
		else
		{
			Destroy(gameObject, Timer);
		}
	}
}
