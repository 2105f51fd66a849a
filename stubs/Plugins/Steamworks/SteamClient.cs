// Stand-in for the Steamworks store and sign-in service (Facepunch.Steamworks 2.x API shape): there is no Steam client here.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Steamworks
{
    // The result a stats callback would carry; no stats ever arrive here, so it has no values.
    public enum Result { }

    public struct AppId
    {
        public uint Value;

        public static implicit operator AppId(uint value) { return new AppId { Value = value }; }
        public static implicit operator AppId(int value) { return new AppId { Value = (uint)value }; }
        public override string ToString() { return Value.ToString(); }
    }

    public struct SteamId
    {
        public ulong Value;

        public static implicit operator SteamId(ulong value) { return new SteamId { Value = value }; }
        public override string ToString() { return Value.ToString(); }
    }

    public static class SteamClient
    {
        /// <summary>False: no Steam client runs, so nobody is signed in (a test may sign in through SteamApps.SetOwnedForTest).</summary>
        public static bool IsValid { get { return SteamApps.TestSignedIn; } }

        /// <summary>Finds no running Steam client: IsValid stays false.</summary>
        public static void Init(uint appid, bool asyncCallbacks = true)
        {
        }

        public static void RunCallbacks()
        {
        }

        public static void Shutdown()
        {
        }
    }

    public static class SteamApps
    {
        static readonly HashSet<uint> ownedForTest = new HashSet<uint>();

        internal static bool TestSignedIn { get { return ownedForTest.Count > 0; } }

        /// <summary>True only for a DLC a test marked as owned; nothing is owned otherwise.</summary>
        public static bool IsDlcInstalled(AppId appid)
        {
            return ownedForTest.Contains(appid.Value);
        }

        /// <summary>Test hook: marks the DLC as owned and installed, with a signed-in user (SteamClient.IsValid becomes true).</summary>
        public static void SetOwnedForTest(AppId appid)
        {
            ownedForTest.Add(appid.Value);
        }

        /// <summary>Test hook: forgets every DLC marked by SetOwnedForTest (SteamClient.IsValid is false again).</summary>
        public static void ResetForTest()
        {
            ownedForTest.Clear();
        }
    }

    public static class SteamUserStats
    {
        /// <summary>Never raised: with no client no stats arrive.</summary>
        public static event Action<SteamId, Result> OnUserStatsReceived;

        public static bool StoreStats()
        {
            return false;
        }
    }

    public static class SteamFriends
    {
        /// <summary>No client: no avatar (null).</summary>
        public static Task<Steamworks.Data.Image?> GetMediumAvatarAsync(SteamId steamid)
        {
            return Task.FromResult<Steamworks.Data.Image?>(null);
        }
    }
}

namespace Steamworks.Data
{
    // No avatar is ever fetched, so an image has no content.
    public struct Image
    {
    }

    public struct Achievement
    {
        public string Identifier { get; private set; }

        public Achievement(string name) : this()
        {
            Identifier = name;
        }

        /// <summary>No client: nothing is unlocked.</summary>
        public bool Trigger(bool apply = true)
        {
            return false;
        }
    }
}

namespace Steamworks.ServerList
{
    /// <summary>Only used as a field type; no server list is queried.</summary>
    public class Friends
    {
    }
}
