/*
 * Shows a condition token's power as a row of token slots plus a progress bar against a maximum.
 * SetTokenType and SetStat store the type and stat that later slots are built with, and
 * SetMaxPower sizes the row to the maximum. InitData, through SetValue and SetCurrentValue, then
 * switches the first power slots to active. ShowModifiers and ShowPotential run only once a stat
 * is set: the first marks slots gained or lost through modifier traits, and the second adds
 * placeholder slots up to the stat's potential.
 */
using System.Collections.Generic;
using System.Linq;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

/// <summary>
/// One slot in the row, holding an inactive and an active token view with overlay images for the
/// potential, removed and added states.
/// </summary>
public class UIConditionTokenProgressElementView : UIBaseDataView<ConditionTokenType>
{
    public UIConditionTokenTypeView InActiveToken;
    public UIConditionTokenTypeView ActiveToken;
    public UIImageView Potential;
    public UIImageView Removed;
    public UIImageView Added;
    
    public override void InitData()
    {
        base.InitData();
        
        InActiveToken?.SetData(Data);
        ActiveToken?.SetData(Data);
        
        Potential?.Hide();
        Removed?.Hide();
        Added?.Hide();
    }

    /// <summary>
    /// Points the active token at the stat's own token type and both icons at the stat's ID, then
    /// hides all three overlays. It runs the base InitData rather than this class's, so the
    /// inactive token keeps the data it had and only its icon changes.
    /// </summary>
    public void SetStat(StatType statType)
    {
        base.InitData();

        InActiveToken?.Icon?.SetID(statType.ID);

        ActiveToken?.SetData(statType.TokenType);
        
        ActiveToken?.Icon?.SetID(statType.ID);

        Potential?.Hide();
        Removed?.Hide();
        Added?.Hide();
    }

    /// <summary>
    /// Turns the slot into a bare placeholder: both tokens and the removed and added marks are
    /// hidden, and only the potential image is shown.
    /// </summary>
    public void SetPotential()
    {
        InActiveToken?.Hide();
        ActiveToken?.Hide();
        
        Removed?.Hide();
        Added?.Hide();

        Potential?.Show();
    }

    public void SetRemoved(bool removed = true)
    {
        Removed?.SetVisible(removed);
    }
    public void SetAdded(bool added = true)
    {
        Added?.SetVisible(added);
    }
}

public class UIConditionTokenProgressView : UIConditionTokenView
{
    [AutoReference]
    public UIStatView StatView;
    public UITextView MaxPowerText;
    public UISliderController ProgressBar;
    public UIImageFillView ProgressFill;
    public GameObject TokenPrefab;
    public GameObject PotentialPrefab;
    public GameObject ActiveBackground;
    public GameObject Content;
    public bool UseReduce;
    public bool RemoveInactiveProgress;

    /// <summary>
    /// Token slots in display order; the slot at index i is active while i is below the current
    /// power.
    /// </summary>
    public List<UIConditionTokenProgressElementView> Elements = new List<UIConditionTokenProgressElementView>();
    public List<UIConditionTokenProgressElementView> PotentialElements = new List<UIConditionTokenProgressElementView>();

    /// <summary>
    /// Zero means no maximum has been set, which InitData uses to hide the bar, the fill and the
    /// max text.
    /// </summary>
    private int _maxPower = 0;
    private int _currPower => Data?.Power ?? 0;
    private ConditionTokenType _tokeType = null;
    private Stat _stat = null;
    private StatType _statType => _stat?.Type;

