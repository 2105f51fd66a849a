/*
 * Tweens a Spine material and/or a SpriteRenderer on the same object toward a colour, over 0.3
 * seconds by default. White is used as the normal colour and black as the dark colour.
 */
using UnityEngine;
using DG.Tweening;

public class ColorFadeController : MonoBehaviour
{
	[SerializeField][AutoReference] private SpineController _spineController;
	[SerializeField][AutoReference] private SpriteRenderer _spriteRenderer;

	private void OnValidate()
	{
		// Editor validation refills both references from this object's components, so each one is
		// null when its component is absent.
		_spineController = GetComponent<SpineController>();
		_spriteRenderer = GetComponent<SpriteRenderer>();
	}

	public void FadeToColor(Color color, float duration = .3f)
	{
		if (_spineController != null)
		{
			_spineController.CurrentMaterial.DOColor(color, duration);
		}
		if (_spriteRenderer != null)
		{
			_spriteRenderer.DOColor(color, duration);
		}
	}

	public void FadeToDarkColor()
	{
		FadeToColor(Color.black);
	}

	public void FadeToNormalColor()
	{
		FadeToColor(Color.white);
	}
}
