using System;

/// <summary>
/// Interstitial ads. Without an ad to show, Show closes at once: onClosed is always called.
/// </summary>
public class IntersAdsController : AdsController
{
    /// <summary>
    /// Shows an interstitial; true if one was shown. onClosed is called when it closes (or at once).
    /// </summary>
    public virtual bool Show(Action onClosed)
    {
        if (onClosed != null)
        {
            onClosed();
        }
        return false;
    }
}
