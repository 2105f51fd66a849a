/*
 * Forwards each call unchanged to the VALSAFEN.ExtensionMethods method with the same signature,
 * using static calls; the class holds no state and needs no call order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ExtensionMethods = VALSAFEN.ExtensionMethods;

/// <summary>
/// The VALSAFEN.ExtensionMethods helpers that scripts outside VALSAFEN call without importing it,
/// forwarded from the global namespace. Every overload of a forwarded name is repeated here,
/// because extension lookup stops at the first scope that has an applicable one.
/// </summary>
public static class GlobalExtensionMethods
{
    /// <summary>
    /// The explicit static call through the alias matters: written as source.IsNullOrEmpty(), it
    /// would bind to this wrapper again and recurse.
    /// </summary>
    public static bool IsNullOrEmpty<T>(this IEnumerable<T> source) => ExtensionMethods.IsNullOrEmpty(source);

    /// <summary>
    /// Without this string overload, a string receiver would bind to the IEnumerable&lt;T&gt;
    /// wrapper above, since string is IEnumerable&lt;char&gt;.
    /// </summary>
    public static bool IsNullOrEmpty(this string s) => ExtensionMethods.IsNullOrEmpty(s);

    public static bool IsNullOrEmpty(this string s, bool trimSpaces) => ExtensionMethods.IsNullOrEmpty(s, trimSpaces);

    public static T PickRandom<T>(this IEnumerable<T> source) => ExtensionMethods.PickRandom(source);

    /// <summary>
    /// Callers get the default values declared here, not those in VALSAFEN, so animate = true must
    /// be kept in step by hand.
    /// </summary>
    public static void SetVisible(this GameObject gameObject, bool visible, bool animate = true) => ExtensionMethods.SetVisible(gameObject, visible, animate);

    public static void SetVisible(this Component component, bool visible, bool animate = true) => ExtensionMethods.SetVisible(component, visible, animate);

    public static void Show(this GameObject gameObject) => ExtensionMethods.Show(gameObject);

    public static void Show(this Component component) => ExtensionMethods.Show(component);

    public static void Hide(this GameObject gameObject) => ExtensionMethods.Hide(gameObject);

    public static void Hide(this Component component) => ExtensionMethods.Hide(component);

    /// <summary>
    /// The same holds for sendEvent = true here and on the Toggle overload.
    /// </summary>
    public static void SetValue(this Slider slider, float value, bool sendEvent = true) => ExtensionMethods.SetValue(slider, value, sendEvent);

    public static void SetValue(this Toggle toggle, bool value, bool sendEvent = true) => ExtensionMethods.SetValue(toggle, value, sendEvent);

    public static void SetLocalScale(this Transform transform, float scale) => ExtensionMethods.SetLocalScale(transform, scale);

    public static void SetAlpha(this Graphic graphic, float alpha) => ExtensionMethods.SetAlpha(graphic, alpha);

    public static void SetAlpha(this SpriteRenderer renderer, float alpha) => ExtensionMethods.SetAlpha(renderer, alpha);
}
