/// <summary>
/// Lets a menu be switched on or off through one SetActive call.
/// </summary>
public interface IActivableMenu
{
	void SetActive(bool active);
}
