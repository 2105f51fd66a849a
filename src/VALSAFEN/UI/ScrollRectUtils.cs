/*
 * Tweens a scroll view's content so that a target element comes into view.
 */
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

namespace VALSAFEN.UI {
	public static class ScrollRectUtils
	{
		public static void ScrollTo(RectTransform target, ScrollRect scrollRect, RectTransform content)
		{
			if(target == null)
				return;

			// Both points are converted into the scroll rect's local space, and their difference
			// becomes the content's target anchored position.
			var delta = (Vector2)scrollRect.transform.InverseTransformPoint(content.position) - (Vector2)scrollRect.transform.InverseTransformPoint(target.position);

			// When both axes scroll, the horizontal branch wins and only x moves.
			if(scrollRect.horizontal)
				delta.y = 0;
			else if(scrollRect.vertical)
				delta.x = 0;
			content.DOAnchorPos(delta, 0.3f);
		}
	}
}
