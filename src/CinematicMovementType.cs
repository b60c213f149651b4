/// <summary>
/// Names the movements a cinematic can use: none, idle, walk or jump.
/// </summary>
public enum CinematicMovementType
{
	None,
	Idle,
    Walk,
    Jump
}
