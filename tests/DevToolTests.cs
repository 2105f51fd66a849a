using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CommandTerminal;
using LogicEngine;
using UnityEngine;
using VALSAFEN;
using VALSAFEN.Portraits;
using ValsaFen.Map.Editor;
using Xunit;
using Player = UnityEngine.StandIn.Player;
using static GameTests.GameBoot;

namespace GameTests
{
    /// <summary>A command of the network library: its CommandID, then the text as UTF-8.</summary>
    public class TextCommand : ITPCommand
    {
        public static Action<TextCommand> OnExecute;

        readonly int id;
        int sequence;
        public string Text;

        public TextCommand(int id, string text) { this.id = id; Text = text; }

        public int CommandID => id;
        public string CommandName => "Text";
        public ITPConnection Client { get; set; }
        public int Sequence { get; set; }
        public int GetNewSequence => Interlocked.Increment(ref sequence);
        public int LastSequence { get; set; }
        public bool NeedConfirm => false;
        public bool SelfSequence => false;
        public bool Async => false;
        public bool SendAll => false;

        public byte[] Serialize()
        {
            byte[] text = Encoding.UTF8.GetBytes(Text);
            byte[] data = new byte[4 + text.Length];
            BitConverter.GetBytes(id).CopyTo(data, 0);
            text.CopyTo(data, 4);
            return data;
        }

        public ITPCommand Deserialize(byte[] data)
        {
            return new TextCommand(BitConverter.ToInt32(data, 0), Encoding.UTF8.GetString(data, 4, data.Length - 4));
        }

        public void ExecuteCommand(ITPCommand com)
        {
            OnExecute?.Invoke((TextCommand)com);
        }
    }

    /// <summary>An entry type for a .mod assembly (ProxyDSP.LoadMod takes the first IMod with Start).</summary>
    public class TestMod : IMod
    {
        public void Start() { }
    }

    public class TestProxy : IProxyClass
    {
    }

    public class DevToolTests
    {
        // A typed line reaches a registered CheatManager command, with its argument or with none.
        [Fact]
        public void CheatCommand_RunsFromTypedLine()
        {
            GameBoot.Ensure();
            // The shipped BuildSettings is a debug build, so the cheat manager is loaded.
            Assert.True(GM.GameManager.BuildSettings.LoadCheatManager);
            int before = CONST.EVENT_SKIP_CHANCE;
            try
            {
                Terminal.Shell.RunCommand("Set_Event_Skip_Chance 150");
                Assert.Null(Terminal.Shell.IssuedErrorMessage);
                Assert.Equal(100, CONST.EVENT_SKIP_CHANCE); // clamped to a percentage

                Terminal.Shell.RunCommand("set_event_skip_chance 7");
                Assert.Equal(7, CONST.EVENT_SKIP_CHANCE);

                // A command with no arguments toggles the tooltips off and on.
                bool tooltips = CheatManager.TooltipsDisabled;
                Terminal.Shell.RunCommand("DisableTooltips");
                Assert.Null(Terminal.Shell.IssuedErrorMessage);
                Assert.Equal(!tooltips, CheatManager.TooltipsDisabled);
                Terminal.Shell.RunCommand("DisableTooltips");
                Assert.Equal(tooltips, CheatManager.TooltipsDisabled);
            }
            finally
            {
                CONST.ChangeEventSkipChance(before);
            }
        }

        // NextSeason queues the game's ChangeSeasonCommand: the season notice shows the new moon's name and
        // pauses the game until its Close button is clicked.
        [Fact]
        public void CheatCommand_NextSeasonShowsTheSeasonNotice()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            try
            {
                Season season = SM.Game.CurrentSeason.Season.NextSeason;
                Terminal.Shell.RunCommand("NextSeason");
                UINewSeasonNotification notice = null;
                Assert.True(Player.RunUntil(() => (notice = GM.UIManager.GetForm<UINewSeasonNotification>()) != null, 300));
                var moon = notice.transform.Find(season.EditorObjectName);
                Assert.True(moon.gameObject.activeSelf && SM.GameLogic.IsPaused);
                Assert.Equal(TagValues.GetValue(season.Name_TagID), moon.GetComponent<TMPro.TextMeshProUGUI>().text);
                Click(notice, "CloseButton");
                Assert.False(SM.GameLogic.IsPaused);
                Assert.Null(GM.UIManager.GetForm<UINewSeasonNotification>());
            }
            finally
            {
                ShellTests.BackToMainMenu();
            }
        }

