/// <summary>
/// Names the two axes, horizontal and vertical, as enum values.
/// </summary>
public enum Axis
{
	Horizontal,
	Vertical
}
