/*
 * Displays a token system in a main group and an optional additional group, keeping both in step
 * with the system's add, remove and power events. Optional filters drop ignored token types. When
 * an additional group exists, the filters put tokens matching an encounter effect in the main
 * group and the rest in the additional one. Encounter effects come from SetMaxData and are read
 * when the filters and handlers run. ShowEncounterEffects and HideEncounterEffects show or hide
 * the main group's entries for those effects.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UITokenSystemView : UIBaseDataView<TokenSystem>
{
    /// <summary>
    /// When true, token types in IgnoreTokenTypesList are filtered out of the main group and their
    /// add and remove events are skipped.
    /// </summary>
    public bool IgnoreTokenTypes;
    public List<ConditionTokenType> IgnoreTokenTypesList = new List<ConditionTokenType>();

    public UIConditionTokenGroup TokenGroup;
    public UIConditionTokenGroup AdditionalTokenGroup;

    /// <summary>
    /// Starts as an empty list, so the filters have a list to read before SetMaxData is called.
    /// </summary>
    private List<EncounterEffect> _encounterEffects = new List<EncounterEffect>();

    public override void InitData()
    {
        base.InitData();

        if (IgnoreTokenTypes)
        {
            TokenGroup?.AddVisibleByFilter(token => { return !IgnoreTokenTypesList.Contains(token.Type); }, false);
        }

        if (AdditionalTokenGroup != null)
        {
            // The filters read the field when they run, so a later SetMaxData changes which tokens
            // each group keeps.
            TokenGroup?.AddVisibleByFilter(token => { return _encounterEffects.Any(effect => effect.Token == token.Type); }, false);
            AdditionalTokenGroup?.AddVisibleByFilter((token) => { return !_encounterEffects.Any((effect) => effect.Token == token.Type); }, false);
        }

        TokenGroup?.CreateGroup(Data.Tokens);
        AdditionalTokenGroup?.CreateGroup(Data.Tokens);
    }

    internal override void DataEventsSubscribe()
    {
        base.DataEventsSubscribe();
        Data.Tokens.OnAddItem += OnTokenAdded;
        Data.Tokens.OnRemoveItem += OnTokenRemoved;
        Data.OnTokenPowerAdded += OnTokenPowerAdded;
        Data.OnTokenPowerRemoved += OnTokenPowerRemoved;
    }

    internal override void DataEventsUnsubscribe()
    {
        base.DataEventsUnsubscribe();
        Data.Tokens.OnAddItem -= OnTokenAdded;
        Data.Tokens.OnRemoveItem -= OnTokenRemoved;
        Data.OnTokenPowerAdded -= OnTokenPowerAdded;
        Data.OnTokenPowerRemoved -= OnTokenPowerRemoved;
    }

    private void OnTokenPowerRemoved(ConditionToken token, int power)
    {
        // Power changes refresh only the views bound to that exact token instance.
        TokenGroup?.ViewsList.Find(view => view.Data == token)?.Refresh();
        AdditionalTokenGroup?.ViewsList.Find(view => view.Data == token)?.Refresh();
    }

    private void OnTokenPowerAdded(ConditionToken token, int power)
    {
        TokenGroup?.ViewsList.Find(view => view.Data == token)?.Refresh();
        AdditionalTokenGroup?.ViewsList.Find(view => view.Data == token)?.Refresh();
    }

    private void OnTokenRemoved(ConditionToken token)
    {
        // Ignored types are skipped here just as they are on add.
        if(IgnoreTokenTypes && IgnoreTokenTypesList.Contains(token.Type))
        {
            return;
        }

        TokenGroup?.RemoveData(token);
        AdditionalTokenGroup?.RemoveData(token);
    }

    private void OnTokenAdded(ConditionToken token)
    {
        if (IgnoreTokenTypes && IgnoreTokenTypesList.Contains(token.Type))
        {
            return;
        }

        // An existing view of the same token type is rebound to the new token and shown instead of
        // adding a second view of that type.
        UIBaseDataView<ConditionToken> element = TokenGroup?.ViewsList.Find(v => v.Data.Type == token.Type);
        if (element == null)
        {
            element = TokenGroup?.AddItem(token);
        }
        else
        {
            element.SetData(token, true);
            element.Show();
        }

        // Progress views get the matching effect's cost as their max power; types with no matching
        // effect are flagged with RemoveInactiveProgress instead.
        if(element is UIConditionTokenProgressView tokenProgressView && _encounterEffects != null)
        {
            var effect = _encounterEffects.Find(effect => effect.Token == tokenProgressView.Data.Type);
            if (effect != null)
            {
                tokenProgressView.SetMaxPower(effect.Cost);
            }
            else
            {
                tokenProgressView.RemoveInactiveProgress = true;
            }
        }

        element = AdditionalTokenGroup?.ViewsList.Find(v => v.Data.Type == token.Type);
        if (element == null)
        {
            element = AdditionalTokenGroup?.AddItem(token);
        }
        else
        {
            element.SetData(token, true);
            element.Show();
        }
    }

    public void SetMaxData(List<EncounterEffect> encounterEffects)
    {
        _encounterEffects = encounterEffects;
    }

    public void ShowEncounterEffects()
    {
        if (_encounterEffects.IsNullOrEmpty())
        {
            return;
        }

        foreach (var encounterEffect in _encounterEffects)
        {
            ConditionTokenType tokenType = encounterEffect.Token;
            var view = TokenGroup?.ViewsList.Find(view => view.Data.Type == tokenType);
            if (view == null)
            {
                // Effects whose type has no view yet get a zero-power placeholder token with the
                // effect's cost as max power; existing views are simply shown.
                var token = new ConditionToken()
                {
                    Type = tokenType,
                    Power = 0
                };
                ((TokenGroup?.AddItem(token)) as UIConditionTokenProgressView)?.SetMaxPower(encounterEffect.Cost);
            }

            view?.Show();
        }
    }

    public void HideEncounterEffects()
    {
        if (_encounterEffects.IsNullOrEmpty())
        {
            return;
        }

        foreach (var encounterEffect in _encounterEffects)
        {
            ConditionTokenType tokenType = encounterEffect.Token;
            var view = TokenGroup?.ViewsList.Find(view => view.Data.Type == tokenType);
            if (view == null)
            {
                // Returns at the first effect without a view, so later effects in the list are not
                // checked.
                return;
            }

            // Only zero-power views, such as placeholders from ShowEncounterEffects, are hidden;
            // views holding power stay visible.
            if (view.Data.Power == 0)
            {
                view.Hide();
            }
        }
    }
}