        // KillCharacter kills the first member; once its death notice is closed,
        // ReviveCharacters brings it back into the party, its tokens taken off.
        [Fact]
        public void CheatCommand_KillAndReviveACharacter()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            try
            {
                var first = (Character)SM.Game.PlayerParty.Members[0];
                int members = SM.Game.PlayerParty.Members.Count;
                Terminal.Shell.RunCommand("AddToken fatigue 2");
                Assert.True(Player.RunUntil(Idle, 300));
                Assert.NotEmpty(first.TokenSystem.Tokens);

                Terminal.Shell.RunCommand("KillCharacter");
                Assert.True(Player.RunUntil(() => GM.UIManager.ActiveForms.OfType<UICharacterDeathNotification>().Any(), 300));
                Click(GM.UIManager.ActiveForms.OfType<UICharacterDeathNotification>().Single(), "ConfirmButton");
                Assert.True(Player.RunUntil(Idle, 300));
                Assert.Contains(first, SM.Game.Dead);

                Terminal.Shell.RunCommand("ReviveCharacters");
                Assert.True(Player.RunUntil(Idle, 300));
                Assert.Empty(SM.Game.Dead);
                Assert.Contains(first, SM.Game.PlayerParty.Members);
                Assert.Equal(members, SM.Game.PlayerParty.Members.Count);
                Assert.Empty(first.TokenSystem.Tokens);
            }
            finally
            {
                ShellTests.BackToMainMenu();
            }
        }

        static int FreeTcpPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static int FreeUdpPort()
        {
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
        }

        // A client sends a command over TCP on the loopback; the server answers through the same link.
        [Fact]
        public void Tcp_ClientAndServerExchangeACommand()
        {
            const int id = 77001;
            string serverGot = null, clientGot = null;
            var answered = new ManualResetEventSlim(false);
            TextCommand.OnExecute = com =>
            {
                if (com.CommandID != id) return;
                if (com.Client is TcpServerClient)
                {
                    serverGot = com.Text;
                    com.Client.SendCommand(new TextCommand(id, "pong:" + com.Text));
                }
                else
                {
                    clientGot = com.Text;
                    answered.Set();
                }
            };
            ComDsp.AddCom(new TextCommand(id, ""));

            int port = FreeTcpPort();
            var server = new LogicEngine.TcpServer();
            server.Start(new IPEndPoint(IPAddress.Loopback, port));
            var client = new LogicEngine.TcpClient("127.0.0.1", port);
            try
            {
                Assert.True(SpinWait.SpinUntil(() => client.Connected, 5000), "client did not connect");
                Thread.Sleep(1000); // idle past a few pings: the link stays up
                Assert.True(client.Connected);
                client.SendCommand(new TextCommand(id, "ping"));
                Assert.True(answered.Wait(5000), "no answer from the server");
                Assert.Equal("ping", serverGot);
                Assert.Equal("pong:ping", clientGot);
                Assert.Single(server.GetAllClients());
            }
            finally
            {
                client.Dispose();
                ComDsp.RemoveCom(id);
                TextCommand.OnExecute = null;
            }
        }

        // A ping that comes after a command in the same read is cut out as its own frame (its
        // 8-byte id), and the command after it stays whole.
        [Fact]
        public void Tcp_APingBetweenTwoCommandsIsCutOutOnItsOwn()
        {
            byte[] data = TcpProtocol.BuildCommand(5, new byte[] { 1, 2, 3 })
                .Concat(TcpProtocol.BuildComID(6))
                .Concat(TcpProtocol.BuildCommand(7, new byte[] { 4, 5 })).ToArray();
            var got = new List<byte[]>();
            while (TcpProtocol.GetCommand(ref data, out byte[] com, out _, out _, out _))
                got.Add(com);
            Assert.Equal(3, got.Count);
            Assert.Equal(6L, BitConverter.ToInt64(got[1], 0));
            Assert.Equal(new byte[] { 4, 5 }, got[2].Skip(8));
            Assert.Empty(data);
        }

        // The same over UDP: the server runs the command and answers the user it came from.
        [Fact]
        public void Udp_ClientAndServerExchangeACommand()
        {
            const int id = 77002;
            string serverGot = null, clientGot = null;
            var answered = new ManualResetEventSlim(false);
            TextCommand.OnExecute = com =>
            {
                if (com.CommandID != id || !(com.Client is UdpUser)) return;
                serverGot = com.Text;
                com.Client.SendCommand(new TextCommand(id, "pong:" + com.Text));
            };
            ComDsp.AddCom(new TextCommand(id, ""));

            int port = FreeUdpPort();
            UdpComServer.Start("127.0.0.1", port);
            var client = new UdpComClient("127.0.0.1", port);
            client.OnCommand = com =>
            {
                clientGot = ((TextCommand)com).Text;
                answered.Set();
            };
            try
            {
                client.SendCommand(new TextCommand(id, "ping"));
                Assert.True(answered.Wait(5000), "no answer from the server");
                Assert.Equal("ping", serverGot);
                Assert.Equal("pong:ping", clientGot);
            }
            finally
            {
                // The client stays open, as the server does: Close aborts its pending receive, and
                // on .NET that abort can end in a SocketException that UDPClient.onRead does not
                // catch, which ends the test process (seen once in ten full runs).
                ComDsp.RemoveCom(id);
                TextCommand.OnExecute = null;
            }
        }

        // LoadMod finds the IMod type with Start in a folder's .mod assembly; CreateObject reaches its handler.
        [Fact]
        public void ProxyDSP_LoadModAndCreateObject()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dev-mod-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                Assert.Null(ProxyDSP.LoadMod(dir)); // no .mod file
                File.Copy(typeof(TestMod).Assembly.Location, Path.Combine(dir, "test.mod"));
                IMod mod = ProxyDSP.LoadMod(dir);
                Assert.NotNull(mod);
                Assert.Equal(typeof(TestMod).FullName, mod.GetType().FullName);
            }
            finally
            {
                Directory.Delete(dir, true);
            }

            IProxyClass created = null;
            var old = ProxyDSP.OnCreateObject;
            ProxyDSP.OnCreateObject = pc => created = pc;
            try
            {
                var proxy = new TestProxy();
                ProxyDSP.CreateObject(proxy);
                Assert.Same(proxy, created);
            }
            finally
            {
                ProxyDSP.OnCreateObject = old;
            }
        }

        // The pool hands out slots in order, keeps a freed slot out of use until its timer
        // clears it, and grows by ten when full.
        [Fact]
        public void EntityPool_ClaimsInOrder_HoldsFreedSlots_AndGrowsByTen()
        {
            var pool = new EntityPool<int>();
            try
            {
                Assert.Equal(100, pool.GetPool().Length);
                for (int i = 0; i < 100; i++)
                    Assert.Equal(i, pool.GetFreeItem().PoolNum);

                EntityPoolItem grown = pool.GetFreeItem();
                Assert.Equal(100, grown.PoolNum);
                Assert.Equal(110, pool.GetPool().Length);

                pool.SetComponent(3, 42);
                Assert.Equal(42, pool.GetComponent(3));
                pool.Free(3);
                Assert.Equal(1, pool.GetItem(3).Use);
                Assert.Null(pool.GetComponent(3));
                Assert.Equal(101, pool.GetFreeItem().PoolNum); // the freed slot waits

                Assert.Null(pool.GetComponent(500));
                Assert.Null(pool.GetItem(-1));
            }
            finally
            {
                pool.Close();
            }
        }

        /// <summary>The log lines the game wrote while an action ran.</summary>
        static List<string> Logged(Action action)
        {
            var lines = new List<string>();
            Application.LogCallback record = (text, trace, type) => lines.Add(type + ": " + text);
            Application.logMessageReceived += record;
            try { action(); }
            finally { Application.logMessageReceived -= record; }
            return lines;
        }

        /// <summary>Back to the main menu with no game, as the shared world stands between tests.</summary>
        static void BackToMenu()
        {
            GM.GameManager.ShowMainMenu();
            Player.Frame();
            SM.GameLogic?.Clear();
        }

        // The editor (the MapEditor command) from its prefab's inputs and buttons: the size typed and Create,
        // a biome picked in the asset picker by its shown name and painted, a recording made (one hex painted
        // twice), reverted, saved, loaded and, MapEditor typed again (a line typed between frames, as the start
        // program runs it), played in its order by the new form; the map saved as .edat (the file dialog answered),
        // a fresh map, then Load.
        [Fact]
        public void MapEditor_CreatesEditsSavesAndLoadsAnEdatMap()
        {
            GameBoot.Ensure();
            string path = FileManager.EditorSavePath + "devtools_test.edat", actions = FileManager.EditorSavePath + "devtools_test.mact";
            try
            {
                Terminal.Shell.RunCommand("MapEditor");
                Player.Frame();
                var form = GM.UIManager.GetForm<UIMapEditorForm>();
                var editor = GM.MapEditorManager;
                void Create(string x, string y)
                {
                    form.InputX.GetComponent<TMPro.TMP_InputField>().text = x;
                    form.InputY.GetComponent<TMPro.TMP_InputField>().text = y;
                    Click(form, "CreateMapButton");
                }
                Create("6", "5");
                Assert.Equal(30, editor.Map.Coords.Count);

                List<clBiomeType> biomes = GameData.Biomes.Where(x => x != GameData.Biomes_Obj.Elderwood).Take(2).ToList();
                void Pick(clBiomeType picked)
                {
                    Click(form, "BiomeButton");
                    var picker = GM.UIManager.GetForm<UISelectAssetForm>();
                    Click(picker.AssetGroup.ViewsList.Cast<UIAssetView>().First(v => v.Name.TextMeshProUGUI.text == picked.EditorObjectName));
                }
                clBiomeType biome = biomes[1];
                HexCoord a = editor.Map.Coords.ElementAt(7), b = editor.Map.Coords.ElementAt(8);
                clBiomeType BiomeOf(HexCoord c) => editor.Map.GetCoordData(c).BiomeType;
                Click(form, "StartRecordingButton");
                Pick(biomes[0]);
                GM.EventManager.OnEditorCoordLeftClick(b);
                Pick(biome);
                GM.EventManager.OnEditorCoordLeftClick(b);
                Click(form, "StopRecordingButton");
                GM.EventManager.OnEditorCoordLeftClick(a);
                Assert.Equal(biome, BiomeOf(b));
                Click(form, "RevertRecordingButton");
                Assert.Equal(GameData.Biomes_Obj.Elderwood, BiomeOf(b));
                Assert.Equal(biome, BiomeOf(a));
                SFB.StandaloneFileBrowser.PathForTest = actions;
                Click(form, "SaveRecordingButton");
                Click(form, "ClearRecordingButton");
                Click(form, "LoadRecordingButton");
                Terminal.Shell.RunCommand("MapEditor");
                Player.Frame();
                Click(form = GM.UIManager.GetForm<UIMapEditorForm>(), "PlayRecordingButton");
                Assert.Equal(biome, BiomeOf(b));
                GM.InputManager.OnKeyPress(KeyCode.Z);
                Assert.Equal(GameData.Biomes_Obj.Elderwood, BiomeOf(a));

                SFB.StandaloneFileBrowser.PathForTest = path;
                Click(form, "SaveButton");
                Create("3", "3");
                Click(form, "LoadButton");
                Assert.Equal(30, editor.Map.Coords.Count);
                Assert.Equal("devtools_test", editor.MapEditorData.Name);
                Assert.Equal(biome, BiomeOf(b));
                Assert.Equal(GameData.Biomes_Obj.Elderwood, BiomeOf(a));
                Click(form, "HideMapButton");
                Assert.All(editor.Map.Coords, c => Assert.Equal(eVisibility.Hidden, editor.Map.GetCoordData(c).Visibility));
            }
            finally
            {
                SFB.StandaloneFileBrowser.PathForTest = null;
                File.Delete(path);
                File.Delete(actions);
                BackToMenu();
            }
        }

        // In the editor a 9 x 7 map is made from the typed size, the whole map filled with a picked biome
        // and, the brush slider at 2, another biome painted by a click on a hex; the tag tool tags a hex as the
        // start and Play starts a game on the map, its party on the tagged hex and the hexes as painted.
        [Fact]
        public void MapEditor_PaintsWithAPickedAssetAndPlaysTheMap()
        {
            GameBoot.Ensure();
            var errors = new List<string>();
            Application.LogCallback record = (text, trace, type) =>
            {
                if (type == LogType.Error || type == LogType.Exception)
                    errors.Add(text);
            };
            Application.logMessageReceived += record;
            try
            {
                Terminal.Shell.RunCommand("MapEditor");
                Player.Frame();
                var form = GM.UIManager.GetForm<UIMapEditorForm>();
                form.InputX.GetComponent<TMPro.TMP_InputField>().text = "9";
                form.InputY.GetComponent<TMPro.TMP_InputField>().text = "7";
                Click(form, "CreateMapButton");
                var editor = GM.MapEditorManager;
                Assert.Equal(63, editor.Map.Coords.Count);

                UISelectAssetForm picker = null;
                void Pick(clBiomeType b)
                {
                    Click(form, "BiomeButton");
                    picker = GM.UIManager.GetForm<UISelectAssetForm>();
                    Click(picker.AssetGroup.GetView(b));
                }
                var passable = GameData.Biomes.Where(x => x != GameData.Biomes_Obj.Elderwood && !x.Impassable).ToList();
                clBiomeType ground = passable[0], biome = passable[1];
                Pick(ground);
                Assert.Equal(GameData.Biomes.Count, picker.AssetGroup.ViewsList.Count);
                Assert.False(picker.Visible);
                Click(form, "FillBiomeButton");
                Assert.All(editor.Map.Coords, c => Assert.Equal(ground, editor.Map.GetCoordData(c).BiomeType));
                Pick(biome);
                var brush = form.BrushSizeSlider.GetComponent<SliderExtended>();
                brush.value = 2;
                HexCoord painted = editor.Map.Coords.ElementAt(20), spawn = editor.Map.Coords.ElementAt(40);
                GM.EventManager.OnEditorCoordLeftClick(painted);
                var circle = HexUtils.GetCircle(painted, 1).Where(editor.Map.Coords.Contains).ToList();
                Assert.Equal(7, circle.Count);
                Assert.All(circle, c => Assert.Equal(biome, editor.Map.GetCoordData(c).BiomeType));
                // The party's start: the START_COORD tag typed into the hex's tag form (the tag tool, brush 1).
                brush.value = 1;
                Click(form, "TagToolButton");
                GM.EventManager.OnEditorCoordLeftClick(spawn);
                var tags = GM.UIManager.GetForm<UICoordEditorDataForm>();
                Assert.True(tags.Visible);
                tags.TextInputView.GetComponent<TMPro.TMP_InputField>().onEndEdit.Invoke("START_COORD");
                Assert.True(editor.MapEditorData.GetCoordEditorData(spawn).HasTag("START_COORD"));
                Assert.Contains(tags.Tags.ViewsList, v => ((UIStringView)v).TextView.TextMeshProUGUI.text == "START_COORD");
                tags.Hide();

                Click(form, "PlayButton");
                Assert.True(Player.RunUntil(() => SM.Game?.Map != null && SM.GameLogic.CurrentState is PlayerTurnState, 600),
                    SM.GameLogic?.CurrentState + " | " + string.Join("\n", errors.Distinct()));
                Assert.Equal(63, SM.Game.Map.Coords.Count);
                Assert.Equal(biome, SM.Game.Map.GetCoordData(painted).BiomeType);
                Assert.Equal(ground, SM.Game.Map.GetCoordData(spawn).BiomeType);
                Assert.Equal(spawn, SM.Game.PlayerParty.Coord);
                Assert.Empty(errors);
            }
            finally
            {
                Application.logMessageReceived -= record;
                BackToMenu();
            }
        }

        // In the editor a resource picked in the asset picker is placed on a hex as a deposit, the remove
        // tool clears the hex, and Z (undo) gives the deposit of that resource back.
        [Fact]
        public void MapEditor_UndoGivesARemovedDepositBack()
        {
            GameBoot.Ensure();
            try
            {
                Terminal.Shell.RunCommand("MapEditor");
                Player.Frame();
                var form = GM.UIManager.GetForm<UIMapEditorForm>();
                form.InputX.GetComponent<TMPro.TMP_InputField>().text = "5";
                form.InputY.GetComponent<TMPro.TMP_InputField>().text = "5";
                Click(form, "CreateMapButton");
                form.BrushSizeSlider.GetComponent<SliderExtended>().value = 1;
                var editor = GM.MapEditorManager;
                HexCoord hex = editor.Map.Coords.ElementAt(12);
                clItemType resource = GameData.Items.First(item => item.Groups.Contains(GameData.ItemGroups_Obj.NaturalResources));
                clItemType ResourceOn(HexCoord c) => (editor.Map.GetCoordData(c).Location as Deposit)?.ResourceItem;
                Click(form, "ResourceButton");
                Click(GM.UIManager.GetForm<UISelectAssetForm>().AssetGroup.GetView(resource));
                GM.EventManager.OnEditorCoordLeftClick(hex);
                Assert.Same(resource, ResourceOn(hex));
                Click(form, "RemoveToolButton");
                GM.EventManager.OnEditorCoordLeftClick(hex);
                Assert.Null(editor.Map.GetCoordData(hex).Location);
                GM.InputManager.OnKeyPress(KeyCode.Z);
                Assert.Same(resource, ResourceOn(hex));
            }
            finally
            {
                BackToMenu();
            }
        }

        // A right click in the editor on a cell beside the map (the editor gets clicks on cells without
        // data) opens no hex info.
        [Fact]
        public void MapEditor_RightClickBesideTheMapOpensNoHexInfo()
        {
            GameBoot.Ensure();
            try
            {
                Terminal.Shell.RunCommand("MapEditor");
                Player.Frame();
                var form = GM.UIManager.GetForm<UIMapEditorForm>();
                form.InputX.GetComponent<TMPro.TMP_InputField>().text = "3";
                form.InputY.GetComponent<TMPro.TMP_InputField>().text = "3";
                Click(form, "CreateMapButton");
                var beside = new HexCoord(20, 20);
                Assert.Null(GM.MapEditorManager.Map.GetCoordData(beside));
                GM.EventManager.OnEditorCoordRightClick(beside);
                Assert.Null(GM.UIManager.GetForm<VALSAFEN.UI.UIMapHexInfoForm>());
            }
            finally
            {
                BackToMenu();
            }
        }

        // On the map the R hotkey (CheatManager.RevealMapArea) uncovers the hexes within three of the
        // one under the cursor (MapManager.CursorMapPos, through the map scene's UI map camera), and
        // RevealFullMap uncovers the whole map.
        [Fact]
        public void RevealMap_TheRHotkeyUncoversAroundTheCursorAndRevealFullMapAll()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            try
            {
                var map = SM.Game.Map;
                bool Hidden(HexCoord c) => map.GetCoordData(c)?.Visibility == eVisibility.Hidden;
                // The view moved (as CameraFocusScenario moves it) so that the cursor, which stays in
                // the screen's corner here, lies on a hidden hex.
                var navigation = VALSAFEN.Map.MapCameraManager.MapCameraNavigation;
                HexCoord start = SM.Game.PlayerParty.Coord, cursor = default;
                navigation.SetPosition(start);
                HexCoord probe = GM.MapManager.CursorMapPos;
                Assert.Contains(map.Coords.Where(Hidden).ToList(), hidden =>
                {
                    navigation.SetPosition(new HexCoord(hidden.q + start.q - probe.q, hidden.r + start.r - probe.r));
                    cursor = GM.MapManager.CursorMapPos;
                    return Hidden(cursor);
                });
                var around = HexUtils.GetCircle(cursor, 3).Where(c => map.GetCoordData(c) != null).ToList();
                GM.InputManager.OnKeyPress(KeyCode.R);
                Assert.All(around, c => Assert.Equal(eVisibility.Explored, map.GetCoordData(c).Visibility));
                Assert.Contains(map.Coords, Hidden);

                Terminal.Shell.RunCommand("RevealFullMap");
                Assert.Null(Terminal.Shell.IssuedErrorMessage);
                Assert.DoesNotContain(map.Coords, Hidden);
            }
            finally
            {
                ShellTests.BackToMainMenu();
            }
        }

        // The data-table editors fill their lists from GameData, once per entry however often they run.
        [Fact]
        public void DataSetEditors_FillTheirListsFromGameData()
        {
            GameBoot.Ensure();
            var floats = ScriptableObject.CreateInstance<FloatDataSet>();
            floats.SetType = EDataSetType.MAP_BIOMES;
            floats.DataList = new List<FloatData>();
            floats.CreateType();
            floats.CreateType();
            Assert.Equal(GameData.Biomes.Select(x => (x.ID, x.EditorObjectName)), floats.DataList.Select(x => (x.ID, x.Name)));

            var creatures = ScriptableObject.CreateInstance<TextDataSet>();
            creatures.SetType = EDataSetType.CREATURE_TYPES;
            creatures.DataList = new List<TextData>();
            creatures.CreateType();
            Assert.Equal(GameData.Creatures.Select(x => x.ID), creatures.DataList.Select(x => x.ID));

            var colors = ScriptableObject.CreateInstance<ColorsDataSet>();
            colors.SetType = EDataSetType.SEASONS;
            colors.CreateType();
            Assert.Equal(GameData.Seasons.Select(x => (x.ID, x.Name)), colors.Colors.Select(x => (x.ID, x.Name)));

            // The rarities have no names (Dictionary.InitValues gives them tag 0), so their colours
            // are told apart by ID: one entry per rarity.
            var rarities = ScriptableObject.CreateInstance<ColorsDataSet>();
            rarities.SetType = EDataSetType.RARITY_LEVELS;
            rarities.CreateType();
            rarities.CreateType();
            Assert.Equal(Dictionary.Rarity.Select(x => x.ID), rarities.Colors.Select(x => x.ID));
        }

        // A game played for some rounds (a map, the party with its apprentices, the known
        // spells) goes through each save form of SM and comes back with its round, its map's
        // hexes, its party at its hex with its inventory, its characters (stats, modifiers) in
        // that party and its known spells.
        // The party's Members list is not among the fields these forms write (only the save
        // games' Pack does), so the characters are read from Game.Characters.
        [Fact]
        public void SM_SavesAndLoadsTheGameInEachForm()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            string dir = Path.Combine(Path.GetTempPath(), "dev-sm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "SM.dat");
            Game game = SM.Game;
            try
            {
                // Space ends the player's turn (HotkeyManager.NextTurn).
                for (int i = 0; i < 3; i++)
                {
                    GM.InputManager.OnKeyPress?.Invoke(KeyCode.Space);
                    Assert.True(Player.RunUntil(() => SM.Game.Round == 2 + i && SM.GameLogic.CurrentState is PlayerTurnState
                                                      && SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, 600));
                }
                Assert.NotEmpty(game.KnownSpells);
                Assert.Contains(game.PlayerParty.Inventory.Items, i => i.ItemType is FoodType);
                var forms = new Dictionary<string, (Action save, Action load)>
                {
                    ["bin"] = (() => SM.SerializeToBinFile(file), () => SM.DeserializeFromBinFile(file)),
                    ["bin zip"] = (() => SM.SerializeToBinFileZip(file), () => SM.DeserializeFromBinFileZip(file)),
                    ["version safe"] = (() => SM.SerializeToBinFileVersionSafe(file), () => SM.DeserializeFromBinFileVersionSafe(file)),
                    ["version safe zip"] = (() => SM.SerializeToBinFileVersionSafeZip(file), () => SM.DeserializeFromBinFileVersionSafeZip(file)),
                    ["Save/Load"] = (() => SM.Save(file), () => SM.Load(file)),
                    ["SaveStr/LoadStr"] = (() => SM.SaveStr(file), () => SM.LoadStr(file)),
                    ["Serialize/Deserialize"] = (() => File.WriteAllText(file, SM.Serialize()), () => SM.Deserialize(File.ReadAllText(file))),
                    ["ProxyDSP.LoadDynamic"] = (() => File.WriteAllText(Utils.GetCurrAppDir() + "SM.dat", SM.Serialize()), ProxyDSP.LoadDynamic),
                };
                var failed = new List<string>();
                foreach (var form in forms)
                {
                    SM.Game = game;
                    Game back = null;
                    try
                    {
                        form.Value.save();
                        SM.Game = null;
                        form.Value.load();
                        back = SM.Game;
                    }
                    catch (Exception ex)
                    {
                        failed.Add(form.Key + ": " + ex.GetType().Name + " " + ex.Message);
                        continue;
                    }
                    string differs = Differs(game, back);
                    if (differs != null)
                        failed.Add(form.Key + ": " + differs);
                }
                Assert.Empty(failed);
            }
            finally
            {
                SM.Game = game;
                File.Delete(Utils.GetCurrAppDir() + "SM.dat");
                Directory.Delete(dir, true);
                ShellTests.BackToMainMenu();
            }
        }

        /// <summary>What of the game did not come back, or null.</summary>
        static string Differs(Game game, Game back)
        {
            if (back == null || back == game)
                return "no game read";
            if (back.Round != game.Round)
                return "round " + back.Round;
            if (back.Map?.Coords.Count != game.Map.Coords.Count)
                return "hexes " + back.Map?.Coords.Count;
            if (!(back.PlayerParty is MovingParty party) || !party.Coord.Equals(game.PlayerParty.Coord) || party.Inventory.Owner != party)
                return "party " + back.PlayerParty?.GetType().Name;
            var items = back.PlayerParty.Inventory.Items;
            if (!items.Select(i => (i.ItemType, i.Quantity)).SequenceEqual(game.PlayerParty.Inventory.Items.Select(i => (i.ItemType, i.Quantity)))
                || items.Any(i => i.Inventory != back.PlayerParty.Inventory))
                return "items " + string.Join(",", items.Select(i => i.ItemType?.EditorObjectName + "x" + i.Quantity));
            Func<Game, IEnumerable<string>> characters = g => g.Characters.Select(c => c.Name + " " + c.GetModifiers.Count + string.Concat(GameData.Stats.Select(t => " " + c.GetStatValue(t))));
            if (!characters(back).SequenceEqual(characters(game)) || back.Characters.Any(c => c.Party != party))
                return "characters " + string.Join(";", characters(back));
            if (!back.KnownSpells.SequenceEqual(game.KnownSpells))
                return "spells " + back.KnownSpells.Count;
            return null;
        }

        // Executed commands reach the game log, which SaveToFile writes to GameLogFilePath;
        // the frame-rate monitor asks for a report after ten slow seconds.
        [Fact]
        public void GameLogFile_AndFramerateMonitor()
        {
            GameBoot.Ensure();
            string path = GM.GameLogManager.GameLogFilePath;
            Assert.StartsWith(Application.persistentDataPath, path);
            GM.GameLogManager.AddLog("DevTools heading", true);
            GM.GameLogManager.AddLog("DevTools line");
            NewGame();
            try { Run(new List<ICommand> { new Cards.DodgeTokenCommand(null, GameData.ConditionTokens_Obj.Fire, null) }); }
            finally { BackToMenu(); SM.Clear(); }
            GM.GameLogManager.SaveToFile();
            string[] lines = File.ReadAllLines(path);
            Assert.Contains(lines, l => l.EndsWith("=== DevTools heading ==="));
            Assert.EndsWith("] DevTools line", lines[lines.Length - 2]);
            Assert.EndsWith("] Command executed:" + GameData.ConditionTokens_Obj.Fire + ", sent to , was dodged", lines.Last());
            File.Delete(path);

            Player.Frame(); // a scene load still pending would take the new object with it
            var go = new GameObject("FramerateMonitor");
            var monitor = go.AddComponent<FramerateMonitor>();
            try
            {
                var fast = Logged(() => { for (int i = 0; i < 700; i++) Player.Frame(1 / 60f); });
                Assert.DoesNotContain(fast, l => l.Contains("User report requested"));
                var slow = Logged(() => { for (int i = 0; i < 105; i++) Player.Frame(0.1f); });
                Assert.Single(slow, l => l.Contains("User report requested"));
            }
            finally
            {
                UnityEngine.Object.Destroy(go);
                Player.Frame();
            }
        }

        // Teleport moves the player's party on the map to the target hex; with no party it makes nothing.
        [Fact]
        public void TravelMagic_TeleportMovesThePartyToTheTarget()
        {
            GameBoot.Ensure();
            Assert.Empty(TravelMagicLogic.GetCommands(new TravelMagicData { Magic = GameData.TravelMagic_Obj.Teleport }));

            ShellTests.StartNewGame();
            try
            {
                var map = SM.Game.Map;
                var party = (MovingParty)map.PlayerParties.Single();
                var target = party.Coord.Neighbors().First(c => map.IsAccessible(c) && map.GetCoordData(c)?.Location == null
                    && !map.AIParties.Any(p => p.Coord == c));
                List<ICommand> commands = TravelMagicLogic.GetCommands(new TravelMagicData
                {
                    Magic = GameData.TravelMagic_Obj.Teleport,
                    MapParty = party,
                    TargetCoord = target,
                });
                Assert.Equal(target, Assert.IsType<MoveCommand>(Assert.Single(commands)).Coord);
                SM.GameLogic.AddCommands(commands);
                Assert.True(Player.RunUntil(() => party.Coord == target && SM.GameLogic.CurrentState is PlayerTurnState, 300));
            }
            finally
            {
                ShellTests.BackToMainMenu();
            }
        }

        // The debug behaviours run as Unity runs them (AddComponent, then a frame) and compute what
        // they are for.
        [Fact]
        public void DebugBehaviours_RunTheirEntryMethods()
        {
            GameBoot.Ensure();
            Player.Frame(); // a scene load still pending would take the new object with it
            var go = new GameObject("DebugBehaviours");
            try
            {
                // ReflectionTest.Start times 10000 reads through the type accessor and directly.
                var reflection = Logged(() => { go.AddComponent<ReflectionTest>(); Player.Frame(); });
                Assert.Contains(reflection, l => l.StartsWith("Log: Reflection test - "));
                Assert.Contains(reflection, l => l.StartsWith("Log: Direct access test - "));
                Assert.DoesNotContain(reflection, l => l.StartsWith("Exception"));

                // QuadTreeTest.OnEnable fills a tree with Amount points: each is held once, in a leaf
                // whose bounds hold it, and no leaf above the depth limit holds more than MaxSize.
                var quad = go.AddComponent<QuadTreeTest>();
                var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                var tree = typeof(QuadTreeTest).GetField("quadTree", flags).GetValue(quad);
                var nodeType = tree.GetType();
                var held = new List<Vector2>();
                int leaves = 0;
                void Walk(object node, int depth)
                {
                    var cells = (Array)nodeType.GetField("m_cells", flags).GetValue(node);
                    var stored = ((System.Collections.IEnumerable)nodeType.GetField("m_storedObjects", flags).GetValue(node)).Cast<IQuadTreeObject>().ToList();
                    if (cells != null)
                    {
                        Assert.Empty(stored);
                        foreach (var cell in cells)
                            Walk(cell, depth + 1);
                        return;
                    }
                    leaves++;
                    var bounds = (Rect)nodeType.GetField("m_bounds", flags).GetValue(node);
                    Assert.True(stored.Count <= quad.MaxSize || depth == 16);
                    Assert.All(stored, o => Assert.True(bounds.Contains(o.GetPosition()), o.GetPosition() + " outside " + bounds));
                    held.AddRange(stored.Select(o => o.GetPosition()));
                }
                Walk(tree, 0);
                Assert.Equal(quad.Amount, held.Count);
                Assert.True(leaves >= quad.Amount / quad.MaxSize);
            }
            finally
            {
                UnityEngine.Object.Destroy(go);
                Player.Frame();
            }
        }

        // The portrait generator screen: its controls built, a random character, a part and a
        // colour picked in their dropdowns, the character saved to Characters.dat and read back by
        // the generator's own load, the colours saved to PortraitColors.json.
        [Fact]
        public void PortraitGenerator_GeneratesEditsAppliesAndSavesACharacter()
        {
            GameBoot.Ensure();
            Player.Frame();
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            string file = Application.dataPath + "/Characters.dat";
            string colorsFile = Application.streamingAssetsPath + "/CharacterPortraits/PortraitColors.json";
            // The screen's loader makes the CharacterPortraits folder and loads the game's colours.
            var loader = new GameObject("PortraitsLoader").AddComponent<PortraitsLoader>();
            var go = new GameObject("PortraitGeneratorScreen");
            go.SetActive(false);
            try
            {
                Player.Frame();
                var (controls, controller) = PortraitScreen(go);
                object Call(object target, string method, params object[] args) => target.GetType().GetMethod(method, flags).Invoke(target, args);
                UnityEngine.UI.Extensions.DropDownList Dropdown(string field, object type) => (UnityEngine.UI.Extensions.DropDownList)((System.Collections.IDictionary)typeof(PortraitGeneratorControls).GetField(field, flags).GetValue(controls))[type];

                controls.Init();
                controls.OnPortraitDataChanged += d => Call(controller, "OnPortraitDataChanged", d);
                Call(controller, "CreateRandomCharacterClick");
                CharacterData data = controller.CurrentCharacter;

                // Another hair and another hair colour, clicked in their dropdowns.
                var hairList = Dropdown("_partsControlsDictionary", EPortraitPartType.Hair);
                int hair = hairList.Items.FindIndex(i => i.ID != 0 && !data.Character.Face.FaceParts.Any(p => p.ID == i.ID));
                hairList.OnItemClicked(hair);
                var colorList = Dropdown("_colorControlsDictionary", EPortraitColorType.HAIR);
                long oldColor = controls.GetPortraitData().HairColor.ID;
                int color = colorList.Items.FindIndex(i => i.ID != oldColor);
                colorList.OnItemClicked(color);
                long hairID = hairList.Items[hair].ID, colorID = colorList.Items[color].ID;
                Assert.Contains(data.Character.Face.FaceParts, p => p.ID == hairID);
                Assert.Contains(data.Character.Face.Colors, c => c.ColorType == GameData.ColorTypes_Obj.Hair && c.ID == colorID);
                Assert.True(Player.RunUntil(() => PortraitGenerator.GetPortrait(data.ID) != null, 60));

                // Saved, then read back as the screen does once the parts are loaded.
                Call(controller, "SaveCharacterClick");
                controller.Characters = new List<CharacterData>();
                Call(controller, "LoadCharacters");
                var loaded = Assert.Single(controller.Characters).Character;
                Assert.Equal(data.ID, loaded.ID);
                Assert.Contains(loaded.Face.FaceParts, p => p.ID == hairID);
                Assert.Contains(loaded.Face.Colors, c => c.ID == colorID);

                Call(controls, "OnSaveColorsClick");
                Assert.Contains(JsonString.Deserialize<PortraitColorsData>(File.ReadAllText(colorsFile)).GetColorGroup(EPortraitColorType.HAIR).Colors, c => c.ID == colorID);
            }
            finally
            {
                File.Delete(file);
                if (File.Exists(colorsFile)) File.Delete(colorsFile);
                UnityEngine.Object.Destroy(go);
                UnityEngine.Object.Destroy(loader.gameObject);
                PortraitsLoader.OnAllPartsLoaded = null;
                Player.Frame();
            }
        }

        /// <summary>The portrait generator screen's objects: its controls with their dropdown prefabs, and the controller.</summary>
        static (PortraitGeneratorControls, PortraitGeneratorController) PortraitScreen(GameObject go)
        {
            var dropdown = new GameObject("Dropdown");
            dropdown.SetActive(false);
            dropdown.AddComponent<PortraitControlsItem>().DropdownList = dropdown.AddComponent<UnityEngine.UI.Extensions.DropDownList>();
            var controls = go.AddComponent<PortraitGeneratorControls>();
            controls.ColorDropDownPrefab = controls.PortraitPartDropDownPrefab = dropdown;
            controls.ControlsContentFace = controls.ControlsContentDetails = controls.ControlsContentColors = go;
            controls.PartsSortingOrder = Enum.GetValues<EPortraitPartType>().Where(t => t != EPortraitPartType.NONE && t != EPortraitPartType.Clothes).ToList();
            controls.ColorsSortingOrder = new List<EPortraitColorType> { EPortraitColorType.SKIN, EPortraitColorType.HAIR, EPortraitColorType.EYE_IRIS };

            var controller = go.AddComponent<PortraitGeneratorController>();
            controller.GeneratorControls = controls;
            controller.CharacterDataGroup = go.AddComponent<CharacterDataGroup>();
            controller.NameInputField = go.AddComponent<TMPro.TMP_InputField>();
            controller.NameInputFieldExport = go.AddComponent<TMPro.TMP_InputField>();
            controller.BioInputField = go.AddComponent<TMPro.TMP_InputField>();
            controller.BioInputFieldExport = go.AddComponent<TMPro.TMP_InputField>();
            controller.GenderMaleToggle = go.AddComponent<UnityEngine.UI.Toggle>();
            controller.GenderFemaleToggle = go.AddComponent<UnityEngine.UI.Toggle>();
            foreach (var name in new[] { "PortraitView", "PortraitViewExport" })
            {
                var view = go.AddComponent<PortraitView>();
                view.PortraitImage = go.AddComponent<UnityEngine.UI.Image>();
                typeof(PortraitGeneratorController).GetField(name).SetValue(controller, view);
            }
            return (controls, controller);
        }

        // Commands that only AbilityLogic makes, run through the game's command queue.
        [Fact]
        public void AbilityOnlyCommands_ExecuteAndChangeTheGame()
        {
            GameBoot.Ensure();
            NewGame();
            try
            {
                Character character = SM.Game.PlayerParty.Members.OfType<Character>().First();
                ConditionTokenType token = GameData.ConditionTokens_Obj.Fire;
                var data = new AbilityData
                {
                    Ability = new Ability { Type = GameData.AbilityBases_Obj.AddImmunity, Chance = 100, Object = token },
                    Target = character,
                };
                List<ICommand> add = AbilityLogic.GetAbilityCommands(data);
                Assert.IsType<AddImmunityCommand>(Assert.Single(add));
                Run(add);
                Assert.Contains(token, character.TraitSystem.Immunities);
                List<ICommand> remove = AbilityLogic.GetRevertCommands(data);
                Assert.IsType<RemoveImmunityCommand>(Assert.Single(remove));
                Run(remove);
                Assert.DoesNotContain(token, character.TraitSystem.Immunities);

                SpellType spell = GameData.ElementSpells.Last();
                SM.Game.KnownSpells.Remove(spell);
                List<ICommand> learn = AbilityLogic.GetAbilityCommands(new AbilityData
                {
                    Ability = new Ability { Type = GameData.AbilityBases_Obj.LearnSpell, Chance = 100, Object = spell },
                });
                Assert.IsType<LearnSpellCommand>(Assert.Single(learn));
                Run(learn);
                Assert.Contains(spell, SM.Game.KnownSpells);
                Assert.Equal(SM.Game.KnownSpells.OrderBy(x => GameData.ElementSpells.IndexOf(x)), SM.Game.KnownSpells);

                DrivingForce force = GameData.DrivingForces.First();
                int Score() => SM.Game.ScoreContainer.DrivingForceScore.Where(x => x.Force == force).Sum(x => x.Value);
                int score = Score();
                List<ICommand> drive = AbilityLogic.GetAbilityCommands(new AbilityData
                {
                    Ability = new Ability { Type = GameData.AbilityBases_Obj.DrivingForceInfluence, Chance = 100, Power = 3, MaxPower = 3, Object = force },
                });
                Assert.IsType<Cards.ChangeDrivingForceCommand>(drive.First());
                Run(drive);
                Assert.Equal(score + 3, Score());
            }
            finally
            {
                BackToMenu();
                SM.Clear();
            }
        }

        // On the map the StartCutscene ability (AbilityLogic) plays its cutscene (CutsceneManager):
        // after the view goes to the bridge, the cutscene's effect (VFX_SpireAttack) stands on the
        // bridge's hex.
        [Fact]
        public void StartCutsceneAbility_PlaysTheBridgeLightningOnTheMap()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            var errors = new List<string>();
            Application.LogCallback record = (text, trace, type) =>
            {
                if (type == LogType.Error || type == LogType.Exception)
                    errors.Add(text);
            };
            Application.logMessageReceived += record;
            try
            {
                List<ICommand> commands = AbilityLogic.GetAbilityCommands(new AbilityData
                {
                    Ability = new Ability { Type = GameData.AbilityBases_Obj.StartCutscene, Chance = 100, Object = GameData.Cutscenes_Obj.BridgeLightning },
                });
                Assert.IsType<StartCutsceneCommand>(Assert.Single(commands));
                SM.GameLogic.AddCommands(commands);
                GameObject effect = null;
                Assert.True(Player.RunUntil(() => (effect = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
                    .FirstOrDefault(g => g.name.StartsWith("VFX_SpireAttack"))) != null, 300), string.Join("\n", errors));
                var bridge = new HexCoord(65, 115);
                Assert.Equal((Vector3)GM.MapManager.HexMapView.GetWorldPosition(bridge), effect.transform.localPosition);
                Assert.Empty(errors);
            }
            finally
            {
                Application.logMessageReceived -= record;
                ShellTests.BackToMainMenu();
            }
        }

        /// <summary>A fresh game as MainLogic.CreateGame makes it, without a map.</summary>
        static void NewGame()
        {
            BackToMenu();
            MainLogic.CreateGame(new NewGameData());
            SM.GameLogic.Init();
        }

        static void Run(List<ICommand> commands)
        {
            SM.GameLogic.IsPaused = false;
            SM.GameLogic.AddCommands(commands);
            Assert.True(Player.RunUntil(() => SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, 300));
        }
    }
}
