/*
 * Base class for show/hide visual effects on a UI element. Awake runs Init once. When IsAutostart
 * is set, Init either starts the loop or, without animation, plays the show or hide effect that
 * matches the sibling element's Visible state. The IShow/IHide calls route to
 * ShowEffect/HideEffect. Those run Init first if it hasn't run yet, then forward the same call to
 * LinkedEffect, so effects can be chained.
 */
using UnityEngine;

namespace VALSAFEN.UI{
    public abstract class UIBaseEffect : MonoBehaviour, IShow, IHide {
        public float Duration = 0.5f;
        public bool IsLoop;
        public bool IsAutostart;

        public UIBaseEffect LinkedEffect;

        protected UIBaseElement _UIBaseElement;
        protected CanvasGroup _canvasGroup;
        /// <summary>
        /// Set by Init, so Init runs once whether Awake or an earlier Show/Hide call reaches it
        /// first.
        /// </summary>
        protected bool _isInit; 

        private void Awake() {
            if (!_isInit) {
                Init(); 
            }
        }

        public virtual void Init() {
            _isInit = true;
            _UIBaseElement = GetComponent<UIBaseElement>();

            if (IsAutostart) {
                if (IsLoop) {
                    Loop();
                    // Looping effects skip the visibility-based start entirely.
                    return; 
                }
                
                if (_UIBaseElement != null) {
                    if (_UIBaseElement.Visible) {
                        ShowEffect(false);
                    } else {
                        HideEffect(false); 
                    }
                }
            }
        }

        public virtual void Loop() {
        }
        
        void IHide.Hide(bool immediate = false) {
            HideEffect( immediate ); 
        }
        
        protected virtual void HideEffect( bool immediate ) {
            if ( !_isInit )
                Init(); 
            
            LinkedEffect?.HideEffect( immediate ); 
        }

        void IShow.Show(bool immediate = false) {
            ShowEffect( immediate ); 
        }

        protected virtual void ShowEffect( bool immediate ) {
            if ( !_isInit )
                Init(); 
            LinkedEffect?.ShowEffect( immediate ); 
        }
    }
}
