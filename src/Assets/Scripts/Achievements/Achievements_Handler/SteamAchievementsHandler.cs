/*
 * Implements IAchievementsHandler for Steam. Every public achievement method passes its fixed ID
 * to the private Achievement helper, using the same strings as the Epic handler. That helper and
 * LoseAllAchievements act only when SteamManager reports Steam as initialised, so calls made
 * before then are dropped rather than queued.
 */
using Steamworks;

namespace Assets.Scripts.Achievements.Achievements_Handler
{
    /// <summary>
    /// Steam 成就处理器
    /// </summary>
    public class SteamAchievementsHandler : IAchievementsHandler
    {
        /// <summary>
        /// 冒险者的成就
        /// </summary>
        public void AdventurerAchievement()
        {
            Achievement("LEVEL_04");
        }

        /// <summary>
        /// 冠军的成就
        /// </summary>
        public void ChampionAchievement()
        {
            Achievement("BEAT_BOSS_RUSH");
        }

        /// <summary>
        /// 乔奇纳的成就
        /// </summary>
        public void ChokkinaAchievement()
        {
            Achievement("CHOKKINA_DEFEATED");
        }

        /// <summary>
        /// 收藏家的成就
        /// </summary>
        public void CollectorAchievement()
        {
            Achievement("ALL_COLLECTIBLES");
        }

        /// <summary>
        /// 狗的成就
        /// </summary>
        public void DogAchievement()
        {
            Achievement("PET_DOG");
        }

        /// <summary>
        /// Gooseka成就
        /// </summary>
        public void GoosekaAchievement()
        {
            Achievement("GOOSEKA_DEFEATED");
        }

        /// <summary>
        /// 灰熊的成就
        /// </summary>
        public void GrizzlyBearAchievement()
        {
            Achievement("GRIZZLY_DEFEATED");
        }

        /// <summary>
        /// Janken的成就
        /// </summary>
        public void JankenAchievement()
        {
            Achievement("JANKEN_DEFEATED");
        }

        /// <summary>
        /// 让我们谈谈成就
        /// </summary>
        public void LetsTalkAchievement()
        {
            Achievement("ALL_NPC");
        }

        /// <summary>
        /// 魔力球的成就
        /// </summary>
        public void MagicBallAchievement()
        {
            Achievement("TELEPATHY_BALL_OBTAINED");
        }

        /// <summary>
        /// 公牛的成就
        /// </summary>
        public void OxAchievement()
        {
            Achievement("OX_DEFEATED");
        }

        /// <summary>
        /// 和平主义者的成就
        /// </summary>
        public void PacifistAchievement()
        {
            // The level-six no-shot condition is judged by the caller; this only records the
            // unlock.
            Achievement("LEVEL_06_NO_SHOT");
        }

        /// <summary>
        /// Parplin成就
        /// </summary>
        public void ParplinAchievement()
        {
            Achievement("PARPLIN_DEFEATED");
        }

        /// <summary>
        /// 囚犯
        /// </summary>
        public void PrisonerAchievement()
        {
            Achievement("EGLE_FREED");
        }

        /// <summary>
        /// Radaxian 守护者的成就
        /// </summary>
        public void ProtectorOfRadaxianAchievement()
        {
            Achievement("BEAT_REMAKE_MODE");
        }

        /// <summary>
        /// 小气的成就
        /// </summary>
        public void StingyAchievement()
        {
            Achievement("NO_PURCHASES");
        }

        /// <summary>
        /// SetAchievement changes Steam's local stats, and StoreStats then sends them. Without the
        /// store call, the unlock would stay local.
        /// </summary>
        private void Achievement(string id)
        {
            // When Steam is not initialised, the unlock silently does nothing, and nothing retries
            // it later.
            if (SteamManager.Initialized)
            {
                SteamUserStats.SetAchievement(id);
                SteamUserStats.StoreStats();
            }
        }

        /// <summary>
        /// Clears every achievement the app defines in Steam, not just the IDs used in this class.
        /// </summary>
        public void LoseAllAchievements()
        {
            if (SteamManager.Initialized)
            {
                // GetNumAchievements is read again on each pass. Indices run from 0 to the count
                // minus 1, and each index is turned into its API name before clearing.
                for (uint i = 0; i < SteamUserStats.GetNumAchievements(); i++)
                {
                    SteamUserStats.ClearAchievement(SteamUserStats.GetAchievementName(i));
                }

                // A single StoreStats after the loop sends all the clears together instead of one
                // request per achievement.
                SteamUserStats.StoreStats();
            }
        }
    }
}
