/*
 * Holds the records passed around when cards and spells are played. SpellScheme tracks how much of
 * each element a spell needs, with one ElementCounter per element cost of its spell type. Adding
 * or removing an element clamps the counter, recomputes IsComplete and raises the static
 * OnSpellSchemeUpdated event shared by all schemes.
 */
using LogicEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

public class PlayCardData
{
    public PlayableCard Card;
    public BaseEntity Owner;
    public SpellScheme Target;

    public bool IsValid
    {
        // A play is valid only when card, owner and target scheme are all set.
        get { return Card != null && Owner != null && Target != null; }
    }

    public bool CountThisPlay = true;
}

public class PlaySpellData
{
    public SpellType Spell;
    public BaseEntity Owner;
    public BaseEntity Target;

    /// <summary>
    /// These casts give null when the owner is of the other kind.
    /// </summary>
    public Mage Mage => Owner as Mage;
    public EncounterEntity EncounterEntity => Owner as EncounterEntity;

    public SpellTargetData GetTargetData(BaseEntity target)
    {
        return SpellTargetDatas.Find(data => data.Target == target);
    }

    public List<BaseEntity> Targets = new List<BaseEntity>();
    public List<SpellTargetData> SpellTargetDatas = new List<SpellTargetData>();
}

public class SpellScheme
{
    public ReactiveCollection<PlayableCard> Cards = new ReactiveCollection<PlayableCard>();
    public ReactiveCollection<ElementCounter> ElementCounters = new ReactiveCollection<ElementCounter>();

    List<ElementCounter> ElementCountersList => ElementCounters.ToList();
    public ReactiveProperty<bool> IsComplete = new ReactiveProperty<bool>();

    public SpellType SpellType;
    public BaseEntity Owner;

    public SpellScheme(BaseEntity owner, SpellType spellType)
    {
        Owner = owner;
        SpellType = spellType;

        foreach (ElementCost cost in spellType.ElementCosts)
        {
            ElementCounters.Add(new ElementCounter(cost));
        }
    }

    public void AddElement(ElementCost elementCost)
    {
        // An element with no counter changes nothing, but completion is still recomputed and the
        // event still fires.
        ElementCounter counter = ElementCounters.ToList().Find(c => c.Element == elementCost.Element);
        if (counter != null)
        {
            int currentVal = counter.CurrentVal.Value + elementCost.Cost;
            // The sum is clamped to 0..MaxVal, so excess is dropped: current 2 plus cost 3 with
            // maximum 4 gives 4.
            currentVal = Math.Min(Math.Max(0, currentVal), counter.MaxVal.Value);

            counter.SetCurrentVal(currentVal);
        }

        SetIsComplete();
    }

    public void RemoveElement(ElementCost elementCost)
    {
        ElementCounter counter = ElementCounters.ToList().Find(c => c.Element == elementCost.Element);
        if (counter != null)
        {
            int currentVal = counter.CurrentVal.Value - elementCost.Cost;
            currentVal = Math.Min(Math.Max(0, currentVal), counter.MaxVal.Value);

            counter.SetCurrentVal(currentVal);
        }

        SetIsComplete();
    }

    void SetIsComplete()
    {
        // Every cost's counter must be complete; a missing counter counts as incomplete, and a
        // spell type with no element costs leaves the result false.
        bool isComplete = false;
        foreach (ElementCost cost in SpellType.ElementCosts)
        {
            isComplete = ElementCountersList.Find(counter => counter.Element == cost.Element)?.IsComplete.Value ?? false;
            if (!isComplete)
                break;
        }

        IsComplete.Value = isComplete;

        OnSpellSchemeUpdated?.Invoke(this);
    }

    public bool CanAddCard(CardType cardType)
    {
        foreach (ElementCost elementCost in cardType.ElementCosts)
        {
            ElementCounter counter = ElementCounters.ToList().Find(c => c.Element == elementCost.Element);
            if (counter == null)
            {
                return false;
            }

            // Every cost of the card needs that much room left on its counter: maximum 4, current
            // 3 and cost 2 is rejected; a card with no costs always fits.
            if (elementCost.Cost > counter.MaxVal.Value - counter.CurrentVal.Value)
                return false;
        }

        return true;
    }

    public override string ToString()
    {
        return $"{SpellType}";
    }
    public static Action<SpellScheme> OnSpellSchemeUpdated;
}
