/*
 * Forwards the sibling UIBaseElement's OnHide event to a UnityEvent set in the inspector; without
 * that component nothing is ever invoked.
 */
using VALSAFEN;

using VALSAFEN.UI;

using UnityEngine;
using UnityEngine.Events;

public class OnHideCallback : MonoBehaviour
{
    public UnityEvent OnHide;

    UIBaseElement _target;
    void Awake()
    {
        _target = GetComponent<UIBaseElement>();
        if (_target != null)
        {
            _target.OnHide += () =>
            {
                OnHide?.Invoke();
            };
        }
    }
}
