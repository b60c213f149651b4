/// <summary>
/// Left or right, with None last, so Left is the default value.
/// </summary>
public enum HorizontalDirection
{
	Left,
	Right,
	None
}
