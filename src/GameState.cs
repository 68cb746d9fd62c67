/// <summary>
/// Seven game states; skill_char sets GameStatus back to Playing after special moves.
/// </summary>
public enum GameState
{
    Playing,
    Start,
    Win,
    Lose,
    PowerUP,
    Kamehameha,
    Specials
}
