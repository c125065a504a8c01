/// <summary>
/// Phone analytics (Unity Analytics); the events are logged as the base does.
/// </summary>
public class UnityAnalyticsController : AnalyticsController
{
}
