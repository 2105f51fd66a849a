/*
 * Card view for a discovered condition token. It shows the token type's icon and name, and a
 * description whose placeholders are filled from the token type's parameters, then marks the
 * card's entries as seen. Protection tokens also get an inline icon of the condition they guard
 * against, through the token placeholder.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using System.Collections.Generic;
using UnityEngine;

public class UITokenDiscoveryCardView : UIBaseDataView<TokenDiscoveryCard>
{
    public UIImageView Icon;
    public UITextView Name;
    public UITextView Description;
    /// <summary>
    /// Read from Data on each use, so it reflects the card currently bound.
    /// </summary>
    private ConditionTokenType _tokenType => Data.TokenType;


    public override void InitData()
    {
        base.InitData();
        Icon.Show();
        Description.Show();
        Icon.SetID(_tokenType.ID);

        Name.SetID(_tokenType.Name_TagID);


        // Placeholder values are supplied as functions. Rounds and days resolve to empty text,
        // power and power_1 both use the first parameter, power_2 through power_8 use the
        // following ones, and power_max reuses the second. An index beyond the parameter count
        // yields an empty string: with parameters 4 and 10, power is 4, power_max is 10 and
        // power_3 is empty.
        Dictionary<string, System.Func<string>> dictionary = new()
        {
            { "rounds", () => "" },
            { "days", () => "" },
            { "power", () => _tokenType.Params.Count > 0 ? _tokenType.Params[0].ToString() : "" },
            { "power_1", () => _tokenType.Params.Count > 0 ? _tokenType.Params[0].ToString() : "" },
            { "power_2", () => _tokenType.Params.Count > 1 ? _tokenType.Params[1].ToString() : "" },
            { "power_3", () => _tokenType.Params.Count > 2 ? _tokenType.Params[2].ToString() : "" },
            { "power_4", () => _tokenType.Params.Count > 3 ? _tokenType.Params[3].ToString() : "" },
            { "power_5", () => _tokenType.Params.Count > 4 ? _tokenType.Params[4].ToString() : "" },
            { "power_6", () => _tokenType.Params.Count > 5 ? _tokenType.Params[5].ToString() : "" },
            { "power_7", () => _tokenType.Params.Count > 6 ? _tokenType.Params[6].ToString() : "" },
            { "power_8", () => _tokenType.Params.Count > 7 ? _tokenType.Params[7].ToString() : "" },
            { "power_max", () => _tokenType.Params.Count > 1 ? _tokenType.Params[1].ToString() : "" },
            { "token",      () => GetTokenIconName() },
        };
        Description.SetID(_tokenType.Description_TagID, dictionary);

        // Runs after the view is filled, each time data is initialized.
        Data.UserSawAllEntries();
    }

    private string GetTokenIconName()
    {
        // Maps each listed protection token to its base condition, whose icon is used in the tag.
        var equivalentTokens = new Dictionary<ConditionTokenType, ConditionTokenType>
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

        if (equivalentTokens.ContainsKey(_tokenType))
        {
            string iconName = equivalentTokens[_tokenType].EditorObjectName;
            // The icon tag is built from the lowercased editor object name of the base condition.
            // Tokens without an entry get an empty string and no icon.
            return $"<icon_token_{iconName.ToLower()}>";
        }
        else
        {
            return "";
        }
    }

    public override void Hide()
    {
        base.Hide();
        Icon?.Hide();
        Description?.Hide();
    }
}
