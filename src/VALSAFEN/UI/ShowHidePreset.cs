/*
 * Abstract asset base whose subclasses decide how a GameObject is shown or hidden, either
 * immediately or otherwise.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;
using DeInspektor;

namespace VALSAFEN.UI
{
    public abstract class ShowHidePreset : SerializedScriptableObject
    {
        /// <summary>
        /// onComplete lets callers run code after the transition ends.
        /// </summary>
        public abstract void Show(GameObject o, bool immediate = false, Action onComplete = null);
        public abstract void Hide(GameObject o, bool immediate = false, Action onComplete = null);
    }
}
