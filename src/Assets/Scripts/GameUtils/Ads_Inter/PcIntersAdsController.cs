/// <summary>
/// Desktop interstitials: there is no ad, so it closes at once.
/// </summary>
public class PcIntersAdsController : IntersAdsController
{
}
