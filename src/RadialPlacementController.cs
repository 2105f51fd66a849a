/*
 * Lays out the active children of this transform along an arc between MinAngle and MaxAngle,
 * scaled per axis by CircleScale and fDistance. It can also rotate each child to its angle. The
 * layout is rebuilt on enable, on every inspector change and whenever RotationAngle is set, and
 * setting RotationAngle then reports the new angle through OnRotationChanged.
 */
using System;
using UnityEngine;


public class RadialPlacementController : MonoBehaviour
{
    public Vector2 CircleScale = Vector2.one;
    
    public bool AlignByCenter = false;
    public bool AlignBySides = false;

    public bool ApplyRotation = false;
    
    public float fDistance;
    
    [Range(0, 360)] public float MinAngle = 0f;
    [Range(0, 360)] public float MaxAngle;
    [Range(0, 360)] public float StartAngle;
    
    public Action<float> OnRotationChanged;
    
    private float _rotationAngle;
    
    public float RotationAngle
    {
        get => _rotationAngle;
        set
        {
            _rotationAngle = value;
            
            // The layout is rebuilt before listeners are told, so listeners already see children
            // at their new positions.
            UpdateLayout();
            
            OnRotationChanged?.Invoke(_rotationAngle);
        }
    }
    protected void OnEnable()
    {
        UpdateLayout();
    }

    protected void OnValidate()
    {
        UpdateLayout();
    }

    public void UpdateLayout()
    {
        if (transform.childCount == 0) return;
        
        int childCount = 0;

        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
                childCount++;
        }

        if (AlignBySides)
        {
            // An extra slot pads the spacing. For example, 3 active children with AlignBySides
            // over 0 to 180 give a step of 180 / 4 = 45 degrees.
            childCount += 1;
        }

        float step = (MaxAngle - MinAngle) / childCount;
       
        float angle = MinAngle + StartAngle;
        if (AlignByCenter)
        {
            // Skipping the first step moves the children off the start edge. With the 45-degree
            // step above, the angles become 45, 90 and 135 instead of 0, 45 and 90.
            angle = MinAngle + StartAngle + step ;
        }
        
        
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            
            // Inactive children were not counted and are skipped here too, so they take no slot.
            if (!child.gameObject.activeSelf || child == null)
                continue;
           
            float rad = angle + _rotationAngle;
            Vector3 pos = new Vector3(Mathf.Cos(rad * Mathf.Deg2Rad), Mathf.Sin(rad * Mathf.Deg2Rad), 0);
            // Multiplying by the Vector2 scale works on x and y separately, which makes the circle
            // elliptical when CircleScale.x differs from CircleScale.y; the result has z = 0.
            child.localPosition = pos * CircleScale * fDistance;

            if (ApplyRotation)
            {
                child.localRotation = Quaternion.Euler(new Vector3(0, 0, rad));
            }

            angle += step;
        }
    }
}