    /// <summary>
    /// Sizes Elements to exactly the maximum by appending inactive slots or destroying slots from
    /// the end. With 2 slots and a maximum of 5 it creates 3; with 5 slots and a maximum of 2 it
    /// destroys the last 3. New slots stay inactive until SetCurrentValue switches them on.
    /// </summary>
    public void SetMaxPower(int maxSize)
    {
        _maxPower = maxSize;

        ProgressBar?.Show();
        ProgressFill?.Show();
        MaxPowerText?.Show();

        // The slider range runs from 0 to the max power; the fill uses the real
        // ratio, e.g. power 3 of max 6 fills 0.5.
        ProgressBar?.SetRange(0, _maxPower);
        ProgressBar?.SetValue(_currPower);
        ProgressFill?.SetValue((float)_currPower / (float)_maxPower);

        MaxPowerText?.SetValue(_maxPower);

        if (TokenPrefab == null)
        {
            return;
        }

        var toCreate = _maxPower - Elements.Count;

        if (toCreate > 0)
        {
            for (int i = 0; i < toCreate; i++)
            {
                var element = CreateElement(TokenPrefab);
                element.SetData(_tokeType);

                if (_statType != null)
                {
                    element.SetStat(_statType);
                }

                element.ActiveToken.SetVisible(false);
                element.InActiveToken.SetVisible(true);

                Elements.Add(element);
            }
        }
        else if (toCreate < 0)
        {
            for (int i = toCreate; i < 0; i++)
            {
                var last = Elements.Last();
                last.SetData(null);
                last.Destroy();

                Elements.Remove(last);
            }
        }
    }

    public void ShowModifiers()
    {
        if (_stat == null)
        {
            return;
        }

        // Every stat change from the stat's modifier traits that targets this stat's type.
        var statChange = _stat.ModifierTraits.SelectMany(trait => trait.ChangeStat).Where(stat => stat.Type == _statType);

        var delta = statChange.Where(stat => stat.Value > 0).Sum(stat => stat.Value);
        var lose = -statChange.Where(stat => stat.Value < 0).Sum(stat => stat.Value);

        // Slots to show are the current value plus gains, capped at the stat's potential.
        var showCount = _stat.Value + delta;

        if (showCount > _stat.Potential)
        {
            showCount = _stat.Potential;
        }

        if (TokenPrefab == null)
        {
            return;
        }

        var addCount = showCount - Elements.Count;

        for (int add = 0; add < addCount; add++)
        {
            if (add < _stat.Potential)
            {
                var element = CreateElement(TokenPrefab);
                element.SetData(_tokeType);

                if (_statType != null)
                {
                    element.SetStat(_statType);
                }

                element.ActiveToken.SetVisible(false);
                element.InActiveToken.SetVisible(true);

                Elements.Add(element);
            }
        }

        for (int i = 0; i < Elements.Count; i++)
        {
            // With value 3, gains 2 and losses 1, five slots are shown. Index 4 is marked removed
            // (4 >= 3+2-1), and indexes 3 and 4 are marked added (>= 3).
            Elements[i].SetRemoved(i >= _stat.Value + delta - lose);
            Elements[i].SetAdded(i >= _stat.Value);
        }
    }

    public void ShowPotential()
    {
        if (_stat == null)
        {
            return;
        }

        ClearPotential();

        var plusBonus = _stat.ModifierTraits.SelectMany(trait => trait.ChangeStat)
            .Where(stat => stat.Type == _statType)
            .Where(stat => stat.Value > 0).Sum(stat => stat.Value);
        // Placeholders fill the gap between the potential and the value plus positive bonuses:
        // potential 6, value 3 and bonus 1 give 2.
        var addCount = _stat.Potential - (_stat.Value + plusBonus);

        if (TokenPrefab == null)
        {
            return;
        }

        if (addCount > 0)
        {
            for (int add = 0; add < addCount; add++)
            {
                var element = CreateElement(TokenPrefab);
                element.SetPotential();

                PotentialElements.Add(element);
            }
        }
        else
        {
            for (int remove = addCount; remove < 0; remove++)
            {
                if (PotentialElements.Count != 0)
                {
                    var last = PotentialElements.Last();
                    last.SetData(null);
                    last.Destroy();

                    PotentialElements.Remove(last);
                }
            }
        }
    }

