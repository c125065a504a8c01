using DG.Tweening;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

/// <summary>
/// ステータス のスクローラ.
/// </summary>
public class StatusScrollerControl : ScrollerControl
{
    // 関数定義:公開

    /// <summary>
    /// 起動時に行う初期化処理.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // nullデータを追加.
        _list.Add(null);

        // 監視セット.
        DataManager.Instance.Player.OnUpdate += this.OnUpdatePlayer;
    }

    /// <summary>
    /// 廃棄時に行う処理.
    /// </summary>
    public void OnDestroy()
    {
        // アンセット.
        DataManager.Instance.Player.OnUpdate -= this.OnUpdatePlayer;
    }

    /// <summary>
    /// サイズ計算.
    /// </summary>
    /// <param name="scroller"></param>
    /// <param name="dataIndex"></param>
    /// <returns></returns>
    public override float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return 160f;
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

        UITabViewControl tabCtl = ParentTab;
        tabCtl.Header.LeftTxt.Text.text = dm.Network.GetAccountString();
        tabCtl.Header.RightTxt.Text.text = string.Empty;

        // ベースの更新
        base.UpdateView();
    }

    /// <summary>
    /// (管理クラス)データの更新通知.
    /// </summary>
    /// <param name="dt"></param>
    protected void OnUpdatePlayer(Data dt)
    {
        // 表示更新.
        UpdateView();
    }
}
