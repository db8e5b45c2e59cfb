/// <summary>
/// Where the current client stands: waiting, riding, or stage finished.
/// </summary>
public enum ClientStatus
{
    Waiting,
    Riding,
    Finish,
}