    private UIConditionTokenProgressElementView CreateElement(GameObject prefab)
    {
        var element = GM.UIManager.CreateElementFromPrefab(prefab);
        element.gameObject.transform.SetParent(Content.transform);
        element.transform.localPosition = Vector3.zero;
        element.transform.localScale = Vector3.one;

        if (element == null)
        {
            return null;
        }

        return element.GetComponent<UIConditionTokenProgressElementView>();
    }

    public override void Destroy()
    {
        ClearElements();
        ClearPotential();

        base.Destroy();
    }

    private void ClearElements()
    {
        foreach (var element in Elements)
        {
            element.Destroy();
        }

        Elements.Clear();
    }

    private void ClearPotential()
    {
        foreach (var element in PotentialElements)
        {
            element.Destroy();
        }

        PotentialElements.Clear();
    }

    /// <summary>
    /// The base InitData fills the power text and the group, and SetValue then overwrites the power
    /// text with the possibly reduced value. Within this class SetValue(int) binds to the private
    /// method below, not the inherited public one.
    /// </summary>
    public override void InitData()
    {
        base.InitData();

        if (Data == null)
        {
            SetValue(0);

            return;
        }

        SetTokenType(Data.Type);

        var power = Data.Power;
        
        SetValue(power);

        if (_maxPower == 0)
        {
            ProgressBar?.Hide();
            ProgressFill?.Hide();
            MaxPowerText?.Hide();
        }
    }

    /// <summary>
    /// With UseReduce the count shown is what remains below the maximum: a maximum of 5 and power 2
    /// show 3.
    /// </summary>
    private void SetValue(int power)
    {
        if (!UseReduce)
        {
            SetCurrentValue(power);

            return;
        }

        SetCurrentValue(_maxPower - power);
    }

    /// <summary>
    /// Grows Elements to at least power slots and shrinks them only through RemoveInactiveProgress.
    /// After that, the first power slots are active and the rest are inactive.
    /// </summary>
    private void SetCurrentValue(int power)
    {
        PowerText?.SetValue(power);
        ProgressBar?.SetValue(power);
        if (_maxPower == 0)
        {
            ProgressFill?.SetValue(0);
        }
        else
        {
            ProgressFill?.SetValue((float)power / (float)_maxPower);
        }
        
        ActiveBackground?.SetVisible(power != 0);

        if (TokenPrefab == null)
        {
            return;
        }

        if (Elements.Count < power)
        {
            var toCreate = power - Elements.Count;
            for (int i = 0; i < toCreate; i++)
            {
                var element = CreateElement(TokenPrefab);
                element.SetData(_tokeType);

                if (_statType != null)
                {
                    element.SetStat(_statType);
                }

                Elements.Add(element);
            }
        }

        // Destroyed slots are collected and removed after the loop, since removing them while
        // indexing would skip the next slot.
        List<UIConditionTokenProgressElementView> removed = new List<UIConditionTokenProgressElementView>();
        for (int i = 0; i < Elements.Count; i++)
        {
            var element = Elements[i];

            element.ActiveToken.SetVisible(i < power);
            element.InActiveToken.SetVisible(i >= power);

            // Only slots that are both inactive and beyond the maximum are dropped: with a maximum
            // of 3, five slots and power 2, indexes 3 and 4 are removed and index 2 stays
            // inactive.
            if (RemoveInactiveProgress && i >= power && i >= _maxPower)
            {
                removed.Add(element);
                element.Destroy();
            }
        }

        Elements.RemoveAll(view => removed.Contains(view));
    }

    public void SetTokenType(ConditionTokenType conditionTokenType)
    {
        _tokeType = conditionTokenType;
    }

    /// <summary>
    /// The stat must be non-null, since its type is read here; slots created later take it up
    /// through _statType.
    /// </summary>
    public void SetStat(Stat stat)
    {
        _stat = stat;
        StatView?.SetData(_stat);
        TokenTypeView?.SetData(stat.Type.TokenType);
    }
}
