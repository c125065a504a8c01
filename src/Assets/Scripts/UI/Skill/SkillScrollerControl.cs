using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// スキル のスクローラ.
/// </summary>
public class SkillScrollerControl : ScrollerControl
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
        dm.Skill.OnUpdate += this.OnUpdateData;
        dm.GoldAmount.OnUpdate += this.OnUpdateData;
    }

    /// <summary>
    /// 廃棄時に行う処理.
    /// </summary>
    public void OnDestroy()
    {
        // 所持ゴールド更新.
        DataManager dm = DataManager.Instance;
        dm.Skill.OnUpdate -= this.OnUpdateData;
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
        _list.AddRange(dm.Skill.GetEnabledList().ToArray());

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
