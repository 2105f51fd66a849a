using System;
using UnityEngine;

namespace VALSAFEN.UI
{
    /// <summary>
    /// Root of every UI element. Awake runs Init once (the isInit guard lets setters call Init
    /// early). Show and Hide go through the UIBaseEffect on the same object when there is one, so a
    /// hidden element with an effect stays active; without an effect the object is switched off.
    /// </summary>
    public class UIBaseElement : MonoBehaviour
    {
        protected bool isInit;

        /// <summary>
        /// Optional object that blocks input to the element (for a form, to what lies behind it).
        /// </summary>
        public GameObject Blocker;

        public Action OnShow;
        public Action OnHide;

        /// <summary>
        /// Shown state as last set by Show or Hide; before that, whether the object was active at
        /// Init.
        /// </summary>
        public bool Visible { get; private set; }

        public bool Available { get; private set; } = true;

        /// <summary>
        /// Set only while Show(bool) or Hide(bool) runs, so overrides of Show() and Hide() are
        /// reached by every route and the animation choice still gets through.
        /// </summary>
        private bool _immediate;

        public virtual void Awake()
        {
            if (!isInit)
            {
                Init();
            }
        }

        public virtual void Init()
        {
            isInit = true;
            Visible = gameObject.activeSelf;
            SubscribeSetup();
        }

        public virtual void SubscribeSetup()
        {
        }

        public virtual void Unsubscribe()
        {
        }

        public virtual void OnValidate()
        {
        }

        public virtual void OnDestroy()
        {
            Unsubscribe();
        }

        /// <summary>
        /// Detaches the element's handlers and removes its object; Unity finishes the removal at the
        /// end of the frame, so fields stay readable until then.
        /// </summary>
        public virtual void Destroy()
        {
            Unsubscribe();
            if (gameObject != null)
            {
                UnityEngine.Object.Destroy(gameObject);
            }
        }

        public virtual void Show()
        {
            if (!isInit)
            {
                Init();
            }

            Visible = true;
            gameObject.SetActive(true);

            var effect = GetComponent<UIBaseEffect>();
            if (effect != null)
            {
                ((IShow)effect).Show(_immediate);
            }

            OnShow?.Invoke();
        }

        public virtual void Show(bool immediate)
        {
            _immediate = immediate;
            try
            {
                Show();
            }
            finally
            {
                _immediate = false;
            }
        }

        public virtual void Hide()
        {
            if (!isInit)
            {
                Init();
            }

            Visible = false;

            var effect = GetComponent<UIBaseEffect>();
            if (effect != null)
            {
                ((IHide)effect).Hide(_immediate);
            }
            else
            {
                gameObject.SetActive(false);
            }

            OnHide?.Invoke();
        }

        public virtual void Hide(bool immediate)
        {
            _immediate = immediate;
            try
            {
                Hide();
            }
            finally
            {
                _immediate = false;
            }
        }

        public void SetVisible(bool visible, bool immediate = false)
        {
            if (visible)
            {
                Show(immediate);
            }
            else
            {
                Hide(immediate);
            }
        }

        public virtual void SetAvailable(bool available)
        {
            Available = available;
        }
    }
}
