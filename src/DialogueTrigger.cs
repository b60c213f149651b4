public enum DialogueTrigger
{
	/// <summary>
	/// Starts dialogue when collision with alex detected.
	/// </summary>
	Collision,

	/// <summary>
	/// Starts dialogue when using button near to NPC.
	/// </summary>
	Button,

	/// <summary>
	/// Starts dialogue passively withouth any requirements.
	/// </summary>
	Pasive
}
