/// <summary>
/// Implemented by objects that must react when they are punched.
/// </summary>
public interface IPunchable
{
	void OnPunch();
}
