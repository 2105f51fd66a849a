/*
 * Watches every executed game command but reacts only to a NextPhaseCommand whose phase is a
 * RoundStartPhase. It then shows this object if ShowOnTrigger is set and raises OnNewRound; with
 * HideOnAwake set, it starts hidden.
 */
using Cards;
using LogicEngine;
using VALSAFEN;
using UnityEngine;
using UnityEngine.Events;

public class CB_NewRound_Trigger : MonoBehaviour
{
	public UnityEvent OnNewRound;
	
	public bool HideOnAwake = true;
	public bool ShowOnTrigger = true;

	private void Awake()
	{
		GameLogic.OnCommandExecute += OnCommandExecute;
		if(HideOnAwake)
			this.Hide();
	}

	private void OnDestroy()
	{
		GameLogic.OnCommandExecute -= OnCommandExecute;
	}

	private void OnCommandExecute(ICommand command)
	{
		if (command is NextPhaseCommand && (command as NextPhaseCommand).Phase is RoundStartPhase)
		{
			if (ShowOnTrigger)
			{
				this.Show();
			}
			OnNewRound?.Invoke();
		}
	}
}
