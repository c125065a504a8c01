/*
 * A how-to cell that ignores its row data and works on DataManager.InfoSetting instead. Binding it
 * clears any pending notification on that setting, sets Game.IsHowto to true and fires the
 * setting's OnUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using System;

public class HowtoScrollerCellControl : ScrollerCellControl
{
    public HowtoScrollerCellControl() : base() { }

    #region implementation EnhancedScroller.IEnhancedScrollerDelegate
    /// <summary>
    /// The argument is never stored, so _dt keeps its old value and this class's own ClearInfo runs
    /// in place of the base version.
    /// </summary>
    public override void SetData(Data setDt)
    {
        ClearInfo();
        UpdateInfo();
        UpdateView();
    }
    #endregion

    protected override void UpdateInfo()
    {
        if (ParentCtl == null) { return; }
        if (!ParentCtl.Visible) { return; }

        var gm = DataManager.Instance;
        var info = gm.InfoSetting;
        if (info != null)
        {
            // Notifications other than errors are marked as cleared; error notifications are left
            // as they are.
            if(info.Info.Type != InformationType.ERROR)
            {
                info.Info.IsClear = true;
            }
        }
    }

    public override void ClearInfo()
    {
        var gm = DataManager.Instance;
        var info = gm.InfoSetting;

        if (info != null)
        {
            if (info.Info.Type != InformationType.NONE)
            {
                info.Info.Clear();

                gm.Game.IsHowto = true;

                info.OnUpdate(info);
            }
        }
    }
}
