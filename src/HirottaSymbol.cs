/// <summary>
/// Names the five symbols: sun, sea, moon, star and fish.
/// </summary>
public enum HirottaSymbol
{
	Sun,
	Sea,
	Moon,
	Star,
	Fish
}
