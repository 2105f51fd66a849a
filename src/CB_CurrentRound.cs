/*
 * Keeps a round counter view in step with the card battle. It shows the current round on Awake and
 * again each time an InitPhase executes, and skips the update while no battle state instance
 * exists.
 */
using Cards;
using UnityEngine;
using VALSAFEN;

public class CB_CurrentRound : MonoBehaviour
{
	public UIObservableIntView CurrentRoundView;

	private void Awake()
	{
		CardBattleState.OnPhaseExecute += OnPhaseExecute;
		SetRound();
	}

	private void OnDestroy()
	{
		CardBattleState.OnPhaseExecute -= OnPhaseExecute;
	}

	private void OnPhaseExecute(BattlePhase phase)
	{
		if (phase is InitPhase)
		{
			SetRound();
		}
	}

	private void SetRound()
	{
		if(CardBattleState.instance != null)
		CurrentRoundView?.SetData(CardBattleState.instance.CurrentRound);
	}
}
