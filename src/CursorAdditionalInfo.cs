/*
 * Registers itself with the input manager as the cursor's extra-info panel and starts hidden.
 * ShowInfo shows the over-encumbered indicator only while the moving party is overburdened.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class CursorAdditionalInfo : MonoBehaviour
{
	public UIActionPointsView PathCostView;
	public UIBaseElement OverEncumberedIndicator;
	
	private void Awake()
	{
		GM.InputManager.CursorAdditionalInfo = this;
		HideInfo();
	}

	public void ShowInfo(MovingParty party, int pathCost)
	{
		if (party.IsOverburdened)
		{
			OverEncumberedIndicator?.Show();
		}
		else
		{
			OverEncumberedIndicator?.Hide();
		}
	}

	public void HideInfo()
	{
		OverEncumberedIndicator?.Hide();
	}
}
