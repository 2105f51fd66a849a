/*
 * Finishes the loaded game data after GameData.InitValues has run. It adds the matching group to
 * every food item and to each personal, injury, disease, poison and mood trait, and refreshes the
 * happy and sad mood schemes. Interest points, decorations and adventures are put in their
 * location group with discovery off and map display on, and location entities are marked passive.
 * Each encounter effect's abilities are then sorted by a fixed priority. ProxyDSP.LoadStatic(path)
 * calls it after the OnLoadStatic hook and before EventDSP.StartApp.
 */
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
    public static class InitializationLogic
    {
        public static void AfterInitValues()
        {
            foreach (var f in GameData.Food)
            {
                f.Groups.Add(GameData.ItemGroups_Obj.Food);
            }

            foreach (var f in GameData.PersonalTraits)
            {
                f.Groups.Add(GameData.TraitGroups_Obj.PersonalTrait);
            }

            foreach (var f in GameData.Injuries)
            {
                f.Groups.Add(GameData.TraitGroups_Obj.Injury);
            }

            foreach (var f in GameData.DiseaseTraits)
            {
                f.Groups.Add(GameData.TraitGroups_Obj.Disease);
            }

            foreach (var f in GameData.PoisonTraits)
            {
                f.Groups.Add(GameData.TraitGroups_Obj.Poison);
            }
            
            foreach (var f in GameData.MoodTraits)
            {
                f.Groups.Add(GameData.TraitGroups_Obj.Mood);
            }

            // These schemes are refreshed after the mood traits above have received their Mood
            // group.
            foreach (var f in GameData.HappyMoodSchemes)
            {
                f.UpdateMoodTraits();
            }

            foreach (var f in GameData.SadMoodSchemes)
            {
                f.UpdateMoodTraits();
            }
            
            foreach (var f in GameData.InterestPointTypes)
            {
                f.Group = GameData.LocationGroups_Obj.InterestPoint;
                f.HasDiscovery = false;
                f.ShowOnMap = true;
            }
            
            foreach (var f in GameData.DecorationLocations)
            {
                f.Group = GameData.LocationGroups_Obj.Decoration;
                f.HasDiscovery = false;
                f.ShowOnMap = true;
            }
            
            
            foreach (var f in GameData.AdventureTypes)
            {
                f.Group = GameData.LocationGroups_Obj.Adventure;
                f.HasDiscovery = false;
                f.ShowOnMap = true;
            }
            
            foreach (var f in GameData.LocationEntities)
            {
                f.IsPassive = true;
            }

            foreach (var f in GameData.EncounterEntities)
            {
                foreach (var e in f.Effects)
                {
                    // OrderBy sorts ascending and keeps the original order among equal keys, and
                    // the result replaces the list. For example, [GetLoot, Other, CompleteEntity]
                    // becomes [Other(0), CompleteEntity(10), GetLoot(100)].
                    e.Abilities = e.Abilities.OrderBy(GetAbilityPriority).ToList();
                }
            }
        }

        /// <summary>
        /// The IDs are read from GameData.AbilityBases_Obj when this static field is initialized,
        /// so those ability bases must exist before the class is first used.
        /// </summary>
        private static Dictionary<long, int> AbilityPriorities = new Dictionary<long, int>()
        {
            {GameData.AbilityBases_Obj.CompleteEntity.ID, 10},
            {GameData.AbilityBases_Obj.ChangeEssences.ID, 50},
            {GameData.AbilityBases_Obj.GetLoot.ID, 100},
            {GameData.AbilityBases_Obj.ChangeMagicCore.ID, 150},
        };

        /// <summary>
        /// Abilities whose type has no entry get 0, which sorts them ahead of every listed type.
        /// </summary>
        private static int GetAbilityPriority(Ability ability)
        {
            if (AbilityPriorities.ContainsKey(ability.Type.ID))
                return AbilityPriorities[ability.Type.ID];
            else
                return 0;
        } 
    }
}
