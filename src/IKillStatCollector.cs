/// <summary>
/// Receives kill counts, with stomp kills counted separately.
/// </summary>
public interface IKillStatCollector
{
    void IncreaseKills();
    void IncreaseStompKills();
}
