using System;
using UnityEngine;

/// <summary>
/// Desktop interstitials: there is no ad, so it closes at once.
/// </summary>
public class PcIntersAdsController : IntersAdsController
{
    public override bool Show(Action onClosed)
    {
        Debug.Log("全画面広告: (PC) 広告なしで閉じました。");
        return base.Show(onClosed);
    }
}
