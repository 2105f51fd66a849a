using System.Collections;
using System.Linq;
using System.Reflection;
using LogicEngine;
using Xunit;

namespace GameTests
{
    public class ContentTests
    {
        [Fact]
        public void TheShippedStaticSetLoadsOnceWithoutAnError()
        {
            GameBoot.Ensure();
            var empty = typeof(GameData).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => typeof(IList).IsAssignableFrom(p.PropertyType))
                .Where(p => !(p.GetValue(null) is IList list) || list.Count == 0)
                .Select(p => p.Name).ToList();
            Assert.Empty(empty.Except(new[] { "EncounterRolls", "RandomEE" }));

            // InitValues named the objects by index; AfterInitValues put each food in its group, once.
            Assert.False(string.IsNullOrEmpty(GameData.Seasons_Obj.MaidenMoon.EditorObjectName));
            Assert.All(GameData.Food, f => Assert.Single(f.Groups, GameData.ItemGroups_Obj.Food));
            Assert.Empty(GameBoot.BootErrors);
        }
    }
}
