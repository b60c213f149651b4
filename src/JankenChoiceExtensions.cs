public static class JankenChoiceExtensions
{
    /// <summary>
    /// Returns whether the current JankenChoice would beat the foeChoice.
    /// </summary>
    public static bool Beats(this JankenChoice thisChoice, JankenChoice foeChoice)
    {
        // Equal choices, and any choice not listed here, return false both ways, so a draw must be
        // checked on its own.
        return (thisChoice == JankenChoice.Paper && foeChoice == JankenChoice.Rock) ||
        (thisChoice == JankenChoice.Rock && foeChoice == JankenChoice.Scissors) ||
        (thisChoice == JankenChoice.Scissors && foeChoice == JankenChoice.Paper);
    }
}
