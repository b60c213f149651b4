/// <summary>
/// Four directions plus None, which is first and so the default value.
/// </summary>
public enum Direction
{
	None,
	Up,
	Down,
	Left,
	Right
}
