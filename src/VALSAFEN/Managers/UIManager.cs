using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VALSAFEN.UI;
using Object = UnityEngine.Object;

namespace VALSAFEN.Managers
{
    /// <summary>
    /// Opens forms and UI elements on its own canvas. A form comes from the prefab of the same
    /// name in PrefabManager's data set. At most one form of a type is open at a time: CreateForm hands
    /// back the open one. The canvas and the UI camera survive scene loads and are made again if
    /// something destroys them.
    /// </summary>
    public class UIManager
    {
        /// <summary>
        /// Forms of the running game's main screen. HideCoreForms hides these when another state
        /// takes over the screen, and Escape never closes them.
        /// </summary>
        private static readonly Type[] CoreForms = { typeof(UIGameCoreForm) };

        public event Action<UIForm> OnFormShow;
        public event Action<UIForm> OnFormHide;

        private readonly List<UIForm> _activeForms = new List<UIForm>();
        private readonly List<UIForm> _forms = new List<UIForm>();
        private readonly Queue<KeyValuePair<Type, Action<UIForm>>> _formsQueue = new Queue<KeyValuePair<Type, Action<UIForm>>>();
        private UIForm _queuedForm;

        private Canvas _canvas;
        private Camera _camera;

        /// <summary>
        /// Shown forms, oldest first; the last one is on top.
        /// </summary>
        public List<UIForm> ActiveForms
        {
            get
            {
                _activeForms.RemoveAll(form => form == null);
                return _activeForms;
            }
        }

        public Camera Camera
        {
            get
            {
                if (_camera == null)
                {
                    var cameraObject = new GameObject("UICamera");
                    Object.DontDestroyOnLoad(cameraObject);
                    _camera = cameraObject.AddComponent<Camera>();
                    _camera.orthographic = true;
                }

                return _camera;
            }
        }

        public Canvas Canvas
        {
            get
            {
                if (_canvas == null)
                {
                    var canvasObject = new GameObject("UICanvas");
                    Object.DontDestroyOnLoad(canvasObject);
                    _canvas = canvasObject.AddComponent<Canvas>();
                    _canvas.renderMode = RenderMode.ScreenSpaceCamera;
                    _canvas.worldCamera = Camera;
                }

                return _canvas;
            }
        }

        /// <summary>
        /// The map takes clicks and edge scrolling unless an open form blocks it.
        /// </summary>
        public bool MapInteractivity => !ActiveForms.Any(form => form.BlockMapInteractivity);

        public T CreateForm<T>(RectTransform parent = null) where T : UIForm
        {
            return (T)CreateForm(typeof(T), parent);
        }

        public UIForm CreateForm(Type formType, RectTransform parent = null)
        {
            var form = FindForm(formType);
            if (form != null)
            {
                return form;
            }

            Transform container = parent != null ? parent : Canvas.transform;
            var prefab = PrefabManager.GetPrefab(formType.Name);
            form = (UIForm)Object.Instantiate(prefab, container, false).GetComponent(formType);

            // Init has run in the form's Awake; it is not called again here, because overrides are
            // not guarded.
            _forms.Add(form);
            return form;
        }

        /// <summary>
        /// Queued forms open one at a time: the next one is made when the previous one hides.
        /// onCreate receives the new form and shows it.
        /// </summary>
        public void CreateQueuedForm<T>(Action<UIForm> onCreate) where T : UIForm
        {
            _formsQueue.Enqueue(new KeyValuePair<Type, Action<UIForm>>(typeof(T), onCreate));
            if (_queuedForm == null)
            {
                ShowNextQueuedForm();
            }
        }

        private void ShowNextQueuedForm()
        {
            _queuedForm = null;
            if (_formsQueue.Count == 0)
            {
                return;
            }

            var entry = _formsQueue.Dequeue();
            _queuedForm = CreateForm(entry.Key);
            entry.Value?.Invoke(_queuedForm);
        }

        /// <summary>
        /// The open form of this type, or null.
        /// </summary>
        public T GetForm<T>() where T : UIForm
        {
            return FindForm(typeof(T)) as T;
        }

        private UIForm FindForm(Type formType)
        {
            _forms.RemoveAll(form => form == null);
            return _forms.Find(form => formType.IsInstanceOfType(form));
        }

        /// <summary>
        /// Null when there is no prefab; a parent of null puts the element under the canvas.
        /// </summary>
        public GameObject CreateElementFromPrefab(GameObject prefab, Transform parent = null)
        {
            if (prefab == null)
            {
                return null;
            }

            return Object.Instantiate(prefab, parent != null ? parent : Canvas.transform, false);
        }

        /// <summary>
        /// Looks the prefab up by name; with no such prefab the element is an empty object of that
        /// name, so callers can still place and parent it.
        /// </summary>
        public GameObject CreateElementByName(string name, Transform parent = null)
        {
            var prefab = PrefabManager.GetPrefab(name);
            if (prefab != null)
            {
                return CreateElementFromPrefab(prefab, parent);
            }

            var element = new GameObject(name);
            element.transform.SetParent(parent != null ? parent : Canvas.transform, false);
            return element;
        }

        /// <summary>
        /// Escape: hides the top form the player may close. Core forms stay.
        /// </summary>
        public void HideActiveForm()
        {
            var form = ActiveForms.LastOrDefault(activeForm => !IsCoreForm(activeForm));
            if (form == null)
            {
                return;
            }

            if (!form.UserCanClose || (form.CanHide != null && !form.CanHide()))
            {
                return;
            }

            form.Hide();
        }

        /// <summary>
        /// Forms still waiting in the queue are dropped, not shown.
        /// </summary>
        public void HideAllForms()
        {
            _formsQueue.Clear();
            foreach (var form in ActiveForms.ToArray())
            {
                form.Hide();
            }
        }

        public void HideCoreForms()
        {
            foreach (var form in ActiveForms.Where(IsCoreForm).ToArray())
            {
                form.Hide();
            }
        }

        /// <summary>
        /// Shows or hides the loading screen and returns it (null when hiding with none open).
        /// </summary>
        public UILoadingForm SetLoading(bool show)
        {
            if (show)
            {
                var loadingForm = CreateForm<UILoadingForm>();
                loadingForm.Show();
                return loadingForm;
            }

            var form = GetForm<UILoadingForm>();
            form?.Hide();
            return form;
        }

        public void OpenPauseFrom()
        {
            CreateForm<UIPauseForm>().Show();
        }

        private static bool IsCoreForm(UIForm form)
        {
            return CoreForms.Contains(form.GetType());
        }

        /// <summary>
        /// Called by UIForm.Show: the form goes to the top of ActiveForms.
        /// </summary>
        internal void FormShown(UIForm form)
        {
            if (!_forms.Contains(form))
            {
                _forms.Add(form);
            }

            _activeForms.Remove(form);
            _activeForms.Add(form);
            OnFormShow?.Invoke(form);
        }

        /// <summary>
        /// Called by UIForm.Hide before the form is destroyed.
        /// </summary>
        internal void FormHidden(UIForm form)
        {
            _forms.Remove(form);
            bool wasActive = _activeForms.Remove(form);
            if (wasActive)
            {
                OnFormHide?.Invoke(form);
            }

            if (ReferenceEquals(form, _queuedForm))
            {
                ShowNextQueuedForm();
            }
        }

        internal void FormDestroyed(UIForm form)
        {
            _forms.Remove(form);
            _activeForms.Remove(form);
            if (ReferenceEquals(form, _queuedForm))
            {
                ShowNextQueuedForm();
            }
        }
    }
}
