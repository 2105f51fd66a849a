/*
 * Shows a condition token type: its icon, localized name and description, prefab and rule list,
 * plus a tooltip whose text placeholders are filled from the type's parameters. InitData builds
 * the placeholder table that OnTooltipShow later hands to both text tooltips, so tooltips rely on
 * InitData having run with non-null data. SetValue draws the value as a row of repeated icons in a
 * nested group.
 */
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UIConditionTokenTypeView : UIBaseDataView<ConditionTokenType>
{
    public UIImageView Icon;
    public UITextView Name;
    public UITextView Description;
    public UIImageView RemoveIcon;
    public UIPrefabView PrefabView;
    public UITextView PowerText;
    public UIConditionTokenTypeGroup TokenTypeGroup;
    public UITokenRuleGroupView RulesGroup;
    
    private Dictionary<string, System.Func<string>> _variables;

    /// <summary>
    /// The nested group is rebuilt with one copy of this type per unit of the absolute value. A
    /// negative value, such as -2, gives two copies that each show the remove icon.
    /// </summary>
    public override void SetValue(int val)
    {
        base.SetValue(val);

        PowerText?.SetValue(val);

        if (TokenTypeGroup != null)
        {
            var count = Mathf.Abs(val);
            TokenTypeGroup.DestroyGroup();
            for (int i = 0; i < count; i++)
            {
                var view = (UIConditionTokenTypeView)TokenTypeGroup?.AddItem(Data);
                view?.RemoveIcon?.SetVisible(val < 0);
            }
            
        }
    }

    public override void InitData()
    {
        base.InitData();
        if (Data == null)
        {
            return;
        }

        Icon?.SetID(Data.ID);
        
        Name?.SetID(Data.Name_TagID);
        
        Description?.SetID(Data.Description_TagID);
        
        PrefabView?.SetID(Data.ID);
        
        RulesGroup?.SetDataList(Data.Rules);
        
        // Each entry is evaluated when the tooltip resolves it, so it reads Params at that moment.
        // power and power_1 both give the first parameter, power_max gives the second, and rounds
        // and days give empty text. With Params [3, 6], power is 3, power_max is 6 and power_3 is
        // empty.
        _variables = new Dictionary<string, System.Func<string>>()
        {
            { "rounds", () => "" },
            { "days", () => "" },
            { "power", () => GetParam(0) },
            { "power_1", () => GetParam(0) },
            { "power_2", () => GetParam(1) },
            { "power_3", () => GetParam(2) },
            { "power_4", () => GetParam(3) },
            { "power_5", () => GetParam(4) },
            { "power_6", () => GetParam(5) },
            { "power_7", () => GetParam(6) },
            { "power_8", () => GetParam(7) },
            { "power_max", () => GetParam(1) },
            { "token", () => GetTokenIconName() },
        };
    }

    /// <summary>
    /// An index past the end of Params yields empty text rather than an error.
    /// </summary>
    private string GetParam(int index)
    {
        return Data.Params.Count > index ? Data.Params[index].ToString() : "";
    }
    
    /// <summary>
    /// Only protection types produce text. Each maps to its base token type, whose lowercased
    /// editor name forms an inline icon tag, so a name Fire gives &lt;icon_token_fire&gt;. Any
    /// other type gives empty text.
    /// </summary>
    private string GetTokenIconName()
    {
        var names = new Dictionary<ConditionTokenType, ConditionTokenType>()
        {
            { GameData.ConditionTokens_Obj.BlindnessProtection, GameData.ConditionTokens_Obj.Blindness },
            { GameData.ConditionTokens_Obj.PoisonProtection, GameData.ConditionTokens_Obj.Poison },
            { GameData.ConditionTokens_Obj.ConfusionProtection, GameData.ConditionTokens_Obj.Confusion },
            { GameData.ConditionTokens_Obj.DamageProtection, GameData.ConditionTokens_Obj.Damage },
            { GameData.ConditionTokens_Obj.FearProtection, GameData.ConditionTokens_Obj.Fear },
            { GameData.ConditionTokens_Obj.FireProtection, GameData.ConditionTokens_Obj.Fire },
            { GameData.ConditionTokens_Obj.FrostProtection, GameData.ConditionTokens_Obj.Frost },
            { GameData.ConditionTokens_Obj.InfectionProtection, GameData.ConditionTokens_Obj.Infection },
        };

        if (names.ContainsKey(Data))
        {
            var name = names[Data].EditorObjectName;
            return "<icon_token_" + name.ToLower() + ">";
        }

        return "";
    }

    public override void OnTooltipShow(UIBaseTooltipTarget t)
    {
        base.OnTooltipShow(t);
        
        if (Data == null)
        {
            return;
        }
        
        // The tooltip receives the raw type, a text tooltip carrying the discovery card, and a
        // multi-text tooltip; both text forms share the placeholder table.
        Tooltip.SetData(Data);
        Tooltip.SetData(
            new TextTooltip()
            {
                HeaderID = Data.Name_TagID,
                DescriptionID = Data.Description_TagID,
                Variables = _variables,
                DiscoveryCard = GM.DiscoveryManager.GetDiscoveryCard(Data)
            });
        Tooltip.SetData(
            new MultiTextTooltip()
            {
                HeaderID = Data.Name_TagID,
                DescriptionID = Data.Description_TagID,
                Variables = _variables
            }
        );
    }
}
