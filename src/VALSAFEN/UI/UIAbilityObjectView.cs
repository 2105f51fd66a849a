/*
 * Displays an arbitrary data object by picking a prefab from the object's runtime class, creating
 * it under Content, and forwarding the data and later integer values to that child view. Each
 * InitData destroys the previous child before building a new one, so at most one child exists at a
 * time.
 */
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{
    public class UIAbilityObjectView : UIBaseDataView<object>
    {
        public GameObject Content;
        public PrefabByClassTypeSet ObjectPrefabByClass;

        private UIBaseDataView _objectView;

        public override void InitData()
        {
            base.InitData();
            DestroyContent();
            Init(Data);
        }

        private void Init(object data)
        {
            if (data == null)
                return;

            // The lookup is keyed by the runtime type rather than the declared type. With no
            // prefab set or no matching prefab, nothing is created and _objectView stays null.
            var prefab = ObjectPrefabByClass?.GetPrefab(data.GetType());
            if (prefab == null) return;
            _objectView = GM.UIManager.CreateElementFromPrefab(prefab, Content.transform)?.GetComponent<UIBaseDataView>();
            _objectView?.SetData(data);
        }

        public override void SetValue(int val)
        {
            base.SetValue(val);
            _objectView?.SetValue(val);
        }

        public void DestroyContent()
        {
            _objectView?.Destroy();
            _objectView = null;
        }

        public override void Destroy()
        {
            base.Destroy();
            DestroyContent();
        }
    }
}
