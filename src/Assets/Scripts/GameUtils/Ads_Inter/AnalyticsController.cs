using UnityEngine;

/// <summary>
/// Analytics events; this one only logs them.
/// </summary>
public class AnalyticsController : AdsController
{
    public virtual void SendEvent(string category, string key, bool value)
    {
        if (!_enable) return;

        Debug.Log(string.Format("Analytics: {0} {1}={2}", category, key, value));
    }
}
