// Stand-in for XNA 3.1's Xbox LIVE services (Microsoft.Xna.Framework.GamerServices), see
// README.md. Sign-in and billing are not rebuilt: pad One has one signed-in profile named after
// the system user, there is no friends service, and the game is never purchased here; only a
// test's own call (XnaStandIn.StandIn.Purchased) can mark it so.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum GamerPresenceMode { FightingTheForces, Aggravated }

    public class GamerPresence
    {
        public GamerPresenceMode PresenceMode { get; set; }
        public int PresenceValue { get; set; }
    }

    public class GamerPrivileges
    {
        internal GamerPrivileges() { }

        public bool AllowOnlineSessions { get { return true; } }
    }

    public class GamerPrivilegeException : Exception
    {
    }

    public abstract class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();
        readonly string gamertag;

        internal Gamer(string gamertag) { this.gamertag = gamertag; }

        public string Gamertag { get { return gamertag; } }

        public static SignedInGamerCollection SignedInGamers { get { return signedInGamers; } }
    }

    public class SignedInGamer : Gamer
    {
        readonly GamerPresence presence = new GamerPresence();
        readonly GamerPrivileges privileges = new GamerPrivileges();

        internal SignedInGamer(string gamertag) : base(gamertag) { }

        public GamerPresence Presence { get { return presence; } }

        public GamerPrivileges Privileges { get { return privileges; } }

        public FriendCollection GetFriends() { return new FriendCollection(); }
    }

    public class FriendGamer : Gamer
    {
        internal FriendGamer(string gamertag) : base(gamertag) { }
    }

    public class FriendCollection : ReadOnlyCollection<FriendGamer>
    {
        internal FriendCollection() : base(new List<FriendGamer>()) { }
    }

    public class SignedInGamerCollection
    {
        readonly SignedInGamer profile = new SignedInGamer(Environment.UserName);

        internal SignedInGamerCollection() { }

        /// <summary>The profile on pad One, always signed in; nobody on the other pads.</summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return index == PlayerIndex.One ? profile : null; }
        }
    }

    /// <summary>
    /// Closes the Guide on its update: a pending storage selector picks the one device and calls
    /// back; a marketplace closes with no purchase.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }

        public override void Update(GameTime gameTime)
        {
            Guide.Close();
        }
    }

    public static class Guide
    {
        static bool visible;
        static AsyncCallback selectorCallback;
        static SelectorResult selector;

        public static bool IsVisible { get { return visible; } }

        public static bool IsTrialMode { get { return !XnaStandIn.StandIn.Purchased; } }

        /// <summary>Kept, and unlocks nothing: the game stays a trial.</summary>
        public static bool SimulateTrialMode { get; set; }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            visible = true;
            selectorCallback = callback;
            selector = new SelectorResult(state);
            return selector;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return StorageDevice.TheDevice;
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            XnaStandIn.StandIn.MarketplaceShows++;
            Console.WriteLine("[Guide] Marketplace shown for player " + player + "; no purchase is made here.");
            visible = true;
        }

        /// <summary>Nothing to do: pad One's profile never signs out.</summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        internal static void Close()
        {
            visible = false;
            SelectorResult done = selector;
            selector = null;
            if (done != null)
            {
                done.IsCompleted = true;
                selectorCallback(done);
            }
        }

        internal static void Reset()
        {
            visible = false;
            selector = null;
        }

        class SelectorResult : IAsyncResult
        {
            readonly object state;

            public SelectorResult(object state) { this.state = state; }

            public object AsyncState { get { return state; } }
            public WaitHandle AsyncWaitHandle { get { return null; } }
            public bool CompletedSynchronously { get { return false; } }
            public bool IsCompleted { get; set; }
        }
    }
}
