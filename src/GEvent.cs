/// <summary>
/// Base of every event queued through EventManager.
/// </summary>
public class GEvent
{
}
