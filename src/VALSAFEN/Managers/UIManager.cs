using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using VALSAFEN.UI;
using Object = UnityEngine.Object;

namespace VALSAFEN.Managers
{
    /// <summary>
    /// Opens forms and UI elements on its own canvas. A form comes from the prefab of the same
    /// name in PrefabManager's data set; with no such prefab the form is its own component on a
    /// new object under the canvas. At most one form of a type is open at a time: CreateForm hands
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

        /// <summary>
        /// How deep BuildPlaceholder nests placeholder children below a form.
        /// </summary>
        private const int PlaceholderDepth = 4;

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
            if (prefab != null)
            {
                var formObject = Object.Instantiate(prefab, container, false);
                formObject.SetActive(false);
                form = formObject.GetComponent(formType) as UIForm;
                if (form == null)
                {
                    form = (UIForm)formObject.AddComponent(formType);
                }

                // The parts the prefab leaves empty (no art here) get placeholders as below.
                BuildPlaceholder(form, new List<Type> { formType });
                formObject.SetActive(true);
            }
            else
            {
                // Built inactive, so the form and its placeholder children wake with their fields set.
                var formObject = new GameObject(formType.Name);
                formObject.SetActive(false);
                formObject.transform.SetParent(container, false);
                form = (UIForm)formObject.AddComponent(formType);
                BuildPlaceholder(form, new List<Type> { formType });
                formObject.SetActive(true);
            }

            // Init has run in the form's Awake (or runs at its first Show when the prefab is
            // inactive); it is not called again here, because overrides are not guarded.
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
        /// The blank stand-in for missing art: each empty serialized field (public, [SerializeField]
        /// or [AutoReference]) of the game's own code whose type is a component gets a child object
        /// named after the field, holding that component, filled the same way in turn. An element
        /// below the form also gets on its own object the Unity or plug-in components (Button,
        /// Slider, TMP_InputField, or a game subclass of one) its code takes with GetComponent, as
        /// UIButton takes its Button, and a field of such a type holds that one. A GameObject field
        /// gets an empty child, unless its name says it holds a prefab (one spells it "Pefab"), and
        /// a data set field (a ScriptableObject of the game's own) a blank instance. Lists and
        /// arrays stay empty; path holds the component types above, so no type repeats inside
        /// itself, and the nesting stops after a few levels (the last level still gets its wrapped
        /// components).
        /// </summary>
        private static void BuildPlaceholder(Component component, List<Type> path)
        {
            var gameAssembly = typeof(UIManager).Assembly;
            for (var type = component.GetType(); type != null && type.Assembly == gameAssembly; type = type.BaseType)
            {
                var wrappedTypes = path.Count > 1 ? WrappedComponents(type).ToList() : new List<Type>();
                foreach (var wrapped in wrappedTypes)
                {
                    if (component.GetComponent(wrapped) == null)
                    {
                        component.gameObject.AddComponent(wrapped);
                    }
                }

                if (path.Count > PlaceholderDepth)
                {
                    continue;
                }

                var fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                foreach (var field in fields)
                {
                    var fieldType = field.FieldType;
                    bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false) || field.IsDefined(typeof(AutoReferenceAttribute), false);
                    if (!serialized || field.IsInitOnly || field.IsNotSerialized || fieldType.IsAbstract || field.GetValue(component) as Object != null)
                    {
                        continue;
                    }

                    if (fieldType == typeof(GameObject) && !field.Name.Contains("Prefab") && !field.Name.Contains("Pefab"))
                    {
                        var empty = new GameObject(field.Name);
                        empty.transform.SetParent(component.transform, false);
                        field.SetValue(component, empty);
                        continue;
                    }

                    if (typeof(ScriptableObject).IsAssignableFrom(fieldType) && fieldType.Assembly == gameAssembly)
                    {
                        field.SetValue(component, ScriptableObject.CreateInstance(fieldType));
                        continue;
                    }

                    if (!typeof(Component).IsAssignableFrom(fieldType) || path.Contains(fieldType))
                    {
                        continue;
                    }

                    if (wrappedTypes.Contains(fieldType))
                    {
                        field.SetValue(component, component.GetComponent(fieldType));
                        continue;
                    }

                    var child = new GameObject(field.Name);
                    child.transform.SetParent(component.transform, false);
                    var childComponent = child.AddComponent(fieldType);
                    path.Add(fieldType);
                    BuildPlaceholder(childComponent, path);
                    path.RemoveAt(path.Count - 1);
                    field.SetValue(component, childComponent);
                }
            }
        }

        /// <summary>
        /// The concrete Unity or plug-in component types (or game subclasses of them) that the
        /// type's own methods take with GetComponent&lt;T&gt;(), read from their IL: each call
        /// operand that is a generic method instance (a MethodSpec token) is resolved.
        /// </summary>
        private static IEnumerable<Type> WrappedComponents(Type type)
        {
            var methods = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            var typeArguments = type.IsGenericType ? type.GetGenericArguments() : null;
            foreach (var method in methods)
            {
                var il = method.GetMethodBody()?.GetILAsByteArray();
                for (var i = 0; il != null && i + 4 < il.Length; i++)
                {
                    // call or callvirt, then a token of table 0x2B (MethodSpec).
                    if ((il[i] != 0x28 && il[i] != 0x6F) || il[i + 4] != 0x2B)
                    {
                        continue;
                    }

                    MethodBase called;
                    try
                    {
                        called = type.Module.ResolveMethod(BitConverter.ToInt32(il, i + 1), typeArguments, null);
                    }
                    catch (ArgumentException)
                    {
                        continue;
                    }

                    if (called.Name != "GetComponent" || called.GetParameters().Length != 0
                        || (called.DeclaringType != typeof(Component) && called.DeclaringType != typeof(GameObject)))
                    {
                        continue;
                    }

                    var wrapped = called.GetGenericArguments()[0];
                    if (wrapped.IsAbstract || wrapped.ContainsGenericParameters || !typeof(Component).IsAssignableFrom(wrapped))
                    {
                        continue;
                    }

                    var unityBase = wrapped;
                    while (unityBase.Assembly == type.Assembly)
                    {
                        unityBase = unityBase.BaseType;
                    }

                    if (unityBase != typeof(MonoBehaviour))
                    {
                        yield return wrapped;
                    }
                }
            }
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
