/// <summary>
/// Names how a campaign level ended: success, failure or endless.
/// </summary>
public enum CampaignLevelResult
{
    Success,
    Failure,
    Endless
}
