/*
 * Lists the shop items of the single ShopType chosen in the inspector. Awake subscribes
 * OnUpdateData to Quest.OnUpdate and OnDestroy removes it, so every quest data change rebuilds the
 * list. UpdateView clears _list, refills it with the enabled items from ShopUse or ShopBuy, and
 * then lets the base class redraw the cells.
 */
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ショップ のスクローラ.
/// </summary>
public class ShopScrollerControl : ScrollerControl
{
    // 変数定義:宣言

    [SerializeField]
    protected ShopType _type = ShopType.USE;

    // 関数定義:公開

    /// <summary>
    /// 起動時に行う初期化処理.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        DataManager.Instance.Quest.OnUpdate += this.OnUpdateData;
    }

    /// <summary>
    /// 廃棄時に行う処理.
    /// </summary>
    public void OnDestroy()
    {
        DataManager.Instance.Quest.OnUpdate -= this.OnUpdateData;
    }

    /// <summary>
    /// 表示データの更新.
    /// </summary>
    public override void UpdateView()
    {
        DataManager dm = DataManager.Instance;

        // データの再生成
        _list.Clear();
        // addArray stays null for any type other than USE or PURCHASE. In that case _list remains
        // empty when the base class redraws.
        Data[] addArray = null; // 新規に取得.
        switch (_type)
        {
            case ShopType.USE:
                addArray = dm.ShopUse.GetEnabledList().ToArray();
                break;

            case ShopType.PURCHASE:
                addArray = dm.ShopBuy.GetEnabledList().ToArray();
                break;
        }
        if (addArray != null)
        {
            _list.AddRange(addArray);
        }

        // ベースの更新
        base.UpdateView();
    }

    /// <summary>
    /// (管理クラス)データの更新通知.
    /// </summary>
    /// <param name="dt"></param>
    protected virtual void OnUpdateData(Data dt)
    {
        // 表示更新.
        UpdateView();
    }
}
