using System;
using DG.Tweening;

/// <summary>
/// Desktop rewarded videos: no real ad; a shown video counts as watched to the end after a short delay.
/// </summary>
public class PcVideoAdsController : VideoAdsController
{
    protected const float WATCH_SEC = 1.0f;

    public override bool IsReady
    {
        get { return _enable; }
    }

    public override bool Show(Action onClosed)
    {
        DOVirtual.DelayedCall(WATCH_SEC, () =>
        {
            OnReward(true);
            if (onClosed != null)
            {
                onClosed();
            }
        });
        return true;
    }
}
