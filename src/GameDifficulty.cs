/// <summary>
/// Campaign difficulty, from easiest to hardest. Saved as an int (slot "Difficulty" keys and the
/// cloud string), so the values must not be renumbered.
/// </summary>
public enum GameDifficulty
{
    Normal = 0,
    Hard = 1,
    Extreme = 2
}
