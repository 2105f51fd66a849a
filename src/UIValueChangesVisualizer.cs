/*
 * Spawns a popup at a given position showing how much an integer changed. For example, 5 to 8
 * shows 3 and 8 to 5 shows -3. Equal values or a missing prefab produce nothing.
 */
using static VALSAFEN.GM;
using VALSAFEN.UI;
using UnityEngine;

public class UIValueChangesVisualizer : UIBaseElement
{
    #region Fields

    public GameObject ValueChangePrefab;

    #endregion

    #region Updates

    private UIBaseDataView  _objView;

    #endregion

    #region Methods

    public void ValueChanged(UIBaseDataView dataView, int oldValue, int newValue, Vector2 pos)
    {
        if(oldValue == newValue)
            return;

        int diff = newValue - oldValue;
        ShowChange(diff, dataView, pos);

    }

    private void ShowChange(int diff, UIBaseDataView dataView, Vector2 pos)
    {
        if(ValueChangePrefab == null)
            return;


        // Each change creates a new element under this transform, and _objView keeps only the most
        // recent one.
        _objView = UIManager.CreateElementFromPrefab(ValueChangePrefab, transform)?.GetComponent<UIBaseDataView>();

        if(_objView == null)
            return;

        _objView.transform.position = pos;
        _objView.SetData(diff);
    }

    #endregion
}
