/*
 * Lays out children along a diagonal, each one offset from the next by Offset, placed directly or
 * tweened over Duration. It marks anchors, pivot and anchored position as driven through the
 * tracker. It recomputes on enable and whenever the layout system asks for horizontal or vertical
 * input; the Set phases do nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DiagonalOffsetLayoutGroup : LayoutGroup
{
	public bool OnlyOneSide;
	public bool Reverse;
	public Vector2 Offset;
	public float Duration = .1f;
	public bool UseTween;

	protected override void OnEnable()
	{
		base.OnEnable();
		CalculateDiagonalOffset();
	}

	private void CalculateDiagonalOffset()
	{
		m_Tracker.Clear();

		var count = transform.childCount;
		if (count == 0)
		{
			return;
		}

		for (var i = 0; i < count; i++)
		{
			var child = (RectTransform) transform.GetChild(i);
			if (child.gameObject.activeSelf && child != null)
			{
				var flags = DrivenTransformProperties.Anchors | DrivenTransformProperties.Pivot |
				            DrivenTransformProperties.AnchoredPosition;
				m_Tracker.Add(this, child, flags);

				child.pivot = new Vector2(.5f, .5f);

				// By default the first child is placed farthest out, while Reverse places it at
				// zero.
				var index = count - i - 1;
				if (Reverse)
				{
					index = i;
				}

				Vector2 position;
				if (OnlyOneSide)
				{
					position = index * Offset;
				}
				else
				{
					// Centres the run: with 4 children, indices 0 to 3 become -2 to 1 times
					// Offset.
					position = (index - count / 2) * Offset;
				}

				if (UseTween)
				{
					child.DOKill();
					child.DOLocalMove(position, Duration);
				}
				else
				{
					child.localPosition = position;
				}
			}
		}
	}

	public override void CalculateLayoutInputVertical()
	{
		CalculateDiagonalOffset();
	}

	public override void CalculateLayoutInputHorizontal()
	{
		CalculateDiagonalOffset();
	}

	public override void SetLayoutHorizontal()
	{
	}

	public override void SetLayoutVertical()
	{
	}
}
