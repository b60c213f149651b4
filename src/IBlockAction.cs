/// <summary>
/// Implemented by whatever must react when a block is used.
/// </summary>
public interface IBlockAction
{
	void OnBlockUsed();
}
