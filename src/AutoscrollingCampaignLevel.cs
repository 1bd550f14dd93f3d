/*
 * Declares a campaign level subtype with no members beyond those it inherits.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoscrollingCampaignLevel : CampaignLevel
{
}
