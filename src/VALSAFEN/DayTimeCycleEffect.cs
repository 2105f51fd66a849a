/*
 * Tints a sprite from a colour gradient according to the in-game hour, and updates it on every
 * game-time change event.
 */
using DG.Tweening;
using LogicEngine;
using UnityEngine;

namespace VALSAFEN
{
	public class DayTimeCycleEffect : MonoBehaviour
	{
		public SpriteRenderer SpriteRenderer;
		public Gradient Gradient;
		[Range(1, 24)]
		private int _currentHour;

		private void Awake()
		{
			GM.EventManager.OnGameTimeChanged += TimeChanged;
		}

		private void OnDestroy()
		{
			GM.EventManager.OnGameTimeChanged -= TimeChanged;
		}

		private void TimeChanged(int DateTime)
		{
			// The hour maps onto the gradient as hour/24, so hour 6 samples position 0.25. DOKill
			// stops any colour tween that is still running, so the new 0.2-second tween does not
			// compete with it.
			_currentHour = DateTime % CONST.HOURS_IN_DAY;
			
			SetColor();
		}

		private void SetColor()
		{
			SpriteRenderer.DOKill();
			SpriteRenderer.DOColor(Gradient.Evaluate(_currentHour / 24f), 0.2f);
		}
		
		private void SetColorImmediate()
		{
			SpriteRenderer.color = Gradient.Evaluate(_currentHour / 24f);
		}
	}
}
