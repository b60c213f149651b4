/// <summary>
/// Declares one parameterless method per achievement, sixteen in all, so callers can trigger an
/// achievement by name without knowing how the implementation records it.
/// </summary>
public interface IAchievementsHandler
{
	void OxAchievement();
	void GrizzlyBearAchievement();
	void GoosekaAchievement();
	void ChokkinaAchievement();
	void ParplinAchievement();
	void JankenAchievement();
	void AdventurerAchievement();
	void PacifistAchievement();
	void MagicBallAchievement();
    void PrisonerAchievement();
    void LetsTalkAchievement();
    void StingyAchievement();
    void DogAchievement();
    void CollectorAchievement();
    void ProtectorOfRadaxianAchievement();
    void ChampionAchievement();
}
