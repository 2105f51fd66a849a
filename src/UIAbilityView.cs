/*
 * Fills an ability's icon, name, corrected-object view, duration or power numbers and chance
 * marker from its Data. It builds one placeholder table and uses it for both the name text and the
 * tooltip. InitData builds that table first, so OnTooltipShow depends on InitData having run with
 * non-null Data. Abilities that add a trait show their power as days, abilities that add an
 * environmental effect show it as rounds, and all other abilities show plain power values.
 */
using System.Collections.Generic;
using LogicEngine;
using static LogicEngine.GameData;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UIAbilityView : UIBaseDataView<Ability>
{
    public UIImageView Icon;

    public UITextView Name;

    public UIAbilityObjectView ObjectView;
    public UIBaseView PowerView;
    public UIBaseView PowerMaxView;
    public GameObject DurationPanel;

    public UITextView DurationView;
    public Sprite Days;
    public Sprite Rounds;

    public UIImageView DurationIcon;

    public UIImageView ChanceView;

    /// <summary>
    /// Maps placeholder names to text suppliers for localized tags. Each lambda reads Data when it
    /// is called, so the text follows later changes to the ability rather than freezing the values
    /// from InitData time.
    /// </summary>
    Dictionary<string, System.Func<string>> _variables;

    public override void InitData()
    {
        base.InitData();

        if(Data == null)
        {
            return;
        }

        _variables = new Dictionary<string, System.Func<string>>
        {
            {"rounds", () => ""},
            {"days", () => ""},
            {"chance", () => Data.Chance.ToString()},
            {"power", () => Data.Power.ToString()},
            {"power_1", () => Data.Power.ToString()},
            {"power_2", () => Data.MaxPower.ToString()},
            {"power_3", () => ""},
            {"power_max", () => Data.MaxPower.ToString()},
            {"token", () => GetTokenName()}
        };

        Icon?.SetID(Data.Type.ID);
        Name?.SetID(Data.Type.Name_TagID, _variables);
        Name?.SetVisible(Data.Type.Name_TagID != 0);

        ObjectView?.SetData(Data.CorrectedObject);
        ObjectView?.SetValue(Data.CorrectedPower);
        ObjectView?.SetVisible(Data.CorrectedObject != null);

        // Days and rounds abilities use Power as the duration. The power numbers are hidden, and
        // the duration panel shows only when Power is non-zero.
        if(IsDays())
        {
            DurationIcon?.SetImage(Days);
            DurationPanel?.SetVisible(Data.Power != 0);
            DurationView?.SetValue(Data.Power);
            PowerView?.Hide();
            PowerMaxView?.Hide();
        }
        else if(IsRounds())
        {
            DurationIcon?.SetImage(Rounds);
            DurationPanel?.SetVisible(Data.Power != 0);
            DurationView?.SetValue(Data.Power);
            PowerView?.Hide();
            PowerMaxView?.Hide();
        }
        else
        {
            DurationPanel?.Hide();
            PowerView?.SetValue(Data.CorrectedPower);
            // For example, Power 3 with a name tag whose text contains "power" hides this view,
            // since the number already appears inside the name.
            PowerView?.SetVisible(Data.Power != 0 && !PowerIsInTag());

            if(Data.MaxPower != 0)
            {
                PowerMaxView?.SetValue(Data.MaxPower);
                PowerMaxView?.SetVisible(Data.MaxPower != 0 && !PowerIsInTag());
            }
            else
            {
                PowerMaxView?.Hide();
            }
        }

        // Chance shows only for values other than 0 and 100, and never for the change-token
        // ability.
        if(Data.Type == AbilityBases_Obj.ChangeToken)
        {
            ChanceView?.Hide();
        }
        else
        {
            ChanceView?.SetVisible(Data.Chance != 100 && Data.Chance != 0);
        }

        // This check runs after the branches above, so DontShowValues overrides whatever
        // visibility they chose for the power views.
        if(Data.Type.DontShowValues == true)
        {
            PowerView?.Hide();
            PowerMaxView?.Hide();
        }

        // If no value, show amount in character sheet power view
        if (PowerView == null)
        {
            ObjectView?.Content?.GetComponentInChildren<UIIntValueView>()?.SetData(Data.CorrectedPower);
        }
    }

    string GetTokenName()
    {
        return (Data.Object as ConditionTokenType)?.EditorObjectName ?? "";
    }

    // Prevent double power numbers
    bool PowerIsInTag()
    {
        // Checks the raw localized text, so any tag containing the substring "power" counts, not
        // only the placeholder. A null tag value gives false.
        var tagValue = LocalizationManager.GetTagValue(Data.Type.Name_TagID);

        if(tagValue?.Contains("power") == true)
        {
            return true;
        }
        return false;
    }

    public override void OnTooltipShow(UIBaseTooltipTarget t)
    {
        base.OnTooltipShow(t);

        if(Data == null)
        {
            return;
        }

        var textTooltip = new TextTooltip
        {
            HeaderID = Data.Type.Name_TagID,
            DescriptionID = Data.Type.Description_TagID,
            Variables = _variables
        };

        Tooltip.SetData(textTooltip);
    }

    bool IsDays()
    {
        if(Data.Type == AbilityBases_Obj.AddTrait)
        {
            return true;
        }

        return false;
    }

    bool IsRounds()
    {
        if(Data.Type == AbilityBases_Obj.AddEnviromentalEffect)
        {
            return true;
        }
        return false;
    }
}
