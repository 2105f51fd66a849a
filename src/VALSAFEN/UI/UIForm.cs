using System;
using System.Collections.Generic;
using UnityEngine;

namespace VALSAFEN.UI
{
    /// <summary>
    /// A screen or popup, made by GM.UIManager.CreateForm. Show puts it on top and registers it as
    /// active; Hide unregisters it, hides its child forms and destroys it, so the next CreateForm
    /// of the same type starts from a fresh form.
    /// </summary>
    public class UIForm : UIBaseElement
    {
        /// <summary>
        /// False keeps the player from closing the form with Escape (HideActiveForm).
        /// </summary>
        public bool UserCanClose = true;

        /// <summary>
        /// Asked by HideActiveForm as well; null means the form may be hidden.
        /// </summary>
        public Func<bool> CanHide;

        /// <summary>
        /// While a form with this set is open, clicks and edge scrolling do not reach the map.
        /// </summary>
        public bool BlockMapInteractivity;

        private readonly List<UIForm> _childForms = new List<UIForm>();

        /// <summary>
        /// Set by Hide: the form is on its way out, so a second Hide (say, by its parent form and by
        /// HideAllForms) does nothing more.
        /// </summary>
        private bool _isClosed;

        public override void Init()
        {
            if (isInit)
            {
                return;
            }

            base.Init();
        }

        public override void Show()
        {
            Show((RectTransform)null);
        }

        /// <summary>
        /// A parent moves the form under that container; without one it stays where it is, under
        /// the UI canvas.
        /// </summary>
        public virtual void Show(RectTransform parent = null)
        {
            if (parent != null)
            {
                transform.SetParent(parent, false);
            }

            transform.SetAsLastSibling();
            base.Show();
            GM.UIManager?.FormShown(this);
        }

        public override void Hide()
        {
            if (_isClosed)
            {
                return;
            }

            _isClosed = true;
            base.Hide();

            // The child list is copied, because a child's Hide can lead back here.
            foreach (var childForm in _childForms.ToArray())
            {
                if (childForm != null)
                {
                    childForm.Hide();
                }
            }
            _childForms.Clear();

            GM.UIManager?.FormHidden(this);
            Destroy();
        }

        /// <summary>
        /// The child form is hidden together with this one.
        /// </summary>
        public void AddChildForm(UIForm form)
        {
            if (form != null && !_childForms.Contains(form))
            {
                _childForms.Add(form);
            }
        }

        /// <summary>
        /// Places the form at a point in the canvas's local space, such as InputManager.UIMousePos.
        /// </summary>
        public void SetPos(Vector2 pos)
        {
            transform.localPosition = pos;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // A form removed by other means (a scene unload, a reset) leaves the manager's lists too.
            GM.UIManager?.FormDestroyed(this);
        }
    }
}
