/*
 * Tracks progress toward one element cost. The counter starts at zero with the cost as its
 * maximum, and each new value recomputes completion. For example, a cost of 3 is complete at a
 * value of 3 or more.
 */
using LogicEngine;
using UniRx;

public class ElementCounter
{
    public Element Element;
    public ReactiveProperty<int> CurrentVal = new ReactiveProperty<int>();
    public ReactiveProperty<int> MaxVal = new ReactiveProperty<int>();
    public ReactiveProperty<bool> IsComplete = new ReactiveProperty<bool>();

    public ElementCounter(ElementCost elementCost)
    {
        Element = elementCost.Element;
        CurrentVal.Value = 0;
        MaxVal.Value = elementCost.Cost;
    }

    public void SetCurrentVal(int newVal)
    {
        CurrentVal.Value = newVal;

        IsComplete.Value = CurrentVal.Value >= MaxVal.Value;
    }
}
