/*
 * Adds a DOTween extension that animates a material's "_TintColor" shader property to endValue
 * over duration. The tween is tagged with the material as its target, so kills by target also
 * reach it.
 */
using DeExtensions;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

public static class DoTweenUtils
{
	public static TweenerCore<Color, Color, ColorOptions> DOTintColor(this Material target, Color endValue, float duration)
	{
		var t = DOTween.To(() => { return target.GetColor("_TintColor"); }, (x) => { target.SetColor("_TintColor", x);  }, endValue, duration);
		t.SetTarget(target);
		return t;
	}
}
