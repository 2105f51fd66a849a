using System.Collections.Generic;
using LogicEngine;
using Xunit;

namespace GameTests
{
    /// <summary>
    /// Round trips of SpawnRuleList (SpawnRules -> SpawnRule.Creatures -> CreatureChance.Creature)
    /// through the three own formats: GString text, FileString records and version-safe GBuffer.
    /// </summary>
    public class SerializationTests
    {
        private const long StaticID = (77L << 32) + 1;

        private static SpawnRuleList Build(CreatureType creature)
        {
            var shared = new SpawnRule { RollChance = 40 };
            shared.Creatures = new List<CreatureChance> { new CreatureChance { Chance = 30, Creature = creature }, null };
            var other = new SpawnRule { RollChance = 60 };
            other.Creatures = new List<CreatureChance> { new CreatureChance { Chance = 70 } };
            var list = new SpawnRuleList { ID = 123, Name_TagID = 456 };
            list.SpawnRules = new List<SpawnRule> { shared, other, shared };
            return list;
        }

        private static void Check(SpawnRuleList back, CreatureType creature)
        {
            Assert.Equal(123, back.ID);
            Assert.Equal(456, back.Name_TagID);
            Assert.Equal(3, back.SpawnRules.Count);
            Assert.Same(back.SpawnRules[0], back.SpawnRules[2]);
            Assert.Equal(40, back.SpawnRules[0].RollChance);
            Assert.Equal(60, back.SpawnRules[1].RollChance);
            Assert.Equal(2, back.SpawnRules[0].Creatures.Count);
            Assert.Equal(30, back.SpawnRules[0].Creatures[0].Chance);
            Assert.Same(creature, back.SpawnRules[0].Creatures[0].Creature);
            Assert.Null(back.SpawnRules[0].Creatures[1]);
            Assert.Equal(70, back.SpawnRules[1].Creatures[0].Chance);
            Assert.Null(back.SpawnRules[1].Creatures[0].Creature);
        }

        private static void RoundTrip(System.Func<SpawnRuleList, SpawnRuleList> trip)
        {
            var creature = new CreatureType { CreatureType_ObjectID = StaticID };
            ClassCreator.StaticObjects[StaticID] = creature;
            try
            {
                Check(trip(Build(creature)), creature);
            }
            finally
            {
                ClassCreator.StaticObjects.Remove(StaticID);
            }
        }

        [Fact]
        public void GStringRoundTrip()
        {
            RoundTrip(list => SpawnRuleList.Deserialize(list.Serialize(""), ""));
        }

        [Fact]
        public void FileStringRoundTrip()
        {
            RoundTrip(list =>
            {
                byte[] data;
                using (var fs = new FileStringSaver(new ProgressCalc()))
                {
                    list.Save(fs, "SpawnRuleList", "7ECFE8BFAD0217FA", ((uint)list.GetHashCode()).ToString());
                    data = fs.ToArray();
                }
                var back = new SpawnRuleList();
                using (var sr = new FileStringLoader(data, null))
                    back.Load(sr);
                return back;
            });
        }

        [Fact]
        public void VersionSafeBinaryRoundTrip()
        {
            RoundTrip(list =>
            {
                var back = new SpawnRuleList();
                using (var br = new GBufferReader(list.SerializeBinVersionSafe()))
                {
                    Assert.Equal("SpawnRuleList", br.ReadString());
                    Assert.True(back.DeserializeBinVersionSafe(br));
                }
                return back;
            });
        }

        /// <summary>
        /// Writes one field block the way the generated SerializeBinVersionSafe does: two keys, the
        /// end offset patched after the value, then the value.
        /// </summary>
        private static void Field(GBufferWriter bw, string key1, string key2, System.Action<GBufferWriter> value)
        {
            bw.Write(key1);
            bw.Write(key2);
            int pos = bw.Position;
            bw.Write(pos);
            value(bw);
            int end = bw.Position;
            bw.Position = pos;
            bw.Write(end);
            bw.Position = end;
        }

        [Fact]
        public void VersionSafeReadSkipsUnknownField()
        {
            var bw = new GBufferWriter();
            bw.Write("SpawnRule");
            bw.Write(3);
            Field(bw, Utils.GetHash(1L, 1), Utils.GetHash("Removed", "string"), w => { w.Write("old data"); w.Write(99L); });
            Field(bw, Utils.GetHash(8492687689584306751, 1), Utils.GetHash("RollChance", "int"), w => w.Write(25));
            Field(bw, Utils.GetHash(3376598587029941083, 5178038856922002724), Utils.GetHash("Creatures", "List<CreatureChance>"), w => w.Write(-1));
            var rule = new SpawnRule();
            using (var br = new GBufferReader(bw.ToArray()))
            {
                br.ReadString();
                Assert.True(rule.DeserializeBinVersionSafe(br));
            }
            bw.Dispose();
            Assert.Equal(25, rule.RollChance);
            Assert.Null(rule.Creatures);
        }

        [Fact]
        public void VersionSafeReadKeepsMissingField()
        {
            var bw = new GBufferWriter();
            bw.Write("SpawnRule");
            bw.Write(1);
            Field(bw, Utils.GetHash(8492687689584306751, 1), Utils.GetHash("RollChance", "int"), w => w.Write(25));
            var rule = new SpawnRule();
            using (var br = new GBufferReader(bw.ToArray()))
            {
                br.ReadString();
                Assert.True(rule.DeserializeBinVersionSafe(br));
            }
            bw.Dispose();
            Assert.Equal(25, rule.RollChance);
            Assert.NotNull(rule.Creatures);
            Assert.Empty(rule.Creatures);
        }
    }
}
