/// <summary>
/// Lists the four foods a diet can be, from onigiri to fish and chips.
/// </summary>
public enum Diet
{
	Onigiri,
	Hamburger,
	Omelette,
	FishChips
}
