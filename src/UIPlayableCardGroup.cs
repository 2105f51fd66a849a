/*
 * Card group view fed by a reactive collection of card lists. The collection's first list builds
 * the initial group. Later additions and removals on the collection are forwarded to the base
 * group's AddData and RemoveData. The two subscriptions are held as disposables and released when
 * data events are unsubscribed.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN;
using UniRx;
using UnityEngine;
using VALSAFEN.UI;
using UnityEngine.Events;
using Object = System.Object;

public class UIPlayableCardGroup : UIBaseGroupView<PlayableCard>
{
    private ReactiveCollection<List<PlayableCard>> _observableDataList;
    private IDisposable _addObserver;
    private IDisposable _removeOBserver;

    /// <summary>
    /// Builds the group from the collection's first item, then follows adds
    /// and removes on the collection.
    /// </summary>
    public void CreateObservableGroup(ReactiveCollection<List<PlayableCard>> observableDataList)
    {
        _observableDataList = observableDataList;
        // MoveNext's result is not checked, so on an empty collection Current holds its default
        // value when passed to CreateGroup.
        var enumerator = _observableDataList.GetEnumerator();
        enumerator.MoveNext();
        CreateGroup(enumerator.Current);
    }
    
    internal override void DataEventsSubscribe()
    {
        base.DataEventsSubscribe();
        // Before CreateObservableGroup sets the collection, no observers are created and both
        // handles stay null, which the disposal below tolerates.
        _addObserver = _observableDataList?.ObserveAdd().Subscribe(OnAdd);
        _removeOBserver = _observableDataList?.ObserveRemove().Subscribe(OnRemove);
    }

    internal override void DataEventsUnsubscribe()
    {
        base.DataEventsUnsubscribe();
        _addObserver?.Dispose();
        _removeOBserver?.Dispose();
    }

    private void OnRemove(CollectionRemoveEvent<List<PlayableCard>> obj)
    {
        RemoveData(obj);
    }

    private void OnAdd(CollectionAddEvent<List<PlayableCard>> obj)
    {
        AddData(obj);
    }
}
