/*
 * Forwards pointer enter and exit events on this UI object to two UnityEvents assigned in the
 * inspector, so hover behaviour is set up without code.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Serialization;
using VALSAFEN.UI;

/// <summary>
/// 鼠标移入移出执行函数
/// </summary>
public class ActionOnEnter : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public UnityEvent OnEnterAction;
    public UnityEvent OnExitAction;

    public UIBaseElement TargetObject;

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The null check skips an event field left null.
        OnEnterAction?.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnExitAction?.Invoke();
    }
}
