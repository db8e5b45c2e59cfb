/// <summary>
/// Scenes by build index.
/// </summary>
public enum Level
{
    MainMenu = 0,
    Level_1 = 1,
}
