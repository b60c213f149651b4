// Stand-in for the Epic Online Services C# SDK's Achievements interface (namespace
// Epic.OnlineServices.Achievements): unlocking achievements for a game services user, recorded in
// Unlocked. Its options class (UnlockAchievementsOptions) is one of the SDK files in src/Epic,
// which builds after this project, so UnlockAchievements reads it by member name (dynamic).
using System.Collections.Generic;
using Epic.OnlineServices.Connect;
using Epic.OnlineServices.Platform;

namespace Epic.OnlineServices.Achievements
{
    public class OnUnlockAchievementsCompleteCallbackInfo
    {
        public Result ResultCode { get; set; }
    }

    public delegate void OnUnlockAchievementsCompleteCallback(OnUnlockAchievementsCompleteCallbackInfo data);

    public class AchievementsInterface
    {
        /// <summary>The stand-in's recording: the achievement ids unlocked, in order, once each.</summary>
        public static readonly List<string> Unlocked = new List<string>();

        private readonly PlatformInterface platform;

        static AchievementsInterface()
        {
            UnityEngine.Runtime.Resetting += () => Unlocked.Clear();
        }

        internal AchievementsInterface(PlatformInterface platform)
        {
            this.platform = platform;
        }

        /// <summary>
        /// Takes an UnlockAchievementsOptions (UserId, AchievementIds). Without a game services user
        /// the unlock fails with InvalidUser and nothing is unlocked.
        /// </summary>
        public void UnlockAchievements(dynamic options, object clientData, OnUnlockAchievementsCompleteCallback completionDelegate)
        {
            ProductUserId user = options.UserId;
            string[] ids = options.AchievementIds;
            platform.Answer(() =>
            {
                var info = new OnUnlockAchievementsCompleteCallbackInfo { ResultCode = Result.InvalidUser };
                if (user != null && ConnectInterface.Users.ContainsValue(user))
                {
                    foreach (string id in ids ?? new string[0])
                    {
                        if (!Unlocked.Contains(id)) Unlocked.Add(id);
                    }

                    info.ResultCode = Result.Success;
                }

                completionDelegate(info);
            });
        }
    }
}
