/*
 * Holds the user ID and the achievement IDs to unlock for that user.
 */
namespace Epic.OnlineServices.Achievements
{
    public class UnlockAchievementsOptions
    {
        public ProductUserId UserId { get; set; }

        public string[] AchievementIds { get; set; }
    }
}
