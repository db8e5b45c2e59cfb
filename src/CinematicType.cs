/// <summary>
/// Defines seven named values; None is zero, so an unset field reads None.
/// </summary>
public enum CinematicType
{
    None = 0,
    Left = 1,
    Right = 2,
    LeftGetOut = 3,
    RightGetOut = 4,
    Start = 5,
    Finish = 6,
}
