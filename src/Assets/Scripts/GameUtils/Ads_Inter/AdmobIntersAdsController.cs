using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Phone interstitials through AdMob.
/// </summary>
public class AdmobIntersAdsController : IntersAdsController
{
    /// <summary>
    /// Google's sample test units (the game's own unit ids are not in the sources).
    /// </summary>
    protected const string UNIT_ID_IOS = "ca-app-pub-3940256099942544/4411468910";
    protected const string UNIT_ID_ANDROID = "ca-app-pub-3940256099942544/1033173712";

    protected InterstitialAd _ad;
    protected Action _onClosed;

    public override void Init()
    {
        if (!_enable) return;

        Load();
    }

    protected void Load()
    {
        _ad = new InterstitialAd(Application.platform == RuntimePlatform.IPhonePlayer ? UNIT_ID_IOS : UNIT_ID_ANDROID);
        _ad.OnAdClosed += OnAdClosed;
        _ad.LoadAd(new AdRequest.Builder().Build());
    }

    public override bool Show(Action onClosed)
    {
        if (!_enable || _ad == null || !_ad.IsLoaded())
        {
            return base.Show(onClosed);
        }

        _onClosed = onClosed;
        _ad.Show();
        return true;
    }

    protected void OnAdClosed(object sender, EventArgs args)
    {
        Action onClosed = _onClosed;
        _onClosed = null;
        Load();
        if (onClosed != null)
        {
            onClosed();
        }
    }
}
