/*
 * Scroller of leaderboard rows taken from DataManager.Leaderboard; the tab header shows the
 * account and the last update time. _list is filled once in Awake, and later leaderboard updates
 * only call UpdateView, which redraws the header and the cells that already exist.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using EnhancedUI;
using EnhancedUI.EnhancedScroller;

using DG.Tweening;

public class LeaderboardScrollerControl : ScrollerControl
{
    public LeaderboardScrollerControl() : base() { }

    protected override void Awake()
    {
        base.Awake();

        var dm = DataManager.Instance;

        dm.Leaderboard.OnUpdate += OnUpdateData;

        _list.Clear();
        _list.AddRange(dm.Leaderboard.GetEnabledList().ToArray());
    }

    public void OnDestroy()
    {
        DataManager.Instance.Leaderboard.OnUpdate -= OnUpdateData;
    }

    public override void UpdateView()
    {
        if (!Visible) { return; }

        var dm = DataManager.Instance;

        var _parentCtl = ParentTab;
        _parentCtl.Header.LeftTxt.Text.text = dm.Network.GetAccountString();

        // A date of zero ticks means no update time has been set, so the right header text is left
        // unchanged.
        if (0L < dm.Leaderboard.UpdateUtcDate.Ticks)
        {
            var timeZone = System.TimeZone.CurrentTimeZone;
            var timeSpan = timeZone.GetUtcOffset(System.DateTime.Now);

            // Converts UTC to local time using the current offset and rounds down to the half
            // hour, so 14:47 becomes 14:30. It is shown to the minute and followed by the update
            // label.
            var dt = dm.Leaderboard.UpdateUtcDate + timeSpan;
            dt = dt.AddMinutes(-(dt.Minute % 30));

            _parentCtl.Header.RightTxt.Text.text = dt.ToString("yyyy/MM/dd HH:mm") + ClassEx.Color(" 更新", Constants.CLR_SUB);
        }

        base.UpdateView();
    }

    protected void OnUpdateData(Data ctl)
    {
        UpdateView();
    }
}
