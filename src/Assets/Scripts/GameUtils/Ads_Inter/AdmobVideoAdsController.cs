using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Phone rewarded videos through AdMob.
/// </summary>
public class AdmobVideoAdsController : VideoAdsController
{
    /// <summary>
    /// Google's sample test units (the game's own unit ids are not in the sources).
    /// </summary>
    protected const string UNIT_ID_IOS = "ca-app-pub-3940256099942544/1712485313";
    protected const string UNIT_ID_ANDROID = "ca-app-pub-3940256099942544/5224354917";

    protected Action _onClosed;

    public override bool IsReady
    {
        get { return _enable && RewardBasedVideoAd.Instance.IsLoaded(); }
    }

    public override void Init()
    {
        if (!_enable) return;

        RewardBasedVideoAd.Instance.OnAdRewarded += OnAdRewarded;
        RewardBasedVideoAd.Instance.OnAdClosed += OnAdClosed;
        PreCache();
    }

    public override void PreCache()
    {
        if (!_enable || RewardBasedVideoAd.Instance.IsLoaded()) return;

        RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(),
            Application.platform == RuntimePlatform.IPhonePlayer ? UNIT_ID_IOS : UNIT_ID_ANDROID);
    }

    public override bool Show(Action onClosed)
    {
        if (!IsReady)
        {
            return base.Show(onClosed);
        }

        _onClosed = onClosed;
        RewardBasedVideoAd.Instance.Show();
        return true;
    }

    protected void OnAdRewarded(object sender, Reward args)
    {
        OnReward(true);
    }

    protected void OnAdClosed(object sender, EventArgs args)
    {
        Action onClosed = _onClosed;
        _onClosed = null;
        PreCache();
        if (onClosed != null)
        {
            onClosed();
        }
    }
}
