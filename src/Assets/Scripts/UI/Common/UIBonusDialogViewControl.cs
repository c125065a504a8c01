/*
 * Shows a login bonus dialog. Show resets the texts and hides both frames, then takes the
 * first-login path or, failing that, the daily path, based on the game data. Either path gets
 * rewards from ReceiveBonue, collects them in _rewardList and schedules delayed stamp animations
 * on the matching UIBonusPartControl parts and on the message text. OnOk passes the collected list
 * to the callback stored by Show and then hides the dialog. The game data's login updaters are
 * called while the view is built, so each Show that finds a bonus also advances that data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

//##################################################
/// <summary>
/// ﾎﾞｰﾅｽ演出画面
/// </summary>
public class UIBonusDialogViewControl : UIDialogViewControl
{
    //--------------------------------------------------------
    // インスペクタ設定
    //--------------------------------------------------------

    /// <summary> デイリーパート </summary>
    [Header("Daily")]
    [SerializeField]
    protected CanvasGroup _dailyFrameGrp;
    /// <summary> デイリーパート </summary>
    [SerializeField]
    protected List<UIBonusPartControl> _dailyPartList = new List<UIBonusPartControl>();

    /// <summary> ファーストパート </summary>
    [Header("First")]
    [SerializeField]
    protected CanvasGroup _firstFrameGrp;
    /// <summary> ファーストパート </summary>
    [SerializeField]
    protected List<UIBonusPartControl> _firstPartList = new List<UIBonusPartControl>();

    /// <summary> タイトルテキスト </summary>
    [Header("Common")]
    [SerializeField]
    protected Text _titleTxt;
    /// <summary> メッセージテキスト </summary>
    [SerializeField]
    protected Text _msgTxt;
    /// <summary> 決定テキスト </summary>
    [SerializeField]
    protected Text _okTxt;

    //--------------------------------------------------------
    // メンバ定義
    //--------------------------------------------------------

    /// <summary> リワードリスト </summary>
    protected List<RewardEntity> _rewardList = new List<RewardEntity>();

    /// <summary> 閉じた際に通知が来るコールバック </summary>
    protected Action<List<RewardEntity>> _onTapped;

    //--------------------------------------------------------
    // GameObjectコールバック定義
    //--------------------------------------------------------

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Start()
    {
        base.Start();
    }

    //--------------------------------------------------------
    // 公開メソッド定義
    //--------------------------------------------------------

    /// <summary>
    /// 画面表示
    /// </summary>
    public virtual void Show(Action<List<RewardEntity>> onTapped = null)
    {
        base.Show(true);

        // リワード情報クリア
        _rewardList.Clear();

        // 表示初期設定
        _titleTxt.text = string.Empty;
        _msgTxt.text = string.Empty;
        _okTxt.text = "受け取る";

        // 閉じたコールバックを保存
        _onTapped = onTapped;

        // パーツ非表示設定
        _firstFrameGrp.alpha = 0f;
        // Both frames start invisible and only the chosen path raises its own frame to alpha 1; if
        // neither login check passes, the frames stay hidden and OnOk reports an empty list.
        _dailyFrameGrp.alpha = 0f;

        GameData gmDt = DataManager.Instance.Game;
        // First login is checked before daily login, so a first login never also runs the daily
        // path in the same call.
        if (gmDt.IsFirstLogin()) {
            UpdateFirstView();
        }
        else if (gmDt.IsDailyLogin()) {
            UpdateDailyView();
        }
        
    }

    /// <summary>
    /// デイリー演出
    /// </summary>
    protected void UpdateDailyView()
    {
        GameData gmDt = DataManager.Instance.Game;
        if (!gmDt.IsDailyLogin()) {
            return;
        }

        // The count is advanced before loginIdx is read below, so the index points at the part for
        // the updated count.
        gmDt.UpdateLoginCnt();
        gmDt.UpdateLoginDate();

        // 表示
        _dailyFrameGrp.alpha = 1f;

        // ログイン回数別にパーツのアニメーションを行う
        var loginIdx = gmDt.LoginCnt - 1;
        _titleTxt.text = "デイリーボーナス";

        // With LoginCnt at 3 after the update, loginIdx is 2: parts 0 and 1 show as stamped
        // without animation, part 2 grants its reward and is stamped after 0.5 seconds, and parts
        // 3 onward stay unselected.
        for (var i = 0; i < _dailyPartList.Count; ++i) {
            var partCtl = _dailyPartList[i];

            if (i < loginIdx) {

                // 選択済み
                partCtl.Select(false);

            } else if (i == loginIdx) {

                UIBonusPartControl slctPartCtl = partCtl;

                // 今回の報酬を付与
                RewardEntity rewardEt = ReceiveBonue(partCtl.Type);
                _rewardList.Add(rewardEt);

                // Reset first so that the delayed Select(true) animates from the unselected look.
                slctPartCtl.Unselect();

                // The message is filled in at the same moment as the stamp, using the reward
                // captured for this part.
                DOVirtual.DelayedCall(0.5f, () => {
                    slctPartCtl.Select(true);
                    _msgTxt.text = string.Format(
                        "{0}\nをゲットしました！",
                        rewardEt.GetAmountString().Color(Constants.CLR_UPDATE)
                    );
                });

            } else {
                // 未選択
                _dailyPartList[i].Unselect();
            }
        }
    }

    /// <summary>
    /// 初回演出
    /// </summary>
    protected void UpdateFirstView()
    {
        GameData gmDt = DataManager.Instance.Game;
        if (!gmDt.IsFirstLogin()) {
            return;
        }

        // 表示
        _firstFrameGrp.alpha = 1f;

        _titleTxt.text = "初回ボーナス";
        // Unlike the daily path, the login count is not advanced here.
        gmDt.UpdateLoginDate();

        string msg = string.Empty;
        // Every first part grants its reward, so parts of GOLD, GEM and TREASURE add three
        // rewards, and msg becomes their three amount strings joined by single spaces.
        for (var i = 0; i < _firstPartList.Count; ++i) {

            UIBonusPartControl partCtl = _firstPartList[i];

            // 戦利品を付与
            RewardEntity rewardEt = ReceiveBonue(partCtl.Type);
            _rewardList.Add(rewardEt);

            partCtl.Unselect();
            // partCtl is declared inside the loop, so each delayed callback stamps its own part,
            // and all the stamps fire together after 0.5 seconds.
            DOVirtual.DelayedCall(0.5f, () => {
                partCtl.Select(true);
            });

            // 表示用の戦利品メッセージ
            if (0 < msg.Length) {
                msg += " ";
            }
            msg += rewardEt.GetAmountString();
        }

        msg = string.Format(
            "{0}\nをゲットしました！",
            msg.Color(Constants.CLR_UPDATE)
        );

        // The whole joined message appears at the same 0.5 second mark as the stamps.
        DOVirtual.DelayedCall(0.5f, () => {
            _msgTxt.text = msg;
        });
    }

    //--------------------------------------------------------
    // 共通メソッド定義
    //--------------------------------------------------------

    /// <summary>
    /// 報酬受取処理
    /// </summary>
    protected virtual RewardEntity ReceiveBonue(RewardType type)
    {
        GameData gmDt = DataManager.Instance.Game;

        switch (type) {
            case RewardType.GOLD: {
                // gold追加
                double gold = Math.Max(gmDt.GetGoldByGem(10), 500);
                return RewardEntity.CreateGold(gold, false);
            }
            // jem追加
            case RewardType.GEM: {
                return RewardEntity.CreateGem(10, false);
            }
            // 宝箱追加
            case RewardType.TREASURE: {
                return RewardEntity.CreateTreasure(1);
            }
            // Any other type yields null.
            default:
                return null;
        }
    }

    /// <summary>
    /// OKボタン処理
    /// </summary>
    public void OnOk()
    {
        // 閉じたコールバックへ通知
        if (_onTapped != null) {
            // The callback receives the dialog's own list, not a copy.
            _onTapped(_rewardList);
        }

        Hide(true);
    }


}
