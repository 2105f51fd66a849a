using UnityEngine;

namespace VALSAFEN.UI
{
    /// <summary>
    /// Keeps a map UI element at a world position, or on a target object while it has one.
    /// </summary>
    public class UIWorldObjectPosition : MonoBehaviour
    {
        private GameObject _target;

        public void SetPos(Vector3 position)
        {
            _target = null;
            transform.position = position;
        }

        public void SetTarget(GameObject target)
        {
            _target = target;
            LateUpdate();
        }

        private void LateUpdate()
        {
            if (_target != null)
            {
                transform.position = _target.transform.position;
            }
        }
    }
}
