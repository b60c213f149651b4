/// <summary>
/// Anything whose dialogue can be started by one parameterless call.
/// </summary>
public interface IDialogue
{
	void StartDialogue();
}
