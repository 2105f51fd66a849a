/*
 * Fills one encounter-effect card from its EncounterEffect. It shows the condition token and cost,
 * then routes the effect's death, retreat, loot and essence abilities into their own slots and
 * sends the remaining abilities to a generic ability group. Whether the token is discovered in the
 * source's discovery card decides whether the death, retreat, loot and special-effect icons are
 * shown. The essence and score icons and the detail views do not depend on discovery. All of this
 * runs in InitData after base.InitData, and every widget is optional and skipped when unassigned.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UIEncounterEffectView : UIBaseDataView<EncounterEffect>
{
    public UIConditionTokenTypeView TokenType;
    public UIConditionTokenTypeGroup TokenTypeGroup;
    public UITextView           CostText;
    public UIAbilityGroup       AbilityGroup;
    public UIDeathTypeView      DeathTypeView;
    public UIAbilityView        MechanicAbilityView;
    public UILootTableView      LootTableView;    
    public UIDrivingForceValueView DrivingForceValueView;
    public UIEssenceValueView   EssenceValueView;

    public GameObject MechanicsPanel;
    public GameObject RetreatIcon;
    public GameObject DestroyIcon;
    public GameObject BurnedIcon;
    public GameObject LootIcon;
    public GameObject SpecialEffectIcon;
    public GameObject NotDiscoveredIcon;
    public GameObject EssenceIcon;
    public GameObject ScoreIcon;    

    public override void InitData()
    {
        base.InitData();
        if(Data == null)
            return;
        Asset source = Data.GetSource();

        // Stays false when the effect has no source, or when the discovery card or its entry for
        // this token is missing.
        bool discovered = false;
        if(source != null)
            discovered = GM.DiscoveryManager.GetDiscoveryCard(source)?.GetEntry(Data.Token.ID)?.Discovered ?? false;

        // Collects the abilities that get a dedicated slot so they can be left out of the generic
        // group; Find returns null when nothing matches, so this list can hold nulls.
        List<Ability> _excludeAbilities = new List<Ability>();
        TokenType?.SetData(Data.Token, true);
        CostText?.SetValue(Data.Cost);

        // One token icon is added per cost point: a cost of 3 adds the same token three times, and
        // a cost of 0 or less adds none.
        if (TokenTypeGroup != null)
            for (int i = 0; i < Data.Cost; ++i)
                TokenTypeGroup.AddData(Data.Token);
                
        // Only the first ability of either death kind is used; a second death ability would fall
        // through to the generic group.
        var deathAbility = Data.Abilities.Find(ability => ability.Type == GameData.AbilityBases_Obj.RandomDeath || ability.Type == GameData.AbilityBases_Obj.CompleteEntity);
        _excludeAbilities.Add(deathAbility);
        DeathType deathType = deathAbility?.Object as DeathType;

        if(deathType != null)
        {
            // A Burned death shows the burn icon and any other death type shows the destroy icon,
            // but only once the token is discovered.
            BurnedIcon?.SetVisible(deathType == GameData.DeathTypes_Obj.Burned && discovered);
            DestroyIcon?.SetVisible(deathType != GameData.DeathTypes_Obj.Burned && discovered);
        }
        else
        {
            BurnedIcon?.Hide();
            DestroyIcon?.Hide();
        }

        if(DeathTypeView != null)
        {
            DeathTypeView?.SetData(deathType, true);
            DeathTypeView?.SetVisible(deathType != null, false);
        }

        var retreatAbility = Data.Abilities.Find(ability => ability.Type == GameData.AbilityBases_Obj.Retreat);
        _excludeAbilities.Add(retreatAbility);
        RetreatIcon?.SetVisible(retreatAbility != null && discovered);

        if(MechanicAbilityView != null)
        {
            MechanicAbilityView?.SetData(retreatAbility, true);
            MechanicAbilityView?.SetVisible(retreatAbility != null, false);
        }

        // Reads the Visible state set just above, so it has to run after the death and mechanic
        // views are updated; the panel shows if either one is visible.
        if(MechanicsPanel != null)
        {
            bool visibleAbility = MechanicAbilityView?.Visible ?? false;
            bool visibleDeath = DeathTypeView?.Visible ?? false;
            MechanicsPanel.SetVisible(visibleAbility || visibleDeath);
        }

        var lootTableAbility = Data.Abilities.Find(ability => ability.Type == GameData.AbilityBases_Obj.GetLoot);
        _excludeAbilities.Add(lootTableAbility);
        LootIcon?.SetVisible(lootTableAbility != null && discovered);

        if(LootTableView != null)
        {
            // If the ability's object is not a LootTable, the cast gives null and the loot view is
            // hidden.
            LootTable loottable = lootTableAbility?.Object as LootTable;

            LootTableView?.SetData(loottable, true);
            LootTableView?.SetVisible(loottable != null, false);
        }

        var changeEssenceAbility = Data.Abilities.Find(ability => ability.Type == GameData.AbilityBases_Obj.ChangeEssences);
        _excludeAbilities.Add(changeEssenceAbility);

        if(changeEssenceAbility != null)
        {
            // The essence comes from the ability's object and the amount from its Power.
            EssenceValueView?.SetData(new EssenceValue(){Essence = changeEssenceAbility.Object as Essence, Value = changeEssenceAbility.Power}, true);
        }

        EssenceValueView?.SetVisible(changeEssenceAbility != null, false);
        EssenceIcon?.SetVisible(changeEssenceAbility != null);
        
        // Not added to the exclusion list, so a magic-core ability still appears in the generic
        // ability group as well as lighting the score icon.
        var changeMagicCoreAbility = Data.Abilities.Find(ability => ability.Type == GameData.AbilityBases_Obj.ChangeMagicCore);  
        ScoreIcon?.SetVisible(changeMagicCoreAbility != null);

        List<Ability> otherAbilities = Data.Abilities;

        // Keeps only abilities without a dedicated slot; for example, [Retreat, GetLoot, X] leaves
        // [X] for the generic group.
        if (!_excludeAbilities.IsNullOrEmpty())
            otherAbilities = Data.Abilities.FindAll(ability => !_excludeAbilities.Contains(ability));        

        AbilityGroup?.CreateGroup(otherAbilities); 

        // The special-effect icon means leftover abilities exist, and it is shown only when the
        // token is discovered.
        SpecialEffectIcon?.SetVisible(!otherAbilities.IsNullOrEmpty() && discovered); 
        NotDiscoveredIcon?.SetVisible(!discovered);
    }
}
