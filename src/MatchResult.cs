/// <summary>
/// A match's outcome; Unplayed comes first, so it is the default value.
/// </summary>
public enum MatchResult
{
	Unplayed,
	Win,
	Lose
}
