/*
 * Keeps a row of condition token views in the order their types hold in GameData.ConditionTokens,
 * re-sorting after the whole group is built and after each single add or removal.
 */
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;

public class UIConditionTokenGroup : UIBaseGroupView<ConditionToken>
{
    public override void CreateGroup(List<ConditionToken> dataList)
    {
        base.CreateGroup(dataList);
        
        SortingComparison = GetSortingComparison;
        
        SortItems();
    }

    public override UIBaseDataView<ConditionToken> AddItem(ConditionToken data)
    {
        var uiDataView = base.AddItem(data);
        
        SortItems();
        
        return uiDataView;
    }

    public override bool RemoveItem(ConditionToken data)
    {
        var removed = base.RemoveItem(data);
        
        SortItems();

        return removed;
    }

    private int GetSortingComparison(ConditionToken x, ConditionToken y)
    {
        var indexX = GameData.ConditionTokens.IndexOf(x.Type);
        var indexY = GameData.ConditionTokens.IndexOf(y.Type);

        // The difference of list positions decides the order: types at positions 2 and 5 give -3,
        // so x sorts first.
        return indexX - indexY;
    }

    public override void SortItems()
    {
        base.SortItems();
    }
}
