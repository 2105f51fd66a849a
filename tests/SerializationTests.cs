using System.Linq;
using LogicEngine;
using Xunit;

namespace GameTests
{
    /// <summary>
    /// The version-safe GBuffer reader's error paths: a field the class no longer has, and one the data lacks;
    /// a party and an agony generator loaded back, which subscribe once; and a creature type and a started game
    /// loaded back from each binary form, and each shipped spell; a spire cloned.
    /// </summary>
    public class SerializationTests
    {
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

        /// <summary>A text form less the hash ids that each new nested object gets.</summary>
        private static string WithoutHashes(string text) => System.Text.RegularExpressions.Regex.Replace(text, @"Hash=-?\d+", "");

        /// <summary>The asset saved in the plain, zip and version-safe binary forms loads back with the same text form.</summary>
        private static void AssertLoadsBackFromEachBinaryForm<T>(T asset) where T : Asset, new()
        {
            var fromPlain = new T();
            fromPlain.DeserializeBin(asset.SerializeBin());
            var fromZip = new T();
            fromZip.DeserializeBinZip(asset.SerializeBinZip());
            var fromSafe = new T();
            fromSafe.DeserializeBinVersionSafe(asset.SerializeBinVersionSafe());
            Assert.All(new[] { fromPlain, fromZip, fromSafe }, loaded => Assert.Equal(WithoutHashes(asset.Serialize("Type")), WithoutHashes(loaded.Serialize("Type"))));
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

        /// <summary>
        /// A party unpacked from a save handles each executed command once, like a new party.
        /// </summary>
        [Fact]
        public void UnpackedPartySubscribesOnce()
        {
            GameBoot.Ensure();
            var party = new MovingParty();
            var loaded = MovingParty.UnPackObject(party.PackObject());
            try
            {
                Assert.Single(GameLogic.OnCommandExecute.GetInvocationList(), d => d.Target == loaded);
            }
            finally
            {
                foreach (var d in GameLogic.OnCommandExecute.GetInvocationList())
                    if (d.Target == party || d.Target == loaded)
                        GameLogic.OnCommandExecute -= (System.Action<ICommand>)d;
            }
        }

        /// <summary>
        /// An agony generator read back from the version-safe form handles each new day once.
        /// </summary>
        [Fact]
        public void VersionSafeLoadedAgonyGeneratorHandlesEachDayOnce()
        {
            AgonyGenerator loaded;
            using (var br = new GBufferReader(new AgonyGenerator().SerializeBinVersionSafe()))
            {
                br.ReadString();
                loaded = AgonyGenerator.DeserializeObjectVersionSafe(br);
            }
            try
            {
                Assert.Single(GameRoundState.OnStartNewDay.GetInvocationList(), d => d.Target == loaded);
            }
            finally
            {
                while (GameRoundState.OnStartNewDay?.GetInvocationList().Any(d => d.Target == loaded) == true)
                    loaded.Unsubscribe();
            }
        }

        /// <summary>
        /// A shipped creature type saved in each binary form loads back the same: the plain form is raw, the zip form
        /// compressed once, and each byte[] reader skips the class name its writer puts first.
        /// </summary>
        [Fact]
        public void ACreatureTypeLoadsBackFromEachBinaryForm()
        {
            GameBoot.Ensure();
            AssertLoadsBackFromEachBinaryForm(GameData.Creatures[0]);
        }

        /// <summary>
        /// Each shipped element spell saved in each binary form loads back the same: the plain form is raw, the
        /// zip form compressed once, each byte[] reader skips the class name, and the plain reader reads the
        /// nested abilities, costs and class in the plain layout.
        /// </summary>
        [Fact]
        public void EachShippedSpellLoadsBackFromEachBinaryForm()
        {
            GameBoot.Ensure();
            Assert.All(GameData.ElementSpells, AssertLoadsBackFromEachBinaryForm);
        }

        /// <summary>
        /// A started game saved in each binary form loads back the same: the plain form is raw, the zip
        /// form compressed once, each byte[] reader skips the class name, and the plain reader reads the
        /// nested bodies (the spire's rooms, the party, its inventory and hunger) in the plain layout.
        /// </summary>
        [Fact]
        public void AStartedGameLoadsBackFromEachBinaryForm()
        {
            GameBoot.NewGame();
            var game = SM.Game;
            var fromPlain = new Game();
            fromPlain.DeserializeBin(game.SerializeBin());
            var fromZip = new Game();
            fromZip.DeserializeBinZip(game.SerializeBinZip());
            var fromSafe = new Game();
            fromSafe.DeserializeBinVersionSafe(game.SerializeBinVersionSafe());
            Assert.All(new[] { fromPlain, fromZip, fromSafe }, loaded => Assert.Equal(WithoutHashes(game.Serialize("Game")), WithoutHashes(loaded.Serialize("Game"))));
        }

        /// <summary>
        /// A started game's spire with an orangerie, cloned, holds the same rooms: no second Portal at the
        /// origin, and the orangerie stays an orangerie.
        /// </summary>
        [Fact]
        public void AClonedSpireHoldsTheSameRooms()
        {
            GameBoot.NewGame();
            var spire = SM.Game.Spire;
            spire.Rooms.Add(spire.CreateRoom(GameData.Rooms_Obj.Orangerie, new DoubleInt(0, 1)));
            Assert.Equal(WithoutHashes(spire.Serialize("Spire")), WithoutHashes(spire.Clone().Serialize("Spire")));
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
