/*
 * Lists the owned special abilities and writes the equipped count into the parent tab's header.
 * Awake subscribes OnUpdateData to OwnSpecial and GoldAmount updates, and OnDestroy removes both
 * subscriptions. While hidden, UpdateView returns at once. Otherwise it rebuilds _list from the
 * enabled abilities, writes the header when one exists, sets EquipCntInfo.IsClear, and then lets
 * the base class redraw.
 */
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 特殊能力 のスクローラ.
/// </summary>
public class SpecialScrollerControl : ScrollerControl
{
    // 関数定義:公開

    /// <summary>
    /// 起動時に行う初期化処理.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // 所持ゴールド更新.
        DataManager dm = DataManager.Instance;
        dm.OwnSpecial.OnUpdate += this.OnUpdateData;
        dm.GoldAmount.OnUpdate += this.OnUpdateData;
    }

    /// <summary>
    /// 廃棄時に行う処理.
    /// </summary>
    protected void OnDestroy()
    {
        // 所持ゴールド更新.
        DataManager dm = DataManager.Instance;
        dm.OwnSpecial.OnUpdate -= this.OnUpdateData;
        dm.GoldAmount.OnUpdate -= this.OnUpdateData;
    }

    /// <summary>
    /// 表示データの更新.
    /// </summary>
    public override void UpdateView()
    {
        if (!Visible)
        {
            return;
        }

        DataManager dm = DataManager.Instance;

        // データの再生成
        _list.Clear();
        _list.AddRange(dm.OwnSpecial.GetEnabledList().ToArray());

        // 装備数表示.
        UITabViewControl tabCtl = ParentTab;
        // The header is written only when the tab and its header exist, so a scroller without a
        // parent tab still lists its cells.
        if (_isVisible
            && tabCtl != null
            && tabCtl.Header != null)
        {
            // isMax holds once the equipped count reaches or exceeds EquipCountMax. With 3 of 3,
            // the whole "3/3" uses the max color; with 2 of 3, "2" is plain and "/3" uses the sub
            // color.
            bool isMax = dm.OwnSpecial.EquipCountMax <= dm.OwnSpecial.EquipIdxList.Count;
            string headerStr = ClassEx.Color("装備数 ", Constants.CLR_TITLE);

            string nowAmount = dm.OwnSpecial.EquipIdxList.Count.ToString();
            string maxAmount = string.Format("/{0}", dm.OwnSpecial.EquipCountMax);
            string amountStr = string.Empty;

            if (isMax)
            {
                amountStr = ClassEx.Color(nowAmount + maxAmount, Constants.CLR_MAX);
            }
            else
            {
                amountStr = nowAmount + ClassEx.Color(maxAmount, Constants.CLR_SUB);
            }

            // Passes EquipCntInfo.Type to the header's left status control with false as the
            // second argument.
            tabCtl.Header.LeftStatusCtl.Show(dm.OwnSpecial.EquipCntInfo.Type, false);
            tabCtl.Header.LeftTxt.Text.text = headerStr + amountStr;
        }
        // IsClear is set on every visible update, whether or not a header was found.
        dm.OwnSpecial.EquipCntInfo.IsClear = true;

        // ベースの更新
        base.UpdateView();
    }

    /// <summary>
    /// (管理クラス)データの更新通知.
    /// </summary>
    /// <param name="dt"></param>
    protected void OnUpdateData(Data dt)
    {
        // 表示更新.
        UpdateView();
    }
}
