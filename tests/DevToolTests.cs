using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CommandTerminal;
using LogicEngine;
using VALSAFEN;
using Xunit;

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
        // F2: a typed line reaches a registered CheatManager command; wrong argument counts are refused.
        [Fact]
        public void CheatCommand_RunsFromTypedLine_AndWrongArgumentCountsAreRefused()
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

                Terminal.Shell.RunCommand("Set_Event_Skip_Chance");
                Assert.Contains("at least 1", Terminal.Shell.IssuedErrorMessage);
                Assert.Equal(7, CONST.EVENT_SKIP_CHANCE);

                Terminal.Shell.RunCommand("Set_Event_Skip_Chance 20 30");
                Assert.Contains("at most 1", Terminal.Shell.IssuedErrorMessage);
                Assert.Equal(7, CONST.EVENT_SKIP_CHANCE);

                // A command with no arguments refuses one and runs with none.
                bool tooltips = CheatManager.TooltipsDisabled;
                Terminal.Shell.RunCommand("DisableTooltips now");
                Assert.NotNull(Terminal.Shell.IssuedErrorMessage);
                Assert.Equal(tooltips, CheatManager.TooltipsDisabled);
                Terminal.Shell.RunCommand("DisableTooltips");
                Assert.Null(Terminal.Shell.IssuedErrorMessage);
                Assert.Equal(!tooltips, CheatManager.TooltipsDisabled);
                Terminal.Shell.RunCommand("DisableTooltips");
                Assert.Equal(tooltips, CheatManager.TooltipsDisabled);

                Terminal.Shell.RunCommand("No_Such_Command");
                Assert.Contains("could not be found", Terminal.Shell.IssuedErrorMessage);
            }
            finally
            {
                CONST.ChangeEventSkipChance(before);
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

        // F5: a client sends a command over TCP on the loopback; the server answers through the same link.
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

        // F5: the same over UDP: the server runs the command and answers the user it came from.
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
                client.Close();
                ComDsp.RemoveCom(id);
                TextCommand.OnExecute = null;
            }
        }

        // F6: LoadMod finds the IMod type with Start in a folder's .mod assembly; CreateObject reaches its handler.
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

        // F8: the pool hands out slots in order, keeps a freed slot out of use until its timer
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
    }
}
