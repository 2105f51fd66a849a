/*
 * Extends the standalone input module to follow which object is under the left mouse pointer each
 * frame. When that object changes, it fires an exit callback for the old object and then an enter
 * callback for the new one.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class StandaloneInputModuleV2 : StandaloneInputModule {
    public Action<GameObject> OnPointerExit;
    public Action<GameObject> OnPointerEnter;

    GameObject objectUnderPointer;
    private GameObject _prevGameObjectUnderPointer;
    private GameObject _currentGameObjectUnderPointer;
     
    public GameObject GameObjectUnderPointer(int pointerId) {
        PointerEventData data = GetLastPointerEventData(pointerId);
        // Without event data for this pointer, the object found last time is returned again.
        if (data != null)
            objectUnderPointer = data.pointerCurrentRaycast.gameObject;
        return objectUnderPointer;
    }

    void Update()
    {
        _currentGameObjectUnderPointer = GameObjectUnderPointer();

        // Exit receives the object that is being left before the stored value is replaced, and
        // enter receives the new one. Either can be null when the pointer moves onto or off empty
        // space.
        if (_prevGameObjectUnderPointer != _currentGameObjectUnderPointer)
        {
            OnPointerExit?.Invoke(_prevGameObjectUnderPointer);
            _prevGameObjectUnderPointer = _currentGameObjectUnderPointer;
            OnPointerEnter?.Invoke(_currentGameObjectUnderPointer);
        }
    }
    
    public GameObject GameObjectUnderPointer() {
        return GameObjectUnderPointer(kMouseLeftId);
    }
} 
