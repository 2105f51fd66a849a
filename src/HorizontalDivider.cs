/*
 * Places copies of the divider across the width of this RectTransform whenever the slider's range
 * changes, one copy per range step. Old copies are destroyed before new ones are made.
 */
#region

using System.Collections;
using System.Collections.Generic;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

#endregion

public class HorizontalDivider : MonoBehaviour
{
    public UISliderController SliderController;

    public GameObject Divider;

    RectTransform _rectTransform;

    readonly List<GameObject> _dividers = new List<GameObject>();

    void Awake()
    {
        _rectTransform = GetComponent<RectTransform>();

        SliderController.OnRangeChanged += OnRangeChanged;
    }

    void OnDestroy()
    {
        SliderController.OnRangeChanged -= OnRangeChanged;
    }

    void OnRangeChanged()
    {
        StartCoroutine(Divide());
    }

    IEnumerator Divide()
    {
        // The range and width are read after this yield, not inside the range-change event itself.
        yield return new WaitForUpdate();

        Divide(SliderController.GetRange());
    }

    public void Divide(int val)
    {
        Clear();

        for (var i = 0; i < val; i++)
        {
            GameObject go = Instantiate(Divider, transform, false);
            go.transform.localPosition = GetPosition(i);
            go.Show();
            _dividers.Add(go);
        }
    }

    Vector3 GetPosition(int i)
    {
        var width = _rectTransform.rect.width;
        var range = SliderController.GetRange();
        // Divider i sits at (i + 1) / range of the width. With range 4 and width 200, x is 50,
        // 100, 150 and 200, so the last divider lands on the right edge. A range of 0 creates no
        // dividers, because the loop in Divide never runs.
        return new Vector3((float) (i + 1) / range * width, 0, 0);
    }

    void Clear()
    {
        foreach (GameObject divider in _dividers)
        {
            Destroy(divider);
        }

        _dividers.Clear();
    }
}
