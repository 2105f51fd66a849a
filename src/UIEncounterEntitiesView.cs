/*
 * Keeps a participant count and two lists in sync with reactive collections: enemies from an
 * entity collection and party members from a party collection. Each SetData builds its group from
 * the current contents, then subscribes to add and remove events so that later changes update the
 * group and the total count. For party members, those changes also toggle the middle section.
 */
using System.Linq;
using LogicEngine;
using VALSAFEN.UI;
using Sirenix.OdinInspector;
using VALSAFEN;
using System;
using DeExtensions;
using UniRx;
using UnityEngine;


public class UIEncounterEntitiesView : MonoBehaviour
{
    public UITextView CountText;
    public UIEncounterBaseEntityGroup EncounterEntityGroup;
    public UIIPartyMemberGroup PartyMemberGroup;
    public GameObject MiddlePartObject;

    private ReactiveCollection<IPartyMember> _partyMembers;

    public void SetData(ReactiveCollection<BaseEntity> entities)
    {       
        // Only Enemy entities are listed. The same test becomes the group's add filter, because
        // OnAdd forwards every entity added to the collection.
        EncounterEntityGroup.CreateGroup(entities.Where(entity => entity is Enemy).ToList());
        EncounterEntityGroup.CanAddDataFilter = entity => entity is Enemy;

        entities.ObserveAdd().Subscribe(OnAdd);
        entities.ObserveRemove().Subscribe(OnRemove);
        SetCount();
    }

    private void SetCount()
    {
        // The shown number is the sum of both groups, for example 3 enemies plus 2 party members
        // shows 5.
        var count = EncounterEntityGroup.DataList.Count + PartyMemberGroup.DataList.Count;
        CountText?.SetValue(count);
    }

    public void SetData(ReactiveCollection<IPartyMember> entities)
    {
        _partyMembers = entities;
        PartyMemberGroup.CreateGroup(_partyMembers.ToList());

        _partyMembers.ObserveAdd().Subscribe(OnAdd);
        _partyMembers.ObserveRemove().Subscribe(OnRemove);
        SetCount();

        CheckVisibility();
    }

    private void CheckVisibility()
    {
        // Depends on _partyMembers, which is set only by the party SetData; that is why it is
        // called only from the party paths.
        if(_partyMembers.Count == 0)
        {
            MiddlePartObject.Hide();
            return;
        }

        MiddlePartObject.Show();
    }

    void OnRemove(CollectionRemoveEvent<IPartyMember> obj)
    {
        PartyMemberGroup.RemoveData(obj.Value);
        SetCount();
        CheckVisibility();
    }

    void OnAdd(CollectionAddEvent<IPartyMember> obj)
    {         
        PartyMemberGroup?.AddData(obj.Value);
        SetCount();
        CheckVisibility();
    }

    void OnRemove(CollectionRemoveEvent<BaseEntity> obj)
    {       
        EncounterEntityGroup?.RemoveData(obj.Value);
        SetCount();
    }

    void OnAdd(CollectionAddEvent<BaseEntity> obj)
    {         
        EncounterEntityGroup?.AddData(obj.Value);
        SetCount();
    }
}
