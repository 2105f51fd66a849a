/*
 * Passes the player's party to the assigned party view once, on Awake.
 */
using LogicEngine;
using VALSAFEN;
using UnityEngine;

public class CurrentParty : MonoBehaviour
{
	public UIPartyView PartyView;

	private void Awake()
	{
		PartyView?.SetData(SM.Game.PlayerParty);
	}
}
