/*
 * Implements IAchievementsHandler for Epic: each public method passes one fixed achievement ID
 * straight to EpicManager.UnlockAchievement. Nothing here checks whether the Epic services are
 * ready, and the class keeps no state. The IDs do not all follow the method names. They are the
 * same strings the Steam handler sends, so changing an ID in one handler leaves the platforms out
 * of step unless the other changes too.
 */
namespace Assets.Scripts.Achievements.Achievements_Handler
{
    /// <summary>
    /// Epic 成就处理器
    /// </summary>
    public class EpicAchievementsHandler : IAchievementsHandler
    {
        /// <summary>
        /// 冒险者的成就
        /// </summary>
        public void AdventurerAchievement()
        {
            // The unlock condition is judged by the caller; this method only reports it, and
            // repeated calls just send the same ID again.
            EpicManager.UnlockAchievement("LEVEL_04");
        }

        /// <summary>
        /// 冠军的成就
        /// </summary>
        public void ChampionAchievement()
        {
            EpicManager.UnlockAchievement("BEAT_BOSS_RUSH");
        }

        /// <summary>
        /// 乔奇纳的成就
        /// </summary>
        public void ChokkinaAchievement()
        {
            // The boss methods for Chokkina, Gooseka, Grizzly Bear, Janken, Ox and Parplin all use
            // the NAME_DEFEATED pattern.
            EpicManager.UnlockAchievement("CHOKKINA_DEFEATED");
        }

        /// <summary>
        /// 收藏家的成就
        /// </summary>
        public void CollectorAchievement()
        {
            // No collectible count is checked here; the caller decides when every one has been
            // gathered.
            EpicManager.UnlockAchievement("ALL_COLLECTIBLES");
        }

        /// <summary>
        /// 狗的成就
        /// </summary>
        public void DogAchievement()
        {
            EpicManager.UnlockAchievement("PET_DOG");
        }

        /// <summary>
        /// Gooseka成就
        /// </summary>
        public void GoosekaAchievement()
        {
            EpicManager.UnlockAchievement("GOOSEKA_DEFEATED");
        }

        /// <summary>
        /// 灰熊的成就
        /// </summary>
        public void GrizzlyBearAchievement()
        {
            EpicManager.UnlockAchievement("GRIZZLY_DEFEATED");
        }

        /// <summary>
        /// Janken的成就
        /// </summary>
        public void JankenAchievement()
        {
            EpicManager.UnlockAchievement("JANKEN_DEFEATED");
        }

        /// <summary>
        /// 让我们谈谈成就
        /// </summary>
        public void LetsTalkAchievement()
        {
            EpicManager.UnlockAchievement("ALL_NPC");
        }

        /// <summary>
        /// 魔力球的成就
        /// </summary>
        public void MagicBallAchievement()
        {
            EpicManager.UnlockAchievement("TELEPATHY_BALL_OBTAINED");
        }

        /// <summary>
        /// 公牛的成就
        /// </summary>
        public void OxAchievement()
        {
            EpicManager.UnlockAchievement("OX_DEFEATED");
        }

        /// <summary>
        /// 和平主义者的成就
        /// </summary>
        public void PacifistAchievement()
        {
            // The no-shot rule for level six must be checked by the caller before this is called.
            EpicManager.UnlockAchievement("LEVEL_06_NO_SHOT");
        }

        /// <summary>
        /// Parplin成就
        /// </summary>
        public void ParplinAchievement()
        {
            EpicManager.UnlockAchievement("PARPLIN_DEFEATED");
        }

        /// <summary>
        /// 囚犯
        /// </summary>
        public void PrisonerAchievement()
        {
            EpicManager.UnlockAchievement("EGLE_FREED");
        }

        /// <summary>
        /// Radaxian 守护者的成就
        /// </summary>
        public void ProtectorOfRadaxianAchievement()
        {
            EpicManager.UnlockAchievement("BEAT_REMAKE_MODE");
        }

        /// <summary>
        /// 小气的成就
        /// </summary>
        public void StingyAchievement()
        {
            // Whether any purchase was made is judged elsewhere; this only sends the ID.
            EpicManager.UnlockAchievement("NO_PURCHASES");
        }
    }
}
