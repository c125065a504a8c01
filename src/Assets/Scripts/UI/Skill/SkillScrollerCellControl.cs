/*
 * Fills one skill row from a SkillData and forwards level-up requests. UpdateView loads the icon
 * only when its path changes, then builds the name, level and value text and sets the level-up
 * button from the next level's gold cost. The REBORN skill drops the level texts and swaps the
 * level-up button for the reborn button. OnLevelup passes the skill id to the UI controller's
 * OnBuySkill and redraws through SetData.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スキル: スクローラのCell管理.
/// </summary>
public class SkillScrollerCellControl : ScrollerCellControl
{
    // 変数定義:宣言

    [SerializeField]
    protected Text _nameTxt = null;

    [SerializeField]
    protected Text _lvTxt = null;

    [SerializeField]
    protected Image _showImg = null;

    [Space(10f)]
    [SerializeField]
    protected UIButtonControl _lvupBtn = null;

    [SerializeField]
    protected Text _lvupBtnTxt = null;

    [SerializeField]
    protected UITextControl _amountTxt = null;

    [SerializeField]
    protected UIButtonControl _rebornBtn = null;

    /// <summary>
    /// Path of the last requested icon. It lets a reused cell skip reloading when it receives the
    /// same skill again.
    /// </summary>
    protected string _showImgPath = string.Empty;

    // 関数定義:公開

    /// <summary>
    /// 起動時に行う初期化処理.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        if (_rebornBtn != null)
        {
            // Sets the reborn button's anchored x to -30 once at startup, if the button is
            // assigned.
            ClassEx.AnchoredPositionX(_rebornBtn.RectTransform, -30);
        }
    }

    /// <summary>
    /// 廃棄時に行う処理.
    /// </summary>
    protected void OnDestroy()
    {
    }

    /// <summary>
    /// 表示データの更新.
    /// </summary>
    public override void UpdateView()
    {
        base.UpdateView();

        SkillData dt = _dt as SkillData;
        if (dt == null)
        {
            return;
        }

        DataManager dm = DataManager.Instance;
        PlayerData player = dm.Player;

        // テクスチャ表示.
        string path = string.Format("{0}{1}", "Textures/UI/ui_skill_", ((int)dt.Id).ToString("00"));
        // An id of 3, for example, gives "Textures/UI/ui_skill_03". The load is skipped when that
        // path was already requested.
        if (_showImgPath != path)
        {
            // 非同期ロードを使用しないと外部差し込みが出来ない.
            Utils.UI.LoadAsyncImage(_showImg, path, new Rect(0f, 0f, 40f, 40f));
            _showImgPath = path;
        }

        _nameTxt.text = dt.Name;
        if (dt.Id != SkillId.REBORN)
        {
            _nameTxt.text += " " + dt.GetLvString(_nameTxt.fontSize, true, true);
        }

        // REBORN gets no value line, only the colored explanation; other skills show their value
        // above it.
        _lvTxt.text = dt.Id != SkillId.REBORN ? dt.GetValueString(true) + "\n" : string.Empty;
        _lvTxt.text += ClassEx.Color(dt.Explanation, Constants.CLR_EXPL);

        // レベルによってボタンの表示を切り替え.
        if (0 < dt.Level.Value)
        {
            _lvupBtnTxt.text = "レベルアップ";
        }
        else
        {
            _lvupBtnTxt.text = "解放";
        }
        // Refreshes the button after its caption changes between "レベルアップ" (level above 0) and "解放"
        // (level 0).
        _lvupBtn.UpdateView();

        // レベルアップボタン
        if (dt.IsNext)
        {
            // While a next level exists, the button follows IsLevelup and the cost turns to its
            // error state when levelling is not possible. At the last level, the button is
            // disabled and the cost shows "-".
            _lvupBtn.Enable = dt.IsLevelup();
            _amountTxt.Text.text = dm.GoldAmount.GetAmountString(dt.Next.TargetGold);
            _amountTxt.IsError = !_lvupBtn.Enable;
        }
        else
        {
            _lvupBtn.Enable = false;
            _amountTxt.Text.text = "-";
            _amountTxt.IsError = false;
        }

        // 種別によってボタンの表示を切り替え.
        if (dt.Id != SkillId.REBORN)
        {
            _lvupBtn.SetVisible(true);
            _rebornBtn.SetVisible(false);
        }
        else
        {
            _lvupBtn.SetVisible(false);
            _rebornBtn.SetVisible(true);
        }
    }

    /// <summary>
    /// スキル解放(更新)
    /// </summary>
    public void OnLevelup()
    {
        if (_dt == null)
        {
            return;
        }

        SkillData dt = _dt as SkillData;

        // データ側で解放処理.
        GameAccessControl.Instance.UICtl.OnBuySkill(dt.Id);

        // 表示更新.
        SetData(_dt);
    }
}
