/*
 * Shows one prefab instance, chosen by ID from a PrefabsDataSet, under a Content transform. Either
 * SetID overload looks up the prefab and hides the view when none is found. Otherwise it shows the
 * view and replaces Content's children with a fresh instance.
 */
using UnityEngine;

namespace VALSAFEN.UI
{
    public class UIPrefabView : UIBaseView
    {
        public PrefabsDataSet PrefabDataSet;
        public Transform Content;
        public GameObject Object;

        public void CreateRandomPrefab()
        {
            // DestroyImmediate removes the children right away, unlike the deferred Destroy in
            // DestroyContent.
            foreach (Transform child in Content)
            {
                DestroyImmediate(child.gameObject);
            }

            if (PrefabDataSet != null)
            {
                // Picks one entry from DataList and sends it through the string SetID path.
                SetID(PrefabDataSet.DataList.PickRandom().ID);
            }
        }

        public void SetID(string name)
        {
            SetValue(name);
            
            var prefab = PrefabDataSet?.GetData(name)?.Prefab;
            // Missing data or a missing prefab hides the view and leaves any existing instance in
            // place.
            if (prefab == null)
            {
                Hide();
                return;
            }
            Show();
            Create(prefab);
        }

        public void Create(GameObject prefab)
        {
            if (Content == null)
                Content = transform;
            DestroyContent();
            // With false, the prefab's local transform values are kept relative to Content;
            // position and scale are then reset so the instance sits at Content's origin at unit
            // scale.
            Object = Instantiate(prefab, Content, false);
            Object.transform.localPosition = Vector3.zero;
            Object.transform.localScale = Vector3.one;
        }

        public override void SetID(long id)
        {
            base.SetID(id);
            var prefab = PrefabDataSet?.GetData(id)?.Prefab;
            if (prefab == null)
            {
                Hide();
                return;
            }
            Show();
            Create(prefab);
        }

        public void DestroyContent()
        {
            if (Content == null)
                Content = transform;
            foreach (Transform child in Content)
            {
                // Destroy is deferred to the end of the frame, so the old children still sit
                // beside the new instance until then.
                Destroy(child.gameObject);
            }
        }
    }
}
