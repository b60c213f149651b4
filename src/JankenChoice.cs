/// <summary>
/// The three rock, paper and scissors hands a janken match can use.
/// </summary>
public enum JankenChoice
{
	Rock,
	Paper,
	Scissors
}
