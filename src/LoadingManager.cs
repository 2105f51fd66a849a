/*
 * Removes game data whose type reference is null: locations without a type, inventory items
 * without an item type and quests without a stage. It also refunds each character that has known
 * spells and gives that character a new random spell class. ClearData runs these steps in a fixed
 * order, and only the quest and location steps check that SM.Game exists.
 */
using System.Collections.Generic;
using System.Linq;
using LogicEngine;
using UnityEngine;

public class LoadingManager
{
    public LoadingManager()
    {
    }

    public void ClearData()
    {
        ClearLocationData();
        ClearInventoryData();
        ClearQuestData();
        ClearSpells();
    }

    void ClearSpells()
    {
        foreach (Character character in SM.Game.Characters)
        {
            if (character.KnownSpells.Count > 0)
            {
                foreach (SpellType spell in character.KnownSpells)
                {
                    int deltaEssence = 0;
                    // Each spell removed adds Destruction essence by rarity: Basic 5, Common 15,
                    // Uncommon 50, any other 0. Two Basic spells and one Uncommon spell give 60.
                    if (spell.Rarity == Dictionary.Rarity_Obj.Basic)
                        deltaEssence = 5;
                    if (spell.Rarity == Dictionary.Rarity_Obj.Common)
                        deltaEssence = 15;
                    if (spell.Rarity == Dictionary.Rarity_Obj.Uncommon)
                        deltaEssence = 50;

                    SM.Game.ScoreContainer.ChangeEssenceScore(GameData.Essences_Obj.Destruction, deltaEssence);
                }

                character.KnownSpells.Clear();

                // One of four classes is drawn at random and replaces all of the character's spell
                // classes.
                SpellClass spellClass = new List<SpellClass>
                {
                    GameData.SpellClasses_Obj.DamageClass,
                    GameData.SpellClasses_Obj.FearClass,
                    GameData.SpellClasses_Obj.FireClass,
                    GameData.SpellClasses_Obj.FrostClass
                }.PickRandom();

                character.SpellSystem.SpellClasses.Clear();
                character.SpellSystem.SpellClasses.Add(spellClass);
                // Both known-spell lists are emptied before the new class's start spells are added
                // back.
                character.SpellSystem.KnownSpells.Clear();

                foreach (SpellType knownSpell in spellClass.StartSpells)
                {
                    character.SpellSystem.AddSpell(knownSpell);
                }
            }
        }
    }

    void ClearQuestData()
    {
        if (SM.Game != null)
        {
            if (SM.Game.Quests.IsNullOrEmpty() == false)
            {
                // Walking from the end keeps the indices of quests not yet visited stable while
                // entries are removed.
                for (int i = (SM.Game.Quests.Count) - 1; i >= 0; i--)
                {
                    QuestGoal quest = SM.Game.Quests[i];
                    if (quest.Stage == null)
                        SM.Game.Quests.Remove(quest);
                }
            }
        }
    }

    void ClearInventoryData()
    {
        SM.Game.PlayerParty.Inventory.Items.RemoveAll(item => item.ItemType == null);
    }

    void ClearLocationData()
    {
        if (SM.Game != null && SM.Game.Map != null)
        {
            for (int i = (SM.Game.Map.Locations.Count) - 1; i >= 0; i--)
            {
                Location location = SM.Game.Map.Locations[i];

                if (location.Type == null)
                {
                    location.DestroyLocation();
                }
            }
        }
    }
}
