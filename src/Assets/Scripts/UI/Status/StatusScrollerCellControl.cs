/*
 * Draws the single status cell for the player. After the base update, UpdateView fills three text
 * blocks from DataManager: stats on the right, play records and currencies on the left, and the
 * equipment list. Each block builds a title string and a value string line by line, so every title
 * line must be matched by exactly one value line to keep the columns aligned.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ステータス: スクローラのCell管理.
/// </summary>
[RequireComponent(typeof(Image))]
public class StatusScrollerCellControl : ScrollerCellControl
{
    // 変数定義:宣言

    [SerializeField]
    protected Text _titleTxt = null;

    /// <summary>
    /// Value column that lines up row for row with _titleTxt.
    /// </summary>
    [SerializeField]
    protected Text _valueTxt = null;

    [SerializeField]
    protected Text _leftHeaderTxt = null;

    /// <summary>
    /// Value column that lines up row for row with _leftHeaderTxt.
    /// </summary>
    [SerializeField]
    protected Text _value2Txt = null;

    [SerializeField]
    protected Text _equipTxt = null;

    [Space(10f)]
    // ボタンパターンタイプ：装備
    [SerializeField]
    protected Image _weaponImg = null;

    [SerializeField]
    protected Image _bodyImg = null;

    [SerializeField]
    protected Image _headImg = null;

    [SerializeField]
    protected Image _bodyfgImg = null;


    // 関数定義:公開

    /// <summary>
    /// 表示データの更新.
    /// </summary>
    public override void UpdateView()
    {
        base.UpdateView();

        UpdateRightTxt();
        UpdateLeftTxt();
        UpdateEquipTxt();
    }

    protected void UpdateRightTxt()
    {
        DataManager dm = DataManager.Instance;
        PlayerData player = dm.Player;
        StatusData status = dm.Player.Status;

        string valueStr = string.Empty;
        string titleStr = string.Empty;

        // Five fixed titles matched by the five value lines below them.
        titleStr = "LV\nHP\nこうげき\nしゅび\nかいふく\n";
        valueStr += player.Level + "\n";
        valueStr += Utils.GetScoreString(status.Hp.Value) + "\n";
        valueStr += status.Attack.GetValueString() + "\n";
        valueStr += status.Defense.GetValueString() + "\n";
        valueStr += status.Heal.GetValueString() + "\n";

        // The guard row is added only when Guard is above 0, and its title and value are appended
        // together so the columns stay aligned.
        if (0 < status.Guard.Value)
        {
            titleStr += status.Guard.Title + "\n";
            valueStr += status.Guard.GetValueString() + "\n";
        }

        titleStr += "すばやさ\n重さ\n\u3000すばやさ\nEXP\n\u3000次のLV\n";
        valueStr += status.Agility.GetValueString() + "\n";
        valueStr += status.Weight.GetValueString() + "\n";
        valueStr += Utils.GetColorString(string.Format("{0}", status.WeightAgility), Constants.CLR_SUB) + "\n";

        valueStr += Utils.GetScoreString(player.Exp) + "\n";
        // Shows the EXP still needed; with Exp 120 and NextExp 200 it shows 80. When NextExp is 0
        // or less, "-" is shown.
        if (0d < player.NextExp)
        {
            valueStr += Utils.GetScoreString(player.NextExp - player.Exp) + "\n";
        }
        else
        {
            valueStr += Utils.GetColorString("-", Constants.CLR_SUB) + "\n";
        }

        _valueTxt.text = valueStr;
        _titleTxt.text = titleStr;
    }

    protected void UpdateLeftTxt()
    {
        DataManager dm = DataManager.Instance;
        PlayerData player = dm.Player;
        StatusData status = dm.Player.Status;

        // The reborn count row and the two running-total rows appear only after at least one
        // reborn.
        bool rebornCheck = 0 < dm.Game.RebornCnt; // 転生数確認.

        string titleStr = string.Empty;
        string valueStr = string.Empty;
        if (rebornCheck)
        {
            titleStr += "転生回数\n";
            valueStr += dm.Game.RebornCnt + "\n";
        }

        titleStr += "時間\n距離\nプレイ\n";
        valueStr += TimeData.GetHoursString(dm.PlayTime.Sec()) + "\n";
        // The stored distance plus the game controller's current GetDistance value.
        double dist = dm.Game.Distance + GameAccessControl.Instance.GameCtl.GetDistance(); // 前回からのタイム補正.
        valueStr += Utils.GetScoreString(dist) + "M\n";

        // Cleared count, then total play count in the sub color, such as "5/8".
        valueStr += string.Format("{0}" + ClassEx.Color("/{1}", Constants.CLR_SUB), dm.Quest.ClearCnt, dm.Quest.PlayCnt) + "\n";

        // 転生トータル情報.
        if (rebornCheck)
        {
            titleStr += "　合計\n";
            valueStr += ClassEx.Color(string.Format("{0}/{1}", dm.Quest.ClearCntTotal, dm.Quest.PlayCntTotal), Constants.CLR_SUB) + "\n";
        }

        titleStr += "与ダメ\n";
        valueStr += Utils.GetScoreString(dm.Game.DmgBest) + "\n";

        // A blank line is added to both columns so the currency rows stay aligned.
        titleStr += "\n";
        titleStr += "GEM\n";
        titleStr += "GOLD\n";
        titleStr += "QP\n";
        valueStr += "\n";
        valueStr += dm.GemAmount.GetAmountString(false) + "\n";
        valueStr += dm.GoldAmount.GetAmountString(false) + "\n";
        valueStr += string.Format("{0}" + ClassEx.Color("/{1}", Constants.CLR_SUB), dm.Quest.StarCnt, dm.Quest.StarCntMax) + "\n";

        // 転生トータル情報.
        if (rebornCheck)
        {
            titleStr += "　最大\n";
            valueStr += Utils.GetColorString(string.Empty + dm.Quest.StarCntBest + "/" + dm.Quest.StarCntBestMax, Constants.CLR_SUB) + "\n";
        }

        titleStr += "宝箱LV\n";
        valueStr += dm.Quest.TreasureLevel.Value.ToString("0") + "\n";
        // The title is the same in both branches. The value shows the QP needed for the next
        // treasure level, with a tiny sized space after the QP label, or "-" when
        // TreasureLevelNext is 0 or less.
        if (0 < dm.Quest.TreasureLevelNext)
        {
            titleStr += "　次のLV\n";
            valueStr += ClassEx.Color("QP", Constants.CLR_TITLE) + "<size=2> </size>" + dm.Quest.TreasureLevelNext.ToString("0") + "\n";
        }
        else
        {
            titleStr += "　次のLV\n";
            valueStr += ClassEx.Color("-", Constants.CLR_SUB) + "\n";
        }

        // 表示更新.
        _leftHeaderTxt.text = titleStr;
        _value2Txt.text = valueStr;
    }

    protected void UpdateImg()
    {
        DataManager dm = DataManager.Instance;
        PlayerData player = dm.Player;
    }

    protected void UpdateEquipTxt()
    {
        DataManager dm = DataManager.Instance;
        PlayerData player = dm.Player;

        string valueStr = string.Empty;
        // The weapon is always listed. Head, body and each accessory are listed only when their Id
        // is above 0. Each status line is passed to GetSizeString with size 8.
        valueStr += player.Weapon.GetNameString(true, true) + " " + player.Weapon.GetLvString(_equipTxt.fontSize, true, true) + "\n";
        valueStr += Utils.GetSizeString(player.Weapon.GetStatusString(true), 8) + "\n\n";
        if (0 < player.Head.Id)
        {
            valueStr += player.Head.GetNameString(true, true) + " " + player.Head.GetLvString(_equipTxt.fontSize, true, true) + "\n";
            valueStr += Utils.GetSizeString(player.Head.GetStatusString(true), 8) + "\n\n";
        }
        if (0 < player.Body.Id)
        {
            valueStr += player.Body.GetNameString(true, true) + " " + player.Body.GetLvString(_equipTxt.fontSize, true, true) + "\n";
            valueStr += Utils.GetSizeString(player.Body.GetStatusString(true), 8) + "\n\n";
        }
        for (int i = 0; i < player.AccList.Count; i++)
        {
            WearData wearDt = player.AccList[i];
            if (0 < wearDt.Id)
            {
                valueStr += wearDt.GetNameString(true, true) + " " + wearDt.GetLvString(_equipTxt.fontSize, true, true) + "\n";
                valueStr += Utils.GetSizeString(wearDt.GetStatusString(true), 8) + "\n\n";
            }
        }

        // 表示更新.
        _equipTxt.text = valueStr;
    }
}
