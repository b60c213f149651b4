// Stand-in for the Epic Online Services C# SDK's platform (namespace
// Epic.OnlineServices.Platform): Initialize, Create, the interfaces, Tick, Release, Shutdown.
// As in the SDK, callbacks are answered only from Tick, which the game calls in its Update.
using System;
using System.Collections.Generic;
using Epic.OnlineServices.Achievements;
using Epic.OnlineServices.Auth;
using Epic.OnlineServices.Connect;

namespace Epic.OnlineServices.Platform
{
    public class InitializeOptions
    {
        public string ProductName { get; set; }
        public string ProductVersion { get; set; }
    }

    public class ClientCredentials
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
    }

    public class Options
    {
        public string ProductId { get; set; }
        public string SandboxId { get; set; }
        public string DeploymentId { get; set; }
        public ClientCredentials ClientCredentials { get; set; }
    }

    public class PlatformInterface
    {
        /// <summary>The stand-in's recording: Initialize done and Shutdown not yet.</summary>
        public static bool Initialized { get; private set; }

        private readonly Queue<Action> pending = new Queue<Action>();
        private readonly AuthInterface auth;
        private readonly ConnectInterface connect;
        private readonly AchievementsInterface achievements;
        private bool released;

        static PlatformInterface()
        {
            UnityEngine.Runtime.Resetting += () => Initialized = false;
        }

        private PlatformInterface()
        {
            auth = new AuthInterface(this);
            connect = new ConnectInterface(this);
            achievements = new AchievementsInterface(this);
        }

        public static Result Initialize(InitializeOptions options)
        {
            Initialized = true;
            return Result.Success;
        }

        /// <summary>Null before Initialize, as in the SDK.</summary>
        public static PlatformInterface Create(Options options) => Initialized ? new PlatformInterface() : null;

        public static Result Shutdown()
        {
            Initialized = false;
            return Result.Success;
        }

        public AuthInterface GetAuthInterface() => auth;
        public ConnectInterface GetConnectInterface() => connect;
        public AchievementsInterface GetAchievementsInterface() => achievements;

        /// <summary>Answers the callbacks due; those they cause are answered on the next Tick.</summary>
        public void Tick()
        {
            for (int count = pending.Count; count > 0 && !released; count--)
            {
                pending.Dequeue()();
            }
        }

        public void Release()
        {
            released = true;
            pending.Clear();
        }

        internal void Answer(Action callback)
        {
            if (!released) pending.Enqueue(callback);
        }
    }
}
