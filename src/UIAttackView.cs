/*
 * Shows an enemy attack's spell and a row of preparation pips, one per point of
 * MaxPreparationTime. InitData rebuilds the pips from a prefab under IndicatorsContent, destroying
 * any old ones. A subscription to CurrentPreparationTime shows the view and updates which pips are
 * lit on each change.
 */
using System.Collections.Generic;
using DG.Tweening;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UIAttackView : UIBaseDataView<EncounterEntityAttack>
{
    public UISpellTypeView SpellTypeView;

    public GameObject PreparationIndicatorPrefab;
    public Transform IndicatorsContent;

    List<UIAttackPreparationIndicator> _indicators = new List<UIAttackPreparationIndicator>();

    public override void InitData()
    {
        base.InitData();

        if(Data == null)
        {
            return;
        }

        CreateIndicators();

        SpellTypeView?.SetData(Data.Attack?.Spell);
    }

    internal override void DataEventsSubscribe()
    {
        base.DataEventsSubscribe();

        Data.CurrentPreparationTime.OnChanged += OnPreparationChange;
    }

    internal override void DataEventsUnsubscribe()
    {
        base.DataEventsUnsubscribe();

        Data.CurrentPreparationTime.OnChanged -= OnPreparationChange;
    }

    void OnPreparationChange(Observable<int> obj, int oldVal, int newVal)
    {
        Show();
        UpdateIndicators();
    }

    void UpdateIndicators()
    {
        if(_indicators.IsNullOrEmpty())
        {
            return;
        }

        // Pip i is lit when the current time is at least i-1. So a current time of 0 lights pip 1,
        // and a current time of 2 lights pips 1 to 3.
        for (int i = 1; i <= Data.MaxPreparationTime; i++)
        {
            var ind = _indicators[i-1];
            var active = Data.CurrentPreparationTime.Value >= (i-1);
            ind.SetActive(active);
        }
    }

    void CreateIndicators()
    {
        DestroyIndicators();

        if(Data == null)
        {
            return;
        }

        // With no preparation time, no pips are made and this method does not show the view.
        if(Data.MaxPreparationTime < 1)
        {
            return;
        }

        for (int i = 1; i <= Data.MaxPreparationTime; i++)
        {
            var ind = CreateIndicator();
            // Starts with only the first pip lit, matching a current time of 0.
            ind.SetActive(i == 1);
            _indicators.Add(ind);
        }

        Show();
    }

    void DestroyIndicators()
    {
        foreach (var ind in _indicators)
        {
            Destroy(ind.gameObject);
        }
        _indicators.Clear();
    }

    UIAttackPreparationIndicator CreateIndicator()
    {
        var go = Instantiate(PreparationIndicatorPrefab, Vector3.zero, Quaternion.identity, IndicatorsContent);
        // Reset after parenting so the pip sits at the container's origin.
        go.transform.localPosition = Vector3.zero;
        return go.GetComponent<UIAttackPreparationIndicator>();
    }
}
