/*
 * Shows one of three phase indicators based on the game logic's state: the player phase on a human
 * player's turn, the enemy phase while a creature party moves, and the environment phase while an
 * area moves. It starts with all indicators hidden and follows state changes until it is
 * destroyed.
 */
using System;
using System.Collections.Generic;
using Cards;
using LogicEngine;
using VALSAFEN;
using UnityEngine;

public class UIGamePhaseIndicator : MonoBehaviour
{
	public GameObject PlayerPhase;
	public GameObject EnemyPhase;
	public GameObject EnviromentPhase;
	
	Dictionary<Type, GameObject> PhaseIndicatorDict;

	public void Awake()
	{
		SM.GameLogic.OnStateSet += OnStateSet;
		
		PhaseIndicatorDict = new Dictionary<Type, GameObject>
		{
			{ typeof(PlayerPhase), PlayerPhase },
			{ typeof(EnemyPhase), EnemyPhase },
			{ typeof(EnvironmentPhase), EnviromentPhase },
		};
		
		EnemyPhase?.Hide();
		PlayerPhase?.Hide();
		EnviromentPhase?.Hide();
	}
	
	void OnDestroy()
	{
		SM.GameLogic.OnStateSet -= OnStateSet;
	}

	void OnStateSet(State state)
	{
		// Any other state, including an AI player's turn, leaves the indicators as they are.
		if (state is PlayerTurnState playerTurn && playerTurn.Player.AI == false)
		{
			EnemyPhase?.Hide();
			EnviromentPhase?.Hide();
			PlayerPhase.Show();
		}
		else if (state is MoveToState moveToState)
		{
			if (moveToState.MovingEntity is CreatureParty)
			{
				PlayerPhase?.Hide();
				EnviromentPhase?.Hide();
				EnemyPhase.Show();
			}
			else if (moveToState.MovingEntity is Area)
			{
				EnemyPhase?.Hide();
				PlayerPhase?.Hide();
				EnviromentPhase.Show();
			}
		}
	}
}
