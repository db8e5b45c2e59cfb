/// <summary>
/// Three menu states, Main, Car and Level, valued 0, 1 and 2.
/// </summary>
public enum MenuStatus
{
    Main,
    Car,
    Level,
}
