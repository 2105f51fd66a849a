/*
 * Briefly tints the view of the target set through SetTarget. It finds that view in the battle
 * controller's enemy view table, fades its ColorFadeController to FadeToColor, and fades it back
 * to normal after ResetAfter seconds.
 */
using Cards;
using DG.Tweening;
using LogicEngine;
using VALSAFEN;
using UnityEngine;

public class ColorChanger : MonoBehaviour, IRequireTarget
{
	public Color FadeToColor;
	public float ResetAfter;
	public object Target;

	public void SetTarget(object o)
	{
		this.Target = o;
	}

	public void ChangeColor()
	{
		if (Target == null)
		{
			return;
		}

		ColorFadeController controller = null;
		// Only Enemy and LocationEntity targets are handled; any other target leaves controller
		// null, so nothing happens.
		if (Target is Enemy)
		{
			var enemyView =
				BattleController.instance.AllEnemyViews[Target as EncounterEntity];
			if (enemyView != null)
			{
				controller = enemyView.ColorFadeController;
			}
		}
		else if (Target is LocationEntity)
		{
			var locationView =
				BattleController.instance.AllEnemyViews[Target as EncounterEntity];
			if (locationView != null)
			{
				controller = locationView.ColorFadeController;
			}
		}

		if (controller != null)
		{
			controller.FadeToColor(FadeToColor);
			// The callback captures this controller, so the reset still reaches it if Target
			// changes in the meantime.
			DOVirtual.DelayedCall(ResetAfter, () => { controller.FadeToNormalColor(); });
		}
	}
}
